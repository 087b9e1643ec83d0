/*
 * Runs the level editor's simple-mode main menu: a play button, an options button that opens a
 * side column of file actions, and a set of object palettes built from a table of gameplay class
 * indices. A four-value sub-state decides which buttons are active, which palettes are registered
 * for input and drawn, and where they sit. SetSubState undoes the old state's layout and then
 * applies the new one, and ConnectButtons rebuilds the whole button list for the current state.
 * Button presses arrive in callFunction, which sends palette picks to the palette selectors and
 * everything else to a switch. PreLoadContent must run before LoadContent, LoadContent before
 * BuildGameclassesArt, and MenuUpdate polls keys, mouse and start input every frame.
 */
using System.Collections.Generic;
using System.IO;

using UnityEngine;


using System.Collections;

public sealed class EditorMenuMainSimple : EditorMenuBase
{
    /// <summary>
    /// Function indices read by callFunction. Only PLAY, EXPAND_OPTIONS, SAVE_EXISTING, ADVANCED
    /// and EXPAND_PALETTE are given to a GenericButtonActioner in LoadContent; the other option
    /// buttons use GoToMenuActioner.
    /// </summary>
    public const int PLAY_BUTTON			= 0;
	public const int EXPAND_OPTIONS_BUTTON	= 1;
	public const int SAVE_NEW_BUTTON		= 2;
	public const int SAVE_EXISTING_BUTTON	= 3;
	public const int LOAD_BUTTON			= 4;
	public const int NEW_BUTTON				= 5;
	public const int PUBLISH_BUTTON			= 6;
    public const int ADVANCED_BUTTON        = 7;
    public const int HELP_BUTTON            = 8;
    public const int EXPAND_PALETTE_BUTTON	= 9;
	

	public const int BUTTON_MAX				= 15;
	/// <summary>
	/// Actioner indices above this value are palette picks. callFunction subtracts it, so index 23
	/// selects function 3.
	/// </summary>
	public const int PALETTE_BUTTON_START	= 20;
	
	/// <summary>
	/// Relative folder name, resolved to an absolute path against the working directory in the
	/// constructor and stored in levelDir.
	/// </summary>
	private static string LevelDir = "levels" + Path.DirectorySeparatorChar;
	
	private static float messageTime	= 2000.0f;
	private static float helpTime = 5000.0f;
	
	/// <summary>
	/// Every palette rests at this point while collapsed, so they overlap; SetSubState spreads them
	/// downward only while expanded.
	/// </summary>
	private static float paletteStartX = 240f;
	private static float paletteStartY = 32f;
	
	
	
	private EditorButtonSimple playButton;
	private EditorButtonSimple optionsButton;
	
	private EditorButtonSimple saveNewButton;
	private EditorButtonSimple saveExistingButton;
	private EditorButtonSimple loadButton;
	private EditorButtonSimple newButton;
	private EditorButtonSimple publishButton;
	private EditorButtonSimple helpButton;
	private EditorButtonSimple advancedButton;
	
	private EditorButtonSimple expandPaletteButton;
	
	/// <summary>
	/// Ten slots, of which LoadContent fills the first six. Fill order sets their vertical order,
	/// and ConnectButtons and ToggleSideOptions skip null slots.
	/// </summary>
	private EditorButtonSimple[]	    optionsButtonList			= new EditorButtonSimple[10];
	
	private MenuSaveLevel			menuNewSave;
	private MenuNewLevel			menuNewLevel;
	private MenuLoadLevel			menuLoad;
	private MenuPublishLevelPre 	menuTryPublish;
	
	/// <summary>
	/// One palette per row of objClassList. objPalette is the current palette, the only one drawn
	/// and registered while the palettes are collapsed.
	/// </summary>
	private EditorObjPalette[]    objPaletteList;
    private EditorObjPalette objPalette;

    private string fileStrText = "File: ";
	public string currentLevelName = string.Empty;

	
	private const int SAVE_REQUIRED_STATE_START = 2;
	private int saveRequiredState;
	
	
	
	private const int LOAD_REQUIRED_STATE_START = 2;
	private int loadRequiredState;


	/// <summary>
	/// Reused by MenuUpdate to fire PLAY through callFunction by overwriting its functionIndex, so
	/// no new actioner is built per press.
	/// </summary>
	private GenericButtonActioner scrapActioner = new GenericButtonActioner(0,0);

    

	public float messageTimer = 10.0f;
	private float helpMessageTimer;
	
	private NinePartSprite backgroundWide;
	private NinePartSprite backgroundSide;
	private NinePartSprite backgroundFile;
	
	/// <summary>
	/// Indexed by palette number in BuildGameclassesArt, so there can be at most nine palettes;
	/// objClassList currently has eight rows.
	/// </summary>
	private EditorObjPalette.BACK_COLOR[] backColors = new EditorObjPalette.BACK_COLOR[]{
	EditorObjPalette.BACK_COLOR.YELLOW,
	EditorObjPalette.BACK_COLOR.PINK,
	EditorObjPalette.BACK_COLOR.GREEN,
	EditorObjPalette.BACK_COLOR.PINK,
	EditorObjPalette.BACK_COLOR.YELLOW,
	EditorObjPalette.BACK_COLOR.PINK,
	EditorObjPalette.BACK_COLOR.GREEN,
	EditorObjPalette.BACK_COLOR.PINK,
	EditorObjPalette.BACK_COLOR.YELLOW
	};


	/// <summary>
	/// NONE shows only the current palette, OPTIONS activates the side buttons, PALETTES stacks all
	/// palettes, and PALETTES_WAIT holds the expanded view after a pick until the next touchUp
	/// returns to NONE.
	/// </summary>
	private const int SUB_STATE_NONE = 0;
	private const int SUB_STATE_OPTIONS = 1;
	private const int SUB_STATE_PALETTES = 2;
    private const int SUB_STATE_PALETTES_WAIT = 3;


    /// <summary>
    /// Read only in SetSubState, to undo the layout of the state being left.
    /// </summary>
    private int subStateOld;

	private int subState;

	private float subStateTimer = 0;

		
	/// <summary>
	/// Toggled by callFunction. Each one forces focus onto the options button in MenuUpdate, and
	/// save or load also changes what MenuDrawBackground draws.
	/// </summary>
	private bool saveExpanded;
	private bool loadExpanded;
	private bool newExpanded;

    public static string levelDir;

    /// <summary>
    /// Each row becomes one palette of gameplay class indices. BuildGameclassesArt loops over row
    /// 0's length for every row, so all rows must keep the same length or a longer row is cut short
    /// and a shorter one throws.
    /// </summary>
    private int[][] objClassList = new int[][]
    {
        new int[] {11, 1, 5, 8, 17, 2, 7, 82, 34},
        new int[] {3, 9, 156, 19, 22, 37, 161, 158, 163},
        new int[] {41, 39, 42, 50, 57, 58, 59, 60, 92},
        new int[] {18, 89, 84, 95, 160, 170, 171, 172, 173},
        new int[] {44, 45, 52, 53, 61, 62, 64, 65, 67},
        new int[] {100, 104, 105, 96, 86, 90, 94, 102, 99},
        new int[] {101, 127, 91, 110, 155, 114, 190, 35, 6},
        new int[] {74, 75, 76, 77, 78, 79, 81, 116, 117}
    };

	/// <summary>
	/// Keeps the running game updating and drawing under the menu, builds the three panel sprites
	/// and publishes this instance through staticThis.
	/// </summary>
	public EditorMenuMainSimple() : base()
	{
		updateGame = true;
		drawRunningGame = true;
		drawBackgroundSprite = false;
        levelDir = Path.GetFullPath(LevelDir);
        backgroundWide = EditorMenuMainSimple.getBackgroundWide(PigGameBase.mainSpriteImage, Color.white);
		backgroundSide = EditorMenuMainSimple.getBackgroundSide(PigGameBase.mainSpriteImage, Color.white);
		backgroundFile = EditorMenuMainSimple.getBackgroundSide(PigGameBase.mainSpriteImage, Color.white);
		staticThis = this;
	}
	
	/// <summary>
	/// Closes whatever panel is open by returning to SUB_STATE_NONE.
	/// </summary>
	public void PlayerWantsExit()
	{
		SetSubState(SUB_STATE_NONE);
	}


	public bool SubStateNone()
	{
		return subState == SUB_STATE_NONE;
	}

	/// <summary>
	/// Order matters here. The old state is torn down first: palettes return to their start point
	/// and ConnectButtons runs with subState already changed, so only the current palette is
	/// re-registered. ToggleSideOptions then sets the side buttons' active flag for the new state
	/// before it is applied. Entering PALETTES places palette q at y = 32 + 134q - 24, so q=0 sits
	/// at 8 and q=7 at 946, and the buttons are reconnected so every palette gets registered.
	/// </summary>
	public void SetSubState(int newState)
	{
		subStateOld = subState;
		subState = newState;
		subStateTimer = 0.0f;

		switch(subStateOld)
		{
			case SUB_STATE_PALETTES:
				for(int q=0; q<objPaletteList.Length; q++)
				{
					objPaletteList[q].pos.set(paletteStartX, paletteStartY);
				}

				ConnectButtons();
				break;
			case SUB_STATE_OPTIONS:
				optionsButton.stealsFocus = false;
				break;
		}

		ToggleSideOptions();

		switch(subState)
		{
            // Reached from SetAnyPaletteObj after a pick. The close sound plays only while the
            // simple editor is active.
            case SUB_STATE_PALETTES_WAIT:
                if(MidGame.staticMidGame.editorActiveSimple)
				    PigGameObj.PlaySoundLevelEditor(MidGame.EDITOR_PALETTE_CLOSE_SOUND);
                break;
			case SUB_STATE_PALETTES:
				float spacingTemp = 134f;

				for(int q=0; q<objPaletteList.Length; q++)
				{
					objPaletteList[q].pos.set(paletteStartX, paletteStartY + spacingTemp*q-24f);
				}

				ConnectButtons();

                break;
		}
	}

	/// <summary>
	/// Coroutine that runs the base preload, then builds the load menu. It must finish before
	/// LoadContent, because the load button's GoToMenuActioner is handed menuLoad there.
	/// </summary>
	public override IEnumerator PreLoadContent()
	{
        yield return(base.PreLoadContent());

        menuLoad = new MenuLoadLevel();
        yield return menuLoad.PreLoadContent();
        menuLoad.setParentMenu(this);
		menuLoad.LoadContent();
	}
	
	/// <summary>
	/// Builds the save, new-level and publish sub-menus before the buttons that take them as
	/// GoToMenuActioner targets, then creates the buttons, panels and empty palettes. It ends with
	/// ConnectButtons, which needs objPalette set.
	/// </summary>
	public override void LoadContent()
	{
		base.LoadContent();

		menuNewSave = new MenuSaveLevel();
        menuNewSave.setParentMenu(this);
		menuNewSave.LoadContent();

		menuNewLevel = new MenuNewLevel();
        menuNewLevel.setParentMenu(this);
		menuNewLevel.LoadContent();
		
		menuTryPublish = new MenuPublishLevelPre();
        menuTryPublish.setParentMenu(this);
		menuTryPublish.LoadContent();

		buttonManager = new ButtonPositionManager(this);
		buttonManager.setSpacing(0.0f,buttonSpacing);
		buttonManager.DrawOffset().set(0.0f,0.0f);
		buttonManager.setAlignment(5);

		setButtonManager(buttonManager);

		// Its actioner carries index 0, PLAY_BUTTON. MenuUpdate also fires play from the start
		// input through scrapActioner.
		playButton = new EditorButtonSimple(
            PigGameBase.mainSpriteImage,
			this,//parentMenu
			"Button_Play",//label
			new FontDrawer(PigGameBase.spriteFont),//fontDraw
            new GenericButtonActioner(0, 0),
			0, //highlightLimit
			0, //keyStroke
			-1 //nextButtonID
		);
		playButton.buttonGraphic	= new SpriteObj(PigGameButton.defaultBackTexture, "editor play button");
		playButton.buttonGraphic.origin.set(0.5f,0.5f);
		playButton.SetGraphicsOffset(0.0f	,-20.0f);
		playButton.SetTextOffset(0.0f,50.0f);
		playButton.SetForceSize(150,100);

		optionsButton = new EditorButtonSimple(
            PigGameBase.mainSpriteImage,
			this,//parentMenu
			"OPTIONS",//label
			new FontDrawer(PigGameBase.spriteFont),//fontDraw
            new GenericButtonActioner(EXPAND_OPTIONS_BUTTON,0),
			0, //highlightLimit
			0, //keyStroke
			-1 //nextButtonID
		);
		optionsButton.buttonGraphic	= new SpriteObj(PigGameButton.defaultBackTexture, "editor options button");
		optionsButton.buttonGraphic.origin.set(0.5f,0.5f);
		optionsButton.SetGraphicsOffset(0.0f	,-20.0f);
		optionsButton.SetTextOffset(0.0f,50.0f);
		optionsButton.SetForceSize(100,100);
		optionsButton.textOnlyFocus = true;
		
		// Running slot index into optionsButtonList; after the six assignments it is 6.
		int debugAddThingy = 0;

		saveNewButton = new EditorButtonSimple(
            PigGameBase.mainSpriteImage,
			this,//parentMenu
			"New Save",//label
			new FontDrawer(MidGame.talkFont),//fontDraw
			new GoToMenuActioner(menuNewSave),
			0, //highlightLimit
			0, //keyStroke
			-1 //nextButtonID
		);
		optionsButtonList[debugAddThingy++] = saveNewButton;

		// Also bound to the backquote key. It stays greyed out unless the save menu reports that
		// an easy save is possible.
		saveExistingButton = new EditorButtonSimple(
            PigGameBase.mainSpriteImage,
			this,//parentMenu
			"Save",//label
            new FontDrawer(MidGame.talkFont),//fontDraw
            new GenericButtonActioner(SAVE_EXISTING_BUTTON,0),
			0, //highlightLimit
			KeyCode.BackQuote, //keyStroke
			-1 //nextButtonID
		);
		optionsButtonList[debugAddThingy++] = saveExistingButton;
		
		loadButton = new EditorButtonSimple(
            PigGameBase.mainSpriteImage,
			this,//parentMenu
			"Load",//label
			new FontDrawer(MidGame.talkFont),//fontDraw
			new GoToMenuActioner(menuLoad),
			0, //highlightLimit
			0, //keyStroke
			-1 //nextButtonID
		);
		optionsButtonList[debugAddThingy++] = loadButton;
		
		newButton = new EditorButtonSimple(
            PigGameBase.mainSpriteImage,
			this,//parentMenu
			"New Level",//label
			new FontDrawer(MidGame.talkFont),//fontDraw
			new GoToMenuActioner(menuNewLevel),
			0, //highlightLimit
			0, //keyStroke
			-1 //nextButtonID
		);
		optionsButtonList[debugAddThingy++] = newButton;
		
		publishButton = new EditorButtonSimple(
            PigGameBase.mainSpriteImage,
			this,//parentMenu
			"PUBLISH",//label
			new FontDrawer(MidGame.talkFont),//fontDraw
			new GoToMenuActioner(menuTryPublish),
			0, //highlightLimit
			0, //keyStroke
			-1 //nextButtonID
		);
		optionsButtonList[debugAddThingy++] = publishButton;

        advancedButton = new EditorButtonSimple(
			PigGameBase.mainSpriteImage,
            this,//parentMenu
            "Advanced",//label
            new FontDrawer(MidGame.talkFont),//fontDraw
            new GenericButtonActioner(ADVANCED_BUTTON, 0),
            0, //highlightLimit
            0, //keyStroke
            -1 //nextButtonID
        );
        optionsButtonList[debugAddThingy++] = advancedButton;

        #region Backgrounds

		// backgroundFile spans the whole game area and serves as the dimming overlay;
		// backgroundSide sits behind the options column.
		backgroundWide.Pos(300f, 64.0f);
		backgroundWide.setSize(1200.0f,80);

		backgroundSide.Pos(0.0f,220.0f);
		backgroundSide.setSize(280.0f,800);

        backgroundFile.Pos(0.0f, 0.0f);
		backgroundFile.setSize(CalnoLioBase.GameWidth, CalnoLioBase.GameHeight);

        #endregion

        // Palettes start empty. BuildGameclassesArt fills them later, and index 1 stays current
        // until then.
        objPaletteList = new EditorObjPalette[objClassList.Length];

        for(int q=0; q<objPaletteList.Length; q++)
		{

            objPaletteList[q] = new EditorObjPalette(this);
            objPaletteList[q].pos.set(paletteStartX, paletteStartY);
            objPaletteList[q].LoadContent();
		}
		
        objPalette = objPaletteList[1];

        // Its position is set by hand in BuildGameclassesArt, next to palette 0's last object,
        // which AllowManualDrawOffset permits.
        expandPaletteButton = new EditorButtonSimple(
            PigGameBase.mainSpriteImage,
			this,//parentMenu
			"LIST",//label
            new FontDrawer(PigGameBase.spriteFont),//fontDraw
            new GenericButtonActioner(EXPAND_PALETTE_BUTTON, 0),
			0, //highlightLimit
			0, //keyStroke
			-1 //nextButtonID
		);
        expandPaletteButton.buttonGraphic   = new SpriteObj(PigGameButton.defaultBackTexture, "editor down arrow");
        expandPaletteButton.buttonGraphic.origin.set(0.5f, 0.2f);
        expandPaletteButton.SetGraphicsOffset(0.0f, -20.0f);
		expandPaletteButton.SetTextOffset(0.0f,20.0f);
		expandPaletteButton.SetForceSize(64,40);
		expandPaletteButton.AllowManualDrawOffset();
		expandPaletteButton.textOnlyFocus = true;
		
		ConnectButtons();
	}
    /// <summary>
    /// Reuses tempObj for every index. If SetClassType rejects the index nothing is added, so a
    /// palette can hold fewer than nine objects. The reference object is linked back to its new
    /// wrapper through editOwner, switched to UI animation, and added to whichever palette
    /// objPalette points at.
    /// </summary>
    void AddGameclassesObj (int gameplayIndex, EditObj tempObj) 
    {
        if (tempObj.SetClassType(gameplayIndex))
        {
            EditorObjToPlace editObjToAdd = new EditorObjToPlace();

            editObjToAdd.gcTrue = true;
            editObjToAdd.gameplayClassType = gameplayIndex;
            editObjToAdd.gameplayRefObj = tempObj.gameplayRefObj;
            editObjToAdd.gameplayRefObj.editOwner = editObjToAdd;

            if (editObjToAdd.gameplayRefObj.currentAnimation != null)
                editObjToAdd.gameplayRefObj.currentAnimation.ChangeToUI();


            objPalette.AddNewObj(editObjToAdd, PALETTE_BUTTON_START);
        }
    }

    /// <summary>
    /// Fills each palette by pointing objPalette at it before adding that row's objects, and gives
    /// it its color. It then makes palette 0 current and selects function 1. SetNewPaletteObj reads
    /// MidGame.objToPlaceSelected.gameplayRefObj, so that selection must be non-null by now.
    /// </summary>
    public  void BuildGameclassesArt ()
    {
        EditObj tempObj = new EditObj();

        for(int q=0; q<objClassList.Length; q++)
        {
            objPalette = objPaletteList[q];
            objPaletteList[q].backColor = backColors[q];

            for (int b = 0; b < objClassList[0].Length; b++)
            {
                AddGameclassesObj(objClassList[q][b], tempObj);
            }
        }

        objPalette = objPaletteList[0];
        

        SetNewPaletteObj(1);


        EditorButtonObjNew ButtonTemp = objPaletteList[0].GetLastObj();

        // Places the LIST button 198 to the right of and 80 below palette 0's last object; an
        // object drawn at (500, 40) puts it at (698, 120).
        expandPaletteButton.DrawOffset(ButtonTemp.DrawPos().x + 134f + 64f, ButtonTemp.DrawPos().y + 80f);

    }
	
	/// <summary>
	/// Rebuilds the menu's button list from scratch: play, options, expand, the filled option
	/// slots, then every palette while expanded or only the current one otherwise. The back, first
	/// and current button are cleared so none points at a button that is no longer listed.
	/// </summary>
	public void ConnectButtons()
	{
		resetButtonList();
		
		addButton(playButton);
		addButton(optionsButton);
		addButton(expandPaletteButton);

        for (int q=0; q<optionsButtonList.Length; q++)
		{
            if (optionsButtonList[q] != null)
            {
                addButton(optionsButtonList[q]);
                optionsButtonList[q].SetForceSize(200, 50);
            }
		}
		
		if(subState == SUB_STATE_PALETTES)
		{
			for(int q=0;q<objPaletteList.Length;q++)
			{
				objPaletteList[q].AddButtons();
			}
		}
		else
		{			
			objPalette.AddButtons();
		}

		SetBackButton(null);
		SetFirstButton(null);
		setCurrentButton(null);

		playButton.DrawOffset(CalnoLioBase.GameWidth - 140f, 100f);
		optionsButton.DrawOffset(100f, 100f);
        optionsButton.stealsFocus = true;
		
		// Greyed out on every rebuild, so a start press still held from before cannot launch play.
		// MenuUpdate clears this once start is released.
		playButton.greyedOut = true;

		float posX = 150f;

		float posY = 100f;

		float spacing = 140f;
		
		// The first option button lands at y 250 and each later one 140 lower, so slot 5 ends at
		// 950.
		posY += 150f;
        for (int q = 0; q < optionsButtonList.Length; q++)
        {
            if (optionsButtonList[q] != null)
            {
                optionsButtonList[q].DrawOffset(posX, posY);

                posY += spacing;
            }
        }
				
		// Newly added side buttons must only be active in SUB_STATE_OPTIONS.
		ToggleSideOptions();
	}

	/// <summary>
	/// Closes every panel and expansion, matches the button manager width to the game, reconnects
	/// buttons and resets the launch type to a normal game.
	/// </summary>
	public override void resetMenu()
	{
		base.resetMenu();

		SetSubState(SUB_STATE_NONE);
		
		saveExpanded = false;
		loadExpanded = false;
        newExpanded = false;

		buttonManager.setWidth(BaseObj.GetCastGame<MidGame>().getWidth());
		ConnectButtons();
				
		MidGame.launchLevelType = MidGame.LAUNCH_TYPE.GAME;
	}
	
	/// <summary>
	/// These four methods pass straight through to the save menu built in LoadContent.
	/// </summary>
	public void UpdateSaveName(string newName)
	{
		menuNewSave.UpdateSaveName(newName);
	}
	
	public void ExternalSave()
	{
		menuNewSave.ExternalSave(true);
	}
	
	public void ResetEasySave()
	{
		menuNewSave.ResetSaveInput();
	}
	
	public string GetSaveName()
	{
		return menuNewSave.GetLevelName();
	}


	/// <summary>
	/// MenuUpdate clears focusButton before calling this, so SUB_STATE_NONE leaves no focus; the
	/// timer restarts at 0 on every SetSubState.
	/// </summary>
	private void UpdateSubState(float timestep)
	{
		subStateTimer += timestep;

		switch(subState)
		{
			case SUB_STATE_OPTIONS:
				focusButton = optionsButton;
				break;
			case SUB_STATE_PALETTES:
				focusButton = expandPaletteButton;
				break;
            case SUB_STATE_PALETTES_WAIT:

                focusButton = expandPaletteButton;
                break;
		}
	}
    /// <summary>
    /// The previous frame's currentButton, compared in MenuUpdate to detect a change of hover.
    /// </summary>
    private ButtonBase lastButton;



	public override void MenuUpdate(FrameTime frameTime)
	{
		base.MenuUpdate(frameTime);
		
		focusButton = null;
		
		UpdateSubState(frameTime.GetStep());

        // Plays a blip when the hovered button changes while palettes are expanded. The casts
        // force a reference comparison, and the pitch is 1 + 3*NextDouble, so it falls in [1, 4).
        if(currentButton != null && subState == SUB_STATE_PALETTES && (object)currentButton != (object)lastButton && MidGame.staticMidGame.editorActiveSimple)
        {
            long playID = PigGameObj.PlaySoundLevelEditor(MidGame.TALK_BIP_SOUND4);

            MidGame.soundManager.setSoundPitch(MidGame.TALK_BIP_SOUND4, playID, 1.0f + ((3*(float)CalnoLioBase.Rand.NextDouble())));
        }

        lastButton = currentButton;

        // Dropper mode follows either Alt key, and eraser mode follows the right mouse button
        // unless left Control is held. Both are recomputed every frame, so they end as soon as the
        // input is released.
        if (Input.GetKey(KeyCode.LeftAlt) ||
			Input.GetKey(KeyCode.RightAlt))
		{
			MidGame.editorDropperMode = true;
		}
		else
		{
			MidGame.editorDropperMode = false;
		}
		
		if(Input.GetMouseButton(1) && !Input.GetKey(KeyCode.LeftControl))
		{
			MidGame.editorEraserMode = true;
		}
		else
		{
			MidGame.editorEraserMode = false;
		}

		if(saveExpanded)
		{
			focusButton = optionsButton;
		}
		if(loadExpanded)
		{
			focusButton = optionsButton;
		}
		if(newExpanded)
		{
			focusButton = optionsButton;
		}
		
		// Save and publish are enabled only when the save menu can do an easy save. This is
		// checked only while the options panel is open.
		if(subState == SUB_STATE_OPTIONS)
		{
			if(menuNewSave.CanDoEasySave())
			{
				saveExistingButton.greyedOut = false;
				publishButton.greyedOut = false;
			}
			else
			{		
				saveExistingButton.greyedOut = true;
				publishButton.greyedOut = true;
			}
		}
		
        // Hovering the tools menu closes any panel, leaving the options area closes the options
        // panel, and hovering the options button closes palettes or the wait state. These checks
        // can close a state opened earlier in the same frame.
        if (MidGame.staticMidGame.MouseInsideSimpleToolsMenu() && subState != SUB_STATE_NONE)
		{
			SetSubState(SUB_STATE_NONE);
		}
		
		if(!MidGame.staticMidGame.MouseInsideSimpleOptionsMenu())
		{
			if(subState == SUB_STATE_OPTIONS)
			{
				SetSubState(SUB_STATE_NONE);
			}
		}
		else
		{
			optionsButton.stealsFocus = true;
		}
		
		if(MidGame.staticMidGame.MouseInsideSimpleOptionsButton() && subState != SUB_STATE_OPTIONS)
		{
			SetSubState(SUB_STATE_NONE);
		}
		

		// The first frame with start released re-enables play; a later frame with start pressed
		// fires PLAY through scrapActioner.
		if(playButton.greyedOut)
		{
			if(!MidGame.staticMidGame.ButtonStartPressed())
			{
				playButton.greyedOut = false;
			}
		}
		else if(MidGame.staticMidGame.ButtonStartPressed())
		{
			scrapActioner.functionIndex = PLAY_BUTTON;
			callFunction(scrapActioner);
		}
		
		
	}


    /// <summary>
    /// Builds all nine parts from separate instances of the same dark red block, so the panel draws
    /// as a single flat color.
    /// </summary>
    public static NinePartSprite getBackgroundWide (solnoroSpriteCollectionData newTexture, Color color)
    {
        SpriteObjNew editorObjectsSprite = new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block dark red");
        
        return new NinePartSprite(new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block dark red"),
                                          new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block dark red"),
                                           new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block dark red"),
                                           new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block dark red"),
                                           new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block dark red"),
                                           new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block dark red"),
                                           new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block dark red"),
                                           new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block dark red"),
                                           editorObjectsSprite);
    }
    /// <summary>
    /// Same construction as getBackgroundWide, using the lighter red block.
    /// </summary>
    public static NinePartSprite getBackgroundSide (solnoroSpriteCollectionData newTexture, Color color)
    {

        SpriteObjNew editorObjectsSprite = new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block red");
       
        return new NinePartSprite(new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block red"),
                                          new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block red"),
                                           new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block red"),
                                           new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block red"),
                                           new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block red"),
                                           new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block red"),
                                           new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block red"),
                                           new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block red"),
                                           editorObjectsSprite);
    }

    /// <summary>
    /// Dims the screen at alpha 0.3 behind the options column or the expanded palettes. Alpha set
    /// on backgroundFile persists between calls, so the load overlay draws at whatever alpha was
    /// last set.
    /// </summary>
    public override void MenuDrawBackground()
	{
		base.MenuDrawBackground();
		
		if(subState == SUB_STATE_OPTIONS)
		{
			backgroundFile.Alpha(0.30f);
			backgroundFile.Draw();
			backgroundSide.Draw();
		}
		
		if(saveExpanded)
		{
			backgroundFile.Alpha(1);
			backgroundFile.Draw();
		}
		else if(loadExpanded)
		{
			backgroundFile.Draw();
		}
		
		if(subState == SUB_STATE_PALETTES)
		{
			backgroundFile.Alpha(0.30f);
			backgroundFile.Draw();
			for(int q=0; q<objPaletteList.Length; q++)
			{
				objPaletteList[q].Draw();
			}
		}
		else
		{
			objPalette.Draw();
		}
	}

	/// <summary>
	/// In-use markers are drawn for every palette before any focus marker, so focus highlights
	/// always appear above in-use highlights from other palettes.
	/// </summary>
	public override void MenuDraw()
	{
		base.MenuDraw();

			if(subState == SUB_STATE_PALETTES)
			{
				for(int q=0; q<objPaletteList.Length; q++)
				{
					objPaletteList[q].DrawInUse();
				}

                for (int q=0; q<objPaletteList.Length; q++)
				{
					objPaletteList[q].DrawHasFocus();
				}
                
            }
			else
			{
				objPalette.DrawInUse();
				objPalette.DrawHasFocus();
            }
	}
	
	public void outsideSave()
	{
	}

    /// <summary>
    /// Overload that only switches the passed button's toggle on; the two integer arguments are not
    /// read.
    /// </summary>
    public void callFunction (int functionNumber, int passThroughDat, ButtonBase passedButton)
    {
        passedButton.ToggleSet(true);
    }

    /// <summary>
    /// Side buttons accept input only in SUB_STATE_OPTIONS; empty slots are skipped.
    /// </summary>
    void ToggleSideOptions ()
	{
		for(int q=0;q<optionsButtonList.Length;q++)
        {
            if (optionsButtonList[q] != null)
            {
                optionsButtonList[q].active = subState == SUB_STATE_OPTIONS;
            }
        }
	}
	
	/// <summary>
	/// Leaves the editor session and starts a test play. Whether the level is a map layout is read
	/// before DeleteGameDataEditor runs. A publish test takes its name from the main save input,
	/// and a normal play takes it from the temporary save input.
	/// </summary>
	public void PlayLevel(bool doPublishTest)
	{
		MidGame.launchLevelType = MidGame.LAUNCH_TYPE.GAME;
		
		MidGame.staticMidGame.ExitCurrentSession();
		
		bool isMapLayout = MidGame.editorLevelObj.IsMapLevelEditor();
		
		MidGame.staticMidGame.DeleteGameDataEditor();
		
		if(doPublishTest)
		{
			MidGame.staticMidGame.editorMenuMain.currentLevelName = menuNewSave.saveInputButton.editText;			
		}
		else
		{
			MidGame.staticMidGame.editorMenuMain.currentLevelName = menuNewSave.saveInputButtonTemp.editText;			
		}
		
		if(!isMapLayout)
		{
			MidGame.launchLevelType = MidGame.LAUNCH_TYPE.EDITOR_ACTION;
			MidGame.staticMidGame.publishTest = doPublishTest;
			MenuFront.StartGame(1, false, false, EditorToolMenu.FinishUpdatePlayRequired);
		}
		else
		{
			// Map layouts are reloaded from the saved file by name before the game starts, which
			// is why the name is taken before FullStartReset.
			string tempFileName = MidGame.staticMidGame.editorMenuMain.currentLevelName;
			
			MidGame.launchLevelType = MidGame.LAUNCH_TYPE.EDITOR_WORLD_MAP;
			MidGame.staticMidGame.FullStartReset();
			MidGame.staticMidGame.StartTestMapLevelFromFile(tempFileName);
			MidGame.testLoadUsed = true;
			MidGame.staticMidGame.publishTest = doPublishTest;

			MenuFront.StartGame(1, false, false, EditorToolMenu.FinishUpdatePlayRequiredMap);

		}
	}

	/// <summary>
	/// Marks the function in the current palette only; unlike SetNewPaletteObj, it leaves the
	/// level's class and the tool modes alone.
	/// </summary>
	public void NewPaletteObjExternal(int functionNumber)
	{
		
			objPalette.PutInUse(functionNumber);
		
	}
    /// <summary>
    /// Objects flagged for flood fill switch the tool menu to flood fill; others get the tool
    /// menu's check instead.
    /// </summary>
    public void SwapToolsIfNeeded(PigGameObj checkObj)
    {
        if (checkObj.editorFloodFill)
        {
            MidGame.staticMidGame.editorToolMenu.swapToFloodButton();
        }
        else
        {
            MidGame.staticMidGame.editorToolMenu.outsideTurnNewOnCheck();
        }
    }

    /// <summary>
    /// Selects within the current palette only, then sets the level's current class, clears dropper
    /// use and any grabbed object, picks the tool and turns eraser and dropper off. Nothing happens
    /// while objPalette is null.
    /// </summary>
    public void SetNewPaletteObj(int functionNumber)
    {
        if (objPalette != null)
        {
            objPalette.PutInUse(functionNumber);

            if (MidGame.editorLevelObj != null)
            {
                MidGame.editorLevelObj.SetCurrentGameplayClass(functionNumber);
            }

            MidGame.editorUsedDropper = false;

            MidGame.staticMidGame.ClearObjToPlaceGrabbed();

            SwapToolsIfNeeded(MidGame.objToPlaceSelected.gameplayRefObj);

            EditorMenuToolsSimple.TurnOffEraserMode();

            EditorMenuToolsSimple.TurnOffDropperMode();
        }
    }

    /// <summary>
    /// Asks every palette to take the function. The last one that accepts becomes current, and if
    /// none accepts, objPalette is unchanged. The state moves to PALETTES_WAIT so the expanded view
    /// stays up until the touch is released.
    /// </summary>
    void SetAnyPaletteObj(int functionNumber)
	{
		for(int q=0;q<objPaletteList.Length;q++)
		{
			if(objPaletteList[q].PutInUse(functionNumber))
			{
				objPalette = objPaletteList[q];
			}
		}
		
		if(MidGame.editorLevelObj != null)
		{			
            MidGame.editorLevelObj.SetCurrentGameplayClass(functionNumber);
		}
		
		MidGame.editorUsedDropper = false;
		
		MidGame.staticMidGame.ClearObjToPlaceGrabbed();

		EditorMenuToolsSimple.TurnOffEraserMode();

		EditorMenuToolsSimple.TurnOffDropperMode();

        SwapToolsIfNeeded(MidGame.objToPlaceSelected.gameplayRefObj);

        SetSubState(SUB_STATE_PALETTES_WAIT);
    }

	/// <summary>
	/// The actioner must be a GenericButtonActioner or the cast throws. Indices above 20 are
	/// palette picks handled by the expanded or collapsed selector; the rest go to the switch.
	/// </summary>
	public override void callFunction(ButtonActioner actioner)
	{
        int returnFunction = ((GenericButtonActioner)actioner).functionIndex;

        if (returnFunction > PALETTE_BUTTON_START)
        {
            returnFunction -= PALETTE_BUTTON_START;

            if (subState == SUB_STATE_PALETTES)
            {
                SetAnyPaletteObj(returnFunction);
			}
			else
			{
                SetNewPaletteObj(returnFunction);
			}
		}
		else
		{
            switch (returnFunction)
            {
                case PLAY_BUTTON:
                    // The editorLoadFullActive flag blocks repeat presses from starting play
                    // twice. The temporary save runs first so PlayLevel can read the temporary
                    // save input's name.
                    if (!MidGame.editorLoadFullActive)
                    {
                        MidGame.editorLoadFullActive = true;
                        menuNewSave.ExternalSaveTemp();
                        PlayLevel(false);
                    }
                    break;
                // Toggles only between NONE and PALETTES; it does nothing while the options panel
                // or the wait state is active.
                case EXPAND_PALETTE_BUTTON:

                    if (subState == SUB_STATE_NONE)
                    {
                        SetSubState(SUB_STATE_PALETTES);

                        if (MidGame.staticMidGame.editorActiveSimple)
				        PigGameObj.PlaySoundLevelEditor(MidGame.EDITOR_PALETTE_OPEN_SOUND);
                    }
                    else if (subState == SUB_STATE_PALETTES)
                    {
                        SetSubState(SUB_STATE_NONE);

                        if (MidGame.staticMidGame.editorActiveSimple)
						PigGameObj.PlaySoundLevelEditor(MidGame.EDITOR_PALETTE_CLOSE_SOUND);
                    }

                    break;
                case EXPAND_OPTIONS_BUTTON:
                    if (subState == SUB_STATE_NONE)
                    {
                        SetSubState(SUB_STATE_OPTIONS);
                    }
                    else if (subState == SUB_STATE_OPTIONS)
                    {
                        SetSubState(SUB_STATE_NONE);
                    }
                    break;
                case SAVE_NEW_BUTTON:
                    saveExpanded = !saveExpanded;
                    break;
                case SAVE_EXISTING_BUTTON:
                    menuNewSave.ExternalSave(true);
                    SetSubState(SUB_STATE_NONE);
                    ToggleSideOptions();
                    break;
                case LOAD_BUTTON:
                    loadExpanded = !loadExpanded;
                    break;
                case PUBLISH_BUTTON:
                    break;
                case NEW_BUTTON:
                    newExpanded = !newExpanded;
                    break;
                case ADVANCED_BUTTON:
                    MidGame.staticMidGame.ToggleLevelEditorMode();
                    break;
            }
        }

    }
	
	/// <summary>
	/// Return and Space are swallowed here without reaching the base handler, so they never
	/// activate menu buttons.
	/// </summary>
	public override bool keyUp(KeyCode keycode)
	{

        if (keycode == KeyCode.Return || keycode == KeyCode.Space)
        {
            return false;
        }
        
		return base.keyUp(keycode);
	}
	
	public override bool keyDown(KeyCode keycode)

	{
        if (keycode == KeyCode.Return || keycode == KeyCode.Space)
        {
            return false;
        }

        // Tab that the base menu did not handle toggles the expander of the selected layer's
        // object button, when it has one.
        bool temp = base.keyDown(keycode);

        if (!temp && keycode == KeyCode.Tab)
        {
            EditorLayerObj tempLayer = MidGame.editorLevelObj.objList.getSelectedLayerWithSelectedObj();

            if (tempLayer != null && tempLayer.editObjButton.Expander != null)
            {
                tempLayer.editObjButton.ToggleOpenExpander();
            }
        }

		return temp;
	}
	
	/// <summary>
	/// A release while in PALETTES_WAIT collapses the palettes, completing the pick begun in
	/// SetAnyPaletteObj. The control type resets to 0 unless running on OUYA.
	/// </summary>
	public override bool touchUp (int screenX, int screenY, int pointer, int button) 
	{
		setCursorPosition(screenX, screenY);

		if(acceptsInput)
		{
			if(subState == SUB_STATE_PALETTES_WAIT)
			{
                SetSubState(SUB_STATE_NONE);
            }

			if(currentButton != null)
				currentButton.touchedDown = false;
			
			if(!EnvironmentAdapter.ouyaRunning)
			{
				MenuBase.lastControlType = 0;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Moves the cursor to the touch point, then lets select() choose the button under it before
	/// marking that button as touched.
	/// </summary>
	public override bool touchDown (int screenX, int screenY, int pointer, int button) 
	{
		setCursorPosition(screenX, screenY);

		if(acceptsInput)
		{	
			if(!EnvironmentAdapter.ouyaRunning)
			{
				MenuBase.lastControlType = 0;
			}
			
			select();
			
			if(currentButton != null)
				currentButton.touchedDown = true;
			
			GameAccess.snapMenuCursorToMouse = true;
		}
		return true;
	}
	
	
	/// <summary>
	/// Assigned in the constructor, so it refers to the most recently constructed instance.
	/// </summary>
	public static EditorMenuMainSimple staticThis;
} 
