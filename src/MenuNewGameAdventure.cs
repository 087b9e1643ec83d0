/*
 * Runs the adventure save-slot screen: three file buttons, each with a delete button, show preview
 * data from PlayerProgress.previewDatas, and a yes/no pair confirms a deletion. LoadContent builds
 * every button and loads the shared art. resetMenu then calls ConnectButtons, which links the
 * buttons and fills each slot through FinishConnectButtons. The buttons only become usable once
 * all three slots are filled. callFunction routes presses by action index: picking a slot starts a
 * screen fade that ends by opening MenuSoloStart, while delete presses go through a small state
 * machine that MenuUpdate finishes after a delay. The per-slot display data lives in static arrays
 * indexed by slot.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class MenuNewGameAdventure : PigMenu
{
    public MenuNewGameAdventure()
    {
        // Publishes this instance through a static field so other code can reach the live menu.
        MenuNewGameAdventure.staticThis = this;
        this.drawRunningGame = true;
        this.updateGame = true;
        this.drawBackgroundSprite = false;
        this.doesTransition = true;
        this.centerBox = PigGameExpandBack.BOX_TYPE.YELLOW;
        this.centerBoxAutoPos = false;
        // The trash icon is cut from a 32-pixel grid on the level-object sheet: column 26 and row
        // 14 give a 48x48 region at (832, 448).
        int cellSize = 32;
        MenuNewGameAdventure.trashSprite = new SpriteObj(GLTexture.GetSpriteCollection("data/levelobjs.png"), new Rectangle(26 * cellSize, 14 * cellSize, 48, 48));
        MenuNewGameAdventure.trashSprite.origin.set(0.25f);
        MenuNewGameAdventure.trashSprite.scale.set(1.8f);
        MenuNewGameAdventure.trashSprite.SetColor(1f, 1f, 1f, 1f);
    }

    public override void LoadContent()
    {
        base.LoadContent();
        // stationArt is static, so the world art is created only on the first load. Checking entry
        // 0 for null stands in for checking all seven entries.
        if (MenuNewGameAdventure.stationArt[0] == null)
        {
            for (int i = 0; i < MenuNewGameAdventure.stationArt.Length; i++)
            {
                // Loads frames "worldbutton0" through "worldbutton6", halves their size and
                // centres their origin, so MenuDraw positions them by their centre.
                MenuNewGameAdventure.stationArt[i] = new SpriteObj("data/cutscenes.png", "worldbutton" + i);
                MenuNewGameAdventure.stationArt[i].LoadContent();
                MenuNewGameAdventure.stationArt[i].Scale(0.5f);
                MenuNewGameAdventure.stationArt[i].origin = new Vec2(0.5f, 0.5f);
            }
        }
        // The solo-start submenu is built here so that MenuUpdate can open it as soon as the load
        // fade finishes.
        this.soloStartMenu = new MenuSoloStart();
        this.soloStartMenu.setParentMenu(this);
        this.soloStartMenu.LoadContent();
        this.buttonManager = new ButtonPositionManager(this);
        this.buttonManager.setSpacing(0f, PigMenu.buttonSpacing + 10f);
        // Buttons are laid out from the horizontal centre of the screen, starting 200 pixels above
        // the vertical centre.
        this.buttonManager.DrawOffset().set((float)(CalnoLioBase.GameWidth / 2), (float)(CalnoLioBase.GameHeight / 2 - 200));
        this.setButtonManager(this.buttonManager);
        // Action indices are shared across both button arrays. File buttons get 0..2 and delete
        // buttons continue at 3..5, which is why actionIndex keeps counting after the first three.
        // callFunction decodes exactly these ranges.
        int actionIndex = 0;
        this.newGameButtons[actionIndex] = new PigGameButtonGameFile(this, MenuNewGameAdventure.emptySlotStr, new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(actionIndex, 0), 0);
        actionIndex++;
        this.newGameButtons[actionIndex] = new PigGameButtonGameFile(this, MenuNewGameAdventure.emptySlotStr, new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(actionIndex, 0), 0);
        actionIndex++;
        this.newGameButtons[actionIndex] = new PigGameButtonGameFile(this, MenuNewGameAdventure.emptySlotStr, new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(actionIndex, 0), 0);
        actionIndex++;
        int slot = 0;
        this.delGameButtons[slot] = new PigGameButton(this, MenuNewGameAdventure.deleteGameStr, new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(actionIndex, 0), 0);
        actionIndex++;
        slot++;
        this.delGameButtons[slot] = new PigGameButton(this, MenuNewGameAdventure.deleteGameStr, new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(actionIndex, 0), 0);
        actionIndex++;
        slot++;
        this.delGameButtons[slot] = new PigGameButton(this, MenuNewGameAdventure.deleteGameStr, new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(actionIndex, 0), 0);
        actionIndex++;
        slot++;
        // Confirm and cancel use the fixed indices DELETE_YES_BUTTON (6) and DELETE_NO_BUTTON (7),
        // which come right after the six slot indices.
        this.deleteYesGameButton = new PigGameButton(this, MenuNewGameAdventure.deleteYesGameStr, new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(MenuNewGameAdventure.DELETE_YES_BUTTON, 0), 0);
        this.deleteNoGameButton = new PigGameButton(this, MenuNewGameAdventure.deleteNoGameStr, new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(MenuNewGameAdventure.DELETE_NO_BUTTON, 0), 0);
        // Back returns to whichever menu was set as parent before LoadContent ran.
        this.backButton = new PigGameButton(this, "Back_Button", new FontDrawer(PigGameBase.spriteFont), new GoToMenuActioner(this.parentMenu), 0);
        // Clears the static slot data so a reload shows no leftover previews before
        // FinishConnectButtons refills each slot.
        for (int j = 0; j < 3; j++)
        {
            MenuNewGameAdventure.gameSaveTimeStr[j] = string.Empty;
            MenuNewGameAdventure.gameTimePlayed[j] = 0f;
            MenuNewGameAdventure.currWorld[j] = 0;
            MenuNewGameAdventure.worldName[j] = string.Empty;
            MenuNewGameAdventure.currWorldArt[j] = null;
            MenuNewGameAdventure.pearlCount[j] = 0;
            MenuNewGameAdventure.newGameSelected[j] = false;
        }
    }

    public string GetGameSaveTimeStr(int checkIndex)
    {
        // Returns the slot's last save time as text, using the default ToString format of its
        // type.
        return PlayerProgress.previewDatas[checkIndex].lastSaveDateTime.ToString();
    }

    /// <summary>
    /// Links the buttons and then fills all three slots from preview data. File buttons start
    /// inactive and back starts focused, so nothing can be picked until FinishConnectButtons has
    /// handled every slot. The buttons are registered after resetMenu clears the list, so calling
    /// this again without that reset would add them twice.
    /// </summary>
    public void ConnectButtons()
    {
        for (int i = 0; i < this.newGameButtons.Length; i++)
        {
            this.addButton(this.newGameButtons[i]);
            this.newGameButtons[i].active = false;
        }
        this.addButton(this.deleteYesGameButton);
        this.addButton(this.deleteNoGameButton);
        this.addButton(this.backButton);
        // Vertical linking happens before the delete buttons are added, so they stay out of the
        // up/down chain. Each one is reached sideways from its file button instead.
        this.LinkAllButtonsVertically();
        for (int i = 0; i < this.delGameButtons.Length; i++)
        {
            // Delete buttons go straight into buttonList and get their links by hand. Direction 2
            // leads from a file button to its delete button and direction 1 leads back. Directions
            // 3 and 0 join neighbouring delete buttons, but the first has no direction-3 link and
            // the last has no direction-0 link.
            this.buttonList.Add(this.delGameButtons[i]);
            this.newGameButtons[i].setNextButton(2, this.delGameButtons[i]);
            this.delGameButtons[i].setNextButton(1, this.newGameButtons[i]);
            // Manual draw offsets let MenuUpdate place each delete button beside its file button
            // each frame instead of in the manager's column.
            this.delGameButtons[i].AllowManualDrawOffset();
            this.delGameButtons[i].backgroundBoxDraw = false;
            if (i != 0)
            {
                this.delGameButtons[i].setNextButton(3, this.delGameButtons[i - 1]);
            }
            if (i < this.delGameButtons.Length - 1)
            {
                this.delGameButtons[i].setNextButton(0, this.delGameButtons[i + 1]);
            }
            this.buttonManager.addButton(this.delGameButtons[i]);
            this.delGameButtons[i].active = false;
        }
        this.deleteYesGameButton.active = false;
        this.deleteNoGameButton.active = false;
        this.SetBackButton(this.backButton);
        this.SetFirstButton(this.backButton);
        this.SnapToFirstButton();
        // Clearing focus first makes the following call treat the first button as newly focused.
        this.setCurrentButton(null);
        this.setCurrentButton(this.firstButton);
        // previewsLoaded counts the slots already filled, and FinishConnectButtons unlocks the
        // buttons when it reaches three. It is cleared here so a reset starts the count again.
        this.previewsLoaded.Clear();
        for (int j = 0; j < 3; j++)
        {
            this.FinishConnectButtons(j);
        }
    }

    /// <summary>
    /// Switches the delete flow and sets which buttons are usable. OFF turns on the file, delete
    /// and back buttons, hides yes/no and focuses slot 0. CHOOSING does the reverse and focuses
    /// "No" as the default. CHOICE_MADE turns off every button while MenuUpdate waits to erase the
    /// slot. The timer is reset so MenuUpdate measures the delay from this call.
    /// </summary>
    private void SetDeleteChoosingState(int newState)
    {
        this.deleteStateTimer = 0f;
        this.deleteState = newState;
        bool fileButtonsActive = this.deleteState == MenuNewGameAdventure.STATE_DELETE_OFF;
        switch (this.deleteState)
        {
            case MenuNewGameAdventure.STATE_DELETE_OFF:
                this.deleteYesGameButton.active = !fileButtonsActive;
                this.deleteNoGameButton.active = !fileButtonsActive;
                for (int i = 0; i < 3; i++)
                {
                    this.newGameButtons[i].active = fileButtonsActive;
                    this.delGameButtons[i].active = fileButtonsActive;
                }
                this.backButton.active = fileButtonsActive;
                this.setCurrentButton(this.newGameButtons[0]);
                break;
            case MenuNewGameAdventure.STATE_DELETE_CHOOSING:
                this.deleteYesGameButton.active = !fileButtonsActive;
                this.deleteNoGameButton.active = !fileButtonsActive;
                for (int i = 0; i < 3; i++)
                {
                    this.newGameButtons[i].active = fileButtonsActive;
                    this.delGameButtons[i].active = fileButtonsActive;
                }
                this.backButton.active = fileButtonsActive;
                this.setCurrentButton(this.deleteNoGameButton);
                break;
            case MenuNewGameAdventure.STATE_DELETE_CHOICE_MADE:
                bool buttonsActive = false;
                this.deleteYesGameButton.active = buttonsActive;
                this.deleteNoGameButton.active = buttonsActive;
                for (int i = 0; i < 3; i++)
                {
                    this.newGameButtons[i].active = buttonsActive;
                    this.delGameButtons[i].active = buttonsActive;
                }
                this.backButton.active = buttonsActive;
                break;
        }
        // Whatever the state, an empty slot (newGameSelected true) never shows a usable delete
        // button.
        for (int i = 0; i < 3; i++)
        {
            if (MenuNewGameAdventure.newGameSelected[i])
            {
                this.delGameButtons[i].active = false;
            }
        }
    }

    /// <summary>
    /// Converts a world index into an index in stationArt. For example, world 7 gives art 4 and
    /// world 3 gives art 0. Any world not listed, including 0, also gives 0. Results stay in 0..5,
    /// so they always fit the seven-entry array.
    /// </summary>
    public static int ComToSimWorldIntConv(int comWorldInt)
    {
        int result = 0;
        switch (comWorldInt)
        {
            case 1:
                result = 1;
                break;
            case 3:
                result = 0;
                break;
            case 4:
                result = 2;
                break;
            case 5:
                result = 3;
                break;
            case 7:
                result = 4;
                break;
            case 8:
                result = 5;
                break;
            default:
                result = 0;
                break;
        }
        return result;
    }

    /// <summary>
    /// Fills the display data for slot i from its preview. A valid preview is labelled with the
    /// localized file-name text followed by the 1-based slot number, so slot 0 reads "...1". An
    /// invalid preview is cleared and marked empty. Every call adds i to previewsLoaded, which is a
    /// set, so repeated calls for the same slot are counted once.
    /// </summary>
    public void FinishConnectButtons(int i)
    {
        UnityEngine.Debug.Log("FinishConnectButtons " + i);
        if (PlayerProgress.previewDatas[i].loadValid)
        {
            UnityEngine.Debug.Log("previewDatas.loadValid");
            string slotName = I2.Loc.ScriptLocalization.Get("MENU_NEW_GAME_FILE_NAME");
            slotName += i + 1;
            this.newGameButtons[i].setName(slotName);
            MenuNewGameAdventure.gameSaveTimeStr[i] = this.GetGameSaveTimeStr(i);
            // playTimeMinutes is stored as minutes, and MenuDraw later splits it into hours and
            // minutes.
            MenuNewGameAdventure.gameTimePlayed[i] = PlayerProgress.previewDatas[i].playTimeMinutes;
            MenuNewGameAdventure.currWorld[i] = PlayerProgress.previewDatas[i].currentWorldIndex;
            MenuNewGameAdventure.worldName[i] = MenuTransitionName.GetWorldName(MenuNewGameAdventure.currWorld[i], string.Empty);
            MenuNewGameAdventure.currWorldArt[i] = MenuNewGameAdventure.stationArt[MenuNewGameAdventure.ComToSimWorldIntConv(MenuNewGameAdventure.currWorld[i])];
            MenuNewGameAdventure.pearlCount[i] = PlayerProgress.previewDatas[i].pearlCountTotal;
            this.newGameButtons[i].SetPearl(true);
            MenuNewGameAdventure.newGameSelected[i] = false;
        }
        else
        {
            UnityEngine.Debug.Log("!previewDatas.loadValid");
            this.newGameButtons[i].setName(MenuNewGameAdventure.emptySlotStr);
            MenuNewGameAdventure.gameSaveTimeStr[i] = string.Empty;
            MenuNewGameAdventure.gameTimePlayed[i] = 0f;
            MenuNewGameAdventure.currWorld[i] = 0;
            MenuNewGameAdventure.worldName[i] = string.Empty;
            MenuNewGameAdventure.currWorldArt[i] = null;
            MenuNewGameAdventure.pearlCount[i] = 0;
            this.newGameButtons[i].SetPearl(false);
            // newGameSelected true marks the slot as empty, which hides its delete button and
            // skips its delete logic elsewhere.
            MenuNewGameAdventure.newGameSelected[i] = true;
        }
        this.previewsLoaded.Add(i);
        // Once all three slots are filled, every file button is enabled and only slots holding a
        // save get a delete button. Focus then moves from back to slot 0.
        if (this.previewsLoaded.Count >= MenuNewGameAdventure.SAVES_TO_LOAD)
        {
            for (int j = 0; j < 3; j++)
            {
                this.newGameButtons[j].active = true;
                this.delGameButtons[j].active = !MenuNewGameAdventure.newGameSelected[j];
            }
            this.SetFirstButton(this.newGameButtons[0]);
            this.SnapToFirstButton();
            this.setCurrentButton(null);
            this.setCurrentButton(this.firstButton);
        }
    }

    /// <summary>
    /// Rebuilds the buttons from scratch: the list and layout manager are cleared before
    /// ConnectButtons adds them again. The selected slot is reset to 0, and the yellow backdrop
    /// grows to 110% of the screen, centred.
    /// </summary>
    public override void resetMenu()
    {
        base.resetMenu();
        this.buttonList.Clear();
        this.buttonManager.reset();
        this.ConnectButtons();
        this.buttonManager.setWidth(BaseObj.GetCastGame<MidGame>().getWidth());
        MenuNewGameAdventure.gameFileIndex = 0;
        MidGame.backAreaYellow.SetTargetSize((float)CalnoLioBase.GameWidth * 1.1f, (float)CalnoLioBase.GameHeight * 1.1f);
        MidGame.backAreaYellow.SetTargetPos(0.5f * (float)CalnoLioBase.GameWidth, 0.5f * (float)CalnoLioBase.GameHeight);
    }

    /// <summary>
    /// Runs once per frame. If a confirmed deletion has waited 1000 step units, it erases the slot.
    /// Otherwise, during the load fade it only advances the fade. In any other state it runs the
    /// normal menu update and lines up the per-slot decorations.
    /// </summary>
    public override void MenuUpdate(FrameTime frameTime)
    {
        // The timer always advances, but only the CHOICE_MADE branch reads it.
        // SetDeleteChoosingState resets it to zero on each state change.
        this.deleteStateTimer += frameTime.GetStep();
        if (this.deleteState == MenuNewGameAdventure.STATE_DELETE_CHOICE_MADE && this.deleteStateTimer > 1000f)
        {
            UnityEngine.Debug.Log("STATE_DELETE_CHOICE_MADE");
            // Erases the stored save for the chosen slot, then clears its display data the same
            // way FinishConnectButtons does for an invalid preview.
            MidGame.staticMidGame.FullGameDataResetAlt(MenuNewGameAdventure.gameFileIndex);
            this.newGameButtons[MenuNewGameAdventure.gameFileIndex].setName(MenuNewGameAdventure.emptySlotStr);
            MenuNewGameAdventure.gameSaveTimeStr[MenuNewGameAdventure.gameFileIndex] = string.Empty;
            MenuNewGameAdventure.gameTimePlayed[MenuNewGameAdventure.gameFileIndex] = 0f;
            MenuNewGameAdventure.currWorld[MenuNewGameAdventure.gameFileIndex] = 0;
            MenuNewGameAdventure.worldName[MenuNewGameAdventure.gameFileIndex] = string.Empty;
            MenuNewGameAdventure.currWorldArt[MenuNewGameAdventure.gameFileIndex] = null;
            MenuNewGameAdventure.pearlCount[MenuNewGameAdventure.gameFileIndex] = 0;
            this.newGameButtons[MenuNewGameAdventure.gameFileIndex].SetPearl(false);
            this.delGameButtons[MenuNewGameAdventure.gameFileIndex].active = false;
            MenuNewGameAdventure.newGameSelected[MenuNewGameAdventure.gameFileIndex] = true;
            // Returning to OFF turns the buttons back on. The delete button of the slot just
            // cleared stays off because newGameSelected is now true.
            this.SetDeleteChoosingState(MenuNewGameAdventure.STATE_DELETE_OFF);
        }
        else
        {
            // During the fade, base.MenuUpdate is skipped, so buttons get no input until the
            // submenu opens.
            if (this.currentState == MenuNewGameAdventure.STATE_SCREEN_FADE)
            {
                float step = frameTime.GetStep();
                this.currentStateTime += step;
                if (MenuSoloStart.watchedIntroMovie)
                {
                    // Darkness rises linearly with elapsed time: 500 of 1000 units gives 0.5. The
                    // fade is only drawn when a saved game is being loaded, which is when
                    // callFunction set watchedIntroMovie to true.
                    MidGame.staticMidGame.SetFullScreenDark(this.currentStateTime / this.screenFadeTime);
                }
                if (this.currentStateTime >= this.screenFadeTime)
                {
                    if (MenuSoloStart.watchedIntroMovie)
                    {
                        // Sets full darkness at the end because the last frame's ratio can stop
                        // just short of 1.
                        MidGame.staticMidGame.SetFullScreenDark(1f);
                    }
                    this.SetState(STATE_OFF);
                    this.setSubMenu(this.soloStartMenu);
                }
            }
            else
            {
                base.MenuUpdate(frameTime);
                for (int i = 0; i < 3; i++)
                {
                    // Places the medal at 6% of the screen width, 24 pixels above the vertical
                    // middle of the button.
                    this.newGameButtons[i].ForceMedalPos((float)CalnoLioBase.GameWidth * 0.06f, this.newGameButtons[i].DrawPos().y + (float)this.newGameButtons[i].getHeight() * 0.5f - 24f);
                    // scrapVec1 is a shared scratch vector. Each delete button is placed 40% of
                    // the screen width to the right of its file button and 30 pixels higher.
                    PigGameObj.scrapVec1.set(this.newGameButtons[i].DrawOffset());
                    PigGameObj.scrapVec1.add((float)CalnoLioBase.GameWidth * 0.4f, -30f);
                    this.delGameButtons[i].DrawOffset(PigGameObj.scrapVec1);
                    this.delGameButtons[i].updatePosition();
                }
            }
        }
    }

    /// <summary>
    /// Draws the heading every frame. The per-slot art, world name, play time, pearl count and
    /// trash icons appear only once all previews are loaded, and only while no deletion is in
    /// progress.
    /// </summary>
    public override void MenuDraw()
    {
        base.MenuDraw();
        FontDrawer fontDrawer = MidGame.staticMidGame.getFont(3);
        PigGameBase.fontDrawer.Scale(1f);
        PigGameBase.fontDrawer.Clear();
        PigGameBase.fontDrawer.AppendLocal("MENU_NEW_GAME_SELECT_GAME_SLOT");
        // Centres the heading on the point at 30% of the width and 20% of the height by moving
        // back half its measured size.
        PigGameObj.scrapDrawVec1.set(0.3f * (float)CalnoLioBase.GameWidth, 0.2f * (float)CalnoLioBase.GameHeight);
        PigGameObj.scrapDrawVec1.subtract(0.5f * PigGameBase.fontDrawer.getWidth(), 0.5f * PigGameBase.fontDrawer.getHeight());
        PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 2f, 8f);
        if (this.previewsLoaded.Count >= MenuNewGameAdventure.SAVES_TO_LOAD)
        {
            float artOffsetX = 64f;
            fontDrawer.Scale(1f);
            for (int i = 0; i < 3; i++)
            {
                if (this.deleteState == MenuNewGameAdventure.STATE_DELETE_OFF)
                {
                    // A world name is set only for slots with a valid preview, so empty slots show
                    // no art or text. currWorldArt is filled whenever worldName is.
                    if (MenuNewGameAdventure.worldName[i] != string.Empty)
                    {
                        // The world art sits 64 pixels right of 12% of the screen width, a quarter
                        // of the way down the button. The world name is centred 192 pixels (three
                        // offsets) further right.
                        PigGameObj.scrapDrawVec1.set(0.12 * (double)CalnoLioBase.GameWidth + (double)artOffsetX, (double)this.newGameButtons[i].DrawPos().y + 0.25 * (double)this.newGameButtons[i].getHeight());
                        MenuNewGameAdventure.currWorldArt[i].pos.set(PigGameObj.scrapDrawVec1);
                        MenuNewGameAdventure.currWorldArt[i].Draw();
                        fontDrawer.Clear();
                        fontDrawer.AppendLocal(MenuNewGameAdventure.worldName[i]);
                        PigGameObj.scrapDrawVec1.add(artOffsetX * 3f, 0f);
                        PigGameObj.scrapDrawVec1.subtract(0.5f * fontDrawer.getWidth(), 0.5f * fontDrawer.getHeight());
                        fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 2f, 8f);
                        fontDrawer.Clear();
                        // Splits the stored minutes into hours and minutes. For example, 135 gives
                        // (int)(135/60) = 2 and 135 % 60 = 15, so it shows "2:15". The text is
                        // right-aligned at 80% of the screen width.
                        fontDrawer.AppendFormat("{0:0}:{1:00}", new object[]
                        {
                            (int)(MenuNewGameAdventure.gameTimePlayed[i] / 60f),
                            MenuNewGameAdventure.gameTimePlayed[i] % 60f
                        });
                        PigGameObj.scrapDrawVec1.set((float)CalnoLioBase.GameWidth * 0.8f - fontDrawer.getWidth(), PigGameObj.scrapDrawVec1.y);
                        fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 2f, 8f);
                    }
                    if (this.newGameButtons[i].GetPearl())
                    {
                        fontDrawer.Clear();
                        fontDrawer.AppendLocal(MenuNewGameAdventure.pearlCount[i].ToString());
                        // The pearl count is centred 16 pixels left of 11% of the screen width,
                        // level with the world art.
                        PigGameObj.scrapDrawVec1.set(0.11 * (double)CalnoLioBase.GameWidth - 16.0, (double)this.newGameButtons[i].DrawPos().y + 0.25 * (double)this.newGameButtons[i].getHeight());
                        PigGameObj.scrapDrawVec1.subtract(0.5f * fontDrawer.getWidth(), 0.5f * fontDrawer.getHeight());
                        fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 2f, 8f);
                    }
                    if (this.delGameButtons[i].active)
                    {
                        // One trash sprite is shared by all slots and moved to each active delete
                        // button in turn. The focused button's icon is drawn at full brightness
                        // and scale 2.5, and the others are greyed at 1.8.
                        MenuNewGameAdventure.trashSprite.pos.set(this.delGameButtons[i].DrawPos());
                        if (this.delGameButtons[i].HasFocus())
                        {
                            MenuNewGameAdventure.trashSprite.SetColor(1f, 1f, 1f, 1f);
                            MenuNewGameAdventure.trashSprite.scale.set(2.5f);
                        }
                        else
                        {
                            MenuNewGameAdventure.trashSprite.SetColor(0.5f, 0.5f, 0.5f, 1f);
                            MenuNewGameAdventure.trashSprite.scale.set(1.8f);
                        }
                        MenuNewGameAdventure.trashSprite.Draw();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Decodes the button's action index. Indices 0..2 pick a slot and start loading it. Indices
    /// 3..5 ask to delete slot index minus 3, so 4 means slot 1. Index 6 confirms a deletion and 7
    /// cancels it. Any other index does nothing.
    /// </summary>
    public override void callFunction(ButtonActioner actioner)
    {
        int functionIndex = ((GenericButtonActioner)actioner).functionIndex;
        if (functionIndex >= 0 && functionIndex < 3)
        {
            // Ignores slot presses while a fade is already running, so one load cannot be started
            // twice.
            if (this.currentState != MenuNewGameAdventure.STATE_SCREEN_FADE)
            {
                MenuNewGameAdventure.gameFileIndex = functionIndex;
                MidGame.staticMidGame.loadingScreenFrontMenuStart = true;
                // A valid save sets up the loading screen from its preview's world, area and map
                // name. An empty slot starts a new game at world 1, area 0, and its fade does not
                // darken the screen.
                if (PlayerProgress.previewDatas[MenuNewGameAdventure.gameFileIndex].loadValid)
                {
                    MenuSoloStart.watchedIntroMovie = true;
                    MidGame.staticMidGame.loadingScreenWorldIndex = PlayerProgress.previewDatas[MenuNewGameAdventure.gameFileIndex].currentWorldIndex;
                    MidGame.staticMidGame.currentMapName = PlayerProgress.previewDatas[MenuNewGameAdventure.gameFileIndex].overworldName;
                    MidGame.staticMidGame.loadingScreenAreaTypeOld = PlayerProgress.previewDatas[MenuNewGameAdventure.gameFileIndex].currentAreaIndex;
                    MidGame.staticMidGame.loadingScreenAreaType = PlayerProgress.previewDatas[MenuNewGameAdventure.gameFileIndex].currentAreaIndex;
                    MidGame.staticMidGame.SetInterLevelLoadState(0);
                }
                else
                {
                    MenuSoloStart.watchedIntroMovie = false;
                    MidGame.staticMidGame.loadingScreenWorldIndex = 1;
                    MidGame.staticMidGame.loadingScreenAreaTypeOld = 0;
                    MidGame.staticMidGame.loadingScreenAreaType = 0;
                    MidGame.staticMidGame.SetInterLevelLoadState(0);
                }
                // Starting the fade hands control to MenuUpdate, which opens the solo-start
                // submenu once screenFadeTime has passed.
                this.SetState(MenuNewGameAdventure.STATE_SCREEN_FADE);

                Dictionary<string,object> eventDictionary = new Dictionary<string,object>();
                object tParam = "Adventure";
                eventDictionary.Add("mode", tParam);
                // Reports a level start tagged with mode "Adventure".
                EventsManager.TriggerGenericEvent(EventName.LEVEL_START, eventDictionary);
            }
        }
        else if (functionIndex >= 3 && functionIndex < 6)
        {
            MenuNewGameAdventure.gameFileIndex = functionIndex - 3;
            // gameFileIndex keeps the slot being deleted until MenuUpdate erases it or "No"
            // returns to OFF.
            this.SetDeleteChoosingState(MenuNewGameAdventure.STATE_DELETE_CHOOSING);
        }
        else
        {
            switch (functionIndex)
            {
                case MenuNewGameAdventure.DELETE_YES_BUTTON:
                    this.SetDeleteChoosingState(MenuNewGameAdventure.STATE_DELETE_CHOICE_MADE);
                    break;
                case MenuNewGameAdventure.DELETE_NO_BUTTON:
                    this.SetDeleteChoosingState(MenuNewGameAdventure.STATE_DELETE_OFF);
                    break;
            }
        }
    }

    /// <summary>
    /// Sets the size of the slot arrays and the number of filled slots needed before the buttons
    /// are enabled.
    /// </summary>
    private const int SAVES_TO_LOAD = 3;

    /// <summary>
    /// File-slot buttons, indexed by slot; each button's action index equals its slot.
    /// </summary>
    private PigGameButtonGameFile[] newGameButtons = new PigGameButtonGameFile[MenuNewGameAdventure.SAVES_TO_LOAD];

    /// <summary>
    /// Delete buttons, indexed by slot; their action indices are slot + 3.
    /// </summary>
    private PigGameButton[] delGameButtons = new PigGameButton[MenuNewGameAdventure.SAVES_TO_LOAD];

    private PigGameButton deleteYesGameButton;

    private PigGameButton deleteNoGameButton;

    private PigGameButton backButton;

    private MenuSoloStart soloStartMenu;

    private static SpriteObj trashSprite;

    private const int GAME1_BUTTON = 0;

    private const int GAME2_BUTTON = 1;

    private const int GAME3_BUTTON = 2;

    private const int GAME1_DEL_BUTTON = 3;

    private const int GAME2_DEL_BUTTON = 4;

    private const int GAME3_DEL_BUTTON = 5;

    private const int DEL_CONF_OFF = 6;

    private const int DELETE_YES_BUTTON = 6;

    private const int DELETE_NO_BUTTON = 7;

    /// <summary>
    /// Menu state used for the fade that runs after a slot is picked; MenuUpdate and callFunction
    /// both check it.
    /// </summary>
    private const int STATE_SCREEN_FADE = 117;

    /// <summary>
    /// Length of the load fade in frame-step units; elapsed time divided by this gives the darkness
    /// level.
    /// </summary>
    private float screenFadeTime = 1000f;

    private float screenFadeTimer;

    private const int STATE_DELETE_OFF = 0;

    private const int STATE_DELETE_CHOOSING = 1;

    private const int STATE_DELETE_CHOICE_MADE = 2;

    /// <summary>
    /// Current step of the delete flow, always one of the three STATE_DELETE_* values.
    /// </summary>
    private int deleteState;

    private float deleteStateTimer;

    /// <summary>
    /// World art shared by all instances and loaded once; it is indexed through
    /// ComToSimWorldIntConv.
    /// </summary>
    private static SpriteObj[] stationArt = new SpriteObj[7];

    private static string emptySlotStr = "MENU_NEW_GAME_EMPTY_SLOT";

    private static string progressStr = "MENU_NEW_GAME_PROGRESS";

    private static string newGameStr = "MENU_NEW_GAME_TEXT";

    private static string loadGameStr = "MENU_NEW_GAME_LOAD_GAME";

    /// <summary>
    /// Delete buttons show no readable label; MenuDraw draws the trash icon over each active one.
    /// </summary>
    private static string deleteGameStr = "  ";

    private static string deleteProgressDoneStr = "MENU_NEW_GAME_FILE_DELETED";

    private static string deleteYesGameStr = "MENU_NEW_GAME_DELETE_PROGRESS_YES";

    private static string deleteNoGameStr = "MENU_NEW_GAME_DELETE_PROGRESS_NO";

    private static string startGameMessageStr = "MENU_NEW_GAME_START_GAME";

    private static string[] gameSaveTimeStr = new string[MenuNewGameAdventure.SAVES_TO_LOAD];

    private static float[] gameTimePlayed = new float[MenuNewGameAdventure.SAVES_TO_LOAD];

    private static int[] currWorld = new int[MenuNewGameAdventure.SAVES_TO_LOAD];

    private static string[] worldName = new string[MenuNewGameAdventure.SAVES_TO_LOAD];

    private static SpriteObj[] currWorldArt = new SpriteObj[MenuNewGameAdventure.SAVES_TO_LOAD];

    private static int[] pearlCount = new int[MenuNewGameAdventure.SAVES_TO_LOAD];

    /// <summary>
    /// True when a slot has no save, either because its preview was invalid or because it was just
    /// deleted.
    /// </summary>
    private static bool[] newGameSelected = new bool[MenuNewGameAdventure.SAVES_TO_LOAD];

    private static string newGameStartInfoStr = string.Empty;

    /// <summary>
    /// Slots already filled by FinishConnectButtons; when it holds three, the buttons and slot
    /// details become usable.
    /// </summary>
    private HashSet<int> previewsLoaded = new HashSet<int>();

    public static MenuNewGameAdventure staticThis;

    /// <summary>
    /// Slot chosen for loading or deletion; it is static so other code can read which slot was
    /// picked.
    /// </summary>
    public static int gameFileIndex = 0;
}
