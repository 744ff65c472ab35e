// Stand-in for the Unity engine: CharacterController (an upright capsule moved by sweeps that slide along what they hit).
using System.Collections.Generic;

namespace UnityEngine
{
	public class CharacterController : Collider
	{
		const float Skin = 0.01f;
		float fall;

		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public Vector3 center { get; set; }
		public float slopeLimit { get; set; } = 45f;
		public float stepOffset { get; set; } = 0.3f;
		public bool detectCollisions { get; set; } = true;
		public bool isGrounded { get; private set; }
		public CollisionFlags collisionFlags { get; private set; }
		public Vector3 velocity { get; private set; }

		internal override ColliderShape GetShape() { return Capsule(transform.position); }

		ColliderShape Capsule(Vector3 position)
		{
			Vector3 s = transform.lossyScale, c = position + transform.rotation * Vector3.Scale(center, s);
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z)), half = Mathf.Max(0f, height * Mathf.Abs(s.y) * 0.5f - r);
			return new ColliderShape { p = c - Vector3.up * half, q = c + Vector3.up * half, r = r };
		}

		// A contact under the bottom sphere grounds only when walkable; a steeper one (an edge, a steep slope) counts as a side.
		static CollisionFlags Flag(Vector3 point, Vector3 n, ColliderShape me, float cosLimit)
		{
			return point.y < me.p.y - 1e-3f ? (n.y >= cosLimit ? CollisionFlags.Below : CollisionFlags.Sides) : point.y > me.q.y + 1e-3f ? CollisionFlags.Above : CollisionFlags.Sides;
		}

		/// <summary>
		/// This Move sends no OnControllerColliderHit message for the contacts it finds, unlike
		/// Unity, which sends one for each hit during Move.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 start = transform.position, pos = start;
			CollisionFlags flags = CollisionFlags.None;
			List<ColliderShape> shapes = new List<ColliderShape>();
			Bounds reach = Physics.ShapeBounds(Capsule(pos), motion.magnitude + stepOffset + Skin);
			foreach (Collider c in Physics.Live(Physics.AllLayers)) {
				CharacterController other = c as CharacterController;
				if (c.isTrigger || c.transform.IsChildOf(transform) || Physics.Ignored(this, c) || other != null && !other.detectCollisions) continue;
				ColliderShape s = c.GetShape();
				if (Physics.ShapeBounds(s).Intersects(reach)) shapes.Add(s);
			}
			Vector3 n, pt;
			float cosLimit = Mathf.Cos(slopeLimit * Mathf.Deg2Rad);
			foreach (ColliderShape o in shapes) {
				ColliderShape me = Capsule(pos);
				float d = Physics.Contact(o, me.p, me.q, me.r, out n, out pt);
				if (d < 0f) {
					pos -= n * d;
					flags |= Flag(pt, n, me, cosLimit);
				}
			}
			Vector3 rest = motion;
			for (int it = 0; it < 4 && rest.sqrMagnitude > 1e-12f; it++) {
				float len = rest.magnitude, d = Sweep(shapes, pos, rest, out n, out pt);
				pos += rest * (d / len);
				if (n == Vector3.zero) break;
				ColliderShape me = Capsule(pos);
				rest *= 1f - d / len;
				Vector3 flat = new Vector3(rest.x, 0f, rest.z);
				if (n.y < cosLimit && pt.y <= me.p.y - me.r + stepOffset + Skin && flat.sqrMagnitude > 1e-10f && StepUp(shapes, ref pos, flat, cosLimit)) {
					rest = new Vector3(0f, rest.y, 0f);
					continue;
				}
				flags |= Flag(pt, n, me, cosLimit);
				rest -= n * Vector3.Dot(rest, n);
				if (n.y > 0f && n.y < cosLimit && rest.y > 0f && motion.y <= 0f) rest.y = 0f;
			}
			transform.position = pos;
			velocity = Time.deltaTime > 0f ? (pos - start) / Time.deltaTime : Vector3.zero;
			collisionFlags = flags;
			isGrounded = (flags & CollisionFlags.Below) != 0;
			return flags;
		}

		// Distance the capsule at pos travels along motion before it touches something (n is zero when nothing is hit).
		float Sweep(List<ColliderShape> shapes, Vector3 pos, Vector3 motion, out Vector3 n, out Vector3 pt)
		{
			n = pt = Vector3.zero;
			float best = motion.magnitude, t;
			if (best < 1e-6f) return 0f;
			ColliderShape me = Capsule(pos);
			Vector3 tn, tp;
			foreach (ColliderShape o in shapes)
				if (Physics.Sweep(o, me.p, me.q, me.r, motion / motion.magnitude, best, Skin, out t, out tn, out tp)) { best = t; n = tn; pt = tp; }
			return best;
		}

		// Climbs an obstacle lower than stepOffset: up, forward, then down onto walkable ground, or not at all.
		bool StepUp(List<ColliderShape> shapes, ref Vector3 pos, Vector3 flat, float cosLimit)
		{
			Vector3 n, pt, p = pos + Vector3.up * Sweep(shapes, pos, Vector3.up * stepOffset, out n, out pt);
			float rise = p.y - pos.y, f = Sweep(shapes, p, flat, out n, out pt);
			if (f < 1e-4f) return false;
			p += flat.normalized * f;
			p += Vector3.down * Sweep(shapes, p, Vector3.down * (rise + Skin), out n, out pt);
			if (n.y < cosLimit) return false;
			pos = p;
			return true;
		}

		public bool SimpleMove(Vector3 speed)
		{
			fall = isGrounded ? 0f : fall;
			fall += Physics.gravity.y * Time.deltaTime;
			Move(new Vector3(speed.x, fall, speed.z) * Time.deltaTime);
			return isGrounded;
		}
	}
}
