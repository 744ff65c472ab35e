using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Registers the chimeras and, every minAttackerSwitchInterval to maxAttackerSwitchInterval
/// seconds, picks one of those ready (off screen), another than the last if it can, as the attacker.
/// The attacker, once off screen, flies into view and breathes fire at the player once; the others in
/// view fly off behind the camera.
/// </summary>
public class ChimeraControl : MonoBehaviour
{
	public float minAttackerSwitchInterval = 20;
	public float maxAttackerSwitchInterval = 30;

	List<Combatant> chimeras = new List<Combatant>();
	List<Combatant> ready = new List<Combatant>();
	Combatant attacker;
	bool attacked;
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
		if (!switchTimer && ready.Count > 0)
		{
			List<Combatant> others = ready.FindAll(c => c != attacker);
			attacker = (others.Count > 0 ? others : ready).PickRandom();
			attacked = false;
			switchTimer = new Timer(Random.Range(minAttackerSwitchInterval, maxAttackerSwitchInterval));
		}
		foreach (Combatant chimera in chimeras.ToArray()) Drive(chimera);
	}

	void Drive(Combatant chimera)
	{
		var view = chimera.GetComponent<AI_A_ChimeraMoveIntoView>();
		var fire = chimera.GetComponent<AI_A_FireAtPlayer_Hovering>();
		if (view.moving || fire.attacking) return;
		GameObject player = GameObject.FindWithTag(Character.PLAYERCHARACTER_TAG);
		bool attacking = chimera == attacker && !attacked && player != null;
		if (attacking && view.inPosition)
		{
			view.Reset();
			fire.StartAttack(player.GetComponent<NavigationEntity>());
			attacked = true;
		}
		else if (attacking && ready.Contains(chimera)) view.MoveIntoView();
		else if (chimera.GetComponent<Chimera>().renderer.isVisible)
		{
			Transform cam = Camera.main.transform;
			chimera.GetComponent<AI_A_Fly>().FlyTo(cam.position - cam.forward * 20 + Vector3.up * 30);
		}
	}
}
