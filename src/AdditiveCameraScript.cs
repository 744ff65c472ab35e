/*
 * Base for scripts that add a position offset to the blended camera.
 */
using UnityEngine;

public abstract class AdditiveCameraScript : MonoBehaviour {
	public abstract void GetPositionOffset (ref Vector3 offset, Vector3 fwd, Vector3 up);
}
