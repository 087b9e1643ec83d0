/*
 * Runs a pooled shrimp enemy that crawls along one axis at a time, leaves oil drips and puddles,
 * and reacts to boosts, barf balls, other pillbugs and knock-ups. StaticLoad builds two fixed
 * pools, one for play and one for the editor, and LaunchObj hands out the first deleted instance
 * the level accepts, which Launch resets before choosing a starting seek state. Update saves the
 * last position into kh, moves by vel and runs the current state. WallTestAll, PlayerTestAll and
 * the hit callbacks push the shrimp back, damage it or redirect it through SetState, whose entry
 * code sets aimDir, speed and animation. New directions come from AimAtTargetPickState, which
 * reads the flags that collisions leave behind (lastHitPillBug, brokeBlock, lastNormalHit) and the
 * steering point lt, while knock-up and throw arcs are integrated in roofZ and end in
 * FallingLandCheck.
 */
using UnityEngine;
using System.IO;

using Rewired;

public sealed class TempuraShrimp : PillBugBase
{		
		
	/// <summary>
	/// Loaded once by StaticLoad and passed to every SpriteAnim built in LoadContent, so it must
	/// exist before any instance loads content.
	/// </summary>
	private static  SpriteSheet spriteSheet;
	private static SpriteAnimShared []spriteAnimShared;
	
		
	/// <summary>
	/// Indices into anims; ANIMS_MAX sizes the per-instance anims array and the static shared
	/// array.
	/// </summary>
	private const int ANIMS_SIDE = 0;
	private const int ANIMS_UP =1;
	private const int ANIMS_DOWN = 2;
	private const int ANIMS_BOOST_STUNNED = 3;
	private const int ANIMS_CLEANING = 4;
	private const int ANIMS_BARFED_ON = 5;
	private const int ANIMS_JUMPING = 6;
	private const int ANIMS_KNOCKED_UP = 7;
	
	private const int ANIMS_MAX = 8;

	
		/// <summary>
		/// Size of each pool. objList points at whichever pool was last selected by StaticLoad or
		/// LaunchObj.
		/// </summary>
		public const int objMax = 50;	
		static TempuraShrimp []objList;
		static TempuraShrimp []objListGame;
		static TempuraShrimp []objListEditor;		
		
		
	/// <summary>
	/// Durations compared against currentStateTime: playerHitTime gates STATE_FLY, stunnedTime ends
	/// STATE_STUNNED and also drives its animation-speed ramp, barfedOnTime leads into cleaning,
	/// and cleaningTime ends cleaning.
	/// </summary>
	private static float playerHitTime = 1000.0f;
	private static float stunnedTime = 5000.0f;
	private static float cleaningTime = 5000.0f;
	private static float barfedOnTime = 3500.0f;
	/// <summary>
	/// Minimum distance from the last puddle before MakeOilPuddleCheck lays another one.
	/// </summary>
	private static float puddleDist = 54.0f;
	
	/// <summary>
	/// Acceleration per unit of scaled time. From rest at accelDrive, reaching driveSpeed 0.25
	/// takes 0.25 / 0.0003, about 833 units.
	/// </summary>
	private static float accelDrive = 0.0003f;
	private static float accelAttack = 0.0009f;
	private static float defaultScale = 2.0f;
	private static float attackTargetRange = 64.0f;
	
	/// <summary>
	/// Range lerped over stunnedTime for the stunned animation's play speed.
	/// </summary>
	private float stunnedAnimSpeedStart = 0.1f;
	private float stunnedAnimSpeedEnd = 1.0f;
		
	/// <summary>
	/// Delay between turn attempts while seeking; STATE_FLY, STATE_PLAYER_HIT, Launch and
	/// successful turns re-arm lookForTurnTimer with it.
	/// </summary>
	private static float longTurnCheck = 700f;

	/// <summary>
	/// Most recent puddle launched, kept only for the distance test in MakeOilPuddleCheck; null
	/// means the next ready check always lays a puddle.
	/// </summary>
	WallOilPuddle lastPuddle;
	
	public float playSpeed = 1.0f;
	private DelayTimer sparkTimer = new DelayTimer(60f);
	private DelayTimer oilTimer = new DelayTimer(60f);
	private DelayTimer oilPuddleTimer = new DelayTimer(250f);
	private float decelMag = 0.0005f;
	
	/// <summary>
	/// Speed along aimDir. Each seek state's entry resets it to 0, so every direction change ramps
	/// up again from rest.
	/// </summary>
	private float currSpeed;
	private Vec2 pushVec = new Vec2();
	private Vec2 aimDir = new Vec2();
	private float aimAngle;
	float sparkRadius = 32f;
	float fireOfs = 40f;
	/// <summary>
	/// Unit normal of the last wall or pillbug contact. Launch zeroes it, and AimAtTargetPickState
	/// picks its branch on whether it is still zero.
	/// </summary>
	private Vec2 lastNormalHit = new Vec2();
	/// <summary>
	/// Launch sets this to 999999 so that the first wall hit is never counted as "close" to a
	/// previous one.
	/// </summary>
	private Vec2 lastPosHit = new Vec2(0);
	/// <summary>
	/// Squared radius, so hits within 100 units of the previous hit count as a repeat.
	/// </summary>
	float lastPosHitDistSquared = 10000.0f;
	/// <summary>
	/// Number of consecutive repeat hits near the same spot; CheckHitPosAndSeekNewTarget uses it to
	/// decide whether to pick a new steering point.
	/// </summary>
	int hitChanceSeekNewTarget = 0;
	
	bool playerIsTarget = false;
	/// <summary>
	/// When false, Update skips turn attempts while seeking. It is re-rolled only on a successful
	/// turn or on entering STATE_FLY or STATE_PLAYER_HIT.
	/// </summary>
	bool takesNextTurn = false;
	
	float turnTime = 1000f;
	
	bool boostStunned = false;
	
	private const int SUB_STATE_SEEKING = 0;
	private const int SUB_STATE_ATTACKING = 1;
	
	/// <summary>
	/// SetSubState switches flySpeed between driveSpeed and attackSpeed, and Update picks the
	/// acceleration from this value.
	/// </summary>
	int subState = SUB_STATE_SEEKING;

	private const int STATE_SEEKING = 401;
	private const int STATE_SEEK_RIGHT = 402;
	private const int STATE_SEEK_LEFT = 403;
	private const int STATE_SEEK_DOWN = 404;
	private const int STATE_SEEK_UP = 405;
	private const int STATE_BARFED_ON = 406;
	private const int STATE_KNOCKED_TO_CEILING = 407;
	private const int StateFallToCeiling = 408;
	private const int StateKnockedHigh = 409;
	private const int STATE_THROWN = 410;
	private const int STATE_FLY = 411;
	/// <summary>
	/// Aliases of base-class states, so the local switch statements can use them.
	/// </summary>
	private const int STATE_DELETING = PillBugBase.STATE_DELETED;
	private const int StateKnockedUp = PillBugBase.STATE_KNOCKED_UP;

	/// <summary>
	/// Height above the ground for arcs and drawing, stored in kl. Knock-up code clamps it at 0 and
	/// treats going below 0 as landing.
	/// </summary>
	private float roofZ { get { return kl; } set { kl = value; } }
	bool requestFloorTestAll;
	float subStateTimer = 0f;
	
	float	driveSpeed = 0.25f;
	float attackSpeed = 0.6f;

	DelayTimer targetTestTimer = new DelayTimer(500.0f);
	/// <summary>
	/// While seeking, CheckToAttack only runs once this is ready; AimAtTargetPickState also needs
	/// it ready before steering at the player.
	/// </summary>
	DelayTimer canAttackTimer = new DelayTimer(5000.0f);

	DelayTimer playerAcquiredTimer = new DelayTimer(3000.0f);
	
	DelayTimer lookForTurnTimer = new DelayTimer(longTurnCheck);
	
	/// <summary>
	/// Limits reactions to other pillbugs to one every 3000 time units.
	/// </summary>
	DelayTimer pillbugHitTimer = new DelayTimer(3000.0f);
	
	/// <summary>
	/// Spaces the squash "jiggle" while in StateKnockedHigh.
	/// </summary>
	DelayTimer jiggleTimer = new DelayTimer(3000.0f);

	
	private DelayTimer cleaningFxTimer = new DelayTimer(200.0f);
	
	private DelayTimer soundTimer = new DelayTimer(200.0f);
	
	
	/// <summary>
	/// Sets the per-instance collision size, bounce and throw tuning. The hit box is 80 by 80
	/// around pos, and hitWidthSquared is taken from the half width.
	/// </summary>
	public TempuraShrimp() : base()
	{				
		classType = 92;
		
		soundMaxDist = 1000.0f;
		anims = new SpriteAnim[ANIMS_MAX];
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		
		
		hitWidthHalf = 40f;
		hitHeightHalf = 40f;
		hitWidthSquared = hitWidthHalf * hitWidthHalf;
		
		worldType = PigGameObj.WORLD_TYPE_GENERAL;
		
		suctionBallMag = 0f;
		flySpeed = 0.4f;

		wallHitSpeedBounce = 0.25f;
		
		ballThrowSpeedBase = 0.15f;
		ballThrowSpeedAdd = 0.15f;		
		
		needsEditorAngleArrow = true;
		editorCanRotate = true;
		
		collIgnoreFlags = 0;
		
	}
	
	/// <summary>
	/// Resets subStateTimer and retargets the closest current player. The attack sub-state also
	/// uses the faster attackSpeed cap and restarts canAttackTimer.
	/// </summary>
	public void SetSubState(int newState)
	{
		subStateTimer = 0f;
		subState = newState;
		
		switch (subState)
		{
			case SUB_STATE_SEEKING :
				targetPlayer = MidGame.ClosestCurrentPlayer(pos);
				flySpeed = driveSpeed;				
				break;
			case SUB_STATE_ATTACKING:
				targetPlayer = MidGame.ClosestCurrentPlayer(pos);
			
				flySpeed = attackSpeed;
				canAttackTimer.reset();
				break;
		}
	}
	
	/// <summary>
	/// Entry actions run only when the state actually changes, after base.SetState has recorded it.
	/// Calling again with the current state does nothing, including the aimAngle update at the end.
	/// </summary>
	public override void SetState(int newState)
	{
		if (currentState != newState)
		{
			base.SetState(newState);
			
			switch(currentState)
			{				
				// Stunning resets the rotation, fires flash and three spark showers, and starts
				// the stunned animation slowly; Update then raises its speed toward
				// stunnedAnimSpeedEnd.
				case STATE_STUNNED :
				{
					angle = 0f;
					
					PillBugBase.FlashEffects(pos);
					
					PigGameObj.scrapVec1.set(1, 0);
					SparksShower(PigGameObj.scrapVec1, pos);
					PigGameObj.scrapVec1.set(1, 0);
					SparksShower(PigGameObj.scrapVec1, pos);
					MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 1f);
					SparksShower(PigGameObj.scrapVec1, pos);
										
					PlayAnim(ANIMS_BOOST_STUNNED, stunnedAnimSpeedStart);
						
				}
				break;
				case STATE_BARFED_ON:
				{
					angle = 0;
					
					MakeDrippingBarf();
					PlayAnim(ANIMS_BARFED_ON, playSpeed);
					vel.set(0);
				}
				break;				
				case PillBugBase.STATE_CLEANING :
				{
					angle = 0f;
					
					cleaningFxTimer.reset();
					PlayAnim(ANIMS_CLEANING, playSpeed);
					vel.set(0);
				}
				break;
				// Frozen and non-colliding for the short delay before StateFallToCeiling, which
				// Update applies after 10 time units.
				case STATE_KNOCKED_TO_CEILING :
				{
					StopAnim();
					CollOn(false);
					vel.set(0);
				}
				break;
				// Drifts toward lt, the point OnTopWallTestAll extrapolated, at a fixed 0.025
				// speed while Update lowers roofZ.
				case StateFallToCeiling :
				{
					PlayAnim(ANIMS_JUMPING, playSpeed);
					CollOn(false);
					vel.set(lt);
					vel.subtract(pos);
					vel.normalize();
					vel.multiply(0.025f);
				}
				break;				
				// Starts a vertical arc: jumpSpeedZ and jumpAccZ are integrated into roofZ by
				// Update, and collision stays off until FallingLandCheck turns it back on.
				case StateKnockedUp :
				{	
					StartSquishInX(1f, 0.5f);
					
					ClearJumpTarget();
					
					jumpAccZ = BallObj.jumpAccZKnockedUp;
					onTopWall = false;
					jumpSpeedZ = BallObj.jumpSpeedZStart;

					if (roofZ < 0f)
					{
						roofZ = 0f;
					}
					
					CollOn(false);
				
					PillBugBase.FlashEffects(pos);
					MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 1f);
					SparksShower(PigGameObj.scrapVec1, pos);
					
					if (OnScreen())
					{
						PigGameObj.PlaySoundRand(MidGame.BUG_TRIP1_SOUND, 2);
					}
					
					PlayAnim(ANIMS_KNOCKED_UP, playSpeed);
				}
				break;	
				// Unlike the knocked-up arc, collision stays on and only a small random drift of
				// up to 0.1 is applied.
				case StateKnockedHigh :
				{
					StartSquishInX(1f, 0.5f);
					
					ClearJumpTarget();
					
					onTopWall = false;
					
					CollOn(true);
					
					MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 0.1f);
					vel.set(PigGameObj.scrapVec1);			
					
					PillBugBase.FlashEffects(pos);
					MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 1f);
					SparksShower(PigGameObj.scrapVec1, pos);
					
					if (OnScreen())
					{
						PlaySound(MidGame.DRILLER_HIT1_SOUND);
					}
					
					PlayAnim(ANIMS_KNOCKED_UP, playSpeed);
				}
				break;			
				// Keeps the direction of the incoming vel but resets its length to
				// BallObj.initialFlySpeed, then faces that direction and starts the same vertical
				// arc as a knock-up.
				case STATE_THROWN :
				{
					StartSquishInX(1f, 0.5f);
					vel.normalize();
					vel.multiply(BallObj.initialFlySpeed);	
										
					StartSquishInX(1f, 0.5f);
					ClearJumpTarget();
					
					jumpAccZ = BallObj.jumpAccZKnockedUp;
					onTopWall = false;
					jumpSpeedZ = BallObj.jumpSpeedZStart;

					if (roofZ < 0f)
					{
						roofZ = 0f;
					}
					
					CollOn(false);
				
					angle = MathHelp.VectorToAng(vel);
				
				    float playVolMult = GetVolumeFromPos(MidGame.CurrentPlayer().pos, 400f, 30f);				
					if (OnScreen())
					{
						PigGameObj.PlaySound(MidGame.BUG_THROW_SOUND, playVolMult);
					}
				
					PlayAnim(ANIMS_JUMPING, playSpeed);
				}
				break;
				// Both this state and STATE_PLAYER_HIT stop movement, give a coin-flip chance to
				// take the next turn, and drop back to the seeking sub-state; Update then picks a
				// new direction.
				case STATE_FLY :
			    {				    
					vel.set(0);
					
					takesNextTurn =  CalnoLioBase.Rand.NextDouble() > 0.5;
					lookForTurnTimer.reset(longTurnCheck);
							
					SetSubState(SUB_STATE_SEEKING);
					canAttackTimer.reset();
							
				}
				break;
			    case PillBugBase.STATE_PLAYER_HIT:
			    {
					angle = 0f;
					
					vel.set(0);
					
					takesNextTurn =  CalnoLioBase.Rand.NextDouble() > 0.5;
					lookForTurnTimer.reset(longTurnCheck);
							
					SetSubState(SUB_STATE_SEEKING);	
			    }
			    break;
			    // Each seek state zeroes speed, sets aimDir to a unit axis, and picks the
			    // animation. Left mirrors the sprite through a negative X scale.
			    case STATE_SEEK_RIGHT:
			    {
					angle = 0f;
					currSpeed = 0f;
					vel.set(0);
					aimDir.set(1, 0);
					PlayAnimByState(STATE_SEEK_RIGHT, playSpeed);
					Scale(defaultScale);
			    }
			    break;
			    case STATE_SEEK_LEFT:
			    {
					angle = 0f;
					currSpeed = 0f;
					vel.set(0);
					aimDir.set(-1, 0);
					PlayAnimByState(STATE_SEEK_LEFT, playSpeed);
					Scale(-defaultScale, defaultScale);
			    }
			    break;
			    case STATE_SEEK_DOWN:
			    {
					angle = 0f;
					currSpeed = 0f;
					vel.set(0);
					aimDir.set(0, -1);
					PlayAnimByState(STATE_SEEK_DOWN, playSpeed);
					Scale(defaultScale);
			    }
			    break;
			    case STATE_SEEK_UP:
			    {
					angle = 0f;
					currSpeed = 0f;
					vel.set(0);
					aimDir.set(0, 1);
					PlayAnimByState(STATE_SEEK_UP, playSpeed);
					Scale(defaultScale);
			    }
				
			    break;
		    }
			
			// aimAngle is what WallTestAll rotates its forward probe by, so it must follow every
			// aimDir change made on state entry.
			aimAngle = MathHelp.VectorToAng(aimDir);
		}
	}
	
	/// <summary>
	/// Loads the sprite sheet before building any instance, because LoadContent passes it to every
	/// anim. Both pools of objMax instances are built only on the first call; every call marks all
	/// instances in both pools deleted, so they are free for LaunchObj again, and leaves objList on
	/// the editor pool.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		
		if (objListGame == null)
		{
			objListGame = new TempuraShrimp[objMax];
			
			for (int i = 0;i < objListGame.Length;i++)
			{
				objListGame[i] = new TempuraShrimp();
				objListGame[i].LoadContent();
			}
			objListEditor = new TempuraShrimp[objMax];
			
			for (int i = 0;i < objListEditor.Length;i++)
			{
				objListEditor[i] = new TempuraShrimp();
				objListEditor[i].LoadContent();
			}
		}		
		
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++)
		{
			objList[i].SetDeleted();
		}
		objList = objListEditor;
		for (int i = 0; i < objList.Length; i++)
		{
			objList[i].SetDeleted();
		}
	}
	
	/// <summary>
	/// The first three anims use 48x48 cells on a 32-pixel grid, for example (47*32, 10*32) =
	/// (1504, 320) for the side walk. The rest use 48x32 cells at fixed pixel origins, and the
	/// jumping and knocked-up anims share the same start frame.
	/// </summary>
	public override void LoadContent()
	{
		int unit = 32;
		cellWidth = 48;
		cellHeight = 48;
		int index = 0;
		
		// _SIDE  
		index = ANIMS_SIDE;
		anims[index] = new SpriteAnim(spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point(47*unit, 10*unit), 2, animTimePerFrame);

		// _UP  
		index = ANIMS_UP;
		anims[index] = new SpriteAnim(spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point(50*unit, 10*unit), 2, animTimePerFrame);
				
		// _DOWN
		index = ANIMS_DOWN;
		anims[index] = new SpriteAnim(spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point(53*unit, 10*unit), 2, animTimePerFrame);
		
		cellWidth = 48;
		cellHeight = 32;
		
		//_BOOST_STUNNED
		index = ANIMS_BOOST_STUNNED;
		anims[index] = new SpriteAnim(spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1440, 912), 2, animTimePerFrame);
		 
		// _CLEANING
		index = ANIMS_CLEANING;
		anims[index] = new SpriteAnim(spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1536, 912), 2, animTimePerFrame);
		
		// _BARFED_ON
		index = ANIMS_BARFED_ON;
		anims[index] = new SpriteAnim(spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1488, 944), 1, animTimePerFrame);

		// _ANIMS_KNOCKED_UP
		index = ANIMS_KNOCKED_UP;
		anims[index] = new SpriteAnim(spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1440, 944), 1, animTimePerFrame);

		
		// _ANIMS_JUMPING
		index = ANIMS_JUMPING;
		anims[index] = new SpriteAnim(spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1440, 944), 1, animTimePerFrame);

		
		Scale(defaultScale);
		
		origin.set(0.5f);
	}
	
	/// <summary>
	/// Maps seek states to walk animations. Left and right share ANIMS_SIDE, SEEK_DOWN plays
	/// ANIMS_UP and SEEK_UP plays ANIMS_DOWN, and any other state changes nothing.
	/// </summary>
	public void PlayAnimByState(int checkState, float playSpeed)
	{
		switch (checkState)
		{
			case STATE_SEEK_RIGHT:
			case STATE_SEEK_LEFT:
				PlayAnim(ANIMS_SIDE, playSpeed);
				break;
			case STATE_SEEK_DOWN:
				 PlayAnim(ANIMS_UP, playSpeed);
				break;
			case STATE_SEEK_UP:
				 PlayAnim(ANIMS_DOWN, playSpeed);
				break;
				
			
		}

	}
	
	/// <summary>
	/// Takes the first deleted instance in the pool that matches editor mode, but only if the level
	/// accepts it (GetNewPillBugObj &gt;= 0). Returns null when no slot qualifies.
	/// </summary>
	public static TempuraShrimp LaunchObj(Vec2 newSpawnPos)
	{
		if (PigGameBase.editorActive)
		{
			objList = objListEditor;
		}
		else
		{
			objList = objListGame;
		}
		
		
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted())
			{				
				if (MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
				{
					objList[i].Launch(newSpawnPos);
					return objList[i];
				}
			}
		}
	
		return null;
	}
	
	/// <summary>
	/// Always uses the game pool. The level data is read first, so Launch then uses the position
	/// just loaded from the scanner.
	/// </summary>
	public static TempuraShrimp LaunchObj(StringReader scanner, bool verbose)
	{
		objList = objListGame;
		
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted())
			{
				if (MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
				{
				
					objList[i].LoadLevelData(scanner, verbose);
					objList[i].Launch(objList[i].pos);
					return objList[i];
				}
			}
		}
	
		return null;
	}									
	
	/// <summary>
	/// Sets lt to a random point far from the world origin, because SeekNewTarget is given (0,0).
	/// It then tries right, left and down in that order, each with a 45-unit wall probe, and falls
	/// back to up without a test.
	/// </summary>
	private void PickStartDirection()
	{	
		PigGameObj.scrapVec1.set(0);
		SeekNewTarget(PigGameObj.scrapVec1);
		
		aimDir.set(1, 0);
		if (TestSideMove(2.0f, 0))
		{			
				SetState(STATE_SEEK_RIGHT);
		}
		else
		{
			aimDir.set(-1, 0);
			
			if (TestSideMove(-2.0f, 0.0f))
			{																				
			  SetState(STATE_SEEK_LEFT);
		     }
			else
			{
				aimDir.set(0, -1);
			
				if (TestSideMove(0.0f, -2.0f))
				{																				
				  SetState(STATE_SEEK_DOWN);
			     }
				else
				{
					aimDir.set(0, 1);
					SetState(STATE_SEEK_UP);
				}
			}
			
			
		}
	}
	
	/// <summary>
	/// Clears per-life state such as the puddle link, the hit counters, the stuck counter and the
	/// last hit pillbug, then places the collision rect at newPos. kh, lastSpawnPos and oldVel are
	/// seeded from the spawn so the first wall probe and revert start from here.
	/// </summary>
	public void Launch(Vec2 newPos)
	{		
		specialAttribute = 20;
		lastPuddle = null;
			
		Spawn();	
			
		partType = -1;
			
		pos.set(newPos);
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		
		
        stuckInsideSameCount = 0;		
		hadPlayerCollision = false;
		
		lastPosHit.set(999999);
		lastNormalHit.set(0);
		hitChanceSeekNewTarget = 0;
		
		playerIsTarget = false;
		// Attacking is allowed immediately after a launch, while the player-acquired delay starts
		// over.
		canAttackTimer.readyUp();
		playerAcquiredTimer.reset();
		
		lookForTurnTimer.reset(longTurnCheck);
		lookForTurnTimer.reset();
		takesNextTurn = false;
		
		boostStunned = false;
				
		lastHitPillBug = null;
				
		CollOn(true);
		
		vel.set(0f);		
		aimDir.set(1, 0);
		
		kh.set(pos);
		lastSpawnPos.set(pos);
		oldVel.set(vel);
				
		if (!PigGameBase.editorActive)
		{
			// Steering starts at the current player's position; outside the editor, angle chooses
			// the first seek direction.
			lt.set(MidGame.CurrentPlayer().pos);

			// Brings a negative angle into range by adding 360 up to 10 times. For example, -45
			// becomes 315, which is 270 or more, so the shrimp starts in STATE_SEEK_DOWN.
			for (int i = 0; angle < 0 && i < 10; i++)
			{
				angle += 360;
			}
			
			if (angle < 90)
			{
				SetState(STATE_SEEK_RIGHT);
			}
			else if (angle < 180)
			{
				SetState(STATE_SEEK_UP);
			}
			else if (angle < 270)
			{
				SetState(STATE_SEEK_LEFT);
			}
			else 
			{
				SetState(STATE_SEEK_DOWN);
			} 

		}
		else
		{
			 // In the editor no state is entered; only the side walk animation is shown.
			 PlayAnimByState(STATE_SEEK_RIGHT, playSpeed);
		}
	
		SetSubState(SUB_STATE_SEEKING);
		// The rotation is cleared after it has been used to pick a direction, so the sprite is
		// drawn unrotated.
		angle = 0f;
	}
	
	
	/// <summary>
	/// Builds one anim with explicit row and column bounds, then writes its sharedData back into
	/// the static array at the same index.
	/// </summary>
	private void InitAnim(int newAnimIndex, bool newLooping, 
				int rowEnd, int columnEnd, Point startFrame,
				int frames)	
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 
			0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;

	
	}

	
	
	/// <summary>
	/// Pigs can never eat this enemy.
	/// </summary>
	public override bool EatenByPig(Player newEaterPlayer)
	{
		return false;
	}
		
	/// <summary>
	/// Pushes directly away from the hitter. The speed is 0.2*s + dp*r*0.2*s, where s is the
	/// hitter's speed, dp is how well the hitter's motion lines up with the push, and r is a random
	/// fraction. For example, s = 1, dp = 1 and r = 0.5 gives 0.3. With no hitter, the shrimp
	/// simply stops.
	/// </summary>
	private void CalcKnockedUpThrow(PigGameObj hitterObj)
	{
		if (hitterObj != null)
		{
			vel.set(pos);		
			vel.subtract(hitterObj.pos);
			vel.normalize();
			
			PigGameObj.scrapVec1.set(hitterObj.GetVelocity());
			float speedAmount = PigGameObj.scrapVec1.length();
			PigGameObj.scrapVec1.normalize();
			
			float dp = Vec2.dot(vel, PigGameObj.scrapVec1);

			PigGameObj.scrapVec2.set(GetVelocity());
			float vecMag = (dp * (float)CalnoLioBase.Rand.NextDouble() * 0.2f * speedAmount) + (0.2f * speedAmount);

			vel.multiply(vecMag);
		}
		else
		{
			vel.set(0);
		}
	}

	/// <summary>
	/// Runs the landing logic first. Landing on a wall top returns true without calling
	/// base.EndJumping.
	/// </summary>
	public override bool EndJumping()
	{		
		FallingLandCheck(true);
		if (onTopWall)
		{
			return true;
		}
		
		return base.EndJumping();
	}
	
	/// <summary>
	/// Landing on a live object counts as standing on a wall top and restarts direction picking
	/// through STATE_SEEKING.
	/// </summary>
	public override void TestJumpAgain(PigGameObj hitObj)
	{
		if (!hitObj.Deleted())
		{
			onTopWall = true;
			SetState(STATE_SEEKING);
		}
		else
		{
			base.TestJumpAgain(hitObj);
		}
	}

	/// <summary>
	/// Any positive damage returns true, even if none of the flags checked here match. The first
	/// two flag checks throw the shrimp off its attacker and knock it up, and the third only stuns
	/// it.
	/// </summary>
	public override bool DamageHit(DamageInfo damageInfo)
	{
		if (damageInfo.damageAmount > 0)
		{
			if (damageInfo.HasDamage(96))
			{
				CalcKnockedUpThrow(damageInfo.damager);							
				SetState(STATE_KNOCKED_UP);
			}
			else if (damageInfo.HasDamage(2))
			{
				CalcKnockedUpThrow(damageInfo.damager);						
				SetState(STATE_KNOCKED_UP);
			}
			else if (damageInfo.HasDamage(24))
			{
				SetState(STATE_STUNNED);
			}						
			return true;
		}
		return false;
	}

	/// <summary>
	/// Re-enables collision and uses OnTopWallTestAll, which may set onTopWall, to snap onto any
	/// wall object under pos.
	/// </summary>
	private void FallingLandCheck(bool highFallCheck)
	{ 
		
		CollOn(true);
		
		PigGameObj wallObj = OnTopWallTestAll();       
        if (wallObj != null)
        {	
        	pos.set(wallObj.pos);	
        }	

        DoWallFlyingHitDamage(wallObj);
	    
	    if (OnScreen())
		{
			PigGameObj.PlaySound(MidGame.BUG_BUMPED_SOUND);
		}
		
		// On a wall top, a knocked-up shrimp is stunned and any other one goes back to seeking.
		if (onTopWall)
		{					
			vel.set(0f);
			if (currentState == STATE_KNOCKED_UP)
			{
				SetState(STATE_STUNNED);
			}
			else
			{
				SetState(STATE_SEEKING);
			}
		}
		else
		{			
			vel.set(0f);
			PigGameObj.lineStartPos.set(pos);
			PigGameObj.lineEndPos.set(pos);
			
			// Off a wall, a point test for floor objects at pos decides the result: with a floor,
			// a thrown shrimp resumes seeking and any other is stunned; with no floor, it enters
			// StateKnockedHigh.
			if (MidGame.CurrentLevel().LineHitFloorObjs(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 0, 25, -1, -1) != null)
			{
				if (currentState == STATE_THROWN)
				{
					SetState(STATE_SEEKING);	
				}
				else
				{		
					SetState(STATE_STUNNED);
				}
			}
			else
			{
				SetState(StateKnockedHigh);			
			}
		}
	}
	
	/// <summary>
	/// Tests a zero-length line at pos, with flag 8 added to the ignore flags, for a wall object
	/// directly underneath. While on a wall top, losing that object starts the fall sequence; while
	/// off one, finding it sets onTopWall. The object found, or null, is returned.
	/// </summary>
	private PigGameObj OnTopWallTestAll()
	{
		bool hitAnotherPillbug = false;
		
		PigGameObj.lineStartPos.set(pos);
		PigGameObj.lineEndPos.set(pos);

		PigGameObj wallObj = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos,
			PigGameObj.lineEndPos, collHitFlags, collIgnoreFlags | 8, -1, -1, -1);
		
		
			PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos,
				PigGameObj.lineEndPos, 1, 0.3f, 0.3f);
		
		if (wallObj != null)
		{
			hitAnotherPillbug = true;
		}
		
		if (onTopWall)
		{
			roofZ = PillBugBase.roofZHeightTopWall;

			if (!hitAnotherPillbug)
			{				
				onTopWall = false;				
				
				// Extrapolates ten times the last frame's movement as the landing point. For
				// example, pos (100,0) with kh (98,0) gives lt (120,0).
				lt.set(pos);
				lt.subtract(kh);
				lt.multiply(10f);
				lt.add(pos);
				
				SetState(STATE_KNOCKED_TO_CEILING);
			}
		}
		else
		{		
			if (hitAnotherPillbug)
			{				
				onTopWall = true;	
			}
		}
		
		return wallObj;
	}
	
	/// <summary>
	/// Pushes away each live, colliding player whose circle overlaps this one, using the sum of the
	/// half widths as the radius. Each player contributes at most one contact, so the averaging
	/// divides by 1.
	/// </summary>
	public override void PlayerTestAll(Player[] playerList, int playerListCurr)
	{	
		for (int i = 0; i < playerListCurr; i++)
		{
			Player player = playerList[i];
			if (player != null && player.CollOn() && 
				CanCheckPlayerColl(player) && !player.Deleted())
			{					
				CollHelp.finalCollHit.Reset();

				pushVec.set(0);
				normalVec.set(0);

				int normalCount = 0;

				PigGameObj.scrapVec1.set(pos);
				PigGameObj.scrapVec1.subtract(player.pos);

				float testDist = hitWidthHalf + player.hitWidthHalf; 

				if (PigGameObj.scrapVec1.length() < testDist && 
					!PigGameObj.scrapVec1.isZero())
				{
					// normalVec becomes the separation of length testDist, pointing from the
					// player to the shrimp.
					PigGameObj.scrapVec1.normalize();
					PigGameObj.scrapVec1.multiply(testDist);

					normalVec.add(PigGameObj.scrapVec1);
					PigGameObj.scrapVec1.add(player.pos);

					normalCount++;
					pushVec.add(PigGameObj.scrapVec1);
				}

				if (normalCount > 0)
				{
					pushVec.multiply(1f / (float)normalCount);
					normalVec.multiply(1f / (float)normalCount);

					if (!normalVec.isZero())
					{
						// A boosting player deals one point of damage through DamageHit, with
						// itself as the damager, so CalcKnockedUpThrow uses its velocity.
						if (player.IsBoostingAttack())
						{
							DamageInfo.staticDamage.Clear();

							DamageInfo.staticDamage.instigator = player;
							DamageInfo.staticDamage.damager = player;
							DamageInfo.staticDamage.attackDir.set(player.mainVel);
							DamageInfo.staticDamage.attackPos.set(player.pos);
							DamageInfo.staticDamage.damageAmount = 1;
							DamageInfo.staticDamage.damageType = 0x2 | 0x200;

							DamageHit(DamageInfo.staticDamage);	


						}



						// The negative scale flips the push toward the player, with a speed
						// between 0.25 and 0.5 from wallHitSpeedBounce plus a random share of it.
						normalVec.normalize();															
						normalVec.multiply(-(wallHitSpeedBounce + ((float)CalnoLioBase.Rand.NextDouble() * wallHitSpeedBounce)));
						player.AddExternalVelocity(normalVec);																																			
						
						player.StartOilState(this);
						
						SparksShower(normalVec, player.pos);
					}


				}		
			}
		}
	}
	
	/// <summary>
	/// Probes 45 units (hitWidthHalf + 5) from pos in the normalized direction, so only the sign
	/// and axis of dirX and dirY matter. Returns true when no wall is hit.
	/// </summary>
	bool TestSideMove(float dirX, float dirY)
	{
		
		
		PigGameObj.lineStartPos.set(pos);
		
		PigGameObj.lineEndPos.set(dirX, dirY);
		PigGameObj.lineEndPos.normalize();
		PigGameObj.lineEndPos.multiply(hitWidthHalf + 5);
		PigGameObj.lineEndPos.add(PigGameObj.lineStartPos);
		
		PigGameObj hitObj = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, collHitFlags, collIgnoreFlags, 
			93, -1, -1);								
		
		
			PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos,
				PigGameObj.lineEndPos, 1, 0.3f, 1);
		
		if (hitObj != null)
		{
			return false;
		}	
		
		return true;
		
		
		
	}

	/// <summary>
	/// Sets lt 500 units from pos, directly away from lastTarget, plus a random offset limited by
	/// seekRange. For example, pos (0,0) and lastTarget (100,0) give a point near (-500,0). If pos
	/// equals lastTarget, lt is left unchanged.
	/// </summary>
	private void SeekNewTarget(Vec2 lastTarget)
	{
		PigGameObj.scrapVec1.set(pos);
		PigGameObj.scrapVec1.subtract(lastTarget);
		if (!PigGameObj.scrapVec1.isZero())
		{
			PigGameObj.scrapVec1.normalize();
			float seekRange = 300;
			PigGameObj.scrapVec1.multiply(seekRange + 200);
			MathHelp.RandVector2Max(lt, CalnoLioBase.Rand, seekRange);
			lt.add(PigGameObj.scrapVec1);
			lt.add(pos);
			playerIsTarget = false;
		}
		
		
	}

	/// <summary>
	/// Counts consecutive wall hits within 100 units of the previous one. From the second repeat
	/// on, a nonzero draw from Rand.Next(count) picks a new steering point away from the hit, so
	/// retargeting gets more likely as the shrimp keeps bumping the same spot.
	/// </summary>
	private void CheckHitPosAndSeekNewTarget(Vec2 thisHitPos)
	{
		float distSquared = thisHitPos.distanceSquared(lastPosHit);
		
		if (distSquared < lastPosHitDistSquared)
		{
			hitChanceSeekNewTarget++;
		}
		else
		{
			hitChanceSeekNewTarget = 0;
		}
		
		if (hitChanceSeekNewTarget > 1)
		{
			if (CalnoLioBase.Rand.Next(hitChanceSeekNewTarget) != 0)
			{
				SeekNewTarget(thisHitPos);
			}
		}
		
		lastPosHit.set(thisHitPos);
		
	}
	
	
	/// <summary>
	/// A ball with attribute 1 starts the barfed-on state unless the shrimp is already barfed on or
	/// cleaning. A spit ball with attribute 12 or 30 explodes on the shrimp and knocks it up away
	/// from the ball.
	/// </summary>
	public override void BallHit(BallObj otherBallObj)
	{	
		// YELLOW BARF ATTACK - can put in cleaning mode
		if (otherBallObj.specialAttribute == 1 )
		{
			if ((currentState != STATE_BARFED_ON) &&
				(currentState != PillBugBase.STATE_CLEANING))
			{
				SetState(STATE_BARFED_ON);
			}
		}
		
		// BOOST STUNS US
		if (otherBallObj.specialAttribute == 12 ||
			otherBallObj.specialAttribute == 30)
		{
			if (otherBallObj.currentState == BallObj.STATE_SPIT)
			{			
				otherBallObj.Explode(this);
				CalcKnockedUpThrow(otherBallObj);
				
				SetState(STATE_KNOCKED_UP);
			}		
		}
	}

	
	/// <summary>
	/// Records the pillbug so the next AimAtTargetPickState reverses direction, then adds sparks,
	/// stores the contact normal and stops a seeking shrimp. All of this is rate-limited by
	/// pillbugHitTimer.
	/// </summary>
	public override void OtherPillbugHit(PillBugBase otherPillbug)
	{
		if (pillbugHitTimer.isReady())
		{
			lastHitPillBug = otherPillbug;
			
			PigGameObj.scrapVec1.set(pos);
			PigGameObj.scrapVec1.subtract(otherPillbug.pos);
			
			if (!PigGameObj.scrapVec1.isZero())
			{
				SparkHit(otherPillbug);
				
				lastNormalHit.set(PigGameObj.scrapVec1);
				lastNormalHit.normalize();
				
				WallHitStateCheck();
								
				pillbugHitTimer.reset();
			
				PigGameObj.scrapVec1.set(pos);
				PigGameObj.scrapVec1.add(otherPillbug.pos);
				
				// Flashes at the midpoint between the two bugs.
				PigGameObj.scrapVec1.multiply(0.5f);
				
				PillBugBase.FlashEffects(PigGameObj.scrapVec1);
			}
		}
		
	}
	
	
	/// <summary>
	/// Lays a puddle at most every 250 time units, and only after moving more than puddleDist from
	/// the last one. Horizontal walking uses angle 0 and vertical walking -90, each with a random
	/// offset within ±15, so an up walk gives an angle in [-105, -75).
	/// </summary>
	private void MakeOilPuddleCheck()
	{					
		if (oilPuddleTimer.isReady())
		{
			if (lastPuddle == null || lastPuddle.pos.distance(pos) > puddleDist)
			{
				PigGameObj.scrapVec1.set(pos);
				
				float randAng = 0f;
				
				if (currentAnim.AnimIndex() == ANIMS_UP || currentAnim.AnimIndex() == ANIMS_DOWN)
				{
					randAng = -90;
				}
				
				float rand = 30f;
				randAng += ((float)CalnoLioBase.Rand.NextDouble() * rand) - rand * 0.5f ;
				lastPuddle = WallOilPuddle.LaunchObj(PigGameObj.scrapVec1, randAng);
				
				if (lastPuddle != null)
				{
					lastPuddle.SetIdleFade();
				}
				
				oilPuddleTimer.reset();
			}
		}
	}
	
	/// <summary>
	/// Every 60 time units, sprays oil 40 units behind the shrimp, aimed backward. With aimDir
	/// (1,0) and pos (100,0), the spray starts at (60,0) aimed at (-1,0).
	/// </summary>
	private void DripOilCheck()
	{					
		if (oilTimer.isReady())
		{
			PigGameObj.scrapVec1.set(aimDir);
						
			PigGameObj.scrapVec1.negate();
			PigGameObj.scrapVec2.set(PigGameObj.scrapVec1);
			
			PigGameObj.scrapVec1.multiply(fireOfs);
			
			PigGameObj.scrapVec1.add(pos);
			
			MakeOil(PigGameObj.scrapVec2, PigGameObj.scrapVec1);
			
			oilTimer.reset();
		}
	}
	
	/// <summary>
	/// Places sparks 32 units from pos toward the struck object, aimed back toward the shrimp, at
	/// most once per 60 time units.
	/// </summary>
	private void SparkHit(PigGameObj hitObj)
	{
		if (sparkTimer.isReady())
		{			
			PigGameObj.scrapVec1.set(pos);
			PigGameObj.scrapVec1.subtract(hitObj.pos);
			
			if (!PigGameObj.scrapVec1.isZero())
			{
				PigGameObj.scrapVec1.normalize();
				
				PigGameObj.scrapVec2.set(PigGameObj.scrapVec1);
				
				PigGameObj.scrapVec1.multiply(-sparkRadius);
				PigGameObj.scrapVec1.add(pos);
				
				SparksShower(PigGameObj.scrapVec2, PigGameObj.scrapVec1);
				
				sparkTimer.reset();
			}
		}
	}

	/// <summary>
	/// Airborne and wall-top shrimps use their own tests. Otherwise a line from kh to a point
	/// hitWidthHalf ahead of pos along aimAngle covers the whole move plus the front of the body.
	/// For example, aimDir (1,0) at pos (100,50) probes to (140,50).
	/// </summary>
	public override void WallTestAll(PigGameObj[] wallList, int wallListCurr)
	{
		
		requestFloorTestAll = false;				
		
		if (isJumping())
		{
			TestWallsInAir();
			return;
		}		

		if (onTopWall)
		{
			OnTopWallTestAll();
			return;
		}
		
		PigGameObj.lineStartPos.set(kh);
		
		PigGameObj.lineEndPos.set(hitWidthHalf, 0);
		MathHelp.RotateVector(PigGameObj.lineEndPos, aimAngle);
		PigGameObj.lineEndPos.add(pos);
		
		PigGameObj wallObj = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos,
			PigGameObj.lineEndPos, collHitFlags, collIgnoreFlags, 
			93, -1, -1);
		
		
			PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos,
				PigGameObj.lineEndPos, 1, 0.3f, 0.3f);
		
		if (wallObj != null)
		{	
			if (CollHelp.resultCollHit.startInside)
			{				
				PigGameObj fallingWallObj = (PigGameObj)CollHelp.resultCollHit.gameObj;				
			}
			else
			{				
				// A wall hit bumps and damages the wall, bounces the shrimp back, and feeds the
				// hit point into the repeat-hit counter.
				wallObj.BallBumped(this);
				
				lastNormalHit.set(CollHelp.finalCollHit.normal);
				
				DamageWall(wallObj);
																
				HitWallBounce(CollHelp.finalCollHit);					

				CheckHitPosAndSeekNewTarget(CollHelp.finalCollHit.pos);
				
			}															
		}
		else
		{
			// With no solid hit, a shorter probe (28 units ahead) with flag 8 only notifies
			// objects that they were bumped.
			PigGameObj.lineStartPos.set(kh);
			
			PigGameObj.lineEndPos.set(hitWidthHalf * 0.7f, 0);
			MathHelp.RotateVector(PigGameObj.lineEndPos, aimAngle);
			PigGameObj.lineEndPos.add(pos);
				
			
			wallObj = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos,
			PigGameObj.lineEndPos, 8, 0, 
			-1, -1, -1);
			
			
				PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos,
				PigGameObj.lineEndPos, 1, 0.3f, 0.3f);
			
			if (wallObj != null)
			{
				wallObj.BallBumped(this);
			}
		}
	}

	
	/// <summary>
	/// Sends zero-amount damage of attackDamageType. The wall's answer lands in brokeBlock, which
	/// makes AimAtTargetPickState keep the same direction.
	/// </summary>
	public override bool DamageWall(PigGameObj hitBlock)
	{		
		DamageInfo.staticDamage.Clear();
		DamageInfo.staticDamage.instigator = this;
		DamageInfo.staticDamage.attackPos.set(pos);
		DamageInfo.staticDamage.attackDir.set(normalVec);
		DamageInfo.staticDamage.damageAmount = 0;
		DamageInfo.staticDamage.damageType = attackDamageType;

		brokeBlock = hitBlock.DamageHit(DamageInfo.staticDamage);

		return brokeBlock;
	}
	
	
	/// <summary>
	/// Only the four seek states are interrupted, so hits during stun, knock-up or cleaning do not
	/// change state here.
	/// </summary>
	private void WallHitStateCheck()
	{
		if (currentState == STATE_SEEK_RIGHT || 
			currentState == STATE_SEEK_LEFT ||
			currentState == STATE_SEEK_DOWN ||
			currentState == STATE_SEEK_UP)
		{
			SetState(PillBugBase.STATE_PLAYER_HIT);
		}
	}
	
	/// <summary>
	/// Only the first wall contact per frame is handled. Later contacts in the same frame just snap
	/// back to kh, and Update clears hadWallCollision at the start of its next gameplay step.
	/// </summary>
	public override void HitWallBounce(CollHit collHit)
	{		
		if (!hadWallCollision)
		{
		 	targetTestTimer.reset();
		 	
			if (CollHelp.finalCollHit.startInside)
			{		
                // Starting inside a wall: the first time, it reverts and stops; when it keeps
                // starting inside, it reverts but keeps the saved velocity, while Update stops
                // refreshing kh until a frame passes without wall contact.
                if (stuckInsideSameCount == 0 && !hadPlayerCollision)
				{
					stuckInsideSameCount++;
					
					pos.set(kh);
					vel.set(0);
					
					WallHitStateCheck();
				}
				else
				{
					pos.set(kh);
					vel.set(oldVel);
				}
			}
			else
			{				
				PigGameObj wallObj = (PigGameObj)collHit.gameObj;
				if (wallObj != null)
				{					
					lastNormalHit.set(CollHelp.finalCollHit.normal);
					
					DamageWall(wallObj);
				}
			
				// lineEndPos is the probe tip set in WallTestAll, so shifting by (hit point - tip)
				// moves the shrimp back until its tip touches the wall.
				pushVec.set(CollHelp.finalCollHit.pos);
				pushVec.subtract(PigGameObj.lineEndPos);
									
				pos.add(pushVec);
				vel.set(0f);
				
				WallHitStateCheck();
			}
		}
		else
		{
			pos.set(kh);
		}
		
		hadWallCollision = true;	
	}
	
	/// <summary>
	/// Touching the player calls OutsideDamage and never reports a hit.
	/// </summary>
	public override bool HitPlayerCheck(Player player)
	{
		player.OutsideDamage();
		return false;
	}
	
	/// <summary>
	/// Deletion also switches to the deleted state, which makes the instance free again for
	/// LaunchObj.
	/// </summary>
	public override void SetDeleted()
	{
		base.SetDeleted();
		SetState(STATE_DELETING);
	}
		
	/// <summary>
	/// Only fills in a missing target while seeking; the line-of-sight result is computed and not
	/// used further here.
	/// </summary>
	private void CheckToAttack()
	{
		
		if (subState == SUB_STATE_SEEKING)
		{
			if (targetPlayer != null)
			{			
				PigGameObj.scrapVec1.set(targetPlayer.getTargetingPos());
				
				bool clearShot = testLOS(PigGameObj.scrapVec1);
				
				PigGameObj.scrapVec1.subtract(pos);
			}
			else
			{
				targetPlayer = MidGame.ClosestCurrentPlayer(pos);
			}
		}
	}
	
	/// <summary>
	/// Picks a seek state in priority order: reverse after a pillbug hit, keep going after breaking
	/// a block, otherwise steer around the last contact normal or toward lt. Returns true only when
	/// a direction was chosen in one of those steps; the fallback reversal at the end still returns
	/// false, so callers also call SeekNewTarget.
	/// </summary>
	private bool AimAtTargetPickState()
	{		
		bool result = false;
		if (lastHitPillBug != null)
		{
			lastHitPillBug = null;
			
			// Reverses the current axis; a vertical aim with y > 0 maps to STATE_SEEK_DOWN.
			if (aimDir.x > 0)
			{
				SetState(STATE_SEEK_LEFT);
			}
			else if (aimDir.x < 0)
			{
				SetState(STATE_SEEK_RIGHT);
			}
			else if (aimDir.y > 0)
			{
				SetState(STATE_SEEK_DOWN);
			}
			else 
			{
				SetState(STATE_SEEK_UP);
			}		
			
			result = true;
			return result;			
		}		
		
		if (brokeBlock)
		{			
			brokeBlock = false;
			
			// Keeps the current axis and direction, mapping aimDir back to its seek state.
			if (aimDir.x > 0)
			{
				SetState(STATE_SEEK_RIGHT);
			}
			else if (aimDir.x < 0)
			{
				SetState(STATE_SEEK_LEFT);
			}
			else if (aimDir.y > 0)
			{
				SetState(STATE_SEEK_UP);
			}
			else 
			{
				SetState(STATE_SEEK_DOWN);
			}		
						
			result = true;
			return result;			
		}	
		
		// When attacking is allowed and the target is in sight, its position replaces lt.
		if (canAttackTimer.isReady() && targetPlayer != null)
		{
			PigGameObj.scrapVec1.set(targetPlayer.getTargetingPos());
			
			if (testLOS(PigGameObj.scrapVec1))
			{			
				lt.set(PigGameObj.scrapVec1);
			}
		}
		
		
		PigGameObj.scrapVec1.set(lt);
		PigGameObj.scrapVec1.subtract(pos);			
		
		// With no recorded contact, it moves along the dominant axis toward lt if that side is
		// clear. A tie goes to the vertical branch because axisCutoff is 0.
		if (lastNormalHit.isZero())
		{
			float axisCutoff = 0.0f;
			if (Mathf.Abs(PigGameObj.scrapVec1.x) > Mathf.Abs(PigGameObj.scrapVec1.y) + axisCutoff)
			{								
			
				if (PigGameObj.scrapVec1.x > 0)
				{
					if (TestSideMove(2.0f, 0.0f))
					{
					   SetState(STATE_SEEK_RIGHT);		
					   return true;
					}
				}
				else
				{
					if (TestSideMove(-2.0f, 0.0f))
					{
					   SetState(STATE_SEEK_LEFT);							   
					   return true;
					}
				}
			}
			
			else
			{
				
				if (PigGameObj.scrapVec1.y > 0)
				{
					if (TestSideMove(0.0f, 2.0f))
					{
					   SetState(STATE_SEEK_UP);
					   return true;					
					}
				}
				else
				{
					if (TestSideMove(0.0f, -2.0f))
					{
					   SetState(STATE_SEEK_DOWN);
					   return true;							
					}
				}
			}
			
		}
		else
		{	
			// A mostly horizontal normal means a side wall, so it tries up and down. When both are
			// clear, a draw from 0 to 29 gives only down for 0-9, only up for 10-19, and up for
			// 20-29 because up is tested first.
			if (Mathf.Abs(lastNormalHit.x) > Mathf.Abs(lastNormalHit.y))
			{	
				bool testUp = TestSideMove(0.0f, 2.0f);
				bool testDown = TestSideMove(0.0f, -2.0f);
				
				if (testUp == true && testDown == true)
				{
					int mod = CalnoLioBase.Rand.Next(30);
					
					if (mod < 10)
					{
						testUp = false;
					}
					else if (mod < 20)
					{
						testDown = false;
					}
				}
				
				if (testUp)
				{				
					
				   SetState(STATE_SEEK_UP);
				   return true;
				}
				else if (testDown)
				{	
				   SetState(STATE_SEEK_DOWN);				
				   return true;					
				}
				
				// With both ways blocked, it turns back along the X axis.
				if (aimDir.x > 0)
				{					
				   SetState(STATE_SEEK_LEFT);

				}
				else
				{				
				   SetState(STATE_SEEK_RIGHT);					
				}
			}
			
			else
			{
				bool testLeft = TestSideMove(-2.0f, 0.0f);
				bool testRight = TestSideMove(2.0f, 0.0f);
				
				if (testLeft == true && testRight == true)
				{
					int mod = CalnoLioBase.Rand.Next(30);
					
					if (mod < 10)
					{
						testLeft = false;
					}
					else if (mod < 20)
					{
						testRight = false;
					}
				}
				
				if (testLeft)
				{
					
					   SetState(STATE_SEEK_LEFT);							   
					   return true;
				}
				else if (testRight)
				{	
				    SetState(STATE_SEEK_RIGHT);
				    return true;				
				}

				if (aimDir.y > 0)
				{					
				   SetState(STATE_SEEK_DOWN);

				}
				else
				{				
				   SetState(STATE_SEEK_UP);					
				}
			}				
		}
		
		return result;
	}
	

	
	/// <summary>
	/// Randomly turns onto the other axis. A draw from 0 to 29 picks one side for 0-9 and the other
	/// for 10-19, and only if that side passes TestSideMove; 20-29 never turns.
	/// </summary>
	private bool CheckToTurnTests()
	{		
		bool result = false;
		
		if (Mathf.Abs(aimDir.x) > Mathf.Abs(aimDir.y))
		{
			

				int turnSwitch = CalnoLioBase.Rand.Next(30);
			
				bool useDown = turnSwitch < 10;
				useDown = useDown && TestSideMove(0, -2);
				
				bool useUp = turnSwitch >= 10 && turnSwitch < 20;
				useUp = useUp && TestSideMove(0, 2);
					
				if (useDown)
				{
				   SetState(STATE_SEEK_DOWN);	
				   return true;
				}
				else if (useUp)
				{	
				   SetState(STATE_SEEK_UP);				
				   return true;					
				}
		}
		else
		{		
				int turnSwitch = CalnoLioBase.Rand.Next(30);
			
				bool useLeft = turnSwitch < 10;
				useLeft = useLeft && TestSideMove(-2, 0);
				
				bool useRight = turnSwitch >= 10 && turnSwitch < 20;
				useRight = useRight && TestSideMove(2, 0);
					
				if (useLeft)
				{
					   SetState(STATE_SEEK_LEFT);			
				       return true;
				}
				else if (useRight)
				{	
				    SetState(STATE_SEEK_RIGHT);
				    return true;				
				}
		}
		
		return result;
	}
	
	public override void Update(FrameTime frameTime)
	{	
		// All timers and movement use this scaled step, so lm speeds up or slows down the shrimp's
		// whole update.
		float totalTime = frameTime.GetStep()  * lm;
		
		if (!PigGameBase.editorActive)
		{
			base.Update(frameTime);
			

		}
		
        if (MidGame.staticMidGame.LevelGameplayRunning() && !MidGame.movieActive)
		{				
			currentStateTime += totalTime;		
			
			UpdateSquish(frameTime);
			
			// If there was no wall contact in the last step, the stuck counter resets, so kh and
			// oldVel are refreshed before moving.
			if (hadWallCollision)
			{
				hadWallCollision = false;
											
			}
			else
			{
				stuckInsideSameCount = 0;
			}
			hadPlayerCollision = false;
	
	       if (stuckInsideSameCount == 0)
		   {				
				kh.set(pos);		       
				oldVel.set(vel);
		   }
				
			pos.add(totalTime * vel.x, totalTime * vel.y);
		} 
		
		// These timers and the sub-state timer keep running even when gameplay is paused or a
		// movie is playing.
		sparkTimer.update(totalTime);
		oilTimer.update(totalTime);
		oilPuddleTimer.update(totalTime);
		
		subStateTimer += totalTime;
		targetTestTimer.update(totalTime);	
		canAttackTimer.update(totalTime);
		playerAcquiredTimer.update(totalTime);
		pillbugHitTimer.update(totalTime);
		
		// The squish sound repeats every 200 time units while moving, louder the closer it is to
		// the current player.
		if (!vel.isZero())
		{			
			soundTimer.update(totalTime);							
			if (soundTimer.isReady())
			{					
				soundTimer.reset();
							
		        float playVolMult = GetVolumeFromPos(MidGame.CurrentPlayer().pos, 300f, 30f);				
				if (OnScreen() && MidGame.staticMidGame.LevelGameplayRunning() )
				{
					PigGameObj.PlaySoundRand(MidGame.SHRIMP_SQUISH1_SOUND, 2, playVolMult);
				}
			}
		}
		
		if (!PigGameBase.editorActive)
		{
			switch (currentState)
			{					
				case STATE_SEEKING :
				{
					PickStartDirection();
				}
				break;				
				case STATE_SEEK_RIGHT :
			    case STATE_SEEK_LEFT :
			    case STATE_SEEK_DOWN :
			    case STATE_SEEK_UP :
				{						
					// Ramps currSpeed up to flySpeed and rebuilds vel along aimDir. Once the cap
					// is reached, vel is left alone, so collisions that zero it keep it at zero
					// until the next state entry.
					if (currSpeed < flySpeed)
					{
						if (subState == SUB_STATE_SEEKING)
						{
							currSpeed += totalTime * accelDrive;
						}
						else
						{	
							currSpeed += totalTime * accelAttack;
						}
						
						if (currSpeed > flySpeed)
						{							
							currSpeed = flySpeed;
						}
						
						vel.set(aimDir);
						vel.multiply(currSpeed);
					}
					

					if (PigGameBase.staticGame.LevelGameplayRunning())
					{							
						DripOilCheck();
						MakeOilPuddleCheck();
					}


					// Turn attempts happen only while seeking. A failed attempt, or takesNextTurn
					// being false, re-arms the timer with 0, so it is checked again on the next
					// ready test.
					if (subState == SUB_STATE_SEEKING)
					{
						lookForTurnTimer.update(totalTime);
						if (lookForTurnTimer.isReady())
						{				
							if (takesNextTurn)
							{
								if (CheckToTurnTests())
							    {
								    lookForTurnTimer.reset(longTurnCheck);	
									takesNextTurn = CalnoLioBase.Rand.NextDouble() > 0.5;
							    }
								else
								{
									lookForTurnTimer.reset(0);
								}
							}
							else
							{
								lookForTurnTimer.reset(0);
							}
							
					   }	

	
						if (canAttackTimer.isReady())
						{						
							CheckToAttack();
						}
					}
					
					WatchBounds();
			    }
				break;
			    case StateKnockedHigh :
			    {
					jiggleTimer.update(totalTime);
					if (jiggleTimer.isReady())
					{
						jiggleTimer.resetRand(0.5f);
						StartSquishInX(1f, 0.5f);
					}
					
					WatchBounds();
				}
				break;
			    case STATE_FLY:
				{	
			        // After playerHitTime in flight, it picks a direction, or falls back to a new
			        // steering point.
			        if (currentStateTime > playerHitTime && 
						!AimAtTargetPickState())
					{		
				        SeekNewTarget(lt);
					}
					
					WatchBounds();
				}
				break;
			    case STATE_STUNNED:
				{
			        vel.x = MathHelp.Decel(vel.x, totalTime, decelMag);
			        vel.y = MathHelp.Decel(vel.y, totalTime, decelMag);
					
			        // Unity's Mathf.Lerp clamps t, so the speed goes from 0.1 to 1.0 over
			        // stunnedTime; at 2500 it is 0.55.
			        currentAnim.SetPlaySpeed( Mathf.Lerp(stunnedAnimSpeedStart, stunnedAnimSpeedEnd, currentStateTime / stunnedTime));
                	
						
			        if (currentStateTime > stunnedTime)
			        {
						// When no direction is found, it stays stunned and retries on the next
						// update after moving lt.
						if (!AimAtTargetPickState())
						{		
				            SeekNewTarget(lt);
						}
						else
						{
							int pickSide = CalnoLioBase.Rand.Next(4);
							
							SetState(STATE_SEEK_DOWN + pickSide);
						}
			        }
					else
					{
				        
					    WatchBounds();
			        }
				}
				break;
			    case STATE_BARFED_ON:
			    {
			        vel.x = MathHelp.Decel(vel.x, totalTime, decelMag);
			        vel.y = MathHelp.Decel(vel.y, totalTime, decelMag);
					
					// The shrimp slides to a stop, then switches to cleaning once barfedOnTime has
					// passed.
					if (currentStateTime > barfedOnTime)
					{
						SetState(PillBugBase.STATE_CLEANING);
					}
					WatchBounds();
			    }
	            break;
  				case PillBugBase.STATE_CLEANING :
				{
					// It spawns barf bits every 200 time units until cleaningTime, then tries to
					// pick a direction each update.
					if (currentStateTime > cleaningTime)
					{						
						if (!AimAtTargetPickState())
						{		
							SeekNewTarget(lt);
						}				
					}
					else
					{
						cleaningFxTimer.update(totalTime);
						if (cleaningFxTimer.isReady())
						{
							cleaningFxTimer.reset();
							DrawBarfBitsTempura();
						}
					}
					WatchBounds();
				}
			 	break;
					
		        case StateKnockedUp:
			    {
				    // The rotation shrinks in inverse proportion to the time spent in the state.
				    angle = traumaWaitTime * 180f/currentStateTime;
					
					jumpSpeedZ += jumpAccZ * totalTime;
					roofZ += jumpSpeedZ * totalTime;
										
					if (roofZ < 0f)
					{
						roofZ = 0f;										
						FallingLandCheck(true);						
						if (onTopWall)
						{							
							SetState(STATE_STUNNED);
						}
					}
				}
				break;
		   
				case STATE_THROWN:
				{
					
					jumpSpeedZ += jumpAccZ * totalTime;
					roofZ += jumpSpeedZ * totalTime;
										
					// Dropping below 0 counts as landing; FallingLandCheck sets the next state,
					// and a wall-top landing is then forced to stunned.
					if (roofZ < 0f)
					{
						roofZ = 0f;										
						FallingLandCheck(true);						
						if (onTopWall)
						{
							SetState(STATE_STUNNED);
						}
					}
				}
				break;
				case STATE_KNOCKED_TO_CEILING :
				{
					float roofDelay = 10f;
					
					roofZ = PillBugBase.roofZHeightTopWall;
					vel.set(0);
										
					if (currentStateTime > roofDelay)
					{
						SetState(StateFallToCeiling);
					}
				}
				break;				
				case StateFallToCeiling :
				{
					float roofDownTime = 700f;
					
					// Lowers roofZ linearly from the wall-top height to 0 over 700 time units,
					// then lands without the high-fall distinction.
					roofZ = Mathf.Lerp(PillBugBase.roofZHeightTopWall, 0f, currentStateTime/roofDownTime);
					
					
					if (currentStateTime > roofDownTime)
					{
						roofZ = 0;
						
						FallingLandCheck(false);
					}
					
				}
				break;
				
				case STATE_START_UP :
				{
					if (!AimAtTargetPickState())
					{		
				        SeekNewTarget(lt);
					}
					
		            WatchBounds();
				}
				break;
				
				case STATE_PLAYER_HIT :
				{
					if (!AimAtTargetPickState())
					{		
				        SeekNewTarget(lt);
					}
								
		            WatchBounds();
				}
				break;
			}
			
			
			
			
			// Caps currSpeed at suckInSpeedMax and rescales vel to that length.
			if (currSpeed > suckInSpeedMax)
			{
				currSpeed = suckInSpeedMax;
				vel.normalize();
				vel.multiply(currSpeed);
			}
			
		}
		
		// The collision rect follows pos every frame, including in the editor.
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
	}

	/// <summary>
	/// Only when the barf option is above least. Each call launches three chunks, alternating
	/// between right and left.
	/// </summary>
	public void DrawBarfBitsTempura()
	{
		if (MidGame.barfOption > MidGame.BARF_OPTION_LEAST)
		{
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(pos.x, pos.y - 12f);

			FxInfoPack.staticPack.speedAdd = 0.2f;
			FxInfoPack.staticPack.speedMin = 0.3f;
			FxInfoPack.staticPack.decelSpeed = 0.001f;
			FxInfoPack.staticPack.decelSpeedSpin = 0.001f;


			FxInfoPack.staticPack.spinSpeedAdd = 0.2f;
			FxInfoPack.staticPack.spinSpeedMin = 0.05f;

				FxInfoPack.staticPack.launchAngleRange = 45;
			
			if (barfThrowRight)
			{
				FxInfoPack.staticPack.velLaunchAngle = 0;
			}
			else
			{
				FxInfoPack.staticPack.velLaunchAngle = 180f;
			}
			
			barfThrowRight = !barfThrowRight;
			
			FxInfoPack.staticPack.newIdleAnimIndex = 23;
			FxInfoPack.staticPack.playSpeed = 0.1f;
			FxInfoPack.staticPack.newLoopingAnim = true;
			FxInfoPack.staticPack.randomizeFrame = true;
			FxInfoPack.staticPack.startScale = 3f;
			FxInfoPack.staticPack.endScale = 0.0f;
			FxInfoPack.staticPack.lifetime = 2000;
			FxChunksGeneral.LaunchGroupSpread(3);

		}
	}
	
	/// <summary>
	/// Fires a 100-degree fan of spark chunks aimed along aimVec, sized to the current X scale,
	/// only when the particle option is above least.
	/// </summary>
	public override void SparksShower(Vec2 aimVec, Vec2 startPos)
	{
		if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
		{
			sparkVec.set(aimVec);
	
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(startPos);
	
			FxInfoPack.staticPack.speedAdd = 0.05f;
			FxInfoPack.staticPack.speedMin = 0.06f;
	
			FxInfoPack.staticPack.launchAngleRange = 100;
			FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees(MathHelp.VectorToAng(sparkVec));
			FxInfoPack.staticPack.launchAngleIsVel = true;
			FxInfoPack.staticPack.newIdleAnimIndex = 46;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.randomizeFrame = false;
			FxInfoPack.staticPack.startScale = scale.x;
			FxInfoPack.staticPack.spinSpeedAdd = 0;
			FxInfoPack.staticPack.spinSpeedMin = 0;
			FxInfoPack.staticPack.endScale = scale.x;
			FxInfoPack.staticPack.lifetime = 600;
	
			if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
			{
				FxChunksGeneral.LaunchGroupSpread(4);
			}
			else
			{
				FxChunksGeneral.LaunchGroupSpread(1);
			}
		}
	}
	
	/// <summary>
	/// Oil spray chunks spawn within 8 units of startPos, shrink from 1.6 to 0.3 of the X scale and
	/// need a particle option above "some".
	/// </summary>
	private void MakeOil(Vec2 aimVec, Vec2 startPos)
	{
		if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
		{
			sparkVec.set(aimVec);
	
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(startPos);
	
			FxInfoPack.staticPack.spawnRangeX = 8;
			FxInfoPack.staticPack.spawnRangeY = 8;
	
			FxInfoPack.staticPack.speedAdd = 0.15f;
			FxInfoPack.staticPack.speedMin = 0.07f;
	
			FxInfoPack.staticPack.launchAngleRange = 100;
			FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees(MathHelp.VectorToAng(sparkVec));
			FxInfoPack.staticPack.launchAngleIsVel = true;
			FxInfoPack.staticPack.newIdleAnimIndex = 46;
			FxInfoPack.staticPack.newLoopingAnim = true;
			FxInfoPack.staticPack.randomizeFrame = true;
			FxInfoPack.staticPack.startScale = 1.6f * scale.x;
			FxInfoPack.staticPack.spinSpeedAdd = 0.1f;
			FxInfoPack.staticPack.spinSpeedMin = 0;
			FxInfoPack.staticPack.endScale = 0.3f * scale.x;
			FxInfoPack.staticPack.lifetime = 350;
	
			FxChunksGeneral.LaunchGroupSpread(3);
		}
	}
	
	/// <summary>
	/// drawComplete keeps each instance to one draw per frame.
	/// </summary>
	public override void Draw()
	{					
		if (!drawComplete)
		{				
			int currAnimIndex = currentAnim.AnimIndex();
			
			// Airborne animations first draw a shadow at a fixed high offset, since DrawShadow
			// draws nothing.
			if (currAnimIndex == ANIMS_JUMPING || 
				currAnimIndex == ANIMS_KNOCKED_UP)
			{				
				PigGameObj.scrapDrawVec1.set(pos);
				PigGameObj.scrapDrawVec1.add(PigGameObj.shadowOfsHigh);
				
				currentAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin,
					scale, 0, 0, 0, PigGameObj.shadowAlphaBall);
			}		
			
			// The body is drawn through the camera helper with roofZ as the height, so arcs show
			// up as lift on screen.
			PigGameObj.PrepScrapDrawVecsCamera(pos, roofZ, scale, roofZ);
					
			currentAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin,
				PigGameObj.scrapDrawVec2, color);
				
			drawComplete = true;
		}
	}		
	
	/// <summary>
	/// Intentionally empty; shadows are drawn only inside Draw for the jumping and knocked-up
	/// animations.
	/// </summary>
	public override void DrawShadow()
	{		
	}	
}
