// The engine stand-in's face to its host (the example program and the tests): stepping frames, building
// scenes and assets, input, the drawn screen and the log.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Host {
		public static float FrameTime = 0.02f;
		public static Action<string> BuildScene;
		public static Action<LogType, string> Log;
		public static bool QuitRequested;
		public static bool IsEditor;
		public static SystemLanguage SystemLanguage = SystemLanguage.English;
		public static string PersistentDataPath = "";
		public static string PrefsFile;
		public static string ResourcesPath;
		public static string[] SceneNames = new string[0];
		// The project's layers by number; the engine's own come first.
		public static string[] LayerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water" };

		// Forgets every object, asset, input and the time, as a fresh start of the program.
		public static void Reset() {
			Engine.Reset();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reset();
			GUI.Reset();
			Physics.Reset();
			Resources.assets.Clear();
			Random.seed = 0;
			Application.loadedLevelName = "";
			QuitRequested = false;
		}

		public static void Frame() { Engine.Frame(); }

		// Creates objects as a loaded scene's: every behaviour made inside wakes once all are made.
		public static void Build(Action build) { Engine.Batch(build); }

		// Objects made inside are assets (prefabs): outside the scene, never woken.
		public static void BuildAssets(Action build) {
			Engine.buildingAssets = true;
			try { build(); } finally { Engine.buildingAssets = false; }
		}
		public static void RegisterAsset(string path, Object asset) { Resources.Register(path, asset); }

		public static void SetMouse(Vector2 screenPosition) { Input.mouse = screenPosition; }
		public static void SetMouseButton(int button, bool held) { Input.mouseHeld[button] = held; }
		public static void SetButton(string name, bool held) { if (held) Input.held.Add(name); else Input.held.Remove(name); }
		public static void Type(string text) { Input.typed += text; }

		public static IList<GUI.Drawn> Drawn { get { return GUI.drawn; } }
		public static IEnumerable<GameObject> Objects { get { return Engine.objects.ToArray(); } }
	}
}
