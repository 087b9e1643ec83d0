/// <summary>
/// Adventure section of the manual: eight topic buttons and a back button in one centred column.
/// Each topic button carries a GenericButtonActioner with its own code from 3 to 10. When one is
/// pressed, callFunction maps that code to a content key, and ShowHowToPlay hands the key to the
/// game's single shared how-to-play menu, which then opens with this menu as its parent. The back
/// button goes to parentMenu, which is read during LoadContent, so the parent must be set before
/// loading.
/// </summary>
public sealed class MenuGameManualAdventure : PigMenu
{
    #region MenuItems

    PigGameButtonSmall overviewButton;
    PigGameButtonSmall basicButton;
    PigGameButtonSmall actionButton;
    PigGameButtonSmall stationsButton;
    PigGameButtonSmall disguisesButton;
    PigGameButtonSmall powerupsButton;
    PigGameButtonSmall medalsButton;
    PigGameButtonSmall goldClamsButton;
    PigGameButtonSmall returnButton;

    # endregion

    # region Commands

    /// <summary>
    /// These codes are given to the topic buttons' actioners and matched again in callFunction, so
    /// each one must stay distinct within this menu.
    /// </summary>
    const int OVERVIEW_BUTTON = 3;
    const int BASIC_BUTTON = 4;
    const int ACTION_LEVEL_BUTTON = 5;
    const int STATIONS_BUTTON = 6;
    const int DISGUISES_BUTTON = 7;
    const int POWERUPS_BUTTON = 8;
    const int MEDALS_BUTTON = 9;
    const int GOLD_CLAMS_BUTTON = 10;

    const int QUIT_BUTTON = 14;
    const int PLAY_BUTTON = 15;

    #endregion

    int menuFunctionIndex;

    public MenuGameManualAdventure()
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
        overviewButton = new PigGameButtonSmall(this, "MENU_CONTENTS_OVERVIEW", new FontDrawer(MidGame.talkFont), new GenericButtonActioner(OVERVIEW_BUTTON), 0);
        basicButton = new PigGameButtonSmall(this, "MENU_CONTENTS_BASIC_GAMEPLAY", new FontDrawer(MidGame.talkFont), new GenericButtonActioner(BASIC_BUTTON), 0);
        actionButton = new PigGameButtonSmall(this, "MENU_CONTENTS_ACTION_LEVELS", new FontDrawer(MidGame.talkFont), new GenericButtonActioner(ACTION_LEVEL_BUTTON), 0);
        stationsButton = new PigGameButtonSmall(this, "MENU_CONTENTS_SPACE_STATIONS", new FontDrawer(MidGame.talkFont), new GenericButtonActioner(STATIONS_BUTTON), 0);
        disguisesButton = new PigGameButtonSmall(this, "MENU_CONTENTS_DISGUISES", new FontDrawer(MidGame.talkFont), new GenericButtonActioner(DISGUISES_BUTTON), 0);
        powerupsButton = new PigGameButtonSmall(this, "MENU_CONTENTS_POWERUPS", new FontDrawer(MidGame.talkFont), new GenericButtonActioner(POWERUPS_BUTTON), 0);
        medalsButton = new PigGameButtonSmall(this, "MENU_CONTENTS_MEDALS", new FontDrawer(MidGame.talkFont), new GenericButtonActioner(MEDALS_BUTTON), 0);
        goldClamsButton = new PigGameButtonSmall(this, "MENU_CONTENTS_GOLD_CLAMS", new FontDrawer(MidGame.talkFont), new GenericButtonActioner(GOLD_CLAMS_BUTTON), 0);
        // parentMenu is read here at load time, so a parent assigned after LoadContent would not
        // reach this button.
        returnButton = new PigGameButtonSmall(this, MenuOptions.backStr, new FontDrawer(MidGame.talkFont), new GoToMenuActioner(parentMenu), 0);
        ConnectButtons();
        
    }

    public void ConnectButtons()
    {
        // Hook up buttons
        addButton(overviewButton);
        addButton(basicButton);
        addButton(actionButton);
        addButton(stationsButton);
        addButton(disguisesButton);
        addButton(powerupsButton);
        addButton(medalsButton);
        addButton(goldClamsButton);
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
        // If a button was chosen earlier, it becomes current again after the base reset; otherwise
        // the base reset's selection is kept.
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
            // This runs every frame in the start-up and active states, pulling the shared yellow
            // panel back to full-screen size and centring it on half the game width and height.
            MidGame.backAreaYellow.SetTargetSize(CalnoLioBase.GameWidth * 1f, CalnoLioBase.GameHeight * 1f);
        }
        // END   
    }

    public override void callFunction(ButtonActioner actioner)
    {
        // The cast assumes every actioner routed here is a GenericButtonActioner; any other type
        // would throw InvalidCastException. For example, the Stations button holds code 6, which
        // selects the Adventure_Stations content.
        switch (((GenericButtonActioner)actioner).functionIndex)
        {
            case OVERVIEW_BUTTON:
                ShowHowToPlay("Adventure_Overview");
                break;
            case BASIC_BUTTON:
                ShowHowToPlay("Adventure_Basic");
                break;
            case ACTION_LEVEL_BUTTON:
                ShowHowToPlay("Adventure_Action");
                break;
            case STATIONS_BUTTON:
                ShowHowToPlay("Adventure_Stations");
                break;
            case DISGUISES_BUTTON:
                ShowHowToPlay("Adventure_Disguises");
                break;
            case POWERUPS_BUTTON:
                ShowHowToPlay("Adventure_Powerups");
                break;
            case MEDALS_BUTTON:
                ShowHowToPlay("Adventure_Medals");
                break;
            case GOLD_CLAMS_BUTTON:
                ShowHowToPlay("Adventure_GoldClams");
                break;
            // Codes that match no topic are ignored.
            default:
                break;
        }
    }





    void ShowHowToPlay(string content)
    {
        // The how-to-play menu is one shared instance, so its content and parent are set on each
        // call. That way it shows this topic and returns here, not to whichever menu used it last.
        MidGame.staticMidGame.howToPlay.SetContent(content);
        MidGame.staticMidGame.howToPlay.setParentMenu(this);
        setSubMenuDoShutdown(MidGame.staticMidGame.howToPlay);
    }

}
