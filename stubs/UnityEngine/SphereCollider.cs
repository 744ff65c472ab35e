// Stand-in for the Unity engine: SphereCollider.
namespace UnityEngine
{
	/// <summary>
	/// Gives a sphere whose radius is scaled by the largest absolute world-scale axis, as in Unity.
	/// </summary>
	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		internal override ColliderShape GetShape()
		{
			Vector3 s = Physics.Abs(transform.lossyScale), c = transform.TransformPoint(center);
			return new ColliderShape { p = c, q = c, r = radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z)) };
		}
	}
}
