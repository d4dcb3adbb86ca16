/*
 * Lets the level editor place items by carrying a copy of a palette prefab under the mouse.
 * LateUpdate keeps the copy at the cursor and plays "Unselected" where it may go or "CannotPlace"
 * where it may not, and a left click in the level adds it. A teleporter is placed in two steps:
 * after it is placed, its target is attached and the save tab is disabled until the target is
 * placed too. Picking another prefab before that removes the unpaired teleporter and turns saving
 * back on.
 */
using UnityEngine;
using System.Xml.Serialization;

public class LevelItemEditorBehaviour : BaseEditorBehaviour {
    /// <summary>
    /// The single copy following the cursor; it is destroyed when replaced and in OnDestroy.
    /// </summary>
    GameObject moused_prefab = null;
    /// <summary>
    /// A teleporter that is placed but not yet paired with a target; it is non-null only between
    /// the two placement steps.
    /// </summary>
    protected GameObject last_placed_teleporter = null;

    protected override string GetEditedObjectType() {
        return "Items";
    }

	protected override void TryInit() {
        if(initialized) return; 

        scale = 0.15f;
        scale_to_fit = true;
        alignment = eAlignment.CENTER;

        base.TryInit();
		// Lifts the palette's teleporter target 1000 units in y, away from the other entries; it
		// is still found here later as the source copied after a teleporter is placed.
		prefab_visualisations.GetComponentInChildren<TeleporterTargetItemBehaviour>().transform.position += new Vector3(0f, 1000f, 0f);
	}

    protected override void OnDestroy() {
        Destroy(moused_prefab);
        base.OnDestroy();
    }

    protected override void LateUpdate() {
        base.LateUpdate();
        if(!initialized) return; 

        if(moused_prefab) {
            // The z value is kept, so only x and y follow the mouse.
            Vector3 pos = ingame_camera.ScreenToWorldPoint(Input.mousePosition);
            moused_prefab.transform.position = new Vector3(pos.x,pos.y,moused_prefab.transform.position.z);

            if(ObjectIsOnItemZone(moused_prefab) && !ObjectIsOnItem(moused_prefab)) {
                moused_prefab.PlayAnimationRecursive("Unselected");
            }
            else {
                moused_prefab.PlayAnimationRecursive("CannotPlace");
            }
        }
    }

    protected override void OnLevelAreaMouse() {
        if(moused_prefab != null) {
            // Uses the same zone and overlap test that LateUpdate uses for its placement feedback.
            if(Input.GetMouseButtonDown(0) && ObjectIsOnItemZone(moused_prefab) && !ObjectIsOnItem(moused_prefab)) {
                GameObject result = level.AddItem(moused_prefab); 

                // The held copy's renderers get fresh material instances after each placement; the
                // copy stays attached, so further clicks place more of the same item.
                foreach(Renderer r in moused_prefab.GetComponentsInChildren<Renderer>()) {
                    r.material = Instantiate(r.material) as Material;
                }

                // After a teleporter is placed, the cursor switches to its target, and saving is
                // blocked while the pair is incomplete.
                if(moused_prefab.GetComponent<TeleporterItemBehaviour>()) {
                    last_placed_teleporter = result;
                    AttatchPrefabToMouse(prefab_visualisations.GetComponentInChildren<TeleporterTargetItemBehaviour>().gameObject); 

                    EditorMenu editor_menu = GameObject.FindObjectOfType(typeof(EditorMenu)) as EditorMenu;
                    editor_menu.menu.saveTab.disabled = true;
                }
                else if(moused_prefab.GetComponent<TeleporterTargetItemBehaviour>()) {
                    AttatchPrefabToMouse(null);
                    last_placed_teleporter = null;

                    EditorMenu editor_menu = GameObject.FindObjectOfType(typeof(EditorMenu)) as EditorMenu;
                    editor_menu.menu.saveTab.disabled = false;
                }
            }
            else if(Input.GetMouseButtonDown(1)) {
                // Right click removes the item at the held copy's position, and it works only
                // while something is held.
                level.RemoveItem(moused_prefab.transform.position);
            }
        }
    }

    /// <summary>
    /// Destroys any held copy first, so passing null just empties the cursor. A new copy gets unit
    /// scale, position z -5 and layer 0 on all its children.
    /// </summary>
    void AttatchPrefabToMouse(GameObject prefab)
    {
        Debug.Log("changing selected item to " + prefab);
        if(moused_prefab != null) {
            Destroy(moused_prefab);   
            moused_prefab = null; 
        }
        if(prefab) {
            moused_prefab = Instantiate(prefab) as GameObject;
            moused_prefab.transform.localScale = Vector3.one;
            moused_prefab.transform.position = new Vector3(0,0,-5);
			moused_prefab.SetLayerRecursive(0);
        }
    }

    protected override void OnPrefabMouse(GameObject prefab) {
        if(Input.GetMouseButtonDown(0) && prefab != null) {
            AttatchPrefabToMouse(prefab); 
            // Picking a prefab while a teleporter still lacks its target removes that teleporter.
            if(last_placed_teleporter) {
                level.RemoveItem(last_placed_teleporter.transform.position);
                last_placed_teleporter = null;

                EditorMenu editor_menu = GameObject.FindObjectOfType(typeof(EditorMenu)) as EditorMenu;
                editor_menu.menu.saveTab.disabled = false;
            }
        }
    }
}
