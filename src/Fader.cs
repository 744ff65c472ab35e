using UnityEngine;
using System.Collections;

/// <summary>
/// Full-screen fade to and from black through a GUITexture that lives across scenes. Fades run on
/// real time, so they also work while the game is paused.
/// </summary>
public static class Fader
{
	private static GUITexture overlay;
	private static Color _color = new Color(0f, 0f, 0f, 0f);
	private static int fadeId;

	public static Color color
	{
		get
		{
			return _color;
		}
	}

	public static void Maxxed()
	{
		fadeId++;
		SetAlpha(1f);
	}

	public static void Clear()
	{
		fadeId++;
		SetAlpha(0f);
	}

	public static Coroutine FadeIn(float time)
	{
		return Coroutines.Run(Fade(0f, time, ++fadeId));
	}

	public static Coroutine FadeOut(float time)
	{
		return Coroutines.Run(Fade(1f, time, ++fadeId));
	}

	/// <summary>
	/// A newer fade or a Maxxed/Clear call ends this one where it stands.
	/// </summary>
	private static IEnumerator Fade(float to, float time, int id)
	{
		float from = _color.a;
		float start = Time.realtimeSinceStartup;
		for (float p = 0f; p < 1f && id == fadeId; p = time > 0f ? (Time.realtimeSinceStartup - start) / time : 1f)
		{
			SetAlpha(Mathf.Lerp(from, to, p));
			yield return null;
		}
		if (id == fadeId)
		{
			SetAlpha(to);
		}
	}

	private static void SetAlpha(float alpha)
	{
		if (overlay == null)
		{
			GameObject go = new GameObject("Fader");
			Object.DontDestroyOnLoad(go);
			go.transform.position = new Vector3(0.5f, 0.5f, 1000f);
			go.transform.localScale = Vector3.one;
			overlay = go.AddComponent<GUITexture>();
			overlay.texture = Imaging.blankTexture;
		}
		_color.a = alpha;
		overlay.color = _color;
		overlay.enabled = alpha > 0f;
	}
}
