// The start: a console program that does the engine host's part. It boots the game on the engine stand-in,
// builds each scene's objects when the game loads it, and reads commands on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class GameHost {
	public readonly List<string> Log = new List<string>();
	public readonly List<string> Errors = new List<string>();
	public TextWriter LogFile;

	// A fresh start of the program: the game's statics as when it was loaded, then the boot scene.
	public GameHost(string writePath, bool editor = false, TextWriter logFile = null) {
		LogFile = logFile;
		// The statics go back to their first-noted values before anything else, so a second
		// GameHost in the same process starts the game as the first one did.
		ResetStatics();
		Host.Reset();
		Host.IsEditor = editor;
		Host.PersistentDataPath = writePath;
		Host.PrefsFile = Path.Combine(writePath, "prefs.txt");
		Host.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		Host.SceneNames = Scenes.Names;
		// The index is the layer number and the empty strings are unnamed slots, so "Overlays" is
		// layer 8 and "GUI3D" is layer 9.
		Host.LayerNames = new[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "", "", "", "Overlays", "GUI3D" };
		Host.BuildScene = Scenes.Build;
		// Error and Exception messages also go to Errors. With a LogFile, every message is written
		// there and Log stays empty.
		Host.Log = (type, message) => {
			if (type == LogType.Error || type == LogType.Exception) Errors.Add(message);
			if (LogFile != null) LogFile.WriteLine(type + ": " + message);
			else Log.Add(type + ": " + message);
		};
		Assets.Register();
		Host.Build(() => {
			new GameObject("ProductionContext").AddComponent<ProductionContext>();
			new GameObject("MusicPlayer").AddComponent<MusicPlayerBehaviour>();
		});
	}

	/// <summary>
	/// Each writable static field mapped to its value at the first start; null until a GameHost is
	/// made.
	/// </summary>
	static Dictionary<FieldInfo, object> fresh;

	// The first start notes the statics as loaded; a later one puts them back, with new empty collections.
	static void ResetStatics() {
		if (fresh != null) {
			// Collections other than arrays get a fresh instance of their own type, so lists
			// filled in the last run start empty. Other values, arrays included, get back the very
			// object noted at first.
			foreach (var p in fresh)
				p.Key.SetValue(null, p.Value is System.Collections.ICollection && !(p.Value is Array) ? Activator.CreateInstance(p.Value.GetType()) : p.Value);
			return;
		}
		fresh = new Dictionary<FieldInfo, object>();
		Assembly game = typeof(ProductionContext).Assembly;
		var types = game.GetTypes().Where(t => !t.ContainsGenericParameters).ToList();
		// A copy is walked because types grows inside the loop. MakeGenericType throws
		// ArgumentException for a type that breaks the generic's constraints, and that type is
		// skipped.
		foreach (Type t in types.ToList())
			foreach (Type generic in new[] { typeof(Singleton<>), typeof(UnitySingleton<>) })
				try { types.Add(generic.MakeGenericType(t)); } catch (ArgumentException) { }
		foreach (Type t in types) {
			// Running the class constructor first makes the noted values the ones its initialisers
			// set.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			// Const and readonly fields are left out, so only fields that can be set back are
			// noted. DeclaredOnly notes each field once, under the type that declares it.
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly) fresh[f] = f.GetValue(null);
		}
	}

	public bool Quit { get { return Host.QuitRequested; } }
	public IList<GUI.Drawn> Screen { get { return Host.Drawn; } }

	public void Frames(int n) {
		// Stops early once the game asks to quit, so fewer than n frames may run.
		for (int i = 0; i < n && !Quit; i++) Host.Frame();
	}
	/// <summary>
	/// Rounds to whole frames: with a frame time of 0.02, 1.5 s gives 75 frames.
	/// </summary>
	public void Seconds(float s) { Frames(Mathf.RoundToInt(s / Host.FrameTime)); }

	public GUI.Drawn Find(string text) {
		// An exact match wins over a substring match, and among several matches the last one drawn
		// is taken. Groups never match.
		return Screen.LastOrDefault(d => d.text == text && d.kind != "Group") ?? Screen.LastOrDefault(d => d.text.Contains(text) && d.kind != "Group");
	}

	/// <summary>
	/// GUI y runs down from the top and mouse y up from the bottom: at a height of 600, GUI y 100
	/// becomes mouse y 500.
	/// </summary>
	public void MoveMouse(Vector2 guiPoint) { Host.SetMouse(new Vector2(guiPoint.x, UnityEngine.Screen.height - guiPoint.y)); }

	// Presses the mouse on the control showing the text and lets go the next frame.
	public bool Click(string text) {
		GUI.Drawn d = Find(text);
		if (d == null) return false;
		Click(d);
		return true;
	}
	/// <summary>
	/// Down in one frame and up in the next, so the game sees both a press and a release.
	/// </summary>
	public void Click(GUI.Drawn d) {
		MoveMouse(d.rect.center);
		Host.SetMouseButton(0, true);
		Frames(1);
		Host.SetMouseButton(0, false);
		Frames(1);
	}

	public void Hold(string button) { Host.SetButton(button, true); }
	public void Release(string button) { Host.SetButton(button, false); }
	public void Press(string button) {
		Hold(button);
		Frames(1);
		Release(button);
		Frames(1);
	}
	public void Type(string text) {
		Host.Type(text);
		Frames(1);
	}

	public string ScreenText() {
		return "[" + Application.loadedLevelName + "]\n" + string.Join("\n", Screen.Select(d => d.ToString())) + "\n";
	}

	public string SceneText() {
		return string.Join("\n", Host.Objects.Where(o => o.transform.parent == null).Select(o => Describe(o, 0))) + "\n";
	}
	static string Describe(GameObject go, int depth) {
		// Transforms are left out of the component list. Inactive objects are marked, and so are
		// disabled behaviours; children are indented two spaces per level.
		string line = new string(' ', depth * 2) + go.name + (go.active ? "" : " (inactive)") + ": "
			+ string.Join(", ", go.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name + (c is Behaviour && !((Behaviour)c).enabled ? " (off)" : "")));
		return string.Join("\n", new[] { line }.Concat(go.transform.Cast<Transform>().Select(t => Describe(t.gameObject, depth + 1))));
	}

	// One command line; what it prints.
	public string Run(string line) {
		// The split is at the first space only, so "click New Level" keeps "New Level" as one
		// argument.
		string[] parts = line.Trim().Split(new[] { ' ' }, 2);
		string arg = parts.Length > 1 ? parts[1] : "";
		switch (parts[0]) {
		case "": return "";
		// A missing count means one frame. Text that is not a number throws out of Run.
		case "frames": Frames(arg == "" ? 1 : int.Parse(arg)); return "";
		// The invariant culture makes "0.5" parse the same on any machine locale.
		case "seconds": Seconds(float.Parse(arg, CultureInfo.InvariantCulture)); return "";
		case "click": return Click(arg) ? "" : "no control shows \"" + arg + "\"\n";
		case "hold": Hold(arg); return "";
		case "release": Release(arg); return "";
		case "press": Press(arg); return "";
		// A literal backslash-n or backslash-b in the line becomes an Enter or a delete character.
		case "type": Type(arg.Replace("\\n", "\n").Replace("\\b", "\b")); return "";
		case "mouse": {
			// Takes GUI coordinates and needs two numbers.
			float[] v = arg.Split(' ').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
			MoveMouse(new Vector2(v[0], v[1]));
			Frames(1);
			return "";
		}
		case "mousedown": Host.SetMouseButton(arg == "" ? 0 : int.Parse(arg), true); Frames(1); return "";
		case "mouseup": Host.SetMouseButton(arg == "" ? 0 : int.Parse(arg), false); Frames(1); return "";
		case "screen": return ScreenText();
		case "scene": return SceneText();
		// Errors build up over the whole run and are never cleared.
		case "errors": return string.Join("\n", Errors) + "\n";
		default: return "unknown command: " + parts[0] + "\n";
		}
	}
}

public static class Program {
	const string Usage = "usage: Example [--editor] [--write-path DIR] [--log FILE]\n"
		+ "commands on standard input: frames N | seconds S | click TEXT | hold NAME | release NAME | press NAME\n"
		+ "  | type TEXT (\\n is Enter, \\b deletes) | mouse X Y | mousedown [B] | mouseup [B] | screen | scene | errors";

	public static int Main(string[] args) {
		bool editor = false;
		string writePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "skateboard");
		string log = null;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--editor") editor = true;
			else if (args[i] == "--write-path" && i + 1 < args.Length) writePath = args[++i];
			else if (args[i] == "--log" && i + 1 < args.Length) log = args[++i];
			else { Console.Error.WriteLine(Usage); return 2; }
		}
		// The write path exists before the game starts saving prefs and settings there.
		Directory.CreateDirectory(writePath);
		// The machine's language, as the engine reads it; one the engine has no value for leaves the stand-in's.
		SystemLanguage language;
		// The two-letter code leads to the English language name, so "de" gives "German", which
		// parses. A name with no SystemLanguage value leaves Host.SystemLanguage as it was.
		if (Enum.TryParse(CultureInfo.GetCultureInfo(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName).EnglishName, out language))
			Host.SystemLanguage = language;
		// Without --log, messages go to TextWriter.Null, so nothing is kept anywhere.
		using (TextWriter logFile = log == null ? TextWriter.Null : new StreamWriter(log)) {
			var game = new GameHost(writePath, editor, logFile);
			// One frame runs before any input, so the boot scene has started.
			game.Frames(1);
			string line;
			while (!game.Quit && (line = Console.ReadLine()) != null)
				Console.Write(game.Run(line));
		}
		return 0;
	}
}
