/// <summary>
/// Runs a round where players own WallToiletObj objects and are scored by how long those objects
/// stay alive. CountLiveBlocks clears and then rebuilds each player's toiletTimeSeconds while
/// counting unbroken toilets on the current level. In campaign 0, testWinConditions ends the game
/// as soon as player 0 has a broken toilet. Otherwise it ends once one or none remain unbroken,
/// ranking players by toilet time. AI players without a ball fetch the nearest matching ball. With
/// a ball, they attack the nearest unbroken toilet owned by someone else, keeping their current
/// target while it stays intact.
/// </summary>
public sealed class GameModeDefendToilet:GameMode
{
private int originalLevelGoal;
private int numSpawns = 0;
public PigGameObj[] firstBlocks = new PigGameObj[CalnoLioBase.MAX_PLAYERS];
private DelayTimer playTimer = new DelayTimer(1000f);

public GameModeDefendToilet(int _levelGoal)
:base(_levelGoal)
{
goalType = LevelObj.GOAL_DEFEND_TOILET;
// The constructor goal is read as seconds and converted to milliseconds.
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
return HudObj.hudToilet;
}




public override void reset()
{
numSpawns = 0;
base.reset();
}

public override void FinalLevelPrep()
{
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
Player[] players = MidGame.staticMidGame.playerList;
// Totals are zeroed first so repeated calls do not accumulate. This needs playerList to be at
// least as long as playerWinIndex.
for(int i = 0; i < playerWinIndex.Length; i++)
{
players[i].toiletTimeSeconds = 0;
}

int returnValue = 0;
LevelObj currentLevel = MidGame.CurrentLevel();
for(int i = 0; i < WallToiletObj.objList.Length; i++)
{
if(WallToiletObj.objList[i] != null && (!(WallToiletObj.objList[i].Deleted())) && WallToiletObj.objList[i].currentLevel == currentLevel)
{
// Milliseconds are truncated to whole seconds per toilet, so 2500 ms adds 2. Broken toilets still
// add their alive time.
players[WallToiletObj.objList[i].playerNum].toiletTimeSeconds += (int) ((WallToiletObj.objList[i].GetAliveTime()/1000.0f));
if(!WallToiletObj.objList[i].ToiletBroken())
{
returnValue++;
}
}
}

return returnValue;
}

/// <summary>
/// Returns false only when an undeleted toilet on the current level owned by player 0 is broken. It
/// is also true when player 0 owns no toilet.
/// </summary>
private bool SinglePlayerBlockAlive()
{
LevelObj currentLevel = MidGame.CurrentLevel();
for(int i = 0; i < WallToiletObj.objList.Length; i++)
{
if(WallToiletObj.objList[i] != null && (!(WallToiletObj.objList[i].Deleted())) && WallToiletObj.objList[i].currentLevel == currentLevel &&
WallToiletObj.objList[i].ToiletBroken() && WallToiletObj.objList[i].playerNum == 0)
{
return false;
}
}
return true;
}

public override void testWinConditions()
{
MidGame midGame = MidGame.staticMidGame;

if(((int) MidGame.gameCampaign) == 0 && !SinglePlayerBlockAlive())
{
SortMostToiletTime(1000);

// Finds the rank slot that holds player 0.
int primaryNum = -1;
for(int i = 0; i < playerWinIndex.Length && primaryNum == -1; i++)
{
if(playerWinIndex[i] == 0)
{
primaryNum = i;
}
}

// Any other player tied with player 0 gains one. A tied player ranked below player 0 also swaps
// slots with it, so player 0 loses every tie. For example, slots [p0:5, p1:5] become [p1:6, p0:5].
for(int i = 0; i < playerWinIndex.Length; i++)
{
if(playerWinAmount[i] == playerWinAmount[primaryNum] && i != primaryNum)
{
playerWinAmount[i]++;

if(i > primaryNum)
{
playerWinIndex[primaryNum] = playerWinIndex[i];
playerWinAmount[primaryNum] = playerWinAmount[i];

primaryNum = i;
playerWinIndex[primaryNum] = 0;
playerWinAmount[primaryNum]--;
}
}
}

midGame.LevelGoalReached(playerWinIndex);
return;
}

// The countdown tracks unbroken toilets.
levelGoal = CountLiveBlocks();

countdownValue = levelGoal;

// With one or no unbroken toilet left and the top two tied, only the first amount is raised by
// one. The level does not end on this call.
if(levelGoal <= 1)
{
SortMostToiletTime(1000);

if(playerWinAmount[0] == playerWinAmount[1])
{
playerWinAmount[0]++;
}
else
{
midGame.LevelGoalReached(playerWinIndex);
}
}
}

public void SpawnBlock()
{
// Spawns stored blocks in index order. It does nothing once MAX_PLAYERS blocks have spawned or
// when it reaches a null slot.
if(numSpawns < CalnoLioBase.MAX_PLAYERS && firstBlocks[numSpawns] != null)
{
FxInfoPack.staticPack.Clear();
FxInfoPack.staticPack.startPos.set(firstBlocks[numSpawns].pos);
FxInfoPack.staticPack.newIdleAnimIndex = 0;
FxInfoPack.staticPack.newLoopingAnim = false;
FxInfoPack.staticPack.startScale = 4.0f;
FxInfoPack.staticPack.endScale = 4.0f;
FlashObj.LaunchGroupSpread(1);

firstBlocks[numSpawns].Spawn();
firstBlocks[numSpawns].CollOn(true);
numSpawns++;
}
}

public override void assembleBeginningMessage(FontDrawer drawer)
{
drawer.Clear();
drawer.AppendLocal("GAME_MODE_DEFEND_TOILET");
}

public override int getLevelGoalHud()
{
return levelGoal;
}

public override int getPlayerScore(Player player)
{
return player.ToiletTime();
}

public override float getPlayerScoreLerp(Player player)
{
// Always 0, so this mode reports no progress fraction.
return 0.0f;
}

/// <summary>
/// Nearest undeleted, unbroken toilet on the level not owned by avoidPlayerNum, found by squared
/// distance under the 1e8 start value. Returns null when the list is null or nothing qualifies.
/// </summary>
public static PigGameObj GetObjBestToilet(WallToiletObj[] gameObjList, int avoidPlayerNum, Vec2 testPos, LevelObj currentLevelObj)
{
if(gameObjList != null)
{
int closestID = -1;
float minimumDistance = 100000000;
for(int i = 0; i < gameObjList.Length; i++)
{
WallToiletObj thisObj = gameObjList[i];
if(thisObj != null && (!thisObj.Deleted()) && thisObj.currentLevel == currentLevelObj && (!(thisObj.playerNum == avoidPlayerNum)) && (!thisObj.ToiletBroken()))
{
float distSqr = testPos.distanceSquared(thisObj.pos);
if(distSqr < minimumDistance)
{
minimumDistance = distSqr;
closestID = i;
}
}
}

if(closestID > -1)
{
return gameObjList[closestID];
}
}

return null;
}

public override void FindTargetSpecific(Player thisPlayer)
{
if(thisPlayer.ballCapturedObj == null)
{
// Nearest ball matching this flag mask. If none becomes the target, base targeting runs.
PigGameObj closestBall = (PigGameObj) MidGame.CurrentLevel().GetBallClosest(thisPlayer.pos, false, 0x00000100|0x00000200|0x00000020|0x00000001|0x00000008);
thisPlayer.SetNewTarget(closestBall, 8);

if(thisPlayer.targetObj == null)
{
base.FindTargetSpecific(thisPlayer);
}
}
else
{
// A remembered targetToilet is kept until it is null or broken; only then is a new nearest rival
// toilet chosen.
if(thisPlayer.targetToilet == null || thisPlayer.targetToilet.ToiletBroken())
{
thisPlayer.SetNewTarget(GameModeDefendToilet.GetObjBestToilet(WallToiletObj.objList, thisPlayer.playerNum, thisPlayer.pos, MidGame.CurrentLevel()), 7);
}
else
{
thisPlayer.SetNewTarget(thisPlayer.targetToilet, 7);
}
}
}

}
