/*
 * Plays a two-stage rage attack. StartRage blends a taunt over a restarted charge animation and
 * plays a random rage sound, and the attack collider stays harmless during this. The WaitForRage
 * coroutine then makes the collider lethal and turns off the push collider once the taunt is 70%
 * through or has stopped. StopRage fades the charge out through StopCharge and restores the
 * harmless state. Both coroutines are started by name, so each can be cancelled by name when the
 * opposite call arrives.
 */
using UnityEngine;
using System.Collections;
using System;

public class AI_A_Rage : AI_Action
{	
	public CombatAttackCollider		rageAttackCollider;
	public Collider					pushCollider;
	public AudioAsset[]				rageSounds;
	public AudioPlayer				audioPlayer;
	public Animation	 			animations;
	public string					tauntAnimation				= "Taunt";
	public string					chargeAnimation				= "Charge";
	
	public bool isTaunting			{ get; private set; }
	public bool isPlaying			{ get; private set; }
	
	/// <summary>
	/// Set when the player dies and not cleared in this class; it keeps StopRage from re-enabling
	/// the push collider afterwards.
	/// </summary>
	private bool playerDead			= false;
	
	private void Start()
	{
		GameEvents.gameStateEvent.Subscribe(OnGameEvent);
	}

	private void OnGameEvent(GameEventType eventType)
	{
		if (eventType == GameEventType.PlayerDead)
			playerDead = true;
	}
		
	public void StartRage()
	{
		if (isPlaying)
			return;
		
		// Cancels a fade-out left over from an earlier StopRage, which would otherwise stop the
		// charge animation that is about to restart.
		StopCoroutine("StopCharge");
		rageAttackCollider.SetUnlethal();
		
		isPlaying	= true;
		isTaunting	= true;
		
		// Blend taunt animations
		animations[tauntAnimation].layer = 1;
		animations.Blend(tauntAnimation);
		
		// Replay charge animation from start
		animations[chargeAnimation].normalizedTime = 0;
		animations.Blend(chargeAnimation);
		
		// Play random sound
		AudioAsset sound = Arrays.PickRandom(rageSounds);
		// Without an assigned player, the sound is played at the root transform's position through
		// the static Blast call.
		if (audioPlayer == null)
			AudioPlayer.Blast(sound, rootTransform.position);
		else
			audioPlayer.PlayAsset(sound);

		StartCoroutine("WaitForRage");
	}
	
	private IEnumerator WaitForRage()
	{
		AnimationState taunt = animations[tauntAnimation];
		// Ends early if the taunt is stopped, so the lethal phase does not wait on an animation
		// that cannot reach 0.7 any more.
		while(animations.IsPlaying(tauntAnimation) && taunt.normalizedTime < 0.7f)
			yield return null;
				
		isTaunting			= false;
		pushCollider.enabled = false;
		rageAttackCollider.SetLethal();
	}
		
	public void StopRage()
	{
		StartCoroutine("StopCharge");
		StopCoroutine("WaitForRage");
		
		isPlaying			= false;
		isTaunting			= false;
		
		if (!playerDead)
			pushCollider.enabled = true;
		
		rageAttackCollider.SetUnlethal();
	}
	
	private IEnumerator StopCharge()
	{
		// Fades the charge weight toward zero and stops the clip only once its weight drops below
		// 0.001, so the charge does not cut off abruptly.
		animations.Blend(chargeAnimation, 0);
		while(animations[chargeAnimation].weight > 0.001f)
			yield return null;
		animations.Stop(chargeAnimation);
	}
}
