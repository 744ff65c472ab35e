/*
 * Plays the Pegasus arrival scene. The screen fades in, the player is moved to playerPos with
 * cloth switched off for the jump, and a second later a Pegasus prefab slides from pegaStartPos to
 * pegaEndPos over a Timer of 3 and is then destroyed.
 */
using UnityEngine;

using System.Collections;

public class TriggeredPegaCutscene : TriggeredEvent {
	
	public Transform playerPos;
	
	public Transform pegaStartPos;
	public Transform pegaEndPos;
	
	GameObject player;
	Transform plTrans;
	public GameObject pegaPref;
	
	public override void Trigger() {
		player = GameObject.FindGameObjectWithTag("PlayerCharacter");
		
		StartCoroutine(Cutscene());
	}
	
	
	IEnumerator Cutscene() {
		
		Fader.Maxxed();
		Fader.FadeIn(0.5f);
		
		Cloth[] cloth = player.GetComponentsInChildren<Cloth>();
		foreach(Cloth cl in cloth) {
			cl.enabled = false;
		}
		
		plTrans = player.transform;
		plTrans.position = playerPos.position;
		plTrans.rotation = playerPos.rotation;
		
		foreach(Cloth cl in cloth) {
			cl.enabled = true;
		}
		
		yield return new WaitForSeconds(1.0f);

		GameObject pega = Instantiate(pegaPref, pegaStartPos.position, pegaStartPos.rotation) as GameObject;
		
		Transform pegTrans = pega.transform;

		
		// Runs alongside the slide. Its flash starts 3.5 seconds into Cutscene, just before the
		// Pegasus is removed at about 4 seconds, and it fades back at 4.5.
		StartCoroutine(DoFade());
		Timer t = new Timer(3);
		
		while(t) {
			pegTrans.position = Vector3.Lerp(pegaStartPos.position, pegaEndPos.position, t.progress);
			
			yield return null;
		}
		
		Destroy(pega);
		
	}
	
	IEnumerator DoFade() {
		
		yield return new WaitForSeconds(2.5f);

		Fader.Clear();
		Fader.FadeOut( 0.2f);
		yield return new WaitForSeconds(1);
		Fader.FadeIn(0.2f);
		
	}
}
