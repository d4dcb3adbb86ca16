/*
 * Base for drawable views. Draw runs PreDraw, OnDraw and PostDraw in that order, so subclasses can
 * set GUI state, draw, and then undo that state. Views raise the Change event, or another handler
 * passed by ref, only while the application is playing and raiseEvents is true. Exclude marks
 * fields that reflection-based collection skips. StringModification, when set, is a shared hook
 * that subclasses apply to their displayed text.
 */
using System;

using UnityEngine;

namespace Obdalio {
  public abstract class AView {

    public static StringModificator StringModification;

    [AttributeUsage(AttributeTargets.Field)]
    public class Exclude : Attribute {
      public Exclude() {}
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class Modify : Attribute {
      public Modify() {}
    }

    [HideInInspector] public bool raiseEvents = true;

    protected EventArgs emptyEventArgs = new EventArgs();

    public delegate string StringModificator(string s);
    public abstract AView Clone();

    public event EventHandler Change;

    protected AView() {}

    protected void NotifyListeners() { NotifyListeners(this, emptyEventArgs, ref Change); }
    protected void NotifyListeners(EventArgs ea) { NotifyListeners(this, ea, ref Change); }
    protected void NotifyListeners(object sender, EventArgs ea) { NotifyListeners(sender, ea, ref Change); }
    /// <summary>
    /// Taking the handler by ref lets subclasses raise their own events, such as Button's Down and
    /// Up, through the same checks.
    /// </summary>
    protected void NotifyListeners(ref EventHandler ev) { NotifyListeners(this, emptyEventArgs, ref ev); }
    protected void NotifyListeners(EventArgs ea, ref EventHandler ev) { NotifyListeners(this, ea, ref ev); }
    protected void NotifyListeners(object sender, EventArgs ea, ref EventHandler ev) {
      if (Application.isPlaying && raiseEvents && ev != null) ev(sender, ea);
    }

    public virtual void Init() {}

    public virtual void PreDraw() {}
    public virtual void OnDraw() {}
    public virtual void PostDraw() {}
    public virtual void Draw() {
      PreDraw();
      OnDraw();
      PostDraw();
    }
  }
}
