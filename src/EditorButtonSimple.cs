/// <summary>
/// A text button for the editor, drawn on nine-part sprite boxes. There is a bright box for focus
/// and a dimmer one otherwise, sized to the text or to a forced size and centered on `drawPos`.
/// `updatePosition` resolves the position from a parent button or the offset. It then fits both
/// boxes and matches the hotspot to whichever box the current focus state draws. `DrawText` picks
/// the label color from greyed-out, focus or toggle state and the linked object's hidden flags. It
/// also hides the label when the parent line's expander is closed. `SetToolButtonName` rebuilds the
/// label from a kept base name and an optional value.
/// </summary>
public class EditorButtonSimple : EditorButtonBase
{
	public float borderSize;

	public SpriteObj buttonGraphic;

	/// <summary>
	/// When true, an unfocused button shows no label and its graphic ignores `graphicsOffset`.
	/// </summary>
	public bool textOnlyFocus;

	/// <summary>
	/// When false, neither background box is drawn, but the hotspot still follows the box size.
	/// </summary>
	public bool drawBackground = true;

	protected float forceWidth;

	protected float forceHeight;

	protected float useTextWidth;

	protected float useTextHeight;

	protected Vec2 textOffset = new Vec2(0f, 0f);

	protected Vec2 graphicsOffset = new Vec2(0f, 0f);

	protected float scaleBase = 1.05f;

	/// <summary>
	/// The base label, kept apart from the shown name. This lets `SetToolButtonName` append a value
	/// again and again without stacking suffixes.
	/// </summary>
	private string buttonNameOrig = string.Empty;

	public EditorButtonSimple(solnoroSpriteCollectionData newTexture, MenuBase _parentMenu, string text, FontDrawer _fontDrawer, ButtonActioner actioner, int color = 0, UnityEngine.KeyCode newKey = UnityEngine.KeyCode.None, int buttonNumber = -1) : base(newTexture, _parentMenu, text, _fontDrawer, actioner, color, newKey, buttonNumber)
	{
		this.buttonNameOrig = text;
		this.activeKey = newKey;
		this.toolButtonEnum = buttonNumber;
		// `Init` runs before the paddings are zeroed, so its hotspot growth uses the base
		// constructor's padding values.
		this.Init(newTexture, _parentMenu, text, _fontDrawer, actioner, color);
		this.isErrorOn = false;
		this.paddingX = 0;
		this.paddingY = 0;
	}

	public float GetForceHeight()
	{
		return this.forceHeight;
	}

	public override void Init(solnoroSpriteCollectionData newTexture, MenuBase _parentMenu, string text, FontDrawer _fontDrawer, ButtonActioner actioner, int color)
	{
		this.backgroundBox = getBackgroundObject(newTexture, UnityEngine.Color.white);
		this.backgroundBoxOff = getBackgroundObjectOff(newTexture, UnityEngine.Color.white);
		this.setColor(color);
		// A first size of text plus 5 on each axis. `updatePosition` later resizes both boxes to
		// `useTextWidth` and `useTextHeight`.
		this.backgroundBox.setSize((float)this.fontDrawer.getWidth() + 5f, (float)this.fontDrawer.getHeight() + 5f);
		this.backgroundBoxOff.setSize((float)this.fontDrawer.getWidth() + 5f, (float)this.fontDrawer.getHeight() + 5f);
		this.fontDrawer.SetColor(0.9f, 0.9f, 0.9f);
		this.hotSpot.width += 2 * this.paddingX;
		this.hotSpot.height += 2 * this.paddingY;
		this.useTextWidth = (float)this.fontDrawer.getWidth();
		this.useTextHeight = (float)this.fontDrawer.getHeight();
	}

	public void SetGraphicsOffset(float newX, float newY)
	{
		this.graphicsOffset.set(newX, newY);
	}

	public void SetTextOffset(float newX, float newY)
	{
		this.textOffset.set(newX, newY);
	}

	/// <summary>
	/// A null `newOrig` keeps the earlier base. For example, a base of "Layer" with "3" shows
	/// "Layer: 3", and a null `newName` shows "Layer" alone.
	/// </summary>
	public void SetToolButtonName(string newOrig, string newName)
	{
		if (newOrig != null)
		{
			this.buttonNameOrig = newOrig;
		}
		if (newName == null)
		{
			this.setName(this.buttonNameOrig);
		}
		else
		{
			this.setName(this.buttonNameOrig + ": " + newName);
		}
	}

	public void SetForceSize(float newX, float newY)
	{
		this.forceWidth = newX;
		this.forceHeight = newY;
		// Zero means no forced size on that axis, so the text size measured in `Init` is kept.
		if (this.forceWidth != 0f)
		{
			this.useTextWidth = this.forceWidth;
		}
		if (this.forceHeight != 0f)
		{
			this.useTextHeight = this.forceHeight;
		}
	}

	public override void Update(FrameTime frameTime)
	{
		this.currentStateTime += frameTime.GetStep();
	}

	public override void updatePosition()
	{
		if (this.parentButton != null)
		{
			// The parent is updated first, so the position read from it is current for this frame.
			this.parentButton.updatePosition();
			this.drawPos.set(this.parentButton.DrawPos());
			this.drawPos.add(this.drawOffset);
			this.drawPos.add(this.transitionPos);
		}
		else
		{
			this.drawPos.set(this.drawOffset);
			this.drawPos.add(this.transitionPos);
		}
		this.hotSpot.setPos((int)this.drawPos.x, (int)this.drawPos.y);
		// Both boxes are centered on `drawPos`. For example, a size of 80 by 20 at `drawPos` (200,
		// 100) puts the box corner at (160, 90).
		float boxWidth = this.useTextWidth;
		float boxHeight = this.useTextHeight;
		float paddedWidth = (boxWidth + (float)this.paddingX * 2f) * (this.scaleBase + this.pulseScale);
		float paddedHeight = boxHeight + (float)this.paddingY * 2f;
		this.backgroundBox.setSize(boxWidth, boxHeight);
		this.backgroundBox.Pos(this.drawPos.x - boxWidth * 0.5f, this.drawPos.y - boxHeight * 0.5f);
		this.backgroundBoxOff.setSize(boxWidth, boxHeight);
		this.backgroundBoxOff.Pos(this.drawPos.x - boxWidth * 0.5f, this.drawPos.y - boxHeight * 0.5f);
		// The hotspot moves to the corner of the box drawn for the current focus state, shifted up
		// and left by that box's border width and height. This replaces the position set from
		// `drawPos` above.
		if (this.hasFocus)
		{
			this.hotSpot.x = (int)(this.backgroundBox.pos.x - this.backgroundBox.getBorderWidth());
			this.hotSpot.y = (int)(this.backgroundBox.pos.y - this.backgroundBox.getBorderHeight());
		}
		else
		{
			this.hotSpot.x = (int)(this.backgroundBoxOff.pos.x - this.backgroundBoxOff.getBorderWidth());
			this.hotSpot.y = (int)(this.backgroundBoxOff.pos.y - this.backgroundBoxOff.getBorderHeight());
		}
		if (this.hasFocus)
		{
			// The hotspot takes the box's reported width and height, so it covers what is actually
			// drawn.
			this.hotSpot.width = (int)this.backgroundBox.getWidth();
			this.hotSpot.height = (int)this.backgroundBox.getHeight();
		}
		else
		{
			this.hotSpot.width = (int)this.backgroundBoxOff.getWidth();
			this.hotSpot.height = (int)this.backgroundBoxOff.getHeight();
		}
	}

	public override void BackButtonDraw()
	{
		if (this.drawBackground)
		{
			if (this.hasFocus)
			{
				this.backgroundBox.Draw();
			}
			else
			{
				this.backgroundBoxOff.Draw();
			}
		}
		if (this.buttonGraphic != null)
		{
			// A focused graphic is lifted 7 units up.
			float liftY = (float)((!this.hasFocus) ? 0 : -7);
			float graphicScale = (float)((!this.hasFocus) ? 0.5f : 1);
			PigGameObj.scrapDrawVec1.set(this.drawPos);
			PigGameObj.scrapDrawVec1.add(0f, liftY);
			if (this.buttonGraphic != null)
			{
				// The offset applies when focused, or when unfocused and `textOnlyFocus` is off.
				if (this.hasFocus || (!this.hasFocus && !this.textOnlyFocus))
				{
					PigGameObj.scrapDrawVec1.add(this.graphicsOffset.x, this.graphicsOffset.y);
				}
				this.buttonGraphic.pos.set(PigGameObj.scrapDrawVec1);
				this.buttonGraphic.Draw();
			}
		}
	}

	public override void DrawText()
	{
		// All text drawing is skipped for an unfocused button that has `textOnlyFocus` set.
		if (this.hasFocus || (!this.hasFocus && !this.textOnlyFocus))
		{
			float halfTextWidth = (float)this.fontDrawer.getWidth() * 0.5f;
			float halfTextHeight = (float)this.fontDrawer.getHeight() * 0.5f;
			// Greyed-out takes precedence over focus and toggle, and is drawn half-transparent
			// grey.
			if (this.greyedOut)
			{
				this.fontDrawer.SetColor(0.5f, 0.5f, 0.5f, 0.5f);
				this.fontDrawer.drawString(this.drawPos.x + this.textOffset.x - halfTextWidth, this.drawPos.y + this.textOffset.y - halfTextHeight);
			}
			else if (this.hasFocus || this.isToggledOn)
			{
				this.fontDrawer.SetColor(1f, 1f, 1f, 1f);
				// A hidden linked object gives a bluish label, and hidden children give a greenish
				// one. Otherwise an outlined or plain white label is drawn.
				if (this.parentObj != null && this.parentObj.isHidden)
				{
					this.fontDrawer.drawStringBig(this.drawPos.x + this.textOffset.x - halfTextWidth, this.drawPos.y + this.textOffset.y - halfTextHeight, 0.4f, 0.4f, 1f, 0f, 0f);
				}
				else if (this.parentObj != null && this.parentObj.childrenHidden)
				{
					this.fontDrawer.drawStringBig(this.drawPos.x + this.textOffset.x - halfTextWidth, this.drawPos.y + this.textOffset.y - halfTextHeight, 0.4f, 1f, 0.4f, 0f, 0f);
				}
				else if (this.outlinedShadowName)
				{
					this.fontDrawer.drawStringBig(this.drawPos.x + this.textOffset.x - halfTextWidth, this.drawPos.y + this.textOffset.y - halfTextHeight, 1f, 1f, 1f, 2f, 2f);
				}
				else
				{
					this.fontDrawer.drawString(this.drawPos.x + this.textOffset.x - halfTextWidth, this.drawPos.y + this.textOffset.y - halfTextHeight, 1f, 1f, 1f, 2f, 0f);
				}
			}
			else if (this.parentInLine == null || this.parentInLine.Expander == null || this.parentInLine.Expander.isToggledOn)
			{
				if (this.parentObj != null && this.parentObj.isHidden)
				{
					this.fontDrawer.SetColor(0.4f, 0.4f, 1f, 1f);
					this.fontDrawer.drawString(this.drawPos.x + this.textOffset.x - halfTextWidth, this.drawPos.y + this.textOffset.y - halfTextHeight);
				}
				else if (this.parentObj != null && this.parentObj.childrenHidden)
				{
					this.fontDrawer.SetColor(0.4f, 1f, 0.4f, 1f);
					this.fontDrawer.drawString(this.drawPos.x + this.textOffset.x - halfTextWidth, this.drawPos.y + this.textOffset.y - halfTextHeight);
				}
				else
				{
					this.fontDrawer.drawString(this.drawPos.x + this.textOffset.x - halfTextWidth, this.drawPos.y + this.textOffset.y - halfTextHeight, 1f, 1f, 1f, 1f, 0f);
				}
			}
		}
	}

	/// <summary>
	/// Builds a fresh nine-part box on each call. All nine parts use the "editor block bright
	/// yellow" image from the main sprite image.
	/// </summary>
	public static NinePartSprite getBackgroundObject(solnoroSpriteCollectionData newTexture, UnityEngine.Color color)
	{
		SpriteObjNew backBox = new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block bright yellow");
		return new NinePartSprite(new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block bright yellow"), new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block bright yellow"), new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block bright yellow"), new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block bright yellow"), new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block bright yellow"), new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block bright yellow"), new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block bright yellow"), new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block bright yellow"), backBox);
	}

	/// <summary>
	/// The unfocused box, built the same way from "editor block yellow".
	/// </summary>
	public static NinePartSprite getBackgroundObjectOff(solnoroSpriteCollectionData newTexture, UnityEngine.Color color)
	{
		SpriteObjNew backBoxOff = new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block yellow");
		return new NinePartSprite(new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block yellow"), new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block yellow"), new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block yellow"), new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block yellow"), new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block yellow"), new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block yellow"), new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block yellow"), new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block yellow"), backBoxOff);
	}
}
