using UnityEngine;


// This element will override the material. Used to make bars.
public class HUDElementAlphaMask : HUDElement {
	public string element2D;
	public Texture2D foreground;
	public Texture2D mask;
	public float depth = 1;
	public float startProgress = 1;
	public float blendSize = 0.5f;

	private HUDIcon icon;

	protected override void Start() {
		Material mat = new Material(Shader.Find("ProgressBar"));
		mat.SetTexture("_Foreground", foreground);
		mat.SetTexture("_Mask", mask);
		mat.SetFloat("_BlendSize", blendSize);

		icon = HUDUtils.CreateHUDIcon(this.gameObject, element2D, depth, mat);

		base.Start();

		UpdateProgress(startProgress);
	}



	// This value is [0, 1], where 1 is full, 0 is empty.
	public void UpdateProgress(float progress) {
		// Throws if called before base.Start has run.
		if(!initialized) {
			throw new System.Exception("Not initialized yet");
		}

		// Out-of-range progress is clamped to [0, 1].
		icon.overrideMaterial.SetFloat("_AlphaCut", Mathf.Clamp01(progress));
	}

	// Set alpha
	protected override void UpdateAlpha(float alpha) {
		icon.alpha = alpha;
	}
}
