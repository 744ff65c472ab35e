using UnityEngine;

/// <summary>
/// Abstract modifier for damage
/// </summary>
public abstract class DamageModifier : MonoBehaviour {
	// Modifies the damage before any other processing.
	public abstract DamageInfo Modify(DamageInfo info);
}
