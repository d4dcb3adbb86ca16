// Stands in for the game engine's physics, plainly: rigidbodies moved by velocity, forces and gravity on the
// fixed step, resting on the solid colliders below them and stopped by the walls before them; raycasts against
// mesh triangles, boxes and spheres; trigger and collision messages for the overlaps of a moving rigidbody's colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum ForceMode { VelocityChange = 2, Acceleration = 5 }

	public struct RaycastHit {
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
	}

	/// <summary>
	/// Only the collider is filled in, while Unity's Collision also gives contacts and relative
	/// velocity.
	/// </summary>
	public class Collision {
		public Collider collider;
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 centerOfMass;
		internal Vector3 force, impulse;
		public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }
		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
		public void AddForce(Vector3 f, ForceMode mode) {
			if (mode == ForceMode.Acceleration) force += f;
			else impulse += f;
		}

		internal override void CopyTo(Component copy, Func<object, object> remap) {
			var r = (Rigidbody)copy;
			r.centerOfMass = centerOfMass;
		}
	}

	public abstract class Collider : Component {
		public bool enabled = true, isTrigger;
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}
		public abstract Bounds bounds { get; }
		public abstract bool Raycast(Ray ray, out RaycastHit hit, float distance);

		internal bool Hit(Ray ray, float distance, ref RaycastHit hit, float t, Vector3 normal) {
			if (t < 0f || t > distance) return false;
			hit = new RaycastHit { point = ray.GetPoint(t), normal = normal.normalized, distance = t, collider = this };
			return true;
		}
		internal override void CopyTo(Component copy, Func<object, object> remap) {
			((Collider)copy).enabled = enabled;
			((Collider)copy).isTrigger = isTrigger;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds {
			get {
				Vector3 e = size / 2f;
				var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
				return b;
			}
		}
		public override bool Raycast(Ray ray, out RaycastHit hit, float distance) {
			hit = new RaycastHit();
			Matrix4x4 inv = transform.worldToLocalMatrix;
			Vector3 o = inv.MultiplyPoint3x4(ray.origin) - center, d = inv.MultiplyVector(ray.direction);
			Vector3 e = size / 2f;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			Vector3 n = Vector3.zero;
			for (int a = 0; a < 3; a++) {
				if (Math.Abs(d[a]) < 1e-9f) { if (o[a] < -e[a] || o[a] > e[a]) return false; continue; }
				float t1 = (-e[a] - o[a]) / d[a], t2 = (e[a] - o[a]) / d[a];
				float sign = -1f;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; sign = 1f; }
				if (t1 > tmin) { tmin = t1; n = Vector3.zero; n[a] = sign; }
				tmax = Math.Min(tmax, t2);
			}
			if (tmin > tmax || tmin < 0f) return false;
			Vector3 p = transform.TransformPoint(o + center + d * tmin);
			return Hit(ray, distance, ref hit, Vector3.Distance(ray.origin, p), transform.rotation * n);
		}
		internal override void CopyTo(Component copy, Func<object, object> remap) {
			base.CopyTo(copy, remap);
			((BoxCollider)copy).center = center;
			((BoxCollider)copy).size = size;
		}
	}

	public class MeshCollider : Collider {
		Mesh mesh;
		bool meshSet;
		/// <summary>
		/// Until a mesh is set, each read takes the MeshFilter's current mesh, while Unity's
		/// collider takes the filter's mesh when added and keeps it.
		/// </summary>
		public Mesh sharedMesh {
			get {
				if (!meshSet) {
					MeshFilter f = GetComponent<MeshFilter>();
					mesh = f == null ? null : f.sharedMesh;
				}
				return mesh;
			}
			set { mesh = value; meshSet = true; }
		}

		public override Bounds bounds { get { return Mesh.WorldBounds(sharedMesh, transform); } }

		// A ray hits a triangle where it enters the mesh: the face whose outward side it comes from.
		public override bool Raycast(Ray ray, out RaycastHit hit, float distance) {
			hit = new RaycastHit();
			Mesh m = sharedMesh;
			if (m == null) return false;
			Matrix4x4 w = transform.localToWorldMatrix;
			Vector3[] v = m.vertices.Select(p => w.MultiplyPoint3x4(p)).ToArray();
			if (v.Length == 0) return false;
			// Each connected piece of the mesh (a joined mesh has several) has its own centre.
			int[] tri = m.triangles, piece = Enumerable.Range(0, v.Length).ToArray();
			Func<int, int> root = null;
			root = k => piece[k] == k ? k : (piece[k] = root(piece[k]));
			for (int i = 0; i + 2 < tri.Length; i += 3) { piece[root(tri[i + 1])] = root(tri[i]); piece[root(tri[i + 2])] = root(tri[i]); }
			var centre = Enumerable.Range(0, v.Length).GroupBy(root).ToDictionary(g => g.Key, g => g.Aggregate(Vector3.zero, (sum, k) => sum + v[k]) / g.Count());
			float best = float.PositiveInfinity;
			Vector3 bestNormal = Vector3.zero;
			for (int i = 0; i + 2 < tri.Length; i += 3) {
				Vector3 a = v[tri[i]], b = v[tri[i + 1]], c = v[tri[i + 2]];
				Vector3 n = Vector3.Cross(b - a, c - a);
				if (n.sqrMagnitude < 1e-12f) continue;
				// The outward side comes from the piece's centre, not from the triangle's winding
				// order, which Unity uses to choose the front faces a raycast hits.
				if (Vector3.Dot(n, (a + b + c) / 3f - centre[root(tri[i])]) < 0f) n = -n;
				if (Vector3.Dot(n, ray.direction) >= 0f) continue;
				float t;
				if (Intersect(ray, a, b, c, out t) && t < best) { best = t; bestNormal = n; }
			}
			return best < float.PositiveInfinity && Hit(ray, distance, ref hit, best, bestNormal);
		}

		static bool Intersect(Ray ray, Vector3 a, Vector3 b, Vector3 c, out float t) {
			t = 0f;
			Vector3 e1 = b - a, e2 = c - a, p = Vector3.Cross(ray.direction, e2);
			float det = Vector3.Dot(e1, p);
			if (Math.Abs(det) < 1e-9f) return false;
			float inv = 1f / det;
			Vector3 s = ray.origin - a;
			float u = Vector3.Dot(s, p) * inv;
			if (u < -1e-6f || u > 1f + 1e-6f) return false;
			Vector3 q = Vector3.Cross(s, e1);
			float vv = Vector3.Dot(ray.direction, q) * inv;
			if (vv < -1e-6f || u + vv > 1f + 1e-6f) return false;
			t = Vector3.Dot(e2, q) * inv;
			return t >= 0f;
		}

		internal override void CopyTo(Component copy, Func<object, object> remap) {
			base.CopyTo(copy, remap);
			var c = (MeshCollider)copy;
			c.mesh = mesh; c.meshSet = meshSet;
		}
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public const int DefaultRaycastLayers = ~(1 << 2);
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		internal static void Reset() { touching.Clear(); gravity = new Vector3(0, -9.81f, 0); }

		static IEnumerable<Collider> Colliders() {
			return Engine.FindAll(typeof(Collider)).Cast<Collider>().Where(c => c.enabled);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(origin, direction, out hit, float.PositiveInfinity, DefaultRaycastLayers); }
		/// <summary>
		/// Triggers are never hit here, unlike Unity, where raycasts hit triggers unless
		/// queriesHitTriggers is turned off.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask) {
			hit = new RaycastHit();
			var ray = new Ray(origin, direction);
			bool found = false;
			foreach (Collider c in Colliders()) {
				RaycastHit h;
				if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (c.Raycast(ray, out h, distance) && (!found || h.distance < hit.distance)) { hit = h; found = true; }
			}
			return found;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance) {
			var ray = new Ray(origin, direction);
			var hits = new List<RaycastHit>();
			foreach (Collider c in Colliders()) {
				RaycastHit h;
				if (!c.isTrigger && (DefaultRaycastLayers & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out h, distance)) hits.Add(h);
			}
			return hits.ToArray();
		}

		// One fixed step: moves each moving rigidbody, keeps it on the solid colliders below it, and tells of overlaps.
		internal static void Step(float dt) {
			// Every rigidbody gets gravity and moves without turning, as there is no mass, drag,
			// isKinematic or useGravity in this stub.
			var now = new HashSet<KeyValuePair<Collider, Collider>>();
			var all = Colliders().ToList();
			foreach (Rigidbody body in Engine.FindAll(typeof(Rigidbody)).Cast<Rigidbody>().ToList()) {
				if (body.destroyed) continue;
				var own = body.GetComponentsInChildren<Collider>().Where(c => c.enabled && c.attachedRigidbody == body).ToList();
				Vector3 before = body.transform.position;
				body.velocity += gravity * dt;
				body.velocity += body.force * dt + body.impulse;
				body.force = body.impulse = Vector3.zero;
				body.transform.position = before + body.velocity * dt;
				Block(body, own, all, before);
				Rest(body, own, all, before);
				// Overlap is judged by world bounding boxes, not the colliders' shapes as in
				// Unity, so colliders whose boxes meet are told of touching.
				foreach (Collider mine in own)
					foreach (Collider other in all)
						if (other.attachedRigidbody != body && mine.bounds.Intersects(other.bounds))
							now.Add(new KeyValuePair<Collider, Collider>(mine, other));
			}
			foreach (var pair in now) Tell(pair, touching.Contains(pair) ? "Stay" : "Enter");
			foreach (var pair in touching.ToList())
				if (!now.Contains(pair) && !pair.Key.destroyed && !pair.Value.destroyed) Tell(pair, "Exit");
			touching = now;
		}

		// Lifts the body out of the solid colliders under it and takes away the velocity into them.
		// The bounds of the body's solid colliders, where it has any.
		static bool Solid(List<Collider> own, out Bounds b) {
			b = new Bounds();
			var solids = own.Where(c => !c.isTrigger).ToList();
			if (solids.Count == 0) return false;
			b = solids[0].bounds;
			foreach (Collider c in solids) b.Encapsulate(c.bounds);
			return true;
		}

		/// <summary>
		/// Bodies are pushed only upward, from three sample rays along x at the centre z, while
		/// Unity's solver pushes them out in any direction.
		/// </summary>
		static void Rest(Rigidbody body, List<Collider> own, List<Collider> all, Vector3 before) {
			Bounds b;
			if (!Solid(own, out b)) return;
			float rise = Math.Max(b.extents.y, Math.Abs(body.transform.position.y - before.y) + 0.05f);
			float lift = 0f;
			Vector3 normal = Vector3.up;
			foreach (float x in new[] { b.min.x + 0.01f, b.center.x, b.max.x - 0.01f }) {
				var ray = new Ray(new Vector3(x, b.min.y + rise, b.center.z), Vector3.down);
				foreach (Collider c in all) {
					RaycastHit h;
					if (c.isTrigger || c.attachedRigidbody == body || !c.Raycast(ray, out h, rise + 0.001f)) continue;
					if (h.point.y - b.min.y > lift) { lift = h.point.y - b.min.y; normal = h.normal; }
				}
			}
			if (lift <= 0f) return;
			body.transform.position += new Vector3(0, lift, 0);
			float into = Vector3.Dot(body.velocity, normal);
			if (into < 0f) body.velocity -= normal * into;
		}

		// A wall (an upright solid face) across its way, above the depth it sank in this step, stops the body there,
		// touching it.
		static void Block(Rigidbody body, List<Collider> own, List<Collider> all, Vector3 before) {
			// Only motion along x is stopped, so a body moving in z passes through walls here,
			// unlike in Unity.
			float dx = body.transform.position.x - before.x;
			Bounds b;
			if (dx == 0f || !Solid(own, out b)) return;
			var dir = new Vector3(Math.Sign(dx), 0, 0);
			float reach = b.extents.x + Math.Abs(dx), stop = float.PositiveInfinity;
			foreach (float y in new[] { b.min.y + Math.Abs(body.transform.position.y - before.y) + 0.05f, b.center.y, b.max.y - 0.01f }) {
				var ray = new Ray(new Vector3(b.center.x - dx, y, b.center.z), dir);
				foreach (Collider c in all) {
					RaycastHit h;
					if (!c.isTrigger && c.attachedRigidbody != body && c.Raycast(ray, out h, reach) && Math.Abs(h.normal.x) > 0.7f) stop = Math.Min(stop, h.distance);
				}
			}
			if (stop == float.PositiveInfinity) return;
			body.transform.position += dir * (stop - reach + 0.001f);
			body.velocity = new Vector3(0, body.velocity.y, body.velocity.z);
		}

		static void Tell(KeyValuePair<Collider, Collider> pair, string phase) {
			Collider mine = pair.Key, other = pair.Value;
			if (mine.isTrigger || other.isTrigger) {
				Send(other.gameObject, "OnTrigger" + phase, mine);
				Send(mine.gameObject, "OnTrigger" + phase, other);
				if (mine.attachedRigidbody.gameObject != mine.gameObject) Send(mine.attachedRigidbody.gameObject, "OnTrigger" + phase, other);
			} else {
				Rigidbody body = mine.attachedRigidbody;
				Send(other.gameObject, "OnCollision" + phase, new Collision { collider = mine });
				Send(mine.gameObject, "OnCollision" + phase, new Collision { collider = other });
				if (body.gameObject != mine.gameObject) Send(body.gameObject, "OnCollision" + phase, new Collision { collider = other });
			}
		}

		static void Send(GameObject go, string message, object arg) {
			if (!go.destroyed && go.activeSelf) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
