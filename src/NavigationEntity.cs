using UnityEngine;

/// <summary>
/// A navigator on the navigation mesh: keeps its current polygon, takes external pushes and,
/// while isActive, is pushed out of the flockingInfluenceRange of the other flock members.
/// </summary>
public class NavigationEntity : MonoBehaviour, INavigationEntity, IFlockMember
{
	public bool isActive;
	public float flockingInfluenceRange;

	public bool removeFromFlock { get; set; }

	public Vector3 position
	{
		get { return transform.position; }
		set { transform.position = value; }
	}

	public Transform connectedTransform { get { return transform; } }
	public GameObject connectedGameObject { get { return gameObject; } }
	public NavigationPolygon currentPolygon { get; set; }

	void OnEnable()
	{
		NavigationMesh.navigators.Add(this);
	}

	void OnDisable()
	{
		NavigationMesh.navigators.Remove(this);
	}

	public void ApplyExternalForce(Vector3 force)
	{
		position += force;
	}

	protected virtual void Update()
	{
		// Off the mesh, the last polygon is kept.
		NavigationPolygon poly = NavigationMesh.FindPolygonForPoint(position);
		if (poly != null) currentPolygon = poly;

		if (isActive && !removeFromFlock)
		{
			Vector3 push = Vector3.zero;
			foreach (NavigationEntity other in NavigationMesh.navigators)
			{
				if (other != this && !other.removeFromFlock) push += PushFrom(other.position, other.flockingInfluenceRange);
			}
			foreach (SimpleFlockMember member in SimpleFlockMember.members)
			{
				if (member.isActive) push += PushFrom(member.transform.position, member.flockingInfluenceRange);
			}
			position += push * Mathf.Clamp01(Time.deltaTime * 5f);
		}
	}

	/// <summary>
	/// The way out of another member's range, as long as the overlap.
	/// </summary>
	Vector3 PushFrom(Vector3 otherPosition, float range)
	{
		Vector3 offset = Math.FlattenY(position - otherPosition);
		float dist = offset.magnitude;
		if (dist >= range || dist < 0.0001f) return Vector3.zero;
		return offset / dist * (range - dist);
	}
}
