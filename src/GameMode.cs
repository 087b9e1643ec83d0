/*
 * Holds the per-level rules and shared state for a mode of play: the goal count, the countdown
 * display, play timers, a four-place player ranking and the default targeting and boosting
 * behaviour for CPU pigs, mostly as virtual methods that subclasses can override. Each frame
 * Update advances the timers and plays a countdown sound when countdownValue moves inside the
 * shown range. testWinConditions sets countdownValue from the leading player's ball count; once a
 * player reaches levelGoal, it ranks players into playerWinIndex and playerWinAmount and passes
 * them to MidGame. FinalLevelPrep sizes the countdown and snapshots the current ball total into
 * ballsMax, and the AI methods run per player, with FindTargetObj falling back to
 * FindTargetSpecific and CheckToBoost deciding when to boost.
 */
using UnityEngine;
/// <summary>
/// Base mode, usable on its own as a collect-levelGoal-balls mode. Subclasses replace the goal,
/// HUD, timing and AI hooks through the virtual methods.
/// </summary>
public class GameMode{
	/// <summary>
	/// Static defaults are copied into the instance fields winBallAmount3rd/2nd/1st when each
	/// GameMode is constructed, so changing them later only affects modes created afterwards.
	/// </summary>
	public static int winBallAmount3rdDefault = 25;
	public static int winBallAmount2ndDefault = 50;
	public static int winBallAmount1stDefault = 100;
	public static int warpAntennaTimeAdd = 200;

	protected int levelGoalDefault = 30;
	/// <summary>
	/// Count a player must reach for testWinConditions to end the level. It is also the input
	/// CountdownMaxWrap uses to pick how many countdown steps are shown.
	/// </summary>
	public int levelGoal;
	public int levelGoalOriginal;
	public float levelGoalBallMax = 40f;
	public string scoreName = "Score";

	public float goalScaleAddEnd = 3f;

	public const int AREA_TYPE_A = 0; 
	public const int AREA_TYPE_B = 1; 
	public const int AREA_TYPE_C = 2; 
	public const int AREA_TYPE_D = 3; 
	public const int AREA_TYPE_MAX = 4; 
	/// <summary>
	/// One of the AREA_TYPE_A..D values (0 to 3); AREA_TYPE_MAX is the count, not a valid type.
	/// </summary>
	public int areaType = AREA_TYPE_A; 

	public int goalType;
	// The goal whose level offers to buy more time on retry (collect all balls before time runs out).
	public const int GOAL_GET_CURRENCY_RETRY_PURCHASE = LevelObj.GOAL_ALL_BALLS;
	
	public bool iconRotates;
	public bool eatBarfBalls;
	public bool spitReminder = false;
	/// <summary>
	/// Four ranking slots filled by the Sort* methods: index 0 gets the highest value found, index
	/// 3 the lowest; unfilled slots stay -1 with amount 0.
	/// </summary>
	public int[] playerWinIndex = new int[4];
	public int[] playerWinAmount = new int[4];
	public int winBallAmount3rd = winBallAmount3rdDefault;
	public int winBallAmount2nd = winBallAmount2ndDefault;
	public int winBallAmount1st = winBallAmount1stDefault;
	public int bossIconAwarded = -1;
	/// <summary>
	/// Set only by FinalLevelPrep, from the ball total counted at that moment; read back through
	/// getBallsMax.
	/// </summary>
	private int ballsMax = 0;
	/// <summary>
	/// Cache of the last getBallsLeft result; FinalLevelPrep relies on it being refreshed right
	/// before it is copied.
	/// </summary>
	protected int ballsLeft = 0;
	public int storySegment = -1;
	public string movieLevelName = string.Empty;
	/// <summary>
	/// Accumulates every gameplay-running frame step, including intro frames, unlike totalPlayTime.
	/// </summary>
	protected float currentStateTime = 0;
	public bool timedLevel = false;
	public bool needsReminder = false;
	/// <summary>
	/// Medal timer: grows only while gameplay runs and the level is out of its intro, and is
	/// compared against goldLimit and silverLimit scaled by 1000.
	/// </summary>
	public float totalPlayTime = 0;
	public bool tieBreakerActive = false;
	public int breakCount = 0;
	public const int BREAK_MAX = 4;

	public bool showsBallArrow = true;
	public bool canBoostOnStuck = true;

	public float silverLimit = 20f;
	public float goldLimit = 10f;

	public bool goalModeEatBalls = false;

	/// <summary>
	/// Previous frame's countdownValue, used by Update to play a sound only on the frame the value
	/// changes.
	/// </summary>
	public int countdownValueOld = 4;
	/// <summary>
	/// Starts one above countdownShowMax so no countdown sound plays until the remaining count
	/// falls inside the shown range.
	/// </summary>
	public int countdownValue = 4;
	public int countdownShowMax = 3;

	/// <summary>
	/// Subclasses can clear this to silence the countdown sounds in Update without touching the
	/// countdown values.
	/// </summary>
	protected bool countdownFlash = true;

	private bool didUseAntenna = false;

	/// <summary>
	/// Negative means no tie-breaker has started; reset restores -1.
	/// </summary>
	protected float tieBreakerStartTime = -1f;

//-----------------------------
// Player AI Variables
//-----------------------------

	public float[] newTargetTimeStart = {5000f, 100f};
	public float[] newBoostTimeStart = {11000f, 1000f};
	public float[] newSpitTimeStart = {11000f, 1000f};
	public float[] newBoostChanceStart = {0f, 1f};

	public float[] newAttackRangeTest = {100f, 2100f};
	public float[] newAttackTime = {3000f, 10000f};
	public float[] newNoAttackTime = {25000f, 10000f};

	public float[] newRevengeCheck = {0.1f, 1f};

	public float[] newSteeringNoiseStart = {1000f, 200f};

	public float[] newTargetPosRandomRange = {1000f, 50f};

	public float targetPosDeadZoneSquared = 40f;

	public float intermediatePerpendicularMag = 0.1f;
	public float intermediatePerpendicularAddMag = 2f;

	protected bool modifyDifficultyOnComplete = true;

	/// <summary>
	/// Multiplayer ends with a smaller goal scale-up (2) than other campaigns (3).
	/// levelGoalOriginal is not set here.
	/// </summary>
	public GameMode(int _levelGoal){
		levelGoal = _levelGoal;
		
		if(MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.MULTIPLAYER){
			this.goalScaleAddEnd = 2f;
		}else{
			this.goalScaleAddEnd = 3f;
		}
	}

	//-----------------------------
	// Getters
	//-----------------------------
	public virtual int getLevelGoalHud(){
		// HUD value of the goal; getLevelGoal routes through this, so an override changes what
		// both return.
		return levelGoal;
	}

	public int getLevelGoal(){
		return getLevelGoalHud();
	}

	public virtual void DeletedCleanup(){
	}

	// Called exactly once when a gameMode is started
	public virtual void reset(){
		// Clears the timers, tie-breaker and antenna flag, but not the countdown fields, which
		// CountdownMaxWrap sets separately.
		currentStateTime = 0;
		totalPlayTime = 0;
		tieBreakerStartTime = -1;
		tieBreakerActive = false;
		breakCount = 0;
		didUseAntenna = false;
	}

	public virtual void SetEasyMode(){
	}

	public void UsedAntenna(){
		didUseAntenna = true;
	}

	public bool GetUsedAntenna(){
		return didUseAntenna;
	}

	// Just for testing
	public void CheatGoldMedalMagicTime(){
		// With the default goldLimit of 10 this puts totalPlayTime at 9000, 1000 under the gold
		// threshold of 10 * 1000.
		totalPlayTime = goldLimit * 1000f - 1000f;
	}

	public void CheckAntennaAddTime(){
	}

	public virtual void AddMorePlayTime(float extraTime){
	}

	public virtual void IncreaseGoalTime(int extraTime){
	}

	public bool ModifyDifficultyOnComplete(){
		return modifyDifficultyOnComplete;
	}

	public virtual void FailureReset(){
	}

	public virtual void FinalLevelPrep(){
		// Order matters: the countdown range is sized from the goal first, then getBallsLeft
		// refreshes ballsLeft so the copy into ballsMax holds the current total rather than a
		// stale cache.
		CountdownMaxWrap();
		getBallsLeft();
		ballsMax = ballsLeft;
	}

	public virtual bool IsEatBallsLevel(){
		return false;
	}

	public virtual void CountdownMaxWrap(){
		// Sizes the countdown from levelGoal; subclasses with a different goal quantity can pass
		// their own value to CountdownMaxSet.
		CountdownMaxSet(levelGoal);
	}

	public void CountdownMaxSet(int testValue){
		// Picks how many final steps of the countdown are shown: 60 or more gives 10, 20 to 59
		// gives 5, 3 or less gives 1, 4 to 6 gives 2, and 7 to 19 gives 3; for example the default
		// goal of 30 shows the last 5.
		if(testValue >= 60){ // - Signs
			countdownShowMax = 10;
		}else if(testValue >= 20){ // - Stuffed Animals
			countdownShowMax = 5;
		}else if(testValue <= 3){ // Route 42
			countdownShowMax = 1;
		}else if(testValue <= 6){ // Route 42
			countdownShowMax = 2;
		}else{ // Larger values
			countdownShowMax = 3;
		}
		
		// One above the shown maximum, so the first change Update sees inside the range counts as
		// a change from an out-of-range value.
		countdownValue = countdownShowMax + 1;
	}

	public virtual void assembleBeginningMessage(FontDrawer drawer){
		drawer.Clear();
		// The text is passed through AppendFormatLocal with levelGoal as the {0} argument.
		drawer.AppendFormatLocal("Eat All {0} Yummies", levelGoal);
	}

	public virtual HudSprite getBeginGameIcon(){
		return HudObj.hudTennisBall;
	}

	public virtual void Update(FrameTime frameTime){
	
		// Nothing advances while gameplay is not running, including countdownValueOld, so a change
		// made while paused is still heard once play resumes.
		if(MidGame.staticMidGame.LevelGameplayRunning()){
			LevelObj level = MidGame.CurrentLevel();
			if(level != null && !level.inIntro){
				// Medal time uses its own step from FrameTime and skips the level intro, so intro
				// time never counts against medals.
				totalPlayTime += frameTime.GetStepMedal();
			}
			currentStateTime += frameTime.GetStep();
			// A sound plays only when the value sits inside the shown range, differs from last
			// frame and flashing is enabled: a drop means progress toward the goal, a rise means
			// time or balls were added back.
			if(countdownValue <= countdownShowMax && countdownValue != countdownValueOld && countdownFlash){
				if(countdownValue < countdownValueOld){
					MidGame.CurrentPlayer();
					PigGameObj.PlaySound(SoundType.Countdown_Get_All);
				}else{
					MidGame.CurrentPlayer();
					PigGameObj.PlaySound(SoundType.Countdown_Add_Time);
				}
			}
			// Updated every running frame so each change triggers at most one sound.
			countdownValueOld = countdownValue;
		}
	}

	// Win the biggest pile of yellow balls
	protected void SortMostYellowBalls(int mostTest){

		// Ranks players by ballCount into the four result slots. The same selection scheme is
		// repeated in each Sort* method below, differing only in the player field compared.
		Player[] playerList = MidGame.staticMidGame.playerList;
		Player tempObj;

		// Clearing to -1 first matters because the exclusion test below compares player indices
		// against these slots.
		for(int i = 0; i < playerWinIndex.Length; ++i){
			playerWinIndex[i] = -1;
			playerWinAmount[i] = 0;
		}

		// Winner is player with 1st, second to last is the player with 2nd, etc
		//
		for(int i = playerWinIndex.Length - 1; i >= 0; --i){

			// largest holds the lowest value seen so far this pass and secondLargest its player
			// index; 999999 is the starting ceiling.
			int largest = 999999;
			int secondLargest = -1;

			for(int j = 0; j < playerList.Length; ++j){
				tempObj = playerList[j];
				// The <= lets a later player with an equal value replace an earlier one, so that
				// later player takes the lower slot; on ties the lower player index ranks higher.
				if(tempObj.ballCount <= largest && 
				  playerWinIndex[0] != j && 
				  playerWinIndex[1] != j && 
				  playerWinIndex[2] != j && 
				  playerWinIndex[3] != j){

					largest = tempObj.ballCount;
					secondLargest = j;
				}
			}
	
			// No candidate is left once every player is placed, so with fewer than four players
			// the top slots are left at -1 and 0.
			if(secondLargest > -1){
				playerWinIndex[i] = secondLargest;
				playerWinAmount[i] = largest;
			}
		}
	}

	/// <summary>
	/// Ranks by health with the same lowest-first fill as SortMostYellowBalls.
	/// </summary>
	protected void SortMostHealth(int mostTest){
		Player[] playerList = MidGame.staticMidGame.playerList;
		Player tempObj;

		for(int i = 0; i < playerWinIndex.Length; ++i){
			playerWinIndex[i] = -1;
			playerWinAmount[i] = 0;
		}

		// Winner is player with 1st, second to last is the player with 2nd, etc
		for(int i = playerWinIndex.Length - 1; i >= 0; --i){

			int largest = 999999;
			int secondLargest = -1;

			for(int j = 0; j < playerList.Length; ++j){
				tempObj = playerList[j];
				if(tempObj.health <= largest && 
				  playerWinIndex[0] != j && 
				  playerWinIndex[1] != j && 
				  playerWinIndex[2] != j && 
				  playerWinIndex[3] != j){

					largest = tempObj.health;
					secondLargest = j;
				}
			}
	
			if(secondLargest > -1){
				playerWinIndex[i] = secondLargest;
				playerWinAmount[i] = largest;
			}
		}
	}

	/// <summary>
	/// Ranks by getBossDamageCount(), read twice per chosen player, with the same fill order.
	/// </summary>
	protected void SortMostBossDamage(int mostTest){
		Player[] playerList = MidGame.staticMidGame.playerList;
		Player tempObj;

		for(int i = 0; i < playerWinIndex.Length; ++i){
			playerWinIndex[i] = -1;
			playerWinAmount[i] = 0;
		}

		// Winner is player with 1st, second to last is the player with 2nd, etc
		for(int i = playerWinIndex.Length - 1; i >= 0; --i){

			int largest = 999999;
			int secondLargest = -1;

			for(int j = 0; j < playerList.Length; ++j){
				tempObj = playerList[j];
				if(tempObj.getBossDamageCount() <= largest && 
				  playerWinIndex[0] != j && 
				  playerWinIndex[1] != j && 
				  playerWinIndex[2] != j && 
				  playerWinIndex[3] != j){

					largest = tempObj.getBossDamageCount();
					secondLargest = j;
				}
			}
	
			if(secondLargest > -1){
				playerWinIndex[i] = secondLargest;
				playerWinAmount[i] = largest;
			}
		}
	}

	/// <summary>
	/// Ranks by each player's breakCount (not this mode's breakCount field).
	/// </summary>
	protected void SortMostBreaks(int mostTest){
	Player[] playerList = MidGame.staticMidGame.playerList;
	Player tempObj;

	for(int i = 0; i < playerWinIndex.Length; ++i){
		playerWinIndex[i] = -1;
		playerWinAmount[i] = 0;
	}

	// Winner is player with 1st, second to last is the player with 2nd, etc
	for(int i = playerWinIndex.Length - 1; i >= 0; --i){

		int largest = 999999;
		int secondLargest = -1;

		for(int j = 0; j < playerList.Length; ++j){
		tempObj = playerList[j];
		if(tempObj.breakCount <= largest && 
			playerWinIndex[0] != j && 
			playerWinIndex[1] != j && 
			playerWinIndex[2] != j && 
			playerWinIndex[3] != j){

			largest = tempObj.breakCount;
			secondLargest = j;
		}
		}

		if(secondLargest > -1){
		playerWinIndex[i] = secondLargest;
		playerWinAmount[i] = largest;
		}
	}
	}

	/// <summary>
	/// Ranks by scrubCount.
	/// </summary>
	protected void SortMostScrubs(int mostTest){
		Player[] playerList = MidGame.staticMidGame.playerList;
		Player tempObj;

		for(int i = 0; i < playerWinIndex.Length; ++i){
			playerWinIndex[i] = -1;
			playerWinAmount[i] = 0;
		}

		// Winner is player with 1st, second to last is the player with 2nd, etc
		for(int i = playerWinIndex.Length - 1; i >= 0; --i){

			int largest = 999999;
			int secondLargest = -1;

			for(int j = 0; j < playerList.Length; ++j){
				tempObj = playerList[j];
				if(tempObj.scrubCount <= largest && 
				  playerWinIndex[0] != j && 
				  playerWinIndex[1] != j && 
				  playerWinIndex[2] != j && 
				  playerWinIndex[3] != j){

					largest = tempObj.scrubCount;
					secondLargest = j;
				}
			}
	
			if(secondLargest > -1){
				playerWinIndex[i] = secondLargest;
				playerWinAmount[i] = largest;
			}
		}
	}

	/// <summary>
	/// Ranks by sandwichPartCount.
	/// </summary>
	protected void SortMostSandwiches(int mostTest){
		Player[] playerList = MidGame.staticMidGame.playerList;
		Player tempObj;

		for(int i = 0; i < playerWinIndex.Length; ++i){
			playerWinIndex[i] = -1;
			playerWinAmount[i] = 0;
		}

		// Winner is player with 1st, second to last is the player with 2nd, etc
		for(int i = playerWinIndex.Length - 1; i >= 0; --i){

			int largest = 999999;
			int secondLargest = -1;

			for(int j = 0; j < playerList.Length; ++j){
				tempObj = playerList[j];
				if(tempObj.sandwichPartCount <= largest && 
				  playerWinIndex[0] != j && 
				  playerWinIndex[1] != j && 
				  playerWinIndex[2] != j && 
				  playerWinIndex[3] != j){

					largest = tempObj.sandwichPartCount;
					secondLargest = j;
				}
			}
	
			if(secondLargest > -1){
				playerWinIndex[i] = secondLargest;
				playerWinAmount[i] = largest;
			}
		}
	}

	/// <summary>
	/// Ranks by pearlHoleCount.
	/// </summary>
	protected void SortMostTiePearls(int mostTest){
		Player[] playerList = MidGame.staticMidGame.playerList;
		Player tempObj;

		for(int i = 0; i < playerWinIndex.Length; ++i){
			playerWinIndex[i] = -1;
			playerWinAmount[i] = 0;
		}

		// Winner is player with 1st, second to last is the player with 2nd, etc
		for(int i = playerWinIndex.Length - 1; i >= 0; --i){

			int largest = 999999;
			int secondLargest = -1;

			for(int j = 0; j < playerList.Length; ++j){
				tempObj = playerList[j];
				if(tempObj.pearlHoleCount <= largest && 
				  playerWinIndex[0] != j && 
				  playerWinIndex[1] != j && 
				  playerWinIndex[2] != j && 
				  playerWinIndex[3] != j){

					largest = tempObj.pearlHoleCount;
					secondLargest = j;
				}
			}
	
			if(secondLargest > -1){
				playerWinIndex[i] = secondLargest;
				playerWinAmount[i] = largest;
			}
		}
	}

	/// <summary>
	/// Ranks by holeCount.
	/// </summary>
	protected void SortMostHoles(int mostTest){
		Player[] playerList = MidGame.staticMidGame.playerList;
		Player tempObj;

		for(int i = 0; i < playerWinIndex.Length; ++i){
			playerWinIndex[i] = -1;
			playerWinAmount[i] = 0;
		}

		// Winner is player with 1st, second to last is the player with 2nd, etc
		for(int i = playerWinIndex.Length - 1; i >= 0; --i){

			int largest = 999999;
			int secondLargest = -1;

			for(int j = 0; j < playerList.Length; ++j){
				tempObj = playerList[j];
				if(tempObj.holeCount <= largest && 
				  playerWinIndex[0] != j && 
				  playerWinIndex[1] != j && 
				  playerWinIndex[2] != j && 
				  playerWinIndex[3] != j){

					largest = tempObj.holeCount;
					secondLargest = j;
				}
			}
	
			if(secondLargest > -1){
				playerWinIndex[i] = secondLargest;
				playerWinAmount[i] = largest;
			}
		}
	}

	/// <summary>
	/// Ranks by dartboardCount.
	/// </summary>
	protected void SortMostDartboards(int mostTest){
		Player[] playerList = MidGame.staticMidGame.playerList;
		Player tempObj;

		for(int i = 0; i < playerWinIndex.Length; ++i){
			playerWinIndex[i] = -1;
			playerWinAmount[i] = 0;
		}

		// Winner is player with 1st, second to last is the player with 2nd, etc
		for(int i = playerWinIndex.Length - 1; i >= 0; --i){

			int largest = 999999;
			int secondLargest = -1;

			for(int j = 0; j < playerList.Length; ++j){
				tempObj = playerList[j];
				if(tempObj.dartboardCount <= largest && 
				  playerWinIndex[0] != j && 
				  playerWinIndex[1] != j && 
				  playerWinIndex[2] != j && 
				  playerWinIndex[3] != j){

					largest = tempObj.dartboardCount;
					secondLargest = j;
				}
			}
	
			if(secondLargest > -1){
				playerWinIndex[i] = secondLargest;
				playerWinAmount[i] = largest;
			}
		}
	}

	/// <summary>
	/// Rebuilds each player's toiletTimeSeconds from the live toilets before ranking on it.
	/// </summary>
	protected void SortMostToiletTime(int mostTest){
		Player[] playerList = MidGame.staticMidGame.playerList;
		Player tempObj;

		for(int i = 0; i < playerWinIndex.Length; ++i){
			playerWinIndex[i] = -1;
			playerWinAmount[i] = 0;
			// Indexes playerList with the same 0 to 3 counter as the slot arrays, so playerList
			// must have at least four entries here.
			playerList[i].toiletTimeSeconds = 0;
		}

		LevelObj level = MidGame.CurrentLevel ();
		// Only toilets that exist, are not deleted and belong to the current level count; each
		// toilet's alive time is divided by 1000 and truncated before being added, so 2500 and
		// 1700 give 2 + 1 = 3, not 4.
		for(int i=0;i<WallToiletObj.objList.Length;i++) {
			if(WallToiletObj.objList[i]!=null && !WallToiletObj.objList[i].Deleted()) {
				if(WallToiletObj.objList[i].currentLevel==level) {
					// playerNum on the toilet selects the player credited, so it must be a valid
					// index into playerList.
					playerList[WallToiletObj.objList[i].playerNum].toiletTimeSeconds+=(int)(WallToiletObj.objList[i].GetAliveTime()/1000f);
				}
			}
		}

		// Winner is player with 1st, second to last is the player with 2nd, etc
		for(int i = playerWinIndex.Length - 1; i >= 0; --i){

			int largest = 999999;
			int secondLargest = -1;

			for(int j = 0; j < playerList.Length; ++j){
				tempObj = playerList[j];
				if(tempObj.toiletTimeSeconds <= largest && 
				  playerWinIndex[0] != j && 
				  playerWinIndex[1] != j && 
				  playerWinIndex[2] != j && 
				  playerWinIndex[3] != j){

					largest = tempObj.toiletTimeSeconds;
					secondLargest = j;
				}
			}
	
			if(secondLargest > -1){
				playerWinIndex[i] = secondLargest;
				playerWinAmount[i] = largest;
			}
		}
	}

	/// <summary>
	/// Ranks by barfBallCount.
	/// </summary>
	protected void SortMostBarfies(int mostTest){
		Player[] playerList = MidGame.staticMidGame.playerList;
		Player tempObj;

		for(int i = 0; i < playerWinIndex.Length; ++i){
			playerWinIndex[i] = -1;
			playerWinAmount[i] = 0;
		}

		// Winner is player with 1st, second to last is the player with 2nd, etc
		for(int i = playerWinIndex.Length - 1; i >= 0; --i){

			int largest = 999999;
			int secondLargest = -1;

			for(int j = 0; j < playerList.Length; ++j){
				tempObj = playerList[j];
				if(tempObj.barfBallCount <= largest && 
				  playerWinIndex[0] != j && 
				  playerWinIndex[1] != j && 
				  playerWinIndex[2] != j && 
				  playerWinIndex[3] != j){

					largest = tempObj.barfBallCount;
					secondLargest = j;
				}
			}
	
			if(secondLargest > -1){
				playerWinIndex[i] = secondLargest;
				playerWinAmount[i] = largest;
			}
		}
	}

	/// <summary>
	/// Ranks by raceCount.
	/// </summary>
	protected void SortMostRaces(int mostTest){
		Player[] playerList = MidGame.staticMidGame.playerList;
		Player tempObj;

		for(int i = 0; i < playerWinIndex.Length; ++i){
			playerWinIndex[i] = -1;
			playerWinAmount[i] = 0;
		}

		// Winner is player with 1st, second to last is the player with 2nd, etc
		for(int i = playerWinIndex.Length - 1; i >= 0; --i){

			int largest = 999999;
			int secondLargest = -1;

			for(int j = 0; j < playerList.Length; ++j){
				tempObj = playerList[j];
				if(tempObj.raceCount <= largest && 
				  playerWinIndex[0] != j && 
				  playerWinIndex[1] != j && 
				  playerWinIndex[2] != j && 
				  playerWinIndex[3] != j){

					largest = tempObj.raceCount;
					secondLargest = j;
				}
			}
	
			if(secondLargest > -1){
				playerWinIndex[i] = secondLargest;
				playerWinAmount[i] = largest;
			}
		}
	}

	/// <summary>
	/// Ranks by nestCount.
	/// </summary>
	protected void SortMostNests(int mostTest){
		Player[] playerList = MidGame.staticMidGame.playerList;
		Player tempObj;

		for(int i = 0; i < playerWinIndex.Length; ++i){
			playerWinIndex[i] = -1;
			playerWinAmount[i] = 0;
		}

		// Winner is player with 1st, second to last is the player with 2nd, etc
		for(int i = playerWinIndex.Length - 1; i >= 0; --i){

			int largest = 999999;
			int secondLargest = -1;

			for(int j = 0; j < playerList.Length; ++j){
				tempObj = playerList[j];
				if(tempObj.nestCount <= largest && 
				  playerWinIndex[0] != j && 
				  playerWinIndex[1] != j && 
				  playerWinIndex[2] != j && 
				  playerWinIndex[3] != j){

					largest = tempObj.nestCount;
					secondLargest = j;
				}
			}
	
			if(secondLargest > -1){
				playerWinIndex[i] = secondLargest;
				playerWinAmount[i] = largest;
			}
		}
	}

	/// <summary>
	/// Ranks by buttHurtCount.
	/// </summary>
	protected void SortMostButtHurt(int mostTest){
		Player[] playerList = MidGame.staticMidGame.playerList;
		Player tempObj;

		for(int i = 0; i < playerWinIndex.Length; ++i){
			playerWinIndex[i] = -1;
			playerWinAmount[i] = 0;
		}

		// Winner is player with 1st, second to last is the player with 2nd, etc
		for(int i = playerWinIndex.Length - 1; i >= 0; --i){

			int largest = 999999;
			int secondLargest = -1;

			for(int j = 0; j < playerList.Length; ++j){
				tempObj = playerList[j];
				if(tempObj.buttHurtCount <= largest && 
				  playerWinIndex[0] != j && 
				  playerWinIndex[1] != j && 
				  playerWinIndex[2] != j && 
				  playerWinIndex[3] != j){

					largest = tempObj.buttHurtCount;
					secondLargest = j;
				}
			}
	
			if(secondLargest > -1){
				playerWinIndex[i] = secondLargest;
				playerWinAmount[i] = largest;
			}
		}
	}

	/// <summary>
	/// Ranks by starCount.
	/// </summary>
	protected void SortMostStarCount(int mostTest){
		Player[] playerList = MidGame.staticMidGame.playerList;
		Player tempObj;

		for(int i = 0; i < playerWinIndex.Length; ++i){
			playerWinIndex[i] = -1;
			playerWinAmount[i] = 0;
		}

		// Winner is player with 1st, second to last is the player with 2nd, etc
		for(int i = playerWinIndex.Length - 1; i >= 0; --i){

			int largest = 999999;
			int secondLargest = -1;

			for(int j = 0; j < playerList.Length; ++j){
				tempObj = playerList[j];
				if(tempObj.starCount <= largest && 
				  playerWinIndex[0] != j && 
				  playerWinIndex[1] != j && 
				  playerWinIndex[2] != j && 
				  playerWinIndex[3] != j){

					largest = tempObj.starCount;
					secondLargest = j;
				}
			}
	
			if(secondLargest > -1){
				playerWinIndex[i] = secondLargest;
				playerWinAmount[i] = largest;
			}
		}
	}

	/// <summary>
	/// Ranks by trashCount.
	/// </summary>
	protected void SortMostTrash(int mostTest){
		Player[] playerList = MidGame.staticMidGame.playerList;
		Player tempObj;

		for(int i = 0; i < playerWinIndex.Length; ++i){
			playerWinIndex[i] = -1;
			playerWinAmount[i] = 0;
		}

		// Winner is player with 1st, second to last is the player with 2nd, etc
		for(int i = playerWinIndex.Length - 1; i >= 0; --i){

			int largest = 999999;
			int secondLargest = -1;

			for(int j = 0; j < playerList.Length; ++j){
				tempObj = playerList[j];
				if(tempObj.trashCount <= largest && 
				  playerWinIndex[0] != j && 
				  playerWinIndex[1] != j && 
				  playerWinIndex[2] != j && 
				  playerWinIndex[3] != j){

					largest = tempObj.trashCount;
					secondLargest = j;
				}
			}
	
			if(secondLargest > -1){
				playerWinIndex[i] = secondLargest;
				playerWinAmount[i] = largest;
			}
		}
	}

	public virtual void testWinConditions(){
		MidGame midGame = MidGame.staticMidGame;
		Player[] playerList = midGame.playerList;
		Player tempObj;

		// Tracks the highest ball count so the countdown shows how many the leader still needs.
		int largest = 0;
		for(int i = 0; i < playerList.Length; ++i){
			tempObj = playerList[i];
			if(tempObj.ballCount > largest){
				largest = tempObj.ballCount;
			}
			// The first player found at or over the goal ends the check: players are ranked,
			// MidGame is told, and the countdown is zeroed.
			if(tempObj.ballCount >= levelGoal){
				SortMostYellowBalls(levelGoal);
				midGame.LevelGoalReached(playerWinIndex);
				countdownValue = 0;
				return;
			}
		}

		// For example a goal of 30 with the leader on 27 gives 3; a negative result can only come
		// from a count above the goal, which is caught by the check above.
		countdownValue = levelGoal-largest;
	}

	/// <summary>
	/// Returns the index of the single living player (non-null, collision on, not deleted, health
	/// above 0), or -1 when none or more than one are alive.
	/// </summary>
	protected int onlyOnePlayerAlive(){
		Player[] playerList = MidGame.staticMidGame.playerList;
		Player tempObj;
		int toReturn = -1;
		int count = 0;
		
		for(int i = 0; i < playerList.Length; ++i){
			tempObj = playerList[i];
			if(tempObj != null && tempObj.CollOn() && !tempObj.Deleted() && tempObj.health > 0){
				count ++;
				toReturn = i;
			}
		}
		
		// Two or more survivors clear the last index found back to -1.
		if(count > 1) {
			toReturn = -1;
		}

		return toReturn;
	}

	public virtual int getPlayerScore(Player player){
		return player.BallCount();
	}

	public virtual float getPlayerScoreLerp(Player player){
		// Fraction of the goal reached, not clamped: 45 balls on a goal of 30 gives 1.5, and a
		// goal of 0 gives an infinite or NaN float instead of throwing.
		return (float)player.BallCount() / (float)levelGoal;
	}

	public float getPlayerScoreLerpManual(int checkCount, Player player){
		// Same ratio as getPlayerScoreLerp but for a count supplied by the caller; the player
		// argument is not read.
		return (float)checkCount / (float)levelGoal;
	}

	/// <summary>
	/// Maps a ball count onto a piecewise 0 to 1 scale using the player's stuck-ball limits: up to
	/// 0.2 below the one-block limit, 0.23 to 0.8 up to the two-block limit, 1 above levelGoalMax,
	/// and 0.8 to 0.9 in between measured from 30.
	/// </summary>
	public float getPlayerScoreLerpBalls(int checkCount, Player player, float levelGoalMax){

		// Negative counts are treated as zero, giving 0.
		if(checkCount < 0){
			checkCount = 0;
		}

		if(checkCount < Player.ballMaxStuckOneBlock){
			return (float)checkCount / (float)Player.ballMaxStuckOneBlock * 0.2f;
		}
		if(checkCount <= Player.ballMaxStuckTwoBlock){
			return (float)checkCount / (float)Player.ballMaxStuckTwoBlock * 0.57f + 0.23f;
		}

		if(checkCount > levelGoalMax){
			return 1f;
		}

		float tempLow = 30f;

		// Example with levelGoalMax 40 and a count of 35: (35 - 30) / (40 - 30) * 0.1 + 0.8 =
		// 0.85.
		return (checkCount - tempLow) / (levelGoalMax - tempLow) * 0.1f + 0.8f;
	}

	public int getBallsMax(){
		return ballsMax;
	}

	public int getYellowBallsLeft(){
		return getYellowBallsLeftStatic();
	}

	public static int getYellowBallsLeftStatic(){
		// Sums yellow balls still in play, loose or held by each object type that can release
		// them; each source must be added here for it to count toward the yellow total.
		int tempCount = TennisBall.ActiveCount(0, 1);
		tempCount+=SpikeBallYummy.ActiveCount();
		tempCount+=WallSpaceBreakBlock.ActiveYellowBallCount();
		tempCount+=WallLuckyCatBreak.ActiveYellowBallCount();
		tempCount+=EightBallHole.ActiveYellowBallCount();
		tempCount+=EightBallSpitter.ActiveYellowBallCount();
		tempCount+=WallSteinBlock.ActiveYellowBallCount();
		tempCount+=WallDartBoard.ActiveYellowBallCount();
		tempCount+=PillBugVacuum.ActiveYellowBallCount();
		tempCount+=PillBugOnFoot.ActiveYellowBallCount();
		tempCount+=PillBugGlutton.ActiveYellowBallCount();
		tempCount+=BowlingBall.ActiveYellowBallCount();
		tempCount+=WallSpaceBigBlock.ActiveYellowBallCount();
		tempCount+=MobPinataObj.ActiveYellowBallCount();
		tempCount+=IceCubeObj.ActiveYellowBallCount();
		tempCount+=WallStrawBlock.ActiveYellowBallCount();
		tempCount+=WallWheat.ActiveYellowBallCount();
		tempCount+=MobGopherObj.ActiveYellowBallCount();
		tempCount+=WallBubbleBlock.ActiveYellowBallCount();

		return tempCount;
	}

	public int getBallsLeft(){
		// Refreshes the cached ballsLeft as a side effect, which FinalLevelPrep depends on.
		ballsLeft = getBallsLeftStatic();
		return ballsLeft;
	}

	public static int getBallsLeftStatic(){
		// Unlike the yellow count, this uses ActiveBallCount and also includes WallBallTree,
		// CentiBoss and SnakeBody, so it counts every held or loose ball rather than only yellow
		// ones.
		int toReturn = TennisBall.ActiveCount(0, 1);
		toReturn+=SpikeBallYummy.ActiveCount();
		toReturn+=WallSpaceBreakBlock.ActiveBallCount();
		toReturn+=WallLuckyCatBreak.ActiveBallCount();
		toReturn+=EightBallHole.ActiveBallCount();
		toReturn+=EightBallSpitter.ActiveBallCount();
		toReturn+=WallSteinBlock.ActiveBallCount();
		toReturn+=WallDartBoard.ActiveBallCount();
		toReturn+=PillBugVacuum.ActiveBallCount();
		toReturn+=PillBugOnFoot.ActiveBallCount();
		toReturn+=PillBugGlutton.ActiveBallCount();
		toReturn+=BowlingBall.ActiveBallCount();
		toReturn+=WallSpaceBigBlock.ActiveBallCount();
		toReturn+=MobPinataObj.ActiveBallCount();
		toReturn+=IceCubeObj.ActiveBallCount();
		toReturn+=WallStrawBlock.ActiveBallCount();
		toReturn+=WallWheat.ActiveBallCount();
		toReturn+=MobGopherObj.ActiveBallCount();
		toReturn+=WallBallTree.ActiveBallCount();
		toReturn+=CentiBoss.ActiveBallCount();
		toReturn+=WallBubbleBlock.ActiveBallCount();
		toReturn+=SnakeBody.ActiveBallCount();

		return toReturn;
	}

	public virtual void Draw(){
	}

	// Return true if the fail to spit is total
	public virtual bool RevertScoreFromStuck(Player thisPlayer){
		// A player holding nothing (size 0) has nothing to spit, so false is returned and no
		// helper runs.
		if(thisPlayer.getSize() > 0){
			thisPlayer.SpitStuckHelper();
			return true;
		}
		return false;
	}

	public virtual void CheckToBoost(Player thisPlayer, float timestep){
		// The boost timer only counts down while the player is not already boosting.
		if(!thisPlayer.IsBoosting()){
			thisPlayer.newBoostTimer-=timestep;
			if(thisPlayer.newBoostTimer < 0f){
				// Refilled from newBoostTime on expiry, then scaled when the current target type
				// is 4, the type FindTargetObj gives when it targets another player.
				thisPlayer.newBoostTimer = thisPlayer.newBoostTime;
				if(thisPlayer.targetObjType == 4){
					// Pigs agro more often
					thisPlayer.newBoostTimer*=Player.pigTargetBoostMod;
				}
				// Boosts on a random roll under newBoostChance, always when chasing another
				// player, or when the captured ball's favorite goal type is not in use by this
				// player.
				if(CalnoLioBase.Rand.NextDouble() < (double)thisPlayer.newBoostChance ||
				   thisPlayer.targetObjType == 4 || 
					(thisPlayer.ballCapturedObj != null && 
					 !thisPlayer.ballCapturedObj.FavoriteGoalTypeInUse(thisPlayer))
					){

					thisPlayer.StartBoost();
				}
			}
		}
	}

	public virtual void FindTargetSpecific(Player thisPlayer){
		// pigType 2 heads for the furthest ball and keeps it for three times the normal retarget
		// time.
		if(thisPlayer.pigType == 2){
			// Find the furthest undiscovered color on 120 hunt
			thisPlayer.targetObj = MidGame.CurrentLevel().GetBallFurthest(thisPlayer.pos, false, -1);
			if(thisPlayer.targetObj != null){
				thisPlayer.newTargetTimer = 3 * thisPlayer.newTargetTime;
			}
		}else{
			// Searches from the pig's own position when it has no favorite pig (-1) or the random
			// roll falls under myFavoritePigBias; otherwise it searches from the favorite pig's
			// position.
			if(thisPlayer.myFavoritePigIndex == -1 || CalnoLioBase.Rand.NextDouble() < thisPlayer.myFavoritePigBias){
				PigGameObj.scrapVec1.set(thisPlayer.pos);
			}else{
				PigGameObj.scrapVec1.set(MidGame.staticMidGame.playerList[thisPlayer.myFavoritePigIndex].pos);
			}
			thisPlayer.targetObj = MidGame.CurrentLevel().GetBallClosest(PigGameObj.scrapVec1, false, 800);
		}

		// If we still don't have a target take note the target list is used to perform a general attraction
		bool searchForBlock = false;
		if(thisPlayer.targetObj == null){
			searchForBlock = true;
		}else{
			BallObj tempBall = (BallObj)thisPlayer.targetObj;
			// Balls with specialAttribute 1, 8 or 38 are treated like having no target and trigger
			// the block search below.
			if(tempBall.specialAttribute == 1
			||tempBall.specialAttribute == 8
			|| tempBall.specialAttribute == 38){
				searchForBlock = true;
			}
		}

		if(searchForBlock){
			// Looks for the closest WallSpaceBreakBlock with anim index 8 in the current level. If
			// none is found, targetObj keeps whatever ball was chosen above, which may be null.
			thisPlayer.targetObj = LevelObj.GetObjClosestAnimIndex(WallSpaceBreakBlock.objList, 8, thisPlayer.pos, MidGame.CurrentLevel());
			// There is no ball location, move towards 8 ball star instead
			if(thisPlayer.targetObj != null){ 
				thisPlayer.primaryTargetPos.set(thisPlayer.targetObj.pos);
				// These blocks are floor based, raise into the 3 dimension world
				thisPlayer.primaryTargetPos.y += 50f;
				thisPlayer.targetObjValid = true;
				// The block's position is kept in primaryTargetPos and the object reference is
				// cleared, so the pig steers to a point while targetObjValid stays true.
				thisPlayer.targetObj = null;
			}
		}
	}

	public virtual void PigDamaged(Player thisPig){
	}

	public virtual void CheckTargetObj(Player thisPlayer){
	}

	// Called by intelligence obj
	public virtual void FindTargetObj(Player thisPlayer){
		// Only acts when the pig has no current target; an existing target is left alone.
		if(thisPlayer.targetObj == null){
			thisPlayer.revengeActive = false;
			thisPlayer.targetObjValid = false;
			thisPlayer.targetObjType = 0;
			Player tempPlayer; 
			// Attacks are considered only once noAttackTimer has run out, so a fresh attack resets
			// that cooldown below.
			if(thisPlayer.noAttackTimer <= 0f){
				tempPlayer = MidGame.CurrentLevel().PigShouldAttack(thisPlayer, thisPlayer.attackRangeTestSquared, thisPlayer.attackPlusSize);
			}else{
				tempPlayer = null;
			}
			if(tempPlayer != null){ 
				thisPlayer.targetObj = tempPlayer;
				thisPlayer.SetNewTarget((PigGameObj)tempPlayer, 4);
				// Targeting a player shortens or lengthens the boost wait by pigTargetBoostMod,
				// and the attack and no-attack timers restart from their configured lengths.
				thisPlayer.newBoostTimer*=Player.pigTargetBoostMod;
				thisPlayer.attackTimer = thisPlayer.attackTime;
				thisPlayer.noAttackTimer = thisPlayer.noAttackTime;
			}else{
				// Find a target if we have not acquired anything here
				FindTargetSpecific(thisPlayer);
			}
	
			// targetObjValid is set here only for an object target; the block fallback in
			// FindTargetSpecific sets it itself while leaving targetObj null.
			if(thisPlayer.targetObj != null){
				thisPlayer.targetObjValid = true;
			}
		}
	}

	public virtual int getLevelGoalTime(){
		// Base mode has no time goal; timed subclasses override the time getters and setters.
		return 0;
	}

	public virtual void setLevelGoalTime(int newTime){
	}

	public virtual void addLevelGoalTime(float newTime){
	}

	// Does nothing for all gameModes, except for the survival GameMode
	public virtual bool GetGoalTimeWasPurchased(){
		return false;
	}

	// Does nothing for all gameModes, except for the survival GameMode
	public virtual void addLevelGoalTimeTransient(int extraSeconds){
	}

	public virtual bool CanSpit(){
		// Base mode always allows spitting; subclasses can forbid it.
		return true;
	}

	public virtual void BallOnWrongTarget(Player playerObj, PigGameObj testObj){

		// Only CPU pigs react: when the ball hit the pig's own targetPlate, it spits the ball on
		// purpose. Human players are left alone.
		if(playerObj.cpuControlled){
			if(playerObj.targetPlate == testObj){
				playerObj.SpitBallIntentional();
			}
		}
	}
}
