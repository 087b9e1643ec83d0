/// <summary>
/// Builds an options screen of accessibility and gameplay settings whose values live in static
/// fields of MidGame and on MidGame.staticMidGame. LoadContent creates each button with a
/// GenericButtonActioner carrying an integer function index and labels it with the current setting,
/// then ConnectButtons adds the buttons in display order and links navigation. When a button fires,
/// callFunction switches on that index, steps or toggles the matching setting with wrap-around, and
/// rewrites that button's label. resetMenu reads every setting back into the labels, and SetState
/// and MenuUpdate keep the shared yellow back area covering the whole game screen in states 250 and
/// 100.
/// </summary>
public sealed class MenuOptionsAccessibility : PigMenu
{
	/// <summary>
	/// Disables transition and background sprite and asks for a yellow center box that is not
	/// positioned automatically; SetState and MenuUpdate place it instead.
	/// </summary>
	public MenuOptionsAccessibility()
	{
		doesTransition = false;
		drawBackgroundSprite = false;
		centerBox = PigGameExpandBack.BOX_TYPE.YELLOW;
		centerBoxAutoPos = false;
	}

	/// <summary>
	/// The base call runs first so currentState already holds the new state; on 250 the yellow back
	/// area targets the screen center at full screen size, and 100 does nothing extra here.
	/// </summary>
	public override void SetState(int newState)
	{
		base.SetState(newState);
		switch (currentState)
		{
			case 250:
				MidGame.backAreaYellow.SetTargetPos(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
				MidGame.backAreaYellow.SetTargetSize(CalnoLioBase.GameWidth * 1f, CalnoLioBase.GameHeight * 1f);
				break;
			case 100:
				break;
		}
	}

	public override void LoadContent()
	{
		base.LoadContent();
		buttonManager = new ButtonPositionManager(this);
		// Buttons are stacked with no horizontal gap and buttonSpacing vertically, drawn from the
		// horizontal center and 400 units above the vertical center.
		buttonManager.setSpacing(0f, buttonSpacing);
		buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2, CalnoLioBase.GameHeight / 2 - 400);
		setButtonManager(buttonManager);

		backgroundDrawButton = new PigGameButtonSmall(this, backgroundStr, new FontDrawer(MidGame.talkFont), new GenericButtonActioner(1), 0);
		// The appended value is True while drawBackgroundArt is 0 and False while it is 1, so it
		// is inverted relative to the stored index.
		backgroundDrawButton.setNameAppend(backgroundStr, " " + (MidGame.drawBackgroundArt == 0));
		backgroundDrawButton.leftRightStickToggle = true;
		showHintsButton = new PigGameButtonSmall(this, showHintsStr, new FontDrawer(MidGame.talkFont), new GenericButtonActioner(5), 0);
		showHintsButton.setNameAppend(showHintsStr, " " + MidGame.showHints);
		showHintsButton.leftRightStickToggle = true;
		colorBlindModeButton = new PigGameButtonSmall(this, colorBlindStr, new FontDrawer(MidGame.talkFont), new GenericButtonActioner(7), 0);
		colorBlindModeButton.setNameAppend(colorBlindStr, " " + MidGame.colorBlindSymbols);
		colorBlindModeButton.leftRightStickToggle = true;

		// Each scroll button gets a left actioner with the _LEFT index and the same increase index
		// twice; callFunction decrements for the _LEFT index and increments for the other.
		ballScaleButton = new PigGameButtonScrollH(
			this,
			ballOptionStr,
			new FontDrawer(MidGame.talkFont),
			new GenericButtonActioner(BALL_SCALE_BUTTON_LEFT),
			new GenericButtonActioner(BALL_SCALE_BUTTON),
			new GenericButtonActioner(BALL_SCALE_BUTTON),
			0
		);
		// MidGame.ballDrawSize must already be 0 to 3 here, because it indexes the four-entry
		// ballSizeStrs; any other value throws.
		ballScaleButton.setNameAppend(ballOptionStr, " ", ballSizeStrs[MidGame.ballDrawSize]);
		ballScaleButton.LoadContent();

		showHintsTimerButton = new PigGameButtonScrollH(
			this,
			showHintsTimerStr,
			new FontDrawer(MidGame.talkFont),
			new GenericButtonActioner(SHOW_HINTS_TIMER_BUTTON_LEFT),
			new GenericButtonActioner(6),
			new GenericButtonActioner(6),
			0
		);
		// MidGame.showHintsTimerLen must be 0 to 2, the range of showHintsTimeLenStrs.
		showHintsTimerButton.setNameAppend(showHintsTimerStr, " ", showHintsTimeLenStrs[MidGame.showHintsTimerLen]);
		showHintsTimerButton.LoadContent();

		ballScaleOtherButton = new PigGameButtonScrollH(
			this,
			ballOptionStrOther,
			new FontDrawer(MidGame.talkFont),
			new GenericButtonActioner(BALL_SCALE_OTHER_BUTTON_LEFT),
			new GenericButtonActioner(BALL_SCALE_OTHER_BUTTON),
			new GenericButtonActioner(BALL_SCALE_OTHER_BUTTON),
			0
		);
		ballScaleOtherButton.setNameAppend(ballOptionStrOther, " ", ballSizeStrs[MidGame.ballDrawSizeOther]);
		ballScaleOtherButton.LoadContent();

		gameplaySpeedButton = new PigGameButtonScrollH(
			this,
			gameplaySpeedStr,
			new FontDrawer(MidGame.talkFont),
			new GenericButtonActioner(GAMEPLAY_SPEED_BUTTON_LEFT),
			new GenericButtonActioner(GAMEPLAY_SPEED_BUTTON),
			new GenericButtonActioner(GAMEPLAY_SPEED_BUTTON),
			0
		);
		// The label is the displayed speed times 100 with a percent sign, so a speed of 1.5 reads
		// 150%.
		gameplaySpeedButton.setNameAppend(gameplaySpeedStr, " " + MidGame.staticMidGame.GetShowGameplaySpeed() * 100f + "%");
		gameplaySpeedButton.LoadContent();

		// The back button uses a GoToMenuActioner for parentMenu instead of a function index.
		backButton = new PigGameButtonSmall(this, MenuOptions.backStr, new FontDrawer(MidGame.talkFont), new GoToMenuActioner(parentMenu), 0);

		// Connection happens only after every button field exists, since ConnectButtons uses all
		// of them.
		ConnectButtons();
	}

	/// <summary>
	/// The add order, not the creation order, sets the top-to-bottom order that
	/// LinkAllButtonsVertically links: speed first, back last. ConnectButtonsExtra runs only on the
	/// four scroll buttons, after vertical linking, and gameplaySpeedButton is set as the first
	/// button.
	/// </summary>
	public void ConnectButtons()
	{
		addButton(gameplaySpeedButton);
		addButton(ballScaleButton);
		addButton(ballScaleOtherButton);
		addButton(backgroundDrawButton);
		addButton(showHintsButton);
		addButton(showHintsTimerButton);
		addButton(colorBlindModeButton);
		addButton(backButton);

		LinkAllButtonsVertically();

		gameplaySpeedButton.ConnectButtonsExtra();
		ballScaleButton.ConnectButtonsExtra();
		ballScaleOtherButton.ConnectButtonsExtra();
		showHintsTimerButton.ConnectButtonsExtra();

		SetBackButton(backButton);
		SetFirstButton(gameplaySpeedButton);
		MakeButtonsWide();
	}

	/// <summary>
	/// Every label is rebuilt from the stored settings on each reset, the layout width follows
	/// MidGame's width, and the selection returns to lastButton when one is set.
	/// </summary>
	public override void resetMenu()
	{
		base.resetMenu();
		gameplaySpeedButton.setNameAppend(gameplaySpeedStr, " " + MidGame.staticMidGame.GetShowGameplaySpeed() * 100f + "%");
		ballScaleButton.setNameAppend(ballOptionStr, " ", ballSizeStrs[MidGame.ballDrawSize]);
		ballScaleOtherButton.setNameAppend(ballOptionStrOther, " ", ballSizeStrs[MidGame.ballDrawSizeOther]);
		backgroundDrawButton.setNameAppend(backgroundStr, " " + (MidGame.drawBackgroundArt == 0));
		showHintsButton.setNameAppend(showHintsStr, " " + MidGame.showHints);
		showHintsTimerButton.setNameAppend(showHintsTimerStr, " ", showHintsTimeLenStrs[MidGame.showHintsTimerLen]);
		colorBlindModeButton.setNameAppend(colorBlindStr, " " + MidGame.colorBlindSymbols);

		buttonManager.setWidth(BaseObj.GetCastGame<MidGame>().getWidth());

		if (lastButton != null)
		{
			setCurrentButton(lastButton);
		}
	}

	/// <summary>
	/// Repeats the back area targets every frame in states 100 and 250, so the box keeps covering
	/// the full screen for as long as the menu stays in those states.
	/// </summary>
	public override void MenuUpdate(FrameTime frameTime)
	{
		base.MenuUpdate(frameTime);
		switch (currentState)
		{
			case 100:
			case 250:
				MidGame.backAreaYellow.SetTargetPos(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
				MidGame.backAreaYellow.SetTargetSize(CalnoLioBase.GameWidth * 1f, CalnoLioBase.GameHeight * 1f);
				break;
		}
	}

	/// <summary>
	/// The cast throws for any actioner that is not a GenericButtonActioner, and an unmatched index
	/// does nothing. The literal cases 1, 5, 7, 6, 2 and 3 equal BACKGROUND_BUTTON,
	/// SHOW_HINTS_BUTTON, COLOR_BLIND_BUTTON, SHOW_HINTS_TIMER_BUTTON, BALL_SCALE_BUTTON and
	/// BALL_SCALE_OTHER_BUTTON.
	/// </summary>
	public override void callFunction(ButtonActioner actioner)
	{
		switch (((GenericButtonActioner)actioner).functionIndex)
		{
			case GAMEPLAY_SPEED_BUTTON_LEFT:
				MidGame.staticMidGame.gameplaySpeedIndex--;
				// Going below zero wraps to the last speed: with four speeds, index 0 pressed left
				// becomes 3.
				if (MidGame.staticMidGame.gameplaySpeedIndex < 0)
				{
					MidGame.staticMidGame.gameplaySpeedIndex = MidGame.gameplaySpeeds.Length - 1;
				}
				// UpdateGameplaySpeed runs after the index changes and before the label reads
				// GetShowGameplaySpeed.
				MidGame.staticMidGame.UpdateGameplaySpeed();
				gameplaySpeedButton.setNameAppend(gameplaySpeedStr, " " + MidGame.staticMidGame.GetShowGameplaySpeed() * 100f + "%");
				break;
			case GAMEPLAY_SPEED_BUTTON:
				MidGame.staticMidGame.gameplaySpeedIndex++;
				if (MidGame.staticMidGame.gameplaySpeedIndex >= MidGame.gameplaySpeeds.Length)
				{
					MidGame.staticMidGame.gameplaySpeedIndex = 0;
				}
				MidGame.staticMidGame.UpdateGameplaySpeed();
				gameplaySpeedButton.setNameAppend(gameplaySpeedStr, " " + MidGame.staticMidGame.GetShowGameplaySpeed() * 100f + "%");
				break;
			case 1:
				MidGame.drawBackgroundArt++;
				// Cycles 0 to 1 and back to 0; the limit 2 equals BACKGROUND_ART_MAX.
				if (MidGame.drawBackgroundArt >= 2)
				{
					MidGame.drawBackgroundArt = 0;
				}
				backgroundDrawButton.setNameAppend(backgroundStr, " " + (MidGame.drawBackgroundArt == 0));
				break;
			case 5:
				MidGame.showHints = !MidGame.showHints;
				showHintsButton.setNameAppend(showHintsStr, " " + MidGame.showHints);
				break;
			case 7:
				MidGame.colorBlindSymbols = !MidGame.colorBlindSymbols;
				colorBlindModeButton.setNameAppend(colorBlindStr, " " + MidGame.colorBlindSymbols);
				// CurrentLevel() must return a level on every toggle, since a null result would
				// throw here.
				MidGame.CurrentLevel().ResetBallAnims();
				break;
			case SHOW_HINTS_TIMER_BUTTON_LEFT:
				// Wraps over the three entries of showHintsTimeLenStrs: 0 pressed left becomes 2,
				// and 2 pressed right becomes 0.
				MidGame.showHintsTimerLen--;
				if (MidGame.showHintsTimerLen < 0)
				{
					MidGame.showHintsTimerLen = showHintsTimeLenStrs.Length - 1;
				}
				showHintsTimerButton.setNameAppend(showHintsTimerStr, " ", showHintsTimeLenStrs[MidGame.showHintsTimerLen]);
				break;
			case 6:
				MidGame.showHintsTimerLen++;
				if (MidGame.showHintsTimerLen >= showHintsTimeLenStrs.Length)
				{
					MidGame.showHintsTimerLen = 0;
				}
				showHintsTimerButton.setNameAppend(showHintsTimerStr, " ", showHintsTimeLenStrs[MidGame.showHintsTimerLen]);
				break;
			case BALL_SCALE_BUTTON_LEFT:
				MidGame.ballDrawSize--;
				if (MidGame.ballDrawSize < 0)
				{
					MidGame.ballDrawSize = ballSizeStrs.Length - 1;
				}
				ballScaleButton.setNameAppend(ballOptionStr, " ", ballSizeStrs[MidGame.ballDrawSize]);
				break;
			case 2:
				MidGame.ballDrawSize++;
				// With four size labels, 3 plus one gives 4, which is not less than Length, so the
				// size returns to 0.
				if (MidGame.ballDrawSize >= ballSizeStrs.Length)
				{
					MidGame.ballDrawSize = 0;
				}
				ballScaleButton.setNameAppend(ballOptionStr, " ", ballSizeStrs[MidGame.ballDrawSize]);
				break;
			case BALL_SCALE_OTHER_BUTTON_LEFT:
				// The other ball size shares ballSizeStrs, so both sizes have the same range and
				// wrap points.
				MidGame.ballDrawSizeOther--;
				if (MidGame.ballDrawSizeOther < 0)
				{
					MidGame.ballDrawSizeOther = ballSizeStrs.Length - 1;
				}
				ballScaleOtherButton.setNameAppend(ballOptionStrOther, " ", ballSizeStrs[MidGame.ballDrawSizeOther]);
				break;
			case 3:
				MidGame.ballDrawSizeOther++;
				if (MidGame.ballDrawSizeOther >= ballSizeStrs.Length)
				{
					MidGame.ballDrawSizeOther = 0;
				}
				ballScaleOtherButton.setNameAppend(ballOptionStrOther, " ", ballSizeStrs[MidGame.ballDrawSizeOther]);
				break;
		}
	}

	/// <summary>
	/// Every button field is created in LoadContent, so resetMenu and callFunction would throw on
	/// null if run before it.
	/// </summary>
	private PigGameButtonSmall backgroundDrawButton;


	private PigGameButtonScrollH ballScaleButton;


	private PigGameButtonScrollH ballScaleOtherButton;


	private PigGameButtonScrollH gameplaySpeedButton;


	private PigGameButtonSmall showHintsButton;


	private PigGameButtonScrollH showHintsTimerButton;


	private PigGameButtonSmall colorBlindModeButton;


	private PigGameButtonSmall backButton;


	private const int BACKGROUND_ART_REGULAR = 0;


	private const int BACKGROUND_ART_BLACK = 1;


	private const int BACKGROUND_ART_MAX = 2;


	private const int BACKGROUND_BUTTON = 1;


	private const int BALL_SCALE_BUTTON = 2;


	private const int BALL_SCALE_OTHER_BUTTON = 3;


	private const int GAMEPLAY_SPEED_BUTTON = 4;


	private const int SHOW_HINTS_BUTTON = 5;


	private const int SHOW_HINTS_TIMER_BUTTON = 6;


	private const int COLOR_BLIND_BUTTON = 7;


	private const int BALL_SCALE_BUTTON_LEFT = 20;


	private const int BALL_SCALE_OTHER_BUTTON_LEFT = 21;


	private const int GAMEPLAY_SPEED_BUTTON_LEFT = 22;


	private const int SHOW_HINTS_TIMER_BUTTON_LEFT = 23;


	private const int QUIT_BUTTON = 50;


	/// <summary>
	/// Indexed by MidGame.ballDrawSize and MidGame.ballDrawSizeOther; its length sets the wrap
	/// point for both.
	/// </summary>
	private string[] ballSizeStrs = new string[]
	{
		"MENU_OPTION_BALL_SIZE_REGULAR",
		"MENU_OPTION_BALL_SIZE_BIG",
		"MENU_OPTION_BALL_SIZE_HUGE",
		"MENU_OPTION_BALL_SIZE_MASSIVE"
	};


	/// <summary>
	/// Indexed by MidGame.showHintsTimerLen; three entries, so valid values are 0 to 2.
	/// </summary>
	private string[] showHintsTimeLenStrs = new string[]
	{
		"MENU_OPTION_SHORT_TIME",
		"MENU_OPTION_MEDIUM_TIME",
		"MENU_OPTION_LONG_TIME"
	};


	/// <summary>
	/// Label strings passed to setNameAppend ahead of each setting's value.
	/// </summary>
	private static string backgroundStr = "OPTION_DRAW_BACKGROUND_TEXT";


	private static string ballOptionStr = "MENU_OPTION_BALL_SIZE";


	private static string ballOptionStrOther = "MENU_OPTION_BALL_SIZE_OTHER";


	private static string gameplaySpeedStr = "MENU_OPTIONS_GENERAL_3_SPEED";


	private static string showHintsStr = "MENU_OPTION_SHOW_HINTS";


	private static string showHintsTimerStr = "MENU_OPTION_HINT_TIME";


	private static string colorBlindStr = "MENU_OPTION_COLOR_BLIND";
}
