/*
 * Runs the pause menu shown over a running level. It builds a vertical button list that depends on
 * whether the map is active, multiplayer or single-player coop is on, and a next level exists, and
 * it draws world, level, title and disguise text beside the list. Resume and drop-player-2 act at
 * once. Retry, next level and quit first switch to STATE_SHUTDOWN and store their function number
 * with SetCallButtonRetained. MenuUpdate then counts down shutdownTime while fading to black and
 * calls callFunctionDelayed to do the work. PreLoadContent must run before LoadContent, because
 * LoadContent wires up the options and daily menus created there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static PigEatBallGame;

/// <summary>
/// Pause menu that owns its sub-menus (options, the two manuals, quit confirm and the optional
/// daily-add menu) and acts as their parent.
/// </summary>
public sealed class MenuPauseInGame : PigMenu
{
	private static string featureStr = "Feature";
	private static string playStr = "MENU_PAUSE_RESUME_GAME";
	private static string retryStr = "MENU_PAUSE_RETRY_LEVEL";
	private static string nextLevelStr = "MENU_PAUSE_NEXT_LEVEL";
	private static string howtoPlayMPStr = "MENU_HOW_TO_PLAY_TITLE";
	/// <summary>
	/// Shares its localisation key with howtoPlayMPStr, so both manual buttons show the same label.
	/// ConnectButtons decides which one is listed.
	/// </summary>
	private static string howtoPlaySPStr = "MENU_HOW_TO_PLAY_TITLE";
	private static string optionsStr = "MENU_FRONT_OPTIONS";
	private static string dropPlayer2Str = "MENU_EXCUSE_PLAYER2";
	private static string quitStr = "MENU_QUIT_LEVEL";

	private PigGameButtonBool featureButton;
	private PigGameButton dailyButton;
	private PigGameButton playButton;
	private PigGameButton retryButton;
	private PigGameButton nextLevelButton;
	private PigGameButton howtoplayButtonMP;
	private PigGameButton howtoplayButtonSP;
	private PigGameButton optionsButton;
	private PigGameButton dropPlayer2Button;
	private PigGameButton quitButton;

	/// <summary>
	/// Function numbers handed to GenericButtonActioner. callFunction and callFunctionDelayed
	/// switch on the same values as literals, so the two must stay in step.
	/// </summary>
	public const int PLAY_BUTTON = 1;
	public const int RETRY_BUTTON = 2;
	public const int NEXT_LEVEL_BUTTON = 3;
	public const int HOWTOPLAY_BUTTON = 4;
	public const int OPTIONS_BUTTON = 5;
	public const int DROP_PLAYER2_BUTTON = 6;
	public const int QUIT_BUTTON = 7;
	public const int FEATURE_BUTTON = 8;
	public const int DAILY_BUTTON = 9;

	private MenuQuitMatchConfirm confirmMenu;
	private MenuOptions optionsMenu;
	private MenuGameManualParty howtoplayMenuMP;
	private MenuGameManualAdventure howtoplayMenuSP;
	private MenuDailyLevelAdd dailyAddMenu;

	/// <summary>
	/// While ACTIVE, MenuUpdate compares this each frame with
	/// MidGame.staticMidGame.gameplaySpeedIndex. For example, if it is still -1 while the game
	/// index is 0, the menu at once shuts down to black and queues a retry.
	/// </summary>
	public int currentGameplaySpeedIndex = -1;

	/// <summary>
	/// Counts down from shutdownTime once an action is queued. callButtonRetainedIndex of -1 means
	/// nothing is pending.
	/// </summary>
	private float callButtonTimer = -1f;
	private int callButtonRetainedIndex = -1;
	/// <summary>
	/// shutdownGoBlack makes the shutdown draw a background sprite that fades in.
	/// needsLoadingScreen also darkens the whole screen with the same alpha.
	/// </summary>
	private bool shutdownGoBlack;
	private bool needsLoadingScreen;

	/// <summary>
	/// Separate drawer for the info text, so the shared PigGameBase.fontDrawer stays free for the
	/// disguise name.
	/// </summary>
	protected FontDrawer fontDrawer2;

	public MenuPauseInGame()
		:
		base()
	{
		// The game keeps drawing behind the menu, and a yellow box is drawn. Its position is
		// driven by SetState and resetMenu rather than placed automatically.
		this.drawRunningGame = true;
		this.doesTransition = true;
		this.centerBox = PigGameExpandBack.BOX_TYPE.YELLOW;
		this.centerBoxAutoPos = false;
		this.drawBackgroundSprite = false;
		this.fontDrawer2 = new FontDrawer(MidGame.talkFont);
	}

	public override IEnumerator PreLoadContent()
	{
        // Base content loads first. Each sub-menu's PreLoadContent is yielded so its loading
        // finishes before this coroutine goes on.
        yield return base.PreLoadContent();

		// Built here rather than in LoadContent so its own PreLoadContent can be awaited.
		// LoadContent only parents and loads it.
		this.optionsMenu = new MenuOptions();
		yield return this.optionsMenu.PreLoadContent();

		// The daily menu exists only with the daily editor on. The same flag guards dailyButton in
		// LoadContent, so that button never gets a null target menu.
		if (MidGame.staticMidGame.showDailyEditor)
		{
			this.dailyAddMenu = new MenuDailyLevelAdd();
			yield return this.dailyAddMenu.PreLoadContent();
			this.dailyAddMenu.setParentMenu(this);
			this.dailyAddMenu.LoadContent();
		}
	}

	public override void LoadContent()
	{
		base.LoadContent();

		// Each sub-menu gets this menu as parent before its own LoadContent.
		this.confirmMenu = new MenuQuitMatchConfirm();
		this.confirmMenu.setParentMenu(this);
		this.confirmMenu.LoadContent();

		this.optionsMenu.setParentMenu(this);
		this.optionsMenu.LoadContent();

		this.howtoplayMenuMP = new MenuGameManualParty();
		this.howtoplayMenuMP.setParentMenu(this);
		this.howtoplayMenuMP.LoadContent();

		this.howtoplayMenuSP = new MenuGameManualAdventure();
		this.howtoplayMenuSP.setParentMenu(this);
		this.howtoplayMenuSP.LoadContent();

		// Buttons stack vertically at 70% of the normal spacing. With a 1920×1080 game, the list
		// is offset to x = 672 and y = 540 - 360 = 180.
		this.buttonManager = new ButtonPositionManager(this);
		this.buttonManager.setSpacing(0f, PigMenu.buttonSpacing * 0.7f);
		this.buttonManager.DrawOffset().set((float)CalnoLioBase.GameWidth * 0.35f, (float)(CalnoLioBase.GameHeight / 2 - 360));
		this.setButtonManager(this.buttonManager);

	// Action 8 toggles this button's bool value and hands it to CustomLevels in callFunction.
	this.featureButton = new PigGameButtonBool(this, featureStr, new FontDrawer(MidGame.talkFont), new GenericButtonActioner(8, 0), 0);
	this.featureButton.LoadContent();

	if (MidGame.staticMidGame.showDailyEditor)
		this.dailyButton = new PigGameButton(this, "Daily", new FontDrawer(MidGame.talkFont), new GoToMenuActioner(this.dailyAddMenu), 0);
	// The first GenericButtonActioner argument is the function number that callFunction receives
	// as functionIndex.
	this.playButton = new PigGameButton(this, playStr, new FontDrawer(MidGame.talkFont), new GenericButtonActioner(1, 0), 0);
	this.retryButton = new PigGameButton(this, retryStr, new FontDrawer(MidGame.talkFont), new GenericButtonActioner(2, 0), 0);
	this.nextLevelButton = new PigGameButton(this, nextLevelStr, new FontDrawer(MidGame.talkFont), new GenericButtonActioner(3, 0), 0);
	this.howtoplayButtonMP = new PigGameButton(this, howtoPlayMPStr, new FontDrawer(MidGame.talkFont), new GoToMenuActioner(this.howtoplayMenuMP), 0);
	this.howtoplayButtonSP = new PigGameButton(this, howtoPlaySPStr, new FontDrawer(MidGame.talkFont), new GoToMenuActioner(this.howtoplayMenuSP), 0);
	this.optionsButton = new PigGameButton(this, optionsStr, new FontDrawer(MidGame.talkFont), new GoToMenuActioner(this.optionsMenu), 0);
	this.dropPlayer2Button = new PigGameButton(this, dropPlayer2Str, new FontDrawer(MidGame.talkFont), new GenericButtonActioner(6, 0), 0);
	this.quitButton = new PigGameButton(this, quitStr, new FontDrawer(MidGame.talkFont), new GenericButtonActioner(7, 0), 0);
		// Runs only after every button exists, because it adds them to the list.
		this.ConnectButtons();
		this.startButtonSelects = false;
	}

	public override void SetState(int newState)
	{
		// Base runs first so currentState already holds newState for the switch below.
		base.SetState(newState);

		switch (this.currentState)
		{
			case STATE_START_UP:
				// Grows the yellow box toward full screen, centred, from the 45% size that
				// resetMenu leaves it at.
				MidGame.backAreaYellow.SetTargetPos(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
				MidGame.backAreaYellow.SetTargetSize(CalnoLioBase.GameWidth * 1f, CalnoLioBase.GameHeight * 1f);
				break;

			case STATE_SHUTDOWN:
				// Makes the black sprite fully opaque on entry. While shutting down, MenuUpdate
				// replaces this each frame with a ramp that starts at 0.1.
				if (this.shutdownGoBlack)
				{
					this.backSpriteAlpha = 1f;
					this.drawBackgroundSprite = true;
				}
				// With NONE set, the CenterYellowBox call in MenuUpdate works on no box during
				// shutdown.
				this.centerBox = PigGameExpandBack.BOX_TYPE.NONE;
				break;
		}
	}

	private void ConnectButtons()
	{
        // lastButton is saved here and restored at the end, so rebuilding the list leaves it
        // unchanged.
        ButtonBase buttonBase = this.lastButton;
        this.buttonList.Clear();
        this.buttonManager.reset();
        // The map and level lists differ only in nextLevelButton. Off the map it is offered unless
        // the current node is the last level.
        if (MidGame.MapActive())
        {
            this.addButton(this.playButton);
            this.addButton(this.retryButton);
            if (MidGame.MultiplayerActive())
            {
                this.addButton(this.howtoplayButtonMP);
            }
            else
            {
                this.addButton(this.howtoplayButtonSP);
            }
            this.addButton(this.optionsButton);
            if (MidGame.singlePlayerCoopActive)
            {
                this.addButton(this.dropPlayer2Button);
            }
            this.addButton(this.quitButton);
        }
        else
        {
            this.addButton(this.playButton);
            this.addButton(this.retryButton);
            if (!MidGame.staticMidGame.CurrentLevelNodeLastLevel())
            {
                this.addButton(this.nextLevelButton);
            }
            if (MidGame.MultiplayerActive())
            {
                this.addButton(this.howtoplayButtonMP);
            }
            else
            {
                this.addButton(this.howtoplayButtonSP);
            }
            this.addButton(this.optionsButton);
            if (MidGame.singlePlayerCoopActive)
            {
                this.addButton(this.dropPlayer2Button);
            }
            this.addButton(this.quitButton);
        }

        // Play is both the first button and the back button, so backing out of the menu resumes
        // the game.
        this.SetFirstButton(this.playButton);
        this.SetBackButton(this.playButton);
        this.LinkAllButtonsVertically();
        // Clears the selection before selecting firstButton, so the rebuilt list starts on Play.
        this.setCurrentButton(null);
        this.setCurrentButton(this.firstButton);
        this.MakeButtonsWideMinor();
        lastButton = buttonBase;
    }

	public override void resetMenu()
	{
		this.centerBox = PigGameExpandBack.BOX_TYPE.YELLOW;
		this.centerBoxAutoPos = false;
		this.drawBackgroundSprite = false;
		this.needsLoadingScreen = false;
		this.shutdownGoBlack = false;
		this.backSpriteAlpha = 0f;
        // Keeps the highlighted button across the rebuild and base reset, then reselects it below.
        // This means dropping player 2 in callFunction does not move the cursor back to Play.
        ButtonBase buttonBase = currentButton;
        this.ConnectButtons();
        base.resetMenu();
        lastButton = buttonBase;

		// Resets the yellow box to invisible, centred and 45% size. STATE_START_UP then grows it
		// from there.
		MidGame.backAreaYellow.SetAlpha(0f);
		MidGame.backAreaYellow.DrawOffset((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f);
		MidGame.backAreaYellow.setSize((float)CalnoLioBase.GameWidth * 0.45f, (float)CalnoLioBase.GameHeight * 0.45f);
        if (lastButton != null)
        {
            this.setCurrentButton(lastButton);
        }
    }

	public override void MenuUpdate(FrameTime frameTime)
	{
		base.MenuUpdate(frameTime);

		// The pending action is counted down before the state switch. For example, with
		// shutdownTime 400 and steps of 16, it fires on the 25th update, when the timer reaches 0.
		if (this.callButtonRetainedIndex >= 0)
		{
			this.callButtonTimer -= frameTime.GetStep();
			if (this.callButtonTimer <= 0f)
			{
				this.callFunctionDelayed(this.callButtonRetainedIndex);
				// Cleared right after the call, so each queued action runs once.
				this.callButtonRetainedIndex = -1;
			}
		}

		switch (this.currentState)
		{
			// START_UP lasts a single update before the menu becomes active.
			case STATE_START_UP:
				this.SetState(STATE_ACTIVE);
				break;

			case STATE_ACTIVE:
                MidGame.staticMidGame.StopControllerVibration();
				if (this.currentGameplaySpeedIndex != MidGame.staticMidGame.gameplaySpeedIndex)
				{
					this.needsLoadingScreen = true;
					this.shutdownGoBlack = true;
					this.SetState(STATE_SHUTDOWN);
					// Uses the same delayed path as the retry button, so a speed change restarts
					// the level behind a black fade.
					this.SetCallButtonRetained(RETRY_BUTTON);
				}
				break;

			case STATE_SHUTDOWN:
				if (this.shutdownGoBlack)
				{
					// The alpha ramps with time in the state, plus 0.1 so the fade is visible from
					// the first frame. Halfway through it is 0.6, and at shutdownTime it reaches
					// 1.1.
					float amount = this.currentStateTime / shutdownTime;
					this.backSpriteAlpha = amount + 0.1f;
					this.drawBackgroundSprite = true;

					if (this.needsLoadingScreen)
					{
						// The full-screen dark follows the sprite alpha only when a loading screen
						// is needed. Every path shown sets both flags together.
						MidGame.staticMidGame.SetFullScreenDark(this.backSpriteAlpha);
					}
				}

				this.CenterYellowBox(this.centerBox);
				break;
		}
	}

	public void SetCallButtonRetained(int functionNumber)
	{
		// The action waits exactly one shutdown duration, so it runs as the fade completes. A
		// second call before then replaces the pending number and restarts the timer.
		this.callButtonTimer = this.shutdownTime;
		this.callButtonRetainedIndex = functionNumber;
	}

	public void callFunctionDelayed(int functionNumber)
	{
		// Handles the numbers of the deferred buttons: 2 retry, 3 next level and 7 quit. Any other
		// number does nothing.
		switch (functionNumber)
		{
		case 2:
			{
				var eventName = EventName.EVENT_RETRY_LEVEL;
				var data = new Dictionary<string, object>();
				// The payload is read before unpausing and restarting, so it describes the level
				// being left. Disguise is always taken from playerList[0].
				data["level_name"] = MidGame.CurrentLevel().levelFileName;
				data["play_time"] = MidGame.GetCurrentGameMode().totalPlayTime;
				data["balls_left"] = MidGame.GetCurrentGameMode().getBallsLeft();
				data["easy_mode"] = MidGame.easyModeSet;
				data["disguise"] = MidGame.staticMidGame.playerList[0].disguiseType;
				data["powerup"] = MidGame.CurrentLevel().UsedPowerup;
				EventsManager.TriggerGenericEvent(eventName, data);
				MidGame.staticMidGame.SetPause(false);
				this.RestartCurrentLevel();
			}
			break;

		case 3:
			{
				var eventName = EventName.EVENT_NEXT_LEVEL;
				var data = new Dictionary<string, object>();
				data["level_name"] = MidGame.CurrentLevel().levelFileName;
				data["play_time"] = MidGame.GetCurrentGameMode().totalPlayTime;
				data["balls_left"] = MidGame.GetCurrentGameMode().getBallsLeft();
				data["easy_mode"] = MidGame.easyModeSet;
				data["disguise"] = MidGame.staticMidGame.playerList[0].disguiseType;
				data["powerup"] = MidGame.CurrentLevel().UsedPowerup;
				EventsManager.TriggerGenericEvent(eventName, data);
				MidGame.staticMidGame.SetPause(false);

				if (MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.SINGLE_PLAYER)
				{
					// In single player, the first level node of the last touched map object
					// decides the route. If its pearl is won the normal next level starts,
					// otherwise the unbeaten variant does. A null touch object counts as not won.
					bool currentNodeWon = false;
					MapTouchObj mapTouchObj = MidGame.staticMidGame.mapPlayerNew.lastTouchObj;

					if (mapTouchObj != null)
					{
						var currentNode = mapTouchObj.levelNodeNames[0];
						currentNodeWon = MidGame.staticMidGame.LevelNodePearlWon(currentNode);
					}

					if (currentNodeWon)
					{
						MidGame.staticMidGame.StartNextLevelFromNode();
					}
					else
					{
						MidGame.staticMidGame.StartNextLevelFromNodeUnbeaten();
					}
				}
				else
				{
					// Outside single player, a touched level node means node-based progression.
					// Without one, the playlist menu starts its next level.
					if (MidGame.currentTouchLevelNode != null)
					{
						MidGame.staticMidGame.StartNextLevelFromNode();
					}
					else
					{
						MidGame.staticMidGame.startGameMenu.frontMenu.GetPlaylistMenu().StartNextLevel();
					}
				}
			}
			break;
		case 7:
			{
				// Sends the same event name and payload as retry, unpauses, then flags the session
				// to exit instead of restarting.
				var eventName = EventName.EVENT_RETRY_LEVEL;
				var data = new Dictionary<string, object>();
				data["level_name"] = MidGame.CurrentLevel().levelFileName;
				data["play_time"] = MidGame.GetCurrentGameMode().totalPlayTime;
				data["balls_left"] = MidGame.GetCurrentGameMode().getBallsLeft();
				data["easy_mode"] = MidGame.easyModeSet;
				data["disguise"] = MidGame.staticMidGame.playerList[0].disguiseType;
				data["powerup"] = MidGame.CurrentLevel().UsedPowerup;
				EventsManager.TriggerGenericEvent(eventName, data);
				MidGame.staticMidGame.SetPause(false);
				MidGame.SetReadyToExitCurrentSession(true);
			}
			break;
		}
	}

	public override void MenuDraw()
	{
		base.MenuDraw();

		// The info text is drawn only while currentState is below 251 and after currentStateTime
		// exceeds 500, so it appears after a short delay and not during shutdown.
		if (this.currentState < 251 && this.currentStateTime > 500f)
		{
			float strYstart = 0f;
			float gap = 50f;

			// The bounds check on worldIndexMap keeps the getWorldNames lookup below in range.
			// This line is shown only in single player.
			if (MidGame.CurrentMapNew() != null && MidGame.worldIndexMap >= 0 && MidGame.worldIndexMap < MidGame.getWorldNames().Length && MidGame.singlePlayer)
			{
				// Anchored at 60% width and 25% height, then pulled back by half the size of the
				// shared PigGameBase.fontDrawer, not fontDrawer2.
				PigGameObj.scrapDrawVec1.set(0.6f * (float)CalnoLioBase.GameWidth, 0.25f * (float)CalnoLioBase.GameHeight);
				PigGameObj.scrapDrawVec1.subtract(0.5f * PigGameBase.fontDrawer.getWidth(), 0.5f * PigGameBase.fontDrawer.getHeight());

				this.fontDrawer2.Scale(0.85f);
				this.fontDrawer2.Clear();
				// For world indices 3, 2 and 11, a blank replaces the formatted station text, so
				// only the world name follows.
				if (MidGame.worldIndexMap == 3 || MidGame.worldIndexMap == 2 || MidGame.worldIndexMap == 11)
				{
					this.fontDrawer2.AppendLocal(" ");
				}
				else
				{
					this.fontDrawer2.AppendFormatLocal(MenuOptions.stationStr, MidGame.CurrentMapNew().worldType);
				}
				this.fontDrawer2.AppendLocal(" ");
				this.fontDrawer2.AppendLocal(MidGame.getWorldNames(MidGame.worldIndexMap));
				this.fontDrawer2.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y + strYstart, PigGameButton.solnoroPink_Red, PigGameButton.solnoroPink_Green, PigGameButton.solnoroPink_Blue, 0f, 0f, 0f, 1f, 1f, 1f, 0f, 0f, 0f, 3f, 12f);

				// strYstart pushes each later line down so the lines stack. Here it moves 54 units
				// and later gaps move 50.
				strYstart += (gap + 4f);
			}

			// Node indices are stored from zero and shown from one. For example,
			// lastLevelNodeIndex 0 prints level 1.
			if (MidGame.currentTouchLevelNode != null && MidGame.currentTouchLevelNode.lastLevelNodeIndex >= 0)
			{
				PigGameObj.scrapDrawVec1.set(0.6f * (float)CalnoLioBase.GameWidth, 0.25f * (float)CalnoLioBase.GameHeight);
				PigGameObj.scrapDrawVec1.subtract(0.5f * PigGameBase.fontDrawer.getWidth(), 0.5f * PigGameBase.fontDrawer.getHeight());
				
				this.fontDrawer2.Scale(1f);
				this.fontDrawer2.Clear();
				if (MidGame.singlePlayer)
				{
					// Single player prefixes the clam number, also shown one-based, before the
					// level number.
					this.fontDrawer2.AppendFormatLocal(MenuOptions.clamStr, MidGame.currentTouchLevelNode.clamNum + 1);
					this.fontDrawer2.AppendFormatLocal(MenuOptions.levelStr, MidGame.currentTouchLevelNode.lastLevelNodeIndex + 1);
				}
				else
				{
					this.fontDrawer2.AppendFormatLocal(MenuOptions.levelStr, MidGame.currentTouchLevelNode.lastLevelNodeIndex + 1);
				}
				this.fontDrawer2.drawString(PigGameObj.scrapDrawVec1.x + 20f, PigGameObj.scrapDrawVec1.y + strYstart, PigGameButton.solnoroPink_Red, PigGameButton.solnoroPink_Green, PigGameButton.solnoroPink_Blue, PigGameButton.redDark_Red, PigGameButton.redDark_Green, PigGameButton.redDark_Blue, 1f, 1f, 1f, PigGameButton.redDark_Red, PigGameButton.redDark_Green, PigGameButton.redDark_Blue, 3f, 8f);
				
				strYstart += gap;
			}

			// The title line is always drawn and sits 20 units to the right of the anchor.
			PigGameObj.scrapDrawVec1.set(0.6f * (float)CalnoLioBase.GameWidth + 20f, 0.25f * (float)CalnoLioBase.GameHeight);
			PigGameObj.scrapDrawVec1.subtract(0.5f * PigGameBase.fontDrawer.getWidth(), 0.5f * PigGameBase.fontDrawer.getHeight());

			this.fontDrawer2.Clear();
			this.fontDrawer2.Append("'");
			this.fontDrawer2.AppendLocal(MidGame.currentLevelTitle);
			this.fontDrawer2.Append("'");
			// The length includes the two quote marks. For example, a 19-character title becomes
			// 21 characters and is drawn at 0.7 scale.
			if (this.fontDrawer2.GetString().Length > 20)
			{
				this.fontDrawer2.Scale(0.7f);
			}
			else
			{
				this.fontDrawer2.Scale(1f);
			}
			this.fontDrawer2.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y + strYstart, 1f, 1f, 1f, PigGameButton.redDark_Red, PigGameButton.redDark_Green, PigGameButton.redDark_Blue, 1f, 1f, 1f, PigGameButton.redDark_Red, PigGameButton.redDark_Green, PigGameButton.redDark_Blue, 3f, 8f);
			
			// Three gaps (150 units) leave room between the title and the disguise block.
			strYstart += gap;
			strYstart += gap;
			strYstart += gap;

			Player player = MidGame.CurrentPlayer();
			// Disguise 0 draws nothing. Any other value indexes PigDisguise.DisguiseInfo directly.
			if (player.disguiseType != 0)
			{
				FontDrawer advFont = MidGame.staticMidGame.getFont(3);
				float drawStartX = PigGameObj.scrapDrawVec1.x;
				float drawStartY = PigGameObj.scrapDrawVec1.y;
				float smallGap = 55f;

				PigGameBase.fontDrawer.Clear();
				PigGameBase.fontDrawer.Scale(0.8f);
				PigGameBase.fontDrawer.AppendLocal(PigDisguise.DisguiseInfo[player.disguiseType].getName());
				PigGameBase.fontDrawer.drawString(drawStartX, drawStartY + strYstart, 1f, 1f, 1f, PigGameButton.redDark_Red, PigGameButton.redDark_Green, PigGameButton.redDark_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redDark_Red, PigGameButton.redDark_Green, PigGameButton.redDark_Blue, 3f, 12f);

				// Pros and cons are indented 35 units, and each sits 55 units below the previous
				// line. strYstart is still added because drawStartY starts from the anchor.
				drawStartX += 35;
				drawStartY += smallGap;
				advFont.Clear();
				advFont.Scale(0.83f);
				advFont.AppendLocal(PigDisguise.DisguiseInfo[player.disguiseType].getPros());
				advFont.drawString(drawStartX, drawStartY + strYstart, MenuGetNewDisguise.proColor.r, MenuGetNewDisguise.proColor.g, MenuGetNewDisguise.proColor.b, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 3f, 4f);

				drawStartY += smallGap;
				advFont.Clear();
				advFont.Scale(0.86f);
				advFont.AppendLocal(PigDisguise.DisguiseInfo[player.disguiseType].getCons());
				advFont.drawString(drawStartX, drawStartY + strYstart, MenuGetNewDisguise.conColor.r, MenuGetNewDisguise.conColor.g, MenuGetNewDisguise.conColor.b, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 3f, 4f);
			}
		}
	}

	public override void callFunction(ButtonActioner actioner)
	{
		// The cast throws InvalidCastException if the actioner is not a GenericButtonActioner.
		int funcIndex = ((GenericButtonActioner)actioner).functionIndex;
		switch (funcIndex)
		{
			// Acts only while coop is active. resetMenu then rebuilds the list, so the drop button
			// disappears.
			case 6:
				if (MidGame.singlePlayerCoopActive)
				{
					MidGame.staticMidGame.EndSinglePlayerCoop();
					this.resetMenu();
				}
				break;
			case 1:
				MidGame.staticMidGame.SetPause(false);
				break;
			
			// Leaving the level is deferred: shutdown starts the fade, and MenuUpdate runs
			// callFunctionDelayed after shutdownTime.
			case 2:
				this.needsLoadingScreen = true;
				this.shutdownGoBlack = true;
				this.SetState(STATE_SHUTDOWN);
				this.SetCallButtonRetained(funcIndex);
				break;
			
			case 3:
				this.needsLoadingScreen = true;
				this.shutdownGoBlack = true;
				this.SetState(STATE_SHUTDOWN);
				this.SetCallButtonRetained(funcIndex);
				break;

			case 7:
				this.needsLoadingScreen = true;
				this.shutdownGoBlack = true;
				this.SetState(STATE_SHUTDOWN);
				this.SetCallButtonRetained(funcIndex);
				break;

			case 8:
				// Flips the stored bool and passes the new value to CustomLevels, so the button
				// and the featured flag stay in step.
				this.featureButton.SetValue(!this.featureButton.GetValue());
				CustomLevels.SetFeatured(this.featureButton.GetValue());
				break;

			case 9:
				CustomLevels.SetDaily();
				break;
		}
	}
}
