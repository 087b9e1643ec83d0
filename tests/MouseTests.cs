using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class MouseTests
{
	[Fact]
	public void TheMouseOnOptionsInTheFrontMenuAndAClickOpenTheOptionsMenu()
	{
		string home = Path.Combine(Path.GetTempPath(), "pig-mouse-" + Path.GetRandomFileName());
		Directory.CreateDirectory(Path.Combine(home, "Documents"));
		ProcessStartInfo start = new ProcessStartInfo("dotnet");
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
		foreach (string a in "--frames 470 --key 300:Return --mouse 380:988,839 --key 400:Mouse0 --print 460".Split(' '))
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

			Assert.Contains("[frame 460] General", log);
			Assert.Contains("[frame 460] Accessibility", log);
			Assert.DoesNotContain("Exception:", log);
		}
	}
}
