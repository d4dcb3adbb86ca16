/*
 * Container whose children are drawn inside a scroll view. PreDraw opens the base group and then a
 * scroll view over scrollViewDimension, with innerDimension as the scrollable content area.
 * PostDraw closes the scroll view before the group. scrollPosition takes the user's scrolling at
 * each draw, and MaxScrollPosition gives how far the content extends past the view on each axis.
 */
using UnityEngine;

using System;

namespace Obdalio.GUI {
  [Serializable]
  public class ScrollContainer:Container {

    public string    horizontalScrollStyle;
    public string    verticalScrollStyle;
    public Vector2  scrollPosition;
    private Vector2 maxScrollPosition;

    public Rect      innerDimension        = new Rect(0, 0, 1, 1);
    /// <summary>
    /// Never changed from the unit rectangle; like other rectangles, it is passed through
    /// ScreenUtil when used.
    /// </summary>
    private Rect    scrollViewDimension   = new Rect(0, 0, 1, 1);

    public ScrollContainer() {}
    public ScrollContainer(ScrollContainer c):base(c) {
      innerDimension          = c.innerDimension;
      horizontalScrollStyle   = c.horizontalScrollStyle;
      verticalScrollStyle     = c.verticalScrollStyle;
      scrollPosition          = c.scrollPosition;
    }

    private void setMaxScrollPosition(Rect id, Rect od) {
      // With content 800 high in a view 500 high, the maximum y is 300; a negative value means the
      // content fits on that axis.
      maxScrollPosition.x = id.width - od.width;
      maxScrollPosition.y = id.height - od.height;
    }

    public Vector2 MaxScrollPosition { get { return maxScrollPosition; } }

    public override void PreDraw() {
      base.PreDraw();
      Rect temp = Util.ScreenUtil.Transform(ref innerDimension);
      // When both custom styles are named, the content width is reduced by the fixed width of the
      // skin's custom style named verticalScrollStyle, leaving room for that bar.
      if (horizontalScrollStyle.Length > 0 && verticalScrollStyle.Length > 0) {
        foreach (GUIStyle style in UnityEngine.GUI.skin.customStyles) {
          if (style.name == verticalScrollStyle) {
            temp.width -= style.fixedWidth;
          }
        }
        scrollPosition = UnityEngine.GUI.BeginScrollView(
          Util.ScreenUtil.Transform(ref scrollViewDimension),
          scrollPosition,
          temp,
          horizontalScrollStyle,
          verticalScrollStyle
        );
      } else {
        // Otherwise the width of the skin's default vertical scrollbar plus one pixel is taken
        // off.
        temp.width -= UnityEngine.GUI.skin.verticalScrollbar.fixedWidth + 1;
        scrollPosition = UnityEngine.GUI.BeginScrollView(
          Util.ScreenUtil.Transform(ref scrollViewDimension),
          scrollPosition,
          temp
        );
      }
      setMaxScrollPosition(Util.ScreenUtil.Transform(ref innerDimension), Util.ScreenUtil.Transform(ref scrollViewDimension));
    }
    public override void PostDraw() {
      UnityEngine.GUI.EndScrollView();
      base.PostDraw();
    }

    public override AView Clone() {
      return new ScrollContainer(this);
    }
  }
}
