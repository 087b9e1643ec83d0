// The start: does the engine's part. Makes the "Managers" game object with the components the scene
// holds, then runs frames through the engine stand-in at a fixed 1/60 s step, each lasting 1/60 s.
//   dotnet run --project host -- [--frames N] [--key FRAME:Key]... [--release FRAME:Key]... [--mouse FRAME:X,Y]... [--scroll FRAME:N]... [--print FRAME]... [--print-all]
// Key is a KeyCode name (Return, Escape, Space, A, UpArrow, ...). A key pressed at FRAME with --key
// is held during that frame and released on the next one, unless a --release of that key comes
// before its next press (Mouse0 is the left button). --mouse puts the mouse at X,Y (screen pixels from
// the top left) from FRAME on, holding it there on every frame until the next --mouse. --scroll turns
// the mouse wheel N notches at FRAME (N < 0 towards the user, as the engine's). --print shows
// the strings drawn on that frame as "[frame N] text" lines.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		int frames = 600;
		bool printAll = false;
		HashSet<int> printFrames = new HashSet<int>();
		List<(int frame, KeyCode key, bool down)> keys = new List<(int, KeyCode, bool)>();
		List<(int frame, float x, float y)> mice = new List<(int, float, float)>();
		List<(int frame, float notches)> scrolls = new List<(int, float)>();
		for (int i = 0; i < args.Length; i++)
		{
			string value = i + 1 < args.Length ? args[i + 1] : "";
			if (args[i] == "--frames")
				frames = int.Parse(args[++i]);
			else if (args[i] == "--key" || args[i] == "--release")
			{
				string[] parts = value.Split(':');
				keys.Add((int.Parse(parts[0]), Enum.Parse<KeyCode>(parts[1], true), args[i++] == "--key"));
			}
			else if (args[i] == "--mouse")
			{
				string[] parts = value.Split(':', ',');
				mice.Add((int.Parse(parts[0]), float.Parse(parts[1]), float.Parse(parts[2])));
				i++;
			}
			else if (args[i] == "--scroll")
			{
				string[] parts = value.Split(':');
				scrolls.Add((int.Parse(parts[0]), float.Parse(parts[1])));
				i++;
			}
			else if (args[i] == "--print")
				printFrames.Add(int.Parse(args[++i]));
			else if (args[i] == "--print-all")
				printAll = true;
			else
			{
				Console.Error.WriteLine("host: unknown option " + args[i]);
				return 2;
			}
		}
		foreach (var press in keys.ToArray())
		{
			var next = keys.FindAll(k => k.key == press.key && k.frame > press.frame);
			next.Sort((a, b) => a.frame.CompareTo(b.frame));
			if (press.down && (next.Count == 0 || next[0].down))
				keys.Add((press.frame + 1, press.key, false));
		}

		// the scene's event system, then its Managers object; MusicManager starts disabled there (StartGame enables it)
		GameObject events = new GameObject("EventSystem");
		events.AddComponent(typeof(UnityEngine.EventSystems.EventSystem));
		events.AddComponent(typeof(Rewired.Integration.UnityUI.RewiredStandaloneInputModule));
		GameObject managers = new GameObject("Managers");
		managers.SetActive(false);
		foreach (string name in new[] { "PoolsManager", "PigEatBallGame", "SoundManager", "GLTexture", "MusicManager" })
		{
			Type type = typeof(StandIn).Assembly.GetType(name);
			if (type == null)
			{
				Console.Error.WriteLine("host: stopped: the game has no class " + name + " (still left out of the build)");
				return 1;
			}
			Component c = managers.AddComponent(type);
			if (name == "MusicManager")
				((Behaviour)c).enabled = false;
		}
		managers.SetActive(true);

		// as in the engine, a frame lasts its step in real time: the game's loading threads run on real
		// time while the frames poll them
		System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		Vector3? mouse = null;
		for (int frame = 1; frame <= frames && !StandIn.QuitRequested; frame++)
		{
			int ahead = (int)(frame * 1000L / 60 - clock.ElapsedMilliseconds);
			if (ahead > 0)
				System.Threading.Thread.Sleep(ahead);
			// the game moves its own cursor and writes it back to the mouse: a set position is held
			foreach (var m in mice.FindAll(m => m.frame == frame))
				mouse = new Vector3(m.x, Screen.height - m.y, 0f);
			if (mouse.HasValue)
				Input.mousePosition = mouse.Value;
			foreach (var k in keys.FindAll(k => k.frame == frame && !k.down))
				StandIn.SetKey(k.key, false);
			foreach (var k in keys.FindAll(k => k.frame == frame && k.down))
				StandIn.SetKey(k.key, true);
			foreach (var w in scrolls.FindAll(w => w.frame == frame))
				StandIn.SetScroll(w.notches);
			StandIn.Frame(1f / 60f);
			if (printAll || printFrames.Contains(frame))
			{
				foreach (string s in StandIn.DrawnStrings)
					Console.WriteLine("[frame " + frame + "] " + s);
			}
		}
		return 0;
	}
}
