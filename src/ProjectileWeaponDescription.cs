/*
 * Weapon description that ties a projectile weapon to player targeting. While it is selected, it
 * listens for target changes and applies its targeting preset; deselecting undoes both and hides
 * the display. Each target change recomputes targetTransform, preferring the limb named
 * targetLimbName. OnUsed only starts aiming when targetTransform is set.
 */
using UnityEngine;

public abstract class ProjectileWeaponDescription : AmmoBasedWeaponDescription {

	public PlayerTargeting targeting;
	public PlayerTargetingDisplay targetingDisplay;
	
	public TargetingPreset targetingPreset;

	public GameObject projectilePrefab;
	
	public float targetingSpeed = 1;
	public float aimUpOffset = 7;
	
	public string targetLimbName = "Torso";
	public string spawnLimbName = "weapon_right";
	
	protected Transform targetTransform { get; private set; }

	public override void OnSelected() {
		base.OnSelected();
		// OnDeselected removes this same handler, so select and deselect calls must come in pairs.
		targeting.onTargetChanged.Subscribe(OnNewTarget);
		targeting.ApplyPreset(targetingPreset);
		if (targetingDisplay != null) {
			targetingDisplay.enabled = true;
		}

		FindTarget();
	}
	
	public override void OnDeselected() {
		base.OnDeselected();
		targeting.onTargetChanged.Unsubscribe(OnNewTarget);
		targeting.ApplyPreset(null);
		if (targetingDisplay != null) {
			targetingDisplay.enabled = false;
		}
	}
	
	public override void OnUsed() {
		base.OnUsed();

		if (targetTransform != null) {
			StartAim(targeting.currentTarget, targetingSpeed);
		}

	}
	
	void OnNewTarget(Combatant newTarget) {
		FindTarget();
	}

	// end description utils
	
	protected void FindTarget () {
		if (targeting.currentTarget == null) {
			targetTransform = null;
		} else {
			var limb = targeting.currentTarget.cachedTransform;
			var limbLookup = Hierarchy.GetComponentInParents<LimbLookup>(limb);
			if (limbLookup == null) {
				targetTransform = limb;
			} else {
				// If the named limb is missing, the target's own transform is used.
				targetTransform = (limbLookup.GetLimb(targetLimbName) ?? limb);
			}
		}
	}

	void OnDrawGizmosSelected() {
		if (targeting != null) {
			Gizmos.color = Color.Lerp(Color.green, Color.black, 0.5f);
			targeting.DrawRangeGizmo(
				targetingPreset.minRange,
				targetingPreset.maxRange,
				targetingPreset.straigthDotLimit);
		}
	}
}
