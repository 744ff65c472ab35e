/*
 * Shows a HUD notice at a door's on-screen position, fading it in when a door is assigned and out
 * when it is cleared. AssignDoor starts Fade, which interpolates the alpha of every listed HUD
 * element. LateUpdate moves the base Element2D to follow the door as projected by the main camera.
 * cachedDoor keeps the last door until a fade-out ends, so the notice keeps tracking while it
 * fades.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DoorNotifier : MonoBehaviour {
	private DoorTrigger currentDoor;
	private DoorTrigger cachedDoor;
	public string baseElement;
	public HUDElement[] hudElements;
	public float fadeTime = 0.5f;
	
	private float currentAlpha;
	
	public enum NotifierAlignment {Above = 0, Below = 1}
	
	
	private Camera _mainCam;
	private Camera mainCam {
		get {
			if (_mainCam == null)
				_mainCam = Camera.main;
			return _mainCam;
		}
	}
	
	
	Vector3 doorPos;
	

	void Start () {
		this.SetAllAlphas(currentAlpha);
	}
	
	void SetAllAlphas(float alpha) {
		foreach (HUDElement e in hudElements)
			e.SetAlpha(alpha);
	}
	
	public void AssignDoor(DoorTrigger door) {
		this.currentDoor = door;
		if (currentDoor == null)
			StartCoroutine("Fade", 0f);
		else {
			cachedDoor = currentDoor;
			StartCoroutine("Fade", 1f);	
		}
	}
	
	/// <summary>
	/// Duration scales with the alpha distance; with fadeTime 0.5, fading from 0.4 to 1 takes 0.3
	/// seconds.
	/// </summary>
	private IEnumerator Fade(float targetAlpha) {
	
		StopCoroutine("Fade");
		
		float startAlpha = currentAlpha;
		float endAlpha = targetAlpha;
		
		float duration = fadeTime * Mathf.Abs(endAlpha - startAlpha);		
		Timer t = new Timer(duration);
		
		while (t)
		{
			currentAlpha = Mathf.Lerp(startAlpha, endAlpha, t.progress);
			this.SetAllAlphas(currentAlpha);
			yield return null;
		}
		currentAlpha = targetAlpha;
		this.SetAllAlphas(currentAlpha);
		
		// After a fade-out this clears the door and stops tracking.
		cachedDoor = currentDoor;
	}

	void LateUpdate()
	{
			if(cachedDoor != null)
			{
				doorPos = mainCam.WorldToScreenPoint(cachedDoor.notifierPosition);
				Element2D bElement = Master2D.GetElement2D(baseElement);
				Rect area = bElement.rect;
				area.x = doorPos.x - area.width * 0.5f;
				// For Above, the element's height is subtracted after flipping y so that its
				// bottom edge sits at the door point.
				float heightM = cachedDoor.notifierAlignment == NotifierAlignment.Above ? area.height : 0;
				area.y = Screen.height - doorPos.y - heightM;
				bElement.rect = area;
			}
	}
	
	void OnDrawGizmos()
	{	if(cachedDoor == null)
			return;
		Gizmos.color = Color.yellow;
		Vector3 worldPos = mainCam.ViewportToWorldPoint(doorPos);
		Gizmos.DrawSphere(worldPos,0.5f);
	}
}
