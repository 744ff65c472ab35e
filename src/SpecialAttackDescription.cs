/*
 * Ammo-based weapon description that adds no behaviour beyond the base OnUsed.
 */
using UnityEngine;

public class SpecialAttackDescription : AmmoBasedWeaponDescription {

	public override void OnUsed() {
		base.OnUsed();
	}
}
