// Stand-in for the Unity engine: BoxCollider.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override ColliderShape GetShape()
		{
			return new ColliderShape { box = true, p = transform.TransformPoint(center), rot = transform.rotation, h = Physics.Abs(Vector3.Scale(size, transform.lossyScale)) * 0.5f };
		}
	}
}
