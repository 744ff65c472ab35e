/*
 * Listens for this character's damage events and plays blood for unblocked hits or the block
 * effect for blocked ones.
 */
using UnityEngine;

public class CharacterImpactEffects : MonoBehaviour {
	
	public CharacterEvents characterEvents;
	
	public CharacterImpactBlood bloodEffect;
	public CharacterImpactBlock blockEffect;
	
	void Start()
	{
		characterEvents.damageEvent.Subscribe(OnDamage);
	}
	
	public void OnDamage(DamageInfo damageInfo)
	{
		var impactInfo = damageInfo.impactInfo;
		// Ignored hits show nothing, and so do hits whose impact point still holds the zero value
		// DamageInfo's constructor gives it.
		if (damageInfo.damageResult == DamageResult.Ignored || impactInfo.impactPoint == Vector3.zero) {
			return;
		}
		if (!damageInfo.blocked) {
			bloodEffect.DoEffect(impactInfo);
		} else {
			blockEffect.DoEffect(impactInfo);
		}
	}
	
}
