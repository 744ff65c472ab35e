using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Finds paths over the navigation polygons by A*, skipping polygons blocked for navigationLayers,
/// and the straight line to follow next.
/// </summary>
public class AI_I_Pathing : AI_Info
{
	public int navigationLayers = 1;

	/// <summary>
	/// The polygons the last search reached; all that can be reached when it found no path.
	/// </summary>
	public List<NavigationPolygon> reachablePolygons { get; private set; }

	/// <summary>
	/// The polygons from the navigator's to the target's, or null when the target cannot be reached.
	/// </summary>
	public List<IAStarNode> GetPath(INavigationEntity from, INavigationEntity to)
	{
		NavigationPolygon start = from.currentPolygon;
		NavigationPolygon goal = to.currentPolygon;
		var cost = new Dictionary<NavigationPolygon, float>();
		var cameFrom = new Dictionary<NavigationPolygon, NavigationPolygon>();
		var open = new List<NavigationPolygon>();
		reachablePolygons = new List<NavigationPolygon>();
		cost[start] = 0f;
		open.Add(start);

		while (open.Count > 0)
		{
			NavigationPolygon current = open[0];
			foreach (NavigationPolygon poly in open)
			{
				if (cost[poly] + Estimate(poly, goal) < cost[current] + Estimate(current, goal)) current = poly;
			}
			open.Remove(current);
			reachablePolygons.Add(current);

			if (current == goal)
			{
				var path = new List<IAStarNode>();
				for (NavigationPolygon p = goal; p != start; p = cameFrom[p]) path.Insert(0, p);
				path.Insert(0, start);
				return path;
			}

			foreach (PolygonEdge edge in current.privateEdges)
			{
				NavigationPolygon next = edge.neighbour;
				if (next == null || (next.blockLayers & navigationLayers) != 0 || reachablePolygons.Contains(next)) continue;
				float c = cost[current] + Estimate(current, next);
				if (!cost.ContainsKey(next) || c < cost[next])
				{
					cost[next] = c;
					cameFrom[next] = current;
					if (!open.Contains(next)) open.Add(next);
				}
			}
		}
		return null;
	}

	static float Estimate(NavigationPolygon a, NavigationPolygon b)
	{
		return Vector3.Distance(a.playerPosition, b.playerPosition);
	}

	/// <summary>
	/// Straight to the target inside one polygon; otherwise to a point just past the edge into the
	/// next polygon: where the straight way crosses it, or its point nearest the target.
	/// </summary>
	public Line GetLine(List<IAStarNode> path, INavigationEntity from, INavigationEntity to)
	{
		if (path == null) return null;
		if (path.Count < 2) return new Line(from.position, to.position);

		var current = (NavigationPolygon)path[0];
		var next = (NavigationPolygon)path[1];
		foreach (PolygonEdge edge in current.privateEdges)
		{
			if (edge.neighbour == next)
			{
				Vector3 point = CrossingPoint(edge.from.position, edge.to.position, from.position, to.position);
				return new Line(from.position, point + Math.FlattenY(next.playerPosition - point).normalized * 0.2f);
			}
		}
		return null;
	}

	static Vector3 CrossingPoint(Vector3 a, Vector3 b, Vector3 from, Vector3 to)
	{
		Vector3 e = b - a;
		Vector3 d = to - from;
		Vector3 w = a - from;
		float den = d.x * e.z - d.z * e.x;
		if (den != 0f)
		{
			float t = (w.x * d.z - w.z * d.x) / den;
			float s = (w.x * e.z - w.z * e.x) / den;
			if (t >= 0f && t <= 1f && s >= 0f && s <= 1f) return a + e * t;
		}
		float time;
		return Line.ClosestPointOnLineSegment(to, a, b, out time);
	}
}
