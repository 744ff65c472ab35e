/*
 * Fills a RageMeter from hits. Each successful damage event adds maxRage divided by
 * hitsBeforeFullRage, so with 100 and 4 each hit adds 25 and the fourth hit fills the meter. Hits
 * are ignored while any listed behaviour is active.
 */
using UnityEngine;

public class HitRageConverter : MonoBehaviour
{
	public CharacterEvents	events;
	public RageMeter		rageMeter;
	public int				hitsBeforeFullRage			= 4;
	public AI_Behaviour[]	ignoreRageBehaviours;
	
	private void Awake()
	{
		events.damageEvent.Subscribe(OnDamage);
	}
	
	private void OnDamage(DamageInfo info)
	{
		foreach(AI_Behaviour behaviour in ignoreRageBehaviours)
		{
			if (behaviour.isActive)
				return;
		}
		
		if (info.damageResult == DamageResult.Success)
			rageMeter.AddRage(rageMeter.maxRage / hitsBeforeFullRage);
	}
	
	private void OnDestroy()
	{
		if (events != null)
			events.damageEvent.Unsubscribe(OnDamage);
	}
}
