/*
 * Runs an eat-the-balls level with a health limit: the level ends when every ball is gone or when
 * health runs out. In co-op the health shown and tested is the sum of players 0 and 1, and both
 * must reach zero; otherwise any active player at zero health ends it. The starting health comes
 * from the constructor, SetEasyMode doubles it from the stored original, and CountdownMaxWrap
 * hands the result to the base countdown. testWinConditions reads getLevelGoalHud into
 * countdownValue first, so the single-player reward uses the remaining health.
 */
using UnityEngine;

public sealed class GameModeAllBallsHealth : GameMode
{
    float playTimeFinishedMS;
    public float playTimeFinished;
    float playTimeFinishedOriginal;
    float totalPlayTime;
    bool goalTimeWasPurchased = false;

    public int healthMaxStart = 3;
    public int healthMaxOriginal = 3;

    public GameModeAllBallsHealth(int healthMaxStartNew) : base(1)
    {
        goalType = LevelObj.GOAL_ALL_BALLS_HEALTH;
        modifyDifficultyOnComplete = false;

        // The time limit is fixed at 30 seconds (30000 ms) here, whatever the constructor
        // argument.
        int timeForHealthBall = 30;
        playTimeFinishedOriginal = timeForHealthBall;
        playTimeFinishedMS = playTimeFinishedOriginal * 1000;
        playTimeFinished = playTimeFinishedOriginal;

        int i = 0;
        newAttackTime[i] = 100.0f;
        i++;
        newAttackTime[i] = 100.0f;
        i++;

        i = 0;
        newAttackRangeTest[i] = 100.0f;
        i++;
        newAttackRangeTest[i] = 100.0f;
        i++;

        i = 0;
        newRevengeCheck[i] = 0.001f;
        i++;
        newRevengeCheck[i] = 0.005f;
        i++;

        countdownFlash = false;

        // Keeping the original apart lets SetEasyMode recompute from it without compounding: 3
        // becomes 6 in easy mode and 3 again when easy mode is off, however often it is called.
        healthMaxOriginal = healthMaxStartNew;
        healthMaxStart = healthMaxStartNew;

        canBoostOnStuck = false;

        goalModeEatBalls = true;
    }

    public override bool IsEatBallsLevel()
    {
        return true;
    }

    public override void SetEasyMode()
    {
        if (MidGame.easyModeWanted == true)
        {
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
        // Passes healthMaxStart as it stands after SetEasyMode, so the countdown maximum follows
        // the easy-mode doubling.
        CountdownMaxSet(healthMaxStart);
    }

    public override void reset()
    {
        base.reset();

        totalPlayTime = 0.0f;

        levelGoal = getBallsLeftStatic();
    }

    public override void FailureReset()
    {
        playTimeFinishedMS = playTimeFinishedOriginal * 1000;
        playTimeFinished = playTimeFinishedOriginal;
        goalTimeWasPurchased = false;
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);

        if (MidGame.CurrentLevel().inIntro == false && MidGame.staticMidGame.LevelGameplayRunning() == true)
        {
            totalPlayTime += frameTime.GetStepMedal();
        }
    }

    public override int getLevelGoalHud()
    {
        if(MidGame.singlePlayerCoopActive == true)
        {
            // Co-op shows combined health, e.g. 2 and 3 give 5; both list entries must be non-null
            // here.
            return MidGame.staticMidGame.playerList[0].health + MidGame.staticMidGame.playerList[1].health;
        }
        else
        {
            return MidGame.staticMidGame.playerList[0].health;
        }
    }

    public override void testWinConditions()
    {
        MidGame midGameObj = MidGame.staticMidGame;
        Player[] playerList = midGameObj.playerList;
        Player playerObj;

        int ballCount = ballsLeft;
        // countdownValue holds the health total from getLevelGoalHud, so a single player finishing
        // with 5 health gets winBallAmount1st 50.
        countdownValue = getLevelGoalHud();

        if (ballCount == 0)
        {
            for (int i = 0; i < playerList.Length; i++)
            {
                playerObj = playerList[i];

                if (playerObj != null && playerObj.CollOn() == true && playerObj.Deleted() == false)
                {
                    if (ballCount > 0)
                    {
                        for (int p = 0; p < playerWinIndex.Length; p++)
                        {
                            playerWinIndex[p] = -1;
                            playerWinAmount[p] = 0;
                        }
                    }
                    else
                    {
                        SortMostYellowBalls(1000);
                    }

                    if (midGameObj.activePlayerCount == 1)
                    {
                        winBallAmount1st = countdownValue * 10;
                        playerWinAmount[0] = countdownValue;
                    }
                    else
                    {
                        winBallAmount1st = GameMode.winBallAmount1stDefault;
                    }

                    midGameObj.LevelGoalReached(playerWinIndex);
                    countdownValue = 0;
                    // Returning here keeps the health checks below from running once the goal has
                    // been reported.
                    return;
                }
            }
        }

        if (MidGame.singlePlayerCoopActive == true)
        {
            // In co-op the level only ends when both players are at zero or below; one survivor
            // keeps it going.
            if(playerList[0].health <= 0 && playerList[1].health <= 0)
            {
                // Clearing every slot to -1 and 0 reports the end with no ranked player.
                for (int p = 0; p < playerWinIndex.Length; p++)
                {
                    playerWinIndex[p] = -1;
                    playerWinAmount[p] = 0;
                }

                if (midGameObj.activePlayerCount == 1)
                {
                    winBallAmount1st = countdownValue * 10;
                    playerWinAmount[0] = countdownValue;
                }
                else
                {
                    winBallAmount1st = GameMode.winBallAmount1stDefault;
                }

                midGameObj.LevelGoalReached(playerWinIndex);
            }
        }
        else
        {
            for (int i = 0; i < playerList.Length; i++)
            {
                playerObj = playerList[i];

                if (playerObj != null && playerObj.CollOn() == true && playerObj.Deleted() == false)
                {
                    // The loop does not stop after a hit, so LevelGoalReached can run once for
                    // each active player at zero health in the same check.
                    if (playerObj.health <= 0)
                    {
                        for (int p = 0; p < playerWinIndex.Length; p++)
                        {
                            playerWinIndex[p] = -1;
                            playerWinAmount[p] = 0;
                        }

                        if (midGameObj.activePlayerCount == 1)
                        {
                            winBallAmount1st = countdownValue * 10;
                            playerWinAmount[0] = countdownValue;
                        }
                        else
                        {
                            winBallAmount1st = GameMode.winBallAmount1stDefault;
                        }

                        midGameObj.LevelGoalReached(playerWinIndex);
                    }
                }
            }
        }
    }

    public override void assembleBeginningMessage(FontDrawer drawer)
    {
        drawer.Clear();
        // The first value is the full start health: healthMaxStart plus the level's
        // healthExtraPowerup plus the disguise bonus, e.g. 3 + 1 + 0 shows 4; the second value is
        // the ball goal.
        drawer.AppendFormatLocal("GAME_MODE_EAT_BALLS_SURVIVAL", healthMaxStart + MidGame.CurrentLevel().healthExtraPowerup + MidGame.staticMidGame.mapPlayerNew.pigDisguise.GetStartHealthExtra(), levelGoal);
    }

    public override int getPlayerScore(Player player)
    {
        // Score is health here, while getPlayerScoreLerp below still scales by balls.
        return player.health;
    }

    public override float getPlayerScoreLerp(Player player)
    {
        int ballCount = player.BallCount() - player.ballNoGrowCount;
        return getPlayerScoreLerpBalls(ballCount, player, levelGoalBallMax);
    }
}
