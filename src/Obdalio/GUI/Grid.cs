/*
 * Container that fills itself with a rows by cols grid of clones of its prototype element. The
 * cells are built in Init before the base Container Init runs, so they are initialized and wired
 * like any other child. Cells are stored row by row, so cell (col, row) sits at index
 * row*cols+col. Before the normal draw, drawGridElementAction receives each cell with its
 * coordinates.
 */
using UnityEngine;

using System;

namespace Obdalio.GUI {
  [Serializable]
  public class Grid:Container {

    public delegate void ElementAction(int x, int y, ref Element g);

    protected Element   prototype;
    public Element Prototype { get { return prototype; } set { prototype = value; } }

    public ElementAction initGridElementAction;
    public ElementAction drawGridElementAction;

    public int          cols;
    public int          rows;
    public float        elementSpace;

    public Grid() {}
    public Grid(Grid g):base(g) {
      // Init builds the cells anew, so the source's cells are not kept.
      elements.Clear();
      // Throws if the source grid has no prototype.
      prototype = g.prototype.Clone() as Element;
      initGridElementAction = g.initGridElementAction;
      drawGridElementAction = g.drawGridElementAction;
      cols = g.cols;
      rows = g.rows;
      elementSpace = g.elementSpace;
    }

    public override void Init() {
      // In ratio mode the grid spans 1, otherwise its own width. With 4 cols and elementSpace 0.02
      // in ratio mode, width = 1/4 - 0.02 = 0.23, and the cells start at x = 0, 0.25, 0.5 and
      // 0.75.
      float width  = ((Util.ScreenUtil.transformOptions==Util.ScreenUtil.TransformOptions.useAsRatio)?1f:dimension.width)/cols-elementSpace;
      float height = ((Util.ScreenUtil.transformOptions==Util.ScreenUtil.TransformOptions.useAsRatio)?1f:dimension.height)/rows-elementSpace;
      for (int row = 0; row < rows; row++) {
        for (int col = 0; col < cols; col++) {
          Element e = prototype.Clone() as Element;
          e.dimension.x       = (col) * (width+elementSpace);
          e.dimension.y       = (row) * (height+elementSpace);
          e.dimension.width   = width;
          e.dimension.height  = height;
          if (initGridElementAction != null) {
            initGridElementAction(col, row, ref e);
          }
          elements.Add(e);
        }
      }
      base.Init();
    }

    public override void OnDraw() {
      if (drawGridElementAction != null) {
        for (int row = 0; row < rows; row++) {
          for (int col = 0; col < cols; col++) {
            // This index assumes the grid cells are the first rows*cols entries, which holds only
            // if nothing was added with Add before Init.
            Element e = elements[row * cols + col];
            drawGridElementAction(col, row, ref e);
          }
        }
      }
      base.OnDraw();
    }

    public override AView Clone() {
      return new Grid(this);
    }
  }
}
