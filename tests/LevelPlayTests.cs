using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class LevelPlayTests
{
	[Fact]
	public void ALevelEnteredFromTheWorldMapIsPlayedToItsWinScreen()
	{
		// a host of its own: the game starts once per process, and this path goes past the one the
		// other tests share
		string home = Path.Combine(Path.GetTempPath(), "pig-play-" + Path.GetRandomFileName());
		Directory.CreateDirectory(Path.Combine(home, "Documents"));
		ProcessStartInfo start = new ProcessStartInfo("dotnet");
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
		foreach (string a in ("--frames 2400 --key 300:Return --key 450:Return --key 600:DownArrow --key 650:Return --key 1300:RightArrow --release 1318:RightArrow "
			+ "--key 1500:LeftShift --release 1510:LeftShift --key 1560:Return --key 1600:Return --key 1640:Return --key 1800:Return "
			+ "--key 1950:RightArrow --key 1955:Space --release 2060:RightArrow --print 1750 --print 2350").Split(' '))
			start.ArgumentList.Add(a);
		start.WorkingDirectory = home;
		start.Environment["HOME"] = home;
		start.Environment["GAME_STREAMING_ASSETS"] = UnityEngine.StandIn.StreamingAssetsPath;
		start.Environment["GAME_PERSISTENT_DATA"] = Path.Combine(home, "PersistentData");
		start.RedirectStandardOutput = true;
		using (Process host = Process.Start(start))
		{
			string log = host.StandardOutput.ReadToEnd();
			host.WaitForExit();

			Assert.Contains("BeginFirstLevelFile LEVEL_TITLE_tennis_first", log);
			Assert.Contains("[frame 1750] Play", log);
			Assert.Contains("LevelComplete level_name=tennis_first", log);
			Assert.Contains("[frame 2350] Next", log);
			Assert.DoesNotContain("[frame 1750] Next", log);
		}
	}
}
