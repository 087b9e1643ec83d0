/*
 * Holds the remap options for one player. The top button shows and cycles that player's control
 * type, and two more buttons open the pad and keyboard remap submenus. LoadContent builds both
 * submenus and the fixed buttons. ConnectButtons must follow it; it binds the menu to a player
 * index and fills the button list. resetMenu clears the list, calls ConnectButtons again and
 * refreshes the control type label, while callFunction steps the player's setting through 13
 * values and passes the resulting type to MidGame.UpdateControlType.
 */
using UnityEngine;

public sealed class MenuOptionsControlRemapAll : PigMenu
{
  /// <summary>
  /// Label keys indexed by a player's control setting, 0 to 12. The last entry is the auto-select
  /// setting, which callFunction turns into a per-player control type.
  /// </summary>
  public static string[] controlTypeStrs = new string[13]
  {
    "CONTROL_MOUSE",
    "CONTROL_KEYBOARD",
    "CONTROL_KEYBOARD_MOUSE",
    "CONTROL_CONTROLLER_PAD1",
    "CONTROL_CONTROLLER_PAD2",
    "CONTROL_CONTROLLER_PAD3",
    "CONTROL_CONTROLLER_PAD4",
    "CONTROL_CONTROLLER_PAD5",
    "CONTROL_CONTROLLER_PAD6",
    "CONTROL_CONTROLLER_PAD7",
    "CONTROL_CONTROLLER_PAD8",
    "NO_INPUT",
    "CONTROL_AUTO_SELECT"
  };
  private static string controllerStr = "MENU_CONTROL_REMAP_PADS";
  private static string keyboardStr = "MENU_CONTROL_REMAP_KEYBOARD_MOUSE";
  /// <summary>
  /// Player slot, 0 to 3, set by ConnectButtons and also pushed to the pad submenu.
  /// </summary>
  public int playerIndex;
  private PigGameButtonSmall controllerButton;
  private PigGameButtonSmall keyboardButton;
  private PigGameButtonSmall backButton;
  private PigGameButtonSmall controlsButton;
  private MenuOptionsControlRemapPad padMenu;
  private MenuOptionsControlRemapKeyboard keyboardMenu;
  private const int CONTROLS_BUTTON = 1;
  private const int KEYBOARD_BUTTON = 2;
  /// <summary>
  /// Per-player function indices: the button for slot i uses 11 + i, and callFunction subtracts 11
  /// to recover i.
  /// </summary>
  private const int CONTROL_STYLE_BUTTON_PLAYER1 = 11;
  private const int CONTROL_STYLE_BUTTON_PLAYER2 = 12;
  private const int CONTROL_STYLE_BUTTON_PLAYER3 = 13;
  private const int CONTROL_STYLE_BUTTON_PLAYER4 = 14;
  private const int QUIT_BUTTON = 16;

  public MenuOptionsControlRemapAll()
  {
    this.drawRunningGame = true;
    this.updateGame = true;
    this.doesTransition = false;
    this.centerBox = PigGameExpandBack.BOX_TYPE.YELLOW;
    this.centerBoxAutoPos = false;
    this.drawBackgroundSprite = false;
  }

  public override void SetState(int newState)
  {
    base.SetState(newState);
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
    // Submenus exist before the buttons that open them, since GoToMenuActioner takes the reference
    // at construction.
    this.padMenu = new MenuOptionsControlRemapPad();
    this.padMenu.setParentMenu((PigMenu) this);
    this.padMenu.LoadContent();
    this.keyboardMenu = new MenuOptionsControlRemapKeyboard();
    this.keyboardMenu.setParentMenu((PigMenu) this);
    this.keyboardMenu.LoadContent();
    this.buttonManager = new ButtonPositionManager((MenuBase) this);
    this.buttonManager.setSpacing(0.0f, PigMenu.buttonSpacing);
    this.buttonManager.DrawOffset().set((float) (CalnoLioBase.GameWidth / 2), (float) (CalnoLioBase.GameHeight / 2 - 400));
    this.setButtonManager(this.buttonManager);
    this.controllerButton = new PigGameButtonSmall((MenuBase) this, MenuOptionsControlRemapAll.controllerStr, new FontDrawer(MidGame.talkFont), (ButtonActioner) new GoToMenuActioner((PigMenu) this.padMenu), 0);
    this.keyboardButton = new PigGameButtonSmall((MenuBase) this, MenuOptionsControlRemapAll.keyboardStr, new FontDrawer(MidGame.talkFont), (ButtonActioner) new GoToMenuActioner((PigMenu) this.keyboardMenu), 0);
    this.backButton = new PigGameButtonSmall((MenuBase) this, "Back_Button", new FontDrawer(MidGame.talkFont), (ButtonActioner) new GoToMenuActioner(this.parentMenu), 0);
  }

  public void ConnectButtons(int newIndex)
  {
    // lastButton is saved on entry and restored at the end, so rebuilding the list keeps the
    // remembered selection.
    ButtonBase lastButton = this.lastButton;
    this.playerIndex = newIndex;
    this.padMenu.playerIndex = this.playerIndex;
    // The control type button is created only on the first call, so its function index stays fixed
    // to the player index from that call.
    if (this.controlsButton == null)
      this.controlsButton = new PigGameButtonSmall((MenuBase) this, "MENU_OPTIONS_CONTROLS_01_PLAYER", new FontDrawer(MidGame.talkFont), (ButtonActioner) new GenericButtonActioner(CONTROL_STYLE_BUTTON_PLAYER1 + this.playerIndex, 0), 0);
    this.addButton((ButtonBase) this.controlsButton);
    this.addButton((ButtonBase) this.controllerButton);
    this.addButton((ButtonBase) this.keyboardButton);
    this.addButton((ButtonBase) this.backButton);
    this.LinkAllButtonsVertically();
    this.SetBackButton((ButtonBase) this.backButton);
    this.SetFirstButton((ButtonBase) null);
    // The first selected button is the pad remap button, not the control type button above it.
    this.SetFirstButton((ButtonBase) this.controllerButton);
    this.MakeButtonsWide();
    this.lastButton = lastButton;
  }

  public override void resetMenu()
  {
    base.resetMenu();
    // The list and layout are cleared before ConnectButtons adds the four buttons again, so
    // repeated resets do not stack duplicates.
    this.buttonList.Clear();
    this.buttonManager.reset();
    this.setCurrentButton((ButtonBase) null);
    this.ConnectButtons(this.playerIndex);
    this.buttonManager.setWidth(BaseObj.GetCastGame<MidGame>().getWidth());
    this.ControlsOptionUpdated();
    if (this.lastButton == null)
      return;
    this.setCurrentButton(this.lastButton);
  }

  public void ControlsOptionUpdated()
  {
    // The label is the player key, the 1-based number, the controls key and the type key. For
    // player index 1 with setting 3 it shows " 2 " and CONTROL_CONTROLLER_PAD1. The setting must
    // stay within 0 to 12 to index controlTypeStrs.
    this.controlsButton.setNameAppend("MENU_OPTIONS_CONTROLS_01_PLAYER", " " + (this.playerIndex + 1).ToString() + " ", "CONTROLS_TEXT", " ", MenuOptionsControlRemapAll.controlTypeStrs[(int) MidGame.controlSettingPlayer[this.playerIndex]]);
  }

  public override void MenuUpdate(FrameTime frameTime)
  {
    base.MenuUpdate(frameTime);
    if (this.currentState != STATE_START_UP && this.currentState != STATE_ACTIVE)
      return;
    MidGame.backAreaYellow.SetTargetPos((float) CalnoLioBase.GameWidth * 0.5f, (float) CalnoLioBase.GameHeight * 0.5f);
    MidGame.backAreaYellow.SetTargetSize((float) CalnoLioBase.GameWidth * 1f, (float) CalnoLioBase.GameHeight * 1f);
  }

  public override void MenuDraw()
  {
    base.MenuDraw();
  }

  public override void callFunction(ButtonActioner actioner)
  {
    int functionIndex = ((GenericButtonActioner) actioner).functionIndex;
    switch (functionIndex)
    {
      case CONTROL_STYLE_BUTTON_PLAYER1:
      case CONTROL_STYLE_BUTTON_PLAYER2:
      case CONTROL_STYLE_BUTTON_PLAYER3:
      case CONTROL_STYLE_BUTTON_PLAYER4:
        // Indices 11 to 14 map to slots 0 to 3. The setting steps by one and wraps from 13 to 0,
        // so 12 becomes 0 on the next press.
        int index = functionIndex - CONTROL_STYLE_BUTTON_PLAYER1;
        ++MidGame.controlSettingPlayer[index];
        if (MidGame.controlSettingPlayer[index] >= (sbyte) 13)
          MidGame.controlSettingPlayer[index] = (sbyte) 0;
        // Auto select (12) stores 3 plus the slot as the control type, for example 5 for slot 2.
        // Every other setting is stored as its own number.
        if (MidGame.controlSettingPlayer[index] == (sbyte) 12)
          MidGame.controlTypePlayer[index] = 3 + index;
        else
          MidGame.controlTypePlayer[index] = (int) MidGame.controlSettingPlayer[index];
        // MidGame applies the new type for this slot, then the label is rewritten to show the new
        // setting.
        MidGame.UpdateControlType(index);
        this.ControlsOptionUpdated();
        break;
    }
  }
}
