/*
 * Shows one texture on a HUDIcon bound to elementName. Start creates the icon with texture,
 * blending and mirror applied before the icon becomes active. Alpha changes go straight to that
 * icon.
 */
using UnityEngine;

public class HUDTexture : HUDElement
{
	public Texture2D _texture;

	public float depth;

	public string elementName;

	public HUDIcon.BlendType blending;

	public HUDIcon.Mirror mirror;

	protected HUDIcon background;

	public Texture2D texture
	{
		get
		{
			return _texture;
		}
		set
		{
			// Setting only changes the shown icon, and needs Start to have created it; _texture,
			// and so the getter, keep their earlier value.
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
