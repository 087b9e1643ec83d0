/*
 * Shows a small menu with a text field filled with the current level's daily value. The update
 * button hides the menu, stores the edited text through SetDaily and then fires the back button to
 * return to the parent menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public sealed class MenuDailyLevelAdd : UnityPigMenu 
{
    /// <summary>
    /// Function index that callFunction reacts to; other indexes are ignored.
    /// </summary>
    private const int UPDATE_BUTTON = 1;
    private const int QUIT_BUTTON = 6;

    private InputField dateInput;

    public MenuDailyLevelAdd()
    {
        uiName = "DailyUI";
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
        buttonManager.setSpacing(0, (float)PigMenu.buttonSpacing);
        buttonManager.DrawOffset().set(0, 0);
        setButtonManager(buttonManager);

        dateInput = uiObj.transform.Find("Canvas").Find("DateInput").GetComponent<InputField>();

        uiObj.transform.Find("Canvas").Find("Update").GetComponent<UnitySolnoroButton>().Init(new GenericButtonActioner(UPDATE_BUTTON), this);

        backButton = uiObj.transform.Find("Canvas").Find("Back").GetComponent<UnitySolnoroButton>();
        // The back button returns to whatever parentMenu is when LoadContent runs.
        backButton.Init(new GoToMenuActioner(parentMenu), this);
        backButton.SetActivateSound(77);

        uiObj.SetActive(false);
    }

    public override void SetState(int newState)
    {
        base.SetState(newState);
        switch (currentState)
        {
            case STATE_START_UP:
                break;
            case STATE_ACTIVE:

                MidGame.backAreaPink.SetTargetPos(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
                MidGame.backAreaPink.SetTargetSize(CalnoLioBase.GameWidth * 1f, CalnoLioBase.GameHeight * 1f);
                uiObj.SetActive(true);
                MouseCursor.unityCursor = cursor;
                break;
            case STATE_OFF:
                EventSystem.current.SetSelectedGameObject(null);
                uiObj.SetActive(false);
                MouseCursor.unityCursor = null;
                break;
        }
    }

    public override void resetMenu()
    {
        base.resetMenu();

        buttonList.Clear();
        buttonManager.reset();

        // Loads the current level's daily value each time the menu opens, so edits that were not
        // stored are discarded.
        dateInput.text = PigEatBallGame.CustomLevels.GetCurrentLevel().daily;

        SetState(STATE_ACTIVE);

        SnapToFirstButton();
    }

    public override void SnapToFirstButton()
    {
        EventSystem.current.SetSelectedGameObject(dateInput.gameObject);
    }

    public override void callFunction(ButtonActioner actioner)
    {
        if (((GenericButtonActioner)actioner).functionIndex == UPDATE_BUTTON)
        {
            // The menu is switched off before the value is stored, and the back button then leaves
            // to the parent menu.
            SetState(STATE_OFF);
            PigEatBallGame.CustomLevels.SetDaily(dateInput.text);
            backButton.OnActionNow();
        }
    }
}
