/*
 * Kills any entering character that carries both CharacterStatus and CombatDamageCollider by
 * dealing maxHealth+1 damage of damageType, so a character with 100 health takes 101. In the
 * editor, it draws the collider's bounds as a red wire box over a 30% translucent fill.
 */
using UnityEngine;

public class TriggeredDeath : MonoBehaviour {
	
	public DamageType damageType = DamageType.falling;
	
	void OnTriggerEnter(Collider other) {
		CharacterStatus status = other.GetComponentInChildren<CharacterStatus>();
		CombatDamageCollider damageCollider = other.GetComponentInChildren<CombatDamageCollider>();
		
		if(status != null && damageCollider != null) {
			damageCollider.GetHit(new DamageInfo( damageType, status.maxHealth+1, null ));
		}
	}

	void OnDrawGizmos() {
		Bounds b = collider.bounds;
		
		Color color = Color.red;
	    Gizmos.color = color;
	    Gizmos.DrawWireCube(b.center, b.size);
		
		color.a = 0.3f;
		Gizmos.color = color;
		Gizmos.DrawCube(b.center, b.size);
	}
}
