using UnityEngine;
using System.Collections;

/// <summary>
/// Full-screen fade to and from black drawn in OnGUI in front of every other GUI, on real time.
/// </summary>
public class FaderOnGUI : MonoBehaviour
{
	private static FaderOnGUI instance;
	private static Color color = new Color(0f, 0f, 0f, 0f);
	private static int fadeId;

	public static void Maxxed()
	{
		fadeId++;
		SetAlpha(1f);
	}

	public static Coroutine FadeIn(float time)
	{
		SetAlpha(color.a);
		return instance.StartCoroutine(Fade(0f, time, ++fadeId));
	}

	public static Coroutine FadeOut(float time)
	{
		SetAlpha(color.a);
		return instance.StartCoroutine(Fade(1f, time, ++fadeId));
	}

	/// <summary>
	/// A newer fade or a Maxxed call ends this one where it stands.
	/// </summary>
	private static IEnumerator Fade(float to, float time, int id)
	{
		float from = color.a;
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
		if (instance == null)
		{
			GameObject go = new GameObject("FaderOnGUI");
			instance = go.AddComponent<FaderOnGUI>();
		}
		color.a = alpha;
	}

	private void OnGUI()
	{
		if (color.a > 0f)
		{
			GUI.depth = int.MinValue;
			GUI.color = color;
			GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), Imaging.blankTexture);
		}
	}
}
