/*
 * Draws text with a tk2d font through BatchQuad, building the text in a StringBuilder from plain
 * appends and from localization terms. Every change sets three dirty flags, one per cached derived
 * string: the '^'-stripped plain text with its measured size, the coloured main text and the
 * coloured outline text. Plain drawing uses the stripped text tinted by the color field, while the
 * full coloured overload instead embeds colour codes at each '^' marker and passes white. Terms
 * and their format arguments are kept so a language change can rebuild the text.
 */
using System.Collections.Generic;
using System.Text;
using I2.Loc;
using UnityEngine;

public sealed class FontDrawer : DrawObj
{
	public int textIndex;
	public List<solnoroTextMesh> solnoroText = new List<solnoroTextMesh>();
	public static char specialChar = '^';

	// Variables
	protected tk2dFontData spriteFont;
	protected float letterSpacing = 0.8f;
	protected StringBuilder builder = new StringBuilder(200);
	private string toDraw;
	private string toDrawColor;
	private string toDrawOutline;
	private Vector3 size;
	private bool builderDirty = true;
	private bool builderDirtyColor = true;
	private bool builderDirtyOutline = true;
	private Color outlineUsed, outlineSpecUsed, colorUsed, colorSpecUsed;
	private bool outlineStartSpecialUsed, colorStartSpecialUsed;
	private List<string> term = new List<string>();
	private List<object[]> formatArgs = new List<object[]>();

	private int cols = 16;
	public bool startSpecial;

	/// <summary>
	/// Subscribes to localization changes so OnLocalize can rebuild the text when the language
	/// switches.
	/// </summary>
	public FontDrawer(tk2dFontData _font) :
		base()
	{
		LocalizationManager.OnLocalizeEvent += OnLocalize;

		// Overrides the field initializer's 0.8.
		letterSpacing = 1;

		//setup the font        
		//graph setup
		spriteFont = _font;
	}

	~FontDrawer()
	{
		LocalizationManager.OnLocalizeEvent -= OnLocalize;
	}

	public float LetterSpacingPercentage()
	{
		return letterSpacing;
	}

	public void LetterSpacingPercentage(float newPercent)
	{
		letterSpacing = newPercent;
	}

	//adding stuff
	public void Append(string value)
	{
		builder.Append(value);
		builderDirty = true;
		builderDirtyColor = true;
		builderDirtyOutline = true;
	}

	public void AppendFormat(string value, params object[] args)
	{
		builder.AppendFormat(value, args);
		builderDirty = true;
		builderDirtyColor = true;
		builderDirtyOutline = true;
	}

	public void AppendLocal(string value)
	{
		// term and formatArgs stay index-aligned; each localized append adds one entry to both.
		term.Add(value);
		//if we have known that this has no formatting arguments, we can save adding a list for this index
		formatArgs.Add(null);

		builder.Append(ScriptLocalization.Get(value));
		builderDirty = true;
		builderDirtyColor = true;
		builderDirtyOutline = true;
	}

	public void AppendFormatLocal(string value, params object[] args)
	{
		term.Add(value);
		formatArgs.Add(args);

		builder.AppendFormat(ScriptLocalization.Get(value), args);
		builderDirty = true;
		builderDirtyColor = true;
		builderDirtyOutline = true;
	}

	public void Append(int value)
	{
		builder.Append(value);
		builderDirty = true;
		builderDirtyColor = true;
		builderDirtyOutline = true;
	}

	public void Append(float value)
	{
		builder.Append(value);
		builderDirty = true;
		builderDirtyColor = true;
		builderDirtyOutline = true;
	}

	/// <summary>
	/// Rebuilds the text only from the recorded terms, so anything added with Append or
	/// AppendFormat is dropped on a language change; does nothing when no localized text was
	/// appended.
	/// </summary>
	void OnLocalize()
	{
		if (term.Count > 0)
		{
			builder.Remove(0, builder.Length);
			for (int i = 0; i < term.Count; i++)
			{
				if (formatArgs[i] == null)
				{
					builder.Append(ScriptLocalization.Get(term[i]));
				}
				else
				{
					builder.AppendFormat(ScriptLocalization.Get(term[i]), formatArgs[i]);
				}
			}
			builderDirty = true;
			builderDirtyColor = true;
			builderDirtyOutline = true;
		}
	}

	public void Clear()
	{
		// Dropping the terms keeps a later language change from restoring old text.
		term.Clear();
		formatArgs.Clear();
		builder.Remove(0, builder.Length);

		builderDirty = true;
		builderDirtyColor = true;
		builderDirtyOutline = true;
	}

	public string GetString()
	{
		return builder.ToString();
	}

	public int Length()
	{
		return builder.Length;
	}

	private void updateToDraw()
	{
		if (builderDirty)
		{
			// Markers are stripped because this plain path has no colour codes; the size is
			// measured on the stripped text, so markers never count toward width or height.
			toDraw = builder.ToString().Replace("^", string.Empty);

			solnoroTextMesh fontInst = GLTexture.GetFontInst(spriteFont);
			// The shared font instance from GLTexture is sized to this string before measuring.
			fontInst.maxChars = toDraw.Length;
			size = fontInst.GetEstimatedMeshBoundsForString(toDraw).size;

			builderDirty = false;
		}
	}

	public override void Draw()
	{
		base.Draw();
		// Draws at pos with the current color field.
		drawAt(pos.x, pos.y);
	}

	public override void drawAt(float topLeftX, float topLeftY)
	{
		drawString(topLeftX, topLeftY, builder);
	}

	public void drawString(float x, float y)
	{
		drawString(x, y, builder);
	}

	/// <summary>
	/// Three passes through the color field: a 40% black shadow at one offset, black copies shifted
	/// by +outlineOfs and -outlineOfs on both axes, then the text, issued last. The color field is
	/// left at the text colour afterwards.
	/// </summary>
	public void drawString(float x, float y, float colorRed, float colorGreen, float colorBlue, float outlineOfs, float shadowOfs)
	{
		//draw outline
		SetColor(0f, 0f, 0f, 0.4f);
		drawString(x + shadowOfs, y + shadowOfs);

		SetColor(0f, 0f, 0f, 1f);
		drawString(x + outlineOfs, y + outlineOfs);
		drawString(x - outlineOfs, y - outlineOfs);

		//draw real
		SetColor(colorRed, colorGreen, colorBlue, 1f);
		drawString(x, y);
	}

	/// <summary>
	/// Same passes with every alpha scaled by colorAlpha, so the shadow gets 0.4 * colorAlpha.
	/// </summary>
	public void drawString(float x, float y, float colorRed, float colorGreen, float colorBlue, float colorAlpha, float outlineOfs, float shadowOfs)
	{
		//draw outline
		SetColor(0f, 0f, 0f, 0.4f * colorAlpha);
		drawString(x + shadowOfs, y + shadowOfs);

		SetColor(0f, 0f, 0f, colorAlpha);
		drawString(x + outlineOfs, y + outlineOfs);
		drawString(x - outlineOfs, y - outlineOfs);

		//draw real
		SetColor(colorRed, colorGreen, colorBlue, colorAlpha);
		drawString(x, y);
	}

	/// <summary>
	/// Draws four diagonal black copies instead of two, covering every corner.
	/// </summary>
	public void drawStringBig(float x, float y, float colorRed, float colorGreen, float colorBlue, float outlineOfs, float shadowOfs)
	{
		//draw outline
		SetColor(0f, 0f, 0f, 0.4f);
		drawString(x + shadowOfs, y + shadowOfs);

		SetColor(0f, 0f, 0f, 1f);
		drawString(x + outlineOfs, y + outlineOfs);
		drawString(x + outlineOfs, y - outlineOfs);
		drawString(x - outlineOfs, y - outlineOfs);
		drawString(x - outlineOfs, y + outlineOfs);

		//draw real
		SetColor(colorRed, colorGreen, colorBlue, 1f);
		drawString(x, y);
	}

	public void drawString(float x, float y, float colorRed, float colorGreen, float colorBlue, float colorRedOutline, float colorGreenOutline, float colorBlueOutline, float outlineOfs, float shadowOfs)
	{
		// Uses the normal colours as the special ones, so '^' markers split the text without
		// changing its colour.
		drawString(x, y, colorRed, colorGreen, colorBlue, colorRedOutline, colorGreenOutline, colorBlueOutline,
					colorRed, colorGreen, colorBlue, colorRedOutline, colorGreenOutline, colorBlueOutline,
					outlineOfs, shadowOfs);
	}

	public void drawString(float x, float y, float colorRed, float colorGreen, float colorBlue, float colorRedOutline, float colorGreenOutline, float colorBlueOutline, float colorRedSpec, float colorGreenSpec, float colorBlueSpec, float colorRedOutlineSpec, float colorGreenOutlineSpec, float colorBlueOutlineSpec, float outlineOfs, float shadowOfs)
	{
		//nothing to draw
		if (spriteFont == null)
		{
			// Returns before any colour change when no font is set.
			return;
		}

		//draw outline
		if (shadowOfs != 0)
		{
			// The shadow goes through the plain path, so it uses the stripped text tinted 20%
			// black.
			SetColor(0f, 0f, 0f, 0.2f);
			drawString(x + shadowOfs, y + shadowOfs);
		}

		if (outlineOfs != 0)
		{
			SetColor(colorRedOutline, colorGreenOutline, colorBlueOutline, 1f);
			// The cached outline string is rebuilt when the text, the outline colours or
			// startSpecial change.
			Color outlineNow = new Color(colorRedOutline, colorGreenOutline, colorBlueOutline);
			Color outlineSpecNow = new Color(colorRedOutlineSpec, colorGreenOutlineSpec, colorBlueOutlineSpec);
			if (builderDirtyOutline || !outlineNow.Equals(outlineUsed) || !outlineSpecNow.Equals(outlineSpecUsed) || startSpecial != outlineStartSpecialUsed)
			{
				toDrawOutline = getStringCheckColor(builder, colorRedOutline, colorGreenOutline, colorBlueOutline, colorRedOutlineSpec, colorGreenOutlineSpec, colorBlueOutlineSpec);
				outlineUsed = outlineNow;
				outlineSpecUsed = outlineSpecNow;
				outlineStartSpecialUsed = startSpecial;
				builderDirtyOutline = false;
			}

			// White is passed because the colour comes from codes embedded in toDrawOutline; the
			// four copies sit at each diagonal offset.
			BatchQuad.drawFont(spriteFont, x + outlineOfs, y + outlineOfs, angle, UnityEngine.Color.white, scale.x, scale.y, toDrawOutline, this);
			BatchQuad.drawFont(spriteFont, x - outlineOfs, y - outlineOfs, angle, UnityEngine.Color.white, scale.x, scale.y, toDrawOutline, this);
			BatchQuad.drawFont(spriteFont, x - outlineOfs, y + outlineOfs, angle, UnityEngine.Color.white, scale.x, scale.y, toDrawOutline, this);
			BatchQuad.drawFont(spriteFont, x + outlineOfs, y - outlineOfs, angle, UnityEngine.Color.white, scale.x, scale.y, toDrawOutline, this);
		}

		//draw main text
		SetColor(colorRed, colorGreen, colorBlue, 1f);
		Color colorNow = new Color(colorRed, colorGreen, colorBlue);
		Color colorSpecNow = new Color(colorRedSpec, colorGreenSpec, colorBlueSpec);
		if (builderDirtyColor || !colorNow.Equals(colorUsed) || !colorSpecNow.Equals(colorSpecUsed) || startSpecial != colorStartSpecialUsed)
		{
			toDrawColor = getStringCheckColor(builder, colorRed, colorGreen, colorBlue, colorRedSpec, colorGreenSpec, colorBlueSpec);
			colorUsed = colorNow;
			colorSpecUsed = colorSpecNow;
			colorStartSpecialUsed = startSpecial;
			builderDirtyColor = false;
		}
		
		// White again, since toDrawColor carries its own colour codes.
		BatchQuad.drawFont(spriteFont, x, y, angle, UnityEngine.Color.white, scale.x, scale.y, toDrawColor, this);
		
		// startSpecial applies to one draw only; clearing it here changes the cache key, so the
		// next call rebuilds both coloured strings.
		startSpecial = false;
	}

	protected void drawString(float topLeftX, float topLeftY, StringBuilder message)
	{
		//nothing to draw
		if (spriteFont == null)
		{
			return;
		}

		updateToDraw();

		// Uses the color field, so SetColor calls made by the outline overloads take effect here.
		BatchQuad.drawFont(spriteFont, topLeftX, topLeftY, angle, color, scale.x, scale.y, toDraw, this);
	}

	//change colors
	protected string getStringCheckColor(StringBuilder message, float colorRed, float colorGreen, float colorBlue, float colorRedSpecial, float colorGreenSpecial, float colorBlueSpecial)
	{
		string ret = message.ToString();

		//if we did something confusing and this is an empty string, just draw it
		if (ret.Length <= 0)
		{
			return ret;
		}

		//if we need to start the text as special
		if (startSpecial)
		{
			// A leading marker makes the first run take the special colour.
			ret = ret.Insert(0, specialChar + string.Empty);
		}

		// With normal red and special white, "a^b^c" becomes "^CFF0000ffa^CFFFFFFffb^CFF0000ffc".
		bool special = false;
		int initialIndex = 0;

		//most of our strings will start standard, if it doesn't cut off the first we know its special
		if (ret[0] != specialChar)
		{
			// The prefix is "^C", two hex digits each for red, green and blue, and "ff" for full
			// alpha: 10 characters, which initialIndex then skips. Channels must stay within 0-1
			// so each encodes as exactly two digits; 1 becomes 255, written "FF". A string
			// starting with a marker gets no prefix, and the loop's first toggle gives it the
			// special colour.
			ret = ret.Insert(0, "^C" + ((int) (colorRed * 255)).ToString("X2") + ((int) (colorGreen * 255)).ToString("X2") + ((int) (colorBlue * 255)).ToString("X2") + "ff");
			initialIndex =  10;
		}

		//the string starts as normal, and a special string is done so quickly that we just call that a standard transition
		for (int i = initialIndex; i < ret.Length; i++)
		{
			//if this character is a special character, turn off special
			if (ret[i] == specialChar)
			{
				// Each marker toggles between colours, so markers pair up: in "a^b^c", 'b' gets
				// the special colour and 'c' returns to normal.
				special = !special;

				//if the switch is to special, transition to special
				if (special)
				{
					// Inserting "C" plus eight hex digits after the marker turns it into a full
					// colour code.
					ret = ret.Insert(i + 1, "C" + ((int) (colorRedSpecial * 255)).ToString("X2") + ((int) (colorGreenSpecial * 255)).ToString("X2") + ((int) (colorBlueSpecial * 255)).ToString("X2") + "ff");
				}
					//if normal, transition to normal
				else
				{
					ret = ret.Insert(i + 1, "C" + ((int) (colorRed * 255)).ToString("X2") + ((int) (colorGreen * 255)).ToString("X2") + ((int) (colorBlue * 255)).ToString("X2") + "ff");
				}

				// Skips the nine inserted characters so the new code is not rescanned.
				i += 9;
			}
		}

		return ret;
	}

	//size
	public float getTextSize()
	{
		// Same value as letterHeight.
		return spriteFont.lineHeight;
	}

	public float letterWidth()
	{
		return spriteFont.largestWidth;
	}

	public float letterHeight()
	{
		return spriteFont.lineHeight;
	}

	//width and height    
	public override float getWidth()
	{
		// Empty text measures 0 without touching the font; otherwise the cached size is refreshed
		// and multiplied by scale.
		if (builder.Length < 1)
		{
			return 0;
		}
		updateToDraw();
		return size.x * scale.x;
	}

	public override float getHeight()
	{
		if (builder.Length < 1)
		{
			return 0;
		}
		updateToDraw();
		return size.y * scale.y;
	}
}
