using Xunit;

public class ReturnTests
{
	[Fact]
	public void QuittingALevelEnteredFromTheWorldMapGoesBackToTheMap()
	{
		// the path of LevelPlayTests into the clam's first level, then Pause (Escape), Quit level
		// (Up from Resume game) and Return
		string home = GameRun.NewHome("return");
		string log = GameRun.Host(home, "--frames 2300 --key 300:Return --key 450:Return --key 600:DownArrow --key 650:Return --key 1300:RightArrow --release 1318:RightArrow "
			+ "--key 1500:LeftShift --release 1510:LeftShift --key 1560:Return --key 1600:Return --key 1640:Return --key 1800:Return "
			+ "--key 1900:Escape --key 2000:UpArrow --key 2050:Return --print 1990 --print 2290");

		Assert.Contains("BeginFirstLevelFile LEVEL_TITLE_tennis_first", log);
		Assert.Contains("[frame 1990] Quit level", log);
		Assert.Contains("ExitCurrentSession END editorActive False mapActive WORLD", log);
		// the map's pearl count and the clam's prompt, drawn only on the map
		Assert.Contains("[frame 2290] 0 / ", log);
		Assert.DoesNotContain("[frame 2290] Quit level", log);
		Assert.DoesNotContain("Exception:", log);
	}
}
