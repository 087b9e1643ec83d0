/*
 * Runs a world-map warp tile from fixed pools of twelve, one pool for play and one for the editor.
 * StaticLoad must run first: it builds both pools once and marks every entry deleted. LaunchObj
 * then reuses a deleted entry the current level accepts. When a player who can interact bumps the
 * tile and the startup timer is ready, PlayerBumped loads the target level if needed and starts
 * the world-map transfer. Update counts frames of contact and restarts the timer while the player
 * stays on the tile, so standing still does not warp again at once.
 */
using System.IO;

public sealed class WorldNodeWarp : WallBlock
{
	public LevelObj connectLevelObj;

	/// <summary>
	/// Written on each warp, always with 0 in the shown code.
	/// </summary>
	private int lastLevelNodeIndex;

	private LevelObj lastActiveLevel;

	private static SpriteAnimationSet spriteAnimSet;

	/// <summary>
	/// Gates warps: PlayerBumped acts only when ready, and Update restarts it while the player is
	/// on the tile.
	/// </summary>
	private DelayTimer startupTimer = new DelayTimer(1000f);

	public const int STATE_OPEN = 0;

	public const int STATE_CLOSED = 1;

	public const int objMax = 12;

	private static WorldNodeWarp[] objList;

	private static WorldNodeWarp[] objListGame;

	private static WorldNodeWarp[] objListEditor;

	/// <summary>
	/// Contact counter: PlayerBumped adds one, each Update takes one away and floors it at 0, so a
	/// positive value means a bump since the last update.
	/// </summary>
	private int playerInTile;

	private bool requiresLeave;

	private static int nextAnimFrame = 0;

	private string levelName1 = "Test";

	public const int EDITOR_LEVEL_NAME1 = 8;

	private string nameTag = "My World Node";

	public const int EDITOR_TAG = 9;

	private int connectId1 = -1;

	public const int EDITOR_CONNECT_ID1 = 10;

	public float playSpeed = 1f / 24f;

	/// <summary>
	/// Editor labels, in the same order SaveEditorData writes and LoadLevelData reads the three
	/// fields.
	/// </summary>
	private static string[] editorNames = new string[3] { "LevelWorldFile1", "LevelWorldTitle1", "ConnectObjId_InWorld1" };

	public WorldNodeWarp()
	{
		cellWidth = 64;
		cellHeight = 64;
		// These halves are set again in LoadContent once the scale is known.
		hitWidthHalf = cellWidth / 2;
		hitHeightHalf = cellHeight / 2;
	}

	public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime = 0f;
	}

	/// <summary>
	/// Builds the sprite set and both pools only on the first call; every later call still marks
	/// all 24 pooled objects deleted.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 64, 64);
			int cycleTime = 8;
			spriteAnimSet.InitAnimData(7, loop: true, cycleTime, cycleTime, 64, 64, new Point(6, 7), 1);
			spriteAnimSet.InitAnimData(8, loop: true, cycleTime, cycleTime, 64, 64, new Point(6, 7), 1);
		}
		if (objListGame == null)
		{
			objListGame = new WorldNodeWarp[12];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new WorldNodeWarp();
				objListGame[i].LoadContent();
			}
			objListEditor = new WorldNodeWarp[12];
			for (int j = 0; j < objListEditor.Length; j++)
			{
				objListEditor[j] = new WorldNodeWarp();
				objListEditor[j].LoadContent();
			}
		}
		objList = objListGame;
		for (int k = 0; k < objList.Length; k++)
		{
			objList[k].SetDeleted();
		}
		objList = objListEditor;
		for (int l = 0; l < objList.Length; l++)
		{
			objList[l].SetDeleted();
		}
	}

	public override void LoadContent()
	{
		pos.x = 800f;
		pos.y = 800f;
		scale.set(3f);
		origin.set(0.5f);
		// Hit extents follow the scale: 64 / 2 = 32, times 3 gives a half size of 96.
		hitWidthHalf = cellWidth / 2;
		hitHeightHalf = cellHeight / 2;
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

	public void Launch(Vec2 spawnPos, float newAngle)
	{
		Spawn();
		SetState(STATE_OPEN);
		pos.set(spawnPos);
		angle = newAngle;
		// Animation 8 is one of the two sets up in StaticLoad.
		currentAnimation = NewAnimationFull(spriteAnimSet, 8, animTimePerFrame, playSpeed);
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
	}

	/// <summary>
	/// Picks the editor or game pool, then takes the first deleted entry the level accepts. Returns
	/// null if none is free or the level refuses every one.
	/// </summary>
	public static WorldNodeWarp LaunchObj(Vec2 spawnPos, float newAngle)
	{
		if (PigGameBase.editorActive)
		{
			objList = objListEditor;
		}
		else
		{
			objList = objListGame;
		}
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0)
			{
				objList[i].Launch(spawnPos, newAngle);
				return objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Always uses the game pool. Reads the saved data first so Launch places the object at the
	/// loaded position and angle.
	/// </summary>
	public static WorldNodeWarp LaunchObj(StringReader scanner, bool verbose)
	{
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0)
			{
				objList[i].LoadLevelData(scanner, verbose);
				objList[i].Launch(objList[i].pos, objList[i].angle);
				return objList[i];
			}
		}
		return null;
	}

	public override bool PlayerBumped(Player player)
	{
		// Still returns true, so a player who cannot interact is treated as bumped without a warp.
		if (!player.CanTalkInteract())
		{
			return true;
		}
		playerInTile++;
		if (startupTimer.isReady())
		{
			int nodeIndex = 0;
			int connectId = connectId1;
			// Loads the level from levelName1 only the first time and keeps it, so later warps
			// reuse the same loaded map.
			if (connectLevelObj == null)
			{
				MidGame.staticMidGame.MapTransferReset();
				MidGame.staticMidGame.StartTestMapLevelFromFile(levelName1);
				connectLevelObj = MidGame.CurrentMapNew();
			}
			MidGame.staticMidGame.BeginFirstWorldMapFile(connectLevelObj, null);
			PigGameObj.PlaySound(MidGame.TUBE_TRANSFER_SOUND1);
			lastLevelNodeIndex = nodeIndex;
			lastActiveLevel = connectLevelObj;
			// A connect id of 0 or below, including the default -1, skips moving the map player.
			if (connectId > 0)
			{
				MidGame.staticMidGame.mapPlayerNew.UpdateFromWorldTransfer(connectId, false);
			}
		}
		return true;
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		float step = frameTime.GetStep();
		// Scaled by lm before the state clock and timer advance.
		step *= lm;
		currentStateTime += step;
		startupTimer.update(step);
		// While the player remains, each ready timer is restarted. The next warp then waits the
		// full delay again.
		if (startupTimer.isReady() && playerInTile > 0)
		{
			startupTimer.reset();
		}
		playerInTile--;
		if (playerInTile < 0)
		{
			playerInTile = 0;
		}
	}

	public override void Draw()
	{
		DrawSpriteAnimationCamera(0, currentAnimation);
	}

	/// <summary>
	/// Writes a label and value for levelName1, nameTag and connectId1 after the base data.
	/// LoadLevelData must read them in this order.
	/// </summary>
	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int nameIndex = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);
		saveStr = SaveVerbose(saveStr, editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, levelName1);
		nameIndex++;
		saveStr = SaveVerbose(saveStr, editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, nameTag);
		nameIndex++;
		saveStr = SaveVerbose(saveStr, editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, connectId1);
		nameIndex++;
		return saveStr;
	}

	public override void LoadLevelData(StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		LoadVerbose(scanner, verbose);
		levelName1 = LoadString(scanner);
		LoadVerbose(scanner, verbose);
		nameTag = LoadString(scanner);
		LoadVerbose(scanner, verbose);
		connectId1 = LoadInt(scanner);
	}

	/// <summary>
	/// Adds two text rows and one int row, advancing the inherited infoIndex each time. The order
	/// must match editorNames.
	/// </summary>
	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int nameIndex = 0;
		infoButtons[infoIndex] = InternalInfoBoxPopulateText(infoButtons[infoIndex], pmenu, editorNames[nameIndex], infoIndex);
		nameIndex++;
		infoIndex++;
		infoButtons[infoIndex] = InternalInfoBoxPopulateText(infoButtons[infoIndex], pmenu, editorNames[nameIndex], infoIndex);
		nameIndex++;
		infoIndex++;
		infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[nameIndex], infoIndex);
		nameIndex++;
		infoIndex++;
		return infoButtons;
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		// Slots 8, 9 and 10 match the EDITOR_ constants and the function numbers in
		// InfoBoxEditValueExtra.
		UpdateEditorBox((EditorButtonInput)infoButtons[8], levelName1);
		UpdateEditorBox((EditorButtonInput)infoButtons[9], nameTag);
		UpdateEditorBox((EditorButtonInput)infoButtons[10], connectId1);
	}

	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		// Other function numbers are ignored here.
		switch (functionNumber)
		{
		case 8:
			levelName1 = inputButton.GetString();
			break;
		case 9:
			nameTag = inputButton.GetString();
			break;
		case 10:
			connectId1 = inputButton.GetInt();
			break;
		}
	}

	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		// The cast assumes src is also a WorldNodeWarp.
		WorldNodeWarp worldNodeWarp = (WorldNodeWarp)src;
		levelName1 = worldNodeWarp.levelName1;
		nameTag = worldNodeWarp.nameTag;
		connectId1 = worldNodeWarp.connectId1;
	}
}
