/*
 * Unity component that draws a list of views each OnGUI and records itself in a static registry by
 * id. The first OnGUI collects its public AView fields by reflection and initializes them. After
 * that, each OnGUI shifts the GUI matrix to center a layout of the presenter's aspect ratio,
 * applies the App skin and its depth, and draws the views in list order. The shared
 * ScreenUtil.force_aspect_ratio is set to this presenter's ratio while its views draw and restored
 * afterwards.
 */
using UnityEngine;

using System.Linq;
using System.Collections.Generic;
using System.Reflection;

using Obdalio.Util;

namespace Obdalio {
  public class APresenter:MonoBehaviour {

    /// <summary>
    /// Shared by all presenters: Awake adds an entry, and OnDestroy removes it only if this
    /// instance owns that entry.
    /// </summary>
    public static Dictionary<string, APresenter> registry = new Dictionary<string, APresenter>();

    public int              guiDepth;
    public float            layout_aspect_ratio = 4f/3f;
    public string           id = string.Empty;

    protected IList<AView>  views;
    protected bool          initialized;

    public APresenter() {
      views = new List<AView>();
    }

    /// <summary>
    /// Collects non-null, public instance fields whose type derives from AView, skipping fields
    /// marked Exclude. Runs once, lazily, from the first OnGUI.
    /// </summary>
    protected virtual void Init() {
      views = (
        from fieldinfo in GetType().GetFields(
            BindingFlags.Public
          | BindingFlags.Instance)
          where
            fieldinfo.FieldType.IsSubclassOf(typeof(AView))
            && fieldinfo.GetValue(this) != null
            && ! fieldinfo.IsDefined(typeof(AView.Exclude), true)
        select fieldinfo.GetValue(this) as AView
      ).ToList<AView>();
      foreach (AView view in views) {
        view.Init();
      }
      initialized = true;
    }

    public virtual void OnGUI() {
      // Saved so the global ratio can be restored once this presenter's views have drawn with
      // their own ratio.
      float aspectRatio = ScreenUtil.force_aspect_ratio;
      ScreenUtil.force_aspect_ratio = layout_aspect_ratio;
      if ((ScreenUtil.force_aspect_ratio) != 0) {
        // Shifts the GUI right by half the unused width: a 1920x1080 screen with ratio 4/3 gives
        // (1920 - 1080*4/3)/2 = (1920 - 1440)/2 = 240. When the ratio is zero, the matrix is left
        // as it is.
        UnityEngine.GUI.matrix = Matrix4x4.TRS(
          new Vector3((Screen.width - Screen.height * ScreenUtil.force_aspect_ratio) / 2f, 0, 0),
          Quaternion.identity,
          Vector3.one
        );
      }
      if (!initialized)
        Init();
      UnityEngine.GUI.skin = App.Instance.skin;
      UnityEngine.GUI.depth = guiDepth;
      int numberOfViews = views.Count;
      for (int i = 0; i < numberOfViews; ++i) {
        views[i].Draw();
      }
      ScreenUtil.force_aspect_ratio = aspectRatio;
    }

    public virtual void Awake() {
      // An empty id becomes the type name plus the GameObject instance id, so presenters left
      // without an id get distinct keys.
      if (id == string.Empty) {
        id = GetType().FullName + gameObject.GetInstanceID().ToString();
      }
      // A duplicate id is only logged; that presenter is not registered.
      if (registry.ContainsKey(id)) {
        Debug.LogError("Presenter ID's must be unique");
      } else {
        registry.Add(id, this);
      }
    }

    public virtual void OnDestroy() {
      // The owner check keeps a duplicate that was never registered from removing the original
      // presenter's entry.
      if (registry.ContainsKey(id) && registry[id] == this)
        registry.Remove(id);
    }
  }
}
