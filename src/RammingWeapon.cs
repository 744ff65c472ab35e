/*
 * Weapon whose damage info always carries the configured stunTime.
 */
using UnityEngine;

public class RammingWeapon : Weapon {

	public float stunTime = 2;
	
	public override DamageInfo damageInfo {
		get {
			DamageInfo info = base.damageInfo;
			info.stunTime = stunTime;
			return info;
		}
	}
}
