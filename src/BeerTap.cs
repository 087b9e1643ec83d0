/*
 * Runs a pooled level object that hands out a BeerBall from time to time and shows foam while
 * doing so. LaunchObj takes a free slot from the game pool or the editor pool, each of 200, and
 * calls Launch, which puts the tap in STATE_INIT. Its first gameplay Update then places a floor
 * tile, tells a WallBarTop found at its position that it is under a tap, and moves to STATE_IDLE.
 * From there UpdateStates switches between IDLE, which waits and asks MyBeerActive, and REFILLING,
 * which SetState enters by launching a ball. REFILLING lasts until that ball is gone or leaves
 * state 11.
 */
using System.IO;
using UnityEngine;

public sealed class BeerTap : AnimSpriteObj
{
	public BeerTap()
	{
		this.anims = new SpriteAnim[2];
		BeerTap.spriteAnimShared = new SpriteAnimShared[2];
		this.cellWidth = 32;
		this.cellHeight = 32;
		this.hitWidthHalf = 16f;
		this.hitHeightHalf = 32f;
		this.worldType = 5;
		this.layerType = PigGameObj.LAYER_TYPE.FLOOR_NEAR;
	}

	/// <summary>
	/// Entering either state resets beerFillTimer, so the continuous-mode wait always starts again
	/// from zero. STATE_INIT only resets the timing here, and its work happens in Update.
	/// </summary>
	public override void SetState(int newState)
	{
		this.currentState = newState;
		this.currentStateTime = 0f;
		switch (this.currentState)
		{
		case STATE_IDLE:
			this.beerFillTimer.reset();
			this.PlayAnim(0, BeerTap.playSpeed);
			break;
		case STATE_REFILLING:
		{
			this.beerFillTimer.reset();
			float volumeFromCamera = this.GetVolumeFromCamera(this.soundMaxDist, this.soundFullVolume);
			PigGameObj.PlaySound(MidGame.BEER_FILLING_SOUND, volumeFromCamera);
			this.PlayAnim(1, BeerTap.playSpeed);
			// MyBeerActive is still called first, but in continuous mode a ball is launched
			// whatever it returns.
			if (!this.MyBeerActive() || this.continousSpawning)
			{
				float dirX = (!this.moveBeerToRight) ? -1f : 1f;
				this.myBeer = BeerBall.LaunchObj(this.pos.x, this.pos.y, 0f, dirX, 0f, false, 0x1d, this);
				// MyBeerActive matches this idLevel tag against EightBallHole and EightBallSpitter
				// entries.
				this.myBeer.spitterIdLevel = this.idLevel;
				this.myBeer.ConnectToBeerTap(this);
			}
			break;
		}
		}
	}

	/// <summary>
	/// With the reference cleared, a tap in REFILLING goes back to IDLE on its next UpdateStates.
	/// </summary>
	public void ReleaseMyBeer()
	{
		this.myBeer = null;
	}

	/// <summary>
	/// Returns true while the tap should hold off. The checks run in order. Any live BeerBall on
	/// this level within 64 units (4096 squared) blocks, even in continuous mode. After that,
	/// continuous mode with beerFillTimer ready allows a new ball. Otherwise the tap's own live
	/// ball blocks, and so does any EightBallHole that lists this idLevel or any EightBallSpitter
	/// that carries it.
	/// </summary>
	private bool MyBeerActive()
	{
		for (int i = 0; i < BeerBall.objList.Length; i++)
		{
			BeerBall beerBall = BeerBall.objList[i];
			if (beerBall != null && !beerBall.Deleted() && beerBall.currentLevel == this.currentLevel && beerBall.pos.distanceSquared(this.pos) <= BeerTap.beerTestDistSquared)
			{
				return true;
			}
		}
		if (this.continousSpawning && this.beerFillTimer.isReady())
		{
			return false;
		}
		if (this.myBeer != null && !this.myBeer.Deleted())
		{
			return true;
		}
		for (int j = 0; j < EightBallHole.objList.Length; j++)
		{
			EightBallHole eightBallHole = EightBallHole.objList[j];
			if (eightBallHole != null && !eightBallHole.Deleted())
			{
				for (int k = 0; k < eightBallHole.specialBallSpitterIdLevel.Length; k++)
				{
					if (eightBallHole.specialBallSpitterIdLevel[k] == this.idLevel)
					{
						return true;
					}
				}
			}
		}
		for (int l = 0; l < EightBallSpitter.objList.Length; l++)
		{
			EightBallSpitter eightBallSpitter = EightBallSpitter.objList[l];
			if (eightBallSpitter != null && !eightBallSpitter.Deleted() && eightBallSpitter.specialSpitterIdLevel == this.idLevel)
			{
				return true;
			}
		}
		return false;
	}

	public override void LoadContent()
	{
		this.cellWidth = 32;
		this.cellHeight = 32;
		int animIndex = 0;
		this.anims[animIndex] = new SpriteAnim(BeerTap.spriteAnimShared[animIndex], animIndex, true, BeerTap.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(448, 544), 1, this.animTimePerFrame);
		animIndex = 1;
		this.anims[animIndex] = new SpriteAnim(BeerTap.spriteAnimShared[animIndex], animIndex, true, BeerTap.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(480, 544), 1, this.animTimePerFrame);
		this.scale.set(2f);
		this.origin.set(0.5f);
		this.hitWidthHalf = 16f;
		this.hitHeightHalf = 32f;
	}

	/// <summary>
	/// Returns the first deleted slot that the current level accepts through GetNewOtherObj, or
	/// null if there is none. The pool is chosen by editor mode, so editor placements and gameplay
	/// draw on separate instances.
	/// </summary>
	public static BeerTap LaunchObj(Vec2 newPos)
	{
		if (PigGameBase.editorActive)
		{
			BeerTap.objList = BeerTap.objListEditor;
		}
		else
		{
			BeerTap.objList = BeerTap.objListGame;
		}
		for (int i = 0; i < BeerTap.objList.Length; i++)
		{
			if (BeerTap.objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(BeerTap.objList[i]) >= 0)
			{
				BeerTap.objList[i].Launch(newPos);
				return BeerTap.objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Always uses the game pool. LoadLevelData sets pos, and Launch then reuses it as the spawn
	/// position.
	/// </summary>
	public static BeerTap LaunchObj(StringReader scanner, bool verbose)
	{
		BeerTap.objList = BeerTap.objListGame;
		for (int i = 0; i < BeerTap.objList.Length; i++)
		{
			if (BeerTap.objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(BeerTap.objList[i]) >= 0)
			{
				BeerTap.objList[i].LoadLevelData(scanner, verbose);
				BeerTap.objList[i].Launch(BeerTap.objList[i].pos);
				return BeerTap.objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Starts in STATE_INIT so that the first gameplay Update can do its one-time placement work.
	/// </summary>
	public void Launch(Vec2 newPos)
	{
		this.Spawn();
		this.myBeer = null;
		this.pos.set(newPos.x, newPos.y);
		this.SetState(STATE_INIT);
		this.hitTimer.reset();
		this.angle = 0f;
		this.collRect.FindCollRect(newPos.x, newPos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		this.CollOn(false);
		this.PlayAnim(0, 1f);
	}

	/// <summary>
	/// Builds both pools once, then on every call marks each instance deleted. objList is left on
	/// the editor pool, and both LaunchObj overloads set it again before use.
	/// </summary>
	public static void StaticLoad()
	{
		if (BeerTap.spriteSheet == null)
		{
			BeerTap.spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		if (BeerTap.objListGame == null)
		{
			BeerTap.objListGame = new BeerTap[200];
			for (int i = 0; i < BeerTap.objListGame.Length; i++)
			{
				BeerTap.objListGame[i] = new BeerTap();
				BeerTap.objListGame[i].LoadContent();
			}
			BeerTap.objListEditor = new BeerTap[200];
			for (int j = 0; j < BeerTap.objListEditor.Length; j++)
			{
				BeerTap.objListEditor[j] = new BeerTap();
				BeerTap.objListEditor[j].LoadContent();
			}
		}
		BeerTap.objList = BeerTap.objListGame;
		for (int k = 0; k < BeerTap.objList.Length; k++)
		{
			BeerTap.objList[k].SetDeleted();
		}
		BeerTap.objList = BeerTap.objListEditor;
		for (int l = 0; l < BeerTap.objList.Length; l++)
		{
			BeerTap.objList[l].SetDeleted();
		}
	}

	public override void SetDeleted()
	{
		this.myBeer = null;
		base.SetDeleted();
	}

	/// <summary>
	/// Emits launchCount foam particles 30 units above passPos, aimed at -90 degrees with 30
	/// degrees of spread. Nothing is emitted at particle settings at or below PARTICLE_OPTION_SOME.
	/// The shared pack is cleared first so that settings from other callers do not carry over.
	/// </summary>
	public static void LaunchBeerFoam(int launchCount, Vec2 passPos)
	{
		if (MidGame.particleOption <= MidGame.PARTICLE_OPTION_SOME)
		{
			return;
		}
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(passPos);
		FxInfoPack.staticPack.startPos.y = FxInfoPack.staticPack.startPos.y - 30f;
		FxInfoPack.staticPack.acc.set(0f, 0.00015f);
		FxInfoPack.staticPack.playSpeed = 0.6f;
		FxInfoPack.staticPack.speedAdd = 0.06f;
		FxInfoPack.staticPack.speedMin = 0.02f;
		FxInfoPack.staticPack.spawnRangeX = 18f;
		FxInfoPack.staticPack.spawnRangeY = 10f;
		FxInfoPack.staticPack.velLaunchAngle = -90f;
		FxInfoPack.staticPack.launchAngleRange = 30f;
		FxInfoPack.staticPack.newIdleAnimIndex = 20;
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.randomizeFrame = false;
		FxInfoPack.staticPack.startScale = 3f;
		FxInfoPack.staticPack.endScale = 3f;
		FxInfoPack.staticPack.lifetime = 600f;
		FxChunksGeneral.LaunchGroupSpread(launchCount);
	}

	private void UpdateStates(float timestep)
	{
		this.currentStateTime += timestep;
		switch (this.currentState)
		{
		// After waitTime (2000) the tap either starts refilling or restarts the wait.
		case STATE_IDLE:
			// beerFillTimer advances only while idle. In continuous mode it is what lets
			// MyBeerActive return false even while the tap's own ball still exists.
			this.beerFillTimer.update(timestep);
			if (this.currentStateTime > this.waitTime)
			{
				if (!this.MyBeerActive())
				{
					this.SetState(STATE_REFILLING);
				}
				else
				{
					this.currentStateTime = 0f;
				}
			}
			break;
		case STATE_REFILLING:
			this.hitTimer.update(timestep);
			// The 40-unit hitTimer gives six foam particles per firing for as long as the refill
			// lasts.
			if (this.hitTimer.isReady())
			{
				this.hitTimer.reset();
				BeerTap.LaunchBeerFoam(6, this.pos);
			}
			if (this.myBeer == null || this.myBeer.Deleted())
			{
				this.SetState(STATE_IDLE);
			}
			else if (this.myBeer != null && this.myBeer.currentState != 11)
			{
				FxInfoPack.staticPack.Clear();
				FxInfoPack.staticPack.startPos.set(this.pos);
				FxInfoPack.staticPack.newIdleAnimIndex = 0;
				FxInfoPack.staticPack.newLoopingAnim = false;
				FxInfoPack.staticPack.startScale = 3f;
				FxInfoPack.staticPack.endScale = 3f;
				FlashObj.LaunchGroupSpread(1);
				this.SetState(STATE_IDLE);
			}
			break;
		}
	}

	public override void Update(FrameTime frameTime)
	{
		float step = frameTime.GetStep() * this.lm;
		if (!PigGameBase.editorActive)
		{
			int currentState = this.currentState;
			// This branch runs only outside the editor, so taps placed in the editor stay in INIT.
			if (currentState == STATE_INIT)
			{
				PigGameObj.scrapVec1.set(this.pos);
				FloorTilesPoolTable.LaunchObjTop(PigGameObj.scrapVec1, 7);
				PigGameObj.lineStartPos.set(this.pos);
				PigGameObj.lineEndPos.set(this.pos);
				// Start and end are the same point, so this asks which wall object lies at the tap
				// itself. classType 0xBA is checked before the cast to WallBarTop.
				PigGameObj pigGameObj = MidGame.CurrentLevel().LineHitWallObjs4(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1, -1, -1, -1);
				if (pigGameObj != null && pigGameObj.classType == 0xBA)
				{
					WallBarTop wallBarTop = (WallBarTop)pigGameObj;
					wallBarTop.SetToUnderBeerTap();
				}
				this.SetState(STATE_IDLE);
			}
		}
		this.bobTime += step;
		// States advance only while level gameplay is running, but the bob keeps going regardless.
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			this.UpdateStates(step);
		}
		base.Update(frameTime);
	}

	public override void Draw()
	{
		PigGameObj.scrapDrawVec3.set(PigGameObj.shadowOfs);
		base.DrawSpriteAnimCameraShadow(this.currentAnim, 0, PigGameObj.scrapDrawVec3);
		// bobY swings between -5 and 5, with a period of about 2094 time units (2π / 0.003).
		this.bobY = BeerTap.bobYMax * Mathf.Sin(BeerTap.bobTimeMod * this.bobTime);
		float y = this.pos.y;
		// pos is shifted only for drawing and put back afterwards, and the shadow was drawn before
		// the shift, so the shadow stays still while the sprite bobs 80 units above it.
		this.pos.y = this.pos.y - this.bobY;
		this.currentAnim.ClampFrameNum();
		PigGameObj.scrapDrawVec3.set(this.pos.x, this.pos.y - 80f);
		this.currentAnim.Draw(PigGameObj.scrapDrawVec3, 0f, this.origin, this.scale, this.color, 0);
		this.pos.y = y;
	}

	public override void EditorDraw()
	{
		PigGameObj.scrapDrawVec3.set(this.pos.x, this.pos.y);
		this.anims[0].Draw(PigGameObj.scrapDrawVec3, 0f, this.origin, this.scale, this.color, 0);
	}

	/// <summary>
	/// Writes continousSpawning and then moveBeerToRight, the same order LoadLevelData reads them
	/// in.
	/// </summary>
	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int nameIndex = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);
		saveStr = PigGameObj.SaveVerbose(saveStr, BeerTap.editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, this.continousSpawning);
		nameIndex++;
		saveStr = PigGameObj.SaveVerbose(saveStr, BeerTap.editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, this.moveBeerToRight);
		nameIndex++;
		return saveStr;
	}

	public override void LoadLevelData(StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		// Files below version 58 carry neither flag, and files below 59 lack the direction flag. A
		// skipped field keeps whatever value the instance already had.
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 58)
		{
			PigGameObj.LoadVerbose(scanner, verbose);
			this.continousSpawning = PigGameObj.LoadBoolean(scanner);
		}
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 59)
		{
			PigGameObj.LoadVerbose(scanner, verbose);
			this.moveBeerToRight = PigGameObj.LoadBoolean(scanner);
		}
	}

	/// <summary>
	/// InfoBoxUpdateExtra and InfoBoxEditValueExtra address these rows by the fixed indices 8 and
	/// 9, the values of EDITOR_CONTINUOUS_BALLS and EDITOR_MOVE_BEER_RIGHT.
	/// </summary>
	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int nameIndex = 0;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateBool(infoButtons[PigGameObj.infoIndex], pmenu, BeerTap.editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateBool(infoButtons[PigGameObj.infoIndex], pmenu, BeerTap.editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		PigGameObj.infoIndex++;
		return infoButtons;
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[8], this.continousSpawning);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[9], this.moveBeerToRight);
	}

	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		switch (functionNumber)
		{
		case 8:
			this.continousSpawning = inputButton.GetBoolean();
			break;
		case 9:
			this.moveBeerToRight = inputButton.GetBoolean();
			break;
		}
	}

	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		BeerTap beerTap = (BeerTap)src;
		this.continousSpawning = beerTap.continousSpawning;
		this.moveBeerToRight = beerTap.moveBeerToRight;
	}

	public const int objMax = 200;

	protected const int ANIMS_IDLE = 0;

	protected const int ANIMS_REFILLING = 1;

	protected const int ANIMS_MAX = 2;

	protected const int STATE_INIT = 0;

	protected const int STATE_IDLE = 1;

	protected const int STATE_REFILLING = 2;

	public const int EDITOR_CONTINUOUS_BALLS = 8;

	public const int EDITOR_MOVE_BEER_RIGHT = 9;

	private static BeerTap[] objList;

	private static BeerTap[] objListGame;

	private static BeerTap[] objListEditor;

	private static SpriteSheet spriteSheet = null;

	private static SpriteAnimShared[] spriteAnimShared = null;

	private static float playSpeed = 1f;

	private static int nextAnimFrame = 0;

	private static float bobYMax = 5f;

	private static float bobTimeMod = 0.003f;

	private float bobY;

	private float bobTime;

	private BeerBall myBeer;

	private static float beerTestDistSquared = 4096f;

	private bool continousSpawning;

	private bool moveBeerToRight = true;

	private float waitTime = 2000f;

	private DelayTimer hitTimer = new DelayTimer(40f);

	private DelayTimer beerFillTimer = new DelayTimer(2000f);

	private float soundMaxDist = 1000f;

	private float soundFullVolume = 10f;

	private static string[] editorNames = new string[]
	{
		"Continuous Spawning",
		"Beer Moves to Right"
	};
}
