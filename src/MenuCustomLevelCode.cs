/*
 * Looks up custom levels by a typed code and lists the matches as scrollable level cards. Each
 * edit to the code field runs OnCodeChange, which bumps a version counter and queries the custom
 * level service; only a reply whose version still matches reaches OnQueryResults, which fills a
 * reusable pool of level buttons, and ResetButtons then shows, positions and links them. Clicking
 * a card goes through callFunctionCustomLevel, which starts the level, starts a download (finished
 * by OnDownloadFinish) or adds it to the playlist, depending on the card's play type and the
 * static LevelMode. LoadContent must run before the other members, since it is what finds every UI
 * object they use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public sealed class MenuCustomLevelCode : ScrollUnityPigMenu
{
	/// <summary>
	/// Static, so it is shared by every instance; when it is 1, downloaded levels get play type 2
	/// (add to playlist) instead of 0 (start).
	/// </summary>
	public static int LevelMode = MenuCustomLevelCode.PLAY_MODE;

	public const int PLAY_MODE = 0;

	public const int ADD_MODE = 1;

	private const int levelButtonMax = 33;

	/// <summary>
	/// Number of pool entries holding current results; entries at or past this index are hidden,
	/// never destroyed.
	/// </summary>
	private int levelButtonCount;

	public const int QUIT_BUTTON = 81;

	public const int RETRY_BUTTON = 90;

	private bool isQuerying;

	private bool isPaging;

	private bool isById;

	/// <summary>
	/// Raised on every code change so that replies to older queries can be recognised and dropped.
	/// </summary>
	private int queryVersion;

	private GameObject searchingText;

	private GameObject noneText;

	private TextGroup errorText;

	private GameObject retryButton;

	private SolnoroInputField codeInput;

	private UGCItem[] lastItems;

	/// <summary>
	/// Grows only; each slot keeps the index it was created with as its actioner's function index.
	/// </summary>
	private List<UnityPigGameButtonCustomLevel> levelButtons = new List<UnityPigGameButtonCustomLevel>();

	/// <summary>
	/// -1 means no card is expanded.
	/// </summary>
	private int lastSelected = -1;

	private UGCItem currentItem;

	public MenuCustomLevelCode()
	{
		this.uiName = "CodeUI";
		this.drawRunningGame = true;
		this.updateGame = true;
		this.doesTransition = false;
		this.drawBackgroundSprite = false;
		this.centerBox = PigGameExpandBack.BOX_TYPE.PINK;
		this.centerBoxAutoPos = false;
	}

	/// <summary>
	/// Only the active and off states do extra work: active grows the pink back area to full screen
	/// and shows the UI, off clears UI focus and hides it.
	/// </summary>
	public override void SetState(int newState)
	{
		base.SetState(newState);
		if (this.currentState != STATE_OFF)
		{
			if (this.currentState == STATE_ACTIVE)
			{
				MidGame.backAreaPink.SetTargetPos(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
				MidGame.backAreaPink.SetTargetSize(CalnoLioBase.GameWidth * 1f, CalnoLioBase.GameHeight * 1f);
				this.uiObj.SetActive(true);
				MouseCursor.unityCursor = this.cursor;
			}
		}
		else
		{
			EventSystem.current.SetSelectedGameObject(null);
			this.uiObj.SetActive(false);
			MouseCursor.unityCursor = null;
		}
	}

	public override void MenuUpdate(FrameTime frameTime)
	{
		this.codeInput.ForceUpdate();
		base.MenuUpdate(frameTime);
	}

	/// <summary>
	/// A null result leaves the field's text unchanged.
	/// </summary>
	private void OnImeResult(string text)
	{
		if (text != null)
		{
			this.codeInput.text = text;
		}
	}

	public override void LoadContent()
	{
		base.LoadContent();
		this.buttonManager = new ButtonPositionManager(this);
		this.buttonManager.setSpacing(0f, PigMenu.buttonSpacing);
		this.buttonManager.DrawOffset().set((double)CalnoLioBase.GameWidth * 0.6, (double)CalnoLioBase.GameHeight * 0.25);
		this.setButtonManager(this.buttonManager);
		this.searchingText = this.uiObj.transform.Find("Canvas").Find("SearchingText").gameObject;
		this.noneText = this.uiObj.transform.Find("Canvas").Find("NoneText").gameObject;
		this.errorText = this.uiObj.transform.Find("Canvas").Find("ErrorText").GetComponent<TextGroup>();
		this.retryButton = this.uiObj.transform.Find("Canvas").Find("Retry").gameObject;
		this.retryButton.GetComponent<UnitySolnoroButton>().Init(new GenericButtonActioner(MenuCustomLevelCode.RETRY_BUTTON, 0), this);
		this.codeInput = this.uiObj.transform.Find("Canvas").Find("CodeInput").GetComponent<SolnoroInputField>();
		this.codeInput.onValueChanged.AddListener(new UnityEngine.Events.UnityAction<string>(this.OnCodeChange));
		this.backButton = this.uiObj.transform.Find("Canvas").Find("Back").GetComponent<UnitySolnoroButton>();
		this.backButton.Init(new GoBackMenuActioner(), this);
		this.backButton.SetActivateSound(MidGame.MENU_BACK_SOUND);
		this.backSprite.SetColor(0f, 0f, 0f, 0.7f);
		this.uiObj.SetActive(false);
		// The menu starts out showing the searching text until resetMenu runs the first query.
		this.isQuerying = true;
		this.isById = false;
		this.searchingText.SetActive(true);
	}

	private void OnCodeChange(string newCode)
	{
		this.errorText.gameObject.SetActive(false);
		this.retryButton.SetActive(false);
		// The lambda captures this value: typing "A" then "AB" makes versions 1 and 2, so a late
		// reply for "A" sees 1 != 2 and is ignored.
		int version = ++this.queryVersion;
		if (newCode.Length > 0)
		{
			this.isQuerying = true;
			this.isById = true;
			this.searchingText.SetActive(true);
			// Zeroing the count before ResetButtons hides the old cards while the new query runs.
			this.levelButtonCount = 0;
			this.ResetButtons();
			OnQueryResults onQueryResults = delegate(QueryResponse response, UGCItem[] items)
			{
				if (version == this.queryVersion)
				{
					this.OnQueryResults(response, items);
				}
			};
			// Previews are not version checked; OnPreviewResult matches cards by item reference,
			// so a preview for a dropped result finds no card.
			OnItemPreview onPreview = new OnItemPreview(this.OnPreviewResult);
			PigEatBallGame.CustomLevels.QueryId(onQueryResults, onPreview, newCode);
		}
		else
		{
			// An empty code sends no query; with isQuerying false and no error, ResetButtons shows
			// the "none" text.
			this.isQuerying = false;
			this.isById = true;
			this.searchingText.SetActive(false);
			this.levelButtonCount = 0;
			this.ResetButtons();
		}
	}

	private void OnQueryResults(QueryResponse response, UGCItem[] items)
	{
		this.isQuerying = false;
		this.searchingText.SetActive(false);
		this.lastItems = items;
		this.levelButtonCount = 0;
		if (response.resultOK)
		{
			for (int i = 0; i < items.Length; i++)
			{
				// Items without a filename get no card, so levelButtonCount can end up below
				// items.Length.
				if (!string.IsNullOrEmpty(items[i].filename))
				{
					// A new card is built only when the pool is exhausted; cards sit 128 units
					// apart, centred 64 below the top, so index 2 lands at -320.
					if (this.levelButtonCount >= this.levelButtons.Count)
					{
						this.levelButtons.Add(UnityEngine.Object.Instantiate<GameObject>(GLTexture.AssetBundle.LoadAsset<GameObject>("LevelButton")).GetComponent<UnityPigGameButtonCustomLevel>());
						this.levelButtons[this.levelButtonCount].Init(this, this.levelButtonCount, 128);
						this.levelButtons[this.levelButtonCount].transform.SetParent(this.scrollRect.content, false);
						(this.levelButtons[this.levelButtonCount].transform as RectTransform).anchoredPosition = new Vector2(0f, (float)(-64 - this.levelButtonCount * 128));
						this.levelButtons[this.levelButtonCount].gameObject.SetActive(false);
						this.levelButtons[this.levelButtonCount].GetComponent<UnitySolnoroButton>().Init(new CustomLevelButtonActioner(this.levelButtonCount, 0), this);
					}
					this.levelButtons[this.levelButtonCount].item = items[i];
					this.levelButtons[this.levelButtonCount].setName(items[i].title);
					this.levelButtons[this.levelButtonCount].setOwner(items[i].ownerName);
					this.levelButtons[this.levelButtonCount].setId(items[i].code);
					this.levelButtons[this.levelButtonCount].SetImage(items[i].preview);
					this.levelButtons[this.levelButtonCount].SetRating((int)items[i].stars);
					this.levelButtons[this.levelButtonCount].SetRatingEnabled(false);
					// Not yet downloaded gives 1 in both modes; downloaded gives 2 in add mode and
					// 0 in play mode.
					if (MenuCustomLevelCode.LevelMode == 1)
					{
						this.levelButtons[this.levelButtonCount].SetPlayType((!items[i].downloaded) ? 1 : 2);
					}
					else
					{
						this.levelButtons[this.levelButtonCount].SetPlayType((!items[i].downloaded) ? 1 : 0);
					}
					this.levelButtonCount++;
				}
			}
		}
		else
		{
			// On failure the count stays 0, so every card is hidden, and the visible error text
			// keeps the "none" text hidden.
			this.errorText.SetText(response.error, new object[0]);
			this.errorText.gameObject.SetActive(true);
			this.retryButton.SetActive(true);
		}
		this.ResetButtons();
		this.isPaging = false;
		// Startup delays shrink between buttons: the first four not yet started get 0, 50, 95 and
		// 135.
		float startupDelay = 0f;
		float delayGap = 50f;
		float gapShrink = 5f;
		for (int j = 0; j < this.buttonList.Count; j++)
		{
			if (this.buttonList[j] != null)
			{
				PigGameButton pigGameButton = (PigGameButton)this.buttonList[j];
				if (!pigGameButton.hasDoneStartup)
				{
					pigGameButton.DoStartup(startupDelay);
					startupDelay += delayGap;
					delayGap -= gapShrink;
				}
			}
		}
	}

	private void OnPreviewResult(bool resultOK, UGCItem item)
	{
		for (int i = 0; i < this.levelButtonCount; i++)
		{
			if (this.levelButtons[i].item == item)
			{
				this.levelButtons[i].SetImage(item.preview);
			}
		}
	}

	/// <summary>
	/// Lays out the first levelButtonCount cards at the uniform 128 pitch and rebuilds explicit
	/// navigation: up to the previous card (none for the first), down to the next card, and from
	/// the last card down to the back button.
	/// </summary>
	private void ResetButtons()
	{
		this.buttonList.Clear();
		this.buttonManager.reset();
		int shownCount = 0;
		// Any expanded card is collapsed first, because the uniform positions below would no
		// longer leave room for it.
		if (this.lastSelected != -1)
		{
			this.levelButtons[this.lastSelected].SetSelected(false);
			this.lastSelected = -1;
		}
		for (int i = 0; i < this.levelButtonCount; i++)
		{
			this.levelButtons[i].gameObject.SetActive(true);
			Navigation navigation = new Navigation
			{
				mode = Navigation.Mode.Explicit
			};
			if (i > 0)
			{
				navigation.selectOnUp = this.levelButtons[i - 1].GetComponent<Selectable>();
			}
			if (i < this.levelButtonCount - 1)
			{
				navigation.selectOnDown = this.levelButtons[i + 1].GetComponent<Selectable>();
			}
			else
			{
				navigation.selectOnDown = this.backButton.button;
			}
			this.levelButtons[i].GetComponent<Selectable>().navigation = navigation;
			(this.levelButtons[i].transform as RectTransform).anchoredPosition = new Vector2(0f, (float)(-64 - i * 128));
			shownCount++;
		}
		for (int j = this.levelButtonCount; j < this.levelButtons.Count; j++)
		{
			this.levelButtons[j].gameObject.SetActive(false);
		}
		// Content height matches the card count so scrolling stops after the last card.
		this.scrollRect.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (float)(128 * this.levelButtonCount));
		this.solnoroScrollRect.UpdateContent(!this.isPaging);
		// "None" is shown only when there are no cards, no query is running and no error is
		// visible.
		if (this.levelButtonCount > 0 || this.isQuerying || this.errorText.gameObject.activeSelf)
		{
			this.noneText.SetActive(false);
		}
		else
		{
			this.noneText.SetActive(true);
		}
		this.LinkAllButtonsVertically();
	}

	/// <summary>
	/// Reruns the query with the field's current text, so reopening the menu refreshes the results.
	/// </summary>
	public override void resetMenu()
	{
		base.resetMenu();
		this.errorText.gameObject.SetActive(false);
		this.retryButton.SetActive(false);
		this.ResetButtons();
		MidGame.backAreaPink.SetAlpha(0f);
		MidGame.backAreaPink.DrawOffset(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
		MidGame.backAreaPink.setSize(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
		this.SetState(STATE_ACTIVE);
		this.OnCodeChange(this.codeInput.text);
		this.SnapToFirstButton();
	}

	public override void SnapToFirstButton()
	{
		EventSystem.current.SetSelectedGameObject(this.codeInput.gameObject);
	}

	/// <summary>
	/// Expands card i by giving it an extra 64 above and 192 below instead of 128; with three cards
	/// and i = 1 the cards land at -64, -256 and -448.
	/// </summary>
	public override void UpdateSelected(int i)
	{
		if (this.lastSelected != -1)
		{
			this.levelButtons[this.lastSelected].SetSelected(false);
		}
		this.levelButtons[i].SetSelected(true);
		float cardY = -64f;
		for (int j = 0; j < this.levelButtonCount; j++)
		{
			if (j == i)
			{
				cardY -= 64f;
			}
			(this.levelButtons[j].transform as RectTransform).anchoredPosition = new Vector2(0f, cardY);
			if (j == i)
			{
				cardY -= 192f;
			}
			else
			{
				cardY -= 128f;
			}
		}
		// One extra 128 slot covers the 64 + 64 the expanded card adds.
		this.scrollRect.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (float)(128 * (this.levelButtonCount + 1)));
		this.lastSelected = i;
	}

	/// <summary>
	/// Cards are matched by item reference; a failed download sets play type 3, which
	/// callFunctionCustomLevel treats like 1, so clicking again retries it.
	/// </summary>
	public void OnDownloadFinish(bool resultOK, UGCItem item)
	{
		for (int i = 0; i < this.levelButtonCount; i++)
		{
			if (this.levelButtons[i].item == item)
			{
				this.levelButtons[i].item = item;
				if (MenuCustomLevelCode.LevelMode == 1)
				{
					this.levelButtons[i].SetPlayType((!item.downloaded) ? 3 : 2);
				}
				else
				{
					this.levelButtons[i].SetPlayType((!item.downloaded) ? 3 : 0);
				}
				this.levelButtons[i].setName(item.title);
			}
		}
	}

	/// <summary>
	/// The actioner's functionIndex is the pool slot index; play type 4, set while a download is
	/// started, matches no branch, so clicks on that card do nothing until OnDownloadFinish resets
	/// it.
	/// </summary>
	public override void callFunctionCustomLevel(ButtonActioner actioner)
	{
		int functionIndex = ((GenericButtonActioner)actioner).functionIndex;
		if (this.levelButtons[functionIndex].GetPlayType() == 0)
		{
			this.currentItem = this.levelButtons[functionIndex].item;
			this.StartLevel();
		}
		else if (this.levelButtons[functionIndex].GetPlayType() == 1 || this.levelButtons[functionIndex].GetPlayType() == 3)
		{
			this.levelButtons[functionIndex].SetPlayType(4);
			PigEatBallGame.CustomLevels.DownloadItem(this.levelButtons[functionIndex].item, new OnDownloadComplete(this.OnDownloadFinish), this.levelButtons[functionIndex]);
		}
		else if (this.levelButtons[functionIndex].GetPlayType() == 2)
		{
			this.currentItem = this.levelButtons[functionIndex].item;
			// After adding the level, the back button's action is fired to leave this menu.
			MidGame.staticMidGame.startGameMenu.frontMenu.GetPlaylistMenu().AddLevel(this.currentItem);
			this.backButton.GetComponent<UnitySolnoroButton>().OnActionNow();
		}
	}

	/// <summary>
	/// Only the retry button is handled here: it hides the error and reruns the query with the
	/// current text.
	/// </summary>
	public override void callFunction(ButtonActioner actioner)
	{
		if (((GenericButtonActioner)actioner).functionIndex != MenuCustomLevelCode.RETRY_BUTTON)
		{
			return;
		}
		this.errorText.gameObject.SetActive(false);
		this.retryButton.SetActive(false);
		this.OnCodeChange(this.codeInput.text);
	}

	/// <summary>
	/// Clears focus, hides the UI and drops the cursor, as SetState does for the off state, before
	/// the game takes over with the chosen item.
	/// </summary>
	private void StartLevel()
	{
		EventSystem.current.SetSelectedGameObject(null);
		this.uiObj.SetActive(false);
		MouseCursor.unityCursor = null;
		PigEatBallGame.CustomLevels.StartLevelFirst(this.currentItem);
	}
}
