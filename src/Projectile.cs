/*
 * Weapon that flies by itself. Each Update moves it to the point GetNextPosition returns, after
 * linecasting from the current position to that point. A hit on anything without a Combatant in
 * its parents stops and removes it. A Combatant of another faction takes damage with stun and
 * pushback before removal, and same-faction hits are passed through. It is also removed after
 * eight seconds alive.
 */
using UnityEngine;

public class Projectile : Weapon {
	
	public float speed = 3.0f;
	public float dropRate = 0.4f;
	public float pushbackSpeed = 35.0f;
	public float pushbackDuration = 0.10f;
	public EffectController[] effects;
	
	public LayerMask linecastMask;
	
	float life;
	
	private const float MAX_LIFE = 8.0f;
	
	public AudioAsset[] throwSounds = new AudioAsset[0];
	
	public AudioAsset hitConfirmationSound;
	
	protected virtual void Start () {
		if (throwSounds.Length > 0) {
			AudioAsset asset = Arrays.PickRandom(throwSounds);
			AudioPlayer.Blast(asset, trans.position);		
		}
	}

	void Update () {
		trans.position = TestHit(GetNextPosition());

		life += Time.deltaTime;
		if (life > MAX_LIFE) {
			Remove();
		}
	}

	protected virtual Vector3 GetNextPosition () {
		// Rotating about its own right axis each frame turns the forward direction, so the flight
		// path curves at dropRate per second.
		trans.RotateAround(trans.right, dropRate * Time.deltaTime);
		return trans.position + trans.forward * speed * Time.deltaTime;
	}

	Vector3 TestHit(Vector3 newPosition) {
		var debug = this.DebugMe();

		RaycastHit hit;
		if (Physics.Linecast(trans.position, newPosition, out hit, linecastMask.value)) {
			var c = Hierarchy.GetComponentInParents<Combatant>(hit.collider.transform);
			if (c == null) {
				if (debug) {
					Debug.Log(string.Format("Bummer! I hit {0}.", hit.collider.name), hit.collider);
				}
				newPosition = hit.point;
				Remove();
			} else if ( c.faction != combatant.faction) {
				if (debug) {
					Debug.Log(string.Format("Yeah!! I hit enemy {0}!", c.name), c);
				}
				newPosition = hit.point;
				var impactDirection = (newPosition - trans.position).normalized;
				var impactInfo = new CombatImpactInfo(hit.point, impactDirection);
				DealDamage(hit.collider, impactInfo);
				Remove();
			}
		}
		
		return newPosition;
	}

	void DealDamage(Collider c, CombatImpactInfo impactInfo) {
		var cdc = c.GetComponent<CombatDamageCollider>();
		if (cdc != null) {
			// Starting from the weapon's damageInfo, the stun time, the impact point and
			// direction, and a pushback force are filled in.
			var info = damageInfo;
			info.stunTime = pushbackDuration;
			info.impactInfo = impactInfo;
			// Pushback is horizontal, pointing away from the projectile. For example, a collider 2
			// units east gives (35, 0, 0) at the default pushbackSpeed.
			var pushbackVector =
				Math.FlattenY(cdc.transform.position - trans.position).normalized
				* pushbackSpeed;
			info.repulseForce = new RepulseForce(pushbackDuration, pushbackVector);
			cdc.GetHit(info);

			if (hitConfirmationSound != null) {
				AudioPlayer.Blast(hitConfirmationSound, trans.position);
			}

		} else if (this.DebugMe()) {
			Debug.Log("No CombatDamageCollider found!!!", c);
		}
	}

	void Remove () {
		Hierarchy.SafeDestroy(gameObject);
	}
}
