using UnityEngine;

/// <summary>
/// Switches the trails and particles below it on and off, e.g. while a projectile is held.
/// </summary>
public class EffectController : MonoBehaviour {
	public void Enable() {
		foreach (ParticleEmitter emitter in GetComponentsInChildren<ParticleEmitter>()) {
			emitter.emit = true;
		}
		foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>()) {
			system.Play();
		}
		foreach (WeaponTrailRenderer trail in GetComponentsInChildren<WeaponTrailRenderer>()) {
			trail.StartAttack();
		}
	}

	public void Disable() {
		foreach (ParticleEmitter emitter in GetComponentsInChildren<ParticleEmitter>()) {
			emitter.emit = false;
		}
		foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>()) {
			system.Stop();
		}
		foreach (WeaponTrailRenderer trail in GetComponentsInChildren<WeaponTrailRenderer>()) {
			trail.StopAttack();
		}
	}
}
