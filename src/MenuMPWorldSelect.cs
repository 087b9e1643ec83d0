/// <summary>
/// Builds a multiplayer world picker whose eight graphic-only buttons are placed on a circle around
/// the screen centre, plus a back button. LoadStatic fills the shared world-name table and sprite
/// array; LoadContent reads those names to build the buttons and the child level-select menu, so
/// LoadStatic has to run first. Each frame MenuUpdate repositions the buttons before the base
/// update. MenuDraw draws the title and an enlarged copy of the focused button with its caption.
/// callFunction stores the chosen world, loads its worldmap by name and hands the level-select menu
/// to the parent. The static DrawStation reuses the same sprite array to draw a world graphic
/// elsewhere.
/// </summary>
public sealed class MenuMPWorldSelect : PigMenu
{
    /// <summary>
    /// Static, so every instance shares one set of eight buttons; slot i matches the WORLD_*_BUTTON
    /// constant of the same value.
    /// </summary>
    private static PigGameButton[] worldButtons = new PigGameButton[WORLD_BUTTON_MAX];

    /// <summary>
    /// Written by callFunction as functionIndex - 1, so function 3 stores 2.
    /// </summary>
    public static int worldMPIndex = 1;

    /// <summary>
    /// Slot index whose button gets the mix sprite in both LoadStatic and LoadContent.
    /// </summary>
    public static int worldMPIndexIsRandom = 0;

    /// <summary>
    /// Slot index that also gets the mix sprite; it is the last slot, which LoadStatic labels as
    /// custom levels.
    /// </summary>
    public static int worldMPIndexIsCustom = 7;

    public static string mpWorldmapName = "mpworldmap";

    public static string mpWorldmapNameMix = "mpworldmapmix";

    public static string mpWorldmapNameCustom = "mpworldmapmix";

    public static int worldMPMaxShown = 8;

    /// <summary>
    /// Slot 0 holds the mix-up name, the last slot the custom label, and the slots between are
    /// filled through ConvertWorldIndexBasic.
    /// </summary>
    public static string[] worldNamesMP = new string[8];

    /// <summary>
    /// Slots 0-7 back the world buttons and slot 9 is DrawStation's fallback graphic.
    /// </summary>
    public static MenuSpriteWorldSelect[] worldGraphics = new MenuSpriteWorldSelect[10];

    public const int WORLD_MIX_BUTTON = 0;

    public const int WORLD_1_BUTTON = 1;

    public const int WORLD_2_BUTTON = 2;

    public const int WORLD_3_BUTTON = 3;

    public const int WORLD_4_BUTTON = 4;

    public const int WORLD_5_BUTTON = 5;

    public const int WORLD_6_BUTTON = 6;

    public const int WORLD_CUSTOM_BUTTON = 7;

    public const int WORLD_BUTTON_MAX = 8;

    public const int WORLD_CAKE_BUTTON = 9;

    public const int QUIT_BUTTON = 10;

    private MenuMPLevelSelect mpLevelSelectMenu;

    private PigGameButton backButton;

    public MenuMPWorldSelect()
    {
        // A nearly opaque backdrop behind the picker.
        backSpriteAlpha = 0.97f;
    }

    public static void LoadStatic()
    {
        worldNamesMP[0] = MidGame.worldNamesMixUp;
        // Starts at 1 because slot 0 already holds the mix-up name.
        for (int i = 1; i < MidGame.getWorldNames().Length; i++)
        {
            int basicIndex = MenuSoloStart.ConvertWorldIndexBasic(i);
            // Only converted indices 1-7 fit the table; a result of 0, 8 or more is dropped.
            if (basicIndex < worldNamesMP.Length && basicIndex > 0)
            {
                worldNamesMP[basicIndex] = MidGame.getWorldNames(i);
            }
        }
        // Runs after the loop, so the custom label overwrites any world name mapped to slot 7.
        worldNamesMP[worldNamesMP.Length - 1] = "MENU_CUSTOM_LEVELS";
        // The demo build replaces the names in slots 1 and 2.
        if (MidGame.magFestDemo)
        {
            worldNamesMP[1] = "MAGFest Versus Level 1 !";
            worldNamesMP[2] = "MAGFest Versus Level 2 !";
        }
        for (int j = 0; j < worldButtons.Length; j++)
        {
            if (j == worldMPIndexIsRandom)
            {
                worldGraphics[j] = new MenuSpriteWorldSelect("data/menuart.png", "worldbuttonmix");
            }
            else if (j == worldMPIndexIsCustom)
            {
                worldGraphics[j] = new MenuSpriteWorldSelect("data/menuart.png", "worldbuttonmix");
            }
            else
            {
                worldGraphics[j] = new MenuSpriteWorldSelect("data/cutscenes.png", "worldbutton" + j);
            }
        }
        // Slot 9 is not a button; DrawStation falls back to it for unmapped world indices.
        worldGraphics[9] = new MenuSpriteWorldSelect("data/cutscenes.png", "worldbutton0");
    }

    public override void LoadContent()
    {
        base.LoadContent();
        // The level-select child is created and parented here; callFunction later hands it to
        // parentMenu.setSubMenu.
        mpLevelSelectMenu = new MenuMPLevelSelect();
        mpLevelSelectMenu.setParentMenu(this);
        mpLevelSelectMenu.LoadContent();
        buttonManager = new ButtonPositionManager(this);
        buttonManager.setSpacing(0f, PigMenu.buttonSpacing);
        buttonManager.DrawOffset().set(0.0, 0.0);
        buttonManager.alignment = 5;
        setButtonManager(buttonManager);
        for (int i = 0; i < worldButtons.Length; i++)
        {
            if (i == worldMPIndexIsRandom)
            {
                worldGraphics[i] = new MenuSpriteWorldSelect("data/menuart.png", "worldbuttonmix");
            }
            else if (i == worldMPIndexIsCustom)
            {
                worldGraphics[i] = new MenuSpriteWorldSelect("data/menuart.png", "worldbuttonmix");
            }
            else
            {
                // Replaces the sprites LoadStatic made for slots 0-7 with menuart.png versions, so
                // after this DrawStation draws from those instead.
                worldGraphics[i] = new MenuSpriteWorldSelect("data/menuart.png", "worldbutton" + i);
            }
            // Each actioner carries its own slot index, which callFunction receives as
            // functionIndex.
            worldButtons[i] = new PigGameButton(this, worldNamesMP[i], new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(i, 0), 0);
            worldButtons[i].buttonGraphic = worldGraphics[i];
            worldButtons[i].SetGraphicOnly();
            // Lets the focused button draw its graphic in its own way; MenuDraw adds the enlarged
            // copy.
            worldButtons[i].graphicCustomDrawOnFocus = true;
        }
        // The back target is parentMenu as it is at this moment, so the parent must be set before
        // LoadContent.
        this.backButton = new PigGameButton(this, "Button_Back", new FontDrawer(PigGameBase.spriteFont), (ButtonActioner)new GoToMenuActioner(parentMenu), 0);
        ConnectButtons();
    }

    public void ConnectButtons()
    {
        for (int i = 0; i < worldButtons.Length; i++)
        {
            addButton(worldButtons[i]);
        }
        addButton(this.backButton);
        // Vertical links are built only after every button has been added, and the back button
        // comes last.
        LinkAllButtonsVertically();
        SetBackButton(this.backButton);
        SetFirstButton(worldButtons[0]);
    }

    public override void resetMenu()
    {
        base.resetMenu();
        // Re-entering the menu puts the game back in multiplayer campaign mode.
        MidGame.gameCampaign = MidGame.GAME_CAMPAIGN.MULTIPLAYER;
    }

    public static void DrawStation(int newWorldIndex, Vec2 drawPosAt, float dScale)
    {
        if (MidGame.insideBilgeYard)
        {
            // Inside the bilge yard the world is forced to 9, which the switch below maps to
            // graphic slot 6.
            newWorldIndex = 9;
        }
        int graphicIndex = newWorldIndex;
        // Maps a world index to a sprite slot; for example world 7 uses slot 4 at scale 1.8, while
        // an unlisted world such as 2 falls to slot 9 at the caller's scale.
        switch (newWorldIndex)
        {
            case 1:
                graphicIndex = 1;
                break;
            case 4:
                graphicIndex = 2;
                break;
            case 5:
                graphicIndex = 3;
                break;
            case 7:
                dScale = 1.8f;
                graphicIndex = 4;
                break;
            case 8:
                graphicIndex = 5;
                dScale = 2.2f;
                break;
            case 9:
                graphicIndex = 6;
                break;
            default:
                graphicIndex = 9;
                break;
        }
        worldGraphics[graphicIndex].Scale(dScale);
        // Subtracts half the sprite's size, read after Scale, so drawPosAt becomes the sprite's
        // centre.
        worldGraphics[graphicIndex].drawAt(drawPosAt.x - 0.5f * (float)worldGraphics[graphicIndex].getWidth(), drawPosAt.y - 0.5f * (float)worldGraphics[graphicIndex].getHeight());
    }

    public override void MenuDraw()
    {
        base.MenuDraw();
        PigGameBase.fontDrawer.Scale(1f);
        PigGameBase.fontDrawer.Clear();
        PigGameBase.fontDrawer.AppendLocal("WORLD_SELECT_TEXT");
        // Anchors the title at 20% of the width and 100 above mid-height, then shifts it by half
        // the text size to centre it there.
        PigGameObj.scrapDrawVec1.set((float)CalnoLioBase.GameWidth * 0.2f - 100f, (float)CalnoLioBase.GameHeight * 0.5f - 100f);
        PigGameObj.scrapDrawVec1.subtract((float)PigGameBase.fontDrawer.getWidth() * 0.5f, (float)PigGameBase.fontDrawer.getHeight() * 0.5f);
        PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 2f, 8f);
        if (currentButton != null)
        {
            PigGameButton pigGameButton = (PigGameButton)currentButton;
            if (pigGameButton.graphicOnly)
            {
                pigGameButton.DrawDoubleSizedGraphic();
                // Puts the caption one graphic-width to the right of the button's draw position
                // and a quarter of its height down.
                PigGameObj.scrapDrawVec1.set(pigGameButton.DrawPos().x + (float)pigGameButton.buttonGraphic.getWidth() * 1f, pigGameButton.DrawPos().y + 0.25f * (float)pigGameButton.buttonGraphic.getHeight());
                pigGameButton.DrawTextGraphicOnly(PigGameObj.scrapDrawVec1);
            }
        }
    }

    public override void MenuUpdate(FrameTime frameTime)
    {
        // Eight buttons give a 45-degree step, so button i sits 200 units from the screen centre
        // at -45·i degrees; button 2 is at -90.
        float angleStep = 360f / (float)worldButtons.Length;
        float buttonAngle = 0f;
        for (int i = 0; i < worldButtons.Length; i++)
        {
            PigGameObj.scrapVec1.set(200f, 0f);
            MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(buttonAngle));
            worldButtons[i].DrawOffset((float)CalnoLioBase.GameWidth * 0.5f + PigGameObj.scrapVec1.x, (float)CalnoLioBase.GameHeight * 0.5f + PigGameObj.scrapVec1.y);
            buttonAngle -= angleStep;
        }
        this.backButton.DrawOffset((float)CalnoLioBase.GameWidth * 0.2f, (float)CalnoLioBase.GameHeight * 0.75f);
        // Positions are set before the base update so that update sees this frame's layout.
        base.MenuUpdate(frameTime);
    }

    public override void callFunction(ButtonActioner actioner)
    {
        int functionIndex = ((GenericButtonActioner)actioner).functionIndex;
        if (functionIndex >= 1 && functionIndex <= 8)
        {
            // Function 3 stores world index 2 and loads the worldmap named "mpworldmap3".
            worldMPIndex = functionIndex - 1;
            MidGame.staticMidGame.LoadMPWorldmap(mpWorldmapName + functionIndex, functionIndex);
            parentMenu.setSubMenu(mpLevelSelectMenu);
            UnityEngine.Debug.Log("MenuMPWorldSelect call function FIX ME");
        }
    }
}
