/*
 * During a cutscene, the navigation flocking range is widened to cutsceneFlockingRange and the
 * character is made invulnerable. At the cutscene's end, both are restored. The normal range is
 * captured in Awake and drawn as a gizmo ring, along with the cutscene range and the current
 * range.
 */
using UnityEngine;

public class CharacterPlayerCutscene : CharacterScript {
	public NavigationEntity navigationEntity;
	public CharacterStatus characterStatus;
	
	
	float _normalFlockingRange;
	float normalFlockingRange {
		get {
			// A cached value of 0 is read again from the navigation entity. This covers the case
			// where Awake has not run, such as gizmo drawing in the editor.
			if(_normalFlockingRange == 0) {
				_normalFlockingRange = navigationEntity.flockingInfluenceRange;
			}
			return _normalFlockingRange;
		}
	}
	
	public float cutsceneFlockingRange = 10;
	
	void Awake() {
		// The range is captured before any cutscene can change it.
		_normalFlockingRange = navigationEntity.flockingInfluenceRange;
	}

	void Start() {
		GameEvents.gameStateEvent.Subscribe(OnStateChange);
	}

	public void OnStateChange(GameEventType eventType) {
		if(eventType == GameEventType.StartCutScene) {
			navigationEntity.flockingInfluenceRange = cutsceneFlockingRange;
			characterStatus.invulnerable = true;
		}
		if(eventType == GameEventType.EndCutScene) {
			// The range restored is the one captured at Awake, not the value from just before the
			// cutscene.
			navigationEntity.flockingInfluenceRange = normalFlockingRange;
			characterStatus.invulnerable = false;
		}
	}

	void OnDrawGizmos() {
		Gizmos.color = Color.green;
		// Each ring is 0.1 units wide: green for the normal range, yellow for the cutscene range
		// and white for the current range.
		GizmosUtils.DrawRingXZ(trans.position, normalFlockingRange - 0.05f, normalFlockingRange + 0.05f);
		Gizmos.color = Color.yellow;
		GizmosUtils.DrawRingXZ(trans.position, cutsceneFlockingRange - 0.05f, cutsceneFlockingRange + 0.05f);
		Gizmos.color = Color.white;
		GizmosUtils.DrawRingXZ(trans.position, navigationEntity.flockingInfluenceRange - 0.05f, navigationEntity.flockingInfluenceRange + 0.05f);
	}
}
