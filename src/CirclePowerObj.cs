/*
 * A roaming ring that moves around the play area and, while a player is inside it, fills either
 * that player's win timer or damage timer, depending on its circle type. Update runs an
 * idle/expanding/shrinking state machine that swings the radius between middle, maximum and
 * minimum sizes. Only the expanding and shrinking states move the ring, through MoveUpdate, which
 * bounces it off the screen margins. Every state change goes through SetState, which gives the
 * players new targets. RunCollision places per-player marker positions that Draw renders once and
 * clears, and these markers and the bounce counter are static, so all instances share them.
 */
using System;



public sealed class CirclePowerObj : AnimSpriteObj
    {               
        /// <summary>
        /// Animation indices. circleType is passed straight to PlayAnim, so CIRCLE_TYPE_GOOD (0)
        /// plays ANIMS_GOOD and CIRCLE_TYPE_DAMAGE (1) plays ANIMS_DEATH.
        /// </summary>
        public const int ANIMS_GOOD = 0;
        public const int ANIMS_DEATH = 1;
        public const int ANIMS_MAX = 2;
		public static int CIRCLE_TYPE_GOOD = 0;
		public static int CIRCLE_TYPE_DAMAGE = 1;
		
		public const float expandTime = 1000;
		
		private static float moveSpeed = 0.2f;
		/// <summary>
		/// Width of the random jitter added on bounces is 0.5 * 0.2 = 0.1. It is applied as Rand *
		/// 0.1 - 0.05, so each jitter lies in [-0.05, 0.05).
		/// </summary>
		private static float moveSpeedRand = 0.5f * moveSpeed;
		/// <summary>
		/// After a bounce there is an even chance that the whole velocity is scaled by this factor.
		/// </summary>
		private static float moveSpeedHighMod = 1.5f;
		
		/// <summary>
		/// One slot per player index, shared by every instance. RunCollision fills powerPos and
		/// sets powerDraw, and Draw renders the flagged slots and then clears the flags.
		/// </summary>
		private static Vec2[] powerDir = new Vec2[4];
		private static Vec2[] powerPos = new Vec2[4];
		
		private static bool[] powerDraw = new bool[4];
		
		/// <summary>
		/// Counts bounces across all instances. A damage circle that finds it at bounceCountAttack
		/// (20) or more resets it and steers toward a player.
		/// </summary>
		private static int bounceCount = 0;
		private static int bounceCountAttack = 20;
		
		/// <summary>
		/// Holds the animation frame during Draw, so stepping frames around the ring does not
		/// disturb normal playback.
		/// </summary>
		private int oldFrameValue;
		
		public const int STATE_IDLE = 0;
		public const int STATE_EXPANDING = 1;
		public const int STATE_SHRINKING = 2;
		
		public static SpriteAnimShared[] spriteAnimShared;	
		public static SpriteSheet spriteSheet;
		
		/// <summary>
		/// Distance per time step; MoveUpdate adds vel * step to pos.
		/// </summary>
		public Vec2 vel = new Vec2(0);
        

		public float playSpeed = 0.3f;
        public float sizeMod = 1;
        
        /// <summary>
        /// Ring rotation in degrees, advanced by circleSpin per step and wrapped below 360. Draw
        /// converts it to radians for the first ring point.
        /// </summary>
        private float circleAngle = 0;
        public float circleRadius = 200;
        public float circleRadiusSquared = 200;
        /// <summary>
        /// Radius limits in unscaled units. Every comparison multiplies them by sizeMod; for
        /// example, sizeMod 1.5 gives 150, 300 and 525.
        /// </summary>
        private float circleRadiusMax = 350;
        private float circleRadiusMiddle = 200;
        private float circleRadiusMin = 100;
        private float radiusSpeed = 0.05f;
        private float circleSpin = 0.05f;
        /// <summary>
        /// Time, in step units, that the ring rests at middle size before it randomly chooses to
        /// grow or shrink.
        /// </summary>
        private float idleTime = 1;
        
        private Vec2 nextPos = new Vec2();
        private Vec2 oldPos = new Vec2();
		
		private int circleType = CIRCLE_TYPE_GOOD;
		
		/// <summary>
		/// Only the first instance creates the shared animation array. Later instances reuse the
		/// SpriteAnimShared entries that InitAnim writes back.
		/// </summary>
		public CirclePowerObj()
		{
			anims = new SpriteAnim[ANIMS_MAX];
			if( spriteAnimShared == null)
			{
				spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
			}

            cellWidth = 16;
            cellHeight = 16;
            hitWidthHalf = 8;
            hitHeightHalf = 8;
		}
		
		/// <summary>
		/// Changes the type and immediately restarts the matching animation at speed 1, because the
		/// type doubles as the animation index.
		/// </summary>
		public void SetCircleType( int newCircleType)
		{
			circleType = newCircleType;
			
			PlayAnim( circleType, 1);
		}

        /// <summary>
        /// Each state change restarts the state clock, gives every active player a new target
        /// within half the current radius, and restarts the animation.
        /// </summary>
        public override void SetState(int newState)
        {
            currentState = newState;
            currentStateTime = 0;

            RandomizeTargetPos();

            PlayAnim( circleType, 1);
        }
        
        public static void LoadTextures()
        {
        }
        
        public static void StaticLoad()
        {
            if (spriteSheet == null)
            {
                spriteSheet = new SpriteSheet( "data/levelobjs.png");
            }
        }
        
        /// <summary>
        /// Builds one animation and writes its shared data back to the static table. The first call
        /// creates that data, and later instances pass the stored entry in.
        /// </summary>
        private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames )
        {
            anims[newAnimIndex] = new SpriteAnim(
            	spriteAnimShared[newAnimIndex],
            	newAnimIndex,
            	newLooping,
            	spriteSheet,
            	cellWidth, cellHeight,
            	0, rowEnd,
            	columnEnd,
            	startFrame, frames,
            	animTimePerFrame);
            	
            spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
        }
 
        /// <summary>
        /// Returns the ring to middle size and centres it horizontally and vertically, shifted up
        /// by the letterbox offset. It keeps the current direction but renormalizes the speed to
        /// moveSpeed.
        /// </summary>
        public void reset()
        {
            Spawn();

            circleRadius = circleRadiusMiddle * sizeMod;
            circleRadiusSquared = circleRadius * circleRadius;
            
            pos.set( CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f -
            	MidGame.letterboxYHalf );
            
            // A zero vector has no direction to normalize, so a fixed default built from moveSpeed
            // is used instead.
            if( vel.isZero() == false)
            {
	            vel.normalize();
	            vel.multiply( moveSpeed);
            }
            else
            {
            	vel.set( moveSpeed);
            }
        }
        
        /// <summary>
        /// Only the direction of newVel is kept; the magnitude is always replaced by moveSpeed,
        /// with the same zero-vector fallback as reset.
        /// </summary>
        public void SetVelocity( Vec2 newVel)
        {
        	vel.set( newVel);
        	
        	if( vel.isZero() == false)
            {
	            vel.normalize();
	            vel.multiply( moveSpeed);
            }
            else
            {
            	vel.set( moveSpeed);
            }
		}

        /// <summary>
        /// Loads the shared sheet, builds both animations and seeds the shared marker positions.
        /// The marker vectors are allocated once but re-seeded on every call.
        /// </summary>
        public override void LoadContent()
        {
            StaticLoad();

            int cardinalEndY = 32;
            int cardinalEndX = 32;
            
            InitAnim( ANIMS_GOOD, true, cardinalEndY, cardinalEndX, new Point(4, 29), 9);
			InitAnim( ANIMS_DEATH, true, cardinalEndY, cardinalEndX, new Point(28, 3), 4);
			
			PlayAnim( circleType, playSpeed);

            pos.x = 600;
            pos.y = 600;

			scale.set( 2);
			
			nextPos.set( pos);
		    oldPos.set( pos);
			
			origin.set( 0.5f);
			
			if( powerPos[0] == null)
			{
				for( int i = 0; i < powerPos.Length; i++)
				{
					powerPos[i] = new Vec2(0);
					powerDir[i] = new Vec2(0);
				}
			}
			
			// Places the four markers on unit vectors a quarter turn apart: 0, 90, 180 and 270
			// degrees, expressed in radians.
			float ang = 0;
			for( int i = 0; i < powerPos.Length; i++)
			{
				powerPos[i].set( 1, 0);
				MathHelp.RotateVector( powerPos[i], ang);
				
				ang += (float)(Math.PI * 0.5);
			}
        }
        
        /// <summary>
        /// Tests each live, collidable player as a point of radius 1 against the ring's circle. The
        /// loop index i also serves as the marker slot for that player.
        /// </summary>
        private void RunCollision()
        {
        	MidGame midGame = MidGame.staticMidGame;
        	
        	Player[] playerList = midGame.playerList;
			
			{
				for( int i = 0; i < playerList.Length; i++)
				{
					Player player = playerList[i];
					
					if( player != null &&
						player.CollOn() &&
						player.Deleted() == false &&
						CollHelp.CircleCircleHit( pos, circleRadius,
						player.pos, 1, true))
					{
						// The marker starts at pos plus powerDir scaled by the radius and is
						// blended toward the player by the timer's completion fraction, so at 0.5
						// it sits halfway between.
						if( circleType == CIRCLE_TYPE_GOOD)
						{
							player.UpdateWinAccumulateTimer( midGame.frameTime);

							player.winAccumulateTimer.percentDone();
							
							PigGameObj.scrapVec1.set( powerDir[i]);
							PigGameObj.scrapVec1.multiply( circleRadius);
							PigGameObj.scrapVec1.add( pos);
							PigGameObj.scrapVec1.lerp( player.pos, player.winAccumulateTimer.percentDone());
							powerPos[i].set( PigGameObj.scrapVec1);
							powerDraw[i] = true;
						}
						else
						if( circleType == CIRCLE_TYPE_DAMAGE)
						{
							player.UpdateDamageAccumulateTimer( midGame.frameTime);
							
							player.damageAccumulateTimer.percentDone();
							
							PigGameObj.scrapVec1.set( powerDir[i]);
							PigGameObj.scrapVec1.multiply( circleRadius);
							PigGameObj.scrapVec1.add( pos);
							PigGameObj.scrapVec1.lerp( player.pos, player.damageAccumulateTimer.percentDone());
							powerPos[i].set( PigGameObj.scrapVec1);
							powerDraw[i] = true;
						}
					}
				}
			}
        }     
    
    /// <summary>
    /// Called from SetState, so players pick a fresh target on every size change.
    /// </summary>
    private void RandomizeTargetPos()
    {
		Player[] playerList = MidGame.staticMidGame.playerList;
		int playerListLength = playerList.Length;
		
		Player player;
		
		for( int i = 0; i < playerListLength; i++)
		{
			player = playerList[i];
			
    		if( player != null &&
    			player.CollOn() &&
    			player.Deleted() == false)
    		{
    			player.RandomizeTargetPos( circleRadius * 0.5f);
			}
		}
	}
	
	/// <summary>
	/// Integrates position, then reflects velocity off margins inset by the scaled minimum radius;
	/// the bottom margin also subtracts the letterbox offset. A wall only triggers while vel points
	/// into it, so a ring that is still past the edge after a bounce is not flipped back.
	/// </summary>
	private void MoveUpdate( float timestep)
        {
        	pos.x += vel.x * timestep;
        	pos.y += vel.y * timestep;
        	
        	int bounceBackIndex = 0;
        	
        	bool bounced = false;
        	
        	if( pos.x > CalnoLioBase.GameWidth / PigGameBase.camera2D.zoom -
        		circleRadiusMin * sizeMod && vel.x > 0)
        	{
				// The bounced axis gets a fresh speed of moveSpeed ± 0.05 away from the wall, for
				// example -0.25 to -0.15 at the right edge. The other axis only gains jitter.
				vel.x = -moveSpeed + (float)CalnoLioBase.Rand.NextDouble() * moveSpeedRand -
					moveSpeedRand * 0.5f;
				
				vel.y += (float)CalnoLioBase.Rand.NextDouble() * moveSpeedRand -
					moveSpeedRand * 0.5f;
        		
        		bounceCount++;
        		
        		bounced = true;
        	}
        	else
        	if( pos.x < circleRadiusMin * sizeMod && vel.x < 0)
        	{
				vel.x = moveSpeed + (float)CalnoLioBase.Rand.NextDouble() * moveSpeedRand -
					moveSpeedRand * 0.5f;
				
				vel.y += (float)CalnoLioBase.Rand.NextDouble() * moveSpeedRand -
					moveSpeedRand * 0.5f;
        		
        		bounceCount++;
        		
        		bounced = true;
        	}
        	
        	if( pos.y > CalnoLioBase.GameHeight / PigGameBase.camera2D.zoom -
        		MidGame.letterboxYHalf - circleRadiusMin * sizeMod && vel.y > 0)
        	{
				vel.x += (float)CalnoLioBase.Rand.NextDouble() * moveSpeedRand -
					moveSpeedRand * 0.5f;
					
				vel.y = -moveSpeed + (float)CalnoLioBase.Rand.NextDouble() * moveSpeedRand -
					moveSpeedRand * 0.5f;
				
        		bounceCount++;
        		
        		bounced = true;
        	}
        	else
        	if( pos.y < circleRadiusMin * sizeMod && vel.y < 0)
        	{
				vel.x += (float)CalnoLioBase.Rand.NextDouble() * moveSpeedRand -
					moveSpeedRand * 0.5f;
					
				vel.y = moveSpeed + (float)CalnoLioBase.Rand.NextDouble() * moveSpeedRand -
					moveSpeedRand * 0.5f;
				
        		bounceCount++;
        		
        		bounced = true;
        	}
        	
        	// The 1.5x boost scales both axes after any bounce in this step, including a step that
        	// bounced on both axes.
        	if( bounced && CalnoLioBase.Rand.NextDouble() > 0.5f)
        	{
	        	vel.multiply( moveSpeedHighMod);
        	}
        	
        	// Damage circles periodically aim at playerList[bounceBackIndex], which stays 0 here,
        	// at a speed of moveSpeed ± 0.05. If that player sits exactly on pos, the velocity is
        	// left unchanged.
        	if( circleType == CIRCLE_TYPE_DAMAGE &&
        		bounceCount >= bounceCountAttack)
        	{
        		bounceCount = 0;
        		
        		PigGameObj.scrapVec1.set( MidGame.staticMidGame.playerList[bounceBackIndex].pos);
        		PigGameObj.scrapVec1.subtract( pos);
        		
        		if( PigGameObj.scrapVec1.isZero() == false)
        		{
	        		PigGameObj.scrapVec1.normalize();
	        		vel.set( PigGameObj.scrapVec1);
	        		vel.multiply( moveSpeed + (float)CalnoLioBase.Rand.NextDouble() * moveSpeedRand -
					moveSpeedRand * 0.5f);
        		}
        	}
        }
        
        /// <summary>
        /// State time always advances, but collision, spin and the size state machine run only
        /// while level gameplay is running.
        /// </summary>
        public override void Update(FrameTime frameTime)
        {
        	base.Update( frameTime);
        	
            float lmStep = frameTime.GetStep() * lm;
            
            float prevPhysStateTime = currentStateTime;
            
            currentStateTime += lmStep;
            
            if( MidGame.staticMidGame.LevelGameplayRunning() )
            {
	            RunCollision();
	            
	            circleAngle += circleSpin * lmStep;
	            if( circleAngle > 360)
	            {
	            	circleAngle -= 360;
	            }
	            
	            // Size cycle with sizeMod 1: the ring idles at 200. Expanding grows it by 0.05 per
	            // step to 350, then it shrinks back through 200 to idle. Shrinking from idle goes
	            // down to 100, then it expands back to 200. Each 150-unit leg takes 3000 step
	            // units.
	            switch( currentState)
	            {
	            	case STATE_IDLE:
	            		if( currentStateTime > idleTime)
	            		{
	            			if( CalnoLioBase.Rand.NextDouble() > 0.5f)
	            			{
	            				SetState( STATE_EXPANDING);
	            			}
	            			else
	            			{
	            				SetState( STATE_SHRINKING);
	            			}
	            		}
	            	break;
	            	
	            	case STATE_EXPANDING:
	            		MoveUpdate( lmStep);
	            		
	            		float prevRadius = circleRadius;
	            		
	            		circleRadius += radiusSpeed * lmStep;
	            		circleRadiusSquared = circleRadius * circleRadius;
	
	            		// The crossing test needs the previous radius to be below the middle.
	            		// Growing from the idle size of exactly 200 therefore does not stop at
	            		// once but runs on to the maximum.
	            		if( prevRadius < circleRadiusMiddle * sizeMod &&
	            			circleRadius >= circleRadiusMiddle * sizeMod)
	            		{
	            			circleRadius = circleRadiusMiddle * sizeMod;
	            			circleRadiusSquared = circleRadius * circleRadius;
	            			
	            			SetState( STATE_IDLE);
	            		}
	            		else
	            		if( circleRadius > circleRadiusMax * sizeMod)
	            		{
	            			circleRadius = circleRadiusMax * sizeMod;
	            			circleRadiusSquared = circleRadius * circleRadius;
	
	            			SetState( STATE_SHRINKING);
	            		}
	            	break;
	            	
	            	case STATE_SHRINKING:
	            		MoveUpdate( lmStep);
	            		
	            		// As in the expanding branch, this previous value is the radius itself,
	            		// already scaled, so the crossing test matches expanding for any sizeMod.
	            		float prevScaledRadius = circleRadius;
	            		
	            		circleRadius -= radiusSpeed * lmStep;
	            		circleRadiusSquared = circleRadius * circleRadius;
	
	            		if( prevScaledRadius > circleRadiusMiddle * sizeMod &&
	            			circleRadius <= circleRadiusMiddle * sizeMod)
	            		{
	            			circleRadius = circleRadiusMiddle * sizeMod;
	            			circleRadiusSquared = circleRadius * circleRadius;
	            			
	            			SetState( STATE_IDLE);
	            		}
	            		else
	            		if( circleRadius < circleRadiusMin * sizeMod)
	            		{
	            			circleRadius = circleRadiusMin * sizeMod;
	            			circleRadiusSquared = circleRadius * circleRadius;
	
	            			SetState( STATE_EXPANDING);
	            		}
	            	break;
	            }
	        }
		}
        
        /// <summary>
        /// Draws nothing once the level goal has been reached.
        /// </summary>
        public override void Draw()
        {
        	if( MidGame.CurrentLevel().levelGoalReached)
        	{
        		return;
        	}
        	
        	currentAnim.ClampFrameNum();

			int drawGroup = 0;

			// Draws the animation once at the centre, then 32 copies around the circumference.
			DrawSpriteAnimCamera( currentAnim, drawGroup);

			int numPoints = 32;
			
			float angleAdd = MathHelp.toRadians( 360f / numPoints);
			float ang = MathHelp.toRadians( circleAngle);
			
			// framePoss reaches 1 on the first point and 2 on the second, so the frame advances on
			// every second point, giving 16 steps over the 32 points.
			float frameAdd = 1;
			float framePoss = 0;
			
			oldFrameValue = currentAnim.currentFrameValue;

			for(	int i = 0 ;
					i < numPoints;
					i++)
			{
				PigGameObj.scrapDrawVec1.set( circleRadius, 0);
				
				MathHelp.RotateVector( PigGameObj.scrapDrawVec1, ang);
				
				PigGameObj.scrapDrawVec1.add( pos);
				
				currentAnim.Draw( PigGameObj.scrapDrawVec1, angle, origin, scale, color, drawGroup);
				
				ang += angleAdd;
				
				framePoss += frameAdd;
				if( framePoss > 1)
				{
					framePoss = 0;
					
					currentAnim.IncrementAnimationFrame();
				}
			}
			
			// Restores the frame saved before the ring loop.
			currentAnim.currentFrameValue = oldFrameValue;
			
			{
				// Every flag is cleared whether or not it was set, so a marker shows only if
				// RunCollision placed it since the last Draw.
				for( int i = 0; i < powerDraw.Length; i++)
				{
					if( powerDraw[ i])
					{
						currentAnim.Draw( powerPos[ i], angle, origin, scale, color, drawGroup);
					}
					
					powerDraw[ i] = false;
				}
			}
        }
    }
