using UnityEngine;
using System.Collections;

/// <summary>
/// Fades the materials of a renderer to transparent over a time.
/// </summary>
public static class FadeOutObject {
	/// <summary>
	/// Fades the renderer out and hides it at the end.
	/// </summary>
	public static void DoFade(Renderer r, float t) {
		Coroutines.Run(Fade(r, t, true));
	}

	/// <summary>
	/// Only takes the alpha of the renderer's materials to 0; the renderer stays enabled.
	/// </summary>
	public static void DoFadeAlpha(Renderer r, float t) {
		Coroutines.Run(Fade(r, t, false));
	}

	static IEnumerator Fade(Renderer r, float t, bool hide) {
		Material[] materials = r.materials;
		float[] startAlpha = new float[materials.Length];
		for (int i = 0; i < materials.Length; i++) {
			startAlpha[i] = materials[i].color.a;
		}
		Timer timer = new Timer(t);
		while (r != null) {
			float progress = timer.progress;
			for (int i = 0; i < materials.Length; i++) {
				Color c = materials[i].color;
				c.a = startAlpha[i] * (1 - progress);
				materials[i].color = c;
			}
			if (!timer) {
				if (hide) {
					r.enabled = false;
				}
				yield break;
			}
			yield return null;
		}
	}
}
