/*
 * Registers with the tagged CombatantRegistration on Start and unregisters when the character's
 * death event fires; its type and faction are what other combat code compares.
 */
using UnityEngine;

public class Combatant : MonoBehaviour {
	
	public CombatantType combatantType;
	public CombatFaction faction;
	
	Transform _trans;
	public Transform cachedTransform {
		get {
			if (_trans == null) {
				_trans = transform;
			}
			return _trans;
		}
	}
	
	CombatantRegistration manager;
	
	public float threatLevel = 1f;
	
	void Start()
	{
		manager = Hierarchy.GetComponentWithTag<CombatantRegistration>();
		manager.Register(this);
		var charEvents = GetComponentInChildren<CharacterEvents>();
		if (charEvents) {
			charEvents.deathEvent.Subscribe(OnDeath);
		}
	}
	
	void OnDeath(DamageInfo info)
	{
		if (manager) {
			manager.Unregister(this);
		}
	}
	
}
