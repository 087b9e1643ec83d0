/*
 * Tracks a four-player match: which levels each player won a pearl on and each player's running
 * points, and ranks players by either. Each pearlWins row has one slot per level plus TIE_MAX
 * extra slots. ResetTies clears only the extra slots and the points, while Reset clears
 * everything. GetPearls recounts a player's row on every call and caches the result in
 * pearlCounts, which FindWinner refreshes before comparing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public sealed class PlayerProgressAllMP
{
	private int[] pearlCounts = new int[4];

	private int[] pearlCountsTemp = new int[4];

	private int[] winPlacementIndex = new int[4];

	private bool[][] pearlWins;

	public bool pearlsAdded;

	public bool isATie;

	/// <summary>
	/// Incremented by AddTieMatch; GetTies reports it only while FindTie has set isATie.
	/// </summary>
	private int tieAdder;

	public int[] totalPoints= new int[4];

	public const int TIE_MAX = 5;

	public PlayerProgressAllMP()
	{
		int i;
		this.pearlWins = new bool[4][];
		for (i = 0; i < 4; i++)
		{
			this.pearlWins[i] = new bool[LevelNodeEditor.MAX_LEVEL_COUNT + TIE_MAX];
		}
		this.Reset();
	}

	public void Reset()
	{
		int i;
		this.pearlsAdded = false;
		for (i = 0; i < this.pearlCounts.Length; i++)
		{
			this.pearlCounts[i] = 0;
		}
		for (i = 0; i < this.pearlWins.Length; i++)
		{
			for (int j = 0; j < this.pearlWins[i].Length; j++)
			{
				this.pearlWins[i][j] = false;
			}
		}
		this.ResetTies();
	}

	public void AddTieMatch()
	{
		this.tieAdder++;
	}

	public int GetTies()
	{
		if (isATie)
		{
			return tieAdder;
		}
		else
		{
			return 0;
		}
	}

	public void ResetTies()
	{
		this.tieAdder = 0;
		this.isATie = false;
		for (int i = 0; i < 4; i++)
		{
			for (int j = LevelNodeEditor.MAX_LEVEL_COUNT; j < LevelNodeEditor.MAX_LEVEL_COUNT + TIE_MAX; j++)
			{
				this.pearlWins[i][j] = false;
			}
			this.totalPoints[i] = 0;
		}
		if (MidGame.verboseLog)
		{
			Debug.Log("PlayerProgress: Ties Reset");
		}
	}

	public void AddToPearls(int playerIndex, int levelIndex)
	{
		this.pearlsAdded = true;
		this.pearlWins[playerIndex][levelIndex] = true;
		this.GetPearls(playerIndex);
	}

	public void AddToPoints(int playerIndex, int newPoints)
	{
		this.totalPoints[playerIndex] += newPoints;
	}

	public void ResetLevel(int levelIndex)
	{
		for (int i = 0; i < this.pearlWins.Length; i++)
		{
			this.pearlWins[i][levelIndex] = false;
			this.GetPearls(i);
		}
	}

	public int GetPearls(int playerIndex)
	{
		if (playerIndex < 0)
		{
			return 0;
		}
		this.pearlCounts[playerIndex] = 0;
		for (int i = 0; i < this.pearlWins[playerIndex].Length; i++)
		{
			if (this.pearlWins[playerIndex][i])
			{
				this.pearlCounts[playerIndex]++;
			}
		}
		return this.pearlCounts[playerIndex];
	}

	/// <summary>
	/// Returns -1 when nobody has a pearl. On equal counts the lower index wins, since only a
	/// strictly higher count replaces the leader.
	/// </summary>
	public int FindWinner()
	{
		for (int i = 0; i < this.pearlCounts.Length; i++)
		{
			this.GetPearls(i);
		}
		int result = -1;
		int mostPearls = 0;
		for (int i = 0; i < this.pearlCounts.Length; i++)
		{
			if (this.pearlCounts[i] > mostPearls)
			{
				result = i;
				mostPearls = this.pearlCounts[i];
			}
		}
		return result;
	}

	/// <summary>
	/// Compares points, not pearls: true when the highest value so far is matched. E.g. [4,7,7,2]
	/// gives true, but [7,7,9,0] gives false because the later 9 clears the flag.
	/// </summary>
	public bool FindTie()
	{
		for (int i = 0; i < this.pearlCountsTemp.Length; i++)
		{
			pearlCountsTemp[i] = this.totalPoints[i];
		}
		int tempWinner = -1;
		bool result = false;
		for (int i = 0; i < this.pearlCountsTemp.Length; i++)
		{
			if (this.pearlCountsTemp[i] == tempWinner)
			{
				result = true;
			}
			else if (this.pearlCountsTemp[i] > tempWinner)
			{
				tempWinner = this.pearlCountsTemp[i];
				result = false;
			}
		}
		this.isATie = result;
		return result;
	}

	/// <summary>
	/// Each pass picks the highest remaining count, using &gt;= so the last index wins ties, then
	/// sets it to -100 so it is skipped. E.g. pearls [2,3,3,0] give [2,1,0,3]. The returned array
	/// is a shared field, overwritten by the next call.
	/// </summary>
	public int[] FindAllWinnersByPearls()
	{
		for (int i = 0; i < this.pearlCountsTemp.Length; i++)
		{
			pearlCountsTemp[i] = this.GetPearls(i);
			winPlacementIndex[i] = -1;
		}
		for (int place = 0; place < this.winPlacementIndex.Length; place++)
		{
			int winner = -1;
			int currentHighScore = -1;
			for (int i = 0; i < this.pearlCountsTemp.Length; i++)
			{
				if (this.pearlCountsTemp[i] >= currentHighScore)
				{
					winner = i;
					currentHighScore = this.pearlCountsTemp[i];
				}
			}
			if (winner > -1)
			{
				this.winPlacementIndex[place] = winner;
				this.pearlCountsTemp[winner] = -100;
			}
		}
		return this.winPlacementIndex;
	}

	/// <summary>
	/// Same selection as FindAllWinnersByPearls but on totalPoints; a player with points below -1
	/// is never picked, so that place stays -1.
	/// </summary>
	public int[] FindAllWinnersByPoints()
	{
		for (int i = 0; i < this.pearlCountsTemp.Length; i++)
		{
			pearlCountsTemp[i] = this.totalPoints[i];
			winPlacementIndex[i] = -1;
		}
		for (int place = 0; place < this.winPlacementIndex.Length; place++)
		{
			int winner = -1;
			int currentHighScore = -1;
			for (int i = 0; i < this.pearlCountsTemp.Length; i++)
			{
				if (this.pearlCountsTemp[i] >= currentHighScore)
				{
					winner = i;
					currentHighScore = this.pearlCountsTemp[i];
				}
			}
			if (winner > -1)
			{
				this.winPlacementIndex[place] = winner;
				this.pearlCountsTemp[winner] = -100;
			}
		}
		return this.winPlacementIndex;
	}
}
