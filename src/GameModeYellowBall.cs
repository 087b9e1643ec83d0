/// <summary>
/// Ball-eating mode whose progress is the ball count over levelGoal, so 15 of 30 gives 0.5; the win
/// logic is inherited.
/// </summary>
public sealed class GameModeYellowBall : GameMode
{
	public GameModeYellowBall(int _levelGoal) : base(_levelGoal)
	{
		this.scoreName = "Balls";
		this.goalType = LevelObj.GOAL_YELLOW_BALL;
		this.goalModeEatBalls = true;
		this.goalScaleAddEnd = 2f;
		this.canBoostOnStuck = false;
	}

	public override float getPlayerScoreLerp(Player player)
	{
		return (float)player.BallCount() / (float)this.levelGoal;
	}
}
