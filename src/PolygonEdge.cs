using UnityEngine;

/// <summary>
/// A side of a navigation polygon between two corners; used when another polygon shares it.
/// </summary>
public class PolygonEdge
{
	public Transform from;
	public Transform to;
	public NavigationPolygon neighbour;

	public bool used { get { return neighbour != null; } }

	public PolygonEdge(Transform from, Transform to)
	{
		this.from = from;
		this.to = to;
	}
}
