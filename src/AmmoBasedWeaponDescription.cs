/*
 * Lets a weapon be selected or used only while its AmmoStorage holds costPerAttack of its ammo
 * type, and takes that cost off on each use.
 */
using UnityEngine;

public class AmmoBasedWeaponDescription : WeaponDescription
{
	public AmmoType ammoType;
	public AmmoStorage ammoStorage;

	public int costPerAttack = 1;

	public override bool CanSelect ()
	{
		return base.CanSelect() && CanUse( null );
	}

	public override bool CanUse (AttackDescription attack)
	{
		return base.CanUse( attack ) && ammoStorage.HasAmmo( ammoType, costPerAttack );
	}

	public override void OnUsed ()
	{
		base.OnUsed();
		// Unlimited sets ignore negative AddAmmo amounts, so this leaves their count unchanged.
		ammoStorage.AddAmmo( ammoType, -costPerAttack );
	}
}
