/// <summary>
/// Multiplayer world map mode that sets only its goal type and eat-balls flag; win tests and
/// targeting do nothing.
/// </summary>
public sealed class GameModeWorldMapMP : GameMode
{
	public GameModeWorldMapMP(int _levelGoal) : base(_levelGoal)
	{
		this.goalModeEatBalls = true;
		this.goalType = LevelObj.GOAL_MP_WORLD_MAP;
	}

	public override void testWinConditions()
	{
	}

	public override void FindTargetObj(Player thisPlayer)
	{
	}
}
