using UnityEngine;

/// <summary>
/// Keeps this object on the pose of a target transform until told to stop.
/// </summary>
public class Follower : MonoBehaviour {
	Transform target;

	public void Follow(Transform t) {
		target = t;
		CopyPose();
	}

	public void StopFollowing() {
		target = null;
	}

	protected void CopyPose() {
		if (target != null) {
			transform.position = target.position;
			transform.rotation = target.rotation;
		}
	}

	protected virtual void Update() {
		CopyPose();
	}
}
