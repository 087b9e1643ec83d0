using System.Collections.Generic;
using OnlineService;

/// <summary>
/// Time boards of the campaign levels, one per level file, kept by the score service under the
/// platform's user name. Lower times rank higher.
/// </summary>
public sealed class LeaderboardManager
{
	public delegate void OnGotLeaders(LeaderboardEntry[] leaders);

	private const int topCount = 10;

	public void UploadScore(string levelName, int score, int disguise, int powerup)
	{
		ScoreServer.PostScore(levelName, PigEatBallGame.Platform.UserName, score, disguise, powerup);
	}

	/// <summary>
	/// The top ten, plus the player's own row below them when the player is not among them, ranked
	/// -1, which the win screen shows as "N+".
	/// </summary>
	public void GetLeaders(string levelName, OnGotLeaders callback)
	{
		List<ScoreRecord> scores = ScoreServer.GetScores(levelName);
		List<LeaderboardEntry> entries = new List<LeaderboardEntry>();
		for (int i = 0; i < scores.Count; i++)
		{
			if (i < topCount || scores[i].user == PigEatBallGame.Platform.UserName)
			{
				entries.Add(MakeEntry(scores[i], i < topCount ? i + 1 : -1));
			}
		}
		callback(entries.ToArray());
	}

	/// <summary>
	/// Nobody is signed in to a friends service, so the friends board holds only the player.
	/// </summary>
	public void GetLeadersFriends(string levelName, OnGotLeaders callback)
	{
		List<ScoreRecord> scores = ScoreServer.GetScores(levelName);
		List<LeaderboardEntry> entries = new List<LeaderboardEntry>();
		for (int i = 0; i < scores.Count; i++)
		{
			if (scores[i].user == PigEatBallGame.Platform.UserName)
			{
				entries.Add(MakeEntry(scores[i], entries.Count + 1));
			}
		}
		callback(entries.ToArray());
	}

	private static LeaderboardEntry MakeEntry(ScoreRecord record, int rank)
	{
		LeaderboardEntry entry = new LeaderboardEntry();
		entry.rank = rank;
		entry.username = record.user;
		entry.score = record.score;
		entry.disguise = record.disguise;
		entry.powerup = record.powerup;
		return entry;
	}
}
