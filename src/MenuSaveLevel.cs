/*
 * Runs the editor's level-save screen: a name input, a confirm button, an overwrite prompt and a
 * scrollable column of level-file buttons over a red backdrop. LoadContent creates every button
 * once. resetMenu then calls ResetButtons to rebuild the button lists and up/down navigation and
 * to return to the REGULAR sub-state. Confirming goes through ExternalSave and DoSave; if the name
 * already exists, the menu switches to OVERWRITE, where overwriting saves again with replacement
 * allowed. After a successful save the SAVING sub-state shows a message, and MenuUpdate closes the
 * menu through the parent once its timer passes 1000. The sub-state decides which buttons are
 * active and what MenuDraw shows.
 */
using System;
using UnityEngine;
using Rewired;

public sealed class MenuSaveLevel : PigMenuScrollBar
{
    /// <summary>
    /// Size of the level-file button pool. LoadContent fills all 33 slots, each with a
    /// GenericButtonActioner carrying its slot index 0 to 32.
    /// </summary>
    private const int levelButtonMax = 33;
    private PigGameButtonLevelFile[] levelButtons = new PigGameButtonLevelFile[levelButtonMax];
    /// <summary>
    /// ResetButtons lists only this many pool entries, starting from slot 0.
    /// </summary>
    private int levelButtonCount;
    private PigDisguiseIcons buttonArt;

    public EditorButtonInput saveInputButton;
    public EditorButtonInput saveInputButtonTemp;
    public EditorButtonLoad FileBoxInputButton;
    public EditorButtonSimple saveConfirmButton;
    public EditorButtonSimple overwriteButton;
    protected PigGameButton cancelOverwriteButton;

    public const int QUIT_BUTTON = 81;
    public const int UP_BUTTON = 82;
    public const int DOWN_BUTTON = 83;
    public const int SLIDER_BUTTON = 84;
    public const int SAVE_INPUT_BUTTON = 90;
    public const int SAVE_CONFIRM_BUTTON = 91;
    public const int OVERWRITE_BUTTON = 92;
    public const int CANCEL_OVERWRITE_BUTTON = 93;
    // ON fades the red back area in as the menu opens; EXTERNAL_ON shows it at once.
    public const int STATE_ON = STATE_FADE_IN;
    public const int STATE_EXTERNAL_ON = STATE_ACTIVE;
    public const int SAVE_TEMP_BUTTON = 94;


    private float pigScreenPosX;
    private float pigScreenPosY;
    Vec2 fontVec1 = new Vec2(0);
    Vec2 fontScrapVec1 = new Vec2(0);
    Vec2 fontScrapVec2 = new Vec2(0);


    protected FontDrawer fontDrawer2;
    private NinePartSprite topFrame;

    int playerNum;
    private ButtonBase oldButton;

    private bool isQuerying;

    /// <summary>
    /// A second layer of state inside the menu state. It is changed only through SetSubState, so
    /// subStateTimer restarts on every change.
    /// </summary>
    private enum SUB_STATE
    {
        REGULAR,
        OVERWRITE,
        SAVING
    }

    private SUB_STATE subState;
    /// <summary>
    /// MenuUpdate adds the frame step to this value in every sub-state, but only SAVING reads it.
    /// </summary>
    private float subStateTimer;

    public MenuSaveLevel()
        : base()
    {
        drawRunningGame = true;
        updateGame = true;
        fontDrawer2 = new FontDrawer(MidGame.talkFont);
        doesTransition = true;
        drawBackgroundSprite = false;
        centerBox = PigGameExpandBack.BOX_TYPE.RED;
        centerBoxAutoPos = false;
        // ResetButtons turns the scroll bar on only when the list holds more than this many level
        // buttons.
        buttonScrollViewSize = 6;
    }

    /// <summary>
    /// The base class handles the state change first; the cases below then set up the shared red
    /// backdrop. EXTERNAL_ON only aims it at full-screen size and position. ON also starts it at
    /// alpha 0 and half the screen size, with full alpha as its target.
    /// </summary>
    public override void SetState(int newState)
    {
        base.SetState(newState);
        switch (currentState)
        {
            case STATE_EXTERNAL_ON:
                MidGame.backAreaRed.SetTargetPos(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
                MidGame.backAreaRed.SetTargetSize(CalnoLioBase.GameWidth * 1.0f, CalnoLioBase.GameHeight * 1.0f);
                break;
            case STATE_ON:
                MidGame.backAreaRed.SetTargetPos(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
                MidGame.backAreaRed.SetTargetSize(CalnoLioBase.GameWidth * 1.0f, CalnoLioBase.GameHeight * 1.0f);
                MidGame.backAreaRed.SetTargetAlpha(1.0f);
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
        // Centres the button column on the screen.
        buttonManager.DrawOffset().set(CalnoLioBase.GameWidth * 0.5, CalnoLioBase.GameHeight * 0.5);
        setButtonManager(buttonManager);
        buttonArt = new PigDisguiseIcons();
        buttonArt.LoadContent();
        float buttonArtScale = 0.15f;
        buttonArt.Scale(buttonArtScale);


        for (int i = 0; i < levelButtons.Length; i++)
        {
            levelButtons[i] = new PigGameButtonLevelFile(this, i.ToString(), new FontDrawer(MidGame.talkFont), new GenericButtonActioner(i), 0);
            levelButtons[i].LoadContent();
            // The modulo wraps the icon set around the pool; for example, with 10 animations,
            // button 12 gets animation 2.
            int artIndex = i % buttonArt.anims.Length;
            levelButtons[i].buttonAnim = buttonArt.anims[artIndex];
            levelButtons[i].buttonAnimScale = buttonArtScale;

        }

        // This button is built with a GoToMenuActioner for parentMenu, not a GenericButtonActioner
        // carrying QUIT_BUTTON.
        quitButton = new PigGameButton(this, "Cancel Save", new FontDrawer(PigGameBase.spriteFont), new GoToMenuActioner(parentMenu), 0);
        quitButton.manualDraw = true;
        quitButton.DrawOffset(0.2f * CalnoLioBase.GameWidth, 0.8f * CalnoLioBase.GameHeight);

        saveInputButton = new EditorButtonInput(PigGameBase.mainSpriteImage, this, "NAME>> ", new FontDrawer(MidGame.talkFont), new GenericButtonActioner(SAVE_INPUT_BUTTON), 0, KeyCode.BackQuote, SAVE_INPUT_BUTTON);
        saveInputButton.inputType = EditorButtonInput.TEXT;
        saveInputButton.fileExt = PigGameBase.levelFileExt;
        saveInputButton.manualDraw = true;
        float saveInputButtonWidthForce = 800;
        // With the forced width of 800, the left edge sits at GameWidth/2 - 400, which centres the
        // input box.
        saveInputButton.DrawOffset(0.5f * CalnoLioBase.GameWidth - 0.5f * saveInputButtonWidthForce, 300);
        saveInputButton.SetForceSize(saveInputButtonWidthForce, 0);
        saveInputButton.doExtensionOnEnter = false;

        // The temp input is never added to the button list. In the shown code, ExternalSaveTemp
        // only uses it to hold the fixed temp name.
        saveInputButtonTemp = new EditorButtonInput(PigGameBase.mainSpriteImage, this, "TEMP>> ", new FontDrawer(MidGame.talkFont), new GenericButtonActioner(SAVE_TEMP_BUTTON), 0, 0, SAVE_TEMP_BUTTON);
        saveInputButtonTemp.inputType = EditorButtonInput.TEXT;
        saveInputButtonTemp.fileExt = PigGameBase.levelFileExt;
        saveInputButtonTemp.manualDraw = true;
        saveInputButtonTemp.doExtensionOnEnter = false;


        saveConfirmButton = new EditorButtonSimple(PigGameBase.mainSpriteImage, this, "SAVE IT!", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(SAVE_CONFIRM_BUTTON), 0);
        saveConfirmButton.manualDraw = true;
        saveConfirmButton.DrawOffset(0.5f * CalnoLioBase.GameWidth, 0.5f * CalnoLioBase.GameHeight);

        overwriteButton = new EditorButtonSimple(PigGameBase.mainSpriteImage, this, "SAVE ANYWAY", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(OVERWRITE_BUTTON), 0);
        overwriteButton.manualDraw = true;
        overwriteButton.DrawOffset(0.7f * CalnoLioBase.GameWidth, 0.5f * CalnoLioBase.GameHeight);

        cancelOverwriteButton = new PigGameButton(this, "Cancel Overwrite", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(CANCEL_OVERWRITE_BUTTON), 0);
        cancelOverwriteButton.manualDraw = true;
        cancelOverwriteButton.DrawOffset(0.2f * CalnoLioBase.GameWidth, 0.7f * CalnoLioBase.GameHeight);

        upButtonGraphic = new SpriteObj(PigGameButton.defaultBackTexture, "up button on");
        upButton = new PigGameButton(this, "", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(UP_BUTTON), 0);
        upButton.buttonGraphic = upButtonGraphic;
        upButton.buttonGraphic.origin = (new Vec2(0.5f));
        upButton.buttonGraphic.Scale(2);
        upButton.manualDraw = true;



        downButtonGraphic = new SpriteObj(PigGameButton.defaultBackTexture, "down button on");
        downButton = new PigGameButton(this, "", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(DOWN_BUTTON), 0);
        downButton.buttonGraphic = downButtonGraphic;
        downButton.buttonGraphic.origin = (new Vec2(0.5f));
        downButton.buttonGraphic.Scale(2);
        downButton.manualDraw = true;

        sliderButtonGraphic = new SpriteObj(PigGameButton.defaultBackTexture, "slider button ball");
        sliderButton = new PigGameButton(this, "", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(SLIDER_BUTTON), 0);
        sliderButton.buttonGraphic = sliderButtonGraphic;
        sliderButton.buttonGraphic.origin = (new Vec2(0.5f));
        sliderButton.buttonGraphic.Scale(2);
        sliderButton.manualDraw = true;
        sliderButton.usesTouchedDownForFocus = true;


        topFrame = PigGameButton.getBackgroundObject(PigGameButton.defaultBackTexture, Color.white);
        topFrame.setHeight(340);
        topFrame.setWidth(1024);
        // Centres the frame horizontally and places its centre 250 above the screen middle.
        topFrame.Pos(CalnoLioBase.GameWidth / 2 - topFrame.getWidth() / 2, CalnoLioBase.GameHeight / 2 - 250 - topFrame.getHeight() / 2);
        float frameShade = 1.0f;
        topFrame.SetColor(frameShade, frameShade, frameShade);

        sliderBack = PigGameButton.getBackgroundObjectOff(PigGameButton.defaultBackTexture, Color.white);
        // The slider track spans from sliderTopY to sliderBotY and sits sliderOfsX to the side of
        // the button column.
        sliderBack.setHeight(sliderBotY - sliderTopY);
        sliderBack.setWidth(0);
        sliderBack.Pos(buttonManager.DrawOffset().x + sliderOfsX, buttonManager.DrawOffset().y);

        // Entering STATE_ON here starts the backdrop fade for the first opening.
        SetState(STATE_ON);
        backSprite.SetColor(0f, 0f, 0f, 0.7f);
    }

    /// <summary>
    /// Rebuilds both button lists from scratch. It adds the first levelButtonCount pool buttons to
    /// the scroll list, then the fixed buttons, and then wires navigation by hand. The last level
    /// button leads down to quit and quit leads back up to it. The first level button gets no up
    /// link, so moving up stops there instead of wrapping. It ends in the REGULAR sub-state.
    /// </summary>
    private void ResetButtons()
    {
        buttonList.Clear();
        buttonScrollList.Clear();
        buttonManager.reset();

        float buttonForceSize = 800;
        int buttonScrollCount = 0;
        PigGameButton firstScrollButton = null;
        PigGameButton prevScrollButton = null;
        for (int i = 0; i < levelButtonCount; i++)
        {
            if (firstScrollButton == null)
            {
                firstScrollButton = levelButtons[i];
            }
            addButtonScroll(levelButtons[i]);
            levelButtons[i].SetForceSize(buttonForceSize, 1);
            prevScrollButton = levelButtons[i];
            buttonScrollCount++;
        }

        buttonScrollStartIndex = 0;
        // With no level buttons this becomes -1, and the null checks below skip all navigation
        // wiring.
        buttonScrollEndIndex = buttonScrollCount - 1;
        buttonScrollCurrentIndex = 0;
        // This runs before the fixed buttons below are added, so their links come only from the
        // explicit setNextButton calls.
        LinkAllButtonsVertically();
        addButton(quitButton);
        addButton(saveInputButton);
        addButton(saveConfirmButton);
        addButton(overwriteButton);
        addButton(cancelOverwriteButton);
        quitButton.AllowManualDrawOffset();
        saveInputButton.AllowManualDrawOffset();
        saveConfirmButton.AllowManualDrawOffset();
        overwriteButton.AllowManualDrawOffset();
        cancelOverwriteButton.AllowManualDrawOffset();
        SetBackButton(quitButton);
        if (prevScrollButton != null)
        {
            prevScrollButton.setNextButton(ButtonBase.DOWN, quitButton);
            quitButton.setNextButton(ButtonBase.UP, prevScrollButton);
        }
        if (firstScrollButton != null)
        {
            firstScrollButton.setNextButton(ButtonBase.UP, null);
        }
        // Seven level buttons exceed the view size of 6 and show the up, down and slider buttons;
        // six or fewer hide them.
        if (buttonScrollCount > buttonScrollViewSize)
        {
            scrollBarActive = true;
            addButton(upButton);
            addButton(downButton);
            addButton(sliderButton);
            UpdateScrollButtonActive();
        }
        else
        {
            scrollBarActive = false;
            upButton.active = false;
            downButton.active = false;
            sliderButton.active = false;
        }

        ToggleOverwrite(false);
    }

    /// <summary>
    /// Clears the current button before snapping to the first one. Re-entering STATE_ON replays the
    /// backdrop fade on every reset.
    /// </summary>
    public override void resetMenu()
    {
        base.resetMenu();
        ResetButtons();
        setCurrentButton(null);
        SnapToFirstButton();
        SetState(STATE_ON);
    }


    public override void MenuDraw()
    {
        // Each sub-state draws its own screen. REGULAR shows the title, the list, the input and
        // the confirm button. SAVING shows only a message. OVERWRITE shows the prompt, the entered
        // name and its two buttons.
        if (subState == SUB_STATE.REGULAR)
        {
            MidGame.backAreaRed.Draw();
            // Turned off again here because the OVERWRITE branch turns it on; without this, the
            // dimmed back sprite would stay after cancelling an overwrite.
            drawBackgroundSprite = false;
            base.MenuDraw();
            PigGameBase.fontDrawer.scale.set(1.0f);
            PigGameBase.fontDrawer.color = new Color(255f, 255f, 255f, 255f);
            float drawy = 100;

            PigGameBase.fontDrawer.Clear();
            PigGameBase.fontDrawer.scale.set(1.0f);
            PigGameBase.fontDrawer.AppendLocal("SAVE YOUR LEVEL");
            PigGameBase.fontDrawer.drawString(CalnoLioBase.GameWidth * 0.2f, drawy, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 1, 1, 1, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 3.0f, 12);


            DrawScrollParts();

            saveInputButton.Draw();
            saveConfirmButton.Draw();
            MidGame.fontDrawerTalk.Clear();
            string warningText = "Type Your Level Name Below.";
            MidGame.fontDrawerTalk.AppendLocal(warningText);
            MidGame.fontDrawerTalk.drawString(saveInputButton.DrawPos().x, saveInputButton.DrawPos().y - 100, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 1, 1, 1, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 3.0f, 12);

        }
        else if (subState == SUB_STATE.SAVING)
        {
            MidGame.backAreaRed.Draw();
            drawBackgroundSprite = false;
            base.MenuDraw();
            PigGameBase.fontDrawer.scale.set(1.0f);
            PigGameBase.fontDrawer.color = new Color(255f, 255f, 255f, 255f);

            PigGameBase.fontDrawer.Clear();
            PigGameBase.fontDrawer.scale.set(1.0f);
            MidGame.fontDrawerTalk.Clear();
            string warningText = "Saving now . . .";
            MidGame.fontDrawerTalk.AppendLocal(warningText);
            MidGame.fontDrawerTalk.drawString(saveInputButton.DrawPos().x, saveInputButton.DrawPos().y - 100, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 1, 1, 1, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 3.0f, 12);
        }
        else if (subState == SUB_STATE.OVERWRITE)
        {
            MidGame.backAreaRed.Draw();
            drawBackgroundSprite = true;
            // Dims the screen behind the overwrite prompt at 0.7 alpha.
            backSpriteAlpha = 0.7f;
            base.MenuDraw();
            PigGameBase.fontDrawer.scale.set(1.0f);
            PigGameBase.fontDrawer.color = new Color(255f, 255f, 255f, 255f);

            PigGameBase.fontDrawer.Clear();
            PigGameBase.fontDrawer.scale.set(1.0f);

            overwriteButton.Draw();
            cancelOverwriteButton.Draw();
            MidGame.fontDrawerTalk.Clear();
            string warningText = "That level name already exists. \n Do you want to OVERWRITE the existing level \n with this new level?";
            MidGame.fontDrawerTalk.AppendLocal(warningText);
            MidGame.fontDrawerTalk.drawString(saveInputButton.DrawPos().x - 100, saveInputButton.DrawPos().y - 180, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 1, 1, 1, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 3.0f, 12);

            MidGame.fontDrawerTalk.Clear();
            MidGame.fontDrawerTalk.Append(saveInputButton.getFullText());
            // Shows the name that would replace the existing level, drawn at the input box's own
            // position.
            MidGame.fontDrawerTalk.drawString(saveInputButton.DrawPos().x, saveInputButton.DrawPos().y, 1, 1, 1, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 1, 1, 1, 3.0f, 12);
        }

    }

    public override void MenuUpdate(FrameTime frameTime)
    {
        // Cleared before the base update on every frame.
        focusButton = null;
        base.MenuUpdate(frameTime);
        saveInputButton.ToggleSet(true);
        if (subState == SUB_STATE.REGULAR)
        {
            // This runs every frame in REGULAR and overrides the active=true that SetSubState
            // gives the confirm button, so confirm works only while the input reports ReadyToSave.
            if (saveInputButton.ReadyToSave())
            {
                saveConfirmButton.active = true;
            }
            else
            {
                saveConfirmButton.active = false;
            }
        }
        subStateTimer += frameTime.GetStep();
        switch (subState)
        {
            case SUB_STATE.REGULAR:
                break;
            case SUB_STATE.SAVING:
                // Once a save succeeds, the menu closes by itself after the timer passes 1000.
                // ExitMenu does nothing without a parent menu.
                if (subStateTimer > 1000)
                {
                    ExitMenu();
                }
                break;
        }
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
    }
    private void UpdateLevelByIndex(int functionNumber)
    {
        if (functionNumber >= 0 && functionNumber < QUIT_BUTTON)
        {
        }
    }

    /// <summary>
    /// Closes this screen by clearing the parent's sub-menu; with no parent it does nothing.
    /// </summary>
    private void ExitMenu()
    {
        if (parentMenu != null)
        {
            parentMenu.clearSubMenu();
        }
    }
    private void SetFileName(string newLevelName)
    {
    }

    /// <summary>
    /// Resets the timer and switches which buttons are active. OVERWRITE leaves only the overwrite
    /// and cancel buttons active, and SAVING disables all five. REGULAR also strips the extension
    /// from the typed name.
    /// </summary>
    private void SetSubState(SUB_STATE newState)
    {
        subState = newState;
        subStateTimer = 0;
        switch (subState)
        {
            case SUB_STATE.REGULAR:
                saveInputButton.active = true;
                saveConfirmButton.active = true;
                quitButton.active = true;
                overwriteButton.active = false;
                cancelOverwriteButton.active = false;
                saveInputButton.CleanExtension();
                break;
            case SUB_STATE.OVERWRITE:
                saveInputButton.active = false;
                saveConfirmButton.active = false;
                quitButton.active = false;
                overwriteButton.active = true;
                cancelOverwriteButton.active = true;
                break;
            case SUB_STATE.SAVING:
                saveInputButton.active = false;
                saveConfirmButton.active = false;
                quitButton.active = false;
                overwriteButton.active = false;
                cancelOverwriteButton.active = false;
                break;
        }
    }

    private void ToggleOverwrite(bool newValue)
    {
        // True enters the overwrite prompt and false returns to the regular screen.
        SUB_STATE newState = newValue ? SUB_STATE.OVERWRITE : SUB_STATE.REGULAR;
        SetSubState(newState);
    }
    /// <summary>
    /// Uses the same check that enables the confirm button.
    /// </summary>
    public bool CanDoEasySave()
    {
        return saveInputButton.ReadyToSave();
    }

    public void ResetSaveInput()
    {
        saveInputButton.ResetForNewLevel();
    }

    /// <summary>
    /// Follows the same order as ExternalSave: set the text, strip the extension, then call
    /// setEditTextFile.
    /// </summary>
    public void UpdateSaveName(string newName)
    {
        saveInputButton.editText = newName;
        saveInputButton.CleanExtension();
        saveInputButton.setEditTextFile();


    }
    public void ExternalSaveTemp()
    {
        // Always saves under the fixed name templevel, with canOverwrite set to true, so an
        // existing temp level is replaced without the prompt.
        saveInputButtonTemp.editText = "templevel";
        DoSave(true, saveInputButtonTemp.editText);
    }
    /// <summary>
    /// The canOverwrite argument is passed on to DoSave, so a false value asks before replacing an
    /// existing level.
    /// </summary>
    public void ExternalSave(bool canOverwrite)
    {
        saveInputButton.CleanExtension();
        saveInputButton.setEditTextFile();
        DoSave(canOverwrite, saveInputButton.editText);
    }
    public string GetLevelName()
    {
        return saveInputButton.editText;
    }


    private void DoSave(bool canOverwrite, string saveName)
    {
        // Strips any extension from the given name and saves under the name plus "." and
        // prdFileExt.
        saveName = EditorButtonLoad.getFileNameWithoutExtension(saveName);
        try
        {
            // The existence check happens only when overwriting is not allowed. Finding the file
            // ends the call in the OVERWRITE sub-state and does not write anything.
            if (!canOverwrite)
            {
                if (EditorLevelObj.FileExists(saveName + "." + PigGameBase.prdFileExt))
                {
                    ToggleOverwrite(true);
                    return;
                }
            }
            // Only a successful save moves the menu to SAVING and clears editorSaveActive.
            if (MidGame.editorLevelObj.SaveEditorLevel(saveName + "." + PigGameBase.prdFileExt))
            {
                MidGame.editorSaveActive = false;
                SetSubState(SUB_STATE.SAVING);
            }
        }
        catch (System.Exception ex)
        {
            // An exception is only recorded through SaveCrashData. The sub-state stays as it was,
            // as it does when SaveEditorLevel returns false.
            MidGame.SaveCrashData(ex);
        }
    }

    public override void callFunction(ButtonActioner actioner)
    {
        // The cast assumes every press handled here comes from a GenericButtonActioner.
        int buttonIndex = ((GenericButtonActioner)actioner).functionIndex;

        UpdateLevelByIndex(buttonIndex);
        // Indices below QUIT_BUTTON (81) include the level-file buttons, whose actioners carry
        // their pool index 0 to 32. Their presses stop here.
        if (buttonIndex >= 0 && buttonIndex < QUIT_BUTTON)
        {
            return;
        }
        switch (buttonIndex)
        {
            case UP_BUTTON:
                ScrollButtons(true);
                UpdateLevelByIndex(buttonIndex);
                break;
            case DOWN_BUTTON:
                ScrollButtons(false);
                UpdateLevelByIndex(buttonIndex);
                break;
            case SAVE_INPUT_BUTTON:
                break;

            case SAVE_CONFIRM_BUTTON:
                // Confirm does not allow replacement, so an existing name leads to the overwrite
                // prompt.
                ExternalSave(false);
                break;
            case OVERWRITE_BUTTON:
                // Saves the same typed name again, this time allowing the existing file to be
                // replaced.
                ExternalSave(true);
                break;
            case CANCEL_OVERWRITE_BUTTON:
                // Returns to REGULAR, which re-enables the input, confirm and quit buttons and
                // hides the prompt buttons.
                SetSubState(SUB_STATE.REGULAR);
                break;


            case QUIT_BUTTON:
                ExitMenu();
                break;
        }
    }

    /// <summary>
    /// Offers the key to each listed button in order; the first one that takes it ends the search.
    /// The base class sees the key only when no button takes it.
    /// </summary>
    public override bool keyDown(KeyCode keycode)
    {
        for (int i = 0; i < buttonList.Count; i++)
        {
            if (buttonList[i].keyDown(keycode)) { return true; }
        }
        return base.keyDown(keycode);

    }
    /// <summary>
    /// Unlike keyDown, typed characters never reach the base class; this returns false when no
    /// button takes them.
    /// </summary>
    public override bool keyTyped(char character)
    {
        for (int i = 0; i < buttonList.Count; i++)
        {
            if (buttonList[i].keyTyped(character)) { return true; }
        }
        return false;
    }
}
