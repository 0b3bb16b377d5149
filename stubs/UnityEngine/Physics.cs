// Stand-in for the Unity engine's Physics: ray, line, capsule and sphere queries, and the fixed step that moves bodies and sends trigger and collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Answers ray, line, capsule and sphere queries by scanning every live collider on an active
	/// object whose layer is in the mask, testing each as a sphere or, when not a sphere, an
	/// oriented box given by its half sizes. Install registers Simulate on Engine.PhysicsStep. Each
	/// step first moves every non-kinematic Rigidbody by its velocity, pushes, gravity, drag and
	/// spin. It then builds an Entry for each live collider, holding its bounding box, which is
	/// widened along its path when it moved farther than its own size. From these it finds touching
	/// pairs that have a Rigidbody on at least one side. The contacts dictionary keeps pairs across
	/// steps, so an enter message is sent once when a pair starts and a trigger exit once when it
	/// ends. lastCenters keeps each collider's center for the next step's sweep.
	/// </summary>
	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		// The project's layer collision matrix: pairs of layers whose colliders never touch in the step.
		static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
		public static void IgnoreLayerCollision (int layer1, int layer2, bool ignore = true) {
			var key = layer1 < layer2 ? (layer1, layer2) : (layer2, layer1);
			if (ignore) ignoredLayers.Add(key); else ignoredLayers.Remove(key);
		}
		public static bool GetIgnoreLayerCollision (int layer1, int layer2) {
			return ignoredLayers.Contains(layer1 < layer2 ? (layer1, layer2) : (layer2, layer1));
		}

		/// <summary>Hooks the physics step into Engine.PhysicsStep; done by every new Rigidbody and Collider, safe to repeat.</summary>
		public static void Install () {
			Engine.PhysicsStep -= Simulate;
			Engine.PhysicsStep += Simulate;
		}

		// ---- queries ----

		/// <summary>Every live collider whose layer is in the mask.</summary>
		static List<Collider> Colliders (int layerMask) {
			List<Collider> res = new List<Collider>();
			foreach (GameObject go in Engine.SceneObjects()) {
				if ((layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (c is Collider col && col.Live) res.Add(col);
			}
			return res;
		}

		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) {
			return Cast(origin, origin, 0f, direction, out hitInfo, maxDistance, layerMask);
		}
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) {
			return Cast(ray.origin, ray.origin, 0f, ray.direction, out hitInfo, maxDistance, layerMask);
		}
		public static bool Linecast (Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers) {
			return Cast(start, start, 0f, end - start, out hitInfo, (end - start).magnitude, layerMask);
		}
		/// <summary>Sweeps the capsule from point1 to point2 (ends rounded by radius) along direction.</summary>
		public static bool CapsuleCast (Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) {
			return Cast(point1, point2, radius, direction, out hitInfo, maxDistance, layerMask);
		}

		public static Collider[] OverlapSphere (Vector3 position, float radius, int layerMask = AllLayers) {
			List<Collider> res = new List<Collider>();
			foreach (Collider c in Colliders(layerMask))
				if (SphereOverlaps(c.GetShape(), position, radius)) res.Add(c);
			return res.ToArray();
		}

		/// <summary>
		/// The nearest hit of spheres of the radius centred along p1..p2, swept along direction.
		/// As in Unity, a collider the ray starts inside (or the capsule already touches) is not hit.
		/// </summary>
		static bool Cast (Vector3 p1, Vector3 p2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit();
			if (direction.sqrMagnitude < 1e-12f || maxDistance < 0f) return false;
			Vector3 d = direction.normalized;
			float len = (p2 - p1).magnitude;
			int steps = len <= 0f ? 0 : radius > 0f ? Mathf.Clamp(Mathf.CeilToInt(len / radius), 1, 32) : 32;
			float best = float.PositiveInfinity;
			foreach (Collider c in Colliders(layerMask)) {
				Shape s = c.GetShape();
				float cBest = float.PositiveInfinity;
				Vector3 cNormal = Vector3.zero, cPoint = Vector3.zero;
				bool touching = false;
				for (int i = 0; i <= steps && !touching; i++) {
					Vector3 o = steps == 0 ? p1 : Vector3.Lerp(p1, p2, (float)i / steps);
					if (RayShape(s, o, d, maxDistance, radius, out float t, out Vector3 n, out bool inside) && t < cBest) {
						cBest = t; cNormal = n; cPoint = o + d * t - n * radius;
					}
					touching = inside;
				}
				if (touching || cBest >= best) continue;
				best = cBest;
				hitInfo = new RaycastHit(cPoint, cNormal, cBest, c);
			}
			return hitInfo.collider != null;
		}

		// ---- shapes ----

		internal static Vector3 Extents (Shape s) {
			if (s.isSphere) return new Vector3(s.radius, s.radius, s.radius);
			Vector3 ax = s.rotation * Vector3.right, ay = s.rotation * Vector3.up, az = s.rotation * Vector3.forward;
			Vector3 e = Vector3.zero;
			for (int k = 0; k < 3; k++)
				e[k] = Mathf.Abs(ax[k]) * s.half.x + Mathf.Abs(ay[k]) * s.half.y + Mathf.Abs(az[k]) * s.half.z;
			return e;
		}

		static Vector3 ClosestPoint (Shape s, Vector3 p) {
			if (s.isSphere) {
				Vector3 m = p - s.center;
				return m.sqrMagnitude <= s.radius * s.radius ? p : s.center + m.normalized * s.radius;
			}
			Vector3 l = Quaternion.Inverse(s.rotation) * (p - s.center);
			for (int k = 0; k < 3; k++) l[k] = Mathf.Clamp(l[k], -s.half[k], s.half[k]);
			return s.center + s.rotation * l;
		}

		static bool SphereOverlaps (Shape s, Vector3 c, float r) {
			return (ClosestPoint(s, c) - c).sqrMagnitude <= r * r;
		}

		static bool Overlaps (Shape a, Shape b) {
			if (a.isSphere) return SphereOverlaps(b, a.center, a.radius);
			if (b.isSphere) return SphereOverlaps(a, b.center, b.radius);
			// Oriented boxes: separating axis test over the 15 candidate axes.
			Vector3[] ua = { a.rotation * Vector3.right, a.rotation * Vector3.up, a.rotation * Vector3.forward };
			Vector3[] ub = { b.rotation * Vector3.right, b.rotation * Vector3.up, b.rotation * Vector3.forward };
			float[,] r = new float[3, 3], ar = new float[3, 3];
			for (int i = 0; i < 3; i++)
				for (int j = 0; j < 3; j++) { r[i, j] = Vector3.Dot(ua[i], ub[j]); ar[i, j] = Mathf.Abs(r[i, j]) + 1e-6f; }
			Vector3 d = b.center - a.center;
			Vector3 t = new Vector3(Vector3.Dot(d, ua[0]), Vector3.Dot(d, ua[1]), Vector3.Dot(d, ua[2]));
			Vector3 ea = a.half, eb = b.half;
			for (int i = 0; i < 3; i++)
				if (Mathf.Abs(t[i]) > ea[i] + eb[0] * ar[i, 0] + eb[1] * ar[i, 1] + eb[2] * ar[i, 2]) return false;
			for (int j = 0; j < 3; j++)
				if (Mathf.Abs(t[0] * r[0, j] + t[1] * r[1, j] + t[2] * r[2, j]) > ea[0] * ar[0, j] + ea[1] * ar[1, j] + ea[2] * ar[2, j] + eb[j]) return false;
			for (int i = 0; i < 3; i++) {
				int i1 = (i + 1) % 3, i2 = (i + 2) % 3;
				for (int j = 0; j < 3; j++) {
					int j1 = (j + 1) % 3, j2 = (j + 2) % 3;
					float ra = ea[i1] * ar[i2, j] + ea[i2] * ar[i1, j];
					float rb = eb[j1] * ar[i, j2] + eb[j2] * ar[i, j1];
					if (Mathf.Abs(t[i2] * r[i1, j] - t[i1] * r[i2, j]) > ra + rb) return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Ray (unit direction) against the shape grown by inflate: the entry distance and outward normal.
		/// A ray starting inside sets inside and does not hit.
		/// </summary>
		static bool RayShape (Shape s, Vector3 o, Vector3 d, float maxDist, float inflate, out float t, out Vector3 n, out bool inside) {
			t = 0f; n = Vector3.zero; inside = false;
			if (s.isSphere) {
				float rad = s.radius + inflate;
				Vector3 m = o - s.center;
				float c = Vector3.Dot(m, m) - rad * rad;
				if (c <= 0f) { inside = true; return false; }
				float b = Vector3.Dot(m, d);
				float disc = b * b - c;
				if (b > 0f || disc < 0f) return false;
				t = -b - Mathf.Sqrt(disc);
				if (t > maxDist) return false;
				n = (m + d * t).normalized;
				return true;
			}
			Quaternion inv = Quaternion.Inverse(s.rotation);
			Vector3 lo = inv * (o - s.center), ld = inv * d;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = -1;
			inside = true;
			for (int k = 0; k < 3; k++) {
				float h = s.half[k] + inflate;
				if (Mathf.Abs(lo[k]) > h) inside = false;
				if (Mathf.Abs(ld[k]) < 1e-9f) {
					if (Mathf.Abs(lo[k]) > h) far = float.NegativeInfinity;
					continue;
				}
				float t1 = (-h - lo[k]) / ld[k], t2 = (h - lo[k]) / ld[k];
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
				if (t1 > near) { near = t1; axis = k; }
				if (t2 < far) far = t2;
			}
			if (inside) return false;
			if (axis < 0 || near > far || near < 0f || near > maxDist) return false;
			t = near;
			Vector3 ln = Vector3.zero;
			ln[axis] = ld[axis] > 0f ? -1f : 1f;
			n = s.rotation * ln;
			return true;
		}

		// ---- the step ----

		class Entry
		{
			internal Collider col;
			internal Rigidbody body;
			internal Shape shape;
			internal Vector3 min, max;
			internal bool swept;
			internal Vector3 from;
			internal float sweepRadius;
			internal int bodyIndex = -1;
		}

		class Contact
		{
			internal Collider a, b;
			internal bool trigger;
		}

		static readonly Dictionary<(int, int), Contact> contacts = new Dictionary<(int, int), Contact>();
		static Dictionary<Collider, Vector3> lastCenters = new Dictionary<Collider, Vector3>();
		static readonly Dictionary<Rigidbody, Vector3> moved = new Dictionary<Rigidbody, Vector3>();

		/// <summary>One physics step: moves the bodies, then sends the enter and exit messages of touching pairs.</summary>
		static void Simulate () {
			float dt = Time.fixedDeltaTime;
			List<Entry> all = new List<Entry>();
			moved.Clear();
			// Unlike Unity, bodies are only moved and never pushed apart or bounced: touching
			// pairs produce messages but no collision response, so a falling body passes through
			// the floor.
			foreach (GameObject go in Engine.SceneObjects()) {
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
					if (c is Rigidbody rb && !rb.destroyed && !rb.isKinematic) moved[rb] = Move(rb, dt);
					else if (c is Rigidbody kb) { kb.pendingVelocity = Vector3.zero; kb.pendingSpin = Vector3.zero; }
			}
			foreach (GameObject go in Engine.SceneObjects()) {
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (c is Collider col && col.Live) all.Add(NewEntry(col));
			}
			HashSet<Collider> stepping = new HashSet<Collider>();
			foreach (Entry e in all) stepping.Add(e.col);

			// Pairs touching now; each pair needs a Rigidbody on at least one side, as in Unity.
			List<Entry> bodies = all.FindAll(e => e.body != null);
			for (int i = 0; i < bodies.Count; i++) bodies[i].bodyIndex = i;
			Dictionary<(int, int), Contact> now = new Dictionary<(int, int), Contact>();
			List<(int, int)> order = new List<(int, int)>();
			for (int i = 0; i < bodies.Count; i++) {
				Entry a = bodies[i];
				foreach (Entry b in all) {
					if (b == a || (b.body != null && (b.body == a.body || b.bodyIndex < i))) continue;
					bool trigger = a.col.isTrigger || b.col.isTrigger;
					if (!trigger && a.body.isKinematic && (b.body == null || b.body.isKinematic)) continue;
					if (GetIgnoreLayerCollision(a.col.gameObject.layer, b.col.gameObject.layer)) continue;
					if (!Touching(a, b)) continue;
					var key = Key(a.col, b.col);
					if (now.ContainsKey(key)) continue;
					now[key] = contacts.TryGetValue(key, out Contact old) ? old : new Contact { a = a.col, b = b.col, trigger = trigger };
					order.Add(key);
				}
			}

			// Unlike Unity, which also sends OnCollisionExit and the Stay messages, this step
			// sends no Stay message for a pair that keeps touching, and a non-trigger pair that
			// ends is dropped without OnCollisionExit.
			foreach (var pair in new List<KeyValuePair<(int, int), Contact>>(contacts)) {
				if (now.ContainsKey(pair.Key)) continue;
				contacts.Remove(pair.Key);
				Contact c = pair.Value;
				// A destroyed or deactivated collider's pairs end without a message.
				if (!c.trigger || !stepping.Contains(c.a) || !stepping.Contains(c.b) || !c.a.Live || !c.b.Live) continue;
				Send(c.a, "OnTriggerExit", c.b);
				Send(c.b, "OnTriggerExit", c.a);
			}
			foreach (var key in order) {
				Contact c = now[key];
				if (contacts.ContainsKey(key)) continue;
				if (!c.a.Live || !c.b.Live) continue;
				contacts[key] = c;
				if (c.trigger) {
					Send(c.a, "OnTriggerEnter", c.b);
					if (c.b.Live) Send(c.b, "OnTriggerEnter", c.a);
				} else {
					Collision ca = MakeCollision(c.a, c.b), cb = MakeCollision(c.b, c.a);
					Send(c.a, "OnCollisionEnter", ca);
					if (c.b.Live) Send(c.b, "OnCollisionEnter", cb);
				}
			}
			// Where the colliders are after the messages, so a script's teleport or deactivation is not swept next step.
			lastCenters = new Dictionary<Collider, Vector3>();
			foreach (Collider col in stepping) if (col.Live) lastCenters[col] = col.GetShape().center;
		}

		static (int, int) Key (Collider a, Collider b) {
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? (x, y) : (y, x);
		}

		/// <summary>Velocity with pushes, gravity and drag, then position and rotation, for a non-kinematic body; returns how far it moved.</summary>
		static Vector3 Move (Rigidbody rb, float dt) {
			Vector3 v = rb.velocity + rb.pendingVelocity;
			if (rb.useGravity) v += gravity * dt;
			v *= 1f / (1f + rb.drag * dt);
			Vector3 w = (rb.angularVelocity + rb.pendingSpin) * (1f / (1f + rb.angularDrag * dt));
			if (rb.freezeRotation) w = Vector3.zero;
			rb.pendingVelocity = Vector3.zero;
			rb.pendingSpin = Vector3.zero;
			rb.velocity = v;
			rb.angularVelocity = w;
			Transform tr = rb.transform;
			if (v.sqrMagnitude > 0f) tr.position += v * dt;
			float angle = w.magnitude * dt * Mathf.Rad2Deg;
			if (angle > 0f) tr.rotation = Quaternion.AngleAxis(angle, w.normalized) * tr.rotation;
			return v * dt;
		}

		static Entry NewEntry (Collider col) {
			Entry e = new Entry { col = col, body = col.attachedRigidbody, shape = col.GetShape() };
			Vector3 ext = Extents(e.shape);
			e.min = e.shape.center - ext;
			e.max = e.shape.center + ext;
			Shape s = e.shape;
			e.sweepRadius = s.isSphere ? s.radius : Mathf.Min(s.half.x, s.half.y, s.half.z);
			// A collider that moved farther than its own size since the last step is swept along the way:
			// a moving body only over its own motion (so a teleport is not swept), anything else from where it was.
			bool known = lastCenters.TryGetValue(col, out Vector3 from);
			if (e.body != null && !e.body.isKinematic) {
				known = moved.TryGetValue(e.body, out Vector3 delta);
				from = s.center - delta;
			}
			if (known && (s.center - from).magnitude > Mathf.Max(e.sweepRadius, 1e-4f)) {
				e.swept = true;
				e.from = from;
				for (int k = 0; k < 3; k++) {
					e.min[k] = Mathf.Min(e.min[k], from[k] - e.sweepRadius);
					e.max[k] = Mathf.Max(e.max[k], from[k] + e.sweepRadius);
				}
			}
			return e;
		}

		static bool Touching (Entry a, Entry b) {
			for (int k = 0; k < 3; k++)
				if (a.max[k] < b.min[k] || b.max[k] < a.min[k]) return false;
			return Overlaps(a.shape, b.shape) || Sweeps(a, b.shape) || Sweeps(b, a.shape);
		}

		static bool Sweeps (Entry e, Shape target) {
			if (!e.swept) return false;
			Vector3 path = e.shape.center - e.from;
			float len = path.magnitude;
			return RayShape(target, e.from, path / len, len, e.sweepRadius, out float t, out Vector3 n, out bool inside) || inside;
		}

		static Collision MakeCollision (Collider self, Collider other) {
			Shape me = self.GetShape(), it = other.GetShape();
			Vector3 point = ClosestPoint(it, me.center);
			Vector3 normal = me.center - point;
			if (normal.sqrMagnitude < 1e-10f) normal = me.center - it.center;
			normal = normal.sqrMagnitude < 1e-10f ? Vector3.up : normal.normalized;
			Rigidbody rs = self.attachedRigidbody, ro = other.attachedRigidbody;
			Vector3 rel = (ro != null ? ro.velocity : Vector3.zero) - (rs != null ? rs.velocity : Vector3.zero);
			return new Collision(other, new[] { new ContactPoint(point, normal, self, other) }, rel);
		}

		/// <summary>Sends to the collider's object and, when it differs, to its Rigidbody's object.</summary>
		static void Send (Collider self, string method, object arg) {
			GameObject go = self.gameObject;
			Rigidbody rb = self.attachedRigidbody;
			if (go.Live) Messages.Send(go, method, arg);
			if (rb != null && rb.gameObject != go && rb.gameObject.Live) Messages.Send(rb.gameObject, method, arg);
		}
	}
}
