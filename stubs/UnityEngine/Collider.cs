// Stand-in for the Unity engine: Collider, the base of the collider shapes.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public PhysicMaterial sharedMaterial { get; set; }
		public PhysicMaterial material { get { return sharedMaterial; } set { sharedMaterial = value; } }

		// A CharacterController is a body of its own, never part of a parent's compound body.
		public Rigidbody attachedRigidbody
		{
			get {
				if (this is CharacterController) return null;
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null) return body;
				}
				return null;
			}
		}

		public Bounds bounds { get { return Physics.ShapeBounds(GetShape()); } }

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Bounds b = bounds;
			return Vector3.Max(b.min, Vector3.Min(b.max, position));
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			return Cast(ray.origin, ray.direction.normalized, 0f, distance, out hitInfo);
		}

		internal virtual ColliderShape GetShape()
		{
			return new ColliderShape { box = true, p = transform.position, rot = transform.rotation };
		}

		// Ray (radius 0) or sphere sweep along unit d; shapes the cast starts inside are not hit.
		internal bool Cast(Vector3 o, Vector3 d, float radius, float max, out RaycastHit hit)
		{
			hit = new RaycastHit();
			ColliderShape s = GetShape();
			float t;
			Vector3 n, pt;
			if (radius <= 0f) {
				if (!Physics.RayShape(s, o, d, max, out t, out n)) return false;
				pt = o + d * t;
			}
			else if (Physics.Contact(s, o, o, radius, out n, out pt) <= 0f || !Physics.Sweep(s, o, o, radius, d, max, 0f, out t, out n, out pt)) return false;
			hit = new RaycastHit { point = pt, normal = n, distance = t, m_Collider = this };
			return true;
		}
	}
}
