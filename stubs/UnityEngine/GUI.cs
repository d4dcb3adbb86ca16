// Stands in for the game engine's immediate-mode GUI: controls, groups, scroll views, matrix, colour,
// depth, skins and events. Every control drawn in the repaint pass is recorded: that list is the screen.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum EventType { MouseDown, MouseUp, MouseMove, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout, DragUpdated, DragPerform, Ignore = 11, Used = 12 }
	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32 }

	public class Event {
		public static Event current = new Event { type = EventType.Layout };
		public EventType type;
		public Vector2 mousePosition, delta;
		public int button;
		public char character;
		public KeyCode keyCode;
		public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
		public void Use() { type = EventType.Used; }
	}

	public class GUIStyle {
		public string name = "";
		public float fixedWidth;
		public static GUIStyle none { get { return new GUIStyle(); } }
		public static implicit operator GUIStyle(string name) { return GUI.skin.FindStyle(name) ?? new GUIStyle { name = name }; }
	}

	public class GUIContent {
		public string text = "";
		public Texture image;
		public GUIContent(Texture image) { this.image = image; }
	}

	public class GUISkin : Object {
		public GUIStyle box = new GUIStyle { name = "box" }, button = new GUIStyle { name = "button" }, label = new GUIStyle { name = "label" },
			textField = new GUIStyle { name = "textfield" }, toggle = new GUIStyle { name = "toggle" }, window = new GUIStyle { name = "window" },
			horizontalSlider = new GUIStyle { name = "horizontalslider" }, horizontalSliderThumb = new GUIStyle { name = "horizontalsliderthumb" },
			verticalSlider = new GUIStyle { name = "verticalslider" }, verticalSliderThumb = new GUIStyle { name = "verticalsliderthumb" },
			horizontalScrollbar = new GUIStyle { name = "horizontalscrollbar" }, verticalScrollbar = new GUIStyle { name = "verticalscrollbar", fixedWidth = 15 };
		public GUIStyle[] customStyles = new GUIStyle[0];
		IEnumerable<GUIStyle> All() {
			return new[] { box, button, label, textField, toggle, window, horizontalSlider, horizontalSliderThumb, verticalSlider, verticalSliderThumb, horizontalScrollbar, verticalScrollbar }.Concat(customStyles);
		}
		public GUIStyle FindStyle(string name) { return All().FirstOrDefault(s => string.Equals(s.name, name, StringComparison.OrdinalIgnoreCase)); }
	}

	public static class GUIUtility {
		public static int hotControl, keyboardControl;
		public static void RotateAroundPivot(float angle, Vector2 pivot) {
			Vector3 p = GUI.matrix.MultiplyPoint(pivot);
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.Euler(0, 0, angle), Vector3.one) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivot) {
			Vector3 p = GUI.matrix.MultiplyPoint(pivot);
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.identity, new Vector3(scale.x, scale.y, 1)) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}

	public static class GUI {
		// One control as it stands on the screen: its kind, screen rectangle, text and style.
		public class Drawn {
			public string kind, text, style;
			public Rect rect;
			public bool enabled;
			public override string ToString() { return kind + " \"" + text + "\" [" + (int)rect.x + "," + (int)rect.y + " " + (int)rect.width + "x" + (int)rect.height + "]" + (enabled ? "" : " disabled"); }
		}

		internal static List<Drawn> drawn = new List<Drawn>();
		static List<Drawn> building;
		static GUISkin skin_, defaultSkin;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static Color color = Color.white;
		public static int depth;
		public static bool enabled = true;
		public static GUISkin skin {
			get { return skin_ ?? (defaultSkin ?? (defaultSkin = new GUISkin { name = "default" })); }
			set { skin_ = value; }
		}

		struct Group { public Vector2 offset; public Rect clip; }
		static Stack<Group> groups = new Stack<Group>();
		static Dictionary<MonoBehaviour, int> depths = new Dictionary<MonoBehaviour, int>();
		static int owner, sequence;
		static Vector2 lastMouse;

		internal static void Reset() {
			drawn = new List<Drawn>();
			depths.Clear();
			skin_ = null;
			GUIUtility.hotControl = GUIUtility.keyboardControl = 0;
		}

		static Vector2 Mouse { get { return new Vector2(Input.mouse.x, Screen.height - Input.mouse.y); } }

		/// <summary>
		/// Only one Layout event is sent per frame, ahead of all the input events. The engine sends
		/// OnGUI a Layout event before each other event, Repaint included.
		/// </summary>
		internal static void Frame(List<MonoBehaviour> behaviours, Action<MonoBehaviour> ongui) {
			var events = new List<Event>();
			for (int b = 0; b < 3; b++) {
				if (Input.GetMouseButtonDown(b)) events.Add(new Event { type = EventType.MouseDown, button = b });
				else if (Input.mouseHeld[b] && Mouse != lastMouse) events.Add(new Event { type = EventType.MouseDrag, button = b, delta = Mouse - lastMouse });
				if (Input.GetMouseButtonUp(b)) events.Add(new Event { type = EventType.MouseUp, button = b });
			}
			foreach (char c in Input.typed) {
				// As the engine numbers them: a letter, digit or space is its lower-case character code.
				KeyCode k = c == '\n' ? KeyCode.Return : c == '\b' ? KeyCode.Backspace : (KeyCode)char.ToLowerInvariant(c);
				events.Add(new Event { type = EventType.KeyDown, character = c, keyCode = k });
				events.Add(new Event { type = EventType.KeyUp, keyCode = k });
			}
			lastMouse = Mouse;
			var front = behaviours.OrderBy(b => depths.TryGetValue(b, out int d) ? d : 0).ToList();
			Pass(new Event { type = EventType.Layout }, front, ongui);
			foreach (Event e in events) Pass(e, front, ongui);
			building = new List<Drawn>();
			var back = Enumerable.Reverse(front).ToList();
			Pass(new Event { type = EventType.Repaint }, back, ongui);
			drawn = building;
			building = null;
		}

		static void Pass(Event e, List<MonoBehaviour> order, Action<MonoBehaviour> ongui) {
			e.mousePosition = Mouse;
			Event.current = e;
			foreach (MonoBehaviour b in order) {
				matrix = Matrix4x4.identity;
				color = Color.white;
				enabled = true;
				depth = 0;
				skin_ = null;
				groups.Clear();
				owner = b.GetInstanceID();
				sequence = 0;
				ongui(b);
				depths[b] = depth;
			}
		}

		static Rect ToScreen(Rect r, out bool visible) {
			Vector2 offset = groups.Count > 0 ? groups.Peek().offset : Vector2.zero;
			Rect local = new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);
			if (groups.Count > 0) local = Intersect(local, groups.Peek().clip);
			visible = local.width > 0 && local.height > 0;
			Vector3 a = matrix.MultiplyPoint(new Vector3(local.xMin, local.yMin, 0)), b = matrix.MultiplyPoint(new Vector3(local.xMax, local.yMin, 0));
			Vector3 c2 = matrix.MultiplyPoint(new Vector3(local.xMin, local.yMax, 0)), d = matrix.MultiplyPoint(new Vector3(local.xMax, local.yMax, 0));
			float minX = Math.Min(Math.Min(a.x, b.x), Math.Min(c2.x, d.x)), maxX = Math.Max(Math.Max(a.x, b.x), Math.Max(c2.x, d.x));
			float minY = Math.Min(Math.Min(a.y, b.y), Math.Min(c2.y, d.y)), maxY = Math.Max(Math.Max(a.y, b.y), Math.Max(c2.y, d.y));
			return new Rect(minX, minY, maxX - minX, maxY - minY);
		}

		static Rect Intersect(Rect a, Rect c) {
			float x0 = Math.Max(a.xMin, c.xMin), y0 = Math.Max(a.yMin, c.yMin);
			return new Rect(x0, y0, Math.Max(0, Math.Min(a.xMax, c.xMax) - x0), Math.Max(0, Math.Min(a.yMax, c.yMax) - y0));
		}

		// Records the control on the repaint pass; says whether the mouse is over it.
		static bool Control(string kind, Rect r, string text, GUIStyle style, out int id) {
			id = owner * 1000 + ++sequence;
			bool visible;
			Rect screen = ToScreen(r, out visible);
			if (building != null && visible && color.a > 0f)
				building.Add(new Drawn { kind = kind, rect = screen, text = text ?? "", style = style == null ? "" : style.name, enabled = enabled });
			// As in the engine, a control drawn fully transparent is not seen but still takes the mouse.
			return visible && enabled && screen.Contains(Mouse);
		}

		static string Text(GUIContent c) { return c.text != "" || c.image == null ? c.text : "[" + c.image.name + "]"; }

		public static void Label(Rect r, string text) { Label(r, text, skin.label); }
		public static void Label(Rect r, string text, GUIStyle style) { Control("Label", r, text, style, out _); }
		public static void Label(Rect r, Texture image, GUIStyle style) { Label(r, new GUIContent(image), style); }
		public static void Label(Rect r, GUIContent content, GUIStyle style) { Label(r, Text(content), style); }
		public static void Box(Rect r, string text, GUIStyle style) { Control("Box", r, text, style, out _); }
		public static void Box(Rect r, Texture image, GUIStyle style) { Box(r, Text(new GUIContent(image)), style); }

		public static bool Button(Rect r, string text) { return Button(r, text, skin.button); }
		public static bool Button(Rect r, string text, GUIStyle style) {
			int id;
			bool over = Control("Button", r, text, style, out id);
			Event e = Event.current;
			if (e.type == EventType.MouseDown && over) { GUIUtility.hotControl = id; e.Use(); }
			else if (e.type == EventType.MouseUp && GUIUtility.hotControl == id) { GUIUtility.hotControl = 0; e.Use(); return over; }
			return false;
		}

		public static bool RepeatButton(Rect r, Texture image, GUIStyle style) { return RepeatButton(r, Text(new GUIContent(image)), style); }
		public static bool RepeatButton(Rect r, string text, GUIStyle style) {
			int id;
			bool over = Control("Button", r, text, style, out id);
			Event e = Event.current;
			if (e.type == EventType.MouseDown && over) { GUIUtility.hotControl = id; e.Use(); return true; }
			if (e.type == EventType.MouseUp && GUIUtility.hotControl == id) { GUIUtility.hotControl = 0; e.Use(); return false; }
			return GUIUtility.hotControl == id && over;
		}

		public static bool Toggle(Rect r, bool value, Texture image, GUIStyle style) { return Toggle(r, value, Text(new GUIContent(image)), style); }
		/// <summary>
		/// The toggle is recorded as a Button whose text starts with [x] or [ ]. The engine draws a
		/// check mark and leaves the label text as given.
		/// </summary>
		public static bool Toggle(Rect r, bool value, string text, GUIStyle style) {
			return Button(r, (value ? "[x] " : "[ ] ") + text, style) ? !value : value;
		}

		public static string TextField(Rect r, string text, GUIStyle style) { return TextField(r, text, -1, style); }
		/// <summary>
		/// Only appending at the end and Backspace are supported, with no caret, selection, Delete
		/// or arrow keys as the engine has. While the field has focus, every typed character except
		/// a newline is used up, even one that is not added.
		/// </summary>
		public static string TextField(Rect r, string text, int maxLength, GUIStyle style) {
			int id;
			text = text ?? "";
			bool over = Control("TextField", r, text, style, out id);
			Event e = Event.current;
			if (e.type == EventType.MouseDown && over) { GUIUtility.keyboardControl = id; e.Use(); }
			else if (e.type == EventType.KeyDown && GUIUtility.keyboardControl == id) {
				if (e.character == '\b') { if (text.Length > 0) text = text.Substring(0, text.Length - 1); }
				else if (e.character >= ' ' && (maxLength < 0 || text.Length < maxLength)) text += e.character;
				if (e.character != '\n') e.Use();
			}
			return text;
		}

		/// <summary>
		/// In both sliders the thumb style is ignored and no thumb is recorded. The engine draws
		/// the thumb with that style.
		/// </summary>
		public static float HorizontalSlider(Rect r, float value, float left, float right, GUIStyle slider, GUIStyle thumb) { return Slider(r, value, left, right, slider, true); }
		public static float VerticalSlider(Rect r, float value, float top, float bottom, GUIStyle slider, GUIStyle thumb) { return Slider(r, value, top, bottom, slider, false); }
		static float Slider(Rect r, float value, float start, float end, GUIStyle style, bool horizontal) {
			int id;
			bool visible;
			Rect screen = ToScreen(r, out visible);
			bool over = Control(horizontal ? "HorizontalSlider" : "VerticalSlider", r, value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture), style, out id);
			Event e = Event.current;
			// A press on the slider takes the value under the mouse, and dragging carries it along.
			if (e.type == EventType.MouseDown && over) { GUIUtility.hotControl = id; e.Use(); }
			else if (e.type == EventType.MouseUp && GUIUtility.hotControl == id) { GUIUtility.hotControl = 0; e.Use(); return value; }
			else if (e.type != EventType.MouseDrag || GUIUtility.hotControl != id) return value;
			float t = horizontal ? (Mouse.x - screen.x) / screen.width : (Mouse.y - screen.y) / screen.height;
			return start + (end - start) * Mathf.Clamp01(t);
		}

		public static void BeginGroup(Rect r) { BeginGroup(r, "", GUIStyle.none); }
		public static void BeginGroup(Rect r, string text) { BeginGroup(r, text, GUIStyle.none); }
		public static void BeginGroup(Rect r, string text, GUIStyle style) {
			if (!string.IsNullOrEmpty(text) || style.name != "") Control("Group", r, text, style, out _);
			Push(r, Vector2.zero);
		}
		static void Push(Rect r, Vector2 scroll) {
			Vector2 offset = groups.Count > 0 ? groups.Peek().offset : Vector2.zero;
			Rect clip = new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);
			if (groups.Count > 0) clip = Intersect(clip, groups.Peek().clip);
			groups.Push(new Group { offset = new Vector2(r.x + offset.x - scroll.x, r.y + offset.y - scroll.y), clip = clip });
		}
		/// <summary>
		/// Ending a group that was never begun is silently ignored here, where the engine reports a
		/// GUI error.
		/// </summary>
		public static void EndGroup() { if (groups.Count > 0) groups.Pop(); }

		public static Vector2 BeginScrollView(Rect position, Vector2 scroll, Rect view) { return BeginScrollView(position, scroll, view, skin.horizontalScrollbar, skin.verticalScrollbar); }
		/// <summary>
		/// The two scrollbar styles are ignored: no scrollbars are drawn or recorded, and the
		/// scroll wheel does nothing, unlike the engine. Here a mouse drag over the view moves it
		/// vertically only, and the horizontal offset changes only by being clamped.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scroll, Rect view, GUIStyle horizontal, GUIStyle vertical) {
			scroll.x = Mathf.Clamp(scroll.x, 0, Math.Max(0, view.width - position.width));
			scroll.y = Mathf.Clamp(scroll.y, 0, Math.Max(0, view.height - position.height));
			int id;
			bool over = Control("ScrollView", position, "", GUIStyle.none, out id);
			Event e = Event.current;
			if (e.type == EventType.MouseDrag && over) {
				scroll.y = Mathf.Clamp(scroll.y - e.delta.y, 0, Math.Max(0, view.height - position.height));
				e.Use();
			}
			Push(position, scroll);
			return scroll;
		}
		public static void EndScrollView() { EndGroup(); }
	}
}
