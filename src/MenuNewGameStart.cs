/*
 * Drives the screen shown after a save slot is picked: it either starts or loads the game for the
 * slot at MenuNewGamePicker.gameFileIndex, or runs a delete confirmation for that slot. resetMenu
 * rebuilds the buttons through ConnectButtons and uses the slot's loadValid preview to label the
 * start button and decide whether deleting is offered. Button presses reach callFunction, which
 * either fills the loading-screen fields and enters the fade state, or moves the delete sub-state
 * through SetDeleteChoosingState. MenuUpdate advances the fade, then opens soloStartMenu, and
 * advances the delete timer, then resets data and returns to the picker; MenuDraw renders
 * whichever view matches.
 */
using UnityEngine;
#pragma warning disable 1591

public sealed class MenuNewGameStart : PigMenu {

	/// <summary>
	/// Keys handed to setName and AppendLocal rather than shown text.
	/// </summary>
	static string emptySlotStr = "MENU_NEW_GAME_EMPTY_SLOT";
	static string progressStr = "MENU_NEW_GAME_PROGRESS";

	static string newGameStr = "MENU_NEW_GAME_TEXT";
	static string loadGameStr = "MENU_NEW_GAME_LOAD_GAME";
	static string deleteGameStr = "";
	static string deleteProgressDoneStr = "MENU_NEW_GAME_FILE_DELETED";
	static string deleteYesGameStr = "MENU_NEW_GAME_DELETE_PROGRESS_YES";
	static string deleteNoGameStr = "MENU_NEW_GAME_DELETE_PROGRESS_NO";

	static string startGameMessageStr = "MENU_NEW_GAME_START_GAME";

	static string gameInfoStr = "MENU_NEW_GAME_INFO";
	static string gameInfoStr2 = "";

	static string newGameStartInfoStr = "";

	PigGameButton startGameButton;
	PigGameButton deleteGameButton;

	PigGameButton deleteYesGameButton;
	PigGameButton deleteNoGameButton;

	PigGameButton backButton;

	MenuSoloStart soloStartMenu;

	bool debugPossible = true;
	string unlockStr = "debug";
	int unlockCount = 0;
	string unlockChars;

	/// <summary>
	/// Function indices carried by each GenericButtonActioner and switched on in callFunction.
	/// </summary>
	const int START_BUTTON = 4;
	const int LOAD_BUTTON = 5;

	const int DELETE_BUTTON = 6;
	const int DELETE_YES_BUTTON = 7;
	const int DELETE_NO_BUTTON = 8;

	/// <summary>
	/// State number passed to SetState; fade progress is currentStateTime / screenFadeTime, so 500
	/// elapsed of 1000 gives 0.5.
	/// </summary>
	const int STATE_SCREEN_FADE = 117;
	float screenFadeTime = 1000;
	float screenFadeTimer = 0;

	public MenuNewGameStart() {
		drawRunningGame = true;
		updateGame = true;
		unlockChars = unlockStr;
		drawBackgroundSprite = false;
		doesTransition = true;
		centerBox = PigGameExpandBack.BOX_TYPE.YELLOW;
		centerBoxAutoPos = false;
	}

	public override void LoadContent() {
		base.LoadContent();

		// Built and loaded here with this menu as parent so MenuUpdate can open it as a submenu
		// once the fade ends.
		soloStartMenu = new MenuSoloStart();
		soloStartMenu.setParentMenu(this);
		soloStartMenu.LoadContent();

		buttonManager = new ButtonPositionManager (this);
		buttonManager.setSpacing( 0, buttonSpacing + 10);
		buttonManager.DrawOffset().set( CalnoLioBase.GameWidth/2, CalnoLioBase.GameHeight/2);
		setButtonManager (buttonManager);

		startGameButton = new PigGameButton (this, newGameStr, new FontDrawer (PigGameBase.spriteFont), new GenericButtonActioner (START_BUTTON), 0);
		deleteGameButton = new PigGameButton (this, deleteGameStr, new FontDrawer (PigGameBase.spriteFont), new GenericButtonActioner (DELETE_BUTTON), 0);

		deleteYesGameButton = new PigGameButton (this, deleteYesGameStr, new FontDrawer (PigGameBase.spriteFont), new GenericButtonActioner (DELETE_YES_BUTTON), 0);
		deleteNoGameButton = new PigGameButton (this, deleteNoGameStr, new FontDrawer (PigGameBase.spriteFont), new GenericButtonActioner (DELETE_NO_BUTTON), 0);

		// The actioner receives parentMenu's value at this moment, so the parent must already be
		// set before LoadContent runs.
		backButton = new PigGameButton (this, "Back_Button", new FontDrawer (PigGameBase.spriteFont), new GoToMenuActioner (parentMenu), 0);

		ConnectButtons ();
	}

	public void ConnectButtons () {
		addButton (startGameButton);
		addButton (deleteYesGameButton);
		addButton (deleteNoGameButton);
		addButton (backButton);

		// Only the four buttons added above are chained; deleteGameButton is added afterwards, so
		// it sits outside the vertical chain.
		LinkAllButtonsVertically ();

		// Added straight to buttonList and buttonManager, and reachable only through the two
		// setNextButton links to and from the start button.
		buttonList.Add (deleteGameButton);
		startGameButton.setNextButton (2, deleteGameButton);
		deleteGameButton.setNextButton (1, startGameButton);
		// Lets MenuUpdate place this button beside the start button every frame.
		deleteGameButton.AllowManualDrawOffset ();
		buttonManager.addButton (deleteGameButton);

		// Yes/No stay hidden until the delete button moves the menu into the choosing state.
		deleteYesGameButton.active = false;
		deleteNoGameButton.active = false;

		SetBackButton (backButton);
		SetFirstButton (startGameButton);

		SnapToFirstButton ();
		setCurrentButton (null);
		setCurrentButton (startGameButton);

		DoStartup ();
	}

	const int STATE_DELETE_OFF = 0;
	const int STATE_DELETE_CHOOSING = 1;
	const int STATE_DELETE_CHOICE_MADE = 2;

	int deleteState = STATE_DELETE_OFF;
	float deleteStateTimer = 0;

	/// <summary>
	/// Resets deleteStateTimer so MenuUpdate measures time from entering the new state. deleteOff
	/// is true only in the OFF case: choosing shows only Yes and No and focuses No, and choice-made
	/// leaves all five buttons inactive.
	/// </summary>
	void SetDeleteChoosingState(int newState) {
		deleteStateTimer = 0;
		deleteState = newState;

		bool deleteOff = (deleteState == STATE_DELETE_OFF);

		switch (deleteState) {
		case STATE_DELETE_OFF:
			deleteYesGameButton.active = false;
			deleteNoGameButton.active = false;

			startGameButton.active = true;
			deleteGameButton.active = true;
			backButton.active = deleteOff;

			setCurrentButton (startGameButton);
			break;
		case STATE_DELETE_CHOOSING:
			deleteYesGameButton.active = !deleteOff;
			deleteNoGameButton.active = !deleteOff;

			startGameButton.active = deleteOff;
			deleteGameButton.active = deleteOff;
			backButton.active = deleteOff;

			setCurrentButton (deleteNoGameButton);
			break;
		case STATE_DELETE_CHOICE_MADE:
			deleteYesGameButton.active = deleteOff;
			deleteNoGameButton.active = deleteOff;

			startGameButton.active = deleteOff;
			deleteGameButton.active = deleteOff;
			backButton.active = deleteOff;
			break;
		}

		// For a slot with no save, the delete button stays inactive whatever state is chosen.
		if (newGameSelected) {
			deleteGameButton.active = false;
		}
	}
		
	bool newGameSelected = false;

	public override void resetMenu () {
		base.resetMenu ();
	
		// Clearing both lists first keeps repeated resets from registering the buttons twice.
		buttonList.Clear ();
		buttonManager.reset ();
		ConnectButtons ();

		// A saved slot gets the load label, the info line and the delete button, and is marked as
		// having watched the intro movie; an empty slot gets the new-game label and no delete
		// option.
		if (PlayerProgress.previewDatas [MenuNewGamePicker.gameFileIndex].loadValid) {
			startGameButton.setName (loadGameStr);
			gameInfoStr = "MENU_NEW_GAME_INFO";
			string worldName = MenuTransitionName.GetWorldName (PlayerProgress.previewDatas [MenuNewGamePicker.gameFileIndex].currentWorldIndex, "");
			deleteGameButton.active = true;

			MenuSoloStart.watchedIntroMovie = true;
			newGameSelected = false;
		} else {
			startGameButton.setName (newGameStr);
			gameInfoStr = "";
			gameInfoStr2 = "";
			deleteGameButton.active = false;

			MenuSoloStart.watchedIntroMovie = false;
			newGameSelected = true;
		}

		buttonManager.setWidth( BaseObj.GetCastGame<MidGame> ().getWidth ());

		// Returns to the OFF state, which reactivates the delete button; the newGameSelected check
		// then hides it again for an empty slot.
		SetDeleteChoosingState (STATE_DELETE_OFF);

		// Sizes the yellow back area to 85% of the game size, centred on the screen.
		MidGame.backAreaYellow.SetTargetSize (CalnoLioBase.GameWidth * 0.85f, CalnoLioBase.GameHeight * 0.85f);
		MidGame.backAreaYellow.SetTargetPos (0.5f * CalnoLioBase.GameWidth, 0.5f * CalnoLioBase.GameHeight);
	}

	public override void MenuUpdate(FrameTime frameTime) {
		// Accumulates every frame in any state, but it is read only in the choice-made state.
		deleteStateTimer += frameTime.GetStep ();

		// Once more than 1000 step units pass after Yes, the game data is reset and the front menu
		// returns to the picker; the early return skips the rest of the update.
		if (deleteState == STATE_DELETE_CHOICE_MADE && deleteStateTimer > 1000) {
			MidGame.staticMidGame.FullGameDataReset ();
			MidGame.staticMidGame.startGameMenu.frontMenu.SetNewGamePicker ();
			return;
		}

		// While fading, base.MenuUpdate is not called, and the screen darkens only for a saved
		// slot.
		if (currentState == STATE_SCREEN_FADE) {
			float step = frameTime.GetStep ();
			currentStateTime += step;
			if (MenuSoloStart.watchedIntroMovie) {
				MidGame.staticMidGame.SetFullScreenDark (currentStateTime / screenFadeTime);
			}
			if (currentStateTime >= screenFadeTime) {
				if (MenuSoloStart.watchedIntroMovie) {
					MidGame.staticMidGame.SetFullScreenDark (1);
				}
				// Leaves the fade state before opening the solo start menu, so the fade does not
				// run again.
				SetState (0);
				setSubMenu (soloStartMenu);
			}
		} else {
			base.MenuUpdate (frameTime);

			// Every frame, the delete button is placed 380 right and 30 up from the start button,
			// so it follows that button.
			PigGameObj.scrapVec1.set (startGameButton.DrawOffset ());
			PigGameObj.scrapVec1.add (380, -30);
			deleteGameButton.DrawOffset (PigGameObj.scrapVec1);
			deleteGameButton.updatePosition ();
		}
	}

	public override void MenuDraw() {
		base.MenuDraw ();
		// After Yes, only the deletion notice is drawn; its centre is put at 30% of the width and
		// 20% of the height by subtracting half its measured size.
		if (deleteState == STATE_DELETE_CHOICE_MADE) {
			FontDrawer fontDrawer = MidGame.staticMidGame.getFont (3);
			PigGameBase.fontDrawer.Scale (1);
			PigGameBase.fontDrawer.Clear ();
			PigGameBase.fontDrawer.AppendLocal (deleteProgressDoneStr);
			PigGameObj.scrapDrawVec1.set (0.3f * CalnoLioBase.GameWidth, 0.2f * CalnoLioBase.GameHeight);
			PigGameObj.scrapDrawVec1.subtract (PigGameBase.fontDrawer.getWidth () * 0.5f, PigGameBase.fontDrawer.getHeight () * 0.5f);
			PigGameBase.fontDrawer.drawString (PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, 1, 1, 1, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 2, 8);
		} else {
			// Despite its name, yOff scales the width, which places the header centre at 40% of
			// GameWidth.
			float yOff = 0.4f;
			PigGameBase.fontDrawer.Scale (1.3f);
			PigGameBase.fontDrawer.Clear ();
			PigGameBase.fontDrawer.AppendLocal (startGameMessageStr);
			PigGameObj.scrapDrawVec1.set (yOff * CalnoLioBase.GameWidth, 0.2f * CalnoLioBase.GameHeight);
			PigGameObj.scrapDrawVec1.subtract (PigGameBase.fontDrawer.getWidth () * 0.5f, PigGameBase.fontDrawer.getHeight () * 0.5f);
			PigGameBase.fontDrawer.drawString (PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, 1, 1, 1, PigGameButton.redMid_Red, PigGameButton.redMid_Green, PigGameButton.redMid_Blue, PigGameButton.redMid_Red, PigGameButton.redMid_Green, PigGameButton.redMid_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 2, 8);

			float xStart = 30;
			float yStart = 100;

			FontDrawer fontDrawer = MidGame.staticMidGame.getFont (3);
			fontDrawer.Scale (1);
			// The info lines are centred 30 to the right and 100 or 200 below the header centre,
			// and each is drawn only when its string is not empty.
			if (gameInfoStr != string.Empty) {
				fontDrawer.Clear ();
				fontDrawer.AppendLocal (gameInfoStr);
				PigGameObj.scrapDrawVec1.set (yOff * CalnoLioBase.GameWidth + xStart, 0.2f * CalnoLioBase.GameHeight + yStart * 1);
				PigGameObj.scrapDrawVec1.subtract (fontDrawer.getWidth () * 0.5f, fontDrawer.getHeight () * 0.5f);
				fontDrawer.drawString (PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, 1, 1, 1, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 2, 8);
			}
			if (gameInfoStr2 != string.Empty) {
				fontDrawer.Clear ();
				fontDrawer.AppendLocal (gameInfoStr2);
				PigGameObj.scrapDrawVec1.set (yOff * CalnoLioBase.GameWidth + xStart, 0.2f * CalnoLioBase.GameHeight + yStart * 2);
				PigGameObj.scrapDrawVec1.subtract (fontDrawer.getWidth () * 0.5f, fontDrawer.getHeight () * 0.5f);
				fontDrawer.drawString (PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, 1, 1, 1, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 2, 8);
			}

			// The backdrop alpha follows the same ratio as the fade in MenuUpdate.
			if (currentState == STATE_SCREEN_FADE) {
				backSprite.SetColor (0, 0, 0, currentStateTime/screenFadeTime);
				backSprite.Draw ();
			}
		}
	}

	/// <summary>
	/// All four players are set to CPU first, then the first functionNumber are handed back to
	/// human control; for example, 2 makes players 0 and 1 human and players 2 and 3 CPU.
	/// </summary>
	public static void StartGame(int functionNumber, bool startDemo, bool confirmMapLoads) {
		MidGame.staticMidGame.SkillLevel (0);
		for (int j = 0; j < 4; j++) {
			MidGame.staticMidGame.playerList [j].SetCPUControlled (true);
		}
		for (int i = 0; i < functionNumber; i++) {
			MidGame.staticMidGame.playerList [i].SetCPUControlled (false);
		}
		MidGame.hudObj.StartPlayers (functionNumber);

		MidGame.staticMidGame.DeleteGameDataEditor ();
		MidGame.staticMidGame.BeginMainGame (startDemo, confirmMapLoads, null);
	}

	public override void callFunction(ButtonActioner actioner) {
		// The cast assumes the actioner is a GenericButtonActioner, which is the type every button
		// except Back uses.
		switch (((GenericButtonActioner)actioner).functionIndex) {
		case START_BUTTON:
			MidGame.staticMidGame.loadingScreenFrontMenuStart = true;
			// A saved slot sends the loading screen to its stored world and area, with the old and
			// new area equal; an empty slot starts at world 1, area 0.
			if (PlayerProgress.previewDatas [MenuNewGamePicker.gameFileIndex].loadValid) {
				MidGame.staticMidGame.loadingScreenWorldIndex = PlayerProgress.previewDatas [MenuNewGamePicker.gameFileIndex].currentWorldIndex;
				MidGame.staticMidGame.loadingScreenAreaTypeOld = PlayerProgress.previewDatas [MenuNewGamePicker.gameFileIndex].currentAreaIndex;
				MidGame.staticMidGame.loadingScreenAreaType = PlayerProgress.previewDatas [MenuNewGamePicker.gameFileIndex].currentAreaIndex;
				MidGame.staticMidGame.SetInterLevelLoadState (0);
			} else {
				MidGame.staticMidGame.loadingScreenWorldIndex = 1;
				MidGame.staticMidGame.loadingScreenAreaTypeOld = 0;
				MidGame.staticMidGame.loadingScreenAreaType = 0;
				MidGame.staticMidGame.SetInterLevelLoadState (0);
			}
			SetState (STATE_SCREEN_FADE);
			break;
		case DELETE_BUTTON:
			SetDeleteChoosingState(STATE_DELETE_CHOOSING);

			MidGame.staticMidGame.LoadGameDataPreview (MenuNewGamePicker.gameFileIndex);
			break;
		case DELETE_YES_BUTTON:
			SetDeleteChoosingState(STATE_DELETE_CHOICE_MADE);
			break;
		case DELETE_NO_BUTTON:
			// No leaves the screen entirely, going back to the slot picker as well as restoring
			// the buttons.
			SetDeleteChoosingState(STATE_DELETE_OFF);
			MidGame.staticMidGame.startGameMenu.frontMenu.SetNewGamePicker ();
			break;
		}
	}
}
