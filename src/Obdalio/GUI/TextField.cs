/*
 * Single-line text input element that stores edits in val, capped at max characters when max is
 * set. It raises Change on each edit, and Confirm when the current event's character is a newline.
 */
using UnityEngine;

using System;

namespace Obdalio.GUI {
  [Serializable]
  public class TextField:Element {

    [Modify] public string val;
    public int max;

    public string style       = "textfield";
    public string disabledStyle = "box";

    public EventHandler Confirm;

    public TextField() {}
    public TextField(TextField e):base(e) {
      val = e.val;
      max = e.max;
      style = e.style;
      disabledStyle = e.disabledStyle;
    }

    public override void OnDraw() {
      string tempVal;
      // A max of zero means no length limit.
      if (max != 0) {
        tempVal = UnityEngine.GUI.TextField(Util.ScreenUtil.Transform(ref dimension), val, max, disabled ? disabledStyle : style);
      } else {
        tempVal = UnityEngine.GUI.TextField(Util.ScreenUtil.Transform(ref dimension), val, disabled ? disabledStyle : style);
      }
      // On a newline event only Confirm fires, and an edit reported in that same event is not
      // stored.
      if (Event.current.character == '\n') {
        NotifyListeners(ref Confirm);
      } else {
        if (tempVal == val) return;
        val = tempVal;
        NotifyListeners();
      }
    }

    public override AView Clone() {
      return new TextField(this);
    }
  }
}
