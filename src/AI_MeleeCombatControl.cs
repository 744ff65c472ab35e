/*
 * Keeps a list of attacker melee positionings for each faction; a faction's list is created on its
 * first registration and stays in the dictionary, possibly empty, after its last positioning
 * unregisters.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scene-wide register of the melee positionings (the attack slots around defenders), per faction.
/// </summary>
public class AI_MeleeCombatControl : MonoBehaviour
{
	public Dictionary<CombatFaction, List<AttackerMeleePositioning>> positionings = new Dictionary<CombatFaction, List<AttackerMeleePositioning>>();

	public void RegisterMeleePositioning(AttackerMeleePositioning positioning, CombatFaction faction)
	{
		if (!positionings.ContainsKey(faction)) positionings.Add(faction, new List<AttackerMeleePositioning>());
		// AddUnique skips a positioning already listed, so registering twice leaves one entry.
		positionings[faction].AddUnique(positioning);
	}

	public void UnregisterMeleePositioning(AttackerMeleePositioning positioning, CombatFaction faction)
	{
		// A faction that never registered anything is ignored rather than throwing.
		if (positionings.ContainsKey(faction)) positionings[faction].Remove(positioning);
	}
}
