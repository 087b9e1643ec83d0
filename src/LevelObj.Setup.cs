/*
 * Sets up a level object: the first LoadContent loads the shared backgrounds, and each instance
 * allocates fixed-capacity object lists the first time it loads. LoadLevelFromFile reads a level's
 * text from disk or from the levels asset bundle and records its names. SetupPlayerPost then
 * activates, places and assigns controllers to players at the start markers held in playerStarts
 * and loadPlayerList, and marks the others as CPU. The remaining methods sort walls into per-row
 * buckets, spawn used powerups, add or remove a story co-op player, and look up objects by id or
 * position across the draw and collision lists in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public partial class LevelObj : PigGameObj
{
	private string levelTitle = "Level Name";

	public string levelFileName = "File Name";

	private string levelFileNameWithExt = "fileName.lev";

	private string uuidStr = string.Empty;

	private string levelDataStr = string.Empty;

	/// <summary>
	/// One flag per player start marker (four slots). ActivePlayerCountPreLoad counts the set
	/// flags, and SetupPlayerPost activates only the players whose flag is set.
	/// </summary>
	private bool[] playerStarts = new bool[4];

	private bool firstReminder = true;

	/// <summary>
	/// Shared by every level. LoadContent builds the backgrounds only while levelBackTennis is
	/// still null, so they load once.
	/// </summary>
	private static LevelBackTennis levelBackTennis;

	private static LevelBackCake levelBackCake;

	private static LevelBackSushi levelBackSushi;

	private static LevelBackPool levelBackPool;

	private static LevelBackKitchen levelBackKitchen;

	private static LevelBackFarm levelBackFarm;

	private static LevelBackRaceway levelBackRaceway;

	public LevelBack currentBack;

	private int levelBackIndex;

	/// <summary>
	/// Background ids. Only the tennis background is assigned in this file (see SetData).
	/// </summary>
	private const int LEVEL_BACK_CAKE = 0;

	private const int LEVEL_BACK_METAL = 1;

	private const int LEVEL_BACK_SUSHI = 2;

	private const int LEVEL_BACK_POOL = 3;

	private const int LEVEL_BACK_KITCHEN = 4;

	private const int LEVEL_BACK_FARM = 5;

	private const int LEVEL_BACK_RACEWAY = 6;

	private const int LEVEL_BACK_BILGE = 7;

	/// <summary>
	/// Indices of the separate draw lists that objects are placed into.
	/// </summary>
	public const int DRAW_LIST_WALLS = 0;

	public const int DRAW_LIST_PILLBUGS_PLAYER = 1;

	public const int DRAW_LIST_BALLS = 2;

	public const int DRAW_LIST_DECOR = 3;

	public const int DRAW_LIST_OTHER = 4;

	public const int DRAW_LIST_CEILING = 5;

	private int levelIndex;

	public int worldIndexLevel;

	public bool pearlWonAlready;

	/// <summary>
	/// Goal ids compared against goalType. GOAL_MAX (30) is one past the last id.
	/// </summary>
	public const int GOAL_YELLOW_BALL = 0;

	public const int GOAL_BARF_BALL = 1;

	public const int GOAL_PIG_TAIL = 2;

	public const int GOAL_TIMER = 3;

	public const int GOAL_STAR = 4;

	public const int GOAL_BREAK_SPACE_BLOCK = 5;

	public const int GOAL_ASTEROID = 6;

	public const int GOAL_ICE_CREAM = 7;

	public const int GOAL_EIGHT_BALL = 8;

	public const int GOAL_SPIT_OUT = 9;

	public const int GOAL_CIRCLE_POWER = 10;

	public const int GOAL_CIRCLE_DAMAGE = 11;

	public const int GOAL_RACE = 12;

	public const int GOAL_SANDWICH = 13;

	public const int GOAL_SANDWICH_TIMER = 14;

	public const int GOAL_BIRD_NEST = 15;

	public const int GOAL_YELLOW_BALL_TIMED = 16;

	public const int GOAL_WORLD_MAP = 17;

	public const int GOAL_ALL_BALLS = 18;

	public const int GOAL_ALL_BALLS_HEALTH = 19;

	public const int GOAL_MP_WORLD_MAP = 20;

	public const int GOAL_MENU = 21;

	public const int GOAL_ASTEROID_PLUS = 22;

	public const int GOAL_DART_BOARD = 23;

	public const int GOAL_PEARL_TIE = 24;

	public const int GOAL_SCRUB_FLOOR = 25;

	public const int GOAL_CLEAN_KITCHEN = 26;

	public const int GOAL_DEFEND_TOILET = 27;

	public const int GOAL_DEFEAT_BOSS = 28;

	public const int GOAL_MOVIE = 29;

	public const int GOAL_MAX = 30;

	public int goalType;

	public bool levelGoalReached;

	protected int levelGoalMax = 5;

	public float difficultyMin;

	public float difficultyMax = 10f;

	public bool singlePlayerCPUsActive;

	public int spikeBallsSuckedStraws;

	public bool addPlayer2 = true;

	public bool addPlayer3 = true;

	public bool addPlayer4 = true;

	private int activePlayerNonCPU = 1;

	private bool ballCountNeedsUpdate = true;

	/// <summary>
	/// Eight-slot scratch array of hit objects, kept as a field so no new array is needed each
	/// time.
	/// </summary>
	private PigGameObj[] hitObjWorkList = new PigGameObj[8];

	private Vec2 levelScrapVec = new Vec2(0f);

	public Vec2 levelExtentsMin = new Vec2(0f);

	public Vec2 levelExtentsMax = new Vec2(0f);

	public Vec2 levelExtentsMinActual = new Vec2(0f);

	protected bool cameraLocked = true;

	public float cameraZoom = 1f;

	/// <summary>
	/// Zoom factors indexed by CAM_ZOOM_START (0), CAM_ZOOM_FAR (1) and CAM_ZOOM_REALLY_FAR (2),
	/// giving 1, 0.75 and 0.5.
	/// </summary>
	public float[] cameraZooms = new float[3]
	{
		1f,
		0.75f,
		0.5f
	};

	/// <summary>
	/// Squared distance limits, so distances can be compared without a square root: 16384 is 128²,
	/// 65536 is 256², 262144 is 512², 4194304 is 2048² and 6.7108864E+07 is 8192². DEFAULT equals
	/// MID.
	/// </summary>
	public const float MAXCOLLISIONDISTANCESQUARED_SMALL = 16384f;

	public const float MAXCOLLISIONDISTANCESQUARED_MID = 65536f;

	public const float MAXCOLLISIONDISTANCESQUARED_LARGE = 262144f;

	public const float MAXCOLLISIONDISTANCESQUARED_VERY_LARGE = 4194304f;

	public const float MAXCOLLISIONDISTANCESQUARED_MEGA = 6.7108864E+07f;

	public const float MAXCOLLISIONDISTANCESQUARED_DEFAULT = 65536f;

	/// <summary>
	/// Each xxxListCurr field pairs with the array named after it. The arrays have fixed sizes set
	/// in LoadContent, and slots past the count may be null.
	/// </summary>
	public int ballListCurr;

	public int yellowBallListCurr;

	public BallObj[] ballList;

	public int ballListBarfCurr;

	public int ballListMovingCurr;

	public BallObj[] ballListMoving;

	public int envCollListCurr;

	public PigGameObj[] envCollList;

	public int envCollActiveListCurr;

	public PigGameObj[] envCollActiveList;

	private int farBackListCurr;

	public PigGameObj[] farBackList;

	private int floorListCurr;

	public PigGameObj[] floorList;

	private int hitBallListCurr;

	public PigGameObj[] hitBallList;

	private int floorDynamicListCurr;

	public PigGameObj[] floorDynamicList;

	public int floorTopGameplayListCurr;

	public PigGameObj[] floorTopGameplayList;

	public int wallListCurr;

	public WallBlock[] wallList;

	private bool[] neighbors = new bool[4];

	/// <summary>
	/// Walls bucketed by row. Row r holds the walls whose vertical span covers blockYStart + r *
	/// gridSize (see SortWallList).
	/// </summary>
	public WallBlock[][] wallSortedMatrix;

	public int ceilingListCurr;

	public PigGameObj[] ceilingList;

	public int pillBugListCurr;

	public PigGameObj[] pillBugList;

	private int decorListCurr;

	public PigGameObj[] decorList;

	public int otherListCurr;

	public PigGameObj[] otherList;

	private int postListCurr;

	public PigGameObj[] postList;

	private int backListCurr;

	public PigGameObj[] backList;

	private int menuSpecialDrawListCurr;

	public PigGameObj[] menuSpecialDrawList;

	private string fileName = string.Empty;

	private Vec2 calc = new Vec2();

	private bool collisionInitFinished;

	private int layoutBlockWidth;

	private int layoutBlockHeight;

	private int incrementalIndex;

	public bool inIntro;

	private float blockYStart;

	public ButtonPromptAlways buttonPrompt;

	public solnoroMesh[] staticSprites = new solnoroMesh[7];

	public List<QuadGameObj> gameObjs = new List<QuadGameObj>();

	public List<SpriteAnim> spriteAnims = new List<SpriteAnim>();

	public List<SpriteObj> spriteObjs = new List<SpriteObj>();

	private static PigGameObj loadDataObj;

	public const int CAM_ZOOM_START = 0;

	public const int CAM_ZOOM_FAR = 1;

	public const int CAM_ZOOM_REALLY_FAR = 2;

	public bool drawFloorUnderWalls;

	public bool hasConveyorBelts;

	private solnoroSpriteCollectionData fullscreenTexture;

	private SpriteObj fullscreenSprite;

	private float fullscreenAlpha;

	public bool ghostingOn;

	private EditObj loadTempObj;

	public CheatBauble myCheatObj;

	public int healthExtraPowerup;

	public int timeExtraPowerup;

	public GameMode gameMode;

	private bool staticDrawn;

	public GameMode getGameMode()
	{
		return gameMode;
	}

	/// <summary>
	/// Copies the mode's goal type into goalType. The goal checks in this file read that field, so
	/// setting the mode here keeps them in step.
	/// </summary>
	public void setGameMode(GameMode newGameMode)
	{
		gameMode = newGameMode;
		goalType = gameMode.goalType;
	}

	/// <summary>
	/// Returns true only for GOAL_ALL_BALLS_HEALTH and GOAL_DEFEAT_BOSS.
	/// </summary>
	public bool getGameModeUsesHealth()
	{
		if (gameMode.goalType != GOAL_ALL_BALLS_HEALTH)
		{
			return gameMode.goalType == GOAL_DEFEAT_BOSS;
		}
		return true;
	}

	/// <summary>
	/// Marks the ball count as stale by setting ballCountNeedsUpdate. This method does not recount
	/// anything itself.
	/// </summary>
	public void RefreshBallCount()
	{
		ballCountNeedsUpdate = true;
	}

	public static void LoadTextures()
	{
	}

	/// <summary>
	/// Allocates lazily. The backgrounds, loadPlayerList entries and loadDataObj are built only
	/// while levelBackTennis is null. Each instance list is created only if it is still null, so
	/// calling this again keeps the existing arrays and their contents. Capacities come from the
	/// xxxObjLimit methods or fixed counts. envCollList and envCollActiveList are sized
	/// wallList.Length + otherList.Length (3600 + 1100 = 4700), so they can hold every wall and
	/// every other object at once.
	/// </summary>
	public override void LoadContent()
	{
		if (levelBackTennis == null)
		{
			Debug.Log("LevelObj.LoadContent start");
			for (int i = 0; i < loadPlayerList.Length; i++)
			{
				loadPlayerList[i] = new Player();
			}
			loadDataObj = new PigGameObj();
			loadDataObj.LoadContent();
			levelBackTennis = new LevelBackTennis("data/level1back.png", 0, 0, 1024, 386);
			levelBackTennis.LoadContent();
			levelBackCake = new LevelBackCake("data/level2backb.png", 0, 0, 1024, 386);
			levelBackCake.LoadContent();
			levelBackSushi = new LevelBackSushi("data/level3backb.png", 0, 0, 1024, 512);
			levelBackSushi.LoadContent();
			levelBackPool = new LevelBackPool("data/level4back.png", 0, 0, 1024, 512);
			levelBackPool.LoadContent();
			levelBackKitchen = new LevelBackKitchen("data/level3back.png", 0, 0, 1024, 512);
			levelBackKitchen.LoadContent();
			levelBackFarm = new LevelBackFarm("data/level2back.png", 0, 0, 1024, 512);
			levelBackFarm.LoadContent();
			levelBackRaceway = new LevelBackRaceway("data/level2backb.png", 0, 0, 1024, 386);
			levelBackRaceway.LoadContent();
		}
		// The lists below are allocated only if they are still null, so the arrays and their
		// contents survive repeated LoadContent calls.
		if (ballList == null)
		{
			ballList = new BallObj[BallObjLimit()];
		}
		if (ballListMoving == null)
		{
			ballListMoving = new BallObj[BallObjLimit()];
		}
		if (hitBallList == null)
		{
			hitBallList = new PigGameObj[1000];
		}
		if (floorList == null)
		{
			floorList = new PigGameObj[FloorObjLimit()];
		}
		if (floorDynamicList == null)
		{
			floorDynamicList = new PigGameObj[FloorDynamicObjLimit()];
		}
		if (farBackList == null)
		{
			farBackList = new PigGameObj[FarBackObjLimit()];
		}
		if (floorTopGameplayList == null)
		{
			floorTopGameplayList = new PigGameObj[FloorObjLimit()];
		}
		if (wallList == null)
		{
			wallList = new WallBlock[WallObjLimit()];
		}
		if (ceilingList == null)
		{
			ceilingList = new PigGameObj[CeilingObjLimit()];
		}
		if (pillBugList == null)
		{
			pillBugList = new PigGameObj[200];
		}
		if (decorList == null)
		{
			decorList = new PigGameObj[1000];
		}
		if (otherList == null)
		{
			otherList = new PigGameObj[1100];
		}
		if (postList == null)
		{
			postList = new PigGameObj[120];
		}
		if (backList == null)
		{
			if (MidGame.verboseLog)
			{
				Debug.Log("LevelObj.LoadContent allocating backList");
			}
			backList = new PigGameObj[1000];
		}
		// This size is read from wallList and otherList, so both must already be allocated above.
		if (envCollList == null)
		{
			int envCollSize = wallList.Length + otherList.Length;
			envCollList = new PigGameObj[envCollSize];
			envCollActiveList = new PigGameObj[envCollSize];
		}
		if (menuSpecialDrawList == null)
		{
			menuSpecialDrawList = new PigGameObj[20];
			if (MidGame.verboseLog)
			{
				Debug.Log("LevelObj.LoadContent end menuSpecialDrawList allocation");
			}
		}
		// A black full-screen sprite, made from the yellow block texture tinted to (0,0,0,1) and
		// scaled by fullscreenScaleX on both axes.
		if (fullscreenSprite == null)
		{
			fullscreenTexture = GLTexture.GetSpriteCollection("data/pigeatball_yellow_block.png");
			fullscreenSprite = new SpriteObj(fullscreenTexture);
			fullscreenSprite.SetColor(0f, 0f, 0f, 1f);
			fullscreenSprite.scale.set(fullscreenScaleX, fullscreenScaleX);
		}
		// nothing else gives a level its background (Update draws currentBack)
		SetData(0, levelFileName);
	}

	public static int FloorObjLimit()
	{
		return 7200;
	}

	public static int FloorDynamicObjLimit()
	{
		return 3600;
	}

	public static int WallObjLimit()
	{
		return 3600;
	}

	public static int FarBackObjLimit()
	{
		return 1800;
	}

	public static int CeilingObjLimit()
	{
		return 3600;
	}

	public static int BallObjLimit()
	{
		return 300;
	}

	public bool MultiplayerActive()
	{
		return MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.MULTIPLAYER;
	}

	/// <summary>
	/// Returns false for the world map, menu, timed yellow ball, all balls, all balls with health
	/// and boss goals, and true for every other goal. SetupPlayerPost uses it to decide whether
	/// easy mode trims player starts.
	/// </summary>
	public bool MultiplayerGoalType()
	{
		if (goalType != GOAL_WORLD_MAP && goalType != GOAL_MENU && goalType != GOAL_YELLOW_BALL_TIMED && goalType != GOAL_ALL_BALLS && goalType != GOAL_ALL_BALLS_HEALTH)
		{
			return goalType != GOAL_DEFEAT_BOSS;
		}
		return false;
	}

	public bool IsWorldMap()
	{
		return goalType == GOAL_WORLD_MAP;
	}

	public virtual bool MultiplayerLevelEditor()
	{
		return false;
	}

	public virtual bool IsMapLevelEditor()
	{
		return false;
	}

	/// <summary>
	/// Does nothing here. It is virtual, so subclasses may supply their own.
	/// </summary>
	public virtual void PopulateErrorList()
	{
	}

	/// <summary>
	/// True when the last LoadLevelFromFile call found non-empty text. That method clears
	/// levelDataStr at its start, so a failed load leaves this false.
	/// </summary>
	public bool LoadingTestLevel()
	{
		return levelDataStr != string.Empty;
	}

	public string GetFileName()
	{
		return fileName;
	}

	public string GetLevelTitle()
	{
		return levelTitle;
	}

	/// <summary>
	/// Tries loadFileStr on disk first. If the file is missing or its text is empty, it looks the
	/// file name (without its directory) up in MidGame.levelsBundle. fileName is set before either
	/// attempt, so it changes even when the load fails. On success, levelFileName becomes
	/// newLevelFileName cut at its first dot, and levelFileNameWithExt is stored. Returns false
	/// with levelDataStr empty if neither source gave text.
	/// </summary>
	public bool LoadLevelFromFile(string loadFileStr, string fullLevelNameWithExt, string newLevelFileName)
	{
		Debug.Log("MidGame::LoadLevelFromFile loadFileStr: " + loadFileStr + ", level file name: " + newLevelFileName);
		fileName = Path.GetFileNameWithoutExtension(newLevelFileName);
		levelDataStr = string.Empty;
		if (File.Exists(loadFileStr))
		{
			if (MidGame.verboseLog)
			{
				Debug.Log("MidGame::LoadLevelFromFile, attempting load from file string.");
			}
			levelDataStr = File.ReadAllText(loadFileStr);
		}
		if (levelDataStr == string.Empty)
		{
			TextAsset textAsset = MidGame.levelsBundle.LoadAsset<TextAsset>(Path.GetFileName(loadFileStr));
			if (MidGame.verboseLog)
			{
				Debug.Log("MidGame::LoadLevelFromFile" + loadFileStr);
				Debug.Log("handle check, handle.exists() " + (textAsset != null) + " ouyaRunning " + EnvironmentAdapter.ouyaRunning);
			}
			if (textAsset != null)
			{
				if (MidGame.verboseLog)
				{
					Debug.Log("MidGame::LoadLevelFromFile, attempting load with Resources handle.");
				}
				levelDataStr = textAsset.text;
			}
		}
		if (levelDataStr != string.Empty)
		{
			// Example: "world1_3.lev" gives dotIndex 8 and levelFileName "world1_3". A name that
			// starts with a dot (dotIndex 0), or has no dot (dotIndex -1), is kept whole.
			int dotIndex = newLevelFileName.IndexOf('.');
			if (dotIndex > 0)
			{
				levelFileName = newLevelFileName.Substring(0, dotIndex);
			}
			else
			{
				levelFileName = newLevelFileName;
			}
			levelFileNameWithExt = fullLevelNameWithExt;
			return true;
		}
		if (MidGame.verboseLog)
		{
			Debug.Log("LoadLevelFromFile: file failed to load.");
		}
		return false;
	}

	/// <summary>
	/// Stores the incremental index as both incrementalIndex and levelIndex, and always selects the
	/// tennis background as currentBack.
	/// </summary>
	public void SetData(int newIncrementalIndex, string newLevelName)
	{
		incrementalIndex = newIncrementalIndex;
		levelIndex = incrementalIndex;
		currentBack = levelBackTennis;
	}

	public PigGameObj SetupWall(int currBlock, float blockPosX, float blockPosY, int levelI, int levelJ)
	{
		return null;
	}

	public int ActivePlayerCountPreLoad()
	{
		int startCount = 0;
		for (int i = 0; i < playerStarts.Length; i++)
		{
			if (playerStarts[i])
			{
				startCount++;
			}
		}
		return startCount;
	}

	/// <summary>
	/// Prepares the players after a level loads. In multiplayer it resets the controller remap,
	/// then sets control type 11 for every slot whose setting is 12. In story easy mode with a
	/// multiplayer goal, it keeps only the first two set starts. Each remaining start activates its
	/// player, places it at loadPlayerList[k].pos and gives it a pad, which is its own index when
	/// the remap is -1 or less. Finally, the players past the first activePlayerNonCPU non-null
	/// entries are switched to CPU, for story and single-player co-op.
	/// </summary>
	public void SetupPlayerPost()
	{
		if (MidGame.staticMidGame.mapPlayerNew != null)
		{
			MidGame.staticMidGame.mapPlayerNew.activeInLevel = false;
		}
		activePlayerNonCPU = 1;
		int nextControlType = 3;
		bool configuredThisPass = false;
		if (MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.MULTIPLAYER)
		{
			MidGame.staticMidGame.ResetRemapPigControllers();
			// Cleared at the top of a multiplayer call, so inside the loop every starting player
			// is considered for a controller type. It is set again only after the loop, through
			// configuredThisPass.
			controllersConfigured = false;
			for (int i = 0; i < MidGame.controlTypePlayer.Length; i++)
			{
				if (MidGame.controlSettingPlayer[i] == 12)
				{
					MidGame.controlTypePlayer[i] = 11;
					MidGame.UpdateControlType(i);
				}
			}
		}
		if (MidGame.easyModeSet && MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.STORY && MultiplayerGoalType())
		{
			// Counts set starts in slot order and clears every start after the second,
			// deactivating those players. Example: starts [T,T,T,T] become [T,T,F,F].
			int keptStartCount = 0;
			for (int j = 0; j < MidGame.staticMidGame.playerList.Length; j++)
			{
				if (playerStarts[j])
				{
					keptStartCount++;
					if (keptStartCount > 2)
					{
						playerStarts[j] = false;
						MidGame.staticMidGame.playerList[j].ActiveInLevel(value: false);
					}
				}
			}
		}
		MidGame.staticMidGame.activePlayerCount = 0;
		for (int k = 0; k < playerStarts.Length; k++)
		{
			if (!playerStarts[k])
			{
				continue;
			}
			MidGame.staticMidGame.activePlayerCount++;
			Player player = MidGame.staticMidGame.playerList[k];
			int padInputReal = MidGame.staticMidGame.pigControllerRemap[k];
			if (padInputReal <= -1)
			{
				padInputReal = k;
			}
			player.SetPlayerNum(k, k, padInputReal, 0f);
			player.ActiveInLevel(value: true);
			player.FinalLevelPrep();
			if (MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.MULTIPLAYER && !controllersConfigured)
			{
				configuredThisPass = true;
				// Only slots with setting 12 and a current type of 11, 0, 1 or 2 are given a new
				// type. The new type is the lowest value at or above nextControlType (starting at
				// 3) that no slot holds.
				if (MidGame.controlSettingPlayer[k] == 12 && (MidGame.controlTypePlayer[k] == 11 || MidGame.controlTypePlayer[k] == 0 || MidGame.controlTypePlayer[k] == 2 || MidGame.controlTypePlayer[k] == 1))
				{
					bool clashFound = true;
					// Rescans until a full pass finds no clash. Raising nextControlType can make it equal a
					// value that an earlier slot held, so a single pass is not enough.
					while (clashFound)
					{
						clashFound = false;
						for (int l = 0; l < MidGame.controlTypePlayer.Length; l++)
						{
							if (MidGame.controlTypePlayer[l] == nextControlType)
							{
								nextControlType++;
								clashFound = true;
							}
						}
					}
					// Example: types [11,3,4,11] with next 3. The first pass bumps 3 to 4, then 4
					// to 5. The second pass finds no 5, so slot 0 gets 5 and next becomes 6 for
					// the following slot.
					MidGame.controlTypePlayer[k] = nextControlType;
					nextControlType++;
					MidGame.UpdateControlType(k);
				}
			}
			player.Pos(loadPlayerList[k].pos.x, loadPlayerList[k].pos.y);
			// on a world map the map player starts at the first player start, in this level (it was
			// spawned before the first map was loaded)
			if (k == 0 && MidGame.mapActive == MidGame.MAP_STATUS.WORLD && MidGame.staticMidGame.mapPlayerNew != null)
			{
				MidGame.staticMidGame.mapPlayerNew.Pos(loadPlayerList[k].pos.x, loadPlayerList[k].pos.y);
				MidGame.staticMidGame.mapPlayerNew.currentLevel = this;
			}
			// These flags make players 2 to 4 human here. In story mode the branch below resets
			// activePlayerNonCPU to 1 and turns them back to CPU.
			if (k == 1 && addPlayer2)
			{
				player.SetCPUControlled(newCPU: false);
				activePlayerNonCPU = 2;
			}
			if (k == 2 && addPlayer3)
			{
				player.SetCPUControlled(newCPU: false);
				activePlayerNonCPU = 3;
			}
			if (k == 3 && addPlayer4)
			{
				player.SetCPUControlled(newCPU: false);
				activePlayerNonCPU = 4;
			}
		}
		// Co-op adds player index 1 as a second human (if the conditions in AddSinglePlayerCoop2
		// hold), then counts non-null list entries in order and makes every entry after the second
		// a CPU.
		if (MidGame.singlePlayerCoopActive)
		{
			AddSinglePlayerCoop2();
			activePlayerNonCPU = 2;
			int playerCount = 0;
			for (int m = 0; m < MidGame.staticMidGame.playerList.Length; m++)
			{
				if (MidGame.staticMidGame.playerList[m] != null)
				{
					if (playerCount >= activePlayerNonCPU)
					{
						MidGame.staticMidGame.playerList[m].SetCPUControlled(newCPU: true);
					}
					playerCount++;
				}
			}
		}
		else if (MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.STORY)
		{
			activePlayerNonCPU = 1;
			int playerCount = 0;
			for (int n = 0; n < MidGame.staticMidGame.playerList.Length; n++)
			{
				if (MidGame.staticMidGame.playerList[n] != null)
				{
					if (playerCount >= activePlayerNonCPU)
					{
						MidGame.staticMidGame.playerList[n].SetCPUControlled(newCPU: true);
					}
					playerCount++;
				}
			}
		}
		if (configuredThisPass)
		{
			controllersConfigured = true;
		}
	}

	public int UsedPowerup
	{
		get;
		private set;
	}

	/// <summary>
	/// Resets UsedPowerup to -1, then does nothing outside story mode or when passedPowerup is -1.
	/// Otherwise it records one use in player progress, raises the UsedPowerup event, and spawns
	/// the powerup at each active human player's position offset by (16, 16). UsedPowerup holds the
	/// type once at least one player received it. Type 6 also calls gameMode.UsedAntenna once per
	/// such player.
	/// </summary>
	public void AddInActivePowerup(int passedPowerup)
	{
		UsedPowerup = -1;
		if (MidGame.gameCampaign != MidGame.GAME_CAMPAIGN.STORY)
		{
			return;
		}
		int powerupType = passedPowerup;
		if (powerupType != -1)
		{
			MidGame.playerProgress.PowerupCountUse(passedPowerup);
			EventsManager.TriggerEvent(EventName.UsedPowerup);
		}
		for (int i = 0; i < MidGame.staticMidGame.playerList.Length; i++)
		{
			if (MidGame.staticMidGame.playerList[i] != null && MidGame.staticMidGame.playerList[i].activeInLevel && !MidGame.staticMidGame.playerList[i].cpuControlled && powerupType != -1)
			{
				PigGameObj.scrapDrawVec2.set(MidGame.staticMidGame.playerList[i].pos);
				PigGameObj.scrapDrawVec2.x += 16f;
				PigGameObj.scrapDrawVec2.y += 16f;
				PowerupSpawner.SpawnPowerupInLevel(powerupType, PigGameObj.scrapDrawVec2, 0f, startsMoving: false);
				UsedPowerup = powerupType;
				if (powerupType == 6)
				{
					MidGame.CurrentLevel().gameMode.UsedAntenna();
				}
			}
		}
	}

	/// <summary>
	/// Only acts in story mode while exactly one human is active and start slot 0 is set. It
	/// activates player index 1 with its remapped pad (or index 1 if unmapped), places it one unit
	/// up and left of player 0, makes it human, and sets both counts to 2.
	/// </summary>
	public void AddSinglePlayerCoop2()
	{
		if (MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.STORY && activePlayerNonCPU == 1)
		{
			int coopPlayerIndex = 1;
			int firstStartIndex = 0;
			if (playerStarts[firstStartIndex])
			{
				Player player = MidGame.staticMidGame.playerList[coopPlayerIndex];
				Player firstPlayer = MidGame.staticMidGame.playerList[0];
				int padInputReal = MidGame.staticMidGame.pigControllerRemap[coopPlayerIndex];
				if (padInputReal <= -1)
				{
					padInputReal = coopPlayerIndex;
				}
				player.SetPlayerNum(coopPlayerIndex, coopPlayerIndex, padInputReal, 0f);
				player.ActiveInLevel(value: true);
				player.FinalLevelPrep();
				player.Pos(firstPlayer.pos.x - 1f, firstPlayer.pos.y - 1f);
				player.SetCPUControlled(newCPU: false);
				activePlayerNonCPU = 2;
				MidGame.staticMidGame.activePlayerCount = 2;
			}
		}
	}

	/// <summary>
	/// Reverses AddSinglePlayerCoop2 while two humans are active. Player index 1 is deactivated
	/// only if start slot 0 is set, but activePlayerNonCPU returns to 1 in either case.
	/// </summary>
	public void RemoveSinglePlayerCoop2()
	{
		if (MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.STORY && activePlayerNonCPU == 2)
		{
			int coopPlayerIndex = 1;
			int firstStartIndex = 0;
			if (playerStarts[firstStartIndex])
			{
				MidGame.staticMidGame.playerList[coopPlayerIndex].ActiveInLevel(value: false);
			}
			activePlayerNonCPU = 1;
		}
	}

	/// <summary>
	/// Counts walls from the front of wallList and stops at the first null, so the walls must sit
	/// packed at the start of the array. It takes rounded X and Y bounds, then walks Y from the
	/// lowest wall up to the highest in gridSize steps. Each row is filled with the walls whose
	/// span [pos.y + drawOffsetY, that + gridSize) contains that Y. With no walls, minY stays above
	/// maxY and no row is filled.
	/// </summary>
	public void SortWallList()
	{
		wallListCurr = 0;
		WallBlock wallBlock = null;
		float minY = 999999f;
		float maxY = -999999f;
		float minX = 999999f;
		float maxX = -999999f;
		for (int i = 0; i < wallList.Length; i++)
		{
			wallBlock = wallList[i];
			if (wallBlock != null)
			{
				if (wallBlock.pos.y < minY)
				{
					minY = Mathf.RoundToInt(wallBlock.pos.y);
				}
				if (wallBlock.pos.y > maxY)
				{
					maxY = Mathf.RoundToInt(wallBlock.pos.y);
				}
				if (wallBlock.pos.x > maxX)
				{
					maxX = Mathf.RoundToInt(wallBlock.pos.x);
				}
				if (wallBlock.pos.x < minX)
				{
					minX = Mathf.RoundToInt(wallBlock.pos.x);
				}
				wallListCurr++;
				continue;
			}
			break;
		}
		blockYStart = minY;
		float ySpanCells = (maxY - minY) / (float)gridSize;
		float xSpanCells = (maxX - minX) / (float)gridSize;
		// Example: with gridSize 32, minY 64 and maxY 384, the span is 10 cells, giving 12 rows.
		// Each new row array gets the X span in cells + 2 + 100 slots.
		int rowCount = Mathf.Abs((int)ySpanCells) + 2;
		int rowCapacity = Mathf.Abs((int)xSpanCells) + 2 + 100;
		// The matrix is reused when it already has enough rows. Reused rows keep their old length
		// and are cleared to null, and rowFill stops at that length.
		if (wallSortedMatrix == null || wallSortedMatrix.Length < rowCount)
		{
			wallSortedMatrix = new WallBlock[rowCount][];
		}
		int row = 0;
		while (minY <= maxY)
		{
			WallBlock[] rowWalls;
			if (wallSortedMatrix[row] == null)
			{
				wallSortedMatrix[row] = new WallBlock[rowCapacity];
				rowWalls = wallSortedMatrix[row];
			}
			else
			{
				int rowLength = wallSortedMatrix[row].Length;
				rowWalls = wallSortedMatrix[row];
				for (int j = 0; j < rowLength; j++)
				{
					rowWalls[j] = null;
				}
			}
			int rowFill = 0;
			for (int i = 0; i < wallListCurr; i++)
			{
				wallBlock = wallList[i];
				if (minY >= wallBlock.pos.y + wallBlock.drawOffsetY && minY < wallBlock.pos.y + wallBlock.drawOffsetY + (float)gridSize)
				{
					if (row < wallSortedMatrix.Length && rowFill < rowWalls.Length)
					{
						rowWalls[rowFill] = wallBlock;
						rowFill++;
					}
				}
			}
			minY += gridSize;
			row++;
		}
	}

	/// <summary>
	/// Searches the lists in a fixed order: balls, floor, dynamic floor, floor top, menu special,
	/// walls, ceiling, pill bugs, decor, other, back, then BoostTrail.objList. It returns the first
	/// match, so an id present in two lists resolves to the earlier one. ballListMoving,
	/// farBackList, envCollList and hitBallList are not searched.
	/// </summary>
	public PigGameObj FindObjByIdLevel(int idLevelCheck)
	{
		PigGameObj pigGameObj = null;
		pigGameObj = PigGameObj.FindObjByIdLevel(ballList, idLevelCheck);
		if (pigGameObj != null)
		{
			return pigGameObj;
		}
		pigGameObj = PigGameObj.FindObjByIdLevel(floorList, idLevelCheck);
		if (pigGameObj != null)
		{
			return pigGameObj;
		}
		pigGameObj = PigGameObj.FindObjByIdLevel(floorDynamicList, idLevelCheck);
		if (pigGameObj != null)
		{
			return pigGameObj;
		}
		pigGameObj = PigGameObj.FindObjByIdLevel(floorTopGameplayList, idLevelCheck);
		if (pigGameObj != null)
		{
			return pigGameObj;
		}
		pigGameObj = PigGameObj.FindObjByIdLevel(menuSpecialDrawList, idLevelCheck);
		if (pigGameObj != null)
		{
			return pigGameObj;
		}
		pigGameObj = PigGameObj.FindObjByIdLevel(wallList, idLevelCheck);
		if (pigGameObj != null)
		{
			return pigGameObj;
		}
		pigGameObj = PigGameObj.FindObjByIdLevel(ceilingList, idLevelCheck);
		if (pigGameObj != null)
		{
			return pigGameObj;
		}
		pigGameObj = PigGameObj.FindObjByIdLevel(pillBugList, idLevelCheck);
		if (pigGameObj != null)
		{
			return pigGameObj;
		}
		pigGameObj = PigGameObj.FindObjByIdLevel(decorList, idLevelCheck);
		if (pigGameObj != null)
		{
			return pigGameObj;
		}
		pigGameObj = PigGameObj.FindObjByIdLevel(otherList, idLevelCheck);
		if (pigGameObj != null)
		{
			return pigGameObj;
		}
		pigGameObj = PigGameObj.FindObjByIdLevel(backList, idLevelCheck);
		if (pigGameObj != null)
		{
			return pigGameObj;
		}
		pigGameObj = PigGameObj.FindObjByIdLevel(BoostTrail.objList, idLevelCheck);
		if (pigGameObj != null)
		{
			return pigGameObj;
		}
		return null;
	}

	/// <summary>
	/// Looks only in envCollList, which LoadContent sizes to hold walls plus other objects.
	/// </summary>
	public PigGameObj FindWallObjByPos(Vec2 posCheck)
	{
		PigGameObj pigGameObj = null;
		pigGameObj = PigGameObj.FindObjByPos(envCollList, posCheck);
		if (pigGameObj != null)
		{
			return pigGameObj;
		}
		return null;
	}

	/// <summary>
	/// Checks balls before pill bugs and returns the first object at the position.
	/// </summary>
	public PigGameObj FindTransferObjByPos(Vec2 posCheck)
	{
		PigGameObj pigGameObj = null;
		pigGameObj = PigGameObj.FindObjByPos(ballList, posCheck);
		if (pigGameObj != null)
		{
			return pigGameObj;
		}
		pigGameObj = PigGameObj.FindObjByPos(pillBugList, posCheck);
		if (pigGameObj != null)
		{
			return pigGameObj;
		}
		return null;
	}

	/// <summary>
	/// checkListCurr is passed by value, so the caller's count does not change. The list is cleared
	/// and refilled from 0. Each search is given the hits found so far, and class 25 hits
	/// (FloorTilesShadows) are unhidden. The loop stops on a null result or after 10 hits.
	/// </summary>
	public void HideLevelShadows(Vec2 checkPos, PigGameObj[] checkList, int checkListCurr)
	{
		checkListCurr = 0;
		for (int i = 0; i < checkList.Length; i++)
		{
			checkList[i] = null;
		}
		PigGameObj pigGameObj = null;
		int foundCount = 0;
		int maxFound = 10;
		do
		{
			pigGameObj = PigGameObj.FindObjByPos(floorList, checkPos, checkList);
			if (pigGameObj == null)
			{
				continue;
			}
			checkList[checkListCurr++] = pigGameObj;
			if (pigGameObj.classType == 25)
			{
				((FloorTilesShadows)pigGameObj).UnlockHide();
			}
		}
		while (pigGameObj != null && ++foundCount < maxFound);
	}

	/// <summary>
	/// Works the same way as HideLevelShadows, including the by-value count and the limit of 10
	/// hits, but activates each class 25 shadow instead of unhiding it.
	/// </summary>
	public void TriggerLevelShadows(Vec2 checkPos, PigGameObj[] checkList, int checkListCurr)
	{
		checkListCurr = 0;
		for (int i = 0; i < checkList.Length; i++)
		{
			checkList[i] = null;
		}
		PigGameObj pigGameObj = null;
		int foundCount = 0;
		int maxFound = 10;
		do
		{
			pigGameObj = PigGameObj.FindObjByPos(floorList, checkPos, checkList);
			if (pigGameObj == null)
			{
				continue;
			}
			checkList[checkListCurr++] = pigGameObj;
			if (pigGameObj.classType == 25)
			{
				((FloorTilesShadows)pigGameObj).TriggerActivate();
			}
		}
		while (pigGameObj != null && ++foundCount < maxFound);
	}

	/// <summary>
	/// Each search is given a copy that collects every hit of any class (newest first) along with
	/// the original entries. Only class 25 hits are appended to checkList and counted. The loop
	/// stops on a null result or after 5 shadows, and returns the new count.
	/// </summary>
	public int AddShadowToListByPos(Vec2 checkPos, PigGameObj[] checkList, int checkListCurr)
	{
		PigGameObj pigGameObj = null;
		int foundCount = 0;
		int maxFound = 5;
		List<PigGameObj> list = new List<PigGameObj>(checkList);
		do
		{
			pigGameObj = PigGameObj.FindObjByPos(floorList, checkPos, list.ToArray());
			if (pigGameObj != null)
			{
				list.Insert(0, pigGameObj);
			}
			if (pigGameObj != null && pigGameObj.classType == 25)
			{
				checkList[checkListCurr++] = pigGameObj;
				foundCount++;
			}
		}
		while (pigGameObj != null && foundCount < maxFound);
		return checkListCurr;
	}

	/// <summary>
	/// Scans the whole array, gaps included, and skips null and deleted balls.
	/// </summary>
	public void ResetBallAnims()
	{
		for (int i = 0; i < ballList.Length; i++)
		{
			if (ballList[i] != null && !ballList[i].Deleted())
			{
				ballList[i].RefreshAnim();
			}
		}
	}

	/// <summary>
	/// Appends hits to checkList and returns the new count. Order: up to 5 balls, one each from
	/// floor, dynamic floor, floor top, menu special, walls, ceiling and pill bugs, up to 2 decor,
	/// up to 5 other, one back, then up to 5 more each of floor and dynamic floor. At most 30
	/// entries are added past checkListCurr, so checkList needs that much room. Objects of
	/// excludeClass are skipped.
	/// </summary>
	public int AddObjToListByPos(Vec2 checkPos, PigGameObj[] checkList, int checkListCurr, int excludeClass)
	{
		PigGameObj pigGameObj = null;
		int foundCount = 0;
		int maxFound = 5;
		do
		{
			pigGameObj = PigGameObj.FindObjByPos(ballList, checkPos, checkList);
			if (pigGameObj != null && pigGameObj.classType != excludeClass)
			{
				checkList[checkListCurr++] = pigGameObj;
				foundCount++;
			}
		}
		while (pigGameObj != null && foundCount < maxFound);
		pigGameObj = PigGameObj.FindObjByPos(floorList, checkPos, checkList);
		if (pigGameObj != null && pigGameObj.classType != excludeClass)
		{
			checkList[checkListCurr++] = pigGameObj;
		}
		pigGameObj = PigGameObj.FindObjByPos(floorDynamicList, checkPos, checkList);
		if (pigGameObj != null && pigGameObj.classType != excludeClass)
		{
			checkList[checkListCurr++] = pigGameObj;
		}
		pigGameObj = PigGameObj.FindObjByPos(floorTopGameplayList, checkPos, checkList);
		if (pigGameObj != null && pigGameObj.classType != excludeClass)
		{
			checkList[checkListCurr++] = pigGameObj;
		}
		pigGameObj = PigGameObj.FindObjByPos(menuSpecialDrawList, checkPos, checkList);
		if (pigGameObj != null && pigGameObj.classType != excludeClass)
		{
			checkList[checkListCurr++] = pigGameObj;
		}
		pigGameObj = PigGameObj.FindObjByPos(wallList, checkPos, checkList);
		if (pigGameObj != null && pigGameObj.classType != excludeClass)
		{
			checkList[checkListCurr++] = pigGameObj;
		}
		pigGameObj = PigGameObj.FindObjByPos(ceilingList, checkPos, checkList);
		if (pigGameObj != null && pigGameObj.classType != excludeClass)
		{
			checkList[checkListCurr++] = pigGameObj;
		}
		pigGameObj = PigGameObj.FindObjByPos(pillBugList, checkPos, checkList);
		if (pigGameObj != null && pigGameObj.classType != excludeClass)
		{
			checkList[checkListCurr++] = pigGameObj;
		}
		// A second decor object is searched for only when the first one was accepted.
		pigGameObj = PigGameObj.FindObjByPos(decorList, checkPos, checkList);
		if (pigGameObj != null && pigGameObj.classType != excludeClass)
		{
			checkList[checkListCurr++] = pigGameObj;
			pigGameObj = PigGameObj.FindObjByPos(decorList, checkPos, checkList);
			if (pigGameObj != null && pigGameObj.classType != excludeClass)
			{
				checkList[checkListCurr++] = pigGameObj;
			}
		}
		foundCount = 0;
		do
		{
			pigGameObj = PigGameObj.FindObjByPos(otherList, checkPos, checkList);
			if (pigGameObj != null && pigGameObj.classType != excludeClass)
			{
				checkList[checkListCurr++] = pigGameObj;
				foundCount++;
			}
		}
		while (pigGameObj != null && foundCount < maxFound);
		pigGameObj = PigGameObj.FindObjByPos(backList, checkPos, checkList);
		if (pigGameObj != null && pigGameObj.classType != excludeClass)
		{
			checkList[checkListCurr++] = pigGameObj;
		}
		// These repeated floor and dynamic floor passes pick up objects beyond the single ones
		// taken above, because each search is given checkList with the earlier hits.
		foundCount = 0;
		do
		{
			pigGameObj = PigGameObj.FindObjByPos(floorList, checkPos, checkList);
			if (pigGameObj != null && pigGameObj.classType != excludeClass)
			{
				checkList[checkListCurr++] = pigGameObj;
				foundCount++;
			}
		}
		while (pigGameObj != null && foundCount < maxFound);
		foundCount = 0;
		do
		{
			pigGameObj = PigGameObj.FindObjByPos(floorDynamicList, checkPos, checkList);
			if (pigGameObj != null && pigGameObj.classType != excludeClass)
			{
				checkList[checkListCurr++] = pigGameObj;
				foundCount++;
			}
		}
		while (pigGameObj != null && foundCount < maxFound);
		return checkListCurr;
	}
}
