/*
 * On Awake, gives every WeaponInfo the CharacterCombatController found in this object's parents,
 * which WeaponInfo.isSelected needs.
 */
using UnityEngine;


public class WeaponDisplayInfo : MonoBehaviour
{
	private CharacterCombatController _combatController;
	private CharacterCombatController combatController { get { return _combatController ?? (_combatController = Hierarchy.GetComponentInParents<CharacterCombatController>(transform)); } }
	
	public WeaponInfo[] weapons;
	
	void Awake ()
	{
		foreach (WeaponInfo wi in weapons)
			wi.combatController = combatController;
	}
}
