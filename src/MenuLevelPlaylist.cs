/*
 * Shows an editable, scrollable list of custom levels that the player can add to, remove from,
 * clear and play in order. Rows come from a grow-only pool of level and delete buttons.
 * levelButtonCount says how many rows are in use, and after each change ResetButtons lays them out
 * again, wires controller navigation and hides the unused ones. The list is fed either from the
 * saved playlist (usePlaylist, persisted through SaveData/LoadData and an item query) or from
 * levels passed to SetLevels. Button presses reach callFunction as integer codes: negative for
 * delete rows, 0 to 80 for level rows, and named constants for the other buttons.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using I2.Loc;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public sealed class MenuLevelPlaylist : ScrollUnityPigMenu
{
	public override void SetState(int newState)
	{
		base.SetState(newState);
		int currentState = this.currentState;
		// STATE_START_UP does nothing beyond the base call.
		if (currentState != STATE_START_UP)
		{
			if (currentState != STATE_ACTIVE)
			{
				if (currentState == STATE_OFF)
				{
					// On STATE_OFF the UI selection, the canvas and the custom cursor are all
					// released.
					EventSystem.current.SetSelectedGameObject(null);
					this.uiObj.SetActive(false);
					MouseCursor.unityCursor = null;
				}
			}
			else
			{
				// When active, the pink backdrop is retargeted to fill the whole screen, centered.
				MidGame.backAreaPink.SetTargetPos((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f);
				MidGame.backAreaPink.SetTargetSize((float)CalnoLioBase.GameWidth * 1f, (float)CalnoLioBase.GameHeight * 1f);
				this.uiObj.SetActive(true);
				MouseCursor.unityCursor = this.cursor;
			}
		}
	}

	public override void MenuUpdate(FrameTime frameTime)
	{
		base.MenuUpdate(frameTime);
	}

	public override void LoadContent()
	{
		base.LoadContent();
		this.buttonManager = new ButtonPositionManager(this);
		this.buttonManager.setSpacing(0f, PigMenu.buttonSpacing);
		this.buttonManager.DrawOffset().set((double)CalnoLioBase.GameWidth * 0.6, (double)CalnoLioBase.GameHeight * 0.25);
		this.setButtonManager(this.buttonManager);
		// Widgets are looked up by name under uiObj's "Canvas" child, so renaming them in the
		// prefab breaks these lookups.
		this.searchingText = this.uiObj.transform.Find("Canvas").Find("SearchingText").gameObject;
		this.noneText = this.uiObj.transform.Find("Canvas").Find("NoneText").gameObject;
		this.addCodeButton = this.uiObj.transform.Find("Canvas").Find("AddCode").GetComponent<UnitySolnoroButton>();
		this.addCodeButton.Init(new GenericButtonActioner(ADD_CODE_BUTTON, 0), this);
		this.addSearchButton = this.uiObj.transform.Find("Canvas").Find("AddSearch").GetComponent<UnitySolnoroButton>();
		this.addSearchButton.Init(new GenericButtonActioner(ADD_SEARCH_BUTTON, 0), this);
		this.addAddButton = this.uiObj.transform.Find("Canvas").Find("Add").GetComponent<UnitySolnoroButton>();
		// The Add button shares the ADD_SEARCH_BUTTON code, so callFunction routes it through the
		// same search branch as AddSearch.
		this.addAddButton.Init(new GenericButtonActioner(ADD_SEARCH_BUTTON, 0), this);
		this.clearButton = this.uiObj.transform.Find("Canvas").Find("Clear").GetComponent<UnitySolnoroButton>();
		this.clearButton.Init(new GenericButtonActioner(CLEAR_BUTTON, 0), this);
		this.playButton = this.uiObj.transform.Find("Canvas").Find("Play").GetComponent<UnitySolnoroButton>();
		this.playButton.Init(new GenericButtonActioner(PLAY_BUTTON, 0), this);
		this.backButton = this.uiObj.transform.Find("Canvas").Find("Back").GetComponent<UnitySolnoroButton>();
		this.backButton.Init(new GoBackMenuActioner(), this);
		this.backButton.SetActivateSound(77);
		this.backSprite.SetColor(0f, 0f, 0f, 0.7f);
		this.uiObj.SetActive(false);
	}

	/// <summary>
	/// Rebuilds layout, visibility and navigation from levelButtonCount and levelIndex, so it must
	/// run after either one changes. Any previously highlighted row is deselected first.
	/// </summary>
	private void ResetButtons()
	{
		this.buttonList.Clear();
		this.buttonManager.reset();
		int shownCount = 0;
		if (this.lastSelected != -1)
		{
			this.levelButtons[this.lastSelected].SetSelected(false);
			this.lastSelected = -1;
		}
		for (int i = 0; i < this.levelButtonCount; i++)
		{
			this.levelButtons[i].gameObject.SetActive(true);
			this.deleteButtons[i].gameObject.SetActive(true);
			// Only the row at levelIndex gets play type 0, and callFunction starts a row only when
			// its play type is 0, so clicking any other row does nothing.
			this.levelButtons[i].SetPlayType((i == this.levelIndex) ? 0 : 4);
			Navigation navigation = default(Navigation);
			navigation.mode = Navigation.Mode.Explicit;
			// In a multiplayer game launch, moving left from a row leads to the Add button;
			// otherwise it leads to AddSearch, matching which of them resetMenu shows.
			if (MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.MULTIPLAYER && MidGame.launchLevelType == MidGame.LAUNCH_TYPE.GAME)
			{
				navigation.selectOnLeft = this.addAddButton.button;
			}
			else
			{
				navigation.selectOnLeft = this.addSearchButton.button;
			}
			navigation.selectOnRight = this.deleteButtons[i].button;
			// Up from the first row and down from the last row both lead to the Play button, which
			// closes the vertical loop.
			if (i > 0)
			{
				navigation.selectOnUp = this.levelButtons[i - 1].GetComponent<Selectable>();
			}
			else
			{
				navigation.selectOnUp = this.playButton.button;
			}
			if (i < this.levelButtonCount - 1)
			{
				navigation.selectOnDown = this.levelButtons[i + 1].GetComponent<Selectable>();
			}
			else
			{
				navigation.selectOnDown = this.playButton.button;
			}
			this.levelButtons[i].GetComponent<Selectable>().navigation = navigation;
			navigation = default(Navigation);
			navigation.mode = Navigation.Mode.Explicit;
			// Delete buttons mirror the level column: left returns to their own level row, and
			// vertical movement wraps through Play in the same way.
			navigation.selectOnLeft = this.levelButtons[i].GetComponent<Selectable>();
			if (i > 0)
			{
				navigation.selectOnUp = this.deleteButtons[i - 1].GetComponent<Selectable>();
			}
			else
			{
				navigation.selectOnUp = this.playButton.button;
			}
			if (i < this.levelButtonCount - 1)
			{
				navigation.selectOnDown = this.deleteButtons[i + 1].GetComponent<Selectable>();
			}
			else
			{
				navigation.selectOnDown = this.playButton.button;
			}
			this.deleteButtons[i].GetComponent<Selectable>().navigation = navigation;
			(this.levelButtons[i].transform as RectTransform).anchoredPosition = new Vector2(-80f, (float)(-64 - i * 128));
			(this.deleteButtons[i].transform as RectTransform).anchoredPosition = new Vector2(425f, (float)(-64 - i * 128));
			shownCount++;
		}
		// Pooled buttons beyond the used count stay allocated but hidden.
		for (int j = this.levelButtonCount; j < this.levelButtons.Count; j++)
		{
			this.levelButtons[j].gameObject.SetActive(false);
			this.deleteButtons[j].gameObject.SetActive(false);
		}
		// Rows are 128 units apart, starting 64 below the top. Three rows sit at -64, -192 and
		// -320, and the content is sized to 384 so scrolling covers exactly those rows.
		this.scrollRect.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (float)(128 * this.levelButtonCount));
		this.solnoroScrollRect.UpdateContent(!this.isPaging);
		// The "none" message stays hidden while a query is still running, so an empty list during
		// a search does not show it.
		if (this.levelButtonCount > 0 || this.isQuerying)
		{
			this.noneText.SetActive(false);
		}
		else
		{
			this.noneText.SetActive(true);
		}
		// With rows present, Play is shown and links up to the last row and down to the first,
		// with Back to its right.
		if (this.levelButtonCount > 0)
		{
			this.playButton.gameObject.SetActive(true);
			Navigation navigation = default(Navigation);
			navigation.mode = Navigation.Mode.Explicit;
			navigation.selectOnLeft = this.clearButton.button;
			navigation.selectOnRight = this.backButton.button;
			navigation.selectOnUp = this.levelButtons[this.levelButtonCount - 1].GetComponent<Selectable>();
			navigation.selectOnDown = this.levelButtons[0].GetComponent<Selectable>();
			this.playButton.button.navigation = navigation;
			navigation = default(Navigation);
			navigation.mode = Navigation.Mode.Explicit;
			navigation.selectOnLeft = this.playButton.button;
			navigation.selectOnUp = this.levelButtons[this.levelButtonCount - 1].GetComponent<Selectable>();
			navigation.selectOnDown = this.levelButtons[0].GetComponent<Selectable>();
			this.backButton.button.navigation = navigation;
			return;
		}
		// With no rows, Play is hidden, so Back navigates only to Clear.
		this.playButton.gameObject.SetActive(false);
		Navigation backNavigation = default(Navigation);
		backNavigation.mode = Navigation.Mode.Explicit;
		backNavigation.selectOnLeft = this.clearButton.button;
		backNavigation.selectOnUp = this.clearButton.button;
		this.backButton.button.navigation = backNavigation;
	}

	public override void resetMenu()
	{
		base.resetMenu();
		// Each time the menu opens, playback restarts from the first row.
		this.levelIndex = 0;
		// A multiplayer game launch offers only the single Add button; other launches offer
		// AddCode and AddSearch.
		if (MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.MULTIPLAYER && MidGame.launchLevelType == MidGame.LAUNCH_TYPE.GAME)
		{
			this.addCodeButton.gameObject.SetActive(false);
			this.addSearchButton.gameObject.SetActive(false);
			this.addAddButton.gameObject.SetActive(true);
		}
		else
		{
			this.addAddButton.gameObject.SetActive(false);
			this.addCodeButton.gameObject.SetActive(true);
			this.addSearchButton.gameObject.SetActive(true);
		}
		this.ResetButtons();
		// The backdrop starts invisible at half the screen size, and SetState(STATE_ACTIVE) below
		// then targets the full screen.
		MidGame.backAreaPink.SetAlpha(0f);
		MidGame.backAreaPink.DrawOffset((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f);
		MidGame.backAreaPink.setSize((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f);
		this.SetState(STATE_ACTIVE);
		this.SnapToFirstButton();
	}

	public override void SnapToFirstButton()
	{
		// Play gets focus when there are rows; otherwise focus goes to whichever add button
		// resetMenu made visible.
		if (this.levelButtonCount > 0)
		{
			EventSystem.current.SetSelectedGameObject(this.playButton.gameObject);
			return;
		}
		if (MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.MULTIPLAYER && MidGame.launchLevelType == MidGame.LAUNCH_TYPE.GAME)
		{
			EventSystem.current.SetSelectedGameObject(this.addAddButton.gameObject);
			return;
		}
		EventSystem.current.SetSelectedGameObject(this.addSearchButton.gameObject);
	}

	public override void UpdateSelected(int i)
	{
		this.selectedIndex = i;
	}

	public override void callFunction(ButtonActioner actioner)
	{
		int functionIndex = ((GenericButtonActioner)actioner).functionIndex;
		// Delete buttons are created with the code row minus 100, so adding 100 back recovers the
		// row. For example, row 2's delete button sends -98 and removes index 2.
		if (functionIndex < 0)
		{
			this.selectedIndex = functionIndex + 100;
			this.RemoveLevel();
			return;
		}
		// Codes 0 to 80 are level rows, each using its row index as its code.
		if (functionIndex >= 0 && functionIndex < 81)
		{
			if (this.levelButtons[functionIndex].GetPlayType() == 0)
			{
				this.currentItem = this.levelButtons[functionIndex].item;
				this.StartLevel();
			}
			return;
		}
		switch (functionIndex)
		{
		case ADD_CODE_BUTTON:
			MenuCustomLevelCode.LevelMode = 1;
			MidGame.staticMidGame.startGameMenu.frontMenu.ShowLevelCode(this);
			return;
		case ADD_SEARCH_BUTTON:
			MenuCustomLevels.LevelMode = 1;
			if (this.usePlaylist)
			{
				MidGame.staticMidGame.startGameMenu.frontMenu.ShowLevelSearch(this);
				return;
			}
			MidGame.staticMidGame.startGameMenu.frontMenu.ShowMpLevelSearch(this);
			return;
		case CLEAR_BUTTON:
			// Clearing asks for confirmation first: Yes calls ConfirmClear, and No returns focus
			// through CancelPopup.
			MidGame.staticMidGame.ShowPopup("Menu_Text_Confirm", "Button_Yes", new Action(this.ConfirmClear), "Button_No", new Action(this.CancelPopup), Array.Empty<object>());
			return;
		case RESTART_BUTTON:
			MidGame.staticMidGame.ShowPopup("Menu_Text_Confirm", "Button_Yes", new Action(this.ConfirmRestart), "Button_No", new Action(this.CancelPopup), Array.Empty<object>());
			return;
		case PLAY_BUTTON:
			// Play starts from the first row whatever levelIndex holds.
			this.currentItem = this.levelButtons[0].item;
			this.StartLevel();
			return;
		default:
			return;
		}
	}

	/// <summary>
	/// Removes the entry at selectedIndex, which callFunction sets just before the call;
	/// out-of-range indices are ignored. Buttons keep the codes they were created with, so the
	/// button objects stay in place and the items from later rows are shifted up into earlier
	/// buttons.
	/// </summary>
	public void RemoveLevel()
	{
		if (this.selectedIndex >= 0 && this.selectedIndex < this.lastItems.Count)
		{
			this.lastItems.RemoveAt(this.selectedIndex);
			// In playlist mode the saved list is updated alongside lastItems and written out at
			// once. This relies on both lists holding the same entries in the same order, as
			// UpdateItems sets them up.
			if (this.usePlaylist)
			{
				this.playlistItems.RemoveAt(this.selectedIndex);
				MidGame.staticMidGame.SavePlaylistData();
			}
			// For example, removing index 1 from [A,B,C] leaves [A,C]: row 1 is rewritten with C,
			// and row 2 is left for ResetButtons to hide.
			for (int i = this.selectedIndex; i < this.lastItems.Count; i++)
			{
				this.levelButtons[i].item = this.lastItems[i];
				if (this.usePlaylist)
				{
					this.levelButtons[i].setName(this.lastItems[i].title);
				}
				else
				{
					this.levelButtons[i].setName(ScriptLocalization.Get(this.lastItems[i].title));
				}
				this.levelButtons[i].SetImage(this.lastItems[i].preview);
				this.levelButtons[i].SetRating((int)this.lastItems[i].stars);
			}
			this.levelButtonCount--;
			// If the removed row was the last one and held focus, focus is cleared before
			// ResetButtons deactivates that button.
			if (this.selectedIndex == this.lastItems.Count && EventSystem.current.currentSelectedGameObject == this.levelButtons[this.lastItems.Count].gameObject)
			{
				EventSystem.current.SetSelectedGameObject(null);
			}
			this.ResetButtons();
			// Focus moves to the new last row, or to the visible add button when the list is now
			// empty; removing a middle row leaves focus where it was.
			if (this.selectedIndex == this.lastItems.Count)
			{
				if (this.lastItems.Count > 0)
				{
					EventSystem.current.SetSelectedGameObject(this.levelButtons[this.lastItems.Count - 1].gameObject);
					return;
				}
				if (MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.MULTIPLAYER && MidGame.launchLevelType == MidGame.LAUNCH_TYPE.GAME)
				{
					EventSystem.current.SetSelectedGameObject(this.addAddButton.gameObject);
					return;
				}
				EventSystem.current.SetSelectedGameObject(this.addSearchButton.gameObject);
			}
		}
	}

	/// <summary>
	/// Appends a level as a new last row; entries with a null or empty filename are ignored.
	/// </summary>
	public void AddLevel(UGCItem level)
	{
		if (!string.IsNullOrEmpty(level.filename))
		{
			this.lastItems.Add(level);
			if (this.usePlaylist)
			{
				this.playlistItems.Add(level);
				MidGame.staticMidGame.SavePlaylistData();
			}
			// The pool grows only when every pooled row is in use. A new level row gets its index
			// as its press code, and its delete button gets that index minus 100.
			if (this.levelButtonCount >= this.levelButtons.Count)
			{
				this.levelButtons.Add(UnityEngine.Object.Instantiate<GameObject>(GLTexture.AssetBundle.LoadAsset<GameObject>("LevelButton")).GetComponent<UnityPigGameButtonCustomLevel>());
				this.levelButtons[this.levelButtonCount].Init(this, this.levelButtonCount, 64);
				this.levelButtons[this.levelButtonCount].transform.SetParent(this.scrollRect.content, false);
				(this.levelButtons[this.levelButtonCount].transform as RectTransform).anchoredPosition = new Vector2(-80f, (float)(-64 - this.levelButtonCount * 128));
				this.levelButtons[this.levelButtonCount].gameObject.SetActive(false);
				this.levelButtons[this.levelButtonCount].GetComponent<UnitySolnoroButton>().Init(new GenericButtonActioner(this.levelButtonCount, 0), this);
				this.deleteButtons.Add(UnityEngine.Object.Instantiate<GameObject>(GLTexture.AssetBundle.LoadAsset<GameObject>("DeleteButton")).GetComponent<UnitySolnoroButton>());
				this.deleteButtons[this.levelButtonCount].transform.SetParent(this.scrollRect.content, false);
				(this.deleteButtons[this.levelButtonCount].transform as RectTransform).anchoredPosition = new Vector2(425f, (float)(-64 - this.levelButtonCount * 128));
				this.deleteButtons[this.levelButtonCount].gameObject.SetActive(false);
				this.deleteButtons[this.levelButtonCount].Init(new GenericButtonActioner(this.levelButtonCount - 100, 0), this);
			}
			this.levelButtons[this.levelButtonCount].item = level;
			// Playlist titles are shown as stored; other titles are treated as localization keys.
			if (this.usePlaylist)
			{
				this.levelButtons[this.levelButtonCount].setName(level.title);
			}
			else
			{
				this.levelButtons[this.levelButtonCount].setName(ScriptLocalization.Get(level.title));
			}
			this.levelButtons[this.levelButtonCount].SetImage(level.preview);
			this.levelButtons[this.levelButtonCount].SetRating((int)level.stars);
			this.levelButtonCount++;
			this.ResetButtons();
			this.isPaging = false;
			// Buttons not yet started get staggered startup delays of 0, 50, 95, 135 and so on,
			// each gap 5 shorter than the one before.
			float startupDelay = 0f;
			float delayGap = 50f;
			float gapShrink = 5f;
			for (int i = 0; i < this.buttonList.Count; i++)
			{
				if (this.buttonList[i] != null)
				{
					PigGameButton pigGameButton = (PigGameButton)this.buttonList[i];
					if (!pigGameButton.hasDoneStartup)
					{
						pigGameButton.DoStartup(startupDelay);
						startupDelay += delayGap;
						delayGap -= gapShrink;
					}
				}
			}
		}
	}

	/// <summary>
	/// Replaces the whole list with items, reusing pooled rows from the top; a null array yields an
	/// empty list. It also ends any pending query state.
	/// </summary>
	private void UpdateItems(UGCItem[] items)
	{
		this.isQuerying = false;
		this.searchingText.SetActive(false);
		this.lastItems.Clear();
		this.levelButtonCount = 0;
		if (items != null)
		{
			for (int i = 0; i < items.Length; i++)
			{
				this.lastItems.Add(items[i]);
				if (this.levelButtonCount >= this.levelButtons.Count)
				{
					this.levelButtons.Add(UnityEngine.Object.Instantiate<GameObject>(GLTexture.AssetBundle.LoadAsset<GameObject>("LevelButton")).GetComponent<UnityPigGameButtonCustomLevel>());
					this.levelButtons[this.levelButtonCount].Init(this, this.levelButtonCount, 64);
					this.levelButtons[this.levelButtonCount].transform.SetParent(this.scrollRect.content, false);
					(this.levelButtons[this.levelButtonCount].transform as RectTransform).anchoredPosition = new Vector2(-80f, (float)(-64 - this.levelButtonCount * 128));
					this.levelButtons[this.levelButtonCount].gameObject.SetActive(false);
					this.levelButtons[this.levelButtonCount].GetComponent<UnitySolnoroButton>().Init(new GenericButtonActioner(this.levelButtonCount, 0), this);
					this.deleteButtons.Add(UnityEngine.Object.Instantiate<GameObject>(GLTexture.AssetBundle.LoadAsset<GameObject>("DeleteButton")).GetComponent<UnitySolnoroButton>());
					this.deleteButtons[this.levelButtonCount].transform.SetParent(this.scrollRect.content, false);
					(this.deleteButtons[this.levelButtonCount].transform as RectTransform).anchoredPosition = new Vector2(425f, (float)(-64 - this.levelButtonCount * 128));
					this.deleteButtons[this.levelButtonCount].gameObject.SetActive(false);
					this.deleteButtons[this.levelButtonCount].Init(new GenericButtonActioner(this.levelButtonCount - 100, 0), this);
				}
				this.levelButtons[this.levelButtonCount].item = items[i];
				if (this.usePlaylist)
				{
					this.levelButtons[this.levelButtonCount].setName(items[i].title);
				}
				else
				{
					this.levelButtons[this.levelButtonCount].setName(ScriptLocalization.Get(items[i].title));
				}
				this.levelButtons[this.levelButtonCount].SetImage(items[i].preview);
				this.levelButtons[this.levelButtonCount].SetRating((int)items[i].stars);
				this.levelButtonCount++;
			}
		}
		this.ResetButtons();
		this.isPaging = false;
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

	/// <summary>
	/// Keeps only results that have a filename, and only when the response reports success, so a
	/// failed query leaves the playlist empty. The kept results become the saved playlist.
	/// </summary>
	private void OnQueryResults(QueryResponse response, UGCItem[] items)
	{
		this.playlistItems.Clear();
		if (response.resultOK && items != null)
		{
			for (int i = 0; i < items.Length; i++)
			{
				if (!string.IsNullOrEmpty(items[i].filename))
				{
					this.playlistItems.Add(items[i]);
				}
			}
		}
		this.UpdateItems(this.playlistItems.ToArray());
	}

	/// <summary>
	/// Clears the rows and shows the searching message until OnQueryResults delivers items for the
	/// saved ids.
	/// </summary>
	private void StartQueryOld(ulong[] itemIDs)
	{
		this.isQuerying = true;
		this.searchingText.SetActive(true);
		this.levelButtonCount = 0;
		this.ResetButtons();
		PigEatBallGame.CustomLevels.GetOldTop(new OnQueryResults(this.OnQueryResults), itemIDs);
	}

	/// <summary>
	/// A null argument switches to playlist mode and shows the saved playlist. Any array switches
	/// to a one-off list whose titles are localized and whose edits are not saved.
	/// </summary>
	public void SetLevels(UGCItem[] levels)
	{
		if (levels == null)
		{
			this.usePlaylist = true;
			this.UpdateItems(this.playlistItems.ToArray());
			return;
		}
		this.usePlaylist = false;
		this.UpdateItems(levels);
	}

	/// <summary>
	/// Hides the menu UI before launching. Playlist mode uses StartLevelFirst; other modes reset
	/// multiplayer progress and difficulty before calling StartLevel.
	/// </summary>
	private void StartLevel()
	{
		EventSystem.current.SetSelectedGameObject(null);
		this.uiObj.SetActive(false);
		MouseCursor.unityCursor = null;
		if (this.usePlaylist)
		{
			PigEatBallGame.CustomLevels.StartLevelFirst(this.currentItem);
			return;
		}
		MidGame.GetPlayerProgressMP().Reset();
		MidGame.staticMidGame.Difficulty(1f);
		PigEatBallGame.CustomLevels.StartLevel(this.currentItem);
		MidGame.SetAllPlayersInsideClam(null);
	}

	/// <summary>
	/// Uses the same launch paths as StartLevel but always from row 0, and leaves the menu UI
	/// alone; at least one row must exist.
	/// </summary>
	public void StartPlaylist()
	{
		this.levelIndex = 0;
		this.currentItem = this.levelButtons[0].item;
		if (this.usePlaylist)
		{
			PigEatBallGame.CustomLevels.StartLevelFirst(this.currentItem);
			return;
		}
		MidGame.GetPlayerProgressMP().Reset();
		MidGame.staticMidGame.Difficulty(1f);
		PigEatBallGame.CustomLevels.StartLevel(this.currentItem);
		MidGame.SetAllPlayersInsideClam(null);
	}

	/// <summary>
	/// IsLastLevel must be false beforehand, since the next row is read without a bounds check.
	/// This always uses StartLevel, even in playlist mode.
	/// </summary>
	public void StartNextLevel()
	{
		this.levelIndex++;
		this.currentItem = this.levelButtons[this.levelIndex].item;
		PigEatBallGame.CustomLevels.StartLevel(this.currentItem);
	}

	public bool IsLastLevel()
	{
		// With 3 rows, levelIndex 2 is the last one (2 >= 2).
		return this.levelIndex >= this.levelButtonCount - 1;
	}

	/// <summary>
	/// The cleared list is persisted only in playlist mode.
	/// </summary>
	public void ConfirmClear()
	{
		this.levelIndex = 0;
		this.lastItems.Clear();
		if (this.usePlaylist)
		{
			this.playlistItems.Clear();
			MidGame.staticMidGame.SavePlaylistData();
		}
		this.levelButtonCount = 0;
		this.ResetButtons();
		this.SnapToFirstButton();
	}

	/// <summary>
	/// Only rewinds to the first row; the list itself is kept.
	/// </summary>
	public void ConfirmRestart()
	{
		this.levelIndex = 0;
		this.ResetButtons();
		this.SnapToFirstButton();
	}

	public void CancelPopup()
	{
		this.SnapToFirstButton();
	}

	/// <summary>
	/// Writes one element holding the count and one attribute per item id, named playlistItems0,
	/// playlistItems1 and so on. Only ids are stored, so titles and previews come back through the
	/// query started in LoadData.
	/// </summary>
	public void SaveData(XmlWriter writer)
	{
		writer.WriteStartElement("playlistItems");
		writer.WriteAttributeString("playlistItemsLength", this.playlistItems.Count.ToString());
		for (int i = 0; i < this.playlistItems.Count; i++)
		{
			writer.WriteAttributeString("playlistItems" + i, this.playlistItems[i].id.ToString());
		}
		writer.WriteEndElement();
	}

	public void LoadData(XmlNode data)
	{
		// A missing element leaves the current list as it is.
		if ((data = data["playlistItems"]) == null)
		{
			return;
		}
		// Each attribute must be present and numeric, or the lookup or parse throws. A count of
		// zero starts no query.
		int itemCount = int.Parse(data.Attributes["playlistItemsLength"].Value);
		if (itemCount > 0)
		{
			ulong[] itemIds = new ulong[itemCount];
			for (int i = 0; i < itemIds.Length; i++)
			{
				itemIds[i] = ulong.Parse(data.Attributes["playlistItems" + i].Value);
			}
			this.StartQueryOld(itemIds);
		}
	}

	/// <summary>
	/// The menu draws over the running game and keeps it updating, without a transition.
	/// </summary>
	public MenuLevelPlaylist()
	{
		this.uiName = "PlaylistUI";
		this.drawRunningGame = true;
		this.updateGame = true;
		this.doesTransition = false;
		this.drawBackgroundSprite = false;
		this.centerBox = PigGameExpandBack.BOX_TYPE.PINK;
		this.centerBoxAutoPos = false;
	}

	private const int levelButtonMax = 33;

	/// <summary>
	/// Number of pooled rows currently in use; the pool itself may be larger.
	/// </summary>
	private int levelButtonCount;

	public const int QUIT_BUTTON = 81;

	/// <summary>
	/// Grow-only pools in which index i of both lists belongs to the same row.
	/// </summary>
	private List<UnityPigGameButtonCustomLevel> levelButtons = new List<UnityPigGameButtonCustomLevel>();

	private List<UnitySolnoroButton> deleteButtons = new List<UnitySolnoroButton>();

	public const int ADD_CODE_BUTTON = 85;

	public const int ADD_SEARCH_BUTTON = 86;

	public const int CLEAR_BUTTON = 90;

	public const int RESTART_BUTTON = 91;

	public const int PLAY_BUTTON = 92;

	/// <summary>
	/// True from StartQueryOld until UpdateItems runs.
	/// </summary>
	private bool isQuerying;

	private bool isPaging;

	private GameObject searchingText;

	private GameObject noneText;

	private InputField searchInput;

	private UGCItem currentItem;

	/// <summary>
	/// Items currently shown, one per used row and in the same order.
	/// </summary>
	private List<UGCItem> lastItems = new List<UGCItem>();

	/// <summary>
	/// The saved playlist, written by SaveData and rebuilt from query results on load.
	/// </summary>
	private List<UGCItem> playlistItems = new List<UGCItem>();

	private RectTransform searchingForMore;

	/// <summary>
	/// Row targeted by RemoveLevel; set from delete codes and by UpdateSelected.
	/// </summary>
	private int selectedIndex;

	private int lastSelected = -1;

	private UnitySolnoroButton addCodeButton;

	private UnitySolnoroButton addSearchButton;

	private UnitySolnoroButton addAddButton;

	private UnitySolnoroButton clearButton;

	private UnitySolnoroButton playButton;

	/// <summary>
	/// Row the playlist is currently on; only that row can be started by clicking.
	/// </summary>
	private int levelIndex;

	/// <summary>
	/// True while showing the saved playlist; decides whether edits are saved and whether titles
	/// are localized.
	/// </summary>
	private bool usePlaylist;
}
