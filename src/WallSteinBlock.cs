/*
 * Manages a pooled, breakable block that can hold balls. Two fixed pools of 1800 objects, one for
 * the game and one for the editor, are built once, and objList points at whichever pool is active.
 * LaunchObj takes the first deleted slot that the current level accepts, and Launch resets it to
 * idle, optionally with a hidden fx ball bouncing inside. Damage from a boosting player or another
 * source sets the block sliding along an axis. Each Update then sweeps a line ahead of the block
 * and stops, damages, throws or explodes depending on what that line hits. Exploding emits foam,
 * glass, decals and sound, may spawn balls, and deletes the block after a short breaking state;
 * editor save, load and info-box code handle three extra fields in one fixed order.
 */
using System;

public sealed class WallSteinBlock : WallBreakableBlock
{
	/// <summary>
	/// Shared by every instance; StaticLoad builds it once.
	/// </summary>
	private static SpriteAnimationSet spriteAnimSet;

	public const int objMax = 1800;

	/// <summary>
	/// Points at either objListGame or objListEditor. The static query methods below scan whatever
	/// pool it currently points at, and StaticLoad leaves it on the editor pool.
	/// </summary>
	public static WallSteinBlock[] objList;

	private static WallSteinBlock[] objListGame;

	private static WallSteinBlock[] objListEditor;

	private int shapeType;

	private SpriteAnimation ballInsideAnim;

	/// <summary>
	/// Shared across instances so consecutive launches start on staggered animation frames; Launch
	/// wraps it back to 0 at the frame count.
	/// </summary>
	private static int nextAnimFrame = 0;

	public float ballPlaySpeed = 0.041666668f;

	/// <summary>
	/// Update advances the pulse state each time pulseTimer fires, cycling 0, 1, 2 and then back to
	/// 0.
	/// </summary>
	private const int PULSE_STATE_GROW = 0;

	private const int PULSE_STATE_SHRINK = 1;

	private const int PULSE_STATE_OFF = 2;

	private const int PULSE_STATE_MAX = 3;

	private DelayTimer pulseTimer = new DelayTimer(4000f);

	private int pulseState;

	public float playSpeed = 0.5f;

	/// <summary>
	/// STATE_BROKEN is set only just before the block is deleted.
	/// </summary>
	private const int STATE_IDLE = 0;

	private const int STATE_BREAKING = 1;

	private const int STATE_BROKEN = 2;

	private const int STATE_MOVING = 3;

	private Vec2 vel = new Vec2(0f);

	private Player lastBumper;

	private PigGameObj hitBlock;

	private BallObj lastHitBall;

	/// <summary>
	/// While breaking, each expiry of this timer emits another burst of 8 foam chunks.
	/// </summary>
	private DelayTimer hitTimer = new DelayTimer(40f);

	/// <summary>
	/// While moving, each expiry emits a small upward puff of foam.
	/// </summary>
	private DelayTimer foamTimer = new DelayTimer(120f);

	protected float decelMag = 6e-05f;

	protected float minSpeed = 0.02f;

	/// <summary>
	/// Speed while moving; Update renormalizes vel to this length every frame.
	/// </summary>
	public float flySpeed = 0.6f;

	/// <summary>
	/// Captured in the constructor so Spawn and Update can restore collFlags after Update zeroes it
	/// for its sweep.
	/// </summary>
	private int collFlagsOrig;

	/// <summary>
	/// Default ball count and the upper clamp the editor applies to ballCountLaunch.
	/// </summary>
	private static int ballsLaunchedMax = 4;

	/// <summary>
	/// These values index infoButtons and are the function numbers InfoBoxEditValueExtra switches
	/// on.
	/// </summary>
	public const int EDITOR_HAS_BALLS = 8;

	public const int EDITOR_BALL_TYPE = 9;

	public const int EDITOR_BALL_COUNT = 10;

	/// <summary>
	/// The order here is the order in which fields are saved, loaded and shown in the info box.
	/// </summary>
	private static string[] editorNames = new string[]
	{
		"Has Balls",
		"Ball Type",
		"Ball Count"
	};

	private int ballCountLaunch = ballsLaunchedMax;

	public WallSteinBlock()
	{
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 16f;
		hitHeightHalf = 16f;
		worldType = 5;
		breakable = true;
		cancelsBoostOnTouch = true;
		classType = 64;
		collFlags = 71;
		// Keeps the starting flags so they can be restored after being cleared.
		collFlagsOrig = collFlags;
		editorSinglePlacement = true;
	}

	/// <summary>
	/// Resets the state timer and tilt. Collision is on while idle or moving and off while
	/// breaking; STATE_BROKEN leaves collision as it was.
	/// </summary>
	public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime = 0f;
		angle = 0f;
		switch (currentState)
		{
		case STATE_IDLE:
			CollOn(true);
			break;
		case STATE_BREAKING:
			CollOn(false);
			break;
		case STATE_MOVING:
			CollOn(true);
			break;
		}
	}

	/// <summary>
	/// Loads the sprite set once and allocates both pools once, calling LoadContent on each object.
	/// Every call then marks all 3600 objects deleted, and it finishes with objList on the editor
	/// pool.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);
			int frameWidth = 48;
			int frameHeight = 64;
			// Indices 7 and 8 are the shapeType values passed to PlayAnim; both use the same
			// 3-frame, 48x64 strip.
			spriteAnimSet.InitAnimData(7, true, new Point(880, 448), 3, frameWidth, frameHeight);
			spriteAnimSet.InitAnimData(8, true, new Point(880, 448), 3, frameWidth, frameHeight);
			int tileSize = 16;
			// EditorDraw picks among 20, 21 and 22 as ballType + 20, so ball types 0 to 2 each get
			// a 16x16 icon. The first icon sits at (416, 32).
			spriteAnimSet.InitAnimData(20, true, new Point(26 * tileSize, 2 * tileSize), 1, tileSize, tileSize);
			spriteAnimSet.InitAnimData(22, true, new Point(30 * tileSize, 8 * tileSize), 1, tileSize, tileSize);
			spriteAnimSet.InitAnimData(21, true, new Point(31 * tileSize, 8 * tileSize), 1, tileSize, tileSize);
		}
		if (objListGame == null)
		{
			objListGame = new WallSteinBlock[objMax];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new WallSteinBlock();
				objListGame[i].LoadContent();
			}
			objListEditor = new WallSteinBlock[objMax];
			for (int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i] = new WallSteinBlock();
				objListEditor[i].LoadContent();
			}
		}
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++)
		{
			objList[i].SetDeleted();
		}
		objList = objListEditor;
		for (int i = 0; i < objList.Length; i++)
		{
			objList[i].SetDeleted();
		}
	}

	/// <summary>
	/// Returns the first index at or after currIndex of a live block in the current level with
	/// shapeType 8 and ball type 0 or 1, or -1 if there is none. A caller can pass the previous
	/// result plus one to walk all such blocks.
	/// </summary>
	public static int GetFirstBalls(int currIndex)
	{
		for (int i = currIndex; i < objList.Length; i++)
		{
			if (objList[i] != null && !objList[i].Deleted() && objList[i].currentLevel == MidGame.CurrentLevel() && objList[i].shapeType == 8)
			{
				if (objList[i].ballType == 0 || objList[i].ballType == 1)
				{
					return i;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Only ball types 0 and 1 count, so a block holding type 2 reports 0 even with hasBalls set.
	/// </summary>
	public override int GetBallCount()
	{
		if (hasBalls)
		{
			if (ballType == 0 || ballType == 1)
			{
				return ballCountLaunch;
			}
		}
		return 0;
	}

	/// <summary>
	/// Caps the result at one per block, so a block holding 4 balls counts as 1.
	/// </summary>
	public override int GetBallCountForArrow()
	{
		if (GetBallCount() >= 1)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Counts blocks rather than balls: two live blocks in the level holding 4 yellow balls each
	/// give 2.
	/// </summary>
	public static int ActiveYellowBallCount()
	{
		int count = 0;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i] != null && !objList[i].Deleted() && objList[i].currentLevel == MidGame.CurrentLevel())
			{
				count += objList[i].GetBallCountForArrow();
			}
		}
		return count;
	}

	/// <summary>
	/// Sums ballCountLaunch over qualifying blocks; blocks holding 4 and 2 give 6. This check uses
	/// shapeType 8, whereas ActiveYellowBallCount goes through hasBalls.
	/// </summary>
	public static int ActiveBallCount()
	{
		int count = 0;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i] != null && !objList[i].Deleted() && objList[i].currentLevel == MidGame.CurrentLevel() && objList[i].shapeType == 8)
			{
				if (objList[i].ballType == 0 || objList[i].ballType == 1)
				{
					count += objList[i].ballCountLaunch;
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Overrides the constructor's 16-unit hit half-size with 31 to match the 2x scale.
	/// </summary>
	public override void LoadContent()
	{
		pos.x = 800f;
		pos.y = 800f;
		scale.set(2f);
		origin.set(0.33f, 0.66f);
		hitWidthHalf = 31f;
		hitHeightHalf = 31f;
	}

	/// <summary>
	/// Restores collFlags, which Update may have left cleared, then goes idle and plays the
	/// animation for shapeType.
	/// </summary>
	public override void Spawn()
	{
		base.Spawn();
		collFlags = collFlagsOrig;
		SetState(STATE_IDLE);
		PlayAnim(shapeType, playSpeed);
	}

	/// <summary>
	/// shapeType must be set before Spawn because Spawn plays that animation. Afterwards
	/// currentAnimation is replaced with animation 7, and sprite 0 is set up at the spawn position
	/// and angle.
	/// </summary>
	public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		shapeType = newShapeType;
		Spawn();
		currentAnimation = spriteAnimSet.NewAnimation(7, animTimePerFrame, playSpeed);
		pos.set(spawnPos);
		angle = newAngle;
		// With 3 frames, successive launches start on frames 0, 1, 2, 0 and so on.
		SetAnimFrame(nextAnimFrame);
		nextAnimFrame++;
		if (nextAnimFrame >= currentAnimation.NumFrames())
		{
			nextAnimFrame = 0;
		}
		currentAnimation.CreateSprites(1);
		currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
		ballInsideAnim = NewAnimationFull(spriteAnimSet, 20, animTimePerFrame, ballPlaySpeed);
		vel.set(0f);
		lastBumper = null;
		hitBlock = null;
		lastHitBall = null;
		// Gives each block a random pulse phase and starting pulse state.
		pulseTimer.RandomizeInternalTimer();
		pulseState = CalnoLioBase.Rand.Next(PULSE_STATE_MAX);
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		// Clearing first means the null check below always decides whether a new inside ball is
		// created.
		ClearYellowBall();
		// Only blocks with shapeType 8 get an inside ball. It is an fx chunk with no lifetime
		// limit and drawing switched off, and UpdateYellowBall keeps it inside the block. Its idle
		// animation is 14 for ball type 2, 15 for type 1 and 1 otherwise.
		if (shapeType == 8 && insideYellowBall == null)
		{
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(pos);
			FxInfoPack.staticPack.speedAdd = 0.03f;
			FxInfoPack.staticPack.speedMin = 0.02f;
			FxInfoPack.staticPack.launchAngleRange = 360f;
			switch (ballType)
			{
			case 2:
				FxInfoPack.staticPack.newIdleAnimIndex = 14;
				break;
			case 1:
				FxInfoPack.staticPack.newIdleAnimIndex = 15;
				break;
			default:
				FxInfoPack.staticPack.newIdleAnimIndex = 1;
				break;
			}
			FxInfoPack.staticPack.testOffScreen = false;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.randomizeFrame = true;
			FxInfoPack.staticPack.startScale = scale.x;
			FxInfoPack.staticPack.endScale = scale.x;
			FxInfoPack.staticPack.spinSpeedAdd = 0.1f;
			FxInfoPack.staticPack.spinSpeedMin = 0.02f;
			FxInfoPack.staticPack.lifetime = -1f;
			insideYellowBall = FxChunksGeneral.LaunchGroupSpread(1);
			if (insideYellowBall != null)
			{
				insideYellowBall.drawOn = false;
			}
		}
	}

	/// <summary>
	/// Picks the pool by editorActive and takes the first deleted slot that the level accepts
	/// through GetNewOtherObj; a refused slot is skipped and the search continues. If no slot
	/// qualifies, it reports through CouldntGetNewObj and returns null.
	/// </summary>
	public static WallSteinBlock LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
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
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj((PigGameObj)objList[i]) >= 0)
			{
				MidGame.CurrentLevel().GetNewEnvCollObj(objList[i]);
				objList[i].Launch(spawnPos, newAngle, newShapeType);
				return objList[i];
			}
		}
		PigGameObj.CouldntGetNewObj();
		return null;
	}

	/// <summary>
	/// Always uses the game pool. The three extra fields are reset to defaults before LoadLevelData
	/// because older file versions do not store them. Shape 8 is used when the loaded data has
	/// hasBalls, otherwise shape 7, and position and angle come from the loaded data.
	/// </summary>
	public static WallSteinBlock LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj((PigGameObj)objList[i]) >= 0)
			{
				MidGame.CurrentLevel().GetNewEnvCollObj(objList[i]);
				objList[i].hasBalls = false;
				objList[i].ballType = 0;
				objList[i].ballCountLaunch = ballsLaunchedMax;
				objList[i].LoadLevelData(scanner, verbose);
				int launchShape = 7;
				if (objList[i].hasBalls)
				{
					launchShape = 8;
				}
				objList[i].Launch(objList[i].pos, objList[i].angle, launchShape);
				return objList[i];
			}
		}
		PigGameObj.CouldntGetNewObj();
		return null;
	}

	/// <summary>
	/// Keeps the inside ball in a box from pos.x - 9 to pos.x and from pos.y - 9 to pos.y + 9,
	/// flipping the relevant velocity component and nudging it 0.1 back. A ball at pos.x + 0.5 has
	/// vel.x flipped and moves to pos.x + 0.4.
	/// </summary>
	protected override void UpdateYellowBall(FxChunksGeneral insideBall)
	{
		float range = 9f;
		float push = 0.1f;
		if (insideBall.pos.x < pos.x - range)
		{
			insideBall.vel.x *= -1f;
			insideBall.pos.x += push;
		}
		if (insideBall.pos.x > pos.x)
		{
			insideBall.vel.x *= -1f;
			insideBall.pos.x -= push;
		}
		if (insideBall.pos.y < pos.y - range)
		{
			insideBall.vel.y *= -1f;
			insideBall.pos.y += push;
		}
		if (insideBall.pos.y > pos.y + range)
		{
			insideBall.vel.y *= -1f;
			insideBall.pos.y -= push;
		}
	}

	public override Vec2 GetVelocity()
	{
		return vel;
	}

	/// <summary>
	/// Five glass chunks fly out in all directions, hopping along z, slowing and fading out after
	/// 1500.
	/// </summary>
	private void LaunchSteinGlass()
	{
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(pos);
		FxInfoPack.staticPack.speedAdd = 0.4f;
		FxInfoPack.staticPack.speedMin = 0.2f;
		FxInfoPack.staticPack.decelSpeed = 0.0004f;
		FxInfoPack.staticPack.launchAngleRange = 360f;
		FxInfoPack.staticPack.spinSpeedAdd = 0.3f;
		FxInfoPack.staticPack.spinSpeedMin = 0.4f;
		FxInfoPack.staticPack.decelSpeedSpin = 0.0005f;
		FxInfoPack.staticPack.speedAddZ = 0.6f;
		FxInfoPack.staticPack.speedMinZ = 0.6f;
		FxInfoPack.staticPack.zPercentJump = 0.35f;
		FxInfoPack.staticPack.newIdleAnimIndex = 73;
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.randomizeFrame = true;
		FxInfoPack.staticPack.startScale = 3f;
		FxInfoPack.staticPack.endScale = 3f;
		FxInfoPack.staticPack.lifetime = 1500f;
		FxChunksGeneral.LaunchGroupSpread(5);
	}

	/// <summary>
	/// Places one decal at a random angle within 20 units of the block.
	/// </summary>
	private void LaunchBeerGlassBreak()
	{
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.spawnRangeX = 20f;
		FxInfoPack.staticPack.spawnRangeY = 20f;
		FxInfoPack.staticPack.startPos.set(pos);
		FxInfoPack.staticPack.launchAngle = CalnoLioBase.Rand.Next(360);
		FxInfoPack.staticPack.newIdleAnimIndex = 15;
		FxInfoPack.staticPack.startScale = 2f;
		FxInfoPack.staticPack.fxType = 3;
		FxInfoPack.staticPack.endScale = 2f;
		FxInfoPack.staticPack.lifetime = 20000f;
		FxDecalsGeneral.LaunchNew();
	}

	/// <summary>
	/// Explode uses a burst of 10, and the breaking state adds bursts of 8.
	/// </summary>
	private void LaunchBeerFoamBreak(int launchCount)
	{
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(pos);
		FxInfoPack.staticPack.acc.set(0f, 0.00015f);
		FxInfoPack.staticPack.playSpeed = 0.6f;
		FxInfoPack.staticPack.speedAdd = 0.12f;
		FxInfoPack.staticPack.speedMin = 0.02f;
		FxInfoPack.staticPack.spawnRangeX = 20f;
		FxInfoPack.staticPack.spawnRangeY = 20f;
		FxInfoPack.staticPack.launchAngleRange = 360f;
		FxInfoPack.staticPack.newIdleAnimIndex = 20;
		FxInfoPack.staticPack.launchAngleIsVel = true;
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.randomizeFrame = false;
		FxInfoPack.staticPack.startScale = 3f;
		FxInfoPack.staticPack.endScale = 3f;
		FxInfoPack.staticPack.lifetime = 800f;
		FxChunksGeneral.LaunchGroupSpread(launchCount);
	}

	/// <summary>
	/// The spawn range is assigned twice, and the later values 18 and 10 are the ones in effect.
	/// Three chunks start 64 units above the block and rise within 30 degrees of straight up.
	/// </summary>
	private void LaunchBeerFoamTravel()
	{
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(pos);
		FxInfoPack.staticPack.startPos.y -= 64f;
		FxInfoPack.staticPack.spawnRangeX = 64f;
		FxInfoPack.staticPack.spawnRangeY = 20f;
		FxInfoPack.staticPack.acc.set(0f, 0.00015f);
		FxInfoPack.staticPack.playSpeed = 0.6f;
		FxInfoPack.staticPack.speedAdd = 0.06f;
		FxInfoPack.staticPack.speedMin = 0.02f;
		FxInfoPack.staticPack.spawnRangeX = 18f;
		FxInfoPack.staticPack.spawnRangeY = 10f;
		FxInfoPack.staticPack.velLaunchAngle = -90f;
		FxInfoPack.staticPack.launchAngleRange = 30f;
		FxInfoPack.staticPack.newIdleAnimIndex = 20;
		FxInfoPack.staticPack.launchAngleIsVel = true;
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.randomizeFrame = false;
		FxInfoPack.staticPack.startScale = 3f;
		FxInfoPack.staticPack.endScale = 3f;
		FxInfoPack.staticPack.lifetime = 600f;
		FxChunksGeneral.LaunchGroupSpread(3);
	}

	/// <summary>
	/// Does nothing without an attackPos. The direction comes from the pusher's velocity, taking
	/// the damager if set and otherwise the instigator, snapped to an axis. If that is zero, it
	/// falls back to the direction from attackPos to the block. A stationary player at (100, 200)
	/// hitting a block at (132, 200) gives (32, 0), so the block slides along +x.
	/// </summary>
	public void StartMoving(DamageInfo damageInfo)
	{
		if (damageInfo.attackPos != null)
		{
			PigGameObj pusher = null;
			if (damageInfo.damager != null)
			{
				pusher = damageInfo.damager;
			}
			else
			{
				pusher = damageInfo.instigator;
			}
			if (pusher != null)
			{
				PigGameObj.scrapVec1.set(pusher.GetVelocity());
				MathHelp.VecToCardinal(PigGameObj.scrapVec1);
			}
			if (PigGameObj.scrapVec1.isZero())
			{
				PigGameObj.scrapVec1.set(pos);
				PigGameObj.scrapVec1.subtract(damageInfo.attackPos);
				MathHelp.VecToCardinal(PigGameObj.scrapVec1);
			}
			vel.set(PigGameObj.scrapVec1);
			vel.multiply(flySpeed);
			SetState(STATE_MOVING);
		}
	}

	/// <summary>
	/// Credits the breaking player, but only when lastBumper is known. In GameModeSpaceBlock the
	/// first four credited blocks are stored in firstBlocks at index breakCount, and only that
	/// branch increments breakCount.
	/// </summary>
	public void onExplode()
	{
		if (lastBumper != null)
		{
			lastBumper.registerBlockBreak();
			int breakCount = MidGame.CurrentLevel().gameMode.breakCount;
			if (MidGame.CurrentLevel().gameMode is GameModeSpaceBlock && breakCount < 4)
			{
				GameModeSpaceBlock spaceMode = (GameModeSpaceBlock)MidGame.CurrentLevel().gameMode;
				spaceMode.firstBlocks[breakCount] = this;
				MidGame.CurrentLevel().gameMode.breakCount++;
			}
		}
	}

	/// <summary>
	/// A boosting attack deals 1 damage of type 2, which sets the block moving, and cancels the
	/// player's boost. Any other bump starts a CPU boost on the player instead. The method always
	/// returns false.
	/// </summary>
	public override bool PlayerBumped(Player bumpPlayer)
	{
		if (bumpPlayer.IsBoostingAttack())
		{
			lastBumper = bumpPlayer;
			DamageInfo.staticDamage.Clear();
			DamageInfo.staticDamage.instigator = bumpPlayer;
			DamageInfo.staticDamage.damager = bumpPlayer;
			DamageInfo.staticDamage.attackPos.set(bumpPlayer.pos);
			DamageInfo.staticDamage.damageType = 2;
			DamageInfo.staticDamage.damageAmount = 1;
			DamageHit(DamageInfo.staticDamage);
			bumpPlayer.SpecialBoostCancel();
		}
		else
		{
			bumpPlayer.StartBoostCPU();
		}
		return false;
	}

	/// <summary>
	/// Zero damage and damage type 8 are ignored and return false. A source with classType 810 is
	/// cast to Player and remembered as lastBumper, with the instigator taking priority. The block
	/// starts moving unless the damager has classType 813, and damage flags 32 or 256 make it
	/// explode. Any accepted hit returns true.
	/// </summary>
	public override bool DamageHit(DamageInfo damageInfo)
	{
		if (damageInfo.damageAmount > 0 && damageInfo.damageType != 8)
		{
			if (damageInfo.instigator != null && damageInfo.instigator.classType == 810)
			{
				lastBumper = (Player)damageInfo.instigator;
			}
			else if (damageInfo.damager != null && damageInfo.damager.classType == 810)
			{
				lastBumper = (Player)damageInfo.damager;
			}
			if (damageInfo.damager == null || damageInfo.damager.classType != 813)
			{
				StartMoving(damageInfo);
			}
			if (damageInfo.HasDamage(32))
			{
				Explode(damageInfo);
			}
			if (damageInfo.HasDamage(256))
			{
				Explode(damageInfo);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// On the first call it credits the breaker, switches to breaking, emits fx and sound, and
	/// drops the inside ball. A block with shapeType 8 then spawns ballCountLaunch balls. It
	/// returns false if the block is already deleted or breaking.
	/// </summary>
	protected override bool Explode(DamageInfo damageInfo)
	{
		// The deleted and breaking checks stop a second explosion from respawning fx or
		// balls.
		if (!deleted && currentState != STATE_BREAKING)
		{
			onExplode();
			SetState(STATE_BREAKING);
			LaunchBeerFoamBreak(10);
			LaunchSteinGlass();
			PigGameObj.lineStartPos.set(pos);
			PigGameObj.lineEndPos.set(pos);
			// A zero-length line at the block's position tests for floor objects beneath it; if
			// one is found, three large decals are laid around the block.
			if (MidGame.CurrentLevel().LineHitFloorObjs(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 0, 25, -1, -1) != null)
			{
				PigGameObj.scrapVec1.set(pos);
				FxInfoPack.staticPack.Clear();
				FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);
				FxInfoPack.staticPack.spawnRangeX = 128f;
				FxInfoPack.staticPack.spawnRangeY = 128f;
				FxInfoPack.staticPack.launchAngleRange = 90f;
				FxInfoPack.staticPack.newIdleAnimIndex = 22;
				FxInfoPack.staticPack.fxType = 3;
				FxInfoPack.staticPack.newAlpha = 0.5f;
				FxInfoPack.staticPack.startScale = 1.5f * scale.x;
				FxInfoPack.staticPack.endScale = 1.7f * scale.x;
				FxInfoPack.staticPack.randomizeFrame = true;
				FxInfoPack.staticPack.lifetime = 10000f;
				for (int i = 0; i < 3; i++)
				{
					FxDecalsGeneral.LaunchNew();
				}
			}
			PigGameObj.PlaySoundRand(MidGame.GLASS_BREAK1_SOUND, 4);
			ClearYellowBall();
			// Ball type 1 maps to attribute 1, type 2 to 8 and anything else to 0. SpawnSomeBalls
			// launches SpikeBall objects for attribute 8.
			if (shapeType == 8)
			{
				int ballAttr = 0;
				if (ballType == 1)
				{
					ballAttr = 1;
				}
				else if (ballType == 2)
				{
					ballAttr = 8;
				}
				SpawnSomeBalls(pos, this, ballAttr, ballCountLaunch);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Drops references to other objects so a pooled slot does not hold them while deleted.
	/// </summary>
	public override void SetDeleted()
	{
		lastBumper = null;
		hitBlock = null;
		lastHitBall = null;
		base.SetDeleted();
	}

	/// <summary>
	/// Spaces explodeNum balls evenly around a random start angle, each 16 units out and moving
	/// outward at unit speed. For 4 balls starting at 0.5 rad, the angles are 0.5, 2.07, 3.64 and
	/// 5.21. With explodeNum 0 the loop never runs.
	/// </summary>
	public static void SpawnSomeBalls(Vec2 spawnPos, PigGameObj spitterObj, int ballAttr, int explodeNum)
	{
		float currAngle = 6.2831855f * (float)CalnoLioBase.Rand.NextDouble();
		float angleStep = 6.2831855f / explodeNum;
		float spawnDist = 16f;
		for (int i = 0; i < explodeNum; i++)
		{
			PigGameObj.scrapVec1.set(1f, 0f);
			MathHelp.RotateVector(PigGameObj.scrapVec1, currAngle);
			PigGameObj.scrapVec2.set(PigGameObj.scrapVec1);
			PigGameObj.scrapVec2.multiply(spawnDist);
			if (ballAttr == 8)
			{
				SpikeBall.LaunchObj(spawnPos.x + PigGameObj.scrapVec2.x, spawnPos.y + PigGameObj.scrapVec2.y, 0f, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, ballAttr, spitterObj);
			}
			else
			{
				TennisBall.LaunchObj(spawnPos.x + PigGameObj.scrapVec2.x, spawnPos.y + PigGameObj.scrapVec2.y, 0f, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, ballAttr, spitterObj);
			}
			currAngle += angleStep;
		}
	}

	/// <summary>
	/// Same spread as SpawnSomeBalls, but always uses SpikeBall and places each one only 1 unit
	/// out.
	/// </summary>
	public static void SpawnSomeSpikeBalls(Vec2 spawnPos, PigGameObj spitterObj, int ballAttr, int explodeNum)
	{
		float currAngle = 6.2831855f * (float)CalnoLioBase.Rand.NextDouble();
		float angleStep = 6.2831855f / explodeNum;
		float spawnDist = 1f;
		for (int i = 0; i < explodeNum; i++)
		{
			PigGameObj.scrapVec1.set(1f, 0f);
			MathHelp.RotateVector(PigGameObj.scrapVec1, currAngle);
			PigGameObj.scrapVec2.set(PigGameObj.scrapVec1);
			PigGameObj.scrapVec2.multiply(spawnDist);
			SpikeBall.LaunchObj(spawnPos.x + PigGameObj.scrapVec2.x, spawnPos.y + PigGameObj.scrapVec2.y, 0f, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, ballAttr, spitterObj);
			currAngle += angleStep;
		}
	}

	/// <summary>
	/// Advances timers by the frame step scaled by lm, runs the per-state logic, then keeps the
	/// inside ball in bounds.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		float step = frameTime.GetStep() * lm;
		currentStateTime += step;
		pulseTimer.update(step);
		if (pulseTimer.isReady())
		{
			pulseTimer.reset();
			pulseState++;
			if (pulseState == PULSE_STATE_MAX)
			{
				pulseState = PULSE_STATE_GROW;
			}
		}
		switch (currentState)
		{
		case STATE_BREAKING:
			hitTimer.update(step);
			if (hitTimer.isReady())
			{
				hitTimer.reset();
				LaunchBeerFoamBreak(8);
			}
			// After 300 units of breaking, the block is marked broken and returned to the pool.
			if (currentStateTime > 300f)
			{
				SetState(STATE_BROKEN);
				SetDeleted();
			}
			break;
		case STATE_MOVING:
		{
			// Kept so that hitting something solid can undo this frame's move.
			Vec2 prevPos = new Vec2(pos);
			pos.add(step * vel.x, step * vel.y);
			float tiltAngle = 10f;
			// The sprite tilts -10 when moving right or down and +10 when moving left or up.
			if (vel.x > 0f || vel.y > 0f)
			{
				angle = -tiltAngle;
			}
			else
			{
				angle = tiltAngle;
			}
			collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
			UpdateCollExtents();
			foamTimer.update(step);
			if (foamTimer.isReady())
			{
				foamTimer.reset();
				LaunchBeerFoamTravel();
			}
			// Builds a segment across the leading face: the points (hw, hw) and (hw, -hw), rotated
			// to the movement angle and offset by pos. With no rotation and hw 31, the ends sit 31
			// units ahead and 31 units to either side.
			float moveAngle = MathHelp.VectorToAng(vel);
			PigGameObj.scrapVec1.set(hitWidthHalf);
			MathHelp.RotateVector(PigGameObj.scrapVec1, moveAngle);
			PigGameObj.scrapVec1.add(pos);
			PigGameObj.scrapVec2.set(hitWidthHalf, -hitWidthHalf);
			MathHelp.RotateVector(PigGameObj.scrapVec2, moveAngle);
			PigGameObj.scrapVec2.add(pos);
			PigGameBase.debugDraw.DrawLine(PigGameObj.scrapVec1, PigGameObj.scrapVec2, 0f, 1f, 1f);
			// Cleared so this block's own collision does not register during the sweep; the block
			// also passes itself to the line test. The flags are restored below.
			collFlags = 0;
			hitBlock = MidGame.CurrentLevel().LineHitAllObjsSuper(PigGameObj.scrapVec1, PigGameObj.scrapVec2, 79, 0, -1, -1, -1, -1, true, true, false, this);
			if (hitBlock != null)
			{
				// Plays the hit sound only when the block hit is of this same class and this block
				// is on screen.
				if (hitBlock.classType == 64 && OnScreen())
				{
					PigGameObj.PlaySound(MidGame.BEER_HIT_SOUND1, 0.5f);
				}
				// Collision flag 8 marks a solid blocker: the move is undone and the block stops
				// and snaps to the grid.
				if ((hitBlock.collFlags & 8) != 0)
				{
					pos.set(prevPos);
					vel.set(0f, 0f);
					SnapToGrid();
					SetState(STATE_IDLE);
				}
				else if (hitBlock.breakable)
				{
					DamageInfo.staticDamage.Clear();
					DamageInfo.staticDamage.instigator = lastBumper;
					DamageInfo.staticDamage.damager = this;
					DamageInfo.staticDamage.attackPos.set(pos);
					DamageInfo.staticDamage.damageType = 64;
					DamageInfo.staticDamage.damageAmount = 1;
					hitBlock.DamageHit(DamageInfo.staticDamage);
					SnapToGrid();
					SetState(STATE_IDLE);
				}
				else if (hitBlock.isBall())
				{
					lastHitBall = (BallObj)hitBlock;
					DamageInfo.staticDamage.Clear();
					DamageInfo.staticDamage.instigator = lastBumper;
					DamageInfo.staticDamage.damager = this;
					DamageInfo.staticDamage.attackPos.set(pos);
					DamageInfo.staticDamage.damageType = 64;
					DamageInfo.staticDamage.damageAmount = 1;
					lastHitBall.DamageHit(DamageInfo.staticDamage);
					lastHitBall.ThrowBall(vel.x, vel.y, this);
					vel.set(0f, 0f);
					SnapToGrid();
					SetState(STATE_IDLE);
				}
				else if (hitBlock.isPillBug())
				{
					DamageInfo.staticDamage.Clear();
					DamageInfo.staticDamage.instigator = lastBumper;
					DamageInfo.staticDamage.damager = this;
					DamageInfo.staticDamage.attackPos.set(pos);
					DamageInfo.staticDamage.damageType = 64;
					DamageInfo.staticDamage.damageAmount = 1;
					hitBlock.DamageHit(DamageInfo.staticDamage);
					vel.set(0f, 0f);
					SnapToGrid();
					SetState(STATE_IDLE);
				}
				else
				{
					Explode(null);
					return;
				}
			}
			// Renormalizing keeps the speed at flySpeed after the direction snaps or changes.
			collFlags = collFlagsOrig;
			float speed = flySpeed;
			vel.normalize();
			vel.multiply(speed);
			break;
		}
		}
		if (insideYellowBall != null)
		{
			UpdateYellowBall(insideYellowBall);
		}
	}

	/// <summary>
	/// Blocks cannot act as bouncers when the goal is GOAL_BREAK_SPACE_BLOCK.
	/// </summary>
	public override bool CanBeBouncer()
	{
		if (MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_BREAK_SPACE_BLOCK)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// shapeType follows hasBalls here. The inside ball icon for ballType + 20 is drawn before the
	/// block, so it appears beneath it.
	/// </summary>
	public override void EditorDraw()
	{
		if (!hasBalls)
		{
			shapeType = 7;
		}
		else
		{
			shapeType = 8;
			ballInsideAnim.Play(ballType + 20, ballPlaySpeed);
			DrawSpriteAnimationCamera(0, ballInsideAnim);
		}
		PlayAnim(shapeType, playSpeed);
		base.EditorDraw();
	}

	/// <summary>
	/// Nothing is drawn while breaking or broken; the fx launched by Explode carry the visuals.
	/// </summary>
	public override void Draw()
	{
		if (currentState == STATE_IDLE || currentState == STATE_MOVING)
		{
			DrawSpriteAnimationCamera(0, currentAnimation);
		}
	}

	/// <summary>
	/// Writes hasBalls, ballType and ballCountLaunch after the base data, each preceded by its name
	/// label when verbose. LoadLevelData reads them back in this order.
	/// </summary>
	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int nameIndex = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, hasBalls);
		nameIndex++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, ballType);
		nameIndex++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, ballCountLaunch);
		return saveStr;
	}

	/// <summary>
	/// Files at version 14 or later store hasBalls and ballType, and version 31 or later also store
	/// the count. Older files infer hasBalls from loadAnimIndex 8. Fields not read keep the
	/// defaults set by the loading LaunchObj.
	/// </summary>
	public override void LoadLevelData(System.IO.StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 14)
		{
			PigGameObj.LoadVerbose(scanner, verbose);
			hasBalls = PigGameObj.LoadBoolean(scanner);
			PigGameObj.LoadVerbose(scanner, verbose);
			ballType = PigGameObj.LoadInt(scanner);
			if (EditorLevelObj.fileVersionNum_ActiveLoad >= 31)
			{
				PigGameObj.LoadVerbose(scanner, verbose);
				ballCountLaunch = PigGameObj.LoadInt(scanner);
			}
		}
		else if (loadAnimIndex == 8)
		{
			hasBalls = true;
		}
	}

	/// <summary>
	/// Fills three buttons starting at PigGameObj.infoIndex and advances it once per button. Their
	/// positions must line up with the EDITOR_ indices that InfoBoxUpdateExtra reads.
	/// </summary>
	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int nameIndex = 0;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateBool(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[nameIndex], PigGameObj.infoIndex);
		PigGameObj.infoIndex++;
		return infoButtons;
	}

	/// <summary>
	/// Ball type 3, which the editor clamp allows, maps to an empty string.
	/// </summary>
	private string GetBallString(int ballNum)
	{
		switch (ballNum)
		{
		case 0:
			return "Yellow";
		case 1:
			return "Barf";
		case 2:
			return "Spike";
		}
		return string.Empty;
	}

	/// <summary>
	/// Appends the ball name to the ball-type button's label each time it is called.
	/// </summary>
	private void SetupDetails(EditorButtonBase[] infoButtons, int ballNum)
	{
		EditorButtonInput ballTypeButton = (EditorButtonInput)infoButtons[EDITOR_BALL_TYPE];
		string ballName = GetBallString(ballNum);
		ballTypeButton.AddToButtonName(" " + ballName);
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		SetupDetails(infoButtons, ballType);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_HAS_BALLS], hasBalls);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_BALL_TYPE], ballType);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_BALL_COUNT], ballCountLaunch);
	}

	/// <summary>
	/// Clamps ballType to 0–3 and ballCountLaunch to 0–4, setting updateInfoButton whenever a value
	/// was changed so the box refreshes. Entering 7 balls stores 4.
	/// </summary>
	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		switch (functionNumber)
		{
		case EDITOR_HAS_BALLS:
			hasBalls = inputButton.GetBoolean();
			break;
		case EDITOR_BALL_TYPE:
		{
			ballType = inputButton.GetInt();
			int maxBallType = 3;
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
		case EDITOR_BALL_COUNT:
			ballCountLaunch = inputButton.GetInt();
			if (ballCountLaunch < 0)
			{
				ballCountLaunch = 0;
				PigGameObj.updateInfoButton = true;
			}
			else if (ballCountLaunch > ballsLaunchedMax)
			{
				ballCountLaunch = ballsLaunchedMax;
				PigGameObj.updateInfoButton = true;
			}
			break;
		}
	}

	/// <summary>
	/// src must be a WallSteinBlock, since it is cast directly; the three extra editor fields are
	/// copied after the base fields.
	/// </summary>
	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		WallSteinBlock srcBlock = (WallSteinBlock)src;
		hasBalls = srcBlock.hasBalls;
		ballType = srcBlock.ballType;
		ballCountLaunch = srcBlock.ballCountLaunch;
	}
}
