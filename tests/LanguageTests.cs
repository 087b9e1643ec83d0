using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class LanguageTests
{
	static string RunHost(string home, string args)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet");
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
		foreach (string a in args.Split(' '))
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
			return log;
		}
	}

	[Fact]
	public void TheLanguageStepTurnsTheOptionsIntoTheNextLanguageAndASecondStartKeepsIt()
	{
		// a host of its own: the language choice is saved in its own data folder
		string home = Path.Combine(Path.GetTempPath(), "pig-language-" + Path.GetRandomFileName());
		Directory.CreateDirectory(Path.Combine(home, "Documents"));

		// Options, General, down to Language, Right
		string log = RunHost(home, "--frames 670 --key 300:Return --key 400:DownArrow --key 420:Return --key 480:Return "
			+ "--key 560:DownArrow --key 580:DownArrow --key 600:RightArrow --print 550 --print 660");
		Assert.Contains("[frame 550] Language English", log);
		Assert.Contains("[frame 550] Speed 100%", log);
		Assert.Contains("[frame 660] Langue French", log);
		Assert.Contains("[frame 660] Vitesse 100%", log);
		Assert.DoesNotContain("[frame 660] Speed", log);

		string again = RunHost(home, "--frames 390 --key 300:Return --print 380");
		Assert.Contains("[frame 380] Niveaux des joueurs", again);
		Assert.DoesNotContain("[frame 380] User levels", again);
	}
}
