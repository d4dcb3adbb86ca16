// Stands in for the game engine's renderers, meshes, materials, textures, cameras, text meshes, particle
// emitters and audio. Nothing is drawn or heard: they keep their state, bounds and what was played.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Texture : Object {
		public int width = 1, height = 1;
	}
	public class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object {
		public Texture mainTexture;
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		public Material() { }
		public Material(Material source) { name = source.name; mainTexture = source.mainTexture; color = source.color; mainTextureOffset = source.mainTextureOffset; }
	}

	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		// The bounds of the mesh's vertices placed by the transform; a point at the transform where there are none.
		internal static Bounds WorldBounds(Mesh m, Transform t) {
			if (m == null || m.vertices.Length == 0) return new Bounds(t.position, Vector3.zero);
			var b = new Bounds(t.TransformPoint(m.vertices[0]), Vector3.zero);
			foreach (Vector3 v in m.vertices) b.Encapsulate(t.TransformPoint(v));
			return b;
		}
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
		internal override void CopyTo(Component copy, Func<object, object> remap) { ((MeshFilter)copy).sharedMesh = sharedMesh; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		bool own;
		// As the engine does, the first use of material(s) gives this renderer copies of its own.
		public Material[] materials {
			get {
				if (!own) { sharedMaterials = sharedMaterials.Select(m => m == null ? null : new Material(m)).ToArray(); own = true; }
				return sharedMaterials;
			}
			set { sharedMaterials = value; own = true; }
		}
		public Material material {
			get { if (materials.Length == 0) materials = new[] { new Material() }; return materials[0]; }
			set { materials = new[] { value }; }
		}
		public Bounds bounds {
			get {
				MeshFilter f = GetComponent<MeshFilter>();
				return Mesh.WorldBounds(f == null ? null : f.sharedMesh, transform);
			}
		}
		internal override void CopyTo(Component copy, Func<object, object> remap) {
			var r = (Renderer)copy;
			r.enabled = enabled;
			r.sharedMaterials = (Material[])sharedMaterials.Clone();
		}
	}
	public class MeshRenderer : Renderer { }

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour {
		public bool orthographic;
		public float orthographicSize = 5f, depth;
		public Rect rect = new Rect(0, 0, 1, 1);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = Color.black;
		public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }
		Rect Pixels { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		// Orthographic: screen pixels map linearly onto the view, orthographicSize half its height.
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			// Every camera gets this orthographic mapping in this stub, even with orthographic
			// false; the engine projects a perspective camera through its field of view.
			Rect px = Pixels;
			float halfH = orthographicSize, halfW = halfH * px.width / px.height;
			Vector3 local = new Vector3(((p.x - px.x) / px.width * 2f - 1f) * halfW, ((p.y - px.y) / px.height * 2f - 1f) * halfH, p.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToScreenPoint(Vector3 p) {
			Rect px = Pixels;
			float halfH = orthographicSize, halfW = halfH * px.width / px.height;
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(px.x + (local.x / halfW + 1f) / 2f * px.width, px.y + (local.y / halfH + 1f) / 2f * px.height, local.z);
		}
		internal override void CopyTo(Component copy, Func<object, object> remap) {
			base.CopyTo(copy, remap);
			var c = (Camera)copy;
			c.orthographic = orthographic; c.orthographicSize = orthographicSize; c.rect = rect; c.depth = depth;
			c.clearFlags = clearFlags; c.backgroundColor = backgroundColor;
		}
	}

	public class TextMesh : Component {
		public string text = "";
		public Color color = Color.white;
		public float characterSize = 1f;
		/// <summary>
		/// Instantiate in the engine copies characterSize too; here the copy keeps its default of
		/// 1.
		/// </summary>
		internal override void CopyTo(Component copy, Func<object, object> remap) { ((TextMesh)copy).text = text; ((TextMesh)copy).color = color; }
	}

	public class ParticleEmitter : Component {
		public bool emit = true;
		internal override void CopyTo(Component copy, Func<object, object> remap) { ((ParticleEmitter)copy).emit = emit; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public float volume = 1f, pitch = 1f;
		bool playing;
		// Every clip this source started, with its volume: what a listener would have heard.
		public List<KeyValuePair<AudioClip, float>> played = new List<KeyValuePair<AudioClip, float>>();
		/// <summary>
		/// Nothing ever plays out in this stub, so isPlaying stays true until Stop; in the engine
		/// it turns false once a clip that does not loop has ended.
		/// </summary>
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = clip != null; if (clip != null) played.Add(new KeyValuePair<AudioClip, float>(clip, volume)); }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip c, float volumeScale) { if (c != null) played.Add(new KeyValuePair<AudioClip, float>(c, volume * volumeScale)); }
		internal override void CopyTo(Component copy, Func<object, object> remap) {
			base.CopyTo(copy, remap);
			var a = (AudioSource)copy;
			a.clip = clip; a.loop = loop; a.volume = volume; a.pitch = pitch;
		}
	}

	public static class LayerMask {
		public static int NameToLayer(string name) { return Array.IndexOf(Host.LayerNames, name); }
	}
}
