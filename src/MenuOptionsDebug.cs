/// <summary>
/// Debug options menu that builds a vertical list of cheat buttons, owns two child menus reached
/// through it, and handles presses by integer function index. LoadContent creates the child menus
/// and every button once. ConnectButtons then adds the buttons to the menu list in display order,
/// and resetMenu clears and rebuilds that list on each reset, so the campaign check and the labels
/// are evaluated again. Presses on the generic buttons come back through callFunction, which
/// changes player progress or shared MidGame flags and rewrites the affected labels through
/// UpdatePearlButtons or setNameAppend.
/// </summary>
public sealed class MenuOptionsDebug : PigMenu
{
    /// <summary>
    /// MenuOptionsDebugMore and MenuOptionsEasyMode use the same four display settings.
    /// </summary>
    public MenuOptionsDebug()
    {
        this.doesTransition = false;
        this.drawBackgroundSprite = false;
        this.centerBox = PigGameExpandBack.BOX_TYPE.YELLOW;
        this.centerBoxAutoPos = true;
    }

    public override void LoadContent()
    {
        base.LoadContent();
        // Each child menu gets this menu as parent before its own LoadContent runs, because the
        // child's back button reads parentMenu during LoadContent; if the parent were set
        // afterwards, that back button would not lead here.
        this.worldCheatMenu = new MenuOptionsWorldCheat();
        this.worldCheatMenu.setParentMenu(this);
        this.worldCheatMenu.LoadContent();
        this.debugMoreMenu = new MenuOptionsDebugMore();
        this.debugMoreMenu.setParentMenu(this);
        this.debugMoreMenu.LoadContent();
        this.buttonManager = new ButtonPositionManager(this);
        this.buttonManager.setSpacing(0f, PigMenu.buttonSpacing);
        // Anchors the column at the horizontal centre and 400 units above the vertical centre. The
        // integer division happens before the float cast, so a 1920 by 1080 game gives (960, 140),
        // and an odd width such as 1921 also gives 960.
        this.buttonManager.DrawOffset().set((float)(CalnoLioBase.GameWidth / 2), (float)(CalnoLioBase.GameHeight / 2 - 400));
        this.setButtonManager(this.buttonManager);
        // The two GoToMenuActioner buttons need the child menus created above; the other buttons
        // carry a function index that callFunction switches on.
        this.worldCheatButton = new PigGameButtonSmall(this, MenuOptionsDebug.worldCheatStr, new FontDrawer(MidGame.talkFont), new GoToMenuActioner(this.worldCheatMenu), 0);
        this.debugMenuButton = new PigGameButtonSmall(this, MenuOptionsDebug.debugMenuStr, new FontDrawer(MidGame.talkFont), new GoToMenuActioner(this.debugMoreMenu), 0);
        this.debugDisguisesButton = new PigGameButtonSmall(this, MenuOptionsDebug.debugDisguisesStr, new FontDrawer(MidGame.talkFont), new GenericButtonActioner(DEBUG_DISGUISES_BUTTON, 0), 0);
        this.debugGetAllGoldButton = new PigGameButtonSmall(this, MenuOptionsDebug.debugGoldMedalsStr, new FontDrawer(MidGame.talkFont), new GenericButtonActioner(DEBUG_GOLD_MEDALS_BUTTON, 0), 0);
        this.goldMedalMagicButton = new PigGameButtonSmall(this, MenuOptionsDebug.goldMedalMagicStr, new FontDrawer(MidGame.talkFont), new GenericButtonActioner(GOLD_MEDAL_MAGIC_BUTTON, 0), 0);
        // The appended text is a space plus the flag's value, which C# prints as True or False.
        this.goldMedalMagicButton.setNameAppend(MenuOptionsDebug.goldMedalMagicStr, new string[]{" " + MidGame.staticMidGame.debugGoldMedalMagic});
        this.goldMedalMagicButton.leftRightStickToggle = true;
        // The left part reports PEARL_CHEAT_BUTTON_LEFT and decrements the count; the middle and
        // right parts both increment it, because callFunction handles them in one case.
        this.levelPearlCheatButton = new PigGameButtonScrollH(this, MenuOptionsDebug.pearlStr, new FontDrawer(MidGame.talkFont), new GenericButtonActioner(PEARL_CHEAT_BUTTON_LEFT, 0), new GenericButtonActioner(PEARL_CHEAT_BUTTON_MIDDLE, 0), new GenericButtonActioner(PEARL_CHEAT_BUTTON_RIGHT, 0), 0);
        this.levelPearlCheatButton.LoadContent();
        this.worldPearlCheatButton = new PigGameButtonScrollH(this, MenuOptionsDebug.wPearlStr, new FontDrawer(MidGame.talkFont), new GenericButtonActioner(WPEARL_CHEAT_BUTTON_LEFT, 0), new GenericButtonActioner(WPEARL_CHEAT_BUTTON_MIDDLE, 0), new GenericButtonActioner(WPEARL_CHEAT_BUTTON_RIGHT, 0), 0);
        this.worldPearlCheatButton.LoadContent();
        // Back leads to whatever parentMenu holds at this moment, so the owner must call
        // setParentMenu before LoadContent.
        this.backButton = new PigGameButtonSmall(this, MenuOptions.backStr, new FontDrawer(MidGame.talkFont), new GoToMenuActioner(this.parentMenu), 0);
        this.ConnectButtons();
    }

    public void ConnectButtons()
    {
        // ConnectButtons runs in LoadContent and on every resetMenu. lastButton is saved here and
        // written back at the end, so any change the add, link and first-button calls make to it
        // is undone, and resetMenu can then reselect the button the user last had.
        ButtonBase lastButton = this.lastButton;
        // The world cheat entry is listed only in the standard campaign. The first-button choice
        // below uses the same test, so focus does not start on a button that is not in the list.
        if (MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.CAMPAIGN_STANDARD)
        {
            this.addButton(this.worldCheatButton);
        }
        // The order of the addButton calls gives the top-to-bottom order, so the world pearl row
        // sits above the level pearl row even though it is created after it.
        this.addButton(this.debugMenuButton);
        this.addButton(this.debugDisguisesButton);
        this.addButton(this.debugGetAllGoldButton);
        this.addButton(this.goldMedalMagicButton);
        this.addButton(this.worldPearlCheatButton);
        this.addButton(this.levelPearlCheatButton);
        this.addButton(this.backButton);
        this.LinkAllButtonsVertically();
        // Refreshing this label on every rebuild keeps it in step with debugGoldMedalMagic, even
        // if the flag changed while the menu was closed.
        this.goldMedalMagicButton.setNameAppend(MenuOptionsDebug.goldMedalMagicStr, new string[]{" " + MidGame.staticMidGame.debugGoldMedalMagic});
        this.worldPearlCheatButton.ConnectButtonsExtra();
        this.levelPearlCheatButton.ConnectButtonsExtra();
        this.SetBackButton(this.backButton);
        if (MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.CAMPAIGN_STANDARD)
        {
            this.SetFirstButton(this.worldCheatButton);
        }
        else
        {
            this.SetFirstButton(this.debugMenuButton);
        }
        this.MakeButtonsWide();
        this.lastButton = lastButton;
    }

    public override void resetMenu()
    {
        base.resetMenu();
        // The list is cleared and rebuilt rather than reused, so the campaign test in
        // ConnectButtons is evaluated again on every reset.
        this.resetButtonList();
        this.ConnectButtons();
        this.buttonManager.setWidth(BaseObj.GetCastGame<MidGame>().getWidth());
        // The pearl labels are refreshed because the counts or the loaded level may have changed
        // since the menu was last shown.
        this.UpdatePearlButtons();
        // When no button was saved, no reselection is attempted.
        if (this.lastButton != null)
        {
            this.setCurrentButton(this.lastButton);
        }
    }

    public override void MenuUpdate(FrameTime frameTime)
    {
        base.MenuUpdate(frameTime);
        // While the menu is starting up or active, the shared yellow back area is steered to the
        // screen centre at full size; a 1920 by 1080 game gives position (960, 540) and size 1920
        // by 1080. Other states leave its target alone.
        if (this.currentState == STATE_START_UP || this.currentState == STATE_ACTIVE)
        {
            MidGame.backAreaYellow.SetTargetPos((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f);
            MidGame.backAreaYellow.SetTargetSize((float)CalnoLioBase.GameWidth * 1f, (float)CalnoLioBase.GameHeight * 1f);
        }
    }

    private void DecrementPearlCount()
    {
        // With no loaded level there is no file name to key the count by, so the row shows the
        // start-level text and no count changes.
        if (MidGame.CurrentLevel() == null)
        {
            this.levelPearlCheatButton.setNameAppend(MenuOptionsDebug.pearlStr, new string[]
            {
                " ",
                MenuOptionsDebug.startLevelStr
            });
            return;
        }
        // Counts are kept per level and keyed by the current level's file name. The decrement is
        // clamped, so a count of 0 becomes -1 and is set back to 0.
        int pearlCount = MidGame.playerProgress.PearlCountMapLevel(MidGame.CurrentLevel().levelFileName);
        pearlCount--;
        if (pearlCount < 0)
        {
            pearlCount = 0;
        }
        MidGame.playerProgress.SetPearlCountMapLevel(pearlCount, MidGame.CurrentLevel().levelFileName);
        this.UpdatePearlButtons();
    }

    private void IncrementPearlCount()
    {
        if (MidGame.CurrentLevel() == null)
        {
            this.levelPearlCheatButton.setNameAppend(MenuOptionsDebug.pearlStr, new string[]
            {
                " ",
                MenuOptionsDebug.startLevelStr
            });
            return;
        }
        // This is the upward counterpart of DecrementPearlCount, clamped to
        // PlayerProgress.maxPearls, so a count already at the cap stays there.
        int pearlCount = MidGame.playerProgress.PearlCountMapLevel(MidGame.CurrentLevel().levelFileName);
        pearlCount++;
        if (pearlCount > PlayerProgress.maxPearls)
        {
            pearlCount = PlayerProgress.maxPearls;
        }
        MidGame.playerProgress.SetPearlCountMapLevel(pearlCount, MidGame.CurrentLevel().levelFileName);
        this.UpdatePearlButtons();
    }

    private void UpdatePearlButtons()
    {
        // The world row is refreshed in every case; only the level row depends on a level being
        // loaded.
        this.worldPearlCheatButton.setNameAppend(MenuOptionsDebug.wPearlStr, new string[]
        {
            " " + MidGame.playerProgress.PearlCountWorld()
        });
        if (MidGame.CurrentLevel() == null)
        {
            this.levelPearlCheatButton.setNameAppend(MenuOptionsDebug.pearlStr, new string[]
            {
                " ",
                MenuOptionsDebug.startLevelStr
            });
            return;
        }
        this.levelPearlCheatButton.setNameAppend(MenuOptionsDebug.pearlStr, new string[]
        {
            " " + MidGame.playerProgress.PearlCountMapLevel(MidGame.CurrentLevel().levelFileName)
        });
    }

    private void DecrementWPearlCount()
    {
        // Uses the same clamping as the level count, so 0 stays 0. The new value goes to both
        // SetPearlCount and SetPearlCountWorldDebug, which keeps the two stores equal.
        int pearlCount = MidGame.playerProgress.PearlCountWorld();
        pearlCount--;
        if (pearlCount < 0)
        {
            pearlCount = 0;
        }
        MidGame.playerProgress.SetPearlCount(pearlCount);
        MidGame.playerProgress.SetPearlCountWorldDebug(pearlCount);
        this.UpdatePearlButtons();
    }

    private void IncrementWPearlCount()
    {
        // This is the upward counterpart of DecrementWPearlCount; it is capped at
        // PlayerProgress.maxPearls and writes to both setters.
        int pearlCount = MidGame.playerProgress.PearlCountWorld();
        pearlCount++;
        if (pearlCount > PlayerProgress.maxPearls)
        {
            pearlCount = PlayerProgress.maxPearls;
        }
        MidGame.playerProgress.SetPearlCount(pearlCount);
        MidGame.playerProgress.SetPearlCountWorldDebug(pearlCount);
        this.UpdatePearlButtons();
    }

    public override void callFunction(ButtonActioner actioner)
    {
        // The actioner is cast to GenericButtonActioner to read its index, which is recorded
        // before dispatch. An index with no matching case changes nothing else.
        int functionIndex = ((GenericButtonActioner)actioner).functionIndex;
        this.menuFunctionIndex = functionIndex;
        switch (functionIndex)
        {
            case DEBUG_GOLD_MEDALS_BUTTON:
                // Only the world chosen by MidGame.worldIndexMap receives the gold medals.
                MidGame.playerProgress.pearlWorlds[MidGame.worldIndexMap].GetAllLevelsGoldMedals();
                return;
            case PEARL_CHEAT_BUTTON_LEFT:
                this.DecrementPearlCount();
                break;
            case PEARL_CHEAT_BUTTON_MIDDLE:
            case PEARL_CHEAT_BUTTON_RIGHT:
                this.IncrementPearlCount();
                break;
            case WPEARL_CHEAT_BUTTON_LEFT:
                this.DecrementWPearlCount();
                break;
            case WPEARL_CHEAT_BUTTON_MIDDLE:
            case WPEARL_CHEAT_BUTTON_RIGHT:
                this.IncrementWPearlCount();
                break;
            case DEBUG_DISGUISES_BUTTON:
                // Marks disguise indices 0 through 37 as acquired.
                for (int i = 0; i < 38; i++)
                {
                    MidGame.playerProgress.DisguiseSetAcquired(i, true);
                }
                break;
            case GOLD_MEDAL_MAGIC_BUTTON:
                // Flips the shared flag and rewrites the label at once, so the row shows the new
                // value without a reset.
                MidGame.staticMidGame.debugGoldMedalMagic = !MidGame.staticMidGame.debugGoldMedalMagic;
                this.goldMedalMagicButton.setNameAppend(MenuOptionsDebug.goldMedalMagicStr, new string[]{" " + MidGame.staticMidGame.debugGoldMedalMagic});
                break;
            case PLAY_BUTTON:
                // Clears the test-load flag and sets a game launch type before
                // MenuFront.StartGame, so StartGame sees these values.
                MidGame.testLoadUsed = false;
                MidGame.launchLevelType = MidGame.LAUNCH_TYPE.GAME;
                MenuFront.StartGame(1, false, true, null);
                return;
        }
    }

    /// <summary>
    /// These name strings are passed to each button and reused as the base text when setNameAppend
    /// adds the current value.
    /// </summary>
    private static string worldCheatStr = "MENU_OPTIONS_DEBUG_00_WORLD";

    private static string debugMenuStr = "MENU_OPTIONS_BASE_5_DEBUG";

    private static string debugGoldMedalsStr = "MENU_OPTIONS_GET_GOLD_MEDALS";

    private static string debugDisguisesStr = "MENU_OPTIONS_DEBUG_04_DISGUISES";

    private static string wPearlStr = "MENU_OPTIONS_DEBUG_05_PEARLS_W";

    private static string pearlStr = "MENU_OPTIONS_DEBUG_06_PEARLS_Z";

    private static string startLevelStr = "MENU_OPTIONS_DEBUG_08_START";

    private static string goldMedalMagicStr = "Gold Medal Magic: ";

    private PigGameButtonSmall worldCheatButton;

    private PigGameButtonSmall debugMenuButton;

    private PigGameButtonSmall debugDisguisesButton;

    private PigGameButtonSmall debugGetAllGoldButton;

    private PigGameButtonSmall backButton;

    private PigGameButtonSmall playButton;

    private PigGameButtonScrollH levelPearlCheatButton;

    private PigGameButtonScrollH worldPearlCheatButton;

    private PigGameButtonSmall goldMedalMagicButton;

    /// <summary>
    /// Function indices carried by GenericButtonActioner and matched in callFunction; each value
    /// used in the switch must differ from the others.
    /// </summary>
    private const int WORLD_CHEAT_BUTTON = 2;

    private const int DEBUG_MENU_BUTTON = 3;

    private const int DEBUG_GOLD_MEDALS_BUTTON = 4;

    /// <summary>
    /// These three values are the parts of the level pearl scroll row: the left part decrements and
    /// the middle and right parts increment; the WPEARL values below do the same for the world row.
    /// </summary>
    private const int PEARL_CHEAT_BUTTON_LEFT = 7;

    private const int PEARL_CHEAT_BUTTON_MIDDLE = 8;

    private const int PEARL_CHEAT_BUTTON_RIGHT = 9;

    private const int WPEARL_CHEAT_BUTTON_LEFT = 10;

    private const int WPEARL_CHEAT_BUTTON_MIDDLE = 11;

    private const int WPEARL_CHEAT_BUTTON_RIGHT = 12;

    private const int DEBUG_DISGUISES_BUTTON = 13;

    private const int GOLD_MEDAL_MAGIC_BUTTON = 14;

    private const int QUIT_BUTTON = 15;

    private const int PLAY_BUTTON = 16;

    /// <summary>
    /// Holds the index of the most recent press, written in callFunction before dispatch.
    /// </summary>
    private int menuFunctionIndex;

    /// <summary>
    /// Child menus created in LoadContent, with this menu as their parent.
    /// </summary>
    private MenuOptionsWorldCheat worldCheatMenu;

    private MenuOptionsDebugMore debugMoreMenu;
}
