/*
 * Applies a weapon's hit to enemy damage colliders during an attack window. SetLethal adds the
 * trigger collider through ColliderAdder, clears the list of targets already hit and turns on the
 * optional impact finder; SetUnlethal removes the collider again, and any damage this character
 * receives calls it too. While lethal, each enemy CombatDamageCollider entering the trigger is hit
 * once per window, with the weapon's damage info plus an impact point when an impact finder is
 * set.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holder for whether the combatant is attacking or not, and collides accordingly. 
/// </summary>
public class CombatAttackCollider : MonoBehaviour {
	
	public Weapon weapon;
	public bool isLethal {
		get;
		private set;
	}
	
	List<CombatDamageCollider> hittees = new List<CombatDamageCollider>();
	
	public CharacterEvents characterEvents;
	
	Combatant _owner;
	Combatant owner {
		get {
			if (_owner == null) {
				_owner = Hierarchy.GetComponentInParents<Combatant>(transform);
			}
			return _owner;
		}
	}
	
	ColliderAdder _col;
	ColliderAdder col {
		get {
			if (_col == null) {
				_col = GetComponent<ColliderAdder>();
			}
			return _col;
		}
	}
	
	public CombatImpactFinder impactFinder;
	
	void Awake()
	{
		SetUnlethal();
		characterEvents.damageEvent.Subscribe(Interrupt);
	}
	
	public void Interrupt(DamageInfo damageInfo)
	{
		SetUnlethal();
	}
	
	public void SetLethal()
	{
		// Without this guard a repeated SetLethal would clear the hit list mid-swing and let a
		// target already struck be hit again.
		if (isLethal) {
			return;
		}
		isLethal = true;
		hittees.Clear();
		col.AddCollider();
		if (impactFinder != null) {
			impactFinder.SetLethal();
		}
	}
	
	public void SetUnlethal()
	{
		if (!isLethal) {
			return;
		}
		isLethal = false;
		col.RemoveCollider();
		if (impactFinder != null) {
			impactFinder.SetUnlethal();
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Find CDC, Attempt to apply damage.
		var cdc = other.gameObject.GetComponent<CombatDamageCollider>();
		if (cdc != null) {
			// Colliders with no owning Combatant, and those of this owner's faction, take no
			// damage.
			if (cdc.owner == null || cdc.owner.faction == owner.faction) {
				return;
			}
			if (!hittees.Contains(cdc)) {
				hittees.Add(cdc);
				CalculateImpact(cdc);
			}
		}
	}
	
	void CalculateImpact(CombatDamageCollider cdc)
	{
		// DamageInfo is a struct, so the impact set below changes only this hit's copy.
		DamageInfo damageInfo = weapon.damageInfo;
		if (impactFinder != null) {
			damageInfo.impactInfo = impactFinder.CalculateImpact(cdc);
		}
		cdc.GetHit(damageInfo);
	}
	
	void OnDrawGizmos()
	{
		if (col == null || col.currentCollider == null) {
			return;
		}
		var sphereCol = col.currentCollider as SphereCollider;
		if (sphereCol != null) {
			Color c = Color.red;
			Gizmos.color = new Color(c.r, c.g, c.b, 0.5f);
			Gizmos.DrawSphere(sphereCol.transform.position + sphereCol.center, sphereCol.radius);
		}
	}
	
}
