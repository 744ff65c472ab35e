using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Registers the chimeras and, every minAttackerSwitchInterval to maxAttackerSwitchInterval
/// seconds, picks one of those ready (off screen) as the attacker.
/// </summary>
public class ChimeraControl : MonoBehaviour
{
	public float minAttackerSwitchInterval = 20;
	public float maxAttackerSwitchInterval = 30;

	public Combatant attacker { get; private set; }

	List<Combatant> chimeras = new List<Combatant>();
	List<Combatant> ready = new List<Combatant>();
	Timer switchTimer;

	public void Register(Combatant chimera)
	{
		chimeras.AddUnique(chimera);
	}

	public void Unregister(Combatant chimera)
	{
		chimeras.Remove(chimera);
		ready.Remove(chimera);
		if (attacker == chimera) attacker = null;
	}

	public void RegisterAsReady(Combatant chimera)
	{
		if (chimeras.Contains(chimera)) ready.AddUnique(chimera);
	}

	public void UnregisterAsReady(Combatant chimera)
	{
		ready.Remove(chimera);
	}

	void Update()
	{
		// With nobody ready at the switch time, the pick waits for the first one ready.
		if (switchTimer || ready.Count == 0) return;
		attacker = ready.PickRandom();
		switchTimer = new Timer(Random.Range(minAttackerSwitchInterval, maxAttackerSwitchInterval));
	}
}
