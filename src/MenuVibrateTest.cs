/*
 * Provides a test menu that toggles rumble on every connected joystick. The first button switches
 * between a waiting sub-state and a vibrating one. While vibrating, MenuUpdate re-sends vibration
 * to motors 0 and 1 of each joystick each time a 300-step timer expires, and MenuDraw shows a
 * notice above the buttons. Back stops all joysticks and clears the parent's sub-menu.
 */
using UnityEngine;
using Rewired;

public sealed class MenuVibrateTest : PigMenu
{
	private static string calibrateButtonUpStr = "All Controllers Should Be Vibrating";

	PigGameButton beginButton;
	PigGameButton backButton;

	public const int BEGIN_CALIBRATION_BUTTON = 1;
	public const int QUIT_BUTTON = 10;

	string titleInstructions = string.Empty;
	string beginInstructions = "Start Vibration";
	string endInstructions = "Stop Vibration";
	int subState = 0;
	public const int SUB_STATE_WAIT = 0;
	public const int SUB_STATE_VIBRATE = 1;
	float subStateTimer = 0;

	float holdTimer = 0;
	float holdTimerMax = 2000;

	DelayTimer vibrateTimer = new DelayTimer(300);

	public static MenuVibrateTest thisStatic;

	public MenuVibrateTest()
	{
		thisStatic = this;

		doesTransition = true;
	}

	/// <summary>
	/// Every switch first stops vibration for each player index through the environment, so
	/// stopping halts rumble at once. The begin button label then names the action it will perform
	/// next: start while waiting, stop while vibrating.
	/// </summary>
	void SetSubState(int newState)
	{
		subStateTimer = 0;
		subState = newState;

		//Reset controller vibration states:
		for(int i = 0; i < MidGame.staticMidGame.playerList.Length; i ++)
		{
			PigEatBallGame.CurrentEnvironment.ControllerVibrateStop(i);
		}

		switch(subState)
		{
		case SUB_STATE_WAIT:
			beginButton.setName(beginInstructions);
			break;
		case SUB_STATE_VIBRATE:
			holdTimer = 0;
			beginButton.setName(endInstructions);
			break;
		}
	}

	public override void LoadContent()
	{
		base.LoadContent();

		buttonManager = new ButtonPositionManager(this);
		buttonManager.setSpacing(0, buttonSpacing);
		buttonManager.DrawOffset().set(CalnoLioBase.GameWidth/2, CalnoLioBase.GameHeight/2 - 100);
		setButtonManager(buttonManager);

		beginButton = new PigGameButton(this, "Start Vibrating", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(BEGIN_CALIBRATION_BUTTON), 0);
		backButton = new PigGameButton(this, "Back", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(QUIT_BUTTON), 0);

		ConnectButtons();
	}

	/// <summary>
	/// Buttons are linked vertically in the order they are added, begin above back; back is also
	/// registered as the menu's back action and begin as the first selection.
	/// </summary>
	public void ConnectButtons()
	{
		addButton(beginButton);
		addButton(backButton);
		LinkAllButtonsVertically();
		SetBackButton(backButton);
		SetFirstButton(beginButton);
	}

	/// <summary>
	/// Each opening starts in the waiting state with the timer reset. The timer only advances while
	/// vibrating, so the first burst comes once 300 steps have passed in that state.
	/// </summary>
	public override void resetMenu()
	{
		base.resetMenu();
		buttonManager.setWidth(BaseObj.GetCastGame<MidGame>().getWidth());
		SetSubState(SUB_STATE_WAIT);

		vibrateTimer.reset();
	}

	public override void MenuUpdate(FrameTime frameTime)
	{
		base.MenuUpdate(frameTime);
		float step = frameTime.GetStep();
		subStateTimer += step;

		switch(subState)
		{
		case SUB_STATE_WAIT:
			break;
		case SUB_STATE_VIBRATE:

			vibrateTimer.update(step);
			if(vibrateTimer.isReady())
			{
				// Resetting before sending repeats the command about every 300 steps for as long
				// as the sub-state lasts.
				vibrateTimer.reset();
				int motorIndex = 60000;
				for(int i = 0; i < ReInput.controllers.joystickCount; i ++)
				{
					ReInput.controllers.Joysticks[i].SetVibration(0, motorIndex);
					ReInput.controllers.Joysticks[i].SetVibration(1, motorIndex);
				}
			}
			break;
		}
	}

	public override void MenuDraw()
	{
		base.MenuDraw();

		switch(subState)
		{
		case SUB_STATE_VIBRATE:
			// The notice is centred 350 above the screen middle using half its measured width and
			// height.
			PigGameObj.scrapDrawVec1.set(CalnoLioBase.GameWidth/2, CalnoLioBase.GameHeight/2-350);
			PigGameBase.fontDrawer.Scale(.9f);
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.AppendLocal(calibrateButtonUpStr);
			PigGameBase.fontDrawer.SetColor(PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 1f);
			PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x - PigGameBase.fontDrawer.getWidth()*0.5f, PigGameObj.scrapDrawVec1.y - PigGameBase.fontDrawer.getHeight()*0.5f);
			PigGameObj.scrapDrawVec1.y += 40;
			break;
		default:
			break;
		}
	}

	public override void callFunction(ButtonActioner actioner)
	{
		switch(((GenericButtonActioner)actioner).functionIndex)
		{
		case BEGIN_CALIBRATION_BUTTON:
			if(subState == SUB_STATE_WAIT)
			{
				SetSubState(SUB_STATE_VIBRATE);
			}
			else if(subState == SUB_STATE_VIBRATE)
			{
				SetSubState(SUB_STATE_WAIT);
			}

			break;
		case QUIT_BUTTON:
			// Back stops every joystick through Rewired directly instead of going through
			// SetSubState, then closes through parentMenu, which must be set.
			for(int i = 0; i < ReInput.controllers.joystickCount; i ++)
			{
				ReInput.controllers.Joysticks[i].StopVibration();
			}
			parentMenu.setSubMenu(null);
			break;
		}
	}
}
