using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class MagFestTests
{
	[Fact]
	public void TheMagFestBuildsSingleEntryPlaysTheMagFestLevel()
	{
		// a magFestVersus build: a copy of the data whose main bundle sets magFestVersus
		string home = Path.Combine(Path.GetTempPath(), "pig-magfest-" + Path.GetRandomFileName());
		Directory.CreateDirectory(Path.Combine(home, "Documents"));
		string data = Path.Combine(home, "StreamingAssets");
		foreach (string file in Directory.GetFiles(UnityEngine.StandIn.StreamingAssetsPath, "*", SearchOption.AllDirectories))
		{
			string copy = Path.Combine(data, Path.GetRelativePath(UnityEngine.StandIn.StreamingAssetsPath, file));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(file, copy);
		}
		string main = Path.Combine(data, "Bundles", "main");
		File.WriteAllText(main, File.ReadAllText(main).Replace("magFestVersus = false", "magFestVersus = true"));

		// the front menu starts on Party: Left (Adventure), Down (Options), Right (MAGFest Single), Return
		ProcessStartInfo start = new ProcessStartInfo("dotnet");
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
		foreach (string a in "--frames 720 --key 300:Return --key 400:LeftArrow --key 410:DownArrow --key 420:RightArrow --print 440 --key 450:Return --print 710".Split(' '))
			start.ArgumentList.Add(a);
		start.WorkingDirectory = home;
		start.Environment["HOME"] = home;
		start.Environment["GAME_STREAMING_ASSETS"] = data;
		start.Environment["GAME_PERSISTENT_DATA"] = Path.Combine(home, "PersistentData");
		start.RedirectStandardOutput = true;
		using (Process host = Process.Start(start))
		{
			string log = host.StandardOutput.ReadToEnd();
			host.WaitForExit();

			Assert.Contains("[frame 440] MAGFest Single", log);
			Assert.Contains("level file name: magfest_level", log);
			Assert.Contains("[frame 710] Play", log);
			Assert.DoesNotContain("Exception:", log);
		}
	}
}
