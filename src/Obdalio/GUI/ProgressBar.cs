/*
 * Container that draws a background box and, clipped by a group sized from progress, a foreground
 * box whose text is ProgressText formatted with the progress value. Both boxes are Exclude fields,
 * so Container's reflection does not add them as children; OnDraw draws them itself instead of
 * running the base child loop. processBoxes sizes the clip rectangle from progress, filling from
 * the left when horizontal and from the bottom when vertical.
 */
using UnityEngine;

using System;

namespace Obdalio.GUI {
  [Serializable]
  public class ProgressBar:Container {

    [Exclude] public Box backgroundBox;
    [Exclude] public Box progressBox;

    [SerializeField, Modify] private string progressText;
    private Rect   progressRect = new Rect(0, 0, 1, 1);
    private float   progress = 0.5f;
    private Rect referenceRect = new Rect(0, 0, 1, 1);

    public enum Direction {
      HORIZONTAL,
      VERTICAL,
    }
    public Direction direction;

    public ProgressBar() {}

    public ProgressBar(ProgressBar e):base(e) {
      direction     = e.direction;
      // Throws if either box on the source is null; both boxes must be assigned before cloning or
      // Init.
      backgroundBox = e.backgroundBox.Clone() as Box;
      progressBox   = e.progressBox.Clone() as Box;
      progress      = e.progress;
      progressText  = e.progressText;
    }

    public string ProgressText { get { return progressText; } set { progressText = value; } }

    /// <summary>
    /// Clamped to 0..1, so 1.3 is stored as 1 and -0.2 as 0.
    /// </summary>
    public float Progress { set { progress = Mathf.Clamp01(value); } get { return progress; } }
    public override void Init() {
      backgroundBox.dimension = new Rect(0f, 0f, 1f, 1f);
      progressBox.dimension = new Rect(0f, 0f, 1f, 1f);
      backgroundBox.Init();
      base.Init();
    }

    private void fitDimension(ref Rect target, ref Rect reference) {
      target.width = reference.width;
      target.height = reference.height;
    }

    public void processBoxes() {
      // With the noStack option, the reference and both boxes take this bar's width and height;
      // otherwise the reference is the unit rectangle.
      if ((Util.ScreenUtil.transformOptions & Util.ScreenUtil.TransformOptions.noStack) != 0) {
        fitDimension(ref referenceRect, ref dimension);
        fitDimension(ref progressBox.dimension, ref dimension);
        fitDimension(ref backgroundBox.dimension, ref dimension);
      } else {
        referenceRect = new Rect(0f, 0f, 1f, 1f);
      }
      if (direction == Direction.HORIZONTAL) {
        // Horizontal fill starts at x 0: progress 0.4 with a reference width of 1 gives a width of
        // 0.4.
        progressRect.width = progress * referenceRect.width;
        progressRect.height = referenceRect.height;
      } else {
        progressRect.width = referenceRect.width;
        // Vertical fill grows from the bottom: progress 0.25 with height 1 gives y = 0.75 and
        // height 0.25.
        progressRect.y = (1 - progress) * referenceRect.height;
        progressRect.height = progress * referenceRect.height;
      }
    }

    public override void OnDraw() {
      processBoxes();
      // ProgressText is a composite format string with the progress as argument {0}. It must be
      // set, because String.Format throws on a null format.
      progressBox.Text = String.Format(ProgressText, progress);
      backgroundBox.Draw();
      // The group clips the full-size progressBox to the progressRect area, so only the filled
      // part shows.
      UnityEngine.GUI.BeginGroup(Util.ScreenUtil.Transform(ref progressRect));
      progressBox.Draw();
      UnityEngine.GUI.EndGroup();
    }

    public override AView Clone() {
      return new ProgressBar(this);
    }
  }
}
