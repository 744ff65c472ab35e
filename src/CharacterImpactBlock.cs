/*
 * Spawns the block effect prefab at a hit's impact point, with no rotation.
 */
using UnityEngine;

public class CharacterImpactBlock : MonoBehaviour {
	
	public GameObject blockEffect;
	
	public void DoEffect(CombatImpactInfo impactInfo)
	{
		Instantiate(blockEffect, impactInfo.impactPoint, Quaternion.identity);
	}
	
}
