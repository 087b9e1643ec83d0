/*
 * Walks one player through picking their controller. After the start button is pressed, every
 * connected joystick rumbles in pulses. Whichever pad keeps button 0 held until holdTimer reaches
 * holdTimerMax is recorded for this menu's playerIndex. The result is written into MidGame's
 * control arrays as the joystick index plus 3, and the menu then switches to its finished
 * sub-state. SetSubState is the single transition point; it stops all rumble and relabels the main
 * button. MenuDraw shows the title, the instructions and the current control type of all four
 * players. Quitting stops vibration and clears the parent's submenu.
 */
using I2.Loc;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public sealed class MenuCalibrateSingle : PigMenu
{
	private static string calibrateStr = "Start Calibration";

	private static string calibrateButtonUpStr = "Hold Vibrating Controller (A) Button";

	private static string calibrateGoingStr = "Keep Holding";

	private static string calibrateEndStr = "Finished";

	private static string instructionsStr = "Hold (A) button on controller that is vibrating.";

	private string titleInstructions = "Calibrate Player ";

	/// <summary>
	/// Holds the draw counter from the most recent MenuDraw call, so other code can tell whether
	/// this menu was drawn on a given frame.
	/// </summary>
	public static int staticLastFrameDrawn;

	/// <summary>
	/// Zero-based player slot this menu calibrates. MenuCalibrateAll assigns 0 to 3, and it is
	/// shown to the user as playerIndex + 1.
	/// </summary>
	public int playerIndex;

	/// <summary>
	/// Joystick index last seen holding button 0. resetMenu seeds it with playerIndex before any
	/// pad is detected.
	/// </summary>
	private int playerIndexCalibrated;

	private PigGameButton playerButton;

	private PigGameButton backButton;

	/// <summary>
	/// One of SUB_STATE_WAIT, SUB_STATE_VIBRATE or SUB_STATE_TEST_DONE. Change it only through
	/// SetSubState so that rumble is stopped and the label refreshed.
	/// </summary>
	private int subState;

	public const int SUB_STATE_WAIT = 0;

	public const int SUB_STATE_VIBRATE = 1;

	public const int SUB_STATE_TEST_DONE = 2;

	private float subStateTimer;

	/// <summary>
	/// Sum of frame steps during the current unbroken hold. It drops to zero on any frame where no
	/// pad holds button 0.
	/// </summary>
	private float holdTimer;

	/// <summary>
	/// Measured in the same units as frameTime.GetStep(). With a step of 16 per frame, a hold
	/// completes after 125 frames.
	/// </summary>
	private float holdTimerMax = 2000f;

	public const int BEGIN_CALIBRATION_BUTTON = 1;

	public const int QUIT_BUTTON = 10;

	/// <summary>
	/// Vibration is re-sent to every joystick each time this 300-unit timer becomes ready.
	/// </summary>
	private DelayTimer vibrateTimer = new DelayTimer(300f);

	public MenuCalibrateSingle()
	{
		doesTransition = true;
	}

	/// <summary>
	/// Every transition, including one into the state already active, restarts subStateTimer and
	/// stops all joystick vibration. Leaving the vibrate state therefore always silences the pads.
	/// </summary>
	private void SetSubState(int newState)
	{
		subStateTimer = 0f;
		subState = newState;
		for (int i = 0; i < ReInput.controllers.joystickCount; i++)
		{
			ReInput.controllers.Joysticks[i].StopVibration();
		}
		switch (subState)
		{
		case SUB_STATE_WAIT:
			playerButton.setName(calibrateStr);
			break;
		case SUB_STATE_TEST_DONE:
			playerButton.setName(calibrateEndStr);
			break;
		// The label is not set here. MenuUpdate overwrites it on the first vibrate frame, with
		// either the hold prompt or "Keep Holding".
		case SUB_STATE_VIBRATE:
			holdTimer = 0f;
			break;
		}
	}

	public override void LoadContent()
	{
		base.LoadContent();
		buttonManager = new ButtonPositionManager(this);
		buttonManager.setSpacing(0f, PigMenu.buttonSpacing);
		buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2, CalnoLioBase.GameHeight / 2 - 100);
		setButtonManager(buttonManager);
		playerButton = new PigGameButton(this, calibrateStr, new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(BEGIN_CALIBRATION_BUTTON));
		backButton = new PigGameButton(this, "Back", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(QUIT_BUTTON));
		ConnectButtons();
	}

	public void ConnectButtons()
	{
		addButton(playerButton);
		addButton(backButton);
		LinkAllButtonsVertically();
		SetBackButton(backButton);
		SetFirstButton(playerButton);
	}

	public override void resetMenu()
	{
		base.resetMenu();
		buttonManager.setWidth(BaseObj.GetCastGame<MidGame>().getWidth());
		// Each time the menu opens it starts over in the wait state with the vibration timer
		// cleared.
		SetSubState(SUB_STATE_WAIT);
		vibrateTimer.reset();
		playerIndexCalibrated = playerIndex;
	}

	public override void MenuUpdate(FrameTime frameTime)
	{
		base.MenuUpdate(frameTime);
		float step = frameTime.GetStep();
		subStateTimer += step;
		switch (subState)
		{
		case SUB_STATE_WAIT:
			break;
		case SUB_STATE_VIBRATE:
		{
			vibrateTimer.update(step);
			// Each time the timer fires, it resets and both motors 0 and 1 of every joystick are
			// driven again, which produces the pulsing.
			if (vibrateTimer.isReady())
			{
				vibrateTimer.reset();
				int vibrateTest = 60000;
				for (int j = 0; j < ReInput.controllers.joystickCount; j++)
				{
					ReInput.controllers.Joysticks[j].SetVibration(0, vibrateTest);
					ReInput.controllers.Joysticks[j].SetVibration(1, vibrateTest);
				}
			}
			bool anyPadHeld = false;
			// Every joystick is scanned each frame. If several hold button 0, the highest index
			// found becomes playerIndexCalibrated.
			for (int i = 0; i < ReInput.controllers.joystickCount; i++)
			{
				if (ReInput.controllers.Joysticks[i].GetButton(0))
				{
					playerIndexCalibrated = i;
					holdTimer += step;
					playerButton.setName(calibrateGoingStr);
					anyPadHeld = true;
				}
			}
			// Letting go discards the progress, so the hold has to be continuous for the full
			// holdTimerMax.
			if (!anyPadHeld)
			{
				holdTimer = 0f;
				playerButton.setName(calibrateButtonUpStr);
			}
			// The main button is moved and updated here by hand, because its label changes while
			// this state is running.
			playerButton.updatePosition();
			playerButton.Update(frameTime);
			if (holdTimer >= holdTimerMax)
			{
				// The stored value is the joystick index offset by 3. Joystick 0 becomes 3 and
				// joystick 2 becomes 5. The same value goes into both arrays before
				// UpdateControlType applies it for this player.
				MidGame.controlSettingPlayer[playerIndex] = playerIndexCalibrated + 3;
				MidGame.controlTypePlayer[playerIndex] = playerIndexCalibrated + 3;
				MidGame.UpdateControlType(playerIndex);
				// Moving to the finished state stops the rumble and changes the label to
				// "Finished".
				SetSubState(SUB_STATE_TEST_DONE);
			}
			break;
		}
		}
	}

	public override void MenuDraw()
	{
		base.MenuDraw();
		staticLastFrameDrawn = CalnoLioBase.frameDrawnCount;
		// The title sits 350 above the screen centre. Each string is centred by subtracting half
		// of its measured width and height.
		PigGameObj.scrapDrawVec1.set(CalnoLioBase.GameWidth / 2, (float)(CalnoLioBase.GameHeight / 2 - 350));
		PigGameBase.fontDrawer.Scale(1f);
		PigGameBase.fontDrawer.Clear();
		PigGameBase.fontDrawer.Append(titleInstructions);
		PigGameBase.fontDrawer.Append(playerIndex + 1);
		PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x - PigGameBase.fontDrawer.getWidth() * 0.5f, PigGameObj.scrapDrawVec1.y - PigGameBase.fontDrawer.getHeight() * 0.5f, 1f, 1f, 1f, 1f, 2f, 5f);
		PigGameObj.scrapDrawVec1.y += 60f;
		PigGameBase.fontDrawer.Scale(0.9f);
		PigGameBase.fontDrawer.Clear();
		PigGameBase.fontDrawer.Append(instructionsStr);
		PigGameBase.fontDrawer.SetColor(PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 1f);
		PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x - PigGameBase.fontDrawer.getWidth() * 0.5f, PigGameObj.scrapDrawVec1.y - PigGameBase.fontDrawer.getHeight() * 0.5f);
		PigGameObj.scrapDrawVec1.y += 40f;
		PigGameObj.scrapDrawVec1.set(CalnoLioBase.GameWidth / 2 + 400f, CalnoLioBase.GameHeight / 2 + 100);
		PigGameBase.fontDrawer.Scale(0.5f);
		PigGameBase.fontDrawer.SetColor(PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 0.7f);
		// Lists all four players, not only the one being calibrated. Each controlTypePlayer value
		// is used as an index into controlTypeStrs, so any value written by calibration must fall
		// inside that array.
		for (int i = 0; i < 4; i++)
		{
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.Append("Player ");
			PigGameBase.fontDrawer.Append(i + 1);
			PigGameBase.fontDrawer.Append(", , ");
			PigGameBase.fontDrawer.Append(ScriptLocalization.Get(MenuOptionsControlRemapAll.controlTypeStrs[MidGame.controlTypePlayer[i]]));
			PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x - PigGameBase.fontDrawer.getWidth() * 0.5f, PigGameObj.scrapDrawVec1.y - PigGameBase.fontDrawer.getHeight() * 0.5f);
			PigGameObj.scrapDrawVec1.y += 40f;
		}
	}

	/// <summary>
	/// Vibration is stopped before the parent's submenu is cleared, so no pad keeps rumbling after
	/// this menu closes.
	/// </summary>
	private void QuitCalibrateMenu()
	{
		for (int i = 0; i < ReInput.controllers.joystickCount; i++)
		{
			ReInput.controllers.Joysticks[i].StopVibration();
		}
		parentMenu.setSubMenu(null);
	}

	public override void callFunction(ButtonActioner actioner)
	{
		switch (((GenericButtonActioner)actioner).functionIndex)
		{
		// The same button starts the test while waiting and closes the menu once the test is
		// finished. Pressing it during vibration does nothing.
		case BEGIN_CALIBRATION_BUTTON:
			if (subState == SUB_STATE_WAIT)
			{
				SetSubState(SUB_STATE_VIBRATE);
			}
			else if (subState == SUB_STATE_TEST_DONE)
			{
				QuitCalibrateMenu();
			}
			break;
		case QUIT_BUTTON:
			QuitCalibrateMenu();
			break;
		}
	}
}
