/// <summary>
/// Keeps a fixed pool of decal effects that share one sprite animation set. PreLoad builds that set
/// once and fills fxList with FxSparkLists.maxFxDecal instances whose content is already loaded. It
/// must run before LaunchNew, which dereferences fxList. A caller fills FxInfoPack.staticPack and
/// calls LaunchNew. That walks the pool from the round-robin cursor decalsIndex to a dead or
/// deleted entry, hands it to the MidGame.fxSparkLists layer chosen by fxType, and launches it with
/// randomized speed, spin, facing and spawn offset. LevelResetStatic frees every entry in place and
/// rewinds the cursor, and LevelDestroyStatic drops the pool so the next PreLoad rebuilds it.
/// </summary>
public class FxDecalsGeneral : ChunksObj
{
	public const int ANIMS_FLOOR_BARF = 0;
	public const int ANIMS_WALL_BARF = 1;
	public const int ANIMS_WALL_FRONT_SIDE_BARF = 2;
	public const int ANIMS_YELLOW_BALL = 3;
	public const int ANIMS_BARF_BALL = 4;
	public const int ANIMS_SPIKE_BALL = 5;
	public const int ANIMS_EIGHT_RED = 6;
	public const int ANIMS_EIGHT_YELLOW = 7;
	public const int ANIMS_EIGHT_GREEN = 8;
	public const int ANIMS_EIGHT_BLUE = 9;
	public const int ANIMS_CUE_BALL = 10;
	public const int ANIMS_BOMB_BALL = 11;
	public const int ANIMS_WASABI_BALL = 12;
	public const int ANIMS_EIGHT_BALL = 13;
	public const int ANIMS_STAR = 14;
	public const int ANIMS_GLASS_BREAK = 15;
	public const int ANIMS_ICE_CUBE = 16;
	public const int ANIMS_WATER_PUDDLE = 17;
	public const int ANIMS_LEDERHOSEN_BEER = 18;
	public const int ANIMS_FLOOR_BARF_BIG = 19;
	public const int ANIMS_FLOOR_BARF_MEDIUM = 20;
	public const int ANIMS_FLOOR_BARF_PURPLE = 21;
	public const int ANIMS_BEER_PUDDLE = 22;
	public const int ANIMS_PILLBUG_SPACE_BALL = 23;
	public const int ANIMS_BARF_BLOB = 24;
	public const int ANIMS_EXPLOSION_MARK = 25;
	public const int ANIMS_PLAYER_PATH = 26;
	public const int ANIMS_NACHO_ATTACK_CHIP = 27;
	public const int ANIMS_BRAMBLE_BALL = 28;
	public const int ANIMS_SPIKEY_YUMMY_BALL = 29;
	/// <summary>
	/// Count of animation slots handed to the SpriteAnimationSet in PreLoad; every ANIMS_ index
	/// above must stay below it.
	/// </summary>
	public const int ANIMS_MAX = 30;

	//render modes read from FxInfoPack.renderMode
	public const int RENDER_SPLAT = 0;
	public const int RENDER_MULTIPLY = 1;

	/// <summary>
	/// The shared pool is null until PreLoad runs and again after LevelDestroyStatic. LaunchNew
	/// relies on PreLoad having run, while LevelResetStatic checks for null.
	/// </summary>
	public static FxDecalsGeneral[] fxList = null;

	/// <summary>
	/// Built once by PreLoad and not cleared by LevelDestroyStatic, so it outlives the pool across
	/// level changes.
	/// </summary>
	protected static SpriteAnimationSet spriteAnimSet;

	private bool attachValid;
	private AttachInfo attachInfo = new AttachInfo();
	/// <summary>
	/// Animation slot that PlayIdle plays, copied from staticPack.newIdleAnimIndex at launch.
	/// </summary>
	private int idleAnimIndex;

	private bool loopingAnim;

	public int index;

	/// <summary>
	/// Round-robin search cursor kept between LaunchNew calls. With a pool of 8, filling slot 5
	/// moves it to 6, and filling slot 7 wraps it to 0.
	/// </summary>
	private static int decalsIndex;

	public FxDecalsGeneral()
	{
		cellWidth = 32;
		cellHeight = cellWidth;
	}

	public static void LevelDestroyStatic()
	{
		// Rewinding the cursor along with dropping the pool keeps it inside whatever pool PreLoad
		// builds next.
		decalsIndex = 0;
		fxList = null;
	}

	/// <summary>
	/// Keeps the pooled objects but marks each one deleted, so LaunchNew treats all of them as
	/// free; does nothing when PreLoad has not run.
	/// </summary>
	public static void LevelResetStatic()
	{
		decalsIndex = 0;
		if (fxList != null)
		{
			int i = 0;
			while (i < fxList.Length)
			{
				fxList[i].Deleted(true);
				i++;
			}
		}
	}

	/// <summary>
	/// Shows the decal and starts its idle animation at speed kn. When animLocked (set from
	/// staticPack.randomizeFrame), it jumps to a random frame and stops, leaving a still image.
	/// </summary>
	public override void PlayIdle()
	{
		drawOn = true;
		PlayAnim(idleAnimIndex, kn);
		if (animLocked)
		{
			RandomizeAnimFrame();
			StopAnim();
		}
	}

	/// <summary>
	/// Repeated calls do nothing once both the sprite set and the pool exist.
	/// </summary>
	public static void PreLoad()
	{
		if (spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/playeranims.png", ANIMS_MAX, 32, 32);
			// Most entries use the overload taking two spacing values, two width values, a Point
			// and a frame count; further down, a second overload takes a Point, a frame count,
			// then w and h.
			int inSpacing = 64;
			int width = 32;
			spriteAnimSet.InitAnimData(0, true, inSpacing, inSpacing, width, width, new Point(23, 9), 3);
			spriteAnimSet.InitAnimData(1, true, inSpacing, inSpacing, width, width, new Point(26, 9), 3);
			spriteAnimSet.InitAnimData(2, true, inSpacing, inSpacing, width, width, new Point(29, 9), 3);
			spriteAnimSet.InitAnimData(3, true, inSpacing, inSpacing, width, width, new Point(0, 3), 1);
			spriteAnimSet.InitAnimData(4, true, inSpacing, inSpacing, width, width, new Point(4, 12), 1);
			spriteAnimSet.InitAnimData(5, true, inSpacing, inSpacing, width, width, new Point(1, 14), 1);
			spriteAnimSet.InitAnimData(ANIMS_EIGHT_BALL, true, inSpacing, inSpacing, width, width, new Point(9, 12), 1);
			spriteAnimSet.InitAnimData(6, true, inSpacing, inSpacing, width, width, new Point(10, 12), 1);
			spriteAnimSet.InitAnimData(7, true, inSpacing, inSpacing, width, width, new Point(11, 12), 1);
			spriteAnimSet.InitAnimData(8, true, inSpacing, inSpacing, width, width, new Point(12, 12), 1);
			spriteAnimSet.InitAnimData(9, true, inSpacing, inSpacing, width, width, new Point(13, 12), 1);
			spriteAnimSet.InitAnimData(10, true, inSpacing, inSpacing, width, width, new Point(14, 12), 1);
			spriteAnimSet.InitAnimData(11, true, inSpacing, inSpacing, width, width, new Point(11, 16), 1);
			spriteAnimSet.InitAnimData(12, true, inSpacing, inSpacing, width, width, new Point(9, 10), 1);
			spriteAnimSet.InitAnimData(ANIMS_EIGHT_BALL, true, inSpacing, inSpacing, width, width, new Point(8, 12), 1);
			spriteAnimSet.InitAnimData(ANIMS_STAR, true, inSpacing, inSpacing, width, width, new Point(3, 6), 1);
			spriteAnimSet.InitAnimData(ANIMS_GLASS_BREAK, true, inSpacing, inSpacing, width, width, new Point(27, 8), 1);
			spriteAnimSet.InitAnimData(ANIMS_ICE_CUBE, true, inSpacing, inSpacing, width, width, new Point(16, 4), 1);
			spriteAnimSet.InitAnimData(ANIMS_WATER_PUDDLE, true, inSpacing, inSpacing, width, width, new Point(17, 4), 1);
			spriteAnimSet.InitAnimData(ANIMS_PILLBUG_SPACE_BALL, true, inSpacing, inSpacing, width, width, new Point(20, 14), 1);
			spriteAnimSet.InitAnimData(ANIMS_BARF_BLOB, true, inSpacing, inSpacing, width, width, new Point(19, 7), 1);
			spriteAnimSet.InitAnimData(ANIMS_SPIKEY_YUMMY_BALL, true, inSpacing, inSpacing, width, width, new Point(0, 20), 1);
			// The player path and the beer puddle are the only entries passed false as the second
			// argument; the path has 11 frames.
			spriteAnimSet.InitAnimData(ANIMS_PLAYER_PATH, false, inSpacing, inSpacing, width, width, new Point(21, 30), 11);
			spriteAnimSet.InitAnimData(ANIMS_BRAMBLE_BALL, true, inSpacing, inSpacing, width, width, new Point(9, 0), 1);
			// w and h are set before each second-overload entry; here the lederhosen beer gets 64
			// by 96 from a width of 32.
			int w = 2 * width;
			int h = 3 * width;
			spriteAnimSet.InitAnimData(ANIMS_LEDERHOSEN_BEER, true, new Point(960, 160), 1, w, h);
			w = width;
			h = w;
			w = 48;
			h = 48;
			spriteAnimSet.InitAnimData(ANIMS_FLOOR_BARF_MEDIUM, true, new Point(720, 144), 4, w, h);
			w = 48;
			h = 48;
			spriteAnimSet.InitAnimData(ANIMS_NACHO_ATTACK_CHIP, true, new Point(1376, 1248), 1, w, h);
			w = width;
			h = width;
			spriteAnimSet.InitAnimData(ANIMS_FLOOR_BARF_PURPLE, true, new Point(928, 256), 3, w, h);
			w = 2 * width;
			h = 2 * width;
			spriteAnimSet.InitAnimData(ANIMS_FLOOR_BARF_BIG, true, new Point(768, 192), 3, w, h);
			w = width;
			h = width;
			spriteAnimSet.InitAnimData(ANIMS_BEER_PUDDLE, false, new Point(864, 256), 2, w, h);
			w = 96;
			h = 96;
			spriteAnimSet.InitAnimData(ANIMS_EXPLOSION_MARK, true, new Point(0, 224), 1, w, h);
		}
		if (fxList == null)
		{
			// The pool is sized by FxSparkLists.maxFxDecal and built only once.
			fxList = new FxDecalsGeneral[FxSparkLists.maxFxDecal];
			int i = 0;
			while (i < fxList.Length)
			{
				fxList[i] = new FxDecalsGeneral();
				// Loading here means each pooled decal already holds its animation and sprite when
				// LaunchNew reuses it.
				fxList[i].LoadContent();
				i++;
			}
		}
	}

	/// <summary>
	/// Centers the origin, creates the animation from slot 0 with a single sprite set up from this
	/// object's pos, angle, scale and color, then enters state 0. The slot actually shown is chosen
	/// later by PlayIdle.
	/// </summary>
	public override void LoadContent()
	{
		float speed = 83.333336f;
		origin.set(0.5f);
		currentAnimation = spriteAnimSet.NewAnimation(0, speed, kn);
		currentAnimation.CreateSprites(1);
		currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
		SetState(0);
	}

	/// <summary>
	/// Reads every launch parameter from FxInfoPack.staticPack, so the caller must fill it first.
	/// Returns null only when no pool entry is dead or deleted; otherwise it returns the entry it
	/// picked.
	/// </summary>
	public static FxDecalsGeneral LaunchNew()
	{
		int newNumFx = 0;
		// Angles from staticPack are degrees and the spread is centered. For example,
		// velLaunchAngle 90 with launchAngleRange 60 gives a velocity direction from 60 up to 120
		// degrees.
		float angleOffset = MathHelp.toRadians(FxInfoPack.staticPack.launchAngleRange * 0.5f);
		float launchDif = MathHelp.toRadians(FxInfoPack.staticPack.launchAngleRange);
		float velAngle = MathHelp.toRadians(FxInfoPack.staticPack.velLaunchAngle);
		FxDecalsGeneral fxNew = null;
		// At most one pass over the pool: each iteration checks the slot at decalsIndex and then
		// advances the cursor, so every slot is looked at once, starting from the cursor.
		for (int i = 0; i < fxList.Length; i++)
		{
			if (fxList[decalsIndex].IsDead() || fxList[decalsIndex].Deleted())
			{
				fxNew = fxList[decalsIndex];
				System.Random r = CalnoLioBase.Rand;
				// Speed falls in [speedMin, speedMin + speedAdd); for 2 and 1, that is 2 up to 3.
				float fSpeed = FxInfoPack.staticPack.speedMin + FxInfoPack.staticPack.speedAdd * (float)r.NextDouble();
				float fSpinSpeed = FxInfoPack.staticPack.spinSpeedMin + FxInfoPack.staticPack.spinSpeedAdd * (float)r.NextDouble();
				// The spin direction is flipped on roughly half the launches; spinRandomDir is not
				// read here.
				if (r.NextDouble() > 0.5)
				{
					fSpinSpeed *= -1f;
				}
				float randVelAngle = velAngle + launchDif * (float)r.NextDouble() - angleOffset;
				// workLaunchVec is scratch shared through staticPack. The unit x vector is rotated
				// by the random angle and scaled by the speed to give the velocity.
				FxInfoPack.staticPack.workLaunchVec.set(1f, 0f);
				MathHelp.RotateVector(FxInfoPack.staticPack.workLaunchVec, randVelAngle);
				FxInfoPack.staticPack.workLaunchVec.multiply(fSpeed);
				// When the facing should not follow velocity, it is re-rolled around launchAngle
				// with the same spread. This happens after the velocity is built, so only the
				// sprite angle changes.
				if (!FxInfoPack.staticPack.launchAngleIsVel)
				{
					randVelAngle = MathHelp.toRadians(FxInfoPack.staticPack.launchAngle) + launchDif * (float)r.NextDouble() - angleOffset;
				}
				bool addResult = false;
				// fxType picks the draw layer: 3 for floor decals, 4 for wall decals, 6 for
				// over-wall decals, and any other value for the additive layer.
				if (FxInfoPack.staticPack.fxType == 3)
				{
					addResult = MidGame.fxSparkLists.NewFxSparkFloorDecal(fxNew);
				}
				else if (FxInfoPack.staticPack.fxType == 4)
				{
					addResult = MidGame.fxSparkLists.NewFxSparkWallDecal(fxNew);
				}
				else if (FxInfoPack.staticPack.fxType == 6)
				{
					addResult = MidGame.fxSparkLists.NewFxSparkOverWallDecal(fxNew);
				}
				else
				{
					addResult = MidGame.fxSparkLists.NewFxSparkAdditive(fxNew);
				}
				if (addResult)
				{
					newNumFx++;
					FxInfoPack.staticPack.workLaunchVec2.set(FxInfoPack.staticPack.startPos);
					// Spawn jitter is uniform in [-range/2, range/2); a spawnRangeX of 20 moves x
					// by up to 10 either way.
					FxInfoPack.staticPack.workLaunchVec2.x += (float)r.NextDouble() * FxInfoPack.staticPack.spawnRangeX - 0.5f * FxInfoPack.staticPack.spawnRangeX;
					FxInfoPack.staticPack.workLaunchVec2.y += (float)r.NextDouble() * FxInfoPack.staticPack.spawnRangeY - 0.5f * FxInfoPack.staticPack.spawnRangeY;
					// The angle goes over in degrees, and the flag just before the spin
					// deceleration is true only for fxType 1 or 2.
					fxNew.LaunchInternal(FxInfoPack.staticPack.newOwner, FxInfoPack.staticPack.workLaunchVec2, FxInfoPack.staticPack.workLaunchVec, FxInfoPack.staticPack.acc, FxInfoPack.staticPack.startScale, MathHelp.toDegrees(randVelAngle), fSpinSpeed, FxInfoPack.staticPack.newAlpha, 0f, FxInfoPack.staticPack.endScale, FxInfoPack.staticPack.lifetime, true, FxInfoPack.staticPack.fxType == 1 || FxInfoPack.staticPack.fxType == 2, FxInfoPack.staticPack.decelSpeedSpin);
					fxNew.SetColor(FxInfoPack.staticPack.newRed, FxInfoPack.staticPack.newGreen, FxInfoPack.staticPack.newBlue, FxInfoPack.staticPack.newAlpha);
					if (FxInfoPack.staticPack.newOwner != null)
					{
						fxNew.attachValid = true;
						// Records the owner together with the decal's launch pos and angle;
						// attachMatchAngle comes from staticPack.
						fxNew.attachInfo.NewAttach(-1, FxInfoPack.staticPack.newOwner, fxNew.pos, FxInfoPack.staticPack.attachMatchAngle, fxNew.angle);
					}
					else
					{
						fxNew.attachValid = false;
					}
					fxNew.index = decalsIndex;
					fxNew.decelSpeed = FxInfoPack.staticPack.decelSpeed;
					fxNew.decelWaitTime = FxInfoPack.staticPack.decelWaitTime;
					fxNew.idleAnimIndex = FxInfoPack.staticPack.newIdleAnimIndex;
					fxNew.animLocked = FxInfoPack.staticPack.randomizeFrame;
					fxNew.kn = FxInfoPack.staticPack.playSpeed;
					fxNew.PlayIdle();
					// After a successful launch, the cursor moves past the slot just filled, so
					// the next call starts at the following entry.
					decalsIndex++;
					if (decalsIndex >= fxList.Length)
					{
						decalsIndex = 0;
					}
				}
				// The search ends at the first free slot found.
				break;
			}
			decalsIndex++;
			if (decalsIndex >= fxList.Length)
			{
				decalsIndex = 0;
			}
		}
		return fxNew;
	}

	/// <summary>
	/// Left empty, so a launched decal does not move with the owner recorded in attachInfo.
	/// </summary>
	public override void AttachUpdate(FrameTime frameTime)
	{
	}
}
