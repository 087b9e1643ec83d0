using System;
using System.Diagnostics;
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

	/// <summary>A frame time whose step is the given seconds (the engine's clock moved on and back).</summary>
	public static FrameTime Step(float seconds)
	{
		FrameTime step = new FrameTime();
		float now = Time.time;
		Time.time = now + seconds;
		step.Update();
		Time.time = now;
		return step;
	}

	/// <summary>A fresh home folder (with Documents) for a host of its own.</summary>
	public static string NewHome(string name)
	{
		string home = Path.Combine(Path.GetTempPath(), "pig-" + name + "-" + Path.GetRandomFileName());
		Directory.CreateDirectory(Path.Combine(home, "Documents"));
		return home;
	}

	/// <summary>
	/// A level to upload, as MidGame.PublishCustomLevelToSteamworks lays it out: the first level's
	/// file, under the given name, in a folder of its own.
	/// </summary>
	public static string LevelFolder(string fileName)
	{
		string folder = Path.Combine(Path.GetTempPath(), "pig-publish-" + Path.GetRandomFileName());
		Directory.CreateDirectory(folder);
		File.WriteAllText(Path.Combine(folder, fileName), MidGame.levelsBundle.LoadAsset<TextAsset>("tennis_first").text);
		return folder;
	}

	/// <summary>A copy of the game's data in the home folder whose main bundle turns a build flag on.</summary>
	public static string DataWith(string home, string flag)
	{
		string data = Path.Combine(home, "StreamingAssets");
		foreach (string file in Directory.GetFiles(StandIn.StreamingAssetsPath, "*", SearchOption.AllDirectories))
		{
			string copy = Path.Combine(data, Path.GetRelativePath(StandIn.StreamingAssetsPath, file));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(file, copy);
		}
		string main = Path.Combine(data, "Bundles", "main");
		File.WriteAllText(main, File.ReadAllText(main).Replace(flag + " = false", flag + " = true"));
		return data;
	}

	/// <summary>
	/// Runs the host as the README does, in a process of its own (the game starts once per process),
	/// from the home folder with HOME and the persistent data pointing into it, and returns its log.
	/// </summary>
	public static string Host(string home, string args, string data = null, string persistent = null)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet");
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
		foreach (string a in args.Split(' '))
			start.ArgumentList.Add(a);
		start.WorkingDirectory = home;
		start.Environment["HOME"] = home;
		start.Environment["GAME_STREAMING_ASSETS"] = data ?? StandIn.StreamingAssetsPath;
		start.Environment["GAME_PERSISTENT_DATA"] = persistent ?? Path.Combine(home, "PersistentData");
		start.RedirectStandardOutput = true;
		using (Process host = Process.Start(start))
		{
			string log = host.StandardOutput.ReadToEnd();
			host.WaitForExit();
			return log;
		}
	}
}
