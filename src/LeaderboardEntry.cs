/// <summary>
/// One row of a level's time board. score is the time in milliseconds; rank is 1-based, or -1 when
/// the row lies outside the listed top.
/// </summary>
public sealed class LeaderboardEntry
{
	public int rank;
	public string username;
	public int score;
	public int disguise;
	public int powerup;
}
