/*
 * A button drawn as a background sprite centred on its draw position, with a hot spot equal to the
 * sprite's bounds widened by padding on every side. Touch input claims a single pointer: pressing
 * inside the hot spot, or anywhere when allScreen is set, focuses and selects the button, and
 * releasing that pointer removes focus. When noTouchToFocus is set, Update instead polls the
 * shared menu cursor for hover. A focused button draws its sprite a second time additively and
 * gets a pulsing pulseScale.
 */
using UnityEngine;

public class ButtonSprite : ButtonBase
{
	protected float pulseScale;
	protected bool noTouchToFocus;
	public SpriteObj backgroundBox;
	protected solnoroSpriteCollectionData boxTexture;
	public Cursor cursor;
	protected bool allScreen;
	protected int paddingX = 100;
	protected int paddingY = 100;
	protected bool centerPadding = true;

	/// <summary>
	/// The pointer currently held on this button, or -1 when none is held.
	/// </summary>
	private int touchPointer = -1;
	/// <summary>
	/// When -1, any pointer may claim the button; otherwise only this pointer id can.
	/// </summary>
	public int preferredTouchPointer = -1;

	public ButtonSprite(MenuBase _parentMenu, ButtonActioner actioner, int color) : base(_parentMenu, actioner)
	{
		if(cursor == null)
		{
			cursor = new Cursor();
		}
	}

	public override void LoadContent()
	{
		base.LoadContent ();

		hotSpot.x = (int)drawPos.x;
		hotSpot.y = (int)drawPos.y;
		// Sizes the hot spot from the sprite before any layout, so backgroundBox must be assigned
		// before LoadContent runs.
		hotSpot.width = (int)backgroundBox.getWidth();
		hotSpot.height = (int)backgroundBox.getHeight();
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		//check if mouse inside
		if(noTouchToFocus)
		{
			if(cursorInside(MenuBase.cursor.pos.x, MenuBase.cursor.pos.y))
				onCursorEnter();
			else if(hasFocus)
				onCursorExit();
		}

		//colours
		if(hasFocus)
		{
			backgroundBox.SetColor(1, 1, 1, backgroundBox.Alpha());
			// Ranges from 0 to 0.1 and follows the state time, for example 0.1 when
			// currentStateTime is 0.
			pulseScale = Mathf.Abs(Mathf.Cos(currentStateTime/1000f)*0.1f);
		}
		else
		{
			// The unfocused tint lowers green and blue slightly; alpha is carried over unchanged
			// in both branches.
			backgroundBox.SetColor(1, 0.95f, 0.95f, backgroundBox.Alpha());
			pulseScale = 0;
		}
	}

	public override void updatePosition()
	{
		base.updatePosition();
		// Turns drawPos into the sprite's centre: a 64x32 sprite at (200,100) is placed at
		// (168,84).
		backgroundBox.pos.set(drawPos.x-backgroundBox.getWidth()*0.5f, drawPos.y-backgroundBox.getHeight()*0.5f);

		hotSpot.x -= Mathf.RoundToInt(backgroundBox.getWidth()*0.5f);
		hotSpot.y -= Mathf.RoundToInt(backgroundBox.getHeight()*0.5f);

		hotSpot.width = (int)backgroundBox.getWidth();
		hotSpot.height = (int)backgroundBox.getHeight();
		if(centerPadding)
		{
			hotSpot.width += 2*paddingX;
			hotSpot.height += 2*paddingY;
			// With padding 100, that 64x32 sprite gets a hot spot starting at (68,-16) that is 264
			// by 232.
			hotSpot.x -= paddingX;
			hotSpot.y -= paddingY;
		}
	}

	public override void Draw()
	{
		if(active)
		{
			backgroundBox.BlendMode(Blending.NORMAL);
			backgroundBox.Draw();
			if(hasFocus)
			{
				backgroundBox.BlendMode(Blending.ADD);
				backgroundBox.Draw();
			}
		}
	}

	public override bool keyDown (KeyCode keycode)
	{
		if(!active)
			return false;
		return false;
	}

	public override bool keyUp (KeyCode keycode)
	{
		if(!active)
			return false;
		return false;
	}

	public override bool keyTyped (char character)
	{
		if(!active)
			return false;
		return false;
	}

	public override bool touchDown (int screenX, int screenY, int pointer, int button)
	{
		if(!active)
			return false;

		// A second pointer is ignored while one is held.
		if(touchPointer == -1)
		{
			bool correctPointer = false;

			if(preferredTouchPointer == -1)
				correctPointer = true;

			if(preferredTouchPointer == pointer)
				correctPointer = true;

			if(correctPointer)
			{
				cursor.SetPos(screenX, screenY);
				// allScreen skips the hit test, so any accepted touch counts.
				if(allScreen || cursorInside(cursor.pos.x, cursor.pos.y))
				{
					touchPointer = pointer;
					onCursorEnter();
					// Selection fires on press, not on release.
					onSelect();
				}
			}
		}

		// Always returns false, whether or not the touch was taken.
		return false;
	}

	public override bool touchUp (int screenX, int screenY, int pointer, int button)
	{
		if(!active)
			return false;
		if(touchPointer == pointer)
		{
			touchPointer = -1;
			onCursorExit();
		}
		return false;
	}

	public override bool touchDragged (int screenX, int screenY, int pointer)
	{
		if(!active)
			return false;
		if(touchPointer == pointer)
		{
			cursor.SetPos(screenX, screenY);
			// Each drag event inside the hot spot selects again, so onSelect can fire many times
			// during one drag.
			if(allScreen || cursorInside(cursor.pos.x, cursor.pos.y))
			{
				onCursorEnter();
				onSelect();
			}
		}
		return false;
	}

	public override bool mouseMoved (int screenX, int screenY)
	{
		if(!active)
			return false;
		return false;
	}

	public override bool scrolled (int amount, bool keyboardUsed)
	{
		if(!active)
			return false;
		return false;
	}
}
