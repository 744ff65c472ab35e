/*
 * Receives hits for a character. GetHit drops any hit that arrives within graceTime of the last
 * accepted one, sets the owning Combatant as victim, passes the info through each DamageModifier
 * in array order and raises the character's received-damage event. It also follows status changes
 * and, unless disableColliderOnDeath is off, disables its collider while the status is anything
 * but active.
 */
using UnityEngine;

public class CombatDamageCollider : MonoBehaviour {
	
	public CharacterEvents characterEvents;
	
	Timer graceTimer;
	public float graceTime = 0.2f;
	
	Collider _attachedCollider;
	Collider attachedCollider {
		get {
			if (_attachedCollider == null) {
				_attachedCollider = collider;
			}
			return _attachedCollider;
		}
	}
	
	public bool disableColliderOnDeath = true;
	
	Combatant _owner;
	public Combatant owner {
		get {
			if (_owner == null) {
				_owner = Hierarchy.GetComponentInParents<Combatant>(transform);
			}
			return _owner;
		}
	}
	
	public DamageModifier[] modifiers = new DamageModifier[0];
	
	void Start()
	{
		characterEvents.statusChangeEvent.Subscribe(OnStatusChanged);
		graceTimer = new Timer(graceTime);
	}
	
	void OnDestroy()
	{
		characterEvents.statusChangeEvent.Unsubscribe(OnStatusChanged);
	}
	
	public void OnStatusChanged(CharacterGameStatus newStatus)
	{
		if (gameObject == null) {
			return;
		}
		if (!disableColliderOnDeath) {
			return;
		}
		if (newStatus != CharacterGameStatus.active) {
			if (attachedCollider != null) {
				attachedCollider.enabled = false;
			}
		} else {
			if (attachedCollider != null) {
				attachedCollider.enabled = true;
			}
		}
	}
	
	
	public DamageInfo GetHit(DamageInfo damageInfo)
	{
		if (!graceTimer.expired) {
			damageInfo.damageResult = DamageResult.Ignored;
			return damageInfo;
		}
		// The timer restarts only on accepted hits, so ignored hits don't extend the grace window.
		graceTimer = new Timer(graceTime);
		
		if (owner != null && owner.gameObject != null) {
			damageInfo.victim = owner;
		}
		// Each modifier gets the previous one's output; an Ignored or Blocked result does not stop
		// later modifiers from running.
		foreach (var modifier in modifiers) {
			damageInfo = modifier.Modify(damageInfo);
		}
		characterEvents.OnReceivedDamage(damageInfo);
		return damageInfo;
	}
	
}
