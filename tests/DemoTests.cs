using Xunit;

public class DemoTests
{
	[Fact]
	public void TheReleaseDemoStartsOnItsFrontMenuAndDemoLoadsTheDemoWorldWhoseWallLeadsToTheUpsell()
	{
		// a demo build: a copy of the data whose main bundle sets releaseDemo
		string home = GameRun.NewHome("demo");
		string data = GameRun.DataWith(home, "releaseDemo");

		string log = GameRun.Host(home, "--frames 1750 --key 300:Return --print 440 --key 450:Return --key 1000:LeftArrow --release 1012:LeftArrow --print 1025 "
			+ "--key 1200:Space --print 1250 --print 1380 --key 1600:LeftArrow --key 1630:Return --print 1740", data);

		Assert.Contains("Analytics: Initialized build=releaseDemo", log);
		Assert.Contains("[frame 440] Play the demo", log);
		Assert.Contains("BeginMainGame startDemo True", log);
		Assert.Contains("WORLD_LEVEL_LOADED level_name=demoworld1", log);
		Assert.Contains("Finished BeginMainGame", log);
		// the map's full-game wall, left of the start: its message, the demo video (a key skips it),
		// the upsell whose screens cycle, and its Back to the front menu
		Assert.Contains("[frame 1025] Get the full game", log);
		Assert.Contains("[frame 1250] Screen 1", log);
		Assert.Contains("[frame 1380] Screen 2", log);
		Assert.Contains("[frame 1380] Back", log);
		Assert.Contains("[frame 1740] Play the demo", log);
		Assert.DoesNotContain("Exception:", log);
	}
}
