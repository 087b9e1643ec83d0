// Stands in for the 2D sprite toolkit's bitmap font data: a data holder loaded from the asset bundles
// (line metrics and the glyphs the font was made with).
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
	public float lineHeight;
	public float largestWidth;
	public tk2dFontChar[] chars = new tk2dFontChar[0];
	public bool useDictionary;
	public Dictionary<int, tk2dFontChar> charDict = new Dictionary<int, tk2dFontChar>();
	public Material material;
}
