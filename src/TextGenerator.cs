using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Renders text into a texture with a fixed-width block font: a line is quality pixels high and a
/// glyph half as wide, each glyph a filled block in the text colour over its shadow copies.
/// </summary>
public class TextGenerator : MonoBehaviour
{
	public class StyleInfo
	{
		public Font font;
		public int quality;
		public TextAlignment alignment;
		public Color textColor;
		public Color shadowColor;
		public Color topTint;
		public Color bottomTint;
		public float lineSpacing;
		public Vector2[] shadowOffsets;

		public StyleInfo(Font font, int quality, TextAlignment alignment, Color textColor, Color shadowColor, Color topTint, Color bottomTint, float lineSpacing, Vector2[] shadowOffsets)
		{
			this.font = font;
			this.quality = quality;
			this.alignment = alignment;
			this.textColor = textColor;
			this.shadowColor = shadowColor;
			this.topTint = topTint;
			this.bottomTint = bottomTint;
			this.lineSpacing = lineSpacing;
			this.shadowOffsets = shadowOffsets;
		}
	}

	/// <summary>
	/// Wraps words so that a line of glyphs, each half a line wide, fits width, a line being
	/// height / maxLines high; at most maxLines lines are kept. With overflow only line breaks in the
	/// text split it. The texture is as wide as the longest line.
	/// </summary>
	public Texture2D GetText(string text, float width, float height, out int lines, int maxLines, bool overflow, StyleInfo style)
	{
		int perLine = overflow ? int.MaxValue : Mathf.Max(1, (int)(width / (height / maxLines * 0.5f)));
		List<string> rows = new List<string>();
		foreach (string paragraph in text.Split('\n'))
		{
			string row = string.Empty;
			foreach (string word in paragraph.Split(' '))
			{
				if (row.Length > 0 && row.Length + 1 + word.Length > perLine)
				{
					rows.Add(row);
					row = string.Empty;
				}
				row += (row.Length > 0 ? " " : string.Empty) + word;
			}
			rows.Add(row);
		}
		if (!overflow && rows.Count > maxLines)
		{
			rows.RemoveRange(maxLines, rows.Count - maxLines);
		}
		lines = rows.Count;

		int glyphHeight = Mathf.Max(1, style.quality);
		int glyphWidth = Mathf.Max(1, glyphHeight / 2);
		int lineHeight = Mathf.Max(1, Mathf.RoundToInt(glyphHeight * style.lineSpacing));
		int pad = 0;
		foreach (Vector2 offset in style.shadowOffsets)
		{
			pad = Mathf.Max(pad, Mathf.CeilToInt(Mathf.Max(Mathf.Abs(offset.x), Mathf.Abs(offset.y))));
		}
		int longest = 1;
		foreach (string row in rows)
		{
			longest = Mathf.Max(longest, row.Length);
		}
		int texWidth = longest * glyphWidth + 2 * pad;
		int texHeight = (lines - 1) * lineHeight + glyphHeight + 2 * pad;
		Color[] pixels = new Color[texWidth * texHeight];
		foreach (Vector2 offset in style.shadowOffsets)
		{
			DrawRows(pixels, texWidth, texHeight, rows, longest, glyphWidth, glyphHeight, lineHeight, pad + Mathf.RoundToInt(offset.x), pad + Mathf.RoundToInt(offset.y), style, true);
		}
		DrawRows(pixels, texWidth, texHeight, rows, longest, glyphWidth, glyphHeight, lineHeight, pad, pad, style, false);

		Texture2D texture = new Texture2D(texWidth, texHeight, TextureFormat.ARGB32, false);
		texture.name = text;
		texture.SetPixels(pixels);
		texture.Apply();
		return texture;
	}

	/// <summary>
	/// left and top count from the top left; texture rows count from the bottom. The padding keeps
	/// every shadow offset inside the texture.
	/// </summary>
	private void DrawRows(Color[] pixels, int texWidth, int texHeight, List<string> rows, int longest, int glyphWidth, int glyphHeight, int lineHeight, int left, int top, StyleInfo style, bool shadow)
	{
		for (int r = 0; r < rows.Count; r++)
		{
			int indent = (longest - rows[r].Length) * glyphWidth;
			int x0 = left + (style.alignment == TextAlignment.Left ? 0 : style.alignment == TextAlignment.Right ? indent : indent / 2);
			for (int c = 0; c < rows[r].Length; c++)
			{
				if (rows[r][c] == ' ')
				{
					continue;
				}
				for (int y = 0; y < glyphHeight; y++)
				{
					int py = texHeight - 1 - (top + r * lineHeight + y);
					Color color = shadow ? style.shadowColor : style.textColor * Color.Lerp(style.topTint, style.bottomTint, (float)y / glyphHeight);
					// A glyph leaves its last column empty as the gap to the next one.
					for (int x = 0; x < Mathf.Max(1, glyphWidth - 1); x++)
					{
						pixels[py * texWidth + x0 + c * glyphWidth + x] = color;
					}
				}
			}
		}
	}
}
