/*
 * Runs the shared machinery of the level editor screens: a strip of prefab previews along the
 * bottom of a centred 4:3 area, the level view above it, and edge zones that scroll either one.
 * Subclasses supply the object type and the layout settings, and they override the mouse hooks.
 * LateUpdate retries TryInit until the cameras and the LevelBehaviour exist, and TryInit then
 * builds the strip once. After that, each frame maps the cursor to one screen region, picks the
 * hovered object there, scrolls the strip or the level position, and snaps the camera target onto
 * the slice surface under level_x.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class BaseEditorBehaviour : MonoBehaviour
{
	/// <summary>
	/// These are fractions of the 4:3 area measured from its top-left corner, in the same space
	/// that nm returns. x2 mirrors x1, so the columns are symmetric.
	/// </summary>
	private static float y1 = 0.12109375f, y2 = 0.65234375f, y3 = 0.7369792f, x1 = 0.05859375f, x2 = 1 - x1;
	/// <summary>
	/// The level view and the prefab strip span x1 to x2. The scroll zones start beyond the area's
	/// edge (-0.2 or 1.2), so a cursor past the sides of the 4:3 area still counts as scrolling.
	/// </summary>
	private static Rect level_rect = make_rect(x1, y1, x2, y2), prefab_rect = make_rect(x1, y3, x2, 1), level_scroll_l_rect = make_rect(-0.2f, y1, x1, y2), level_scroll_r_rect = make_rect(x2, y1, 1.2f, y2), prefab_scroll_l_rect = make_rect(-0.2f, y3, x1, 1), prefab_scroll_r_rect = make_rect(x2, y3, 1.2f, 1);

	protected LevelBehaviour level;

	protected Camera gui_3d_camera;
	protected Camera ingame_camera;
	protected List<GameObject> prefabs;
	protected GameObject prefab_visualisations;
	protected GameObject selected_prefab;
	protected GameObject hovered_prefab;
	protected GameObject selected_level_object;
	protected GameObject hovered_level_object;
	/// <summary>
	/// Total laid-out length of the prefab strip, used to clamp how far it can scroll.
	/// </summary>
	private float width;

	/// <summary>
	/// Kept on the LevelEditor component of the same GameObject, not on this behaviour.
	/// </summary>
	private GameObject camera_target
	{
		get { return GetComponent<LevelEditor>().camera_target; }
		set { GetComponent<LevelEditor>().camera_target = value; }
	}
	protected enum eAlignment
	{
		TOP, BOTTOM, CENTER
	}
	protected abstract string GetEditedObjectType();
	private float spacing = 0.2f;
	protected float scale = 0.05f;
	protected eAlignment alignment;
	protected float y_offset = 0.75f;

	protected bool scale_to_fit = false;

	protected bool initialized = false;

	/// <summary>
	/// Returns without setting initialized while anything it needs is missing, so the next
	/// LateUpdate simply tries again.
	/// </summary>
	protected virtual void TryInit()
	{
		if (initialized) return;

		try
		{
			gui_3d_camera = GameObject.Find("GUI3DCamera").GetComponent<Camera>();
			ingame_camera = GameObject.Find("Main Camera").GetComponent<Camera>();
			level = FindObjectOfType(typeof(LevelBehaviour)) as LevelBehaviour;
		}
		catch (System.Exception)
		{
			return;
		}

		if (gui_3d_camera == null || ingame_camera == null || level == null) return;

		// The command is cleared after use, so a later initialization does not create or load the
		// level a second time.
		switch (EditorSceneController.command)
		{
			case "new":
				level.CreateNew(EditorSceneController.level_name, EditorSceneController.city);
				EditorSceneController.command = string.Empty;
				break;
			case "load":
				level.Load(EditorSceneController.level_name);
				EditorSceneController.command = string.Empty;
				break;
		}

		((FindObjectOfType(typeof(PlayerInputButtons)) as PlayerInputButtons).enabled) = false;

		// Uses Unity's object-to-bool test; a target left by an earlier editor is destroyed before
		// a new one replaces it.
		if (camera_target != false)
		{
			DestroyImmediate(camera_target);
		}


		camera_target = new GameObject("Camera Target");
		UnityHelpers.FindObjectOfType<FollowerCam>().target = camera_target.AddComponent<CamTarget>();
		UnityHelpers.FindObjectOfType<FollowerCam>().stiffness = 10;
		UnityHelpers.FindObjectOfType<FollowerCam>().orthoDistanceScale = 1.4f;

		prefabs = level.findPrefabs(GetEditedObjectType());

		if (Singleton<GlobalSettings>.Instance.is_release_build)
		{
			prefabs = prefabs.Where(xx => !xx.GetComponent<ResourcePathHolder>().resource_path.Contains("Items/skateboard_")).ToList();
		}

		prefab_visualisations = new GameObject(GetEditedObjectType() + " Prefabs");
		prefab_visualisations.transform.parent = transform;
		prefab_visualisations.transform.position = new Vector3(0, 0, 0);

		float x_pos = 0;
		foreach (GameObject go in prefabs)
		{
			GameObject instance = Instantiate(go) as GameObject;
			float height = GetObjectBounds(instance).extents.y;
			// With scale_to_fit, objects whose half-height exceeds 1 shrink to a half-height of 1.
			// For example, extents.y 4 gives 0.25, while extents.y 0.5 stays at 1 because of the
			// Min.
			float scale_on_scaleext = Mathf.Min(1.0f / height, 1.0f);

			if (!scale_to_fit) scale_on_scaleext = 1;

			instance.transform.localScale = Vector3.one * scale_on_scaleext * scale;
			// x is offset by the bounds' left edge so that items follow one another. y subtracts
			// the bounds' top, centre or bottom plus fixed offsets; for CENTER with the default
			// y_offset of 0.75, that is the centre plus 0.35.
			switch (alignment)
			{
				case eAlignment.TOP:
					instance.transform.position = new Vector3(x_pos - GetObjectBounds(instance).min.x, -GetObjectBounds(instance).max.y - 0.3f, -1);
					break;
				case eAlignment.CENTER:
					instance.transform.position = new Vector3(x_pos - GetObjectBounds(instance).min.x, -GetObjectBounds(instance).center.y - y_offset + 0.4f, -1);
					break;
				case eAlignment.BOTTOM:
					instance.transform.position = new Vector3(x_pos - GetObjectBounds(instance).min.x, -GetObjectBounds(instance).min.y - y_offset - 0.2f + 0.46f, -1);
					break;
			}
			// Advances by the item's width plus a gap scaled like the item; with scale 0.05 and no
			// fitting, the gap is 0.2 * 0.05 = 0.01.
			x_pos += GetObjectBounds(instance).max.x - GetObjectBounds(instance).min.x;
			x_pos += spacing * scale_on_scaleext * scale;
			instance.transform.parent = prefab_visualisations.transform;
		}
		width = x_pos;
		// Centres the strip horizontally; LateUpdate then clamps its x between -width+0.5 and
		// -0.5 (a strip narrower than 1 stays at -0.5).
		prefab_visualisations.transform.position = new Vector3(-0.5f * width, prefab_visualisations.transform.position.y, prefab_visualisations.transform.position.z);

		UnityHelpers.SetLayerRecursive(prefab_visualisations, LayerMask.NameToLayer("GUI3D"));

		initialized = true;
	}

	/// <summary>
	/// Returns the first child, in transform order, whose x-y bounds contain the cursor's world
	/// point under cam, or null if none does. The z range is widened by 100 either way so depth
	/// never rules out a hit, and slices are tested by their visualisation renderer.
	/// </summary>
	private GameObject GetPickedObject(Camera cam, GameObject group)
	{
		Vector3 d = new Vector3();
		d.x = Input.mousePosition.x;
		d.y = Input.mousePosition.y;
		d.z = 0;

		foreach (Transform child in group.transform)
		{
			Bounds bounds = GetObjectBounds(child.gameObject);

			if (child.gameObject.GetComponent<SliceBehaviour>() != null)
			{
				bounds = child.gameObject.GetComponent<SliceBehaviour>().visualisation.GetComponent<Renderer>().bounds;
			}

			Vector3 world_coordinates = cam.ScreenToWorldPoint(d);
			bounds.min = new Vector3(bounds.min.x, bounds.min.y, world_coordinates.z - 100);
			bounds.max = new Vector3(bounds.max.x, bounds.max.y, world_coordinates.z + 100);

			if (bounds.Contains(world_coordinates))
			{
				return child.gameObject;
			}
		}
		return null;
	}

	/// <summary>
	/// Merges every Renderer under go into one world-space box. When there is none, it pauses the
	/// editor player with Debug.Break before the assertion.
	/// </summary>
	protected virtual Bounds GetObjectBounds(GameObject go)
	{
		if (go.GetComponentInChildren<Renderer>() == null)
		{
			Debug.Break();
		}

		Shuffle_.Assert(go.GetComponentInChildren<Renderer>() != null, "prefab " + go.name + " has no renderer/visualisation");

		Bounds bounds = go.GetComponentInChildren<Renderer>().bounds;

		foreach (Renderer child in go.GetComponentsInChildren<Renderer>())
		{
			bounds.Encapsulate(child.bounds);
		}

		return bounds;
	}

	/// <summary>
	/// The test works in x and y only, because both boxes are stretched 100 units in z, and
	/// inactive children are reactivated with all their descendants before being measured. Without
	/// shall_contain, the first intersecting child is returned. With it, a child is returned once
	/// the min corner has been inside some tested child and this child contains the max corner.
	/// </summary>
	private GameObject ObjectIntersectsWithObjectOfGroup(GameObject go, GameObject group, bool shall_contain)
	{
		if (!go) return null;

		Bounds go_bounds = GetObjectBounds(go);

		go_bounds.min = new Vector3(go_bounds.min.x, go_bounds.min.y, go_bounds.min.z - 100);
		go_bounds.max = new Vector3(go_bounds.max.x, go_bounds.max.y, go_bounds.max.z + 100);

		bool min_in_bounds = false;
		foreach (Transform child in group.transform)
		{
			if (!child.gameObject.active) child.gameObject.SetActiveRecursively(true);
			Bounds bounds = GetObjectBounds(child.gameObject);

			if (child.gameObject.GetComponent<SliceBehaviour>() != null)
			{
				bounds = child.gameObject.GetComponent<SliceBehaviour>().visualisation.GetComponent<Renderer>().bounds;
			}

			bounds.min = new Vector3(bounds.min.x, bounds.min.y, bounds.min.z - 100);
			bounds.max = new Vector3(bounds.max.x, bounds.max.y, bounds.max.z + 100);

			if (bounds.Intersects(go_bounds))
			{
				if (!shall_contain)
				{
					return child.gameObject;
				}
				else
				{
					// min_in_bounds is not reset for each child, so the min corner may lie in one
					// slice and the max corner in a later one, as for an object straddling two
					// adjacent slices.
					if (bounds.Contains(go_bounds.min.z_zero())) min_in_bounds = true;
					if (min_in_bounds)
						if (bounds.Contains(go_bounds.max.z_zero())) return child.gameObject;
				}
			}
		}
		return null;
	}

	protected GameObject ObjectIsContainedInObjectOfGroup(GameObject go, GameObject group)
	{
		return ObjectIntersectsWithObjectOfGroup(go, group, true);
	}

	protected GameObject ObjectIntersectsWithObjectOfGroup(GameObject go, GameObject group)
	{
		return ObjectIntersectsWithObjectOfGroup(go, group, false);
	}

	protected bool ObjectIsOnItem(GameObject go)
	{
		return ObjectIntersectsWithObjectOfGroup(go, level.item_group) != null;
	}

	protected bool ObjectIsOnDecoration(GameObject go)
	{
		return ObjectIntersectsWithObjectOfGroup(go, level.decoration_group) != null;
	}

	protected bool ObjectIsOnSlice(GameObject go)
	{
		return ObjectIntersectsWithObjectOfGroup(go, level.slice_group) != null;
	}

	/// <summary>
	/// A decoration zone means the object lies within slices, not merely touching one.
	/// </summary>
	protected bool ObjectIsOnDecorationZone(GameObject go)
	{
		return ObjectIntersectsWithObjectOfGroup(go, level.slice_group, true) != null;
	}
	/// <summary>
	/// Item zones are wherever the object overlaps no slice at all.
	/// </summary>
	protected bool ObjectIsOnItemZone(GameObject go)
	{
		return ObjectIsOnSlice(go) == false;
	}

	protected virtual void OnPrefabMouse(GameObject prefab)
	{
	}

	protected virtual void OnLevelObjectMouse(GameObject level_object)
	{
	}

	protected virtual void OnLevelAreaMouse()
	{
	}

	protected virtual void OnPrefabAreaMouse()
	{
	}

	/// <summary>
	/// Called before hovered_prefab is updated, so hovered_prefab still holds the previous preview;
	/// either of the two may be null.
	/// </summary>
	protected virtual void OnPrefabHovered(GameObject prefab)
	{
		if (hovered_prefab)
		{
			UnityHelpers.PlayAnimationRecursive(hovered_prefab, "Unselected");
		}
		if (prefab)
		{
			UnityHelpers.PlayAnimationRecursive(prefab, "Selected");
		}
	}

	protected virtual void OnDestroy()
	{
		Destroy(prefab_visualisations);
	}

	private static Rect make_rect(float x1, float y1, float x2, float y2)
	{
		return new Rect(x1, y1, x2 - x1, y2 - y1);
	}

	/// <summary>
	/// Gives the cursor in the centred 4:3 area, with x and y from 0 to 1 measured from the
	/// top-left. On 1920x1080 the area is 1440 wide with a 240 offset, so the mouse at (960, 1080)
	/// gives (0.5, 0).
	/// </summary>
	private Vector2 nm
	{
		get
		{
			float screen_width = Screen.height * (4.0f / 3);
			float x_offset = 0.5f * (Screen.width - screen_width);
			return new Vector2((Input.mousePosition.x - x_offset) / screen_width, 1 - Input.mousePosition.y / Screen.height);
		}
	}

	protected float level_x
	{
		get
		{
			return GetComponent<LevelEditor>().level_x;
		}
		set
		{
			GetComponent<LevelEditor>().level_x = value;
		}
	}

	protected virtual void LateUpdate()
	{
		TryInit();

		if (!initialized) return;

		float prefab_scroll = 0, level_scroll = 0;

		// Regions are checked in order and only the first match acts, so hovering and scrolling
		// never happen in the same frame.
		if (level_rect.Contains(nm))
		{
			GameObject level_object_unterm = GetPickedObject(ingame_camera, level.slice_group);
			hovered_level_object = level_object_unterm;

			// OnLevelObjectMouse runs only over an object, while OnLevelAreaMouse runs on every
			// frame the cursor is in the level view.
			if (level_object_unterm != null)
			{
				OnLevelObjectMouse(level_object_unterm);
				if (Input.GetMouseButtonDown(0))
				{
					selected_level_object = level_object_unterm;
				}
			}

			OnLevelAreaMouse();
		}
		else if (prefab_rect.Contains(nm))
		{
			GameObject targeted_prefab = GetPickedObject(gui_3d_camera, prefab_visualisations);
			// Hover hooks fire only when the hovered preview changes, not every frame.
			if (hovered_prefab != targeted_prefab)
			{
				OnPrefabHovered(targeted_prefab);
				hovered_prefab = targeted_prefab;
			}

			if (targeted_prefab != null)
			{
				OnPrefabMouse(targeted_prefab);


				if (Input.GetMouseButtonDown(0))
				{
					selected_prefab = targeted_prefab;
				}
			}

			OnPrefabAreaMouse();
		}
		else if (prefab_scroll_l_rect.Contains(nm))
		{
			// Scroll zones give -1 or 1 at the 4:3 edge, falling to 0 at the inner border. For
			// example, nm.x 0 in the left zone gives -(1 - 0 / 0.0586) = -1.
			prefab_scroll = -(1 - nm.x / prefab_scroll_l_rect.xMax);
		}
		else if (prefab_scroll_r_rect.Contains(nm))
		{
			prefab_scroll = (nm.x - prefab_scroll_r_rect.xMin) / (1 - prefab_scroll_r_rect.xMin);
		}
		else if (level_scroll_l_rect.Contains(nm))
		{
			level_scroll = -(1 - nm.x / level_scroll_l_rect.xMax);
		}
		else if (level_scroll_r_rect.Contains(nm))
		{
			level_scroll = (nm.x - level_scroll_r_rect.xMin) / (1 - level_scroll_r_rect.xMin);
		}

		// Cubing keeps the sign and slows scrolling near the zone border. A scroll of -1 gives
		// (-2)^3 = -8, moving the strip right by 8 units a second, and the clamp holds it between
		// min(-width + 0.5, -0.5) and -0.5.
		float new_x = Mathf.Clamp(prefab_visualisations.transform.position.x - (Mathf.Pow(prefab_scroll * 2, 3) * Time.deltaTime), Mathf.Min(-width + 0.5f, -0.5f), -0.5f);
		prefab_visualisations.transform.position = new Vector3(new_x, prefab_visualisations.transform.position.y, prefab_visualisations.transform.position.z);

		// Level scrolling peaks at 4^3 = 64 units a second and is held between 4.75 and
		// level.width.
		level_x = Mathf.Clamp(level_x + (Mathf.Pow(level_scroll * 4, 3) * Time.deltaTime), 4.75f, level.width);

		// Casts straight down at level_x from y 1000 against each slice; when several slices are
		// hit, the last one in the list sets the camera target and level_y.
		foreach (SliceBehaviour slice in level.slices)
		{
			RaycastHit hit = new RaycastHit();
			if (slice.collide.collider.Raycast(
				new Ray(
						new Vector3(level_x, 1000, -0.5f),
						new Vector3(0, -1, 0)
						), out hit, 2000
					))
			{
				camera_target.transform.position = hit.point;
				GetComponent<LevelEditor>().level_y = hit.point.y;
			}
		}

		// Every frame while editing, the player is parked at z -1000 and disabled, and so is the
		// skater sound.
		UnityHelpers.FindObjectOfType<Player>().transform.position = new Vector3(level_x, 0, -1000);
		UnityHelpers.FindObjectOfType<Player>().enabled = false;
		UnityHelpers.FindObjectOfType<SkaterSoundBehaviour>().enabled = false;
	}

}
