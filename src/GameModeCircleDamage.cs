/*
 * Runs a survival level against moving damage circles: active players start at 20 health, and the
 * level lasts levelGoal seconds of running gameplay. StaticLoad builds five shared CirclePowerObj
 * instances once. reset turns on circleCount of them with evenly spread velocities and deletes the
 * rest. GetNonDamagePointClose leaves its chosen path-node position in PigGameObj.scrapVec1, which
 * FindTargetSpecific reads straight away and scatters by up to 60 units, so nothing may touch
 * scrapVec1 between those calls. testWinConditions ends the level when one player is left alive,
 * or when the timer is done and SortMostHealth leaves no tie in the top two.
 */
using UnityEngine;

public sealed class GameModeCircleDamage : GameMode
{
    DelayTimer playTimer = new DelayTimer(5000);

    /// <summary>
    /// Five slots shared by all instances; reset indexes up to circleCount - 1, so circleCount is
    /// expected to be at most 5.
    /// </summary>
    public static CirclePowerObj[] circleObj = new CirclePowerObj[5];
    static float testDist = 60.0f * 1.0f;
    static float testSquaredDist = testDist * testDist;
    /// <summary>
    /// Added to the squared radius rather than the radius: a radius of 50 gives 2500 + 400, an
    /// effective radius of about 54.
    /// </summary>
    static float circleBufferSquared = 20 * 20;
    static Vec2 secondBestPos = new Vec2(0.0f);
    /// <summary>
    /// When at least three improving nodes are found, a draw above 0.3, about 70% of the time,
    /// picks the previous best instead.
    /// </summary>
    static float secondBestChoose = 0.3f;
    /// <summary>
    /// Indexed by playerNum in GetNonDamagePointClose, so player numbers 0 to 3 are the range the
    /// constructor fills.
    /// </summary>
    static Vec2[] searchOfs = new Vec2[4];
    int startingHealth = 20;
    float sizeMod = 1;
    int circleCount = 2;

    public GameModeCircleDamage(int _levelGoal, float newSizeMod, int newCircleCount) : base(_levelGoal)
    {
        goalType = LevelObj.GOAL_CIRCLE_DAMAGE;
        iconRotates = false;

        int i = 0;

        sizeMod = newSizeMod;
        circleCount = newCircleCount;

        targetPosDeadZoneSquared = 32.0f;

        i = 0;
        newTargetTimeStart[i] = 2300f;
        i++;
        newTargetTimeStart[i] = 10.0f;
        i++;

        i = 0;
        newRevengeCheck[i] = 0.001f;
        i++;
        newRevengeCheck[i] = 0.05f;
        i++;

        i = 0;
        newBoostChanceStart[i] = 0.0f;
        i++;
        newBoostChanceStart[i] = 2f;
        i++;

        i = 0;
        newBoostTimeStart[i] = 2500f;
        i++;
        newBoostTimeStart[i] = 500f;
        i++;

        // 150 units: players 0 to 3 search around offsets (150,0), (0,0), (-150,0) and (150,150).
        float newSearch = 25.0f * 6.0f;

        i = 0;
        searchOfs[i] = new Vec2(newSearch, 0.0f);
        i++;
        searchOfs[i] = new Vec2(0.0f, 0.0f);
        i++;
        searchOfs[i] = new Vec2(-newSearch, 0.0f);
        i++;
        searchOfs[i] = new Vec2(newSearch, newSearch);
        i++;
    }

    public override int getLevelGoalHud()
    {
        if (playTimer.isReady())
        {
            return 0;
        }
        else
        {
            return (int)Mathf.Ceil(playTimer.GetTime() / 1000.0f);
        }
    }

    public static void StaticLoad()
    {
        // Built only once; later calls leave the existing circles alone.
        if (circleObj[0] == null)
        {
            for (int i = 0; i < circleObj.Length; i++)
            {
                circleObj[i] = new CirclePowerObj();
                circleObj[i].LoadContent();
            }
        }
    }

    public override void reset()
    {
        base.reset();

        playTimer.Delay(levelGoal * 1000);
        playTimer.reset();

        // Skipped when StaticLoad has not run.
        if (circleObj[0] != null)
        {
            MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 1.0f);
            circleObj[0].SetVelocity(PigGameObj.scrapVec1);

            

            // Each circle after the first gets the random direction rotated by one more step. With
            // 3 circles the step is 2π/3, so circles 1 and 2 move at 120 and 240 degrees from it.
            float incrementAngle = (2.0f * Mathf.PI) / circleCount;

            for(int i = 0; i < circleCount; i++)
            {
                circleObj[i].sizeMod = sizeMod;
                circleObj[i].reset();
                circleObj[i].SetCircleType(CirclePowerObj.CIRCLE_TYPE_DAMAGE);
                

                if(i == 0)
                {
                    // Circle 0 always gets (1,1) through scrapVec2, since scrapVec1 is carrying
                    // the rotating direction.
                    PigGameObj.scrapVec2.set(1.0f, 1.0f);
                    circleObj[i].SetVelocity(PigGameObj.scrapVec2);
                }
                else
                {
                    circleObj[i].SetVelocity(PigGameObj.scrapVec1);
                }

                MathHelp.RotateVector(PigGameObj.scrapVec1, incrementAngle);
            }

            for (int i = circleCount; i < circleObj.Length; i++)
            {
                circleObj[i].SetDeleted();
            }
        }

        foreach(Player playerObj in MidGame.staticMidGame.playerList)
        {
            if(playerObj != null && playerObj.CollOn() == true && playerObj.Deleted() == false)
            {
                playerObj.health = startingHealth;
            }
        }
    }

    public static void GetNonDamagePointClose(Player playerObj)
    {
        // The start value of about 1e7 (a distance near 3162) sets the search limit: nodes farther
        // than that are never chosen. If none qualifies, scrapVec1 stays at the player's position
        // plus its search offset.
        float distanceToBeat = 9.999999e6f;

        PigGameObj.scrapVec1.set(playerObj.pos);
        PigGameObj.scrapVec1.add(searchOfs[playerObj.playerNum]);
        secondBestPos.set(playerObj.pos);

        // check all pathnodes
        
        int numPosFound = -1;

        // The scan stops at the first null entry, so path nodes are expected to be packed at the
        // front of the list.
        for (int i = 0; i < PathNode.objList.Length; i++)
        {
            if(PathNode.objList[i] == null)
            {
                break;
            }

            PigGameObj.scrapVec2.set(playerObj.pos);
            PigGameObj.scrapVec2.add(searchOfs[playerObj.playerNum]);
            float distSquared = PathNode.objList[i].pos.distanceSquared(PigGameObj.scrapVec2);

            // Only nodes nearer than the current best are tested, so each acceptance is an
            // improvement and numPosFound counts them from 0.
            if(distSquared < distanceToBeat)
            {
                // check to see if pathnode is inside a damage circle

                bool pointAvailable = true;

                for(int p = 0; p < circleObj.Length; p++)
                {
                    if(circleObj[p].Deleted() == false)
                    {
                        // main offset check
                        PigGameObj.scrapVec2.set(circleObj[p].vel);
                        // Predicted spot: with velocity (1,1) and Difficulty 0.5, the test point
                        // is 50 units ahead on each axis.
                        PigGameObj.scrapVec2.multiply(100.0f * MidGame.staticMidGame.Difficulty());
                        PigGameObj.scrapVec2.add(circleObj[p].pos);
                        float dist = PathNode.objList[i].pos.distanceSquared(PigGameObj.scrapVec2);
                        if(dist < circleObj[p].circleRadiusSquared + circleBufferSquared)
                        {
                            pointAvailable = false;
                        }

                        // absolute location check
                        PigGameObj.scrapVec2.set(circleObj[p].pos);
                        dist = PathNode.objList[i].pos.distanceSquared(PigGameObj.scrapVec2);
                        if(dist < circleObj[p].circleRadiusSquared + circleBufferSquared)
                        {
                            pointAvailable = false;
                        }

                    }
                }

                if(pointAvailable == true)
                {
                    numPosFound++;

                    // From the second accepted node on, the outgoing best is saved as the
                    // runner-up.
                    if(numPosFound > 0)
                    {
                        secondBestPos.set(PigGameObj.scrapVec1);
                    }

                    distanceToBeat = distSquared;
                    PigGameObj.scrapVec1.set(PathNode.objList[i].pos);
                }
            }
        }

        if(numPosFound > 1 && (float)CalnoLioBase.Rand.NextDouble() > secondBestChoose)
        {
            PigGameObj.scrapVec1.set(secondBestPos);
        }
    }

    public override void assembleBeginningMessage(FontDrawer drawer)
    {
        drawer.Clear();
		drawer.AppendLocal("GAME_MODE_EVIL_CIRCLE");
    }

	public override HudSprite getBeginGameIcon()
	{
		return HudObj.hudCircleDamage;
	}

	public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);

        float timestep = frameTime.GetStep();

        for(int i = 0; i < circleObj.Length; i++)
        {
            if(circleObj[i].Deleted() == false)
            {
                // Circles move on every Update, even during the intro; only playTimer waits for
                // running gameplay.
                circleObj[i].Update(frameTime);
            }
        }

        if (MidGame.staticMidGame.LevelGameplayRunning() == true)
        {
            playTimer.update(timestep);
        }
    }

    public override void testWinConditions()
    {
        MidGame midGameObj = MidGame.staticMidGame;

        int playerIndexAlive = onlyOnePlayerAlive();

        if(playerIndexAlive > -1)
        {
            SortMostHealth(startingHealth);
            midGameObj.LevelGoalReached(playerWinIndex);
        }
        else if(playTimer.isReady() == true)
        {
            SortMostHealth(startingHealth);

            if(playerWinAmount[0] == playerWinAmount[1])
            {
                // On a tie the timer is not restarted, so each later check ranks again until the
                // amounts differ.
                tieBreakerActive = true;
            }
            else
            {
                midGameObj.LevelGoalReached(playerWinIndex);
                return;
            }
        }

        // Truncates, unlike getLevelGoalHud's Ceil: a GetTime of 2500 gives 2 here and 3 on the
        // HUD.
        countdownValue = (int)(playTimer.GetTime() / 1000.0f);
    }

    public override int getPlayerScore(Player player)
    {
        return player.health;
    }

    public override float getPlayerScoreLerp(Player player)
    {
        // 15 health out of the fixed start of 20 gives 0.75.
        return (float)player.health / (float)startingHealth;
    }

    public override int getLevelGoalTime()
    {
        return levelGoal;
    }

    public override void Draw()
    {
        // Circles stop being drawn once the level goal is reached.
        if (MidGame.CurrentLevel().LevelGoalReached() == false)
        {
            for (int i = 0; i < circleObj.Length; i++)
            {
                if (circleObj[i].Deleted() == false)
                {
                    circleObj[i].Draw();
                }
            }
        }
    }

    public override void FindTargetSpecific(Player thisPlayer)
    {
        thisPlayer.targetObjValid = true;

        
        GetNonDamagePointClose(thisPlayer);
        // The random offset of up to testDist (60) is written first, and the chosen node from
        // scrapVec1 is added to it.
        MathHelp.RandVector2Max(thisPlayer.primaryTargetPos, CalnoLioBase.Rand, testDist);
        thisPlayer.primaryTargetPos.add(PigGameObj.scrapVec1);
    }

    public override void CheckToBoost(Player thisPlayer, float timestep)
    {
        if (thisPlayer.IsBoosting() == false)
        {
            thisPlayer.newBoostTimer -= timestep;

            // The timer is refilled on every expiry, boosting or not, so the distance test runs
            // once per newBoostTime.
            if (thisPlayer.newBoostTimer <= 0)
            {
                thisPlayer.newBoostTimer = thisPlayer.newBoostTime;

                PigGameObj.scrapVec2.set(thisPlayer.primaryTargetPos);
                PigGameObj.scrapVec2.subtract(thisPlayer.pos);

                if (PigGameObj.scrapVec2.isZero() == false)
                {
                    float distToTargetSquared = PigGameObj.scrapVec2.length2();

                    // Boosts only when the target is more than 60 units away (squared 3600),
                    // beyond the scatter radius used in FindTargetSpecific.
                    if (distToTargetSquared > testSquaredDist)
                    {
                        thisPlayer.newBoostTimer = thisPlayer.newBoostTime;
                        thisPlayer.StartBoost();
                    }
                }

            }  // boost timer ready
        }  // player not boosting
    }
}
