/*
 * Pauses and resumes play. Pausing adds a zero time modifier and mutes SFX. Both directions fade
 * chosen HUD layers in or out and fade a greyscale camera effect. Quitting unsubscribes the
 * buttons, blocks further toggles, fades out and loads the main menu. TogglePause is ignored while
 * a fade is running.
 */
using System.Collections;
using UnityEngine;

public class PauseScreen : MonoBehaviour
{
	public HUDButton continueButton;

	public HUDButton quitButton;

	public string mainMenuId = "1. ReallyMainMenu";

	public float fadeTime = 0.5f;

	public string[] hudLayersToShow;

	public string[] hudLayersToHide;

	private HUDLayers _hudLayers;

	private bool canToggle = true;

	private bool toggling;

	private bool paused;

	private GrayscaleMapEffect _greyscale;

	protected HUDLayers hudLayers
	{
		get
		{
			return _hudLayers = _hudLayers ?? Hierarchy.GetComponentWithTag<HUDLayers>("HUD");
		}
	}

	private GrayscaleMapEffect greyscale
	{
		get
		{
			return _greyscale = _greyscale ?? Camera.main.GetComponentInChildren<GrayscaleMapEffect>();
		}
	}

	private void Start()
	{
		// Layers shown while paused start invisible.
		SetLayerAlpha(hudLayersToShow, 0f);
		continueButton.clickEvent.Subscribe(OnContinue);
		quitButton.clickEvent.Subscribe(OnQuit);
	}

	private void SetLayerAlpha(string[] layersToSet, float alpha)
	{
		foreach (string layerName in layersToSet)
		{
			hudLayers.AddAlphaModifier(this, layerName, alpha);
		}
	}

	private void OnQuit()
	{
		continueButton.clickEvent.Unsubscribe(OnContinue);
		quitButton.clickEvent.Unsubscribe(OnQuit);
		canToggle = false;
		StartCoroutine("FadeAndQuit");
	}

	private IEnumerator FadeAndQuit()
	{
		yield return Fader.FadeOut(fadeTime);
		Application.LoadLevel(mainMenuId);
	}

	private void OnDestroy()
	{
		// Removing both modifiers here keeps time from staying frozen and SFX from staying muted
		// when the screen is destroyed while paused, as when quitting loads another level.
		TimeManager.RemoveTimeModifier(this);
		Channel.GetChannel(Channel.Identifier.SFX).RemoveVolumeModifier(this);
	}

	private void OnContinue()
	{
		TogglePause();
	}

	public void TogglePause()
	{
		// Ignored during a fade and after quit, so pause state and fade direction cannot get out
		// of step.
		if (!toggling && canToggle)
		{
			paused = !paused;
			if (paused)
			{
				TimeManager.AddTimeModifier(this, 0f);
				Channel.GetChannel(Channel.Identifier.SFX).AddVolumeModifier(this, 0f);
			}
			if (!paused)
			{
				TimeManager.RemoveTimeModifier(this);
				Channel.GetChannel(Channel.Identifier.SFX).RemoveVolumeModifier(this);
				greyscale.FadeStrength(0f, 0.5f);
			}
			StartCoroutine("Fade");
		}
	}

	private IEnumerator Fade()
	{
		toggling = true;
		Timer t = new Timer(fadeTime, true);
		// Pausing fades the show layers from 0 to 1 and the hide layers from 1 to 0; unpausing
		// runs both the other way.
		float startAlpha = (paused ? 0f : 1f);
		float endAlpha = 1f - startAlpha;
		float alpha = startAlpha;
		if (paused)
		{
			// Greyscale is enabled before fading in and disabled only after fading out.
			greyscale.enabled = true;
		}
		greyscale.FadeStrength(endAlpha, fadeTime);
		while (t)
		{
			alpha = Mathf.Lerp(startAlpha, endAlpha, t.progress);
			SetLayerAlpha(hudLayersToShow, alpha);
			SetLayerAlpha(hudLayersToHide, 1f - alpha);
			yield return null;
		}
		// Sets the exact end values, because the last lerp step may stop short of full progress.
		SetLayerAlpha(hudLayersToShow, endAlpha);
		SetLayerAlpha(hudLayersToHide, startAlpha);
		if (!paused)
		{
			greyscale.enabled = false;
		}
		toggling = false;
	}
}
