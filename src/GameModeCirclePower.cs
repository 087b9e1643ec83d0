/// <summary>
/// Runs a round won by the first live player whose health reaches the level goal, using one shared
/// static CirclePowerObj as the play area. StaticLoad must create that object before Update, Draw
/// or the AI methods run, because only reset checks it for null. reset copies this mode's size
/// modifier into the shared circle and sets it to the good type. testWinConditions ends the level
/// at the goal and otherwise stores the remaining gap in countdownValue. AI players aim for random
/// points around the circle's centre, and they boost when they or their target are farther from it
/// than the radius.
/// </summary>
public sealed class GameModeCirclePower:GameMode
{
public static CirclePowerObj circleObj = null;
/// <summary>
/// Copied into the shared circle on every reset, so each mode instance can size the same object
/// differently.
/// </summary>
private float sizeMod = 1f;

public GameModeCirclePower(int _levelGoal, float newSizeMod)
:base(_levelGoal)
{
goalType = LevelObj.GOAL_CIRCLE_POWER;
iconRotates = false;
sizeMod = newSizeMod;

int i = 0;
newTargetTimeStart[i] = 100f; i++;//easy
newTargetTimeStart[i] = 100f; i++;//normal

i = 0;
newRevengeCheck[i] = 0.001f; i++;//easy
newRevengeCheck[i] = 0.05f; i++;//normal

i = 0;
newBoostChanceStart[i] = 0f; i++;//easy
newBoostChanceStart[i] = 2.5f; i++;//normal

i = 0;
newBoostTimeStart[i] = 2500; i++;//easy
newBoostTimeStart[i] = 100; i++;//normal
}


public override int getLevelGoalHud()
{
return levelGoal;
}

public static void StaticLoad()
{
	// Only the first call creates and loads the circle, so later instances reuse the same object
	// and only reset changes it.
	if(circleObj == null)
	{
		circleObj = new CirclePowerObj();
		circleObj.LoadContent();
	}
}

public override void reset()
{
base.reset();

if(circleObj != null)
{
circleObj.sizeMod = sizeMod;
circleObj.reset();
circleObj.SetCircleType(CirclePowerObj.CIRCLE_TYPE_GOOD);
}
}

public override void assembleBeginningMessage(FontDrawer drawer)
{
drawer.Clear();
drawer.AppendLocal("GAME_MODE_GOOD_CIRCLE");
}

public override HudSprite getBeginGameIcon()
{
return HudObj.hudCircleGood;
}


public override void Update(FrameTime frameTime)
{
base.Update(frameTime);

// There is no null check here, so StaticLoad must have run before the first update.
circleObj.Update(frameTime);
}

public override void testWinConditions()
{
MidGame midGame = MidGame.staticMidGame;
Player[] players = midGame.playerList;
Player thisPlayer;

// Highest health among live players. If no player is live it stays 0, so countdownValue equals
// levelGoal.
int maxHealth = 0;
for(int i = 0; i < players.Length; i++)
{
thisPlayer = players[i];

if(thisPlayer != null && thisPlayer.CollOn() && (!thisPlayer.Deleted()))
{
if(thisPlayer.health > maxHealth)
{
maxHealth = thisPlayer.health;
}

// The first live player in list order who is at the goal ends the level, and the countdown is
// cleared. For example, with goal 10 and healths 7 and 12, the second player triggers it.
if(thisPlayer.health >= levelGoal)
{
SortMostHealth(levelGoal);

midGame.LevelGoalReached(playerWinIndex);

countdownValue = 0;

return;
}
}
}

// For example, goal 10 and best health 7 give a countdown of 3.
countdownValue = levelGoal - maxHealth;
}

public override int getPlayerScore(Player player)
{
return player.health;
}

public override float getPlayerScoreLerp(Player player)
{
// Health above the goal gives a value over 1. With a levelGoal of 0, float division yields
// infinity or NaN.
return (player.health / (float)levelGoal);
}


public override void Draw()
{
// The circle is no longer drawn once the current level has reached its goal.
if(!MidGame.CurrentLevel().LevelGoalReached())
{
circleObj.Draw();
}
}

public override void FindTargetSpecific(Player thisPlayer)
{
thisPlayer.targetObjValid = true;

// The offset is scaled by 80% of the circle radius and then moved onto the circle's centre.
MathHelp.RandVector2(thisPlayer.primaryTargetPos, CalnoLioBase.Rand, 0.8f * circleObj.circleRadius);
thisPlayer.primaryTargetPos.add(circleObj.pos);
}

public override void CheckToBoost(Player thisPlayer, float timestep)
{
if(!thisPlayer.IsBoosting())
{
// The boost timer only counts down while the player is not already boosting.
thisPlayer.newBoostTimer -= timestep;

if(thisPlayer.newBoostTimer <= 0)
{
// The timer is rearmed at every expiry, so the distance test below runs at most once per
// newBoostTime.
thisPlayer.newBoostTimer = thisPlayer.newBoostTime;
PigGameObj.scrapVec1.set(circleObj.pos);
PigGameObj.scrapVec1.subtract(thisPlayer.pos);
PigGameObj.scrapVec2.set(thisPlayer.primaryTargetPos);
PigGameObj.scrapVec2.subtract(thisPlayer.pos);

// A zero vector means the player is exactly at the centre or exactly at its target, and no boost
// is considered.
if((!PigGameObj.scrapVec1.isZero()) && (!PigGameObj.scrapVec2.isZero()))
{
float distOne = PigGameObj.scrapVec1.length2();
float distTwo = PigGameObj.scrapVec2.length2();
// Squared lengths are compared with the squared radius. A boost starts if the player is outside
// the circle or the target is more than a radius away. For example, with radius 100 (squared
// 10000), a player 150 from the centre gives 22500 and boosts.
if(distOne > circleObj.circleRadiusSquared || distTwo > circleObj.circleRadiusSquared)
{
thisPlayer.newBoostTimer = thisPlayer.newBoostTime;
thisPlayer.StartBoost();
}
}
}
}
}
}
