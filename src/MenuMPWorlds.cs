/*
 * Loads the multiplayer worlds from the "mpWorldMaps" XML asset and shows them as a scrollable
 * list of Unity buttons. Each root child becomes a world named by its name attribute, and each of
 * that element's children becomes a level found by its file attribute; an empty custom world is
 * appended at the end. resetMenu rebuilds explicit pad navigation in a loop through the world
 * buttons and back, activates the UI and focuses the first entry. Choosing a world with levels
 * starts it as a playlist, an empty world only shows its playlist, and function 81 exits to the
 * front menu. Highlight changes are forwarded to the world image.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public sealed class MenuMPWorlds : ScrollUnityPigMenu
{
	public MenuMPWorlds()
	{
		this.uiName = "MpWorldUI";
		// The running game keeps drawing and updating under this menu.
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
		// resetMenu first snaps the pink area to half size at alpha 0, and this case then sets
		// full-screen targets for it.
		case STATE_ACTIVE:
			MidGame.backAreaPink.SetTargetPos((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f);
			MidGame.backAreaPink.SetTargetSize((float)CalnoLioBase.GameWidth * 1f, (float)CalnoLioBase.GameHeight * 1f);
			this.uiObj.SetActive(true);
			MouseCursor.unityCursor = this.cursor;
			break;
		case STATE_START_UP:
			break;
		default:
			// States other than ACTIVE, START_UP and OFF change nothing.
			if (currentState != STATE_OFF)
			{
				return;
			}
			// On OFF, focus is cleared before the UI is hidden.
			EventSystem.current.SetSelectedGameObject(null);
			this.uiObj.SetActive(false);
			MouseCursor.unityCursor = null;
			break;
		}
	}

	public override void LoadContent()
	{
		base.LoadContent();
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.LoadXml(PigEatBallGame.mainBundle.LoadAsset<TextAsset>("mpWorldMaps").text);
		XmlNode documentElement = xmlDocument.DocumentElement;
		for (int i = 0; i < documentElement.ChildNodes.Count; i++)
		{
			XmlNode xmlNode = documentElement.ChildNodes[i];
			MpWorld mpWorld = new MpWorld();
			mpWorld.name = xmlNode.Attributes["name"].Value;
			for (int j = 0; j < xmlNode.ChildNodes.Count; j++)
			{
				XmlNode levelNode = xmlNode.ChildNodes[j];
				// Each level comes from the search index by file name, and its title is replaced
				// with a key built from the file name.
				UGCItem level = SolnoroLevelSearch.Instance.GetLevel(levelNode.Attributes["file"].Value);
				level.title = "MP_LEVEL_TITLE_" + levelNode.Attributes["file"].Value;
				mpWorld.levels.Add(level);
			}
			this.worlds.Add(mpWorld);
		}
		// The custom world has no levels, so callFunction takes the ShowPlaylist path for it.
		this.worlds.Add(new MpWorld
		{
			name = "MP_WORLD_NAME_CUSTOM"
		});
		this.buttonManager = new ButtonPositionManager(this);
		this.buttonManager.setSpacing(0f, PigMenu.buttonSpacing);
		this.buttonManager.DrawOffset().set((double)CalnoLioBase.GameWidth * 0.6, (double)CalnoLioBase.GameHeight * 0.25);
		this.setButtonManager(this.buttonManager);
		this.imageUI = this.uiObj.transform.Find("Canvas").Find("WorldImage").GetComponent<WorldImageUI>();
		this.backButton = this.uiObj.transform.Find("Canvas").Find("Back").GetComponent<UnitySolnoroButton>();
		// 81 is QUIT_BUTTON; callFunction treats every index below 81 as a world.
		this.backButton.Init(new GenericButtonActioner(81, 0), this);
		this.backButton.SetActivateSound(77);
		for (int k = 0; k < this.worlds.Count; k++)
		{
			UnitySolnoroButton worldButton = (UnityEngine.Object.Instantiate<GameObject>(GLTexture.AssetBundle.LoadAsset<GameObject>("WorldButton")) as GameObject).GetComponent<UnitySolnoroButton>();
			worldButton.transform.SetParent(this.scrollRect.content, false);
			(worldButton.transform as RectTransform).anchoredPosition = new Vector2(0f, (float)(-64 - k * 128));
			// The last entry (custom) shows its name alone; the others get a number, for example
			// "1. " before the first world.
			if (k == this.worlds.Count - 1)
			{
				worldButton.setName(this.worlds[k].name);
			}
			else
			{
				worldButton.setNameAppend(k + 1 + ". ", new string[]
				{
					this.worlds[k].name
				});
			}
			worldButton.Init(new GenericButtonActioner(k, 0), this);
			this.levelButtons.Add(worldButton.GetComponent<UnityPigGameButtonScroll>());
			this.levelButtons[k].Init(this, k, 64);
		}
		this.backSprite.SetColor(0f, 0f, 0f, 0.7f);
		// Hidden until SetState(STATE_ACTIVE) shows it.
		this.uiObj.SetActive(false);
	}

	private void ResetButtons()
	{
		this.buttonList.Clear();
		this.buttonManager.reset();
		int shownCount = 0;
		// Clears any highlight left from the previous visit.
		if (this.lastSelected != -1)
		{
			this.levelButtons[this.lastSelected].SetSelected(false);
			this.lastSelected = -1;
		}
		for (int i = 0; i < this.levelButtons.Count; i++)
		{
			this.levelButtons[i].gameObject.SetActive(true);
			Navigation navigation = default(Navigation);
			navigation.mode = Navigation.Mode.Explicit;
			// Navigation wraps through back: the first button's up and the last button's down both
			// go to back, and back links to the last and first buttons.
			if (i > 0)
			{
				navigation.selectOnUp = this.levelButtons[i - 1].GetComponent<Selectable>();
			}
			else
			{
				navigation.selectOnUp = this.backButton.button;
			}
			if (i < this.levelButtons.Count - 1)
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
		// The content height is 128 per world, so with 7 worlds it is 896, enough for every row to
		// scroll into view.
		this.scrollRect.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (float)(128 * this.worlds.Count));
		this.solnoroScrollRect.UpdateContent(true);
		if (this.levelButtons.Count > 0)
		{
			Navigation backNavigation = default(Navigation);
			backNavigation.mode = Navigation.Mode.Explicit;
			backNavigation.selectOnUp = this.levelButtons[this.levelButtons.Count - 1].GetComponent<Selectable>();
			backNavigation.selectOnDown = this.levelButtons[0].GetComponent<Selectable>();
			this.backButton.button.navigation = backNavigation;
		}
	}

	public override void resetMenu()
	{
		base.resetMenu();
		this.ResetButtons();
		MidGame.backAreaPink.SetAlpha(0f);
		MidGame.backAreaPink.DrawOffset((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f);
		MidGame.backAreaPink.setSize((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f);
		// The pink area is snapped to its start values before ACTIVE sets its targets.
		this.SetState(STATE_ACTIVE);
		MidGame.launchLevelType = MidGame.LAUNCH_TYPE.GAME;
		MidGame.gameCampaign = MidGame.GAME_CAMPAIGN.MULTIPLAYER;
		// Focus is set last, after the buttons and UI are active.
		this.SnapToFirstButton();
	}

	public override void SnapToFirstButton()
	{
		// Falls back to the back button when there are no world buttons.
		if (this.levelButtons.Count > 0)
		{
			EventSystem.current.SetSelectedGameObject(this.levelButtons[0].gameObject);
			return;
		}
		EventSystem.current.SetSelectedGameObject(this.backButton.gameObject);
	}

	private void ExitToBackMenu()
	{
		// Does nothing without a parent; otherwise it clears focus, hides the UI and returns to
		// the front menu.
		if (this.parentMenu != null)
		{
			EventSystem.current.SetSelectedGameObject(null);
			this.uiObj.SetActive(false);
			MouseCursor.unityCursor = null;
			MidGame.CurrentPlayer().UpdatePartsInMenu();
			MidGame.staticMidGame.SetFrontMenu();
		}
	}

	public UGCItem[] GetWorldLevel(int world)
	{
		// Returns the world's levels as an array; an index outside the list throws.
		return this.worlds[world].levels.ToArray();
	}

	public override void callFunction(ButtonActioner actioner)
	{
		int functionIndex = ((GenericButtonActioner)actioner).functionIndex;
		if (functionIndex >= 0 && functionIndex < 81)
		{
			// A world with levels starts playing at once; an empty one, such as custom, only shows
			// its playlist.
			if (this.worlds[functionIndex].levels.Count > 0)
			{
				MidGame.staticMidGame.startGameMenu.frontMenu.StartPlaylist(this.worlds[functionIndex].levels.ToArray(), this);
				return;
			}
			MidGame.staticMidGame.startGameMenu.frontMenu.ShowPlaylist(this.worlds[functionIndex].levels.ToArray(), this);
			return;
		}
		else
		{
			// currentFunction is recorded only for non-world indices.
			this.currentFunction = functionIndex;
			if (functionIndex == 81)
			{
				this.ExitToBackMenu();
			}
			return;
		}
	}

	public override void UpdateSelected(int i)
	{
		// Passes the highlighted index to the image panel, which shows that world's picture.
		this.imageUI.SetWorld(i);
	}

	private const int levelButtonMax = 33;

	private WorldImageUI imageUI;

	public const int QUIT_BUTTON = 81;

	private List<UnityPigGameButtonScroll> levelButtons = new List<UnityPigGameButtonScroll>();

	private GameObject searchingText;

	private GameObject noneText;

	private InputField searchInput;

	private List<MpWorld> worlds = new List<MpWorld>();

	private List<UGCItem> lastItems = new List<UGCItem>();

	private UGCItem currentItem;

	private int lastSelected = -1;

	private int selectedIndex;

	private int currentFunction;
}
