/*
 * Holds a character in a stuck pose: DoAction plays a random stuck clip on layer 1 and a random
 * stuck sound, then raises onGetStuck; StopAction fades the clip's weight out. isPlaying gates
 * both, so repeated calls of either do nothing until the other has run.
 */
using UnityEngine;

public class AI_A_GetStuck : AI_Action {
    public AudioPlayer audioPlayer;
    public AudioAsset[] stuckSounds;

    public Animation animation;
    public string[] stuckAnimations = new string[2] { "death1", "death1" };
    private string currentAnimation = string.Empty;

    public bool isPlaying { get; private set; }

    public EventInfo onGetStuck = new EventInfo();

    public void DoAction() {
        GetStuck();
    }
    public void StopAction() {
        GetUnstuck();
    }

    private void GetStuck() {
        if (isPlaying) return;

        isPlaying = true;

        currentAnimation = Arrays.PickRandom(stuckAnimations);
        AnimationState anis = animation[currentAnimation];
        // Layer 1, as the stun clips: the movement clips cross-faded on layer 0 cannot cut it short.
        anis.layer = 1;
        anis.normalizedTime = 0.0f;
        animation.CrossFade(currentAnimation, 0.1f);

        AudioAsset stuckSound = Arrays.PickRandom(stuckSounds);
        // Without an AudioPlayer, the sound is played through Blast at the root's position.
        if (audioPlayer == null) {
            AudioPlayer.Blast(stuckSound, rootTransform.position);
        } else {
            audioPlayer.PlayAsset(stuckSound);
        }

        onGetStuck.Invoke();
    }

    private void GetUnstuck() {
        if (!isPlaying) return;

        isPlaying = false;

        // Drops the clip's weight to 0 so the lower-layer clips show again.
        animation.Blend(currentAnimation, 0.0f);
    }
}
