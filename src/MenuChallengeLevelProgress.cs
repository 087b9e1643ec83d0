/*
 * Runs a challenge over the current top custom levels. A query fills a pool of level buttons, and
 * levelIndex marks the one level that is playable now. Play starts that level; MakeProgress
 * advances the index and saves it. Once levelIndex reaches levelButtonCount the challenge is
 * finished and a new query begins. Progress is stored as XML through PigEatBallGame.Storage. The
 * file holds levelIndex, levelButtonCount and the IDs of every item from the last query. Loading
 * re-queries those IDs with GetOldTop, so the same level list is rebuilt. resetMenu and LoadData
 * both start a new challenge whenever the saved state is already finished.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Random = UnityEngine.Random;

public sealed class MenuChallengeLevelProgress : ScrollUnityPigMenu
{
	private const int levelButtonMax = 33;

	/// <summary>
	/// Number of pooled buttons in use for the current result set. Only items with a filename are
	/// counted, so it can be smaller than lastItems.Length.
	/// </summary>
	private int levelButtonCount;

	/// <summary>
	/// A pool that only grows. Buttons past levelButtonCount are kept but hidden, and are reused by
	/// later queries.
	/// </summary>
	private List<UnityPigGameButtonCustomLevel> levelButtons = new List<UnityPigGameButtonCustomLevel>();

	private string saveChallengeFileName = "PigChallengeData";

	private bool isQuerying;

	private bool isPaging;

	public const int QUIT_BUTTON = 81;

	public const int RETRY_BUTTON = 90;

	public const int RESET_BUTTON = 91;

	public const int PLAY_BUTTON = 92;

	private GameObject searchingText;

	private GameObject noneText;

	private TextGroup errorText;

	private InputField searchInput;

	/// <summary>
	/// The complete result array from the last query, including items skipped for having no
	/// filename. SaveData writes all of their IDs.
	/// </summary>
	private UGCItem[] lastItems;

	private UGCItem currentItem;

	private RectTransform searchingForMore;

	private UnitySolnoroButton retryButton;

	private UnitySolnoroButton resetButton;

	private UnitySolnoroButton playButton;

	/// <summary>
	/// Zero-based position in the current level list. It is playable when it is below
	/// levelButtonCount.
	/// </summary>
	private int levelIndex;

	/// <summary>
	/// A value of -1 means no level button is currently marked selected.
	/// </summary>
	private int lastSelected = -1;

	public MenuChallengeLevelProgress()
	{
		uiName = "ChallengeUI";
		drawRunningGame = true;
		updateGame = true;
		doesTransition = false;
		drawBackgroundSprite = false;
		centerBox = PigGameExpandBack.BOX_TYPE.PINK;
		centerBoxAutoPos = false;
	}

	public override void SetState(int newState)
	{
		base.SetState(newState);
		switch (currentState)
		{
		// Activation sets a full-screen target for the pink background and shows the UI. resetMenu
		// starts that background at half size with zero alpha, just before calling this.
		case STATE_ACTIVE:
			MidGame.backAreaPink.SetTargetPos((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f);
			MidGame.backAreaPink.SetTargetSize((float)CalnoLioBase.GameWidth * 1f, (float)CalnoLioBase.GameHeight * 1f);
			uiObj.SetActive(true);
			MouseCursor.unityCursor = cursor;
			break;
		case STATE_OFF:
			EventSystem.current.SetSelectedGameObject(null);
			uiObj.SetActive(false);
			MouseCursor.unityCursor = null;
			break;
		case STATE_START_UP:
			break;
		}
	}

	public override void LoadContent()
	{
		base.LoadContent();
		buttonManager = new ButtonPositionManager(this);
		buttonManager.setSpacing(0f, PigMenu.buttonSpacing);
		buttonManager.DrawOffset().set((double)CalnoLioBase.GameWidth * 0.6, (double)CalnoLioBase.GameHeight * 0.25);
		setButtonManager(buttonManager);
		// Children are looked up by name under "Canvas". If the UI prefab lacks one of them, Find
		// returns null and the chained call throws NullReferenceException.
		searchingText = uiObj.transform.Find("Canvas").Find("SearchingText").gameObject;
		errorText = uiObj.transform.Find("Canvas").Find("ErrorText").GetComponent<TextGroup>();
		retryButton = uiObj.transform.Find("Canvas").Find("Retry").GetComponent<UnitySolnoroButton>();
		retryButton.Init(new GenericButtonActioner(RETRY_BUTTON), this);
		resetButton = uiObj.transform.Find("Canvas").Find("Reset").GetComponent<UnitySolnoroButton>();
		resetButton.Init(new GenericButtonActioner(RESET_BUTTON), this);
		playButton = uiObj.transform.Find("Canvas").Find("Play").GetComponent<UnitySolnoroButton>();
		playButton.Init(new GenericButtonActioner(PLAY_BUTTON), this);
		backButton = uiObj.transform.Find("Canvas").Find("Back").GetComponent<UnitySolnoroButton>();
		backButton.Init(new GoToMenuActioner(parentMenu), this);
		backButton.SetActivateSound(77);
		backSprite.SetColor(0f, 0f, 0f, 0.7f);
		uiObj.SetActive(false);
		// Loading is started last because its callback can call StartQuery and ResetButtons. Those
		// touch the searching text, the buttons and the button manager found above.
		LoadChallengeData();
	}

	private void OnQueryResults(QueryResponse response, UGCItem[] items)
	{
		isQuerying = false;
		searchingText.SetActive(false);
		lastItems = items;
		levelButtonCount = 0;
		// Items with an empty filename are skipped, so button indices are compact. Three results
		// where the second has no filename produce two buttons, indices 0 and 1.
		if (response.resultOK)
		{
			for (int j = 0; j < items.Length; j++)
			{
				if (!string.IsNullOrEmpty(items[j].filename))
				{
					// A new button is created only when the pool has run out. Its actioner carries
					// its own pool index, which callFunction's default branch uses to find it
					// again.
					if (levelButtonCount >= levelButtons.Count)
					{
						levelButtons.Add(UnityEngine.Object.Instantiate(GLTexture.AssetBundle.LoadAsset<GameObject>("LevelButton")).GetComponent<UnityPigGameButtonCustomLevel>());
						levelButtons[levelButtonCount].Init(this, levelButtonCount, 64);
						levelButtons[levelButtonCount].transform.SetParent(scrollRect.content, false);
						(levelButtons[levelButtonCount].transform as RectTransform).anchoredPosition = new Vector2(0f, -64 - levelButtonCount * 128);
						levelButtons[levelButtonCount].gameObject.SetActive(false);
						levelButtons[levelButtonCount].GetComponent<UnitySolnoroButton>().Init(new GenericButtonActioner(levelButtonCount), this);
					}
					levelButtons[levelButtonCount].item = items[j];
					levelButtons[levelButtonCount].setName(items[j].title);
					levelButtons[levelButtonCount].SetImage(items[j].preview);
					levelButtons[levelButtonCount].SetRating((int)items[j].stars);
					levelButtonCount++;
				}
			}
		}
		else
		{
			// On failure no buttons are filled, leaving levelButtonCount at 0. The error text and
			// retry button are shown instead.
			errorText.SetText(response.error);
			errorText.gameObject.SetActive(true);
			retryButton.gameObject.SetActive(true);
		}
		ResetButtons();
		isPaging = false;
		// Startup animations are staggered with a shrinking gap. Delays run 0, 50, 95, 135 for the
		// first four buttons not yet started.
		float startDelay = 0f;
		float startDelaySpacing = 50f;
		float startDelaySubtract = 5f;
		for (int i = 0; i < buttonList.Count; i++)
		{
			if (buttonList[i] != null)
			{
				PigGameButton button = (PigGameButton)buttonList[i];
				if (!button.hasDoneStartup)
				{
					button.DoStartup(startDelay);
					startDelay += startDelaySpacing;
					startDelaySpacing -= startDelaySubtract;
				}
			}
		}
	}

	private void ResetButtons()
	{
		buttonList.Clear();
		buttonManager.reset();
		int currButton = 0;
		// The previous selection highlight is cleared before the list is rebuilt, since
		// lastSelected may point at a button that is about to be repurposed.
		if (lastSelected != -1)
		{
			levelButtons[lastSelected].SetSelected(false);
			lastSelected = -1;
		}
		for (int i = 0; i < levelButtonCount; i++)
		{
			levelButtons[i].gameObject.SetActive(true);
			// Only the button at levelIndex gets play type 0, which callFunction treats as
			// startable. Every other visible level gets type 4.
			levelButtons[i].SetPlayType((i == levelIndex) ? 0 : 4);
			Navigation nav = new Navigation
			{
				mode = Navigation.Mode.Explicit
			};
			// Navigation is explicit. The first level's Up and the last level's Down both lead to
			// the back button.
			if (i > 0)
			{
				nav.selectOnUp = levelButtons[i - 1].GetComponent<Selectable>();
			}
			else
			{
				nav.selectOnUp = backButton.button;
			}
			if (i < levelButtonCount - 1)
			{
				nav.selectOnDown = levelButtons[i + 1].GetComponent<Selectable>();
			}
			else
			{
				nav.selectOnDown = backButton.button;
			}
			levelButtons[i].GetComponent<Selectable>().navigation = nav;
			(levelButtons[i].transform as RectTransform).anchoredPosition = new Vector2(0f, -64 - i * 128);
			currButton++;
		}
		// Pooled buttons beyond the current count are hidden rather than destroyed.
		for (int j = levelButtonCount; j < levelButtons.Count; j++)
		{
			levelButtons[j].gameObject.SetActive(false);
		}
		// Content height is 128 per visible level. Ten levels give 1280.
		scrollRect.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 128 * levelButtonCount);
		solnoroScrollRect.UpdateContent(!isPaging);
		// With levels present, reset, play and back form a left-to-right row. Each of them goes Up
		// to the last level and Down to the first.
		if (levelButtonCount > 0)
		{
			playButton.gameObject.SetActive(true);
			resetButton.gameObject.SetActive(true);
			Navigation nav = new Navigation
			{
				mode = Navigation.Mode.Explicit,
				selectOnLeft = playButton.button,
				selectOnUp = levelButtons[levelButtonCount - 1].GetComponent<Selectable>(),
				selectOnDown = levelButtons[0].GetComponent<Selectable>()
			};
			backButton.button.navigation = nav;
			nav = new Navigation
			{
				mode = Navigation.Mode.Explicit,
				selectOnLeft = resetButton.button,
				selectOnRight = backButton.button,
				selectOnUp = levelButtons[levelButtonCount - 1].GetComponent<Selectable>(),
				selectOnDown = levelButtons[0].GetComponent<Selectable>()
			};
			playButton.button.navigation = nav;
			nav = new Navigation
			{
				mode = Navigation.Mode.Explicit,
				selectOnRight = playButton.button,
				selectOnUp = levelButtons[levelButtonCount - 1].GetComponent<Selectable>(),
				selectOnDown = levelButtons[0].GetComponent<Selectable>()
			};
			resetButton.button.navigation = nav;
		}
		else
		{
			// With no levels, play and reset are hidden, and Up from back leads to the retry
			// button.
			playButton.gameObject.SetActive(false);
			resetButton.gameObject.SetActive(false);
			Navigation nav = new Navigation
			{
				mode = Navigation.Mode.Explicit,
				selectOnLeft = resetButton.button,
				selectOnUp = retryButton.button
			};
			backButton.button.navigation = nav;
			nav = new Navigation
			{
				mode = Navigation.Mode.Explicit,
				selectOnRight = backButton.button,
				selectOnUp = retryButton.button
			};
			resetButton.button.navigation = nav;
		}
	}

	public override void resetMenu()
	{
		base.resetMenu();
		errorText.gameObject.SetActive(false);
		retryButton.gameObject.SetActive(false);
		ResetButtons();
		MidGame.backAreaPink.SetAlpha(0f);
		MidGame.backAreaPink.DrawOffset((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f);
		MidGame.backAreaPink.setSize((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f);
		SetState(STATE_ACTIVE);
		MidGame.launchLevelType = MidGame.LAUNCH_TYPE.CHALLENGE;
		// An empty or failed list counts as finished because 0 >= 0, so opening the menu then
		// starts a fresh query.
		if (IsFinished())
		{
			StartNewChallenge();
		}
		SnapToFirstButton();
	}

	/// <summary>
	/// Initial focus goes to Play when there is a list, and to Back otherwise.
	/// </summary>
	public override void SnapToFirstButton()
	{
		if (levelButtonCount > 0)
		{
			EventSystem.current.SetSelectedGameObject(playButton.gameObject);
		}
		else
		{
			EventSystem.current.SetSelectedGameObject(backButton.gameObject);
		}
	}

	/// <summary>
	/// The button is matched by item reference. It becomes startable (type 0) only if the item
	/// reports it is downloaded, and type 1 otherwise.
	/// </summary>
	public void OnDownloadFinish(bool resultOK, UGCItem item)
	{
		for (int i = 0; i < levelButtonCount; i++)
		{
			if (levelButtons[i].item == item)
			{
				levelButtons[i].SetPlayType(item.downloaded ? 0 : 1);
				levelButtons[i].setName(item.title);
				break;
			}
		}
	}

	/// <summary>
	/// The list is emptied and redrawn before the request, so old buttons are not shown while
	/// results are pending. OnQueryResults receives the response.
	/// </summary>
	private void StartQuery()
	{
		isQuerying = true;
		searchingText.SetActive(true);
		levelButtonCount = 0;
		ResetButtons();
		PigEatBallGame.CustomLevels.QueryTop(OnQueryResults, 10);
	}

	/// <summary>
	/// Same as StartQuery, but it asks for the specific saved item IDs so that a loaded challenge
	/// gets back its earlier list.
	/// </summary>
	private void StartQueryOld(ulong[] itemIDs)
	{
		isQuerying = true;
		searchingText.SetActive(true);
		levelButtonCount = 0;
		ResetButtons();
		PigEatBallGame.CustomLevels.GetOldTop(OnQueryResults, itemIDs);
	}

	public override void callFunction(ButtonActioner actioner)
	{
		int functionIndex = ((GenericButtonActioner)actioner).functionIndex;
		switch (functionIndex)
		{
		// Retry also restarts progress at level 0.
		case RETRY_BUTTON:
			errorText.gameObject.SetActive(false);
			retryButton.gameObject.SetActive(false);
			levelIndex = 0;
			StartQuery();
			break;
		// The challenge is restarted only if the user confirms the popup.
		case RESET_BUTTON:
			MidGame.staticMidGame.ShowPopup("Menu_Text_Confirm", "Button_Yes", StartNewChallenge, "Button_No");
			break;
		case PLAY_BUTTON:
			// This reads levelButtons[levelIndex]. The Play button is visible only when
			// levelButtonCount > 0.
			currentItem = levelButtons[levelIndex].item;
			StartLevel();
			break;
		default:
			// Indices below 81 are level buttons, because each pooled button's actioner uses its
			// pool index and the named actions start at 81. Type 0 starts the level; types 1 and 3
			// start a download with the button set to type 4 until OnDownloadFinish runs.
			if (functionIndex >= 0 && functionIndex < 81)
			{
				if (levelButtons[functionIndex].GetPlayType() == 0)
				{
					currentItem = levelButtons[functionIndex].item;
					StartLevel();
				}
				else if (levelButtons[functionIndex].GetPlayType() == 1 || levelButtons[functionIndex].GetPlayType() == 3)
				{
					levelButtons[functionIndex].SetPlayType(4);
					PigEatBallGame.CustomLevels.DownloadItem(levelButtons[functionIndex].item, OnDownloadFinish, levelButtons[functionIndex]);
				}
			}
			break;
		}
	}

	private void StartLevel()
	{
		// The UI and cursor are released before the level is launched, so the menu does not keep
		// focus during play.
		EventSystem.current.SetSelectedGameObject(null);
		uiObj.SetActive(false);
		MouseCursor.unityCursor = null;
		PigEatBallGame.CustomLevels.StartLevelFirst(currentItem);
	}

	/// <summary>
	/// Progress is saved right away. Finishing level index 2 stores levelIndex 3.
	/// </summary>
	public void MakeProgress()
	{
		levelIndex++;
		SaveChallengeData();
	}

	public bool IsFinished()
	{
		return levelIndex >= levelButtonCount;
	}

	public void StartNewChallenge()
	{
		levelIndex = 0;
		StartQuery();
	}

	/// <summary>
	/// Writes levelIndex and levelButtonCount as attributes on the element already open, then a
	/// "lastItems" child holding lastItemsLength and the attributes lastItems0 through
	/// lastItemsN-1. This reads lastItems, so a query must have completed first.
	/// </summary>
	public void SaveData(XmlWriter writer)
	{
		writer.WriteAttributeString("levelIndex", levelIndex.ToString());
		writer.WriteAttributeString("levelButtonCount", levelButtonCount.ToString());
		writer.WriteStartElement("lastItems");
		writer.WriteAttributeString("lastItemsLength", lastItems.Length.ToString());
		for (int i = 0; i < lastItems.Length; i++)
		{
			writer.WriteAttributeString("lastItems" + i, lastItems[i].id.ToString());
		}
		writer.WriteEndElement();
	}

	public void LoadData(XmlNode data)
	{
		// int.Parse throws on a missing or malformed attribute. The saved levelButtonCount is only
		// used for the finished check, and the next query result replaces it.
		levelIndex = int.Parse(data.Attributes["levelIndex"].Value);
		levelButtonCount = int.Parse(data.Attributes["levelButtonCount"].Value);
		if (IsFinished())
		{
			StartNewChallenge();
		}
		else
		{
			data = data["lastItems"];
			ulong[] itemIDs = new ulong[int.Parse(data.Attributes["lastItemsLength"].Value)];
			for (int i = 0; i < itemIDs.Length; i++)
			{
				itemIDs[i] = ulong.Parse(data.Attributes["lastItems" + i].Value);
			}
			StartQueryOld(itemIDs);
		}
	}

	public void SaveChallengeData()
	{
		string savePath = MidGame.UpdateSavePath(saveChallengeFileName);
		Debug.Log("SaveChallengeData " + savePath);
		MemoryStream memoryStream = new MemoryStream();
		// The XML is built in memory. It is flushed and closed before ToArray, so the byte array
		// holds the complete document.
		XmlWriter xmlWriter = XmlWriter.Create(memoryStream);
		xmlWriter.WriteStartElement("challengesave");
		// The version is written with the invariant culture so that the decimal separator does not
		// depend on the locale.
		xmlWriter.WriteAttributeString("saveVersion", MidGame.staticMidGame.saveVersion.ToString(CultureInfo.InvariantCulture));
		SaveData(xmlWriter);
		xmlWriter.WriteEndElement();
		xmlWriter.Flush();
		xmlWriter.Close();
		PigEatBallGame.Storage.Save(-1, savePath, memoryStream.ToArray());
	}

	public void LoadChallengeData()
	{
		string savePath = MidGame.UpdateSavePath(saveChallengeFileName);
		Debug.Log("LoadChallengeData " + savePath);
		// Player progress is replaced with a fresh object before the stored challenge file is
		// requested. The result arrives in OnChallengeDataLoaded.
		MidGame.playerProgress = new PlayerProgress();
		PigEatBallGame.Storage.Load(-1, savePath, OnChallengeDataLoaded);
	}

	private void OnChallengeDataLoaded(byte[] bytes, object param)
	{
		// No save, or an empty one, starts a new challenge instead of parsing.
		if (bytes == null || bytes.Length == 0)
		{
			StartNewChallenge();
			return;
		}
		XmlDocument xmlDocument = new XmlDocument();
		// Setting XmlResolver to null stops the parser from resolving external DTDs or entities
		// referenced by the file.
		xmlDocument.XmlResolver = null;
		xmlDocument.Load(new MemoryStream(bytes));
		XmlNode documentElement = xmlDocument.DocumentElement;
		float saveVersion = MidGame.ParseFloat(documentElement.Attributes["saveVersion"].Value);
		LoadData(documentElement);
	}
}
