using UnityEngine;

/// Test script to set the world light direction. Feel free to derive from this class and set
/// it by using some cool heuristic. Lerping towards a light in a volume is one of many options.
[ExecuteInEditMode]
public class SetShaderLighting : MonoBehaviour
{
  public Light myLight;

  private Material material;
  private Transform lightTrans;

  /// <summary>
  /// The forced maximum LOD of 5600 applies to every shader in the game, not just this one.
  /// </summary>
  void Start()
  {
	// Force global maximum LOD
	Shader.globalMaximumLOD = 5600;
	
    // If we haven't assigned a light, disable the script and complain
    if (myLight == null)
    {
      enabled = false;
    }
    // Only directional lights supported (since this is for giant planes)
    else if (myLight.type != LightType.Directional)
    {
      Debug.Log(myLight.name + " is not a directional light!");
      enabled = false;
    }
    // Cache the material and transform
    else
    {
      // Uses sharedMaterial, so every object using this material receives the light vector.
      material = renderer.sharedMaterial;
      lightTrans = myLight.transform;
    }
  }

  /// <summary>
  /// Copies the light's forward direction into _WorldLight each frame, and disables itself once the
  /// light is gone.
  /// </summary>
  void Update()
  {
    if (lightTrans)
    {
      material.SetVector("_WorldLight", lightTrans.forward);
    }
    else
    {
      enabled = false;
    }
  }
}
