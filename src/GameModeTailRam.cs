/// <summary>
/// Runs a tail-ramming mode scored by buttHurtCount. The level ends when any active player reaches
/// levelGoal, and otherwise the countdown shows how far the leader is from the goal. Computer pigs
/// pick victims through PigShouldAttack and boost on a repeating timer. Getting stuck costs one
/// point of health while any remains.
/// </summary>
public sealed class GameModeTailRam : GameMode
{
	public GameModeTailRam(int _levelGoal) : base(_levelGoal)
	{
		this.goalType = LevelObj.GOAL_PIG_TAIL;
		this.iconRotates = false;
		int slot = 0;
		this.newTargetTimeStart[slot] = 5000f;
		slot++;
		this.newTargetTimeStart[slot] = 100f;
		slot++;
		slot = 0;
		this.newRevengeCheck[slot] = 0.1f;
		slot++;
		this.newRevengeCheck[slot] = 0.5f;
		slot++;
		slot = 0;
		this.newBoostChanceStart[slot] = 0f;
		slot++;
		this.newBoostChanceStart[slot] = 2f;
		slot++;
		slot = 0;
		this.newBoostTimeStart[slot] = 2500f;
		slot++;
		this.newBoostTimeStart[slot] = 1500f;
		slot++;
	}

	public override HudSprite getBeginGameIcon()
	{
		return HudObj.hudPigTail;
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
	}

	public override void testWinConditions()
	{
		MidGame midGame = MidGame.staticMidGame;
		Player[] playerList = midGame.playerList;
		int leaderHitCount = 0;
		for (int i = 0; i < playerList.Length; i++)
		{
			Player player = playerList[i];
			if (player != null && player.CollOn() && !player.Deleted())
			{
				if (player.buttHurtCount > leaderHitCount)
				{
					leaderHitCount = player.buttHurtCount;
				}
				if (player.buttHurtCount >= this.levelGoal)
				{
					this.SortMostButtHurt(this.levelGoal);
					midGame.LevelGoalReached(this.playerWinIndex);
					return;
				}
			}
		}
		// For example, a goal of 10 with a leader on 7 leaves 3.
		this.countdownValue = this.levelGoal - leaderHitCount;
	}

	public override void assembleBeginningMessage(FontDrawer drawer)
	{
		drawer.Clear();
		drawer.AppendLocal("GAME_MODE_TAIL_RAM");
	}

	public override int getPlayerScore(Player player)
	{
		return player.buttHurtCount;
	}

	public override float getPlayerScoreLerp(Player player)
	{
		return (float)player.buttHurtCount / (float)this.levelGoal;
	}

	public override void FindTargetSpecific(Player thisPlayer)
	{
		thisPlayer.SetNewTarget((PigGameObj)MidGame.CurrentLevel().PigShouldAttack(thisPlayer, thisPlayer.attackRangeTestSquared, -1), 4);
	}

	public override void CheckToBoost(Player thisPlayer, float timestep)
	{
		if (!thisPlayer.IsBoosting())
		{
			// Counts down while the pig is not boosting; for example, a time of 1500 at a step of
			// 16 boosts after 94 calls.
			thisPlayer.newBoostTimer -= timestep;
			if (thisPlayer.newBoostTimer < 0f)
			{
				thisPlayer.newBoostTimer = thisPlayer.newBoostTime;
				thisPlayer.StartBoost();
			}
		}
	}

	public override bool RevertScoreFromStuck(Player thisPlayer)
	{
		// Returns true only when the damage was applied; at zero health nothing changes.
		if (thisPlayer.health > 0)
		{
			thisPlayer.registerHealthDamage(1);
			return true;
		}
		return false;
	}
}
