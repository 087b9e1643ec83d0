using Xunit;

public class PublishTests
{
	[Fact]
	public void ALevelWonInTheEditorsPublishTestAndPublishedComesBackInASearch()
	{
		// a host of its own: editor, New Save "lvl1", PUBLISH > Play Level, a boost left that eats
		// both balls, the win screen's Publish, a typed title, Publish, OK, Escape to the front menu,
		// User levels > Search
		string home = GameRun.NewHome("publish");
		string log = GameRun.Host(home, "--frames 2370 --key 300:Return --key 360:LeftArrow --key 400:Return --mouse 700:151,151 --key 720:Mouse0 "
			+ "--mouse 780:251,276 --key 800:Mouse0 --key 830:L --key 840:V --key 850:L --key 860:Alpha1 --mouse 960:961,541 --key 970:Mouse0 "
			+ "--mouse 1050:151,151 --key 1060:Mouse0 --mouse 1100:251,836 --key 1120:Mouse0 --mouse 1200:1344,540 --key 1220:Mouse0 "
			+ "--key 1400:LeftArrow --key 1405:Space --release 1500:LeftArrow --key 1720:UpArrow --key 1740:Return "
			+ "--key 1800:Backspace --key 1810:Backspace --key 1820:Backspace --key 1830:Backspace --key 1840:P --key 1850:I --key 1860:G --key 1870:S "
			+ "--key 1900:DownArrow --key 1920:DownArrow --key 1940:DownArrow --key 1960:Return --print 1990 --key 2000:Return --key 2060:Escape "
			+ "--key 2150:DownArrow --key 2160:LeftArrow --key 2180:Return --key 2240:DownArrow --key 2250:DownArrow --key 2260:DownArrow --key 2280:Return "
			+ "--print 2360");

		Assert.Contains("LevelComplete level_name=lvl1", log);
		Assert.Contains("[frame 1990] Success!", log);
		Assert.Contains("[frame 2360] pigs", log);
		Assert.DoesNotContain("Exception:", log);
	}
}
