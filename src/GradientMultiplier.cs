/*
 * Image effect that multiplies the rendered frame by a vertical color gradient running from bottom
 * to top. The gradient lives in a texture one pixel wide that is rebuilt only when the colors or
 * the size change. A shared material, compiled from a fixed-function shader source string, does
 * the multiply in OnRenderImage.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/GradientMultiplier")]

public class GradientMultiplier : MonoBehaviour {
	public Color top;
	public Color bottom;
	public int gradientSize = 32;

	private Texture2D _grad;

	private Color _builtTop = Color.clear;
	private Color _builtBottom = Color.clear;
	/// <summary>
	/// Starts at -1 and _grad starts null, so the first read of gradient builds the texture.
	/// </summary>
	private int _builtSize = -1;

	static string matString = "Shader \"GradientBlend\" {\n\tProperties\n\t{ \n\t\t_MainTex\t(\"\", any)\t= \"\" {} \n\t\t_Gradient\t(\"\", any)\t= \"\" {}\n\t}\n\tSubShader \n\t{\n\t\tPass \n\t\t{\n\t\t\tZTest Always Cull Off ZWrite Off Fog { Mode Off }\n\t\t\tSetTexture [_MainTex] {combine texture}\n\t\t\tSetTexture [_Gradient] {combine texture * previous}\n\t\t}\n\t}\n\tFallback off\n}";
	
	static Material m_Material;

	private Texture2D gradient {
		get {
			if (top != _builtTop || bottom != _builtBottom || !_grad || _builtSize != gradientSize) 
			{
				if (_grad)
					DestroyImmediate(_grad);
				_grad = new Texture2D(1, gradientSize, TextureFormat.ARGB32, false);
				
				Color[] cols = new Color[gradientSize];
				for(int i = 0; i < gradientSize; i++)
					cols[i] = Color.Lerp(bottom, top, (float)i / (float)(gradientSize - 1));
				_grad.SetPixels(cols);
				_grad.Apply();
				
				_builtTop = top;
				_builtBottom = bottom;
				_builtSize = gradientSize;
			}
			
			return _grad;
		}
	}
	
	protected static Material material {
		get {
			if (m_Material == null) {
				m_Material = new Material(matString);
				// Hidden and not saved with the scene; OnDisable destroys it explicitly.
				m_Material.hideFlags = HideFlags.HideAndDontSave;
				m_Material.shader.hideFlags = HideFlags.HideAndDontSave;
			}
			return m_Material;
		}
	}
	
	protected void OnDisable() {
		if (m_Material) {
			DestroyImmediate(m_Material.shader);
			DestroyImmediate(m_Material);
		}
	}
	
	protected void Start () {
		// Turns itself off where image effects or the shader are unsupported.
		if(!SystemInfo.supportsImageEffects) {
			enabled = false;
			return;
		}
		if(!material.shader.isSupported) {
			enabled = false;
			return;
		}
	}
	
	public void OnRenderImage (RenderTexture source, RenderTexture destination) {
		material.SetTexture("_Gradient", gradient);
		Graphics.Blit(source, destination, material);
	}
}
