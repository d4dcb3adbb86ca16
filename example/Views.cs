// The plainest working view, which the scenes would hold: each presenter's controls get distinct places on
// the screen, and a button or toggle shows its field name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Obdalio;
using Obdalio.GUI;
using UnityEngine;

static class Views {
	// Presenter i of n gets the i-th column; its views stack down the column, a container's down its own box
	// (a list's prototype too); a grid has one column.
	public static void Layout(IList<APresenter> presenters) {
		for (int i = 0; i < presenters.Count; i++)
			Stack(presenters[i], new Rect((float)i / presenters.Count, 0, 1f / presenters.Count, 1));
	}

	// A container in the area, its views side by side.
	public static void Row(Container container, Rect area) {
		container.dimension = area;
		List<FieldInfo> fields = ViewFields(container);
		for (int i = 0; i < fields.Count; i++)
			((Element)fields[i].GetValue(container)).dimension = new Rect((float)i / fields.Count, 0, 1f / fields.Count, 1);
	}

	static List<FieldInfo> ViewFields(object owner) {
		return owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
			.Where(f => f.FieldType.IsSubclassOf(typeof(AView)) && f.GetValue(owner) != null)
			.ToList();
	}

	static void Stack(object owner, Rect area) {
		List<FieldInfo> fields = ViewFields(owner);
		// A scroll area's background box lies under all of it; the rest stack over it, so the content fills the scrolled height.
		if (owner is ScrollContainer)
			foreach (FieldInfo f in fields.Where(f => f.FieldType == typeof(Box)).ToList()) {
				((Box)f.GetValue(owner)).dimension = area;
				fields.Remove(f);
			}
		for (int i = 0; i < fields.Count; i++) {
			var element = fields[i].GetValue(owner) as Element;
			if (element == null) continue;
			element.dimension = new Rect(area.x, area.y + area.height * i / fields.Count, area.width, area.height / fields.Count);
			if (element is Button && ((Button)element).Text == "") ((Button)element).Text = fields[i].Name;
			if (element is Obdalio.GUI.Toggle && ((Obdalio.GUI.Toggle)element).Text == "") ((Obdalio.GUI.Toggle)element).Text = fields[i].Name;
			if (element is Grid && ((Grid)element).cols == 0) ((Grid)element).cols = 1;
			if (element is ProgressBar && ((ProgressBar)element).ProgressText == "") ((ProgressBar)element).ProgressText = "{0:0.##}";
			if (element is Container && !(element is ProgressBar)) Stack(element, new Rect(0, 0, 1, 1));
		}
	}
}
