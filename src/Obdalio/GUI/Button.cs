/*
 * Element that turns a held repeat button into Down, Up and Change events. Each OnDraw checks
 * whether the button is held during this GUI event, or whether the bound key was just released. It
 * passes the result to Active, whose setter raises Down on press or Up on release, followed by
 * Change.
 */
using UnityEngine;

using System;

namespace Obdalio.GUI {
  [Serializable]
  public class Button:Element {

    [Modify, SerializeField] private string text;
    private string modText;
    public KeyCode key = KeyCode.None;

    public string style       = "button";
    public string disabledStyle = "box";

    private bool active;

    public event EventHandler Down;
    public event EventHandler Up;

    public Button() {}
    public Button(Button e):base(e) {
      Text = text = e.text;
      key = e.key;
      style = e.style;
      disabledStyle = e.disabledStyle;
    }

   public string Text { get { return text; } set { text = value; modText = StringModification!=null?StringModification(value):value; } }

    public override void Init() {
      base.Init();
      Text = text;
    }

    public bool Active {
      get { return active; }
      set {
        // Layout events carry no click result, so they are skipped; otherwise the false value they
        // report would release a held button in every frame.
        if (Event.current.type == EventType.Layout) return;
        if (value == active) return;
        // Once the button is active, a MouseDrag event cannot clear it.
        if (active && Event.current.type == EventType.MouseDrag) return;
        active = value;
        if (active) NotifyListeners(ref Down);
        else NotifyListeners(ref Up);
        NotifyListeners();
      }
    }

    public override void OnDraw() {
      bool temp_active = false;
      if (texture != null) {
        temp_active = UnityEngine.GUI.RepeatButton(
        Util.ScreenUtil.Transform(ref dimension), texture, disabled ? disabledStyle : style);
      } else {
        temp_active = UnityEngine.GUI.RepeatButton(
        Util.ScreenUtil.Transform(ref dimension), modText, disabled ? disabledStyle : style);
      }

      // A key release counts as a press only for that event, so the next non-layout event, which
      // reports false, raises Up.
      if (Event.current.isKey && Event.current.type == EventType.KeyUp && Event.current.keyCode == key)
        temp_active = true;

      // A disabled button keeps its current state and raises nothing.
      if (!disabled) Active = temp_active;
    }

    public override AView Clone() {
      return new Button(this);
    }
  }
}
