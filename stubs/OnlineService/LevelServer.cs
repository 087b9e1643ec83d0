// Stands in for the game's online service for shared custom levels: each published level is a
// folder under <persistentDataPath>/OnlineService/levels/<id> with its files and an item.xml of
// its details, votes, favourites, subscriptions and daily date.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

namespace OnlineService
{
	public sealed class LevelRecord
	{
		public ulong id;
		public string code;
		public string title;
		public string description;
		public string notes;
		public string owner;
		public string filename;
		public bool multiplayer;
		public int world;
		public int goal;
		public float goldTime;
		public float silverTime;
		// Counts are written "key:count" so they survive the XML form.
		public List<string> objCounts = new List<string>();
		public List<string> ballCounts = new List<string>();
		public List<string> disguiseCounts = new List<string>();
		public List<string> powerupCounts = new List<string>();
		public List<string> votesUp = new List<string>();
		public List<string> votesDown = new List<string>();
		public List<string> favorites = new List<string>();
		public List<string> subscribers = new List<string>();
		public bool featured;
		public string daily = string.Empty;
		public int plays;
		public int completions;
		public DateTime published;
		public bool hasPreview;
	}

	public static class LevelServer
	{
		private const string codeLetters = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";

		private static string Root
		{
			get
			{
				string root = Path.Combine(Application.persistentDataPath, "OnlineService", "levels");
				Directory.CreateDirectory(root);
				return root;
			}
		}

		private static string LevelFolder(ulong id)
		{
			return Path.Combine(Root, id.ToString());
		}

		public static List<LevelRecord> GetLevels()
		{
			List<LevelRecord> levels = new List<LevelRecord>();
			foreach (string dir in Directory.GetDirectories(Root))
			{
				string file = Path.Combine(dir, "item.xml");
				if (File.Exists(file))
				{
					using (FileStream stream = File.OpenRead(file))
					{
						levels.Add((LevelRecord)new XmlSerializer(typeof(LevelRecord)).Deserialize(stream));
					}
				}
			}
			levels.Sort((a, b) => a.id.CompareTo(b.id));
			return levels;
		}

		public static LevelRecord GetLevel(ulong id)
		{
			return GetLevels().Find(l => l.id == id);
		}

		public static void SaveLevel(LevelRecord level)
		{
			Directory.CreateDirectory(LevelFolder(level.id));
			using (FileStream stream = File.Create(Path.Combine(LevelFolder(level.id), "item.xml")))
			{
				new XmlSerializer(typeof(LevelRecord)).Serialize(stream, level);
			}
		}

		/// <summary>
		/// Stores the files of sourceFolder (and a preview image, if given) under the level. A level
		/// with id 0 is new: it gets the next id and a share code made from that id.
		/// </summary>
		public static LevelRecord Publish(LevelRecord level, string sourceFolder, string previewFile)
		{
			if (level.id == 0)
			{
				ulong next = 1;
				foreach (LevelRecord l in GetLevels())
				{
					next = Math.Max(next, l.id + 1);
				}
				level.id = next;
				level.code = MakeCode(next);
				level.published = DateTime.UtcNow;
			}
			string folder = LevelFolder(level.id);
			Directory.CreateDirectory(folder);
			foreach (string file in Directory.GetFiles(sourceFolder))
			{
				File.Copy(file, Path.Combine(folder, Path.GetFileName(file)), true);
			}
			level.hasPreview = !string.IsNullOrEmpty(previewFile) && File.Exists(previewFile);
			if (level.hasPreview)
			{
				File.Copy(previewFile, Path.Combine(folder, "preview.png"), true);
			}
			SaveLevel(level);
			return level;
		}

		// Eight letters from a scrambled id: different ids never share a code.
		private static string MakeCode(ulong id)
		{
			ulong n = (id * 2654435761UL) % (1UL << 40);
			char[] code = new char[8];
			for (int i = 0; i < code.Length; i++)
			{
				code[i] = codeLetters[(int)(n & 31)];
				n >>= 5;
			}
			return new string(code);
		}

		public static byte[] GetPreview(ulong id)
		{
			string file = Path.Combine(LevelFolder(id), "preview.png");
			return File.Exists(file) ? File.ReadAllBytes(file) : null;
		}

		/// <summary>
		/// Copies the level's files (not its details) into destFolder.
		/// </summary>
		public static bool Download(ulong id, string destFolder)
		{
			string folder = LevelFolder(id);
			if (!File.Exists(Path.Combine(folder, "item.xml")))
			{
				return false;
			}
			Directory.CreateDirectory(destFolder);
			foreach (string file in Directory.GetFiles(folder))
			{
				string name = Path.GetFileName(file);
				if (name != "item.xml" && name != "preview.png")
				{
					File.Copy(file, Path.Combine(destFolder, name), true);
				}
			}
			return true;
		}
	}
}
