/*
 * Adds a HUDText label to the button when elemText names a text element, copying the button's text
 * style and text onto it. Alpha changes reach both the label and the base button.
 */
using UnityEngine;

public class HUDTextButton : HUDButton
{
	public string elemText;

	public string text;

	public TextAlignment horAlign = TextAlignment.Center;

	public Font font;

	public int quality = 12;

	public Color textColor = Color.white;

	public Color shadowColor = Color.black;

	public bool useDropShadows;

	public float textDepth = 1f;

	protected HUDText hudtxt;

	protected override void Start()
	{
		if (!string.IsNullOrEmpty(elemText))
		{
			// AddComponent does not run the new component's Start right away, so the fields set
			// here, including startText, are in place before HUDText.Start reads them.
			hudtxt = base.gameObject.AddComponent<HUDText>();
			hudtxt.horAlign = horAlign;
			hudtxt.element2D = elemText;
			hudtxt.font = font;
			hudtxt.quality = quality;
			hudtxt.textColor = textColor;
			hudtxt.shadowColor = shadowColor;
			hudtxt.useDropShadows = useDropShadows;
			hudtxt.depth = textDepth;
			// Overflow lets the label widen past its element; the label starts with the button's text.
			hudtxt.overflow = true;
			hudtxt.startText = text;
		}
		base.Start();
	}

	protected override void UpdateAlpha(float alpha)
	{
		// hudtxt stays null when elemText is empty, so it may be absent here.
		if (hudtxt != null)
		{
			hudtxt.alpha = alpha;
		}
		base.UpdateAlpha(alpha);
	}
}
