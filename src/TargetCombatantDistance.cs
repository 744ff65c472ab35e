/*
 * Pairs a combatant with its distance; weight starts equal to that distance.
 */
using UnityEngine;

public struct TargetCombatantDistance
{
	public Combatant target;
	public float distance;
	public float weight;
	
	public TargetCombatantDistance(Combatant target, float distance)
	{
		this.target = target;
		this.distance = distance;
		this.weight = distance;
	}
}
