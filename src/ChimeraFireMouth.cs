/*
 * Runs a fire-breathing attack. StartFire turns the emitters on, enables Update and starts a loop
 * that launches a FireProjectile toward the target every fireInterval seconds; StopFire undoes all
 * three. Projectiles report hits back through OnHit, which moves one shared impact effect, created
 * on first use, to the hit point and restarts its emission. While enabled, Update sets two
 * reference emitters' particle lifetimes from the distance to the target, as travel time over that
 * distance times a fixed factor.
 */
using UnityEngine;
using System.Collections;

public class ChimeraFireMouth : Weapon {
	
	public ParticleEmitter[] emitters;
	
	private Vector3 targetPosition;
	public ParticleEmitter referenceEmitter;
	public ParticleEmitter referenceEmitter2;
	float emitterVelocity1 = 10f;
	float emitterVelocity2 = 10f;
	
	public GameObject fireProjectilePrefab;
	public GameObject impactEffectPrefab;
	FireGroundImpact _impactEffect;
	FireGroundImpact impactEffect {
		get {
			if (_impactEffect == null) {
				var go = (GameObject) Instantiate(impactEffectPrefab, trans.position, trans.rotation);
				_impactEffect = go.GetComponent<FireGroundImpact>();
			}
			return _impactEffect;
		}
	}
	
	Vector3 impactPosition;
	
	public float fireInterval = 0.5f;
	public float projectileSpeed = 30f;

	// Use this for initialization
	void Start () {
		// Starting stopped leaves the mouth idle until StartFire; the speeds read next replace the
		// defaults of 10 in Update's lifetime formula.
		StopFire();
		emitterVelocity1 = referenceEmitter.localVelocity.magnitude;
		emitterVelocity2 = referenceEmitter2.localVelocity.magnitude;
	}
	
	public void StartFire(Transform target)
	{
		foreach (var emitter in emitters) {
			emitter.emit = true;
		}
		enabled = true;
		// Captured once here, so Update keeps measuring to this point even if the target moves.
		targetPosition = target.position;
		// Stopping first keeps a repeated StartFire from running two firing loops at once.
		StopCoroutine("DoFire");
		StartCoroutine("DoFire", target);
	}
	
	IEnumerator DoFire(Transform fireTarget)
	{
		while (true) {
			var go = (GameObject) Instantiate(fireProjectilePrefab, trans.position, trans.rotation);
			var proj = go.GetComponent<FireProjectile>();
			proj.damage = damage;
			proj.fireMouth = this;
			if (fireTarget != null) {
				Vector3 toTarg = (fireTarget.position - trans.position).normalized;
				proj.Launch(toTarg * projectileSpeed);
			}
			yield return new WaitForSeconds(fireInterval);
		}
	}
	
	public void OnHit(RaycastHit hit, Vector3 velocity)
	{
		impactPosition = hit.point;
		impactEffect.transform.position = impactPosition;
		impactEffect.transform.forward = Math.FlattenY(velocity);
		impactEffect.StartEmit();
	}
	
	public void StopFire()
	{
		foreach (var emitter in emitters) {
			emitter.emit = false;
		}
		enabled = false;
		StopCoroutine("DoFire");
	}
	
	void Update()
	{
		float dist = (targetPosition - trans.position).magnitude;
		// Example: a target 20 units away with reference speed 10 gives the first emitter
		// maxEnergy 3.2 and minEnergy 1.6, and the second 5.6 and 3.92; distances past 50 count as
		// 50.
		dist = Mathf.Clamp(dist, 0f, 50f);
		
		referenceEmitter.maxEnergy = dist / emitterVelocity1 * 1.6f;
		referenceEmitter.minEnergy = referenceEmitter.maxEnergy * 0.5f;
		
		referenceEmitter2.maxEnergy = dist / emitterVelocity2 * 2.8f;
		referenceEmitter2.minEnergy = referenceEmitter2.maxEnergy * 0.7f;
		
	}
	
}
