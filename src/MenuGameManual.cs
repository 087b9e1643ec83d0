/// <summary>
/// Top level of the game manual: it builds the Adventure and Party manual menus as children, then
/// shows one button for each plus a back button in a single centred column. The child menus are
/// created and loaded before the buttons, because each GoToMenuActioner is handed the child
/// instance it will open. When the menu is reset, the last chosen button is selected again. While
/// starting up or active, the menu keeps the shared yellow back panel stretched over the full
/// screen.
/// </summary>
public sealed class MenuGameManual : PigMenu
{
    #region MenuItems

    PigGameButtonSmall adventureButton;
    PigGameButtonSmall partyButton;
    PigGameButtonSmall returnButton;

    # endregion

    # region Commands

    const int ADVENTURE_BUTTON = 3;
    const int PARTY_BUTTON = 4;

    const int QUIT_BUTTON = 14;
    const int PLAY_BUTTON = 15;

    #endregion

    static string adventureStr = "Button_Filter_Adventure";
    static string partyStr = "Button_Filter_Party";

    // Child menus
    MenuGameManualAdventure adventureMenu;
    MenuGameManualParty partyMenu;

    int menuFunctionIndex;

    public MenuGameManual()
    {
        doesTransition = false;
        drawBackgroundSprite = false;
        centerBox = PigGameExpandBack.BOX_TYPE.YELLOW;
        centerBoxAutoPos = true;
    }

    public override void LoadContent()
    {
        base.LoadContent();
        adventureMenu = new MenuGameManualAdventure();
        // The parent is set before the child's LoadContent because the child builds its back
        // button from parentMenu during loading.
        adventureMenu.setParentMenu(this);
        adventureMenu.LoadContent();
        
        partyMenu = new MenuGameManualParty();
        partyMenu.setParentMenu(this);
        partyMenu.LoadContent();

        // Button manager
        buttonManager = new ButtonPositionManager(this);
        buttonManager.setSpacing(0, PigMenu.buttonSpacing);
        // Column anchor: horizontally centred and 400 units above the vertical centre, so the
        // buttons are laid out from there.
        buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2, CalnoLioBase.GameHeight / 2 - 400f);
        setButtonManager(buttonManager);
        // Buttons
        adventureButton = new PigGameButtonSmall(this, adventureStr, new FontDrawer(MidGame.talkFont), new GoToMenuActioner(adventureMenu), 0);
        partyButton = new PigGameButtonSmall(this, partyStr, new FontDrawer(MidGame.talkFont), new GoToMenuActioner(partyMenu), 0);

        // Buttons
        returnButton = new PigGameButtonSmall(this, MenuOptions.backStr, new FontDrawer(MidGame.talkFont), new GoToMenuActioner(parentMenu), 0);

        ConnectButtons();
    }

    public void ConnectButtons()
    {
        // Hook up buttons
        addButton(adventureButton);
        addButton(partyButton);
        // BOTTOM ROW
        addButton(returnButton);
        LinkAllButtonsVertically();
        // END  
        SetBackButton(returnButton);
        SetFirstButton(adventureButton);
        MakeButtonsWide();
    }

    public override void resetMenu()
    {
        base.resetMenu();
        // lastButton is null until a button has been chosen, and then the selection made by the
        // base reset stands.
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
            // The target size equals the game width and height, so the panel covers the whole
            // screen. Both targets are set again on every frame in these two states, because
            // backAreaYellow is a shared MidGame field.
            MidGame.backAreaYellow.SetTargetSize(CalnoLioBase.GameWidth * 1f, CalnoLioBase.GameHeight * 1f);
        }
        // END   

    }
}
