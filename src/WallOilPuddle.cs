/*
 * A floor oil puddle kept in the level's floor-top gameplay list. A player who bumps it gets a
 * boost and an oil state. A scrubbing player or a scrubbing sponge ball makes it fade out with
 * drips and a sound, and counts the scrub. Certain balls or barf delete it at once with a flash.
 * Update runs the states: IDLE lasts indefinitely, IDLE_FADE waits fadeIdleTime and then fades,
 * and FADING lowers alpha over fadingTime and then deletes. Launch also caches the puddle's centre
 * line, which MoveVelVector uses.
 */
using System.IO;
using UnityEngine;


public sealed class WallOilPuddle : WallBlock
{
	/// Static Resources
	//
	private static SpriteAnimationSet spriteAnimSet = null;
	private static int nextAnimFrame = 0;
	public float playSpeed = .5f;
	private float slideSpeed = .3f;

	/// <summary>
	/// One end of the puddle's centre line in world space, set in Launch.
	/// </summary>
	private Vec2 startSide = new Vec2();
	/// <summary>
	/// Vector from startSide to the other end of the centre line. diffLenSquared holds its squared
	/// length for the projection in MoveVelVector.
	/// </summary>
	private Vec2 diffSide = new Vec2();
	/// <summary>
	/// Starts at 1 so the division in MoveVelVector is never by zero before Launch runs.
	/// </summary>
	private float diffLenSquared = 1;
	/// <summary>
	/// Distance from the centre line beyond which MoveVelVector adds a pull back toward it.
	/// </summary>
	private static float centerMoveRange = 7;

	/// For States
	//
	private const int STATE_IDLE = 0;
	private const int STATE_IDLE_FADE = 1;
	private const int STATE_FADING = 2;
	/// <summary>
	/// Both times are in the same units as the per-frame step that Update adds to currentStateTime.
	/// </summary>
	private static float fadeIdleTime = 7000;
	private static float fadingTime = 1000;

	public WallOilPuddle()
	{
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 16;
		hitHeightHalf = 16;
		worldType = 4;
		classType = 93;

		collFlags = 14;
		playerCanJumpAgainOnMe = false;
		classFlags |= 8192;
		layerType = LAYER_TYPE.FLOOR_NEAR;
		wallBlockType = false;
		
	}
	/// <summary>
	/// Only swaps the state and resets its timer; no state does any setup on entry.
	/// </summary>
	override public void SetState(int newState)
	{
		int oldState = currentState;
		currentState = newState;
		currentStateTime = 0;
		switch (currentState)
		{
			default:
			break;
			case STATE_IDLE:
				break;
		}
	}
	public static void StaticLoad()
	{
		if (spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);
			spriteAnimSet.InitAnimData( 7, true, 64, 64, 32, 32, new Point( 38, 9), 2);
		}
	}

	public override void LoadContent()
 	{
		pos.x = 800;
		pos.y = 800;
		/// Standard
		scale.set(2);
		origin.set(.5f);
		/// Modifications
		hitWidthHalf = 16;
		hitHeightHalf = 16;
		// 16 becomes 32 at scale 2.
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

	public void Launch(Vec2 spawnPos, float newAngle)
	{
		Spawn();
		pos.set(spawnPos);
		angle = newAngle;
		currentAnimation = spriteAnimSet.NewAnimation(7, animTimePerFrame, playSpeed);
		RandomizeAnimFrame();
		color = new Color(1,1,1,1);
		currentAnimation.CreateSprites(1);
		currentAnimation.SetupSprite(0, false,
									 origin, 0, pos, angle,
									 scale, color);
		SetState(STATE_IDLE);

		// Example: with hitWidthHalf 32, angle 0 and pos (100,50), startSide becomes (68,50), the
		// other end (132,50), diffSide (64,0) and diffLenSquared 4096.
		startSide.set(-hitWidthHalf,0);
		MathHelp.RotateVector(startSide, MathHelp.toRadians(angle)); 
		startSide.add(pos);

		scrapVec1.set(hitWidthHalf,0);
		MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angle)); 
		scrapVec1.add(pos);

		diffSide.set(scrapVec1);
		diffSide.subtract(startSide);

		diffLenSquared = diffSide.length2();


        // Unlike the metal tile, the angle is passed here, so the collision box turns with the
        // puddle.
        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf, angle);
        UpdateCollExtents();
	}
	
	public void SetIdleFade()
	{
		SetState(STATE_IDLE_FADE);
		color = new Color(1,1,1,1);
	}


	public static WallOilPuddle LaunchObj(Vec2 spawnPos, float newAngle)
	{
		WallOilPuddle returnObj = new WallOilPuddle();
		returnObj.LoadContent();
		// Placed in the floor-top gameplay list rather than the wall list.
		if(MidGame.CurrentLevel().GetNewFloorTopGameplayObj(returnObj) >= 0)
		{
			returnObj.Launch(spawnPos, newAngle);
			return returnObj;
		}
		return null;
	}
	public static WallOilPuddle LaunchObj(StringReader scanner, bool verbose)
	{
		WallOilPuddle returnObj = new WallOilPuddle();
		returnObj.LoadContent();
		if(MidGame.CurrentLevel().GetNewFloorTopGameplayObj(returnObj) >= 0)
		{
			returnObj.LoadLevelData(scanner, verbose);
			returnObj.Launch(returnObj.pos, returnObj.angle);
			return returnObj;
		}
		else
			return null;
	}
	public override bool PlayerBumped(Player bumpPlayer)
	{
		// Bumps are ignored while the puddle fades, and the method returns true in every case.
		if (currentState != STATE_FADING)
		{
			if (bumpPlayer.IsScrubbing())
			{
				// Scrubbing is checked first, so a scrubbing player never gets the oil boost.
				Explode(null);
				CountScrub(bumpPlayer);
			}
			else if (ObjBumped(bumpPlayer, bumpPlayer.mainVel))
			{
				bumpPlayer.StartBoostCPU();
				bumpPlayer.StartOilState(this);
			}
		}
		return true;
	}

	/// <summary>
	/// Sets velVec to slideSpeed along the puddle's angle. It then projects posVec onto the centre
	/// line: howMuch is the fraction along diffSide, and scrapVec2 ends as the vector from posVec
	/// to the nearest point on the line. With the Launch example and posVec (100,60), howMuch is
	/// 0.5, scrapVec2 is (0,-10) with length 10, which is more than 7, so velVec becomes
	/// (0.3,-0.1).
	/// </summary>
	private void MoveVelVector(Vec2 posVec, Vec2 velVec)
	{
		velVec.set(slideSpeed,0);
		MathHelp.RotateVector(velVec, MathHelp.toRadians(angle)); 

		scrapVec1.set(posVec);
		scrapVec1.subtract(startSide);
		float howMuch = Vec2.dot(diffSide, scrapVec1);
		howMuch /= diffLenSquared;
		
		scrapVec2.set(diffSide);
		scrapVec2.multiply(howMuch);
		scrapVec2.add(startSide);
		
		scrapVec2.subtract(posVec);
		float distFromMiddle = scrapVec2.length();
		if (distFromMiddle > centerMoveRange)
		{
			scrapVec2.normalize();
			scrapVec2.multiply(.1f);
			velVec.add(scrapVec2);
		}
	}
	public void SandwichSpitterBumped(SandwichPartSpitter bumpObj)
	{
	}
	
	private void LaunchOilDrips()
	{
		// No drips at the lowest particle setting; 8 above PARTICLE_OPTION_SOME, otherwise 3.
		if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
		{
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(pos);
			FxInfoPack.staticPack.spawnRangeX = 30;
			FxInfoPack.staticPack.spawnRangeY = FxInfoPack.staticPack.spawnRangeX;

			FxInfoPack.staticPack.speedAdd = 0.1f;
			FxInfoPack.staticPack.speedMin = 0.05f;
			FxInfoPack.staticPack.launchAngleRange = 360;
			FxInfoPack.staticPack.newIdleAnimIndex = 46;
			FxInfoPack.staticPack.newLoopingAnim = true;
			FxInfoPack.staticPack.randomizeFrame = true;

			FxInfoPack.staticPack.startScale = 2.6f;
			FxInfoPack.staticPack.spinSpeedAdd = .15f;
			FxInfoPack.staticPack.spinSpeedMin = 0;
			FxInfoPack.staticPack.endScale = .6f;
			FxInfoPack.staticPack.lifetime = 350;

			if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
				FxChunksGeneral.LaunchGroupSpread(8);
			else
				FxChunksGeneral.LaunchGroupSpread(3);
		}
	}

	/// <summary>
	/// The score call is skipped for a null player, but the floor-goal count below still runs.
	/// </summary>
	private void CountScrub( Player playerObj )
	{
		//scrub score
		if(playerObj != null)
			playerObj.registerScrub(pos);

		// breakCount is both the slot index and the counter, so the first four scrubbed puddles
		// fill firstBlocks[0] to [3] in order. The cast to GameModeScrubFloor is only reached when
		// the goal is GOAL_SCRUB_FLOOR.
		int mi = MidGame.CurrentLevel().gameMode.breakCount;
		if( MidGame.CurrentLevel().gameMode.goalType == LevelObj.GOAL_SCRUB_FLOOR 
			&& mi < 4)
		{
			GameModeScrubFloor gm = (GameModeScrubFloor)MidGame.CurrentLevel().gameMode;
			gm.firstBlocks[mi] = this;
			MidGame.CurrentLevel().gameMode.breakCount++;
		}
	}
	

	public override bool BallBumped(BallObj bumpBall)
	{
		// A jumping ball passes over the puddle with no effect.
		if(bumpBall.isJumping())
			return true;
		
		bumpBall.HittingOil();

		// Class type 828 is cast to ScrubSpongeBall. Bubbles and the scrub count depend on Explode
		// returning true, so they happen once per puddle.
		if(bumpBall.classType == 828)
		{
			ScrubSpongeBall ball = (ScrubSpongeBall)bumpBall;
			if(ball.IsScrubbing() && Explode(null))
			{
				ScrubSpongeBall.MakeScrubBubbles(pos);
				CountScrub(bumpBall.lastEaterPlayer);
			}
		}
		// Class type 829 or a tennis barf ball removes the puddle at once, with no fade.
		if( bumpBall.classType == 829 || bumpBall.IsTennisBarfBall() )
		{
			MakeFlash();
			SetDeleted();
		}
		return true;
	}

	private bool Explode(DamageInfo damageInfo)
	{
		// Returns false when the puddle is already deleted or fading, which makes repeat calls do
		// nothing.
		if (!deleted && currentState != STATE_FADING)
		{
			SetState(STATE_FADING);
			LaunchOilDrips();
			if(this.OnScreen())
				PigGameObj.PlaySoundRand(MidGame.SCRUB_BRUSH_SOUND1, 2);
			return true;
		}
		return false;
	}

	override public void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
	{
		MakeFlash();
		SetDeleted();
	}

	public override bool AirSuckBumped(Player bumpPlayer)
	{
		return bumpPlayer.testAirSuck;
	}
	
	/// <summary>
	/// Ignores both arguments and only reports whether the puddle is still live.
	/// </summary>
	public bool ObjBumped(PigGameObj bumpObj, Vec2 objVel)
	{
		if (!deleted)
		{
			return true;
		}
		return false;
	}
	
	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);

		// The frame step is scaled by lm before it is added to the state timer.
		float step = frameTime.GetStep() * lm;
		currentStateTime += step;
		switch (currentState)
		{
			case STATE_IDLE_FADE:
				if (currentStateTime > fadeIdleTime)
					SetState(STATE_FADING);
			break;
			case STATE_FADING:
				// Alpha is 1 - t/fadingTime, so at t = 250 it is 0.75. The last frame computes a
				// value below zero, and the puddle is deleted in that same frame.
				color = new Color(1,1,1,1- (currentStateTime/fadingTime));
				if (currentStateTime > fadingTime)
					SetDeleted();
			break;
		}
	}
}
