/*
 * Plays a random impact or block sound when the character takes damage or dies, choosing the list
 * by damage type. The sound is played as a blast at this position, not through the character's
 * AudioPlayer, when the victim is missing, has no CharacterStatus, or is dead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CharacterImpactSoundSet
{
	public DamageType damageType;
	public List<AudioAsset> impactSounds = new List<AudioAsset>();
	public List<AudioAsset> blockSounds = new List<AudioAsset>();
}

public class CharacterImpactSounds : CharacterSounds
{
	public CharacterEvents characterEvents;
	public List<CharacterImpactSoundSet> impactSoundSets = new List<CharacterImpactSoundSet>();

	Dictionary<DamageType, CharacterImpactSoundSet> impactSoundsDic = new Dictionary<DamageType, CharacterImpactSoundSet>();

	private void Start()
	{
		characterEvents.damageEvent.Subscribe( PlayImpactSound );
		characterEvents.deathEvent.Subscribe( PlayImpactSound );
		foreach( CharacterImpactSoundSet set in impactSoundSets )
		{
			// Dictionary.Add throws if two sets share a damage type.
			impactSoundsDic.Add( set.damageType, set );
		}
	}

	public void PlayImpactSound( DamageInfo damageInfo )
	{
		if( damageInfo.damageResult == DamageResult.Ignored )
		{
			return;
		}

		DamageType damageType = damageInfo.damageType;
		// For unmapped damage types, the first set's impact list is the fallback, and it is used
		// even for blocked hits.
		CharacterImpactSoundSet soundSet = impactSoundSets[0];
		List<AudioAsset> impactSoundSet = soundSet.impactSounds;
		
		if( impactSoundsDic.ContainsKey( damageType ) )
		{
			soundSet = impactSoundsDic[damageType];
			impactSoundSet = ( damageInfo.blocked ? soundSet.blockSounds : soundSet.impactSounds );
		}
		if( impactSoundSet == null || impactSoundSet.Count == 0 )
		{
			return;
		}
		
		PlayRandom( impactSoundSet, PlayAsBlast( damageInfo.victim ) );
	}

	private bool PlayAsBlast( Combatant victim )
	{
		if( victim == null )
		{
			return true;
		}

		CharacterStatus status = victim.GetComponentInChildren<CharacterStatus>();
		if( status == null )
		{
			return true;
		}

		// Die marks the status dead before raising deathEvent, so the call made by the death event
		// plays as a blast when the victim's status is that one.
		return status.gameStatus == CharacterGameStatus.dead;
	}
}
