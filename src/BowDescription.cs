// Custom description for the orb projectile weapon which fires multiple projectiles and targets an enemy.

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BowDescription : ProjectileWeaponDescription
{
	public float maxAimAngle = 180f;
	
	public int numberOfProjectiles = 10;
	public float spreadAngle = 40f;
	public float fireDuration = 0.3f;
	
	private bool release;
	private Transform _spawnTrans;
	private List<Projectile> projectiles = new List<Projectile>();
	
	public Transform spawnTrans {
		get {
			if (_spawnTrans == null) {
				_spawnTrans = character.limbs.GetLimb(spawnLimbName);
			}
			
			return _spawnTrans;
		}
	}
	
	/// <summary>
	/// Restarts the volley from scratch; stopping first keeps two ShootArrows coroutines from
	/// spawning two sets of arrows, and drops the arrows still held from the last one.
	/// </summary>
	public void PrepareArrow()
	{
		StopAttack();
		StartCoroutine("ShootArrows");
	}
	
	// Fire multiple projectiles at once in a spread.
	IEnumerator ShootArrows()
	{
		// Arrows are spawned up front and held on the spawn limb until ReleaseArrow sets the
		// release flag.
		projectiles.Clear();
		for (int i = 0; i < numberOfProjectiles; ++i) {
			var go = ((GameObject)Instantiate(projectilePrefab, spawnTrans.position, spawnTrans.rotation));
			var projectile = go.GetComponent<Projectile>();
			InitializeProjectile(projectile);
			projectiles.Add(projectile);
		}
		
		yield return StartCoroutine("WaitForRelease");
		
		float angleStep = spreadAngle / Mathf.Max(projectiles.Count - 1, 1);
		float startAngle = -0.5f * spreadAngle;
		for (int i = 0; i < projectiles.Count; ++i) {
			// Direction is recomputed per arrow so arrows fired later in the volley track a moving
			// target; with no target they go along the flattened character forward.
			var dir = (targetTransform == null) ? Math.FlattenY(character.rootTransform.forward).normalized : (targetTransform.position - spawnTrans.position).normalized;
			var t = projectiles[i].trans;
			float angle = startAngle + i * angleStep;
			t.rotation = Quaternion.LookRotation(dir);
			t.RotateAround(Vector3.up, angle * Mathf.Deg2Rad);
			t.RotateAround(-t.right, aimUpOffset * Mathf.Deg2Rad);
			LaunchProjectile(projectiles[i]);
			// Arrows are staggered so the whole volley takes about fireDuration; 0.3 s over 10
			// arrows is 0.03 s apart.
			if (fireDuration > 0) {
				yield return new WaitForSeconds(fireDuration / numberOfProjectiles);
			}
		}
	}
	
	// Parent projectile until released
	void InitializeProjectile(Projectile projectile)
	{
		projectile.trans.parent = spawnTrans;
		projectile.SetOwner(character.rootTransform.gameObject);
		projectile.enabled = false;
		foreach (var effect in projectile.effects) {
			effect.Disable();
		}
	}
	
	void LaunchProjectile(Projectile projectile)
	{
		projectile.trans.parent = null;
		projectile.enabled = true;
		foreach (var effect in projectile.effects) {
			effect.Enable();
		}
		var guidedProj = projectile as GuidedProjectile;
		if (guidedProj != null) {
			guidedProj.SetTarget(targetTransform);
		}
	}
	
	IEnumerator WaitForRelease()
	{
		// Cleared on entry so a release from an earlier volley cannot fire this one at once.
		release = false;
		while (!release) {
			yield return null;
		}
		release = false;
	}
	
	public void ReleaseArrow()
	{
		release = true;
		StopAim();
	}
	
	/// <summary>
	/// An interrupted shot (InterruptAttack broadcasts StopAttack to the weapon) ends the volley and
	/// drops the arrows still held, so the next PrepareArrow starts from an empty hand.
	/// </summary>
	public void StopAttack()
	{
		StopCoroutine("ShootArrows");
		StopCoroutine("WaitForRelease");
		foreach (var projectile in projectiles) {
			if (projectile != null && !projectile.enabled) {
				Destroy(projectile.gameObject);
			}
		}
		projectiles.Clear();
	}
	
	public override void OnDeselected()
	{
		base.OnDeselected();
		// Stops only the wait; the ShootArrows coroutine that started it is a separate coroutine.
		StopCoroutine("WaitForRelease");
	}
	public void PrepareArrowSpecial()
	{
		PrepareArrow();
	}
	
	public void ReleaseArrowSpecial()
	{
		ReleaseArrow();
	}
}
