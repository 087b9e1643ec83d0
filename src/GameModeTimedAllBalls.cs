/*
 * Runs a timed eat-all-the-balls mode with its own totalPlayTime field, which only grows while the
 * level is out of its intro, gameplay is running and the current player allows the timer. The
 * limit is kept both in seconds (playTimeFinished) and in milliseconds (playTimeFinishedMS). reset
 * turns levelGoal into the count of balls left. The level ends when time runs out or no balls
 * remain. Only a finish with every ball eaten sorts winners; a timeout with balls left clears
 * them.
 */
using UnityEngine;

public sealed class GameModeTimedAllBalls : GameMode
{
	private float playTimeFinishedMS;

	public float playTimeFinished;

	private float playTimeFinishedOriginal;

	private float totalPlayTime;

	private bool goalTimeWasPurchased;

	/// <summary>
	/// The base goal of 1 is a placeholder until reset stores the real ball count.
	/// </summary>
	public GameModeTimedAllBalls(int playTimeFinishedSec) : base(1)
	{
		this.goalModeEatBalls = true;
		this.goalType = LevelObj.GOAL_YELLOW_BALL_TIMED;
		this.modifyDifficultyOnComplete = false;
		this.playTimeFinishedOriginal = (float)playTimeFinishedSec;
		this.playTimeFinishedMS = this.playTimeFinishedOriginal * 1000f;
		this.playTimeFinished = this.playTimeFinishedOriginal;
		// Limits longer than 60 seconds turn on the reminder.
		if (this.playTimeFinished > 60f)
		{
			this.needsReminder = true;
		}
		this.timedLevel = true;
		int slot = 0;
		this.newAttackTime[slot] = 100f;
		slot++;
		this.newAttackTime[slot] = 100f;
		slot++;
		slot = 0;
		this.newAttackRangeTest[slot] = 100f;
		slot++;
		this.newAttackRangeTest[slot] = 100f;
		slot++;
		slot = 0;
		this.newRevengeCheck[slot] = 0.001f;
		slot++;
		this.newRevengeCheck[slot] = 0.005f;
		slot++;
		this.canBoostOnStuck = false;
		this.levelGoalOriginal = this.levelGoal;
	}

	public override HudSprite getBeginGameIcon()
	{
		return HudObj.hudClock;
	}

	public override bool IsEatBallsLevel()
	{
		return true;
	}

	public override void reset()
	{
		base.reset();
		this.totalPlayTime = 0f;
		this.levelGoal = GameMode.getBallsLeftStatic();
	}

	public override void FailureReset()
	{
		// Rebuilds milliseconds from the current seconds, so added time carries over; 45 plus 15
		// added gives 60000.
		this.playTimeFinishedMS = this.playTimeFinished * 1000f;
		this.goalTimeWasPurchased = false;
		if (this.playTimeFinished > 60f)
		{
			this.needsReminder = true;
		}
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		if (!MidGame.CurrentLevel().inIntro && MidGame.staticMidGame.LevelGameplayRunning() && MidGame.CurrentPlayer().GameModeTimerAllowedToCount())
		{
			this.totalPlayTime += frameTime.GetStepMedal();
		}
	}

	public override void testWinConditions()
	{
		MidGame midGame = MidGame.staticMidGame;
		Player[] playerList = midGame.playerList;
		int ballsRemaining = this.ballsLeft;
		this.countdownValue = this.getLevelGoalHud();
		if (this.totalPlayTime > this.playTimeFinishedMS || ballsRemaining == 0)
		{
			int i = 0;
			while (i < playerList.Length)
			{
				Player player = playerList[i];
				if (player != null && player.CollOn() && !player.Deleted())
				{
					// A timeout with balls left sets every winner slot to -1 with 0 amount.
					if (ballsRemaining > 0)
					{
						for (int j = 0; j < this.playerWinIndex.Length; j++)
						{
							this.playerWinIndex[j] = -1;
							this.playerWinAmount[j] = 0;
						}
					}
					else
					{
						this.SortMostYellowBalls(1000);
					}
					// With one player, the first-place reward is seconds left times 10; for
					// example, 12 seconds left gives 120.
					if (midGame.activePlayerCount == 1)
					{
						this.winBallAmount1st = this.countdownValue * 10;
						this.playerWinAmount[0] = this.countdownValue;
					}
					else
					{
						this.winBallAmount1st = GameMode.winBallAmount1stDefault;
					}
					midGame.LevelGoalReached(this.playerWinIndex);
					// countdownValue was read above for the reward before it is zeroed here.
					this.countdownValue = 0;
					break;
				}
				else
				{
					i++;
				}
			}
		}
	}

	public override void assembleBeginningMessage(FontDrawer drawer)
	{
		drawer.Clear();
		drawer.AppendFormatLocal("GAME_MODE_TIMED", new object[]
		{
			this.playTimeFinished + MidGame.CurrentLevel().timeExtraPowerup + MidGame.staticMidGame.mapPlayerNew.pigDisguise.GetStartTimeExtra(),
			this.levelGoal
		});
	}

	public override int getPlayerScore(Player player)
	{
		return player.BallCount();
	}

	public override float getPlayerScoreLerp(Player player)
	{
		int realBallCount = player.BallCount() - player.ballNoGrowCount;
		return this.getPlayerScoreLerpBalls(realBallCount, player, this.levelGoalBallMax);
	}

	public override void CountdownMaxWrap()
	{
		// The countdown maximum is the limit in whole seconds, which drops any fraction.
		this.CountdownMaxSet((int)this.playTimeFinished);
	}

	public override int getLevelGoalHud()
	{
		if (this.playTimeFinishedMS < this.totalPlayTime)
		{
			return 0;
		}
		return (int)global::UnityEngine.Mathf.Ceil((this.playTimeFinishedMS - this.totalPlayTime) / 1000f);
	}

	public override int getLevelGoalTime()
	{
		return (int)this.playTimeFinished;
	}

	public override void addLevelGoalTime(float extraTime)
	{
		// Both units move together; adding 5 seconds adds 5000 milliseconds.
		this.playTimeFinished += extraTime;
		this.playTimeFinishedMS += extraTime * 1000f;
	}

	public override void setLevelGoalTime(int extraTime)
	{
		// Rebuilt from the original limit rather than added on; for example, 60 in easy mode plus
		// 10 gives 130 seconds.
		this.playTimeFinished = ((!MidGame.easyModeWanted) ? this.playTimeFinishedOriginal : (2f * this.playTimeFinishedOriginal)) + (float)extraTime;
		this.playTimeFinishedMS = this.playTimeFinished * 1000f;
	}

	public override void IncreaseGoalTime(int extraTime)
	{
		this.levelGoal += extraTime;
	}

	public override void SetEasyMode()
	{
		// Changes only the seconds; milliseconds catch up in FailureReset or setLevelGoalTime.
		if (MidGame.easyModeWanted)
		{
			this.playTimeFinished = 2f * this.playTimeFinishedOriginal;
		}
		else
		{
			this.playTimeFinished = this.playTimeFinishedOriginal;
		}
	}
}
