/*
 * Turns input each frame into combat calls: weapon selection buttons, attack buttons for every
 * weapon, and holding or releasing block. Input is skipped between a hurt response and recovery,
 * which are tracked through CharacterEvents.
 */
using UnityEngine;

public class CharacterCombatInput : MonoBehaviour {
	public CharacterEvents characterEvents;
	public CharacterCombatController combat;
	public CharacterInput characterInput;
	public string blockButton = "Block";
	
	bool isHit {get;set;}

	void Awake() {
		if(combat == null) {
			combat = GetComponentInChildren<CharacterCombatController>();
		}
	}
	
	
	void Start () {
		characterEvents.hurtResponseEvent.Subscribe(OnHurtResponse);
		characterEvents.hurtRecoverEvent.Subscribe(OnRecover);
	}
	
	void OnHurtResponse() {
		isHit = true;	
	}
	
	void OnRecover() {
		isHit = false;	
	}
	
	// Update is called once per frame
	public void Update () {
		
		if(isHit) {
			return;
		}
		
		foreach(WeaponDescription wd in combat.weapons) {
			
			bool isCurrentWeapon = wd == combat.currentWeapon;
			bool canSelect = wd.CanSelect();
			
			if(!string.IsNullOrEmpty(wd.selectionButton) && characterInput.GetButtonDown(wd.selectionButton) && canSelect) {
				 combat.Select(wd);
			}
		
			foreach(AttackDescription attack in wd.attacks) {
		
				if(characterInput.GetButtonDown(attack.button)) {
					bool canUse = wd.CanUse(attack);
					if(isCurrentWeapon) {
						if(canUse) {
							combat.Attack(attack);
						}
					} else {
						// An attack on another weapon fires only if it allows instant switching.
						// Select and Attack then run in the same frame, so the switch-back
						// coroutine sees the attack.
						if(attack.instantSwitch && canSelect && canUse) {
							combat.Select(wd, true);
							combat.Attack(attack);
						}
					}
				}

			}
		}
		
		// Block input is read only when a block animation is set. StartBlock is called every frame
		// the button is held and returns early once blocking.
		if(!string.IsNullOrEmpty(combat.blockAnimation)) {
			if(characterInput.GetButton(blockButton)) {
				combat.StartBlock();
			} else if(characterInput.GetButtonUp(blockButton)) {
				combat.StopBlock();
			}
		}
		
	}
}
