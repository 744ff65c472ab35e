/*
 * Plays one random weapon swoosh sound through CharacterSounds and its playChance roll.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterWeaponSounds : CharacterSounds
{
	public List < AudioAsset > swooshSounds;

	public void PlayWeaponSwoosh()
	{
		PlayRandom( swooshSounds );
	}
}
