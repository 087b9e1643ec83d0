/// <summary>
/// Party section of the manual, built the same way as the adventure section but with three topics
/// (Overview, Basic gameplay and Custom levels) plus a back button. Their codes 3, 4 and 5 pass
/// through callFunction to Party content keys. Those keys are shown in the game's shared
/// how-to-play menu, with this menu set as its parent so the player comes back here.
/// </summary>
public sealed class MenuGameManualParty : PigMenu
{
    #region MenuItems

    PigGameButtonSmall overviewButton;
    PigGameButtonSmall basicButton;
    PigGameButtonSmall customButton;
    PigGameButtonSmall returnButton;

    # endregion

    # region Commands

    const int OVERVIEW_BUTTON = 3;
    const int BASIC_BUTTON = 4;
    const int CUSTOM_BUTTON = 5;

    const int QUIT_BUTTON = 14;
    const int PLAY_BUTTON = 15;

    #endregion

    /// <summary>
    /// These are localisation keys for the button labels; the first two are the same keys the
    /// adventure section uses for its matching topics.
    /// </summary>
    static string overviewStr = "MENU_CONTENTS_OVERVIEW";
    static string basicStr = "MENU_CONTENTS_BASIC_GAMEPLAY";
    static string customStr = "MENU_CONTENTS_CUSTOM_LEVELS";

    int menuFunctionIndex;

    public MenuGameManualParty()
    {
        doesTransition = false;
        drawBackgroundSprite = false;
        centerBox = PigGameExpandBack.BOX_TYPE.YELLOW;
        centerBoxAutoPos = true;
    }

    public override void LoadContent()
    {
        base.LoadContent();

        // Button manager
        buttonManager = new ButtonPositionManager(this);
        buttonManager.setSpacing(0, PigMenu.buttonSpacing);
        buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2, CalnoLioBase.GameHeight / 2 - 400f);
        setButtonManager(buttonManager);
        // Buttons
        overviewButton = new PigGameButtonSmall(this, overviewStr, new FontDrawer(MidGame.talkFont), new GenericButtonActioner(OVERVIEW_BUTTON), 0);
        basicButton = new PigGameButtonSmall(this, basicStr, new FontDrawer(MidGame.talkFont), new GenericButtonActioner(BASIC_BUTTON), 0);
        customButton = new PigGameButtonSmall(this, customStr, new FontDrawer(MidGame.talkFont), new GenericButtonActioner(CUSTOM_BUTTON), 0);

        // This button is built from parentMenu at load time, so setParentMenu must come before
        // LoadContent.
        returnButton = new PigGameButtonSmall(this, MenuOptions.backStr, new FontDrawer(MidGame.talkFont), new GoToMenuActioner(parentMenu), 0);
        ConnectButtons();
        
    }

    public void ConnectButtons()
    {
        // Hook up buttons
        addButton(overviewButton);
        addButton(basicButton);
        addButton(customButton);
        // LAST ROW
        addButton(returnButton);
        LinkAllButtonsVertically();
        // END   
        SetBackButton(returnButton);
        SetFirstButton(overviewButton);
        MakeButtonsWide();
    }

    public override void resetMenu()
    {
        base.resetMenu();
        // After the base reset, the previously chosen button is selected again, when there is one.
        if (lastButton != null)
        {
            setCurrentButton(lastButton);
        }
    }

    public override void MenuUpdate(FrameTime frameTime)
    {
        base.MenuUpdate(frameTime);
        // DO DRAW BACK RESIZE
        if (currentState == STATE_START_UP || currentState == STATE_ACTIVE)
        {
            // Make sure back is called big and centered
            MidGame.backAreaYellow.SetTargetPos(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
            // The panel's target is the full game width and height, centred at half of each, so it
            // fills the screen while the menu is starting up or active.
            MidGame.backAreaYellow.SetTargetSize(CalnoLioBase.GameWidth * 1f, CalnoLioBase.GameHeight * 1f);
        }
        // END   

    }

    public override void callFunction(ButtonActioner actioner)
    {
        // The actioner is cast to GenericButtonActioner. Code 5, for instance, opens Party_Custom,
        // and any code outside 3 to 5 does nothing.
        switch (((GenericButtonActioner)actioner).functionIndex)
        {
            case OVERVIEW_BUTTON:
                ShowHowToPlay("Party_Overview");
                break;
            case BASIC_BUTTON:
                ShowHowToPlay("Party_Basic");
                break;
            case CUSTOM_BUTTON:
                ShowHowToPlay("Party_Custom");
                break;
            default:
                break;
        }
    }

    void ShowHowToPlay(string content)
    {
        // The content is set before the menu opens. The parent is reassigned on every call because
        // the same how-to-play instance also serves the adventure section.
        MidGame.staticMidGame.howToPlay.SetContent(content);
        MidGame.staticMidGame.howToPlay.setParentMenu(this);
        setSubMenuDoShutdown(MidGame.staticMidGame.howToPlay);
    }
}
