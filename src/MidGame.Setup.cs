/*
 * Builds and configures the MidGame state. The constructor fills the editor tool table and
 * background colours, copies build flags and game settings, and sizes the screen. It then creates
 * the four players with their first control types and controller maps, prepares the full-screen
 * and loading sprites, and last subscribes to Rewired controller events and platform sign-in and
 * storage events. Static helpers turn level names and place flags into world indices and names,
 * and map each player's integer control type onto Rewired controllers. The remaining members are
 * small accessors for volume, gameplay speed, difficulty, pausing and menu changes, several of
 * them reading or writing static state shared with the rest of the class.
 */
using Rewired;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Video;

public sealed partial class MidGame : PigGameBase
{
    public float saveVersion = 0.62f;

    public Vec2 detachedCameraPos = new Vec2();
    public int followBallIndex = -1;

    private Vec2 temporaryRetVec = new Vec2(0f);

    private Vec2 temLineStart = new Vec2(300f, 600f);
    private Vec2 temLineEnd = new Vec2(100f);
    private Vec2 gridAligntoLayer = new Vec2(0f);
    
    private float readInputTime = 30f;

    private float debugCameraZoom = 1f;

	private float fullscreenAlphaEnd = 0.7f;
	private DelayTimer fullscreenAlphaTimer = new DelayTimer(2500f);

	#region Editor
	/// <summary>
	/// One slot per editor tool button; the constructor assigns exactly 25 entries, so adding a
	/// tool there without enlarging this array throws IndexOutOfRangeException.
	/// </summary>
	public EditorToolBase[] toolButtonTracker = new EditorToolBase[25];
	
	public bool editorActiveSimple = true;
	
	private EditorMenuBase[] editorMenus = new EditorMenuBase[3];
	#endregion

	#region BG Colors
	/// <summary>
	/// Four background colours filled in the constructor; currentBgColor starts at 1, which selects
	/// the dark grey entry.
	/// </summary>
	public Color[] bgColors = new Color[4];
	public int currentBgColor = 1;
	#endregion
	
    //needed for all of these button positions since tk2d messes up normal ui placement
    private Vec2[] vectMainMenu = new Vec2[4];
    private Vec2[] vectToolMenu = new Vec2[4];
    private Vec2[] vectSceneMenu = new Vec2[4];
    private Vec2[] vectMainMenuA = new Vec2[4];
    private Vec2[] vectToolMenuA = new Vec2[4];
    private Vec2[] vectSceneMenuA = new Vec2[4];

    public Vec2 whereMouseAt = new Vec2();
    private Vec2 trashVect = new Vec2();
    private Vec2 halfSizeVect = new Vec2();

    public FrameTime menuFrameTime = new FrameTime();
    public FrameTime mapFrameTime = new FrameTime();
    /// <summary>
    /// Field initializers run before the constructor body, so a GameObject named Managers carrying
    /// a MusicManager must already exist when MidGame is constructed, or GetComponent is called on
    /// null.
    /// </summary>
    private MusicManager musicManager = GameObject.Find("Managers").GetComponent<MusicManager>();
    private FrameTime musicFrameTime = new FrameTime();

    #region setting save paths
    public static AssetBundle levelsBundle { get; private set; }
    private string saveGameFileNameEditor = "PigGameDataEditor";
    private string savePlaylistFileName = "PigPlaylistData";
    private string saveOptionsFileName = "PigOptionsData";
    #endregion

    public Player[] playerList = new Player[4];
    /// <summary>
    /// Holds the four playerList entries plus one extra slot; the constructor puts mapPlayerNew at
    /// index 4.
    /// </summary>
    public Player[] playerListAll = new Player[5];
    public int mapBallGrabClassType = -1;

    public string currentMapName = "tennis_courts_a";

    public string nextLevelName = "tennis_courts_a";

    private bool mapInitObjects = true;

    private Vec2 mapCameraStart = new Vec2(0f);
    private Vec2 mapPlayerStart = new Vec2(0f);

    /// <summary>
    /// Maps each pig slot to a controller index; ResetRemapPigControllers restores the identity
    /// mapping 0→0 through 3→3.
    /// </summary>
    public int[] pigControllerRemap = new int[4];
    public bool[] pigControllerRemapUsed = new bool[4];

    public int gameplaySpeedIndex = 4;

    private Vec2 oldTouchPos = new Vec2(0f);

    private bool detectControlsDynamically = true;
    public bool dpadTouchControls = true;
    public bool mouseDestinationControls = true;
    public bool directMoveControls = true;
    

    private int skillLevel = 1;
    /// <summary>
    /// Raw difficulty; Difficulty() clamps it to the current level's range, and
    /// DifficultyNormalized divides it by 10, so the default 9 gives 0.9.
    /// </summary>
    public float difficulty = 9f;

    private float difficultyIncrease = 0.5f;
    private float difficultyDecrease = 1f;

    private CollHelp collHelp = new CollHelp();

    public WinScreen winScreen = new WinScreen();

    public MenuWinScreen winScreenNew = new MenuWinScreen();

    public WinScreenMPWrap winScreenMPWrap = new WinScreenMPWrap();

    public MenuStationTransition stationTransitionScreen = new MenuStationTransition();

    public LevelStartScreen startScreen = new LevelStartScreen();
    public float attractModeTimeout = 10f;

    public Vec2 mapCameraPos = new Vec2(0f);
	
	private Vec2 moveDotStartPos = new Vec2();
	private Vec2 moveDotEndPos = new Vec2();
    protected SpriteObj[] sideModuleNameSprite = new SpriteObj[4]{null, null, null, null};
    public Vec2[] moduleScreenPos = new Vec2[4]{null, null, null, null};

    /// <summary>
    /// Twelve rows of four angle values each, read elsewhere in the class.
    /// </summary>
    private float[,] loadingAreaAngles = { { 0f, 90f, 180f, 270f }, 
                                         { 0f, 190f, 340f, 270f }, 
                                         { 0f, 160f, 330f, 270f }, 
                                         { 0f, 0f, 135f, 225f },
                                         { 0f, 275f, 100f, 180f },
                                         { 0f, 300f, 240f, 95f }, 
                                         { 0f, 160f, 330f, 270f }, 
                                         { 0f, 170f, 290f, 10f }, 
                                         { 0f, 80f, 220f, 320f }, 
                                         { 0f, 160f, 330f, 270f },
                                         { 0f, 160f, 330f, 270f },
                                         { 0f, 160f, 330f, 270f }, };

    public int loadingScreenWorldIndex = -1;
    public int loadingScreenAreaType = -1;
    public int loadingScreenAreaTypeOld = -1;

    public List<solnoroMesh> needBuild = new List<solnoroMesh>();
    public tk2dCamera[] CoopCameras = new tk2dCamera[2];

    public MidGame(bool newVerboseLog, bool newSuperVerboseLog, bool newPaxDemo, bool newGDCDemo, bool newMagfestVersus, bool newReleaseBuild, bool newReleaseDemo, bool newAllowDebug, bool newProductionSave)
    {
        //setup tool button names before doing anything else

        //editor
        int index = 0;
        // Slot order matters: slot 0 must stay an EditorToolNew because easyNewTool casts it
        // below, and that cast would throw InvalidCastException otherwise.
        toolButtonTracker[index++] = new EditorToolNew();
        toolButtonTracker[index++] = new EditorToolNewAlt();
        toolButtonTracker[index++] = new EditorToolNewFlood();
        toolButtonTracker[index++] = new EditorToolColor(1);
        toolButtonTracker[index++] = new EditorToolColor(2);
        toolButtonTracker[index++] = new EditorToolColor(3);
        toolButtonTracker[index++] = new EditorToolNewLayer();
        toolButtonTracker[index++] = new EditorToolSelect();
        toolButtonTracker[index++] = new EditorToolMove();
        toolButtonTracker[index++] = new EditorToolScale();
        toolButtonTracker[index++] = new EditorToolRotate();
        toolButtonTracker[index++] = new EditorToolGridSnap();
        toolButtonTracker[index++] = new EditorToolGridDraw();
        toolButtonTracker[index++] = new EditorToolDrawMenus();
        toolButtonTracker[index++] = new EditorToolDelete();
        toolButtonTracker[index++] = new EditorToolBase();
        toolButtonTracker[index++] = new EditorToolHide();
        toolButtonTracker[index++] = new EditorToolDup();
        toolButtonTracker[index++] = new EditorToolParent();
        toolButtonTracker[index++] = new EditorToolBase();
        toolButtonTracker[index++] = new EditorToolCamera();
        toolButtonTracker[index++] = new EditorToolBase();//spare
        toolButtonTracker[index++] = new EditorToolBase();//spare
        toolButtonTracker[index++] = new EditorToolBase();//spare
        toolButtonTracker[index++] = new EditorToolBase();//spare

        // Cast of slot 0 gives the draw tool a typed shortcut without a search through
        // toolButtonTracker.
        easyNewTool = (EditorToolNew) toolButtonTracker[0];//quick selection for the draw tool

        //bg colors
        index = 0;
        bgColors[index++] = new Color(0f, 0f, 0f, 1f);
        bgColors[index++] = new Color(0.25f, 0.25f, 0.25f, 1f);
        bgColors[index++] = new Color(0.9f, 0.9f, 0.1f, 1f);
        bgColors[index++] = new Color(0.5f, 0, 0f, 1f);

        verboseLog = newVerboseLog;
        superverboseLog = newSuperVerboseLog;
		// Super-verbose logging implies verbose logging, so checks on verboseLog alone also cover
		// it.
		if (superverboseLog) verboseLog = true;
		
		paxDemo = newPaxDemo;
        gdcDemo = newGDCDemo;
        magFestDemo = newMagfestVersus;
		releaseBuild = newReleaseBuild;
        releaseDemo = newReleaseDemo;
		allowDebug = newAllowDebug;
		productionSave = newProductionSave;

        workInProgressShow = PigEatBallGame.staticThis.gameSettings.workInProgressShow;
        captureVideoSpecial = PigEatBallGame.staticThis.gameSettings.captureVideo;
        showHUDcapture = PigEatBallGame.staticThis.gameSettings.showHud;
        showDailyEditor = PigEatBallGame.staticThis.gameSettings.showDailyEditor;
        enableAttractMode = PigEatBallGame.staticThis.gameSettings.enableAttractMode;
        attractModeTimeout = PigEatBallGame.staticThis.gameSettings.attractModeTimeout;
        dateStr = PigEatBallGame.staticThis.showDate;

		soundManager = GameObject.Find("Managers").GetComponent<SoundManager>();

        GameWidth = preferredGameWidth;
        GameHeight = preferredGameHeight;

        inputUpdater = new InputUpdater();

		// Release builds start with music at 0.7 and debug drawing off; other builds take debug
		// drawing from PigEatBallGame.debugDrawOn and start muted.
		if (MidGame.releaseBuild)
        {
			musicVolume = 0.7f;
            debugDrawActive = false;
		}
		else
		{
			debugDrawActive = PigEatBallGame.debugDrawOn;
            musicVolume = 0f;
		}

        debugging = true;

        // Squared distance threshold derived from the game width plus a 200 unit margin; for a
        // width of 1920 this gives 2120 × 2120 = 4,494,400, which lets distance tests skip a
        // square root.
        cameraDistSquaredTest = GameWidth + 200;
        cameraDistSquaredTest *= cameraDistSquaredTest;

        // On tablets the logical game size becomes 1.8 times the physical screen size, replacing
        // the preferred size set above.
        if (IsTablet())
        {
            float toBeTestedTabletModifier = 1.8f;
            GameWidth = (int)(toBeTestedTabletModifier * Screen.width);
            GameHeight = (int)(toBeTestedTabletModifier * Screen.height);
        }

        Debug.Log("ouya running " + EnvironmentAdapter.ouyaRunning);

        letterboxYBottomStart = GameHeight;

        // The same 32 step clamp goes to all four FrameTime instances, so gameplay, menus, map and
        // music share one limit per frame step.
        float stepClamp = 32f;
        frameTime.lastStepClamp = stepClamp;
        menuFrameTime.lastStepClamp = stepClamp;
        mapFrameTime.lastStepClamp = stepClamp;
        musicFrameTime.lastStepClamp = stepClamp;

        staticMidGame = this;
        drawCursor = true;

		// Sets up each of the four players: a Player shared by playerList and playerListAll, a
		// control type, a control setting of 12 and a SolnoroControllerMap.
		for (int i = 0; i < playerList.Length; i++)
		{
			playerList[i] = new Player();
			
			playerListAll[i] = playerList[i];
			
			playerProgress = new PlayerProgress();

            // A player that already has a joystick gets control type 3 plus that joystick's id (id
            // 2 gives 5), the same encoding UpdateControlType and ControllerConnected use; one
            // with no joystick gets 11.
            if (ReInput.players.GetPlayer(i).controllers.joystickCount > 0)
			{
                controlTypePlayer[i] = 3 + ReInput.players.GetPlayer(i).controllers.Joysticks[0].id;
                                
            }
			else
			{
				controlTypePlayer[i] = 11;
			}

            controlSettingPlayer[i] = 12;

            controllerMaps[i] = new SolnoroControllerMap(i);
		}
		
		for (int mpIndex = 0; mpIndex < playerProgressAllMP.Length; mpIndex++)
		{
			playerProgressAllMP[mpIndex] = new PlayerProgressAllMP();
		}
		
		// Filled after the loop because the loop only covers indices 0 to 3.
		playerListAll[4] = mapPlayerNew;
		
		ResetRemapPigControllers();

        letterBoxSprite = MenuObj.HudSpriteSetup("data/pigeatball_yellow_block.png", 0, 0, 1, 1, 2.0f);
        letterBoxSprite.SetColor(Color.black);
		// Scaled to a 1920 wide strip of letterboxYHalf height; with origin 0 the sprite grows up
		// and right from its position.
		letterBoxSprite.Scale(1920f, letterboxYHalf);
		letterBoxSprite.origin.set(0f);//left bottom corner oriented
				
        fullscreenDarkTexture = GLTexture.GetSpriteCollection("data/pigeatball_yellow_block.png");
        fullscreenDarkSprite = new SpriteObj(fullscreenDarkTexture);
        fullscreenDarkSprite.scale.set(100f, 100f);
        fullscreenDarkSprite.SetColor(0f, 0f, 0f, 1f);

        fullscreenWhiteTexture = GLTexture.GetSpriteCollection("data/whitedot.png");
        fullscreenWhiteSprite = new SpriteObj(fullscreenWhiteTexture);
        // A 7680 × 4320 quad placed at (-3840, -2160) is centred on the origin, covering -3840 to
        // 3840 horizontally and -2160 to 2160 vertically.
        fullscreenWhiteSprite.scale.set(7680f, 4320f);
        fullscreenWhiteSprite.pos.set(-3840f, -2160f);
		
		creepyOverlayTexture = GLTexture.GetSpriteCollection("data/darkOverlay.png");
		creepyOverlayTexture = GLTexture.GetSpriteCollection("data/darkOverlay.png");
		// Turns the UV corner of the first sprite definition into pixel offsets inside the texture
		// rectangle; the y term takes 1 minus v because UV v rises upward while the rectangle row
		// counts downward, and a 1920 × 1080 region is cut from there.
		creepyOverlaySprite = new SpriteObj(creepyOverlayTexture, new Rectangle(Mathf.RoundToInt(creepyOverlayTexture.spriteDefinitions[0].uvs[0].x * creepyOverlayTexture.textureRects[0].width),
                                                                               Mathf.RoundToInt((1 - creepyOverlayTexture.spriteDefinitions[0].uvs[3].y) * creepyOverlayTexture.textureRects[0].height),//note the 1 minus part
                                                                               1920, 1080));
		creepyOverlaySprite.scale.set(1f, 1f);
		creepyOverlaySprite.SetColor(0f, 0f, 0f, 1f);



		screenCapCollection = GLTexture.CreateSpriteCollection(new Texture2D(2, 2), "ScreenCap");
        screenCapSprite = new SpriteObjNew(screenCapCollection);//dynamically loaded

        loadingSplashSprite = new SpriteObjNew(GLTexture.GetSpriteCollection("data/sprites.png"), new Rectangle(192, 0, 52, 52));
        loadingSplashSprite.origin = new Vec2(0.5f, 0.5f);
        loadingSplashSprite.scale = new Vec2(2.0f, 2.0f);

		// Screen.dpi is 0 when Unity cannot tell the density, so the division only runs for a
		// known value; at 320 dpi the modifier is half of mouseMovePigModOriginal, at 160 dpi it
		// stays unchanged.
		if (Screen.dpi / 160 > 0f)
		{
			mouseMovePigMod = mouseMovePigModOriginal / (Screen.dpi / 160);
		}
		
		// Desktop and OUYA drop the dead zone border before CalculateDeadZoneMod runs, so the mod
		// is computed from the final border.
		if (IsDesktopPC() || EnvironmentAdapter.ouyaRunning)
		{
			deadZoneBorder = 0;
		}
		
		CalculateDeadZoneMod();
		
		Debug.Log("MidGame constructor finished\n");

        UpdateGameplaySpeed();

        // Handlers are registered last, after controlTypePlayer and controllerMaps are filled,
        // because both handlers index into those arrays.
        ReInput.ControllerPreDisconnectEvent += ControllerDisconnected;
        ReInput.ControllerConnectedEvent += ControllerConnected;

        PigEatBallGame.Platform.OnUserSignedIn += OnUserSignedIn;
        PigEatBallGame.Platform.OnUserSignedOut += OnUserSignedOut;
        PigEatBallGame.Platform.OnOutOfSpace += OnOutOfSpace;
    }

    public static void SaveCrashData(Exception e)
    {
        Debug.LogException(e);
    }

    public void ShowDemoVideo()
    {
        ReturnToMenu(demoVideoMenu);
    }

    public void ReturnToStartGame()
    {
        waitingForSignIn = false;
        ClearAllInsidePlaces();

        ReturnToMenu(startGameMenu);
    }

    /// <summary>
    /// Closes any open popup, switches the current menu off and clears its sub menu, exits the
    /// current session, then makes the given menu current.
    /// </summary>
    private void ReturnToMenu(MenuBase menu)
    {
        if (commonPopup.MenuActive())
        {
            commonPopup.ClosePopup();
        }

        if (currentMenu != null)
        {
            currentMenu.clearSubMenu();
            currentMenu.SetState(MenuBase.STATE_OFF);
        }

        ExitCurrentSession();

		if (currentMenu != null)
		{
			currentMenu.clearSubMenu();
			currentMenu.SetState(MenuBase.STATE_OFF);
		}
		
		ExitCurrentSession();
		
		
		if (currentMenu != null)
		{
			currentMenu.clearSubMenu();
			currentMenu.SetState(MenuBase.STATE_OFF);
		}

        setCurrentMenu(menu);
    }

    private void OnUserSignedIn(object sender, string userName)
    {
        // Closes the sign-out popup only while a sign-in is awaited and only for the same user
        // that signed out; other users signing in change nothing.
        if (waitingForSignIn && userName == PigEatBallGame.Platform.UserName)
        {
            waitingForSignIn = false;
            commonPopup.ClosePopup();
        }
    }

    private void OnUserSignedOut(object sender, string userName)
    {
        if (userName == PigEatBallGame.Platform.UserName)
        {
            waitingForSignIn = true;
            // The Quit button calls ReturnToStartGame, which clears waitingForSignIn and returns
            // to the start menu; the user name is passed along with the text key.
            ShowPopup("Menu_Text_SignOut", "Button_Quit", ReturnToStartGame, new object[] { userName });
        }
    }

    public void OnOutOfSpace()
    {
        // Yes retries the pending platform write, No forces the write to finish.
        ShowPopup("Menu_Text_OutOfSpace", "Button_Yes", PigEatBallGame.Platform.ForceRetryWrite, "Button_No", PigEatBallGame.Platform.ForceFinishWrite);
    }

    public bool ShowControllerSelect(bool forceShow)
    {
        return true;
    }

    /// <summary>
    /// Reads the first three characters of Unity's version string and parses them with ParseFloat;
    /// an empty string or a running OUYA returns JAVA_VERSION_OUYA. A string under three characters
    /// would make Substring throw.
    /// </summary>
    private static float getVersion()
    {
        string versionText = Application.unityVersion;

        Debug.Log("MidGame getVersion printing " + versionText + "\n");

        if (versionText != null && versionText.Length > 0 && !EnvironmentAdapter.ouyaRunning)
        {
            return ParseFloat(versionText.Substring(0, 3));
        }

        return JAVA_VERSION_OUYA;
    }

    public bool DefaultGameplaySpeed()
    {
        // Exact float comparison against 1.0, so only a table entry stored as exactly 1.0 counts
        // as the default speed.
        return gameplaySpeeds[gameplaySpeedIndex] == 1.0f;
    }

    public bool GameplaySpeedSlow()
    {
        // Speeds below 0.98 count as slow, which leaves a small band under 1.0 treated as normal.
        return gameplaySpeeds[gameplaySpeedIndex] < 0.98f;
    }

    /// <summary>
    /// Only gameplay and map timing change speed; menuFrameTime and musicFrameTime keep running at
    /// normal rate. gameplaySpeedAdjust is subtracted from the table value before it is applied.
    /// </summary>
    public void UpdateGameplaySpeed()
    {
		frameTime.UpdateGameplaySpeedMod(MidGame.gameplaySpeeds[gameplaySpeedIndex] - gameplaySpeedAdjust);
		mapFrameTime.UpdateGameplaySpeedMod(MidGame.gameplaySpeeds[gameplaySpeedIndex] - gameplaySpeedAdjust);
    }

    public float GetShowGameplaySpeed()
    {
        // Adds gameplaySpeedAdjust to frameTime's modifier, the counterpart of the subtraction in
        // UpdateGameplaySpeed, to give the value shown to the player.
        return frameTime.gameplaySpeedMod + gameplaySpeedAdjust;
    }

    public int GetShowMusicVol()
    {
        // Converts the 0 to 1 volume into a 0 to 10 menu step by truncation, so 0.75 shows as 7.
        float value = (float)musicVolume * 10f;

        return (int)value;
    }

    public void SetMusicVolumeFromMenu(int newM)
    {
        float origVol = musicVolume;
		
		
		// Menu step 5 becomes 0.5; SetMusicVolume and MusicManager.SetVolume run only if the value
		// actually changed.
		musicVolume = (float)newM / 10f;
		
        if (musicVolume != origVol)
        {
            SetMusicVolume(musicVolume);
        }
    }

    private void SetMusicVolume(float newM)
    {
		musicVolume = newM;
        MusicManager.SetVolume();
    }

    public int GetShowBarfSFXVol()
    {
        float value = (float)SoundManager.barfSfxVolume * 10f;

        return (int)(value);
    }

    public void SetBarfSFXVolumeFromMenu(int newM)
    {
        float origVol = SoundManager.barfSfxVolume;
        SoundManager.barfSfxVolume = (float)newM / 10f;
        SetBarfSFXVolume(SoundManager.barfSfxVolume);

        // The barf preview sound plays only when the volume changed, so choosing the same step
        // again stays silent.
        if (SoundManager.barfSfxVolume != origVol)
        {
            soundManager.playSoundBarf(10);
        }
    }

    private void SetBarfSFXVolume(float newM)
    {
        SoundManager.barfSfxVolume = newM;
    }


    public int GetShowSFXVol()
    {
        float value = (float)SoundManager.sfxVolume * 10f;

        return (int)value;
    }

    public void SetSFXVolumeFromMenu(int newM)
    {
        float origVol = SoundManager.sfxVolume;
        SoundManager.sfxVolume = (float)newM / 10f;
        SetSFXVolume(SoundManager.sfxVolume);


        // Same pattern as the barf volume: sound 9 plays as a preview only on a real change.
        if (SoundManager.sfxVolume != origVol)
        {
            soundManager.playSound(9);
        }
    }

    private void SetSFXVolume(float newM)
    {
        SoundManager.sfxVolume = newM;
    }

    public void ToggleFullscreen()
    {
        // Keeps the current resolution and flips only the fullscreen flag.
        Screen.SetResolution(Screen.width, Screen.height, !Screen.fullScreen);
    }

    public static bool IsTablet()
    {
		return IsAndroidTablet();
    }

    public static bool IsAndroidTablet()
    {
        return false;
    }

    public static bool IsDesktopPC()
    {
        return true;
    }

    /// <summary>
    /// Sets every slot back to its own index, undoing any pig to controller remapping.
    /// </summary>
    public void ResetRemapPigControllers()
    {
        for (int i = 0; i < pigControllerRemap.Length; i++)
        {
            pigControllerRemap[i] = i;
        }
    }

    public void ReadyToExitEditor()
    {
        SetReadyToExitCurrentSession(true);
    }

    public void onAndroidSystemResume()
    {
        // Returning from an Android pause clears both exit flags, so an exit requested before the
        // pause does not carry over.
        SetReadyToExitCurrentSession(false);
        readyToExitGame = false;
    }

    public static GameMode GetCurrentGameMode()
    {
        // Returns null while no level is loaded; callers must check for it.
        if (CurrentLevel() != null)
        {
            return CurrentLevel().gameMode;
        }

        return null;
    }

    public static bool MapActive()
    {
        return mapActive == MAP_STATUS.WORLD;
    }

    public static bool MapActiveMP()
    {
        return mapActive == MAP_STATUS.WORLD_MP;
    }

    public static PlayerProgressAllMP GetPlayerProgressMP()
    {
        // Indexes by the world chosen in the multiplayer world select menu, so that index must be
        // in range of playerProgressAllMP.
        return playerProgressAllMP[MenuMPWorldSelect.worldMPIndex];
    }

    public static string[] getWorldNames()
    {
        return worldNames;
    }

    private void ClearAllInsidePlaces()
    {
        insideBilgeYard = false;
        insidePlayground = false;
        insideTubeStation = false;
        insideCakePalace = false;
    }

    public bool DoNotShowPearlMenu()
    {
        // The pearl menu is suppressed inside the bilge yard or playground and for the whole
        // multiplayer campaign.
        return (insideBilgeYard || insidePlayground || gameCampaign == GAME_CAMPAIGN.MULTIPLAYER);
    }

    /// <summary>
    /// Place flags win first (bilge yard 11, playground 12), then the first matching substring of
    /// the level name, e.g. "sushi_gardens_b" gives 4; otherwise the passed index is returned. The
    /// name is only read past the place flags, so a null name throws there. getWorldNames below
    /// repeats the same mapping and must be kept in step.
    /// </summary>
    public static int getWorldIndex(int worldIndex, string testLevelName)
    {
        if (insideBilgeYard)
        {
            return 11;
        }

        if (insidePlayground)
        {
            return 12;
        }

        if (testLevelName.Contains("tennis_courts"))
        {
            return 1;
        }
        else if (testLevelName.Contains("sushi_gardens"))
        {
            return 4;
        }
        else if (testLevelName.Contains("sports_barena"))
        {
            return 5;
        }
        else if (testLevelName.Contains("kitchen_chaos"))
        {
            return 7;
        }
        else if (testLevelName.Contains("astro_farm"))
        {
            return 8;
        }

        return worldIndex;
    }

    /// <summary>
    /// Same order and matches as getWorldIndex, returning the name at that index instead of the
    /// index itself.
    /// </summary>
    public static string getWorldNames(int worldIndex, string testLevelName)
    {

        if (insideBilgeYard)
        {
            return worldNames[11];
        }

        if (insidePlayground)
        {
            return worldNames[12];
        }
        
        if (testLevelName.Contains("tennis_courts"))
        {
            return worldNames[1];
        }
        else if (testLevelName.Contains("sushi_gardens"))
        {
            return worldNames[4];
        }
        else if (testLevelName.Contains("sports_barena"))
        {
            return worldNames[5];
        }
        else if (testLevelName.Contains("kitchen_chaos"))
        {
            return worldNames[7];
        }
        else if (testLevelName.Contains("astro_farm"))
        {
            return worldNames[8];
        }
        return worldNames[worldIndex];
    }

    public static string getWorldNames(int worldIndex)
    {
        return worldNames[worldIndex];
    }

    public static string[] getAreaNames()
    {
        return areaNames;
    }

    public static string getAreaNames(int areaIndex)
    {
        return areaNames[areaIndex];
    }

    public static string[] getAreaCakeNames()
    {
        return areaNamesCakePalace;
    }

    public static string getAreaCakeNames(int areaCakeIndex)
    {
        return areaNamesCakePalace[areaCakeIndex];
    }


    public int SkillLevel()
    {
        return skillLevel;
    }
    
    public void SkillLevel(int newSkillLevel)
    {
        skillLevel = newSkillLevel;
    }

    /// <summary>
    /// With a level loaded, a difficulty below difficultyMin or above difficultyMax returns the
    /// bound as it is; a value in range, or any value with no level, has difficultyPlatformMod
    /// added. With min 2, max 8 and difficulty 9 the result is 8.
    /// </summary>
    public float Difficulty()
    {
        if (currentLevel != null)
        {
            if (difficulty < currentLevel.difficultyMin)
            {
                return currentLevel.difficultyMin;
            }
            else if (difficulty > currentLevel.difficultyMax)
            {
                return currentLevel.difficultyMax;
            }
        }
        
        return difficulty + difficultyPlatformMod;
    }

    public void Difficulty(float newDifficulty)
    {
        difficulty = newDifficulty;
    }

    public float DifficultyNormalized()
    {
        // Uses the raw stored difficulty, with no level clamp and no platform mod.
        return difficulty / 10.0f;
    }

    /// <summary>
    /// Tries the invariant culture first, so "1.5" parses the same on every locale, then falls back
    /// to the current culture; if both fail the second exception reaches the caller.
    /// </summary>
    public static float ParseFloat(string value)
    {
        try
        {
            return float.Parse(value, CultureInfo.InvariantCulture);
        }
        catch (Exception)
        {
            return float.Parse(value);
        }
    }

    /// <summary>
    /// Same two-step culture fallback as ParseFloat, for dates.
    /// </summary>
    public static DateTime ParseDateTime(string value)
    {
        try
        {
            return DateTime.Parse(value, CultureInfo.InvariantCulture);
        }
        catch (Exception)
        {
            return DateTime.Parse(value);
        }
    }

    /// <summary>
    /// Control type encoding: below 3 binds mouse, keyboard and a custom controller; 3 to 10 binds
    /// joystick id value minus 3 (5 gives joystick 2) and reapplies its map; 11 or above leaves the
    /// player with no controllers, because all controllers are cleared first.
    /// </summary>
    public static void UpdateControlType(int i)
    {
        ReInput.players.GetPlayer(i).controllers.ClearAllControllers();

        if (controlTypePlayer[i] < 3)
        {
            ReInput.players.GetPlayer(i).controllers.AddController(ReInput.controllers.Mouse, false);
            ReInput.players.GetPlayer(i).controllers.AddController(ReInput.controllers.Keyboard, false);

            ReInput.players.GetPlayer(i).controllers.AddController(ReInput.controllers.CreateCustomController(0), false);
        }
        else if (controlTypePlayer[i] <= 10)
        {
            int joystickNum = controlTypePlayer[i] - 3;
            // If that joystick is not present the player is left with no controllers after
            // ClearAllControllers.
            if (ReInput.controllers.GetJoystick(joystickNum) != null)
            {
                ReInput.players.GetPlayer(i).controllers.AddController(ReInput.controllers.GetJoystick(joystickNum), false);

				controllerMaps[i].MapJoystick();
            }
        }
    }

	public static bool MainPlayerUsingPadInput()
	{
        // Same 3 to 10 joystick range that UpdateControlType uses.
        return controlTypePlayer[0] >= 3 && controlTypePlayer[0] <= 10;
	}

    public static bool PlayerUsingPadInput(int testIndex)
    {
        return controlTypePlayer[testIndex] >= 3 && controlTypePlayer[testIndex] <= 10;
    }

    public static void SetReadyToExitCurrentSession(bool value)
    {
        readyToExitCurrentSession = value;
        Debug.Log(" MidGame SetReadyToExitCurrentSession = " + readyToExitCurrentSession);
    }

    public bool ActionLevelNull()
    {
        return currentLevel == null;
    }

	/// <summary>
	/// Subscribed to ControllerPreDisconnectEvent, so the joystick is still assigned to its players
	/// while these checks run. Each player holding it is set to control type 11 first; during
	/// active gameplay a popup then follows.
	/// </summary>
	private void ControllerDisconnected(Rewired.ControllerStatusChangedEventArgs args) {
		// If a Joystick was disconnected
		if(args.controllerType == ControllerType.Joystick){
            // Find a PlayerID matching this controller using its joystickId
             for(int i = 0; i < ReInput.players.playerCount; i++)
             {
                 if(ReInput.players.GetPlayer(i).controllers.ContainsController(args.controllerType, args.controllerId))
                 {
                     controlTypePlayer[i] = 11;
                 }
             }

			// Are we playing a game currently?
            if (!editorActive && !menuLevelActive && this.loadState == LOAD_STATE_ASSETS_DONE)
            {
                // In the campaign only player one's controller loss is announced; elsewhere the
                // first human player holding it is named, shown one based (player index 2 shows
                // 3), and CPU players are skipped.
                if (gameCampaign == GAME_CAMPAIGN.CAMPAIGN)
                {
                    // A controller was disconnected while player one was still using it.
                    // Show an alert to the user that the controller has been disconnected.
                    if (ReInput.players.GetPlayer(0).controllers.ContainsController(args.controllerType, args.controllerId))
                    {
                        ShowPopup("Menu_Text_Disconnect", "Button_OK", null);
                    }
                }
                else
                {
                    for (int i = 0; i < ReInput.players.playerCount; i++)
                    {
                        if (ReInput.players.GetPlayer(i).controllers.ContainsController(args.controllerType, args.controllerId) && !this.playerList[i].cpuControlled)
                        {
                            ShowPopup("Menu_Text_PlayerDisconnect", "Button_OK", null, i + 1);

                            break;
                        }
                    }
                }
            }
		}
	}

	/// <summary>
	/// Only a player already holding the reconnected joystick is updated, to control type 3 plus
	/// its id with its map reapplied; the loop stops at the first such player.
	/// </summary>
	private void ControllerConnected(Rewired.ControllerStatusChangedEventArgs args) {
		// If a Joystick was (re)connected
		if(args.controllerType == ControllerType.Joystick){
            for(int i = 0; i < ReInput.players.playerCount; i++)
            {
                if(ReInput.players.GetPlayer(i).controllers.ContainsController(args.controllerType, args.controllerId))
                {
                    controlTypePlayer[i] = 3 + args.controllerId;

					controllerMaps[i].MapJoystick();
                    break;
                }
            }
		}
	}

	public void InitDottedLine()
	{
		// Created lazily, and recreated only once the previous line has been deleted, so repeated
		// calls reuse one instance.
		if (dottedLineMouse == null || dottedLineMouse.Deleted())
		{

			dottedLineMouse = DottedLine.Launch(MidGame.staticMidGame, null, new Vec2(0f), 1f,
													1f, -1f, 255, 255, 50, 255);
			dottedLineMouse.scale.set(2.0f);
			dottedLineMouse.currentAnimation.ChangeToUI();
		}
	}

    public void onAndroidSystemPause()
    {
        // Opens a pause menu only when pausing on focus loss is enabled, no menu is open and
        // CanPause allows it; the world map and menu levels get pauseMenu, normal levels get
        // pauseMenuInGame, and the game is then paused.
        if (pauseWhenNotActive)
        {
            if (currentMenu == null && CanPause())
            {
                if (MapActive() || menuLevelActive)
                {
                    setCurrentMenu(pauseMenu);
                }
                else
                {
                    setCurrentMenu(pauseMenuInGame);
                }

                SetPause(true);
            }
        }
    }
}
