/// <summary>
/// Runs a round scored on dartboards. levelGoal is recounted from live WallDartBoard objects on the
/// current level at FinalLevelPrep and on every testWinConditions call, and countdownValue follows
/// it. When no boards remain, players are ranked by dartboard count. A tie in the top two amounts
/// starts a tie-breaker that respawns the stored firstBlocks; otherwise the level ends. AI players
/// holding a ball aim for the closest dartboard, and the rest fetch the nearest matching ball,
/// falling back to base targeting. playTimer takes the constructor goal as seconds and advances
/// only outside the intro.
/// </summary>
public sealed class GameModeDartboard:GameMode
{
private int dartBoards;
/// <summary>
/// Board count at level start and the denominator of the score fraction. It stays 0 until
/// FinalLevelPrep runs.
/// </summary>
private int originalLevelGoal;
private int numSpawns = 0;
/// <summary>
/// Blocks respawned in index order during a tie-breaker. A null slot stops spawning at that index.
/// </summary>
public PigGameObj[] firstBlocks = new PigGameObj[CalnoLioBase.MAX_PLAYERS];
private DelayTimer playTimer = new DelayTimer(1000f);

public GameModeDartboard(int _levelGoal)
:base(_levelGoal)
{
scoreName = "Dartboards";
goalType = LevelObj.GOAL_DART_BOARD;
// levelGoal is still the constructor argument at this point, read as seconds; for example, 60
// becomes 60000 ms. Later board recounts do not change the timer.
playTimer.Delay(levelGoal * 1000f);
playTimer.reset();

int i = 0;
newTargetTimeStart[i] = 5000f; i++;//easy
newTargetTimeStart[i] = 100f; i++;//normal

i = 0;
newSpitTimeStart[i] = 3000f; i++;//easy
newSpitTimeStart[i] = 1000f; i++;//normal

i = 0;
newBoostTimeStart[i] = 10000f; i++;//easy
newBoostTimeStart[i] = 100f; i++;//normal

spitReminder = true;
}


public override HudSprite getBeginGameIcon()
{
return HudObj.hudDartboard;
}



public override void reset()
{
numSpawns = 0;
base.reset();
}

public override void FinalLevelPrep()
{
// The constructor goal is replaced by the live board count before base preparation runs.
originalLevelGoal = CountLiveBlocks();
levelGoal = originalLevelGoal;
base.FinalLevelPrep();
}

public override void Update(FrameTime frameTime)
{
base.Update(frameTime);

if(!MidGame.CurrentLevel().inIntro)
{
float timestep = frameTime.GetStep();
playTimer.update(timestep);
}
}


private int CountLiveBlocks()
{
int returnValue = 0;
// dartBoards and returnValue count the same boards: undeleted ones on the current level.
dartBoards = 0;
LevelObj currentLevel = MidGame.CurrentLevel();
for(int i = 0; i < WallDartBoard.objList.Length; i++)
{
if(WallDartBoard.objList[i] != null && (!(WallDartBoard.objList[i].Deleted())) && WallDartBoard.objList[i].currentLevel == currentLevel)
{
returnValue++;
dartBoards++;
}
}

return returnValue;
}

public override void testWinConditions()
{
MidGame midGame = MidGame.staticMidGame;

levelGoal = CountLiveBlocks();

countdownValue = levelGoal;

// No boards remain. After ranking, the first two amounts are compared to detect a tie for first
// place.
if(levelGoal == 0)
{
SortMostDartboards(1000);

if(playerWinAmount[0] == playerWinAmount[1])
{
tieBreakerActive = true;
// Every board is broken here, so a repeated tie spawns the stored boards again from the first.
numSpawns = 0;

// Each call spawns the next stored block. Once numSpawns reaches MAX_PLAYERS or a null slot,
// further calls do nothing.
for(int i = 0; i < CalnoLioBase.MAX_PLAYERS; i++)
{
SpawnBlock();
}
}
else
{
midGame.LevelGoalReached(playerWinIndex);
}
}
}

public void SpawnBlock()
{
if(numSpawns < CalnoLioBase.MAX_PLAYERS && firstBlocks[numSpawns] != null)
{
// The shared static effect pack is filled just before LaunchGroupSpread(1): positioned on the
// block, with scale 4 at start and end, and not looping.
FxInfoPack.staticPack.Clear();
FxInfoPack.staticPack.startPos.set(firstBlocks[numSpawns].pos);
FxInfoPack.staticPack.newIdleAnimIndex = 0;
FxInfoPack.staticPack.newLoopingAnim = false;
FxInfoPack.staticPack.startScale = 4.0f;
FxInfoPack.staticPack.endScale = 4.0f;
FlashObj.LaunchGroupSpread(1);

// The block is spawned, its collision is turned back on, and the cursor advances so the next call
// uses the next slot.
firstBlocks[numSpawns].Spawn();
firstBlocks[numSpawns].CollOn(true);
numSpawns++;
}
}

public override void assembleBeginningMessage(FontDrawer drawer)
{
drawer.Clear();
drawer.AppendLocal("GAME_MODE_DARTBOARD");
}

public override int getLevelGoalHud()
{
return levelGoal;
}

public override int getPlayerScore(Player player)
{
return player.DartboardCount();
}

public override float getPlayerScoreLerp(Player player)
{
// Share of the boards that existed at level start.
return (player.DartboardCount() / (float)originalLevelGoal);
}

public override void FindTargetSpecific(Player thisPlayer)
{
if(thisPlayer.ballCapturedObj != null)
{
thisPlayer.SetNewTarget(LevelObj.GetObjClosest(WallDartBoard.objList, thisPlayer.pos, MidGame.CurrentLevel()), 7);
}
else
{
// The OR'd flag mask limits which balls count, and the second argument is passed as false.
PigGameObj closestBall = (PigGameObj) MidGame.CurrentLevel().GetBallClosest(thisPlayer.pos, false, 0x00000100|0x00000200|0x00000020|0x00000001|0x00000008|0x00000004);

thisPlayer.SetNewTarget(closestBall, 8);

if(thisPlayer.targetObj == null)
{
base.FindTargetSpecific(thisPlayer);
}
}
}
}
