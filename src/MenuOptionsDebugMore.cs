/// <summary>
/// Second debug menu with toggles for debug drawing and a scroll row for difficulty, all kept in
/// shared state on MidGame.staticMidGame and LevelObj rather than in the menu. LoadContent builds
/// the buttons and ConnectButtons lists them, both once. resetMenu only rewrites the labels from
/// the shared values. callFunction dispatches on the literal indices 3, 4, 5, 6, 10 and 15, keeps
/// the line-drawing and collision-drawing flags consistent with each other, and wraps difficulty
/// between 0 and 10.
/// </summary>
public sealed class MenuOptionsDebugMore : PigMenu
{
    public MenuOptionsDebugMore()
    {
        this.doesTransition = false;
        this.drawBackgroundSprite = false;
        this.centerBox = PigGameExpandBack.BOX_TYPE.YELLOW;
        this.centerBoxAutoPos = true;
    }

    public override void LoadContent()
    {
        base.LoadContent();
        this.buttonManager = new ButtonPositionManager(this);
        this.buttonManager.setSpacing(0f, PigMenu.buttonSpacing);
        // Uses the same anchor as MenuOptionsDebug: horizontally centred and 400 units above the
        // vertical centre.
        this.buttonManager.DrawOffset().set((float)(CalnoLioBase.GameWidth / 2), (float)(CalnoLioBase.GameHeight / 2 - 400));
        this.setButtonManager(this.buttonManager);
        // Index 3 toggles debugDrawActive; the label shows the flag as True or False.
        this.debugLinesButton = new PigGameButtonSmall(this, MenuOptionsDebugMore.drawLinesStr, new FontDrawer(MidGame.talkFont), new GenericButtonActioner(3, 0), 0);
        this.debugLinesButton.setNameAppend(MenuOptionsDebugMore.drawLinesStr, new string[]{" " + MidGame.staticMidGame.debugDrawActive});
        this.debugLinesButton.leftRightStickToggle = true;
        // The left part sends 10 to lower the difficulty; the middle and right parts both send 4
        // to raise it.
        this.debugDifficultyButton = new PigGameButtonScrollH(this, MenuOptionsDebugMore.debugDifficultyStr, new FontDrawer(MidGame.talkFont), new GenericButtonActioner(10, 0), new GenericButtonActioner(4, 0), new GenericButtonActioner(4, 0), 0);
        this.debugDifficultyButton.setNameAppend(MenuOptionsDebugMore.debugDifficultyStr, new string[]{" " + MidGame.staticMidGame.difficulty});
        this.debugDifficultyButton.LoadContent();
        // Index 6 toggles debugDrawGeneral.
        this.debugGeneralButton = new PigGameButtonSmall(this, MenuOptionsDebugMore.debugGeneralStr, new FontDrawer(MidGame.talkFont), new GenericButtonActioner(6, 0), 0);
        this.debugGeneralButton.setNameAppend(MenuOptionsDebugMore.debugGeneralStr, new string[]{" " + MidGame.staticMidGame.debugDrawGeneral});
        this.debugGeneralButton.leftRightStickToggle = true;
        // Index 5 toggles the static LevelObj.debugDrawCollLines.
        this.debugCollisionButton = new PigGameButtonSmall(this, MenuOptionsDebugMore.drawCollLinesStr, new FontDrawer(MidGame.talkFont), new GenericButtonActioner(5, 0), 0);
        this.debugCollisionButton.setNameAppend(MenuOptionsDebugMore.drawCollLinesStr, new string[]{" " + LevelObj.debugDrawCollLines});
        this.debugCollisionButton.leftRightStickToggle = true;
        // Back leads to parentMenu as it stands now; MenuOptionsDebug sets that parent before it
        // calls this LoadContent.
        this.backButton = new PigGameButtonSmall(this, MenuOptions.backStr, new FontDrawer(MidGame.talkFont), new GoToMenuActioner(this.parentMenu), 0);
        this.ConnectButtons();
    }

    public void ConnectButtons()
    {
        // Unlike in MenuOptionsDebug, this list is built only once, from LoadContent; resetMenu
        // neither rebuilds it nor saves lastButton around it.
        this.addButton(this.debugLinesButton);
        this.addButton(this.debugCollisionButton);
        this.addButton(this.debugDifficultyButton);
        this.addButton(this.debugGeneralButton);
        this.addButton(this.backButton);
        this.LinkAllButtonsVertically();
        this.debugDifficultyButton.ConnectButtonsExtra();
        this.SetBackButton(this.backButton);
        this.SetFirstButton(this.debugLinesButton);
        this.MakeButtonsWide();
    }

    public override void resetMenu()
    {
        base.resetMenu();
        // The labels are rewritten because the flags and the difficulty live outside this menu and
        // can change while it is closed.
        this.debugLinesButton.setNameAppend(MenuOptionsDebugMore.drawLinesStr, new string[]{" " + MidGame.staticMidGame.debugDrawActive});
        this.debugDifficultyButton.setNameAppend(MenuOptionsDebugMore.debugDifficultyStr, new string[]{" " + MidGame.staticMidGame.difficulty});
        this.debugGeneralButton.setNameAppend(MenuOptionsDebugMore.debugGeneralStr, new string[]{" " + MidGame.staticMidGame.debugDrawGeneral});
        this.debugCollisionButton.setNameAppend(MenuOptionsDebugMore.drawCollLinesStr, new string[]{" " + LevelObj.debugDrawCollLines});
        this.buttonManager.setWidth(BaseObj.GetCastGame<MidGame>().getWidth());
        if (this.lastButton != null)
        {
            this.setCurrentButton(this.lastButton);
        }
    }

    public override void MenuUpdate(FrameTime frameTime)
    {
        base.MenuUpdate(frameTime);
        if (this.currentState == STATE_START_UP || this.currentState == STATE_ACTIVE)
        {
            MidGame.backAreaYellow.SetTargetPos((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f);
            MidGame.backAreaYellow.SetTargetSize((float)CalnoLioBase.GameWidth * 1f, (float)CalnoLioBase.GameHeight * 1f);
        }
    }

    public override void callFunction(ButtonActioner actioner)
    {
        // The actioner is cast to GenericButtonActioner to read its index, which is recorded
        // before the switch.
        int functionIndex = ((GenericButtonActioner)actioner).functionIndex;
        this.menuFunctionIndex = functionIndex;
        switch (functionIndex)
        {
            case 3:
                // Turning line drawing off also turns collision lines off and relabels both rows,
                // so this menu never leaves collision lines on while line drawing is off.
                MidGame.staticMidGame.debugDrawActive = !MidGame.staticMidGame.debugDrawActive;
                this.debugLinesButton.setNameAppend(MenuOptionsDebugMore.drawLinesStr, new string[]{" " + MidGame.staticMidGame.debugDrawActive});
                if (!MidGame.staticMidGame.debugDrawActive)
                {
                    LevelObj.debugDrawCollLines = false;
                    this.debugCollisionButton.setNameAppend(MenuOptionsDebugMore.drawCollLinesStr, new string[]{" " + LevelObj.debugDrawCollLines});
                    return;
                }
                break;
            case 4:
                // Difficulty steps up by 1 and wraps past 10 to 0: 10 becomes 11, which is over
                // 10, so it is set to 0.
                MidGame.staticMidGame.difficulty += 1f;
                if (MidGame.staticMidGame.difficulty > 10f)
                {
                    MidGame.staticMidGame.difficulty = 0f;
                }
                this.debugDifficultyButton.setNameAppend(MenuOptionsDebugMore.debugDifficultyStr, new string[]{" " + MidGame.staticMidGame.difficulty});
                return;
            case 5:
                // Turning collision lines on also forces line drawing on, the mirror of case 3.
                // Turning collision lines off leaves line drawing as it was.
                LevelObj.debugDrawCollLines = !LevelObj.debugDrawCollLines;
                this.debugCollisionButton.setNameAppend(MenuOptionsDebugMore.drawCollLinesStr, new string[]{" " + LevelObj.debugDrawCollLines});
                if (LevelObj.debugDrawCollLines)
                {
                    MidGame.staticMidGame.debugDrawActive = true;
                    this.debugLinesButton.setNameAppend(MenuOptionsDebugMore.drawLinesStr, new string[]{" " + MidGame.staticMidGame.debugDrawActive});
                    return;
                }
                break;
            case 6:
                MidGame.staticMidGame.debugDrawGeneral = !MidGame.staticMidGame.debugDrawGeneral;
                this.debugGeneralButton.setNameAppend(MenuOptionsDebugMore.debugGeneralStr, new string[]{" " + MidGame.staticMidGame.debugDrawGeneral});
                return;
            case 10:
                // Steps down by 1 and wraps below 0 to 10: 0 becomes -1, so it is set to 10.
                // Starting from a whole number, the value stays among 0, 1, up to 10.
                MidGame.staticMidGame.difficulty -= 1f;
                if (MidGame.staticMidGame.difficulty < 0f)
                {
                    MidGame.staticMidGame.difficulty = 10f;
                }
                this.debugDifficultyButton.setNameAppend(MenuOptionsDebugMore.debugDifficultyStr, new string[]{" " + MidGame.staticMidGame.difficulty});
                return;
            case 15:
                // Same launch setup as the play case in MenuOptionsDebug, done before
                // MenuFront.StartGame reads it.
                MidGame.testLoadUsed = false;
                MidGame.launchLevelType = MidGame.LAUNCH_TYPE.GAME;
                MenuFront.StartGame(1, false, true, null);
                break;
            default:
                return;
        }
    }

    /// <summary>
    /// These name strings are used both as button names and as the base text for setNameAppend.
    /// </summary>
    private static string drawLinesStr = "MENU_OPTIONS_DEBUG_01_LINES";

    private static string debugDifficultyStr = "MENU_OPTIONS_DEBUG_02_DIFFICULTY";

    private static string debugGeneralStr = "MENU_OPTIONS_DEBUG_03_INFO";

    private static string drawCollLinesStr = "MENU_OPTIONS_DEBUG_07_COLLISION";

    private PigGameButtonScrollH debugDifficultyButton;

    private PigGameButtonSmall debugLinesButton;

    private PigGameButtonSmall debugCollisionButton;

    private PigGameButtonSmall debugGeneralButton;

    private PigGameButtonSmall backButton;

    private PigGameButtonSmall playButton;

    /// <summary>
    /// These constants name the literal cases above: the first five match 3, 4, 5, 6 and 10, and
    /// PLAY_BUTTON matches 15.
    /// </summary>
    private const int DRAW_DEBUG_LINES_BUTTON = 3;

    private const int DEBUG_DIFFICULTY_BUTTON = 4;

    private const int DEBUG_COLLISION_BUTTON = 5;

    private const int DEBUG_GENERAL_BUTTON = 6;

    private const int DEBUG_DIFFICULTY_BUTTON_LEFT = 10;

    private const int QUIT_BUTTON = 14;

    private const int PLAY_BUTTON = 15;

    /// <summary>
    /// Holds the index of the most recent press, set in callFunction.
    /// </summary>
    private int menuFunctionIndex;
}
