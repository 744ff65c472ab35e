using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A polygon of the navigation mesh, its corners given in order as transforms. Polygons sharing
/// two corner positions are neighbours. A polygon whose blockLayers meet a pathing's layers is
/// closed to it.
/// </summary>
public class NavigationPolygon : MonoBehaviour, IAStarNode
{
	public Transform[] vertices = new Transform[0];
	public int blockLayers;

	List<PolygonEdge> _privateEdges;
	public List<PolygonEdge> privateEdges
	{
		get
		{
			if (_privateEdges == null)
			{
				_privateEdges = new List<PolygonEdge>();
				for (int i = 0; i < vertices.Length; i++)
				{
					_privateEdges.Add(new PolygonEdge(vertices[i], vertices[(i + 1) % vertices.Length]));
				}
			}
			return _privateEdges;
		}
	}

	/// <summary>
	/// The middle of the polygon, where a navigator passing through stands.
	/// </summary>
	public Vector3 playerPosition
	{
		get
		{
			Vector3 sum = Vector3.zero;
			foreach (Transform v in vertices) sum += v.position;
			return sum / vertices.Length;
		}
	}

	public PolygonEdge GetEdge(int index)
	{
		return privateEdges[index];
	}

	public void LinkTo(NavigationPolygon other)
	{
		foreach (PolygonEdge edge in privateEdges)
		{
			foreach (PolygonEdge otherEdge in other.privateEdges)
			{
				if (Same(edge.from, otherEdge.to) && Same(edge.to, otherEdge.from) || Same(edge.from, otherEdge.from) && Same(edge.to, otherEdge.to))
				{
					edge.neighbour = other;
				}
			}
		}
	}

	static bool Same(Transform a, Transform b)
	{
		return (a.position - b.position).sqrMagnitude < 0.0001f;
	}

	/// <summary>
	/// Whether the point lies inside the polygon seen from above.
	/// </summary>
	public bool Contains(Vector3 p)
	{
		bool inside = false;
		for (int i = 0, j = vertices.Length - 1; i < vertices.Length; j = i++)
		{
			Vector3 a = vertices[i].position;
			Vector3 b = vertices[j].position;
			if ((a.z > p.z) != (b.z > p.z) && p.x < (b.x - a.x) * (p.z - a.z) / (b.z - a.z) + a.x)
			{
				inside = !inside;
			}
		}
		return inside;
	}

	public Vector3 GetClosestPointOnEdges(Vector3 p)
	{
		Vector3 closest = playerPosition;
		float closestDist = float.PositiveInfinity;
		float time;
		foreach (PolygonEdge edge in privateEdges)
		{
			Vector3 point = Line.ClosestPointOnLineSegment(p, edge.from.position, edge.to.position, out time);
			float dist = (point - p).sqrMagnitude;
			if (dist < closestDist)
			{
				closestDist = dist;
				closest = point;
			}
		}
		return closest;
	}
}
