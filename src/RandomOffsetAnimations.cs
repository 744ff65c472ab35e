/*
 * On Start, moves each listed animation state to a random point in its cycle and optionally scales
 * its playback speed by a random factor. Names with no matching state are logged and skipped.
 */
using UnityEngine;

public class RandomOffsetAnimations : MonoBehaviour {
    public Animation animation;
    public string[] animationsToRandomize;
    public bool randomizePlaybackSpeed;
    public float minimumSpeedFactor = 0.9f;
    public float maximumSpeedFactor = 1.1f;

	// Use this for initialization
	private void Start () {
        foreach(string animationName in animationsToRandomize) {
            var animationState = animation[animationName];
            if (animationState != null) {
                // set a random offset for the starting point of the animation
                animationState.normalizedTime = Random.value;
                
                if(randomizePlaybackSpeed) {
                    // Multiplies the existing speed, so with the defaults the speed changes by a
                    // factor between 0.9 and 1.1.
                    animationState.normalizedSpeed *= Random.Range(minimumSpeedFactor, maximumSpeedFactor);
                }    
            } else {
                Debug.Log("Animation '" + animationName + "' was not found!");
            }
        }    
	}
}
