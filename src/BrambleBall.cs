/*
 * Runs a pooled ball that, once it comes to rest, blinks faster and faster and then explodes into
 * chunks and a growing bramble wall. StaticLoad fills objList once with objMax deleted objects.
 * LaunchObj hands out the first deleted slot the level accepts, and Launch sets speed, state and a
 * fresh lifetime. Update moves and slows the ball, starts the explode countdown when its speed is
 * 0.001 or less and resets the countdown otherwise; Explode spawns the effects and calls
 * LaunchNewBrambles. Pillbug and octopus launches send the ball on a jump to jumpTargetPos, run by
 * JumpingState and ended by EndJumping, while Draw shows a target marker.
 */
using UnityEngine;
using Rewired;

public sealed class BrambleBall : BallGrabObj
{
	private const int ANIMS_FLASHING			= 1;

	private const int ANIMS_TARGET				= 2;

	// class flag of the walls an egg lands on without bursting (the spiky ones)
	private const int WALL_FLAG_BRAMBLEBALL = EditObj.CLASS_FLAG_SPIKES;

	/// <summary>
	/// Compared with currentStateTime: an idle ball forgets lastSpitterObj after lastSpitterTime.
	/// spitFlyFastTime ends the spat state and is rewritten by every Launch; because it is static,
	/// the latest launch sets it for every bramble ball.
	/// </summary>
	private static float lastSpitterTime = 500;
	private static float spitFlyFastTime = 800;
	private static float spinSpeed = 0.1f;
	private static float brambleBallLifetime;
	
	public static SpriteSheet		spriteSheet					= null;

	public static SpriteSheet		playerSheet					= null;

	private static float ballScale = 2.0f;

	/// <summary>
	/// While the countdown runs, the flashing animation speed is interpolated from the start value
	/// to the end value by elapsed time over the explodeTimer delay.
	/// </summary>
	static float startBlinkPlaySpeed = 0.25f;
	static float endBlinkPlaySpeed = 2.0f;
	
	private static SpriteAnimShared[]	spriteAnimShared			= null;

	public float playSpeed = 1.0f;

	private float lifeTime;
	private float explodeStateTime;
	
	private bool fallDownSound;
	
	DelayTimer trailChunkTimer = new DelayTimer(50);
	
	public const int				objMax						= 200;
	
	public static BrambleBall[]			objList						= null;
	
	public Vec2 originalPos = new Vec2(0);
	public Vec2 originalVel = new Vec2(0);
	
	public bool				explodeOn;
	/// <summary>
	/// explodeTimer is the countdown from rest to explosion; while it runs, blinkTimer toggles
	/// blinkOn every 300 units.
	/// </summary>
	DelayTimer				explodeTimer			= new DelayTimer( 3000 );
	DelayTimer				blinkTimer				= new DelayTimer( 300 );
	bool					blinkOn					= true;
	
	/// <summary>
	/// Separate animation drawn at jumpTargetPos during jumps; JumpingState updates it.
	/// </summary>
	SpriteAnim				targetAnim;
	
	static int nextAnimFrame = 0;
	
	Vec2 forwardVec = new Vec2(0);

	public BrambleBall()
	{
	    suckableBall = true;

		suckInSpeedMax = 0.4f;
		suckInSpeedMaxSquared = suckInSpeedMax * suckInSpeedMax;

		if( MidGame.IsTablet() )
		{
			ballScale = (BallObj.ballScaleOrig + Player.tabletExtraScale);
		}
		

		anims = new SpriteAnim[13];
		
		spriteAnimShared = new SpriteAnimShared[13];


		cellWidth 		= 32;
		cellHeight 		= 32;
		
		hitWidthHalf 	= 30;
		hitHeightHalf 	= hitWidthHalf;
		
		flySpeed = 0.25f;

		spitSpeed = 0.8f;

		classType = PigGameObj.BRAMBLEBALL;
		
		doesFastDamage = true;
		doesAnySpeedDamage = true;
		
		bounceEnergy = 0.2f;
		
		kf = 0.0006f;
		attackDamageType = DamageInfo.DAMAGE_TYPE_BUMP;
	}

	public override float GetMyBallScale()
	{
		// A captured ball with an owner uses ballScale times capturedScaleMod; SetState reapplies
		// this on every state change.
		if( currentState == STATE_CAPTURED && specialOwnerObj != null )
		{
			return ballScale * capturedScaleMod;
		}
		else
		{
			return ballScale;
		}
	}


	public static void StaticLoad()
	{
		if( spriteSheet == null )
		{
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		
		if( playerSheet == null )
		{
			playerSheet = new SpriteSheet("data/playeranims.png");
		}
	
		// The pool is built, and every slot marked deleted, only on the first call; later calls
		// leave live balls alone.
		if( objList == null )
		{
			objList = new BrambleBall[objMax];

			for( int i=0; i<objList.Length; i++ )
			{
				objList[i] = new BrambleBall();
				objList[i].LoadContent();
			}
		
			for( int i=0; i<objList.Length; i++ )
			{
				objList[i].SetDeleted();
			}
		}
	}
	
	public override bool DamageHit( DamageInfo damageInfo )
	{
		// Only positive damage counts. Explosion damage always returns true, while player boost or
		// bump damage returns true only while explodeOn is set; everything else returns false.
		if( damageInfo.damageAmount > 0 && damageInfo.HasDamage( DamageInfo.DAMAGE_TYPE_PLAYER_BOOST | DamageInfo.DAMAGE_TYPE_EXPLOSION | DamageInfo.DAMAGE_TYPE_BUMP ) == true )
		{
			if( damageInfo.HasDamage(DamageInfo.DAMAGE_TYPE_EXPLOSION) == true )
			{
				return true;
			}
			else if( damageInfo.HasDamage( DamageInfo.DAMAGE_TYPE_PLAYER_BOOST | DamageInfo.DAMAGE_TYPE_BUMP ) == true && explodeOn == true )
			{
				return true;
			}
		}
		
		return false;
	}
     

	public override void LoadContent()
	{
      	int gridEnd = 32;

        // Anims 0 and 1 (ANIMS_FLASHING) come from the level sheet and anim 2 (ANIMS_TARGET) from
        // the player sheet, each with rowEnd and columnEnd of 32.
        InitAnim( 0, true, gridEnd, gridEnd, new Point(9,0), 1 );
       InitAnim( 1, true, gridEnd, gridEnd, new Point(9,1), 1 );

       InitAnimPlayer( 2, true, gridEnd, gridEnd, new Point(0,21), 2 );


        PlayAnim( 0, playSpeed );

	   // targetAnim is a separate instance, so it plays regardless of which animation is current.
	   targetAnim = PlayAnimExternal( 2, 1 );

        pos.x = 600.0f;
        pos.y = 600.0f;
		
		scale.set( GetMyBallScale() );
		origin.set( 0.5f );
	}


	public override void SetState( int newState )
	{
		int oldState = currentState;
	
		// Leaving STATE_JUMPING for another state zeroes kl, turns collision back on and restores
		// flySpeed to initialFlySpeed. The comparison uses currentState before it changes.
		switch( oldState )
		{
			case STATE_JUMPING :
				if( newState != currentState )
				{
					kl = 0;
			
					CollOn( true );
			
					flySpeed = initialFlySpeed;
				}
			break;
			
			default :
			break;
		}

		currentStateTime = 0;
		currentState = newState;
		
		// Scale is recomputed because captured balls use a different scale.
		scale.set( GetMyBallScale() );
		
		switch( currentState )
		{
			case STATE_CAPTURED :
				
				// Collision is turned off only when there is no eater; speed, velocity and spitter
				// are cleared either way.
				if( eaterPlayer == null )
				{
					CollOn( false );
				}
		
				lastSpitterObj = null;

				currSpeed = 0;
				
				vel.set( 0 );
				
				if( eaterPlayer == null )
				{
					CollOn( false );
				}
			break;
				
			case STATE_JUMPING:
				angleTarget = 0;
				
				// kj starts at jumpSpeedZStart, CalculateJumpInfo runs, kl is clamped to 0 or
				// above, and the sprite is mirrored to face the horizontal direction of travel.
				kj = jumpSpeedZStart;
                
             		CalculateJumpInfo();
            		
          		if (kl < 0)
                {
                    kl = 0;
                }

			
				if( vel.x < 0 )
				{
					scale.x = -UnityEngine.Mathf.Abs(scale.x);
				}
		        else if( vel.x >= 0 )
				{
					scale.x = UnityEngine.Mathf.Abs(scale.x);
				}
		    	break;
				
		  case STATE_SPIT :
				
				CollOn( true );
								
				// If the ball may not be spat forward, it is placed at the eater (when there is
				// one) and its velocity is reversed at a tenth: (0.8, 0) becomes (-0.08, 0).
				if( canSpitForward == false )
				{
					if( eaterPlayer != null )
					{
						pos.set( eaterPlayer.pos );
					}
				
					kh.set( pos );
					
					float backSpeed = -0.1f;

					vel.multiply( backSpeed );
				}

		    	break;

		  case STATE_IDLE :
				
				CollOn( true );

		    	break;
		}
	}

	public static BrambleBall LaunchObj( float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj )
	{
		// Nothing is recycled here: null comes back when no deleted slot is accepted by the level.
		for( int i=0; i<objList.Length; i++ )
		{
			if( objList[i].Deleted() == true )
			{
				if( MidGame.CurrentLevel().GetNewBallObj( objList[i] ) >= 0 )
				{
					objList[i].Launch( spawnPosX, spawnPosY, newAngle, newDirX, newDirY, spit, newSpecialAttr, newSpitterObj );

					return objList[i];
				}
			}
		}
		
		return null;
	}

	public override void WarpReset()
	{
		base.WarpReset();
		
		// A warped ball loses any running countdown and goes back to animation 0.
		ResetExplodeTimer();
	}

	private void ResetExplodeTimer()
	{
		explodeOn = false;
		explodeTimer.reset();
		explodeStateTime = 0;
		
		PlayAnim( 0, playSpeed );
	}
	
	public override void LaunchByPillbug( Vec2 newJumpTarget )
	{
		jumpTargetPos.set( newJumpTarget );
	
		// Starts the countdown at once. madeByPillBug makes EndJumping explode the ball on landing
		// and makes Update delay the explosion while kl is above 0.
		SetState( STATE_JUMPING );
		
		StartExplodeTimer();
		
		madeByPillBug = true;
	}
	
	public void LaunchByOctopus( Vec2 newJumpTarget )
	{
		jumpTargetPos.set( newJumpTarget ); 
		// Same jump, but without the countdown or the pillbug flag.
		SetState( STATE_JUMPING );
	}


	public void Launch( float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj )
	{
		// ResetExplodeTimer also restores animation 0; blinkOn is then forced off.
		ResetExplodeTimer();
		
		blinkTimer.reset();
		blinkOn = false;
		
		explodeStateTime = 0;
		
		fallDownSound = false;

		partType = -1;
		
		specialAttribute = 52;

		pos.set( spawnPosX, spawnPosY );
		
		Spawn();

		Scale( GetMyBallScale() );

		kh.set( pos );

		// Random starting rotation between 0 and 360.
		angle = (float)CalnoLioBase.Rand.NextDouble() * 360.0f;

		collRect.FindCollRect( spawnPosX, spawnPosY, hitWidthHalf, hitHeightHalf );
		UpdateCollExtents();
		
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
		
		SetAnimFrame( nextAnimFrame );
		
		nextAnimFrame++;
		
		if( nextAnimFrame >= currentAnim.NumFrames() )
		{
			nextAnimFrame = 0;
		}
		
		// Fresh lifetime; Update counts it down only while it is positive.
		lifeTime = brambleBallLifetime;
		
		lastSpitterObj = newSpitterObj;
		originalSpitterObj = newSpitterObj;
		
		eaterPlayer = null;
		lastEaterPlayer = null;
		
		// Keeps the launch position and velocity as they stand after SetState.
		originalPos.set( pos );
		originalVel.set( vel );
	

		PlayAnim( 0, playSpeed );
		
		// A ball spat by a player stays in the spat state for 400 units; balls from any other
		// spitter stay for 150.
		if( newSpitterObj != null && newSpitterObj.isPlayer() == true )
		{
			spitFlyFastTime = 400.0f;
		}
		else
		{
			spitFlyFastTime = 150.0f;
		}
	}

	void InitAnim( int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames )
	{
		anims[newAnimIndex] = new SpriteAnim( spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame );
		
		// Store shared animation information
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}
	
	
	void InitAnimPlayer( int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames )
	{
		anims[newAnimIndex] = new SpriteAnim( spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, playerSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame );
		
		// Store shared animation information
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}


	public override bool FavoriteGoalTypeInUse( Player playerObj )
	{
		return (MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_EIGHT_BALL);
	}

	public override bool EatenByPig( Player newEaterPlayer )
	{
		if( base.EatenByPig( newEaterPlayer ) == true )
		{
			// A successful eat gives the ball the eater's player number.
			playerNum = eaterPlayer.playerNum;

			return true;
		}
		
		return false;
	}
	
	public override void SpitBall( float newDirX, float newDirY, PigGameObj spitterObj, bool spitFromAttacked )
	{
		base.SpitBall( newDirX, newDirY, spitterObj, spitFromAttacked );
		
		// Each spit refills the lifetime.
		lifeTime = brambleBallLifetime;
	}


	public override bool CanShootInsideObj( PigGameObj hitBlock )
	{
		// True only for the BIGEATBLOCK class or breakable blocks.
		if( hitBlock.classType == PigGameObj.BIGEATBLOCK || hitBlock.breakable == true )
		{
			return true;
		}
		
		return false;
	}
	
	public override bool DamageWall( PigGameObj hitBlock, Vec2 hitNormal )
	{
		return base.DamageWall( hitBlock, hitNormal );
	}

	public void StartExplodeTimer()
	{
		// Does nothing while a countdown is already running, so Update can call it on every frame
		// at rest without restarting the timer.
		if( explodeOn == false )
		{
			explodeOn = true;
			
			explodeTimer.reset();
			
			blinkTimer.reset();
			blinkOn = true;
			
			explodeStateTime = 0;
			
			PlayAnim( ANIMS_FLASHING, playSpeed );
		}
	}
	
	public override bool Explode( PigGameObj hitObj )
	{
		// Only a live ball explodes; once SetDeleted has run, further calls return false.
		if( deleted == false )
		{
			if( OnScreen() == true )
			{
				PlaySoundRand( MidGame.BIG_EXPLODE_SOUND1, 2 );
			}
			
			// A captured ball is detached from its eater first.
			if( eaterPlayer != null )
			{
				eaterPlayer.DisconnectCapturedBall();
			}

			// FxInfoPack.staticPack is one shared static setup, so it is cleared before each
			// burst: six spreading chunks, then one flash at the ball that scales from 4 to 0.
			FxInfoPack.staticPack.Clear();

			FxInfoPack.staticPack.startPos.set( pos );
			
			FxInfoPack.staticPack.spawnRangeX = 16;
			FxInfoPack.staticPack.spawnRangeY = 16;

			FxInfoPack.staticPack.speedAdd = 0.3f;
			FxInfoPack.staticPack.speedMin = 0.1f;
			FxInfoPack.staticPack.decelSpeed = 0.0005f;
	
			FxInfoPack.staticPack.launchAngleRange = 360;
			
			FxInfoPack.staticPack.spinSpeedAdd = 0.3f;
			FxInfoPack.staticPack.spinSpeedMin = 0.4f;
			FxInfoPack.staticPack.decelSpeedSpin = 0.001f;

			FxInfoPack.staticPack.newIdleAnimIndex = FxChunksGeneral.ANIMS_BRAMBLE_CHUNKS;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.randomizeFrame = true;
			
			FxInfoPack.staticPack.startScale = 3.0f;
			FxInfoPack.staticPack.endScale = 2.0f;

			FxInfoPack.staticPack.lifetime = 1500;
			
			FxChunksGeneral.LaunchGroupSpread( 6 );


			FxInfoPack.staticPack.Clear();

			FxInfoPack.staticPack.startPos.set( pos );
			
			FxInfoPack.staticPack.newIdleAnimIndex = 0;
			
			FxInfoPack.staticPack.newLoopingAnim = false;
			
			FxInfoPack.staticPack.startScale = 4;
			FxInfoPack.staticPack.endScale = 0;
			
			FlashObj.LaunchGroupSpread( 1 );
			
		
			// The brambles are spawned before SetDeleted, while pos is still the explosion point.
			LaunchNewBrambles();

			SetDeleted();

			return true;
		}
		
		return false;
	}

	public void LaunchNewBrambles()
	{
		int bstate = 0;

		WallBrambles newWall = WallBrambles.LaunchObj( pos, bstate );
		
		if( newWall !=  null )
		{
			// Both coordinates are snapped to MidGame.gridSize before the wall starts growing.
			newWall.pos.x = PigGameObj.FloatSnapToGrid( pos.x, MidGame.gridSize, 0 );
			newWall.pos.y = PigGameObj.FloatSnapToGrid( pos.y, MidGame.gridSize, 0 );

			newWall.SetState( WallBrambles.STATE_GROWING );
		}
	}


	public override bool EndJumping()
	{
		kh.set( pos );
	
		// Start and end are both pos, so the wall query tests only the landing point.
		lineStartPos.set( pos );
		lineEndPos.set( pos );
		
		PigGameBase.debugDraw.DrawLine( lineStartPos, lineEndPos, 1.0f, 1.0f, 1.0f );
	
		PigGameObj blockObj = MidGame.CurrentLevel().LineHitWallObjs4( lineStartPos, lineEndPos, EditObj.COLL_FLAG_SOLID, -1, -1, -1 );
		
		// Landing on a solid wall with the spikes class flag skips the explosion. Otherwise a
		// pillbug-launched ball explodes, and EndJumping returns at once.
		if( blockObj != null && ((blockObj.classFlags & WALL_FLAG_BRAMBLEBALL) != 0) )
		{
		}
		else if( madeByPillBug == true )
		{		
			if( Explode( null ) == true )
			{
				return true;
			}
		}
		
		// A surviving ball lands idle; if a warpPlayer is waiting, the ball is handed to it and
		// the link is cleared.
		if( deleted == false )
		{
			ClearJumpTarget();
			
			kl = 0;
			
			SetState(STATE_IDLE);
			
			if( warpPlayer != null )
			{
				warpPlayer.EatThisBall( this );
				
				warpPlayer = null;
			}
		}

		return true;
	}
	
	public override void JumpingState( FrameTime frameTime )
	{
		float adjStep = frameTime.GetStep();
		
		targetAnim.Update( frameTime );

		// Each step adds kk to kj and kj to kl. The whistle plays the first time kj drops below
		// -0.05, since only Launch resets fallDownSound, and the jump ends when kl goes below 0.
		kj += kk * adjStep;
		kl += kj * adjStep;
		
		if( kj <= 0.05f && kj > 0 )
		{
		}
		else if( kj <= 0 && kj >= -0.05f )
		{
		}
		else if( kj < -0.05f && fallDownSound == false )
		{
			fallDownSound = true;
			
			PlaySoundRand( MidGame.FALL_WHISTLE1_SOUND, 2 );
		}
		

		if( kl < 0 )
		{
			EndJumping();
		}
	}

	public override void Update( FrameTime frameTime )
	{
		float adjStep = frameTime.GetStep() * lm;
		
		// State time and spin advance even outside gameplay; everything else waits for gameplay or
		// a menu-goal level.
		currentStateTime += adjStep;
		
		angle += adjStep * spinSpeed;
		
		if (MidGame.staticMidGame.LevelGameplayRunning() || MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_MENU)
		{
			if( explodeOn == true )
			{
				blinkTimer.update( adjStep );

				if( blinkTimer.isReady() == true )
				{
					blinkTimer.reset();

					blinkOn = !blinkOn;
				}

				// The countdown does not advance during a jump. When it expires, a pillbug ball
				// with kl above 0 waits another full delay; any other ball explodes, and Update
				// returns without calling base.Update.
				if( isJumping() == false )
				{
					explodeTimer.update( adjStep );

					if( explodeTimer.isReady() == true )
					{
						if( madeByPillBug == true && kl > 0 )
						{
							explodeTimer.reset();
						}
						else
						{
							Explode( null );
							
							return;
						}
					}
				}
				
				explodeStateTime += adjStep;
				
				// With the 3000 delay, at explodeStateTime 1500 the fraction is 0.5 and the
				// animation speed is 1.125, halfway between 0.25 and 2.0.
				float blinkSpeedPercent = explodeStateTime / explodeTimer.Delay();
				
				float newAnimSpeed = MathHelp.Lerp( startBlinkPlaySpeed, endBlinkPlaySpeed, blinkSpeedPercent );

				SetPlaySpeed( newAnimSpeed );
			}		
			
			
			// kh is set before the move, so it holds the position from before this frame.
			kh.set( pos );


		    pos.add( adjStep * vel.x, adjStep * vel.y );

			// Speed is measured after moving and before the state rules change it.
			currSpeed = vel.length();

			switch( currentState )
			{
			  case STATE_SPIT:
					if( currentStateTime > spitFlyFastTime )
					{
						SetState( STATE_IDLE );
					}
					
					// Spat speed is capped at bigSpitSpeed plus spitterSpeed.
					if( currSpeed > bigSpitSpeed + spitterSpeed )
					{
						currSpeed = bigSpitSpeed + spitterSpeed;
						
						vel.normalize();
						vel.multiply( currSpeed );
					}
			    	break;
			 
			   case STATE_JUMPING:
					// Each axis is clamped to jumpTargetPos in its direction of travel, so the
					// ball cannot pass the target.
					if( vel.x > 0 && pos.x > jumpTargetPos.x )
					{
						pos.x = jumpTargetPos.x;
					}
					else if( vel.x < 0 && pos.x < jumpTargetPos.x )
					{
						pos.x = jumpTargetPos.x;
					}
					
					if( vel.y > 0 && pos.y > jumpTargetPos.y )
					{
						pos.y = jumpTargetPos.y;
					}
					else if( vel.y < 0 && pos.y < jumpTargetPos.y )
					{
						pos.y = jumpTargetPos.y;
					}
					
		  			break;
				
			  case STATE_IDLE:
			
					if( currentStateTime > lastSpitterTime )
					{
						lastSpitterObj = null;
					}
					
					// Above flySpeed the ball decays by kf and is capped at bigSpitSpeed; at or
					// below flySpeed a fixed 0.0001 magnitude is used instead.
					if( currSpeed > flySpeed )
					{
				    	currSpeed = MathHelp.Decel( currSpeed, adjStep, kf );
				    	
						if( currSpeed > bigSpitSpeed )
						{
							currSpeed = bigSpitSpeed;
						}

						vel.normalize();
						vel.multiply( currSpeed );
					}
					else
					{
						float finishSlowDownMag = 0.0001f;
						
				    	currSpeed = MathHelp.Decel( currSpeed, adjStep, finishSlowDownMag );

						vel.normalize();
						vel.multiply( currSpeed );
					}
				
					WatchBounds();
			    	break;
			}
			
			
			// At speed 0.001 or less, outside capture, the countdown starts (only once, per
			// StartExplodeTimer). In every other case it is reset, so moving again or being
			// captured cancels it.
			if( currSpeed <= 0.001f && currentState != STATE_CAPTURED )
			{
				StartExplodeTimer();
			}
			else
			{
				ResetExplodeTimer();
			}

			// Lifetime runs down only while the ball is neither captured nor jumping; when it
			// reaches zero the ball is deleted and flashes.
			if( deleted == false && 
					currentState != STATE_CAPTURED && 
					currentState != STATE_JUMPING &&
					lifeTime > 0 )
			{
				lifeTime -= adjStep;
				
				if( lifeTime <= 0 )
				{
					SetDeleted();
					MakeFlash();
				}
			}

			collRect.FindCollRect( pos.x, pos.y, hitWidthHalf, hitHeightHalf );
			UpdateCollExtentsNoAngle();
		}

		base.Update( frameTime );
	}
	
	
	public override void DrawShadow()
	{
		// Draw adds its own dark copy during jumps, so the base shadow is skipped.
		if( currentState != STATE_JUMPING )
		{
			base.DrawShadow();
		}
	}
	
	public override void Draw()
	{
		if( currentState == STATE_JUMPING )
		{
			// The target marker is drawn twice at jumpTargetPos: at normal scale and full alpha,
			// and at double scale and half alpha, turning at -0.2 and 0.5 times the ball angle.
			// Then a black half-alpha copy is drawn at pos, and the ball at the position and scale
			// PrepScrapDrawVecsCamera derives from kl.
			PigGameObj.scrapDrawVec2.set( scale );
			
			targetAnim.Draw( jumpTargetPos, angle * -0.2f, origin, PigGameObj.scrapDrawVec2, 1.0f, 1.0f, 1.0f, 1.0f );
						
			PigGameObj.scrapDrawVec2.multiply(2);
			
			targetAnim.Draw( jumpTargetPos, angle * 0.5f, origin, PigGameObj.scrapDrawVec2, 1.0f, 1.0f, 1.0f, 0.5f );
						
			currentAnim.Draw( pos, angle, origin, scale, 0.0f, 0.0f, 0.0f, 0.5f );

			PigGameObj.PrepScrapDrawVecsCamera( pos, kl, scale, kl );
			currentAnim.Draw( PigGameObj.scrapDrawVec1, angle, origin, PigGameObj.scrapDrawVec2, color );
		}
		else
		{
			float oldScaleX = scale.x;
			float oldScaleY = scale.y;
			
			// Past 0.66 of the countdown the ball is drawn one scale unit larger. Its scale is
			// restored after drawing, so the enlargement never stays in the stored scale.
			if( explodeTimer.percentDone() > 0.66f )
			{
				Scale( ballScale + 1 );
			}
			
			base.Draw();
			
			Scale( oldScaleX, oldScaleY );
		}
	}
}
