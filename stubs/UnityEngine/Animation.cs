// Stands in for the game engine's legacy animation: clips by name and states with time, speed, weight,
// layer and wrap mode. Nothing is sampled onto transforms; the states only keep time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }

	public class AnimationClip : Object {
		public float length = 1f;
		public WrapMode wrapMode;
		public AnimationClip() { }
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AnimationState {
		public string name;
		public AnimationClip clip;
		public bool enabled;
		public float time, speed = 1f, weight;
		public int layer;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;
		internal bool queued;
		public float length { get { return clip.length; } }
		public float normalizedTime { get { return length > 0 ? time / length : 0f; } set { time = value * length; } }
	}

	public class Animation : Behaviour, IEnumerable {
		internal List<AnimationState> states = new List<AnimationState>();
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;

		public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }
		public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s == null ? null : s.clip; }

		public void AddClip(AnimationClip clip, string name) {
			if (clip == null) return;
			states.RemoveAll(s => s.name == name);
			states.Add(new AnimationState { name = name, clip = clip, wrapMode = clip.wrapMode });
			if (this.clip == null) this.clip = clip;
		}

		public bool Play() { return clip != null && Play(states.First(s => s.clip == clip).name); }
		public bool Play(string name) {
			AnimationState s = this[name];
			if (s == null) return false;
			foreach (AnimationState o in states)
				if (o != s && o.layer == s.layer) Halt(o);
			s.enabled = true;
			s.queued = false;
			s.time = 0f;
			s.weight = 1f;
			return true;
		}
		/// <summary>
		/// Switches at once with full weight here, unlike the engine's CrossFade, which fades the
		/// state in and the others out over a default 0.3 seconds.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		/// <summary>
		/// Returns the named state itself here, unlike the engine, which queues and returns a copy
		/// of the state.
		/// </summary>
		public AnimationState CrossFadeQueued(string name) {
			AnimationState s = this[name];
			if (s == null) return null;
			if (!states.Any(o => o != s && o.enabled && o.layer == s.layer)) Play(name);
			else s.queued = true;
			return s;
		}

		public void Stop() { foreach (AnimationState s in states) { Halt(s); s.queued = false; } }
		static void Halt(AnimationState s) { s.enabled = false; s.time = 0f; s.weight = 0f; }

		internal void Advance(float dt) {
			foreach (AnimationState s in states.ToList()) {
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				if (s.length <= 0f || s.time < s.length) continue;
				if (mode == WrapMode.Loop || mode == WrapMode.PingPong) s.time %= s.length;
				else if (mode != WrapMode.ClampForever) Halt(s);
			}
			foreach (AnimationState q in states.Where(q => q.queued).ToList())
				if (!states.Any(o => o != q && o.enabled && o.layer == q.layer)) Play(q.name);
		}

		internal static void UpdateAll(float dt) {
			foreach (Animation a in Engine.FindAll(typeof(Animation)).Cast<Animation>())
				if (a.enabled) a.Advance(dt);
		}

		internal override void CopyTo(Component copy, Func<object, object> remap) {
			base.CopyTo(copy, remap);
			var a = (Animation)copy;
			a.clip = clip;
			a.playAutomatically = playAutomatically;
			a.wrapMode = wrapMode;
			foreach (AnimationState s in states)
				a.states.Add(new AnimationState { name = s.name, clip = s.clip, wrapMode = s.wrapMode, layer = s.layer, speed = s.speed, blendMode = s.blendMode });
		}
	}
}
