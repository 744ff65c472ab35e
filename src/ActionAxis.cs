using UnityEngine;

/// <summary>
/// The level's play axis: the player runs along right and left, forward points into the scene.
/// </summary>
public class ActionAxis : MonoBehaviour {
	public Vector3 forward {
		get {
			return transform.forward;
		}
	}

	public Vector3 right {
		get {
			return transform.right;
		}
	}

	public Vector3 left {
		get {
			return -transform.right;
		}
	}
}
