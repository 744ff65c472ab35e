using UnityEngine;

/// <summary>
/// Projectile that damages whatever it hits.
/// </summary>
public class FireProjectile : MonoBehaviour {
	
	// Layers it will hit.
	public LayerMask impactLayers;

	Transform _trans;
	Transform trans {
		get {
			if (_trans == null) {
				_trans = transform;
			}
			return _trans;
		}
	}
	
	Vector3 velocity;
	Vector3 lastPosition;
	
	public DamageType damageType = DamageType.environmental;
	public float damage = 10f;
	[HideInInspector]
	public ChimeraFireMouth fireMouth;
	
	public void Launch(Vector3 velocity)
	{
		this.velocity = velocity;
		lastPosition = trans.position;
	}
	
	// Update is called once per frame
	void Update () {
		// The step is checked by linecast before moving, so fast projectiles cannot pass through
		// thin colliders.
		Vector3 newPosition = lastPosition + velocity * Time.deltaTime;
		RaycastHit hit;
		if (Physics.Linecast(lastPosition, newPosition, out hit, impactLayers)) {
			// If entity, do damage. Otherwise, do visual effect thats a fireball.
			var cdc = hit.collider.GetComponent<CombatDamageCollider>();
			// Hitting its own mouth's combatant, the projectile passes through and keeps flying.
			if (cdc != null && fireMouth != null && cdc.owner == fireMouth.combatant) {
				trans.position = newPosition;
			}
			else {
				if (cdc != null) {
					// Damage is applied before the visual impact; the projectile is then destroyed
					// at the hit point.
					cdc.GetHit(new DamageInfo(damageType, damage, fireMouth != null ? fireMouth.combatant : null));
				}
				trans.position = hit.point;
				if (fireMouth != null) {
					fireMouth.OnHit(hit, velocity);
				}
				Hierarchy.SafeDestroy(gameObject);
			}
		} else {
			trans.position = newPosition;
		}
		// Movement
		Debug.DrawLine(lastPosition, newPosition, Color.red);
		lastPosition = newPosition;
	}
}
