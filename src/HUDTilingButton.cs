/*
 * Builds a stretchable button background from a left cap, a right cap and repeated centre pieces
 * sized around the label. InitButton starts a coroutine that waits for the label, sets its text
 * and works out the background rect from the text rect plus the background-to-text element
 * spacing. It then places the caps and tiles the centre. Each piece gets its own Element2D and
 * HUDIcon. SetState swaps every piece between normal and hover textures.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class HUDTilingButton : HUDTextButton
{
	private enum Side
	{
		Left,
		Right
	}

	public float tiling = 1f;

	public Texture2D leftTexture;

	public Texture2D rightTexture;

	public Texture2D leftTextureHover;

	public Texture2D rightTextureHover;

	private HUDIcon leftIcon;

	private HUDIcon rightIcon;

	private List<HUDIcon> centerIcons = new List<HUDIcon>();

	private int index;

	protected override void InitButton()
	{
		StartCoroutine(SetupButton());
	}

	private IEnumerator SetupButton()
	{
		// The text rect is only meaningful once HUDText has rendered, which it does after ready is
		// set.
		while (!hudtxt.ready)
		{
			yield return null;
		}
		bool useCenter = true;
		Rect textRect = hudtxt.SetText(text);
		Rect textElementRect = Master2D.Rectangle(elemText);
		// The rect is never narrower than the text element: a 120-wide text inside a 200-wide
		// element widens to 200, with x moved 40 to the left.
		if (textRect.width < textElementRect.width)
		{
			textRect.x -= (textElementRect.width - textRect.width) / 2f;
			textRect.width = textElementRect.width;
		}
		Rect spacing = GetSpacing();
		// Spacing holds differences, not sizes: a background 20 wider and 10 to the left of the
		// text element makes the rect 20 wider and 10 further left.
		Rect rect = new Rect(textRect.x + spacing.x, textRect.y + spacing.y, textRect.width + spacing.width, textRect.height + spacing.height);
		float minWidth = GetWidth(rect, leftTexture) + GetWidth(rect, rightTexture);
		// If the caps alone exceed the width, the rect grows around its centre and no centre
		// pieces are drawn.
		if (rect.width < minWidth)
		{
			float dif = minWidth - rect.width;
			rect.width = minWidth;
			rect.x -= dif / 2f;
			useCenter = false;
		}
		Rect left;
		leftIcon = PositionImage(Side.Left, out left, rect, leftTexture);
		Rect right;
		rightIcon = PositionImage(Side.Right, out right, rect, rightTexture);
		if (!useCenter)
		{
			CheckState();
			Initialize();
			yield break;
		}
		// The centre area runs from the left cap's right edge to the right cap's left edge.
		float xl = left.x + left.width;
		float xr = right.x;
		float totalCenterWidth = xr - xl;
		float centerWidth = GetWidth(rect, normalBackground);
		float percentage = totalCenterWidth / centerWidth;
		// Pieces = floor(area / scaled centre width * tiling), at least 1. With xl 100, xr 400 and
		// a scaled centre width of 64 at tiling 1, that is floor(4.69) = 4 pieces of ceil(300/4)+1
		// = 76.
		int textures = Mathf.Max(Mathf.FloorToInt(percentage * tiling), 1);
		int textureWidth = Mathf.CeilToInt(totalCenterWidth / textures) + 1;
		for (int i = 0; i < textures; i++)
		{
			// Each piece starts one pixel before the end of the previous one, so they overlap and
			// leave no gaps. In the example above, pieces start at 99, 174, 249 and 324, and the
			// last one, 77 wide, ends at 401.
			float x = Mathf.Floor(xl - 1f + textureWidth * i) - i;
			float width = textureWidth;
			if (i == textures - 1)
			{
				width += 1f;
			}
			centerIcons.Add(PlaceImage(new Rect(x, rect.y, width, rect.height), normalBackground));
		}
		CheckState();
		Initialize();
	}

	protected override void SetState(State state)
	{
		// Hover uses the hover textures; every other state uses the normal ones.
		leftIcon.texture = ((state == State.Hover) ? leftTextureHover : leftTexture);
		rightIcon.texture = ((state == State.Hover) ? rightTextureHover : rightTexture);
		foreach (HUDIcon centerIcon in centerIcons)
		{
			centerIcon.texture = ((state == State.Hover) ? hoverBackground : normalBackground);
		}
	}

	private Rect GetSpacing()
	{
		Rect backgroundRect = Master2D.Rectangle(elemBackground);
		Rect textRect = Master2D.Rectangle(elemText);
		return new Rect(backgroundRect.x - textRect.x, backgroundRect.y - textRect.y, backgroundRect.width - textRect.width, backgroundRect.height - textRect.height);
	}

	/// <summary>
	/// Scales the texture width to the rect height and truncates: a 32x64 texture at height 48
	/// gives 24.
	/// </summary>
	private int GetWidth(Rect rect, Texture2D texture)
	{
		float scale = rect.height / texture.height;
		return (int)(texture.width * scale);
	}

	private HUDIcon PositionImage(Side side, out Rect placedPos, Rect rect, Texture2D texture)
	{
		float width = GetWidth(rect, texture);
		switch (side)
		{
			case Side.Left:
				placedPos = new Rect(rect.x, rect.y, width, rect.height);
				break;
			default:
				placedPos = new Rect(rect.x + rect.width - width, rect.y, width, rect.height);
				break;
		}
		return PlaceImage(placedPos, texture);
	}

	private HUDIcon PlaceImage(Rect rect, Texture2D texture)
	{
		Master2D master = Hierarchy.GetComponentWithTag<Master2D>();
		Element2D backgroundElement = Master2D.GetElement2D(elemBackground);
		// index makes each piece's element id unique within this button: background element name,
		// "_HUDButton_", then the counter.
		Element2D pieceElement = HUDUtils.CreateElement2D(master, backgroundElement.gameObject, texture.name, elemBackground + "_HUDButton_" + index, rect);
		index++;
		return HUDUtils.CreateHUDIcon(base.gameObject, pieceElement.identifier, backgroundDepth, texture);
	}

	protected override void UpdateAlpha(float alpha)
	{
		// The icons exist only after the setup coroutine has placed them, so alpha may arrive
		// before they exist.
		if (leftIcon != null)
		{
			leftIcon.alpha = alpha;
		}
		if (rightIcon != null)
		{
			rightIcon.alpha = alpha;
		}
		foreach (HUDIcon centerIcon in centerIcons)
		{
			centerIcon.alpha = alpha;
		}
		base.UpdateAlpha(alpha);
	}
}
