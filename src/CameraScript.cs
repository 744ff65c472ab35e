using UnityEngine;

/// <summary>
/// A camera shot that CameraLayer blends: it gives a pose each frame while it is moving.
/// </summary>
public abstract class CameraScript : MonoBehaviour {
	public float duration;

	public void StartMoving() {
		OnStartMoving();
	}

	public void StopMoving() {
		OnStopMoving();
	}

	public virtual void OnStartMoving() {
	}

	public virtual void OnStopMoving() {
	}

	public abstract void GetPositionAndLookVector(ref Vector3 pos, ref Vector3 fwd, ref Vector3 up);

	/// <summary>
	/// By default the field of view is left as it is.
	/// </summary>
	public virtual void GetFieldOfView(ref float fov) {
	}
}
