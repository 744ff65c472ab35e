// Stands in for the Unity standard-assets image-effect base class (ImageEffectBase).
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
	public Shader shader;
	Material m_Material;

	protected virtual void Start()
	{
		if (!SystemInfo.supportsImageEffects || !shader || !shader.isSupported) enabled = false;
	}

	protected Material material
	{
		get
		{
			if (m_Material == null) m_Material = new Material(shader) { hideFlags = HideFlags.HideAndDontSave };
			return m_Material;
		}
	}

	protected virtual void OnDisable()
	{
		if (m_Material) DestroyImmediate(m_Material);
	}
}
