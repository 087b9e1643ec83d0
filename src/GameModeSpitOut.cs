/// <summary>
/// Runs a mode in which each player starts loaded with levelGoal balls. reset preloads every active
/// player through PreEatBalls. testWinConditions advances the win timer of each active player whose
/// ballCount is at or below zero, and it stops at the first whose UpdateWinTimer returns true. Draw
/// shows the timer for the same set of players. The score is the number of balls still held, so
/// progress starts at 1 and falls as the count drops.
/// </summary>
public sealed class GameModeSpitOut : GameMode
{
	public GameModeSpitOut(int _levelGoal) : base(_levelGoal)
	{
		this.goalModeEatBalls = true;
		this.goalType = LevelObj.GOAL_SPIT_OUT;
		this.iconRotates = false;
		this.spitReminder = true;
		this.canBoostOnStuck = false;
	}

	public override HudSprite getBeginGameIcon()
	{
		return HudObj.hudSpitOut;
	}

	public override void reset()
	{
		for (int i = 0; i < MidGame.staticMidGame.playerList.Length; i++)
		{
			Player player = MidGame.staticMidGame.playerList[i];
			if (player != null && player.CollOn() && !player.Deleted())
			{
				player.PreEatBalls(this.levelGoal);
			}
		}
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
	}

	public override void testWinConditions()
	{
		MidGame midGame = MidGame.staticMidGame;
		Player[] playerList = midGame.playerList;
		for (int i = 0; i < playerList.Length; i++)
		{
			Player player = playerList[i];
			if (player != null && player.CollOn() && !player.Deleted() && player.ballCount <= 0 && player.UpdateWinTimer(midGame.frameTime))
			{
				return;
			}
		}
	}

	public override void assembleBeginningMessage(FontDrawer drawer)
	{
		drawer.Clear();
		drawer.AppendLocal("GAME_MODE_SPIT_OUT");
	}

	public override int getPlayerScore(Player player)
	{
		return player.BallCount();
	}

	public override float getPlayerScoreLerp(Player player)
	{
		// For example, 4 balls left of a goal of 10 gives 0.4.
		return (float)player.BallCount() / (float)this.levelGoal;
	}

	public override void Draw()
	{
		Player[] playerList = MidGame.staticMidGame.playerList;
		for (int i = 0; i < playerList.Length; i++)
		{
			Player player = playerList[i];
			if (player != null && player.CollOn() && !player.Deleted() && player.ballCount <= 0)
			{
				player.DrawWinTimer();
			}
		}
	}
}
