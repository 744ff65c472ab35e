// Stand-in for the Unity engine: Physics (queries, rigidbody steps, trigger and collision messages) and the shape geometry behind them.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	// A collider in world space: a box (centre p, rotation rot, half extents h) or a capsule (segment p-q, radius r).
	internal struct ColliderShape
	{
		public bool box;
		public Vector3 p, q, h;
		public Quaternion rot;
		public float r;
	}

	internal struct ColliderPair : System.IEquatable<ColliderPair>
	{
		public readonly Collider a, b;
		public ColliderPair(Collider a, Collider b) { this.a = a; this.b = b; }
		public bool Equals(ColliderPair o) { return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b) || ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a); }
		public override bool Equals(object o) { return o is ColliderPair && Equals((ColliderPair)o); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b); }
	}

	public class Physics
	{
		public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = -5, AllLayers = -1;
		const float Inf = float.PositiveInfinity, ContactTolerance = 0.02f;
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		static readonly bool[] layerIgnore = new bool[32 * 32];
		static readonly HashSet<ColliderPair> ignored = new HashSet<ColliderPair>(), triggers = new HashSet<ColliderPair>(), touching = new HashSet<ColliderPair>();

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if (ignore) ignored.Add(new ColliderPair(collider1, collider2)); else ignored.Remove(new ColliderPair(collider1, collider2));
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { layerIgnore[layer1 * 32 + layer2] = layerIgnore[layer2 * 32 + layer1] = ignore; }

		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return layerIgnore[layer1 * 32 + layer2]; }

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Inf, int layerMask = DefaultRaycastLayers) { RaycastHit h; return Cast(origin, direction, 0f, distance, layerMask, out h, null); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Inf, int layerMask = DefaultRaycastLayers) { return Cast(origin, direction, 0f, distance, layerMask, out hitInfo, null); }
		public static bool Raycast(Ray ray, float distance = Inf, int layerMask = DefaultRaycastLayers) { RaycastHit h; return Cast(ray.origin, ray.direction, 0f, distance, layerMask, out h, null); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Inf, int layerMask = DefaultRaycastLayers) { return Cast(ray.origin, ray.direction, 0f, distance, layerMask, out hitInfo, null); }

		public static RaycastHit[] RaycastAll(Ray ray, float distance = Inf, int layerMask = DefaultRaycastLayers) { return RaycastAll(ray.origin, ray.direction, distance, layerMask); }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = Inf, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> all = new List<RaycastHit>();
			RaycastHit h;
			Cast(origin, direction, 0f, distance, layerMask, out h, all);
			// Hits come back nearest first here, but Unity's RaycastAll returns them in no set
			// order.
			all.Sort((x, y) => x.distance.CompareTo(y.distance));
			return all.ToArray();
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers) { RaycastHit h; return Linecast(start, end, out h, layerMask); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
		{
			Vector3 d = end - start;
			return Cast(start, d, 0f, d.magnitude, layerMask, out hitInfo, null);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance = Inf, int layerMask = DefaultRaycastLayers) { return Cast(origin, direction, radius, distance, layerMask, out hitInfo, null); }
		public static bool SphereCast(Ray ray, float radius, float distance = Inf, int layerMask = DefaultRaycastLayers) { RaycastHit h; return Cast(ray.origin, ray.direction, radius, distance, layerMask, out h, null); }
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float distance = Inf, int layerMask = DefaultRaycastLayers) { return Cast(ray.origin, ray.direction, radius, distance, layerMask, out hitInfo, null); }

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			ColliderShape s = new ColliderShape { p = position, q = position, r = radius };
			return Live(layerMask).FindAll(c => Overlap(s, c.GetShape(), 0f)).ToArray();
		}

		static bool Cast(Vector3 o, Vector3 dir, float radius, float max, int mask, out RaycastHit best, List<RaycastHit> all)
		{
			best = new RaycastHit();
			float len = dir.magnitude;
			if (len < 1e-6f) return false;
			bool any = false;
			foreach (Collider c in Live(mask)) {
				RaycastHit h;
				if (!c.Cast(o, dir / len, radius, max, out h)) continue;
				if (all != null) all.Add(h);
				if (!any || h.distance < best.distance) best = h;
				any = true;
			}
			return any;
		}

		// Enabled colliders on active objects in the mask, scanned afresh for each query.
		internal static List<Collider> Live(int mask)
		{
			List<Collider> list = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider))) {
				Collider c = (Collider)o;
				if (c != null && c.enabled && c.gameObject.activeInHierarchy && (mask & 1 << c.gameObject.layer) != 0) list.Add(c);
			}
			return list;
		}

		internal static bool Ignored(Collider a, Collider b)
		{
			return layerIgnore[a.gameObject.layer * 32 + b.gameObject.layer] || ignored.Contains(new ColliderPair(a, b));
		}

		internal static void Internal_FixedStep(float step)
		{
			ignored.RemoveWhere(p => p.a == null || p.b == null);
			List<Collider> live = Live(AllLayers);
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody))) {
				Rigidbody b = (Rigidbody)o;
				if (b != null && b.gameObject.activeInHierarchy) bodies.Add(b);
			}
			foreach (Rigidbody b in bodies) b.Integrate(step, live);
			bodies.Sort((x, y) => Depth(x.transform) - Depth(y.transform));
			foreach (Rigidbody b in bodies) b.Apply();

			// Only pairs with a rigidbody or a CharacterController on one side send messages (Unity's rule).
			int n = live.Count;
			ColliderShape[] sh = new ColliderShape[n];
			Bounds[] bd = new Bounds[n];
			Rigidbody[] rb = new Rigidbody[n];
			bool[] mover = new bool[n];
			for (int i = 0; i < n; i++) {
				sh[i] = live[i].GetShape();
				bd[i] = ShapeBounds(sh[i], ContactTolerance);
				rb[i] = live[i].attachedRigidbody;
				mover[i] = rb[i] != null || live[i] is CharacterController;
			}
			HashSet<ColliderPair> trig = new HashSet<ColliderPair>(), coll = new HashSet<ColliderPair>();
			for (int i = 0; i < n; i++)
				for (int j = 0; mover[i] && j < n; j++) {
					if (j == i || mover[j] && j < i || !bd[i].Intersects(bd[j])) continue;
					Collider a = live[i], b = live[j];
					bool trigger = a.isTrigger || b.isTrigger;
					if (rb[i] != null && ReferenceEquals(rb[i], rb[j]) || !trigger && (a is CharacterController || b is CharacterController
						|| (rb[i] == null || rb[i].isKinematic) && (rb[j] == null || rb[j].isKinematic))) continue;
					if (!Ignored(a, b) && Overlap(sh[i], sh[j], trigger ? 0f : ContactTolerance)) (trigger ? trig : coll).Add(new ColliderPair(a, b));
				}
			Dispatch(triggers, trig, "OnTrigger", false);
			Dispatch(touching, coll, "OnCollision", true);
		}

		static int Depth(Transform t)
		{
			int d = 0;
			for (; t.parent != null; t = t.parent) d++;
			return d;
		}

		static void Dispatch(HashSet<ColliderPair> old, HashSet<ColliderPair> now, string prefix, bool collision)
		{
			foreach (ColliderPair p in now) Send(p, prefix + (old.Contains(p) ? "Stay" : "Enter"), collision);
			foreach (ColliderPair p in old)
				if (!now.Contains(p) && Alive(p.a) && Alive(p.b)) Send(p, prefix + "Exit", collision);
			old.Clear();
			old.UnionWith(now);
		}

		static bool Alive(Collider c) { return c != null && c.enabled && c.gameObject.activeInHierarchy; }

		static void Send(ColliderPair p, string message, bool collision)
		{
			Message(p.a, message, collision ? (object)new Collision(p.a, p.b) : p.b);
			Message(p.b, message, collision ? (object)new Collision(p.b, p.a) : p.a);
		}

		// Unity sends these to the collider's object and, when the rigidbody sits on a parent, to that object too.
		static void Message(Collider c, string message, object arg)
		{
			c.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = c.attachedRigidbody;
			if (body != null && body.gameObject != c.gameObject) body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		// ---- geometry ----

		internal static Vector3 Axis(int i) { return i == 0 ? Vector3.right : i == 1 ? Vector3.up : Vector3.forward; }
		internal static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }

		internal static Bounds ShapeBounds(ColliderShape s, float margin = 0f)
		{
			Vector3 e = Vector3.one * (s.r + margin);
			if (s.box)
				for (int i = 0; i < 3; i++) e += Abs(s.rot * Axis(i) * s.h[i]);
			Bounds b = new Bounds(s.p, e * 2f);
			if (!s.box) b.Encapsulate(new Bounds(s.q, e * 2f));
			return b;
		}

		// Point of the solid nearest to x (x itself when inside).
		internal static Vector3 Closest(ColliderShape s, Vector3 x)
		{
			if (s.box) return s.p + s.rot * Vector3.Max(-s.h, Vector3.Min(s.h, Quaternion.Inverse(s.rot) * (x - s.p)));
			Vector3 c = OnSegment(s.p, s.q, x), d = x - c;
			return d.magnitude <= s.r ? x : c + d.normalized * s.r;
		}

		static Vector3 OnSegment(Vector3 a, Vector3 b, Vector3 x)
		{
			Vector3 ab = b - a;
			float l = Vector3.Dot(ab, ab);
			return l < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(x - a, ab) / l);
		}

		static void SegSeg(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2, out Vector3 c1, out Vector3 c2)
		{
			Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
			float a = Vector3.Dot(d1, d1), e = Vector3.Dot(d2, d2), f = Vector3.Dot(d2, r), s = 0f, t = 0f;
			if (a <= 1e-12f) t = e <= 1e-12f ? 0f : Mathf.Clamp01(f / e);
			else {
				float c = Vector3.Dot(d1, r);
				if (e <= 1e-12f) s = Mathf.Clamp01(-c / a);
				else {
					float b = Vector3.Dot(d1, d2), den = a * e - b * b;
					s = den > 1e-12f ? Mathf.Clamp01((b * f - c * e) / den) : 0f;
					t = (b * s + f) / e;
					if (t < 0f) { t = 0f; s = Mathf.Clamp01(-c / a); }
					else if (t > 1f) { t = 1f; s = Mathf.Clamp01((b - c) / a); }
				}
			}
			c1 = p1 + d1 * s;
			c2 = p2 + d2 * t;
		}

		// Signed distance from the capsule (segment a-b, radius r) to the shape; n points from the shape toward the capsule, pt lies on the shape.
		internal static float Contact(ColliderShape s, Vector3 a, Vector3 b, float r, out Vector3 n, out Vector3 pt)
		{
			if (!s.box) {
				Vector3 c1, c2;
				SegSeg(a, b, s.p, s.q, out c1, out c2);
				float m = (c1 - c2).magnitude;
				n = m > 1e-6f ? (c1 - c2) / m : Vector3.up;
				pt = c2 + n * s.r;
				return m - s.r - r;
			}
			float lo = 0f, hi = 1f;
			if ((b - a).sqrMagnitude > 1e-12f)
				for (int i = 0; i < 40; i++) {
					float m1 = lo + (hi - lo) * 0.382f, m2 = lo + (hi - lo) * 0.618f;
					Vector3 x1 = Vector3.Lerp(a, b, m1), x2 = Vector3.Lerp(a, b, m2);
					if ((x1 - Closest(s, x1)).sqrMagnitude <= (x2 - Closest(s, x2)).sqrMagnitude) hi = m2; else lo = m1;
				}
			Vector3 x = Vector3.Lerp(a, b, (lo + hi) * 0.5f);
			pt = Closest(s, x);
			float d = (x - pt).magnitude;
			if (d > 1e-5f) { n = (x - pt) / d; return d - r; }
			// The segment cuts the box: push out through the face needing the least travel.
			Quaternion inv = Quaternion.Inverse(s.rot);
			Vector3 la = inv * (a - s.p), lb = inv * (b - s.p), lx = inv * (x - s.p);
			float best = Inf;
			int k = 1, sign = 1;
			for (int i = 0; i < 3; i++) {
				float up = s.h[i] - Mathf.Min(la[i], lb[i]), down = s.h[i] + Mathf.Max(la[i], lb[i]);
				if (up < best) { best = up; k = i; sign = 1; }
				if (down < best) { best = down; k = i; sign = -1; }
			}
			lx[k] = sign * s.h[k];
			n = s.rot * Axis(k) * sign;
			pt = s.p + s.rot * lx;
			return -best - r;
		}

		internal static bool Overlap(ColliderShape x, ColliderShape y, float tol)
		{
			if (x.box && y.box) return BoxBox(x, y, tol);
			if (x.box) { ColliderShape t = x; x = y; y = t; }
			Vector3 n, pt;
			return Contact(y, x.p, x.q, x.r, out n, out pt) <= tol;
		}

		static bool BoxBox(ColliderShape a, ColliderShape b, float tol)
		{
			Vector3[] axes = new Vector3[15];
			for (int i = 0; i < 3; i++) {
				axes[i] = a.rot * Axis(i);
				axes[i + 3] = b.rot * Axis(i);
			}
			for (int i = 0; i < 3; i++)
				for (int j = 0; j < 3; j++) axes[6 + i * 3 + j] = Vector3.Cross(axes[i], axes[j + 3]);
			foreach (Vector3 ax in axes) {
				if (ax.sqrMagnitude < 1e-8f) continue;
				Vector3 l = ax.normalized;
				if (Mathf.Abs(Vector3.Dot(b.p - a.p, l)) > Extent(a, l) + Extent(b, l) + tol) return false;
			}
			return true;
		}

		static float Extent(ColliderShape s, Vector3 l)
		{
			float e = 0f;
			for (int i = 0; i < 3; i++) e += Mathf.Abs(Vector3.Dot(s.rot * Axis(i), l)) * s.h[i];
			return e;
		}

		// Ray (o + d t, d unit) against the box [min, max]: entry t0 and exit t1.
		static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t0, out float t1)
		{
			t0 = -Inf;
			t1 = Inf;
			for (int i = 0; i < 3; i++) {
				if (Mathf.Abs(d[i]) < 1e-9f) {
					if (o[i] < min[i] || o[i] > max[i]) return false;
					continue;
				}
				float u = (min[i] - o[i]) / d[i], v = (max[i] - o[i]) / d[i];
				t0 = Mathf.Max(t0, Mathf.Min(u, v));
				t1 = Mathf.Min(t1, Mathf.Max(u, v));
			}
			return t0 <= t1 && t1 >= 0f;
		}

		// Exact ray test; a ray starting inside the shape does not hit it (as in Unity).
		internal static bool RayShape(ColliderShape s, Vector3 o, Vector3 d, float max, out float t, out Vector3 n)
		{
			n = Vector3.zero;
			if (s.box) {
				Quaternion inv = Quaternion.Inverse(s.rot);
				Vector3 lo = inv * (o - s.p), ld = inv * d;
				float t1;
				if (!Slab(lo, ld, -s.h, s.h, out t, out t1) || t < 0f || t > max) return false;
				Vector3 lp = lo + ld * t;
				int k = 0;
				for (int i = 1; i < 3; i++)
					if (Mathf.Abs(lp[i]) - s.h[i] > Mathf.Abs(lp[k]) - s.h[k]) k = i;
				n = s.rot * Axis(k) * -Mathf.Sign(ld[k]);
				return true;
			}
			t = Inf;
			if ((o - OnSegment(s.p, s.q, o)).magnitude <= s.r) return false;
			Vector3 ab = s.q - s.p, ao = o - s.p;
			float len2 = Vector3.Dot(ab, ab);
			if (len2 > 1e-12f) {
				Vector3 dd = d - ab * (Vector3.Dot(d, ab) / len2), oo = ao - ab * (Vector3.Dot(ao, ab) / len2);
				float A = Vector3.Dot(dd, dd), B = Vector3.Dot(dd, oo), disc = B * B - A * (Vector3.Dot(oo, oo) - s.r * s.r);
				if (A > 1e-12f && disc >= 0f) {
					float tc = (-B - Mathf.Sqrt(disc)) / A, u = Vector3.Dot(ao + d * tc, ab) / len2;
					if (tc >= 0f && u >= 0f && u <= 1f) t = tc;
				}
			}
			t = Mathf.Min(t, Mathf.Min(RaySphere(o, d, s.p, s.r), RaySphere(o, d, s.q, s.r)));
			if (t > max) return false;
			Vector3 hp = o + d * t;
			n = (hp - OnSegment(s.p, s.q, hp)).normalized;
			return true;
		}

		static float RaySphere(Vector3 o, Vector3 d, Vector3 c, float r)
		{
			Vector3 m = o - c;
			float b = Vector3.Dot(m, d), disc = b * b - Vector3.Dot(m, m) + r * r;
			return disc < 0f || b > 0f ? Inf : -b - Mathf.Sqrt(disc);
		}

		// Sweeps the capsule (a-b, radius r) along unit dir up to max by conservative advancement; stops
		// within skin of the shape. Touching at the start counts only when moving toward the shape.
		internal static bool Sweep(ColliderShape s, Vector3 a, Vector3 b, float r, Vector3 dir, float max, float skin, out float t, out Vector3 n, out Vector3 pt)
		{
			n = pt = Vector3.zero;
			Bounds bb = ShapeBounds(s, r + skin);
			float t1;
			if (!Slab(a, dir, bb.min - (Vector3.Max(a, b) - a), bb.max + (a - Vector3.Min(a, b)), out t, out t1) || t > max) return false;
			float end = Mathf.Min(max, t1);
			t = Mathf.Max(0f, t);
			for (int i = 0; i < 100; i++) {
				Vector3 off = dir * t;
				float d = Contact(s, a + off, b + off, r, out n, out pt);
				if (d <= skin + 1e-4f) return Vector3.Dot(dir, n) < -1e-5f;
				t += d - skin;
				if (t > end) return false;
			}
			return false;
		}

		// A rigidbody's collider as a capsule: a box becomes a rod along its longest axis.
		internal static ColliderShape BodyShape(ColliderShape s)
		{
			if (!s.box) return s;
			// Unity moves the box itself. Here, for example, half extents (1, 0.5, 0.5) pick k = 0
			// and r = 0.5, which gives a capsule from p - 0.5 to p + 0.5 along the box's x axis,
			// so the box's corners are rounded off.
			int k = s.h.x >= s.h.y && s.h.x >= s.h.z ? 0 : s.h.y >= s.h.z ? 1 : 2;
			float r = Mathf.Min(s.h[(k + 1) % 3], s.h[(k + 2) % 3]);
			Vector3 ax = s.rot * Axis(k) * Mathf.Max(0f, s.h[k] - r);
			return new ColliderShape { p = s.p - ax, q = s.p + ax, r = r };
		}
	}
}
