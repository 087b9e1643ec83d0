/*
 * Runs an egg-hatching level: the first active player whose nestCount reaches levelGoal wins, and
 * countdownValue holds the leader's gap to the goal. AI players with nothing captured head for the
 * nearest BirdEgg. Once something is captured, they target their own nearest nest, or the nearest
 * path node if that nest needs hatching. CheckTargetObj drops a nest target as soon as its egg no
 * longer needs hatching. While something is captured, CheckToBoost boosts only when the target is
 * close and straight ahead.
 */
using UnityEngine;

public sealed class GameModeBirdNest : GameMode
{
    /// <summary>
    /// 400 units, kept squared to compare with length2 without a square root.
    /// </summary>
    static float closeDistSquared = 400 * 400;

    public GameModeBirdNest(int _levelGoal) : base(_levelGoal)
    {
        goalType = LevelObj.GOAL_BIRD_NEST;

        iconRotates = false;
        // A dead zone of 4 units, squared to 16.
        targetPosDeadZoneSquared = 4.0f * 4.0f;

        scoreName = "Eggs";

        int i = 0;
        // Only slots 0 and 1 of each array are set: 10000 and 100 here.
        newTargetTimeStart[i] = 10000f;
        i++;
        newTargetTimeStart[i] = 100f;
        i++;

        i = 0;
        newRevengeCheck[i] = 0.001f;
        i++;
        newRevengeCheck[i] = 0.05f;
        i++;

        i = 0;
        newBoostChanceStart[i] = 0.5f;
        i++;
        newBoostChanceStart[i] = 1f;
        i++;

        i = 0;
        newBoostTimeStart[i] = 10000f;
        i++;
        newBoostTimeStart[i] = 100f;
        i++;

        spitReminder = true;
    }

	public override HudSprite getBeginGameIcon()
	{
		return HudObj.hudBirdEgg;
	}
	public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
    }

    public override void testWinConditions()
    {
        MidGame midGameObj = MidGame.staticMidGame;
        Player[] playerList = midGameObj.playerList;
        Player playerObj;

        int mostEggs = 0;

        for(int i = 0; i < playerList.Length; i++)
        {
            playerObj = playerList[i];

            if(playerObj != null && playerObj.CollOn() == true && playerObj.Deleted() == false)
            {
                if(playerObj.nestCount > mostEggs)
                {
                    mostEggs = playerObj.nestCount;
                }

                if(playerObj.nestCount >= levelGoal)
                {
					SortMostNests(levelGoal);
                    midGameObj.LevelGoalReached(playerWinIndex);
                    countdownValue = 0;
                    return;
                }
            }
        }

        // With a goal of 5 and a best of 3 eggs, countdownValue is 2.
        countdownValue = levelGoal - mostEggs;
    }

    public override void assembleBeginningMessage(FontDrawer drawer)
    {
        drawer.Clear();
        drawer.AppendFormatLocal("GAME_MODE_HATCH_CHICKENS", levelGoal);
    }

    public override int getPlayerScore(Player player)
    {
        return player.NestCount();
    }

    public override float getPlayerScoreLerp(Player player)
    {
        return (float)player.NestCount() / (float)levelGoal;
    }

    public override void CheckTargetObj(Player thisPlayer)
    {
        if(thisPlayer.targetNest != null && thisPlayer.targetNest.EggNeedsHatching() == false)
        {
            thisPlayer.ClearTarget();
        }
    }



    public override void FindTargetSpecific(Player thisPlayer)
    {
        // A nest target that still needs hatching is refreshed to this player's closest nest.
        if(thisPlayer.targetNest != null && thisPlayer.targetNest.EggNeedsHatching() == true)
        {
            thisPlayer.SetNewTarget(BirdNest.GetObjClosest(BirdNest.objList, thisPlayer.pos, thisPlayer.playerNum), Player.TARGET_TYPE_NEST);
        }
        else if(thisPlayer.ballCapturedObj == null)
        {
            thisPlayer.SetNewTarget(LevelObj.GetObjClosest(BirdEgg.objList, thisPlayer.pos, MidGame.CurrentLevel()), Player.TARGET_TYPE_GENERAL);
        }
        else
        {
            thisPlayer.SetNewTarget(BirdNest.GetObjClosest(BirdNest.objList, thisPlayer.pos, thisPlayer.playerNum), Player.TARGET_TYPE_NEST);

            // targetNest is read right after the nest target is set; if it needs hatching, the
            // player is sent to the closest path node instead.
            if (thisPlayer.targetNest.EggNeedsHatching() == true)
            {
                thisPlayer.SetNewTarget(LevelObj.GetObjClosest(PathNode.objList, thisPlayer.pos, MidGame.CurrentLevel()), Player.TARGET_TYPE_GENERAL);
            }
        }
    }

    public override void CheckToBoost(Player thisPlayer, float timestep)
    {
        if(thisPlayer.ballCapturedObj == null)
        {
            // Without a captured object the base boost rules apply.
            base.CheckToBoost(thisPlayer, timestep);
        }
        else
        {
            if(thisPlayer.IsBoosting() == false)
            {
                // The timer only counts down while not boosting, and it is only refilled when a
                // boost starts, so once below zero the close-and-aligned test repeats every frame.
                thisPlayer.newBoostTimer -= timestep;

                if(thisPlayer.newBoostTimer < 0.0f)
                {
                    MathHelp.AngToVector(thisPlayer.angle, PigGameObj.scrapVec1);

                    PigGameObj.scrapVec2.set(thisPlayer.primaryTargetPos);
                    PigGameObj.scrapVec2.subtract(thisPlayer.pos);

                    if (PigGameObj.scrapVec2.isZero() == false)
                    {
                        float distToTargetSquared = PigGameObj.scrapVec2.length2();

                        if(distToTargetSquared < closeDistSquared)
                        {
                            PigGameObj.scrapVec2.normalize();

                            float dot = PigGameObj.scrapVec2.dot(PigGameObj.scrapVec1);

                            // If the facing vector has unit length, a dot above 0.99 means the
                            // target lies within about 8 degrees of straight ahead.
                            if(dot > 0.99f)
                            {
                                thisPlayer.newBoostTimer = thisPlayer.newBoostTime;
                                thisPlayer.StartBoost();
                            }
                        }
                    }
                }
            }
        }
    }
}
