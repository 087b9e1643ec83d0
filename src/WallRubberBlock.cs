/*
 * Implements a rubber wall cell that never breaks and reacts to bumps by shaking and replaying a
 * faster bounce animation before settling. StaticLoad builds the shared sprite set once. LaunchObj
 * then runs LoadContent to size the hit box, claims a wall slot from the current level and calls
 * Launch to place the sprites and collision. Ball, player and outside bumps pick a shake axis from
 * the relative position and enter STATE_BOUNCED, which Update decays back to STATE_IDLE after
 * bouncedTime. Covering any side swaps in default material settings until every side is uncovered
 * again.
 */
using UnityEngine;

public sealed class WallRubberBlock : WallBlock
{
	private static SpriteAnimationSet spriteAnimSet = null;
	public const int STATE_IDLE   = 0;
	public const int STATE_BOUNCED   = 1;
	static int nextAnimFrame	= 0;
	
	//animation indexes
	const int ANIMS_RUBBER_IDLE = 10;
	const int ANIMS_RUBBER_BOUNCE = 7;
	const int ANIMS_RUBBER_UNDER = 20;
	
	const int SND_BREAK_BLOCK = 17;
	const int SND_STONE = 542;
	const int OBJTYPE_BALL_BASE = 813;
	
	private int shapeType;
	public float playSpeed = 0.041666668f;
	
	const float bouncedTime = 800f;
	const float bouncedPlaySpeed = 5f;
	
	/// <summary>
	/// Base strength of the push given to bumping balls and players; a random 0 to 0.2 is added, so
	/// at 1 the push length is between 1 and 1.2.
	/// </summary>
	protected float 	wallHitSpeedBounce		= 1;
	
	/// <summary>
	/// Shake state shared by the bump handlers, Update and Draw: shakeSide true means horizontal
	/// motion, shakeSize is the current amplitude and shakePos the drawn offset.
	/// </summary>
	bool shakeSide = false;
	float shakeSpeed = 0.06f;
	float shakeSize = 15;
	Vec2 shakePos = new Vec2();
	
	public WallRubberBlock() : base()
	{
		
		cellWidth = 32;
		cellHeight = 32;
		
		hitWidthHalf = cellWidth/2f;
		hitHeightHalf = cellHeight/2f;
		
		SetMaterialAttributes();
		
		shadowDarkness = 0.7f;
		
		collFlags = 0x207;
	}
	
	public override void SetMaterialAttributes()
	{
		breakable = false;
		frictionMod = 1;
		frictionBallMod = 1;
		
		bounceFactor = 1000;
		bounceBallFactor = 3f;
	}
	
	public override void SetState(int newState)
	{
		// Because the timer resets here, any call restarts the bounce timing in Update, even when
		// this state is already active.
		currentState = newState;
		currentStateTime = 0;
		
		switch (currentState)
		{
		case STATE_IDLE:
		{
			// Idle plays the idle animation, jumps to a random frame and stops, so an idle block
			// shows one frozen frame.
			PlayAnim(ANIMS_RUBBER_IDLE, 1);
			RandomizeAnimFrame();
			StopAnim();
			break;
		}
		case STATE_BOUNCED:
		{
			PlayAnim(ANIMS_RUBBER_BOUNCE, bouncedPlaySpeed);
			break;
		}
		}
	}
	
	//called onece on game start, to load sprite animation data
	public static void StaticLoad()
	{
		if (spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);
			
			int cellSize = 32;
			// Sheet positions are cell counts times cellSize, e.g. 6*32, 9*32 gives (192, 288).
			spriteAnimSet.InitAnimData(ANIMS_RUBBER_IDLE, true, 
			                           new Point(6*cellSize, 9*cellSize), 
			                           3);
			
			spriteAnimSet.InitAnimData(ANIMS_RUBBER_BOUNCE, true, 
			                           new Point(61*cellSize, 10*cellSize), 
			                           3);
			
			spriteAnimSet.InitAnimData(ANIMS_RUBBER_UNDER, true, 
			                           new Point(19*cellSize, 17*cellSize), 
			                           1);
		}
	}
	
	//called to load content referened to in the level prefab
	public override void LoadContent()
	{
		// An offscreen coordinate of 800, the same value the screen
		// block uses.
		pos.x = 800f;//offscreen
		pos.y = 800f;//offscreen
		
		scale.set(2);
		origin.set(0.5f);
		
		// Half extents are rescaled for the 2x scale: 32/2 = 16, times 2 gives 32, so the hit box
		// spans 64 by 64.
		hitWidthHalf = cellWidth/2;
		hitHeightHalf = cellHeight/2;
		
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}
	
	public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		// Needs LoadContent to have run first, since the collision rect below uses the scaled half
		// extents it sets; shapeType is stored but the sprite always comes from ANIMS_RUBBER_IDLE.
		Spawn();
		
		shapeType = newShapeType;
		
		currentAnimation = spriteAnimSet.NewAnimation(ANIMS_RUBBER_IDLE, animTimePerFrame, playSpeed);
		ClearCoveredSides();

		RandomizeAnimFrame();
		pos.set(spawnPos);
		angle = newAngle;

		
		currentAnimation.CreateSprites(1);
		
		currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
		
		currentAnimationUnder = spriteAnimSet.NewAnimation(ANIMS_RUBBER_UNDER, animTimePerFrame, playSpeed);
		SetupAnimUnder();
		
		///////////////////////////////////////////////////////
		//set collision
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		///////////////////////////////////////////////////////
	}

	public static WallRubberBlock LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		WallRubberBlock obj = new WallRubberBlock();
		obj.LoadContent();
		// A negative result means no wall slot was given; the object is then never launched and
		// null is returned.
		if (MidGame.CurrentLevel().GetNewWallObj(obj) >= 0)
		{
			obj.Launch(spawnPos, newAngle, newShapeType);
			return obj;
		}
		return null;
	}
	
	public static WallRubberBlock LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		WallRubberBlock obj = new WallRubberBlock();
		obj.LoadContent();
		if (MidGame.CurrentLevel().GetNewWallObj(obj) >= 0)
		{
			// LoadLevelData fills pos, angle and loadAnimIndex, which Launch then reuses as spawn
			// data.
			obj.LoadLevelData(scanner, verbose);
			obj.Launch(obj.pos, obj.angle, obj.loadAnimIndex);
			return obj;
		}
		return null;
	}
	
	public override bool DamageHit(DamageInfo damageInfo)
	{
		return false;//not broken
	}
	
	protected bool Explode(DamageInfo damageInfo)
	{
		// The deleted guard makes a repeat call return false without a second flash and sound.
		if (!deleted)
		{
			SetDeleted();
			
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(pos);
			FxInfoPack.staticPack.newIdleAnimIndex = 0;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.startScale = 4;
			FxInfoPack.staticPack.endScale = 4;
			
			FlashObj.LaunchGroupSpread(1);
			
			PigGameObj.PlaySoundRand(SND_BREAK_BLOCK, 4);
			
			return true;
		}
		return false;		
	}
	
	public override bool CoveredSideCanHit(int hitSide)
	{
		// Hits are allowed only when no side has a cover count above zero.
		int coveredCount = 0;
		for (int i = 0; i < coveredSideCount.Length; i++)
		{
			if (coveredSideCount[i] > 0)
				coveredCount++;
		}
		if (coveredCount <= 0)
		{
			return true;
		}
		
		return false;
	}
	
	public override void CoveredSideAdd(int newSide)
	{
		
		// Each added cover flashes at scale 3, raises that side's counter, replays the bounce
		// animation and replaces the rubber material values with the defaults.
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(pos);
		FxInfoPack.staticPack.newIdleAnimIndex = 0;
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.startScale = 3;
		FxInfoPack.staticPack.endScale = 3;
		
		FlashObj.LaunchGroupSpread(1);
				
		coveredSideCount[newSide]++;
		
		PlayAnim(ANIMS_RUBBER_BOUNCE, playSpeed);

		SetMaterialAttributesDefaults();
	}
	
	public override void CoveredSideRemove(int newSide)
	{
		// Counters already below zero are left alone; otherwise the side is decremented and, once
		// no side is covered, the rubber material and frozen idle frame return.
		if (coveredSideCount[newSide] < 0)
		{
			int i = 0;
			i++;
		}
		else
		{
			coveredSideCount[newSide]--;
			
			//unCover block
			int coveredCount = 0;
			for (int i = 0; i < coveredSideCount.Length; i++)
			{
				if (coveredSideCount[i] > 0)
					coveredCount++;
			}
			if (coveredCount <= 0)
			{
				SetMaterialAttributes();
				PlayAnim(ANIMS_RUBBER_IDLE, playSpeed);
				RandomizeAnimFrame();
				StopAnim();
			}
		}
	}

	public void OutsideBumped(Vec2 otherPos)
	{
		// Outside bumps react only on screen and, unlike ball and player bumps, push nothing.
		if (OnScreen())
		{
			float soundVolume = GetVolumeFromCamera(this.soundMaxDist, this.soundFullVolume);
			if (!MidGame.menuLevelActive)
				PigGameObj.PlaySound(SND_STONE, soundVolume);
			
			shakeSize = 10 + (float)CalnoLioBase.Rand.NextDouble() * 5;
			
			PigGameObj.scrapVec1.set(otherPos);
			PigGameObj.scrapVec1.subtract(this.pos);
			
			shakeSide = true;
			// The larger offset component picks the axis: another object at (20, 5) from the block
			// gives a horizontal shake, at (5, 20) a vertical one; a tie goes vertical.
			if (Mathf.Abs(PigGameObj.scrapVec1.x) > Mathf.Abs(PigGameObj.scrapVec1.y))
			{
				shakePos.set (shakeSize, 0);
			}
			else
			{
				shakeSide = false;
				shakePos.set (0, shakeSize);
			}
			
			SetState (STATE_BOUNCED);
		}
	}

	public override bool BallBumped(BallObj ballObj)
	{	
		
		// Shake, push and sound need a moving ball (speed over 0.1), not jumping, and a block not
		// already bounced; SetState below still runs for every bump.
		if (ballObj.GetVelocity().length() > 0.1f && !ballObj.isJumping() && currentState != STATE_BOUNCED)
		{
			
		  	shakeSize = 10 + (float)CalnoLioBase.Rand.NextDouble() * 5;
				
			PigGameObj.scrapVec1.set(ballObj.pos);
			PigGameObj.scrapVec1.subtract(this.pos);
			
			shakeSide = true;			
			if (Mathf.Abs(PigGameObj.scrapVec1.x) > Mathf.Abs(PigGameObj.scrapVec1.y))
			{
				shakePos.set (shakeSize, 0);
			}
			else
			{
				shakeSide = false;
				shakePos.set (0, shakeSize);
			}

			// Balls of classType OBJTYPE_BALL_BASE get no push here; others are pushed away, since
			// the block-to-ball offset is negated.
			if (ballObj.classType != OBJTYPE_BALL_BASE)
			{
				PigGameObj.scrapVec1.normalize();
				PigGameObj.scrapVec1.multiply(-(wallHitSpeedBounce + (float)CalnoLioBase.Rand.NextDouble() *.2f));
				ballObj.AddExternalVelocity(PigGameObj.scrapVec1);	
			}
			
			
			if (OnScreen())
			{
				float soundVolume = GetVolumeFromCamera(this.soundMaxDist, this.soundFullVolume);
				if (!MidGame.menuLevelActive)
					PigGameObj.PlaySound(SND_STONE, soundVolume);
			}
		}
		
		SetState (STATE_BOUNCED);
		
		return base.BallBumped(ballObj);
	}
	
	public override bool PlayerBumped(Player bumpPlayer)
	{
		// Same gating and shake as BallBumped, but every qualifying player is pushed and the sound
		// plays at volume 1 instead of by camera distance.
		if (bumpPlayer.GetVelocity().length() > 0.1f && !bumpPlayer.isJumping() && currentState != STATE_BOUNCED)
		{
			shakeSize = 10 + (float)CalnoLioBase.Rand.NextDouble() * 5;
			PigGameObj.scrapVec1.set(bumpPlayer.pos);
			PigGameObj.scrapVec1.subtract(this.pos);
			
			shakeSide = true;			
			if (Mathf.Abs(PigGameObj.scrapVec1.x) > Mathf.Abs(PigGameObj.scrapVec1.y))
			{
				shakePos.set (shakeSize, 0);
			}
			else
			{
				shakeSide = false;
				shakePos.set (0, shakeSize);
			}
			
			PigGameObj.scrapVec1.normalize();
			PigGameObj.scrapVec1.multiply(-(wallHitSpeedBounce + (float)CalnoLioBase.Rand.NextDouble() *.2f));
			bumpPlayer.AddExternalVelocity(PigGameObj.scrapVec1);	
			
			if (OnScreen())
			{
				if (!MidGame.menuLevelActive)
					PigGameObj.PlaySound(SND_STONE, 1);
			}
		}
		
		SetState (STATE_BOUNCED);
		return false;
	}
	
	public override void Update(FrameTime frameTime)
	{

		base.Update(frameTime);
		
		float step = frameTime.GetStep();
		currentStateTime += step;
		
		switch (currentState)
		{
		case STATE_IDLE:
			{
				break;
			}
		case STATE_BOUNCED:
			{
				// The offset follows shakeSize * sin(1.2 * t) on the chosen axis while the
				// amplitude drops by shakeSpeed per step unit; from 15 it reaches zero after 15 /
				// 0.06 = 250 units.
				if (shakeSize > 0f)
				{
					if (shakeSide)
					{
						shakePos.set(shakeSize * Mathf.Sin (1.2f*currentStateTime), 0);
					}
					else
					{
						shakePos.set(0, shakeSize * Mathf.Sin (1.2f*currentStateTime));
					}
					shakeSize -= step * shakeSpeed;
				}
				
				
				// Play speed eases from bouncedPlaySpeed toward playSpeed by the elapsed fraction
				// of bouncedTime, e.g. 0.5 at 400 of 800; past 800 the block returns to idle.
				SetPlaySpeed ( MathHelp.Lerp (bouncedPlaySpeed, playSpeed, currentStateTime / bouncedTime));
				if (currentStateTime > bouncedTime)
				{
					SetState (STATE_IDLE);
				}
				break;
			}
		}
	}
	
	public override void Draw()
	{
		currentAnimation.Draw(0, pos, angle, origin, scale, color);
		
		// While shaking, a second copy is drawn at pos plus shakePos; pos is saved in the shared
		// scratch vector and restored, so only this draw sees the offset.
		if (shakeSize > 0f)
		{	
			PigGameObj.scrapVec1.set(pos);
			pos.add(shakePos);
			currentAnimation.Draw(0, pos, angle, origin, scale, color);
			pos.set(PigGameObj.scrapVec1);
		}
	}
	
	public override void DrawUnder()
	{
		DoDrawUnder();
	}
}
