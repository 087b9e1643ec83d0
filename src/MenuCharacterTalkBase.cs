/*
 * Base for menus that run a character conversation over the running game, which keeps updating and
 * drawing behind them. Subclasses move through the CHAR_STATE constants via SetCharState and
 * override ActivateTalkMenu. TalkingReally reports whether the menu is in a speaking phase.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuCharacterTalkBase : PigMenu
{
	/// <summary>
	/// It is -1 until the first SetCharState call, so TalkingReally returns false before then.
	/// </summary>
	protected int charState = -1;

	protected float charStateTime;

	public const int CHAR_STATE_START = 0;

	public const int CHAR_STATE_TALK = 1;

	public const int CHAR_STATE_PLAY = 2;

	public const int CHAR_STATE_PASS = 3;

	public const int CHAR_STATE_LEVEL = 4;

	public const int CHAR_STATE_UNLOCK = 5;

	protected PigGameTalkBox lb;

	protected TalkingExchange[] activeExchange;

	protected int exchangeSubCount;

	protected bool quickSkipActive;

	public Vec2 talkingCameraOfs = new Vec2(0f);

	public MenuCharacterTalkBase()
	{
		drawRunningGame = true;
		drawBackgroundSprite = false;
		updateGame = true;
	}

	public override void resetMenu()
	{
		base.resetMenu();
		quickSkipActive = false;
	}

	/// <summary>
	/// charStateTime restarts at zero on every call, even when newState equals the current state.
	/// </summary>
	public virtual void SetCharState(int newState)
	{
		charState = newState;
		charStateTime = 0f;
	}

	public override void MenuUpdate(FrameTime frameTime)
	{
		base.MenuUpdate(frameTime);
	}

	public bool TalkingReally()
	{
		// The literals 4 and 1 match CHAR_STATE_LEVEL and CHAR_STATE_TALK. The talk state counts
		// only while an exchange is assigned.
		if (charState == 4)
		{
			return true;
		}
		if (charState == 1 && activeExchange != null)
		{
			return true;
		}
		return false;
	}

	public virtual void ActivateTalkMenu(int talkStateNew, int newTalkSubState)
	{
	}

	public override void MenuDraw()
	{
		base.MenuDraw();
	}
}
