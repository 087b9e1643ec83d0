/*
 * Contains two menus used for publishing a custom level. MenuPublishLevelPre shows a red panel
 * saying the level must be beaten first, with Cancel and Play Level. Play Level closes the panel,
 * starts a test play through the editor and sets publishTest. MenuPublishLevel is an InputUI form
 * with title, description and note fields that resetMenu fills in ahead of time. Publish hides the
 * form, saves, and hands the text to PublishCustomLevelToSteamworks with OnItemUpload as the
 * callback. MenuDraw shows animated "Publishing" text until the callback switches to the finished
 * state, which shows the result and an OK button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public sealed class MenuPublishLevel : UnityPigMenu
{
    private const int PUBLISH_BUTTON = 1;
    private const int OK_BUTTON = 2;
    private const int QUIT_BUTTON = 6;

    /// <summary>
    /// This button is drawn only by MenuDraw in the finished state, and only OnItemUpload adds it
    /// to buttonList.
    /// </summary>
    public EditorButtonSimple startPublishButton;

    /// <summary>
    /// The two flags give three phases: the form (both false), waiting for the upload
    /// (isPublishing), and the result (isFinished). MenuDraw checks isFinished first.
    /// </summary>
    bool isPublishing;
    bool isFinished;
    
    static string publishStr = "PUBLISH";

    InputField titleInput;
    InputField descInput;
    InputField noteInput;

    /// <summary>
    /// On success this holds a localization key; on failure it holds the response's error text.
    /// Both are passed to AppendLocal.
    /// </summary>
    string resultMessage;

    public MenuPublishLevel()
    {
        uiName = "InputUI";

        drawRunningGame = true;
        updateGame = true;
        doesTransition = false;
             
        centerBox = PigGameExpandBack.BOX_TYPE.PINK;
        centerBoxAutoPos = false;

        drawBackgroundSprite = false;
    }

    public override void LoadContent()
    {
        base.LoadContent();

        buttonManager = new ButtonPositionManager(this);
        buttonManager.setSpacing(0, PigMenu.buttonSpacing);
        buttonManager.DrawOffset().set(CalnoLioBase.GameWidth * 0.5, CalnoLioBase.GameHeight * 0.5);
        setButtonManager(buttonManager);

        titleInput = uiObj.transform.Find("Canvas").Find("TitleInput").GetComponent<InputField>();
        descInput = uiObj.transform.Find("Canvas").Find("DescInput").GetComponent<InputField>();
        noteInput = uiObj.transform.Find("Canvas").Find("NoteInput").GetComponent<InputField>();

        uiObj.transform.Find("Canvas").Find("Publish").GetComponent<UnitySolnoroButton>().Init(new GenericButtonActioner(PUBLISH_BUTTON), this);

        backButton = uiObj.transform.Find("Canvas").Find("Back").GetComponent<UnitySolnoroButton>();
        // Back returns to parentMenu as it is when LoadContent runs. The OK button later reuses
        // this actioner.
        backButton.Init(new GoToMenuActioner(parentMenu), this);
        backButton.SetActivateSound(77);

        // The OK button is created here but is not added to the button list until an upload
        // finishes.
        startPublishButton = new EditorButtonSimple(PigGameBase.mainSpriteImage, this, "OK", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(OK_BUTTON), 0, 0, -1);
        startPublishButton.manualDraw = true;
        startPublishButton.DrawOffset(0.5f * CalnoLioBase.GameWidth, 0.7f * CalnoLioBase.GameHeight);

        uiObj.SetActive(false);
    }

    public override void SetState(int newState)
    {
        base.SetState(newState);
        switch (currentState)
        {
            case PigMenu.STATE_INACTIVE:
                break;

            case PigMenu.STATE_ACTIVE:
                // The pink background area is centered and stretched to cover the whole screen
                // while the form is shown.
                MidGame.backAreaPink.SetTargetPos(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
                MidGame.backAreaPink.SetTargetSize(CalnoLioBase.GameWidth * 1f, CalnoLioBase.GameHeight * 1f);

                uiObj.SetActive(true);
                MouseCursor.unityCursor = cursor;
                break;

            case PigMenu.STATE_OFF:
                EventSystem.current.SetSelectedGameObject(null);
                uiObj.SetActive(false);
                MouseCursor.unityCursor = null;
                break;
        }
    }

    public override void resetMenu()
    {
        base.resetMenu();

        isPublishing = false;
        isFinished = false;
        buttonList.Clear();
        buttonManager.reset();
        // With no PigMenu buttons and no current button, the Unity UI handles all input while the
        // form is shown.
        setCurrentButton(null);

        // If the level was uploaded before, the form takes the stored title and description and
        // leaves the note empty. For a new level, the title defaults to the file name.
        if (PigEatBallGame.CustomLevels.ItemExists(MidGame.CurrentLevel().GetFileName()))
        {
            UGCItem item = PigEatBallGame.CustomLevels.GetItem(MidGame.CurrentLevel().GetFileName());
            titleInput.text = item.title;
            descInput.text = item.description;
            noteInput.text = string.Empty;
        }
        else
        {
            titleInput.text = MidGame.CurrentLevel().GetFileName();
            descInput.text = string.Empty;
            noteInput.text = string.Empty;
        }

        SetState(PigMenu.STATE_ACTIVE);

        SnapToFirstButton(); 
    }

    public override void SnapToFirstButton()
    {
        // While the form is visible, focus goes to the title field. After Publish the UI is
        // inactive, so the OK button is selected through the base method instead.
        if (uiObj.activeSelf)
        {
            EventSystem.current.SetSelectedGameObject(titleInput.gameObject);
        }
        else base.SnapToFirstButton();
    }

    public override void MenuDraw()
    {
        base.MenuDraw();

        if (isFinished)
        {
            MidGame.fontDrawerTalk.Clear();
            MidGame.fontDrawerTalk.AppendLocal(resultMessage);
            MidGame.fontDrawerTalk.drawString(CalnoLioBase.GameWidth * 0.4f, CalnoLioBase.GameHeight * 0.5f, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 1.0f, 1.0f, 1.0f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 3.0f, 12.0f);

            startPublishButton.Draw();
        }
        else if (isPublishing)
        {
            MidGame.fontDrawerTalk.Clear();
            string publishingStr;

            // The suffix steps every 2/3 of a second and repeats every 8/3 seconds. For example,
            // at Time.time 2.0 the value is (int)3.0 % 4 = 3, which gives "Publishing...".
            int mod = (int)(Time.time * 1.5f) % 4;
            
            if (mod == 0) publishingStr = "Publishing";
            else if (mod == 1) publishingStr = "Publishing.";
            else if (mod == 2) publishingStr = "Publishing..";
            else publishingStr = "Publishing...";

            MidGame.fontDrawerTalk.AppendLocal(publishingStr);
            MidGame.fontDrawerTalk.drawString(CalnoLioBase.GameWidth * 0.4f, CalnoLioBase.GameHeight * 0.5f, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 1.0f, 1.0f, 1.0f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 3.0f, 12.0f);
        }
    }

    public override void callFunction(ButtonActioner actioner)
    {
        switch (((GenericButtonActioner)actioner).functionIndex)
        {
            case PUBLISH_BUTTON:
                // STATE_OFF hides the input form and clears the selection, so only the drawn
                // progress text stays on screen.
                SetState(PigMenu.STATE_OFF);
                
                isPublishing = true;
                // save a copy of the file in case they crash
                MidGame.staticMidGame.editorMenuMainSimple.ExternalSave();
                // The three field texts are read at this moment. OnItemUpload receives the
                // response once the upload ends.
                MidGame.staticMidGame.PublishCustomLevelToSteamworks(titleInput.text, descInput.text, noteInput.text, OnItemUpload);
                break;

            case OK_BUTTON:
                SetState(PigMenu.STATE_OFF);
                // Pressing OK leaves through the Back button's actioner and returns to the parent
                // menu from load time.
                backButton.OnActionNow();
                break;

            default:
                break;
        }
    }
    
    /// <summary>
    /// The button list is rebuilt so that OK is its only entry. The call below goes to
    /// base.SetState and not this class's override, so the InputUI stays hidden and the pink area
    /// is not set again.
    /// </summary>
    void OnItemUpload(QueryResponse response)
    {
        isPublishing = false;
        isFinished = true;
        buttonList.Clear();
        buttonManager.reset();
        addButton(startPublishButton);
        startPublishButton.AllowManualDrawOffset();
        setCurrentButton(null);

        SnapToFirstButton();

        if (response.resultOK)
        {
            resultMessage = "Menu_Text_Success";
        }
        else
        {
            resultMessage = response.error;
        }

        base.SetState(PigMenu.STATE_ACTIVE);
    }
}


/// <summary>
/// A red panel that must be passed before publishing. Play Level sends the player to test the
/// level, and Cancel only detaches the panel from its parent.
/// </summary>
public sealed class MenuPublishLevelPre : PigMenu
{
    public EditorButtonSimple startPublishButton;
    public EditorButtonSimple quitButton;
    
    public const int QUIT_BUTTON = 81;
    public const int START_PUBLISH_BUTTON = 82;

    protected FontDrawer fontDrawer2;

    
    private Vec2 fontVec1 = new Vec2(0);
    private Vec2 fontScrapVec1 = new Vec2(0);
    private Vec2 fontScrapVec2 = new Vec2(0);
    
    public MenuPublishLevelPre()
    {
        drawRunningGame = true;
        updateGame = true;
        fontDrawer2 = new FontDrawer(MidGame.talkFont);

        doesTransition = true;
        drawBackgroundSprite = false;

        centerBox = PigGameExpandBack.BOX_TYPE.RED;
        centerBoxAutoPos = false;
    }

    public override void SetState(int newState)
    {
        base.SetState(newState);

        switch (currentState)
        {
            // Both states aim the red area at a full-screen centered box. STATE_ACTIVE also sets
            // its current size to half the screen and its alpha to 0, so the area grows and fades
            // in toward that target.
            case STATE_TRANSITIONING_OUT:
                MidGame.backAreaRed.SetTargetPos(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
                MidGame.backAreaRed.SetTargetSize(CalnoLioBase.GameWidth * 1f, CalnoLioBase.GameHeight * 1f);
                
                break;
            
            case PigMenu.STATE_ACTIVE:                
                MidGame.backAreaRed.SetTargetPos(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
                MidGame.backAreaRed.SetTargetSize(CalnoLioBase.GameWidth * 1f, CalnoLioBase.GameHeight * 1f);
                MidGame.backAreaRed.SetTargetAlpha(1f);
                MidGame.backAreaRed.SetAlpha(0);

                MidGame.backAreaRed.DrawOffset(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
                MidGame.backAreaRed.setSize(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);

                break;
        }
    }

    public override void LoadContent()
    {
        base.LoadContent();

        buttonManager = new ButtonPositionManager(this);
        buttonManager.setSpacing(0, PigMenu.buttonSpacing);
        buttonManager.DrawOffset().set(CalnoLioBase.GameWidth * 0.5, (CalnoLioBase.GameHeight * 0.5));
        setButtonManager(buttonManager);

        quitButton = new EditorButtonSimple(PigGameBase.mainSpriteImage, this, "Cancel", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(QUIT_BUTTON), 0, 0, -1);
        quitButton.manualDraw = true;
        quitButton.DrawOffset(0.2f * CalnoLioBase.GameWidth, 0.8f * CalnoLioBase.GameHeight);

        startPublishButton = new EditorButtonSimple(PigGameBase.mainSpriteImage, this, "Play Level", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(START_PUBLISH_BUTTON), 0, 0, -1);
        startPublishButton.manualDraw = true;
        startPublishButton.DrawOffset(0.7f * CalnoLioBase.GameWidth, 0.5f * CalnoLioBase.GameHeight);

        // The active state is applied once at load time and again on every resetMenu.
        SetState(PigMenu.STATE_ACTIVE);

        // Behind the panel, the back sprite is 70% opaque black.
        backSprite.SetColor(0, 0, 0, 0.7f);
    }

    private void ResetButtons()
    {
        buttonList.Clear();
        buttonManager.reset();

        LinkAllButtonsVertically();
        addButton(quitButton);
        quitButton.AllowManualDrawOffset();
        addButton(startPublishButton);
        startPublishButton.AllowManualDrawOffset();
        // Cancel serves as the back action, so backing out does the same thing as pressing Cancel.
        SetBackButton(quitButton);
    }

    public override void resetMenu()
    {
        base.resetMenu();
        ResetButtons();
        setCurrentButton(null);
        // The current button is cleared before snapping, so focus is chosen again on every reset.
        SnapToFirstButton();

        SetState(PigMenu.STATE_ACTIVE);
    }

    public override void MenuDraw()
    {
        // The red area is drawn by this menu, before the base draw. drawBackgroundSprite is set to
        // false again every frame.
        MidGame.backAreaRed.Draw();
        drawBackgroundSprite = false;
        base.MenuDraw();

        PigGameBase.fontDrawer.scale.set(1);
        PigGameBase.fontDrawer.color = new Color(255, 255, 255, 255);
        PigGameBase.fontDrawer.Clear();

        PigGameBase.fontDrawer.scale.set(1);
        PigGameBase.fontDrawer.AppendLocal("PUBLISHING YOUR LEVEL");
        PigGameBase.fontDrawer.drawString(CalnoLioBase.GameWidth * 0.2f, 100f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 1, 1, 1, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 3.0f, 12.0f);

        // Both buttons use manualDraw, so they appear only because of these calls.
        startPublishButton.Draw();
        quitButton.Draw();

        MidGame.fontDrawerTalk.Clear();
        string notBeatenMessage = "Before you can publish your level, \n you must first beat it yourself.";
        MidGame.fontDrawerTalk.AppendLocal(notBeatenMessage);
        MidGame.fontDrawerTalk.drawString(CalnoLioBase.GameWidth * 0.2f, 200f, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 1.0f, 1.0f, 1.0f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 3.0f, 12.0f);
    }

    public override void MenuUpdate(FrameTime frameTime)
    {
        // focusButton is set to null before every base update.
        focusButton = null;
        base.MenuUpdate(frameTime);
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
    }

    /// <summary>
    /// ExitMenu does nothing when there is no parent.
    /// </summary>
    private void ExitMenu()
    {
        if (parentMenu != null)
            parentMenu.clearSubMenu();
    }

    public override void callFunction(ButtonActioner actioner)
    {
        switch (((GenericButtonActioner)actioner).functionIndex)
        {
            case START_PUBLISH_BUTTON:
                // In both branches the panel is detached from its parent before the level test
                // begins.
                ExitMenu();
                if (MidGame.staticMidGame.editorActiveSimple)
                {
                    // save first, and publishTest will be true after saving...
                    MidGame.staticMidGame.editorMenuMainSimple.ExternalSave();
                    MidGame.staticMidGame.editorMenuMainSimple.PlayLevel(true);
                    MidGame.staticMidGame.publishTest = true;
                }
                else
                {
                    // go into editor, and let it finish the test...
                    MidGame.staticMidGame.editorToolMenu.OutsidePlayStart();
                    MidGame.staticMidGame.publishTest = true;
                }
                break;

            case QUIT_BUTTON:
                ExitMenu();
                break;
        }
    }
}
