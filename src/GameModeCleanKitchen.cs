/*
 * Runs a round won by the first player whose trashCount reaches levelGoal. testWinConditions polls
 * live players, ends the level at the goal, and otherwise sets countdownValue to the best player's
 * gap. AI players without a captured ball head for the nearest uncaptured TrashBall on the current
 * level. Once they hold one, they head for the closest trash-can block, or sometimes for
 * LevelObj.closeObj2. CheckToBoost starts a boost when the target is near and almost straight
 * ahead.
 */
using Pig;
public sealed class GameModeCleanKitchen:GameMode
{
private int numSpawns = 0;

public GameModeCleanKitchen(int _levelGoal)
:base(_levelGoal)
{
scoreName = "Trash";
goalType = LevelObj.GOAL_CLEAN_KITCHEN;
iconRotates = false;

int i = 0;
newTargetTimeStart[i] = 3000; i++;//easy
newTargetTimeStart[i] = 100; i++;//normal

i = 0;
newRevengeCheck[i] = 0.001f; i++;//easy
newRevengeCheck[i] = 0.05f; i++;//normal

i = 0;
newBoostChanceStart[i] = 0f; i++;//easy
newBoostChanceStart[i] = 1f; i++;//normal

i = 0;
newBoostTimeStart[i] = 2500; i++;//easy
newBoostTimeStart[i] = 1500; i++;//normal

intermediatePerpendicularAddMag = 0.5f;

spitReminder = true;
}


public override int getLevelGoalHud()
{
return levelGoal;
}


public override void reset()
{
numSpawns = 0;
base.reset();
}

public override void FinalLevelPrep()
{
base.FinalLevelPrep();
}

public override void assembleBeginningMessage(FontDrawer drawer)
{
drawer.Clear();
drawer.AppendLocal("GAME_MODE_CLEAN_KITCHEN");
}

public override HudSprite getBeginGameIcon()
{
return HudObj.hudCleanTrash;
}

public override void testWinConditions()
{
MidGame midGame = MidGame.staticMidGame;
Player[] players = midGame.playerList;
Player thisPlayer;
int maxTrash = 0;//because we're counting toward goal

for(int i = 0; i < players.Length; i++)
{
thisPlayer = players[i];

if(thisPlayer != null && thisPlayer.CollOn() && (!thisPlayer.Deleted()))
{
if(thisPlayer.trashCount > maxTrash)
{
maxTrash = thisPlayer.trashCount;
}

// The first live player in list order at the goal ends the level. Unlike the health mode,
// countdownValue keeps its previous value here.
if(thisPlayer.trashCount >= levelGoal)
{
SortMostTrash(levelGoal);

midGame.LevelGoalReached(playerWinIndex);

return;
}
}
}

// For example, goal 5 and a best count of 3 leave a countdown of 2.
countdownValue = levelGoal - maxTrash;
}

public override int getPlayerScore(Player player)
{
return player.trashCount;
}

public override float getPlayerScoreLerp(Player player)
{
return (player.trashCount / (float)levelGoal);
}


/// <summary>
/// Squared threshold, equal to a distance of 500.
/// </summary>
private static float closeDistSquared = 250000f;
/// <summary>
/// Linear scan by squared distance over undeleted, uncaptured balls on the given level. Ties keep
/// the lower index because the comparison is strict. The start value of 1e8 means a ball 10000 or
/// more away is never chosen. Returns null for a null list or when nothing qualifies.
/// </summary>
public static TrashBall GetObjBestTrash(Vec2 testPos, LevelObj currentLevelObj)
{
TrashBall[] gameObjList = TrashBall.objList;
TrashBall thisObj;

if(gameObjList != null)
{
int closestID = -1;
float minimumDistance = 100000000;
for(int i = 0; i < gameObjList.Length; i++)
{
thisObj = gameObjList[i];
if(thisObj != null && (!thisObj.Deleted()) && thisObj.currentLevel == currentLevelObj)
{
if(!thisObj.IsCaptured())
{
float distSqr = testPos.distanceSquared(thisObj.pos);
if(distSqr < minimumDistance)
{
minimumDistance = distSqr;
closestID = i;
}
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
if(thisPlayer.ballCapturedObj != null)
{
// LevelObj.closeObj2 is read right after this call. When it is set, it replaces the closest block
// whenever NextDouble exceeds 0.7, which is about 30% of the time.
PigGameObj block = LevelObj.GetObjClosest(TrashCanBlock.objList, thisPlayer.pos, MidGame.CurrentLevel());
if(LevelObj.closeObj2 != null)
{
if(CalnoLioBase.Rand.NextDouble() > 0.7)
{
block = LevelObj.closeObj2;
}
}

thisPlayer.SetNewTarget(block, 6);
}
else
{
// targetObj is assigned directly rather than through SetNewTarget, and it is null when no trash
// qualifies.
thisPlayer.targetObj = GetObjBestTrash(thisPlayer.pos, MidGame.CurrentLevel());
}
}

public override void CheckToBoost(Player thisPlayer, float timestep)
{
if(!thisPlayer.IsBoosting())
{
// scrapVec1 is the facing direction from the angle, and scrapVec2 runs from the player to its
// target.
MathHelp.AngToVector(thisPlayer.angle, PigGameObj.scrapVec1);
PigGameObj.scrapVec2.set(thisPlayer.primaryTargetPos);
PigGameObj.scrapVec2.subtract(thisPlayer.pos);

if(!PigGameObj.scrapVec2.isZero())
{
float goalDist = PigGameObj.scrapVec2.length2();

// Only targets within 500 units are considered.
if(goalDist < closeDistSquared)
{
PigGameObj.scrapVec2.normalize();
float ang = PigGameObj.scrapVec2.dot(PigGameObj.scrapVec1);

// If the facing vector is unit length, a dot product above 0.9 means the target lies within about
// 26 degrees of straight ahead.
if(ang > 0.9f)
{
thisPlayer.newBoostTimer = thisPlayer.newBoostTime;
thisPlayer.StartBoost();
}
}
}
}
}
}
