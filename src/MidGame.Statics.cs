/*
 * Holds the game's shared static state and handles the end of a level. The static fields keep
 * launch and campaign mode, player options, editor switches, file names, display-name keys,
 * per-world pearl tables and per-player control data, and every MidGame instance sees the same
 * values. When a level ends, LevelGoalReached(int[]) counts winners, then records medals, pearls,
 * boss souvenirs and best times in single player, or moves the difficulty in multiplayer. It then
 * hands custom levels to CustomLevels or may upload a score, opens the win or failure screen,
 * saves, and adds yellow balls by finishing place. InitDefaultCameras builds the world camera, two
 * inactive split-screen cameras and the UI camera, then sizes the letterbox from the UI camera's
 * offset.
 */
using System;
using System.Runtime.CompilerServices;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public sealed partial class MidGame : PigGameBase
{
    /// <summary>
    /// Kept in launchLevelType. GAME unlocks medal, pearl and save handling in LevelGoalReached,
    /// while CUSTOM_LEVELS, CHALLENGE and PLAYLIST send the finish to CustomLevels. The aliases
    /// share GAME's value, so a switch cannot give them their own case labels.
    /// </summary>
    public enum LAUNCH_TYPE
    {
        GAME,
        EDITOR_ACTION,
        EDITOR_WORLD_MAP,
        CUSTOM_LEVELS,
        CHALLENGE,
        PLAYLIST,
        MENU,
        // other names the code uses for a level of the game itself
        NONE = GAME,
        CORE_LEVELS = GAME
    }

    /// <summary>
    /// Kept in gameCampaign. All five aliases equal SINGLE_PLAYER (0), so comparing against
    /// SINGLE_PLAYER also matches STORY, MAIN and the rest.
    /// </summary>
    public enum GAME_CAMPAIGN
    {
        SINGLE_PLAYER,
        MULTIPLAYER,
        // other names the code uses for the single-player story campaign
        STORY = SINGLE_PLAYER,
        MAIN = SINGLE_PLAYER,
        NORMAL = SINGLE_PLAYER,
        CAMPAIGN = SINGLE_PLAYER,
        CAMPAIGN_STANDARD = SINGLE_PLAYER
    }

    /// <summary>
    /// LevelGoalReached() reports false while this is WORLD or WORLD_MP. OFF (also LEVEL) and MOVIE
    /// both let the level checks run.
    /// </summary>
    public enum MAP_STATUS
    {
        OFF,
        WORLD,
        WORLD_MP,
        MOVIE,
        // a level being played, no map
        LEVEL = OFF
    }

    // slots of the per-powerup counts (PlayerProgress.powerupCountPending)
    public const int MAX_POWERUPS = PowerupBase.POWERUP_MAX;

    /// <summary>
    /// Mirrors MenuBase's value, so the two classes compare control types against the same number.
    /// </summary>
    public const int CONTROL_TYPE_KEYBOARD = MenuBase.CONTROL_TYPE_KEYBOARD;

    // world type of the movie scene props, the one MovieTalkBox has
    public const int ENTITY_IN_FRONT_OF_BLACK_SAND_SCREEN = 3;

    // the world a custom level is filed under in the level search, picked by its background
    public enum BACKGROUND_TYPE
    {
        /// <summary>
        /// Values are numbered from 0 in declaration order, GRASSLANDS = 0 through HEAVENS_ROAD =
        /// 6.
        /// </summary>
        GRASSLANDS,
        BEACH,
        LAVA,
        RUINS,
        UNDERWATER,
        MECHAZONE,
        HEAVENS_ROAD
    }

    public delegate void OnFinishBeginningLoad();

    private static float editorVersionNum = 0.595f;

    /// <summary>
    /// Separate save-format markers; the beta and launch markers hold the same value.
    /// </summary>
    public static float saveVersionAlpha = 0.614f;

    public static float saveVersionBeta = 0.618f;

    public static float saveVersionLaunch = 0.618f;

    /// <summary>
    /// Build and debug switches are plain mutable statics, so they can be flipped at run time and
    /// the change is seen everywhere at once.
    /// </summary>
    public static bool releaseBuild = true;

    public static bool allowDebug = true;

    public static bool workInProgressShow = true;

    public static bool captureVideoSpecial = false;

    public static bool showHUDcapture = false;

    public static bool paxDemo = true;

    public static bool magFestDemo = false;

    public static bool verboseLog = false;

    public static bool superverboseLog = false;

    public static bool showDebugInput = false;

    public static bool debugDoCollision = true;

    public static bool debugDoGameActionUpdate = true;

    public static bool debugDoGameDraw = true;

    public static bool debugvignetteShaderOn = true;

    public static bool editorSaveActive = false;

    private static bool editorLoadActive = false;

    public static bool editorLoadFullActive = false;

    public static MidGame.LAUNCH_TYPE launchLevelType = MidGame.LAUNCH_TYPE.GAME;

    private static float saveVersionCrash = 0.1f;

    private static string saveCrashFileName = "CrashReport_SOLNORO.txt";

    public static PigGameObj lastLoadedObj = null;

    public static PigGameObj lastSavedGameplayObj = null;

    public static PigGameObj lastSavedEditObj = null;

    public static StorySuperHelper storySuperHelper = null;

    /// <summary>
    /// Not derived from gridSize, so changing the grid means changing gridSizeHalf too (64 / 2 =
    /// 32).
    /// </summary>
    public static int gridSize = 64;

    public static int gridSizeHalf = 32;

    public static bool snapToGrid = true;

    public static bool drawGrid = true;

    public static bool editorDrawMenus = true;

    public static bool verboseSave = false;

    public static bool productionSave = false;

    public static bool editorEraserMode = false;

    public static bool editorDropperMode = false;

    public static bool editorUsedDropper = false;

    public static bool editorDropperModeStarted = true;

    public static bool editorSoundsInternal = true;

    public static bool shadersOn = true;

    public static bool shiftDown = false;

    private static string loadStringBase = "LOADING_TEXT";

    /// <summary>
    /// Static initializers run in text order, so loadStringBase must stay declared above this line
    /// or this field would start as null.
    /// </summary>
    private static string loadStateString = MidGame.loadStringBase;

    private static string loadStringControllerMessage = "NEEDS_CONTROLLERS_TEXT";

    private static string workInProgressStr = "WORK_IN_PROGRESS_TEXT";

    /// <summary>
    /// Reuses loadStringBase and so depends on that field being initialized first, as
    /// loadStateString does.
    /// </summary>
    private static string asyncLoadingStr = MidGame.loadStringBase;

    private static string nowEnteringStr = "NOW_ENTERING_TEXT";

    private static string internalTransferStr = "TRANSFERRING_INSIDE_TEXT";

    private static string debugModeStr = "DEBUG_MODE_TEXT";

    public static EditorObjToPlace objToPlace = null;

    public static EditorObjToPlace objToPlaceSelected = null;

    public static EditorObjToPlace objToPlaceGrabbed = null;

    public static EditObj firstObjectSelected = null;

    public static Vec2[] vectMainMenuS = new Vec2[4];

    public static Vec2[] vectToolMenuS = new Vec2[4];

    public static Vec2[] vectSceneMenuS = new Vec2[4];

    /// <summary>
    /// Times preferredGameWidth (1920), the three width fractions come to 350, 200 and 1620. The
    /// height fraction times preferredGameHeight (1080) comes to 200.
    /// </summary>
    private static float optionsMenuSimpleWidthPerc = 0.18229167f;

    private static float optionsButtonSimpleWidthPerc = 0.104166664f;

    private static float toolsMenuSimpleWidthPerc = 0.84375f;

    private static float mainMenuSimpleHeightPerc = 0.18518518f;

    public static int BARF_OPTION_LEAST = 0;

    public static int BARF_OPTION_SOME = 1;

    public static int BARF_OPTION_MOST = 2;

    /// <summary>
    /// The cap equals MOST (2), and barfOption below starts at that cap. Both read values declared
    /// above them, which works only because initializers run in order.
    /// </summary>
    public static int BARF_OPTION_MAX = MidGame.BARF_OPTION_MOST;

    public static int barfOption = MidGame.BARF_OPTION_MOST;

    public static int PARTICLE_OPTION_LEAST = 0;

    public static int PARTICLE_OPTION_SOME = 1;

    public static int PARTICLE_OPTION_LOTS = 2;

    public static int PARTICLE_OPTION_ZILLION = 3;

    /// <summary>
    /// The cap is LOTS (2), so ZILLION (3) lies above PARTICLE_OPTION_MAX. particleOption starts at
    /// the cap.
    /// </summary>
    public static int PARTICLE_OPTION_MAX = MidGame.PARTICLE_OPTION_LOTS;

    public static int particleOption = MidGame.PARTICLE_OPTION_LOTS;

    public static bool botsActive = true;

    public static bool cameraShakeActive = true;

    public static bool isFullscreenActive = false;

    public static int drawBackgroundArt = 0;

    public static bool showHints = true;

    public static bool colorBlindSymbols = false;

    public static int colorBlindSymbolsKeyDown = 0;

    public static bool showButtonPrompts = true;

    public static bool showBaconBits = true;

    public static int showHintsTimerLen = 1;

    public static float musicVolume = 0f;

    /// <summary>
    /// Nine slots, each null until filled elsewhere.
    /// </summary>
    public static PlayerProgressAllMP[] playerProgressAllMP = new PlayerProgressAllMP[9];

    public static bool testLoadUsed = false;

    /// <summary>
    /// Starts at OFF, which is the same value as LEVEL.
    /// </summary>
    public static MidGame.MAP_STATUS mapActive = MidGame.MAP_STATUS.OFF;

    public static bool menuLevelActive = false;

    public static bool editorTestMultiPlayers = true;

    public static MidGame.GAME_CAMPAIGN gameCampaign = MidGame.GAME_CAMPAIGN.SINGLE_PLAYER;

    public static bool mainGameStarted = false;

    public static bool isDemoMode = false;

    private static string loadedMapFileName = string.Empty;

    public static string cakePalaceLevelFileNameBasic = "kingsarea";

    public static string cakePalaceLevelFileName = "kingsareaw";

    public static string cakePalaceLevelFileNameEnding = "kingsareaEnding";

    public static string cakePalaceLevelFileNameFinal = "kingsareafinal";

    public static string tubeStationLevelFileName = "tubestation";

    public static string bilgeYardLevelFileName = "bilgeyard";

    public static string demoLevelFileName = "demo";

    public static bool insidePlayground = false;

    public static bool insideTubeStation = false;

    public static bool insideCakePalace = false;

    public static bool insideBilgeYard = false;

    private static int currentMapMPIndex = 0;

    /// <summary>
    /// Ten slots, each null until a map fills them.
    /// </summary>
    public static LevelObj[] worldMapMPNew = new LevelObj[10];

    public static int LEVEL_NODE_GROUP_MAX = 5;

    public static MapTouchLevelNode currentTouchLevelNode = null;

    public static string currentLevelTitle = string.Empty;

    public static int gameModeLevelGoalTime = 0;

    public static bool easyModeWanted = false;

    public static bool easyModeSet = false;

    public static bool easyModeAlwaysOn = false;

    public static int easyModeAlwaysOnState = 0;

    public static int easyModeHeartCount = 3;

    public static int easyModeTimeMod = 60;

    public static int easyModeStartingPowerup = 1;

    public static int ballDrawSize = 0;

    public static int ballDrawSizeOther = 0;

    public static bool textNarration = false;

    public static bool unlockAllLevels = false;

    public static bool singlePlayer = true;

    public static bool isPillbugBarfing = false;

    public static int areaIndexMap = 0;

    public static int worldIndexMap = 0;

    public static string worldNamesMixUp = "GAME_MODE_MIX_UP";

    public static string worldNameTubeStation_OLD = "Tube Station";

    /// <summary>
    /// Thirteen keys. The last three sit at positions 10, 11 and 12 while their keys carry 11, 12
    /// and 10, so index by position, not by the number in the key.
    /// </summary>
    private static string[] worldNames = new string[]
    {
        "WORLD_NAME_00_GENERAL",
        "WORLD_NAME_01_COURTS",
        "WORLD_NAME_02_TUBE",
        "WORLD_NAME_03_CAKE",
        "WORLD_NAME_04_SUSHI",
        "WORLD_NAME_05_BARENA",
        "WORLD_NAME_06_UNLOCK",
        "WORLD_NAME_07_KITCHEN",
        "WORLD_NAME_08_FARM",
        "WORLD_NAME_09_RACEWAY",
        "WORLD_NAME_11_PEARL_MINE",
        "WORLD_NAME_12_BILGE_YARD",
        "WORLD_NAME_10_PLAYGROUND"
    };

    private static string[] areaNames = new string[]
    {
        "AREA_NAME_00_MAIN",
        "AREA_NAME_01_ALPHA",
        "AREA_NAME_02_BETA",
        "AREA_NAME_03_GAMMA"
    };

    /// <summary>
    /// Same layout as areaNames, except the second entry uses the tube world's name key in place of
    /// the alpha area key.
    /// </summary>
    private static string[] areaNamesCakePalace = new string[]
    {
        "AREA_NAME_00_MAIN",
        "WORLD_NAME_02_TUBE",
        "AREA_NAME_02_BETA",
        "AREA_NAME_03_GAMMA"
    };

    public static string areaNamePlayground = "DEMO_MODULE_TEXT";

    public static int easyModeRepeatUseCount = 0;

    public static bool controllerVibration = true;

    /// <summary>
    /// Eight speed multipliers in rising order; normal speed, 1, sits at index 4.
    /// </summary>
    public static float[] gameplaySpeeds = new float[]
    {
        0.25f,
        0.5f,
        0.75f,
        0.85f,
        1f,
        1.1f,
        1.25f,
        1.5f
    };

    private static float gameplaySpeedAdjust = 0.1f;
    // Extra speed factor of the HUD fly-in effects on top of the frame step (which already carries
    // the gameplay speed).
    public const float DIFFICULTY_SPEED = 1f;

    public static FxSparkLists fxSparkLists = new FxSparkLists();

    public static FxMenuLists fxMenuLists = new FxMenuLists();

    public static int deadZoneBorder = 100;

    public static float deadZoneWidthMod = 1f;

    public static float deadZoneHeightMod = 1f;

    /// <summary>
    /// These three arrays hold one entry per player, four in all.
    /// </summary>
    public static int[] controlTypePlayer = new int[4];

    public static int[] controlSettingPlayer = new int[4];

    public static SolnoroControllerMap[] controllerMaps = new SolnoroControllerMap[4];

    public static bool singlePlayerCoopActive = false;

    public static int controlTypeMainPlayer = 0;

    public static int controlTypeCurrentPlayer = 0;

    public static float mouseSensitivity = 0.7f;

    public static float touchMinDist = 15f;

    public static float touchMinRotateDist = 60f;

    public static float touchMinMoveSlowDist = 130f;

    /// <summary>
    /// Touch lowers the value by 0.2 and controller raises it by 0.2, while mouse and the starting
    /// value stay at 0.
    /// </summary>
    private static float difficultyPlatformMod = 0f;

    private static float difficultyPlatformModTouch = -0.2f;

    private static float difficultyPlatformModMouse = 0f;

    private static float difficultyPlatformModController = 0.2f;

    public static bool readyToExitGame = false;

    public static bool readyToExitCurrentSession = false;

    public static bool drawTouchPads = true;

    public static bool drawDottedLine = true;

    public static bool mouseAwake = false;

    public static bool mouseDrawCursorReset = true;

    public static bool mouseWasUsed = false;

    public static int keyboardIndex = -1;

    /// <summary>
    /// LevelGoalReached reads debugGoldMedalMagic and calls SaveGameData through this reference as
    /// well as through this.
    /// </summary>
    public static MidGame staticMidGame = null;

    public static bool loadOtherSoundsComplete = false;

    public static HudObj hudObj = new HudObj();

    public static MapHudObj mapHudObj = new MapHudObj();

    public static float mouseMovePigModOriginal = 0.02f;

    public static float mouseMovePigMod = MidGame.mouseMovePigModOriginal;

    public static float pigRotateSpeed = 0.28f;

    public static MouseCursor mouseCursor = null;

    public static MouseCursor mouseCursorEraser = null;

    public static MouseCursor mouseCursorDropper = null;

    public static MouseCursor mouseCursorRegular = null;

    public static MouseCursor mouseCursorHandHold = null;

    public static MouseCursor mouseCursorHandDrop = null;

    public static MouseCursor mouseCursorHandPoint = null;

    public static MouseCursor mouseCursorHandPointUp = null;

    public static MouseCursor mouseCursorPaintBucket = null;

    public static MouseCursor mouseCursorPaintBucketPour = null;

    public static int letterboxYHalf = 0;

    public static int letterboxYBottomStart = 0;

    private static float movieY = 0f;

    private static float movieYOfs = 100f;

    public static bool movieActive = false;

    /// <summary>
    /// Eleven entries by world index. The nonzero ones are 1, 4, 5, 7, 8, 9 and 10, and together
    /// they sum to 78.
    /// </summary>
    public static int[] pearlWorldCounts = new int[]
    {
        0,
        13,
        0,
        0,
        13,
        11,
        0,
        13,
        12,
        13,
        3
    };

    /// <summary>
    /// The four starting-pearl tables are each eleven entries long, the same length as
    /// pearlWorldCounts.
    /// </summary>
    public static int[] startingPearlsMainHub = new int[]
    {
        0,
        0,
        0,
        0,
        0,
        6,
        0,
        3,
        0,
        0,
        3
    };

    public static int[] startingPearlsAlphaModule = new int[]
    {
        0,
        3,
        0,
        0,
        3,
        0,
        0,
        0,
        1,
        0,
        3
    };

    public static int[] startingPearlsBetaModule = new int[]
    {
        0,
        7,
        0,
        0,
        6,
        3,
        0,
        4,
        6,
        0,
        3
    };

    public static int[] startingPearlsGammaModule = new int[]
    {
        0,
        9,
        0,
        0,
        9,
        7,
        0,
        9,
        8,
        0,
        3
    };

    /// <summary>
    /// One file name per save slot, three slots.
    /// </summary>
    private static string[] saveGameFileNames = new string[]
    {
        "PigGameData1",
        "PigGameData2",
        "PigGameData3"
    };

    public static int preferredGameWidth = 1920;

    public static int preferredGameHeight = 1080;

    /// <summary>
    /// 1920 * 1920 = 3686400 is multiplied as int before the cast, which fits easily. It reads
    /// preferredGameWidth, so that field must be declared above.
    /// </summary>
    public static float cameraDistSquaredTest = (float)(MidGame.preferredGameWidth * MidGame.preferredGameWidth);

    public static float JAVA_VERSION_OUYA = 1.6f;

    /// <summary>
    /// getVersion runs once during static initialization, after every initializer above it.
    /// </summary>
    public static float JAVA_VERSION = MidGame.getVersion();

    public static int bossDamageWaitFrames = 8;

    /// <summary>
    /// Freezes the camera's game position, then resets to the first level index before leaving the
    /// session.
    /// </summary>
    public void LevelBeat()
    {
        MidGame.camera2D.KeepGamePos();
        int bestIndex = -1;
        int winCount = 0;
        int bestWinCount = 0;
        // Scans for the active player with the highest WinCount. Inactive players count as 0, and
        // because the test is strictly greater, a tie keeps the earlier index; if nobody has a
        // win, bestIndex stays -1.
        for (int i = 0; i < this.playerList.Length; i++)
        {
            if (this.playerList[i].activeInLevel)
            {
                winCount = this.playerList[i].WinCount();
            }
            else
            {
                winCount = 0;
            }
            if (winCount > bestWinCount)
            {
                bestIndex = i;
                bestWinCount = winCount;
            }
        }
        this.currentLevelIndex = 0;
        this.ExitCurrentSession();
    }

    public bool LevelGoalReached()
    {
        // True only inside a level (map not WORLD or WORLD_MP) whose currentLevel exists and has
        // either reached its goal or is still in its intro. A null currentLevel yields false
        // instead of throwing.
        return MidGame.mapActive != MidGame.MAP_STATUS.WORLD && MidGame.mapActive != MidGame.MAP_STATUS.WORLD_MP && (MidGame.currentLevel != null && (MidGame.currentLevel.levelGoalReached || MidGame.currentLevel.inIntro));
    }

    public void LevelGoalReached2(int index)
    {
    }

    public bool LastLevelInGroupPlayed()
    {
        // A group here is the level being played (currentLevelIndex stays 0); nodes and playlists
        // tell their own last level through CurrentLevelNodeLastLevel.
        int levelCount = 1;
        // With levelCount fixed at 1, currentLevelIndex 0 gives 0 + 1 >= 1, so this is true.
        return this.currentLevelIndex + 1 >= levelCount;
    }

    public void LevelGoalReached(int[] playerWinIndex)
    {
        // Decides between the failure and win screens and is one of the leaderboard upload
        // conditions.
        int winnerCount = 0;
        // Runs before any time is read, so the adjusted play time feeds the medal, best time and
        // screen below.
        if (MidGame.staticMidGame.debugGoldMedalMagic)
        {
            MidGame.currentLevel.gameMode.CheatGoldMedalMagicTime();
        }
        if (MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.SINGLE_PLAYER)
        {
            // Applied before the medal and best-time checks read totalPlayTime, so those checks
            // see any added time.
            MidGame.currentLevel.gameMode.CheckAntennaAddTime();
            // In single player a win means the winner slot holds player 0; in co-op the winner
            // slot holding player 1, or the second slot holding player 0, also counts.
            if (MidGame.currentLevel.gameMode.playerWinIndex[0] == 0)
            {
                winnerCount++;
            }
            else if (MidGame.singlePlayerCoopActive && (MidGame.currentLevel.gameMode.playerWinIndex[0] == 1 || MidGame.currentLevel.gameMode.playerWinIndex[1] == 0))
            {
                winnerCount++;
            }
        }
        else
        {
            // In multiplayer, every place whose winner index is above -1 counts as a winner; -1
            // marks an empty place.
            for (int i = 0; i < MidGame.currentLevel.gameMode.playerWinAmount.Length; i++)
            {
                if (MidGame.currentLevel.gameMode.playerWinAmount[i] <= 0 && MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.SINGLE_PLAYER)
                {
                    MidGame.currentLevel.gameMode.playerWinIndex[i] = -1;
                }
                if (MidGame.currentLevel.gameMode.playerWinIndex[i] > -1)
                {
                    winnerCount++;
                }
            }
        }
        // Cleared on each call so an earlier level's pearl cannot carry over into this win screen.
        this.pearlWon1 = false;
        bool pearlWon = false;
        bool pearlWon2 = false;
        bool pearlWon3 = false;
        if (MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.SINGLE_PLAYER && MidGame.launchLevelType == MidGame.LAUNCH_TYPE.GAME)
        {
            // This test reads the playerWinIndex parameter, while the winner count above reads the
            // game mode's own array.
            if (playerWinIndex[0] == 0 || (MidGame.singlePlayerCoopActive && playerWinIndex[0] == 1))
            {
                if (Player.ateOnlyAtMaxBoost && GetCurrentGameMode().IsEatBallsLevel())
                {
                    EventsManager.TriggerEvent(EventName.AteOnlyAtMaxBoost);
                }
                if (!Player.hasBoosted)
                {
                    EventsManager.TriggerEvent(EventName.NeverBoosted);
                }
                // totalPlayTime is divided by 1000 here, so 83500 becomes 83.5 before FindMedal
                // and the best-time comparison.
                int medal = MenuWinScreen.FindMedal(GetCurrentGameMode().totalPlayTime / 1000f);
                int medalWon = this.LevelNodeMedalWon(MidGame.currentLevel.levelFileName);
                // The new medal is stored only when its value is higher than the stored one. A
                // medal of equal or lower value leaves the record unchanged.
                if (medalWon < medal)
                {
                    this.LevelNodeMedalSet(MidGame.currentLevel.levelFileName, medal);
                    if (medal == MenuWinScreen.MEDAL_GOLD)
                    {
                        EventsManager.TriggerStatEvent(EventName.LevelsGold, 1f);
                        int goldWorldCount = 0;
                        // Only worlds 1, 4, 5, 7 and 8 are checked. AllGoldWorld fires for each
                        // all-gold world on every new gold, and AllGoldGame fires once the count
                        // reaches 5 during the loop.
                        for (int j = 1; j < MidGame.playerProgress.pearlWorlds.Length; j++)
                        {
                            if (j == 1 || j == 4 || j == 5 || j == 7 || j == 8)
                            {
                                if (MidGame.playerProgress.pearlWorlds[j].AllLevelsGoldCheck(true))
                                {
                                    EventsManager.TriggerEvent(EventName.AllGoldWorld);
                                    goldWorldCount++;
                                }
                                if (goldWorldCount == 5)
                                {
                                    EventsManager.TriggerEvent(EventName.AllGoldGame);
                                }
                            }
                        }
                    }
                }
                // Pearls and boss souvenirs are handled only when the map player has a
                // last-touched node.
                MapTouchObj lastTouchObj = this.mapPlayerNew.lastTouchObj;
                if (lastTouchObj != null)
                {
                    int levelCount = this.CurrentLevelNodeLevelCount();
                    int medalLevelCount = 0;
                    // A level counts once it has any medal, since -1 means none. For a three-level
                    // node with medals on two levels, 2 != 3 and no pearl is given.
                    for (int k = 0; k < levelCount; k++)
                    {
                        string name = lastTouchObj.levelNodeNames[k];
                        medalWon = this.LevelNodeMedalWon(name);
                        if (medalWon > -1)
                        {
                            medalLevelCount++;
                        }
                    }
                    // The pearl is given once, checked against the current level's own entry, and
                    // then marked on every level of the node.
                    if (!this.LevelNodePearlWon(MidGame.currentLevel.levelFileName) && medalLevelCount == levelCount)
                    {
                        this.pearlWon1 = true;
                        // Expects the touched object to be a MapTouchLevelNode; the cast throws
                        // for any other MapTouchObj type.
                        if (((MapTouchLevelNode)lastTouchObj).clamType == 1)
                        {
                            EventsManager.TriggerEvent(EventName.ClearGoldClam);
                        }
                        for (int l = 0; l < levelCount; l++)
                        {
                            string nodeName = lastTouchObj.levelNodeNames[l];
                            this.LevelNodePearlSet(nodeName, true);
                        }
                    }
                    if (!this.LevelNodeBossSouvenirWon() && MidGame.currentLevel.getGameMode().bossIconAwarded != -1)
                    {
                        this.LevelNodeBossSouvenirSet();
                    }
                }
                // A stored time of 0 means no record yet. With 90 stored, a new 85.2 replaces it
                // and fires GotBetterTime; with 0 stored, the time is saved without the event.
                if (this.GetCurrentBestTime(0) > GetCurrentGameMode().totalPlayTime / 1000f || this.GetCurrentBestTime(0) == 0f)
                {
                    if (this.GetCurrentBestTime(0) != 0f)
                    {
                        EventsManager.TriggerEvent(EventName.GotBetterTime);
                    }
                    this.LevelNodeUpdateBestTime(MidGame.currentLevel.levelFileName, playerWinIndex[0], GetCurrentGameMode().totalPlayTime / 1000f);
                }
            }
        }
        // A human winner raises difficulty by difficultyIncrease, capped at 10, when the game mode
        // allows it. A CPU winner lowers it by difficultyDecrease, floored at 0.
        if (MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.MULTIPLAYER)
        {
            if (!this.playerList[playerWinIndex[0]].cpuControlled)
            {
                MidGame.controlTypeCurrentPlayer = playerWinIndex[0];
                MidGame.controlTypeCurrentPlayer = 0;
                if (GetCurrentGameMode().ModifyDifficultyOnComplete())
                {
                    this.difficulty += this.difficultyIncrease;
                    if (this.difficulty > 10f)
                    {
                        this.difficulty = 10f;
                    }
                }
            }
            else
            {
                this.difficulty -= this.difficultyDecrease;
                if (this.difficulty < 0f)
                {
                    this.difficulty = 0f;
                }
            }
            EventsManager.TriggerEvent(EventName.WonAMultiPlayerLevel);
        }
        // Custom, challenge and playlist runs end through CustomLevels. Only core levels in single
        // player with a winner, no easy mode, no antenna, no gold cheat and default speed reach
        // the upload.
        if (MidGame.launchLevelType == MidGame.LAUNCH_TYPE.CUSTOM_LEVELS || MidGame.launchLevelType == MidGame.LAUNCH_TYPE.CHALLENGE || MidGame.launchLevelType == MidGame.LAUNCH_TYPE.PLAYLIST)
        {
            PigEatBallGame.CustomLevels.FinishLevel();
        }
        else if (MidGame.launchLevelType == MidGame.LAUNCH_TYPE.GAME && PigEatBallGame.staticThis.gameSettings.enableLeaderboards && MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.SINGLE_PLAYER && winnerCount > 0 && !MidGame.easyModeSet && !GetCurrentGameMode().GetUsedAntenna() && !this.debugGoldMedalMagic && this.DefaultGameplaySpeed())
        {
            // The uploaded score is the raw totalPlayTime rounded to an int, not the /1000 value
            // used for medals.
            PigEatBallGame.Leaderboard.UploadScore(CurrentLevel().levelFileName, Mathf.RoundToInt(CurrentLevel().gameMode.totalPlayTime), MidGame.staticMidGame.playerList[0].disguiseType, CurrentLevel().UsedPowerup);
        }
        if (winnerCount == 0)
        {
            this.winScreenNew.StartFailure();
        }
        else
        {
            // For each of the four places this passes the winner index, a pearl flag and a win
            // amount. The first pearl flag is also true whenever the level runs in multiplayer.
            this.winScreenNew.StartWin(CurrentLevel().gameMode.totalPlayTime, MultiplayerActive(), playerWinIndex[0], this.pearlWon1 || MidGame.currentLevel.MultiplayerActive(), GetCurrentGameMode().playerWinAmount[0], playerWinIndex[1], pearlWon, GetCurrentGameMode().playerWinAmount[1], playerWinIndex[2], pearlWon2, GetCurrentGameMode().playerWinAmount[2], playerWinIndex[3], pearlWon3, GetCurrentGameMode().playerWinAmount[3], CurrentLevel().gameMode.bossIconAwarded, CurrentLevel().gameMode.storySegment, CurrentLevel().gameMode.movieLevelName);
        }
        if (MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.SINGLE_PLAYER)
        {
            MidGame.currentLevel.LevelGoalReached(playerWinIndex[0]);
            // Adds to the pearl count when this call set pearlWon1 and the current level's entry
            // now reads as won, which holds when the current level is among the node's names.
            if (this.pearlWon1 && this.LevelNodePearlWon(MidGame.currentLevel.levelFileName))
            {
                MidGame.playerProgress.PearlCountAdd(1);
                EventsManager.TriggerStatEvent(EventName.PearlWon, 1f);
            }
            // Only core-level runs are saved here; custom, challenge and playlist runs are not.
            if (MidGame.launchLevelType == MidGame.LAUNCH_TYPE.GAME)
            {
                MidGame.staticMidGame.SaveGameData();
            }
        }
        MidGame.hudObj.UpdateGoalCount();
        // Index i is the finishing place, 0 being first. Each filled place adds that place's ball
        // amount, so {2, -1, -1, -1} adds only winBallAmount1st. saveNeeded is set even when every
        // place is empty.
        for (int i = 0; i < playerWinIndex.Length; i++)
        {
            MidGame.playerProgress.saveNeeded = true;
            if (playerWinIndex[i] > -1)
            {
                if (i == 2)
                {
                    MidGame.playerProgress.YellowBallCountAdd(GetCurrentGameMode().winBallAmount3rd);
                }
                if (i == 1)
                {
                    MidGame.playerProgress.YellowBallCountAdd(GetCurrentGameMode().winBallAmount2nd);
                }
                if (i == 0)
                {
                    MidGame.playerProgress.YellowBallCountAdd(GetCurrentGameMode().winBallAmount1st);
                }
            }
        }
    }

    public void StopControllerVibration()
    {
        // Stops vibration on every joystick Rewired currently reports.
        for (int i = 0; i < ReInput.controllers.joystickCount; i++)
        {
            ReInput.controllers.Joysticks[i].StopVibration();
        }
    }

    /// <summary>
    /// This and the joystick callbacks below do nothing; those that return a value return false.
    /// </summary>
    public bool accelerometerMoved(Joystick arg0, int arg1, Vector3 arg2)
    {
        return false;
    }

    public bool axisMoved(Joystick arg0, int arg1, float arg2)
    {
        return false;
    }

    public bool buttonDown(Joystick arg0, int arg1)
    {
        return false;
    }

    public bool buttonUp(Joystick arg0, int arg1)
    {
        return false;
    }

    public void connected(Joystick arg0)
    {
    }

    public void disconnected(Joystick arg0)
    {
    }

    public bool povMoved(Joystick arg0, int arg1, ButtonBase.PovDirection arg2)
    {
        return false;
    }

    public bool xSliderMoved(Joystick arg0, int arg1, bool arg2)
    {
        return false;
    }

    public bool ySliderMoved(Joystick arg0, int arg1, bool arg2)
    {
        return false;
    }

    public void InitDefaultCameras()
    {
        // The same world prefab is instantiated three times: once for the main camera and twice
        // for the split-screen pair.
        GameObject cameraPrefab = PigEatBallGame.mainBundle.LoadAsset<GameObject>("CameraWorld");
        GameObject cameraObject = UnityEngine.Object.Instantiate<GameObject>(cameraPrefab);
        // Centers the camera on the game area, x = GameWidth / 2 (960 for a 1920 width), pulled
        // back to z = -1000.
        cameraObject.transform.position = new Vector3((float)MidGame.GameWidth / 2f, (float)MidGame.GameHeight / 2f, -1000f);
        this.cam = cameraObject.GetComponent<tk2dCamera>();
        this.cam2 = cameraObject.GetComponent<Camera>();
        cameraObject = UnityEngine.Object.Instantiate<GameObject>(cameraPrefab);
        cameraObject.transform.position = new Vector3((float)MidGame.GameWidth / 2f, (float)MidGame.GameHeight / 2f, -1000f);
        // Starts inactive and covers the left half of the screen, while camera 1 covers the right
        // half.
        cameraObject.SetActive(false);
        cameraObject.name = "Coop Camera 0";
        this.CoopCameras[0] = cameraObject.GetComponent<tk2dCamera>();
        this.CoopCameras[0].CameraSettings.rect = new Rect(0f, 0f, 0.5f, 1f);
        cameraObject = UnityEngine.Object.Instantiate<GameObject>(cameraPrefab);
        cameraObject.transform.position = new Vector3((float)MidGame.GameWidth / 2f, (float)MidGame.GameHeight / 2f, -1000f);
        cameraObject.SetActive(false);
        cameraObject.name = "Coop Camera 1";
        this.CoopCameras[1] = cameraObject.GetComponent<tk2dCamera>();
        this.CoopCameras[1].CameraSettings.rect = new Rect(0.5f, 0f, 0.5f, 1f);
        // One screen pixel's size in world units, taken as the difference between the world points
        // for screen (1,1) and (0,0). It is computed only after the world cameras exist.
        this.worldPixelUnit = Camera.main.ScreenToWorldPoint(new Vector3(1f, 1f, 0f)) - Camera.main.ScreenToWorldPoint(new Vector3(0f, 0f, 0f));
        cameraPrefab = PigEatBallGame.mainBundle.LoadAsset<GameObject>("CameraUI");
        cameraObject = UnityEngine.Object.Instantiate<GameObject>(cameraPrefab);
        cameraObject.transform.position = this.GetPixelPerfectPos(new Vec2(0f, 0f), -1000f);
        this.camUI = cameraObject.GetComponent<tk2dCamera>();
        this.camUI2 = cameraObject.GetComponent<Camera>();
        // Negates the UI camera's vertical screen offset and rounds up, so an offset of -12.4
        // gives a letterbox half of 13. The letterbox sprite is then scaled to 1920 wide by that
        // height.
        MidGame.letterboxYHalf = (int)Math.Ceiling((double)(this.camUI.ScreenOffset.y * -1f));
        this.letterBoxSprite.Scale(1920f, (float)MidGame.letterboxYHalf);
    }
}
