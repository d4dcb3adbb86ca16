/*
 * Specialises the base editor for decorations. The strip shows centred previews scaled to fit.
 * Clicking a preview clones it as a cursor object that follows the mouse in the level view. A left
 * click there places it if it lies within slices and overlaps no decoration, and a right click
 * removes the decoration at the cursor object's position.
 */
using UnityEngine;

public class LevelDecorationEditorBehaviour : BaseEditorBehaviour
{

    /// <summary>
    /// The clone that follows the cursor; it is kept after placing.
    /// </summary>
    private GameObject moused_prefab;
    protected override string GetEditedObjectType()
    {
        return "Decorations";
    }

    /// <summary>
    /// The settings are written before base.TryInit because the strip layout reads them, and the
    /// guard stops them being rewritten every frame.
    /// </summary>
    protected override void TryInit()
    {
        if (initialized) return;

        scale = 0.15f;
        scale_to_fit = true;
        alignment = eAlignment.CENTER;
        base.TryInit();
    }

    protected override void OnDestroy()
    {
        Destroy(moused_prefab);
        base.OnDestroy();
    }

    protected override void LateUpdate()
    {
        base.LateUpdate();

        if (!initialized) return;

        if (moused_prefab)
        {
            Vector3 point = ingame_camera.ScreenToWorldPoint(Input.mousePosition);
            moused_prefab.transform.position = new Vector3(point.x, point.y, moused_prefab.transform.position.z);
            // The animation shows whether a left click would place the object here.
            if (ObjectIsOnDecorationZone(moused_prefab) && !ObjectIsOnDecoration(moused_prefab))
            {
                UnityHelpers.PlayAnimationRecursive(moused_prefab, "Unselected");
            }
            else
            {
                UnityHelpers.PlayAnimationRecursive(moused_prefab, "CannotPlace");
            }
        }
    }

    protected override void OnPrefabMouse(GameObject prefab)
    {
        if (Input.GetMouseButtonDown(0) && prefab != null)
        {
            if (moused_prefab != null)
                Destroy(moused_prefab);
            // hovered_prefab equals prefab at this point. The clone drops the preview scale and
            // the GUI3D layer.
            moused_prefab = Instantiate(hovered_prefab) as GameObject;
            moused_prefab.transform.localScale = Vector3.one;
            moused_prefab.transform.position = new Vector3(0, 0, -2f);
            UnityHelpers.SetLayerRecursive(moused_prefab, 0);
        }
    }

    protected override void OnLevelAreaMouse()
    {
        if (Input.GetMouseButtonDown(0) && moused_prefab != null && ObjectIsOnDecorationZone(moused_prefab) && !ObjectIsOnDecoration(moused_prefab))
        {
            level.AddDecoration(moused_prefab);
            foreach (Renderer renderer in moused_prefab.GetComponentsInChildren<Renderer>())
            {
                // After adding, the cursor object's renderers each get their own material copy.
                renderer.material = Instantiate(renderer.material) as Material;
            }
        }

        if (Input.GetMouseButtonDown(1) && moused_prefab)
        {
            level.RemoveDecoration(moused_prefab.transform.position);
        }
    }
}
