/*
 * Image effect that blits every rendered frame through its material with a vignette texture and a
 * strength clamped to 0..1; it also runs in the editor.
 */
using UnityEngine;


[AddComponentMenu("Image Effects/Mapped Vignetting")]
[ExecuteInEditMode()]
public class MappedVignetting : FadableImageEffect
{
	
	public Texture2D vignettingTexture;
	
	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		effectStrength = Mathf.Clamp01(effectStrength);
		
		material.SetTexture ("_VignetteTex", vignettingTexture);
		
		material.SetFloat ("_Strength", effectStrength);
		
		Graphics.Blit (source, destination, material);
	}
	
}
