/*
 * Base for components that report ground contact and the tag of the surface underneath.
 */
using UnityEngine;

public abstract class GroundedChecker : MonoBehaviour {
	public abstract bool isGrounded { get; protected set; }
	public virtual bool isGroundedRaw { get { return isGrounded; } }
	public string currentSurfaceTag { get; protected set; }
}
