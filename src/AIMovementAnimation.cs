/*
 * Picks a locomotion clip for a character from how fast and in which direction its transform
 * moves, and cross-fades the legacy Animation component to it. Start finds the Animation in the
 * children, builds a VelocityTracker on the transform, fades to idle and launches the CheckState
 * coroutine, which loops once per frame for the component's lifetime. Each pass reads the tracked
 * velocity, classifies it through FindSpeed and GetWalkDirection, and hands the class to SwitchTo,
 * which cross-fades only when the class changes. Forget pauses classification for a number of
 * frames, and prevForward, saved at the end of each pass, lets FindSpeed measure turning on the
 * spot.
 */
using UnityEngine;
using System.Collections;

public class AIMovementAnimation : MonoBehaviour {
    private Animation animations;
    private AI_A_Grounding grounding;

    // Animations.
    public string walkAnimation;
    public string runAnimation;
    public string idleAnimation;
    public string walkBackAnimation;
    public string strafeLeftAnimation;
    public string strafeRightAnimation;
    public string jumpUp;
    public string fallDown;
    public string rotateIdle;

    // State.
    public float idleThreshold = 0.1f;
    /// <summary>
    /// Speeds from idleThreshold up to this value walk and higher ones run; both are compared
    /// squared against the velocity, so with 0.1 and 2.0 a speed of 1.5 walks and 2.5 runs.
    /// </summary>
    public float walkThreshold = 2.0f;
    /// <summary>
    /// Cosine limit between the flattened move direction and forward, used only when allowStrafe is
    /// set: with 0.7, directions within about 45 degrees of forward count as forward, those roughly
    /// sideways as strafes, and the rest as backward.
    /// </summary>
    public float strafeThreshold = 0.7f;
    public bool allowStrafe;
    public bool allowBackward;
    public bool allowRotate;

    // Current state.
    private SpeedType current = SpeedType.idle;
    /// <summary>
    /// Class last chosen by CheckState; it stays unchanged while Forget frames count down or while
    /// the component is disabled.
    /// </summary>
    public SpeedType currentAnimation {
        get { return current; }
    }

    private VelocityTracker velocityTracker;
    private Vector3 velocity;
    /// <summary>
    /// Class whose clip SwitchTo last cross-faded; CheckState sets it to none while disabled, so
    /// the first enabled pass fades again even if the class has not changed.
    /// </summary>
    private SpeedType runningAnimation;
    /// <summary>
    /// Frames left during which CheckState skips classification; set by Forget and counted down
    /// once per enabled frame.
    /// </summary>
    private int forget;

    /// <summary>
    /// FindSpeed never returns none; it serves only as the "nothing running" marker for
    /// runningAnimation.
    /// </summary>
    public enum SpeedType {
        none,
        idle,
        walk,
        run,
        walkBack,
        strafeRight,
        strafeLeft,
        rotateIdle
    }

    public enum WalkDirection {
        forward,
        backward,
        left,
        right
    }

    protected enum JumpDirection {
        none,
        up,
        down
    }

    private Transform _trans;
    private Transform trans {
        get {
            if (_trans == null) {
                _trans = transform;
            }
            return _trans;
        }
    }
    
    /// <summary>
    /// GetComponentInChildren returns null when no Animation exists below this object, and the
    /// CrossFade call then throws.
    /// </summary>
    private void Start() {
        animations = GetComponentInChildren<Animation>();
        velocityTracker = new VelocityTracker(trans, true);

        animations.CrossFade(idleAnimation);
        StartCoroutine("CheckState");
    }

    private Vector3 prevForward;
    /// <summary>
    /// Draws the facing direction in the current gizmo colour, then the last sampled velocity
    /// direction in cyan.
    /// </summary>
    private void OnDrawGizmos() {
        GizmosUtils.DrawArrowXZ(trans.position, trans.forward);

        Gizmos.color = Color.cyan;
        GizmosUtils.DrawArrowXZ(trans.position, velocity.normalized);
    }

    /// <summary>
    /// Direction is taken from the flattened velocity, but speed comes from the full 3D velocity,
    /// so vertical motion adds to it. Example with the defaults: velocity (0, 0, 1.5) while facing
    /// +z gives sqrSpeed 2.25, which is not below 0.01 but is below 4, and a dot of 1 gives
    /// forward, so the result is walk.
    /// </summary>
    protected SpeedType FindSpeed(Vector3 velocity) {
        Vector3 moveDir = Math.FlattenY(velocity).normalized;
        WalkDirection walkDir = GetWalkDirection(moveDir);

        float sqrSpeed = velocity.sqrMagnitude;
        if (sqrSpeed < (idleThreshold * idleThreshold)) {
            if (allowRotate) {
                // Change of the forward unit vector per second; at 60 fps the 0.05 limit is passed
                // by a per-frame turn above about 0.05 degrees.
                Vector3 rotationVelocity = (trans.forward - prevForward) / Time.deltaTime;
                float rotationSpeed = rotationVelocity.magnitude;
                if (rotationSpeed > 0.05f) {
                    return SpeedType.rotateIdle;
                } else {
                    return SpeedType.idle;
                }
            } else {
                return SpeedType.idle;
            }
        } else if (sqrSpeed < (walkThreshold * walkThreshold)) {
            // Currently walking.
            if (walkDir == WalkDirection.forward) {
                return SpeedType.walk;
            } else if (walkDir == WalkDirection.backward) {
                return SpeedType.walkBack;
            } else if (walkDir == WalkDirection.right) {
                return SpeedType.strafeRight;
            } else if (walkDir == WalkDirection.left) {
                return SpeedType.strafeLeft;
            } else {
                return SpeedType.walk;
            }
        } else {
            // Running.
            if (walkDir == WalkDirection.forward) {
                return SpeedType.run;
            } else if (walkDir == WalkDirection.backward) {
                // No running clip exists for backward or sideways motion, so fast movement in
                // those directions keeps the walk-back and strafe classes.
                return SpeedType.walkBack;
            } else if (walkDir == WalkDirection.right) {
                return SpeedType.strafeRight;
            } else if (walkDir == WalkDirection.left) {
                return SpeedType.strafeLeft;
            } else {
                return SpeedType.run;
            }
        }
    }
    
    /// <summary>
    /// Without strafing, only the sign of the dot decides, and only when allowBackward is set; with
    /// strafing, a dot above strafeThreshold is forward, one strictly between plus and minus the
    /// threshold is a side picked by the dot with trans.right, and the rest is backward when
    /// allowed, otherwise forward.
    /// </summary>
    private WalkDirection GetWalkDirection(Vector3 moveDirection) {
        float dot = Vector3.Dot(moveDirection, trans.forward);

        if (!allowStrafe) {
            if (!allowBackward) {
                return WalkDirection.forward;
            }

            // A dot of exactly zero, pure sideways motion, is not negative and so counts as
            // forward here.
            if (dot < 0) {
                return WalkDirection.backward;
            }
        } else {
            // Strafe and backward allowed.
            if (dot > strafeThreshold) {
                return WalkDirection.forward;
            }
            if (dot < strafeThreshold && dot > -strafeThreshold) {
                float rightDot = Vector3.Dot(trans.right, moveDirection);
                // A rightDot of zero falls to the left side.
                if (rightDot > 0) {
                    return WalkDirection.right;
                } else {
                    return WalkDirection.left;
                }
            }
            
            if (allowBackward) {
                return WalkDirection.backward;
            }
        }
        return WalkDirection.forward;
    }

    /// <summary>
    /// A class with no case here, such as none, plays nothing but is still stored as
    /// runningAnimation.
    /// </summary>
    protected void SwitchTo(SpeedType t) {
        if (t != runningAnimation) {
            switch (t) {
                case SpeedType.walk:
                    animations.CrossFade(walkAnimation);
                    break;
                case SpeedType.run:
                    animations.CrossFade(runAnimation);
                    break;
                case SpeedType.walkBack:
                    animations.CrossFade(walkBackAnimation);
                    break;
                case SpeedType.strafeLeft:
                    animations.CrossFade(strafeLeftAnimation);
                    break;
                case SpeedType.strafeRight:
                    animations.CrossFade(strafeRightAnimation);
                    break;
                case SpeedType.idle:
                    animations.CrossFade(idleAnimation);
                    break;
                case SpeedType.rotateIdle:
                    animations.CrossFade(rotateIdle);
                    break;
            }
            runningAnimation = t;
        }
    }

    /// <summary>
    /// Loops every frame even while the component is disabled, so prevForward stays current and
    /// re-enabling resumes at once.
    /// </summary>
    private IEnumerator CheckState() {
        while (true) {
            if (enabled) {
                velocity = velocityTracker.velocity;
                // Tested before the decrement: after Forget(3), three enabled frames skip
                // classification and the fourth classifies.
                if (forget == 0) {
                    SpeedType speed = FindSpeed(velocity);
                    SwitchTo(speed);
                    current = speed;
                }
                if (forget > 0) {
                    --forget;
                }
            } else {
                runningAnimation = SpeedType.none;
            }
            prevForward = trans.forward;
            yield return null;
        }
    }

    /// <summary>
    /// Replaces any count still running rather than adding to it.
    /// </summary>
    public void Forget(int frames) {
        forget = frames;
    }
}
