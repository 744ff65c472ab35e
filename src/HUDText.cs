/*
 * Draws a translated string into a texture through a shared TextGenerator and shows it with a
 * HUDIcon bound to a named 2D element. Start creates the icon and stores the start text.
 * StartAfterInit renders that text and only then sets ready. Until ready, SetText just stores the
 * text and resolution changes are ignored. After that, every LateUpdate fits the icon rect to the
 * number of lines actually used.
 */
using UnityEngine;

public class HUDText : HUDElement
{
	public enum VerticalAlign
	{
		Upper,
		Center,
		Lower
	}

	private TextGenerator _textGen;

	public string element2D;

	public int maxLines = 1;

	public string startText = "test";

	public TextAlignment horAlign = TextAlignment.Center;

	public VerticalAlign verAlign = VerticalAlign.Center;

	public float lineSpacing = 1f;

	public int quality = 12;

	public Color textColor = Color.white;

	public Color shadowColor = Color.black;

	public float depth = 1f;

	private int actualLines;

	public Font font;

	public bool useDropShadows;

	public bool overflow;

	private string text;

	private HUDIcon icon;

	private readonly Vector2[] shadowOffsets = new Vector2[8]
	{
		new Vector2(0f, -4f),
		new Vector2(0f, 4f),
		new Vector2(-4f, 0f),
		new Vector2(4f, 0f),
		new Vector2(-3f, -3f),
		new Vector2(-3f, 3f),
		new Vector2(3f, -3f),
		new Vector2(3f, 3f)
	};

	private int lines;

	private TextGenerator textGen
	{
		get
		{
			// Finds the tagged TextGenerator on first use and caches it, so the search is repeated
			// only while the cache is null.
			return _textGen = _textGen ?? Hierarchy.GetComponentWithTag<TextGenerator>();
		}
	}

	public string displayText { get; private set; }

	public bool ready { get; private set; }

	protected override void Start()
	{
		// Left and Right map to matching fit-width modes; Center and any other value fall back to
		// centred.
		HUDIcon.ContentStretch stretching;
		switch (horAlign)
		{
			case TextAlignment.Left:
				stretching = HUDIcon.ContentStretch.fitWidthLeftAligned;
				break;
			case TextAlignment.Right:
				stretching = HUDIcon.ContentStretch.fitWidthRightAligned;
				break;
			default:
				stretching = HUDIcon.ContentStretch.fitWidthCenterAligned;
				break;
		}
		icon = HUDUtils.CreateHUDIcon(base.gameObject, element2D, depth, delegate(HUDIcon hudIcon)
		{
			hudIcon.stretching = stretching;
		});
		// An empty startText leaves text null, and UpdateText then clears the icon texture instead
		// of rendering.
		if (!string.IsNullOrEmpty(startText))
		{
			text = startText;
		}
		// Paired with the unsubscribe in OnDestroy, so a destroyed text gets no further resolution
		// callbacks.
		Master2D.SubscribeToResolutionUpdates(this);
		base.Start();
	}

	private void LateUpdate()
	{
		if (ready)
		{
			RepositionRect();
		}
	}

	protected override void StartAfterInit()
	{
		base.StartAfterInit();
		UpdateText();
		ready = true;
	}

	private void OnResolutionChanged()
	{
		if (ready)
		{
			UpdateText();
		}
	}

	public Rect SetText(string text)
	{
		this.text = text;
		// Before ready, the text is only stored and a (-1,-1,-1,-1) rect is returned;
		// StartAfterInit renders it later.
		return ready ? UpdateText() : new Rect(-1f, -1f, -1f, -1f);
	}

	private Rect RepositionRect()
	{
		// With no texture, the element rect is returned as is and the icon rect is left untouched.
		if (icon.texture == null)
		{
			return Master2D.Rectangle(element2D);
		}
		Rect result = Master2D.Rectangle(element2D);
		// Height per line times lines used: element height 90, maxLines 3 and 2 actual lines give
		// 60; Center then moves y down by (90-60)*0.5 = 15.
		float usedHeight = result.height / maxLines * actualLines;
		switch (verAlign)
		{
			case VerticalAlign.Upper:
				result = new Rect(result.x, result.y, result.width, usedHeight);
				break;
			case VerticalAlign.Center:
				result = new Rect(result.x, result.y + (result.height - usedHeight) * 0.5f, result.width, usedHeight);
				break;
			case VerticalAlign.Lower:
				result = new Rect(result.x, result.y + result.height - usedHeight, result.width, usedHeight);
				break;
		}
		if (overflow)
		{
			// Width follows the texture's aspect at the used height, widened around the centre: a
			// 200x50 texture at height 60 gives width 240, so x moves left by (240-200)/2 = 20.
			float aspect = (float)icon.texture.width / icon.texture.height;
			float width = result.height * aspect;
			result.x -= (width - result.width) * 0.5f;
			result.width = width;
		}
		icon.rectangleSettings.rect = result;
		return result;
	}

	private Rect UpdateText()
	{
		if (string.IsNullOrEmpty(text))
		{
			icon.texture = null;
			return Master2D.Rectangle(element2D);
		}
		displayText = translator.Translate(text);
		Rect rect = Master2D.Rectangle(element2D);
		// With drop shadows off, an empty offset array is passed, so no shadow copies are drawn.
		TextGenerator.StyleInfo style = useDropShadows ? new TextGenerator.StyleInfo(font, quality, horAlign, textColor, shadowColor, Color.white, Color.white, lineSpacing, shadowOffsets) : new TextGenerator.StyleInfo(font, quality, horAlign, textColor, shadowColor, Color.white, Color.white, lineSpacing, new Vector2[0]);
		// GetText reports actualLines through the out parameter, and RepositionRect uses that
		// value right after.
		icon.texture = textGen.GetText(displayText, rect.width, rect.height, out actualLines, maxLines, overflow, style);
		return RepositionRect();
	}

	protected override void UpdateAlpha(float alpha)
	{
		icon.alpha = alpha;
	}

	private void OnDestroy()
	{
		Master2D.UnsubscribeFromResolutionUpdates(this);
	}
}
