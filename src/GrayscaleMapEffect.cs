using UnityEngine;

/// <summary>
/// Maps the screen to grey through a ramp texture; effectStrength blends it over the colours.
/// </summary>
[AddComponentMenu("Image Effects/Grayscale Map")]
[ExecuteInEditMode()]
public class GrayscaleMapEffect : FadableImageEffect
{
	public Texture2D rampTexture;

	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		effectStrength = Mathf.Clamp01(effectStrength);

		material.SetTexture("_RampTex", rampTexture);

		material.SetFloat("_Strength", effectStrength);

		Graphics.Blit(source, destination, material);
	}
}
