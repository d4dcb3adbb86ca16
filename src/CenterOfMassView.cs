/*
 * Draws a debug cross at a rigidbody's world center of mass: three lines in the chosen color, one
 * along each world axis, each reaching size units to either side.
 */
using UnityEngine;

using System;

[Serializable]
public class CenterOfMassView {
    public bool enabled = true;
    public float size = 5f;
    public Color color = Color.white;

    public void Show(Rigidbody rigidbody) {
      // Debug.DrawLine with no duration lasts one frame, so Show must be called every frame to
      // keep the cross visible.
      if (!enabled) return;
      Debug.DrawLine(new Vector3(0f, -size, 0f) + rigidbody.worldCenterOfMass, new Vector3(0f, size, 0f) + rigidbody.worldCenterOfMass, color);
      Debug.DrawLine(new Vector3(-size, 0f, 0f) + rigidbody.worldCenterOfMass, new Vector3(size, 0f, 0f) + rigidbody.worldCenterOfMass, color);
      Debug.DrawLine(new Vector3(0f, 0f, -size) + rigidbody.worldCenterOfMass, new Vector3(0f, 0f, size) + rigidbody.worldCenterOfMass, color);
    }
}
