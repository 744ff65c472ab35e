/*
 * Text hidden until an XP event arrives, then flashed: it fades in over 0.1 s, holds one second
 * and fades out.
 */
using UnityEngine;
using System.Collections;

public class XPText : HUDText {
	
	protected override void StartAfterInit ()
	{
		base.StartAfterInit();
		GameEvents.xpEvent.Subscribe(OnXP);
		SetAlpha(0);
	}
	
	public void OnXP (XPInfo xpInfo) {
		// Restarting on each event keeps rapid XP events visible instead of fading out early.
		StopCoroutine("ShowVal");
		StartCoroutine("ShowVal", xpInfo);
	}
	
	IEnumerator ShowVal (XPInfo xpInfo) {
		Fade(1,0.1f);
		
		yield return new WaitForSeconds(1f);
		
		Fade(0, 0.1f);
	}
	
	void OnDestroy () {
		GameEvents.xpEvent.Unsubscribe(OnXP);
		Master2D.UnsubscribeFromResolutionUpdates(this);
	}
}
