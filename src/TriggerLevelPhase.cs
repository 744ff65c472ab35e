/*
 * On the first trigger collider entry, optionally plays a sound at this position and calls
 * ActivatePhase on each listed phase; later entries are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class TriggerLevelPhase : MonoBehaviour 
{
    public bool playSoundOnTrigger;
    public AudioAsset triggerSound;
    
    public List<LevelPhase> phasesToStart = new List<LevelPhase>();
    /// <summary>
    /// Never reset, so this component fires only once.
    /// </summary>
    private bool _triggered;

    private void OnTriggerEnter(Collider other)
    {
        if (_triggered) return;
        _triggered = true;
        PlaySound();
        foreach (LevelPhase phase in phasesToStart)
        {
            phase.ActivatePhase(this);
        }        
    }

    private void PlaySound()
    {
        if (!playSoundOnTrigger || triggerSound == null) return;
        AudioPlayer.Blast(triggerSound, transform.position);
    }
}
