/*
 * Moves the character relative to a reference transform using Unity's Input directly. Axis input
 * is clamped with Math.ClampVector, mapped onto the reference's flattened and normalized forward
 * and right, and scaled by moveSpeed. Accumulated vertical velocity from gravity and jumps is
 * added before the controller moves. The body then turns toward the horizontal part of the move. A
 * jump press on the ground starts a coroutine that plays the pre-jump animation and then adds
 * jumpForce upward.
 */
using UnityEngine;
using System.Collections;

public class CharacterMovement : CharacterScript {
	const float MOVE_THRESHOLD = 0.01f;
	
	public string horizontalInputAxis = "Horizontal";
	public string verticalInputAxis = "Vertical";
	

	public float momentumMultiplier = 1;
	public float gravityMultiplier = 1;
	public float moveSpeed = 9;
	public float rotationSpeed = 8;
	public float inAirMoveSpeed = 1;
	public float inAirRotationSpeed = 3;
	public float jumpForce = 10;
	public string jumpButton = "Jump";
	
	public string prejumpAnimation = "Jump pre";
	public string jumpUpAnimation = "Jump up";
	public string jumpDownAnimation = "Jump down";
	public string jumpLandAnimation = "Jump land";

	public Transform referenceTransform;

	Vector2 inputVector;
	Vector3 verticalVelocity;
	bool prejumping;

	VerticalDirection vertDir;

	/// <summary>
	/// Turning uses the raw ground state, so the slower air rate applies from the first frame off
	/// the ground.
	/// </summary>
	protected float actualRotationSpeed {
		get {
			return character.ground.isGroundedRaw ? rotationSpeed : inAirRotationSpeed;
		}
	}
	
	void Update() {
		// Using the smoothed isGrounded allows a jump press for a short time after leaving an
		// edge.
		if(character.ground.isGrounded && Input.GetButtonDown(jumpButton)) {
			StartCoroutine(Prejump());
		}
		inputVector = new Vector2(Input.GetAxis(horizontalInputAxis), Input.GetAxis(verticalInputAxis));
		inputVector = Math.ClampVector(inputVector, 1);

		Vector3 referenceForward;
		Vector3 referenceRight;
		// Without a reference transform, input maps onto the world axes.
		if(referenceTransform == null) {
			referenceForward = Vector3.forward;
			referenceRight = Vector3.right;
		}
		else {
			referenceForward = Math.FlattenY(referenceTransform.forward).normalized;
			referenceRight = Math.FlattenY(referenceTransform.right).normalized;
		}

		// This is a velocity. For example, full right input with moveSpeed 9 at 60 frames per
		// second moves 9 / 60 = 0.15 units a frame.
		Vector3 move = ((inputVector.x * referenceRight) + (inputVector.y * referenceForward)) * moveSpeed;
		
		// Gravity builds up in verticalVelocity frame by frame and is cleared only on raw ground,
		// so the fall speed grows the longer the character is airborne.
		verticalVelocity += Physics.gravity * gravityMultiplier * Time.deltaTime;
		move += verticalVelocity;

		character.controller.Move(move * Time.deltaTime);
		Vector3 flatDir = Math.FlattenY(move);
		// Near-zero moves are skipped so a tiny vector is never normalized and the facing holds
		// still.
		if(flatDir.sqrMagnitude > 0.0001f) {
			character.rootTransform.forward = Vector3.Slerp(
				character.rootTransform.forward, flatDir.normalized, actualRotationSpeed * Time.deltaTime
			);
		}

		if(character.ground.isGroundedRaw) {
			// The clear comes after the move. The jump impulse is added by the coroutine, which
			// resumes after Update, so the impulse is still present for the next frame's move.
			verticalVelocity = Vector3.zero;
		}
	}

	

	IEnumerator Prejump() {
		// The guard stops a second press from starting another pre-jump while one is playing.
		if(prejumping) {
			yield break;
		}
		prejumping = true;
		AnimationState anim = character.animations[prejumpAnimation];
		anim.normalizedTime = 0;
		while(anim.normalizedTime < 1) {
			// The blend is reapplied each frame while the pre-jump clip plays.
			character.animations.Blend(prejumpAnimation, 0.7f);
			yield return null;
		}
		character.animations.Blend(prejumpAnimation, 0);
		verticalVelocity += Vector3.up * jumpForce;
		prejumping = false;
	}
	
	/// <summary>
	/// Chooses the jump clip from the ground state and vertical speed. The landing clip restarts
	/// only when the previous state was falling.
	/// </summary>
	void CheckJumpAnimations() {
		if(character.ground.isGrounded) {
			if(vertDir == VerticalDirection.DOWN) {
				character.animations[jumpLandAnimation].normalizedTime = 0;
				character.animations.Blend(jumpLandAnimation, 0.7f);
			}
			character.animations.Blend(jumpUpAnimation, 0);
			character.animations.Blend(jumpDownAnimation, 0);
			vertDir = VerticalDirection.NONE;
		}
		else if(character.velocity.y > 0) {
			character.animations.Blend(jumpUpAnimation, 1);
			vertDir = VerticalDirection.UP;
		}
		else {
			character.animations.Blend(jumpDownAnimation, 1);
			vertDir = VerticalDirection.DOWN;
		}
	}
}
