using UnityEngine;

/// <summary>
/// A camera script that looks at a target transform, or at targetPosition when it has none.
/// </summary>
public abstract class TargetedCameraScript : CameraScript {
	public Transform target;
	public Vector3 targetPosition;
}
