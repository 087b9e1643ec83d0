using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;


/// <summary>
/// Keeps the level being edited as a linked list of edit objects, with six named layers that it
/// creates or restores, and writes level files, reads them back and saves a metadata summary for
/// level search.
/// </summary>
public sealed class EditorLevelObj : LevelObj
{
	/// <summary>
	/// Recomputed at the start of every Update, so a false value lasts only for the frame in which
	/// an eraser drag is held.
	/// </summary>
	public static bool editorCanMoveExtents = true;

	/// <summary>
	/// Written into every saved file; loaded files older than version 3 carry no level id, and
	/// those older than 7 carry no uuid.
	/// </summary>
	public static int fileVersionNum = 67;
	/// <summary>
	/// Holds the version read from the file being loaded; it is static, so code running during the
	/// load can read it.
	/// </summary>
	public static int fileVersionNum_ActiveLoad = 1;

	public EditObjList objList;
	static public string groundMidLayer = "GroundLayer";
	/// <summary>
	/// Indexed by the integer value of PigGameObj.LAYER_TYPE, so the order here must match that
	/// enum; it has six entries, the same as layerArray.
	/// </summary>
	public static String[] layerNamesBasic =
	{
		"ForeLayer",
		"GroundLayer" ,
		"groundFarLayer",
		"floorNearLayer" ,
		"BackLayer",
		"FarBackLayer"
	};
	public static Vec2 levelExtentsMaxFinal = new Vec2(0);

	/// <summary>
	/// Set to this instance at the start of a successful read, before any object data is parsed.
	/// </summary>
	public static EditorLevelObj loadingLevel;
	string levelFileName = string.Empty;
	/// <summary>
	/// Starts at 12, so the first object that Initialize creates gets class 12, before
	/// SetCurrentGameplayClass(1) switches the placement class to 1.
	/// </summary>
	public int currentGameplayClass = 12;
	string uuidStr = string.Empty;

	bool firstLoad = false;
	LevelNodeEditor lastLevelEditorNode = null;
	int levelNodeEditorLevelIndex = 0;

	SpriteObj boxSprite = null;
	SpriteObj boxSpriteDark = null;

	public EditorLevelObj() : base()
	{
		objList = new EditObjList();
		objList.InitButton();
	}

	/// <summary>
	/// One slot per layer type, filled by Initialize or by LoadEditorLevel when a layer is created;
	/// DetectLayer does nothing for an empty slot.
	/// </summary>
	public EditorLayerObj[] layerArray = new EditorLayerObj[(int)6];

	public Vec2 levelExtentsMaxDefault = new Vec2(0);

	/// <summary>
	/// Sets up a new, empty level: the boundary sprites on first use, a fresh uuid, six layers, one
	/// starting object and the default and final extents.
	/// </summary>
	public void Initialize()
	{
		LoadContent();

		editorCanMoveExtents = true;

		// The sprites are created only once per instance, so calling Initialize again reuses them.
		if(boxSprite == null)
		{
			boxSprite = new SpriteObj("data/sprites.png", "editor block dark red");
			boxSprite.Scale(10, 10);
			boxSprite.pos.set(0, 0);

			boxSpriteDark = new SpriteObj("data/sprites.png", "editor block dark red");
			boxSpriteDark.Scale(10, 10);
			boxSpriteDark.pos.set(0, 0);
			float darkness = 0.2f;

			boxSpriteDark.SetColor(darkness, darkness, darkness, 1);
		}


		System.Guid thisId = System.Guid.NewGuid();
		uuidStr = thisId.ToString();

		// Each layer is named from layerNamesBasic by its own layer number and stored in
		// layerArray under that number, so name, slot and type always agree.
		EditObj obj = objList.AddLayerObj();
		obj.layerNum = PigGameObj.LAYER_TYPE.FLOOR_FAR;
		obj.objName = layerNamesBasic[(int)obj.layerNum];
		obj.editObjButton.setName(obj.objName);
		layerArray[(int)obj.layerNum] = (EditorLayerObj)obj;

		obj = objList.AddLayerObj();
		obj.layerNum = PigGameObj.LAYER_TYPE.FLOOR_MID;
		obj.objName = layerNamesBasic[(int)obj.layerNum];
		obj.editObjButton.setName(obj.objName);
		layerArray[(int)obj.layerNum] = (EditorLayerObj)obj;

		obj = objList.AddLayerObj();
		obj.layerNum = PigGameObj.LAYER_TYPE.FLOOR_NEAR;
		obj.objName = layerNamesBasic[(int)obj.layerNum];
		obj.editObjButton.setName(obj.objName);
		layerArray[(int)obj.layerNum] = (EditorLayerObj)obj;

		obj = objList.AddLayerObj();
		obj.layerNum = PigGameObj.LAYER_TYPE.GROUND_FAR;
		obj.objName = layerNamesBasic[(int)obj.layerNum];
		obj.editObjButton.setName(obj.objName);
		layerArray[(int)obj.layerNum] = (EditorLayerObj)obj;


		obj = objList.AddLayerObj();
		obj.layerNum = PigGameObj.LAYER_TYPE.GROUND_MID;
		obj.objName = layerNamesBasic[(int)obj.layerNum];
		// GROUND_MID is the only layer that starts selected.
		obj.setIsSelected(true);
		obj.editObjButton.setName(obj.objName);
		layerArray[(int)obj.layerNum] = (EditorLayerObj)obj;

		obj = objList.AddLayerObj();
		obj.layerNum = PigGameObj.LAYER_TYPE.GROUND_NEAR;
		obj.objName = layerNamesBasic[(int)obj.layerNum];
		obj.editObjButton.setName(obj.objName);
		layerArray[(int)obj.layerNum] = (EditorLayerObj)obj;

		// This object is placed at (0, 128) and recorded as MidGame.firstObjectSelected, so the
		// check below always passes on this path.
		EditObj testObj = objList.AddObj(objList.childInLine);
		testObj.SetClassType(currentGameplayClass);
		testObj.Pos(0, 128);
		MidGame.firstObjectSelected = testObj;

		if (MidGame.firstObjectSelected != null)
		{
			MidGame.staticMidGame.editorToolMenu.InfoBoxNewObj();
			// The first info button is switched on only the first time any level is initialized,
			// and the flag stays set afterwards.
			if (!MidGame.staticMidGame.firstLevelLoad)
			{
				MidGame.staticMidGame.editorToolMenu.infoButton[0].ToggleSet(true);
				MidGame.staticMidGame.firstLevelLoad = true;
			}
		}
		objList.editObjButton.Expander.ToggleThis();

		SetCurrentGameplayClass(1);

		// Extents are in 64-unit blocks; the default height uses one block fewer than
		// levelBlockHeightDefault, while the final maximum uses the full block counts.
		levelExtentsMaxDefault.set(64.0f * levelBlockWidthDefault, 64.0f * (levelBlockHeightDefault - 1));
		levelExtentsMaxFinal.set(64.0f * levelBlockWidthMax, 64.0f * levelBlockHeightMax);
	}

	public void UnselectAllLayers()
	{
		objList.RecurseUnselectLayers(objList);
	}

	/// <summary>
	/// Selects only the layer of the given type, after clearing every other selection; a type with
	/// no stored layer leaves the current selection as it is.
	/// </summary>
	public void DetectLayer(PigGameObj.LAYER_TYPE checkType)
	{
		if (layerArray[(int)checkType] != null)
		{
			UnselectAllLayers();
			layerArray[(int)checkType].setIsSelected(true);
		}
	}

	/// <summary>
	/// Replaces the object that follows placement: the old one's gameplay object is marked deleted
	/// before a new placement object of the new class takes its place in both objToPlaceSelected
	/// and objToPlace.
	/// </summary>
	public void SetCurrentGameplayClass(int newClass)
	{
		currentGameplayClass = newClass;
		if (MidGame.objToPlaceSelected != null && MidGame.objToPlaceSelected.gameplayRefObj != null)
		{
			MidGame.objToPlaceSelected.gameplayRefObj.SetDeleted();
		}
		MidGame.objToPlaceSelected = new EditorObjToPlace();
		MidGame.objToPlaceSelected.SetClassType(currentGameplayClass);
		MidGame.objToPlaceSelected.Deleted(false);
		MidGame.objToPlace = MidGame.objToPlaceSelected;

		
	}

	
	/// <summary>
	/// Searches the list for an object of class 12 through the shared EditObj.scrapPassObj, which
	/// must be cleared first so that a stale result is not read; the match's gameplay object is
	/// cast to GameModeEditor.
	/// </summary>
	public override bool MultiplayerLevelEditor()
	{
        EditObj.scrapPassObj = null;
        objList.RecurseFindMatchClassOrName(12, string.Empty); 
        if(EditObj.scrapPassObj!=null)
        {
            GameModeEditor gameModeObj = (GameModeEditor)EditObj.scrapPassObj.gameplayRefObj;
            // Any game mode other than 16 and 17 counts as multiplayer; a level with no class-12
            // object returns false.
            return !(gameModeObj.gameMode == 16 || gameModeObj.gameMode == 17);
        }
        return false;
	}



    public override bool IsMapLevelEditor()
    {
        EditObj.scrapPassObj = null;
        objList.RecurseFindMatchClassOrName(12, string.Empty);
        if (EditObj.scrapPassObj != null)
        {
            return ((GameModeEditor)EditObj.scrapPassObj.gameplayRefObj).gameMode == 17;
        }
        return false;
    }

    public override void PopulateErrorList()
    {
    }

	public override void Update(FrameTime frameTime)
	{
		editorCanMoveExtents = true;

		

		// The extents stay frozen while the eraser is dragging, either with the eraser button and
		// the left mouse button or with the right mouse button in eraser mode.
		if ((EditorMenuToolsSimple.eraserButtonActive && Input.GetMouseButton(0)) ||
			(Input.GetMouseButton(1) && MidGame.editorEraserMode))
		{
			editorCanMoveExtents = false;
		}

		if (editorCanMoveExtents)
		{
			// Otherwise the extents snap back each frame to run from zero to the default maximum.
			levelExtentsMin.setZero();
			levelExtentsMax.set(levelExtentsMaxDefault);
		}

		objList.Update(frameTime);
		
	}

	/// <summary>
	/// Draws shaded boxes past the right and bottom edges of the extents, but only while the level
	/// is smaller than the final maximum in that direction.
	/// </summary>
	public void DrawSideBoxesUpperLeft()
	{
		// With scale 1/16, boxSize 1024 and moveScale 128, the box across the right edge gets a
		// width factor of 1024*0.5/16 = 32; with min.y 0 and max.y 640, its height factor is
		// (0+640+256)/16 = 56.
		float scale = 0.0625f;
		float boxSize = 64.0f * 16.0f;
		float moveScale = 64 * 2;
		

		if (levelExtentsMax.x < levelExtentsMaxFinal.x)
		{
			SpriteObj drawBoxSprite =
				(levelExtentsMax.x >= levelExtentsMaxFinal.x ? boxSpriteDark : boxSprite);

			drawBoxSprite.pos.set(levelExtentsMax.x + 32,
				levelExtentsMin.y - moveScale - 0.5f * levelExtentsMax.y);
			drawBoxSprite.Scale(
				boxSize * 0.5f * scale,
				(levelExtentsMin.y + levelExtentsMax.y + 2 * moveScale) * scale);
			drawBoxSprite.Draw();
		}

		if (levelExtentsMax.y < levelExtentsMaxFinal.y)
		{
			SpriteObj drawBoxSprite =
				(levelExtentsMax.y >= levelExtentsMaxFinal.y ? boxSpriteDark : boxSprite);

			drawBoxSprite.pos.set(
				levelExtentsMin.x - moveScale - 0.5f * levelExtentsMax.x,
				levelExtentsMax.y + 32);
			
			drawBoxSprite.Scale(
				(levelExtentsMin.x + levelExtentsMax.x + 2.0f * moveScale) * scale,
				boxSize * 0.5f * scale);
			drawBoxSprite.Draw();
		}

	}

	/// <summary>
	/// Always draws two dark boxes at the minimum edges, one boxSize before min.x and one boxSize
	/// before min.y, using the same size rules as the upper-left boxes.
	/// </summary>
	public void DrawSideBoxesLowerRight()
	{
		float scale = 0.0625f;
		float boxSize = 64.0f * 16.0f;
		float moveScale = 64 * 2;

	
		//upper
		boxSpriteDark.pos.set(
			levelExtentsMin.x - boxSize,
			levelExtentsMin.y - moveScale - 0.5f * levelExtentsMax.y);
		
		boxSpriteDark.Scale(
			boxSize * 0.5f * scale,
			(levelExtentsMin.y + levelExtentsMax.y + 2 * moveScale) * scale);
		boxSpriteDark.Draw();

		//left
		boxSpriteDark.pos.set(
			levelExtentsMin.x - moveScale - 0.5f * levelExtentsMax.x,
			levelExtentsMin.y - boxSize
				);
		boxSpriteDark.Scale(
			(levelExtentsMin.x + levelExtentsMax.x + 2.0f * moveScale) * scale,
			boxSize * 0.5f * scale);
		boxSpriteDark.Draw();


	}

	public override void Draw()
	{
		objList.Draw();
	}
	
	

	/// <summary>
	/// Hands the step direction to the object list and returns whatever the recursive cycle
	/// reports.
	/// </summary>
	public bool CycleAnims(int dir)
	{
		return objList.RecurseCycleAnims(dir);
	}

    public static bool FileExists(string loadFileStr)
    {
        return File.Exists(Path.Combine(PigGameBase.levelFolderPath, loadFileStr));
    }

	/// <summary>
	/// Returns false, changing nothing, when no text is found; otherwise it replaces the whole
	/// object list and returns true.
	/// </summary>
	public bool LoadEditorLevel(string loadFileStr)
	{
		Debug.Log("EditorLevelObj:LoadEditorLevel, loadFileStr: "+loadFileStr+" folder "+PigGameBase.levelFolderPath);

		string prdTextString = null;


		// A name starting with "* " is read only from the levels asset bundle, with the prefix
		// removed; other names are tried first as a file in the level folder and then as a bundle
		// asset under the full name.
		if (loadFileStr.StartsWith("* "))
		{
			TextAsset waterImageText = MidGame.levelsBundle.LoadAsset(loadFileStr.Substring(2)) as TextAsset;
			if (waterImageText != null)
			{
				prdTextString = waterImageText.text;
			}
		}
		else if (File.Exists(Path.Combine(PigGameBase.levelFolderPath, loadFileStr)))
		{
			prdTextString = File.ReadAllText(Path.Combine(PigGameBase.levelFolderPath, loadFileStr));
		}
		else
		{
			TextAsset waterImageText = MidGame.levelsBundle.LoadAsset(loadFileStr) as TextAsset;
			if (waterImageText != null)
			{
				prdTextString = waterImageText.text;
			}
		}
		

		if (prdTextString != null)
		{
			
			loadingLevel = this;
			PigGameObj.idLevelReset();
			StringReader byteStream = new StringReader(prdTextString);
                
            bool isReadable;

            // Only the "lev" extension turns on readable mode; the flag is passed to every read
            // below and has to match the mode the file was written in.
            string fileExtension = EditorButtonLoad.getExtension(loadFileStr);

            if(MidGame.verboseLog)
            {
                Debug.Log("EditorLevelObj: Loading file extension is: " + fileExtension);

            }
            
            if(fileExtension.Equals("lev"))
            {
                isReadable = true;
            }
            else if(fileExtension.Equals(PigGameBase.altFileExt))
            {
                isReadable = false;
            }
			else if (fileExtension.Equals(PigGameBase.prdFileExt))
			{
				isReadable = false;
			}
			else
			{
				isReadable = false;
			}


			// The old list is deleted recursively before a new, empty one is made, so objects from
			// the previous level do not survive the load.
			MidGame.editorLevelObj.objList.RecurseNewLevelDelete();
			MidGame.editorLevelObj.objList = new EditObjList();

			MidGame.editorLevelObj.levelFileName = loadFileStr;

            // The reads follow the same order the save writes: a header entry, the "FileVersion"
            // entry, the version number, then the id and the uuid when the version is new enough.
            PigGameObj.LoadVerbose(byteStream, isReadable);

            PigGameObj.LoadVerbose(byteStream, isReadable);
			fileVersionNum_ActiveLoad = PigGameObj.LoadInt(byteStream);
			int idToLoad = -1;

			if (fileVersionNum_ActiveLoad >= 3)
			{
                PigGameObj.LoadVerbose(byteStream, isReadable);
				idToLoad = PigGameObj.LoadInt(byteStream);
			}

			uuidStr = string.Empty;
			if (fileVersionNum_ActiveLoad >= 7)
			{
                PigGameObj.LoadVerbose(byteStream, isReadable);
				uuidStr = byteStream.ReadLine();
			}

			// A file without an id keeps the index set by idLevelReset; a stored id replaces it
			// before the objects are read.
			if (idToLoad != -1)
			{
				PigGameObj.idLevelStaticIndex = idToLoad;
			}

            objList.LoadEditorData(byteStream, isReadable);

			objList.RecurseMarkXs();

			PigGameObj.idLevelCoordinateAfterLoad();

			Debug.Log("EditorLevelObj:LoadEditorLevel, loaded.");

			bool missingLayerFound = false;
			// Older files may lack some of the six layers; for each basic name, the top-level
			// chain is searched and a layer with that name and layer number is added if none is
			// found.
			for (int i = 0; i < layerNamesBasic.Length; i++)
			{
				missingLayerFound = false;
				// The cast assumes that every top-level entry in the list is an EditorLayerObj.
				EditorLayerObj checkLayer = (EditorLayerObj)objList.childInLine;
				while (checkLayer != null)
				{
					if (string.Compare(checkLayer.objName, layerNamesBasic[i]) == 0)
					{
						missingLayerFound = true;
						break;
					}
					checkLayer = (EditorLayerObj)checkLayer.nextInLine;
				}

				if (!missingLayerFound)
				{
					EditObj layerObj = objList.AddLayerObj();
					layerObj.layerNum = (PigGameObj.LAYER_TYPE)i;
					layerObj.objName = layerNamesBasic[(int)layerObj.layerNum];
					layerObj.editObjButton.setName(layerObj.objName);
					layerArray[(int)layerObj.layerNum] = (EditorLayerObj)layerObj;
				}
			}

			// Runs after any missing layers are added, so that added and loaded layers alike get
			// their types from their names.
			objList.RecurseLayersAssignTypeByName(objList);
			return true;
		}

		return false;
	}

	/// <summary>
	/// An empty name returns false without writing anything, although editorSaveActive has already
	/// been set.
	/// </summary>
	public bool SaveEditorLevel(string saveFileStr)
	{
		MidGame.editorSaveActive = true;

		if (saveFileStr.Length > 0)
		{
			///////////////////////////////////////////////////////////
			// Save data to file.
			
         
            if (!Directory.Exists(PigGameBase.levelFolderPath))
            {
                Directory.CreateDirectory(PigGameBase.levelFolderPath);
            }



            bool isReadable;

            string fileExtension = EditorButtonLoad.getExtension(saveFileStr);
            string fileNameReduced = EditorButtonLoad.getFileNameWithoutExtension(saveFileStr);

            if (MidGame.verboseLog)
            {
                Debug.Log("EditorLevelObj: Saving file extension is: " + fileExtension);

            }


            // For an extension that is not recognized, readable mode follows MidGame.verboseSave
            // instead of defaulting to false.
            if (fileExtension.Equals("lev"))
            {
                isReadable = true;
            }
            else if (fileExtension.Equals(PigGameBase.altFileExt))
            {
                isReadable = false;
            }
            else if (fileExtension.Equals(PigGameBase.prdFileExt))
            {
                isReadable = false;
            }
            else
            {
                isReadable = MidGame.verboseSave;
            }

			
			
            string gameDataString =string.Empty;
            Debug.Log("EditorLevelObj: SaveEditorLevel, save file name:" + saveFileStr+" ext:"+fileExtension);
			

            // The header, version, id index and uuid are built as one string and written with
            // WriteAllText, which replaces any existing file; the object data is then appended
            // through a separate writer.
            gameDataString = PigGameObj.SaveVerboseHeader(gameDataString, "SaveEditorLevel", isReadable);
            
            gameDataString = PigGameObj.SaveVerbose(gameDataString, "FileVersion", isReadable);
			gameDataString = EditObj.saveValue(gameDataString, fileVersionNum);
            gameDataString = PigGameObj.SaveVerboseHeader(gameDataString, "idLevelStaticIndex", isReadable);
            gameDataString = EditObj.saveValue(gameDataString, PigGameObj.idLevelStaticIndex);
            gameDataString = PigGameObj.SaveVerboseHeader(gameDataString, "uuidStr", isReadable);
            gameDataString = EditObj.saveValue(gameDataString, uuidStr);



            File.WriteAllText(Path.Combine(PigGameBase.levelFolderPath, saveFileStr), gameDataString);
            StreamWriter byteStream = File.AppendText(Path.Combine(PigGameBase.levelFolderPath, saveFileStr));
				
            objList.SaveEditorData(byteStream, isReadable);

			// The writer is flushed and disposed before the metadata step, so the file is complete
			// by the time SavedLevel is triggered.
			byteStream.Flush();
			byteStream.Dispose();


            // The metadata is keyed by the file name without its extension.
            SaveMetadata(fileNameReduced);

            EventsManager.TriggerEvent(EventName.SavedLevel);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Clears the dictionary first, so it holds counts for this level only, keyed by object class.
	/// </summary>
	public void GetObjCounts(Dictionary<int, int> objCounts)
	{
		objCounts.Clear();
		objList.GetObjCounts(objCounts);
	}

	/// <summary>
	/// Returns 0 for a class with no entry instead of throwing.
	/// </summary>
	int GetCount (Dictionary<int, int> objCounts, int objClass)
	{
		if (objCounts.ContainsKey(objClass))
			return objCounts [objClass];

		return 0;
	}


	/// <summary>
	/// Builds a UGCItem from the current editor level: object counts, spawner totals, a world
	/// chosen from background objects, the player-count flag and the game-mode limits, then passes
	/// it on.
	/// </summary>
	public void SaveMetadata(string levelName)
	{
		UGCItem metadata = new UGCItem(levelName, 0, levelName);

		// Saving the count of all game objects.
		this.GetObjCounts (metadata.objCounts);


		// Saving the initial count of balls in the level.
		EditObj.scrapPassList.Clear ();
        // Each search refills the shared EditObj.scrapPassList, so it is cleared before every
        // class; ball totals add each spawner's spawnCount, while disguise and power-up totals add
        // one per spawner.
        MidGame.editorLevelObj.objList.RecurseFindMatchClassAll(11);
		for (int i = 0; i < EditObj.scrapPassList.Count; i++) {
			BallSpawner spawner = EditObj.scrapPassList [i].gameplayRefObj as BallSpawner;

			if (metadata.ballCounts.ContainsKey (spawner.spawnType))
				metadata.ballCounts [spawner.spawnType] += spawner.spawnCount;
			else
				metadata.ballCounts.Add (spawner.spawnType, spawner.spawnCount);
		}


		// Saving the initial count of disguises in the level.
		EditObj.scrapPassList.Clear ();
        MidGame.editorLevelObj.objList.RecurseFindMatchClassAll(66);
		for (int i = 0; i < EditObj.scrapPassList.Count; i++) {
			DisguiseSpawner spawner = EditObj.scrapPassList [i].gameplayRefObj as DisguiseSpawner;

			if (metadata.disguiseCounts.ContainsKey (spawner.spawnType))
				metadata.disguiseCounts [spawner.spawnType]++;
			else
				metadata.disguiseCounts.Add (spawner.spawnType, 1);
		}


		// Saving the initial count of power-ups in the level.
		EditObj.scrapPassList.Clear ();
        MidGame.editorLevelObj.objList.RecurseFindMatchClassAll(34);
		for (int i = 0; i < EditObj.scrapPassList.Count; i++) {
			PowerupSpawner spawner = EditObj.scrapPassList [i].gameplayRefObj as PowerupSpawner;

			if (metadata.powerupCounts.ContainsKey (spawner.spawnType))
				metadata.powerupCounts [spawner.spawnType]++;
			else
				metadata.powerupCounts.Add (spawner.spawnType, 1);
		}


		// Determining the world in which the level is in based on the background.
		int[] backgroundCounts = new int[25];

		backgroundCounts [(int)MidGame.BACKGROUND_TYPE.GRASSLANDS] = GetCount (metadata.objCounts, 14);
		backgroundCounts [(int)MidGame.BACKGROUND_TYPE.BEACH] = GetCount (metadata.objCounts, 1);
		backgroundCounts [(int)MidGame.BACKGROUND_TYPE.LAVA] = GetCount (metadata.objCounts, 52);
		backgroundCounts [(int)MidGame.BACKGROUND_TYPE.RUINS] = GetCount (metadata.objCounts, 38) + GetCount (metadata.objCounts, 39);
		backgroundCounts [(int)MidGame.BACKGROUND_TYPE.UNDERWATER] = GetCount (metadata.objCounts, 75) + GetCount (metadata.objCounts, 145);
		backgroundCounts [(int)MidGame.BACKGROUND_TYPE.MECHAZONE] = GetCount (metadata.objCounts, 120);
		backgroundCounts [(int)MidGame.BACKGROUND_TYPE.HEAVENS_ROAD] = GetCount (metadata.objCounts, 149);

		int result = (int)MidGame.BACKGROUND_TYPE.GRASSLANDS, max = 0;
		// Picks the slot with the strictly largest count: with GRASSLANDS at 3 and BEACH at 5,
		// BEACH wins; a tie keeps the lower index, and a level with no background objects stays
		// GRASSLANDS.
		for (int i=0; i < backgroundCounts.Length; i++)
		{
			if (backgroundCounts[i] > max)
			{
				max = backgroundCounts[i];
				result = i;
			}
		}


		// Determining which game mode the level is using.
		EditObj.scrapPassObj = null;
		this.objList.RecurseFindMatchClass (12);
		GameModeEditor gameMode = EditObj.scrapPassObj != null ? EditObj.scrapPassObj.gameplayRefObj as GameModeEditor : null;

		metadata.world = result;
		// The level counts as multiplayer when it holds more than one object of class 10.
		metadata.multiplayer = GetCount (metadata.objCounts, 10) > 1;
		// Without a game-mode object, goal and times keep whatever UGCItem sets by default.
		if (gameMode != null)
		{
			metadata.goal = gameMode.gameMode;
			metadata.goldTime = gameMode.goldLimit;
			metadata.silverTime = gameMode.silverLimit;
		}


		SolnoroLevelSearch.Instance.UpdateLevel (metadata);
		// Clams are updated under the ".prd" name, whatever extension was used for the save.
		PigEatBallGame.staticThis.UpdateLevelClams(levelName + ".prd");
	}
}

public class EditorMenuBase : PigMenu
{
	public EditorMenuBase() : base()
	{
	}

    /// <summary>
    /// Focus is given to a menu being opened or removed from the current one being closed;
    /// currentSubMenu is read before base.setSubMenu runs.
    /// </summary>
    public override void setSubMenu(MenuBase nextMenu)
    {
        if(nextMenu!=null)
        {
            CalnoLioBase.getInputHandler().giveFocus(nextMenu);
        }
        else if(currentSubMenu!=null)
        {
            CalnoLioBase.getInputHandler().removeFocus(currentSubMenu);
        }
        base.setSubMenu(nextMenu);
    }

	/// <summary>
	/// Every button is cast to EditorButtonBase, so this menu may hold only editor buttons;
	/// inactive and manually drawn buttons are skipped.
	/// </summary>
	public void PreDraw()
	{
		for (int i = 0; i < buttonList.Count; i++) {
			EditorButtonBase button = (EditorButtonBase)(buttonList [i]);

			if (button.active && !button.manualDraw) {
				button.PreDraw ();
			}
		}	
	}

	
	public override void MenuUpdate(FrameTime frameTime)
	{
		// Cleared every frame before the base update, so a focus button is not carried over from
		// an earlier frame.
		focusButton = null;
		base.MenuUpdate(frameTime);
	}
	
	/// <summary>
	/// The first button that handles the key stops the loop; the base handler runs only if none
	/// does.
	/// </summary>
	public override bool keyDown(KeyCode keycode)
	{
		for (int i = 0; i < buttonList.Count; i++)
		{
			if (buttonList[i].keyDown(keycode))
				return true;
		}

		return base.keyDown(keycode);
	}

	/// <summary>
	/// Unlike keyDown, a typed character not handled by a button is not passed to the base menu.
	/// </summary>
	public override bool keyTyped(char character)
	{
		for (int i = 0; i < buttonList.Count; i++)
		{
			if (buttonList[i].keyTyped(character))
				return true;
		}

		return false;
	}

	/// <summary>
	/// The scroll amount is negated, then offered first to the file box, then to the object list
	/// button and last to the base menu; the first one that handles it ends the chain.
	/// </summary>
	public override bool scrolled(int arg0, bool keyboardUsed)
	{
		bool result = MidGame.staticMidGame.editorMenuMain.FileBoxInputButton.scrolled(-arg0, keyboardUsed);
		if (!result)
		{
			result = MidGame.editorLevelObj.objList.editObjButton.scrolled(-arg0, keyboardUsed);
			if (!result)
			{
				return base.scrolled(-arg0, keyboardUsed);
			}
			return result;
		}

		return result;
	}
  
}

public sealed class EditorMenuButton : EditorButtonBase
{
	public bool isActive = false;

	public EditorMenuButton(solnoroSpriteCollectionData newTexture, MenuBase _parentMenu, string text,
		FontDrawer _fontDrawer, ButtonActioner actioner, int color
		) : base(newTexture, _parentMenu, text, _fontDrawer, actioner, color, 0, -1)
	{
		
	}

	
}

/// <summary>
/// A modal Accept/Cancel prompt that shows a title over the running game and reports the choice
/// back to the menu that opened it.
/// </summary>
public sealed class EditorMenuConfirm : EditorMenuBase
{
	EditorButtonBase confirmButton;
	EditorButtonBase cancelButton;
    private ButtonBase callerButton;

	private string titleStr = string.Empty;

	public const int NONE_PICKED = 0;
	public const int CONFIRM_BUTTON = 1;
	public const int CANCEL_BUTTON = 2;
	/// <summary>
	/// Holds NONE_PICKED after resetMenu, and CONFIRM_BUTTON or CANCEL_BUTTON after a button is
	/// pressed.
	/// </summary>
	public int confirmState;


    public EditorMenuConfirm(string newTitleStr, ButtonBase newCaller) : base()
	{
		titleStr = newTitleStr;

		updateGame = true;
		drawRunningGame = true;
		drawBackgroundSprite = true;

        callerButton = newCaller;
    }

	public override void LoadContent()
	{
		base.LoadContent();

		buttonManager = new ButtonPositionManager(this);
		buttonManager.setSpacing(0.0f, buttonSpacing);
		buttonManager.DrawOffset().set(
			CalnoLioBase.GameWidth / 2, 
			CalnoLioBase.GameHeight / 2
			);
		setButtonManager(buttonManager);


		confirmButton = new EditorButtonBase(PigGameBase.mainSpriteImage, this, 
			"Accept", 
			new FontDrawer(MidGame.spriteFontEditor), 
			new GenericButtonActioner(CONFIRM_BUTTON, 0), 0, 0, -1);
		cancelButton = new EditorButtonBase(PigGameBase.mainSpriteImage, this,
			"Cancel", 
			new FontDrawer(MidGame.spriteFontEditor), 
			new GenericButtonActioner(CANCEL_BUTTON, 0), 0, 0, -1);
		

		addButton(confirmButton);
		addButton(cancelButton);
	

		LinkAllButtonsVertically();
		// Cancel is both the back button and the first button to get focus, so backing out of the
		// prompt counts as cancel.
		SetBackButton(cancelButton);
		SetFirstButton(cancelButton);
		
		backSprite.SetColor(0, 0, 0, 0.8f);
	}

	public override void resetMenu()
	{
		base.resetMenu();

		confirmState = NONE_PICKED;
		buttonManager.setWidth(BaseObj.GetCastGame<MidGame>().getWidth());
	}

	public override void MenuUpdate(FrameTime frameTime)
	{
		base.MenuUpdate(frameTime);	
	}

	public override void MenuDraw()
	{
		base.MenuDraw();

		PigGameBase.fontDrawer.Clear();
		PigGameBase.fontDrawer.AppendLocal(titleStr);
		PigGameBase.fontDrawer.SetColor(1,1,1,1);
		// Centres the title by half its measured width, 100 units off the vertical centre of the
		// screen.
		PigGameObj.scrapDrawVec1.set(
			CalnoLioBase.GameWidth * 0.5f - PigGameBase.fontDrawer.getWidth() * 0.5f,
			CalnoLioBase.GameHeight * 0.5f - 100
			);
		PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
	}
	
	/// <summary>
	/// The choice is stored before the prompt closes and before the caller's actioner is sent back
	/// to the parent, so the parent can read confirmState when it handles that action.
	/// </summary>
	public override void callFunction(ButtonActioner actioner)
	{
		int tempIndex = ((GenericButtonActioner)actioner).functionIndex;
		confirmState = tempIndex;
        parentMenu.setSubMenu(null);
        parentMenu.callFunction(callerButton.getButtonActioner());
    }
	
}
