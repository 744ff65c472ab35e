// Stand-in for the Unity engine: Collision, the argument of OnCollisionEnter/Stay/Exit.
namespace UnityEngine
{
	public class Collision
	{
		internal Collision(Collider self, Collider other)
		{
			collider = other;
			rigidbody = other.attachedRigidbody;
			Rigidbody mine = self.attachedRigidbody;
			relativeVelocity = (mine != null ? mine.velocity : Vector3.zero) - (rigidbody != null ? rigidbody.velocity : Vector3.zero);
			// There is only one contact, at the other shape's point nearest this collider's bounds
			// centre; Unity reports the actual contact points.
			Vector3 c = self.bounds.center, pt = Physics.Closest(other.GetShape(), c);
			Vector3 n = (c - pt).sqrMagnitude > 1e-10f ? (c - pt).normalized : Vector3.up;
			contacts = new ContactPoint[] { new ContactPoint { point = pt, normal = n, thisCollider = self, otherCollider = other } };
		}

		public Vector3 relativeVelocity { get; private set; }
		public Rigidbody rigidbody { get; private set; }
		public Collider collider { get; private set; }
		public Transform transform { get { return collider.transform; } }
		public GameObject gameObject { get { return collider.gameObject; } }
		public ContactPoint[] contacts { get; private set; }
	}
}
