/*
 * Keeps one world's saved progress: per-level records, map nodes, pearl totals, a boss-icon flag,
 * and fixed slots for disguises and powerups shown on the HUD. Levels and nodes sit in 1000-slot
 * arrays. AddLevel and AddWorldNode fill the first empty slot, and furthestLevelIndex and
 * furthestWorldNodeIndex mark one past the last slot filled. Lookups, saving and loading all use
 * these bounds. The pearl total is built from a live count, an amount pending until the next save,
 * and a debug override that applies when it is 0 or more. SaveGameData and LoadGameData use the
 * same XML element and attribute names and hand each entry to its own SaveGameData or
 * LoadGameData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public sealed class PlayerProgressWorld
{
	/// <summary>
	/// Sets every disguise and powerup slot to inactive with unset indexes, so the Add methods
	/// treat all of them as free.
	/// </summary>
	public PlayerProgressWorld(int index)
	{
		this.worldIndex = index;
		for (int i = 0; i < this.disguiseList.Length; i++)
		{
			this.disguiseList[i].worldIndex = -1;
			this.disguiseList[i].areaIndex = -1;
			this.disguiseList[i].type = -1;
			this.disguiseList[i].myID = string.Empty;
			this.disguiseList[i].active = 0;
			this.disguiseList[i].isAquired = 0;
		}
		this.disguiseCounter = 0;
		for (int i = 0; i < this.powerupList.Length; i++)
		{
			this.powerupList[i].worldIndex = -1;
			this.powerupList[i].areaIndex = -1;
			this.powerupList[i].type = -1;
			this.powerupList[i].myID = string.Empty;
			this.powerupList[i].active = 0;
			this.powerupList[i].isAquired = 0;
		}
		this.powerupCounter = 0;
		// invalidObj is shared by all instances; FindPowerupDisguise returns it on a miss, and
		// callers take its active value of 0 to mean "not found".
		PlayerProgressWorld.invalidObj.active = 0;
	}

	public bool GotBossIcon()
	{
		return this.gotBossIcon;
	}

	public void SetBossIcon()
	{
		this.gotBossIcon = true;
	}

	/// <summary>
	/// The key joins the object id and the level name, e.g. 7 and "Beach" give "7Beach", and it is
	/// matched without regard to case. If no active slot has that key, the first inactive slot is
	/// filled and powerupCounter goes up. If all 50 slots are active, nothing changes.
	/// </summary>
	public void AddPowerup(int setWorld, int setArea, int setType, int objLevelId, string levelName)
	{
		if (this.FindPowerupDisguise(this.powerupList, objLevelId + levelName).active == 0)
		{
			for (int i = 0; i < this.powerupList.Length; i++)
			{
				if (this.powerupList[i].active == 0)
				{
					UnityEngine.Debug.Log("ProgressWorld - AddPowerup " + objLevelId + levelName);
					this.powerupList[i].worldIndex = setWorld;
					this.powerupList[i].areaIndex = setArea;
					this.powerupList[i].type = setType;
					this.powerupList[i].myID = objLevelId + levelName;
					this.powerupList[i].isAquired = 0;
					this.powerupList[i].active = 1;
					this.powerupCounter++;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Works the same way as AddPowerup, but over the 15 disguise slots and disguiseCounter.
	/// </summary>
	public void AddDisguise(int setWorld, int setArea, int setType, int objLevelId, string levelName)
	{
		if (this.FindPowerupDisguise(this.disguiseList, objLevelId + levelName).active == 0)
		{
			for (int i = 0; i < this.disguiseList.Length; i++)
			{
				if (this.disguiseList[i].active == 0)
				{
					UnityEngine.Debug.Log("ProgressWorld - AddDisguise " + objLevelId + levelName);
					this.disguiseList[i].worldIndex = setWorld;
					this.disguiseList[i].areaIndex = setArea;
					this.disguiseList[i].type = setType;
					this.disguiseList[i].myID = objLevelId + levelName;
					this.disguiseList[i].isAquired = 0;
					this.disguiseList[i].active = 1;
					this.disguiseCounter++;
					break;
				}
			}
		}
	}

	/// <summary>
	/// HUDObjTracker is a struct, so the result is a copy and editing it does not change the list.
	/// </summary>
	public PlayerProgressWorld.HUDObjTracker FindPowerupDisguise(PlayerProgressWorld.HUDObjTracker[] objList, string checkName)
	{
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].active != 0 && string.Compare(objList[i].myID, checkName, true) == 0)
			{
				return objList[i];
			}
		}
		return PlayerProgressWorld.invalidObj;
	}

	public PlayerProgressLevel FindLevel(string checkName)
	{
		for (int i = 0; i < this.levels.Length; i++)
		{
			if (this.levels[i] != null && string.Compare(this.levels[i].levelName, checkName, true) == 0)
			{
				return this.levels[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Only scans up to furthestLevelIndex and compares names case-sensitively, so it can miss a
	/// differently cased name that FindLevel would find.
	/// </summary>
	public PlayerProgressLevel FindLevelQuick(string checkName)
	{
		for (int i = 0; i < this.furthestLevelIndex; i++)
		{
			if (this.levels[i] != null && string.Equals(this.levels[i].levelName, checkName))
			{
				return this.levels[i];
			}
		}
		return null;
	}

	/// <summary>
	/// From levels whose pearls are not yet won and whose clamIdLevel is 0 or more, picks the one
	/// with the smallest clamNum; on a tie the earlier slot wins. The starting bound is 1000, so a
	/// clamNum of 1000 or more is never picked. Returns null if no level qualifies.
	/// </summary>
	public PlayerProgressLevel FindNextClamNeeded()
	{
		PlayerProgressLevel result = null;
		int lowestClamNum = this.levels.Length;
		for (int i = 0; i < this.levels.Length; i++)
		{
			if (this.levels[i] != null && !this.levels[i].pearlsWon)
			{
				if (this.levels[i].clamIdLevel > -1)
				{
					if (this.levels[i].clamNum < lowestClamNum)
					{
						lowestClamNum = this.levels[i].clamNum;
						result = this.levels[i];
					}
				}
			}
		}
		return result;
	}

	public void GetAllLevelsGoldMedals()
	{
		for (int i = 0; i < this.levels.Length; i++)
		{
			if (this.levels[i] != null && this.levels[i].clamIdLevel != -1 && this.levels[i].clamType != 1)
			{
				this.levels[i].medalWon = MenuWinScreen.MEDAL_GOLD;
			}
		}
	}

	/// <summary>
	/// Walks the level names the game lists for this world, not the stored array. A listed level
	/// that is not recorded, or has no clam id, fails the check. Levels with clamType 1 skip the
	/// gold test unless testGold is true.
	/// </summary>
	public bool AllLevelsGoldCheck(bool testGold)
	{
		List<string> progressLevels = PigEatBallGame.staticThis.GetProgressLevels(this.worldIndex);
		for (int i = 0; i < progressLevels.Count; i++)
		{
			PlayerProgressLevel playerProgressLevel = this.FindLevelQuick(progressLevels[i]);
			if (playerProgressLevel == null || playerProgressLevel.clamIdLevel == -1)
			{
				return false;
			}
			if (playerProgressLevel.clamType != 1 || testGold)
			{
				if (playerProgressLevel.medalWon != MenuWinScreen.MEDAL_GOLD)
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Uses the stored levels, so a missing level does not fail this check. Only levels with
	/// clamNum below maxCountTest are tested; e.g. with maxCountTest 5, levels with clamNum 5 and
	/// up are ignored.
	/// </summary>
	public bool AllLevelsGoldCheck(bool testGold, int maxCountTest)
	{
		for (int i = 0; i < this.levels.Length; i++)
		{
			if (this.levels[i] != null && this.levels[i].clamIdLevel != -1)
			{
				if (this.levels[i].clamType != 1 || testGold)
				{
					if (this.levels[i].clamNum < maxCountTest && this.levels[i].medalWon != MenuWinScreen.MEDAL_GOLD)
					{
						return false;
					}
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Returns the highest clamNum plus one, minus the number of clamType 1 levels. For example, a
	/// highest clamNum of 9 and two clamType 1 levels give 9+1-2 = 8. With no levels it returns 1.
	/// </summary>
	public int PearlMaxCheck()
	{
		int highestClamNum = 0;
		int clamType1Count = 0;
		for (int i = 0; i < this.levels.Length; i++)
		{
			if (this.levels[i] != null)
			{
				if (this.levels[i].clamType == 1)
				{
					clamType1Count++;
				}
				if (this.levels[i].clamNum > highestClamNum)
				{
					highestClamNum = this.levels[i].clamNum;
				}
			}
		}
		return highestClamNum + 1 - clamType1Count;
	}

	public int PearlCountMapLevel(string currentLevelName)
	{
		PlayerProgressLevel playerProgressLevel = this.FindLevel(currentLevelName);
		if (playerProgressLevel != null)
		{
			return playerProgressLevel.mapPearlsCollected;
		}
		return 0;
	}

	public PlayerProgressWorldNode FindWorldNode(string levelName_id)
	{
		for (int i = 0; i < this.worldNodes.Length; i++)
		{
			if (this.worldNodes[i] != null && string.Compare(this.worldNodes[i].levelName_id, levelName_id, true) == 0)
			{
				return this.worldNodes[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Does nothing if the name already exists (matched without regard to case) or if all 1000
	/// slots are full.
	/// </summary>
	public void AddLevel(string checkName, int containingAreaType, int clamIdlLevelNew, int clamNumNew, int clamTypeNew)
	{
		if (this.FindLevel(checkName) == null)
		{
			for (int i = 0; i < this.levels.Length; i++)
			{
				if (this.levels[i] == null)
				{
					UnityEngine.Debug.Log("ProgressWorld - AddLevel " + checkName);
					// Save and load only touch slots below this bound, so it must cover every
					// level created.
					this.furthestLevelIndex = i + 1;
					this.levels[i] = new PlayerProgressLevel();
					this.levels[i].levelName = checkName;
					this.levels[i].areaType = containingAreaType;
					this.levels[i].clamIdLevel = clamIdlLevelNew;
					this.levels[i].clamNum = clamNumNew;
					this.levels[i].clamType = clamTypeNew;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Returns null both when the id already exists and when no slot is free, so null does not mean
	/// the node is absent.
	/// </summary>
	public PlayerProgressWorldNode AddWorldNode(string levelName_id)
	{
		if (this.FindWorldNode(levelName_id) == null)
		{
			for (int i = 0; i < this.worldNodes.Length; i++)
			{
				if (this.worldNodes[i] == null)
				{
					this.furthestWorldNodeIndex = i + 1;
					this.worldNodes[i] = new PlayerProgressWorldNode();
					this.worldNodes[i].levelName_id = levelName_id;
					return this.worldNodes[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Counts one pearl for each distinct clamIdLevel among levels whose pearls are won. After the
	/// flags are cleared, each counted level marks every level with the same clam id. For example,
	/// won levels with clam ids 2, 2 and 5 give 2.
	/// </summary>
	public int PearlCountWorld()
	{
		int wonPearlCount = 0;
		for (int i = 0; i < this.levels.Length; i++)
		{
			if (this.levels[i] != null)
			{
				this.levels[i].tempCounted = false;
			}
		}
		int wonClamId = 0;
		for (int j = 0; j < this.levels.Length; j++)
		{
			if (this.levels[j] != null && !this.levels[j].tempCounted && this.levels[j].pearlsWon)
			{
				wonPearlCount++;
				wonClamId = this.levels[j].clamIdLevel;
				this.levels[j].tempCounted = true;
				for (int k = 0; k < this.levels.Length; k++)
				{
					if (this.levels[k] != null)
					{
						if (this.levels[k].clamIdLevel == wonClamId)
						{
							this.levels[k].tempCounted = true;
						}
					}
				}
			}
		}
		this.pearlCount = wonPearlCount;
		// When the debug override is 0 or more, it replaces the computed count, both in pearlCount
		// and in the returned value.
		if (this.pearlCountDebug > -1)
		{
			this.pearlCount = this.pearlCountDebug;
		}
		return this.pearlCount;
	}

	/// <summary>
	/// Gives the same result as PearlCountMapLevel: 0 for an unknown name.
	/// </summary>
	public int PearlCountLevelCheck(string checkName)
	{
		PlayerProgressLevel playerProgressLevel = this.FindLevel(checkName);
		if (playerProgressLevel != null)
		{
			return playerProgressLevel.mapPearlsCollected;
		}
		return 0;
	}

	/// <summary>
	/// The next PearlCountWorld call overwrites this value.
	/// </summary>
	public void SetPearlCount(int newCount)
	{
		this.pearlCount = newCount;
	}

	public void SetPearlCountDebug(int newCount)
	{
		this.pearlCountDebug = newCount;
	}

	public void SetPearlCountMapLevel(int newCount, string checkName)
	{
		PlayerProgressLevel playerProgressLevel = this.FindLevel(checkName);
		if (playerProgressLevel != null)
		{
			playerProgressLevel.mapPearlsCollected = newCount;
		}
	}

	/// <summary>
	/// The pending amount is added to the world total only in SaveGameData's output. AddPearls
	/// clears it.
	/// </summary>
	public void AddPendingPearls(int newPearls, string checkName)
	{
		this.pearlCountPendingDuringSave += newPearls;
		PlayerProgressLevel playerProgressLevel = this.FindLevel(checkName);
		if (playerProgressLevel != null)
		{
			playerProgressLevel.AddPendingPearls(newPearls);
		}
	}

	/// <summary>
	/// Adds the pearls to the live total, and also to the debug override when it is on. The world's
	/// pending amount is then cleared, even if no level matches the name.
	/// </summary>
	public void AddPearls(int newPearls, string checkName)
	{
		if (this.pearlCountDebug > -1)
		{
			this.pearlCountDebug += newPearls;
		}
		this.pearlCount += newPearls;
		UnityEngine.Debug.Log("AddPearls, map level " + checkName);
		PlayerProgressLevel playerProgressLevel = this.FindLevel(checkName);
		if (playerProgressLevel != null)
		{
			playerProgressLevel.AddPearls(newPearls);
		}
		this.pearlCountPendingDuringSave = 0;
	}

	/// <summary>
	/// Also returns false for a name with no recorded level.
	/// </summary>
	public bool CheckPearlWon(string checkName)
	{
		PlayerProgressLevel playerProgressLevel = this.FindLevel(checkName);
		return playerProgressLevel != null && playerProgressLevel.pearlsWon;
	}

	public bool CheckNodeUnlocked(string levelName_id)
	{
		PlayerProgressWorldNode playerProgressWorldNode = this.FindWorldNode(levelName_id);
		return playerProgressWorldNode != null && playerProgressWorldNode.unlockedNode;
	}

	/// <summary>
	/// Writes levelsPlayed (the bound, pearl total, boss flag and one child per level slot below
	/// the bound), then all 15 disguise slots, then the world nodes below their bound. Powerup
	/// slots are not written. Only IOException is caught and logged.
	/// </summary>
	public void SaveGameData(XmlWriter writer)
	{
		try
		{
			writer.WriteStartElement("levelsPlayed");
			writer.WriteAttributeString("furthestLevelIndex", this.furthestLevelIndex.ToString());
			// The saved total includes pending pearls; e.g. 10 counted plus 3 pending writes 13.
			int savedPearlCount = this.pearlCountPendingDuringSave + this.pearlCount;
			writer.WriteAttributeString("pearlCount", savedPearlCount.ToString());
			writer.WriteAttributeString("gotBossIcon", this.gotBossIcon.ToString());
			for (int i = 0; i < this.levels.Length; i++)
			{
				if (i >= this.furthestLevelIndex)
				{
					break;
				}
				writer.WriteStartElement("levels_" + i);
				this.levels[i].SaveGameData(writer);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			writer.WriteStartElement("disguisesSeen");
			for (int i = 0; i < this.disguiseList.Length; i++)
			{
				writer.WriteStartElement("disguiseList_" + i);
				this.disguiseList[i].SaveGameData(writer);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			writer.WriteStartElement("worldNodesInfo");
			writer.WriteAttributeString("furthestWorldNodeIndex", this.furthestWorldNodeIndex.ToString());
			for (int i = 0; i < this.worldNodes.Length; i++)
			{
				if (i >= this.furthestWorldNodeIndex)
				{
					break;
				}
				writer.WriteStartElement("worldNodes_" + i);
				this.worldNodes[i].SaveGameData(writer);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
		catch (IOException exception)
		{
			UnityEngine.Debug.LogException(exception);
		}
	}

	/// <summary>
	/// Reads back the names SaveGameData writes. The loaded pearlCount already includes what was
	/// pending when the game was saved. Empty level and node slots below the saved bounds are
	/// created before they are filled; slots at or above the bounds keep their current contents.
	/// Powerups are not loaded. A missing element or an unparsable value throws, because nothing
	/// here catches.
	/// </summary>
	public void LoadGameData(XmlNode gameData)
	{
		XmlNode xmlNode = gameData["levelsPlayed"];
		this.pearlCount = int.Parse(xmlNode.Attributes["pearlCount"].Value);
		this.gotBossIcon = bool.Parse(xmlNode.Attributes["gotBossIcon"].Value);
		this.furthestLevelIndex = int.Parse(xmlNode.Attributes["furthestLevelIndex"].Value);
		for (int i = 0; i < this.furthestLevelIndex; i++)
		{
			XmlNode levelNode = xmlNode["levels_" + i];
			if (this.levels[i] == null)
			{
				this.levels[i] = new PlayerProgressLevel();
			}
			this.levels[i].LoadGameData(levelNode);
		}
		XmlNode disguisesNode = gameData["disguisesSeen"];
		for (int i = 0; i < this.disguiseList.Length; i++)
		{
			XmlNode disguiseNode = disguisesNode["disguiseList_" + i];
			this.disguiseList[i].LoadGameData(disguiseNode);
		}
		XmlElement xmlElement = gameData["worldNodesInfo"];
		this.furthestWorldNodeIndex = int.Parse(xmlElement.Attributes["furthestWorldNodeIndex"].Value);
		for (int i = 0; i < this.furthestWorldNodeIndex; i++)
		{
			XmlElement worldNodeElement = xmlElement["worldNodes_" + i];
			if (this.worldNodes[i] == null)
			{
				this.worldNodes[i] = new PlayerProgressWorldNode();
			}
			this.worldNodes[i].LoadGameData(worldNodeElement);
		}
	}

	/// <summary>
	/// The XML element name comes from the slot index, e.g. levels_0, so an entry's position is
	/// saved with it.
	/// </summary>
	public PlayerProgressLevel[] levels = new PlayerProgressLevel[1000];

	public PlayerProgressWorldNode[] worldNodes = new PlayerProgressWorldNode[1000];

	private int worldIndex;

	public int furthestLevelIndex;

	public int furthestWorldNodeIndex;

	public int pearlCount;

	/// <summary>
	/// -1 turns the override off; AddPearls only adds to it while it is 0 or more.
	/// </summary>
	public int pearlCountDebug = -1;

	/// <summary>
	/// Pearls added through AddPendingPearls and not yet cleared by AddPearls.
	/// </summary>
	private int pearlCountPendingDuringSave;

	private bool gotBossIcon;

	private static PlayerProgressWorld.HUDObjTracker invalidObj;

	public const int MAX_HUD_DISGUISES = 15;

	public PlayerProgressWorld.HUDObjTracker[] disguiseList = new PlayerProgressWorld.HUDObjTracker[15];

	public int disguiseCounter;

	public const int MAX_HUD_POWERUPS = 50;

	public PlayerProgressWorld.HUDObjTracker[] powerupList = new PlayerProgressWorld.HUDObjTracker[50];

	public int powerupCounter;

	/// <summary>
	/// A value type that tracks one HUD object. active 0 marks a free slot. objType is saved and
	/// loaded, but the Add methods never set it.
	/// </summary>
	public struct HUDObjTracker
	{
		public void SaveGameData(XmlWriter writer)
		{
			try
			{
				writer.WriteAttributeString("worldIndex", this.worldIndex.ToString());
				writer.WriteAttributeString("areaIndex", this.areaIndex.ToString());
				writer.WriteAttributeString("type", this.type.ToString());
				writer.WriteAttributeString("myID", this.myID);
				writer.WriteAttributeString("isAquired", this.isAquired.ToString());
				writer.WriteAttributeString("objType", this.objType.ToString());
				writer.WriteAttributeString("active", this.active.ToString());
			}
			catch (IOException exception)
			{
				UnityEngine.Debug.LogException(exception);
			}
		}

		public void LoadGameData(XmlNode gameData)
		{
			this.worldIndex = int.Parse(gameData.Attributes["worldIndex"].Value);
			this.areaIndex = int.Parse(gameData.Attributes["areaIndex"].Value);
			this.type = int.Parse(gameData.Attributes["type"].Value);
			this.myID = gameData.Attributes["myID"].Value;
			this.isAquired = int.Parse(gameData.Attributes["isAquired"].Value);
			this.objType = int.Parse(gameData.Attributes["objType"].Value);
			this.active = int.Parse(gameData.Attributes["active"].Value);
		}

		public int worldIndex;

		public int areaIndex;

		public int type;

		public string myID;

		public int isAquired;

		public int objType;

		public int active;
	}
}
