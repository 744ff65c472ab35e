/*
 * Base weapon component for a character that holds selection settings, attacks and a cooldown, and
 * gives subclasses aiming and feedback coroutines. Aiming turns the character's root toward a
 * target over 0.2 seconds, and starting a new aim stops the one already running. OnSelected and
 * OnDeselected set the selection state. OnUsed starts a cooldown timer that CanUse checks.
 */
using UnityEngine;
using System.Collections;

public class WeaponDescription : CharacterScript {
	public bool showCantSelectEffect { get; set; }
	public string selectionButton = "Select1";
	public AudioAsset selectionSound;
	public Transform root;
	public string selectionAnimation = string.Empty;
	public string deselectionAnimation = string.Empty;
	public int requiredXPLevel = 1;
	public string selectedParentNode = string.Empty;
	public string deselectedParentNode = string.Empty;
	public bool canBlock = true;
	public float cooldown;
	protected Timer cooldownTimer;
	public string weaponIdentifier = "_WeaponName_";
	public bool selected { get; private set; }
	
	protected Coroutine StartAim(Combatant target) {
		return StartAim(target, 2f);
	}
	
	protected Coroutine StartAim(Combatant target, float targetingSpeed) {
		StopAim();
		return StartCoroutine("KeepAimed", new TargetingInfo(target, targetingSpeed));
	}

	protected void StopAim() {
		StopCoroutine("KeepAimed");
	}
	
	
	private IEnumerator KeepAimed(TargetingInfo info) {
		if(info.target == null) {
			yield break;
		}
		Transform t = character.rootTransform;
		Vector3 flatForward = t.forward;
		Vector3 totarg = (info.target.cachedTransform.position - t.position).FlattenY();
		Timer timer = new Timer(0.2f);
		// The turn slerps from the starting forward toward a target direction captured once at the
		// start, so a moving target is not followed. It ends early if the target is destroyed.
		while(timer && info.target != null) {
			t.forward = Vector3.Slerp(flatForward, totarg, timer.progress);
			yield return null;
		}
		if(info.target != null) {
			t.forward = totarg;
		}
	}
	
	public void DoCantSelectEffect() {
		// Restarting the coroutine lets repeated calls extend the 0.1-second flag rather than run
		// two overlapping copies.
		StopCoroutine("CantSelectEffect");
		StartCoroutine("CantSelectEffect");
	}
	
	private IEnumerator CantSelectEffect() {
		showCantSelectEffect = true;
		yield return new WaitForSeconds(0.1f);
		showCantSelectEffect = false;
	}
	
	public virtual bool CanBlock() {
		return canBlock;
	}
	
	public virtual bool CanSelect() {
		return true;
	}
	
	public virtual bool CanUse(AttackDescription attack) {
		return cooldownTimer.expired;
	}
	
	public virtual void OnSelected() {
		selected = true;
	}
	
	public virtual void OnDeselected() {
		selected = false;
	}

	public AttackDescription[] attacks = new AttackDescription[0];
	
	public virtual void OnUsed() {
		cooldownTimer = new Timer(cooldown);
	}
	
}
