/*
 * Composite slice built from a saved level. Load reads the model, destroys earlier content,
 * instantiates slices, obstacles, items and decorations from prefabs under the three containers
 * made in Awake, and then chains the slices end to end. The snippet then takes the first slice's
 * left anchor and the last slice's right anchor so it can be joined like one slice.
 */
using System.Collections.Generic;
using UnityEngine;


public class SnippetBehaviour : SliceBehaviour
{
    /* ---------------------------------------------------------------------*/
    /* Public Fields */
    public GameObject slice_group;
    public GameObject decoration_group;
    public GameObject item_group;

    protected float _width;
    protected float _height;

    public List<SliceBehaviour> slices = new List<SliceBehaviour>();
    public List<DecorationBehaviour> decorations = new List<DecorationBehaviour>();
    public List<ItemBehaviour> items = new List<ItemBehaviour>();

    public string theme_city_suffix = string.Empty;

	/* ---------------------------------------------------------------------*/
    /* Properties */
    public float width
    {
        get { return _width; }
    }

    public float height
    {
        get { return _height; }
    }

    /* ---------------------------------------------------------------------*/
    /* Public functions  */
    /* function to load */
    public virtual Models.Level.eCity Load(string level_name)
    {
        // Keeps each slice's stored theme.
        return Load(level_name, null);
    }

    public virtual Models.Level.eCity Load(string level_name, string override_theme)
    {
        Models.Level model = Models.Level.load(level_name);

        // Built from the enum name, e.g. LONDON gives "_LONDON", the same form that the slice
        // theme setter compares with.
        theme_city_suffix = "_" + model.city.ToString();

        /* delete all old things */
        Cleanup();

        foreach (Models.Slice slice_model in model.slices)
        {
            GameObject slice = Resources.Load("Prefabs/" + slice_model.mesh, typeof(GameObject)) as GameObject;
            Shuffle_.Assert(slice != null, "could not load Prefabs/" + slice_model.mesh);
            GameObject slice_copy = Object.Instantiate(slice) as GameObject;
            Shuffle_.Assert(slice_copy != null, "failed to load " + slice_model.mesh);

            SliceBehaviour slice_behaviour = slice_copy.GetComponent<SliceBehaviour>();
            Shuffle_.Assert(slice_behaviour != null, "slice does not have no slice behaviour" + slice_model.mesh);
            // init fixes objects in the scene before the mirror swaps its anchors
            if (!Application.isPlaying)
            {
                // In play mode, Instantiate has already run Awake, which calls Init; outside play
                // mode, Init is called here.
                slice_behaviour.Init();
            }

            // Mirroring is set before Reposition, which reads the swapped anchors.
            slice_behaviour.mirrored = slice_model.mirrored;
            if (override_theme == null)
            {
                slice_behaviour.theme = slice_model.theme;
            }
            else
            {
                slice_behaviour.theme = override_theme;
            }
            
            slices.Add(slice_behaviour);
            // Parented under slice_group, so Cleanup removes it on the next Load.
            slice_copy.transform.parent = slice_group.transform;

            // Both null and empty mean no obstacle.
            if (slice_model.obstacle_path != string.Empty && slice_model.obstacle_path != null)
            {
                Debug.Log("Prefabs/" + slice_model.obstacle_path);
                GameObject obstacle = Object.Instantiate(Resources.Load("Prefabs/" + slice_model.obstacle_path, typeof(GameObject))) as GameObject;

                slice_behaviour.SetObstacle(obstacle);
            }
        }

        foreach(Models.Thing item in model.items)
        {
            GameObject thing = Object.Instantiate(Resources.Load("Prefabs/" + item.resource_path, typeof(GameObject))) as GameObject;
            // Converts centimeters back to units and forces depth to 0, e.g. x 250 and y -40 give
            // (2.5, -0.4, 0); decorations below keep their z.
            thing.transform.position = new Vector3(item.x / 100.0f, item.y / 100.0f, 0.0f);
            thing.transform.parent = item_group.transform;
            items.Add(thing.GetComponent<ItemBehaviour>());
        }

        foreach(Models.Thing decoration in model.decorations)
        {
            GameObject thing = Object.Instantiate(Resources.Load("Prefabs/" + decoration.resource_path, typeof(GameObject))) as GameObject;
            thing.transform.position = new Vector3(decoration.x / 100.0f, decoration.y / 100.0f, decoration.z / 100.0f);
            thing.transform.parent = decoration_group.transform;
            decorations.Add(thing.GetComponent<DecorationBehaviour>());
        }

        // Runs after all slices exist, so each one joins the right anchor of the slice before it.
        Reposition();

        // necessary to make the slice snippet a slice itself
        if (slices.Count > 0)
        {
            Anchor_l = slices[0].Anchor_l;
            Anchor_r = slices[slices.Count - 1].Anchor_r;
        }

        return model.city;
    }

    protected void Cleanup()
    {
        // Empties the lists and destroys the group children, so Load starts from an empty snippet.
        slices.Clear();
        items.Clear();
        decorations.Clear();

        UnityHelpers.DestroyAllChildren(slice_group);
        UnityHelpers.DestroyAllChildren(item_group);
        UnityHelpers.DestroyAllChildren(decoration_group);
    }

    protected void Reposition()
    {
        // The chain starts at the snippet's own position.
        GameObject anchor = gameObject;
        foreach (SliceBehaviour slice in slices)
        {
            // Zeroing first makes Anchor_l's world position equal to its offset from the slice
            // origin, so the subtraction puts that anchor on the previous one, e.g. previous
            // anchor (4,0,0) and left offset (-1,0,0) place the slice at (5,0,0).
            slice.transform.position = new Vector3(0, 0, 0);
            slice.transform.parent = slice_group.transform;
            slice.transform.position = anchor.transform.position - slice.Anchor_l.transform.position;
            anchor = slice.Anchor_r;
        }

        // World x and y of the last right anchor, or the snippet's own position when there are no
        // slices.
        _width = anchor.transform.position.x;
        _height = anchor.transform.position.y;
    }

    /// <summary>
    /// Does not call the base Awake, so Init's anchor lookup is skipped here; Load sets the anchors
    /// from its slices.
    /// </summary>
    protected override void Awake()
    {
        // create some containers
        slice_group = new GameObject("Slices");
        slice_group.transform.parent = this.transform;

        item_group = new GameObject("Items");
        item_group.transform.parent = this.transform;

        decoration_group = new GameObject("Decorations");
        decoration_group.transform.parent = this.transform;
    }
}
