/*
 * Builds, edits and runs a level made of slices, decorations and items kept by SnippetBehaviour.
 * Editor calls insert or remove slices, shift the decorations and items that follow by the slice's
 * anchor span, and then let Reposition lay the slices out again. Level names come from Resources
 * and from the write path, and are merged into one sorted list. Start either loads the named
 * level, which sets the city and respawns the player, or builds survival mode from up to 16
 * shuffled snippets held in an off-screen pool. In survival mode LateUpdate recycles slices the
 * player has passed, refills from the pool and drives the countdown notices.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Models;
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// The level behaviour has a container for slices and their indexer.
/// It is responsible for spawning and destroying slices and keeping
/// a pointer to the slice the player is currently on.
/// </summary>
public class LevelBehaviour : SnippetBehaviour {

    /// <summary>
    /// Countdown looked up in Awake; survival mode reads it every frame for expiry and for the
    /// last-seconds notices.
    /// </summary>
    private TimerBehaviour timer;
    /// <summary>
    /// Parent for idle survival snippets, placed at (0, -1000, 1000) in Awake so pooled pieces sit
    /// out of view.
    /// </summary>
    private GameObject snipped_pool_group;

    public string level_name = "test_level";
    public int generateNRandomTiles = 5;

    /// <summary>
    /// Set by SetupSurvivalMode and cleared by Load; LateUpdate does nothing while it is false, and
    /// ParalaxScrolling stops moving while it is true.
    /// </summary>
    private bool is_in_survival_mode = false;

    /// <summary>
    /// Lets the timer-expiry respawn happen once per survival run; SetupSurvivalMode resets it.
    /// </summary>
    private bool SurvivalModeDone = false;

    /// <summary>
    /// Snippets not currently in slices; LateUpdate parks passed slices here and draws new ones
    /// out.
    /// </summary>
    private List<SnippetBehaviour> snippet_pool = new List<SnippetBehaviour>();

    /// <summary>
    /// Last whole second shown to the user; it starts at -1 so the first value under 6 is always
    /// announced.
    /// </summary>
    private int last_seconds_announced = -1;
    
    /// <summary>
    /// Backing field for city; assign through the city property so the backgrounds are rebuilt.
    /// </summary>
    public Models.Level.eCity _city = Models.Level.eCity.LONDON;

    /// <summary>
    /// Returns the chapter for this level. (eg for our XP Bar in GamePlay)
    /// </summary>
    public Chapter.Level level_meta_data {
      // Walks every story chapter in order, calling Chapter.Load on each, and returns the first
      // level whose path equals level_name, or null when none matches.
      get {
        List<Story.Chapter> _chapters = Story.Instance.chapters;
        foreach (Story.Chapter _chapter in _chapters) {
          List<Chapter.Level> _levels = Chapter.Load(_chapter.major).levels;
          foreach (Chapter.Level _level in _levels) {
            if (_level.path == level_name) {
              return _level;
            }
          }
        }
        return null;
      }
    }

    /// <summary>
    /// Collects every GameObject under Resources/Prefabs/&lt;what&gt; into a new list; an empty
    /// folder gives an empty list. The four helpers below only choose the folder.
    /// </summary>
    public List<GameObject> findPrefabs(string what) {
      List<GameObject> retval = new List<GameObject>();
      foreach (GameObject slice in Resources.LoadAll("Prefabs/" + what, typeof(GameObject))) {
        retval.Add(slice);
      }
      return retval;
    }

    public List<GameObject> findSlices() {
      return findPrefabs("Slices/Meshes");
    }

    public List<GameObject> findObstacles() {
      return findPrefabs("Obstacles");
    }

    public List<GameObject> findItems() {
      return findPrefabs("Items");
    }

    public List<GameObject> findDecorations() {
      return findPrefabs("Decorations");
    }

    /// <summary>
    /// Instantiates picked_object as a slice right after selected_slice, or at the front when
    /// selected_slice is null, copies the prefab's theme and mirrored flag, and lays the slices out
    /// again. Decorations and items right of the new slice's left anchor are then shifted by its
    /// anchor span so they keep their place on the track; anchors at (10, 0) and (14, 1) move an
    /// item at (12, 3) to (16, 4).
    /// </summary>
    public SliceBehaviour InsertSliceAfter(SliceBehaviour selected_slice, GameObject picked_object) {
      // instantiate prefab
      GameObject new_object = Instantiate(picked_object) as GameObject;
      // Layer 0 is Unity's Default layer, applied to the whole hierarchy of the copy.
      UnityHelpers.SetLayerRecursive(new_object, 0);
      SliceBehaviour new_slice = new_object.GetComponent<SliceBehaviour>();
      new_slice.transform.localScale=new Vector3(1.0f,1.0f,1.0f);
      if (selected_slice != null) {
        // If selected_slice is not in slices, FindIndex gives -1 and the new slice lands at index
        // 0.
        int index = slices.FindIndex(x => x == selected_slice);
        slices.Insert(index + 1, new_slice);
      } else {
        slices.Insert(0, new_slice);
      }
      new_slice.transform.parent = slice_group.transform;

      new_slice.theme = picked_object.GetComponent<SliceBehaviour>().theme;
      new_slice.mirrored = picked_object.GetComponent<SliceBehaviour>().mirrored;

      // Must run before the shift loops, which read the new slice's anchors at its laid-out
      // position.
      Reposition();

      // resposition decorations after this point
      foreach (DecorationBehaviour go in decorations) {
        if (go.transform.position.x > new_slice.Anchor_l.transform.position.x) {
          go.transform.position = new Vector3(
            go.transform.position.x + (new_slice.Anchor_r.transform.position.x - new_slice.Anchor_l.transform.position.x),
            go.transform.position.y + (new_slice.Anchor_r.transform.position.y - new_slice.Anchor_l.transform.position.y),
            go.transform.position.z);
        }
      }

      foreach (ItemBehaviour go in items) {
        if (go.transform.position.x > new_slice.Anchor_l.transform.position.x) {
          go.transform.position = new Vector3(
            go.transform.position.x + (new_slice.Anchor_r.transform.position.x - new_slice.Anchor_l.transform.position.x),
            go.transform.position.y + (new_slice.Anchor_r.transform.position.y - new_slice.Anchor_l.transform.position.y),
            go.transform.position.z);
        }
      }
      
      return new_slice;
    }

    /// <summary>
    /// Removes a slice, destroys the decorations and items lying strictly between its anchors by x,
    /// moves every one right of its left anchor back by the slice's anchor span, and then lays out
    /// the remaining slices again.
    /// </summary>
    public void RemoveSlice(SliceBehaviour selected_slice) {
      slices.Remove(selected_slice);
      // Unity's Destroy takes effect at the end of the frame, so the slice's anchors can still be
      // read by the loops below.
      Destroy(selected_slice.gameObject);

      // NOTE: copy and pasting values from above doesn't smack me as a good idea. especially because they interfere later.
      List<DecorationBehaviour> decorations_going_to_be_destroyed = new List<DecorationBehaviour>();
      foreach (DecorationBehaviour go in decorations) {
        if (go.transform.position.x > selected_slice.Anchor_l.transform.position.x) {
          if (go.transform.position.x < selected_slice.Anchor_r.transform.position.x) {
            decorations_going_to_be_destroyed.Add(go);
            Destroy(go.gameObject);
          }
          go.transform.position = new Vector3(
            go.transform.position.x - (selected_slice.Anchor_r.transform.position.x - selected_slice.Anchor_l.transform.position.x),
            go.transform.position.y - (selected_slice.Anchor_r.transform.position.y - selected_slice.Anchor_l.transform.position.y),
            go.transform.position.z);
        }
      }
      // Removal happens after the loop because a list cannot change while foreach walks it.
      foreach (DecorationBehaviour go in decorations_going_to_be_destroyed) {
        decorations.Remove(go);
      }

      List<ItemBehaviour> items_going_to_be_destroyed = new List<ItemBehaviour>();
      foreach (ItemBehaviour go in items) {
        if (go.transform.position.x > selected_slice.Anchor_l.transform.position.x) {
          if (go.transform.position.x < selected_slice.Anchor_r.transform.position.x) {
            items_going_to_be_destroyed.Add(go);
            Destroy(go.gameObject);
          }
          go.transform.position = new Vector3(
            go.transform.position.x - (selected_slice.Anchor_r.transform.position.x - selected_slice.Anchor_l.transform.position.x),
            go.transform.position.y - (selected_slice.Anchor_r.transform.position.y - selected_slice.Anchor_l.transform.position.y),
            go.transform.position.z);
        }
      }
      foreach (ItemBehaviour go in items_going_to_be_destroyed) {
        items.Remove(go);
      }

      Reposition();
    }

    /// <summary>
    /// Instantiates the prefab under decoration_group and tracks its DecorationBehaviour; the
    /// position is taken from the prefab as it is.
    /// </summary>
    public void AddDecoration(GameObject go) {
      GameObject new_go = Instantiate(go) as GameObject;
      new_go.transform.parent = decoration_group.transform;
      decorations.Add(new_go.GetComponent<DecorationBehaviour>());
    }

    /// <summary>
    /// Destroys the decoration closest to position in x and y, ignoring z, when it is closer than
    /// 0.5 units; when nothing is that close, nothing happens. Because the test is strict, ties
    /// keep the first one found.
    /// </summary>
    public void RemoveDecoration(Vector3 position) {
      DecorationBehaviour closest = null;
      float closeness = 0.5f;
      foreach (DecorationBehaviour decoration in decorations) {
        float this_closeness = (UnityHelpers.xy(decoration.transform.position) - UnityHelpers.xy(position)).magnitude;
        if (this_closeness < closeness) {
          closest = decoration;
          closeness = this_closeness;
        }
      }
      if (closest) {
        decorations.Remove(closest);
        Destroy(closest.gameObject);
      }
    }

    /// <summary>
    /// Like AddDecoration, but sets z to 0 and returns the new object.
    /// </summary>
    public GameObject AddItem(GameObject go) {
      GameObject new_go = Instantiate(go) as GameObject;
      new_go.transform.parent = item_group.transform;
      new_go.transform.position = new Vector3(new_go.transform.position.x,new_go.transform.position.y,0);
      items.Add(new_go.GetComponent<ItemBehaviour>());
      return new_go;
    }

    /// <summary>
    /// Picks the nearest item within 0.5 units in x and y, as RemoveDecoration does, destroys it
    /// and returns it, or returns null. Teleporters and their targets are expected as neighbours in
    /// items, teleporter first, and removing either one also removes the other through a recursive
    /// call at the partner's position.
    /// </summary>
    public ItemBehaviour RemoveItem(Vector3 position) {
      ItemBehaviour closest = null;
      float closeness = 0.5f;
      foreach (ItemBehaviour item in items) {
        float this_closeness = (UnityHelpers.xy(item.transform.position) - UnityHelpers.xy(position)).magnitude;
        if (this_closeness < closeness) {
          closest = item;
          closeness = this_closeness;
        }
      }

      if (closest) {
        // if _it's_ a teleporter, then also delete the target
        if (closest.GetComponent<TeleporterItemBehaviour>()) {
          Debug.Log("you deleted a teleporter, deleting its target too.");
          int index = items.FindIndex(x => x == closest);
          // The target is looked up at index + 1, so a teleporter at the end of the list has no
          // partner.
          if (index >= 0 && index < items.Count - 1) {
            TeleporterTargetItemBehaviour teleporter_target = items[index + 1] as TeleporterTargetItemBehaviour;
            if (teleporter_target) {
              Debug.Log("found it, yeah!");
              // The teleporter leaves the list first, so the recursive call, which checks the item
              // before the target, no longer sees this teleporter there.
              items.Remove(closest);
              RemoveItem(teleporter_target.transform.position);
            } else {
              Debug.Log("failed to find it ;(");
            }
          } else {
            Debug.Log("failed to find it ;(");
          }
        }

        // if it's a teleporter target, then also delete the teleporter
        if (closest.GetComponent<TeleporterTargetItemBehaviour>()) {
          Debug.Log("you deleted a teleporter target, deleting its teleporter too.");
          int index = items.FindIndex(x => x == closest);
          // Mirror of the check above: the teleporter must sit at index - 1.
          if (index >= 1 && index < items.Count) {
            TeleporterItemBehaviour teleporter = items[index - 1] as TeleporterItemBehaviour;
            if (teleporter) {
              Debug.Log("found it, yeah!");
              items.Remove(closest);
              RemoveItem(teleporter.transform.position);
            } else {
              Debug.Log("failed to find it ;(");
            }
          } else {
            Debug.Log("failed to find it ;(");
          }
        }
        
        // When closest was already taken out above, List.Remove just returns false.
        items.Remove(closest);
        Destroy(closest.gameObject);
      }
      
      return closest;
    }

    /// <summary>
    /// Finds the slice whose obstacle anchor lies within 0.01 units of position and gives it a new
    /// instance of prefab, or clears its obstacle when prefab is null. It stops at the first match
    /// and does nothing when no anchor matches.
    /// </summary>
    public void SetObstacle(GameObject prefab, Vector3 position) {
      foreach(SliceBehaviour slice in slices) {
        if (slice.Anchor_obstacle != null) {
          if ((slice.Anchor_obstacle.transform.position-position).magnitude < 0.01f) {
            if (prefab) {
              GameObject new_obstacle = Instantiate(prefab) as GameObject;
              slice.SetObstacle(new_obstacle);
            } else {
              slice.SetObstacle(null);
            }
            return;
          }
        }
      }
    }

		/// <summary>
		/// Lists the TextAssets under Resources/xml/levels/&lt;directory&gt; as names of the form
		/// directory/asset name, so they can be passed back to Load.
		/// </summary>
		public static List<string> GetLevelsFromResourceBoundle(string directory) {
			List<string> retval = new List<string>();
      string full_directory = "xml/levels/" + directory;
			UnityEngine.Object[] boundle = Resources.LoadAll(full_directory, typeof (TextAsset));
			foreach (UnityEngine.Object asset in boundle) {
        retval.Add(directory + "/" + (asset as TextAsset).name);
			}
			return retval;
		}

    /// <summary>
    /// Joins Platform.Instance.writePath with xml/levels/ and keeps the trailing slash, so the
    /// result can be stripped as a prefix from file paths below.
    /// </summary>
    public static string GetLevelDirectory() {
      return Path.Combine(Platform.Instance.writePath, "xml/levels/");
    }

    public static List<string> GetLevelsFromWritePath() {
      return GetLevelsFromWritePath(GetLevelDirectory());
    }

    /// <summary>
    /// Walks root depth first and collects each .xml file as its path without the extension, with
    /// the level directory prefix removed. Directory.GetDirectories throws
    /// DirectoryNotFoundException when root is missing, and GetAvailableLevels catches it.
    /// </summary>
    public static List<string> GetLevelsFromWritePath(string root) {
      List<string> retval = new List<string>();

      foreach (string directory in Directory.GetDirectories(root)) {
        retval.AddRange(GetLevelsFromWritePath(Path.Combine(root, Path.GetFileName(directory))));
      }

      foreach (string file in Directory.GetFiles(root, "*.xml")) {
        // Joins with / so names look like the Resources form; Replace strips the prefix only where
        // the path contains GetLevelDirectory's text exactly as written.
        string directory = Path.GetDirectoryName(file) + "/" + Path.GetFileNameWithoutExtension(file);
        retval.Add(directory.Replace(GetLevelDirectory(), string.Empty));
      }

      return retval;
    }

    public static List<string> GetAvailableLevels() {
      return GetAvailableLevels(false);
    }

		/// <summary>
		/// Merges custom levels, snippets when asked for, each city's story levels outside release
		/// builds, and levels from the write path, then drops duplicates and sorts the result.
		/// </summary>
		public static List<string> GetAvailableLevels(bool include_snippets) {
			List<string> retval = GetLevelsFromResourceBoundle("custom");
      
      if (include_snippets) {
        retval.AddRange(GetLevelsFromResourceBoundle("snippets"));
      }
      
      if (!GlobalSettings.Instance.is_release_build) {
        foreach (string city in Enum.GetNames(typeof(Level.eCity))) {
          retval.AddRange(GetLevelsFromResourceBoundle("story/" + city));
        }
      }

      try {
        retval.AddRange(GetLevelsFromWritePath());
      } catch (DirectoryNotFoundException ex) {
        Debug.Log(ex);
      }

			return (from x in retval.Distinct() orderby x
				select x).ToList<string>();
		}

    /// <summary>
    /// Leaves survival mode, loads through SnippetBehaviour.Load, assigns the returned city through
    /// the setter so the backgrounds are rebuilt, and then respawns the player at the leftmost
    /// respawn point.
    /// </summary>
    public override Level.eCity Load(string level_name) {
      is_in_survival_mode = false;
      this.level_name = level_name;

      city = base.Load(level_name);
      UnityHelpers.FindObjectOfType<Player>().FindLeftmostRespawnPoint();
      UnityHelpers.FindObjectOfType<Player>().Respawn();
      return city;
    }

    [ContextMenu("Save to 'name'")]
    public void Save() {
      Level level = new Level(this);
      level.save(level_name);
    }

    /// <summary>
    /// Same as Save(), but stores the name first so later saves reuse it.
    /// </summary>
    public void Save(string name) {
      level_name = name;
      Level level = new Level(this);
      level.save(level_name);
    }

    public bool IsInSurvivalMode() {
      return is_in_survival_mode;
    }

    /// <summary>
    /// Builds a survival run: up to 16 shuffled snippet levels are all loaded with one random theme
    /// into the hidden pool, then the player respawns and the mode is switched on. LateUpdate later
    /// pulls snippets from the pool whenever slices holds fewer than 4.
    /// </summary>
    public void SetupSurvivalMode() {
      SurvivalModeDone = false;
      // Only names starting with snippets are kept.
      List<string> temporary_levels = GetAvailableLevels(true).Where(x => x.StartsWith("snippets")).ToList();
      Shuffle_.Shuffle(temporary_levels);
      temporary_levels = temporary_levels.Take(16).ToList();
      string theme = "concrete";
      // Integer Random.Range excludes its upper bound, so cases 0 to 3 cover every result.
      switch (UnityEngine.Random.Range(0, 4) ) {
      case 0: theme = "concrete"; break;
      case 1: theme = "concrete_LONDON"; break;
      case 2: theme = "stripes"; break;
      case 3: theme = "stripes_PARIS"; break;
      }
      foreach (string level_name in temporary_levels) {
        GameObject gameobject = new GameObject("Snippet" + level_name);
        SnippetBehaviour snippet = gameobject.AddComponent<SnippetBehaviour>();
        snippet.Load(level_name, theme);
        snippet_pool.Add((gameobject as GameObject).GetComponent<SnippetBehaviour>());
        gameobject.transform.parent = snipped_pool_group.transform;
        gameobject.transform.localPosition = Vector3.zero;
      }
      _width = 10000000.0f;
      UnityHelpers.FindObjectOfType<Player>().FindLeftmostRespawnPoint();
      UnityHelpers.FindObjectOfType<Player>().Respawn();
      is_in_survival_mode = true;
      level_name = "__survival_level__";
    }

    /// <summary>
    /// Survival-only bookkeeping, run after the frame's Update calls.
    /// </summary>
    private void LateUpdate() {
      if (!is_in_survival_mode) {
        return;
      }

      List<SliceBehaviour> to_pop = new List<SliceBehaviour>();
      foreach (SliceBehaviour slice in slices) {
        GameObject player = UnityHelpers.FindObjectOfType<Player>().gameObject;
        // A slice counts as passed once the player is more than 15 units right of its right
        // anchor; with the anchor at x 30 and the player at x 46 the gap is 16, so the slice is
        // pooled.
        if (player.transform.position.x - slice.Anchor_r.transform.position.x > 15.0f) {
          to_pop.Add(slice);
        }
      }

      foreach (SliceBehaviour slice in to_pop) {
        // The passed slice is parked in the hidden pool and becomes available again as a snippet.
        slice.transform.parent = snipped_pool_group.transform;
        slice.transform.localPosition = Vector3.zero;
        slices.Remove(slice);
        snippet_pool.Add(slice.gameObject.GetComponent<SnippetBehaviour>());
        Debug.Log(" => removing snippet " + slice.name);
        
        // this is evil. needed to for moving the player.
        transform.position = slices[0].transform.position;
        // The respawn point follows the level origin, which now sits at the first remaining slice,
        // offset by (1, 2, 0).
        UnityHelpers.FindObjectOfType<Player>().lastRespawnPoint = transform.position + new Vector3(1, 2, 0); ;
      }

      // Keeps at least 4 slices in play: a random pooled snippet is taken, its items are
      // reactivated, it is appended, and Reposition lays it out after the others.
      if (slices.Count < 4) {
        Shuffle_.Shuffle(snippet_pool);
        SnippetBehaviour new_one = snippet_pool[0];
        foreach (ItemBehaviour item in new_one.items) {
          item.gameObject.SetActiveRecursively(true);
        }
        slices.Add(new_one);
        snippet_pool.Remove(new_one);
        Reposition();
      }

      // timer is done.
      if (timer.Expired() && !SurvivalModeDone) {
        UnityHelpers.FindObjectOfType<Player>().Respawn();
        SurvivalModeDone = true;
      }

      // Announces each of the last whole seconds once; readings of 5, 5 and 4 give notices for 5
      // and for 4.
      if (timer.GetTimeInSeconds() < 6 && timer.GetTimeInSeconds() != last_seconds_announced) {
        last_seconds_announced = timer.GetTimeInSeconds();
        NotifyUserBehaviour.Notify("" + last_seconds_announced + "s left");
      }
    }

    /// <summary>
    /// base.Awake runs first; then the timer is looked up and the snippet pool is created as a
    /// child placed far off screen.
    /// </summary>
    protected override void Awake() {
      base.Awake();
      timer = UnityHelpers.FindObjectOfType<TimerBehaviour>();
      snipped_pool_group = new GameObject("Snippet Pool");
      snipped_pool_group.transform.parent = transform;
      snipped_pool_group.transform.position = new Vector3(0, -1000, 1000);
    }

    /// <summary>
    /// Loads in Start, after the scene's route has named the level in OnLevelWasLoaded.
    /// </summary>
    private void Start() {
      // An empty level_name starts survival mode instead of loading a named level.
      if (level_name != string.Empty) {
        Load(level_name);
      } else {
        SetupSurvivalMode();
      }
    }

    /// <summary>
    /// Clears the level and starts a new one from the first slice prefab found, placed at the level
    /// position minus its left anchor position, with the wood theme. The width is set to that
    /// slice's right anchor x. At least one slice prefab must exist, because an empty list throws
    /// at index 0.
    /// </summary>
    public void CreateNew(string level_name, Level.eCity city) {
      Cleanup();
      Debug.Log("LevelBehaviour::CreateNew( '" + level_name + "', '" + city + "')");
      
      // locate slices prefab
      GameObject go = Instantiate(findSlices()[0]) as GameObject;
      SliceBehaviour slice = go.GetComponent<SliceBehaviour>();
      
      // initialize level
      go.transform.position = transform.position - slice.Anchor_l.transform.position;
      slice.theme = "wood";
      slice.transform.parent = slice_group.transform;
      slices.Add(slice);
      _width = slice.Anchor_r.transform.position.x;
      this.city = city;

      this.level_name = level_name;
    }

    /// <summary>
    /// Setting the city replaces every child of BG-Camera with the background and midground prefabs
    /// named after the city; a missing BG-Camera fails the assert.
    /// </summary>
    public Level.eCity city {
      get {
        return _city;
      }
      set {
        _city = value;
        GameObject BGCamera = GameObject.Find("BG-Camera");
        Shuffle_.Assert(BGCamera != null, "failed to lookup BG-Camera");
        BGCamera.DestroyAllChildren();

        // Prefab paths use the enum value's name, so LONDON loads Prefabs/Backgrounds/LONDON.
        GameObject background = Instantiate(Resources.Load("Prefabs/Backgrounds/" + value, typeof(GameObject))) as GameObject;
        background.transform.parent = BGCamera.transform;

        GameObject midground = Instantiate(Resources.Load("Prefabs/Midgrounds/" + value, typeof(GameObject))) as GameObject;
        midground.transform.parent = BGCamera.transform;
      }
    }

}
