/*
 * Saves and restores game state as XML: per-slot adventure saves, an editor save, options and
 * playlists. Each save builds its XML in a MemoryStream and passes the bytes to
 * PigEatBallGame.Storage along with a container index. Each load starts a Storage.Load, and a
 * matching callback parses the returned bytes and sets a flag such as gameDataLoaded,
 * optionsDataLoaded or previewsLoaded that other code can check. A normal launch (launchLevelType
 * NONE) uses the slot in MenuNewGameAdventure.gameFileIndex with container 0; any other launch
 * type uses the editor file with container -1. The same part also holds the per-frame Update,
 * which runs deferred loading steps, queued mesh builds, input and attract mode, plus the
 * letterbox, dead-zone and module-map drawing helpers.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.Analytics;
using Rewired;
using I2.Loc;

public sealed partial class MidGame : PigGameBase
{
	/// <summary>
	/// Checks the full path on disk first; only if that fails does it ask levelsBundle, and then by
	/// file name alone with the directory stripped. For example, a missing "Levels/foo.xml" is
	/// looked up as "foo.xml".
	/// </summary>
	static bool LevelFileExists(string loadFileStr)
	{
		if (verboseLog)
		{
			Debug.Log(" LevelFileExists pre* Levels Folder: " + loadFileStr);
		}
		bool levelExists = false;
		levelExists = File.Exists(loadFileStr);
		if (verboseLog)
		{
			Debug.Log(" LevelFileExists handle exists: " + levelExists);
		}

		if (!levelExists)
		{
			if (verboseLog)
			{
				Debug.Log(" LevelFileExists pre* Resources Folder: " + loadFileStr);
			}

			levelExists = levelsBundle.Contains(Path.GetFileName(loadFileStr));

			if (verboseLog)
			{
				Debug.Log(" LevelFileExists handle_test.");
				Debug.Log(" LevelFileExists handle pre check.");
			}
		}

		return levelExists;
	}

	public bool SinglePlayerNotEditor()
	{
		// True only for a normal, non-editor launch in the single-player campaign.
		return launchLevelType == LAUNCH_TYPE.NONE && gameCampaign == GAME_CAMPAIGN.SINGLE_PLAYER;
	}

	/// <summary>
	/// Deletes the selected slot's save, which also marks its preview invalid and clears
	/// mainGameStarted, then puts the map, easy-mode counter, progress, players and disguise back
	/// to a new-game state.
	/// </summary>
	public void FullGameDataReset()
	{
		Debug.Log("FullGameDataReset");
		DeleteGameData();
		currentMapName = "tennis_courts_a";
		easyModeRepeatUseCount = 0;
		playerProgress = new PlayerProgress();
		ResetPlayers();
		mapDisguiseType = 0;
		AssignNewDisguise(0, 0, -1);
	}

	/// <summary>
	/// Does the same reset for an explicit slot index, and calls NewMapPlayerIfNeeded before
	/// ResetPlayers.
	/// </summary>
	public void FullGameDataResetAlt(int dataToReset)
	{
		Debug.Log("FullGameDataReset");
		DeleteGameData(dataToReset);
		currentMapName = "tennis_courts_a";
		easyModeRepeatUseCount = 0;
		playerProgress = new PlayerProgress();
		NewMapPlayerIfNeeded();
		ResetPlayers();
		mapDisguiseType = 0;
		AssignNewDisguise(0, 0, -1);
	}

	public static bool DemoMapLevel()
	{
		// Case-sensitive substring match on the current level's file name; CakePalaceLevel below
		// works the same way with "king".
		return CurrentLevel().levelFileName.Contains("demo");
	}

	public static bool CakePalaceLevel()
	{
		return CurrentLevel().levelFileName.Contains("king");
	}

	public static string UpdateSavePath(string checkName)
	{
		// Returns its argument unchanged. The delete, save and load paths that adjust their file
		// name route it through here.
		return checkName;
	}

	public void DeleteGameDataEditor()
	{
		// Always targets the editor file in container -1, whatever the current launch type.
		string savePath = UpdateSavePath (saveGameFileNameEditor);

		Debug.Log("DeleteGameData" + savePath);
		PigEatBallGame.Storage.Delete (-1, savePath, null);
	}

	public void DeleteGameData()
	{
		DeleteGameData (MenuNewGameAdventure.gameFileIndex);
	}

	/// <summary>
	/// dataToReset must be a valid index into both saveGameFileNames and
	/// PlayerProgress.previewDatas. A normal launch deletes that slot from container 0; any other
	/// launch deletes the editor file from container -1 and ignores the index.
	/// </summary>
	public void DeleteGameData(int dataToReset)
	{
		string saveFile;
		int container = -1;

		if(launchLevelType == LAUNCH_TYPE.NONE)
		{
			saveFile = saveGameFileNames[dataToReset];
			container = 0;
		}
		else
		{
			saveFile = saveGameFileNameEditor;
		}

		saveFile = UpdateSavePath (saveFile);
		Debug.Log("DeleteGameData" + saveFile);
		PigEatBallGame.Storage.Delete (container, saveFile, null);

		if(launchLevelType == LAUNCH_TYPE.NONE)
		{
			// Only slot saves have a preview, so only they get a fresh entry marked invalid, which
			// makes the slot read as empty.
			PlayerProgress.previewDatas[dataToReset] = new PlayerProgress.PreviewData();
			PlayerProgress.previewDatas[dataToReset].loadValid = false;
		}
		
		mainGameStarted = false;
	}

	void SaveGameDataIfNeeded()
	{
		// saveNeeded lets callers mark data dirty and have one write happen here later.
		if (saveNeeded)
		{
			SaveGameData();
		}
	}

	public void SaveGameData()
	{
		// The flag is cleared before the demo check, so in demo mode a pending save is dropped
		// rather than kept for later.
		saveNeeded = false;
		if (isDemoMode)
		{
			return;
		}

		string saveFileToSaveTo;
		int container = -1;
		// saves to the file of the index the player selected
		if (launchLevelType == LAUNCH_TYPE.NONE)
        {
			saveFileToSaveTo = saveGameFileNames[MenuNewGameAdventure.gameFileIndex];
			container = 0;
		}
        else
        {
			saveFileToSaveTo = saveGameFileNameEditor;
        }

		saveFileToSaveTo = UpdateSavePath (saveFileToSaveTo);

		Debug.Log("SaveGameData " + saveFileToSaveTo + " file index " + MenuNewGameAdventure.gameFileIndex);

		//buffer save
		MemoryStream outStream = new MemoryStream();
		// The layout is a gamesave root with attributes plus currentMap, mapPlayer and
		// playerProgress sections. The loaders read an obj child under each section, and the two
		// WriteEndElement calls after each section close that child and then the section. Close
		// finishes the still-open root.
		XmlWriter writer = XmlWriter.Create(outStream);
		writer.WriteStartElement("gamesave");
		// Invariant culture keeps the decimal separator the same in every locale, so the loaders
		// can compare the version number.
		writer.WriteAttributeString("saveVersion", saveVersion.ToString(CultureInfo.InvariantCulture));
		writer.WriteAttributeString("levelFileName", CurrentMapNew().levelFileName);
		writer.WriteAttributeString("currentWorldId", worldIndexMap.ToString());
		writer.WriteAttributeString("easyModeUseCount", easyModeRepeatUseCount.ToString());

		writer.WriteStartElement("currentMap");
		currentMapNew.SaveGameData(writer);
		writer.WriteEndElement();

		writer.WriteEndElement();

		writer.WriteStartElement("mapPlayer");
		mapPlayerNew.SaveGameData(writer);
		writer.WriteEndElement();

		writer.WriteEndElement();



		writer.WriteStartElement("playerProgress");
		// Current world and area indices are copied into progress just before it is written, so
		// the saved preview shows where the player is now.
		playerProgress.currentWorldIndex = worldIndexMap;
		playerProgress.currentAreaIndex = areaIndexMap;
		playerProgress.SaveGameData(writer);
		writer.WriteEndElement();
		writer.WriteEndElement();

		writer.Flush();
		writer.Close();

		// A normal launch passes the slot index as the callback parameter. An editor save passes
		// -1, which tells OnSavedGameData to skip the preview refresh. Stats are stored after
		// every save request.
		PigEatBallGame.Storage.Save(container, saveFileToSaveTo, outStream.ToArray(), OnSavedGameData, (launchLevelType == LAUNCH_TYPE.NONE ? MenuNewGameAdventure.gameFileIndex : -1));
		PigEatBallGame.Stats.StoreStats();
	}

	void OnSavedGameData(byte[] data, object param)
	{

		// param is the boxed int passed as the last argument to Storage.Save.
		int previewIndex = (int)param;
		if(previewIndex != -1)
		{
			playerProgress.RefreshGameDataPreview(previewIndex);		
		}

	}

	public void SaveOptionsData()
	{
		// Options always go to container -1 and skip UpdateSavePath, so they are shared by every
		// slot and launch type.
		Debug.Log("SaveOptionsData " + saveOptionsFileName);

		LocalizationManager.Save ();

		MemoryStream outStream = new MemoryStream();
		XmlWriter writer = XmlWriter.Create(outStream);
		writer.WriteStartElement("options");
		writer.WriteAttributeString("saveVersion", saveVersion.ToString(CultureInfo.InvariantCulture));
		writer.WriteAttributeString("musicVolume", musicVolume.ToString(CultureInfo.InvariantCulture));
		writer.WriteAttributeString("sfxVolume", SoundManager.sfxVolume.ToString(CultureInfo.InvariantCulture));
		writer.WriteAttributeString("barfSfxVolume", SoundManager.barfSfxVolume.ToString(CultureInfo.InvariantCulture));
		writer.WriteAttributeString("mouseSensitivity", mouseSensitivity.ToString(CultureInfo.InvariantCulture));
		// bool.ToString writes "True" or "False", which bool.Parse in OnOptionsDataLoaded reads
		// back.
		writer.WriteAttributeString("drawDottedLine", drawDottedLine.ToString());
		writer.WriteAttributeString("difficulty", difficulty.ToString(CultureInfo.InvariantCulture));
		writer.WriteAttributeString("gameplaySpeedIndex", gameplaySpeedIndex.ToString());
		writer.WriteAttributeString("symbolScale", PigSymbol.symbolExtraSizeIndex.ToString());
			
		writer.WriteAttributeString ("controllerVibration", controllerVibration.ToString());
		writer.WriteAttributeString ("cameraShake", cameraShakeActive.ToString());
		writer.WriteAttributeString ("drawBackgroundArt", drawBackgroundArt.ToString());
		writer.WriteAttributeString ("showHints", showHints.ToString());
		writer.WriteAttributeString ("showHintsTimerLen", showHintsTimerLen.ToString());
		writer.WriteAttributeString ("colorBlindSymbols", colorBlindSymbols.ToString());
		writer.WriteAttributeString ("showButtonPrompts", showButtonPrompts.ToString());
		writer.WriteAttributeString ("showBaconBits", showBaconBits.ToString());

		writer.WriteAttributeString ("botsActive", botsActive.ToString());
		writer.WriteAttributeString ("showHUDcapture", showHUDcapture.ToString());
		writer.WriteAttributeString ("particleOption", particleOption.ToString());
		writer.WriteAttributeString ("barfOption", barfOption.ToString());
		writer.WriteAttributeString ("shadersOn", shadersOn.ToString());
		writer.WriteAttributeString ("isFullscreenActive", isFullscreenActive.ToString());

		writer.WriteAttributeString ("easyModeAlwaysOn", easyModeAlwaysOn.ToString());
		writer.WriteAttributeString ("easyModeAlwaysOnState", easyModeAlwaysOnState.ToString());
		writer.WriteAttributeString ("easyModeHeartCount", easyModeHeartCount.ToString());
		writer.WriteAttributeString ("easyModeTimeMod", easyModeTimeMod.ToString());
		writer.WriteAttributeString ("easyModeStartingPowerup", easyModeStartingPowerup.ToString());
		writer.WriteAttributeString ("ballDrawSize", ballDrawSize.ToString());
		writer.WriteAttributeString ("ballDrawSizeOther", ballDrawSizeOther.ToString());
		writer.WriteAttributeString ("textNarration", textNarration.ToString());

		// Writes one element per Rewired player, named player0PadMap, player1PadMap and so on.
		// controllerMaps needs at least playerCount entries. The keyboard map always comes from
		// player 0.
		for (int i = 0; i < ReInput.players.playerCount; i++)
		{
			writer.WriteStartElement ("player" + i + "PadMap");
			controllerMaps[i].SaveJoystickMap (writer);
			writer.WriteEndElement();
		}

		writer.WriteStartElement ("mousKeyboardMap");
		controllerMaps[0].SaveKeyboardMap (writer);
		writer.WriteEndElement();

		writer.WriteEndElement();
		writer.Flush();
		writer.Close();

		PigEatBallGame.Storage.Save(-1, saveOptionsFileName, outStream.ToArray());
	}

    public void SavePlaylistData()
    {
		string saveFileToSaveTo = UpdateSavePath(savePlaylistFileName);
		Debug.Log("SavePlaylistData " + saveFileToSaveTo);


        MemoryStream outStream = new MemoryStream();
        XmlWriter writer = XmlWriter.Create(outStream);
        writer.WriteStartElement("playlistsave");
        writer.WriteAttributeString("saveVersion", saveVersion.ToString(CultureInfo.InvariantCulture));

        

        // The playlist menu writes its own contents under the playlistsave root; this method only
        // adds the version attribute.
        startGameMenu.frontMenu.GetPlaylistMenu().SaveData(writer);

        writer.WriteEndElement();

        writer.Flush();
        writer.Close();

        PigEatBallGame.Storage.Save(-1, saveFileToSaveTo, outStream.ToArray());

    }

	public void LoadGameDataPreview(int previewIndex)
	{
		// Always reads from container 0, whatever the launch type, and passes previewIndex through
		// to the callback.
		string saveFileToLoad = saveGameFileNames [previewIndex];
		Debug.Log("LoadGameDataPreview " + saveFileToLoad);

		gameDataLoaded = false;

		saveFileToLoad = UpdateSavePath (saveFileToLoad);


		PigEatBallGame.Storage.Load(0, saveFileToLoad, GameDataPreviewLoaded, previewIndex);
	}

	void GameDataPreviewLoaded(byte[] bytes, object param)
	{
		// A missing file or one older than saveVersionAlpha marks the slot's preview invalid and
		// replaces playerProgress. previewsLoaded goes up once on each path that returns normally,
		// so code waiting on every slot can count calls; an exception while parsing skips the
		// increment.
		int previewIndex = (int)param;
		
		if(bytes == null || bytes.Length == 0)
		{
			playerProgress = new PlayerProgress();
			PlayerProgress.previewDatas[previewIndex] = new PlayerProgress.PreviewData();
			PlayerProgress.previewDatas[previewIndex].loadValid = false;
			previewsLoaded++;
			return;
		}

		XmlDocument doc = new XmlDocument();
		// Clearing XmlResolver stops the document from resolving external resources while it
		// loads; every loader here does the same.
		doc.XmlResolver = null;
		doc.Load(new MemoryStream(bytes));
		XmlNode root = doc.DocumentElement;
		
		if (ParseFloat(root.Attributes["saveVersion"].Value) >= saveVersionAlpha)
		{
			XmlNode nextNode = null;

			nextNode = root["playerProgress"];
			XmlElement element = nextNode["obj"];
			playerProgress.LoadGameDataPreview(element, previewIndex);
		}
		else
		{
			playerProgress = new PlayerProgress();
			PlayerProgress.previewDatas[previewIndex] = new PlayerProgress.PreviewData();
			PlayerProgress.previewDatas[previewIndex].loadValid = false;
		}
		previewsLoaded++;
	}

	/// <summary>
	/// Reads the cached preview instead of the file, so the previews must already be loaded. An
	/// invalid slot falls back to the starting map.
	/// </summary>
	public void GetGameDataMapLevelName()
	{
		//save code mods the tag where to look first, based on platform; but we want to be able to look at options of which data set we want to parse. Instead, lets look at where we think we want to look.
		
		Debug.Log("GetGameDataMapLevelName " + MenuNewGameAdventure.gameFileIndex);
		
		if ( PlayerProgress.previewDatas [MenuNewGameAdventure.gameFileIndex].loadValid )
		{
			Debug.Log("GetGameDataMapLevelName, loadValid for " + MenuNewGameAdventure.gameFileIndex);
			loadedMapFileName = PlayerProgress.previewDatas [MenuNewGameAdventure.gameFileIndex].overworldName;
			currentMapName = loadedMapFileName;
		}
		else
		{
			currentMapName = "tennis_courts_a";
		}
	}

	/// <summary>
	/// Uses the same slot and container choice as LoadGameData, but the callback reads only the
	/// levelFileName attribute.
	/// </summary>
	public void LoadGameDataMapLevelName()
	{
		//save code mods the tag where to look first, based on platform; but we want to be able to look at options of which data set we want to parse. Instead, lets look at where we think we want to look.

		string saveFileToLoad;
		int container = -1;

		if(launchLevelType == LAUNCH_TYPE.NONE)
		{
			saveFileToLoad = saveGameFileNames[MenuNewGameAdventure.gameFileIndex];
			container = 0;
		}
		else
		{
			saveFileToLoad = saveGameFileNameEditor;
		}
		
		saveFileToLoad = UpdateSavePath (saveFileToLoad);
		Debug.Log("LoadGameDataMapLevelName " + saveFileToLoad);
		
		PigEatBallGame.Storage.Load(container, saveFileToLoad, GameDataMapLevelNameLoaded);
	}

	void GameDataMapLevelNameLoaded(byte[] bytes, object param)
	{
		if(bytes == null || bytes.Length == 0)
		{	
			currentMapName = "tennis_courts_a";
			
			return;
		}
		
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.Load(new MemoryStream(bytes));
		XmlNode root = doc.DocumentElement;
		
		// A save older than saveVersionAlpha leaves currentMapName as it was, while a missing file
		// resets it to the starting map.
		if (ParseFloat(root.Attributes["saveVersion"].Value) >= saveVersionAlpha)
		{
			string levelFileName = root.Attributes["levelFileName"].Value;		

			loadedMapFileName = levelFileName;
			currentMapName = loadedMapFileName;
		}
		
	}

	/// <summary>
	/// Demo mode never loads. playerProgress is replaced and gameDataLoaded cleared before the
	/// request, so an empty or too-old file leaves a fresh progress object and the flag false.
	/// </summary>
	public void LoadGameData()
	{
		if (isDemoMode)
		{
			return;
		}

		string saveFileToLoad;
		int container = -1;

		if(launchLevelType == LAUNCH_TYPE.NONE)
		{
			saveFileToLoad = saveGameFileNames[MenuNewGameAdventure.gameFileIndex];
			container = 0;
		}
		else
		{
			saveFileToLoad = saveGameFileNameEditor;
		}

		saveFileToLoad = UpdateSavePath (saveFileToLoad);
		Debug.Log("LoadGameData " + saveFileToLoad);

		gameDataLoaded = false;
		playerProgress = new PlayerProgress();

		PigEatBallGame.Storage.Load(container, saveFileToLoad, OnGameDataLoaded);

		if(verboseLog)
		{
			Debug.Log("LoadGameData end");
		}
	}

	/// <summary>
	/// Reads root attributes first, then currentMap, playerProgress and mapPlayer in that order.
	/// The map and map-player sections are skipped when their objects are null, but the
	/// playerProgress section must exist or the lookup throws.
	/// </summary>
	void OnGameDataLoaded(byte[] bytes, object param)
	{
		if(bytes == null || bytes.Length == 0)
		{
			Debug.Log("LoadGameData no file found");
			
			//if alpha, game is not saved, no data
			return;
		}
		
		Debug.Log("LoadGameData file exists");
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.Load(new MemoryStream(bytes));
		XmlNode root = doc.DocumentElement;
		
		if (ParseFloat(root.Attributes["saveVersion"].Value) >= saveVersionAlpha)
		{
			int currentWorldId = int.Parse (root.Attributes ["currentWorldId"].Value);
			easyModeRepeatUseCount = int.Parse (root.Attributes ["easyModeUseCount"].Value);
			string levelFileName = root.Attributes["levelFileName"].Value;
			
			loadedMapFileName = levelFileName;

			XmlNode nextNode = null;
			if (currentMapNew != null)
			{
				nextNode = root["currentMap"];
				currentMapNew.LoadGameData(nextNode["obj"]);
			}

			nextNode = root["playerProgress"];
			XmlElement element = nextNode["obj"];
			playerProgress.LoadGameData(element);

			nextNode = root["mapPlayer"];
			if (mapPlayerNew != null)
			{
				mapPlayerNew.LoadGameData(nextNode["obj"]);
			}

			if(mapPlayerNew != null && currentMapNew != null 
				&& String.Compare(currentMapNew.levelFileName,mapPlayerNew.lastMapName) == 0 )
			{
			}

			// Set only after every section has parsed; the no-file and old-version paths leave it
			// false.
			gameDataLoaded = true;
		}
	}

	public void LoadOptionsData()
	{
		Debug.Log("LoadOptionsData " + saveOptionsFileName);

		// Cleared before the request and set again by the callback, including when no file exists,
		// so waiting code continues with in-memory defaults.
		optionsDataLoaded = false;
		PigEatBallGame.Storage.Load(-1, saveOptionsFileName, OnOptionsDataLoaded);
	}

	void OnOptionsDataLoaded(byte[] bytes, object param)
	{
		if (bytes == null || bytes.Length == 0)
		{
			optionsDataLoaded = true;
			return;
		}

		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.Load(new MemoryStream(bytes));
		XmlNode root = doc.DocumentElement;

		// Attributes not guarded by a version check must all be present. A missing one throws at
		// .Value before optionsDataLoaded is set.
		float saveVersion = ParseFloat(root.Attributes["saveVersion"].Value);
		if (saveVersion >= saveVersionAlpha)
		{
			musicVolume = ParseFloat(root.Attributes["musicVolume"].Value);
			SetMusicVolume(musicVolume);
			float sfxVolume = ParseFloat(root.Attributes["sfxVolume"].Value);
			SetSFXVolume(sfxVolume);
			float barfSfxVolume = ParseFloat(root.Attributes["barfSfxVolume"].Value);
			SetBarfSFXVolume(barfSfxVolume);
			
			gameplaySpeedIndex = Int32.Parse(root.Attributes["gameplaySpeedIndex"].Value);
			UpdateGameplaySpeed();
			
			controllerVibration = bool.Parse(root.Attributes["controllerVibration"].Value);
			particleOption = Int32.Parse(root.Attributes["particleOption"].Value);
			barfOption = Int32.Parse(root.Attributes["barfOption"].Value);
			shadersOn = bool.Parse(root.Attributes["shadersOn"].Value);

			isFullscreenActive = bool.Parse(root.Attributes["isFullscreenActive"].Value);
			
			cameraShakeActive = bool.Parse(root.Attributes["cameraShake"].Value);

			botsActive = bool.Parse(root.Attributes["botsActive"].Value);
			
			showHUDcapture = bool.Parse(root.Attributes["showHUDcapture"].Value);			

			drawBackgroundArt = Int32.Parse(root.Attributes["drawBackgroundArt"].Value);
			
			
			// Later options are read only from new enough files. A file at version 0.616, for
			// example, reads the hint and colour-blind settings but keeps the current
			// showButtonPrompts and showBaconBits values.
			if (saveVersion >= 0.615f)
			{
				showHints = bool.Parse(root.Attributes["showHints"].Value);
				showHintsTimerLen = Int32.Parse(root.Attributes["showHintsTimerLen"].Value);
			}

			if (saveVersion >= 0.616f)
			{
				colorBlindSymbols = bool.Parse(root.Attributes ["colorBlindSymbols"].Value);
			}

			if (saveVersion >= 0.617f)
			{
				showButtonPrompts = bool.Parse(root.Attributes ["showButtonPrompts"].Value);
				showBaconBits = bool.Parse(root.Attributes ["showBaconBits"].Value);
			}



			mouseSensitivity = ParseFloat(root.Attributes["mouseSensitivity"].Value);
			drawDottedLine = bool.Parse(root.Attributes["drawDottedLine"].Value);
			difficulty = ParseFloat(root.Attributes["difficulty"].Value);

			PigSymbol.symbolExtraSizeIndex = Int32.Parse(root.Attributes["symbolScale"].Value);

			easyModeAlwaysOn = bool.Parse(root.Attributes ["easyModeAlwaysOn"].Value);

			// The comparison is strictly greater, so a file at exactly 0.618 keeps the current
			// easyModeAlwaysOnState.
			if (saveVersion > 0.618f) {
				easyModeAlwaysOnState = Int32.Parse (root.Attributes ["easyModeAlwaysOnState"].Value);
				
			}
			
			easyModeHeartCount = Int32.Parse (root.Attributes ["easyModeHeartCount"].Value);
			easyModeTimeMod = Int32.Parse (root.Attributes ["easyModeTimeMod"].Value);
			easyModeStartingPowerup = Int32.Parse (root.Attributes ["easyModeStartingPowerup"].Value);
			ballDrawSize = Int32.Parse (root.Attributes ["ballDrawSize"].Value);
			ballDrawSizeOther = Int32.Parse (root.Attributes ["ballDrawSizeOther"].Value);
			textNarration = bool.Parse(root.Attributes["textNarration"].Value);

			XmlNode nextNode;
			// Reads the pad maps by the element names SaveOptionsData writes. The keyboard map
			// goes back into player 0's map.
			for (int i = 0; i < ReInput.players.playerCount; i++)
			{
				nextNode = root["player" + i + "PadMap"];
				controllerMaps[i].LoadJoystickMap(nextNode);
			}
			
			nextNode = root["mousKeyboardMap"];
			controllerMaps[0].LoadKeyboardMap(nextNode);
		}

		optionsDataLoaded = true;
	}

	public void LoadPlaylistData()
    {

		string saveFileToLoad = UpdateSavePath(savePlaylistFileName);
		Debug.Log("LoadPlaylistData " + saveFileToLoad);

		// Like LoadGameData, this replaces playerProgress with a fresh instance before the
		// request.
		playerProgress = new PlayerProgress();

        PigEatBallGame.Storage.Load(-1, saveFileToLoad, OnPlaylistDataLoaded);

    }

    void OnPlaylistDataLoaded(byte[] bytes, object param)
    {
        // With no file, the playlist menu keeps whatever it already holds.
        if (bytes == null || bytes.Length == 0)
        {
            return;
        }

        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.Load(new MemoryStream(bytes));
        XmlNode root = doc.DocumentElement;

        float saveVersion = ParseFloat(root.Attributes["saveVersion"].Value);

        startGameMenu.frontMenu.GetPlaylistMenu().LoadData(root);

    }

	#region Movie Scenes
	
	public void StartMovieScene()
	{
		// The letterbox sprite grows by movieYOfs while a movie is active, and EndMovieScene
		// shrinks it back to letterboxYHalf.
		movieY = movieYOfs;
		letterBoxSprite.Scale(1920, letterboxYHalf + movieY);
		movieActive = true;
	}

	
	public void EndMovieScene()
	{
		movieY = 0;
		letterBoxSprite.Scale(1920, letterboxYHalf);
		movieActive = false;
	}
	
	#endregion
	
	public void UseViewportDeadzone(int newBorder)
	{
	}
	
	public void CalculateDeadZoneMod()
	{
		int border = deadZoneBorder;
		// The vertical border is scaled by the screen's aspect ratio. At 1920x1080 with a border
		// of 96, bottomBorder is (int)(96*0.5625)=54, so the width mod is (1920-192)/1920=0.9 and
		// the height mod is (1080-108)/1080=0.9.
		int bottomBorder = (int)(border * ((float)CalnoLioBase.GameHeight / CalnoLioBase.GameWidth));
		
		float w = CalnoLioBase.GameWidth - 2 * border;
		float h = CalnoLioBase.GameHeight - 2 * bottomBorder;
		deadZoneWidthMod  = (CalnoLioBase.GameWidth - 2f * border) / CalnoLioBase.GameWidth;
		deadZoneHeightMod = (CalnoLioBase.GameHeight - 2f * bottomBorder) / CalnoLioBase.GameHeight;
	}

	public void ResetLastInputTime()
	{
		lastInputTime = Time.time;
	}
	
	public override void Update()
	{
		// Recorded before anything this frame can open or close a menu.
		wasCurrentMenu = (currentMenu != null);

		if(needsFinishStartMenuLevel)
		{
			FinishStartMenuLevel();
		}

		// Content loading continues in steps each frame until loadState reaches 10.
		if (loadState < 10)
		{
			LoadContent();
			asyncLoadingMessageY = 200 + Mathf.Sin(Time.time * 4) * 20;
		}

		if( needsFinishBeginMainGame )
		{
			FinishBeginMainGame();
		}

		if( needsFinishBeginFirstWorld )
		{
			FinishBeginFirstWorld();
		}



		// Other code can also lock needBuild, so that code waits while these builds run. While
		// solnoroMesh.isLoading is set, only the last LEVEL_NODE_MAX entries are built each frame,
		// taken from the end of the list. If LEVEL_NODE_MAX were 100 and 250 entries were queued,
		// ofs would be 150, indices 150 to 249 would be built and removed, and 150 would remain
		// for later frames.
		lock (needBuild)
		{
			if (needBuild.Count > 0)
			{
				if (solnoroMesh.isLoading)
				{
					int ofs = Mathf.Max(0, needBuild.Count - LEVEL_NODE_MAX);
					// isLoading is switched off during these builds and switched back on
					// afterwards, so the loading state holds for the next frame.
					solnoroMesh.isLoading = false;
					for (int i = ofs; i < needBuild.Count; i++)
					{
						needBuild[i].BaseBuild();
					}
					needBuild.RemoveRange(ofs, needBuild.Count - ofs);
					solnoroMesh.isLoading = true;
				}
				else
				{
					for (int i = 0; i < needBuild.Count; i++)
					{
						needBuild[i].BaseBuild();
					}
					needBuild.Clear();
				}
			}
		}

		if(CalnoLioBase.asyncLoading && !screenCaptureNeeded)
		{
			asyncLoadingMessageY = 200 + Mathf.Sin(Time.time * 4) * 20;
		}

		// Player input is not processed while an async load is running.
		if(!CalnoLioBase.asyncLoading)
		{
			inputUpdater.Update();
		}

		if (enableAttractMode)
		{
			// Any button or non-zero move or aim axis from any player counts as input; the first
			// one found updates the idle time and ends the loop.
			for (int i = 0; i < ReInput.players.playerCount; i++)
			{
				if (ReInput.players.GetPlayer(i).GetAnyButton() ||
				    ReInput.players.GetPlayer(i).GetAxis("MoveX") != 0 ||
				    ReInput.players.GetPlayer(i).GetAxis("MoveY") != 0 ||
				    ReInput.players.GetPlayer(i).GetAxis("AimX") != 0 ||
				    ReInput.players.GetPlayer(i).GetAxis("AimY") != 0)
				{
					lastInputTime = Time.time;
					break;
				}
			}
			
			// After attractModeTimeout seconds without input, the game switches to the attract
			// menu once; it does not switch again while that menu is current.
			if (currentMenu != attractMenu && Time.time - lastInputTime > attractModeTimeout)
			{
				ReturnToMenu(attractMenu);
			}
		}

		if (waitingForSignIn)
		{
			// The popup reopens whenever it is not showing, so closing it brings it back next
			// frame until waitingForSignIn is cleared.
			if (!commonPopup.MenuActive())
			{
				ShowPopup ("Menu_Text_SignOut", "Button_Quit", ReturnToStartGame, PigEatBallGame.Platform.UserName);
			}
		}

		base.Update();
	}

	public void SetInterLevelLoadState (int newState)
	{
		interLevelLoadState = newState;
		// Changing the state also restarts its timer, so timing always counts from the last
		// transition.
		interLevelLoadStateTime = 0;
	}


	#region DRAW
	
	/// <summary>
	/// Draws the hub at a screen-fraction position and each side module 165*useScale pixels from
	/// it, at angles from loadingAreaAngles. currentArea is drawn at full brightness and the rest
	/// at 0.3 grey. Every module's screen position is stored in moduleScreenPos. A useWorldIndex of
	/// 0 draws only the hub.
	/// </summary>
	public void DrawModulesExternal(int currentArea, int mainArea, int useWorldIndex, float percX, float percY, float useScale)
	{
		float g = 0.3f;
		float col = g;


		mainHubSprite.pos.set(percX * CalnoLioBase.GameWidth, percY * CalnoLioBase.GameHeight);
		
		if (currentArea == 0)
		{
			col = 1f;
		}
		else
		{
			col = g;
		}
		
		if (mainArea == 0)
		{
			mapBowSprite.pos.set(mainHubSprite.pos);
		}
		
		mainHubSprite.SetColor(col, col, col, 1);
		
		mainHubSprite.Scale(useScale);
		mainHubSprite.Draw();
		
		
		moduleScreenPos[0].set(mainHubSprite.pos);
		
		if (useWorldIndex > 0 && useWorldIndex < loadingAreaAngles.Length)
		{
			for (int i = 1; i < sideModuleNameSprite.Length; i++)
			{
				SpriteObj sideNameSprite = sideModuleNameSprite[i];
				
				// scrapVec1 is a shared scratch vector and is overwritten on every pass; with
				// useScale 1 the offset is 165 pixels before rotation.
				PigGameObj.scrapVec1.set(165f * useScale, 0f);
				float angDegrees = loadingAreaAngles[useWorldIndex, i];
				MathHelp.RotateVector(PigGameObj.scrapVec1, Mathf.Deg2Rad * angDegrees);
				
				sideModuleSprite.pos.set(percX * CalnoLioBase.GameWidth, percY * CalnoLioBase.GameHeight);
				sideModuleSprite.pos.add(PigGameObj.scrapVec1);
				
				sideNameSprite.pos.set(percX * CalnoLioBase.GameWidth, percY * CalnoLioBase.GameHeight);
				sideNameSprite.pos.add(PigGameObj.scrapVec1);

				
				moduleScreenPos[i].set(sideModuleSprite.pos);

				if (mainArea == i)
				{
					mapBowSprite.pos.set(sideModuleSprite.pos);
				}

				if (currentArea == i)
				{
					col = 1f;
				}
				else
				{
					col = g;
				}
				
				//less weird for worlds without second module
				if (useWorldIndex == 3 || useWorldIndex == 2)
				{
					if( i > 1 )
					{
						continue;
					}
				}
				
				sideModuleSprite.SetColor(col, col, col, 1);
				sideModuleSprite.Scale(useScale);
				sideModuleSprite.angle = angDegrees;
				sideModuleSprite.Draw();

				sideNameSprite.SetColor (col, col, col, 1);
				sideNameSprite.Scale (useScale);
				sideNameSprite.Draw ();
			}
			
			// The bow marker, which follows mainArea, is drawn only on the map of the world the
			// player is in, shifted by 64,64 and at twice the scale.
			if (worldIndexMap == useWorldIndex)
			{
				mapBowSprite.pos.add(64, 64);
				mapBowSprite.Scale(useScale * 2);
				mapBowSprite.DrawShadow();
				mapBowSprite.Draw();
			}
		}
	}
	#endregion
}
