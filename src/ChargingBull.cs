/*
 * Drives a stationary charging enemy through a state machine. It idles at its spawn point until
 * the nearest player enters a radius set by chargeDist, turns and snorts to aim, then charges
 * straight ahead, breaking breakable objects and stopping when it meets a wall or a player. While
 * charging it records breadcrumb positions in prevPos at a fixed time rate, each in sight of the
 * one before, and later steers back along them in reverse; it takes a straight route home once
 * nothing blocks it and hops over walls met on the way. SetState does each state's entry work and
 * restarts currentStateTime, and Update runs the current state every frame. Collision callbacks
 * from the level (PlayerTestAll, WallTestAll, DamageHit, BallBumped) can switch states at any
 * time.
 */
using UnityEngine;

public sealed class ChargingBull : PillBugBase
{
	/// <summary>
	/// Shared by all bulls. StaticLoad fills it, and LoadContent builds every body and head strip
	/// from it, so StaticLoad needs to run before the first LoadContent.
	/// </summary>
	private static SpriteSheet spriteSheet = null;

	/// <summary>
	/// Read only by InitAnim, which here builds the dotted aim-line animation.
	/// </summary>
	private static SpriteSheet spriteSheet2 = null;

	/// <summary>
	/// One slot per animation index, allocated by the first constructor and shared across
	/// instances. InitAnim writes the dotted line's shared data back into it.
	/// </summary>
	private static SpriteAnimShared[] spriteAnimShared = null;

	/// <summary>
	/// Indices 0–3 are 32-pixel body strips and 4–7 are 64-pixel head strips. ANIMS_MAX_NEW sizes
	/// both the per-instance anims array and the shared array.
	/// </summary>
	protected static int ANIMS_BODY_IDLE = 0;

	protected static int ANIMS_BODY_MOVING = 1;

	protected static int ANIMS_BODY_SNORT = 2;

	protected static int ANIMS_BODY_DIZZY = 3;

	protected static int ANIMS_HEAD_IDLE = 4;

	protected static int ANIMS_HEAD_SNORT = 5;

	protected static int ANIMS_HEAD_CHARGE = 6;

	protected static int ANIMS_HEAD_DIZZY = 7;

	protected static int ANIMS_DOTTED_LINE = 8;

	protected static int ANIMS_MAX_NEW = 9;

	/// <summary>
	/// Applied to scale in LoadContent and Launch. LoadContent also multiplies the 16-unit hit
	/// half-size by it, giving 48.
	/// </summary>
	private static float defaultScale = 3f;

	private static float pushMag = 1f;

	private static float ballMag = 1f;

	/// <summary>
	/// Time thresholds compared with currentStateTime, which grows by the scaled frame step on each
	/// Update.
	/// </summary>
	private static float preChargingTime = 2000f;

	private static float turnToTargetTime = 1000f;

	private static float returnWaitTime = 3000f;

	/// <summary>
	/// Launch resets this to 0.4. With jumpAccZ at -0.0005, a hop peaks near 800 step units at a
	/// height of about 160 and lands near 1600.
	/// </summary>
	private static float jumpSpeedZStart = 0.4f;

	private static float roofZHeight = 60f;

	/// <summary>
	/// Label written before chargeDist in saved level data and shown on its editor button.
	/// </summary>
	private static string[] editorNames = new string[1] { "Charge Distance" };

	/// <summary>
	/// Base animation rate that SetState multiplies per state, for example 20 times for the
	/// charging body.
	/// </summary>
	public float playSpeed = 1f / 12f;

	/// <summary>
	/// Head animation played alongside the body. PlayBullAnims replaces it, Update advances it, and
	/// Draw renders it twice (a dark copy, then the head).
	/// </summary>
	protected SpriteAnim headAnim;

	/// <summary>
	/// State ids held in currentState. Changing them through SetState runs each state's entry work
	/// and restarts currentStateTime at zero.
	/// </summary>
	public const int STATE_IDLE = 0;

	public const int STATE_PRE_CHARGING = 1;

	public const int STATE_CHARGING = 2;

	public const int STATE_RETURNING = 3;

	public const int STATE_HIT_SOMETHING = 4;

	public const int STATE_HIT_PLAYER = 5;

	public const int STATE_HEAD_SHAKE = 6;

	public const int STATE_HOME_RESET = 7;

	public const int STATE_TURN_TO_TARGET = 8;

	public const int STATE_RETURN_WAIT = 9;

	private Vec2 pushVel = new Vec2(0f, 0f);

	/// <summary>
	/// Spawn pose captured by Launch. Entering STATE_IDLE snaps the bull back to it, and
	/// TestReturnHome aims for it.
	/// </summary>
	private float originalAngle;

	private Vec2 originalPos = new Vec2(0f);

	/// <summary>
	/// Time span that scales the breadcrumb schedules. With chargeDistMod at 50, one crumb falls
	/// due every 400 units of charge time.
	/// </summary>
	private const float baseChargeTime = 20000f;

	private float baseChargeLength = 10f;

	private float hitDelayTime = 1000f;

	private float headShakeTime = 1000f;

	/// <summary>
	/// While positive, Update pushes pushObj by pushVel each frame and counts down; at zero pushObj
	/// is cleared.
	/// </summary>
	private int timesPushed;

	private PigGameObj pushObj;

	private const float delayTime = 2000f;

	private DelayTimer angryTimer = new DelayTimer(2000f);

	private DelayTimer chargeUpdateTimer = new DelayTimer(5f);

	/// <summary>
	/// True from the moment the bull first targets a player until it starts returning. While false,
	/// Update keeps achievTimer reset.
	/// </summary>
	private bool countingTimeForAchiev;

	/// <summary>
	/// Is 0 for the first snort and 1 afterwards; it is added to the first snort sound id to pick
	/// the clip.
	/// </summary>
	private int snortCount;

	/// <summary>
	/// Reset to 500 on entering pre-charge and to 1000 after each snort, so a 2000-unit pre-charge
	/// snorts at 500 and 1500.
	/// </summary>
	private DelayTimer snortDirtTimer = new DelayTimer(500f);

	/// <summary>
	/// Fires every 200 units while charging, alternating the dirt side and the stomp sound.
	/// </summary>
	private DelayTimer runningDirtTimer = new DelayTimer(200f);

	private DelayTimer targetTestTimer = new DelayTimer(100f);

	/// <summary>
	/// Runs only while countingTimeForAchiev is set. Its progress is reported as chase seconds when
	/// returning begins.
	/// </summary>
	private DelayTimer achievTimer = new DelayTimer(60000f);

	/// <summary>
	/// Flipped between 1 and -1 before each running dirt spawn, so chunks alternate sides.
	/// </summary>
	private float spawnDirtFlip = 1f;

	private SpriteAnim pullStringAnim;

	private Vec2 pullStringPos = new Vec2();

	/// <summary>
	/// Limits OtherPillbugHit to one damage event per 3000 units.
	/// </summary>
	private DelayTimer pillbugHitTimer = new DelayTimer(3000f);

	public const int MAX_CHARGE_DIST = 100;

	/// <summary>
	/// Number of valid entries in prevPos and the index of the next crumb to write. During a return
	/// it indexes the crumb being steered to, and dropping below zero ends the return.
	/// </summary>
	public int currentChargeDist;

	/// <summary>
	/// Breadcrumb trail of the charge; entry 0 is where the trail was last reset. Launch allocates
	/// these Vec2s before SetState calls set on them.
	/// </summary>
	private Vec2[] prevPos = new Vec2[MAX_CHARGE_DIST];

	/// <summary>
	/// Point the bull aims or steers at. It is lerped toward the player while aiming, and is a
	/// crumb or originalPos while returning.
	/// </summary>
	private Vec2 targetPos = new Vec2(0f);

	/// <summary>
	/// Where the previous charge was aimed; WhooshTest compares new targets against it.
	/// </summary>
	private Vec2 lastChargedPos = new Vec2(0f);

	private PigGameObj targetObj;

	/// <summary>
	/// Degrees per step unit that updatePos adds to or subtracts from its steering target.
	/// </summary>
	private float adjAngle = 0.5f;

	private float chargingTime = 20000f;

	/// <summary>
	/// Distance per step unit moved straight ahead while charging; returning uses a fixed 0.3
	/// instead.
	/// </summary>
	private float chargeSpeed = 0.5f;

	private float jumpSpeedZ;

	private float jumpPosZ;

	private float jumpAccZ = -0.0005f;

	private bool jumpingOverWall;

	public bool currentlyJumping;

	/// <summary>
	/// End of the forward wall probe from PreChargeAimTarget; the dotted aim line is drawn to it.
	/// </summary>
	private Vec2 aimTestHitPoint = new Vec2();

	/// <summary>
	/// Extra head rotation used only by the head-shake wobble. SetState zeroes it when leaving that
	/// state.
	/// </summary>
	private float headAngle;

	private bool stompSound1;

	/// <summary>
	/// Accumulated steering target for updatePos, kept apart from angle so the bull eases toward
	/// it. It is resynced to angle on launch and on entering idle.
	/// </summary>
	private float lastLerpRes;

	/// <summary>
	/// Counts MoveTest calls whose target exactly equals lastChargedPos.
	/// </summary>
	private int whooshCount;

	private const int WHOOSH_MAX = 3;

	/// <summary>
	/// Editor info-box slot and edit function number for chargeDist.
	/// </summary>
	public const int EDITOR_CHARGE_DIST = 8;

	/// <summary>
	/// Editor setting, clamped to 1–100, that gives the detection radius 64 * chargeDist / 5: 640
	/// at the default of 50.
	/// </summary>
	public int chargeDist = 50;

	/// <summary>
	/// Fixed crumb rate used in the charge and return schedules. It does not follow the editor's
	/// chargeDist.
	/// </summary>
	private float chargeDistMod = 50f;

	/// <summary>
	/// Sets collision and sound defaults. LoadContent overwrites the hit half-sizes set here.
	/// </summary>
	public ChargingBull()
	{
		// Each instance gets its own anims array, while the shared-data array is created once for
		// the class.
		anims = new SpriteAnim[ANIMS_MAX_NEW];
		if (spriteAnimShared == null)
		{
			spriteAnimShared = new SpriteAnimShared[ANIMS_MAX_NEW];
		}
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 24f;
		hitHeightHalf = 24f;
		worldType = 8;
		damageOnTouch = false;
		collHitFlags = 49;
		collFlags = 7;
		classType = 136;
		attackDamageType = 292;
		soundMaxDist = 1600f;
		soundFullVolume = 100f;
		soundFullVolumeMod = 1f;
	}

	/// <summary>
	/// Pushes each colliding player away using circle-overlap tests at up to two probe points,
	/// averaging when both touch. The first probe sits 32 units along +x from pos. While charging,
	/// a second probe sits 32 units ahead along angle, and touching it also runs PlayerBumped.
	/// </summary>
	public override void PlayerTestAll(Player[] playerList, int playerListCurr)
	{
		for (int i = 0; i < playerListCurr; i++)
		{
			Player player = playerList[i];
			// Skips players that are null, non-colliding, excluded by CanCheckPlayerColl, or
			// deleted.
			if (player == null || !player.CollOn() || !CanCheckPlayerColl(player) || player.Deleted())
			{
				continue;
			}
			CollHelp.finalCollHit.Reset();
			PigGameObj.pushVec.set(0f);
			normalVec.set(0f);
			int contactCount = 0;
			PigGameObj.scrapVec1.set(32f, 0f);
			PigGameObj.scrapVec1.add(pos);
			PigGameObj.scrapVec1.subtract(player.pos);
			// Overlap means the probe-to-player distance is under the sum of half-widths. A zero
			// offset is skipped because it has no direction to normalize.
			float touchDist = hitWidthHalf + player.hitWidthHalf;
			if (PigGameObj.scrapVec1.length() < touchDist && !PigGameObj.scrapVec1.isZero())
			{
				// Rescales the offset to exactly touchDist. normalVec collects directions that
				// point from the player toward the probe.
				PigGameObj.scrapVec1.normalize();
				PigGameObj.scrapVec1.multiply(touchDist);
				normalVec.add(PigGameObj.scrapVec1);
				PigGameObj.scrapVec1.add(player.pos);
				contactCount++;
				PigGameObj.pushVec.add(PigGameObj.scrapVec1);
			}
			if (currentState == STATE_CHARGING)
			{
				PigGameObj.scrapVec1.set(32f, 0f);
				MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle));
				PigGameObj.scrapVec1.add(pos);
				PigGameObj.scrapVec1.subtract(player.pos);
				touchDist = hitWidthHalf + player.hitWidthHalf;
				if (PigGameObj.scrapVec1.length() < touchDist && !PigGameObj.scrapVec1.isZero())
				{
					// PlayerBumped switches the bull to STATE_HIT_PLAYER, so later players in this
					// loop no longer get the front-probe test.
					PlayerBumped(player);
					PigGameObj.scrapVec1.normalize();
					PigGameObj.scrapVec1.multiply(touchDist);
					normalVec.add(PigGameObj.scrapVec1);
					PigGameObj.scrapVec1.add(player.pos);
					contactCount++;
					PigGameObj.pushVec.add(PigGameObj.scrapVec1);
				}
			}
			if (contactCount <= 0)
			{
				continue;
			}
			// Averages over the touching probes; for example, two contacts halve the summed
			// vectors.
			PigGameObj.pushVec.multiply(1f / (float)contactCount);
			normalVec.multiply(1f / (float)contactCount);
			if (!normalVec.isZero())
			{
				normalVec.normalize();
				// Flipping the sign points the vector from the bull toward the player. Its length
				// is wallHitSpeedBounce plus a random extra multiple of it.
				normalVec.multiply(-(wallHitSpeedBounce + (float)CalnoLioBase.Rand.NextDouble() * wallHitSpeedBounce));
				DamageInfo.staticDamage.Clear();
				DamageInfo.staticDamage.instigator = this;
				DamageInfo.staticDamage.attackDir.set(normalVec);
				DamageInfo.staticDamage.damageAmount = 1;
				DamageInfo.staticDamage.damageType = 32;
				// The constructor and Launch set damageOnTouch to false; in that case the player
				// is only pushed, through the else branch.
				if (damageOnTouch && player.DamageHit(DamageInfo.staticDamage))
				{
					normalVec.normalize();
					// On a damaging hit, the bull itself recoils away from the player and goes
					// dizzy.
					normalVec.multiply(wallHitSpeedBounce + (float)CalnoLioBase.Rand.NextDouble() * wallHitSpeedBounce);
					vel.add(normalVec);
					SetState(STATE_HIT_PLAYER);
				}
				else
				{
					player.AddExternalVelocity(normalVec);
				}
			}
		}
	}

	/// <summary>
	/// Launches three yellowish, partly transparent flash sprites within 50 units of startPos,
	/// growing from scale 2 to 3.
	/// </summary>
	private void FlashEffects(Vec2 startPos)
	{
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(startPos);
		FxInfoPack.staticPack.spawnRangeX = 50f;
		FxInfoPack.staticPack.spawnRangeY = 50f;
		FxInfoPack.staticPack.newIdleAnimIndex = 0;
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.newRed = 1f;
		FxInfoPack.staticPack.newGreen = 1f;
		FxInfoPack.staticPack.newBlue = 0.5f;
		FxInfoPack.staticPack.newAlpha = 0.7f;
		FxInfoPack.staticPack.startScale = 2f;
		FxInfoPack.staticPack.endScale = 3f;
		FlashObj.LaunchGroupSpread(3);
	}

	/// <summary>
	/// Deals one point of type-64 damage to a touching pillbug, at most once per pillbugHitTimer
	/// period. When both sit at exactly the same position, nothing happens and the timer is not
	/// restarted.
	/// </summary>
	public override void OtherPillbugHit(PillBugBase otherPillbug)
	{
		if (!pillbugHitTimer.isReady())
		{
			return;
		}
		lastHitPillBug = otherPillbug;
		PigGameObj.scrapVec1.set(pos);
		PigGameObj.scrapVec1.subtract(otherPillbug.pos);
		if (!PigGameObj.scrapVec1.isZero())
		{
			pillbugHitTimer.reset();
			PigGameObj.scrapVec1.set(pos);
			PigGameObj.scrapVec1.add(otherPillbug.pos);
			PigGameObj.scrapVec1.multiply(0.5f);
			DamageInfo.staticDamage.Clear();
			DamageInfo.staticDamage.instigator = this;
			// attackDir takes whatever normalVec holds from the latest collision or probe work,
			// not the offset computed above.
			DamageInfo.staticDamage.attackDir.set(normalVec);
			DamageInfo.staticDamage.damageAmount = 1;
			DamageInfo.staticDamage.damageType = 64;
			otherPillbug.DamageHit(DamageInfo.staticDamage);
		}
	}

	/// <summary>
	/// Always refuses to be eaten.
	/// </summary>
	public override bool EatenByPig(Player newEaterPlayer)
	{
		return false;
	}

	/// <summary>
	/// Runs entry actions for each state. Every call restarts currentStateTime, even when
	/// re-entering the same state.
	/// </summary>
	public override void SetState(int newState)
	{
		// Leaving the head shake clears its wobble, so the head faces forward again.
		if (currentState == STATE_HEAD_SHAKE)
		{
			headAngle = 0f;
		}
		currentState = newState;
		currentStateTime = 0f;
		switch (newState)
		{
		case STATE_IDLE:
			drawAlways = false;
			// Idle snaps back to the spawn pose and fills every crumb with originalPos, which
			// DrawPrevPos treats as its end marker.
			pos.set(originalPos);
			angle = originalAngle;
			currentChargeDist = 0;
			lastLerpRes = angle;
			for (int j = 0; j < 100; j++)
			{
				prevPos[j].set(originalPos);
			}
			targetPos.set(0f);
			PlayBullAnims(ANIMS_BODY_IDLE, ANIMS_HEAD_IDLE, playSpeed, playSpeed);
			// Starts the trail again with entry 0 at the spawn position and currentChargeDist at
			// 1.
			ResetChargingPositions();
			break;
		case STATE_TURN_TO_TARGET:
			drawAlways = true;
			// Picks the nearest player as the aim target. PreChargeAimTarget reads targetObj every
			// frame in this state and in pre-charge.
			targetPlayer = MidGame.ClosestCurrentPlayer(pos);
			targetObj = targetPlayer;
			// The aim starts 100 units straight ahead, so the lerp in PreChargeAimTarget turns
			// gradually from the current facing.
			targetPos.set(100f, 0f);
			MathHelp.RotateVector(targetPos, MathHelp.toRadians(angle));
			targetPos.add(pos);
			PlayBullAnims(ANIMS_BODY_IDLE, ANIMS_HEAD_IDLE, playSpeed, playSpeed);
			break;
		case STATE_PRE_CHARGING:
			snortCount = 0;
			snortDirtTimer.reset(500f);
			PlayBullAnims(ANIMS_BODY_SNORT, ANIMS_HEAD_SNORT, 2f * playSpeed, 2f * playSpeed);
			break;
		case STATE_CHARGING:
			chargingTime = baseChargeTime;
			PlayBullAnims(ANIMS_BODY_MOVING, ANIMS_HEAD_CHARGE, 20f * playSpeed, playSpeed);
			break;
		case STATE_RETURNING:
			// Steps back to the last recorded crumb: with currentChargeDist at k after a charge,
			// the first target is prevPos[k-1].
			currentChargeDist--;
			targetPos.set(prevPos[currentChargeDist]);
			targetObj = null;
			angle = 180f - angle;
			countingTimeForAchiev = false;
			// achievTimer spans 60000 units and percentDone is multiplied by 60, so a value of 0.5
			// would report 30.
			float chaseSeconds = achievTimer.percentDone() * 60f;
			Debug.Log("Time Chase: " + chaseSeconds);
			if (MidGame.staticMidGame.SinglePlayerNotEditor())
			{
				EventsManager.TriggerStatEvent(EventName.BullChase60Seconds, chaseSeconds);
			}
			PlayBullAnims(ANIMS_BODY_MOVING, ANIMS_HEAD_IDLE, 16f * playSpeed, playSpeed);
			break;
		case STATE_HEAD_SHAKE:
			PlayBullAnims(ANIMS_BODY_DIZZY, ANIMS_HEAD_DIZZY, playSpeed, playSpeed);
			break;
		case STATE_RETURN_WAIT:
			PlayBullAnims(ANIMS_BODY_IDLE, ANIMS_HEAD_IDLE, playSpeed, playSpeed);
			break;
		case STATE_HIT_SOMETHING:
			// The shake and bump sound play if the bull is on screen or in the main campaign; the
			// dizzy sound needs the bull on screen.
			if (this.OnScreen() || MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.MAIN)
			{
				PigGameBase.camera2D.CameraShake(500f, 10f);
				float volumeFromPos = GetVolumeFromPos(MidGame.CurrentPlayer().pos, 300f, 30f);
				PigGameObj.PlaySound(MidGame.BUG_BUMPED_SOUND);
				if (this.OnScreen())
				{
					PigGameObj.PlaySound(MidGame.BULL_DIZZY_SOUND);
				}
			}
			PlayBullAnims(ANIMS_BODY_DIZZY, ANIMS_HEAD_DIZZY, playSpeed, playSpeed);
			break;
		case STATE_HIT_PLAYER:
			if (this.OnScreen())
			{
				PigGameBase.camera2D.CameraShake(500f, 10f);
			}
			PlayBullAnims(ANIMS_BODY_DIZZY, ANIMS_HEAD_DIZZY, playSpeed, playSpeed);
			break;
		// Resets the trail here. Update moves on to idle on the next frame, which also snaps the
		// pose home.
		case STATE_HOME_RESET:
			ResetChargingPositions();
			break;
		}
	}

	/// <summary>
	/// Makes the current position the only crumb and sets the count to one, so the first charge
	/// crumb lands at index 1.
	/// </summary>
	private void ResetChargingPositions()
	{
		currentChargeDist = 0;
		prevPos[currentChargeDist].set(pos);
		currentChargeDist++;
		chargeUpdateTimer.reset();
	}

	/// <summary>
	/// The body plays as the main animation; the head is a separate external animation stored in
	/// headAnim.
	/// </summary>
	public void PlayBullAnims(int bodyAnims, int headAnims, float passedSpeed, float passedSpeedHead)
	{
		PlayAnim(bodyAnims, passedSpeed);
		headAnim = PlayAnimExternal(headAnims, passedSpeedHead);
	}

	/// <summary>
	/// Objects a sight or trail line may pass through: class 135, pillbugs, and breakable objects
	/// other than class 2. BullBreakable also accepts breakable class 2, so those get broken on
	/// contact yet still block sight.
	/// </summary>
	public bool BullCanSeeThrough(PigGameObj testObj)
	{
		return testObj.classType == 135 || testObj.isPillBug() || (testObj.breakable && !(testObj.classType == 2));
	}

	public bool BullBreakable(PigGameObj testObj)
	{
		return testObj.classType == 135 || testObj.isPillBug() || testObj.breakable;
	}

	/// <summary>
	/// Loads each shared sheet once; later calls keep the existing sheets.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		if (spriteSheet2 == null)
		{
			spriteSheet2 = new SpriteSheet("data/playeranims.png");
		}
	}

	/// <summary>
	/// Builds strips from consecutive cells of the level sheet, each starting where the previous
	/// one ended (x advances by length * cellWidth). Body strips use 32-pixel cells on one row and
	/// head strips use 64-pixel cells on the row below. The cell size goes back to 32 at the end,
	/// and Draw passes that size to the shadow call.
	/// </summary>
	public override void LoadContent()
	{
		cellWidth = 32;
		cellHeight = 32;
		int x = 1696;
		int y = 768;
		int length = 1;
		int animIndex = ANIMS_BODY_IDLE;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(x, y), length, animTimePerFrame);
		x += length * cellWidth;
		animIndex = ANIMS_BODY_MOVING;
		length = 3;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(x, y), length, animTimePerFrame);
		x += length * cellWidth;
		animIndex = ANIMS_BODY_SNORT;
		length = 2;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(x, y), length, animTimePerFrame);
		x += length * cellWidth;
		animIndex = ANIMS_BODY_DIZZY;
		length = 1;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(x, y), length, animTimePerFrame);
		cellWidth = 64;
		cellHeight = 64;
		x = 1632;
		y = 800;
		animIndex = ANIMS_HEAD_IDLE;
		length = 2;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(x, y), length, animTimePerFrame);
		x += length * cellWidth;
		animIndex = ANIMS_HEAD_CHARGE;
		length = 1;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(x, y), length, animTimePerFrame);
		x += length * cellWidth;
		animIndex = ANIMS_HEAD_SNORT;
		length = 2;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(x, y), length, animTimePerFrame);
		x += length * cellWidth;
		animIndex = ANIMS_HEAD_DIZZY;
		length = 1;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(x, y), length, animTimePerFrame);
		x += length * cellWidth;
		cellWidth = 32;
		cellHeight = 32;
		int gridEnd = 16;
		// The dotted-line frames come from spriteSheet2 through InitAnim, on a 16 by 16 grid
		// starting at cell (2, 14).
		InitAnim(ANIMS_DOTTED_LINE, newLooping: true, gridEnd, gridEnd, new Point(2, 14), 4);
		pullStringAnim = PlayAnimExternal(ANIMS_DOTTED_LINE, 1f);
		PlayBullAnims(ANIMS_BODY_IDLE, ANIMS_HEAD_IDLE, playSpeed, playSpeed);
		pos.x = 800f;
		pos.y = 800f;
		scale.set(defaultScale);
		origin.set(0.5f);
		// The hit half-size is 16 scaled by defaultScale, giving 48.
		hitWidthHalf = 16f;
		hitHeightHalf = 16f;
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

	/// <summary>
	/// Readies the bull for play at spawnPos facing newAngle. It records the spawn pose, clears the
	/// jump and whoosh state, and allocates the crumb array.
	/// </summary>
	public void Launch(Vec2 spawnPos, float newAngle)
	{
		Spawn();
		oldPos.set(spawnPos);
		pos.set(spawnPos);
		originalPos.set(pos);
		originalAngle = newAngle;
		angle = newAngle;
		lastLerpRes = angle;
		damageOnTouch = false;
		targetObj = null;
		currentlyJumping = false;
		jumpSpeedZ = 0f;
		jumpAccZ = -0.0005f;
		jumpPosZ = 0f;
		jumpSpeedZStart = 0.4f;
		jumpingOverWall = false;
		achievTimer.reset();
		countingTimeForAchiev = false;
		// The collision rect and extents are set from the spawn position before any Update moves
		// the bull.
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		PlayBullAnims(ANIMS_BODY_IDLE, ANIMS_HEAD_IDLE, playSpeed, playSpeed);
		// This allocation has to come before SetState(STATE_IDLE), which calls set on every entry.
		for (int i = 0; i < 100; i++)
		{
			prevPos[i] = new Vec2(0f);
		}
		lastChargedPos.set(0f);
		whooshCount = 0;
		SetState(STATE_IDLE);
		ResetChargingPositions();
		scale.set(defaultScale);
		// In the main campaign, a nest object is launched at the same spot.
		if (MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.MAIN)
		{
			ChargingBullNest.LaunchObj(spawnPos, 0);
		}
	}

	/// <summary>
	/// Creates, loads and registers a bull with the current level. Returns null without launching
	/// if the level rejects the object.
	/// </summary>
	public static ChargingBull LaunchObj(Vec2 spawnPos, float newAngle)
	{
		ChargingBull chargingBull = new ChargingBull();
		chargingBull.LoadContent();
		if (MidGame.CurrentLevel().GetNewPillBugObj(chargingBull) >= 0)
		{
			chargingBull.Launch(spawnPos, newAngle);
			return chargingBull;
		}
		return null;
	}

	/// <summary>
	/// Like the position overload, but first reads the pose and chargeDist from level data, then
	/// launches at the loaded pos and angle.
	/// </summary>
	public static ChargingBull LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		ChargingBull chargingBull = new ChargingBull();
		chargingBull.LoadContent();
		if (MidGame.CurrentLevel().GetNewPillBugObj(chargingBull) >= 0)
		{
			chargingBull.LoadLevelData(scanner, verbose);
			chargingBull.Launch(chargingBull.pos, chargingBull.angle);
			return chargingBull;
		}
		return null;
	}

	/// <summary>
	/// Builds a grid-based animation from spriteSheet2 and stores its shared data back in the
	/// static array for reuse by later instances.
	/// </summary>
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet2, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	/// <summary>
	/// Drops the reference to any object being pushed.
	/// </summary>
	public override void SetDeleted()
	{
		base.SetDeleted();
		pushObj = null;
	}

	/// <summary>
	/// Balls only register a hit while the bull is charging.
	/// </summary>
	public override void BallHit(BallObj otherBallObj)
	{
		if (currentState == STATE_CHARGING)
		{
			base.BallHit(otherBallObj);
		}
	}

	/// <summary>
	/// While charging, switches to STATE_HIT_PLAYER and deals one point of type-4 damage aimed from
	/// the bull toward the player. Returns false in every case.
	/// </summary>
	public override bool PlayerBumped(Player bumpPlayer)
	{
		if (currentState == STATE_CHARGING)
		{
			PigGameObj.scrapVec1.set(bumpPlayer.pos);
			PigGameObj.scrapVec1.subtract(pos);
			PigGameObj.scrapVec1.normalize();
			DamageInfo.staticDamage.Clear();
			DamageInfo.staticDamage.instigator = this;
			DamageInfo.staticDamage.attackDir.set(PigGameObj.scrapVec1);
			DamageInfo.staticDamage.damageAmount = 1;
			DamageInfo.staticDamage.damageType = 4;
			SetState(STATE_HIT_PLAYER);
			bumpPlayer.DamageHit(DamageInfo.staticDamage);
		}
		return false;
	}

	/// <summary>
	/// Reacts only to damage from a damager whose classFlags has bit 0x800 and whose amount is
	/// positive. Such hits stun the bull unless it is already in a hit state, and count as taken.
	/// All other damage is ignored and reported as not taken.
	/// </summary>
	public override bool DamageHit(DamageInfo damageInfo)
	{
		if (damageInfo.damager != null && (damageInfo.damager.classFlags & 0x800) != 0 && damageInfo.damageAmount > 0)
		{
			if (currentState != STATE_HIT_PLAYER && currentState != STATE_HIT_SOMETHING)
			{
				SetState(STATE_HIT_SOMETHING);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Pushes nearby balls away before the base handling. Within 64 units the push is the unit
	/// direction divided by 8 * distance, so a ball 32 away gets about 0.0039 and closer balls get
	/// more.
	/// </summary>
	public override bool BallBumped(BallObj ballObj)
	{
		if (collOn && ballObj.CollOn())
		{
			PigGameObj.scrapVec1.set(ballObj.pos);
			PigGameObj.scrapVec1.subtract(pos);
			float ballDist = PigGameObj.scrapVec1.length();
			PigGameObj.scrapVec1.normalize();
			if (ballDist < 64f)
			{
				PigGameObj.scrapVec1.divide(8f * ballDist);
				ballObj.AddExternalVelocity(PigGameObj.scrapVec1);
			}
		}
		return base.BallBumped(ballObj);
	}

	/// <summary>
	/// Decides whether the nearest player can be charged. The player must be inside radius 64 *
	/// testChargeDist / 5 (640 for 50), the bull must not be jumping, the line of sight must be
	/// clear or cross only see-through objects, and WhooshTest must not trip. Along the way it sets
	/// targetPos to the player's targeting position.
	/// </summary>
	private bool MoveTest(float testChargeDist)
	{
		float detectRadius = 64f * (testChargeDist / 5f);
		PigGameBase.debugDraw.DrawCircle(pos, detectRadius, 1f, 0.3f, 0.3f);
		Player player = MidGame.ClosestCurrentPlayer(pos);
		if (player == null || isJumping())
		{
			return false;
		}
		if (Vec2.distance(player.getTargetingPos(), pos) < detectRadius)
		{
			Player closestPlayer = MidGame.ClosestCurrentPlayer(pos);
			float targetAngle = AngleToObj(closestPlayer.getTargetingPos());
			targetPos.set(closestPlayer.getTargetingPos());
			WhooshResetTest();
			closestPlayer = null;
			// The sight line starts 16 units from pos toward the player and ends at the player's
			// targeting position.
			PigGameObj.scrapVec1.set(16f, 0f);
			MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(targetAngle));
			PigGameObj.lineStartPos.set(pos);
			PigGameObj.lineStartPos.add(PigGameObj.scrapVec1);
			PigGameObj.lineEndPos.set(targetPos);
			// Temporarily widens the collision search to 4194304 (2048 squared) for this long
			// line, then restores 65536 (256 squared). Every long probe in this class does the
			// same.
			LevelObj.MAXCOLLISIONDISTANCESQUARED = 4194304f;
			PigGameObj pigGameObj = MidGame.CurrentLevel().LineHitAllObjsSuper(PigGameObj.lineStartPos, PigGameObj.lineEndPos, collHitFlags, 0, 136, 810, -1, -1, testPlayer: false, testBalls: false, testCeilings: false, this);
			LevelObj.MAXCOLLISIONDISTANCESQUARED = 65536f;
			// A hit on something see-through still counts as a clear view.
			if (pigGameObj != null)
			{
				if (BullCanSeeThrough(pigGameObj) && !WhooshTest())
				{
					return true;
				}
				return false;
			}
		}
		else
		{
			return false;
		}
		// Nothing is in the way, so attack unless this is the repeated-target call that WhooshTest
		// flags.
		if (WhooshTest())
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Counts calls where targetPos exactly equals lastChargedPos and returns true only on the call
	/// that brings the count to WHOOSH_MAX. Later equal calls push it past 3 and return false
	/// again; WhooshResetTest clears the count whenever the target differs.
	/// </summary>
	public bool WhooshTest()
	{
		if (targetPos.equalTo(lastChargedPos))
		{
			whooshCount++;
			if (whooshCount == WHOOSH_MAX)
			{
				return true;
			}
		}
		return false;
	}

	public void WhooshResetTest()
	{
		if (!targetPos.equalTo(lastChargedPos))
		{
			whooshCount = 0;
		}
	}

	/// <summary>
	/// Probes from last frame's position to a point 1.8 hit half-widths ahead (86.4 units at scale
	/// 3) along the facing. The probe is skipped while jumping, so a hop passes over walls.
	/// </summary>
	public override void WallTestAll(PigGameObj[] wallList, int wallListCurr)
	{
		if (isJumping())
		{
			return;
		}
		PigGameObj.lineStartPos.set(oldPos);
		PigGameObj.lineEndPos.set(1.8f * hitWidthHalf, 0f);
		MathHelp.RotateVector(PigGameObj.lineEndPos, MathHelp.toRadians(angle));
		PigGameObj.lineEndPos.add(pos);
		LevelObj.MAXCOLLISIONDISTANCESQUARED = 4194304f;
		PigGameObj pigGameObj = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, collHitFlags, collIgnoreFlags, -1, -1, -1);
		LevelObj.MAXCOLLISIONDISTANCESQUARED = 65536f;
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 0.3f, 0.3f);
		if (pigGameObj != null)
		{
			// If the probe starts inside an object, class 8 objects go on the ignore list instead
			// of being treated as walls.
			if (CollHelp.resultCollHit.startInside)
			{
				PigGameObj insideObj = (PigGameObj)CollHelp.resultCollHit.gameObj;
				if (insideObj.classType == 8)
				{
					AddToIgnoreList(insideObj);
				}
			}
			else
			{
				// While returning, DamageWall starts a jump and does no damage, so the isJumping
				// check below skips the bounce.
				DamageWall(pigGameObj);
				if (brokeBlock)
				{
					// Breaking a block costs 35% of currSpeed. Clearing the flag applies the
					// slowdown once per break.
					float keepSpeedFactor = 0.65f;
					currSpeed *= keepSpeedFactor;
					brokeBlock = false;
				}
				else if (!isJumping())
				{
					HitWallBounce(CollHelp.finalCollHit);
				}
			}
		}
	}

	/// <summary>
	/// A wall stops a charge by stunning the bull; during a return it makes the bull hop instead.
	/// </summary>
	private void WallHitStateCheck()
	{
		if (currentState == STATE_CHARGING)
		{
			SetState(STATE_HIT_SOMETHING);
		}
		else if (currentState == STATE_RETURNING)
		{
			SetToJumping();
		}
	}

	/// <summary>
	/// Handles at most one wall response per frame; later calls in the same frame only restore
	/// oldPos.
	/// </summary>
	public override void HitWallBounce(CollHit collHit)
	{
		if (!hadWallCollision)
		{
			targetTestTimer.reset();
			if (CollHelp.finalCollHit.startInside)
			{
				// Stuck on the first frame with no player collision: roll back, stop, and react
				// through WallHitStateCheck. While still stuck, or after a player collision,
				// position and velocity are simply rolled back.
				if (stuckInsideSameCount == 0 && !hadPlayerCollision)
				{
					stuckInsideSameCount++;
					pos.set(oldPos);
					vel.set(0f);
					WallHitStateCheck();
				}
				else
				{
					pos.set(oldPos);
					vel.set(oldVel);
				}
			}
			else
			{
				// Moves the bull back by the overshoot between the probe tip and the hit point, so
				// the tip ends on the wall surface.
				PigGameObj.pushVec.set(CollHelp.finalCollHit.pos);
				PigGameObj.pushVec.subtract(PigGameObj.lineEndPos);
				pos.add(PigGameObj.pushVec);
				vel.set(0f);
				WallHitStateCheck();
			}
		}
		else
		{
			pos.set(oldPos);
		}
		// Update clears this flag each frame, and a frame without it also resets
		// stuckInsideSameCount.
		hadWallCollision = true;
	}

	/// <summary>
	/// Tells the player it took outside damage and never reports a hit.
	/// </summary>
	public override bool HitPlayerCheck(Player player)
	{
		player.OutsideDamage();
		return false;
	}

	/// <summary>
	/// Skipped at the lowest particle setting. Launches dirt from 30 units to the bull's side,
	/// thrown backward within a 50-degree range: 8 chunks above the SOME setting and 3 otherwise.
	/// </summary>
	public void SpawnDirtChunksSnort()
	{
		if (MidGame.particleOption <= MidGame.PARTICLE_OPTION_LEAST)
		{
			return;
		}
		PigGameObj.scrapVec2.set(pos);
		FxInfoPack.staticPack.Clear();
		PigGameObj.scrapVec1.set(30f, 0f);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle + 90f));
		PigGameObj.scrapVec2.add(PigGameObj.scrapVec1);
		FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec2);
		FxInfoPack.staticPack.spawnRangeX = 10f;
		FxInfoPack.staticPack.spawnRangeY = 10f;
		FxInfoPack.staticPack.speedAdd = 0.3f;
		FxInfoPack.staticPack.speedMin = 0.3f;
		FxInfoPack.staticPack.spinSpeedAdd = 0.5f;
		FxInfoPack.staticPack.spinSpeedMin = 0.5f;
		FxInfoPack.staticPack.decelSpeed = 0.0003f;
		FxInfoPack.staticPack.decelSpeedSpin = 0.0003f;
		FxInfoPack.staticPack.velLaunchAngle = angle + 180f;
		FxInfoPack.staticPack.launchAngleRange = 50f;
		FxInfoPack.staticPack.newIdleAnimIndex = 59;
		FxInfoPack.staticPack.playSpeed = 0.1f;
		FxInfoPack.staticPack.newLoopingAnim = true;
		FxInfoPack.staticPack.randomizeFrame = true;
		FxInfoPack.staticPack.startScale = 3f;
		FxInfoPack.staticPack.endScale = 0f;
		FxInfoPack.staticPack.lifetime = 1000f;
		if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
		{
			FxChunksGeneral.LaunchGroupSpread(8);
		}
		else
		{
			FxChunksGeneral.LaunchGroupSpread(3);
		}
	}

	/// <summary>
	/// Runs only above the SOME particle setting. Launches three slower chunks from 15 units to the
	/// side picked by flipSide (1 or -1 rotates by +90 or -90 degrees), thrown backward.
	/// </summary>
	public void SpawnDirtChunksRunning(float flipSide)
	{
		if (MidGame.particleOption <= MidGame.PARTICLE_OPTION_SOME)
		{
			return;
		}
		PigGameObj.scrapVec2.set(pos);
		FxInfoPack.staticPack.Clear();
		PigGameObj.scrapVec1.set(15f, 0f);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle + flipSide * 90f));
		PigGameObj.scrapVec2.add(PigGameObj.scrapVec1);
		FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec2);
		FxInfoPack.staticPack.spawnRangeX = 10f;
		FxInfoPack.staticPack.spawnRangeY = 10f;
		FxInfoPack.staticPack.speedAdd = 0.05f;
		FxInfoPack.staticPack.speedMin = 0.1f;
		FxInfoPack.staticPack.spinSpeedAdd = 0.05f;
		FxInfoPack.staticPack.spinSpeedMin = 0.05f;
		FxInfoPack.staticPack.decelSpeed = 0.0002f;
		FxInfoPack.staticPack.decelSpeedSpin = 0.0003f;
		FxInfoPack.staticPack.velLaunchAngle = angle + 180f;
		FxInfoPack.staticPack.launchAngleRange = 30f;
		FxInfoPack.staticPack.newIdleAnimIndex = 59;
		FxInfoPack.staticPack.playSpeed = 0.1f;
		FxInfoPack.staticPack.newLoopingAnim = true;
		FxInfoPack.staticPack.randomizeFrame = true;
		FxInfoPack.staticPack.startScale = 2f;
		FxInfoPack.staticPack.endScale = 0f;
		FxInfoPack.staticPack.lifetime = 2000f;
		FxChunksGeneral.LaunchGroupSpread(3);
	}

	/// <summary>
	/// Launches one smoke puff 52 units ahead and 20 units toward the flipSide side, moving out at
	/// 40 degrees off the facing on that side.
	/// </summary>
	public void SpawnSnortSmoke(float flipSide)
	{
		if (MidGame.particleOption <= MidGame.PARTICLE_OPTION_LEAST)
		{
			return;
		}
		PigGameObj.scrapVec2.set(pos);
		FxInfoPack.staticPack.Clear();
		PigGameObj.scrapVec1.set(52f, flipSide * 20f);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle));
		PigGameObj.scrapVec2.add(PigGameObj.scrapVec1);
		FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec2);
		FxInfoPack.staticPack.spawnRangeX = 1f;
		FxInfoPack.staticPack.spawnRangeY = 1f;
		FxInfoPack.staticPack.speedAdd = 0.05f;
		FxInfoPack.staticPack.speedMin = 0.1f;
		FxInfoPack.staticPack.spinSpeedAdd = 0.05f;
		FxInfoPack.staticPack.spinSpeedMin = 0.05f;
		FxInfoPack.staticPack.decelSpeed = 0.0002f;
		FxInfoPack.staticPack.decelSpeedSpin = 0.0003f;
		FxInfoPack.staticPack.velLaunchAngle = angle + flipSide * 40f;
		FxInfoPack.staticPack.launchAngleIsVel = true;
		FxInfoPack.staticPack.newIdleAnimIndex = 60;
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.startScale = 2f;
		FxInfoPack.staticPack.endScale = 3f;
		FxChunksGeneral.LaunchGroupSpread(1);
	}

	/// <summary>
	/// Casts a 4092-unit wall probe along the facing from before this call's turn to place
	/// aimTestHitPoint. It then moves targetPos the fraction targetLerp of the way to targetObj and
	/// turns to face it. At 0.9 the aim nearly snaps to the player each frame. targetObj has to be
	/// set, which SetState(STATE_TURN_TO_TARGET) does.
	/// </summary>
	private void PreChargeAimTarget(float targetLerp)
	{
		float aimLineLength = 4092f;
		PigGameObj.lineStartPos.set(pos);
		PigGameObj.lineEndPos.set(aimLineLength, 0f);
		MathHelp.RotateVector(PigGameObj.lineEndPos, MathHelp.toRadians(angle));
		PigGameObj.lineEndPos.add(pos);
		// Raised to 67108864 (8192 squared) to cover the 4092-unit probe, then restored.
		LevelObj.MAXCOLLISIONDISTANCESQUARED = 67108864f;
		if (MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1, 64, 135, -1, -1) != null)
		{
			aimTestHitPoint.set(CollHelp.finalCollHit.pos);
		}
		else
		{
			aimTestHitPoint.set(PigGameObj.lineEndPos);
		}
		LevelObj.MAXCOLLISIONDISTANCESQUARED = 65536f;
		targetPos.set(MathHelp.Lerp(targetPos.x, targetObj.getTargetingPos().x, targetLerp), MathHelp.Lerp(targetPos.y, targetObj.getTargetingPos().y, targetLerp));
		PigGameObj.scrapVec1.set(targetPos.x - pos.x, targetPos.y - pos.y);
		// If the target sits exactly on the bull there is no direction, so the facing is left as
		// it is.
		if (!PigGameObj.scrapVec1.isZero())
		{
			PigGameObj.scrapVec1.normalize();
			angle = MathHelp.toDegrees(MathHelp.VectorToAng(PigGameObj.scrapVec1));
		}
	}

	public override void Update(FrameTime frameTime)
	{
		// Animations advance even when gameplay is not running, since the early return comes after
		// them.
		base.Update(frameTime);
		headAnim.Update(frameTime);
		float step = frameTime.GetStep() * lm;
		if (!MidGame.staticMidGame.LevelGameplayRunning())
		{
			return;
		}
		if (timesPushed > 0)
		{
			timesPushed--;
			pushObj.AddExternalVelocity(pushVel);
		}
		else
		{
			pushObj = null;
		}
		// Every timer uses this scaled step, so the times in this class are in step units.
		currentStateTime += step;
		angryTimer.update(step);
		chargeUpdateTimer.update(step);
		targetTestTimer.update(step);
		pillbugHitTimer.update(step);
		if (countingTimeForAchiev)
		{
			achievTimer.update(step);
		}
		else
		{
			achievTimer.reset();
		}
		// stuckInsideSameCount resets only after a frame with no wall collision; otherwise the
		// flag is cleared for the coming frame.
		if (!hadWallCollision)
		{
			stuckInsideSameCount = 0;
		}
		else
		{
			hadWallCollision = false;
		}
		hadPlayerCollision = false;
		// oldPos and oldVel stay frozen while stuck, so HitWallBounce keeps rolling back to the
		// last free pose.
		if (stuckInsideSameCount == 0)
		{
			oldPos.set(pos);
			oldVel.set(vel);
		}
		switch (currentState)
		{
		case STATE_IDLE:
			UpdateJump(step);
			if (MoveTest(chargeDist))
			{
				SetState(STATE_TURN_TO_TARGET);
				// Starts the chase clock behind the stat reported when returning begins.
				countingTimeForAchiev = true;
			}
			break;
		case STATE_TURN_TO_TARGET:
			UpdateJump(step);
			// The lerp fraction grows from 0 to 1 over turnToTargetTime, for example 0.5 at 500,
			// easing the aim onto the player.
			PreChargeAimTarget(currentStateTime / turnToTargetTime);
			if (currentStateTime >= turnToTargetTime)
			{
				SetState(STATE_PRE_CHARGING);
			}
			break;
		case STATE_PRE_CHARGING:
			snortDirtTimer.update(step);
			if (snortDirtTimer.isReady())
			{
				SpawnDirtChunksSnort();
				SpawnSnortSmoke(1f);
				SpawnSnortSmoke(-1f);
				snortDirtTimer.reset(1000f);
				float volumeFromCamera = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
				PigGameObj.PlaySound(MidGame.BULL_SNORT_SOUND1 + snortCount, volumeFromCamera);
				if (snortCount < 1)
				{
					snortCount++;
				}
			}
			PreChargeAimTarget(0.9f);
			if (currentStateTime >= preChargingTime)
			{
				// Stores the final aim so a later MoveTest can tell when the same point is
				// targeted again.
				lastChargedPos.set(targetPos);
				SetState(STATE_CHARGING);
			}
			break;
		case STATE_CHARGING:
		{
			// Breaks breakable objects along both flanks ahead; walls are handled separately by
			// WallTestAll.
			TestHitBreakable();
			runningDirtTimer.update(step);
			if (runningDirtTimer.isReady())
			{
				spawnDirtFlip *= -1f;
				SpawnDirtChunksRunning(spawnDirtFlip);
				runningDirtTimer.reset();
				float stompVolume = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
				PigGameObj.PlaySound(stompSound1 ? 351 : 352, stompVolume);
				stompSound1 = !stompSound1;
			}
			// Moves straight along the locked facing at chargeSpeed per step unit, with no
			// steering during the charge.
			PigGameObj.scrapVec1.set(chargeSpeed, 0f);
			MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle));
			pos.add(PigGameObj.scrapVec1.x * step, PigGameObj.scrapVec1.y * step);
			// A crumb is due when time * 50 / 20000 reaches the count, which is one every 400
			// units. It is written only if it can see the previous crumb, and is retried next
			// frame when blocked. Reaching 100 crumbs ends the charge. A stun does not reset the
			// count, so a later charge at count 30 writes its next crumb only at time 12000.
			float crumbsDue = (currentStateTime * chargeDistMod / baseChargeTime);
			if (crumbsDue >= (float)currentChargeDist && TestToPrevPos())
			{
				prevPos[currentChargeDist].set(pos);
				currentChargeDist++;
				if (currentChargeDist == MAX_CHARGE_DIST)
				{
					SetState(STATE_RETURNING);
				}
			}
			break;
		}
		case STATE_RETURNING:
			// Pops the next crumb when 50 - time / 400 has fallen to the remaining count, or when
			// within 32 units of the current target. With 10 left that happens at time 16000
			// unless the bull arrives sooner; with 50 or more left, at first every frame pops one.
			if (((baseChargeTime - currentStateTime) * chargeDistMod / baseChargeTime <= (float)currentChargeDist) || DistToObj(targetPos) <= 32f)
			{
				currentChargeDist--;
				if (currentChargeDist >= 0)
				{
					// When the straight line home is clear, TestReturnHome retargets originalPos
					// and zeroes the count, so the next pop goes below zero and ends the return.
					// No move happens on that frame.
					if (!TestReturnHome())
					{
						targetPos.set(prevPos[currentChargeDist]);
						updatePos(targetPos, step);
						TestHitBreakable();
					}
				}
				else
				{
					// The trail is used up, so enter the reset state, which hands over to idle on
					// the next frame.
					SetState(STATE_HOME_RESET);
				}
			}
			else
			{
				updatePos(targetPos, step);
				TestHitBreakable();
			}
			break;
		case STATE_HOME_RESET:
			SetState(STATE_IDLE);
			break;
		case STATE_HIT_SOMETHING:
			// Only the wall or damage stun runs UpdateStunned; the player-hit stun just waits.
			UpdateStunned(step);
			if (currentStateTime >= hitDelayTime)
			{
				SetState(STATE_HEAD_SHAKE);
			}
			break;
		case STATE_HIT_PLAYER:
			if (currentStateTime >= hitDelayTime)
			{
				SetState(STATE_HEAD_SHAKE);
			}
			break;
		case STATE_HEAD_SHAKE:
		{
			// Wobbles the head by up to 30 degrees. sin(0.05 * t) repeats about every 126 units,
			// roughly eight times in the 1000-unit shake.
			headAngle = 30f * Mathf.Sin(0.05f * currentStateTime);
			if (currentStateTime >= headShakeTime)
			{
				// After a stun the detection radius is doubled (1280 for chargeDist 50); otherwise
				// the bull waits before heading home.
				if (MoveTest(2f * chargeDist))
				{
					SetState(STATE_TURN_TO_TARGET);
					break;
				}
				SetState(STATE_RETURN_WAIT);
				break;
			}
			break;
		}
		case STATE_RETURN_WAIT:
			UpdateJump(step);
			// A player in range cancels the wait; after returnWaitTime the bull starts back along
			// its trail.
			if (MoveTest(chargeDist))
			{
				SetState(STATE_TURN_TO_TARGET);
				break;
			}
			if (currentStateTime >= returnWaitTime)
			{
				SetState(STATE_RETURNING);
			}
			break;
		}
		// Collision extents follow the position set this frame.
		UpdateCollExtents();
	}

	/// <summary>
	/// Debug view of the trail: a 64-unit box at each crumb and a line to the one before it. It
	/// stops at the first later crumb still equal to originalPos, the value idle fills unused
	/// entries with.
	/// </summary>
	public void DrawPrevPos()
	{
		for (int i = 0; i < 100; i++)
		{
			PigGameObj.scrapVec1.set(prevPos[i].x - 32f, prevPos[i].y - 32f);
			PigGameObj.scrapVec2.set(prevPos[i].x + 32f, prevPos[i].y + 32f);
			PigGameBase.debugDraw.DrawRect(PigGameObj.scrapVec1, PigGameObj.scrapVec2, 1f, 0.3f, 1f);
			if (i > 0)
			{
				if (prevPos[i].x == originalPos.x && prevPos[i].y == originalPos.y)
				{
					break;
				}
				PigGameObj.scrapVec1.set(prevPos[i]);
				PigGameObj.scrapVec2.set(prevPos[i - 1]);
				PigGameBase.debugDraw.DrawLine(PigGameObj.scrapVec1, PigGameObj.scrapVec2, 1f, 0.3f, 1f);
			}
		}
	}

	/// <summary>
	/// Debug lines shaped like TestHitBreakable's probes, using fixed offsets of 32 sideways and 64
	/// ahead.
	/// </summary>
	public void DrawTestHitBreakable()
	{
		PigGameObj.scrapVec1.set(0f, -32f);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle));
		PigGameObj.lineStartPos.set(pos);
		PigGameObj.lineStartPos.add(PigGameObj.scrapVec1);
		PigGameObj.scrapVec1.set(64f, -32f);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle));
		PigGameObj.lineEndPos.set(pos);
		PigGameObj.lineEndPos.add(PigGameObj.scrapVec1);
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 0f, 0f);
		PigGameObj.scrapVec1.set(0f, 32f);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle));
		PigGameObj.lineStartPos.set(pos);
		PigGameObj.lineStartPos.add(PigGameObj.scrapVec1);
		PigGameObj.scrapVec1.set(64f, 32f);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle));
		PigGameObj.lineEndPos.set(pos);
		PigGameObj.lineEndPos.add(PigGameObj.scrapVec1);
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 0f, 0f);
	}

	public override bool isJumping()
	{
		return currentlyJumping;
	}

	/// <summary>
	/// Starts a hop only while returning and not already airborne, with upward speed
	/// jumpSpeedZStart; a negative height is clamped to zero first.
	/// </summary>
	private void SetToJumping()
	{
		if (currentState == STATE_RETURNING && !isJumping())
		{
			currentlyJumping = true;
			jumpSpeedZ = jumpSpeedZStart;
			if (jumpPosZ < 0f)
			{
				jumpPosZ = 0f;
			}
		}
	}

	/// <summary>
	/// True while turning, snorting or charging; Draw shows the aim line only then.
	/// </summary>
	private bool InAttackStates()
	{
		if (currentState != STATE_TURN_TO_TARGET && currentState != STATE_CHARGING)
		{
			return currentState == STATE_PRE_CHARGING;
		}
		return true;
	}

	/// <summary>
	/// Only plays the barf hit effect; the state does not change.
	/// </summary>
	public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
	{
		HitByBarfMakeFX();
	}

	/// <summary>
	/// Reads CollHelp.finalCollHit. Class 8 objects are ignored from then on; other objects that
	/// are not class 90 and lack collFlags bit 8 are treated as bumped by this bull.
	/// </summary>
	public override void TestWallsStartInside()
	{
		PigGameObj pigGameObj = (PigGameObj)CollHelp.finalCollHit.gameObj;
		if (pigGameObj.classType == 8)
		{
			AddToIgnoreList(pigGameObj);
		}
		else if (pigGameObj.classType != 90 && (pigGameObj.collFlags & 8) == 0)
		{
			pigGameObj.BallBumped(this);
		}
	}

	/// <summary>
	/// While returning, the bull hops instead of doing damage and reports no damage; otherwise the
	/// base handling applies.
	/// </summary>
	public override bool DamageWall(PigGameObj hitBlock)
	{
		if (currentState == STATE_RETURNING)
		{
			SetToJumping();
			return false;
		}
		return base.DamageWall(hitBlock);
	}

	/// <summary>
	/// Casts two parallel probes along the left and right flanks, each from half a blockSizeDouble
	/// to the side of pos to one blockSizeDouble ahead. Breakable hits are damaged with normalVec
	/// set to that probe's rotated end offset. Returns false if either probe hits something not
	/// breakable, otherwise true.
	/// </summary>
	public bool TestHitBreakable()
	{
		bool result = true;
		PigGameObj pigGameObj = null;
		float probeStartX = 0f;
		float probeEndX = PigGameObj.blockSizeDouble;
		float probeStartSide = 0.5f * PigGameObj.blockSizeDouble;
		float probeEndSide = 0.5f * PigGameObj.blockSizeDouble;
		int mask = 136;
		int classTypeIgnore2 = 810;
		int ignoreFlag = -1;
		bool checkBallDoors = false;
		PigGameObj.scrapVec1.set(probeStartX, 0f - probeStartSide);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle));
		PigGameObj.lineStartPos.set(pos);
		PigGameObj.lineStartPos.add(PigGameObj.scrapVec1);
		PigGameObj.scrapVec1.set(probeEndX, 0f - probeEndSide);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle));
		PigGameObj.lineEndPos.set(pos);
		PigGameObj.lineEndPos.add(PigGameObj.scrapVec1);
		LevelObj.MAXCOLLISIONDISTANCESQUARED = 4194304f;
		// The left probe passes null as the ignored object; the right probe passes this.
		pigGameObj = MidGame.CurrentLevel().LineHitAllObjsSuper(PigGameObj.lineStartPos, PigGameObj.lineEndPos, collHitFlags, 0, mask, classTypeIgnore2, ignoreFlag, -1, testPlayer: false, testBalls: checkBallDoors, testCeilings: false, null);
		LevelObj.MAXCOLLISIONDISTANCESQUARED = 65536f;
		if (pigGameObj != null)
		{
			if (BullBreakable(pigGameObj))
			{
				normalVec.set(PigGameObj.scrapVec1);
				DamageWall(pigGameObj);
			}
			else
			{
				result = false;
			}
		}
		pigGameObj = null;
		PigGameObj.scrapVec1.set(probeStartX, probeStartSide);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle));
		PigGameObj.lineStartPos.set(pos);
		PigGameObj.lineStartPos.add(PigGameObj.scrapVec1);
		PigGameObj.scrapVec1.set(probeEndX, probeEndSide);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle));
		PigGameObj.lineEndPos.set(pos);
		PigGameObj.lineEndPos.add(PigGameObj.scrapVec1);
		LevelObj.MAXCOLLISIONDISTANCESQUARED = 4194304f;
		pigGameObj = MidGame.CurrentLevel().LineHitAllObjsSuper(PigGameObj.lineStartPos, PigGameObj.lineEndPos, collHitFlags, 0, mask, classTypeIgnore2, ignoreFlag, -1, testPlayer: false, testBalls: checkBallDoors, testCeilings: false, this);
		LevelObj.MAXCOLLISIONDISTANCESQUARED = 65536f;
		if (pigGameObj != null)
		{
			if (BullBreakable(pigGameObj))
			{
				normalVec.set(PigGameObj.scrapVec1);
				DamageWall(pigGameObj);
			}
			else
			{
				result = false;
			}
		}
		return result;
	}

	/// <summary>
	/// Tests a straight line from pos to originalPos. Only a line with no hit at all, since
	/// see-through objects also block here, switches to the direct route home.
	/// </summary>
	public bool TestReturnHome()
	{
		bool result = false;
		PigGameObj pigGameObj = null;
		PigGameObj.lineStartPos.set(pos);
		PigGameObj.lineEndPos.set(originalPos);
		LevelObj.MAXCOLLISIONDISTANCESQUARED = 4194304f;
		pigGameObj = MidGame.CurrentLevel().LineHitAllObjsSuper(PigGameObj.lineStartPos, PigGameObj.lineEndPos, collHitFlags, 0, 136, 810, -1, -1, testPlayer: false, testBalls: false, testCeilings: false, this);
		LevelObj.MAXCOLLISIONDISTANCESQUARED = 65536f;
		if (pigGameObj == null)
		{
			targetPos.set(originalPos);
			currentChargeDist = 0;
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Steers toward targetIn, moves 0.3 per step unit, and advances any hop. The z of
	/// cross(toTarget, facing) gives the turn side: facing (1,0) with target (0,1) gives -1, so the
	/// steering target rises by adjAngle * timestep (8 degrees at step 16) and angle eases 10%
	/// toward it. Exactly aligned or opposite gives zero, so no turn.
	/// </summary>
	public void updatePos(Vec2 targetIn, float timestep)
	{
		PigGameBase.debugDraw.DrawLine(pos, targetIn, 1f, 0.3f, 1f);
		DrawPrevPos();
		PigGameObj.scrapVec1.set(targetIn.x - pos.x, targetIn.y - pos.y);
		PigGameObj.scrapVec1.normalize();
		PigGameObj.scrapVec2.set(Mathf.Cos(MathHelp.toRadians(angle)), Mathf.Sin(MathHelp.toRadians(angle)));
		PigGameObj.scrapVec3A.Set(PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, 0f);
		PigGameObj.scrapVec3B.Set(PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y, 0f);
		PigGameObj.scrapVec3C = Vector3.Cross(PigGameObj.scrapVec3A, PigGameObj.scrapVec3B);
		if (PigGameObj.scrapVec3C.z > 0f)
		{
			float lerpTarget = lastLerpRes - adjAngle * timestep;
			angle = MathHelp.Lerp(angle, lerpTarget, 0.1f);
			lastLerpRes = lerpTarget;
		}
		else if (PigGameObj.scrapVec3C.z < 0f)
		{
			float lerpTarget = lastLerpRes + adjAngle * timestep;
			angle = MathHelp.Lerp(angle, lerpTarget, 0.1f);
			lastLerpRes = lerpTarget;
		}
		PigGameObj.scrapVec1.set(0.3f, 0f);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle));
		pos.add(PigGameObj.scrapVec1.x * timestep, PigGameObj.scrapVec1.y * timestep);
		UpdateJump(timestep);
	}

	/// <summary>
	/// Integrates hop height with constant downward acceleration; dropping below zero lands the
	/// bull at height zero.
	/// </summary>
	private void UpdateJump(float timestep)
	{
		if (isJumping())
		{
			jumpSpeedZ += jumpAccZ * timestep;
			jumpPosZ += jumpSpeedZ * timestep;
			if (jumpPosZ < 0f)
			{
				jumpPosZ = 0f;
				currentlyJumping = false;
			}
		}
	}

	/// <summary>
	/// True when the line from pos to the newest crumb is clear or crosses only see-through
	/// objects, so each recorded crumb can see the one before it. With no crumbs yet, it tests
	/// against entry 0.
	/// </summary>
	public bool TestToPrevPos()
	{
		bool result = true;
		PigGameObj pigGameObj = null;
		PigGameObj.lineStartPos.set(pos);
		PigGameObj.lineEndPos.set(prevPos[currentChargeDist]);
		if (currentChargeDist > 0)
		{
			PigGameObj.lineEndPos.set(prevPos[currentChargeDist - 1]);
		}
		LevelObj.MAXCOLLISIONDISTANCESQUARED = 4194304f;
		pigGameObj = MidGame.CurrentLevel().LineHitAllObjsSuper(PigGameObj.lineStartPos, PigGameObj.lineEndPos, collHitFlags, 0, 136, 810, -1, -1, testPlayer: false, testBalls: false, testCeilings: false, this);
		LevelObj.MAXCOLLISIONDISTANCESQUARED = 65536f;
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 0f, 0f);
		if (pigGameObj != null)
		{
			if (BullCanSeeThrough(pigGameObj))
			{
				result = true;
			}
			else
			{
				result = false;
			}
		}
		return result;
	}

	/// <summary>
	/// Draws dashes every 32 units, walking back from one spacing short of endPos. The loop from 3
	/// draws dashCount - 2 dashes, so a 320-unit line gets 8, the nearest 64 units from startPos.
	/// Aiming states draw thin, half-transparent orange dashes; charging draws thicker, more opaque
	/// red ones.
	/// </summary>
	public void DrawDottedLine(Vec2 startPos, Vec2 endPos)
	{
		pullStringAnim.Update(MidGame.staticMidGame.frameTime);
		pullStringAnim.ClampFrameNum();
		DottedLine.scrapV1.set(endPos);
		DottedLine.scrapV1.subtract(startPos);
		float lineLength = DottedLine.scrapV1.length();
		float lineAngle = MathHelp.VectorToAng(DottedLine.scrapV1);
		if (!DottedLine.scrapV1.isZero())
		{
			pullStringPos.set(endPos);
			float dashSpacing = 32f;
			int dashCount = (int)(lineLength / dashSpacing);
			DottedLine.scrapV1.normalize();
			DottedLine.scrapV1.multiply(dashSpacing);
			pullStringPos.subtract(DottedLine.scrapV1);
			// Recomputed in degrees for drawing; the earlier value was in radians, as passed to
			// toDegrees here.
			lineAngle = MathHelp.toDegrees(MathHelp.VectorToAng(DottedLine.scrapV1));
			float green = 0f;
			float dashAlpha = 0.9f;
			// currentState <= STATE_PRE_CHARGING covers idle and pre-charge.
			if (currentState <= STATE_PRE_CHARGING || currentState == STATE_TURN_TO_TARGET)
			{
				green = 0.5f;
				dashAlpha = 0.5f;
			}
			for (int i = 3; i < dashCount + 1; i++)
			{
				float y = 2f;
				y = ((currentState <= STATE_PRE_CHARGING || currentState == STATE_TURN_TO_TARGET) ? 2f : 3.5f);
				PigGameObj.scrapDrawVec2.set(2f, y);
				pullStringAnim.Draw(pullStringPos, lineAngle, origin, PigGameObj.scrapDrawVec2, 1f, green, 0f, dashAlpha, 0);
				pullStringPos.subtract(DottedLine.scrapV1);
			}
		}
	}

	/// <summary>
	/// Draws once per frame under drawComplete. Order: the aim line, the camera shadow, the body
	/// 6.4 units behind pos, a dark head copy 16 units ahead at shadowAlpha, then the head 32 units
	/// ahead. All are lifted by jumpPosZ, and the head is turned by headAngle.
	/// </summary>
	public override void Draw()
	{
		if (!drawComplete)
		{
			if (InAttackStates())
			{
				DrawDottedLine(pos, aimTestHitPoint);
			}
			float partOffset = 32f;
			currentAnim.ClampFrameNum();
			DrawSpriteAnimCameraShadow(currentAnim, 0, PigGameObj.shadowOfsHigh, cellWidth, cellHeight);
			PigGameObj.scrapDrawVec3.set((0f - partOffset) * 0.2f, 0f);
			MathHelp.RotateVector(PigGameObj.scrapDrawVec3, MathHelp.toRadians(angle));
			PigGameObj.scrapDrawVec3.add(pos);
			PigGameObj.PrepScrapDrawVecsCamera(PigGameObj.scrapDrawVec3, jumpPosZ, scale, jumpPosZ);
			currentAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, PigGameObj.scrapDrawVec2, color, 0);
			PigGameObj.scrapDrawVec3.set(0.5f * partOffset, 0f);
			MathHelp.RotateVector(PigGameObj.scrapDrawVec3, MathHelp.toRadians(angle));
			PigGameObj.PrepScrapDrawVecsCamera(pos, jumpPosZ, scale, jumpPosZ);
			PigGameObj.scrapDrawVec1.add(PigGameObj.scrapDrawVec3);
			headAnim.Draw(PigGameObj.scrapDrawVec1, angle + headAngle, origin, PigGameObj.scrapDrawVec2, 0f, 0f, 0f, PigGameObj.shadowAlpha, 0);
			PigGameObj.scrapDrawVec1.set(partOffset, 0f);
			MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(angle));
			PigGameObj.scrapDrawVec1.add(pos);
			PigGameObj.PrepScrapDrawVecsCamera(PigGameObj.scrapDrawVec1, jumpPosZ, scale, jumpPosZ);
			headAnim.Draw(PigGameObj.scrapDrawVec1, angle + headAngle, origin, PigGameObj.scrapDrawVec2, color, 0);
			drawComplete = true;
		}
	}

	public override void EditorDraw()
	{
		base.EditorDraw();
		// Shows the idle detection radius with the same formula as MoveTest.
		PigGameBase.debugDraw.DrawCircle(pos, 64f * ((float)chargeDist / 5f), 1f, 0.3f, 0.3f);
	}

	/// <summary>
	/// Appends the label and chargeDist after the base data; LoadLevelData reads them back in the
	/// same order.
	/// </summary>
	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int nameIndex = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, chargeDist);
		nameIndex++;
		return saveStr;
	}

	/// <summary>
	/// Mirrors SaveEditorData: base fields, then the optional label, then chargeDist.
	/// </summary>
	public override void LoadLevelData(System.IO.StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		PigGameObj.LoadVerbose(scanner, verbose);
		chargeDist = PigGameObj.LoadInt(scanner);
	}

	/// <summary>
	/// Adds one integer button for chargeDist at the running infoIndex and advances it.
	/// </summary>
	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int nameIndex = 0;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		PigGameObj.infoIndex++;
		return infoButtons;
	}

	/// <summary>
	/// Reads slot EDITOR_CHARGE_DIST directly, the same number InfoBoxEditValueExtra switches on,
	/// so the populated button has to land at that slot.
	/// </summary>
	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_CHARGE_DIST], chargeDist);
	}

	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		switch (functionNumber)
		{
		case EDITOR_CHARGE_DIST:
			chargeDist = inputButton.GetInt();
			// Keeps the charge distance between 1 and 100, which also keeps the detection radius
			// positive.
			if (chargeDist < 1)
			{
				chargeDist = 1;
				PigGameObj.updateInfoButton = true;
			}
			if (chargeDist > 100)
			{
				chargeDist = 100;
				PigGameObj.updateInfoButton = true;
			}
			break;
		}
	}

	/// <summary>
	/// Copies the base state and chargeDist; the cast requires src to be a ChargingBull.
	/// </summary>
	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		ChargingBull chargingBull = (ChargingBull)src;
		chargeDist = chargingBull.chargeDist;
	}
}
