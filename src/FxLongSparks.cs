/*
 * Keeps a pool of 200 spark streaks, each built with one main sprite plus fadeNum extra sprites.
 * LaunchGroupSpread launches free entries from FxInfoPack.staticPack until countMax have gone out,
 * but only when the start position is near the screen. It routes each spark to the additive, HUD,
 * menu or background layer by fxType and pushes the spawn point forward along the velocity.
 * LevelResetStatic hides every entry rather than deleting it, and PreLoad must run before any
 * launch.
 */
using UnityEngine;

public sealed class FxLongSparks : ChunksObj
{
	public static FxLongSparks[] fxList;

	public static int ANIMS_SPARK_IDLE;

	protected static SpriteAnimationSet spriteAnimSet;

	private bool attachValid;
	private AttachInfo attachInfo = new AttachInfo();
	private float fadeTime;
	private Vec2 sparkDrawVec1 = new Vec2(0f);
	private Vec2 sparkDrawVec2 = new Vec2(0f);
	private Vec2 sparkDrawVec3 = new Vec2(0f);

	private const int ANIMS_HOVER = 1;

	private const int ANIMS_MAX = 2;

	private static int fxMax = 200;

	/// <summary>
	/// Scales the forward spawn push: with fadeNum 9, a velocity of (1, 0) moves the start by 16 *
	/// 4.5 = 72 along x.
	/// </summary>
	private static float fadeDist = 16f;

	/// <summary>
	/// Number of extra sprites LoadContent creates; half of it also multiplies the spawn push.
	/// </summary>
	private static int fadeNum = 9;

	public FxLongSparks()
	{
		cellWidth = 32;
		cellHeight = cellWidth;
	}

	public static void LevelDestroyStatic()
	{
		fxList = null;
	}

	/// <summary>
	/// Calls DrawOn(false) instead of Deleted(true), unlike the other pools.
	/// </summary>
	public static void LevelResetStatic()
	{
		if (fxList != null)
		{
			for (int i = 0; i < fxList.Length; i++)
			{
				fxList[i].DrawOn(false);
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
			// One 2-frame animation at Point (0, 14), registered with the overload that takes no
			// width pair.
			int speed = 32;
			spriteAnimSet.InitAnimData(ANIMS_SPARK_IDLE, true, speed, speed, new Point(0, 14), 2);
		}
		if (fxList == null)
		{
			fxList = new FxLongSparks[fxMax];
			for (int i = 0; i < fxList.Length; i++)
			{
				fxList[i] = new FxLongSparks();
				fxList[i].LoadContent();
			}
		}
	}

	public override void LoadContent()
	{
		float speed = 83.333336f;
		currentAnimation = spriteAnimSet.NewAnimation(0, speed, kn);
		// Creates 1 + fadeNum = 10 sprites, all set up from the same pos, angle, scale and color.
		currentAnimation.CreateSprites(1 + fadeNum);
		currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
		for (int i = 0; i < fadeNum; i++)
		{
			currentAnimation.SetupSprite(i + 1, false, origin, 0, pos, angle, scale, color);
		}
		SetState(0);
	}

	/// <summary>
	/// Returns the last spark launched, or null when none was. The off-screen margin grows with the
	/// spawn ranges: ranges of 20 and 10 give 130. testOffScreen is not read here.
	/// </summary>
	public static FxLongSparks LaunchGroupSpread(int countMax)
	{
		float xyOff = Mathf.Abs(FxInfoPack.staticPack.spawnRangeX) + Mathf.Abs(FxInfoPack.staticPack.spawnRangeY) + 100f;
		if (!PigGameObj.OnScreen(FxInfoPack.staticPack.startPos, xyOff))
		{
			return null;
		}
		int numLaunched = 0;
		float angleOffset = MathHelp.toRadians(FxInfoPack.staticPack.launchAngleRange * 0.5f);
		float launchDif = MathHelp.toRadians(FxInfoPack.staticPack.launchAngleRange);
		float velAngle = MathHelp.toRadians(FxInfoPack.staticPack.velLaunchAngle);
		FxLongSparks result = null;
		// Scans from slot 0. The count is tested only after a launch, so a countMax of 0 or 1
		// still launches one spark.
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
				bool launchResult = false;
				// 0 goes to the additive layer, 1 to HUD, 5 to menu (through fxMenuLists), and
				// anything else to background.
				if (FxInfoPack.staticPack.fxType == 0)
				{
					launchResult = MidGame.fxSparkLists.NewFxSparkAdditive(fxList[i]);
				}
				else if (FxInfoPack.staticPack.fxType == 1)
				{
					launchResult = MidGame.fxSparkLists.NewFxSparkHud(fxList[i]);
				}
				else if (FxInfoPack.staticPack.fxType == 5)
				{
					launchResult = MidGame.fxMenuLists.NewFxSparkMenu(fxList[i]);
				}
				else
				{
					launchResult = MidGame.fxSparkLists.NewFxSparkBackground(fxList[i]);
				}
				if (launchResult)
				{
					numLaunched++;
					FxInfoPack.staticPack.workLaunchVec2.set(FxInfoPack.staticPack.startPos);
					FxInfoPack.staticPack.workLaunchVec2.x += (float)r.NextDouble() * FxInfoPack.staticPack.spawnRangeX - 0.5f * FxInfoPack.staticPack.spawnRangeX;
					FxInfoPack.staticPack.workLaunchVec2.y += (float)r.NextDouble() * FxInfoPack.staticPack.spawnRangeY - 0.5f * FxInfoPack.staticPack.spawnRangeY;
					// Pushes the spawn point along the velocity by fadeDist * fadeNum / 2.
					FxInfoPack.staticPack.workLaunchVec2.x += FxInfoPack.staticPack.workLaunchVec.x * fadeDist * ((float)fadeNum * 0.5f);
					FxInfoPack.staticPack.workLaunchVec2.y += FxInfoPack.staticPack.workLaunchVec.y * fadeDist * ((float)fadeNum * 0.5f);
					// Facing is launchAngle as given when the flag is off, otherwise the velocity
					// direction; no spread is added to launchAngle here. The flag just before the
					// spin deceleration is true for fxType 1, 2 or 5.
					fxList[i].LaunchInternal(FxInfoPack.staticPack.newOwner, FxInfoPack.staticPack.workLaunchVec2, FxInfoPack.staticPack.workLaunchVec, FxInfoPack.staticPack.acc, FxInfoPack.staticPack.startScale, (!FxInfoPack.staticPack.launchAngleIsVel) ? FxInfoPack.staticPack.launchAngle : MathHelp.toDegrees(randVelAngle), fSpinSpeed, FxInfoPack.staticPack.newAlpha, 0f, FxInfoPack.staticPack.endScale, FxInfoPack.staticPack.lifetime, true, FxInfoPack.staticPack.fxType == 1 || FxInfoPack.staticPack.fxType == 2 || FxInfoPack.staticPack.fxType == 5, FxInfoPack.staticPack.decelSpeedSpin);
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
					fxList[i].kn = FxInfoPack.staticPack.playSpeed;
					fxList[i].PlayIdle();
					result = fxList[i];
					if (numLaunched >= countMax)
					{
						break;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Replaces the base drawing with DrawSpriteAnimationCamera on the current animation.
	/// </summary>
	public override void Draw()
	{
		DrawSpriteAnimationCamera(0, currentAnimation);
	}
}
