/*
 * Runs the end-of-level results screen as a state machine built from SetState, MenuUpdate and
 * MenuDraw. StartWin or StartFailure resets the menu, records placings, times and pearls, and
 * enters a loading state; MenuUpdate then advances the timed states, and MenuDraw draws one of
 * three views: multiplayer standings, the boss-pearl reveal, or the single-player medal and pearl
 * view. Button presses arrive in callFunction, which usually starts a shutdown and stores the
 * chosen action. MenuUpdate runs that action through callFunctionDelayed once the shutdown time
 * has passed, branching on the state recorded when the button was pressed. Leaderboard lists are
 * fetched asynchronously and filled by callbacks. Confetti, sparkles and flashes are launched by
 * setting fields on the shared static FxInfoPack just before each launch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps all win and failure screen state in instance fields. staticThis points at the most
/// recently constructed instance, and the sprite sheets and shared animation data are static.
/// </summary>
public sealed class MenuWinScreen : PigMenu
{
	/// <summary>
	/// Layout cursor for MenuDraw and its helpers. Each draw pass sets it from the screen size and
	/// yLoadOffset, and helpers then move its y down as they stack lines of text, so its value only
	/// has meaning within one draw.
	/// </summary>
	private Vec2 fontVec1 = new Vec2(0f);

	/// <summary>
	/// Copy of fontVec1 taken at the start of MenuDraw. SinglePlayerDraw uses it to start again
	/// from the top anchor after fontVec1 has been moved.
	/// </summary>
	private Vec2 fontVec1Backup = new Vec2(0f);

	/// <summary>
	/// Row position of the medal slots, saved while the empty slots are drawn so that the earned
	/// medals drawn later line up with them.
	/// </summary>
	private Vec2 fontVec1BackupMedals = new Vec2(0f);

	/// <summary>
	/// Scratch position reused for nearly every centred string: it is set from the cursor and then
	/// shifted left by half the text width.
	/// </summary>
	private Vec2 fontScrapVec1 = new Vec2(0f);

	/// <summary>
	/// Ends up at the current level's medal slot when a medal for that level is already recorded;
	/// sparklePosMedal is derived from it.
	/// </summary>
	private Vec2 fontScrapVec2 = new Vec2(0f);

	/// <summary>
	/// Effect anchors are written while drawing and read by UpdatePearlSparkles in later updates,
	/// so sparkles follow whatever layout the last draw produced.
	/// </summary>
	private Vec2 sparklePosMedal = new Vec2(0f);

	private Vec2 sparklePosPearl = new Vec2(0f);

	private Vec2 sparklePosLevelObj = new Vec2(0f);

	private Vec2 sparklePosBoss = new Vec2(0f);

	/// <summary>
	/// Where the one-shot hit flash bursts. SetState copies the medal anchor into it on
	/// STATE_NEW_MEDAL and the pearl anchor on STATE_NEW_PEARL.
	/// </summary>
	private Vec2 sparklePosExplode = new Vec2(0f);

	/// <summary>
	/// Landing slot for the newly earned medal. SinglePlayerDraw recomputes it on every draw from
	/// the level's index within its node.
	/// </summary>
	private Vec2 newMedalEndPos = new Vec2(0f);

	/// <summary>
	/// Current position of the flying medal. STATE_NEW_MEDAL_IN places it outside the screen, then
	/// eases it toward newMedalEndPos.
	/// </summary>
	private Vec2 newMedalPos = new Vec2(0f);

	private PigGameButton nextButton;

	private PigGameButton retryButton;

	private PigGameButton retryButtonEasy;

	private PigGameButton doneButton;

	private PigGameButton skipButton;

	private PigGameButton publishButton;

	private PigGameButton leaderboardButton;

	/// <summary>
	/// Toggle buttons whose values callFunction forwards to the custom level service.
	/// </summary>
	private PigGameButtonBool favoriteButton;

	private PigGameButtonBool voteButton;

	private PigGameButtonBool subscribeButton;

	public const int easyModeReplayCount = 3;

	private MenuPublishLevel publishMenu;

	private PigDisguiseIcons disguiseIcons;

	private PowerupBase powerupArt;

	private SpriteObjNew centerPiecePink;

	/// <summary>
	/// Localisation keys for the multiplayer headline. MenuDraw picks one depending on whether the
	/// match is finished, tied, or still in progress.
	/// </summary>
	private string overallStr = "WIN_SCREEN_MID_MATCH_LEADER";

	private string levelWinnerStr = "WIN_SCREEN_ROUND_WINNER";

	private string matchResultsStr = "WIN_SCREEN_MATCH_WINNER";

	private string matchResultsTieStr = "WIN_SCREEN_MATCH_TIE";

	/// <summary>
	/// Indexed by player number through playerWinIndexOverall, so it needs one entry for each
	/// player slot.
	/// </summary>
	private string[] playerWinStr = new string[]
	{
		"WIN_SCREEN_PLAYER1_WINS",
		"WIN_SCREEN_PLAYER2_WINS",
		"WIN_SCREEN_PLAYER3_WINS",
		"WIN_SCREEN_PLAYER4_WINS"
	};

	/// <summary>
	/// Scale vectors passed to the sprite draws. MenuUpdate rewrites shineScale, medalScale and
	/// pearlScale every update to make them pulse; the others stay fixed.
	/// </summary>
	private Vec2 shineScale = new Vec2(2f);

	private Vec2 pearlScale = new Vec2(2f);

	private Vec2 medalScale = new Vec2(2f);

	private Vec2 medalScaleBig = new Vec2(4f);

	private Vec2 backMedalScale = new Vec2(2f);

	private Vec2 baseScale = new Vec2(2f);

	private Vec2 fatScale = new Vec2(3f);

	private static float clamSpitTime = 2000f;

	/// <summary>
	/// Base scale and pulse depth for the pulsing sprites. MenuUpdate sets the scale to
	/// defaultScale * (1 + pulseScale - pulseScale * sin), so with 2 and 0.1 the scale swings
	/// between 2.0 and 2.4.
	/// </summary>
	private static float defaultScale = 2f;

	/// <summary>
	/// Added to shineAngle for each unit of frame step, which spins the shine sprites at a constant
	/// rate.
	/// </summary>
	private static float spinSpeed = 0.1f;

	private static float pulseScale = 0.1f;

	private static Vec2 shineOrigin = new Vec2(0.5f, 0.5f);

	/// <summary>
	/// Sprite sheets are static and loaded once by StaticLoad. LoadContent builds animations from
	/// them, so StaticLoad must run before LoadContent.
	/// </summary>
	private static SpriteSheet spriteSheet = null;

	private static SpriteSheet medalSheet = null;

	private static SpriteSheet playerSheet = null;

	/// <summary>
	/// Shared animation data, one slot per ANIMS_ index. The constructor replaces the whole static
	/// array, so each new instance starts with fresh slots.
	/// </summary>
	private static SpriteAnimShared[] spriteAnimShared = null;

	/// <summary>
	/// Limits the verbose draw log to the first MenuDraw call of this instance.
	/// </summary>
	private bool doOnce = true;

	public float playSpeed = 1f;

	/// <summary>
	/// Place-number sprites 1 to 3 for the final podium columns, filled from ANIMS_COLUMN_NUM_1 to
	/// 3. Fourth place has no number sprite, and MPPlayerStandingDraw checks the index against this
	/// array's length.
	/// </summary>
	private SpriteAnim[] numAnims = new SpriteAnim[3];

	/// <summary>
	/// Frame duration passed to every SpriteAnim built in LoadContent.
	/// </summary>
	protected float animTimePerFrame = 83.333336f;

	/// <summary>
	/// Indices into anims. The medal indices 0 to 2 equal MEDAL_BRONZE to MEDAL_GOLD, so draw code
	/// can index anims directly with a medal value. The multiplayer player icons 13 to 16 and the
	/// boss icons 19 to 24 must stay consecutive, because code adds an offset to the first of each
	/// group.
	/// </summary>
	public static int ANIMS_MEDAL_BRONZE = 0;

	public static int ANIMS_MEDAL_SILVER = 1;

	public static int ANIMS_MEDAL_GOLD = 2;

	public static int ANIMS_MEDAL_BACK = 3;

	public static int ANIMS_RED_BLOCKS = 4;

	public static int ANIMS_SHINE = 5;

	public static int ANIMS_PEARL = 6;

	public static int ANIMS_PEARL_BIG = 7;

	public static int ANIMS_PEARL_BACK = 8;

	public static int ANIMS_PEARL_BIG_SHINE = 9;

	public static int ANIMS_MEDAL_SHINE = 10;

	public static int ANIMS_MP_BACK = 12;

	public static int ANIMS_MP_P1 = 13;

	public static int ANIMS_MP_P2 = 14;

	public static int ANIMS_MP_P3 = 15;

	public static int ANIMS_MP_P4 = 16;

	public static int ANIMS_MP_PEARL = 17;

	public static int ANIMS_MP_BACK_OVERALL = 18;

	public static int ANIMS_WORLD1_BOSS = 19;

	public static int ANIMS_WORLD2_BOSS = 20;

	public static int ANIMS_WORLD3_BOSS = 21;

	public static int ANIMS_WORLD4_BOSS = 22;

	public static int ANIMS_WORLD5_BOSS = 23;

	public static int ANIMS_WORLD6_BOSS = 24;

	public static int ANIMS_COLUMN = 25;

	public static int ANIMS_WINNER_TOP = 26;

	public static int ANIMS_SECOND_TOP = 27;

	public static int ANIMS_COLUMN_NUM_1 = 28;

	public static int ANIMS_COLUMN_NUM_2 = 29;

	public static int ANIMS_COLUMN_NUM_3 = 30;

	/// <summary>
	/// Length of anims and spriteAnimShared, one past the highest index in use.
	/// </summary>
	public static int ANIMS_MAX = 31;

	/// <summary>
	/// Number of boss icon sprites built in LoadContent, starting at ANIMS_WORLD1_BOSS.
	/// </summary>
	public static int MAX_BOSS_ICONS = 6;

	/// <summary>
	/// Medal values rise with quality, so medalEarned &lt; MEDAL_GOLD means a better medal is still
	/// available.
	/// </summary>
	public static int MEDAL_BRONZE = 0;

	public static int MEDAL_SILVER = 1;

	public static int MEDAL_GOLD = 2;

	/// <summary>
	/// All animations by ANIMS_ index. The named SpriteAnim fields below are aliases for entries of
	/// this array.
	/// </summary>
	protected SpriteAnim[] anims;

	private SpriteAnim shineAnim;

	private SpriteAnim medalShineAnim;

	private SpriteAnim pearlShineAnim;

	private SpriteAnim redAnim;

	private SpriteAnim columnAnim;

	private SpriteAnim topWinnerAnim;

	private SpriteAnim topSecondAnim;

	/// <summary>
	/// callFunction ignores the next button until the current state has run longer than this.
	/// </summary>
	private static float loadingTimeFast = 50f;

	/// <summary>
	/// Horizontal slide of the multiplayer rows. STATE_MP_CHANGE_OUT drives it toward minus the
	/// screen width.
	/// </summary>
	private float xLoadOffset;

	/// <summary>
	/// Vertical slide applied to headlines and rows. States ease it back to 0, starting from
	/// yLoadOffsetStart (-600) or from 1200.
	/// </summary>
	private float yLoadOffset = -600f;

	private float yLoadOffsetStart = -600f;

	/// <summary>
	/// Common state duration: most timed states accept input or move on after this long.
	/// </summary>
	private float loadingTime = 500f;

	/// <summary>
	/// Length of the loading and loading-failure states. It also sets the camera shake length (this
	/// value plus 1000) and the boundaries of the three letter stages.
	/// </summary>
	private float loadingTimeStateFinished = 2500f;

	/// <summary>
	/// How long the new medal flies in before it snaps to its slot.
	/// </summary>
	private float medalInTime = 750f;

	private float newLoadingTime = 1000f;

	/// <summary>
	/// Alpha for the multiplayer row backs and the failure subtitle. The loading states raise it
	/// only to 0.2; later states take it to 1.
	/// </summary>
	private float fadeAlpha;

	private float redBarAlpha;

	/// <summary>
	/// When set, the shutdown state darkens the full screen through backSpriteAlpha.
	/// </summary>
	private bool shutdownGoBlack;

	/// <summary>
	/// Pending button action. callFunction stores the function number and starts callButtonTimer at
	/// shutdownTime; when the timer reaches zero, MenuUpdate calls callFunctionDelayed. A value of
	/// -1 means nothing is pending.
	/// </summary>
	private float callButtonTimer = -1f;

	private int callButtonRetainedIndex = -1;

	/// <summary>
	/// State that was current when the pending action was chosen. callFunctionDelayed branches on
	/// it because by the time it runs, the menu is in the shutdown state.
	/// </summary>
	private int callButtonState = -1;

	/// <summary>
	/// Horizontal gap between the score column and the total-points column in multiplayer.
	/// </summary>
	private float pointsAddX = 250f;

	/// <summary>
	/// Offset of the score column to the right of screen centre.
	/// </summary>
	private static float farRightColumnXAdd = 100f;

	/// <summary>
	/// Gap between a headline and its subtitle. playerPosYOfs is initialised from this field; that
	/// works because static field initialisers run in declaration order. Moving this declaration
	/// below playerPosYOfs would leave playerPosYOfs at 0.
	/// </summary>
	private static float subTitleYAdd = 130f;

	/// <summary>
	/// Default celebration length. confettiFullTimer is reset to it, or to a multiple of it when
	/// several players tie.
	/// </summary>
	private static float totalConfettiTime = 8000f;

	private static float playerPosYOfs = subTitleYAdd;

	/// <summary>
	/// Row spacing for multiplayer rows. A row's y is screen centre + 150 * (rank - 3) + 130, so
	/// rank 1 sits 170 above centre and rank 4 sits 280 below it.
	/// </summary>
	private static float playerPosYAdd = 150f;

	/// <summary>
	/// Interval between confetti bursts; resetMenu sets it to 30 in single player and 60 otherwise.
	/// </summary>
	private DelayTimer confettiTimer = new DelayTimer(30f);

	/// <summary>
	/// Total celebration window. Bursts, happy faces and crying faces only happen until it runs
	/// out.
	/// </summary>
	private DelayTimer confettiFullTimer = new DelayTimer(totalConfettiTime);

	/// <summary>
	/// Number of players sharing the top total after the points are tallied.
	/// </summary>
	private int tieCount;

	/// <summary>
	/// Function numbers carried by GenericButtonActioner and switched on in callFunction and
	/// callFunctionDelayed.
	/// </summary>
	public const int NEXT_BUTTON = 0;

	public const int RETRY_BUTTON = 1;

	public const int DONE_BUTTON = 2;

	public const int SKIP_BUTTON = 3;

	public const int RETRY_BUTTON_EASY = 4;

	public const int PUBLISH_BUTTON = 5;

	public const int BOOL_FAVORITE_BUTTON = 6;

	public const int BOOL_VOTE_BUTTON = 7;

	public const int BOOL_SUBSCRIBE_BUTTON = 8;

	public const int LEADERBOARD_BUTTON = 9;

	/// <summary>
	/// State numbers for this menu. Several checks compare ranges, such as 40 to 51 for the
	/// single-player rating view and above 13 for accepting input, so new values must be placed
	/// with those ranges in mind.
	/// </summary>
	public const int STATE_LOADING = 13;

	public const int STATE_CLAM_SPIT = 14;

	public const int STATE_CLAM_SPIT_BUTTON_WAIT = 15;

	public const int STATE_FAILURE = 26;

	public const int STATE_PEARL_SET = 27;

	public const int STATE_MEDAL = 28;

	public const int STATE_MP_WINNER_IN = 29;

	public const int STATE_MP_WINNER = 30;

	public const int STATE_MP_CHANGE_OUT = 31;

	public const int STATE_MP_CHANGE_IN = 32;

	public const int STATE_PEARL = 33;

	public const int STATE_MP_FINAL = 34;

	public const int STATE_LOADING_FAILURE = 35;

	public const int STATE_NEW_INTRO = 40;

	public const int STATE_NEW_MEDAL_IN = 41;

	public const int STATE_NEW_ENDING = 42;

	public const int STATE_NEW_MEDAL = 43;

	public const int STATE_NEW_LEVEL_OBJS = 44;

	public const int STATE_NEW_CLAM_SPIT = 45;

	public const int STATE_NEW_CLAM_SPIT_WAIT = 46;

	public const int STATE_NEW_PEARL = 47;

	public const int STATE_VIEW_BOSS_PEARL = 50;

	public const int STATE_VIEW_BOSS_PEARL_WAIT = 51;

	public const int STATE_WATCH_SUB = 52;

	/// <summary>
	/// Level time in seconds, as passed to SetInfo; -1 until set.
	/// </summary>
	public float timeTaken = -1f;

	public bool newBest = true;

	/// <summary>
	/// Time needed for the next medal, from FindMedalNextTime; -1 once gold has been reached.
	/// </summary>
	public float nextGoalTime = -1f;

	/// <summary>
	/// These flags choose which extra sparkle anchors UpdatePearlSparkles uses and which reward
	/// text the single-player view shows. resetMenu clears them.
	/// </summary>
	private bool didPearlAwardSP;

	private bool didLevelsAwardSP;

	private bool didBossAwardSP;

	/// <summary>
	/// Boss icon id awarded with the pearl, or -1. Only the 17-argument StartWin sets it.
	/// </summary>
	private int bossIconAwarded = -1;

	/// <summary>
	/// Story state to move to after this level, or -1. callFunction compares it with the saved
	/// story state.
	/// </summary>
	private int storySegment = -1;

	private string movieLevelName = string.Empty;

	/// <summary>
	/// Medal index 0 to 2. It is also used as an anims index and as an offset from the award sound
	/// ids.
	/// </summary>
	public int medalEarned;

	/// <summary>
	/// Whether the pearl headline and sparkles celebrate a new pearl. Multiplayer headlines are
	/// only drawn while it is set.
	/// </summary>
	private bool newPearlAwarded;

	/// <summary>
	/// Spacing between sparkle launches; the draw and update paths reset it after each launch.
	/// </summary>
	private DelayTimer sparkleTimer = new DelayTimer(80f);

	/// <summary>
	/// True only for screens opened by StartFailure. It selects the booing crowd sound and the
	/// balls-remaining text.
	/// </summary>
	private bool singlePlayerFailure;

	/// <summary>
	/// Copy of StartWin's mpTrue. It selects the multiplayer flow in drawing, updating and the next
	/// button.
	/// </summary>
	private bool MPTrue;

	protected FontDrawer fontDrawer2;

	/// <summary>
	/// State time captured when the clam head reaches its later states, used to stretch the
	/// slide-in lerp; -1 means not yet captured.
	/// </summary>
	private float loadOffsetTime = -1f;

	/// <summary>
	/// Divisor for the per-frame lerps. The fraction grows as currentStateTime / 25000, so at first
	/// each frame closes only a small share of the remaining gap.
	/// </summary>
	private float addedFadeTime = 25000f;

	/// <summary>
	/// Reset on entering the clam-spit states and advanced during the multiplayer clam and pearl
	/// states.
	/// </summary>
	private DelayTimer posUpdateTimer = new DelayTimer(30000f);

	/// <summary>
	/// Talking head that delivers the pearl. Its sparklesLaunched flag ends the clam-spit states.
	/// </summary>
	private TalkingHeadLevelStart clamHead;

	/// <summary>
	/// Set when the story segment marks the final ending, so the delayed next action starts the
	/// story helper.
	/// </summary>
	private bool showFinalEnding;

	private float backAlpha;

	/// <summary>
	/// Per-player arrays indexed by player number 0 to 3. playerRank is the place in this round and
	/// playerOverallRank the place on total points; both are 1-based.
	/// </summary>
	private Vec2[] playersPos = new Vec2[4];

	private int[] playerOverallRank = new int[4];

	private int[] playerRank = new int[4];

	private int[] playerPearls = new int[4];

	private int[] playerScore = new int[4];

	/// <summary>
	/// Fixed display names for each player slot.
	/// </summary>
	private string[] playerNames = new string[4];

	/// <summary>
	/// Localisation keys indexed by rank - 1.
	/// </summary>
	private string[] placeStrs = new string[]
	{
		"WIN_SCREEN_FIRST_PLACE",
		"WIN_SCREEN_SECOND_PLACE",
		"WIN_SCREEN_THIRD_PLACE",
		"WIN_SCREEN_FOURTH_PLACE"
	};

	/// <summary>
	/// Player numbers in finishing order for this round. StartFailure sets all four to -1.
	/// </summary>
	private int playerWinIndex1st;

	private int playerWinIndex2nd;

	private int playerWinIndex3rd;

	private int playerWinIndex4th;

	/// <summary>
	/// Player number and points of the leader on total points, found in STATE_PEARL_SET.
	/// </summary>
	private int playerWinIndexOverall;

	private int playerWinOverallPoints;

	/// <summary>
	/// Set when the match's final level ends in a tie, which switches the headline to the tie text.
	/// </summary>
	private bool isATie;

	/// <summary>
	/// Whether each placed player won a pearl. wonPearl1st decides whether single player goes on to
	/// the clam spit.
	/// </summary>
	private bool wonPearl1st;

	private bool wonPearl2nd;

	private bool wonPearl3rd;

	private bool wonPearl4th;

	/// <summary>
	/// Points added per place in StartWin, indexed by rank - 1: 1st gets 100, 2nd 60, 3rd 30 and
	/// 4th 10.
	/// </summary>
	private static int[] pointsForPlaces = new int[]
	{
		100,
		60,
		30,
		10
	};

	/// <summary>
	/// Grows on every update and rotates the shine sprites.
	/// </summary>
	private float shineAngle;

	/// <summary>
	/// One-shot request for the burst and flash. UpdatePearlSparkles clears it after firing.
	/// </summary>
	private bool doHitFlash;

	/// <summary>
	/// One animated letter per character of the loading message, created when SetState enters
	/// STATE_LOADING.
	/// </summary>
	private MenuWinLetter[] winText;

	/// <summary>
	/// Last constructed instance, assigned in the constructor.
	/// </summary>
	public static MenuWinScreen staticThis;

	/// <summary>
	/// In-flight flags and start times for the two leaderboard requests. MenuUpdate gives up after
	/// getLeadersTimeout seconds of Time.time and shows the error text.
	/// </summary>
	private bool isGettingLeaders;

	private bool isGettingLeadersFriends;

	private float getLeadersStart;

	private float getLeadersFriendsStart;

	private float getLeadersTimeout = 10f;

	/// <summary>
	/// Points at either the global list object or the friends list object, so the callbacks that
	/// fill those lists change what is drawn without reassigning this field.
	/// </summary>
	private List<LeaderboardEntry> leaderboardEntries = new List<LeaderboardEntry>();

	private List<LeaderboardEntry> globalLeaderboardEntries = new List<LeaderboardEntry>();

	private List<LeaderboardEntry> friendsLeaderboardEntries = new List<LeaderboardEntry>();

	/// <summary>
	/// Localisation key for a fetch error or an empty result; null while loading or after success.
	/// </summary>
	private string leaderboardError;

	private string leaderboardErrorStr = "WIN_SCREEN_LEADERBOARD_ERROR";

	private string leaderboardNoneStr = "WIN_SCREEN_LEADERBOARD_NONE";

	/// <summary>
	/// Cycles None, Global, Friends on each leaderboard press. It persists across screens because
	/// resetMenu does not reset it.
	/// </summary>
	private MenuWinScreen.LeaderboardState leaderboardState;

	/// <summary>
	/// Reusable actioner used to press the next button automatically when every player is
	/// CPU-controlled.
	/// </summary>
	private GenericButtonActioner buttonActHelp = new GenericButtonActioner(0);

	/// <summary>
	/// Set when a multiplayer match is heading to the final podium. While set, SetState ignores
	/// STATE_OFF and UpdateShutdown does not close the menu, so the delayed action can enter
	/// STATE_MP_FINAL.
	/// </summary>
	private bool goingToFinal;

	/// <summary>
	/// Boss world index plus one, stored statically when the ending screen hands control to the
	/// boss pearl view.
	/// </summary>
	public static int bossSimpleIndex = 0;

	/// <summary>
	/// Seeds each player with a rank equal to its slot and a default name, allocates the animation
	/// arrays, and sets this menu's drawing flags so the running game keeps drawing and updating
	/// behind it.
	/// </summary>
	public MenuWinScreen()
	{
		this.playersPos[0] = new Vec2(0f);
		this.playersPos[1] = new Vec2(0f);
		this.playersPos[2] = new Vec2(0f);
		this.playersPos[3] = new Vec2(0f);
		this.playerOverallRank[0] = 1;
		this.playerOverallRank[1] = 2;
		this.playerOverallRank[2] = 3;
		this.playerOverallRank[3] = 4;
		this.playerRank[0] = 1;
		this.playerRank[1] = 2;
		this.playerRank[2] = 3;
		this.playerRank[3] = 4;
		this.playerNames[0] = "Bow";
		this.playerNames[1] = "Sparky";
		this.playerNames[2] = "Lief";
		this.playerNames[3] = "Inja";
		this.anims = new SpriteAnim[MenuWinScreen.ANIMS_MAX];
		MenuWinScreen.spriteAnimShared = new SpriteAnimShared[MenuWinScreen.ANIMS_MAX];
		this.drawRunningGame = true;
		this.drawBackgroundSprite = false;
		this.centerBox = PigGameExpandBack.BOX_TYPE.PINK;
		this.centerBoxAutoPos = false;
		this.updateGame = true;
		MenuWinScreen.staticThis = this;
	}

	/// <summary>
	/// Changes state and applies the entry actions for the new state. Every call first stops
	/// confetti sounds and resets head size for all present players, so the previous state's
	/// effects end at each transition. A request for STATE_OFF is dropped while goingToFinal is
	/// set. After the switch, the next button is turned off whenever input is not accepted, so
	/// entry cases that clear acceptsInput also hide the button.
	/// </summary>
	public override void SetState(int newState)
	{
		if (newState == STATE_OFF && this.goingToFinal)
		{
			return;
		}
		for (int i = 0; i < MidGame.staticMidGame.playerList.Length; i++)
		{
			if (MidGame.staticMidGame.playerList[i] != null)
			{
				MidGame.staticMidGame.playerList[i].StopConfettiSound();
				MidGame.staticMidGame.playerList[i].pigHead.ResetHeadTargetSize();
			}
		}
		if (MidGame.verboseLog)
		{
			Debug.Log(string.Concat(new object[]
			{
				"MenuWinScreen SetState new: ",
				newState,
				" old: ",
				this.currentState,
				" time: ",
				this.currentStateTime
			}));
		}
		// The switch reads currentState after the base call, so it acts on whatever state the base
		// class settled on.
		base.SetState(newState);
		switch (this.currentState)
		{
		case STATE_OFF:
			this.redBarAlpha = 0f;
			this.acceptsInput = false;
			this.clamHead.SetState(TalkingHeadLevelStart.STATES_LEVELSTART_OFF);
			this.clamHead.doesUpdateLerp = true;
			break;
		// Creates one animated letter per character of the loading message, snaps the clam head
		// off-screen, places the happy pig, and shakes the camera for the whole loading time plus
		// 1000.
		case STATE_LOADING:
		{
			MenuWinLetter.Start();
			this.winText = new MenuWinLetter[MenuWinLetter.MessageLength()];
			for (int j = 0; j < MenuWinLetter.MessageLength(); j++)
			{
				this.winText[j] = new MenuWinLetter();
				this.winText[j].Launch(j);
			}
			MidGame.hudObj.DoLevelWrap();
			this.acceptsInput = false;
			this.xLoadOffset = 0f;
			this.yLoadOffset = this.yLoadOffsetStart;
			this.fadeAlpha = 0f;
			this.redBarAlpha = 0f;
			this.clamHead.SetState(TalkingHeadLevelStart.STATES_LEVELSTART_OFF);
			this.clamHead.doesUpdateLerp = true;
			this.clamHead.SnapToTarget();
			WinScreen.happyPig.pos.@set((double)CalnoLioBase.GameWidth * 0.5, (double)CalnoLioBase.GameHeight * 0.4);
			this.newPearlAwarded = true;
			PigGameBase.camera2D.CameraShake(this.loadingTimeStateFinished + 1000f, 10f);
			break;
		}
		// Booing for a failure, cheering otherwise. newPearlAwarded holds only if the first-place
		// player won a pearl and is either player 0 or in a multiplayer level.
		case STATE_CLAM_SPIT:
			this.posUpdateTimer.reset();
			if (this.singlePlayerFailure)
			{
				PigGameObj.PlaySound(MidGame.CROWD_BOOH_SOUND);
			}
			else
			{
				PigGameObj.PlaySound(MidGame.CROWD_SOUND);
			}
			this.clamHead.SetState(TalkingHeadLevelStart.STATES_WINSCREEN_START);
			if ((this.playerWinIndex1st == 0 || MidGame.CurrentLevel().MultiplayerActive()) && this.wonPearl1st)
			{
				this.newPearlAwarded = true;
			}
			else
			{
				this.newPearlAwarded = false;
			}
			break;
		// Shows the layout fully: offsets at zero, alphas at one.
		case STATE_CLAM_SPIT_BUTTON_WAIT:
			this.xLoadOffset = 0f;
			this.yLoadOffset = 0f;
			this.fadeAlpha = 1f;
			this.redBarAlpha = 1f;
			break;
		case STATE_FAILURE:
			MidGame.hudObj.DoLevelWrap();
			this.acceptsInput = false;
			this.xLoadOffset = 0f;
			this.yLoadOffset = 0f;
			this.fadeAlpha = 0f;
			this.redBarAlpha = 1f;
			this.loadOffsetTime = 0f;
			break;
		// Multiplayer pearl award and ranking. A tie pearl is stored under an index past the
		// normal levels (MAX_LEVEL_COUNT plus the tie count), so each tie gets its own slot.
		// Otherwise the pearl is stored under the touched node's index.
		case STATE_PEARL_SET:
			if (this.MPTrue)
			{
				if (MidGame.GetPlayerProgressMP().isATie)
				{
					MidGame.GetPlayerProgressMP().AddToPearls(this.playerWinIndex1st, LevelNodeEditor.MAX_LEVEL_COUNT + MidGame.GetPlayerProgressMP().GetTies());
					MidGame.GetPlayerProgressMP().AddTieMatch();
				}
				else if (MidGame.currentTouchLevelNode != null)
				{
					MidGame.GetPlayerProgressMP().AddToPearls(this.playerWinIndex1st, MidGame.currentTouchLevelNode.lastLevelNodeIndex);
				}
				// The tie is rechecked for the headline only after the group's last level.
				if (MidGame.staticMidGame.LastLevelInGroupPlayed() && MidGame.staticMidGame.CurrentLevelNodeLastLevel())
				{
					this.isATie = MidGame.GetPlayerProgressMP().FindTie();
				}
				MidGame.staticMidGame.playerList[this.playerWinIndex1st].WinCountIncrement();
				this.playerPearls[this.playerWinIndex1st]++;
				// winnersByPoints lists player numbers best first, so writing k + 1 into each
				// listed player's slot turns the order into ranks.
				int[] winnersByPoints = MidGame.GetPlayerProgressMP().FindAllWinnersByPoints();
				for (int k = 0; k < 4; k++)
				{
					this.playerOverallRank[winnersByPoints[k]] = k + 1;
				}
				// Finds the top total. Because the test is >=, a later player replaces an earlier
				// one with an equal total: with totals 100, 160, 160, 40, playerWinIndexOverall
				// becomes 2 and tieCount becomes 2.
				int bestPoints = 0;
				this.playerWinIndexOverall = -1;
				this.playerWinOverallPoints = 0;
				int[] totalPoints = MidGame.GetPlayerProgressMP().totalPoints;
				for (int l = 0; l < totalPoints.Length; l++)
				{
					if (totalPoints[l] >= bestPoints)
					{
						bestPoints = totalPoints[l];
						this.playerWinIndexOverall = l;
					}
				}
				this.playerWinOverallPoints = bestPoints;
				this.tieCount = 0;
				for (int m = 0; m < totalPoints.Length; m++)
				{
					if (totalPoints[m] == this.playerWinOverallPoints)
					{
						this.tieCount++;
					}
				}
				// Each tied leader adds a full confetti window: two tied leaders make it 2 * 8000
				// = 16000.
				if (this.tieCount > 1)
				{
					this.confettiFullTimer.reset((float)this.tieCount * MenuWinScreen.totalConfettiTime);
				}
				else
				{
					this.confettiFullTimer.reset(MenuWinScreen.totalConfettiTime);
				}
			}
			this.xLoadOffset = 0f;
			this.yLoadOffset = 0f;
			this.fadeAlpha = 1f;
			this.doHitFlash = true;
			break;
		case STATE_MEDAL:
			this.doHitFlash = true;
			this.xLoadOffset = 0f;
			this.yLoadOffset = 0f;
			this.fadeAlpha = 1f;
			break;
		// A shutdown with shutdownGoBlack starts fully dark; MenuUpdate then recomputes the
		// darkness each frame.
		case STATE_SHUTDOWN:
			if (this.shutdownGoBlack)
			{
				this.backSpriteAlpha = 1f;
				MidGame.staticMidGame.SetFullScreenDark(this.backSpriteAlpha);
			}
			break;
		// Same setup as STATE_LOADING, without the letters and the camera shake.
		case STATE_LOADING_FAILURE:
			MidGame.hudObj.DoLevelWrap();
			this.acceptsInput = false;
			this.xLoadOffset = 0f;
			this.yLoadOffset = this.yLoadOffsetStart;
			this.fadeAlpha = 0f;
			this.redBarAlpha = 0f;
			this.clamHead.SetState(TalkingHeadLevelStart.STATES_LEVELSTART_OFF);
			this.clamHead.SnapToTarget();
			WinScreen.happyPig.pos.@set((double)CalnoLioBase.GameWidth * 0.5, (double)CalnoLioBase.GameHeight * 0.4);
			this.newPearlAwarded = true;
			break;
		// Rows start 1200 below their places and slide up; MenuDraw decides when each row locks
		// into place.
		case STATE_MP_WINNER_IN:
			PigGameObj.PlaySound(MidGame.AWARD_FIRST_SOUND);
			this.acceptsInput = false;
			this.xLoadOffset = 0f;
			this.yLoadOffset = 1200f;
			this.fadeAlpha = 1f;
			this.loadOffsetTime = 0f;
			break;
		case STATE_MP_WINNER:
			this.backAlpha = 1f;
			this.acceptsInput = false;
			this.xLoadOffset = 0f;
			this.yLoadOffset = 0f;
			this.fadeAlpha = 1f;
			this.loadOffsetTime = 0f;
			break;
		case STATE_MP_CHANGE_OUT:
			this.acceptsInput = false;
			break;
		case STATE_MP_CHANGE_IN:
			PigGameObj.PlaySound(MidGame.AWARD_SECOND_SOUND);
			this.acceptsInput = false;
			break;
		// The final podium restarts the confetti window at the single default length.
		case STATE_MP_FINAL:
			this.acceptsInput = false;
			this.yLoadOffset = 0f;
			this.confettiFullTimer.reset(MenuWinScreen.totalConfettiTime);
			break;
		// Single-player clam sequence: marks the pearl award for the sparkles, then starts the
		// pearl music and the clam animation.
		case STATE_NEW_CLAM_SPIT:
			this.acceptsInput = false;
			this.didPearlAwardSP = true;
			this.posUpdateTimer.reset();
			PigGameObj.PlaySound(MidGame.CROWD_SOUND);
			MusicManager.StartPearlMusic();
			this.clamHead.SetState(TalkingHeadLevelStart.STATES_WINSCREEN_START);
			break;
		// Award sounds are numbered consecutively from the first sound id, so adding medalEarned
		// (0 to 2) picks the medal's sound. The medal starts outside the screen at 1.2 times its
		// width and height and heads for the screen centre until the draw code supplies its slot.
		case STATE_NEW_MEDAL_IN:
			PigGameObj.PlaySound(MidGame.AWARD_FIRST_SOUND + this.medalEarned);
			this.yLoadOffset = 0f;
			this.newMedalPos.@set(1.2f * (float)CalnoLioBase.GameWidth, 1.2f * (float)CalnoLioBase.GameHeight);
			this.newMedalEndPos.@set(0.5f * (float)CalnoLioBase.GameWidth, 0.5f * (float)CalnoLioBase.GameHeight);
			break;
		// The medal has landed: set up a burst at the medal's sparkle anchor.
		case STATE_NEW_MEDAL:
			PigGameObj.PlaySound(MidGame.NEW_AWARD_FIRST_SOUND + this.medalEarned);
			this.sparklePosExplode.@set(this.sparklePosMedal);
			this.acceptsInput = false;
			this.doHitFlash = true;
			this.yLoadOffset = 0f;
			break;
		case STATE_NEW_LEVEL_OBJS:
			PigGameObj.PlaySoundRand(MidGame.MENU_KNOCK_SOUND1, 3);
			this.acceptsInput = false;
			this.doHitFlash = true;
			this.didLevelsAwardSP = true;
			break;
		case STATE_NEW_CLAM_SPIT_WAIT:
			break;
		case STATE_NEW_PEARL:
			this.sparklePosExplode.@set(this.sparklePosPearl);
			this.acceptsInput = false;
			this.doHitFlash = true;
			this.didPearlAwardSP = true;
			break;
		case STATE_NEW_INTRO:
			this.acceptsInput = false;
			this.fadeAlpha = 1f;
			this.redBarAlpha = 1f;
			break;
		case STATE_NEW_ENDING:
			this.ToggleAcceptsInput(true);
			break;
		// The boss pearl view hides the leaderboard and next buttons while its intro runs. The
		// wait state turns next back on and disables both retry buttons.
		case STATE_VIEW_BOSS_PEARL:
			this.leaderboardButton.DoOff();
			this.acceptsInput = false;
			this.nextButton.DoOff();
			break;
		case STATE_VIEW_BOSS_PEARL_WAIT:
			this.leaderboardButton.DoOff();
			this.retryButton.active = false;
			this.retryButtonEasy.active = false;
			this.acceptsInput = true;
			this.nextButton.DoActive();
			break;
		}
		// Any state that does not accept input also hides the next button.
		if (!this.acceptsInput)
		{
			this.nextButton.DoOff();
		}
	}

	/// <summary>
	/// Runs the base startup, then forces the pink centre box.
	/// </summary>
	public override void DoStartup()
	{
		base.DoStartup();
		this.centerBox = PigGameExpandBack.BOX_TYPE.PINK;
	}

	/// <summary>
	/// Without a transition, the submenu opens at once and STATE_WATCH_SUB ends the level when it
	/// closes. With a transition, the submenu is remembered and UpdateShutdown opens it after the
	/// shutdown has run.
	/// </summary>
	public override void setSubMenuDoShutdown(MenuBase newSubMenu)
	{
		if (this.doesTransition)
		{
			this.waitingSubMenu = newSubMenu;
			this.SetState(STATE_SHUTDOWN_PRE);
		}
		else
		{
			this.waitingSubMenu = null;
			this.SetState(STATE_WATCH_SUB);
			if (newSubMenu != null)
			{
				this.setSubMenu(newSubMenu);
			}
		}
	}

	/// <summary>
	/// Once shutdownTime has passed, a waiting submenu turns this menu off and takes over. With no
	/// waiting submenu, the current menu is cleared unless goingToFinal keeps it open for the final
	/// podium.
	/// </summary>
	public override void UpdateShutdown(FrameTime frameTime)
	{
		if ((float)this.currentStateTime > this.shutdownTime)
		{
			if (this.waitingSubMenu != null)
			{
				this.SetState(STATE_OFF);
				this.setSubMenu(this.waitingSubMenu);
				this.waitingSubMenu = null;
			}
			else if (!this.goingToFinal)
			{
				MidGame.staticMidGame.setCurrentMenu(null);
			}
		}
	}

	/// <summary>
	/// Loads each sheet only while its field is null, so repeated calls reuse the loaded sheets.
	/// The menu and medal fields load the same image as two separate sheets.
	/// </summary>
	public static void StaticLoad()
	{
		if (MenuWinScreen.spriteSheet == null)
		{
			MenuWinScreen.spriteSheet = new SpriteSheet("data/menuart.png");
		}
		if (MenuWinScreen.medalSheet == null)
		{
			MenuWinScreen.medalSheet = new SpriteSheet("data/menuart.png");
		}
		if (MenuWinScreen.playerSheet == null)
		{
			MenuWinScreen.playerSheet = new SpriteSheet("data/playeranims.png");
		}
	}

	/// <summary>
	/// Returns the screen to a blank start before each win or failure. The background boxes
	/// collapse to a quarter of the screen at the centre and turn transparent, award flags and
	/// pending button actions are cleared, the story character is reset for the boss view, and the
	/// confetti timers restart. Both leaderboard lists are cleared, and for single-player core
	/// levels with a list already visible, a fresh fetch for that list starts.
	/// </summary>
	public override void resetMenu()
	{
		base.resetMenu();
		this.centerBox = PigGameExpandBack.BOX_TYPE.PINK;
		this.drawBackgroundSprite = false;
		this.goingToFinal = false;
		this.showFinalEnding = false;
		base.resetMenu();
		MidGame.backAreaPink.SetAlpha(0f);
		MidGame.backAreaPink.DrawOffset((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f);
		MidGame.backAreaPink.setSize((float)CalnoLioBase.GameWidth * 0.25f, (float)CalnoLioBase.GameHeight * 0.25f);
		MidGame.backAreaYellow.SetAlpha(0f);
		MidGame.backAreaYellow.DrawOffset((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f);
		MidGame.backAreaYellow.setSize((float)CalnoLioBase.GameWidth * 0.25f, (float)CalnoLioBase.GameHeight * 0.25f);
		this.isATie = false;
		this.bossIconAwarded = -1;
		this.clamHead.bossIcon = -1;
		this.callButtonTimer = 0f;
		this.callButtonRetainedIndex = -1;
		this.callButtonState = -1;
		this.didPearlAwardSP = false;
		this.didLevelsAwardSP = false;
		this.didBossAwardSP = false;
		this.newPearlAwarded = false;
		this.didPearlAwardSP = false;
		this.centerBox = PigGameExpandBack.BOX_TYPE.NONE;
		MidGame.backAreaYellow.SetAlpha(0f);
		MidGame.backAreaPink.SetAlpha(0f);
		MenuSoloStart.movieBow.pos.@set((float)CalnoLioBase.GameWidth * 0.65f, (float)CalnoLioBase.GameHeight * 0.4f);
		MenuSoloStart.movieBow.PrincessVersion(false);
		MenuSoloStart.movieBow.GlassesVersion(true);
		MenuSoloStart.movieBow.backLightOn = false;
		MenuSoloStart.movieBow.SetAimDown();
		MenuSoloStart.movieBow.Alpha(1f);
		// Single player bursts every 30; other modes every 60.
		this.confettiFullTimer.reset(MenuWinScreen.totalConfettiTime);
		if (MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.SINGLE_PLAYER)
		{
			this.confettiTimer.reset(30f);
		}
		else
		{
			this.confettiTimer.reset(60f);
		}
		// Clearing here forces a new fetch for the new level, because callFunction only fetches
		// when a list is empty.
		this.globalLeaderboardEntries.Clear();
		this.friendsLeaderboardEntries.Clear();
		if (PigEatBallGame.staticThis.gameSettings.enableLeaderboards && MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.SINGLE_PLAYER)
		{
			// Custom levels, challenges and playlists are excluded; only core levels fetch.
			if (MidGame.launchLevelType != MidGame.LAUNCH_TYPE.CUSTOM_LEVELS && MidGame.launchLevelType != MidGame.LAUNCH_TYPE.CHALLENGE && MidGame.launchLevelType != MidGame.LAUNCH_TYPE.PLAYLIST)
			{
				if (MidGame.launchLevelType == MidGame.LAUNCH_TYPE.CORE_LEVELS)
				{
					if (this.leaderboardState == MenuWinScreen.LeaderboardState.Friends)
					{
						this.leaderboardEntries = this.friendsLeaderboardEntries;
						if (!this.isGettingLeadersFriends)
						{
							this.isGettingLeadersFriends = true;
							this.leaderboardError = null;
							this.getLeadersFriendsStart = Time.time;
							PigEatBallGame.Leaderboard.GetLeadersFriends(MidGame.CurrentLevel().levelFileName, new LeaderboardManager.OnGotLeaders(this.OnGotLeadersFriends));
						}
					}
					else if (this.leaderboardState == MenuWinScreen.LeaderboardState.Global)
					{
						this.leaderboardEntries = this.globalLeaderboardEntries;
						if (!this.isGettingLeaders)
						{
							this.isGettingLeaders = true;
							this.leaderboardError = null;
							this.getLeadersStart = Time.time;
							PigEatBallGame.Leaderboard.GetLeaders(MidGame.CurrentLevel().levelFileName, new LeaderboardManager.OnGotLeaders(this.OnGotLeaders));
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Callback for the global fetch. Null means failure and shows the error key, an empty array
	/// shows the no-entries key, and otherwise the entries are copied in. Because
	/// leaderboardEntries may reference this same list, filling it updates the display directly.
	/// </summary>
	private void OnGotLeaders(LeaderboardEntry[] leaders)
	{
		Debug.Log(leaders);
		this.globalLeaderboardEntries.Clear();
		if (leaders == null)
		{
			this.leaderboardError = this.leaderboardErrorStr;
		}
		else if (leaders.Length == 0)
		{
			this.leaderboardError = this.leaderboardNoneStr;
		}
		else
		{
			this.globalLeaderboardEntries.AddRange(leaders);
		}
		this.isGettingLeaders = false;
	}

	/// <summary>
	/// Same handling for the friends fetch, filling the friends list.
	/// </summary>
	private void OnGotLeadersFriends(LeaderboardEntry[] leaders)
	{
		Debug.Log(leaders);
		this.friendsLeaderboardEntries.Clear();
		if (leaders == null)
		{
			this.leaderboardError = this.leaderboardErrorStr;
		}
		else if (leaders.Length == 0)
		{
			this.leaderboardError = this.leaderboardNoneStr;
		}
		else
		{
			this.friendsLeaderboardEntries.AddRange(leaders);
		}
		this.isGettingLeadersFriends = false;
	}

	/// <summary>
	/// Creates and preloads the publish submenu before this menu's content, because LoadContent
	/// passes publishMenu to the publish button's actioner.
	/// </summary>
	public override IEnumerator PreLoadContent()
	{
		yield return base.PreLoadContent();
		this.publishMenu = new MenuPublishLevel();
		yield return this.publishMenu.PreLoadContent();
		this.publishMenu.setParentMenu(this);
		this.publishMenu.LoadContent();
		yield break;
	}

	/// <summary>
	/// Builds the fonts, the clam head (parked right of the screen), the button manager anchored at
	/// 90% height, all buttons and every animation. Each animation is created at its ANIMS_ index
	/// in anims and started, and the shortcut fields alias the shine, column and number entries.
	/// frameWidth and frameHeight carry over between blocks, so any new block with a different
	/// frame size must set them itself.
	/// </summary>
	public override void LoadContent()
	{
		base.LoadContent();
		this.fontDrawer2 = new FontDrawer(MidGame.talkFont);
		this.clamHead = new TalkingHeadLevelStart(0, 0);
		this.clamHead.pos.@set((float)CalnoLioBase.GameWidth * 1.3f, (float)CalnoLioBase.GameHeight * 0.5f - 100f);
		this.buttonManager = new ButtonPositionManager(this);
		this.buttonManager.setSpacing(0f, 0f);
		this.buttonManager.DrawOffset().@set((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.9f);
		this.buttonManager.alignment = 5;
		this.disguiseIcons = new PigDisguiseIcons();
		this.disguiseIcons.LoadContent();
		this.powerupArt = new PowerupBase();
		this.powerupArt.LoadContent();
		this.centerPiecePink = new SpriteObjNew(PigGameBase.mainSpriteImage, "pink center");
		// Each button carries its function number through a GenericButtonActioner, except publish,
		// which opens the publish submenu.
		this.nextButton = new PigGameButton(this, "WIN_SCREEN_NEXT_BUTTON", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(NEXT_BUTTON), 0);
		this.retryButton = new PigGameButton(this, "WIN_SCREEN_RETRY_BUTTON", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(RETRY_BUTTON), 0);
		this.retryButtonEasy = new PigGameButton(this, "WIN_SCREEN_EASY_MODE_BUTTON", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(RETRY_BUTTON_EASY), 0);
		this.doneButton = new PigGameButton(this, "WIN_SCREEN_DONE_BUTTON", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(DONE_BUTTON), 0);
		this.skipButton = new PigGameButton(this, "WIN_SCREEN_SKIP_BUTTON", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(SKIP_BUTTON), 0);
		this.publishButton = new PigGameButton(this, "WIN_SCREEN_PUBLISH_BUTTON", new FontDrawer(PigGameBase.spriteFont), new GoToMenuActioner(this.publishMenu), 0);
		this.leaderboardButton = new PigGameButton(this, "WIN_SCREEN_LEADERBOARD_GLOBAL", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(LEADERBOARD_BUTTON), 0);
		this.leaderboardState = MenuWinScreen.LeaderboardState.None;
		// Picks the label from leaderboardState; here the state is always None, which gives the
		// show label.
		this.leaderboardButton.setName((this.leaderboardState != MenuWinScreen.LeaderboardState.None) ? ((this.leaderboardState != MenuWinScreen.LeaderboardState.Global) ? "WIN_SCREEN_LEADERBOARD_HIDE" : "WIN_SCREEN_LEADERBOARD_FRIENDS") : "WIN_SCREEN_LEADERBOARD_SHOW");
		this.favoriteButton = new PigGameButtonBool(this, "WIN_SCREEN_FAVORITE_BUTTON", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(BOOL_FAVORITE_BUTTON), 0);
		this.favoriteButton.LoadContent();
		this.voteButton = new PigGameButtonBool(this, "WIN_SCREEN_VOTE_UP_BUTTON", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(BOOL_VOTE_BUTTON), 0);
		this.voteButton.LoadContent();
		this.subscribeButton = new PigGameButtonBool(this, "WIN_SCREEN_SUBSCRIBE_BUTTON", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(BOOL_SUBSCRIBE_BUTTON), 0);
		this.subscribeButton.LoadContent();
		// Default layout only; ResetButtonsWin and ResetButtonsFail rebuild the list for each
		// screen.
		this.addButton(this.nextButton);
		this.addButton(this.retryButton);
		this.addButton(this.retryButtonEasy);
		this.addButton(this.doneButton);
		this.addButton(this.skipButton);
		this.SetFirstButton(this.nextButton);
		this.LinkAllButtonsVertically();
		this.SetAllButtonsActive();
		// The medal indices double as medal values, so these three blocks must stay in the order
		// MEDAL_BRONZE, MEDAL_SILVER, MEDAL_GOLD.
		int animIndex = MenuWinScreen.ANIMS_MEDAL_BRONZE;
		int frameWidth = 96;
		int frameHeight = 160;
		this.anims[animIndex] = new SpriteAnim(MenuWinScreen.spriteAnimShared[animIndex], animIndex, true, MenuWinScreen.medalSheet, frameWidth, frameHeight, 0, new Point(1856, 1280), 1, this.animTimePerFrame);
		this.anims[animIndex].PlayAnim(this.playSpeed);
		animIndex = MenuWinScreen.ANIMS_MEDAL_SILVER;
		this.anims[animIndex] = new SpriteAnim(MenuWinScreen.spriteAnimShared[animIndex], animIndex, true, MenuWinScreen.medalSheet, frameWidth, frameHeight, 0, new Point(1952, 1120), 1, this.animTimePerFrame);
		this.anims[animIndex].PlayAnim(this.playSpeed);
		animIndex = MenuWinScreen.ANIMS_MEDAL_GOLD;
		this.anims[animIndex] = new SpriteAnim(MenuWinScreen.spriteAnimShared[animIndex], animIndex, true, MenuWinScreen.medalSheet, frameWidth, frameHeight, 0, new Point(1856, 1120), 1, this.animTimePerFrame);
		this.anims[animIndex].PlayAnim(this.playSpeed);
		animIndex = MenuWinScreen.ANIMS_MEDAL_BACK;
		this.anims[animIndex] = new SpriteAnim(MenuWinScreen.spriteAnimShared[animIndex], animIndex, true, MenuWinScreen.medalSheet, frameWidth, frameHeight, 0, new Point(1952, 1280), 1, this.animTimePerFrame);
		this.anims[animIndex].PlayAnim(this.playSpeed);
		frameWidth = 96;
		frameHeight = 96;
		animIndex = MenuWinScreen.ANIMS_MEDAL_SHINE;
		this.anims[animIndex] = new SpriteAnim(MenuWinScreen.spriteAnimShared[animIndex], animIndex, true, MenuWinScreen.medalSheet, frameWidth, frameHeight, 0, new Point(1664, 1952), 4, this.animTimePerFrame);
		this.medalShineAnim = this.anims[animIndex];
		this.medalShineAnim.PlayAnim(this.playSpeed);
		animIndex = MenuWinScreen.ANIMS_PEARL_BIG;
		this.anims[animIndex] = new SpriteAnim(MenuWinScreen.spriteAnimShared[animIndex], animIndex, true, MenuWinScreen.medalSheet, frameWidth, frameHeight, 0, new Point(1184, 1952), 1, this.animTimePerFrame);
		this.anims[animIndex].PlayAnim(this.playSpeed);
		animIndex = MenuWinScreen.ANIMS_PEARL_BACK;
		this.anims[animIndex] = new SpriteAnim(MenuWinScreen.spriteAnimShared[animIndex], animIndex, true, MenuWinScreen.medalSheet, frameWidth, frameHeight, 0, new Point(1088, 1952), 1, this.animTimePerFrame);
		this.anims[animIndex].PlayAnim(this.playSpeed);
		animIndex = MenuWinScreen.ANIMS_PEARL_BIG_SHINE;
		this.anims[animIndex] = new SpriteAnim(MenuWinScreen.spriteAnimShared[animIndex], animIndex, true, MenuWinScreen.medalSheet, frameWidth, frameHeight, 0, new Point(1280, 1952), 4, this.animTimePerFrame);
		this.pearlShineAnim = this.anims[animIndex];
		this.pearlShineAnim.PlayAnim(this.playSpeed);
		animIndex = MenuWinScreen.ANIMS_RED_BLOCKS;
		frameWidth = 480;
		frameHeight = 128;
		this.anims[animIndex] = new SpriteAnim(MenuWinScreen.spriteAnimShared[animIndex], animIndex, true, MenuWinScreen.spriteSheet, frameWidth, frameHeight, 0, new Point(0, 1376), 1, this.animTimePerFrame);
		this.redAnim = this.anims[animIndex];
		this.redAnim.PlayAnim(this.playSpeed);
		animIndex = MenuWinScreen.ANIMS_COLUMN;
		frameWidth = 32;
		frameHeight = 208;
		this.anims[animIndex] = new SpriteAnim(MenuWinScreen.spriteAnimShared[animIndex], animIndex, true, MenuWinScreen.spriteSheet, frameWidth, frameHeight, 0, new Point(1632, 560), 1, this.animTimePerFrame);
		this.columnAnim = this.anims[animIndex];
		this.columnAnim.PlayAnim(this.playSpeed);
		animIndex = MenuWinScreen.ANIMS_WINNER_TOP;
		frameWidth = 96;
		frameHeight = 64;
		this.anims[animIndex] = new SpriteAnim(MenuWinScreen.spriteAnimShared[animIndex], animIndex, true, MenuWinScreen.spriteSheet, frameWidth, frameHeight, 0, new Point(1728, 544), 1, this.animTimePerFrame);
		this.topWinnerAnim = this.anims[animIndex];
		this.topWinnerAnim.PlayAnim(this.playSpeed);
		animIndex = MenuWinScreen.ANIMS_SECOND_TOP;
		frameWidth = 64;
		frameHeight = 64;
		this.anims[animIndex] = new SpriteAnim(MenuWinScreen.spriteAnimShared[animIndex], animIndex, true, MenuWinScreen.spriteSheet, frameWidth, frameHeight, 0, new Point(1664, 544), 1, this.animTimePerFrame);
		this.topSecondAnim = this.anims[animIndex];
		this.topSecondAnim.PlayAnim(this.playSpeed);
		// The number sprites sit side by side on the sheet, one frame width apart, and 1664 +
		// numIndex * 32 steps through them.
		int numIndex = 0;
		animIndex = MenuWinScreen.ANIMS_COLUMN_NUM_1;
		frameWidth = 32;
		frameHeight = 32;
		this.anims[animIndex] = new SpriteAnim(MenuWinScreen.spriteAnimShared[animIndex], animIndex, true, MenuWinScreen.spriteSheet, frameWidth, frameHeight, 0, new Point(1664, 608), 1, this.animTimePerFrame);
		this.numAnims[numIndex] = this.anims[animIndex];
		this.numAnims[numIndex].PlayAnim(this.playSpeed);
		numIndex++;
		animIndex = MenuWinScreen.ANIMS_COLUMN_NUM_2;
		frameWidth = 32;
		frameHeight = 32;
		this.anims[animIndex] = new SpriteAnim(MenuWinScreen.spriteAnimShared[animIndex], animIndex, true, MenuWinScreen.spriteSheet, frameWidth, frameHeight, 0, new Point(1664 + numIndex * 32, 608), 1, this.animTimePerFrame);
		this.numAnims[numIndex] = this.anims[animIndex];
		this.numAnims[numIndex].PlayAnim(this.playSpeed);
		numIndex++;
		animIndex = MenuWinScreen.ANIMS_COLUMN_NUM_3;
		frameWidth = 32;
		frameHeight = 32;
		this.anims[animIndex] = new SpriteAnim(MenuWinScreen.spriteAnimShared[animIndex], animIndex, true, MenuWinScreen.spriteSheet, frameWidth, frameHeight, 0, new Point(1664 + numIndex * 32, 608), 1, this.animTimePerFrame);
		this.numAnims[numIndex] = this.anims[animIndex];
		this.numAnims[numIndex].PlayAnim(this.playSpeed);
		numIndex++;
		animIndex = MenuWinScreen.ANIMS_SHINE;
		frameWidth = 96;
		frameHeight = 96;
		this.anims[animIndex] = new SpriteAnim(MenuWinScreen.spriteAnimShared[animIndex], animIndex, true, MenuWinScreen.spriteSheet, frameWidth, frameHeight, 0, new Point(0, 1280), 1, this.animTimePerFrame);
		this.shineAnim = this.anims[animIndex];
		this.shineAnim.PlayAnim(this.playSpeed);
		animIndex = MenuWinScreen.ANIMS_PEARL;
		frameWidth = 64;
		frameHeight = 64;
		this.anims[animIndex] = new SpriteAnim(MenuWinScreen.spriteAnimShared[animIndex], animIndex, true, MenuWinScreen.spriteSheet, frameWidth, frameHeight, 0, new Point(418, 1312), 1, this.animTimePerFrame);
		this.anims[animIndex].PlayAnim(this.playSpeed);
		frameWidth = 48;
		frameHeight = 48;
		// Boss icons lie in one row on the sheet, i * 48 along x, and are stored at consecutive
		// indices from ANIMS_WORLD1_BOSS.
		for (int i = 0; i < MenuWinScreen.MAX_BOSS_ICONS; i++)
		{
			animIndex = MenuWinScreen.ANIMS_WORLD1_BOSS + i;
			this.anims[animIndex] = new SpriteAnim(MenuWinScreen.spriteAnimShared[animIndex], animIndex, true, MenuWinScreen.playerSheet, frameWidth, frameHeight, 0, new Point(i * frameWidth, 896), 1, this.animTimePerFrame);
			this.anims[animIndex].PlayAnim(this.playSpeed);
		}
		animIndex = MenuWinScreen.ANIMS_MP_BACK;
		frameWidth = 704;
		frameHeight = 64;
		this.anims[animIndex] = new SpriteAnim(MenuWinScreen.spriteAnimShared[animIndex], animIndex, true, MenuWinScreen.spriteSheet, frameWidth, frameHeight, 0, new Point(0, 1920), 1, this.animTimePerFrame);
		this.anims[animIndex].PlayAnim(this.playSpeed);
		animIndex = MenuWinScreen.ANIMS_MP_BACK_OVERALL;
		frameWidth = 704;
		frameHeight = 64;
		this.anims[animIndex] = new SpriteAnim(MenuWinScreen.spriteAnimShared[animIndex], animIndex, true, MenuWinScreen.spriteSheet, frameWidth, frameHeight, 0, new Point(0, 1984), 1, this.animTimePerFrame);
		this.anims[animIndex].PlayAnim(this.playSpeed);
		animIndex = MenuWinScreen.ANIMS_MP_P1;
		frameWidth = 32;
		frameHeight = 32;
		this.anims[animIndex] = new SpriteAnim(MenuWinScreen.spriteAnimShared[animIndex], animIndex, true, MenuWinScreen.playerSheet, frameWidth, frameHeight, 0, new Point(0, 64), 1, this.animTimePerFrame);
		this.anims[animIndex].PlayAnim(this.playSpeed);
		animIndex = MenuWinScreen.ANIMS_MP_P2;
		this.anims[animIndex] = new SpriteAnim(MenuWinScreen.spriteAnimShared[animIndex], animIndex, true, MenuWinScreen.playerSheet, frameWidth, frameHeight, 0, new Point(0, 128), 1, this.animTimePerFrame);
		this.anims[animIndex].PlayAnim(this.playSpeed);
		animIndex = MenuWinScreen.ANIMS_MP_P3;
		this.anims[animIndex] = new SpriteAnim(MenuWinScreen.spriteAnimShared[animIndex], animIndex, true, MenuWinScreen.playerSheet, frameWidth, frameHeight, 0, new Point(32, 128), 1, this.animTimePerFrame);
		this.anims[animIndex].PlayAnim(this.playSpeed);
		animIndex = MenuWinScreen.ANIMS_MP_P4;
		this.anims[animIndex] = new SpriteAnim(MenuWinScreen.spriteAnimShared[animIndex], animIndex, true, MenuWinScreen.playerSheet, frameWidth, frameHeight, 0, new Point(64, 128), 1, this.animTimePerFrame);
		this.anims[animIndex].PlayAnim(this.playSpeed);
		animIndex = MenuWinScreen.ANIMS_MP_PEARL;
		this.anims[animIndex] = new SpriteAnim(MenuWinScreen.spriteAnimShared[animIndex], animIndex, true, MenuWinScreen.playerSheet, frameWidth, frameHeight, 0, new Point(32, 64), 1, this.animTimePerFrame);
		this.anims[animIndex].PlayAnim(this.playSpeed);
		if (MidGame.verboseLog)
		{
			Debug.Log("MenuWinScreen: Loaded");
		}
	}

	/// <summary>
	/// Rebuilds the button list for a win, with next always present at the centre. Outside
	/// multiplayer and ties, and only with a touched node, retry goes 500 to the left, done goes
	/// 500 to the right if the node's pearl was already started, and the leaderboard button goes
	/// near the top. In these layouts setNextButton index 1 links to the button on the left and
	/// index 2 to the one on the right, matching the x offsets.
	/// </summary>
	private void ResetButtonsWin()
	{
		this.resetMenu();
		this.currentButton = null;
		this.buttonList.Clear();
		this.buttonManager.reset();
		this.addButton(this.nextButton);
		this.SetFirstButton(this.nextButton);
		float buttonSpacing = 500f;
		float buttonY = 0f;
		this.nextButton.DrawOffset(0f, 0f);
		if (!MidGame.GetPlayerProgressMP().isATie && !MidGame.MultiplayerActive() && MidGame.currentTouchLevelNode != null)
		{
			// Without a started pearl, retry appears only outside demo mode and links only to
			// next.
			bool pearlWonStarted = MidGame.currentTouchLevelNode.PearlWonStarted();
			if (pearlWonStarted)
			{
				this.addButton(this.retryButton);
				this.addButton(this.doneButton);
				this.retryButton.DrawOffset(-buttonSpacing, buttonY);
				this.doneButton.DrawOffset(buttonSpacing, buttonY);
				this.addButtonHorizontalChain(this.nextButton, this.retryButton, this.doneButton);
			}
			else if (!MidGame.isDemoMode || pearlWonStarted)
			{
				this.addButton(this.retryButton);
				this.retryButton.setNextButton(2, this.nextButton);
				this.nextButton.setNextButton(1, this.retryButton);
				this.retryButton.DrawOffset(-buttonSpacing, buttonY);
			}
			// Every button in the bottom row links to the leaderboard button through index 3, and
			// the leaderboard button links back to next through index 0.
			if (PigEatBallGame.staticThis.gameSettings.enableLeaderboards && (!MidGame.isDemoMode || MidGame.currentTouchLevelNode.PearlWonStarted()))
			{
				this.addButton(this.leaderboardButton);
				this.leaderboardButton.DrawOffset(-(float)CalnoLioBase.GameWidth * 0.2f, -(float)CalnoLioBase.GameHeight * 0.8f + 32f);
				this.leaderboardButton.setNextButton(0, this.nextButton);
				this.nextButton.setNextButton(3, this.leaderboardButton);
				this.retryButton.setNextButton(3, this.leaderboardButton);
				if (pearlWonStarted)
				{
					this.doneButton.setNextButton(3, this.leaderboardButton);
				}
			}
		}
		// Editor test plays can publish. The label becomes update when the level already exists in
		// the custom level store.
		if (MidGame.staticMidGame.publishTest && MidGame.staticMidGame.EditorOnlyLevel())
		{
			if (PigEatBallGame.CustomLevels.ItemExists(MidGame.CurrentLevel().GetFileName()))
			{
				this.publishButton.setName("WIN_SCREEN_UPDATE_BUTTON");
			}
			else
			{
				this.publishButton.setName("WIN_SCREEN_PUBLISH_BUTTON");
			}
			buttonY = -150f;
			this.addButton(this.publishButton);
			this.publishButton.DrawOffset(0f, buttonY);
			this.publishButton.setNextButton(0, this.nextButton);
			this.nextButton.setNextButton(3, this.publishButton);
		}
	}

	/// <summary>
	/// Failure layout: retry in the centre and selected first, skip to its left, done to its right.
	/// For ties or multiplayer, only skip is offered. The easy-mode retry is disabled either way.
	/// </summary>
	private void ResetButtonsFail()
	{
		this.resetMenu();
		this.currentButton = null;
		this.buttonList.Clear();
		this.buttonManager.reset();
		this.retryButtonEasy.active = false;
		if (!MidGame.GetPlayerProgressMP().isATie && !MidGame.MultiplayerActive())
		{
			this.addButton(this.retryButton);
			this.addButton(this.skipButton);
			this.addButton(this.doneButton);
			this.SetFirstButton(this.retryButton);
			this.skipButton.setNextButton(2, this.retryButton);
			this.retryButton.setNextButton(1, this.skipButton);
			this.retryButton.setNextButton(2, this.doneButton);
			this.doneButton.setNextButton(1, this.retryButton);
			float buttonSpacing = 500f;
			float buttonY = 0f;
			this.retryButton.DrawOffset(0f, 0f);
			this.skipButton.DrawOffset(-buttonSpacing, buttonY);
			this.doneButton.DrawOffset(buttonSpacing, buttonY);
		}
		else
		{
			this.addButton(this.skipButton);
			this.SetFirstButton(this.skipButton);
		}
	}

	/// <summary>
	/// Copies a vote result delivered from outside into the vote toggle.
	/// </summary>
	public void OnVoteResult(bool vote)
	{
		this.voteButton.SetValue(vote);
	}

	/// <summary>
	/// Full entry point: runs the basic StartWin, then records the boss icon, story segment and
	/// movie level. These must be set after the inner call, because its resetMenu clears
	/// bossIconAwarded and the clam head's boss icon.
	/// </summary>
	public void StartWin(float totalPlayTimeNew, bool mpTrue, int playerIndex1st, bool newWonPearl1st, int newPlayerWinAmount1, int playerIndex2nd, bool newWonPearl2nd, int newPlayerWinAmount2, int playerIndex3rd, bool newWonPearl3rd, int newPlayerWinAmount3, int playerIndex4th, bool newWonPearl4th, int newPlayerWinAmount4, int newBossIconAwarded, int newStorySegment, string newMovieLevelName)
	{
		this.StartWin(totalPlayTimeNew, mpTrue, playerIndex1st, newWonPearl1st, newPlayerWinAmount1, playerIndex2nd, newWonPearl2nd, newPlayerWinAmount2, playerIndex3rd, newWonPearl3rd, newPlayerWinAmount3, playerIndex4th, newWonPearl4th, newPlayerWinAmount4);
		this.bossIconAwarded = -1;
		if (newBossIconAwarded > -1)
		{
			this.bossIconAwarded = newBossIconAwarded;
			this.clamHead.bossIcon = this.bossIconAwarded;
		}
		this.storySegment = newStorySegment;
		this.movieLevelName = newMovieLevelName;
	}

	/// <summary>
	/// Reports a level-complete event and resets the menu. Only if the screen is off or shutting
	/// down does it record placings, scores and time, open this menu and enter STATE_LOADING.
	/// Scores and ranks are stored by player number, so playerIndex1st = 2 puts rank 1 in slot 2.
	/// In multiplayer, each place adds its points from pointsForPlaces to the match progress.
	/// </summary>
	public void StartWin(float totalPlayTimeNew, bool mpTrue, int playerIndex1st, bool newWonPearl1st, int newPlayerWinAmount1, int playerIndex2nd, bool newWonPearl2nd, int newPlayerWinAmount2, int playerIndex3rd, bool newWonPearl3rd, int newPlayerWinAmount3, int playerIndex4th, bool newWonPearl4th, int newPlayerWinAmount4)
	{
		// Multiplayer events carry only the level and play time; single player also adds saved
		// play time, easy mode, disguise and powerup.
		if (mpTrue)
		{
			EventName eventName = EventName.LevelComplete;
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add("level_name", MidGame.CurrentLevel().levelFileName);
			dictionary.Add("play_time", MidGame.GetCurrentGameMode().totalPlayTime);
			EventsManager.TriggerGenericEvent(eventName, dictionary);
		}
		else
		{
			EventName eventName = EventName.LevelComplete;
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add("level_name", MidGame.CurrentLevel().levelFileName);
			dictionary.Add("play_time", MidGame.GetCurrentGameMode().totalPlayTime);
			dictionary.Add("save_play_time", MidGame.playerProgress.playTimeMinutes);
			dictionary.Add("easy_mode", MidGame.easyModeSet);
			dictionary.Add("disguise", MidGame.staticMidGame.playerList[0].disguiseType);
			dictionary.Add("powerup", MidGame.CurrentLevel().UsedPowerup);
			EventsManager.TriggerGenericEvent(eventName, dictionary);
		}
		this.resetMenu();
		this.MPTrue = mpTrue;
		if (MidGame.verboseLog)
		{
			Debug.Log("MenuWinScreen: StartWin");
		}
		// When another win or failure screen is already running, the event and reset above still
		// happen but the rest is skipped.
		if (this.currentState == STATE_OFF || this.currentState == STATE_SHUTDOWN)
		{
			this.ResetButtonsWin();
			this.singlePlayerFailure = false;
			this.playerWinIndex1st = playerIndex1st;
			this.wonPearl1st = newWonPearl1st;
			this.playerWinIndex2nd = playerIndex2nd;
			this.wonPearl2nd = newWonPearl2nd;
			this.playerWinIndex3rd = playerIndex3rd;
			this.wonPearl3rd = newWonPearl3rd;
			this.playerWinIndex4th = playerIndex4th;
			this.wonPearl4th = newWonPearl4th;
			this.playerScore[playerIndex1st] = newPlayerWinAmount1;
			this.playerScore[playerIndex2nd] = newPlayerWinAmount2;
			this.playerScore[playerIndex3rd] = newPlayerWinAmount3;
			this.playerScore[playerIndex4th] = newPlayerWinAmount4;
			this.playerRank[this.playerWinIndex1st] = 1;
			this.playerRank[this.playerWinIndex2nd] = 2;
			this.playerRank[this.playerWinIndex3rd] = 3;
			this.playerRank[this.playerWinIndex4th] = 4;
			// Play time is divided by 1000 before comparison, so 23450 becomes 23.45. A time equal
			// to the stored best also counts as a new best.
			float testTime = totalPlayTimeNew / 1000f;
			float currentBestTime = MidGame.staticMidGame.GetCurrentBestTime(0);
			bool newIsABest = testTime <= currentBestTime;
			this.SetInfo(testTime, newIsABest, MenuWinScreen.FindMedal(testTime), this.FindMedalNextTime(testTime));
			MidGame.staticMidGame.setCurrentMenu(this);
			MidGame.GetCurrentGameMode().FailureReset();
			PigGameObj.PlaySound(MidGame.LEVEL_END_SOUND);
			// Points are added after the state change; the totals are first read when
			// STATE_PEARL_SET ranks the players.
			this.SetState(STATE_LOADING);
			if (mpTrue)
			{
				int placeIndex = 0;
				MidGame.GetPlayerProgressMP().AddToPoints(this.playerWinIndex1st, MenuWinScreen.pointsForPlaces[placeIndex]);
				placeIndex++;
				MidGame.GetPlayerProgressMP().AddToPoints(this.playerWinIndex2nd, MenuWinScreen.pointsForPlaces[placeIndex]);
				placeIndex++;
				MidGame.GetPlayerProgressMP().AddToPoints(this.playerWinIndex3rd, MenuWinScreen.pointsForPlaces[placeIndex]);
				placeIndex++;
				MidGame.GetPlayerProgressMP().AddToPoints(this.playerWinIndex4th, MenuWinScreen.pointsForPlaces[placeIndex]);
				placeIndex++;
			}
		}
	}

	/// <summary>
	/// Antenna use always gives bronze. Otherwise a time at or under goldLimit gives gold, and a
	/// time strictly under silverLimit gives silver. With limits 20 and 30, a time of 20 is gold,
	/// 25 is silver and 30 is bronze.
	/// </summary>
	public static int FindMedal(float testTime)
	{
		if (MidGame.GetCurrentGameMode().GetUsedAntenna())
		{
			return MenuWinScreen.MEDAL_BRONZE;
		}
		if (testTime <= MidGame.GetCurrentGameMode().goldLimit)
		{
			return MenuWinScreen.MEDAL_GOLD;
		}
		if (testTime < MidGame.GetCurrentGameMode().silverLimit)
		{
			return MenuWinScreen.MEDAL_SILVER;
		}
		return MenuWinScreen.MEDAL_BRONZE;
	}

	/// <summary>
	/// Returns the limit for the next better medal: -1 when already gold, goldLimit from silver,
	/// silverLimit from bronze. Unlike FindMedal, it ignores antenna use.
	/// </summary>
	private float FindMedalNextTime(float testTime)
	{
		if (testTime <= MidGame.GetCurrentGameMode().goldLimit)
		{
			return -1f;
		}
		if (testTime < MidGame.GetCurrentGameMode().silverLimit)
		{
			return MidGame.GetCurrentGameMode().goldLimit;
		}
		return MidGame.GetCurrentGameMode().silverLimit;
	}

	/// <summary>
	/// Reports a level-failed event and resets the menu. Only from the off or shutdown state does
	/// it build the failure buttons, set every placing to -1 and enter STATE_LOADING_FAILURE.
	/// </summary>
	public void StartFailure()
	{
		EventName eventName = EventName.LevelFailed;
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("level_name", MidGame.CurrentLevel().levelFileName);
		dictionary.Add("play_time", MidGame.GetCurrentGameMode().totalPlayTime);
		dictionary.Add("balls_left", MidGame.GetCurrentGameMode().getBallsLeft());
		dictionary.Add("easy_mode", MidGame.easyModeSet);
		dictionary.Add("disguise", MidGame.staticMidGame.playerList[0].disguiseType);
		dictionary.Add("powerup", MidGame.CurrentLevel().UsedPowerup);
		EventsManager.TriggerGenericEvent(eventName, dictionary);
		this.resetMenu();
		this.MPTrue = false;
		if (this.currentState == STATE_OFF || this.currentState == STATE_SHUTDOWN)
		{
			this.ResetButtonsFail();
			this.singlePlayerFailure = true;
			this.playerWinIndex1st = -1;
			this.wonPearl1st = false;
			this.playerWinIndex2nd = -1;
			this.wonPearl2nd = false;
			this.playerWinIndex3rd = -1;
			this.wonPearl3rd = false;
			this.playerWinIndex4th = -1;
			this.wonPearl4th = false;
			MidGame.staticMidGame.setCurrentMenu(this);
			MidGame.GetCurrentGameMode().FailureReset();
			PigGameObj.PlaySound(MidGame.LEVEL_END_SOUND);
			this.SetState(STATE_LOADING_FAILURE);
		}
	}

	/// <summary>
	/// Stores the time result and refreshes the pearl count of all four player slots from the
	/// multiplayer progress.
	/// </summary>
	public void SetInfo(float _TimeTaken, bool isANewBest, int _MedalEarned, float _NextGoalTime)
	{
		this.timeTaken = _TimeTaken;
		this.newBest = isANewBest;
		this.medalEarned = _MedalEarned;
		this.nextGoalTime = _NextGoalTime;
		for (int i = 0; i < 4; i++)
		{
			this.playerPearls[i] = MidGame.GetPlayerProgressMP().GetPearls(i);
		}
	}

	/// <summary>
	/// Draws each frame. It anchors the cursor at 30% height shifted by yLoadOffset, then draws one
	/// of three views: the multiplayer rows while MPTrue; the boss pearl view for its two states,
	/// or when the pending action came from its wait state so the view stays visible during
	/// shutdown; otherwise the single-player view. The base buttons are drawn only while input is
	/// accepted.
	/// </summary>
	public override void MenuDraw()
	{
		this.fontVec1.@set((double)CalnoLioBase.GameWidth * 0.5, (double)CalnoLioBase.GameHeight * 0.3 + (double)this.yLoadOffset);
		this.fontVec1Backup.@set(this.fontVec1);
		if (this.currentState == STATE_MP_FINAL)
		{
			MidGame.CurrentLevel().currentBack.Draw();
		}
		if (this.MPTrue)
		{
			if (this.currentState != STATE_LOADING && this.currentState != STATE_LOADING_FAILURE)
			{
				// Outside the loading states, the multiplayer headline sits 200 higher.
				this.fontVec1.@set((double)CalnoLioBase.GameWidth * 0.5, (double)CalnoLioBase.GameHeight * 0.3 + (double)this.yLoadOffset - 200.0);
				// Row entry slide. Each row's offset starts at -500 + 100 * rank, and the
				// comparison reduces to yLoadOffset + startOffset < 0, at which point the row
				// locks to its final place. As yLoadOffset falls from 1200, rank 1 (offset -400)
				// locks once yLoadOffset drops below 400, and rank 4 (offset -100) below 100, just
				// as the state moves on, so rows land from the top down.
				if (this.currentState == STATE_MP_WINNER_IN)
				{
					for (int i = 0; i < 4; i++)
					{
						float startOffset = (float)(-500 + 100 * this.playerRank[i]);
						if ((double)((float)CalnoLioBase.GameHeight * 0.5f + (float)(100 * (this.playerRank[i] - 3)) + this.yLoadOffset + startOffset) < (double)CalnoLioBase.GameHeight * 0.5 + (double)(100 * (this.playerRank[i] - 3)))
						{
							this.playersPos[i].@set((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f + MenuWinScreen.playerPosYAdd * (float)(this.playerRank[i] - 3) + MenuWinScreen.playerPosYOfs);
						}
						else
						{
							this.playersPos[i].@set((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f + (MenuWinScreen.playerPosYAdd * (float)(this.playerRank[i] - 3) + MenuWinScreen.playerPosYOfs + this.yLoadOffset) + startOffset);
						}
					}
				}
				else if (this.currentState == STATE_MP_WINNER)
				{
					for (int j = 0; j < 4; j++)
					{
						this.playersPos[j].@set((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f + MenuWinScreen.playerPosYAdd * (float)(this.playerRank[j] - 3) + MenuWinScreen.playerPosYOfs);
					}
				}
				else if (this.currentState == STATE_MP_CHANGE_OUT)
				{
					for (int k = 0; k < 4; k++)
					{
						this.playersPos[k].@set((float)CalnoLioBase.GameWidth * 0.5f + this.xLoadOffset, (float)CalnoLioBase.GameHeight * 0.5f + MenuWinScreen.playerPosYAdd * (float)(this.playerRank[k] - 3) + MenuWinScreen.playerPosYOfs);
					}
				}
				else if (this.currentState == STATE_MP_CHANGE_IN)
				{
					// Same slide for the overall ranking, keyed by playerOverallRank.
					for (int l = 0; l < 4; l++)
					{
						float overallStartOffset = (float)(-500 + 100 * this.playerOverallRank[l]);
						if ((double)((float)CalnoLioBase.GameHeight * 0.5f + (float)(100 * (this.playerOverallRank[l] - 3)) + this.yLoadOffset + overallStartOffset) < (double)CalnoLioBase.GameHeight * 0.5 + (double)(100 * (this.playerOverallRank[l] - 3)))
						{
							this.playersPos[l].@set((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f + MenuWinScreen.playerPosYAdd * (float)(this.playerOverallRank[l] - 3) + MenuWinScreen.playerPosYOfs);
						}
						else
						{
							this.playersPos[l].@set((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f + (MenuWinScreen.playerPosYAdd * (float)(this.playerOverallRank[l] - 3) + this.yLoadOffset) + overallStartOffset + MenuWinScreen.playerPosYOfs);
						}
					}
				}
				else if (this.currentState == STATE_CLAM_SPIT)
				{
					// The clam state spaces rows 100 per rank with no extra offset, unlike the 150
					// and 130 used elsewhere. STATE_PEARL then eases each row 10% per frame toward
					// its overall-rank place.
					for (int m = 0; m < 4; m++)
					{
						this.playersPos[m].y = (float)CalnoLioBase.GameHeight * 0.5f + 100 * (this.playerOverallRank[m] - 3);
					}
				}
				else if (this.currentState == STATE_PEARL)
				{
					for (int n = 0; n < 4; n++)
					{
						this.playersPos[n].y = MathHelp.Lerp(this.playersPos[n].y, (float)CalnoLioBase.GameHeight * 0.5f + MenuWinScreen.playerPosYAdd * (float)(this.playerOverallRank[n] - 3) + MenuWinScreen.playerPosYOfs, 0.1f);
					}
				}
				// Round results use the plain back; states that show overall totals use the
				// overall back.
				int backAnimIndex = MenuWinScreen.ANIMS_MP_BACK;
				if (this.currentState == STATE_CLAM_SPIT || this.currentState == STATE_PEARL || this.currentState == STATE_PEARL_SET || this.currentState == STATE_MP_CHANGE_IN)
				{
					backAnimIndex = MenuWinScreen.ANIMS_MP_BACK_OVERALL;
				}
				if (this.currentState != STATE_MP_FINAL)
				{
					this.anims[backAnimIndex].Draw(this.playersPos[0], 0f, new Vec2(0.5f), new Vec2(2f), 1f, 1f, 1f, this.fadeAlpha);
					this.anims[backAnimIndex].Draw(this.playersPos[1], 0f, new Vec2(0.5f), new Vec2(2f), 1f, 1f, 1f, this.fadeAlpha);
					this.anims[backAnimIndex].Draw(this.playersPos[2], 0f, new Vec2(0.5f), new Vec2(2f), 1f, 1f, 1f, this.fadeAlpha);
					this.anims[backAnimIndex].Draw(this.playersPos[3], 0f, new Vec2(0.5f), new Vec2(2f), 1f, 1f, 1f, this.fadeAlpha);
				}
				PigGameBase.fontDrawer.scale.@set(2f);
				PigGameBase.fontDrawer.color = new Color(255f, 255f, 255f, 255f);
				this.fontDrawer2.scale.@set(1f);
				this.fontDrawer2.color = new Color(255f, 255f, 255f, 255f);
				this.fontDrawer2.scale.@set(1f);
				if (this.currentState == STATE_MP_WINNER_IN || this.currentState == STATE_MP_WINNER)
				{
					PigGameBase.fontDrawer.Clear();
					if (this.newPearlAwarded)
					{
						PigGameBase.fontDrawer.AppendLocal(this.levelWinnerStr);
					}
					this.fontScrapVec1.@set(this.fontVec1);
					this.fontScrapVec1.x -= (float)PigGameBase.fontDrawer.getWidth() * 0.5f;
					if (this.sparkleTimer.isReady())
					{
						// Sparkles are spaced 64 apart, one for each index from 0 to half the
						// headline's character count plus 1.
						for (int letterIndex = 0; letterIndex <= PigGameBase.fontDrawer.Length() / 2 + 1; letterIndex++)
						{
							this.LaunchSparklesTop(1, new Vec2(this.fontScrapVec1.x + 64f * (float)(letterIndex + 1), this.fontVec1.y + 96f));
						}
						this.sparkleTimer.reset();
					}
					PigGameBase.fontDrawer.drawString(this.fontScrapVec1.x, this.fontVec1.y - this.yLoadOffset, 1f, 1f, 0.7f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 4f, 0f);
					this.fontVec1.y += MenuWinScreen.subTitleYAdd;
					this.fontDrawer2.Clear();
					this.fontDrawer2.AppendLocal(MidGame.GetCurrentGameMode().scoreName);
					this.fontScrapVec1.x = (float)CalnoLioBase.GameWidth * 0.5f + MenuWinScreen.farRightColumnXAdd;
					this.fontScrapVec1.x -= this.fontDrawer2.getWidth() * 0.5f;
					this.fontDrawer2.drawString(this.fontScrapVec1.x, this.fontVec1.y - this.yLoadOffset);
					this.fontVec1.y += 150f;
				}
				else if (this.currentState == STATE_CLAM_SPIT || this.currentState == STATE_PEARL || this.currentState == STATE_PEARL_SET || this.currentState == STATE_MP_FINAL || this.currentState == STATE_MP_CHANGE_IN)
				{
					// The clam aims its pearl at the round winner's row, 350 to the right of
					// centre.
					this.clamHead.rewardPearlTargetPos.@set((float)CalnoLioBase.GameWidth * 0.5f + 350f, this.playersPos[this.playerWinIndex1st].y);
					PigGameBase.fontDrawer.Clear();
					if (this.newPearlAwarded)
					{
						// After the group's last level, the headline is the tie text, the overall
						// winner on the podium, or the match result; before that, it is the
						// mid-match leader text.
						if (MidGame.staticMidGame.LastLevelInGroupPlayed() && MidGame.staticMidGame.CurrentLevelNodeLastLevel())
						{
							if (this.isATie)
							{
								PigGameBase.fontDrawer.AppendLocal(this.matchResultsTieStr);
							}
							else if (this.currentState == STATE_MP_FINAL)
							{
								PigGameBase.fontDrawer.AppendLocal(this.playerWinStr[this.playerWinIndexOverall]);
							}
							else
							{
								PigGameBase.fontDrawer.AppendLocal(this.matchResultsStr);
							}
						}
						else
						{
							PigGameBase.fontDrawer.AppendLocal(this.overallStr);
						}
					}
					this.fontScrapVec1.@set(this.fontVec1);
					this.fontScrapVec1.x -= (float)PigGameBase.fontDrawer.getWidth() * 0.5f;
					if (this.sparkleTimer.isReady())
					{
						for (int letterIndex = 0; letterIndex <= PigGameBase.fontDrawer.Length() / 2; letterIndex++)
						{
							this.LaunchSparklesTop(1, new Vec2(this.fontScrapVec1.x + 64f * (float)(letterIndex + 1), this.fontVec1.y + 96f - this.yLoadOffset));
						}
						this.sparkleTimer.reset();
					}
					PigGameBase.fontDrawer.drawString(this.fontScrapVec1.x, this.fontVec1.y - this.yLoadOffset - 50f, 1f, 1f, 0.7f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 4f, 0f);
					this.fontVec1.y += MenuWinScreen.subTitleYAdd;
					if (this.currentState != STATE_MP_FINAL)
					{
						this.fontDrawer2.Clear();
						this.fontDrawer2.AppendLocal("WIN_SCREEN_TOTAL_POINTS");
						this.fontScrapVec1.x = (float)CalnoLioBase.GameWidth * 0.5f + MenuWinScreen.farRightColumnXAdd + this.pointsAddX;
						this.fontScrapVec1.x -= this.fontDrawer2.getWidth() * 0.5f;
						this.fontDrawer2.drawString(this.fontScrapVec1.x, this.fontVec1.y - this.yLoadOffset);
					}
					this.fontVec1.y += 150f;
				}
				// Rows are drawn for all four slots in player order.
				int playerIndex = 0;
				this.MPPlayerStandingDraw(playerIndex);
				playerIndex++;
				this.MPPlayerStandingDraw(playerIndex);
				playerIndex++;
				this.MPPlayerStandingDraw(playerIndex);
				playerIndex++;
				this.MPPlayerStandingDraw(playerIndex);
				playerIndex++;
			}
			// In multiplayer, the clam is drawn only during its spit state.
			if (this.currentState == STATE_CLAM_SPIT)
			{
				this.clamHead.Draw();
			}
		}
		else if (this.currentState == STATE_VIEW_BOSS_PEARL || this.currentState == STATE_VIEW_BOSS_PEARL_WAIT || this.callButtonState == STATE_VIEW_BOSS_PEARL_WAIT)
		{
			this.SP_BossPearlViewDraw();
		}
		else
		{
			this.SinglePlayerDraw();
		}
		if (MidGame.verboseLog && this.doOnce)
		{
			Debug.Log("MenuWinScreen: MenuDraw");
			this.doOnce = false;
		}
		if (this.acceptsInput)
		{
			base.MenuDraw();
		}
	}

	/// <summary>
	/// Draws one player's row or podium spot. The player object is moved to the row position, drawn
	/// through its own draw code, and then put back with its saved position and angle, so gameplay
	/// state is unchanged. Round states show the round score; overall states show total points plus
	/// the points just earned for this round's place.
	/// </summary>
	public void MPPlayerStandingDraw(int index)
	{
		PigGameBase.fontDrawer.scale.@set(1f);
		this.fontDrawer2.scale.@set(1f);
		this.fontDrawer2.color = new Color(1f, 1f, 1f, 1f);
		this.fontVec1.@set((float)CalnoLioBase.GameWidth * 0.5f - 520f + this.xLoadOffset, this.playersPos[index].y);
		if (this.currentState != STATE_MP_FINAL)
		{
			this.anims[MenuWinScreen.ANIMS_MP_P1 + index].Draw(this.fontVec1, 0f, MenuWinScreen.shineOrigin, this.baseScale, 1f, 1f, 1f, 1f);
		}
		// Podium spots by overall rank, each with yLoadOffset subtracted from y: 1st at 50% width
		// and 40% height, 2nd at 75% and 55%, 3rd at 35% and 65%, 4th at 15% and 85%.
		if (this.currentState == STATE_MP_FINAL)
		{
			if (this.playerOverallRank[index] - 1 == 0)
			{
				this.fontVec1.@set((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.4f - this.yLoadOffset);
			}
			else if (this.playerOverallRank[index] - 1 == 1)
			{
				this.fontVec1.@set((float)CalnoLioBase.GameWidth * 0.75f, (float)CalnoLioBase.GameHeight * 0.55f - this.yLoadOffset);
			}
			else if (this.playerOverallRank[index] - 1 == 2)
			{
				this.fontVec1.@set((float)CalnoLioBase.GameWidth * 0.35f, (float)CalnoLioBase.GameHeight * 0.65f - this.yLoadOffset);
			}
			else if (this.playerOverallRank[index] - 1 == 3)
			{
				this.fontVec1.@set((float)CalnoLioBase.GameWidth * 0.15f, (float)CalnoLioBase.GameHeight * 0.85f - this.yLoadOffset);
			}
		}
		Player player = MidGame.staticMidGame.playerList[index];
		PigGameObj.scrapDrawVec1.@set(this.fontVec1);
		float targetX = player.pos.x;
		float targetY = player.pos.y;
		float savedAngle = player.angle;
		player.Pos(PigGameObj.scrapDrawVec1);
		if (this.currentState == STATE_MP_FINAL)
		{
			// Below the player: two column pieces 190 apart starting 200 under the head, a place
			// number 100 under the head, and a top cap 20 under the head. The cap is the winner's
			// for rank 1 and the smaller one for other ranks.
			float columnYOffset = 50f;
			PigGameObj.scrapDrawVec1.@set(player.pos);
			PigGameObj.scrapDrawVec1.y += columnYOffset;
			PigGameObj.scrapDrawVec1.y += player.hitWidthHalf;
			PigGameObj.scrapDrawVec1.y += 200f;
			this.columnAnim.Draw(PigGameObj.scrapDrawVec1, 0f, new Vec2(0.5f), new Vec2(2f), 1f, 1f, 1f, 1f);
			PigGameObj.scrapDrawVec1.y += 190f;
			this.columnAnim.Draw(PigGameObj.scrapDrawVec1, 0f, new Vec2(0.5f), new Vec2(2f), 1f, 1f, 1f, 1f);
			PigGameObj.scrapDrawVec1.@set(player.pos);
			PigGameObj.scrapDrawVec1.y += columnYOffset;
			PigGameObj.scrapDrawVec1.y += player.hitWidthHalf;
			PigGameObj.scrapDrawVec1.y += 100f;
			// numAnims holds only three numbers, so fourth place gets no number.
			if (this.playerOverallRank[index] - 1 < this.numAnims.Length)
			{
				this.numAnims[this.playerOverallRank[index] - 1].Draw(PigGameObj.scrapDrawVec1, 0f, new Vec2(0.5f), new Vec2(2f), 1f, 1f, 1f, 1f);
			}
			PigGameObj.scrapDrawVec1.@set(player.pos);
			PigGameObj.scrapDrawVec1.y += columnYOffset;
			PigGameObj.scrapDrawVec1.y += player.hitWidthHalf;
			PigGameObj.scrapDrawVec1.y += 20f;
			if (this.playerOverallRank[index] - 1 == 0)
			{
				this.topWinnerAnim.Draw(PigGameObj.scrapDrawVec1, 0f, new Vec2(0.5f), new Vec2(2f), 1f, 1f, 1f, 1f);
			}
			else
			{
				this.topSecondAnim.Draw(PigGameObj.scrapDrawVec1, 0f, new Vec2(0.5f), new Vec2(2f), 1f, 1f, 1f, 1f);
			}
		}
		player.UpdatePartsInMenu();
		player.ForceDraw();
		player.Pos(targetX, targetY);
		player.angle = savedAngle;
		if (this.currentState != STATE_MP_FINAL)
		{
			this.fontVec1.y -= 28f;
			this.fontDrawer2.Clear();
			// Place text follows the overall rank in overall states and the round rank otherwise.
			if (this.currentState == STATE_CLAM_SPIT || this.currentState == STATE_PEARL || this.currentState == STATE_PEARL_SET || this.currentState == STATE_MP_CHANGE_IN)
			{
				this.fontDrawer2.AppendLocal(this.placeStrs[this.playerOverallRank[index] - 1]);
			}
			else
			{
				this.fontDrawer2.AppendLocal(this.placeStrs[this.playerRank[index] - 1]);
			}
			this.fontScrapVec1.@set(this.fontVec1);
			this.fontScrapVec1.x = (float)CalnoLioBase.GameWidth * 0.5f - 660f + this.xLoadOffset;
			this.fontDrawer2.scale.@set(0.8f);
			this.fontDrawer2.color = new Color(1f, 1f, 0.5f, 1f);
			this.fontDrawer2.drawString(this.fontScrapVec1.x, this.fontVec1.y);
			this.fontScrapVec1.x = (float)CalnoLioBase.GameWidth * 0.5f - 400f + this.xLoadOffset;
			this.fontDrawer2.Clear();
			this.fontDrawer2.scale.@set(1f);
			this.fontDrawer2.color = new Color(1f, 1f, 1f, 1f);
			this.fontDrawer2.AppendLocal(this.playerNames[index]);
			this.fontDrawer2.drawString(this.fontScrapVec1.x, this.fontVec1.y);
		}
		this.fontScrapVec1.x = (float)CalnoLioBase.GameWidth * 0.5f + MenuWinScreen.farRightColumnXAdd + this.xLoadOffset;
		if (this.currentState == STATE_MP_WINNER_IN || this.currentState == STATE_MP_WINNER || this.currentState == STATE_MP_CHANGE_OUT)
		{
			this.fontDrawer2.Clear();
			this.fontDrawer2.Append(this.playerScore[index]);
			this.fontScrapVec1.x -= this.fontDrawer2.getWidth() * 0.5f;
			this.fontDrawer2.drawString(this.fontScrapVec1.x, this.fontVec1.y);
		}
		else if (this.currentState == STATE_CLAM_SPIT || this.currentState == STATE_PEARL || this.currentState == STATE_PEARL_SET || this.currentState == STATE_MP_CHANGE_IN)
		{
			// Total points are drawn at the column plus pointsAddX, and the round's gain as (+N)
			// 70 further right, with N taken from pointsForPlaces by round rank; a round winner
			// shows (+100).
			float columnX = this.fontScrapVec1.x;
			for (int i = 0; i < this.playerPearls[index]; i++)
			{
				this.fontScrapVec1.x -= 64f;
			}
			this.fontDrawer2.scale.@set(1f);
			this.fontDrawer2.Clear();
			this.fontDrawer2.color = new Color(1f, 1f, 0.1f, 1f);
			this.fontDrawer2.Append(MidGame.GetPlayerProgressMP().totalPoints[index]);
			this.fontDrawer2.drawString(columnX + this.pointsAddX, this.fontVec1.y);
			this.fontDrawer2.scale.@set(0.8f);
			this.fontDrawer2.Clear();
			this.fontDrawer2.color = new Color(1f, 1f, 0.1f, 0.8f);
			this.fontDrawer2.Append("(+");
			this.fontDrawer2.Append(MenuWinScreen.pointsForPlaces[this.playerRank[index] - 1]);
			this.fontDrawer2.Append(")");
			this.fontDrawer2.drawString(columnX + this.pointsAddX + 70f, this.fontVec1.y);
		}
		if (this.newPearlAwarded && this.MPTrue && (this.currentState == STATE_CLAM_SPIT || this.currentState == STATE_PEARL || this.currentState == STATE_PEARL_SET || this.currentState == STATE_MP_CHANGE_IN))
		{
			PigGameObj.scrapVec1.@set((float)CalnoLioBase.GameWidth * 0.5f + MenuWinScreen.farRightColumnXAdd, this.playersPos[this.playerWinIndex1st].y);
		}
		if (this.currentState != STATE_MP_FINAL)
		{
			this.fontDrawer2.scale.@set(0.8f);
			this.fontScrapVec1.x = (float)CalnoLioBase.GameWidth * 0.5f + this.xLoadOffset - 100f;
			this.fontDrawer2.Clear();
			this.fontDrawer2.color = new Color(1f, 1f, 0.5f, 1f);
			this.fontDrawer2.AppendFormatLocal("WIN_SCREEN_PLAYER", new object[]
			{
				index + 1
			});
			this.fontScrapVec1.x -= this.fontDrawer2.getWidth() * 0.5f;
			this.fontDrawer2.drawString(this.fontScrapVec1.x, this.fontVec1.y);
		}
	}

	/// <summary>
	/// Draws the special pearl reveal. Over the first 1000 of STATE_VIEW_BOSS_PEARL, introPerc
	/// rises from 0 to 1, sliding the title down by 300 and the movieBow figure in from the right.
	/// The figure's alpha is 1.2 * introPerc + 0.25, capped at 1: it is 0.25 at the start and full
	/// from introPerc 0.625. At alpha 0.25 its x is (0.65 + 0.375) of the width, just past the
	/// right edge.
	/// </summary>
	private void SP_BossPearlViewDraw()
	{
		float introPerc = 1f;
		float bowAlpha = 1f;
		if (this.currentState == STATE_VIEW_BOSS_PEARL && (float)this.currentStateTime < 1000f)
		{
			introPerc = (float)this.currentStateTime / 1000f;
		}
		bowAlpha = 1.2f * introPerc + 0.25f;
		if (bowAlpha > 1f)
		{
			bowAlpha = 1f;
		}
		this.fontVec1.@set((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.1f - (1f - introPerc) * 300f);
		PigGameBase.fontDrawer.Scale(1.4f);
		PigGameBase.fontDrawer.Clear();
		PigGameBase.fontDrawer.AppendLocal("WIN_SCREEN_SPECIAL_PEARL1");
		this.fontScrapVec1.@set(this.fontVec1);
		this.fontScrapVec1.x -= (float)PigGameBase.fontDrawer.getWidth() * 0.5f;
		PigGameBase.fontDrawer.drawString(this.fontScrapVec1.x, this.fontVec1.y - this.yLoadOffset, 1f, 1f, 0.7f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 4f, 0f);
		this.fontVec1.y += 150f;
		PigGameBase.fontDrawer.Clear();
		PigGameBase.fontDrawer.AppendLocal("WIN_SCREEN_SPECIAL_PEARL2");
		this.fontScrapVec1.@set(this.fontVec1);
		this.fontScrapVec1.x -= (float)PigGameBase.fontDrawer.getWidth() * 0.5f;
		PigGameBase.fontDrawer.drawString(this.fontScrapVec1.x, this.fontVec1.y - this.yLoadOffset, 1f, 1f, 0.7f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 4f, 0f);
		this.fontVec1.y += 60f;
		// The pearl eases halfway toward the screen centre each frame, and the boss icon is drawn
		// over it at the same point.
		PigGameObj.scrapVec1.@set((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f);
		this.sparklePosPearl.lerp(PigGameObj.scrapVec1, 0.5f);
		this.anims[MenuWinScreen.ANIMS_PEARL_BIG].Draw(this.sparklePosPearl, 0f, MenuWinScreen.shineOrigin, this.pearlScale, 1f, 1f, 1f, 1f);
		if (this.bossIconAwarded > -1)
		{
			this.sparklePosBoss.@set(this.sparklePosPearl);
			int bossWorldAnimIndex = MenuWinScreen.GetBossWorldAnimIndex(this.bossIconAwarded);
			this.anims[bossWorldAnimIndex].Draw(this.sparklePosPearl, 0f, MenuWinScreen.shineOrigin, this.pearlScale, 1f, 1f, 1f, 1f);
		}
		this.pearlShineAnim.Draw(this.sparklePosPearl, this.shineAngle, MenuWinScreen.shineOrigin, this.shineScale, 1f, 1f, 1f, 1f, 0);
		MenuSoloStart.movieBow.Alpha(bowAlpha);
		MenuSoloStart.movieBow.pos.@set((float)CalnoLioBase.GameWidth * (0.65f + (1f - bowAlpha) * 0.5f), (float)CalnoLioBase.GameHeight * 0.43f);
		MenuSoloStart.movieBow.Draw();
	}

	/// <summary>
	/// Draws the single-player screen for the current state: the level-complete or pearl headlines,
	/// the failure text with per-player scores, the flying letters during loading, and, for states
	/// 40 to 51, the rating view with medal slots, earned medals, time text, pearl slot, clam head
	/// and leaderboard. It also writes positions that MenuUpdate reads later: newMedalEndPos,
	/// sparklePosMedal and sparklePosPearl.
	/// </summary>
	private void SinglePlayerDraw()
	{
		int levelCount = MidGame.staticMidGame.CurrentLevelNodeLevelCount();
		int levelIndex = MidGame.staticMidGame.CurrentLevelNodeLevelIndex();
		PigGameBase.fontDrawer.scale.@set(1f);
		PigGameBase.fontDrawer.color = new Color(255f, 255f, 255f, 255f);
		PigGameBase.fontDrawer.angle = 0f;
		if (this.currentState == STATE_CLAM_SPIT)
		{
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.AppendLocal("WIN_SCREEN_LEVEL_COMPLETE");
			this.fontScrapVec1.@set(this.fontVec1);
			this.fontScrapVec1.x -= (float)PigGameBase.fontDrawer.getWidth() * 0.5f;
			PigGameBase.fontDrawer.drawString(this.fontScrapVec1.x, this.fontVec1.y - this.yLoadOffset, 1f, 1f, 0.7f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 4f, 0f);
			this.fontVec1.y += 150f;
		}
		else if (this.currentState == STATE_PEARL || this.currentState == STATE_PEARL_SET)
		{
			PigGameBase.fontDrawer.Clear();
			// A new pearl is drawn in full with its shine; an already owned pearl is drawn
			// half-transparent.
			if (this.newPearlAwarded)
			{
				PigGameBase.fontDrawer.AppendLocal("WIN_SCREEN_YOU_WON_A_PEARL");
			}
			else
			{
				PigGameBase.fontDrawer.AppendLocal("WIN_SCREEN_ALREADY_WON_PEARL");
			}
			this.fontScrapVec1.@set(this.fontVec1);
			this.fontScrapVec1.x -= (float)PigGameBase.fontDrawer.getWidth() * 0.5f;
			PigGameBase.fontDrawer.drawString(this.fontScrapVec1.x, this.fontVec1.y, 1f, 1f, 0.7f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 4f, 0f);
			this.fontVec1.y += 150f;
			if (this.newPearlAwarded)
			{
				this.pearlShineAnim.Draw(this.fontVec1, this.shineAngle, MenuWinScreen.shineOrigin, this.shineScale, 1f, 1f, 1f, 1f, 0);
				this.anims[MenuWinScreen.ANIMS_PEARL_BIG].Draw(this.fontVec1, 0f, MenuWinScreen.shineOrigin, this.pearlScale, 1f, 1f, 1f, 1f);
			}
			else
			{
				this.anims[MenuWinScreen.ANIMS_PEARL_BIG].Draw(this.fontVec1, 0f, MenuWinScreen.shineOrigin, this.pearlScale, 1f, 1f, 1f, 0.5f);
			}
			this.fontVec1.y += 150f;
			this.fontDrawer2.scale.@set(1f);
			this.fontDrawer2.color = new Color(255f, 255f, 255f, 255f);
			this.fontDrawer2.Clear();
			this.fontDrawer2.AppendLocal("WIN_SCREEN_PEARLS_UNLOCK_STATIONS");
			this.fontScrapVec1.@set(this.fontVec1);
			this.fontScrapVec1.x -= this.fontDrawer2.getWidth() * 0.5f;
			this.fontDrawer2.drawString(this.fontScrapVec1.x, this.fontVec1.y, this.fontDrawer2.color.r, this.fontDrawer2.color.g, this.fontDrawer2.color.b, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 2f, 0f);
		}
		if (this.currentState == STATE_FAILURE)
		{
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.AppendLocal("WIN_SCREEN_LEVEL_FAILED");
			this.fontScrapVec1.@set(this.fontVec1);
			this.fontScrapVec1.x -= (float)PigGameBase.fontDrawer.getWidth() * 0.5f;
			PigGameBase.fontDrawer.drawString(this.fontScrapVec1.x, this.fontVec1.y, 1f, 1f, 0.7f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 4f, 0f);
			this.fontVec1.y += 150f;
			// Picks the failure reason by goal type. When no case matches and player 1 is not a
			// robot, no reason is shown.
			int goalType = MidGame.CurrentLevel().gameMode.goalType;
			this.fontDrawer2.Clear();
			this.fontDrawer2.color = new Color(255f, 255f, 255f, this.fadeAlpha);
			if (goalType == LevelObj.GOAL_YELLOW_BALL_TIMED)
			{
				this.fontDrawer2.AppendLocal("WIN_SCREEN_FAILED_OUT_OF_TIME");
			}
			else if (goalType == LevelObj.GOAL_ALL_BALLS_HEALTH || goalType == LevelObj.GOAL_DEFEAT_BOSS)
			{
				this.fontDrawer2.AppendLocal("WIN_SCREEN_FAILED_TOO_MUCH_DAMAGE");
			}
			else if (MidGame.staticMidGame.playerList[1] != null && MidGame.staticMidGame.playerList[1].robotVersion)
			{
				this.fontDrawer2.AppendLocal("WIN_SCREEN_FAILED_BUGS_WON");
			}
			this.fontScrapVec1.@set(this.fontVec1);
			this.fontScrapVec1.x -= this.fontDrawer2.getWidth() * 0.5f;
			this.fontDrawer2.drawString(this.fontScrapVec1.x, this.fontVec1.y, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 2f, 2f);
			// Scores appear once the fade passes 0.7. Active players are centred as a row with 200
			// between them: with two active, the first sits 200 left of centre and the second at
			// centre.
			if (this.fadeAlpha > 0.7f)
			{
				PigGameBase.fontDrawer.color = new Color(255f, 255f, 200f, 255f);
				PigGameBase.fontDrawer.scale.@set(HudObj.HUD_FONT_SCALE_LARGE);
				Player[] players = MidGame.staticMidGame.playerList;
				int activeCount = 0;
				for (int i = 0; i < players.Length; i++)
				{
					if (players[i].activeInLevel)
					{
						activeCount++;
					}
				}
				float scoreSpacing = 200f;
				float scoreScale = 3f;
				float scoreX = (float)CalnoLioBase.GameWidth * 0.5f - (float)activeCount * scoreSpacing * 0.5f;
				float scoreY = (float)CalnoLioBase.GameHeight * 0.65f;
				for (int j = 0; j < players.Length; j++)
				{
					if (players[j].activeInLevel)
					{
						MidGame.hudObj.DrawCompletePlayerScore(scoreX, scoreY, players, j, scoreScale, false);
						scoreX += scoreSpacing;
					}
				}
				// The balls-remaining label ends at the x just past the last score.
				if (this.singlePlayerFailure && (goalType == LevelObj.GOAL_ALL_BALLS_HEALTH || goalType == LevelObj.GOAL_YELLOW_BALL_TIMED || goalType == LevelObj.GOAL_ALL_BALLS))
				{
					PigGameBase.fontDrawer.Clear();
					PigGameBase.fontDrawer.scale.@set(HudObj.HUD_FONT_SCALE_SMALL);
					PigGameBase.fontDrawer.AppendLocal("WIN_SCREEN_BALLS_REMAINING");
					PigGameBase.fontDrawer.drawString(scoreX - (float)PigGameBase.fontDrawer.getWidth(), scoreY - 55f - (float)PigGameBase.fontDrawer.getHeight() * 0.5f, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 2f, 2f);
				}
			}
		}
		if (this.currentState == STATE_LOADING)
		{
			for (int k = 0; k < this.winText.Length; k++)
			{
				PigGameBase.fontDrawer.Clear();
				PigGameBase.fontDrawer.Append(this.winText[k].LetterToDraw().ToString());
				PigGameBase.fontDrawer.Scale(2f);
				PigGameBase.fontDrawer.drawString(this.winText[k].pos.x, this.winText[k].pos.y + this.winText[k].GetBob(this.currentStateTime), 1f, 1f, 0.7f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 4f, 0f);
			}
		}
		// States 40 to 51 span STATE_NEW_INTRO to STATE_VIEW_BOSS_PEARL_WAIT; the >= 41 checks
		// hide the texts during the intro.
		if (this.currentState >= 40 && this.currentState <= 51)
		{
			float titleYOffset = -230f;
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.AppendLocal("WIN_SCREEN_LEVEL_RATING");
			this.fontScrapVec1.@set(this.fontVec1);
			this.fontScrapVec1.x -= (float)PigGameBase.fontDrawer.getWidth() * 0.5f;
			if (this.currentState >= 41)
			{
				PigGameBase.fontDrawer.drawString(this.fontScrapVec1.x, this.fontVec1.y + titleYOffset, 1f, 1f, 0.7f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 4f, 0f);
			}
			this.fontVec1.y += 50f;
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.AppendLocal(MenuWinScreen.MedalToString(this.medalEarned));
			Color medalColor = MenuWinScreen.MedalToColor(this.medalEarned);
			this.fontScrapVec1.@set(this.fontVec1Backup);
			this.fontScrapVec1.x -= (float)PigGameBase.fontDrawer.getWidth() * 0.5f;
			if (this.currentState >= 41)
			{
				PigGameBase.fontDrawer.drawString(this.fontScrapVec1.x, this.fontVec1.y + titleYOffset, medalColor.r, medalColor.g, medalColor.b, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 4f, 0f);
			}
			this.fontVec1.y += 100f;
			float pearlYOffset = 450f;
			this.fontScrapVec1.@set(this.fontVec1Backup);
			this.fontScrapVec1.y += pearlYOffset;
			this.anims[MenuWinScreen.ANIMS_PEARL_BACK].Draw(new Vec2(this.fontScrapVec1.x, this.fontScrapVec1.y), 0f, MenuWinScreen.shineOrigin, this.pearlScale, 1f, 1f, 1f, 1f);
			this.fontScrapVec1.@set(this.fontVec1);
			this.fontVec1BackupMedals.@set(this.fontScrapVec1);
			// Slots are centred on the cursor, 200 apart. For three levels the offsets are -200, 0
			// and 200, and the current level's slot becomes the medal's landing point.
			float medalSpacing = 200f;
			float medalOffset = -(medalSpacing * (float)(levelCount - 1)) * 0.5f;
			for (int l = 0; l < levelCount; l++)
			{
				if (l == levelIndex)
				{
					this.newMedalEndPos.@set(this.fontScrapVec1.x + medalOffset, this.fontScrapVec1.y);
				}
				this.anims[MenuWinScreen.ANIMS_MEDAL_BACK].Draw(new Vec2(this.fontScrapVec1.x + medalOffset, this.fontScrapVec1.y), 0f, MenuWinScreen.shineOrigin, this.backMedalScale, 1f, 1f, 1f, 1f);
				medalOffset += medalSpacing;
			}
			float timeYOffset = -120f;
			this.fontVec1.@set(this.fontVec1Backup);
			this.fontDrawer2.scale.@set(1f);
			this.fontDrawer2.color = new Color(1f, 1f, 1f, 1f);
			this.fontDrawer2.Clear();
			this.fontDrawer2.Append("'");
			this.fontDrawer2.AppendLocal(MidGame.currentLevelTitle);
			this.fontDrawer2.Append("'");
			this.fontScrapVec1.@set((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.07f);
			this.fontScrapVec1.x -= this.fontDrawer2.getWidth() * 0.5f;
			this.fontDrawer2.SetColor(PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 1f);
			this.fontDrawer2.drawString(this.fontScrapVec1.x, this.fontVec1.y + titleYOffset - 60f, this.fontDrawer2.color.r, this.fontDrawer2.color.g, this.fontDrawer2.color.b, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 2f, 0f);
			this.fontDrawer2.SetColor(1f, 1f, 1f, 1f);
			this.fontDrawer2.Clear();
			this.fontDrawer2.AppendFormatLocal("WIN_SCREEN_TIME_SECONDS", new object[]
			{
				this.timeTaken.ToString("0.00")
			});
			// Time is shown with two decimals; a new best appends its label after some padding.
			if (this.newBest)
			{
				this.fontDrawer2.AppendLocal("     ");
				this.fontDrawer2.AppendLocal("WIN_SCREEN_NEW_BEST_TIME");
			}
			this.fontScrapVec1.@set(this.fontVec1);
			this.fontScrapVec1.x -= this.fontDrawer2.getWidth() * 0.5f;
			if (this.currentState >= 41)
			{
				this.fontDrawer2.drawString(this.fontScrapVec1.x, this.fontVec1.y + timeYOffset, LevelStartScreen.blueColor.r, LevelStartScreen.blueColor.g, LevelStartScreen.blueColor.b, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 2f, 2f);
			}
			this.fontVec1.y += 60f;
			this.fontDrawer2.SetColor(1f, 1f, 1f, 1f);
			this.fontScrapVec1.@set(this.fontVec1);
			this.fontDrawer2.Clear();
			// Antenna use replaces the next-medal hint with the antenna text.
			bool noAntenna = true;
			if (MidGame.CurrentLevel().gameMode.GetUsedAntenna())
			{
				noAntenna = false;
				this.fontDrawer2.AppendLocal("ANTENNA_RETRY_TEXT");
			}
			if (!noAntenna)
			{
				this.fontDrawer2.scale.@set(0.85f);
				this.fontScrapVec1.x -= this.fontDrawer2.getWidth() * 0.5f;
				this.fontDrawer2.color = new Color(1f, 1f, 0.3f, 1f);
				this.fontDrawer2.drawString(this.fontScrapVec1.x, this.fontVec1.y + timeYOffset, this.fontDrawer2.color.r, this.fontDrawer2.color.g, this.fontDrawer2.color.b, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 2f, 0f);
			}
			else if (this.medalEarned < MenuWinScreen.MEDAL_GOLD && this.currentState >= 41)
			{
				// The next-medal hint appears only below gold, and only after the intro.
				this.fontDrawer2.scale.@set(1f);
				this.fontDrawer2.Clear();
				this.fontDrawer2.AppendFormatLocal("WIN_SCREEN_NEXT_MEDAL", new object[]
				{
					this.nextGoalTime
				});
				this.fontScrapVec1.@set(this.fontVec1);
				this.fontDrawer2.drawString(this.fontScrapVec1.x, this.fontVec1.y + timeYOffset, this.fontDrawer2.color.r, this.fontDrawer2.color.g, this.fontDrawer2.color.b, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 2f, 0f);
			}
			this.fontDrawer2.scale.@set(1f);
			this.fontScrapVec1.@set(this.fontVec1);
			this.fontScrapVec2.@set(this.fontVec1);
			// Draws the recorded medals for the node's other levels. The current level's medal is
			// drawn separately at newMedalPos so that it can fly in.
			medalOffset = -(medalSpacing * (float)(levelCount - 1)) * 0.5f;
			MapTouchObj lastTouchObj = MidGame.staticMidGame.mapPlayerNew.lastTouchObj;
			if (lastTouchObj != null)
			{
				for (int m = 0; m < levelCount; m++)
				{
					string levelName = lastTouchObj.levelNodeNames[m];
					int medalWon = MidGame.staticMidGame.LevelNodeMedalWon(levelName);
					if (medalWon > -1)
					{
						if (m == levelIndex)
						{
							this.newMedalEndPos.@set(this.fontVec1BackupMedals.x + medalOffset, this.fontVec1BackupMedals.y);
							this.fontScrapVec2.@set(this.newMedalEndPos);
						}
						else
						{
							this.anims[medalWon].Draw(new Vec2(this.fontVec1BackupMedals.x + medalOffset, this.fontVec1BackupMedals.y), 0f, MenuWinScreen.shineOrigin, this.backMedalScale, 1f, 1f, 1f, 1f);
						}
					}
					medalOffset += medalSpacing;
				}
			}
			this.sparklePosMedal.@set(this.fontScrapVec2);
			this.sparklePosMedal.y -= 100f;
			// The big scale is used while the medal flies in, and the pulsing scale afterwards.
			if (this.currentState != STATE_NEW_INTRO)
			{
				if (this.currentState == STATE_NEW_MEDAL_IN)
				{
					this.anims[this.medalEarned].Draw(this.newMedalPos, 0f, MenuWinScreen.shineOrigin, this.medalScaleBig, 1f, 1f, 1f, 1f);
				}
				else
				{
					this.anims[this.medalEarned].Draw(this.newMedalPos, 0f, MenuWinScreen.shineOrigin, this.medalScale, 1f, 1f, 1f, 1f);
				}
			}
			this.fontVec1.y += 120f;
			// pearlWon is read for the node's first level. A pearl already owned is drawn without
			// the clam sequence when this run did not win it.
			bool pearlWon = false;
			lastTouchObj = MidGame.staticMidGame.mapPlayerNew.lastTouchObj;
			if (lastTouchObj != null)
			{
				string firstLevelName = lastTouchObj.levelNodeNames[0];
				pearlWon = MidGame.staticMidGame.LevelNodePearlWon(firstLevelName);
			}
			this.fontScrapVec1.@set(this.fontVec1Backup);
			this.fontScrapVec1.y += pearlYOffset;
			this.sparklePosPearl.@set(this.fontScrapVec1);
			this.clamHead.DrawShadowWinScreen();
			this.clamHead.Draw();
			if (pearlWon && !this.wonPearl1st)
			{
				this.anims[MenuWinScreen.ANIMS_PEARL_BIG].Draw(new Vec2(this.sparklePosPearl.x, this.sparklePosPearl.y), 0f, MenuWinScreen.shineOrigin, this.pearlScale, 1f, 1f, 1f, 1f);
				if (this.bossIconAwarded > -1)
				{
					this.sparklePosBoss.@set(this.sparklePosPearl);
					int bossAnimIndex = MenuWinScreen.GetBossWorldAnimIndex(this.bossIconAwarded);
					this.anims[bossAnimIndex].Draw(new Vec2(this.sparklePosPearl.x, this.sparklePosPearl.y), 0f, MenuWinScreen.shineOrigin, this.pearlScale, 1f, 1f, 1f, 1f);
				}
			}
			else if (this.didPearlAwardSP)
			{
				// During this run's award, the text names the boss when one was beaten, and the
				// pearl itself appears from state 47 upward or in STATE_NEW_ENDING.
				PigGameBase.fontDrawer.Clear();
				if (this.bossIconAwarded > -1)
				{
					PigGameBase.fontDrawer.AppendLocal("WIN_SCREEN_BEAT_THE_BOSS");
					PigGameBase.fontDrawer.AppendLocal(" ");
					PigGameBase.fontDrawer.AppendLocal(MenuWinScreen.BossToString(MidGame.worldIndexMap));
					PigGameBase.fontDrawer.Append("!");
				}
				else
				{
					PigGameBase.fontDrawer.AppendLocal("WIN_SCREEN_GOT_PEARL");
				}
				this.fontScrapVec1.@set(this.fontVec1Backup);
				this.fontScrapVec1.y += pearlYOffset - 130f;
				this.fontScrapVec1.x -= (float)PigGameBase.fontDrawer.getWidth() * 0.5f;
				PigGameBase.fontDrawer.drawString(this.fontScrapVec1.x, this.fontScrapVec1.y, 1f, 1f, 0.7f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 4f, 0f);
				if (this.currentState >= 47 || this.currentState == STATE_NEW_ENDING)
				{
					this.anims[MenuWinScreen.ANIMS_PEARL_BIG].Draw(new Vec2(this.sparklePosPearl.x, this.sparklePosPearl.y), 0f, MenuWinScreen.shineOrigin, this.pearlScale, 1f, 1f, 1f, 1f);
					if (this.bossIconAwarded > -1)
					{
						this.sparklePosBoss.@set(this.sparklePosPearl);
						int bossAnimIndex = MenuWinScreen.GetBossWorldAnimIndex(this.bossIconAwarded);
						this.anims[bossAnimIndex].Draw(new Vec2(this.sparklePosPearl.x, this.sparklePosPearl.y), 0f, MenuWinScreen.shineOrigin, this.pearlScale, 1f, 1f, 1f, 1f);
					}
				}
			}
			// The leaderboard panel needs input on, leaderboards enabled and a touched node, and
			// in demo mode the node's pearl must also have been started.
			if (this.acceptsInput && PigEatBallGame.staticThis.gameSettings.enableLeaderboards && MidGame.currentTouchLevelNode != null && (!MidGame.isDemoMode || MidGame.currentTouchLevelNode.PearlWonStarted()))
			{
				PigGameBase.fontDrawer.Clear();
				PigGameBase.fontDrawer.AppendLocal("WIN_SCREEN_LEADERBOARD");
				this.fontScrapVec1.x = (float)CalnoLioBase.GameWidth * 0.05f;
				this.fontScrapVec1.y = (float)CalnoLioBase.GameHeight * 0.1f;
				PigGameBase.fontDrawer.drawString(this.fontScrapVec1.x, this.fontScrapVec1.y, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 1f, 0f);
				if (this.leaderboardState != MenuWinScreen.LeaderboardState.None)
				{
					MidGame.fontDrawerTalk.Clear();
					if (this.leaderboardState == MenuWinScreen.LeaderboardState.Friends)
					{
						MidGame.fontDrawerTalk.AppendLocal("WIN_SCREEN_LEADERBOARD_FRIENDS");
					}
					else if (this.leaderboardState == MenuWinScreen.LeaderboardState.Global)
					{
						MidGame.fontDrawerTalk.AppendLocal("WIN_SCREEN_LEADERBOARD_GLOBAL");
					}
					this.fontScrapVec1.x = (float)CalnoLioBase.GameWidth * 0.05f;
					this.fontScrapVec1.y = (float)CalnoLioBase.GameHeight * 0.15f;
					MidGame.fontDrawerTalk.Scale(1f);
					MidGame.fontDrawerTalk.drawString(this.fontScrapVec1.x, this.fontScrapVec1.y, PigGameButton.redDark_Red, PigGameButton.redDark_Green, PigGameButton.redDark_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 1f, 1f, 1f, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 1f, 0f);
					this.fontScrapVec1.x = (float)CalnoLioBase.GameWidth * 0.05f;
					this.fontScrapVec1.y = (float)CalnoLioBase.GameHeight * 0.2f;
					Vec2 savedScale = MidGame.fontDrawerTalk.Scale();
					MidGame.fontDrawerTalk.Scale(0.7f);
					if (this.leaderboardEntries.Count > 0)
					{
						// The back panel's height scales with the number of entries.
						this.centerPiecePink.Draw(0, this.fontScrapVec1.x, this.fontScrapVec1.y, 0f, Vec2.ZERO, new Vec2(34.375f, MidGame.fontDrawerTalk.letterHeight() * this.leaderboardEntries.Count / 16f), Color.white);
						for (int n = 0; n < this.leaderboardEntries.Count; n++)
						{
							MidGame.fontDrawerTalk.Clear();
							string rankText;
							// A rank of -1 is shown as the list size followed by +.
							if (this.leaderboardEntries[n].rank == -1)
							{
								rankText = this.leaderboardEntries.Count + "+";
							}
							else
							{
								rankText = this.leaderboardEntries[n].rank.ToString();
							}
							MidGame.fontDrawerTalk.Append(rankText + ". " + this.leaderboardEntries[n].username);
							MidGame.fontDrawerTalk.drawString(this.fontScrapVec1.x, this.fontScrapVec1.y, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 2f, 0f);
							MidGame.fontDrawerTalk.Clear();
							// Scores are divided by 1000 and shown with two decimals, the same
							// scaling StartWin applies to play time.
							MidGame.fontDrawerTalk.Append((this.leaderboardEntries[n].score / 1000f).ToString("0.00"));
							MidGame.fontDrawerTalk.drawString(this.fontScrapVec1.x + 350f, this.fontScrapVec1.y, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 2f, 0f);
							this.disguiseIcons.anims[this.leaderboardEntries[n].disguise].Draw(new Vec2(this.fontScrapVec1.x + 440f, this.fontScrapVec1.y), 0f, Vec2.ZERO, new Vec2(1.25f, 1.25f), Color.white);
							// A powerup of -1 draws no icon.
							if (this.leaderboardEntries[n].powerup != -1)
							{
								this.powerupArt.anims[this.leaderboardEntries[n].powerup].Draw(new Vec2(this.fontScrapVec1.x + 490f, this.fontScrapVec1.y), 0f, Vec2.ZERO, new Vec2(1.25f, 1.25f), Color.white);
							}
							this.fontScrapVec1.y += MidGame.fontDrawerTalk.letterHeight();
						}
					}
					else
					{
						MidGame.fontDrawerTalk.Clear();
						// Empty-list message priority: offline first, then a stored error key,
						// otherwise the loading text.
						if (!PigEatBallGame.Platform.IsOnline)
						{
							MidGame.fontDrawerTalk.AppendLocal("WIN_SCREEN_NEEDS_ONLINE_MODE");
						}
						else if (!string.IsNullOrEmpty(this.leaderboardError))
						{
							MidGame.fontDrawerTalk.AppendLocal(this.leaderboardError);
						}
						else
						{
							MidGame.fontDrawerTalk.AppendLocal("WIN_SCREEN_LOADING");
						}
						MidGame.fontDrawerTalk.drawString(this.fontScrapVec1.x, this.fontScrapVec1.y, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 2f, 0f);
					}
					if (MidGame.easyModeSet)
					{
						this.fontScrapVec1.@set(100f, 30f);
						MidGame.fontDrawerTalk.Clear();
						MidGame.fontDrawerTalk.AppendLocal("WIN_SCREEN_NOT_IN_EASY_MODE");
						MidGame.fontDrawerTalk.drawString(this.fontScrapVec1.x, this.fontScrapVec1.y, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 2f, 0f);
					}
					// The talk font is shared, so its saved scale is restored.
					MidGame.fontDrawerTalk.Scale(savedScale);
				}
			}
		}
	}

	/// <summary>
	/// Turns a boss icon id into its anims index: icon 4 maps to simple index 1, giving
	/// ANIMS_WORLD1_BOSS + 1 = 20.
	/// </summary>
	public static int GetBossWorldAnimIndex(int bossIcon)
	{
		return MenuWinScreen.GetBossWorldSimpleIndex(bossIcon) + MenuWinScreen.ANIMS_WORLD1_BOSS;
	}

	/// <summary>
	/// Maps icon ids 1, 4, 5, 7, 8 and 9 to 0 through 5; any other id, including -1, gives 0.
	/// </summary>
	public static int GetBossWorldSimpleIndex(int bossIcon)
	{
		if (bossIcon == 1)
		{
			return 0;
		}
		if (bossIcon == 4)
		{
			return 1;
		}
		if (bossIcon == 5)
		{
			return 2;
		}
		if (bossIcon == 7)
		{
			return 3;
		}
		if (bossIcon == 8)
		{
			return 4;
		}
		if (bossIcon == 9)
		{
			return 5;
		}
		return 0;
	}

	/// <summary>
	/// Maps a world number to a boss name key; numbers not listed give the fallback text.
	/// </summary>
	public static string BossToString(int worldBossBeaten)
	{
		switch (worldBossBeaten)
		{
		case 1:
			return "BOSS_NAME_CENTIPEDE";
		case 4:
			return "BOSS_NAME_OCTOPUS";
		case 5:
			return "BOSS_NAME_NACHOS";
		case 7:
			return "BOSS_NAME_PIG";
		case 8:
			return "BOSS_NAME_ROOSTER";
		case 3:
			return "BOSS_NAME_YETI";
		default:
			return "BOSS PLACEHOLDER NAME";
		}
	}

	/// <summary>
	/// Converts a medal value to its localisation key; other values give an empty string.
	/// </summary>
	public static string MedalToString(int medalPassed)
	{
		if (medalPassed == MenuWinScreen.MEDAL_BRONZE)
		{
			return "MEDAL_BRONZE";
		}
		if (medalPassed == MenuWinScreen.MEDAL_SILVER)
		{
			return "MEDAL_SILVER";
		}
		if (medalPassed == MenuWinScreen.MEDAL_GOLD)
		{
			return "MEDAL_GOLD";
		}
		return string.Empty;
	}

	/// <summary>
	/// Returns a fixed tint for each medal value, and white for any other value.
	/// </summary>
	public static Color MedalToColor(int medalPassed)
	{
		if (medalPassed == MenuWinScreen.MEDAL_BRONZE)
		{
			return new Color(0.91015625f, 0.5859375f, 0.4765625f, 1f);
		}
		if (medalPassed == MenuWinScreen.MEDAL_SILVER)
		{
			return new Color(0.84765625f, 0.84765625f, 0.94921875f, 1f);
		}
		if (medalPassed == MenuWinScreen.MEDAL_GOLD)
		{
			return new Color(0.84765625f, 0.84765625f, 0.09765625f, 1f);
		}
		return Color.white;
	}

	/// <summary>
	/// Called once the medal has landed. It goes to the clam sequence when the first-place player
	/// won a pearl, marking the boss award when an icon was awarded, and to the ending state
	/// otherwise.
	/// </summary>
	private void CheckAfterMedalState()
	{
		MapTouchObj lastTouchObj = MidGame.staticMidGame.mapPlayerNew.lastTouchObj;
		if (lastTouchObj != null)
		{
			int levelCount = MidGame.staticMidGame.CurrentLevelNodeLevelCount();
			int medalCount = 0;
			for (int i = 0; i < levelCount; i++)
			{
				string levelName = lastTouchObj.levelNodeNames[i];
				int medalWon = MidGame.staticMidGame.LevelNodeMedalWon(levelName);
				if (medalWon > -1)
				{
					medalCount++;
				}
			}
		}
		if (this.wonPearl1st)
		{
			if (this.bossIconAwarded > -1)
			{
				this.didBossAwardSP = true;
			}
			this.SetState(STATE_NEW_CLAM_SPIT);
		}
		else
		{
			this.SetState(STATE_NEW_ENDING);
		}
	}

	/// <summary>
	/// Failure counterpart of UpdateConfetti: advances both timers and keeps the player crying
	/// until the full window runs out.
	/// </summary>
	private void UpdateTears(float timestep, Player spitterPlayer)
	{
		this.confettiTimer.update(timestep);
		this.confettiFullTimer.update(timestep);
		if (!this.confettiFullTimer.isReady())
		{
			spitterPlayer.pigHead.DoCrying();
		}
	}

	/// <summary>
	/// Runs the celebration for one player. The player may celebrate while its head can spit or is
	/// happy, and the full window advances only while it may, so a head that cannot celebrate
	/// stretches the window. Each time the burst interval is ready within the window, it shakes the
	/// camera, plays the confetti sound and launches confetti from the head's front edge along the
	/// player's angle. Once the window has run out, the sound is stopped instead.
	/// </summary>
	private void UpdateConfetti(float timestep, Player spitterPlayer)
	{
		bool canCelebrate = spitterPlayer.pigHead.CanSpitBall();
		if (!canCelebrate)
		{
			canCelebrate = spitterPlayer.pigHead.IsHappy();
		}
		this.confettiTimer.update(timestep);
		if (canCelebrate)
		{
			this.confettiFullTimer.update(timestep);
			if (!this.confettiFullTimer.isReady() && spitterPlayer.pigHead.CanSpitBall())
			{
				spitterPlayer.pigHead.DoHappy();
			}
		}
		if (this.confettiTimer.isReady())
		{
			if (!this.confettiFullTimer.isReady())
			{
				if (canCelebrate)
				{
					PigGameBase.camera2D.CameraShake(200f, 2f);
					spitterPlayer.TryConfettiSound();
					// Launch point: half the head's hit width times its scale, rotated by the
					// player's angle and added to the head position.
					PigGameObj.scrapVec1.@set(spitterPlayer.pigHead.scale.x * 0.5f * spitterPlayer.pigHead.hitWidthHalf, 0f);
					MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(spitterPlayer.angle));
					PigGameObj.scrapVec1.add(spitterPlayer.pigHead.pos);
					PigGameObj.scrapVec2.@set(1f, 0f);
					MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians(spitterPlayer.angle));
					this.confettiTimer.reset();
					FxInfoPack.staticPack.Clear();
					FxInfoPack.staticPack.startPos.@set(PigGameObj.scrapVec1);
					// Effect type 5 is used outside the loading states; inside them, whatever
					// value Clear left is kept.
					if (this.currentState != STATE_LOADING && this.currentState != STATE_LOADING_FAILURE)
					{
						FxInfoPack.staticPack.fxType = 5;
					}
					FxInfoPack.staticPack.spawnRangeX = 10f;
					FxInfoPack.staticPack.spawnRangeY = 10f;
					FxInfoPack.staticPack.speedAdd = 1.3f;
					FxInfoPack.staticPack.speedMin = 0.1f;
					FxInfoPack.staticPack.decelSpeed = 0.0006f;
					FxInfoPack.staticPack.acc.x = 0.0004f;
					FxInfoPack.staticPack.acc.y = 0.0006f;
					FxInfoPack.staticPack.spinSpeedAdd = 0.2f;
					FxInfoPack.staticPack.spinSpeedMin = 0.05f;
					FxInfoPack.staticPack.velLaunchAngle = spitterPlayer.angle;
					FxInfoPack.staticPack.launchAngleRange = 25f;
					FxInfoPack.staticPack.newIdleAnimIndex = spitterPlayer.confettiStateFX;
					FxInfoPack.staticPack.playSpeed = 1f;
					FxInfoPack.staticPack.newLoopingAnim = true;
					FxInfoPack.staticPack.randomizeFrame = true;
					// Each burst randomly starts at scale 3 or 4 and shrinks to 1 over 2000.
					if (CalnoLioBase.Rand.Next(2) == 0)
					{
						FxInfoPack.staticPack.startScale = 3f;
					}
					else
					{
						FxInfoPack.staticPack.startScale = 4f;
					}
					FxInfoPack.staticPack.endScale = 1f;
					FxInfoPack.staticPack.lifetime = 2000f;
					// Bursts thin out toward the end of the window: up to 5 pieces per group, then
					// 4 after 60% of the window, 3 after 70%, 2 after 80% and 1 after 90%. Each
					// group launches Rand.Next(max) + 1 pieces, so between 1 and max.
					int maxLaunch = 5;
					int launchCount = 0;
					float percentDone = this.confettiFullTimer.percentDone();
					if (percentDone > 0.9f)
					{
						maxLaunch = 1;
					}
					else if (percentDone > 0.8f)
					{
						maxLaunch = 2;
					}
					else if (percentDone > 0.7f)
					{
						maxLaunch = 3;
					}
					else if (percentDone > 0.6f)
					{
						maxLaunch = 4;
					}
					// In multiplayer with this confetti effect, three colour groups are launched
					// in the player number's colours; other effects launch three uncoloured
					// groups.
					if (this.MPTrue)
					{
						if (spitterPlayer.confettiStateFX == 42)
						{
							if (spitterPlayer.playerNum == 0)
							{
								FxInfoPack.staticPack.newRed = 0.84705883f;
								FxInfoPack.staticPack.newGreen = 0.3529412f;
								FxInfoPack.staticPack.newBlue = 0.44705883f;
								launchCount = CalnoLioBase.Rand.Next(maxLaunch) + 1;
								FxChunksGeneral.LaunchGroupSpread(launchCount);
								FxInfoPack.staticPack.newRed = 1f;
								FxInfoPack.staticPack.newGreen = 0.77254903f;
								FxInfoPack.staticPack.newBlue = 0.81960785f;
								launchCount = CalnoLioBase.Rand.Next(maxLaunch) + 1;
								FxChunksGeneral.LaunchGroupSpread(launchCount);
								FxInfoPack.staticPack.newRed = 0.6117647f;
								FxInfoPack.staticPack.newGreen = 0.11764706f;
								FxInfoPack.staticPack.newBlue = 0.21176471f;
								launchCount = CalnoLioBase.Rand.Next(maxLaunch) + 1;
								FxChunksGeneral.LaunchGroupSpread(launchCount);
							}
							else if (spitterPlayer.playerNum == 1)
							{
								FxInfoPack.staticPack.newRed = 1f;
								FxInfoPack.staticPack.newGreen = 0.7764706f;
								FxInfoPack.staticPack.newBlue = 0.6431373f;
								launchCount = CalnoLioBase.Rand.Next(maxLaunch) + 1;
								FxChunksGeneral.LaunchGroupSpread(launchCount);
								FxInfoPack.staticPack.newRed = 0.9137255f;
								FxInfoPack.staticPack.newGreen = 0.8862745f;
								FxInfoPack.staticPack.newBlue = 0.21176471f;
								launchCount = CalnoLioBase.Rand.Next(maxLaunch) + 1;
								FxChunksGeneral.LaunchGroupSpread(launchCount);
								FxInfoPack.staticPack.newRed = 0.85882354f;
								FxInfoPack.staticPack.newGreen = 0.36078432f;
								FxInfoPack.staticPack.newBlue = 0.1882353f;
								launchCount = CalnoLioBase.Rand.Next(maxLaunch) + 1;
								FxChunksGeneral.LaunchGroupSpread(launchCount);
							}
							else if (spitterPlayer.playerNum == 2)
							{
								FxInfoPack.staticPack.newRed = 0.69803923f;
								FxInfoPack.staticPack.newGreen = 0.9647059f;
								FxInfoPack.staticPack.newBlue = 0.2901961f;
								launchCount = CalnoLioBase.Rand.Next(maxLaunch) + 1;
								FxChunksGeneral.LaunchGroupSpread(launchCount);
								FxInfoPack.staticPack.newRed = 0.34509805f;
								FxInfoPack.staticPack.newGreen = 0.7921569f;
								FxInfoPack.staticPack.newBlue = 0.14901961f;
								launchCount = CalnoLioBase.Rand.Next(maxLaunch) + 1;
								FxChunksGeneral.LaunchGroupSpread(launchCount);
								FxInfoPack.staticPack.newRed = 0.16862746f;
								FxInfoPack.staticPack.newGreen = 0.5176471f;
								FxInfoPack.staticPack.newBlue = 0f;
								launchCount = CalnoLioBase.Rand.Next(maxLaunch) + 1;
								FxChunksGeneral.LaunchGroupSpread(launchCount);
							}
							else if (spitterPlayer.playerNum == 3)
							{
								FxInfoPack.staticPack.newRed = 0.56078434f;
								FxInfoPack.staticPack.newGreen = 0.8666667f;
								FxInfoPack.staticPack.newBlue = 0.8666667f;
								launchCount = CalnoLioBase.Rand.Next(maxLaunch) + 1;
								FxChunksGeneral.LaunchGroupSpread(launchCount);
								FxInfoPack.staticPack.newRed = 0.2f;
								FxInfoPack.staticPack.newGreen = 0.5647059f;
								FxInfoPack.staticPack.newBlue = 0.5764706f;
								launchCount = CalnoLioBase.Rand.Next(maxLaunch) + 1;
								FxChunksGeneral.LaunchGroupSpread(launchCount);
								FxInfoPack.staticPack.newRed = 0.07450981f;
								FxInfoPack.staticPack.newGreen = 0.43137255f;
								FxInfoPack.staticPack.newBlue = 0.44313726f;
								launchCount = CalnoLioBase.Rand.Next(maxLaunch) + 1;
								FxChunksGeneral.LaunchGroupSpread(launchCount);
							}
						}
						else
						{
							launchCount = CalnoLioBase.Rand.Next(maxLaunch) + 1;
							FxChunksGeneral.LaunchGroupSpread(launchCount);
							launchCount = CalnoLioBase.Rand.Next(maxLaunch) + 1;
							FxChunksGeneral.LaunchGroupSpread(launchCount);
							launchCount = CalnoLioBase.Rand.Next(maxLaunch) + 1;
							FxChunksGeneral.LaunchGroupSpread(launchCount);
						}
					}
					else
					{
						// Single player launches three uncoloured groups unless the player uses
						// this effect. Then, always for this effect or on a coin flip otherwise,
						// it launches three more groups in the medal's colours.
						if (spitterPlayer.confettiStateFX != 42)
						{
							launchCount = CalnoLioBase.Rand.Next(maxLaunch) + 1;
							FxChunksGeneral.LaunchGroupSpread(launchCount);
							launchCount = CalnoLioBase.Rand.Next(maxLaunch) + 1;
							FxChunksGeneral.LaunchGroupSpread(launchCount);
							launchCount = CalnoLioBase.Rand.Next(maxLaunch) + 1;
							FxChunksGeneral.LaunchGroupSpread(launchCount);
						}
						if (spitterPlayer.confettiStateFX == 42 || CalnoLioBase.Rand.Next(2) > 0)
						{
							if (this.medalEarned == MenuWinScreen.MEDAL_GOLD)
							{
								FxInfoPack.staticPack.newIdleAnimIndex = 42;
								FxInfoPack.staticPack.newRed = 0.9137255f;
								FxInfoPack.staticPack.newGreen = 0.8862745f;
								FxInfoPack.staticPack.newBlue = 0.21176471f;
								launchCount = CalnoLioBase.Rand.Next(maxLaunch) + 1;
								FxChunksGeneral.LaunchGroupSpread(launchCount);
								FxInfoPack.staticPack.newRed = 1f;
								FxInfoPack.staticPack.newGreen = 1f;
								FxInfoPack.staticPack.newBlue = 1f;
								launchCount = CalnoLioBase.Rand.Next(maxLaunch) + 1;
								FxChunksGeneral.LaunchGroupSpread(launchCount);
								FxInfoPack.staticPack.newRed = 0f;
								FxInfoPack.staticPack.newGreen = 1f;
								FxInfoPack.staticPack.newBlue = 1f;
								launchCount = CalnoLioBase.Rand.Next(maxLaunch) + 1;
								FxChunksGeneral.LaunchGroupSpread(launchCount);
							}
							else if (this.medalEarned == MenuWinScreen.MEDAL_SILVER)
							{
								FxInfoPack.staticPack.newIdleAnimIndex = 42;
								FxInfoPack.staticPack.newRed = 0.8f;
								FxInfoPack.staticPack.newGreen = 0.89411765f;
								FxInfoPack.staticPack.newBlue = 0.99215686f;
								launchCount = CalnoLioBase.Rand.Next(maxLaunch) + 1;
								FxChunksGeneral.LaunchGroupSpread(launchCount);
								FxInfoPack.staticPack.newRed = 0.9764706f;
								FxInfoPack.staticPack.newGreen = 0.79607844f;
								FxInfoPack.staticPack.newBlue = 0.79607844f;
								launchCount = CalnoLioBase.Rand.Next(maxLaunch) + 1;
								FxChunksGeneral.LaunchGroupSpread(launchCount);
								FxInfoPack.staticPack.newRed = 0.89411765f;
								FxInfoPack.staticPack.newGreen = 0.12941177f;
								FxInfoPack.staticPack.newBlue = 0.52156866f;
								launchCount = CalnoLioBase.Rand.Next(maxLaunch) + 1;
								FxChunksGeneral.LaunchGroupSpread(launchCount);
							}
							else if (this.medalEarned == MenuWinScreen.MEDAL_BRONZE)
							{
								FxInfoPack.staticPack.newIdleAnimIndex = 42;
								FxInfoPack.staticPack.newRed = 0.9529412f;
								FxInfoPack.staticPack.newGreen = 0.6627451f;
								FxInfoPack.staticPack.newBlue = 0.56078434f;
								launchCount = CalnoLioBase.Rand.Next(maxLaunch) + 1;
								FxChunksGeneral.LaunchGroupSpread(launchCount);
								FxInfoPack.staticPack.newRed = 0.93333334f;
								FxInfoPack.staticPack.newGreen = 1f;
								FxInfoPack.staticPack.newBlue = 0.79607844f;
								launchCount = CalnoLioBase.Rand.Next(maxLaunch) + 1;
								FxChunksGeneral.LaunchGroupSpread(launchCount);
								FxInfoPack.staticPack.newRed = 0.52156866f;
								FxInfoPack.staticPack.newGreen = 0.89411765f;
								FxInfoPack.staticPack.newBlue = 0.50980395f;
								launchCount = CalnoLioBase.Rand.Next(maxLaunch) + 1;
								FxChunksGeneral.LaunchGroupSpread(launchCount);
							}
						}
					}
				}
				else
				{
					spitterPlayer.StopConfettiSound();
				}
			}
			else
			{
				spitterPlayer.StopConfettiSound();
			}
		}
	}

	/// <summary>
	/// Only turning input on has any effect: it activates the next button if it is not already
	/// active and sets acceptsInput. Passing false changes nothing.
	/// </summary>
	private void ToggleAcceptsInput(bool newSet)
	{
		if (newSet)
		{
			if (!this.nextButton.IsActive())
			{
				this.nextButton.DoActive();
			}
			this.acceptsInput = true;
		}
	}

	/// <summary>
	/// Per-frame logic: leaderboard timeouts, running a pending button action when its countdown
	/// ends, spinning and pulsing the sprites, the background box targets, and then the current
	/// state's timed behaviour. Several states read positions written by the previous draw.
	/// </summary>
	public override void MenuUpdate(FrameTime frameTime)
	{
		base.MenuUpdate(frameTime);
		if (this.isGettingLeadersFriends && Time.time - this.getLeadersFriendsStart > this.getLeadersTimeout)
		{
			this.leaderboardError = this.leaderboardErrorStr;
			this.isGettingLeadersFriends = false;
		}
		if (this.isGettingLeaders && Time.time - this.getLeadersStart > this.getLeadersTimeout)
		{
			this.leaderboardError = this.leaderboardErrorStr;
			this.isGettingLeaders = false;
		}
		// callButtonTimer counts down from shutdownTime, so the stored action runs once the
		// shutdown has had its full length.
		if (this.callButtonRetainedIndex >= 0)
		{
			this.callButtonTimer -= frameTime.GetStep();
			if (this.callButtonTimer <= 0f)
			{
				this.callFunctionDelayed(this.callButtonRetainedIndex);
				this.callButtonRetainedIndex = -1;
			}
		}
		float step = frameTime.GetStep();
		this.shineAngle += step * MenuWinScreen.spinSpeed;
		// The pulse period is 2π / 0.01, about 628 units of state time, and the scale stays
		// between 2.0 and 2.4.
		this.shineScale.@set(MenuWinScreen.defaultScale * (1f + MenuWinScreen.pulseScale - MenuWinScreen.pulseScale * Mathf.Sin((float)this.currentStateTime * 0.01f)));
		if (this.currentState == STATE_NEW_MEDAL)
		{
			this.medalScale.@set(MenuWinScreen.defaultScale * (1f + MenuWinScreen.pulseScale - MenuWinScreen.pulseScale * Mathf.Sin((float)this.currentStateTime * 0.01f)));
		}
		else
		{
			this.medalScale.@set(MenuWinScreen.defaultScale);
		}
		if (this.currentState == STATE_NEW_PEARL)
		{
			this.pearlScale.@set(MenuWinScreen.defaultScale * (1f + MenuWinScreen.pulseScale - MenuWinScreen.pulseScale * Mathf.Sin((float)this.currentStateTime * 0.01f)));
		}
		else
		{
			this.pearlScale.@set(MenuWinScreen.defaultScale);
		}
		this.sparkleTimer.update(step);
		this.shineAnim.Update(frameTime);
		this.pearlShineAnim.Update(frameTime);
		this.medalShineAnim.Update(frameTime);
		if ((this.currentState == STATE_CLAM_SPIT || this.currentState == STATE_NEW_CLAM_SPIT || this.currentState == STATE_PEARL) && this.MPTrue)
		{
			this.posUpdateTimer.update(step);
		}
		// When every player is CPU-controlled, the next button is pressed every frame in the
		// multiplayer result states; callFunction's time check stops each press from acting before
		// 50.
		if (MidGame.staticMidGame.AllPlayersCPU() && (this.currentState == STATE_MP_WINNER_IN || this.currentState == STATE_MP_WINNER || this.currentState == STATE_MP_CHANGE_OUT || this.currentState == STATE_MP_CHANGE_IN || this.currentState == STATE_PEARL))
		{
			this.buttonActHelp.functionIndex = 0;
			this.callFunction(this.buttonActHelp);
		}
		if (this.currentState == STATE_MP_FINAL)
		{
			MidGame.backAreaYellow.SetTargetAlpha(0f);
			MidGame.backAreaPink.SetTargetAlpha(0f);
			MidGame.backAreaRed.SetTargetAlpha(0f);
		}
		else if (this.currentState > 13 && this.currentState != STATE_LOADING_FAILURE)
		{
			// Past the loading state, except during loading failure, the pink and yellow boxes
			// grow to cover the screen.
			this.CenterYellowBox(this.centerBox);
			MidGame.backAreaPink.SetTargetSize((float)CalnoLioBase.GameWidth * 1f, (float)CalnoLioBase.GameHeight * 1f);
			MidGame.backAreaPink.SetTargetPos(CalnoLioBase.GameWidth / 2, CalnoLioBase.GameHeight / 2);
			MidGame.backAreaYellow.SetTargetSize((float)CalnoLioBase.GameWidth * 1f, (float)CalnoLioBase.GameHeight * 1f);
			MidGame.backAreaYellow.SetTargetPos(CalnoLioBase.GameWidth / 2, CalnoLioBase.GameHeight / 2);
		}
		switch (this.currentState)
		{
		case STATE_SHUTDOWN:
			if (this.shutdownGoBlack)
			{
				float shutdownPerc = (float)this.currentStateTime / this.shutdownTime;
				this.backSpriteAlpha = shutdownPerc + 0.1f;
				MidGame.staticMidGame.SetFullScreenDark(this.backSpriteAlpha);
			}
			break;
		case STATE_LOADING:
		{
			// Confetti runs only when the winner index points at a present player; an index of -1
			// or out of range skips it.
			if (this.playerWinIndex1st > -1 && this.playerWinIndex1st < MidGame.staticMidGame.playerList.Length && MidGame.staticMidGame.playerList[this.playerWinIndex1st] != null)
			{
				this.UpdateConfetti(step, MidGame.staticMidGame.playerList[this.playerWinIndex1st]);
			}
			// loadPerc goes from 0 to 1 over 2500. The back fades up to 0.2, and in single player
			// the camera zooms from the level's zoom to 1.5.
			float loadPerc = (float)this.currentStateTime / this.loadingTimeStateFinished;
			if (this.MPTrue)
			{
				for (int i = 0; i < MidGame.staticMidGame.playerList.Length; i++)
				{
					if (i != this.playerWinIndex1st && MidGame.staticMidGame.playerList[i].activeInLevel)
					{
						MidGame.staticMidGame.playerList[i].pigHead.DoCrying();
					}
				}
				this.fadeAlpha = MathHelp.Lerp(0f, 0.2f, loadPerc);
			}
			else
			{
				this.fadeAlpha = MathHelp.Lerp(0f, 0.2f, loadPerc);
				float target = MathHelp.Lerp(MidGame.CurrentLevel().cameraZoom, 1.5f, loadPerc);
				PigGameBase.camera2D.ZoomTarget(target);
			}
			if (this.playerWinIndex1st > -1 && this.playerWinIndex1st < MidGame.staticMidGame.playerList.Length && MidGame.staticMidGame.playerList[this.playerWinIndex1st] != null)
			{
				MidGame.staticMidGame.playerList[this.playerWinIndex1st].UpdateEndHappy();
			}
			// The letters animate in three stages: 0 to 850, 850 to 1275, and 1275 to 2500.
			// Entering each later stage first completes the previous stage's progress, and the
			// final positions are set only once.
			float stageTime = this.loadingTimeStateFinished * 0.34f;
			if ((float)this.currentStateTime < stageTime)
			{
				MenuWinLetter.StaticUpdate((float)this.currentStateTime / stageTime);
				for (int j = 0; j < this.winText.Length; j++)
				{
					this.winText[j].UpdatePosStageOne();
				}
			}
			else if ((float)this.currentStateTime < stageTime * 1.5f)
			{
				if (MenuWinLetter.currentStage == 1)
				{
					MenuWinLetter.UpdatePerc(1f);
					MenuWinLetter.UpdateAngleSlice();
				}
				MenuWinLetter.StaticUpdate(((float)this.currentStateTime - stageTime) / (stageTime * 0.5f));
				for (int k = 0; k < this.winText.Length; k++)
				{
					this.winText[k].UpdatePosStageTwo();
				}
			}
			else if ((float)this.currentStateTime < this.loadingTimeStateFinished)
			{
				if (MenuWinLetter.currentStage == 2)
				{
					MenuWinLetter.UpdatePerc(1f);
					MenuWinLetter.UpdateSpread();
				}
				if (!MenuWinLetter.finalPosSet)
				{
					for (int l = 0; l < this.winText.Length; l++)
					{
						this.winText[l].SetFinalPos();
					}
					MenuWinLetter.finalPosSet = true;
				}
				MenuWinLetter.StaticUpdate(((float)this.currentStateTime - stageTime * 1.5f) / this.loadingTimeStateFinished);
			}
			// Multiplayer moves on to the round results; single player moves to the rating intro.
			if ((float)this.currentStateTime >= this.loadingTimeStateFinished)
			{
				if (this.MPTrue)
				{
					this.SetState(STATE_MP_WINNER_IN);
				}
				else
				{
					this.SetState(STATE_NEW_INTRO);
				}
			}
			break;
		}
		case STATE_CLAM_SPIT:
			if ((float)this.currentStateTime > this.loadingTime)
			{
				this.ToggleAcceptsInput(true);
			}
			this.clamHead.Update(frameTime);
			if (this.clamHead.sparklesLaunched)
			{
				this.SetState(STATE_CLAM_SPIT_BUTTON_WAIT);
				MidGame.staticMidGame.playerList[this.playerWinIndex1st].WinCountIncrement();
			}
			// After the clam head reaches its later states, the view slides down and fades in. The
			// lerp fraction grows with state time over 25000 plus the time captured when this
			// began.
			if (this.clamHead.currentState >= 63)
			{
				if (this.loadOffsetTime == -1f)
				{
					this.loadOffsetTime = (float)this.currentStateTime;
				}
				this.redBarAlpha = 1f;
				this.yLoadOffset = MathHelp.Lerp(this.yLoadOffset, 0f, (float)this.currentStateTime / (this.addedFadeTime + this.loadOffsetTime));
				this.fadeAlpha = MathHelp.Lerp(this.fadeAlpha, 1f, (float)this.currentStateTime / (this.addedFadeTime + this.loadOffsetTime));
			}
			break;
		// Leaves for the pearl states as soon as ButtonOPressed reports false. STATE_PEARL_SET
		// applies its award and ranking on entry and is replaced by STATE_PEARL in the same call.
		case STATE_CLAM_SPIT_BUTTON_WAIT:
			if (!MidGame.staticMidGame.ButtonOPressed())
			{
				this.SetState(STATE_PEARL_SET);
				this.SetState(STATE_PEARL);
			}
			break;
		case STATE_LOADING_FAILURE:
		{
			this.UpdateTears(step, MidGame.staticMidGame.playerList[0]);
			float failPerc = (float)this.currentStateTime / this.loadingTimeStateFinished;
			if (this.MPTrue)
			{
				this.fadeAlpha = MathHelp.Lerp(0f, 0.2f, failPerc);
			}
			else
			{
				this.fadeAlpha = MathHelp.Lerp(0f, 0.2f, failPerc);
				float failZoom = MathHelp.Lerp(MidGame.CurrentLevel().cameraZoom, 1.5f, failPerc);
				PigGameBase.camera2D.ZoomTarget(failZoom);
			}
			if ((float)this.currentStateTime >= this.loadingTimeStateFinished)
			{
				this.SetState(STATE_FAILURE);
			}
			break;
		}
		// Input comes on after 750. The fade fraction t / 500 * 0.8 reaches 1 at t = 625.
		case STATE_FAILURE:
			if ((float)this.currentStateTime > this.loadingTime * 1.5f)
			{
				this.ToggleAcceptsInput(true);
			}
			this.fadeAlpha = MathHelp.Lerp(0f, 1f, (float)this.currentStateTime / this.loadingTime * 0.8f);
			break;
		// Row slide from 1200: each frame moves a growing share of the distance toward 0, with the
		// fraction t / 50000, and the rows count as arrived once the offset is 100 or less.
		case STATE_MP_WINNER_IN:
			this.backAlpha = (float)this.currentStateTime / this.loadingTime;
			this.yLoadOffset = MathHelp.Lerp(this.yLoadOffset, 0f, (float)this.currentStateTime / (this.addedFadeTime * 2f));
			if (this.yLoadOffset <= 100f)
			{
				this.SetState(STATE_MP_WINNER);
			}
			break;
		case STATE_MP_WINNER:
			if (this.playerWinIndex1st > -1 && this.playerWinIndex1st < MidGame.staticMidGame.playerList.Length && MidGame.staticMidGame.playerList[this.playerWinIndex1st] != null)
			{
				this.UpdateConfetti(step, MidGame.staticMidGame.playerList[this.playerWinIndex1st]);
			}
			if ((float)this.currentStateTime > this.loadingTime)
			{
				this.ToggleAcceptsInput(true);
			}
			break;
		// Rows slide left toward minus the screen width and switch to the overall ranking when
		// within 100 of it.
		case STATE_MP_CHANGE_OUT:
			this.xLoadOffset = MathHelp.Lerp(this.xLoadOffset, (float)(-(float)CalnoLioBase.GameWidth), (float)this.currentStateTime / this.addedFadeTime);
			if (this.xLoadOffset <= (float)(-(float)CalnoLioBase.GameWidth + 100))
			{
				this.SetState(STATE_MP_CHANGE_IN);
			}
			break;
		// When the overall rows arrive, a flash fires and the clam state is entered. In
		// multiplayer levels it passes straight through the button wait into STATE_PEARL_SET.
		case STATE_MP_CHANGE_IN:
			this.yLoadOffset = MathHelp.Lerp(this.yLoadOffset, 0f, (float)this.currentStateTime / this.addedFadeTime);
			if (this.yLoadOffset <= 100f)
			{
				this.LaunchFlash();
				this.SetState(STATE_CLAM_SPIT);
				if (MidGame.CurrentLevel().MultiplayerActive())
				{
					this.SetState(STATE_CLAM_SPIT_BUTTON_WAIT);
					this.SetState(STATE_PEARL_SET);
				}
			}
			break;
		// Multiplayer runs confetti for every player sharing the top total and accepts input after
		// 1500; single player accepts input after loadingTime.
		case STATE_PEARL:
			this.UpdatePearlSparkles();
			if (MidGame.CurrentLevel().MultiplayerActive())
			{
				for (int m = 0; m < MidGame.staticMidGame.playerList.Length; m++)
				{
					if (MidGame.GetPlayerProgressMP().totalPoints[m] == this.playerWinOverallPoints)
					{
						this.UpdateConfetti(step, MidGame.staticMidGame.playerList[m]);
					}
				}
				if ((float)this.currentStateTime > 1500f)
				{
					this.ToggleAcceptsInput(true);
				}
			}
			else if ((float)this.currentStateTime > this.loadingTime)
			{
				this.ToggleAcceptsInput(true);
			}
			break;
		// The podium fades the dark overlay from 0.9 downward over shutdownTime, then clears it;
		// input comes on after 2500.
		case STATE_MP_FINAL:
			this.UpdateConfetti(step, MidGame.staticMidGame.playerList[this.playerWinIndexOverall]);
			if ((float)this.currentStateTime < this.shutdownTime)
			{
				float fadePerc = (float)this.currentStateTime / this.shutdownTime;
				this.backSpriteAlpha = 1f - fadePerc - 0.1f;
				MidGame.staticMidGame.SetFullScreenDark(this.backSpriteAlpha);
			}
			else
			{
				this.backSpriteAlpha = 0f;
				MidGame.staticMidGame.SetFullScreenDark(this.backSpriteAlpha);
			}
			if ((float)this.currentStateTime > 2500f)
			{
				this.ToggleAcceptsInput(true);
			}
			break;
		case STATE_PEARL_SET:
			if (this.MPTrue)
			{
				for (int n = 0; n < MidGame.staticMidGame.playerList.Length; n++)
				{
					if (MidGame.GetPlayerProgressMP().totalPoints[n] == this.playerWinOverallPoints)
					{
						this.UpdateConfetti(step, MidGame.staticMidGame.playerList[n]);
					}
				}
			}
			this.UpdatePearlSparkles();
			if ((float)this.currentStateTime > this.loadingTime)
			{
				this.SetState(STATE_PEARL);
			}
			break;
		case STATE_MEDAL:
			this.UpdatePearlSparkles();
			break;
		case STATE_VIEW_BOSS_PEARL:
			MenuSoloStart.movieBow.Update(frameTime);
			if ((float)this.currentStateTime > 2000f)
			{
				this.SetState(STATE_VIEW_BOSS_PEARL_WAIT);
			}
			break;
		case STATE_VIEW_BOSS_PEARL_WAIT:
			MenuSoloStart.movieBow.Update(frameTime);
			break;
		// Rating intro: slides from -600 to 0 over 500, and after 300 more the medal starts flying
		// in.
		case STATE_NEW_INTRO:
			this.backAlpha = (float)this.currentStateTime / this.loadingTime;
			if ((float)this.currentStateTime < this.loadingTime)
			{
				this.yLoadOffset = MathHelp.Lerp(this.yLoadOffsetStart, 0f, (float)this.currentStateTime / this.loadingTime);
			}
			else
			{
				this.yLoadOffset = 0f;
			}
			if ((float)this.currentStateTime > this.loadingTime + 300f)
			{
				this.SetState(STATE_NEW_MEDAL_IN);
			}
			break;
		// The medal moves 10% of the remaining distance each frame, with sparkles, and snaps to
		// its slot after medalInTime (750).
		case STATE_NEW_MEDAL_IN:
			this.newMedalPos.lerp(this.newMedalPos, this.newMedalEndPos, 0.1f);
			this.sparkleTimer.update(step);
			if (this.sparkleTimer.isReady())
			{
				this.sparkleTimer.reset();
				this.LaunchSparklesPearlSP(2, this.newMedalPos);
			}
			if ((float)this.currentStateTime > this.medalInTime)
			{
				this.newMedalPos.@set(this.newMedalEndPos);
				this.SetState(STATE_NEW_MEDAL);
			}
			break;
		case STATE_NEW_MEDAL:
			this.newMedalPos.@set(this.newMedalEndPos);
			this.UpdatePearlSparkles();
			if ((float)this.currentStateTime > this.loadingTime)
			{
				this.CheckAfterMedalState();
			}
			break;
		// The clam's target is the pearl slot written by the last draw.
		case STATE_NEW_CLAM_SPIT:
			this.clamHead.rewardPearlTargetPos.@set(this.sparklePosPearl);
			this.clamHead.Update(frameTime);
			if (this.clamHead.sparklesLaunched)
			{
				this.SetState(STATE_NEW_PEARL);
			}
			break;
		case STATE_NEW_PEARL:
			this.clamHead.Update(frameTime);
			this.UpdatePearlSparkles();
			if ((float)this.currentStateTime > this.loadingTime)
			{
				this.SetState(STATE_NEW_ENDING);
			}
			break;
		case STATE_NEW_ENDING:
			this.UpdatePearlSparkles();
			this.clamHead.Update(frameTime);
			break;
		// Ends the level when the submenu is gone or no longer active.
		case STATE_WATCH_SUB:
		{
			PigMenu pigMenu = (PigMenu)this.currentSubMenu;
			if (this.currentSubMenu == null || !pigMenu.MenuActive())
			{
				MidGame.staticMidGame.setCurrentMenu(null);
				MidGame.staticMidGame.LevelBeat();
			}
			break;
		}
		}
	}

	/// <summary>
	/// When the sparkle interval is ready and a new pearl was awarded, single player launches
	/// sparkles at the medal and at each award anchor whose flag is set (or at the boss anchor in
	/// the boss view), then resets the interval. A pending hit flash fires once regardless of the
	/// interval: two explosion bursts at sparklePosExplode and a screen flash.
	/// </summary>
	private void UpdatePearlSparkles()
	{
		if (this.sparkleTimer.isReady())
		{
			if (this.newPearlAwarded)
			{
				if (this.MPTrue)
				{
					PigGameObj.scrapVec1.@set((float)CalnoLioBase.GameWidth * 0.5f + MenuWinScreen.farRightColumnXAdd, this.playersPos[this.playerWinIndex1st].y);
				}
				else
				{
					if (this.currentState == STATE_VIEW_BOSS_PEARL_WAIT || this.currentState == STATE_VIEW_BOSS_PEARL)
					{
						this.LaunchSparklesPearlSP(1, this.sparklePosBoss);
					}
					else
					{
						this.LaunchSparklesPearlSP(1, this.sparklePosMedal);
						if (this.didBossAwardSP)
						{
							this.LaunchSparklesPearlSP(1, this.sparklePosBoss);
						}
						if (this.didPearlAwardSP)
						{
							this.LaunchSparklesPearlSP(1, this.sparklePosPearl);
						}
						if (this.didLevelsAwardSP)
						{
							this.LaunchSparklesPearlSP(1, this.sparklePosLevelObj);
						}
					}
					this.sparkleTimer.reset();
				}
			}
			else
			{
				this.sparkleTimer.reset();
			}
		}
		if (this.doHitFlash)
		{
			this.doHitFlash = false;
			HudSpriteFlyBall.LaunchSparklesExplode(20, 1f, this.sparklePosExplode);
			HudSpriteFlyBall.LaunchSparklesExplode(20, 1.5f, this.sparklePosExplode);
			this.LaunchFlash();
		}
	}

	/// <summary>
	/// Launches a single flash at a fixed screen position (30% height plus 150), growing from scale
	/// 5 to 50 over 250.
	/// </summary>
	private void LaunchFlash()
	{
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.newIdleAnimIndex = 4;
		FxInfoPack.staticPack.fxType = 1;
		FxInfoPack.staticPack.startScale = 5f;
		FxInfoPack.staticPack.endScale = 50f;
		FxInfoPack.staticPack.newAlpha = 0.7f;
		FxInfoPack.staticPack.startPos.@set((double)CalnoLioBase.GameWidth * 0.5, (double)CalnoLioBase.GameHeight * 0.3 + 150.0);
		FxInfoPack.staticPack.lifetime = 250f;
		FlashObj.LaunchGroupSpread(1);
	}

	/// <summary>
	/// Sparkles launched at angle 90 with no angular spread and a slight acceleration on y, spawned
	/// within 80 of the point, at scale 2 for 1500.
	/// </summary>
	private void LaunchSparklesTop(int launchCount, Vec2 newPos)
	{
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.fxType = 1;
		FxInfoPack.staticPack.startPos.@set(newPos.x, newPos.y);
		FxInfoPack.staticPack.acc.@set(0f, 0.0002f);
		FxInfoPack.staticPack.playSpeed = 0.6f;
		FxInfoPack.staticPack.speedAdd = 0.03f;
		FxInfoPack.staticPack.speedMin = 0.01f;
		FxInfoPack.staticPack.spawnRangeX = 80f;
		FxInfoPack.staticPack.spawnRangeY = 80f;
		FxInfoPack.staticPack.velLaunchAngle = 90f;
		FxInfoPack.staticPack.launchAngleRange = 0f;
		FxInfoPack.staticPack.newIdleAnimIndex = 7;
		FxInfoPack.staticPack.newLoopingAnim = true;
		FxInfoPack.staticPack.randomizeFrame = false;
		FxInfoPack.staticPack.startScale = 2f;
		FxInfoPack.staticPack.endScale = 2f;
		FxInfoPack.staticPack.lifetime = 1500f;
		FxChunksGeneral.LaunchGroupSpread(launchCount);
	}

	/// <summary>
	/// Sparkles launched in all directions and slowing down, spawned within 30 of the point, at
	/// scale 2.
	/// </summary>
	private void LaunchSparklesPearl(int launchCount, Vec2 newPos)
	{
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.fxType = 1;
		FxInfoPack.staticPack.startPos.@set(newPos.x, newPos.y);
		FxInfoPack.staticPack.decelSpeed = 0.0005f;
		FxInfoPack.staticPack.playSpeed = 0.6f;
		FxInfoPack.staticPack.speedAdd = 0.2f;
		FxInfoPack.staticPack.speedMin = 0.05f;
		FxInfoPack.staticPack.spawnRangeX = 30f;
		FxInfoPack.staticPack.spawnRangeY = 30f;
		FxInfoPack.staticPack.velLaunchAngle = 0f;
		FxInfoPack.staticPack.launchAngleRange = 360f;
		FxInfoPack.staticPack.newIdleAnimIndex = 7;
		FxInfoPack.staticPack.newLoopingAnim = true;
		FxInfoPack.staticPack.randomizeFrame = false;
		FxInfoPack.staticPack.startScale = 2f;
		FxInfoPack.staticPack.endScale = 2f;
		FxInfoPack.staticPack.lifetime = 1500f;
		FxChunksGeneral.LaunchGroupSpread(launchCount);
	}

	/// <summary>
	/// Larger version of the all-direction sparkles: spawn range 64 and scale 3, followed by a
	/// second group from the same pack with red and green set to 0.7.
	/// </summary>
	private void LaunchSparklesPearlSP(int launchCount, Vec2 newPos)
	{
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.fxType = 1;
		FxInfoPack.staticPack.startPos.@set(newPos.x, newPos.y);
		FxInfoPack.staticPack.decelSpeed = 0.0005f;
		FxInfoPack.staticPack.playSpeed = 0.6f;
		FxInfoPack.staticPack.speedAdd = 0.15f;
		FxInfoPack.staticPack.speedMin = 0.1f;
		FxInfoPack.staticPack.spawnRangeX = 64f;
		FxInfoPack.staticPack.spawnRangeY = 64f;
		FxInfoPack.staticPack.velLaunchAngle = 0f;
		FxInfoPack.staticPack.launchAngleRange = 360f;
		FxInfoPack.staticPack.newIdleAnimIndex = 7;
		FxInfoPack.staticPack.newLoopingAnim = true;
		FxInfoPack.staticPack.randomizeFrame = false;
		FxInfoPack.staticPack.startScale = 3f;
		FxInfoPack.staticPack.endScale = 3f;
		FxInfoPack.staticPack.lifetime = 1500f;
		FxChunksGeneral.LaunchGroupSpread(launchCount);
		float tint = 0.7f;
		FxInfoPack.staticPack.newRed = tint;
		FxInfoPack.staticPack.newGreen = tint;
		FxChunksGeneral.LaunchGroupSpread(launchCount);
	}

	/// <summary>
	/// Closes the menu and replays the level. A touched node reactivates itself; otherwise the
	/// gameplay level file is loaded again, with the goal time read before the reload and written
	/// back after it.
	/// </summary>
	public override void RestartCurrentLevel()
	{
		MidGame.staticMidGame.setCurrentMenu(null);
		if (MidGame.currentTouchLevelNode != null)
		{
			MidGame.currentTouchLevelNode.PlayerReactivateNode();
		}
		else
		{
			int levelGoalTime = MidGame.GetCurrentGameMode().getLevelGoalTime();
			MidGame.staticMidGame.BeginFirstLevelFile(MidGame.staticMidGame.gameplayLevel, string.Empty, null);
			MidGame.GetCurrentGameMode().setLevelGoalTime(levelGoalTime);
		}
	}

	/// <summary>
	/// Queues a function number to run through MenuUpdate after shutdownTime.
	/// </summary>
	public void SetCallButtonRetained(int functionNumber)
	{
		this.callButtonTimer = this.shutdownTime;
		this.callButtonRetainedIndex = functionNumber;
	}

	/// <summary>
	/// Performs the action that callFunction queued for after the shutdown. The next button
	/// branches on callButtonState, the state recorded at the press, because by now the current
	/// state is the shutdown.
	/// </summary>
	public void callFunctionDelayed(int functionNumber)
	{
		Debug.Log(string.Concat(new object[]
		{
			"callFunctionDelayed ",
			functionNumber,
			" ",
			this.callButtonState,
			this.currentState
		}));
		switch (functionNumber)
		{
		case NEXT_BUTTON:
			// From the boss pearl wait, start the story.
			if (this.callButtonState == STATE_VIEW_BOSS_PEARL_WAIT)
			{
				MidGame.staticMidGame.StartStorySuperHelper();
			}
			else if (this.callButtonState == STATE_MP_FINAL)
			{
				MidGame.staticMidGame.setCurrentMenu(null);
				MidGame.staticMidGame.LevelBeat();
			}
			else if (this.callButtonState == STATE_PEARL || this.callButtonState == STATE_LOADING || this.callButtonState == STATE_LOADING_FAILURE)
			{
				// Multiplayer after the round. At the group's last level, a tie on core levels
				// loads the tie-break level; a press from STATE_PEARL enters the podium; otherwise
				// the level is beaten. Before the last level, the next level starts from the node
				// or from the playlist.
				if (this.MPTrue)
				{
					if (MidGame.staticMidGame.LastLevelInGroupPlayed() && MidGame.staticMidGame.CurrentLevelNodeLastLevel())
					{
						if (MidGame.launchLevelType == MidGame.LAUNCH_TYPE.CORE_LEVELS && MidGame.GetPlayerProgressMP().FindTie())
						{
							MidGame.staticMidGame.setCurrentMenu(null);
							if (MidGame.verboseLog)
							{
								Debug.Log("MenuWinScreen: Tie found");
							}
							MidGame.staticMidGame.LoadPearlTieLevel();
						}
						else if (this.callButtonState == STATE_PEARL)
						{
							// goingToFinal was set by callFunction to keep the menu alive through
							// the shutdown; it is cleared once the podium state has been entered.
							this.SetState(STATE_MP_FINAL);
							this.goingToFinal = false;
						}
						else
						{
							MidGame.staticMidGame.setCurrentMenu(null);
							if (MidGame.verboseLog)
							{
								Debug.Log("MenuWinScreen: Tie not found");
							}
							MidGame.staticMidGame.LevelBeat();
						}
					}
					else
					{
						MidGame.staticMidGame.setCurrentMenu(null);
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
			}
			else if (this.callButtonState == STATE_MEDAL)
			{
				// Single-player medal state: beat the level at the end of the group, otherwise
				// start the next level.
				MidGame.staticMidGame.setCurrentMenu(null);
				if (MidGame.staticMidGame.LastLevelInGroupPlayed() && MidGame.staticMidGame.CurrentLevelNodeLastLevel())
				{
					MidGame.staticMidGame.LevelBeat();
				}
				else if (MidGame.currentTouchLevelNode != null)
				{
					MidGame.staticMidGame.StartNextLevelFromNode();
				}
				else
				{
					MidGame.staticMidGame.startGameMenu.frontMenu.GetPlaylistMenu().StartNextLevel();
				}
			}
			else if (this.callButtonState == STATE_NEW_ENDING)
			{
				MidGame.staticMidGame.setCurrentMenu(null);
				// Ending state: the final ending goes to the story, a pearl award or the end of
				// the group beats the level, and otherwise the next unbeaten level starts.
				if (this.showFinalEnding)
				{
					MidGame.staticMidGame.StartStorySuperHelper();
				}
				else if (this.didPearlAwardSP || (MidGame.staticMidGame.LastLevelInGroupPlayed() && MidGame.staticMidGame.CurrentLevelNodeLastLevel()))
				{
					MidGame.staticMidGame.LevelBeat();
				}
				else if (MidGame.currentTouchLevelNode != null)
				{
					MidGame.staticMidGame.StartNextLevelFromNodeUnbeaten();
				}
				else
				{
					MidGame.staticMidGame.startGameMenu.frontMenu.GetPlaylistMenu().StartNextLevel();
				}
			}
			break;
		case RETRY_BUTTON:
			this.RestartCurrentLevel();
			break;
		case DONE_BUTTON:
			MidGame.staticMidGame.setCurrentMenu(null);
			MidGame.staticMidGame.LevelBeat();
			break;
		case SKIP_BUTTON:
			MidGame.staticMidGame.setCurrentMenu(null);
			if (MidGame.staticMidGame.LastLevelInGroupPlayed() && MidGame.staticMidGame.CurrentLevelNodeLastLevel())
			{
				MidGame.staticMidGame.LevelBeat();
			}
			else
			{
				MidGame.staticMidGame.StartNextLevelFromNodeUnbeaten();
			}
			break;
		case RETRY_BUTTON_EASY:
			// Flags easy mode for the restart.
			MidGame.easyModeWanted = true;
			this.RestartCurrentLevel();
			break;
		}
	}

	/// <summary>
	/// Handles a button press; input is ignored while the state number is 13 or lower. Most actions
	/// set shutdownGoBlack, enter the shutdown and queue the action, recording the state first
	/// where the delayed action needs it. Some presses only move between result states.
	/// </summary>
	public override void callFunction(ButtonActioner actioner)
	{
		int functionIndex = (actioner as GenericButtonActioner).functionIndex;
		Debug.Log(string.Concat(new object[]
		{
			"callFunction ",
			functionIndex,
			" ",
			this.currentState
		}));
		if (this.currentState > 13)
		{
			switch (functionIndex)
			{
			case NEXT_BUTTON:
				if (this.currentState == STATE_VIEW_BOSS_PEARL_WAIT)
				{
					// callButtonState is recorded before the shutdown so that the delayed action
					// and MenuDraw still know the press came from this state.
					this.shutdownGoBlack = true;
					this.callButtonState = this.currentState;
					this.SetCallButtonRetained(functionIndex);
					this.SetState(STATE_SHUTDOWN);
				}
				else if (this.currentState == STATE_CLAM_SPIT)
				{
					// In the clam state, a press is accepted only after loadingTime, and it skips
					// ahead to the button wait.
					if ((float)this.currentStateTime > this.loadingTime)
					{
						PigGameObj.PlaySound(MidGame.PEARL_HIT_SOUND);
						if (this.doHitFlash)
						{
							this.UpdatePearlSparkles();
						}
						this.SetState(STATE_CLAM_SPIT_BUTTON_WAIT);
					}
				}
				else if ((float)this.currentStateTime > MenuWinScreen.loadingTimeFast)
				{
					this.callButtonState = this.currentState;
					// Pearl, podium or loading: plays the hit sound and fires any pending flash.
					// In multiplayer it then either ends the level from the podium or shuts down
					// with the action queued; in single player it moves to the medal state.
					if (this.currentState == STATE_PEARL || this.currentState == STATE_MP_FINAL || this.currentState == STATE_LOADING)
					{
						PigGameObj.PlaySound(MidGame.PEARL_HIT_SOUND);
						if (this.doHitFlash)
						{
							this.UpdatePearlSparkles();
						}
						if (this.MPTrue)
						{
							if (this.callButtonState == STATE_MP_FINAL)
							{
								MidGame.staticMidGame.setCurrentMenu(null);
								MidGame.staticMidGame.LevelBeat();
							}
							else
							{
								this.goingToFinal = false;
								if (MidGame.staticMidGame.LastLevelInGroupPlayed() && MidGame.staticMidGame.CurrentLevelNodeLastLevel())
								{
									// goingToFinal is set only for a press in STATE_PEARL at the
									// group's last level when no core-level tie will be replayed.
									if (!(MidGame.launchLevelType == MidGame.LAUNCH_TYPE.CORE_LEVELS && MidGame.GetPlayerProgressMP().FindTie()) && this.callButtonState == STATE_PEARL)
									{
										this.goingToFinal = true;
									}
								}
								this.shutdownGoBlack = true;
								this.SetState(STATE_SHUTDOWN);
								this.SetCallButtonRetained(functionIndex);
							}
						}
						else
						{
							this.SetState(STATE_MEDAL);
						}
					}
					else if (this.currentState == STATE_MEDAL)
					{
						this.shutdownGoBlack = true;
						this.SetState(STATE_SHUTDOWN);
						this.SetCallButtonRetained(functionIndex);
					}
					else if (this.currentState == STATE_NEW_ENDING)
					{
						// A story segment of 110 is written to the saved story state and flags the
						// final ending.
						if (this.storySegment == 110)
						{
							MidGame.playerProgress.storyState = 110;
							this.showFinalEnding = true;
							this.shutdownGoBlack = true;
							this.SetCallButtonRetained(functionIndex);
							this.SetState(STATE_SHUTDOWN);
						}
						else
						{
							// Boss awards map to story state 10 * (simple index + 1), so icon 4
							// gives 20. If the saved state is below that, the boss pearl view is
							// shown first instead of shutting down.
							MenuWinScreen.bossSimpleIndex = MenuWinScreen.GetBossWorldSimpleIndex(this.bossIconAwarded) + 1;
							int bossStoryState = 10 * MenuWinScreen.bossSimpleIndex;
							if (this.bossIconAwarded > -1 && MidGame.playerProgress.storyState < bossStoryState)
							{
								MidGame.playerProgress.storyState = bossStoryState;
								this.SetState(STATE_VIEW_BOSS_PEARL);
							}
							else
							{
								// Otherwise, a story segment ahead of the saved state advances it
								// and starts the interlude before the shutdown.
								if (this.storySegment != -1 && MidGame.playerProgress.storyState < this.storySegment)
								{
									MidGame.playerProgress.storyState = this.storySegment;
									MidGame.staticMidGame.StartStorySuperHelper();
									MidGame.storySuperHelper.StartDeanInterlude1(this.storySegment, this.movieLevelName);
								}
								this.shutdownGoBlack = true;
								this.SetState(STATE_SHUTDOWN);
								this.SetCallButtonRetained(functionIndex);
							}
						}
					}
					else if (this.currentState == STATE_MP_WINNER_IN)
					{
						// Skips the slide: the winner state starts with its time set 50 short of
						// loadingTime, so input comes on almost at once.
						this.SetState(STATE_MP_WINNER);
						this.currentStateTime = this.loadingTime - 50f;
					}
					else if (this.currentState == STATE_MP_WINNER)
					{
						// Goes through the change-out state straight to the change-in state,
						// skipping the sideways slide.
						this.SetState(STATE_MP_CHANGE_OUT);
						this.SetState(STATE_MP_CHANGE_IN);
					}
					if (MidGame.verboseLog)
					{
						Debug.Log("MenuWinScreen: callFunction, next button");
					}
				}
				break;
			case RETRY_BUTTON:
				// A normal retry decrements the easy-mode use count while the easy retry button is
				// active; the easy retry below increments it.
				if (this.retryButtonEasy.active)
				{
					MidGame.easyModeRepeatUseCount--;
				}
				this.shutdownGoBlack = true;
				this.SetState(STATE_SHUTDOWN);
				this.SetCallButtonRetained(functionIndex);
				break;
			case DONE_BUTTON:
				this.shutdownGoBlack = true;
				this.SetState(STATE_SHUTDOWN);
				this.SetCallButtonRetained(functionIndex);
				break;
			case SKIP_BUTTON:
				this.shutdownGoBlack = true;
				this.SetState(STATE_SHUTDOWN);
				this.SetCallButtonRetained(functionIndex);
				break;
			case RETRY_BUTTON_EASY:
				MidGame.easyModeRepeatUseCount++;
				this.shutdownGoBlack = true;
				this.SetState(STATE_SHUTDOWN);
				this.SetCallButtonRetained(functionIndex);
				break;
			case BOOL_FAVORITE_BUTTON:
				// Each toggle flips the button's value and passes the new value to the custom
				// level service.
				this.favoriteButton.SetValue(!this.favoriteButton.GetValue());
				PigEatBallGame.CustomLevels.SetFavorite(this.favoriteButton.GetValue());
				break;
			case BOOL_VOTE_BUTTON:
				this.voteButton.SetValue(!this.voteButton.GetValue());
				PigEatBallGame.CustomLevels.SetVote(this.voteButton.GetValue());
				break;
			case BOOL_SUBSCRIBE_BUTTON:
				this.subscribeButton.SetValue(!this.subscribeButton.GetValue());
				PigEatBallGame.CustomLevels.SetSubscribed(this.subscribeButton.GetValue());
				break;
			case LEADERBOARD_BUTTON:
				// Cycles None, Global, Friends using the enum's name count, so adding a value
				// extends the cycle. It fetches only for single-player core levels, and only when
				// that list is empty and no request is pending.
				this.leaderboardState = (MenuWinScreen.LeaderboardState)(((int)this.leaderboardState + 1) % Enum.GetNames(typeof(MenuWinScreen.LeaderboardState)).Length);
				this.leaderboardButton.setName((this.leaderboardState != MenuWinScreen.LeaderboardState.None) ? "MENU_OPTIONS_BASE_NEXT" : "WIN_SCREEN_LEADERBOARD_SHOW");
				if (PigEatBallGame.staticThis.gameSettings.enableLeaderboards && MidGame.launchLevelType == MidGame.LAUNCH_TYPE.CORE_LEVELS && MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.SINGLE_PLAYER)
				{
					if (this.leaderboardState == MenuWinScreen.LeaderboardState.Friends)
					{
						this.leaderboardEntries = this.friendsLeaderboardEntries;
						if (!this.isGettingLeadersFriends && this.friendsLeaderboardEntries.Count == 0)
						{
							this.isGettingLeadersFriends = true;
							this.leaderboardError = null;
							this.getLeadersFriendsStart = Time.time;
							PigEatBallGame.Leaderboard.GetLeadersFriends(MidGame.CurrentLevel().levelFileName, new LeaderboardManager.OnGotLeaders(this.OnGotLeadersFriends));
						}
					}
					else if (this.leaderboardState == MenuWinScreen.LeaderboardState.Global)
					{
						this.leaderboardEntries = this.globalLeaderboardEntries;
						if (!this.isGettingLeaders && this.globalLeaderboardEntries.Count == 0)
						{
							this.isGettingLeaders = true;
							this.leaderboardError = null;
							this.getLeadersStart = Time.time;
							PigEatBallGame.Leaderboard.GetLeaders(MidGame.CurrentLevel().levelFileName, new LeaderboardManager.OnGotLeaders(this.OnGotLeaders));
						}
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// The order sets the cycle in callFunction and decides which list resetMenu and callFunction
	/// fetch.
	/// </summary>
	private enum LeaderboardState
	{
		None,
		Global,
		Friends
	}
}
