/*
 * A custom-levels hub menu that wires named child buttons of its Canvas to quick play, level of
 * the day, challenge progress, search, playlist, back and, when enabled, a daily level editor.
 * PreLoadContent builds the submenus before LoadContent runs, because the challenge and daily
 * editor buttons keep references to them. Quick play and level of the day hide the UI, set
 * isLoading so MenuDraw shows a loading message, and request a level that OnQuickResult receives.
 * A failed request opens a popup whose Retry repeats the request recorded in lastFunction, and
 * GetLastMenu reads the same field.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public sealed class MenuFeaturedLevels : UnityPigMenu
{
	public MenuChallengeLevelProgress challengeLevelProgressMenu;
	/// <summary>
	/// Function indexes carried by GenericButtonActioner and matched in callFunction and Retry.
	/// </summary>
	public const int QUIT_BUTTON = 81;
	public const int QUICK_PLAY = 82;
	public const int CHALLENGE_BUTTON = 83;
	public const int LEVEL_OF_THE_DAY_BUTTON = 84;
	public const int SEARCH_BUTTON = 85;
	public const int PLAYLIST_BUTTON = 86;
	private Button quickPlayButton;
	private Button challengeButton;
	private Button levelOfTheDayButton;
	private Button searchButton;
	private Button playlistButton;
	private Button dailyEditorButton;

	public MenuDailyLevelEditor dailyEditorMenu;

	/// <summary>
	/// Set when a quick play or daily request starts and cleared in resetMenu; MenuDraw shows the
	/// loading text while it is true.
	/// </summary>
	private bool isLoading;

	/// <summary>
	/// Written on every generic button press, including search, playlist and back, so Retry only
	/// repeats a request if quick play or daily was the latest press.
	/// </summary>
	private int lastFunction;

	public MenuFeaturedLevels (): base ()
	{
		this.uiName = "CustomUI";
		this.drawRunningGame = true;
		this.updateGame = true;
		this.doesTransition = false;
		this.drawBackgroundSprite = false;
		this.centerBox = PigGameExpandBack.BOX_TYPE.PINK;
		this.centerBoxAutoPos = false;
	}

	/// <summary>
	/// State 100 shows the UI, targets the pink back area to full screen and sets the cursor; state
	/// 0 undoes the UI, selection and cursor; 250 adds nothing to the base behaviour.
	/// </summary>
	public override void SetState (int newState)
	{
		base.SetState (newState);
		switch (this.currentState) {
		case 250:
			break;
		case 100:
			MidGame.backAreaPink.SetTargetPos ((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f);
			MidGame.backAreaPink.SetTargetSize ((float)CalnoLioBase.GameWidth * 1f, (float)CalnoLioBase.GameHeight * 1f);
			this.uiObj.SetActive (true);
			MouseCursor.unityCursor = this.cursor;
			break;
		case 0:
			UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject (null);
			this.uiObj.SetActive (false);
			MouseCursor.unityCursor = null;
			break;
		}
	}

	/// <summary>
	/// When showDailyEditor is false, dailyEditorMenu stays null and LoadContent hides its button
	/// instead of wiring it.
	/// </summary>
	public override IEnumerator PreLoadContent ()
	{
		yield return base.PreLoadContent ();
		this.challengeLevelProgressMenu = new MenuChallengeLevelProgress ();
		yield return this.challengeLevelProgressMenu.PreLoadContent ();
		this.challengeLevelProgressMenu.setParentMenu (this);
		this.challengeLevelProgressMenu.LoadContent ();
		if (MidGame.staticMidGame.showDailyEditor) {
			dailyEditorMenu = new MenuDailyLevelEditor();
			yield return dailyEditorMenu.PreLoadContent();
			dailyEditorMenu.setParentMenu(this);
			dailyEditorMenu.LoadContent();
		}
		yield break;
	}

	public override void LoadContent ()
	{
		base.LoadContent ();
		this.buttonManager = new ButtonPositionManager (this);
		this.buttonManager.setSpacing (0f, (float)PigMenu.buttonSpacing);
		this.buttonManager.DrawOffset ().set ((double)CalnoLioBase.GameWidth * 0.5, (double)CalnoLioBase.GameHeight * 0.3);
		this.setButtonManager (buttonManager);
		// Each button is found by child name under "Canvas"; if a name is absent, Transform.Find
		// returns null and the GetComponent call throws.
		this.quickPlayButton = uiObj.transform.Find("Canvas").Find("Quick").GetComponent<Button>();
		quickPlayButton.GetComponent<UnitySolnoroButton>().Init(
			new GenericButtonActioner(QUICK_PLAY, 0),
			this);
		this.levelOfTheDayButton = uiObj.transform.Find("Canvas").Find("Daily").GetComponent<Button>();
		levelOfTheDayButton.GetComponent<UnitySolnoroButton>().Init(
			new GenericButtonActioner(LEVEL_OF_THE_DAY_BUTTON, 0),
			this);
		this.challengeButton = uiObj.transform.Find("Canvas").Find("Challenge").GetComponent<Button>();
		challengeButton.GetComponent<UnitySolnoroButton>().Init(
			new GoToMenuActioner(challengeLevelProgressMenu),
			this);
		this.searchButton = uiObj.transform.Find("Canvas").Find("Search").GetComponent<Button>();
		searchButton.GetComponent<UnitySolnoroButton>().Init(
			new GenericButtonActioner(SEARCH_BUTTON, 0),
			this);
		this.playlistButton = uiObj.transform.Find("Canvas").Find("Playlist").GetComponent<Button>();
		playlistButton.GetComponent<UnitySolnoroButton>().Init(
			new GenericButtonActioner(PLAYLIST_BUTTON, 0),
			this);
		this.backButton = uiObj.transform.Find("Canvas").Find("Back").GetComponent<UnitySolnoroButton>();
		backButton.Init(
			new GenericButtonActioner(QUIT_BUTTON, 0),
			this);
		backButton.SetActivateSound (77);

		// The DailyEditor child is looked up even when the feature is off, so it must exist in the
		// UI either way.
		dailyEditorButton = uiObj.transform.Find("Canvas").Find("DailyEditor").GetComponent<Button>();
		if (MidGame.staticMidGame.showDailyEditor) {
			dailyEditorButton.GetComponent<UnitySolnoroButton>().Init(
				new GoToMenuActioner(dailyEditorMenu), this);
		}
		else {
			dailyEditorButton.gameObject.SetActive(false);
		}

		// The UI stays hidden until resetMenu calls SetState(100).
		uiObj.SetActive(false);
		backSprite.SetColor(0.0f, 0.0f, 0.0f, 0.7f);
	}

	private void ResetButtons ()
	{
		this.buttonList.Clear ();
		this.buttonManager.reset ();
	}

	public override void resetMenu ()
	{
		base.resetMenu ();
		this.isLoading = false;
		this.ResetButtons ();
		// The pink area starts transparent at half the screen size and SetState(100) then targets
		// full size; on a 1920x1080 game it goes from 960x540 toward 1920x1080, centred at
		// 960,540.
		MidGame.backAreaPink.SetAlpha (0f);
		MidGame.backAreaPink.DrawOffset ((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f);
		MidGame.backAreaPink.setSize ((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f);
		this.SetState (100);
		// Custom levels is the default launch type; the playlist button overrides it with
		// PLAYLIST.
		MidGame.launchLevelType = MidGame.LAUNCH_TYPE.CUSTOM_LEVELS;
		SnapToFirstButton ();
	}

	public override void SnapToFirstButton ()
	{
		UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject (quickPlayButton.gameObject);
	}

	public override void MenuDraw ()
	{
		base.MenuDraw ();
		if (this.isLoading) {
			PigGameBase.fontDrawer.scale.set (1f);
			PigGameBase.fontDrawer.color = new Color (255f, 255f, 255f, 255f);
			PigGameBase.fontDrawer.Clear ();
			PigGameBase.fontDrawer.scale.set (1f);
			// The leading newline puts a blank line above the localized text; the block is then
			// centred on the screen using its measured width and height.
			PigGameBase.fontDrawer.Append ("\n");
			PigGameBase.fontDrawer.AppendLocal ("WIN_SCREEN_LOADING");
			PigGameBase.fontDrawer.drawString ((float)(CalnoLioBase.GameWidth / 2) - (float)PigGameBase.fontDrawer.getWidth () * 0.5f, (float)(CalnoLioBase.GameHeight / 2) - (float)PigGameBase.fontDrawer.getHeight () * 0.5f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 1f, 1f, 1f, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 3f, 12f);
		}
	}

	private void ExitToBackMenu ()
	{
		// With no parent menu set, the back button does nothing.
		if (this.parentMenu != null) {
			UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject (null);
			this.uiObj.SetActive (false);
			MouseCursor.unityCursor = null;
			MidGame.CurrentPlayer ().UpdatePartsInMenu ();
			MidGame.staticMidGame.SetFrontMenu ();
		}
	}

	public override void callFunction(ButtonActioner actioner)
	{
		// The cast requires a GenericButtonActioner; a different actioner type reaching this
		// method would throw.
		int functionIndex = ((GenericButtonActioner)actioner).functionIndex;
		lastFunction = functionIndex;
		switch (functionIndex) {
			case QUICK_PLAY: {
				// Clearing the selection and hiding the UI stop further presses while the level
				// request is pending.
				UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
				uiObj.SetActive(false);
				MouseCursor.unityCursor = null;
				isLoading = true;
				PigEatBallGame.CustomLevels.GetQuickPlayLevel(new OnQueryResults(OnQuickResult));
				break;
			}
			case LEVEL_OF_THE_DAY_BUTTON: {
				UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
				uiObj.SetActive(false);
				MouseCursor.unityCursor = null;
				isLoading = true;
				PigEatBallGame.CustomLevels.GetLevelOfTheDay(new OnQueryResults(OnQuickResult));
				break;
			}
			case SEARCH_BUTTON: {
				MenuCustomLevels.LevelMode = 0;
				// The search menu receives this menu, and GetLastMenu later returns the custom
				// levels menu for this case.
				MidGame.staticMidGame.startGameMenu.frontMenu.ShowLevelSearch(this);
				break;
			}
			case PLAYLIST_BUTTON: {
				MidGame.launchLevelType = MidGame.LAUNCH_TYPE.PLAYLIST;
				MidGame.staticMidGame.startGameMenu.frontMenu.ShowPlaylist(null, this);
				break;
			}
			case QUIT_BUTTON: {
				ExitToBackMenu();
				break;
			}
		}
	}

	/// <summary>
	/// Repeats the quick play or daily request recorded in lastFunction; any other value leaves the
	/// menu unchanged.
	/// </summary>
	public void Retry() {
		switch (lastFunction) {
			case QUICK_PLAY: {
					UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
					uiObj.SetActive(false);
					MouseCursor.unityCursor = null;
					isLoading = true;
					PigEatBallGame.CustomLevels.GetQuickPlayLevel(new OnQueryResults(OnQuickResult));
					break;
				}
			case LEVEL_OF_THE_DAY_BUTTON: {
					UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
					uiObj.SetActive(false);
					MouseCursor.unityCursor = null;
					isLoading = true;
					PigEatBallGame.CustomLevels.GetLevelOfTheDay(new OnQueryResults(OnQuickResult));
					break;
				}
			default: {
					break;
				}
		}
	}
	
	/// <summary>
	/// On success only the first returned item is started, so a successful response must carry at
	/// least one item; on failure the popup's Back choice has no action.
	/// </summary>
	private void OnQuickResult(QueryResponse response, UGCItem[] items) {
		if (response.resultOK) {
			PigEatBallGame.CustomLevels.StartLevelFirst(items[0]);
		}
		else {
			MidGame.staticMidGame.ShowPopup(response.error,
				"Button_Retry", new System.Action(Retry), "Button_Back", null);
		}
	}

	/// <summary>
	/// Ends the current session first, then offers the same Retry and Back popup as a failed
	/// request.
	/// </summary>
	public void ShowError(string errorMessage) {
		MidGame.staticMidGame.ExitCurrentSession();
		MidGame.staticMidGame.ShowPopup(errorMessage,
				"Button_Retry", new System.Action(Retry), "Button_Back", null);
	}

	/// <summary>
	/// The custom levels menu is returned only when search was the last generic press; otherwise
	/// this menu is returned.
	/// </summary>
	public MenuBase GetLastMenu() {
		switch(lastFunction) {
			case SEARCH_BUTTON: {
				return MidGame.staticMidGame.startGameMenu.frontMenu.GetCustomLevelsMenu();
			}
			default: {
				return this;
			}
		}
	}
}
