/*
 * Builds and runs the level editor's tool menu: a row of tool buttons stored in MidGame's
 * toolButtonTracker, a collapsible tree of placeable object classes grouped under tile-set
 * headers, a tree of per-class object counts against limits, a skin list, info-box buttons for the
 * selected object, and the play controls. LoadContent creates the buttons and ConnectButtons
 * places them; BuildGameclassesArt must run afterwards to fill the class previews. Each MenuUpdate
 * counts down a pending play request, rescans the level through static flags that PlayErrorUpdate
 * reads and then clears, moves the previews and recounts objects per class. Presses carrying a
 * GenericButtonActioner reach callFunction, which dispatches on the actioner's integer index.
 */
using System;
using UnityEngine;
using com.tG.Bout3;

public sealed class EditorToolMenu : EditorMenuBase {
  /// <summary>
  /// Indexes 0 through 24 are tool slots. Each one names the toolButtonTracker entry, the toolNames
  /// label and the GenericButtonActioner index of one tool, so callFunction can go straight from
  /// the pressed index to its tool.
  /// </summary>
  public const int CTRL_NEW_BUTTON = 0;
  public const int CTRL_NEWALT_BUTTON = 1;
  public const int CTRL_NEWFLOOD_BUTTON = 2;
  public const int CTRL_COLOR_G_BUTTON = 3;
  public const int CTRL_COLOR_B_BUTTON = 4;
  public const int CTRL_COLOR_A_BUTTON = 5;
  public const int CTRL_NEWLAYER_BUTTON = 6;
  public const int CTRL_SELECT_BUTTON = 7;
  public const int CTRL_MOVE_BUTTON = 8;
  public const int CTRL_SCALE_BUTTON = 9;
  public const int CTRL_ROTATE_BUTTON = 10;
  public const int CTRL_GRIDSNAP_BUTTON = 11;
  public const int CTRL_GRIDDRAW_BUTTON = 12;
  public const int CTRL_MENUDRAW_BUTTON = 13;
  public const int CTRL_DELETE_BUTTON = 14;
  public const int CTRL_PRODUCTION_SAVE = 15;
  public const int CTRL_HIDE_BUTTON = 16;
  public const int CTRL_DUP_BUTTON = 17;
  public const int CTRL_PARENT_BUTTON = 18;
  public const int CTRL_BACKCOLOR_BUTTON = 19;
  public const int CTRL_CAMERA_BUTTON = 20;
  public const int CTRL_DEBUGLINE_BUTTON = 21;
  public const int CTRL_MP_SETTINGS_BUTTON = 22;
  public const int CTRL_PUBLISH_BUTTON = 23;
  public const int CTRL_OBJTOPLACE_RESET_BUTTON = 24;
  /// <summary>
  /// One past the last tool index. callFunction treats an index below it as a tool when it toggles
  /// buttons, and clears this many tracker slots for an exclusive tool.
  /// </summary>
  public const int CTRL_BUTTON_MAX = 25;
  /// <summary>
  /// Bases for the other button families, which callFunction tells apart by range. Info slot n
  /// sends 500 + n, file entry n sends 570 + n, tile-count row n sends 600 + n and skin entry n
  /// sends 700 + n.
  /// </summary>
  public const int CTRL_INFO_BUTTON = 500;
  public const int CTRL_INFO_BUTTON_FILE = 570;
  public const int CTRL_TILE_INFO = 600;
  public const int CTRL_SKINS = 700;
  /// <summary>
  /// 1000 saves and then plays, 1001 plays without saving, and 1002 belongs to the play-error
  /// label, which takes no mouse input.
  /// </summary>
  public const int CTRL_PLAY_BUTTON = 1000;
  public const int CTRL_PLAY_NO_SAVE_BUTTON = 1001;
  public const int CTRL_PLAY_ERROR = 1002;
  public const int CTRL_BASIC_BUTTON = 1200;
  private const int END_LINE_1 = 7;
  private const int END_LINE_2 = 16;
  private const int END_LINE_3 = 21;
  /// <summary>
  /// Labels indexed by tool index. Entry 22 is only a prefix: UpdateMPSettingsName appends
  /// "Players" or "Pillbugs" to it to name the button.
  /// </summary>
  public static string[] toolNames = new string[] { "New Smart", "New Dumb", "New Flood", "Green", "Blue", "Alpha", "NLayer", "Select", "Move", "Scale", "Rotate", "GridSnap", "GridDraw", "MenuDraw", "Delete", "Production Save", "Hide", "Duplicate", "Parent", "BackColor", "Camera", "Debug Lines", "MP: ", "Publish", "Obj Reset" };
  /// <summary>
  /// Size of infoButton. Slot 0 is the "Info" header and slot 1 is its first child. InfoBoxPopulate
  /// may fill more slots.
  /// </summary>
  private static int INFO_BUTTON_MAX = 32;
  /// <summary>
  /// Number of skin entries. skinsButton gets one extra slot because slot 0 holds the "Change Skin"
  /// header.
  /// </summary>
  private static int SKINS_LIST = 11;
  /// <summary>
  /// Sum of all floor-category class counts, recomputed by tileCountsUpdate. It is static and
  /// public, so code outside this class can read the latest total.
  /// </summary>
  public static int floorCounts = 0;
  /// <summary>
  /// Kept parallel to skinNames and skinFloorsType. Skin entry k, sending 700 + k, uses element k -
  /// 1 of each array. For example 702 uses wall type 16 and floor type 21.
  /// </summary>
  public static int[] skinWallsType = new int[] { 1, 16, 14, 39, 52, 68, 75, 120, 149, 175, 176 };
  public static int[] skinFloorsType = new int[] { 22, 21, 20, 41, 53, 70, 76, 122, 150, 177, 178 };
  public static string[] skinNames = new string[] { "Tiles: Space/Tennis", "Tiles: Tubestation", "Tiles: Cake Palace", "Tiles: Sushi Gardens", "Tiles: Pool Table", "Tiles: Unlock Tubes", "Tiles: Kitchen", "Tiles: Farm/Barn", "Tiles: Raceway", "Tiles: Pearl Mines", "Tiles: Bilge Yard" };
  /// <summary>
  /// Shared cursor that getIsReadyToPlayCounts moves through the object tree. It is left at null
  /// when a scan ends.
  /// </summary>
  private static EditObj sortThroughObj = new EditObj();
  /// <summary>
  /// Flags raised by getIsReadyToPlayCounts while it scans the level. PlayErrorUpdate reads them
  /// and then sets every one back to false, so each frame starts from a clean set.
  /// </summary>
  private static bool playerAdded = false;
  private static bool xAdded = false;
  private static bool gameModeAdded = false;
  private static bool sandwichSpitterAdded = false;
  private static bool sandwichPlateAdded = false;
  private static bool birdSpitterAdded = false;
  private static bool birdNestAdded = false;
  private static bool eightBallSpitterAdded = false;
  private static bool eightBallSpitterSet = false;
  private static bool eightBallHoleAdded = false;
  private static bool breakableAdded = false;
  private static bool dartboardAdded = false;
  private static bool toiletAdded = false;
  private static bool tiePearlAdded = false;
  private static bool pearlGoalAdded = false;
  private static bool scrubableAdded = false;
  private static bool trashBallAdded = false;
  private static bool trashSpitterAdded = false;
  private static bool trashCanAdded = false;
  private static bool fruitAdded = false;
  private static bool spikeYummyConverterAdded = false;
  private static bool spikeYummyAdded = false;
  /// <summary>
  /// Ball totals, set back to zero at the start of each scan rather than by PlayErrorUpdate.
  /// </summary>
  private static int ballsPlacedInEditor = 0;
  private static int barfBallsInEditor = 0;
  /// <summary>
  /// Game mode of the last class-12 object the scan visited. It is never cleared, so it keeps its
  /// previous value when the level has no game-mode object. It starts at 0.
  /// </summary>
  private static int gameModeCurrent = 0;
  /// <summary>
  /// Number of placed objects per gameplay class type, indexed 0 to 209. tileInfoUpdate fills it
  /// and tileCountsUpdate turns it into labels.
  /// </summary>
  private int[] countLists = new int[210];
  /// <summary>
  /// Walk cursors for tileInfoUpdate: the current layer and the current object within it.
  /// </summary>
  private EditObj garbObj;
  private EditObj garbLayer;
  /// <summary>
  /// Category totals built by tileCountsUpdate from countLists, shown in tileInfoList rows 0 to 4.
  /// </summary>
  private int allCounts;
  private int wallCounts;
  private int ceilingCounts;
  private int ballCounts;
  /// <summary>
  /// Preview objects indexed by class type, built by BuildGameclassesArt. An entry stays null when
  /// SetClassType rejects that class.
  /// </summary>
  private EditorObjToPlace[] gameclassObjs = new EditorObjToPlace[210];
  /// <summary>
  /// Object-link mode. While it is active, MenuUpdate finds the object under the cursor in the
  /// linking object's layer and writes its idLevel into linkingButton. touchDown then commits the
  /// text.
  /// </summary>
  public bool objLinkActive;
  public EditorButtonInput linkingButton;
  public EditObj linkedObj;
  /// <summary>
  /// Publish menu, built in LoadContent before tool 23, whose GoToMenuActioner points at it.
  /// </summary>
  private MenuPublishLevelPre menuTryPublish;
  /// <summary>
  /// The info slot that holds a file list. callFunction remembers it when that slot is pressed
  /// while toggled on; file entries 571 to 599 later read its loadButtons.
  /// </summary>
  public EditorButtonLoadInfo infoFileList;
  public EditorToolSelect selectTool;
  private EditorToolNew newTool;
  private EditorButtonBase cameraButton;
  private const int SKINS_LIST_OFFSET = 11;
  /// <summary>
  /// Function index of the "Object Types" root. Tile-set headers 1 to 11 send 27 to 37, and class
  /// button c sends c + 37, so class c always sits at gameclassButton[c + 11].
  /// </summary>
  private const int CTRL_GC_BUTTON = 26;
  private EditorButtonBase trashButton;
  private EditorButtonSimple basicButton;
  /// <summary>
  /// tileInfoList row of class c is c + 4, after the root row and four category rows. For example
  /// class 10 is row 14.
  /// </summary>
  public const int TYPE_OFFSET = 4;
  /// <summary>
  /// 210 class rows' worth of slots plus the four category rows. tileInfoList and setBlock both use
  /// this length.
  /// </summary>
  private const int TILE_INFO_MAX = 214;
  private EditorButtonBase playButton;
  private EditorButtonBase playNoSaveButton;
  private EditorButtonBase playErrorButton;
  private EditorToolBase publishButton;
  /// <summary>
  /// Value that arms the play countdown. UpdatePlayRequired lowers playRequiredState once per
  /// MenuUpdate and launches the level when it reaches zero.
  /// </summary>
  private const int PLAY_REQUIRED_STATE_START = 4;
  private int playRequiredState;
  private static BallSpawner ballSpawnerCounter;
  private static BallSpitter ballSpitterCounter;
  private static MobPinataObj pinataCounter;
  private static WallBallTree ballTreeCounter;
  private static WallBreakableBlock wallBreakableCounter;
  private static GameModeEditor gameModeCounter;
  private static EightBallSpitter eightBallSpitterCounter;
  /// <summary>
  /// Written by PlayErrorUpdate every frame. callFunction honours play indexes 1000 and 1001 only
  /// while it is true.
  /// </summary>
  private bool allowGameplay;
  /// <summary>
  /// Set by the constructor, so it refers to the most recently constructed menu.
  /// </summary>
  public static EditorToolMenu staticThis;
  /// <summary>
  /// Reused actioner. MenuUpdate sets its index to 1000 before passing it to callFunction, so the 0
  /// given here is never the index sent.
  /// </summary>
  private GenericButtonActioner scrapActioner = new GenericButtonActioner(0);
  /// <summary>
  /// Suffixes for the multiplayer tool: [0] while it is toggled on, [1] while it is off.
  /// </summary>
  private string[] MPSettingsNames = new string[2] { "Players", "Pillbugs" };
  /// <summary>
  /// Slot 0 is the "Object Types" root, slots 1 to 11 are tile-set headers named from skinNames,
  /// and slots 12 to 220 hold classes 1 to 209 at class + 11.
  /// </summary>
  public EditorButtonBase[] gameclassButton = new EditorButtonBase[221];
  /// <summary>
  /// One preview per tile-set header; tilepos[k - 1] belongs to gameclassButton[k].
  /// </summary>
  private EditorObjToPlace[] tilepos = new EditorObjToPlace[11];
  /// <summary>
  /// InfoBoxNewObj may replace this array with the one InfoBoxPopulate returns.
  /// </summary>
  public EditorButtonBase[] infoButton = new EditorButtonBase[EditorToolMenu.INFO_BUTTON_MAX];
  private EditorButtonBase[] skinsButton = new EditorButtonBase[SKINS_LIST + 1];
  /// <summary>
  /// Row 0 is the "Obj Limits" root, rows 1 to 4 are the wall, floor, ceiling and ball totals, and
  /// row c + 4 shows class c.
  /// </summary>
  public EditorButtonBase[] tileInfoList = new EditorButtonBase[214];
  /// <summary>
  /// Parallel to tileInfoList. A row's entry is true once its count has reached its limit.
  /// </summary>
  public bool[] setBlock = new bool[214];

  /// <summary>
  /// The flags make the running game keep updating and drawing behind the editor menu, without a
  /// background sprite.
  /// </summary>
  public EditorToolMenu()
  {
    this.updateGame = true;
    this.drawRunningGame = true;
    this.drawBackgroundSprite = false;
    staticThis = this;
  }

  /// <summary>
  /// Creates every button in a fixed order. The publish menu must exist before tool 23 points at
  /// it, every tree must be linked before ConnectButtons adds and places them, and tilepos is
  /// filled last for BuildGameclassesArt.
  /// </summary>
  public override void LoadContent()
  {
    base.LoadContent();
    // Buttons are aligned with setting 5 and spaced vertically by PigMenu.buttonSpacing, with no
    // draw offset.
    this.buttonManager = new ButtonPositionManager(this);
    this.buttonManager.setSpacing(0f, PigMenu.buttonSpacing);
    this.buttonManager.DrawOffset().set(0f, 0f);
    this.buttonManager.setAlignment(5);
    // Built and loaded here because tool 23's GoToMenuActioner needs the instance.
    this.menuTryPublish = new MenuPublishLevelPre();
    this.menuTryPublish.setParentMenu(this);
    this.menuTryPublish.LoadContent();
    this.setButtonManager(this.buttonManager);
    // Runs before ConnectButtons, so the two info buttons are put at the start of the button list
    // ahead of everything ConnectButtons adds.
    this.InfoBoxDefault();
    // Each tool button gets GenericButtonActioner(i) with the same i as its tracker slot and its
    // toolNames entry. Tool 0 starts toggled on, so placing objects is the initial tool.
    MidGame.staticMidGame.toolButtonTracker[0].toolButton = new EditorButtonBase(PigGameBase.mainSpriteImage, this, toolNames[0], new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(0), 0, KeyCode.A, 0);
    MidGame.staticMidGame.toolButtonTracker[0].toolButton.toggleAvailable = true;
    MidGame.staticMidGame.toolButtonTracker[0].toolButton.setHotKey("a");
    MidGame.staticMidGame.toolButtonTracker[0].toolButton.helpMessage = "Hold Left Mouse Button to place objects. Delete with Right Mouse Button.";
    MidGame.staticMidGame.toolButtonTracker[0].toolButton.helpMessageAlt = "Hold Shift to lock in a direction for easy line placement of objects.";
    // Only tool 0 starts selected among the exclusive placing tools; the other defaults turned on
    // here are non-exclusive switches.
    MidGame.staticMidGame.toolButtonTracker[0].toolButton.isToggledOn = true;
    MidGame.staticMidGame.toolButtonTracker[1].toolButton = new EditorButtonBase(PigGameBase.mainSpriteImage, this, toolNames[1], new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(1), 0, KeyCode.S, 1);
    MidGame.staticMidGame.toolButtonTracker[1].toolButton.toggleAvailable = true;
    MidGame.staticMidGame.toolButtonTracker[1].toolButton.setHotKey("s");
    MidGame.staticMidGame.toolButtonTracker[1].toolButton.helpMessage = "Custom-place each tile with Left Mouse button. Delete with Right Mouse Button.";
    MidGame.staticMidGame.toolButtonTracker[1].toolButton.helpMessageAlt = "Hold Shift to lock in a direction for easy line placement of objects.";
    MidGame.staticMidGame.toolButtonTracker[2].toolButton = new EditorButtonBase(PigGameBase.mainSpriteImage, this, toolNames[2], new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(2), 0, KeyCode.D, 2);
    MidGame.staticMidGame.toolButtonTracker[2].toolButton.toggleAvailable = true;
    MidGame.staticMidGame.toolButtonTracker[2].toolButton.setHotKey("d");
    MidGame.staticMidGame.toolButtonTracker[2].toolButton.helpMessage = "Custom-place each tile with Left Mouse button. Delete with Right Mouse Button.";
    MidGame.staticMidGame.toolButtonTracker[3].toolButton = new EditorButtonBase(PigGameBase.mainSpriteImage, this, toolNames[3], new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(3), 0, KeyCode.F, 3);
    MidGame.staticMidGame.toolButtonTracker[3].toolButton.toggleAvailable = true;
    MidGame.staticMidGame.toolButtonTracker[3].toolButton.setHotKey("f");
    MidGame.staticMidGame.toolButtonTracker[3].toolButton.helpMessage = "Hold Left Mouse Button to change Green in objects.";
    MidGame.staticMidGame.toolButtonTracker[4].toolButton = new EditorButtonBase(PigGameBase.mainSpriteImage, this, toolNames[4], new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(4), 0, KeyCode.G, 4);
    MidGame.staticMidGame.toolButtonTracker[4].toolButton.toggleAvailable = true;
    MidGame.staticMidGame.toolButtonTracker[4].toolButton.setHotKey("g");
    MidGame.staticMidGame.toolButtonTracker[4].toolButton.helpMessage = "Hold Left Mouse Button to change Blue in objects.";
    MidGame.staticMidGame.toolButtonTracker[5].toolButton = new EditorButtonBase(PigGameBase.mainSpriteImage, this, toolNames[5], new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(5), 0, KeyCode.H, 5);
    MidGame.staticMidGame.toolButtonTracker[5].toolButton.toggleAvailable = true;
    MidGame.staticMidGame.toolButtonTracker[5].toolButton.setHotKey("h");
    MidGame.staticMidGame.toolButtonTracker[5].toolButton.helpMessage = "Hold Left Mouse Button to change Alpha in objects.";
    // Has no hotkey. Setting exclusiveToggle to false keeps callFunction from switching the other
    // tools off when it is pressed.
    MidGame.staticMidGame.toolButtonTracker[6].toolButton = new EditorButtonBase(PigGameBase.mainSpriteImage, this, toolNames[6], new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(6), 0, KeyCode.None, 6);
    MidGame.staticMidGame.toolButtonTracker[6].toolButton.helpMessage = "Click to add a new Layer";
    MidGame.staticMidGame.toolButtonTracker[6].toolButton.exclusiveToggle = false;
    MidGame.staticMidGame.toolButtonTracker[7].toolButton = new EditorButtonBase(PigGameBase.mainSpriteImage, this, toolNames[7], new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(7), 0, KeyCode.Q, 7);
    MidGame.staticMidGame.toolButtonTracker[7].toolButton.toggleAvailable = true;
    MidGame.staticMidGame.toolButtonTracker[7].toolButton.setHotKey("q");
    MidGame.staticMidGame.toolButtonTracker[7].toolButton.helpMessage = "Click left mouse button to select objects.  Hold shift to select multiple.";
    // The tracker element itself is cast, not its button. MenuDraw and the middle-mouse touch
    // handlers forward to this select tool.
    this.selectTool = (EditorToolSelect) MidGame.staticMidGame.toolButtonTracker[7];
    MidGame.staticMidGame.toolButtonTracker[8].toolButton = new EditorButtonBase(PigGameBase.mainSpriteImage, this, toolNames[8], new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(8), 0, KeyCode.W, 8);
    MidGame.staticMidGame.toolButtonTracker[8].toolButton.toggleAvailable = true;
    MidGame.staticMidGame.toolButtonTracker[8].toolButton.setHotKey("w");
    MidGame.staticMidGame.toolButtonTracker[8].toolButton.helpMessage = "Hold Left Mouse Button to move objects on the x-axis, Right Mouse Button for the y-axis.";
    MidGame.staticMidGame.toolButtonTracker[9].toolButton = new EditorButtonBase(PigGameBase.mainSpriteImage, this, toolNames[9], new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(9), 0, KeyCode.E, 9);
    MidGame.staticMidGame.toolButtonTracker[9].toolButton.toggleAvailable = true;
    MidGame.staticMidGame.toolButtonTracker[9].toolButton.setHotKey("e");
    MidGame.staticMidGame.toolButtonTracker[9].toolButton.helpMessage = "Hold Left Mouse Button to scale objects on the x-axis, Right Mouse Button for the y-axis.";
    MidGame.staticMidGame.toolButtonTracker[10].toolButton = new EditorButtonBase(PigGameBase.mainSpriteImage, this, toolNames[10], new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(10), 0, KeyCode.R, 10);
    MidGame.staticMidGame.toolButtonTracker[10].toolButton.toggleAvailable = true;
    MidGame.staticMidGame.toolButtonTracker[10].toolButton.setHotKey("r");
    MidGame.staticMidGame.toolButtonTracker[10].toolButton.helpMessage = "Hold Left Mouse Button to rotate objects.";
    MidGame.staticMidGame.toolButtonTracker[11].toolButton = new EditorButtonBase(PigGameBase.mainSpriteImage, this, toolNames[11], new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(11), 0, KeyCode.T, 11);
    MidGame.staticMidGame.toolButtonTracker[11].toolButton.toggleAvailable = true;
    MidGame.staticMidGame.toolButtonTracker[11].toolButton.setHotKey("t");
    MidGame.staticMidGame.toolButtonTracker[11].toolButton.helpMessage = "Controls whether or not objects snap to their Layer's grid.";
    // Grid snap starts on. After every press callFunction sets this button from
    // MidGame.snapToGrid, so the global flag decides what it shows.
    MidGame.staticMidGame.toolButtonTracker[11].toolButton.isToggledOn = true;
    MidGame.staticMidGame.toolButtonTracker[11].toolButton.exclusiveToggle = false;
    MidGame.staticMidGame.toolButtonTracker[12].toolButton = new EditorButtonBase(PigGameBase.mainSpriteImage, this, toolNames[12], new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(12), 0, KeyCode.Y, 12);
    MidGame.staticMidGame.toolButtonTracker[12].toolButton.toggleAvailable = true;
    MidGame.staticMidGame.toolButtonTracker[12].toolButton.setHotKey("y");
    MidGame.staticMidGame.toolButtonTracker[12].toolButton.helpMessage = "Controls whether or not the grid is drawn for the selected Layer.";
    MidGame.staticMidGame.toolButtonTracker[12].toolButton.isToggledOn = true;
    MidGame.staticMidGame.toolButtonTracker[12].toolButton.exclusiveToggle = false;
    MidGame.staticMidGame.toolButtonTracker[13].toolButton = new EditorButtonBase(PigGameBase.mainSpriteImage, this, toolNames[13], new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(13), 0, KeyCode.U, 13);
    MidGame.staticMidGame.toolButtonTracker[13].toolButton.toggleAvailable = true;
    MidGame.staticMidGame.toolButtonTracker[13].toolButton.setHotKey("u");
    MidGame.staticMidGame.toolButtonTracker[13].toolButton.helpMessage = "Controls whether or not the menus are always drawn.";
    MidGame.staticMidGame.toolButtonTracker[13].toolButton.isToggledOn = true;
    MidGame.staticMidGame.toolButtonTracker[13].toolButton.exclusiveToggle = false;
    // Delete uses the Delete key as both its main key and its alternate key.
    MidGame.staticMidGame.toolButtonTracker[14].toolButton = new EditorButtonBase(PigGameBase.mainSpriteImage, this, toolNames[14], new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(14), 0, KeyCode.Delete, 14);
    MidGame.staticMidGame.toolButtonTracker[14].toolButton.activeKeyAlt = KeyCode.Delete;
    MidGame.staticMidGame.toolButtonTracker[14].toolButton.setHotKey("del");
    MidGame.staticMidGame.toolButtonTracker[14].toolButton.helpMessage = "Click to delete all selected objects.";
    MidGame.staticMidGame.toolButtonTracker[14].toolButton.exclusiveToggle = false;
    MidGame.staticMidGame.toolButtonTracker[16].toolButton = new EditorButtonBase(PigGameBase.mainSpriteImage, this, toolNames[16], new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(16), 0, KeyCode.Z, 16);
    MidGame.staticMidGame.toolButtonTracker[16].toolButton.setHotKey("z");
    MidGame.staticMidGame.toolButtonTracker[16].toolButton.helpMessage = "Click to hide all selected Objects.  Hold shift to hide selected Layer.";
    MidGame.staticMidGame.toolButtonTracker[16].toolButton.exclusiveToggle = false;
    MidGame.staticMidGame.toolButtonTracker[17].toolButton = new EditorButtonBase(PigGameBase.mainSpriteImage, this, toolNames[17], new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(17), 0, KeyCode.X, 17);
    MidGame.staticMidGame.toolButtonTracker[17].toolButton.setHotKey("x");
    MidGame.staticMidGame.toolButtonTracker[17].toolButton.helpMessage = "Click to duplicate selected Objects.";
    MidGame.staticMidGame.toolButtonTracker[17].toolButton.exclusiveToggle = false;
    MidGame.staticMidGame.toolButtonTracker[18].toolButton = new EditorButtonBase(PigGameBase.mainSpriteImage, this, toolNames[18], new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(18), 0, KeyCode.C, 18);
    MidGame.staticMidGame.toolButtonTracker[18].toolButton.toggleAvailable = true;
    MidGame.staticMidGame.toolButtonTracker[18].toolButton.setHotKey("c");
    MidGame.staticMidGame.toolButtonTracker[18].toolButton.helpMessage = "Select Object, click 'Parent', Select new Layer parent";
    MidGame.staticMidGame.toolButtonTracker[18].toolButton.exclusiveToggle = false;
    MidGame.staticMidGame.toolButtonTracker[19].toolButton = new EditorButtonBase(PigGameBase.mainSpriteImage, this, toolNames[19], new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(19), 0, KeyCode.V, 19);
    MidGame.staticMidGame.toolButtonTracker[19].toolButton.toggleAvailable = true;
    MidGame.staticMidGame.toolButtonTracker[19].toolButton.setHotKey("v");
    MidGame.staticMidGame.toolButtonTracker[19].toolButton.helpMessage = "Change back color in editor, for easier visibility.";
    MidGame.staticMidGame.toolButtonTracker[19].toolButton.exclusiveToggle = false;
    // Held in a local so its flags can be set directly. ConnectButtons leaves slot 20 out of the
    // menu but still positions it, and tool 24 is placed 75 units to its right.
    EditorButtonBase cameraToolButton = new EditorButtonBase(PigGameBase.mainSpriteImage, this, toolNames[20], new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(20), 0, KeyCode.LeftControl, 20);
    MidGame.staticMidGame.toolButtonTracker[20].toolButton = cameraToolButton;
    cameraToolButton.toggleAvailable = true;
    cameraToolButton.exclusiveToggle = false;
    cameraToolButton.drawsNameOnCursor = false;
    MidGame.staticMidGame.toolButtonTracker[20].toolButton.helpMessage = "Hold CTRL + Left Mouse to move the camera. CTRL + Right Mouse to zoom.";
    MidGame.staticMidGame.toolButtonTracker[20].toolButton.exclusiveToggle = false;
    MidGame.staticMidGame.toolButtonTracker[21].toolButton = new EditorButtonBase(PigGameBase.mainSpriteImage, this, toolNames[21], new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(21), 0, KeyCode.O, 21);
    MidGame.staticMidGame.toolButtonTracker[21].toolButton.toggleAvailable = true;
    MidGame.staticMidGame.toolButtonTracker[21].toolButton.setHotKey("o");
    MidGame.staticMidGame.toolButtonTracker[21].toolButton.helpMessage = "Controls whether or not the debug lines are drawn.";
    // The debug-line toggle and LevelObj's collision-line flag both start from MidGame's current
    // debugDrawActive, so they agree from the start.
    MidGame.staticMidGame.toolButtonTracker[21].toolButton.isToggledOn = MidGame.staticMidGame.debugDrawActive;
    LevelObj.debugDrawCollLines = MidGame.staticMidGame.debugDrawActive;
    MidGame.staticMidGame.toolButtonTracker[21].toolButton.exclusiveToggle = false;
    // Tool 15 is created after tool 21, but its tracker slot and actioner index are still 15. It
    // starts on, and callFunction keeps it matched to MidGame.productionSave.
    MidGame.staticMidGame.toolButtonTracker[15].toolButton = new EditorButtonBase(PigGameBase.mainSpriteImage, this, toolNames[15], new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(15), 0, KeyCode.I, 15);
    MidGame.staticMidGame.toolButtonTracker[15].toolButton.toggleAvailable = true;
    MidGame.staticMidGame.toolButtonTracker[15].toolButton.setHotKey("i");
    MidGame.staticMidGame.toolButtonTracker[15].toolButton.helpMessage = "Controls whether or not files are saved as read only or freely editable.  Used for Main Game levels.";
    MidGame.staticMidGame.toolButtonTracker[15].toolButton.isToggledOn = true;
    MidGame.staticMidGame.toolButtonTracker[15].toolButton.exclusiveToggle = false;
    MidGame.staticMidGame.toolButtonTracker[15].toolButton.drawsNameOnCursor = false;
    // Starts on. resetMenu calls UpdateMPSettingsName, which copies this state into
    // MidGame.editorTestMultiPlayers and adds the Players or Pillbugs suffix.
    MidGame.staticMidGame.toolButtonTracker[22].toolButton = new EditorButtonBase(PigGameBase.mainSpriteImage, this, toolNames[22], new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(22), 0, KeyCode.LeftBracket, 22);
    MidGame.staticMidGame.toolButtonTracker[22].toolButton.toggleAvailable = true;
    MidGame.staticMidGame.toolButtonTracker[22].toolButton.setHotKey("[");
    MidGame.staticMidGame.toolButtonTracker[22].toolButton.helpMessage = "Toggle to test Pillbugs for Solo mode, or other Players Party mode.";
    MidGame.staticMidGame.toolButtonTracker[22].toolButton.isToggledOn = true;
    MidGame.staticMidGame.toolButtonTracker[22].toolButton.exclusiveToggle = false;
    MidGame.staticMidGame.toolButtonTracker[22].toolButton.drawsNameOnCursor = false;
    // Not in the tracker. Its index 1200 makes callFunction call ToggleLevelEditorMode.
    // ConnectButtons pins it 90 units from the right edge.
    this.basicButton = new EditorButtonSimple(PigGameBase.mainSpriteImage, this, "Basic", new FontDrawer(MidGame.talkFont), (ButtonActioner) new GenericButtonActioner(1200), 0, KeyCode.None);
    this.basicButton.buttonGraphic = new SpriteObj(PigGameButton.defaultBackTexture, "editor eraser button");
    this.basicButton.buttonGraphic.origin.set(0.5f, 0.5f);
    this.basicButton.buttonGraphic.Scale(1.2f, 1.2f);
    this.basicButton.SetTextOffset(0.0f, 50f);
    this.basicButton.SetGraphicsOffset(0.0f, -20f);
    this.basicButton.SetForceSize(80f, 80f);
    // Uses a GoToMenuActioner aimed at menuTryPublish instead of a GenericButtonActioner.
    // PlayErrorUpdate greys it out while the level cannot be played.
    MidGame.staticMidGame.toolButtonTracker[23].toolButton = new EditorButtonBase(PigGameBase.mainSpriteImage, this, toolNames[23], new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GoToMenuActioner(this.menuTryPublish), 0, KeyCode.LeftBracket, 23);
    MidGame.staticMidGame.toolButtonTracker[23].toolButton.toggleAvailable = true;
    MidGame.staticMidGame.toolButtonTracker[23].toolButton.helpMessage = "Publish your game for others to play. Must clear level first.";
    MidGame.staticMidGame.toolButtonTracker[23].toolButton.isToggledOn = false;
    MidGame.staticMidGame.toolButtonTracker[23].toolButton.exclusiveToggle = false;
    MidGame.staticMidGame.toolButtonTracker[23].toolButton.drawsNameOnCursor = false;
    // Kept so PlayErrorUpdate can grey out the publish button without going through the tracker.
    this.publishButton = MidGame.staticMidGame.toolButtonTracker[23];
    MidGame.staticMidGame.toolButtonTracker[24].toolButton = new EditorButtonBase(PigGameBase.mainSpriteImage, this, toolNames[24], new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(24), 0, KeyCode.None, 24);
    MidGame.staticMidGame.toolButtonTracker[24].toolButton.helpMessage = "Click to reset currently placing object.";
    MidGame.staticMidGame.toolButtonTracker[24].toolButton.exclusiveToggle = false;
    // Root of the class tree. It takes focus, opens with the End key, and sends 26, which
    // callFunction uses to flip it.
    this.gameclassButton[0] = new EditorButtonBase(PigGameBase.mainSpriteImage, this, "Object Types", new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(26), 0, KeyCode.End);
    this.gameclassButton[0].toggleAvailable = true;
    this.gameclassButton[0].isNewButton = true;
    this.gameclassButton[0].stealsFocus = true;
    this.gameclassButton[0].clickExpanderParentExpands = true;
    this.gameclassButton[0].exclusiveToggle = false;
    this.gameclassButton[0].setHotKey("End");
    // Eleven tile-set headers, one per skinNames entry, sending 27 to 37. They start unlinked; the
    // loop that follows the class buttons chains them.
    for (int index = 0; index < 11; ++index)
    {
      this.gameclassButton[index + 1] = new EditorButtonBase(PigGameBase.mainSpriteImage, this, skinNames[index], new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(index + 26 + 1));
      this.gameclassButton[index + 1].toggleAvailable = true;
      this.gameclassButton[index + 1].isNewButton = true;
      this.gameclassButton[index + 1].exclusiveToggle = false;
      this.gameclassButton[index + 1].clickExpanderParentExpands = true;
    }
    // Creates one button per class 1 to 209 at class + 11, each sending class + 37. For example
    // class 1 is slot 12 and sends 38.
    for (int index = 1; index < 210; ++index)
    {
      this.gameclassButton[index + 11] = new EditorButtonBase(PigGameBase.mainSpriteImage, this, EditObj.GetGCNames(index), new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(index + 26 + 11));
      this.gameclassButton[index + 11].toggleAvailable = true;
      this.gameclassButton[index + 11].isNewButton = true;
      // The button for class 12 is created but inactive. getIsReadyToPlayCounts reads class-12
      // objects as the level's game-mode object.
      if (index == 12)
        this.gameclassButton[index + 11].active = false;
    }
    // Header 1 becomes the root's first child. The loop below hangs headers 2 to 11 after it as
    // siblings.
    this.gameclassButton[0].childInLine = this.gameclassButton[1];
    this.gameclassButton[1].parentInLine = this.gameclassButton[0];
    // lastInGroup[g] holds the last button appended under group header g, or -1 if none has been yet.
    // This lets each class join the end of its group's chain. It has 12 slots, so
    // GetWorldTypeByClass must return 0..11.
    int[] lastInGroup = new int[12];
    for (int index = 0; index < 12; ++index)
      lastInGroup[index] = -1;
    // Headers 2..11 are chained as siblings under the root. Classes after them are appended under
    // the header given by their world type. A class with world type 0 joins the root chain after
    // the last header, because lastInGroup[0] already holds 11 by then.
    for (int buttonIndex = 2; buttonIndex < 221; ++buttonIndex)
    {
      if (buttonIndex > 11)
      {
        // Example: slot 20 holds class 9. If GetWorldTypeByClass(9) returns 3 and no class has
        // joined header 3 yet, header 3's childInLine becomes slot 20. Otherwise slot 20 is
        // chained after whatever lastInGroup[3] holds.
        int worldTypeByClass = EditObj.GetWorldTypeByClass(buttonIndex - 11);
        if (lastInGroup[worldTypeByClass] == -1)
        {
          this.gameclassButton[worldTypeByClass].childInLine = this.gameclassButton[buttonIndex];
        }
        else
        {
          this.gameclassButton[buttonIndex].prevInLine = this.gameclassButton[lastInGroup[worldTypeByClass]];
          this.gameclassButton[lastInGroup[worldTypeByClass]].nextInLine = this.gameclassButton[buttonIndex];
        }
        this.gameclassButton[buttonIndex].parentInLine = this.gameclassButton[worldTypeByClass];
        lastInGroup[worldTypeByClass] = buttonIndex;
      }
      else
      {
        // Header chain. Each header follows the previous one under the root, and lastInGroup[0] is
        // kept at the newest header.
        this.gameclassButton[buttonIndex].prevInLine = this.gameclassButton[buttonIndex - 1];
        this.gameclassButton[buttonIndex - 1].nextInLine = this.gameclassButton[buttonIndex];
        this.gameclassButton[buttonIndex].parentInLine = this.gameclassButton[0];
        lastInGroup[0] = buttonIndex;
      }
    }
    // Root of the count tree. activeKeyStr stores each row's bare label so tileCountsUpdate can
    // rebuild "label + count/limit" every time without the old numbers piling up.
    this.tileInfoList[0] = new EditorButtonBase(PigGameBase.mainSpriteImage, this, "Obj Limits: ", new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(600), 0, KeyCode.None);
    this.tileInfoList[0].toggleAvailable = true;
    this.tileInfoList[0].isNewButton = true;
    this.tileInfoList[0].clickExpanderParentExpands = true;
    this.tileInfoList[0].activeKeyStr = this.tileInfoList[0].getName();
    // Category rows send 601 to 604. Any index above 600 closes the count tree in callFunction.
    this.tileInfoList[1] = new EditorButtonBase(PigGameBase.mainSpriteImage, this, "Walls: ", new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(601));
    this.tileInfoList[2] = new EditorButtonBase(PigGameBase.mainSpriteImage, this, "Floors: ", new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(602));
    this.tileInfoList[3] = new EditorButtonBase(PigGameBase.mainSpriteImage, this, "Ceilings: ", new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(603));
    this.tileInfoList[4] = new EditorButtonBase(PigGameBase.mainSpriteImage, this, "Balls: ", new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(604));
    // Starts at 1 so the four category rows also get isNewButton and their bare label. Only rows
    // above 4 are created here, from class index - 4: row 5 is class 1 and sends 605.
    for (int index = 1; index < 214; ++index)
    {
      if (index > 4)
        this.tileInfoList[index] = new EditorButtonBase(PigGameBase.mainSpriteImage, this, EditObj.GetGCNames(index - 4) + ": ", new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(index + 600));
      this.tileInfoList[index].isNewButton = true;
      this.tileInfoList[index].activeKeyStr = this.tileInfoList[index].getName();
    }
    // One flat chain under the root. ConnectButtons later sets parentInLine of every row after 0
    // to the root.
    this.tileInfoList[0].childInLine = this.tileInfoList[1];
    this.tileInfoList[1].parentInLine = this.tileInfoList[0];
    for (int index = 2; index < 214; ++index)
    {
      this.tileInfoList[index].prevInLine = this.tileInfoList[index - 1];
      this.tileInfoList[index - 1].nextInLine = this.tileInfoList[index];
    }
    // Skin header, sending 700. Entries 1 and up send 700 + entry and are handled by the skin
    // branch of callFunction.
    this.skinsButton[0] = new EditorButtonBase(PigGameBase.mainSpriteImage, this, "Change Skin", new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(700), 0, KeyCode.None, 700);
    this.skinsButton[0].toggleAvailable = true;
    this.skinsButton[0].exclusiveToggle = false;
    this.skinsButton[0].isNewButton = true;
    this.skinsButton[0].clickExpanderParentExpands = true;
    this.skinsButton[0].stealsFocus = true;
    // Runs entry 1 to 10 with names skinNames[0] to skinNames[9]. A blank name leaves its slot
    // null.
    for (int index = 1; index < SKINS_LIST; ++index)
    {
      if (skinNames[index - 1] != string.Empty)
      {
        this.skinsButton[index] = new EditorButtonBase(PigGameBase.mainSpriteImage, this, skinNames[index - 1], new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(700 + index), 0, KeyCode.None, 700 + index);
        this.skinsButton[index].isNewButton = true;
      }
    }
    this.skinsButton[0].childInLine = this.skinsButton[1];
    this.skinsButton[1].parentInLine = this.skinsButton[0];
    // Links only neighbouring non-null slots. A null slot ends the chain there, and any later
    // entries get no parentInLine.
    for (int index = 2; index < this.skinsButton.Length; ++index)
    {
      if (this.skinsButton[index] != null && this.skinsButton[index - 1] != null)
      {
        this.skinsButton[index].prevInLine = this.skinsButton[index - 1];
        this.skinsButton[index].parentInLine = this.skinsButton[0];
        this.skinsButton[index - 1].nextInLine = this.skinsButton[index];
      }
    }
    // P plays after a save and L plays without one. The error label between them cannot be clicked
    // and only shows why play is blocked.
    this.playButton = new EditorButtonBase(PigGameBase.mainSpriteImage, this, "Button_Play", new FontDrawer(PigGameBase.spriteFont), (ButtonActioner) new GenericButtonActioner(1000), 0, KeyCode.P);
    this.playButton.setHotKey("p");
    this.playErrorButton = new EditorButtonBase(PigGameBase.mainSpriteImage, this, "Level can be played", new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(1002), 0, KeyCode.None);
    this.playErrorButton.acceptsMouseInput = false;
    this.playNoSaveButton = new EditorButtonBase(PigGameBase.mainSpriteImage, this, "PLAY no Save", new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(1001), 0, KeyCode.L);
    this.playNoSaveButton.setHotKey("l");
    // Every button array must be filled before this call, because it adds all of them to the menu
    // and reads their offsets.
    this.ConnectButtons();
    // Created last because only BuildGameclassesArt, which must run after LoadContent, fills their
    // gameplay objects.
    for (int index = 0; index < 11; ++index)
      this.tilepos[index] = new EditorObjToPlace();
  }

  /// <summary>
  /// Reuses one EditObj. After each SetClassType that succeeds, it takes whatever gameplayRefObj
  /// that call left on it. The preview object gets editOwner set and, if it has an animation, is
  /// switched to UI drawing.
  /// </summary>
  public void BuildGameclassesArt()
  {
    EditObj editObj = new EditObj();
    // Classes for which SetClassType returns false keep a null entry. DrawGameplayObjects and
    // MenuUpdate test gameplayRefObj before using a preview.
    for (int index = 0; index < 210; ++index)
    {
      if (editObj.SetClassType(index))
      {
        this.gameclassObjs[index] = new EditorObjToPlace();
        this.gameclassObjs[index].gcTrue = true;
        this.gameclassObjs[index].gameplayRefObj = editObj.gameplayRefObj;
        this.gameclassObjs[index].gameplayRefObj.editOwner = this.gameclassObjs[index];
        if (this.gameclassObjs[index].gameplayRefObj.currentAnimation != null)
          this.gameclassObjs[index].gameplayRefObj.currentAnimation.ChangeToUI();
      }
    }
    // Every header preview gets class 11's gameplay object. SetClassType(11) runs again for each
    // of the 11 slots.
    for (int index = 0; index < 11; ++index)
    {
      editObj.SetClassType(11);
      this.tilepos[index].gcTrue = true;
      this.tilepos[index].gameplayRefObj = editObj.gameplayRefObj;
    }
  }

  /// <summary>
  /// Resets the info box to its header and one child. Existing slot objects are reused, and the
  /// header's open or closed state survives the rebuild.
  /// </summary>
  public void InfoBoxDefault()
  {
    bool wasToggledOn = false;
    // Null on the first call from LoadContent, so nothing is removed then. Later calls take the
    // old expander out of whichever menu holds it.
    if (this.infoButton[0] != null)
    {
      wasToggledOn = this.infoButton[0].isToggledOn;
      this.infoButton[0].Expander.getParentMenu().removeButton(this.infoButton[0].Expander);
    }
    // Removes every info slot from the menu, but keeps the objects in the array so slots 0 and 1
    // can be reused below.
    for (int index = 0; index < this.infoButton.Length; ++index)
    {
      if (this.infoButton[index] != null)
        this.removeButton(this.infoButton[index]);
    }
    // Only created when missing, so repeated resets do not allocate new header buttons.
    if (this.infoButton[0] == null)
      this.infoButton[0] = new EditorButtonBase(PigGameBase.mainSpriteImage, this, "Info", new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(500), 0, KeyCode.None);
    this.infoButton[0].active = true;
    this.infoButton[0].toggleAvailable = true;
    this.infoButton[0].isNewButton = true;
    int infoSlot = 1;
    if (this.infoButton[infoSlot] == null)
      this.infoButton[infoSlot] = new EditorButtonBase(PigGameBase.mainSpriteImage, this, "Info", new FontDrawer(MidGame.spriteFontEditor), (ButtonActioner) new GenericButtonActioner(EditorToolMenu.CTRL_INFO_BUTTON + infoSlot), 0, KeyCode.None);
    this.infoButton[infoSlot].active = true;
    this.infoButton[infoSlot].toggleAvailable = true;
    this.infoButton[infoSlot].isNewButton = true;
    // Header and child are linked before being put at the start of the list; the expander is then
    // built over that link.
    this.infoButton[0].childInLine = this.infoButton[1];
    this.infoButton[1].parentInLine = this.infoButton[0];
    // Slot 0 is added to the start first and slot 1 after it.
    this.addButtonToStart((ButtonBase) this.infoButton[0]);
    this.addButtonToStart((ButtonBase) this.infoButton[1]);
    // The expander opens at 1500, 75, near the right-hand controls.
    this.infoButton[0].InitExpander(1500f, 75f);
    // Restores the toggle state captured before the removal.
    this.infoButton[0].isToggledOn = wasToggledOn;
  }

  /// <summary>
  /// Adds the buttons to this menu and gives each a position. Rows use y 30, 80, 130 and 200, and
  /// hotkey labels sit 10 units right of their button, 5 units above its row.
  /// </summary>
  public void ConnectButtons()
  {
    // Row heights: y1 holds tools 7 to 15 and the play buttons, y2 holds tools 0 to 6 and the skin
    // header, y3 holds tools 16 to 20, 23 and 24, and y4 holds the error label.
    float y1 = 30f;
    float y2 = 80f;
    float y3 = 130f;
    float y4 = 200f;
    // Play at 1300 and play-without-save at 1450, both on the top row.
    this.playButton.DrawOffset(1300f, y1);
    this.addButton((ButtonBase) this.playButton);
    this.playErrorButton.DrawOffset(300f, y4);
    this.addButton((ButtonBase) this.playErrorButton);
    this.playNoSaveButton.DrawOffset(1450f, y1);
    this.addButton((ButtonBase) this.playNoSaveButton);
    this.skinsButton[0].DrawOffset(1650f, y2);
    this.skinsButton[0].InitExpander(1650f, y2);
    // Skips null skin slots, because addButton is given only created buttons.
    for (int index = 0; index < this.skinsButton.Length; ++index)
    {
      if (this.skinsButton[index] != null)
        this.addButton((ButtonBase) this.skinsButton[index]);
    }
    // Tracker slots 3, 4, 5, 9, 11 and 20 are not added to the menu. They still get positions
    // below, and callFunction can still toggle them.
    for (int index = 0; index < MidGame.staticMidGame.toolButtonTracker.Length; ++index)
    {
      if (index != 11 && index != 9 && index != 3 && index != 4 && index != 5 && index != 20)
        this.addButton((ButtonBase) MidGame.staticMidGame.toolButtonTracker[index].toolButton);
    }
    // All 221 class buttons are added, including the inactive class-12 button.
    for (int index = 0; index < this.gameclassButton.Length; ++index)
      this.addButton((ButtonBase) this.gameclassButton[index]);
    // Sets parentInLine of every count row after 0 to the root, beyond the chain links made in
    // LoadContent.
    for (int index = 0; index < this.tileInfoList.Length; ++index)
    {
      this.addButton((ButtonBase) this.tileInfoList[index]);
      if (index != 0)
        this.tileInfoList[index].parentInLine = this.tileInfoList[0];
    }
    // Tool 0 is both the back button and the first button, so the menu starts and returns on the
    // placing tool.
    this.SetBackButton(MidGame.staticMidGame.toolButtonTracker[0].toolButton);
    this.SetFirstButton(MidGame.staticMidGame.toolButtonTracker[0].toolButton);
    // Columns are 75 apart. The extra term 25 * (index / limit) adds 25 more per step once the
    // integer division reaches 1.
    int buttonStep = 75;
    for (int index = 0; index < MidGame.staticMidGame.toolButtonTracker.Length; ++index)
    {
      if (index < 7)
      {
        // x = 275 + 75i + 25(i - 3) for i >= 4. Slots 0 to 3 land at 275, 350, 425 and 500, then
        // 4, 5 and 6 land at 600, 700 and 800.
        MidGame.staticMidGame.toolButtonTracker[index].toolButton.DrawOffset((float) (275 + index * buttonStep + (index - 4 + 1) * (25 * (index / 4))), y2);
        if (MidGame.staticMidGame.toolButtonTracker[index].toolButton.hasHotKey)
          MidGame.staticMidGame.toolButtonTracker[index].toolButton.hotKeyDrawer.pos.set(MidGame.staticMidGame.toolButtonTracker[index].toolButton.DrawOffset().x + 10f, 75f);
      }
      else if (index < 16)
      {
        // Slots 7 to 10 give 275 to 500. From slot 11 the 25-unit term begins: 11 at 600, 12 at
        // 700, up to 15 at 1000.
        MidGame.staticMidGame.toolButtonTracker[index].toolButton.DrawOffset((float) (275 + (index - 7) * buttonStep + (index - 11 + 1) * (25 * (index / 11))), y1);
        if (MidGame.staticMidGame.toolButtonTracker[index].toolButton.hasHotKey)
          MidGame.staticMidGame.toolButtonTracker[index].toolButton.hotKeyDrawer.pos.set(MidGame.staticMidGame.toolButtonTracker[index].toolButton.DrawOffset().x + 10f, 25f);
      }
      else if (index < 21)
      {
        // Slots 16 to 19 give 275 to 500, and the camera slot 20 gets 275 + 300 + 25 = 600.
        MidGame.staticMidGame.toolButtonTracker[index].toolButton.DrawOffset((float) (275 + (index - 16) * buttonStep + (index - 20 + 1) * (25 * (index / 20))), y3);
        if (MidGame.staticMidGame.toolButtonTracker[index].toolButton.hasHotKey)
          MidGame.staticMidGame.toolButtonTracker[index].toolButton.hotKeyDrawer.pos.set(MidGame.staticMidGame.toolButtonTracker[index].toolButton.DrawOffset().x + 10f, 125f);
      }
      else if (index == 21)
      {
        // Slots 21 to 24 get fixed places instead. Their hotkey labels all use y 25 whatever their
        // row.
        MidGame.staticMidGame.toolButtonTracker[index].toolButton.DrawOffset(1150f, y1);
        if (MidGame.staticMidGame.toolButtonTracker[index].toolButton.hasHotKey)
          MidGame.staticMidGame.toolButtonTracker[index].toolButton.hotKeyDrawer.pos.set(MidGame.staticMidGame.toolButtonTracker[index].toolButton.DrawOffset().x + 10f, 25f);
      }
      else if (index == 22)
      {
        MidGame.staticMidGame.toolButtonTracker[index].toolButton.DrawOffset(1600f, y1);
        if (MidGame.staticMidGame.toolButtonTracker[index].toolButton.hasHotKey)
          MidGame.staticMidGame.toolButtonTracker[index].toolButton.hotKeyDrawer.pos.set(MidGame.staticMidGame.toolButtonTracker[index].toolButton.DrawOffset().x + 10f, 25f);
      }
      else if (index == 23)
      {
        MidGame.staticMidGame.toolButtonTracker[index].toolButton.DrawOffset(1300f, y3);
        if (MidGame.staticMidGame.toolButtonTracker[index].toolButton.hasHotKey)
          MidGame.staticMidGame.toolButtonTracker[index].toolButton.hotKeyDrawer.pos.set(MidGame.staticMidGame.toolButtonTracker[index].toolButton.DrawOffset().x + 10f, 25f);
      }
      else if (index == 24)
      {
        // Tool 24 goes 75 units right of the camera slot, which the formula above puts at 600, so
        // it sits at 675.
        MidGame.staticMidGame.toolButtonTracker[index].toolButton.DrawOffset(MidGame.staticMidGame.toolButtonTracker[20].toolButton.DrawOffset().x + 75f, y3);
        if (MidGame.staticMidGame.toolButtonTracker[index].toolButton.hasHotKey)
          MidGame.staticMidGame.toolButtonTracker[index].toolButton.hotKeyDrawer.pos.set(MidGame.staticMidGame.toolButtonTracker[index].toolButton.DrawOffset().x + 10f, 25f);
      }
    }
    // The root expander opens at 800, 130. ConnectButtons must run after LoadContent's linking
    // loops, because only headers that got a child receive an expander.
    this.gameclassButton[0].InitExpander(800f, 130f);
    for (int index = 1; index < 12; ++index)
    {
      if (this.gameclassButton[index].childInLine != null)
        this.gameclassButton[index].InitExpander(0.0f, 0.0f);
    }
    // Offset from the game width, so the Basic button stays at the right edge on any width.
    this.addButton((ButtonBase) this.basicButton);
    this.basicButton.DrawOffset((float) CalnoLioBase.GameWidth - 90f, y2 + 20f);
    // The count tree opens at 1150 on the y2 row.
    this.tileInfoList[0].InitExpander(1150f, y2);
  }

  /// <summary>
  /// Stretches the button manager to the current game width, then refreshes the multiplayer label
  /// and editorTestMultiPlayers from the tool's toggle.
  /// </summary>
  public override void resetMenu()
  {
    base.resetMenu();
    this.buttonManager.setWidth((float) BaseObj.GetCastGame<MidGame>().getWidth());
    this.UpdateMPSettingsName();
  }

  /// <summary>
  /// Rebuilds the info box for the first selected object. It does nothing unless that object exists
  /// and has a gameplay object.
  /// </summary>
  public void InfoBoxNewObj()
  {
    if (MidGame.firstObjectSelected == null || MidGame.firstObjectSelected.gameplayRefObj == null)
      return;
    this.InfoBoxDefault();
    // InfoBoxPopulate gets the freshly reset array and may return a different one, which replaces
    // infoButton.
    this.infoButton = MidGame.firstObjectSelected.InfoBoxPopulate(this.infoButton, MidGame.firstObjectSelected.gameplayRefObj);
    // Only an input field in slot 1 has its text cleared and the other fields reset; any other
    // kind of slot 1 is left as built.
    if (!(this.infoButton[1] is EditorButtonInput))
      return;
    ((EditorButtonInput) this.infoButton[1]).editText = string.Empty;
    this.ResetInfoButtons((EditorButtonInput) this.infoButton[1]);
  }

  /// <summary>
  /// Rebuilds every count row from countLists. Each class row shows "label count/limit", is toggled
  /// on when its count is above 0, and is blocked once the count reaches the limit. The category
  /// rows show sums against LevelObj's limits.
  /// </summary>
  public void tileCountsUpdate()
  {
    this.allCounts = 0;
    this.wallCounts = 0;
    EditorToolMenu.floorCounts = 0;
    this.ceilingCounts = 0;
    this.ballCounts = 0;
    // Per-class limits indexed by class type. A class given no entry keeps 0. Some limits come
    // from static maxima on gameplay types such as FloorTiles.bigMax.
    int[] numArray = new int[210];
    numArray[1] = 1800;
    numArray[2] = 1800;
    numArray[3] = 1800;
    numArray[4] = 1800;
    numArray[5] = 1800;
    numArray[6] = 1800;
    numArray[7] = 1800;
    numArray[172] = 1800;
    numArray[8] = 1800;
    numArray[9] = 1800;
    numArray[10] = 6;
    numArray[11] = 200;
    numArray[12] = 1;
    numArray[13] = 50;
    numArray[14] = 1800;
    numArray[15] = 1800;
    numArray[16] = 1800;
    numArray[17] = 1800;
    numArray[157] = 1800;
    numArray[18] = 1800;
    numArray[19] = 50;
    // FloorTiles.bigMax is read on each call, so a change to it reaches these rows on the next
    // update.
    numArray[20] = FloorTiles.bigMax;
    numArray[203] = FloorTiles.bigMax;
    numArray[21] = FloorTiles.bigMax;
    numArray[70] = FloorTiles.bigMax;
    numArray[22] = FloorTiles.bigMax;
    numArray[23] = 6;
    numArray[24] = 10;
    numArray[25] = FloorTiles.bigMax;
    numArray[26] = 100;
    numArray[27] = 500;
    numArray[28] = 500;
    numArray[29] = 500;
    numArray[30] = 12;
    numArray[31] = 1800;
    numArray[32] = 12;
    numArray[33] = 12;
    numArray[34] = 50;
    numArray[35] = 11;
    numArray[36] = 30;
    numArray[165] = 30;
    numArray[180] = 30;
    numArray[153] = 30;
    numArray[37] = 50;
    numArray[38] = 1800;
    numArray[39] = 1800;
    numArray[40] = 500;
    numArray[41] = FloorTiles.bigMax;
    numArray[122] = FloorTiles.bigMax;
    numArray[42] = 1800;
    numArray[170] = 1800;
    numArray[43] = 50;
    numArray[44] = 200;
    numArray[45] = 200;
    numArray[193] = 50;
    numArray[46] = 50;
    numArray[47] = 6;
    numArray[48] = 50;
    numArray[49] = 50;
    numArray[138] = 50;
    numArray[50] = 1800;
    numArray[51] = 100;
    numArray[52] = 1800;
    numArray[53] = FloorTiles.bigMax;
    numArray[54] = 100;
    numArray[55] = 12;
    numArray[56] = 100;
    numArray[87] = 12;
    numArray[57] = 1800;
    numArray[58] = 1800;
    numArray[59] = 100;
    numArray[60] = 1800;
    numArray[61] = 1800;
    numArray[62] = 1800;
    numArray[63] = 50;
    numArray[64] = 1800;
    numArray[66] = 200;
    numArray[68] = 1800;
    numArray[74] = WallFan.objMax;
    numArray[75] = 1800;
    numArray[145] = 1800;
    numArray[76] = FloorTiles.bigMax;
    numArray[77] = 1800;
    numArray[78] = 1800;
    numArray[125] = 8;
    numArray[79] = 50;
    numArray[80] = 500;
    numArray[82] = 100;
    numArray[159] = 6;
    numArray[162] = 6;
    numArray[83] = 3;
    numArray[84] = 13;
    numArray[202] = 3;
    numArray[201] = 7;
    numArray[102] = 11;
    numArray[85] = 1800;
    numArray[86] = 1800;
    numArray[88] = 12;
    numArray[89] = 1800;
    numArray[90] = 1800;
    numArray[91] = 1800;
    numArray[100] = 1800;
    numArray[92] = 50;
    numArray[160] = 100;
    numArray[93] = 1800;
    numArray[94] = 50;
    numArray[96] = 1800;
    numArray[97] = 20;
    numArray[98] = 50;
    numArray[101] = 1800;
    numArray[140] = 500;
    numArray[190] = 50;
    numArray[99] = 50;
    numArray[103] = 200;
    numArray[104] = 50;
    numArray[105] = 1800;
    numArray[106] = 1800;
    numArray[107] = 6;
    numArray[108] = 3;
    numArray[112] = 1800;
    numArray[113] = 1800;
    numArray[114] = FloorTiles.bigMax;
    numArray[171] = FloorColorChange.objMax;
    numArray[115] = 100;
    numArray[116] = 1800;
    numArray[118] = 1800;
    numArray[119] = 1800;
    numArray[120] = 1800;
    numArray[128] = 200;
    numArray[129] = 200;
    numArray[130] = 1800;
    numArray[131] = 1800;
    numArray[132] = 1800;
    numArray[133] = 100;
    numArray[134] = FloorTiles.bigMax;
    numArray[135] = 1800;
    numArray[136] = 1800;
    numArray[137] = 50;
    numArray[139] = 50;
    numArray[141] = 1800;
    numArray[142] = 1800;
    numArray[144] = 50;
    numArray[146] = 1800;
    numArray[147] = WallToiletObj.objMax;
    numArray[148] = 1800;
    numArray[149] = 1800;
    numArray[150] = FloorTiles.bigMax;
    numArray[151] = 30;
    numArray[154] = 30;
    numArray[155] = 1800;
    numArray[158] = 1800;
    numArray[161] = 50;
    numArray[163] = 1800;
    numArray[164] = 1800;
    numArray[166] = 25;
    numArray[167] = 25;
    numArray[168] = 6;
    numArray[199] = 8;
    numArray[186] = 1800;
    numArray[174] = 100;
    numArray[175] = 1800;
    numArray[205] = 1800;
    numArray[176] = 1800;
    numArray[177] = FloorTiles.bigMax;
    numArray[178] = FloorTiles.bigMax;
    numArray[179] = 1800;
    numArray[182] = 50;
    numArray[183] = 1800;
    numArray[185] = FloorTiles.bigMax;
    numArray[187] = 1800;
    numArray[188] = 12;
    numArray[194] = 100;
    numArray[196] = 25;
    numArray[197] = 1800;
    numArray[198] = 50;
    numArray[207] = 300;
    numArray[208] = 20;
    numArray[209] = FloorTiles.bigMax;
    // Each positive limit is lowered by one before use. For example class 10's 6 becomes 5, so
    // five placed objects show "5/5" and block row 14, and class 12's 1 becomes 0.
    for (int index = 0; index < numArray.Length; ++index)
    {
      if (numArray[index] > 0)
        --numArray[index];
    }
    // Row index + 4 belongs to class index. The label is rebuilt from the bare activeKeyStr so
    // repeated calls do not stack numbers.
    for (int index = 1; index < 210; ++index)
    {
      this.tileInfoList[index + 4].setName(this.tileInfoList[index + 4].activeKeyStr + this.countLists[index].ToString() + "/");
      this.tileInfoList[index + 4].setName(this.tileInfoList[index + 4].getName() + numArray[index].ToString());
      // A toggled-on row marks a class that has at least one object in the level.
      if (this.countLists[index] <= 0)
        this.tileInfoList[index + 4].isToggledOn = false;
      else
        this.tileInfoList[index + 4].isToggledOn = true;
      // A class with no limit entry has limit 0, so any count of zero or more sets its block flag.
      if (this.countLists[index] >= numArray[index])
        this.setBlock[index + 4] = true;
      else
        this.setBlock[index + 4] = false;
      // Sorts each class count into wall, floor, ceiling or ball totals. Every class except 66
      // also adds to allCounts.
      switch (index)
      {
        // Class 66 goes to no total, not even allCounts.
        case 66:
          continue;
        case 1:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 2:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 3:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 4:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 5:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 6:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 7:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 11:
          this.ballCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 14:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 15:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 16:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 68:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 17:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 20:
          EditorToolMenu.floorCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 21:
          EditorToolMenu.floorCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 22:
          EditorToolMenu.floorCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 23:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 38:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 39:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 41:
          EditorToolMenu.floorCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 122:
          EditorToolMenu.floorCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 42:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 170:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 52:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 53:
          EditorToolMenu.floorCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 60:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 61:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 62:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 63:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 64:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 74:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 78:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 85:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 86:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 89:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 90:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 91:
          this.ballCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 103:
          this.ballCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 96:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 105:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 106:
          this.ballCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        // Class 107 adds to allCounts only.
        case 107:
          this.allCounts += this.countLists[index];
          continue;
        case 114:
          EditorToolMenu.floorCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 115:
          this.ballCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 116:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 118:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 119:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 120:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 130:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 131:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 134:
          EditorToolMenu.floorCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 135:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 141:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 142:
          this.ballCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 75:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 145:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 146:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 148:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 149:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 150:
          EditorToolMenu.floorCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 155:
          this.ceilingCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 158:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 163:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 164:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 175:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 205:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 176:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 177:
          EditorToolMenu.floorCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 178:
          EditorToolMenu.floorCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 179:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        // Class 183 adds to both the wall and the ball totals.
        case 183:
          this.wallCounts += this.countLists[index];
          this.ballCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 185:
          EditorToolMenu.floorCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 186:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 197:
          this.wallCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        case 209:
          EditorToolMenu.floorCounts += this.countLists[index];
          this.allCounts += this.countLists[index];
          continue;
        // Classes without a case add only to allCounts.
        default:
          this.allCounts += this.countLists[index];
          continue;
      }
    }
    // The root row shows just the grand total, with no limit.
    this.tileInfoList[0].setName(this.tileInfoList[0].activeKeyStr + this.allCounts.ToString());
    // Category limits come from LevelObj's WallObjLimit, FloorObjLimit, CeilingObjLimit and
    // BallObjLimit.
    this.tileInfoList[1].setName(this.tileInfoList[1].activeKeyStr + this.wallCounts.ToString() + "/" + LevelObj.WallObjLimit().ToString());
    if (this.countLists[1] >= LevelObj.WallObjLimit())
      this.setBlock[1] = true;
    this.tileInfoList[2].setName(this.tileInfoList[2].activeKeyStr + EditorToolMenu.floorCounts.ToString() + "/" + LevelObj.FloorObjLimit().ToString());
    if (this.countLists[2] >= LevelObj.FloorObjLimit())
      this.setBlock[2] = true;
    this.tileInfoList[3].setName(this.tileInfoList[3].activeKeyStr + this.ceilingCounts.ToString() + "/" + LevelObj.CeilingObjLimit().ToString());
    if (this.countLists[3] >= LevelObj.CeilingObjLimit())
      this.setBlock[3] = true;
    this.tileInfoList[4].setName(this.tileInfoList[4].activeKeyStr + this.ballCounts.ToString() + "/" + LevelObj.BallObjLimit().ToString());
    if (this.countLists[4] < LevelObj.BallObjLimit())
      return;
    this.setBlock[4] = true;
  }

  /// <summary>
  /// Counts objects per class by walking two levels: each layer under objList, and each object
  /// along its layer's chain of siblings. The labels are only rebuilt while the count tree is open.
  /// </summary>
  public void tileInfoUpdate()
  {
    // The first layer is objList's first child. An empty list leaves both cursors null and all
    // counts zero.
    this.garbLayer = MidGame.editorLevelObj.objList.childInLine;
    if (this.garbLayer != null)
      this.garbObj = this.garbLayer.childInLine;
    else
      this.garbObj = (EditObj) null;
    for (int index = 0; index < 210; ++index)
      this.countLists[index] = 0;
    // Each gameplayClassType must lie in 0 to 209 to index countLists.
    while (this.garbLayer != null)
    {
      // Follows nextInLine only, so objects nested under other objects are not counted here.
      for (; this.garbObj != null; this.garbObj = this.garbObj.nextInLine)
        ++this.countLists[this.garbObj.gameplayClassType];
      this.garbLayer = this.garbLayer.nextInLine;
      if (this.garbLayer != null)
        this.garbObj = this.garbLayer.childInLine;
    }
    // Rebuilding labels is skipped while the count tree is closed. Counts still refresh every
    // frame.
    if (!this.tileInfoList[0].isToggledOn)
      return;
    this.tileCountsUpdate();
  }

  /// <summary>
  /// Counts down the play request once per call and launches the level on the call that reaches
  /// zero. Armed with 4, the level starts on the fourth MenuUpdate after arming.
  /// </summary>
  private void UpdatePlayRequired()
  {
    // A state of 0 or below means no play is pending, and the state stays where it is.
    if (this.playRequiredState <= 0)
      return;
    --this.playRequiredState;
    if (this.playRequiredState != 0)
      return;
    EditorToolMenu.DoPlayLevel();
  }

  /// <summary>
  /// Switches from the editor to a test run. A plain level is loaded by FinishUpdatePlayRequired
  /// once the start load ends; a map level is loaded right away and finished by
  /// FinishUpdatePlayRequiredMap.
  /// </summary>
  public static void DoPlayLevel()
  {
    // The launch type is set to GAME before the session ends, and replaced below with the editor
    // launch type that fits the level kind.
    MidGame.launchLevelType = MidGame.LAUNCH_TYPE.GAME;
    MidGame.staticMidGame.ExitCurrentSession();
    // Read before DeleteGameDataEditor runs, while editorLevelObj still describes the level being
    // edited.
    bool isMapLevel = MidGame.editorLevelObj.IsMapLevelEditor();
    MidGame.staticMidGame.DeleteGameDataEditor();
    // For a plain level the file is loaded only in the finish callback that StartGame is given.
    if (!isMapLevel)
    {
      MidGame.launchLevelType = MidGame.LAUNCH_TYPE.EDITOR_ACTION;
      MenuFront.StartGame(1, false, false, new MidGame.OnFinishBeginningLoad(EditorToolMenu.FinishUpdatePlayRequired));
    }
    else
    {
      // For a map level the map file is loaded from currentLevelName before StartGame runs.
      string currentLevelName = MidGame.staticMidGame.editorMenuMain.currentLevelName;
      MidGame.launchLevelType = MidGame.LAUNCH_TYPE.EDITOR_WORLD_MAP;
      MidGame.staticMidGame.FullStartReset();
      MidGame.staticMidGame.StartTestMapLevelFromFile(currentLevelName);
      MidGame.testLoadUsed = true;
      MenuFront.StartGame(1, false, false, new MidGame.OnFinishBeginningLoad(EditorToolMenu.FinishUpdatePlayRequiredMap));
    }
  }

  /// <summary>
  /// Callback after the start load of a plain level. It loads the saved file into gameplayLevel,
  /// begins it, falls back to the editor if loading failed, and then saves a screenshot named after
  /// the level.
  /// </summary>
  public static void FinishUpdatePlayRequired()
  {
    string currentLevelName = MidGame.staticMidGame.editorMenuMain.currentLevelName;
    // currentLevelName is passed as both name arguments, so the saved file of that name is the one
    // tested.
    MidGame.staticMidGame.gameplayLevel = MidGame.staticMidGame.StartTestLevelFromFile(MidGame.staticMidGame.gameplayLevel, currentLevelName, currentLevelName);
    MidGame.testLoadUsed = true;
    // A null result means the file did not load. editorActive is set back to true so the editor
    // stays up instead of a level.
    if (MidGame.staticMidGame.gameplayLevel != null)
    {
      MidGame.staticMidGame.BeginFirstLevelFile(MidGame.staticMidGame.gameplayLevel, string.Empty, null);
      MidGame.editorLoadFullActive = false;
    }
    else
    {
      PigGameBase.editorActive = true;
      MidGame.editorLoadFullActive = false;
    }
    string levelName = (string) null;
    // The simple editor supplies the save name through GetSaveName; the full editor uses its save
    // field's text.
    if (MidGame.staticMidGame.editorActiveSimple)
      levelName = MidGame.staticMidGame.editorMenuMainSimple.GetSaveName();
    else
      levelName = MidGame.staticMidGame.editorMenuMain.saveInputButton.editText;
    // Example: a save name of "levels/castle.lvl" gives "castle", so the screenshot goes to
    // LevelDir/castle.png. A null or empty name gives null or empty, and no screenshot is taken.
    string fileNameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(levelName);
    if (string.IsNullOrEmpty(fileNameWithoutExtension))
      return;
    PigEatBallGame.CustomLevels.TakeScreenshot(System.IO.Path.Combine(MenuLoadLevel.LevelDir, fileNameWithoutExtension + ".png"));
  }

  /// <summary>
  /// Callback after a map level's start load. It returns to the editor when no map is current, then
  /// takes the same screenshot as the plain-level callback.
  /// </summary>
  public static void FinishUpdatePlayRequiredMap()
  {
    if (MidGame.CurrentMapNew() == null)
      PigGameBase.editorActive = true;
    string levelName = (string) null;
    if (MidGame.staticMidGame.editorActiveSimple)
      levelName = MidGame.staticMidGame.editorMenuMainSimple.GetSaveName();
    else
      levelName = MidGame.staticMidGame.editorMenuMain.saveInputButton.editText;
    string fileNameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(levelName);
    if (string.IsNullOrEmpty(fileNameWithoutExtension))
      return;
    PigEatBallGame.CustomLevels.TakeScreenshot(System.IO.Path.Combine(MenuLoadLevel.LevelDir, fileNameWithoutExtension + ".png"));
  }

  /// <summary>
  /// Decides each frame whether the level may be played. It scans the level, clears the error marks
  /// on the listed buttons, builds one message from the checks for the current game mode plus the
  /// player, game-mode and saved checks, and then sets allowGameplay and the button marks.
  /// </summary>
  public void PlayErrorUpdate()
  {
    // A single space means no error has been written yet. The first error replaces it with a full
    // sentence, and later errors append ", item".
    this.playErrorButton.setName(" ");
    // Fills the static flags, ball counts and gameModeCurrent that the checks below read.
    EditorToolMenu.getIsReadyToPlayCounts();
    // Marks from the previous frame are cleared on these buttons before the checks below set them
    // again from this scan.
    this.gameclassButton[22].isErrorOn = false;
    this.gameclassButton[22].isErrorOn = false;
    this.gameclassButton[57].isErrorOn = false;
    this.gameclassButton[204].isErrorOn = false;
    this.gameclassButton[58].isErrorOn = false;
    this.gameclassButton[59].isErrorOn = false;
    this.gameclassButton[155].isErrorOn = false;
    this.gameclassButton[60].isErrorOn = false;
    this.gameclassButton[55].isErrorOn = false;
    this.gameclassButton[56].isErrorOn = false;
    this.gameclassButton[61].isErrorOn = false;
    this.gameclassButton[61].parentInLine.isErrorOn = false;
    this.gameclassButton[69].isErrorOn = false;
    this.gameclassButton[69].parentInLine.isErrorOn = false;
    this.gameclassButton[16].isErrorOn = false;
    this.gameclassButton[16].parentInLine.isErrorOn = false;
    this.gameclassButton[100].isErrorOn = false;
    this.gameclassButton[100].parentInLine.isErrorOn = false;
    this.gameclassButton[75].isErrorOn = false;
    this.gameclassButton[75].parentInLine.isErrorOn = false;
    this.gameclassButton[13].isErrorOn = false;
    this.gameclassButton[13].parentInLine.isErrorOn = false;
    this.gameclassButton[174].isErrorOn = false;
    this.gameclassButton[174].parentInLine.isErrorOn = false;
    this.gameclassButton[218].isErrorOn = false;
    this.gameclassButton[218].parentInLine.isErrorOn = false;
    // Modes 18, 19, 3, 9, 0 and 16 need at least one ball. Because gameModeCurrent starts at 0 and
    // is kept between scans, a level without a game-mode object is checked against 0 or against
    // the last mode seen.
    if (EditorToolMenu.gameModeCurrent == 18 || EditorToolMenu.gameModeCurrent == 19 || (EditorToolMenu.gameModeCurrent == 3 || EditorToolMenu.gameModeCurrent == 9) || (EditorToolMenu.gameModeCurrent == 0 || EditorToolMenu.gameModeCurrent == 16))
    {
      // Example: mode 3 with no ball, a player spawn, a game mode and a saved level gives "Level
      // needs a ball." and play is blocked.
      if (EditorToolMenu.ballsPlacedInEditor == 0)
      {
        if (this.playErrorButton.getName() == " ")
          this.playErrorButton.setName("Level needs a ball");
        else
          this.playErrorButton.setName(this.playErrorButton.getName() + ", ball");
        this.gameclassButton[22].isErrorOn = true;
        this.gameclassButton[0].isErrorOn = true;
      }
      else if (EditorToolMenu.spikeYummyAdded && !EditorToolMenu.spikeYummyConverterAdded)
      {
        // Reached only when balls exist. Spike-Yummy balls then also need a converter object.
        if (this.playErrorButton.getName() == " ")
          this.playErrorButton.setName("Level needs a Spike-Yummy Converter");
        else
          this.playErrorButton.setName(this.playErrorButton.getName() + ", Spike-Yummy Converter");
        this.gameclassButton[134].isErrorOn = true;
        this.gameclassButton[0].isErrorOn = true;
      }
    }
    else if (EditorToolMenu.gameModeCurrent == 1)
    {
      // Mode 1 counts only barf balls from spawners and breakable walls, not ordinary balls.
      if (EditorToolMenu.barfBallsInEditor == 0)
      {
        if (this.playErrorButton.getName() == " ")
          this.playErrorButton.setName("Level needs a barf ball");
        else
          this.playErrorButton.setName(this.playErrorButton.getName() + ", barf ball");
        this.gameclassButton[22].isErrorOn = true;
        this.gameclassButton[0].isErrorOn = true;
      }
    }
    else if (EditorToolMenu.gameModeCurrent == 13 || EditorToolMenu.gameModeCurrent == 14)
    {
      // Modes 13 and 14 need both a spitter and a plate; each missing piece adds its own phrase
      // and marks its class button.
      if (!EditorToolMenu.sandwichSpitterAdded)
      {
        if (this.playErrorButton.getName() == " ")
          this.playErrorButton.setName("Level needs a sandwich part spitter");
        else
          this.playErrorButton.setName(this.playErrorButton.getName() + ", sandwich part spitter");
        this.gameclassButton[57].isErrorOn = true;
        this.gameclassButton[0].isErrorOn = true;
      }
      if (!EditorToolMenu.sandwichPlateAdded)
      {
        if (this.playErrorButton.getName() == " ")
          this.playErrorButton.setName("Level needs a plate");
        else
          this.playErrorButton.setName(this.playErrorButton.getName() + ", plate");
        this.gameclassButton[58].isErrorOn = true;
        this.gameclassButton[0].isErrorOn = true;
      }
    }
    else if (EditorToolMenu.gameModeCurrent == 15)
    {
      // Example: mode 15 with neither piece gives "Level needs a bird, nest." once the final
      // period is added.
      if (!EditorToolMenu.birdSpitterAdded)
      {
        if (this.playErrorButton.getName() == " ")
          this.playErrorButton.setName("Level needs a bird");
        else
          this.playErrorButton.setName(this.playErrorButton.getName() + ", bird");
        this.gameclassButton[59].isErrorOn = true;
        this.gameclassButton[0].isErrorOn = true;
      }
      if (!EditorToolMenu.birdNestAdded)
      {
        if (this.playErrorButton.getName() == " ")
          this.playErrorButton.setName("Level needs a nest");
        else
          this.playErrorButton.setName(this.playErrorButton.getName() + ", nest");
        this.gameclassButton[60].isErrorOn = true;
        this.gameclassButton[0].isErrorOn = true;
      }
    }
    else if (EditorToolMenu.gameModeCurrent == 23)
    {
      // Modes 23 and 27 only set text and mark no class button.
      if (!EditorToolMenu.dartboardAdded && this.playErrorButton.getName() == " ")
        this.playErrorButton.setName("Level needs a dartboard");
    }
    else if (EditorToolMenu.gameModeCurrent == 27)
    {
      if (!EditorToolMenu.toiletAdded && this.playErrorButton.getName() == " ")
        this.playErrorButton.setName("Level needs a Toilet");
    }
    else if (EditorToolMenu.gameModeCurrent == 8)
    {
      // Mode 8 needs a spitter, a hole and a spitter whose spawnsNewBalls is true.
      if (!EditorToolMenu.eightBallSpitterAdded)
      {
        if (this.playErrorButton.getName() == " ")
          this.playErrorButton.setName("Level needs an eight ball spitter");
        else
          this.playErrorButton.setName(this.playErrorButton.getName() + ", eight ball spitter");
        this.gameclassButton[55].isErrorOn = true;
        this.gameclassButton[0].isErrorOn = true;
      }
      if (!EditorToolMenu.eightBallHoleAdded)
      {
        if (this.playErrorButton.getName() == " ")
          this.playErrorButton.setName("Level needs a hole");
        else
          this.playErrorButton.setName(this.playErrorButton.getName() + ", hole");
        this.gameclassButton[56].isErrorOn = true;
        this.gameclassButton[0].isErrorOn = true;
      }
      // eightBallSpitterSet holds spawnsNewBalls of the last class-44 object visited, so with
      // several spitters only that one counts.
      if (!EditorToolMenu.eightBallSpitterSet)
      {
        if (this.playErrorButton.getName() == " ")
          this.playErrorButton.setName("Level needs a spitter set to true");
        else
          this.playErrorButton.setName(this.playErrorButton.getName() + ", spitter set to true");
      }
    }
    else if (EditorToolMenu.gameModeCurrent == 5)
    {
      // Mode 5 needs any of the breakable classes listed in getIsReadyToPlayCounts.
      if (!EditorToolMenu.breakableAdded)
      {
        if (this.playErrorButton.getName() == " ")
          this.playErrorButton.setName("Level needs a breakable");
        else
          this.playErrorButton.setName(this.playErrorButton.getName() + ", breakable");
        // Each breakable class button and its group header are marked, so closed groups still show
        // where to look.
        this.gameclassButton[61].isErrorOn = true;
        this.gameclassButton[61].parentInLine.isErrorOn = true;
        this.gameclassButton[69].isErrorOn = true;
        this.gameclassButton[69].parentInLine.isErrorOn = true;
        this.gameclassButton[16].isErrorOn = true;
        this.gameclassButton[16].parentInLine.isErrorOn = true;
        this.gameclassButton[100].isErrorOn = true;
        this.gameclassButton[100].parentInLine.isErrorOn = true;
        this.gameclassButton[13].isErrorOn = true;
        this.gameclassButton[13].parentInLine.isErrorOn = true;
        this.gameclassButton[75].isErrorOn = true;
        this.gameclassButton[75].parentInLine.isErrorOn = true;
        this.gameclassButton[174].isErrorOn = true;
        this.gameclassButton[174].parentInLine.isErrorOn = true;
        this.gameclassButton[218].isErrorOn = true;
        this.gameclassButton[218].parentInLine.isErrorOn = true;
        this.gameclassButton[0].isErrorOn = true;
      }
    }
    else if (EditorToolMenu.gameModeCurrent == 24)
    {
      // Mode 24 needs both a pearl and a pearl goal.
      if (!EditorToolMenu.tiePearlAdded)
      {
        if (this.playErrorButton.getName() == " ")
          this.playErrorButton.setName("Level needs an pearl");
        else
          this.playErrorButton.setName(this.playErrorButton.getName() + ", pearl");
        this.gameclassButton[117].isErrorOn = true;
        this.gameclassButton[0].isErrorOn = true;
      }
      if (!EditorToolMenu.pearlGoalAdded)
      {
        if (this.playErrorButton.getName() == " ")
          this.playErrorButton.setName("Level needs pearl goal");
        else
          this.playErrorButton.setName(this.playErrorButton.getName() + ", pearl goal");
        this.gameclassButton[118].isErrorOn = true;
        this.gameclassButton[0].isErrorOn = true;
      }
    }
    else if (EditorToolMenu.gameModeCurrent == 25)
    {
      // Mode 25 needs a scrubable object, found as class 114.
      if (!EditorToolMenu.scrubableAdded)
      {
        if (this.playErrorButton.getName() == " ")
          this.playErrorButton.setName("Level needs a scrubable");
        else
          this.playErrorButton.setName(this.playErrorButton.getName() + ", scrubable");
        this.gameclassButton[125].isErrorOn = true;
        this.gameclassButton[125].parentInLine.isErrorOn = true;
        this.gameclassButton[0].isErrorOn = true;
      }
    }
    else if (EditorToolMenu.gameModeCurrent == 26)
    {
      // Mode 26 needs a trash spitter and a trash can; each marks its class button and header.
      if (!EditorToolMenu.trashSpitterAdded)
      {
        if (this.playErrorButton.getName() == " ")
          this.playErrorButton.setName("Level needs a trash spitter");
        else
          this.playErrorButton.setName(this.playErrorButton.getName() + ", trash spitter");
        this.gameclassButton[155].isErrorOn = true;
        this.gameclassButton[155].parentInLine.isErrorOn = true;
        this.gameclassButton[0].isErrorOn = true;
      }
      if (!EditorToolMenu.trashCanAdded)
      {
        if (this.playErrorButton.getName() == " ")
          this.playErrorButton.setName("Level needs a trash can");
        else
          this.playErrorButton.setName(this.playErrorButton.getName() + ", trash can");
        this.gameclassButton[74].isErrorOn = true;
        this.gameclassButton[74].parentInLine.isErrorOn = true;
        this.gameclassButton[0].isErrorOn = true;
      }
    }
    // Every mode needs a player spawn, which is class 10 in the scan.
    if (!EditorToolMenu.playerAdded)
    {
      if (this.playErrorButton.getName() == " ")
        this.playErrorButton.setName("Level needs a player spawn");
      else
        this.playErrorButton.setName(this.playErrorButton.getName() + ", player spawn");
      this.gameclassButton[21].isErrorOn = true;
      this.gameclassButton[0].isErrorOn = true;
    }
    else
      this.gameclassButton[21].isErrorOn = false;
    // Every mode needs a game-mode object, which is class 12.
    if (!EditorToolMenu.gameModeAdded)
    {
      if (this.playErrorButton.getName() == " ")
        this.playErrorButton.setName("Level needs a game mode");
      else
        this.playErrorButton.setName(this.playErrorButton.getName() + ", game mode");
      this.gameclassButton[23].isErrorOn = true;
      this.gameclassButton[0].isErrorOn = true;
    }
    else
      this.gameclassButton[23].isErrorOn = false;
    // The root mark is cleared only when the ball, player-spawn and game-mode buttons are all
    // clear.
    if (!this.gameclassButton[22].isErrorOn && !this.gameclassButton[21].isErrorOn && !this.gameclassButton[23].isErrorOn)
      this.gameclassButton[0].isErrorOn = false;
    // An empty currentLevelName means the level has never been saved, and main button 1 is marked
    // as the one to press.
    if (MidGame.staticMidGame.editorMenuMain.currentLevelName == string.Empty)
    {
      if (this.playErrorButton.getName() == " ")
        this.playErrorButton.setName("Level needs to be saved");
      else
        this.playErrorButton.setName(this.playErrorButton.getName() + ", and to be saved");
      MidGame.staticMidGame.editorMenuMain.mainButtons[1].isErrorOn = true;
    }
    else
      MidGame.staticMidGame.editorMenuMain.mainButtons[1].isErrorOn = false;
    // Any message blocks both play buttons and greys out publish. The final period is added here,
    // once.
    if (this.playErrorButton.getName() != " ")
    {
      this.playErrorButton.setName(this.playErrorButton.getName() + ".");
      this.allowGameplay = false;
      this.playButton.isErrorOn = true;
      this.playNoSaveButton.isErrorOn = true;
      this.playErrorButton.isErrorOn = true;
      this.publishButton.toolButton.greyedOut = true;
    }
    else
    {
      // With no missing pieces, an object placed on top of another still shows a warning, but play
      // stays allowed.
      if (EditorToolMenu.xAdded)
      {
        this.playErrorButton.setName("Wall placement conflict.");
        this.playErrorButton.isErrorOn = true;
      }
      else
      {
        this.playErrorButton.setName(string.Empty);
        this.playErrorButton.isErrorOn = false;
      }
      // allowGameplay is what lets callFunction act on 1000 and 1001.
      this.allowGameplay = true;
      this.playButton.isErrorOn = false;
      this.playNoSaveButton.isErrorOn = false;
      this.publishButton.toolButton.greyedOut = false;
    }
    // Flags go back to false so the next scan sets them only for what is placed then. The ball
    // counts and gameModeCurrent are handled by the scan itself.
    EditorToolMenu.playerAdded = false;
    EditorToolMenu.xAdded = false;
    EditorToolMenu.gameModeAdded = false;
    EditorToolMenu.sandwichSpitterAdded = false;
    EditorToolMenu.sandwichPlateAdded = false;
    EditorToolMenu.birdSpitterAdded = false;
    EditorToolMenu.birdNestAdded = false;
    EditorToolMenu.eightBallSpitterAdded = false;
    EditorToolMenu.eightBallSpitterSet = false;
    EditorToolMenu.eightBallHoleAdded = false;
    EditorToolMenu.breakableAdded = false;
    EditorToolMenu.dartboardAdded = false;
    EditorToolMenu.toiletAdded = false;
    EditorToolMenu.tiePearlAdded = false;
    EditorToolMenu.pearlGoalAdded = false;
    EditorToolMenu.scrubableAdded = false;
    EditorToolMenu.trashBallAdded = false;
    EditorToolMenu.trashSpitterAdded = false;
    EditorToolMenu.trashCanAdded = false;
    EditorToolMenu.spikeYummyConverterAdded = false;
    EditorToolMenu.spikeYummyAdded = false;
  }

  /// <summary>
  /// Walks the level's object tree depth first, setting flags for required pieces and counting
  /// balls from spawners, spitters, pinatas, trees and breakable walls. It must run before
  /// PlayErrorUpdate reads the results.
  /// </summary>
  public static void getIsReadyToPlayCounts()
  {
    // Ball totals start at zero here. The boolean flags rely on PlayErrorUpdate having cleared
    // them after the previous scan.
    EditorToolMenu.ballsPlacedInEditor = 0;
    EditorToolMenu.barfBallsInEditor = 0;
    // Starts at the first layer under objList. An empty list skips the loop.
    EditorToolMenu.sortThroughObj = MidGame.editorLevelObj.objList.childInLine;
    // Each objList node reached must have a gameplayRefObj of the type its class implies, since
    // the casts below throw InvalidCastException on a mismatch.
    while (EditorToolMenu.sortThroughObj != null)
    {
      // Any object flagged as lying on top of another raises xAdded, the wall-conflict warning.
      if (EditorToolMenu.sortThroughObj.isOnTopOfObject)
        EditorToolMenu.xAdded = true;
      // Class 11 spawners count by spawnType. Types 0 and 1 each count as a ball, type 1 also as a
      // barf ball, and type 15 counts a ball and marks Spike-Yummy.
      if (EditorToolMenu.sortThroughObj.gameplayClassType == 11)
      {
        EditorToolMenu.ballSpawnerCounter = (BallSpawner) EditorToolMenu.sortThroughObj.gameplayRefObj;
        if (EditorToolMenu.ballSpawnerCounter.spawnType == 0 || EditorToolMenu.ballSpawnerCounter.spawnType == 1)
        {
          ++EditorToolMenu.ballsPlacedInEditor;
          if (EditorToolMenu.ballSpawnerCounter.spawnType == 1)
            ++EditorToolMenu.barfBallsInEditor;
        }
        if (EditorToolMenu.ballSpawnerCounter.spawnType == 15)
        {
          ++EditorToolMenu.ballsPlacedInEditor;
          EditorToolMenu.spikeYummyAdded = true;
        }
      }
      // Class 43 spitters add their singlePlayerLimit, so a spitter with limit 3 counts as three
      // balls.
      if (EditorToolMenu.sortThroughObj.gameplayClassType == 43)
      {
        EditorToolMenu.ballSpitterCounter = (BallSpitter) EditorToolMenu.sortThroughObj.gameplayRefObj;
        EditorToolMenu.ballsPlacedInEditor += EditorToolMenu.ballSpitterCounter.singlePlayerLimit;
      }
      // Classes 100 and 159 each count as one ball.
      if (EditorToolMenu.sortThroughObj.gameplayClassType == 100)
        ++EditorToolMenu.ballsPlacedInEditor;
      if (EditorToolMenu.sortThroughObj.gameplayClassType == 159)
        ++EditorToolMenu.ballsPlacedInEditor;
      // Class 67 marks the dartboard and also counts as one ball.
      if (EditorToolMenu.sortThroughObj.gameplayClassType == 67)
      {
        EditorToolMenu.dartboardAdded = true;
        ++EditorToolMenu.ballsPlacedInEditor;
      }
      if (EditorToolMenu.sortThroughObj.gameplayClassType == 147)
        EditorToolMenu.toiletAdded = true;
      // Class 91 checks four ball slots. Each slot of type 0 or 1 counts a ball: types 0, 1, 5, 5
      // give two balls.
      if (EditorToolMenu.sortThroughObj.gameplayClassType == 91)
      {
        EditorToolMenu.pinataCounter = (MobPinataObj) EditorToolMenu.sortThroughObj.gameplayRefObj;
        if (EditorToolMenu.pinataCounter.ballType1 == 0 || EditorToolMenu.pinataCounter.ballType1 == 1)
          ++EditorToolMenu.ballsPlacedInEditor;
        if (EditorToolMenu.pinataCounter.ballType2 == 0 || EditorToolMenu.pinataCounter.ballType2 == 1)
          ++EditorToolMenu.ballsPlacedInEditor;
        if (EditorToolMenu.pinataCounter.ballType3 == 0 || EditorToolMenu.pinataCounter.ballType3 == 1)
          ++EditorToolMenu.ballsPlacedInEditor;
        if (EditorToolMenu.pinataCounter.ballType4 == 0 || EditorToolMenu.pinataCounter.ballType4 == 1)
          ++EditorToolMenu.ballsPlacedInEditor;
      }
      // Class 141 checks three ball slots the same way.
      if (EditorToolMenu.sortThroughObj.gameplayClassType == 141)
      {
        EditorToolMenu.ballTreeCounter = (WallBallTree) EditorToolMenu.sortThroughObj.gameplayRefObj;
        for (int index = 0; index < 3; ++index)
        {
          if (EditorToolMenu.ballTreeCounter.ballTypes[index] == 0 || EditorToolMenu.ballTreeCounter.ballTypes[index] == 1)
            ++EditorToolMenu.ballsPlacedInEditor;
        }
      }
      // These classes are read as WallBreakableBlock. Only blocks with hasBalls and ball type 0 or
      // 1 count; type 1 also counts as a barf ball.
      if (EditorToolMenu.sortThroughObj.gameplayClassType == 5 || EditorToolMenu.sortThroughObj.gameplayClassType == 89 || (EditorToolMenu.sortThroughObj.gameplayClassType == 50 || EditorToolMenu.sortThroughObj.gameplayClassType == 64) || (EditorToolMenu.sortThroughObj.gameplayClassType == 124 || EditorToolMenu.sortThroughObj.gameplayClassType == 163))
      {
        EditorToolMenu.wallBreakableCounter = (WallBreakableBlock) EditorToolMenu.sortThroughObj.gameplayRefObj;
        if (EditorToolMenu.wallBreakableCounter.hasBalls && (EditorToolMenu.wallBreakableCounter.ballType == 0 || EditorToolMenu.wallBreakableCounter.ballType == 1))
        {
          ++EditorToolMenu.ballsPlacedInEditor;
          if (EditorToolMenu.wallBreakableCounter.ballType == 1)
            ++EditorToolMenu.barfBallsInEditor;
        }
      }
      // This list marks breakableAdded for mode 5. It differs from the ball-carrying list above:
      // 58, 2, 116, 179 and 207 appear here, and 124 appears only above.
      if (EditorToolMenu.sortThroughObj.gameplayClassType == 50 || EditorToolMenu.sortThroughObj.gameplayClassType == 58 || (EditorToolMenu.sortThroughObj.gameplayClassType == 5 || EditorToolMenu.sortThroughObj.gameplayClassType == 89) || (EditorToolMenu.sortThroughObj.gameplayClassType == 2 || EditorToolMenu.sortThroughObj.gameplayClassType == 64 || (EditorToolMenu.sortThroughObj.gameplayClassType == 116 || EditorToolMenu.sortThroughObj.gameplayClassType == 163)) || (EditorToolMenu.sortThroughObj.gameplayClassType == 179 || EditorToolMenu.sortThroughObj.gameplayClassType == 207))
        EditorToolMenu.breakableAdded = true;
      if (EditorToolMenu.sortThroughObj.gameplayClassType == 46)
        EditorToolMenu.sandwichSpitterAdded = true;
      if (EditorToolMenu.sortThroughObj.gameplayClassType == 47)
        EditorToolMenu.sandwichPlateAdded = true;
      if (EditorToolMenu.sortThroughObj.gameplayClassType == 48)
        EditorToolMenu.birdSpitterAdded = true;
      if (EditorToolMenu.sortThroughObj.gameplayClassType == 144)
        EditorToolMenu.trashSpitterAdded = true;
      if (EditorToolMenu.sortThroughObj.gameplayClassType == 49)
        EditorToolMenu.birdNestAdded = true;
      // Class 44 marks the spitter and copies its spawnsNewBalls, so the last spitter visited
      // decides eightBallSpitterSet.
      if (EditorToolMenu.sortThroughObj.gameplayClassType == 44)
      {
        EditorToolMenu.eightBallSpitterAdded = true;
        EditorToolMenu.eightBallSpitterCounter = (EightBallSpitter) EditorToolMenu.sortThroughObj.gameplayRefObj;
        EditorToolMenu.eightBallSpitterSet = EditorToolMenu.eightBallSpitterCounter.spawnsNewBalls;
      }
      if (EditorToolMenu.sortThroughObj.gameplayClassType == 45)
        EditorToolMenu.eightBallHoleAdded = true;
      if (EditorToolMenu.sortThroughObj.gameplayClassType == 106)
        EditorToolMenu.tiePearlAdded = true;
      if (EditorToolMenu.sortThroughObj.gameplayClassType == 107)
        EditorToolMenu.pearlGoalAdded = true;
      if (EditorToolMenu.sortThroughObj.gameplayClassType == 114)
        EditorToolMenu.scrubableAdded = true;
      if (EditorToolMenu.sortThroughObj.gameplayClassType == 63)
        EditorToolMenu.trashCanAdded = true;
      if (EditorToolMenu.sortThroughObj.gameplayClassType == 123)
        EditorToolMenu.spikeYummyConverterAdded = true;
      if (EditorToolMenu.sortThroughObj.gameplayClassType == 827)
      {
        ++EditorToolMenu.ballsPlacedInEditor;
        EditorToolMenu.spikeYummyAdded = true;
      }
      // Class 10 marks the player spawn.
      if (EditorToolMenu.sortThroughObj.gameplayClassType == 10)
        EditorToolMenu.playerAdded = true;
      // Class 12 marks the game mode and copies its mode number; with several such objects, the
      // last one visited wins.
      if (EditorToolMenu.sortThroughObj.gameplayClassType == 12)
      {
        EditorToolMenu.gameModeAdded = true;
        EditorToolMenu.gameModeCounter = (GameModeEditor) EditorToolMenu.sortThroughObj.gameplayRefObj;
        EditorToolMenu.gameModeCurrent = EditorToolMenu.gameModeCounter.gameMode;
      }
      // Goes to the first child, else the next sibling, else the parent's next sibling. The walk
      // climbs only one level, and it ends when that parent has no next sibling.
      if (EditorToolMenu.sortThroughObj.childInLine != null)
        EditorToolMenu.sortThroughObj = EditorToolMenu.sortThroughObj.childInLine;
      else if (EditorToolMenu.sortThroughObj.nextInLine != null)
        EditorToolMenu.sortThroughObj = EditorToolMenu.sortThroughObj.nextInLine;
      else
        EditorToolMenu.sortThroughObj = EditorToolMenu.sortThroughObj.parentInLine.nextInLine;
    }
  }

  /// <summary>
  /// Per-frame update. The order matters: the play countdown runs before the error check, the error
  /// check runs before the Start button's play request, and the counts refresh last.
  /// </summary>
  public override void MenuUpdate(FrameTime frameTime)
  {
    // The base update handles button input, which may call callFunction and arm or change state
    // before the steps below.
    base.MenuUpdate(frameTime);
    // Can launch the level before this frame's checks, since the request was allowed when it was
    // made.
    this.UpdatePlayRequired();
    // Refreshes allowGameplay before the Start-button check below sends 1000.
    this.PlayErrorUpdate();
    this.checkForCurrentButton();
    // Start sends the same index as the Play button, so it is also blocked while allowGameplay is
    // false.
    if (MidGame.staticMidGame.ButtonStartPressed())
    {
      this.scrapActioner.functionIndex = 1000;
      this.callFunction((ButtonActioner) this.scrapActioner);
    }
    // Dropper mode hands the frame step to the simple tool menu's picker.
    if (MidGame.editorDropperMode)
      MidGame.staticMidGame.editorMenuToolsSimple.UpdatePicker(frameTime.GetStep());
    // Link mode ends when the linking field is switched off, and the parent is dropped when it was
    // deleted or lost its editor owner.
    if (this.objLinkActive)
    {
      if (this.linkingButton.isToggledOn)
      {
        if (this.linkingButton.linkedParentObj != null && !this.linkingButton.linkedParentObj.Deleted() && this.linkingButton.linkedParentObj.editOwner != null)
        {
          // Searches only the layer that holds the linking object's editor owner.
          this.linkedObj = this.ObjLinkPosCheck((EditorLayerObj) this.linkingButton.linkedParentObj.editOwner.parentInLine);
          if (this.linkedObj != null)
          {
            // The field shows the candidate's idLevel, which touchDown commits with onSelect.
            this.linkingButton.editText = this.linkedObj.idLevel.ToString();
            PigGameBase.debugDraw.DrawArrow(this.linkingButton.linkedParentObj.pos, this.linkedObj.pos, 1f, 0.3f, 0.3f);
            // Draws a reddish arrow to the candidate and a 64 by 64 box around it. Degrees become
            // radians here: 90 becomes pi / 2.
            PigGameBase.debugDraw.DrawRect(this.linkedObj.pos, 64f, 64f, (float) Math.PI * this.linkedObj.angle / 180f, 1f, 0.3f, 0.3f);
          }
        }
        else
          this.linkingButton.linkedParentObj = (PigGameObj) null;
      }
      else
      {
        // Clearing the button reference stops the next frames from reading a field that is no
        // longer in use.
        this.objLinkActive = false;
        this.linkingButton = (EditorButtonInput) null;
      }
    }
    // While an object is selected its values refresh the info box each frame. Once nothing is
    // selected, a still-active third slot means the box holds old fields, and it is reset.
    if (MidGame.firstObjectSelected != null && MidGame.firstObjectSelected.getIsSelected())
      MidGame.firstObjectSelected.InfoBoxUpdate(this.infoButton, MidGame.firstObjectSelected.gameplayRefObj);
    else if (this.infoButton[2] != null && this.infoButton[2].active)
      this.InfoBoxDefault();
    // Previews are laid out only while the class tree is open.
    if (this.gameclassButton[0].isToggledOn)
    {
      // Length - 11 is 210, so index runs over classes 1 to 209, and each class's button is index
      // + 11.
      for (int index = 1; index < this.gameclassButton.Length - 11; ++index)
      {
        if (this.gameclassObjs[index].gameplayRefObj != null)
        {
          // A focused class shows a double-size preview 220 units left of its button. An unfocused
          // one sits one cellWidth left at normal size.
          if (this.gameclassButton[index + 11].HasFocus())
          {
            this.gameclassObjs[index].pos.set(this.gameclassButton[index + 11].DrawPos().x - 220f, this.gameclassButton[index + 11].DrawPos().y);
            this.gameclassObjs[index].gameplayRefObj.pos.set(this.gameclassButton[index + 11].DrawPos().x - (float) this.gameclassObjs[index].gameplayRefObj.cellWidth - 64f, this.gameclassButton[index + 11].DrawPos().y);
            // Scale changes only from exactly 1 to 2 and back, so any other scale set elsewhere is
            // left as it is.
            if ((double) this.gameclassObjs[index].scale.x == 1.0)
              this.gameclassObjs[index].scale.set(2f, 2f);
          }
          else if (!this.gameclassButton[index + 11].HasFocus())
          {
            this.gameclassObjs[index].pos.set(this.gameclassButton[index + 11].DrawPos().x - (float) this.gameclassObjs[index].gameplayRefObj.cellWidth, this.gameclassButton[index + 11].DrawPos().y);
            this.gameclassObjs[index].gameplayRefObj.pos.set(this.gameclassButton[index + 11].DrawPos().x - (float) this.gameclassObjs[index].gameplayRefObj.cellWidth, this.gameclassButton[index + 11].DrawPos().y);
            if ((double) this.gameclassObjs[index].scale.x == 2.0)
              this.gameclassObjs[index].scale.set(1f, 1f);
          }
        }
        // Reuses the loop index 1 to 11 for the headers, whose previews live in tilepos at index -
        // 1.
        if (index < 12)
        {
          // A focused or open header's preview sits 220 units left; otherwise it sits 110 units
          // left.
          if (this.gameclassButton[index].HasFocus() || this.gameclassButton[index].isToggledOn)
            this.tilepos[index - 1].pos.set(this.gameclassButton[index].DrawPos().x - 220f, this.gameclassButton[index].DrawPos().y);
          else if (!this.gameclassButton[index].HasFocus())
            this.tilepos[index - 1].pos.set(this.gameclassButton[index].DrawPos().x - 110f, this.gameclassButton[index].DrawPos().y);
          // An open header's preview is turned 90 degrees, marking it as expanded.
          if (this.gameclassButton[index].isToggledOn)
            this.tilepos[index - 1].angle = 90f;
          else
            this.tilepos[index - 1].angle = 0.0f;
        }
      }
    }
    // The info box takes focus only when it is open, no mouse button or confirm is held, the
    // cursor is over its scroll area and no other button has focus.
    if (this.infoButton[0].isToggledOn && !Input.GetMouseButton(0) && (!Input.GetMouseButton(1) && !MidGame.staticMidGame.MenuConfirmPressed()) && (this.infoButton[0].MouseInsideExpanderScrollWidth() && this.focusButton == null))
      this.focusButton = this.infoButton[0];
    // Counts are rebuilt every frame; labels are rebuilt only while the count tree is open.
    this.tileInfoUpdate();
  }

  /// <summary>
  /// True while a button holds focus, which PlayerWantsToExit releases.
  /// </summary>
  public bool NeedsFocus()
  {
    return this.focusButton != null;
  }

  /// <summary>
  /// Confirms the focused button with onSelect and releases the focus; does nothing when no button
  /// is focused.
  /// </summary>
  public void PlayerWantsToExit()
  {
    if (this.focusButton == null)
      return;
    this.focusButton.onSelect();
    this.focusButton = (ButtonBase) null;
  }

  /// <summary>
  /// Draws class previews and header previews while the class tree is open. Each preview is joined
  /// to its button by a line and is drawn only when it sits below the root button.
  /// </summary>
  public void DrawGameplayObjects()
  {
    if (!this.gameclassButton[0].isToggledOn)
      return;
    for (int index = 1; index < this.gameclassButton.Length - 11; ++index)
    {
      // Only classes whose group header is open are drawn. For classes grouped straight under the
      // root, the parent is the root itself, which is open here.
      if (this.gameclassButton[index + 11].parentInLine.isToggledOn)
      {
        PigGameObj gameplayRefObj = this.gameclassObjs[index].gameplayRefObj;
        // Objects with currentAnimation and objects with the older currentAnim are both drawn; the
        // second kind has its frame number clamped first.
        if (gameplayRefObj != null && gameplayRefObj.currentAnimation != null)
        {
          gameplayRefObj.origin.set(0.5f);
          gameplayRefObj.pos.set(this.gameclassObjs[index].pos);
          gameplayRefObj.scale.set(this.gameclassObjs[index].scale);
          // A y greater than the root's y means the preview is below the root, and only those
          // previews are drawn.
          if ((double) this.gameclassObjs[index].pos.y > (double) this.gameclassButton[0].DrawPos().y)
          {
            PigGameBase.debugDrawUI.DrawScreenLine(this.gameclassObjs[index].pos, this.gameclassButton[index + 11].DrawPos(), 1f, 1f, 1f);
            gameplayRefObj.EditorObjListDraw();
          }
        }
        else if (gameplayRefObj != null && gameplayRefObj.currentAnim != null)
        {
          // Clamping keeps the frame index inside the animation before the editor draw.
          gameplayRefObj.currentAnim.ClampFrameNum();
          gameplayRefObj.origin.set(0.5f);
          gameplayRefObj.pos.set(this.gameclassObjs[index].pos);
          gameplayRefObj.scale.set(this.gameclassObjs[index].scale);
          if ((double) this.gameclassObjs[index].pos.y > (double) this.gameclassButton[0].DrawPos().y)
          {
            PigGameBase.debugDrawUI.DrawScreenLine(this.gameclassObjs[index].pos, this.gameclassButton[index + 11].DrawPos(), 1f, 1f, 1f);
            gameplayRefObj.EditorObjListDraw();
          }
        }
      }
    }
    if (!this.gameclassButton[0].isToggledOn)
      return;
    // Header previews are joined to their headers by green lines, while class previews use white.
    for (int index = 1; index < 12; ++index)
    {
      this.tilepos[index - 1].origin.set(0.5f);
      // Same below-the-root test as for the class previews.
      if ((double) this.tilepos[index - 1].pos.y > (double) this.gameclassButton[0].DrawPos().y)
      {
        PigGameBase.debugDrawUI.DrawScreenLine(this.tilepos[index - 1].pos, this.gameclassButton[index].DrawPos(), 0.0f, 1f, 0.0f);
        this.tilepos[index - 1].currentAnimation.Draw(0, this.tilepos[index - 1].pos, this.tilepos[index - 1].angle, this.tilepos[index - 1].origin, this.tilepos[index - 1].scale, 1f, 1f, 1f, 1f);
      }
    }
  }

  /// <summary>
  /// Rewrites the header label to "Info" plus the count. A label longer than four characters is cut
  /// back first: "Info 12" with 5 becomes "Info 5".
  /// </summary>
  public void infoButtonSelectedUpdate(int counts)
  {
    if (this.infoButton[0].getName().Length > 4)
      this.infoButton[0].setName(this.infoButton[0].getName().Substring(0, 4));
    this.infoButton[0].setName(this.infoButton[0].getName() + " " + counts.ToString());
  }

  /// <summary>
  /// The select tool's drag box is drawn after the base menu, on top of the buttons.
  /// </summary>
  public override void MenuDraw()
  {
    base.MenuDraw();
    this.selectTool.selectDragDraw();
  }

  /// <summary>
  /// Selects the placing tool only when it is off. Like the variants below, it runs the tool's own
  /// actioner through callFunction, which switches the other exclusive tools off and resets the
  /// object to place.
  /// </summary>
  public void outsideTurnNewOnCheck()
  {
    int index = 0;
    if (MidGame.staticMidGame.toolButtonTracker[index].toolButton.isToggledOn)
      return;
    MidGame.staticMidGame.toolButtonTracker[index].toolButton.isToggledOn = true;
    this.callFunction(MidGame.staticMidGame.toolButtonTracker[index].toolButton.getButtonActioner());
  }

  /// <summary>
  /// Same as outsideTurnNewOnCheck, but runs even when tool 0 is already on, which resets the
  /// object to place again.
  /// </summary>
  public void outsideTurnNewOn()
  {
    int index = 0;
    MidGame.staticMidGame.toolButtonTracker[index].toolButton.isToggledOn = true;
    this.callFunction(MidGame.staticMidGame.toolButtonTracker[index].toolButton.getButtonActioner());
  }

  /// <summary>
  /// Identical to outsideTurnNewOn.
  /// </summary>
  public void swapToNewButton()
  {
    int index = 0;
    MidGame.staticMidGame.toolButtonTracker[index].toolButton.isToggledOn = true;
    this.callFunction(MidGame.staticMidGame.toolButtonTracker[index].toolButton.getButtonActioner());
  }

  /// <summary>
  /// Selects tool 2 and runs its actioner, which clears the other exclusive tools.
  /// </summary>
  public void swapToFloodButton()
  {
    int index = 2;
    MidGame.staticMidGame.toolButtonTracker[index].toolButton.isToggledOn = true;
    this.callFunction(MidGame.staticMidGame.toolButtonTracker[index].toolButton.getButtonActioner());
  }

  /// <summary>
  /// Applies the colour at MidGame's currentBgColor to the main camera's background. An index past
  /// the end wraps to 0: with four colours, 4 becomes 0.
  /// </summary>
  public void SetEditorBackColor()
  {
    if (MidGame.staticMidGame.currentBgColor >= MidGame.staticMidGame.bgColors.Length)
      MidGame.staticMidGame.currentBgColor = 0;
    float r = MidGame.staticMidGame.bgColors[MidGame.staticMidGame.currentBgColor].r;
    float g = MidGame.staticMidGame.bgColors[MidGame.staticMidGame.currentBgColor].g;
    float b = MidGame.staticMidGame.bgColors[MidGame.staticMidGame.currentBgColor].b;
    float a = MidGame.staticMidGame.bgColors[MidGame.staticMidGame.currentBgColor].a;
    // Channels are copied one by one from the stored colour into a new UnityEngine Color.
    Camera.main.backgroundColor = new Color(r, g, b, a);
  }

  /// <summary>
  /// Copies the multiplayer tool's toggle into MidGame.editorTestMultiPlayers and renames the
  /// button. It must set the global first, because callFunction syncs the toggle back from it.
  /// </summary>
  private void UpdateMPSettingsName()
  {
    MidGame.editorTestMultiPlayers = MidGame.staticMidGame.toolButtonTracker[EditorToolMenu.CTRL_MP_SETTINGS_BUTTON].toolButton.isToggledOn;
    string buttonName = EditorToolMenu.toolNames[EditorToolMenu.CTRL_MP_SETTINGS_BUTTON];
    // On gives "MP: Players" and off gives "MP: Pillbugs".
    if (MidGame.staticMidGame.toolButtonTracker[EditorToolMenu.CTRL_MP_SETTINGS_BUTTON].toolButton.isToggledOn)
      buttonName += this.MPSettingsNames[0];
    else
      buttonName += this.MPSettingsNames[1];
    MidGame.staticMidGame.toolButtonTracker[EditorToolMenu.CTRL_MP_SETTINGS_BUTTON].toolButton.setName(buttonName);
  }

  /// <summary>
  /// Saves through the main editor menu and arms the play countdown. It skips both while a
  /// countdown has just been armed at 4, and it does not check allowGameplay.
  /// </summary>
  public void OutsidePlayStart()
  {
    if (this.playRequiredState == 4)
      return;
    MidGame.staticMidGame.editorMenuMain.outsideSave();
    this.playRequiredState = 4;
  }

  /// <summary>
  /// Handles every press that carries a GenericButtonActioner; any other actioner type makes the
  /// cast throw. Order: help text, exclusive toggling, the index's action, syncing the global
  /// switches, then the range-based actions for classes, info, files, play, counts, skins and
  /// Parent.
  /// </summary>
  public override void callFunction(ButtonActioner actioner)
  {
    // The index alone decides the action; the actioner object is not kept.
    int functionIndex = ((GenericButtonActioner) actioner).functionIndex;
    // Captured before the steps below run, so Parent is flipped at the very end whatever the
    // earlier branches do.
    bool isParentTool = functionIndex == EditorToolMenu.CTRL_PARENT_BUTTON;
    // Tool presses show their help text, and the alternate text when one is set, in the main menu.
    if (functionIndex < MidGame.staticMidGame.toolButtonTracker.Length && MidGame.staticMidGame.toolButtonTracker[functionIndex].toolButton.helpMessage != null)
      MidGame.staticMidGame.editorMenuMain.NewHelpMessage(MidGame.staticMidGame.toolButtonTracker[functionIndex].toolButton.helpMessage, MidGame.staticMidGame.toolButtonTracker[functionIndex].toolButton.helpMessageAlt);
    // An exclusive tool first records each tool's previous toggle in prevToggle and switches every
    // tool off.
    if (functionIndex < MidGame.staticMidGame.toolButtonTracker.Length && MidGame.staticMidGame.toolButtonTracker[functionIndex].toolButton.exclusiveToggle)
    {
      for (int index = 0; index < EditorToolMenu.CTRL_BUTTON_MAX; ++index)
      {
        if (MidGame.staticMidGame.toolButtonTracker[index] != null)
        {
          MidGame.staticMidGame.toolButtonTracker[index].prevToggle = MidGame.staticMidGame.toolButtonTracker[index].toolButton.isToggledOn;
          MidGame.staticMidGame.toolButtonTracker[index].toolButton.ToggleSet(false);
        }
      }
    }
    // An exclusive tool is then switched on, and a tool without toggleAvailable flips.
    // Toggle-available, non-exclusive tools are left as they are here.
    if (functionIndex >= 0 && functionIndex < EditorToolMenu.CTRL_BUTTON_MAX)
    {
      if (MidGame.staticMidGame.toolButtonTracker[functionIndex].toolButton.exclusiveToggle)
        MidGame.staticMidGame.toolButtonTracker[functionIndex].toolButton.ToggleSet(true);
      else if (!MidGame.staticMidGame.toolButtonTracker[functionIndex].toolButton.toggleAvailable || MidGame.staticMidGame.toolButtonTracker[functionIndex].toolButton.exclusiveToggle)
        MidGame.staticMidGame.toolButtonTracker[functionIndex].toolButton.ToggleSet(!MidGame.staticMidGame.toolButtonTracker[functionIndex].toolButton.isToggledOn);
    }
    // Actions for single indexes. Switch tools copy their new toggle into MidGame's global flags.
    switch (functionIndex)
    {
      // Choosing the placing tool resets the object waiting to be placed.
      case 0:
        MidGame.staticMidGame.ResetObjToPlace();
        break;
      // The New Layer tool applies itself with zero arguments.
      case 6:
        MidGame.staticMidGame.toolButtonTracker[6].ApplyToObjects(0, 0, 0, 0);
        break;
      // Deletes through objList's recursion. If the first selected object went with it, the info
      // box resets and MidGame picks a new first object, whose info box is built if one exists.
      case 14:
        MidGame.editorLevelObj.objList.RecurseDelete(MidGame.editorLevelObj.objList);
        if (MidGame.firstObjectSelected != null && MidGame.firstObjectSelected.Deleted())
        {
          MidGame.firstObjectSelected = (EditObj) null;
          this.InfoBoxDefault();
          MidGame.OutsideSetFirstSelected();
          if (MidGame.firstObjectSelected != null)
          {
            MidGame.staticMidGame.editorToolMenu.InfoBoxNewObj();
            break;
          }
          break;
        }
        break;
      case 16:
        MidGame.editorLevelObj.objList.RecurseHide(MidGame.editorLevelObj.objList);
        break;
      case 17:
        MidGame.editorLevelObj.objList.RecurseDuplicate(MidGame.editorLevelObj.objList);
        break;
      // Grid drawing, grid snap, menu drawing, production save and debug lines are global flags
      // mirrored from their buttons here.
      case 12:
        MidGame.drawGrid = MidGame.staticMidGame.toolButtonTracker[12].toolButton.isToggledOn;
        break;
      case 11:
        MidGame.snapToGrid = MidGame.staticMidGame.toolButtonTracker[11].toolButton.isToggledOn;
        break;
      case 13:
        MidGame.editorDrawMenus = MidGame.staticMidGame.toolButtonTracker[13].toolButton.isToggledOn;
        break;
      // Steps to the next background colour; SetEditorBackColor wraps it back to 0 past the end.
      case 19:
        ++MidGame.staticMidGame.currentBgColor;
        this.SetEditorBackColor();
        break;
      case 15:
        MidGame.productionSave = MidGame.staticMidGame.toolButtonTracker[15].toolButton.isToggledOn;
        break;
      case 22:
        this.UpdateMPSettingsName();
        break;
      // The Basic button switches editor modes through MidGame.
      case 1200:
        MidGame.staticMidGame.ToggleLevelEditorMode();
        break;
      // Publish never stays toggled; the menu switch is done by its GoToMenuActioner.
      case 23:
        MidGame.staticMidGame.toolButtonTracker[functionIndex].toolButton.ToggleSet(false);
        break;
      case 21:
        MidGame.staticMidGame.debugDrawActive = MidGame.staticMidGame.toolButtonTracker[21].toolButton.isToggledOn;
        LevelObj.debugDrawCollLines = MidGame.staticMidGame.toolButtonTracker[21].toolButton.isToggledOn;
        break;
      // Resets the object waiting to be placed, if there is one.
      case 24:
        if (MidGame.objToPlace == null)
          break;
        MidGame.objToPlace.Reset();
        break;
    }
    // Every press re-syncs these six switch buttons to MidGame's globals, so the globals win over
    // any toggle set above.
    MidGame.staticMidGame.toolButtonTracker[11].toolButton.ToggleSet(MidGame.snapToGrid);
    MidGame.staticMidGame.toolButtonTracker[12].toolButton.ToggleSet(MidGame.drawGrid);
    MidGame.staticMidGame.toolButtonTracker[13].toolButton.ToggleSet(MidGame.editorDrawMenus);
    MidGame.staticMidGame.toolButtonTracker[22].toolButton.ToggleSet(MidGame.editorTestMultiPlayers);
    MidGame.staticMidGame.toolButtonTracker[15].toolButton.ToggleSet(MidGame.productionSave);
    MidGame.staticMidGame.toolButtonTracker[21].toolButton.ToggleSet(MidGame.staticMidGame.debugDrawActive);
    // When the root's old and current toggle states match, the press has not flipped the root yet,
    // so ToggleThis flips it here.
    if (functionIndex == 26)
    {
      // Uses the root's state from before this press to decide.
      if (this.gameclassButton[0].oldToggledOn == this.gameclassButton[0].isToggledOn)
        this.gameclassButton[0].ToggleThis();
    }
    else if (functionIndex > 37 && functionIndex < 500)
    {
      // Turns the index into a class type: 47 becomes class 10, whose button is
      // gameclassButton[21]. That class becomes the one placed next.
      int gameplayClass = functionIndex - 37;
      if (gameplayClass >= 0)
        MidGame.editorLevelObj.SetCurrentGameplayClass(gameplayClass);
      // Every other class button from slot 6 up is toggled off, the chosen one is left alone, and
      // the root closes so the tree folds after a pick.
      for (int buttonIndex = 6; buttonIndex < this.gameclassButton.Length; ++buttonIndex)
      {
        if (gameplayClass + 11 != buttonIndex)
          this.gameclassButton[buttonIndex].ToggleSet(false);
      }
      this.gameclassButton[0].ToggleSet(false);
    }
    // Info indexes map directly to infoButton slots. For example, 503 is slot 3. A slot that does
    // not hold an EditorButtonInput is ignored. Edits go to every selected object.
    if (functionIndex > EditorToolMenu.CTRL_INFO_BUTTON && functionIndex < EditorToolMenu.CTRL_INFO_BUTTON_FILE)
    {
      int infoSlot = functionIndex - EditorToolMenu.CTRL_INFO_BUTTON;
      // A toggled-on file-list slot is remembered, with its slot number, for the file entries 571
      // to 599.
      if (this.infoButton[infoSlot] is EditorButtonLoadInfo && this.infoButton[infoSlot].isToggledOn)
      {
        this.infoFileList = (EditorButtonLoadInfo) this.infoButton[infoSlot];
        this.infoFileList.infoButtonFunctionNumber = infoSlot;
      }
      // Only input fields take edits. The other fields are reset around the chosen one before its
      // value reaches every selected object.
      EditorButtonInput selectedButton = this.infoButton[infoSlot] as EditorButtonInput;
      if (selectedButton != null)
      {
        this.ResetInfoButtons(selectedButton);
        MidGame.editorLevelObj.objList.RecurseInfoBoxEditValue(infoSlot, selectedButton);
      }
    }
    // Example: 573 picks loadButtons[3]. A non-empty name is copied into the remembered file
    // field, the list is emptied, and onSelect commits the choice. infoFileList must already be
    // set.
    if (functionIndex > EditorToolMenu.CTRL_INFO_BUTTON_FILE && functionIndex < EditorToolMenu.CTRL_TILE_INFO)
    {
      int index = functionIndex - EditorToolMenu.CTRL_INFO_BUTTON_FILE;
      // Empty entries are ignored, so pressing a blank row changes nothing.
      if (!this.infoFileList.loadButtons[index].getName().Equals(string.Empty))
      {
        this.infoFileList.editText = this.infoFileList.loadButtons[index].getName();
        this.infoFileList.loadButtons[index].ToggleSet(false);
        this.infoFileList.FileBoxEmpty();
        this.infoFileList.onSelect();
        this.ResetInfoButtons();
      }
    }
    // Play saves through the main editor menu, clears publishTest and arms the countdown. Nothing
    // happens while PlayErrorUpdate blocks play.
    if (functionIndex == 1000 && this.allowGameplay)
    {
      MidGame.staticMidGame.editorMenuMain.outsideSave();
      MidGame.staticMidGame.publishTest = false;
      this.playRequiredState = 4;
    }
    // Play without saving only clears publishTest and arms the countdown.
    if (functionIndex == 1001 && this.allowGameplay)
    {
      MidGame.staticMidGame.publishTest = false;
      this.playRequiredState = 4;
    }
    // Any index above 600, including skin, play and Basic indexes, closes the count tree.
    if (functionIndex > EditorToolMenu.CTRL_TILE_INFO)
      this.tileInfoList[0].ToggleSet(false);
    // Skin entries 701 to 710 map to element index - 701 of both type arrays. For example 703 uses
    // wall type 14 and floor type 20.
    if (functionIndex > EditorToolMenu.CTRL_SKINS && functionIndex < EditorToolMenu.CTRL_SKINS + EditorToolMenu.SKINS_LIST && functionIndex - EditorToolMenu.CTRL_SKINS - 1 < EditorToolMenu.skinWallsType.Length)
    {
      // The static EditObjList.classRangeList is switched between the two arrays, so each retiling
      // pass runs with its own list in place. The last argument is false for walls and true for
      // floors.
      EditObjList.classRangeList = EditorToolMenu.skinWallsType;
      MidGame.editorLevelObj.objList.RecurseChangeTileSet(MidGame.editorLevelObj.objList, EditorToolMenu.skinWallsType[functionIndex - EditorToolMenu.CTRL_SKINS - 1], false);
      EditObjList.classRangeList = EditorToolMenu.skinFloorsType;
      MidGame.editorLevelObj.objList.RecurseChangeTileSet(MidGame.editorLevelObj.objList, EditorToolMenu.skinFloorsType[functionIndex - EditorToolMenu.CTRL_SKINS - 1], true);
    }
    // Parent flips its own toggle with ToggleThis as the last step of each press.
    if (!isParentTool)
      return;
    MidGame.staticMidGame.toolButtonTracker[EditorToolMenu.CTRL_PARENT_BUTTON].toolButton.ToggleThis();
  }

  /// <summary>
  /// True when any info slot from 1 up is an input field that is toggled on, meaning a field is
  /// being edited.
  /// </summary>
  public bool IsInfoSelected()
  {
    EditorButtonInput editorButtonInput = (EditorButtonInput) null;
    for (int index = 1; index < this.infoButton.Length; ++index)
    {
      // The local is cleared after each slot so a field from an earlier slot cannot answer for a
      // later one.
      if (this.infoButton[index] is EditorButtonInput)
        editorButtonInput = (EditorButtonInput) this.infoButton[index];
      if (editorButtonInput != null && editorButtonInput.isToggledOn)
        return true;
      editorButtonInput = (EditorButtonInput) null;
    }
    return false;
  }

  /// <summary>
  /// Switches off every info field except the chosen one and sets their waitToActivate to the
  /// chosen field's toggle. The header, a field named "Info" and input type 4 leave the fields
  /// alone.
  /// </summary>
  public void ResetInfoButtons(EditorButtonInput selectedButton)
  {
    // A null field, a field labelled "Info" or a field with inputType 4 returns at once.
    if (selectedButton == null || selectedButton.getName().Equals("Info") || selectedButton.inputType == 4)
      return;
    for (int index = 1; index < this.infoButton.Length; ++index)
    {
      // The direct cast requires every non-null slot from 1 up to be an EditorButtonInput.
      EditorButtonInput editorButtonInput = (EditorButtonInput) this.infoButton[index];
      if (editorButtonInput != null && (object) selectedButton != (object) editorButtonInput)
      {
        if (editorButtonInput.isToggledOn)
          editorButtonInput.ToggleThis();
        // While the chosen field is on, the others wait before they can activate again.
        editorButtonInput.waitToActivate = selectedButton.isToggledOn;
      }
    }
  }

  /// <summary>
  /// Converts the cursor from screen to world space with the inverse camera transform, then asks
  /// the given layer for the object at that point. It returns the match or null.
  /// </summary>
  public EditObj ObjLinkPosCheck(EditorLayerObj useLayer)
  {
    Vec2 cursorPos = new Vec2(InputUpdater.getX(), MidGame.GetInputY());
    // The converted point comes back through PigGameObj's shared scrapDrawVec1, so it must be
    // copied out before any other call overwrites it.
    PigGameObj.PrepScrapDrawVecsCameraPosInverse2(cursorPos);
    cursorPos.set(PigGameObj.scrapDrawVec1);
    // Only the given layer is searched, so objects in other layers are never offered as link
    // targets.
    EditObj editObj = useLayer.FindMatchInLayer(cursorPos.x, cursorPos.y);
    if (editObj != null)
      return editObj;
    return (EditObj) null;
  }

  /// <summary>
  /// Switches every info field off and clears their waitToActivate, with no exception for any slot.
  /// The same cast rule holds as in the overload.
  /// </summary>
  public void ResetInfoButtons()
  {
    for (int index = 1; index < this.infoButton.Length; ++index)
    {
      EditorButtonInput editorButtonInput = (EditorButtonInput) this.infoButton[index];
      if (editorButtonInput != null)
      {
        if (editorButtonInput.isToggledOn)
          editorButtonInput.ToggleThis();
        editorButtonInput.waitToActivate = false;
      }
    }
  }

  /// <summary>
  /// A middle-button release ends the select tool's drag and updates the header with how many
  /// objects are selected. Other buttons go to the base menu.
  /// </summary>
  public override bool touchUp(int screenX, int screenY, int pointer, int button)
  {
    // Button 2 is the middle mouse button; this handler and touchDown route it to the select tool.
    if (button == 2)
    {
      this.selectTool.touchUp(screenX, screenY, pointer, button);
      this.infoButtonSelectedUpdate(MidGame.editorLevelObj.objList.RecurseSelectCount());
      return true;
    }
    return base.touchUp(screenX, screenY, pointer, button);
  }

  /// <summary>
  /// Commits a pending link, closes the class tree when the click is outside its column, and passes
  /// middle-button presses to the select tool. It returns false for other buttons without calling
  /// the base menu.
  /// </summary>
  public override bool touchDown(int screenX, int screenY, int pointer, int button)
  {
    // While linking, a press commits the field, using defaultInt when the field is empty. A field
    // already switched off ends link mode instead.
    if (this.objLinkActive)
    {
      if (this.linkingButton.isToggledOn)
      {
        // An empty field would commit nothing, so its default number is written in first.
        if (this.linkingButton.editText == string.Empty)
        {
          int defaultInt = this.linkingButton.defaultInt;
          this.linkingButton.editText = defaultInt.ToString();
        }
        this.linkingButton.onSelect();
      }
      else
      {
        this.objLinkActive = false;
        this.linkingButton = (EditorButtonInput) null;
      }
    }
    // Only the x position matters here; clicks in any row are judged by column alone.
    float x = InputUpdater.getX();
    // The tree stays open only for origin.x - 40 < x < origin.x + 190. With the root expander at
    // 800, that is 760 to 990.
    if (!((double) x > (double) this.gameclassButton[0].expanderTreeOriginPos.x + -40.0 && (double) x < (double) this.gameclassButton[0].expanderTreeOriginPos.x - -40.0 + 150.0))
      MidGame.staticMidGame.editorToolMenu.gameclassButton[0].isToggledOn = false;
    // The class-tree test above has already run, so a middle click outside the column still closes
    // the tree.
    if (button == 2)
    {
      this.selectTool.touchDown(screenX, screenY, pointer, button);
      return true;
    }
    // Left and right presses are not consumed here.
    return false;
  }

  /// <summary>
  /// While the middle mouse button is held, drags extend the select tool's box; other drags go to
  /// the base menu.
  /// </summary>
  public override bool touchDragged(int screenX, int screenY, int pointer)
  {
    // Uses Unity's held-button check, since this handler receives no button argument.
    if (Input.GetMouseButton(2))
    {
      this.selectTool.touchDragged(screenX, screenY, pointer);
      return true;
    }
    return base.touchDragged(screenX, screenY, pointer);
  }

  /// <summary>
  /// Offers a scroll to the class tree, then the info box, then the count tree. The first that uses
  /// it ends the call, and only an unused scroll reaches the base menu.
  /// </summary>
  public override bool scrolled(int arg0, bool keyboardUsed)
  {
    // The class tree comes first, so when both are under the cursor it scrolls before the info
    // box.
    bool flag = this.gameclassButton[0].scrolled(arg0, keyboardUsed);
    if (!flag)
      flag = this.infoButton[0].scrolled(arg0, keyboardUsed);
    if (!flag)
    {
      flag = this.tileInfoList[0].scrolled(arg0, keyboardUsed);
      if (flag)
        return true;
    }
    else
      return flag;
    return base.scrolled(arg0, keyboardUsed);
  }
}
