using UnityEngine;



/// <summary>
/// Uses a mask to display background and foreground images.
/// Overrides the material of the HUDIcon element.
/// </summary>
public class HUDBar : HUDElement {
	public string element2D;
	public Texture2D foreground;
	public Texture2D background;
	public Texture2D mask;
	public float depth = 1;
	public float startProgress = 1;
	public float blendSize = 0.5f;

	public HUDIcon.Mirror mirror;
	private HUDIcon icon;

	protected override void Start() {
		Material mat = new Material(Shader.Find("ProgressBar"));
		mat.SetTexture("_Foreground", foreground);
		mat.SetTexture("_Mask", mask);
		mat.SetFloat("_BlendSize", blendSize);

		if(background != null) {
			mat.SetTexture("_Background", background);
		}

		// Action to override the material
		System.Action<HUDIcon> DoMaterialOverride = (HUDIcon hi) => {
			hi.overrideMaterial = mat;
			hi.mirror = mirror;
		};

		icon = HUDUtils.CreateHUDIcon(this.gameObject, element2D, depth, new System.Action<HUDIcon>[] { DoMaterialOverride });

		// base.Start runs Initialize, which sets initialized; UpdateProgress throws before that,
		// so the start value is applied only after it.
		base.Start();

		UpdateProgress(startProgress);
	}



	// This value is [0, 1], where 1 is full, 0 is empty.
	public void UpdateProgress(float progress) {
		if(!initialized) {
			throw new System.Exception("Not initialized yet");
		}

		// Values outside [0, 1] are clamped, so 1.5 shows a full bar and -0.2 an empty one.
		icon.overrideMaterial.SetFloat("_AlphaCut", Mathf.Clamp01(progress));
	}

	// Set alpha
	protected override void UpdateAlpha(float alpha) {
		icon.alpha = alpha;
	}
}
