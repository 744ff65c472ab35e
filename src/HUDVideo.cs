using UnityEngine;

public class HUDVideo : HUDElement
{
	public Texture2D _texture;

	public float depth;

	public string elementName;

	public HUDIcon.BlendType blending;

	public HUDIcon.Mirror mirror;

	protected HUDIcon background;

	/// <summary>
	/// As in HUDTexture, the setter changes only the icon and not what the getter returns.
	/// </summary>
	public Texture2D texture
	{
		get
		{
			return _texture;
		}
		set
		{
			background.texture = value;
		}
	}

	protected override void Start()
	{
		System.Action<HUDIcon> setSettings = delegate(HUDIcon hi)
		{
			hi.texture = texture;
			hi.blending = blending;
			hi.mirror = mirror;
		};
		background = HUDUtils.CreateHUDIcon(base.gameObject, elementName, depth, setSettings);
		background.mirror = mirror;
		background.alpha = startAlpha;
		base.Start();
	}

	protected override void UpdateAlpha(float alpha)
	{
		background.alpha = alpha;
	}
}
