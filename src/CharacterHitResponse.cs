/*
 * Responds to successful damage in one of two ways. A hit with no stun time plays a random hit
 * animation once, holding isHit true until it ends. A hit with stun time disables input, plays the
 * stun animation to its last frame, waits out the stun, then plays an optional get-up animation.
 * Both paths raise the hurt-response and hurt-recover events around the reaction. Hits that arrive
 * while stunned are ignored.
 */
using System.Collections;
using UnityEngine;

public class CharacterHitResponse : CharacterScript {
	bool _isHit;
	public bool isHit {
		get {
			return _isHit;
		}
		private set {
			if(value == _isHit) {
				return;
			}
			_isHit = value;
		}
	}
	public bool isStunned { get; private set; }
	public string[] hitAnimations = new string[0];
	public string stunAnimation = string.Empty;
	public string getupAnimation = string.Empty;
	Timer stunTimer;
	EventInfo<DamageInfo> damageEvent;
	void Awake() {
		damageEvent = character.events.damageEvent;
		damageEvent.Subscribe(GetHit);
	}
	
	void OnDestroy() {
		damageEvent.Unsubscribe(GetHit);
	}
	
	void GetHit(DamageInfo info) {
		if(info.damageResult != DamageResult.Success) {
			return;
		}
		// A running hit reaction is cut off before anything else. This happens even when the new
		// hit is then ignored because of a stun.
		StopCoroutine("_GetHit");
		if(isStunned) {
			return;
		}
		// A positive stunTime picks the stun path over the plain hit.
		if(info.stunTime > 0) {
			StartCoroutine("_GetStunned", info);
		}
		else {
			StartCoroutine("_GetHit", info);
		}
	}
	
	IEnumerator _GetHit(DamageInfo info) {
		character.events.OnHurtResponse();
		string anim = Arrays.PickRandom(hitAnimations);
		AnimationState aState = character.animations[anim];
		aState.normalizedTime = 0;
		// With WrapMode.Once, IsPlaying turns false when the clip ends, which ends the wait below.
		aState.wrapMode = WrapMode.Once;
		character.animations.Blend(anim, 1);
		isHit = true;
		while(character.animations.IsPlaying(anim)){
			yield return null;
		}
		isHit = false;
		character.events.OnHurtRecover();
	}
	
	IEnumerator _GetStunned(DamageInfo info) {
		character.events.OnHurtResponse();
		// The stun timer starts before the stun animation, so the animation's length counts toward
		// the stun time.
		stunTimer = new Timer(info.stunTime);
		CharacterInput cinput = GetComponentInChildren<CharacterInput>();
		cinput.DisableInput();
		string anim = stunAnimation;
		AnimationState aState = character.animations[anim];
		aState.normalizedTime = 0;
		// ClampForever holds the last frame, so normalizedTime reaches 1 and stays there, ending
		// the loop.
		aState.wrapMode = WrapMode.ClampForever;
		character.animations.Blend(anim, 1);
		isStunned = true;
		while(aState.normalizedTime < 1) {
			yield return null;
		}
		while(stunTimer) {
			yield return null;
		}
		if(getupAnimation != string.Empty) {
			// The stun clip is faded out as the get-up clip is faded in.
			character.animations.Blend(anim, 0);
			anim = getupAnimation;
			aState = character.animations[anim];
			aState.normalizedTime = 0;
			aState.wrapMode = WrapMode.ClampForever;
			character.animations.Blend(anim, 1);
			while(aState.normalizedTime < 1) {
				yield return null;
			}
			character.animations.Blend(anim, 0, 0.2f);
		}
		else {
			character.animations.Blend(anim, 0, .2f);
			// The wait matches the 0.2 second blend-out, so isStunned clears once the clip has
			// faded.
			yield return new WaitForSeconds(0.2f);
		}
		isStunned = false;
		character.events.OnHurtRecover();
		// Input comes back only after the stun state and the recover event.
		cinput.EnableInput();
	}
}
