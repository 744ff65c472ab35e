using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps every living combatant of the scene, so each side can find the other sides.
/// </summary>
public class CombatantRegistration : MonoBehaviour {
	List<Combatant> combatants = new List<Combatant>();

	public void Register(Combatant c) {
		if (!combatants.Contains(c)) {
			combatants.Add(c);
		}
	}

	public void Unregister(Combatant c) {
		combatants.Remove(c);
	}

	/// <summary>
	/// A new list of the combatants of every other faction; destroyed ones are dropped.
	/// </summary>
	public List<Combatant> GetOpposingForce(CombatFaction faction) {
		combatants.RemoveAll(c => c == null);
		return combatants.FindAll(c => c.faction != faction);
	}
}
