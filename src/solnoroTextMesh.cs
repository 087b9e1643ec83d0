/*
 * Layout turns a string into parallel vertex, UV, colour and triangle lists plus the visible
 * characters; Commit copies those lists into the mesh and reports the visible characters, while
 * GetEstimatedMeshBoundsForString runs the same Layout only to measure. Both share the lists, so
 * measuring overwrites what the last Commit laid out but leaves the mesh untouched.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// A line of text in a toolkit font, built into one quad per character. "^C" followed by eight hex
/// digits (RRGGBBAA) tints the characters after it; '\n' starts a new line lineHeight lower. At most
/// maxChars characters are built. Committing text puts it on the frame's list of drawn strings.
/// </summary>
public sealed class solnoroTextMesh
{
	private Mesh mMesh = new Mesh();
	private tk2dFontData mFont;
	private string mText = string.Empty;
	private Color mColor = Color.white;

	/// <summary>
	/// Counts every character kept, newlines and characters missing from the font included; colour
	/// codes never count.
	/// </summary>
	public int maxChars = 16;

	private List<Vector3> vertices = new List<Vector3>();
	private List<Vector2> uvs = new List<Vector2>();
	private List<Color> colors = new List<Color>();
	private List<int> triangles = new List<int>();
	/// <summary>
	/// Characters kept by the last Layout, without colour codes; Commit reports them.
	/// </summary>
	private StringBuilder visible = new StringBuilder();

	public tk2dFontData font
	{
		get { return mFont; }
		set { mFont = value; }
	}

	public string text
	{
		get { return mText; }
		set { mText = value; }
	}

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public Mesh mesh
	{
		get { return mMesh; }
	}

	public Material material
	{
		get { return mFont.material; }
	}

	/// <summary>
	/// Rebuilds the mesh from the text, font and colour.
	/// </summary>
	public void Commit()
	{
		Layout(mText);
		mMesh.Clear();
		mMesh.vertices = vertices.ToArray();
		mMesh.uv = uvs.ToArray();
		mMesh.colors = colors.ToArray();
		mMesh.triangles = triangles.ToArray();
		// A null font, null text or text of only colour codes leaves this empty, so nothing is
		// reported.
		if (visible.Length > 0)
		{
			StandIn.AddDrawnString(visible.ToString());
		}
	}

	/// <summary>
	/// The box the characters of str would cover, without building it.
	/// </summary>
	public Bounds GetEstimatedMeshBoundsForString(string str)
	{
		Layout(str);
		if (vertices.Count == 0)
		{
			return new Bounds(Vector3.zero, Vector3.zero);
		}
		Vector3 min = vertices[0];
		Vector3 max = vertices[0];
		for (int i = 1; i < vertices.Count; i++)
		{
			min = new Vector3(Mathf.Min(min.x, vertices[i].x), Mathf.Min(min.y, vertices[i].y), 0f);
			max = new Vector3(Mathf.Max(max.x, vertices[i].x), Mathf.Max(max.y, vertices[i].y), 0f);
		}
		// Built only from glyph corners, so a trailing newline or characters the font lacks add
		// nothing to the box.
		return new Bounds((min + max) * 0.5f, max - min);
	}

	private void Layout(string str)
	{
		vertices.Clear();
		uvs.Clear();
		colors.Clear();
		triangles.Clear();
		visible.Length = 0;
		if (mFont == null || str == null)
		{
			return;
		}
		Color tint = Color.white;
		float x = 0f;
		float y = 0f;
		int count = 0;
		for (int i = 0; i < str.Length && count < maxChars; i++)
		{
			char c = str[i];
			uint rgba;
			// The test i + 9 < str.Length makes sure all eight digits exist; a malformed code
			// fails the parse and its '^' is laid out like any character. After a match, i += 9
			// plus the loop's step lands just past the last digit.
			if (c == '^' && i + 9 < str.Length && str[i + 1] == 'C'
				&& uint.TryParse(str.Substring(i + 2, 8), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rgba))
			{
				// For example FF8000FF gives r 1, g 128/255 (about 0.5), b 0 and a 1.
				tint = new Color(((rgba >> 24) & 0xff) / 255f, ((rgba >> 16) & 0xff) / 255f, ((rgba >> 8) & 0xff) / 255f, (rgba & 0xff) / 255f);
				i += 9;
				continue;
			}
			visible.Append(c);
			count++;
			if (c == '\n')
			{
				x = 0f;
				y -= mFont.lineHeight;
				continue;
			}
			// Such a character still counts toward maxChars but builds no quad and does not move
			// x.
			if (mFont.chars == null || c >= mFont.chars.Length || mFont.chars[c] == null)
			{
				continue;
			}
			tk2dFontChar glyph = mFont.chars[c];
			// Min and Max keep corner 0 bottom-left even if a glyph stores its corners the other
			// way round.
			float left = x + Mathf.Min(glyph.p0.x, glyph.p1.x);
			float right = x + Mathf.Max(glyph.p0.x, glyph.p1.x);
			float bottom = y + Mathf.Min(glyph.p0.y, glyph.p1.y);
			float top = y + Mathf.Max(glyph.p0.y, glyph.p1.y);
			float vBottom = Mathf.Min(glyph.uv0.y, glyph.uv1.y);
			float vTop = Mathf.Max(glyph.uv0.y, glyph.uv1.y);
			int first = vertices.Count;
			vertices.Add(new Vector3(left, bottom, 0f));
			vertices.Add(new Vector3(right, bottom, 0f));
			vertices.Add(new Vector3(left, top, 0f));
			vertices.Add(new Vector3(right, top, 0f));
			uvs.Add(new Vector2(glyph.uv0.x, vBottom));
			uvs.Add(new Vector2(glyph.uv1.x, vBottom));
			uvs.Add(new Vector2(glyph.uv0.x, vTop));
			uvs.Add(new Vector2(glyph.uv1.x, vTop));
			// The tint multiplies the mesh colour rather than replacing it.
			Color col = new Color(mColor.r * tint.r, mColor.g * tint.g, mColor.b * tint.b, mColor.a * tint.a);
			for (int k = 0; k < 4; k++)
			{
				colors.Add(col);
			}
			// Same winding as the quads of solnoroMesh: corners 0,3,1 then 2,3,0.
			triangles.Add(first);
			triangles.Add(first + 3);
			triangles.Add(first + 1);
			triangles.Add(first + 2);
			triangles.Add(first + 3);
			triangles.Add(first);
			x += glyph.advance;
		}
	}
}
