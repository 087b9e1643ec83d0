using System;
using System.Collections.Generic;
using UnityEngine;

using Rewired;

public sealed partial class MidGame : PigGameBase
{

    public string dateStr;
    public bool debugDrawActive;
    public bool debugDrawGeneral;
    public bool secretDebugCodeOn;

    // Pillbug "Follow Camera".
    public bool followCameraPillbugs;
    public int followPillbugIndex;
    public bool followCameraBall;
    public bool followCameraDetached;

    // "Realtime controls" feature (shift drag)
    private bool realtimeControlsUpdate;
    private bool pauseWhenNotActive;

    // DEBUG: complete everything
    public bool debugGoldMedalMagic;

    // Read input less often.
    private float readInputTimer;

    private HudSprite obscuringBgOutliner;
    private HudSprite obscuringBgTools;
    private HudSprite obscuringBgScene;

    private HudSprite obscuringFullScreen;

    private SpriteObj backgroundSimpleTop;
    private SpriteObj backgroundSimpleLeft;

    public static SpriteObj editorForwardArrow;
    public static SpriteObj editorLineArrow;
    public static SpriteObj editorLineDash;

    #region Fullscreen effects
    private float creepyOverlayAlpha;

    // Current fade alpha on fullscreen overlay.
    private float fullscreenAlpha;
    /// <summary>
    /// The alpha at the start of a fade, kept so the fade can interpolate from it rather than from
    /// the current value.
    /// </summary>
    private float fullscreenAlphaStart;

    #endregion

    #region Load States
    // Big level load sub-states.
    private const int LOAD_STATE_INIT = 0;
    /// <summary>
    /// The load stages are ordered, and the numbers follow that order. Sounds come after textures
    /// because music, sounds and localization depend on some textures, so the numbering should not
    /// be changed without checking that dependency.
    /// </summary>
    private const int LOAD_STATE_START = 1;
    private const int LOAD_STATE_TEXTURES = 2;
    private const int LOAD_STATE_SOUNDS = 3;                            // music, sounds, loc, depend on some textures.
    private const int LOAD_STATE_PRE_MENUS = 4;
    private const int LOAD_STATE_LEVEL_OBJECTS = 5;                     // anything able to be parallel.
    private const int LOAD_STATE_MENUS = 6;
    private const int LOAD_STATE_PREVIEWS = 7;
    private const int LOAD_STATE_FINAL = 8;
    /// <summary>
    /// LOAD_STATE_ASSETS_DONE is 10, not 9, so no stage is numbered 9. Code that advances by adding
    /// one to the state cannot reach this value from LOAD_STATE_FINAL; it has to be assigned
    /// directly.
    /// </summary>
    private const int LOAD_STATE_ASSETS_DONE = 10;
    /// <summary>
    /// Starts at 0, which is LOAD_STATE_INIT, so a fresh controller begins the big load from its
    /// first stage.
    /// </summary>
    private int loadState = 0;
    private int interLevelLoadState = 0;
    private float interLevelLoadStateTime = 0f;
    #endregion

    #region Warp Level load stuff

    // The warp level sub-state begins at the start of the level being warped out.
    public const int LOAD_STATE_WARP_START = 0;

    // The warp level sub-state moves after the warp level window is an icon and not covering the level.
    public const int LOAD_STATE_WARP_MOVE = 1;
    #endregion

    // _Stop event doesn't end in the same case as start event, "interruptable_action_action2", so
    // we need special codes for it.
    public const int CTRL_STOP = 25;
    /// <summary>
    /// These stop codes are ordinary ints and share values with sound slots: 25 is
    /// ASTEROID_HIT2_SOUND and 11 is LASER_HIT1_SOUND. Keep them apart from sound IDs so a stop
    /// code is never read as a sound.
    /// </summary>
    public const int MAIN_STOP = 11;

    public EditorToolNew easyNewTool;
    private EditObj underMouseObj;
    public bool editorStartedOnceThisTime;

    public EditorMenuMainSimple editorMenuMainSimple;
    public EditorMenuToolsSimple editorMenuToolsSimple;
    public EditorMenuMain editorMenuMain;
    public EditorToolMenu editorToolMenu;
    public EditorSceneMenu editorSceneMenu;

    #region Editor Viewport Rects
    //fullscreen
    private const float toolXStart = 231;
    /// <summary>
    /// Editor rectangles use a 1920 by 1080 layout. Fullscreen mode has a left menu from x 0 to 230
    /// at full height, a tool strip from x 231 to 1920 with y 0 to 145, and the scene filling the
    /// rest below the strip.
    /// </summary>
    private const float toolXEnd = 1920;
    private const float toolYStart = 0;
    private const float toolYEnd = 145;
    /// <summary>
    ///Left menu that holds the tabs and "Get Started"
    /// </summary>
    private const float mainXStart = 0;
    /// <summary>
    /// Ends at 230, one unit before the tool strip and scene start at 231, so in fullscreen mode
    /// the left menu never overlaps them.
    /// </summary>
    private const float mainXEnd = (231-1);
    private const float mainYStart = 0;
    private const float mainYEnd = 1080;
    /// <summary>
    ///The scene area of the fullscreen editor.
    ///Where sprites are selected and placed within the level.
    /// </summary>
    public const float sceneXStart = 231;
    public const float sceneXEnd = 1920;
    /// <summary>
    /// toolYEnd + 1 gives 146. The scene begins on the row after the tool strip ends at 145, so a
    /// point is never inside both.
    /// </summary>
    public const float sceneYStart = (float)toolYEnd+1;
    public const float sceneYEnd = 1080;


    //split screen
    private const float mainXStartS = 0;
    /// <summary>
    /// In split-screen mode the main menu becomes a full-width top band from y 0 to 200, the tools
    /// take a right column from x 1620, and the scene takes the remaining lower-left area.
    /// </summary>
    private const float mainXEndS = 1920;
    private const float mainYStartS = 0;
    private const float mainYEndS = 200;
    /// <summary>
    /// This is public, and sceneXEndS is derived from it. Moving the split-screen tool column also
    /// moves the right edge of the scene.
    /// </summary>
    public const float toolXStartS = 1620;
    private const float toolXEndS = 1920;
    private const float toolYStartS = 200;
    private const float toolYEndS = 1080;
    /// <summary>
    /// The scene area of the split screen editor.
    /// Where sprites are selected and placed within the level.
    /// </summary>
    public const float sceneXStartS = 0;
    /// <summary>
    /// The scene shares x 1620 with toolXStartS, unlike the fullscreen layout, which leaves a
    /// one-unit gap. A hit test that includes both edges matches the scene and the tools at exactly
    /// x 1620.
    /// </summary>
    public const float sceneXEndS = toolXStartS;
    /// <summary>
    /// The scene's top edge equals mainYEndS, so y 200 falls on both the top menu band and the
    /// scene.
    /// </summary>
    public const float sceneYStartS = 200;
    public const float sceneYEndS = 1080;
    #endregion

    /// <summary>
    /// Set so the first load of a level can be told apart from later reloads.
    /// </summary>
    public bool firstLevelLoad;
    public static EditorLevelObj editorLevelObj;

    // set this when in pre-editor menu so we know to publish this level as a test
    // otherwise it's old-school editor will publish the level
    public bool publishTest;

    //font drawers
    public static FontDrawer fontDrawerEditor = null;
    public static tk2dFontData spriteFontEditor;
    public static tk2dFontData titleFontEditor;
    public static tk2dFontData talkFont;
    /// <summary>
    /// Static font drawers start as null and are shared by all instances. Check them before drawing
    /// if that can happen before loading has set them.
    /// </summary>
    public static FontDrawer fontDrawerTalk = null;
    private FontDrawer fontDrawerWIP = null;
    private FontDrawer fontDrawerDebug = null;

    #region Player Spawn Locations

    /// <summary>
    /// Upper bound on player slots. activePlayerCount is expected to stay within 1 to 4.
    /// </summary>
    public const int PLAYER_MAX = 4;

    /// <summary>
    /// Created once when the type is initialised and shared as a static by every MidGame instance.
    /// Progress therefore survives any instance being replaced.
    /// </summary>
    public static PlayerProgress playerProgress = new PlayerProgress();

    #endregion

    public MapPlayerNew mapPlayerNew;

    // override done by map operations.
    public int mapDisguiseType;

    // Overridden in multiplayer.
    public int activePlayerCount;            // if active, can be disabled.

    public int mapBallGrabExtraInt;

    /// <summary>
    /// Upper bound on the number of levels.
    /// </summary>
    public const int LEVEL_MAX = 60;

    public LevelObj gameplayLevel;
    private int currentLevelIndex;				// used for the levels in the flow of the menu e.g. curling_a


    // used to read just the name of the level from the json. We need to send this to the backend not the index because the levels may not always be in the same order (index)
    private static string currentMenuLevelName;
    private static LevelObj currentMapNew;

    /// <summary>
    /// The first level of the game. The name has to match a level entry exactly.
    /// </summary>
    private const string startLevelName = "tennis_courts_a"; // the first level of the game.

    private static string currentMPWorldLevelName;
    public static LevelObj currentMapMPNew; // for multiplayer the maps are built from a string?

    // The save off levels are just used for preview.
    private static LevelObj currentLevel;           // Level that pokes its head up!
    private static LevelObj currentLevelMenu;           // Level that pokes its head up!
    private static LevelObj currentMovieLevel;           // Level that pokes its head up!

    /// <summary>
    /// AUTO is 0, so an easy-mode setting left at the int default behaves as automatic.
    /// </summary>
    public const int EASY_MODE_STATE_AUTO = 0;
    public const int EASY_MODE_STATE_ALWAYS_ON = 1;
    public const int EASY_MODE_STATE_ALWAYS_OFF = 2;

    /// <summary>
    /// Upper bound on nodes per level.
    /// </summary>
    public const int LEVEL_NODE_MAX = 1000;

    /// <summary>
    /// Records a gold result.
    /// </summary>
    public bool pearlWon1;                          // Player won gold.

    #region Camera Zoom
    /// <summary>
    ///0 - normal working zoom
    ///1 - offsets scene position
    /// 2 - a little more zoomed out
    /// </summary>
    private int camZoomTypeCurrent;
    private int camZoomTypeMap;
    #endregion

    private float pillbugBarfingTimer;
    private float lastPillbugBarfingTimer;

    /// <summary>
    /// A frame count and a time value kept separately, so a wait can be measured in either frames
    /// or seconds.
    /// </summary>
    private int waitFrames;
    private float waitTimeFrames;

    #region Save Game Flags

    // Turned on when we need to save! Usually at the end of each level.
    public bool saveNeeded = false;

    //skill levels
    public const int SKILL_LOW = 0;       //Light - Kid
    public const int SKILL_MEDIUM = 1;    //Med - Adult
    public const int SKILL_HIGH = 2;      //Full - Moltar

    /// <summary>
    /// The difficulty scale runs from 0 to 10. EASY and MIN are both 0, HARD and MAX are both 10,
    /// and NORMAL at 5 is the midpoint.
    /// </summary>
    public const float DIFFICULTY_MIN = 0;
    public const float DIFFICULTY_EASY = 0;
    public const float DIFFICULTY_NORMAL = 5;
    public const float DIFFICULTY_HARD = 10;
    public const float DIFFICULTY_MAX = 10;
    /// <summary>
    /// DIFFICULTY_SP is 3, which sits between easy at 0 and normal at 5.
    /// </summary>
    public const float DIFFICULTY_SP = 3;
    #endregion Save Game Flags

    public bool contentLoaded;

    #region Determines hot key behavior
    public bool relativeKeyControls = false;
    #endregion

    public static PigGameExpandBack backAreaYellow;
    public static PigGameExpandBack backAreaPink;
    public static PigGameExpandBack backAreaRed;

    // Menu classes.
    public MenuStartGame startGameMenu;
    private MenuPause pauseMenu;
    private MenuPauseInGame pauseMenuInGame;
    private MenuEditInGame editMenuInGame;
    public MenuGetNewDisguise getNewDisguiseMenu;
    private MenuPopup commonPopup = null;           // For messages!
    public MenuHowToPlay howToPlay;

    #region Debug Menus

    // Debug menus.
    private KeyCode debugKey = KeyCode.None;
    private KeyCode debugOldKey = KeyCode.None;
    #endregion

    #region Editor Viewport edges
    private DottedLine dottedLineMouse;
    #endregion
    #region Sprite Overlays, Fade in and out
    private HudSprite letterBoxSprite;
    protected SpriteObj fullscreenDarkSprite;
    private solnoroSpriteCollectionData fullscreenDarkTexture;
    protected SpriteObj creepyOverlaySprite;
    private solnoroSpriteCollectionData creepyOverlayTexture;
    public SpriteObj fullscreenWhiteSprite;
    private solnoroSpriteCollectionData fullscreenWhiteTexture;
    private MenuAttractVideo attractMenu;
    private MenuDemoVideo demoVideoMenu;
    #endregion

    #region Sprites
    protected SpriteObj moveDotSprite;
    protected SpriteObj mapBowSprite;
    #endregion

    #region Sprite that is Attached to Loading screen
    protected SpriteObj loadingBallSprite;
    #endregion

    #region Sprites Attached to the Front End Menu
    protected SpriteObj mainHubSprite;
    protected SpriteObj sideModuleSprite;
    #endregion

    /// <summary>
    ///Starting point for the loading of game data based on the user's profile
    /// and the start of the loading screen that builds the Front End Menu
    /// (right now it's just a fading logo)
    /// </summary>
    public bool loadingScreenFrontMenuStart = false;

    /// <summary>
    /// Flag to make sure game data is only loaded once.
    /// </summary>
    private bool triedGameDataLoad;

    /// <summary>
    /// Turned on when a user's saved game data is successfully loaded off disk.
    /// </summary>
    public bool gameDataLoaded;

    public bool optionsDataLoaded;

    #region MidGameHandleAudio
    public static SoundManager soundManager = null;

    /// <summary>
    /// Sound slot numbers index a shared pool, so renumbering a constant changes which sound a
    /// level effect plays. Gaps between groups are deliberate, leaving room to add related sounds
    /// without shifting others.
    /// </summary>
    public const int CROWD_SOUND = 0;
    public const int GRAVITYWELL_START_SOUND = 1;
    public const int GRAVITYWELL_STOP_SOUND = 2;
    public const int TRUMPET_SOUND = 3;
    public const int ICON_WOOSH_SOUND = 4;
    public const int STAR_FLY_SOUND = 5;
    public const int STAR_GRAB1_SOUND = 6;
    public const int STAR_GRAB2_SOUND = 7;
    public const int STAR_GRAB3_SOUND = 8;
    public const int EAT_BALL_SOUND = 9;
    public const int SPIT_BALL_SOUND = 10;
    public const int LASER_HIT1_SOUND = 11;
    public const int LASER_HIT2_SOUND = 12;
    public const int PIG_BOOST_SOUND = 13;
    public const int PIG_TAIL_HIT_SOUND = 14;
    public const int PIG_BOUNCE_SOUND = 15;
    public const int EAT_BALL2_SOUND = 16;
    public const int GLASS_BREAK1_SOUND = 17;
    public const int GLASS_BREAK2_SOUND = 18;
    public const int GLASS_BREAK3_SOUND = 19;
    public const int GLASS_BREAK4_SOUND = 20;
    /// <summary>
    /// Slot 21 has no constant, so the fixed group jumps from GLASS_BREAK4 at 20 to ASTEROID_FALL1
    /// at 22.
    /// </summary>
    public const int ASTEROID_FALL1_SOUND = 22;
    public const int ASTEROID_FALL2_SOUND = 23;
    public const int ASTEROID_HIT1_SOUND = 24;
    public const int ASTEROID_HIT2_SOUND = 25;

    // List sounds loaded start here. Specify blank sounds are
    // loaded in an order for a level when the ".load" file is missing sounds.
    // Basically, set full pool size for the level here.
    public const int LOAD_OTHER_SOUNDS_START = 26;     // Start loaded sounds at following spot in list!

    // Other sounds load here first after crowd...
    public const int FALL_WHISTLE1_SOUND = 26;
    public const int FALL_WHISTLE2_SOUND = 27;
    public const int ICECREAM_HIT1_SOUND = 28;
    public const int ICECREAM_HIT2_SOUND = 29;
    public const int EIGHTBALL_DISPENSE_SOUND = 30;
    public const int EIGHTBALL_HOLE_HIT_SOUND = 31;
    public const int TURNSTILE1_SOUND = 32;
    public const int TURNSTILE2_SOUND = 33;
    public const int TURNSTILE3_SOUND = 34;
    public const int RACEPASS1_SOUND = 35;
    public const int RACEPASS2_SOUND = 36;
    public const int RACEPASS3_SOUND = 37;
    public const int RACEBELL1_SOUND = 38;
    public const int BIRD_EGG_SPLAT_SOUND = 39;
    public const int BIRD_EGG_HATCH_SOUND = 40;
    public const int BIRD_NEST_RUSTLE1_SOUND = 41;
    public const int BIRD_NEST_RUSTLE2_SOUND = 42;
    public const int BIRD_NEST_RUSTLE3_SOUND = 43;
    public const int BIRD_CHICK_CHIRP_SOUND = 44;
    public const int BIRD_CLUCK1_SOUND = 45;
    public const int BIRD_FLAP1_SOUND = 47;

    // Pigs
    public const int PIG_HAPPY1_SOUND = 50;
    public const int PIG_HAPPY2_SOUND = 51;
    public const int PIG_HAPPY3_SOUND = 52;
    public const int PIG_HAPPY4_SOUND = 53;
    public const int PIG_HAPPY5_SOUND = 54;

    // Pigs
    public const int PIG_ANNOYED1_SOUND = 60;
    public const int PIG_ANNOYED2_SOUND = 61;
    public const int PIG_ANNOYED3_SOUND = 62;
    public const int HEALTH_ADD1_SOUND = 63;

    public const int CLAM_TALK1_SOUND = 64;
    public const int CLAM_TALK2_SOUND = 65;
    public const int CLAM_TALK3_SOUND = 66;
    public const int AWARD_FIRST_SOUND = 67;
    public const int AWARD_SECOND_SOUND = 68;
    public const int AWARD_THIRD_SOUND = 69;
    public const int LEVEL_WIN_SOUND = 70;
    public const int PEARL_FLY_SOUND = 71;
    public const int PEARL_FLY_HUD_SOUND = 72;
    public const int CLAM_ARRIVE_SOUND = 73;
    public const int CLAM_LEAVE_SOUND = 74;
    public const int CLAM_SPIT_PEARL_SOUND = 75;
    public const int MENU_FORWARD_SOUND = 76;
    public const int MENU_BACK_SOUND = 77;
    public const int PEARL_HIT_SOUND = 78;

    public const int PIG_WALK1_SOUND = 80;
    public const int PIG_WALK2_SOUND = 81;
    public const int PIG_WALK3_SOUND = 82;
    public const int PIG_WALK4_SOUND = 83;
    public const int PIG_WALK5_SOUND = 84;
    public const int PIG_WALK6_SOUND = 85;

    public const int LEVEL_END_SOUND = 110;
    public const int RACE_DRIVE1_SOUND = 111;
    public const int RACE_DRIVE2_SOUND = 112;
    public const int RACE_DRIVE3_SOUND = 113;
    public const int RACE_DRIVE4_SOUND = 114;
    public const int RACE_DRIVE5_SOUND = 115;
    public const int OCTAVE_UNLOCKED_SOUND = 116;
    public const int CROWD_BOOH_SOUND = 117;

    // Straw
    public const int STRAW_SUCK_BALL_SOUND = 120;
    public const int STRAW_SPIT_BALL_SOUND = 121;
    public const int STRAW_SUCK_EMPTY_SOUND = 122;
    public const int FRUIT_SMASH1_SOUND = 123;
    public const int FRUIT_SMASH2_SOUND = 124;
    public const int FRUIT_SMASH3_SOUND = 125;

    // Vacuum
    public const int VACUUM_START_SOUND = 126;
    public const int VACUUM_STOP_SOUND = 127;
    public const int VACUUM_SUCK_BALL_SOUND = 128;
    public const int VACUUM_SPIT_BALL_SOUND = 129;
    public const int VACUUM_LOOP_SOUND = 130;

    // Frying Pan
    public const int FRYING_PAN_START1_SOUND = 131;
    public const int FRYING_PAN_START2_SOUND = 132;

    // Musical Note Bumper sounds.
    public const int MARIMBA_B2_SOUND = 133;
    public const int MARIMBA_C3_SOUND = 134;
    public const int MARIMBA_D3_SOUND = 135;
    public const int MARIMBA_E3_SOUND = 136;
    public const int MARIMBA_F3_SOUND = 137;
    public const int MARIMBA_G3_SOUND = 138;
    public const int MARIMBA_A3_SOUND = 139;
    public const int MARIMBA_B3_SOUND = 140;
    public const int MARIMBA_C4_SOUND = 141;

    public const int OCTAVE_LOCK_BUMP_SOUND = 180;
    public const int GUARD_TALK1_SOUND = 181;
    public const int GUARD_TALK2_SOUND = 182;
    public const int EAT_BALL_SOUND3 = 185;
    public const int EAT_BALL_SOUND4 = 186;
    public const int EAT_BALL_SOUND5 = 187;

    public const int PIG_BOUNCE_SOUND1 = 190;
    public const int PIG_BOUNCE_SOUND2 = 191;
    public const int PIG_BOUNCE_SOUND3 = 192;
    public const int PIG_BOW_GAG_SOUND1 = 195;
    public const int PIG_BOW_GAG_SOUND2 = 196;
    public const int PIG_BOW_GAG_SOUND3 = 197;
    public const int PIG_BOW_GAG_SOUND4 = 198;
    public const int PIG_BOW_GAG_SOUND5 = 199;
    public const int PIG_BOW_BURP_SOUND1 = 200;
    /// <summary>
    /// PIG_BOW_BURP_SOUND4 takes slot 201, directly after BURP_SOUND1 at 200, even though the
    /// number in its name suggests otherwise.
    /// </summary>
    public const int PIG_BOW_BURP_SOUND4 = 201;
    public const int PIG_STUCK_TWIST_SOUND1 = 205;
    public const int PIG_STUCK_TWIST_SOUND2 = 206;
    public const int PIG_STUCK_TWIST_SOUND3 = 207;
    public const int PIG_LEAVE_STUCK_SOUND1 = 210;
    public const int PIG_START_STUCK_SOUND1 = 215;
    public const int PIG_BOW_GAG_READY_SOUND1 = 220;
    public const int PIG_BOW_GAG_READY_SOUND2 = 221;

    // To make more gaps between certain groups of types we can space them out any way we want.

    public const int TUBE_TRANSFER_SOUND1 = 225;
    public const int TUBE_UNLOCKING_SOUND1 = 230;
    public const int SAW_BLADE_LOOP_SOUND = 231;
    public const int DRILLER_HIT1_SOUND = 232;
    public const int DRILLER_TAKE_OFF_SOUND = 233;
    public const int SAW_BLADE_HIT1_SOUND = 234;
    public const int SAW_BLADE_HIT2_SOUND = 235;
    public const int ASHLEY_START_SOUND = 236;
    public const int KING_START_SOUND = 237;
    public const int SUSHI_GRASS_BOUNCE_SOUND = 238;
    public const int COUNTDOWN_BEEP_SOUND = 239;
    public const int COUNTDOWN_BEEP_UP_SOUND = 240;
    public const int MENU_MOVE_SOUND = 241;
    public const int MENU_MOVE_DOWN_SOUND = 242;
    public const int HIT_CHECKPOINT_SOUND = 243;
    public const int DEAN_DRUMS_SOUND = 244;
    public const int MAGNET_START_SOUND = 245;
    public const int SHIELD_START_SOUND = 246;
    public const int DOOR_OPEN_SOUND = 247;
    public const int CLOCK_POWERUP_SOUND = 248;
    public const int PIG_BOOST_SOUND2 = 249;
    public const int PIG_BOOST_SOUND3 = 250;
    public const int PIG_HIT_HEAD_SOUND1 = 251;
    public const int PIG_HIT_HEAD_SOUND2 = 252;
    public const int DISGUISE_CHANGE_SOUND = 253;
    public const int CARD_WARP_SOUND = 254;
    public const int DART_IMPACT_SOUND = 255;
    public const int DART_IMPACT2_SOUND = 256;
    public const int OCTOPUS_SPLASH1_SOUND = 257;
    public const int OCTOPUS_SPLASH2_SOUND = 258;
    public const int OCTOPUS_ARM_SWING1_SOUND = 259;
    public const int BUG_KNIFE_THROW1_SOUND = 261;
    public const int BUG_KNIFE_THROW2_SOUND = 262;           // used by Bowman, Carnival, and Bus
    public const int BUG_SPITTING1_SOUND = 263;
    public const int BUG_SPITTING2_SOUND = 264;
    public const int BUG_EWW1_SOUND = 265;
    public const int BUG_EWW2_SOUND = 266;
    public const int BUG_SCREAM1_SOUND = 267;
    public const int BUG_SCREAM2_SOUND = 268;
    public const int BUG_SOBBING1_SOUND = 269;
    public const int BUG_SOBBING2_SOUND = 270;
    public const int BUG_TRIP1_SOUND = 271;
    public const int BUG_TRIP2_SOUND = 272;
    public const int SHIELD_SHATTER_SOUND = 273;
    public const int SPACE_DOOR_ATTACH_SOUND = 274;
    public const int SPACE_DOOR_CLANK_SOUND = 275;
    public const int BUG_BARFING1_SOUND = 276;
    public const int BUG_BARFING2_SOUND = 277;
    public const int SPACE_DOOR_MOVE_ALL1_SOUND = 278;
    public const int SPACE_DOOR_MOVE_ALL2_SOUND = 279;
    public const int BANANA_SHOOT_SOUND = 280;

    public const int HIT_BRAKES_SOUND1 = 281;
    public const int HIT_BRAKES_SOUND2 = 282;
    public const int BUG_BUMPED_SOUND = 283;           // used by Bus
    public const int BUG_CUCKOO_SOUND = 284;           // used by Bus
    public const int CRATE_BANG_SOUND = 285;           // used by Bus
    public const int INFLATE_BUBBLE1_SOUND = 286;           // used by Bully
    public const int INFLATE_BUBBLE2_SOUND = 287;           // used by Bully
    public const int INFLATE_BUBBLE3_SOUND = 288;           // used by Bully
    public const int BUBBLE_POP_SOUND = 289;           // used by Bully
    public const int BOOST_COLUMN_RISE_SOUND = 290;              // used by Bully
    public const int BOOST_COLUMN_LOWER_SOUND = 291;             // used by Bully
    public const int SODA_DRINK_SOUND = 292;             // used by Bully
    public const int BUBBLE_CHEW_SOUND = 293;             // used by Bully

    public const int PIG_JUMP_SOUND = 294;             // used by Racetrack
    public const int BOTTLE_ROLL1_SOUND = 295;             // used by Racetrack
    public const int BOTTLE_ROLL2_SOUND = 296;             // used by Racetrack
    public const int BOTTLE_SLIDE1_SOUND = 297;             // used by Racetrack
    public const int BOTTLE_SLIDE2_SOUND = 298;             // used by Racetrack
    public const int SHRIMP_SQUISH1_SOUND = 299;             // used by Racetrack
    public const int SHRIMP_SQUISH2_SOUND = 300;             // used by Racetrack
    public const int PIG_SLIP1_SOUND = 301;             // used by Racetrack
    public const int PIG_SLIP2_SOUND = 302;             // used by Racetrack

    public const int WARP_ARRIVE_SOUND = 303;             // Card arrive.

    public const int PINATA_RUN_SOUND = 304;             // used by Carnival
    public const int PINATA_NEIGH_SOUND = 305;            // used by Carnival

    public const int BALLERINA_SOUND = 306;             // used by Carnival

    public const int CAMERA_ZOOM_OUT1_SOUND = 307;    // used by paparazzi
    public const int CAMERA_ZOOM_OUT2_SOUND = 308;    // used by paparazzi
    public const int CAMERA_ZOOM_IN_SOUND = 309;    // used by paparazzi

    public const int BULLY_DRINK_SOUND = 310;    // used by Bully
    public const int BULLY_HICCUP_SOUND = 311;    // used by Bully
    public const int BULLY_PUNCH_SOUND = 312;    // used by Bully
    public const int BEER_FILLING_SOUND = 313;    // used by Bully
    public const int BOWLING_PIN_HIT1_SOUND = 314;    // used by Bully
    public const int BOWLING_PIN_HIT2_SOUND = 315;    // used by Bully
    public const int BOWLING_PIN_HIT3_SOUND = 316;    // used by Bully
    public const int BOWLING_PIN_WOBBLE_SOUND = 317;    // used by Bully

    public const int BIG_BUG_LAUGH1_SOUND = 318;    // used by Bully
    public const int BIG_BUG_LAUGH2_SOUND = 319;    // used by Bully
    public const int BIG_BUG_ANGRY1_SOUND = 320;    // used by Bully
    public const int BIG_BUG_ANGRY2_SOUND = 321;    // used by Bully
    public const int BEER_STEIN_SLIDE_SOUND = 322;    // used by Bully

    public const int BEER_STEIN_CATCH_SOUND = 323;    // used by Bully
    public const int BEER_STEIN_THROW_SOUND = 324;    // used by Bully

    public const int BUG_LAUGH1_SOUND = 325;    // used by Bully
    public const int BUG_LAUGH2_SOUND = 326;    // used by Bully
    public const int BUG_LAUGH3_SOUND = 327;    // used by Bully

    public const int BARF_LICKING_SOUND = 328;    // used by Glutton
    public const int BUG_THROW_SOUND = 329;    // used by Glutton
    public const int WASABI_SPIT_SOUND = 330;    // used by Glutton
    public const int BARF_BALL_SPLASH1_SOUND = 331;    // used by Glutton
    public const int BARF_BALL_SPLASH2_SOUND = 332;    // used by Glutton
    public const int GLUTTON_HURT_SOUND = 333;    // used by Glutton
    public const int GLUTTON_EAT_SOUND = 334;    // used by Glutton
    public const int GLUTTON_SPIT_SOUND = 335;    // used by Glutton
    public const int GLUTTON_BALL_CONVERT_SOUND = 336;    // used by Glutton
    public const int GLUTTON_BALL_CONVERT_BACK_SOUND = 337;    // used by Glutton

    public const int GLUTTON_BARF_PREP_SOUND = 338;    // used by Glutton

    public const int TRASH_THROWAWAY_SOUND = 339;    // used by Glutton

    public const int SPIT_BALL_SOUND4 = 340;
    public const int SPIT_BALL_SOUND5 = 341;

    public const int GOPHER_DIG_OUT_SOUND = 342;
    public const int GOPHER_DIG_DOWN_SOUND = 343;
    public const int GOPHER_LAUGH_SOUND1 = 344;
    public const int GOPHER_LAUGH_SOUND2 = 345;
    public const int GOPHER_LAUGH_SOUND3 = 346;
    public const int GOPHER_LAUGH_SOUND4 = 347;
    public const int GOPHER_LAUGH_SOUND5 = 348;

    public const int BULL_SNORT_SOUND1 = 349;
    public const int BULL_SNORT_SOUND2 = 350;
    public const int BULL_STOMP_SOUND1 = 351;
    public const int BULL_STOMP_SOUND2 = 352;
    public const int BULL_DIZZY_SOUND = 353;

    public const int FENCE_BREAK_SOUND1 = 355;
    public const int FENCE_BREAK_SOUND2 = 356;

    public const int SCRUB_BRUSH_SOUND1 = 360;
    public const int SCRUB_BRUSH_SOUND2 = 361;

    public const int BALLOON_POP_SOUND1 = 365;
    public const int BALLOON_POP_SOUND2 = 366;
    public const int BALLOON_POP_SOUND3 = 367;

    public const int GHOST_SWIPE_SOUND = 368;
    public const int GHOST_THROW_SOUND = 369;
    public const int GHOST_START_SOUND = 370;
    public const int GHOST_END_SOUND = 371;

    public const int BUG_PARTY_SOUND1 = 372;
    public const int BUG_PARTY_SOUND2 = 373;
    public const int BUG_PARTY_SOUND3 = 374;
    public const int BUG_PARTY_SOUND4 = 375;
    public const int BUG_PARTY_SOUND5 = 376;
    public const int BUG_PARTY_SOUND6 = 377;

    public const int LEVEL_WARP_OUT_SOUND = 378;
    public const int LEVEL_WARP_IN_SOUND = 379;

    public const int PIG_BACKUP_SOUND1 = 380;
    public const int PIG_BACKUP_SOUND2 = 381;
    public const int PIG_BACKUP_SOUND3 = 382;

    public const int PIG_UNCORK_SOUND1 = 383;
    public const int PIG_UNCORK_SOUND2 = 384;
    public const int PIG_UNCORK_SOUND3 = 385;
    /// <summary>
    /// READY_SOUND0 sits at 386, well away from READY_SOUND1 and READY_SOUND2 at 220 and 221, so
    /// the three cannot be reached by stepping from one slot.
    /// </summary>
    public const int PIG_BOW_GAG_READY_SOUND0 = 386;

    public const int BEER_HIT_SOUND1 = 387;

    /// <summary>
    /// The talk bips fill 388 to 391 in sequence, so a random pick can add an offset of 0 to 3 to
    /// TALK_BIP_SOUND1.
    /// </summary>
    public const int TALK_BIP_SOUND1 = 388;
    public const int TALK_BIP_SOUND2 = 389;
    public const int TALK_BIP_SOUND3 = 390;
    public const int TALK_BIP_SOUND4 = 391;
    // New award sounds!
    public const int NEW_AWARD_FIRST_SOUND = 392;
    public const int NEW_AWARD_SECOND_SOUND = 393;
    public const int NEW_AWARD_THIRD_SOUND = 394;

    public const int MENU_KNOCK_SOUND1 = 395;
    public const int MENU_KNOCK_SOUND2 = 396;
    public const int MENU_KNOCK_SOUND3 = 397;

    public const int BALL_JUMP_SOUND1 = 400;

    public const int BUG_TEETERING_SOUND1 = 401;
    public const int BUG_TEETERING_FALL_SOUND1 = 402;

    public const int BUG_HELP_ME_SOUND1 = 403;
    public const int BUG_SQUISHED_CRY_SOUND1 = 408;
    public const int BUG_FACE_SQUISHED_SOUND1 = 410;
    public const int BUG_FACE_SQUISHED_SOUND2 = 411;

    public const int BUG_DARTINBUTT_CRY_SOUND1 = 412;
    public const int BUG_DARTINBUTT_CRY_SOUND2 = 413;

    public const int BUG_JUMPING_SOUND1 = 414;
    public const int BUG_JUMPING_SOUND2 = 415;

    public const int BUG_IN_MOUTH_SOUND1 = 416;
    public const int BUG_IN_MOUTH_SOUND2 = 417;
    public const int BUG_IN_MOUTH_SOUND3 = 418;
    public const int BUG_IN_MOUTH_SOUND4 = 419;
    public const int BUG_IN_MOUTH_SOUND5 = 420;

    public const int BUG_SICK_READY_SOUND1 = 421;
    public const int BUG_SICK_READY_SOUND2 = 422;
    public const int BUG_SICK_READY_SOUND3 = 423;
    public const int BUG_SICK_READY_SOUND4 = 424;
    public const int BUG_SICK_READY_SOUND5 = 425;

    public const int BUG_BARFING_BLOB_SOUND1 = 426;
    public const int BUG_BARFING_BLOB_SOUND2 = 427;
    public const int BUG_BARFING_BLOB_SOUND3 = 428;
    public const int BUG_BARFING_BLOB_SOUND4 = 429;
    public const int BUG_BARFING_BLOB_SOUND5 = 430;
    public const int BUG_BARFING_BLOB_SOUND6 = 431;

    public const int BARF_BLOB_SPLASH_SOUND1 = 432;
    public const int BARF_BLOB_SPLASH_SOUND2 = 433;
    public const int BARF_BLOB_SPLASH_SOUND3 = 434;
    public const int BARF_BLOB_SPLASH_SOUND4 = 435;

    public const int TENNIS_BALL_HIT_SOUND1 = 436;
    public const int TENNIS_BALL_HIT_SOUND2 = 437;

    public const int ACCORD_HIGH_NOTE_SOUND = 438;
    public const int ACCORD_LOW_NOTE_SOUND = 439;
    public const int ACCORD_PRE_BARF_SOUND = 440;
    public const int ACCORD_BARFING_SOUND1 = 441;
    public const int ACCORD_BARFING_SOUND2 = 442;

    public const int CENTIPEDE_HIT_WALL_SOUND = 443;
    public const int CENTIPEDE_BITE_SOUND = 444;
    public const int CENTIPEDE_BARF_SOUND = 445;

    public const int PLAYER_ATTACKED_BOSS_SOUND = 446;
    public const int GHOST_IDLE_MOVE = 447;
    public const int GHOST_CRYING = 448;
    public const int GHOST_GETTING_EATEN = 449;
    public const int GHOST_GO_HOME_EATEN = 450;
    public const int GHOST_BARFED_ON = 451;
    public const int GHOST_CLEANING = 452;

    public const int BIG_EXPLODE_SOUND1 = 453;
    public const int BIG_EXPLODE_SOUND2 = 454;

    public const int CENTI_WALK_SOUND1 = 457;
    public const int CENTI_WALK_SOUND2 = 458;

    public const int BOSS_ANGRY_SOUND1 = 459;
    public const int BOSS_ANGRY_SOUND2 = 460;

    /// <summary>
    /// The cheer sounds run contiguously from 470 to 477, which gives eight in a row for
    /// offset-based selection.
    /// </summary>
    public const int BUG_CHEER_SOUND1 = 470;
    public const int BUG_CHEER_SOUND2 = 471;
    public const int BUG_CHEER_SOUND3 = 472;
    public const int BUG_CHEER_SOUND4 = 473;
    public const int BUG_CHEER_SOUND5 = 474;
    public const int BUG_CHEER_SOUND6 = 475;
    public const int BUG_CHEER_SOUND7 = 476;
    public const int BUG_CHEER_SOUND8 = 477;

    public const int OCTO_PATCH_SLIDE_SOUND = 480;
    public const int OCTO_SINK_SPLASH_SOUND = 481;
    public const int OCTO_BLADE_SWISH_SOUND = 482;

    public const int FISH_ANGRY_SOUND = 483;
    public const int FISH_LAUGHING_SOUND = 484;
    public const int FISH_COMES_OUT_SOUND = 485;
    public const int FISH_GOES_IN_SOUND = 486;
    public const int FISH_ATTACH_GUN_SOUND = 487;
    public const int FISH_BLINKS_SOUND = 488;

    public const int CANNON_SHOOT_SOUND = 489;
    public const int DEMONMASK_OPEN_SOUND = 490;
    public const int DEMONMASK_OPEN_SLOW_SOUND = 491;
    public const int DEMONMASK_PRE_SMASH_SOUND = 492;
    public const int DEMONMASK_MOVING_SOUND = 493;

    public const int BUGBLADE_ATTACK_SOUND1 = 494;
    public const int BUGBLADE_ATTACK_SOUND2 = 495;
    public const int BUGBLADE_ATTACK_SOUND3 = 496;
    public const int BUGBLADE_ATTACK_SOUND4 = 497;

    public const int BUGBLADE_BROKEN_SOUND1 = 498;
    public const int BUGBLADE_BROKEN_SOUND2 = 499;
    public const int BUGBLADE_BROKEN_SOUND3 = 500;

    public const int EEL_ZAP_SOUND = 501;
    public const int EEL_JUMP_SOUND = 502;

    public const int COLOR_DOOR_OPEN_SOUND = 503;
    public const int COLOR_DOOR_CLOSE_SOUND = 504;

    public const int FLOOR_FLIP_SOUND = 505;

    public const int BUG_EAT_SOUND1 = 506;
    public const int BUG_EAT_SOUND2 = 507;
    public const int BUG_EAT_SOUND3 = 508;

    public const int BUG_CHOP_FOOD_SOUND1 = 509;
    public const int BUG_CHOP_FOOD_SOUND2 = 510;

    public const int CLAM_SPIT_PLAYER_SOUND = 511;

    public const int TIMED_NODE_BUZZER_SOUND = 512;
    public const int TIMED_LEVEL_START_SOUND = 513;
    public const int SURVIVAL_LEVEL_START_SOUND = 514;
    public const int QUEST_ENDED_SOUND = 515;

    public const int PUZZLE_SNAP_SOUND = 516;
    public const int CAT_CRY_SOUND1 = 517;
    public const int CAT_CRY_SOUND2 = 518;
    public const int CAT_FLYING_SOUND = 519;
    public const int CAT_BUZZING_SOUND = 520;

    public const int CONFETTI_SPIT_SOUND = 521;
    public const int TURN_AROUND_SOUND = 522;

    public const int CHIP_EAT_SOUND1 = 523;
    public const int CHIP_EAT_SOUND2 = 524;
    public const int CHIP_EAT_SOUND3 = 525;

    public const int CHIP_SPIN_SOUND = 526;

    public const int NACHO_BOSS_HURT_SOUND1 = 527;
    public const int NACHO_BOSS_HURT_SOUND2 = 528;
    public const int NACHO_BOSS_HURT_SOUND3 = 529;
    public const int NACHO_BOSS_HURT_SOUND4 = 530;
    public const int NACHO_BOSS_LAUGH_SOUND1 = 531;
    public const int NACHO_BOSS_LAUGH_SOUND2 = 532;
    public const int NACHO_BOSS_LAUGH_SOUND3 = 533;
    public const int NACHO_BOSS_ANGRY_SOUND1 = 534;
    public const int NACHO_BOSS_ANGRY_SOUND2 = 535;

    public const int SALSA_SPLAT_SOUND1 = 536;

    public const int BUBBLE_BIG_POP_SOUND1 = 537;
    public const int BUBBLE_BIG_POP_SOUND2 = 538;

    public const int TIME_WAND_START_SOUND = 539;
    public const int TIME_WAND_TICK_SOUND = 540;
    public const int TIME_WAND_END_SOUND = 541;

    public const int RUBBER_BOUNCE_SOUND = 542;

    public const int PIG_STUCK_STRETCH_OUT1 = 543;
    public const int PIG_STUCK_STRETCH_OUT2 = 544;
    public const int PIG_STUCK_STRETCH_OUT3 = 545;
    public const int PIG_STUCK_STRETCH_OUT4 = 546;
    public const int PIG_STUCK_STRETCH_BACK1 = 547;
    public const int PIG_STUCK_STRETCH_BACK2 = 548;
    public const int PIG_STUCK_STRETCH_BACK3 = 549;
    public const int PIG_STUCK_STRETCH_BACK4 = 550;

    public const int QUEST_MID_SOUND = 551;

    public const int PIE_THROW_SOUND1 = 552;
    public const int PIE_THROW_SOUND2 = 553;

    public const int STRAW_STUCK_START_SOUND = 554;

    public const int MUD_STOP_SOUND1 = 555;
    public const int MUD_STOP_SOUND2 = 556;

    public const int FAN_ON_SOUND = 557;
    public const int FAN_OFF_SOUND = 558;

    public const int FOOD_BREAK_SOUND1 = 559;
    public const int FOOD_BREAK_SOUND2 = 560;
    public const int FOOD_BREAK_SOUND3 = 561;

    public const int BOSS_PIG_SMASH_SOUND1 = 562;
    public const int BOSS_PIG_SMASH_SOUND2 = 563;

    public const int BOSS_PIG_EAT_SOUND1 = 564;
    public const int BOSS_PIG_EAT_SOUND2 = 565;

    public const int BOSS_PIG_LASER_SOUND1 = 566;
    public const int BOSS_PIG_LASER_SOUND2 = 567;

    public const int BOSS_PIG_BARF_SOUND1 = 568;
    public const int BOSS_PIG_BARF_SOUND2 = 569;
    public const int BOSS_PIG_BARF_SOUND3 = 570;

    public const int BOSS_PIG_TALK_SOUND1 = 571;
    public const int BOSS_PIG_TALK_SOUND2 = 572;
    public const int BOSS_PIG_TALK_SOUND3 = 573;
    public const int BOSS_PIG_TALK_SOUND4 = 574;
    public const int BOSS_PIG_TALK_SOUND5 = 575;
    public const int BOSS_PIG_TALK_SOUND6 = 576;
    public const int BOSS_PIG_TALK_SOUND7 = 577;

    public const int BOSS_PIG_PRE_BARF_SOUND1 = 580;
    public const int BOSS_PIG_PRE_BARF_SOUND2 = 581;

    /// <summary>
    /// Slots 586 to 589 follow the first jukebox track without constants here.
    /// </summary>
    public const int JUKEBOX_MUSIC_SOUND1 = 585;
    public const int JUKEBOX_START_SOUND = 590;
    public const int CASH_REGISTER_SOUND = 591;
    public const int CLAM_SPIT_PLAYER_PRE_SOUND = 592;

    public const int ROOSTER_BOSS_START_SOUND = 593;
    public const int ROOSTER_BOSS_HEADSTRETCH_SOUND = 594;
    public const int ROOSTER_BOSS_HEADSTRIKE_SOUND = 595;
    public const int ROOSTER_BOSS_TAILSWISH_SOUND = 596;
    public const int ROOSTER_BOSS_HURT_SOUND = 597;
    public const int ROOSTER_BOSS_ANGRY_SOUND = 598;
    public const int ROOSTER_BOSS_LAYEGGS_SOUND = 599;

    public const int DEAN_DIE = 600;
    public const int DEAN_DIE_LAND = 601;
    public const int DEAN_JUMP = 602;
    public const int DEAN_LAND = 603;

    public const int YETI_ANGRY = 604;
    public const int YETI_HUNGRY = 606;
    public const int YETI_HURT_MOAN = 607;
    public const int YETI_BRAINS_OPEN_START = 608;
    public const int YETI_BRAINS_OPEN = 609;
    public const int YETI_BRAINS_MOVE1 = 610;
    public const int YETI_BRAINS_MOVE2 = 611;
    public const int YETI_BRAINS_MOVE3 = 612;
    public const int DEAN_JUMP_IN_BRAINS = 613;

    public const int LEVEL_POWER_DOWN = 614;
    public const int LEVEL_POWER_FLICKER = 615;
    public const int LEVEL_POWER_UP = 616;
    public const int SPARKS_ZAP_SOUND1 = 617;
    public const int SPARKS_ZAP_SOUND2 = 618;
    public const int TREE_HIT_SOUND1 = 619;
    public const int TREE_HIT_SOUND2 = 620;
    public const int BURNING_SOUND1 = 621;
    public const int BURNING_SOUND2 = 622;
    public const int BURNING_SOUND3 = 623;

    public const int BUG_COUGHING_SOUND1 = 625;
    public const int BUG_COUGHING_SOUND2 = 626;
    public const int FOG_REMOVAL_SOUND = 627;

    /// <summary>
    /// Editor sounds start at 628, above every gameplay group.
    /// </summary>
    public const int EDITOR_GRAB_SOUND = 628;
    public const int EDITOR_INCREASE_SOUND = 629;
    public const int EDITOR_NEXT_OBJECT_SOUND = 630;
    public const int EDITOR_PREVIOUS_OBJECT_SOUND = 631;
    public const int EDITOR_PLACE_OBJECT_SOUND = 631;
    public const int EDITOR_MENU_OPEN_SOUND = 632;
    public const int EDITOR_MENU_CLOSE_SOUND = 633;
    public const int EDITOR_PALETTE_OPEN_SOUND = 634;
    public const int EDITOR_PALETTE_CLOSE_SOUND = 635;
    public const int EDITOR_DECREASE_SOUND = 636;
    public const int EDITOR_SWITCH_ON_SOUND = 637;
    public const int EDITOR_SWITCH_OFF_SOUND = 638;
    #endregion

    /// <summary>
    /// Existence of this object makes MidGameHandleInput active.
    /// </summary>
    private InputUpdater inputUpdater;

    public static bool screenCaptureNeeded;

    #region DEMOS AND PRIZES
    // If this is on we build a one-level GameFlow and stay in that level ignoring the menus.
    public bool releaseDemo;
    //if this is on we disable text entry and autoload the valentine profile, used for GDC Demos
    public bool gdcDemo;
    // If this is on, show daily editor instead of main menu after that loads.
    public bool showDailyEditor;

    // True to allow attract mode or the "demo loop" on the flash game.
    public bool enableAttractMode = true;
    #endregion DEMOS

    //server / login things
    private bool waitingForSignIn;

    // Flag to indicate that the editor finished it's load,
    // since we need to spread it all out in slices of time to prevent freezing.
    private bool editorLoadFinished;

    private float lastLoadStateTime;

    public int previewsLoaded;

    private bool isLoadingStarted;

    private int nextLoadState;

    private float lastInputTime;

    // Determine if we were in a current menu while in PauseBreakOut mode
    private bool wasCurrentMenu;
    private bool isLevelGameplayRunning;
    /// <summary>
    /// Finishing the main-game start is deferred to the next main-loop step. This flag and the
    /// callback below have to be set together.
    /// </summary>
    private bool needsFinishBeginMainGame;
    private bool needsTransition;

    private MidGame.OnFinishBeginningLoad onFinishBeginMainGame;

    private SpriteObjNew screenCapSprite;
    private solnoroSpriteCollectionData screenCapCollection;

    private SpriteObjNew loadingSplashSprite;
    private SpriteObjNew loadingSprite;

    private bool needsFinishStartMenuLevel;
    private bool needsFinishBeginFirstWorld;
    /// <summary>
    /// beginNewLevel() is postponed until the next main-loop step. The callback is kept here until
    /// then.
    /// </summary>
    private MidGame.OnFinishBeginningLoad onFinishBeginFirstWorld;            // We have to delay beginNewLevel() until next main loop processing step...

    private bool isSettingMenu;
}
