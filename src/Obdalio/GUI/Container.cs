/*
 * GUI element that draws its children inside a GUI group. PreDraw opens a group over its
 * transformed rectangle and pushes its dimension onto the ScreenUtil ratio stack. OnDraw draws
 * each child in list order, and PostDraw pops the ratio and closes the group in reverse order.
 * Children come from Add and, during Init, from public Element fields found by reflection. Init
 * initializes each child, lets initElementAction adjust it by index, and re-raises each child's
 * Change as this container's own, with the child as sender.
 */
using UnityEngine;

using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;

using Obdalio.Util;

namespace Obdalio.GUI {
  [Serializable]
  public class Container:Element {

    [Modify, SerializeField] private string text;
    private string modText;
    public string style = "";

    public delegate void ElementAction(int i, ref Element g);
    public ElementAction initElementAction;
    public ElementAction drawElementAction;

    public IList<Element> elements;

    public Container() {
      Text = text;
      elements = new List<Element>();
    }
    /// <summary>
    /// The child list is copied shallowly: the clone holds the same element objects as the source.
    /// </summary>
    public Container(Container g):base(g) {
      initElementAction = g.initElementAction;
      drawElementAction = g.drawElementAction;
      elements = new List<Element>();
      foreach (Element e in g.elements) {
        elements.Add(e);
      }
      // modText is set directly here; Init recomputes it through Text.
      modText = text = g.text;
      style = g.style;
    }

    public string Text { get { return text; } set { text = value; modText = StringModification!=null?StringModification(value):value; } }

    public Container Add(Element e) {
      elements.Add(e);
      return this;
    }

    public override void Init() {
      base.Init();
      Text = text;
      // Element fields declared public on this type are appended after the elements added
      // through Add.
      List<Element> elements_temp =
      (
        from fieldinfo in GetType().GetFields(
          BindingFlags.Public
          | BindingFlags.Instance
        )
        where
          fieldinfo.FieldType.IsSubclassOf(typeof(Element))
          && fieldinfo.GetValue(this) != null
          && ! fieldinfo.IsDefined(typeof(Exclude), true)
        select fieldinfo.GetValue(this) as Element
      ).ToList<Element>();
      foreach (Element e in elements_temp) {
        elements.Add(e);
      }
      // The count is taken after the field elements are appended, so they are initialized and
      // wired as well.
      int numberOfElements = elements.Count;
      for (int i = 0; i < numberOfElements; ++i) {
        Element e = elements[i];
        e.Init();
        if (initElementAction != null) {
          // If the callback reassigns e, the list keeps the old element, while the Change handler
          // below attaches to the new one.
          initElementAction(i, ref e);
        }
        // Each Init call appends the field elements again and adds another handler, so a second
        // Init would duplicate both.
        e.Change += (object sender, EventArgs ev) => NotifyListeners(sender, ev);
      }
    }

    public override void PreDraw() {
      base.PreDraw();
      // An empty style opens the group without a style argument.
      if (style.Length > 0) {
        UnityEngine.GUI.BeginGroup(ScreenUtil.Transform(ref dimension), modText, style);
      } else {
        UnityEngine.GUI.BeginGroup(ScreenUtil.Transform(ref dimension), modText);
      }
      // Pushed after BeginGroup, and PostDraw pops it before EndGroup, so the ratio push and pop
      // bracket the children's drawing.
      ScreenUtil.PushRatio(ref dimension);
    }

    public override void OnDraw() {
      int numberOfElements = elements.Count;
      for (int i = 0; i < numberOfElements; ++i) {
        Element e = elements[i];
        // A reassigned e is drawn only this time; the stored entry does not change.
        if (drawElementAction != null)
          drawElementAction(i, ref e);
        e.Draw();
      }
    }

    public override void PostDraw() {
      ScreenUtil.PopRatio();
      UnityEngine.GUI.EndGroup();
      base.PostDraw();
    }

    public override AView Clone() {
      return new Container(this);
    }
  }
}
