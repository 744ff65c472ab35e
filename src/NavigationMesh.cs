using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The navigation mesh made of the NavigationPolygons below this object, and the registry of all
/// navigators.
/// </summary>
public class NavigationMesh : MonoBehaviour
{
	static List<NavigationMesh> meshes = new List<NavigationMesh>();
	public static List<NavigationEntity> navigators = new List<NavigationEntity>();

	NavigationPolygon[] polygons;

	void Awake()
	{
		polygons = GetComponentsInChildren<NavigationPolygon>();
		foreach (NavigationPolygon poly in polygons)
		{
			foreach (NavigationPolygon other in polygons)
			{
				if (poly != other) poly.LinkTo(other);
			}
		}
		meshes.Add(this);
	}

	void OnDestroy()
	{
		meshes.Remove(this);
	}

	/// <summary>
	/// The polygon under the point; of stacked ones, the one nearest in height. Null off the mesh.
	/// </summary>
	public static NavigationPolygon FindPolygonForPoint(Vector3 p)
	{
		NavigationPolygon found = null;
		foreach (NavigationMesh mesh in meshes)
		{
			foreach (NavigationPolygon poly in mesh.polygons)
			{
				if (poly.Contains(p) && (found == null || Mathf.Abs(poly.playerPosition.y - p.y) < Mathf.Abs(found.playerPosition.y - p.y)))
				{
					found = poly;
				}
			}
		}
		return found;
	}

	public static List<INavigationEntity> GetAllNavigators()
	{
		return new List<INavigationEntity>(navigators);
	}
}
