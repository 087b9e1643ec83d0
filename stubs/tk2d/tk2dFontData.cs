// Stands in for the 2D sprite toolkit's bitmap font data: a data holder loaded from the asset bundles
// (line metrics and the glyphs the font was made with). A font the bundles lack is a blank placeholder:
// every character is a blank glyph 20 wide in a 40-high line, so text still takes up room.
using System.Collections.Generic;
using UnityEngine;

public class tk2dFontChar
{
	public Vector3 p0, p1;
	public Vector2 uv0, uv1;
	public float advance;
}

public class tk2dFontData : MonoBehaviour
{
	public float lineHeight = 40;
	public float largestWidth = 20;
	public tk2dFontChar[] chars = BlankGlyphs();
	public bool useDictionary;
	public Dictionary<int, tk2dFontChar> charDict = new Dictionary<int, tk2dFontChar>();
	public Material material;

	private static tk2dFontChar[] BlankGlyphs()
	{
		tk2dFontChar[] glyphs = new tk2dFontChar[256];
		for (int i = 0; i < glyphs.Length; i++)
		{
			glyphs[i] = new tk2dFontChar { p1 = new Vector3(20, -40, 0), advance = 20 };
		}
		return glyphs;
	}
}
