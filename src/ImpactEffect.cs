/*
 * Finds where a swung weapon met a surface and passes that point to an overridable effect.
 * SpawnEffect starts a coroutine that samples the transform's position and forward twice, one
 * frame apart. It then casts rays along the first, the averaged and the second blade line, in that
 * order, and keeps the first hit. DoEffect does nothing here, and subclasses override it to show
 * the effect.
 */
using UnityEngine;
using System.Collections;

public class ImpactEffect : MonoBehaviour {

	Transform _trans;
	
	protected Transform trans {
		get {
			if (_trans == null) {
				_trans = transform;
			}
			return _trans;
		}
	}
	
	public bool debugBlood;
	
	public float swordLength = 1.30f;
	
	public LayerMask weaponHitLayer;
	
	Combatant _owner;
	
	protected Combatant owner {
		get {
			if (_owner == null) {
				_owner = Hierarchy.GetComponentInParents<Combatant> (transform);
			}
			return _owner;
		}
	}
	
	public void SpawnEffect () {
		StartCoroutine(CalculateImpactPoint());
	}
	
	public virtual IEnumerator CalculateImpactPoint () {
		var trans = transform;
		var aPos = trans.position;
		var aForward = trans.forward * swordLength;
		
		// The second sample is taken after the weapon has moved this frame, so the three rays
		// sweep the blade's motion.
		yield return new WaitForEndOfFrame();
		
		var bPos = trans.position;
		var bForward = trans.forward * swordLength;
		
		var avgPos = Math.Average(aPos, bPos);
		var avgForward = Math.Average(aForward, bForward);
		
		Debug.DrawLine(aPos, aPos + aForward, Color.white);
		Debug.DrawLine(bPos, bPos + bForward, Color.white);
		Debug.DrawLine(avgPos, avgPos + avgForward, Color.green);
		
		bool isHit = false;
		Vector3 hitPosition = Vector3.zero;
		RaycastHit hit;
		
		if (Physics.Raycast(aPos, aForward, out hit, swordLength, weaponHitLayer)) {
			Debug.DrawLine(aPos, hit.point, Color.red);
			// Moving half a unit against the normal places the effect inside the struck surface.
			hitPosition = hit.point - hit.normal * 0.5f;
			isHit = true;
		} else if (Physics.Raycast(avgPos, avgForward, out hit, swordLength, weaponHitLayer)) {
			Debug.DrawLine(avgPos, hit.point, Color.red);
			hitPosition = hit.point - hit.normal * 0.5f;
			isHit = true;
		} else if (Physics.Raycast(bPos, bForward, out hit, swordLength, weaponHitLayer)) {
			Debug.DrawLine(bPos, hit.point, Color.red);
			hitPosition = hit.point - hit.normal * 0.5f;
			isHit = true;
		}
		
		if (isHit) {
			StartCoroutine(DoEffect(hitPosition));
		}
		
		if (debugBlood) {
			Debug.Log("Break!", gameObject);
			Debug.Break();
		}
	}
	
	public virtual IEnumerator DoEffect (Vector3 hitPosition) {
		yield break;
	}
}
