using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Runs the real start once per test run through the host, as the README's command does, in fresh
/// folders: from Awake to the front menu, Return on its first entry (Adventure), Skip of the intro
/// to the first world map, and a walk right onto its level node. The game keeps running state in
/// statics and starts once per process, so the tests that need a started game share it.
/// </summary>
public static class GameRun
{
	private static string log;

	public static string Start()
	{
		if (log == null)
		{
			string home = Path.Combine(Path.GetTempPath(), "pig-run-" + Path.GetRandomFileName());
			Directory.CreateDirectory(Path.Combine(home, "Documents"));
			Environment.SetEnvironmentVariable("HOME", home);
			StandIn.PersistentDataPath = Path.Combine(home, "PersistentData");

			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				Program.Main(new[] { "--frames", "1400", "--key", "300:Return", "--key", "450:Return", "--print", "380", "--print", "590",
					"--key", "600:DownArrow", "--key", "650:Return", "--key", "1300:RightArrow", "--release", "1318:RightArrow" });
			}
			finally
			{
				Console.SetOut(console);
			}
			log = output.ToString();
		}
		return log;
	}
}
