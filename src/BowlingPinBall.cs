/*
 * Runs a pooled ball that cannot be captured: it is spat or rolled, spins, slows down and removes
 * itself after a while. StaticLoad builds two pools of objMax objects once, one for the editor and
 * one for play, and every call marks every object in both pools deleted. LaunchObj picks the pool
 * from PigGameBase.editorActive, then takes a deleted slot or recycles the oldest one, and Launch
 * sets position, velocity and state. Update moves the ball each frame, runs the per-state timers
 * and clamps speed. HitWallBounce, called between updates, pushes the ball out of walls using
 * flags that Update clears.
 */
using UnityEngine;
using Rewired;


public sealed class BowlingPinBall : BallObj
{
	private	const int STATE_IDLE				= 0;
	private const int STATE_SPIT				= 1;
	private const int STATE_DELETED			= 10;
	/// <summary>
	/// Times here are compared with currentStateTime, which Update advances by the frame step
	/// scaled by lm. A spat ball drops lastSpitterObj and turns collision back on after
	/// lastSpitterTime, and becomes idle after spitFlyFastTime.
	/// </summary>
	private static float lastSpitterTime = 10;
	private static float spitFlyFastTime = 200;
	private static float spinSpeed = 0.1f;
	/// <summary>
	/// Static and shared by every instance; the constructor overwrites it on tablets, and
	/// GetMyBallScale returns it.
	/// </summary>
	private static float ballScale = 2.0f;
	
	public float playSpeed = 1.0f;
	private float spitSpeed = 0.6f;

	private DelayTimer smokeTimer = new DelayTimer(100);
	private DelayTimer trailChunkTimer = new DelayTimer(50);
	/// <summary>
	/// decelMag slows an idle ball faster than flySpeed, and decelSlowMag applies once its state
	/// time passes slowDownTime. An idle ball is flashed and deleted once its state time passes
	/// dieTimeAfterFall.
	/// </summary>
	float decelMag = 0.001f;
	float decelSlowMag = 0.00001f;
	static float slowDownTime = 300;
	float dieTimeAfterFall = 2000;
	

	private static SpriteSheet		spriteSheet						= null;
	
	private static SpriteAnimShared[]	spriteAnimShared			= null;

	public const int objMax			= 200;
	
	/// <summary>
	/// Points at whichever pool was selected last: LaunchObj reassigns it on every call, and
	/// StaticLoad leaves it on the editor pool.
	/// </summary>
	private static BowlingPinBall[]		objList = null;
	private static BowlingPinBall[] objListGame = null;
	private static BowlingPinBall[] objListEditor = null;
	
	/// <summary>
	/// Start frame shared by all launches and advanced round-robin, so balls launched in a row show
	/// different frames.
	/// </summary>
	private static int nextAnimFrame = 0;

	Vec2 forwardVec = new Vec2(0.0f);


	public BowlingPinBall()
	{
		if( MidGame.IsTablet() )
		{
			ballScale = (BallObj.ballScaleOrig + Player.tabletExtraScale);
		}
		

		anims = new SpriteAnim[13];
		
		spriteAnimShared = new SpriteAnimShared[13];


		cellWidth 		= 32;
		cellHeight 		= 32;
		
		hitWidthHalf 	= 16;
		hitHeightHalf 	= hitWidthHalf;
		hitWidthSquared = hitWidthHalf * hitWidthHalf;


		suctionBallMag = 0.5f;
		suckInSpeedMax = 0.2f;
		suckInSpeedMaxSquared = suckInSpeedMax * suckInSpeedMax;

		classType = PigGameObj.BOWLING_PIN_BALL;
		
		ballMass = 3;
	}


	public override bool isCaptureable()
	{
		return false;
	}

	public override float GetMyBallScale()
	{
		return ballScale;
	}

	public override void SetState( int newState )
	{
		// Collision is switched on for every new state and switched off only for STATE_SPIT. A
		// spat ball therefore passes through things until Update turns collision back on after
		// lastSpitterTime.
		CollOn( true );
		
		// Cleared on every state change; Launch assigns it again after calling SetState, so a
		// fresh launch keeps its spitter.
		lastSpitterObj = null;

		currentState 		= newState;
		currentStateTime	= 0;
		
		// The base animation is replayed only when specialAttribute is 0; Launch sets it to 33
		// before calling this.
		if (specialAttribute == 0 )
		{
			PlayAnim( 0, playSpeed );
		}

		if( currentState == STATE_SPIT )
		{
			CollOn( false );
		}


	}

	public static void StaticLoad()
	{
		if( spriteSheet == null )
		{
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		
		// Both pools are built together, on the first call only; later calls reuse them.
		if( objListGame == null )
		{
			objListGame = new BowlingPinBall[objMax];

			for( int i=0; i<objListGame.Length; i++ )
			{
				objListGame[i] = new BowlingPinBall();
				objListGame[i].LoadContent();
			}


			objListEditor = new BowlingPinBall[objMax];

			for( int i=0; i<objListEditor.Length; i++ )
			{
				objListEditor[i] = new BowlingPinBall();
				objListEditor[i].LoadContent();
			}
		}
		objList = objListGame;

		// Marks every object in both pools deleted, clearing any balls left from earlier play or
		// editing.
		for( int i=0; i<objList.Length; i++ )
		{
			objList[i].SetDeleted();
		}
		
		objList = objListEditor;

		for( int i=0; i<objList.Length; i++ )
		{
			objList[i].SetDeleted();
		}
	}


	public override void LoadContent()
	{
		cellWidth 		= 48;
		cellHeight 		= 64;

	  	int animIndex = 0;
		
		anims[animIndex] = new SpriteAnim( spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(69*16, 40*16), 1, animTimePerFrame);
		PlayAnim(0, playSpeed);


		pos.x = 600.0f;
		pos.y = 600.0f;

		scale.set( GetMyBallScale() );
		origin.set( 0.5f );

	}

	static public BowlingPinBall LaunchObj( float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj )
	{
		if( PigGameBase.editorActive == true )
		{
			objList = objListEditor;
		}
		else
		{
			objList = objListGame;
		}
			
		// Stays true only when no slot in the pool is deleted. If a deleted slot exists but the
		// level refuses it, no slot is recycled and null is returned.
		bool needFirstDeleteObj = true;
		// Starts at 0, so a slot counts as oldest only if its currentStateTime is positive; if
		// every slot is at 0, nothing is recycled.
		float oldestTime = 0;
		int oldestIndex = -1;
		int i = 0;
		
		for( i=0; i<objList.Length; i++ )
		{
			
			if( objList[i].currentStateTime > oldestTime )
			{
				oldestTime = objList[i].currentStateTime;
				oldestIndex = i;
			}
		
			if( objList[i].Deleted() )
			{
				needFirstDeleteObj = false;
				
				if( MidGame.CurrentLevel().GetNewBallObj( objList[i] ) >= 0 )
				{
					objList[i].Launch( spawnPosX, spawnPosY, newAngle, newDirX, newDirY, spit, newSpecialAttr, newSpitterObj );
					
					return objList[i];
				}
			}
		}
	
		if( needFirstDeleteObj && oldestIndex > -1 )
		{
			// The recycled ball flashes before it is deleted and relaunched, so its removal is
			// visible.
			objList[oldestIndex].MakeFlash();
			objList[oldestIndex].SetDeleted();

			if( MidGame.CurrentLevel().GetNewBallObj( objList[oldestIndex] ) >= 0 )
			{
				objList[oldestIndex].Launch( spawnPosX, spawnPosY, newAngle, newDirX, newDirY, spit, newSpecialAttr, newSpitterObj );
		
				return objList[oldestIndex];
			}
		}
		
		return null;

	}


	public void Launch( float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj )
	{
		specialAttribute = 33;

		pos.set( spawnPosX, spawnPosY );
		
		Spawn();
		
		partType = -1;
		
		
		// Each launch takes the shared WallSpaceBreakBlock.spawnAngle and advances it, so
		// successive balls start at different rotations.
		angle = WallSpaceBreakBlock.spawnAngle;
		WallSpaceBreakBlock.spawnAngle += WallSpaceBreakBlock.spawnAngleAddBall;

		collRect.FindCollRect( spawnPosX, spawnPosY, hitWidthHalf, hitHeightHalf );
		UpdateCollExtents();
		
		stuckInsideSameCount = 0;
		hadPlayerCollision = false;
		
			
		// A zero direction cannot be normalized, so it gives a resting idle ball. Otherwise the
		// direction is normalized and scaled: direction (3, 4) spat becomes (0.6, 0.8) times
		// spitSpeed 0.6, that is (0.36, 0.48).
		if( newDirX == 0 && newDirY == 0 )
		{
			vel.set(0);
			
			SetState( STATE_IDLE );
		}
		else
		{

			vel.x = newDirX;
			vel.y = newDirY;

			vel.normalize();

			if( spit == true )
			{
				vel.multiply( spitSpeed );

				SetState( STATE_SPIT );
			}
			else
			{
				vel.multiply( flySpeed );

				SetState( STATE_IDLE );
			}
		}
		
		// kh, lastSpawnPos and oldVel start from the spawn values, so a wall hit in the first
		// frame has something to restore.
		kh.set( pos );
		
		lastSpawnPos.set( pos );
		
		oldVel.set( vel );
		
		SetAnimFrame( nextAnimFrame );
		
		nextAnimFrame++;
		
		// With a 4-frame animation, successive launches show frames 0, 1, 2, 3, 0.
		if( nextAnimFrame >= currentAnim.NumFrames() )
		{
			nextAnimFrame = 0;
		}
		

		
		lastSpitterObj = newSpitterObj;
		originalSpitterObj = newSpitterObj;
	}

	void InitAnim( int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames )

	{
		anims[newAnimIndex] = new SpriteAnim( spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame );
		
		// Store shared animation information
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}


	public override bool CanBeEaten( Player newEaterPlayer )
	{
		return false;
	}
		
	public override bool EatenByPig( Player newEaterPlayer )
	{
		SetDeleted();
		
		return true;
	}
	
	public override void HitWallBounce( CollHit collHit )
	{
		// Balls whose specialAttribute is 4 skip bouncing and only run HitPlayerCheck.
		if (specialAttribute != 4 )
		{
			// Only the first wall hit in a frame bounces; further hits in the same frame just put
			// the ball back at kh. Update clears hadWallCollision every frame.
			if( hadWallCollision == false )
			{
				if( collHit.startInside == true )
				{
					// A ball that starts inside a wall is moved back to kh and reflected once. If
					// it is still stuck on the next hit, or a player collision happened this
					// frame, it is moved back and given oldVel instead of reflecting again.
					if( stuckInsideSameCount == 0 && hadPlayerCollision == false )
					{
						stuckInsideSameCount++;
						
						pos.set( kh );

						MathHelp.ReflectVector( vel, collHit.normal, vel, collHit.bounceBallFactor, collHit.frictionBall );
					}
					else
					{
						pos.set( kh );
						vel.set( oldVel );
					}
				}
				else
				{
					// Moves the ball by the gap between the hit point and lineEndPos, reflects it,
					// then nudges it one normal length off the surface so the next frame does not
					// start inside it.
					pushVec.set( collHit.pos );
					pushVec.subtract( lineEndPos );

					pos.add( pushVec );

					MathHelp.ReflectVector( vel, collHit.normal, vel, collHit.bounceBallFactor, collHit.frictionBall );
					
					pos.add( collHit.normal );
				}
			}
			else
			{
				pos.set( kh );
			}
		}
		else
		{
			HitPlayerCheck(null);
		}
		
		UpdateCollExtents();
		hadWallCollision = true;
	}
	

	public override void SetDeleted()
	{
		base.SetDeleted();
		
		SetState(STATE_DELETED);
	}
	

	public override void BallGoesInTarget( PigGameObj targetObj, bool finalPoint )
	{
		SetDeleted();
	}

	public override void Update( FrameTime frameTime )
	{
		float adjStep = frameTime.GetStep() * lm;
		
		currSpeed = 0;
		
		// Movement and timers run only during gameplay or on a menu-goal level; the spin below
		// runs either way.
		if (MidGame.staticMidGame.LevelGameplayRunning() || MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_MENU)
		{
			currSpeed = vel.length();

			currentStateTime += adjStep;
			
			if( currSpeed > 0.01f && kl == 0 )
			{
				trailChunkTimer.update( adjStep );

				if( trailChunkTimer.isReady() == true )
				{
					trailChunkTimer.reset();
				}
			}

			// hadWallCollision still holds what HitWallBounce set since the last update. A frame
			// with no wall contact ends the stuck count, and kh and oldVel are saved only from
			// positions with no wall contact.
			if( hadWallCollision == false )
			{
				stuckInsideSameCount = 0;
			}

			if( stuckInsideSameCount == 0 )
			{
				if( hadWallCollision == false )
				{
					kh.set( pos );
				}
				
				oldVel.set( vel );
			}
			
			// Both flags are cleared before the move so the coming collision pass starts fresh.
			hadWallCollision = false;
			hadPlayerCollision = false;
			
			pos.add( adjStep * vel.x, adjStep * vel.y );
		}
		
		angle += adjStep * spinSpeed;
		
		switch( currentState )
		{
		  case STATE_SPIT:
				// Spat: after 10 units the spitter is forgotten and collision returns, and after
				// 200 the ball turns idle. Until then its speed is capped at bigSpitSpeed.
				if( currentStateTime > lastSpitterTime )
				{
					lastSpitterObj = null;

					CollOn( true );
				}
				
				if( currentStateTime > spitFlyFastTime )
				{
					SetState( STATE_IDLE );
				}
				
				if( currSpeed > bigSpitSpeed )
				{
					currSpeed = bigSpitSpeed;
					
					vel.normalize();
					vel.multiply( currSpeed );
				}
		    	break;

		  case STATE_IDLE:

				// Idle: speed above flySpeed decays by decelMag, and after slowDownTime it also
				// decays by decelSlowMag. Both results are capped at bigSpitSpeed and written back
				// along the current direction.
				if( currSpeed > flySpeed )
				{
			    	currSpeed = MathHelp.Decel( currSpeed, adjStep, decelMag );
			    	
					if( currSpeed > bigSpitSpeed )
					{
						currSpeed = bigSpitSpeed;
					}

					vel.normalize();
					vel.multiply( currSpeed );
				}
				
				if (currentStateTime > slowDownTime && currSpeed > 0)
				{
			    	currSpeed = MathHelp.Decel( currSpeed, adjStep, decelSlowMag );
			    	
					if( currSpeed > bigSpitSpeed )
					{
						currSpeed = bigSpitSpeed;
					}

					vel.normalize();
					vel.multiply( currSpeed );
				}

				if( currentStateTime > dieTimeAfterFall )
				{
					MakeFlash();
					SetDeleted();
				}
				
				WatchBounds();
		    	break;
				
			case STATE_DELETED:
				break;
		}
		

		// The collision box is rebuilt from the new position every frame, without rotation, before
		// the base update.
		collRect.FindCollRect( pos.x, pos.y, hitWidthHalf, hitHeightHalf );

		UpdateCollExtentsNoAngle();

		base.Update( frameTime );
	}
}
