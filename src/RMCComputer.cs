using UnityEngine;

/// <summary>
/// Root motion: how far the playing clips carry the character's root this frame. deltaPosition is
/// in the root's local space; the clips' rootVelocity is summed by weight and speed.
/// </summary>
public class RMCComputer : CharacterScript {
	/// <summary>
	/// When set, the owner (CharacterMovementRMC) calls Initialize, ComputeRootMotion and
	/// ResetPelvisPosition; otherwise this component does it itself.
	/// </summary>
	public bool isManagedExternally = true;
	/// <summary>
	/// When set, the computed motion is applied to the root here instead of by the owner.
	/// </summary>
	public bool applyMotionToRootTransform = false;
	/// <summary>
	/// The bone whose horizontal drift is taken back after the animation has moved it.
	/// </summary>
	public Transform pelvis;

	public Vector3 deltaPosition { get; private set; }

	Animation anim;
	Vector3 pelvisPosition;

	void Start() {
		if (!isManagedExternally) {
			Initialize();
		}
	}

	void Update() {
		if (!isManagedExternally) {
			ComputeRootMotion();
		}
	}

	void LateUpdate() {
		if (!isManagedExternally) {
			ResetPelvisPosition();
		}
	}

	public void Initialize() {
		anim = character.GetComponentInChildren<Animation>();
		if (pelvis != null) {
			pelvisPosition = pelvis.localPosition;
		}
	}

	public void ComputeRootMotion() {
		Vector3 delta = Vector3.zero;
		foreach (AnimationState state in anim) {
			if (state.enabled && state.weight > 0) {
				delta += state.clip.rootVelocity * (state.weight * state.speed * Time.deltaTime);
			}
		}
		deltaPosition = delta;
		if (applyMotionToRootTransform) {
			character.rootTransform.position += character.rootTransform.TransformDirection(delta);
		}
	}

	public void ResetPelvisPosition() {
		if (pelvis != null) {
			Vector3 p = pelvis.localPosition;
			pelvis.localPosition = new Vector3(pelvisPosition.x, p.y, pelvisPosition.z);
		}
	}
}
