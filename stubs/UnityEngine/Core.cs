// Stands in for the game engine's Time, Application, Screen, Input, PlayerPrefs, Debug and Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Time {
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float time, fixedTime, realtimeSinceStartup;
		public static int renderedFrameCount;
		internal static bool inFixedStep;
		static float frameDelta;
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
		internal static void Reset() { timeScale = 1f; fixedDeltaTime = 0.02f; time = fixedTime = realtimeSinceStartup = 0f; renderedFrameCount = 0; }
		internal static void Advance() {
			frameDelta = Host.FrameTime * timeScale;
			time += frameDelta;
			realtimeSinceStartup += Host.FrameTime;
			renderedFrameCount++;
		}
	}

	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown }
	public enum LogType { Error, Assert, Warning, Log, Exception }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }

	public static class Application {
		public static string loadedLevelName = "";
		public static int targetFrameRate = -1;
		/// <summary>
		/// Fixed true here; the engine gives false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return Host.IsEditor; } }
		/// <summary>
		/// Fixed to LinuxPlayer here, whatever the host; the engine reports the platform actually
		/// running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static SystemLanguage systemLanguage { get { return Host.SystemLanguage; } }
		public static string persistentDataPath { get { return Host.PersistentDataPath; } }
		internal static int levelIndex(string name) { return Math.Max(0, Array.IndexOf(Host.SceneNames, name)); }
		public static void LoadLevel(string name) { Engine.pendingLevel = name; Engine.pendingAdditive = false; }
		public static void LoadLevelAdditive(string name) { Engine.pendingLevel = name; Engine.pendingAdditive = true; }
		public static void Quit() { Host.QuitRequested = true; }
	}

	public struct Resolution { public int width, height, refreshRate; }

	public static class Screen {
		internal static int w = 1024, h = 768;
		public static int width { get { return w; } }
		public static int height { get { return h; } }
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		/// <summary>
		/// One entry of the current size here; the engine lists the monitor's supported fullscreen
		/// modes.
		/// </summary>
		public static Resolution[] resolutions { get { return new[] { new Resolution { width = w, height = h, refreshRate = 60 } }; } }
		/// <summary>
		/// Ignores full and applies at once here; the engine also switches fullscreen mode and
		/// applies the change when the current frame ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool full) { w = width; h = height; }
	}

	public struct Touch {
		public Vector2 deltaPosition;
	}

	public static class Input {
		internal static Vector3 mouse;
		internal static bool[] mouseHeld = new bool[3], mouseWasHeld = new bool[3];
		internal static HashSet<string> held = new HashSet<string>(), wasHeld = new HashSet<string>();
		internal static List<Touch> touchList = new List<Touch>();
		internal static string typed = "";
		public static DeviceOrientation deviceOrientation = DeviceOrientation.LandscapeLeft;

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int b) { return mouseHeld[b]; }
		public static bool GetMouseButtonDown(int b) { return mouseHeld[b] && !mouseWasHeld[b]; }
		public static bool GetMouseButtonUp(int b) { return !mouseHeld[b] && mouseWasHeld[b]; }
		public static bool GetButton(string name) { return held.Contains(name); }
		public static bool GetButtonDown(string name) { return held.Contains(name) && !wasHeld.Contains(name); }
		public static bool GetButtonUp(string name) { return !held.Contains(name) && wasHeld.Contains(name); }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int i) { return touchList[i]; }

		// What the host set for this frame is seen until the frame ends.
		internal static void EndFrame() {
			Array.Copy(mouseHeld, mouseWasHeld, 3);
			wasHeld = new HashSet<string>(held);
			typed = "";
		}
		internal static void Reset() {
			mouse = Vector3.zero;
			mouseHeld = new bool[3]; mouseWasHeld = new bool[3];
			held.Clear(); wasHeld.Clear(); touchList.Clear(); typed = "";
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, string> values;
		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string>();
					if (Host.PrefsFile != null && File.Exists(Host.PrefsFile))
						foreach (string line in File.ReadAllLines(Host.PrefsFile)) {
							int tab = line.IndexOf('\t');
							if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return values;
			}
		}
		internal static void Reset() { values = null; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string fallback) { string v; return Values.TryGetValue(key, out v) ? v : fallback; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void Save() {
			if (Host.PrefsFile == null) return;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(Host.PrefsFile)));
			File.WriteAllLines(Host.PrefsFile, Values.Select(p => p.Key + "\t" + p.Value));
		}
	}

	public static class Debug {
		public static void Log(object message) { Host.Log?.Invoke(LogType.Log, "" + message); }
		public static void LogWarning(object message) { Host.Log?.Invoke(LogType.Warning, "" + message); }
		public static void LogError(object message) { Host.Log?.Invoke(LogType.Error, "" + message); }
		public static void LogException(Exception e) { Host.Log?.Invoke(LogType.Exception, e.ToString()); }
		/// <summary>
		/// Empty here; the engine draws the line in the editor's Scene view.
		/// </summary>
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		/// <summary>
		/// Empty here; the engine pauses the editor.
		/// </summary>
		public static void Break() { }
	}

	public class UnityException : Exception {
		public UnityException(string message) : base(message) { }
	}

	public class TextAsset : Object {
		public string text = "";
	}

	public static class Resources {
		// In the order the host registered them, as the engine's asset database lists them.
		internal static OrderedDictionary<string, Object> assets = new OrderedDictionary<string, Object>();

		internal static void Register(string path, Object asset) {
			asset.name = Path.GetFileName(path);
			assets[path] = asset;
		}

		static Object Text(string file) {
			return new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) };
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type) {
			Object o;
			if (assets.TryGetValue(path, out o) && type.IsInstanceOfType(o)) return o;
			if (!type.IsAssignableFrom(typeof(TextAsset)) || Host.ResourcesPath == null) return null;
			string dir = Path.GetDirectoryName(Path.Combine(Host.ResourcesPath, path));
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
				if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(path) && Path.GetFileName(file) != Path.GetFileName(path) + ".meta")
					return Text(file);
			return null;
		}

		public static Object[] LoadAll(string path, Type type) {
			var list = new List<Object>();
			string prefix = path.TrimEnd('/') + "/";
			foreach (var p in assets)
				if ((p.Key.StartsWith(prefix) || p.Key == path) && type.IsInstanceOfType(p.Value)) list.Add(p.Value);
			string dir = Host.ResourcesPath == null ? null : Path.Combine(Host.ResourcesPath, path);
			if (type.IsAssignableFrom(typeof(TextAsset)) && dir != null && Directory.Exists(dir))
				foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
					list.Add(Text(file));
			return list.ToArray();
		}

		public static Object[] FindObjectsOfTypeAll(Type type) {
			var list = assets.Values.Where(type.IsInstanceOfType).ToList();
			list.AddRange(Engine.FindAll(type));
			Array result = Array.CreateInstance(type, list.Count);
			for (int i = 0; i < list.Count; i++) result.SetValue(list[i], i);
			return (Object[])result;
		}
	}
}
