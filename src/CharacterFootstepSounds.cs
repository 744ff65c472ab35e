/*
 * Plays a random footstep sound each time the footstep action fires, picking the sound list by the
 * base class's current surface tag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CharacterFootstepSoundSet
{
	public string surfaceTag = "Terrain";
	public List<AudioAsset> footstepSounds = new List<AudioAsset>();
}

public class CharacterFootstepSounds : CharacterFootstepAction
{
	public AudioPlayer audioPlayer;
	public AudioSource audioSource;
	public List<CharacterFootstepSoundSet> footstepSoundSets = new List<CharacterFootstepSoundSet>();
	
	Dictionary<string, List<AudioAsset>> footstepSoundsDic = new Dictionary<string, List<AudioAsset>>();

	void Awake ()
	{
		foreach (CharacterFootstepSoundSet set in this.footstepSoundSets)
		{
			// Dictionary.Add throws on a repeated surfaceTag, so each tag may appear only once in
			// the list.
			this.footstepSoundsDic.Add (set.surfaceTag, set.footstepSounds);
		}
	}

	protected override void DoAction ()
	{
		base.DoAction ();
		this.PlaySound ();
	}

	public void PlaySound ()
	{
		// An empty or unknown tag falls back to the first set's sounds, so at least one set must
		// exist.
		List<AudioAsset> sounds = !string.IsNullOrEmpty (this.surfaceTag) && this.footstepSoundsDic.ContainsKey (this.surfaceTag) ? this.footstepSoundsDic [this.surfaceTag] : this.footstepSoundSets [0].footstepSounds;
		AudioAsset sound = Arrays.PickRandom (sounds);
		this.audioPlayer.PlayAsset (sound);
	}
}
