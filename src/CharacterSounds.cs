/*
 * Base for character sound components: PlayRandom rolls against playChance, then plays one random
 * asset through audioPlayer or as a blast at this position.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class CharacterSounds : MonoBehaviour
{
	public AudioPlayer audioPlayer;
	public AudioSource source;

	public float playChance = 1f;

	protected void PlayRandom ( List<AudioAsset> collection )
	{
		PlayRandom( collection, false );
	}

	protected void PlayRandom ( List<AudioAsset> collection, bool blast )
	{
		// A playChance of 1 always plays; 0.25 plays about a quarter of calls.
		if( Random.value > playChance )
		{
			return;
		}

		AudioAsset asset = Arrays.PickRandom( collection );
		if( blast )
		{
			AudioPlayer.Blast( asset, transform.position );
		}
		else
		{
			audioPlayer.PlayAsset( asset );
		}
	}
}
