/// <summary>
/// Runs a boss fight with a base goal of 1. The level ends when no undeleted boss pill bug remains,
/// or when players run out of health. The HUD shows the first player's health, or both co-op
/// players' health added together. SetEasyMode doubles healthMaxStart from the constructor value
/// when easy mode is wanted, and CountdownMaxWrap passes that value to the base countdown. reset
/// recomputes levelGoal from getBallsLeftStatic and clears totalPlayTime, which collects medal time
/// only while gameplay runs outside the intro.
/// </summary>
public sealed class GameModeDefeatBoss:GameMode
{
public int healthMaxStart = 3;
public int healthMaxOriginal = 3;
private float playTimeFinishedMS;
public float playTimeFinished;
private float playTimeFinishedOriginal;
private float totalPlayTime;
private bool goalTimeWasPurchased;

public GameModeDefeatBoss(int healthMaxStartNew)
:base(1)
{
goalModeEatBalls = true;
goalType = LevelObj.GOAL_DEFEAT_BOSS;
modifyDifficultyOnComplete = false;

// The limit is kept both in seconds (playTimeFinished) and in milliseconds (30000 in
// playTimeFinishedMS).
int timeLimitSeconds = 30;

playTimeFinishedOriginal = timeLimitSeconds;
playTimeFinishedMS = playTimeFinishedOriginal * 1000;
playTimeFinished = playTimeFinishedOriginal;//remaining

int i = 0;
newAttackTime[i] = 100f; i++;//easy
newAttackTime[i] = 100f; i++;//normal

i = 0;
newAttackRangeTest[i] = 100; i++;//easy
newAttackRangeTest[i] = 100; i++;//normal

i = 0;
newRevengeCheck[i] = 0.001f; i++;//easy
newRevengeCheck[i] = 0.005f; i++;//normal

countdownFlash = false;

healthMaxOriginal = healthMaxStartNew;
healthMaxStart = healthMaxStartNew;
}

public override void SetEasyMode()
{
if(MidGame.easyModeWanted)
{
// Always derived from healthMaxOriginal, so repeated calls never compound. For example, 3 becomes
// 6 in easy mode.
healthMaxStart = 2 * healthMaxOriginal;
}
else
{
healthMaxStart = healthMaxOriginal;
}
}

public override HudSprite getBeginGameIcon()
{
return HudObj.hudHeart;
}



public override void CountdownMaxWrap()
{
CountdownMaxSet(healthMaxStart);
}


public override void reset()
{
base.reset();

totalPlayTime = 0.0f;

// levelGoal is replaced by the static ball count after the base reset has run.
levelGoal = getBallsLeftStatic();
}

public override void FailureReset()
{
playTimeFinishedMS = playTimeFinishedOriginal * 1000;
playTimeFinished = playTimeFinishedOriginal;
// Only FailureReset restores the time limit and clears the purchase flag. reset leaves them alone,
// so they carry across ordinary resets.
goalTimeWasPurchased = false;
}


public override void Update(FrameTime frameTime)
{
base.Update(frameTime);

if(!MidGame.CurrentLevel().inIntro)
{
if(MidGame.staticMidGame.LevelGameplayRunning())
{
totalPlayTime += frameTime.GetStepMedal();
}
}
}

public override int getLevelGoalHud()
{
if(MidGame.singlePlayerCoopActive)
{
return (MidGame.staticMidGame.playerList[0].health + MidGame.staticMidGame.playerList[1].health);
}
else
{
return MidGame.staticMidGame.playerList[0].health;
}
}

public override void testWinConditions()
{
MidGame midGame = MidGame.staticMidGame;
Player[] players = midGame.playerList;
Player thisPlayer;


LevelObj currLevel = MidGame.CurrentLevel();
int pillBugCount = 0;
// Only the first pillBugListCurr entries are scanned, and a bug counts only if it is an undeleted
// boss.
for(int i = 0; i < currLevel.pillBugListCurr; i++)
{
PillBugBase bug = (PillBugBase) currLevel.pillBugList[i];
if(bug != null && bug.isBoss() && (!bug.Deleted()))
{
pillBugCount++;
}
}

if(pillBugCount == 0)
{
// The loop returns at the first live player, so the win is declared at most once per call. With no
// live player, the health checks below run instead.
for(int i = 0; i < players.Length; i++)
{
thisPlayer = players[i];

if(thisPlayer != null && thisPlayer.CollOn() && (!thisPlayer.Deleted()))
{
SortMostBossDamage(1000);

// With one active player, the first-place reward is ten times the countdown; for example,
// countdownValue 4 gives 40, with an amount of 4.
if(midGame.activePlayerCount == 1)
{
winBallAmount1st = countdownValue * 10;
playerWinAmount[0] = countdownValue;
}
else
{
winBallAmount1st = winBallAmount1stDefault;
}

midGame.LevelGoalReached(playerWinIndex);
countdownValue = 0;

return;
}
}
}

if(MidGame.singlePlayerCoopActive)
{
// Co-op ends only when the first two players are both at zero health or below.
if(players[0].health <= 0 && players[1].health <= 0)
{
// Every win slot is set to -1 with amount 0, so LevelGoalReached receives no winner.
for(int j = 0; j < playerWinIndex.Length; j++)
{
playerWinIndex[j] = -1;
playerWinAmount[j] = 0;
}

if(midGame.activePlayerCount == 1)
{
winBallAmount1st = countdownValue * 10;
playerWinAmount[0] = countdownValue;
}
else
{
winBallAmount1st = winBallAmount1stDefault;
}

midGame.LevelGoalReached(playerWinIndex);
}
}
else
{
// Outside co-op, any live player at zero health ends the level with every win slot empty.
for(int i = 0; i < players.Length; i++)
{
thisPlayer = players[i];

if(thisPlayer != null && thisPlayer.CollOn() && (!thisPlayer.Deleted()))
{
if(thisPlayer.health <= 0)
{
for(int j = 0; j < playerWinIndex.Length; j++)
{
playerWinIndex[j] = -1;
playerWinAmount[j] = 0;
}

if(midGame.activePlayerCount == 1)
{
winBallAmount1st = countdownValue * 10;
playerWinAmount[0] = countdownValue;
}
else
{
winBallAmount1st = winBallAmount1stDefault;
}

midGame.LevelGoalReached(playerWinIndex);
}
}
}
}
}

public override void assembleBeginningMessage(FontDrawer drawer)
{
drawer.Clear();

// The alternate message is used when story state is at or past GAME_ENDING1 and the static
// YetiBoss exists and is not deleted.
if(MidGame.playerProgress.storyState >= PlayerProgress.STORY_STATE_GAME_ENDING1 && (YetiBoss.staticThis != null) && (!YetiBoss.staticThis.Deleted()))
{
drawer.AppendLocal("GAME_MODE_KILL_DEAN");
}
else
{
drawer.AppendLocal("GAME_MODE_KILL_BOSS");
}
}

public override int getPlayerScore(Player player)
{
return player.health;
}


public override float getPlayerScoreLerp(Player player)
{
// Balls that do not grow are left out, and the rest are scaled against levelGoalBallMax.
int validballs = player.BallCount() - player.ballNoGrowCount;
return getPlayerScoreLerpBalls(validballs, player, levelGoalBallMax);
}
}
