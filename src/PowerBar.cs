/*
 * A HUD bar that tracks the first ammo slot of the player character's ammo storage, found by tag
 * on first use and cached. Start records the current amount, then a coroutine checks it every
 * frame and refills the bar only when it changes. The fill is amount over maximum, so 30 of 120
 * shows 0.25.
 */
using UnityEngine;
using System.Collections;

public class PowerBar : HUDBar {
	
	private AmmoStorage _ammoStorage;
	private float currentPower;
	
	private AmmoStorage ammoStorage {
		get {
			if (_ammoStorage == null) {
				GameObject character = GameObject.FindWithTag("PlayerCharacter");
				_ammoStorage = character.GetComponentInChildren<AmmoStorage>();
			}
			return _ammoStorage;
		}
	}

	protected override void Start () {
		base.Start();
		
		// Only the first starting-ammo entry is tracked.
		currentPower = ammoStorage.startingAmmo[0].ammo;
		StartCoroutine(UpdatePower());
	}
	
	IEnumerator UpdatePower () {
		while (true) {
			if (ammoStorage.startingAmmo[0].ammo != currentPower) {
				UpdatePowerProgress(ammoStorage.startingAmmo[0].ammo,ammoStorage.startingAmmo[0].maxAmmo);
			}
			yield return null;
		}
	}
	
	void UpdatePowerProgress (float power, float maxPower) {
		currentPower = power;
		UpdateProgress(power/maxPower);
	}
}
