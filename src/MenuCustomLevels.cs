/*
 * Drives a scrolling level browser that queries either a custom-level source or an official source
 * and turns the returned items into a pooled list of level buttons. The custom source filters with
 * toggles, a search box and a sort dropdown; the official source filters with five world toggles.
 * A query starts from StartQuery, NextPage or OnCodeChange, and its results come back through
 * OnQueryResults. OnQueryResults fills the buttons, and ResetButtons then lays them out, wires
 * navigation and sizes the scroll content. Preview images and finished downloads arrive later
 * through OnPreviewResult and OnDownloadFinish, which find their button by comparing items. The
 * flags isQuerying, isPaging and isById, together with levelButtonCount, are shared between these
 * callbacks and the layout code, so each query path sets them before calling ResetButtons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using I2.Loc;
using Rewired;

public sealed class MenuCustomLevels : ScrollUnityPigMenu 
{
    private const int levelButtonMax = 33;

    /// <summary>
    /// Static, so it is shared by every instance. It holds PLAY_MODE or ADD_MODE and decides which
    /// play type codes OnQueryResults and OnDownloadFinish give the buttons.
    /// </summary>
    public static int LevelMode = 0;
    /// <summary>
    /// Also the length of the prefix of levelButtons that ResetButtons shows; pooled buttons past
    /// it are hidden.
    /// </summary>
    private int levelButtonCount = 0; //Number of level buttons actively on screen

    //Sources
    private Toggle toggleAdventure, toggleParty;
    private Toggle toggleFeatured, toggleFavorites, toggleDownloaded, toggleSubscribed;
    private Toggle toggleWorld1, toggleWorld2, toggleWorld3, toggleWorld4, toggleWorld5;
    public const int PLAY_MODE = 0;
    public const int ADD_MODE = 1;
    public const int CUSTOM_SOURCE = 0;
    public const int OFFICIAL_SOURCE = 1;
    /// <summary>
    /// Set once in the constructor. LoadContent looks up only the controls of the chosen source, so
    /// the toggles of the other group stay null and code that touches them has to test LevelSource
    /// first.
    /// </summary>
    private int LevelSource;

    //Settings
    public const int QUIT_BUTTON = 81;
    public const int RETRY_BUTTON = 84;
    /// <summary>
    /// callFunction treats every function index of 85 or more as a filter toggle and reruns the
    /// query, so new toggle indexes have to stay at or above this value; RETRY_BUTTON at 84 sits
    /// just below it.
    /// </summary>
    public const int BOOL_PARTY_BUTTON = 85;
    public const int BOOL_FEATURED_BUTTON = 86;
    public const int BOOL_FAVORITES_BUTTON = 87;
    public const int BOOL_DOWNLOADED_BUTTON = 88;
    public const int BOOL_ADVENTURE_BUTTON = 89;
    public const int BOOL_SUBSCRIBED_BUTTON = 90;
    public const int BOOL_WORLD1_BUTTON = 91;
    public const int BOOL_WORLD2_BUTTON = 92;
    public const int BOOL_WORLD3_BUTTON = 93;
    public const int BOOL_WORLD4_BUTTON = 94;
    public const int BOOL_WORLD5_BUTTON = 95;

    /// <summary>
    /// True while a query is outstanding. It shows the searching-for-more row in the layout and
    /// blocks NextPage.
    /// </summary>
    private bool isQuerying = false;
    /// <summary>
    /// Set only by NextPage, so ResetButtons passes false to UpdateContent while a further page is
    /// being added.
    /// </summary>
    private bool isPaging = false;
    /// <summary>
    /// True after a lookup by code, which stops NextPage from asking for further pages.
    /// </summary>
    private bool isById = false;

    /// <summary>
    /// Pool of buttons, created on demand in OnQueryResults and reused by later queries; entries
    /// past levelButtonCount are kept but hidden.
    /// </summary>
    private List<UnityPigGameButtonCustomLevel> levelButtons = new List<UnityPigGameButtonCustomLevel>();
    /// <summary>
    /// Index into levelButtons of the highlighted button, or -1 for none; ResetButtons clears it
    /// because it undoes the expanded layout.
    /// </summary>
    private int lastSelected = -1;

    private GameObject searchingText;
    private GameObject noneText;
    private TextGroup errorText;
    private GameObject retryButton;

    private SolnoroInputField searchInput;
    private InputField codeInput;

    private UGCItem[] lastItems;
    private UGCItem currentItem;

    private RectTransform searchingForMore;

    private Dropdown sortDrop;
    private LocalizeDropdown sortDropLocal;

    /// <summary>
    /// Search text kept per source; resetMenu writes customSearch back into the input field.
    /// </summary>
    private string customSearch, officialSearch;

    /// <summary>
    /// Most branches test for CUSTOM_SOURCE and treat any other source value as the official
    /// source.
    /// </summary>
    public MenuCustomLevels(string ui, int source)
    {
        uiName = ui;
        LevelSource = source;
        drawRunningGame = true;
        updateGame = true;
        doesTransition = false;
        drawBackgroundSprite = false;

        centerBox = PigGameExpandBack.BOX_TYPE.PINK;
        centerBoxAutoPos = false;
    }

    /// <summary>
    /// Going active grows the pink background to the full screen and shows the UI; going off clears
    /// the EventSystem selection before hiding the UI, so no hidden control keeps focus.
    /// </summary>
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

    public override void MenuUpdate(FrameTime frameTime)
    {
        //UI uses real framerate, so need to manually update
        if (LevelSource == CUSTOM_SOURCE)
        {
            // searchInput exists only for the custom source, because LoadContent looks it up only
            // there.
            searchInput.ForceUpdate();
        }
        base.MenuUpdate(frameTime);
    }

    /// <summary>
    /// A null result leaves the search field unchanged.
    /// </summary>
    private void OnImeResult(string text)
    {
        if (text != null)
        {
            searchInput.text = text;
        }
    }

    /// <summary>
    /// Controls are found by child name under Canvas, so renaming a child in the UI object breaks
    /// the lookup here.
    /// </summary>
    public override void LoadContent()
    {
        base.LoadContent();

        buttonManager = new ButtonPositionManager(this);
        buttonManager.setSpacing(0, (float)PigMenu.buttonSpacing);
        buttonManager.DrawOffset().set((double)CalnoLioBase.GameWidth * 0.6, (double)CalnoLioBase.GameHeight * 0.25);
        setButtonManager(buttonManager);

        searchingText = uiObj.transform.Find("Canvas").Find("SearchingText").gameObject;
        noneText = uiObj.transform.Find("Canvas").Find("NoneText").gameObject;
        errorText = uiObj.transform.Find("Canvas").Find("ErrorText").GetComponent<TextGroup>();
        retryButton = uiObj.transform.Find("Canvas").Find("Retry").gameObject;
        // The retry button reports RETRY_BUTTON to callFunction, which reruns the current query.
        retryButton.GetComponent<UnitySolnoroButton>().Init(new GenericButtonActioner(RETRY_BUTTON), this);

        if (LevelSource == CUSTOM_SOURCE)
        {
            //Need ot init all the places
            toggleAdventure = uiObj.transform.Find("Canvas").Find("ADVENTURE").GetComponent<Toggle>();
            toggleAdventure.GetComponent<UnitySolnoroButton>().Init(new GenericButtonActioner(BOOL_ADVENTURE_BUTTON), this);

            toggleParty = uiObj.transform.Find("Canvas").Find("PARTY").GetComponent<Toggle>();
            toggleParty.GetComponent<UnitySolnoroButton>().Init(new GenericButtonActioner(BOOL_PARTY_BUTTON), this);

            toggleFeatured = uiObj.transform.Find("Canvas").Find("FEATURED").GetComponent<Toggle>();
            toggleFeatured.GetComponent<UnitySolnoroButton>().Init(new GenericButtonActioner(BOOL_FEATURED_BUTTON), this);

            toggleFavorites = uiObj.transform.Find("Canvas").Find("FAVORITES").GetComponent<Toggle>();
            toggleFavorites.GetComponent<UnitySolnoroButton>().Init(new GenericButtonActioner(BOOL_FAVORITES_BUTTON), this);

            toggleDownloaded = uiObj.transform.Find("Canvas").Find("DOWNLOADED").GetComponent<Toggle>();
            toggleDownloaded.GetComponent<UnitySolnoroButton>().Init(new GenericButtonActioner(BOOL_DOWNLOADED_BUTTON), this);

            toggleSubscribed = uiObj.transform.Find("Canvas").Find("SUBSCRIBED").GetComponent<Toggle>();
            toggleSubscribed.GetComponent<UnitySolnoroButton>().Init(new GenericButtonActioner(BOOL_SUBSCRIBED_BUTTON), this);

            searchInput = uiObj.transform.Find("Canvas").Find("SearchInput").GetComponent<SolnoroInputField>();
            // Fires on every edit, so each keystroke restarts the query from the first page.
            searchInput.onValueChanged.AddListener(OnSearchChange);

            sortDrop = uiObj.transform.Find("Canvas").Find("Sort").GetComponent<Dropdown>();
            sortDrop.onValueChanged.AddListener(OnSortChange);
            sortDropLocal = sortDrop.GetComponent<LocalizeDropdown>();
        }
        else
        {
            // The official source gets five world toggles instead of the custom filters.
            toggleWorld1 = uiObj.transform.Find("Canvas").Find("World1").GetComponent<Toggle>();
            toggleWorld1.GetComponent<UnitySolnoroButton>().Init(new GenericButtonActioner(BOOL_WORLD1_BUTTON), this);
            toggleWorld2 = uiObj.transform.Find("Canvas").Find("World2").GetComponent<Toggle>();
            toggleWorld2.GetComponent<UnitySolnoroButton>().Init(new GenericButtonActioner(BOOL_WORLD2_BUTTON), this);
            toggleWorld3 = uiObj.transform.Find("Canvas").Find("World3").GetComponent<Toggle>();
            toggleWorld3.GetComponent<UnitySolnoroButton>().Init(new GenericButtonActioner(BOOL_WORLD3_BUTTON), this);
            toggleWorld4 = uiObj.transform.Find("Canvas").Find("World4").GetComponent<Toggle>();
            toggleWorld4.GetComponent<UnitySolnoroButton>().Init(new GenericButtonActioner(BOOL_WORLD4_BUTTON), this);
            toggleWorld5 = uiObj.transform.Find("Canvas").Find("World5").GetComponent<Toggle>();
            toggleWorld5.GetComponent<UnitySolnoroButton>().Init(new GenericButtonActioner(BOOL_WORLD5_BUTTON), this);
        }

        // Placeholder row inside the scroll content, placed after the last button while more
        // results are loading.
        searchingForMore = scrollRect.content.Find("SearchingForMore") as RectTransform;

        backButton = uiObj.transform.Find("Canvas").Find("Back").GetComponent<UnitySolnoroButton>();
        backButton.Init(new GoBackMenuActioner(), this);
        backButton.SetActivateSound(77);
        backSprite.SetColor(0f, 0f, 0f, 0.7f);

        // Kept hidden until SetState moves the menu to STATE_ACTIVE.
        uiObj.SetActive(false);

        // Marks a query as pending so the first layout shows the searching state; resetMenu then
        // starts the actual query.
        isQuerying = true; isById = false;
        searchingText.SetActive(true);
    }

    private void OnSortChange(int newValue)
    {
        // Any change of sort order restarts the listing from the first page.
        StartQuery();
    }

    private void OnSearchChange(string newSearch)
    {
        if (LevelSource == OFFICIAL_SOURCE)
        {
            officialSearch = newSearch;
        }
        else
        {
            customSearch = newSearch;
        }
        // The text is stored for the current source before the query restarts.
        StartQuery();
    }

    private void OnCodeChange(string newCode)
    {
        //It will change easier like this
        isQuerying = true; isById = true;
        searchingText.SetActive(true);
        levelButtonCount = 0;
        // The list is cleared at once, so old results don't stay visible while the lookup runs.
        ResetButtons();

        PigEatBallGame.CustomLevels.QueryId(OnQueryResults, OnPreviewResult, newCode);
    }

    /// <summary>
    /// Items with an empty filename are skipped, so button indexes can differ from item indexes:
    /// items [a, empty, c] give button 0 = a and button 1 = c.
    /// </summary>
    private void OnQueryResults(QueryResponse response, UGCItem[] items)
    {
        isQuerying = false;
        searchingText.SetActive(false);
        lastItems = items;
        levelButtonCount = 0;

        if (response.resultOK)
        {
            for (int i = 0; i < items.Length; i++)
            {
                if (!string.IsNullOrEmpty(items[i].filename))
                {
                    // The pool grows only when the results need more buttons than it has;
                    // otherwise an existing button is reused.
                    if (levelButtonCount >= levelButtons.Count)
                    {
                        levelButtons.Add(UnityEngine.Object.Instantiate(GLTexture.AssetBundle.LoadAsset<GameObject>("LevelButton")).GetComponent<UnityPigGameButtonCustomLevel>());
                        levelButtons[levelButtonCount].Init(this, levelButtonCount, 128);
                        levelButtons[levelButtonCount].transform.SetParent(scrollRect.content, false);
                        (levelButtons[levelButtonCount].transform as RectTransform).anchoredPosition = new Vector2(0, -64 - levelButtonCount * 128);
                        levelButtons[levelButtonCount].gameObject.SetActive(false);
                        // The actioner carries the button index, which callFunctionCustomLevel
                        // uses to pick the button out of levelButtons.
                        levelButtons[levelButtonCount].GetComponent<UnitySolnoroButton>().Init(new CustomLevelButtonActioner(levelButtonCount), this);
                    }
                    levelButtons[levelButtonCount].item = items[i];
                    if (LevelSource == CUSTOM_SOURCE)
                    {
                        levelButtons[levelButtonCount].setName(items[i].title);
                    }
                    else
                    {
                        // Official titles are localization terms, so they are resolved through
                        // ScriptLocalization first.
                        levelButtons[levelButtonCount].setName(ScriptLocalization.Get(items[i].title));
                    }
                    levelButtons[levelButtonCount].setOwner(items[i].ownerName);
                    levelButtons[levelButtonCount].setId(items[i].code);
                    levelButtons[levelButtonCount].SetImage(items[i].preview);
                    // Stars are truncated to an int, so 3.9 shows as 3.
                    levelButtons[levelButtonCount].SetRating((int)items[i].stars);
                    levelButtons[levelButtonCount].SetRatingEnabled(false);
                    // Play type codes read by callFunctionCustomLevel: 0 starts the level, 1
                    // downloads it and 2 adds it to the playlist. In add mode a downloaded item
                    // gets 2, and in play mode it gets 0.
                    if (LevelMode == ADD_MODE)
                    {
                        levelButtons[levelButtonCount].SetPlayType(lastItems[i].downloaded ? 2 : 1);
                    }
                    else
                    {
                        levelButtons[levelButtonCount].SetPlayType(items[i].downloaded ? 0 : 1);
                    }
                    levelButtonCount++;
                }
            }
        }
        else
        {
            // On failure levelButtonCount stays 0, so ResetButtons hides every button; the visible
            // error text also keeps the none text hidden.
            errorText.SetText(response.error, new object[] { });
            errorText.gameObject.SetActive(true);
            retryButton.SetActive(true);
        }
        
        // Runs while isPaging is still set, so a paged result is passed to UpdateContent as false
        // before the flag is cleared.
        ResetButtons();

        isPaging = false;

        // Buttons not yet started get staggered delays that grow by a shrinking gap: 0, 50, 95,
        // 135, 170 and so on, since the gap drops by 5 each time.
        float startupDelay = 0f;
        float delayGap = 50f;
        float gapShrink = 5f;
        for (int j = 0; j < buttonList.Count; j++)
        {
            if (buttonList[j] != null)
            {
                PigGameButton pigGameButton = (PigGameButton)buttonList[j];
                if (!pigGameButton.hasDoneStartup)
                {
                    pigGameButton.DoStartup(startupDelay);
                    startupDelay += delayGap;
                    delayGap -= gapShrink;
                }
            }
        }

    }

    /// <summary>
    /// The loaded preview is matched by comparing items with == against each visible button, and
    /// the matching button shows the new image.
    /// </summary>
    private void OnPreviewResult(bool resultOK, UGCItem item)
    {
        for (int i = 0; i < levelButtonCount; i++)
        {
            if (levelButtons[i].item == item)
            {
                levelButtons[i].item = item;
                //Hopefully this doesnt happen much
                levelButtons[i].SetImage(item.preview);
            }
        }
    }

    /// <summary>
    /// Rebuilds the visible list from levelButtonCount and the current flags; every query path
    /// calls it after changing them.
    /// </summary>
    private void ResetButtons()
    {
        buttonList.Clear();
        buttonManager.reset();

        int count = 0;

        // Drops the highlight first, because UpdateSelected had spread the buttons apart and the
        // loop below puts them back on the plain 128 grid.
        if (lastSelected != -1)
        {
            levelButtons[lastSelected].SetSelected(false);
            lastSelected = -1;
        }

        for (int i = 0; i < levelButtonCount; i++)
        {
            levelButtons[i].gameObject.SetActive(true);

            // Explicit navigation: left goes to the first filter toggle. Up goes to the previous
            // button, or for the first button to the sort dropdown or the back button. Down goes
            // to the next button, or from the last button to the back button.
            Navigation n = new Navigation();
            n.mode = Navigation.Mode.Explicit;
            if (LevelSource == CUSTOM_SOURCE)
            {
                n.selectOnLeft = toggleAdventure;
            }
            else
            {
                n.selectOnLeft = toggleWorld1;
            }
            if (i > 0)
            {
                n.selectOnUp = levelButtons[i-1].GetComponent<Selectable>();
            }
            else
            {
                if (LevelSource == CUSTOM_SOURCE)
                {
                    n.selectOnUp = sortDrop.GetComponent<Selectable>();
                }
                else
                {
                    n.selectOnUp = backButton.button;
                }
            }
            if (i < levelButtonCount - 1) { n.selectOnDown = levelButtons[i + 1].GetComponent<Selectable>(); }
            else { n.selectOnDown = backButton.button; }
            levelButtons[i].GetComponent<Selectable>().navigation = n;

            (levelButtons[i].transform as RectTransform).anchoredPosition = new Vector2(0, -64 - i * 128);
            count++;
        }

        for (int i = levelButtonCount; i < levelButtons.Count; i++)
        {
            // Pooled buttons beyond the current results are hidden, not destroyed.
            levelButtons[i].gameObject.SetActive(false);
        }

        // While more results are loading, the searching row takes one extra slot. With 3 buttons
        // it sits at -64 - 384 = -448 and the content is 512 high.
        if (levelButtonCount > 0 && isQuerying)
        {
            searchingForMore.gameObject.SetActive(true);
            searchingForMore.anchoredPosition = new Vector2(0, -64 - levelButtonCount * 128);

            scrollRect.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 128 * (levelButtonCount + 1));
        }
        else
        {
            searchingForMore.gameObject.SetActive(false);
            scrollRect.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 128 * levelButtonCount);
        }

        solnoroScrollRect.UpdateContent(!isPaging);

        // The none text appears only when there are no buttons, no query is pending and no error
        // is shown.
        if ((levelButtonCount == 0) && (!isQuerying) && (!errorText.gameObject.activeSelf))
        {
            noneText.SetActive(true);
        }
        else
        {
            noneText.SetActive(false);
        }
    }

    public override void resetMenu()
    {
        base.resetMenu();

        if (LevelSource == CUSTOM_SOURCE)
        {
            toggleFavorites.gameObject.SetActive(false);
            toggleSubscribed.gameObject.SetActive(false);

            // The terms are added in this order because sortDrop.value is passed to the queries as
            // an index: 0 is vote, 1 is date and 2 is subscription.
            sortDropLocal._Terms.Clear();
            sortDropLocal._Terms.Add("Menu_Dropdown_Vote");
            sortDropLocal._Terms.Add("Menu_Dropdown_Date");
            sortDropLocal._Terms.Add("Menu_Dropdown_Subscription");
            sortDropLocal.UpdateLocalization();

            searchInput.text = customSearch;
        }

        // Shows whatever is left from the last query, before the new query clears it.
        ResetButtons();

        MidGame.backAreaPink.SetAlpha(0f);
        MidGame.backAreaPink.DrawOffset(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
        MidGame.backAreaPink.setSize(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);

        // The menu is made active before the query starts so the searching state is visible.
        SetState(STATE_ACTIVE);

        StartQuery();
        // StartQuery has just set levelButtonCount to 0, so focus lands on the first filter toggle
        // here.
        SnapToFirstButton();
    }

    public override void SnapToFirstButton()
    {
        //Force Ui
        if ((levelButtonCount > 0))
        {
            // The first level button takes focus when any are shown; otherwise focus goes to the
            // first toggle of the current source.
            EventSystem.current.SetSelectedGameObject(levelButtons[0].gameObject);
        }
        else
        {
            if (LevelSource == CUSTOM_SOURCE)
            {
                EventSystem.current.SetSelectedGameObject(toggleAdventure.gameObject);
            }
            else
            {
                EventSystem.current.SetSelectedGameObject(toggleWorld1.gameObject);
            }
        }
    }

    /// <summary>
    /// The selected button gets 64 extra space above and below it. Selecting button 1 of 3 places
    /// the buttons at -64, -256 and -448 instead of -64, -192 and -320.
    /// </summary>
    public override void UpdateSelected(int i)
    {
        if (lastSelected != -1)
        {
            levelButtons[lastSelected].SetSelected(false);
        }
        levelButtons[i].SetSelected(true);
        float pos = -64;
        for (int j = 0; j < levelButtonCount; j++)
        {
            if (j == i)
            {
                pos -= 64;
            }
            (levelButtons[j].transform as RectTransform).anchoredPosition = new Vector2(0, pos);
            if (j == i)
            {
                pos -= 64 + 128;
            }
            else
            {
                pos -= 128;
            }
        }

        if (levelButtonCount > 0 && isQuerying)
        {
            searchingForMore.gameObject.SetActive(true);
            // The searching row and the content height each move one row further to make room for
            // the expanded button.
            searchingForMore.anchoredPosition = new Vector2(0, -64 - (levelButtonCount + 1) * 128);

            scrollRect.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 128 * (levelButtonCount + 2));
        }
        else
        {
            searchingForMore.gameObject.SetActive(false);
            scrollRect.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 128 * (levelButtonCount + 1));
        }

        lastSelected = i;
    }

    /// <summary>
    /// Callback passed to DownloadItem. An item still not downloaded gets type 3, which
    /// callFunctionCustomLevel treats as downloadable again. The name is set from the raw title,
    /// without localization.
    /// </summary>
    public void OnDownloadFinish(bool resultOK, UGCItem item)
    {
        for (int i = 0; i < levelButtonCount; i++)
        {
            if (levelButtons[i].item == item)
            {
                levelButtons[i].item = item;
                if (LevelMode == PLAY_MODE)
                {
                    levelButtons[i].SetPlayType(item.downloaded ? 0 : 3);
                }
                else
                {
                    levelButtons[i].SetPlayType(item.downloaded ? 2 : 3);
                }
                levelButtons[i].setName(item.title);
            }
        }
    }

    public override void NextPage()
    {
        // Paging is only for the custom source, and not while another query runs or after a lookup
        // by code.
        if (LevelSource == CUSTOM_SOURCE && !isQuerying && !isById && searchInput.text.Length >= 0)
        {
            // TryNextPage reports whether a page was requested; the flags and layout change only
            // when it was.
            if (PigEatBallGame.CustomLevels.TryNextPage(OnQueryResults, OnPreviewResult,
                toggleAdventure.isOn, toggleParty.isOn, toggleFeatured.isOn,
                toggleFavorites.isOn, toggleDownloaded.isOn, toggleSubscribed.isOn,
                searchInput.text, sortDrop.value))
            {
                isQuerying = true; isPaging = true;
                ResetButtons();
            }
        }
    }

    private void StartQuery()
    {
        // A normal query always clears any earlier lookup by code.
        isById = false;
        if (LevelSource == CUSTOM_SOURCE && searchInput.text.Length > 0 && searchInput.text.Length < 0)
        {
            isQuerying = false;
            errorText.SetText("Menu_Text_NotChars");
            errorText.gameObject.SetActive(true);
            retryButton.SetActive(false);
            searchingText.SetActive(false);
            levelButtonCount = 0;
            ResetButtons();
        }
        else
        {
            // Clears the error state and the list, then asks the source for the first page.
            isQuerying = true;
            errorText.gameObject.SetActive(false);
            retryButton.SetActive(false);
            searchingText.SetActive(true);
            levelButtonCount = 0;
            ResetButtons();

            if (LevelSource == CUSTOM_SOURCE)
            {
                PigEatBallGame.CustomLevels.QueryAll(OnQueryResults, OnPreviewResult,
                    toggleAdventure.isOn, toggleParty.isOn, toggleFeatured.isOn,
                    toggleFavorites.isOn, toggleDownloaded.isOn, toggleSubscribed.isOn,
                    searchInput.text, sortDrop.value);
            }
            else
            {
                // The official query always searches party levels with no adventure levels, empty
                // text and sort 1, and filters only by the world toggles.
                SolnoroLevelSearch.Instance.QueryAllTitled(OnQueryResults, OnPreviewResult,
                    findAdventure: false, findParty: true, 
                //Just True for all but them changing everything
                    world1: toggleWorld1.isOn, world2: toggleWorld2.isOn, world3: toggleWorld3.isOn, 
                    world4: toggleWorld4.isOn, world5: toggleWorld5.isOn, 
                    searchText: string.Empty, sort: 1
                );
            }
        }
    }

    public override void callFunctionCustomLevel(ButtonActioner actioner)
    {
        int functionIdx = ((GenericButtonActioner)actioner).functionIndex;
        // Dispatches on the button's play type: 0 starts the level, 1 or 3 starts a download, and
        // 2 adds the item to the playlist.
        if (levelButtons[functionIdx].GetPlayType() == 0)
        {
            //Yellow
            currentItem = levelButtons[functionIdx].item;
            StartLevel();
        }
        else if (levelButtons[functionIdx].GetPlayType() == 1 || levelButtons[functionIdx].GetPlayType() == 3)
        {
            //Blue
            levelButtons[functionIdx].SetPlayType(4);
            PigEatBallGame.CustomLevels.DownloadItem(levelButtons[functionIdx].item, OnDownloadFinish, levelButtons[functionIdx]);
        }
        else if (levelButtons[functionIdx].GetPlayType() == 2)
        {
            //Orange
            currentItem = levelButtons[functionIdx].item;
            // After the level is added to the playlist menu, the back button is fired to leave
            // this menu.
            MidGame.staticMidGame.startGameMenu.frontMenu.GetPlaylistMenu().AddLevel(currentItem);
            backButton.GetComponent<UnitySolnoroButton>().OnActionNow();
        }
    }

    public override void callFunction(ButtonActioner actioner)
    {
        int functionIdx = ((GenericButtonActioner)actioner).functionIndex;
        // Every toggle index is 85 or higher, so any toggle change and a retry both rerun the
        // query.
        if (functionIdx >= BOOL_PARTY_BUTTON)
        {
            StartQuery();
        }
        else if (functionIdx == RETRY_BUTTON)
        {
            StartQuery();
        }
    }

    private void StartLevel()
    {
        // Does the same cleanup as STATE_OFF, but without changing the menu state, before handing
        // the item to StartLevelFirst.
        EventSystem.current.SetSelectedGameObject(null);
        uiObj.SetActive(false);
        MouseCursor.unityCursor = null;
        PigEatBallGame.CustomLevels.StartLevelFirst(currentItem);
    }
}
