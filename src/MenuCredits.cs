/*
 * Builds the credits text once, when the type is first used, by joining name strings with
 * localized title strings into two lists: one joins its parts with " ___ " and the other with "_".
 * The menu drives a Unity UI object whose only wired control is a back button that returns to the
 * parent menu. State changes show or hide that object, set or clear the mouse cursor, and switch
 * between credits music and the last music.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public sealed class MenuCredits : UnityPigMenu
{
    /// <summary>
    /// Marker character put before the first name entry; trimChars holds it so it can be trimmed
    /// off.
    /// </summary>
    public static char specialChar = '^';
    char[] trimChars = new char[] { specialChar };
    /// <summary>
    /// Names, links and blanks, indexed alongside creditLinesTitles; several entries are empty, so
    /// the lines built from them consist of the localized title alone.
    /// </summary>
    private static string[] creditLinesNames = new string[] {
        specialChar +"Brightleaf Studio",
        "Robin Hale",
        "Casey Lund",
        "Jordan Pike",
        "Taylor Moss",
        "Morgan Reyes",
        "Quinn Avery",
        "http://www.brightleaf.example",
        " Northwind Audio",
        " Dana Rivers",
        " Northwind Audio",
        "http://www.northwind.example",
        "",
        "",
        "",
        "",
        "",
        "",
        "",
        "",
        "",
        "",
        "",
        ""
};
    private static string[] creditLinesTitles = new string[] {
        "",
        "CREDITS_TITLES_01_ROBIN",
        "CREDITS_TITLES_02_CASEY",
        "CREDITS_TITLES_03_JORDAN",
        "CREDITS_TITLES_04_TAYLOR",
        "CREDITS_TITLES_05_MORGAN",
        "CREDITS_TITLES_06_QUINN",
        "",
        "CREDITS_TITLES_08_BRIMEVO",
        "CREDITS_TITLES_090_BRIMEVO",
        "CREDITS_TITLES_091_BRIMEVO",
        "",
        "CREDITS_TITLES_11_ADDITIONAL",
        "CREDITS_TITLES_12_ELLIOT",
        "CREDITS_TITLES_13_SONGS",

        "",
        "",
        "",
        "CREDITS_TITLES_15_ALPHA",
        "CREDITS_TITLES_16_SONGS",

        "CREDITS_TITLES_17_LICENSE",
        "CREDITS_TITLES_18_SOUNDS",

        "CREDITS_TITLES_19_INFO",
        "CREDITS_TITLES_20_CREATED"
};
    /// <summary>
    /// Static field initializers run in textual order, so both source arrays must stay declared
    /// above this one or they would still be null here. The localized titles are read once at type
    /// initialization, so a later language change does not update these lines.
    /// </summary>
    public static string[] creditLinesFull = new string[] {
        creditLinesNames[0],
        creditLinesNames[1] + " ___ " + I2.Loc.ScriptLocalization.Get(creditLinesTitles[1]),
        creditLinesNames[2] + " ___ " + I2.Loc.ScriptLocalization.Get(creditLinesTitles[2]),
        creditLinesNames[3] + " ___ " + I2.Loc.ScriptLocalization.Get(creditLinesTitles[3]),
        creditLinesNames[4] + " ___ " + I2.Loc.ScriptLocalization.Get(creditLinesTitles[4]),
        creditLinesNames[5] + " ___ " + I2.Loc.ScriptLocalization.Get(creditLinesTitles[5]),
        creditLinesNames[6] + " ___ " + I2.Loc.ScriptLocalization.Get(creditLinesTitles[6]),
        creditLinesNames[7],
        I2.Loc.ScriptLocalization.Get(creditLinesTitles[8]) + creditLinesNames[8],
        I2.Loc.ScriptLocalization.Get(creditLinesTitles[9]) + creditLinesNames[9] + I2.Loc.ScriptLocalization.Get(creditLinesTitles[10]) + creditLinesNames[10],
        creditLinesNames[11],
        I2.Loc.ScriptLocalization.Get(creditLinesTitles[12]),
        I2.Loc.ScriptLocalization.Get(creditLinesTitles[13]) + creditLinesNames[13] + creditLinesNames[14],
        I2.Loc.ScriptLocalization.Get(creditLinesTitles[15]) + creditLinesNames[15] + creditLinesNames[16],
        creditLinesNames[17],
        I2.Loc.ScriptLocalization.Get(creditLinesTitles[18]) +  creditLinesNames[18],
        I2.Loc.ScriptLocalization.Get(creditLinesTitles[19]) +  creditLinesNames[19],
        I2.Loc.ScriptLocalization.Get(creditLinesTitles[20]) +  creditLinesNames[20],
        I2.Loc.ScriptLocalization.Get(creditLinesTitles[21]) + creditLinesNames[21],
        I2.Loc.ScriptLocalization.Get(creditLinesTitles[22]),
        I2.Loc.ScriptLocalization.Get(creditLinesTitles[23])
    };

    /// <summary>
    /// Same 21 lines as creditLinesFull, but joined with "_", including a few places where the full
    /// list has no separator at all.
    /// </summary>
    public static string[] creditLinesFullAlt = new string[] {
        creditLinesNames[0],
        creditLinesNames[1] + "_" + I2.Loc.ScriptLocalization.Get(creditLinesTitles[1]),
        creditLinesNames[2] + "_" + I2.Loc.ScriptLocalization.Get(creditLinesTitles[2]),
        creditLinesNames[3] + "_" + I2.Loc.ScriptLocalization.Get(creditLinesTitles[3]),
        creditLinesNames[4] + "_" + I2.Loc.ScriptLocalization.Get(creditLinesTitles[4]),
        creditLinesNames[5] + "_" + I2.Loc.ScriptLocalization.Get(creditLinesTitles[5]),
        creditLinesNames[6] + "_" + I2.Loc.ScriptLocalization.Get(creditLinesTitles[6]),
        creditLinesNames[7],
        I2.Loc.ScriptLocalization.Get(creditLinesTitles[8]) + creditLinesNames[8],
        I2.Loc.ScriptLocalization.Get(creditLinesTitles[9]) + creditLinesNames[9] + "_" + I2.Loc.ScriptLocalization.Get(creditLinesTitles[10]) +  creditLinesNames[10],
        creditLinesNames[11],
        I2.Loc.ScriptLocalization.Get(creditLinesTitles[12]),
        I2.Loc.ScriptLocalization.Get(creditLinesTitles[13]) + creditLinesNames[13] + "_" + creditLinesNames[14],
        I2.Loc.ScriptLocalization.Get(creditLinesTitles[15]) + creditLinesNames[15] + "_" + creditLinesNames[16],
        creditLinesNames[17],
        I2.Loc.ScriptLocalization.Get(creditLinesTitles[18]) +  creditLinesNames[18],
        I2.Loc.ScriptLocalization.Get(creditLinesTitles[19]) +  creditLinesNames[19],
        I2.Loc.ScriptLocalization.Get(creditLinesTitles[20]) +  creditLinesNames[20],
        I2.Loc.ScriptLocalization.Get(creditLinesTitles[21]) + "_" + creditLinesNames[21],
        I2.Loc.ScriptLocalization.Get(creditLinesTitles[22]),
        I2.Loc.ScriptLocalization.Get(creditLinesTitles[23])
    };

    const int NOTE_SMALL = 0;
    const int NOTE_BIG = 1;

    public MenuCredits()
    {
        uiName = "CreditsUI";
        backSpriteAlpha = 0.8f;
        doesTransition = false;
    }

    public override void LoadContent()
    {
        base.LoadContent();

        // The button row sits 600 right of screen center, though Back is found in the UI object
        // rather than placed by the manager.
        buttonManager = new ButtonPositionManager(this);
        buttonManager.setSpacing(0.0f, PigMenu.buttonSpacing);
        buttonManager.DrawOffset().set(((CalnoLioBase.GameWidth / 2) + 600), CalnoLioBase.GameHeight / 2);

        setButtonManager(buttonManager);

        // Back is looked up by the path Canvas/Back under the UI object, and pressing it returns
        // to parentMenu.
        backButton = uiObj.transform.Find("Canvas").Find("Back").GetComponent<UnitySolnoroButton>();
        backButton.Init(new GoToMenuActioner(parentMenu), this);

        backButton.SetActivateSound(77);


        // The UI stays hidden until SetState reaches STATE_ACTIVE.
        uiObj.SetActive(false);
    }

    public override void SetState(int newState)
    {
        base.SetState(newState);
        switch (currentState)
        {
            case STATE_ACTIVE:
                uiObj.SetActive(true);
                MouseCursor.unityCursor = cursor;
                break;
            // Leaving clears the UI selection and the cursor, so nothing from the credits stays
            // focused after the object is hidden.
            case STATE_OFF:
                MusicManager.StartLastMusic();
                EventSystem.current.SetSelectedGameObject(null);
                uiObj.SetActive(false);
                MouseCursor.unityCursor = null;
                break;
        }
    }

    /// <summary>
    /// Each reset makes the menu active, focuses Back and starts the credits music; STATE_OFF later
    /// restores the previous music.
    /// </summary>
    public override void resetMenu()
    {
        base.resetMenu();
        buttonManager.setWidth(BaseObj.GetCastGame<MidGame>().getWidth());
        SetState(STATE_ACTIVE);

        SnapToFirstButton();
        MusicManager.StartMenuMusicCredits();
    }

    /// <summary>
    /// Focus always goes to the back button's object through the Unity event system, rather than
    /// through the button manager.
    /// </summary>
    public override void SnapToFirstButton()
    {
        EventSystem.current.SetSelectedGameObject(backButton.gameObject);
    }


}
