/*
 * Base for path-following movement. MoveTo asks the pathing component for a polygon path and the
 * current line segment toward a target, stores both, and hands control to the subclass's DoMove to
 * travel along currentLine. Position targets go through one waypoint entity, created on first use
 * at the navigator's position. GetSecondBest picks a fallback point on the nearest reachable
 * polygon. The gizmos draw the stored path in blue and the line in red.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class AI_A_Travel_Old : AI_Action
{
	public NavigationEntity navigationEntity;
	public AI_I_Pathing pathing;

	protected NavigationMesh navigationMesh;

	Transform _trans;
	/// <summary>
	/// Gets the cached transform.
	/// </summary>
	protected Transform trans
	{
		get
		{
			if (_trans == null) _trans = transform;
			return _trans;
		}
	}

	IAStarNode targetNode;

	protected INavigationEntity target { get; private set; }
	protected List<IAStarNode> currentPath { get; private set; }
	protected Line currentLine { get; private set; }
	public Vector3 moveDirection { get; protected set; }

	INavigationEntity _waypoint;
	/// <summary>
	/// One shared instance: every MoveTo(Vector3) overwrites its position and polygon, so it never
	/// holds more than the latest position target.
	/// </summary>
	public INavigationEntity waypoint
	{
		get
		{
			if (_waypoint == null)
			{
				_waypoint = AI_Targeting.CreateTarget(navigationEntity.connectedTransform.position);
			}
			return _waypoint;
		}
		private set { _waypoint = value; }
	}

	protected abstract void DoMove();

	public void MoveTo(Vector3 targetPosition)
	{
		waypoint.position = targetPosition;
		waypoint.currentPolygon = NavigationMesh.FindPolygonForPoint(targetPosition);
		MoveTo(waypoint);
	}

	public void MoveTo(INavigationEntity target)
	{
		this.target = target;

		// A path is only computed when both the navigator and the target stand on a polygon;
		// otherwise target is still stored, currentPath and currentLine keep their previous
		// values, and DoMove is skipped.
		if (target != null && navigationEntity.currentPolygon != null && target.currentPolygon != null)
		{
			currentPath = pathing.GetPath(navigationEntity, target);
			currentLine = pathing.GetLine(currentPath, navigationEntity, target);
			// A null line means pathing found no segment to follow, so nothing moves on this call.
			if (currentLine != null)
			{
				moveDirection = currentLine.destination - currentLine.origin;
				DoMove();
			}
		}
	}

	/// <summary>
	/// Returns the point on the edges of the reachable polygon closest to target; with no reachable
	/// polygon, the navigator's own position and a null polygon.
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="closestPoly">The reachable polygon closest to target.</param>
	public Vector3 GetSecondBest(Vector3 target, out NavigationPolygon closestPoly)
	{
		var reachablePolygons = pathing.reachablePolygons;

		closestPoly = null;
		if (reachablePolygons == null)
		{
			Debug.Log("No reachables");
			return navigationEntity.position;
		}

		// find closest reachable poly
		var nearestDist = float.PositiveInfinity; 
		NavigationPolygon nearestPoly = null;
		// Keeps the polygon whose playerPosition has the smallest squared distance to target; with
		// distances 4 and 9 the first wins, and ties keep the earlier one. An empty list leaves
		// nearestPoly null, and the own position is returned.
		foreach (var poly in reachablePolygons)
		{
			var dist = (poly.playerPosition - target).sqrMagnitude;
			if (dist < nearestDist)
			{
				nearestDist = dist;
				nearestPoly = poly;
			}
		}

		closestPoly = nearestPoly;

		// find closest position on edge
		if (nearestPoly == null) return navigationEntity.position;
		return nearestPoly.GetClosestPointOnEdges(target);
	}

	/// <summary>
	/// Recomputes only when the target's polygon differs from the one seen on the previous call;
	/// otherwise returns currentPath, which only MoveTo(INavigationEntity) assigns.
	/// </summary>
	protected List<IAStarNode> GetPath(INavigationEntity travelTarget)
	{
		var previousTargetNode = targetNode;
		targetNode = travelTarget.currentPolygon;
		if (targetNode != previousTargetNode)
		{
			return pathing.GetPath(navigationEntity, travelTarget);
		}
		return currentPath;
	}

	void OnDrawGizmosSelected()
	{
		if (currentPath != null)
		{
			Gizmos.color = Color.blue;
			for (int i = 0; i < currentPath.Count - 1; i++)
			{
				// The casts expect every path node to be a NavigationPolygon; the loop draws
				// Count-1 segments between consecutive polygons.
				var poly = (NavigationPolygon)currentPath[i];
				var nextPoly = (NavigationPolygon)currentPath[i + 1];
				Gizmos.DrawLine(poly.playerPosition, nextPoly.playerPosition);
			}
		}

		if (currentLine != null)
		{
			Gizmos.color = Color.red;
			Gizmos.DrawLine(currentLine.origin, currentLine.destination);
		}

		Gizmos.color = Color.cyan;
		GizmosUtils.DrawArrowXZ(trans.position, trans.forward);
	}
}
