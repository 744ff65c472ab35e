/*
 * Plays playSound at this object's position on each trigger through the static AudioPlayer.Blast,
 * not the required component.
 */
using UnityEngine;

[RequireComponent (typeof (AudioPlayer))]
public class TriggerSound : TriggerAction
{
    public AudioAsset playSound;
    
    private AudioPlayer _audioPlayer;
    
    protected AudioPlayer audioPlayer { get { if (_audioPlayer == null) _audioPlayer = GetComponent<AudioPlayer>(); return _audioPlayer; } }
    
    protected override void OnTrigger (Collider c)
    {
        AudioPlayer.Blast(playSound, trans.position);
    }
}
