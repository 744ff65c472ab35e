/*
 * Picks a ground movement clip (idle, walk or run) and the jump clips from the transform's
 * velocity, checked once per frame by a coroutine started in Start. Speed is classified against
 * idleThreshold and walkThreshold. Clips are crossfaded only when the chosen type differs from
 * runningAnimation, which records the clip currently faded in. Forget suspends classification for
 * a number of frames, and disabling the component resets runningAnimation so the clip is faded in
 * again on re-enable.
 */
using UnityEngine;
using System.Collections;

public class CharacterMovementAnimation: MonoBehaviour {
    protected enum JumpDirection {
        none,
        up,
        down,
    }

    public enum HorizontalDirection {
        none,
        forward,
        backward,
        right,
        left,
    }

    public enum SpeedType {
        none,
        idle,
        walk,
        run,
    }
    
    private Animation animations;
    private GroundedChecker groundedChecker;
    private Transform trans;
    
    public string walkAnimation;
    public string runAnimation;
    public string idleAnimation;
    public string jumpUp;
    public string fallDown;
    
    private JumpDirection jumpDir;
    private VelocityTracker velocityTracker;
    private SpeedType runningAnimation;
    private bool hasJump;
    private int forget = 0; // how long to forget the currently running animation.
    
    public bool allowStrafe;
    public float idleThreshold = 0.1f;
    public float walkThreshold = 2.0f;
    
    public SpeedType currentAnimation {
        get {
            return current;
        }   
    }
    
    /// <summary>
    /// Holds the last classified speed, which can differ from runningAnimation, the clip last faded
    /// in.
    /// </summary>
    private SpeedType current = SpeedType.idle;
    public float strafeThreshold = 0.7f;
    
    private void Start() {
        animations = GetComponentInChildren<Animation>();
        groundedChecker = GetComponentInChildren<GroundedChecker>();
        trans = transform;
        velocityTracker = new VelocityTracker(trans, true);
        animations.CrossFade(idleAnimation);
        
        StartCoroutine("CheckState");
        // Jump clips are used only when both names are set.
        hasJump = !string.IsNullOrEmpty(jumpUp) && !string.IsNullOrEmpty(fallDown);
    }
    
    protected SpeedType FindSpeed(Vector3 velocity) {
        float squaredVelocity = velocity.sqrMagnitude;
        // Comparing squared values avoids a square root. Example with thresholds 0.1 and 2: speed
        // 0.05 is idle, 1.5 is walk and 3 is run.
        if (squaredVelocity < idleThreshold * idleThreshold) {
            return SpeedType.idle;
        }
        
        if (squaredVelocity < walkThreshold * walkThreshold) {
            return SpeedType.walk;
        }

        return SpeedType.run;
    }
    
    private HorizontalDirection FindDirectionHorizontal(Vector3 velocityVector) {
        // no horizontal movement
        if (Math.FlattenY(velocityVector).sqrMagnitude < 0.0001f) {
            return HorizontalDirection.none;
        }

        var velocity = Math.FlattenY(velocityVector).normalized;
        // forward is the cosine between facing and the flattened movement, from -1 to 1. With
        // allowStrafe off, maxStrafe is -1, so every direction except exactly backward counts as
        // forward and the sideways checks are not reached. With strafeThreshold 0.7, movement 60°
        // off facing (cosine 0.5) falls through to right or left.
        var forward = Vector3.Dot(trans.forward, velocity);
        // if allowStrafe is enabled, allow some off-path movement
        var maxStrafe = allowStrafe ? strafeThreshold : -1.0f;
        
        // moving forwawrd (or maybe slightly on the side)
        if (forward > maxStrafe) {
            return HorizontalDirection.forward;   
        }
        
        // moving backward
        if (forward < -maxStrafe) {
            return HorizontalDirection.backward;
        }

        var right = Vector3.Dot(trans.right, velocity);
        if (right > 0.0f) { // moving right
            return HorizontalDirection.right;
        }
        return HorizontalDirection.left;
    }
    
    protected void SetJumpDir(JumpDirection dir) {
        if (dir == jumpDir) {
            return;
        }
        // The jump clips' crossfade fades the movement clip out, so it is marked as not running
        // and SwitchTo fades it back in after landing.
        if (dir == JumpDirection.up) {
            animations.CrossFade(jumpUp);
            runningAnimation = SpeedType.none;
        } else if (dir == JumpDirection.down) {
            animations.CrossFade(fallDown);
            runningAnimation = SpeedType.none;
        } else {
            // Reached only when landing from up or down, since an unchanged direction returns
            // early; the active jump clip is faded to zero weight.
            if (jumpDir == JumpDirection.up) {
                animations.Blend(jumpUp, 0.0f);
            } else {
                animations.Blend(fallDown, 0.0f);
            }
        }
        jumpDir = dir;
    }

    protected void SwitchTo(SpeedType t) {
        // Returning early on an equal type keeps the clip from being crossfaded again every frame.
        if (t == runningAnimation) {
            return;
        }
        // none has no case, so it only updates runningAnimation.
        switch (t) {
            case SpeedType.walk:
                animations.CrossFade(walkAnimation);
                break;
            case SpeedType.run:
                animations.CrossFade(runAnimation);
                break;
            case SpeedType.idle:
                animations.CrossFade(idleAnimation);
                break;
        }
        runningAnimation = t;
    }
    
    private IEnumerator CheckState() {
        while (true) {
            if (enabled) {
                Vector3 velocity = velocityTracker.velocity;
                if (forget == 0) {
                    SpeedType speed = FindSpeed(velocity);
                    if (groundedChecker.isGrounded) {
                        // only higher speeds overwrite a standing still idle animation
                        if (speed == SpeedType.walk || speed == SpeedType.run) {
                            SwitchTo(speed);
                        } else {
                            // current still holds the previous frame's classification, so idle
                            // takes over only after two idle frames in a row, and a single slow
                            // frame while moving keeps the walk or run clip.
                            if (current == SpeedType.idle) {
                                SwitchTo(speed);
                            }
                        }
                        SetJumpDir(JumpDirection.none);
                    } else {
                        if (hasJump) {
                            // Rising velocity picks the up clip; zero or falling velocity picks
                            // the down clip.
                            if (velocity.y > 0.0f) {
                                SetJumpDir(JumpDirection.up);
                            } else {
                                SetJumpDir(JumpDirection.down);
                            }
                        }
                    }
                    current = speed;
                }
                // Counts down after the check, so Forget(3) skips classification on the next three
                // iterations.
                if (forget > 0) {
                    --forget;
                }
            } else {
                // if disabled, reset the animation
                runningAnimation = SpeedType.none;
            }
            yield return null;
        }
    }
    
    public void Forget(int frames) {
        // A new call replaces any remaining count rather than adding to it.
        forget = frames;
    }
}
