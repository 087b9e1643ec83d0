/*
 * Stores one level's progress record (name, pearl flag, map pearls, medal, best time, area, world
 * and clam data) and saves and loads it as attributes with short names. Pending pearls are kept
 * apart in memory but included in the saved mapPearls, and AddPearls clears them.
 */
using System.Xml;
using System.Globalization;
using UnityEngine;

public sealed class PlayerProgressLevel
{
	public string levelName = string.Empty;

	public bool pearlsWon;

	public int mapPearlsCollected;

	int mapPearlsCollectedPendingDuringSave; // in case game is saved during level, and then pearls are collected

	/// <summary>
	/// Starts at -1 and goes back to -1 on Clear.
	/// </summary>
	public int medalWon = -1;

	public float bestTime;

	public int areaType;

	public int clamIdLevel;

	public int clamNum;

	public int clamType;

	public int worldNum;

	public bool tempCounted;

	public PlayerProgressLevel()
	{
	}

	/// <summary>
	/// clamType is left alone here, so it keeps its old value when an entry is cleared and reused.
	/// </summary>
	public void Clear()
	{
		this.levelName = string.Empty;
		this.pearlsWon = false;
		this.mapPearlsCollected = 0;
		mapPearlsCollectedPendingDuringSave = 0;
		this.medalWon = -1;
		this.bestTime = 0f;
		this.areaType = 0;
		this.worldNum = 0;
		this.clamIdLevel = 0;
		this.clamNum = 0;
	}

	/// <summary>
	/// Copies every saved field, but not the pending pearl count or tempCounted.
	/// </summary>
	public void Copy(PlayerProgressLevel sourceLevel)
	{
		this.levelName = sourceLevel.levelName;
		this.pearlsWon = sourceLevel.pearlsWon;
		this.mapPearlsCollected = sourceLevel.mapPearlsCollected;
		this.medalWon = sourceLevel.medalWon;
		this.bestTime = sourceLevel.bestTime;
		this.areaType = sourceLevel.areaType;
		this.worldNum = sourceLevel.worldNum;
		this.clamIdLevel = sourceLevel.clamIdLevel;
		this.clamNum = sourceLevel.clamNum;
		this.clamType = sourceLevel.clamType;
	}

	/// <summary>
	/// Pending is discarded rather than reduced by addCount; e.g. pending 4 followed by
	/// AddPearls(3) leaves pending 0.
	/// </summary>
	public void AddPearls(int addCount)
	{
		mapPearlsCollected += addCount;
		mapPearlsCollectedPendingDuringSave = 0;
	}

	public void AddPendingPearls(int addCount)
	{
		mapPearlsCollectedPendingDuringSave += addCount;
	}

	public void SaveGameData(XmlWriter writer)
	{
		try
		{
			writer.WriteAttributeString("lName", levelName);
			writer.WriteAttributeString("pearlsW", pearlsWon.ToString());

			// Writes collected plus pending, e.g. 5 and 2 save as 7, and LoadGameData puts all 7
			// into mapPearlsCollected.
			int pearlCNTSAVE = mapPearlsCollectedPendingDuringSave + mapPearlsCollected;
			writer.WriteAttributeString("mapPearls", pearlCNTSAVE.ToString());
			writer.WriteAttributeString("medalW", medalWon.ToString());
			writer.WriteAttributeString("bestT", bestTime.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("areaT", areaType.ToString());
			writer.WriteAttributeString("worldNum", worldNum.ToString());
			writer.WriteAttributeString("clamID", clamIdLevel.ToString());
			writer.WriteAttributeString("clamNum", clamNum.ToString());
			writer.WriteAttributeString("clamType", clamType.ToString());
		}
		catch (System.IO.IOException e)
		{
			Debug.LogException(e);
		}
	}

	/// <summary>
	/// Does not reset pending pearls or tempCounted.
	/// </summary>
	public void LoadGameData(XmlNode gameData)
	{
		this.levelName = gameData.Attributes["lName"].Value;
		this.pearlsWon = bool.Parse(gameData.Attributes["pearlsW"].Value);
		this.mapPearlsCollected = int.Parse(gameData.Attributes["mapPearls"].Value);
		this.medalWon = int.Parse(gameData.Attributes["medalW"].Value);
		this.bestTime = MidGame.ParseFloat(gameData.Attributes["bestT"].Value);
		this.areaType = int.Parse(gameData.Attributes["areaT"].Value);
		this.worldNum = int.Parse(gameData.Attributes["worldNum"].Value);
		this.clamIdLevel = int.Parse(gameData.Attributes["clamID"].Value);
		this.clamNum = int.Parse(gameData.Attributes["clamNum"].Value);
		// clamType is read only when the active file version is 63 or higher; for older files it
		// keeps its current value.
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 63)
		{
			clamType = int.Parse(gameData.Attributes["clamType"].Value);
		}
	}
}
