/*
 * Plays the fire crackle sound whenever the subscribed character takes damage, unless it is
 * already playing, so repeated hits never restart it.
 */
using System;
using UnityEngine;

public class Tent : MonoBehaviour {

	public CharacterEvents characterEvents;
	public AudioAsset fireCrackleSound;	
	public AudioPlayer fireCracklePlayer;
	
	void Start () {
		characterEvents.damageEvent.Subscribe(Damage);
	}
	
	public void Damage(DamageInfo damageInfo) {
		if(fireCracklePlayer.isPlaying) {
			return;
		}
		fireCracklePlayer.PlayAsset(fireCrackleSound);
	}
}
