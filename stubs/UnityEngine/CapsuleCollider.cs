// Stand-in for the Unity engine: CapsuleCollider.
namespace UnityEngine
{
	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;

		internal override ColliderShape GetShape()
		{
			Vector3 s = Physics.Abs(transform.lossyScale), c = transform.TransformPoint(center), axis = transform.rotation * Physics.Axis(direction);
			float r = radius * Mathf.Max(s[(direction + 1) % 3], s[(direction + 2) % 3]), half = Mathf.Max(0f, height * s[direction] * 0.5f - r);
			return new ColliderShape { p = c - axis * half, q = c + axis * half, r = r };
		}
	}
}
