/*
 * Runs a walking pill bug that wanders, flees or cries near players, picks up and throws balls,
 * gets sick and barfs, burns, and can be kicked, darted or flattened. StaticLoad fills a game pool
 * and an editor pool of 200 bugs each, LaunchObj revives a deleted slot, and Launch clears
 * everything left from that slot's last use. Each frame, Update moves the bug and runs the branch
 * for currentState. SetState does the exit work for the old state and the entry work for the new
 * one, and SetSubState adds a seeking, attacking, fleeing or scared mood that steers walking. The
 * level's collision callbacks set lastNormalHit, hasBall, sickCount and playerPos, which later
 * states read. Many methods share the static scrap vectors and FxInfoPack.staticPack, so each
 * fills them immediately before use.
 */
using UnityEngine;


public sealed class PillBugOnFoot : PillBugBase
{
	/// <summary>
	/// The pool last chosen. LaunchObj switches it between the game and editor arrays, and the
	/// static counters below scan whichever one it holds.
	/// </summary>
	public static PillBugOnFoot []objList = null;
	
	/// <summary>
	/// Loaded once by StaticLoad and shared by every instance's animations.
	/// </summary>
	static SpriteSheet spriteSheet;
	static SpriteAnimShared[] spriteAnimShared;
	
	/// <summary>
	/// Moods that sit on top of currentState. SetSubState applies each one's speed and animation,
	/// and ScarerTest returns the fleeing and scared values for ScareMe to apply.
	/// </summary>
	const int SUB_STATE_SEEKING = 0;
	const int SUB_STATE_ATTACKING = 1;
	const int SUB_STATE_FLEEING = 2;
	const int SUB_STATE_FLATTENED = 3;
	const int SUB_STATE_FACEPLANT = 4;
	const int SUB_STATE_WALLFALL = 5;
	public const int SUB_STATE_STUNNED_ON_BUTT = 6;
	const int SUB_STATE_SCARED = 7;

	/// <summary>
	/// States this class adds beyond the base set. Update and the guard lists compare against them.
	/// </summary>
	public const int STATE_SEEKING_BALL = 111;
	public const int STATE_STARTLED = 112;
	public const int STATE_DRINKING = 118;
	public const int STATE_PIN_CLAIMED = 119;
	public const int STATE_DRUNK = 120;
	public const int STATE_DRINKING_BARF = 121;
	public const int STATE_THROWING = 122;
	// a walking bug set free by an explosion starts out startled
	public const int STATE_KIDNAPPED_INACTIVE = STATE_STARTLED;

	/// <summary>
	/// Local state numbers. STATE_BUSY, STATE_NO_TOSS and STATE_SETUP_WAIT are only compared
	/// against in this class.
	/// </summary>
	const int STATE_START_UP = 202;
	const int STATE_NO_TOSS = 212;
	const int STATE_SETUP_WAIT = 229;
	const int STATE_BUSY = 234;
	// Names this class uses for the base states; the debug readout and the base lists
	// (IsBarfedOn, isJumping, the laugh refusal) pair them.
	const int STATE_STARTUP = STATE_START_UP;
	const int STATE_FALL = STATE_STUNNED;
	const int STATE_KICKED = STATE_FLYING_FACE_FORWARD;
	const int STATE_KICKED_HIT_WALL = STATE_FLYING_FACE_HIT;
	const int STATE_JUMP_DARTED = STATE_DARTED;
	const int STATE_JUMP_SUCK_IN = STATE_KNOCKED_UP;
	const int STATE_BARF_ON_FLOOR = STATE_BARFING_BIG;
	const int STATE_BARFING_IN_FLIGHT = STATE_CLEANING;
	const int STATE_BARF_INSIDE = STATE_ROCKET_BARF;
	const int STATE_SITTING = STATE_SIT_CHEERING;
	const int STATE_JUMP_ON_WALL = STATE_LEDGE_TEETER;
	const int STATE_JUST_LANDED = STATE_LEDGE_FALL;
	const int STATE_LAUGHING = STATE_LAUGH;
	const int STATE_IS_DELETED = STATE_DELETED;
	
	/// <summary>
	/// Class types of other objects that OtherPillbugHit, HitWallReaction and DamageHit test
	/// against.
	/// </summary>
	const int TYPE_PILL_BUG_CLINGER = 94;
	const int TYPE_WALL_PASS_THROUGH = 78;
	const int TYPE_DART_BALL = 813;
	/// <summary>
	/// A bit in classFlags. When a kicked bug hits an object carrying it, WallHitStateCheck knocks
	/// that object aside and keeps the bug flying instead of stopping it.
	/// </summary>
	const int CLASS_FLAG_PILLBUG = 256;
	// editor object numbers (EditObj) of the blocks the bug reacts to
	const int TYPE_WALL_1 = 1;
	const int TYPE_RUBBER = 4;
	const int TYPE_WALL_SUSHI = PigGameObj.CLASS_SUSHI_GRASS;
	const int TYPE_WALL_BIG_PARTS = 89;
	const int TYPE_WALL_BARRIER = 126;
	const int TYPE_WALL_GHOST = 130;
	const int TYPE_WALL_BLEACHER = 157;
	const int TYPE_WALL_SHOWER = PigGameObj.CLASS_SHOWER;
	const int TYPE_WALL_SUSHI_CORNER = 170;
	const int TYPE_WALL_POP_UP = 190;
	const int TYPE_BALL_YELLOW = 8; // the ball stop block (PillBugDriller tests the same)
	// No ice wall is among the editor's objects, so this number matches no block.
	const int TYPE_WALL_ICE = -1;
	/// <summary>
	/// Holds the melting state number that HitWallReaction would pass to SetState for a matched ice
	/// block.
	/// </summary>
	static class WallIce
	{
		public const int STATE_MELTING = 1;
	}
	// effect anims by the names this class launches them under
	static class FxAnimates
	{
		public const int EXLAMATION_POINT = FxChunksGeneral.ANIMS_SURPRISE_MARK;
		public const int TEAR1 = FxChunksGeneral.ANIMS_TEARS_RIGHT;
		public const int TEAR2 = FxChunksGeneral.ANIMS_TEARS_LEFT;
		public const int BALL = FxChunksGeneral.ANIMS_SMALL_YELLOW_BALL;
		public const int FLAME = FxChunksGeneral.ANIMS_SMALL_FIRE;
		public const int PUFF = FxChunksGeneralBig.ANIMS_DUST_CLOUDS;
	}
	// barf splats go to the floor decal layer (fxType 3)
	static class FxBall
	{
		public const int theType = 3;
	}

	/// <summary>
	/// Animation slots, used as indexes into anims. ANIMS_MAX (55) sizes the arrays.
	/// ANIMS_CRYING_IDLE through ANIMS_CRYING_DOWN are consecutive, so PlayScaredAnim can add a
	/// face offset to the first of them.
	/// </summary>
	const int ANIMS_IDLE = 0;
	const int ANIMS_UP = 1;
	const int ANIMS_SIDE = 2;
	const int ANIMS_DOWN = 3;
	const int ANIMS_ROLLING_UP = 4;
	public const int ANIMS_ROLLING_SIDE = 5;
	const int ANIMS_ROLLING_DOWN = 6;
	const int ANIMS_STUNNED = 7;
	const int ANIMS_STARTLED = 8;
	const int ANIMS_CLEANING = 10;
	const int ANIMS_FLYING_1 = 11;
	const int ANIMS_FLYING_2 = 12;
	const int ANIMS_BARFING_IN_PLACE = 13;
	const int ANIMS_FLYING_FACE_FORWARD = 14;
	const int ANIMS_FLYING_FACE_HIT = 15;
	const int ANIMS_DARTED = 16;
	const int ANIMS_DRINKING = 17;
	const int ANIMS_DRUNK = 18;
	const int ANIMS_ON_FIRE_SIDE = 19;
	const int ANIMS_ON_FIRE_UP = 20;
	const int ANIMS_ON_FIRE_DOWN = 21;
	const int ANIMS_FIRE_STUN = 22;
	const int ANIMS_LEDGE_TEETER = 23;
	const int ANIMS_LEDGE_FALL = 24;
	const int ANIMS_TRAUMATIZED = 25;
	const int ANIMS_SICK_READY1 = 26;
	const int ANIMS_SICK_READY2 = 27;
	const int ANIMS_SICK_READY3 = 28;
	const int ANIMS_SICK_READY4 = 29;
	const int ANIMS_SICK_READY5 = 30;
	const int ANIMS_BARFING_PROJECTILE_STANDING = 31;
	const int ANIMS_FACE_PLANT = 32;
	const int ANIMS_PEELED_OFF_WALL_STUNNED = 33;
	const int ANIMS_FLATTENED = 34;
	const int ANIMS_UP_JUMP = 36;
	const int ANIMS_SIDE_JUMP = 37;
	const int ANIMS_DOWN_JUMP = 38;
	const int ANIMS_FLYING_BARFING = 39;
	const int ANIMS_FLYING_FACE_FORWARD_SICK = 40;
	const int ANIMS_SITTING_SIDE_CHEER = 41;
	const int ANIMS_SITTING_FACING_UP_CHEER = 42;
	const int ANIMS_SITTING_FACING_DOWN_CHEER = 43;
	const int ANIMS_ROLLING_HORIZ_SHADOW = 44;
	const int ANIMS_ROLLING_VERT_SHADOW = 45;
	const int ANIMS_DRINKING_BARF = 46;
	const int ANIMS_LAUGHING = 47;
	const int ANIMS_DANCING = 48;
	const int ANIMS_REARING = 49;
	const int ANIMS_THROWING = 50;
	const int ANIMS_CRYING_IDLE = 51;
	const int ANIMS_CRYING_UP = 52;
	const int ANIMS_CRYING_SIDE = 53;
	const int ANIMS_CRYING_DOWN = 54;
	const int ANIMS_MAX = 55;
	
	static float newShadowOfs = 16;
	
	bool isDrunk = false;
	/// <summary>
	/// Id of the looping hiccup sound while drunk, with 0 meaning none is playing. Leaving
	/// STATE_DRUNK and SetDeleted both stop the sound and zero the id.
	/// </summary>
	long loopSoundId = 0;
	
	/// <summary>
	/// Size of the sprite scale. A negative x scale mirrors the sprite to face left, and every
	/// facing change in this class is made that way.
	/// </summary>
	public static float defaultScale = 3.1f;
	/// <summary>
	/// Speed gained per timestep unit while walking. From a standstill, 0.002 reaches driveSpeed
	/// (0.2) in 100 units, and 0.0025 reaches attackSpeed (0.5) in 200 units.
	/// </summary>
	static float accelDrive = 0.002f;
	static float accelAttack = 0.0025f;
	
	public float playSpeed = 1f;
	
	/// <summary>
	/// Shorter pause in STATE_WALL_HIT_WAIT after the bug broke a block: 100 instead of
	/// idleWaitTime's 1000.
	/// </summary>
	float brokeBlockWaitTime = 100;
	
	/// <summary>
	/// Flipped before each in-range line-of-sight check in PlayerTestAll, so testLOS runs only on
	/// every other pass.
	/// </summary>
	bool testLOS_thisFrame = true;
	
	/// <summary>
	/// sparkTimer paces sparks. kickTimer is readied at once by SpitMe when spawning. onFireTimer
	/// paces direction changes while burning: 750 at launch, then 500–999. startledFxTimer repeats
	/// the surprise mark, and tearTimer paces tears.
	/// </summary>
	DelayTimer sparkTimer = new DelayTimer(60);
	DelayTimer kickTimer = new DelayTimer(1000);
	DelayTimer onFireTimer = new DelayTimer(750);
	DelayTimer startledFxTimer = new DelayTimer(300);
	DelayTimer tearTimer = new DelayTimer(100);
	
	/// <summary>
	/// Durations compared with currentStateTime: idle before reacting to a nearby player, startled
	/// before running, drinking before drunk, drunk length, and burn length.
	/// </summary>
	float idleWaitTime = 1000;
	float wakeWaitTime = 1000;
	float drunkWaitTime = 1500;
	float drunkTime = 10000;
	float onFireTime = 5000;

	/// <summary>
	/// In STATE_THROWING the ball leaves at shortThrowTime and the bug goes idle at longThrowTime.
	/// </summary>
	float shortThrowTime = 500;
	float longThrowTime = 1000;

	Vec2 pushVec = new Vec2();
	/// <summary>
	/// ySlidingOfs is set to -12 when a kicked bug hits a wall. Draw adds it to the sprite's y, and
	/// Update raises it back to 0.
	/// </summary>
	const float ySlidingOfsStart = -12;
	float ySlidingOfs = 0;
	
	/// <summary>
	/// aimDir is the walking heading and is normally an axis unit vector. aimAngle is its angle in
	/// degrees and is refreshed after every state change.
	/// </summary>
	Vec2 aimDir = new Vec2();
	float aimAngle = 0;
	
	/// <summary>
	/// Normal of the last wall or bug contact. While it is non-zero, AimAtTargetPickState turns
	/// across it instead of heading for lt.
	/// </summary>
	Vec2 lastNormalHit = new Vec2();
	
	float sparkRadius = 32;
	float fireOfs = 50;
	
	/// <summary>
	/// Tracks repeated hits at one spot. A hit within 100 (10000 squared) of the previous one
	/// raises hitChanceSeekNewTarget, and a higher count makes a new distant target more likely.
	/// </summary>
	Vec2 lastPosHit = new Vec2(0);
	float lastPosHitDistSquared = 10000;
	int hitChanceSeekNewTarget = 0;
	
	float turnTime = 1000;

	/// <summary>
	/// flySpeed switches among these: walking when seeking, fleeing or scared, rolling when
	/// attacking, and straight flight when kicked.
	/// </summary>
	float driveSpeed = 0.2f;
	float attackSpeed = 0.5f;
	float flyingFaceSpeed = 0.7f;
	
	/// <summary>
	/// ballAcquireTimer re-picks the nearest ball every 300. facingTimer flips an idle bug every
	/// 4000. cheerTimer paces sitting cheers, and laughTimer ends a laugh after 3000.
	/// </summary>
	DelayTimer ballAcquireTimer = new DelayTimer(300);
	DelayTimer facingTimer = new DelayTimer(4000);
	DelayTimer targetTestTimer = new DelayTimer(500);
	DelayTimer cheerTimer = new DelayTimer(6000);
	DelayTimer laughTimer = new DelayTimer(3000);
		
	bool playerIsTarget = false;
	/// <summary>
	/// Set once a player with pillbugHelper comes near. A friendly bug carrying a ball walks toward
	/// that player instead of away, and it cannot be a bowling pin.
	/// </summary>
	bool friendlyToPlayer = false;
	/// <summary>
	/// Makes an idle bug pick a direction and start walking on its next Update.
	/// </summary>
	bool startMovingAlt = false;

	/// <summary>
	/// Id of the one voice clip this bug may play. Every PlaySoundBug method stops the old clip
	/// before starting another.
	/// </summary>
	long talkingSoundId = 0;
	/// <summary>
	/// Rolled 50/50 at each wall stop and after each successful turn. A seeking walker tries random
	/// turns only while it is true.
	/// </summary>
	bool takesNextTurn = false;
	/// <summary>
	/// True while the bug carries a ball it swallowed. Most disruptive state entries call DropBall
	/// first, so any upset releases the ball.
	/// </summary>
	bool hasBall = false;
	
	/// <summary>
	/// Time until a seeking walker next considers a random turn. It is set to 30 when a check does
	/// not turn and to longTurnCheck (700) when it does.
	/// </summary>
	DelayTimer lookForTurnTimer = new DelayTimer(longTurnCheck);
	
	/// <summary>
	/// Limits this bug's stop reaction to bumping another bug to once per 3000.
	/// </summary>
	DelayTimer pillbugHitTimer = new DelayTimer(3000);
	
	/// <summary>
	/// Distances that GetVolumeFromCamera uses to fade the voice with camera distance.
	/// </summary>
	float soundMaxDist = 1000;
	float soundFullVolume = 600;
	
	/// <summary>
	/// Last position of the player who scared, amused or approached the bug. The startled,
	/// laughing, throwing and idle states turn to face it. Launch resets it to (-1,-1).
	/// </summary>
	Vec2 playerPos = new Vec2(-1);
	
	/// <summary>
	/// Tear origins relative to pos, by index: 0 default, 1 walking right, 2 walking left, 3 up, 4
	/// down, 5 startled. Update rewrites the x of index 5 to ±12 depending on which way the bug
	/// faces.
	/// </summary>
	Vec2[] scaredOfVecs = new Vec2[]{new Vec2( 0, -24 ),new Vec2( 14, -22 ),new Vec2( -14, -22 ),new Vec2( 0, -32 ),new Vec2( 0, -28 ),new Vec2( 12, -24 )};

	/// <summary>
	/// One slot per probe direction in PickIntermediateTarget, at 0, 90, 180 and 270 degrees. Each
	/// slot holds the blocking object (or this, for the reverse direction) and the probe tip.
	/// lastPinPos is the pin being chased, and pinState is the direction being watched, with -1
	/// meaning none.
	/// </summary>
	PigGameObj[] pathObstacles = new PigGameObj[4];
	Vec2[] pathTargetPos = new Vec2[4];
	Vec2 forwardTestVec = new Vec2(0);
	Vec2 lastPinPos = new Vec2(0);
	int pinState = -1;

	/// <summary>
	/// How many bugs this one has knocked during its current kick flight. It is reset when the bug
	/// leaves STATE_KICKED.
	/// </summary>
	int knockedPBCounter = 0;
	
	/// <summary>
	/// Nearest ball, re-picked every 300 by Update and cleared once that ball is deleted.
	/// CheckToFetch and AimAtTargetPickState steer toward it.
	/// </summary>
	BallObj targetBallObj = null;
	
	/// <summary>
	/// Current mood, -1 before the first SetSubState. subStateTimer counts time since it was last
	/// set.
	/// </summary>
	int subState = -1;
	float subStateTimer = 0;
	
	/// <summary>
	/// Rebuilt on every PlayerTestAll call. It is true only while an unfriendly player is in scare
	/// range and in sight. An idle bug reacts to it, and DoSitDown refuses to sit while it is set.
	/// </summary>
	bool playerClose = false;
	
	/// <summary>
	/// Sets fixed size and collision data. hitWidthSquared comes out as 900 from the 30 half width.
	/// LoadContent fills the anims array allocated here.
	/// </summary>
	public PillBugOnFoot() : base()
	{
		classType = PigGameObj.TYPE_PILL_BUG_ON_FOOT;
		
		anims = new SpriteAnim[ANIMS_MAX];
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];

		cellWidth = 32;
		cellHeight = 32;
		
		hitWidthHalf = 30;
		hitHeightHalf = 30;
		hitWidthSquared = hitWidthHalf*hitWidthHalf;

		flySpeed = 0.4f;
		
		collIgnoreFlags = 0;
		layerType = PigGameObj.LAYER_TYPE.GROUND_NEAR;
		
		canJump = true;
	}
	
	/// <summary>
	/// Resets subStateTimer and applies the mood's one-time effects. It does not check for a
	/// repeat, so calling it with the current value plays the sound or animation again.
	/// </summary>
	public void SetSubState( int newState )
	{
		subStateTimer = 0;
		subState = newState;
		switch (subState)
		{
		case SUB_STATE_WALLFALL:
			PlayAnim( ANIMS_PEELED_OFF_WALL_STUNNED, playSpeed );
			CollOn(true);
			break;
		case SUB_STATE_FACEPLANT:
			PlayAnim( ANIMS_FACE_PLANT, playSpeed );
			PlaySoundBugVoice( PigGameObj.Sfx.PB_FELLONFACE, 1, 1f );
			SendTroubleReport();
			break;
		case SUB_STATE_FLATTENED:
			PlayAnim( ANIMS_FLATTENED, playSpeed );
			PlaySoundBugVoice( PigGameObj.Sfx.PB_FLATTENED, 1, 1f );
			// The bug freezes on a random frame so flattened bugs do not all look the same.
			// Collision stays off while it is flat.
			RandomizeAnimFrame();
			StopAnim();
			Scale(defaultScale);
			CollOn(false);
			break;
		case SUB_STATE_STUNNED_ON_BUTT:
			PlaySoundBugVoice( PigGameObj.Sfx.PB_OUCH_FALL_FLAT_ON_BUTT, 1, 1f );
			PlayAnim( ANIMS_STUNNED, playSpeed );
			break;
		case SUB_STATE_SEEKING:
			flySpeed = driveSpeed;
			break;
		case SUB_STATE_ATTACKING:
			flySpeed = attackSpeed;
			// flySpeed now equals attackSpeed, so CheckIdleAnims picks the rolling animation for
			// the current direction state.
			CheckIdleAnims( currentState );
			break;
		case SUB_STATE_FLEEING:
			// The bug flees from the nearest player. If that player has pillbugHelper, the bug
			// becomes friendly, and AimAtTargetPickState then leads it toward the player when it
			// carries a ball.
			targetPlayer = MidGame.ClosestCurrentPlayer( pos );
			if (targetPlayer != null && targetPlayer.pillbugHelper > 0)
			{
				friendlyToPlayer = true;
			}
			flySpeed = driveSpeed;
			break;
		case SUB_STATE_SCARED:
			// Readying the timer makes the first tears appear on the next UpdateTears call instead
			// of after a full delay.
			tearTimer.readyUp();
			flySpeed = driveSpeed;
			break;
		}
	}
	
	/// <summary>
	/// Plays one of four crying animations chosen from aimDir and added to ANIMS_CRYING_IDLE. A
	/// stopped bug, or an aimDir that is not an axis unit, gets offset 0 (idle crying). For
	/// example, moving with aimDir (-1,0) gives offset 2, ANIMS_CRYING_SIDE (53), mirrored by the
	/// negative x scale.
	/// </summary>
	public void PlayScaredAnim( bool isMoving, float playSpeed )
	{
		const int SIDE = 0;
		const int UP = 1;
		const int SIDE_D = 2;
		const int DOWN = 3;
		
		int faceInd = 0;
		Scale( defaultScale );
		if (!isMoving)
		{
			faceInd = SIDE;
		}
		else if (aimDir.x == 1)
		{
			faceInd = SIDE_D;
		}
		else if (aimDir.y == 1)
		{
			faceInd = DOWN;
		}
		else if (aimDir.x == -1)
		{
			faceInd = SIDE_D;
			Scale( -defaultScale, defaultScale );
		}
		else if (aimDir.y == -1)
		{
			faceInd = UP;
		}
		
		PlayAnim( ANIMS_CRYING_IDLE + faceInd, playSpeed );
	}
	
	/// <summary>
	/// Counts only the three states that rise and fall; kicked flight is not included.
	/// PlayerTestAll skips laughing, scaring and eating while this is true.
	/// </summary>
	public override bool isJumping()
	{
		if ( currentState == STATE_JUMP_SUCK_IN
			|| currentState == STATE_JUMP		
			|| currentState == STATE_JUMP_DARTED)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// True only while airborne with kl at or above the top-wall roof value. PlayerTestAll then
	/// skips the boosting-attack hit, so a bug that high cannot be bowled.
	/// </summary>
	public bool isJumpingHigh()
	{
		if (kl >= PillBugBase.roofZHeightTopWall)
		{
			if ( currentState == STATE_JUMP_SUCK_IN
				|| currentState == STATE_JUMP		
				|| currentState == STATE_JUMP_DARTED)
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Does nothing unless the state changes, except that re-entering STATE_LAUGHING restarts its
	/// timer. The order is: undo the old state, call base.SetState, run the entry case for the new
	/// state, then set aimAngle from aimDir.
	/// </summary>
	public override void SetState( int newState )
	{
		if (currentState != newState)
		{
			if (currentState == STATE_TRAUMATIZED)
			{
				// Leaving the sick wind-up turns sickCount into blobs. For example, sickCount 6
				// gives 6*barfBlobMod blobs, which STATE_BARF_ON_FLOOR then counts down.
				if (sickCount != 0)
				{
					barfBlobCount = sickCount*PillBugBase.barfBlobMod;
				}
				sickCount = 0;
			}
			else if (currentState == STATE_JUMP || currentState == STATE_JUMP_DARTED || currentState == STATE_FALL)
			{
				// Leaving a jump or fall sets kl and angle back to 0 and turns collision on again.
				// A bug getting up from a fall starts fleeing.
				kl = 0;
				angle = 0;
			
				CollOn(true);	
			
				if (currentState == STATE_FALL)
				{
					SetSubState( SUB_STATE_FLEEING );
				}
			}
			else if (currentState == STATE_DRUNK && loopSoundId != 0)
			{
				StopSound(loopSoundId);
				loopSoundId = 0;
			}
			
			// The knock streak ends with this bug's own kick flight.
			if (currentState == STATE_KICKED)
			{
				knockedPBCounter = 0;
			}
			
			// The cases below are entry actions, keyed on currentState after the base call.
			base.SetState(newState);
			
			switch (currentState)
			{
			case STATE_STARTUP:
				PlayAnim( ANIMS_IDLE, playSpeed );
				break;
			case STATE_IDLE:
				startMovingAlt = false;
			
				flySpeed = driveSpeed;
				
				barfBlobCount = 0;
				sickCount = 0;
						
				PlayAnim( ANIMS_IDLE, playSpeed );
				RandomizeAnimFrame();
				
				// Starting the idle clock at 0–500 means Update's idleWaitTime (1000) check fires
				// 500–1000 after entry, which spreads out reaction times.
				currentStateTime = (float)(500*CalnoLioBase.Rand.NextDouble());
				
				if (CalnoLioBase.Rand.NextDouble() > 0.5)
				{
					Scale( -defaultScale, defaultScale );
				}
				else
				{
					Scale( defaultScale );
				}
				break;
			case STATE_SITTING:
				vel.set( 0 );
				
				Scale( defaultScale );
						
				// The chair's angle picks the pose: below 90 side, below 180 facing down, below
				// 270 side mirrored, otherwise facing up. The angle is then cleared so the sprite
				// is not rotated.
				if (angle < 90)
				{
					PlayAnim( ANIMS_SITTING_SIDE_CHEER, playSpeed );
				}
				else if (angle < 180)
				{
					PlayAnim( ANIMS_SITTING_FACING_DOWN_CHEER, playSpeed );
				}
				else if (angle < 270)
				{
					PlayAnim( ANIMS_SITTING_SIDE_CHEER, playSpeed );
					Scale( -defaultScale, defaultScale );
				}
				else
				{
					PlayAnim( ANIMS_SITTING_FACING_UP_CHEER, playSpeed );
				}
				RandomizeAnimFrame();
				
				angle = 0;
				break;
			case STATE_FALL:
				DropBall();
			
				StartSquishInX( 1,0.5f );
				PillBugBase.FlashEffects( pos );
				
				if (OnScreen())
				{
					PigGameObj.PlaySound( PigGameObj.Sfx.PB_FELLONHEAD );
				}
				angle = 0;
				ySlidingOfs = 0;
				break;
			case STATE_JUMP:
				DropBall();
				
				SendTroubleReport();
					
				StartSquishInX( 1,0.5f );
				ClearJumpTarget();
				// kk and kj are seeded here. Update then integrates them each frame (kj +=
				// kk*timestep, kl += kj*timestep) until kl drops below 0.
				kk = BallObj.jumpAccZKnockedUp;
				onTopWall = false;
				kj = BallObj.jumpSpeedZStart;
				if (kl < 0)
				{
					kl = 0;
				}
	
				// Collision stays off in the air. FallingLandCheck, or this state's exit code in
				// SetState, turns it back on.
				CollOn( false );

				PillBugBase.FlashEffects( pos );
				
				// Three spark showers: two along +x and one in a random direction.
				PigGameObj.scrapVec1.set( 1, 0 );
				SparksShower( PigGameObj.scrapVec1, pos );
				PigGameObj.scrapVec1.set( 1, 0 );
				SparksShower( PigGameObj.scrapVec1, pos );
				MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 1);
				SparksShower( PigGameObj.scrapVec1, pos );
				
				StopSound( talkingSoundId );
				
				PigGameObj.PlaySoundRand( PigGameObj.Sfx.PB_TRAUMATIZED_REACT, 2 );
				
				// A bug still holding blobs gets the barfing flight animation, and Update spits
				// the blobs while it is airborne.
				if (barfBlobCount > 0)
				{
					PlayAnim( ANIMS_FLYING_BARFING, playSpeed );
				}
				else
				{
					if (CalnoLioBase.Rand.NextDouble() > 0.5)
					{
						PlayAnim( ANIMS_FLYING_1, playSpeed/2 );
					}
					else
					{
						PlayAnim( ANIMS_FLYING_2, playSpeed/2 );
					}
				}
				break;

			case STATE_PLAYER_HIT:
				DropBall();

				vel.set( 0 );
				
				takesNextTurn = (CalnoLioBase.Rand.NextDouble() > 0.5);
				
				lookForTurnTimer.reset( longTurnCheck );
				
				// Fleeing and scared moods survive the bump; any other mood goes back to seeking.
				if (subState != SUB_STATE_FLEEING && subState != SUB_STATE_SCARED)
				{
					SetSubState( SUB_STATE_SEEKING );
				}
				else if (subState == SUB_STATE_SCARED)
				{
					PlayScaredAnim( false, playSpeed );
				}
				break;
				
			case STATE_WALL_HIT_WAIT:
				if (subState == SUB_STATE_SCARED)
				{
					PlayScaredAnim( false, playSpeed );
				}
				else
				{
					PlayAnim( ANIMS_IDLE, playSpeed );					
				}
				
				vel.set( 0 );

				takesNextTurn = (CalnoLioBase.Rand.NextDouble() > 0.5);
				
				lookForTurnTimer.reset( longTurnCheck );
				
				if (subState != SUB_STATE_FLEEING && subState != SUB_STATE_SCARED)
				{
					SetSubState( SUB_STATE_SEEKING );
				}
				break;
				
			// The bug teeters at a ledge with collision off. Update holds kl at the roof value for
			// 1000 before the drop.
			case STATE_JUMP_ON_WALL:
				DropBall();
			
				CollOn( false );

				vel.set( 0 );
				
				PlayAnim( ANIMS_LEDGE_TEETER, playSpeed );
				PlaySoundBugVoice( PigGameObj.Sfx.PB_LEDGE_TEETER, 1, 1f );
				break;
				
			case STATE_JUST_LANDED:
				DropBall();
			
				CollOn( false );

				// The bug drifts toward lt at 0.025 per timestep unit during the drop.
				// SetLedgeTeeter and OnTopWallTestAll project lt past the edge.
				vel.set( lt );
				vel.subtract( pos );
				vel.normalize();
				vel.multiply( 0.025f );
				
				PlayAnim( ANIMS_LEDGE_FALL, playSpeed );
				PlaySoundBugVoice( PigGameObj.Sfx.PB_LEDGE_FALL, 1, 1f );
				break;
				
			case STATE_RIGHT:
				// The direction states zero the speed so Update accelerates from a standstill.
				// aimDir sets the heading, and only STATE_LEFT mirrors the sprite.
				currSpeed = 0;
			
				vel.set( 0 );
					
				aimDir.set(1,0);

				if (subState == SUB_STATE_SCARED)
				{
					PlayScaredAnim( true, playSpeed );
				}
				else
				{
					CheckIdleAnims( currentState );	
				}

				Scale( defaultScale );
				break;
			case STATE_LEFT:
				currSpeed = 0;
			
				vel.set( 0 );
				
				aimDir.set(-1,0);

				if (subState == SUB_STATE_SCARED)
				{
					PlayScaredAnim( true, playSpeed );
				}
				else
				{
					CheckIdleAnims( currentState );	
				}

				Scale( -defaultScale, defaultScale );
				break;
			case STATE_UP:
				currSpeed = 0;

				vel.set( 0 );
				
				aimDir.set(0,-1);

				if (subState == SUB_STATE_SCARED)
				{
					PlayScaredAnim( true, playSpeed );
				}
				else
				{
					CheckIdleAnims( currentState );	
				}

				Scale( defaultScale );
				break;
			case STATE_DOWN:
				currSpeed = 0;

				vel.set( 0 );
					
				aimDir.set(0,1);

				if (subState == SUB_STATE_SCARED)
				{
					PlayScaredAnim( true, playSpeed );
				}
				else
				{
					CheckIdleAnims( currentState );	
				}

				Scale( defaultScale );
				break;
			case STATE_STARTLED:
				DropBall();
			
				SetStartledTimer();

				SurprisedFX();
				startledFxTimer.reset();
				
				int passSound;
				passSound = PigGameObj.Sfx.PB_SURPRISED;
				PlaySoundBugVoice( passSound, 1, 2.0f );
				// When a voice id exists, its pitch is varied between 0.95 and 1.15.
				if (talkingSoundId != 0)
				{
					float newPitch = 0.95f + 0.2f *(float)CalnoLioBase.Rand.NextDouble();
					MidGame.soundManager.setSoundPitch( passSound, talkingSoundId, newPitch );
				}
				
				PlayAnim( ANIMS_STARTLED, playSpeed );
				break;
			case STATE_BARF_ON_FLOOR:
				DropBall();
				SendTroubleReport();
				// Choose the barf side and angle first, because the decal launch below reads
				// barfBlobAngle.
				AdjustBarfBlobDirection();
				
				barfBlobTimer.reset();
				PlayAnim( ANIMS_BARFING_PROJECTILE_STANDING, playSpeed );
				
				// At higher barf options, one floor decal per blob is thrown along barfBlobAngle
				// at speed 5. MakeBarfDecal shapes each one.
				if (MidGame.barfOption > MidGame.BARF_OPTION_SOME)
				{
					PigGameObj.scrapVec1.set( pos );
					MathHelp.AngToVector(MathHelp.toRadians(barfBlobAngle), PigGameObj.lineStartPos);
					PigGameObj.lineStartPos.multiply(5);
					FxDecalMaker.LaunchObj( PigGameObj.scrapVec1, PigGameObj.lineStartPos, barfBlobCount, 1,1, false, MakeBarfDecal );
				}
				break;
			case STATE_TRAUMATIZED:
				DropBall();

				// Clears the shake offset lw, which Draw applies to the half-transparent second
				// copy of the sprite.
				lv.reset();
				lw.set(0);
				angle = 0;
				
				// At sickCount 3, 6, 9, 12 and 15 the bug enters a new sick stage, each with its
				// own gurgle, wind-up animation and dripping barf. Other counts keep a stage
				// animation already showing; otherwise they start the generic trauma animation.
				if (sickCount == 3)
				{
					PlaySoundBugVoiceBarf( PigGameObj.Sfx.PB_TUMMY_GURGLE_3, 1, 2.0f );
					PlayAnim( ANIMS_SICK_READY1, playSpeed );
					MakeDrippingBarf();
				}
				else if (sickCount == 6)
				{
					PlaySoundBugVoiceBarf( PigGameObj.Sfx.PB_TUMMY_GURGLE_6, 1, 2.0f );
					PlayAnim( ANIMS_SICK_READY2, playSpeed );
					MakeDrippingBarf();
				}
				else if (sickCount == 9)
				{
					PlaySoundBugVoiceBarf( PigGameObj.Sfx.PB_TUMMY_GURGLE_9, 1, 2.0f );
					PlayAnim( ANIMS_SICK_READY3, playSpeed );
					MakeDrippingBarf();
				}
				else if (sickCount == 12)
				{
					PlaySoundBugVoiceBarf( PigGameObj.Sfx.PB_TUMMY_GURGLE_12, 1, 2.0f );
					PlayAnim( ANIMS_SICK_READY4, playSpeed );
					MakeDrippingBarf();
				}
				else if (sickCount == 15)
				{
					PlaySoundBugVoiceBarf( PigGameObj.Sfx.PB_BARFING_PROJECTILE_STANDING, 1, 2.0f );
					PlayAnim( ANIMS_SICK_READY5, playSpeed );
					MakeDrippingBarf();
				}
				else if (currentAnim.AnimIndex() != ANIMS_TRAUMATIZED)
				{
					if (currentAnim.AnimIndex() < ANIMS_SICK_READY1 || currentAnim.AnimIndex() > ANIMS_SICK_READY5)
					{
						PlaySoundBugVoice( PigGameObj.Sfx.PB_GUTS_BUBBLE, 1, 2.0f );
						PlayAnim( ANIMS_TRAUMATIZED, playSpeed );
					}
				}

				// Stage animations hold frame 0 until Update sets frame 1 halfway through
				// traumaWaitTime. Only ANIMS_TRAUMATIZED plays freely.
				if (GetAnimIndex() != ANIMS_TRAUMATIZED)
				{
					SetAnimFrame(0);
					StopAnim();
				}
				break;
			case STATE_BARFING_IN_FLIGHT:
				DropBall();
			
				StartSquishInX( 0.7f,2 );	
				// Barf bits are thrown toward the side the bug faces.
				barfThrowRight = (getFacingDir() == 1);
				// Halving the lq delay makes the first squish and splat come sooner than the later
				// ones.
				lq.reset( lq.Delay() * 0.5f );
				// A random 0–100 above 15 (about 85%) gives the cleaning animation, which later
				// spits barf bits. The rest barf face-front.
				float newRand = 100.0f * (float)CalnoLioBase.Rand.NextDouble();
				if (newRand > 15)
				{
					PigGameObj.PlaySoundBarf( PigGameObj.Sfx.PB_BARFING_FLYING, 2.0f );
					PlayAnim( ANIMS_CLEANING, playSpeed );
				}
				else
				{
					PigGameObj.PlaySoundBarf( PigGameObj.Sfx.PB_BARFING_FLYING_FACE_FRONT, 2.0f );
					PlayAnim( ANIMS_BARFING_IN_PLACE, playSpeed );
				}
				break;
				
			case STATE_KICKED:
				DropBall();

				StartSquishInX( 2,0.25f );

				PlaySoundBugVoice( PigGameObj.Sfx.PB_SURPRISED, 1, 1f );
				
				if (barfBlobCount > 1)
				{
					PlayAnim( ANIMS_FLYING_FACE_FORWARD_SICK, playSpeed );
				}
				else
				{
					PlayAnim( ANIMS_FLYING_FACE_FORWARD, playSpeed );
				}

				// The incoming vel supplies only the direction; the speed becomes flyingFaceSpeed
				// (0.7).
				vel.normalize();
				flySpeed = flyingFaceSpeed;
				vel.multiply( flySpeed );
				
				scale.set( defaultScale );
				
				// The sprite turns to the flight angle, and AngleScaleFlip sets the scale for that
				// angle.
				angle = MathHelp.toDegrees( MathHelp.VectorToAng(vel) );
				aimDir.set( vel );
				aimDir.normalize();
				
				AngleScaleFlip( defaultScale );
				break;
			case STATE_KICKED_HIT_WALL:
				DropBall();
			
				SendTroubleReport();
			
				// The wall normal, negated when facing right, snaps to an axis aimDir. That
				// direction's angle tilts the squashed sprite.
				PigGameObj.scrapVec1.set( lastNormalHit );
				if (scale.x > 0)
				{
					PigGameObj.scrapVec1.negate();
				}
			
				FindAimDirFrom( PigGameObj.scrapVec1 );
				
				angle = MathHelp.toDegrees( MathHelp.VectorToAng(aimDir) );

				StartSquishInX( 1,0.5f );

				WallHitDust();
				StopSound(talkingSoundId);
				PigGameObj.PlaySound( PigGameObj.Sfx.PB_FELLONHEAD );
				PlayAnim( ANIMS_FLYING_FACE_HIT, playSpeed );
				vel.set(0);
				externalVel.set(0);

				// Draw shifts the sprite by ySlidingOfs. Update raises it from -12 to 0 during the
				// second half of kickedWaitTime.
				ySlidingOfs = ySlidingOfsStart;
				
				collOn = false;
				break;
				
			case STATE_JUMP_SUCK_IN:
				// A rolling hop. It starts with the same upward speed as a knock-up, faces the way
				// oldVel pointed, and chooses the hop frame from the current walking animation, or
				// from oldVel's larger axis when the bug was not walking.
				PlaySoundBugVoice( PillBugBase.Sfx.ROLL_ON, 2, 1f );

				ClearJumpTarget();

				angle = 0;
				angleTarget = 0;
			
				kj = BallObj.jumpSpeedZStart;
				CalculateJumpInfo();
				if (kl < 0)
				{
					kl = 0;
				}

				if (oldVel.x < 0)
				{
					scale.x = -Mathf.Abs( defaultScale );					
				}
				else if (oldVel.x >= 0)
				{
					scale.x = Mathf.Abs( defaultScale );					
				}

				CollOn( false );

				// The walking animation index decides the hop frame, so a bug walking up hops with
				// the up frame.
				float test = currentAnim.AnimIndex();
				if (test == ANIMS_UP)
				{
					PlayAnim( ANIMS_UP_JUMP, playSpeed );
				}
				else if (test == ANIMS_DOWN)
				{
					PlayAnim( ANIMS_DOWN_JUMP, playSpeed );
				}
				else if (test == ANIMS_SIDE)
				{
					PlayAnim( ANIMS_SIDE_JUMP, playSpeed );
				}
				else
				{
					PigGameObj.scrapVec1.set( oldVel );

					if (Mathf.Abs( PigGameObj.scrapVec1.y ) > Mathf.Abs( PigGameObj.scrapVec1.x ) )
					{
						if (PigGameObj.scrapVec1.y > 0)
						{
							PlayAnim( ANIMS_DOWN_JUMP, playSpeed );
						}
						else
						{
							PlayAnim( ANIMS_UP_JUMP, playSpeed );
						}
					}
					else
					{
						PlayAnim( ANIMS_SIDE_JUMP, playSpeed );
					}
				}
				break;

			case STATE_JUMP_DARTED:
				if (MidGame.staticMidGame.SinglePlayerNotEditor())
				{
					EventsManager.TriggerEvent(EventName.DartPillbug);
				}
			
				DropBall();

				StartSquishInX( 1,0.5f );
				
				PlaySoundBugVoice( PigGameObj.Sfx.PB_DARTED_BOING, 2, 1f );

				// Unlike STATE_JUMP, a darted bug goes straight up with vel cleared.
				kk = BallObj.jumpAccZKnockedUp;

				angle = 0;
			
				vel.set( 0 );
				
				onTopWall = false;
				kj = BallObj.jumpSpeedZStart;
				if (kl < 0)
				{
					kl = 0;
				}
				
				CollOn( false );
				
				PillBugBase.FlashEffects( pos );
				
				PigGameObj.scrapVec1.set( 1, 0 );
				SparksShower( PigGameObj.scrapVec1, pos );
				PigGameObj.scrapVec1.set( 1, 0 );
				SparksShower( PigGameObj.scrapVec1, pos );
				MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 1);
				SparksShower( PigGameObj.scrapVec1, pos );
				
				PlayAnim( ANIMS_DARTED, playSpeed );
				break;
				
			case STATE_DRINKING:
				DropBall();
			
				PlayAnim( ANIMS_DRINKING, playSpeed );
			
				// BallHit has just added the mug's old velocity to vel. The bug faces back toward
				// where the mug came from, so a leftward vel keeps the right-facing scale.
				if (vel.x < 0)
				{
					Scale( defaultScale, defaultScale );
				}
				else 
				{
					Scale( -defaultScale, defaultScale );
				}
				angle = 0;
				ySlidingOfs = 0;
				break;
				
			case STATE_DRUNK:
				DropBall();

				PlayAnim( ANIMS_DRUNK, playSpeed );
				angle = 0;
				ySlidingOfs = 0;
				break;

			case STATE_ON_FIRE:
				// A burning bug steers itself in Update. Off a top wall, PickStartDirection here
				// only sets aimDir and the burning animation and never enters a walking state.
				if (MidGame.staticMidGame.SinglePlayerNotEditor())
				{
					EventsManager.TriggerEvent(EventName.BurnPillbug);
				}
				
				int extraSound;
				extraSound = PigGameObj.Sfx.PB_SURPRISED;
				PlaySoundBugVoice( extraSound, 1, 2.0f );
				if (talkingSoundId != 0)
				{
					float newPitch = 0.95f + 0.2f *(float)CalnoLioBase.Rand.NextDouble();
					MidGame.soundManager.setSoundPitch( extraSound, talkingSoundId, newPitch );
				}
				DropBall();
				PickStartDirection();
				angle = 0;
				ySlidingOfs = 0;
				break;
			case STATE_FIRE_STUN:
				DropBall();
			
				PillBugBase.FlashEffects( pos );
				PlayAnim( ANIMS_FIRE_STUN, playSpeed );
				angle = 0;
				ySlidingOfs = 0;
				break;
				
			case STATE_LAUGHING:
				
				laughTimer.reset();
					
				vel.set( 0 );
			
				// danceInstead comes from LaughMe: players who dance with the bugs make it dance
				// instead of laugh.
				if (danceInstead)
				{
					if (MidGame.staticMidGame.SinglePlayerNotEditor())
					{
						EventsManager.TriggerEvent(EventName.DancePillbug);
					}
					PlayAnim( ANIMS_DANCING, playSpeed );
				}
				else
				{
					int newSound = PigGameObj.Sfx.PB_HAPPY_LAUGH;
					PlaySoundBugVoice( newSound, 1, 2.0f );
					if (talkingSoundId != 0)
					{
						float newPitch = 0.95f + 0.2f *(float)CalnoLioBase.Rand.NextDouble();
						MidGame.soundManager.setSoundPitch( newSound, talkingSoundId, newPitch );
					}
					PlayAnim( ANIMS_LAUGHING, playSpeed );				
				}
						
				break;
			case STATE_THROWING:
				// The bug faces the player while rearing back. Update throws at shortThrowTime.
				PigGameObj.scrapVec1.set( playerPos );
				PigGameObj.scrapVec1.subtract( pos );
				if (PigGameObj.scrapVec1.x < 0)
				{
					Scale(-defaultScale, defaultScale);
				}
				else
				{
					Scale(defaultScale, defaultScale);
				}

				vel.set( 0 );
				PlayAnim( ANIMS_REARING, playSpeed );
				break;
			}	
			
			// aimAngle in degrees follows aimDir after every change; for example, (1,0) gives 0.
			aimAngle = MathHelp.toDegrees( MathHelp.VectorToAng(aimDir) );
		}
		else if (currentState == STATE_LAUGHING)
		{
			laughTimer.reset();
		}
	}
	
	/// <summary>
	/// Lifetimes of the normal floor splat and its shorter additive and flavor copies.
	/// </summary>
	static float barfDecalTimeNormal = 80000; 
	static float barfDecalTimeAdditive = 15000;
	/// <summary>
	/// FxDecalMaker calls this once per decal. It jitters the maker's position by up to 10, then
	/// launches a grey floor splat that fades with the maker's life fraction pp, usually an
	/// additive copy, and sometimes a larger white flavor piece.
	/// </summary>
	public void MakeBarfDecal( FxDecalMaker makerObj )
	{
		if (MidGame.barfOption > MidGame.BARF_OPTION_LEAST)
		{
			FxInfoPack.staticPack.Clear();
			
			//scatter start pos a bit
			MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 10);
			makerObj.pos.add(PigGameObj.scrapVec1);
			
			PigGameObj.scrapVec1.set( makerObj.pos );
			PigGameObj.scrapVec2.set( makerObj.vel );
			
			//angle offset
			makerObj.FindMakeAngle();
			float aa = makerObj.angle * MathHelp.RTOD;
			
			//fade down with age
			float pp = makerObj.LifetimePercentDone();
			
			FxInfoPack.staticPack.startPos.set( PigGameObj.scrapVec1 );
			FxInfoPack.staticPack.velLaunchAngle = aa;
			FxInfoPack.staticPack.launchAngle = aa;
			
			//random angle width offset, based on size int
			FxInfoPack.staticPack.launchAngleRange = 5f + 2.5f*makerObj.sizeInt;
			FxInfoPack.staticPack.newIdleAnimIndex = 20;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.randomizeFrame = true;
			
			float minGrey = 0.4f;
			float greyScaleRange = 0.6f;
			// A random grey from 0.4 to 1.0, applied equally to all three channels.
			float xx = minGrey + (float)CalnoLioBase.Rand.NextDouble()*greyScaleRange;
			
			FxInfoPack.staticPack.newRed = xx;
			FxInfoPack.staticPack.newGreen = xx;
			FxInfoPack.staticPack.newBlue = xx;
			
			//set alpha to rev age
			FxInfoPack.staticPack.newAlpha = pp*0.9f + 0.1f;
			
			//randomize, fade down with age
			float minScale = 0.5f;
			// Alpha is pp*0.9+0.1 and scale is pp*1.2+0.5. For pp 0.5 that gives alpha 0.55 and
			// newScale 1.1, growing from 0.66 to 1.1, with y-scale arguments 0.44 and 1.1.
			float newScale = (pp*2.4f)*0.5f + minScale;
			FxInfoPack.staticPack.startScale = newScale*0.6f;
			FxInfoPack.staticPack.endScale = newScale;
			FxInfoPack.staticPack.SetScaleY( 0.4f*newScale, newScale );
			FxInfoPack.staticPack.fxType = FxBall.theType;
			FxInfoPack.staticPack.lifetime = barfDecalTimeNormal;
			// 150/80000 for the normal splat; the copies below change lifetime but keep this
			// value.
			FxInfoPack.staticPack.lifetimeScaleMod = 150f/FxInfoPack.staticPack.lifetime;
			
			BallObj.BLEND_MODE normalMode = BallObj.BLEND_MODE.NORMAL;
			
			FxInfoPack.staticPack.renderMode =(int)normalMode;
			FxDecalsGeneral.LaunchNew();
			
			// About 95% of splats also get an additive copy with the shorter lifetime, reusing the
			// same pack.
			if (CalnoLioBase.Rand.NextDouble() < 0.95f)
			{
				FxInfoPack.staticPack.renderMode = (int)BallObj.BLEND_MODE.ADD;
				FxInfoPack.staticPack.lifetime = barfDecalTimeAdditive;
				FxDecalsGeneral.LaunchNew();
			}
			
			//Flavor, flavor, flavor
			if (CalnoLioBase.Rand.NextDouble() < 0.1f && makerObj.makesFlavor)
			{
				// One in ten makers that allow flavor adds a splat at twice the scale (1.1 becomes
				// 2.2, starting at 1.32), full white, alpha 0.7–1.0, with idle anim 21.
				newScale *= 2.0f;
				
				xx = 1;
				FxInfoPack.staticPack.newRed = xx;
				FxInfoPack.staticPack.newGreen = xx;
				FxInfoPack.staticPack.newBlue = xx;

				//set alpha to rev age
				FxInfoPack.staticPack.newAlpha = pp*0.3f + 0.7f;

				//randomize, fade down with age
				FxInfoPack.staticPack.startScale = newScale*0.6f;
				FxInfoPack.staticPack.endScale = newScale;
				
				FxInfoPack.staticPack.renderMode = (int)normalMode;
				FxInfoPack.staticPack.newIdleAnimIndex = 21;
			
				FxInfoPack.staticPack.lifetime = barfDecalTimeAdditive;

				FxDecalsGeneral.LaunchNew();				
			}

			// Tells the maker a decal was placed.
			makerObj.FinishedNewDecal();
		}
	}
	
	/// <summary>
	/// Drops the bug from any barf or sick state straight to idle, with no blobs left and no
	/// velocity.
	/// </summary>
	public override void ResetIfBarfing()
	{
		if (currentState == STATE_BARF_ON_FLOOR || currentState == STATE_BARFING_IN_FLIGHT
			|| currentState == STATE_TRAUMATIZED || currentState == STATE_BARF_INSIDE)
		{
			barfBlobCount = 0;
			vel.setZero();
			SetState(STATE_IDLE);
		}
	}
	
	/// <summary>
	/// Always fades the voice with camera distance, using the distances the caller passes (sitting
	/// cheers pass 500 and 30), unlike PlaySoundBugVoice.
	/// </summary>
	public void PlaySoundBugCheer( int newIndex, int randomNum, float newMaxDist, float newFullVolumeDist )
	{
		StopSound( talkingSoundId );
		if (OnScreen())
		{
			if (randomNum > 1)
			{
				talkingSoundId = PigGameObj.PlaySoundRand( newIndex, randomNum, 1f );
			}
			else
			{
				talkingSoundId = PigGameObj.PlaySound( newIndex, 1f );
			}
		
			float calcVolume = GetVolumeFromCamera( newMaxDist, newFullVolumeDist );
			MidGame.soundManager.setSoundVolume( newIndex, talkingSoundId, calcVolume );
		}
	}
	
	/// <summary>
	/// Plays a voice clip only while the bug is on screen, replacing its current one. A randomNum
	/// above 1 picks among that many variants.
	/// </summary>
	public void PlaySoundBugVoice( int newIndex, int randomNum, float extraVolume )
	{
		StopSound( talkingSoundId );
		
		if (OnScreen())
		{
			if (randomNum > 1)
			{
				talkingSoundId = PigGameObj.PlaySoundRand( newIndex, randomNum, extraVolume );
			}
			else
			{
				talkingSoundId = PigGameObj.PlaySound( newIndex, extraVolume );
			}
		
			// Calls with extraVolume above 1, such as the 2.0 used for surprise and laughs, skip
			// the distance fade.
			if (extraVolume <= 1)
			{
				float calcVolume = GetVolumeFromCamera( soundMaxDist, soundFullVolume );
				MidGame.soundManager.setSoundVolume( newIndex, talkingSoundId, soundFullVolumeMod*calcVolume );
			}
		}
	}
	
	/// <summary>
	/// Same rules as PlaySoundBugVoice, but through the barf sound calls.
	/// </summary>
	public void PlaySoundBugVoiceBarf( int newIndex, int randomNum, float extraVolume )
	{
		StopSound( talkingSoundId );
		if (OnScreen())
		{
			if (randomNum > 1)
			{
				talkingSoundId = PigGameObj.PlaySoundRandBarf( newIndex, randomNum, extraVolume );
			}
			else
			{
				talkingSoundId = PigGameObj.PlaySoundBarf( newIndex, extraVolume );
			}
		
			if (extraVolume <= 1)
			{
				float calcVolume = GetVolumeFromCamera( soundMaxDist, soundFullVolume );
				MidGame.soundManager.setSoundVolumeBarf( newIndex, talkingSoundId, soundFullVolumeMod*calcVolume );
			}
		}
	}

	/// <summary>
	/// barfBlobAngle arrives pointing at what hit the bug (see BarfedOn). A source on the left (90
	/// to 270) makes the bug face left and sets 120–240. Otherwise it faces right and gets -60 to
	/// 60. For example, a random 0.25 on the left gives 30-60+180 = 150.
	/// </summary>
	void AdjustBarfBlobDirection()
	{
		const float barfAvailAngle = 120;//total, let's say + or - 60
		
		if (barfBlobAngle > 90 && barfBlobAngle < 270)
		{
			//swat it out to the left
			scale.x = -defaultScale;
			barfBlobAngle = (float)CalnoLioBase.Rand.NextDouble()*barfAvailAngle - barfAvailAngle*0.5f + 180;
		}
		else
		{
			//swat it out to the right
			scale.x = defaultScale;
			barfBlobAngle = (float)CalnoLioBase.Rand.NextDouble()*barfAvailAngle - barfAvailAngle*0.5f;
		}
	}

	/// <summary>
	/// Picks the walking animation for a direction state: rolling while attacking, plain walking
	/// otherwise. Kicked bugs keep their flight animation, and states other than the four
	/// directions play nothing new.
	/// </summary>
	public void CheckIdleAnims( int passedState )
	{
		if ( (currentState == STATE_KICKED) || (currentState == STATE_KICKED_HIT_WALL) )
		{
			return;
		}
		
		// The attacking mood is recognised by flySpeed equal to attackSpeed, the exact value
		// SetSubState assigns.
		if (flySpeed == attackSpeed)
		{
			switch ( passedState )
			{
			case STATE_LEFT:
			case STATE_RIGHT:
				PlayAnim( ANIMS_ROLLING_SIDE, playSpeed );
				break;
			case STATE_UP:
				PlayAnim( ANIMS_ROLLING_UP, playSpeed );
				break;
			case STATE_DOWN:
				PlayAnim( ANIMS_ROLLING_DOWN, playSpeed );
				break;
			}			
		}
		else
		{
			switch ( passedState )
			{
			case STATE_LEFT:
			case STATE_RIGHT:
				PlayAnim( ANIMS_SIDE, playSpeed );
				break;
			case STATE_UP:
				PlayAnim( ANIMS_UP, playSpeed );
				break;
			case STATE_DOWN:
				PlayAnim( ANIMS_DOWN, playSpeed );
				break;
			}
		}
	}
	
	/// <summary>
	/// Launches one exclamation mark 60 from the bug, drifting outward along the same angle. The
	/// angle is RandFloatRange's value minus 90; at -90 the offset is (0,-60), straight up in this
	/// class's up-is-negative-y frame.
	/// </summary>
	void SurprisedFX()
	{
		if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
		{
			FxInfoPack.staticPack.Clear();
			
			PigGameObj.scrapVec2.set(pos);
			float surpriseRange = 80;
			float surpriseAngle = MathHelp.RandFloatRange(CalnoLioBase.Rand, surpriseRange) - 90;
			
			PigGameObj.scrapVec1.set( 60, 0 );
			MathHelp.RotateVector( PigGameObj.scrapVec1, MathHelp.toRadians(surpriseAngle) );
			
			PigGameObj.scrapVec2.add( PigGameObj.scrapVec1 );

			FxInfoPack.staticPack.startPos.set( PigGameObj.scrapVec2 );
			
			FxInfoPack.staticPack.spawnRangeX = 1;
			FxInfoPack.staticPack.spawnRangeY = 1;
			
			FxInfoPack.staticPack.speedAdd = 0.15f;
			FxInfoPack.staticPack.speedMin = 0.1f;
			
			FxInfoPack.staticPack.spinSpeedAdd = 0.02f;
			FxInfoPack.staticPack.spinSpeedMin = 0.02f;
			FxInfoPack.staticPack.decelSpeed = 0.001f;
			FxInfoPack.staticPack.decelSpeedSpin = 0.0003f;
			
			FxInfoPack.staticPack.velLaunchAngle = surpriseAngle;
			FxInfoPack.staticPack.launchAngleIsVel = true;
			
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.newIdleAnimIndex = FxAnimates.EXLAMATION_POINT;
			FxInfoPack.staticPack.startScale = 2;
			FxInfoPack.staticPack.endScale = 2;
			FxInfoPack.staticPack.endAlpha = 1;
			FxChunksGeneral.LaunchGroupSpread(1);			
		}
	}
	
	/// <summary>
	/// Launches one falling tear from each eye at passedPos when particles are set above SOME.
	/// isClose sets how far apart the eyes are.
	/// </summary>
	public static void ScaredTearsFX(Vec2 passedPos, bool isClose)
	{
		if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
		{
			const float tearsLaunchAngle = 25;

			FxInfoPack.staticPack.Clear();
		
			FxInfoPack.staticPack.spawnRangeX = 1;
			FxInfoPack.staticPack.spawnRangeY = 1;
			FxInfoPack.staticPack.speedMin = 0.4f;
			FxInfoPack.staticPack.acc.set( 0, 0.003f );
			
			FxInfoPack.staticPack.decelSpeed = 0.0015f;
		
			FxInfoPack.staticPack.launchAngleIsVel = true;
			FxInfoPack.staticPack.newLoopingAnim = false;
		
			FxInfoPack.staticPack.startScale = 1;
			FxInfoPack.staticPack.endScale = 1;
			FxInfoPack.staticPack.endAlpha = 0.5f;
			FxInfoPack.staticPack.lifetime = 350;
		
			//left eye tear
			FxInfoPack.staticPack.newIdleAnimIndex = FxAnimates.TEAR1;
			// The left tear leaves near 240 degrees (up and left) and the right near -60 (up and
			// right). The 0.003 y acceleration then pulls both down. Eyes sit 6 from center when
			// close and 12 otherwise.
			FxInfoPack.staticPack.velLaunchAngle = MathHelp.RandFloatRange(CalnoLioBase.Rand, tearsLaunchAngle) + 180 + 60;
		
			PigGameObj.scrapVec2.set( passedPos );
			if (isClose)
			{
				PigGameObj.scrapVec2.add(-6f, 0);
			}
			else
			{
				PigGameObj.scrapVec2.add(-12f, 0);
			}
			FxInfoPack.staticPack.startPos.set( PigGameObj.scrapVec2 );
		
			FxChunksGeneral.LaunchGroupSpread( 1, FxFallParticles.fxList );

			//right eye tear
			FxInfoPack.staticPack.newIdleAnimIndex = FxAnimates.TEAR2;
			FxInfoPack.staticPack.velLaunchAngle = MathHelp.RandFloatRange(CalnoLioBase.Rand, tearsLaunchAngle) - 60;

			PigGameObj.scrapVec2.set( passedPos );
			if (isClose)
			{
				PigGameObj.scrapVec2.add(6, 0);
			}
			else
			{
				PigGameObj.scrapVec2.add(12, 0);
			}
			FxInfoPack.staticPack.startPos.set( PigGameObj.scrapVec2 );
		
			FxChunksGeneral.LaunchGroupSpread( 1, FxFallParticles.fxList );
		}
	}
	
	/// <summary>
	/// Snaps testVec to the nearest axis unit in aimDir. Equal magnitudes and the zero vector take
	/// the y branch, so (0,0) gives (0,-1).
	/// </summary>
	void FindAimDirFrom( Vec2 testVec )
	{
		if (Mathf.Abs(testVec.x) > Mathf.Abs(testVec.y))
		{
			if (testVec.x > 0)
			{
				aimDir.set( 1, 0 );
			}
			else
			{
				aimDir.set( -1, 0 );
			}
		}
		else
		{
			if (testVec.y > 0)
			{
				aimDir.set( 0, 1 );
			}
			else
			{
				aimDir.set( 0, -1 );
			}
		}
	}
	
	/// <summary>
	/// Bugs that are busy, airborne, kicked, burning or barfed on ignore scares. ScarerTest returns
	/// SUB_STATE_FLEEING for flee and SUB_STATE_SCARED for scared, and any other value is ignored.
	/// </summary>
	public override void ScareMe( PigGameObj scarerObj )
	{
		if ( (currentState == STATE_KICKED)
			|| (currentState == STATE_KICKED_HIT_WALL)
			|| (currentState == STATE_CLEANING)
			|| (currentState == STATE_ON_FIRE)
			|| (currentState == STATE_FALL)
			|| (currentState == STATE_FIRE_STUN)		
			|| (currentState == STATE_BUSY)
			|| (currentState == STATE_JUMP_SUCK_IN)
			|| (currentState == STATE_JUMP)
			|| (currentState == STATE_PIN_CLAIMED)
			|| (currentState == STATE_DRINKING_BARF)
			|| IsBarfedOn())
		{
			return;
		}
		
		// SetState comes first because STARTLED's entry drops any ball, and DropBall resets the
		// mood to seeking; SetSubState afterwards restores the intended mood. A scared result
		// switches the mood even if the bug is already startled.
		int testResult = ScarerTest( scarerObj );
		if ( testResult == SUB_STATE_FLEEING && currentState != STATE_STARTLED)
		{
			SetState(STATE_STARTLED);
			SetSubState( SUB_STATE_FLEEING );
		}
		else if ( testResult == SUB_STATE_SCARED )
		{
			if ( currentState != STATE_STARTLED )
			{
				SetState(STATE_STARTLED);			
			}
			SetSubState( SUB_STATE_SCARED );
		}
	}

	/// <summary>
	/// Returns the mood to enter, or -1 for none. A player with a positive scare range who is
	/// within testDist plus that range makes the bug scared. Any other scarer, including such a
	/// player beyond that range, asks for fleeing.
	/// </summary>
	public int ScarerTest( PigGameObj scarerObj )
	{
		bool gotScared = false;
		//take scare or dance
		if (scarerObj.classType == PigGameObj.TYPE_PLAYER)
		{
			targetPlayer = (Player)scarerObj;

			playerPos.set( scarerObj.getTargetingPos() );
			
			if (targetPlayer.getScareDistAdd() > 0)
			{
				PigGameObj.scrapVec1.set( pos );
				PigGameObj.scrapVec1.subtract( targetPlayer.getTargetingPos() );
				float dist = PigGameObj.scrapVec1.length();
				if (dist < PillBugBase.testDist + targetPlayer.getScareDistAdd())
				{
					gotScared = true;
				}
			}
		}
		
		// Asking for the mood the bug is already in returns -1, and a sitting bug never flees.
		int sayStateType = -1;
		if (gotScared)
		{
			if (subState != SUB_STATE_SCARED)
			{
				sayStateType = SUB_STATE_SCARED;
			}
		}
		else
		{
			if (subState != SUB_STATE_FLEEING && currentState != STATE_SITTING)
			{
				sayStateType = SUB_STATE_FLEEING;
			}
		}
		
		return sayStateType;
	}
	
	/// <summary>
	/// Ignored in the same states as ScareMe. It records whom to face and whether to dance.
	/// Repeated calls while already laughing only restart the 3000 laugh timer.
	/// </summary>
	public override void LaughMe( PigGameObj funnyObj, bool isDancing)
	{
		if ( (currentState == STATE_KICKED)
			|| (currentState == STATE_KICKED_HIT_WALL)
			|| (currentState == STATE_CLEANING)
			|| (currentState == STATE_ON_FIRE)
			|| (currentState == STATE_FALL)
			|| (currentState == STATE_FIRE_STUN)		
			|| (currentState == STATE_BUSY)
			|| (currentState == STATE_JUMP_SUCK_IN)
			|| (currentState == STATE_JUMP)
			|| (currentState == STATE_PIN_CLAIMED)
			|| (currentState == STATE_DRINKING_BARF)
			|| IsBarfedOn())
		{
			return;
		}
		
		// Read when entering the state: the STATE_THROWING entry and the laughing branch of Update
		// turn the bug toward this position.
		playerPos.set( funnyObj.getTargetingPos() );
		danceInstead = isDancing;
		SetState(STATE_LAUGHING);
	}
	
	/// <summary>
	/// A party always makes the bug dance.
	/// </summary>
	public override void PartiedOn( Vec2 hitNormal, Vec2 hitPos, PigGameObj partyingObj, Player playerPartier )
	{
		LaughMe( partyingObj, true );
	}
	
	/// <summary>
	/// Launches the bug as a kicked projectile in the direction of the hitter's angle. spawning
	/// readies kickTimer at once.
	/// </summary>
	public void SpitMe( PigGameObj hitterObj, bool spawning, int newBarfBlobCount )
	{
		if (spawning)
		{
			kickTimer.readyUp();
		}

		// The blob count only grows, so a bug spat with fewer blobs keeps its own.
		if (newBarfBlobCount > barfBlobCount)
		{
			barfBlobCount = newBarfBlobCount;
		}
				
		MathHelp.AngToVector( MathHelp.toRadians( hitterObj.angle ), vel );
		
		SetState( STATE_KICKED );
	}
	
	/// <summary>
	/// angle is set only long enough for AngleScaleFlip to choose the scale, then cleared so the
	/// sprite stays upright. The face-plant mood then plays inside the fall.
	/// </summary>
	public void FacePlantExternal( float newAngle )
	{
		Scale(defaultScale);
		angle = newAngle;
		AngleScaleFlip(defaultScale);
		angle = 0;
		SetState(STATE_FALL);
		SetSubState(SUB_STATE_FACEPLANT);
	}
	
	/// <summary>
	/// Builds both pools once, 200 bugs each, and loads each bug's animations. Every call then
	/// marks all bugs deleted so a level starts with every slot free. objList is left on the editor
	/// pool; LaunchObj picks the pool again before using it.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/playeranims.png");
		}
		
		if (objListGame == null)
		{
			objListGame = new PillBugOnFoot[objMaxReal];
			for (int ii = 0; ii < objListGame.Length; ++ii)
			{
				objListGame[ii] = new PillBugOnFoot();
				objListGame[ii].LoadContent();
			}	

			objListEditor = new PillBugOnFoot[objMaxReal];
			for (int ii = 0; ii < objListEditor.Length; ++ii)
			{
				objListEditor[ii] = new PillBugOnFoot();
				objListEditor[ii].LoadContent();
			}	
		}
		
		//so I don't get errors about editor objects being used in game
		objList = objListGame;
		for (int ii = 0; ii < objList.Length; ++ii)
		{
			objList[ii].SetDeleted();
		}	
		objList = objListEditor;
		for (int ii = 0; ii < objList.Length; ++ii)
		{
			objList[ii].SetDeleted();
		}	
	}

	/// <summary>
	/// Builds every animation from the shared sheet. Each Point is the pixel position of the first
	/// cell, mostly cell column and row times 32; for example, ANIMS_IDLE starts at (512, 352) with
	/// 2 frames.
	/// </summary>
	public override void LoadContent()
	{
		// The probe tips are allocated once here and then only overwritten, in Launch and
		// PickIntermediateTarget.
		for (int ii = 0; ii < pathTargetPos.Length; ++ii)
		{
			pathTargetPos[ii] = new Vec2(0);
		}
		
		cellWidth = 32;
		cellHeight = 32;
		
		int cellSize = cellWidth;
		
		int index = ANIMS_IDLE;
		int rr;	

		index = ANIMS_IDLE;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 16*cellSize, 11*cellSize), 2, animTimePerFrame );
		index = ANIMS_UP;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 22*cellSize, 11*cellSize), 2, animTimePerFrame*2 );
		index = ANIMS_SIDE;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 16*cellSize, 13*cellSize), 4, animTimePerFrame*2);
		index = ANIMS_DOWN;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 28*cellSize, 10*cellSize), 4, animTimePerFrame*2 );
		index = ANIMS_ROLLING_UP;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 18*cellSize, 12*cellSize), 2, animTimePerFrame);
		index = ANIMS_ROLLING_SIDE;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 16*cellSize, 12*cellSize), 2, animTimePerFrame);
		index = ANIMS_ROLLING_DOWN;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 20*cellSize, 12*cellSize), 2, animTimePerFrame);
		index = ANIMS_STUNNED;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 26*cellSize, 11*cellSize), 2, animTimePerFrame);
		index = ANIMS_STARTLED;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 28*cellSize, 11*cellSize), 2, animTimePerFrame);
		index = ANIMS_TRAUMATIZED;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 23*cellSize, 12*cellSize), 2, animTimePerFrame );
		index = ANIMS_CLEANING;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 25*cellSize, 12*cellSize), 4, animTimePerFrame );
		index = ANIMS_FLYING_1;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, false, spriteSheet, cellWidth, cellHeight, 0, new Point( 20*cellSize, 13*cellSize), 3, animTimePerFrame );
		index = ANIMS_FLYING_2;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, false, spriteSheet, cellWidth, cellHeight, 0, new Point( 23*cellSize, 13*cellSize), 4, animTimePerFrame );
		index = ANIMS_FLYING_BARFING;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 24*cellSize, 11*cellSize), 2, animTimePerFrame );
		index = ANIMS_BARFING_IN_PLACE;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 27*cellSize, 13*cellSize), 3, animTimePerFrame );
		index = ANIMS_FLYING_FACE_FORWARD;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 21*cellSize, 14*cellSize), 2, animTimePerFrame);
		index = ANIMS_FLYING_FACE_HIT;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 23*cellSize, 14*cellSize), 1, animTimePerFrame);
		index = ANIMS_DARTED;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 21*cellSize, 19*cellSize), 2, animTimePerFrame);
		index = ANIMS_DRINKING;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 16*cellSize, 23*cellSize), 2, animTimePerFrame);
		index = ANIMS_DRINKING_BARF;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 14*cellSize, 24*cellSize), 2, animTimePerFrame);
		index = ANIMS_DRUNK;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 18*cellSize, 23*cellSize), 2, animTimePerFrame);
		index = ANIMS_ON_FIRE_SIDE;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 17*cellSize, 16*cellSize), 2, animTimePerFrame);
		index = ANIMS_ON_FIRE_UP;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 19*cellSize, 16*cellSize), 2, animTimePerFrame);
		index = ANIMS_ON_FIRE_DOWN;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 21*cellSize, 16*cellSize), 2, animTimePerFrame);
		index = ANIMS_FIRE_STUN;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 23*cellSize, 16*cellSize), 2, animTimePerFrame);
		index = ANIMS_LEDGE_TEETER;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 16*cellSize, 14*cellSize), 2, animTimePerFrame);
		index = ANIMS_LEDGE_FALL;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 18*cellSize, 14*cellSize), 2, animTimePerFrame);
		index = ANIMS_LAUGHING;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 30*cellSize, 11*cellSize), 2, animTimePerFrame);
		index = ANIMS_DANCING;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 25*cellSize, 15*cellSize), 4, animTimePerFrame);
		index = ANIMS_REARING;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 22*cellSize, 12*cellSize), 1, animTimePerFrame);
		index = ANIMS_THROWING;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 19*cellSize, 11*cellSize), 1, animTimePerFrame);
		
		// The five sick-stage animations sit side by side: x starts at 192 and steps by 64 (two
		// cells), so they start at 192, 256, 320, 384 and 448, all at y 672.
		rr = 192;
		
		index = ANIMS_SICK_READY1;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( rr, 7*96), 2, animTimePerFrame);
		rr += (2*cellSize);
		index = ANIMS_SICK_READY2;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( rr, 7*96), 2, animTimePerFrame);
		rr += (2*cellSize);		
		index = ANIMS_SICK_READY3;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( rr, 7*96), 2, animTimePerFrame);
		rr += (2*cellSize);
		index = ANIMS_SICK_READY4;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( rr, 7*96), 2, animTimePerFrame);
		rr += (2*cellSize);
		index = ANIMS_SICK_READY5;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( rr, 7*96), 2, animTimePerFrame);

		rr = 352;
		
		index = ANIMS_BARFING_PROJECTILE_STANDING;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( rr, 22*cellSize), 2, animTimePerFrame);
		index = ANIMS_FLYING_FACE_FORWARD_SICK;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, false, spriteSheet, cellWidth, cellHeight, 0, new Point( 128, 20*32), 2, animTimePerFrame);
		index = ANIMS_FACE_PLANT;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 352, 23*32), 2, animTimePerFrame);
		index = ANIMS_PEELED_OFF_WALL_STUNNED;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0,  new Point( 24*cellSize, 14*cellSize), 1, animTimePerFrame);
		index = ANIMS_FLATTENED;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, false, spriteSheet, cellWidth, cellHeight, 0, new Point( 416, 23*32), 2, animTimePerFrame);
		
		rr = 352;
		
		// The three jump frames sit one cell apart on row 24: down at x 352, side at 384, up at
		// 416.
		index = ANIMS_DOWN_JUMP;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, false, spriteSheet, cellWidth, cellHeight, 0, new Point( rr, 24*cellSize), 1, animTimePerFrame );
		rr += cellSize;
		index = ANIMS_SIDE_JUMP;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, false, spriteSheet, cellWidth, cellHeight, 0,  new Point( rr, 24*cellSize), 1, animTimePerFrame );
		rr += cellSize;
		index = ANIMS_UP_JUMP;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, false, spriteSheet, cellWidth, cellHeight, 0,  new Point( rr, 24*cellSize), 1, animTimePerFrame );
		rr += cellSize;	
		
		index = ANIMS_SITTING_FACING_DOWN_CHEER;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 448, 26*32), 2, animTimePerFrame);
		index = ANIMS_SITTING_FACING_UP_CHEER;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 384, 26*32), 2, animTimePerFrame);
		index = ANIMS_SITTING_SIDE_CHEER;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 480, 27*32), 2, animTimePerFrame);
		
		index = ANIMS_ROLLING_HORIZ_SHADOW;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 17*32, 9*32), 1, animTimePerFrame);
		index = ANIMS_ROLLING_VERT_SHADOW;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 18*32, 9*32), 1, animTimePerFrame);
		
		index = ANIMS_CRYING_IDLE;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 22*cellSize, 28*cellSize), 2, animTimePerFrame );
		index = ANIMS_CRYING_UP;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 22*cellSize, 11*cellSize), 2, animTimePerFrame*2);
		index = ANIMS_CRYING_SIDE;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 24*cellSize, 28*cellSize), 4, animTimePerFrame*2);
		index = ANIMS_CRYING_DOWN;
		anims[index] = new SpriteAnim( spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, new Point( 19*cellSize, 9*cellSize), 4, animTimePerFrame*2 );
		
		pos.x = 600;
		pos.y = 600;
		Scale(defaultScale);
		origin.set( 0.5f, 0.6f );
	}
	
	/// <summary>
	/// Uses the pool for the current mode and revives the first deleted bug that the level also
	/// accepts. Returns null when every slot is busy or refused.
	/// </summary>
	public static PillBugOnFoot LaunchObj( Vec2 newSpawnPos )
	{
		if (PigGameBase.editorActive)
		{
			objList = objListEditor;
		}
		else
		{
			objList = objListGame;
		}
		
		for (int ii = 0; ii < objList.Length; ++ii)
		{
			if ( objList[ii].Deleted() )
			{
				if (MidGame.CurrentLevel().GetNewPillBugObj( objList[ii] ) >= 0)
				{
					objList[ii].Launch( newSpawnPos );
					return objList[ii];
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Level loading always uses the game pool. LoadLevelData fills the bug's fields, including
	/// pos, before Launch puts it there.
	/// </summary>
	public static PillBugOnFoot LaunchObj( System.IO.StringReader scanner, bool verbose )
	{
		objList = objListGame;

		for (int ii = 0; ii < objList.Length; ++ii)
		{
			if ( objList[ii].Deleted() )
			{
				if (MidGame.CurrentLevel().GetNewPillBugObj( objList[ii] ) >= 0)
				{
					objList[ii].LoadLevelData( scanner, verbose );
					objList[ii].Launch( objList[ii].pos );
					return objList[ii];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Starts the bug walking away from playerPos along the axis with the larger gap, when
	/// TestSideMove finds that side open. Otherwise it tries right, left and down, then up with no
	/// test. A burning bug gets only the matching animation, and a bug on a top wall uses
	/// OnTopWallPickDirection.
	/// </summary>
	void PickStartDirection()
	{
		if (onTopWall)
		{
			OnTopWallPickDirection();
		}
		else if (currentState != STATE_KICKED && currentState != STATE_KICKED_HIT_WALL)
		{
			// SeekNewTarget with a zero vector as the last target puts lt about 500 past pos, on
			// the side away from the world origin.
			PigGameObj.scrapVec1.set( 0 );
			SeekNewTarget( PigGameObj.scrapVec1 );
	
			// pos minus playerPos points away from the player, so following its larger component
			// runs from them.
			PigGameObj.scrapVec1.set( pos );
			PigGameObj.scrapVec1.subtract( playerPos );
			PigGameObj.scrapVec1.normalize();	
			
			if (Mathf.Abs( PigGameObj.scrapVec1.x ) > Mathf.Abs( PigGameObj.scrapVec1.y ))
			{
				if (PigGameObj.scrapVec1.x > 0)
				{
					// aimDir is set before each test because TestSideMove starts its probe behind
					// kh along aimDir.
					aimDir.set( 1, 0 );

					if (TestSideMove(2.0f, 0.0f) )
					{
						if (currentState == STATE_ON_FIRE)
						{
							PlayAnim( ANIMS_ON_FIRE_SIDE, playSpeed );
						}
						else
						{
							SetState(STATE_RIGHT);		
						}
	
						// Clearing playerClose stops STATE_IDLE from reacting to the same sighting
						// until PlayerTestAll sets it again.
						playerClose = false;
						return;
					}
				}
				else
				{
					aimDir.set( -1, 0 );

					if ( TestSideMove(-2.0f, 0.0f) )
					{
						if (currentState == STATE_ON_FIRE)
						{
							PlayAnim( ANIMS_ON_FIRE_SIDE, playSpeed );
						}
						else
						{
							SetState(STATE_LEFT);		
						}
	
						playerClose = false;
						return;
					}
				}

			}
			else
			{
				if (PigGameObj.scrapVec1.y > 0)
				{
					aimDir.set( 0, -1 );

					if ( TestSideMove(0.0f, -2.0f) )
					{
						if (currentState == STATE_ON_FIRE)
						{
							PlayAnim( ANIMS_ON_FIRE_DOWN, playSpeed );
						}
						else
						{
							SetState(STATE_DOWN);		
						}
	
						playerClose = false;
						return;
					}
				}
				else
				{
					aimDir.set( 0, 1 );

					if (TestSideMove(0.0f, 2.0f) )
					{
						if (currentState == STATE_ON_FIRE)
						{
							PlayAnim( ANIMS_ON_FIRE_UP, playSpeed );
						}
						else
						{
							SetState(STATE_UP);	
						}
	
						playerClose = false;
						return;
					}
				}

			}
			
			//can't go this way, try all for a final answer
			aimDir.set( 1, 0 );

			if (TestSideMove(2.0f, 0.0f) )
			{
				if (currentState == STATE_ON_FIRE)
				{
					PlayAnim( ANIMS_ON_FIRE_SIDE, playSpeed );
				}
				else
				{
					SetState(STATE_RIGHT);		
				}
	
				playerClose = false;
				return;
			}
			
			aimDir.set( -1, 0 );

			if ( TestSideMove(-2.0f, 0.0f) )
			{
				if (currentState == STATE_ON_FIRE)
				{
					PlayAnim( ANIMS_ON_FIRE_SIDE, playSpeed );
				}
				else
				{
					SetState(STATE_LEFT);		
				}
	
				playerClose = false;
				return;
			}
			
			aimDir.set( 0, 1 );

			if (TestSideMove(0.0f, 2.0f) )
			{
				if (currentState == STATE_ON_FIRE)
				{
					PlayAnim( ANIMS_ON_FIRE_DOWN, playSpeed );
				}
				else
				{
					SetState(STATE_DOWN);	
				}
	
				playerClose = false;
				return;
			}
			
			aimDir.set( 0, -1 );

			if (currentState == STATE_ON_FIRE)
			{
				PlayAnim( ANIMS_ON_FIRE_UP, playSpeed );
			}
			else
			{
				SetState(STATE_UP);		
			}
	
			playerClose = false;
		}
	}
	
	/// <summary>
	/// Revives a pooled bug at newPos and clears what its last use left behind: timers, targets,
	/// carried ball, path probes, sounds and flags. In game it also aims lt at the nearest ball or
	/// the current player and enters STATE_STARTUP, which waits for level collision; in the editor
	/// it only plays the idle animation.
	/// </summary>
	public void Launch( Vec2 newPos )
	{
		specialAttribute = 20;
		Spawn();
		partType = -1;

		pos.set( newPos );
		
		collRect.FindCollRect( pos.x, pos.y, hitWidthHalf, hitHeightHalf );
		UpdateCollExtents();

		stuckInsideSameCount = 0;
		hadPlayerCollision = false;
		testLOS_thisFrame = true;
		
		defaultScaleX = defaultScale;
		// A far-off last hit means the first real hit never counts as a repeat in
		// CheckHitPosAndSeekNewTarget.
		lastPosHit.set( 999999 );
		lastNormalHit.set( 0 );
		hitChanceSeekNewTarget = 0;
		playerIsTarget = false;

		lookForTurnTimer.reset(longTurnCheck);

		lookForTurnTimer.reset();
		ballAcquireTimer.reset();
		cheerTimer.reset();
		// Randomizing the cheer timer keeps seated bugs from cheering in unison.
		cheerTimer.RandomizeInternalTimer(0.3f);
		laughTimer.reset();
		tearTimer.reset();

		onFireTimer.reset();
		onFireTimer.Delay(750);
		
		facingTimer.resetRand(1f);
		
		takesNextTurn = false;
		
		lastHitPillBug = null;
		
		playerClose = false;
		
		friendlyToPlayer = false;
		startMovingAlt = false;
		
		playerPos.set(-1);
		
		targetBallObj = null;
	
		isDrunk = false;
		hasBall = false;
		
		ySlidingOfs = 0;
	
		knockedPBCounter = 0;
		
		DeleteInsideYellowBall();
		
		targetTestTimer.reset();
		
		pillbugHitTimer.reset();

		lq.reset();
		kickTimer.reset();
		
		onFireTimer.reset();

		for (int ii = 0; ii < pathTargetPos.Length; ++ii)
		{
			pathTargetPos[ii].set(0);
		}
		for (int ii = 0; ii < pathObstacles.Length; ++ii)
		{
			pathObstacles[ii] = null;
		}
		
		lastPinPos.set(0);
		forwardTestVec.set(0);
		
		pinState = -1;
		
		onTopWall = false;

		CollOn(true);
		
		vel.set(0);
		aimDir.set(1,0);
				
		// kh and oldVel start at the spawn state, so the first wall probe and bounce fallback
		// start where the bug is.
		kh.set( pos );
		lastSpawnPos.set( pos );
		oldVel.set( vel );
		
		if (!PigGameBase.editorActive)
		{
			if (subState == SUB_STATE_FLEEING)
			{
				BallObj ballObj;
				ballObj = MidGame.CurrentLevel().GetBallClosest( pos, false, -1 );
				if (ballObj != null)
				{
					lt.set( ballObj.pos );
				}
			}
			else
			{
				Player firstPlayer;
				firstPlayer = MidGame.CurrentPlayer();
				if (firstPlayer != null)
				{
					lt.set( firstPlayer.pos );
				}
			}
			
			for (int ii = 0; angle < 0 && ii < 10; ++ii)
			{
				angle += 360;
			}
			
			SetState( STATE_STARTUP );
		}
		else
		{
			PlayAnim( ANIMS_IDLE, playSpeed );
		}
		
		// Every launch ends seeking, with angle back at 0.
		SetSubState(SUB_STATE_SEEKING);
		
		angle = 0;
	}
	
	public const int objMax = 100;
	/// <summary>
	/// Each pool holds objMaxReal = 200 bugs.
	/// </summary>
	public const int objMaxReal = objMax*2;
	static PillBugOnFoot []objListGame = null;
	static PillBugOnFoot []objListEditor = null;
	
	/// <summary>
	/// Returns the index of the next live, ball-carrying bug on the current level at or after
	/// currIndex, or -1 if there is none. Pass the last result plus one to continue the scan.
	/// </summary>
	public static int GetFirstBalls( int currIndex )
	{
		for (int ii = currIndex; ii < objList.Length; ++ii)
		{
			if (objList[ii] != null && !objList[ii].Deleted())
			{
				if (objList[ii].currentLevel == MidGame.CurrentLevel())
				{
					if (objList[ii].hasBall)
					{
						return ii;
					}
				}
			}
		}	
		
		return -1;
	}
	
	/// <summary>
	/// Limits CheckToFetch to once every 60 while seeking.
	/// </summary>
	DelayTimer checkToFetchTimer = new DelayTimer( 60 );
	/// <summary>
	/// Switches a seeking bug to attacking when targetBallObj is within 64, in sight, ahead along
	/// aimDir, and within 64 of its path. For example, with aimDir (1,0) and the ball at (+40,+20):
	/// 1600+400 = 2000 &lt; 4096, x is ahead and |y| 20 &lt; 64, so it attacks. The caller makes
	/// sure targetBallObj is not null.
	/// </summary>
	void CheckToFetch()
	{
		if ( subState == SUB_STATE_SEEKING )
		{
			PigGameObj.scrapVec1.set(targetBallObj.pos);
			PigGameObj.scrapVec2.set(PigGameObj.scrapVec1);
			PigGameObj.scrapVec2.subtract( pos );
			float dist2 = PigGameObj.scrapVec2.length2();
			// The squared distance is compared with attackTargetRange squared, so this passes when
			// the ball is within 64 px.
			if ( dist2 < attackTargetRange * attackTargetRange )
			{
				if (testLOS( PigGameObj.scrapVec1 ))
				{
					PigGameObj.scrapVec1.subtract( pos );
					
					// The ball counts as ahead only on the side aimDir points to, checked per
					// axis.
					if ( (aimDir.x > 0 && PigGameObj.scrapVec1.x > 0) || (aimDir.x < 0 && PigGameObj.scrapVec1.x < 0) )
					{		
						if ( Mathf.Abs( PigGameObj.scrapVec1.y ) < attackTargetRange )
						{
							SetSubState( SUB_STATE_ATTACKING );						
						}
					}
					else if ( (aimDir.y > 0 && PigGameObj.scrapVec1.y > 0) || (aimDir.y < 0 && PigGameObj.scrapVec1.y < 0) )
					{		
						if ( Mathf.Abs( PigGameObj.scrapVec1.x ) < attackTargetRange )
						{
							SetSubState( SUB_STATE_ATTACKING );
						}					
					}
				}
			}
		}
	}

	/// <summary>
	/// Only a carried yellow ball counts.
	/// </summary>
	public override int GetBallCount()
	{
		if (hasYellowBall)
		{
			return 1;
		}
		
		return 0;
	}
	
	public override int GetBallCountForArrow()
	{
		if (GetBallCount() >= 1)
		{
			return 1;
		}
		return 0;
	}
	
	/// <summary>
	/// Sum over live bugs on the current level of GetBallCountForArrow, that is, of yellow balls
	/// carried.
	/// </summary>
	public static int ActiveYellowBallCount()
	{
		int sum = 0;
		for (int ii = 0; ii < objList.Length; ++ii)
		{
			if (objList[ii] != null && !objList[ii].Deleted())
			{
				if (objList[ii].currentLevel == MidGame.CurrentLevel())
				{
					sum += objList[ii].GetBallCountForArrow();
				}
			}
		}	
		
		return sum;
	}
	
	/// <summary>
	/// Counts live bugs on the current level that carry any ball.
	/// </summary>
	public static int ActiveBallCount()
	{
		int sum = 0;
		for (int ii = 0; ii < objList.Length; ++ii)
		{
			if (objList[ii] != null && !objList[ii].Deleted())
			{
				if (objList[ii].currentLevel == MidGame.CurrentLevel())
				{
					if (objList[ii].hasBall)
					{
						sum++;
					}
				}
			}
		}	
		
		return sum;
	}
	
	/// <summary>
	/// insideYellowBall is a hidden effect chunk that Update keeps at pos and DrawYellowBall draws
	/// by hand. hasYellowBall records that one is carried, for the ball counters.
	/// </summary>
	public bool hasYellowBall = false;
	FxChunksGeneral insideYellowBall;
	
	/// <summary>
	/// Builds one animation from explicit sheet bounds and writes its shared data back into
	/// spriteAnimShared for later builds of that slot.
	/// </summary>
	void InitAnim( int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames )
	{
		anims[newAnimIndex] = new SpriteAnim( spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame );
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}
	
	public override bool EatenByPig( Player newEaterPlayer )
	{
		return false;
	}
	
	/// <summary>
	/// Throws the bug straight away from the hitter at 0.2 of the hitter's speed plus a random
	/// share scaled by how squarely the hitter moved into it. With no hitter, vel becomes zero.
	/// </summary>
	void CalcKnockedUpThrow( PigGameObj hitterObj )
	{
		if (hitterObj != null)
		{
			vel.set( pos );
			vel.subtract( hitterObj.pos );
			vel.normalize();
			
			PigGameObj.scrapVec1.set( hitterObj.GetVelocity() );
			float hitterSpeed = PigGameObj.scrapVec1.length();
			PigGameObj.scrapVec1.normalize();
			
			float dot = Vec2.dot( vel, PigGameObj.scrapVec1 );
			PigGameObj.scrapVec2.set( GetVelocity() );
			
			// For example, a hitter at speed 1 moving straight at the bug (dot 1) with a random
			// 0.5 gives 0.1 + 0.2 = 0.3. A glancing or receding hitter, with dot ≤ 0, gives at
			// most 0.2.
			float throwSpeed = dot*(float)CalnoLioBase.Rand.NextDouble()*0.2f*hitterSpeed + 0.2f*hitterSpeed;
			vel.multiply( throwSpeed );
		}
		else
		{
			vel.set( 0 );
		}
	}
	
	/// <summary>
	/// The same speed rule as CalcKnockedUpThrow: 0.2 of the hitter's speed plus a random share
	/// scaled by how squarely the hit landed.
	/// </summary>
	void CalcKickedDirection( PigGameObj hitterObj )
	{
		if (hitterObj != null)
		{
			vel.set( pos );
			vel.subtract( hitterObj.pos );
			vel.normalize();
			
			PigGameObj.scrapVec1.set( hitterObj.GetVelocity() );
			float hitterSpeed = PigGameObj.scrapVec1.length();
			PigGameObj.scrapVec1.normalize();
			
			float dot = Vec2.dot( vel, PigGameObj.scrapVec1 );
			PigGameObj.scrapVec2.set( GetVelocity() );
			
			float kickSpeed = dot*(float)CalnoLioBase.Rand.NextDouble()*0.2f*hitterSpeed + 0.2f*hitterSpeed;
			vel.multiply( kickSpeed );
		}
		else
		{
			vel.set( 0 );
		}
	}
	
	/// <summary>
	/// lt = pos + 10*(pos - kh), this frame's movement projected ten times past the edge. For
	/// example, a 2-unit step right puts lt 20 to the right, and STATE_JUST_LANDED drifts toward
	/// it.
	/// </summary>
	public void SetLedgeTeeter()
	{
		onTopWall = false;
		lt.set( pos );
		lt.subtract( kh );
		lt.multiply( 10 );
		lt.add( pos );
		SetState(STATE_JUMP_ON_WALL);
	}
	
	/// <summary>
	/// Knocks the bug down dazed on its butt.
	/// </summary>
	public void StunMeBasic()
	{
		SetState(STATE_FALL);
		SetSubState(SUB_STATE_STUNNED_ON_BUTT);
	}
	
	/// <summary>
	/// Sends the bug flying up and away from hitObj.
	/// </summary>
	public void KnockMeUp( PigGameObj hitObj )
	{
		CalcKnockedUpThrow( hitObj );
		SetState(STATE_JUMP);
	}
	
	public void KnockMeUp( Vec2 newVel )
	{
		vel.set( newVel );
		SetState(STATE_JUMP);
	}
	
	/// <summary>
	/// vel starts as the raw offset from the hitter. STATE_KICKED's entry rescales it to speed 0.7.
	/// </summary>
	public void KickMe( PigGameObj hitterObj )
	{
		PigGameObj.scrapVec1.set( pos );
		PigGameObj.scrapVec1.subtract( hitterObj.pos );
		vel.set( PigGameObj.scrapVec1 );
		SetState(STATE_KICKED);
		PillBugBase.FlashEffects( pos );
		// The bug is then moved 50 times the rescaled vel, 35 along the flight line, clear of the
		// hitter.
		pos.add( 50*vel.x, 50*vel.y );
	}
	
	/// <summary>
	/// Flattens the bug only once per flattening. aimDir and angle are left pointing at the object
	/// that did it.
	/// </summary>
	public void FlattenMe( PigGameObj hitObj )
	{
		if (currentState != STATE_FALL || subState != SUB_STATE_FLATTENED)
		{
			SetState(STATE_FALL);
			SetSubState(SUB_STATE_FLATTENED);
			
			PigGameObj.scrapVec1.set( hitObj.pos );
			PigGameObj.scrapVec1.subtract( pos );
			aimDir.set( PigGameObj.scrapVec1 );
			angle = MathHelp.toDegrees( MathHelp.VectorToAng(PigGameObj.scrapVec1) );
			aimAngle = angle;
		}
	}
	
	public override void DartMe( PigGameObj dartingObj )
	{
		SetState(STATE_JUMP_DARTED);
	}
	
	/// <summary>
	/// A dart sends the bug up darted unless it is barfing, kicked or already darted, and it counts
	/// as taken either way. Other damage returns true whenever damageAmount is positive. With no
	/// dart and zero damage, it returns false.
	/// </summary>
	public override bool DamageHit( DamageInfo damageInfo )
	{
		bool tookHit = false;
		
		if (damageInfo.instigator != null && damageInfo.instigator.classType == TYPE_DART_BALL)
		{
			if (currentState != STATE_TRAUMATIZED && currentState != STATE_BARF_ON_FLOOR && currentState != STATE_BARFING_IN_FLIGHT
				&& currentState != STATE_KICKED && currentState != STATE_KICKED_HIT_WALL && currentState != STATE_JUMP_DARTED)
			{
				DartMe( damageInfo.instigator );
				
				if (MidGame.staticMidGame.SinglePlayerNotEditor())
				{
					DartBall dartObj = (DartBall)damageInfo.instigator;
					if (dartObj.canTriggerAchievement)
					{
						EventsManager.TriggerEvent(EventName.DartPillbugImmediate);
					}
					EventsManager.TriggerStatEvent(EventName.DartPillbugFar, pos.distance(dartObj.posLaunched) );
					Debug.Log( "PillBug Darted.  Dist: " + pos.distance(dartObj.posLaunched) );
				}
			}
			tookHit = true;
		}
		else if (damageInfo.damageAmount > 0)
		{
			// Flags are checked in a fixed order, and the first match wins: 96 knocks the bug up,
			// 8 burns, 256 flattens, 24 stuns, and 2 (ignored while kicked) knocks it up with side
			// spray.
			if (damageInfo.HasDamage(96))
			{
				CalcKnockedUpThrow( damageInfo.damager );
				SetState(STATE_JUMP);
			}
			else if (damageInfo.HasDamage(8))
			{
				BurnMe();
			}
			else if (damageInfo.HasDamage(256))
			{
				FlattenMe( damageInfo.damager );
			}
			else if (damageInfo.HasDamage(24))
			{
				SetState(STATE_FALL);
				SetSubState(SUB_STATE_STUNNED_ON_BUTT);
			}
			else if (damageInfo.HasDamage(2) && currentState != STATE_KICKED)
			{
				// Two sprays leave the bug's sides, one 20 from center and one 64, each launched
				// sideways from the hit direction. A hitter exactly on the bug's position makes no
				// spray.
				if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME && damageInfo.damager != null)
				{
					FxInfoPack.staticPack.Clear();
					
					PigGameObj.scrapVec1.set( pos );
					PigGameObj.scrapVec1.subtract( damageInfo.damager.pos );
					if (!PigGameObj.scrapVec1.isZero())
					{
						float sideAngle = 90;
						float hitAngle = 0;
						
						PigGameObj.scrapVec1.normalize();
						hitAngle = MathHelp.toDegrees( MathHelp.VectorToAng(PigGameObj.scrapVec1) );
						PigGameObj.scrapVec1.multiply( 20 );
						MathHelp.RotateVector( PigGameObj.scrapVec1, MathHelp.toRadians(sideAngle) );
						
						FxInfoPack.staticPack.startPos.set( pos );
						FxInfoPack.staticPack.startPos.add( PigGameObj.scrapVec1 );
						
						FxInfoPack.staticPack.speedMin = 0.2f;
						FxInfoPack.staticPack.decelSpeed = 0.00035f;
						FxInfoPack.staticPack.spawnRangeX = 5;
						FxInfoPack.staticPack.spawnRangeY = 5;
						FxInfoPack.staticPack.launchAngleRange = 45;
						FxInfoPack.staticPack.velLaunchAngle = hitAngle + sideAngle;
						FxInfoPack.staticPack.launchAngleIsVel = true;
						FxInfoPack.staticPack.newIdleAnimIndex = 20;
						FxInfoPack.staticPack.fxType = FxBall.theType;
						FxInfoPack.staticPack.newLoopingAnim = false;
						FxInfoPack.staticPack.randomizeFrame = false;
						FxInfoPack.staticPack.lifetime = 2000;
						FxInfoPack.staticPack.endAlpha = 1;
						FxInfoPack.staticPack.startScale = 4;
						FxInfoPack.staticPack.endScale = 2;
						
						FxChunksGeneralBig.LaunchGroupSpread(2);
						
						sideAngle = 270;
						PigGameObj.scrapVec1.set( pos );
						PigGameObj.scrapVec1.subtract( damageInfo.damager.pos );
						PigGameObj.scrapVec1.normalize();
						hitAngle = MathHelp.toDegrees( MathHelp.VectorToAng(PigGameObj.scrapVec1) );
						PigGameObj.scrapVec1.multiply( 64 );
						MathHelp.RotateVector( PigGameObj.scrapVec1, MathHelp.toRadians(sideAngle) );
						
						FxInfoPack.staticPack.startPos.set( pos );
						FxInfoPack.staticPack.startPos.add( PigGameObj.scrapVec1 );
						FxInfoPack.staticPack.velLaunchAngle = hitAngle + sideAngle;
						
						FxChunksGeneralBig.LaunchGroupSpread(2);
					}
				}
				
				CalcKnockedUpThrow( damageInfo.damager );
				SetState(STATE_JUMP);
			}
			tookHit = true;
		}
		
		return tookHit;
	}
	
	/// <summary>
	/// For each active player: decide whether the bug laughs, is scared, or befriends the player,
	/// then push the player out of overlap, or let them bowl or eat the bug.
	/// </summary>
	public override void PlayerTestAll( Player[] playerList, int playerListCurr )
	{
		// Cleared first so that only a player found in range this call can set it.
		playerClose = false;
		
		for (int ii = 0; ii < playerListCurr; ++ii)
		{
			Player playerObj = playerList[ii];
			if (playerObj != null && playerObj.CollOn() && CanCheckPlayerColl(playerObj) && !playerObj.Deleted())
			{
				CollHelp.finalCollHit.Reset();
				pushVec.set(0);
				normalVec.set(0);
				int hitCount = 0;
				
				PigGameObj.scrapVec1.set( pos );
				PigGameObj.scrapVec1.subtract( playerObj.getTargetingPos() );
				float dist = PigGameObj.scrapVec1.length();
				
				// Airborne bugs neither laugh nor get scared.
				if (!isJumping())
				{
					if (playerObj.getLaughDistAdd() > 0)
					{
						if (dist < PillBugBase.testDist + playerObj.getLaughDistAdd())
						{
							// One toggle is shared by every player and every call, so each
							// in-range check runs testLOS only on alternate passes. A bug on a top
							// wall skips the sight requirement.
							testLOS_thisFrame = !testLOS_thisFrame;
							if (testLOS_thisFrame)
							{
								if (testLOS( playerObj.getTargetingPos() ) || onTopWall)
								{
									LaughMe( playerObj, playerObj.dancingPillbugs );
								}
							}
						}
					}
					else if (dist < PillBugBase.testDist + playerObj.getScareDistAdd())
					{
						testLOS_thisFrame = !testLOS_thisFrame;
						if (testLOS_thisFrame)
						{
							if (testLOS( playerObj.getTargetingPos() ) || onTopWall)
							{
								// A helper player makes the bug friendly: it tosses a carried ball
								// unless in STATE_NO_TOSS, and starts walking if idle. Any other
								// player marks playerClose, records the position and scares the
								// bug.
								if (playerObj.pillbugHelper > 0)
								{
									friendlyToPlayer = true;
									
									if (currentState != STATE_NO_TOSS && hasBall)
									{
										TossBallCheck();
									}
									
									if (currentState == STATE_IDLE)
									{
										startMovingAlt = true;
									}
								}
								else
								{
									playerClose = true;
									playerPos.set( playerObj.getTargetingPos() );
									ScareMe( playerObj );
								}
							}
						}
					}
				}
				
				// Pushing only happens on the ground, when the centers are closer than the two
				// half widths. At most one hit is counted per player, so dividing by hitCount
				// divides by 1.
				if (!onTopWall)
				{
					float pushDist = hitWidthHalf + playerObj.hitWidthHalf;
					PigGameObj.scrapVec1.set( pos );
					PigGameObj.scrapVec1.subtract( playerObj.getTargetingPos() );
					if (PigGameObj.scrapVec1.length() < pushDist && !PigGameObj.scrapVec1.isZero())
					{
						PigGameObj.scrapVec1.normalize();
						PigGameObj.scrapVec1.multiply( pushDist );
						normalVec.add( PigGameObj.scrapVec1 );
						PigGameObj.scrapVec1.add( playerObj.pos );
						hitCount++;
						pushVec.add( PigGameObj.scrapVec1 );
					}
					
					if (hitCount > 0)
					{
						pushVec.multiply( 1f/hitCount );
						normalVec.multiply( 1f/hitCount );
						
						if (!normalVec.isZero())
						{
							normalVec.normalize();
							// normalVec points from the bug to the player. It is scaled to between
							// wallHitSpeedBounce and twice that, and then added to the player's
							// velocity to push them away.
							normalVec.multiply( -(wallHitSpeedBounce + (float)CalnoLioBase.Rand.NextDouble()*wallHitSpeedBounce) );
							
							// A boosting player bowls the bug over with damage type 2, unless the
							// bug is airborne high, and the player's chain eat is reset.
							if (!isJumpingHigh() && playerObj.IsBoostingAttack())
							{
								PigGameObj.scrapVec1.set( playerObj.pos );
								PigGameObj.scrapVec1.subtract( pos );
								if (!PigGameObj.scrapVec1.isZero())
								{
									PigGameObj.scrapVec1.normalize();
								}
								
								MathHelp.AngToVector( MathHelp.toRadians(aimAngle), PigGameObj.scrapVec2 );
								float facingDot = Vec2.dot( PigGameObj.scrapVec1, PigGameObj.scrapVec2 );
								
								DamageInfo.staticDamage.Clear();
								DamageInfo.staticDamage.instigator = playerObj;
								DamageInfo.staticDamage.damager = playerObj;
								DamageInfo.staticDamage.attackDir.set( playerObj.mainVel );
								DamageInfo.staticDamage.attackPos.set( playerObj.pos );
								DamageInfo.staticDamage.damageAmount = 1;
								DamageInfo.staticDamage.damageType = 2;
								DamageHit( DamageInfo.staticDamage );
								
								playerObj.ResetChainEat();
							}
							else if (!isJumping())
							{
								// If the player's mouth reaches the bug, it becomes a ball in that
								// mouth. The bug is deleted, so the method returns at once.
								if (playerObj.TestMouthToBallExternal( this ))
								{
									ConvertToBallInPigMouth( playerObj );
									return;
								}
								
								playerObj.AddExternalVelocity( normalVec );
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Picks a walking direction and returns true when one was entered. Priority: a bug bump turns
	/// straight back, a broken block keeps going, a top wall heads to lastGroundPos, and otherwise
	/// the bug steers relative to lt and the last contact. Callers that get false also call
	/// SeekNewTarget.
	/// </summary>
	bool AimAtTargetPickState()
	{
		if ( (currentState == STATE_KICKED)
			|| (currentState == STATE_KICKED_HIT_WALL) )
		{
			return false;
		}

		// After bumping another bug, reverse aimDir.
		if ( lastHitPillBug != null )
		{
			lastHitPillBug = null;

			if (aimDir.x > 0)
			{
				SetState(STATE_LEFT);
				return true;
			}
			else if (aimDir.x < 0)
			{
				SetState(STATE_RIGHT);
				return true;
			}
			else if (aimDir.y > 0)
			{
				SetState(STATE_UP);
				return true;
			}
			else
			{
				SetState(STATE_DOWN);
				return true;
			}
		}
		else if (brokeBlock)
		{
			// After breaking a block, keep the same heading.
			brokeBlock = false;
		
			if (aimDir.x > 0)
			{
				SetState(STATE_RIGHT);
				return true;
			}
			else if (aimDir.x < 0)
			{
				SetState(STATE_LEFT);
				return true;
			}
			else if (aimDir.y > 0)
			{
				SetState(STATE_DOWN);
				return true;
			}
			else
			{
				SetState(STATE_UP);
				return true;
			}
		}	
		else if (onTopWall)
		{
			// On a top wall, head back toward the last ground spot.
			lt.set( lastGroundPos );
			OnTopWallPickDirection();
			return true;
		}
		
		// Fleeing and scared bugs aim at the target player. A seeking bug aims at its ball only
		// when it can see it; otherwise lt is left as it was.
		if (subState == SUB_STATE_FLEEING || subState == SUB_STATE_SCARED)
		{
			if (targetPlayer != null)
			{
				lt.set( targetPlayer.getTargetingPos() );
				
				if (targetPlayer.pillbugHelper > 0)
				{
					friendlyToPlayer = true;
				}
			}
		}
		else if (targetBallObj != null)
		{
			PigGameObj.scrapVec1.set( targetBallObj.pos );
			if (testLOS( PigGameObj.scrapVec1 ))
			{
				lt.set( PigGameObj.scrapVec1 );
			}
		}

		PigGameObj.scrapVec1.set( lt );
		PigGameObj.scrapVec1.subtract( pos );
		
		// Flip the offset to run away, except for a friendly bug with a ball, which walks to the
		// player to hand it over.
		if ( (subState == SUB_STATE_FLEEING || subState == SUB_STATE_SCARED)
			&& (friendlyToPlayer == false || hasBall == false) )
		{
			PigGameObj.scrapVec1.multiply( -1 );
		}
		
		// With no recent contact, go along the larger axis of the offset if that side is open. A
		// blocked side falls through and returns false.
		if (lastNormalHit.isZero())
		{
			if ( Mathf.Abs( PigGameObj.scrapVec1.x ) > Mathf.Abs( PigGameObj.scrapVec1.y ) )
			{
				if (PigGameObj.scrapVec1.x > 0)
				{
					if (TestSideMove( 2.0f, 0.0f ) )
					{
						SetState(STATE_RIGHT);
						return true;
					}
				}
				else if ( TestSideMove( -2.0f, 0.0f ) )
				{
					SetState(STATE_LEFT);
					return true;
				}
			}
			else if (PigGameObj.scrapVec1.y > 0)
			{
				if ( TestSideMove( 0.0f, 2.0f ) )
				{
					SetState(STATE_DOWN);
					return true;
				}
			}
			else if ( TestSideMove( 0.0f, -2.0f ) )
			{
				SetState(STATE_UP);
				return true;
			}		
		}
		else if ( Mathf.Abs( lastNormalHit.x ) > Mathf.Abs( lastNormalHit.y ) )
		{
			//test up and down
			bool testDown = TestSideMove( 0.0f, 2.0f );
			bool testUp = TestSideMove( 0.0f, -2.0f );
			
			// After a hit, try the two directions across the hit normal. When both are open,
			// Next(30) below 10 drops down, 10–19 drops up, and 20–29 keeps both; down is checked
			// first and wins then, so down is taken 2 times in 3.
			if (testDown && testUp)
			{
				int rand = CalnoLioBase.Rand.Next( 30 );
				if (rand < 10)
				{
					testDown = false;
				}
				else if (rand < 20)
				{
					testUp = false;
				}
			}
			
			if ( testDown )
			{
				SetState(STATE_DOWN);
				return true;
			}
			else if ( testUp )
			{
				SetState(STATE_UP);
				return true;
			}
			else if (aimDir.x > 0)
			{
				// Both sides blocked: turn back along the hit axis. The method still returns
				// false, so the caller also picks a new distant target.
				SetState(STATE_LEFT);
			}
			else
			{
				SetState(STATE_RIGHT);
			}
		}
		else
		{
			//test right and left
			bool testLeft = TestSideMove( -2.0f, 0.0f );
			bool testRight = TestSideMove( 2.0f, 0.0f );
			// The same roll as above; left is checked first, so it wins 2 times in 3 when both
			// sides are open.
			if (testLeft && testRight)
			{
				int rand = CalnoLioBase.Rand.Next( 30 );
				if (rand < 10)
				{
					testLeft = false;
				}
				else if (rand < 20)
				{
					testRight = false;
				}
			}

			if ( testLeft )
			{
				SetState(STATE_LEFT);
				return true;
			}
			else if ( testRight )
			{
				SetState(STATE_RIGHT);
				return true;
			}
			else if (aimDir.y > 0)
			{
				SetState(STATE_UP);
			}
			else
			{
				SetState(STATE_DOWN);
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Steers a bug on top of a wall back toward lastGroundPos. It moves along the larger axis when
	/// the other offset is within 100, and along the smaller axis first otherwise. For example, an
	/// offset of (300,150) has x larger but 150 &gt; 100, so the bug goes down. Returns false when
	/// already moving the chosen way along the larger axis.
	/// </summary>
	bool OnTopWallPickDirection()
	{
		lookForTurnTimer.reset( 0.3f*longTurnCheck );
		takesNextTurn = true;
		
		lt.set( lastGroundPos );
		PigGameObj.scrapVec1.set( lastGroundPos );

		PigGameObj.scrapVec1.subtract( pos );

		// A gap under 100 on the other axis counts as lined up.
		float sameDirectionTol = 100;
		
		float xDist = Mathf.Abs(PigGameObj.scrapVec1.x);
		float yDist = Mathf.Abs(PigGameObj.scrapVec1.y);
		if ( xDist > yDist )//need to go left or right
		{
			if (PigGameObj.scrapVec1.x > 0)
			{
				if (currentState != STATE_RIGHT)
				{
					if (yDist < sameDirectionTol)
					{
						SetState(STATE_RIGHT);
						return true;
					}
					else if (PigGameObj.scrapVec1.y >  sameDirectionTol)
					{
						SetState(STATE_DOWN);
						return true;
					}
					else if (PigGameObj.scrapVec1.y <  -sameDirectionTol)
					{
						SetState(STATE_UP);
						return true;
					}
				}
			}
			else
			{
				if (currentState != STATE_LEFT)
				{
					if (yDist < sameDirectionTol)
					{
						SetState(STATE_LEFT);
						return true;
					}
					else if (PigGameObj.scrapVec1.y >  sameDirectionTol)
					{
						SetState(STATE_DOWN);
						return true;
					}
					else if (PigGameObj.scrapVec1.y <  -sameDirectionTol)
					{
						SetState(STATE_UP);
						return true;
					}
				}
			}

		}
		else//fine to go up or down
		{
			if (PigGameObj.scrapVec1.y > 0)
			{
				if (currentState != STATE_DOWN)
				{
					if (xDist < sameDirectionTol)
					{
						SetState(STATE_DOWN);
						return true;
					}
					else if (PigGameObj.scrapVec1.x >  sameDirectionTol)
					{			
						SetState(STATE_RIGHT);
						return true;
					}
					else if (PigGameObj.scrapVec1.x <  -sameDirectionTol)
					{
						SetState(STATE_LEFT);
						return true;
					}
				}
			}
			else
			{
				if (currentState != STATE_UP)
				{
					if (xDist < sameDirectionTol)
					{
						SetState(STATE_UP);
						return true;
					}
					else if (PigGameObj.scrapVec1.x >  sameDirectionTol)
					{			
						SetState(STATE_RIGHT);
						return true;
					}
					else if (PigGameObj.scrapVec1.x <  -sameDirectionTol)
					{
						SetState(STATE_LEFT);
						return true;
					}
				}
			}

		}
		
		return false;
	}
		
	/// <summary>
	/// Random turn for a seeking walker. Next(30) below 10 tries one perpendicular side, 10–19
	/// tries the other, and 20–29 stays straight; a blocked side also means no turn. On a top wall
	/// it steers toward lastGroundPos instead.
	/// </summary>
	bool CheckToTurnTests()
	{
		if ( (currentState == STATE_KICKED)
			|| (currentState == STATE_KICKED_HIT_WALL) )
		{
			return false;
		}
		
		if (onTopWall)
		{
			return OnTopWallPickDirection();
		}
		else
		{
			if ( Mathf.Abs(aimDir.x) > Mathf.Abs(aimDir.y) )
			{
				// About one roll in three tries each side, and the rest go straight.
				int rand = CalnoLioBase.Rand.Next( 30 );
				bool turnUp = (rand < 10) && TestSideMove( 0, -2.0f );
				bool turnDown = rand >= 10 && rand < 20 && TestSideMove( 0, 2.0f );
			
				if ( turnUp )
				{
					SetState(STATE_UP);		
					return true;
				}
				else if ( turnDown )
				{
					SetState(STATE_DOWN);	
					return true;
				}
			}
			else
			{
				int rand = CalnoLioBase.Rand.Next( 30 );
				bool turnLeft = (rand < 10) && TestSideMove( -2.0f, 0.0f );
				bool turnRight = rand >= 10 && rand < 20 && TestSideMove( 2.0f, 0.0f );
			
				if ( turnLeft )
				{
					SetState(STATE_LEFT);
					return true;
				}
				else if ( turnRight )
				{
					SetState(STATE_RIGHT);
					return true;
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns true when a probe in the given direction hits no wall. It always returns true on a
	/// top wall.
	/// </summary>
	bool TestSideMove( float dirX, float dirY )
	{
		if (!onTopWall)
		{
			// The probe starts 25 behind kh along aimDir and reaches 2*(hitWidthHalf-5) = 50 in
			// the tested direction, so it sees walls at the bug's side as it turns.
			PigGameObj.lineStartPos.set( aimDir );
			PigGameObj.lineStartPos.multiply(-25);
			PigGameObj.lineStartPos.add( kh );
		
			PigGameObj.lineEndPos.set( dirX, dirY );
			PigGameObj.lineEndPos.multiply( hitWidthHalf-5 );
			PigGameObj.lineEndPos.add( PigGameObj.lineStartPos );

			PigGameObj resultObj;
			resultObj = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos,  PigGameObj.lineEndPos, collHitFlags, -1, -1, -1, -1);
		
			PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1, 0.3f, 1 );

			if (resultObj != null)
			{
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Puts lt about 500 past pos on the side away from lastTarget, plus a random offset of up to
	/// 300. For example, a lastTarget straight left of pos gives an lt roughly 500 to the right. If
	/// pos equals lastTarget, lt is left unchanged.
	/// </summary>
	void SeekNewTarget( Vec2 lastTarget )
	{
		PigGameObj.scrapVec1.set( pos );
		PigGameObj.scrapVec1.subtract( lastTarget );
		if ( !PigGameObj.scrapVec1.isZero() )
		{
			PigGameObj.scrapVec1.normalize();
			
			float amountInFront = 300;
			PigGameObj.scrapVec1.multiply( amountInFront + 200 );
			
			float amountRan = 300;
			
			MathHelp.RandVector2Max(lt, CalnoLioBase.Rand, amountRan);
			lt.add( PigGameObj.scrapVec1 );
			lt.add( pos );
			
			playerIsTarget = false;
		}
	}
	
	/// <summary>
	/// Counts hits that land within 100 of the previous one and resets the count on a hit
	/// elsewhere.
	/// </summary>
	void CheckHitPosAndSeekNewTarget( Vec2 thisHitPos )
	{
		float distSquared = thisHitPos.distanceSquared( lastPosHit );
		if (distSquared < lastPosHitDistSquared)
		{
			hitChanceSeekNewTarget++;
		}
		else
		{
			hitChanceSeekNewTarget = 0;
		}
		
		// From the second repeat on, a new target is chosen unless Next returns 0. A count of 2
		// gives 1 chance in 2 and a count of 3 gives 2 in 3, so a bug stuck at one wall gets more
		// and more likely to leave.
		if (hitChanceSeekNewTarget > 1)
		{
			if (CalnoLioBase.Rand.Next(hitChanceSeekNewTarget) != 0)
			{
				SeekNewTarget( thisHitPos );
			}
		}
		
		lastPosHit.set( thisHitPos );
	}
	
	/// <summary>
	/// Only an unfriendly bug that is idle, walking or startled can be claimed as a bowling pin.
	/// </summary>
	public bool CanBeBowlingPin()
	{
		if ( currentState == STATE_IDLE || currentState == STATE_DOWN 
			|| currentState == STATE_UP || currentState == STATE_LEFT || currentState == STATE_RIGHT || currentState == STATE_STARTLED)
		{
			if (!friendlyToPlayer)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Kicked bugs ignore ball and barf hits.
	/// </summary>
	bool CanBallHitState()
	{
		if ( (currentState == STATE_KICKED)
			|| (currentState == STATE_KICKED_HIT_WALL) )
		{
			return false;
		}

		return true;		
	}
	
	/// <summary>
	/// Ignored while kicked or claimed as a pin. While the bug is already barfing, its own blobs do
	/// nothing and other barf only adds effects. Otherwise each hit raises sickCount up to
	/// SICK_COUNT_MAX and starts the sick wind-up again, aiming the coming barf back toward the
	/// source.
	/// </summary>
	public override void BarfedOn( Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer )
	{
		if (!CanBallHitState() || currentState == STATE_PIN_CLAIMED)
		{
			return;
		}
		
		// Blobs this bug spat itself are recognised by originalSpitterObj and ignored.
		if (currentState == STATE_BARF_ON_FLOOR || currentState == STATE_BARFING_IN_FLIGHT)
		{
			if (barfingObj.classType == PigGameObj.TYPE_BARF_BLOB)
			{
				if (((BarfBlob)barfingObj).originalSpitterObj == this)
				{
					return;//avoid pillbug getting sick if he's already barfing
				}
			}
			
			HitByBarfMakeFX();
		}
		else
		{
			PigGameObj.scrapVec1.set( barfingObj.pos );
			PigGameObj.scrapVec1.subtract( pos );
			barfBlobAngle = MathHelp.toDegrees( MathHelp.VectorToAng(PigGameObj.scrapVec1) );
			
			// At the maximum, further hits are ignored until the barf empties sickCount.
			// Capture-video mode jumps straight to the maximum.
			if (sickCount < PillBugBase.SICK_COUNT_MAX)
			{
				if (MidGame.captureVideoSpecial)
				{
					SetSickCountMax();
				}
				else
				{
					sickCount++;
				}
				
				if ( MidGame.staticMidGame.SinglePlayerNotEditor() )
				{
					EventsManager.TriggerStatEvent(EventName.FillPBBarf, sickCount );
				}
				
				// Because of this line, the TRAUMATIZED exit code in SetState also does not run,
				// so sickCount is not turned into blobs and zeroed.
				if (currentState == STATE_TRAUMATIZED)
				{
					//hack to make sure the sick anim restarts...
					currentState = STATE_IDLE;
				}

				SetState(STATE_TRAUMATIZED );
				
				AdjustBarfBlobDirection();
				
				StartSquishInX(1,1);
			}
		}
	}
	
	/// <summary>
	/// Returns whether the bug was barfed on; if so, it is sent to idle.
	/// </summary>
	public override bool SetClean()
	{
		bool becameClean = IsBarfedOn();
		if (becameClean)
		{
			SetState(STATE_IDLE);
			playerClose = false;
		}

		return becameClean;
	}
	
	/// <summary>
	/// Airborne balls pass over the bug, and kicked bugs ignore balls. A plain ball
	/// (specialAttribute 0) is swallowed only by a grounded bug with collision on and no ball, in a
	/// calm state; the bug then flees with it. Special balls act by kind, and anything else goes to
	/// the base handler.
	/// </summary>
	public override void BallHit( BallObj otherBallObj )
	{
		if (otherBallObj.isJumping())
		{
			return;
		}
		
		if ( !CanBallHitState() )
		{
			return;
		}
		
		// The ball object is deleted and carried as flags plus a hidden effect chunk. DropBall and
		// TossBallAtPlayer launch a new ball when it leaves.
		if ( !hasBall && collOn && !onTopWall
			&& otherBallObj.specialAttribute == 0
			&& currentState != STATE_FALL
			&& currentState != STATE_TRAUMATIZED
			&& currentState != STATE_BARF_ON_FLOOR 
			&& currentState != STATE_BARFING_IN_FLIGHT 
			&& currentState != STATE_KICKED
			&& currentState != STATE_KICKED_HIT_WALL
			&& currentState != STATE_JUMP_DARTED
			&& currentState != STATE_DRUNK
			&& currentState != STATE_DRINKING
			&& currentState != STATE_ON_FIRE)
		{
		
			otherBallObj.SetDeleted();
			hasBall = true;
			hasYellowBall = true;
			
			// Only one chunk exists per bug. Lifetime -1 and drawOn false keep it alive and hidden
			// until DeleteInsideYellowBall, while DrawYellowBall draws it by hand.
			if (insideYellowBall == null)
			{
				FxInfoPack.staticPack.Clear();
				FxInfoPack.staticPack.startPos.set(0);
				
				FxInfoPack.staticPack.speedAdd = 0.03f;
				FxInfoPack.staticPack.speedMin = 0.02f;
				
				FxInfoPack.staticPack.launchAngleRange = 360;
				
				FxInfoPack.staticPack.newIdleAnimIndex = FxAnimates.BALL;
				FxInfoPack.staticPack.testOffScreen = false;
				FxInfoPack.staticPack.newLoopingAnim = false;
				FxInfoPack.staticPack.randomizeFrame = true;
				FxInfoPack.staticPack.startScale = scale.x;
				FxInfoPack.staticPack.endScale = FxInfoPack.staticPack.startScale;
				
				FxInfoPack.staticPack.spinSpeedAdd = 0.1f;
				FxInfoPack.staticPack.spinSpeedMin = 0.02f;
				
				FxInfoPack.staticPack.lifetime = -1;
				
				insideYellowBall = FxChunksGeneral.LaunchGroupSpread(1);
				if (insideYellowBall != null)
				{
					insideYellowBall.drawOn = false;
				}
			}
			
			SetSubState( SUB_STATE_FLEEING );
		}
		else if (otherBallObj.specialAttribute == BallObj.ID.BARF_PROJ)
		{
			// A barf projectile counts as being barfed on, with the normal opposite its flight.
			PigGameObj.scrapVec1.set( otherBallObj.vel );
			PigGameObj.scrapVec1.negate();
			BarfedOn( PigGameObj.scrapVec1, pos, otherBallObj, null );
		}
		else if (otherBallObj.specialAttribute == BallObj.ID.SWEAT)
		{
			//YUM!
		}
		else if (otherBallObj.specialAttribute == BallObj.ID.BEER_MUG)
		{
			if (currentState != STATE_TRAUMATIZED && currentState != STATE_BARFING_IN_FLIGHT && currentState != STATE_BARF_ON_FLOOR
				 && currentState != STATE_KICKED && currentState != STATE_KICKED_HIT_WALL && currentState != STATE_JUMP_DARTED
				 && currentState != STATE_DRINKING && currentState != STATE_JUMP)
			{
				// The mug's momentum is added to the bug. A barfed-on mug swaps in the barf
				// drinking animation, which Update later reads to make the bug fully sick.
				vel.add( otherBallObj.GetOldVelocity() );
				SetState( STATE_DRINKING );
				
				if ( otherBallObj.IsBarfedOn() )
				{
					PlayAnim( ANIMS_DRINKING_BARF, playSpeed );
				}
				
				((BeerBall)otherBallObj).SetToDying();
			}
		}
		else if (otherBallObj.specialAttribute == BallObj.ID.FLAMING)
		{
			if (currentState != STATE_TRAUMATIZED && currentState != STATE_BARF_ON_FLOOR && currentState != STATE_KICKED
				 && currentState != STATE_KICKED_HIT_WALL && currentState != STATE_JUMP_DARTED && currentState != STATE_JUMP)
			{
				BurnMe();
			}
		}
		else if (otherBallObj.specialAttribute == BallObj.ID.ICE_CUBE)
		{
			// Only a burning bug melts an ice cube.
			if (currentState == STATE_ON_FIRE)
			{
				((IceCubeObj)otherBallObj).melting = true;
			}
		}
		else if (otherBallObj.specialAttribute == BallObj.ID.WHIFFLE )
		{
			// Whiffle balls always flatten the bug, with no state check.
			FlattenMe( otherBallObj );
		}
		else
		{
			base.BallHit( otherBallObj );
		}
	}
	
	/// <summary>
	/// Throws the carried ball at targetPlayer and goes back to seeking. Nothing happens without a
	/// target.
	/// </summary>
	public void TossBallAtPlayer()
	{
		if (targetPlayer == null)
		{
			return;
		}
		
		PigGameObj.scrapVec1.set(targetPlayer.getTargetingPos() );
		PigGameObj.scrapVec1.subtract(pos);
		float launchAngle = MathHelp.VectorToAng( PigGameObj.scrapVec1 )*MathHelp.RTOD;
		
		// The ball spawns 64 toward the player and leaves along a unit vector. For example, with
		// the player due right it spawns at pos+(64,0) with direction (1,0).
		PigGameObj.scrapVec1.set( 64, 0 );
		MathHelp.RotateVector( PigGameObj.scrapVec1, MathHelp.toRadians(launchAngle) );
		PigGameObj.scrapVec1.add( pos );
		
		PigGameObj.scrapVec2.set( 1, 0 );
		MathHelp.RotateVector( PigGameObj.scrapVec2, MathHelp.toRadians(launchAngle) );

		TennisBall.LaunchObj( PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, 
			0, PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y, 
			true, 0, this );

		hasBall = false;
		DeleteInsideYellowBall();
		
		SetSubState( SUB_STATE_SEEKING );
	}
	
	/// <summary>
	/// Enters STATE_THROWING when the nearest player is within the wider collision distance and no
	/// middle-layer wall blocks the line between them.
	/// </summary>
	public void TossBallCheck()
	{
		if (hasBall)
		{
			targetPlayer = MidGame.ClosestCurrentPlayer( pos );
			if (targetPlayer != null)
			{
				PigGameObj.lineStartPos.set(pos);
				PigGameObj.lineEndPos.set( targetPlayer.getTargetingPos() );
			
				// MAXCOLLISIONDISTANCESQUARED is shared level state. It is raised for this test
				// and set to the _250 value afterwards.
				LevelObj.MAXCOLLISIONDISTANCESQUARED = LevelObj.MAXCOLLISIONDISTANCESQUARED_500;

				if (Vec2.distanceSquared( PigGameObj.lineStartPos, PigGameObj.lineEndPos ) <= LevelObj.MAXCOLLISIONDISTANCESQUARED)
				{
					if (null == currentLevel.LineHitWallObjs4(
	                    PigGameObj.lineStartPos,
	                    PigGameObj.lineEndPos,
	                    PigGameObj.MIDDLE, PigGameObj.MIDDLE | PigGameObj.TRAP_AIR_OFFSET, -1, -1))
					{
						SetState(STATE_THROWING);
					}
				}

				LevelObj.MAXCOLLISIONDISTANCESQUARED = LevelObj.MAXCOLLISIONDISTANCESQUARED_250;//reset to below normal;
			}
		}
	}
	
	/// <summary>
	/// Releases a carried ball at pos along aimDir. Callers that want a mood other than seeking
	/// must set it after this call, because DropBall resets it.
	/// </summary>
	public void DropBall()
	{
		if (hasBall)
		{
			PigGameObj.scrapVec1.set( aimDir );
			
			// A bug that is sick or barfing on the floor passes 1 instead of 0 to the ball launch.
			int fireVal = 0;
			if ( currentState == STATE_TRAUMATIZED || currentState == STATE_BARF_ON_FLOOR )
			{
				fireVal = 1;
			}
			TennisBall.LaunchObj( pos.x, pos.y, 0, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, fireVal, this );
			
			hasBall = false;
			DeleteInsideYellowBall();
			
			SetSubState( SUB_STATE_SEEKING );
		}
	}
	
	/// <summary>
	/// Removes the hidden ball chunk if there is one and clears hasYellowBall.
	/// </summary>
	void DeleteInsideYellowBall()
	{
		if (insideYellowBall != null)
		{
			insideYellowBall.drawOn = false;
			insideYellowBall.SetDeleted();
			insideYellowBall = null;
		}
		
		hasYellowBall = false;
	}
	
	/// <summary>
	/// Responds to touching another bug: a timed stop with a flash at the midpoint, then
	/// knock-aside, streak counting or fire spreading, depending on the two states.
	/// </summary>
	public override void OtherPillbugHit( PillBugBase otherPillbug )
	{
		// lastNormalHit points away from the other bug, so AimAtTargetPickState turns back from
		// it.
		if (pillbugHitTimer.isReady())
		{
			lastHitPillBug = otherPillbug;
			
			PigGameObj.scrapVec1.set( pos );
			PigGameObj.scrapVec1.subtract( otherPillbug.pos );
			if ( !PigGameObj.scrapVec1.isZero() )
			{
				lastNormalHit.set( PigGameObj.scrapVec1 );
				lastNormalHit.normalize();
				
				WallHitStateCheck( otherPillbug );
				
				pillbugHitTimer.reset();
				
				PigGameObj.scrapVec1.set( pos );
				PigGameObj.scrapVec1.add( otherPillbug.pos );
				PigGameObj.scrapVec1.multiply(0.5f);
				PillBugBase.FlashEffects( PigGameObj.scrapVec1 );
			}
		}
		
		// A kicked clinger or kicked walking bug knocks this one aside; the second case also adds
		// to the kicker's streak.
		if (otherPillbug.classType == TYPE_PILL_BUG_CLINGER && otherPillbug.currentState == Player.PILLBUG_STATE_KICKED && currentState != STATE_KICKED)
		{
			KnockMeOutOfWay( otherPillbug );
		}
		else if (otherPillbug.currentState == STATE_KICKED && currentState != STATE_KICKED)
		{
			KnockMeOutOfWay( otherPillbug );
			KnockedPillbugCounter( (PillBugOnFoot)otherPillbug );
		}
		else if (PillBugBase.BurnableClassType( otherPillbug.classType ) && currentState == STATE_ON_FIRE )
		{
			// A burning bug ignites the other one and renews its own fire if the other also burns.
			// Readying onFireTimer makes it change direction on the next update.
			if (otherPillbug.currentState == STATE_ON_FIRE)
			{
				BurnMe();	
			}
			otherPillbug.BurnMe();
			
			onFireTimer.readyUp();
			
			// If the circles overlap and this bug did not start inside, it is moved to the contact
			// point plus the other's radius along the normal.
			if (CollHelp.CircleCircleHit( otherPillbug.pos, otherPillbug.hitWidthHalf, pos, hitWidthHalf, true ))
			{
				if ( !CollHelp.resultCollHit.startInside2 )
				{
					PigGameObj.scrapVec1.set( pos );
					PigGameObj.scrapVec2.set( vel );

					pos.set( CollHelp.resultCollHit.pos );
					pos.add( CollHelp.resultCollHit.normal );

					pushVec.set( CollHelp.resultCollHit.normal );
					pushVec.multiply( otherPillbug.hitWidthHalf );
					pos.add( pushVec );
					
					// A still partner gives a 0.05 drift away. A moving one reflects this bug's
					// vel unless the normal and vel already agree by 0.7 or more.
					if (otherPillbug.vel.length2() == 0)
					{
						if ( !pushVec.isZero() )
						{
							vel.set( pushVec );
							vel.normalize();
							vel.multiply(0.05f);
						}
					}
					else
					{
						float dot = Vec2.dot( CollHelp.resultCollHit.normal, vel );
						if (dot < 0.7f )//don't deflect just barely....
						{
							MathHelp.ReflectVector( vel, CollHelp.resultCollHit.normal, vel );
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Replaces the bug with a space ball carrying its blob count and a small random nudge. If no
	/// ball could be launched, the bug stays.
	/// </summary>
	void ConvertToSpaceBall()
	{
		EightBall earthlingChanged = EightBall.LaunchObj( pos.x, pos.y, 0, 0, 0, false, BallObj.ID.SPACE, null );
		if ( MidGame.staticMidGame.SinglePlayerNotEditor() )
		{
			EventsManager.TriggerStatEvent(EventName.SpacePillbug, 1 );
		}

		if (earthlingChanged != null)
		{
			if (OnScreen())
			{
				PigGameObj.PlaySound( PigGameObj.Sfx.SPACE_CONVERT );
			}

			earthlingChanged.ConvertToPillbugSpaceBall( barfBlobCount );

			MathHelp.RandVector2( PigGameObj.scrapVec1, CalnoLioBase.Rand, 0.1f);
			earthlingChanged.AddExternalVelocity( PigGameObj.scrapVec1 );
			PillBugBase.FlashEffects( pos );

			SetDeleted();
		}
	}
	
	/// <summary>
	/// A kicked bug full of barf becomes a rocket ball at its current angle, passing its blob count
	/// on.
	/// </summary>
	void ConvertToBallRocketBarf()
	{
		EightBall earthlingChanged;
		earthlingChanged = EightBall.LaunchObj( pos.x, pos.y, angle, 0, 0, false, BallObj.ID.SPACE, null );

		if (earthlingChanged != null)
		{
			if (OnScreen())
			{
				PigGameObj.PlaySound( PigGameObj.Sfx.SPACE_CONVERT );
			}

			// Remaining sickCount overrides the blob count, the same conversion as leaving the
			// sick state.
			if (sickCount > 0)
			{
				barfBlobCount = sickCount*PillBugBase.barfBlobMod;
			}

			earthlingChanged.ConvertToPillbugRocketBarf( this, barfBlobCount );
			
			DropBall();
			SetDeleted();
		}
	}
	
	/// <summary>
	/// Replaces the bug with a ball that the player eats at once, passing on its blob count and
	/// whether it was barfing on the floor.
	/// </summary>
	void ConvertToBallInPigMouth( Player playerObj )
	{
		EightBall earthlingChanged = EightBall.LaunchObj( pos.x, pos.y, 0, 0, 0, false, BallObj.ID.SPACE, null );
		if (earthlingChanged != null)
		{
			if (OnScreen())
			{
				PigGameObj.PlaySound( PigGameObj.Sfx.SPACE_CONVERT );
			}

			// The player takes the ball before it is configured as the converted bug.
			playerObj.EatThisBall( earthlingChanged );

			if (sickCount > 0)
			{
				barfBlobCount = sickCount*PillBugBase.barfBlobMod;
			}
	
			earthlingChanged.ConvertToPillbugInPigMouth( barfBlobCount, currentState == STATE_BARF_ON_FLOOR );
			
			DropBall();
			SetDeleted();
		}
	}
	
	/// <summary>
	/// Single player only. The knocker's count resets when its kick flight ends.
	/// </summary>
	void KnockedPillbugCounter( PillBugOnFoot knockerPB )
	{
		if ( MidGame.staticMidGame.SinglePlayerNotEditor() )
		{
			knockerPB.knockedPBCounter++;
			EventsManager.TriggerStatEvent(EventName.SpitPBInto3, knockerPB.knockedPBCounter );
		}	
	}
	
	/// <summary>
	/// Ends a descent. A top wall under pos claims the bug and applies flying-hit damage to it;
	/// otherwise a floor probe at pos decides. A floor means idle after a rolling hop, a face-plant
	/// after a knock-up, or a stun after other falls. No floor turns the bug into a space ball.
	/// </summary>
	void FallingLandCheck( bool highFallCheck )
	{
		CollOn(true);
		
		// The wall test also sets or clears onTopWall, which the branch below reads.
		PigGameObj topWallObj = OnTopWallTestAll();
		if (topWallObj != null)
		{
			pos.set( topWallObj.pos );
		}
		
		DoWallFlyingHitDamage( topWallObj );

		if (onTopWall)
		{
			vel.set(0);
			SetState(STATE_IDLE);
		}
		else
		{
			// A zero-length probe at pos checks for floor directly under the bug.
			PigGameObj.lineStartPos.set( pos );
			PigGameObj.lineEndPos.set( pos );
			
			if ( MidGame.CurrentLevel().LineHitFloorObjs( PigGameObj.lineStartPos, PigGameObj.lineEndPos, 0, PigGameObj.UNDER_GROUND, -1, -1 ) != null )
			{
				if (currentState == STATE_JUMP_SUCK_IN)
				{
					vel.set(0);
					SetState(STATE_IDLE);
				}
				else
				{
					// The old state is saved because SetState replaces it, and it decides between
					// a face-plant and a stun.
					int oldState = currentState;
					SetState(STATE_FALL);
					if (oldState == STATE_JUMP)
					{
						SetSubState(SUB_STATE_FACEPLANT);
						DustCircleHit();
					}
					else
					{
						SetSubState(SUB_STATE_STUNNED_ON_BUTT);
					}
				}
			}
			else
			{
				// No floor at all, so the bug leaves as a space ball.
				ConvertToSpaceBall();
			}
		}
	}

	/// <summary>
	/// Checks for a wall directly under pos with a zero-length probe. Returns the wall, or null.
	/// </summary>
	public override PigGameObj OnTopWallTestAll()
	{
		bool hitTopWall = false;
		
		PigGameObj.lineStartPos.set( pos );
		PigGameObj.lineEndPos.set( pos );
		
		PigGameObj resultObj = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos,  PigGameObj.lineEndPos, collHitFlags, collIgnoreFlags, -1, -1, -1);
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1, 0.3f, 0.3f );
		
		if (resultObj != null)
		{
			hitTopWall = true;
		}

		// A bug on a top wall keeps kl at the roof value. Losing the wall starts a ledge teeter,
		// with lt projected ten frames of motion ahead as in SetLedgeTeeter.
		if (onTopWall)
		{
			kl = PillBugBase.roofZHeightTopWall;
			
			if (!hitTopWall)
			{
				onTopWall = false;
				lt.set( pos );
				lt.subtract( kh );
				lt.multiply( 10 );
				lt.add( pos );
				SetState(STATE_JUMP_ON_WALL);
			}
		}
		else
		{
			if (hitTopWall)
			{
				onTopWall = true;
			}
		}
		
		return resultObj;
	}

	/// <summary>
	/// Landing on a top wall ends the jump here without the base handling.
	/// </summary>
	public override bool EndJumping()
	{
		FallingLandCheck( true );
		
		if (onTopWall)
		{
			return true;
		}
		
		return base.EndJumping();
	}
	
	/// <summary>
	/// A hit object that still exists becomes a top wall to stand on.
	/// </summary>
	public override void TestJumpAgain( PigGameObj hitObj )
	{
		if ( !hitObj.Deleted() )
		{		
			onTopWall = true;
			SetState(STATE_IDLE);
		}
		else
		{
			base.TestJumpAgain( hitObj );
		}
	}
	
	/// <summary>
	/// Sits on the chair's spot at its angle, unless a hostile player is near or the bug is scared.
	/// </summary>
	void DoSitDown( PigGameObj myNewChair )
	{
		if (!playerClose  && subState != SUB_STATE_SCARED)
		{
			angle = myNewChair.angle;
			pos.set( myNewChair.pos );
			SetState(STATE_SITTING);
		}
	}
	
	/// <summary>
	/// Picks a reaction by block class, checking bleachers first, then sushi, shower, start-inside,
	/// plain walls and everything else. Bouncing branches record the contact normal and count
	/// repeated hits at one spot.
	/// </summary>
	void HitWallReaction( PigGameObj hitBlock )
	{
		// A free chair on bleachers swaps this bug for a diner bug that walks in and sits. A taken
		// seat, or a bleacher that is not a chair, lets this bug sit where it is.
		if (hitBlock.classType == TYPE_WALL_BLEACHER)
		{
			if ( CanSitDown() )
			{
				WallBleacher newChair = (WallBleacher)hitBlock;
				if (newChair.isClaimed == false && newChair.isChair)
				{
					PillBugDiner pillbugDining = PillBugDiner.LaunchObj(pos);
					pillbugDining.SetState(PillBugDiner.STATE_WALK_INTO_FRAME);
					pillbugDining.DoSitDown( hitBlock );
					SetDeleted();
				}
				else
				{
					DoSitDown( hitBlock );
				}
			}
		}
		else if ( hitBlock.classType == TYPE_WALL_SUSHI )
		{
			// Sushi and shower blocks are cast from CollHelp.resultCollHit, the object of the most
			// recent line test. These branches do not bounce the bug.
			lastNormalHit.set( CollHelp.finalCollHit.normal );

			WallSushiGrass sushiWall = (WallSushiGrass)CollHelp.resultCollHit.gameObj;
			if (sushiWall != null)
			{
				sushiWall.BallBumped( this );
			}
		}
		else if ( hitBlock.classType == TYPE_WALL_SUSHI_CORNER )
		{
			lastNormalHit.set( CollHelp.finalCollHit.normal );

			WallSushiGrassCorner sushiWall = (WallSushiGrassCorner)CollHelp.resultCollHit.gameObj;
			if (sushiWall != null)
			{
				sushiWall.BallBumped( this );
			}
		}
		else if ( hitBlock.classType == TYPE_WALL_SHOWER )
		{
			lastNormalHit.set( CollHelp.finalCollHit.normal );
			
			ShowerFountainBlock showerBlock = (ShowerFountainBlock)CollHelp.resultCollHit.gameObj;
			if (showerBlock != null)
			{
				if ( IsBarfedOn() )
				{
					UseShower( true );
				}
			}
		}
		else if ( CollHelp.resultCollHit.startInside && (hitBlock.classType != TYPE_WALL_PASS_THROUGH) )
		{
			// Starting inside a yellow ball block makes the bug ignore that block from then on.
			PigGameObj insideObj = (PigGameObj)CollHelp.resultCollHit.gameObj;
			if ( insideObj.classType == TYPE_BALL_YELLOW )
			{
				AddToIgnoreList( insideObj );
			}		
		}
		else if (hitBlock.classType == TYPE_WALL_1 || hitBlock.classType == TYPE_WALL_BIG_PARTS)
		{
			// Plain and big-part walls either break under DamageWall or bounce the bug.
			lastNormalHit.set( CollHelp.finalCollHit.normal );
		
			if ( !DamageWall(hitBlock) )
			{
				HitWallBounce( CollHelp.finalCollHit );
				CheckHitPosAndSeekNewTarget( CollHelp.finalCollHit.pos );
			}
		}
		else
		{
			// A burning bug sets bramble barriers alight.
			if (currentState == STATE_ON_FIRE)
			{
				if (hitBlock.classType == TYPE_WALL_ICE && hitBlock.currentState != WallIce.STATE_MELTING )
				{
					hitBlock.SetState( WallIce.STATE_MELTING );
				}

				if (hitBlock.classType == TYPE_WALL_BARRIER && hitBlock.currentState != WallBrambles.STATE_BURNING )
				{
					hitBlock.SetState( WallBrambles.STATE_BURNING );
				}
			}

			// Barrier, ghost and shower blocks never bounce the bug here.
			if ( hitBlock.classType != TYPE_WALL_BARRIER && hitBlock.classType != TYPE_WALL_GHOST && hitBlock.classType != TYPE_WALL_SHOWER )
			{
				lastNormalHit.set( CollHelp.finalCollHit.normal );

				HitWallBounce( CollHelp.finalCollHit );				
				CheckHitPosAndSeekNewTarget( CollHelp.finalCollHit.pos );
			}
		}
	}
	
	/// <summary>
	/// Ground wall test for this frame. Airborne bugs use TestWallsInAir instead, and still bugs
	/// skip the test except during startup.
	/// </summary>
	public override void WallTestAll( PigGameObj[] wallList, int wallListCurr)
	{
		// km is cleared on every call.
		km = false;//assume no wall hit, unstick...
		
		if (isJumping())
		{
			TestWallsInAir();
		}
		else
		{		
			if (currentState != STATE_STARTUP && vel.length2() == 0 && externalVel.length2() == 0)
			{
				//we're not moving.  no worries sucking us into walls.
				return;
			}
		
			if (onTopWall)
			{
				OnTopWallTestAll();
			}
			else
			{
				// The probe runs from kh, the position at the start of the frame, to hitWidthHalf
				// beyond pos along the current motion, so fast movement cannot skip a wall.
				PigGameObj.lineStartPos.set( kh );
				PigGameObj.lineEndPos.set( vel );
				PigGameObj.lineEndPos.add( externalVel );
				PigGameObj.lineEndPos.normalize();
				PigGameObj.lineEndPos.multiply(hitWidthHalf);
				PigGameObj.lineEndPos.add( pos );
			
				// The distance limit is raised to the _500 value for this test.
				LevelObj.MAXCOLLISIONDISTANCESQUARED = LevelObj.MAXCOLLISIONDISTANCESQUARED_500;
		
				PigGameObj resultObj;
				resultObj = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos,  PigGameObj.lineEndPos, collHitFlags, collIgnoreFlags, -1, -1, -1);
		
				PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1, 0.3f, 0.3f );
				bool hitSpecialWall = false;
				if (resultObj != null)
				{
					// A yellow ball block the bug starts inside is ignored from then on instead of
					// bounced off.
					if (CollHelp.resultCollHit.startInside)
					{
						PigGameObj insideObj = (PigGameObj)CollHelp.resultCollHit.gameObj;
						if (insideObj.classType == TYPE_BALL_YELLOW )
						{
							AddToIgnoreList( insideObj );
							hitSpecialWall = true;
						}
					}
					
					if (!hitSpecialWall)
					{
						HitWallReaction( resultObj );
					}
				}
				else
				{
					//hit nothing
					lastGroundPos.set( pos );//save where we're last on ground.  so we can get back onto top wall without getting stuck
				}
			}
		}
	}
	
	/// <summary>
	/// Decides what a contact does to the current state. Walking bugs stop and wait. A kicked bug
	/// bounces off rubber, knocks other bugs aside, or hits other blocks, flying on only if the
	/// block broke. A pin-claimed bug re-plans its path.
	/// </summary>
	void WallHitStateCheck( PigGameObj hitObj )
	{
		bool wasUsefulHit = true;
	
		if (hitObj.classType == TYPE_WALL_POP_UP)
		{
			((WallPaddle)hitObj).KnockPbof(this);
		}
		else if ( currentState == STATE_RIGHT || currentState == STATE_LEFT || currentState == STATE_UP || currentState == STATE_DOWN )
		{
			// A walking bug stops; STATE_WALL_HIT_WAIT later picks a new direction.
			SetState(STATE_WALL_HIT_WAIT);
		}
		else if ( currentState == STATE_KICKED )
		{
			if (hitObj.classType == TYPE_RUBBER)
			{
				// Rubber cannot reflect a zero velocity, so the hit counts as a wall hit.
				if (vel.isZero())
				{
					SetState(STATE_KICKED_HIT_WALL);
					DoWallFlyingHitDamage( hitObj );
				}
				else
				{
					// Reflect off the rubber with its friction and keep flying at flyingFaceSpeed,
					// turned to the new direction.
					MathHelp.ReflectVector( vel, CollHelp.finalCollHit.normal, vel, 1, CollHelp.finalCollHit.frictionBall );					    
					flySpeed = flyingFaceSpeed;
					vel.normalize();
					aimDir.set( vel );
					vel.multiply( flyingFaceSpeed );
					angle = MathHelp.toDegrees( MathHelp.VectorToAng(vel) );
	
					wasUsefulHit = false;
	
					externalVel.set(0);
					
					AngleScaleFlip( defaultScale );
					StartSquishInX(2,0.25f);

					((WallRubberBlock)hitObj).OutsideBumped( pos );
				}
			}
			else if ( (hitObj.classFlags & CLASS_FLAG_PILLBUG) != 0 )//living thing.
			{
				((PillBugBase)hitObj).KnockMeOutOfWay( this );
				// A bug struck in flight is pushed aside, and this one keeps its velocity.
				wasUsefulHit = false;
				
				externalVel.set( 0 );
			}
			else
			{
				// Damage the block first; flight stops only if the block survived.
				DoWallFlyingHitDamage( hitObj );
				if ( !hitObj.Deleted() )
				{
					SetState(STATE_KICKED_HIT_WALL);
				}
				else
				{
					wasUsefulHit = false;
					externalVel.set( 0 );
				}
			}
		}
		else if (currentState == STATE_ON_FIRE )
		{
			//fine...
		}
		else if ( currentState == STATE_PIN_CLAIMED )
		{
			PickIntermediateTarget();
		}
		
		// Every contact not marked otherwise stops all motion.
		if (wasUsefulHit)
		{
			vel.set(0);
			externalVel.set(0);
		}
	}
	
	/// <summary>
	/// Handles only the first wall contact each frame; Update clears hadWallCollision. Later
	/// contacts in the same frame put pos back to kh.
	/// </summary>
	public override void HitWallBounce( CollHit collHit )
	{
		if (!hadWallCollision)
		{
			PigGameObj collObj = (PigGameObj)collHit.gameObj;
			
			targetTestTimer.reset();
			
			// pushVec moves the bug by the gap between the contact point and the probe tip, which
			// WallTestAll left in lineEndPos. A center within 15 of the contact gets a 15 push
			// instead. For example, with the tip 30 ahead: a contact at 25 pushes 5 back, and a
			// contact at 10 pushes 15 back.
			float currentDist = pos.distance(CollHelp.finalCollHit.pos);
			pushVec.set( CollHelp.finalCollHit.pos );
			pushVec.subtract( PigGameObj.lineEndPos );
			
			if (currentDist < hitWidthHalf*0.5f)
			{
				pushVec.normalize();
				pushVec.multiply( hitWidthHalf*0.5f );
			}
			
			pos.add( pushVec );
			
			lastNormalHit.set( collHit.normal );
			WallHitStateCheck( (PigGameObj)collHit.gameObj );
			hadWallCollision = true;
		}
		else
		{
			pos.set( kh );
		}
	}
	
	/// <summary>
	/// The bug never counts as hitting a player through this check.
	/// </summary>
	public override bool HitPlayerCheck( Player player )
	{
		return false;
	}
	
	/// <summary>
	/// Stops its sounds and drops its references before the base deletion, then enters
	/// STATE_IS_DELETED.
	/// </summary>
	public override void SetDeleted()
	{
		StopSound( talkingSoundId );
		
		if (loopSoundId != 0)
		{
			StopSound( loopSoundId );
			loopSoundId = 0;
		}
		
		targetBallObj = null;
		
		for (int ii = 0; ii < pathObstacles.Length; ++ii)
		{
			pathObstacles[ii] = null;
		}
		
		base.SetDeleted();
		SetState(STATE_IS_DELETED);
	}
	
	/// <summary>
	/// Butt stuns add dizzy birds. Every ls period, with particles above SOME, two looping chunks
	/// spread out stunnedFxYOfs above pos.
	/// </summary>
	protected override void UpdateStunned( float timestep )
	{
		if (subState == SUB_STATE_STUNNED_ON_BUTT)
		{
			UpdateDizzyBirds( timestep );
		}
		
		ls.update( timestep );
		if (ls.isReady())
		{
			ls.reset();
			
			if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
			{
				FxInfoPack.staticPack.Clear();
				
				PigGameObj.scrapVec1.set( pos );
				PigGameObj.scrapVec1.y -= PillBugBase.stunnedFxYOfs;
				FxInfoPack.staticPack.startPos.set( PigGameObj.scrapVec1 );
				
				FxInfoPack.staticPack.spawnRangeX = 20;
				FxInfoPack.staticPack.spawnRangeY = 5;
				
				FxInfoPack.staticPack.speedAdd = 0.01f;
				FxInfoPack.staticPack.speedMin = 0.01f;
				FxInfoPack.staticPack.spinSpeedAdd = 0.3f;
				FxInfoPack.staticPack.spinSpeedMin = 0.2f;
				
				FxInfoPack.staticPack.launchAngleRange = 360;
				FxInfoPack.staticPack.velLaunchAngle = 0;
				
				FxInfoPack.staticPack.newIdleAnimIndex = 30;
				FxInfoPack.staticPack.newLoopingAnim = true;
				FxInfoPack.staticPack.lifetime = 1000;
				FxInfoPack.staticPack.startScale = 1;
				FxInfoPack.staticPack.endScale = 2;
				
				FxChunksGeneral.LaunchGroupSpread(2);
			}
		}
	}
	
	/// <summary>
	/// Every tearTimer period, emits tears from an eye point chosen from scaredOfVecs by state.
	/// Bugs walking sideways use the close eye spacing.
	/// </summary>
	protected void UpdateTears( float timestep )
	{
		tearTimer.update( timestep );
		if (tearTimer.isReady())
		{
			tearTimer.reset();
			
			bool isClose = false;
			switch (currentState)
			{
			case STATE_RIGHT:
				PigGameObj.scrapVec1.set( pos.x + scaredOfVecs[1].x, pos.y + scaredOfVecs[1].y );
				isClose = true;
				break;
			case STATE_LEFT:
				PigGameObj.scrapVec1.set( pos.x + scaredOfVecs[2].x, pos.y + scaredOfVecs[2].y );
				isClose = true;
				break;
			case STATE_UP:
				PigGameObj.scrapVec1.set( pos.x + scaredOfVecs[3].x, pos.y + scaredOfVecs[3].y );
				break;
			case STATE_DOWN:
				PigGameObj.scrapVec1.set( pos.x + scaredOfVecs[4].x, pos.y + scaredOfVecs[4].y );
				break;
			case STATE_STARTLED:
				PigGameObj.scrapVec1.set( pos.x + scaredOfVecs[5].x, pos.y + scaredOfVecs[5].y );
				break;
			default:
				PigGameObj.scrapVec1.set( pos.x + scaredOfVecs[0].x, pos.y + scaredOfVecs[0].y );
				break;
			}
			
			ScaredTearsFX( PigGameObj.scrapVec1, isClose );
		}
	}
	
	/// <summary>
	/// Counts troubleTimer down, and reaching 0 startles the bug. A timer at 0 or below does
	/// nothing.
	/// </summary>
	protected void UpdateTroubleCheck( float timestep )
	{
		if (troubleTimer > 0)
		{
			troubleTimer -= timestep;
			if (troubleTimer <= 0)
			{
				troubleTimer = 0;
				SetState(STATE_STARTLED);
			}
		}
	}
	
	/// <summary>
	/// Sets lt to the pin and starts along the axis with the larger gap.
	/// </summary>
	public void PinSetTargetPos( Vec2 newTarget )
	{
		lt.set( newTarget );
		
		float xDiff = newTarget.x - pos.x;
		float yDiff = newTarget.y - pos.y;
		// Ties go horizontal, so a target exactly on the bug sends it right.
		if (Mathf.Abs(xDiff) >= Mathf.Abs(yDiff))
		{
			if (xDiff >= 0)
			{
				SetPinSeekDir( STATE_RIGHT );
			}
			else
			{
				SetPinSeekDir( STATE_LEFT );
			}
		}
		else if (yDiff >= 0)
		{
			SetPinSeekDir( STATE_DOWN );
		}
		else
		{
			SetPinSeekDir( STATE_UP );
		}
	}
	
	/// <summary>
	/// Faces one way and aims lt one blockSizeDouble past the grid-snapped position. pinState
	/// records which axis CheckForNewPinTarg watches. Angles put down at 90 and up at 270.
	/// </summary>
	public void SetPinSeekDir( int dirSeek )
	{
		pinState = dirSeek;
		
		switch (dirSeek)
		{
		case STATE_RIGHT:
			currSpeed = 0;
			vel.set( 0 );
			aimDir.set( 1, 0 );
			scale.set( defaultScale );
			aimAngle = 0;
			CheckIdleAnims( dirSeek );
			// FloatSnapToGrid aligns each step to the grid, so the path advances in even block
			// steps.
			lt.set( PigGameObj.FloatSnapToGrid(pos.x) + PigGameObj.blockSizeDouble, PigGameObj.FloatSnapToGrid(pos.y) );
			break;
		case STATE_DOWN:
			currSpeed = 0;
			vel.set( 0 );
			aimDir.set( 0, 1 );
			scale.set( defaultScale );
			aimAngle = 90;
			CheckIdleAnims( dirSeek );
			lt.set( PigGameObj.FloatSnapToGrid(pos.x), PigGameObj.FloatSnapToGrid(pos.y) + PigGameObj.blockSizeDouble );
			break;
		case STATE_LEFT:
			currSpeed = 0;
			vel.set( 0 );
			aimDir.set( -1, 0 );
			scale.set( -defaultScale, defaultScale );
			aimAngle = 180;
			CheckIdleAnims( dirSeek );
			lt.set( PigGameObj.FloatSnapToGrid(pos.x) - PigGameObj.blockSizeDouble, PigGameObj.FloatSnapToGrid(pos.y) );
			break;
		case STATE_UP:
			currSpeed = 0;
			vel.set( 0 );
			aimDir.set( 0, -1 );
			scale.set( defaultScale );
			aimAngle = 270;
			CheckIdleAnims( dirSeek );
			lt.set( PigGameObj.FloatSnapToGrid(pos.x), PigGameObj.FloatSnapToGrid(pos.y) - PigGameObj.blockSizeDouble );
			break;
		}
	}
	
	/// <summary>
	/// Probes 2*hitWidthHalf (60) in four directions, rotating 90 from 0: right, down, left, up. It
	/// keeps each tip and takes the open one nearest lastPinPos, then walks along whichever axis
	/// that tip is more than 1 away on.
	/// </summary>
	void PickIntermediateTarget()
	{
		forwardTestVec.set( 2*hitWidthHalf, 0 );
		
		int lastOpenIndex = -1;
		float testAngle = 0;
		int openCount = 0;
		
		for (int ii = 0; ii < pathObstacles.Length; ++ii)
		{
			PigGameObj.lineStartPos.set( pos );
			PigGameObj.lineEndPos.set( forwardTestVec );
			MathHelp.RotateVector( PigGameObj.lineEndPos, MathHelp.toRadians(testAngle) );
			PigGameObj.lineEndPos.add( PigGameObj.lineStartPos );
			
			pathTargetPos[ii].set( PigGameObj.lineEndPos );
			
			PigGameObj resultObj = null;
			// The probe straight behind aimAngle has a DeltaAngle of 180.
			float deltaAngle = Mathf.DeltaAngle( testAngle, aimAngle );
			
			resultObj = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, collHitFlags, collIgnoreFlags, -1, -1, -1);
			// Shower blocks do not block the path.
			if (resultObj != null && resultObj.classType == TYPE_WALL_SHOWER)
			{
				resultObj = null;
			}
			
			if (resultObj == null)
			{
				lastOpenIndex = ii;
				openCount++;
			}
			
			PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1, 0.3f, 1 );
			
			// The reverse direction is marked with this, so the nearest-open search skips it.
			if (deltaAngle != 180)
			{
				pathObstacles[ii] = resultObj;
			}
			else
			{
				//never turn straight back
				pathObstacles[ii] = this;
			}
			
			testAngle += 90;
		}
		
		int bestIndex = -1;
		float bestDist = 999999;
		for (int ii = 0; ii < pathObstacles.Length; ++ii)
		{
			if (pathObstacles[ii] == null)
			{
				float dist = pathTargetPos[ii].distance( lastPinPos );
				if (dist < bestDist)
				{
					bestDist = dist;
					bestIndex = ii;
				}
			}
		}
		
		// openCount includes the reverse direction, so at a dead end the one open way, which is
		// back, is taken.
		if (openCount == 1)
		{
			bestIndex = lastOpenIndex;
		}
		
		if (bestIndex > -1)
		{
			if (pathTargetPos[bestIndex].x > pos.x + 1)
			{
				SetPinSeekDir( STATE_RIGHT );
			}
			else if (pathTargetPos[bestIndex].x < pos.x - 1)
			{
				SetPinSeekDir( STATE_LEFT );
			}
			else if (pathTargetPos[bestIndex].y > pos.y + 1)
			{
				SetPinSeekDir( STATE_DOWN );
			}
			else if (pathTargetPos[bestIndex].y < pos.y - 1)
			{
				SetPinSeekDir( STATE_UP );
			}
		}
	}
	
	/// <summary>
	/// True once pos passes lt along pinState's axis, and always when pinState is -1.
	/// </summary>
	bool CheckForNewPinTarg()
	{
		bool needNewTarget = false;
		
		switch (pinState)
		{
		case STATE_RIGHT:
			if (pos.x > lt.x)
			{
				needNewTarget = true;
			}
			break;
		case STATE_DOWN:
			if (pos.y > lt.y)
			{
				needNewTarget = true;
			}
			break;
		case STATE_LEFT:
			if (pos.x < lt.x)
			{
				needNewTarget = true;
			}
			break;
		case STATE_UP:
			if (pos.y < lt.y)
			{
				needNewTarget = true;
			}
			break;
		case -1:
			needNewTarget = true;
			break;
		}
		
		return needNewTarget;
	}
	
	/// <summary>
	/// Moves the claimed bug itself, because Update does not apply vel in STATE_PIN_CLAIMED. Debug
	/// points mark open probe tips green and blocked ones red.
	/// </summary>
	public void RunToPin( Vec2 pinPos, float timestep )
	{
		lastPinPos.set( pinPos );
		
		for (int ii = 0; ii < pathTargetPos.Length; ++ii)
		{
			if (pathObstacles[ii] == null)
			{
				PigGameBase.debugDraw.DrawPoint( pathTargetPos[ii], 5, 0, 1, 0 );
			}
			else
			{
				PigGameBase.debugDraw.DrawPoint( pathTargetPos[ii], 5, 1, 0, 0 );
			}
		}
		
		// A new step toward the pin is chosen only after the current grid target is passed.
		if (CheckForNewPinTarg())
		{
			PickIntermediateTarget();
		}
		
		// No acceleration here: the bug moves at full flySpeed along aimDir.
		currSpeed = flySpeed;
		vel.set( aimDir );
		vel.multiply( currSpeed );
		pos.add( timestep*vel.x, timestep*vel.y );
	}
	
	/// <summary>
	/// Switches a walking bug between scared and fleeing by distance to targetPlayer each time
	/// checkDisguiseTimer fires.
	/// </summary>
	protected void UpdateScared( float timestep )
	{
		if (targetPlayer != null)
		{
			if (targetPlayer.getScareDistAdd() > 0 || subState == SUB_STATE_SCARED)
			{
				checkDisguiseTimer.update( timestep );
			}
		}
		
		// The timer advances only while the target player has a scare range or the bug is already
		// scared.
		if (checkDisguiseTimer.isReady())
		{
			checkDisguiseTimer.reset();
			
			if (currentState == STATE_RIGHT || currentState == STATE_LEFT || currentState == STATE_UP || currentState == STATE_DOWN)
			{
				PigGameObj.scrapVec1.set( pos );
				PigGameObj.scrapVec1.subtract( targetPlayer.getTargetingPos() );
				float dist = PigGameObj.scrapVec1.length();
				if (dist < PillBugBase.testDist + targetPlayer.getScareDistAdd())
				{
					if (subState != SUB_STATE_SCARED)
					{
						SetSubState( SUB_STATE_SCARED );
					}
				}
				else if (subState != SUB_STATE_FLEEING)
				{
					SetSubState( SUB_STATE_FLEEING );
				}
			}
		}
	}
	
	/// <summary>
	/// Each frame: base update and movement while gameplay runs, timers, the branch for the current
	/// state, a speed cap, and the carried ball and collision rect following pos. In the editor
	/// only the timers and the rect update.
	/// </summary>
	public override void Update( FrameTime frameTime )
	{
		oldVel.set( vel );
		// timestep is the frame step times lm; every timer and state clock below uses it.
		float timestep = frameTime.GetStep()*lm;
		// The old clock value lets branches act once when the clock crosses a mark.
		float oldStateTime = currentStateTime;
		
		if (!PigGameBase.editorActive)
		{
			base.Update( frameTime );
		}
		
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			currentStateTime += timestep;
			
			if (startledTimer > 0)
			{
				startledTimer -= timestep;
			}
			
			if (IsBarfedOn())
			{
				MidGame.isPillbugBarfing = true;
			}
			
			// hadWallCollision is cleared each frame. A frame without a contact resets
			// stuckInsideSameCount.
			if (!hadWallCollision)
			{
				stuckInsideSameCount = 0;
			}
			else
			{
				hadWallCollision = false;
			}
			
			hadPlayerCollision = false;
			
			// kh and oldVel are saved only in unstuck frames, so HitWallBounce can fall back to
			// the last good position.
			if (stuckInsideSameCount == 0)
			{
				kh.set( pos );
				oldVel.set( vel );
			}
			
			// Claimed pins move through RunToPin instead.
			if (currentState != STATE_PIN_CLAIMED)
			{
				pos.add( timestep*vel.x, timestep*vel.y );
			}
			// External velocity is applied in every state.
			pos.add( timestep*externalVel.x, timestep*externalVel.y );
			
			UpdateExternalVelocity( frameTime );
		}
		else if (currentState == STATE_RIGHT || currentState == STATE_LEFT || currentState == STATE_UP || currentState == STATE_DOWN)
		{
			// While gameplay is not running, walking bugs stop and go idle.
			vel.set( 0, 0 );
			SetState(STATE_IDLE);
		}
		
		sparkTimer.update( timestep );
		lo.update( timestep );
		subStateTimer += timestep;
		targetTestTimer.update( timestep );
		pillbugHitTimer.update( timestep );
		ballAcquireTimer.update( timestep );
		facingTimer.update( timestep );
		lq.update( timestep );
		kickTimer.update( timestep );
		onFireTimer.update( timestep );
		
		if (!PigGameBase.editorActive)
		{
			UpdateSquish( frameTime );
			UpdateScared( timestep );
			
			// Every 300 the nearest ball is picked again; between picks a deleted target is
			// dropped.
			if (ballAcquireTimer.isReady())
			{
				targetBallObj = MidGame.CurrentLevel().GetBallClosest( pos, false, -1 );
				ballAcquireTimer.reset();
			}
			else if (targetBallObj != null && targetBallObj.Deleted())
			{
				targetBallObj = null;
			}
			
			switch (currentState)
			{
			case STATE_STARTUP:
				// Waits until the level's collision is ready, runs one wall test, and goes idle
				// unless that test changed the state.
				if (currentLevel.CollisionInitFinished())
				{
					WallTestAll( currentLevel.envCollList, currentLevel.envCollListCurr );
					if (currentState == STATE_STARTUP)
					{
						SetState(STATE_IDLE);
					}
				}
				break;
			case STATE_IDLE:
				vel.x = MathHelp.Decel( vel.x, timestep, lu );
				vel.y = MathHelp.Decel( vel.y, timestep, lu );
				
				// A friendly player nearby sets startMovingAlt, and the bug sets off at once.
				if (startMovingAlt)
				{
					PickStartDirection();
				}
				else if (currentStateTime > idleWaitTime && playerClose)
				{
					// After idleWaitTime with a hostile player near, the bug faces them, then runs
					// if it carries a ball or stands on a top wall, and otherwise is startled.
					PigGameObj.scrapVec1.set( playerPos );
					PigGameObj.scrapVec1.subtract( pos );
					if (PigGameObj.scrapVec1.x < 0)
					{
						Scale( -defaultScale, defaultScale );
					}
					else
					{
						Scale( defaultScale, defaultScale );
					}
					
					if (hasBall)
					{
						PickStartDirection();
					}
					else if (onTopWall)
					{
						PickStartDirection();
					}
					else
					{
						SetState(STATE_STARTLED);
					}
				}
				else
				{
					UpdateTroubleCheck( timestep );
					
					// With no one near, an idle bug flips its facing every facingTimer period.
					if (facingTimer.isReady())
					{
						if (scale.x > 0)
						{
							Scale( -defaultScale, defaultScale );
						}
						else
						{
							Scale( defaultScale, defaultScale );
						}
						facingTimer.reset();
					}
				}
				break;
			case STATE_SITTING:
				// Cheers at randomized intervals while seated.
				cheerTimer.update( timestep );
				if (cheerTimer.isReady())
				{
					cheerTimer.reset();
					cheerTimer.RandomizeInternalTimer(0.3f);
					PlaySoundBugCheer( MidGame.BUG_CHEER_SOUND1, 8, 500, 30 );
				}
				UpdateTroubleCheck( timestep );
				break;
			case STATE_STARTLED:
				// A startled bug stays put, shows the surprise mark every 300 and faces playerPos.
				vel.set( 0 );
				
				startledFxTimer.update( timestep );
				if (startledFxTimer.isReady())
				{
					startledFxTimer.reset();
					SurprisedFX();
				}
				
				PigGameObj.scrapVec1.set( playerPos );
				PigGameObj.scrapVec1.subtract( pos );
				if (PigGameObj.scrapVec1.x < 0)
				{
					Scale( -defaultScale, defaultScale );
					// Tears for the startled pose come from the side facing the player.
					scaredOfVecs[5].x = 12;
				}
				else
				{
					Scale( defaultScale, defaultScale );
					scaredOfVecs[5].x = -12;
				}
				
				if (subState == SUB_STATE_SCARED)
				{
					UpdateTears( timestep );
				}
				
				// After wakeWaitTime (1000) the bug starts running away.
				if (currentStateTime > wakeWaitTime)
				{
					PickStartDirection();
				}
				break;
			case STATE_TRAUMATIZED:
				vel.x = MathHelp.Decel( vel.x, timestep, lu );
				vel.y = MathHelp.Decel( vel.y, timestep, lu );
				
				// In the second half of traumaWaitTime a stage animation moves to frame 1 and the
				// shake grows: t/traumaWaitTime times (shakeDist +
				// shakeDistExtra*sickCount/SICK_COUNT_MAX), rolled again each lv period.
				float shakeStartTime = traumaWaitTime*0.5f;
				if (currentStateTime > shakeStartTime)
				{
					if (GetAnimIndex() != ANIMS_TRAUMATIZED && GetAnimFrame() == 0)
					{
						SetAnimFrame(1);
					}
					
					lv.update( timestep );
					if (lv.isReady())
					{
						lv.reset();
						float shakePercent = currentStateTime/traumaWaitTime;
						float shakeExtra = PillBugBase.shakeDistExtra*((float)sickCount/(float)PillBugBase.SICK_COUNT_MAX);
						MathHelp.RandVector2( lw, CalnoLioBase.Rand, shakePercent*(PillBugBase.shakeDist + shakeExtra) );
					}
				}
				
				// At the end, sick-stage animations barf on the floor, and the generic trauma
				// animation goes straight to the cleaning state.
				if (currentStateTime > traumaWaitTime)
				{
					if (GetAnimIndex() != ANIMS_TRAUMATIZED)
					{
						SetState(STATE_BARF_ON_FLOOR);
					}
					else
					{
						SetState(STATE_BARFING_IN_FLIGHT);
					}
				}
				break;
			case STATE_BARF_ON_FLOOR:
				vel.x = MathHelp.Decel( vel.x, timestep, lu );
				vel.y = MathHelp.Decel( vel.y, timestep, lu );
				
				lv.update( timestep );
				if (lv.isReady())
				{
					lv.reset();
					float barfShakePercent = currentStateTime/traumaWaitTime;
					float barfShakeExtra = PillBugBase.shakeDistExtra*((float)sickCount/(float)PillBugBase.SICK_COUNT_MAX);
					MathHelp.RandVector2( lw, CalnoLioBase.Rand, barfShakePercent*(PillBugBase.shakeDist + barfShakeExtra) );
				}
				
				// One blob is spat per barfBlobTimer period.
				barfBlobTimer.update( timestep );
				if (barfBlobTimer.isReady())
				{
					SpitBarfBlob();
					barfBlobCount--;
					
					// With under 15 blobs left, the angle jitters by -3 to 2. Before that, it
					// drifts toward horizontal by 0.02 per timestep unit; for example, 45 falls
					// toward 0 and 120 rises toward 180.
					if (barfBlobCount < 15)
					{
						barfBlobAngle += CalnoLioBase.Rand.Next(6) - 3;
					}
					else
					{
						float angleDrift = 0.02f*timestep;
						if (barfBlobAngle > 0 && barfBlobAngle < 90)
						{
							barfBlobAngle -= angleDrift;
						}
						else if (barfBlobAngle > 270 && barfBlobAngle < 360)
						{
							barfBlobAngle += angleDrift;
						}
						else if (barfBlobAngle > 180 && barfBlobAngle < 270)
						{
							barfBlobAngle -= angleDrift;
						}
						else if (barfBlobAngle > 90 && barfBlobAngle < 180)
						{
							barfBlobAngle += angleDrift;
						}
					}
					
					barfBlobTimer.reset();
				}
				
				// Once out of blobs, the bug cleans up.
				if (barfBlobCount <= 0)
				{
					SetState(STATE_BARFING_IN_FLIGHT);
				}
				break;
			case STATE_BARFING_IN_FLIGHT:
				vel.x = MathHelp.Decel( vel.x, timestep, lu );
				vel.y = MathHelp.Decel( vel.y, timestep, lu );
				
				// SetClean sends the bug to idle after cleaningWaitTime if it is still barfed on.
				if (currentStateTime > cleaningWaitTime)
				{
					SetClean();
				}
				
				// Each lq period brings a random squish of 0.65–1.3, a 50% floor stain, and barf
				// bits while the cleaning animation plays.
				if (lq.isReady())
				{
					StartSquishInX( 0.65f + (float)CalnoLioBase.Rand.NextDouble()*0.65f, 1.5f );
					
					if (CalnoLioBase.Rand.NextDouble() < 0.5)
					{
						PillBugBase.DrawBarfFloor( pos, scale, angle );
					}
					
					if (currentAnim.AnimIndex() == ANIMS_CLEANING)
					{
						DrawBarfBits();
					}
					
					lq.reset();
				}
				break;
			case STATE_UP:
			case STATE_DOWN:
			case STATE_LEFT:
			case STATE_RIGHT:
				// Accelerate toward flySpeed, at the drive rate when seeking, fleeing or scared
				// and at the attack rate otherwise, with vel following aimDir.
				if (currSpeed < flySpeed)
				{
					if (subState == SUB_STATE_SEEKING || subState == SUB_STATE_FLEEING || subState == SUB_STATE_SCARED)
					{
						currSpeed += timestep*accelDrive;
					}
					else
					{
						currSpeed += timestep*accelAttack;
					}
					
					if (currSpeed > flySpeed)
					{
						currSpeed = flySpeed;
					}
					
					vel.set( aimDir );
					vel.multiply( currSpeed );
				}
				
				// Seeking bugs try random turns and ball fetches; scared ones cry.
				if (subState == SUB_STATE_SEEKING)
				{
					lookForTurnTimer.update( timestep );
					if (lookForTurnTimer.isReady())
					{
						// A turn sets the next check to longTurnCheck (700) and rolls
						// takesNextTurn again. Otherwise the bug polls again after 30.
						if (takesNextTurn && CheckToTurnTests())
						{
							lookForTurnTimer.reset( longTurnCheck );
							takesNextTurn = (CalnoLioBase.Rand.NextDouble() > 0.5);
						}
						else
						{
							lookForTurnTimer.reset( 30 );
						}
					}
					
					// Fetch checks run only while there is a target ball.
					if (targetBallObj != null)
					{
						checkToFetchTimer.update( timestep );
						if (checkToFetchTimer.isReady())
						{
							checkToFetchTimer.reset();
							CheckToFetch();
						}
					}
				}
				else if (subState == SUB_STATE_SCARED)
				{
					UpdateTears( timestep );
				}
				
				WatchBounds();
				break;
			case STATE_PLAYER_HIT:
				// After playerHitTime the bug picks a direction again, and if that fails it picks
				// a distant target away from lt.
				if (currentStateTime > PillBugBase.playerHitTime && !AimAtTargetPickState())
				{
					SeekNewTarget( lt );
				}
				WatchBounds();
				break;
			case STATE_JUMP_ON_WALL:
				// The bug stays at the roof value, not moving, for 1000 before dropping.
				float teeterTime = 1000;
				kl = PillBugBase.roofZHeightTopWall;
				vel.set( 0 );
				if (currentStateTime > teeterTime)
				{
					SetState(STATE_JUST_LANDED);
				}
				break;
			case STATE_JUST_LANDED:
				float ledgeFallTime = 700;
				// kl falls linearly from the roof value to 0 over 700 (halfway at 350), then the
				// bug lands.
				kl = Mathf.Lerp( PillBugBase.roofZHeightTopWall, 0, currentStateTime/ledgeFallTime );
				if (currentStateTime > ledgeFallTime)
				{
					kl = 0;
					FallingLandCheck( false );
				}
				break;
			case STATE_JUMP:
				// The spin angle shrinks as 1/currentStateTime; a bug spitting blobs uses 180
				// times less.
				if (barfBlobCount > 0)
				{
					angle = traumaWaitTime/currentStateTime;
				}
				else
				{
					angle = traumaWaitTime*180/currentStateTime;
				}
				
				// kj changes by kk each step and kl by kj; landing happens once kl goes below 0.
				kj += kk*timestep;
				kl += kj*timestep;
				
				if (barfBlobCount > 0)
				{
					barfBlobTimer.update( timestep );
					if (barfBlobTimer.isReady())
					{
						SpitBarfBlob();
						barfBlobCount--;
						barfBlobTimer.reset();
					}
				}
				
				// A knock-up that lands on a top wall leaves the bug stunned up there.
				if (kl < 0)
				{
					kl = 0;
					FallingLandCheck( true );
					if (onTopWall)
					{
						SetState(STATE_FALL);
						SetSubState(SUB_STATE_STUNNED_ON_BUTT);
					}
				}
				break;
			case STATE_FALL:
				vel.x = MathHelp.Decel( vel.x, timestep, lu );
				vel.y = MathHelp.Decel( vel.y, timestep, lu );
				
				// A flattened bug pops back up with a squish once, in the frame its clock crosses
				// stunnedTime - 300.
				if (subState == SUB_STATE_FLATTENED)
				{
					float unflattenTime = PillBugBase.stunnedTime - 300;
					if (oldStateTime < unflattenTime && currentStateTime >= unflattenTime)
					{
						StartSquishInX( 1.5f, 0.33f );
					}
				}
				
				// Stun effects stop in the last 1000 of the stun.
				if (currentStateTime < PillBugBase.stunnedTime - 1000)
				{
					UpdateStunned( timestep );
				}
				
				// After stunnedTime the bug picks a direction again. It goes idle only if
				// AimAtTargetPickState left the state as it was.
				if (currentStateTime > PillBugBase.stunnedTime)
				{
					if (!AimAtTargetPickState())
					{
						SeekNewTarget( lt );
					}
					
					if (currentState == STATE_FALL)
					{
						SetState(STATE_IDLE);
					}
					
					StartSquishInX( 1,0.5f );
					PillBugBase.FlashEffects( pos );
				}
				WatchBounds();
				break;
			case STATE_WALL_HIT_WAIT:
				// Wait 100 after breaking a block, otherwise 1000, then pick a direction again.
				if ((brokeBlock && currentStateTime > brokeBlockWaitTime) || currentStateTime > idleWaitTime)
				{
					if (!AimAtTargetPickState())
					{
						SeekNewTarget( lt );
					}
				}
				
				if (subState == SUB_STATE_SCARED)
				{
					UpdateTears( timestep );
				}
				WatchBounds();
				break;
			case STATE_KICKED:
				// A kicked bug holding more than one blob becomes a rocket barf ball after 500.
				if (barfBlobCount > 1 && currentStateTime > 500)
				{
					ConvertToBallRocketBarf();
				}
				WatchBounds();
				break;
			case STATE_KICKED_HIT_WALL:
				bool doneSliding = false;
				// The bug sticks to the wall for the first half of kickedWaitTime. At the half
				// mark the squish voice plays once, and ySlidingOfs rises by 0.01 per unit, so -12
				// takes 1200 to reach 0. The bug drops when the slide ends or after
				// kickedWaitTime.
				float slideStartTime = kickedWaitTime*0.5f;
				
				if (currentStateTime > kickedWaitTime)
				{
					doneSliding = true;
				}
				else if (currentStateTime >= slideStartTime)
				{
					if (oldStateTime < slideStartTime)
					{
						PlaySoundBugVoice( MidGame.BUG_FACE_SQUISHED_SOUND2, 1, 1f );
					}
					
					if (ySlidingOfs < 0)
					{
						ySlidingOfs += timestep*0.01f;
					}
					else
					{
						doneSliding = true;
					}
				}
				
				if (doneSliding)
				{
					SetState(STATE_FALL);
					SetSubState(SUB_STATE_WALLFALL);
				}
				break;
			case STATE_JUMP_DARTED:
				kj += kk*timestep;
				kl += kj*timestep;
				
				if (kl < 0)
				{
					kl = 0;
					SetState(STATE_FALL);
					SetSubState(SUB_STATE_STUNNED_ON_BUTT);
				}
				break;
			case STATE_DRINKING:
				// The barf drinking animation, set in BallHit, marks a barfed-on mug.
				bool drinkingBarf = (currentAnim.AnimIndex() == ANIMS_DRINKING_BARF);
				
				// Bubbles rise 24 above the bug on every frame while it drinks.
				if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
				{
					float bubbleOfsY = -24;
					
					FxInfoPack.staticPack.Clear();
					
					FxInfoPack.staticPack.startPos.set( 0, bubbleOfsY );
					FxInfoPack.staticPack.startPos.add( pos );
					
					FxInfoPack.staticPack.acc.set( 0, 0.00015f );
					FxInfoPack.staticPack.playSpeed = 0.6f;
					
					FxInfoPack.staticPack.speedAdd = 0.12f;
					FxInfoPack.staticPack.speedMin = 0.02f;
					FxInfoPack.staticPack.spawnRangeX = 20;
					FxInfoPack.staticPack.spawnRangeY = 20;
					FxInfoPack.staticPack.launchAngleRange = 360;
					
					if (!drinkingBarf)
					{
						FxInfoPack.staticPack.newIdleAnimIndex = 20;
					}
					else
					{
						FxInfoPack.staticPack.newIdleAnimIndex = 11;
					}
					
					FxInfoPack.staticPack.launchAngleIsVel = true;
					FxInfoPack.staticPack.newLoopingAnim = false;
					FxInfoPack.staticPack.randomizeFrame = false;
					FxInfoPack.staticPack.startScale = 3;
					FxInfoPack.staticPack.endScale = 3;
					FxInfoPack.staticPack.lifetime = 800;
					
					FxChunksGeneral.LaunchGroupSpread(1);
				}
				
				// The mug's push carries the bug for 200 before slowing.
				if (currentStateTime > 200)
				{
					vel.x = MathHelp.Decel( vel.x, timestep, lu );
					vel.y = MathHelp.Decel( vel.y, timestep, lu );
				}
				
				// After drunkWaitTime a clean drink makes the bug drunk, and a barfed one makes it
				// fully sick.
				if (currentStateTime > drunkWaitTime)
				{
					if (drinkingBarf)
					{
						SetSickCountMax();
						SetState(STATE_TRAUMATIZED);
					}
					else
					{
						SetState(STATE_DRUNK);
					}
				}
				break;
			case STATE_DRUNK:
				vel.x = MathHelp.Decel( vel.x, timestep, lu );
				vel.y = MathHelp.Decel( vel.y, timestep, lu );
				
				// Hiccups stop in the last 1000 of drunkTime.
				if (currentStateTime < drunkTime - 1000)
				{
					UpdateHiccupSound();
					UpdateBurpBubbles( timestep );
				}
				
				if (currentStateTime > drunkTime)
				{
					SetState(STATE_IDLE);
				}
				WatchBounds();
				break;
			case STATE_ON_FIRE:
				// Burns for onFireTime, then goes to the fire stun.
				if (currentStateTime >= onFireTime)
				{
					SetState(STATE_FIRE_STUN);
				}
				else
				{
					// Flames launch every lo period along aimDir.
					if (lo.isReady())
					{
						lo.reset();
						LaunchFlames( pos, aimDir );
					}
					
					// Every 500–999 (750 the first time) a random axis direction is picked;
					// rolling the current heading changes nothing.
					if (onFireTimer.isReady())
					{
						int newDir = CalnoLioBase.Rand.Next(4);
						if (newDir == 0)
						{
							if (aimDir.x != 1)
							{
								currSpeed = 0;
								aimDir.set( 1, 0 );
								aimAngle = MathHelp.toDegrees( MathHelp.VectorToAng(aimDir) );
								PlayAnim( ANIMS_ON_FIRE_SIDE, playSpeed );
							}
						}
						else if (newDir == 1)
						{
							if (aimDir.x != -1)
							{
								currSpeed = 0;
								aimDir.set( -1, 0 );
								aimAngle = MathHelp.toDegrees( MathHelp.VectorToAng(aimDir) );
								PlayAnim( ANIMS_ON_FIRE_SIDE, playSpeed );
							}
						}
						else if (newDir == 2)
						{
							if (aimDir.y != -1)
							{
								currSpeed = 0;
								aimDir.set( 0, -1 );
								aimAngle = MathHelp.toDegrees( MathHelp.VectorToAng(aimDir) );
								PlayAnim( ANIMS_ON_FIRE_UP, playSpeed );
							}
						}
						else if (newDir == 3 && aimDir.y != 1)
						{
							currSpeed = 0;
							aimDir.set( 0, 1 );
							aimAngle = MathHelp.toDegrees( MathHelp.VectorToAng(aimDir) );
							PlayAnim( ANIMS_ON_FIRE_DOWN, playSpeed );
						}
						
						onFireTimer.reset();
						// The next change comes after 500 to 999.
						onFireTimer.Delay( CalnoLioBase.Rand.Next(500) + 500f );
					}
					
					// Facing follows the sign of vel.x.
					if (vel.x < 0 && scale.x > 0)
					{
						scale.set( -defaultScale, defaultScale );
					}
					else if (vel.x > 0 && scale.x < 0)
					{
						scale.set( defaultScale, defaultScale );
					}
					
					// Burning bugs accelerate at the attack rate.
					if (currSpeed < flySpeed)
					{
						currSpeed += timestep*accelAttack;
						if (currSpeed > flySpeed)
						{
							currSpeed = flySpeed;
						}
						vel.set( aimDir );
						vel.multiply( currSpeed );
					}
				}
				break;
			case STATE_FIRE_STUN:
				vel.x = MathHelp.Decel( vel.x, timestep, lu );
				vel.y = MathHelp.Decel( vel.y, timestep, lu );
				
				// Smoke rises until the last 1000 of the stun.
				if (currentStateTime < PillBugBase.stunnedTime - 1000 && lo.isReady())
				{
					lo.reset();
					SpawnSmoke();
				}
				
				if (currentStateTime > PillBugBase.stunnedTime)
				{
					SetState(STATE_IDLE);
				}
				WatchBounds();
				break;
			case STATE_LAUGHING:
				PigGameObj.scrapVec1.set( playerPos );
				PigGameObj.scrapVec1.subtract( pos );
				if (PigGameObj.scrapVec1.x < 0)
				{
					Scale( -defaultScale, defaultScale );
				}
				else
				{
					Scale( defaultScale, defaultScale );
				}
				
				// Laughing ends after laughTimer (3000) and the bug goes idle.
				laughTimer.update( timestep );
				if (laughTimer.isReady())
				{
					SetState(STATE_IDLE);
				}
				break;
			case STATE_THROWING:
				// The throw happens once at shortThrowTime, because TossBallAtPlayer clears
				// hasBall; the bug goes idle at longThrowTime.
				if (currentStateTime >= longThrowTime)
				{
					SetState(STATE_IDLE);
				}
				else if (hasBall && currentStateTime >= shortThrowTime)
				{
					TossBallAtPlayer();
					PlayAnim( ANIMS_THROWING, playSpeed );
				}
				break;
			}
			
			// Any speed above suckInSpeedMax is capped, keeping the direction.
			if (currSpeed > suckInSpeedMax)
			{
				currSpeed = suckInSpeedMax;
				vel.normalize();
				vel.multiply( currSpeed );
			}
		}
		
		// The hidden ball chunk follows the bug after it moves.
		if (insideYellowBall != null)
		{
			insideYellowBall.pos.set( pos );
		}
		
		// The collision rect is rebuilt from the final pos of the frame.
		collRect.FindCollRect( pos.x, pos.y, hitWidthHalf, hitHeightHalf );
		UpdateCollExtents();
	}
	
	/// <summary>
	/// Launches one grey puff from behind the bug's head when particles are above LEAST.
	/// </summary>
	public void SpawnSmoke()
	{
		if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
		{
			FxInfoPack.staticPack.Clear();
			
			// The puff starts 10*scale.x behind (31 at scale 3.1) and 25 above pos.
			FxInfoPack.staticPack.startPos.set( pos.x-scale.x*10, pos.y-25 );
			
			FxInfoPack.staticPack.spawnRangeX = 4;
			FxInfoPack.staticPack.spawnRangeY = 4;
			
			FxInfoPack.staticPack.speedAdd = 0.1f;
			FxInfoPack.staticPack.speedMin = 0.2f;
			
			// It rises at -0.0003 with a random sideways acceleration of -2 to 2 times 0.00001.
			FxInfoPack.staticPack.acc.set( 0.00001f*(2 - CalnoLioBase.Rand.Next(5)), -0.0003f );
			FxInfoPack.staticPack.velLaunchAngle = 270;
			FxInfoPack.staticPack.launchAngleRange = 30;
			FxInfoPack.staticPack.decelSpeed = 0.00035f;
		
			FxInfoPack.staticPack.newIdleAnimIndex = FxAnimates.PUFF;
			FxInfoPack.staticPack.newLoopingAnim = true;
			FxInfoPack.staticPack.randomizeFrame = true;
			
			FxInfoPack.staticPack.spinSpeedAdd = 0.01f;
			FxInfoPack.staticPack.spinSpeedMin = 0.01f;
			
			FxInfoPack.staticPack.newAlpha = 0.7f;
			FxInfoPack.staticPack.newRed = 0.5f;
			FxInfoPack.staticPack.newGreen = 0.5f;
			FxInfoPack.staticPack.newBlue = 0.5f;

			FxInfoPack.staticPack.startScale = 3;
			FxInfoPack.staticPack.endScale = 0;
			FxInfoPack.staticPack.lifetime = 1000;
		
			FxChunksGeneralBig.LaunchGroupSpread(1);
		}
	}
	
	/// <summary>
	/// Launches one flame 32 above startPos, spread 16 wide, along dirAim with a slight upward
	/// acceleration.
	/// </summary>
	static void LaunchFlames( Vec2 startPos, Vec2 dirAim )
	{
		if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
		{
			FxInfoPack.staticPack.Clear();
			
			// The launch angle is also the sprite angle, so the flame points the way the bug
			// faces.
			FxInfoPack.staticPack.startPos.set( startPos.x, startPos.y-32 );
			
			FxInfoPack.staticPack.spawnRangeX = 16;
			
			FxInfoPack.staticPack.speedMin = 0.025f;
			FxInfoPack.staticPack.acc.set( 0, -0.0001f );
			FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees( MathHelp.VectorToAng( dirAim ) );
			
			FxInfoPack.staticPack.launchAngle = FxInfoPack.staticPack.velLaunchAngle;

			FxInfoPack.staticPack.launchAngleRange = 10;
			
			FxInfoPack.staticPack.newIdleAnimIndex = FxAnimates.FLAME;
			FxInfoPack.staticPack.newLoopingAnim = false;
			
			FxInfoPack.staticPack.spinSpeedAdd = 0.06f;
			FxInfoPack.staticPack.spinSpeedMin = 0.06f;
			
			FxInfoPack.staticPack.newAlpha = 0.6f;
			
			// Next(4) picks one of the warm colour sets below.
			int whatColor = CalnoLioBase.Rand.Next(4);
			if (whatColor == 0)
			{
				FxInfoPack.staticPack.newRed = 1;
				FxInfoPack.staticPack.newGreen = 0;
				FxInfoPack.staticPack.newBlue = 0;
			}
			else if (whatColor == 1)
			{
				FxInfoPack.staticPack.newRed = 1;
				FxInfoPack.staticPack.newGreen = 0.5f;
				FxInfoPack.staticPack.newBlue = 0;
			}
			else if (whatColor == 2)
			{
				FxInfoPack.staticPack.newRed = 1;
				FxInfoPack.staticPack.newGreen = 1;
				FxInfoPack.staticPack.newBlue = 0;
			}
			else if (whatColor == 3)
			{
				FxInfoPack.staticPack.newRed = 1;
				FxInfoPack.staticPack.newGreen = 0.26953125f;
				FxInfoPack.staticPack.newBlue = 0;
			}
			else if (whatColor == 4)
			{
				FxInfoPack.staticPack.newRed = 0.52734375f;
				FxInfoPack.staticPack.newGreen = 0.8046875f;
				FxInfoPack.staticPack.newBlue = 0.9765625f;
			}
			
			FxInfoPack.staticPack.startScale = 4;
			FxInfoPack.staticPack.endScale = 1;
			FxInfoPack.staticPack.lifetime = 1000;

			FxChunksGeneral.LaunchGroupSpread(1);
		}
	}
	
	/// <summary>
	/// Starts the hiccup loop silent on the first call and sets its volume by camera distance on
	/// later calls.
	/// </summary>
	void UpdateHiccupSound()
	{
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			if (loopSoundId != 0)
			{
				float calcVolume = GetVolumeFromCamera( soundMaxDist, soundFullVolume );
				MidGame.soundManager.setSoundVolume( MidGame.BULLY_HICCUP_SOUND, loopSoundId, soundFullVolumeMod*calcVolume );
			}
			else
			{
				// The loop starts at volume 0, and the next call gives it a real volume.
				loopSoundId = PigGameObj.PlaySoundLooped( MidGame.BULLY_HICCUP_SOUND );
				MidGame.soundManager.setSoundVolume( MidGame.BULLY_HICCUP_SOUND, loopSoundId, 0 );
			}
		}
	}

	// debug
	public void pillBugDebugger()
	{
		// Draw all state information
		PigGameObj.scrapDrawVec1.set( 300, 300 );
		PigGameBase.fontDrawer.color = new Color( 1, 1, 1, 1 );
		PigGameBase.fontDrawer.Clear();
		
		float xDrawStart = 300;
		float yDrawStart = 330;
		float yDrawJump = 35;
		
		PigGameBase.fontDrawer.Append( "Current State:" );
		PigGameBase.fontDrawer.Append( " ");
		switch (currentState)
		{
		case STATE_IDLE:
			PigGameBase.fontDrawer.Append( "STATE_IDLE" );
			break;
		case STATE_PLAYER_HIT:
			PigGameBase.fontDrawer.Append( "STATE_PLAYER_HIT" );
			break;
		case STATE_START_UP:
			PigGameBase.fontDrawer.Append( "STATE_START_UP" );
			break;
		case STATE_UP:
			PigGameBase.fontDrawer.Append( "STATE_IDLE_UP" );
			break;
		case STATE_DOWN:
			PigGameBase.fontDrawer.Append( "STATE_IDLE_DOWN" );
			break;
		case STATE_LEFT:
			PigGameBase.fontDrawer.Append( "STATE_IDLE_LEFT" );
			break;
		case STATE_RIGHT:
			PigGameBase.fontDrawer.Append( "STATE_IDLE_RIGHT" );
			break;
		case STATE_WALL_HIT_WAIT:
			PigGameBase.fontDrawer.Append( "STATE_WALL_HIT_WAIT" );
			break;
		case STATE_SETUP_WAIT:
			PigGameBase.fontDrawer.Append( "STATE_SETUP_WAIT" );
			break;
		case STATE_FALL:
			PigGameBase.fontDrawer.Append( "STATE_STUNNED" );
			break;
		case STATE_ATTACK_WAIT:
			PigGameBase.fontDrawer.Append( "STATE_ATTACK_WAIT" );
			break;
		case STATE_SEEKING_BALL:
			PigGameBase.fontDrawer.Append( "STATE_SEEKING_BALL" );
			break;
		case STATE_STARTLED:
			PigGameBase.fontDrawer.Append( "STATE_STARTLED" );
			break;
		case STATE_TRAUMATIZED:
			PigGameBase.fontDrawer.Append( "STATE_TRAUMATIZED" );
			break;
		case STATE_BARFING_IN_FLIGHT:
			PigGameBase.fontDrawer.Append( "STATE_CLEANING" );
			break;
		case STATE_JUMP_DARTED:
			PigGameBase.fontDrawer.Append( "STATE_DARTED" );
			break;
		case STATE_DRUNK:
			PigGameBase.fontDrawer.Append( "STATE_DRUNK" );
			break;
		}
		PigGameObj.scrapDrawVec1.set( xDrawStart, yDrawStart );
		yDrawStart += yDrawJump;
		PigGameBase.fontDrawer.drawString( PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y );
		
		PigGameBase.fontDrawer.Clear();
		PigGameBase.fontDrawer.Append( "Current SubState:" );
		PigGameBase.fontDrawer.Append( " ");
		switch (subState)
		{
		case SUB_STATE_SEEKING:
			PigGameBase.fontDrawer.Append( "SUB_STATE_SEEKING" );
			break;
		case SUB_STATE_ATTACKING:
			PigGameBase.fontDrawer.Append( "SUB_STATE_ATTACKING" );
			break;
		case SUB_STATE_FLEEING:
			PigGameBase.fontDrawer.Append( "SUB_STATE_FLEEING" );
			break;
		case SUB_STATE_SCARED:
			PigGameBase.fontDrawer.Append( "SUB_STATE_SCARED" );
			break;
		}
		PigGameObj.scrapDrawVec1.set( xDrawStart, yDrawStart );
		yDrawStart += yDrawJump;
		PigGameBase.fontDrawer.drawString( PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y );
		
		PigGameBase.fontDrawer.Clear();
		PigGameBase.fontDrawer.Append( "Current Anim:" );
		PigGameBase.fontDrawer.Append( " ");
		switch (GetAnimIndex())
		{
		case ANIMS_IDLE:
			PigGameBase.fontDrawer.Append( "ANIMS_IDLE" );
			break;
		case ANIMS_STUNNED:
			PigGameBase.fontDrawer.Append( "ANIMS_STUNNED" );
			break;
		case ANIMS_FLYING_1:
			PigGameBase.fontDrawer.Append( "ANIMS_FLYING_1" );
			break;
		case ANIMS_FLYING_2:
			PigGameBase.fontDrawer.Append( "ANIMS_FLYING_2" );
			break;
		case ANIMS_UP:
			PigGameBase.fontDrawer.Append( "ANIMS_UP" );
			break;
		case ANIMS_SIDE:
			PigGameBase.fontDrawer.Append( "ANIMS_SIDE" );
			break;
		case ANIMS_DOWN:
			PigGameBase.fontDrawer.Append( "ANIMS_DOWN" );
			break;
		case ANIMS_ROLLING_UP:
			PigGameBase.fontDrawer.Append( "ANIMS_ROLLING_UP" );
			break;
		case ANIMS_ROLLING_SIDE:
			PigGameBase.fontDrawer.Append( "ANIMS_ROLLING_SIDE" );
			break;
		case ANIMS_ROLLING_DOWN:
			PigGameBase.fontDrawer.Append( "ANIMS_ROLLING_DOWN" );
			break;
		case ANIMS_BARFING_IN_PLACE:
			PigGameBase.fontDrawer.Append( "ANIMS_BARFING_IN_PLACE" );
			break;
		case ANIMS_STARTLED:
			PigGameBase.fontDrawer.Append( "ANIMS_STARTLED" );
			break;
		case ANIMS_TRAUMATIZED:
			PigGameBase.fontDrawer.Append( "ANIMS_TRAUMATIZED" );
			break;
		case ANIMS_CLEANING:
			PigGameBase.fontDrawer.Append( "ANIMS_CLEANING" );
			break;
		case ANIMS_DARTED:
			PigGameBase.fontDrawer.Append( "ANIMS_DARTED" );
			break;
		case ANIMS_DRINKING:
			PigGameBase.fontDrawer.Append( "ANIMS_DRINKING" );
			break;
		case ANIMS_DRUNK:
			PigGameBase.fontDrawer.Append( "ANIMS_DRUNK" );
			break;
		case ANIMS_LAUGHING:
			PigGameBase.fontDrawer.Append( "ANIMS_LAUGHING" );
			break;
		case ANIMS_DANCING:
			PigGameBase.fontDrawer.Append( "ANIMS_DANCING" );
			break;
		}
		PigGameObj.scrapDrawVec1.set( xDrawStart, yDrawStart );
		yDrawStart += yDrawJump;
		PigGameBase.fontDrawer.drawString( PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y );
		
		PigGameBase.fontDrawer.Clear();
		PigGameBase.fontDrawer.Append( "Current Scale:" );
		PigGameBase.fontDrawer.Append( " ");
		PigGameBase.fontDrawer.Append( scale.x + ", " + scale.y );

		PigGameObj.scrapDrawVec1.set( xDrawStart, yDrawStart );
		yDrawStart += yDrawJump;
		PigGameBase.fontDrawer.drawString( PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y );
	}
	
	/// <summary>
	/// Fetch range in pixels; CheckToFetch compares squared distances with 4096.
	/// </summary>
	const float attackTargetRange = 64;
	/// <summary>
	/// Default gap between random turn checks. OnTopWallPickDirection uses 0.3 of it (210).
	/// </summary>
	const long longTurnCheck = 700;
	
	/// <summary>
	/// Draws the hidden ball chunk at the bug's kl. It bobs 4 on a sine of currentStateTime*0.01, a
	/// period of about 628, and is shifted 6*scale.x (18.6 at scale 3.1) toward the facing side.
	/// </summary>
	void DrawYellowBall()
	{
		if (insideYellowBall != null)
		{
			PigGameObj.PrepScrapDrawVecsCamera( insideYellowBall.pos, kl, insideYellowBall.scale, kl );
			// The bob is subtracted, so the ball rises above its rest point at the peak of the
			// sine.
			PigGameObj.scrapDrawVec1.y -= 4*Mathf.Sin(currentStateTime*0.01f);
			PigGameObj.scrapDrawVec1.x +=  scale.x*6;
			
			insideYellowBall.currentAnimation.Draw( 0, PigGameObj.scrapDrawVec1, angle, origin, PigGameObj.scrapDrawVec2, color );
		}
	}
	
	/// <summary>
	/// Draws at most once per frame, guarded by drawComplete. Airborne and kicked bugs first get a
	/// black shadow. Sprites are placed through PrepScrapDrawVecsCamera with kl, except in the
	/// branches that draw at pos directly.
	/// </summary>
	override public void Draw()
	{
		if ( !drawComplete )
		{		
			// A sick bug draws twice: once normally, then at half alpha offset by the shake lw.
			if (currentState == STATE_TRAUMATIZED)
			{
				PigGameObj.PrepScrapDrawVecsCamera( pos, kl, scale, kl );
				currentAnim.Draw( PigGameObj.scrapDrawVec1, angle, origin, PigGameObj.scrapDrawVec2, color );
				// kh temporarily holds pos while lw shifts it and is put back below. A paused
				// frame skips the shift.
				kh.set( pos );
				if (!MidGame.staticMidGame.frameTime.Paused())
				{
					pos.add( lw );
				}
				PigGameObj.PrepScrapDrawVecsCamera( pos, kl, scale, kl );

				//shading by wobble
				currentAnim.Draw( PigGameObj.scrapDrawVec1, angle, origin, PigGameObj.scrapDrawVec2, Red(), Green(), Blue(), 0.5f*Alpha() );
			
				pos.set( kh );
				drawComplete = true;
				return;
			}
			else if ( isJumping() )
			{
				// The shadow sits at pos plus shadowOfsHigh in black at shadowAlphaBall. The
				// sprite itself is drawn further down at kl.
				PigGameObj.scrapDrawVec1.set(pos);
				PigGameObj.scrapDrawVec1.add(PigGameObj.shadowOfsHigh);
				currentAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, scale, 0f, 0f, 0f, PigGameObj.shadowAlphaBall);
			}
			else if (currentState == STATE_KICKED)
			{
				PigGameObj.scrapDrawVec1.set( pos );
				PigGameObj.scrapDrawVec1.add(PigGameObj.shadowOfsHigh);
				
				currentAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, scale, 0f, 0f, 0f, PigGameObj.shadowAlphaBall);
			}
			else if (currentState == STATE_JUMP || currentState == STATE_JUMP_DARTED )
			{
				currentAnim.Draw(pos, angle, origin, scale, 0f, 0f, 0f, PigGameObj.shadowAlphaBall);
			}
			else if (currentState == STATE_KICKED_HIT_WALL)
			{
				currentAnim.Draw(pos, angle, origin, scale, 0f, 0f, 0f, PigGameObj.shadowAlphaBall);
				
				PigGameObj.scrapVec1.set( pos.x, pos.y+ySlidingOfs );
				currentAnim.Draw( PigGameObj.scrapVec1, angle, origin, scale, color );
				
				PigGameBase.debugDraw.DrawLine( pos, lt, 0, 1, 0.5f );
				PigGameBase.debugDraw.DrawRect( lt, 10,  10, 0, 0, 1, 0.5f );
				drawComplete = true;
				return;
			}
			
			int animIndex = GetAnimIndex();
			
			// Rolling animations get a shadow sprite under the bug, horizontal or vertical to
			// match.
			if (insideYellowBall == null)
			{
				PigGameObj.PrepScrapDrawVecsCamera( pos, kl, scale, kl );

				if (animIndex == ANIMS_ROLLING_SIDE)
				{
					anims[ANIMS_ROLLING_HORIZ_SHADOW].Draw(PigGameObj.scrapDrawVec1, angle, origin, PigGameObj.scrapDrawVec2, color);
				}
				else if (animIndex == ANIMS_ROLLING_UP || animIndex == ANIMS_ROLLING_DOWN)
				{
					anims[ANIMS_ROLLING_VERT_SHADOW].Draw(PigGameObj.scrapDrawVec1, angle, origin, PigGameObj.scrapDrawVec2, color);
				}

				currentAnim.Draw( PigGameObj.scrapDrawVec1, angle, origin, PigGameObj.scrapDrawVec2, color );
			}
			else
			{
				// A carried ball is drawn behind the bug when it is rolling, facing up or hopping
				// up, and in front of it otherwise.
				if (animIndex == ANIMS_ROLLING_SIDE || animIndex == ANIMS_ROLLING_UP || animIndex == ANIMS_ROLLING_DOWN)
				{
					DrawYellowBall();
					
					PigGameObj.PrepScrapDrawVecsCamera( pos, kl, scale, kl );
					
					if (animIndex == ANIMS_ROLLING_SIDE)
					{
						anims[ANIMS_ROLLING_HORIZ_SHADOW].Draw(PigGameObj.scrapDrawVec1, angle, origin, PigGameObj.scrapDrawVec2, color);
					}
					else
					{
						anims[ANIMS_ROLLING_VERT_SHADOW].Draw(PigGameObj.scrapDrawVec1, angle, origin, PigGameObj.scrapDrawVec2, color);
					}
					
					currentAnim.Draw( PigGameObj.scrapDrawVec1, angle, origin, PigGameObj.scrapDrawVec2, color );
				}
				else if (currentState == STATE_UP || animIndex == ANIMS_UP_JUMP)
				{
					DrawYellowBall();
				
					PigGameObj.PrepScrapDrawVecsCamera( pos, kl, scale, kl );
					currentAnim.Draw( PigGameObj.scrapDrawVec1, angle, origin, PigGameObj.scrapDrawVec2, color );
				}
				else
				{
					PigGameObj.PrepScrapDrawVecsCamera( pos, kl, scale, kl );
					currentAnim.Draw( PigGameObj.scrapDrawVec1, angle, origin, PigGameObj.scrapDrawVec2, color );

					DrawYellowBall();					
				}
			}
		
			PigGameBase.debugDraw.DrawLine( pos, lt, 0, 1, 0.5f );
			PigGameBase.debugDraw.DrawRect( lt, 10,  10, 0, 0, 1, 0.5f );
		
			drawComplete = true;
		}
	}
	
	/// <summary>
	/// Left empty because Draw places this bug's shadows itself.
	/// </summary>
	override public void DrawShadow()
	{
	}
}
