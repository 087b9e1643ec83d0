/*
 * Sets up a hub menu that sends the player to one of four per-player calibration submenus or to a
 * vibration test submenu. LoadContent builds those submenus first, because each button's
 * GoToMenuActioner is handed a submenu instance when the button is created. ConnectButtons then
 * registers the six buttons, links them vertically and marks the back and first buttons. The back
 * button targets parentMenu as it stands when LoadContent runs, so the parent has to be assigned
 * before that call.
 */
using I2.Loc;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public sealed class MenuCalibrateAll : PigMenu
{
	private static string calibrateStr = "Calibrate Player ";

	private static string calibrateEndStr = " Finished";

	private PigGameButton[] playerButton = new PigGameButton[4];

	private PigGameButton vibrateButton;

	private PigGameButton backButton;

	/// <summary>
	/// Indexed like playerButton, so both arrays must stay the same length. The LoadContent loops
	/// run over playerButton.Length and index into this array.
	/// </summary>
	private MenuCalibrateSingle[] menuCalibratePlayer = new MenuCalibrateSingle[4];

	private MenuVibrateTest menuVibrateTest = new MenuVibrateTest();

	private const int CALIBRATE_PLAYER1_BUTTON = 1;

	private const int CALIBRATE_PLAYER2_BUTTON = 2;

	private const int CALIBRATE_PLAYER3_BUTTON = 3;

	private const int CALIBRATE_PLAYER4_BUTTON = 4;

	private const int VIBRATE_ALL_BUTTON = 5;

	private const int QUIT_BUTTON = 10;

	public MenuCalibrateAll()
	{
		backSpriteAlpha = 0.95f;
		doesTransition = true;
	}

	public override void LoadContent()
	{
		base.LoadContent();
		// Submenus are created and loaded before any button, since the player buttons below need
		// these instances.
		for (int i = 0; i < playerButton.Length; i++)
		{
			menuCalibratePlayer[i] = new MenuCalibrateSingle();
			menuCalibratePlayer[i].setParentMenu(this);
			menuCalibratePlayer[i].LoadContent();
			// Set after LoadContent. MenuCalibrateSingle reads playerIndex only in resetMenu,
			// MenuUpdate and MenuDraw, so later assignment is enough.
			menuCalibratePlayer[i].playerIndex = i;
		}
		menuVibrateTest = new MenuVibrateTest();
		menuVibrateTest.setParentMenu(this);
		menuVibrateTest.LoadContent();
		buttonManager = new ButtonPositionManager(this);
		buttonManager.setSpacing(0f, PigMenu.buttonSpacing);
		buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2, CalnoLioBase.GameHeight / 2 - 400);
		setButtonManager(buttonManager);
		for (int j = 0; j < playerButton.Length; j++)
		{
			// Labels are 1-based. For j = 0 the label is "Calibrate Player 1".
			playerButton[j] = new PigGameButton(this, calibrateStr + (j + 1), new FontDrawer(PigGameBase.spriteFont), new GoToMenuActioner(menuCalibratePlayer[j]));
		}
		vibrateButton = new PigGameButton(this, "Test All Vibration", new FontDrawer(PigGameBase.spriteFont), new GoToMenuActioner(menuVibrateTest));
		backButton = new PigGameButton(this, "Back", new FontDrawer(PigGameBase.spriteFont), new GoToMenuActioner(parentMenu));
		ConnectButtons();
	}

	/// <summary>
	/// All buttons are added before linking, in display order: four player buttons, then vibration,
	/// then back. The back and first buttons are set once the list is complete.
	/// </summary>
	public void ConnectButtons()
	{
		for (int i = 0; i < playerButton.Length; i++)
		{
			addButton(playerButton[i]);
		}
		addButton(vibrateButton);
		addButton(backButton);
		LinkAllButtonsVertically();
		SetBackButton(backButton);
		SetFirstButton(playerButton[0]);
	}

	public override void resetMenu()
	{
		base.resetMenu();
		// Layout width is re-read from MidGame on every reset rather than fixed at load time.
		buttonManager.setWidth(BaseObj.GetCastGame<MidGame>().getWidth());
	}

	public override void MenuUpdate(FrameTime frameTime)
	{
		base.MenuUpdate(frameTime);
	}

	public override void MenuDraw()
	{
		base.MenuDraw();
	}

	public override void callFunction(ButtonActioner actioner)
	{
		int functionIndex = ((GenericButtonActioner)actioner).functionIndex;
	}
}
