/*
 * Side-on movement driven by root motion. Each Update reads input through CharacterInput along the
 * action axis's right vector and works out the crouch amount, then takes one of two branches. On a
 * slidable surface it slides: it accelerates along the slope, pulls toward the ground height and
 * raises the sliding events that the grounded checker uses to hold grounding. Otherwise it walks:
 * it blends the idle, run and crouch clips, turns toward input, applies gravity and any leftover
 * slide, and adds either the root-motion displacement on the ground or momentum plus air control
 * in the air. The final move goes through PlatformChecker.Move. Jumps run in a coroutine that
 * waits out the pre-jump clip, adds the impulse and then waits for landing.
 */
using UnityEngine;
using System.Collections;

public class CharacterMovementRMC : CharacterScript {
	const float MOVE_THRESHOLD = 0.001f;

	public CharacterInput characterInput;
	ActionAxis _actionAxis;
	public ActionAxis actionAxis {
		get {
			// The action axis is found by its tag on first use and cached.
			return _actionAxis = _actionAxis ?? Hierarchy.GetComponentWithTag <ActionAxis>();
		}
	}

	public CharacterCombatController combat;
	
	public string horizontalInputAxis = "Horizontal";
	public string verticalInputAxis = "Vertical";
	
	public string idleAnimation = "IdleHostile";
	public string runningAnimation = "Running";
	public string crouchedIdleAnimation = "CrouchedIdle";
	public string crouchedRunningAnimation = "CrouchedWalkDisplaced";
	public string jumpButton = "Jump";
	RMCComputer _computer;
	public RMCComputer computer {
		get {
			if(_computer == null) {
				_computer = GetComponentInChildren<RMCComputer>();
			}
			return _computer;
		}
	}



	public float rotationSpeed = 8;
	public float inAirRotationSpeed = 3;
	public float inAirMoveSpeed = 1;

	public float momentumMultiplier = 1;
	public float gravityMultiplier = 1;
	public string prejumpAnimation = "Jump pre";
	public string slidingAnimation = "Special4-Earthquake";

	public bool jumping { get; private set; }
	
	public float crouchAmount { get; private set; }
	/// <summary>
	/// Above 0.6, the character counts as crouching.
	/// </summary>
	public bool isCrouching {
		get {
			return crouchAmount > 0.6f;
		}
	}

	public float minSlideSpeed = 10;
	public float maxSlideSpeed = 20;
	public float slideAcceleration = 2;

	Vector2 inputVector;
	Vector3 verticalVelocity;
	Vector3 slideVelocity;
	Vector3 maxSlideVelocity;
	float momentum;

	PlatformChecker platformChecker;
	CharacterSquashedChecker squashed;
	Vector3Constraint constraint;
	protected float actualRotationSpeed {
		get {
			return character.ground.isGroundedRaw ? rotationSpeed : inAirRotationSpeed;
		}
	}

	public bool walking {
		get {
			return character.ground.isGrounded && !jumping && !prejumping && !sliding;
		}
	}

	bool _sliding;
	public bool sliding {
		get {
			return _sliding;
		}
		private set {
			// Events fire only on a real change, so setting the same value each frame raises
			// nothing.
			if(value != _sliding) {
				_sliding = value;
				if(value) {
					onStartSliding.Invoke();
				}
				else {
					onStopSliding.Invoke();
				}
			}

		}
	}

	public EventInfo onStartSliding = new EventInfo();
	public EventInfo onStopSliding = new EventInfo();

	bool prejumping;
	void Start() {
		// When the computer is managed externally, this component initializes it here and drives
		// it in Update and LateUpdate.
		if(computer.isManagedExternally) {
			computer.Initialize();
		}
		platformChecker = GetComponent<PlatformChecker>();
		squashed = GetComponent<CharacterSquashedChecker>();
	}

	public float requiredHeightForJump = 2.6f;
	public float jumpForce = 10;

	void Update() {
		Vector3 refr = actionAxis.right;
		inputVector = new Vector2(characterInput.GetAxis(horizontalInputAxis), characterInput.GetAxis(verticalInputAxis));
		// Only horizontal input moves the character; vertical input is used for crouching.
		float moveAmountX = Mathf.Abs(inputVector.x);

		Vector3 move = Vector3.zero;
		// Only downward input crouches. For example, y -0.5 gives 0.5 and y 0.3 gives 0.
		crouchAmount = -Mathf.Clamp(inputVector.y, -1, 0);
		// A forced crouch from the squash checker wins when it is deeper than the player's own
		// crouch.
		if(squashed.forcedCrouchAmount > crouchAmount) {
			crouchAmount = squashed.forcedCrouchAmount;
		}

		bool slidThisFrame = false;
		if(character.ground.slidable) {
			// Once sliding, the slide goes on even after raw ground is lost, as long as the
			// surface below is still slidable.
			if(character.ground.isGroundedRaw || sliding) {
				if(!sliding) {
					// The first slide frame starts straight at minSlideSpeed along the slope.
					slideVelocity = character.ground.slideDirection * minSlideSpeed;
				}
				else {
					// Later frames add slideAcceleration per second along the slope, with
					// maxSlideSpeed as the limit.
					slideVelocity = Math.ClampVector(
						slideVelocity + (slideAcceleration * character.ground.slideDirection * Time.deltaTime), maxSlideSpeed
					);
				}
				// The exit speed is recorded so the leftover slide can decay from it after the
				// slide ends.
				maxSlideVelocity = slideVelocity;

				move = slideVelocity * Time.deltaTime;
				// This step is not scaled by time. It closes 99% of the gap to the ground each
				// frame: a root 0.5 above the ground gets -0.495 added.
				move.y += 0.99f * (character.ground.groundY - character.rootTransform.position.y);

				character.animations.Blend(slidingAnimation, 1);
				character.animations.Blend(runningAnimation, 0);
				character.animations.Blend(idleAnimation, 0);
				character.animations.Blend(crouchedIdleAnimation, 0);
				character.animations.Blend(crouchedRunningAnimation, 0);
				character.animations.SyncLayer(0);

				// Setting sliding here raises onStartSliding on the first slide frame only.
				sliding = true;

				character.rootTransform.forward = Vector3.Slerp(
					character.rootTransform.forward, Math.FlattenY(character.ground.slideDirection), actualRotationSpeed * Time.deltaTime
				);

				slidThisFrame = true;
			}
		}

		if(!slidThisFrame) {
			// A jump needs the character not to be blocking and to have at least
			// requiredHeightForJump of headroom.
			if(!combat.isBlocking && squashed.ceilingHeight >= requiredHeightForJump) {
				if(characterInput.GetButtonDown(jumpButton)) {
					// Momentum is the horizontal speed scaled by how far the stick is pushed. For
					// example, speed 6 with input 0.5 gives 3.
					momentum = Math.FlattenY(character.velocity).magnitude * moveAmountX;
					StartCoroutine(Jump());
				}
			}

			// runAmount holds 1 - moveAmountX and weights the idle clips. For example, moveAmountX
			// 0.25 with no crouch gives idle 0.75 and running 0.25.
			float runAmount = 1 - moveAmountX;
			float notCrouched = (1 - crouchAmount);
			character.animations.Blend(idleAnimation, notCrouched * runAmount, 0);
			character.animations.Blend(runningAnimation, notCrouched * moveAmountX);
			character.animations.Blend(crouchedIdleAnimation, crouchAmount * runAmount, 0);
			character.animations.Blend(crouchedRunningAnimation, crouchAmount * moveAmountX, 0);
			character.animations.Blend(slidingAnimation, 0);
			character.animations.SyncLayer(0);

			if(moveAmountX >= MOVE_THRESHOLD) {
				Vector3 desiredDirection = inputVector.x * refr;
				character.rootTransform.forward = Vector3.Slerp(
					character.rootTransform.forward, desiredDirection.normalized, actualRotationSpeed * Time.deltaTime
				);
			}
			
			if(computer.isManagedExternally) {
				computer.ComputeRootMotion();
			}

			verticalVelocity += Physics.gravity * gravityMultiplier * Time.deltaTime;
			// move restarts from gravity here, dropping any value carried over from above.
			move = verticalVelocity * Time.deltaTime;

			// On leaving a slide, its vertical speed passes into verticalVelocity and only the
			// horizontal part carries on. Clearing sliding raises onStopSliding.
			if(sliding) {
				verticalVelocity.y = slideVelocity.y;
				slideVelocity.y = 0;
				maxSlideVelocity.y = 0;
				sliding = false;
			}
			// Each frame removes maxSlideVelocity × deltaTime. Because that is the exit speed, the
			// leftover slide falls to zero in about one second whatever its size.
			if(slideVelocity.sqrMagnitude > 0) {
				move += slideVelocity * Time.deltaTime;
				Vector3 decel = maxSlideVelocity * Time.deltaTime;
				if(decel.sqrMagnitude < slideVelocity.sqrMagnitude) {
					slideVelocity -= decel;
					if(slideVelocity.sqrMagnitude < 0.1f) {
						slideVelocity = Vector3.zero;
					}
				}
				else {
					slideVelocity = Vector3.zero;
				}
			}

			// Before the impulse, the prejumping flag keeps the character on the grounded path.
			bool jumpLaunched = jumping && !prejumping;
			if(character.ground.isGrounded && !jumpLaunched) {
				if(!computer.applyMotionToRootTransform) { //if the underlying computer won't take care of the motion, we do it
					move += character.rootTransform.TransformDirection(computer.deltaPosition);
				}
			}
			else {
				// In the air, the move is the jump-time momentum along the current facing.
				Vector3 momentumMove = momentum * momentumMultiplier * character.rootTransform.forward;
				move += momentumMove * Time.deltaTime;

				// Air control adds only the part of the input that lies along the facing.
				move += (Vector3.Project(refr * inputVector.x, character.rootTransform.forward)) * inAirMoveSpeed * Time.deltaTime;
			}
		}

		// Every branch's move goes through the platform checker.
		platformChecker.Move(move);
		if(character.ground.isGroundedRaw) {
			verticalVelocity = Vector3.zero;
		}
	}

	void LateUpdate() {
		// The pelvis is reset after this frame's root motion has been computed.
		if(computer.isManagedExternally) {
			computer.ResetPelvisPosition();
		}
	}
	
	IEnumerator Jump() {
		// The jump is ignored while a jump is running or when not grounded.
		if(jumping || !character.ground.isGrounded) {
			yield break;
		}
		prejumping = true;
		jumping = true;
		AnimationState aState = character.animations[prejumpAnimation];
		// ClampForever lets normalizedTime reach 1 and stay there, ending the wait.
		aState.wrapMode = WrapMode.ClampForever;
		aState.normalizedTime = 0;
		while(aState.normalizedTime < 1) {
			character.animations.Blend(prejumpAnimation, 0.9f);
			yield return null;
		}
		character.animations.Blend(prejumpAnimation, 0);
		verticalVelocity += Vector3.up * jumpForce;
		// prejumping stays true for one more frame after the impulse, so that frame still takes
		// the grounded path.
		yield return null;
		prejumping = false;
		bool didBumpHead = false;
		// jumping stays true until raw ground returns, which blocks a new jump in mid-air.
		while(!character.ground.isGroundedRaw) {
			bool hit = (character.controller.collisionFlags & CollisionFlags.Above) != 0;
			if(hit && !didBumpHead) {
				// The first ceiling hit keeps a tenth of the vertical speed, so an upward 8
				// becomes 0.8, and this happens once per jump.
				verticalVelocity.y *= 0.1f;
				didBumpHead = true;
			}
			yield return null;
		}
		jumping = false;
	}
	
	void OnDrawGizmosSelected() {
		if(squashed != null) {
			bool canJump = squashed.ceilingHeight >= requiredHeightForJump;
			Color c = canJump? Color.green : Color.red;
			c.a = 0.5f;
			Gizmos.color = c;
			// The sphere sits at the lower of the ceiling and the required height. It is green
			// when there is room to jump and red when there is not.
			Gizmos.DrawSphere(character.rootTransform.position + Vector3.up * Mathf.Min(squashed.ceilingHeight, requiredHeightForJump), 0.15f);
		}
	}
}
