/*
 * Lets the editor user type a level name and load it through MidGame.editorLevelObj, then shows a
 * loading or failure message before the menu closes itself. A private sub-state (REGULAR,
 * OVERWRITE, LOADING, LOAD_FAILED) decides which buttons are active and what MenuDraw paints.
 * SetSubState switches the sub-state and zeroes a timer that MenuUpdate advances; in either end
 * state the menu closes once that timer passes 1000. Buttons are created in LoadContent, rebuilt
 * by resetMenu and routed by callFunction to DoLoadBlankLevel. A static reference to the last
 * constructed instance lets other code start the same load through DoBlankLoadExternal.
 */
using System;
using UnityEngine;

public sealed class MenuNewLevel : PigMenu
{

	public EditorButtonInput loadInputButton;
	public EditorButtonSimple loadConfirmButton;
	public EditorButtonLoad FileBoxInputButton;
	public EditorButtonSimple overwriteButton;
	protected PigGameButton cancelOverwriteButton;
	protected PigGameButton quitButton;
	PigDisguiseIcons buttonArt;

	/// <summary>
	/// Stores this instance in staticThis, so each new construction replaces the instance that
	/// DoBlankLoadExternal acts on. The menu keeps drawing and updating the running game behind it
	/// and uses the red centre box, which it positions itself.
	/// </summary>
	public MenuNewLevel()
		: base()
	{
		drawRunningGame = true;
		updateGame = true;

		fontDrawer2 = new FontDrawer(MidGame.talkFont);

		doesTransition = true;

		drawBackgroundSprite = false;

		centerBox = PigGameExpandBack.BOX_TYPE.RED;
		centerBoxAutoPos = false;

		MenuNewLevel.staticThis = this;
	}

	/// <summary>
	/// Indices 90 to 92 are handed to GenericButtonActioner in LoadContent and matched in
	/// callFunction. callFunction handles any index from 0 to 80 (below QUIT_BUTTON) apart from the
	/// switch.
	/// </summary>
	public const int QUIT_BUTTON = 81;
	public const int LOAD_INPUT_BUTTON = 90;
	public const int LOAD_CONFIRM_BUTTON = 91;
	public const int OVERWRITE_BUTTON = 92;
	public const int CANCEL_OVERWRITE_BUTTON = 93;

	float pigScreenPosX;
	float pigScreenPosY;

	protected FontDrawer fontDrawer2;

	private NinePartSprite topFrame;

	private int playerNum;

	private ButtonBase oldButton;

	Vec2 fontVec1 = new Vec2(0);
	Vec2 fontScrapVec1 = new Vec2(0);
	Vec2 fontScrapVec2 = new Vec2(0);

	/// <summary>
	/// Name written into the input box by resetMenu and DoBlankLoadExternal before a load.
	/// </summary>
	string defaultLevelName = "starterLevel";

	public override void SetState(int newState)
	{
		base.SetState(newState);
		// Reads currentState after base.SetState has applied newState. Both cases use
		// MenuStartGame's state numbers, and STATE_ACTIVE only sets full-screen targets.
		switch (currentState)
		{
			case MenuStartGame.STATE_ACTIVE:
				MidGame.backAreaRed.SetTargetPos(((float)CalnoLioBase.GameWidth) * 0.5f, ((float)CalnoLioBase.GameHeight) * 0.5f);
				MidGame.backAreaRed.SetTargetSize(((float)CalnoLioBase.GameWidth) * 1f, ((float)CalnoLioBase.GameHeight) * 1f);
				break;
			// Sets targets of full screen and alpha 1, but places the area at the centre with half
			// the screen size and alpha 0. For a 1920x1080 game it sits at 960,540 sized 960x540,
			// with targets of 1920x1080.
			case MenuStartGame.STATE_FADE_IN:
				MidGame.backAreaRed.SetTargetPos(((float)CalnoLioBase.GameWidth) * 0.5f, ((float)CalnoLioBase.GameHeight) * 0.5f);
				MidGame.backAreaRed.SetTargetSize(((float)CalnoLioBase.GameWidth) * 1f, ((float)CalnoLioBase.GameHeight) * 1f);
				MidGame.backAreaRed.SetTargetAlpha(1f);
				MidGame.backAreaRed.SetAlpha(0);
				MidGame.backAreaRed.DrawOffset(((float)CalnoLioBase.GameWidth) * 0.5f, ((float)CalnoLioBase.GameHeight) * 0.5f);
				MidGame.backAreaRed.setSize(((float)CalnoLioBase.GameWidth) * 0.5f, ((float)CalnoLioBase.GameHeight) * 0.5f);
				break;
		}
	}

	public override void LoadContent()
	{
		base.LoadContent();

		// Layout manager centred on screen. Every button below sets manualDraw and an explicit
		// offset, and MenuDraw draws each one itself according to the sub-state.
		buttonManager = new ButtonPositionManager(this);
		buttonManager.setSpacing(0, buttonSpacing);
		buttonManager.DrawOffset().set((double)CalnoLioBase.GameWidth * 0.5, (double)CalnoLioBase.GameHeight * 0.5);
		setButtonManager(buttonManager);

		buttonArt = new PigDisguiseIcons();
		buttonArt.LoadContent();

		float buttonScale = .15f;
		buttonArt.Scale(buttonScale);

		// quitButton and cancelOverwriteButton both return to parentMenu through a
		// GoToMenuActioner built here, so the parent menu has to be set before LoadContent runs.
		quitButton = new PigGameButton(this,
			"MENU_NEW_LEVEL_CANCEL",
			new FontDrawer(PigGameBase.spriteFont),
			new GoToMenuActioner(parentMenu));
		quitButton.manualDraw = true;
		quitButton.DrawOffset(.2f * (float)CalnoLioBase.GameWidth, .7f * (float)CalnoLioBase.GameHeight);

		loadInputButton = new EditorButtonInput(PigGameBase.mainSpriteImage, this
			, "MENU_NEW_LEVEL_NAME"
			, new FontDrawer(MidGame.talkFont)
			, new GenericButtonActioner(MenuNewLevel.LOAD_INPUT_BUTTON), 0, KeyCode.BackQuote, MenuNewLevel.LOAD_INPUT_BUTTON);
		loadInputButton.inputType = 0;
		loadInputButton.fileExt = PigGameBase.levelFileExt;
	
		loadInputButton.manualDraw = true;

		// The 800-wide input box is centred horizontally at y 300. For a 1920-wide game its left
		// edge is 960 - 400 = 560.
		float newWidth = 800;
		loadInputButton.DrawOffset(((float)CalnoLioBase.GameWidth) * 0.5f - newWidth * 0.5f, 300);
		loadInputButton.SetForceSize(newWidth, 0);
		loadInputButton.doExtensionOnEnter = false;

		loadConfirmButton = new EditorButtonSimple(PigGameBase.mainSpriteImage, this
			, "MENU_NEW_LEVEL_MAKE_NEW_LEVEL"
			, new FontDrawer(PigGameBase.spriteFont)
			, new GenericButtonActioner(MenuNewLevel.LOAD_CONFIRM_BUTTON));
		loadConfirmButton.manualDraw = true;
		loadConfirmButton.DrawOffset(((float)CalnoLioBase.GameWidth) * 0.7f, ((float)CalnoLioBase.GameHeight) * 0.5f);

		// loadConfirmButton and overwriteButton share one position and label, as do quitButton and
		// cancelOverwriteButton. SetSubState keeps at most one of each pair active.
		overwriteButton = new EditorButtonSimple(PigGameBase.mainSpriteImage, this
			, "MENU_NEW_LEVEL_MAKE_NEW_LEVEL"
			, new FontDrawer(PigGameBase.spriteFont)
			, new GenericButtonActioner(MenuNewLevel.OVERWRITE_BUTTON));
		overwriteButton.manualDraw = true;
		overwriteButton.DrawOffset(((float)CalnoLioBase.GameWidth) * 0.7f, ((float)CalnoLioBase.GameHeight) * 0.5f);

		cancelOverwriteButton = new PigGameButton(this,
			"MENU_NEW_LEVEL_CANCEL",
			new FontDrawer(PigGameBase.spriteFont),
			new GoToMenuActioner(parentMenu));
		cancelOverwriteButton.manualDraw = true;
		cancelOverwriteButton.DrawOffset(.2f * (float)CalnoLioBase.GameWidth, .7f * (float)CalnoLioBase.GameHeight);

		// The frame is 1024 by 340, centred horizontally, with its centre 250 above the screen
		// centre. For 1920x1080, Pos gets 960 - 512 = 448 and 540 - 250 - 170 = 120.
		topFrame = PigGameButton.getBackgroundObject(PigGameButton.defaultBackTexture, Color.white);
		topFrame.setHeight(340 * 1);
		topFrame.setWidth(1024);
		topFrame.Pos(CalnoLioBase.GameWidth / 2 - topFrame.getWidth() * 0.5f, CalnoLioBase.GameHeight / 2 - 250 - topFrame.getHeight() * 0.5f);

		float topFrameColor = 1f;
		topFrame.SetColor(topFrameColor, topFrameColor, topFrameColor);

		// Starts the red back area's fade-in and tints backSprite black at 0.7 alpha.
		SetState(MenuStartGame.STATE_FADE_IN);
		backSprite.SetColor(0.0f, 0.0f, 0.0f, 0.7f);
	}

	/// <summary>
	/// Rebuilds the button list from scratch with all five buttons and makes quitButton the back
	/// button. It ends in REGULAR through ToggleOverwrite(false), which leaves only the input,
	/// confirm and quit buttons active.
	/// </summary>
	void ResetButtons()
	{
		buttonList.Clear();
		buttonManager.reset();

		PigGameButton oldButton = null;
		PigGameButton firstButton = null;

		LinkAllButtonsVertically();

		addButton(quitButton);
		addButton(loadInputButton);
		addButton(loadConfirmButton);
		addButton(overwriteButton);
		addButton(cancelOverwriteButton);

		quitButton.AllowManualDrawOffset();
		loadInputButton.AllowManualDrawOffset();
		loadConfirmButton.AllowManualDrawOffset();
		overwriteButton.AllowManualDrawOffset();
		cancelOverwriteButton.AllowManualDrawOffset();
		SetBackButton(quitButton);

		if (firstButton != null)
		{
			firstButton.setNextButton(PigGameButton.NEXT_UP, quitButton);
			quitButton.setNextButton(PigGameButton.NEXT_DOWN, firstButton);
		}
		if (oldButton != null)
		{
			oldButton.setNextButton(PigGameButton.NEXT_DOWN, null);
		}

		ToggleOverwrite(false);
	}

	public override void resetMenu()
	{
		// Order matters here: buttons are rebuilt and the selection snapped first, then the
		// default name is written, and setEditTextFile runs last so it works on that default name.
		base.resetMenu();

		ResetButtons();
		setCurrentButton(null);
		SnapToFirstButton();

		this.loadInputButton.editText = defaultLevelName;
		// Replays the red back area's fade from half size and zero alpha.
		SetState(STATE_FADE_IN);

		this.loadInputButton.setEditTextFile();
	}

	/// <summary>
	/// Paints by sub-state, not by active flags. Each case draws the red back area, decides whether
	/// the base background sprite shows and at what alpha, and calls base.MenuDraw. It then draws
	/// the manualDraw buttons it needs by hand, plus a message placed relative to the input box.
	/// LOADING and LOAD_FAILED draw no buttons.
	/// </summary>
	public override void MenuDraw()
	{
		switch (subState)
		{
			case SUB_STATE.REGULAR:
				MidGame.backAreaRed.Draw();
				drawBackgroundSprite = false;
				base.MenuDraw();

				PigGameBase.fontDrawer.scale.set(1f);
				PigGameBase.fontDrawer.color = new UnityEngine.Color(255, 255, 255, 255);
				PigGameBase.fontDrawer.Clear();
				PigGameBase.fontDrawer.scale.set(1f);
				PigGameBase.fontDrawer.AppendLocal("MENU_NEW_LEVEL_CANCEL");
				PigGameBase.fontDrawer.drawString(CalnoLioBase.GameWidth * .2f, 100,
					PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 1, 1, 1,
					PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue,
					PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue,
					3f, 12f);

				loadInputButton.Draw();
				loadConfirmButton.Draw();
				quitButton.Draw();

				MidGame.fontDrawerTalk.Clear();
				string createReplaceKey = "MENU_NEW_LEVEL_CREATE_REPLACE";
				MidGame.fontDrawerTalk.AppendLocal(createReplaceKey);
				// The message sits 100 above the input box's draw position. The other sub-states
				// reuse this anchor, and OVERWRITE moves it to -100, -180 from the box.
				MidGame.fontDrawerTalk.drawString(loadInputButton.DrawPos().x, loadInputButton.DrawPos().y - 100,
					PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue,
					PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue,
					1, 1, 1,
					PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue,
					3f, 12f);
				break;
			case SUB_STATE.LOADING:
				MidGame.backAreaRed.Draw();
				drawBackgroundSprite = false;
				base.MenuDraw();

				PigGameBase.fontDrawer.scale.set(1f);
				PigGameBase.fontDrawer.color = new UnityEngine.Color(255, 255, 255, 255);
				PigGameBase.fontDrawer.Clear();
				PigGameBase.fontDrawer.scale.set(1f);

				MidGame.fontDrawerTalk.Clear();
				string loadingMsg = "MENU_NEW_LEVEL_CREATING";
				MidGame.fontDrawerTalk.AppendLocal(loadingMsg);
				MidGame.fontDrawerTalk.drawString(loadInputButton.DrawPos().x, loadInputButton.DrawPos().y - 100,
					PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue,
					PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue,
					1, 1, 1,
					PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue,
					3f, 12f);
				break;
			case SUB_STATE.LOAD_FAILED:
				MidGame.backAreaRed.Draw();
				// The failure and overwrite states show the base background sprite over the game,
				// at 0.9 and 0.7 alpha respectively; REGULAR and LOADING hide it.
				drawBackgroundSprite = true;
				backSpriteAlpha = 0.9f;
				base.MenuDraw();

				PigGameBase.fontDrawer.scale.set(1f);
				PigGameBase.fontDrawer.color = new UnityEngine.Color(255, 255, 255, 255);
				PigGameBase.fontDrawer.Clear();
				PigGameBase.fontDrawer.scale.set(1f);

				MidGame.fontDrawerTalk.Clear();
				string failMes = "MENU_NEW_LEVEL_LOAD_FAILED";
				MidGame.fontDrawerTalk.AppendLocal(failMes);
				MidGame.fontDrawerTalk.drawString(loadInputButton.DrawPos().x, loadInputButton.DrawPos().y - 100,
					PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue,
					PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue,
					1, 1, 1,
					PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue,
					3f, 12f);
				break;
			case SUB_STATE.OVERWRITE:
				MidGame.backAreaRed.Draw();
				drawBackgroundSprite = true;
				backSpriteAlpha = 0.7f;
				base.MenuDraw();

				PigGameBase.fontDrawer.scale.set(1f);
				PigGameBase.fontDrawer.color = new UnityEngine.Color(255, 255, 255, 255);
				PigGameBase.fontDrawer.Clear();
				PigGameBase.fontDrawer.scale.set(1f);

				overwriteButton.Draw();
				cancelOverwriteButton.Draw();

				MidGame.fontDrawerTalk.Clear();
				string overwriteReplaceKey = "MENU_NEW_LEVEL_CREATE_REPLACE";
				MidGame.fontDrawerTalk.AppendLocal(overwriteReplaceKey);
				MidGame.fontDrawerTalk.drawString(loadInputButton.DrawPos().x - 100, loadInputButton.DrawPos().y - 180,
					PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue,
					PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue,
					1, 1, 1,
					PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue,
					3f, 12f);
				break;

		}

	}

	public override void MenuUpdate(FrameTime frameTime)
	{
		// focusButton is cleared every frame before base.MenuUpdate. subStateTimer sums frame
		// steps since the last SetSubState. In LOADING and LOAD_FAILED, ExitMenu runs once the sum
		// exceeds 1000; in the other sub-states the timer only accumulates.
		focusButton = null;
		base.MenuUpdate(frameTime);

		subStateTimer += frameTime.GetStep();
		switch (subState)
		{
			case SUB_STATE.LOADING:
				if (subStateTimer > 1000)
				{
					ExitMenu();
				}
				break;
			case SUB_STATE.LOAD_FAILED:
				if (subStateTimer > 1000)
				{
					ExitMenu();
				}
				break;
		}
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
	}

	/// <summary>
	/// REGULAR is name entry, and OVERWRITE shows the overwrite and cancel buttons. LOADING and
	/// LOAD_FAILED are timed messages with every button inactive.
	/// </summary>
	enum SUB_STATE
	{
		REGULAR,
		OVERWRITE,

		LOADING,
		LOAD_FAILED
	}

	private void UpdateLevelByIndex(int functionNumber)
	{
		if (functionNumber < QUIT_BUTTON && functionNumber >= 0)
		{
		}
	}

	SUB_STATE subState = SUB_STATE.REGULAR;
	/// <summary>
	/// Reset to 0 by SetSubState and compared with 1000 in MenuUpdate.
	/// </summary>
	float subStateTimer = 0;
	bool isQuerying;

	private void ExitMenu()
	{
		// Closes this menu by clearing the parent's sub-menu; with no parent it does nothing.
		if(parentMenu != null)
        {
			parentMenu.clearSubMenu();
		}
	}

	private void SetFileName(string newLevelName)
	{

	}

	/// <summary>
	/// The single place that sets button activity per sub-state and restarts subStateTimer. Every
	/// transition, including re-entering the same sub-state, restarts the timer. Only REGULAR
	/// strips the extension from the input text through CleanExtension.
	/// </summary>
	private void SetSubState(SUB_STATE newState)
	{
		subState = newState;
		subStateTimer = 0;
		switch (subState)
		{
			case SUB_STATE.REGULAR:
				loadInputButton.active = true;
				loadConfirmButton.active = true;
				quitButton.active = true;
				overwriteButton.active = false;
				cancelOverwriteButton.active = false;
				loadInputButton.CleanExtension();
				
				break;
			case SUB_STATE.OVERWRITE:
				loadInputButton.active = false;
				loadConfirmButton.active = false;
				quitButton.active = false;
				overwriteButton.active = true;
				cancelOverwriteButton.active = true;
				break;
			case SUB_STATE.LOADING:
				loadInputButton.active = false;
				loadConfirmButton.active = false;
				quitButton.active = false;
				overwriteButton.active = false;
				cancelOverwriteButton.active = false;
				break;
			case SUB_STATE.LOAD_FAILED:
				loadInputButton.active = false;
				loadConfirmButton.active = false;
				quitButton.active = false;
				overwriteButton.active = false;
				cancelOverwriteButton.active = false;
				break;
		}
	}

	private void ToggleOverwrite(bool newValue)
	{
		SUB_STATE newState = SUB_STATE.REGULAR;
		if (newValue)
		{
			newState = SUB_STATE.OVERWRITE;
		}
		SetSubState(newState);
	}

	static MenuNewLevel staticThis;
	/// <summary>
	/// Loads the default-named level from outside the menu, with overwrite allowed. staticThis must
	/// already be constructed and have run LoadContent; otherwise the first statement throws a
	/// NullReferenceException.
	/// </summary>
	public static void DoBlankLoadExternal()
	{
		staticThis.loadInputButton.editText = staticThis.defaultLevelName;
		staticThis.loadInputButton.setEditTextFile();
		staticThis.DoLoadBlankLevel(true);
	}

	/// <summary>
	/// The outcome sets the sub-state. If LoadEditorLevel throws, the typed name is added as a load
	/// warning, idLevelCoordinateAfterLoad is called, and the menu goes to LOAD_FAILED. A false
	/// result also goes to LOAD_FAILED. Success selects an object, calls ResetEasySave and goes to
	/// LOADING, and MenuUpdate then closes the menu.
	/// </summary>
	private void DoLoadBlankLevel(bool canOverwrite)
	{
		bool loadLevel = false;
		try
		{
			if (MidGame.editorLevelObj.LoadEditorLevel(this.loadInputButton.editText))
			{
				SetFileName("");
				loadLevel = true;
			}
		}
		catch (Exception exc)
		{
			MidGame.staticMidGame.LoadWarningMessageAdd(this.loadInputButton.editText);
			PigGameObj.idLevelCoordinateAfterLoad();
			SetSubState(SUB_STATE.LOAD_FAILED);
			return;
		}
		if (!loadLevel)
		{
			SetSubState(SUB_STATE.LOAD_FAILED);
			return;
		}
		if (MidGame.firstObjectSelected != null)
		{
			MidGame.staticMidGame.editorToolMenu.InfoBoxNewObj();

			// firstLevelLoad gates the new-object info box toggle, so it is switched on only the
			// first time a load succeeds with an object selected. Later loads only call
			// InfoBoxNewObj.
			if (!MidGame.staticMidGame.firstLevelLoad)
			{
				MidGame.staticMidGame.editorToolMenu.infoButton[EditorInfoBox.NEW_OBJ_BOX].ToggleSet(true);
				MidGame.staticMidGame.firstLevelLoad = true;
			}
		}
		// scrapPassObj is cleared before the search for the ground mid layer and read after it, so
		// a non-null value here was set during this search. Without a match, objList's childInLine
		// is selected instead, if it exists.
		EditObj.scrapPassObj = null;
		MidGame.editorLevelObj.objList.RecurseFindMatchClassOrName(-1, EditorLevelObj.groundMidLayer);
		if (EditObj.scrapPassObj != null)
		{
			EditObj.scrapPassObj.setIsSelected(true);
		}
		else
		{
			if (MidGame.editorLevelObj.objList.childInLine != null)
			{
				MidGame.editorLevelObj.objList.childInLine.setIsSelected(true);
			}
		}
		MidGame.staticMidGame.editorMenuMainSimple.ResetEasySave();
		SetSubState(SUB_STATE.LOADING);
	}

	public override void callFunction(ButtonActioner actioner)
	{
		// Every actioner reaching this method must be a GenericButtonActioner, because it is cast
		// directly.
		int functionNumber = ((GenericButtonActioner)actioner).functionIndex;
		UpdateLevelByIndex(functionNumber);
		if (functionNumber < QUIT_BUTTON && functionNumber >= 0)
		{

		}
		else
		{
			switch (functionNumber)
			{
				case LOAD_INPUT_BUTTON:
                    {
						break;
					}
				case LOAD_CONFIRM_BUTTON:
					{
						// Confirm refreshes the file from the typed text before loading. The
						// OVERWRITE_BUTTON path loads the current text without that refresh.
						this.loadInputButton.setEditTextFile();
						DoLoadBlankLevel(false);
						break;
					}
				case OVERWRITE_BUTTON:
					{
						DoLoadBlankLevel(true);
						break;
					}					
			}
		}
	}

	/// <summary>
	/// Offers the key to buttons in list order (after ResetButtons: quit, input, confirm,
	/// overwrite, cancel). The first button that reports the key handled ends the search, and only
	/// unhandled keys reach base.keyDown.
	/// </summary>
	public override bool keyDown(KeyCode keycode)
	{
		for (int i = 0; i < buttonList.Count; i++)
		{
			if (buttonList[i].keyDown(keycode))
			{
				return true;
			}
		}
		return base.keyDown(keycode);
	}

	/// <summary>
	/// Typed characters go to the buttons in the same order. Unlike keyDown, a character no button
	/// takes is not passed to the base class, and false is returned.
	/// </summary>
	public override bool keyTyped(char character)
	{
		for (int i = 0; i < buttonList.Count; i++)
		{
			if (buttonList[i].keyTyped(character))
			{
				return true;
			}
		}
		return false;
	}
}
