/// <summary>
/// Shows the three save slots and passes the chosen one to a MenuNewGameStart submenu. LoadContent
/// builds the buttons and calls ConnectButtons, which links them, focuses slot 0 and asks MidGame
/// to load a preview for each slot. FinishConnectButtons then labels slot i with its last-save
/// time, or with the empty-slot text if the preview is invalid, and sets its pearl to match.
/// Picking a slot stores its index in the static gameFileIndex and opens the submenu through
/// setSubMenuDoShutdown. resetMenu clears and rebuilds the button list each time the menu is shown.
/// </summary>
public sealed class MenuNewGamePicker : PigMenu
{
    public MenuNewGamePicker()
    {
        MenuNewGamePicker.staticThis = this;
        this.drawRunningGame = true;
        this.updateGame = true;
        this.drawBackgroundSprite = false;
        this.doesTransition = true;
        this.centerBox = PigGameExpandBack.BOX_TYPE.YELLOW;
        this.centerBoxAutoPos = false;
    }

    public override void LoadContent()
    {
        base.LoadContent();
        this.newGameMenu = new MenuNewGameStart();
        this.newGameMenu.setParentMenu(this);
        this.newGameMenu.LoadContent();
        this.buttonManager = new ButtonPositionManager(this);
        this.buttonManager.setSpacing(0f, PigMenu.buttonSpacing + 10f);
        this.buttonManager.DrawOffset().set((float)(CalnoLioBase.GameWidth / 2), (float)(CalnoLioBase.GameHeight / 2 - 200));
        this.setButtonManager(this.buttonManager);
        int slot = 0;
        // Each file button's action index equals its slot, so callFunction can use the index
        // directly as gameFileIndex.
        this.newGameButtons[slot] = new PigGameButtonGameFile(this, this.emptySlotStr, new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(slot, 0), 0);
        slot++;
        this.newGameButtons[slot] = new PigGameButtonGameFile(this, this.emptySlotStr, new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(slot, 0), 0);
        slot++;
        this.newGameButtons[slot] = new PigGameButtonGameFile(this, this.emptySlotStr, new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(slot, 0), 0);
        slot++;
        this.backButton = new PigGameButton(this, "Back_Button", new FontDrawer(PigGameBase.spriteFont), new GoToMenuActioner(this.parentMenu), 0);
        this.ConnectButtons();
    }

    public string GetGameInfoStr(int checkIndex)
    {
        return PlayerProgress.previewDatas[checkIndex].lastSaveDateTime.ToString();
    }

    /// <summary>
    /// Registers the buttons and requests a fresh preview for each of the three slots on every
    /// call. resetMenu clears buttonList first, so the buttons are not added twice.
    /// </summary>
    public void ConnectButtons()
    {
        for (int i = 0; i < this.newGameButtons.Length; i++)
        {
            this.addButton(this.newGameButtons[i]);
        }
        this.addButton(this.backButton);
        this.LinkAllButtonsVertically();
        this.SetBackButton(this.backButton);
        this.SetFirstButton(this.newGameButtons[0]);
        this.SnapToFirstButton();
        this.setCurrentButton(null);
        this.setCurrentButton(this.firstButton);
        for (int i = 0; i < 3; i++)
        {
            MidGame.staticMidGame.LoadGameDataPreview(i);
        }
    }

    public void FinishConnectButtons(int i)
    {
        // A valid preview sets the button's name to the slot's save info and turns on the pearl. An invalid
        // one resets the name to the empty-slot text.
        if (PlayerProgress.previewDatas[i].loadValid)
        {
            this.newGameButtons[i].setName(this.GetGameInfoStr(i));
            this.newGameButtons[i].SetPearl(true);
        }
        else
        {
            this.newGameButtons[i].setName(this.emptySlotStr);
            this.newGameButtons[i].SetPearl(false);
        }
    }

    public override void resetMenu()
    {
        base.resetMenu();
        this.buttonList.Clear();
        this.buttonManager.reset();
        this.ConnectButtons();
        this.buttonManager.setWidth(BaseObj.GetCastGame<MidGame>().getWidth());
        MenuNewGamePicker.gameFileIndex = 0;
        // Shrinks the yellow backdrop to 75% by 70% of the screen, centred; the adventure menu
        // uses 110%.
        MidGame.backAreaYellow.SetTargetSize((float)CalnoLioBase.GameWidth * 0.75f, (float)CalnoLioBase.GameHeight * 0.7f);
        MidGame.backAreaYellow.SetTargetPos(0.5f * (float)CalnoLioBase.GameWidth, 0.5f * (float)CalnoLioBase.GameHeight);
    }

    public override void MenuUpdate(FrameTime frameTime)
    {
        base.MenuUpdate(frameTime);
    }

    /// <summary>
    /// Draws the heading centred on the point at 30% of the width and 20% of the height. The
    /// fetched font is not used here.
    /// </summary>
    public override void MenuDraw()
    {
        base.MenuDraw();
        FontDrawer fontDrawer = MidGame.staticMidGame.getFont(3);
        PigGameBase.fontDrawer.Scale(1f);
        PigGameBase.fontDrawer.Clear();
        PigGameBase.fontDrawer.AppendLocal("MENU_NEW_GAME_SELECT_GAME_SLOT");
        PigGameObj.scrapDrawVec1.set(0.3f * (float)CalnoLioBase.GameWidth, 0.2f * (float)CalnoLioBase.GameHeight);
        PigGameObj.scrapDrawVec1.subtract(0.5f * PigGameBase.fontDrawer.getWidth(), 0.5f * PigGameBase.fontDrawer.getHeight());
        PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 2f, 8f);
    }

    public override void callFunction(ButtonActioner actioner)
    {
        int functionIndex = ((GenericButtonActioner)actioner).functionIndex;
        // Presses with indices outside 0..2 do nothing here; the back button has its own actioner.
        if (functionIndex >= 0 && functionIndex <= 2)
        {
            MenuNewGamePicker.gameFileIndex = functionIndex;
            this.setSubMenuDoShutdown(this.newGameMenu);
        }
    }

    private PigGameButtonGameFile[] newGameButtons = new PigGameButtonGameFile[3];

    private PigGameButton backButton;

    private MenuNewGameStart newGameMenu;

    private const int GAME1_BUTTON = 0;

    private const int GAME2_BUTTON = 1;

    private const int GAME3_BUTTON = 2;

    private string emptySlotStr = "MENU_NEW_GAME_EMPTY_SLOT";

    public static MenuNewGamePicker staticThis;

    public static int gameFileIndex = 0;
}
