/*
 * Base GUI element holding layout (dimension, pivot, scale, rotation), a tint color, a texture and
 * a disabled flag. PreDraw saves GUI.color and GUI.matrix, then applies the tint, and the scale
 * and rotation around the transformed pivot, each only when it differs from its default. PostDraw
 * restores the saved values, so one element's tint and transforms do not carry over to the
 * elements drawn after it. Subclasses draw in OnDraw, between the two.
 */
using UnityEngine;

using System;

namespace Obdalio.GUI {
  [Serializable]
  public class Element:AView {
    public      bool            disabled     = false;

    public      Rect            dimension    = new Rect(0, 0, 1, 1);
    public      Vector2         pivot        = new Vector2(0.5f, 0.5f);
    public      Vector2         scale        = Vector2.one;
    public      float           rotation     = 0f;
    public      Texture2D       texture;

    [HideInInspector]
    public      Color           color        = Color.white;

    /// <summary>
    /// Saved per element, so every PreDraw needs its matching PostDraw; nested elements each keep
    /// their own copy.
    /// </summary>
    private     Color           guiColor;
    private     Matrix4x4       guiMatrix;

    public Element() {}
    public Element(Element e) {
      disabled = e.disabled;
      dimension = new Rect(e.dimension.x, e.dimension.y, e.dimension.width, e.dimension.height);
      pivot = new Vector2(e.pivot.x, e.pivot.y);
      scale = new Vector2(e.scale.x, e.scale.y);
      rotation = e.rotation;
      color = new Color(e.color.r, e.color.g, e.color.b, e.color.a);
      if (e.texture != null) {
        // Object.Instantiate copies the texture, so each clone gets its own Texture2D instance.
        texture = UnityEngine.Object.Instantiate(e.texture) as Texture2D;
      }
    }

    /// <summary>
    /// Hiding also disables the element and makes it fully transparent; unhiding sets the tint back
    /// to opaque white, dropping any earlier color.
    /// </summary>
    public bool Hidden { set { disabled = value; color = disabled ? new Color(0,0,0,0) : new Color(1,1,1,1); } }

    public override void PreDraw() {
      guiColor = UnityEngine.GUI.color;
      guiMatrix = UnityEngine.GUI.matrix;
      if (!color.Equals(Color.white))
        UnityEngine.GUI.color = color;
      // Scale is applied before rotation, and both compose onto the saved matrix that PostDraw
      // restores.
      if (scale != Vector2.one)
        UnityEngine.GUIUtility.ScaleAroundPivot(scale, Util.ScreenUtil.Transform(ref pivot));
      if (rotation != 0f)
        UnityEngine.GUIUtility.RotateAroundPivot(rotation, Util.ScreenUtil.Transform(ref pivot));
    }

    public override void PostDraw() {
      UnityEngine.GUI.color = guiColor;
      UnityEngine.GUI.matrix = guiMatrix;
    }

    public override AView Clone() {
      return new Element(this);
    }
  }
}
