/*
 * Runs an eat-the-balls level that ends once no balls remain. The constructor fixes the time limit
 * and fills the first two slots of several base-class arrays. reset makes the level goal the ball
 * count at that moment, and FailureReset puts the time limit and the purchase flag back to the
 * constructor values. Update adds to totalPlayTime only after the intro and while gameplay runs.
 * testWinConditions reports the goal as reached, with rankings in playerWinIndex, when ballsLeft
 * hits zero and at least one active player remains.
 */
using UnityEngine;

public sealed class GameModeAllBalls : GameMode
{
    float playTimeFinishedMS;
    public float playTimeFinished;
    float playTimeFinishedOriginal;
    float totalPlayTime;
    bool goalTimeWasPurchased = false;

    public GameModeAllBalls(int playTimeFinishedSec) : base(1)
    {
        goalModeEatBalls = true;

        goalType = LevelObj.GOAL_ALL_BALLS;
        modifyDifficultyOnComplete = false;

        playTimeFinishedOriginal = (float)playTimeFinishedSec;
        // Seconds become milliseconds here: a limit of 45 gives 45000.
        playTimeFinishedMS = playTimeFinishedOriginal * 1000;
        playTimeFinished = playTimeFinishedOriginal;

        int i = 0;
        // Only slots 0 and 1 are written; the same pattern follows for newAttackRangeTest and
        // newRevengeCheck.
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

        canBoostOnStuck = false;
    }

    public override HudSprite getBeginGameIcon()
	{
		return HudObj.hudTennisBall;
	}

	public override bool IsEatBallsLevel()
	{
		return true;
	}

	public override void reset()
    {
        base.reset();

        totalPlayTime = 0.0f;

		// base.reset runs first, then the goal is taken from the current ball count and kept in
		// levelGoalOriginal.
		levelGoal = getBallsLeftStatic();
		levelGoalOriginal = levelGoal;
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

        if(MidGame.CurrentLevel().inIntro == false && MidGame.staticMidGame.LevelGameplayRunning() == true)
        {
            // Time during the intro, or while LevelGameplayRunning is false, is not added.
            totalPlayTime += frameTime.GetStepMedal();
        }
    }

    public override void testWinConditions()
    {
        MidGame midGameObj = MidGame.staticMidGame;
        Player[] playerList = midGameObj.playerList;
        Player playerObj;

        int ballCount = ballsLeft;
        countdownValue = getLevelGoalHud();

        if(ballCount == 0)
        {
            for(int i = 0; i < playerList.Length; i++)
            {
                playerObj = playerList[i];

                if(playerObj != null && playerObj.CollOn() == true && playerObj.Deleted() == false)
                {
                    if(ballCount > 0)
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
                        // With one active player the reward scales with countdownValue from
                        // getLevelGoalHud: a value of 4 gives winBallAmount1st 40 and
                        // playerWinAmount[0] 4.
                        winBallAmount1st = countdownValue * 10;
                        playerWinAmount[0] = countdownValue;
                    }
                    else
                    {
                        winBallAmount1st = GameMode.winBallAmount1stDefault;
                    }

                    midGameObj.LevelGoalReached(playerWinIndex);
                    countdownValue = 0;
                    // Stopping at the first active player means LevelGoalReached runs once per
                    // check, not once per player.
                    break;
                }
            }
        }
    }

    public override void assembleBeginningMessage(FontDrawer drawer)
    {
        drawer.Clear();
        drawer.AppendFormatLocal("GAME_MODE_EAT_BALLS", levelGoal);
    }

    public override int getPlayerScore(Player player)
    {
        return player.BallCount();
    }

    public override float getPlayerScoreLerp(Player player)
    {
        // Balls counted in ballNoGrowCount are removed before scaling against levelGoalBallMax: 12
        // balls with 2 of them counted there gives 10.
        int ballCount = player.BallCount() - player.ballNoGrowCount;
        return getPlayerScoreLerpBalls(ballCount, player, levelGoalBallMax);
    }
}
