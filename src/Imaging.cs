using UnityEngine;

public static class Imaging
{
	private static Texture2D _blankTexture;

	/// <summary>
	/// A white texture that GUI.color tints; created again if it was destroyed.
	/// </summary>
	public static Texture2D blankTexture
	{
		get
		{
			if (_blankTexture == null)
			{
				_blankTexture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
				_blankTexture.SetPixels(new Color[] { Color.white, Color.white, Color.white, Color.white });
				_blankTexture.Apply();
			}
			return _blankTexture;
		}
	}

	public static Color randomOpaqueColor
	{
		get
		{
			return new Color(Random.value, Random.value, Random.value, 1f);
		}
	}

	/// <summary>
	/// Particle shaders keep their colour in _TintColor, the others in _Color.
	/// </summary>
	public static Color GetColor(Material material)
	{
		return material.HasProperty("_TintColor") ? material.GetColor("_TintColor") : material.color;
	}

	public static void SetColor(Material material, Color color)
	{
		if (material.HasProperty("_TintColor"))
		{
			material.SetColor("_TintColor", color);
		}
		else
		{
			material.color = color;
		}
	}
}
