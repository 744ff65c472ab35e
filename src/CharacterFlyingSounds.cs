/*
 * Plays one random wing-beat sound through CharacterSounds, which may skip it by playChance.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterFlyingSounds : CharacterSounds
{
	public List<AudioAsset> wingBeatSounds = new List<AudioAsset>();
	
	public void PlayWingBeat ()
	{
		PlayRandom( wingBeatSounds );
	}
}
