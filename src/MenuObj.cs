/*
 * Base menu object holding an integer state from STATE_OFF to STATE_EXIT_SESSION_WAIT, with shared
 * button art fields and a helper that builds HUD sprites.
 */
using System;

public class MenuObj : SpriteGameObj
{

	public const int STATE_OFF = 0;
	public const int STATE_START = 1;
	public const int STATE_SHOW = 2;
	public const int STATE_SHOW_IDLE = 3;
	public const int STATE_RESUME_WAIT = 4;
	public const int STATE_SUB_MENU = 5;
	public const int STATE_BACK_UP = 6;
	public const int STATE_EXIT_SESSION_WAIT = 7;

	public static OuyaButtonArt buttonO;
	public static OuyaButtonArt buttonA;
	public static OuyaButtonArt buttonY;
	public static OuyaButtonArt buttonU;

	public MenuObj()
		: base()
	{
	}

	/// <summary>
	/// Stores the cell size, loads the sprite, then sets its scale to 2 and its origin to 0.5.
	/// </summary>
	public static HudSprite HudSpriteSetup(String resourceId, int startX, int startY, int cellW, int cellH, float scaleX)
	{
		HudSprite retSprite = new HudSprite(resourceId, startX, startY, cellW, cellH);
		retSprite.cellWidth = cellW;
		retSprite.cellHeight = cellH;
		retSprite.LoadContent();
		retSprite.scale.set(2);
		retSprite.origin.set(.5f);
		return retSprite;
	}

	/// <summary>
	/// Does not call the base version; every change, even to the same state, resets
	/// currentStateTime to 0.
	/// </summary>
	public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime = 0.0f;
	}

	public void SetActive()
	{
		SetState(STATE_START);
	}
	public void ResetOff()
	{
		SetState(STATE_OFF);
	}
	public void BackUp()
	{
		SetState(STATE_BACK_UP);
	}
	/// <summary>
	/// STATE_BACK_UP is a marker that BackUp sets and callers poll here.
	/// </summary>
	public bool NeedsBackUp()
	{
		return currentState == STATE_BACK_UP;
	}
	/// <summary>
	/// Any state but STATE_OFF counts as active, including BACK_UP and the wait states.
	/// </summary>
	public bool IsActive()
	{
		return !(currentState == STATE_OFF);
	}
}
