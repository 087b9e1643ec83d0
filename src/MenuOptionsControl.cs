/*
 * Builds and runs the control options menu. LoadContent creates a calibration submenu, four
 * per-player remap submenus and the option buttons. ConnectButtons then gives each remap submenu
 * its player index and picks which buttons appear and in what order. Toggle and cycle buttons
 * carry a GenericButtonActioner whose function index callFunction dispatches on; callFunction
 * changes shared static settings on MidGame or on this class and rewrites the pressed button's
 * label to show the new value. resetMenu rereads several labels from those statics, and SetState
 * and MenuUpdate keep the yellow backdrop centred at full-screen size.
 */
using Rewired;
using UnityEngine;

public sealed class MenuOptionsControl : PigMenu
{
  /// <summary>
  /// One remap submenu and one opening button per player slot, so index i of each array belongs to
  /// player i+1. Both arrays must keep the same length, because LoadContent and ConnectButtons loop
  /// over controlsButton.Length and index remapMenu with the same counter.
  /// </summary>
  private MenuOptionsControlRemapAll[] remapMenu = new MenuOptionsControlRemapAll[4];
  private PigGameButtonSmall[] controlsButton = new PigGameButtonSmall[4];
  private PigGameButtonSmall remapButton;
  private PigGameButtonSmall mouseButton;
  private PigGameButtonSmall keyboardButton;
  private PigGameButtonSmall deadzoneBorderButton;
  private PigGameButtonSmall drawTouchpadsButton;
  private PigGameButtonSmall dottedLineButton;
  private PigGameButtonScrollH mouseSensitiveButton;
  private PigGameButtonSmall calibrationButton;
  private PigGameButtonSmall vibrationButton;
  private PigGameButtonSmall controllerButton;
  private PigGameButtonSmall backButton;
  public static int mouseStyle = MenuOptionsControl.MOUSESTYLE_DRAG;
  public static int keyStyle = MenuOptionsControl.KEYSTYLE_RELATIVE;
  /// <summary>
  /// Mouse style values double as indexes into mouseStyleStr. callFunction advances mouseStyle by
  /// one and wraps it to 0 when it reaches MOUSESTYLE_MAX.
  /// </summary>
  public static int MOUSESTYLE_DRAG = 0;
  public static int MOUSESTYLE_PUSH = 1;
  public static int MOUSESTYLE_MAX = 2;
  /// <summary>
  /// Keyboard style values index keyboardStyleStr and wrap at KEYSTYLE_MAX in the same way as the
  /// mouse styles.
  /// </summary>
  public static int KEYSTYLE_ABSOLUTE = 0;
  public static int KEYSTYLE_RELATIVE = 1;
  public static int KEYSTYLE_MAX = 2;
  /// <summary>
  /// Label keys passed to setNameAppend; the current value or style key is appended after them.
  /// </summary>
  private static string vibrationStr = "MENU_OPTIONS_CONTROLS_00_VIBRATION";
  private static string playerCTR1Str = "MENU_OPTIONS_CONTROLS_01_PLAYER";
  private static string playerCTR2Str = "MENU_OPTIONS_CONTROLS_02_CONTROLS";
  private static string mouseSensitivityStr = "MENU_OPTIONS_CONTROLS_05_SENSITIVITY";
  private static string dottedLineStr = "MENU_OPTIONS_CONTROLS_06_DOTTED";
  private static string controllerStr = "MENU_OPTIONS_CONTROLS_10_CONTROLLER";
  private static string mouseStr = "MENU_OPTIONS_CONTROLS_11_MOUSE";
  private static string[] mouseStyleStr = new string[2]
  {
    "MENU_OPTIONS_CONTROLS_110_STYLE_DRAG",
    "MENU_OPTIONS_CONTROLS_111_STYLE_PUSH"
  };
  private static string keyboardStr = "MENU_OPTIONS_CONTROLS_12_KEYBOARD";
  private static string[] keyboardStyleStr = new string[2]
  {
    "MENU_OPTIONS_CONTROLS_120_STYLE_ABSOLUTE",
    "MENU_OPTIONS_CONTROLS_121_STYLE_RELATIVE"
  };
  private static string deadzoneStr = "MENU_OPTIONS_CONTROLS_13_DEADZONE";
  private static string touchpadStr = "MENU_OPTIONS_CONTROLS_14_TOUCHPADS";
  private static string calibrateStr = "MENU_OPTIONS_CONTROLS_15_CALIBRATE";
  private static string[] keyboardMessageStrs = new string[3]
  {
    "MENU_OPTIONS_CONTROLS_122_REMAP_MESSAGE",
    "MENU_OPTIONS_CONTROLS_123_REMAP_MESSAGE",
    "MENU_OPTIONS_CONTROLS_124_REMAP_MESSAGE"
  };
  /// <summary>
  /// Function indices handed to GenericButtonActioner and matched in callFunction. Each action
  /// needs a distinct number, since the switch picks the action by this number alone.
  /// </summary>
  private const int MOUSESTYLE_BUTTON = 1;
  private const int KEYSTYLE_BUTTON = 2;
  private const int DEADZONE_BUTTON = 3;
  private const int MOUSE_SENSITIVITY_BUTTON = 4;
  private const int DRAW_TOUCHPADS_BUTTON = 5;
  private const int QUIT_BUTTON = 6;
  private const int REMAP_BUTTON = 7;
  private MenuOptionsControlRemapPad padMenu;
  private MenuCalibrateAll calibrationMenu;
  private const int CALIBRATION_MENU_BUTTON = 15;
  private const int DOTTED_LINE_BUTTON = 16;
  private const int VIBRATION_BUTTON = 17;
  private const int CONTROLLER_BUTTON = 18;
  private const int MOUSE_SENSITIVITY_BUTTON_LEFT = 25;
  private bool progressErased;

  /// <summary>
  /// Only sets base-menu display flags here; the buttons and submenus are created later in
  /// LoadContent.
  /// </summary>
  public MenuOptionsControl()
  {
    this.allowControlsRealtimeUpdate = false;
    this.doesTransition = false;
    this.centerBox = PigGameExpandBack.BOX_TYPE.YELLOW;
    this.centerBoxAutoPos = false;
    this.drawBackgroundSprite = false;
  }

  public override void SetState(int newState)
  {
    base.SetState(newState);
    // Only the start-up state is handled here. It points the shared yellow backdrop at the screen
    // centre at full-screen size; at 1920x1080 that is position (960, 540) and size (1920, 1080).
    switch (this.currentState)
    {
      case STATE_START_UP:
        MidGame.backAreaYellow.SetTargetPos((float) CalnoLioBase.GameWidth * 0.5f, (float) CalnoLioBase.GameHeight * 0.5f);
        MidGame.backAreaYellow.SetTargetSize((float) CalnoLioBase.GameWidth * 1f, (float) CalnoLioBase.GameHeight * 1f);
        break;
    }
  }

  public override void LoadContent()
  {
    base.LoadContent();
    // Submenus are built and loaded before the buttons that open them because GoToMenuActioner
    // receives the menu reference at construction, and building them later would hand it null.
    // Each child gets setParentMenu before its LoadContent, since the remap submenu's LoadContent
    // reads parentMenu for its back button.
    this.calibrationMenu = new MenuCalibrateAll();
    this.calibrationMenu.setParentMenu((PigMenu) this);
    this.calibrationMenu.LoadContent();
    for (int index = 0; index < this.remapMenu.Length; ++index)
    {
      this.remapMenu[index] = new MenuOptionsControlRemapAll();
      this.remapMenu[index].setParentMenu((PigMenu) this);
      this.remapMenu[index].LoadContent();
    }
    this.buttonManager = new ButtonPositionManager((MenuBase) this);
    this.buttonManager.setSpacing(0.0f, PigMenu.buttonSpacing);
    // Buttons stack from a point centred horizontally and 400 units above the vertical centre; at
    // 1920x1080 that is (960, 140). The integer division runs before the float cast.
    this.buttonManager.DrawOffset().set((float) (CalnoLioBase.GameWidth / 2), (float) (CalnoLioBase.GameHeight / 2 - 400));
    this.setButtonManager(this.buttonManager);
    // The mouse and keyboard style buttons start with the DRAG and RELATIVE keys. callFunction
    // replaces these labels each time a style is cycled.
    this.mouseButton = new PigGameButtonSmall((MenuBase) this, MenuOptionsControl.mouseStr, new FontDrawer(MidGame.talkFont), (ButtonActioner) new GenericButtonActioner(MOUSESTYLE_BUTTON, 0), 0);
    this.mouseButton.setNameAppend(MenuOptionsControl.mouseStr, " ", MenuOptionsControl.mouseStyleStr[0]);
    this.keyboardButton = new PigGameButtonSmall((MenuBase) this, MenuOptionsControl.keyboardStr, new FontDrawer(MidGame.talkFont), (ButtonActioner) new GenericButtonActioner(KEYSTYLE_BUTTON, 0), 0);
    this.keyboardButton.setNameAppend(MenuOptionsControl.keyboardStr, " ", MenuOptionsControl.keyboardStyleStr[1]);
    for (int index = 0; index < this.controlsButton.Length; ++index)
    {
      this.controlsButton[index] = new PigGameButtonSmall((MenuBase) this, MenuOptionsControl.playerCTR1Str, new FontDrawer(MidGame.talkFont), (ButtonActioner) new GoToMenuActioner((PigMenu) this.remapMenu[index]), 0);
      // The label is the player key, the 1-based number, then the controls key; index 0 puts " 1 "
      // between the two keys.
      this.controlsButton[index].setNameAppend(MenuOptionsControl.playerCTR1Str, " " + (index + 1).ToString() + " ", MenuOptionsControl.playerCTR2Str);
    }
    this.deadzoneBorderButton = new PigGameButtonSmall((MenuBase) this, MenuOptionsControl.deadzoneStr, new FontDrawer(MidGame.talkFont), (ButtonActioner) new GenericButtonActioner(DEADZONE_BUTTON, 0), 0);
    // Value-showing buttons append the current MidGame value through ToString, so booleans show as
    // True or False and the dead zone border as its stored number.
    this.deadzoneBorderButton.setNameAppend(MenuOptionsControl.deadzoneStr, " " + MidGame.deadZoneBorder.ToString());
    this.dottedLineButton = new PigGameButtonSmall((MenuBase) this, MenuOptionsControl.dottedLineStr, new FontDrawer(MidGame.talkFont), (ButtonActioner) new GenericButtonActioner(DOTTED_LINE_BUTTON, 0), 0);
    this.dottedLineButton.setNameAppend(MenuOptionsControl.dottedLineStr, " " + MidGame.drawDottedLine.ToString());
    this.dottedLineButton.leftRightStickToggle = true;
    this.vibrationButton = new PigGameButtonSmall((MenuBase) this, MenuOptionsControl.vibrationStr, new FontDrawer(MidGame.talkFont), (ButtonActioner) new GenericButtonActioner(VIBRATION_BUTTON, 0), 0);
    this.vibrationButton.setNameAppend(MenuOptionsControl.vibrationStr, " " + MidGame.controllerVibration.ToString());
    this.vibrationButton.leftRightStickToggle = true;
    // The scroll button takes three actioners. The first, MOUSE_SENSITIVITY_BUTTON_LEFT, lowers
    // sensitivity in callFunction; the other two both raise it through MOUSE_SENSITIVITY_BUTTON.
    this.mouseSensitiveButton = new PigGameButtonScrollH((PigMenu) this, MenuOptionsControl.mouseSensitivityStr, new FontDrawer(MidGame.talkFont), (ButtonActioner) new GenericButtonActioner(MOUSE_SENSITIVITY_BUTTON_LEFT, 0), (ButtonActioner) new GenericButtonActioner(MOUSE_SENSITIVITY_BUTTON, 0), (ButtonActioner) new GenericButtonActioner(MOUSE_SENSITIVITY_BUTTON, 0), 0);
    this.mouseSensitiveButton.setNameAppend(MenuOptionsControl.mouseSensitivityStr, " " + MidGame.mouseSensitivity.ToString());
    this.mouseSensitiveButton.LoadContent();
    this.drawTouchpadsButton = new PigGameButtonSmall((MenuBase) this, MenuOptionsControl.touchpadStr, new FontDrawer(MidGame.talkFont), (ButtonActioner) new GenericButtonActioner(DRAW_TOUCHPADS_BUTTON, 0), 0);
    this.drawTouchpadsButton.setNameAppend(MenuOptionsControl.touchpadStr, " " + MidGame.drawTouchPads.ToString());
    this.calibrationButton = new PigGameButtonSmall((MenuBase) this, MenuOptionsControl.calibrateStr, new FontDrawer(MidGame.talkFont), (ButtonActioner) new GoToMenuActioner((PigMenu) this.calibrationMenu), 0);
    // The back button captures whatever parentMenu holds at this moment, so setParentMenu has to
    // be called before LoadContent.
    this.backButton = new PigGameButtonSmall((MenuBase) this, MenuOptions.backStr, new FontDrawer(MidGame.talkFont), (ButtonActioner) new GoToMenuActioner(this.parentMenu), 0);
    // Runs last, once every button and submenu exists, since it adds the buttons to the list and
    // calls into each remap submenu.
    this.ConnectButtons();
  }

  public void ConnectButtons()
  {
    // Gives remap submenu i player index i, which that submenu uses for its label, its control
    // setting and its pad submenu.
    for (int index = 0; index < this.controlsButton.Length; ++index)
      this.remapMenu[index].ConnectButtons(index);
    // Dotted line and vibration labels are refreshed from the current MidGame flags before the
    // buttons are listed.
    this.dottedLineButton.setNameAppend(MenuOptionsControl.dottedLineStr, " " + MidGame.drawDottedLine.ToString());
    this.vibrationButton.setNameAppend(MenuOptionsControl.vibrationStr, " " + MidGame.controllerVibration.ToString());
    // Both branches add the same buttons in the same order. The only difference is under the front
    // menu on desktop with rmpshkrSpecial set: there the calibration button, not vibration,
    // becomes the first selected button.
    if (this.parentMenu == MidGame.staticMidGame.startGameMenu.frontMenu)
    {
      this.addButton((ButtonBase) this.vibrationButton);
      // Desktop order is vibration, optional calibration, the four player buttons, mouse
      // sensitivity, dotted line, then back. Other platforms get vibration, dead zone, touchpads,
      // then back.
      if (MidGame.IsDesktopPC())
      {
        if (EnvironmentAdapter.rmpshkrSpecial)
          this.addButton((ButtonBase) this.calibrationButton);
        for (int index = 0; index < this.controlsButton.Length; ++index)
          this.addButton((ButtonBase) this.controlsButton[index]);
        this.addButton((ButtonBase) this.mouseSensitiveButton);
        this.addButton((ButtonBase) this.dottedLineButton);
        this.addButton((ButtonBase) this.backButton);
        // Vertical links are built after every addButton call so the chain covers the whole list,
        // and the scroll button's extra connections come after that linking.
        this.LinkAllButtonsVertically();
        this.mouseSensitiveButton.ConnectButtonsExtra();
        this.SetBackButton((ButtonBase) this.backButton);
        if (EnvironmentAdapter.rmpshkrSpecial)
          this.SetFirstButton((ButtonBase) this.calibrationButton);
        else
          this.SetFirstButton((ButtonBase) this.vibrationButton);
      }
      else
      {
        this.addButton((ButtonBase) this.deadzoneBorderButton);
        this.addButton((ButtonBase) this.drawTouchpadsButton);
        this.addButton((ButtonBase) this.backButton);
        this.LinkAllButtonsVertically();
        this.SetBackButton((ButtonBase) this.backButton);
        this.SetFirstButton((ButtonBase) this.vibrationButton);
      }
    }
    else
    {
      this.addButton((ButtonBase) this.vibrationButton);
      if (MidGame.IsDesktopPC())
      {
        if (EnvironmentAdapter.rmpshkrSpecial)
          this.addButton((ButtonBase) this.calibrationButton);
        for (int index = 0; index < this.controlsButton.Length; ++index)
          this.addButton((ButtonBase) this.controlsButton[index]);
        this.addButton((ButtonBase) this.mouseSensitiveButton);
        this.addButton((ButtonBase) this.dottedLineButton);
        this.addButton((ButtonBase) this.backButton);
        this.LinkAllButtonsVertically();
        this.mouseSensitiveButton.ConnectButtonsExtra();
        this.SetBackButton((ButtonBase) this.backButton);
        this.SetFirstButton((ButtonBase) this.vibrationButton);
      }
      else
      {
        this.addButton((ButtonBase) this.deadzoneBorderButton);
        this.addButton((ButtonBase) this.drawTouchpadsButton);
        this.addButton((ButtonBase) this.backButton);
        this.LinkAllButtonsVertically();
        this.SetBackButton((ButtonBase) this.backButton);
        this.SetFirstButton((ButtonBase) this.vibrationButton);
      }
    }
    // Widening runs once every button is in the list.
    this.MakeButtonsWide();
  }

  public override void resetMenu()
  {
    base.resetMenu();
    this.progressErased = false;
    // Stretches the layout to the game width and rereads dotted line, vibration and sensitivity
    // from MidGame, so the labels match values changed elsewhere. The last remembered button is
    // then reselected if there is one.
    this.buttonManager.setWidth(BaseObj.GetCastGame<MidGame>().getWidth());
    this.dottedLineButton.setNameAppend(MenuOptionsControl.dottedLineStr, " " + MidGame.drawDottedLine.ToString());
    this.vibrationButton.setNameAppend(MenuOptionsControl.vibrationStr, " " + MidGame.controllerVibration.ToString());
    this.mouseSensitiveButton.setNameAppend(MenuOptionsControl.mouseSensitivityStr, " " + MidGame.mouseSensitivity.ToString());
    if (this.lastButton == null)
      return;
    this.setCurrentButton(this.lastButton);
  }

  public override void MenuUpdate(FrameTime frameTime)
  {
    base.MenuUpdate(frameTime);
    // Outside the start-up and active states the backdrop is left alone. Within them it is
    // re-targeted every frame to the same centre and size that SetState sets.
    if (this.currentState != STATE_START_UP && this.currentState != STATE_ACTIVE)
      return;
    MidGame.backAreaYellow.SetTargetPos((float) CalnoLioBase.GameWidth * 0.5f, (float) CalnoLioBase.GameHeight * 0.5f);
    MidGame.backAreaYellow.SetTargetSize((float) CalnoLioBase.GameWidth * 1f, (float) CalnoLioBase.GameHeight * 1f);
  }

  public override void MenuDraw()
  {
    base.MenuDraw();
    PigGameObj.scrapDrawVec1.set((float) (CalnoLioBase.GameWidth / 2 - 400), (float) CalnoLioBase.GameHeight * 0.5f - 250f);
    MidGame.staticMidGame.getFont(3).Scale(0.7f);
  }

  public override void callFunction(ButtonActioner actioner)
  {
    // The cast assumes every actioner routed here is a GenericButtonActioner; any other type
    // throws InvalidCastException. Indices with no matching case do nothing.
    switch (((GenericButtonActioner) actioner).functionIndex)
    {
      case MOUSESTYLE_BUTTON:
        // Cycles the mouse style: 0 becomes 1, and 1 becomes 2, which wraps to 0. Both styles turn
        // on mouse destination and direct movement; only PUSH also turns on dpad touch controls.
        ++MenuOptionsControl.mouseStyle;
        if (MenuOptionsControl.mouseStyle >= MenuOptionsControl.MOUSESTYLE_MAX)
          MenuOptionsControl.mouseStyle = 0;
        if (MenuOptionsControl.mouseStyle == MenuOptionsControl.MOUSESTYLE_DRAG)
        {
          MidGame.staticMidGame.mouseDestinationControls = true;
          MidGame.staticMidGame.directMoveControls = true;
          MidGame.staticMidGame.dpadTouchControls = false;
          this.mouseButton.setNameAppend(MenuOptionsControl.mouseStr, " ", MenuOptionsControl.mouseStyleStr[MenuOptionsControl.MOUSESTYLE_DRAG]);
          break;
        }
        if (MenuOptionsControl.mouseStyle != MenuOptionsControl.MOUSESTYLE_PUSH)
          break;
        MidGame.staticMidGame.mouseDestinationControls = true;
        MidGame.staticMidGame.directMoveControls = true;
        MidGame.staticMidGame.dpadTouchControls = true;
        this.mouseButton.setNameAppend(MenuOptionsControl.mouseStr, " ", MenuOptionsControl.mouseStyleStr[MenuOptionsControl.MOUSESTYLE_PUSH]);
        break;
      case KEYSTYLE_BUTTON:
        // Cycles between absolute and relative keyboard styles the same way and mirrors the choice
        // into relativeKeyControls.
        ++MenuOptionsControl.keyStyle;
        if (MenuOptionsControl.keyStyle >= MenuOptionsControl.KEYSTYLE_MAX)
          MenuOptionsControl.keyStyle = 0;
        if (MenuOptionsControl.keyStyle == MenuOptionsControl.KEYSTYLE_ABSOLUTE)
        {
          this.keyboardButton.setNameAppend(MenuOptionsControl.keyboardStr, " ", MenuOptionsControl.keyboardStyleStr[MenuOptionsControl.KEYSTYLE_ABSOLUTE]);
          MidGame.staticMidGame.relativeKeyControls = false;
          break;
        }
        if (MenuOptionsControl.keyStyle != MenuOptionsControl.KEYSTYLE_RELATIVE)
          break;
        this.keyboardButton.setNameAppend(MenuOptionsControl.keyboardStr, " ", MenuOptionsControl.keyboardStyleStr[MenuOptionsControl.KEYSTYLE_RELATIVE]);
        MidGame.staticMidGame.relativeKeyControls = true;
        break;
      case DEADZONE_BUTTON:
        // Any positive border goes to 0, and 0 or a negative border goes to 100. The dead zone
        // modifier is recalculated right after so it matches the new border.
        if (MidGame.deadZoneBorder > 0)
          MidGame.deadZoneBorder = 0;
        else
          MidGame.deadZoneBorder = 100;
        MidGame.staticMidGame.CalculateDeadZoneMod();
        this.deadzoneBorderButton.setNameAppend(MenuOptionsControl.deadzoneStr, " " + MidGame.deadZoneBorder.ToString());
        break;
      case MOUSE_SENSITIVITY_BUTTON:
        // Truncates to tenths, adds 0.1 and wraps to 0.1 past 1.0. For example, 0.55 times 10 is
        // 5.5, truncated to 5, giving 0.5 and then 0.6; 1.0 gives 1.1, which is above 1.05 and
        // wraps to 0.1. The 1.05 limit lets a sum that lands slightly above 1.0 through float
        // rounding still count as 1.0.
        float stepUp = 0.1f;
        MidGame.mouseSensitivity *= 10f;
        int tenthsUp = (int) MidGame.mouseSensitivity;
        MidGame.mouseSensitivity = (float) tenthsUp / 10f;
        MidGame.mouseSensitivity += stepUp;
        if ((double) MidGame.mouseSensitivity > 1.04999995231628)
          MidGame.mouseSensitivity = 0.1f;
        this.mouseSensitiveButton.setNameAppend(MenuOptionsControl.mouseSensitivityStr, " " + MidGame.mouseSensitivity.ToString());
        break;
      case DRAW_TOUCHPADS_BUTTON:
        // Each toggle case flips a MidGame flag and rewrites the label so it shows the new True or
        // False.
        MidGame.drawTouchPads = !MidGame.drawTouchPads;
        this.drawTouchpadsButton.setNameAppend(MenuOptionsControl.touchpadStr, " " + MidGame.drawTouchPads.ToString());
        break;
      case REMAP_BUTTON:
        // Looks for the first player, by Rewired index, whose Confirm action went down this frame
        // and hands that index to padMenu. If none did, padMenu keeps its previous index, and the
        // pad submenu is opened either way.
        for (int playerIndex = 0; playerIndex < ReInput.players.playerCount; ++playerIndex)
        {
          if (ReInput.players.GetPlayer(playerIndex).GetButtonDown("Confirm"))
          {
            this.padMenu.playerIndex = playerIndex;
            break;
          }
        }
        this.setSubMenuDoShutdown((PigMenu) this.padMenu);
        break;
      case DOTTED_LINE_BUTTON:
        MidGame.drawDottedLine = !MidGame.drawDottedLine;
        this.dottedLineButton.setNameAppend(MenuOptionsControl.dottedLineStr, " " + MidGame.drawDottedLine.ToString());
        break;
      case VIBRATION_BUTTON:
        MidGame.controllerVibration = !MidGame.controllerVibration;
        this.vibrationButton.setNameAppend(MenuOptionsControl.vibrationStr, " " + MidGame.controllerVibration.ToString());
        break;
      case CONTROLLER_BUTTON:
        MidGame.staticMidGame.ShowControllerSelect(true);
        break;
      case MOUSE_SENSITIVITY_BUTTON_LEFT:
        // Mirror of the raise case: truncates to tenths, subtracts 0.1 and wraps to 1.0 below 0.1.
        // So 0.75 gives 0.7 and then 0.6, while 0.1 gives 0.0, which wraps to 1.0.
        float stepDown = 0.1f;
        MidGame.mouseSensitivity *= 10f;
        int tenthsDown = (int) MidGame.mouseSensitivity;
        MidGame.mouseSensitivity = (float) tenthsDown / 10f;
        MidGame.mouseSensitivity -= stepDown;
        if ((double) MidGame.mouseSensitivity < 0.100000001490116)
          MidGame.mouseSensitivity = 1f;
        this.mouseSensitiveButton.setNameAppend(MenuOptionsControl.mouseSensitivityStr, " " + MidGame.mouseSensitivity.ToString());
        break;
    }
  }
}
