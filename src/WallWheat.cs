/*
 * Pools and drives breakable wheat wall blocks that can hide balls, sway when bumped, burn and
 * spread fire, or be cut down. StaticLoad builds the shared sprite set and two fixed pools (game
 * and editor) once, and every call marks all pooled objects deleted. The LaunchObj overloads pick
 * a deleted pooled object, then Launch pairs it with a floor tile, randomises its draw offsets and
 * builds its animations. SetState picks collision, animation and tint for each state, and Update
 * advances timers that move growing and burning blocks on to later states. Balls leave through
 * BallRelease, which is reached only from Explode and from entering the burning state.
 */
using System.IO;

public sealed class WallWheat : WallBreakableBlock
{
	/// <summary>
	/// Per-piece draw offsets for the sprouts shown while growing. Each array has wheatPiecesMax
	/// entries, currently 1.
	/// </summary>
	private Vec2[] growingDrawOfs = new Vec2[WallWheat.wheatPiecesMax];

	/// <summary>
	/// Per-piece offsets from pos for the standing wheat sprites. Launch sets them at random, and
	/// Draw rotates them by the matching wheatAnglesTarget before drawing.
	/// </summary>
	private Vec2[] wheatDrawOfs = new Vec2[WallWheat.wheatPiecesMax];

	/// <summary>
	/// Pure sway angle for each piece, recomputed every Update from currentStateTime.
	/// </summary>
	private float[] wheatAngles = new float[WallWheat.wheatPiecesMax];

	/// <summary>
	/// Smoothed angle that is actually drawn; Update lerps it toward either the sway angle or the
	/// pushed lean.
	/// </summary>
	private float[] wheatAnglesTarget = new float[WallWheat.wheatPiecesMax];

	private float slideSpeed = 0.3f;

	private static float growingTime = 2000f;

	/// <summary>
	/// Left end of the block's horizontal centre line in world space, set in Launch together with
	/// diffSide and diffLenSquared.
	/// </summary>
	private Vec2 startSide = new Vec2();

	private Vec2 diffSide = new Vec2();

	private float diffLenSquared = 1f;

	private static SpriteAnimationSet spriteAnimSet;

	public const int ANIMS_WHEAT = 0;

	public const int ANIMS_CUT = 1;

	public const int ANIMS_GROWING = 2;

	public const int ANIMS_YELLOW_BALL = 3;

	public const int ANIMS_BARF_BALL = 4;

	public const int ANIMS_SPIKE_BALL = 5;

	public const int ANIMS_MAX = 6;

	private SpriteAnimation growingAnim;

	public const int STATE_IDLE = 0;

	public const int STATE_CUT_DOWN = 1;

	public const int STATE_GROWING = 2;

	public const int STATE_GROWING_FINISH = 3;

	public const int STATE_BURNING = 4;

	public const int STATE_BURNED_DOWN = 5;

	public float playSpeed = 0.5f;

	private float burningTime = 2000f;

	private Vec2 biggerScale = new Vec2();

	/// <summary>
	/// Cycles from 0 up to ghostTimeMax and wraps, giving the pulse for the ghosting ball highlight
	/// in Draw.
	/// </summary>
	private float ghostTime;

	private static float ghostTimeMax = 30f;

	/// <summary>
	/// Spaced interval for igniting neighbours while burning; both timers are reset on entering
	/// STATE_BURNING.
	/// </summary>
	private DelayTimer neighborBurnTimer = new DelayTimer(1000f);

	private DelayTimer fireTimer = new DelayTimer(60f);

	/// <summary>
	/// Collision filter passed to LineHitWallObjs4 when looking for neighbours to ignite.
	/// </summary>
	private int testFlags = 37;

	private static int nextAnimFrame = 0;

	private int shapeType;

	private SpriteAnimation ballAnim;

	/// <summary>
	/// Number of balls held inside; zeroed once they are released or the block is cut or burned
	/// down.
	/// </summary>
	private int ballCountLaunch = 1;

	/// <summary>
	/// Upper limit the editor clamps ballCountLaunch to.
	/// </summary>
	private static int ballsLaunchedMax = 4;

	private const int wheatPiecesMax = 1;

	private const int objMax = 1800;

	/// <summary>
	/// Points at whichever pool the last LaunchObj or StaticLoad selected; the static count and
	/// search helpers scan this list.
	/// </summary>
	public static WallWheat[] objList;

	private static WallWheat[] objListGame;

	private static WallWheat[] objListEditor;

	/// <summary>
	/// Object currently pushing the wheat; the wheat leans away from its x position until
	/// bumperTimer runs out.
	/// </summary>
	private PigGameObj bumperObj;

	private float bumperTimer = 0f;

	private static float pushedAngle = 25f;

	private static float swayAngleRange = 12f;

	private static float swaySpeed = 0.002f;

	private static float centerMoveRange = 7f;

	/// <summary>
	/// Grows by startingTimeOffsetAdd on every Launch, so each new block starts its sway at a
	/// different phase.
	/// </summary>
	private static float startingTimeOffset = 0f;

	private static float startingTimeOffsetAdd = 1f;

	private static float bumperTimeMax = 150f;

	private FloorTilesWheat connectedFloorWheat;

	public const int EDITOR_BALL_TYPE = 8;

	public const int EDITOR_BALL_COUNT = 9;

	private static string[] editorNames = new string[2] { "Ball Type", "Ball Count" };

	/// <summary>
	/// Constructor sets 16-unit half sizes, but LoadContent later replaces them with values scaled
	/// by scale.x.
	/// </summary>
	public WallWheat()
	{
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 16f;
		hitHeightHalf = 16f;
		worldType = 8;
		// Offsets are allocated once here and then only overwritten with set() in Launch.
		for (int i = 0; i < wheatDrawOfs.Length; i++)
		{
			wheatDrawOfs[i] = new Vec2();
			growingDrawOfs[i] = new Vec2();
		}
		collFlags = 78;
		classType = 124;
		playerCanJumpAgainOnMe = false;
		wallBlockType = false;
	}

	/// <summary>
	/// Resets currentStateTime to zero on every call, which restarts the timers in Update and the
	/// sway phase.
	/// </summary>
	public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime = 0f;
		switch (currentState)
		{
		case STATE_IDLE:
			collOn = true;
			PlayAnim(0, playSpeed);
			SetColor(1f, 1f, 1f, 1f);
			break;
		// Cut-down and burned-down blocks lose their balls and their collision, so nothing can hit
		// or ignite them again.
		case STATE_CUT_DOWN:
			hasBalls = false;
			ballCountLaunch = 0;
			collOn = false;
			PlayAnim(1, playSpeed);
			SetColor(0.7f, 0.7f, 0.7f, 1f);
			break;
		case STATE_BURNED_DOWN:
			hasBalls = false;
			ballCountLaunch = 0;
			collOn = false;
			PlayAnim(1, playSpeed);
			SetColor(0.3f, 0.3f, 0.3f, 0.5f);
			break;
		// Growing keeps collision on and plays the sprout animation at a third of playSpeed on top
		// of the cut stubble.
		case STATE_GROWING:
			collOn = true;
			PlayAnim(1, playSpeed);
			growingAnim.Play(2, playSpeed * 0.33f);
			SetColor(0.7f, 0.7f, 0.7f, 1f);
			break;
		case STATE_GROWING_FINISH:
			collOn = true;
			PlayAnim(0, playSpeed);
			SetColor(1f, 1f, 1f, 1f);
			break;
		// The smash sound plays only while balls remain, because BallRelease then sets
		// ballCountLaunch to zero.
		case STATE_BURNING:
			neighborBurnTimer.reset();
			fireTimer.reset();
			collOn = true;
			PlayAnim(0, playSpeed);
			SetColor(0.3f, 0.3f, 0.3f, 0.5f);
			if (ballCountLaunch > 0)
			{
				PigGameObj.PlaySoundRand(MidGame.FRUIT_SMASH1_SOUND, 3);
			}
			BallRelease();
			break;
		}
	}

	/// <summary>
	/// Allocation happens once, guarded by null checks; later calls only mark every pooled block
	/// deleted, for example when a level is reset.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", ANIMS_MAX, 32, 32);
			int gridEnd = 64;
			int cellSize = 32;
			int frameIndex = 51;
			int frameRow = 7;
			int animIndex = ANIMS_WHEAT;
			// Wheat and cut stubble are single looping frames in neighbouring cells of the same
			// row.
			spriteAnimSet.InitAnimData(animIndex, true, gridEnd, gridEnd, cellSize, cellSize, new Point(frameIndex, frameRow), 1);
			frameIndex++;
			animIndex = ANIMS_CUT;
			spriteAnimSet.InitAnimData(animIndex, true, gridEnd, gridEnd, cellSize, cellSize, new Point(frameIndex, frameRow), 1);
			frameIndex++;
			gridEnd = 4 * 32;
			cellSize = 16;
			animIndex = ANIMS_GROWING;
			// Growing uses 16-pixel cells, three frames, not looping.
			spriteAnimSet.InitAnimData(animIndex, false, gridEnd, gridEnd, cellSize, cellSize, new Point(107, 13), 3);
			frameIndex++;
			animIndex = ANIMS_YELLOW_BALL;
			// Ball icons are placed by pixel position given as multiples of cellSize, one frame
			// each.
			spriteAnimSet.InitAnimData(animIndex, true, new Point(26 * cellSize, 2 * cellSize), 1, cellSize, cellSize);
			animIndex = ANIMS_SPIKE_BALL;
			spriteAnimSet.InitAnimData(animIndex, true, new Point(30 * cellSize, 8 * cellSize), 1, cellSize, cellSize);
			animIndex = ANIMS_BARF_BALL;
			spriteAnimSet.InitAnimData(animIndex, true, new Point(31 * cellSize, 8 * cellSize), 1, cellSize, cellSize);
		}
		if (objListGame == null)
		{
			objListGame = new WallWheat[1800];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new WallWheat();
				objListGame[i].LoadContent();
			}
			objListEditor = new WallWheat[1800];
			for (int j = 0; j < objListEditor.Length; j++)
			{
				objListEditor[j] = new WallWheat();
				objListEditor[j].LoadContent();
			}
		}
		// Both pools are swept, leaving objList pointing at the editor pool until the next
		// LaunchObj switches it.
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

	/// <summary>
	/// Hit half sizes end as 16 * 2 = 32, so the block is 64 units wide at scale 2.
	/// </summary>
	public override void LoadContent()
	{
		pos.x = 800f;
		pos.y = 800f;
		scale.set(2f);
		biggerScale.set(5f);
		origin.set(0.5f);
		hitWidthHalf = 16f;
		hitHeightHalf = 16f;
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

	/// <summary>
	/// Ball type and count are set before Launch(spawnPos), so hasBalls is derived from the new
	/// count.
	/// </summary>
	public void Launch(Vec2 spawnPos, int ballSpawnType, int ballSpawnCount, int launchState)
	{
		ballType = ballSpawnType;
		ballCountLaunch = ballSpawnCount;
		Launch(spawnPos);
		SetState(launchState);
	}

	public void Launch(Vec2 spawnPos, int launchState)
	{
		Launch(spawnPos);
		SetState(launchState);
	}

	/// <summary>
	/// Each launch also claims a floor wheat tile at the same position and links the two both ways.
	/// </summary>
	public void Launch(Vec2 spawnPos)
	{
		Spawn();
		if (ballCountLaunch > 0)
		{
			hasBalls = true;
		}
		else
		{
			hasBalls = false;
		}
		connectedFloorWheat = FloorTilesWheat.LaunchObj(spawnPos);
		connectedFloorWheat.connectedWallWheat = this;
		pos.set(spawnPos);
		float xSpread = 20f;
		float ySpread = 20f;
		float growingYOfs = 10f;
		for (int i = 0; i < wheatDrawOfs.Length; i++)
		{
			// With 20-unit spreads, piece 0 gets x in [-10, 10) and y in [-16, 4), since the y
			// term subtracts 20 * 0.8.
			wheatDrawOfs[i].set((float)CalnoLioBase.Rand.NextDouble() * xSpread - xSpread * 0.5f, (float)CalnoLioBase.Rand.NextDouble() * ySpread - 20f * ((float)i + 0.8f));
			growingDrawOfs[i].set((float)CalnoLioBase.Rand.NextDouble() * xSpread - xSpread * 0.5f, (float)CalnoLioBase.Rand.NextDouble() * growingYOfs + growingYOfs);
		}
		// Sprites are created and positioned fresh on every launch, because a pooled object may
		// hold animations from an earlier use.
		currentAnimation = spriteAnimSet.NewAnimation(0, animTimePerFrame, playSpeed);
		currentAnimation.CreateSprites(wheatDrawOfs.Length);
		for (int j = 0; j < wheatDrawOfs.Length; j++)
		{
			currentAnimation.SetupSprite(j, false, origin, 0, pos, angle, scale, color);
		}
		growingAnim = spriteAnimSet.NewAnimation(2, animTimePerFrame, playSpeed * 0.33f);
		growingAnim.CreateSprites(growingDrawOfs.Length);
		for (int k = 0; k < growingDrawOfs.Length; k++)
		{
			growingAnim.SetupSprite(k, false, origin, 0, pos, angle, scale, color);
		}
		ballAnim = NewAnimationFull(spriteAnimSet, 3, animTimePerFrame, playSpeed);
		SetState(STATE_IDLE);
		neighborBurnTimer.reset();
		fireTimer.reset();
		ghostTime = 0f;
		// Both ends of the centre line are rotated by angle around pos; diffLenSquared = (2 *
		// hitWidthHalf)^2, so 64^2 = 4096 at the default scale, whatever the angle.
		startSide.set(0f - hitWidthHalf, 0f);
		MathHelp.RotateVector(startSide, MathHelp.toRadians(angle));
		startSide.add(pos);
		PigGameObj.scrapVec1.set(hitWidthHalf, 0f);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle));
		PigGameObj.scrapVec1.add(pos);
		diffSide.set(PigGameObj.scrapVec1);
		diffSide.subtract(startSide);
		diffLenSquared = diffSide.length2();
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf, angle);
		UpdateCollExtents();
		bumperTimer = 0f;
		bumperObj = null;
		// Overrides the zero that SetState(STATE_IDLE) just stored; overloads that call SetState
		// after this reset it to zero again.
		currentStateTime = startingTimeOffset;
		startingTimeOffset += startingTimeOffsetAdd;
	}

	/// <summary>
	/// Picks the pool that matches editor mode, then takes the first deleted object the current
	/// level also accepts; returns null after CouldntGetNewObj when none is free.
	/// </summary>
	public static WallWheat LaunchObj(Vec2 spawnPos)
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
				objList[i].Launch(spawnPos);
				return objList[i];
			}
		}
		CouldntGetNewObj();
		return null;
	}

	public static WallWheat LaunchObj(Vec2 spawnPos, int newBallType, int newBallCount, int launchState)
	{
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0)
			{
				objList[i].Launch(spawnPos, newBallType, newBallCount, launchState);
				return objList[i];
			}
		}
		CouldntGetNewObj();
		return null;
	}

	/// <summary>
	/// Builds a block from saved level text: ballType is cleared to 0 before loading, then the
	/// loaded position, ball type and count are used to launch it idle (state 0).
	/// </summary>
	public static WallWheat LaunchObj(StringReader scanner, bool verbose)
	{
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0)
			{
				objList[i].ballType = 0;
				objList[i].LoadLevelData(scanner, verbose);
				objList[i].Launch(objList[i].pos, objList[i].ballType, objList[i].ballCountLaunch, 0);
				return objList[i];
			}
		}
		CouldntGetNewObj();
		return null;
	}

	public override void SetDeleted()
	{
		connectedFloorWheat = null;
		base.SetDeleted();
	}

	/// <summary>
	/// Returns the index of the first live block in the current level at or after currIndex that
	/// holds countable balls (type 0 or 1), or -1 when there is none.
	/// </summary>
	public static int GetFirstBalls(int currIndex)
	{
		for (int i = currIndex; i < objList.Length; i++)
		{
			if (objList[i] != null && !objList[i].Deleted() && objList[i].currentLevel == MidGame.CurrentLevel() && objList[i].ballCountLaunch > 0 && (objList[i].ballType == 0 || objList[i].ballType == 1))
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Counts blocks, not balls: two blocks holding 3 and 1 type-0 balls give 2 here but 4 from
	/// ActiveBallCount.
	/// </summary>
	public static int ActiveYellowBallCount()
	{
		int total = 0;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i] != null && !objList[i].Deleted() && objList[i].currentLevel == MidGame.CurrentLevel())
			{
				total += objList[i].GetBallCountForArrow();
			}
		}
		return total;
	}

	public static int ActiveBallCount()
	{
		int ballCount = 0;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i] != null && !objList[i].Deleted() && objList[i].currentLevel == MidGame.CurrentLevel() && (objList[i].ballType == 0 || objList[i].ballType == 1))
			{
				ballCount += objList[i].ballCountLaunch;
			}
		}
		return ballCount;
	}

	/// <summary>
	/// Only ball types 0 and 1 count; type 2 blocks report 0 even when they hold balls.
	/// </summary>
	public override int GetBallCount()
	{
		if (ballCountLaunch > 0 && (ballType == 0 || ballType == 1))
		{
			return ballCountLaunch;
		}
		return 0;
	}

	public override int GetBallCountForArrow()
	{
		if (GetBallCount() >= 1)
		{
			return 1;
		}
		return 0;
	}

	public bool ObjBumped(PigGameObj bumpObj, Vec2 objVel)
	{
		if (!deleted || bumpObj.Deleted())
		{
			return true;
		}
		return false;
	}

	private void BumperHelper(PigGameObj newBumper)
	{
		bumperObj = newBumper;
		bumperTimer = bumperTimeMax;
	}

	/// <summary>
	/// A player always takes over as bumper and restarts the lean timer, whereas BallBumped records
	/// a ball only when no bumper is set.
	/// </summary>
	public override bool PlayerBumped(Player bumpPlayer)
	{
		BumperHelper(bumpPlayer);
		return true;
	}

	/// <summary>
	/// Damage flag 160 is checked first and smashes the block; otherwise flag 8 sets it burning,
	/// which returns false.
	/// </summary>
	public override bool DamageHit(DamageInfo damageInfo)
	{
		if (damageInfo.HasDamage(160))
		{
			return Explode(damageInfo);
		}
		if (damageInfo.HasDamage(8))
		{
			StartBurning();
		}
		return false;
	}

	public override bool BallBumped(BallObj bumpBall)
	{
		// Class 137 is cast to MobSpaceGoat and smashes the block, with attackDir pointing from
		// the wheat toward the ball.
		if (bumpBall.classType == 137)
		{
			MobSpaceGoat mobSpaceGoat = (MobSpaceGoat)bumpBall;
			if (mobSpaceGoat != null)
			{
				DamageInfo.staticDamage.Set(this, this);
				DamageInfo.staticDamage.attackDir.set(bumpBall.pos);
				DamageInfo.staticDamage.attackDir.subtract(pos);
				DamageInfo.staticDamage.damageType = 4;
				// Normalising is skipped when the ball sits exactly on pos, because a zero vector
				// has no direction.
				if (!DamageInfo.staticDamage.attackDir.isZero())
				{
					DamageInfo.staticDamage.attackDir.normalize();
				}
				Explode(DamageInfo.staticDamage);
				return true;
			}
		}
		else if (bumpBall.classType == 826)
		{
			CigarBall cigarBall = (CigarBall)bumpBall;
			if (bumpBall.IsOnFire())
			{
				cigarBall.StartingBurningWheat();
				StartBurning();
			}
		}
		if (bumperObj == null)
		{
			BumperHelper(bumpBall);
		}
		return true;
	}

	/// <summary>
	/// Emits flashes on the block, launches ballCountLaunch balls of ballType through
	/// WallSpaceBigBlock.SpawnOtherBalls, then zeroes the count so balls are released at most once.
	/// </summary>
	private void BallRelease()
	{
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(pos);
		FxInfoPack.staticPack.newIdleAnimIndex = 0;
		FxInfoPack.staticPack.newLoopingAnim = false;
		// With balls, the camera shakes and a small white flash is followed by a large one tinted
		// yellow for type 0, red for type 2 and white otherwise; with no balls, one medium flash
		// is launched.
		if (ballCountLaunch > 0)
		{
			PigGameBase.camera2D.CameraShake(800f, 5f);
			FxInfoPack.staticPack.playSpeed = 1f;
			FxInfoPack.staticPack.startScale = 2f;
			FxInfoPack.staticPack.endScale = 2f;
			FlashObj.LaunchGroupSpread(1);
			if (ballType == 0)
			{
				FxInfoPack.staticPack.newRed = 1f;
				FxInfoPack.staticPack.newGreen = 1f;
				FxInfoPack.staticPack.newBlue = 0f;
			}
			else if (ballType == 2)
			{
				FxInfoPack.staticPack.newRed = 1f;
				FxInfoPack.staticPack.newGreen = 0f;
				FxInfoPack.staticPack.newBlue = 0f;
			}
			else
			{
				FxInfoPack.staticPack.newRed = 1f;
				FxInfoPack.staticPack.newGreen = 1f;
				FxInfoPack.staticPack.newBlue = 1f;
			}
			FxInfoPack.staticPack.playSpeed = 0.3f;
			FxInfoPack.staticPack.startScale = 10f;
			FxInfoPack.staticPack.endScale = 10f;
			FlashObj.LaunchGroupSpread(1);
		}
		else
		{
			FxInfoPack.staticPack.startScale = 4f;
			FxInfoPack.staticPack.endScale = 4f;
			FlashObj.LaunchGroupSpread(1);
		}
		WallSpaceBigBlock.SpawnOtherBalls(pos, 0f, null, false, -1, this, ballCountLaunch, ballType);
		ballCountLaunch = 0;
	}

	/// <summary>
	/// Only an idle, live block can be smashed; chunk particles are skipped at the lowest particle
	/// option and reduced from 8 and 6 to 3 and 2 below the highest.
	/// </summary>
	protected override bool Explode(DamageInfo damageInfo)
	{
		if (currentState == STATE_IDLE && !deleted)
		{
			if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
			{
				FxInfoPack.staticPack.Clear();
				FxInfoPack.staticPack.startPos.set(pos);
				FxInfoPack.staticPack.spawnRangeX = 10f;
				FxInfoPack.staticPack.spawnRangeY = 10f;
				FxInfoPack.staticPack.speedAdd = 0.2f;
				FxInfoPack.staticPack.speedMin = 0.3f;
				FxInfoPack.staticPack.launchAngleRange = 360f;
				FxInfoPack.staticPack.decelSpeed = 0.0008f;
				FxInfoPack.staticPack.decelSpeedSpin = 0.0003f;
				FxInfoPack.staticPack.spinSpeedAdd = 0.15f;
				FxInfoPack.staticPack.spinSpeedMin = 0.07f;
				FxInfoPack.staticPack.newIdleAnimIndex = 55;
				FxInfoPack.staticPack.newLoopingAnim = false;
				FxInfoPack.staticPack.randomizeFrame = true;
				FxInfoPack.staticPack.startScale = scale.x;
				FxInfoPack.staticPack.endScale = scale.x;
				FxInfoPack.staticPack.lifetime = 1500f;
				if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
				{
					FxChunksGeneral.LaunchGroupSpread(8);
				}
				else
				{
					FxChunksGeneral.LaunchGroupSpread(3);
				}
				FxInfoPack.staticPack.spawnRangeX = 15f;
				FxInfoPack.staticPack.spawnRangeY = 15f;
				FxInfoPack.staticPack.speedAdd = 0.1f;
				FxInfoPack.staticPack.speedMin = 0.1f;
				FxInfoPack.staticPack.speedAddZ = 0.4f;
				FxInfoPack.staticPack.speedMinZ = 0.4f;
				FxInfoPack.staticPack.zPercentJump = 0.35f;
				if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
				{
					FxChunksGeneral.LaunchGroupSpread(6);
				}
				else
				{
					FxChunksGeneral.LaunchGroupSpread(2);
				}
			}
			BallRelease();
			PigGameObj.PlaySoundRand(MidGame.FRUIT_SMASH1_SOUND, 3);
			PigGameObj.lineStartPos.set(pos);
			PigGameObj.lineEndPos.set(pos);
			SetState(STATE_CUT_DOWN);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Ignoring blocks that are already burning, cut or burned down keeps neighbours from
	/// reigniting one another in a loop.
	/// </summary>
	public void StartBurning()
	{
		if (currentState != STATE_BURNING && currentState != STATE_CUT_DOWN && currentState != STATE_BURNED_DOWN)
		{
			SetState(STATE_BURNING);
		}
	}

	/// <summary>
	/// Casts a short line out of each of the four sides, 0, 90, 180 and 270 degrees; with
	/// hitWidthHalf 32 it runs from 33 to 63 units from the centre, reaching roughly one adjacent
	/// 64-unit block.
	/// </summary>
	public void BurnNeighbors()
	{
		for (int i = 0; i < 4; i++)
		{
			float sideAngle = (float)i * 90f;
			PigGameObj.scrapVec1.set(hitWidthHalf + 1f, 0f);
			MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(sideAngle));
			PigGameObj.lineStartPos.set(pos);
			PigGameObj.lineStartPos.add(PigGameObj.scrapVec1);
			PigGameObj.scrapVec1.set(hitWidthHalf + 31f, 0f);
			MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(sideAngle));
			PigGameObj.lineEndPos.set(pos);
			PigGameObj.lineEndPos.add(PigGameObj.scrapVec1);
			// Class 124 matches the classType this class sets in its constructor, so this search
			// finds neighbouring wheat.
			PigGameObj pigGameObj = MidGame.CurrentLevel().LineHitWallObjs4(PigGameObj.lineStartPos, PigGameObj.lineEndPos, testFlags, -1, -1, 124);
			if (pigGameObj != null && pigGameObj.currentState != STATE_BURNING && pigGameObj.currentState != STATE_CUT_DOWN && pigGameObj.currentState != STATE_BURNED_DOWN)
			{
				if (MidGame.verboseLog)
				{
					UnityEngine.Debug.Log("WallWheat::BurnNeighbors()::LineHitWallObjs:: i = " + i + " : hitBlock.classType = " + pigGameObj.classType + " = " + EditObj.GetGCNames()[pigGameObj.classType] + " : hitBlock.pos(x, y) = pos(" + pigGameObj.pos.x + ", " + pigGameObj.pos.y + ")");
				}
				pigGameObj.SetState(STATE_BURNING);
			}
			// A second search on the same line ignites class 126 objects using WallBrambles'
			// burning state.
			pigGameObj = MidGame.CurrentLevel().LineHitWallObjs4(PigGameObj.lineStartPos, PigGameObj.lineEndPos, testFlags, -1, -1, 126);
			if (pigGameObj != null && pigGameObj.currentState != WallBrambles.STATE_BURNING)
			{
				if (MidGame.verboseLog)
				{
					UnityEngine.Debug.Log("WallWheat::BurnNeighbors()::LineHitWallObjs:: i = " + i + " : hitBlock.classType = " + pigGameObj.classType + " = " + EditObj.GetGCNames()[pigGameObj.classType] + " : hitBlock.pos(x, y) = pos(" + pigGameObj.pos.x + ", " + pigGameObj.pos.y + ")");
				}
				pigGameObj.SetState(WallBrambles.STATE_BURNING);
			}
		}
	}

	public override bool AirSuckBumped(Player bumpPlayer)
	{
		return bumpPlayer.testAirSuck;
	}

	/// <summary>
	/// The ghost pulse and state time advance even when gameplay is not running, but state changes,
	/// sway and bumper decay happen only while it runs.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		float step = frameTime.GetStep() * lm;
		ghostTime += step;
		if (ghostTime > ghostTimeMax)
		{
			ghostTime = 0f;
		}
		currentStateTime += step;
		if (!PigGameBase.staticGame.LevelGameplayRunning())
		{
			return;
		}
		switch (currentState)
		{
		// Growing lasts until currentStateTime passes growingTime (2000), then the finish state
		// restarts the clock for another 2000 while the wheat fades in.
		case STATE_GROWING:
			growingAnim.Update(frameTime);
			if (currentStateTime > growingTime)
			{
				SetState(STATE_GROWING_FINISH);
			}
			break;
		case STATE_GROWING_FINISH:
			growingAnim.Update(frameTime);
			if (currentStateTime > growingTime)
			{
				SetState(STATE_IDLE);
			}
			break;
		case STATE_BURNING:
			neighborBurnTimer.update(step);
			fireTimer.update(step);
			// When burning ends the block ignites its neighbours once more before it becomes
			// burned down.
			if (currentStateTime >= burningTime)
			{
				BurnNeighbors();
				SetState(STATE_BURNED_DOWN);
				break;
			}
			if (neighborBurnTimer.isReady())
			{
				neighborBurnTimer.reset();
				BurnNeighbors();
			}
			if (fireTimer.isReady())
			{
				WallBrambles.LaunchFlames(pos);
				CigarBall.SpawnSmoke(pos, 270f, true);
			}
			// The tint darkens linearly with time: at 500 of 2000 it is 1 - 0.25 = 0.75.
			float shade = 1f - currentStateTime / burningTime;
			color.r = shade;
			color.g = shade;
			color.b = shade;
			break;
		}
		float leanRate = 0.25f;
		for (int i = 0; i < wheatDrawOfs.Length; i++)
		{
			// Sway is 12 * sin(0.002 * t + i); at t about 785 the sine is near 1, giving about 12
			// degrees, and the index term offsets each piece's phase.
			wheatAngles[i] = swayAngleRange * UnityEngine.Mathf.Sin(swaySpeed * currentStateTime + (float)i);
			if (bumperObj != null)
			{
				float leanAngle = pushedAngle;
				if (bumperObj.pos.x > pos.x)
				{
					leanAngle = 0f - pushedAngle;
				}
				// Leans to +25 degrees when the bumper is at or left of pos, and to -25 when it is
				// to the right; each update closes a quarter of the remaining gap.
				wheatAnglesTarget[i] = MathHelp.Lerp(wheatAnglesTarget[i], leanAngle, leanRate);
			}
			else
			{
				wheatAnglesTarget[i] = MathHelp.Lerp(wheatAnglesTarget[i], wheatAngles[i], leanRate);
			}
		}
		if (bumperObj != null)
		{
			bumperTimer -= step;
			if (bumperTimer <= 0f)
			{
				bumperTimer = 0f;
				bumperObj = null;
			}
		}
	}

	/// <summary>
	/// Steps through ball animation indices 1 to 5, wrapping both ways and skipping empty slots
	/// within six tries, then maps the index to ballType = index - 3, so 3, 4, 5 give types 0, 1,
	/// 2.
	/// </summary>
	public override int CycleAnim(int dir)
	{
		int animIndex = ballAnim.AnimIndex();
		// With no balls the search starts from 0, so stepping forward lands on index 1 and clears
		// the balls.
		if (ballCountLaunch < 1)
		{
			animIndex = 0;
		}
		int tries = 0;
		bool found = false;
		while (!found && tries < 6)
		{
			animIndex += dir;
			if (animIndex >= 6)
			{
				animIndex = 1;
			}
			else if (animIndex < 1)
			{
				animIndex = 5;
			}
			if (spriteAnimSet.animations[animIndex] != null)
			{
				found = true;
			}
			tries++;
		}
		// Index 1 or lower means no balls, and the count and hasBalls are cleared before ballType
		// is set.
		if (animIndex <= 1)
		{
			hasBalls = false;
			ballCountLaunch = 0;
		}
		if (ballCountLaunch > 0)
		{
			hasBalls = true;
		}
		ballType = animIndex - 3;
		return animIndex;
	}

	public override void EditorDraw()
	{
		base.EditorDraw();
		if (ballCountLaunch > 0)
		{
			ballAnim.Play(ballType + 3, playSpeed);
			ballAnim.Draw(0, pos, 0f, origin, scale, color);
		}
	}

	/// <summary>
	/// With ghosting on, a block holding balls draws only its ball icon, at scale 5 and tinted (2p,
	/// p, 3p), where p = ghostTime / 30 pulses from 0 to 1.
	/// </summary>
	public override void Draw()
	{
		if (currentLevel.ghostingOn && ballCountLaunch > 0)
		{
			ballAnim.Play(ballType + 3, playSpeed);
			float pulse = ghostTime / ghostTimeMax;
			ballAnim.Draw(0, pos, 0f, origin, biggerScale, 2f * pulse, pulse, 3f * pulse, Alpha());
		}
		else
		{
			// During the growing-finish state alpha rises with time, so at 1000 of 2000 the wheat
			// is drawn at 0.5.
			float drawAlpha = ((currentState != STATE_GROWING_FINISH) ? Alpha() : (currentStateTime / growingTime));
			// Stubble states draw a single unrotated sprite at pos; the other states draw each
			// piece at its rotated offset and smoothed angle.
			if (currentState == STATE_CUT_DOWN || currentState == STATE_BURNED_DOWN || currentState == STATE_GROWING)
			{
				currentAnimation.Draw(0, pos, 0f, origin, scale, Red(), Green(), Blue(), drawAlpha);
			}
			else
			{
				for (int i = 0; i < wheatDrawOfs.Length; i++)
				{
					PigGameObj.scrapDrawVec1.set(wheatDrawOfs[i]);
					MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(wheatAnglesTarget[i]));
					PigGameObj.scrapDrawVec1.add(pos);
					currentAnimation.Draw(i, PigGameObj.scrapDrawVec1, wheatAnglesTarget[i], origin, scale, Red(), Green(), Blue(), drawAlpha);
				}
			}
			if (currentState == STATE_GROWING)
			{
				for (int j = 0; j < growingDrawOfs.Length; j++)
				{
					PigGameObj.scrapDrawVec1.set(wheatDrawOfs[j]);
					PigGameObj.scrapDrawVec1.add(pos);
					growingAnim.Draw(j, PigGameObj.scrapDrawVec1, 0f, origin, scale, 1f, 1f, 1f, Alpha());
				}
			}
		}
	}

	/// <summary>
	/// Appends ball type, then ball count, after the base data; LoadLevelData must read them back
	/// in the same order.
	/// </summary>
	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int nameIndex = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, ballType);
		nameIndex++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, ballCountLaunch);
		nameIndex++;
		return saveStr;
	}

	public override void LoadLevelData(StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		PigGameObj.LoadVerbose(scanner, verbose);
		ballType = PigGameObj.LoadInt(scanner);
		PigGameObj.LoadVerbose(scanner, verbose);
		ballCountLaunch = PigGameObj.LoadInt(scanner);
		// hasBalls follows the loaded count, so any non-zero count marks the block as holding
		// balls.
		hasBalls = ballCountLaunch != 0;
	}

	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int nameIndex = 0;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		PigGameObj.infoIndex++;
		return infoButtons;
	}

	/// <summary>
	/// Appends the readable name of the ball type to the ball-type button, slot 8
	/// (EDITOR_BALL_TYPE).
	/// </summary>
	private void SetupDetails(EditorButtonBase[] infoButtons, int ballNum)
	{
		EditorButtonInput obj = (EditorButtonInput)infoButtons[8];
		string ballString = BallSpawner.GetBallString(ballNum);
		obj.AddToButtonName(" " + ballString);
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		SetupDetails(infoButtons, ballType);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[8], ballType);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[9], ballCountLaunch);
	}

	/// <summary>
	/// Function numbers 8 and 9 match EDITOR_BALL_TYPE and EDITOR_BALL_COUNT; out-of-range input is
	/// clamped and updateInfoButton is set so the editor box shows the clamped value.
	/// </summary>
	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		switch (functionNumber)
		{
		case 8:
		{
			ballType = inputButton.GetInt();
			// The editor limits ball type to 0..2, the values drawn by ball animations 3..5.
			int maxBallType = 2;
			if (ballType < 0)
			{
				ballType = 0;
				PigGameObj.updateInfoButton = true;
			}
			else if (ballType > maxBallType)
			{
				ballType = maxBallType;
				PigGameObj.updateInfoButton = true;
			}
			break;
		}
		case 9:
			// The count is clamped to 0..ballsLaunchedMax (4), and hasBalls is set to match.
			ballCountLaunch = inputButton.GetInt();
			if (ballCountLaunch <= 0)
			{
				hasBalls = false;
				if (ballCountLaunch < 0)
				{
					ballCountLaunch = 0;
					PigGameObj.updateInfoButton = true;
				}
			}
			else
			{
				hasBalls = true;
				if (ballCountLaunch > ballsLaunchedMax)
				{
					ballCountLaunch = ballsLaunchedMax;
					PigGameObj.updateInfoButton = true;
				}
			}
			break;
		}
	}

	/// <summary>
	/// Copies the ball settings after the base fields; src must be a WallWheat, or the cast throws.
	/// </summary>
	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		WallWheat wallWheat = (WallWheat)src;
		hasBalls = wallWheat.hasBalls;
		ballType = wallWheat.ballType;
		ballCountLaunch = wallWheat.ballCountLaunch;
	}
}
