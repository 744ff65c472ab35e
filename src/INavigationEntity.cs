using UnityEngine;

/// <summary>
/// Anything that moves on, or is a target on, the navigation mesh.
/// </summary>
public interface INavigationEntity
{
	Vector3 position { get; set; }
	Transform connectedTransform { get; }
	GameObject connectedGameObject { get; }
	NavigationPolygon currentPolygon { get; set; }
}
