/*
 * Implements an editor text-entry button whose edit text is filtered and typed in per input type
 * (file name, int, float, text, boolean or object link) and read back through typed getters that
 * fall back to defaults. Typed characters arrive through keyTyped, throttled by nextInputTime,
 * which Update counts down each frame. Update also rebuilds the displayed label from buttonName
 * and editText and, while toggled on, takes the parent menu's focus. Return normalizes the text
 * for the current type and fires the actioner through useButton, while onSelect and keyDown handle
 * clicks and the bound key. For object links, Update must first cache the parent as an
 * EditorToolMenu before onSelect can use it.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System;
using System.Globalization;

public class EditorButtonInput : EditorButtonBase
{
    /// <summary>
    /// Shared by every instance: the pause, in frameTime step units, that must pass before another
    /// typed character is accepted.
    /// </summary>
    static float nextInputTimeReset = 5F;
    /// <summary>
    /// Longer pause set after Return fires the actioner; it blocks further typing until Update has
    /// counted it down again.
    /// </summary>
    static float nextInputTimeActivateReset = 1000F;
    /// <summary>
    /// Counts down in Update, and keyTyped ignores every character while it is above zero.
    /// </summary>
    private float nextInputTime;

    public const int INPUT_TYPE_FILE = 0;
    public const int INPUT_TYPE_INT = 1;
    public const int INPUT_TYPE_FLOAT = 2;
    public const int INPUT_TYPE_TEXT = 3;
    /// <summary>
    /// Shares the value 3 with INPUT_TYPE_TEXT, so a check against either one matches the same
    /// buttons.
    /// </summary>
    public const int INPUT_TYPE_STRING = 3;
    public const int TEXT = INPUT_TYPE_TEXT;
    public const int INPUT_TYPE_BOOLEAN = 4;
    public const int INPUT_TYPE_OBJ_LINK = 5;
    public const int INPUT_TYPE_NOTHING = 6;

    public string editText = string.Empty;
    /// <summary>
    /// buttonName is what the label shows and buttonNameOrig is its base, kept so that
    /// AddToButtonName replaces a suffix instead of stacking it.
    /// </summary>
    private string buttonName = string.Empty;
    private string buttonNameOrig = string.Empty;

    public string fileExt = "txt";
    public int defaultInt = 0;
    public bool defaultBoolean = false;
    public float defaultFloat = 0.0f;
    public bool doExtensionOnEnter = true;

    //Used for buttn that are menu items instead of subgroup options
    public bool waitToActivate = false;
    public PigGameObj linkedParentObj;

    /// <summary>
    /// Reset by ToggleThis; onSelect fires the actioner for plain input types only when this timer
    /// reports ready, so a select arriving right after a toggle is ignored.
    /// </summary>
    DelayTimer toggleTimer = new DelayTimer(50f);
    /// <summary>
    /// Cached from parentMenu in Update for object-link buttons, and used by onSelect's object-link
    /// branch, so Update must have run before such a select.
    /// </summary>
    EditorToolMenu toolMenu = null;

    public EditorButtonInput(solnoroSpriteCollectionData newTexture, MenuBase _parentMenu, 
                                string text, FontDrawer _fontDrawer, ButtonActioner actioner, int color = 0, KeyCode newKey = KeyCode.None, int buttonNumber = -1) :
                                    base(newTexture, _parentMenu, text, _fontDrawer, actioner, color, newKey, buttonNumber)
    {
        buttonName = text;
        buttonNameOrig = text;

        // Editing happens while the button is toggled on, so toggling has to be available.
        toggleAvailable = true;
        useInputHandler = false;
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);

        // The cast is done lazily and only once, and only while the editor is active, for
        // object-link buttons.
        if(toolMenu ==null && parentMenu != null && PigGameBase.editorActive &&  inputType == INPUT_TYPE_OBJ_LINK)
        {
            toolMenu = (EditorToolMenu)parentMenu;
        }

        float time = frameTime.GetStep();
        toggleTimer.update(time);
        nextInputTime -= time;
        // Being toggled for editing or having focus is enough for the button to claim focus.
        stealsFocus = (isToggledOn | hasFocus);

        // While editing, the label is just the raw text; otherwise buttonName "Speed" with
        // editText "2.5" reads "Speed: 2.5".
        if(isToggledOn)
        {
            parentMenu.focusButton = this;
            name = editText;
        }
        else
        {
            name = buttonName + ": " + editText;
        }
        // The font drawer is refilled every frame, so a change made by any setter shows on the
        // next Update.
        fontDrawer.Clear();
        fontDrawer.Append(name);
    }

    public void AddToButtonName(string extraStr)
    {
        // Always built from the original name, so calling with "(2)" and then "(3)" gives
        // "Name(3)", not "Name(2)(3)".
        this.buttonName = this.buttonNameOrig+ extraStr;
    }

    public override void SetButtonName(string newName)
    {
        this.buttonNameOrig = newName;
        this.buttonName = this.buttonNameOrig;
    }

    public string getFullText()
    {
        // No separator is inserted: buttonName "Level" and editText "one" give "Levelone".
        return buttonName + editText;
    }

    public bool ReadyToSave()
    {
        // Needs more than three characters: "ab.c" passes, "abc" does not.
        if(editText.Length > 3)
            return true;
        return false;
    }

    public void ResetForNewLevel()
    {
        editText = string.Empty;
    }

    public string GetText()
    {
        return editText;
    }

    public string GetFileName()
    {
        return GetText();
    }

    public string GetString()
    {
        return GetText();
    }

    public bool CheckEditText()
    {
        // Catches the texts that typing can leave which parse as no number, so Return can restore
        // the default for them.
        if(editText == string.Empty || editText.Length == 0 || editText.Equals("-") || editText.Equals(string.Empty) || editText.Equals("."))
        {
            //also if its just a - or a .
            return true;
        }
        return false;
    }

    public int GetInt()
    {
        int retInt = 0;
        // Texts of ten or more characters fall back even when they would fit an int, e.g.
        // "-123456789" or "1000000000". On fallback the text is rewritten so the button shows the
        // value actually returned.
        if (editText.Length >= 10 || !int.TryParse(editText, out retInt))
        {
            retInt = defaultInt;
            editText = retInt.ToString();
        }
        return retInt;
    }

    public float GetFloat()
    {
        // Parsed with the invariant culture, so "." is always the decimal mark; the fallback is
        // written back the same way, e.g. defaultFloat 0.5 becomes "0.5".
        if (!float.TryParse(editText, NumberStyles.Float, CultureInfo.InvariantCulture, out float retFloat))
        {
            retFloat = defaultFloat;
            editText = retFloat.ToString(CultureInfo.InvariantCulture);
        }
        return retFloat;
    }

    public bool GetBoolean()
    {
        // Text other than "true" or "false" in any letter case falls back to the default.
        if (!bool.TryParse(editText, out bool retBool))
        {
            retBool = defaultBoolean;
            // bool.ToString writes "True" or "False", which bool.TryParse reads back on the next
            // call.
            editText = retBool.ToString();
        }
        return retBool;
    }

    public void SetNewText(string newStr)
    {
        editText = newStr;
    }

    public void SetNewTextType(string newStr)
    {
        // Forces text mode, so later typing accepts letters and symbols.
        inputType = INPUT_TYPE_TEXT;
        editText = newStr;
    }

    public override void ToggleThis()
    {
        base.ToggleThis();
        // Restarting the timer after the base toggle makes onSelect skip plain-input selects until
        // the timer is ready again.
        toggleTimer.reset();
    }

    public override bool onSelect()
    {
        // Buttons with waitToActivate set do nothing here but still swallow the select.
        if (waitToActivate == false)
        {

            if (inputType == INPUT_TYPE_OBJ_LINK)
            {
                // isToggledOn is read before useButton runs: turning on registers this button as
                // the tool menu's pending link, turning off clears it.
                if (isToggledOn == false)
                {
                    toolMenu.objLinkActive = true;
                    toolMenu.linkingButton = this;
                }
                else
                {
                    toolMenu.objLinkActive = false;
                    toolMenu.linkingButton = null;
                }

                useButton();
            }
            else if (inputType == INPUT_TYPE_BOOLEAN)
            {
                // The string compare flips the value: "true" sorts after "t" and becomes "false",
                // while "false", empty text or anything sorting before "t" becomes "true".
                if (editText.ToLower().CompareTo("t") >= 0)
                    editText = "false";
                else
                    editText = "true";

                useButton();
                // Boolean buttons flip on a single select and do not stay in edit mode.
                ToggleSet(false);
            }
            else if (toggleTimer.isReady())
            {
                useButton();
            }
        }
        return true; //blocks other functions like clicks
    }

    public bool useButton()
    {
        // Returns false when inactive or without an actioner, otherwise whatever the actioner
        // reports.
        if (active && buttonActioner != null)
        {
            return buttonActioner.activate();
        }
        return false;
    }

    public void CleanExtension()
    {
        int index = editText.LastIndexOf('.');
        // index > 0 keeps a name that only starts with a dot whole: ".cfg" stays, "map.cfg"
        // becomes "map".
        if (index > 0)
        {
            editText = editText.Substring(0, index);
        }
    }

    public void setEditTextFile()
    {
        // Only rewrites names whose extension hasValidExt refuses; the new extension follows the
        // save mode, production first, then verbose, then the alternate one.
        if (!EditorButtonLoad.hasValidExt(editText))
        {
            if (MidGame.productionSave == true)
            {
                // For example "map.foo" is cut to "map" and then gets a dot and the chosen
                // extension; text that is empty after cutting gets no extension.
                int index = editText.LastIndexOf('.');
                if (index > 0)
                {
                    editText = editText.Substring(0, index);
                }
                if (editText != string.Empty)
                {
                    editText = editText + "." + PigGameBase.prdFileExt;
                }
            }
            else if (MidGame.verboseSave == true)
            {
                int index = editText.LastIndexOf('.');
                if (index > 0)
                {
                    editText = editText.Substring(0, index);
                }
                if (editText != string.Empty)
                {
                    editText = editText + "." + fileExt;
                }
            }
            else
            {
                int index = editText.LastIndexOf('.');
                if (index > 0)
                {
                    editText = editText.Substring(0, index);
                }
                if (editText != string.Empty)
                {
                    editText = editText + "." + PigGameBase.altFileExt;
                }
            }
        }
    }

    public override bool keyUp(KeyCode keycode)
    {
        // Key releases are consumed while editing so they do not reach other handlers.
        if (isToggledOn)
            return true;
        return false;
    }

    public override bool keyDown(KeyCode keycode)
    {         
        if (PigGameBase.editorActive)
        {            
            // The bound key fires the actioner and ends editing, but the key is still passed on.
            if (keycode == activeKey)
            {
                useButton();
                ToggleSet(false);
                return false; //do not use key, let others have a go
            }
            
            if (isToggledOn)
            {
                // Escape and Space are passed on even while editing; Delete clears the whole text
                // and is consumed.
                if (keycode == KeyCode.Escape)
                {
                    return false;
                }
                else if (keycode == KeyCode.Space)
                {
                    return false;
                }
                else if (keycode == KeyCode.Delete)
                {
                    editText = string.Empty;
                    return true;
                }
            }
            
            // Every other key is consumed while editing and passed on otherwise.
            return isToggledOn;
        }
        
        return false;
    }

    protected bool BlockExtraDecimals()
    {
        //This block prevents the addition of extra decimal points.
        string currentText = editText;

        int cnt = 0;
        // Any dot at all makes this true, e.g. "1.5" blocks another dot while "15" allows one.
        for (int i = 0; i < currentText.Length; i++)
        {
            if (currentText[i] == '.')
            {
                cnt++;
            }
        }
        if (cnt > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Toggles a leading minus: "-5" becomes "5" and "5" becomes "-5". Empty text would fail when
    /// currentText[0] is read.
    /// </summary>
    private bool HandleNegative()
    {
        string currentText = editText;
        bool invert = false;
        
        if (currentText[0] == '-')
        {
            invert = true;            
        }

        if (invert)
        {
            editText = editText.Substring(1);
            return true;
        }

        string val = "-";
        editText = val + editText;
        return false;
    }

    public override bool keyTyped(char character)
    {
        // Characters arriving before the countdown ends are dropped and the method returns false.
        if(nextInputTime <= 0.0f)
        {
            if (isToggledOn)
            {
                if (MidGame.superverboseLog == true)
                {
                    Debug.Log("keyTyped " + character);
                }
                // Each accepted character restarts the throttle, so repeated keys are rate-limited
                // by nextInputTimeReset.
                nextInputTime = nextInputTimeReset;
                string addedChar = string.Empty;

                bool wasDel = false;
                // The per-type blocks only build addedChar; nothing is appended until the end,
                // after control characters are handled.
                if (inputType == INPUT_TYPE_BOOLEAN)
                {
                    if (character >= 'A' && character <= 'Z')
                        addedChar += character;
                    else if (character >= 'a' && character <= 'z')
                        addedChar += character;
                }
                if (inputType == INPUT_TYPE_FILE)
                {
                    if (character >= 'A' && character <= 'Z')
                        addedChar += character;
                    else if (character >= 'a' && character <= 'z')
                        addedChar += character;
                    else if (character == '_')
                        addedChar += character;
                    else if (character == '.')
                        addedChar += character;
                    else if (character == ',')
                        addedChar += character;
                    else if (character == '!')
                        addedChar += character;
                    else if (character == '?')
                        addedChar += character;
                    else if (character == '\'')
                        addedChar += character;
                    else if (character == '\"')
                        addedChar += character;
                }
                // Text mode also takes space and most punctuation; digits come from the shared
                // numeric block below.
                if (inputType == INPUT_TYPE_TEXT || inputType == INPUT_TYPE_STRING)
                {
                    if (character >= 'A' && character <= 'Z')
                        addedChar += character;
                    else if (character >= 'a' && character <= 'z')
                        addedChar += character;
                    else if (character == '@')
                        addedChar += character;
                    else if (character == '#')
                        addedChar += character;
                    else if (character == '$')
                        addedChar += character;
                    else if (character == '%')
                        addedChar += character;
                    else if (character == '^')
                        addedChar += character;
                    else if (character == '&')
                        addedChar += character;
                    else if (character == '*')
                        addedChar += character;
                    else if (character == '(')
                        addedChar += character;
                    else if (character == ')')
                        addedChar += character;
                    else if (character == '[')
                        addedChar += character;
                    else if (character == ']')
                        addedChar += character;
                    else if (character == '{')
                        addedChar += character;
                    else if (character == '}')
                        addedChar += character;
                    else if (character == '<')
                        addedChar += character;
                    else if (character == '>')
                        addedChar += character;
                    else if (character == '|')
                        addedChar += character;
                    else if (character == '\\')
                        addedChar += character;
                    else if (character == '/')
                        addedChar += character;

                    else if (character == ' ')
                        addedChar += character;
                    else if (character == '_')
                        addedChar += character;
                    else if (character == '.')
                        addedChar += character;
                    else if (character == ',')
                        addedChar += character;
                    else if (character == '!')
                        addedChar += character;
                    else if (character == '?')
                        addedChar += character;
                    else if (character == '\'')
                        addedChar += character;
                    else if (character == '\"')
                        addedChar += character;
                }

                // Every type but boolean accepts digits here, so file names and text can contain
                // them too.
                if (inputType != INPUT_TYPE_BOOLEAN)
                {
                    if (editText.Length == 0)
                    {
                        //int with neg, int...floats and negative floats.
                        if (character >= '0' && character <= '9')
                        {
                            addedChar += character;
                        }
                        else if (character == '-' || character == '.')
                        {
                            // Of the named types only float and INPUT_TYPE_NOTHING pass this test,
                            // and a dot is added only when the text has none yet.
                            if (inputType != INPUT_TYPE_INT && inputType != INPUT_TYPE_OBJ_LINK &&
                                inputType != INPUT_TYPE_FILE && inputType != INPUT_TYPE_TEXT)
                            {
                                if (character == '.' && !BlockExtraDecimals())
                                {
                                    addedChar += character;
                                }
                            }

                            // On empty text a '-' starts a negative number, and this holds for
                            // int, file and text buttons as well.
                            if (character == '-')
                            {
                                addedChar += character;
                            }
                            else if (character != '.')
                            {
                                addedChar += character;
                            }
                        }
                    }
                    else
                    {
                        if (character >= '0' && character <= '9')
                        {
                            addedChar += character;
                        }
                        else if (character == '.' || character == '-')
                        {
                            if (inputType != INPUT_TYPE_INT && inputType != INPUT_TYPE_OBJ_LINK &&
                                inputType != INPUT_TYPE_FILE && inputType != INPUT_TYPE_TEXT)
                            {
                                if (character == '.' && !BlockExtraDecimals())
                                {
                                    addedChar += character;
                                }
                            }
                            
                            if (character == '-')
                            {
                                // With text present a '-' is not appended: HandleNegative flips
                                // the leading sign in place ("12" becomes "-12", "-12" becomes
                                // "12"), and with addedChar still empty the method then returns
                                // false.
                                HandleNegative();
                            }
                            else if (character != '.')
                            {
                                addedChar += character;
                            }
                        }
                    }
                }

                // Control characters are checked after filtering: 8 is backspace and 127 is
                // delete.
                int ascValue = (int)character;

                if (ascValue == 8)
                {
                    int len = editText.Length;
                    if (len > 0)
                    {
                        // Backspace trims one character; on empty text it takes the clear path, so
                        // the key is still consumed.
                        editText = editText.Substring(0, len - 1);
                    }
                    else
                    {
                        wasDel = true;
                    }
                }
                else if (ascValue == 127)
                {

                    wasDel = true;
                }
                else if (character == 27) //Escape
                {
                }
                else if (character == 13) //Return
                {
                    // Return first normalizes the text for the type, e.g. a float left as "-" or
                    // "." becomes defaultFloat and a boolean "t" becomes "True", and then fires
                    // the action.
                    if (inputType == INPUT_TYPE_FILE)
                    {
                        if (doExtensionOnEnter)
                        {
                            setEditTextFile();
                        }
                    }
                    else if (inputType == INPUT_TYPE_BOOLEAN)
                    {
                        if (editText.ToLower().CompareTo("t") == 0)
                        {
                            editText = true.ToString();
                        }
                        else if (editText.ToLower().CompareTo("f") == 0)
                        {
                            editText = false.ToString();
                        }
                        else if (editText == string.Empty || editText.Length == 0)
                        {
                            //restore.
                            bool theBool = defaultBoolean;
                            editText = theBool.ToString();
                        }
                    }
                    else if(inputType == INPUT_TYPE_FLOAT)
                    {
                        if (CheckEditText())
                        {
                            //restore.
                            float theFloat = defaultFloat;
                            editText = theFloat.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }
                    else if(inputType == INPUT_TYPE_INT)
                    {
                        if (CheckEditText())
                        {
                            //restore.
                            int theInt = defaultInt;
                            editText = theInt.ToString();
                        }
                    }
                    // Object links re-run onSelect instead of useButton, which flips the tool
                    // menu's linking state and fires the actioner unless waitToActivate is set.
                    if(inputType == INPUT_TYPE_OBJ_LINK)
                    {
                        if (CheckEditText())
                        {
                            int theInt = defaultInt;
                            editText = theInt.ToString();
                        }
                        onSelect();
                    }
                    else
                    {
                        useButton();
                        // The long reset blocks typing right after an action fired by Return.
                        nextInputTime = nextInputTimeActivateReset;
                    }                    
                }
                // Clearing wins over any character built above; either way the key is reported as
                // consumed.
                if (wasDel == true)
                {
                    editText = string.Empty;                    
                    return true; //clr
                }
                else if(addedChar != string.Empty)
                {
                    editText = editText + addedChar;
                    return true; //return true because this overrides general key input
                }
            }
        }
        return false;
    }
}
