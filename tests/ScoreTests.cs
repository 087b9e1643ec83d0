/*
 * Starts the game, posts three times to one level and checks that the board keeps one entry, the
 * lowest score 300 with disguise 3 at rank 1, and none for another level.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScoreTests
{
	[Fact]
	public void PostedTimeComesBackAsThePlayersBest()
	{
		GameRun.Start();
		LeaderboardManager board = PigEatBallGame.Leaderboard;

		board.UploadScore("w1l1.prd", 500, 1, 2);
		board.UploadScore("w1l1.prd", 700, 0, 0);
		board.UploadScore("w1l1.prd", 300, 3, 4);

		LeaderboardEntry[] leaders = null;
		board.GetLeaders("w1l1.prd", l => leaders = l);
		Assert.Single(leaders);
		Assert.Equal(300, leaders[0].score);
		Assert.Equal(3, leaders[0].disguise);
		Assert.Equal(1, leaders[0].rank);

		board.GetLeaders("w2l1.prd", l => leaders = l);
		Assert.Empty(leaders);
	}
}
