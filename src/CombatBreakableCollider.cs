/*
 * Breaks any Destructable found on or under a collider that enters this trigger.
 */
using UnityEngine;

public class CombatBreakableCollider : MonoBehaviour {
	
	void OnTriggerEnter(Collider other)
	{
		var dest = other.GetComponentInChildren<Destructable>();
		if (dest != null) {
			dest.Break();
		}
	}
	
}
