using UnityEngine;

public class AI_B_GetHit : AI_Behaviour
{
	public float		chanceAtHitResponse	= 0.5f;
	public AI_A_GetHit	getHit;
	public AI_A_GetStunned getStunned;
	public CharacterEvents characterEvents;
	
	private DamageInfo	lastDamageInfo;
	private Timer		getHitTimer;
	
	private void Awake()
	{
		characterEvents.damageEvent.Subscribe(DoDamage);
	}
	
	/// <summary>
	/// Only a fraction of hits, set by chanceAtHitResponse, cause a reaction; 0.5 means about half.
	/// A stunning hit always reacts when the enemy can be stunned.
	/// </summary>
	public void DoDamage(DamageInfo damageInfo)
	{
		if (Random.value > chanceAtHitResponse && (getStunned == null || damageInfo.stunTime <= 0))
			return;

		lastDamageInfo = damageInfo.Copy();
		// Keeps the behaviour valid for 0.15 seconds even before the hit animation reports that it
		// is playing.
		getHitTimer = new Timer(0.15f);
		if (isActive)
			OnActivate();
	}
	
	public override bool IsValid()
	{
		return getHit.isPlaying || getStunned != null && getStunned.isPlaying || !getHitTimer.expired;
	}
	
	public override void OnActivate()
	{
		base.OnActivate();
		// A stunning hit stuns when the enemy can be stunned.
		if (getStunned != null && lastDamageInfo.stunTime > 0)
			getStunned.GetStunned(lastDamageInfo);
		else
			getHit.DoAction(lastDamageInfo);
	}	
}
