using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holder for whether the combatant is attacking or not, and collides accordingly. 
/// </summary>
public class CombatAttackColliderDoT : MonoBehaviour {
	
	
	public Weapon weapon;
	
	public float damageInterval = 1f;
	/// <summary>
	/// Targets currently inside the trigger; a target's damage loop runs while its entry stays in
	/// this list.
	/// </summary>
	LinkedList<CombatDamageCollider> insiders = new LinkedList<CombatDamageCollider>();
	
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
	
	Transform _trans;
	Transform trans {
		get {
			if (_trans == null) {
				_trans = transform;
			}
			return _trans;
		}
	}
	
	void Awake()
	{
		SetUnlethal();
	}
	
	public void SetLethal()
	{
		// Forgets targets from the previous window, which ends their loops at their next tick.
		insiders.Clear();
		col.AddCollider();
	}
	
	public void SetUnlethal()
	{
		insiders.Clear();
		col.RemoveCollider();
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Find CDC, Attempt to apply damage.
		var cdc = other.gameObject.GetComponent<CombatDamageCollider>();
		if (cdc != null) {
			if (cdc.owner == null || cdc.owner.faction == owner.faction) {
				return;
			}
			if (!insiders.Contains(cdc)) {
				// One coroutine per entry; the first hit lands at once, then one every
				// damageInterval seconds.
				StartCoroutine(DoHitsOn(insiders.AddLast(cdc)));
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		var cdc = other.gameObject.GetComponent<CombatDamageCollider>();
		if (cdc != null) {
			if (cdc.owner == null || cdc.owner.faction == owner.faction) {
				return;
			}
			insiders.Remove(cdc);
		}
	}
	
	IEnumerator DoHitsOn(LinkedListNode<CombatDamageCollider> entry)
	{
		CombatDamageCollider target = entry.Value;
		// A removed entry leaves the list for good, so a target that left, or was cleared, and came
		// back is hit by its new entry's loop alone.
		while(entry.List != null) {
			// A destroyed target compares equal to null in Unity, so it is dropped here rather
			// than hit.
			if (target == null) {
				insiders.Remove(entry);
				break;
			}
			DoHit(target);
			yield return new WaitForSeconds(damageInterval);
		}
	}
	
	void DoHit(CombatDamageCollider target)
	{
		DamageInfo damageInfo = weapon.damageInfo;
		Transform t = target.transform;
		Vector3 hitDiff = (t.position - trans.position).normalized;
		// Impact is placed at the target's pivot, pointing from this collider to the target.
		damageInfo.impactInfo = new CombatImpactInfo(t.position, hitDiff);
		target.GetHit(damageInfo);
	}
	
}
