/*
 * Defines a small button that keeps the base button's behaviour but uses slimmer backgrounds and a
 * one-unit padding. Init builds four nine-part backgrounds for the normal, hover, pressed and off
 * looks. Each background comes from sprites named with a "skinny" prefix and is sized to the
 * current text plus a fixed margin. Init then grows the clickable hot spot by the padding. The
 * four static builders differ only in the name suffix they ask the sprite collection for.
 */
using UnityEngine;

public sealed class PigGameButtonSmall : PigGameButton
{
	public PigGameButtonSmall(solnoroSpriteCollectionData newTexture, MenuBase _parentMenu, string text, FontDrawer _fontDrawer, ButtonActioner actioner, int color) : base(newTexture, _parentMenu, text, _fontDrawer, actioner, color)
	{
	}

	/// <summary>
	/// Uses the base class's shared default back texture, and color defaults to 0, for callers that
	/// do not pass their own sprite collection.
	/// </summary>
	public PigGameButtonSmall(MenuBase _parentMenu, string text, FontDrawer _fontDrawer, ButtonActioner actioner, int color = 0) : base(PigGameButton.defaultBackTexture, _parentMenu, text, _fontDrawer, actioner, color)
	{
	}

	/// <summary>
	/// Reads this.fontDrawer to size the backgrounds, so the font drawer must already hold the
	/// button text when Init runs.
	/// </summary>
	public override void Init(solnoroSpriteCollectionData newTexture, MenuBase _parentMenu, string text, FontDrawer _fontDrawer, ButtonActioner actioner, int color)
	{
		this.paddingX = 1;
		this.paddingY = 1;
		this.onSelectTimer.readyUp();
		this.onUsedTimer.readyUp();
		// All four backgrounds must be built before the sizing below, which calls setSize on each
		// of them.
		this.backgroundBoxOver = PigGameButtonSmall.getBackgroundObjectOverS(newTexture, Color.white);
		this.backgroundBoxPressed = PigGameButtonSmall.getBackgroundObjectPressedS(newTexture, Color.white);
		this.backgroundBox = PigGameButtonSmall.getBackgroundObjectS(newTexture, Color.white);
		this.backgroundBoxOff = PigGameButtonSmall.getBackgroundObjectOffS(newTexture, Color.white);
		this.setColor(color);
		this.forceWidth = 0f;
		this.forceHeight = 0f;
		// Every background gets a 50-unit margin over the text in both directions; text measuring
		// 120 by 30 makes each box 170 by 80.
		this.backgroundBoxOver.setSize(this.fontDrawer.getWidth() + 50f, this.fontDrawer.getHeight() + 50f);
		this.backgroundBoxPressed.setSize(this.fontDrawer.getWidth() + 50f, this.fontDrawer.getHeight() + 50f);
		this.backgroundBox.setSize(this.fontDrawer.getWidth() + 50f, this.fontDrawer.getHeight() + 50f);
		this.backgroundBoxOff.setSize(this.fontDrawer.getWidth() + 50f, this.fontDrawer.getHeight() + 50f);
		this.fontDrawer.SetColor(0.9f, 0.9f, 0.9f);
		// Padding counts on both sides, so with paddingX and paddingY of 1 the hot spot grows by 2
		// units in width and in height.
		this.hotSpot.width += 2 * this.paddingX;
		this.hotSpot.height += 2 * this.paddingY;
	}

	/// <summary>
	/// Pieces are passed as the left, top, right and bottom sides, then the top-left, top-right,
	/// bottom-right and bottom-left corners, with the centre last.
	/// </summary>
	public static NinePartSprite getBackgroundObjectS(solnoroSpriteCollectionData newTexture, Color color)
	{
		SpriteObjNew sprite = new SpriteObjNew(newTexture, "skinny center");
		return new NinePartSprite(new SpriteObjNew(newTexture, "skinny left side button"), new SpriteObjNew(newTexture, "skinny top side button"), new SpriteObjNew(newTexture, "skinny right side button"), new SpriteObjNew(newTexture, "skinny bottom side button"), new SpriteObjNew(newTexture, "skinny top left button corner"), new SpriteObjNew(newTexture, "skinny top right button corner"), new SpriteObjNew(newTexture, "skinny bottom right button corner"), new SpriteObjNew(newTexture, "skinny bottom left button corner"), sprite);
	}

	/// <summary>
	/// Same nine-piece layout as getBackgroundObjectS, with every sprite name ending in " off".
	/// </summary>
	public static NinePartSprite getBackgroundObjectOffS(solnoroSpriteCollectionData newTexture, Color color)
	{
		SpriteObjNew sprite = new SpriteObjNew(newTexture, "skinny center off");
		return new NinePartSprite(new SpriteObjNew(newTexture, "skinny left side button off"), new SpriteObjNew(newTexture, "skinny top side button off"), new SpriteObjNew(newTexture, "skinny right side button off"), new SpriteObjNew(newTexture, "skinny bottom side button off"), new SpriteObjNew(newTexture, "skinny top left button corner off"), new SpriteObjNew(newTexture, "skinny top right button corner off"), new SpriteObjNew(newTexture, "skinny bottom right button corner off"), new SpriteObjNew(newTexture, "skinny bottom left button corner off"), sprite);
	}

	/// <summary>
	/// Same nine-piece layout as getBackgroundObjectS, with every sprite name ending in " over".
	/// </summary>
	public static NinePartSprite getBackgroundObjectOverS(solnoroSpriteCollectionData newTexture, Color color)
	{
		SpriteObjNew sprite = new SpriteObjNew(newTexture, "skinny center over");
		return new NinePartSprite(new SpriteObjNew(newTexture, "skinny left side button over"), new SpriteObjNew(newTexture, "skinny top side button over"), new SpriteObjNew(newTexture, "skinny right side button over"), new SpriteObjNew(newTexture, "skinny bottom side button over"), new SpriteObjNew(newTexture, "skinny top left button corner over"), new SpriteObjNew(newTexture, "skinny top right button corner over"), new SpriteObjNew(newTexture, "skinny bottom right button corner over"), new SpriteObjNew(newTexture, "skinny bottom left button corner over"), sprite);
	}

	/// <summary>
	/// Same nine-piece layout as getBackgroundObjectS, with every sprite name ending in " pressed".
	/// </summary>
	public static NinePartSprite getBackgroundObjectPressedS(solnoroSpriteCollectionData newTexture, Color color)
	{
		SpriteObjNew sprite = new SpriteObjNew(newTexture, "skinny center pressed");
		return new NinePartSprite(new SpriteObjNew(newTexture, "skinny left side button pressed"), new SpriteObjNew(newTexture, "skinny top side button pressed"), new SpriteObjNew(newTexture, "skinny right side button pressed"), new SpriteObjNew(newTexture, "skinny bottom side button pressed"), new SpriteObjNew(newTexture, "skinny top left button corner pressed"), new SpriteObjNew(newTexture, "skinny top right button corner pressed"), new SpriteObjNew(newTexture, "skinny bottom right button corner pressed"), new SpriteObjNew(newTexture, "skinny bottom left button corner pressed"), sprite);
	}
}
