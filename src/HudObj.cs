/*
 * Draws and drives the in-level heads-up display: a centred frame with the goal icon and goal
 * count, per-player score slots, an optional medal timer, a story level-title banner, a demo
 * caption, the pause button and on-screen touch pads. LoadContent builds the shared static sprites
 * once from sprite-sheet cells. StartPlayers then picks one of four touch-pad layouts by player
 * count. Update advances a timed intro state sequence while gameplay runs and refreshes the cached
 * goal count, which Draw reads along with the current state. Touch events go to the pause button
 * first and fall through to the selected layout.
 */
using UnityEngine;
using Pig;

public sealed class HudObj : SpriteGameObj
{
	/// <summary>
	/// One background icon per player slot, filled in LoadContent from four adjacent sheet cells;
	/// DrawCompletePlayerScore indexes it by the player's list index, so that index must stay below
	/// 4.
	/// </summary>
	public static HudSprite[] miniPlayerIconBack = new HudSprite[4];

	/// <summary>
	/// Set by StartPlayers1 to StartPlayers4 and shared statically, so touch routing and touch-pad
	/// drawing follow the most recent choice.
	/// </summary>
	public static TouchPadGroupLayout currentTouchPadLayout = null;

	/// <summary>
	/// Doubled on tablets inside the one-time LoadContent setup, so 0.7 becomes 1.4 and 1 becomes
	/// 2.
	/// </summary>
	public static float HUD_FONT_SCALE_SMALL = 0.7f;

	public static float HUD_FONT_SCALE_LARGE = 1f;

	/// <summary>
	/// Doubles as the load flag: LoadContent builds everything only while this is null, and Update
	/// skips sprite updates until it is set.
	/// </summary>
	private static HudSprite hudFrame;

	public static HudSprite hudTennisBall;

	public static HudSprite hudBarfBall;

	public static HudSprite hudPigTail;

	public static HudSprite hudSpaceBlock;

	public static HudSprite hudIceCream;

	public static HudSprite hudAsteroid;

	public static HudSprite hudStar;

	public static HudSprite hudClock;

	public static HudSprite hudSpitOut;

	public static HudSprite hudCircleGood;

	public static HudSprite hudDartboard;

	public static HudSprite hudCircleDamage;

	public static HudSprite hudEightBall;

	public static HudSprite hudRace;

	public static HudSprite hudSandwich;

	public static HudSprite hudBirdEgg;

	public static HudSprite hudHeart;

	public static HudSprite touchPadLines;

	public static HudSprite playerScoreBack;

	public static HudSprite hudLuckyCat;

	public static HudSprite hudPolarityCat;

	public static HudSprite hudBeerStein;

	public static HudSprite hudTiePearl;

	public static HudSprite hudScrubFloor;

	public static HudSprite hudCleanTrash;

	public static HudSprite hudToilet;

	public static HudSprite hudSnake;

	public static HudSprite miniBugIconBack;

	private static HudSprite hudSmallWinCrown;

	private ButtonInGamePause buttonInGamePause;

	private int playerCount;

	private TouchPadGroupPlayers1 player1TouchPadLayout;

	private TouchPadGroupPlayers2 player2TouchPadLayout;

	private TouchPadGroupPlayers3 player3TouchPadLayout;

	private TouchPadGroupPlayers4 player4TouchPadLayout;

	private int hudGoalCount;

	/// <summary>
	/// Intro phase durations, compared against currentStateTime in Update; a full intro lasts 1000
	/// + 500 + 2000 + 500 = 4000 in the units of frameTime.GetStep().
	/// </summary>
	private static float startInPrepTime = 1000f;

	private static float startInTime = 500f;

	private static float startWaitTime = 2000f;

	private static float startOutTime = 500f;

	private static float fontOfsX = 0f;

	/// <summary>
	/// Added to every score and goal-count text position, moving the text 24 on y from the anchor
	/// it is drawn at.
	/// </summary>
	private static float fontOfsY = -24f;

	private static float hudPosX = 30f;

	private static float playerPosStartX = 250f;

	private static float playerPosAddX = 100f;

	/// <summary>
	/// Resting vertical position of the HUD; SetState restores it on STATE_START_IN_PREP after a
	/// level wrap has moved the HUD to -50.
	/// </summary>
	public static float hudPosY = 32f;

	/// <summary>
	/// HUD states in the order Update walks them: off, intro prep, banner sliding in, banner
	/// holding, banner sliding out, active, then level wrap, which only DoLevelWrap sets.
	/// </summary>
	public const int STATE_OFF = 0;

	public const int STATE_START_IN_PREP = 1;

	public const int STATE_START_IN = 2;

	public const int STATE_START_WAIT = 3;

	public const int STATE_START_OUT = 4;

	public const int STATE_ACTIVE = 5;

	public const int STATE_LEVEL_WRAP = 6;

	/// <summary>
	/// Update steps through these entries one per demoTextTimerMax; the blank entries make the demo
	/// caption blink between the two phrases.
	/// </summary>
	private static string[] demoText = new string[]
	{
		"DEMO MODE",
		string.Empty,
		"COME PLAY",
		string.Empty
	};

	private static float demoTextTimerMax = 4000f;

	private static float demoTextTimer = 0f;

	private static int demoTextIndex = 0;

	private static float demoTextHeightY = 0f;

	public HudObj()
	{
	}

	/// <summary>
	/// Cuts one cell of size cellW by cellH at pixel (startX, startY) from the named sheet, loads
	/// it and centres its origin; this overload sets a uniform scale of 2.
	/// </summary>
	public static HudSprite HudSpriteSetup(string resourceId, int startX, int startY, int cellW, int cellH, float scaleX)
	{
		HudSprite hudSprite = new HudSprite(resourceId, startX, startY, cellW, cellH);
		hudSprite.cellWidth = cellW;
		hudSprite.cellHeight = cellH;
		hudSprite.LoadContent();
		hudSprite.scale.set(2f);
		hudSprite.origin.set(0.5f);
		return hudSprite;
	}

	/// <summary>
	/// Same cell setup as the shorter overload, but with separate x and y scales and an initial
	/// position.
	/// </summary>
	public static HudSprite HudSpriteSetup(string resourceId, int startX, int startY, int cellW, int cellH, float scaleX, float scaleY, float posX, float posY)
	{
		HudSprite hudSprite = new HudSprite(resourceId, startX, startY, cellW, cellH);
		hudSprite.cellWidth = cellW;
		hudSprite.cellHeight = cellH;
		hudSprite.LoadContent();
		hudSprite.scale.set(scaleX, scaleY);
		hudSprite.origin.set(0.5f);
		hudSprite.Pos(posX, posY);
		return hudSprite;
	}

	public override void LoadContent()
	{
		// The statics are shared by every HudObj, so this block, including the tablet font
		// doubling, runs only on the first call; the pause button and touch-pad layouts are
		// created only in that call too.
		if (HudObj.hudFrame == null)
		{
			if (MidGame.IsTablet())
			{
				HudObj.HUD_FONT_SCALE_SMALL *= 2f;
				HudObj.HUD_FONT_SCALE_LARGE *= 2f;
			}
			// Sheet coordinates are cell multiples: hudFrame, for example, starts at (2*32, 5*32)
			// = (64, 160) and spans 64 by 32 pixels, twice as wide as most icons.
			int cellSize = 32;
			int tallCellHeight = 48;
			HudObj.hudSmallWinCrown = HudObj.HudSpriteSetup("data/playeranims.png", 7 * cellSize, 4 * cellSize, cellSize, cellSize, 2f);
			HudObj.hudFrame = HudObj.HudSpriteSetup("data/playeranims.png", 2 * cellSize, 5 * cellSize, 2 * cellSize, cellSize, 2f);
			HudObj.playerScoreBack = HudObj.HudSpriteSetup("data/playeranims.png", 0 * cellSize, 5 * cellSize, 2 * cellSize, cellSize, 2f);
			// A left-centre origin makes the score backing extend rightward from the slot x passed
			// to DrawCompletePlayerScore.
			HudObj.playerScoreBack.origin.set(0f, 0.5f);
			for (int i = 0; i < HudObj.miniPlayerIconBack.Length; i++)
			{
				// Player icons sit side by side: i = 0..3 gives x = 128, 160, 192, 224 on row y =
				// 160.
				HudObj.miniPlayerIconBack[i] = HudObj.HudSpriteSetup("data/playeranims.png", (4 + i) * cellSize, 5 * cellSize, cellSize, cellSize, 2f);
			}
			HudObj.miniBugIconBack = HudObj.HudSpriteSetup("data/playeranims.png", 31 * cellSize, 2 * cellSize, cellSize, cellSize, 2f);
			HudObj.hudTennisBall = HudObj.HudSpriteSetup("data/playeranims.png", 0, 6 * cellSize, cellSize, cellSize, 2f);
			HudObj.hudBarfBall = HudObj.HudSpriteSetup("data/playeranims.png", 2 * cellSize, 6 * cellSize, cellSize, cellSize, 2f);
			HudObj.hudPigTail = HudObj.HudSpriteSetup("data/playeranims.png", cellSize, 6 * cellSize, cellSize, cellSize, 2f);
			HudObj.hudStar = HudObj.HudSpriteSetup("data/playeranims.png", 3 * cellSize, 6 * cellSize, cellSize, cellSize, 2f);
			HudObj.hudClock = HudObj.HudSpriteSetup("data/playeranims.png", 4 * cellSize, 6 * cellSize, cellSize, cellSize, 2f);
			HudObj.hudSpaceBlock = HudObj.HudSpriteSetup("data/levelobjs.png", 8 * cellSize, 10 * cellSize, cellSize, cellSize, 2f);
			HudObj.hudAsteroid = HudObj.HudSpriteSetup("data/playeranims.png", 9 * cellSize, 6 * cellSize, cellSize, cellSize, 2f);
			HudObj.hudIceCream = HudObj.HudSpriteSetup("data/playeranims.png", 10 * cellSize, 6 * cellSize, cellSize, cellSize, 2f);
			HudObj.hudEightBall = HudObj.HudSpriteSetup("data/playeranims.png", 9 * cellSize, 12 * cellSize, cellSize, cellSize, 2f);
			HudObj.hudSpitOut = HudObj.HudSpriteSetup("data/playeranims.png", 2 * cellSize, 12 * cellSize, cellSize, cellSize, 2f);
			HudObj.hudCircleGood = HudObj.HudSpriteSetup("data/playeranims.png", 3 * cellSize, 12 * cellSize, cellSize, cellSize, 2f);
			HudObj.hudCircleDamage = HudObj.HudSpriteSetup("data/playeranims.png", 4 * cellSize, 11 * cellSize, cellSize, cellSize, 2f);
			HudObj.hudRace = HudObj.HudSpriteSetup("data/playeranims.png", 14 * cellSize, 8 * cellSize, cellSize, cellSize, 2f);
			HudObj.hudSandwich = HudObj.HudSpriteSetup("data/playeranims.png", 15 * cellSize, 8 * cellSize, cellSize, cellSize, 2f);
			HudObj.hudBirdEgg = HudObj.HudSpriteSetup("data/playeranims.png", 14 * cellSize, 9 * cellSize, cellSize, cellSize, 2f);
			HudObj.hudHeart = HudObj.HudSpriteSetup("data/playeranims.png", 8 * cellSize, 5 * cellSize, cellSize, cellSize, 2f);
			HudObj.hudDartboard = HudObj.HudSpriteSetup("data/playeranims.png", 9 * cellSize, 5 * cellSize, cellSize, cellSize, 2f);
			// The cat icons use a 32 by 48 cell; the beer stein below uses raw pixel coordinates
			// and a 48 by 64 cell.
			HudObj.hudLuckyCat = HudObj.HudSpriteSetup("data/levelobjs.png", 22 * cellSize, 8 * cellSize, cellSize, tallCellHeight, 2f);
			HudObj.hudPolarityCat = HudObj.HudSpriteSetup("data/levelobjs.png", 15 * cellSize, 10 * cellSize, cellSize, tallCellHeight, 2f);
			HudObj.hudBeerStein = HudObj.HudSpriteSetup("data/levelobjs.png", 880, 448, 48, 64, 2f);
			HudObj.hudTiePearl = HudObj.HudSpriteSetup("data/playeranims.png", cellSize, 2 * cellSize, cellSize, cellSize, 2f);
			HudObj.hudScrubFloor = HudObj.HudSpriteSetup("data/playeranims.png", 16 * cellSize, 8 * cellSize, cellSize, cellSize, 2f);
			HudObj.hudCleanTrash = HudObj.HudSpriteSetup("data/playeranims.png", 17 * cellSize, 8 * cellSize, cellSize, cellSize, 2f);
			HudObj.hudToilet = HudObj.HudSpriteSetup("data/playeranims.png", 18 * cellSize, 8 * cellSize, cellSize, cellSize, 2f);
			HudObj.hudSnake = HudObj.HudSpriteSetup("data/playeranims.png", 19 * cellSize, 8 * cellSize, cellSize, cellSize, 2f);
			HudObj.touchPadLines = HudObj.HudSpriteSetup("data/playeranims.png", 6 * cellSize, 14 * cellSize, cellSize, cellSize, 2f);
			// Stretched 60 times along x and 2 along y, placed at screen centre and drawn at 40%
			// alpha, so one cell becomes a divider line; DrawTouchPads rotates it to 0 or 90
			// degrees.
			HudObj.touchPadLines.Scale(60f, 2f);
			HudObj.touchPadLines.pos.set(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
			HudObj.touchPadLines.Alpha(0.4f);
			HudObj.hudPosY = 32f;
			this.pos.set(0f, HudObj.hudPosY);
			this.buttonInGamePause = new ButtonInGamePause(null, new GenericButtonActioner(0, 0), 0);
			this.buttonInGamePause.LoadContent();
			this.buttonInGamePause.DrawOffset(1500f, 40f);
			// All four layouts are built up front so that StartPlayers only has to swap the
			// reference.
			this.player1TouchPadLayout = new TouchPadGroupPlayers1(null);
			this.player1TouchPadLayout.LoadContent();
			this.player2TouchPadLayout = new TouchPadGroupPlayers2(null);
			this.player2TouchPadLayout.LoadContent();
			this.player3TouchPadLayout = new TouchPadGroupPlayers3(null);
			this.player3TouchPadLayout.LoadContent();
			this.player4TouchPadLayout = new TouchPadGroupPlayers4(null);
			this.player4TouchPadLayout.LoadContent();
			// Defaults to the two-player layout with the pause button hidden; playerCount stays
			// unset here, so DrawTouchPads draws no divider lines until StartPlayers runs.
			this.StartPlayers2();
		}
	}

	/// <summary>
	/// Stores the count read by DrawTouchPads and selects the matching layout; a count outside 1 to
	/// 4 keeps the previous layout while still storing the count.
	/// </summary>
	public void StartPlayers(int count)
	{
		this.playerCount = count;
		switch (count)
		{
		case 1:
			this.StartPlayers1();
			break;
		case 2:
			this.StartPlayers2();
			break;
		case 3:
			this.StartPlayers3();
			break;
		case 4:
			this.StartPlayers4();
			break;
		}
		// Runs after the switch, so on desktop, or when the ouyaRunning flag is set, the pause
		// button stays hidden even for one player, overriding StartPlayers1.
		if (MidGame.IsDesktopPC() || EnvironmentAdapter.ouyaRunning)
		{
			this.buttonInGamePause.active = false;
		}
	}

	/// <summary>
	/// Only the single-player layout shows the touch pause button; the other three hide it.
	/// </summary>
	public void StartPlayers1()
	{
		HudObj.currentTouchPadLayout = this.player1TouchPadLayout;
		this.buttonInGamePause.active = true;
	}

	public void StartPlayers2()
	{
		HudObj.currentTouchPadLayout = this.player2TouchPadLayout;
		this.buttonInGamePause.active = false;
	}

	public void StartPlayers3()
	{
		HudObj.currentTouchPadLayout = this.player3TouchPadLayout;
		this.buttonInGamePause.active = false;
	}

	public void StartPlayers4()
	{
		HudObj.currentTouchPadLayout = this.player4TouchPadLayout;
		this.buttonInGamePause.active = false;
	}

	/// <summary>
	/// Draws nothing for boss goals. For ball-collection goals it shows the mode's remaining ball
	/// count, in the red scheme, instead of the player's score, so every slot then shows the same
	/// number.
	/// </summary>
	private void DrawPlayerScore(float startPosX, float startY, Player playerObj)
	{
		int goalType = MidGame.CurrentLevel().GoalType();
		if (goalType == LevelObj.GOAL_DEFEAT_BOSS)
		{
			return;
		}
		if (goalType == LevelObj.GOAL_ALL_BALLS_HEALTH || goalType == LevelObj.GOAL_YELLOW_BALL_TIMED || goalType == LevelObj.GOAL_ALL_BALLS)
		{
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.Append(MidGame.GetCurrentGameMode().getBallsLeft());
			PigGameBase.fontDrawer.drawString(startPosX + HudObj.fontOfsX, startY + HudObj.fontOfsY, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 2f, 2f);
			return;
		}
		PigGameBase.fontDrawer.Clear();
		PigGameBase.fontDrawer.Append(MidGame.GetCurrentGameMode().getPlayerScore(playerObj));
		PigGameBase.fontDrawer.drawString(startPosX + HudObj.fontOfsX, startY + HudObj.fontOfsY);
	}

	/// <summary>
	/// Lays out one score slot from startPosX, all on newPosY: the backing at x, the icon 32 to the
	/// right, the win crowns at +52 and the score text at +82. The index i selects both the player
	/// in plist and that player's icon.
	/// </summary>
	public void DrawCompletePlayerScore(float startPosX, float newPosY, Player[] plist, int i, float newScale, bool drawBack)
	{
		HudObj.playerScoreBack.Scale(newScale);
		HudObj.playerScoreBack.pos.set(startPosX, newPosY);
		if (drawBack)
		{
			HudObj.playerScoreBack.Draw();
		}
		startPosX += 32f;
		int goalType = MidGame.CurrentLevel().GoalType();
		// Boss levels skip the icon but still call the score and crown helpers below;
		// DrawPlayerScore itself draws nothing for them.
		if (goalType != LevelObj.GOAL_DEFEAT_BOSS)
		{
			// Ball goals show a tennis ball instead of a player icon; robotVersion players get the
			// bug icon, and others get their own indexed icon, raised by 2.
			if (goalType == LevelObj.GOAL_ALL_BALLS_HEALTH || goalType == LevelObj.GOAL_YELLOW_BALL_TIMED || goalType == LevelObj.GOAL_ALL_BALLS)
			{
				HudObj.hudTennisBall.pos.set(startPosX, newPosY);
				HudObj.hudTennisBall.Scale(1.5f);
				HudObj.hudTennisBall.Draw();
			}
			else if (plist[i].robotVersion)
			{
				HudObj.miniBugIconBack.Scale(newScale);
				HudObj.miniBugIconBack.pos.set(startPosX, newPosY - 2f);
				HudObj.miniBugIconBack.Draw();
			}
			else
			{
				HudObj.miniPlayerIconBack[i].Scale(newScale);
				HudObj.miniPlayerIconBack[i].pos.set(startPosX, newPosY - 2f);
				HudObj.miniPlayerIconBack[i].Draw();
			}
		}
		this.DrawPlayerScore(startPosX + 50f, newPosY, plist[i]);
		this.DrawWinCrowns(startPosX + 20f, newPosY, plist[i]);
	}

	/// <summary>
	/// Runs the base first, then acts on the resulting currentState: intro prep puts the HUD back
	/// at hudPosY, and a level wrap outside multiplayer moves it to -50.
	/// </summary>
	public override void SetState(int newState)
	{
		base.SetState(newState);
		switch (this.currentState)
		{
		case HudObj.STATE_START_IN_PREP:
			this.pos.y = HudObj.hudPosY;
			break;
		case HudObj.STATE_LEVEL_WRAP:
			if (!MidGame.MultiplayerActive())
			{
				this.pos.y = -50f;
			}
			break;
		}
	}

	public void StartLevel()
	{
		// Starts the intro sequence that Update then advances through the timed states.
		this.SetState(HudObj.STATE_START_IN_PREP);
	}

	public void DoLevelWrap()
	{
		this.SetState(HudObj.STATE_LEVEL_WRAP);
	}

	public override void Draw()
	{
		// Nothing is drawn while the start menu is open, unless that menu sets drawHud.
		if (MidGame.staticMidGame.startScreen.MenuActive() && !MidGame.staticMidGame.startScreen.drawHud)
		{
			return;
		}
		// BatchQuad.isUI is forced on for the HUD quads and restored at the end, so callers see
		// their own setting again.
		bool isUI = BatchQuad.isUI;
		BatchQuad.isUI = true;
		GameMode gameMode = MidGame.CurrentLevel().getGameMode();
		// A medal index of 0 or above counts as a medal already won; in single player it adds a
		// second frame and the run timer.
		bool levelHasMedal = MidGame.staticMidGame.LevelNodeMedalWon(MidGame.CurrentLevel().levelFileName) >= 0;
		if (MidGame.easyModeSet)
		{
			// The easy-mode label is centred at 85% of the game width, 50 down.
			PigGameObj.scrapDrawVec1.set(CalnoLioBase.GameWidth * 0.85f, 50f);
			FontDrawer fontDrawer = MidGame.staticMidGame.getFont(3);
			fontDrawer.Scale(0.75f);
			fontDrawer.Clear();
			fontDrawer.AppendLocal("WIN_SCREEN_EASY_MODE_BUTTON");
			fontDrawer.drawString(PigGameObj.scrapDrawVec1.x - fontDrawer.getWidth() * 0.5f, PigGameObj.scrapDrawVec1.y - fontDrawer.getHeight() * 0.5f, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redMid_Red, PigGameButton.redMid_Green, PigGameButton.redMid_Blue, PigGameButton.redMid_Red, PigGameButton.redMid_Green, PigGameButton.redMid_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 2f, 2f);
		}
		float slotX = CalnoLioBase.GameWidth * 0.5f - HudObj.playerPosStartX;
		HudObj.hudFrame.pos.set(CalnoLioBase.GameWidth * 0.5f, this.pos.y);
		HudObj.hudFrame.Draw();
		if (!MidGame.MultiplayerActive() && levelHasMedal)
		{
			// The second frame sits one scaled frame width right of centre, 128 with scale 2 and a
			// 64-pixel frame. The position is put back afterwards because the slot layout below
			// anchors on hudFrame.pos.x.
			HudObj.hudFrame.pos.set(CalnoLioBase.GameWidth * 0.5f + HudObj.hudFrame.scale.x * (float)HudObj.hudFrame.frameWidth, this.pos.y);
			HudObj.hudFrame.Draw();
			HudObj.hudFrame.pos.set(CalnoLioBase.GameWidth * 0.5f, this.pos.y);
		}
		PigGameBase.fontDrawer.scale.set(HudObj.HUD_FONT_SCALE_LARGE);
		PigGameBase.fontDrawer.color = new Color(255f, 255f, 255f, 255f);
		HudSprite beginGameIcon = gameMode.getBeginGameIcon();
		// The goal icon sits 32 left of centre; the goal count is centred 46 to its right, and its
		// y offset is 18 - 24 = -6.
		beginGameIcon.pos.set(CalnoLioBase.GameWidth * 0.5f - 32f, this.pos.y);
		beginGameIcon.Scale(2f);
		beginGameIcon.Draw();
		float goalTextOfsX = 46f;
		float goalTextOfsY = 18f;
		// While the countdown is inside its display window, a red copy of the goal count is drawn
		// first. Its scale is random each frame, between HUD_FONT_SCALE_LARGE + 0.3 and + 0.8, so
		// it pulses behind the normal count drawn next.
		if (gameMode.countdownValue > 0 && gameMode.countdownValue <= gameMode.countdownShowMax)
		{
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.Append(this.hudGoalCount);
			PigGameBase.fontDrawer.scale.set(HudObj.HUD_FONT_SCALE_LARGE + (float)CalnoLioBase.Rand.NextDouble() * 0.5f + 0.3f);
			PigGameBase.fontDrawer.color = new Color(1f, 0.3f, 0.3f, 0.8f);
			PigGameObj.scrapDrawVec1.set(PigGameBase.fontDrawer.getWidth(), PigGameBase.fontDrawer.getHeight());
			PigGameBase.fontDrawer.drawString(beginGameIcon.pos.x + goalTextOfsX + HudObj.fontOfsX - PigGameObj.scrapDrawVec1.x * 0.5f, beginGameIcon.pos.y + HudObj.fontOfsY + goalTextOfsY - PigGameObj.scrapDrawVec1.y * 0.5f);
		}
		PigGameBase.fontDrawer.scale.set(HudObj.HUD_FONT_SCALE_LARGE);
		PigGameBase.fontDrawer.color = new Color(255f, 255f, 255f, 255f);
		PigGameBase.fontDrawer.Clear();
		PigGameBase.fontDrawer.Append(this.hudGoalCount);
		// Size is measured before the timed-goal mark is appended, so the mark hangs past the
		// centred number; adding 5 to the width shifts the centring left by only 2.5.
		PigGameObj.scrapDrawVec1.set(PigGameBase.fontDrawer.getWidth(), PigGameBase.fontDrawer.getHeight());
		if (gameMode.goalType == LevelObj.GOAL_YELLOW_BALL_TIMED)
		{
			PigGameBase.fontDrawer.Append("\"");
			PigGameObj.scrapDrawVec1.x += 5f;
		}
		PigGameBase.fontDrawer.drawString(beginGameIcon.pos.x + goalTextOfsX + HudObj.fontOfsX - PigGameObj.scrapDrawVec1.x * 0.5f, beginGameIcon.pos.y + HudObj.fontOfsY + goalTextOfsY - PigGameObj.scrapDrawVec1.y * 0.5f);
		if (!MidGame.MultiplayerActive() && levelHasMedal)
		{
			float timerShade = 0.7f;
			PigGameBase.fontDrawer.Clear();
			// Converts totalPlayTime to seconds: 12345 becomes 12.35 after formatting. The tint is
			// gold at or under goldLimit, grey at or under silverLimit and reddish beyond that.
			float playSeconds = (float)gameMode.totalPlayTime / 1000f;
			if (playSeconds <= gameMode.goldLimit)
			{
				PigGameBase.fontDrawer.color = new Color(timerShade + 0.2f, timerShade + 0.2f, timerShade, 1f);
			}
			else if (playSeconds <= gameMode.silverLimit)
			{
				PigGameBase.fontDrawer.color = new Color(timerShade, timerShade, timerShade, 1f);
			}
			else
			{
				PigGameBase.fontDrawer.color = new Color(timerShade, timerShade - 0.2f, timerShade - 0.2f, 1f);
			}
			PigGameBase.fontDrawer.Append(playSeconds.ToString("0.00"));
			PigGameBase.fontDrawer.Append("\"");
			PigGameBase.fontDrawer.scale.set(0.8f);
			// Measuring x as 0 left-aligns the timer, starting 76 right of where the goal count is
			// centred.
			PigGameObj.scrapDrawVec1.set(0f, PigGameBase.fontDrawer.getHeight());
			PigGameBase.fontDrawer.drawString(beginGameIcon.pos.x + goalTextOfsX + HudObj.fontOfsX - PigGameObj.scrapDrawVec1.x * 0.5f + 76f, beginGameIcon.pos.y + HudObj.fontOfsY + goalTextOfsY - PigGameObj.scrapDrawVec1.y * 0.5f);
		}
		// The difficulty readout shows only in non-release builds and not during special video
		// capture.
		if (!MidGame.releaseBuild && !MidGame.captureVideoSpecial)
		{
			PigGameBase.fontDrawer.color = new Color(255f, 255f, 255f, 255f);
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.scale.set(HudObj.HUD_FONT_SCALE_SMALL);
			PigGameBase.fontDrawer.Append("d=" + MidGame.staticMidGame.Difficulty());
			PigGameBase.fontDrawer.drawString(beginGameIcon.pos.x + 550f + HudObj.fontOfsX, beginGameIcon.pos.y + HudObj.fontOfsY - 10f);
		}
		PigGameBase.fontDrawer.color = new Color(255f, 255f, 200f, 255f);
		PigGameBase.fontDrawer.scale.set(HudObj.HUD_FONT_SCALE_SMALL);
		slotX += 100f;
		slotX -= HudObj.playerPosAddX;
		slotX -= HudObj.playerPosAddX;
		Player[] playerList = MidGame.staticMidGame.playerList;
		// Slot spacing scaled by the frame: with scale 2, slotSpacing = 128 and frameHalfWidth = 64, so slots start
		// 192 left of the frame centre, or 320 left with more than two players.
		float slotSpacing = 64f * HudObj.hudFrame.scale.x;
		float frameHalfWidth = 32f * HudObj.hudFrame.scale.x;
		slotX = HudObj.hudFrame.pos.x - frameHalfWidth - slotSpacing;
		if (MidGame.staticMidGame.activePlayerCount > 2)
		{
			slotX = HudObj.hudFrame.pos.x - frameHalfWidth - 2f * slotSpacing;
		}
		int drawnSlotCount = 0;
		float newScale = 2f;
		// Only players active in the level get a slot. With four active and the frame centre at C,
		// slots land at C-320 and C-192, then jump past the frame to C+64 and C+192.
		for (int i = 0; i < playerList.Length; i++)
		{
			if (playerList[i].activeInLevel)
			{
				this.DrawCompletePlayerScore(slotX, this.pos.y, playerList, i, newScale, true);
				drawnSlotCount++;
				slotX += slotSpacing;
				// After the second drawn slot, or after the first when exactly two players are
				// active, one extra spacing skips the centre frame. Two multiplayer players
				// therefore land at C-192 and C+64; outside multiplayer a further spacing is
				// added.
				if (drawnSlotCount == 2 || (drawnSlotCount == 1 && MidGame.staticMidGame.activePlayerCount == 2))
				{
					slotX += slotSpacing;
					if (!MidGame.MultiplayerActive())
					{
						slotX += slotSpacing;
					}
				}
			}
		}
		// The demo caption is drawn mid-screen at scale 3 only when a multiplayer match has no
		// human players; its text is the demoText entry chosen by Update.
		if (MidGame.MultiplayerActive() && MidGame.staticMidGame.AllPlayersCPU())
		{
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.scale.set(3f);
			PigGameBase.fontDrawer.color = new Color(1f, 1f, 1f, 1f);
			PigGameBase.fontDrawer.AppendLocal(HudObj.demoText[HudObj.demoTextIndex]);
			PigGameObj.scrapDrawVec1.set(CalnoLioBase.GameWidth * 0.5f - PigGameBase.fontDrawer.getWidth() * 0.5f, CalnoLioBase.GameHeight * 0.5f - PigGameBase.fontDrawer.getHeight() * 0.5f);
			PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
		}
		// The level-title banner appears only for story levels with gameplay running, not on world
		// maps or editor launches, and only during the three banner states.
		if (MidGame.staticMidGame.LevelGameplayRunning() && gameMode.goalType != LevelObj.GOAL_WORLD_MAP && gameMode.goalType != LevelObj.GOAL_MP_WORLD_MAP && MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.STORY && MidGame.launchLevelType != MidGame.LAUNCH_TYPE.EDITOR_ACTION && MidGame.launchLevelType != MidGame.LAUNCH_TYPE.EDITOR_WORLD_MAP && (this.currentState == HudObj.STATE_START_IN || this.currentState == HudObj.STATE_START_WAIT || this.currentState == HudObj.STATE_START_OUT))
		{
			float bannerSlide = 1f;
			switch (this.currentState)
			{
			case HudObj.STATE_START_IN:
				// bannerSlide goes from 1 to 0 while sliding in and from 0 back up while sliding out,
				// moving the banner between 0.1 and -0.1 of the screen height. Both phases divide
				// by startInTime.
				bannerSlide = 1f - this.currentStateTime / HudObj.startInTime;
				break;
			case HudObj.STATE_START_WAIT:
				bannerSlide = 0f;
				break;
			case HudObj.STATE_START_OUT:
				bannerSlide = this.currentStateTime / HudObj.startInTime;
				break;
			}
			PigGameObj.scrapDrawVec1.set(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * (0.1f - 0.2f * bannerSlide));
			FontDrawer titleFontDrawer = MidGame.staticMidGame.getFont(3);
			float titleScale = 1.4f;
			titleFontDrawer.Scale(titleScale);
			titleFontDrawer.Clear();
			// The localised title is wrapped in quote marks and centred on the banner point, using
			// font 3 at scale 1.4.
			titleFontDrawer.Append("'");
			titleFontDrawer.AppendLocal(MidGame.currentLevelTitle);
			titleFontDrawer.Append("'");
			titleFontDrawer.drawString(PigGameObj.scrapDrawVec1.x - titleFontDrawer.getWidth() * 0.5f, PigGameObj.scrapDrawVec1.y - titleFontDrawer.getHeight() * 0.5f, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redMid_Red, PigGameButton.redMid_Green, PigGameButton.redMid_Blue, PigGameButton.redMid_Red, PigGameButton.redMid_Green, PigGameButton.redMid_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 4f, 12f);
		}
		// The pause button is drawn last, over everything else.
		this.buttonInGamePause.Draw();
		BatchQuad.isUI = isUI;
	}

	/// <summary>
	/// Draws only when touch d-pad controls are on and a layout is chosen. Two or more players get
	/// a horizontal divider through screen centre, three or more add a vertical one for quadrants,
	/// and the layout is drawn on top.
	/// </summary>
	public void DrawTouchPads()
	{
		if (HudObj.currentTouchPadLayout != null && MidGame.staticMidGame.dpadTouchControls)
		{
			if (this.playerCount > 1)
			{
				HudObj.touchPadLines.angle = 0f;
				HudObj.touchPadLines.Draw();
				if (this.playerCount > 2)
				{
					HudObj.touchPadLines.angle = 90f;
					HudObj.touchPadLines.Draw();
				}
			}
			HudObj.currentTouchPadLayout.Draw();
		}
	}

	/// <summary>
	/// Draws crowns 25 below the given point, one per pearl in the multiplayer progress for that
	/// player number, 20 apart; other campaigns get none.
	/// </summary>
	private void DrawWinCrowns(float startPX, float startPY, Player playerPig)
	{
		startPY += 25f;
		if (MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.MULTIPLAYER)
		{
			for (int i = 0; i < MidGame.GetPlayerProgressMP().GetPearls(playerPig.playerNum); i++)
			{
				HudObj.hudSmallWinCrown.pos.set(startPX, startPY);
				HudObj.hudSmallWinCrown.Draw();
				startPX += 20f;
			}
		}
	}

	public override void Update(FrameTime frameTime)
	{
		float step = frameTime.GetStep();
		// currentStateTime grows every frame, but state transitions are checked only while level
		// gameplay runs, so the intro holds otherwise.
		this.currentStateTime += step;
		if (MidGame.staticMidGame.LevelGameplayRunning())
		{
			MidGame.GetCurrentGameMode().getBallsLeft();
			// Each phase moves on once its time is exceeded; STATE_OFF, STATE_ACTIVE and
			// STATE_LEVEL_WRAP have no timed exit here.
			switch (this.currentState)
			{
			case HudObj.STATE_START_IN_PREP:
				if (this.currentStateTime > HudObj.startInPrepTime)
				{
					this.SetState(HudObj.STATE_START_IN);
				}
				break;
			case HudObj.STATE_START_IN:
				if (this.currentStateTime > HudObj.startInTime)
				{
					this.SetState(HudObj.STATE_START_WAIT);
				}
				break;
			case HudObj.STATE_START_WAIT:
				if (this.currentStateTime > HudObj.startWaitTime)
				{
					this.SetState(HudObj.STATE_START_OUT);
				}
				break;
			case HudObj.STATE_START_OUT:
				if (this.currentStateTime > HudObj.startOutTime)
				{
					this.SetState(HudObj.STATE_ACTIVE);
				}
				break;
			}
		}
		// The demo caption timer runs whatever the gameplay or state: past 4000 it resets to 0 and
		// steps to the next entry, wrapping after the fourth.
		HudObj.demoTextTimer += step;
		if (HudObj.demoTextTimer > HudObj.demoTextTimerMax)
		{
			HudObj.demoTextTimer = 0f;
			HudObj.demoTextIndex++;
			HudObj.demoTextHeightY = (float)CalnoLioBase.Rand.NextDouble() * 10f;
			if (HudObj.demoTextIndex >= HudObj.demoText.Length)
			{
				HudObj.demoTextIndex = 0;
			}
		}
		// Sprite and pause-button updates wait until LoadContent has built the shared sprites; the
		// pause button runs on the menu frame time rather than the level's.
		if (HudObj.hudFrame != null)
		{
			HudObj.hudFrame.Update(frameTime);
			HudObj.hudTennisBall.Update(frameTime);
			HudObj.hudBarfBall.Update(frameTime);
			this.buttonInGamePause.Update(MidGame.staticMidGame.menuFrameTime);
			PigGameObj.scrapVec1.x = InputUpdater.getX();
			PigGameObj.scrapVec1.y = InputUpdater.getY();
		}
		// The goal count stays frozen while either win screen is shown, so Draw keeps the last
		// in-level value.
		if (!MidGame.staticMidGame.winScreen.MenuActive() && !MidGame.staticMidGame.winScreenMPWrap.MenuActive())
		{
			this.UpdateGoalCount();
		}
	}

	public void UpdateGoalCount()
	{
		// Draw shows this cached value rather than querying the game mode itself.
		this.hudGoalCount = MidGame.GetCurrentGameMode().getLevelGoalHud();
	}

	public void TouchPadUpdate(FrameTime frameTime)
	{
		// Advances the layout and the divider sprite under the same conditions DrawTouchPads uses
		// to draw them.
		if (HudObj.currentTouchPadLayout != null && MidGame.staticMidGame.dpadTouchControls)
		{
			HudObj.currentTouchPadLayout.Update(frameTime);
			HudObj.touchPadLines.Update(frameTime);
		}
	}

	public bool touchUp(int screenX, int screenY, int pointer, int button)
	{
		// The pause button gets the first chance; the layout is asked only when touch d-pad
		// controls are on, and true means some HUD element took the touch.
		if (this.buttonInGamePause.touchUp(screenX, screenY, pointer, button))
		{
			return true;
		}
		bool result = false;
		if (MidGame.staticMidGame.dpadTouchControls && HudObj.currentTouchPadLayout.touchUp(screenX, screenY, pointer, button))
		{
			result = true;
		}
		return result;
	}

	public bool touchDown(int screenX, int screenY, int pointer, int button)
	{
		// Same routing as touchUp, for a press.
		if (this.buttonInGamePause.touchDown(screenX, screenY, pointer, button))
		{
			return true;
		}
		bool result = false;
		if (MidGame.staticMidGame.dpadTouchControls && HudObj.currentTouchPadLayout.touchDown(screenX, screenY, pointer, button))
		{
			result = true;
		}
		return result;
	}

	public bool touchDragged(int screenX, int screenY, int pointer)
	{
		// Same routing for a drag, which carries no button id.
		if (this.buttonInGamePause.touchDragged(screenX, screenY, pointer))
		{
			return true;
		}
		bool result = false;
		if (MidGame.staticMidGame.dpadTouchControls && HudObj.currentTouchPadLayout.touchDragged(screenX, screenY, pointer))
		{
			result = true;
		}
		return result;
	}

	public void ClearGamePadLayout()
	{
		// Drops any touches the current layout is tracking.
		HudObj.currentTouchPadLayout.ClearTouches();
	}
}
