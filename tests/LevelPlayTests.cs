using System.IO;
using Xunit;

public class LevelPlayTests
{
	[Fact]
	public void ALevelEnteredFromTheWorldMapIsPlayedToItsWinScreenAndItsBallsAreSaved()
	{
		// a host of its own: the game starts once per process, and this path goes past the one the
		// other tests share
		string home = GameRun.NewHome("play");
		string log = GameRun.Host(home, "--frames 4100 --key 300:Return --key 450:Return --key 600:DownArrow --key 650:Return --key 1300:RightArrow --release 1318:RightArrow "
			+ "--key 1500:LeftShift --release 1510:LeftShift --key 1560:Return --key 1600:Return --key 1640:Return --key 1800:Return "
			+ "--key 1950:RightArrow --key 1955:Space --release 2060:RightArrow --print 1750 --print 2350 "
			+ "--key 2400:Return --key 2700:Return --key 2850:RightArrow --key 2855:Space --release 2960:RightArrow --key 3700:Return");

		Assert.Contains("BeginFirstLevelFile LEVEL_TITLE_tennis_first", log);
		Assert.Contains("[frame 1750] Play", log);
		Assert.Contains("LevelComplete level_name=tennis_first", log);
		Assert.Contains("[frame 2350] Next", log);
		Assert.DoesNotContain("[frame 1750] Next", log);
		// the node's second level won too, and back on the map the pending balls are saved: for each
		// level (goal 2) its 2 balls eaten, the one-pig payout goal x 10 = 20 (not the default 100),
		// and the 2nd and 3rd places' 50 and 25
		Assert.Contains("LevelComplete level_name=tennis_second", log);
		string save = File.ReadAllText(Path.Combine(home, "Documents", "Pig Eat Ball", "PigGameData1"));
		Assert.Contains("yellowBallCount=\"194\"", save);
	}
}
