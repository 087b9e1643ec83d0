/*
 * Runs a reusable modal prompt built on the "PopupUI" prefab. It shows either a message with one
 * button or a yes/no question. The caller first calls one of the SetPopupMessage overloads, which
 * store the callbacks and choose which buttons are visible and which gets focus. The caller then
 * calls resetMenu, which activates the UI and selects that button. Each button press closes the
 * popup first, going back to the parent menu or clearing the current menu, and only then runs the
 * stored callback, so the callback is free to open another menu. The running game is drawn behind
 * the popup but not updated.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public sealed class MenuPopup : UnityPigMenu
{
    const int YES_BUTTON = 1;
    const int NO_BUTTON = 2;
    const int QUIT_BUTTON = 6;

    private TextGroup errorText;
    private UnitySolnoroButton yesButton;
    private UnitySolnoroButton noButton;
    /// <summary>
    /// Only the SetPopupMessage overloads set this field, and SnapToFirstButton reads it. One
    /// overload must therefore be called before resetMenu.
    /// </summary>
    private UnitySolnoroButton firstButton;

    /// <summary>
    /// Each overload overwrites only its own callbacks. The single-button form sets backAction; the
    /// yes/no form sets yesAction and noAction.
    /// </summary>
    System.Action backAction;
    System.Action yesAction;
    System.Action noAction;

    public MenuPopup()
    {
        uiName = "PopupUI";

        drawRunningGame = true;
        updateGame = false;
        doesTransition = false;

        centerBox = PigGameExpandBack.BOX_TYPE.NONE;
        centerBoxAutoPos = false;

        drawBackgroundSprite = false;
    }

    public override void LoadContent()
    {
        base.LoadContent();

        buttonManager = new ButtonPositionManager(this);
        buttonManager.setSpacing(0, PigMenu.buttonSpacing);
        buttonManager.DrawOffset().set(0, 0);
        setButtonManager(buttonManager);

        // This lookup needs a "Canvas" child holding "ScreenText", "Yes", "No" and "Back" objects.
        // If one is missing, Find returns null.
        errorText = uiObj.transform.Find("Canvas").Find("ScreenText").GetComponent<TextGroup>();

        yesButton = uiObj.transform.Find("Canvas").Find("Yes").GetComponent<UnitySolnoroButton>();
        yesButton.Init(new GenericButtonActioner(YES_BUTTON), this);

        noButton = uiObj.transform.Find("Canvas").Find("No").GetComponent<UnitySolnoroButton>();
        noButton.Init(new GenericButtonActioner(NO_BUTTON), this);

        backButton = uiObj.transform.Find("Canvas").Find("Back").GetComponent<UnitySolnoroButton>();
        backButton.Init(new GenericButtonActioner(QUIT_BUTTON), this);

        // The prefab stays hidden until SetState switches to STATE_ACTIVE.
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
                uiObj.SetActive(true);
                MouseCursor.unityCursor = cursor;
                // This flag is set while the popup is active and cleared again in STATE_OFF.
                CalnoLioBase.updateMenuDuringLoad = true;
                break;

            case PigMenu.STATE_OFF:
                // The EventSystem selection is cleared so that a button being hidden is not left
                // selected.
                EventSystem.current.SetSelectedGameObject(null);
                uiObj.SetActive(false);
                MouseCursor.unityCursor = null;
                CalnoLioBase.updateMenuDuringLoad = false;
                break;
        }
    }

    public override void resetMenu()
    {
        base.resetMenu();

        // The button list is emptied because navigation here goes through the EventSystem
        // selection, not PigMenu buttons.
        buttonList.Clear();
        buttonManager.reset();

        // The popup takes the type of the first background area whose target alpha is exactly 1,
        // checked in the order yellow, pink, red. If none matches, it uses NONE.
        if (MidGame.backAreaYellow.GetTargetAlpha() == 1) centerBox = PigGameExpandBack.BOX_TYPE.YELLOW;
        else if (MidGame.backAreaPink.GetTargetAlpha() == 1) centerBox = PigGameExpandBack.BOX_TYPE.PINK;
        else if (MidGame.backAreaRed.GetTargetAlpha() == 1) centerBox = PigGameExpandBack.BOX_TYPE.RED;
        else centerBox = PigGameExpandBack.BOX_TYPE.NONE;

        SetState(PigMenu.STATE_ACTIVE);

        SnapToFirstButton();
    }

    public void SetPopupMessage(string message, string buttonName, System.Action buttonAction, params object[] args)
    {
        backAction = buttonAction;

        errorText.SetText(message, args);

        backButton.setName(buttonName);
        backButton.gameObject.SetActive(true);
        yesButton.gameObject.SetActive(false);
        noButton.gameObject.SetActive(false);

        // With a single button, the Back button shows the caller's label and gets focus.
        firstButton = backButton;
    }

    public void SetPopupMessage(string message, string yesName, System.Action yesAction, string noName, System.Action noAction, params object[] args)
    {
        this.yesAction = yesAction;
        this.noAction = noAction; 

        errorText.SetText(message, args);

        yesButton.setName(yesName);
        noButton.setName(noName);
        backButton.gameObject.SetActive(false);
        yesButton.gameObject.SetActive(true);
        noButton.gameObject.SetActive(true);

        // In the yes/no form, focus starts on the No button.
        firstButton = noButton;
    }

    public void ClosePopup()
    {
        SetState(PigMenu.STATE_OFF);

        // If there is no parent menu, the game is left with no current menu.
        if (parentMenu != null) parentMenu.returnFromSubMenu();
        else MidGame.staticMidGame.setCurrentMenu(null);
    }

    public override void SnapToFirstButton()
    {
        EventSystem.current.SetSelectedGameObject(firstButton.gameObject);
    }

    public override void callFunction(ButtonActioner actioner)
    {
        switch (((GenericButtonActioner)actioner).functionIndex)
        {
            // In each case ClosePopup runs before the callback, so any menu the callback sets is
            // not overwritten by the close.
            case YES_BUTTON:
                ClosePopup();

                if (yesAction != null) yesAction();
                break;

            case NO_BUTTON:
                ClosePopup();

                if (noAction != null) noAction();
                break;

            case QUIT_BUTTON:
                ClosePopup();

                if (backAction != null) backAction();
                break;
        }

    }
}
