/*
 * Holds one level's settings in the editor and draws them as a single sprite: game mode, title,
 * difficulty range, extra players, camera zoom, a time or goal value, medal limits and later
 * additions. LaunchObj builds an instance, loads its content and registers it with the current
 * level; only then does Launch place it and switch collision off. The file overload reads saved
 * fields before Launch. SaveEditorData and LoadLevelData share one fixed field order, with newer
 * fields read only from newer file versions. The info box is built in editorNames order, refreshed
 * by EDITOR_* index and edited back with clamping, and the static lastGameModeEditor tracks the
 * active instance.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

public sealed class GameModeEditor : AnimSpriteObj
{
	/// <summary>
	/// Animation slot indices; ANIMS_MAX matches the one-element anims and spriteAnimShared arrays
	/// allocated in the constructor.
	/// </summary>
	protected const int ANIMS_IDLE = 0;
	protected const int ANIMS_MAX = 1;
	public const int objMax = 1;
	
	/// <summary>
	/// Info box button indices for each setting. They run 8 through 25, one per editorNames entry
	/// and in the same order, so InfoBoxPopulateExtra must place its buttons at these slots for the
	/// update and edit code to find them.
	/// </summary>
	public const int EDITOR_GAME_MODE = 8;
	public const int EDITOR_LEVEL_NAME = 9;
	public const int EDITOR_DIFF_MIN = 10;
	public const int EDITOR_DIFF_MAX = 11;
	public const int EDITOR_ADD_P2 = 12;
	public const int EDITOR_ADD_P3 = 13;
	public const int EDITOR_ADD_P4 = 14;
	public const int EDITOR_CAM_ZOOM = 15;
	public const int EDITOR_TIME_LIMIT = 16;
	public const int EDITOR_SILVER_MEDAL = 17;
	public const int EDITOR_GOLD_MEDAL = 18;
	public const int EDITOR_FLOOR_UNDER_WALLS = 19;
	public const int EDITOR_WORLD_PEARLS_TO_FINISH = 20;
	public const int EDITOR_BOSS_ICON_AWARDED = 21;
	public const int EDITOR_AREA_TYPE = 22;
	public const int EDITOR_STORY_SEGMENT = 23;
	public const int EDITOR_MOVIE_LEVEL = 24;
	public const int EDITOR_BALL_ARROW = 25;
	
	/// <summary>
	/// Shared by every instance and loaded once by StaticLoad; it must be set before InitAnim runs,
	/// because each SpriteAnim is built from it.
	/// </summary>
	private static SpriteSheet spriteSheet = null;
	/// <summary>
	/// Static, but every constructor call replaces it with a new one-element array, so it holds the
	/// shared animation data of the most recently constructed instance.
	/// </summary>
	private static SpriteAnimShared[] spriteAnimShared = null;
	private static float playSpeed = 1f;
	/// <summary>
	/// Default mode 18, which GetGameModeString names "Eat All Balls (Single Player)". FixTimes is
	/// not run at construction, so timeLimit starts at 60 rather than that mode's 30.
	/// </summary>
	public int gameMode = 18;
	public string levelTitle = string.Empty;
	public float difficultyMin = 0f;
	public float difficultyMax = 10f;
	public bool addPlayer2 = false;
	public bool addPlayer3 = false;
	public bool addPlayer4 = false;
	public float camZoom = 1f;
	/// <summary>
	/// Its meaning depends on the mode: SetupLevelGoalDetails relabels its button as a ball, hit,
	/// score or lap goal, a starting health and so on. FixTimes overwrites it whenever the mode
	/// changes.
	/// </summary>
	public float timeLimit = 60f;
	public float silverLimit = 20;
	public float goldLimit = 10;
	public bool floorUnderWalls = false;
	public int worldPearlsToFinish = 30;
	public int bossIconAwarded = -1;
	public int areaType = 0;
	public int storySegment = -1;
	public string movieLevelName = string.Empty;
	public bool showsBallArrow = true;
	/// <summary>
	/// The instance set by Launch, or claimed by Update when the slot is empty; SetDeleted clears
	/// it only if it still points at the deleted instance.
	/// </summary>
	public static GameModeEditor lastGameModeEditor = null;
	/// <summary>
	/// Four slots that Launch and SetDeleted both reset to null; nothing in this file fills them.
	/// </summary>
	public EditorPlayerStart[] playerStart = new EditorPlayerStart[4];

	/// <summary>
	/// Eighteen labels, one per saved field, in the order SaveEditorData writes them and
	/// InfoBoxPopulateExtra builds buttons. LoadLevelData must read the fields in this same order.
	/// </summary>
	static string[] editorNames = new string[] {"GameMode", "LevelTitle", "DiffMin", "DiffMax", "addPlayer2", "addPlayer3", "addPlayer4",
		"camZoom", "timeLimit", "Silver Limit", "Gold Limit", "floorUnderWalls", "World Pearls To Finish", "Boss Icon Awarded", "Area Type", "Story Segment", "Movie FileName", "Shows Ball Arrow"};

	
	/// <summary>
	/// The flags mark the object as undeletable, allowed only once per level and never placed by
	/// hand. The 16-pixel hit halves set here are set again and scaled in LoadContent.
	/// </summary>
	public GameModeEditor() 
	{
		this.anims = new SpriteAnim[1];
		GameModeEditor.spriteAnimShared = new SpriteAnimShared[1];
		this.cellWidth = 32;
		this.cellHeight = 32;
		this.hitWidthHalf = 16f;
		this.hitHeightHalf = 16f;
		this.canDeleteInEditor = false;
		this.editorSinglePlacement = true;
		this.editorNeverUserPlaced = true;
	}
	
	/// <summary>
	/// Loads the sprite sheet if needed, builds the idle animation and sets a doubled scale centred
	/// on the origin.
	/// </summary>
	public override void LoadContent()
	{
		GameModeEditor.StaticLoad();
		int rowAndColumnEnd = 16;
		this.InitAnim(ANIMS_IDLE, true, rowAndColumnEnd, rowAndColumnEnd, new Point(3, 6), 1);
		this.scale.set(2f);
		this.origin.set(0.5f);
		this.hitWidthHalf = 16f;
		this.hitHeightHalf = 16f;
		// Both halves are multiplied by scale.x, so with scale 2 each goes from 16 to 32, covering
		// the 64-pixel drawn sprite.
		this.hitWidthHalf *= this.scale.x;
		this.hitHeightHalf *= this.scale.x;
	}
	
	/// <summary>
	/// Passes the current static shared slot into the new SpriteAnim, then stores that animation's
	/// sharedData back into the slot. For a freshly constructed instance the slot is still null,
	/// because the constructor has just replaced the array.
	/// </summary>
	void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		this.anims[newAnimIndex] = new SpriteAnim(GameModeEditor.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, GameModeEditor.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
		GameModeEditor.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}
	
	/// <summary>
	/// Clears the static pointer only when it refers to this instance, so a newer editor object
	/// stays tracked.
	/// </summary>
	public override void SetDeleted()
	{
		base.SetDeleted();
		if (GameModeEditor.lastGameModeEditor == this)
		{
			GameModeEditor.lastGameModeEditor = null;
		}
		
		for (int i = 0; i < this.playerStart.Length; i++)
		{
			this.playerStart[i] = null;
		}
	}
	
	/// <summary>
	/// Spawns the object and makes it the tracked editor. It then places it, starts the idle
	/// animation and builds its collision rectangle from the scaled hit halves, with collision
	/// switched off afterwards.
	/// </summary>
	public void Launch(Vec2 newPos, float newAngle)
	{
		this.Spawn();
		GameModeEditor.lastGameModeEditor = this;
		for (int i = 0; i < this.playerStart.Length; i++)
		{
			this.playerStart[i] = null;
		}
		
		this.pos.set(newPos.x, newPos.y);
		this.angle = newAngle;
		this.PlayAnim(0, playSpeed);
		this.collRect.FindCollRect(newPos.x, newPos.y, this.hitWidthHalf, this.hitHeightHalf);
		UpdateCollExtents();
		this.CollOn(false);
	}
	
	/// <summary>
	/// GetNewOtherObj must return a non-negative slot for the object to be launched. If it returns
	/// a negative value, the built object is dropped and null is returned, so callers must handle
	/// null.
	/// </summary>
	public static GameModeEditor LaunchObj(Vec2 newPos, float newAngle)
	{
		var editorGo = new GameModeEditor();
		editorGo.LoadContent();
		if (MidGame.CurrentLevel().GetNewOtherObj(editorGo) >= 0)
		{
			editorGo.Launch(newPos, newAngle);
			return editorGo;
		}
		return null;
	}
	
	/// <summary>
	/// Level data is read before Launch, so Launch gets the pos and angle as they stand after
	/// loading rather than the constructor's values.
	/// </summary>
	public static GameModeEditor LaunchObj(StringReader scanner, bool verbose)
	{
		var editorGo = new GameModeEditor();
		editorGo.LoadContent();
		if (MidGame.CurrentLevel().GetNewOtherObj(editorGo) >= 0)
		{
			editorGo.LoadLevelData(scanner, verbose);
			editorGo.Launch(editorGo.pos, editorGo.angle);
			return editorGo;
		}
		return null;
	}
	
	/// <summary>
	/// Lazy and idempotent: the sheet is created on the first call only, and later calls return at
	/// once.
	/// </summary>
	public static void StaticLoad()
	{
		if (GameModeEditor.spriteSheet == null)
		{
			GameModeEditor.spriteSheet = new SpriteSheet("data/playeranims.png");
		}
	}
	
	/// <summary>
	/// Claims the static slot when it is empty, so after the tracked instance is deleted the next
	/// instance to update becomes the tracked one.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
		float step = frameTime.GetStep() * this.lm;
		if (GameModeEditor.lastGameModeEditor == null)
		{
			GameModeEditor.lastGameModeEditor = this;
		}
		base.Update(frameTime);
	}
	
	/// <summary>
	/// Clamps the current frame number before drawing, so an out-of-range frame is never passed to
	/// the camera draw.
	/// </summary>
	public override void EditorDraw()
	{
		this.currentAnim.ClampFrameNum();
		this.DrawSpriteAnimCamera(this.currentAnim, 0);
	}
	
	/// <summary>
	/// Steps the mode by arg0 and clamps it to 0..30, then resets timeLimit for the new mode. For
	/// example, mode 29 with arg0 3 gives 32, which is clamped to 30; FixTimes has no case for 30,
	/// so timeLimit keeps its previous value. It always returns true.
	/// </summary>
	public override bool CycleVariables(int arg0)
	{
		this.gameMode += arg0;
		if (this.gameMode < 0)
		{
			this.gameMode = 0;
		}
		
		if (this.gameMode > 30)
		{
			this.gameMode = 30;
		}
		
		this.FixTimes(this.gameMode);
		return true;
	}

	/// <summary>
	/// Sets the default time or goal value for the current mode. Modes 20, 21, 29 and 30, and any
	/// unlisted value, leave timeLimit unchanged. For example, mode 8 sets 3 and mode 24 sets 1.
	/// </summary>
	void FixTimes(int newGameMode)
	{
		switch (this.gameMode)
		{
		case 0:
			timeLimit = 30;
			break;
		case 1:
			timeLimit = 5;
			break;
		case 2:
			timeLimit = 5;
			break;
		case 3:
			timeLimit = 60;
			break;
		case 4:
			timeLimit = 20;
			break;
		case 5:
			timeLimit = 30;
			break;
		case 6:
			timeLimit = 30;
			break;
		case 23:
			timeLimit = 30;
			break;
		case 27:
			timeLimit = 60;
			break;
		case 22:
			timeLimit = 30;
			break;
		case 7:
			timeLimit = 30;
			break;
		case 8:
			timeLimit = 3;
			break;
		case 9:
			timeLimit = 30;
			break;
		case 10:
			timeLimit = 30;
			break;
		case 11:
			timeLimit = 30;
			break;
		case 12:
			timeLimit = 3;
			break;
		case 13:
			timeLimit = 3;
			break;
		case 14:
			timeLimit = 60;
			break;
		case 15:
			timeLimit = 3;
			break;
		case 16:
			timeLimit = 60;
			break;
		case 17:
			timeLimit = 30;
			break;
		case 18:
			timeLimit = 30;
			break;
		case 19:
			timeLimit = 3;
			break;
		case 28:
			timeLimit = 3;
			break;
		case 20:
			break;
		case 24:
			timeLimit = 1;
			break;
		case 25:
			timeLimit = 30;
			break;
		case 26:
			timeLimit = 15;
			break;
		}
	}
	
	/// <summary>
	/// Lets the base class write its data first, then writes each field as an optional verbose
	/// label from editorNames followed by the value. index advances after each pair, so adding a
	/// field means adding a label at the matching position and a matching read in LoadLevelData.
	/// </summary>
	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int index = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[index], verbose);
		saveStr = EditObj.saveValue(saveStr, this.gameMode);
		index++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[index], verbose);
		saveStr = EditObj.saveValue(saveStr, this.levelTitle);
		index++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[index], verbose);
		saveStr = EditObj.saveValue(saveStr, this.difficultyMin);
		index++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[index], verbose);
		saveStr = EditObj.saveValue(saveStr, this.difficultyMax);
		index++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[index], verbose);
		saveStr = EditObj.saveValue(saveStr, this.addPlayer2);
		index++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[index], verbose);
		saveStr = EditObj.saveValue(saveStr, this.addPlayer3);
		index++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[index], verbose);
		saveStr = EditObj.saveValue(saveStr, this.addPlayer4);
		index++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[index], verbose);
		saveStr = EditObj.saveValue(saveStr, this.camZoom);
		index++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[index], verbose);
		saveStr = EditObj.saveValue(saveStr, this.timeLimit);
		index++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[index], verbose);
		saveStr = EditObj.saveValue(saveStr, this.silverLimit);
		index++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[index], verbose);
		saveStr = EditObj.saveValue(saveStr, this.goldLimit);
		index++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[index], verbose);
		saveStr = EditObj.saveValue(saveStr, this.floorUnderWalls);
		index++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[index], verbose);
		saveStr = EditObj.saveValue(saveStr, this.worldPearlsToFinish);
		index++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[index], verbose);
		saveStr = EditObj.saveValue(saveStr, this.bossIconAwarded);
		index++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[index], verbose);
		saveStr = EditObj.saveValue(saveStr, this.areaType);
		index++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[index], verbose);
		saveStr = EditObj.saveValue(saveStr, this.storySegment);
		index++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[index], verbose);
		saveStr = EditObj.saveValue(saveStr, this.movieLevelName);
		index++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[index], verbose);
		saveStr = EditObj.saveValue(saveStr, this.showsBallArrow);
		index++;
		return saveStr;
	}
	
	/// <summary>
	/// Reads the base data, then the fields in the order SaveEditorData writes them, consuming each
	/// verbose label before its value. The first nine fields are always present.
	/// </summary>
	public override void LoadLevelData(StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		PigGameObj.LoadVerbose(scanner, verbose);
		this.gameMode = PigGameObj.LoadInt(scanner);
		PigGameObj.LoadVerbose(scanner, verbose);
		this.levelTitle = PigGameObj.LoadString(scanner);
		PigGameObj.LoadVerbose(scanner, verbose);
		this.difficultyMin = PigGameObj.LoadFloat(scanner);
		PigGameObj.LoadVerbose(scanner, verbose);
		this.difficultyMax = PigGameObj.LoadFloat(scanner);
		PigGameObj.LoadVerbose(scanner, verbose);
		this.addPlayer2 = PigGameObj.LoadBoolean(scanner);
		PigGameObj.LoadVerbose(scanner, verbose);
		this.addPlayer3 = PigGameObj.LoadBoolean(scanner);
		PigGameObj.LoadVerbose(scanner, verbose);
		this.addPlayer4 = PigGameObj.LoadBoolean(scanner);
		PigGameObj.LoadVerbose(scanner, verbose);
		this.camZoom = PigGameObj.LoadFloat(scanner);
		PigGameObj.LoadVerbose(scanner, verbose);
		this.timeLimit = PigGameObj.LoadFloat(scanner);
		// Passes the just-read mode and the time value, truncated to an int, to the editor menu
		// when it exists. For example, 12.7 becomes 12.
		if (EditorMenuToolsSimple.staticThis != null)
		{
			EditorMenuToolsSimple.staticThis.LoadGameMode(this.gameMode, (int)this.timeLimit);
		}
		
		// Later fields are read only when the loading file's version is high enough. A field
		// missing from an older file keeps its current value, which is the field default for an
		// instance built by LaunchObj. For example, a version 30 file reads the medal limits,
		// floorUnderWalls and worldPearlsToFinish, and skips the rest.
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 24)
		{
			PigGameObj.LoadVerbose(scanner, verbose);
			this.silverLimit = PigGameObj.LoadFloat(scanner);
			PigGameObj.LoadVerbose(scanner, verbose);
			this.goldLimit = PigGameObj.LoadFloat(scanner);
		}
		
		// Reset before the version check, so files older than version 8 always load with this
		// false whatever the instance held before.
		this.floorUnderWalls = false;
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 8)
		{
			PigGameObj.LoadVerbose(scanner, verbose);
			this.floorUnderWalls = PigGameObj.LoadBoolean(scanner);
		}
		
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 26)
		{
			PigGameObj.LoadVerbose(scanner, verbose);
			this.worldPearlsToFinish = PigGameObj.LoadInt(scanner);
		}
		
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 43)
		{
			PigGameObj.LoadVerbose(scanner, verbose);
			this.bossIconAwarded = PigGameObj.LoadInt(scanner);
		}
		
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 48)
		{
			PigGameObj.LoadVerbose(scanner, verbose);
			this.areaType = PigGameObj.LoadInt(scanner);
		}
		
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 50)
		{
			PigGameObj.LoadVerbose(scanner, verbose);
			this.storySegment = PigGameObj.LoadInt(scanner);
		}
		
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 62)
		{
			PigGameObj.LoadVerbose(scanner, verbose);
			this.movieLevelName = PigGameObj.LoadString(scanner);
		}
		
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 64)
		{
			PigGameObj.LoadVerbose(scanner, verbose);
			this.showsBallArrow = PigGameObj.LoadBoolean(scanner);
		}
	}
	
	/// <summary>
	/// Each call builds a button of the field's type at the shared PigGameObj.infoIndex, then
	/// advances both that index and the local label index. The types and order must match the
	/// fields and the EDITOR_* constants; the movie name uses a file-picker button.
	/// </summary>
	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int index = 0;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[index], PigGameObj.infoIndex);
		index++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateText(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[index], PigGameObj.infoIndex);
		index++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFloat(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[index], PigGameObj.infoIndex);
		index++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFloat(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[index], PigGameObj.infoIndex);
		index++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateBool(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[index], PigGameObj.infoIndex);
		index++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateBool(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[index], PigGameObj.infoIndex);
		index++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateBool(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[index], PigGameObj.infoIndex);
		index++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFloat(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[index], PigGameObj.infoIndex);
		index++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFloat(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[index], PigGameObj.infoIndex);
		index++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFloat(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[index], PigGameObj.infoIndex);
		index++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFloat(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[index], PigGameObj.infoIndex);
		index++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateBool(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[index], PigGameObj.infoIndex);
		index++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[index], PigGameObj.infoIndex);
		index++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[index], PigGameObj.infoIndex);
		index++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[index], PigGameObj.infoIndex);
		index++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[index], PigGameObj.infoIndex);
		index++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFile(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[index], PigGameObj.infoIndex);
		index++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateBool(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[index], PigGameObj.infoIndex);
		index++;
		PigGameObj.infoIndex++;
		return infoButtons;
	}

	/// <summary>
	/// Appends the readable mode name to the game mode button's label. It then renames the time
	/// limit button after what timeLimit means in gmode, falling back to "Time Limit" for modes not
	/// listed.
	/// </summary>
	protected void SetupLevelGoalDetails(EditorButtonBase[] infoButtons, int gmode)
	{
		EditorButtonInput infoButton = (EditorButtonInput)infoButtons[EDITOR_GAME_MODE];
		string modeString = GetGameModeString(this.gameMode);
		infoButton.AddToButtonName(" " + modeString);
		infoButton = (EditorButtonInput)infoButtons[EDITOR_TIME_LIMIT];
		string timeString = "Time Limit";
		switch (gmode)
		{
		case 0:
			timeString = "Ball Goal";
			break;
		case 18:
			timeString = "UNUSED";
			break;
		case 1:
			timeString = "Ball Goal";
			break;
		case 2:
			timeString = "Hit Goal";
			break;
		case 4:
			timeString = "Star Touch Goal";
			break;
		case 5:
			timeString = "UNUSED";
			break;
		case 8:
			timeString = "Score Goal";
			break;
		case 12:
			timeString = "Lap Count";
			break;
		case 13:
			timeString = "Sandwich Goal";
			break;
		case 15:
			timeString = "Bird Hatch Goal";
			break;
		case 17:
			timeString = "Unused";
			break;
		case 20:
			timeString = "Unused";
			break;
		case 19:
			timeString = "Health Start";
			break;
		case 28:
			timeString = "Health Start";
			break;
		case 24:
			timeString = "Unused";
			break;
		case 25:
			timeString = "Scrub Goal";
			break;
		case 26:
			timeString = "Trash Goal";
			break;
		}
		
		infoButton.SetButtonName(timeString);
	}
	
	/// <summary>
	/// Returns an empty string for 30 and any other unlisted value, so the game mode button then
	/// gets only a trailing space added.
	/// </summary>
	string GetGameModeString(int gmode)
	{
		switch (gmode)
		{
		case 0:
			return "Yellow Ball";
		case 1:
			return "Barf Ball";
		case 2:
			return "Tail Ram";
		case 3:
			return "Timed";
		case 4:
			return "Star Chase";
		case 5:
			return "Block Break";
		case 6:
			return "Asteroids Only";
		case 22:
			return "Ice Cream Plus Asteroids";
		case 7:
			return "Ice Cream Only";
		case 8:
			return "Eight Ball";
		case 9:
			return "Spit Out (UNUSED)";
		case 10:
			return "Circle Power";
		case 11:
			return "Ring of Evil";
		case 12:
			return "Race";
		case 13:
			return "Sammiches";
		case 14:
			return "Timed Sammiches";
		case 15:
			return "Bird Nest";
		case 16:
			return "Eat Balls Fast (Single Player)";
		case 17:
			return "World Map (Single Player)";
		case 18:
			return "Eat All Balls (Single Player)";
		case 19:
			return "Survival: Avoid Damage, Eat All Balls (Single Player)";
		case 28:
			return "Survival: Defeat the Boss (Single Player)";
		case 20:
			return "MP World: Put Clams in here for MP level sets. (Multiplayer)";
		case 21:
			return "Menu: For making levels behind menus";
		case 29:
			return "Movie: Only used for cutscenes";
		case 23:
			return "Dartboard";
		case 27:
			return "Defend The Porcelain";
		case 24:
			return "Pearl Tiebreaker";
		case 25:
			return "Floor Scrubbing";
		case 26:
			return "Kitchen Cleaning";
		default:
			return string.Empty;
		}
	}
	
	/// <summary>
	/// Relabels the mode and time buttons first, then pushes every field into its button by
	/// EDITOR_* index. The boss icon button gets its extra details set before its value.
	/// </summary>
	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		EditorButtonInput infoButton = (EditorButtonInput)infoButtons[EDITOR_GAME_MODE];
		this.SetupLevelGoalDetails(infoButtons, this.gameMode);
		PigGameObj.UpdateEditorBox(infoButton, this.gameMode);
		infoButton = (EditorButtonInput)infoButtons[EDITOR_LEVEL_NAME];
		PigGameObj.UpdateEditorBox(infoButton, this.levelTitle);
		infoButton = (EditorButtonInput)infoButtons[EDITOR_DIFF_MIN];
		PigGameObj.UpdateEditorBox(infoButton, this.difficultyMin);
		infoButton = (EditorButtonInput)infoButtons[EDITOR_DIFF_MAX];
		PigGameObj.UpdateEditorBox(infoButton, this.difficultyMax);
		infoButton = (EditorButtonInput)infoButtons[EDITOR_ADD_P2];
		PigGameObj.UpdateEditorBox(infoButton, this.addPlayer2);
		infoButton = (EditorButtonInput)infoButtons[EDITOR_ADD_P3];
		PigGameObj.UpdateEditorBox(infoButton, this.addPlayer3);
		infoButton = (EditorButtonInput)infoButtons[EDITOR_ADD_P4];
		PigGameObj.UpdateEditorBox(infoButton, this.addPlayer4);
		infoButton = (EditorButtonInput)infoButtons[EDITOR_CAM_ZOOM];
		PigGameObj.UpdateEditorBox(infoButton, this.camZoom);
		infoButton = (EditorButtonInput)infoButtons[EDITOR_TIME_LIMIT];
		PigGameObj.UpdateEditorBox(infoButton, this.timeLimit);
		infoButton = (EditorButtonInput)infoButtons[EDITOR_SILVER_MEDAL];
		PigGameObj.UpdateEditorBox(infoButton, this.silverLimit);
		infoButton = (EditorButtonInput)infoButtons[EDITOR_GOLD_MEDAL];
		PigGameObj.UpdateEditorBox(infoButton, this.goldLimit);
		infoButton = (EditorButtonInput)infoButtons[EDITOR_FLOOR_UNDER_WALLS];
		PigGameObj.UpdateEditorBox(infoButton, this.floorUnderWalls);
		infoButton = (EditorButtonInput)infoButtons[EDITOR_WORLD_PEARLS_TO_FINISH];
		PigGameObj.UpdateEditorBox(infoButton, this.worldPearlsToFinish);
		infoButton = (EditorButtonInput)infoButtons[EDITOR_BOSS_ICON_AWARDED];
		UnlockTubeDoor.SetupDetailsBossIcon(infoButton, this.bossIconAwarded);
		PigGameObj.UpdateEditorBox(infoButton, this.bossIconAwarded);
		infoButton = (EditorButtonInput)infoButtons[EDITOR_AREA_TYPE];
		PigGameObj.UpdateEditorBox(infoButton, this.areaType);
		infoButton = (EditorButtonInput)infoButtons[EDITOR_STORY_SEGMENT];
		PigGameObj.UpdateEditorBox(infoButton, this.storySegment);
		infoButton = (EditorButtonInput)infoButtons[EDITOR_MOVIE_LEVEL];
		PigGameObj.UpdateEditorBox(infoButton, this.movieLevelName);
		infoButton = (EditorButtonInput)infoButtons[EDITOR_BALL_ARROW];
		PigGameObj.UpdateEditorBox(infoButton, this.showsBallArrow);
	}
	
	/// <summary>
	/// functionNumber is one of the EDITOR_* indices. The starting mode is kept so that FixTimes
	/// runs only when the mode really changes; editing any other field leaves timeLimit as the user
	/// set it.
	/// </summary>
	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		int originalGameMode = this.gameMode;
		switch (functionNumber)
		{
		case EDITOR_GAME_MODE:
			this.gameMode = inputButton.GetInt();
			if (this.gameMode < 0)
			{
				this.gameMode = 0;
			}
			
			if (this.gameMode > 30)
			{
				this.gameMode = 30;
			}
			
			break;
		case EDITOR_LEVEL_NAME:
			this.levelTitle = inputButton.GetString();
			break;
		case EDITOR_DIFF_MIN:
			this.difficultyMin = inputButton.GetFloat();
			break;
		case EDITOR_DIFF_MAX:
			this.difficultyMax = inputButton.GetFloat();
			break;
		case EDITOR_ADD_P2:
			this.addPlayer2 = inputButton.GetBoolean();
			break;
		case EDITOR_ADD_P3:
			this.addPlayer3 = inputButton.GetBoolean();
			break;
		case EDITOR_ADD_P4:
			this.addPlayer4 = inputButton.GetBoolean();
			break;
		case EDITOR_CAM_ZOOM:
			this.camZoom = inputButton.GetFloat();
			break;
		case EDITOR_TIME_LIMIT:
			// timeLimit is clamped to 1..150 in the two health-based modes and to 5..150
			// otherwise. For example, entering 2 in a normal mode stores 5, and entering 200
			// stores 150. The range depends on the mode in effect when the edit is made.
			int maxTime = 150;
			if (this.gameMode == LevelObj.GOAL_ALL_BALLS_HEALTH ||
				this.gameMode == LevelObj.GOAL_DEFEAT_BOSS)
			{
				int minTime = 1;
				this.timeLimit = inputButton.GetFloat();
				if (this.timeLimit < minTime)
				{
					this.timeLimit = minTime;
				}
			}
			else
			{
				int minTime = 5;
				this.timeLimit = inputButton.GetFloat();
				if (this.timeLimit < minTime)
				{
					this.timeLimit = minTime;
				}
			}
			
			if (this.timeLimit > maxTime)
			{
				this.timeLimit = maxTime;
			}
			
			break;
		case EDITOR_SILVER_MEDAL:
			this.silverLimit = inputButton.GetFloat();
			break;
		case EDITOR_GOLD_MEDAL:
			this.goldLimit = inputButton.GetFloat();
			break;
		case EDITOR_FLOOR_UNDER_WALLS:
			this.floorUnderWalls = inputButton.GetBoolean();
			break;
		case EDITOR_WORLD_PEARLS_TO_FINISH:
			this.worldPearlsToFinish = inputButton.GetInt();
			break;
		case EDITOR_BOSS_ICON_AWARDED:
			this.bossIconAwarded = inputButton.GetInt();
			// The entered number is mapped through GetBossWorldIndex before it is stored. The
			// refresh flag is then set so the info box is rebuilt with the new icon details.
			this.bossIconAwarded = UnlockTubeDoor.GetBossWorldIndex(this.bossIconAwarded);
			
			PigGameObj.updateInfoButton = true;
			break;
		case EDITOR_AREA_TYPE:
			this.areaType = inputButton.GetInt();
			// Area type is clamped to 0..3.
			if (this.areaType < 0)
			{
				this.areaType = 0;
			}
			
			if (this.areaType > 3)
			{
				this.areaType = 3;
			}
			
			break;
		case EDITOR_STORY_SEGMENT:
			this.storySegment = inputButton.GetInt();
			break;
		case EDITOR_MOVIE_LEVEL:
			this.movieLevelName = inputButton.GetString();
			break;
		case EDITOR_BALL_ARROW:
			this.showsBallArrow = inputButton.GetBoolean();
			break;
		}
		
		if (originalGameMode != this.gameMode)
		{
			this.FixTimes(this.gameMode);
		}
	}
	
	/// <summary>
	/// src must be a GameModeEditor, or the cast throws. All eighteen saved fields are copied, but
	/// playerStart is not, so the copy keeps its own start slots.
	/// </summary>
	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		GameModeEditor original = (GameModeEditor)src;
		this.gameMode = original.gameMode;
		this.levelTitle = original.levelTitle;
		this.difficultyMin = original.difficultyMin;
		this.difficultyMax = original.difficultyMax;
		this.addPlayer2 = original.addPlayer2;
		this.addPlayer3 = original.addPlayer3;
		this.addPlayer4 = original.addPlayer4;
		this.camZoom = original.camZoom;
		this.timeLimit = original.timeLimit;
		this.silverLimit = original.silverLimit;
		this.goldLimit = original.goldLimit;
		this.floorUnderWalls = original.floorUnderWalls;
		this.worldPearlsToFinish = original.worldPearlsToFinish;
		this.bossIconAwarded = original.bossIconAwarded;
		this.areaType = original.areaType;
		this.storySegment = original.storySegment;
		this.movieLevelName = original.movieLevelName;
		this.showsBallArrow = original.showsBallArrow;
	}
}
