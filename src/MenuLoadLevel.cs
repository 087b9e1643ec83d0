/*
 * Lists level files from the levels folder as scrollable buttons, filtered by a file-name prefix,
 * three dropdowns and an object filter, and loads the chosen one into the editor. Every filter
 * change runs OnSearchChange, which rebuilds lastItems from disk. SetLevelButtons then fills or
 * creates pooled buttons up to itemsShown, and ResetButtons relinks their navigation and layout.
 * Picking a button calls DoLoad, which may first switch the sub-state to OVERWRITE for
 * confirmation and then ends in LOADING or LOAD_FAILED. MenuUpdate closes the menu a fixed time
 * after either of those two states begins, and MenuDraw chooses what to draw from the sub-state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public sealed class MenuLoadLevel : ScrollUnityPigMenu
{
    private const int levelButtonMax = 33;

    public EditorButtonInput loadInputButton;
    public EditorButtonSimple overwriteButton;
    protected PigGameButton cancelOverwriteButton;

    /// <summary>
    /// Number of level buttons currently filled and shown. SetLevelButtons raises it toward
    /// itemsShown and lastItems.Count, and every new search resets it to zero.
    /// </summary>
    private int levelButtonCount;

    /// <summary>
    /// Function indices handled by callFunction, which ignores any index from 0 up to QUIT_BUTTON
    /// minus one.
    /// </summary>
    public const int QUIT_BUTTON = 81;
    public const int LOAD_INPUT_BUTTON = 90;
    public const int LOAD_CONFIRM_BUTTON = 91;
    public const int OVERWRITE_BUTTON = 92;
    public const int CANCEL_OVERWRITE_BUTTON = 93;

    /// <summary>
    /// Relative folder, so Directory.Exists and Directory.GetFiles resolve it against the process
    /// working directory.
    /// </summary>
    public static string LevelDir = "levels";

    private bool isQuerying;

    private SolnoroInputField searchInput;
    private ComplexSearchUI objectInput;
    private GameObject noneText;

    /// <summary>
    /// Pool of instantiated buttons. It only grows; entries past levelButtonCount are kept but
    /// deactivated by ResetButtons.
    /// </summary>
    private List<UnityPigGameButtonCustomLevel> levelButtons = new List<UnityPigGameButtonCustomLevel>();
    /// <summary>
    /// Filtered results in file order: all .prd matches first, then .lev, then .slv. Index i here
    /// belongs to levelButtons[i].
    /// </summary>
    private List<UGCItem> lastItems = new List<UGCItem>();
    /// <summary>
    /// Index of the expanded, selected button, or -1 when none is selected.
    /// </summary>
    private int lastSelected = -1;
    /// <summary>
    /// Item picked in callFunctionCustomLevel. DoLoad and the OVERWRITE drawing read its path.
    /// </summary>
    private UGCItem currentItem;
    /// <summary>
    /// Page limit on filled buttons. It starts at 50 and NextPage adds 50 each time.
    /// </summary>
    private int itemsShown;
    /// <summary>
    /// True when buttons were appended by NextPage rather than rebuilt by a search; ResetButtons
    /// passes it inverted to UpdateContent.
    /// </summary>
    private bool isPaging;

    /// <summary>
    /// Object filter copied from ComplexSearchUI and passed to IsValid along with anyObject.
    /// </summary>
    private List<int> objectIndices = new List<int>();
    private bool anyObject;

    private Dropdown playerDrop;
    private Dropdown worldDrop;
    private Dropdown goalDrop;

    private enum SUB_STATE
    {
        REGULAR,
        OVERWRITE,
        LOADING,
        LOAD_FAILED
    }

    private SUB_STATE subState;

    /// <summary>
    /// Sum of frameTime.GetStep() since the last SetSubState. LOADING and LOAD_FAILED exit once it
    /// passes 1000.
    /// </summary>
    private float subStateTimer;

    /// <summary>
    /// Reused buffer of matching paths, cleared at the start of each search.
    /// </summary>
    private List<string> allFiles = new List<string>();

    public MenuLoadLevel()
    {
        uiName = "LoadUI";
        drawRunningGame = true;
        updateGame = true;
        doesTransition = true;
        drawBackgroundSprite = false;
        centerBox = PigGameExpandBack.BOX_TYPE.PINK;
        centerBoxAutoPos = false;

        // Refills the object filter names when the language changes. SetObjectInputData returns
        // early until LoadContent has found objectInput.
        I2.Loc.LocalizationManager.OnLocalizeEvent += SetObjectInputData;
    }

    ~MenuLoadLevel()
    {
        I2.Loc.LocalizationManager.OnLocalizeEvent -= SetObjectInputData;
    }

    /// <summary>
    /// Besides the base state change, sizes the pink backdrop to the full screen on start-up and on
    /// activation. On STATE_OFF it hides the Unity canvas and clears both the UI selection and the
    /// custom cursor.
    /// </summary>
    public override void SetState(int newState)
    {
        base.SetState(newState);

        switch (currentState)
        {
            case STATE_START_UP:
                MidGame.backAreaPink.SetTargetPos(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
                MidGame.backAreaPink.SetTargetSize(CalnoLioBase.GameWidth * 1.0f, CalnoLioBase.GameHeight * 1.0f);
                break;
            
            case STATE_ACTIVE:
                MidGame.backAreaPink.SetTargetPos(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
                MidGame.backAreaPink.SetTargetSize(CalnoLioBase.GameWidth * 1.0f, CalnoLioBase.GameHeight * 1.0f);
                MidGame.backAreaPink.SetTargetAlpha(1f);
                // The current alpha and size are set below the targets just given, so the backdrop
                // starts at zero alpha and half size.
                MidGame.backAreaPink.SetAlpha(0f);
                MidGame.backAreaPink.DrawOffset(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
                MidGame.backAreaPink.setSize(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
                break;
            case STATE_OFF:
                EventSystem.current.SetSelectedGameObject(null);
                uiObj.SetActive(false);
                MouseCursor.unityCursor = null;
                break;
        }
    }

    /// <summary>
    /// Replaces the object filter's list with the localised name of each entry from
    /// EditObj.GetGCNames, kept in the same order.
    /// </summary>
    private void SetObjectInputData()
    {
        if (objectInput == null)
        {
            return;
        }

        objectInput.DataSource.Clear();

        string[] names = EditObj.GetGCNames();
        for (int i = 0; i < names.Length; i++)
        {
            objectInput.DataSource.Add(I2.Loc.ScriptLocalization.Get(names[i]));
        }
    }

    /// <summary>
    /// Finds the canvas children by name, hooks every filter control to a re-search and builds the
    /// three manually drawn buttons. The canvas stays inactive until SetSubState(REGULAR) turns it
    /// on.
    /// </summary>
    public override void LoadContent()
    {
        base.LoadContent();

        buttonManager = new ButtonPositionManager(this);
        buttonManager.setSpacing(0f, buttonSpacing);
        buttonManager.DrawOffset().set(CalnoLioBase.GameWidth * 0.5, CalnoLioBase.GameHeight * 0.5);
        setButtonManager(buttonManager);

        noneText = uiObj.transform.Find("Canvas").Find("NoneText").gameObject;

        searchInput = uiObj.transform.Find("Canvas").Find("SearchInput").GetComponent<SolnoroInputField>();
        searchInput.onValueChanged.AddListener(OnSearchChange);

        objectInput = uiObj.transform.Find("Canvas").Find("ObjectInput").GetComponent<ComplexSearchUI>();
        objectInput.onSearchChange += OnObjectChange;

        // Fills the list now that objectInput exists, since the handler subscribed in the
        // constructor returned early before this point.
        SetObjectInputData();

        backButton = uiObj.transform.Find("Canvas").Find("Back").GetComponent<UnitySolnoroButton>();
        backButton.Init(new GoToMenuActioner(parentMenu), this);
        backButton.SetActivateSound(77);

        playerDrop = uiObj.transform.Find("Canvas").Find("PlayerDrop").GetComponent<Dropdown>();
        playerDrop.onValueChanged.AddListener(OnDropChange);

        worldDrop = uiObj.transform.Find("Canvas").Find("WorldDrop").GetComponent<Dropdown>();
        worldDrop.onValueChanged.AddListener(OnDropChange);

        goalDrop = uiObj.transform.Find("Canvas").Find("GoalDrop").GetComponent<Dropdown>();
        goalDrop.onValueChanged.AddListener(OnDropChange);

        loadInputButton = new EditorButtonInput(PigGameBase.mainSpriteImage, this, "NAME>> ", new FontDrawer(MidGame.talkFont), 
            new GenericButtonActioner(LOAD_INPUT_BUTTON, 0), 0, KeyCode.BackQuote, LOAD_INPUT_BUTTON);
        loadInputButton.inputType = 0;
        loadInputButton.fileExt = PigGameBase.levelFileExt;
        loadInputButton.manualDraw = true;
        float forcedSize = 800f;
        // Centres the 800-wide input: x = GameWidth/2 - 400, which is 560 on a 1920-wide screen.
        loadInputButton.DrawOffset(0.5f * CalnoLioBase.GameWidth - 0.5f * forcedSize, 300f);
        loadInputButton.SetForceSize(forcedSize, 0f);
        loadInputButton.doExtensionOnEnter = false;

        overwriteButton = new EditorButtonSimple(PigGameBase.mainSpriteImage, this, "YES, LOAD IT.", new FontDrawer(PigGameBase.spriteFont), 
            new GenericButtonActioner(OVERWRITE_BUTTON, 0), 0);
        overwriteButton.manualDraw = true;
        overwriteButton.DrawOffset(0.7f * CalnoLioBase.GameWidth, 0.5f * CalnoLioBase.GameHeight);

        cancelOverwriteButton = new PigGameButton(this, "Cancel Overwrite", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(CANCEL_OVERWRITE_BUTTON, 0));
        cancelOverwriteButton.manualDraw = true;
        cancelOverwriteButton.DrawOffset(0.2f * CalnoLioBase.GameWidth, 0.7f * CalnoLioBase.GameHeight);

        backSprite.SetColor(0, 0, 0, 0.7f);

        // Hidden here; the REGULAR sub-state reactivates it.
        uiObj.SetActive(false);
    }

    /// <summary>
    /// Lays out the active level buttons in a column with 128 units per button, links them with
    /// wrap-around explicit navigation, hides unused pooled buttons and sizes the scroll content.
    /// It then re-registers the overwrite pair and returns to the REGULAR sub-state.
    /// </summary>
    private void ResetButtons()
    {
        buttonList.Clear();
        buttonManager.reset();

        int buttonIndex = 0;

        // Drops the expanded selection, because the layout below gives every button uniform
        // spacing again.
        if (lastSelected != -1)
        {
            levelButtons[lastSelected].SetSelected(false);
            lastSelected = -1;
        }

        // Button i is centred at y = -64 - 128*i, so button 0 sits at -64 and button 2 at -320.
        // Left from any button goes to the back button.
        for (int i = 0; i < levelButtonCount; i++)
        {
            levelButtons[i].gameObject.SetActive(true);

            Navigation n = new Navigation();
            n.mode = Navigation.Mode.Explicit;
            n.selectOnLeft = backButton.button;

            // Up from the first button wraps to the last, and down from the last wraps to the
            // first. With a single button, both links point to itself.
            if (i > 0)
                n.selectOnUp = levelButtons[i - 1].GetComponent<Selectable>();
            else
                n.selectOnUp = levelButtons[levelButtonCount - 1].GetComponent<Selectable>();

            if (i < levelButtonCount - 1)
                n.selectOnDown = levelButtons[i + 1].GetComponent<Selectable>();
            else
                n.selectOnDown = levelButtons[0].GetComponent<Selectable>();

            levelButtons[i].GetComponent<Selectable>().navigation = n;

            ((RectTransform)levelButtons[i].transform).anchoredPosition = new Vector2(0f, -64 + -128 * i);
            buttonIndex++;
        }

        for (int i = levelButtonCount; i < levelButtons.Count; i++)
        {
            levelButtons[i].gameObject.SetActive(false);
        }

        // Content height is 128 per shown button, so 50 buttons need 6400.
        scrollRect.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 128 * levelButtonCount);
        solnoroScrollRect.UpdateContent(!isPaging);

        if (levelButtonCount > 0)
        {
            noneText.SetActive(false);
        }
        else
        {
            noneText.SetActive(true);
        }

        // Re-adds the overwrite buttons, since buttonList was cleared at the top.
        addButton(overwriteButton);
        addButton(cancelOverwriteButton);
        overwriteButton.AllowManualDrawOffset();
        cancelOverwriteButton.AllowManualDrawOffset();

        // Ends in REGULAR, which shows the canvas and cursor and deactivates the overwrite pair.
        ToggleOverwrite(false);
    }

    /// <summary>
    /// Buttons are rebuilt and the menu activated before the search runs. OnSearchChange then calls
    /// ResetButtons again with the fresh results.
    /// </summary>
    public override void resetMenu()
    {
        base.resetMenu();

        ResetButtons();

        setCurrentButton(null);

        SetState(STATE_ACTIVE);

        SnapToFirstButton();
        OnSearchChange(searchInput.text);
    }

    /// <summary>
    /// While the canvas is active, focus goes to the search field instead of the first button.
    /// </summary>
    public override void SnapToFirstButton()
    {
        if (uiObj.activeSelf)
            EventSystem.current.SetSelectedGameObject(searchInput.gameObject);
        else
            base.SnapToFirstButton();
    }

    /// <summary>
    /// Any dropdown change re-runs the search with the current text. OnSearchChange reads the new
    /// values straight from the dropdowns.
    /// </summary>
    private void OnDropChange(int newValue)
    {
        OnSearchChange(searchInput.text);
    }

    /// <summary>
    /// Rebuilds the result list from disk. It collects files whose names start with newSearch and
    /// end in .prd, .lev or .slv, turns each into an item through SolnoroLevelSearch, and keeps
    /// only those that pass the dropdown and object filters.
    /// </summary>
    private void OnSearchChange(string newSearch)
    {
        lastItems.Clear();
        levelButtonCount = 0;

        allFiles.Clear();

        // A missing folder leaves allFiles empty, so no buttons are filled and the none text
        // shows.
        if (Directory.Exists(LevelDir))
        {
            allFiles.AddRange(Directory.GetFiles(LevelDir, newSearch + "*.prd"));
            allFiles.AddRange(Directory.GetFiles(LevelDir, newSearch + "*.lev"));
            allFiles.AddRange(Directory.GetFiles(LevelDir, newSearch + "*.slv"));
        }

        for (int i = 0; i < allFiles.Count; i++)
        {
            string fileName = Path.GetFileNameWithoutExtension(allFiles[i]);

            UGCItem item = SolnoroLevelSearch.Instance.GetLevel(fileName);

            if (SolnoroLevelSearch.Instance.IsValid(item, playerDrop.value, worldDrop.value, goalDrop.value, objectIndices, anyObject))
            {
                // Marking an item downloaded gives it play type 0 in SetLevelButtons, which is the
                // only type callFunctionCustomLevel will load. path keeps the file name with its
                // extension.
                item.downloaded = true;
                item.path = Path.GetFileName(allFiles[i]);
                lastItems.Add(item);
            }
        }

        // Every new search restarts at a first page of 50.
        itemsShown = 50;
        isPaging = false;

        SetLevelButtons();
    }

    /// <summary>
    /// Fills buttons from levelButtonCount onward. After a search it starts at 0; after NextPage it
    /// appends only the new page. With 120 results, the search fills 0–49, one NextPage fills 50–99
    /// and a second fills 100–119.
    /// </summary>
    private void SetLevelButtons()
    {
        int firstLevelIndex = levelButtonCount;

        while (levelButtonCount < itemsShown && levelButtonCount < lastItems.Count)
        {
            // Grows the pool only when needed. Each new button is parented to the scroll content,
            // hidden, and wired to a CustomLevelButtonActioner that carries its index, which
            // callFunctionCustomLevel uses to find it again.
            if (levelButtonCount >= levelButtons.Count)
            {
                levelButtons.Add(UnityEngine.Object.Instantiate(GLTexture.AssetBundle.LoadAsset<GameObject>("LevelButton")).GetComponent<UnityPigGameButtonCustomLevel>());
                levelButtons[levelButtonCount].Init(this, levelButtonCount, 128);

                levelButtons[levelButtonCount].transform.SetParent(scrollRect.content, false);

                ((RectTransform)levelButtons[levelButtonCount].transform).anchoredPosition = new Vector2(0f, -64 + -128 * levelButtonCount);

                levelButtons[levelButtonCount].gameObject.SetActive(false);
                levelButtons[levelButtonCount].GetComponent<UnitySolnoroButton>().Init(new CustomLevelButtonActioner(levelButtonCount, 0), this);
            }

            levelButtons[levelButtonCount].item = lastItems[levelButtonCount];
            levelButtons[levelButtonCount].setName(lastItems[levelButtonCount].title);
            levelButtons[levelButtonCount].setOwner(lastItems[levelButtonCount].ownerName);
            levelButtons[levelButtonCount].setId(lastItems[levelButtonCount].code);
            levelButtons[levelButtonCount].SetImage(lastItems[levelButtonCount].preview);
            levelButtons[levelButtonCount].SetRating((int)lastItems[levelButtonCount].stars);
            // The rating is enabled only for items that have a non-empty code.
            levelButtons[levelButtonCount].SetRatingEnabled(!string.IsNullOrEmpty(lastItems[levelButtonCount].code));
            levelButtons[levelButtonCount].SetPlayType(lastItems[levelButtonCount].downloaded ? 0 : 1);

            levelButtonCount++;
        }

        // Requests previews only for the range just filled; the images arrive later through
        // OnPreviewResult.
        SolnoroLevelSearch.Instance.GetLevelPreviews(lastItems, firstLevelIndex, levelButtonCount, OnPreviewResult);

        ResetButtons();
    }

    /// <summary>
    /// Copies the reported indices into this menu's own list, then re-runs the search.
    /// </summary>
    private void OnObjectChange(List<int> indices, bool any)
    {
        objectIndices.Clear();
        objectIndices.AddRange(indices);
        anyObject = any;

        OnSearchChange(searchInput.text);
    }

    /// <summary>
    /// Finds the stored item with the same filename and replaces it. The button image is updated
    /// only if that index is currently filled. Unmatched items are ignored, and the loop stops at
    /// the first match.
    /// </summary>
    private void OnPreviewResult(bool resultOK, UGCItem item)
    {
        for (int i = 0; i < lastItems.Count; i++)
        {
            if (lastItems[i].filename == item.filename)
            {
                lastItems[i] = item;
                if (i < levelButtonCount)
                {
                    levelButtons[i].SetImage(lastItems[i].preview);
                }

                break;
            }
        }
    }

    public override void MenuDraw()
    {
        if (subState == SUB_STATE.REGULAR)
        {
            MidGame.backAreaPink.Draw();

            drawBackgroundSprite = false;
            base.MenuDraw();
        }

        else if (subState == SUB_STATE.LOADING)
        {
            MidGame.backAreaPink.Draw();

            drawBackgroundSprite = false;
            base.MenuDraw();

            PigGameBase.fontDrawer.scale.set(1f);
            PigGameBase.fontDrawer.color = new Color(255f, 255f, 255f, 255f);
            PigGameBase.fontDrawer.Clear();
            PigGameBase.fontDrawer.scale.set(1f);
            MidGame.fontDrawerTalk.Clear();
            string word = "Loading now . . .";
            MidGame.fontDrawerTalk.AppendLocal(word);
            MidGame.fontDrawerTalk.drawString(loadInputButton.DrawPos().x, loadInputButton.DrawPos().y - 100f, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue,
                PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue,
                1f, 1f, 1f,
                PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue,
                3f, 12f);
        }

        else if (subState == SUB_STATE.LOAD_FAILED)
        {
            MidGame.backAreaPink.Draw();

            // The failure message sits over a 0.9-alpha back sprite, darker than the 0.7 used for
            // the overwrite prompt.
            drawBackgroundSprite = true;
            backSpriteAlpha = 0.9f;
            base.MenuDraw();

            PigGameBase.fontDrawer.scale.set(1f);
            PigGameBase.fontDrawer.color = new Color(255f, 255f, 255f, 255f);
            PigGameBase.fontDrawer.Clear();
            PigGameBase.fontDrawer.scale.set(1f);
            MidGame.fontDrawerTalk.Clear();
            string word = "Failed to load, file not found . . .";
            MidGame.fontDrawerTalk.AppendLocal(word);
            MidGame.fontDrawerTalk.drawString(loadInputButton.DrawPos().x, loadInputButton.DrawPos().y - 100f, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue,
                PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue,
                1f, 1f, 1f,
                PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue,
                3f, 12f);
        }

        else if (subState == SUB_STATE.OVERWRITE)
        {
            MidGame.backAreaPink.Draw();

            drawBackgroundSprite = true;
            backSpriteAlpha = 0.7f;
            base.MenuDraw();

            PigGameBase.fontDrawer.scale.set(1f);
            PigGameBase.fontDrawer.color = new Color(255f, 255f, 255f, 255f);
            PigGameBase.fontDrawer.Clear();
            PigGameBase.fontDrawer.scale.set(1f);

            overwriteButton.Draw();
            cancelOverwriteButton.Draw();

            MidGame.fontDrawerTalk.Clear();
            string word = "Load this level and replace any existing, unsaved work?";
            MidGame.fontDrawerTalk.AppendLocal(word);
            MidGame.fontDrawerTalk.drawString(loadInputButton.DrawPos().x - 100f, loadInputButton.DrawPos().y - 180f, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue,
                PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue,
                1f, 1f, 1f,
                PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue,
                3f, 12f);

            MidGame.fontDrawerTalk.Clear();
            MidGame.fontDrawerTalk.Append(loadInputButton.getFullText());
            // currentItem is set in callFunctionCustomLevel before DoLoad can enter OVERWRITE.
            MidGame.fontDrawerTalk.Append(currentItem.path);
            MidGame.fontDrawerTalk.drawString(loadInputButton.DrawPos().x, loadInputButton.DrawPos().y, 1f, 1f, 1f,
                    PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue,
                    PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 
                    1f, 1f, 1f, 
                    3f, 12f);
        }
    }

    public override void MenuUpdate(FrameTime frameTime)
    {
        searchInput.ForceUpdate();

        // focusButton is cleared before the base update on every frame.
        focusButton = null;

        base.MenuUpdate(frameTime);

        subStateTimer += frameTime.GetStep();

        switch (subState)
        {
            // In LOADING or LOAD_FAILED, the menu closes itself once the timer passes 1000 in
            // GetStep units.
            case SUB_STATE.LOADING:
                if (subStateTimer > 1000f)
                {
                    ExitMenu();
                }
                break;
            case SUB_STATE.LOAD_FAILED:
                if (subStateTimer > 1000f)
                {
                    ExitMenu();
                }
                break;
        }
    }

    /// <summary>
    /// Expands the selected button. Buttons before it keep 128 spacing; it gets an extra 64 above
    /// it and the next button starts 192 below, so every later button shifts down by 128. With 3
    /// buttons and index 1 selected, they land at -64, -256 and -448 instead of -64, -192 and -320.
    /// </summary>
    public override void UpdateSelected(int i)
    {
        if (lastSelected != -1)
        {
            levelButtons[lastSelected].SetSelected(false);
        }

        levelButtons[i].SetSelected(true);

        float yPos = -64;

        for (int buttonIndex = 0; buttonIndex < levelButtonCount; buttonIndex++)
        {
            if (buttonIndex == i)
            {
                yPos += -64;
            }

            ((RectTransform)levelButtons[buttonIndex].transform).anchoredPosition = new Vector2(0f, yPos);

            if (buttonIndex == i)
            {
                yPos += -192;
            }
            else
            {
                yPos += -128;
            }
        }

        // The content grows by one slot to fit the expansion.
        scrollRect.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 128 * (levelButtonCount + 1));
        lastSelected = i;
    }

    /// <summary>
    /// Does nothing once every result is within the limit. Otherwise it raises the limit by 50 and
    /// appends buttons without rebuilding the earlier ones.
    /// </summary>
    public override void NextPage()
    {
        if (itemsShown < lastItems.Count)
        {
            itemsShown += 50;
            isPaging = true;
            SetLevelButtons();
        }
    }

    /// <summary>
    /// Closes this menu by clearing the parent's sub-menu; with no parent it does nothing.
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
        MidGame.staticMidGame.editorMenuMainSimple.UpdateSaveName(newLevelName);
    }

    /// <summary>
    /// Resets the timer and decides which UI is live. REGULAR shows the Unity canvas and cursor
    /// with the overwrite buttons off. The other three states hide the canvas and cursor, and only
    /// OVERWRITE turns the overwrite buttons on.
    /// </summary>
    private void SetSubState(SUB_STATE newState)
    {
        subState = newState;

        subStateTimer = 0f;

        switch (subState)
        {
            case SUB_STATE.REGULAR:
                uiObj.SetActive(true);
                MouseCursor.unityCursor = cursor;
                overwriteButton.active = false;
                cancelOverwriteButton.active = false;
                setCurrentButton(null);
                SnapToFirstButton();

                loadInputButton.CleanExtension();

                break;
            case SUB_STATE.OVERWRITE:
                EventSystem.current.SetSelectedGameObject(null);
                uiObj.SetActive(false);
                MouseCursor.unityCursor = null;
                overwriteButton.active = true;
                cancelOverwriteButton.active = true;
                setCurrentButton(null);
                SnapToFirstButton();
                break;
            case SUB_STATE.LOADING:
                EventSystem.current.SetSelectedGameObject(null);
                uiObj.SetActive(false);
                MouseCursor.unityCursor = null;
                overwriteButton.active = false;
                cancelOverwriteButton.active = false;
                setCurrentButton(null);
                SnapToFirstButton();
                break;
            case SUB_STATE.LOAD_FAILED:
                EventSystem.current.SetSelectedGameObject(null);
                uiObj.SetActive(false);
                MouseCursor.unityCursor = null;
                overwriteButton.active = false;
                cancelOverwriteButton.active = false;
                setCurrentButton(null);
                SnapToFirstButton();
                break;
        }  
    }

    private void ToggleOverwrite(bool newValue)
    {
        SetSubState(newValue ? SUB_STATE.OVERWRITE : SUB_STATE.REGULAR);   
    }

    /// <summary>
    /// Without canOverwrite, an existing file at currentItem.path first diverts to the OVERWRITE
    /// prompt, whose confirm button calls back with true. A false or throwing load goes to
    /// LOAD_FAILED. A good load sets the save name, selects an object, reloads GM data and enters
    /// LOADING, whose timer then closes the menu.
    /// </summary>
    private void DoLoad(bool canOverwrite)
    {
        bool fileLoaded = false;

        try
        {
            if (!canOverwrite && EditorLevelObj.FileExists(currentItem.path))
            {
                ToggleOverwrite(true);
                return;
            }

            if (MidGame.editorLevelObj.LoadEditorLevel(currentItem.path))
            {
                SetFileName(currentItem.path);
                fileLoaded = true;
            }
            else
            {
                // On a false result the search text is cleared, and LOAD_FAILED follows below.
                searchInput.text = string.Empty;
            }
        }
        catch (Exception)
        {
            // An exception posts a load warning with the editor's current level file name and runs
            // the coordinate pass before showing the failure.
            MidGame.staticMidGame.LoadWarningMessageAdd(MidGame.editorLevelObj.levelFileName);
            PigGameObj.idLevelCoordinateAfterLoad();
            SetSubState(SUB_STATE.LOAD_FAILED);
            return;
        }

        if (!fileLoaded)
        {
            SetSubState(SUB_STATE.LOAD_FAILED);
            return;
        }

        if (MidGame.firstObjectSelected != null)
        {
            MidGame.staticMidGame.editorToolMenu.InfoBoxNewObj();
            // Only the first load with a selected object toggles the first info button;
            // firstLevelLoad blocks any repeat.
            if (MidGame.staticMidGame.firstLevelLoad == false)
            {
                MidGame.staticMidGame.editorToolMenu.infoButton[0].ToggleSet(true);
                MidGame.staticMidGame.firstLevelLoad = true;
            }
        }

        // scrapPassObj is cleared first, so a non-null value after the search means a match.
        // Otherwise the list's childInLine is selected if there is one.
        EditObj.scrapPassObj = null;
        MidGame.editorLevelObj.objList.RecurseFindMatchClassOrName(-1, EditorLevelObj.groundMidLayer);

        if (EditObj.scrapPassObj != null)
        {
            EditObj.scrapPassObj.setIsSelected(true);
        }
        else if (MidGame.editorLevelObj.objList.childInLine != null)
        {
            MidGame.editorLevelObj.objList.childInLine.setIsSelected(true);
        }

        MidGame.staticMidGame.editorMenuToolsSimple.LoadGMData();

        SetSubState(SUB_STATE.LOADING);
    }

    /// <summary>
    /// Indices 0 to 80 return at once. Others go to the switch, where a value matching no case does
    /// nothing.
    /// </summary>
    public override void callFunction(ButtonActioner actioner)
    {
        int function = ((GenericButtonActioner)actioner).functionIndex;
        if (function >= 0 && function < MenuLoadLevel.QUIT_BUTTON)
        {
            return;
        }

        switch (function)
        {
            case MenuLoadLevel.LOAD_INPUT_BUTTON:
                break;
            case MenuLoadLevel.LOAD_CONFIRM_BUTTON:
                // Copies the input text into the edit file, then loads without overwrite so an
                // existing file still gets the prompt.
                loadInputButton.setEditTextFile();
                DoLoad(false);
                break;
            case MenuLoadLevel.OVERWRITE_BUTTON:
                DoLoad(true);
                break;
            case MenuLoadLevel.CANCEL_OVERWRITE_BUTTON:
                SetSubState(SUB_STATE.REGULAR);
                break;
            case MenuLoadLevel.QUIT_BUTTON:
                ExitMenu();
                break;
        }
    }

    /// <summary>
    /// functionIndex is the pooled button's index. Only play type 0, set for downloaded items, is
    /// loaded.
    /// </summary>
    public override void callFunctionCustomLevel(ButtonActioner actioner)
    {
        int ind = ((GenericButtonActioner)actioner).functionIndex;
        if (levelButtons[ind].GetPlayType() == 0)
        {
            currentItem = levelButtons[ind].item;
            DoLoad(false);
        }
    }

    /// <summary>
    /// Offers the key to each registered button in order and stops at the first that handles it;
    /// otherwise the base menu gets it.
    /// </summary>
    public override bool keyDown(KeyCode keycode)
    {
        for (int i = 0; i < buttonList.Count; i++)
        {
            if (buttonList[i].keyDown(keycode))
            {
                return true;
            }
        }

        return base.keyDown(keycode);
    }

    /// <summary>
    /// Works like keyDown, but with no base fallback, so an unhandled character returns false.
    /// </summary>
    public override bool keyTyped(char character)
    {
        for (int i = 0; i < buttonList.Count; i++)
        {
            if (buttonList[i].keyTyped(character))
            {
                return true;
            }
        }
        return false;
    }
}
