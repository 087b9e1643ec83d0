using Xunit;

public class PartyTests
{
	[Fact]
	public void APartyArenaIsPlayedToTheMultiplayerWinScreen()
	{
		// Party, Next, 1. Arenas plays the world's first arena; the first pig boosts right through
		// the row of balls in front of its start and wins the round
		string home = GameRun.NewHome("party");
		string log = GameRun.Host(home, "--frames 1000 --key 300:Return --key 400:RightArrow --key 430:Return --key 520:Return --key 600:Return "
			+ "--key 700:RightArrow --key 705:Space --release 800:RightArrow --print 590 --print 880 --print 890 --print 900");

		Assert.Contains("[frame 590] 1. Arenas", log);
		Assert.Contains("LevelComplete level_name=arena_pool", log);
		// a row for each pig with its points and the points its place gave
		Assert.Contains("] (+100)", log);
		Assert.Contains("] (+10)", log);
		Assert.Contains("] Player 4", log);
		Assert.DoesNotContain("Exception:", log);
	}
}
