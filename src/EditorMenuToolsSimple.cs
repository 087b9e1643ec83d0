/*
 * Runs the side tool column of the simple level editor: exit, re-centre, eraser and picker
 * buttons, plus a game-mode panel whose three option buttons cycle the goal type, the goal amount
 * and the player count. LoadContent builds the buttons, and ConnectButtons registers them and lays
 * them out. When the panel opens, SetSubState moves the option buttons into the tool buttons'
 * menuPos slots, and it moves them back when the panel closes. Presses reach callFunction by
 * actioner index, and mode and goal choices are written into GameModeEditor.lastGameModeEditor as
 * gameMode and timeLimit, sometimes spawning tracked helper objects around the first player start.
 * MenuUpdate runs each frame to handle back input, close the panel and drive the eraser and picker
 * from static flags.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// The constructor stores the new instance in staticThis, so the most recently constructed menu is
/// the one other code reaches statically.
/// </summary>
public sealed class EditorMenuToolsSimple : EditorMenuBase
  {
    public EditorMenuToolsSimple()
    {
      this.updateGame = true;
      this.drawRunningGame = true;
      this.drawBackgroundSprite = false;
      EditorMenuToolsSimple.staticThis = this;
    }
	
    /// <summary>
    /// An exit request only closes the option panel here, and it goes through SetSubState so the
    /// tool buttons return to their slots.
    /// </summary>
    public void PlayerWantsExit()
    {
      this.SetSubState(EditorMenuToolsSimple.SUB_STATE_NONE);
    }
	
    /// <summary>
    /// Records the old state and resets the timer, then adjusts the layout in two passes. Leaving
    /// state 1 moves home, eraser and picker back to their saved menuPos slots and stops the mode
    /// button from stealing focus. Entering state 1 moves option button i onto menuPos[i].
    /// </summary>
    public void SetSubState(int newState)
    {
      this.subStateOld = this.subState;
      this.subState = newState;
      this.subStateTimer = 0.0f;
      switch (this.subStateOld)
      {
        case 1:
        this.gmOptionsButton.stealsFocus = false;
        // Slot 2 is home, slot 1 is eraser and slot 0 is picker. These indices must match
        // ConnectButtons and the order of gmOptionsButtonList.
        this.homeButton.DrawOffset(this.menuPos[2]);
        this.eraserButton.DrawOffset(this.menuPos[1]);
        this.dropperButton.DrawOffset(this.menuPos[0]);
        break;
      }
	  
      switch (this.subState)
      {
        case 1:
        // Goal type takes slot 0, goal amount slot 1 and players slot 2, which are the places of
        // picker, eraser and home.
        for (int index = 0; index < this.gmOptionsButtonList.Length; ++index)
        {
          if (this.gmOptionsButtonList[index] != null)
            this.gmOptionsButtonList[index].DrawOffset(this.menuPos[index]);
        }
        break;
      }
	  
      // This must come after subState is assigned because it reads the new state. On entering
      // options it also refreshes the mode labels, which can spawn or delete helper objects.
      this.ToggleSideOptions();
    }
	
    /// <summary>
    /// Builds every button once, then hands registration and placement to ConnectButtons. resetMenu
    /// repeats only the ConnectButtons part.
    /// </summary>
    public override void LoadContent()
    {
      base.LoadContent();
      this.buttonManager = new ButtonPositionManager((PigMenu) this);
	  
      this.buttonManager.setSpacing(0.0f, PigMenu.buttonSpacing);
	  
      this.buttonManager.setAlignment(5);
	  
      this.setButtonManager(this.buttonManager);
	  
      // This fixed size is shared by the four tool buttons. The option buttons are forced to 200
      // by 50 in ConnectButtons instead.
      float buttonWidth = 100f;
      float buttonHeight = 80f;
	  
      // The first GenericButtonActioner argument is the function index that callFunction switches
      // on. Indices 0 to 7 here match the *_BUTTON constants.
      this.exitButton = new EditorButtonSimple(PigGameBase.mainSpriteImage, (PigMenu) this, "Exit", new FontDrawer(MidGame.talkFont), (ButtonActioner) new GenericButtonActioner(0, 0), 0, KeyCode.None, -1);
      this.exitButton.buttonGraphic = new SpriteObj(PigGameButton.defaultBackTexture, "editor exit door");
      this.exitButton.buttonGraphic.origin.set(0.5f, 0.5f);
      this.exitButton.buttonGraphic.Scale(1.5f, 1.5f);
      this.exitButton.SetTextOffset(0.0f, 50f);
      this.exitButton.SetGraphicsOffset(0.0f, -20f);
      this.exitButton.SetForceSize(buttonWidth, buttonHeight);
      // Exit and home keep this setting. For eraser and picker, MenuUpdate rewrites it every frame
      // from the MidGame mode flags.
      this.exitButton.textOnlyFocus = true;
	  
      this.homeButton = new EditorButtonSimple(PigGameBase.mainSpriteImage, (PigMenu) this, "To Center", new FontDrawer(MidGame.talkFont), (ButtonActioner) new GenericButtonActioner(1, 0), 0, KeyCode.Space, -1);
      this.homeButton.buttonGraphic = new SpriteObj(PigGameButton.defaultBackTexture, "editor home button");
      this.homeButton.buttonGraphic.origin.set(0.5f, 0.5f);
      this.homeButton.buttonGraphic.Scale(1.5f, 1.5f);
      this.homeButton.SetTextOffset(0.0f, 50f);
      this.homeButton.SetGraphicsOffset(0.0f, -20f);
      this.homeButton.SetForceSize(buttonWidth, buttonHeight);
      this.homeButton.textOnlyFocus = true;
	  
      this.eraserButton = new EditorButtonSimple(PigGameBase.mainSpriteImage, (PigMenu) this, "Eraser", new FontDrawer(MidGame.talkFont), (ButtonActioner) new GenericButtonActioner(2, 0), 0, KeyCode.None, -1);
      this.eraserButton.buttonGraphic = new SpriteObj(PigGameButton.defaultBackTexture, "editor eraser button");
      this.eraserButton.buttonGraphic.origin.set(0.5f, 0.5f);
      this.eraserButton.buttonGraphic.Scale(1.5f, 1.5f);
      this.eraserButton.SetTextOffset(0.0f, 50f);
      this.eraserButton.SetGraphicsOffset(0.0f, -20f);
      this.eraserButton.SetForceSize(buttonWidth, buttonHeight);
      this.eraserButton.textOnlyFocus = true;
	  
      this.dropperButton = new EditorButtonSimple(PigGameBase.mainSpriteImage, (PigMenu) this, "Picker", new FontDrawer(MidGame.talkFont), (ButtonActioner) new GenericButtonActioner(3, 0), 0, KeyCode.None, -1);
      this.dropperButton.buttonGraphic = new SpriteObj(PigGameButton.defaultBackTexture, "editor picker button");
      this.dropperButton.buttonGraphic.origin.set(0.5f, 0.5f);
      this.dropperButton.buttonGraphic.Scale(1.5f, 1.5f);
      this.dropperButton.SetTextOffset(0.0f, 50f);
      this.dropperButton.SetGraphicsOffset(0.0f, -20f);
      this.dropperButton.SetForceSize(buttonWidth, buttonHeight);			
      this.dropperButton.textOnlyFocus = true;
	  
      // Unlike the tool buttons, the mode button uses the sprite font and gets no graphic or
      // forced size.
      this.gmOptionsButton = new EditorButtonSimple(PigGameBase.mainSpriteImage, (PigMenu) this, "GAMEMODE", new FontDrawer(PigGameBase.spriteFont), (ButtonActioner) new GenericButtonActioner(4, 0), 0, KeyCode.None, -1);
	  
      // The order of the next three entries decides which menuPos slot each option button takes
      // when the panel opens.
      int index = 0;
	  
      this.goalTypeButton = new EditorButtonSimple(PigGameBase.mainSpriteImage, (PigMenu) this, "Goal", new FontDrawer(MidGame.talkFont), (ButtonActioner) new GenericButtonActioner(5, 0), 0, KeyCode.None, -1);
      this.gmOptionsButtonList[index] = (EditorButtonSimple) this.goalTypeButton;
      ++index;
	  
      this.goalOptionsButton = new EditorButtonSimple(PigGameBase.mainSpriteImage, (PigMenu) this, "Timer", new FontDrawer(MidGame.talkFont), (ButtonActioner) new GenericButtonActioner(6, 0), 0, KeyCode.None, -1);
      this.gmOptionsButtonList[index] = (EditorButtonSimple) this.goalOptionsButton;
      ++index;
	 
      this.playersButton = new EditorButtonSimple(PigGameBase.mainSpriteImage, (PigMenu) this, "<Single>", new FontDrawer(MidGame.talkFont), (ButtonActioner) new GenericButtonActioner(7, 0), 0, KeyCode.None, -1);
      this.gmOptionsButtonList[index] = (EditorButtonSimple) this.playersButton;
      ++index;
	  
      this.ConnectButtons();
    }
    /// <summary>
    /// Clears and re-registers all eight buttons, drops any back, first and current button, and
    /// places everything in one column at GameWidth - 150. With rowStep -170, and relative to
    /// GameHeight, exit sits at -100, home at -300 (including the extra 30 gap), eraser at -470,
    /// picker at -640 and the mode button at -810. The three middle positions are saved in menuPos.
    /// </summary>
    public void ConnectButtons()
    {
      this.resetButtonList();
	  
      this.addButton((ButtonBase) this.exitButton);
      this.addButton((ButtonBase) this.homeButton);
      this.addButton((ButtonBase) this.eraserButton);
      this.addButton((ButtonBase) this.dropperButton);
      this.addButton((ButtonBase) this.gmOptionsButton);
	  
      for (int index = 0; index < this.gmOptionsButtonList.Length; ++index)
      {
        if (this.gmOptionsButtonList[index] != null)
        {
          this.addButton((ButtonBase) this.gmOptionsButtonList[index]);
          // The option buttons are resized on every reconnect, not in LoadContent.
          this.gmOptionsButtonList[index].SetForceSize(200f, 50f);
        }
      }
	  
      this.SetBackButton((ButtonBase) null);
      this.SetFirstButton((ButtonBase) null);
      this.setCurrentButton((ButtonBase) null);
	  
      float columnX = CalnoLioBase.GameWidth - 150f;
      float rowY = CalnoLioBase.GameHeight - 100f;
      float rowStep = -170f;
	  
      this.exitButton.DrawOffset(columnX, rowY);
	  
      rowY -= 30f;
      rowY += rowStep;
	  
      this.menuPos[2].set(columnX, rowY);
      this.homeButton.DrawOffset(this.menuPos[2]);
      rowY += rowStep;
	  
      this.menuPos[1].set(columnX, rowY);
      this.eraserButton.DrawOffset(this.menuPos[1]);
      rowY += rowStep;
	  
      this.menuPos[0].set(columnX, rowY);
      this.dropperButton.DrawOffset(this.menuPos[0]);
      rowY += rowStep;
	  
      this.gmOptionsButton.DrawOffset(columnX, rowY);
	  
      // Steps back one row so the option buttons start on the picker's row. Per the trace above
      // they land at GameHeight - 640, -470 and -300, the rows of menuPos 0, 1 and 2, but 600
      // further along x until the panel opens.
      rowY -= rowStep;
	  
      for (int index = 0; index < this.gmOptionsButtonList.Length; ++index)
      {
        if (this.gmOptionsButtonList[index] != null)
        {
          this.gmOptionsButtonList[index].DrawOffset(columnX + 600f, rowY);
          rowY -= rowStep;
        }
      }
      // Reapplies the active flags for the current sub-state, because every button was just
      // re-added.
      this.ToggleSideOptions();
    }
    /// <summary>
    /// Order matters here: base reset, then closing the panel (which restores the tool button slots
    /// and active flags), then taking the manager width from the current MidGame, then
    /// re-registering and re-placing every button.
    /// </summary>
    public override void resetMenu()
    {
      base.resetMenu();
      this.SetSubState(EditorMenuToolsSimple.SUB_STATE_NONE);
      this.buttonManager.setWidth(BaseObj.GetCastGame<MidGame>().getWidth());
      this.ConnectButtons();
    }
	
    /// <summary>
    /// The eraser and picker flags are static and shared by all instances. MenuUpdate only ever
    /// sets the matching MidGame mode to true, so clearing a flag here leaves that MidGame mode as
    /// it was.
    /// </summary>
    public static void TurnOffEraserMode()
    {
      EditorMenuToolsSimple.eraserButtonActive = false;
    }
    public static void TurnOffDropperMode()
    {
      EditorMenuToolsSimple.dropperButtonActive = false;
    }
    /// <summary>
    /// Called by MenuUpdate only while dropper mode is on. It adds the frame step to pickerTimer;
    /// once the total reaches pickerTimeMax, it resets to zero, dropping any overshoot, and asks
    /// the game to pick a new object. With steps of 16 and a limit of 100, the pick happens on the
    /// seventh call (112). If the picked object has a gameplay reference, the main simple menu is
    /// given the level's current gameplay class.
    /// </summary>
    public void UpdatePicker(float timestep)
    {
      this.pickerTimer += timestep;
      if ((double) this.pickerTimer < (double) this.pickerTimeMax)
        return;
      this.pickerTimer = 0.0f;
      MidGame.staticMidGame.DropperPickNewObj();
	  
      if (MidGame.objToPlace.gameplayRefObj != null)
      {
        MidGame.staticMidGame.editorMenuMainSimple.NewPaletteObjExternal(MidGame.editorLevelObj.currentGameplayClass);
      }
    }
	
    /// <summary>
    /// Wraps currentMode to 0 when it reaches the mode count for the player setting (3 single, 4
    /// multi), so callFunction can simply increment it. For example, multiplayer mode 3 pressed
    /// once becomes 4 and wraps to 0. The wrap happens even without a GameModeEditor. The method
    /// then labels the goal type button, writes the paired gameMode, and finishes with
    /// UpdateOptionsName.
    /// </summary>
    private void UpdateModeName()
    {
      int index = 3;
      if (!this.isSingle)
        index = 4;
      if (this.currentMode == index)
        this.currentMode = 0;
	  
      if (GameModeEditor.lastGameModeEditor == null)
        return;
      // A currentMode of -1 (MODE_OTHER) matches no case, so the label and gameMode are left
      // untouched, but UpdateOptionsName still runs.
      if (this.isSingle)
      {
        switch (this.currentMode)
        {
          case 0:
          this.goalTypeButton.SetToolButtonName("<Free>", null);
          GameModeEditor.lastGameModeEditor.gameMode = 18;
          break;
          case 1:
          this.goalTypeButton.SetToolButtonName("<Timed>", null);
          GameModeEditor.lastGameModeEditor.gameMode = 16;
          break;
          case 2:
          this.goalTypeButton.SetToolButtonName("<Survival>", null);
          GameModeEditor.lastGameModeEditor.gameMode = 19;
          break;
        }
      }
      else
      {
        switch (this.currentMode)
        {
          case 0:
          this.goalTypeButton.SetToolButtonName("<Balls>", null);
          GameModeEditor.lastGameModeEditor.gameMode = 0;
          break;
          case 1:
          this.goalTypeButton.SetToolButtonName("<Star Chase>", null);
          GameModeEditor.lastGameModeEditor.gameMode = 4;
          break;
          case 2:
          this.goalTypeButton.SetToolButtonName("<Block Break>", null);
          GameModeEditor.lastGameModeEditor.gameMode = 5;
          break;
          case 3:
          this.goalTypeButton.SetToolButtonName("<Sandwiches>", null);
          GameModeEditor.lastGameModeEditor.gameMode = 13;
          break;
        }
      }
      this.UpdateOptionsName();
    }
    /// <summary>
    /// First deletes any blocks, plates and spitters this panel spawned earlier, so repeated calls
    /// do not add a second set; Block Break and Sandwiches spawn theirs again below. timeLimit
    /// holds every mode's goal, not only times: currentGoal times 30 for timed single (3 gives 90),
    /// 5 for balls (2 gives 10), 3 for stars, or the plain step for hearts and sandwiches.
    /// LoadGameMode divides by the same factors.
    /// </summary>
    private void UpdateOptionsName()
    {
      if (GameModeEditor.lastGameModeEditor == null)
        return;
      this.EndBreakMode();
      this.EndSandwichMode();
	  
      if (this.isSingle)
      {
        switch (this.currentMode)
        {
          case 0:
          this.goalOptionsButton.SetToolButtonName("Balls", "all");
          break;
          case 1:
          int timeGoal = 30 * this.currentGoal;
          this.goalOptionsButton.SetToolButtonName("Time", timeGoal.ToString());
          GameModeEditor.lastGameModeEditor.timeLimit = timeGoal;
          break;
          case 2:
          this.goalOptionsButton.SetToolButtonName("Hearts", this.currentGoal.ToString());
          GameModeEditor.lastGameModeEditor.timeLimit = this.currentGoal;
          break;
        }
      }
      else
      {
        switch (this.currentMode)
        {
          case 0:
          int ballGoal = 5 * this.currentGoal;
          this.goalOptionsButton.SetToolButtonName("Balls", ballGoal.ToString());
          GameModeEditor.lastGameModeEditor.timeLimit = ballGoal;
          break;
          case 1:
          int starGoal = 3 * this.currentGoal;
          this.goalOptionsButton.SetToolButtonName("Stars", starGoal.ToString());
          GameModeEditor.lastGameModeEditor.timeLimit = starGoal;
          break;
          case 2:
          this.goalOptionsButton.SetToolButtonName("Blocks", "all");
          this.StartBreakMode();
          break;
          case 3:
          this.goalOptionsButton.SetToolButtonName("Sandwiches", this.currentGoal.ToString());
          GameModeEditor.lastGameModeEditor.timeLimit = this.currentGoal;
          this.StartSandwichMode();
          break;
        }
      }
    }
	
    /// <summary>
    /// While the panel is open, this keeps the mode button focused every frame. MenuUpdate clears
    /// focusButton just before calling it, so nothing is forced while the panel is closed.
    /// </summary>
    private void UpdateSubState(float timestep)
    {
      this.subStateTimer += timestep;
      switch (this.subState)
      {
        case 1:
        this.focusButton = (ButtonBase) this.gmOptionsButton;
        break;
      }
    }
    /// <summary>
    /// Each frame runs the base update, sub-state focus, back input, panel closing and the eraser
    /// and picker flags, with picker timing last.
    /// </summary>
    public override void MenuUpdate(FrameTime frameTime)
    {
      base.MenuUpdate(frameTime);
      this.focusButton = (ButtonBase) null;
      this.UpdateSubState(frameTime.GetStep());
      if (MidGame.staticMidGame.ButtonBackWasPressed())
      {
        // Back is accepted only when the input type and Escape agree: keyboard users must hold
        // Escape and pad users must not. A pad user pressing Escape is switched to mouse and
        // keyboard instead, and that press is not used as back.
        bool backAccepted = false;
        if (!MidGame.MainPlayerUsingPadInput() && UnityEngine.Input.GetKey(KeyCode.Escape))
          backAccepted = true;
        else if (MidGame.MainPlayerUsingPadInput() && !UnityEngine.Input.GetKey(KeyCode.Escape))
          backAccepted = true;
        else if (MidGame.MainPlayerUsingPadInput() && UnityEngine.Input.GetKey(KeyCode.Escape))
        {
          MidGame.staticMidGame.SwapToMouseKeyboard(0);
        }
		
        if (backAccepted)
        {
          // Back acts only when the main simple menu has no submenu open. If that menu is also
          // idle, the shared actioner runs function 0, the same path as the exit button; otherwise
          // the main menu handles the exit.
          if (EditorMenuMainSimple.staticThis.getCurrentSubMenu() == null)
          {
            if (EditorMenuMainSimple.staticThis.SubStateNone())
            {
              this.scrapActioner.functionIndex = 0;
              this.callFunction((ButtonActioner) this.scrapActioner);
            }
            else
              EditorMenuMainSimple.staticThis.PlayerWantsExit();
          }
        }
      }
      switch (this.subState)
      {
        // The panel closes as soon as the mouse leaves the tools menu area. While the mouse stays
        // inside, the mode button steals focus, and SetSubState turns that off again on closing.
        case 1:
        if (!MidGame.staticMidGame.MouseInsideSimpleToolsMenu())
        {
          this.SetSubState(EditorMenuToolsSimple.SUB_STATE_NONE);
          break;
        }
        this.gmOptionsButton.stealsFocus = true;
        break;
      }
	  
      // The static flags can only switch the MidGame modes on here. textOnlyFocus then tracks the
      // MidGame mode itself rather than the button flag.
      if (EditorMenuToolsSimple.eraserButtonActive)
        MidGame.editorEraserMode = true;
      this.eraserButton.textOnlyFocus = !MidGame.editorEraserMode;
	  
      if (EditorMenuToolsSimple.dropperButtonActive)
        MidGame.editorDropperMode = true;
      this.dropperButton.textOnlyFocus = !MidGame.editorDropperMode;

      // The picker timer advances only while dropper mode is on, so it resumes from its last value
      // when the mode returns.
      if (!MidGame.editorDropperMode)
        return;
      this.UpdatePicker(frameTime.GetStep());
    }
    /// <summary>
    /// Option buttons become active only in the options state, and home, eraser and picker only
    /// outside it, so the two groups sharing menuPos slots always end up with opposite active
    /// flags. In the options state it also refreshes labels through UpdateModeName.
    /// </summary>
    private void ToggleSideOptions()
    {
      if (this.subState == EditorMenuToolsSimple.SUB_STATE_OPTIONS)
        this.UpdateModeName();
      for (int index = 0; index < this.gmOptionsButtonList.Length; ++index)
      {
        if (this.gmOptionsButtonList[index] != null)
          this.gmOptionsButtonList[index].active = this.subState == EditorMenuToolsSimple.SUB_STATE_OPTIONS;
      }
      this.homeButton.active = this.subState != EditorMenuToolsSimple.SUB_STATE_OPTIONS;
      this.eraserButton.active = this.subState != EditorMenuToolsSimple.SUB_STATE_OPTIONS;
      this.dropperButton.active = this.subState != EditorMenuToolsSimple.SUB_STATE_OPTIONS;
    }
    public override void MenuDraw()
    {
      base.MenuDraw();
    }
    /// <summary>
    /// Dispatches on the function index set in LoadContent: 0 exit, 1 camera reset, 2 eraser, 3
    /// picker, 4 panel toggle, 5 goal type, 6 goal amount, 7 players. The cast requires every
    /// actioner reaching this menu to be a GenericButtonActioner.
    /// </summary>
    public override void callFunction(ButtonActioner actioner)
    {
      switch (((GenericButtonActioner) actioner).functionIndex)
      {
        case 0:
        MidGame.staticMidGame.ReadyToExitEditor();
        break;
        case 1:
        MidGame.staticMidGame.EditorCameraReset();
        break;
        case 2:
        // Eraser and picker exclude each other: switching one on clears the other's flag, while
        // switching one off leaves the other alone.
        EditorMenuToolsSimple.eraserButtonActive = !EditorMenuToolsSimple.eraserButtonActive;
        if (!EditorMenuToolsSimple.eraserButtonActive)
          break;
        EditorMenuToolsSimple.TurnOffDropperMode();
        break;
        case 3:
        EditorMenuToolsSimple.dropperButtonActive = !EditorMenuToolsSimple.dropperButtonActive;
        if (!EditorMenuToolsSimple.dropperButtonActive)
          break;
        EditorMenuToolsSimple.TurnOffEraserMode();
        break;
        case 4:
        // Toggles between the two states; any other sub-state value is left unchanged.
        if (this.subState == EditorMenuToolsSimple.SUB_STATE_NONE)
        {
          this.SetSubState(EditorMenuToolsSimple.SUB_STATE_OPTIONS);
          break;
        }
        if (this.subState != EditorMenuToolsSimple.SUB_STATE_OPTIONS)
          break;
        this.SetSubState(EditorMenuToolsSimple.SUB_STATE_NONE);
        break;
        case 5:
        // UpdateModeName wraps the new value, so from MODE_OTHER (-1) the first press lands on
        // mode 0.
        ++this.currentMode;
        this.UpdateModeName();
        break;
        case 6:
        // Goal steps cycle from 1 to 6: from 6 the increment reaches 7 (GOAL_MAX) and wraps to 1.
        ++this.currentGoal;
        if (this.currentGoal >= 7)
          this.currentGoal = 1;
        this.UpdateOptionsName();
        break;
        case 7:
        // Single deletes every player start past the first, and multi fills in missing starts.
        // currentMode is kept and rewrapped by UpdateModeName, so multiplayer mode 3 becomes
        // single mode 0, while mode 2 stays 2.
        this.isSingle = !this.isSingle;
        if (this.isSingle)
        {
          this.playersButton.setName("<Single>");
          this.StartSingle();
        }
        else
        {
          this.playersButton.setName("<Multiplayer>");
          this.StartMulti();
        }
        this.UpdateModeName();
        break;
      }
    }
    /// <summary>
    /// When the level's gameMode is one of the three single-player values written by
    /// UpdateModeName, this syncs currentMode, isSingle and the players label, then returns true.
    /// Any other value returns false with no change. GameModeEditor.lastGameModeEditor must be set.
    /// </summary>
    public bool IsEasyGameModeSingle()
    {
      switch (GameModeEditor.lastGameModeEditor.gameMode)
      {
        case 16:
        this.currentMode = EditorMenuToolsSimple.MODE_SINGLE_TIMED;
        this.isSingle = true;
        this.playersButton.setName("<Single>");
        return true;
        case 18:
        this.currentMode = EditorMenuToolsSimple.MODE_SINGLE_FREE;
        this.isSingle = true;
        this.playersButton.setName("<Single>");
        return true;
        case 19:
        this.currentMode = EditorMenuToolsSimple.MODE_SINGLE_SURVIVAL;
        this.isSingle = true;
        this.playersButton.setName("<Single>");
        return true;
        default:
        return false;
      }
    }
    /// <summary>
    /// Works the same way as IsEasyGameModeSingle, for the four multiplayer gameMode values.
    /// </summary>
    public bool IsEasyGameModeMulti()
    {
      switch (GameModeEditor.lastGameModeEditor.gameMode)
      {
        case 0:
        this.currentMode = EditorMenuToolsSimple.MODE_MULTI_BALLS;
        this.isSingle = false;
        this.playersButton.setName("<Multiplayer>");
        return true;
        case 4:
        this.currentMode = EditorMenuToolsSimple.MODE_MULTI_STAR;
        this.isSingle = false;
        this.playersButton.setName("<Multiplayer>");
        return true;
        case 5:
        this.currentMode = EditorMenuToolsSimple.MODE_MULTI_BLOCKS;
        this.isSingle = false;
        this.playersButton.setName("<Multiplayer>");
        return true;
        case 13:
        this.currentMode = EditorMenuToolsSimple.MODE_MULTI_SANDWICH;
        this.isSingle = false;
        this.playersButton.setName("<Multiplayer>");
        return true;
        default:
        return false;
      }
    }
    /// <summary>
    /// For example, gameMode 16 with 90 gives step 3, and gameMode 0 with 10 gives 2. Integer
    /// division drops remainders, so 0 with 12 also gives 2. Other modes, including 13 and 19, take
    /// the stored value as the step. No range check is made, so an out-of-range step stays until
    /// the goal button is pressed.
    /// </summary>
    public void LoadGameMode(int newMode, int newLimit)
    {
      // The level stores the goal multiplied out (see UpdateOptionsName); the panel keeps the step.
      switch (newMode)
      {
        case 0:
        newLimit /= 5;
        break;
        case 4:
        newLimit /= 3;
        break;
        case 16:
        newLimit /= 30;
        break;
      }
      this.currentGoal = newLimit;
    }
    /// <summary>
    /// Tries the single-player table first, then multiplayer. If gameMode is in neither,
    /// currentMode becomes MODE_OTHER and the panel shows "&lt;Other&gt;" with a blank goal label
    /// until the goal type button is pressed.
    /// </summary>
    public void LoadGMData()
    {
      if (this.IsEasyGameModeSingle() || this.IsEasyGameModeMulti())
        return;
      this.currentMode = EditorMenuToolsSimple.MODE_OTHER;
      this.goalTypeButton.SetToolButtonName("<Other>", null);
      this.goalOptionsButton.SetToolButtonName(string.Empty, null);
    }
    /// <summary>
    /// Keeps slot 0 and removes every other player start. Each is marked deleted, its editor tree
    /// entry is deleted if present, and the slot is cleared so StartMulti treats it as missing.
    /// </summary>
    public void StartSingle()
    {
      for (int index = 1; index < GameModeEditor.lastGameModeEditor.playerStart.Length; ++index)
      {
        if (GameModeEditor.lastGameModeEditor.playerStart[index] != null)
        {
          GameModeEditor.lastGameModeEditor.playerStart[index].SetDeleted();
          if (GameModeEditor.lastGameModeEditor.playerStart[index].editOwner != null)
            GameModeEditor.lastGameModeEditor.playerStart[index].editOwner.DeleteFromTree();
          GameModeEditor.lastGameModeEditor.playerStart[index] = (EditorPlayerStart) null;
        }
      }
    }
    /// <summary>
    /// If the level holds more than one live object of the type spawned below as player starts,
    /// EditorCleanUp runs on the first start. Each null or deleted slot then gets a new start near
    /// slot 0 (slot 1 at +64 x, slot 2 at +64 y, slot 3 at +64 on both), with playerType equal to
    /// its slot index. Slot 0 must already exist.
    /// </summary>
    public void StartMulti()
    {
      if (MidGame.editorLevelObj.objList.RecurseGetCountByTypeNotDeleted(MidGame.editorLevelObj.objList.childInLine, 10, 0) > 1)
        GameModeEditor.lastGameModeEditor.playerStart[0].EditorCleanUp();
      for (int index = 0; index < GameModeEditor.lastGameModeEditor.playerStart.Length; ++index)
      {
        if (GameModeEditor.lastGameModeEditor.playerStart[index] == null || GameModeEditor.lastGameModeEditor.playerStart[index].Deleted())
        {
          // scrapDrawVec1 is a shared static scratch vector. Resetting it from slot 0's position
          // on each pass keeps the offsets from accumulating.
          PigGameObj.scrapDrawVec1.set(GameModeEditor.lastGameModeEditor.playerStart[0].pos);
          switch (index)
          {
            case 1:
            PigGameObj.scrapDrawVec1.x += 64f;
            break;
            case 2:
            PigGameObj.scrapDrawVec1.y += 64f;
            break;
            case 3:
            PigGameObj.scrapDrawVec1.x += 64f;
            PigGameObj.scrapDrawVec1.y += 64f;
            break;
          }
          MidGame.editorLevelObj.DetectLayer(PigGameObj.LAYER_TYPE.GROUND_MID);
          GameModeEditor.lastGameModeEditor.playerStart[index] = (EditorPlayerStart) EditorToolNew.OutsideSpawn(PigGameObj.scrapDrawVec1, GameModeEditor.lastGameModeEditor.playerStart[0], 10);
          GameModeEditor.lastGameModeEditor.playerStart[index].playerType = index;
        }
      }
    }
    /// <summary>
    /// Does nothing if any live object of a type in breakableTypes exists. Otherwise it spawns four
    /// blocks around the first player start at (-64,-64), (128,-64), (-64,128) and (128,128), a
    /// square 192 wide centred 32 past the start on each axis. The blocks are kept in gmBaseBlocks
    /// for EndBreakMode.
    /// </summary>
    public void StartBreakMode()
    {
      for (int index = 0; index < this.breakableTypes.Length; ++index)
      {
        if (MidGame.editorLevelObj.objList.RecurseGetByTypeNotDeleted(MidGame.editorLevelObj.objList.childInLine, this.breakableTypes[index]) != null)
          return;
      }
      for (int index = 0; index < this.gmBaseBlocks.Length; ++index)
      {
        PigGameObj.scrapDrawVec1.set(GameModeEditor.lastGameModeEditor.playerStart[0].pos);
        switch (index)
        {
          case 0:
          PigGameObj.scrapDrawVec1.x -= 64f;
          PigGameObj.scrapDrawVec1.y -= 64f;
          break;
          case 1:
          PigGameObj.scrapDrawVec1.x += 128f;
          PigGameObj.scrapDrawVec1.y -= 64f;
          break;
          case 2:
          PigGameObj.scrapDrawVec1.x -= 64f;
          PigGameObj.scrapDrawVec1.y += 128f;
          break;
          case 3:
          PigGameObj.scrapDrawVec1.x += 128f;
          PigGameObj.scrapDrawVec1.y += 128f;
          break;
        }
        MidGame.editorLevelObj.DetectLayer(PigGameObj.LAYER_TYPE.GROUND_MID);
        this.gmBaseBlocks[index] = (WallSpaceBreakBlock) EditorToolNew.OutsideSpawn(PigGameObj.scrapDrawVec1, (PigGameObj) null, 5);
      }
    }
    /// <summary>
    /// Removes only the blocks this panel spawned. The tree entry is deleted first unless it is
    /// already deleted, then the block is marked deleted and its slot cleared, so a second call
    /// does nothing.
    /// </summary>
    public void EndBreakMode()
    {
      for (int index = 0; index < this.gmBaseBlocks.Length; ++index)
      {
        if (this.gmBaseBlocks[index] != null)
        {
          if (this.gmBaseBlocks[index].editOwner != null && !this.gmBaseBlocks[index].editOwner.Deleted())
            this.gmBaseBlocks[index].editOwner.DeleteFromTree();
          this.gmBaseBlocks[index].SetDeleted();
          this.gmBaseBlocks[index] = (WallSpaceBreakBlock) null;
        }
      }
    }
    /// <summary>
    /// Plates and spitters are checked and spawned separately, so a level that already has one kind
    /// still gets the other.
    /// </summary>
    public void StartSandwichMode()
    {
      this.StartSandwichModePlates();
      this.StartSandwichModeSpitters();
    }
    /// <summary>
    /// Skipped if any live object of the plate type exists. The four plates use the same square of
    /// offsets as the break blocks, and each plateType is its slot index from 0 to 3.
    /// </summary>
    public void StartSandwichModePlates()
    {
      if (MidGame.editorLevelObj.objList.RecurseGetByTypeNotDeleted(MidGame.editorLevelObj.objList.childInLine, 47) != null)
        return;
      for (int index = 0; index < this.gmBasePlates.Length; ++index)
      {
        PigGameObj.scrapDrawVec1.set(GameModeEditor.lastGameModeEditor.playerStart[0].pos);
        switch (index)
        {
          case 0:
          PigGameObj.scrapDrawVec1.x -= 64f;
          PigGameObj.scrapDrawVec1.y -= 64f;
          break;
          case 1:
          PigGameObj.scrapDrawVec1.x += 128f;
          PigGameObj.scrapDrawVec1.y -= 64f;
          break;
          case 2:
          PigGameObj.scrapDrawVec1.x -= 64f;
          PigGameObj.scrapDrawVec1.y += 128f;
          break;
          case 3:
          PigGameObj.scrapDrawVec1.x += 128f;
          PigGameObj.scrapDrawVec1.y += 128f;
          break;
          case 4:
          PigGameObj.scrapDrawVec1.x -= 192f;
          PigGameObj.scrapDrawVec1.y -= 192f;
          break;
          case 5:
          PigGameObj.scrapDrawVec1.x += 256f;
          PigGameObj.scrapDrawVec1.y -= 192f;
          break;
          case 6:
          PigGameObj.scrapDrawVec1.x -= 192f;
          PigGameObj.scrapDrawVec1.y += 256f;
          break;
          case 7:
          PigGameObj.scrapDrawVec1.x += 256f;
          PigGameObj.scrapDrawVec1.y += 256f;
          break;
        }
        MidGame.editorLevelObj.DetectLayer(PigGameObj.LAYER_TYPE.GROUND_MID);
        this.gmBasePlates[index] = (SandwichPlate) EditorToolNew.OutsideSpawn(PigGameObj.scrapDrawVec1, (PigGameObj) null, 47);
        this.gmBasePlates[index].plateType = index;
      }
    }
    /// <summary>
    /// Skipped if any live object of the spitter type exists. Spitters form a wider square at
    /// (-192,-192), (256,-192), (-192,256) and (256,256) from the first player start, also centred
    /// 32 past it, with partType set to the slot index.
    /// </summary>
    public void StartSandwichModeSpitters()
    {
      if (MidGame.editorLevelObj.objList.RecurseGetByTypeNotDeleted(MidGame.editorLevelObj.objList.childInLine, 46) != null)
        return;
      for (int index = 0; index < this.gmBaseSpitters.Length; ++index)
      {
        PigGameObj.scrapDrawVec1.set(GameModeEditor.lastGameModeEditor.playerStart[0].pos);
        switch (index)
        {
          case 0:
          PigGameObj.scrapDrawVec1.x -= 192f;
          PigGameObj.scrapDrawVec1.y -= 192f;
          break;
          case 1:
          PigGameObj.scrapDrawVec1.x += 256f;
          PigGameObj.scrapDrawVec1.y -= 192f;
          break;
          case 2:
          PigGameObj.scrapDrawVec1.x -= 192f;
          PigGameObj.scrapDrawVec1.y += 256f;
          break;
          case 3:
          PigGameObj.scrapDrawVec1.x += 256f;
          PigGameObj.scrapDrawVec1.y += 256f;
          break;
        }
        MidGame.editorLevelObj.DetectLayer(PigGameObj.LAYER_TYPE.GROUND_MID);
        this.gmBaseSpitters[index] = (SandwichPartSpitter) EditorToolNew.OutsideSpawn(PigGameObj.scrapDrawVec1, (PigGameObj) null, 46);
        this.gmBaseSpitters[index].partType = index;
      }
    }
    /// <summary>
    /// Uses the same removal order as EndBreakMode, first for the tracked plates and then for the
    /// spitters.
    /// </summary>
    public void EndSandwichMode()
    {
      for (int index = 0; index < this.gmBasePlates.Length; ++index)
      {
        if (this.gmBasePlates[index] != null)
        {
          if (this.gmBasePlates[index].editOwner != null && !this.gmBasePlates[index].editOwner.Deleted())
            this.gmBasePlates[index].editOwner.DeleteFromTree();
          this.gmBasePlates[index].SetDeleted();
          this.gmBasePlates[index] = (SandwichPlate) null;
        }
      }
      for (int index = 0; index < this.gmBaseSpitters.Length; ++index)
      {
        if (this.gmBaseSpitters[index] != null)
        {
          if (this.gmBaseSpitters[index].editOwner != null && !this.gmBaseSpitters[index].editOwner.Deleted())
            this.gmBaseSpitters[index].editOwner.DeleteFromTree();
          this.gmBaseSpitters[index].SetDeleted();
          this.gmBaseSpitters[index] = (SandwichPartSpitter) null;
        }
      }
    }
    /// <summary>
    /// Return and Space are reported as unhandled without reaching the base menu, on both key up
    /// and key down.
    /// </summary>
    public override bool keyUp(KeyCode keycode)
    {
      if (keycode == KeyCode.Return || keycode == KeyCode.Space)
        return false;
      return base.keyUp(keycode);
    }
    public override bool keyDown(KeyCode keycode)
    {
      if (keycode == KeyCode.Return || keycode == KeyCode.Space)
        return false;
      // Tab is used only when the base menu did not handle it. It opens or closes the expander of
      // the selected object in the selected layer, and the method still returns false.
      bool handled = base.keyDown(keycode);
      if (!handled && keycode == KeyCode.Tab)
      {
        EditorLayerObj layerWithSelectedObj = MidGame.editorLevelObj.objList.getSelectedLayerWithSelectedObj();
        if (layerWithSelectedObj != null && layerWithSelectedObj.editObjButton.Expander != null)
          layerWithSelectedObj.editObjButton.ToggleOpenExpander();
      }
      return handled;
    }
    /// <summary>
    /// These are the function indices given to each button's GenericButtonActioner and read back in
    /// callFunction.
    /// </summary>
    public const int EXIT_BUTTON = 0;
    public const int HOME_BUTTON = 1;
    public const int ERASER_BUTTON = 2;
    public const int DROPPER_BUTTON = 3;
    public const int GAMEMODE_OPTIONS_BUTTON = 4;
    public const int GOAL_TYPE_BUTTON = 5;
    public const int GOAL_OPTIONS_BUTTON = 6;
    public const int PLAYERS_BUTTON = 7;
    public const int BUTTON_MAX = 10;
    private EditorButtonSimple exitButton;
    private EditorButtonSimple homeButton;
    private EditorButtonSimple eraserButton;
    private EditorButtonSimple dropperButton;
    /// <summary>
    /// Static so TurnOffDropperMode can clear it without an instance. It is toggled in callFunction
    /// and read in MenuUpdate.
    /// </summary>
    public static bool dropperButtonActive;
    private EditorButtonSimple gmOptionsButton;
    private EditorButtonSimple goalTypeButton;
    private EditorButtonSimple goalOptionsButton;
    private EditorButtonSimple playersButton;
    /// <summary>
    /// 0 while the tool buttons are shown, 1 while the game-mode panel replaces them.
    /// </summary>
    private const int SUB_STATE_NONE = 0;
    private const int SUB_STATE_OPTIONS = 1;
    private int subStateOld;
    private int subState;
    private float subStateTimer;
    /// <summary>
    /// currentMode depends on isSingle: single uses 0 to 2 and multi uses 0 to 3, and -1 marks a
    /// level gameMode the panel has no entry for.
    /// </summary>
    public const int MODE_OTHER = -1;
    public const int MODE_SINGLE_FREE = 0;
    public const int MODE_SINGLE_TIMED = 1;
    public const int MODE_SINGLE_SURVIVAL = 2;
    public const int MODE_SINGLE_MAX = 3;
    public const int MODE_MULTI_BALLS = 0;
    public const int MODE_MULTI_STAR = 1;
    public const int MODE_MULTI_BLOCKS = 2;
    public const int MODE_MULTI_SANDWICH = 3;
    public const int MODE_MULTI_MAX = 4;
    private int currentMode;
    /// <summary>
    /// Goal steps. The goal button keeps currentGoal between 1 and 6, and UpdateOptionsName
    /// multiplies it per mode.
    /// </summary>
    public const int GOAL_ONE = 1;
    public const int GOAL_TWO = 2;
    public const int GOAL_THREE = 3;
    public const int GOAL_FOUR = 4;
    public const int GOAL_FIVE = 5;
    public const int GOAL_SIX = 6;
    public const int GOAL_MAX = 7;
    /// <summary>
    /// Holds goal type, goal amount and players, in that order. Index i is also the menuPos slot
    /// the button takes when the panel opens.
    /// </summary>
    private EditorButtonSimple[] gmOptionsButtonList = new EditorButtonSimple[3];
    private int currentGoal = 1;
    private bool isSingle = true;
    /// <summary>
    /// Blocks spawned by StartBreakMode, kept so EndBreakMode deletes only those.
    /// </summary>
    private WallSpaceBreakBlock[] gmBaseBlocks = new WallSpaceBreakBlock[4];
    /// <summary>
    /// If any live object of these types exists, StartBreakMode spawns nothing.
    /// </summary>
    private int[] breakableTypes = new int[9]
    {
      5,
      50,
      58,
      89,
      2,
      64,
      116,
      163,
      179
    };
    private SandwichPlate[] gmBasePlates = new SandwichPlate[4];
    private SandwichPartSpitter[] gmBaseSpitters = new SandwichPartSpitter[4];
    /// <summary>
    /// Positions saved by ConnectButtons: 0 picker, 1 eraser, 2 home. SetSubState moves buttons
    /// between these slots.
    /// </summary>
    private Vec2[] menuPos = new Vec2[3]
    {
      new Vec2(0.0f),
      new Vec2(0.0f),
      new Vec2(0.0f)
    };
    private float pickerTimer;
    /// <summary>
    /// The step total between picks in UpdatePicker, in whatever units FrameTime.GetStep returns.
    /// </summary>
    private float pickerTimeMax = 100f;
    public static EditorMenuToolsSimple staticThis;
    /// <summary>
    /// Reused by MenuUpdate to run function 0 on a back press; its index is set again before each
    /// use.
    /// </summary>
    private GenericButtonActioner scrapActioner = new GenericButtonActioner(0, 0);
    /// <summary>
    /// Shared by all instances and cleared by TurnOffEraserMode, and by callFunction when the
    /// picker is switched on.
    /// </summary>
    public static bool eraserButtonActive = false;
  }
