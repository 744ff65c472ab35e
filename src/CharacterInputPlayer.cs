/*
 * Player input that turns off at a cutscene start and at level completion, and back on at a
 * cutscene end. Once the character dies, input stays off and game-state events are no longer
 * handled.
 */
using UnityEngine;

public class CharacterInputPlayer : CharacterInput {
	public CharacterEvents characterEvents;

	void Start() {
		characterEvents.deathEvent.Subscribe(OnDeath);
		GameEvents.gameStateEvent.Subscribe(OnStateChange);
	}

	void OnDestroy() {
		GameEvents.gameStateEvent.Unsubscribe(OnStateChange);
	}


	public void OnStateChange(GameEventType eventType) {
		// After death, a cutscene ending cannot turn input back on.
		if(isDead) {
			return;
		}
		if(eventType == GameEventType.StartCutScene) {
			DisableInput();
		}
		if(eventType == GameEventType.EndCutScene) {
			EnableInput();
		}
		if(eventType == GameEventType.CompleteLevel) {
			DisableInput();
		}
	}
	
	bool isDead;
	public void OnDeath(DamageInfo damageInfo) {
		isDead = true;
		inputEnabled = false;
		// Unsubscribing here stops further state events, and the isDead check covers the event
		// that is in progress.
		GameEvents.gameStateEvent.Unsubscribe(OnStateChange);
	}


}
