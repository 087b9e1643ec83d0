using Xunit;

public class MagFestTests
{
	[Fact]
	public void TheMagFestBuildsSingleEntryPlaysTheMagFestLevel()
	{
		// a magFestVersus build: a copy of the data whose main bundle sets magFestVersus
		string home = GameRun.NewHome("magfest");
		string data = GameRun.DataWith(home, "magFestVersus");

		// the front menu starts on Party: Left (Adventure), Down (Options), Right (MAGFest Single), Return
		string log = GameRun.Host(home, "--frames 720 --key 300:Return --key 400:LeftArrow --key 410:DownArrow --key 420:RightArrow --print 440 --key 450:Return --print 710", data);

		Assert.Contains("[frame 440] MAGFest Single", log);
		Assert.Contains("level file name: magfest_level", log);
		Assert.Contains("[frame 710] Play", log);
		Assert.DoesNotContain("Exception:", log);
	}
}
