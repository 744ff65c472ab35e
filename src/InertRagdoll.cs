using UnityEngine;

/// <summary>
/// Marks a ragdoll and names its root bone and body.
/// </summary>
public class InertRagdoll : MonoBehaviour {
	public Rigidbody baseBody;
	public Transform baseTransform;
}
