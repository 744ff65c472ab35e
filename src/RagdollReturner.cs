using UnityEngine;

/// <summary>
/// Receives the ragdoll made by Ragdoll.CreateAlignedRagdoll.
/// </summary>
public class RagdollReturner {
	public GameObject ragdoll;
}
