/*
 * Holds one save slot's single-player progress: pearl, yellow-ball and powerup counts, story
 * state, visited worlds, acquired disguises, and lists of collected powerups and activated objects
 * keyed by level name plus object id. Pearls and yellow balls picked up while MidGame.MapActive()
 * is false go to pending counters, and powerups always do. The Convert methods fold pending counts
 * into the banked totals, and the Clear methods drop them. Per-world pearl detail is handed to the
 * PlayerProgressWorld array at index MidGame.worldIndexMap. SaveGameData writes everything under
 * one "obj" element and LoadGameData reads the same names back, while LoadGameDataPreview reads
 * only the header attributes into the static previewDatas array.
 */
using UnityEngine;
using UnityEngine.Scripting;
using UnityEngine.SceneManagement;

using Rewired;
using Rewired.Data;
using System;
using System.Xml;
using System.Globalization;



public sealed class PlayerProgress
{
	/// <summary>
	/// Summary of a save slot, filled either from file by LoadGameDataPreview or from live fields
	/// by RefreshGameDataPreview; both set loadValid to true.
	/// </summary>
	public struct PreviewData
	{
		public float playTimeSecRemainder;

		public float playTimeMinutes;

		public int pearlCountTotal;

		public int storyState;

		public int currentWorldIndex;

		public int currentAreaIndex;

		public string overworldName;

		public bool loadValid;

		public DateTime lastSaveDateTime;
	}

	public static int maxPearls = 500;

	/// <summary>
	/// Set true by ConvertPendingPowerup when a pending powerup is banked; nothing in this class
	/// clears it.
	/// </summary>
	public bool saveNeeded;

	public int yellowBallCount;

	/// <summary>
	/// Yellow balls taken while the map is not active; ConvertPendingYellowBalls adds them to
	/// yellowBallCount and ClearPendingYellowBalls discards them.
	/// </summary>
	int yellowBallCountPending;

	public int pearlCountTotal;

	public int currentWorldIndex;

	public int currentAreaIndex;

	/// <summary>
	/// Pearls taken while the map is not active; SaveGameData writes them inside pearlCount, and
	/// ConvertPendingPearls moves them into pearlCountTotal.
	/// </summary>
	int pearlCountPending;

	public float playTimeMinutes;

	public float playTimeSecRemainder;

	public DateTime lastSaveDateTime;

	/// <summary>
	/// Static, so every instance shares it; one entry per previewIndex, so valid indices are 0 to
	/// 2.
	/// </summary>
	public static PreviewData[] previewDatas = new PreviewData[3]; // preview objects


	/// <summary>
	/// Number of filled entries at the front of powerupCollectedLevelNameIds; only those are
	/// searched, saved and compacted.
	/// </summary>
	int powerupCollectedCount;

	int activatedObjectsCount;

	public const int STORY_STATE_STARTED = 0;

	public const int STORY_STATE_WORLD1_INTERLUDE = 5;

	public const int STORY_STATE_WORLD1_COMPLETE = 10;

	public const int STORY_STATE_WORLD2_STARTED = 12;

	public const int STORY_STATE_WORLD2_INTERLUDE = 15;

	public const int STORY_STATE_WORLD2_COMPLETE = 20;

	public const int STORY_STATE_WORLD3_STARTED = 22;

	public const int STORY_STATE_WORLD3_INTERLUDE = 25;

	public const int STORY_STATE_WORLD3_COMPLETE = 30;

	public const int STORY_STATE_WORLD4_STARTED = 32;

	public const int STORY_STATE_WORLD4_INTERLUDE = 35;

	public const int STORY_STATE_WORLD4_COMPLETE = 40;

	public const int STORY_STATE_WORLD5_STARTED = 42;

	public const int STORY_STATE_WORLD5_INTERLUDE = 45;

	public const int STORY_STATE_WORLD5_COMPLETE = 50;

	public const int STORY_STATE_WORLD6_STARTED = 52;

	public const int STORY_STATE_WORLD6_INTERLUDE = 55;

	public const int STORY_STATE_WORLD6_COMPLETE = 60;

	public const int STORY_STATE_GAME_ENDING1 = 100;

	public const int STORY_STATE_GAME_ENDING2 = 110;

	public int storyState;

	/// <summary>
	/// Banked counts per powerup index, the values written to the save; powerupCountPending holds
	/// pickups not yet banked.
	/// </summary>
	public int[] powerupCount = new int[20];

	public int[] powerupCountPending = new int[20];

	/// <summary>
	/// Each key is the level name followed by the object id, e.g. level "Reef" and id 7 give
	/// "Reef7"; checks compare case-insensitively, and at most 200 keys fit.
	/// </summary>
	string[] powerupCollectedLevelNameIds = new string[200];

	/// <summary>
	/// One entry per world index, each created in the constructor with its index.
	/// </summary>
	public PlayerProgressWorld[] pearlWorlds = new PlayerProgressWorld[25];

	bool[] visitedWorld = new bool[25];

	/// <summary>
	/// Uses the same name-plus-id keys as powerupCollectedLevelNameIds, capped at 1500 entries.
	/// </summary>
	string[] activatedObjectsLevelNameIds = new string[1500]; // keeps objects in the level from reactivating.

	/// <summary>
	/// Index 0 is set true by the constructor; DisguiseAcquiredCount skips it.
	/// </summary>
	bool[] disguiseAcquired = new bool[100];

	string[] disguiseLevelNameIds = new string[100];

	/// <summary>
	/// All 250 entries are saved and loaded regardless of how many are in use.
	/// </summary>
	int[] levelEditorUnlockIDs = new int[250];

	int[] levelEditorBallUnlockIDs = new int[60];

	/// <summary>
	/// Every world object is created up front so the methods below can index pearlWorlds directly;
	/// disguise 0 and world 0 start out unlocked.
	/// </summary>
	public PlayerProgress()
	{
		int w;
		for (w = 0; w < pearlWorlds.Length; w++)
		{
			pearlWorlds[w] = new PlayerProgressWorld(w);
		}
		DisguiseSetAcquired(0, true);
		visitedWorld[0] = true;
	}

	/// <summary>
	/// Counts worlds with a boss icon anywhere in the array, not the highest such index; e.g. icons
	/// in worlds 0 and 2 give 2.
	/// </summary>
	public int FurthestWorldCompleteCount()
	{
		int l;
		int w;
		l = 0;
		for (w = 0; w < pearlWorlds.Length; w++)
		{
			if (pearlWorlds[w].GotBossIcon())
			{
				l++;
			}
		}
		return l;
	}

	/// <summary>
	/// Sums banked counts only; pending pickups are not included.
	/// </summary>
	public int CurrentPowerupCountAvailable()
	{
		int l;
		int p;
		l = 0;
		for (p = 0; p < powerupCount.Length; p++)
		{
			l += powerupCount[p];
		}
		return l;
	}

	/// <summary>
	/// Checks all 100 slots including index 0, unlike DisguiseAcquiredCount.
	/// </summary>
	public int CurrentDisguiseCountAvailable()
	{
		int l;
		int i;
		l = 0;
		for (i = 0; i < disguiseAcquired.Length; i++)
		{
			if (disguiseAcquired[i])
			{
				l++;
			}
		}
		return l;
	}

	public int PearlCount()
	{
		return pearlCountTotal;
	}

	public void SetPearlCount(int newCount)
	{
		pearlCountTotal = newCount;
	}

	/// <summary>
	/// Takes MidGame.worldIndexMap as the current world; the overload below takes an explicit
	/// index.
	/// </summary>
	public int PearlCountWorld()
	{
		return pearlWorlds[MidGame.worldIndexMap].PearlCountWorld();
	}

	public int PearlCountWorld(int checkWorldIndex)
	{
		return pearlWorlds[checkWorldIndex].PearlCountWorld();
	}

	public int PearlCountMapLevel(string levelname)
	{
		return pearlWorlds[MidGame.worldIndexMap].PearlCountMapLevel(levelname);
	}

	public void SetPearlCountWorld(int newCount)
	{
		pearlWorlds[MidGame.worldIndexMap].SetPearlCount(newCount);
	}

	public void SetPearlCountWorldDebug(int newCount)
	{
		pearlWorlds[MidGame.worldIndexMap].SetPearlCountDebug(newCount);
	}

	public void SetPearlCountMapLevel(int newCount, string levelname)
	{
		pearlWorlds[MidGame.worldIndexMap].SetPearlCountMapLevel(newCount, levelname);
	}

	/// <summary>
	/// Adds to the pending pool without updating the world record, unlike PearlCountAdd.
	/// </summary>
	public void PearlAddPending(int pearlsAdd)
	{
		pearlCountPending += pearlsAdd;
	}

	/// <summary>
	/// Off the map, the whole running pending pool, not just pearlsAdd, is passed to the world for
	/// the current map file; e.g. pending 3 and an add of 2 make pending 5 and pass 5. On the map
	/// the pearls go straight to the banked total.
	/// </summary>
	public void PearlCountAdd(int pearlsAdd)
	{
		if (!MidGame.MapActive())
		{
			pearlCountPending += pearlsAdd;
			if (MidGame.CurrentMapNew() != null)
			{
				pearlWorlds[MidGame.worldIndexMap].AddPendingPearls(pearlCountPending, MidGame.CurrentMapNew().levelFileName);
			}
		}
		else
		{
			pearlCountTotal += pearlsAdd;
		}
	}

	public bool PendingPearls()
	{
		return pearlCountPending > 0;
	}

	/// <summary>
	/// Banks pending pearls into the total and, when a current map exists, into that map's world
	/// record; pending is zeroed either way.
	/// </summary>
	public void ConvertPendingPearls()
	{
		pearlCountTotal += pearlCountPending;
		if (MidGame.CurrentMapNew() != null)
		{
			pearlWorlds[MidGame.worldIndexMap].AddPearls(pearlCountPending, MidGame.CurrentMapNew().levelFileName);
		}
		pearlCountPending = 0;
	}

	public int PowerupCountGet(int index)
	{
		return powerupCount[index];
	}

	/// <summary>
	/// Banked plus pending for one index.
	/// </summary>
	public int PowerupCountGetAny(int index)
	{
		return powerupCount[index] + powerupCountPending[index];
	}

	public void PowerupCountSet(int index, int value)
	{
		powerupCount[index] = value;
	}

	/// <summary>
	/// Builds the same name-plus-id key as PowerupSave and compares it case-insensitively against
	/// the counted entries.
	/// </summary>
	public bool PowerupCheckSaved(int levelId, string levelName)
	{
		int i;
		string checksum;
		checksum = levelName + levelId;
		for (i = 0; i < powerupCollectedCount; i++)
		{
			if (string.Compare(powerupCollectedLevelNameIds[i], checksum, true) == 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns false when 200 keys are already stored or the key is present, and true after
	/// appending it at powerupCollectedCount.
	/// </summary>
	public bool PowerupSave(int levelId, string levelName)
	{
		int i;
		if (powerupCollectedCount < powerupCollectedLevelNameIds.Length)
		{
			string checksum = levelName + levelId;
			for (i = 0; i < powerupCollectedCount; i++)
			{
				if (string.Compare(powerupCollectedLevelNameIds[i], checksum, true) == 0)
				{
					return false;
				}
			}
			powerupCollectedLevelNameIds[powerupCollectedCount] = checksum;
			powerupCollectedCount++;
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Uses a case-sensitive substring test rather than the case-insensitive equality used
	/// elsewhere, so any key containing levelName matches.
	/// </summary>
	public bool PowerupLevelCheck(string levelName)
	{
		int i;
		for (i = 0; i < powerupCollectedCount; i++)
		{
			if (powerupCollectedLevelNameIds[i].Contains(levelName))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Marks every key containing levelName with a marker and counts them, compacts the list by
	/// shifting later keys back over each marker, then lowers the count. E.g. keys [A1, B2, A3]
	/// with levelName "A": markers at 0 and 2, compaction leaves B2 at 0 and blanks 1 and 2, and
	/// the count drops from 3 to 1.
	/// </summary>
	public void PowerupNPCClear(string levelName)
	{
		int i, clearCount;
		string clear;
		clearCount = 0;
		clear = "--1";
		for (i = 0; i < powerupCollectedCount; i++)
		{
			if (powerupCollectedLevelNameIds[i].Contains(levelName))
			{
				powerupCollectedLevelNameIds[i] = clear;
				clearCount++;
			}
		}
		for (i = 0; i < powerupCollectedCount; i++)
		{
			if (string.Compare(powerupCollectedLevelNameIds[i], clear, true) == 0)
			{
				FixPowerupCollectedLevelNameIds(i, clear);
			}
		}
		powerupCollectedCount -= clearCount;
	}

	/// <summary>
	/// When the next slot holds a real entry, it is moved back one place over the marker. If the
	/// next slot is also a marker, this recurses first. Once an empty slot follows, the run of
	/// markers ending here is blanked. At the last array index it is treated as followed by an
	/// empty slot.
	/// </summary>
	public void FixPowerupCollectedLevelNameIds(int startingIndex, string clearName)
	{
		if (startingIndex + 1 < powerupCollectedLevelNameIds.Length && powerupCollectedLevelNameIds[startingIndex + 1] != null && powerupCollectedLevelNameIds[startingIndex + 1].Length > 0)
		{
			if (string.Compare(powerupCollectedLevelNameIds[startingIndex + 1], clearName, true) == 0)
			{
				// Once the later run of markers is resolved, the next slot may hold a shifted key
				// or be blank, so this index is checked again.
				FixPowerupCollectedLevelNameIds(startingIndex + 1, clearName);
				FixPowerupCollectedLevelNameIds(startingIndex, clearName);
			}
			else
			{
				powerupCollectedLevelNameIds[startingIndex] = powerupCollectedLevelNameIds[startingIndex + 1];
				powerupCollectedLevelNameIds[startingIndex + 1] = clearName;
			}
		}
		else
		{
			int i;
			for (i = startingIndex; i >= 0 && string.Compare(powerupCollectedLevelNameIds[i], clearName, true) == 0; i--)
			{
				powerupCollectedLevelNameIds[i] = string.Empty;
			}
		}
	}

	/// <summary>
	/// Blanks every slot, not just the counted ones, so compaction sees empty slots past the end of
	/// the list.
	/// </summary>
	public void PowerupResetSaved()
	{
		int i;
		powerupCollectedCount = 0;
		for (i = 0; i < powerupCollectedLevelNameIds.Length; i++)
		{
			powerupCollectedLevelNameIds[i] = string.Empty;
		}
	}

	/// <summary>
	/// Always adds to pending, whatever the map state, unlike pearls and yellow balls.
	/// </summary>
	public void PowerupCountAdd(int index)
	{
		powerupCountPending[index]++;
	}

	public void PowerupCountUse(int index)
	{
		powerupCount[index]--;
	}

	public bool PendingPowerups()
	{
		int i;
		for (i = 0; i < powerupCountPending.Length; i++)
		{
			if (powerupCountPending[i] > 0)
			{
				return true;
			}
		}
		return false;
	}

	public void ClearPendingPowerup(int index)
	{
		powerupCountPending[index] = 0;
	}

	/// <summary>
	/// Banks one index's pending count and flags saveNeeded; returns false and leaves saveNeeded
	/// unchanged when nothing was pending.
	/// </summary>
	public bool ConvertPendingPowerup(int index)
	{
		if (powerupCountPending[index] > 0)
		{
			powerupCount[index] += powerupCountPending[index];
			powerupCountPending[index] = 0;
			saveNeeded = true;
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Same key and case-insensitive match as PowerupCheckSaved, logging when a match is found.
	/// </summary>
	public bool ActivatedObjectCheckSaved(int objLevelId, string levelName)
	{
		int i;
		string checksum;
		checksum = levelName + objLevelId;
		for (i = 0; i < activatedObjectsCount; i++)
		{
			if (string.Compare(activatedObjectsLevelNameIds[i], checksum, true) == 0)
			{
				Debug.Log("ActivatedObjectCheckSaved EXISTS " + objLevelId + " name: " + checksum);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Same rules as PowerupSave: false when 1500 keys are stored or the key already exists.
	/// </summary>
	public bool ActivatedObjectSave(int objLevelId, string levelName)
	{
		int i;
		if (activatedObjectsCount < activatedObjectsLevelNameIds.Length)
		{
			string checksum = levelName + objLevelId;
			for (i = 0; i < activatedObjectsCount; i++)
			{
				if (string.Compare(activatedObjectsLevelNameIds[i], checksum, true) == 0)
				{
					return false;
				}
			}
			Debug.Log("ActivatedObjectSave new " + objLevelId + " name: " + checksum + " count-max: " + activatedObjectsCount);
			activatedObjectsLevelNameIds[activatedObjectsCount] = checksum;
			activatedObjectsCount++;
			return true;
		}
		else
		{
			return false;
		}
	}

	public void ActivatedObjectResetSaved()
	{
		int i;
		activatedObjectsCount = 0;
		for (i = 0; i < activatedObjectsLevelNameIds.Length; i++)
		{
			activatedObjectsLevelNameIds[i] = string.Empty;
		}
	}

	public bool DisguiseAcquiredCheck(int index)
	{
		return disguiseAcquired[index];
	}

	public void DisguiseSetAcquired(int index, bool setBool)
	{
		disguiseAcquired[index] = setBool;
	}

	/// <summary>
	/// Only indices 1 to 37 are counted, so the starting disguise at 0 and any index from 38 up are
	/// excluded.
	/// </summary>
	public int DisguiseAcquiredCount()
	{
		int acquireCount;
		int i;
		acquireCount = 0;
		for (i = 1; i < 38; i++)
		{
			if (disguiseAcquired[i])
			{
				acquireCount++;
			}
		}
		return acquireCount;
	}

	public bool WorldVisitCheck(int index)
	{
		return visitedWorld[index];
	}

	public void WorldVisitSet(int index, bool setBool)
	{
		visitedWorld[index] = setBool;
	}

	#region yellow balls

	public int YellowBallCount()
	{
		return yellowBallCount;
	}

	public int YellowBallCountAll() // shows total yellow balls, including the pending balls
	{
		return yellowBallCount + yellowBallCountPending;
	}


	/// <summary>
	/// Takes from pending first and the rest from banked, clamped at 0. E.g. pending 3, banked 10,
	/// take 5 leaves pending 0 and banked 8; take 20 instead and banked ends at 0.
	/// </summary>
	public void YellowBallCountSubtractAll( int ballsTake)
	{
		if (yellowBallCountPending >= ballsTake)
		{
			yellowBallCountPending -= ballsTake;
		}
		else
		{
			ballsTake -= yellowBallCountPending;
			yellowBallCountPending= 0;
			yellowBallCount -= ballsTake;
			if (yellowBallCount < 0)
			{
				yellowBallCount = 0;
			}
		}
	}

	/// <summary>
	/// A negative ballsAdd subtracts. Each branch clamps only its own counter at 0, so a negative
	/// add off the map never reduces banked balls.
	/// </summary>
	public void YellowBallCountAdd(int ballsAdd)
	{
		if (!MidGame.MapActive())
		{
			yellowBallCountPending += ballsAdd;
			if ( yellowBallCountPending < 0)
			{
				yellowBallCountPending = 0;
			}
		}
		else
		{
			yellowBallCount += ballsAdd;
			if ( yellowBallCount < 0)
			{
				yellowBallCount = 0;
			}
		}
	}

	public bool PendingYellowBalls()
	{
		return yellowBallCountPending > 0;
	}

	public void ClearPendingYellowBalls()
	{
		yellowBallCountPending = 0;
	}

	public void ConvertPendingYellowBalls()
	{
		yellowBallCount += yellowBallCountPending;
		yellowBallCountPending = 0;
	}

	#endregion yellow balls


	/// <summary>
	/// Needs MidGame.CurrentMapNew() to be non-null for overworldName, and sets lastSaveDateTime to
	/// the current local time as a side effect. Lists are written as index_N attributes on child
	/// elements whose names LoadGameData expects. Only IOException is caught and logged.
	/// </summary>
	public void SaveGameData(XmlWriter writer)
	{
		try
		{
			writer.WriteStartElement("obj");
			writer.WriteAttributeString("overworldName", MidGame.CurrentMapNew().levelFileName);
			// Floats and the date use the invariant culture so the text does not depend on the
			// locale; MidGame.ParseFloat and ParseDateTime read them back.
			writer.WriteAttributeString("playTimeMinutes", playTimeMinutes.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("playTimeSecRemainder", playTimeSecRemainder.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("storyState", storyState.ToString());
			lastSaveDateTime = DateTime.Now;
			Debug.Log("lastSaveDateTime " + lastSaveDateTime.ToString());
			writer.WriteAttributeString("lastSaveTime", lastSaveDateTime.ToString(CultureInfo.InvariantCulture));

			// Pending pearls are saved as if banked, so a save made mid-level keeps them; pending
			// yellow balls and powerups are not written.
			int pearlCountTotalSave = pearlCountTotal + pearlCountPending;
			writer.WriteAttributeString("pearlCount", pearlCountTotalSave.ToString());
			writer.WriteAttributeString("currentWorldIndex", currentWorldIndex.ToString());
			writer.WriteAttributeString("currentAreaIndex", currentAreaIndex.ToString());
			writer.WriteAttributeString("yellowBallCount", yellowBallCount.ToString());

			int i;
			for (i = 0; i < pearlWorlds.Length; i++)
			{
				writer.WriteStartElement("world_" + i);
				pearlWorlds[i].SaveGameData(writer);
				writer.WriteEndElement();
			}
			writer.WriteStartElement("powerups");
			for (i = 0; i < powerupCount.Length; i++)
			{
				writer.WriteAttributeString("index_" + i, powerupCount[i].ToString());
			}
			writer.WriteEndElement();
			writer.WriteStartElement("powerupsSaved");
			writer.WriteAttributeString("count", powerupCollectedCount.ToString());
			for (i = 0; i < powerupCollectedCount; i++)
			{
				writer.WriteAttributeString("index_" + i, powerupCollectedLevelNameIds[i]);
			}
			writer.WriteEndElement();
			writer.WriteStartElement("activatedObjectsSaved");
			writer.WriteAttributeString("count", activatedObjectsCount.ToString());
			for (i = 0; i < activatedObjectsCount; i++)
			{
				writer.WriteAttributeString("index_" + i, activatedObjectsLevelNameIds[i]);
			}
			writer.WriteEndElement();
			writer.WriteStartElement("disguises");
			for (i = 0; i < disguiseAcquired.Length; i++)
			{
				writer.WriteAttributeString("index_" + i, disguiseAcquired[i].ToString());
				// Names are written only for indices covered by PigDisguise.DisguiseInfo;
				// LoadGameData reads only the index_ values.
				if (i < PigDisguise.DisguiseInfo.Length)
				{
					writer.WriteAttributeString("name_" + i, PigDisguise.DisguiseInfo[i].getName());
				}
			}
			writer.WriteEndElement();
			writer.WriteStartElement("worldVisit");
			for (i = 0; i < visitedWorld.Length; i++)
			{
				writer.WriteAttributeString("index_" + i, visitedWorld[i].ToString());
			}
			writer.WriteEndElement();
			writer.WriteStartElement("levelEditorUnlockIDs");
			// count holds the array length, not the number of unlocks.
			writer.WriteAttributeString("count", levelEditorUnlockIDs.Length.ToString());
			for (i = 0; i < levelEditorUnlockIDs.Length; i++)
			{
				writer.WriteAttributeString("index_" + i, levelEditorUnlockIDs[i].ToString());
			}
			writer.WriteEndElement();
			writer.WriteStartElement("levelEditorBallUnlockIDs");
			writer.WriteAttributeString("count", levelEditorBallUnlockIDs.Length.ToString());
			for (i = 0; i < levelEditorBallUnlockIDs.Length; i++)
			{
				writer.WriteAttributeString("index_" + i, levelEditorBallUnlockIDs[i].ToString());
			}
			writer.WriteEndElement();
			writer.WriteEndElement();
		}
		catch (System.IO.IOException e)
		{
			Debug.LogException(e);
		}
	}



	/// <summary>
	/// Fills only previewDatas[previewIndex] and leaves this instance's fields alone. loadValid is
	/// set last, so it turns true only if every attribute before it was present and parsed.
	/// </summary>
	public void LoadGameDataPreview(XmlNode gameData, int previewIndex)
	{
		
		previewDatas[previewIndex].playTimeMinutes = MidGame.ParseFloat(gameData.Attributes["playTimeMinutes"].Value);
		previewDatas[previewIndex].playTimeSecRemainder = MidGame.ParseFloat(gameData.Attributes["playTimeSecRemainder"].Value);
		previewDatas[previewIndex].storyState = int.Parse(gameData.Attributes["storyState"].Value);
		previewDatas[previewIndex].pearlCountTotal =int.Parse( gameData.Attributes["pearlCount"].Value);

		previewDatas[previewIndex].lastSaveDateTime = MidGame.ParseDateTime(gameData.Attributes["lastSaveTime"].Value);

		previewDatas[previewIndex].currentWorldIndex = int.Parse(gameData.Attributes["currentWorldIndex"].Value);
		previewDatas[previewIndex].currentAreaIndex = int.Parse(gameData.Attributes["currentAreaIndex"].Value);
		previewDatas[previewIndex].overworldName = gameData.Attributes["overworldName"].Value;
		previewDatas[previewIndex].loadValid = true;


	}

	/// <summary>
	/// Copies live fields instead of reading the file. The pearl total here leaves out pending
	/// pearls, while the saved pearlCount includes them.
	/// </summary>
	public void RefreshGameDataPreview(int previewIndex)
	{
		previewDatas[previewIndex].playTimeMinutes = playTimeMinutes;
		previewDatas[previewIndex].playTimeSecRemainder = playTimeSecRemainder;
		previewDatas[previewIndex].storyState = storyState;
		previewDatas[previewIndex].pearlCountTotal= pearlCountTotal;

		previewDatas[previewIndex].lastSaveDateTime = lastSaveDateTime;

		previewDatas[previewIndex].currentWorldIndex = currentWorldIndex;
		previewDatas[previewIndex].currentAreaIndex = currentAreaIndex;
		previewDatas[previewIndex].overworldName = MidGame.CurrentMapNew().levelFileName;
		previewDatas[previewIndex].loadValid = true;

	}

	/// <summary>
	/// Reads back the layout SaveGameData writes. Pending counters are not touched, and entries
	/// past the loaded counts in the two key lists keep their previous contents.
	/// </summary>
	public void LoadGameData(XmlNode gameData)
	{
		// Sets MidGame's current map name from overworldName, the map file name SaveGameData
		// stored.
		MidGame.staticMidGame.currentMapName = gameData.Attributes["overworldName"].Value;
		playTimeMinutes = MidGame.ParseFloat(gameData.Attributes["playTimeMinutes"].Value);
		playTimeSecRemainder = MidGame.ParseFloat(gameData.Attributes["playTimeSecRemainder"].Value);
		storyState = int.Parse(gameData.Attributes["storyState"].Value);
		Debug.Log(" print date time saved value: " + gameData.Attributes["lastSaveTime"].Value);
		
		lastSaveDateTime = MidGame.ParseDateTime(gameData.Attributes["lastSaveTime"].Value);
		Debug.Log("lastSaveDateTime " + lastSaveDateTime.ToString());
		pearlCountTotal = int.Parse(gameData.Attributes["pearlCount"].Value);
		currentWorldIndex = int.Parse(gameData.Attributes["currentWorldIndex"].Value);
		currentAreaIndex = int.Parse(gameData.Attributes["currentAreaIndex"].Value);
		yellowBallCount = int.Parse(gameData.Attributes["yellowBallCount"].Value);


		int i;
		for (i = 0; i < pearlWorlds.Length; i++)
		{
			// Each world reads its own world_N child; a missing child passes null to
			// PlayerProgressWorld.LoadGameData.
			XmlNode worldNode = gameData["world_" + i];
			pearlWorlds[i].LoadGameData(worldNode);
		}
		XmlNode powerupNode = gameData["powerups"];
		for (i = 0; i < powerupCount.Length; i++)
		{
			powerupCount[i] = int.Parse(powerupNode.Attributes["index_" + i].Value);
		}
		XmlNode powerupSavedNode = gameData["powerupsSaved"];
		powerupCollectedCount = int.Parse(powerupSavedNode.Attributes["count"].Value);
		for (i = 0; i < powerupCollectedCount; i++)
		{
			powerupCollectedLevelNameIds[i] = powerupSavedNode.Attributes["index_" + i].Value;
		}
		XmlNode activatedObjectsSavedNode = gameData["activatedObjectsSaved"];
		activatedObjectsCount = int.Parse(activatedObjectsSavedNode.Attributes["count"].Value);
		for (i = 0; i < activatedObjectsCount; i++)
		{
			activatedObjectsLevelNameIds[i] = activatedObjectsSavedNode.Attributes["index_" + i].Value;
		}
		XmlNode disguiseNode = gameData["disguises"];
		for (i = 0; i < disguiseAcquired.Length; i++)
		{
			disguiseAcquired[i] = bool.Parse(disguiseNode.Attributes["index_" + i].Value);
		}
		XmlNode visitNode = gameData["worldVisit"];
		for (i = 0; i < visitedWorld.Length; i++)
		{
			visitedWorld[i] = bool.Parse(visitNode.Attributes["index_" + i].Value);
		}
		XmlNode unlockIDs = gameData["levelEditorUnlockIDs"];
		int unlockIdsCount = int.Parse(unlockIDs.Attributes["count"].Value);
		for (i = 0; i < levelEditorUnlockIDs.Length; i++)
		{
			levelEditorUnlockIDs[i] = int.Parse(unlockIDs.Attributes["index_" + i].Value);
		}
		XmlNode unlockBallIDsXml = gameData["levelEditorBallUnlockIDs"];
		int unlockBallIdsCount = int.Parse(unlockBallIDsXml.Attributes["count"].Value);
		for (i = 0; i < levelEditorBallUnlockIDs.Length; i++)
		{
			levelEditorBallUnlockIDs[i] = int.Parse(unlockBallIDsXml.Attributes["index_" + i].Value);
		}
	}
}
