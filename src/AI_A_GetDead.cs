/*
 * Plays one randomly chosen death clip from its start, with a cross-fade, when DoAction is called.
 */
using UnityEngine;

public class AI_A_GetDead : AI_Action {
    public Animation animation;
    public string[] deathAnimations = new string[2] { "death1", "death1" };
    private string currentAnimation = string.Empty;

    public void DoAction() {
        Die();
    }

    private void Die() {
        currentAnimation = Arrays.PickRandom(deathAnimations);
        AnimationState anis = animation[currentAnimation];
        // Rewinding makes a clip that already played start again from its first frame.
        anis.normalizedTime = 0.0f;
        animation.CrossFade(currentAnimation);
    }
}
