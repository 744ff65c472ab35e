/*
 * Makes the character glow on each damage event. Damage whose result matches an entry in
 * ignoreDamageResults is skipped.
 */
using UnityEngine;

public class CharacterHitFlash : BasicHitFlash {
	public CharacterEvents characterEvents;
	public DamageResult[] ignoreDamageResults;
	
	protected override void Start() {
		base.Start();
		characterEvents.damageEvent.Subscribe(OnDamaged);
	}
	
	public void OnDamaged(DamageInfo damageInfo) {
		// An empty array means every damage result causes a glow.
		if(ignoreDamageResults.Length > 0) {
			DamageResult d = damageInfo.damageResult;
			foreach(DamageResult r in ignoreDamageResults) {
				if(d == r) {
					return;
				}
			}
		}
		Glow();
	}
}
