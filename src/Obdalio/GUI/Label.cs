/*
 * Label element that shows its texture if one is set, otherwise its text run through the shared
 * StringModification hook. It has only a single style and no disabled style.
 */
using UnityEngine;

using System;

namespace Obdalio.GUI {
  [Serializable]
  public class Label:Element {

    [Modify, SerializeField] private string   text;
    private string modText;
    public string style       = "label";

    public Label() {}
    public Label(Label e):base(e) {
      Text = text = e.text;
      style       = e.style;
    }

    public string Text        { get { return text; } set { text = value; modText = StringModification!=null?StringModification(value):value; } }

    public override void Init() {
      base.Init();
      // Recomputes the displayed text from the serialized value.
      Text = text;
    }

    public override void OnDraw() {
      if (texture != null) {
        UnityEngine.GUI.Label(Util.ScreenUtil.Transform(ref dimension), texture, style);
      } else {
        UnityEngine.GUI.Label(Util.ScreenUtil.Transform(ref dimension), modText, style);
      }
    }

    public override AView Clone() {
      return new Label(this);
    }
  }
}
