/*
 * Drives a character's weapons and melee: selecting and sheathing weapons, running attacks as
 * coroutines, blocking and turning toward a target. Attack starts _Attack, which picks the next
 * animation in a combo chain and waits on PlayAnimation. currentAttack is non-null while an attack
 * runs, which is what isAttacking reports. An open combo window lets Attack restart mid-animation,
 * and damage interrupts the attack unless it is ignored or a special weapon is selected.
 * Coroutines are started and stopped by name, so those strings must match the method names.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// One attack input: the button, the chain of animations played on repeated presses, and the
/// animation now playing. instantSwitch allows the attack to be used from a weapon that is not
/// selected.
/// </summary>
[Serializable]
public class AttackDescription {
	public bool instantSwitch = false;
	public string button = "Fire1";
	public string[] animations = new string[0];
	public string currentAnimation = string.Empty;
}

public class CharacterCombatController : CharacterScript {
	public CharacterEvents characterEvents;
	public CharacterMovementRMC movement;
	public string blockAnimation = "Defend";
  public WeaponDescription[] weapons;
	public WeaponDescription sword;
	
	public bool isAttacking { get { return currentAttack != null; } }
	public WeaponDescription currentWeapon {get; private set;}
	public bool isBlocking {get;private set;}
	public int linkedAttacks {get; private set;}
	public bool canCombo {get; private set;}
	[System.NonSerialized]
	private AttackDescription currentAttack;
	
	/// <summary>
	/// True while the chain has another animation left; e.g. with 3 animations and linkedAttacks 1,
	/// 1 &lt; 2 holds.
	/// </summary>
	public bool hasLinkedAttack { get { return isAttacking && linkedAttacks < currentAttack.animations.Length - 1; } }
	
	private Transform _cameraTrans;
	private Transform cameraTrans {
		get {
			if(_cameraTrans == null) {
				_cameraTrans = Camera.main.transform;	
			}
			return _cameraTrans;
		}
	}

	/// <summary>
	/// Every weapon starts hidden and then the first one is unsheathed, so weapons needs at least
	/// one entry.
	/// </summary>
	void Awake() {
    
		foreach(WeaponDescription wd in weapons) {
      wd.root.gameObject.SetActiveRecursively(false);
		}

		WeaponDescription firstWd = weapons[0];
		currentWeapon = firstWd;
		UnsheathWeapon(firstWd);
    currentWeapon.OnSelected();
    
    
	}
	
	void Start () {
		characterEvents.damageEvent.Subscribe(OnDamage);
	}
	
	/// <summary>
	/// A hit that does no harm leaves the attack running, and so does any hit during a special: a
	/// special, once begun, plays on to its closing events (time scale, cutscene, input, camera).
	/// </summary>
	void OnDamage(DamageInfo damageInfo) {
		if(damageInfo.damageResult == DamageResult.Ignored || currentWeapon is SpecialAttackDescription || currentWeapon is SpecialBowDescription) {
			return;
		}
		InterruptAttack();
	}
	
	public void DrawSword() {
		Select(sword);
	}
	
  public void Select(WeaponDescription wd) {
    Select(wd, false);
  }

	public void Select(WeaponDescription wd, bool instant) {
		// Reselecting the current weapon does nothing, and switching is refused during an attack.
		if(wd == currentWeapon || isAttacking) {
			return;
		}
    // For an instant switch, the previous weapon is queued to come back once the following attack
    // ends.
    if(instant) {
      StartCoroutine("SwitchBackToWeapon", currentWeapon);
    }
		SheathWeapon(currentWeapon, instant);
    currentWeapon.OnDeselected();
		currentWeapon = wd;
		UnsheathWeapon(wd, instant);
    currentWeapon.OnSelected();
    if(currentWeapon.selectionSound != null) {
      AudioPlayer.Blast(currentWeapon.selectionSound, trans.position);
    }
	}
	
	IEnumerator SwitchBackToWeapon(WeaponDescription wd) {
		// This first yield gives the caller time to start its attack in the same frame; without it
		// the loop would see no attack and switch back at once.
		yield return null;
		while(isAttacking) {
			yield return null;
		}
		Select(wd, false);
	}
	
	public void Attack(AttackDescription attack) {
		// A new attack is refused while one runs unless the combo window is open, and it is always
		// refused while blocking.
		if(!canCombo && isAttacking) {
			return;
		}
		if(isBlocking) {
			return;
		}
		
		StopCoroutine("_Attack");
		StartCoroutine("_Attack", attack);
	}
	
	private IEnumerator _Attack(AttackDescription attack) {
		CloseComboWindow();
		StopCoroutine("PlayAnimation");
		// Repeating the same attack inside its chain advances linkedAttacks, while any other
		// attack or the end of the chain starts again at 0. E.g. with {A,B,C}, presses during
		// combo windows play A, B, C, then A.
		linkedAttacks = attack == currentAttack && hasLinkedAttack ? linkedAttacks + 1 : 0;
		currentAttack = attack;
    currentWeapon.OnUsed();
		string anim = attack.animations[linkedAttacks];
		currentAttack.currentAnimation = anim;
		// After the animation ends, currentAttack is cleared, which ends isAttacking.
		yield return StartCoroutine("PlayAnimation", anim);
		currentAttack.currentAnimation = string.Empty;
		currentAttack = null;
		CloseComboWindow();
	}
	
	/// <summary>
	/// Once-wrapped clips are waited on until they stop. Other wrap modes keep playing, so the wait
	/// ends when normalizedTime reaches 1 and the clip is then blended out. A missing state logs
	/// the name and returns at once.
	/// </summary>
	private IEnumerator PlayAnimation(string anim) {
		AnimationState aState = character.animations[anim];
    if(aState == null) {
      Debug.Log(anim);
      yield break;
    }
		aState.normalizedTime = 0;
		character.animations.CrossFade(anim);
		if(aState.wrapMode == WrapMode.Once) {
			while(character.animations.IsPlaying(anim)) {
				yield return null;
			}
		} else {
			while(aState.normalizedTime < 1) {
				yield return null;
			}
			character.animations.Blend(anim, 0);
		}
	}
	
	/// <summary>
	/// Clears blocking, then stops both attack coroutines, fades out and stops the current
	/// animation, and broadcasts StopAttack through the weapon's hierarchy before clearing the
	/// attack.
	/// </summary>
	public void InterruptAttack() {
		if(isBlocking) {
			StopBlock();
		}
		if(isAttacking) {
			StopCoroutine("_Attack");
			StopCoroutine("PlayAnimation");
			character.animations.Blend(currentAttack.currentAnimation, 0);
			character.animations.Stop(currentAttack.currentAnimation);
			//weapon damagers via our messaging system
      currentWeapon.gameObject.BroadcastMessage("StopAttack", SendMessageOptions.DontRequireReceiver);
			currentAttack.currentAnimation = string.Empty;
			currentAttack = null;
			CloseComboWindow();
		}
	}
	
	public void StartBlock() {
		// Blocking needs no attack, no block already running, no jump, and a weapon that allows
		// it.
		if(isAttacking || isBlocking || movement.jumping) {
			return;
		}
		if(currentWeapon != null && !currentWeapon.CanBlock()) {
			return;
		}
		
		// Cancels any turn toward a target that is still running.
		StopCoroutine("_FaceTarget");
		isBlocking = true;
		character.animations[blockAnimation].normalizedTime = 0;
		character.animations.Blend(blockAnimation, 1.0f);
	}
	
	public void StopBlock() {
		character.animations.Blend(blockAnimation, 0);
		isBlocking = false;
	}
	
	public void FaceTarget(Transform target) {
		StopCoroutine("_FaceTarget");
		StartCoroutine("_FaceTarget", target);
	}
	
	private IEnumerator _FaceTarget(Transform target) {
		Transform t = character.rootTransform;
		Vector3 fwd = t.forward;
		// The turn is horizontal only: over 0.1 seconds forward slerps from the start direction to
		// the target, then is set exactly.
		Vector3 toTarget = (target.position - t.position).FlattenY().normalized;
		Timer timer = new Timer(0.1f);
		while(timer) {
			t.forward = Vector3.Slerp(fwd, toTarget, timer.progress);
			yield return null;
		}
		t.forward = toTarget;
	}
	
	public void OpenComboWindow() {
		canCombo = true;
	}
	
	public void CloseComboWindow() {
		canCombo = false;
	}
	
	public void SheathWeapon() { 
		SheathWeapon(currentWeapon);
	}
	
	public void UnsheathWeapon() {
		UnsheathWeapon(currentWeapon);
	}

	public void SheathWeapon(WeaponDescription weapon) {
	  SheathWeapon(weapon, false);
	}

  public void SheathWeapon(WeaponDescription weapon, bool instant) {
		// Plays the weapon's put-away animation alongside, then parks the weapon under a named
		// limb, or the root if none is named, and deactivates it.
		if(!string.IsNullOrEmpty(weapon.deselectionAnimation)) {
			StartCoroutine(PlayAnimation(weapon.deselectionAnimation));
		}
		Transform target = string.IsNullOrEmpty(currentWeapon.deselectedParentNode) ? character.rootTransform : character.limbs.GetLimb(currentWeapon.deselectedParentNode);
		ReparentTransform(weapon.root, target, true);
		weapon.root.gameObject.SetActiveRecursively(false);

	}
	
  public void UnsheathWeapon(WeaponDescription weapon) {
    UnsheathWeapon(weapon, false);
  }
	
  public void UnsheathWeapon(WeaponDescription weapon, bool instant) {
		if(!string.IsNullOrEmpty(weapon.selectionAnimation)) {
			StartCoroutine(PlayAnimation(weapon.selectionAnimation));
		}
		// The weapon is activated before it is moved under its selected limb or the root.
		weapon.root.gameObject.SetActiveRecursively(true);
		
		
		Transform target = string.IsNullOrEmpty(weapon.selectedParentNode) ? character.rootTransform : character.limbs.GetLimb(weapon.selectedParentNode);
		ReparentTransform(weapon.root, target, true);
	}
	
	private void ReparentTransform(Transform subject, Transform target) {
		ReparentTransform(subject, target, false);
	}
	
	/// <summary>
	/// With zeroLocal the subject snaps to the target's origin and orientation.
	/// </summary>
	private void ReparentTransform(Transform subject, Transform target, bool zeroLocal) {
		subject.parent = target;
		if(zeroLocal) {
			subject.localPosition = Vector3.zero;
			subject.localRotation = Quaternion.identity;
		}
	}
	
}
