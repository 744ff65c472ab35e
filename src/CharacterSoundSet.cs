/*
 * Picks sounds without repeats: each pick removes one from freeList, and once freeList is empty
 * all of audioAssets is copied back in. With three assets, three picks give three different
 * sounds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CharacterSoundSet
{
	public List<AudioAsset> audioAssets = new List<AudioAsset>();
	
	List<AudioAsset> playedList = new List<AudioAsset>();
	List<AudioAsset> freeList = new List<AudioAsset>();

	public AudioAsset PickRandom()
	{
		ManageLists();
		AudioAsset picked = Arrays.PickRandomAndRemove( freeList );
		playedList.Add( picked );
		return picked;
	}

	void ManageLists()
	{
		if( freeList.Count == 0 )
		{
			freeList.AddRange( audioAssets );
			playedList.Clear();
		}
	}
}
