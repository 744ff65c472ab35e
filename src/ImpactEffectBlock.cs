/*
 * Impact effect that spawns the blockEffect prefab, unrotated, at the hit point found by the base
 * ImpactEffect.
 */
using UnityEngine;
using System.Collections;

public class ImpactEffectBlock : ImpactEffect {

	public GameObject blockEffect;
	
	#region implemented abstract members of ImpactEffect

	public override IEnumerator DoEffect (Vector3 hitPosition) {
		Instantiate(blockEffect, hitPosition, Quaternion.identity);
		
		yield return null;
	}

	#endregion
}
