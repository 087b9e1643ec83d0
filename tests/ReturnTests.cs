using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class ReturnTests
{
	[Fact]
	public void QuittingALevelEnteredFromTheWorldMapGoesBackToTheMap()
	{
		// the path of LevelPlayTests into the clam's first level, then Pause (Escape), Quit level
		// (Up from Resume game) and Return
		string home = Path.Combine(Path.GetTempPath(), "pig-return-" + Path.GetRandomFileName());
		Directory.CreateDirectory(Path.Combine(home, "Documents"));
		ProcessStartInfo start = new ProcessStartInfo("dotnet");
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
		foreach (string a in ("--frames 2300 --key 300:Return --key 450:Return --key 600:DownArrow --key 650:Return --key 1300:RightArrow --release 1318:RightArrow "
			+ "--key 1500:LeftShift --release 1510:LeftShift --key 1560:Return --key 1600:Return --key 1640:Return --key 1800:Return "
			+ "--key 1900:Escape --key 2000:UpArrow --key 2050:Return --print 1990 --print 2290").Split(' '))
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
			Assert.Contains("[frame 1990] Quit level", log);
			Assert.Contains("ExitCurrentSession END editorActive False mapActive WORLD", log);
			// the map's pearl count and the clam's prompt, drawn only on the map
			Assert.Contains("[frame 2290] 0 / ", log);
			Assert.DoesNotContain("[frame 2290] Quit level", log);
			Assert.DoesNotContain("Exception:", log);
		}
	}
}
