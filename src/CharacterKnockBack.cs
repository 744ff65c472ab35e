/*
 * When damage names a damager, the character is pushed away from it over knockBackDuration
 * seconds. By default this happens only when the hit was blocked. The push uses controller moves
 * scaled by an ease of the time left.
 */
using System.Collections;

using UnityEngine;

public class CharacterKnockBack : CharacterScript {
	EventInfo<DamageInfo> damageEvent;
	public bool onlyKnockBackWhenBlocked = true;
	public float knockBackDuration = 0.2f;
	void Start() {
		damageEvent = character.events.damageEvent;
		damageEvent.Subscribe(OnDamageEvent);
	}
	
	void OnDamageEvent(DamageInfo info) {
		if(info.damager == null) {
			return;
		}
		if(!onlyKnockBackWhenBlocked || info.blocked) {
			// Damage types other than ballistic and melee leave dist at 0, so the push runs but
			// moves nothing.
			float dist = 0;
			switch(info.damageType) {
			case DamageType.ballistic:
				dist = 2f;
				break;
			case DamageType.melee:
				dist = 4f;
				break;
			}
			// The direction includes any height difference, so the push can have a vertical part.
			Vector3 direction = (character.rootTransform.position - info.damager.transform.position).normalized;
			KnockBack(dist * direction);
		}
	}
	
	public void KnockBack(Vector3 direction) {
		// A new knockback cancels the one in progress rather than adding to it.
		StopCoroutine("_KnockBack");
		StartCoroutine("_KnockBack", direction);
	}
	
	IEnumerator _KnockBack(Vector3 direction) {
		Timer t = new Timer(knockBackDuration);
		while(t) {
			// dist acts as a speed in units per second, weighted by the ease of 1 - progress. If
			// the ease stays at or below 1, a melee push with the default 0.2 s duration covers at
			// most 4 × 0.2 = 0.8 units.
			Vector3 move = direction * EasingFunction.easeOut.Ease(1 - t.progress) * Time.deltaTime;
			character.controller.Move(move);
			yield return null;
		}
	}
	
	void OnDestroy() {
		damageEvent.Unsubscribe(OnDamageEvent);
	}
}
