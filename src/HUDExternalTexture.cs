using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

/// <summary>
/// Gets an image from the ExternalImages class and shows it.
/// </summary>
public class HUDExternalTexture : HUDTexture {
	public string externalImageID;
	public float fadeTime = 0.5f;

	protected override void Start() {
		// Clears any texture set in the inspector so nothing shows until the external image
		// arrives.
		_texture = null;

		base.Start();

		StartCoroutine(GetExternalImage());
	}

	private IEnumerator GetExternalImage() {
		yield return ExternalImages.WaitUntilReady();
		texture = ExternalImages.GetImage(externalImageID);

		// With a fadeTime of zero or less the image appears at once at the current alpha.
		if(fadeTime > 0) {
			StartCoroutine(FadeTexture());
		}
	}
	
	// do fade-in over fadeTime
	IEnumerator FadeTexture() {
		alpha = 0;

		Timer t = new Timer(fadeTime);

		while(t) {
			alpha = Mathf.Lerp(0, 1, t.progress);
			yield return null;
		}

		alpha = 1;
	}
}
