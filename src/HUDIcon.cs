using UnityEngine;

/// <summary>
/// Draws one texture (or one cell of a sprite sheet) in a screen rectangle through GUI, with
/// alpha, rotation and mirroring. Higher depth draws in front; overlay icons draw in front of
/// all normal ones.
/// </summary>
public class HUDIcon : MonoBehaviour
{
	public enum Align
	{
		left,
		center,
		right
	}

	public enum BlendType
	{
		alphaBlend,
		opaque
	}

	public enum ContentStretch
	{
		stretch,
		fitWidthLeftAligned,
		fitWidthRightAligned,
		fitWidthCenterAligned
	}

	public enum Mirror
	{
		none,
		horizontal,
		vertical,
		both
	}

	public enum Sorting
	{
		normal,
		overlay
	}

	/// <summary>
	/// Either a plain rectangle or a named Element2D (optionally one column and/or row of its
	/// grid). Setting rect replaces the element with that rectangle.
	/// </summary>
	[System.Serializable]
	public class RectangleSettings
	{
		public bool useElement2D;
		public string element2DName;
		public bool getColumn;
		public int column;
		public bool getRow;
		public int row;
		private Rect _rect;

		public Rect rect
		{
			get
			{
				if (!useElement2D)
				{
					return _rect;
				}
				Rect r = Master2D.Rectangle(element2DName);
				if (getColumn || getRow)
				{
					Rect cell = Master2D.Rectangle(element2DName, column, row);
					if (getColumn)
					{
						r.x = cell.x;
						r.width = cell.width;
					}
					if (getRow)
					{
						r.y = cell.y;
						r.height = cell.height;
					}
				}
				return r;
			}
			set
			{
				_rect = value;
				useElement2D = false;
			}
		}
	}

	public Texture2D texture;
	public float alpha = 1f;
	public float depth;
	public float angle;
	public Sorting sorting;
	public BlendType blending;
	public Mirror mirror;
	public Material overrideMaterial;
	public ContentStretch stretching;
	public int horizontalCount = 1;
	public int verticalCount = 1;
	public RectangleSettings rectangleSettings = new RectangleSettings();

	// The sprite-sheet cell shown, counted left to right from the top row; below 0 hides the icon.
	private int frame;

	/// <summary>
	/// Shows number on the icons, one digit per icon with digit n in sheet cell n. A number too
	/// long for the icons shows as all nines. With hideExcess the unused icons are hidden and the
	/// digits placed by align; otherwise the number is padded with leading zeros.
	/// </summary>
	public static void WriteDigits(HUDIcon[] icons, int number, bool hideExcess, Align align)
	{
		string digits = Mathf.Max(number, 0).ToString();
		if (digits.Length > icons.Length)
		{
			digits = new string('9', icons.Length);
		}
		if (!hideExcess)
		{
			digits = digits.PadLeft(icons.Length, '0');
		}
		int first = align == Align.left ? 0 : align == Align.right ? icons.Length - digits.Length : (icons.Length - digits.Length) / 2;
		for (int i = 0; i < icons.Length; i++)
		{
			int d = i - first;
			icons[i].frame = d >= 0 && d < digits.Length ? digits[d] - '0' : -1;
		}
	}

	private Rect GetDrawRect()
	{
		Rect r = rectangleSettings.rect;
		if (stretching == ContentStretch.stretch || texture == null)
		{
			return r;
		}
		float aspect = (float)texture.width * verticalCount / (texture.height * horizontalCount);
		float width = Mathf.Min(r.width, r.height * aspect);
		float height = width / aspect;
		float x = stretching == ContentStretch.fitWidthLeftAligned ? r.x : stretching == ContentStretch.fitWidthRightAligned ? r.xMax - width : r.x + (r.width - width) * 0.5f;
		return new Rect(x, r.y + (r.height - height) * 0.5f, width, height);
	}

	private Rect GetTexCoords()
	{
		float w = 1f / horizontalCount;
		float h = 1f / verticalCount;
		Rect uv = new Rect(frame % horizontalCount * w, 1f - (frame / horizontalCount + 1) * h, w, h);
		if (mirror == Mirror.horizontal || mirror == Mirror.both)
		{
			uv = new Rect(uv.x + w, uv.y, -w, h);
		}
		if (mirror == Mirror.vertical || mirror == Mirror.both)
		{
			uv = new Rect(uv.x, uv.y + h, uv.width, -h);
		}
		return uv;
	}

	private void OnGUI()
	{
		if ((texture == null && overrideMaterial == null) || frame < 0 || alpha <= 0f)
		{
			return;
		}
		Rect r = GetDrawRect();
		Color color = GUI.color;
		Matrix4x4 matrix = GUI.matrix;
		GUI.depth = (sorting == Sorting.overlay ? -10000 : 0) - Mathf.RoundToInt(depth * 100f);
		GUI.color = new Color(1f, 1f, 1f, alpha);
		if (angle != 0f)
		{
			GUIUtility.RotateAroundPivot(angle, r.center);
		}
		if (overrideMaterial != null)
		{
			Graphics.DrawTexture(r, texture != null ? texture : Imaging.blankTexture, GetTexCoords(), 0, 0, 0, 0, GUI.color, overrideMaterial);
		}
		else
		{
			GUI.DrawTextureWithTexCoords(r, texture, GetTexCoords(), blending == BlendType.alphaBlend);
		}
		GUI.matrix = matrix;
		GUI.color = color;
	}
}
