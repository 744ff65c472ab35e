using UnityEngine;

public class AudioAsset : ScriptableObject {
    public AudioClip clip;
    /// <summary>
    /// channel is looked up from this identifier each time it is read.
    /// </summary>
    public Channel.Identifier channelIdentifier = Channel.Identifier.SFX;
    public float desiredVolume = 1.0f;
    public float pitch = 1.0f;
    public float minDistance = 5.0f;
    public float maxDistance = 40.0f;
    public float dopplerLevel = 1.0f;
    public float spread = 60.0f;
    public int priority = 128;
    public AudioRolloffMode rolloffMode = AudioRolloffMode.Linear;

    public Channel channel {
        get {
            return Channel.GetChannel(channelIdentifier);
        }
    }
}
