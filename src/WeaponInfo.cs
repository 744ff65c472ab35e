/*
 * Per-weapon HUD data: textures plus ammo queries read through the linked
 * AmmoBasedWeaponDescription and its ammo storage. Ammo members throw when no weapon is linked or
 * the weapon is not ammo based, so usesAmmo is the check to make first.
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponInfo
{
	public WeaponDescription weapon;
	public int weaponIndex;
	public Texture2D selectedTexture;
	public Texture2D deselectedTexture;
	public Texture2D numberTexture;
	public Texture2D weaponTexture;
	public Texture2D ammoTexture;
	public Texture2D maskTexture;
	public Texture2D ammoUsageTexture;
	public Texture2D numberSheet;
	
	public CharacterCombatController combatController { get; set; }
		
	public bool usesAmmo { get { if (weapon == null) throw new Exception ("Weapon not linked in"); return weapon is AmmoBasedWeaponDescription; } }
	
	private AmmoBasedWeaponDescription weaponWithAmmo { 
		get 
		{ 
			if (weapon == null) 
				throw new Exception ("Weapon not linked in"); 
			AmmoBasedWeaponDescription a = weapon as AmmoBasedWeaponDescription;
			if (a == null)
				throw new Exception ("Weapon doesnt use ammo"); 
			return a;
		}
	}
	
	public AmmoType ammoType { get { return weaponWithAmmo.ammoType; } }
	public int ammoCost { get { return weaponWithAmmo.costPerAttack; } }
	
	public int currentAmmo { get { return weaponWithAmmo.ammoStorage.GetAmmo(ammoType); } }
	public int maxAmmo { get { return weaponWithAmmo.ammoStorage.GetMax(ammoType); } }
	
	/// <summary>
	/// Fill fraction clamped to 0..1: 30 of 60 gives 0.5, and 75 of 60 clamps to 1.
	/// </summary>
	public float ammoProgress { get { return Mathf.Clamp01((float)currentAmmo / maxAmmo); } }
	/// <summary>
	/// Share of the bar one attack costs: 15 of a max of 60 gives 0.25.
	/// </summary>
	public float ammoRequirementPercentage { get { return Mathf.Clamp01((float)ammoCost / maxAmmo); } }
	
	/// <summary>
	/// Also true whenever showCantSelectEffect is set, even for a weapon that is not current;
	/// throws until WeaponDisplayInfo has set combatController.
	/// </summary>
	public bool isSelected { get { if (combatController == null) throw new Exception("Not initialized yet"); return combatController.currentWeapon == weapon || weapon.showCantSelectEffect; } }
}
