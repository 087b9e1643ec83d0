// Stands in for the engine's Application, Screen, Resolution, Cursor and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static string unityVersion = "5.6.7f1";

		public static string persistentDataPath
		{
			get { return StandIn.PersistentDataPath; }
		}

		public static string streamingAssetsPath
		{
			get { return StandIn.StreamingAssetsPath; }
		}

		/// <summary>
		/// Only sets a flag for the host; Unity's Application.Quit closes the player.
		/// </summary>
		public static void Quit()
		{
			StandIn.QuitRequested = true;
		}
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}

	public static class Screen
	{
		public static int width = 1920;
		public static int height = 1080;
		public static float dpi = 96f;
		public static bool fullScreen;

		public static Resolution[] resolutions
		{
			get { return new Resolution[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } }; }
		}

		public static void SetResolution(int w, int h, bool full)
		{
			width = w;
			height = h;
			fullScreen = full;
		}
	}

	public enum CursorLockMode
	{
		None,
		Locked,
		Confined
	}

	public static class Cursor
	{
		public static CursorLockMode lockState;
		public static bool visible = true;
	}

	// kept as key=value lines in <persistentDataPath>/PlayerPrefs.txt, written on every set
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values;

		private static string FilePath
		{
			get { return Path.Combine(StandIn.PersistentDataPath, "PlayerPrefs.txt"); }
		}

		private static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int eq = line.IndexOf('=');
							if (eq > 0)
								values[line.Substring(0, eq)] = line.Substring(eq + 1);
						}
					}
				}
				return values;
			}
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			string v;
			int i;
			return Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue;
		}

		/// <summary>
		/// Writes the file on every call, where Unity saves PlayerPrefs to disk only on Save or on
		/// quit.
		/// </summary>
		public static void SetInt(string key, int value)
		{
			Values[key] = value.ToString();
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values)
				lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(FilePath, lines);
		}

		internal static void Reset()
		{
			values = null;
		}
	}
}
