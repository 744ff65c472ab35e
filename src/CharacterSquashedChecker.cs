/*
 * Each frame, casts a ray up from the feet to find the ceiling and turns a low ceiling into a
 * forced crouch amount from 0 to 1. A downward-facing ceiling below crouch height deals lethal
 * crushing damage. Once the character is off the ground or has no ceiling, the amount eases back
 * to 0 over standUpDuration.
 */
using UnityEngine;

public class CharacterSquashedChecker : MonoBehaviour
{
	public LayerMask collisionLayer;
	public float collisionMargin = 0.05f;
	public float crouchedCapsuleHeight;
	private float standingCapsuleHeight;

	public float standUpDuration = 1f;
	
	public float forcedCrouchAmount
	{
		get;
		private set;
	}
	
	public float ceilingHeight
	{
		get;
		private set;
	}

	private CharacterController controller;
	private CharacterGroundedChecker grounded;
	private Character character;
	private CharacterStatus status;
	
	/// <summary>
	/// Starts true so that the first unforced frame creates standUpTimer before its progress is
	/// read.
	/// </summary>
	private bool wasForced = true;
	private float lastForcedAmount = 0f;
	private Timer standUpTimer;
	
	void Awake()
	{
		controller = GetComponent<CharacterController>();
		character = GetComponent<Character>();
		grounded = GetComponent<CharacterGroundedChecker>();
		status = GetComponent<CharacterStatus>();
		standingCapsuleHeight = controller.height;
	}
	
	void Update()
	{
		Vector3 footpoint = character.rootTransform.position;
		
		// Clears this object's own layer from the mask (layer 8 clears bit 256), so the ray cannot
		// hit the character itself.
		int layers = collisionLayer.value & ~( 1 << gameObject.layer );

		RaycastHit hitInfo;
		bool hitCeiling = Physics.Raycast( footpoint, Vector3.up, out hitInfo, Mathf.Infinity, layers );
		
		if( grounded.isGroundedRaw && hitCeiling )
		{
			ceilingHeight = hitInfo.point.y - footpoint.y;
			if( ceilingHeight < crouchedCapsuleHeight &&
			   Vector3.Dot(hitInfo.normal, Vector3.down) > 0.85f )
			{
				Debug.DrawRay( hitInfo.point, hitInfo.normal * 20f, Color.red, 3f);
				status.DoHarm( new DamageInfo( DamageType.environmental_crushing, status.maxHealth + 1, null ) );
				enabled = false;
			}
			
			wasForced = true;

			// With crouched 1, standing 2 and margin 0.05, a ceiling at 1.525 gives 0.5; at 2.05
			// or higher the crouch is 0, and at 1 or lower it is 1.
			float amount = ( ceilingHeight - crouchedCapsuleHeight ) / ( standingCapsuleHeight + collisionMargin - crouchedCapsuleHeight );
			forcedCrouchAmount = 1f - Mathf.Clamp01( amount );
		}
		else
		{		
			if( wasForced )
			{
				// The snapshot is taken only on the first unforced frame, so the ease runs from
				// the last forced amount.
				lastForcedAmount = forcedCrouchAmount;
				standUpTimer = new Timer( standUpDuration );
			}
			wasForced = false;

			forcedCrouchAmount = Mathf.Lerp( lastForcedAmount, 0f, EasingFunction.easeInOutMild.Ease( standUpTimer.progress ) );
			ceilingHeight = hitCeiling ? hitInfo.point.y - character.rootTransform.position.y : Mathf.Infinity;
		}
	}

	void OnDrawGizmosSelected()
	{
		if( character == null )
		{
			return;
		}

		Vector3 footpoint = character.rootTransform.position;
		
		float standingHeight = standingCapsuleHeight + collisionMargin;

		Gizmos.color = new Color(0.25f, 0.25f, 0.25f, 1f);
		Gizmos.DrawLine (footpoint, footpoint + Vector3.up * standingHeight );

		Gizmos.color = Color.white;
		Vector3 forcedStandingHeight = footpoint + Vector3.up * standingHeight * ( 1f - forcedCrouchAmount );
		Gizmos.DrawLine (footpoint, forcedStandingHeight );
		Gizmos.DrawSphere( forcedStandingHeight, 0.05f );
	}
}
