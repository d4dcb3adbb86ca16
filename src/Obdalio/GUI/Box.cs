/*
 * GUI element that draws a box showing its texture if one is set, otherwise its text, and uses
 * disabledStyle when disabled. The text it shows is the stored text run through
 * AView.StringModification when that hook is set. Setting Text or calling Init recomputes it.
 */
using UnityEngine;

using System;

namespace Obdalio.GUI {
  [Serializable]
  public class Box:Element {

    [Modify, SerializeField] private string text;
    private string modText;
    public string style = "box";
    public string disabledStyle = "box";

    public Box() {}
    public Box(Box e):base(e) {
      Text = text = e.text;
      style = e.style;
      disabledStyle = e.disabledStyle;
    }

    public string Text { get { return text; } set { text = value; modText = StringModification!=null?StringModification(value):value; } }

    public override void Init() {
      base.Init();
      // Runs the setter again so that text set by serialization, which bypasses Text, gets its
      // displayed form.
      Text = text;
    }

    public override void OnDraw() {
      if (texture != null) {
        UnityEngine.GUI.Box(Util.ScreenUtil.Transform(ref dimension), texture, disabled ? disabledStyle : style);
      } else {
        UnityEngine.GUI.Box(Util.ScreenUtil.Transform(ref dimension), modText, disabled ? disabledStyle : style);
      }
    }

    public override AView Clone() {
      return new Box(this);
    }
  }
}
