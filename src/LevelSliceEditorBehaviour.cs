/*
 * Lets the level editor insert, select and delete slices. The selection is stored in the base
 * class's selected_level_object and marked by playing "Selected" on its visualisations and
 * "Unselected" on the previous slice's. Selecting a slice also sets level_x to its x position. A
 * palette click inserts a copy after the selected slice (the first slice if none is selected) and
 * selects it, and a right click deletes the selection and selects a neighbour.
 */
using UnityEngine;
using System.Xml.Serialization;

public class LevelSliceEditorBehaviour : BaseEditorBehaviour {
    protected override string GetEditedObjectType() {
        return "Slices";
    }

    /// <summary>
    /// Reads null when nothing is selected or the selected object has no SliceBehaviour.
    /// </summary>
    SliceBehaviour selected_slice {
        get {
            if(selected_level_object == null) return null;
            return selected_level_object.GetComponent<SliceBehaviour>();
        }
        set {
            if(value) selected_level_object = value.gameObject;
            else {selected_level_object = null; }
        }
    }

    /// <summary>
    /// Write-only; it changes palette entries only, not slices already in the level.
    /// </summary>
    public string theme {
        set {
            foreach(Transform prefab in prefab_visualisations.transform) {
                prefab.gameObject.GetComponent<SliceBehaviour>().theme = value;
            }
        }
    }

    protected override void TryInit() {
        if(initialized) return; 

        base.TryInit();
        // The palette is not touched until base initialization has succeeded.
        if(!initialized) return;

        foreach(Transform prefab in prefab_visualisations.transform) {   
            GameObject slice = prefab.gameObject;

            // Each palette slice's scale and position are saved, reset to one and zero, then
            // restored, so the transform ends as it started.
            Vector3 scale = slice.transform.localScale;
            slice.transform.localScale = Vector3.one;

            SliceBehaviour script = slice.GetComponent<SliceBehaviour>();

            Vector3 pos = slice.transform.position;
            slice.transform.position = Vector3.zero;

            slice.transform.localScale = scale;
            slice.transform.position = pos;
        }

        // Palette slices start with the "wood" theme.
        theme = "wood";
    }

    protected override void OnDestroy() {
        // Plays "Unselected" on the current slice and clears the selection.
        SelectSlice(null);
        if(selected_level_object) {
            foreach(VisualisationBehaviour visualisation in selected_level_object.GetComponentsInChildren<VisualisationBehaviour>()) {
                visualisation.animation.Play("Unselected");
            }
        }
        base.OnDestroy();
    }

    protected override Bounds GetObjectBounds(GameObject go){
        // Uses only the bounds of the visualisation's own Renderer, not its children's.
        return go.GetComponent<SliceBehaviour>().visualisation.GetComponent<Renderer>().bounds;        
    }

    void SelectSlice(SliceBehaviour slice) {
        if(selected_slice != null) {
            foreach(VisualisationBehaviour visualisation in selected_slice.GetComponentsInChildren<VisualisationBehaviour>()) {
                visualisation.animation.Play("Unselected");
            }
        }

        selected_slice = slice;
        if(selected_slice) {
            foreach(VisualisationBehaviour visualisation in selected_slice.GetComponentsInChildren<VisualisationBehaviour>()) {
                visualisation.animation.Play("Selected");
            }

            level_x = selected_slice.transform.position.x;
        }
    }

    protected override void OnPrefabMouse(GameObject prefab) {
        if(Input.GetMouseButtonDown(0)) {
            if(selected_slice == null) {
                // With nothing selected, the first slice is selected first, so the level must hold
                // at least one slice.
                SelectSlice(level.slices[0]);
            }
            // The selection moves to the new slice, so repeated clicks add slices one after
            // another.
            SelectSlice(level.InsertSliceAfter(selected_slice, prefab));

            Debug.Log("=====> Adding Slice ");
        }
    }

    protected override void OnLevelObjectMouse(GameObject level_object) {
        if(Input.GetMouseButtonDown(0)) {
            SelectSlice(level_object.GetComponent<SliceBehaviour>());
        }
        if(Input.GetMouseButtonDown(1)) {
            // The last remaining slice cannot be deleted.
            if(selected_slice && level.slices.Count > 1) {
                int last_idx = level.slices.FindIndex(x => x == selected_slice);
                // Example with 4 slices: deleting index 3 selects index 2, the new last slice;
                // deleting index 1 selects the slice that moves into index 1.
                if(last_idx == level.slices.Count-1) last_idx--;

                level.RemoveSlice(selected_slice);
                SelectSlice(level.slices[Mathf.Max(0,last_idx)]);
            }
        }
    }

    public void Mirror() {
        foreach(Transform prefab in prefab_visualisations.transform) {
            // Toggles the mirrored flag on every palette slice.
            prefab.gameObject.GetComponent<SliceBehaviour>().mirrored = !prefab.gameObject.GetComponent<SliceBehaviour>().mirrored;
        }
    }   

    /// <summary>
    /// XML record of a slice name and two points, stored as integers in hundredths; the cast
    /// truncates toward zero, so 1.234 becomes 123 and -0.019 becomes -1.
    /// </summary>
    public class SliceInfo {
        [XmlAttribute] public string name;
        [XmlAttribute] public int lx, ly, rx, ry;

        public SliceInfo() {}
        public SliceInfo(string name, float lx, float ly, float rx, float ry) {
            this.name = name;
            this.lx = (int)(lx * 100);
            this.ly = (int)(ly * 100);
            this.rx = (int)(rx * 100);
            this.ry = (int)(ry * 100);
        }
    }
}
