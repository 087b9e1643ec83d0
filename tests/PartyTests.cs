using Xunit;

public class PartyTests
{
	[Fact]
	public void APartyArenaIsPlayedToTheMultiplayerWinScreenWhichWaitsForThePlayer()
	{
		// Party, Next, 1. Arenas plays the world's first arena; the first pig boosts right through
		// the row of balls in front of its start and wins the round
		string home = GameRun.NewHome("party");
		string log = GameRun.Host(home, "--frames 1410 --key 300:Return --key 400:RightArrow --key 430:Return --key 520:Return --key 600:Return "
			+ "--key 700:RightArrow --key 705:Space --release 800:RightArrow --print 590 --print 1090 --key 1100:Return --print 1190 --key 1260:Return --print 1400");

		Assert.Contains("[frame 590] 1. Arenas", log);
		Assert.Contains("LevelComplete level_name=arena_pool", log);
		// the player's win screen stays on its rows (a row for each pig) until Return
		Assert.Contains("[frame 1090] Round winner", log);
		Assert.Contains("[frame 1090] Player 4", log);
		Assert.True(log.IndexOf("[frame 1090]") < log.IndexOf("level file name: arena_kitchen"));
		// Return: the points so far and the points each place gave
		Assert.Contains("[frame 1190] Leader so far", log);
		Assert.Contains("[frame 1190] (+100)", log);
		Assert.Contains("[frame 1190] (+10)", log);
		// Return again: the playlist's next arena, whose start screen waits for Play
		Assert.Matches(@"(?m)^\[frame 1400\] Play\r?$", log);
		Assert.DoesNotContain("Exception:", log);
	}
}
