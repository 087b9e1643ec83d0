using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Runs the real start once per test run through the host, as the README's command does, in fresh
/// folders: from Awake to the front menu, then Return on its first entry. The game keeps running
/// state in statics and starts once per process, so the tests that need a started game share it.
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
				Program.Main(new[] { "--frames", "600", "--key", "300:Return", "--key", "450:Return", "--print", "380", "--print", "590" });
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
