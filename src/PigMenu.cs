/*
 * Base behaviour for the game's menus. SetState and MenuUpdate run a state machine that animates
 * PigGameButton entries in and out, fit one of three shared coloured back areas around the
 * buttons, and turn keyboard, mouse and controller input into navigation. With transitions on,
 * opening a sub menu runs SHUTDOWN_PRE, then SHUTDOWN, then OFF, and MenuUpdate then opens the
 * stored waitingSubMenu; without transitions the switch happens at once. LoadContent must run
 * before any drawing, because MenuDrawBackground and DrawDarkOverlay use the sprite it creates.
 * Cursor snapping and move sounds in MenuUpdate run only on frames in which MenuDraw also ran.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class PigMenu : MenuBase
{
    /// <summary>
    /// Tint of the backdrop. The colour fields below default to 0, so unless a subclass sets them
    /// the backdrop is black at 30% opacity.
    /// </summary>
    protected float backSpriteAlpha = 0.3f;
    protected SpriteObj backSprite;
    protected float backSpriteRed;
    protected float backSpriteGreen;
    protected float backSpriteBlue;
    private solnoroSpriteCollectionData backTexture;
    /// <summary>
    /// Stick direction from the previous poll. A move is acted on only when the direction changes,
    /// so holding the stick steps once.
    /// </summary>
    private ButtonBase.PovDirection lastLeftStick;

    /// <summary>
    /// Frame count recorded by MenuDraw. MenuUpdate compares it with the current count so that
    /// cursor and sound work runs only for menus drawn this frame.
    /// </summary>
    private int frameDrawnLast = 0;

    /// <summary>
    /// Picks which shared back area CenterYellowBox shows; NONE hides all three.
    /// </summary>
    protected PigGameExpandBack.BOX_TYPE centerBox = PigGameExpandBack.BOX_TYPE.NONE;
    /// <summary>
    /// When false, CenterYellowBox only changes alpha and leaves the box position and size to the
    /// subclass.
    /// </summary>
    protected bool centerBoxAutoPos = true;

    /// <summary>
    /// Current button as of the last move sound; it decides whether the up or the down sound plays.
    /// </summary>
    protected ButtonBase previousButton;

    /// <summary>
    /// Does nothing by default; subclasses override it to load content as a coroutine.
    /// </summary>
    public virtual IEnumerator PreLoadContent()
    {
        yield break;
    }

    /// <summary>
    /// When true, showing and hiding run the staggered STARTUP and SHUTDOWN button animations; when
    /// false, state changes take effect at once.
    /// </summary>
    public bool doesTransition = false;
    private bool transitionSetupDone = false;

    public bool allowControlsRealtimeUpdate = true;
    protected bool drawBackgroundSprite = true;
    protected int savedFunctionNumber = 0;
    /// <summary>
    /// Creates the background sprite only on the first call, so repeated loads reuse it; the two
    /// flags below are set on every call.
    /// </summary>
    public override void LoadContent()
    {
        if (backSprite == null)
        {
            backTexture = GLTexture.GetSpriteCollection("data/pigeatball_yellow_block.png");

            backSprite = new SpriteObj(backTexture);

            backSprite.scale.set(100f, 100f);
        }

        drawRunningGame = true;
        updateGame = true;
    }

    /// <summary>
    /// Only while the menu accepts input, sets the snap flag and moves the cursor to the mouse.
    /// Always returns false.
    /// </summary>
    public override bool mouseMoved(int screenX, int screenY)
    {
        if (acceptsInput)
        {
            BaseObj.GameAccess.snapMenuCursorToMouse = true;
            // Both multipliers are 1, so screen coordinates pass through unchanged: (640, 360)
            // puts the cursor at (640, 360).
            float xMult = 1.0f;
            float yMult = 1.0f;
            setCursorPosition((int)(xMult * screenX), (int)(yMult * screenY));
        }

        return false;
    }

    /// <summary>
    /// Calls DoActive on each PigGameButton from last to first; null entries and other button types
    /// are skipped.
    /// </summary>
    public void SetAllButtonsActive()
    {
        for (int i = buttonList.Count - 1; i >= 0; i--)
        {
            if (buttonList[i] != null)
            {
                if (buttonList[i] is PigGameButton)
                {
                    ((PigGameButton)buttonList[i]).DoActive();
                }
            }
        }
    }

    /// <summary>
    /// Starts the new state's button effects and resets currentStateTime, which MenuUpdate compares
    /// against shutdownPreTime and shutdownTime.
    /// </summary>
    public override void SetState(int newState)
    {
        // Checks the outgoing state, because currentState is only replaced further down: leaving
        // STARTUP or OFF refits the back area to the buttons.
        if (currentState == PigGameExpandBack.STATE_STARTUP || currentState == PigGameExpandBack.STATE_OFF)
        {
            CenterYellowBox(centerBox);
        }

        // Leaving OFF straight into a settled state reactivates the buttons at once. Leaving into
        // STARTUP or a shutdown state leaves them to that state's animation.
        if (currentState == PigGameExpandBack.STATE_OFF && newState != PigGameExpandBack.STATE_OFF &&
            newState != PigGameExpandBack.STATE_STARTUP && newState != PigGameExpandBack.STATE_SHUTDOWN
            && newState != PigGameExpandBack.STATE_SHUTDOWN_PRE)
        {
            SetAllButtonsActive();
        }

        currentState = newState;
        currentStateTime = 0.0f;
        switch (currentState)
        {
            case PigGameExpandBack.STATE_INIT:
                SetAllButtonsActive();
                break;

            // Staggers the buttons from first to last with gaps that shrink by 5 each time, so the
            // delays run 0, 50, 95, 135, 170.
            case PigGameExpandBack.STATE_STARTUP:
                float timeDelay = 0.0f;
                float timeDelayLose = 50;
                float timeDelayLoseMin = 5;
                for (int i = 0; i < buttonList.Count; i++)
                {
                    if (buttonList[i] != null)
                    {
                        if (buttonList[i] is PigGameButton)
                        {
                            ((PigGameButton)buttonList[i]).DoStartup(timeDelay);
                            timeDelay += timeDelayLose;
                            timeDelayLose -= timeDelayLoseMin;
                        }
                    }
                }
                break;

            // Same staggering as STARTUP, but from the last button in the list to the first, so
            // the last one added leaves first.
            case PigGameExpandBack.STATE_SHUTDOWN:
                float exitDelay = 0.0f;
                float exitDelayLose = 50;
                float exitDelayLoseMin = 5;
                for (int i = buttonList.Count - 1; i >= 0; i--)
                {
                    if (buttonList[i] != null)
                    {
                        if (buttonList[i] is PigGameButton)
                        {
                            ((PigGameButton)buttonList[i]).DoShutdown(exitDelay);
                            exitDelay += exitDelayLose;
                            exitDelayLose -= exitDelayLoseMin;
                        }
                    }
                }
                break;

            case PigGameExpandBack.STATE_OFF:
                // Focus is cleared before every PigGameButton is switched off.
                focusButton = null;
                for (int i = buttonList.Count - 1; i >= 0; i--)
                {
                    if (buttonList[i] != null)
                    {
                        if (buttonList[i] is PigGameButton)
                        {
                            ((PigGameButton)buttonList[i]).DoOff();
                        }
                    }
                }
                break;
        }
    }

    public override void resetMenu()
    {
        base.resetMenu();
        // With transitions on, buttons are switched off so the next STARTUP animates them in from
        // the off state.
        if (doesTransition)
        {
            for (int i = buttonList.Count - 1; i >= 0; i--)
            {
                if (buttonList[i] != null)
                {
                    if (buttonList[i] is PigGameButton)
                    {
                        ((PigGameButton)buttonList[i]).DoOff();
                    }
                }
            }
            transitionSetupDone = true;
        }
    }

    public override void DoStartup()
    {
        base.DoStartup();
        // With transitions, STARTUP always restarts. Without them, the menu moves to INIT from any
        // of the listed states, and a menu in any other state keeps that state.
        if (doesTransition)
        {
            SetState(PigGameExpandBack.STATE_STARTUP);
        }
        else
        {
            if (currentState == PigGameExpandBack.STATE_OFF
                || currentState == PigGameExpandBack.STATE_IDLE
                || currentState == PigGameExpandBack.STATE_INIT
                || currentState == PigGameExpandBack.STATE_SHUTDOWN
                || currentState == PigGameExpandBack.STATE_LOSE
                || currentState == PigGameExpandBack.STATE_SHUTDOWN_PRE
                || currentState == PigGameExpandBack.STATE_STARTUP
                )
            {
                SetState(PigGameExpandBack.STATE_INIT);
            }
        }
    }

    public virtual bool MenuActive()
    {
        // Every state but OFF counts as active, shutdown states included.
        return !(currentState == PigGameExpandBack.STATE_OFF);
    }

    public override void SetBackButton(ButtonBase newBackButton)
    {
        base.SetBackButton(newBackButton);
        // After the base stores it, jz gets the menu back sound when it is not null.
        if (jz != null)
        {
            jz.SetActivateSound(MidGame.MENU_BACK_SOUND);
        }
    }

    public override bool StartingUp()
    {
        return (currentState == PigGameExpandBack.STATE_STARTUP);
    }

    public override bool ShuttingDown()
    {
        // Counts SHUTDOWN_PRE as well, so setSubMenuDoShutdown does not restart a shutdown that is
        // already running.
        return (currentState == PigGameExpandBack.STATE_SHUTDOWN || currentState == PigGameExpandBack.STATE_SHUTDOWN_PRE);
    }

    public override void setSubMenu(MenuBase nextMenu)
    {
        base.setSubMenu(nextMenu);

        // The unchecked cast expects nextMenu to be a PigMenu; the new menu starts at once.
        if (nextMenu != null)
        {
            ((PigMenu)nextMenu).DoStartup();
        }
    }

    public override void setSubMenuDoShutdown(MenuBase newSubMenu)
    {
        // With transitions, the new menu waits in waitingSubMenu while this menu runs SHUTDOWN_PRE
        // and SHUTDOWN, and UpdateShutdown opens it on reaching OFF. A second call during the
        // shutdown only replaces the waiting menu.
        if (doesTransition)
        {
            waitingSubMenu = newSubMenu;
            if (!ShuttingDown())
            {
                SetState(PigGameExpandBack.STATE_SHUTDOWN_PRE);
            }
        }
        else
        {
            // Without transitions, any earlier waiting menu is dropped, this menu goes OFF, and
            // the new one opens within the same call.
            waitingSubMenu = null;
            SetState(PigGameExpandBack.STATE_OFF);
            if (newSubMenu != null)
            {
                setSubMenu(newSubMenu);
            }
        }
    }

    public static float buttonSpacing = 20;
    // A menu without transitions is shown in INIT and one back from a sub menu in ACTIVE. INACTIVE
    // is a state of its own here, apart from OFF.
    public const int stateInit = PigGameExpandBack.STATE_INIT;
    public const int stateIdle = PigGameExpandBack.STATE_IDLE;
    public new const int STATE_INACTIVE = STATE_MENU_DEAD;
    public const int STATE_TRANSITIONING_OUT = PigGameExpandBack.STATE_SHUTDOWN_PRE;
    public void ResetOff()
    {
        // Forces OFF with no shutdown animation and without opening any waiting sub menu.
        SetState(PigGameExpandBack.STATE_OFF);
    }

    public virtual void RestartCurrentLevel()
    {

        // Picks the restart route in order of precedence: a current touch level node is
        // reactivated first, then a tie loads the tie level, and otherwise the gameplay level file
        // is reloaded with its goal time set to 0.
        if (MidGame.currentTouchLevelNode != null)
        {
            MidGame.currentTouchLevelNode.PlayerReactivateNode();
        }
        else if (MidGame.GetPlayerProgressMP().isATie == true)
        {
            MidGame.staticMidGame.LoadPearlTieLevel();
        }
        else
        {
            int newGoal = 0;
            MidGame.staticMidGame.BeginFirstLevelFile(MidGame.staticMidGame.gameplayLevel, string.Empty, null);
            MidGame.GetCurrentGameMode().setLevelGoalTime(newGoal);
        }
    }

    public static HudSprite HudSpriteSetup(string resourceId, int startX, int startY, int cellW, int cellH, float scaleX)
    {
        // Returns a loaded sprite drawn at double scale with its origin at the centre. cellW and
        // cellH go to the constructor and are also written to the cell fields.
        HudSprite hudSprite = new HudSprite(resourceId, startX, startY, cellW, cellH);
        hudSprite.cellWidth = cellW;
        hudSprite.cellHeight = cellH;
        hudSprite.LoadContent();
        hudSprite.scale.set(2);
        hudSprite.origin.set(0.5f);

        return hudSprite;
    }

    public virtual void MenuDrawBackground()
    {
        if (drawBackgroundSprite)
        {
            // Colour is set on every draw because DrawDarkOverlay tints the same sprite black.
            backSprite.SetColor(backSpriteRed, backSpriteGreen, backSpriteBlue, backSpriteAlpha);
            backSprite.Draw();
        }
    }

    public void DrawDarkOverlay(float drawAlpha)
    {
        // Reuses the background sprite, so the sprite stays black at drawAlpha until
        // MenuDrawBackground sets its colour again.
        backSprite.SetColor(0f, 0f, 0f, drawAlpha);
        backSprite.Draw();
    }

    public void CenterYellowBox(PigGameExpandBack.BOX_TYPE boxType)
    {
        // Fits the chosen back area around the PigGameButtons, fades it in and fades the other two
        // out. Returns without changes when the yellow area does not exist.
        if(MidGame.backAreaYellow == null)
        {
            return;
        }

        // The start values lie far outside any screen position, so the first button replaces them.
        // The width only grows from 100, so the width passed on is never below 100.
        float plusBoundMaxY = -20000; // basically fetch the lowest button
        float plusBoundMinY = 20000; // basically fetch the highest button
        float plusWidth = 100; // basically fetch the widest

        // Tracks the lowest and highest button y and the widest button; entries that are not
        // PigGameButton are ignored.
        for (int i = 0; i < buttonList.Count; i++)
        {
            if (buttonList[i] != null)
            {
                if (buttonList[i] is PigGameButton)
                {
                    PigGameButton trackButton = (PigGameButton)buttonList[i];

                    if (trackButton.DrawPos().y > plusBoundMaxY)
                    {
                        plusBoundMaxY = trackButton.DrawPos().y;
                    }

                    if (trackButton.DrawPos().y < plusBoundMinY)
                    {
                        plusBoundMinY = trackButton.DrawPos().y;
                    }

                    if (trackButton.getWidth() > plusWidth)
                    {
                        plusWidth = trackButton.getWidth();
                    }
                }
            }

            float plusBoundPaddingY = 2f * MidGame.backAreaYellow.GetPaddingY();
            plusBoundMinY -= plusBoundPaddingY;
            plusBoundMaxY += plusBoundPaddingY;

            if (plusBoundMaxY > CalnoLioBase.GameHeight - plusBoundPaddingY)
            {
                plusBoundMaxY = CalnoLioBase.GameHeight - plusBoundPaddingY;
            }

            if (plusBoundMinY < plusBoundPaddingY)
            {
                plusBoundMinY = plusBoundPaddingY;
            }
        }

        // The box is centred at half the game width and at the midpoint of the bounds, and its
        // height is their gap: bounds 180 and 420 give a box centred at y 300 that is 240 high.
        switch (boxType)
        {
            case PigGameExpandBack.BOX_TYPE.YELLOW:
                
                if (centerBoxAutoPos)
                {
                    MidGame.backAreaYellow.SetTargetPos(CalnoLioBase.GameWidth * 0.5f, (plusBoundMinY + plusBoundMaxY) * 0.5f);
                    MidGame.backAreaYellow.SetTargetSize(plusWidth, plusBoundMaxY - plusBoundMinY);
                }

                MidGame.backAreaYellow.SetTargetAlpha(1f);
                MidGame.backAreaPink.SetTargetAlpha(0f);
                MidGame.backAreaRed.SetTargetAlpha(0f);
                break;
            case PigGameExpandBack.BOX_TYPE.PINK:

                if (centerBoxAutoPos)
                {
                    MidGame.backAreaPink.SetTargetPos(CalnoLioBase.GameWidth * 0.5f, (plusBoundMinY + plusBoundMaxY) * 0.5f);
                    MidGame.backAreaPink.SetTargetSize(plusWidth, plusBoundMaxY - plusBoundMinY);
                }

                MidGame.backAreaYellow.SetTargetAlpha(0f);
                MidGame.backAreaPink.SetTargetAlpha(1f);
                MidGame.backAreaRed.SetTargetAlpha(0f);
                break;
            case PigGameExpandBack.BOX_TYPE.RED:

                if (centerBoxAutoPos)
                {
                    MidGame.backAreaRed.SetTargetPos(CalnoLioBase.GameWidth * 0.5f, (plusBoundMinY + plusBoundMaxY) * 0.5f);
                    MidGame.backAreaRed.SetTargetSize(plusWidth, plusBoundMaxY - plusBoundMinY);
                }

                MidGame.backAreaYellow.SetTargetAlpha(0f);
                MidGame.backAreaPink.SetTargetAlpha(0f);
                MidGame.backAreaRed.SetTargetAlpha(1f);
                break;
            
            // NONE, and any value not listed above, hides all three areas.
            default:

                MidGame.backAreaYellow.SetTargetAlpha(0f);
                MidGame.backAreaPink.SetTargetAlpha(0f);
                MidGame.backAreaRed.SetTargetAlpha(0f);
                break;
        }
    }

    public override void MenuDraw()
    {
        // Records the frame for MenuUpdate and draws the backdrop before the buttons. The active
        // current button is drawn once more after the base draw, so it comes last.
        frameDrawnLast = CalnoLioBase.frameDrawnCount;

        MenuDrawBackground();

        base.MenuDraw();
        if (currentButton != null && currentButton.active == true)
        {
            currentButton.Draw();
        }
    }

    public void MakeButtonsWideMinor()
    {
        // Gives every button the same width: the widest text, or wideButtonWidthMinor if that is
        // larger. Because the casts are unchecked, every non-null entry must be a PigGameButton.
        float maxWidth = PigGameButton.wideButtonWidthMinor;

        for (int i = 0; i < buttonList.Count; i++)
        {
            if (buttonList[i] != null)
            {
                PigGameButton testButton = (PigGameButton)buttonList[i];

                if (testButton.GetFontWidth() > maxWidth)
                {
                    maxWidth = testButton.GetFontWidth();
                }
            }
        }

        for (int i = 0; i < buttonList.Count; i++)
        {
            if (buttonList[i] != null)
            {
                ((PigGameButton)buttonList[i]).SetForceSize(maxWidth, 1f);
            }
        }
    }

    public void MakeButtonsWide()
    {
        // Same as MakeButtonsWideMinor, with wideButtonWidth as the minimum width.
        float maxWidth = PigGameButton.wideButtonWidth;

        for (int i = 0; i < buttonList.Count; i++)
        {
            if (buttonList[i] != null)
            {
                PigGameButton testButton = (PigGameButton)buttonList[i];

                if (testButton.GetFontWidth() > maxWidth)
                {
                    maxWidth = testButton.GetFontWidth();
                }
            }
        }

        for (int i = 0; i < buttonList.Count; i++)
        {
            if (buttonList[i] != null)
            {
                ((PigGameButton)buttonList[i]).SetForceSize(maxWidth, 1f);
            }
        }
    }

    //keyboard VS controller movement
    public override bool LeftStickRight()
    {
        // Direction 2 is used for right. If the current button is a PigGameButtonScrollH with a
        // neighbour, that neighbour is selected and focus stays put; otherwise focus moves to the
        // neighbour returned by NextButtonGreyedOut. With no target, a button with
        // leftRightStickToggle is selected, and false is still returned.
        ButtonBase nextButton = currentButton.getNextButton(2);
        if (currentButton is PigGameButtonScrollH && nextButton != null)
        {
            nextButton.onSelect();
            return true;
        }

        nextButton = NextButtonGreyedOut(nextButton, 2);
        if (nextButton != null)
        {
            setCurrentButtonMoveCursor(nextButton);
            return true;
        }

        if (currentButton.leftRightStickToggle)
        {
            currentButton.onSelect();
        }

        return false;
    }

    public override bool LeftStickLeft()
    {
        // Mirror of LeftStickRight, using direction 1 for left.
        ButtonBase nextButton = currentButton.getNextButton(1);
        if (currentButton is PigGameButtonScrollH && nextButton != null)
        {
            nextButton.onSelect();
            return true;
        }

        nextButton = NextButtonGreyedOut(nextButton, 1);
        if (nextButton != null)
        {
            setCurrentButtonMoveCursor(nextButton);
            return true;
        }

        if (currentButton.leftRightStickToggle)
        {
            currentButton.onSelect();
        }

        return false;
    }

    /// <summary>
    /// Polls every controller-bound player. A stick deflection past 0.5 becomes one navigation
    /// step, and a Confirm or Backup press becomes a controllerButtonDown call. Any exception
    /// thrown while polling is caught and ignored.
    /// </summary>
    void CheckMenuControllerInput()
    {

        if (acceptsInput)
        {

            try
            {
                ButtonBase.PovDirection povDirection = ButtonBase.PovDirection.center;

                // A later player overrides an earlier one, and within one player vertical beats
                // horizontal: MoveY -0.8 with MoveX 0.9 gives north.
                for (int i = 0; i < MidGame.controlTypePlayer.Length; i++)
                {
                    // A player is read only when their control type lies between CONTROLLER_0 and
                    // CONTROLLER_7, they are valid, and they have a joystick.
                    if (MidGame.controlTypePlayer[i] >= ControlType.CONTROLLER_0 &&
                        MidGame.controlTypePlayer[i] <= ControlType.CONTROLLER_7 &&
                        MidGame.staticMidGame.IsValidPlayer(i) == true &&
                        ReInput.players.GetPlayer(i).controllers.joystickCount > 0)
                    {
                        if (ReInput.players.GetPlayer(i).GetAxis("MoveY") < -0.5f)
                        {
                            povDirection = ButtonBase.PovDirection.north;
                        }
                        else if (ReInput.players.GetPlayer(i).GetAxis("MoveY") > 0.5f)
                        {
                            povDirection = ButtonBase.PovDirection.south;
                        }
                        else if (ReInput.players.GetPlayer(i).GetAxis("MoveX") > 0.5f)
                        {
                            povDirection = ButtonBase.PovDirection.east;
                        }
                        else if (ReInput.players.GetPlayer(i).GetAxis("MoveX") < -0.5f)
                        {
                            povDirection = ButtonBase.PovDirection.west;
                        }
                    }
                }

                if (povDirection != ButtonBase.PovDirection.center)
                {
                    // The first stick move while nothing is focused snaps to the first button and
                    // marks controller input.
                    if (!IsButtonFocus())
                    {
                        lastControlType = ControlType.CONTROLLER_0;
                        SnapToFirstButton();
                    }

                    if (currentButton != null)
                    {
                        // Fires only when the direction changes, so the stick must return to
                        // centre or turn before the next step.
                        if (povDirection != lastLeftStick)
                        {
                            lastControlType = ControlType.CONTROLLER_0;
                            switch (povDirection)
                            {
                                case ButtonBase.PovDirection.north:
                                    LeftStickUp();
                                    break;
                                case ButtonBase.PovDirection.south:
                                    LeftStickDown();
                                    break;
                                case ButtonBase.PovDirection.east:
                                    LeftStickRight();
                                    break;
                                case ButtonBase.PovDirection.west:
                                    LeftStickLeft();
                                    break;
                            }
                        }
                    }
                }

                // Stored on every poll, centre included, so releasing the stick re-arms movement.
                lastLeftStick = povDirection;

                for (int i = 0; i < MidGame.controlTypePlayer.Length; i++)
                {
                    if (MidGame.controlTypePlayer[i] >= ControlType.CONTROLLER_0 &&
                        MidGame.controlTypePlayer[i] <= ControlType.CONTROLLER_7 &&
                        MidGame.staticMidGame.IsValidPlayer(i) == true &&
                        ReInput.players.GetPlayer(i).controllers.joystickCount > 0)
                    {
                        if (ReInput.players.GetPlayer(i).GetButtonDown("Confirm"))
                        {
                            // The first player found pressing Confirm or Backup wins and ends the
                            // poll. The controller index is the control type's offset from
                            // CONTROLLER_0, so CONTROLLER_2 gives 2.
                            controllerButtonDown(ReInput.players.GetPlayer(i).controllers.Joysticks[0], PigGameButton.CONFIRM_INTERACT, MidGame.controlTypePlayer[i] - ControlType.CONTROLLER_0);
                            return;
                        }
                        else if (ReInput.players.GetPlayer(i).GetButtonDown("Backup"))
                        {
                            controllerButtonDown(ReInput.players.GetPlayer(i).controllers.Joysticks[0], PigGameButton.BACKUP_NAV_FUNC, MidGame.controlTypePlayer[i] - ControlType.CONTROLLER_0);
                            return;
                        }
                    }
                }
            }
            catch (System.Exception)
            {

            }
        }
    }

    public override bool povMoved(Rewired.Joystick joystick, int pov, ButtonBase.PovDirection povDirection, int controllerIndex)
    {
        // Returns false and does nothing; stick movement is read by CheckMenuControllerInput
        // instead.
        return false;
    }

    public override bool keyDown(KeyCode keycode)
    {
        // Any key pressed while nothing is focused snaps to the first button and marks keyboard
        // input, even when the menu does not accept input.
        if (!IsButtonFocus())
        {
            lastControlType = ControlType.KEYBOARD;
            SnapToFirstButton();
        }

        if (acceptsInput == true)
        {
            // Escape or Break acts only when jz exists. It switches off the first editor toggle
            // that is on, in the order below, and selects jz only when none is on, so each press
            // clears one thing.
            if (keycode == KeyCode.Escape || keycode == KeyCode.Break)
            {
                if (jz != null)
                {
                    keyDownBase(keycode);

                    if (MidGame.staticMidGame.editorToolMenu.IsInfoSelected() == true)
                    {
                        MidGame.staticMidGame.editorToolMenu.ResetInfoButtons();
                    }
                    else if (MidGame.staticMidGame.editorMenuMain.loadInputButton.isToggledOn == true)
                    {
                        MidGame.staticMidGame.editorMenuMain.loadInputButton.isToggledOn = false;
                    }
                    else if (MidGame.staticMidGame.editorMenuMain.saveInputButton.isToggledOn == true)
                    {
                        MidGame.staticMidGame.editorMenuMain.saveInputButton.isToggledOn = false;
                    }
                    else if (MidGame.staticMidGame.editorMenuMain.FileBoxInputButton.isToggledOn == true)
                    {
                        MidGame.staticMidGame.editorMenuMain.FileBoxInputButton.isToggledOn = false;
                    }
                    else if (MidGame.staticMidGame.editorToolMenu.gameclassButton[0].isToggledOn == true)
                    {
                        MidGame.staticMidGame.editorToolMenu.gameclassButton[0].isToggledOn = false;
                    }
                    else
                    {
                        jz.onSelect();
                    }
                    return true;
                }
            }
            else if (keycode == KeyCode.Return || keycode == KeyCode.Space)
            {
                // Return and Space select only while the editor is inactive; otherwise they fall
                // through to the base keyDown.
                if (PigGameBase.editorActive == false)
                {
                    keyDownBase(keycode);
                    select();

                    return true;
                }
            }
        }

        return base.keyDown(keycode);
    }

    public virtual void UpdateShutdown(FrameTime frameTime)
    {
        // Once SHUTDOWN has run past shutdownTime, goes OFF and opens any waiting sub menu,
        // clearing it so it opens only once.
        if (currentStateTime > shutdownTime)
        {
            SetState(PigGameExpandBack.STATE_OFF);
            if (waitingSubMenu != null)
            {
                setSubMenu(waitingSubMenu);
                waitingSubMenu = null;
            }
        }
    }

    public override void MenuUpdate(FrameTime frameTime)
    {
        if (!PigGameBase.editorActive)
        {
            // Controllers are polled only outside the editor, and only once the current state has
            // lasted at least SplitCamTransTime.
            if (currentStateTime >= GameUI.SplitCamTransTime)
            {
                CheckMenuControllerInput();
            }
        }
        focusButton = null;

        base.MenuUpdate(frameTime);

        // Runs only if MenuDraw ran this frame, so a menu that was not drawn neither moves the
        // cursor nor plays sounds.
        if(frameDrawnLast == CalnoLioBase.frameDrawnCount)
        {
            // While a controller is in use, the cursor follows the current button's target
            // position.
            if (lastControlType >= ControlType.CONTROLLER_0 && lastControlType <= ControlType.CONTROLLER_7)
            {
                if (currentButton != null)
                {
                    getCursor().Pos().set(currentButton.getTargetPos());
                }
            }

            // When the current button changes, a sound plays unless the editor is active or the
            // new button is greyed out. A move to a smaller y plays the up sound; anything else,
            // the first selection included, plays the down sound. previousButton is updated even
            // when no sound plays.
            if ((previousButton != currentButton && currentButton != null))
            {
                if(PigGameBase.editorActive == false && currentButton.greyedOut == false)
                {
                    if(previousButton != null && currentButton.DrawPos().y < previousButton.DrawPos().y)
                    {
                        PigGameObj.PlaySound(MidGame.MENU_MOVE_SOUND);
                    }
                    else
                    {
                        PigGameObj.PlaySound(MidGame.MENU_MOVE_DOWN_SOUND);
                    }
                }

                previousButton = currentButton;
            }
        }

        // In the editor the back area follows the buttons only during STARTUP; outside it, during
        // INIT as well.
        if(PigGameBase.editorActive == true)
        {
            if (currentState == PigGameExpandBack.STATE_STARTUP)
            {
                CenterYellowBox(centerBox);
            }
        }
        else if(currentState == PigGameExpandBack.STATE_STARTUP
            || currentState == PigGameExpandBack.STATE_INIT)
        {
            CenterYellowBox(centerBox);
        }

        switch (currentState)
        {
            // Drives the transition chain: SHUTDOWN_PRE turns into SHUTDOWN after shutdownPreTime,
            // and SHUTDOWN finishes in UpdateShutdown.
            case PigGameExpandBack.STATE_SHUTDOWN_PRE:
                if (currentStateTime > shutdownPreTime)
                {
                    SetState(PigGameExpandBack.STATE_SHUTDOWN);
                }
                break;

            case PigGameExpandBack.STATE_SHUTDOWN:
                UpdateShutdown(frameTime);
                break;

            // LOSE skips the shutdown animation: after shutdownPreTime it goes straight to OFF and
            // opens any waiting sub menu.
            case PigGameExpandBack.STATE_LOSE:
                if (currentStateTime > shutdownPreTime)
                {
                    SetState(PigGameExpandBack.STATE_OFF);
                    if (waitingSubMenu != null)
                    {
                        setSubMenu(waitingSubMenu);
                        waitingSubMenu = null;
                    }
                }
                break;
        }
    }
}
