/// <summary>
/// A palette button that shows one editor object for placing. It draws a yellow background box, or
/// a name border while `inUse` is set. Over that it draws the object's `gameplayRefObj` at scale 2,
/// or 3 when focused or in use, then an optional graphic. A label appears only when the button is
/// focused or in use. `updatePosition` must run before the draw calls, because it sets `drawPos`,
/// sizes the hotspot from the background scale and centers `backBox`; both draw methods read those
/// values.
/// </summary>
public sealed class EditorButtonObjNew : EditorButtonBase
{
	/// <summary>
	/// Must be set before `BackButtonDraw` runs. Its `gameplayRefObj` is moved to the box center
	/// and rescaled on every draw.
	/// </summary>
	public EditorObjToPlace objToPlace;

	/// <summary>
	/// When set, its `pos` is added to `drawPos` in `updatePosition`, with or without a parent
	/// button.
	/// </summary>
	public EditorObjPalette paletteOwner;

	public float borderSize;

	public SpriteObj buttonGraphic;

	/// <summary>
	/// When true and the button has no focus, the label is hidden and `graphicsOffset` is not
	/// applied to the graphic.
	/// </summary>
	public bool textOnlyFocus;

	/// <summary>
	/// Set through `SetInUse`. While true it draws `whiteNameBorder` instead of `backBox`, keeps
	/// the focus scale and raises the label 110 units instead of 75.
	/// </summary>
	public bool inUse;

	private SpriteObj backBox;

	private SpriteObj whiteNameBorder;

	protected float forceWidth;

	protected float forceHeight;

	/// <summary>
	/// Starts as the font width from `Init`. A nonzero forced width in `SetForceSize` replaces it.
	/// </summary>
	protected float useTextWidth;

	protected float useTextHeight;

	protected Vec2 textOffset = new Vec2(0f, 0f);

	protected Vec2 graphicsOffset = new Vec2(0f, 0f);

	protected float scaleBase = 1.05f;

	public EditorButtonObjNew(solnoroSpriteCollectionData newTexture, MenuBase _parentMenu, string text, FontDrawer _fontDrawer, ButtonActioner actioner, int color, UnityEngine.KeyCode newKey, int buttonNumber) : base(newTexture, _parentMenu, text, _fontDrawer, actioner, color, newKey, buttonNumber)
	{
		this.activeKey = newKey;
		this.toolButtonEnum = buttonNumber;
		// `Init` runs before the paddings are zeroed. Its hotspot growth therefore uses whatever
		// padding values the base constructor left.
		this.Init(newTexture, _parentMenu, text, _fontDrawer, actioner, color);
		this.isErrorOn = false;
		this.paddingX = 0;
		this.paddingY = 0;
	}

	public void SetBackgroundArt(string backName)
	{
		// Replaces the default yellow box. It uses the same centered origin and scale of 2, so the
		// hotspot sizing in `updatePosition` stays 128 by 128.
		this.backBox = new SpriteObj(PigGameButton.defaultBackTexture, backName);
		this.backBox.origin.set(0.5f, 0.5f);
		this.backBox.Scale(2f, 2f);
	}

	public void SetGraphicsOffset(float newX, float newY)
	{
		this.graphicsOffset.set(newX, newY);
	}

	public void SetTextOffset(float newX, float newY)
	{
		this.textOffset.set(newX, newY);
	}

	public void SetForceSize(float newX, float newY)
	{
		this.forceWidth = newX;
		this.forceHeight = newY;
		// A zero argument means no forced size, so the text size measured in `Init` is kept for
		// that axis.
		if (this.forceWidth != 0f)
		{
			this.useTextWidth = this.forceWidth;
		}
		if (this.forceHeight != 0f)
		{
			this.useTextHeight = this.forceHeight;
		}
	}

	public override void Init(solnoroSpriteCollectionData newTexture, MenuBase _parentMenu, string text, FontDrawer _fontDrawer, ButtonActioner actioner, int color)
	{
		this.setColor(color);
		this.fontDrawer.SetColor(0.9f, 0.9f, 0.9f);
		this.hotSpot.width += 2 * this.paddingX;
		this.hotSpot.height += 2 * this.paddingY;
		this.backBox = new SpriteObj(PigGameButton.defaultBackTexture, "yellow obj background");
		this.backBox.origin.set(0.5f, 0.5f);
		this.backBox.Scale(2f, 2f);
		this.whiteNameBorder = new SpriteObj(PigGameButton.defaultBackTexture, "editor name background");
		this.whiteNameBorder.origin.set(0.5f, 0.45f);
		// Scaled slightly smaller than `backBox` (1.7 against 2). It shares the box center, set in
		// `updatePosition`.
		this.whiteNameBorder.Scale(1.7f, 1.7f);
		this.useTextWidth = (float)this.fontDrawer.getWidth();
		this.useTextHeight = (float)this.fontDrawer.getHeight();
	}

	public override void Update(FrameTime frameTime)
	{
		this.currentStateTime += frameTime.GetStep();
	}

	public void SetInUse(bool value)
	{
		this.inUse = value;
	}

	public override void updatePosition()
	{
		if (this.parentButton != null)
		{
			this.parentButton.updatePosition();
			this.drawPos.set(this.parentButton.DrawPos());
			if (this.paletteOwner != null)
			{
				this.drawPos.add(this.paletteOwner.pos);
			}
			this.drawPos.add(this.drawOffset);
			this.drawPos.add(this.transitionPos);
		}
		else
		{
			this.drawPos.set(this.drawOffset);
			if (this.paletteOwner != null)
			{
				this.drawPos.add(this.paletteOwner.pos);
			}
			this.drawPos.add(this.transitionPos);
		}
		// The hotspot size comes from the box scale, not from the text. With the scale of 2 set in
		// `Init` or `SetBackgroundArt`, 64 * 2 gives a 128-pixel square.
		this.hotSpot.width = (int)(64f * this.backBox.scale.x);
		this.hotSpot.height = (int)(64f * this.backBox.scale.y);
		this.backBox.pos.set(this.drawPos);
		// `backBox` has a centered origin, so it is moved to the middle of the hotspot whose
		// top-left is `drawPos`. For example, `drawPos` (100, 50) puts the box at (164, 114).
		this.backBox.pos.x += (float)(this.hotSpot.width / 2);
		this.backBox.pos.y += (float)(this.hotSpot.height / 2);
		this.whiteNameBorder.pos.set(this.backBox.pos);
		this.hotSpot.setPos((int)this.drawPos.x, (int)this.drawPos.y);
	}

	public override void BackButtonDraw()
	{
		if (this.inUse)
		{
			this.whiteNameBorder.Draw();
		}
		else
		{
			this.backBox.Draw();
		}
		float normalScale = 2f;
		float focusScale = 3f;
		if (this.inUse || this.hasFocus)
		{
			this.objToPlace.gameplayRefObj.Scale(focusScale);
		}
		else
		{
			this.objToPlace.gameplayRefObj.Scale(normalScale);
		}
		this.objToPlace.gameplayRefObj.pos.set(this.backBox.pos);
		this.objToPlace.gameplayRefObj.EditorObjListDraw();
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
		if (this.hasFocus || (!this.hasFocus && !this.textOnlyFocus))
		{
			// The label is centered on the hotspot center before it is raised.
			float labelX = this.drawPos.x + (float)this.hotSpot.width * 0.5f;
			float labelY = this.drawPos.y + (float)this.hotSpot.height * 0.5f;
			this.fontDrawer.Scale(0.75f, 0.75f);
			float halfTextWidth = (float)this.fontDrawer.getWidth() * 0.5f;
			float halfTextHeight = (float)this.fontDrawer.getHeight() * 0.5f;
			if (this.inUse)
			{
				// A button in use raises its label higher than a merely focused one.
				labelY -= 110f;
			}
			else if (this.hasFocus)
			{
				labelY -= 75f;
			}
			// With neither focus nor `inUse`, the position is computed but no text is drawn.
			if (this.inUse || this.hasFocus)
			{
				this.fontDrawer.drawString(labelX + this.textOffset.x - halfTextWidth, labelY + this.textOffset.y - halfTextHeight, 1f, 1f, 1f, 2f, 0f);
			}
		}
	}
}
