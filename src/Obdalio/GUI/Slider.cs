/*
 * Slider element drawn horizontally or vertically that raises Change only when the user moves it
 * to a new value. Style names join the disabled prefix (used only when disabled), the direction
 * and the base style. When enabled, the defaults give "horizontalslider" and
 * "horizontalsliderthumb".
 */
using UnityEngine;

using System;

namespace Obdalio.GUI {
  [Serializable]
  public class Slider:Element {

    public enum Direction {
      HORIZONTAL,
      VERTICAL,
    }

    public Direction direction;

    public float min;
    public float val = 50f;
    public float max = 100f;

    public string style       = "slider";
    public string thumbstyle  = "sliderthumb";
    public string disabledStylePrefix = string.Empty;

    public Slider() {}
    public Slider(Slider e):base(e) {
      direction = e.direction;
      min = e.min;
      val = e.val;
      max = e.max;
      style = e.style;
      thumbstyle = e.thumbstyle;
      disabledStylePrefix = e.disabledStylePrefix;
    }

    public override void OnDraw() {
      float tempVal;
      switch(direction) {
        case Direction.VERTICAL:
          // max is passed as the top value and min as the bottom value, so the top end is max.
          tempVal = UnityEngine.GUI.VerticalSlider(Util.ScreenUtil.Transform(ref dimension),
          val, max, min, (disabled?disabledStylePrefix:string.Empty)+"vertical"+style, (disabled?disabledStylePrefix:string.Empty)+"vertical"+thumbstyle);
          break;
        case Direction.HORIZONTAL:
        default:
          // max is passed as the left value and min as the right value, so the left end is max.
          tempVal = UnityEngine.GUI.HorizontalSlider(Util.ScreenUtil.Transform(ref dimension),
          val, max, min, (disabled?disabledStylePrefix:string.Empty)+"horizontal"+style, (disabled?disabledStylePrefix:string.Empty)+"horizontal"+thumbstyle);
          break;
      }
      // Exact comparison: an unchanged value returns early, so listeners hear only real moves.
      if (tempVal == val) return;
      val = tempVal;
      NotifyListeners();
    }

    public override AView Clone() {
      return new Slider(this);
    }
  }
}
