/*
 * Manages a breakable wall block that may hold balls, using two fixed pools of 1800 instances: one
 * for play and one for the level editor. StaticLoad fills both pools once and marks every slot
 * deleted on each call. The LaunchObj variants point the shared objList at the pool for the
 * current mode, claim the first deleted slot the current level accepts, and call Launch. Launch
 * picks the shape, sets up sprites and, for a ball-holding block, a hidden particle for the ball
 * inside. Explode deletes the block, throws debris, flashes and, for the yellow shape, releases
 * balls through SpawnSomeBalls. Ball settings pass through SaveEditorData, LoadLevelData, Copy and
 * the editor info box in one fixed order: has balls, type, count.
 */
using System;

public sealed class WallSpaceBreakBlock : WallBreakableBlock
{
	/// <summary>
	/// Size of each pool. StaticLoad allocates objListGame and objListEditor at this length once,
	/// and LaunchObj returns null after CouldntGetNewObj when no slot is free and accepted.
	/// </summary>
	private static int objMax = 1800;
	/// <summary>
	/// Shared by all instances and built only on the first StaticLoad; CycleAnim checks its
	/// animations array to see which indexes exist.
	/// </summary>
	static SpriteAnimationSet spriteAnimSet;

	//Color
	public const int ANIMS_GREEN = 9;
	/// <summary>
	/// Color block animations. CycleAnim walks the range from ANIMS_WHITE up to ANIMS_MAX_COLOR - 1
	/// and skips ANIMS_IDLE_YELLOW.
	/// </summary>
	public const int ANIMS_PURPLE = 10;
	public const int ANIMS_BLUE = 11;
	public const int ANIMS_YELLOW = 12;
	public const int ANIMS_MAX_COLOR = 13;

	const int ANIMS_WHITE = 7;
	// the yellow (ball holding) shape, and the plain shape that shows as white
	public const int ANIMS_IDLE_YELLOW = 8;
	public const int ANIMS_IDLE = 0;

	/// <summary>
	/// The ball type is an index. EditorDraw adds it to ANIMS_YELLOW_BALL to pick the icon
	/// of the ball inside, so this order must match the three cells set up in StaticLoad.
	/// </summary>
	const int BALL_TYPE_YELLOW = 0;
	const int BALL_TYPE_BARF = 1;
	const int BALL_TYPE_SPIKE = 2;

	const int BALL_ATTR_BARF = 1;
	const int BALL_ATTR_SPIKE = 8;

	/// <summary>
	/// Fraction of a full turn where the next burst's first ball goes. Each Spawn* call adds
	/// spawnAngleAdd, so successive bursts start at 0, 0.7, 1.4 turns and so on, rotating the ring
	/// each time.
	/// </summary>
	public static float spawnAngle = 0f;
	public static float spawnAngleAdd = 0.7f;
	public static float spawnAngleAddBall = 0.2f;

	/// <summary>
	/// Points at whichever pool was selected last. LaunchObj and LaunchObjOther set it by editor
	/// state, the file loader sets the game pool, and StaticLoad leaves it on the editor pool. The
	/// static counters and GetFirstBalls scan this array, so they see only the last selected pool.
	/// </summary>
	public static WallSpaceBreakBlock[] objList;
	static WallSpaceBreakBlock[] objListGame;
	static WallSpaceBreakBlock[] objListEditor;

	/// <summary>
	/// Animation index of the shown shape: ANIMS_IDLE_YELLOW for a ball holder, otherwise a color
	/// index. ActiveBallCount, GetFirstBalls and Explode test this rather than hasBalls.
	/// </summary>
	int shapeType;

	public float playSpeed = 0.041666668f;

    SpriteAnimation ballInsideAnim;

	const int PULSE_STATE_GROW = 0;
	const int PULSE_STATE_SHRINK = 1;
	const int PULSE_STATE_OFF = 2;
	const int PULSE_STATE_MAX = 3;
	/// <summary>
	/// Moves through 0, 1, 2 in Update each time pulseTimer fires; Launch starts it at a random
	/// state.
	/// </summary>
	int pulseState;
	DelayTimer pulseTimer = new DelayTimer(4000);
	/// <summary>
	/// Fixed info-box slots for the three ball settings; InfoBoxUpdateExtra and
	/// InfoBoxEditValueExtra address the buttons by these values.
	/// </summary>
	public const int EDITOR_HAS_BALLS = 8;
	public const int EDITOR_BALL_TYPE = 9;
	public const int EDITOR_BALL_COUNT = 10;
	/// <summary>
	/// Verbose labels, indexed in the same order the settings are saved, loaded and added to the
	/// info box.
	/// </summary>
	static string[] editorNames = new string[]{
		"Has Balls",
		"Ball Type",
		"Ball Count"
	};

	/// <summary>
	/// Balls released on explosion. Static initializers run before any instance is built, so this
	/// starts at ballsLaunchedMax (4), and the editor clamps it to 0..ballsLaunchedMax.
	/// </summary>
	int ballCountLaunch = ballsLaunchedMax;
	static int ballsLaunchedMax = 4;

	/// <summary>
	/// Shared across all instances so consecutive launches start on consecutive frames, wrapping at
	/// the new animation's frame count.
	/// </summary>
	static int nextAnimFrame = 0;

	/// <summary>
	/// Sets a 32x32 draw cell with 16-unit hit half-extents; LoadContent later doubles the hit
	/// extents by the scale of 2.
	/// </summary>
	public WallSpaceBreakBlock()
	{
		cellWidth = 32;
		cellHeight = 32;

		hitWidthHalf = 16;
		hitHeightHalf = 16;

		worldType = WORLD_TYPE_TENNIS;

		breakable = true;

		cancelsBoostOnTouch = false;

		collFlags =
			EditObj.COLL_FLAG_PIG_HITS |
			EditObj.COLL_FLAG_SOLID |
			EditObj.COLL_FLAG_BALL_HITS |
			EditObj.COLL_FLAG_BREAKABLE;

		editorPriority = 6;
	}

	public static void StaticLoad()
	{
		if (spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 64, 64);

			// Color cells sit in one row at y = 48 * 8 = 384, starting at x = 1184 and stepping
			// 48. White and the yellow ball-holding shape share the first cell, then come green at
			// 1232, purple at 1280, blue at 1328 and yellow at 1376.
			int cellWidth = 32;
			int cellHeight = 32;
			int base_gapX = 48;
			int base_gapY = 48;
			int base_startX = 1184;
			int base_startY = base_gapY * 8;

			cellWidth = base_gapX;
			cellHeight = cellWidth;
			spriteAnimSet.InitAnimData(ANIMS_WHITE, true, new Point(base_startX, base_startY), 1, cellWidth, cellHeight);
			spriteAnimSet.InitAnimData(ANIMS_IDLE_YELLOW, true, new Point(base_startX, base_startY), 1, cellWidth, cellHeight);
			base_startX += base_gapX;
			spriteAnimSet.InitAnimData(WallSpaceBreakBlock.ANIMS_GREEN, true, new Point(base_startX, base_startY), 1, cellWidth, cellHeight);
			base_startX += base_gapX;
			spriteAnimSet.InitAnimData(WallSpaceBreakBlock.ANIMS_PURPLE, true, new Point(base_startX, base_startY), 1, cellWidth, cellHeight);
			base_startX += base_gapX;
			spriteAnimSet.InitAnimData(WallSpaceBreakBlock.ANIMS_BLUE, true, new Point(base_startX, base_startY), 1, cellWidth, cellHeight);
			base_startX += base_gapX;
			spriteAnimSet.InitAnimData(WallSpaceBreakBlock.ANIMS_YELLOW, true, new Point(base_startX, base_startY), 1, cellWidth, cellHeight);
			base_startX += base_gapX;

			//Ball inside
			bool cacheTexture = true;
			// The ball-inside icons use 16-pixel cells: yellow at (416, 32), barf at (480, 128)
			// and spike at (496, 128).
			int frameCellWidth = 16;
			int frameCellHeight = 16;
			cellWidth = frameCellWidth;
			cellHeight = frameCellHeight;
			base_startX = (26 * frameCellWidth);
			base_startY = (2 * frameCellHeight);
			spriteAnimSet.InitAnimData(ANIMS_YELLOW_BALL, cacheTexture, cellWidth, cellHeight, frameCellWidth, frameCellHeight, new Point(base_startX, base_startY), 1);

			base_startX = (30 * frameCellWidth);
			base_startY = (8 * frameCellHeight);
			spriteAnimSet.InitAnimData(ANIMS_BARF_BALL, cacheTexture, cellWidth, cellHeight, frameCellWidth, frameCellHeight, new Point(base_startX, base_startY), 1);

			base_startX = (31 * frameCellWidth);
			base_startY = (8 * frameCellHeight);
			spriteAnimSet.InitAnimData(ANIMS_SPIKE_BALL, cacheTexture, cellWidth, cellHeight, frameCellWidth, frameCellHeight, new Point(base_startX, base_startY), 1);
		}

		// Both pools are filled together on the first call, and each object gets LoadContent once,
		// which sets its scale and hit size.
		if (objListGame == null)
		{
            objListGame = new WallSpaceBreakBlock[objMax];
            for (int i = 0; i < objListGame.Length; i++)
            {
                objListGame[i] = new WallSpaceBreakBlock();
                objListGame[i].LoadContent();
            }

            objListEditor = new WallSpaceBreakBlock[objMax];
            for (int i = 0; i < objListEditor.Length; i++)
            {
                objListEditor[i] = new WallSpaceBreakBlock();
                objListEditor[i].LoadContent();
            }
        }

        // Every call, including repeated ones, marks all slots of both pools deleted, and objList
        // ends up pointing at the editor pool.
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
    /// Counts live current-level blocks in objList that would release at least one yellow or barf
    /// ball, one per block via GetBallCountForArrow. Two blocks holding 4 and 2 balls give 2.
    /// </summary>
    public static int ActiveYellowBallCount()
    {
		int sum = 0;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i] != null && !objList[i].Deleted() && objList[i].currentLevel == MidGame.CurrentLevel())
			{
				sum += objList[i].GetBallCountForArrow();
			}
		}

		return sum;
	}

	/// <summary>
	/// Sums ballCountLaunch over live current-level blocks with the yellow shape and a yellow or
	/// barf ball type; the same two blocks give 6. Spike-type blocks add nothing.
	/// </summary>
	public static int ActiveBallCount()
	{
		int sum = 0;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i] != null && !objList[i].Deleted() && objList[i].currentLevel == MidGame.CurrentLevel())
			{
				if (objList[i].shapeType == ANIMS_IDLE_YELLOW)
				{
					if (objList[i].ballType == BALL_TYPE_YELLOW || objList[i].ballType == BALL_TYPE_BARF)
					{
						sum += objList[i].ballCountLaunch;
					}
				}
			}
		}

		return sum;
	}

	/// <summary>
	/// Checks hasBalls rather than shapeType, and reports 0 for the spike type.
	/// </summary>
	public override int GetBallCount()
	{
		if (hasBalls)
		{
			if (ballType == BALL_TYPE_YELLOW || ballType == BALL_TYPE_BARF)
			{
				return ballCountLaunch;
			}
		}

		return 0;
	}

	/// <summary>
	/// Collapses GetBallCount to 1 or 0, so a block counts once however many balls it holds.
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
	/// Returns the first index at or after currIndex whose block passes ActiveBallCount's test, or
	/// -1. A caller can walk all matches by passing the last result plus one.
	/// </summary>
	public static int GetFirstBalls(int currIndex)
    {
        for (int i = currIndex; i < objList.Length; i++)
        {
            if (objList[i] != null && !objList[i].Deleted() && objList[i].currentLevel == MidGame.CurrentLevel())
            {
                if (objList[i].shapeType == ANIMS_IDLE_YELLOW)
                {
                    if (objList[i].ballType == BALL_TYPE_YELLOW || objList[i].ballType == BALL_TYPE_BARF)
                    {
                        return i;
                    }
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// Tries up to ANIMS_MAX_COLOR steps until it reaches an index with a loaded animation, and
    /// keeps the current play speed. From 7 with dir 1 it lands on 9, from 7 with dir -1 it wraps
    /// to 12, and from 12 with dir 1 it wraps to 7.
    /// </summary>
    public override int CycleAnim(int dir)
	{
		int animIndex = currentAnimation.AnimIndex();

		int animMax = ANIMS_MAX_COLOR;
		bool found = false;
		int i = 0;
		while (found == false && i < animMax)
		{
			animIndex += dir;
			if (animIndex == ANIMS_IDLE_YELLOW)
			{
				animIndex += dir;
			}
			if (animIndex >= animMax)
			{
				animIndex = ANIMS_WHITE;
			}
			else if (animIndex < ANIMS_WHITE)
			{
				animIndex = (ANIMS_MAX_COLOR - 1);
			}

			if (spriteAnimSet.animations[animIndex] != null)
			{
				found = true;
				float playSpeed = currentAnimation.GetPlaySpeed();
				PlayAnim(animIndex, playSpeed);
			}
			i++;
		}

		// shapeType takes the last index tried even when no loaded animation was found.
		shapeType = animIndex;

		return animIndex;
	}

	/// <summary>
	/// Runs once per pooled object from StaticLoad; scale 2 doubles the 16-unit hit half-extents to
	/// 32.
	/// </summary>
	public override void LoadContent()
	{
		pos.x = 800;
		pos.y = 800;

		scale.set(2);
		origin.set(.5f);

		hitWidthHalf = 16;
		hitHeightHalf = 16;
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

	public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		Spawn();

		shapeType = newShapeType;
        // hasBalls overrides the requested shape, and index 0 (ANIMS_IDLE) becomes ANIMS_WHITE so
        // a plain block shows white.
        if (hasBalls)
        {
            shapeType = ANIMS_IDLE_YELLOW;
        }
        if (shapeType == ANIMS_IDLE)
        {
            shapeType = ANIMS_WHITE;
        }

		currentAnimation = spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);

		pos.set(spawnPos);

		//angle
		angle = newAngle;

		// nextAnimFrame is wrapped before use as well as after, because the previous launch may
		// have used an animation with more frames.
		if (nextAnimFrame >= currentAnimation.NumFrames())
		{
			nextAnimFrame = 0;
		}
		SetAnimFrame(nextAnimFrame);
		nextAnimFrame++;
		if (nextAnimFrame >= currentAnimation.NumFrames())
		{
			nextAnimFrame = 0;
		}

		canMakePowerups = true;
		canMakeSpikeys = true;

		int numSprites = 1;
		currentAnimation.CreateSprites(numSprites);
		int drawIndex = 0;
		currentAnimation.SetupSprite(drawIndex, false, origin, 0, pos, angle, scale, color);

		//ball inside
		ballInsideAnim = spriteAnimSet.NewAnimation(ANIMS_YELLOW_BALL, animTimePerFrame, playSpeed);
		ballInsideAnim.CreateSprites(numSprites);
		ballInsideAnim.SetupSprite(drawIndex, false, origin, 0, pos, angle, scale, color);

		//Pulse
		pulseTimer.RandomizeInternalTimer();
		pulseState = CalnoLioBase.Rand.Next(PULSE_STATE_MAX);

		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);

		UpdateCollExtents();

        ClearYellowBall();
        // For a ball holder, launches one spinning ball chunk of the matching type at the block
        // with drawOn turned off. Update drives it through UpdateYellowBall, and Explode clears
        // it.
        if (shapeType == ANIMS_IDLE_YELLOW && insideYellowBall == null)
        {
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(pos);
            FxInfoPack.staticPack.speedAdd = (0.030f);
            FxInfoPack.staticPack.speedMin = (0.020f);
            FxInfoPack.staticPack.launchAngleRange = (360f);

            switch (ballType)
            {
                case BALL_TYPE_SPIKE:
					FxInfoPack.staticPack.newIdleAnimIndex = (FxChunksGeneral.ANIMS_SMALL_SPIKES_BALL);
					break;
                case BALL_TYPE_BARF:
                    FxInfoPack.staticPack.newIdleAnimIndex = (FxChunksGeneral.ANIMS_SMALL_BARF_BALL);
                    break;
                default:
                    FxInfoPack.staticPack.newIdleAnimIndex = (FxChunksGeneral.ANIMS_SMALL_YELLOW_BALL);
                    break;
            }

            FxInfoPack.staticPack.testOffScreen = (false);
            FxInfoPack.staticPack.newLoopingAnim = (false);
            FxInfoPack.staticPack.randomizeFrame = (true);
            FxInfoPack.staticPack.startScale = (scale.x);
            FxInfoPack.staticPack.endScale = (scale.x);
            FxInfoPack.staticPack.spinSpeedAdd = 0.1f;
            FxInfoPack.staticPack.spinSpeedMin = 0.02f;
            FxInfoPack.staticPack.lifetime = -1;
            insideYellowBall = FxChunksGeneral.LaunchGroupSpread(1);
            if (insideYellowBall != null)
            {
                insideYellowBall.drawOn = false;
            }
        }
    }

	/// <summary>
	/// Claims the first deleted slot in the current mode's pool that the level's GetNewWallObj
	/// accepts; a refused slot is skipped and the next is tried. Returns null after
	/// CouldntGetNewObj when no slot is found.
	/// </summary>
	public static WallSpaceBreakBlock LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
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
				objList[i].Launch(spawnPos, newAngle, newShapeType);
				return objList[i];
			}
		}

		CouldntGetNewObj();
		return null;
	}

    /// <summary>
    /// Runs the same search as LaunchObj but registers through GetNewOtherObj.
    /// </summary>
    public static WallSpaceBreakBlock LaunchObjOther(Vec2 spawnPos, float newAngle, int newShapeType)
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
				objList[i].Launch(spawnPos, newAngle, newShapeType);
				return objList[i];
			}
		}

		CouldntGetNewObj();
		return null;
	}

	/// <summary>
	/// The level-file path always uses the game pool. hasBalls, ballType and ballCountLaunch are reset
	/// first because LoadLevelData reads them only for file versions 14 and 31 and later.
	/// </summary>
	public static WallSpaceBreakBlock LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0)
			{
				objList[i].hasBalls = false;
                objList[i].ballType = BALL_TYPE_YELLOW;
                objList[i].ballCountLaunch = ballsLaunchedMax;
                objList[i].LoadLevelData(scanner, verbose);
				// Launch uses the position, angle and shape index the loader just read.
				objList[i].Launch(objList[i].pos, objList[i].angle, objList[i].loadAnimIndex);
				return objList[i];
			}
		}

		CouldntGetNewObj();
		return null;
	}

	/// <summary>
	/// Returns true only on the first call; later calls on a deleted block do nothing. damageInfo
	/// may be null, and debris speedAdd doubles from 0.4 to 0.8 only for bump damage that has an
	/// instigator.
	/// </summary>
	protected override bool Explode(DamageInfo damageInfo)
	{
		PigGameObj instigator = null;
		bool extraKick = false;
		if (damageInfo != null)
		{
			instigator = damageInfo.instigator;
			extraKick = damageInfo.HasDamage(DamageInfo.DAMAGE_TYPE_BUMP);
		}

		if (!deleted)
		{
			SetDeleted();

			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(pos);
			FxInfoPack.staticPack.speedAdd = (0.400f);
			FxInfoPack.staticPack.speedMin = (0.200f);
			FxInfoPack.staticPack.decelSpeed = (0.0004f);
			FxInfoPack.staticPack.launchAngleRange = (360f);
			FxInfoPack.staticPack.spinSpeedAdd = (0.300f);
			FxInfoPack.staticPack.spinSpeedMin = (0.400f);
			FxInfoPack.staticPack.decelSpeedSpin = (0.0005f);
			FxInfoPack.staticPack.speedAddZ = (0.600f);
			FxInfoPack.staticPack.speedMinZ = (0.600f);
			FxInfoPack.staticPack.zPercentJump = (0.35f);
			if (extraKick && instigator != null)
			{
				FxInfoPack.staticPack.speedAdd = (0.800f);
			}

			FxInfoPack.staticPack.newIdleAnimIndex = (FxChunksGeneral.ANIMS_SPACE_BREAK_BLOCKS);
			FxInfoPack.staticPack.newLoopingAnim = (false);
			FxInfoPack.staticPack.randomizeFrame = (true);
			FxInfoPack.staticPack.startScale = (scale.x);
			FxInfoPack.staticPack.endScale = (scale.x);
			FxInfoPack.staticPack.lifetime = 1500;
            // Launches eight debris chunks above PARTICLE_OPTION_SOME, two otherwise.
            if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
            {
                FxChunksGeneral.LaunchGroupSpread(8);
            }
            else
            {
                FxChunksGeneral.LaunchGroupSpread(2);
            }

            //Flash
            FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(pos);
			FxInfoPack.staticPack.newIdleAnimIndex = (0);
			FxInfoPack.staticPack.newLoopingAnim = (false);
			FxInfoPack.staticPack.startScale = 4;
			FxInfoPack.staticPack.endScale = 4;
			FlashObj.LaunchGroupSpread(1);

			PigGameObj.PlaySoundRand(SoundManager.SOUND_METAL_BREAK_0, SoundManager.SOUND_METAL_BREAK_MAX);
            ClearYellowBall();
            // Only the yellow shape releases balls. Ball type maps to an attribute: barf gives 1,
            // spike gives 8, anything else gives TennisBall.ATTR_NORMAL. The block then releases
            // ballCountLaunch balls.
            if (shapeType == ANIMS_IDLE_YELLOW)
            {
                int ballAttr = TennisBall.ATTR_NORMAL;
                if (ballType == BALL_TYPE_BARF)
                {
                    ballAttr = BALL_ATTR_BARF;
                }
				else if (ballType == BALL_TYPE_SPIKE)
				{
					ballAttr = BALL_ATTR_SPIKE;
				}
				SpawnSomeBalls(pos, this, ballAttr, ballCountLaunch);
			}
			return true;
		}

		return false;
	}

	/// <summary>
	/// Places explodeNum balls evenly around spawnPos, 16 units out, each moving outward along its
	/// own direction. With explodeNum 4 and spawnAngle 0.7, the first ball sits at 1.4π radians and
	/// the rest follow every π/2. Attribute 8 launches SpikeBall, any other value launches
	/// TennisBall. With explodeNum 0 the double division gives infinity, the loop never runs, and
	/// spawnAngle still advances.
	/// </summary>
	public static void SpawnSomeBalls(Vec2 spawnPos, PigGameObj spitterObj, int ballAttr, int explodeNum)
	{
		float spawnAngleStart = (float)(System.Math.PI * 2 * spawnAngle);
		float explodeChange = (float)(Math.PI * 2 / explodeNum);

		float spawnDist = 16;

		for (int i = 0; i < explodeNum; i++)
		{
			scrapVec1.set(1, 0);
			MathHelp.RotateVector(scrapVec1, spawnAngleStart);
			scrapVec2.set(scrapVec1);
			scrapVec2.multiply(spawnDist);
            if (ballAttr == BALL_ATTR_SPIKE)
            {
				SpikeBall.LaunchObj(spawnPos.x + scrapVec2.x, spawnPos.y + scrapVec2.y,
					0, scrapVec1.x, scrapVec1.y, true, ballAttr, spitterObj);
			} else
            {
				TennisBall.LaunchObj(spawnPos.x + scrapVec2.x, spawnPos.y + scrapVec2.y,
					0, scrapVec1.x, scrapVec1.y, true, ballAttr, spitterObj);
			}

			spawnAngleStart += explodeChange;
		}
		spawnAngle += spawnAngleAdd;
	}

	/// <summary>
	/// Builds the same ring as SpawnSomeBalls, but always with SpikeBall, 1 unit from the center;
	/// it also reads and advances spawnAngle.
	/// </summary>
	public static void SpawnSomeSpikeBalls(Vec2 spawnPos, PigGameObj spitterObj, int ballAttr, int explodeNum)
	{
		float spawnAngleStart = (float)(System.Math.PI * 2 * spawnAngle);
		float explodeChange = (float)(Math.PI * 2 / explodeNum);

		float spawnDist = 1;

		for (int i = 0; i < explodeNum; i++)
		{
			scrapVec1.set(1, 0);
			MathHelp.RotateVector(scrapVec1, spawnAngleStart);
			scrapVec2.set(scrapVec1);
			scrapVec2.multiply(spawnDist);
			SpikeBall.LaunchObj(spawnPos.x + scrapVec2.x, spawnPos.y + scrapVec2.y,
				0, scrapVec1.x, scrapVec1.y, true, ballAttr, spitterObj);

			spawnAngleStart += explodeChange;
		}

		spawnAngle += spawnAngleAdd;
	}

	/// <summary>
	/// Builds the same ring again with SpikeBallYummy, sharing and advancing spawnAngle.
	/// </summary>
	public static void SpawnSomeSpikeYummyBalls(Vec2 spawnPos, PigGameObj spitterObj, int ballAttr, int explodeNum)
	{
		float spawnAngleStart = (float)(System.Math.PI * 2 * spawnAngle);
		float explodeChange = (float)(Math.PI * 2 / explodeNum);

		float spawnDist = 1;

		for (int i = 0; i < explodeNum; i++)
		{
			scrapVec1.set(1, 0);
			MathHelp.RotateVector(scrapVec1, spawnAngleStart);
			scrapVec2.set(scrapVec1);
			scrapVec2.multiply(spawnDist);
			SpikeBallYummy.LaunchObj(spawnPos.x + scrapVec2.x, spawnPos.y + scrapVec2.y,
				0, scrapVec1.x, scrapVec1.y, true, ballAttr, spitterObj);

			spawnAngleStart += explodeChange;
		}

		spawnAngle += spawnAngleAdd;
	}

	/// <summary>
	/// Keeps the shape in step with hasBalls before drawing. Without balls, a yellow shape falls
	/// back to white. With balls, the shape is forced to yellow and the ball icon is drawn first,
	/// before base.EditorDraw.
	/// </summary>
	public override void EditorDraw()
	{
        if (hasBalls == false)
        {
            if (shapeType == ANIMS_IDLE_YELLOW)
            {
                shapeType = ANIMS_WHITE;
            }
        }
        else
		{
			shapeType = ANIMS_IDLE_YELLOW;
			ballInsideAnim.Play(ballType + ANIMS_YELLOW_BALL, playSpeed);
			ballInsideAnim.Draw(0, pos, angle, origin, scale, color);
		}

		PlayAnim(shapeType, playSpeed);
		base.EditorDraw();
	}

	/// <summary>
	/// The pulse timer advances by the frame step times lm. Each time it fires, pulseState moves
	/// one step and wraps from PULSE_STATE_OFF back to PULSE_STATE_GROW.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);

		float upd = frameTime.GetStep() * lm;

		pulseTimer.update(upd);
		if (pulseTimer.isReady())
		{
			pulseTimer.reset();
			pulseState++;
			if (pulseState == PULSE_STATE_MAX)
			{
				pulseState = 0;
			}
		}

        if (insideYellowBall != null)
        {
            UpdateYellowBall(insideYellowBall);
        }
    }

	/// <summary>
	/// A block cannot act as a bouncer in a game mode whose goal is breaking these blocks.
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
    /// Draws only the block sprite; the inside-ball particle was launched with drawOn off.
    /// </summary>
    public override void Draw()
	{
		DrawSpriteAnimationCamera(0, currentAnimation);
	}

	/// <summary>
	/// Appends the three ball settings after the base data, in the order LoadLevelData reads them;
	/// each value is preceded by its editorNames label when verbose.
	/// </summary>
	public override string SaveEditorData(string saveStr, bool verbose)
	{
        int index = 0;
        saveStr = base.SaveEditorData(saveStr, verbose);
        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[index], verbose);
        saveStr = EditObj.saveValue(saveStr, hasBalls);
        index++;
        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[index], verbose);
        saveStr = EditObj.saveValue(saveStr, ballType);
        index++;
        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[index], verbose);
        saveStr = EditObj.saveValue(saveStr, ballCountLaunch);
        index++;

        return saveStr;
	}

	/// <summary>
	/// Files before version 14 carry no ball fields, so a saved yellow shape is taken to mean
	/// hasBalls. Version 14 adds has-balls and type, and 31 adds the count. A block without balls
	/// then adopts any non-zero loaded shape.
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
		} else
		{
			if (loadAnimIndex == ANIMS_IDLE_YELLOW)
			{
				hasBalls = true;
			}
		}

		if (hasBalls == false)
		{
			if (loadAnimIndex != ANIMS_IDLE)
			{
                shapeType = loadAnimIndex;
                PlayAnim(loadAnimIndex, 1f);
            }
		}
    }

    /// <summary>
    /// Adds one bool and two int buttons at consecutive infoIndex slots, in the order has balls,
    /// type, count. It advances the shared PigGameObj.infoIndex by three.
    /// </summary>
    public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
        int index = 0;
        infoButtons[PigGameObj.infoIndex] = InternalInfoBoxPopulateBool(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[index], PigGameObj.infoIndex);
        index++;
        PigGameObj.infoIndex++;

        infoButtons[PigGameObj.infoIndex] = InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[index], PigGameObj.infoIndex);
        index++;
        PigGameObj.infoIndex++;

        infoButtons[PigGameObj.infoIndex] = InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[index], PigGameObj.infoIndex);
        index++;
        PigGameObj.infoIndex++;

        return infoButtons;
	}

	/// <summary>
	/// Unknown numbers give an empty string, so SetupDetails then appends only a space.
	/// </summary>
	protected string GetBallString(int ballNum)
	{
        switch (ballNum)
        {
			case BALL_TYPE_YELLOW:
				return "Yellow";
			case BALL_TYPE_BARF:
				return "Barf";
			case BALL_TYPE_SPIKE:
				return "Spike";
		}
		return string.Empty;
	}

	/// <summary>
	/// Appends the type name, such as " Barf", to the ball-type button's label.
	/// </summary>
	void SetupDetails(EditorButtonBase[] infoButtons, int ballNum)
	{
		EditorButtonInput buttonObj = (EditorButtonInput)infoButtons[EDITOR_BALL_TYPE];

		string ballStr = GetBallString(ballNum);
		buttonObj.AddToButtonName(" " + ballStr);
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		SetupDetails(infoButtons, ballType);
		UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_HAS_BALLS], hasBalls);
		UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_BALL_TYPE], ballType);
		UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_BALL_COUNT], ballCountLaunch);
    }

    /// <summary>
    /// Clamps each edit and sets updateInfoButton when it changed the value, so the box shows what
    /// was stored. A type of -2 becomes 0 and 5 becomes 3; a count of 7 becomes ballsLaunchedMax
    /// (4) and -1 becomes 0.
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
					int ballTypeMax = 3;
					if (ballType < 0)
					{
						ballType = BALL_TYPE_YELLOW;
						updateInfoButton = true;
					}
					else if (ballType > ballTypeMax)
					{
						ballType = ballTypeMax;
						updateInfoButton = true;
					}
				}
				break;
			case EDITOR_BALL_COUNT:
				ballCountLaunch = inputButton.GetInt();
				if (ballCountLaunch < 0)
				{
					ballCountLaunch = 0;
					updateInfoButton = true;
				} else if (ballCountLaunch > ballsLaunchedMax)
				{
					ballCountLaunch = ballsLaunchedMax;
					updateInfoButton = true;
				}
				break;
		}
	}

	/// <summary>
	/// Copies the ball settings. The shape comes from the source only when there are no balls and
	/// this block's own shapeType is not ANIMS_IDLE.
	/// </summary>
	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		WallSpaceBreakBlock temp = (WallSpaceBreakBlock)src;
		hasBalls = temp.hasBalls;
		ballType = temp.ballType;
		ballCountLaunch = temp.ballCountLaunch;

		if (hasBalls == false)
		{
			if (shapeType != ANIMS_IDLE)
			{
                shapeType = temp.shapeType;
                PlayAnim(shapeType, 1f);
            }
		}
    }
}
