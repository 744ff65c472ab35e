/*
 * Drives flying animation blend weights from player input and vertical speed, in a coroutine
 * started in Awake that runs each frame. Steering splits into left and right weights and throttle
 * into slow and fast weights. Vertical velocity from a VelocityTracker becomes the up and down
 * weights, and whatever remains of 1 goes to idle. All seven weights are blended with blendTime,
 * after which each layer in syncLayers is synced.
 */
using UnityEngine;
using System.Collections;
using System;

public class PegasusMovementAnimation : MonoBehaviour 
{
    private CharacterAnimationSets _anim;

    public CharacterAnimationSets anim
    {
        get
        {
            if (_anim == null)
            {
                _anim = GetComponentInChildren<CharacterAnimationSets>();
            }
            return _anim;
        }
    }

    public PegasusInput input;

    /// <summary>
    /// Passed to every Blend call each frame.
    /// </summary>
    public float blendTime = 0f;

    public WeightedAnimation defaultAnimation = new WeightedAnimation("Flying-Idle");

    public WeightedAnimation speedUpAnimation = new WeightedAnimation("Flying-Fast");

    public WeightedAnimation slowDownAnimation = new WeightedAnimation("Flying-Slow");

    public WeightedAnimation leftAnimation = new WeightedAnimation("Flying-Left");

    public WeightedAnimation rightAnimation = new WeightedAnimation("Flying-Right");

    public WeightedAnimation upAnimation = new WeightedAnimation("Flying-Up");

    public WeightedAnimation downAnimation = new WeightedAnimation("Flying-Down");

    /// <summary>
    /// Vertical speed in units per second at which the up or down blend reaches its maxWeight.
    /// </summary>
    public float verticalAnimationLimit = 3f;
    public float turningAnimationLimit = 90f;

    /// <summary>
    /// Each listed layer index is synced after the blends on every frame.
    /// </summary>
    public int[] syncLayers = new int[1] { 0 };

    /// <summary>
    /// Serializable, so the name and maxWeight of each entry can be edited in the inspector.
    /// </summary>
    [Serializable]
    public class WeightedAnimation
    {
        public string animation;
        public float maxWeight = 1f;

        public WeightedAnimation(string animation) : this(animation, 1f) { }

        public WeightedAnimation(string animation, float maxWeight)
        {
            this.animation = animation;
            this.maxWeight = maxWeight;
        }
    }

	void Awake () 
    {	
        StartCoroutine("Run");
	}

    IEnumerator Run()
    {
        Transform t = transform;
        // Tracks this transform's velocity; only the y component is read.
        VelocityTracker veloTracker = new VelocityTracker(t);
        while (true)
        {
            float idle = 1f;            

            // Negative steering is clamped to the range -1 to 0 and negated, so steering -0.5 with
            // maxWeight 1 gives left 0.5 and right 0.
            float left = Mathf.Clamp(input.steering, -1f, 0f) * -leftAnimation.maxWeight;
            idle -= left;
            
            float right = Mathf.Clamp(input.steering, 0f, 1f) * rightAnimation.maxWeight;
            idle -= right;

            float backward = Mathf.Clamp(input.throttle, -1f, 0f) * -slowDownAnimation.maxWeight;
            idle -= backward;

            float forward = Mathf.Clamp(input.throttle, 0f, 1f) * speedUpAnimation.maxWeight;
            idle -= forward;

            float speed = veloTracker.velocity.y;
            // Example: rising at 1.5 with limit 3 and maxWeight 1 gives up 0.5; speeds at or above
            // the limit cap at maxWeight.
            float up = Mathf.Clamp(speed / verticalAnimationLimit, 0f, 1f) * upAnimation.maxWeight;
            idle -= up;
            
            // Mirrors up: falling at 1.5 with a limit of 3 gives down 0.5.
            float down = -Mathf.Clamp(speed / verticalAnimationLimit, -1f, 0f) * downAnimation.maxWeight;
            idle -= down;

            // The weights can add up to more than 1; steering 1 and throttle 1 give idle 1 - 1 - 1
            // = -1, which is clamped to 0.
            idle = Mathf.Clamp01(idle);

            anim.Blend(leftAnimation.animation, left, blendTime);
            anim.Blend(rightAnimation.animation, right, blendTime);
            anim.Blend(speedUpAnimation.animation, forward, blendTime);
            anim.Blend(slowDownAnimation.animation, backward, blendTime);
            anim.Blend(upAnimation.animation, up, blendTime);
            anim.Blend(downAnimation.animation, down, blendTime);
            anim.Blend(defaultAnimation.animation, idle, blendTime);
            foreach (int layer in syncLayers)
            {
                anim.SyncLayer(layer);
            }
            // One pass per frame; the loop has no exit, so it runs until the coroutine is stopped.
            yield return null;
        }
    }
}
