// Stands in for the game's online score service: each board is a file under
// <persistentDataPath>/OnlineService/scores, holding every player's best (lowest) time.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

namespace OnlineService
{
	public sealed class ScoreRecord
	{
		public string user;
		public int score;
		public int disguise;
		public int powerup;
	}

	public static class ScoreServer
	{
		private static string BoardPath(string board)
		{
			string folder = Path.Combine(Application.persistentDataPath, "OnlineService", "scores");
			Directory.CreateDirectory(folder);
			foreach (char c in Path.GetInvalidFileNameChars())
			{
				board = board.Replace(c, '_');
			}
			return Path.Combine(folder, board + ".xml");
		}

		/// <summary>
		/// All scores of a board, best first; equal times keep the order they were posted in.
		/// </summary>
		public static List<ScoreRecord> GetScores(string board)
		{
			string path = BoardPath(board);
			List<ScoreRecord> scores = new List<ScoreRecord>();
			if (File.Exists(path))
			{
				using (FileStream stream = File.OpenRead(path))
				{
					scores = (List<ScoreRecord>)new XmlSerializer(typeof(List<ScoreRecord>)).Deserialize(stream);
				}
			}
			// OrderBy keeps equal times in posted order; List.Sort would not
			return scores.OrderBy(s => s.score).ToList();
		}

		/// <summary>
		/// Keeps the player's score only when it beats the one already posted.
		/// </summary>
		public static void PostScore(string board, string user, int score, int disguise, int powerup)
		{
			List<ScoreRecord> scores = GetScores(board);
			ScoreRecord own = scores.Find(s => s.user == user);
			if (own == null)
			{
				own = new ScoreRecord();
				own.user = user;
				own.score = int.MaxValue;
				scores.Add(own);
			}
			if (score >= own.score)
			{
				return;
			}
			own.score = score;
			own.disguise = disguise;
			own.powerup = powerup;
			using (FileStream stream = File.Create(BoardPath(board)))
			{
				new XmlSerializer(typeof(List<ScoreRecord>)).Serialize(stream, scores);
			}
		}
	}
}
