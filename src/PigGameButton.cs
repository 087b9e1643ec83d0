/*
 * Draws a menu button as text inside one of four nine-part background boxes, with an optional
 * static graphic or sprite animation beside it. An integer state machine in updatePosition offsets
 * the button by transitionPos, sliding it in from flyInStartPos to rest and later out toward
 * flyOutEndPos over the parent menu's startup and shutdown times. DoStartup, DoShutdown, DoOff and
 * DoActive start each phase. Each frame Update ticks the select and used timers and resizes the
 * boxes around the text with a small pulse. updatePosition lays out the boxes and takes the
 * hotspot from them, and Draw layers boxes, text and graphics, fading the over and pressed boxes
 * while the timers run.
 */
using UnityEngine;

/// <summary>
/// A standard game button (one you can select, can lead to another menu).
/// </summary>
public class PigGameButton : GenericButton
{
	/// <summary>
	/// The four boxes come from one texture in Init: backgroundBox draws while focused,
	/// backgroundBoxOff while unfocused, and backgroundBoxOver and backgroundBoxPressed are
	/// overlays driven by onSelectTimer and onUsedTimer.
	/// </summary>
	protected NinePartSprite backgroundBoxPressed; //Creates a container around the current display;
	protected NinePartSprite backgroundBoxOver; //Creates a container around the current display;
	protected NinePartSprite backgroundBox; //Creates a container around the current display;
	protected NinePartSprite backgroundBoxOff; //Creates a container around the current display;

	/// <summary>
	/// Static, so every button shares it: DrawText and DrawTextGraphicOnly write the hotspot corner
	/// of the focused button they draw, so it holds whichever focused button drew last.
	/// </summary>
	public static Vec2 currentHotSpot = new Vec2();

	/// <summary>
	/// Static RGB channel triples in the 0 to 1 range; the redBright triple is passed to drawString
	/// in DrawTextGraphicOnly after the white triple.
	/// </summary>
	public static float solnoro_Red = 0.9372549f;
	public static float solnoro_Green = 0.9137255f;
	public static float solnoro_Blue = 0.26666668f;

	public static float redBright_Red = 0.5647059f;
	public static float redBright_Green = 0.07058824f;
	public static float redBright_Blue = 0.16470589f;

	public static float redMid_Red = 0.33882356f;
	public static float redMid_Green = 0.042352945f;
	public static float redMid_Blue = 0.09882353f;

	public static float redDark_Red = 0.21960784f;
	public static float redDark_Green = 0.039215688f;
	public static float redDark_Blue = 0.08235294f;

	public static float solnoroPink_Red = 1;
	public static float solnoroPink_Green = 0.654902f;
	public static float solnoroPink_Blue = 0.7529412f;

	public static float solnoroGreen_Red = 0.627451f;
	public static float solnoroGreen_Green = 1;
	public static float solnoroGreen_Blue = 0.28235295f;

	public static float wideButtonWidthMinor = 500;
	public static float wideButtonWidth = 900;

	public bool outlinedShadowName = false;
	public bool fullScreen = false;

	/// <summary>
	/// Multiplies currentStateTime inside the cos and sin that drive the box pulse and graphic
	/// wiggle; at 0 the pulse stays at 0.05 and the wiggle at 0.
	/// </summary>
	protected float buttonJiggleSpeed = 0.005f;

	public SpriteAnim buttonAnim;
	public SpriteObj buttonGraphic;
	public float buttonGraphicYOffset = 0;
	public bool graphicOnly = false;
	public bool graphicAdditive = true;
	public bool graphicCustomDrawOnFocus = false;

	/// <summary>
	/// Origin passed to buttonAnim.Draw; PigGameButtonCustomLevel replaces it in its LoadContent.
	/// </summary>
	protected Vec2 buttonAnimOrigin = new Vec2(1.2f, 0.2f);
	protected Vec2 textOffset = new Vec2(0, 0);
	private float buttonTextScale = 0.95f;
	public float borderSize = 60;

	public float buttonAnimScale = 2;

	public bool backgroundBoxDraw = true;
    /// <summary>
    /// Played by onSelectUsed; a negative index plays nothing.
    /// </summary>
    public int buttonSelectedSoundIndex = 76;

    /// <summary>
    /// When nonzero these replace the measured text size in Update and updatePosition; Init sets
    /// both to 0 so the text size is used.
    /// </summary>
    protected float forceWidth;
	protected float forceHeight;

	private float shutdownWaitTime;
	private float startupWaitTime;

	/// <summary>
	/// Durations given to DelayTimer: after a reset, onSelectTimer fades the over box and
	/// onUsedTimer shows the pressed box and graphic flash until each is ready again.
	/// </summary>
	protected DelayTimer onSelectTimer = new DelayTimer(300);
	protected DelayTimer onUsedTimer = new DelayTimer(250);

	/// <summary>
	/// transitionPos offsets: the button starts at flyInStartPos, slides to (0,0), and leaves
	/// toward flyOutEndPos.
	/// </summary>
	private Vec2 flyInStartPos = new Vec2(2000, 0);
	private Vec2 flyOutEndPos = new Vec2(0, 2000);

	public static solnoroSpriteCollectionData defaultBackTexture;

	/// <summary>
	/// States read by updatePosition and Draw; only STATE_OFF makes Draw return early, and IsActive
	/// is true only in STATE_ACTIVE.
	/// </summary>
	protected const int STATE_OFF = 0;
	protected const int STATE_ACTIVE = 100;
	protected const int STATE_INIT = 101;
	protected const int STATE_START_UP_WAIT = 250;
	protected const int STATE_START_UP = 251;
	protected const int STATE_SHUTDOWN_WAIT = 255;
	protected const int STATE_SHUTDOWN = 256;

	// Button numbers that PigMenu passes to controllerButtonDown for the Confirm and Backup actions.
	public const int CONFIRM_INTERACT = (int)GameInput.buttonType.A;
	public const int BACKUP_NAV_FUNC = (int)GameInput.buttonType.B;

	protected float pulseScale;
	public int paddingX = 10;
	/// <summary>
	/// Padding is added on both sides; with the default paddingY of -10, boxes and hotspot come out
	/// 20 shorter than the text.
	/// </summary>
	public int paddingY = -10;

	public bool hasDoneStartup = false;

    /// <summary>
    /// Both constructors run Init after the base constructor; this one uses the given texture, the
    /// other uses the static defaultBackTexture, which must be assigned before any button is built
    /// with it.
    /// </summary>
    public PigGameButton(solnoroSpriteCollectionData newTexture, MenuBase _parentMenu, string text, FontDrawer _fontDrawer, ButtonActioner actioner, int color)
		: base(_parentMenu, text, _fontDrawer, actioner)
	{
		Init(newTexture, _parentMenu, text, _fontDrawer, actioner, color);
	}

	public PigGameButton(MenuBase _parentMenu, string text, FontDrawer _fontDrawer, ButtonActioner actioner, int color = 0)
		: base(_parentMenu, text, _fontDrawer, actioner)
	{
		Init(defaultBackTexture, _parentMenu, text, _fontDrawer, actioner, color);
	}

	public override void SetActivateSound(int newSoundIndex)
	{
		buttonSelectedSoundIndex = newSoundIndex;
	}

	/// <summary>
	/// buttonGraphic must already be set. Starting it black lets Update lerp its grey up from 0,
	/// and zero padding makes the hotspot exactly the sprite size.
	/// </summary>
	public void SetGraphicOnly()
	{
		graphicOnly = true;
		buttonGraphic.SetColor(0, 0, 0);
		SetPadding(0, 0);
	}

    public virtual void Init(solnoroSpriteCollectionData newTexture, MenuBase _parentMenu, string text, FontDrawer _fontDrawer, ButtonActioner actioner, int color)
	{
		// readyUp leaves both timers ready, so no over or pressed overlay draws on the first
		// frames.
		onSelectTimer.readyUp();
		onUsedTimer.readyUp();

		//Create a beveledBox around the font;

		backgroundBoxOver = getBackgroundObjectOver(newTexture, Color.white);
		backgroundBoxPressed = getBackgroundObjectPressed(newTexture, Color.white);
		backgroundBox = getBackgroundObject(newTexture, Color.white);
		backgroundBoxOff = getBackgroundObjectOff(newTexture, Color.white);

		setColor(color);

		forceWidth = 0;
		forceHeight = 0;

		// Starting size is the text size plus 50 each way; Update resizes the boxes every frame
		// once it runs.
		backgroundBoxOver.setSize(fontDrawer.getWidth() + 50, fontDrawer.getHeight() + 50);
		backgroundBoxPressed.setSize(fontDrawer.getWidth() + 50, fontDrawer.getHeight() + 50);
		backgroundBox.setSize(fontDrawer.getWidth() + 50, fontDrawer.getHeight() + 50);
		backgroundBoxOff.setSize(fontDrawer.getWidth() + 50, fontDrawer.getHeight() + 50);

		fontDrawer.SetColor(0.9f, 0.9f, 0.9f);

		// The hotspot grows by padding on each side; with the defaults that is 20 wider and 20
		// shorter.
		hotSpot.width += 2 * paddingX;
		hotSpot.height += 2 * paddingY;
	}

	
	/// <summary>
	/// forceHeight is taken from the text height, so only the width is overridden; the boxes keep
	/// 50 of slack each way until the next Update.
	/// </summary>
	public virtual void SetForceSize(float newWidth, float newHeight)
	{
		forceWidth = newWidth;
		forceHeight = fontDrawer.getHeight();

		backgroundBoxOver.setSize(forceWidth + 50, forceHeight + 50);
		backgroundBoxPressed.setSize(forceWidth + 50, forceHeight + 50);
		backgroundBox.setSize(forceWidth + 50, forceHeight + 50);
		backgroundBoxOff.setSize(forceWidth + 50, forceHeight + 50);
	}

	public void SetFlyInPos(float newX, float newY)
	{
		flyInStartPos.set(newX, newY);
	}

	public void SetFlyOutPos(float newX, float newY)
	{
		flyOutEndPos.set(newX, newY);
	}

	/// <summary>
	/// Returns forceWidth only when it is positive, otherwise the measured text width.
	/// </summary>
	public float GetFontWidth()
	{
		if (forceWidth > 0)
			return forceWidth;
		else
			return fontDrawer.getWidth();
	}

	public void setColor(int color)
	{
	}

	public void SetPadding(int newPaddingX, int newPaddingY)
	{
		paddingX = newPaddingX;
		paddingY = newPaddingY;
	}

	/// <summary>
	/// Holds the button at flyInStartPos for waitTime of state time before the slide starts;
	/// calling updatePosition here applies that offset at once.
	/// </summary>
	public void DoStartup(float waitTime)
	{
		startupWaitTime = waitTime;
		SetState(STATE_START_UP_WAIT);

		updatePosition();

        hasDoneStartup = true;
	}

	/// <summary>
	/// The button keeps its current offset during the wait, since STATE_SHUTDOWN_WAIT sets no
	/// transitionPos.
	/// </summary>
	public void DoShutdown(float waitTime)
	{
		shutdownWaitTime = waitTime;
		SetState(STATE_SHUTDOWN_WAIT);
	}

	/// <summary>
	/// Jumps straight to STATE_OFF, placing the button at flyInStartPos; Draw then skips it.
	/// </summary>
	public void DoOff()
	{
		SetState(STATE_OFF);
		updatePosition();
	}

	public bool IsActive()
	{
		return (currentState == STATE_ACTIVE);
	}

	/// <summary>
	/// Jumps to rest at offset (0,0) with no slide.
	/// </summary>
	public void DoActive()
	{
		SetState(STATE_ACTIVE);
		updatePosition();
	}

	public override void Update(FrameTime frameTime)
	{
		// Both timers advance by the frame step before anything below reads them.
		onSelectTimer.update(frameTime.GetStep());
		onUsedTimer.update(frameTime.GetStep());

		// Shifts drawPos left and up by half the text size before the base update; text 200 by 40
		// moves it by (100, 20).
		if (!graphicOnly)
		{
			float newWidth = fontDrawer.getWidth();
			float newHeight = fontDrawer.getHeight();

			drawPos.x -= (newWidth) / 2.0f;
			drawPos.y -= (newHeight) / 2.0f;

		}

		base.Update(frameTime);

		fontDrawer.scale.set(buttonTextScale);

		// Full-screen buttons stretch every box over the whole game area from the origin, with no
		// pulse.
		if (fullScreen)
		{
			backgroundBoxOver.pos.set(0.0f, 0.0f);
			backgroundBoxOver.setSize(CalnoLioBase.GameWidth, CalnoLioBase.GameHeight);


			backgroundBoxPressed.pos.set(0.0f, 0.0f);
			backgroundBoxPressed.setSize(CalnoLioBase.GameWidth, CalnoLioBase.GameHeight);

			backgroundBox.pos.set(0.0f, 0.0f);
			backgroundBox.setSize(CalnoLioBase.GameWidth, CalnoLioBase.GameHeight);

			backgroundBoxOff.pos.set(0.0f, 0.0f);
			backgroundBoxOff.setSize(CalnoLioBase.GameWidth, CalnoLioBase.GameHeight);
		}
		else
		{
			backgroundBox.SetColor(1, 1, 1, 1);
			// pulseScale stays between 0 and 0.05 and scales only the width: text 200 wide with
			// paddingX 10 gives 220 times 1.05 to 1.10, so 231 to 242.
			pulseScale = Mathf.Abs(Mathf.Cos(currentStateTime * buttonJiggleSpeed) * 0.05f);
			float overScale = 1.05f;
			float fWidth = fontDrawer.getWidth();
			float fHeight = fontDrawer.getHeight();
			if (forceWidth != 0)
			{
				fWidth = forceWidth;
				fHeight = forceHeight;
			}
			float newWidth = (fWidth + (paddingX * 2)) * (overScale + pulseScale);
			float newHeight = fHeight + (paddingY * 2);
			// These read backgroundBox's size from before the setSize below, so the box is centred
			// using its previous size.
			float posX = borderSize * 0.5f + drawPos.x + ((fontDrawer.getWidth() - backgroundBox.getWidth()) * 0.5f);
			float posY = borderSize * 0.5f + drawPos.y + ((fHeight - backgroundBox.getHeight()) * 0.5f);

			backgroundBox.setSize(newWidth, newHeight);
			backgroundBox.Pos(posX, posY);

			backgroundBoxOff.SetColor(1, 1, 1, 1);
			// The off box keeps the unpulsed padded size, so an unfocused button does not pulse.
			backgroundBoxOff.setSize(fWidth + (paddingX * 2), fHeight + (paddingY * 2));
			backgroundBoxOff.Pos(borderSize * 0.5f + drawPos.x + ((fontDrawer.getWidth() - backgroundBoxOff.getWidth()) * 0.5f),
							  borderSize * 0.5f + drawPos.y + ((fHeight - backgroundBoxOff.getHeight()) * 0.5f));

			backgroundBoxOver.SetColor(1, 1, 1, 1);
			backgroundBoxPressed.SetColor(1, 1, 1, 1);
			backgroundBoxOver.setSize(newWidth, newHeight);
			backgroundBoxPressed.setSize(newWidth, newHeight);
			backgroundBoxOver.Pos(posX, posY);
			backgroundBoxPressed.Pos(posX, posY);
		}


		#region Graphic Set up

		if (buttonGraphic != null)
		{
			// Each frame the graphic's grey and scale move 10 percent of the way to their target,
			// 0.7 and 1 unfocused or 1 and 2 focused; from grey 1, one unfocused frame gives 0.97.
			if (graphicOnly)
			{
				float offColorAmount = 0.7f;
				float colLerpRate = 0.10f;
				if (!hasFocus)
				{
					float col = MathHelp.Lerp(buttonGraphic.color.r, offColorAmount, colLerpRate);
					float scale = MathHelp.Lerp(buttonGraphic.scale.x, 1, colLerpRate);

					buttonGraphic.Scale(scale);
					buttonGraphic.SetColor(col, col, col);
				}
				else
				{
					float col = MathHelp.Lerp(buttonGraphic.color.r, 1, colLerpRate);
					float scale = MathHelp.Lerp(buttonGraphic.scale.x, 2, colLerpRate);

					buttonGraphic.Scale(scale);
					buttonGraphic.SetColor(col, col, col);
				}
			}
		}
		#endregion
	}

	#region UpdatePosition
	/// <summary>
	/// The state advances only when this runs: each timed state compares currentStateTime with its
	/// limit, so a switch happens on the first call after the time is up.
	/// </summary>
	public override void updatePosition()
	{
		switch (currentState)
		{
			case STATE_OFF:
				transitionPos.set(flyInStartPos);
				break;
			case STATE_ACTIVE:
				transitionPos.set(0, 0);
				break;
			case STATE_START_UP_WAIT:
				transitionPos.set(flyInStartPos.x, flyInStartPos.y);

				if (currentStateTime > startupWaitTime)
				{
					SetState(STATE_START_UP);
				}
				break;
			// Mathf.Lerp clamps its ratio to 0 to 1, so overshooting startupTime lands exactly at
			// rest. With flyInStartPos (2000,0) and startupTime 500, a state time of 250 gives an
			// offset of (1000,0).
			case STATE_START_UP:
				float ratio = currentStateTime / parentMenu.startupTime;
				transitionPos.set(Mathf.Lerp(flyInStartPos.x, 0, ratio), Mathf.Lerp(flyInStartPos.y, 0, ratio));

				if (currentStateTime > parentMenu.startupTime)
				{
					SetState(STATE_ACTIVE);
				}

				break;
			// Sets no offset, so the button stays where the previous state left it.
			case STATE_SHUTDOWN_WAIT:
				if (currentStateTime > shutdownWaitTime)
				{
					SetState(STATE_SHUTDOWN);
				}
				break;
			// Slides from rest to flyOutEndPos over shutdownTime, then STATE_OFF moves it back to
			// flyInStartPos, ready for the next startup.
			case STATE_SHUTDOWN:
				float flyOutRatio = currentStateTime / parentMenu.shutdownTime;
				transitionPos.set(Mathf.Lerp(0, flyOutEndPos.x, flyOutRatio), Mathf.Lerp(0, flyOutEndPos.y, flyOutRatio));
				if (currentStateTime > parentMenu.shutdownTime)
				{
					SetState(STATE_OFF);
				}
				break;
		}
		// The graphic-only branch below adjusts the hotspot this base call leaves, while the text
		// branch replaces it.
		base.updatePosition();

		// Centres the hotspot on its base position and sizes it to the sprite plus padding: a 64
		// by 64 sprite with padding 0 gives a 64 by 64 box starting 32 up and left.
		if (graphicOnly)
		{
			hotSpot.x -= (int)(buttonGraphic.getSpriteWidth() * 0.5f);
			hotSpot.y -= (int)(buttonGraphic.getSpriteHeight() * 0.5f);
			hotSpot.width = (int)buttonGraphic.getSpriteWidth();
			hotSpot.height = (int)buttonGraphic.getSpriteHeight();
			hotSpot.width += 2 * paddingX;
			hotSpot.height += 2 * paddingY;
			hotSpot.x -= paddingX;
			hotSpot.y -= paddingY;
		}
		else
		{
			float newWidth = fontDrawer.getWidth();
			float newHeight = fontDrawer.getHeight();
			if (forceWidth != 0)
			{
				newWidth = forceWidth;
				newHeight = forceHeight;
			}

			// Same layout as Update, reusing the pulseScale stored there, so the boxes the hotspot
			// is taken from are current.
			if (!fullScreen)
			{
				float overScale = 1.05f;
				float wide = (newWidth + (paddingX * 2)) * (overScale + pulseScale);
				float high = newHeight + (paddingY * 2);
				float posX = borderSize * 0.5f + drawPos.x + ((fontDrawer.getWidth() - backgroundBox.getWidth()) * 0.5f);
				float posY = borderSize * 0.5f + drawPos.y + ((newHeight - backgroundBox.getHeight()) * 0.5f);

				backgroundBox.setSize(wide, high);
				backgroundBox.Pos(posX, posY);

				backgroundBoxOff.SetColor(1, 1, 1, 1);
				backgroundBoxOff.setSize(newWidth + (paddingX * 2), newHeight + (paddingY * 2));
				backgroundBoxOff.Pos(borderSize * 0.5f + drawPos.x + ((fontDrawer.getWidth() - backgroundBoxOff.getWidth()) * 0.5f),
								  borderSize * 0.5f + drawPos.y + ((newHeight - backgroundBoxOff.getHeight()) * 0.5f));

				backgroundBoxOver.setSize(wide, high);
				backgroundBoxPressed.setSize(wide, high);
				backgroundBoxOver.Pos(posX, posY);
				backgroundBoxPressed.Pos(posX, posY);
			}
			OutsideHotSpotPosSet(newHeight);

			// The hotspot matches whichever box Draw shows: the pulsing focused box or the steady
			// off box.
			if (hasFocus)
			{
				hotSpot.width = (int)backgroundBox.getWidth();
				hotSpot.height = (int)backgroundBox.getHeight();
			}
			else
			{
				hotSpot.width = (int)backgroundBoxOff.getWidth();
				hotSpot.height = (int)backgroundBoxOff.getHeight();
			}
		}
	}

	/// <summary>
	/// Places the hotspot corner at the box position minus its border width, minus half the text
	/// width for x or half passedHeight for y.
	/// </summary>
	public virtual void OutsideHotSpotPosSet(float passedHeight)
	{
		if (hasFocus)
		{
			hotSpot.x = (int)(backgroundBox.pos.x - backgroundBox.getBorderWidth() - fontDrawer.getWidth() / 2.0f);
			hotSpot.y = (int)(backgroundBox.pos.y - backgroundBox.getBorderWidth() - passedHeight / 2.0f);
		}
		else
		{
			hotSpot.x = (int)(backgroundBoxOff.pos.x - backgroundBoxOff.getBorderWidth() - fontDrawer.getWidth() / 2.0f);
			hotSpot.y = (int)(backgroundBoxOff.pos.y - backgroundBoxOff.getBorderWidth() - passedHeight / 2.0f);
		}
	}

	/// <summary>
	/// Focused text is white and opaque unless greyed out, which draws it at 0.2 in every channel
	/// including alpha; unfocused text is white at alpha 0.7, or black at alpha 0.2 when greyed
	/// out.
	/// </summary>
	public void DrawText()
	{
		if (hasFocus)
		{
			fontDrawer.SetColor(1.0f, 1.0f, 1.0f, 1.0f);

			float nameShadowColor = 1;

			if (greyedOut)
			{
				nameShadowColor = 0.2f;
				fontDrawer.SetColor(nameShadowColor, nameShadowColor, nameShadowColor, nameShadowColor);
				fontDrawer.drawString(drawPos.x + textOffset.x, drawPos.y + textOffset.y);
			}
			else if (outlinedShadowName)
			{
                fontDrawer.drawString(drawPos.x + textOffset.x, drawPos.y + textOffset.y, nameShadowColor, nameShadowColor, nameShadowColor, 2, 5);

            }
			else
			{
                fontDrawer.drawString(drawPos.x + textOffset.x, drawPos.y + textOffset.y, nameShadowColor, nameShadowColor, nameShadowColor, 2, 0);
            }


			// Records this button's hotspot corner in the shared static.
			currentHotSpot.set(hotSpot.x, hotSpot.y);
		}
		else
		{
			if (greyedOut)
			{
				float col = 0.0f;
				fontDrawer.SetColor(col, col, col, 0.2f);
			}
			else
				fontDrawer.SetColor(1.0f, 1.0f, 1.0f, 0.7f);

            fontDrawer.drawString(drawPos.x + textOffset.x, drawPos.y + textOffset.y);

        }
	}

	/// <summary>
	/// Draws the label at a position the caller chooses, only for a focused graphic-only button,
	/// since Draw skips DrawText for those.
	/// </summary>
	public void DrawTextGraphicOnly(Vec2 newDrawPos)
	{
		if (graphicOnly && hasFocus)
		{
			fontDrawer.SetColor(1.0f, 1.0f, 1.0f, 1.0f);
            fontDrawer.drawString(newDrawPos.x, newDrawPos.y, 1, 1, 1, redBright_Red, redBright_Green, redBright_Blue, 2, 8);
            currentHotSpot.set(hotSpot.x, hotSpot.y);
		}

	}
	#endregion

	public override void onSelectUsed()
	{
		// Restarting onUsedTimer shows the pressed box and graphic flash for its 250 duration.
		onUsedTimer.reset();

		if (buttonSelectedSoundIndex >= 0)
            PigGameObj.PlaySound(buttonSelectedSoundIndex);
	}

	public void SetOnSelectTimer()
	{
		// Restarting onSelectTimer starts the over-box fade; greyed-out buttons never get it.
		if (!greyedOut)
		{
			onSelectTimer.reset();
		}
	}

	public override void onCursorEnter()
	{
		// A highlight from the mouse also needs acceptsMouseInput.
		if (!greyedOut && acceptsMouseInput)
		{
			onSelectTimer.reset();
		}
		base.onCursorEnter();
	}

    /// <summary>
    /// Layers are drawn as boxes, then text, then graphic or animation, then debug outlines, so
    /// later layers cover earlier ones.
    /// </summary>
    public override void Draw()
    {
		if (currentState == STATE_OFF)
			return;

		if (backgroundBoxDraw && !fullScreen && !graphicOnly)
		{
			if (hasFocus)
			{
				backgroundBox.Draw();

				// Resetting on every draw while the cursor is inside keeps the over box at full
				// alpha; once the cursor leaves it fades out over the 300 duration.
				if (cursorInside(MenuBase.cursor.pos.x, MenuBase.cursor.pos.y))
					onSelectTimer.reset();

				if (!onSelectTimer.isReady())
				{
					backgroundBoxOver.Alpha(1 - onSelectTimer.percentDone());
					backgroundBoxOver.Draw();
				}
			}
			else
			{
				backgroundBoxOff.Draw();
			}

			// While the select fade runs, the focused box and overlay draw again, so a button that
			// has just lost focus shows them over its off box.
			if (!onSelectTimer.isReady())
			{
				backgroundBox.Draw();
				backgroundBoxOver.Alpha(1 - onSelectTimer.percentDone());
				backgroundBoxOver.Draw();
			}
			if (!onUsedTimer.isReady())
			{
				backgroundBoxPressed.Draw();
			}
		}

		if (!graphicOnly)
			DrawText();

		// Worked example, focused with wiggle 4 and buttonGraphicYOffset 0 at drawPos (100,50):
		// the first point is (112,58), and after removing aZone and adding -7 the graphic point is
		// (97,43), before any graphic-only centring.
		if (buttonGraphic != null || buttonAnim != null)
		{
			float wiggle = hasFocus ? 8 * (float)Mathf.Sin(currentStateTime * buttonJiggleSpeed) : 0;
			float addToPos = hasFocus ? -7.0f : 0;
			float aZone = 8;

			// scrapDrawVec1 to 3 are static scratch vectors shared with other objects, so they are
			// filled and used within this one call.
			PigGameObj.scrapDrawVec1.set(drawPos);
			PigGameObj.scrapDrawVec2.set(buttonAnimOrigin);
			PigGameObj.scrapDrawVec3.set(buttonAnimScale);
			PigGameObj.scrapDrawVec1.add(aZone + wiggle, aZone);
			PigGameObj.scrapDrawVec1.x = (int)PigGameObj.scrapDrawVec1.x;
			if (buttonGraphic != null)
			{
				//Do nothing
			}
			else if (!greyedOut)
			{
                // With only an animation, a copy is drawn at the aZone offset with 0,0,0 and 0.4
                // in the places where the later draw passes graphColor and 1, so a dark copy sits
                // behind it.
                buttonAnim.Draw(PigGameObj.scrapDrawVec1, 0, PigGameObj.scrapDrawVec2, PigGameObj.scrapDrawVec3, 0, 0, 0, 0.4f, StateManager.BlendMode.MIX);
			}

			// Grey level for the animation: 1 when focused, 0.5 when not, 0 when greyed out.
			float graphColor = hasFocus ? 1 : 0.5f;
			if (greyedOut)
				graphColor = 0.0f;

			PigGameObj.scrapDrawVec1.subtract(aZone, aZone);
			PigGameObj.scrapDrawVec1.add(addToPos, addToPos + buttonGraphicYOffset);
			if (buttonGraphic != null)
			{
				if (graphicOnly)
				{
					PigGameObj.scrapDrawVec1.x -= (buttonGraphic.getWidth() * 0.5f);
					PigGameObj.scrapDrawVec1.y -= (buttonGraphic.getHeight() * 0.5f);
					buttonGraphic.pos.set(PigGameObj.scrapDrawVec1);
					// Unfocused graphic-only buttons draw once; focused ones draw a black shadow
					// at shadowOfsHigh and then the graphic at full alpha, unless
					// graphicCustomDrawOnFocus skips the focused draw here.
					if (!hasFocus)
						buttonGraphic.Draw();
					else if (!graphicCustomDrawOnFocus)
					{
						buttonGraphic.pos.set(PigGameObj.scrapDrawVec1);
						buttonGraphic.pos.add(PigGameObj.shadowOfsHigh);
						float graphRed = buttonGraphic.color.r;
					    buttonGraphic.SetColor(0, 0, 0, PigGameObj.shadowAlpha);
						buttonGraphic.Draw();
						// Restores the grey from the red channel saved before the shadow, since
						// the shadow's SetColor replaced it.
						buttonGraphic.SetColor(graphRed, graphRed, graphRed, 1);
						buttonGraphic.pos.set(PigGameObj.scrapDrawVec1);
						buttonGraphic.Draw();
					}
				}
				else
				{
					buttonGraphic.pos.set(PigGameObj.scrapDrawVec1);
					buttonGraphic.Draw();
				}
				// Extra passes, additive or plain, flash the graphic while either timer runs,
				// fading as percentDone rises.
				if (!greyedOut)
				{
					if (!onSelectTimer.isReady())
					{
						if (graphicAdditive)
							buttonGraphic.DrawAdditive(1.0f - onSelectTimer.percentDone());
						else
							buttonGraphic.Draw();
					}
					if (!onUsedTimer.isReady())
					{
						if (graphicAdditive)
							buttonGraphic.DrawAdditive(1.0f - onUsedTimer.percentDone());
						else
							buttonGraphic.Draw();
					}
				}
				
			}
			else
			{
				buttonAnim.Draw(PigGameObj.scrapDrawVec1, 0, PigGameObj.scrapDrawVec2, PigGameObj.scrapDrawVec3, graphColor, graphColor, graphColor, 1, StateManager.BlendMode.MIX);
			}
		}

        // Outlines of the hotspot and drawPos are requested for every button that reaches this
        // point.
        PigGameBase.debugDraw.DrawScreenRect(hotSpot, 1, 1, 1);
        PigGameBase.debugDraw.DrawPoint(drawPos, 10, 1, 0, 0, StateManager.BlendMode.MIX);
    }

	/// <summary>
	/// Draws the graphic at double scale, first a shadow offset by (8,8) in black at alpha 0.4,
	/// then itself with its grey lerped 10 percent per call toward 1 when focused or 0.3 when not;
	/// scale goes back to 1 at the end.
	/// </summary>
	public void DrawDoubleSizedGraphic()
	{
		float wiggle = hasFocus ? 8 * (float)Mathf.Sin(currentStateTime * buttonJiggleSpeed) : 0;
		float addToPos = hasFocus ? -7.0f : 0;
		float aZone = 8;

		PigGameObj.scrapDrawVec1.set(drawPos);
		PigGameObj.scrapDrawVec1.add(aZone + wiggle, aZone);
		PigGameObj.scrapDrawVec1.add(addToPos, addToPos);
		PigGameObj.scrapDrawVec1.x = (int)PigGameObj.scrapDrawVec1.x;
		buttonGraphic.Scale(2);
		PigGameObj.scrapDrawVec1.x -= (buttonGraphic.getWidth() * 0.5f);
		PigGameObj.scrapDrawVec1.y -= (buttonGraphic.getHeight() * 0.5f);
		buttonGraphic.pos.set(PigGameObj.scrapDrawVec1);
		buttonGraphic.pos.x += aZone;
		buttonGraphic.pos.y += aZone;
		buttonGraphic.Draw(new Color(0, 0, 0, 0.4f));
		buttonGraphic.pos.set(PigGameObj.scrapDrawVec1);

		float offColorAmount = 0.3f;
		float colLerpRate = 0.10f;
		if (!hasFocus)
		{
			float col = MathHelp.Lerp(buttonGraphic.color.r, offColorAmount, colLerpRate);
			buttonGraphic.SetColor(col, col, col);
		}
		else
		{
			float col = MathHelp.Lerp(buttonGraphic.color.r, 1, colLerpRate);
			buttonGraphic.SetColor(col, col, col);
		}

		buttonGraphic.Draw();

		//Reset the scale
		buttonGraphic.Scale(1);
	}

    /// <summary>
    /// Each factory builds one nine-part box from named sprites in the given texture, passing
    /// edges, corners and centre in NinePartSprite's constructor order; the four factories differ
    /// only by the name suffix: none, off, over or pressed.
    /// </summary>
    public static NinePartSprite getBackgroundObject(solnoroSpriteCollectionData newTexture, Color color)
    {
        SpriteObjNew midObj = new SpriteObjNew(newTexture, "dark center");

        //New graphics - ninepart
        return new NinePartSprite(new SpriteObjNew(newTexture, "dark left side button"), new SpriteObjNew(newTexture, "dark top side button"),
                        new SpriteObjNew(newTexture, "dark right side button"), new SpriteObjNew(newTexture, "dark bottom side button"),
                        new SpriteObjNew(newTexture, "dark top left button corner"), new SpriteObjNew(newTexture, "dark top right button corner"),
                        new SpriteObjNew(newTexture, "dark bottom right button corner"), new SpriteObjNew(newTexture, "dark bottom left button corner"), midObj);
    }

    public static NinePartSprite getBackgroundObjectOff(solnoroSpriteCollectionData newTexture, Color color)
    {
        SpriteObjNew midObj = new SpriteObjNew(newTexture, "dark center off");

        //New graphics - ninepart
        return new NinePartSprite(new SpriteObjNew(newTexture, "dark left side button off"), new SpriteObjNew(newTexture, "dark top side button off"),
                        new SpriteObjNew(newTexture, "dark right side button off"), new SpriteObjNew(newTexture, "dark bottom side button off"),
                        new SpriteObjNew(newTexture, "dark top left button corner off"), new SpriteObjNew(newTexture, "dark top right button corner off"),
                        new SpriteObjNew(newTexture, "dark bottom right button corner off"), new SpriteObjNew(newTexture, "dark bottom left button corner off"), midObj);
    }

    public static NinePartSprite getBackgroundObjectOver(solnoroSpriteCollectionData newTexture, Color color)
    {
        SpriteObjNew midObj = new SpriteObjNew(newTexture, "dark center over");

        //New graphics - ninepart
        return new NinePartSprite(new SpriteObjNew(newTexture, "dark left side button over"), new SpriteObjNew(newTexture, "dark top side button over"),
                        new SpriteObjNew(newTexture, "dark right side button over"), new SpriteObjNew(newTexture, "dark bottom side button over"),
                        new SpriteObjNew(newTexture, "dark top left button corner over"), new SpriteObjNew(newTexture, "dark top right button corner over"),
                        new SpriteObjNew(newTexture, "dark bottom right button corner over"), new SpriteObjNew(newTexture, "dark bottom left button corner over"), midObj);
    }

    public static NinePartSprite getBackgroundObjectPressed(solnoroSpriteCollectionData newTexture, Color color)
    {
        SpriteObjNew midObj = new SpriteObjNew(newTexture, "dark center pressed");

        //New graphics - ninepart
        return new NinePartSprite(new SpriteObjNew(newTexture, "dark left side button pressed"), new SpriteObjNew(newTexture, "dark top side button pressed"),
                        new SpriteObjNew(newTexture, "dark right side button pressed"), new SpriteObjNew(newTexture, "dark bottom side button pressed"),
                        new SpriteObjNew(newTexture, "dark top left button corner pressed"), new SpriteObjNew(newTexture, "dark top right button corner pressed"),
                        new SpriteObjNew(newTexture, "dark bottom right button corner pressed"), new SpriteObjNew(newTexture, "dark bottom left button corner pressed"), midObj);
    }
}
