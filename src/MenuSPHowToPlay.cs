/// <summary>
/// Shows a paged help screen: a page-number label and one centred image from a four-slot array,
/// paged by the Next button or the left stick. LoadContent puts single-player pages in slots 0 to 2
/// and mouse/keyboard art in the last slot, controllerIndex. MenuUpdate re-picks that last slot
/// every frame, using controller art while the main player uses pad input. The Back button returns
/// to the parent menu. pageIndex is read by drawing and changed by paging, and must stay within 0
/// to pageGraphics.Length - 1 because MenuDraw indexes the array with it directly.
/// </summary>
public sealed class MenuSPHowToPlay : PigMenu
{
    public MenuSPHowToPlay()
    {
        this.backSpriteAlpha = 0.8f;
    }

    public override void LoadContent()
    {
        base.LoadContent();
        this.buttonManager = new ButtonPositionManager(this);
        this.buttonManager.setSpacing(0f, PigMenu.buttonSpacing);
        // Integer division runs before the float cast. With a 1920x1080 game size this anchors the
        // button column at (960, 890), 350 pixels below centre.
        this.buttonManager.DrawOffset().set((float)(CalnoLioBase.GameWidth / 2), (float)(CalnoLioBase.GameHeight / 2 + 350));
        this.setButtonManager(this.buttonManager);
        // Function index NEXT_BUTTON is what callFunction switches on to advance the page.
        this.nextButton = new PigGameButton(this, "button_next", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(NEXT_BUTTON, 0), 0);
        this.backButton = new PigGameButton(this, "Button_Back", new FontDrawer(PigGameBase.spriteFont), new GoToMenuActioner(this.parentMenu), 0);
        // Fills slots 0 to 2 with sprites howtoplaySP1 to howtoplaySP3. The last slot is filled
        // below.
        for (int i = 0; i < 3; i++)
        {
            this.pageGraphics[i] = new SpriteObj("data/menuart.png", "howtoplaySP" + (i + 1));
        }
        this.pageGraphicsMouseKeyboard = new SpriteObj("data/menuart.png", "howtoplayMouseKeyboard");
        this.pageGraphicsControllerXbox = new SpriteObj("data/menuart.png", "howtoplayMP3");
        this.pageGraphicsControllerPS4 = new SpriteObj("data/menuart.png", "howtoplayControllerPS4Full");
        // For the four-slot array this is 3, the one slot whose image depends on the input device.
        this.controllerIndex = this.pageGraphics.Length - 1;
        this.pageGraphics[this.controllerIndex] = this.pageGraphicsMouseKeyboard;
        // Must follow the button construction above, because ConnectButtons registers those two
        // instances.
        this.ConnectButtons();
    }

    public void ConnectButtons()
    {
        this.addButton(this.nextButton);
        this.addButton(this.backButton);
        this.LinkAllButtonsVertically();
        this.SetBackButton(this.backButton);
        this.SetFirstButton(this.backButton);
        this.SetFirstButton(this.nextButton);
    }

    public override void resetMenu()
    {
        base.resetMenu();
        // Each reset re-reads the game's current width, so the button layout follows width changes
        // between visits.
        this.buttonManager.setWidth(BaseObj.GetCastGame<MidGame>().getWidth());
    }

    public override void MenuUpdate(FrameTime frameTime)
    {
        base.MenuUpdate(frameTime);
        // Re-checked every frame, so switching device while the menu is open changes the last page
        // at once.
        if (MidGame.MainPlayerUsingPadInput())
        {
            this.pageGraphics[this.controllerIndex] = this.pageGraphicsControllerXbox;
        }
        else
        {
            this.pageGraphics[this.controllerIndex] = this.pageGraphicsMouseKeyboard;
        }
    }

    public override void MenuDraw()
    {
        base.MenuDraw();
        FontDrawer fontDrawer = MidGame.staticMidGame.getFont(3);
        PigGameBase.fontDrawer.Scale(1f);
        PigGameBase.fontDrawer.Clear();
        PigGameBase.fontDrawer.AppendFormatLocal("MENU_HOW_TO_PLAY_PAGE_NUMBER", new object[]
        {
            this.pageIndex + 1
        });
        // Sways the label up to 8 pixels left or right. The sine argument grows by 0.001 per time
        // unit, giving a period of about 6283 units.
        float f = 8f * UnityEngine.Mathf.Sin(this.currentStateTime * 0.001f);
        PigGameObj.scrapDrawVec1.set(0.2f * (float)CalnoLioBase.GameWidth + f, 0.1f * (float)CalnoLioBase.GameHeight);
        // Subtracts half the text size so the label is centred on the point 20% across and 10%
        // down.
        PigGameObj.scrapDrawVec1.subtract(0.5f * PigGameBase.fontDrawer.getWidth(), 0.5f * PigGameBase.fontDrawer.getHeight());
        PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 2f, 8f);
        SpriteObj spriteObj = this.pageGraphics[this.pageIndex];
        // The scale is set before the size reads that centre the page image on the screen.
        spriteObj.Scale(2f);
        PigGameObj.scrapDrawVec1.set(0.5f * (float)CalnoLioBase.GameWidth - spriteObj.getWidth() * 0.5f, 0.5f * (float)CalnoLioBase.GameHeight - spriteObj.getHeight() * 0.5f);
        spriteObj.pos.set(PigGameObj.scrapDrawVec1);
        spriteObj.Draw();
    }

    public override bool LeftStickRight()
    {
        // The base handler still runs and its result is returned unchanged. The page advances and
        // wraps from the last slot to 0, for example 3 to 0.
        bool result = base.LeftStickRight();
        this.pageIndex++;
        if (this.pageIndex >= this.pageGraphics.Length)
        {
            this.pageIndex = 0;
        }
        return result;
    }

    public override bool LeftStickLeft()
    {
        bool result = base.LeftStickLeft();
        // Wraps backwards from 0 to the last slot, 3.
        this.pageIndex--;
        if (this.pageIndex < 0)
        {
            this.pageIndex = this.pageGraphics.Length - 1;
        }
        return result;
    }

    public override void callFunction(ButtonActioner actioner)
    {
        // Casts the actioner to GenericButtonActioner and branches on its function index.
        switch (((GenericButtonActioner)actioner).functionIndex)
        {
            // Same wrap as LeftStickRight: after the last page comes page 0.
            case NEXT_BUTTON:
                this.pageIndex++;
                if (this.pageIndex >= this.pageGraphics.Length)
                {
                    this.pageIndex = 0;
                }
                break;
            // Steps back but stops at 0 instead of wrapping, unlike LeftStickLeft.
            case BACK_BUTTON:
                this.pageIndex--;
                if (this.pageIndex < 0)
                {
                    this.pageIndex = 0;
                }
                break;
        }
    }

    private PigGameButton nextButton;

    private PigGameButton backButton;

    /// <summary>
    /// Its length sets the page count. The label shows pageIndex + 1, so pages read 1 to 4.
    /// </summary>
    private SpriteObj[] pageGraphics = new SpriteObj[4];

    private SpriteObj pageGraphicsSP1;

    private SpriteObj pageGraphicsMouseKeyboard;

    private SpriteObj pageGraphicsControllerXbox;

    private SpriteObj pageGraphicsControllerPS4;

    private int controllerIndex;

    private int pageIndex;

    public const int NEXT_BUTTON = 1;

    public const int BACK_BUTTON = 10;
}
