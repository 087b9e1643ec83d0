/*
 * Controls the head sprite that rides on a player. It places the head, picks its face animation
 * from the owner's state, scales it, and spawns its particle and air-suction effects. Each Update
 * places the head from the owner's position, angle, scale and head offset, then advances the
 * squish springs. It then picks a face through a priority chain of owner checks, writes the final
 * scale and, while gameplay runs, drives tears, angry puffs, attract particles and the chain of
 * suction effects. Other code triggers faces through the Do/Play/Eat/Spit methods and reads state
 * back through the Is/Can methods, which test the current animation index. LoadContent must run
 * before Update or Draw, since it builds stuckAnim and barfAngryAnim. InitFX must run before a
 * gameplay Update, since that loop dereferences every fxAirSucks slot without a null check.
 */
using UnityEngine;
using Rewired;

public class PigHead : PigPart
{
	//////////////////
	//  VARIABLES  //
	////////////////
	
	protected static float headScaleDefault = 2;
	
	protected static bool updatedForTablet = false;
	
	/// <summary>
	/// Suction radii exposed to other code; neither value is read inside this class.
	/// </summary>
	public static float forwardSuctionRadiusScreen = 90;
	public static float forwardSuctionRadiusRegular = 60;
	/// <summary>
	/// Rest distances, 60 apart, for each of the nine suction effects. Update eases each working
	/// distance halfway back to its own entry every gameplay frame. RetractSuction uses entry
	/// currentSuctionIndex - 1 as a shared retract target. The array is static, so every head
	/// shares it.
	/// </summary>
	public static float[] forwardSuctionPosDistDefault = new float[]{ 60, 120, 180, 240, 300, 360, 420, 480, 540 };
	/// <summary>
	/// Working distance ahead of the head for each suction effect. It starts shorter than the
	/// defaults and is pulled toward them in Update. It must hold at least maxAir entries, because
	/// RetractSuction writes indices up to maxAir - 1.
	/// </summary>
	private float[] forwardSuctionPosDist = new float[]{ 50, 100, 150, 200, 250, 300, 350, 400, 350 };
	
	/// <summary>
	/// Base per-axis scale, changed only by the squish code. Its sign follows scale's sign, so a
	/// mirrored head stays mirrored.
	/// </summary>
	protected float headScaleX = 2;
	protected float headScaleY = 2;
	/// <summary>
	/// Extra scale the head swells toward while gassy, angry, barfing, sick or burping.
	/// </summary>
	private const float bigHeadScaleAdd = 1;
	
	/// <summary>
	/// Durations compared with currentStateTime in Update. Once the happy (20), crying (46) or
	/// burping (39) face has lasted this long, CheckPlayIdles picks the next face.
	/// </summary>
	private static float happyTime = 800;
	private static float cryingTime = 2000;
	private static float burpingTime = 800;
	
	/// <summary>
	/// Swell added to both scale axes in Update and to the tear spawn offset. Each easing call
	/// moves it targetExtraScale's lerp of 0.01 of the remaining gap toward 0 or bigHeadScaleAdd,
	/// one step per call.
	/// </summary>
	private float targetExtraScale = 0;
	private float targetExtraScaleLerp = 0.01f;
	
	/// <summary>
	/// Filled by ownerPlayer.GetHeadOfs in UpdatePos and added to pos only after the collision rect
	/// is built, so collision uses the unshifted position.
	/// </summary>
	public Vec2 headOfsScrap = new Vec2(); //the head "wobbles", aims to where the player thinks the head should be, plus the offset from turning
	public static float suctionBallAccMod = 0.05f;
	
	/// <summary>
	/// Per-effect smoothing used when forwardSuctionPos follows its target. The nearest effect
	/// moves 0.5 of the gap each frame and the farthest 0.08, so the outer effects trail behind
	/// when the head turns.
	/// </summary>
	private static float[] forwardSuckLerp = new float[]{ 0.5f, 0.4f, 0.3f, 0.2f, 0.18f, 0.15f, 0.12f, 0.1f, 0.08f };
	
	/// <summary>
	/// Extra rotation added to the owner's angle. UpdatePos multiplies the factor from GetHeadOfs
	/// by headOfsAngleMax, so a factor of 0.5 gives 20 degrees.
	/// </summary>
	private float headOfsAngle = 0;
	private static float headOfsAngleMax = 40;
	
	/// <summary>
	/// Divisors that turn headOfsFrontPush into fractions. A push of -7 gives HeadOfsBackPushLerp
	/// -1 and HeadOfsFrontPushLerp -0.5.
	/// </summary>
	public float headOfsDist = 14;
	public float headOfsBackDist = 7;
	/// <summary>
	/// Smoothed head push written by CalcBackPush, in the same units as headOfsDist.
	/// </summary>
	private float headOfsFrontPush = 0;
	
	/// <summary>
	/// Player step times lm, stored by UpdatePos. CalcBackPush reads it, so it uses the step of the
	/// latest UpdatePos call.
	/// </summary>
	private float myTimestep = 0;
	
	/// <summary>
	/// Copy of pos taken before headOfsScrap is added.
	/// </summary>
	public Vec2 posPrePush = new Vec2();
	
	/// <summary>
	/// Overlay of animation 41 that Draw blends over the angry face 19. It starts 500 after the
	/// blend timer starts and reaches full strength at 1500.
	/// </summary>
	protected SpriteAnim barfAngryAnim;
	private float barfAngryBlendTime = 0;
	private static float barfAngryBlendTimePre = 500;
	private static float barfAngryBlendTimeMax = 1000;
	private bool drawBarfAngry = false;
	
	/// <summary>
	/// Set to 0.7 × playSpeed in LoadContent, before stuckAnim is created with it.
	/// </summary>
	private float stuckPlaySpeed = 1;
	/// <summary>
	/// Separate copy of animation 45 that runs apart from currentAnim. Update lets a stuck face go
	/// back to idle only once this copy reports AnimDone.
	/// </summary>
	private SpriteAnim stuckAnim;
	
	/// <summary>
	/// Window opened by DidSuckingBarf; attract particles are tinted green until it expires.
	/// </summary>
	private DelayTimer barfSuckingTimer = new DelayTimer(500);
	private bool suckingBarf = false;
	
	/// <summary>
	/// Target for the attract particles, set through SetSuckPosObj. The gameplay block of Update
	/// clears it at its end, so a caller must set it again before every Update.
	/// </summary>
	private PigGameObj suckPosObj;
	
	/// <summary>
	/// Number of suction effects; sizes fxAirSucks and forwardSuctionPos.
	/// </summary>
	public const int maxAir = 9;
	
	private FxAirSuck[] fxAirSucks = new FxAirSuck[maxAir];
	public Vec2[] forwardSuctionPos = new Vec2[maxAir];
	private static int maxSuckDefault = 2;
	/// <summary>
	/// Highest suction index Update shows. Indices 0 to maxSuckIndex are used, so the default of 2
	/// shows three effects.
	/// </summary>
	public int maxSuckIndex = maxSuckDefault;
	
	private int currentSuctionIndex = 1;
	
	/// <summary>
	/// Cadence timers for attract particles, tears, angry puffs and the angry shake check, advanced
	/// with the head's step time.
	/// </summary>
	private DelayTimer attractFxTimer = new DelayTimer(60);
	private DelayTimer tearsFxTimer = new DelayTimer(70);
	private DelayTimer angryFxTimer = new DelayTimer(200);
	private DelayTimer angryShakeTimer = new DelayTimer(100);
	
	/// <summary>
	/// Every 3000 of step time, Update swaps idle face 17 for 2 and 18 for 47. Both replacements
	/// are non-looping, and the idle branches switch back once they finish.
	/// </summary>
	private DelayTimer blinkTimer = new DelayTimer(3000);
	
	/// <summary>
	/// Runs only while the owner has a head idle override; when it fires, the override is cleared
	/// and face 17 plays.
	/// </summary>
	private DelayTimer playerIdleIndexTimer = new DelayTimer(1000);
	
	/// <summary>
	/// Sprite data shared by every head. The first constructor allocates it with one slot per entry
	/// in anims.
	/// </summary>
	private static SpriteAnimShared[] spriteAnimSharedHead = null;
	
    /////////////////////////
	//  BUILT IN FUNCTIONS //
	///////////////////////
	
	public PigHead() : base()
	{
		// 89 animation slots; InitAnim in LoadContent fills indices up to 47.
		anims = new SpriteAnim[89];
		
		if( spriteAnimSharedHead == null )
		{
			spriteAnimSharedHead = new SpriteAnimShared[89];
		}
		
		// 32 × 32 cells, matching the fw and fh frame size used in LoadContent.
		cellWidth = cellHeight = 32;
		
		Spawn();
	}
	
    /// <summary>
    /// Builds all face animations on the shared sheet, then the two external copies. The order
    /// matters: stuckPlaySpeed must be set before stuckAnim is made from animation 45, and 45 must
    /// be set up before that.
    /// </summary>
    public override void LoadContent()
	{
		if( !updatedForTablet )
		{

			updatedForTablet = true;
		}
		
		stuckPlaySpeed = playSpeed * 0.7f;
		
		base.LoadContent();
		
		int fw = 32;
		int fh = 32;
		
		// Several indices start at the same cell: 16 and 42 at (13,1); 7, 45 and 46 at (8,1); 0
		// and 18 at (1,0). Such faces can look alike but are told apart by index in every state
		// check.
		InitAnim(0,   true,  fw, fh, new Point(1,  0), 2, spriteAnimSharedHead);
		InitAnim(1,  false,  fw, fh, new Point(0,  1), 3, spriteAnimSharedHead);
		InitAnim(2,  false,  fw, fh, new Point(3,  1), 2, spriteAnimSharedHead);
		InitAnim(4,  false,  fw, fh, new Point(5,  1), 3, spriteAnimSharedHead);
		InitAnim(5,   true,  fw, fh, new Point(8,  1), 5, spriteAnimSharedHead);
		InitAnim(6,   true,  fw, fh, new Point(11,  0), 2, spriteAnimSharedHead);
		InitAnim(16,  true,  fw, fh, new Point(13,  1), 2, spriteAnimSharedHead);
		InitAnim(42,  true,  fw, fh, new Point(13,  1), 2, spriteAnimSharedHead);
		InitAnim(17,  true,  fw, fh, new Point(2,  13), 4, spriteAnimSharedHead);
		InitAnim(18,  true,  fw, fh, new Point(1,  0), 1, spriteAnimSharedHead);
		InitAnim(47, false,  fw, fh, new Point(3,  1), 2, spriteAnimSharedHead);
		InitAnim(7,  false,  fw, fh, new Point(8,  1), 5, spriteAnimSharedHead);
		InitAnim(45, false,  fw, fh, new Point(8,  1), 5, spriteAnimSharedHead);
		InitAnim(8,  false,  fw, fh, new Point(7,  7), 1, spriteAnimSharedHead);
		// Created right after index 45 is set up so the copy has its frames.
		stuckAnim = PlayAnimExternal(45, stuckPlaySpeed);
		InitAnim(14,  true,  fw, fh, new Point(13,  0), 1, spriteAnimSharedHead);
		InitAnim(19,  true,  fw, fh, new Point(15,  1), 2, spriteAnimSharedHead);
		InitAnim(20,  true,  fw, fh, new Point(0,  13), 2, spriteAnimSharedHead);
		InitAnim(23,  true,  fw, fh, new Point(10,  13), 1, spriteAnimSharedHead);
		InitAnim(24,  true,  fw, fh, new Point(11,  13), 1, spriteAnimSharedHead);
		InitAnim(32,  true,  fw, fh, new Point(12,  13), 1, spriteAnimSharedHead);
		InitAnim(33, false,  fw, fh, new Point(13,  13), 3, spriteAnimSharedHead);
		InitAnim(28,  true,  fw, fh, new Point(6,  13), 4, spriteAnimSharedHead);
		InitAnim(26,  true,  fw, fh, new Point(2,  1), 1, spriteAnimSharedHead);
		InitAnim(34,  true,  fw, fh, new Point(18, 0), 2, spriteAnimSharedHead);
		InitAnim(35,  true,  fw, fh, new Point(20, 0), 4, spriteAnimSharedHead);
		InitAnim(38,  true,  fw, fh, new Point(25, 2), 4, spriteAnimSharedHead);
		InitAnim(39,  true,  fw, fh, new Point(29, 2), 2, spriteAnimSharedHead);
		InitAnim(40,  true,  fw, fh, new Point(31, 1), 1, spriteAnimSharedHead);
		InitAnim(41,  true,  fw, fh, new Point(21, 3), 2, spriteAnimSharedHead);
		InitAnim(44, false,  fw, fh, new Point(3, 7), 4, spriteAnimSharedHead);
		InitAnim(43, false,  fw, fh, new Point(3, 8), 4, spriteAnimSharedHead);
		// The barf_angry overlay below copies animation 41, which is set up earlier in this list.
		InitAnim(46,  true,  fw, fh, new Point(8,  1), 5, spriteAnimSharedHead);
		
		//set these anims for the barf_angry blend
	    barfAngryAnim = PlayAnimExternal(41, playSpeed);

		// An 18 half-width and half-height give a 36 × 36 collision box around pos.
		hitWidthHalf = 18;
		hitHeightHalf = 18;
		
		// Overwrites the static default for every head. headScaleX and headScaleY take the new
		// value only when ResetSquish runs or a squish ends.
		headScaleDefault = Player.minScale;
	}
	
	/// <summary>
	/// Moves the head and its pre-push copy together so they stay in step.
	/// </summary>
	public override void Pos(Vec2 newPos)
	{
		pos.set(newPos);
		posPrePush.set(newPos);
	}
	
	/// <summary>
	/// Opens the 500 barf-sucking window; the gameplay block of Update closes it.
	/// </summary>
	public void DidSuckingBarf()
	{
		suckingBarf = true;
		barfSuckingTimer.reset();
	}
	
	public void EndAngryBarf()
	{
		drawBarfAngry = false;
	}
	
	/// <summary>
	/// maxSuckIndex is 2 plus extraAmount, so 1 gives 3 and shows four effects. Update reads
	/// fxAirSucks[q + 1] while q + 1 is at most maxSuckIndex, so maxSuckIndex has to stay at or
	/// below maxAir - 1; that means extraAmount of 6 or less.
	/// </summary>
	public void SetMaxSuckIndex( int extraAmount )
	{
		//note, index 2 is the 3rd suck FX
		maxSuckIndex = maxSuckDefault + extraAmount;
	}
	
	/// <summary>
	/// Launches the nine suction effects once; it does nothing while slot 0 is filled.
	/// FxInfoPack.staticPack is a shared settings block, so it is cleared and refilled before each
	/// Launch. The effects start hidden and are staggered in frame: each start frame is the
	/// previous one plus 3 plus CalnoLioBase.Rand.Next(5), wrapped once by the frame count, so they
	/// do not pulse together.
	/// </summary>
	public void InitFX()
	{
		if( fxAirSucks[0] == null )
		{
			int fxIndexStart = 0;
			
			for( int q = 0; q < fxAirSucks.Length; q++ )
			{
				// Resets each trail point to zero; Update then eases it out to its target.
				forwardSuctionPos[q] = new Vec2( 0.0f );
				
				FxInfoPack.staticPack.Clear();
				FxInfoPack.staticPack.startPos.set( pos );
				FxInfoPack.staticPack.newIdleAnimIndex = FxAirSuck.ANIMS_SPARK_IDLE;
				FxInfoPack.staticPack.newLoopingAnim = true;
				FxInfoPack.staticPack.startScale = scale.x;
				FxInfoPack.staticPack.endScale = scale.x;
				FxInfoPack.staticPack.newOwner = this;
				FxInfoPack.staticPack.lifetime = -1;
				
				fxAirSucks[q] = FxAirSuck.Launch();
				fxAirSucks[q].scale.set( scale );
				// Hidden until Update's suction loop turns it on.
				fxAirSucks[q].drawOn = false;
				
				fxAirSucks[q].SetAnimFrame( fxIndexStart );
				fxIndexStart += 3 + CalnoLioBase.Rand.Next( 5 );
				
				if( fxIndexStart >= fxAirSucks[q].currentAnimation.NumFrames() )
				{
					fxIndexStart -= fxAirSucks[q].currentAnimation.NumFrames();
				}
			}
		}
	}
	
	/// <summary>
	/// Deletes the effects and nulls the slots, so a later InitFX or TurnOnSuckFX launches a fresh
	/// set.
	/// </summary>
	public void DeleteFX()
	{
		for( int q = 0; q < fxAirSucks.Length; q++ )
		{
			if( fxAirSucks[q] != null )
			{
				fxAirSucks[q].SetDeleted();
				fxAirSucks[q] = null;
			}
		}
	}
	
	/// <summary>
	/// Makes sure the suction effects exist, launching them on first use.
	/// </summary>
	public void TurnOnSuckFX( bool value )
	{
		if( fxAirSucks[0] == null )
		{
			InitFX();
		}
		
		for( int q = 0; q < fxAirSucks.Length; q++ )
		{
		}
	}
	
	/// <summary>
	/// Goes back to face 0 once animations are loaded, then clears all squish state.
	/// </summary>
	public void Reset()
	{
		if( anims != null )
		{
			if( anims[0] != null )
			{
				PlayAnim(0, playSpeed);
			}
		}
		
		ResetSquish();
	}
	
	/// <summary>
	/// Swaps an idle, suck or closed-mouth face for the non-looping face 2 on a wall bump; other
	/// faces, such as spitting or sick faces, are kept.
	/// </summary>
	public void WallBumped()
	{
		int curAnimIndex = currentAnim.AnimIndex();
		
		if( curAnimIndex == 0 ||
			curAnimIndex == 17 ||
			curAnimIndex == 38 ||
			curAnimIndex == 28 ||
			curAnimIndex == 26 ||
			curAnimIndex == 40 )
		{
			PlayAnim(2, playSpeed);
		}
	}
	
	/// <summary>
	/// Starts newIndex only when it differs, so repeat calls don't restart it. The timer is reset
	/// on each call, which keeps the override alive for another 1000.
	/// </summary>
	public void SetPlayerIdle( int newIndex )
	{
		if( currentAnim.AnimIndex() != newIndex )
		{
			PlayAnim(newIndex, playSpeed);
		}
		
		playerIdleIndexTimer.reset();
	}
	
	public void ResetHeadTargetSize()
	{
		targetExtraScale = 0;
	}
	
	public void SetMaxHeadTargetSize()
	{
		targetExtraScale = bigHeadScaleAdd;
	}
	
	/// <summary>
	/// Drops the swell and squashes in Y. A sick owner (sickCount &gt; 0) plays face 33 at 0.85
	/// speed; otherwise face 1 plays at 0.7 speed.
	/// </summary>
	public void EatBall()
	{
		targetExtraScale = 0;
		StartSquishInY( 1.6f, 0.3f );
		
		if( ownerPlayer.sickCount > 0 )
		{
			PlayAnim(33, playSpeed * 0.85f);
		}
		else
		{
			PlayAnim(1, playSpeed * 0.7f);
		}
	}
	
	/// <summary>
	/// Stretches in X and plays the spit face 4. A big ball starts one frame in.
	/// </summary>
	public void SpitBall( bool bigBall )
	{
		StartSquishInX( 2, 0.5f );
		PlayAnim(4, playSpeed * 0.8f);
		
		if( bigBall )
		{
			SetAnimFrame(1);
		}
	}
	
	/// <summary>
	/// Plays the stuck face 7 only when CanEatBall allows it, and restarts stuckAnim with it.
	/// </summary>
	public void PlayStuckFace()
	{
		if( CanEatBall() )
		{
			StartSquishInX( 1, 0.5f );
			PlayAnim(7, stuckPlaySpeed);
			stuckAnim.PlayAnim(stuckPlaySpeed);
		}
	}
	
	/// <summary>
	/// Maps HeadOfsFrontPushLerp to held frames of the latch faces. Beyond 0.15, 0.4, 0.7 or 0.9
	/// forward, face 43 is held on frame 0 to 3; the same thresholds backward hold face 44.
	/// Example: a lerp of 0.8 holds frame 2 of 43 and plays STRETCH_OUT3. A band's sound and
	/// PlayAnim run only when the face or frame changes, so a steady push is silent. A lerp between
	/// -0.15 and 0.15 falls through to the plain stuck face.
	/// </summary>
	public void PlayStuckFace( bool canBarfForward )
	{
		if( CanSpitBall() )
		{
			if( canBarfForward )
			{
				int curAnimIndex = currentAnim.AnimIndex();
				int curFrame = GetAnimFrame();
				
				// Fraction of headOfsDist, so ±1 is a full push.
				float backPushLerp = HeadOfsFrontPushLerp();
				
				int latchForIndex = 43;
				int latchBackIndex = 44;
				
				if( backPushLerp > 0.9f )
				{
					int desiredFrame = 3;
					
					if( curAnimIndex != latchForIndex ||
						curFrame != desiredFrame )
					{
						PlayAnim(latchForIndex, playSpeed);
						
						// The stretch sound is skipped once the level goal is reached; the frame
						// still changes.
						if( !MidGame.staticMidGame.LevelGoalReached() )
						{
							PlaySound(MidGame.PIG_STUCK_STRETCH_OUT4);
						}
						
						SetAnimFrame( desiredFrame );
						StopAnim();
					}
				}
				else if( backPushLerp > 0.7f )
				{
					int desiredFrame = 2;
					
					if( curAnimIndex != latchForIndex ||
						curFrame != desiredFrame )
					{
						PlayAnim(latchForIndex, playSpeed);
						
						if( !MidGame.staticMidGame.LevelGoalReached() )
						{
							PlaySound(MidGame.PIG_STUCK_STRETCH_OUT3);
						}
						
						SetAnimFrame( desiredFrame );
						StopAnim();
					}
				}
				else if( backPushLerp > 0.4f )
				{
					int desiredFrame = 1;
					
					if( curAnimIndex != latchForIndex ||
						curFrame != desiredFrame )
					{
						PlayAnim(latchForIndex, playSpeed);
						
						if( !MidGame.staticMidGame.LevelGoalReached() )
						{
							PlaySound(MidGame.PIG_STUCK_STRETCH_OUT2);
						}
						
						SetAnimFrame( desiredFrame );
						StopAnim();
					}
				}
				else if( backPushLerp > 0.15f )
				{
					int desiredFrame = 0;
					
					if( curAnimIndex != latchForIndex ||
						curFrame != desiredFrame )
					{
						PlayAnim(latchForIndex, playSpeed);
						
						if( !MidGame.staticMidGame.LevelGoalReached() )
						{
							PlaySound(MidGame.PIG_STUCK_STRETCH_OUT1);
						}
						
						SetAnimFrame( desiredFrame );
						StopAnim();
					}
				}
				else if( backPushLerp < -0.9f )
				{
					int desiredFrame = 3;
					
					if( curAnimIndex != latchBackIndex ||
						curFrame != desiredFrame )
					{
						PlayAnim(latchBackIndex, playSpeed);
						
						if( !MidGame.staticMidGame.LevelGoalReached() )
						{
							PlaySound(MidGame.PIG_STUCK_STRETCH_BACK4);
						}
						
						SetAnimFrame( desiredFrame );
						StopAnim();
					}
				}
				else if( backPushLerp < -0.7f )
				{
					int desiredFrame = 2;
					
					if( curAnimIndex != latchBackIndex ||
						curFrame != desiredFrame )
					{
						PlayAnim(latchBackIndex, playSpeed);
						
						if( !MidGame.staticMidGame.LevelGoalReached() )
						{
							PlaySound(MidGame.PIG_STUCK_STRETCH_BACK3);
						}
						
						SetAnimFrame( desiredFrame );
						StopAnim();
					}
				}
				else if( backPushLerp < -0.4f )
				{
					int desiredFrame = 1;
					
					if( curAnimIndex != latchBackIndex ||
						curFrame != desiredFrame )
					{
						PlayAnim(latchBackIndex, playSpeed);
						
						if( !MidGame.staticMidGame.LevelGoalReached() )
						{
							PlaySound(MidGame.PIG_STUCK_STRETCH_BACK2);
						}
						
						SetAnimFrame( desiredFrame );
						StopAnim();
					}
				}
				else if( backPushLerp < -0.15f )
				{
					int desiredFrame = 0;
					
					if( curAnimIndex != latchBackIndex ||
						curFrame != desiredFrame )
					{
						PlayAnim(latchBackIndex, playSpeed);
						
						if( !MidGame.staticMidGame.LevelGoalReached() )
						{
							PlaySound(MidGame.PIG_STUCK_STRETCH_BACK1);
						}
						
						SetAnimFrame( desiredFrame );
						StopAnim();
					}
				}
				else if( CanEatBall() ||
						 stuckAnim.AnimDone() ||
					   ( curAnimIndex == 7 && AnimDone() ) )
				{
					// In the middle band, face 7 restarts when eating is allowed, when stuckAnim
					// has finished, or when face 7 itself has finished.
					StartSquishInX( 1, 0.5f );
					PlayAnim(7, stuckPlaySpeed);
				}
				
				// stuckAnim.PlayAnim is called on every call that reaches here, which is what
				// Update's stuckAnim.AnimDone check reads.
				stuckAnim.PlayAnim(stuckPlaySpeed);
			}
			else if( currentAnim.AnimIndex() != 8 )
			{
				// When the head can't barf forward it shows face 8, started only once while 8 is
				// not already playing.
				StartSquishInX( 1, 0.5f );
				PlayAnim(8, stuckPlaySpeed);
				stuckAnim.PlayAnim(stuckPlaySpeed);
			}
		}
	}
	
	/// <summary>
	/// Only the plain stuck faces 7 and 8; IsStuckFaceAll also counts the latch faces 43 and 44.
	/// </summary>
	public bool IsStuckFace()
	{
		int curAnimIndex = currentAnim.AnimIndex();
		
		return ( curAnimIndex == 7 ||
				 curAnimIndex == 8 );
	}
	
	public bool IsStuckFaceAll()
	{
		int curAnimIndex = currentAnim.AnimIndex();
		
		return ( curAnimIndex == 7 ||
				 curAnimIndex == 8 ||
				 curAnimIndex == 43 ||
				 curAnimIndex == 44 );
	}
	
	/// <summary>
	/// Face 4 is the one SpitBall plays; IsBarfing tests the same index.
	/// </summary>
	public bool IsSpittingFace()
	{
		return currentAnim.AnimIndex() == 4;
	}
	
	public bool IsGaggingFace()
	{
		return currentAnim.AnimIndex() == 42;
	}
	
	/// <summary>
	/// True for the barfing face 32, post-sick 16, gagging 42 and the sick-count faces 23 and 24.
	/// </summary>
	public bool IsSickFace()
	{
		int curAnimIndex = currentAnim.AnimIndex();
		
		if( curAnimIndex == 32 ||
			curAnimIndex == 16 ||
			curAnimIndex == 42 ||
			curAnimIndex == 23 ||
			curAnimIndex == 24 )
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// False for the IsSickFace set plus the angry faces 5 and 19.
	/// </summary>
	public bool CanSpitBananas()
	{
		int curAnimIndex = currentAnim.AnimIndex();
		
		if( curAnimIndex != 32 &&
			curAnimIndex != 16 &&
			curAnimIndex != 42 &&
			curAnimIndex != 23 &&
			curAnimIndex != 24 &&
			curAnimIndex != 5 &&
			curAnimIndex != 19 )
		{
			return true;
		}
		
		return false;
	}
	
	public bool IsBarfing()
	{
		return currentAnim.AnimIndex() == 4;
	}
	
	/// <summary>
	/// Blocks eating while spitting, stuck, post-sick, gagging, holding a captured ball (18 or its
	/// blink 47), or while the owner's pad holds the mouth-closed action.
	/// </summary>
	public bool CanEatBall()
	{
		int curAnimIndex = currentAnim.AnimIndex();
		
		return ( curAnimIndex != 4 &&
				 !IsStuckFaceAll() &&
				 curAnimIndex != 16 &&
				 curAnimIndex != 42 &&
				 curAnimIndex != 18 &&
				 curAnimIndex != 47 &&
				 !MidGame.staticMidGame.ActionMouthClosedPressed(ownerPlayer.padInputValue)
			   );
	}
	
	/// <summary>
	/// False only for the closed-mouth faces 26 and 40 picked when the owner wants its mouth
	/// closed.
	/// </summary>
	public bool CanSpitBall()
	{
		int curAnimIndex = currentAnim.AnimIndex();
		
		return ( curAnimIndex != 26 &&
				 curAnimIndex != 40 );
	}
	
	/// <summary>
	/// Must be called before each Update that should aim attract particles at newObj, because
	/// Update clears it.
	/// </summary>
	public void SetSuckPosObj( PigGameObj newObj )
	{
		suckPosObj = newObj;
	}
	
	/// <summary>
	/// True for the suck faces 17, 2, 20, 38 and 28, and whenever the owner sucks while boosting,
	/// whatever the face.
	/// </summary>
	public bool SuckingInAir()
	{
		int curAnimIndex = currentAnim.AnimIndex();
		
		return ( curAnimIndex == 17 ||
				 curAnimIndex == 2 ||
				 curAnimIndex == 20 ||
				 ownerPlayer.SuctionWhileBoosting() ||
				 curAnimIndex == 38 ||
				 curAnimIndex == 28
				);
	}
	
	/// <summary>
	/// Zeroing currentStateTime starts the happy timing in Update: a sound at 200, then idle after
	/// happyTime.
	/// </summary>
	public void DoHappy()
	{
		PlayAnim(20, playSpeed);
		currentStateTime = 0;
	}
	
	/// <summary>
	/// Does not restart 46 if it is already playing, but still zeroes the timer, so each call
	/// lengthens the crying.
	/// </summary>
	public void DoCrying()
	{
		if( GetAnimIndex() != 46 )
		{
			PlayAnim(46, playSpeed);
		}
		
		currentStateTime = 0;
	}
	
	public bool IsHappy()
	{
		return ( currentAnim.AnimIndex() == 20);
	}
	
	public bool IsCrying()
	{
		return ( currentAnim.AnimIndex() == 46);
	}
	
	/// <summary>
	/// Eases the swell one step toward bigHeadScaleAdd; idle returns after burpingTime.
	/// </summary>
	public void DoBurping()
	{
		StartSquishInY( 1, 0.5f );
		PlayAnim(39, playSpeed);
		
		targetExtraScale = MathHelp.Lerp( targetExtraScale, bigHeadScaleAdd, targetExtraScaleLerp );
		currentStateTime = 0;
	}
	
	/// <summary>
	/// Update sends face 16 back to 0 after 500 of state time.
	/// </summary>
	public void PlaySickFacePost()
	{
		PlayAnim(16, playSpeed);
		currentStateTime = 0;
	}
	
	/// <summary>
	/// Update holds the gagging face 42 for at least 800 of state time.
	/// </summary>
	public void PlayGaggingFace()
	{
		StartSquishInY( 1, 0.5f );
		PlayAnim(42, playSpeed);
		currentStateTime = 0;
	}
	
	/// <summary>
	/// Sets currentSuctionIndex to indexMin, so every entry from the last one down to indexMin is
	/// moved toward the same target. Example: indexMin 3 moves entries 3 to 8 70% of the way toward
	/// 180, the default at index 2. indexMin 0 moves all of them 90% toward 0. Update pulls them
	/// 50% back toward their own defaults each gameplay frame, so a retraction has to be applied
	/// every frame to hold.
	/// </summary>
	public void RetractSuction( int indexMin )
	{
		currentSuctionIndex = indexMin;
		
		for( int q = maxAir - 1; q >= indexMin; q-- )
		{
			if( currentSuctionIndex - 1 >= 0 )
			{
				forwardSuctionPosDist[q] = MathHelp.Lerp( forwardSuctionPosDist[q], forwardSuctionPosDistDefault[ currentSuctionIndex - 1 ], 0.7f);
			}
			else
			{
				forwardSuctionPosDist[q] = MathHelp.Lerp( forwardSuctionPosDist[q], 0, 0.9f);
			}
		}
	}
	
	/// <summary>
	/// Launches one inward particle. It starts at a random scale from 0.4 to under 1.7, fades in
	/// alpha from 0.4 to under 0.8, and lasts 100 to under 400. It is tinted green while
	/// suckingBarf. In slow motion, with speedMod between 0 and 1, TimeMod gets the inverse: 0.5
	/// gives 2.
	/// </summary>
	public void LaunchAttractParticles( Vec2 startPos, float spawnRange )
	{
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set( startPos );
		FxInfoPack.staticPack.spawnRangeX = spawnRange;
		FxInfoPack.staticPack.spawnRangeY = spawnRange;
		FxInfoPack.staticPack.newIdleAnimIndex = FxAttractParticles.ANIMS_BALL_IDLE;
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.startScale = ((float)CalnoLioBase.Rand.NextDouble() * 1.3f) + 0.4f;
		FxInfoPack.staticPack.endScale = 0.01f;
		FxInfoPack.staticPack.velLaunchAngle = angle;
		
		if( suckingBarf )
		{
			FxInfoPack.staticPack.newRed = 0.5f;
			FxInfoPack.staticPack.newGreen = 1;
			FxInfoPack.staticPack.newBlue = 0.4f;
		}
		
		FxInfoPack.staticPack.speedAdd = 0.2f;
		FxInfoPack.staticPack.speedMin = 0.01f;
		FxInfoPack.staticPack.newAlpha = ((float)CalnoLioBase.Rand.NextDouble() * 0.4f) + 0.4f;
		FxInfoPack.staticPack.accAdd = 0;
		FxInfoPack.staticPack.accMin = 0.005f;
		FxInfoPack.staticPack.lifetime = ((float)CalnoLioBase.Rand.NextDouble() * 300) + 100;
		FxInfoPack.staticPack.newOwner = this;
		
		FxAttractParticles fx = FxAttractParticles.Launch();
		
		if( fx != null )
		{
			// Zero or normal speed leaves the effect's timing unchanged.
			if( MidGame.staticMidGame.frameTime.speedMod > 0 && MidGame.staticMidGame.frameTime.speedMod < 1 )
			{
				fx.TimeMod( 1 / MidGame.staticMidGame.frameTime.speedMod );
			}
		}
	}
	
	/// <summary>
	/// Spawns one tear per eye when tearsFxTimer fires. Below the higher particle setting the next
	/// delay is 1.75× (70 becomes 122.5). The fall angle comes from the quadrant of angle offset by
	/// -30 for one eye and +30 for the other: 90 to 270 gives 315, and anything else, including
	/// negatives and 360 or more, gives 225. Example: angle 10 checks -20 and 40, so both eyes use
	/// 225.
	/// </summary>
	private void TearsFxUpdate( float timestep, float scaleAdd )
	{
		tearsFxTimer.update( timestep );
		
		if( tearsFxTimer.isReady() )
		{
			if( MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME )
			{
				tearsFxTimer.reset();
			}
			else
			{
				tearsFxTimer.reset( tearsFxTimer.Delay() * 1.75f );
			}
			
			float startDist = 16;
			float newAngle = 0;
			
			float deviateFromForwardAngle = -30;
			float checkangle = angle + deviateFromForwardAngle;
			
			float leftDown = 225;
			float leftUp = 315;
			
			if( checkangle >= 0 && checkangle < 90 )
			{
				newAngle = leftDown;
			}
			else if( checkangle >= 90 && checkangle < 180 )
			{
				newAngle = leftUp;
			}
			else if( checkangle >= 180 && checkangle < 270 )
			{
				newAngle = leftUp;
			}
			else
			{
				newAngle = leftDown;
			}
			
			//left eye
			
			FxInfoPack.staticPack.Clear();
			
			// Eye offset (-0.3, 1) × 16, rotated by the head angle and scaled by the swell, so the
			// tears follow the head as it grows.
			scrapVec1.set( -0.3f, 1 );
			MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angle));
			FxInfoPack.staticPack.startPos.set( scrapVec1.x  * startDist, scrapVec1.y * startDist );
			FxInfoPack.staticPack.startPos.multiply(1 + targetExtraScale);
			FxInfoPack.staticPack.startPos.add(pos);
		    FxInfoPack.staticPack.speedMin = 0.45f;
		    FxInfoPack.staticPack.acc.set( 0, 0.002f );
		    FxInfoPack.staticPack.velLaunchAngle = newAngle;
		    FxInfoPack.staticPack.launchAngle = newAngle;
		    FxInfoPack.staticPack.launchAngleRange = 5;
		    FxInfoPack.staticPack.newIdleAnimIndex = 33;
		    FxInfoPack.staticPack.newLoopingAnim = true;
		    FxInfoPack.staticPack.startScale = 1 + scaleAdd;
		    FxInfoPack.staticPack.endScale = 2 + scaleAdd;
		    FxInfoPack.staticPack.endAlpha = 1;
		    FxInfoPack.staticPack.spinRandomDir = false;
		    
		    if( MidGame.MultiplayerActive() )
		    {
		        FxInfoPack.staticPack.lifetime = 400;
		    }
		    else
		    {
		        FxInfoPack.staticPack.lifetime = 500;
		    }
		    
		    // The lowest particle setting halves the lifetime: 500 becomes 250, or 400 becomes 200
		    // in multiplayer.
		    if( MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST )
		    {
		        FxInfoPack.staticPack.lifetime *= 1;
		    }
		    else
		    {
		        FxInfoPack.staticPack.lifetime *= 0.5f;
		    }
		    
		    if( MidGame.staticMidGame.frameTime.speedMod > 0 && MidGame.staticMidGame.frameTime.speedMod < 1 )
			{
				FxInfoPack.staticPack.timeMod = 1 / MidGame.staticMidGame.frameTime.speedMod;
			}
		    
		    FxChunksGeneral.LaunchGroupSpread( 1, FxFallParticles.fxList );
			
			/////////////////////////////
			// FX FOR OTHER EYE
			////////////////////////////
			
			deviateFromForwardAngle = -deviateFromForwardAngle;
			// The second eye reuses the settings left in staticPack by the first, with no Clear;
			// only the angles and start position change below. Keep this order.
			checkangle = angle + deviateFromForwardAngle;
			
			if( checkangle >= 0 && checkangle < 90 )
			{
				newAngle = leftDown;
			}
			else if( checkangle >= 90 && checkangle < 180 )
			{
				newAngle = leftUp;
			}
			else if( checkangle >= 180 && checkangle < 270 )
			{
				newAngle = leftUp;
			}
			else
			{
				newAngle = leftDown;
			}
			
			FxInfoPack.staticPack.velLaunchAngle = newAngle;
			FxInfoPack.staticPack.launchAngle = newAngle;
			
			scrapVec1.set( -0.3f, -1 );
			MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angle));
			FxInfoPack.staticPack.startPos.set( scrapVec1.x  * startDist, scrapVec1.y * startDist );
			FxInfoPack.staticPack.startPos.multiply(1 + targetExtraScale);
			FxInfoPack.staticPack.startPos.add(pos);
			
			ChunksObj chunkFx = FxChunksGeneral.LaunchGroupSpread( 1, FxFallParticles.fxList );
	    }
	}
	
	/// <summary>
	/// Launches two puff bursts, 16 units out at +90 and -90 degrees from facing. Each burst has
	/// fxCount puffs above the SOME particle setting and one otherwise. force fires them whatever
	/// the timer. Lifetime is 1000 × speedMod, quartered at the lowest particle setting. The second
	/// burst reuses the first burst's staticPack settings with only position and angles changed.
	/// </summary>
	public void AngryPuffsFxUpdate( float timestep, int fxCount, bool force, float speedMod )
	{
		angryFxTimer.update( timestep );
		angryShakeTimer.update( timestep );
		
		if( angryShakeTimer.isReady() )
		{
			angryShakeTimer.reset();
			
			if( !MidGame.MultiplayerActive() && MidGame.NonBotsLevel() )
			{
			}
		}
		
		if( angryFxTimer.isReady() || force )
		{
			angryFxTimer.reset();
			
			float startDist = 16;
			float pushDist = 0.0015f;
			
			FxInfoPack.staticPack.Clear();
	        MathHelp.AngToVector( MathHelp.toRadians(angle + 90), scrapVec1 );
	        MathHelp.AngToVector( MathHelp.toRadians(angle), scrapVec2 );
		    FxInfoPack.staticPack.startPos.set( pos );
		    FxInfoPack.staticPack.startPos.add(scrapVec1.x * startDist, scrapVec1.y * startDist );
		    FxInfoPack.staticPack.speedAdd = 0.2f * speedMod;
		    FxInfoPack.staticPack.speedMin = 0.5f * speedMod;
		    FxInfoPack.staticPack.decelSpeed = pushDist;
		    FxInfoPack.staticPack.decelSpeedSpin = 0.0002f;
		    FxInfoPack.staticPack.velLaunchAngle = angle + 90;
		    FxInfoPack.staticPack.launchAngle = angle + 90;
		    FxInfoPack.staticPack.launchAngleRange = 80;
		    FxInfoPack.staticPack.newIdleAnimIndex = 34;
		    FxInfoPack.staticPack.startScale = 1;
		    FxInfoPack.staticPack.endScale = 2;
		    FxInfoPack.staticPack.endAlpha = 1;
		    FxInfoPack.staticPack.spinSpeedAdd = 0.3f;
		    FxInfoPack.staticPack.spinSpeedMin = 0.03f;
		    FxInfoPack.staticPack.randomizeFrame = true;
		    FxInfoPack.staticPack.newLoopingAnim = false;
		    FxInfoPack.staticPack.lifetime = 1000 * speedMod;
		    
		    if( MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST )
		    {
		        FxInfoPack.staticPack.lifetime *= 1;
		    }
		    else
		    {
		        FxInfoPack.staticPack.lifetime *= 0.25f;
		    }
		    
		    if( MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME )
		    {
			    FxChunksGeneral.LaunchGroupSpread( fxCount );
		    }
		    else
		    {
		    	FxChunksGeneral.LaunchGroupSpread( 1 );
		    }
			
			FxInfoPack.staticPack.startPos.set( pos );
			FxInfoPack.staticPack.velLaunchAngle = angle - 90;
	        MathHelp.AngToVector( MathHelp.toRadians(FxInfoPack.staticPack.velLaunchAngle), scrapVec1 );
		    FxInfoPack.staticPack.startPos.add(scrapVec1.x * startDist, scrapVec1.y * startDist );
			FxInfoPack.staticPack.launchAngle = FxInfoPack.staticPack.velLaunchAngle;
			
			if( MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME )
		    {
			    FxChunksGeneral.LaunchGroupSpread( fxCount );
		    }
		    else
		    {
		    	FxChunksGeneral.LaunchGroupSpread( 1 );
		    }
	    }
	}
	
	/// <summary>
	/// Picks the face to show after a timed face expires. Closed-mouth faces 40 (gassy) or 26 come
	/// first, then barfy 28, then gassy 38 (which also nudges the swell), then plain 17.
	/// </summary>
	private void CheckPlayIdles()
	{
		if( !ownerPlayer.BarfingActive() &&
			!IsGaggingFace() &&
			ownerPlayer.WantsMouthClosed() )
		{
			if( ownerPlayer.isGassy )
			{
				PlayAnim(40, playSpeed);
			}
			else
			{
				PlayAnim(26, playSpeed);
			}
		}
		else if( ownerPlayer.isBarfy )
		{
			PlayAnim(28, playSpeed);
		}
		else if( ownerPlayer.isGassy )
		{
			PlayAnim(38, playSpeed);
			
			targetExtraScale = MathHelp.Lerp( targetExtraScale, bigHeadScaleAdd, targetExtraScaleLerp );
		}
		else
		{
			PlayAnim(17, playSpeed);
		}
	}
	
	/// <summary>
	/// Example with the 7 and 14 defaults: a push of -12.6 gives -1.8 here and -0.9 from
	/// HeadOfsFrontPushLerp.
	/// </summary>
	public float HeadOfsBackPushLerp()
	{
		return headOfsFrontPush / headOfsBackDist;
	}
	
	public float HeadOfsFrontPushLerp()
	{
		return headOfsFrontPush / headOfsDist;
	}
	
	public void ResetHeadOfs()
	{
		headOfsFrontPush = 0;
	}
	
	/// <summary>
	/// True once the push is at or below -0.9 × headOfsDist, which is -12.6 with the default 14.
	/// </summary>
	public bool BackPushActive()
	{
		if( headOfsFrontPush <= -0.9f * headOfsDist )
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// newPush is a fraction scaled by headOfsDist and eased by 0.009 per step unit, or 0.007 when
	/// pulling back, capped at 0.5. Example: a step of 16 gives 0.144, so from 0 toward a push of 1
	/// (14) the first call reaches 2.016. It depends on myTimestep, which UpdatePos stores.
	/// </summary>
	public float CalcBackPush( float newPush )
	{
		newPush *= headOfsDist;
		
		float lerpAmount = 0.009f * myTimestep;
		
		if( newPush < 0 )
		{
			lerpAmount = 0.007f * myTimestep;
		}
		
		if( lerpAmount > 0.5f )
		{
			lerpAmount = 0.5f;
		}
		
		headOfsFrontPush = Mathf.Lerp(headOfsFrontPush, newPush, lerpAmount);
		
		return headOfsFrontPush;
	}
	
	/// <summary>
	/// Places the head. attachOfs is scaled by the owner's scale, with underScaleX added to x and
	/// the jump-height scale added to both axes, then rotated by the owner's angle and added to the
	/// owner's position. The collision rect is taken from that point before the head offset is
	/// added. The head angle eases toward its target only while both have the same sign; a sign
	/// change snaps it at once.
	/// </summary>
	private void UpdatePos( FrameTime frameTime )
	{
		if( ownerPlayer != null )
		{
			myTimestep = frameTime.GetStepPlayer() * lm;
			
			angle = ownerPlayer.angle;
			
			attachOfsWork.set( attachOfs );
			
			// Example: owner scale (1,1), underScaleX 0.2, jump add 0.1 gives multipliers (1.3,
			// 1.1) for attachOfs.
			scrapVec1.set( ownerPlayer.scale );
			
			scrapVec1.x = scrapVec1.x + ownerPlayer.underScaleX;
			
			float posScaleAdd = scaleModPosZ * ownerPlayer.jumpPosZ;
			scrapVec1.add( posScaleAdd, posScaleAdd );
			
			attachOfsWork.multiply( scrapVec1 );
			
			MathHelp.RotateVector(attachOfsWork, angle * MathHelp.degToRadVal);
						
			attachOfsWork.x = attachOfsWork.x + ownerPlayer.pos.x;
			attachOfsWork.y = attachOfsWork.y + ownerPlayer.pos.y;
			
			pos.set( attachOfsWork );
			posPrePush.set( pos );
			
			collRect.FindCollRect( pos.x, pos.y, hitWidthHalf, hitHeightHalf );
			
			UpdateCollExtents();
			
			float headOfsAngleShouldBe = ownerPlayer.GetHeadOfs( headOfsScrap );
			
			headOfsAngleShouldBe = headOfsAngleShouldBe * headOfsAngleMax;
			
			// Easing at 0.01 per step unit, capped at 0.5, smooths small sways but lets a swing to
			// the other side jump straight across zero.
			if( ( headOfsAngle >= 0 && headOfsAngleShouldBe >= 0 ) || ( headOfsAngle <= 0 && headOfsAngleShouldBe <= 0 ) )
			{
				float lerpAmount = 0.01f * myTimestep;
				
				if( lerpAmount > 0.5f)
				{
					lerpAmount = 0.5f;
				}
				
				headOfsAngle = Mathf.Lerp(headOfsAngle, headOfsAngleShouldBe, lerpAmount);
			}
			else
			{
				headOfsAngle = headOfsAngleShouldBe;
			}
			
			pos.add(headOfsScrap);
			
			angle = ownerPlayer.angle + headOfsAngle;
		}
		
		if( currentAnim != null )
		{
			// Advanced with the plain player step, without the lm factor used for myTimestep.
			currentAnim.UpdateTIMESTEP( frameTime.GetStepPlayer() );
		}
	}
	
	/// <summary>
	/// Clears both squish springs and restores the base scale from the current headScaleDefault.
	/// </summary>
	public void ResetSquish()
	{
		squishX = 0;
		squishAccX = 0;
		squishSpeedXStart = 0;
		squishSpeedX = 0;
		squishTimeModX = 1;
		headScaleX = headScaleDefault;
		
		squishY = 0;
		squishAccY = 0;
		squishSpeedYStart = 0;
		squishSpeedY = 0;
		squishTimeModY = 1;
		headScaleY = headScaleDefault;
	}
	
	/// <summary>
	/// Starts a spring bounce in X: size × 0.05 is the start speed and -0.02 × that is the pull
	/// back. Example: (2, 0.5) gives speed 0.1 and acc -0.002, run at half time.
	/// </summary>
	public void StartSquishInX( float newSize, float newSpeed )
	{
		float squishAdd = 0.05f;
		newSize = squishAdd * newSize;
		
		squishX = 0;
		squishAccX = -0.02f * newSize;
		squishSpeedXStart = newSize;
		squishSpeedX = squishSpeedXStart;
		squishTimeModX = newSpeed;
	}
	
	public void StartSquishInY( float newSize, float newSpeed )
	{
		float squishAdd = 0.05f;
		newSize = squishAdd * newSize;
		
		squishY = 0;
		squishAccY = -0.02f * newSize;
		squishSpeedYStart = newSize;
		squishSpeedY = squishSpeedYStart;
		squishTimeModY = newSpeed;
	}
	
	/// <summary>
	/// Steps each axis's spring with the player step times its time mod. Squish rises while the
	/// speed is positive and ends once it falls back past zero. Example: speed 0.1 and acc -0.002
	/// turn around after about 50 units of scaled time, peaking near 2.5 above headScaleDefault.
	/// </summary>
	protected void UpdateSquish( FrameTime frameTime )
	{
		float stepTime = frameTime.GetStepPlayer() * squishTimeModX;
		
		if( squishSpeedXStart != 0 )
		{
			bool done = false;
			
			squishSpeedX += squishAccX * stepTime;
			squishX += squishSpeedX * stepTime;
			
			// The end test covers both directions, a positive start falling back below zero and a
			// negative start rising above it.
			if( 	squishSpeedX <= 0 && squishX <= 0 &&
					squishSpeedXStart >= 0 )
			{
				done = true;
			}
			else if( 	squishSpeedX >= 0 && squishX >= 0 &&
						squishSpeedXStart <= 0 )
			{
				done = true;
			}
			
			if( done )
			{
				squishX = 0;
				squishSpeedX = 0;
				squishSpeedXStart = 0;
				
				// On finishing, the base scale is restored with scale's sign so a mirrored head
				// stays mirrored.
				if( scale.x > 0 )
				{
					headScaleX = headScaleDefault;
				}
				else
				{
					headScaleX = -headScaleDefault;
				}
				
				return;
			}
			
			if( scale.x > 0 )
			{
				headScaleX = squishX + headScaleDefault;
			}
			else
			{
				headScaleX = -squishX - headScaleDefault;
			}
		}
		
		stepTime = frameTime.GetStepPlayer() * squishTimeModY;
		
		if( squishSpeedYStart != 0 )
		{
			bool done = false;
			
			squishSpeedY += squishAccY * stepTime;
			squishY += squishSpeedY * stepTime;
			
			if( 	squishSpeedY <= 0 && squishY <= 0 &&
					squishSpeedYStart >= 0 )
			{
				done = true;
			}
			else if( 	squishSpeedY >= 0 && squishY >= 0 &&
						squishSpeedYStart <= 0 )
			{
				done = true;
			}
			
			if( done )
			{
				squishY = 0;
				squishSpeedY = 0;
				squishSpeedYStart = 0;
				
				if( scale.y > 0 )
				{
					headScaleY = headScaleDefault;
				}
				else
				{
					headScaleY = -headScaleDefault;
				}
				
				return;
			}
			
			if( scale.y > 0 )
			{
				headScaleY = squishY + headScaleDefault;
			}
			else
			{
				headScaleY = -squishY - headScaleDefault;
			}
		}
	}
	
	/////////////////////////
	//   * UPDATE *       //
	///////////////////////
	public override void Update( FrameTime frameTime )
	{
		// Position first, so the effects and face logic below use this frame's pos and angle.
		UpdatePos( frameTime );
		
		// Kept so the happy branch can detect the one frame that crosses 200.
		float lastStateTime = currentStateTime;
		
		float stepTime = frameTime.GetStepPlayer() * lm;
		currentStateTime += stepTime;
		
		stuckAnim.Update( frameTime );
		
		UpdateSquish( frameTime );
		
		blinkTimer.update( stepTime );
		
		if( blinkTimer.isReady() )
		{
			blinkTimer.reset();
			
			int blinkAnimIndex = currentAnim.AnimIndex();
			
			if( blinkAnimIndex == 17 )
			{
				PlayAnim(2, playSpeed);
			}
			else if( blinkAnimIndex == 18 )
			{
				PlayAnim(47, playSpeed);
			}
		}
		
		int curAnimIndex = currentAnim.AnimIndex();
		
		// Idle face: 0 by default, 34 or 35 at boost stage 1 or 2. When the owner can idle-suck,
		// that is replaced by 28 (barfy), 38 (gassy, which also nudges the swell) or 17.
		int idleAnimIndex = 0;
		
		if( ownerPlayer.boostStage == 2 )
		{
			idleAnimIndex = 35;
		}
		else if( ownerPlayer.boostStage == 1 )
		{
			idleAnimIndex = 34;
		}
		
		if( ownerPlayer.CanIdleSuck() )
		{
			if( ownerPlayer.isBarfy )
			{
				idleAnimIndex = 28;
			}
			else if( ownerPlayer.isGassy )
			{
				idleAnimIndex = 38;
				
				targetExtraScale = MathHelp.Lerp( targetExtraScale, bigHeadScaleAdd, targetExtraScaleLerp );
			}
			else
			{
				idleAnimIndex = 17;
			}
		}
		
		// Priority chain: only the first matching owner state picks the face this frame, so the
		// order of these branches sets which moods win.
		if( !ownerPlayer.BarfingActive() &&
			!IsGaggingFace() &&
			ownerPlayer.WantsMouthClosed() )
		{
			if( ownerPlayer.isGassy )
			{
				PlayAnim(40, playSpeed);
			}
			else
			{
				PlayAnim(26, playSpeed);
			}
		}
		else if( ownerPlayer.TailHurtAngry() )
		{
			// Blend time accumulates only while the tail-hurt branch runs. The overlay is armed,
			// and its time zeroed, only on entering face 19 with balls to barf.
			barfAngryBlendTime += stepTime;
			barfAngryAnim.Update( frameTime );
			
			targetExtraScale = MathHelp.Lerp( targetExtraScale, bigHeadScaleAdd, targetExtraScaleLerp );
			
			if( curAnimIndex != 19 )
			{
				PlayAnim(19, playSpeed);
				
				if( ownerPlayer.BallsToBarf() )
				{
					barfAngryAnim = PlayAnimExternal(41, playSpeed);
					barfAngryBlendTime = 0;
					drawBarfAngry = true;
				}
			}
		}
		else if( IsStuckFaceAll() )
		{
			// A stuck face lasts until stuckAnim finishes, so PlayStuckFace restarting stuckAnim
			// keeps it up.
			if( stuckAnim.AnimDone() || idleAnimIndex == 26 || idleAnimIndex == 40 )
			{
				PlayAnim(idleAnimIndex, playSpeed);
			}
		}
		else if( ownerPlayer.IsBarfingState() )
		{
			targetExtraScale = MathHelp.Lerp( targetExtraScale, bigHeadScaleAdd, targetExtraScaleLerp );
			
			// Idle-type and angry faces switch to the barfing face 32 at once. Any other face
			// switches once it finishes, so a spit or eat face plays out first.
			int barfingFaceIndex = 32;
			
			if( curAnimIndex == 17 ||
				curAnimIndex == 38 ||
				curAnimIndex == 28 ||
				curAnimIndex == 40 ||
				curAnimIndex == 26 ||
				curAnimIndex == 0 ||
				curAnimIndex == 34 ||
				curAnimIndex == 35 ||
				curAnimIndex == 19
				)
			{
				PlayAnim(barfingFaceIndex, playSpeed);
			}
			
			if( curAnimIndex != 17 &&
				curAnimIndex != 38 &&
				curAnimIndex != 28 &&
				curAnimIndex != 40 &&
				curAnimIndex != 26 &&
				curAnimIndex != 0 &&
				curAnimIndex != barfingFaceIndex &&
				currentAnim.AnimDone()
				)
			{
				PlayAnim(barfingFaceIndex, playSpeed);
			}
		}
		else if( curAnimIndex == 16 )
		{
			float animShouldBeDoneTime = 500;
			
			if( currentStateTime >= animShouldBeDoneTime )
			{
				PlayAnim(0, playSpeed);
			}
		}
		else if( curAnimIndex == 42 )
		{
			// Holding barf zeroes the timer and cancels the special boost, so the gagging face
			// stays while held. After 800 it returns to 0 once barf is released or the owner wants
			// to boost.
			if( ownerPlayer.barfButtonPressed )
			{
				currentStateTime = 0;
				ownerPlayer.SpecialBoostCancel();
			}
			
			float animShouldBeDoneTime = 800;
			
			if( currentStateTime >= animShouldBeDoneTime )
			{
				if( !ownerPlayer.barfButtonPressed )
				{
					PlayAnim(0, playSpeed);
				}
				else if( ownerPlayer.WantsBoost() )
				{
					PlayAnim(0, playSpeed);
				}
			}
		}
		else if( ownerPlayer.sickCount > 0 )
		{
			targetExtraScale = MathHelp.Lerp( targetExtraScale, bigHeadScaleAdd, targetExtraScaleLerp );
			
			// sickCount 1 shows 23 and higher counts show 24. The check below switches between
			// them when the count changes mid-face.
			int sickFaceAnimIndex = ownerPlayer.sickCount == 1 ? 23 : 24;
			
			if( curAnimIndex == 17 ||
				curAnimIndex == 38 ||
				curAnimIndex == 28 ||
				curAnimIndex == 40 ||
				curAnimIndex == 26 ||
				curAnimIndex == 0 ||
				curAnimIndex == 19
				)
			{
				PlayAnim(sickFaceAnimIndex, playSpeed);
			}
			
			if( curAnimIndex != 17 &&
				curAnimIndex != 38 &&
				curAnimIndex != 28 &&
				curAnimIndex != 40 &&
				curAnimIndex != 26 &&
				curAnimIndex != 0 &&
				curAnimIndex != sickFaceAnimIndex &&
				currentAnim.AnimDone()
				)
			{
				PlayAnim(sickFaceAnimIndex, playSpeed);
			}
			
			if(	ownerPlayer.sickCount == 1 && curAnimIndex == 24 ||
				ownerPlayer.sickCount == 2 && curAnimIndex == 23 )
			{
				PlayAnim(sickFaceAnimIndex, playSpeed);
			}
		}
		else if( ownerPlayer.CapturedBall() )
		{
			// Shrinks the swell. A running blink 47 is allowed to finish before the captured face
			// 18 returns.
			targetExtraScale = MathHelp.Lerp( targetExtraScale, 0, targetExtraScaleLerp );
			
			if( curAnimIndex == 47 )
			{
				if( AnimDone() )
				{
					PlayAnim(18, playSpeed);
				}
			}
			else if( curAnimIndex != 18 )
			{
				PlayAnim(18, playSpeed);
			}
		}
		else if( ownerPlayer.CantBoostAngry() )
		{
			targetExtraScale = MathHelp.Lerp( targetExtraScale, bigHeadScaleAdd, targetExtraScaleLerp );
			
			if( curAnimIndex != 19 )
			{
				PlayAnim(19, playSpeed);
			}
		}
		else if( ownerPlayer.RevengeAngry() )
		{
			targetExtraScale = MathHelp.Lerp( targetExtraScale, bigHeadScaleAdd, targetExtraScaleLerp );
			
			int animIndex = 5;
			
			if( curAnimIndex == 17 ||
				curAnimIndex == 38 ||
				curAnimIndex == 28 ||
				curAnimIndex == 40 ||
				curAnimIndex == 26 ||
				curAnimIndex == 0 ||
				curAnimIndex == 32 ||
				curAnimIndex == 23 ||
				curAnimIndex == 24 ||
				curAnimIndex == 19
				)
			{
				PlayAnim(animIndex, playSpeed);
			}
			
			if( curAnimIndex != 17 &&
				curAnimIndex != 38 &&
				curAnimIndex != 28 &&
				curAnimIndex != 40 &&
				curAnimIndex != 26 &&
				curAnimIndex != 0 &&
				curAnimIndex != animIndex &&
				currentAnim.AnimDone()
				)
			{
				PlayAnim(animIndex, playSpeed);
			}
		}
		else if( ownerPlayer.AttackModeDevious() )
		{
			targetExtraScale = MathHelp.Lerp( targetExtraScale, bigHeadScaleAdd, targetExtraScaleLerp );
			
			int animIndex = 6;
			
			if( curAnimIndex == 17 ||
				curAnimIndex == 38 ||
				curAnimIndex == 28 ||
				curAnimIndex == 40 ||
				curAnimIndex == 26 ||
				curAnimIndex == 0 ||
				curAnimIndex == 32 ||
				curAnimIndex == 23 ||
				curAnimIndex == 24 ||
				curAnimIndex == 19
				)
			{
				PlayAnim(animIndex, playSpeed);
			}
			
			if(	curAnimIndex != 17 &&
					curAnimIndex != 38 &&
					curAnimIndex != 28 &&
					curAnimIndex != 40 &&
					curAnimIndex != 26 &&
					curAnimIndex != 0 &&
					curAnimIndex != animIndex &&
					currentAnim.AnimDone()
				)
			{
				PlayAnim(animIndex, playSpeed);
			}
		}
		else if( ownerPlayer.headIdleAnimIndex != -1 )
		{
			// While the owner has an idle override, crying sheds tears and happy spawns confetti.
			// After the 1000 idle timer fires, the override is cleared and face 17 plays.
			if( curAnimIndex == 46 )
			{
				TearsFxUpdate( stepTime, 2 );
			}
			else if( curAnimIndex == 20 )
			{
				ownerPlayer.SpawnConfetti( 1, false );
			}
			
			playerIdleIndexTimer.update( stepTime );
			
			if( playerIdleIndexTimer.isReady() )
			{
				playerIdleIndexTimer.reset();
					
				ownerPlayer.ResetPlayerHeadIndex();
				
				PlayAnim(17, playSpeed);
			}
		}
		else if( curAnimIndex == 20 )
		{
			// The happy sound plays once, on the frame currentStateTime first crosses 200, and not
			// while the win menu or a story movie is showing.
			float minHappyTime = 200;
			
			if( lastStateTime < minHappyTime &&
				currentStateTime >= minHappyTime &&
				!MenuWinScreen.staticThis.MenuActive() &&
				!MidGame.staticMidGame.StoryMoviePlaying() )
			{
				PlaySoundRand( MidGame.PIG_HAPPY1_SOUND, 5 );
			}
			
			if( currentStateTime > happyTime )
			{
				CheckPlayIdles();
			}
		}
		else if( curAnimIndex == 46 )
		{
			TearsFxUpdate( stepTime, 2 );
			
			if( currentStateTime > cryingTime )
			{
				CheckPlayIdles();
			}
		}
		else if( curAnimIndex == 39 )
		{
			if( currentStateTime > burpingTime )
			{
				CheckPlayIdles();
			}
		}
		else
		{
			// Default branch: idle-type faces follow idleAnimIndex when it changes, the swell
			// eases back to 0, angry and sick faces drop to idle at once, and any other face drops
			// to idle when it finishes.
			if( curAnimIndex == 17 ||
		        curAnimIndex == 38 ||
		        curAnimIndex == 28 ||
		        curAnimIndex == 34 ||
		        curAnimIndex == 35 ||
		        curAnimIndex == 40 ||
		        curAnimIndex == 26 ||
		        curAnimIndex == 0 ||
		        curAnimIndex == 18 ||
		        curAnimIndex == 47 )
			{
				if( idleAnimIndex != curAnimIndex )
				{
					PlayAnim(idleAnimIndex, playSpeed);
				}
			}
			
			targetExtraScale = MathHelp.Lerp( targetExtraScale, 0, targetExtraScaleLerp );
			
			if( curAnimIndex == 5 ||
				curAnimIndex == 6 ||
				curAnimIndex == 19 ||
				curAnimIndex == 32 ||
				curAnimIndex == 23 ||
				curAnimIndex == 24 )
			{
				PlayAnim(idleAnimIndex, playSpeed);
			}
			
			if( curAnimIndex != 17 &&
				curAnimIndex != 38 &&
				curAnimIndex != 28 &&
				curAnimIndex != 40 &&
				curAnimIndex != 26 &&
				curAnimIndex != 0 &&
				curAnimIndex != 5 &&
				curAnimIndex != 32 &&
				curAnimIndex != 23 &&
				curAnimIndex != 24 &&
				curAnimIndex != 6 &&
				currentAnim.AnimDone()
				)
			{
				PlayAnim(idleAnimIndex, playSpeed);
			}
		}
		
		// Example: sickCount 2 adds 0.02, so base 2 with a full swell of 1 gives 3.02 on each
		// axis.
		float sickScale = ownerPlayer.sickCount * 0.01f;
		
		
		scale.set( headScaleX + targetExtraScale + sickScale, headScaleY + targetExtraScale + sickScale );
		
		// Effects run only while level gameplay runs; outside it the suction effects keep their
		// last drawOn state.
		if( MidGame.staticMidGame.LevelGameplayRunning() )
		{
			// The barfing face sheds tears, with larger drops outside multiplayer.
			if( curAnimIndex == 32 )
			{
				if( MidGame.MultiplayerActive() )
				{
					TearsFxUpdate( stepTime, curAnimIndex == 32  ? 1 : 0 );
				}
				else
				{
					TearsFxUpdate( stepTime, curAnimIndex == 32  ? 2 : 1 );
				}
			}
			
			if( IsStuckFaceAll() )
			{
				AngryPuffsFxUpdate( stepTime, 2, false, 1 );
			
				// Single-player levels without bots also zoom the camera past the barf zoom, by
				// 0.07 × the size of the back-push fraction.
				if( !MidGame.MultiplayerActive() && MidGame.NonBotsLevel() && !MidGame.singlePlayerCoopActive )
				{
					PigGameBase.camera2D.ZoomTargetThisFrame( Player.zoomTargetBarf + 0.07f * Mathf.Abs( HeadOfsBackPushLerp() ) );
				}
			}
			
			if( suckingBarf )
			{
				barfSuckingTimer.update( stepTime );
				
				if( barfSuckingTimer.isReady() )
				{
					suckingBarf = false;
				}
			}
			
			// Attract particles launch at most once per attractFxTimer firing, for each visible
			// suction effect.
			bool launchAttractParticles = false;
			
			attractFxTimer.update( stepTime );
			
			if( attractFxTimer.isReady() )
			{
				launchAttractParticles = true;
				attractFxTimer.reset();
			}
			
			float prevAngle = angle;
			// Suction chain: each effect in use sits at its working distance ahead along the head
			// angle, eased by forwardSuckLerp. It points toward the next effect's position from
			// the previous frame. The last effect in use copies the angle of the one before it;
			// prevAngle starts as the head angle.
			for( int q = 0; q < fxAirSucks.Length; q++ )
			{
				fxAirSucks[q].drawOn = false;
				
				// An effect counts only if its attach object's owner is active in the level.
				bool someAttach = false;
				if( fxAirSucks[q].attachInfo.attachObj != null )
				{
					if( ((PigHead)fxAirSucks[q].attachInfo.attachObj).ownerPlayer != null )
					{
						if( ((PigHead)fxAirSucks[q].attachInfo.attachObj).ownerPlayer.activeInLevel )
						{
							someAttach = true;
						}
					}
				}
				
				// With the default maxSuckIndex 2, effects 0 to 2 are used and 3 to 8 stay hidden.
				if( q < maxSuckIndex + 1 && someAttach )
				{
					scrapVec1.set( forwardSuctionPosDist[q], 0 );
					MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angle));
				    scrapVec1.add(pos);
				    forwardSuctionPos[q].lerp( scrapVec1, forwardSuckLerp[q]);
					
					fxAirSucks[q].pos.set( forwardSuctionPos[q] );
					
					if( q + 1 < maxSuckIndex + 1 )
					{
						scrapVec1.set( fxAirSucks[q + 1].pos );
						scrapVec1.subtract( fxAirSucks[q].pos );
						
						fxAirSucks[q].angle = MathHelp.toDegrees( MathHelp.VectorToAng(scrapVec1) );
					}
					else
					{
						fxAirSucks[q].angle = prevAngle;
					}
					
					if( SuckingInAir() )
					{
						fxAirSucks[q].drawOn = true;
						
						attractFxTimer.update( stepTime );
						
						if( launchAttractParticles )
						{
							if( suckPosObj != null )
							{
								LaunchAttractParticles( suckPosObj.pos, 20 );
							}
							else
							{
								LaunchAttractParticles( fxAirSucks[q].pos, 60 );
							}
						}
					}
					else
					{
						fxAirSucks[q].drawOn = false;
					}
					
					// Pulls the working distance halfway back to its default each frame, which
					// undoes RetractSuction unless it is called again.
					forwardSuctionPosDist[q] = MathHelp.Lerp( forwardSuctionPosDist[q], forwardSuctionPosDistDefault[q], 0.5f);
					
					prevAngle = fxAirSucks[q].angle;
				}
			}
			
			// Cleared so a stale target is not reused; callers set it again each frame.
			suckPosObj = null;
		}
	}

	/// <summary>
	/// Clamps the frame number before drawing. Boosting adds a second, half-colour pass with an
	/// extra argument of 1.
	/// </summary>
	public override void Draw()
	{
		currentAnim.ClampFrameNum();
		
		PrepScrapDrawVecsCamera(pos, ownerPlayer.jumpPosZ, scale, ownerPlayer.jumpPosZ);
		
		if( ownerPlayer.IsBoosting() )
		{
			currentAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, color);
			currentAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, color / 2.0f, 1);
		}
		else
		{
			currentAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, color);
		}
		
		// The overlay follows the angry face frame for frame. Its alpha is (blend time - 500) /
		// 1000, so a blend time of 1000 gives 0.5 and 1500 gives 1.
		if( drawBarfAngry && currentAnim.AnimIndex() == 19 && barfAngryBlendTime > barfAngryBlendTimePre )
		{
			barfAngryAnim.CurrentFrame( currentAnim.CurrentFrame() );
			
			float lerp = (barfAngryBlendTime - barfAngryBlendTimePre) / barfAngryBlendTimeMax;
			
			barfAngryAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, Red(), Green(), Blue(), lerp );
		}
	}
}
