/*
 * Turns the input button into a file chooser: each editing keystroke re-lists the files in
 * fullPath whose names start with the typed text, keeping up to 200 names in fileMatchNames. Up,
 * Down or the scroll wheel then step the parsing index through that list. Return resolves the
 * text, either entering a directory or giving the name an accepted extension and firing the
 * actioner when the file exists. The FileBox methods mirror the matches as a chain of child
 * buttons in loadButtons, with slot 0 being this button; FileBoxInitialize must set that chain up
 * before the other FileBox methods run. keyDown and keyTyped hand their key to keyProcessor
 * through the keyCode and KeyCharacter fields and reset those after the call.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System;
using System.IO;

public class EditorButtonLoad : EditorButtonInput
{
    /// <summary>
    /// Slot 0 holds this button, so at most 21 matches are shown as child buttons.
    /// </summary>
    public static int LOAD_MAX = 22;
    /// <summary>
    /// Static, so shared by every load button; result slot n gets actioner function n plus this
    /// value.
    /// </summary>
    public static int ACTIONER_FUNCTION_INDEX = -1;

    private string fullPath = string.Empty;
    private string possibleFileName = string.Empty;
    private bool startRestricted = true;
    private bool drawPartialOnly = true;
    private bool testFileExits;
    private int dirIndex;
    private int fileIndex;
    private KeyCode keyCode;
    /// <summary>
    /// Fixed capacity: matches beyond 200 are not kept; entries are null until the first scan, then
    /// string.Empty where unused.
    /// </summary>
    private string[] fileMatchNames = new string[200];
    /// <summary>
    /// -1 means no match is selected; otherwise this is the index in fileMatchNames being shown.
    /// parsingMax is the last filled index, or -1 before a scan.
    /// </summary>
    protected int parsing = -1;
    protected int parsingMax = -1;
    private char KeyCharacter = ' ';
    public EditorButtonBase[] loadButtons = new EditorButtonBase[LOAD_MAX];
    public bool retVal;
    /// <summary>
    /// Text as of the last rescan or from just before browsing started; LeftArrow restores it.
    /// </summary>
    string lastEditText = string.Empty;

    /// <summary>
    /// Extended variant.
    /// </summary>
    /// <param name="newTexture"></param>
    /// <param name="_parentMenu"></param>
    /// <param name="text">Original path name</param>
    /// <param name="_fontDrawer"></param>
    /// <param name="actioner"></param>
    /// <param name="color"></param>
    /// <param name="newKey"></param>
    /// <param name="buttonNumber"></param>
    /// <param name="newFilePath">new path to save files</param>
    /// <param name="newFileExt">new file extension</param>
    /// <param name="newFileName">new file name</param>
    public EditorButtonLoad(solnoroSpriteCollectionData newTexture, MenuBase _parentMenu, 
                                string text, FontDrawer _fontDrawer, ButtonActioner actioner, int color, KeyCode newKey, int buttonNumber, string newFilePath, string newFileExt, string newFileName) :
                                    base(newTexture, _parentMenu, text, _fontDrawer, actioner, color, newKey, buttonNumber)
    {
        drawScrollLines = false;
        editText = string.Empty;

        if (newFilePath != string.Empty)
        {
            fullPath = newFilePath;
        }
        if (newFileExt != string.Empty)
        {
            fileExt = newFileExt;
        }
        if (newFileName != string.Empty)
        {
            // A given name gets the given or default extension, e.g. "level1" with "lvl" gives
            // "level1.lvl".
            editText = editText + newFileName + "." + fileExt;
        }
        else
        {
            editText = string.Empty;
        }        
    }

    public int getParsing()
    {
        return (parsing);
    }

    public string getFileExt()
    {
        // Same choice as setEditTextFile: production, then verbose, then the alternate extension.
        if (MidGame.productionSave == true)
        {
            return PigGameBase.prdFileExt;
        }
        else if (MidGame.verboseSave == true)
        {
            return fileExt;
        }
        return PigGameBase.altFileExt;
    }

    public void setFileExt(string value)
    {
        if(fileExt != value)
        {
            fileExt = value;
        }
    }

    public string getFullPath()
    {
        return fullPath;
    }

    public void setFullPath(string stringToSet)
    {
        fullPath = stringToSet;
    }

    public string getFullFilePath()
    {
        // Plain concatenation, so fullPath needs a trailing separator; the directory branch of
        // keyProcessor adds one.
        return (getFullPath() + editText);
    }

    public string getFileName()
    {
        return editText;
    }

    public void setFileName(string value)
    {
        lastEditText = editText;
        editText = value;        
    }

    public static string getExtension(string stringToExtract)
    {
        // Returns the text after the last dot: "a.b.lvl" gives "lvl", and a name with no dot gives
        // empty.
        int indexStart = stringToExtract.LastIndexOf('.');
        string result = string.Empty;

        if (indexStart != -1)
        {
            result = stringToExtract.Substring(indexStart + 1);
        }
        return result;
    }

    public static string getFileNameWithoutExtension(string stringToExtract)
    {
        int indexStart = stringToExtract.LastIndexOf('.');

        //if found, trim string from start to the beginning of the extension and send back.
        //if not return string
        if (indexStart != -1)
        {
            // A dot at index 0 counts as part of the name, so ".lvl" comes back whole.
            if (indexStart > 0)
            {
                return stringToExtract.Substring(0, indexStart);
            }
        }

        return stringToExtract;
    }

    public static bool hasValidExt(string testExt)
    {
        string tempExt = getExtension(testExt);
        // Outside production mode the production extension is refused first, so names with it get
        // rewritten; all comparisons are case-sensitive.
        if(!MidGame.productionSave)
        {
            if (tempExt.Equals(PigGameBase.prdFileExt))
            {
                return false;
            }
        }

        if (tempExt.Equals(PigGameBase.levelFileExt) || tempExt.Equals(PigGameBase.altFileExt) || tempExt.Equals(PigGameBase.prdFileExt))
        {
            return true;
        }
        return false;
    }

    public void FileBoxInitialize(int PARENT_ACTIONER_INDEX)
    {
        ACTIONER_FUNCTION_INDEX = PARENT_ACTIONER_INDEX;

        // Slot 0 is this button and slot 1 starts as an empty entry, so the parent and child links
        // always have a target.
        loadButtons[0] = this;
        loadButtons[0].toggleAvailable = true;
        loadButtons[0].isNewButton = true;
        loadButtons[0].clickExpanderParentExpands = true;

        loadButtons[1] = new EditorButtonBase(PigGameBase.mainSpriteImage, getParentMenu(), string.Empty, new FontDrawer(MidGame.spriteFontEditor), new GenericButtonActioner(1 + ACTIONER_FUNCTION_INDEX, 0), 0, KeyCode.None, -1);
        loadButtons[1].toggleAvailable = true;
        loadButtons[1].isNewButton = true;

        loadButtons[0].childInLine = loadButtons[1];
        loadButtons[1].parentInLine = loadButtons[0];
    }

    public EditorButtonBase[] FileBoxPopulate()
    {
        MenuBase parentMenu = getParentMenu();

        // Every result button is taken out of the menu first and re-added below, so only the
        // current matches stay listed.
        for (int i = 1; i < loadButtons.Length; i++)
        {
            if (loadButtons[i] != null)
            {
                parentMenu.removeButton(loadButtons[i]);
            }
        }
        int cntr = 1;
        if (getParsing() != -1)
        {
            // Shows matches starting at the selected one, stopping at the first empty or null name
            // or when the 21 slots are full; e.g. parsing 2 with 5 names puts names 2 to 4 in
            // slots 1 to 3.
            for (int i = 0; (i + getParsing()) < fileMatchNames.Length && (i + 1) < loadButtons.Length && fileMatchNames[i + getParsing()] != null && fileMatchNames[i + getParsing()] != string.Empty; i++)
            {
                EditorButtonBase button = loadButtons[i + 1];
                // Existing buttons are reused and only renamed; a missing slot gets a new button
                // wired to that slot's action.
                if (button == null)
                {
                    button = InternalFileBoxPopulate(parentMenu, fileMatchNames[i + getParsing()], i + 1);
                }
                else
                {
                    parentMenu.addButtonToStart(button);
                }

                button.active = true;
                button.setName(fileMatchNames[i + getParsing()]);
                loadButtons[i + 1] = button;
                cntr++;
            }
        }
        else
        {
            for (int i = 0; i < fileMatchNames.Length && (i + 1) < loadButtons.Length && fileMatchNames[i] != null && fileMatchNames[i] != string.Empty; i++)
            {
                EditorButtonBase button = loadButtons[i + 1];
                if (button == null)
                {
                    button = InternalFileBoxPopulate(parentMenu, fileMatchNames[i], i + 1);
                }
                else
                {
                    parentMenu.addButtonToStart(button);
                }

                button.active = true;
                button.setName(fileMatchNames[i]);
                loadButtons[i + 1] = button;
                cntr++;
            }
        }
        //clear dud buttons
        for (int i = cntr; i < loadButtons.Length; i++)
        {
            // Slots past the last filled one are dropped; they were already removed from the menu
            // above.
            loadButtons[i] = null;
        }

        // With no matches slot 1 becomes an empty entry again, not added to the menu here, so slot
        // 0 keeps a child.
        if (loadButtons[1] == null)
        {
            loadButtons[1] = new EditorButtonBase(PigGameBase.mainSpriteImage, getParentMenu(), string.Empty, new FontDrawer(MidGame.spriteFontEditor), new GenericButtonActioner(1 + ACTIONER_FUNCTION_INDEX, 0), 0, KeyCode.None, -1);
            loadButtons[1].toggleAvailable = true;
            loadButtons[1].isNewButton = true;
        }

        loadButtons[0].childInLine = loadButtons[1];
        loadButtons[1].parentInLine = loadButtons[0];

        // Relinks the chain: each filled slot from 2 up points back to the previous slot and to
        // slot 0 as parent, and each slot's next is the following slot, which is null after the
        // last match.
        for (int i = 2; i < loadButtons.Length; i++)
        {
            if (loadButtons[i] != null)
            {
                loadButtons[i].prevInLine = loadButtons[i - 1];
                loadButtons[i].parentInLine = loadButtons[0];
            }
            if (loadButtons[i - 1] != null)
            {
                loadButtons[i - 1].nextInLine = loadButtons[i];
            }
        }
        return (loadButtons);
    }

    private EditorButtonBase InternalFileBoxPopulate(MenuBase pmenu, string newText, int index)
    {
        EditorButtonBase button = new EditorButtonBase(PigGameBase.mainSpriteImage, pmenu, newText, new FontDrawer(MidGame.spriteFontEditor), new GenericButtonActioner(index + ACTIONER_FUNCTION_INDEX, 0), 0, KeyCode.None, -1);
        button.toggleAvailable = true;
        button.isNewButton = true;
        pmenu.addButtonToStart(button);
        return button;
    }

    public void FileBoxOutsideUpdate()
    {
        if (isToggledOn)
        {
            FileBoxUpdate();
        }
        else
        {
            FileBoxEmpty();
        }
    }

    public void FileBoxUpdate()
    {
        // Repopulates only when the first shown name differs from the first match in view, a cheap
        // test that misses changes further down the list; it needs loadButtons[1] set by
        // FileBoxInitialize.
        if (getParsing() != -1)
        {
            if (loadButtons[1].getName() != fileMatchNames[getParsing()])
            {
                FileBoxPopulate();
            }
        }
        else if (loadButtons[1].getName() != fileMatchNames[0])
        {
            FileBoxPopulate();
        }
    }

    public void FileBoxEmpty()
    {
        // Removes the result buttons from the menu but keeps them in loadButtons for
        // FileBoxPopulate to reuse.
        for (int i = 1; i < loadButtons.Length; i++)
        {
            if (loadButtons[i] != null)
            {
                loadButtons[0].getParentMenu().removeButton(loadButtons[i]);
            }
        }
        if (loadButtons[1] == null)
        {
            loadButtons[1] = new EditorButtonBase(PigGameBase.mainSpriteImage, loadButtons[0].getParentMenu(), string.Empty, new FontDrawer(MidGame.spriteFontEditor), new GenericButtonActioner(1 + ACTIONER_FUNCTION_INDEX, 0), 0, KeyCode.None, -1);
            loadButtons[1].toggleAvailable = true;
            loadButtons[1].isNewButton = true;

            loadButtons[0].childInLine = loadButtons[1];
            loadButtons[1].parentInLine = loadButtons[0];
        }
        loadButtons[1].active = true;
    }

    private void SetProperExt()
    {
        if(getFileExt() != string.Empty)
        {
            //If no extension or, give it one based off save setting.
            if (editText != string.Empty)
            {
                // Only a non-empty name whose extension hasValidExt refuses is rewritten, e.g.
                // "map.txt" becomes "map" plus the save-mode extension.
                if (!hasValidExt(editText))
                {
                    string saveFileName = getFileNameWithoutExtension(editText);
                    editText = saveFileName + "." + getFileExt();
                }
            }
        }
    }

    private bool SetAltExt()
    {
        //New atempt checker stops SetProperExt from overwriting non-.dat/.lvl extensions and helps us to auto-prefer .dat to .prd
        string firstexts = string.Empty;
        string secndexts = string.Empty;
        // Verbose mode tries fileExt before altFileExt; the other modes try them in the opposite
        // order.
        if (MidGame.verboseSave)
        {
            firstexts = fileExt;
            secndexts = PigGameBase.altFileExt;
        }
        else
        {
            firstexts = PigGameBase.altFileExt;
            secndexts = fileExt;
        }


        // A separator is inserted between path and name here, unlike getFullFilePath; the first
        // extension with an existing file is kept and the actioner fired.
        if (File.Exists(getFullPath() + System.IO.Path.DirectorySeparatorChar + getFileNameWithoutExtension(editText) + "." + firstexts))
        {
            editText = getFileNameWithoutExtension(editText) + "." + firstexts;
            this.useButton();
            return true;
        }
        else if (File.Exists(getFullPath() + System.IO.Path.DirectorySeparatorChar + getFileNameWithoutExtension(editText) + "." + secndexts))
        {
            editText = getFileNameWithoutExtension(editText) + "." + secndexts;
            this.useButton();
            return true;
        }
        return false;
    }

    public override bool keyDown(KeyCode keycode)
    {
        //scroll through the quick file list
        if (isToggledOn)
        {
            // Only browsing keys and Delete are handled here; any other key, or any key while not
            // editing, goes to the base handler.
            if(keycode == KeyCode.RightArrow || keycode == KeyCode.LeftArrow || keycode == KeyCode.UpArrow || keycode == KeyCode.DownArrow || keycode == KeyCode.Delete)
            {
                // keyProcessor reads the key from this field, so it is set just for the call and
                // reset to None afterwards.
                keyCode = keycode;
                if (MidGame.superverboseLog)
                    Debug.Log("EditorButtonLoad keyDown");
                keyProcessor();
                keyCode = KeyCode.None;
                return true;
            }            
        }

        return base.keyDown(keycode);
    }

    public override bool keyTyped(char character)
    {
        // Every typed character is consumed while editing, and none of the base class's throttling
        // or type filters apply.
        if (isToggledOn)
        {
            KeyCharacter = character;
            if(MidGame.superverboseLog)
                Debug.Log("EditorButtonLoad keyTyped " + character);
            keyProcessor();
            KeyCharacter = ' ';
            return true;
        }
        return false;
    }

    public virtual bool keyProcessor()
    {
        char cha = KeyCharacter;
        KeyCode code = KeyCode.None;
        if (keyCode != KeyCode.None)
        {
            code = keyCode;
        }
        else
        {
            // Typed characters map onto Unity's KeyCode by their code, so '\r' reads as Return and
            // '\b' as Backspace; ordinary characters still reach the character branches below.
            code = (KeyCode)cha;
        }
        if (MidGame.superverboseLog)
            Debug.Log("EditorButtonLoad: keyProcessor, keycode " + code + " editText " + editText + " key char " + KeyCharacter);
        bool addChar = false;
        bool clrChar = false;
        // Cleared on every call; EditorButtonLoadInfo reads it afterwards.
        retVal = false;
        bool activated = false;
        bool switched = false;
        bool passThrough = true;
        if (code == KeyCode.Return) //Enter pressed, let's generate the file path/filename and test existence at multiple levels.
        {
            // Return always ends with a rescan, so the match list reflects the resolved path and
            // name.
            clrChar = true;

            // ".." is left as typed, and only the rescan below runs.
            if (editText == "..")
            {

            }
            else if (editText != string.Empty && editText != " ")
            {
                if (MidGame.superverboseLog)
                    Debug.Log("Enter/Return pressed, full file path " + getFullFilePath());

                FileAttributes attr = 0;

                try
                {
                    // A missing path throws; the exception is swallowed and attr stays 0, so the
                    // path is handled as a file below.
                    attr = File.GetAttributes(getFullFilePath());
                }
                catch (Exception)
                {
                }

                if ((attr & FileAttributes.Directory) == FileAttributes.Directory)
                {
                    // Entering a directory moves fullPath into it and clears the text, so the
                    // rescan lists everything there.
                    setFullPath(getFullFilePath() + System.IO.Path.DirectorySeparatorChar);
                    editText = string.Empty;
                    clrChar = true;
                }
                else
                {
                    SetProperExt();

                    // Names starting with "*", such as the appended "* MAPTEST" entry, fire the
                    // actioner without any check on disk.
                    if (editText.StartsWith("*"))
                    {
                        useButton();
                        activated = true;
                    }
                    else if (File.Exists(getFullFilePath()))
                    {
                        if (MidGame.verboseLog)
                            Debug.Log("EditorButtonLoad: Can now load");
                        this.useButton();
                        activated = true;
                    }
                    else
                    {
                        // When the name as given does not exist, the two alternative extensions
                        // are tried in turn.
                        activated = SetAltExt();
                    }
                }
            }
            else
            {
                // Empty or single-space text fires the actioner directly.
                useButton();
            }
        }
        else if (code == KeyCode.DownArrow)
        {
            //scroll to next
            if (parsing == -1)
            {
                if (fileMatchNames[0] != string.Empty && fileMatchNames[0] != null)
                {
                    lastEditText = editText;
                    editText = getFileNameWithoutExtension(fileMatchNames[0]);
                    parsing = 0;
                }
                else
                {
                    clrChar = true;
                }
            }
            else
            {
                parsing++;
                // Wraps to the first match past the last filled entry: with 3 matches, index 3 is
                // empty, so parsing goes back to 0.
                if (parsing < fileMatchNames.Length && fileMatchNames[parsing] != string.Empty)
                {
                    editText = getFileNameWithoutExtension(fileMatchNames[parsing]);
                }
                else
                {
                    parsing = 0;
                    editText = getFileNameWithoutExtension(fileMatchNames[parsing]);
                }
            }
        }
        else if (code == KeyCode.RightArrow)
        {
           
        }
        else if (code == KeyCode.UpArrow)
        {
            // Stepping up past the first match wraps to parsingMax, and from no selection it
            // starts at the last match.
            if (parsing != -1)
            {
                parsing--;
                if (parsing >= 0)
                {
                    editText = getFileNameWithoutExtension(fileMatchNames[parsing]);
                }
                else
                {
                    parsing = parsingMax;
                    editText = getFileNameWithoutExtension(fileMatchNames[parsing]);
                }
            }
            else
            {
                if (parsingMax != -1)
                {
                    parsing = parsingMax;

                    editText = getFileNameWithoutExtension(fileMatchNames[parsing]);
                }
                else
                {
                    clrChar = true;
                }
            }

        }
        else if (code == KeyCode.LeftArrow) //Going back 1
        {
            if (editText == string.Empty)
            {

            }
            else
            {
                // Restores the text from before browsing, since lastEditText is updated on every
                // rescan but not while stepping through matches.
                editText = lastEditText;
            }
            clrChar = true;
        }
        else if (code == KeyCode.Escape)
        {

        }
        else if (code == KeyCode.Delete)
        {
            editText = string.Empty;
            clrChar = true;
        }
        else if (code == KeyCode.Backspace)
        {
            clrChar = true;
            int len = editText.Length;
            if (len > 0)
            {
                editText = editText.Substring(0, len - 1);
            }
        }
        else if (cha >= 'A' && cha <= 'Z')
        {
            clrChar = true;
            editText += cha;
        }
        else if (cha >= 'a' && cha <= 'z')
        {
            clrChar = true;
            editText += cha;
        }
        else if (cha == ' ')
        {
            clrChar = true;
            editText += cha;
        }
        else if (cha == '_')
        {
            clrChar = true;
            editText += cha;
        }
        else if (cha == '.')
        {
            clrChar = true;
            editText += cha;
        }
        else if (cha == ',')
        {
            clrChar = true;
            editText += cha;
        }
        else if (cha == '!')
        {
            clrChar = true;
            editText += cha;
        }
        else if (cha == '?')
        {
            clrChar = true;
            editText += cha;
        }
        else if (cha == '*')
        {
            clrChar = true;
            editText += cha;
        }
        else if (cha == '\'')
        {
            clrChar = true;
            editText += cha;
        }
        else if (cha == '\"')
        {
            clrChar = true;
            editText += cha;
        }
        else if (cha >= '0' && cha <= '9')
        {
            clrChar = true;
            editText += cha;
        }
        else if (cha == '.')
        {
            if (!BlockExtraDecimals())
            {
                editText += cha;
            }
        }
       

        // Any editing key rescans: the selection is reset and fileMatchNames is refilled from the
        // directory.
        if (clrChar)
        {
            lastEditText = editText;
            parsing = -1;
            parsingMax = -1;
            if (MidGame.verboseLog)
                Debug.Log("EditorButtonLoad: " + getFullPath());

            if (MidGame.verboseLog)
                Debug.Log("EditorButtonLoad: " + editText + "-----------");

            string[] matches = null;            
            if (Directory.Exists(getFullPath()))
            {
                // The pattern lists files whose names start with the typed text, e.g. "lev"
                // matches "level1.lvl".
                matches = Directory.GetFiles(getFullPath(), editText + "*.*");

                Array.Resize<string>(ref matches, matches.Length + 1);
                // An extra entry is always appended, so an existing directory never yields an
                // empty list.
                matches[matches.Length - 1] = "* MAPTEST.prd";
            }
            // Reached only when fullPath is not an existing directory; the button renames itself
            // to a notice that Update then keeps untoggled.
            if (matches == null || matches.Length == 0)
            {
                setName("Please use default load");
                isToggledOn = false;
                return false;
            }

            for (int i = 0; i < fileMatchNames.Length; i++)
            {
                fileMatchNames[i] = string.Empty;
            }

            parsingMax = 0;
            while (parsingMax < matches.Length && parsingMax < fileMatchNames.Length)
            {
                // Only file names are kept, without their directory.
                fileMatchNames[parsingMax] = Path.GetFileName(matches[parsingMax]);
                if (MidGame.verboseLog)
                    Debug.Log("EditorButtonLoad: " + matches[parsingMax]);
                parsingMax++;
            }
            // Leaves parsingMax at the last filled index, e.g. 2 for three matches.
            parsingMax--;
        }
        return true;
    }

    public override bool scrolled(int arg0, bool keyboardUsed)
    {
        bool skip = false;

        if (isToggledOn)
        {
            // With the expander closed, the wheel is swallowed and nothing moves.
            if (Expander.isToggledOn == false)
            {
                skip = true;
            }
            if (skip == true)
            {
                return true; //We pass everything..
            }

            if (parsing == -1)
            {
                if (fileMatchNames[0] != string.Empty && fileMatchNames[0] != null)
                {
                    //just for scrolling reversed
                    if (arg0 < 0)
                    {
                        // From no selection, scrolling back gives -2, which wraps to parsingMax
                        // below; scrolling forward gives the first match.
                        parsing--;
                    }
                    else
                    {
                        parsing++;
                    }
                }
                else
                {
                    // With no matches yet, a DownArrow is routed through keyDown, whose empty-list
                    // branch triggers a rescan.
                    keyDown(KeyCode.DownArrow);
                    return false;
                }
            }
            else
            {
                //just for scrolling reversed
                if (arg0 < 0)
                {
                    parsing--;
                }
                else
                {
                    parsing++;
                }
            }

            if (parsing >= 0)
            {
                if (parsing < fileMatchNames.Length && fileMatchNames[parsing] != string.Empty)
                {
                    editText = getFileNameWithoutExtension(fileMatchNames[parsing]);
                }
                else
                {
                    parsing = 0;
                    editText = getFileNameWithoutExtension(fileMatchNames[parsing]);
                }
            }
            else
            {
                parsing = parsingMax;
                editText = getFileNameWithoutExtension(fileMatchNames[parsing]);
            }
            return true;
        }
        return false;
    }

    public override void Update(FrameTime frameTime)
    {
        // While the notice is the name, the button stays off with empty text and skips the base
        // Update, which would rebuild the name from the label and text.
        if (getName() == "Please use default load")
        {
            isToggledOn = false;
            editText = string.Empty;
        }
        else
        {
            base.Update(frameTime);
        }
    }
}
