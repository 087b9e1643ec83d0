using System.IO;
using UnityEngine;

public partial class LevelObj : PigGameObj
{
	public const float MAXCOLLISIONDISTANCESQUARED_250 = 62500f;

	public const float MAXCOLLISIONDISTANCESQUARED_500 = 250000f;

	// drawListType while the other list is drawn (see DrawLevel)
	public const int DRAW_LIST_ABOVE_ALL_4 = 4;

	// class numbers LoadClassType reads these walls under
	public const int WALLKITCHENTILE = 145;

	public const int WALLLIBRARY = 205;

	private bool extentsStarted;

	/// <summary>
	/// Builds the level's objects from the text LoadLevelFromFile read. The text is what
	/// EditorLevelObj.SaveEditorLevel writes: the header, then the editor's object tree in pre-order,
	/// each node a header, its level data, a child flag and a next flag. Every node is handed to
	/// LoadClassType under the class number of its header.
	/// </summary>
	public void InitObjectsLoadFromString()
	{
		if (levelDataStr == string.Empty)
		{
			return;
		}
		PigGameObj.idLevelReset();
		StringReader scanner = new StringReader(levelDataStr);
		// only "lev" files carry the verbose tags, as in LoadEditorLevel
		bool verbose = EditorButtonLoad.getExtension(levelFileNameWithExt).Equals(PigGameBase.levelFileExt);
		PigGameObj.LoadVerbose(scanner, verbose);
		PigGameObj.LoadVerbose(scanner, verbose);
		EditorLevelObj.fileVersionNum_ActiveLoad = PigGameObj.LoadInt(scanner);
		int idToLoad = -1;
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 3)
		{
			PigGameObj.LoadVerbose(scanner, verbose);
			idToLoad = PigGameObj.LoadInt(scanner);
		}
		uuidStr = string.Empty;
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 7)
		{
			PigGameObj.LoadVerbose(scanner, verbose);
			uuidStr = scanner.ReadLine();
		}
		if (idToLoad != -1)
		{
			PigGameObj.idLevelStaticIndex = idToLoad;
		}
		if (loadTempObj == null)
		{
			loadTempObj = new EditObj();
		}
		extentsStarted = false;
		levelExtentsMin.set(0f);
		levelExtentsMax.set(0f);
		LoadObjTree(scanner, verbose);
		PigGameObj.idLevelCoordinateAfterLoad();
	}

	private void LoadObjTree(StringReader scanner, bool verbose)
	{
		bool next;
		do
		{
			loadTempObj.LoadEditorDataHeader(scanner, verbose);
			LoadClassType(loadTempObj.gameplayClassType, loadTempObj, scanner, verbose);
			bool child = loadTempObj.LoadChildExists(scanner, verbose);
			next = loadTempObj.LoadNextExists(scanner, verbose);
			if (child)
			{
				LoadObjTree(scanner, verbose);
			}
		}
		while (next);
	}

	/// <summary>
	/// Gives a loaded object the level id its editor node was saved with, so links between objects
	/// (FindObjByIdLevel) find it.
	/// </summary>
	public void FinishObjAdd(PigGameObj newObj, int newClass)
	{
		if (newObj != loadDataObj)
		{
			newObj.idLevel = loadTempObj.idLevel;
		}
	}

	/// <summary>
	/// Widens the level extents to take in the block at (x, y). Extents run from the first to the
	/// last block centre, on the 64-unit grid.
	/// </summary>
	public void ExpandExtents(float x, float y)
	{
		x = PigGameObj.FloatSnapToGrid(x, 64f);
		y = PigGameObj.FloatSnapToGrid(y, 64f);
		if (!extentsStarted)
		{
			extentsStarted = true;
			levelExtentsMin.set(x, y);
			levelExtentsMax.set(x, y);
			return;
		}
		levelExtentsMin.x = Mathf.Min(levelExtentsMin.x, x);
		levelExtentsMin.y = Mathf.Min(levelExtentsMin.y, y);
		levelExtentsMax.x = Mathf.Max(levelExtentsMax.x, x);
		levelExtentsMax.y = Mathf.Max(levelExtentsMax.y, y);
	}

	/// <summary>
	/// After all objects are loaded: the block layout from the extents, then the players on their
	/// starts. FinalLevelPrep follows.
	/// </summary>
	public void InitObjectsFinishUp()
	{
		levelExtentsMinActual.set(levelExtentsMin);
		layoutBlockWidth = (int)((levelExtentsMax.x - levelExtentsMin.x) / 64f) + 1;
		layoutBlockHeight = (int)((levelExtentsMax.y - levelExtentsMin.y) / 64f) + 1;
		SetupPlayerPost();
	}

	public void SnapToBlockPos(Vec2 snapPos)
	{
		snapPos.x = PigGameObj.FloatSnapToGrid(snapPos.x, 64f);
		snapPos.y = PigGameObj.FloatSnapToGrid(snapPos.y, 64f);
	}

	public bool PosOutsideLevel(Vec2 checkPos)
	{
		return checkPos.x < levelExtentsMin.x - 32f || checkPos.x > levelExtentsMax.x + 32f
			|| checkPos.y < levelExtentsMin.y - 32f || checkPos.y > levelExtentsMax.y + 32f;
	}

	// true when the block cell at checkPos is inside the level and holds no collidable object
	public bool HittingNonSolidCell(Vec2 checkPos)
	{
		levelScrapVec.set(checkPos);
		SnapToBlockPos(levelScrapVec);
		PigGameObj wallObj = FindWallObjByPos(levelScrapVec);
		return !PosOutsideLevel(levelScrapVec) && (wallObj == null || !wallObj.CollOn());
	}

	/// <summary>
	/// Leaves a random open block position in PigGameObj.scrapVec1; after 100 misses the last
	/// position tried is left there.
	/// </summary>
	public void GetRandomOpenCell()
	{
		for (int i = 0; i < 100; i++)
		{
			GetRandomPosInLevel(PigGameObj.scrapVec1);
			SnapToBlockPos(PigGameObj.scrapVec1);
			if (HittingNonSolidCell(PigGameObj.scrapVec1))
			{
				return;
			}
		}
	}

	public void FindLevelCenterPos(Vec2 centerPos)
	{
		centerPos.set((levelExtentsMin.x + levelExtentsMax.x) * 0.5f, (levelExtentsMin.y + levelExtentsMax.y) * 0.5f);
	}

	// the power cut of the clam map: balls at rest stop where they are
	public void ToggleAllPower(bool powerOn)
	{
		for (int i = 0; i < ballList.Length; i++)
		{
			if (ballList[i] != null && !ballList[i].Deleted())
			{
				ballList[i].TurnOnPower(powerOn);
			}
		}
	}
}
