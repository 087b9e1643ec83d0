/*
 * Runs a scrolling editor screen that searches daily custom levels and lets the user pick one to
 * open in the daily add menu. A Find or FindDup press starts a date-range query from the two input
 * fields. FindUnused starts an unused-level query, and UpdateNext asks for the next empty daily
 * date. Results arrive through OnQueryResults and previews through OnPreviewResult. Result buttons
 * are pooled in levelButtons and reused across searches, with levelButtonCount marking how many
 * are live; ResetButtons rebuilds layout, navigation and scroll size from that count and
 * isQuerying.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Rewired;

public sealed class MenuDailyLevelEditor : ScrollUnityPigMenu
{
	public static int LevelMode = PLAY_MODE;

	private const int levelButtonMax = 33;

	/// <summary>
	/// Number of leading entries in levelButtons that hold current results; entries past it stay
	/// pooled but hidden.
	/// </summary>
	private int levelButtonCount = 0;
	/// <summary>
	/// Grows only when a result set needs more buttons than were ever created; buttons are never
	/// removed, so a later, smaller result reuses the first slots.
	/// </summary>
	private List<UnityPigGameButtonCustomLevel> levelButtons = new List<UnityPigGameButtonCustomLevel>();

	private MenuDailyLevelAdd dailyAddMenu;
	private GoToMenuActioner addActioner;
	/// <summary>
	/// Index into levelButtons of the row drawn as selected, or -1 when none is.
	/// </summary>
	private int lastSelected = -1;

	public const int PLAY_MODE = 0;
	public const int ADD_MODE = 1;

	public const int QUIT_BUTTON = 81;
	public const int UPDATE_NEXT_BUTTON = 85;
	public const int FIND_BUTTON = 86;
	public const int FIND_DUP_BUTTON = 87;
	public const int FIND_UNUSED_BUTTON = 88;
	public const int RETRY_BUTTON = 90;

	/// <summary>
	/// True from starting a query or page request until its result arrives; it blocks NextPage and
	/// makes ResetButtons show the SearchingForMore row.
	/// </summary>
	private bool isQuerying;
	/// <summary>
	/// Set by NextPage and cleared in OnQueryResults; ResetButtons passes its negation to
	/// UpdateContent.
	/// </summary>
	private bool isPaging;
	private bool isById;

	private GameObject searchingText;
	private GameObject noneText;
	private GameObject errorText;

	private SolnoroInputField fromInput;
    private SolnoroInputField toInput;

    private Text nextDateText;

	UGCItem[] lastItems;
	/// <summary>
	/// Item last chosen from the list and handed to CustomLevels.SetCurrentLevel.
	/// </summary>
	UGCItem currentItem;

	private RectTransform searchingForMore;

	public MenuDailyLevelEditor()
		: base()
	{
		this.uiName = "DailySearchUI";
		this.drawRunningGame = true;
		this.updateGame = true;
		this.doesTransition = false;
		this.drawBackgroundSprite = false;
		this.centerBox = PigGameExpandBack.BOX_TYPE.PINK;
		this.centerBoxAutoPos = false;
	}

	public override void SetState(int newState)
	{
		base.SetState(newState);
		switch (this.currentState)
		{
			case STATE_TRANSITION_ON:
				break;
			case STATE_WAIT:
				MidGame.backAreaPink.SetTargetPos((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f * 1f);
				MidGame.backAreaPink.SetTargetSize((float)CalnoLioBase.GameWidth * 1f, (float)CalnoLioBase.GameHeight * 1f);
				this.uiObj.SetActive(true);
				MouseCursor.unityCursor = this.cursor;
				break;
			case STATE_DONE:
				EventSystem.current.SetSelectedGameObject(null);
				this.uiObj.SetActive(false);
				MouseCursor.unityCursor = null;
				break;
		}
	}

	public override void MenuUpdate(FrameTime frameTime)
	{
		this.fromInput.ForceUpdate();
		this.toInput.ForceUpdate();
		base.MenuUpdate(frameTime);
	}

	public override IEnumerator PreLoadContent()
	{
		yield return base.PreLoadContent();

		// The add menu is created, preloaded, parented and loaded here because LoadContent builds
		// addActioner around dailyAddMenu, so this must finish before LoadContent runs.
		dailyAddMenu = new MenuDailyLevelAdd();
		yield return dailyAddMenu.PreLoadContent();
		dailyAddMenu.setParentMenu(this);
		dailyAddMenu.LoadContent();
	}

	public override void LoadContent()
	{
		base.LoadContent();

		addActioner = new GoToMenuActioner(dailyAddMenu);
		addActioner.setMenu(this);

		this.buttonManager = new ButtonPositionManager(this);
		this.buttonManager.setSpacing(0f, PigMenu.buttonSpacing);
		this.buttonManager.DrawOffset().set(CalnoLioBase.GameWidth * 0.6, CalnoLioBase.GameHeight * 0.25);
		this.setButtonManager(this.buttonManager);

		searchingText = uiObj.transform.Find("Canvas").Find("SearchingText").gameObject;
		noneText = uiObj.transform.Find("Canvas").Find("NoneText").gameObject;
		errorText = uiObj.transform.Find("Canvas").Find("ErrorText").gameObject;

		uiObj.transform.Find("Canvas").Find("UpdateNext").GetComponent<UnitySolnoroButton>().Init(
			new GenericButtonActioner(UPDATE_NEXT_BUTTON),
			this);
		uiObj.transform.Find("Canvas").Find("Find").GetComponent<UnitySolnoroButton>().Init(
			new GenericButtonActioner(FIND_BUTTON),
			this);
        uiObj.transform.Find("Canvas").Find("FindDup").GetComponent<UnitySolnoroButton>().Init(
            new GenericButtonActioner(FIND_DUP_BUTTON),
            this);
        uiObj.transform.Find("Canvas").Find("FindUnused").GetComponent<UnitySolnoroButton>().Init(
            new GenericButtonActioner(FIND_UNUSED_BUTTON),
            this);

        fromInput = uiObj.transform.Find("Canvas").Find("FromInput").GetComponent<SolnoroInputField>();
        toInput = uiObj.transform.Find("Canvas").Find("ToInput").GetComponent<SolnoroInputField>();

        // Both fields are written as month/day/year without zero padding: the from field gets the
        // CustomLevels date and the to field gets that date plus one calendar month.
        DateTime date = PigEatBallGame.CustomLevels.GetDate();
        fromInput.text = date.Month + "/" + date.Day + "/" + date.Year;
        date = date.AddMonths(1);
        toInput.text = date.Month + "/" + date.Day + "/" + date.Year;

        nextDateText = uiObj.transform.Find("Canvas").Find("NextDate").GetComponent<Text>();

		// Placeholder row inside the scroll content, moved below the last result while more
		// results are being fetched.
		searchingForMore = scrollRect.content.Find("SearchingForMore") as RectTransform;

		this.backButton = uiObj.transform.Find("Canvas").Find("Back").GetComponent<UnitySolnoroButton>();
		this.backButton.Init(new GoBackMenuActioner(), this);
		this.backButton.SetActivateSound(77);
		this.backSprite.SetColor(0f, 0f, 0f, 0.7f);

		uiObj.SetActive(false);

		isQuerying = false;
		isById = false;
		searchingText.SetActive(false);
	}

	void OnNextDateResult(string date)
	{
		nextDateText.text = date;
	}

	void UpdateNextDate()
	{
		// The found date arrives later through OnNextDateResult, which writes it into the NextDate
		// text.
		PigEatBallGame.CustomLevels.QueryNextEmptyDaily(OnNextDateResult);
	}

	void OnQueryResults(QueryResponse response, UGCItem[] items)
	{
		// Clearing isQuerying before ResetButtons runs hides the SearchingForMore row and lets
		// NextPage request another page.
		isQuerying = false;
		searchingText.SetActive(false);

		lastItems = items;

		// The count restarts at zero and is rebuilt from this items array, and only items with a
		// non-empty filename get a button, so a failed response leaves the list empty.
		levelButtonCount = 0;
		if (response.resultOK)
		{
			for (int i = 0; i < items.Length; ++i)
			{
				if (!string.IsNullOrEmpty(items[i].filename))
				{
					// A new button is made only when every pooled one is already in use; it starts
					// hidden, and its actioner carries its index, which callFunctionCustomLevel
					// later uses to find it.
					if(levelButtonCount >= levelButtons.Count)
					{
						GameObject levelButtonPrefab = GLTexture.AssetBundle.LoadAsset<GameObject>("LevelButton");
						UnityPigGameButtonCustomLevel button = GameObject.Instantiate<GameObject>(levelButtonPrefab).GetComponent<UnityPigGameButtonCustomLevel>();
						button.Init(this, levelButtonCount, 128);
						button.transform.SetParent(scrollRect.content, false);
						(button.transform as RectTransform).anchoredPosition = new Vector2(0f, -64 - levelButtonCount * 128);
						button.gameObject.SetActive(false);
						button.GetComponent<UnitySolnoroButton>().Init(new CustomLevelButtonActioner(levelButtonCount), this);
						levelButtons.Add(button);
					}
					// Each button is refilled from its item; SetPlayType(2) is the value
					// callFunctionCustomLevel checks before opening the add menu.
					levelButtons[levelButtonCount].item = items[i];
					levelButtons[levelButtonCount].setName(items[i].title);
					levelButtons[levelButtonCount].setOwner(items[i].daily);
					levelButtons[levelButtonCount].setId(items[i].code);
					levelButtons[levelButtonCount].SetImage(items[i].preview);
					levelButtons[levelButtonCount].SetRating((int)items[i].stars);
					levelButtons[levelButtonCount].SetPlayType(2);
					++levelButtonCount;
				}
			}
		}
		else
		{
			// This is the only place the error text is shown; it is hidden again only in
			// resetMenu.
			errorText.SetActive(true);
		}

		ResetButtons();

		// isPaging is cleared only after ResetButtons has run, so a result that follows NextPage
		// still passes false to UpdateContent.
		isPaging = false;
		// Buttons not yet started get staggered startup offsets whose gap shrinks by 5 each time:
		// 0, 50, 95, 135, 170, and so on.
		float startY = 0f;
		float startSpeed = 50f;
		float subY = 5f;
		for (int i = 0; i < this.buttonList.Count; ++i)
		{
			if (buttonList[i] != null)
			{
				PigGameButton pgb = (PigGameButton)buttonList[i];
				if (!pgb.hasDoneStartup)
				{
					pgb.DoStartup(startY);
					startY += startSpeed;
					startSpeed -= subY;
				}
			}
		}
	}

	void OnPreviewResult(bool resultOK, UGCItem item)
	{
		// Matches by reference and only among live buttons, so a preview for an item no longer
		// listed is dropped.
		for(int i = 0; i < levelButtonCount; ++i)
		{
			if(levelButtons[i].item == item)
			{
				levelButtons[i].SetImage(item.preview);
			}
		}
	}

	void ResetButtons()
	{
		this.buttonList.Clear();
		this.buttonManager.reset();
		int count = 0;
		// The old highlight is cleared first, since its index may point at a row this rebuild
		// hides or refills.
		if (lastSelected != -1)
		{
			levelButtons[lastSelected].SetSelected(false);
			lastSelected = -1;
		}
		for (int level = 0; level < levelButtonCount; level++)
		{
			// Each live row is shown and placed 128 units apart starting at -64, which also undoes
			// any shift made by UpdateSelected; row 2 lands at -64 - 2*128 = -320.
			levelButtons[level].gameObject.SetActive(true);
			// Explicit navigation links each row to its neighbours; the first row has no up target
			// and the last row's down target is the back button.
			Navigation nav = new Navigation();
			nav.mode = Navigation.Mode.Explicit;
			if (level > 0)
			{
				nav.selectOnUp = levelButtons[level - 1].GetComponent<Selectable>();
			}
			if(level < levelButtonCount - 1)
				nav.selectOnDown = levelButtons[level + 1].GetComponent<Selectable>();
			else
				nav.selectOnDown = backButton.button;
			levelButtons[level].GetComponent<Selectable>().navigation = nav;
			(levelButtons[level].transform as RectTransform).anchoredPosition = new Vector2(0f, -64 - level * 128);
			count++;
		}
		for (int level = levelButtonCount; level < levelButtons.Count; level++)
		{
			levelButtons[level].gameObject.SetActive(false);
		}

		// While a search runs and rows exist, SearchingForMore takes the next slot and the content
		// grows by one row: with 3 rows it sits at -448 and the content is 512 tall, otherwise
		// 384.
		if(levelButtonCount > 0 && isQuerying)
		{
			searchingForMore.gameObject.SetActive(true);
			searchingForMore.anchoredPosition = new Vector2(0f, -64 - levelButtonCount * 128);
			this.scrollRect.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 128 * (levelButtonCount + 1));
		}
		else
		{
			searchingForMore.gameObject.SetActive(false);
			this.scrollRect.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 128 * (levelButtonCount));
		}
		this.solnoroScrollRect.UpdateContent(!isPaging);

		// The none text shows only when nothing is listed and no search is pending.
		if (levelButtonCount > 0 || isQuerying)
			noneText.SetActive(false);
		else
			noneText.SetActive(true);

		this.LinkAllButtonsVertically();
	}

	public override void resetMenu()
	{
        base.resetMenu();

        this.errorText.SetActive(false);

		this.ResetButtons();

		// The pink back area is snapped to half screen at zero alpha here, and the STATE_WAIT call
		// below then gives it full-screen targets.
		MidGame.backAreaPink.SetAlpha(0f);
		MidGame.backAreaPink.DrawOffset((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f);
		MidGame.backAreaPink.setSize((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f);

		this.SetState(STATE_WAIT);
		// Focus lands on the back button because SnapToFirstButton is overridden that way, which
		// also works when the list is empty.
		this.SnapToFirstButton();
	}

	public override void SnapToFirstButton()
	{
		EventSystem.current.SetSelectedGameObject(this.backButton.gameObject);
	}

	public override void UpdateSelected(int i)
	{
		if (lastSelected != -1)
		{
			levelButtons[lastSelected].SetSelected(false);
		}
		levelButtons[i].SetSelected(true);
		// The selected row gets 64 extra units above and below, and later rows shift down 128:
		// with i = 1, row 0 stays at -64, row 1 moves to -256 and row 2 to -448 instead of -320.
		float y = -64f;
		for (int level = 0; level < levelButtonCount; level++)
		{
			if(level == i)
				y -= 64;
			(levelButtons[level].transform as RectTransform).anchoredPosition = new Vector2(0f, y);
			if (level == i)
				y -= 128 + 64;
			else
				y -= 128;
		}
		// Content and SearchingForMore are sized for one extra row to fit the expanded selection.
		if(levelButtonCount > 0 && isQuerying)
		{
			searchingForMore.gameObject.SetActive(true);
			searchingForMore.anchoredPosition = new Vector2(0f, -64 - (levelButtonCount + 1) * 128);
			this.scrollRect.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 128 * (levelButtonCount + 2));
		}
		else
		{
			searchingForMore.gameObject.SetActive(false);
			this.scrollRect.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 128 * (levelButtonCount + 1));
		}

		lastSelected = i;
	}

	public override void NextPage()
	{
		// A page request is refused while a query is running or isById is set; the flags and the
		// SearchingForMore row change only if TryNextPage accepts it.
		if(!isQuerying && !isById)
		{
			if(PigEatBallGame.CustomLevels.TryNextPage(OnQueryResults, OnPreviewResult, false))
			{
				isQuerying = true;
				isPaging = true;
				ResetButtons();
			}
		}
	}

	void StartRangeQuery()
	{
		// The list is cleared and the searching text shown at once, so stale rows vanish before
		// the query returns; the field text is passed as typed.
		isQuerying = true;
		isById = false;
		searchingText.SetActive(true);

		levelButtonCount = 0;
		ResetButtons();


		PigEatBallGame.CustomLevels.QueryDailyRange(OnQueryResults, OnPreviewResult, fromInput.text, toInput.text);
	}

	void StartQuery()
	{
		isQuerying = true;
		isById = false;
		searchingText.SetActive(true);

		levelButtonCount = 0;
		ResetButtons();
        PigEatBallGame.CustomLevels.QueryAllUnused(OnQueryResults, OnPreviewResult);
	}

	public override void callFunctionCustomLevel(ButtonActioner actioner)
	{
		// The function index is the button's slot in levelButtons, assigned when the button was
		// pooled.
		int level = ((GenericButtonActioner)actioner).functionIndex;
		if (levelButtons[level].GetPlayType() == 2)
		{
			currentItem = levelButtons[level].item;
			PigEatBallGame.CustomLevels.SetCurrentLevel(currentItem);
			addActioner.activate();
		}
	}

	public override void callFunction(ButtonActioner actioner)
	{
		switch (((GenericButtonActioner)actioner).functionIndex)
		{
			case UPDATE_NEXT_BUTTON:
				this.UpdateNextDate();
				break;
			case FIND_BUTTON:
				StartRangeQuery();
				break;
			// FindDup runs the same range query as Find.
			case FIND_DUP_BUTTON:
				StartRangeQuery();
				break;
			case FIND_UNUSED_BUTTON:
				StartQuery();
				break;
		}
	}
}
