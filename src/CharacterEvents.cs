/*
 * Hub for one character's events: other scripts subscribe to the public EventInfo fields, usually
 * in Start. Each On method forwards its argument to the matching event.
 */
using UnityEngine;

public class CharacterEvents : MonoBehaviour {
	
	public EventInfo<CharacterGameStatus> statusChangeEvent = new EventInfo<CharacterGameStatus>();
	public EventInfo<DamageInfo> damageEvent = new EventInfo<DamageInfo>();
	public EventInfo<DamageInfo> damageResponseEvent = new EventInfo<DamageInfo>();
	public EventInfo<DamageInfo> deathEvent = new EventInfo<DamageInfo>();
	public EventInfo<Combatant> targetChangeEvent = new EventInfo<Combatant>();
	public EventInfo<bool> targetAttackEvent = new EventInfo<bool>();
	public EventInfo hurtRecoverEvent = new EventInfo();
	public EventInfo hurtResponseEvent = new EventInfo();
	
	public void OnStatusChanged(CharacterGameStatus status) {
		statusChangeEvent.Invoke(status);
	}
	
	public void OnHurtResponse() {
		hurtResponseEvent.Invoke();
	}
	
	public void OnHurtRecover() {
		hurtRecoverEvent.Invoke();
	}
	
	public void OnReceivedDamage(DamageInfo damageInfo) {
		// Damage subscribers include Blood, which spawns effects, and the combat controller, which
		// may interrupt the attack.
		damageEvent.Invoke(damageInfo);
	}
	
	public void OnDamageResponse(DamageInfo damageInfo) {
		damageResponseEvent.Invoke(damageInfo);
	}
	
	public void OnTargetChanged(Combatant newTarget) {
		targetChangeEvent.Invoke(newTarget);
	}
	
}
