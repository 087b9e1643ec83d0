/// <summary>
/// Keeps a pool of 40 spark effects on the additive layer that are drawn from an owner toward a
/// target point. Launch takes the first free entry and launches it from staticPack with randomized
/// speed and spin, but zero acceleration and angle. It also records the owner and copies
/// staticPack.endPos into endAttractPos. Each AttachUpdate then places the spark on the line from
/// the owner's current position to that target, by the fraction of its lifetime elapsed. PreLoad
/// must run before Launch.
/// </summary>
public sealed class FxGravityWellPlayer : ChunksObj
{
	public static FxGravityWellPlayer[] fxList;

	/// <summary>
	/// Not assigned in this class, so it stays 0: the slot PreLoad initializes and PlayIdle plays.
	/// </summary>
	public static int ANIMS_SPARK_IDLE;

	protected static SpriteAnimationSet spriteAnimSet;

	private bool attachValid;

	private Vec2 endAttractPos = new Vec2();

	private AttachInfo attachInfo = new AttachInfo();

	private const int ANIMS_HOVER = 1;

	private const int ANIMS_MAX = 2;

	private static int fxMax = 40;

	public FxGravityWellPlayer()
	{
		cellWidth = 32;
		cellHeight = cellWidth;
	}

	public static void LevelDestroyStatic()
	{
		fxList = null;
	}

	public static void LevelResetStatic()
	{
		if (fxList != null)
		{
			for (int i = 0; i < fxList.Length; i++)
			{
				fxList[i].Deleted(true);
			}
		}
	}

	public override void PlayIdle()
	{
		int animIndex = 0;
		animIndex = ANIMS_SPARK_IDLE;
		PlayAnim(animIndex, kn);
	}

	public static void PreLoad()
	{
		if (spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 2, 32, 32);
			int inSpacing = 16;
			// Registers one 4-frame animation at Point (9, 5) in the two-slot set.
			spriteAnimSet.InitAnimData(ANIMS_SPARK_IDLE, true, inSpacing, inSpacing, 32, 32, new Point(9, 5), 4);
		}
		if (fxList == null)
		{
			fxList = new FxGravityWellPlayer[fxMax];
			for (int i = 0; i < fxList.Length; i++)
			{
				fxList[i] = new FxGravityWellPlayer();
				fxList[i].LoadContent();
			}
		}
	}

	public override void LoadContent()
	{
		float speed = 83.333336f;
		currentAnimation = spriteAnimSet.NewAnimation(0, speed, kn);
		currentAnimation.CreateSprites(1);
		currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
		SetState(0);
	}

	public static FxGravityWellPlayer Launch()
	{
		return LaunchInternal();
	}

	/// <summary>
	/// Scans from slot 0 on every call, with no cursor. If the additive layer refuses a free entry,
	/// the scan goes on to the next one and draws fresh random values. Returns null when nothing
	/// was launched.
	/// </summary>
	private static FxGravityWellPlayer LaunchInternal()
	{
		float angleOffset = MathHelp.toRadians(FxInfoPack.staticPack.launchAngleRange * 0.5f);
		float launchDif = MathHelp.toRadians(FxInfoPack.staticPack.launchAngleRange);
		float velAngle = MathHelp.toRadians(FxInfoPack.staticPack.velLaunchAngle);
		for (int i = 0; i < fxList.Length; i++)
		{
			if (fxList[i].IsDead() || fxList[i].Deleted())
			{
				System.Random r = CalnoLioBase.Rand;
				float fSpeed = FxInfoPack.staticPack.speedMin + FxInfoPack.staticPack.speedAdd * (float)r.NextDouble();
				float fSpinSpeed = FxInfoPack.staticPack.spinSpeedMin + FxInfoPack.staticPack.spinSpeedAdd * (float)r.NextDouble();
				if (r.NextDouble() > 0.5)
				{
					fSpinSpeed *= -1f;
				}
				float randVelAngle = velAngle + launchDif * (float)r.NextDouble() - angleOffset;
				FxInfoPack.staticPack.workLaunchVec.set(1f, 0f);
				MathHelp.RotateVector(FxInfoPack.staticPack.workLaunchVec, randVelAngle);
				FxInfoPack.staticPack.workLaunchVec.multiply(fSpeed);
				if (MidGame.fxSparkLists.NewFxSparkAdditive(fxList[i]))
				{
					FxInfoPack.staticPack.workLaunchVec2.set(FxInfoPack.staticPack.startPos);
					FxInfoPack.staticPack.workLaunchVec2.x += (float)r.NextDouble() * FxInfoPack.staticPack.spawnRangeX - 0.5f * FxInfoPack.staticPack.spawnRangeX;
					FxInfoPack.staticPack.workLaunchVec2.y += (float)r.NextDouble() * FxInfoPack.staticPack.spawnRangeY - 0.5f * FxInfoPack.staticPack.spawnRangeY;
					// Acceleration is Vec2.ZERO and the angle is 0 whatever staticPack holds; the
					// flag just before the spin deceleration is true only for fxType 1.
					fxList[i].LaunchInternal(FxInfoPack.staticPack.newOwner, FxInfoPack.staticPack.workLaunchVec2, FxInfoPack.staticPack.workLaunchVec, Vec2.ZERO, FxInfoPack.staticPack.startScale, 0f, fSpinSpeed, FxInfoPack.staticPack.newAlpha, 0f, FxInfoPack.staticPack.endScale, FxInfoPack.staticPack.lifetime, true, FxInfoPack.staticPack.fxType == 1, FxInfoPack.staticPack.decelSpeedSpin);
					fxList[i].SetColor(FxInfoPack.staticPack.newRed, FxInfoPack.staticPack.newGreen, FxInfoPack.staticPack.newBlue, FxInfoPack.staticPack.newAlpha);
					if (FxInfoPack.staticPack.newOwner != null)
					{
						fxList[i].attachValid = true;
						fxList[i].attachInfo.NewAttach(-1, FxInfoPack.staticPack.newOwner, fxList[i].pos, FxInfoPack.staticPack.attachMatchAngle, fxList[i].angle);
					}
					else
					{
						fxList[i].attachValid = false;
					}
					fxList[i].animLocked = FxInfoPack.staticPack.randomizeFrame;
					fxList[i].PlayIdle();
					// Copied last; AttachUpdate reads it every frame.
					fxList[i].endAttractPos.set(FxInfoPack.staticPack.endPos);
					return fxList[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Sets pos = owner + (target - owner) * t, with t = currentStateTime / lifeTime. An owner at
	/// (0, 0), a target at (100, 0) and a point halfway through life give (50, 0). With no valid
	/// owner, or a target equal to the owner's position, pos is left untouched.
	/// </summary>
	public override void AttachUpdate(FrameTime frameTime)
	{
		// scrapVec1 is shared scratch, valid only within this call.
		PigGameObj.scrapVec1.set(endAttractPos);
		if (attachValid && attachInfo.attachObj != null)
		{
			PigGameObj.scrapVec1.subtract(attachInfo.attachObj.pos);
			if (!PigGameObj.scrapVec1.isZero())
			{
				float lifePer = currentStateTime / lifeTime;
				PigGameObj.scrapVec1.multiply(lifePer);
				PigGameObj.scrapVec1.add(attachInfo.attachObj.pos);
				pos.set(PigGameObj.scrapVec1);
			}
		}
	}
}
