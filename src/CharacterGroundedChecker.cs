/*
 * A coroutine runs every frame and casts a ray down from the character, recording the surface
 * below: its tag, collider, height and, on slidable surfaces, the slide direction. It also keeps
 * two grounded states. The raw state comes from the character controller, or from an override that
 * stays on between the movement component's start-sliding and stop-sliding events. The smoothed
 * isGrounded stays true for keepGroundedFor seconds after the raw state drops. On each grounded
 * frame, the drop from the last grounded position is measured. That position is also reset on
 * respawn.
 */
using System.Collections;
using UnityEngine;

using Interval = UnityEngine.Vector2;

public class CharacterGroundedChecker : GroundedChecker {
	public string slidableTag;
	public LayerMask mask;
	bool overrideGroundedRaw = false;
	public bool slidable {get; private set;}
	Collider _groundCollider;
	public Vector3 slideDirection {get; private set;}
	public float groundY {get; private set;}
	public override bool isGrounded { get; protected set; }
	public float keepGroundedFor = 0.01f;
	public Collider groundCollider {
		get {
			return _groundCollider;
		}
		private set {
			_groundCollider = value;
		}
	}
	public float deathFallDistance = 2f;

	/// <summary>
	/// While the override is set, sliding counts as grounded even when the controller is off the
	/// ground.
	/// </summary>
	public override bool isGroundedRaw {
		get {
			return character.controller.isGrounded || overrideGroundedRaw;
		}
	}

	CharacterMovementRMC movement;
	CharacterStatus status;
	Character character;
	Vector3 fallStartPos { get; set;}
	float fallenDistance{ get; set; }

	void Awake() {
		character = GetComponent<Character>();
		status = GetComponent<CharacterStatus>();
		fallStartPos = character.rootTransform.position;
		movement = GetComponent<CharacterMovementRMC>();
		StartCoroutine(CheckGrounded());
	}

	void Start() {
		GameEvents.gameStateEvent.Subscribe (OnGameEvent);
	}

	void OnDestroy() {
		GameEvents.gameStateEvent.Unsubscribe(OnGameEvent);
	}

	public bool isControllerGroundedDebug;
	void OnGameEvent(GameEventType et) {
		if (et == GameEventType.ApplyRespawnPlayer) {
			fallStartPos = character.rootTransform.position;
		}
	}

	IEnumerator CheckGrounded() {
		// A zero-length timer means an early loss of ground clears isGrounded at once.
		Timer t = new Timer(0);
		while(true) {
			GetSurfaceTag();
			if(isGroundedRaw) {
				// This measures the height lost since the last grounded frame. For example, last
				// grounded at y 10 and landing at y 7 gives 3, which is more than the default 2.
				// That deals maxHealth + 1 damage, so any fall past the limit is lethal. Landing
				// higher up gives a negative value.
				fallenDistance = fallStartPos.y - character.rootTransform.position.y;
				fallStartPos = character.rootTransform.position;
				if(fallenDistance > deathFallDistance) {
					status.DoHarm(new DamageInfo(DamageType.falling, status.maxHealth + 1, null));
				}
				// The timer restarts on every grounded frame, so the grace period counts from the
				// last frame the character touched ground.
				t = new Timer(keepGroundedFor);
				isGrounded = true;
			}
			else if(isGrounded) {
				isGrounded = !t.expired;
			}
			yield return null;
		}
	}

	void GetSurfaceTag() {
		// slidable is cleared each check, but slideDirection keeps its last value until the next
		// slidable hit.
		slidable = false;
		RaycastHit hit;
		// The ray starts one unit above the root and runs 20 units down. It therefore finds ground
		// up to 19 units below the feet, on mask layers only.
		if(Physics.Raycast(character.rootTransform.position + Vector3.up, -Vector3.up, out hit, 20, mask.value)) {
			groundY = hit.point.y;
			currentSurfaceTag = hit.transform.gameObject.tag;
			groundCollider = hit.collider;
			if(currentSurfaceTag == slidableTag) {
				slidable = true;
				// Crossing forward (back, on a slope that falls toward +x) with the normal gives the
				// downhill direction in the XY plane, since movement happens in that plane.
				slideDirection = Vector3.Cross(hit.normal.x > 0 ? Vector3.back : Vector3.forward, hit.normal);
			}
		}
		else {
			// On a miss, only the collider is cleared; groundY and currentSurfaceTag keep their
			// previous values.
			groundCollider = null;
		}
	}

	/// <summary>
	/// Awake has already set movement, since Awake runs before OnEnable on the same component.
	/// </summary>
	void OnEnable() {
		movement.onStartSliding.Subscribe(StartGroundingOverride);
		movement.onStopSliding.Subscribe(StopGroundingOverride);
	}

	void OnDisable() {
		movement.onStartSliding.Unsubscribe(StartGroundingOverride);
		movement.onStopSliding.Unsubscribe(StopGroundingOverride);
	}
	
	void StartGroundingOverride() {
		overrideGroundedRaw = true;
	}

	void StopGroundingOverride() {
		overrideGroundedRaw = false;
	}

	void Update() {
		isControllerGroundedDebug = character.controller.isGrounded;
	}

	void OnDrawGizmosSelected() {
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(fallStartPos, 0.3f);
	}
}
