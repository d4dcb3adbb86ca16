// Stands in for the game engine's player loop: object registry, messages, the frame in the engine's order,
// coroutines, destruction at the end of the frame and scene loading through the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Only each object's own activeSelf is checked, so components under an inactive parent are
	/// still found here. The engine's search skips objects that are inactive anywhere in their
	/// hierarchy.
	/// </summary>
	internal static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static bool buildingAssets;
		static List<MonoBehaviour> pendingAwake;
		static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static string pendingLevel;
		internal static bool pendingAdditive;
		static float fixedAccumulator;

		internal static void Reset() {
			objects.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			pendingAwake = null;
			pendingLevel = null;
			fixedAccumulator = 0f;
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		static bool Live(GameObject go) { return !go.destroyed && !go.asset; }

		internal static List<Object> FindAll(Type type) {
			var list = new List<Object>();
			foreach (GameObject go in objects.ToArray())
				if (Live(go) && go.activeSelf)
					foreach (Component c in go.components)
						if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
			return list;
		}

		// --- messages ---
		internal static MethodInfo Method(Type type, string name, int args) {
			string key = type.FullName + ":" + name + ":" + args;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= args) { found = m; if (m.GetParameters().Length == args) break; }
			methods[key] = found;
			return found;
		}

		// Calls the behaviour's method of that name taking at most args parameters (the argument if it takes one).
		// An exception is logged, as the engine does; a returned IEnumerator runs as a coroutine. Says whether the
		// method was there.
		internal static bool Message(MonoBehaviour b, string name, object arg = null, int args = 0) {
			if (b.destroyed) return false;
			MethodInfo m = Method(b.GetType(), name, args);
			if (m == null) return false;
			object r;
			try {
				r = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
				return true;
			}
			if (r is IEnumerator) b.StartCoroutine((IEnumerator)r);
			return true;
		}

		/// <summary>
		/// Only the object's own activeSelf is checked. So a behaviour under an inactive parent
		/// still gets FixedUpdate, Update, LateUpdate, OnGUI and Start here, unlike the engine,
		/// where an object inactive in the hierarchy runs none of them.
		/// </summary>
		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeSelf && Live(b.gameObject) && b.awoken; }

		internal static List<MonoBehaviour> Behaviours() {
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (Live(go))
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			return list;
		}

		// --- creation, activation ---
		internal static void Added(Component c) {
			var b = c as MonoBehaviour;
			if (b == null || c.gameObject.asset) return;
			if (pendingAwake != null) pendingAwake.Add(b);
			else Wake(b);
		}

		static void Wake(MonoBehaviour b) {
			if (b.awoken || b.destroyed || !b.gameObject.activeSelf || !Live(b.gameObject)) return;
			b.awoken = true;
			Message(b, "Awake");
			if (b.enabled && !b.destroyed) Message(b, "OnEnable");
		}

		// Runs build, then wakes every behaviour it created, as the engine does for a loaded scene or a copy.
		internal static void Batch(Action build) {
			var outer = pendingAwake;
			var list = pendingAwake = new List<MonoBehaviour>();
			try { build(); } finally { pendingAwake = outer; }
			foreach (MonoBehaviour b in list) {
				if (outer != null) outer.Add(b);
				else Wake(b);
			}
		}

		/// <summary>
		/// Only this object's own behaviours hear OnEnable or OnDisable and lose their coroutines
		/// here. The engine also notifies the behaviours of every child whose activity in the
		/// hierarchy changes with it.
		/// </summary>
		internal static void ActiveChanged(GameObject go) {
			foreach (Component c in go.components.ToArray()) {
				var b = c as MonoBehaviour;
				if (b == null || !Live(go)) continue;
				if (go.activeSelf) {
					if (!b.awoken) { if (pendingAwake == null) Wake(b); }
					else if (b.enabled) Message(b, "OnEnable");
				} else {
					foreach (Coroutine r in b.routines) r.done = true;
					b.routines.Clear();
					if (b.awoken && b.enabled) Message(b, "OnDisable");
				}
			}
		}

		internal static void EnabledChanged(Behaviour c) {
			var b = c as MonoBehaviour;
			if (b == null || !b.awoken || !b.gameObject.activeSelf || !Live(b.gameObject)) return;
			Message(b, b.enabled ? "OnEnable" : "OnDisable");
		}

		// --- destruction ---
		internal static void QueueDestroy(Object o, float t) { destroyQueue.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }

		internal static void DestroyNow(Object o) {
			if (o.destroyed) return;
			var go = o as GameObject;
			if (go != null) {
				foreach (Transform child in go.transform.Children()) DestroyNow(child.gameObject);
				// Every component hears OnDestroy while its siblings are still there.
				foreach (Component c in go.components.ToArray()) Farewell(c);
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
				go.transform.SetParentLocal(null);
				objects.Remove(go);
			} else if (o is Transform) {
				// Destroying a Transform here destroys its whole GameObject. The engine refuses to
				// destroy a Transform component and logs an error instead.
				DestroyNow(((Transform)o).gameObject);
			} else if (o is Component) {
				Farewell((Component)o);
				o.destroyed = true;
				((Component)o).gameObject.components.Remove((Component)o);
			} else {
				o.destroyed = true;
			}
		}

		static void Farewell(Component c) {
			var b = c as MonoBehaviour;
			if (b != null && b.awoken && !b.destroyed) {
				if (b.enabled && b.gameObject.activeSelf) Message(b, "OnDisable");
				Message(b, "OnDestroy");
				foreach (Coroutine r in b.routines) r.done = true;
			}
		}

		static void ProcessDestroys() {
			var due = destroyQueue.Where(p => p.Value <= Time.time).ToList();
			destroyQueue.RemoveAll(p => p.Value <= Time.time);
			foreach (var p in due) DestroyNow(p.Key);
		}

		// --- Instantiate ---
		internal static Object Clone(Object original) {
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) {
				var copy = (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(original.GetType());
				foreach (FieldInfo f in Serialization.AllFields(original.GetType())) f.SetValue(copy, f.GetValue(original));
				copy.id = new Object().id;
				copy.destroyed = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>();
			GameObject result = null;
			Batch(() => {
				bool assets = buildingAssets;
				buildingAssets = false;
				result = CopyHierarchy(source, map);
				buildingAssets = assets;
				result.name = source.name + "(Clone)";
				result.transform.localPosition = source.transform.position;
				result.transform.localRotation = source.transform.rotation;
				result.transform.localScale = source.transform.lossyScale;
				Func<object, object> remap = o => o != null && map.TryGetValue(o, out object m) ? m : o;
				foreach (var pair in map.ToList()) {
					var from = pair.Key as Component;
					if (from == null) continue;
					var to = (Component)pair.Value;
					from.CopyTo(to, remap);
					if (from is MonoBehaviour) Serialization.Copy(from, to, remap);
				}
				foreach (var pair in map.ToList())
					if (pair.Value is Component && !(pair.Value is Transform)) Added((Component)pair.Value);
			});
			if (original is Component) return (Object)map[original];
			return result;
		}

		static GameObject CopyHierarchy(GameObject source, Dictionary<object, object> map) {
			var go = new GameObject(source.name);
			go.activeSelf = source.activeSelf;
			go.layer = source.layer;
			go.tag = source.tag;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children) {
				GameObject cc = CopyHierarchy(child.gameObject, map);
				cc.transform.SetParentLocal(go.transform);
			}
			return go;
		}

		// --- coroutines ---
		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine) {
			var c = new Coroutine { owner = b, routine = routine };
			b.routines.Add(c);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c) {
			if (c.owner.destroyed) c.done = true;
			else
				try {
					if (c.routine.MoveNext()) {
						c.waitFor = c.routine.Current;
						if (c.waitFor is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)c.waitFor).seconds;
					} else
						c.done = true;
				} catch (Exception e) {
					Debug.LogException(e);
					c.done = true;
				}
			if (c.done) c.owner.routines.Remove(c);
		}

		static void RunCoroutines(Func<Coroutine, bool> ready) {
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && ready(c)) { c.waitFor = null; Advance(c); }
			coroutines.RemoveAll(c => c.done);
		}

		// --- the frame ---
		internal static void Frame() {
			Time.Advance();
			StartAll();
			fixedAccumulator += Time.deltaTime;
			while (Time.timeScale > 0f && fixedAccumulator >= Time.fixedDeltaTime - 1e-6f) {
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				Time.fixedTime += Time.fixedDeltaTime;
				foreach (MonoBehaviour b in Behaviours()) if (Runs(b)) Message(b, "FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Time.inFixedStep = false;
			}
			StartAll();
			foreach (MonoBehaviour b in Behaviours()) if (Runs(b)) Message(b, "Update");
			RunCoroutines(c => c.waitFor == null || (c.waitFor is WaitForSeconds && Time.time >= c.resumeAt - 1e-5f)
				|| (c.waitFor is Coroutine && ((Coroutine)c.waitFor).done));
			Animation.UpdateAll(Time.deltaTime);
			foreach (MonoBehaviour b in Behaviours()) if (Runs(b)) Message(b, "LateUpdate");
			GUI.Frame(Behaviours().Where(b => Runs(b) && Method(b.GetType(), "OnGUI", 0) != null).ToList(), b => {
				if (Runs(b)) Message(b, "OnGUI");
			});
			RunCoroutines(c => c.waitFor is WaitForEndOfFrame);
			ProcessDestroys();
			if (pendingLevel != null) LoadPending();
			Input.EndFrame();
		}

		static void StartAll() {
			foreach (MonoBehaviour b in Behaviours())
				if (!b.started && Runs(b)) { b.started = true; Message(b, "Start"); }
		}

		static void LoadPending() {
			string level = pendingLevel;
			bool additive = pendingAdditive;
			pendingLevel = null;
			if (!additive) {
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && !go.asset && go.transform.parent == null && !go.keep) DestroyNow(go);
				destroyQueue.RemoveAll(p => p.Key.destroyed);
				Application.loadedLevelName = level;
			}
			Batch(() => Host.BuildScene?.Invoke(level));
			if (!additive) {
				int index = Application.levelIndex(level);
				foreach (MonoBehaviour b in Behaviours())
					if (b.awoken && b.gameObject.activeSelf) Message(b, "OnLevelWasLoaded", index, 1);
			}
		}
	}
}
