/// <summary>
/// World map mode with empty win tests and target search. The score is the ball count, and progress
/// counts only balls outside ballNoGrowCount against levelGoalBallMax. worldPearlsToFinish is
/// stored from the constructor.
/// </summary>
public sealed class GameModeWorldMap : GameMode
{
	public int worldPearlsToFinish;

	public GameModeWorldMap(int _levelGoal, int pearlsToFinish) : base(_levelGoal)
	{
		this.goalModeEatBalls = true;
		this.goalType = LevelObj.GOAL_WORLD_MAP;
		this.worldPearlsToFinish = pearlsToFinish;
	}

	public override void testWinConditions()
	{
	}

	public override void FindTargetObj(Player thisPlayer)
	{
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
}
