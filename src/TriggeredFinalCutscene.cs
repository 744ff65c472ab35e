/*
 * Ends the level with a short run-out scene. It sends CompleteLevel and teleports the player to
 * startPos with cloth switched off for the jump. After 4.3 seconds, it blends in the running
 * animation and slides the player to finalPos under a 0.5 time modifier, then sends ShowResults.
 */
using UnityEngine;
using System.Collections;

public class TriggeredFinalCutscene : TriggeredEvent {

	public Transform startPos;
	public Transform finalPos;

	GameObject player;
	Transform plTrans;
	
	public override void Trigger() {
		Debug.Log("SendEvent: CompleteLevel");
		GameEvents.OnGameStateEvent(GameEventType.CompleteLevel);
		
		
		player = GameObject.FindGameObjectWithTag("PlayerCharacter");
		
		Cloth[] cloth = player.GetComponentsInChildren<Cloth>();
		foreach(Cloth cl in cloth) {
			cl.enabled = false;
		}
		
		plTrans = player.transform;
		plTrans.position = startPos.position;
		plTrans.rotation = startPos.rotation;
		
		foreach(Cloth cl in cloth) {
			cl.enabled = true;
		}

		StartCoroutine(Cutscene());
	}
	
	
	IEnumerator Cutscene() {
		yield return new WaitForSeconds(4.3f);

		CharacterAnimationSets charAnim = player.GetComponentInChildren<CharacterAnimationSets>();
		charAnim.Blend("Running",1, 0.2f);
		
		TimeManager.AddTimeModifier(this, 0.5f);
		Timer t = new Timer(1f);
		
		while(t) {
			plTrans.position = Vector3.Lerp(startPos.position, finalPos.position, t.progress);
			
			yield return null;

		}
		
		// Removes the modifier added under this same key before the results event is sent.
		TimeManager.RemoveTimeModifier(this);

		Debug.Log("SendEvent: ShowResults");
		GameEvents.OnGameStateEvent(GameEventType.ShowResults);

		yield return null;
	}
}
