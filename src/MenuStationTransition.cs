/*
 * Animates a move between stations on a ring and then hands control back to the game or starts a
 * new one. StartStationTransition stores the start and end world types and name indices and enters
 * SUB_STATE_FADE_STATIONS_IN. From there MenuUpdate runs a timer-driven state machine: zoom in,
 * show the current station, turn the bow toward the next one, travel, zoom out, fade into the
 * game, then off. Every change goes through SetSubState, which resets the timer and runs that
 * state's side effects. Each update, SortStations lays out the static station sprites and orders
 * them for drawing, and MenuDraw draws them for the current state. The static arrays and scratch
 * vectors are also used by ExternalSortStations and the external draw methods.
 */
using UnityEngine;
public sealed class MenuStationTransition : PigMenu
{
	/// <summary>
	/// Static flag. When it is set, the fade-out leads through SUB_STATE_SHOW_FADE_IN_GAME_NEW into
	/// starting a new game instead of a warp arrival, and no black overlay is drawn during
	/// fade-out; SetSubState clears it on entering SUB_STATE_SHOW_FADE_IN_GAME.
	/// </summary>
	public static bool wantsNewGameStart = false;

	/// <summary>
	/// One of the SUB_STATE_* constants; change it only through SetSubState so the timer reset and
	/// entry side effects run.
	/// </summary>
	private int subState;

	/// <summary>
	/// Time spent in the current sub state, summed from frame steps and reset to zero by
	/// SetSubState; every duration in this class (50, 300, 1000, 1500, 2000) is compared against
	/// it.
	/// </summary>
	private float subStateTimer;
	
	/// <summary>
	/// Ends SUB_STATE_SHOW_TURN_NEXT, while lerpTurnTime drives the bow and middle-height lerps;
	/// both are 2000, so the bow reaches the end station as the state ends.
	/// </summary>
	private static float turnTime = 2000f;

	private float lerpTurnTime = 2000f;

	/// <summary>
	/// Ring radius before totalScale: 270 * 1.4 = 378 at regular scale, 270 * 2.6 = 702 fully
	/// zoomed.
	/// </summary>
	private static float distStationArm = 270f;

	private static float ySquish = 1f;

	/// <summary>
	/// Angle in degrees of the first ring station; it is advanced only during the turn state, by
	/// ringAngleChange per step.
	/// </summary>
	private float ringAngle;

	private float ringAngleChange;

	private static float waitEndTime = 1000f;

	/// <summary>
	/// How far the bow dips on y at the middle of the turn; it ramps in and out over the turn's
	/// first and last 500 timer units.
	/// </summary>
	private static float bowOffsetDownY = 160f;

	private static float worldNameOffsetY = 190f;

	private int startWorldType;

	private int endWorldType = 1;

	private int useWorldType;

	private int startWorldNameIndex;

	private int endWorldNameIndex = 1;

	private int useWorldNameIndex;

	/// <summary>
	/// Indexed by world type, with index 0 held at the layout centre; these are static, so every
	/// instance and the External* methods share the same sprites and positions.
	/// </summary>
	private static SpriteObj[] stationArt = new SpriteObj[6];

	/// <summary>
	/// Holds the same objects as stationArt[1..5], so placing ring entries moves those stationArt
	/// sprites.
	/// </summary>
	private static SpriteObj[] ringStationArt = new SpriteObj[5];

	/// <summary>
	/// Draw order rebuilt by each sort: smallest y first, so stations lower on screen are drawn
	/// over higher ones.
	/// </summary>
	private static SpriteObj[] sortedArt = new SpriteObj[6];

	public const int NEXT_BUTTON = 0;

	private PigGameButton nextButton;

	private MenuTransitionBow transitionBow;

	private SpriteObj backGlow;

	private SpriteObj stationStraight;

	private SpriteObj stationCurve;

	/// <summary>
	/// totalScale moves between zoomScale and regularScale; it scales the ring radius, station
	/// sprites, track pieces and the level background.
	/// </summary>
	private static float zoomScale = 2.6f;

	private static float regularScale = 1.4f;

	/// <summary>
	/// Vertical centre of the layout as a fraction of screen height; the Cake value applies when
	/// the relevant world type is 0.
	/// </summary>
	private float middleYPercent = 0.5f;

	private float middleYPercentNonCake = 0.5f;

	private float middleYPercentCake = 0.5f;

	private SpriteObj redBackBox;

	private SpriteObj lockArt;

	/// <summary>
	/// Station sprite scale is stationRegularScale * totalScale; stationZoomScale is the extra
	/// fraction added to the highlighted station, giving a factor of up to 1.4.
	/// </summary>
	private static float stationRegularScale = 0.7f;

	private static float stationZoomScale = 0.4f;

	/// <summary>
	/// Runs from 0 to sizeGrowTimeMax during SUB_STATE_SHOW_CURRENT and SUB_STATE_SHOW_TRAVEL_NEXT,
	/// driving the highlighted station's size change.
	/// </summary>
	private float sizeGrowTimer;

	private static float sizeGrowTimeMax = 300f;

	private string stationStr = "Station {0}";

	private string mainHubStr = "Station Hub";

	private string drawNameStr = string.Empty;

	private float totalScale = 1f;

	/// <summary>
	/// Shared scratch vectors, overwritten by SortStations, ExternalSortStations and DrawStations;
	/// no value in them survives across those calls.
	/// </summary>
	private static Vec2 scrapVec1 = new Vec2();

	private static Vec2 screenPos = new Vec2();

	public const int SUB_STATE_OFF = 0;

	public const int SUB_STATE_FADE_MENU_OUT = 1;

	public const int SUB_STATE_FADE_STATIONS_IN = 2;

	public const int SUB_STATE_SHOW_CURRENT = 3;

	public const int SUB_STATE_SHOW_TURN_NEXT = 4;

	public const int SUB_STATE_SHOW_TRAVEL_NEXT = 5;

	public const int SUB_STATE_SHOW_FADE_OUT = 6;

	public const int SUB_STATE_SHOW_FADE_IN_GAME = 7;

	public const int SUB_STATE_SHOW_FADE_IN_GAME_NEW = 8;

	public MenuStationTransition()
	{
		this.centerBox = PigGameExpandBack.BOX_TYPE.NONE;
		this.doesTransition = false;
	}

	public override void LoadContent()
	{
		base.LoadContent();
		// Art is created only while stationArt[0] is null, so the static station sprites are
		// loaded once and then reused.
		if (MenuStationTransition.stationArt[0] == null)
		{
			this.redBackBox = new SpriteObj("data/menuart.png", "MPWideRedBack");
			this.redBackBox.LoadContent();
			this.redBackBox.Scale(2f);
			this.redBackBox.origin = new Vec2(0.5f, 0.5f);
			int ringIndex = 0;
			int stationIndex = 0;
			while (stationIndex < MenuStationTransition.stationArt.Length)
			{
				MenuStationTransition.stationArt[stationIndex] = new SpriteObj("data/cutscenes.png", "worldbutton" + stationIndex);
				MenuStationTransition.stationArt[stationIndex].LoadContent();
				MenuStationTransition.stationArt[stationIndex].Scale(2f);
				MenuStationTransition.stationArt[stationIndex].origin = new Vec2(0.5f, 0.5f);
				// Index 0 stays out of the ring; ring slots 0..4 receive stationArt[1..5] in
				// order.
				if (stationIndex > 0)
				{
					MenuStationTransition.ringStationArt[ringIndex] = MenuStationTransition.stationArt[stationIndex];
					ringIndex++;
				}
				stationIndex++;
			}
			this.transitionBow = new MenuTransitionBow("data/levelmap.png", "mapBubbleBow");
			this.transitionBow.LoadContent();
			this.backGlow = new SpriteObj("data/menuart.png", "bigGlow");
			this.backGlow.LoadContent();
			this.backGlow.Scale(7f);
			this.backGlow.origin = new Vec2(0.5f, 0.5f);
			this.backGlow.SetColor(0f, 0f, 0f, 0.8f);
			this.stationStraight = new SpriteObj("data/menuart.png", "stationStraight");
			this.stationStraight.LoadContent();
			this.stationStraight.Scale(2f);
			this.stationStraight.origin = new Vec2(0.5f, 0.5f);
			this.stationCurve = new SpriteObj("data/menuart.png", "stationCurve");
			this.stationCurve.LoadContent();
			this.stationCurve.Scale(2f);
			this.stationCurve.origin = new Vec2(0.5f, 0.5f);
			this.lockArt = new SpriteObj("data/menuart.png", "lockArt");
			this.lockArt.LoadContent();
			this.lockArt.Scale(2f);
			this.lockArt.origin = new Vec2(0.5f, 0.5f);
		}
		this.buttonManager = new ButtonPositionManager(this);
		this.buttonManager.setSpacing(0f, PigMenu.buttonSpacing);
		// Puts the button column 600 right of and 400 below screen centre.
		this.buttonManager.DrawOffset().set((float)(CalnoLioBase.GameWidth / 2 + 600), (float)(CalnoLioBase.GameHeight / 2 + 400));
		this.setButtonManager(this.buttonManager);
		// The button's function index NEXT_BUTTON is routed to callFunction; it is also set as the
		// back button, so back input triggers the same action.
		this.nextButton = new PigGameButton(this, "Next", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(NEXT_BUTTON, 0), 0);
		this.addButton(this.nextButton);
		base.SetBackButton(this.nextButton);
		base.SetFirstButton(this.nextButton);
	}

	public void StartStationTransition(int newStartWorldType, int newEndWorldType, int newStartNameIndex, int newEndNameIndex)
	{
		this.startWorldType = newStartWorldType;
		this.endWorldType = newEndWorldType;
		this.startWorldNameIndex = newStartNameIndex;
		this.endWorldNameIndex = newEndNameIndex;
		// The displayed name and number follow the start station until SUB_STATE_SHOW_TRAVEL_NEXT
		// switches them to the end station.
		this.useWorldNameIndex = this.startWorldNameIndex;
		this.useWorldType = this.startWorldType;
		this.SetSubState(SUB_STATE_FADE_STATIONS_IN);
		this.drawNameStr = MidGame.getWorldNames(this.startWorldNameIndex);
	}

	/// <summary>
	/// Resets the timer on every call, even when re-entering the same state, and then applies the
	/// entry effects for the new state.
	/// </summary>
	public void SetSubState(int newState)
	{
		this.subState = newState;
		this.subStateTimer = 0f;
		switch (this.subState)
		{
		case SUB_STATE_SHOW_CURRENT:
			this.totalScale = MenuStationTransition.regularScale;
			break;
		case SUB_STATE_FADE_STATIONS_IN:
			this.sizeGrowTimer = 0f;
			// Starts fully zoomed (2.6) with the timer at 0, so the start station is drawn at the
			// full 1.4 highlight factor; this also makes this menu the current one.
			this.totalScale = MenuStationTransition.zoomScale;
			MidGame.staticMidGame.setCurrentMenu(this);
			break;
		case SUB_STATE_SHOW_TRAVEL_NEXT:
			// Restarting the grow timer makes the end station grow from factor 1 to 1.4 over 300
			// units.
			this.sizeGrowTimer = 0f;
			break;
		case SUB_STATE_SHOW_FADE_OUT:
			if (MenuStationTransition.wantsNewGameStart)
			{
				// A new game shows the loading setup for world index 1 from the start of the
				// fade-out.
				MidGame.staticMidGame.loadingScreenFrontMenuStart = true;
				MidGame.staticMidGame.loadingScreenWorldIndex = 1;
			}
			this.totalScale = MenuStationTransition.regularScale;
			break;
		case SUB_STATE_SHOW_FADE_IN_GAME:
			if (MenuStationTransition.wantsNewGameStart)
			{
				MenuStationTransition.wantsNewGameStart = false;
				MidGame.staticMidGame.loadingScreenFrontMenuStart = true;
				MidGame.staticMidGame.loadingScreenWorldIndex = 1;
				MidGame.staticMidGame.Difficulty(3f);
				MidGame.testLoadUsed = false;
				MidGame.launchLevelType = MidGame.LAUNCH_TYPE.GAME;
				MidGame.staticMidGame.mapDisguiseType = 0;
				MidGame.staticMidGame.GetGameDataMapLevelName();
				MidGame.screenCaptureNeeded = true;
				// StartGame receives FinishStartGame as its callback, so that callback runs once
				// the beginning load finishes.
				MenuFront.StartGame(1, false, true, new MidGame.OnFinishBeginningLoad(this.FinishStartGame));
			}
			else
			{
				PigGameObj.PlaySound(MidGame.WARP_ARRIVE_SOUND, 1f);
				// Marks the end world as visited; the Next button and the button drawing in
				// MenuDraw both depend on that visit check for endWorldType.
				MidGame.playerProgress.WorldVisitSet(this.endWorldType, true);
			}
			break;
		case SUB_STATE_OFF:
			MidGame.staticMidGame.setCurrentMenu(null);
			// Leaving the menu hands drawNameStr and the current area to MenuTransitionName for
			// its own display.
			MenuTransitionName.LaunchObj(this.drawNameStr, MenuTransitionName.GetAreaName(MidGame.worldIndexMap, MidGame.areaIndexMap));
			break;
		}
	}

	private void FinishStartGame()
	{
		// Saves the camera's zoom target, forces the zoom to 0.5, then restores the saved target.
		float zoomTarget = PigGameBase.camera2D.zoomTarget;
		PigGameBase.camera2D.ZoomForce(0.5f);
		PigGameBase.camera2D.ZoomTarget(zoomTarget);
		MidGame.staticMidGame.Difficulty(3f);
	}

	public override void MenuUpdate(FrameTime frameTime)
	{
		base.MenuUpdate(frameTime);
		float step = frameTime.GetStep();
		this.subStateTimer += step;
		// The level background is updated while this menu runs because MenuDraw draws it in most
		// states.
		MidGame.CurrentLevel().currentBack.Update(frameTime);
		// Sorting before the state switch means the bow positions below read station positions
		// from this frame's layout.
		this.SortStations();
		switch (this.subState)
		{
		case SUB_STATE_FADE_MENU_OUT:
			this.transitionBow.pos.set(MenuStationTransition.stationArt[this.startWorldType].pos);
			if (this.subStateTimer >= 1000f)
			{
				this.SetSubState(SUB_STATE_FADE_STATIONS_IN);
				MidGame.staticMidGame.SetFullScreenDark(0f);
			}
			break;
		case SUB_STATE_FADE_STATIONS_IN:
		{
			MidGame.staticMidGame.SetFullScreenDark(0f);
			this.CenterYellowBox(this.centerBox);
			float zoomTime = 1500f;
			float zoomPercent = this.subStateTimer / zoomTime;
			// Example: at timer 750, zoomPercent is 0.5, so totalScale is 2.6 + (1.4 - 2.6) * 0.5
			// = 2.0.
			this.totalScale = MathHelp.Lerp(MenuStationTransition.zoomScale, MenuStationTransition.regularScale, zoomPercent);
			this.transitionBow.pos.set(MenuStationTransition.stationArt[this.startWorldType].pos);
			if (this.subStateTimer >= zoomTime)
			{
				this.SetSubState(SUB_STATE_SHOW_CURRENT);
			}
			break;
		}
		case SUB_STATE_SHOW_CURRENT:
			// Stops at sizeGrowTimeMax; the highlight factor on the start station, 1 + 0.4 * (1 -
			// timer / 300), falls from 1.4 to 1.
			if (this.sizeGrowTimer < MenuStationTransition.sizeGrowTimeMax)
			{
				this.sizeGrowTimer += step;
			}
			else
			{
				this.sizeGrowTimer = MenuStationTransition.sizeGrowTimeMax;
			}
			this.transitionBow.pos.set(MenuStationTransition.stationArt[this.startWorldType].pos);
			if (this.subStateTimer >= 1000f)
			{
				this.SetSubState(SUB_STATE_SHOW_TURN_NEXT);
			}
			break;
		case SUB_STATE_SHOW_TURN_NEXT:
		{
			if (this.subStateTimer < this.lerpTurnTime)
			{
				float turnPercent = this.subStateTimer / this.lerpTurnTime;
				// Moves the bow in a straight line from the start station to the end station
				// across lerpTurnTime.
				this.transitionBow.pos.lerp(MenuStationTransition.stationArt[this.startWorldType].pos, MenuStationTransition.stationArt[this.endWorldType].pos, turnPercent);
			}
			else
			{
				this.transitionBow.pos.set(MenuStationTransition.stationArt[this.endWorldType].pos);
			}
			// The dip adds to the lerped y. Example: timer 250 gives +80, timer 1000 gives +160,
			// timer 1750 gives (2000 - 1750) / 500 = 0.5, so +80. The ramp-in test comes first, so
			// it wins if lerpTurnTime is under 1000.
			float dipTime = 500f;
			if (this.subStateTimer > this.lerpTurnTime)
			{
			}
			else if (this.subStateTimer < dipTime)
			{
				float dipInPercent = this.subStateTimer / dipTime;
				this.transitionBow.pos.y = this.transitionBow.pos.y + MenuStationTransition.bowOffsetDownY * dipInPercent;
			}
			else if (this.subStateTimer >= this.lerpTurnTime - dipTime)
			{
				float dipOutPercent = (this.lerpTurnTime - this.subStateTimer) / dipTime;
				this.transitionBow.pos.y = this.transitionBow.pos.y + MenuStationTransition.bowOffsetDownY * dipOutPercent;
			}
			else
			{
				this.transitionBow.pos.y = this.transitionBow.pos.y + MenuStationTransition.bowOffsetDownY;
			}
			this.ringAngle += this.ringAngleChange * step;
			// Uses the static turnTime, not lerpTurnTime, to decide when the turn ends.
			if (this.subStateTimer >= MenuStationTransition.turnTime)
			{
				this.SetSubState(SUB_STATE_SHOW_TRAVEL_NEXT);
			}
			break;
		}
		case SUB_STATE_SHOW_TRAVEL_NEXT:
			if (this.sizeGrowTimer < MenuStationTransition.sizeGrowTimeMax)
			{
				this.sizeGrowTimer += step;
			}
			else
			{
				this.sizeGrowTimer = MenuStationTransition.sizeGrowTimeMax;
			}
			// Switches the displayed number and name to the end station; this is recomputed every
			// frame of this state and the next.
			this.useWorldNameIndex = this.endWorldNameIndex;
			this.useWorldType = this.endWorldType;
			this.drawNameStr = MenuTransitionName.GetWorldName(this.endWorldNameIndex, MidGame.CurrentLevel().levelFileName);
			this.transitionBow.pos.set(MenuStationTransition.stationArt[this.endWorldType].pos);
			// After waitEndTime (1000) on the end station, the layout starts zooming back out.
			if (this.subStateTimer >= MenuStationTransition.waitEndTime)
			{
				this.SetSubState(SUB_STATE_SHOW_FADE_OUT);
			}
			break;
		case SUB_STATE_SHOW_FADE_OUT:
		{
			this.useWorldNameIndex = this.endWorldNameIndex;
			this.useWorldType = this.endWorldType;
			this.drawNameStr = MenuTransitionName.GetWorldName(this.endWorldNameIndex, MidGame.CurrentLevel().levelFileName);
			this.transitionBow.pos.set(MenuStationTransition.stationArt[this.endWorldType].pos);
			float zoomOutTime = 1500f;
			float zoomOutPercent = this.subStateTimer / zoomOutTime;
			// Mirrors the zoom-in: at timer 750, totalScale is 1.4 + (2.6 - 1.4) * 0.5 = 2.0.
			this.totalScale = MathHelp.Lerp(MenuStationTransition.regularScale, MenuStationTransition.zoomScale, zoomOutPercent);
			this.transitionBow.pos.set(MenuStationTransition.stationArt[this.endWorldType].pos);
			if (this.subStateTimer >= zoomOutTime)
			{
				// A new game first shows LOADING... for 50 units in
				// SUB_STATE_SHOW_FADE_IN_GAME_NEW, then enters SUB_STATE_SHOW_FADE_IN_GAME, whose
				// entry starts the game load.
				if (MenuStationTransition.wantsNewGameStart)
				{
					this.SetSubState(SUB_STATE_SHOW_FADE_IN_GAME_NEW);
				}
				else
				{
					this.SetSubState(SUB_STATE_SHOW_FADE_IN_GAME);
				}
			}
			break;
		}
		case SUB_STATE_SHOW_FADE_IN_GAME_NEW:
			MidGame.staticMidGame.SetFullScreenDark(0f);
			this.transitionBow.pos.set(MenuStationTransition.stationArt[this.endWorldType].pos);
			if (this.subStateTimer >= 50f)
			{
				this.SetSubState(SUB_STATE_SHOW_FADE_IN_GAME);
			}
			break;
		case SUB_STATE_SHOW_FADE_IN_GAME:
			MidGame.staticMidGame.SetFullScreenDark(0f);
			this.transitionBow.pos.set(MenuStationTransition.stationArt[this.endWorldType].pos);
			if (this.subStateTimer >= 1000f)
			{
				this.SetSubState(SUB_STATE_OFF);
			}
			break;
		}
		this.transitionBow.Update(frameTime);
		// The red name box is reset here every update because DrawName moves it down 50 while
		// drawing.
		this.redBackBox.pos.set((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight - 175f);
	}

	/// <summary>
	/// Places all six station sprites for this frame, shifts the view so the point between the
	/// start and end stations sits at the layout centre, sets their scale and colour, and rebuilds
	/// sortedArt as a top-to-bottom draw list.
	/// </summary>
	private void SortStations()
	{
		float t = 0f;
		// States 0 to 3 stay centred on the start station, so the interpolation factor t stays 0.
		if (this.subState <= 3)
		{
			if (this.startWorldType == 0)
			{
				this.middleYPercent = this.middleYPercentCake;
			}
			else
			{
				this.middleYPercent = this.middleYPercentNonCake;
			}
		}
		else if (this.subState == SUB_STATE_SHOW_TURN_NEXT)
		{
			// t follows the turn's progress; states after the turn use t = 1, which centres on the
			// end station.
			t = this.subStateTimer / this.lerpTurnTime;
			if (this.subStateTimer < this.lerpTurnTime)
			{
				if (this.endWorldType == 0)
				{
					this.middleYPercent = MathHelp.Lerp(this.middleYPercentNonCake, this.middleYPercentCake, t);
				}
				else
				{
					this.middleYPercent = MathHelp.Lerp(this.middleYPercentCake, this.middleYPercentNonCake, t);
				}
			}
			else if (this.endWorldType == 0)
			{
				this.middleYPercent = this.middleYPercentCake;
			}
			else
			{
				this.middleYPercent = this.middleYPercentNonCake;
			}
		}
		else
		{
			t = 1f;
			if (this.endWorldType == 0)
			{
				this.middleYPercent = this.middleYPercentCake;
			}
			else
			{
				this.middleYPercent = this.middleYPercentNonCake;
			}
		}
		MenuStationTransition.screenPos.set((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * this.middleYPercent);
		// Five ring stations are 72 degrees apart.
		float angleStep = 360f / (float)MenuStationTransition.ringStationArt.Length;
		float angle = this.ringAngle;
		for (int i = 0; i < MenuStationTransition.ringStationArt.Length; i++)
		{
			// Example: at totalScale 1.4 and angle 0, the offset is (378, 0); ySquish of 1 keeps
			// the ring round.
			MenuStationTransition.scrapVec1.set(MenuStationTransition.distStationArm * this.totalScale, 0f);
			MathHelp.RotateVector(MenuStationTransition.scrapVec1, MathHelp.toRadians(angle));
			MenuStationTransition.scrapVec1.y *= MenuStationTransition.ySquish;
			MenuStationTransition.ringStationArt[i].pos.set(MenuStationTransition.scrapVec1.x, MenuStationTransition.scrapVec1.y);
			MenuStationTransition.ringStationArt[i].pos.add(MenuStationTransition.screenPos);
			angle += angleStep;
		}
		// Example: with t = 0.5, the midpoint between the start and end stations is moved onto
		// screenPos by subtracting the same offset from every station.
		MenuStationTransition.stationArt[0].pos.set(MenuStationTransition.screenPos);
		MenuStationTransition.scrapVec1.lerp(MenuStationTransition.stationArt[this.startWorldType].pos, MenuStationTransition.stationArt[this.endWorldType].pos, t);
		MenuStationTransition.scrapVec1.subtract(MenuStationTransition.screenPos);
		for (int j = 0; j < MenuStationTransition.stationArt.Length; j++)
		{
			MenuStationTransition.stationArt[j].pos.subtract(MenuStationTransition.scrapVec1);
		}
		// sortedArt is cleared first because the selection below skips sprites that are already in
		// it.
		for (int j = 0; j < MenuStationTransition.sortedArt.Length; j++)
		{
			MenuStationTransition.sortedArt[j] = null;
		}
		for (int j = 0; j < MenuStationTransition.sortedArt.Length; j++)
		{
			float alpha = 1f;
			if (MenuStationTransition.stationArt[j].pos.y > MenuStationTransition.screenPos.y)
			{
				float lowerShade = 1f;
				MenuStationTransition.stationArt[j].SetColor(lowerShade, lowerShade, lowerShade, alpha);
			}
			else
			{
				float upperShade = 1f;
				MenuStationTransition.stationArt[j].SetColor(upperShade, upperShade, upperShade, alpha);
			}
			// Example: at totalScale 1.4 the base scale is 0.7 * 1.4 = 0.98; a fully highlighted
			// station becomes 0.98 * 1.4 = 1.372.
			MenuStationTransition.stationArt[j].Scale(MenuStationTransition.stationRegularScale * this.totalScale);
			if (this.subState <= 3)
			{
				if (j == this.startWorldType)
				{
					float shrinkPercent = 1f - this.sizeGrowTimer / MenuStationTransition.sizeGrowTimeMax;
					MenuStationTransition.stationArt[j].Scale(MenuStationTransition.stationArt[j].scale.x * (MenuStationTransition.stationZoomScale * shrinkPercent + 1f));
				}
			}
			else if (this.subState != SUB_STATE_SHOW_TURN_NEXT && j == this.endWorldType)
			{
				float growPercent = this.sizeGrowTimer / MenuStationTransition.sizeGrowTimeMax;
				MenuStationTransition.stationArt[j].Scale(MenuStationTransition.stationArt[j].scale.x * (MenuStationTransition.stationZoomScale * growPercent + 1f));
			}
			// Selection step: picks the station with the smallest y not yet in sortedArt, so slot
			// j holds the (j+1)-th highest station. The 9999 start means any station at y of 9999
			// or more is not picked, and its slot stays null.
			int topIndex = -1;
			float topY = 9999f;
			for (int k = 0; k < MenuStationTransition.stationArt.Length; k++)
			{
				if (MenuStationTransition.stationArt[k].pos.y < topY)
				{
					bool notSorted = true;
					for (int l = 0; l < MenuStationTransition.sortedArt.Length; l++)
					{
						if (MenuStationTransition.sortedArt[l] != null && MenuStationTransition.sortedArt[l] == MenuStationTransition.stationArt[k])
						{
							notSorted = false;
						}
					}
					if (notSorted)
					{
						topY = MenuStationTransition.stationArt[k].pos.y;
						topIndex = k;
					}
				}
			}
			if (topIndex > -1)
			{
				MenuStationTransition.sortedArt[j] = MenuStationTransition.stationArt[topIndex];
			}
		}
	}

	/// <summary>
	/// Lays out the same station sprites for use outside this menu: a fixed vertical centre, no
	/// start/end shift, and a partly transparent look controlled by alphaMod.
	/// </summary>
	public static void ExternalSortStations(float ringAngle, float totalScale, float alphaMod)
	{
		float middlePercent = 0.5f;
		int centerIndex = 0;
		MenuStationTransition.screenPos.set((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * middlePercent);
		float angleStep = 360f / (float)MenuStationTransition.ringStationArt.Length;
		float angle = ringAngle;
		for (int i = 0; i < MenuStationTransition.ringStationArt.Length; i++)
		{
			MenuStationTransition.scrapVec1.set(MenuStationTransition.distStationArm * totalScale, 0f);
			MathHelp.RotateVector(MenuStationTransition.scrapVec1, MathHelp.toRadians(angle));
			MenuStationTransition.scrapVec1.y *= MenuStationTransition.ySquish;
			MenuStationTransition.ringStationArt[i].pos.set(MenuStationTransition.scrapVec1.x, MenuStationTransition.scrapVec1.y);
			MenuStationTransition.ringStationArt[i].pos.add(MenuStationTransition.screenPos);
			angle += angleStep;
		}
		// scrapVec1 is zeroed, so the hub stays exactly at screen centre.
		MenuStationTransition.scrapVec1.set(0f, 0f);
		MenuStationTransition.stationArt[0].pos.set(MenuStationTransition.screenPos);
		MenuStationTransition.stationArt[0].pos.add(MenuStationTransition.scrapVec1.x, MenuStationTransition.scrapVec1.y);
		for (int stationIndex = 0; stationIndex < MenuStationTransition.sortedArt.Length; stationIndex++)
		{
			MenuStationTransition.sortedArt[stationIndex] = null;
		}
		for (int stationIndex = 0; stationIndex < MenuStationTransition.sortedArt.Length; stationIndex++)
		{
			// Every station uses 0.6 of alphaMod except index 0, which is raised to the full
			// alphaMod further down.
			float alpha = 0.6f * alphaMod;
			if (MenuStationTransition.stationArt[stationIndex].pos.y > MenuStationTransition.screenPos.y)
			{
				float lowerShade = 1f;
				MenuStationTransition.stationArt[stationIndex].SetColor(lowerShade, lowerShade, lowerShade, alpha);
			}
			else
			{
				// Stations above the centre darken in step with their height: one at a quarter of
				// screen height gets a shade of 0.5.
				float upperShade = MenuStationTransition.stationArt[stationIndex].pos.y / ((float)CalnoLioBase.GameHeight * 0.5f);
				MenuStationTransition.stationArt[stationIndex].SetColor(upperShade, upperShade, upperShade, alpha);
			}
			float heightPercent = MenuStationTransition.stationArt[stationIndex].pos.y / (float)CalnoLioBase.GameHeight;
			// Lower stations are drawn larger. Example: at mid-screen, heightPercent is 0.5, so
			// the scale is 1.55 * totalScale.
			MenuStationTransition.stationArt[stationIndex].Scale((heightPercent * 0.5f + 1.3f) * totalScale);
			if (stationIndex == centerIndex)
			{
				MenuStationTransition.stationArt[stationIndex].Alpha(1f * alphaMod);
			}
			int topIndex = -1;
			float topY = 9999f;
			for (int j = 0; j < MenuStationTransition.stationArt.Length; j++)
			{
				if (MenuStationTransition.stationArt[j].pos.y < topY)
				{
					bool notSorted = true;
					for (int k = 0; k < MenuStationTransition.sortedArt.Length; k++)
					{
						if (MenuStationTransition.sortedArt[k] != null && MenuStationTransition.sortedArt[k] == MenuStationTransition.stationArt[j])
						{
							notSorted = false;
						}
					}
					if (notSorted)
					{
						topY = MenuStationTransition.stationArt[j].pos.y;
						topIndex = j;
					}
				}
			}
			if (topIndex > -1)
			{
				MenuStationTransition.sortedArt[stationIndex] = MenuStationTransition.stationArt[topIndex];
			}
		}
	}

	/// <summary>
	/// Draws the stations in the order last built by SortStations or ExternalSortStations.
	/// </summary>
	public static void ExternalDrawStationsOnly()
	{
		for (int i = 0; i < MenuStationTransition.sortedArt.Length; i++)
		{
			if (MenuStationTransition.sortedArt[i] != null)
			{
				MenuStationTransition.sortedArt[i].Draw();
			}
		}
	}

	public static void ExternalDrawStationOnly(int drawIndex)
	{
		if (MenuStationTransition.stationArt[drawIndex] != null)
		{
			MenuStationTransition.stationArt[drawIndex].Draw();
		}
	}

	/// <summary>
	/// Draws in layers: glows behind the stations, track pieces from the hub, the stations top to
	/// bottom, the station labels in states 3 to 5, and finally the bow when asked.
	/// </summary>
	private void DrawStations(bool drawBow)
	{
		for (int i = 0; i < MenuStationTransition.sortedArt.Length; i++)
		{
			if (MenuStationTransition.sortedArt[i] != null)
			{
				this.backGlow.pos.set(MenuStationTransition.sortedArt[i].pos);
				this.backGlow.Draw();
			}
		}
		for (int j = 0; j < MenuStationTransition.stationArt.Length; j++)
		{
			// Skips index 0 because each track runs from the hub at stationArt[0] out to a ring
			// station.
			if (MenuStationTransition.stationArt[j] != null && j > 0)
			{
				MenuStationTransition.scrapVec1.set(MenuStationTransition.stationArt[j].pos);
				MenuStationTransition.scrapVec1.subtract(MenuStationTransition.stationArt[0].pos);
				float d = MenuStationTransition.scrapVec1.length();
				MenuStationTransition.scrapVec1.normalize();
				// Converts the direction angle from radians to degrees for the sprite.
				float rotation = 57.29578f * MathHelp.VectorToAng(MenuStationTransition.scrapVec1);
				this.stationStraight.Scale(0.5f * this.totalScale);
				this.stationStraight.angle = rotation;
				// The unit direction is saved because scrapVec1 is overwritten when the first
				// piece is placed.
				float x = MenuStationTransition.scrapVec1.x;
				float y = MenuStationTransition.scrapVec1.y;
				// The two straight pieces sit at 35% and 75% of the distance from the hub to the
				// station.
				MenuStationTransition.scrapVec1.multiply(d * 0.35f);
				MenuStationTransition.scrapVec1.add(MenuStationTransition.stationArt[0].pos);
				this.stationStraight.pos.set(MenuStationTransition.scrapVec1);
				this.stationStraight.Draw();
				MenuStationTransition.scrapVec1.set(x, y);
				MenuStationTransition.scrapVec1.multiply(d * 0.75f);
				MenuStationTransition.scrapVec1.add(MenuStationTransition.stationArt[0].pos);
				this.stationStraight.pos.set(MenuStationTransition.scrapVec1);
				this.stationStraight.Draw();
			}
		}
		for (int k = 0; k < MenuStationTransition.sortedArt.Length; k++)
		{
			if (MenuStationTransition.sortedArt[k] != null)
			{
				MenuStationTransition.sortedArt[k].Draw();
			}
		}
		if ((this.subState == SUB_STATE_SHOW_CURRENT || this.subState == SUB_STATE_SHOW_TURN_NEXT) || this.subState == SUB_STATE_SHOW_TRAVEL_NEXT)
		{
			for (int l = 0; l < MenuStationTransition.sortedArt.Length; l++)
			{
				if (MenuStationTransition.sortedArt[l] != null)
				{
					// The index is a stationArt index, so each loop pass labels stationArt[l]; the
					// hub (index 0) gets no label.
					this.DrawWorldName(l);
				}
			}
		}
		if (drawBow)
		{
			this.transitionBow.Draw();
		}
	}

	/// <summary>
	/// True in SUB_STATE_SHOW_FADE_IN_GAME and SUB_STATE_SHOW_FADE_IN_GAME_NEW.
	/// </summary>
	public bool DoingLevelFadeIn()
	{
		return this.subState >= 7;
	}

	private void DrawWorldName(int stationIndex)
	{
		if (stationIndex > 0)
		{
			FontDrawer font = MidGame.staticMidGame.getFont(3);
			font.Scale(1f);
			font.Clear();
			font.AppendFormatLocal("S{0}", new object[]
			{
				stationIndex
			});
			PigGameObj.scrapDrawVec1.set(MenuStationTransition.stationArt[stationIndex].pos);
			// The label ends up centred 190 - 50 = 140 units below the station's centre.
			PigGameObj.scrapDrawVec1.y += MenuStationTransition.worldNameOffsetY;
			PigGameObj.scrapDrawVec1.subtract(0.5f * font.getWidth(), 0.5f * font.getHeight());
			font.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y - 50f, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 2f, 8f);
		}
	}

	/// <summary>
	/// Draws the red box twice, the second copy 50 units lower, with a header line on the upper
	/// copy and drawNameStr on the lower one.
	/// </summary>
	private void DrawName()
	{
		this.redBackBox.Draw();
		// Mutates the box position; MenuUpdate resets it each frame, so the shift does not build
		// up.
		this.redBackBox.pos.y += 50f;
		this.redBackBox.Draw();
		FontDrawer font = MidGame.staticMidGame.getFont(3);
		font.Scale(1.2f);
		font.Clear();
		if (this.subState == SUB_STATE_SHOW_FADE_IN_GAME_NEW)
		{
			font.AppendLocal("LOADING...");
		}
		else if (this.useWorldNameIndex == 3)
		{
			font.AppendLocal(this.mainHubStr);
		}
		else
		{
			font.AppendFormatLocal(this.stationStr, new object[]
			{
				this.useWorldType
			});
		}
		PigGameObj.scrapDrawVec1.set(this.redBackBox.pos);
		PigGameObj.scrapDrawVec1.subtract(0.5f * font.getWidth(), 0.5f * font.getHeight());
		// Subtracting 50 puts the header back on the first box row, while the name drawn below
		// sits on the moved box.
		font.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y - 50f, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 2f, 8f);
		font.Scale(1.5f);
		font.Clear();
		font.AppendLocal(this.drawNameStr);
		PigGameObj.scrapDrawVec1.set(this.redBackBox.pos);
		PigGameObj.scrapDrawVec1.subtract(0.5f * font.getWidth(), 0.5f * font.getHeight());
		font.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 2f, 8f);
	}

	/// <summary>
	/// Draws the background, stations and name for the current state, with a black overlay fading
	/// in or out at the state's edges.
	/// </summary>
	public override void MenuDraw()
	{
		this.drawBackgroundSprite = false;
		float alpha = 0f;
		float x = MidGame.CurrentLevel().currentBack.scale.x;
		// The level background is scaled by totalScale only for this draw; its original x scale is
		// restored at the end, otherwise the scaling would build up every frame.
		MidGame.CurrentLevel().currentBack.Scale(x * this.totalScale);
		switch (this.subState)
		{
		case SUB_STATE_FADE_MENU_OUT:
			alpha = this.subStateTimer / 1000f;
			this.backSprite.SetColor(0f, 0f, 0f, alpha);
			this.backSprite.Draw();
			break;
		case SUB_STATE_FADE_STATIONS_IN:
			MidGame.CurrentLevel().currentBack.Alpha(1f);
			MidGame.CurrentLevel().currentBack.Draw();
			MidGame.fxSparkLists.DrawBackground();
			this.DrawStations(true);
			this.DrawName();
			// The overlay fades from opaque to clear over the first 1000 units, while the zoom
			// lasts 1500.
			alpha = this.subStateTimer / 1000f;
			this.backSprite.SetColor(0f, 0f, 0f, 1f - alpha);
			this.backSprite.Draw();
			break;
		case SUB_STATE_SHOW_CURRENT:
			MidGame.CurrentLevel().currentBack.Alpha(1f);
			MidGame.CurrentLevel().currentBack.Draw();
			MidGame.fxSparkLists.DrawBackground();
			this.DrawStations(true);
			this.DrawName();
			break;
		case SUB_STATE_SHOW_TURN_NEXT:
			MidGame.CurrentLevel().currentBack.Alpha(1f);
			MidGame.CurrentLevel().currentBack.Draw();
			MidGame.fxSparkLists.DrawBackground();
			this.DrawStations(true);
			break;
		case SUB_STATE_SHOW_TRAVEL_NEXT:
			MidGame.CurrentLevel().currentBack.Alpha(1f);
			MidGame.CurrentLevel().currentBack.Draw();
			MidGame.fxSparkLists.DrawBackground();
			this.DrawStations(true);
			this.DrawName();
			break;
		case SUB_STATE_SHOW_FADE_OUT:
			MidGame.CurrentLevel().currentBack.Alpha(1f);
			MidGame.CurrentLevel().currentBack.Draw();
			MidGame.fxSparkLists.DrawBackground();
			this.DrawStations(true);
			this.DrawName();
			// With a new game pending there is no fade to black here; the LOADING... state comes
			// next instead.
			if (!MenuStationTransition.wantsNewGameStart)
			{
				alpha = this.subStateTimer / 1000f;
				this.backSprite.SetColor(0f, 0f, 0f, alpha);
				this.backSprite.Draw();
			}
			break;
		case SUB_STATE_SHOW_FADE_IN_GAME_NEW:
			MidGame.CurrentLevel().currentBack.Alpha(1f);
			MidGame.CurrentLevel().currentBack.Draw();
			MidGame.fxSparkLists.DrawBackground();
			this.DrawStations(false);
			this.DrawName();
			break;
		case SUB_STATE_SHOW_FADE_IN_GAME:
			alpha = this.subStateTimer / 1000f;
			this.backSprite.SetColor(0f, 0f, 0f, 1f - alpha);
			this.backSprite.Draw();
			break;
		}
		// The Next button is drawn only in states 3 to 5, and only once the end world reports as
		// visited.
		if (MidGame.playerProgress.WorldVisitCheck(this.endWorldType) && this.subState > SUB_STATE_FADE_STATIONS_IN && this.subState < SUB_STATE_SHOW_FADE_OUT)
		{
			base.MenuDraw();
		}
		MidGame.CurrentLevel().currentBack.Scale(x);
	}

	/// <summary>
	/// Next skips ahead to the zoom-out fade, and only when the end world has been visited; other
	/// function indices and states at or after SUB_STATE_SHOW_FADE_OUT are ignored.
	/// </summary>
	public override void callFunction(ButtonActioner actioner)
	{
		if (MidGame.playerProgress.WorldVisitCheck(this.endWorldType))
		{
			if (((GenericButtonActioner)actioner).functionIndex != NEXT_BUTTON)
			{
				return;
			}
			if (this.subState < SUB_STATE_SHOW_FADE_OUT)
			{
				this.SetSubState(SUB_STATE_SHOW_FADE_OUT);
			}
		}
	}
}
