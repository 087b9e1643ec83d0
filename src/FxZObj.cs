/*
 * Launches groups of drifting ghost-face sprites from a 200-slot pool, each one rising, swelling,
 * swaying and fading on a repeating cycle. LaunchGroupSpread reads every setting from
 * FxInfoPack.staticPack, so the caller must fill that pack before calling. It claims free slots,
 * hands each to the effect list picked by fxType or by a random jump chance, and only then
 * positions and starts it. Once launched, IdleUpdate drives two timers that set the sideways
 * wobble, and Draw turns the fade timer's progress into height, size and alpha.
 */
using System;
using UnityEngine;

public sealed class FxZObj : ChunksObj
{
	static private int fxMax = 200;
	
    public static FxZObj[] fxList = null;
	public const int ANIMS_GHOST_FACE = 0;
	public const int ANIMS_SMOKE = 1;
	const int ANIMS_MAX = 2;

	private float fadeTime = 0f;
	private float wobleX = 0f;
	private float sinWoble = 0f;
	static private float fadeDist = 16f;
	static private int fadeNum = 9;

	/// <summary>
	/// Height reached when the fade timer completes, passed to the draw as the z offset.
	/// </summary>
	static private float Z_ROOF = 20f;

	private bool attachValid = false;
    private AttachInfo attachInfo = new AttachInfo();

	private DelayTimer sinTimer = new DelayTimer(5f);
	private DelayTimer fadeTimer = new DelayTimer(3100f);

	static protected SpriteAnimationSet spriteAnimSet = null;

	
	static private float delayTime = 3000f;

	public FxZObj()
	{
		cellWidth = 32;
		cellHeight = cellWidth;
	}

	static public void LevelDestroyStatic()
	{
		fxList = null;
	}

	static public void LevelResetStatic()
	{
        if (fxList != null)
        {
			for (int i = 0; i < fxList.Length; i++)
			{
				// Reset only hides pool members; unlike the other pools shown, it does not mark
				// them deleted.
				fxList[i].DrawOn(false);
			}
        }
	}

	override public void PlayIdle()
	{
		int animNum = ANIMS_GHOST_FACE;
		animNum = ANIMS_GHOST_FACE;
		
		// Always plays the ghost face, at speed kn.
		PlayAnim(animNum, kn);
	}

	static public void PreLoad()
	{
		if (spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 2, 32, 32);
			
			int frameCountPerAnimIndex = 64;
	
			// Idle
			spriteAnimSet.InitAnimData(ANIMS_GHOST_FACE, true, frameCountPerAnimIndex, frameCountPerAnimIndex, 32, 32, new Point(57, 6), 1);
			spriteAnimSet.InitAnimData(ANIMS_SMOKE, true, frameCountPerAnimIndex, frameCountPerAnimIndex, 32, 32, new Point(16, 0), 6);
		}
		
		if (fxList == null)
		{
			fxList = new FxZObj[fxMax];
			
			for (int i = 0; i < fxList.Length; i++)
			{
				fxList[i] = new FxZObj();
				fxList[i].LoadContent();
			}
		}
	}

	override public void LoadContent()
	{
		float idleFrameRate = 1000f / 12f;
	
		currentAnimation = spriteAnimSet.NewAnimation(ANIMS_GHOST_FACE, idleFrameRate, kn);
		currentAnimation.CreateSprites(1);

		{
			currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
		}
	
		SetState(0);
	}

	static public FxZObj LaunchGroupSpread(int countMax)
	{
		delayTime = FxInfoPack.staticPack.lifetime;

		// Cull radius: spawn ranges of 40 and -20 give 40 + 20 + 100 = 160.
		float maxRad = UnityEngine.Mathf.Abs(FxInfoPack.staticPack.spawnRangeX)
		+ UnityEngine.Mathf.Abs(FxInfoPack.staticPack.spawnRangeY) + 100f;

		// HUD (1) and type 2 skip the off-screen test. For the other types it applies only when
		// testOffScreen is set, and a culled group returns null with nothing spawned.
		if (FxInfoPack.staticPack.fxType != 2 && FxInfoPack.staticPack.fxType != 1)
        {
			if (FxInfoPack.staticPack.testOffScreen && PigGameObj.OnScreen(FxInfoPack.staticPack.startPos, maxRad) == false)
            {
				return null;
            }
        }

		int numSpawned = 0;

		float rangeAngleHalf = MathHelp.toRadians(FxInfoPack.staticPack.launchAngleRange*0.5f);
		float rangeAngle = MathHelp.toRadians(FxInfoPack.staticPack.launchAngleRange);
		float launchAngle = MathHelp.toRadians(FxInfoPack.staticPack.velLaunchAngle);

		FxZObj newFxObj = null;

		for (int i = 0; i < fxList.Length; i++)
		{
			if (fxList[i].IsDead() || fxList[i].Deleted())
			{
				System.Random rand = CalnoLioBase.Rand;

				float speed = FxInfoPack.staticPack.speedMin
				+ FxInfoPack.staticPack.speedAdd * (float)(rand.NextDouble());
				
				float spinSpeed = FxInfoPack.staticPack.spinSpeedMin
				+ FxInfoPack.staticPack.spinSpeedAdd * (float)(rand.NextDouble());
				
				if ((rand.NextDouble() > 0.5 && FxInfoPack.staticPack.spinRandomDir))
				{
					spinSpeed *= -1;
				}

				// Directions spread evenly across launchAngleRange, centred on velLaunchAngle; a
				// range of 90 around 0 gives -45 to 45 degrees.
				float newAngle = launchAngle + (rangeAngle * (float)rand.NextDouble()) - rangeAngleHalf;
				FxInfoPack.staticPack.workLaunchVec.set( 1f, 0f );
				MathHelp.RotateVector( FxInfoPack.staticPack.workLaunchVec, newAngle );
				FxInfoPack.staticPack.workLaunchVec.multiply( speed );

                bool isZSpeedFx = false;

                // With zPercentJump at 0.25, about a quarter of the particles go to the jumping
                // layer whatever their fxType.
                if( FxInfoPack.staticPack.zPercentJump > 0f)
                {
                    float randPerc = (float)CalnoLioBase.Rand.NextDouble();
                    
                    if( randPerc <= FxInfoPack.staticPack.zPercentJump)
                    {
                        isZSpeedFx = true;
                    }
                }

				bool activatedFx = false;
				
				// Types 0, 1, 5, 3, 4 and 6 pick the additive, HUD, menu, floor, wall and
				// over-wall lists; any other type, including 2, goes to the background list.
				if (isZSpeedFx)
				{
					activatedFx = MidGame.fxSparkLists.NewFxJumping(fxList[i]);
				}
				else if (FxInfoPack.staticPack.fxType == 0)
				{
					activatedFx = MidGame.fxSparkLists.NewFxSparkAdditive(fxList[i]);
				}
				else if (FxInfoPack.staticPack.fxType == 1)
				{
					activatedFx = MidGame.fxSparkLists.NewFxSparkHud(fxList[i]);
				}
                else if (FxInfoPack.staticPack.fxType == 5)
                {
					activatedFx = MidGame.fxMenuLists.NewFxSparkMenu(fxList[i]);
                }
                else if (FxInfoPack.staticPack.fxType == 3)
                {
					activatedFx = MidGame.fxSparkLists.NewFxSparkFloorDecal(fxList[i]);
                }
                else if (FxInfoPack.staticPack.fxType == 4)
                {
					activatedFx = MidGame.fxSparkLists.NewFxSparkWallDecal(fxList[i]);
                }
                else if (FxInfoPack.staticPack.fxType == 6)
                {
					activatedFx = MidGame.fxSparkLists.NewFxSparkOverWallDecal(fxList[i]);
                }
                else
				{
					activatedFx = MidGame.fxSparkLists.NewFxSparkBackground(fxList[i]);
				}

				// A list with no room leaves this slot unused and uncounted, and the search moves
				// on.
				if (activatedFx)
				{
					numSpawned++;
					FxInfoPack.staticPack.workLaunchVec2.set( FxInfoPack.staticPack.startPos );
					
					// The start point jitters by up to half the spawn range either way: a range of
					// 40 gives an offset in [-20, 20).
					FxInfoPack.staticPack.workLaunchVec2.x += (float)(rand.NextDouble()) * FxInfoPack.staticPack.spawnRangeX
					- 0.5f * FxInfoPack.staticPack.spawnRangeX;
					
					FxInfoPack.staticPack.workLaunchVec2.y += (float)(rand.NextDouble()) * FxInfoPack.staticPack.spawnRangeY
					- 0.5f * FxInfoPack.staticPack.spawnRangeY;

					// The sprite angle follows the travel direction when launchAngleIsVel is set
					// and otherwise uses the fixed launchAngle; types 1, 2 and 5 launch with the
					// UI flag true.
					fxList[i].LaunchInternal(FxInfoPack.staticPack.newOwner,
					FxInfoPack.staticPack.workLaunchVec2, FxInfoPack.staticPack.workLaunchVec, FxInfoPack.staticPack.acc,
					FxInfoPack.staticPack.startScale, FxInfoPack.staticPack.launchAngleIsVel
					? MathHelp.toDegrees(newAngle) : FxInfoPack.staticPack.launchAngle,
					spinSpeed, FxInfoPack.staticPack.newAlpha, 0f,
					FxInfoPack.staticPack.endScale, FxInfoPack.staticPack.lifetime, false,
					(FxInfoPack.staticPack.fxType == 1) || FxInfoPack.staticPack.fxType == 2 || FxInfoPack.staticPack.fxType == 5,
					FxInfoPack.staticPack.decelSpeedSpin);

                    if (isZSpeedFx)
					{
						float speedZ = FxInfoPack.staticPack.speedMinZ + FxInfoPack.staticPack.speedAddZ * (float)(rand.NextDouble());
						
						// A zero z speed leaves accZ and speedZ unset for this particle.
						if (speedZ != 0f)
                        {
							fxList[i].accZ = FxInfoPack.staticPack.accZ;
							fxList[i].speedZ = speedZ;
                        }
                    }
                    
					fxList[i].SetColor(FxInfoPack.staticPack.newRed, FxInfoPack.staticPack.newGreen,
					FxInfoPack.staticPack.newBlue, FxInfoPack.staticPack.newAlpha);

					fxList[i].SpecialInit();
					newFxObj = fxList[i];
				
					// The check comes after a spawn, so a countMax of 0 or less still spawns one.
					// The method returns the last particle spawned, or null if none was.
					if (numSpawned >= countMax)
					{
						break;
					}
				}
			}
		}

		return newFxObj;
	}

	override public void IdleUpdate(FrameTime frameTime)
	{
		base.IdleUpdate(frameTime);

		currentAnimation.Update(frameTime);

		sinTimer.update(frameTime);
		fadeTimer.update(frameTime);

		// Each time the 5-unit timer fires, the phase grows by 0.1.
		if (sinTimer.isReady())
		{
			sinTimer.reset();
			sinWoble += 0.1f;
		}
		
		// The effective phase shrinks as fading progresses, by a third when the fade completes,
		// and restarts from 0 once it passes a full turn of 2π.
		if (sinWoble * (1f - 0.33f * fadeTimer.percentDone()) > 2f * UnityEngine.Mathf.PI)
		{
			sinWoble = 0f;
		}

		if (fadeTimer.isReady())
		{
			fadeTimer.reset();
			sinWoble = 0f;
		}

		// Sway amplitude grows from 12 at percentDone 0 to 36 at percentDone 1.
		wobleX = (12f + 24f * fadeTimer.percentDone()) * UnityEngine.Mathf.Sin(sinWoble*(1-0.33f*fadeTimer.percentDone()));
	}

	override public void Draw()
	{
		scrapDrawVec1.set(pos.x + wobleX, pos.y);

		scrapVec1.set(scale.x, scale.y);
		// Scale goes from 1x to 2x the base as percentDone goes from 0 to 1; alpha below falls
		// from 0.5 to 0 over the same span.
		scrapVec1.add(scale.x*fadeTimer.percentDone(), scale.y*fadeTimer.percentDone());
		PrepScrapDrawVecsCameraSmoke(scrapDrawVec1, Z_ROOF * fadeTimer.percentDone(), scrapVec1, 2f + 2f * fadeTimer.percentDone());
		currentAnimation.Draw(ANIMS_GHOST_FACE, scrapDrawVec1, angle, origin, scrapDrawVec2, 1f, 1f, 1f, 0.5f - 0.5f * fadeTimer.percentDone());
	}
}
