/// <summary>
/// Options menu with a single scroll row that cycles MidGame.easyModeAlwaysOnState through 0, 1 and
/// 2, plus a back button. The state indexes easyModeStrState to choose the shown text (AUTO, ON or
/// OFF), so it must already lie in 0 to 2 when LoadContent or resetMenu runs. LoadContent builds
/// and lists the buttons once; resetMenu refreshes the label and the width, and callFunction steps
/// the state with wraparound.
/// </summary>
public sealed class MenuOptionsEasyMode : PigMenu
{
    public MenuOptionsEasyMode()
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
        this.buttonManager.DrawOffset().set((float)(CalnoLioBase.GameWidth / 2), (float)(CalnoLioBase.GameHeight / 2 - 400));
        this.setButtonManager(this.buttonManager);
        // The left part sends EASY_MODE_BUTTON_LEFT to step back; the middle and right parts both
        // send EASY_MODE_BUTTON to step forward.
        this.easyModeButton = new PigGameButtonScrollH(this, MenuOptionsEasyMode.easyModeStr, new FontDrawer(MidGame.talkFont), new GenericButtonActioner(EASY_MODE_BUTTON_LEFT, 0), new GenericButtonActioner(EASY_MODE_BUTTON, 0), new GenericButtonActioner(EASY_MODE_BUTTON, 0), 0);
        // The appended text comes from easyModeStrState; for example, state 1 appends a space and
        // ON.
        this.easyModeButton.setNameAppend(MenuOptionsEasyMode.easyModeStr, new string[]{" " + MenuOptionsEasyMode.easyModeStrState[MidGame.easyModeAlwaysOnState]});
        this.easyModeButton.LoadContent();
        this.backButton = new PigGameButtonSmall(this, MenuOptions.backStr, new FontDrawer(MidGame.talkFont), new GoToMenuActioner(this.parentMenu), 0);
        this.ConnectButtons();
    }

    public void ConnectButtons()
    {
        this.addButton(this.easyModeButton);
        this.addButton(this.backButton);
        this.LinkAllButtonsVertically();
        this.easyModeButton.ConnectButtonsExtra();
        this.SetBackButton(this.backButton);
        // The easy mode toggle is selected first when the menu opens.
        this.SetFirstButton(this.easyModeButton);
        this.MakeButtonsWide();
    }

    public override void resetMenu()
    {
        base.resetMenu();
        // Refreshed on every reset because the state is a static on MidGame that can change while
        // this menu is closed.
        this.easyModeButton.setNameAppend(MenuOptionsEasyMode.easyModeStr, new string[]{" " + MenuOptionsEasyMode.easyModeStrState[MidGame.easyModeAlwaysOnState]});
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
        int functionIndex = ((GenericButtonActioner)actioner).functionIndex;
        this.menuFunctionIndex = functionIndex;
        switch (functionIndex)
        {
            case EASY_MODE_BUTTON:
                // Forward step with wrap: 2 becomes 3, which is over 2, so it returns to 0 and OFF
                // goes back to AUTO.
                MidGame.easyModeAlwaysOnState++;
                if (MidGame.easyModeAlwaysOnState > 2)
                {
                    MidGame.easyModeAlwaysOnState = 0;
                }
                this.easyModeButton.setNameAppend(MenuOptionsEasyMode.easyModeStr, new string[]{" " + MenuOptionsEasyMode.easyModeStrState[MidGame.easyModeAlwaysOnState]});
                return;
            case EASY_MODE_BUTTON_LEFT:
                // Backward step with wrap: 0 becomes -1, so it is set to 2 and AUTO goes to OFF.
                MidGame.easyModeAlwaysOnState--;
                if (MidGame.easyModeAlwaysOnState < 0)
                {
                    MidGame.easyModeAlwaysOnState = 2;
                }
                this.easyModeButton.setNameAppend(MenuOptionsEasyMode.easyModeStr, new string[]{" " + MenuOptionsEasyMode.easyModeStrState[MidGame.easyModeAlwaysOnState]});
                return;
        }
    }

    private static string easyModeStr = "MENU_OPTIONS_GENERAL_2_EASY_MODE";

    /// <summary>
    /// Shown text for each state; its three entries match the 0 to 2 range that the wrap in
    /// callFunction keeps.
    /// </summary>
    private static string[] easyModeStrState = new string[]
    {
        "AUTO",
        "ON",
        "OFF"
    };

    private PigGameButtonScrollH easyModeButton;

    private PigGameButtonSmall debugLinesButton;

    private PigGameButtonSmall debugCollisionButton;

    private PigGameButtonSmall debugGeneralButton;

    private PigGameButtonSmall backButton;

    private PigGameButtonSmall playButton;

    private const int EASY_MODE_BUTTON = 2;

    private const int DRAW_DEBUG_LINES_BUTTON = 3;

    private const int DEBUG_DIFFICULTY_BUTTON = 4;

    private const int DEBUG_COLLISION_BUTTON = 5;

    private const int DEBUG_GENERAL_BUTTON = 6;

    /// <summary>
    /// This is the left-part index; it only has to differ from EASY_MODE_BUTTON for callFunction to
    /// tell the two directions apart.
    /// </summary>
    private const int EASY_MODE_BUTTON_LEFT = 16;

    private const int QUIT_BUTTON = 14;

    private const int PLAY_BUTTON = 15;

    private int menuFunctionIndex;
}
