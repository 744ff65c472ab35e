/*
 * Test attacker that slides back and forth between its start and a point travelDistance to the
 * left, taking travelTime for each leg. It damages any CombatDamageCollider it touches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SimpleAttackCollider_TEST : MonoBehaviour {

	public float damage = 10;
	public float stunTime = -1;
	public float travelDistance = 4;
	public float travelTime = 1;

	public DamageType damageType;
	
	private Vector3 startPos;
	private Vector3 endPos;
	
	private Combatant _comb;
	
	private int direction = 1;

	// Use this for initialization
	void Start () {
		startPos = transform.position;
		endPos = transform.position + Vector3.left * travelDistance;
		StartCoroutine("Move");
	}
	
	Combatant comb {
		get {
			if (_comb == null) {
				// A Combatant is added on first use to act as the damage source.
				_comb = gameObject.AddComponent<Combatant>();
			}
			return _comb;
		}
	}
	
	IEnumerator Move () {
		while (true) {
			var t = new Timer(travelTime);
			
			Vector3 src;
			Vector3 tgt;
			
			if (direction == 1) {
				src = startPos;
				tgt = endPos;
			} else {
				src = endPos;
				tgt = startPos;
			}
			
			// Each leg lerps from src to tgt by the timer's progress for as long as the timer
			// reads as true.
			while(t) {
				transform.position = Vector3.Lerp(src, tgt, t.progress);
				yield return null;
			}
			
			direction *= -1;
			
			yield return null;	
		}
	}
	
	void OnTriggerEnter (Collider other) {
		var cdc = other.gameObject.GetComponent<CombatDamageCollider>();
		if (cdc != null) {
			var info = new DamageInfo(damageType, damage, comb);
			info.stunTime = stunTime;
			cdc.GetHit(info);
			
			StartCoroutine("Gaar");
		}
	}
	
	IEnumerator Gaar () {
		var col = GetComponent<Collider>();
		// Disabling the collider for one frame and then enabling it again lets contact with the
		// same collider register again.
		col.enabled = false;
		yield return null;
		col.enabled = true;
	}
}
