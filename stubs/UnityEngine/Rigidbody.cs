// Stand-in for the Unity engine: Rigidbody (velocity from forces and gravity, drag, resting on colliders).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		Vector3 accel, kick, angAccel, angKick, nextPos;
		Quaternion nextRot;

		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public bool freezeRotation { get; set; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		/// <summary>
		/// The centre of mass is always the transform position in this stub, unlike Unity, which
		/// adds the body's centerOfMass offset.
		/// </summary>
		public Vector3 worldCenterOfMass { get { return transform.position; } }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { Add(ref accel, ref kick, force, mode); }
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { Add(ref angAccel, ref angKick, torque, mode); }

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
		}

		// The force falls off linearly to zero at the radius; upwardsModifier lowers the centre used for the direction.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			float dist = (worldCenterOfMass - explosionPosition).magnitude;
			if (explosionRadius > 0f && dist > explosionRadius) return;
			float f = explosionRadius > 0f ? explosionForce * (1f - dist / explosionRadius) : explosionForce;
			AddForce((worldCenterOfMass - explosionPosition + Vector3.up * upwardsModifier).normalized * f, mode);
		}

		void Add(ref Vector3 perSecond, ref Vector3 once, Vector3 v, ForceMode mode)
		{
			if (mode == ForceMode.Force || mode == ForceMode.Impulse) v /= mass;
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration) perSecond += v; else once += v;
		}

		// Computes this step's pose from the pose before the step; Apply sets it (parents first).
		internal void Integrate(float dt, List<Collider> live)
		{
			Vector3 a = accel, k = kick, aa = angAccel, ak = angKick;
			accel = kick = angAccel = angKick = Vector3.zero;
			nextPos = transform.position;
			nextRot = transform.rotation;
			if (isKinematic) return;
			velocity = (velocity + (useGravity ? Physics.gravity : Vector3.zero) * dt + a * dt + k) * Mathf.Clamp01(1f - drag * dt);
			// Angular speed has no limit here, unlike Unity, which caps it at maxAngularVelocity.
			if (!freezeRotation) angularVelocity = (angularVelocity + aa * dt + ak) * Mathf.Clamp01(1f - angularDrag * dt);
			if (angularVelocity.sqrMagnitude > 1e-12f && !freezeRotation)
				nextRot = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity.normalized) * nextRot;
			Vector3 motion = velocity * dt, off = Vector3.zero;
			Collider own = GetComponent<Collider>();
			if (own == null || !own.enabled || own.isTrigger) { nextPos += motion; return; }
			ColliderShape me = Physics.BodyShape(own.GetShape());
			Bounds reach = Physics.ShapeBounds(me, motion.magnitude + 0.02f);
			List<ColliderShape> shapes = new List<ColliderShape>();
			foreach (Collider c in live) {
				Rigidbody other = c.attachedRigidbody;
				// Colliders on non-kinematic bodies are skipped, so two dynamic bodies pass
				// through each other in this stub, unlike Unity, where they collide.
				if (c.isTrigger || c == own || other != null && !other.isKinematic || Physics.Ignored(own, c)) continue;
				ColliderShape s = c.GetShape();
				if (Physics.ShapeBounds(s).Intersects(reach)) shapes.Add(s);
			}
			float mu = own.sharedMaterial != null ? own.sharedMaterial.dynamicFriction : 0.6f;
			for (int it = 0; it < 2 && motion.sqrMagnitude > 1e-12f; it++) {
				float len = motion.magnitude, best = len, t;
				Vector3 dir = motion / len, bn = Vector3.zero, n, pt;
				bool hit = false;
				foreach (ColliderShape s in shapes)
					if (Physics.Sweep(s, me.p + off, me.q + off, me.r, dir, best, 0.01f, out t, out n, out pt)) { best = t; bn = n; hit = true; }
				off += dir * best;
				if (!hit) break;
				// Only the velocity into the surface is removed. Bounciness from the physic
				// material is ignored, unlike Unity.
				velocity -= bn * Mathf.Min(0f, Vector3.Dot(velocity, bn));
				if (bn.y > 0.7f) {
					Vector3 slide = velocity - bn * Vector3.Dot(velocity, bn);
					float m = slide.magnitude, drop = mu * Physics.gravity.magnitude * dt;
					velocity -= m > drop ? slide * (drop / m) : slide;
				}
				motion = dir * (len - best);
				motion -= bn * Vector3.Dot(motion, bn);
			}
			nextPos += off;
		}

		internal void Apply()
		{
			if (isKinematic) return;
			transform.position = nextPos;
			transform.rotation = nextRot;
		}
	}
}
