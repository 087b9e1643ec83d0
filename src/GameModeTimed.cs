/*
 * Runs a timed ball-eating mode. The goal is given in seconds and stored as milliseconds, then
 * compared against totalPlayTime. Once time runs out and an active player exists, players are
 * sorted by yellow balls and the level ends. The HUD shows the whole seconds left, rounded up, and
 * easy mode doubles the time.
 */
using UnityEngine;

public sealed class GameModeTimed : GameMode
{
	/// <summary>
	/// The goal is passed in milliseconds; for example, 90 becomes 90000.
	/// </summary>
	public GameModeTimed(int _levelGoal) : base(_levelGoal * 1000)
	{
		this.goalModeEatBalls = true;
		this.goalType = LevelObj.GOAL_TIMER;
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
		// Captured after the base stores the millisecond value, so SetEasyMode doubles
		// milliseconds.
		this.levelGoalOriginal = this.levelGoal;
	}

	public override HudSprite getBeginGameIcon()
	{
		return HudObj.hudClock;
	}

	public override void testWinConditions()
	{
		MidGame midGame = MidGame.staticMidGame;
		Player[] playerList = midGame.playerList;
		this.countdownValue = this.getLevelGoalHud();
		if (this.totalPlayTime > (float)this.levelGoal)
		{
			int i = 0;
			while (i < playerList.Length)
			{
				Player player = playerList[i];
				if (player != null && player.CollOn() && !player.Deleted())
				{
					this.SortMostYellowBalls(1000);
					midGame.LevelGoalReached(this.playerWinIndex);
					this.countdownValue = 0;
					// Sorting and ending the level happen once, for the first active player found.
					break;
				}
				i++;
			}
		}
	}

	public override void assembleBeginningMessage(FontDrawer drawer)
	{
		drawer.Clear();
		drawer.AppendFormatLocal("GAME_MODE_TIMED", new object[]
		{
			this.getLevelGoalHud() + MidGame.staticMidGame.mapPlayerNew.pigDisguise.GetStartTimeExtra(),
			this.levelGoal
		});
	}

	public override int getPlayerScore(Player player)
	{
		return player.BallCount();
	}

	public override float getPlayerScoreLerp(Player player)
	{
		// Capped at 1 once the count passes levelGoalDefault.
		if (player.BallCount() > this.levelGoalDefault)
		{
			return 1f;
		}
		return (float)player.BallCount() / (float)this.levelGoalDefault;
	}

	public override void SetEasyMode()
	{
		if (MidGame.easyModeWanted)
		{
			this.levelGoal = 2 * this.levelGoalOriginal;
		}
		else
		{
			this.levelGoal = this.levelGoalOriginal;
		}
	}

	public override int getLevelGoalHud()
	{
		if ((float)this.levelGoal < this.totalPlayTime)
		{
			return 0;
		}
		// For example, a goal of 90000 with 88500 played gives 1.5, rounded up to 2 seconds.
		return (int)global::UnityEngine.Mathf.Ceil(((float)this.levelGoal - this.totalPlayTime) / 1000f);
	}

	public override int getLevelGoalTime()
	{
		return this.levelGoal;
	}
}
