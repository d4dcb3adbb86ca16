/*
 * Lets the level editor set one obstacle per slice anchor. The first LateUpdate after
 * initialization spawns a highlight box in front of each slice's obstacle anchor. Each frame after
 * that, the box nearest the held prefab plays "Selected" and the box that was nearest before plays
 * "Unselected". A left click sets the held prefab on that anchor, a right click clears the anchor,
 * and clicking a palette prefab replaces the held copy.
 */
using UnityEngine;
using System.Xml.Serialization;

public class LevelObstacleEditorBehaviour : BaseEditorBehaviour {

    /// <summary>
    /// Parent of all anchor highlight boxes and parented to the level; it is created lazily and
    /// destroyed in OnDestroy.
    /// </summary>
    protected GameObject highlight_group;

    GameObject moused_prefab = null;
    /// <summary>
    /// The highlight currently playing "Selected"; LateUpdate compares it with the nearest box each
    /// frame to detect changes.
    /// </summary>
    GameObject closest_highlight = null;

    protected override string GetEditedObjectType() {
        return "Obstacles";
    }

    protected override void TryInit() {
        if(initialized) return; 

        scale = 0.15f;
        scale_to_fit = true;
        alignment = eAlignment.BOTTOM;

        base.TryInit();
    }

    protected override void OnDestroy() {
        Object.Destroy(highlight_group);
        Object.Destroy(moused_prefab);
        base.OnDestroy();
    }

    /// <summary>
    /// Create highlight boxes at available obstacle anchor positions on the level 
    /// </summary>
    private void PlaceObstacleAnchors() {
        // Boxes are made only for slices with an Anchor_obstacle, and only while highlight_group
        // is null.
        highlight_group = new GameObject("Obstacle Anchor Highlights");
        highlight_group.transform.parent = level.transform;

        foreach (SliceBehaviour slice in level.slices) {
            if (slice.Anchor_obstacle != null) {
                GameObject highlight = Instantiate(Resources.Load("Prefabs/editorObstacleHighlight", typeof(GameObject))) as GameObject;
                highlight.transform.parent = highlight_group.transform;
                // Each box sits 3 units lower in z than its anchor; callers add the 3 back to
                // recover the anchor position.
                highlight.transform.position = new Vector3(
                    slice.Anchor_obstacle.transform.position.x,    
                    slice.Anchor_obstacle.transform.position.y,
                    slice.Anchor_obstacle.transform.position.z - 3f
                );
                highlight.renderer.material = Resources.Load("Prefabs/Obstacles/Obstacles", typeof(Material)) as Material;

                // The clips are added at runtime under the names that LateUpdate plays.
                highlight.animation.AddClip((Resources.Load("Animations/Selected", typeof(AnimationClip))) as AnimationClip, "Selected");
                highlight.animation.AddClip((Resources.Load("Animations/Unselected", typeof(AnimationClip))) as AnimationClip, "Unselected"); 
            }
        }
    }


    /// <summary>
    /// Find the anchor position that is the closest to the object held by the player 
    /// </summary>
    private GameObject FindClosestAnchor() {

        // With nothing held no anchor is nearest, so LateUpdate clears closest_highlight;
        // right-click removal then also needs a held prefab.
        if (moused_prefab == null) { return null; }
        if (highlight_group == null) { return null; }

        // There is no snapping radius: the nearest box within 1,000,000 units wins, and ties keep
        // the first box found.
        float closest_distance = 1000000;
        GameObject closest_object = null;

        foreach (Transform anchor_highlight in highlight_group.transform) {
            float dist = (anchor_highlight.position - moused_prefab.transform.position).magnitude;
            if (dist < closest_distance) {
                closest_distance = dist;
                closest_object = anchor_highlight.gameObject;
            }
        }

        return closest_object;
    }

    protected override void LateUpdate() {
        base.LateUpdate();
        if (!initialized) return; 

        // The boxes are built here, after initialization, instead of in TryInit.
        if (highlight_group == null) {
            PlaceObstacleAnchors();
        }

        // If the player's object is on an anchor, highlight it 
        GameObject highlight = FindClosestAnchor();
        // The animations switch only when the nearest box changes, so clips are not restarted
        // every frame.
        if (closest_highlight != highlight) {
            if (highlight) {
                highlight.animation.Play("Selected");
            }
            if (closest_highlight) {
                closest_highlight.animation.Play("Unselected");
            }
            closest_highlight = highlight;
        }

        // Move the held object with the mouse 
        if (moused_prefab != null) {
            Vector3 pos = ingame_camera.ScreenToWorldPoint(Input.mousePosition);
            moused_prefab.transform.position = new Vector3(pos.x, pos.y, moused_prefab.transform.position.z);
        }
    }

    protected override void OnLevelAreaMouse() {

        // Set the obstacle 
        if (Input.GetMouseButtonDown(0) && moused_prefab != null && closest_highlight != null) {
            // Adding 3 in z undoes the highlight offset: an anchor at z 0 has its box at -3, and 0
            // is passed back.
            level.SetObstacle(moused_prefab, closest_highlight.transform.position + new Vector3(0f, 0f, 3f));
        }

        // Remove the obstacle 
        if (Input.GetMouseButtonDown(1)) {
            if (closest_highlight) {
                // Passing null clears the obstacle at that anchor.
                level.SetObstacle(null, closest_highlight.transform.position + new Vector3(0f, 0f, 3f));
            }
        }
    }

    protected override void OnPrefabMouse(GameObject prefab) {
        if(Input.GetMouseButtonDown(0) && prefab != null) {

            if (moused_prefab != null) {
                Destroy(moused_prefab);
            }
            moused_prefab = Instantiate(hovered_prefab) as GameObject;
            moused_prefab.transform.localScale = Vector3.one;
            // The held copy is placed at z -1.25 with unit scale and layer 0.
            moused_prefab.transform.position = new Vector3(0, 0, -1.25f);
			moused_prefab.SetLayerRecursive(0);
        }
    }

    protected override void OnLevelObjectMouse(GameObject level_object) {
        
    }
}
