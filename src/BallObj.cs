/*
 * Moves a ball over the level floor and handles it being spat, thrown, captured, eaten or launched
 * into a jump, plus its collisions with walls and other balls. Each frame Update advances the
 * effect timers, keeps the ball in the level's moving-ball list while currSpeed is nonzero, and
 * runs CapturedState or one of two jump integrators, which finish through EndJumping. Entering
 * STATE_JUMPING in SetState recomputes the flight from jumpTargetPos, so callers set the target
 * before it and override velocity or vertical acceleration after it. Effects are built by clearing
 * and filling the shared FxInfoPack.staticPack, then calling a launcher.
 */
using UnityEngine;

public class BallObj : AnimSpriteObj
{
	/// <summary>
	/// A goop ball (also could be as part of a sandwich)
	/// </summary>

	public const int STATE_IDLE = 0;
	public const int STATE_SPIT = 1;
    public const int STATE_CAPTURED = 5;
    public const int STATE_JUMPING = 8;
	public const int STATE_ROCKET_BARF = 10;
	public const int STATE_CONVERTED = 19;
	public const int STATE_RESPAWN_WAIT = 9; //delay before respawn
	/// <summary>
	/// Has the same value 10 as STATE_ROCKET_BARF, so the STATE_RESPAWN test in CanBeEaten matches
	/// both states.
	/// </summary>
	public const int STATE_RESPAWN = 10; //time that goes from appear to disappear
	
	public const int ANIMS_IDLE = 0;
	public const int ANIMS_BARF = 1;
	public const int ANIMS_POWERUP_CYAN = 2;
	public const int ANIMS_POWERUP_RED = 3;
	public const int ANIMS_SMOKE = 4;
	public const int ANIMS_EIGHT_RED = 5;
	public const int ANIMS_EIGHT_YELLOW = 6; //faster
	public const int ANIMS_EIGHT_GREEN = 7;
	public const int ANIMS_EIGHT_BLUE = 8; //bigger
	public const int ANIMS_BROKEN = 9;
	public const int ANIMS_SPIKES = 12;
	public const int ANIMS_MAX = 13;

	/// <summary>
	/// Indexes the one-animation flash set that StaticLoad builds, and is the animation index
	/// MakeFlash and SetDeletedVisual give to flash effects. It is separate from the ball animation
	/// indexes above, which is how it can also be 0.
	/// </summary>
	public const int ANIMS_FLASH = 0;

	/// <summary>
	/// Shared by every ball and built once by StaticLoad. DrawBackFlash and DrawBackFlashRing draw
	/// through currentAnimFlash, so StaticLoad must have run before any ball is drawn.
	/// </summary>
	private static SpriteAnimationSet spriteSheetFlash = null;
	protected static SpriteAnimation currentAnimFlash = null;

	protected static float flashBackgroundAlphaBright = 0.35f;

	public const int ATTR_NONE = 0;
	public const int ATTR_BARF = 1;
	public const int ATTR_POWERUP_CYAN = 2;
	public const int ATTR_POWERUP_RED = 3;
	public const int ATTR_SMOKE = 4;
	public const int ATTR_EIGHT = 5;
	public const int ATTR_SANDWICHPART = 6;

	public const int ATTR_BIRD_EGG = 7;
	public const int ATTR_SPIKES = 8;
	public const int ATTR_CUE = 9;

	public const int ATTR_AIM = 10;
	public const int ATTR_POWERUP_BASE = 11;
	public const int ATTR_BOMB = 12;
	public const int ATTR_WASABI = 13;
	public const int ATTR_DART = 14;
	public const int ATTR_JELLO = 15;
	public const int ATTR_PIE = 16;
	public const int ATTR_GUM = 17;
	public const int ATTR_SODA = 18;
	public const int ATTR_MEGA_WHEEL = 20;
	public const int ATTR_PILL_BUG_WALKING = 21;
	public const int ATTR_PILL_BUG_SUSHI_CHEF = 22;
	public const int ATTR_SUSHI_KNIFE = 23;
	public const int ATTR_PILL_BUG_DART_THROWER = 24;
	/// <summary>
	/// Has the same value 24 as ATTR_PILL_BUG_DART_THROWER, so a comparison against either constant
	/// matches a ball carrying the other.
	/// </summary>
	public const int ATTR_PILL_BUG_PIE_THROWER = 24;
	public const int ATTR_DISGUISE_POWERUP = 25;
	public const int ATTR_PINATA = 26;
	public const int ATTR_QUEST = 27;
	public const int ATTR_ICE_CUBE = 28;
	public const int ATTR_BEER = 29;
	public const int ATTR_BOMB_RESPAWN = 30;
	public const int ATTR_SPIKES_BIG = 31;
	public const int ATTR_BOWLING = 32;
	public const int ATTR_BOWLING_PIN = 33;
	public const int ATTR_TIE_PEARL = 34;
	public const int ATTR_LEDERHOSEN_BEER = 35;
	public const int ATTR_CIGAR = 36;
	public const int ATTR_SODA_RESPAWN = 37;
	public const int ATTR_SPIKES_YUMMY = 38;
	public const int ATTR_WHEAT_CUTTER = 39;
	public const int ATTR_BALLOON = 40;
	public const int ATTR_SCRUB_SPONGE = 41;
	public const int ATTR_TRASH = 42;
	public const int ATTR_PUZZLE = 43;
	public const int ATTR_BOWLING_PILLBUG = 44;
	public const int ATTR_PILLBUG_PIN = 45;
	public const int ATTR_NACHO_BOSS_CHIP = 46;
	public const int ATTR_SALSA = 47;
	public const int ATTR_FIRE = 48;
	public const int ATTR_CHILI = 49;
	public const int ATTR_SCRUB_SPONGE_RESPAWN = 50;
	public const int ATTR_COIN = 51;
	public const int ATTR_BRAMBLE = 52;

	// the special attributes under the names the pill bugs test them by
	public static class ID
	{
		public const int BARF_PROJ = ATTR_BARF;
		public const int SPACE = ATTR_EIGHT;
		public const int ICE_CUBE = ATTR_ICE_CUBE;
		public const int BEER_MUG = ATTR_BEER;
		public const int FLAMING = ATTR_FIRE;
		// no ball of the game is given these two
		public const int SWEAT = -2;
		public const int WHIFFLE = -3;
	}

	// more names of the bugs for attributes and the ball class: a barfed ball sets a bug
	// barfing, the bombs hurt the glutton, the tennis ball is the plain ball
	public const int objSpecialLetter = ATTR_BARF;
	public const int TYPE_RELEASE = ATTR_BARF;
	public const int ATTRIB_DOOMINOTRAIL = ATTR_BOMB;
	public const int ATTRIB_DOOMINOTRAIL_WALLMODE = ATTR_BOMB_RESPAWN;
	public const int TYPE_TENNIS = PigGameObj.CLASS_BALL;

	// render modes of the effect packs (FxInfoPack.renderMode)
	public enum BLEND_MODE
	{
		NORMAL = Quad.RENDER_MODE_NORMAL,
		ADD = Quad.RENDER_MODE_ADD
	}


	/// <summary>
	/// Holds one of the ATTR_ values, with ATTR_NONE (0) as the default. CountsToBallTotal,
	/// IsBarfedOn, IsSpikeBall, the powerup tests and the effect colours all branch on it.
	/// </summary>
	public int specialAttribute;

	protected int stuckInsideSameCount;

	//special checks
	public bool hadWallCollision;
	public bool hadPlayerCollision;

	//logic
	protected bool movingFromSpawn;
	public bool suckableBall;
	
	//physics
	public Vec2 vel = new Vec2(0);
	protected Vec2 oldVel = new Vec2(0);
	/// <summary>
	/// Scalar speed kept apart from vel. Update decides membership in the moving list from this
	/// value, not from vel, so code that stops a ball has to zero it as well (TurnOnPower does).
	/// </summary>
	public float currSpeed;

	//attraction formulas
	public float suckInSpeedMaxSquared;

	//effect info
	protected float flashBackgroundAlpha = 0.2f;

	//drawing stuff
	public const float ballScaleOrigConst = 2f;

	//floating off floor?
	protected bool damagePendingAfterJump; //if you land on a spike car at just the right moment, you'll be damaged once it falls to the ground
	/// <summary>
	/// Height above the floor, vertical speed and vertical acceleration. The jump states integrate
	/// them each step, and TestWalls treats any jumpPosZ above 0 as airborne.
	/// </summary>
	protected float jumpAccZ;
	protected float jumpPosZ;
	protected float jumpSpeedZ;
	/// <summary>
	/// Copied from jumpPosZ at the start of each Update, before the jump integrators change it, so
	/// it holds the height of the previous frame.
	/// </summary>
	public float oldJumpPosZ;
	/// <summary>
	/// Set whenever an airborne wall test hits something. TestWalls clears it at the start of every
	/// call, so it only describes the current frame.
	/// </summary>
	protected bool jumpBlockedAgain = false;
	/// <summary>
	/// While true, the descent clamps pos so it never passes jumpTargetPos on either axis, and
	/// ClearJumpTarget snaps the ball onto the target before clearing the flag.
	/// </summary>
	protected bool jumpTargetValid = false; //is the jump going towards a specific goal (make sure velocity and speed match up
	/// <summary>
	/// Makes Update run JumpingStateSushiGrass instead of JumpingState. Only StartJump clears it;
	/// the sushi grass, target and jump-again starts set it.
	/// </summary>
	protected bool jumpBySushiGrass;
	//the same jump fields under the names the ball subclasses use
	protected float kl { get { return jumpPosZ; } set { jumpPosZ = value; } }
	protected float kj { get { return jumpSpeedZ; } set { jumpSpeedZ = value; } }
	protected float kk { get { return jumpAccZ; } set { jumpAccZ = value; } }
	protected bool km { get { return jumpBlockedAgain; } set { jumpBlockedAgain = value; } }
	protected Vec2 kh { get { return oldPos; } }
	protected float angleTarget;
	/// <summary>
	/// The partner and drawn-frame count of the last ball-to-ball bounce. OtherBallTest uses them
	/// to handle any pair at most once per frame, whichever of the two balls runs the test.
	/// </summary>
	private PigGameObj lastHitObj;
	private int lastHitFrame;

	/// <summary>
	/// Non-null while an object other than the eating player holds the ball. CapturedState moves
	/// the ball with it, and Draw shows the ball only when specialOwnerDraw is also set.
	/// </summary>
	public PigGameObj specialOwnerObj;
	public bool specialOwnerDraw;
	/// <summary>
	/// While this player is warping out, Draw and DrawShadow draw nothing. A ball captured by it is
	/// drawn lifted by the player's own jump height.
	/// </summary>
	public Player eaterPlayer;
	public Player lastEaterPlayer;
	/// <summary>
	/// When a jump ends, EndJumping passes the ball to this player's EatThisBall and then clears
	/// the reference.
	/// </summary>
	public Player warpPlayer;

	/// <summary>
	/// Set by LaunchByPillbug or SetMadeByPillbug. It makes EndJumping try Explode before landing,
	/// and SetDeleted clears it.
	/// </summary>
	protected bool madeByPillBug;

	//spitting pieces
	public PigGameObj lastSpitterObj;
	/// <summary>
	/// lastSpitterObj is set by ThrowBall and SpitBall; both spitter references are cleared by
	/// SetDeleted so a deleted ball keeps no links to other objects.
	/// </summary>
	public PigGameObj originalSpitterObj;

	protected float hitWidthSquared;

	public int collHitFlags = 0;
	public int collIgnoreFlags;
	/// <summary>
	/// Slot in the level's ballListMoving, or -1 when the ball is not listed. Only AddToMovingList
	/// and RemoveFromMovingList change it.
	/// </summary>
	public int movingListIndex = -1;

	//logic mods
	public int partType = -1;
	/// <summary>
	/// Position that OutOfBounds moves the ball to, used both by WatchBounds and by
	/// TestWallsStartInside.
	/// </summary>
	protected Vec2 safeSpawnPos = new Vec2(0);
	protected Vec2 lastSpawnPos = new Vec2(0);
	/// <summary>
	/// Position at the start of the step. TestWalls and testLOS sweep from here, so Pos,
	/// ClearJumpTarget and CapturedState set it together with pos to keep a teleport from being
	/// swept through walls.
	/// </summary>
	protected Vec2 oldPos = new Vec2(0);
	public float suckInSpeedMax = suckInSpeedMaxOrig; //for spitting size down
    //suck speed
    public float suctionBallMag = 1f;
	
	//velocity
	public float newMaxSpeed = 0.6f;
	/// <summary>
	/// Horizontal speed of a computed jump. CalculateJumpInfo overwrites it, and leaving
	/// STATE_JUMPING resets it to initialFlySpeed, so it only differs from 0.14 while a ball is in
	/// the air.
	/// </summary>
	public float flySpeed = 0.14f;
	static public float initialFlySpeed = 0.14f;

	public int spitterIdLevel = -1;
    public bool canSpitForward = true;
    public bool canAim = true;
    public bool canSpit = true;

	/// <summary>
	/// vel scaled to hitWidthHalf, or zero when the ball is still. TestWalls rebuilds it each call
	/// and adds it to pos so the sweep reaches the leading edge of the ball, not just its centre.
	/// </summary>
	protected Vec2 forwardVec = new Vec2(0);
	
	/// <summary>
	/// TestWallsInAir ORs this into damage type 514 unless it still holds 64, in which case plain
	/// 514 is sent.
	/// </summary>
	protected int attackDamageType = 64;

	public float capturedBallSlowMod = 0.75f;

	protected float shadowAlphaLocal = PigGameObj.shadowAlphaBall;
	public float capturedScaleMod = 0.5f;

	protected bool canJump = true;

	protected Vec2 jumpTargetPos = new Vec2();
	protected Vec2 jumpStartPos = new Vec2();
	protected Vec2 jumpVelXY = new Vec2();

	private Vec2 jumpingDir = new Vec2();

	//effect stuff
	protected DelayTimer attractFxTimer = new DelayTimer(100);
	/// <summary>
	/// All three effect timers advance in Update by the scaled step. Each effect first checks
	/// isReady and then resets its timer, which limits attract particles, mud and oil particles,
	/// and wall chunks to one launch per 100, 50 and 200 time units.
	/// </summary>
	protected DelayTimer generalFxTimer = new DelayTimer(50);
	protected DelayTimer bumpFxTimer = new DelayTimer(200);

	//ball mass
	protected float ballMass = 1;

	protected Vec2 oldScale = new Vec2();

	/// <summary>
	/// Reset to -1 by Spawn on every reuse of the object.
	/// </summary>
	public int playerNum = -1;

    /// <summary>
    /// The field initializer sets suckInSpeedMax to 0.4, so the squared value starts at 0.16. The
    /// circle and wallblock collision flags set here are the ones OtherBallCollision and
    /// OtherRectBallCollision require before they test at all.
    /// </summary>
    public BallObj()
	{
		suckInSpeedMaxSquared = suckInSpeedMax * suckInSpeedMax;
		madeByPillBug = false;

		classType = PigGameObj.CLASS_BALL;
		classFlags = PigGameObj.CLASS_FLAG_LIST_MOVING;

		collFlags = PigGameObj.COLL_TYPE_CIRCLE | PigGameObj.COLL_TYPE_WALLBLOCK;
	}

	public Vec2 GetOldPos()
	{
		return oldPos;	
	}

	public Vec2 ForwardVec()
	{
		return forwardVec;
	}

	/// <summary>
	/// Scales from suckInSpeedMaxOrig rather than the current value, so repeated calls do not
	/// compound. With suckMod 0.5 the max becomes 0.2 and the squared value 0.04.
	/// </summary>
	public void getSuckInSpeedMax(float suckMod) //for power ups and spitting
	{
		suckInSpeedMax = suckInSpeedMaxOrig * suckMod;
		suckInSpeedMaxSquared = suckInSpeedMax * suckInSpeedMax;
	}

	public override bool isBall()
	{
		return true;
	}


	public virtual void RefreshAnim() {}
	
	/// <summary>
	/// The single entry point for state changes. It first runs the exit step for the old state,
	/// then resets the state time and scale, then runs the entry step for the new state.
	/// </summary>
	public override void SetState(int newState)
	{
		
		int oldState = currentState;

		switch(oldState)
		{
			case STATE_JUMPING:
				// Only a real change out of jumping lands the ball: height to 0, collision on,
				// flySpeed back to 0.14. Calling SetState(STATE_JUMPING) while already jumping
				// skips this but still runs the entry step below.
				if(newState != currentState) 
				{
					jumpPosZ = 0;
					CollOn(true);

					flySpeed = initialFlySpeed;
					
				}
				
				break;
		}
		// Every call, even to the same state, restores the base scale. That drops any earlier flip
		// or captured size, which is why the jump entry below reapplies the flip.
		currentStateTime = 0;
		
		currentState = newState;
		scale.set(GetMyBallScale());

		switch(currentState)
		{
            case STATE_CAPTURED:
                // A ball held by an owner with no eater loses collision. DisconnectCapturedBall
                // turns it back on when it clears the owner.
                if(eaterPlayer == null)
                {
                    CollOn(false);
                }
			break;
			case STATE_JUMPING:
				angleTarget = 0;
				// The vertical start speed is set before CalculateJumpInfo because that method
				// derives jumpAccZ from jumpSpeedZStart, so the peak comes at its computed jump
				// time. It also replaces vel and flySpeed.
				jumpSpeedZ = jumpSpeedZStart;
                
                CalculateJumpInfo();
                
				// Clamps a negative leftover height to 0 before the climb starts.
				if (jumpPosZ < 0)
				{
					jumpPosZ = 0;
				}
				
				// Reads the vel that CalculateJumpInfo just set and mirrors the sprite toward the
				// horizontal travel direction. A vel.x of exactly 0 counts as facing right.
				if (vel.x < 0)
				{
					scale.x = -Mathf.Abs(scale.x);
				}
				else if (vel.x >= 0)
				{
					scale.x = Mathf.Abs(scale.x);
				}
			break;
		}
	}

	public virtual void WarpReset()
	{
		SetState(STATE_IDLE);
	}

	public virtual bool isCaptureable()
	{
		return true;
	}
	
	/// <summary>
	/// Phones use ballScaleOrig (2). Tablets add Player.tabletExtraScale to it.
	/// </summary>
	public virtual float GetMyBallScale()
	{
		if (MidGame.IsTablet())
		{
			return ballScaleOrig + Player.tabletExtraScale;
		}

		return ballScaleOrig;
	}

	public Vec2 GetOldVelocity()
	{
		return oldVel;
	}
	
	/// <summary>
	/// Sets oldPos as well so the next TestWalls sweep starts at the new spot instead of crossing
	/// everything between the old and new position.
	/// </summary>
	public override void Pos(Vec2 newPos)
	{
		pos.set(newPos);
		oldPos.set(pos);
	}

	/// <summary>
	/// Only plain, barfed and yummy-spike balls count; every other attribute is left out of the
	/// total.
	/// </summary>
	public bool CountsToBallTotal()
	{
		//uses balls left check
		return specialAttribute == ATTR_NONE ||
				specialAttribute == ATTR_BARF ||
				specialAttribute == ATTR_SPIKES_YUMMY;
	}

	public bool IsTennisBarfBall()
	{
		return classType == CLASS_BALL &&
			specialAttribute == ATTR_BARF;
	}

	public virtual bool IsOnFire()
	{
		return false;
	}

	public override bool isJumping()
	{
		return currentState == STATE_JUMPING;
	}

	public override bool IsBarfedOn()
	{
		return specialAttribute == ATTR_BARF;
	}

	/// <summary>
	/// Zeroes both vel and currSpeed only in idle or spit. A jumping or captured ball keeps its
	/// motion.
	/// </summary>
	public void TurnOnPower(bool powerSet)
	{
        if (currentState == STATE_IDLE || currentState == STATE_SPIT)
		{
            vel.set(0, 0);
            currSpeed = 0;
		}
	}

	public bool IsSpikeBall()
	{
		return specialAttribute == ATTR_SPIKES;
	}

	public override bool SetClean()
	{
		return IsBarfedOn();
	}

	public bool PowerupCyanBall()
	{
		return specialAttribute == ATTR_POWERUP_CYAN;
	}

	public bool PowerupRedBall()
	{
		return specialAttribute == ATTR_POWERUP_RED;
	}


	public virtual bool CanShootInsideObj(PigGameObj hitBlock)
	{
		return false;
	}

	public virtual void SetStateHitHard()
	{
	}

	public bool InSpitState()
	{
		if (currentState == STATE_SPIT)
		{
			return true;
		}

		return false;
	}

	public virtual float SuctionBallMagFan()
	{
		return suctionBallMag;
	}

	/// <summary>
	/// Reports 0 during STATE_SPIT. SuctionBallMagFan returns the magnitude in every state.
	/// </summary>
	public virtual float SuctionBallMag()
	{
		if (currentState == STATE_SPIT)
		{
			return 0;
		}

		return suctionBallMag;
	}

	public virtual bool EatenByPig(Player newEaterPlayer)
	{
		return false;
	}

	/// <summary>
	/// The target is stored before SetState because entering STATE_JUMPING computes the flight from
	/// jumpTargetPos. The pill-bug flag then makes EndJumping try Explode on landing.
	/// </summary>
	public virtual void LaunchByPillbug(Vec2 newJumpTarget)
	{
        jumpTargetPos.set(newJumpTarget);

        madeByPillBug = true;
		
		SetState(STATE_JUMPING);
	}

	public void SetMadeByPillbug()
	{
		madeByPillBug = true;
	}

	/// <summary>
	/// Normalizes the direction and scales it to bigSpitSpeed. For direction (3, 4) vel becomes
	/// (0.48, 0.64). Unlike SpitBall it does not change state.
	/// </summary>
	public virtual void ThrowBall(float newDirX, float newDirY, PigGameObj throwerObj)
	{
		vel.x = newDirX;
		vel.y = newDirY;

		vel.normalize();
		newMaxSpeed = bigSpitSpeed;
		vel.multiply(newMaxSpeed);

		lastSpitterObj = throwerObj;
	}
	
	/// <summary>
	/// Same scaling as ThrowBall, then STATE_SPIT. SetState does not touch vel outside the jump
	/// entry, so the velocity set here survives the state change.
	/// </summary>
	public virtual void SpitBall(float newDirX, float newDirY, PigGameObj spitterObj, bool spitFromAttacked)
	{
		vel.x = newDirX;
		vel.y = newDirY;

		vel.normalize();
		newMaxSpeed = bigSpitSpeed;

		//if spitting from default, account for pump upgrade power level
		if (spitterObj != null && spitterObj.classType == PigGameObj.CLASS_PLAYER_NORMAL)
		{
			// Only a normal player adds its upgrade bonus. For example, a bonus of 0.1 turns the
			// 0.8 base into 0.9 before vel is scaled.
			Player player = (Player)spitterObj;
			
			newMaxSpeed += player.GetExtraBallSpitSpeed();
		}

		vel.multiply(newMaxSpeed);
	
		SetState(STATE_SPIT);

		lastSpitterObj = spitterObj;
	}

	public virtual bool IsSpitting()
	{
		return false;
	}

	public virtual bool FavoriteGoalTypeInUse(Player playerObj)
	{
		return true;
	}

	/// <summary>
	/// Returns true unless the ball is already converted.
	/// </summary>
	public bool SpikeYummyTryConversion()
	{
		return !(currentState == STATE_CONVERTED);
	}

	/// <summary>
	/// A converted ball re-enters STATE_CONVERTED on each call, which restarts its state time and
	/// resets its scale.
	/// </summary>
	public void SpikeYummyUpdateConversion()
	{
		if (currentState == STATE_CONVERTED)
		{
			SetState(STATE_CONVERTED);
		}
	}
	
	public void MakeFlash(float flashSize)
	{
		MakeFlash(flashSize, pos);
	}

	/// <summary>
	/// Fills the shared effect pack with a non-looping flash of constant size at newPos and
	/// launches one flash. The no-argument overload uses size 3 at the ball's own position.
	/// </summary>
	public void MakeFlash(float flashSize, Vec2 newPos)
	{		
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(newPos);
		FxInfoPack.staticPack.newIdleAnimIndex = ANIMS_FLASH;
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.startScale = flashSize;
		FxInfoPack.staticPack.endScale = flashSize;

		FlashObj.LaunchGroupSpread(1);
	}

	public void MakeFlash()
	{
		MakeFlash(3.0f);
	}


	/// <summary>
	/// The bumping ball's velocity is copied before that ball is deleted, so the converted ball
	/// carries on with its motion.
	/// </summary>
	public void SpikeYummyStartConverted(BallObj bumpBall)
	{
		//launch FX
		MakeFlash();
		
		//other attributes
		vel.set(bumpBall.vel);

		//clean up
		SetState(STATE_CONVERTED);
		bumpBall.SetDeleted();
	}

	/// <summary>
	/// A ball already in STATE_SPIT keeps that state; any other goes idle. Collision comes back on
	/// only when a special owner was holding the ball.
	/// </summary>
	public virtual void DisconnectCapturedBall()
	{
		//generic reactions
		if (currentState != STATE_SPIT)
		{
			SetState(STATE_IDLE);
		}

		if (specialOwnerObj != null)
		{
			specialOwnerObj = null;
			CollOn(true);
		}
	}


	/// <summary>
	/// With bigSpitSpeed 0.8: a speed of 1.0 is clamped to 0.8 and slowed at rate 0.0004. A speed
	/// of 0.6, above half of 0.8, is slowed at twice that rate, 0.0008. At 0.4 or below the rate is
	/// 0.0004. vel is rescaled to the new speed and newMaxSpeed follows it.
	/// </summary>
	public virtual void SlowDownGoop()
	{
		float timePassed = MidGame.staticMidGame.frameTime.GetStep();

		float decelSlow = 0.0004f;
		float decelRestAdd = decelSlow;
		
		if (currSpeed > bigSpitSpeed)
		{
			currSpeed = bigSpitSpeed;
		}
		else if (currSpeed > 0.5f * bigSpitSpeed)
		{
			decelRestAdd = 2.0f * decelSlow;
		}

		currSpeed = MathHelp.Decel(currSpeed, timePassed, decelRestAdd);

		vel.normalize();
		vel.multiply(currSpeed);
		newMaxSpeed = currSpeed;
	}
		
	//test line of sight
	protected virtual bool testLOS(Vec2 testPos)
	{
		// Returns true when no wall lies on the segment from oldPos to testPos.
		lineStartPos.set(oldPos);
		lineEndPos.set(testPos);
		PigGameObj hitObj = MidGame.CurrentLevel().LineHitWallObjs4(lineStartPos, lineEndPos, 1, -1, -1, -1);
		
		if (hitObj != null) //hitWall
		{
			return false;
		}

		return true;
	}

	public virtual void TestWallHit(WallBlock wallObj)
	{}

	/// <summary>
	/// By default a ball that reaches a target is deleted; subclasses can override this.
	/// </summary>
	public virtual void BallGoesInTarget(PigGameObj targetObj, bool finalPoint)
	{
		SetDeleted();
	}

	public virtual void SandwichPartGoesOnPlate(SandwichPlate targetObj, bool finalPoint)
	{}
	
	
	/// <summary>
	/// Resets the idle timer, then caps vel at length 1. currSpeed takes the length measured before
	/// the cap: a vel of length 1.5 ends as length 1 with currSpeed 1.5.
	/// </summary>
	public virtual void VelocityAdded()
	{
		if (currentState == STATE_IDLE)
		{
			currentStateTime = 0;
		}

		float hitSpeed = vel.length();

		if (hitSpeed > 1f)
		{
			vel.normalize();
			vel.multiply(1f);
		}

		currSpeed = hitSpeed;
	}



	public override Vec2 GetVelocity()
	{
		return vel;
	}

	public override void AddExternalVelocity(Vec2 newVel)
	{
		vel.add(newVel);
		VelocityAdded();
	}

	public virtual void BreakTether()
	{}

	
	/// <summary>
	/// Points vel from pos toward the target at flySpeed times speedMod. With flySpeed 0.14 and
	/// speedMod 2 the speed is 0.28.
	/// </summary>
	public void VelAimAtTarget(Vec2 targetPos, float speedMod)
	{
		vel.set(targetPos);
		vel.subtract(pos);
		vel.normalize();
		vel.set(flySpeed * speedMod * vel.x, 
								flySpeed * speedMod * vel.y);
	}

	public virtual void BirdEggGoesOnNest(BirdNest targetObj, bool finalPoint)
	{}

	public virtual bool IsShotType()
	{
		return false;
	}


	public override float GetPosZ()
	{
		return jumpPosZ;
	}

	/// <summary>
	/// Tests for a hit only when both the ball and the player are exactly on the floor. Any jump
	/// height on either side means no hit.
	/// </summary>
	public virtual bool PlayerCollisionTest(Player player)
	{
		//circle hit test with pig
		if ((player.jumpPosZ == 0) &&
			(jumpPosZ == 0))
		{
			return CollHelp.CircleCircleHit(player.pos, player.hitWidthHalf, pos,
													hitWidthHalf, true);
		}
		return false;
	}


	public virtual bool HitPlayerCheck(Player player)
	{
		return false;
	}

	public virtual void HitWallBounce(CollHit collHit)
	{}

	/// <summary>
	/// At most one particle per attractFxTimer period. It has a random start scale of 2 to 4, alpha
	/// 0.7 to 1.0 and lifetime 100 to 400, shrinks to 0.01, and is tinted by the ball's attribute.
	/// newOwner ties it to targetObj.
	/// </summary>
	public virtual void LaunchAttractParticles(PigGameObj targetObj)
	{
        if (attractFxTimer.isReady())
        {
            attractFxTimer.reset();

            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(pos);

            FxInfoPack.staticPack.newIdleAnimIndex = FxAttractParticles.ANIMS_BALL_IDLE;
            FxInfoPack.staticPack.newLoopingAnim = false;
            FxInfoPack.staticPack.startScale = (float)(CalnoLioBase.Rand.NextDouble() *
                                    2f + 2f);
            FxInfoPack.staticPack.newAlpha = (float)(CalnoLioBase.Rand.NextDouble() * 0.3f +
                                    0.7f);
            FxInfoPack.staticPack.endScale = 0.01f;
            FxInfoPack.staticPack.speedAdd = 0;
            FxInfoPack.staticPack.speedMin = 0.5f;
            FxInfoPack.staticPack.accAdd = 0.0f;
            FxInfoPack.staticPack.accMin = 0.007f;

            if (specialAttribute == ATTR_BARF)
            {
                FxInfoPack.staticPack.newRed = 0.7f;
                FxInfoPack.staticPack.newGreen = 1f;
                FxInfoPack.staticPack.newBlue = 0.6f;
            }
            else if (specialAttribute == ATTR_SPIKES)
            {
                FxInfoPack.staticPack.newRed = 1;
                FxInfoPack.staticPack.newGreen = 0.7f;
                FxInfoPack.staticPack.newBlue = 0.6f;
            }
            else
            {
                FxInfoPack.staticPack.newRed = PigGameButton.solnoro_Red;
                FxInfoPack.staticPack.newGreen = PigGameButton.solnoro_Green;
                FxInfoPack.staticPack.newBlue = PigGameButton.solnoro_Blue;
            }

            FxInfoPack.staticPack.lifetime =
                                    (float)(CalnoLioBase.Rand.NextDouble() * 300f + 100f);
            FxInfoPack.staticPack.newOwner = targetObj;

            FxAttractParticles partFX = FxAttractParticles.Launch();

            if (partFX != null)
            {
                // Under slowed game speed, between 0 and 1 exclusive, the particle gets TimeMod of
                // the inverse; speedMod 0.5 passes 2. Normal or zero speed leaves it alone.
                if (MidGame.staticMidGame.frameTime.speedMod > 0.0f &&
                    MidGame.staticMidGame.frameTime.speedMod < 1.0f)
                {

                    partFX.TimeMod(1f / MidGame.staticMidGame.frameTime.speedMod);
                }
            }
        }
	}

	/// <summary>
	/// Clears the per-use state so a pooled ball starts fresh: ignore list, jump values and warp
	/// player. jumpSpeedZStart is static, so the 0.4 written here applies to every ball.
	/// </summary>
	public override void Spawn()
	{
		base.Spawn();
		shadowAlphaLocal = PigGameObj.shadowAlphaBall;

		playerNum = -1;
		movingFromSpawn = false;

		for (int i = 0; i < ignoreList.Length; i++)
		{
			ignoreList[i] = null;
		}

		ignoreListMax = 0;
		jumpPosZ = 0.0f;
		jumpSpeedZ = 0.0f;
		jumpAccZ = 0.0f;
        jumpSpeedZStart = 0.4f;
        jumpBlockedAgain = false;
		jumpTargetValid = false;
		jumpBySushiGrass = false;

		damagePendingAfterJump = false;

		warpPlayer = null;
	}

	

	public virtual bool Explode(PigGameObj hitObj)
	{
		return false;
	}
	

	/// <summary>
	/// True while the ball itself is jumping, or while it is held by an eater that is off the
	/// floor.
	/// </summary>
	public virtual bool NeedsJumpingDraw()
	{
		if (isJumping())
		{
			return true;
		}
		else if (eaterPlayer != null)
		{
			return (eaterPlayer.jumpPosZ != 0);
		}

		return false;
	}

	/// <summary>
	/// Always returns true. A pill-bug ball whose Explode returns true stops there without landing.
	/// Otherwise a ball that is not deleted snaps to its target, lands in STATE_IDLE, and is then
	/// handed to a pending warpPlayer.
	/// </summary>
	public virtual bool EndJumping()
	{
		if (madeByPillBug)
		{
			// Explode is called with null because the landing has no hit object.
			if (Explode(null))
			{
				return true;
			}
		}

		if (!deleted)
		{
            ClearJumpTarget();

            jumpPosZ = 0;
			SetState(STATE_IDLE);

			if (warpPlayer != null)
			{
				warpPlayer.EatThisBall(this);
				warpPlayer = null;
			}
		}

		return true;
	}


	/// <summary>
	/// Pos moves oldPos as well, so the snap to the target is not swept through walls on the next
	/// test.
	/// </summary>
	protected void ClearJumpTarget()
	{
		if (jumpTargetValid)
		{
			Pos(jumpTargetPos);
			jumpTargetValid = false;
		}
	}

	/// <summary>
	/// Starts a new sushi-grass style hop, 128 units (2 × 64) onward, from wherever the current
	/// jump is. ClearJumpTarget runs first, so a ball with a valid target is first placed on that
	/// old target.
	/// </summary>
	public virtual void TestJumpAgain(PigGameObj hitObj)
	{
        
        bool lastJumpTargetValid = jumpTargetValid;
        ClearJumpTarget();
        
        currSpeed = jumpSpeedSushiGrass;
		jumpBySushiGrass = true;

		// SetState(STATE_JUMPING) overwrites vel through CalculateJumpInfo, so the incoming
		// velocity is saved here and restored afterwards.
		oldVel.set(vel);

		SetState(STATE_JUMPING);
		float hitVol = GetVolumeFromPos(MidGame.CurrentPlayer().pos, 400f, 30f);

		if (OnScreen())
		{
			PlaySound(MidGame.BALL_JUMP_SOUND1, hitVol);
		}

		vel.set(oldVel);

		float xyMovesBack = 64.0f;
		
		// With a prior target, vel snaps to one axis at speed 0.42, and the target moves 128
		// further along that axis. x wins over y: vel (0.3, 0.3) becomes (0.42, 0) and the target
		// gains 128 in x.
		if (lastJumpTargetValid)
		{
            jumpTargetValid = true;

            if (vel.x > 0)
			{
				vel.set(currSpeed, 0);
				jumpTargetPos.x += 2f * xyMovesBack;
			}
			else if (vel.x < 0)
			{
				vel.set(-currSpeed, 0);
				jumpTargetPos.x -= 2f * xyMovesBack;
			}
			else if (vel.y > 0)
			{
				vel.set(0, currSpeed);
				jumpTargetPos.y += 2f * xyMovesBack;
			}
			else if (vel.y < 0)
			{
				vel.set(0, -currSpeed);
				jumpTargetPos.y -= 2f * xyMovesBack;
			}
		}
		else
		{
			// Without a prior target, the new target is 128 units ahead of pos along the current
			// vel direction.
			scrapVec1.set(vel);
			scrapVec1.normalize();
			scrapVec1.multiply(2.0f * xyMovesBack);
			jumpTargetPos.set(pos);
			jumpTargetPos.add(scrapVec1);
		}
        // Set after SetState because the jump entry in SetState wrote its own computed vertical
        // values.
        jumpSpeedZ = jumpSpeedZStartSushiGrass;
        jumpAccZ = jumpAccZSushiGrass;

        jumpVelXY.set(vel);
	}
		
	/// <summary>
	/// Airborne wall handling. On descent it clamps pos at a valid target, then, below roofZHeight,
	/// tests the current position against walls.
	/// </summary>
	protected void TestWallsInAir()
	{
		//jump target reached
		if (jumpTargetValid)
		{
			if (vel.x > 0 &&
				pos.x > jumpTargetPos.x)
			{
				pos.x = jumpTargetPos.x;
			}
			else if (vel.x < 0 &&
					pos.x < jumpTargetPos.x)
			{
				pos.x = jumpTargetPos.x;
			}

			if (vel.y > 0 &&
				pos.y > jumpTargetPos.y)
			{
				pos.y = jumpTargetPos.y;
			}
			else if (vel.y < 0 &&
					pos.y < jumpTargetPos.y)
			{
				pos.y = jumpTargetPos.y;
			}
		}

		oldPos.set(pos);
		lineStartPos.set(pos);
		lineEndPos.set(pos);
		PigGameBase.debugDraw.DrawLine(lineStartPos, lineEndPos, 1, 1, 1);
		// Above roofZHeight (60) the ball passes over walls untested.
		if (jumpPosZ <= roofZHeight)
		{
			if (MidGame.CurrentLevel().BallLineHitWallObjs(this, lineStartPos, 
																lineEndPos, false)) 
			{
				jumpBlockedAgain = true;
				// Only a falling ball below the roof deals damage: one point, in the direction of
				// its velocity, to the object the hit reports.
				if (jumpSpeedZ < 0 && jumpPosZ < roofZHeight)
				{
					PigGameObj hitObj = (PigGameObj)CollHelp.resultCollHit.gameObj;

					if (hitObj != null)
					{
						//create a damage info for the ball
						DamageInfo.staticDamage.Clear();
						DamageInfo.staticDamage.instigator = this;
						DamageInfo.staticDamage.damager = this;
						DamageInfo.staticDamage.attackDir.set(vel);
						DamageInfo.staticDamage.attackPos.set(pos);
						DamageInfo.staticDamage.damageAmount = 1;

						if (attackDamageType != 64)
						{
							DamageInfo.staticDamage.damageType = 514 | attackDamageType;
						}
						else
						{
							DamageInfo.staticDamage.damageType = 514;
						}

						hitObj.DamageHit(DamageInfo.staticDamage);

                        // The hit object lets the ball bounce off it. Lifting the ball 0.1 above
                        // the roof first keeps the next frame's test from hitting the same object
                        // again.
                        if (hitObj.playerCanJumpAgainOnMe)
                        {
                            jumpPosZ = roofZHeight + 0.1f;
                            TestJumpAgain(hitObj);
                        }
					}
				}

				
			}
		}
	}

	/// <summary>
	/// Starts a jump and then places it at the given height with zero vertical speed, so it only
	/// falls from there. If the ball is already jumping, StartJump does nothing and only these two
	/// overrides apply.
	/// </summary>
	public void StartJumpMidAir(Vec2 newJumpVel, float newJumpPosZ)
	{
		if (!canJump)
		{
			return;
		}


		StartJump(newJumpVel);
		jumpPosZ = newJumpPosZ;
        jumpSpeedZ = 0;
    }

	/// <summary>
	/// A no-op while already jumping. Otherwise it enters the jump, then replaces the velocity
	/// CalculateJumpInfo computed with newJumpVel. No target is set, so the landing point follows
	/// from that velocity.
	/// </summary>
	public void StartJump(Vec2 newJumpVel)
	{
		if (!canJump)
		{
			return;
		}

        if (currentState != STATE_JUMPING)
		{
			SetState(STATE_JUMPING);
			jumpTargetValid = false;
		    vel.set(newJumpVel);
			jumpVelXY.set(vel);
			jumpBySushiGrass = false;
        }
	}

    /// <summary>
    /// The target is whole tiles away along newJumpDir. With spaceCount 3 and direction (1, 0) it
    /// lies 192 units to the right.
    /// </summary>
    public void StartJumpBlocks(Vec2 newPos, Vec2 newJumpDir, int spaceCount)
    {
        if (!canJump)
        {
            return;
        }

        pos.set(newPos);
        float blockWidth = Defines.TILEWIDTH;

        jumpTargetPos.set(pos.x + spaceCount * newJumpDir.x * blockWidth,
                                pos.y + spaceCount * newJumpDir.y * blockWidth);

        SetState(STATE_JUMPING);
    }

	/// <summary>
	/// Places the ball and aims the computed jump at endPos.
	/// </summary>
	public void StartJumpEndPos(Vec2 newPos, Vec2 endPos)
	{
        if (!canJump)
        {
            return;
        }

        pos.set(newPos);

        jumpTargetPos.set(endPos);

        SetState(STATE_JUMPING);
    }


    /// <summary>
    /// Returns false when the ball cannot jump, is already jumping, or is waiting to respawn. The
    /// target lies 10 tiles (640 units) along the direction. vel is the raw direction vector, not
    /// normalized, and the vertical start is doubled to 1.0.
    /// </summary>
    public bool StartJumpWaterGeyser(Vec2 newJumpDir, Vec2 startPos)
    {
        if (!canJump)
        {
            return false;
        }

        if (currentState != STATE_JUMPING &&
            currentState != STATE_RESPAWN_WAIT) //don't interrupt the burst in,  since it cuts off PB
        {
            ClearJumpTarget();
            jumpingDir.set(newJumpDir);
            Pos(startPos);

            float blockWidth = Defines.TILEWIDTH;

            int blockCount = 10;

            jumpTargetPos.set(startPos.x + blockCount * jumpingDir.x * blockWidth,
                                    startPos.y + blockCount * jumpingDir.y * blockWidth);
            
            jumpStartPos.set(startPos);

            SetState(STATE_JUMPING);

            jumpAccZ = jumpAccZSushiGrass;
            jumpTargetValid = true;

            vel.set(jumpingDir);

            currSpeed = vel.length();
            jumpVelXY.set(vel);

            // Written after SetState so it replaces the value set by the jump entry.
            jumpSpeedZ = 2f * jumpSpeedZStartSushiGrass;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Silently ignored while jumping or waiting to respawn. newJumpVec is both the offset to the
    /// target (its length is the distance) and, once normalized, the direction travelled at speed
    /// 0.42.
    /// </summary>
    public void StartJumpSushiGrass(Vec2 newJumpVec, Vec2 startPos)
	{
		if (!canJump)
		{
			return;
		}

		if (currentState != STATE_JUMPING &&
			currentState != STATE_RESPAWN_WAIT) //don't interrupt the burst in,  since it cuts off PB
		{
		    ClearJumpTarget();
			jumpingDir.set(newJumpVec);
			
			// The target is stored before normalizing, so it keeps the full length of newJumpVec.
			jumpTargetPos.set(startPos);
			jumpTargetPos.add(jumpingDir);
			
			jumpStartPos.set(startPos);

			Pos(startPos);

			SetState(STATE_JUMPING);

			jumpAccZ = jumpAccZSushiGrass;
			jumpTargetValid = true;

			jumpingDir.normalize();
			vel.set(jumpingDir);

			currSpeed = jumpSpeedSushiGrass;
            vel.multiply(currSpeed);
            jumpVelXY.set(vel);

			jumpSpeedZ = jumpSpeedZStartSushiGrass;

			jumpBySushiGrass = true;
		}
    }

	/// <summary>
	/// Skipped while waiting to respawn or jumping. Speed is distance / 500: a target 1000 units
	/// away gives 0.5. The vertical values come from the sushi-grass constants.
	/// </summary>
	public void StartJumpToTarget(PigGameObj targetObjNew)
	{
		if (!canJump)
		{
			return;
		}

		if (currentState != STATE_RESPAWN_WAIT &&
			currentState != STATE_JUMPING) //don't interrupt the burst in,  since it cuts off PB
		{
		    ClearJumpTarget();
            jumpingDir.set(targetObjNew.pos);
			jumpingDir.subtract(pos);

			float dist = jumpingDir.length();
			jumpingDir.normalize();

			jumpTargetPos.set(targetObjNew.pos);
			
			jumpStartPos.set(pos);

			SetState(STATE_JUMPING);

			jumpAccZ = jumpAccZSushiGrass;
			jumpTargetValid = true;

			jumpingDir.normalize();
			vel.set(jumpingDir);

			// newMaxSpeed is matched to this speed.
			currSpeed = dist/500f;
			newMaxSpeed = currSpeed;
			vel.multiply(currSpeed);

            jumpVelXY.set(vel);

			jumpSpeedZ = jumpSpeedZStartSushiGrass;

			jumpBySushiGrass = true;
		}
    }

    /// <summary>
    /// Returns a new vector from beginPos to endPos; the inputs are not changed.
    /// </summary>
    public static Vec2 CalculateJumpInfoVec(Vec2 endPos, Vec2 beginPos)
    {
        Vec2 jumpVec = new Vec2(0);

        jumpVec.set(endPos.x - beginPos.x, endPos.y - beginPos.y);
        
        return jumpVec;
    }


    /// <summary>
    /// Sets vel, flySpeed and jumpAccZ from the distance to jumpTargetPos. It takes jumpTime as the
    /// time to the peak, so total flight is about 2 × jumpTime at flySpeed.
    /// </summary>
    public void CalculateJumpInfo()
    {
        //calc how long the jump will take
        vel.set(CalculateJumpInfoVec(jumpTargetPos, pos));

        
        float tripLen = vel.length();

        vel.normalize();

        // The default jump time of 1500 is also the lower bound used below.
        float jumpTime = minFlyTime;

        flySpeed = 0.25f;

        // A short trip slows down to stretch over 1500 each way. For 500 units: 500 / 0.5 = 1000 <
        // 1500, so flySpeed = 500 / 1500 / 2 × 1.05 = 0.175, jumpTime stays 1500, and jumpAccZ =
        // -0.4 / 1500.
        if((tripLen / (2 * flySpeed)) < minFlyTime)
        {
            flySpeed = ((tripLen / minFlyTime) / 2f) * 1.05f;
            
            vel.multiply(flySpeed);

            
            tripLen = 2 * flySpeed * minFlyTime;

            //recalculate trip
            scrapVec1.set(jumpTargetPos);
            scrapVec1.subtract(pos);

            if (scrapVec1 != Vec2.ZERO)
            {
                scrapVec1.normalize();
                scrapVec1.multiply(tripLen);
                scrapVec1.add(pos);
            }
        }
        else
        {
            // A long trip keeps speed 0.25. For 1000 units, jumpTime = 1.2 × 1000 / 0.5 + 100 =
            // 2500 and jumpAccZ = -0.4 / 2500 = -0.00016. The descent clamp stops the ball at the
            // target.
            vel.multiply(flySpeed);
            jumpTime = 1.2f * ((tripLen / (2 * vel.length()))) + 100f;
        }

        // Makes jumpSpeedZStart fall to zero after exactly jumpTime.
        jumpAccZ = -jumpSpeedZStart / jumpTime;


    }

	/// <summary>
	/// Linear scan of all 10 slots.
	/// </summary>
	protected bool InIgnoreList(PigGameObj newIgnoreObj)
	{
		for (int i = 0; i < ignoreList.Length; i++)
		{
			if (ignoreList[i] == newIgnoreObj)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Does nothing if the object is already listed or all 10 slots are full. Otherwise it fills
	/// the first empty slot and sets ignoreListMax to the highest occupied index. With slots 0 and
	/// 2 in use, a new object goes into slot 1 and the max stays 2.
	/// </summary>
	public void AddToIgnoreList(PigGameObj newIgnoreObj)
	{
		if (InIgnoreList(newIgnoreObj))
		{
			return;
		}

		bool addAdded = false;
		ignoreListMax = 0;
		for(int i = 0; i < ignoreList.Length; i++)
		{
			if (ignoreList[i] != null)
			{
				ignoreListMax = i;
				continue;
			}
				
			//add at empty
			if (ignoreList[i] == null &&
				!addAdded)
			{
				ignoreList[i] = newIgnoreObj;
				ignoreListMax = i;
				addAdded = true;
				continue;
			}		

		}
	}
	
	/// <summary>
	/// Drops each listed object once pos has left its collision rectangle, so the object becomes
	/// hittable again. Slots above ignoreListMax are not scanned, and the max is not lowered here.
	/// </summary>
	protected void UpdateIgnoreList()
	{
		for (int i = 0; i < (ignoreListMax + 1); i++)
		{
			if (ignoreList[i] != null)
			{
				CollHelp.resultCollHit.Reset();

				if (!CollHelp.PointRectHit(pos, ignoreList[i].collRect.extentPts))
				{
					ignoreList[i] = null;
				}
			}
		}
	}

    /// <summary>
    /// Only barfed balls, with a hit object and the barf option above its lowest setting, make
    /// effects. Four chunks spray around the wall normal at most once per bumpFxTimer period; splat
    /// decals follow for walls that qualify.
    /// </summary>
    public virtual void HitWallEffects(Vec2 hitPos, Vec2 hitNormal, PigGameObj hitObj)
    {

        if (specialAttribute == ATTR_BARF &&
            hitObj != null &&
            MidGame.barfOption > MidGame.BARF_OPTION_LEAST)
        {
            //particles
            if (bumpFxTimer.isReady())
            {
                bumpFxTimer.reset();

                FxInfoPack.staticPack.Clear();

                //dynamic chunks
                float angleVec = MathHelp.toDegrees(
                    MathHelp.VectorToAng(hitNormal));

                FxInfoPack.staticPack.startPos.set(hitNormal);
                FxInfoPack.staticPack.startPos.add(pos);

                FxInfoPack.staticPack.spawnRangeX = 10;
                FxInfoPack.staticPack.spawnRangeY = 10;

                FxInfoPack.staticPack.speedAdd = .3f;
                FxInfoPack.staticPack.speedMin = 0.05f;
                FxInfoPack.staticPack.decelSpeed = 0.0003f;
                FxInfoPack.staticPack.spinSpeedAdd = 0.2f;
                FxInfoPack.staticPack.spinSpeedMin = 0.05f;
                FxInfoPack.staticPack.decelSpeedSpin = 0.0005f;

                FxInfoPack.staticPack.velLaunchAngle = angleVec;
                FxInfoPack.staticPack.launchAngleRange = 180;

                FxInfoPack.staticPack.newIdleAnimIndex = ATTR_SUSHI_KNIFE;
                FxInfoPack.staticPack.newAlpha = 0.75f;
                FxInfoPack.staticPack.playSpeed = 0.1f;


                FxInfoPack.staticPack.newLoopingAnim = false;

                FxInfoPack.staticPack.randomizeFrame = true;

                FxInfoPack.staticPack.startScale = 3.0f;
                FxInfoPack.staticPack.endScale = 0f;

                FxInfoPack.staticPack.lifetime = 1500;
                FxChunksGeneral.LaunchGroupSpread(4);
            }

            // The decal only goes on non-breakable wall blocks whose flag 8192 is clear. hitObj is
            // cast to WallBlock afterwards, so the wallBlockType test must stay in front of that
            // cast.
            if ((hitObj.classFlags & 8192) == 0 && hitObj.wallBlockType
                && !((WallBlock)hitObj).breakable)
            {
                FxInfoPack.staticPack.Clear();

                // A normal facing down-screen (y > 0.9) on a level that draws floor under walls
                // places decal frame 2 38 units out with no rotation. Any other normal places
                // frame 1 16 units out (a quarter tile), turned to the normal's angle.
                if (hitNormal.y > 0.9f && MidGame.CurrentLevel().drawFloorUnderWalls)
                {
                    FxInfoPack.staticPack.startPos.set(hitNormal);
                    float bigHillWidth = 38f;
                    FxInfoPack.staticPack.startPos.multiply(bigHillWidth);
                    FxInfoPack.staticPack.startPos.add(hitObj.pos);

                    FxInfoPack.staticPack.launchAngle = 0;
                    FxInfoPack.staticPack.newIdleAnimIndex = 2;
                }
                else
                {
                    FxInfoPack.staticPack.startPos.set(hitNormal);
                    float hitAngle = MathHelp.toDegrees(MathHelp.VectorToAng(hitNormal));
                    float bigHillWidth = Defines.TILEWIDTH / 4f;
                    FxInfoPack.staticPack.startPos.multiply(bigHillWidth);
                    FxInfoPack.staticPack.startPos.add(hitObj.pos);
                    FxInfoPack.staticPack.launchAngle = hitAngle;
                    FxInfoPack.staticPack.newIdleAnimIndex = 1;
                }

                FxInfoPack.staticPack.newLoopingAnim = false;
                FxInfoPack.staticPack.randomizeFrame = true;

                float colorMin = 0.5f;
                float colorRange = 0.5f;

                float colorSplat = colorMin + (float)(CalnoLioBase.Rand.NextDouble() * colorRange);

                FxInfoPack.staticPack.newRed = colorSplat;
                FxInfoPack.staticPack.newGreen = colorSplat;
                FxInfoPack.staticPack.newBlue = colorSplat;

                FxInfoPack.staticPack.startScale = 2f;
                FxInfoPack.staticPack.fxType = (int)FxInfoPack.FX_TYPE_ENUM.EFFECTS_ROTATE_WALL; //to rotate along wall

                FxInfoPack.staticPack.endScale = 2f;
                FxInfoPack.staticPack.lifetime = 20000;

                //splat
                FxInfoPack.staticPack.renderMode = FxDecalsGeneral.RENDER_SPLAT;
                FxDecalsGeneral fxDecal = FxDecalsGeneral.LaunchNew();

                if (fxDecal != null)
                {
                    ((WallBlock)hitObj).AddDecal(fxDecal.index);
                }
                

                // Adds a second multiply-mode decal with the same settings half the time. Both get
                // a random grey of 0.5 to 1.0.
                if (CalnoLioBase.Rand.NextDouble() < 0.5)
                {
                    FxInfoPack.staticPack.renderMode = FxDecalsGeneral.RENDER_MULTIPLY;
                    fxDecal = FxDecalsGeneral.LaunchNew();
                    if (fxDecal != null)
                    {
                        ((WallBlock)hitObj).AddDecal(fxDecal.index);

                    }
                }
            }
        }
    }

    

	//don't hit oil!  Can't be captured
	public virtual bool CanBeEaten(Player playerObj)
	{
		// Eatable only with collision on, outside STATE_RESPAWN and without the no-capture class
		// flag.
		return collOn && currentState != STATE_RESPAWN &&
					(classFlags & PigGameObj.CLASS_FLAG_NO_CAPTURE) == 0; //for stopped by earthquakes
	}

	/// <summary>
	/// Reacts to a sweep that started inside an object, reading the hit that the preceding
	/// BallLineHitWallObjs call left in CollHelp.finalCollHit.
	/// </summary>
	public virtual void TestWallsStartInside()
	{
		// Sushi grass goes on the ignore list until the ball leaves it. A speed-stop is lowered.
		// Anything that does not take balls sends the ball to safeSpawnPos and sets
		// hadWallCollision.
		PigGameObj hitObj = (PigGameObj)CollHelp.finalCollHit.gameObj;

		if (hitObj.classType == PigGameObj.CLASS_SUSHI_GRASS)
		{
			AddToIgnoreList(hitObj);
		}
        else if (hitObj.classType == PigGameObj.CLASS_SPEED_STOP)
        {
            WallSpeedStop wallSpeedStop = (WallSpeedStop)hitObj;
            wallSpeedStop.SetLowered();
        }
		else if ((hitObj.collFlags & PigGameObj.COLL_TYPE_BALL) == 0)
		{
			OutOfBounds();
			hadWallCollision = true;
		
		}
	}

	/// <summary>
	/// Ground wall test; airborne balls go to TestWallsInAir.
	/// </summary>
	public virtual void TestWalls()
	{
		jumpBlockedAgain = false;

		// Any height above 0 uses the airborne test and skips the floor sweep.
		if (jumpPosZ > 0)
		{
			TestWallsInAir();
			return;
		}

        collVec4.set(oldPos);

		UpdateIgnoreList();

		// A still ball sweeps without the forward offset.
		if (vel.isZero())
		{
			forwardVec.set(0, 0);
		}
		else
		{
            //new motion calc
            forwardVec.set(vel);
            forwardVec.normalize();
            forwardVec.multiply(hitWidthHalf);
        }

        // Sweeps from oldPos to pos plus half a width ahead. With hitWidthHalf 10 and vel (0.5,
        // 0), the end point lies 10 units right of pos.
        lineStartPos.set(oldPos);
        lineEndPos.set(pos.x + forwardVec.x, pos.y + forwardVec.y);

        if (MidGame.CurrentLevel().BallLineHitWallObjs(this, lineStartPos, lineEndPos, true)
            && CollHelp.finalCollHit != null && !CollHelp.finalCollHit.gameObj.Deleted())
        {
            // A deleted hit object is skipped. A sweep that starts inside an object is handled
            // separately from an ordinary hit, which gets effects and then a bounce.
            if (CollHelp.finalCollHit.startInside)
            {
                TestWallsStartInside();
            }
            else
            {
                HitWallEffects(CollHelp.finalCollHit.pos, CollHelp.finalCollHit.normal,
                    (PigGameObj)CollHelp.finalCollHit.gameObj);

                HitWallBounce(CollHelp.finalCollHit);
						
				// HitWallBounce may delete the ball, so nothing further runs.
				if (deleted)
				{
					return;
				}
			}
        }
	}          

	public void StuckInsideWalls(PigGameObj hitObj)
	{
    }

	/// <summary>
	/// Each call rescales vel to mudDecel × currSpeed, so repeated calls shrink speed step by step.
	/// With mudDecel 0.9 and speed 0.5, the speed becomes 0.45 through VelocityAdded. A jumping
	/// ball keeps its speed.
	/// </summary>
	public void StuckInMud(float mudDecel)
	{
		if(!isJumping())
		{
			scrapVec1.set(vel);
			scrapVec1.normalize();
			scrapVec1.multiply(mudDecel * currSpeed);
			vel.set(scrapVec1);
			VelocityAdded();
		}



		// Mud particles need motion, a ready timer and running gameplay.
		if (currSpeed > 0 && generalFxTimer.isReady() && MidGame.staticMidGame.LevelGameplayRunning())
        {
            generalFxTimer.reset();

            FxInfoPack.staticPack.Clear();

            FxInfoPack.staticPack.spawnRangeX = 10;
            FxInfoPack.staticPack.spawnRangeY = 10;
            float angleVec = UnityEngine.Random.Range(0f, 360f);
            float height = 2.5f;


            FxInfoPack.staticPack.launchAngleRange = 15;
            FxInfoPack.staticPack.launchAngleIsVel = true;

            FxInfoPack.staticPack.newIdleAnimIndex = 65;

            FxInfoPack.staticPack.fxType = (int)FxInfoPack.FX_TYPE_ENUM.EFFECTS_SIDE_PARTICLES_PANIC;
            FxInfoPack.staticPack.newLoopingAnim = false;

            FxInfoPack.staticPack.startScale = height;
            FxInfoPack.staticPack.endScale = height;



            FxInfoPack.staticPack.playSpeed = 1f;
            FxInfoPack.staticPack.endAlpha = 1f;
            FxInfoPack.staticPack.lifetime = 660;

            float speedAdd = -0.01f;
            float speedMin = -0.01f;

            FxInfoPack.staticPack.speedAdd = speedAdd;
            FxInfoPack.staticPack.speedMin = speedMin;

            FxInfoPack.staticPack.velLaunchAngle = angleVec;

            // Particles start on the ball's edge opposite a random angle, at radius hitWidthHalf.
            scrapVec1.set(hitWidthHalf, 0);
            MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angleVec + 180f)); //spread out along back of player
            FxInfoPack.staticPack.startPos.set(pos);
            FxInfoPack.staticPack.startPos.add(scrapVec1);

            FxInfoPack.staticPack.velLaunchAngle = angleVec;

            FxChunksGeneral.LaunchGroupSpread(1);

            //if moving fast enough, splash water again
            if (currSpeed > 0.15f)
            {
				// The second, faster splash launches from the pack as left by the first,
				// overriding only these fields, so it shares the first splash's position, scale
				// and lifetime.
				FxInfoPack.staticPack.newIdleAnimIndex = 67;

                FxInfoPack.staticPack.speedAdd = 0.4f;
                FxInfoPack.staticPack.speedMin = 0.2f;
                FxInfoPack.staticPack.decelSpeed = 0.0009f;
                FxInfoPack.staticPack.spinSpeedAdd = 0.3f;
                FxInfoPack.staticPack.spinSpeedMin = 0.4f;
                FxInfoPack.staticPack.decelSpeedSpin = 0.001f;
                FxInfoPack.staticPack.speedAddZ = 0.7f;
                FxInfoPack.staticPack.speedMinZ = 0.5f;
                FxInfoPack.staticPack.zPercentJump = 0.35f;
                FxChunksGeneral.LaunchGroupSpread(1);
            }
        }
	}

	public void HittingOil()
	{
		if (currSpeed > 0.15f &&
			!isJumping() && generalFxTimer.isReady() && MidGame.staticMidGame.LevelGameplayRunning())
        {
            generalFxTimer.reset();

            FxInfoPack.staticPack.Clear();

            FxInfoPack.staticPack.spawnRangeX = 10;
            FxInfoPack.staticPack.spawnRangeY = 10;

            FxInfoPack.staticPack.speedAdd = 0.1f;
            FxInfoPack.staticPack.speedMin = 0.05f;
            float roadRandomVel = UnityEngine.Random.Range(0f, 360f);

            FxInfoPack.staticPack.launchAngleRange = 15;
            FxInfoPack.staticPack.launchAngleIsVel = true;
            FxInfoPack.staticPack.newIdleAnimIndex = ATTR_NACHO_BOSS_CHIP;
            FxInfoPack.staticPack.newLoopingAnim = true;
            FxInfoPack.staticPack.randomizeFrame = true;
            FxInfoPack.staticPack.startScale = 2.6f;
            FxInfoPack.staticPack.spinSpeedAdd = 0.15f;
            FxInfoPack.staticPack.spinSpeedMin = 0;

            FxInfoPack.staticPack.endScale = 0.6f;

            FxInfoPack.staticPack.lifetime = 350;

            //splatter along front
            FxInfoPack.staticPack.velLaunchAngle = roadRandomVel;

            // Three spinning chunks start on the ball's edge at a random angle. They need a speed
            // above 0.15, the ball on the ground, a ready timer and running gameplay.
            scrapVec1.set(hitWidthHalf, 0);
            MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(roadRandomVel));
            FxInfoPack.staticPack.startPos.set(pos);
            FxInfoPack.staticPack.startPos.add(scrapVec1);

            FxInfoPack.staticPack.velLaunchAngle = roadRandomVel;
            FxChunksGeneral.LaunchGroupSpread(3);
        }
	}

	/// <summary>
	/// Returns true for objects on the ignore list, and otherwise only when this ball's collision
	/// is off.
	/// </summary>
	public override bool ObjBumped(PigGameObj bumpedObj)
	{
		if (InIgnoreList(bumpedObj))
		{
			return true;
		}

		return !collOn;
	}

	/// <summary>
	/// Refused (false) for a ball in the air while jumping. Otherwise the ball flashes, is deleted,
	/// and true is returned.
	/// </summary>
	public virtual bool TrashCanCallFunction()
	{
        if (jumpPosZ > 0 && currentState == STATE_JUMPING)
        {
            return false;
        }

		MakeFlash();
		SetDeleted();

		return true;
	}

	/// <summary>
	/// References to spitters, owners and players are dropped before the base deletion, and the
	/// ball leaves the moving list last.
	/// </summary>
	public override void SetDeleted()
	{
		lastSpitterObj = null;
		originalSpitterObj = null;

        eaterPlayer = null;
        specialOwnerObj = null;
		lastEaterPlayer = null;
		warpPlayer = null;

		madeByPillBug = false;

		// The base deletion runs before RemoveFromMovingList, so the list rebuild already sees the
		// ball as deleted.
		base.SetDeleted();
		RemoveFromMovingList();
    }

    /// <summary>
    /// Guarded by the null check, so only the first call builds the flash set. It has one 64×64
    /// frame and two sprites.
    /// </summary>
    public static void StaticLoad()
    {
        if (spriteSheetFlash == null)
        {
            int cellWidth = 64;
            int cellHeight = 64;
            spriteSheetFlash = new SpriteAnimationSet("data/levelobjs.png", 1,
                    cellWidth, cellHeight);

            int xPos = 288;
            int yPos = 1088;
            int frameCount = 1;
            int animIndex = ANIMS_FLASH;
            spriteSheetFlash.InitAnimData(animIndex, true,
                    new Point(xPos, yPos), frameCount);

            currentAnimFlash = spriteSheetFlash.NewAnimation(animIndex, 0.1f);
            currentAnimFlash.CreateSprites(2);
            currentAnimFlash.SetupSprite(0, false, 0);
            currentAnimFlash.SetupSprite(1, false, 0);
        }
    }

    /// <summary>
    /// Draws the flash behind the ball at flashBackgroundAlpha, then restores the ball's own alpha.
    /// It draws nothing when that alpha is 0 or less.
    /// </summary>
    public static void DrawBackFlash(BallObj thisBall)
    {
        if (thisBall.flashBackgroundAlpha > 0)
        {
            float oldAlpha = thisBall.Alpha();
            thisBall.Alpha(thisBall.flashBackgroundAlpha);
            thisBall.DrawSpriteAnimationCamera(ANIMS_FLASH, currentAnimFlash);
            thisBall.Alpha(oldAlpha);
        }

    }

    /// <summary>
    /// For an on-screen ball, draws flash sprite 0 white at twice the ball's scale, then sprite 1
    /// black at the ball's scale, both at flashBackgroundAlpha.
    /// </summary>
    public static void DrawBackFlashRing(BallObj thisBall)
    {
        float oldAlpha = thisBall.Alpha();
        if (thisBall.OnScreen())
        {
            scrapVec2.set(thisBall.scale);
            scrapVec2.multiply(2f);
            currentAnimFlash.Draw(0, thisBall.pos, 0, thisBall.origin, scrapVec2, 1.0f, 1.0f, 1.0f,
                    thisBall.flashBackgroundAlpha);

            scrapVec2.set(thisBall.scale);
            currentAnimFlash.Draw(1, thisBall.pos, 0, thisBall.origin, scrapVec2, 0.0f, 0.0f, 0.0f,
                thisBall.flashBackgroundAlpha);
        }
    }

    public virtual void BallHit(BallObj otherBallObj)
    {}

   
    /// <summary>
    /// Circle-against-rotated-rectangle test. It needs the wallblock flag on this ball.
    /// </summary>
    public bool OtherRectBallCollision(PigGameObj otherObj)
    {
        if ((collFlags & PigGameObj.COLL_TYPE_WALLBLOCK) == 0)
        {
            return false;
        }

        return CollHelp.RectCircleHit(otherObj.pos, otherObj.hitWidthHalf, otherObj.hitHeightHalf,
			otherObj.angle, pos, hitWidthHalf, true);

	}

	/// <summary>
	/// Both balls need the wallblock flag. Each shape is a circle or a capsule, which is tested as
	/// a segment. Any other flag mix falls back to circle against circle.
	/// </summary>
	public virtual bool OtherBallCollision(BallObj otherBallObj)
    {
		if ((collFlags & PigGameObj.COLL_TYPE_WALLBLOCK) == 0 ||
			(otherBallObj.collFlags & PigGameObj.COLL_TYPE_WALLBLOCK) == 0)
        {
			return false;
		}

		if ((collFlags & PigGameObj.COLL_TYPE_CIRCLE) != 0 &&
			(otherBallObj.collFlags & PigGameObj.COLL_TYPE_CIRCLE) != 0)
		{
			return CollHelp.CircleCircleHit(pos, hitWidthHalf, otherBallObj.pos, otherBallObj.hitWidthHalf, true);
		}
		else if ((collFlags & PigGameObj.COLL_TYPE_CAPSULE) != 0 &&
			(otherBallObj.collFlags & PigGameObj.COLL_TYPE_CIRCLE) != 0)
		{
			CollHelp.resultCollHit.Reset();
			// A capsule becomes a segment through pos of length 2 × hitWidthHalf, turned by angle.
			// With hitWidthHalf 10 the endpoints are pos ± the rotated (10, 0).
			lineStartPos.set(-hitWidthHalf, 0);
			MathHelp.RotateVector(lineStartPos, MathHelp.toRadians(angle));
			lineEndPos.set(-lineStartPos.x, -lineStartPos.y);

			lineStartPos.add(pos);
			lineEndPos.add(pos);

			return CollHelp.LineCircleHit(lineStartPos, lineEndPos, otherBallObj.pos, otherBallObj.hitWidthHalf, true);
		}
		else if ((collFlags & PigGameObj.COLL_TYPE_CIRCLE) != 0 &&
			(otherBallObj.collFlags & PigGameObj.COLL_TYPE_CAPSULE) != 0)
		{
			CollHelp.resultCollHit.Reset();

			lineStartPos.set(-otherBallObj.hitWidthHalf, 0);
			MathHelp.RotateVector(lineStartPos, MathHelp.toRadians(otherBallObj.angle));
			lineEndPos.set(-lineStartPos.x, -lineStartPos.y);


			lineStartPos.add(otherBallObj.pos);
			lineEndPos.add(otherBallObj.pos);

			return CollHelp.LineCircleHit(lineStartPos, lineEndPos, pos, hitWidthHalf, true);
		}
		else if ((collFlags & PigGameObj.COLL_TYPE_CAPSULE) != 0 &&
			(otherBallObj.collFlags & PigGameObj.COLL_TYPE_CAPSULE) != 0)
		{
			CollHelp.resultCollHit.Reset();

			lineStartPos.set(-otherBallObj.hitWidthHalf, 0);
			MathHelp.RotateVector(lineStartPos, MathHelp.toRadians(otherBallObj.angle));
			lineEndPos.set(-lineStartPos.x, -lineStartPos.y);

			lineStartPos.add(otherBallObj.pos);
			lineEndPos.add(otherBallObj.pos);

			scrapVec1.set(-hitWidthHalf, 0);
			MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angle));
			scrapVec2.set(-scrapVec1.x, -scrapVec1.y);

			scrapVec1.add(pos);
			scrapVec2.add(pos);

			return CollHelp.LineLineHit(lineStartPos, lineEndPos,
											scrapVec1, scrapVec2, true, CollHelp.resultCollHit);
		}
		
		return CollHelp.CircleCircleHit(pos, hitWidthHalf, otherBallObj.pos, otherBallObj.hitWidthHalf, true);
    }

	//set to same
	public virtual bool AcceptsCollisionChanges(BallObj otherBallObj)
	{
		//not jumping?
		if(!isJumping() && !otherBallObj.isJumping())
		{
			// Only two grounded balls take position and velocity changes from a bounce; if either
			// one is jumping, this returns false.
			return true;
		}

		return false;		
	}



    //ball to ball collision
    public virtual void OtherBallTest(BallObj otherBallObj)
    {
		// Skips a pair already bounced in this drawn frame, whichever ball started the test.
		if (lastHitFrame == CalnoLioBase.frameDrawnCount &&
			(this == otherBallObj.lastHitObj || otherBallObj == lastHitObj))
		{
			return; //no double bounce
		}

		if (CollOn() && otherBallObj.CollOn() && OtherBallCollision(otherBallObj))
		{
			// Each ball decides for itself. When both refuse, nothing moves; when one accepts,
			// only that ball is pushed and redirected.
			bool updateBall = AcceptsCollisionChanges(otherBallObj);
			bool updateOtherBall = otherBallObj.AcceptsCollisionChanges(this);

			if (!updateBall && !updateOtherBall)
			{
				return;
			}

			{
				// Pushes the balls apart by half the overlap each; the +5 terms cancel out. With
				// radii 10, this ball at x = 15 and the other at 0, each moves 2.5, ending 20
				// apart.
				scrapVec1.set(pos);
                scrapVec1.subtract(otherBallObj.pos);
				scrapVec1.normalize();
				hitNormalScrap.set(scrapVec1);

				pushVec.set(scrapVec1);
				scrapVec2.set(scrapVec1);

				scrapVec1.multiply(ballHitMod * otherBallObj.hitWidthHalf + 5);
				scrapVec1.add(otherBallObj.pos);

				pushVec.multiply(-ballHitMod * hitWidthHalf + 5);
				pushVec.add(pos);

				scrapVec1.subtract(pushVec);
                scrapVec1.multiply(0.5f);

				if (updateBall)
				{
					pos.add(scrapVec1);
				}

				scrapVec1.multiply(-1);
				if (updateOtherBall)
				{
					otherBallObj.pos.add(scrapVec1);
				}
			}

			// Splits each velocity into its part along the contact normal and its part across it.
			// Each ball keeps its cross part and takes the other's normal part scaled by the mass
			// ratio. With equal masses and vel (-1, 0) hitting a still ball, this ball stops and
			// the other moves at (-1, 0).
			float dot = Vec2.dot(otherBallObj.vel, scrapVec2);
			scrapVec2.multiply(dot);

			collVec1.set(scrapVec2);
			collVec2.set(otherBallObj.vel);
			collVec2.subtract(scrapVec2);

			scrapVec1.set(otherBallObj.pos);
			scrapVec1.subtract(pos);
			scrapVec1.normalize();

			scrapVec2.set(scrapVec1);

			dot = Vec2.dot(this.vel, scrapVec2);

			scrapVec2.multiply(dot);

			collVec3.set(scrapVec2);
			collVec4.set(this.vel);
			collVec4.subtract(scrapVec2);

			// The mass ratio divides by ballMass, so every ball must have a nonzero mass.
			if (updateBall)
			{
				vel.set(collVec4);
				collVec1.multiply(otherBallObj.ballMass / this.ballMass);
				vel.add(collVec1);
			}

			if (updateOtherBall)
			{
				otherBallObj.vel.set(collVec2);
				collVec3.multiply(this.ballMass / otherBallObj.ballMass);
				otherBallObj.vel.add(collVec3);
			}

			if (updateBall)
			{
				BallHit(otherBallObj);
			}

			if (updateOtherBall)
			{
				otherBallObj.BallHit(this);
			}

			// Records the pair on both balls so the reverse test this frame returns early.
			lastHitFrame = CalnoLioBase.frameDrawnCount;
			otherBallObj.lastHitFrame = CalnoLioBase.frameDrawnCount;

			lastHitObj = otherBallObj;
			otherBallObj.lastHitObj = this;
        }
    }

	/// <summary>
	/// Works only once level content is loaded. It clears this ball's slot, marks it unlisted, then
	/// rebuilds ballListMovingCurr from ballListMoving.
	/// </summary>
	public virtual void RemoveFromMovingList()
    {
		if (MidGame.staticMidGame.contentLoaded)
		{
			if (this.movingListIndex != -1)
			{
				MidGame.CurrentLevel().ballListMoving[this.movingListIndex] = null;
				movingListIndex = -1;
			}
			
			MidGame.CurrentLevel().ballListMovingCurr = PigGameObj.NoUpdateAllCheckDelete(MidGame.CurrentLevel().ballListMoving);
		}
	}

	/// <summary>
	/// Registers the ball only when it is unlisted, so calling it every frame does not add
	/// duplicates.
	/// </summary>
	public virtual void AddToMovingList()
	{
		if (movingListIndex == -1)
		{
			movingListIndex = MidGame.CurrentLevel().GetNewBallObjMoving(this);
		}
	}

    /// <summary>
    /// Highest occupied slot index as of the last add. UpdateIgnoreList scans up to and including
    /// it.
    /// </summary>
    private int ignoreListMax;

	/// <summary>
	/// At most 10 objects can be ignored at once.
	/// </summary>
	PigGameObj[] ignoreList = new PigGameObj[10];

	/// <summary>
	/// The debug draw shows the target, the roof height, and the current height as a line rising
	/// from the start point.
	/// </summary>
	public void JumpingStateSushiGrass(FrameTime frameTime)
	{
		float stepTime = frameTime.GetStep();

		PigGameBase.debugDraw.DrawPoint(jumpTargetPos, 5f, 1, 1, 0);

		// Height is drawn as twice its value along y from jumpStartPos.
		lineEndPos.set(jumpStartPos);
		lineEndPos.y += 2 * roofZHeight;
		PigGameBase.debugDraw.DrawPoint(lineEndPos, 5f, 1, 0, 0);

		lineStartPos.set(jumpStartPos);
		lineEndPos.set(jumpStartPos);
		lineEndPos.y += 2 * jumpPosZ;
		PigGameBase.debugDraw.DrawLine(lineStartPos, lineEndPos, 1, 1, 0);

		jumpSpeedZ += jumpAccZ * stepTime;

		if (jumpTargetValid)
		{
			// Climbing below the roof, vertical speed is held at 0.5 and the ball is pinned over
			// jumpStartPos on any axis it has passed. It rises straight up until height 60, and
			// only then travels with jumpVelXY.
			if (jumpPosZ < roofZHeight && jumpSpeedZ > 0)
			{
				jumpSpeedZ = jumpSpeedZStartSushiGrass;

				if (vel.x > 0 &&
					pos.x > jumpStartPos.x)
				{
					pos.x = jumpStartPos.x;
				}
				else if (vel.x < 0 &&
						pos.x < jumpStartPos.x)
				{
					pos.x = jumpStartPos.x;
				}

				if (vel.y > 0 &&
					pos.y > jumpStartPos.y)
				{
					pos.y = jumpStartPos.y;
				}
				else if (vel.y < 0 &&
						pos.y < jumpStartPos.y)
				{
					pos.y = jumpStartPos.y;
				}

				vel.set(jumpVelXY);
			}
			else if (jumpSpeedZ < 0)
			{
				//jump target reached
				if (jumpTargetValid)
				{
					if (vel.x > 0 &&
						pos.x > jumpTargetPos.x)
					{
						pos.x = jumpTargetPos.x;
					}
					else if (vel.x < 0 &&
							pos.x < jumpTargetPos.x)
					{
						pos.x = jumpTargetPos.x;
					}

					if (vel.y > 0 &&
						pos.y > jumpTargetPos.y)
					{
						pos.y = jumpTargetPos.y;
					}
					else if (vel.y < 0 &&
							pos.y < jumpTargetPos.y)
					{
						pos.y = jumpTargetPos.y;
					}
				}
			}
		}

		// After the roof, -0.0026 per time unit brings the 0.5 climb speed to zero in about 192
		// units. The jump ends once height reaches 0 or less.
		jumpPosZ += jumpSpeedZ * stepTime;

		if (jumpPosZ <= 0)
		{
			EndJumping();
		}
	}

	/// <summary>
	/// Plain jump integrator. Speed is updated before position in each step, and pos is clamped at
	/// a valid target on descent.
	/// </summary>
	public virtual void JumpingState(FrameTime frameTime)
	{
		float stepTime = frameTime.GetStep();

		// With jumpAccZ -0.00016 and a step of 16, the vertical speed drops by 0.00256 before the
		// height moves.
		jumpSpeedZ += jumpAccZ * stepTime;
		jumpPosZ += jumpSpeedZ * stepTime;

		if (jumpSpeedZ < 0)
		{
			//jump target reached
			if (jumpTargetValid)
			{
				if (vel.x > 0 &&
					pos.x > jumpTargetPos.x)
				{
					pos.x = jumpTargetPos.x;
				}
				else if (vel.x < 0 &&
						pos.x < jumpTargetPos.x)
				{
					pos.x = jumpTargetPos.x;
				}

				if (vel.y > 0 &&
					pos.y > jumpTargetPos.y)
				{
					pos.y = jumpTargetPos.y;
				}
				else if (vel.y < 0 &&
						pos.y < jumpTargetPos.y)
				{
					pos.y = jumpTargetPos.y;
				}
			}
		}

		// Ends only when the height goes below 0; an exact 0 does not end this jump.
		if (jumpPosZ < 0)
		{
			EndJumping();
		}
	}

    private Vec2 hitNormalScrap = new Vec2(0);
    

	/// <summary>
	/// Runs the base update, then for a live ball advances the timers, manages the moving list and
	/// dispatches the captured or jump logic.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);

		if(!Deleted())
		{
			// The step is multiplied by lm before the effect timers see it.
			float stepTime = frameTime.GetStep() * lm;

            attractFxTimer.update(stepTime);
            generalFxTimer.update(stepTime);
            bumpFxTimer.update(stepTime);

            oldJumpPosZ = jumpPosZ;

            // A captured ball at zero speed keeps its list slot; any other ball at zero speed is
            // removed.
            if(currSpeed != 0)
			{
				AddToMovingList();
			}
			else if(currSpeed == 0 && currentState != STATE_CAPTURED)
			{
				RemoveFromMovingList();
			}


			switch(currentState)
			{
				case STATE_CAPTURED:
				CapturedState(frameTime);
				break;

				case STATE_JUMPING:
					// Jumps freeze while gameplay is paused, except on menu levels.
					if (MidGame.staticMidGame.LevelGameplayRunning() || MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_MENU)
					{
						if (jumpBySushiGrass)
						{
							JumpingStateSushiGrass(frameTime);
						}
						else
						{
							JumpingState(frameTime);
						}
					}
					break;			

			}

		}
	}


    /// <summary>
    /// Sets the owner that CapturedState follows and enters the captured state; with no eater set,
    /// collision goes off.
    /// </summary>
    public void SetCapturedExternal(PigGameObj newOwnerObj)
    {
        specialOwnerObj = newOwnerObj;

        SetState(STATE_CAPTURED);
    }

    public bool IsCaptured()
    {
        return currentState == STATE_CAPTURED;
    }

	public void SetSafeSpawnPos(float newX, float newY)
	{
		safeSpawnPos.set(newX, newY);
	}

	public void SetSafeSpawnPos(Vec2 newPos)
	{
		safeSpawnPos.set(newPos);
	}

	/// <summary>
	/// Copies the owner's captured-ball position, applied to both pos and oldPos, and its velocity
	/// each frame. The angle swings 30 ± 10 degrees with a period of about 3142 state-time units.
	/// </summary>
	public virtual void CapturedState(FrameTime frameTime)
    {
        if (specialOwnerObj != null)
        {
            pos.set(specialOwnerObj.GetCapturedBallPos());
            oldPos.set(pos);
            vel.set(specialOwnerObj.GetVelocity());
            angle = 30f + 10f * Mathf.Sin(0.002f * currentStateTime);
            
        }
    }

    public virtual void FinishBallSpitter()
	{}

    /// <summary>
    /// Deletes the ball, then launches a size-3 flash at its last position.
    /// </summary>
    public void SetDeletedVisual()
    {
        SetDeleted();

        FxInfoPack.staticPack.Clear();
        FxInfoPack.staticPack.startPos.set(pos);


        FxInfoPack.staticPack.newIdleAnimIndex = ANIMS_FLASH;
        FxInfoPack.staticPack.newLoopingAnim = false;
        FxInfoPack.staticPack.startScale = 3.0f;
        FxInfoPack.staticPack.endScale = 3.0f;

        FlashObj.LaunchGroupSpread(1);
    }

	/// <summary>
	/// Teleports through Pos so the jump back to safeSpawnPos is not swept through walls.
	/// </summary>
	public virtual void OutOfBounds()
	{
		Pos(safeSpawnPos);
	}

	/// <summary>
	/// Sends the ball to safe spawn when it is more than 100 units outside the level extents on any
	/// side.
	/// </summary>
	public void WatchBounds()
	{
		float padding = 100;

		if (this.pos.x < -padding + MidGame.CurrentLevel().levelExtentsMin.x ||
			this.pos.x > padding + MidGame.CurrentLevel().levelExtentsMax.x ||
			this.pos.y < -padding + MidGame.CurrentLevel().levelExtentsMin.y ||
			this.pos.y > padding + MidGame.CurrentLevel().levelExtentsMax.y)
		{
			OutOfBounds();
		}
	}

    /// <summary>
    /// Base speed for spits and throws; SlowDownGoop also clamps to it.
    /// </summary>
    protected static float bigSpitSpeed = 0.8f;

    /// <summary>
    /// Indexed by MidGame.ballDrawSizeOther, which must stay 0 to 3.
    /// </summary>
    protected static float[] ballScaleExtra = new float[]
    {
        0.0f, 0.5f, 1.0f, 1.5f
    };


    //============== DRAWING
    public virtual void DrawBall()
	{
        // Draws the back flash, then an enlarged copy when the draw-size option is on, then the
        // ball at its normal scale on top. The scale is restored in between.
        DrawBackFlash(this);
        currentAnim.ClampFrameNum();

        if (MidGame.ballDrawSizeOther > 0)
        {
            oldScale.set(scale);
            scale.x += ballScaleExtra[MidGame.ballDrawSizeOther];
            scale.y += ballScaleExtra[MidGame.ballDrawSizeOther];

            DrawSpriteAnimCamera(currentAnim, 0, cellWidth, cellHeight);

            scale.set(oldScale);
        }

        DrawSpriteAnimCamera(currentAnim, 0, cellWidth, cellHeight);

        //draw hit radius for balls
		PigGameBase.debugDraw.DrawCircle(pos, hitWidthHalf, 1, 1, 1);
	}

    public static float ballScale = 2.0f;
    /// <summary>
    /// Base scale returned by GetMyBallScale and applied on every SetState.
    /// </summary>
    public static float ballScaleOrig = 2.0f;

    /// <summary>
    /// Base for getSuckInSpeedMax and the suckInSpeedMax initializer.
    /// </summary>
    public static float suckInSpeedMaxOrig = 0.4f;

	public override void Draw()
	{
        // A ball whose eater is warping out is not drawn at all.
        if (eaterPlayer != null && eaterPlayer.IsWarpingOut())
        {
            return;
        }

        // A ball held by a special owner draws only if specialOwnerDraw is set. A ball held by an
        // eater draws lifted by the eater's height.
        if (currentState == STATE_CAPTURED && specialOwnerObj != null)
        {
            if (specialOwnerDraw)
            {
                DrawBall();
            }
        }
        else if (currentState == STATE_CAPTURED && eaterPlayer != null)
        {
            // The enlarged copy is drawn first so the normal-size ball lands on top of it.
            if (MidGame.ballDrawSizeOther > 0)
            {
                oldScale.set(scale);
                scale.x += ballScaleExtra[MidGame.ballDrawSizeOther];
                scale.y += ballScaleExtra[MidGame.ballDrawSizeOther];

                PrepScrapDrawVecsCamera(pos, eaterPlayer.jumpPosZ, scale, eaterPlayer.jumpPosZ);

                currentAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, color);

                scale.set(oldScale);
            }

            PrepScrapDrawVecsCamera(pos, eaterPlayer.jumpPosZ, scale, eaterPlayer.jumpPosZ);

            currentAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, color);
        }
        else if (currentState == STATE_JUMPING)
        {
            if (MidGame.ballDrawSizeOther > 0)
            {
                oldScale.set(scale);
                scale.x += ballScaleExtra[MidGame.ballDrawSizeOther];
                scale.y += ballScaleExtra[MidGame.ballDrawSizeOther];
                PrepScrapDrawVecsCamera(pos, jumpPosZ, scale, jumpPosZ);

                currentAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, color);

                scale.set(oldScale);
            }
            // Jumping balls draw at their own height and skip DrawBall, so the back flash does not
            // appear while in the air.
            PrepScrapDrawVecsCamera(pos, jumpPosZ, scale, jumpPosZ);

            currentAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, color);
        }
        else
        {
            DrawBall();
        }

	}

	/// <summary>
	/// No shadow during STATE_RESPAWN_WAIT or while the eater warps out. An owner-held ball uses
	/// the shared ball shadow alpha; others use shadowAlphaLocal.
	/// </summary>
	public override void DrawShadow()
    {
        if (eaterPlayer != null && eaterPlayer.IsWarpingOut())
        {
            return;
        }

        if (currentState == STATE_CAPTURED && specialOwnerObj != null)
        {
            if (specialOwnerDraw && currentState != STATE_RESPAWN_WAIT)
            {
                currentAnim.ClampFrameNum();
                DrawSpriteAnimCameraShadow(currentAnim, 0, PigGameObj.shadowOfsHigh,
                    PigGameObj.shadowAlphaBall, cellWidth, cellHeight);
            }
        }
        else if (currentState != STATE_RESPAWN_WAIT)
        {
            currentAnim.ClampFrameNum();
            DrawSpriteAnimCameraShadow(currentAnim, 0, PigGameObj.shadowOfsHigh,
                shadowAlphaLocal, cellWidth, cellHeight);
        }
	}

	/// <summary>
	/// Height above which an airborne ball skips wall tests; sushi-grass climbs are held until it
	/// is reached.
	/// </summary>
	protected static float roofZHeight = 60f;

	/// <summary>
	/// Lower bound on time to the peak in CalculateJumpInfo.
	/// </summary>
	protected static float minFlyTime = 1500f;
	protected static float jumpSpeedZStart = 0.4f;
	/// <summary>
	/// Vertical start speed, acceleration and horizontal speed for sushi-grass style jumps;
	/// TestJumpAgain, StartJumpToTarget and the geyser start reuse them.
	/// </summary>
	protected static float jumpSpeedZStartSushiGrass = 0.5f;
	protected static float jumpAccZSushiGrass = -0.0026f;
	protected static float jumpSpeedSushiGrass = 0.42f;
	
	protected static float jumpAccZKnockedUp = -0.0005f;
	
	/// <summary>
	/// Scales the radii in the bounce separation; at 1 the balls end exactly touching.
	/// </summary>
	private static float ballHitMod = 1f;
}

//sizes shared by the level grid
public static class Defines
{
	/// <summary>
	/// Tile size that StartJumpBlocks and StartJumpWaterGeyser multiply by, and whose quarter
	/// places wall decals.
	/// </summary>
	public const float TILEWIDTH = 64f;
}
