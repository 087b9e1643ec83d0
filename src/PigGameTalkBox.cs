/// <summary>
/// Shows dialogue text in a padded nine-part box, revealing it one character at a time, like a
/// typewriter, and wrapping it onto at most five lines. setName localizes a term, sizes the box and
/// starts the reveal. After that, Update calls setNameInternal on a timer to reveal the next
/// character, and setNameInternal tracks word wrapping through shared counters. Draw renders each
/// line's own FontDrawer and then the title. OnLocalize re-reads the stored term when the language
/// changes. The talking head is static, so every instance shares it, and each setNameInternal call
/// overwrites it.
/// </summary>
public sealed class PigGameTalkBox : GenericButton
{
	protected NinePartSprite backgroundBox;
	public bool fullScreen;
	private float talkingTextScale = 1f;

	private bool useRedText = true;

	/// <summary>
	/// Static, so every talk box reads and overwrites the same head; DrawTitle places the title
	/// beside it only while it is non-null.
	/// </summary>
	private static TalkingHead talkHead;

	private string titleName = string.Empty;

	private bool titleRight = true;

	public bool drawBackground = true;

	/// <summary>
	/// Text area size used for the hotspot and the background; set by setName either from the
	/// measured full text or to a fixed 875 by 100.
	/// </summary>
	private int fullBoxWidth;

	private int fullBoxHeight;

	private int headType;

	public bool dynamicTextSize;

	/// <summary>
	/// Index in the full string of the last revealed character; each line's text ends here
	/// inclusively.
	/// </summary>
	private int breakCountCurrent;

	private float bipCountTimer;

	/// <summary>
	/// Frame-step units that must pass between bip sounds; with reveals every 20 units, this allows
	/// at most about one bip per three characters.
	/// </summary>
	private float bipCountTimeMax = 59f;

	private float breakCountTimer;

	private float breakCountTimeMax = 20f;

	private string currentName;

	private int breakCountOld;

	/// <summary>
	/// Number of characters revealed so far on the current line, counted from endLineIndex.
	/// </summary>
	private int currentCharIndex;

	/// <summary>
	/// Index in the full string where the current line starts.
	/// </summary>
	private int endLineIndex;

	private bool insideSpecialOld;

	/// <summary>
	/// Flipped each time the reveal passes FontDrawer.specialChar, so a line that begins inside a
	/// special span can be drawn with startSpecial set.
	/// </summary>
	private bool insideSpecial;

	private bool didDraw;

	/// <summary>
	/// Column limit per line used by the wrap logic in setNameInternal.
	/// </summary>
	private int breakCountMax = 50;

	/// <summary>
	/// Length of the current localized text; the reveal stops when breakCountCurrent reaches it.
	/// </summary>
	private int nameStringMax = 40;

	private const int LINE_MAX = 5;

	private int lineNumber;

	protected FontDrawer[] fontDrawerList = new FontDrawer[5];

	protected bool[] startSpecial = new bool[5];

	protected string[] nameList = new string[5];

	private bool[] lineList = new bool[5];

	/// <summary>
	/// Localization key from the last setName call, re-read by OnLocalize.
	/// </summary>
	private string term;

	public float xOfs = -100f;

	protected float pulseScale;

	public bool makesSounds = true;

	private static float solnoro_Red = 0.9411765f;
    private static float solnoro_Green = 0.9098039f;
    private static float solnoro_Blue = 0.27058825f;
    protected float paddingX = 150f;
    protected float paddingY = 50f;
    private static Vec2 shadowOfs = new Vec2(5f, 5f);
    private static Vec2 lineOfs = new Vec2(1f, 1f);
    private static float line2YUp = -20f;
    private static float line2Y = 50f;
    public static float shadowOfsYTitle = 6f;
    public static float shadowOfsY = 6f;
	public PigGameTalkBox(MenuBase _parentMenu, string text, FontDrawer _fontDrawer, ButtonActioner actioner, int color) : base(_parentMenu, text, _fontDrawer, actioner)
	{
		// The finalizer removes this handler again, so a collected box stops reacting to language
		// changes.
		I2.Loc.LocalizationManager.OnLocalizeEvent += OnLocalize;
		backgroundBox = getBackgroundObject(new UnityEngine.Color(solnoro_Red, solnoro_Green, solnoro_Blue, 1f));
		setColor(color);
		backgroundBox.setSize(fontDrawer.getWidth() + 100f, fontDrawer.getHeight() + 50f);
		fontDrawer.SetColor(0.9f, 0.9f, 0.9f);
		for (int i = 0; i < fontDrawerList.Length; i++)
		{
			fontDrawerList[i] = new FontDrawer(MidGame.talkFont);
			fontDrawerList[i].SetColor(fontDrawerList[i].color.r, fontDrawerList[i].color.g, fontDrawerList[i].color.b);
			nameList[i] = string.Empty;
			lineList[i] = false;
		}
		// Widens the hit area by the padding on both sides, to match the background drawn around
		// the text.
		hotSpot.width += (int)(2f * paddingX);
		hotSpot.height += (int)(2f * paddingY);
	}

	~PigGameTalkBox()
	{
		I2.Loc.LocalizationManager.OnLocalizeEvent -= OnLocalize;
	}

	public void setColor(int color)
	{
	}

	public void SkipTalkProgression()
	{
		// Restarts from the first character and steps the reveal until the whole text has been
		// laid out, giving the same line breaks as a timed reveal.
		ResetNameProcessing();
		while (breakCountCurrent < name.Length)
		{
			setNameInternal(currentName, titleName, null, false);
			breakCountCurrent++;
		}
		if (breakCountCurrent > name.Length)
		{
			breakCountCurrent = name.Length;
		}
		PlayBipSound();
	}

	public bool ShowingFullMessage()
	{
		return breakCountCurrent == nameStringMax;
	}

	public string GetTitleName()
	{
		return titleName;
	}

	public void SetTitleName(string newTitleName)
	{
		titleName = newTitleName;
	}

	/// <summary>
	/// Re-reads the stored term in the new language and lays out one reveal step with the stored
	/// title, head and side, without resetting the progress counters.
	/// </summary>
	private void OnLocalize()
	{
		currentName = I2.Loc.ScriptLocalization.Get(term);
		if (currentName == null)
		{
			currentName = string.Empty;
		}
		setNameInternal(currentName, titleName, talkHead, titleRight);
	}

	private void ResetNameProcessing()
	{
		fontDrawer.Clear();
		for (int i = 0; i < fontDrawerList.Length; i++)
		{
			fontDrawerList[i].Clear();
			nameList[i] = string.Empty;
			lineList[i] = false;
			startSpecial[i] = false;
		}
		lineNumber = 0;
		breakCountCurrent = 0;
		currentCharIndex = 0;
		insideSpecialOld = false;
		insideSpecial = false;
		endLineIndex = 0;
		breakCountTimer = 0f;
	}

	public void setName(string newString, int newHeadType, string newTitleName)
	{
		if (newString != null)
		{
			term = newString;
			newString = I2.Loc.ScriptLocalization.Get(term);
			if (newString == null)
			{
				newString = string.Empty;
			}
			headType = newHeadType;
			ResetNameProcessing();
			// Measuring pass: this steps through up to 50 reveal positions, then reads the size
			// from fontDrawer, which always holds the whole string.
			int maxBreakCount = breakCountMax;
			for (; breakCountCurrent < maxBreakCount; breakCountCurrent++)
			{
				setNameInternal(newString, newTitleName, null, true);
			}
			if (dynamicTextSize)
			{
				fullBoxWidth = (int)fontDrawer.getWidth();
				fullBoxHeight = (int)fontDrawer.getHeight();
			}
			else
			{
				fullBoxWidth = 875;
				fullBoxHeight = 100;
			}
			// Throws the measuring state away so the visible reveal starts from nothing, then
			// shows the first character.
			fontDrawer.Clear();
			breakCountOld = 0;
			for (int i = 0; i < fontDrawerList.Length; i++)
			{
				fontDrawerList[i].Clear();
				nameList[i] = string.Empty;
				lineList[i] = false;
				startSpecial[i] = false;
			}
			name = string.Empty;
			currentName = newString;
			ResetNameProcessing();
			setNameInternal(newString, newTitleName, null, true);
			nameStringMax = currentName.Length;
		}
	}

	public override void setName(string newString)
	{
		setName(newString, 0, titleName);
	}

	public void setName(string newString, string newTitle, TalkingHead newTalkHead, bool newTitleRight, int newHeadType)
	{
		setName(newString, newHeadType, newTitle);
	}

	/// <summary>
	/// One reveal step: it adds the character at breakCountCurrent to the current line and, when a
	/// word would cross lineCharMax, closes the line at a word boundary.
	/// </summary>
	private void setNameInternal(string newString, string newTitle, TalkingHead newTalkHead, bool newTitleRight)
	{
		hotSpot.setSize(fullBoxWidth, fullBoxHeight);
		int lineCharMax = breakCountMax;
		name = newString;
		if (name.Length > 0)
		{
			// Toggles the special state when the character just reached is the marker.
			if (breakCountCurrent >= 0 && breakCountCurrent < newString.Length && newString[breakCountCurrent] == FontDrawer.specialChar)
			{
				insideSpecial = !insideSpecial;
			}
			bool forceLineBreak = false;
			if (lineNumber < LINE_MAX && endLineIndex + currentCharIndex < newString.Length)
			{
				int lookAhead = 0;
				// Scans forward from the next character to the following space or the end of the
				// string; wordEndCharIndex becomes the column where that word would end.
				int wordEndCharIndex = currentCharIndex + lookAhead;
				int wordEndIndex = endLineIndex + currentCharIndex + lookAhead;
				do
				{
					lookAhead++;
					wordEndIndex++;
					wordEndCharIndex++;
				}
				while (wordEndIndex < newString.Length && newString[wordEndIndex] != ' ');
				// Example: with currentCharIndex 45 and a word reaching a space 6 characters on,
				// wordEndCharIndex is 51, at least 50, so the line is broken. The step-back keeps
				// this call from counting a new character.
				if (wordEndCharIndex <= newString.Length && wordEndCharIndex >= lineCharMax)
				{
					forceLineBreak = true;
					if (breakCountCurrent > 0)
					{
						breakCountCurrent--;
					}
					if (currentCharIndex > 0)
					{
						currentCharIndex--;
					}
				}
			}
			insideSpecialOld = insideSpecial;
			if (lineNumber < LINE_MAX && endLineIndex + currentCharIndex < newString.Length && breakCountCurrent < newString.Length)
			{
				if (!forceLineBreak)
				{
					currentCharIndex++;
				}
				// Line text runs from its start through the reveal index; for example,
				// endLineIndex 50 and breakCountCurrent 53 give four characters.
				nameList[lineNumber] = newString.Substring(endLineIndex, breakCountCurrent - endLineIndex + 1);
				fontDrawerList[lineNumber].Clear();
				fontDrawerList[lineNumber].Append(nameList[lineNumber]);
				if (forceLineBreak || currentCharIndex - 1 >= lineCharMax)
				{
					// On a forced break in mid-word, this walks to the next space or the string
					// end and refreshes the line text at each step, so the line ends on a word
					// boundary.
					if (forceLineBreak && newString[breakCountCurrent] != ' ')
					{
						while (breakCountCurrent < newString.Length && newString[breakCountCurrent] != ' ')
						{
							currentCharIndex++;
							breakCountCurrent++;
							if (breakCountCurrent < newString.Length)
							{
								nameList[lineNumber] = newString.Substring(endLineIndex, breakCountCurrent - endLineIndex + 1);
								fontDrawerList[lineNumber].Clear();
								fontDrawerList[lineNumber].Append(nameList[lineNumber]);
							}
						}
					}
					else
					{
						// A line that reached the limit without a word break takes one more
						// character before it closes.
						currentCharIndex++;
						breakCountCurrent++;
					}
					// Lines after the first advance one extra index, past the separating
					// character, before the next line starts.
					int lineAdvance = ((lineNumber > 0) ? 1 : 0);
					lineAdvance += currentCharIndex;
					endLineIndex += lineAdvance;
					currentCharIndex = 0;
					lineNumber++;
					if (lineNumber < LINE_MAX)
					{
						// The next line starts in whatever special state the reveal is in now;
						// lineNumber can reach 5 here, so the bounds check keeps it inside the
						// five-slot arrays.
						startSpecial[lineNumber] = insideSpecial;
					}
				}
			}
		}
		fontDrawer.Clear();
		fontDrawer.Append(name);
		hotSpot.setSize(fullBoxWidth, fullBoxHeight);
		titleName = newTitle;
		talkHead = newTalkHead;
		titleRight = newTitleRight;
	}

	public void SetPadding(float newPaddingX, float newPaddingY)
	{
		paddingX = newPaddingX;
		paddingY = newPaddingY;
	}

	public void SetTextValues(float newTextScale, bool newUseRedText)
	{
		useRedText = newUseRedText;
		talkingTextScale = newTextScale;
	}

	public void PlayBipSound()
	{
		long soundHandle = 0L;
		int soundId = 0;
		switch (headType)
		{
		case 6:
			soundId = 388;
			break;
		case 18:
			soundId = 391;
			break;
		case 0:
			soundId = 390;
			break;
		default:
			soundId = 389;
			break;
		}
		soundHandle = PigGameObj.PlaySound(soundId, 1f);
		if (soundHandle != 0L)
		{
			// Pitch rises with progress and adds jitter: at half the text, it is 0.7 + 0.2 plus up
			// to 0.15, so it lies between 0.9 and 1.05.
			float pitch = 0.7f + 0.4f * ((float)breakCountCurrent / (float)nameStringMax) + 0.15f * (float)CalnoLioBase.Rand.NextDouble();
			MidGame.soundManager.setSoundPitch(soundId, soundHandle, pitch);
		}
	}

	public override void Update(FrameTime frameTime)
	{
		// Offsets the draw position by half the box size so the text area is centered on it.
		drawPos.x -= fullBoxWidth / 2;
		drawPos.y -= fullBoxHeight / 2;
		if (currentName != null)
		{
			bipCountTimer += frameTime.GetStep();
			breakCountTimer += frameTime.GetStep();
			// Reveals one character every breakCountTimeMax frame-step units, until the whole text
			// is shown.
			if (breakCountTimer >= breakCountTimeMax)
			{
				breakCountTimer = 0f;
				if (breakCountCurrent < nameStringMax)
				{
					breakCountCurrent++;
					// A bip plays only if a frame has been drawn since the last reveal and the bip
					// interval has passed.
					if (didDraw)
					{
						if (bipCountTimer >= bipCountTimeMax)
						{
							bipCountTimer = 0f;
							if (makesSounds)
							{
								PlayBipSound();
							}
						}
						didDraw = false;
					}
					setNameInternal(currentName, titleName, null, true);
				}
			}
		}
		base.Update(frameTime);
		for (int i = 0; i < fontDrawerList.Length; i++)
		{
			fontDrawerList[i].scale.set(talkingTextScale);
		}
		if (fullScreen)
		{
			backgroundBox.pos.set(0f);
			backgroundBox.setSize(CalnoLioBase.GameWidth, CalnoLioBase.GameHeight);
		}
		else
		{
			backgroundBox.SetColor(solnoro_Red, solnoro_Green, solnoro_Blue, 1f);
			pulseScale = 0f;
			float sizeScale = 1.05f;
			// Background is the text area plus padding on each side, scaled by 1.05: with the
			// fixed box, (875 + 300) × 1.05 = 1233.75 wide and (100 + 100) × 1.05 = 210 high.
			backgroundBox.setSize((float)(fullBoxWidth + paddingX * 2f) * (sizeScale + pulseScale), (float)(fullBoxHeight + paddingY * 2f) * (sizeScale + pulseScale));
			float boxWidth = fullBoxWidth;
			float backgroundWidth = backgroundBox.getWidth();
			float boxHeight = fullBoxHeight;
			float backgroundHeight = backgroundBox.getHeight();
			// Centers the larger background over the text area, so x = drawPos.x + (875 − 1233.75)
			// / 2 = drawPos.x − 179.375 in the fixed case.
			backgroundBox.Pos((float)drawPos.x + (boxWidth - backgroundWidth) * 0.5f, (float)drawPos.y + (boxHeight - backgroundHeight) * 0.5f);
		}
	}

	public override void updatePosition()
	{
		base.updatePosition();
		// Keeps the clickable area equal to the drawn background rectangle.
		hotSpot.x = (int)backgroundBox.pos.x;
		hotSpot.y = (int)backgroundBox.pos.y;
		hotSpot.width = (int)backgroundBox.getWidth();
		hotSpot.height = (int)backgroundBox.getHeight();
	}

	public static NinePartSprite getBackgroundObject(UnityEngine.Color color)
	{
		SpriteObjNew sprite = new SpriteObjNew(PigGameBase.mainSpriteImage, "center button");
		// Builds the box from the sprite sheet's four side pieces, four corner pieces and center
		// piece, in the argument order NinePartSprite takes.
		return new NinePartSprite(new SpriteObjNew(PigGameBase.mainSpriteImage, "left side button"), new SpriteObjNew(PigGameBase.mainSpriteImage, "top side button"), new SpriteObjNew(PigGameBase.mainSpriteImage, "right side button"), new SpriteObjNew(PigGameBase.mainSpriteImage, "bottom side button"), new SpriteObjNew(PigGameBase.mainSpriteImage, "top left button corner"), new SpriteObjNew(PigGameBase.mainSpriteImage, "top right button corner"), new SpriteObjNew(PigGameBase.mainSpriteImage, "bottom right button corner"), new SpriteObjNew(PigGameBase.mainSpriteImage, "bottom left button corner"), sprite);
	}

	public void DrawTitle()
	{
		if (titleName != string.Empty && talkHead != null)
		{
			PigGameBase.fontDrawer.scale.set(0.9f);
			PigGameBase.fontDrawer.color = new UnityEngine.Color(255f, 255f, 255f, 255f);
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.Append(titleName);
			PigGameObj.scrapDrawVec1.set(PigGameBase.fontDrawer.getWidth(), PigGameBase.fontDrawer.getHeight());
			float titleOffset = 70f;
			// Title placement: on the right it starts 70 past the head's x, and on the left it
			// ends 70 before it, since its own width is subtracted.
			float titleX = (titleRight ? (-titleOffset) : (PigGameObj.scrapDrawVec1.x + titleOffset));
			float titleYOffset = 110f;
			PigGameBase.fontDrawer.drawString((float)talkHead.pos.x - titleX, (float)drawPos.y - titleYOffset, 1f, 1f, 0.7f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 4f, shadowOfsYTitle);
		}
		else if (titleName != string.Empty)
		{
			PigGameBase.fontDrawer.scale.set(0.9f);
			PigGameBase.fontDrawer.color = new UnityEngine.Color(255f, 255f, 255f, 255f);
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.Append(titleName);
			PigGameObj.scrapDrawVec1.set(PigGameBase.fontDrawer.getWidth(), PigGameBase.fontDrawer.getHeight());
			PigGameObj.scrapDrawVec1.set(drawPos);
			// With no head, the title sits 80 left of and 20 above the background's half-size
			// offset from drawPos.
			PigGameObj.scrapDrawVec1.add(-backgroundBox.Width() * 0.5f - 80f, -backgroundBox.Height() * 0.5f - 20f);
			PigGameBase.fontDrawer.drawString((float)PigGameObj.scrapDrawVec1.x, (float)PigGameObj.scrapDrawVec1.y, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 5f, shadowOfsYTitle);
		}
	}

	public override void Draw()
	{
		if (!fullScreen && drawBackground)
		{
			backgroundBox.Draw();
		}
		didDraw = true;
		float lineStartY = -20f;
		// The text block moves up 20 for each finished line; with lineNumber 2, it starts at −40
		// and the lines sit at −40, 10 and 60.
		lineStartY = line2YUp * (float)(lineNumber - 1) - 20f;
		// Draws every finished line plus the one in progress, capped at the five drawers.
		int lineCount = lineNumber + 1;
		if (lineCount > fontDrawerList.Length)
		{
			lineCount = fontDrawerList.Length;
		}
		for (int i = 0; i < lineCount; i++)
		{
			fontDrawerList[i].startSpecial = startSpecial[i];
			fontDrawerList[i].drawString((float)drawPos.x + xOfs, (float)drawPos.y + lineStartY + (float)i * line2Y, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 3f, shadowOfsY);
		}
		DrawTitle();
	}
}
