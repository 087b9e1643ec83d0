/*
 * Collects gameplay statistics for levels and reads and writes them as XML attributes and child
 * elements. ReportLevelAvg and ReportLevelSingle follow the same cycle. LevelStartsNow resets the
 * per-run second counter, and Update adds one second per call while level gameplay is running and
 * secondIncremented is true. LevelEndsNow folds the run into the counters and reads goal, pearl
 * and difficulty state from MidGame. SaveGameData writes attributes onto the writer's open element
 * and then one child element per array, with attributes n0, n1 and so on; LoadGameData looks up
 * the same names, so the two must change together. ReportWorld builds sixty ReportLevelAvg records
 * but persists only its own four placement arrays.
 */
using System.IO;
using System.Xml;
using UnityEngine;

public sealed class ReportLevelAvg
{
	public string goalName = string.Empty;
	/// <summary>
	/// Seconds of the run in progress. LevelStartsNow zeroes it, Update raises it, and LevelEndsNow
	/// folds it into avgSecondsPlayed.
	/// </summary>
	private float workCurrentTimePlayedSeconds;
	public int goalType;
	public bool pearlWon;
	public float totalSecondsPlayed;
	/// <summary>
	/// This is not an arithmetic mean. LevelEndsNow halves the sum of the last run and the old
	/// value, so recent runs weigh more.
	/// </summary>
	public float avgSecondsPlayed;
	public int totalTimesPlayed;
	public int timesPlayerBoosted;
	/// <summary>
	/// Every array here has four slots, one per player index. LevelEndsNow indexes the placed
	/// arrays by player index, so those indices must be 0 to 3.
	/// </summary>
	public int[] timesPlayerHitOtherTail = new int[4];
	public int[] timesPlayerTailHitInTail = new int[4];
	public int[] placed1st = new int[4];

	public int[] placed2nd = new int[4];

	public int[] placed3rd = new int[4];

	public int[] placed4th = new int[4];

	public ReportLevelAvg()
	{
	}

	/// <summary>
	/// Time advances only in whole-second steps that the caller signals, and only while MidGame
	/// reports that level gameplay is running. Time outside gameplay is not counted.
	/// </summary>
	public void Update(FrameTime frameTime, bool secondIncremented)
	{
		if (!MidGame.staticMidGame.LevelGameplayRunning ())
			return;
		
		if (secondIncremented)
		{
			this.totalSecondsPlayed += 1f;
			this.workCurrentTimePlayedSeconds += 1f;
		}
	}

	public void LevelStartsNow()
	{
		this.workCurrentTimePlayedSeconds = 0f;
	}

	public void LevelEndsNow(int[] playerWinIndex)
	{
		this.totalTimesPlayed++;
		// The first run sets the value to its own time; later runs average with the previous
		// value. Runs of 60, 40 and 20 seconds give 60, then (40+60)/2 = 50, then (20+50)/2 = 35,
		// whereas the true mean is 40.
		float newAvgSeconds = this.workCurrentTimePlayedSeconds + this.avgSecondsPlayed;
		if (this.totalTimesPlayed > 1)
		{
			newAvgSeconds *= 0.5f;
		}
		this.avgSecondsPlayed = newAvgSeconds;
		// The goal name is whatever the shared PigGameBase.fontDrawer holds after the current
		// level's game mode assembles its beginning message into it.
		this.goalType = MidGame.GetCurrentGameMode().goalType;
		MidGame.CurrentLevel().gameMode.assembleBeginningMessage(PigGameBase.fontDrawer);
		this.goalName = PigGameBase.fontDrawer.GetString();
		Debug.Log ("reportGameplay LevelEndsNow goalName" + goalName + "\n");
		this.pearlWon = MidGame.staticMidGame.CurrentLevelNodeAllPearlsWon();
		// playerWinIndex maps finishing place (positions 0 to 3) to a player index, and -1 leaves
		// that place uncounted. The array needs at least four entries. For example, {2, 0, -1, -1}
		// adds one to placed1st[2] and one to placed2nd[0].
		int playerIndex = -1;
		int placing = 0;
		playerIndex = playerWinIndex[placing];
		if (playerIndex > -1)
		{
			this.placed1st[playerIndex]++;
		}
		placing++;
		playerIndex = playerWinIndex[placing];
		if (playerIndex > -1)
		{
			this.placed2nd[playerIndex]++;
		}
		placing++;
		playerIndex = playerWinIndex[placing];
		if (playerIndex > -1)
		{
			this.placed3rd[playerIndex]++;
		}
		placing++;
		playerIndex = playerWinIndex[placing];
		if (playerIndex > -1)
		{
			this.placed4th[playerIndex]++;
		}
		placing++;
	}

	/// <summary>
	/// Attributes are written first, so the caller must have opened an element and not yet written
	/// any child into it. levelIndex only appears in the log. Only IOException is caught; any other
	/// writer exception propagates. Floats are formatted with the current culture, which matches
	/// float.Parse in LoadGameData only under the same culture.
	/// </summary>
	public void SaveGameData(XmlWriter writer, int levelIndex)
	{
		try
		{
			int playerIndex = 0;
			writer.WriteAttributeString("goalType", this.goalType.ToString());
			writer.WriteAttributeString("goalName", this.goalName);
			Debug.Log ("reportGameplay Level SaveGameData goalName: " + goalName + ", levelIndex " + levelIndex + ", totalTimesPlayed " + 
				this.totalTimesPlayed + "\n");
			writer.WriteAttributeString("pearlWon", this.pearlWon.ToString());
			writer.WriteAttributeString("totalSecondsPlayed", this.totalSecondsPlayed.ToString());
			writer.WriteAttributeString("avgSecondsPlayed", this.avgSecondsPlayed.ToString());
			writer.WriteAttributeString("totalTimesPlayed", this.totalTimesPlayed.ToString());
			writer.WriteAttributeString("timesPlayerBoosted", this.timesPlayerBoosted.ToString());
			// Each array becomes a child element with one attribute per slot. A count of 3 for
			// player 0 is written as n0="3".
			writer.WriteStartElement("timesPlayerHitOtherTail");
			playerIndex = 0;
			while (playerIndex < this.timesPlayerHitOtherTail.Length)
			{
				writer.WriteAttributeString("n" + playerIndex, this.timesPlayerHitOtherTail[playerIndex].ToString());
				playerIndex++;
			}
			writer.WriteEndElement();
			writer.WriteStartElement("timesPlayerTailHitInTail");
			playerIndex = 0;
			while (playerIndex < this.timesPlayerTailHitInTail.Length)
			{
				writer.WriteAttributeString("n" + playerIndex, this.timesPlayerTailHitInTail[playerIndex].ToString());
				playerIndex++;
			}
			writer.WriteEndElement();
			writer.WriteStartElement("placed1st");
			playerIndex = 0;
			while (playerIndex < this.placed1st.Length)
			{
				writer.WriteAttributeString("n" + playerIndex, this.placed1st[playerIndex].ToString());
				playerIndex++;
			}
			writer.WriteEndElement();
			writer.WriteStartElement("placed2nd");
			playerIndex = 0;
			while (playerIndex < this.placed2nd.Length)
			{
				writer.WriteAttributeString("n" + playerIndex, this.placed2nd[playerIndex].ToString());
				playerIndex++;
			}
			writer.WriteEndElement();
			writer.WriteStartElement("placed3rd");
			playerIndex = 0;
			while (playerIndex < this.placed3rd.Length)
			{
				writer.WriteAttributeString("n" + playerIndex, this.placed3rd[playerIndex].ToString());
				playerIndex++;
			}
			writer.WriteEndElement();
			writer.WriteStartElement("placed4th");
			playerIndex = 0;
			while (playerIndex < this.placed4th.Length)
			{
				writer.WriteAttributeString("n" + playerIndex, this.placed4th[playerIndex].ToString());
				playerIndex++;
			}
			writer.WriteEndElement();
		}
		catch (IOException exception)
		{
			Debug.LogException(exception);
		}
    }

	/// <summary>
	/// Every attribute and child element that SaveGameData writes must be present. A missing one
	/// makes the indexer yield null and throws NullReferenceException, and bad text throws
	/// FormatException. Nothing is caught, so fields assigned before the failure keep their new
	/// values.
	/// </summary>
	public void LoadGameData(XmlElement gameData)
	{
		this.goalType = int.Parse(gameData.Attributes["goalType"].Value);
		this.goalName = gameData.Attributes["goalName"].Value;
		this.pearlWon = bool.Parse(gameData.Attributes["pearlWon"].Value);
		this.totalSecondsPlayed = float.Parse(gameData.Attributes["totalSecondsPlayed"].Value);
		this.avgSecondsPlayed = float.Parse(gameData.Attributes["avgSecondsPlayed"].Value);
		this.totalTimesPlayed = int.Parse(gameData.Attributes["totalTimesPlayed"].Value);
		this.timesPlayerBoosted = int.Parse(gameData.Attributes["timesPlayerBoosted"].Value);
		XmlElement xmlElement = gameData["timesPlayerHitOtherTail"];
		for (int i = 0; i < this.timesPlayerHitOtherTail.Length; i++)
		{
			this.timesPlayerHitOtherTail[i] = int.Parse(xmlElement.Attributes["n" + i].Value);
		}
		xmlElement = gameData["timesPlayerTailHitInTail"];
		for (int i = 0; i < this.timesPlayerTailHitInTail.Length; i++)
		{
			this.timesPlayerTailHitInTail[i] = int.Parse(xmlElement.Attributes["n" + i].Value);
		}
		xmlElement = gameData["placed1st"];
		for (int i = 0; i < this.placed1st.Length; i++)
		{
			this.placed1st[i] = int.Parse(xmlElement.Attributes["n" + i].Value);
		}
		xmlElement = gameData["placed2nd"];
		for (int i = 0; i < this.placed2nd.Length; i++)
		{
			this.placed2nd[i] = int.Parse(xmlElement.Attributes["n" + i].Value);
		}
		xmlElement = gameData["placed3rd"];
		for (int i = 0; i < this.placed3rd.Length; i++)
		{
			this.placed3rd[i] = int.Parse(xmlElement.Attributes["n" + i].Value);
		}
		xmlElement = gameData["placed4th"];
		for (int i = 0; i < this.placed4th.Length; i++)
		{
			this.placed4th[i] = int.Parse(xmlElement.Attributes["n" + i].Value);
		}
	}
}

/// <summary>
/// Holds one level's latest run: winners, difficulty, goal and pearl state are replaced at each
/// level end. secondsPlayed, totalTimesPlayed and the control-time fields keep accumulating.
/// </summary>
public sealed class ReportLevelSingle
{
	private float workCurrentTimePlayedSeconds;
	public string goalName = string.Empty;
	public int goalType;
	public string levelFileName = string.Empty;
	public string levelTitle = string.Empty;
	/// <summary>
	/// These start at -1. levelCount and worldIndex take their values from SaveGameData's
	/// arguments. levelNodeIndex is assigned only by LoadGameData, so a fresh record saves -1.
	/// </summary>
	private int levelNodeIndex = -1;
	private int levelCount = -1;
	private int worldIndex = -1;
	public bool pearlWon;
	public float secondsPlayed;
	public float difficultyUsed;
	public float difficultyActual;
	public int totalTimesPlayed;
	public int timesPlayerBoosted;
	/// <summary>
	/// Each of these gains 1 per counted second in Update.
	/// </summary>
	public float keyboardRelativeUseTimeMS;
	public float keyboardAbsoluteUseTimeMS;
	public float mouseDragUseTimeMS;
	public float mousePushUseTimeMS;
	public int[] timesPlayerHitOtherTail = new int[4];
	public int[] timesPlayerTailHitInTail = new int[4];
	public int[] winners = new int[4];

	public ReportLevelSingle()
	{
	}

	public void Update(FrameTime frameTime, bool secondIncremented)
	{
		if (!MidGame.staticMidGame.LevelGameplayRunning ())
			return;
		if (!secondIncremented)
			return;

		this.secondsPlayed += 1f;
		this.workCurrentTimePlayedSeconds += 1f;
		// Only player 0's control type is sampled. Type 0 splits the time between drag and push by
		// dpadTouchControls. Type 1 splits it between relative and absolute keys by
		// relativeKeyControls. Any other type adds to none of the four.
		if (MidGame.controlTypePlayer[0] == 0)
		{
			if (MidGame.staticMidGame.dpadTouchControls)
			{
				this.mouseDragUseTimeMS += 1f;
			}
			else
			{
				this.mousePushUseTimeMS += 1f;
			}
		}
		else
		{
			if (MidGame.controlTypePlayer[0] == 1)
			{
				if (MidGame.staticMidGame.relativeKeyControls)
				{
					this.keyboardRelativeUseTimeMS += 1f;
				}
				else
				{
					this.keyboardAbsoluteUseTimeMS += 1f;
				}
			}
		}
	}

	public void LevelStartsNow()
	{
		// levelFileName is captured at start. levelTitle is assigned only by LoadGameData.
		this.levelFileName = MidGame.CurrentLevel().levelFileName;
		this.workCurrentTimePlayedSeconds = 0f;
	}

	public void LevelEndsNow(int[] playerWinIndex)
	{
		this.totalTimesPlayed++;
		this.goalType = MidGame.GetCurrentGameMode().goalType;
		MidGame.CurrentLevel().gameMode.assembleBeginningMessage(PigGameBase.fontDrawer);
		this.goalName = PigGameBase.fontDrawer.GetString();
		Debug.Log ("reportGameplay SingleLevel LevelEndsNow goalName" + goalName + "\n");
		this.pearlWon = MidGame.staticMidGame.CurrentLevelNodeAllPearlsWon();
		// difficultyUsed comes from the Difficulty() method and difficultyActual from the
		// difficulty field; both are saved.
		this.difficultyUsed = MidGame.staticMidGame.Difficulty();
		this.difficultyActual = MidGame.staticMidGame.difficulty;
		int placing = 0;
		// Copies the first four places, including -1 for empty ones, over the previous run's
		// winners. playerWinIndex must have at least four entries.
		while (placing < this.winners.Length)
		{
			this.winners[placing] = playerWinIndex[placing];
			placing++;
		}
	}

	/// <summary>
	/// The two arguments are stored in fields before any writing, so the saved levelCount and
	/// worldIndex always match this call's arguments. Only IOException is caught.
	/// </summary>
	public void SaveGameData(XmlWriter writer, int newLevelCount, int newWorldIndex)
	{
		try
		{
			this.levelCount = newLevelCount;
			this.worldIndex = newWorldIndex;
			int slot = 0;
			writer.WriteAttributeString("levelCount", this.levelCount.ToString());
			writer.WriteAttributeString("levelNodeIndex", this.levelNodeIndex.ToString());
			writer.WriteAttributeString("worldIndex", this.worldIndex.ToString());
			writer.WriteAttributeString("levelFileName", this.levelFileName);
			writer.WriteAttributeString("levelTitle", this.levelTitle);
			writer.WriteAttributeString("goalType", this.goalType.ToString());
			writer.WriteAttributeString("goalName", this.goalName);
			Debug.Log ("reportGameplay LevelSingle SaveGameData goalName: " + goalName + ", difficultyActual: " + 
				difficultyActual + ", levelNodeIndex " + levelNodeIndex + ", totalTimesPlayed " + this.totalTimesPlayed +
				"\n");
			writer.WriteAttributeString("difficultyUsed", this.difficultyUsed.ToString());
			writer.WriteAttributeString("difficultyActual", this.difficultyActual.ToString());
			writer.WriteAttributeString("pearlWon", this.pearlWon.ToString());
			writer.WriteAttributeString("secondsPlayed", this.secondsPlayed.ToString());
			writer.WriteAttributeString("totalTimesPlayed", this.totalTimesPlayed.ToString());
			writer.WriteAttributeString("timesPlayerBoosted", this.timesPlayerBoosted.ToString());
			writer.WriteAttributeString("keyboardRelativeUseTimeMS", this.keyboardRelativeUseTimeMS.ToString());
			writer.WriteAttributeString("keyboardAbsoluteUseTimeMS", this.keyboardAbsoluteUseTimeMS.ToString());
			writer.WriteAttributeString("mouseDragUseTimeMS", this.mouseDragUseTimeMS.ToString());
			writer.WriteAttributeString("mousePushUseTimeMS", this.mousePushUseTimeMS.ToString());
			writer.WriteStartElement("timesPlayerHitOtherTail");
			slot = 0;
			while (slot < this.timesPlayerHitOtherTail.Length)
			{
				writer.WriteAttributeString("n" + slot, this.timesPlayerHitOtherTail[slot].ToString());
				slot++;
			}
			writer.WriteEndElement();
			writer.WriteStartElement("timesPlayerTailHitInTail");
			slot = 0;
			while (slot < this.timesPlayerTailHitInTail.Length)
			{
				writer.WriteAttributeString("n" + slot, this.timesPlayerTailHitInTail[slot].ToString());
				slot++;
			}
			writer.WriteEndElement();
			writer.WriteStartElement("winners");
			slot = 0;
			while (slot < this.winners.Length)
			{
				writer.WriteAttributeString("n" + slot, this.winners[slot].ToString());
				slot++;
			}
			writer.WriteEndElement();
		}
		catch (IOException exception)
		{
			Debug.LogException(exception);
		}
	}

	/// <summary>
	/// Attributes are looked up by name, so reading them in a different order from SaveGameData is
	/// harmless. A missing name or bad text throws, as in ReportLevelAvg.LoadGameData.
	/// </summary>
	public void LoadGameData(XmlNode gameData)
	{
		this.levelCount = int.Parse(gameData.Attributes["levelCount"].Value);
		this.levelNodeIndex = int.Parse(gameData.Attributes["levelNodeIndex"].Value);
		this.worldIndex = int.Parse(gameData.Attributes["worldIndex"].Value);
		this.levelFileName = gameData.Attributes["levelFileName"].Value;
		this.levelTitle = gameData.Attributes["levelTitle"].Value;
		this.goalType = int.Parse(gameData.Attributes["goalType"].Value);
		this.goalName = gameData.Attributes["goalName"].Value;
		this.difficultyActual = float.Parse(gameData.Attributes["difficultyActual"].Value);
		this.difficultyUsed = float.Parse(gameData.Attributes["difficultyUsed"].Value);
		this.pearlWon = bool.Parse(gameData.Attributes["pearlWon"].Value);
		this.secondsPlayed = float.Parse(gameData.Attributes["secondsPlayed"].Value);
		this.totalTimesPlayed = int.Parse(gameData.Attributes["totalTimesPlayed"].Value);
		this.timesPlayerBoosted = int.Parse(gameData.Attributes["timesPlayerBoosted"].Value);
		this.keyboardRelativeUseTimeMS = float.Parse(gameData.Attributes["keyboardRelativeUseTimeMS"].Value);
		this.keyboardAbsoluteUseTimeMS = float.Parse(gameData.Attributes["keyboardAbsoluteUseTimeMS"].Value);
		this.mouseDragUseTimeMS = float.Parse(gameData.Attributes["mouseDragUseTimeMS"].Value);
		this.mousePushUseTimeMS = float.Parse(gameData.Attributes["mousePushUseTimeMS"].Value);
		XmlElement xmlElement = gameData["timesPlayerHitOtherTail"];
		for (int i = 0; i < this.timesPlayerHitOtherTail.Length; i++)
		{
			this.timesPlayerHitOtherTail[i] = int.Parse(xmlElement.Attributes["n" + i].Value);
		}
		xmlElement = gameData["timesPlayerTailHitInTail"];
		for (int i = 0; i < this.timesPlayerTailHitInTail.Length; i++)
		{
			this.timesPlayerTailHitInTail[i] = int.Parse(xmlElement.Attributes["n" + i].Value);
		}
		xmlElement = gameData["winners"];
		for (int i = 0; i < this.winners.Length; i++)
		{
			this.winners[i] = int.Parse(xmlElement.Attributes["n" + i].Value);
		}
	}
}

public sealed class ReportWorld
{
	/// <summary>
	/// The constructor fills all sixty slots, so no entry is null. SaveGameData and LoadGameData do
	/// not touch these records.
	/// </summary>
	private ReportLevelAvg[] levels = new ReportLevelAvg[60];
	public int[] placed1st = new int[4];

	public int[] placed2nd = new int[4];

	public int[] placed3rd = new int[4];

	public int[] placed4th = new int[4];

	public ReportWorld()
	{
		int levelSlot = 0;
		while (levelSlot < this.levels.Length)
		{
			this.levels[levelSlot] = new ReportLevelAvg();
			levelSlot++;
		}
	}

	/// <summary>
	/// Update, LevelStartsNow and LevelEndsNow have empty bodies. The placement arrays change only
	/// through LoadGameData or direct writes to the public fields.
	/// </summary>
	public void Update(FrameTime frameTime, bool secondIncremented)
	{
	}

	public void LevelStartsNow()
	{
	}

	public void LevelEndsNow(int[] playerWinIndex)
	{
	}

	/// <summary>
	/// Writes only the four placement elements and no attributes, using the n0 to n3 scheme. Only
	/// IOException is caught.
	/// </summary>
	public void SaveGameData(XmlWriter writer)
	{
		try
		{
			int playerIndex = 0;
			writer.WriteStartElement("placed1st");
			playerIndex = 0;
			while (playerIndex < this.placed1st.Length)
			{
				writer.WriteAttributeString("n" + playerIndex, this.placed1st[playerIndex].ToString());
				playerIndex++;
			}
			writer.WriteEndElement();
			writer.WriteStartElement("placed2nd");
			playerIndex = 0;
			while (playerIndex < this.placed2nd.Length)
			{
				writer.WriteAttributeString("n" + playerIndex, this.placed2nd[playerIndex].ToString());
				playerIndex++;
			}
			writer.WriteEndElement();
			writer.WriteStartElement("placed3rd");
			playerIndex = 0;
			while (playerIndex < this.placed3rd.Length)
			{
				writer.WriteAttributeString("n" + playerIndex, this.placed3rd[playerIndex].ToString());
				playerIndex++;
			}
			writer.WriteEndElement();
			writer.WriteStartElement("placed4th");
			playerIndex = 0;
			while (playerIndex < this.placed4th.Length)
			{
				writer.WriteAttributeString("n" + playerIndex, this.placed4th[playerIndex].ToString());
				playerIndex++;
			}
			writer.WriteEndElement();
		}
		catch (IOException exception)
		{
			Debug.LogException(exception);
		}
	}

	/// <summary>
	/// Each of the four child elements must exist with attributes n0 to n3, or a
	/// NullReferenceException or FormatException stops the load part-way.
	/// </summary>
	public void LoadGameData(XmlNode gameData)
	{
		XmlNode xmlNode = gameData["placed1st"];
		for (int i = 0; i < this.placed1st.Length; i++)
		{
			this.placed1st[i] = int.Parse(xmlNode.Attributes["n" + i].Value);
		}
		xmlNode = gameData["placed2nd"];
		for (int i = 0; i < this.placed2nd.Length; i++)
		{
			this.placed2nd[i] = int.Parse(xmlNode.Attributes["n" + i].Value);
		}
		xmlNode = gameData["placed3rd"];
		for (int i = 0; i < this.placed3rd.Length; i++)
		{
			this.placed3rd[i] = int.Parse(xmlNode.Attributes["n" + i].Value);
		}
		xmlNode = gameData["placed4th"];
		for (int i = 0; i < this.placed4th.Length; i++)
		{
			this.placed4th[i] = int.Parse(xmlNode.Attributes["n" + i].Value);
		}
	}
}
