/*
 * Weapon description that can be selected when allowSelect is set but permits no attack.
 */
using UnityEngine;

public class DummyWeaponDescription : WeaponDescription {
	
	public bool allowSelect;
	
	public override bool CanSelect ()
	{
		return allowSelect;
	}
	
	public override bool CanUse (AttackDescription attack)
	{
		return false;
	}
	
}
