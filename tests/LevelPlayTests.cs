using Xunit;

public class LevelPlayTests
{
	[Fact]
	public void ALevelEnteredFromTheWorldMapIsPlayedToItsWinScreen()
	{
		// a host of its own: the game starts once per process, and this path goes past the one the
		// other tests share
		string home = GameRun.NewHome("play");
		string log = GameRun.Host(home, "--frames 2400 --key 300:Return --key 450:Return --key 600:DownArrow --key 650:Return --key 1300:RightArrow --release 1318:RightArrow "
			+ "--key 1500:LeftShift --release 1510:LeftShift --key 1560:Return --key 1600:Return --key 1640:Return --key 1800:Return "
			+ "--key 1950:RightArrow --key 1955:Space --release 2060:RightArrow --print 1750 --print 2350");

		Assert.Contains("BeginFirstLevelFile LEVEL_TITLE_tennis_first", log);
		Assert.Contains("[frame 1750] Play", log);
		Assert.Contains("LevelComplete level_name=tennis_first", log);
		Assert.Contains("[frame 2350] Next", log);
		Assert.DoesNotContain("[frame 1750] Next", log);
	}
}
