/*
 * Plays one randomly picked melee attack clip on layer 1 and reports through isPlaying until the
 * clip and an optional wait afterwards have ended. StartAttack does nothing while an attack is
 * running; StopAttack cuts it short, and WaitUntilReady gives callers a coroutine to yield on
 * until isPlaying clears.
 */
using UnityEngine;
using System.Collections;

public class AI_A_AttackMelee : AI_Action {
    public Animation animation;
    public string[] attackAnimations = new string[2] { "attack1", "attack2" };
    public float waitAfterAttack = 0.0f;

    public string currentAnimation { get; private set; }

    public bool isPlaying { get; private set; }

    public void StartAttack() {
        if (!isPlaying) {
            StartCoroutine("DoAttack");
        }
    }

    public void StopAttack() {
        StopCoroutine("DoAttack");
        if (!string.IsNullOrEmpty(currentAnimation)) {
            animation[currentAnimation].normalizedTime += 1.0f;
        }
        isPlaying = false;
    }

    private IEnumerator DoAttack() {
        currentAnimation = Arrays.PickRandom(attackAnimations);
        AnimationState anis = animation[currentAnimation];
        // Layer 1, as the stun clips: the movement clips cross-faded on layer 0 cannot cut it short.
        anis.layer = 1;
        // Rewinding makes a repeated pick of the same clip start from its first frame instead of
        // continuing.
        anis.normalizedTime = 0.0f;
        animation.CrossFade(currentAnimation);

        isPlaying = true;
        while (animation.IsPlaying(currentAnimation)) {
            yield return null;
        }

        Timer timer = new Timer(waitAfterAttack);
        while (timer) {
            yield return null;
        }

        isPlaying = false;
    }

    /// <summary>
    /// Callers can yield on the returned Coroutine; if no attack is playing, WaitForReady ends at
    /// once.
    /// </summary>
    public Coroutine WaitUntilReady() {
        return StartCoroutine("WaitForReady");
    }

    private IEnumerator WaitForReady() {
        while (isPlaying) {
            yield return null;
        }
    }
}
