/*
 * Runs an enemy crawler that lunges toward a nearby player or a random nearby point, bounces off
 * walls, and gets knocked airborne, stunned or barfed on. Instances come from two fixed pools of
 * 100, one for gameplay and one for the editor, which StaticLoad fills and LaunchObj recycles.
 * Each frame, Update moves the object by its velocity and runs a state machine. SetState does
 * one-time setup when a state starts, and the collision callbacks (HitWallBounce, PlayerTestAll,
 * DamageHit, BallHit) push it into new states. Height above the floor is tracked separately in kl,
 * with kj as its rate and kk as its acceleration, while the object is in the air.
 */
using UnityEngine;
using System.IO;

public sealed class CentiWorm : PillBugBase
{
	/// <summary>
	/// Time limits compared against currentStateTime, which grows by the scaled frame step in
	/// Update.
	/// </summary>
	private static float playerHitTime = 1000f;

	private static float stunnedTime = 5000f;

	private static float barfedOnTime = 3500f;

	private static float cleaningTime = 3000f;

	private static float accelDrive = 0.0003f;

	private static float accelAttack = 0.0009f;

	private static float defaultScale = 2f;

	/// <summary>
	/// Players closer than findPlayerDist become the target, and a locked target is kept until it
	/// is farther than findPlayerDistContinued. The gap between the two gives hysteresis, so the
	/// worm does not flicker between targets at the edge.
	/// </summary>
	private static float attackTargetRange = 64f;

	private static float findPlayerDist = 350f;

	private static float findPlayerDistContinued = 700f;

	private static float longTurnCheck = 700f;

	private static float acc = 0.0004f;

	/// <summary>
	/// Extra distance added past the target so each lunge carries through the target instead of
	/// stopping on it.
	/// </summary>
	private static float drivePastDist = 128f;

	public float playSpeed = 1f;

	/// <summary>
	/// Player contact only does damage while this timer is still running. It restarts on each entry
	/// to STATE_IDLE_STRETCH, which is the lunge.
	/// </summary>
	private DelayTimer damagePlayerTimer = new DelayTimer(900f);

	private DelayTimer sparkTimer = new DelayTimer(60f);

	private float decelMag = 0.001f;

	private Vec2 pushVec = new Vec2();

	private Vec2 aimDir = new Vec2();

	private float sparkRadius = 32f;

	private float fireOfs = 40f;

	/// <summary>
	/// Last wall or bug contact. lastPosHit starts far away in Launch, so the first hit never
	/// counts as a repeat.
	/// </summary>
	private Vec2 lastNormalHit = new Vec2();

	private Vec2 lastPosHit = new Vec2(0f);

	private Vec2 possibleTargetPos = new Vec2();

	/// <summary>
	/// Squared radius of 100 units within which a new wall hit counts as a repeat of the previous
	/// one.
	/// </summary>
	private float lastPosHitDistSquared = 10000f;

	private float turnTime = 1000f;

	private DelayTimer targetTestTimer = new DelayTimer(500f);

	private DelayTimer canAttackTimer = new DelayTimer(5000f);

	private DelayTimer playerAcquiredTimer = new DelayTimer(3000f);

	private DelayTimer lookForTurnTimer = new DelayTimer(CentiWorm.longTurnCheck);

	private DelayTimer pillbugHitTimer = new DelayTimer(3000f);

	private float currSpeed;

	private float aimAngle;

	private int hitChanceSeekNewTarget;

	private bool playerIsTarget;

	private bool takesNextTurn;

	private bool boostStunned;

	private DelayTimer cleaningFxTimer = new DelayTimer(200f);

	private DelayTimer jiggleTimer = new DelayTimer(3000f);

	private DelayTimer soundTimer = new DelayTimer(200f);

	/// <summary>
	/// The hit radius drops to the small value on a wall hit, then grows back to the big value over
	/// hitWidthSmallTimer.
	/// </summary>
	private float hitWidthHalfBig = 40f;

	private float hitWidthHalfSmall = 20f;

	private DelayTimer hitWidthSmallTimer = new DelayTimer(1000f);

	private static SpriteSheet spriteSheet = null;

	private static SpriteAnimShared[] spriteAnimShared = null;

	/// <summary>
	/// Indexes into anims. ANIMS_MAX is the slot count the constructor allocates.
	/// </summary>
	private const int ANIMS_CRAWL_LONG = 0;

	private const int ANIMS_CRAWL_SHORT = 1;

	private const int ANIMS_WRITHE = 2;

	private const int ANIMS_JUMP = 3;

	private const int ANIMS_BARFED_ON = 4;

	private const int ANIMS_CLEAN_SHAKE = 5;

	private const int ANIMS_PRE_BITE = 6;

	private const int ANIMS_KNOCKED_UP = 7;

	private const int ANIMS_MAX = 8;

	/// <summary>
	/// States used only by this class. They form the crawl cycle: squish (aim), pre-bite (freeze),
	/// then stretch (lunge).
	/// </summary>
	public const int STATE_IDLE_STRETCH = 450;

	public const int STATE_IDLE_PRE_BITE = 452;

	public const int STATE_IDLE_SQUISH = 453;

	public const int objMax = 100;

	/// <summary>
	/// Points at whichever pool was used last. StaticLoad leaves it on the editor pool, and each
	/// LaunchObj call re-points it.
	/// </summary>
	private static CentiWorm[] objList;

	private static CentiWorm[] objListGame;

	private static CentiWorm[] objListEditor;

	/// <summary>
	/// Sets collision radius, bounce and flight tuning. The hit radius starts at the big value.
	/// </summary>
	public CentiWorm()
	{
		base.classType = 160;
		this.soundMaxDist = 1000f;
		this.anims = new SpriteAnim[8];
		spriteAnimShared = new SpriteAnimShared[8];
		this.cellWidth = 48;
		this.cellHeight = 48;
		this.hitWidthHalf = this.hitWidthHalfBig;
		this.hitHeightHalf = this.hitWidthHalfBig;
		this.hitWidthSquared = this.hitWidthHalf * this.hitWidthHalf;
		base.worldType = 1;
		base.suctionBallMag = 0f;
		this.flySpeed = 0.5f;
		this.wallHitSpeedBounce = 0.25f;
		this.ballThrowSpeedBase = 0.15f;
		this.ballThrowSpeedAdd = 0.15f;
		base.collIgnoreFlags = 0;
	}

	/// <summary>
	/// Both airborne states count as jumping, so WallTestAll uses the in-air wall test for
	/// knock-ups too.
	/// </summary>
	public override bool isJumping()
	{
		return this.currentState == STATE_JUMPING || this.currentState == STATE_KNOCKED_UP;
	}

	public override void SetState(int newState)
	{
		// Re-entering the current state does nothing, so entry setup such as timer resets runs
		// only on a real change. base.SetState runs first so that the switch sees the new state.
		if (this.currentState != newState)
		{
			base.SetState(newState);
			switch (this.currentState)
			{
			case STATE_IDLE_STRETCH:
				this.PlayAnim(0, 1f);
				// Restarting the damage timer here opens the short window in which touching the
				// player hurts it. See PlayerTestAll.
				this.damagePlayerTimer.reset();
				break;
			case STATE_IDLE_PRE_BITE:
				this.PlayAnim(6, 1f);
				break;
			case STATE_IDLE_SQUISH:
			{
				// Picks a wander point ahead of the facing direction: 240 units along angle, plus
				// a random offset up to 250, measured from pos. Update falls back to this point
				// when no player is in range.
				float distTest = 250f;
				MathHelp.AngToVector(this.angle, PigGameObj.scrapVec1);
				PigGameObj.scrapVec1.multiply(distTest - 10f);
				MathHelp.RandVector2(this.possibleTargetPos, CalnoLioBase.Rand, distTest);
				this.possibleTargetPos.add(PigGameObj.scrapVec1);
				this.possibleTargetPos.add(this.pos);
				this.PlayAnim(1, 1f);
				break;
			}
			case STATE_LEDGE_TEETER:
				// Collision stays off while the worm slides off the ledge, so walls do not stop
				// the fall.
				this.CollOn(false);
				this.vel.set(0f);
				break;
			case STATE_LEDGE_FALL:
				this.CollOn(false);
				// Drifts slowly toward lt, which OnTopWallTestAll placed ahead of the motion that
				// carried the worm off the wall.
				this.vel.set(this.lt);
				this.vel.subtract(this.pos);
				this.vel.normalize();
				this.vel.multiply(0.025f);
				break;
			case STATE_KNOCKED_UP:
				this.StartSquishInX(1f, 0.5f);
				this.ClearJumpTarget();
				// Starts the height arc. kk is vertical acceleration, kj vertical speed and kl
				// height. A negative height is clamped to 0 so the arc starts from the floor.
				this.kk = BallObj.jumpAccZKnockedUp;
				this.onTopWall = false;
				this.kj = BallObj.jumpSpeedZStart;
				if (this.kl < 0f)
				{
					this.kl = 0f;
				}
				this.CollOn(false);
				PillBugBase.FlashEffects(this.pos);
				MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 1f);
				this.SparksShower(PigGameObj.scrapVec1, this.pos);
				if (this.OnScreen())
				{
					PigGameObj.PlaySoundRand(MidGame.BUG_TRIP1_SOUND, 2);
				}
				this.PlayAnim(7, this.playSpeed);
				break;
			case STATE_FLOATING_IN_SPACE:
				this.StartSquishInX(1f, 0.5f);
				this.ClearJumpTarget();
				this.onTopWall = false;
				// Collision stays on here, unlike the jump states, so the slow random drift still
				// bounces off walls.
				this.CollOn(true);
				MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 0.1f);
				this.vel.set(PigGameObj.scrapVec1);
				PillBugBase.FlashEffects(this.pos);
				MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 1f);
				this.SparksShower(PigGameObj.scrapVec1, this.pos);
				if (this.OnScreen())
				{
					PigGameObj.PlaySound(MidGame.DRILLER_HIT1_SOUND);
				}
				this.PlayAnim(7, 0.3f * this.playSpeed);
				break;
			case STATE_JUMPING:
			{
				this.StartSquishInX(1f, 0.5f);
				// Keeps the current direction but sets speed to the shared launch speed. A zero
				// velocity gives no useful direction here.
				this.vel.normalize();
				this.vel.multiply(BallObj.initialFlySpeed);
				this.StartSquishInX(1f, 0.5f);
				this.ClearJumpTarget();
				this.kk = BallObj.jumpAccZKnockedUp;
				this.onTopWall = false;
				this.kj = BallObj.jumpSpeedZStart;
				if (this.kl < 0f)
				{
					this.kl = 0f;
				}
				this.CollOn(false);
				float vol = this.GetVolumeFromPos(MidGame.CurrentPlayer().pos, 400f, 30f);
				if (this.OnScreen())
				{
					PigGameObj.PlaySound(MidGame.BALL_JUMP_SOUND1, vol);
				}
				this.PlayAnim(3, this.playSpeed);
				break;
			}
			case STATE_STUNNED:
				this.StartSquishInX(1f, 0.5f);
				PillBugBase.FlashEffects(this.pos);
				PigGameObj.scrapVec1.set(1f, 0f);
				this.SparksShower(PigGameObj.scrapVec1, this.pos);
				this.PlayAnim(2, this.playSpeed);
				break;
			case STATE_TRAUMATIZED:
				this.MakeDrippingBarf();
				this.PlayAnim(4, this.playSpeed);
				this.vel.set(0f);
				break;
			case STATE_CLEANING:
				this.cleaningFxTimer.reset();
				this.PlayAnim(5, this.playSpeed);
				this.vel.set(0f);
				break;
			case STATE_PLAYER_HIT:
			{
				this.vel.set(0f);
				// Coin flip for takesNextTurn, plus a restart of the turn timer. canAttackTimer
				// also restarts, which delays the next attack.
				this.takesNextTurn = ((double)CalnoLioBase.Rand.NextDouble() > 0.5);
				this.lookForTurnTimer.reset(CentiWorm.longTurnCheck);
				this.canAttackTimer.reset();
				break;
			}
			case STATE_WALL_HIT_WAIT:
			{
				this.vel.set(0f);
				this.takesNextTurn = ((double)CalnoLioBase.Rand.NextDouble() > 0.5);
				this.lookForTurnTimer.reset(CentiWorm.longTurnCheck);
				break;
			}
			}
			// Recomputed after every state change from aimDir, which Launch sets to +X.
			this.aimAngle = MathHelp.VectorToAng(this.aimDir);
		}
	}

	public static void StaticLoad()
	{
		// The sheet and pools are built only on the first call. Later calls only mark every pooled
		// object deleted so both pools are free again.
		if (CentiWorm.spriteSheet == null)
		{
			CentiWorm.spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		if (CentiWorm.objListGame == null)
		{
			CentiWorm.objListGame = new CentiWorm[100];
			for (int i = 0; i < CentiWorm.objListGame.Length; i++)
			{
				CentiWorm.objListGame[i] = new CentiWorm();
				CentiWorm.objListGame[i].LoadContent();
			}
			CentiWorm.objListEditor = new CentiWorm[100];
			for (int j = 0; j < CentiWorm.objListEditor.Length; j++)
			{
				CentiWorm.objListEditor[j] = new CentiWorm();
				CentiWorm.objListEditor[j].LoadContent();
			}
		}
		// Marking both pools deleted resets every state to STATE_DELETED through SetDeleted.
		CentiWorm.objList = CentiWorm.objListGame;
		for (int k = 0; k < CentiWorm.objList.Length; k++)
		{
			CentiWorm.objList[k].SetDeleted();
		}
		CentiWorm.objList = CentiWorm.objListEditor;
		for (int l = 0; l < CentiWorm.objList.Length; l++)
		{
			CentiWorm.objList[l].SetDeleted();
		}
	}

	public override void LoadContent()
	{
		// The SpriteAnim constructor reads cellWidth and cellHeight as they are at call time, so
		// each animation sets its own cell size first. Writhe, jump and knocked-up use 48x32
		// cells, crawl long 80x32, crawl short 64x32, and clean shake 48x48.
		this.cellWidth = 48;
		this.cellHeight = 32;
		int animIndex = 2;
		this.anims[animIndex] = new SpriteAnim(CentiWorm.spriteAnimShared[animIndex], animIndex, true, CentiWorm.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(704, 1344), 2, this.animTimePerFrame);
		animIndex = 3;
		this.cellWidth = 48;
		this.cellHeight = 32;
		this.anims[animIndex] = new SpriteAnim(CentiWorm.spriteAnimShared[animIndex], animIndex, true, CentiWorm.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(656, 1344), 1, this.animTimePerFrame);
		animIndex = 7;
		this.cellWidth = 48;
		this.cellHeight = 32;
		this.anims[animIndex] = new SpriteAnim(CentiWorm.spriteAnimShared[animIndex], animIndex, true, CentiWorm.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(752, 1344), 1, this.animTimePerFrame);
		this.cellWidth = 80;
		animIndex = 0;
		this.anims[animIndex] = new SpriteAnim(CentiWorm.spriteAnimShared[animIndex], animIndex, true, CentiWorm.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(656, 1376), 1, this.animTimePerFrame);
		this.cellWidth = 64;
		animIndex = 1;
		this.anims[animIndex] = new SpriteAnim(CentiWorm.spriteAnimShared[animIndex], animIndex, true, CentiWorm.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(736, 1376), 1, this.animTimePerFrame);
		this.cellWidth = 48;
		animIndex = 6;
		this.anims[animIndex] = new SpriteAnim(CentiWorm.spriteAnimShared[animIndex], animIndex, true, CentiWorm.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(608, 1376), 1, this.animTimePerFrame);
		this.cellWidth = 48;
		animIndex = 4;
		this.anims[animIndex] = new SpriteAnim(CentiWorm.spriteAnimShared[animIndex], animIndex, true, CentiWorm.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(560, 1376), 1, this.animTimePerFrame);
		this.cellHeight = 48;
		this.cellWidth = 48;
		animIndex = 5;
		this.anims[animIndex] = new SpriteAnim(CentiWorm.spriteAnimShared[animIndex], animIndex, true, CentiWorm.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(464, 1360), 2, this.animTimePerFrame);
		// Starts on the short crawl, at double size, with the origin centred so rotation turns
		// about the middle.
		this.PlayAnim(1, 1f);
		this.Scale(CentiWorm.defaultScale);
		this.origin.set(0.5f);
	}

	public static CentiWorm LaunchObj(Vec2 newSpawnPos)
	{
		// Editor spawns and gameplay spawns draw from separate pools, so editing never takes
		// gameplay instances.
		if (PigGameBase.editorActive)
		{
			CentiWorm.objList = CentiWorm.objListEditor;
		}
		else
		{
			CentiWorm.objList = CentiWorm.objListGame;
		}
		for (int i = 0; i < CentiWorm.objList.Length; i++)
		{
			// A slot is used only if it is free and the level accepts it (a result of 0 or more).
			// The first such slot wins. Returns null when all 100 are busy or the level refuses.
			if (CentiWorm.objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(CentiWorm.objList[i]) >= 0)
			{
				CentiWorm.objList[i].Launch(newSpawnPos);
				return CentiWorm.objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Level-file spawns always use the gameplay pool. The position comes from the loaded data,
	/// which is why LoadLevelData runs before Launch.
	/// </summary>
	public static CentiWorm LaunchObj(StringReader scanner, bool verbose)
	{
		CentiWorm.objList = CentiWorm.objListGame;
		for (int i = 0; i < CentiWorm.objList.Length; i++)
		{
			if (CentiWorm.objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(CentiWorm.objList[i]) >= 0)
			{
				CentiWorm.objList[i].LoadLevelData(scanner, verbose);
				CentiWorm.objList[i].Launch(CentiWorm.objList[i].pos);
				return CentiWorm.objList[i];
			}
		}
		return null;
	}

	public void Launch(Vec2 newPos)
	{
		// Resets per-life state: hit radius back to big, contact history cleared, and the previous
		// position (kh) and previous velocity (oldVel) seeded with the spawn values so the first
		// wall bounce has something to restore.
		this.specialAttribute = 20;
		this.Spawn();
		this.partType = -1;
		this.pos.set(newPos);
		this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		this.stuckInsideSameCount = 0;
		this.hadPlayerCollision = false;
		this.hitWidthHalf = this.hitWidthHalfBig;
		this.hitHeightHalf = this.hitWidthHalfBig;
		// readyUp leaves the shrink timer finished, so Update does not lerp the radius on the
		// first frames.
		this.hitWidthSmallTimer.readyUp();
		this.lastPosHit.set(999999f);
		this.lastNormalHit.set(0f);
		this.hitChanceSeekNewTarget = 0;
		this.playerIsTarget = false;
		this.canAttackTimer.readyUp();
		this.playerAcquiredTimer.reset();
		this.lookForTurnTimer.reset(CentiWorm.longTurnCheck);
		this.lookForTurnTimer.reset();
		this.takesNextTurn = false;
		this.boostStunned = false;
		this.lastHitPillBug = null;
		this.CollOn(true);
		this.vel.set(0f);
		this.aimDir.set(1f, 0f);
		this.kh.set(this.pos);
		this.lastSpawnPos.set(this.pos);
		this.oldVel.set(this.vel);
		if (!PigGameBase.editorActive)
		{
			// Outside the editor, the first steering point is the player's position and the state
			// machine starts at STATE_IDLE. In the editor the object stays inert.
			this.lt.set(MidGame.CurrentPlayer().pos);
			for (int i = 0; this.angle < 0f && i < 10; i++)
			{
				this.angle += 360f;
			}
			this.SetState(STATE_IDLE);
		}
		this.angle = 0f;
	}

	/// <summary>
	/// Builds one animation from a row and column range and stores its sharedData in the static
	/// table, so later instances reuse the shared frame data.
	/// </summary>
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		this.anims[newAnimIndex] = new SpriteAnim(CentiWorm.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, CentiWorm.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
		CentiWorm.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}

	public override bool EatenByPig(Player newEaterPlayer)
	{
		return false;
	}

	/// <summary>
	/// Sends the worm away from the hitter with speed 0.2*h + 0.2*h*dot*r. Here h is the hitter's
	/// speed, dot is the cosine between the push direction and the hitter's motion, and r is random
	/// in [0,1). Example: h=1, head-on (dot=1), r=0.5 gives 0.2+0.1=0.3. A glancing blow gives
	/// less, and with no hitter the worm just stops.
	/// </summary>
	private void CalcKnockedUpThrow(PigGameObj hitterObj)
	{
		if (hitterObj != null)
		{
			this.vel.set(this.pos);
			this.vel.subtract(hitterObj.pos);
			this.vel.normalize();
			PigGameObj.scrapVec1.set(hitterObj.GetVelocity());
			float magHit = PigGameObj.scrapVec1.length();
			PigGameObj.scrapVec1.normalize();
			float dot = Vec2.dot(this.vel, PigGameObj.scrapVec1);
			PigGameObj.scrapVec2.set(this.GetVelocity());
			float mag = dot * (float)CalnoLioBase.Rand.NextDouble() * 0.2f * magHit + 0.2f * magHit;
			this.vel.multiply(mag);
		}
		else
		{
			this.vel.set(0f);
		}
	}

	/// <summary>
	/// Runs the landing logic first, then counts the jump as over if the worm landed on a wall top,
	/// otherwise defers to the base rule.
	/// </summary>
	public override bool EndJumping()
	{
		this.FallingLandCheck(true);
		return this.onTopWall || base.EndJumping();
	}

	public override void TestJumpAgain(PigGameObj hitObj)
	{
		// Landing on an object that still exists puts the worm on top of it and back in idle.
		if (!hitObj.Deleted())
		{
			this.onTopWall = true;
			this.SetState(STATE_IDLE);
		}
		else
		{
			base.TestJumpAgain(hitObj);
		}
	}

	public override bool DamageHit(DamageInfo damageInfo)
	{
		// Damage amounts of zero or less are ignored and return false. Any positive amount returns
		// true, even when none of the tested flags matches and the state stays the same. Flags 96
		// and 2 knock the worm up with a throw away from the damager. Flag 24 only stuns it.
		if (damageInfo.damageAmount > 0)
		{
			if (damageInfo.HasDamage(96))
			{
				this.CalcKnockedUpThrow(damageInfo.damager);
				this.SetState(STATE_KNOCKED_UP);
			}
			else if (damageInfo.HasDamage(2))
			{
				this.CalcKnockedUpThrow(damageInfo.damager);
				this.SetState(STATE_KNOCKED_UP);
			}
			else if (damageInfo.HasDamage(24))
			{
				this.SetState(STATE_STUNNED);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Tests each player against two circles of radius hitWidthHalf: the body, and a point 45 units
	/// ahead along aimDir. Each overlap adds a contact point on the player's surface and a normal
	/// scaled to the combined radius. The results are averaged over the overlaps, so one overlap
	/// counts fully and two count half each. A coincident centre (zero offset) is skipped to avoid
	/// normalizing zero.
	/// </summary>
	public override void PlayerTestAll(Player[] playerList, int playerListCurr)
	{
		for (int i = 0; i < playerListCurr; i++)
		{
			Player p = playerList[i];
			if (p != null && p.CollOn() && this.CanCheckPlayerColl(p) && !p.Deleted())
			{
				CollHelp.finalCollHit.Reset();
				this.pushVec.set(0f);
				this.normalVec.set(0f);
				int count = 0;
				PigGameObj.scrapVec1.set(this.pos);
				PigGameObj.scrapVec1.subtract(p.pos);
				float hitDist = this.hitWidthHalf + p.hitWidthHalf;
				if (PigGameObj.scrapVec1.length() < hitDist && !PigGameObj.scrapVec1.isZero())
				{
					PigGameObj.scrapVec1.normalize();
					PigGameObj.scrapVec1.multiply(hitDist);
					this.normalVec.add(PigGameObj.scrapVec1);
					PigGameObj.scrapVec1.add(p.pos);
					count++;
					this.pushVec.add(PigGameObj.scrapVec1);
				}
				PigGameObj.scrapVec1.set(this.aimDir);
				PigGameObj.scrapVec1.multiply(45f);
				PigGameObj.scrapVec1.add(this.pos);
				PigGameObj.scrapVec1.subtract(p.pos);
				hitDist = this.hitWidthHalf + p.hitWidthHalf;
				if (PigGameObj.scrapVec1.length() < hitDist && !PigGameObj.scrapVec1.isZero())
				{
					PigGameObj.scrapVec1.normalize();
					PigGameObj.scrapVec1.multiply(hitDist);
					this.normalVec.add(PigGameObj.scrapVec1);
					PigGameObj.scrapVec1.add(p.pos);
					count++;
					this.pushVec.add(PigGameObj.scrapVec1);
				}
				if (count > 0)
				{
					this.pushVec.multiply(1f / (float)count);
					this.normalVec.multiply(1f / (float)count);
					if (!this.normalVec.isZero())
					{
						// A boosting player hits the worm with damage type 2 through DamageHit,
						// which knocks it up. Otherwise the player takes damage only while
						// damagePlayerTimer is still counting after a lunge.
						if (p.IsBoostingAttack())
						{
							DamageInfo.staticDamage.Clear();
							DamageInfo.staticDamage.instigator = p;
							DamageInfo.staticDamage.damager = p;
							DamageInfo.staticDamage.attackDir.set(p.mainVel);
							DamageInfo.staticDamage.attackPos.set(p.pos);
							DamageInfo.staticDamage.damageAmount = 1;
							DamageInfo.staticDamage.damageType = 2;
							this.DamageHit(DamageInfo.staticDamage);
							p.ResetChainEat();
						}
						else if (!this.damagePlayerTimer.isReady())
						{
							this.HitPlayerCheck(p);
						}
						// normalVec points from the player to the worm, so negating it shoves the
						// player away. The speed is random between wallHitSpeedBounce and twice
						// that (0.25 to 0.5).
						this.normalVec.normalize();
						this.normalVec.multiply(-(this.wallHitSpeedBounce + (float)CalnoLioBase.Rand.NextDouble() * this.wallHitSpeedBounce));
						p.AddExternalVelocity(this.normalVec);
					}
				}
			}
		}
	}

	/// <summary>
	/// Casts a short probe sideways from 25 units behind the previous position. Returns true when
	/// no wall blocks that side.
	/// </summary>
	private bool TestSideMove(float dirX, float dirY)
	{
		PigGameObj.lineStartPos.set(this.aimDir);
		PigGameObj.lineStartPos.multiply(-25f);
		PigGameObj.lineStartPos.add(this.kh);
		PigGameObj.lineEndPos.set(dirX, dirY);
		PigGameObj.lineEndPos.multiply(this.hitWidthHalf - 5f);
		PigGameObj.lineEndPos.add(PigGameObj.lineStartPos);
		PigGameObj pigGameObj = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, this.collHitFlags, this.collIgnoreFlags, -1, -1, -1);
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 0.3f, 1f);
		return pigGameObj == null;
	}

	/// <summary>
	/// Aims away from the hit point. The new lt is pos plus 500 units away from lastTarget, plus a
	/// random offset of up to 300. It also drops the player as target. When pos equals lastTarget
	/// there is no direction, and nothing changes.
	/// </summary>
	private void SeekNewTarget(Vec2 lastTarget)
	{
		PigGameObj.scrapVec1.set(this.pos);
		PigGameObj.scrapVec1.subtract(lastTarget);
		if (!PigGameObj.scrapVec1.isZero())
		{
			PigGameObj.scrapVec1.normalize();
			float randDist = 300f;
			PigGameObj.scrapVec1.multiply(randDist + 200f);
			MathHelp.RandVector2Max(this.lt, CalnoLioBase.Rand, randDist);
			this.lt.add(PigGameObj.scrapVec1);
			this.lt.add(this.pos);
			this.playerIsTarget = false;
		}
	}

	private void CheckHitPosAndSeekNewTarget(Vec2 thisHitPos)
	{
		// Counts hits that land within 100 units of the previous one. A hit elsewhere resets the
		// count.
		if (thisHitPos.distanceSquared(this.lastPosHit) < this.lastPosHitDistSquared)
		{
			this.hitChanceSeekNewTarget++;
		}
		else
		{
			this.hitChanceSeekNewTarget = 0;
		}
		// From the second repeat on, the worm retargets with chance (n-1)/n. At n=2 that is 1/2,
		// at n=3 it is 2/3, so being stuck on one spot makes escape more likely.
		if (this.hitChanceSeekNewTarget > 1 && CalnoLioBase.Rand.Next(this.hitChanceSeekNewTarget) != 0)
		{
			this.SeekNewTarget(thisHitPos);
		}
		this.lastPosHit.set(thisHitPos);
	}

	public override void BallHit(BallObj otherBallObj)
	{
		// A ball with specialAttribute 1 barfs on the worm. Ignored while already barfed on or
		// cleaning, so the timers are not restarted.
		if (otherBallObj.specialAttribute == 1 && this.currentState != STATE_CLEANING && this.currentState != STATE_TRAUMATIZED)
		{
			this.SetState(STATE_TRAUMATIZED);
		}
	}

	public override void OtherPillbugHit(PillBugBase otherPillbug)
	{
		// Throttled to one reaction per 3000 units of pillbugHitTimer. The stored normal points
		// away from the other bug, and only a worm in STATE_IDLE reacts.
		if (this.pillbugHitTimer.isReady())
		{
			this.lastHitPillBug = otherPillbug;
			PigGameObj.scrapVec1.set(this.pos);
			PigGameObj.scrapVec1.subtract(otherPillbug.pos);
			if (!PigGameObj.scrapVec1.isZero())
			{
				this.lastNormalHit.set(PigGameObj.scrapVec1);
				this.lastNormalHit.normalize();
				this.WallHitStateCheck();
				this.pillbugHitTimer.reset();
				PigGameObj.scrapVec1.set(this.pos);
				PigGameObj.scrapVec1.add(otherPillbug.pos);
				PigGameObj.scrapVec1.multiply(0.5f);
			}
		}
	}

	public override bool DamageWall(PigGameObj hitBlock)
	{
		// Zero-amount damage carrying this object's attackDamageType. The wall's DamageHit result
		// says whether the block broke.
		DamageInfo.staticDamage.Clear();
		DamageInfo.staticDamage.instigator = this;
		DamageInfo.staticDamage.attackPos.set(this.pos);
		DamageInfo.staticDamage.attackDir.set(this.normalVec);
		DamageInfo.staticDamage.damageAmount = 0;
		DamageInfo.staticDamage.damageType = this.attackDamageType;
		this.brokeBlock = hitBlock.DamageHit(DamageInfo.staticDamage);
		return this.brokeBlock;
	}

	private void WallHitStateCheck()
	{
		if (this.currentState == STATE_IDLE)
		{
			this.SetState(STATE_WALL_HIT_WAIT);
		}
	}

	/// <summary>
	/// Settles after a fall. On a wall top it goes to stunned if it was knocked up, idle otherwise.
	/// Over floor, a plain jump ends idle and anything else stunned. With neither underneath it
	/// floats. The two position probes have zero length, so they test just the point under pos.
	/// </summary>
	private void FallingLandCheck(bool highFallCheck)
	{
		this.CollOn(true);
		PigGameObj pigGameObj = this.OnTopWallTestAll();
		if (pigGameObj != null)
		{
			// Snaps onto the wall object's position, so the worm sits exactly on top of it.
			this.pos.set(pigGameObj.pos);
		}
		this.DoWallFlyingHitDamage(pigGameObj);
		if (this.OnScreen())
		{
			PigGameObj.PlaySound(MidGame.BUG_BUMPED_SOUND);
		}
		if (this.onTopWall)
		{
			this.vel.set(0f);
			if (this.currentState == STATE_KNOCKED_UP)
			{
				this.SetState(STATE_STUNNED);
			}
			else
			{
				this.SetState(STATE_IDLE);
			}
		}
		else
		{
			PigGameObj.lineStartPos.set(this.pos);
			PigGameObj.lineEndPos.set(this.pos);
			this.vel.set(0f);
			if (MidGame.CurrentLevel().LineHitFloorObjs(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 0, 25, -1, -1) != null)
			{
				if (this.currentState == STATE_JUMPING)
				{
					this.SetState(STATE_IDLE);
				}
				else
				{
					this.SetState(STATE_STUNNED);
				}
			}
			else
			{
				this.SetState(STATE_FLOATING_IN_SPACE);
			}
		}
	}

	/// <summary>
	/// Point test under the worm that also ignores collision flag 8. It updates onTopWall. If the
	/// worm was on a wall top and has moved off, it starts to teeter. Returns the wall found, or
	/// null.
	/// </summary>
	private PigGameObj OnTopWallTestAll()
	{
		bool testOnTopWall = false;
		PigGameObj.lineStartPos.set(this.pos);
		PigGameObj.lineEndPos.set(this.pos);
		PigGameObj pigGameObj = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, this.collHitFlags, this.collIgnoreFlags | 8, -1, -1, -1);
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 0.3f, 0.3f);
		if (pigGameObj != null)
		{
			testOnTopWall = true;
		}
		if (this.onTopWall)
		{
			this.kl = PillBugBase.roofZHeightTopWall;
			if (!testOnTopWall)
			{
				this.onTopWall = false;
				// Puts lt ten times the last frame's step ahead of pos. Example: moving (2,0) per
				// frame gives lt = pos + (20,0), which is the direction the ledge fall then
				// drifts.
				this.lt.set(this.pos);
				this.lt.subtract(this.kh);
				this.lt.multiply(10f);
				this.lt.add(this.pos);
				this.SetState(STATE_LEDGE_TEETER);
			}
		}
		else if (testOnTopWall)
		{
			this.onTopWall = true;
		}
		return pigGameObj;
	}

	public override void HitWallBounce(CollHit collHit)
	{
		// specialAttribute 4 skips all bounce response and only refreshes angle and extents.
		if (this.specialAttribute != 4)
		{
			// Only the first wall contact per frame bounces. Later contacts in the same frame just
			// restore the previous position.
			if (!this.hadWallCollision)
			{
				if (collHit.startInside)
				{
					// When the worm starts a frame inside a wall, the first time it returns to the
					// previous position and reflects. A repeat, or a frame that also had player
					// contact, returns position and the saved velocity instead. This stops it
					// reflecting back and forth while stuck.
					if (this.stuckInsideSameCount == 0 && !this.hadPlayerCollision)
					{
						this.stuckInsideSameCount++;
						this.pos.set(this.kh);
						MathHelp.ReflectVector(this.vel, collHit.normal, this.vel, collHit.bounceBallFactor, collHit.frictionBall);
					}
					else
					{
						this.pos.set(this.kh);
						this.vel.set(this.oldVel);
					}
				}
				else
				{
					PigGameObj pigGameObj = (PigGameObj)collHit.gameObj;
					if (pigGameObj != null)
					{
						// A real wall hit damages the block and snaps the hit radius to the small
						// value, which Update lerps back up.
						this.lastNormalHit.set(CollHelp.finalCollHit.normal);
						this.DamageWall(pigGameObj);
						this.hitWidthSmallTimer.reset();
						float scale = this.hitWidthHalfSmall;
						this.hitWidthHalf = scale;
						this.hitHeightHalf = scale;
					}
					// Moves the worm by the gap between the contact point and the end of the last
					// probe line, reflects the velocity, then nudges it out along the normal so it
					// does not start the next frame touching.
					this.pushVec.set(collHit.pos);
					this.pushVec.subtract(PigGameObj.lineEndPos);
					this.pos.add(this.pushVec);
					MathHelp.ReflectVector(this.vel, collHit.normal, this.vel, collHit.bounceBallFactor, collHit.frictionBall);
					this.pos.add(collHit.normal);
				}
			}
			else
			{
				this.pos.set(this.kh);
			}
		}
		// Converts the new heading from radians to degrees for drawing.
		this.angle = 57.29578f * MathHelp.VectorToAng(this.vel);
		this.UpdateCollExtents();
		this.hadWallCollision = true;
	}

	public override void WallTestAll(PigGameObj[] wallList, int wallListCurr)
	{
		this.km = false;
		if (this.isJumping())
		{
			this.TestWallsInAir();
		}
		else if (this.onTopWall)
		{
			this.OnTopWallTestAll();
		}
		else
		{
			this.TestWalls();
		}
	}

	/// <summary>
	/// Any qualifying contact damages the player. The false result means the worm itself takes
	/// nothing from it.
	/// </summary>
	public override bool HitPlayerCheck(Player player)
	{
		player.OutsideDamage();
		return false;
	}

	public override void SetDeleted()
	{
		base.SetDeleted();
		this.SetState(STATE_DELETED);
	}

	private void AngleScaleFlip(float sx, float sy)
	{
		sx = Mathf.Abs(sx);
		sy = Mathf.Abs(sy);
		this.Scale(sx, sy);
		// Headings facing left (90 to 270 degrees, or 450 to 630) are mirrored in X and rotated by
		// 180 so the sprite never draws upside down. Example: 135 becomes scale (-sx, sy) with
		// angle -45.
		if ((this.angle > 90f && this.angle < 270f) || (this.angle > 450f && this.angle < 630f))
		{
			this.Scale(-sx, sy);
			this.angle -= 180f;
		}
		else
		{
			this.Scale(sx, sy);
		}
	}

	public override void Update(FrameTime frameTime)
	{
		// Frame step scaled by lm. Every timer and state clock below advances by this value.
		float dt = frameTime.GetStep() * this.lm;
		if (!PigGameBase.editorActive)
		{
			base.Update(frameTime);
		}
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			this.currentStateTime += dt;
			this.UpdateSquish(frameTime);
			// stuckInsideSameCount survives only across frames that keep hitting walls. One clear
			// frame resets it.
			if (!this.hadWallCollision)
			{
				this.stuckInsideSameCount = 0;
			}
			else
			{
				this.hadWallCollision = false;
			}
			this.hadPlayerCollision = false;
			// Pre-bite freezes movement. When the worm is stuck, kh and oldVel keep their
			// pre-stuck values, so HitWallBounce keeps restoring that same spot.
			if (this.currentState != STATE_IDLE_PRE_BITE)
			{
				if (this.stuckInsideSameCount == 0)
				{
					this.kh.set(this.pos);
					this.oldVel.set(this.vel);
				}
				this.pos.add(dt * this.vel.x, dt * this.vel.y);
				this.currSpeed = this.vel.length();
			}
		}
		this.sparkTimer.update(dt);
		this.targetTestTimer.update(dt);
		this.canAttackTimer.update(dt);
		this.playerAcquiredTimer.update(dt);
		this.pillbugHitTimer.update(dt);
		// A squish sound every 200 units while moving, quieter with distance from the player.
		if (!this.vel.isZero())
		{
			this.soundTimer.update(dt);
			if (this.soundTimer.isReady())
			{
				this.soundTimer.reset();
				float vol = this.GetVolumeFromPos(MidGame.CurrentPlayer().pos, 300f, 30f);
				if (this.OnScreen() && MidGame.staticMidGame.LevelGameplayRunning())
				{
					PigGameObj.PlaySoundRand(MidGame.SHRIMP_SQUISH1_SOUND, 2, vol);
				}
			}
		}
		this.hitWidthSmallTimer.update(dt);
		// While the shrink timer runs, the radius grows from 20 to 40 with its progress. Example:
		// halfway gives 30.
		if (!this.hitWidthSmallTimer.isReady())
		{
			float scale = Mathf.Lerp(this.hitWidthHalfSmall, this.hitWidthHalfBig, this.hitWidthSmallTimer.percentDone());
			this.hitWidthHalf = scale;
			this.hitHeightHalf = scale;
		}
		if (!PigGameBase.editorActive)
		{
			this.damagePlayerTimer.update(dt);
			switch (this.currentState)
			{
			case STATE_IDLE:
				// Idle lasts only until the next update, then the aim phase begins.
				this.SetState(STATE_IDLE_SQUISH);
				break;
			case STATE_IDLE_PRE_BITE:
				// After 200 frozen units the worm lunges (stretch). Stretch glides for 150 units
				// and then aims again.
				if (this.currentStateTime > 200f)
				{
					this.SetState(STATE_IDLE_STRETCH);
				}
				break;
			case STATE_IDLE_STRETCH:
			{
				float sdfsds = 150f;
				if (this.currSpeed > 0.001f)
				{
					this.currSpeed = MathHelp.Decel(this.currSpeed, dt, this.decelMag);
					this.vel.normalize();
					this.vel.multiply(this.currSpeed);
				}
				if (this.currentStateTime > sdfsds)
				{
					this.SetState(STATE_IDLE_SQUISH);
				}
				break;
			}
			case STATE_IDLE_SQUISH:
			{
				float some = 900f;
				float er = 450f;
				// The target is the closest player with hysteresis: acquired within 350 and held
				// until beyond 700. Otherwise it is the wander point chosen when the squish
				// started.
				PigGameObj.scrapVec1.set(MidGame.ClosestCurrentPlayer(this.pos).getTargetingPos());
				float targetDist = PigGameObj.scrapVec1.distance(this.pos);
				if (this.playerIsTarget)
				{
					if (targetDist > CentiWorm.findPlayerDistContinued)
					{
						PigGameObj.scrapVec1.set(this.possibleTargetPos);
						this.playerIsTarget = false;
					}
					else
					{
						this.playerIsTarget = true;
					}
				}
				else if (targetDist > CentiWorm.findPlayerDist)
				{
					PigGameObj.scrapVec1.set(this.possibleTargetPos);
					this.playerIsTarget = false;
				}
				else
				{
					this.playerIsTarget = true;
				}
				PigGameObj.scrapVec2.set(PigGameObj.scrapVec1);
				PigGameObj.scrapVec2.subtract(this.pos);
				PigGameObj.scrapVec2.normalize();
				// Aims 128 units beyond the target. lt moves 10% of the way there each update, so
				// steering eases rather than snapping.
				PigGameObj.scrapVec2.multiply(CentiWorm.drivePastDist);
				PigGameObj.scrapVec1.add(PigGameObj.scrapVec2);
				this.lt.lerp(PigGameObj.scrapVec1, 0.1f);
				PigGameObj.scrapVec2.set(this.lt);
				PigGameObj.scrapVec2.subtract(this.pos);
				this.angle = 57.29578f * MathHelp.VectorToAng(PigGameObj.scrapVec2);
				this.AngleScaleFlip(this.scale.x, this.scale.y);
				if (this.currSpeed > 0.001f)
				{
					this.currSpeed = MathHelp.Decel(this.currSpeed, dt, this.decelMag);
					this.vel.normalize();
					this.vel.multiply(this.currSpeed);
				}
				// The worm waits 900 units before attacking a player and 450 before wandering,
				// then launches toward lt at flySpeed.
				if ((this.playerIsTarget && this.currentStateTime > some) || (!this.playerIsTarget && this.currentStateTime > er))
				{
					this.vel.set(PigGameObj.scrapVec2);
					this.vel.normalize();
					this.vel.multiply(this.flySpeed);
					if (!this.playerIsTarget)
					{
						this.SetState(STATE_IDLE_STRETCH);
					}
					else
					{
						this.SetState(STATE_IDLE_PRE_BITE);
					}
				}
				break;
			}
			case STATE_PLAYER_HIT:
				if (this.currentStateTime > CentiWorm.playerHitTime)
				{
					this.SetState(STATE_IDLE);
				}
				this.WatchBounds();
				break;
			case STATE_TRAUMATIZED:
				this.vel.x = MathHelp.Decel(this.vel.x, dt, this.decelMag);
				this.vel.y = MathHelp.Decel(this.vel.y, dt, this.decelMag);
				if (this.currentStateTime > CentiWorm.barfedOnTime)
				{
					this.SetState(STATE_CLEANING);
				}
				this.WatchBounds();
				break;
			case STATE_STUNNED:
				this.vel.x = MathHelp.Decel(this.vel.x, dt, this.decelMag);
				this.vel.y = MathHelp.Decel(this.vel.y, dt, this.decelMag);
				if (this.currentStateTime > CentiWorm.stunnedTime)
				{
					this.SetState(STATE_IDLE);
				}
				this.WatchBounds();
				break;
			case STATE_CLEANING:
				if (this.currentStateTime > CentiWorm.cleaningTime)
				{
					this.SetState(STATE_IDLE);
				}
				else
				{
					this.cleaningFxTimer.update(dt);
					if (this.cleaningFxTimer.isReady())
					{
						this.cleaningFxTimer.reset();
						this.DrawBarfBitsTempura();
					}
				}
				this.WatchBounds();
				break;
			case STATE_KNOCKED_UP:
				// While tumbling, the rotation comes from traumaWaitTime over the time in state,
				// so it shrinks as the state goes on.
				this.angle = this.traumaWaitTime * 180f / this.currentStateTime;
				// Integrates height. A drop below 0 means the worm landed, and FallingLandCheck
				// chooses the next state.
				this.kj += this.kk * dt;
				this.kl += this.kj * dt;
				if (this.kl < 0f)
				{
					this.kl = 0f;
					this.FallingLandCheck(true);
					if (this.onTopWall)
					{
						this.SetState(STATE_STUNNED);
					}
				}
				break;
			case STATE_JUMPING:
				this.kj += this.kk * dt;
				this.kl += this.kj * dt;
				if (this.kl < 0f)
				{
					this.kl = 0f;
					this.FallingLandCheck(true);
					if (this.onTopWall)
					{
						this.SetState(STATE_STUNNED);
					}
				}
				break;
			case STATE_LEDGE_TEETER:
			{
				// Teeters for 10 units at roof height, then starts sliding off.
				float jashdf = 10f;
				this.kl = PillBugBase.roofZHeightTopWall;
				this.vel.set(0f);
				if (this.currentStateTime > jashdf)
				{
					this.SetState(STATE_LEDGE_FALL);
				}
				break;
			}
			case STATE_LEDGE_FALL:
			{
				float roofSeekTime = 700f;
				// Height falls linearly from roof height to 0 over 700 units. Example: at 350 it
				// is half the roof height. It then settles through FallingLandCheck.
				this.kl = Mathf.Lerp(PillBugBase.roofZHeightTopWall, 0f, this.currentStateTime / roofSeekTime);
				if (this.currentStateTime > roofSeekTime)
				{
					this.kl = 0f;
					this.FallingLandCheck(false);
				}
				break;
			}
			case STATE_FLOATING_IN_SPACE:
				this.jiggleTimer.update(dt);
				if (this.jiggleTimer.isReady())
				{
					// Re-triggers a squish at randomized intervals so a floating worm visibly
					// wobbles.
					this.jiggleTimer.resetRand(0.5f);
					this.StartSquishInX(1f, 0.5f);
				}
				this.WatchBounds();
				break;
			// Start-up and wall-hit wait both drop straight back to idle on the next update.
			case STATE_START_UP:
				this.SetState(STATE_IDLE);
				this.WatchBounds();
				break;
			case STATE_WALL_HIT_WAIT:
				this.SetState(STATE_IDLE);
				this.WatchBounds();
				break;
			}
		}
		// Rebuilds the collision rectangle from the final position and current radius, after any
		// state change this frame.
		this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
	}

	public void DrawBarfBitsTempura()
	{
		// Skipped at the lowest barf setting. Each call alternates the spray between right (0) and
		// left (180) and launches 3 shrinking chunks.
		if (MidGame.barfOption > MidGame.BARF_OPTION_LEAST)
		{
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(this.pos.x, this.pos.y - 12f);
			FxInfoPack.staticPack.speedAdd = 0.2f;
			FxInfoPack.staticPack.speedMin = 0.3f;
			FxInfoPack.staticPack.decelSpeed = 0.001f;
			FxInfoPack.staticPack.decelSpeedSpin = 0.001f;
			FxInfoPack.staticPack.spinSpeedAdd = 0.2f;
			FxInfoPack.staticPack.spinSpeedMin = 0.05f;
			FxInfoPack.staticPack.launchAngleRange = 45f;
			if (this.barfThrowRight)
			{
				FxInfoPack.staticPack.velLaunchAngle = 0f;
			}
			else
			{
				FxInfoPack.staticPack.velLaunchAngle = 180f;
			}
			this.barfThrowRight = !this.barfThrowRight;
			FxInfoPack.staticPack.newIdleAnimIndex = 23;
			FxInfoPack.staticPack.playSpeed = 0.1f;
			FxInfoPack.staticPack.newLoopingAnim = true;
			FxInfoPack.staticPack.randomizeFrame = true;
			FxInfoPack.staticPack.startScale = 3f;
			FxInfoPack.staticPack.endScale = 0f;
			FxInfoPack.staticPack.lifetime = 2000f;
			FxChunksGeneral.LaunchGroupSpread(3);
		}
	}

	public override void Draw()
	{
		// Draws once per frame: a shadow at a fixed offset, then the body raised by kl through the
		// camera helper, plus debug marks for lt and the hit radius.
		if (!this.drawComplete)
		{
			PigGameObj.scrapDrawVec1.set(this.pos);
			PigGameObj.scrapDrawVec1.add(PigGameObj.shadowOfsHigh);
			this.currentAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, this.scale, 0f, 0f, 0f, PigGameObj.shadowAlphaBall);
			PigGameObj.PrepScrapDrawVecsCamera(this.pos, this.kl, this.scale, this.kl);
			this.currentAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, PigGameObj.scrapDrawVec2, this.color);
			PigGameBase.debugDraw.DrawLine(this.pos, this.lt, 0f, 1f, 0.5f);
			PigGameBase.debugDraw.DrawRect(this.lt, 10f, 10f, 0f, 0f, 1f, 0.5f);
			PigGameBase.debugDraw.DrawCircle(this.pos, this.hitWidthHalf, 1f, 1f, 0.5f);
			this.drawComplete = true;
		}
	}

	/// <summary>
	/// Empty, because Draw already renders the shadow.
	/// </summary>
	public override void DrawShadow()
	{
	}
}
