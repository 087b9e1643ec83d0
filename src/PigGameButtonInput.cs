/*
 * An editable field button: while toggled on, it captures typed characters into editText, filtered
 * by inputType. On Enter it normalises the text and fires its actioner. Update rebuilds the label
 * every frame, showing only editText while editing and "name: value" otherwise. Values are read
 * back through GetInt, GetFloat, GetBoolean or the string getters; the numeric getters fall back
 * to defaults on bad text. A countdown throttles keystrokes and blocks typing for a long while
 * after Enter fires the actioner. Object-link fields also change state on the parent menu, which
 * must then be an EditorToolMenu.
 */
using UnityEngine;
using System;
using System.Globalization;

public sealed class PigGameButtonInput : PigGameButton
{
    /// <summary>
    /// Input kinds. TEXT and STRING share the value 3, so they are the same kind.
    /// </summary>
    public const int INPUT_TYPE_FILE = 0;
    public const int INPUT_TYPE_INT = 1;
    public const int INPUT_TYPE_FLOAT = 2;
    public const int INPUT_TYPE_TEXT = 3;
    public const int INPUT_TYPE_STRING = 3;
    public const int INPUT_TYPE_BOOLEAN = 4;
    public const int INPUT_TYPE_OBJ_LINK = 5;
    public const int INPUT_TYPE_NOTHING = 6;

    /// <summary>
    /// Countdowns in frame-step units: the first is set after each keystroke, the second after
    /// Enter fires the button.
    /// </summary>
    private static float nextInputTimeReset = 5f;
    private static float nextInputTimeActivateReset = 1000f;

    public string editText = string.Empty;
    private string buttonName = string.Empty;
    /// <summary>
    /// Keeps the constructor text so AddToButtonName replaces suffixes rather than stacking them.
    /// </summary>
    private string buttonNameOrig = string.Empty;
    public int inputType = INPUT_TYPE_NOTHING;
    public int defaultInt = 0;
    public bool defaultBoolean = false;
    public float defaultFloat = 0.0f;

    public string fileExt = "txt";

    /// <summary>
    /// Gates plain activation in onSelect and is reset whenever the toggle changes.
    /// </summary>
    private DelayTimer toggleTimer = new DelayTimer(50);
    /// <summary>
    /// Counts down by the frame step. keyTyped ignores every character while it is above 0.
    /// </summary>
    private float nextInputTime;

    /// <summary>
    /// While true, onSelect does nothing but report the select as handled.
    /// </summary>
    public bool waitToActivate;

    /// <summary>
    /// Set in Update for object-link fields while the editor is active. onSelect relies on it
    /// already being set when it closes an active link.
    /// </summary>
    private EditorToolMenu toolMenu;
    public PigGameObj linkedParentObj;

    public PigGameButtonInput(
        solnoroSpriteCollectionData newTexture,
        MenuBase _parentMenu,
        string text,
        FontDrawer _fontDrawer,
        ButtonActioner actioner,
        int color,
        KeyCode newKey, int buttonNumber)
        : base(newTexture, _parentMenu, text, _fontDrawer, actioner, color)
    {
        // Makes the button toggleable. Both name fields start as the constructor text.
        toggleAvailable = true;
        buttonName = text;
        buttonNameOrig = text;
        useInputHandler = false;
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);

        // The cast is done once and then reused; it requires the parent of an object-link field to
        // be an EditorToolMenu.
        if (toolMenu == null && parentMenu != null && PigGameBase.editorActive && inputType == INPUT_TYPE_OBJ_LINK)
        {
            toolMenu = (EditorToolMenu)parentMenu;
        }

        float itStep = frameTime.GetStep();

        toggleTimer.update(itStep);

        nextInputTime -= itStep;

        // While editing, this button claims menu focus every frame and shows only the raw text.
        // Otherwise the label reads, for example, "Speed: 4.5".
        if (isToggledOn)
        {
            parentMenu.focusButton = this;
            name = editText;
        }
        else
        {
            name = buttonName + ": " + editText;
        }

        // The font drawer is refilled every frame, so name is the only source of the shown text.
        fontDrawer.Clear();
        fontDrawer.Append(name);
    }

    public void AddToButtonName(string extraStr)
    {
        // Example: original "Level" with "2" gives "Level2"; a later call with "3" gives "Level3",
        // not "Level23".
        buttonName = buttonNameOrig + extraStr;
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

    /// <summary>
    /// True when the text is empty or is just "-" or ".". These partial inputs cannot be parsed as
    /// numbers, so Enter swaps in the default for them.
    /// </summary>
    public bool CheckEditText()
    {
        if (editText == string.Empty ||
            editText.Length == 0 ||
            editText.Equals("-") ||
            editText.Equals(string.Empty) ||
            editText.Equals("."))
        {
            return true;
        }
        return false;
    }

    public int GetInt()
    {
        int number;
        // Ten or more characters are rejected before parsing, which keeps accepted values within
        // int range. On failure the default is returned and also written back into editText.
        if (editText.Length >= 10 ||
            !int.TryParse(editText, out number))
        {
            number = defaultInt;
            editText = number.ToString();
        }
        return number;
    }

    public float GetFloat()
    {
        float number;
        // Invariant culture makes "." the decimal separator on any system locale. Exponents such
        // as "1e3" are accepted; thousands separators are not. On failure the default replaces the
        // text.
        if (!float.TryParse(editText,
            NumberStyles.AllowLeadingSign |
            NumberStyles.AllowDecimalPoint |
            NumberStyles.AllowExponent,
            CultureInfo.InvariantCulture,
            out number))
        {
            number = defaultFloat;
            editText = number.ToString(CultureInfo.InvariantCulture);
        }
        return number;
    }

    public bool GetBoolean()
    {
        // bool.Parse throws FormatException on anything but a true/false spelling. Enter normally
        // rewrites "t", "f" or empty text into "True" or "False" first.
        return bool.Parse(editText);
    }

    public void SetNewText(string newStr)
    {
        editText = newStr;
    }

    public void SetNewTextType(string newStr)
    {
        // Also switches the field to plain text input.
        inputType = INPUT_TYPE_STRING;
        editText = newStr;
    }

    public override void ToggleThis()
    {
        base.ToggleThis();
        // Restarts toggleTimer, so onSelect waits for it to become ready again before firing plain
        // fields.
        toggleTimer.reset();
    }

    public override bool onSelect()
    {
        // Object-link fields fire on every select, first clearing the menu's link state if the
        // field was toggled on. Boolean fields flip their value. Other types fire only once
        // toggleTimer is ready. The method always returns true, so the select counts as handled
        // even when nothing fires.
        if (!waitToActivate)
        {
            if (inputType == INPUT_TYPE_OBJ_LINK)
            {
                if (!isToggledOn)
                {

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
                // Text sorting at or after "t" (such as "true") becomes "false"; text before it
                // (such as "false" or empty) becomes "true". The field is then closed.
                if (editText.ToLower().CompareTo("t") >= 0)
                {
                    editText = "false";
                }
                else
                {
                    editText = "true";
                }
                useButton();
                ToggleSet(false);
            }
            else if (toggleTimer.isReady())
            {
                useButton();
            }
        }

        return true;
    }

    public bool useButton()
    {
        // Fires only for an active button with an actioner. Returns the actioner's result, or
        // false.
        if (active && buttonActioner != null)
        {
            return buttonActioner.activate();
        }

        return false;
    }

    /// <summary>
    /// If hasValidExt rejects editText, the last extension is stripped and one is appended
    /// according to the save mode: production, verbose (this button's fileExt) or the alternate. A
    /// dot at index 0 is never stripped, so ".abc" in verbose mode with "txt" becomes ".abc.txt".
    /// Empty text stays empty.
    /// </summary>
    public void setEditTextFile()
    {
        if (!EditorButtonLoad.hasValidExt(editText))
        {
            if (MidGame.productionSave)
            {
                int lastIndex = editText.LastIndexOf('.');
                if (lastIndex > 0)
                {
                    editText = editText.Substring(0, lastIndex);
                }
                if (!(editText == string.Empty))
                {
                    editText = editText + "." + PigGameBase.prdFileExt;
                }
            }
            else if (MidGame.verboseSave)
            {
                int lastIndex = editText.LastIndexOf('.');
                if (lastIndex > 0)
                {
                    editText = editText.Substring(0, lastIndex);
                }
                if (!(editText == string.Empty))
                {
                    editText = editText + "." + fileExt;
                }
            }
            else
            {
                int lastIndex = editText.LastIndexOf('.');
                if (lastIndex > 0)
                {
                    editText = editText.Substring(0, lastIndex);
                }
                if (!(editText == string.Empty))
                {
                    editText = editText + "." + PigGameBase.altFileExt;
                }
            }
        }
    }

    public override bool keyUp(KeyCode keycode)
    {
        // Reports key releases as handled only while editing.
        if (isToggledOn)
        {
            return true;
        }

        return false;
    }

    public override bool keyDown(KeyCode keycode)
    {
        if (isToggledOn)
        {
            // Delete clears the whole field. Every other key press is also reported as handled
            // while editing.
            if (keycode == KeyCode.Delete)
            {
                editText = string.Empty;
                return true;
            }

            return true;
        }
        return false;
    }

    /// <summary>
    /// True when editText already holds a dot, so a second decimal point is refused.
    /// </summary>
    protected bool BlockExtraDecimals()
    {
        string localString = editText;
        int count = 0;
        for (int i = 0; i < localString.Length; i++)
        {
            if (localString[i] == '.')
            {
                count++;
            }
        }

        if (count > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Toggles a leading minus: "12" becomes "-12", and "-12" becomes "12" with a return of true.
    /// It reads the first character, so the text must not be empty; keyTyped calls it only on
    /// non-empty text.
    /// </summary>
    private bool HandleNegative()
    {
        string localString = editText;
        bool state = false;

        if (localString[0] == '-')
        {
            state = true;
        }

        if (state)
        {
            editText = editText.Substring(1);
            return true;
        }
        else
        {
            string plusOrMinus = "-";
            editText = plusOrMinus + editText;
        }
        return false;
    }

    public override bool keyTyped(char character)
    {
        // While the countdown runs, every typed character is dropped, including Enter and
        // backspace.
        if (nextInputTime > 0)
        {
            return false;
        }

        if (isToggledOn)
        {
            if (MidGame.superverboseLog)
            {
                Debug.Log("keyTyped " + character);
            }

            // Every keystroke restarts the throttle, even one that adds nothing.
            nextInputTime = nextInputTimeReset;
            string addstr = string.Empty;
            bool removeChar = false;

            // Boolean fields accept letters only.
            if (inputType == INPUT_TYPE_BOOLEAN)
            {
                if ((character >= 'A' && character <= 'Z') ||
                    (character >= 'a' && character <= 'z'))
                {
                    addstr += character;
                }
            }

            // File names accept letters and some punctuation. Digits and '-' come from the numeric
            // block below.
            if (inputType == INPUT_TYPE_FILE)
            {
                if ((character >= 'A' && character <= 'Z') ||
                    (character >= 'a' && character <= 'z') ||
                    character == '_' ||
                    character == '.' ||
                    character == ',' ||
                    character == '!' ||
                    character == '?' ||
                    character == '\'' ||
                    character == '\"')
                {
                    addstr += character;
                }
            }

            if (inputType == INPUT_TYPE_TEXT)
            {
                if ((character >= 'A' && character <= 'Z') ||
                    (character >= 'a' && character <= 'z') ||
                    character == '@' ||
                    character == '#' ||
                    character == '$' ||
                    character == '%' ||
                    character == '^' ||
                    character == '&' ||
                    character == '*' ||
                    character == '(' ||
                    character == ')' ||
                    character == '[' ||
                    character == ']' ||
                    character == '{' ||
                    character == '}' ||
                    character == '<' ||
                    character == '>' ||
                    character == '|' ||
                    character == '\\' ||
                    character == '/' ||
                    character == ' ' ||
                    character == '_' ||
                    character == '.' ||
                    character == ',' ||
                    character == '!' ||
                    character == '?' ||
                    character == '\'' ||
                    character == '\"')
                {
                    addstr += character;
                }
            }

            // Every non-boolean type accepts digits. '.' is accepted only by types outside INT,
            // OBJ_LINK, FILE and TEXT, and only when no dot exists yet. On empty text '-' is
            // appended.
            if (inputType != INPUT_TYPE_BOOLEAN)
            {
                if (editText.Length == 0)
                {
                    if ((character >= '0' && character <= '9') ||
                        character == '-' ||
                        character == '.')
                    {
                        if (inputType != INPUT_TYPE_INT && inputType != INPUT_TYPE_OBJ_LINK &&
                            inputType != INPUT_TYPE_FILE && inputType != INPUT_TYPE_TEXT)
                        {
                            if (character == '.')
                            {
                                if (!BlockExtraDecimals())
                                {
                                    addstr += character;
                                }
                            }
                        }

                        if (character == '-')
                        {
                            addstr += character;
                        }
                        else if (character != '.')
                        {
                            addstr += character;
                        }
                    }
                }
                else
                {
                    if ((character >= '0' && character <= '9') ||
                        character == '.' ||
                        character == '-')
                    {
                        if (inputType != INPUT_TYPE_INT && inputType != INPUT_TYPE_OBJ_LINK &&
                            inputType != INPUT_TYPE_FILE && inputType != INPUT_TYPE_TEXT)
                        {
                            if (character == '.')
                            {
                                if (!BlockExtraDecimals())
                                {
                                    addstr += character;
                                }
                            }
                        }

                        // On non-empty text, '-' toggles a leading sign instead of appending, for
                        // every non-boolean type. Example: typing 5 then - in an int field gives
                        // "-5".
                        if (character == '-')
                        {
                            HandleNegative();
                        }
                        else if (character != '.')
                        {
                            addstr += character;
                        }
                    }
                }
            }
            // Backspace (code 8) drops the last character; on empty text it sets removeChar. Code
            // 127 always clears the whole field.
            if (character == (char)8)
            {
                int localIndex = editText.Length;
                if (localIndex > 0)
                {
                    editText = editText.Substring(0, (localIndex - 1));
                }
                else
                {
                    removeChar = true;
                }
            }
            else if (character == (char)127)
            {
                removeChar = true;
            }
            else if (character == '\x1B')
            {
                // escape

            }
            else if (character == '\r')
            {
                // Enter first normalises the text for its type.
                if (inputType == INPUT_TYPE_FILE)
                {
                    setEditTextFile();
                }

                if (inputType == INPUT_TYPE_BOOLEAN)
                {

                    // A lone "t" or "f" in any case becomes "True" or "False", and empty text
                    // becomes the default. Any other text is left as typed.
                    if (editText.ToLower().CompareTo("t") == 0)
                    {
                        bool retVal = true;
                        editText = retVal.ToString();
                    }
                    else if (editText.ToLower().CompareTo("f") == 0)
                    {
                        bool retVal = false;
                        editText = retVal.ToString();
                    }
                    else if (editText == string.Empty ||
                              editText.Length == 0)
                    {
                        bool retVal = defaultBoolean;
                        editText = retVal.ToString();
                    }
                }

                if (inputType == INPUT_TYPE_FLOAT)
                {
                    // Empty, "-" or "." falls back to the default; other text is kept as typed
                    // until a getter parses it.
                    if (CheckEditText())
                    {
                        float retVal = defaultFloat;
                        editText = retVal.ToString(CultureInfo.InvariantCulture);
                    }
                }
                else if (inputType == INPUT_TYPE_INT)
                {
                    if (CheckEditText())
                    {
                        int retval = defaultInt;
                        editText = retval.ToString();
                    }
                }

                // Object-link fields fire through onSelect. All other types call useButton and set
                // the long throttle, which blocks typing until it counts down.
                if (inputType == INPUT_TYPE_OBJ_LINK)
                {
                    if (CheckEditText())
                    {
                        int retval = defaultInt;
                        editText = retval.ToString();
                    }
                    onSelect();
                }
                else
                {
                    useButton();
                    nextInputTime = nextInputTimeActivateReset;
                }
            }

            // Returns true only when the field was cleared or characters were appended. Backspace
            // on non-empty text, sign toggles and Enter change or use the text yet return false.
            if (removeChar)
            {
                editText = (string.Empty);
                return true;
            }
            else if (addstr != string.Empty)
            {
                editText += addstr;
                return true;
            }
        }
        return false;
    }
}
