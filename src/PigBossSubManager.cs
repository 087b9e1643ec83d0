/// <summary>
/// Runs a two-part boss, a head and a body segment, as a state machine driven once per frame by
/// Update. Entering STATE_SETUP_WAIT spawns and links the segments, and the manager's own position
/// then carries them along through bodyPartUpdate. Movement sweeps left and right in short lerped
/// legs and steps down or up when a side is blocked. Food the player feeds it either fattens it and
/// costs health, or triggers a big barf that slims it. Eating past zero health advances the stage
/// or starts a dying sequence that ends in deletion.
/// </summary>
public class PigBossSubManager : PigBossBase
{
	/// <summary>
	/// Index 0 holds the head and index 1 the body; the array is built in
	/// SetState(STATE_SETUP_WAIT). Many methods index it directly, so those must not run before
	/// setup or after SetDeleted.
	/// </summary>
	public PigBossBase[] bodySegments;

	private const int MOVE_LEFT = -1;

	private const int MOVE_DOWN = 0;

	private const int MOVE_RIGHT = 1;

	private const int MOVE_UP = 2;

	/// <summary>
	/// Per-segment x offset, applied negated from the manager position. The head gets 0, and the
	/// body gets -(1 * -96) = +96, so it sits 96 units to the right.
	/// </summary>
	public int[] bodySegLen = new int[]
	{
		0,
		-96
	};

	public const int STATE_CAMERA_START = 406;

	public const int STATE_CAMERA_END = 407;

	public const int STATE_PRE_BARF = 408;

	public const int STATE_SUPER_SHOT_ATTACK = 409;

	public const int STATE_PRE_DYING = 410;

	/// <summary>
	/// Gates how many food desires SelectEatDesire fills and whether eating below zero health moves
	/// to the next stage or starts dying.
	/// </summary>
	protected int myStage = -1;

	public int currentDirection;

	public int lastDirection;

	/// <summary>
	/// Kept so that a vertical move can resume the horizontal direction used before the previous
	/// vertical one, via stateToDirConvert.
	/// </summary>
	public int secondLastDirection;

	/// <summary>
	/// When true, STATE_PICK_MOVE heads up; when false, down. Blocked vertical moves flip it.
	/// </summary>
	private bool isReturning;

	protected float dyingExplodeTimer;

	private float oldTime;

	private bool movePause;

	private int desireCounter;

	private int flashCount;

	private float attachWiggleAngleTime;

	/// <summary>
	/// Added to a direction value (-1, 0, 1 or 2) to get a state number passed to SetState. The
	/// move states must be numbered at their direction plus 302 for this to land on the matching
	/// move.
	/// </summary>
	private int stateToDirConvert = 302;

	private static float sideWallTestDist = 256f;

	private static float preDyingTime = 1500f;

	private static float dyingTime = 5000f;

	protected static float dyingExplodeTimeMax = 180f;

	protected static float dyingTimeTrigger = 200f;

	/// <summary>
	/// Horizontal limit on either side of startPos. Downward travel is allowed up to twice this,
	/// 768 units.
	/// </summary>
	private float wanderDist = 384f;

	private static float moveLerp = 0.1f;

	private float minSpeed = 0.05f;

	private DelayTimer chunkTimer = new DelayTimer(60f);

	private DelayTimer talkStartTimer = new DelayTimer(10000f);

	protected static float cameraStartPauseTime = 800f;

	protected static float cameraEndPauseTime = 500f;

	protected int eyeballShootMax = 1;

	private float idleTime = 500f;

	private float moveTime = 9000f;

	private float moveTimeReturn = 2000f;

	private float eatingTime = 1700f;

	private float moveTimeDown = 800f;

	private float barfingBigTime = 1700f;

	protected Vec2 cameraPos = new Vec2();

	protected Vec2 cameraStartPos = new Vec2();

	/// <summary>
	/// Each time this fires in a move state, movePause flips, so the boss alternates between
	/// holding still and lerping toward moveTargetPos.
	/// </summary>
	private DelayTimer moveTimer = new DelayTimer(500f);

	private DelayTimer desireTimer = new DelayTimer(2500f);

	/// <summary>
	/// Drives foodScale from 0 up to 2 after a new desire is picked.
	/// </summary>
	private DelayTimer foodGrowTimer = new DelayTimer(500f);

	protected Vec2[] bombOffset = new Vec2[]
	{
		new Vec2(50f, 50f),
		new Vec2(-50f, 50f)
	};

	public PigBossHead myHead;

	private PigBossBody myBody;

	private Vec2 flashPos = new Vec2(0f);

	private static int flashMax = 1;

	private DelayTimer flashTimer = new DelayTimer(30f);

	private float scaleBeforeReset = 2f;

	protected int bombThrowCount;

	/// <summary>
	/// Fat removed by a big barf, and health restored by unwanted food in EatFood.
	/// </summary>
	private int fatRemoveBarf = 2;

	private float fatBeforeReset = 1f;

	private float fatBeforeEat = 1f;

	private float fatAfterEat = 1f;

	private float fatAfterBarf = 1f;

	private static float flySpeedMove = 0.1f;

	private static float flySpeedHitPlayer = 0.05f;

	private static float flySpeedAttack = 0.05f;

	private Vec2 moveTargetPos = new Vec2();
	private Vec2 targetLoc = new Vec2();
	private Vec2 lastGoodPos = new Vec2();

	private static float acc = 0.0004f;

	private static float targetYOffset = -384f;

	protected bool shootsBombs;

	protected DelayTimer bombTimer = new DelayTimer(2000f);

	protected DelayTimer bombWaitTimer = new DelayTimer(3000f);

	protected int bombThrowMax = 5;

	private static float attackTargetRadius = 256f;

	/// <summary>
	/// Clears segment links before the base spawn runs. hasBallType is set afterwards so the base
	/// cannot overwrite it.
	/// </summary>
	public override void Spawn()
	{
		this.nextSegment = null;
		this.prevSegment = null;
		this.headSegment = null;
		base.Spawn();
		this.hasBallType = -1;
	}

	/// <summary>
	/// Intentionally ignores barf hits; damage comes only through EatFood.
	/// </summary>
	public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
	{
	}

	/// <summary>
	/// Hook for subclasses; called from the STATE_EAT case when health drops below zero before
	/// stage 2.
	/// </summary>
	public virtual void NextStage()
	{
	}

	/// <summary>
	/// Aims a unit vector from the boss toward targetPlayer and spawns a bomb at
	/// bombOffset[bombIndex], scaled by the boss scale and added to pos. Example: scale 2 with
	/// offset (50, 50) spawns 100 units right and 100 down. The bomb is then retargeted at the
	/// closest player, which may differ from targetPlayer.
	/// </summary>
	public void LaunchBombs(int bombIndex)
	{
		PigGameObj.scrapVec1.set(this.targetPlayer.pos);
		PigGameObj.scrapVec1.subtract(this.pos);
		float value = MathHelp.VectorToAng(PigGameObj.scrapVec1);
		PigGameObj.scrapDrawVec1.set(1f, 0f);
		MathHelp.RotateVector(PigGameObj.scrapDrawVec1, value);
		PigGameObj.scrapDrawVec2.set(this.bombOffset[bombIndex]);
		PigGameObj.scrapDrawVec2.multiply(this.scale);
		PigGameObj.scrapDrawVec2.add(this.pos);
		BombBall bombBall = BombBall.LaunchObj(PigGameObj.scrapDrawVec2.x, PigGameObj.scrapDrawVec2.y, 0f, PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, true, 12, this);
		if (bombBall != null)
		{
			bombBall.LaunchByPillbug(MidGame.ClosestCurrentPlayer(this.pos).getTargetingPos());
			PigGameObj.PlaySound(MidGame.BUG_THROW_SOUND);
		}
	}

	public override void EatFood(bool foodWanted)
	{
		// Food is ignored during setup, camera transitions, dying and deletion.
		if (this.currentState != STATE_PRE_DYING && this.currentState != STATE_SETUP_WAIT && this.currentState != STATE_DYING && this.currentState != STATE_CAMERA_START && this.currentState != STATE_CAMERA_END && this.currentState != STATE_DELETED)
		{
			if (foodWanted)
			{
				// Wanted food costs one health. The STATE_EAT update checks for health below zero
				// once eating finishes.
				this.subHealth--;
				this.SetState(STATE_EAT);
			}
			else
			{
				// Unwanted food restores fatRemoveBarf health, capped at 4. Example: 3 + 2 = 5,
				// clamped to 4.
				this.subHealth += this.fatRemoveBarf;
				if (this.subHealth > 4)
				{
					this.subHealth = 4;
				}
				this.SetState(STATE_PRE_BARF);
			}
			// Either way a new desire is rolled, which also restarts the flash and the food
			// grow-in.
			this.SelectEatDesire();
		}
	}

	/// <summary>
	/// Shifts the direction history only on a real change, so re-entering the same move state keeps
	/// lastDirection pointing at the previous different direction.
	/// </summary>
	public void SetCurrentDirection(int passedDir)
	{
		if (passedDir != this.currentDirection)
		{
			this.secondLastDirection = this.lastDirection;
			this.lastDirection = this.currentDirection;
			this.currentDirection = passedDir;
		}
	}

	public override void PartHitPlayer()
	{
	}

	public override void SetDeleted()
	{
		if (this.bodySegments != null)
		{
			for (int i = 0; i < this.bodySegments.Length; i++)
			{
				if (this.bodySegments[i] != null)
				{
					this.bodySegments[i].SetDeleted();
					this.bodySegments[i] = null;
				}
			}
			this.bodySegments = null;
			this.myHead = null;
			this.myBody = null;
		}
		base.SetDeleted();
	}

	/// <summary>
	/// Returns whether the boss may keep moving in moveDir, using the constants -1 left, 0 down, 1
	/// right and 2 up. Each direction checks a distance limit from startPos and then a short wall
	/// probe.
	/// </summary>
	private bool CanMove(int moveDir)
	{
		if (moveDir == 0)
		{
			// Down is limited to 2 * wanderDist below the start, for example 768 units with the
			// default 384.
			if (this.pos.y - this.startPos.y > 2f * this.wanderDist)
			{
				return false;
			}
			// Probes a 32-unit horizontal segment 128 units below the centre for walls.
			PigGameObj.lineStartPos.set(this.pos.x - 16f, this.pos.y + 128f);
			PigGameObj.lineEndPos.set(this.pos.x + 16f, this.pos.y + 128f);
			if (MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1, 0, -1, -1, -1) != null)
			{
				return false;
			}
			return true;
		}
		else if (moveDir == 2)
		{
			// Up is refused once above the start height, so the boss never rises past where it
			// began.
			if (this.pos.y < this.startPos.y)
			{
				return false;
			}
			PigGameObj.lineStartPos.set(this.pos.x - 16f, this.pos.y - 128f);
			PigGameObj.lineEndPos.set(this.pos.x + 16f, this.pos.y - 128f);
			if (MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1, 0, -1, -1, -1) != null)
			{
				return false;
			}
			return true;
		}
		else
		{
			// Sideways travel stops once more than wanderDist left or right of the start.
			if ((moveDir == -1 && this.pos.x - this.startPos.x < -this.wanderDist) || (moveDir == 1 && this.pos.x - this.startPos.x > this.wanderDist))
			{
				return false;
			}
			// Probes a vertical segment sideWallTestDist (256) units ahead in moveDir, rising 128
			// units from the boss's height.
			PigGameObj.lineStartPos.set(PigBossSubManager.sideWallTestDist, 0f);
			PigGameObj.lineStartPos.x = PigGameObj.lineStartPos.x * (float)moveDir;
			PigGameObj.lineStartPos.add(this.pos);
			PigGameObj.lineEndPos.set(PigGameObj.lineStartPos.x, PigGameObj.lineStartPos.y - 128f);
			if (MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1, 0, -1, -1, -1) != null)
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// Rolls random sandwich parts into foodDesire. Slot 0 uses the inclusive range 0..PART_MEAT,
	/// since Unity's int Range excludes its maximum. At stage 1 and up, slot 1 is drawn below
	/// PART_MEAT and replaced with PART_MEAT on a clash, so it always differs from slot 0. At stage
	/// 2, slot 2 is drawn from 0..PART_MEAT-2 with its own clash substitutions.
	/// </summary>
	public void SelectEatDesire()
	{
		this.foodDesire[0] = UnityEngine.Random.Range(0, SandwichPart.PART_MEAT + 1);
		if (this.myStage >= 1)
		{
			this.foodDesire[1] = UnityEngine.Random.Range(0, SandwichPart.PART_MEAT);
			if (this.foodDesire[1] == this.foodDesire[0])
			{
				this.foodDesire[1] = SandwichPart.PART_MEAT;
			}
			if (this.myStage >= 2)
			{
				this.foodDesire[2] = UnityEngine.Random.Range(0, SandwichPart.PART_MEAT - 1);
				if (this.foodDesire[2] == this.foodDesire[0])
				{
					this.foodDesire[2] = SandwichPart.PART_MEAT;
				}
				else if (this.foodDesire[2] == this.foodDesire[1])
				{
					this.foodDesire[2] = SandwichPart.PART_CHEESE;
				}
			}
		}
		// Needs bodySegments to exist; setup calls this only after the segments are built.
		this.flashPos.set(this.bodySegments[0].headFlashPos);
		this.flashCount = PigBossSubManager.flashMax;
		this.flashTimer.reset();
		this.foodGrowTimer.reset();
		this.foodScale = 0f;
	}

	/// <summary>
	/// Returns the desire slot selected by desireCounter.
	/// </summary>
	public override int GetFoodDesire()
	{
		return this.foodDesire[this.desireCounter];
	}

	protected override void SpitBarfBlob()
	{
		// Random spread angle in degrees, from -22.5 up to 22.5.
		float value = (float)CalnoLioBase.Rand.NextDouble() * 45f - 22.5f;
		// Spawn point is hitWidthHalf along x, rotated by the spread angle, then moved 160 units
		// below the boss centre. The launch direction is straight down (0, 1) rotated by the same
		// angle.
		PigGameObj.scrapVec1.set(this.hitWidthHalf, 0f);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(value));
		PigGameObj.scrapVec1.add(this.pos);
		PigGameObj.scrapVec1.add(0f, 160f);
		PigGameObj.scrapVec2.set(0f, 1f);
		MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians(value));
		BarfBlob barfBlob = BarfBlob.LaunchObj(PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, value, PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y, true, this);
		if (barfBlob != null)
		{
			barfBlob.SetMadeByPillbug();
			// Blobs spit by this boss fly at half their default speed.
			barfBlob.flySpeed *= 0.5f;
			this.PlaySoundInRangeRandBarf(MidGame.BOSS_PIG_BARF_SOUND1, 3, 1000f, 200f);
			this.SpitBarfBlobFx(PigGameObj.scrapVec1);
		}
	}

	/// <summary>
	/// Sets targetLoc 384 units above the target player's targeting position and prepares a step
	/// vector of length acc * timestep toward it. The zero check avoids normalizing a zero vector.
	/// </summary>
	private void UpdateTarget(float timestep)
	{
		this.targetLoc.set(this.targetPlayer.getTargetingPos());
		this.targetLoc.y += PigBossSubManager.targetYOffset;
		PigGameObj.scrapVec1.set(this.targetLoc);
		PigGameObj.scrapVec1.subtract(this.pos);
		if (!PigGameObj.scrapVec1.isZero())
		{
			PigGameObj.scrapVec1.normalize();
			PigGameObj.scrapVec1.multiply(PigBossSubManager.acc * timestep);
		}
	}

	public override void SetState(int newState)
	{
		// Collision is switched off on every state change, and each case then sets up its own
		// entry data.
		base.SetState(newState);
		this.CollOn(false);
		switch (this.currentState)
		{
		case STATE_SUPER_SHOT_ATTACK:
			this.myHead.DoFaceSuperShot();
			break;
		case STATE_DO_BOMBS:
			this.bombTimer.reset();
			// Counts throws. Update stops advancing bombTimer once this reaches bombThrowMax,
			// until bombWaitTimer resets it.
			this.bombThrowCount++;
			break;
		case STATE_SETUP_WAIT:
		{
			this.bombThrowCount = 0;
			this.bombWaitTimer.reset();
			// Builds one head plus bodyCount bodies. bodySegLen has exactly two entries, which
			// matches bodyCount 1.
			int bodyCount = 1;
			this.bodySegments = new PigBossBase[bodyCount + 1];
			int segIndex = 0;
			this.bodySegments[segIndex] = PigBossHead.LaunchObj(this.pos, this.myStage);
			this.bodySegments[segIndex].bodySegmentLen = this.bodySegLen[segIndex];
			PigGameObj.scrapVec1.set((float)(-segIndex * this.bodySegLen[segIndex]), 0f);
			PigGameObj.scrapVec1.add(this.pos);
			this.bodySegments[segIndex].pos.set(PigGameObj.scrapVec1);
			this.bodySegments[segIndex].collOn = true;
			this.bodySegments[segIndex].pigBoss = this;
			this.myHead = (PigBossHead)this.bodySegments[0];
			segIndex++;
			for (int i = 0; i < bodyCount; i++)
			{
				int bodyIndex = segIndex + i;
				this.bodySegments[bodyIndex] = PigBossBody.LaunchObj(this.pos, this.myStage);
				this.bodySegments[bodyIndex].bodySegmentLen = this.bodySegLen[bodyIndex];
				PigGameObj.scrapVec1.set((float)(-bodyIndex * this.bodySegLen[bodyIndex]), 0f);
				PigGameObj.scrapVec1.add(this.pos);
				this.bodySegments[bodyIndex].pos.set(PigGameObj.scrapVec1);
				this.bodySegments[bodyIndex].scale.set(2f);
				this.bodySegments[bodyIndex].collOn = true;
				this.bodySegments[bodyIndex].partLeft.animTimeX = i * 200f;
				this.bodySegments[bodyIndex].partLeft.animTimeY = i * 200f;
				this.bodySegments[bodyIndex].pigBoss = this;
			}
			this.myBody = (PigBossBody)this.bodySegments[1];
			// Links neighbours: each later segment's nextSegment is the one before it, each
			// earlier segment's prevSegment the one after, and every segment, including the last
			// one set below, points headSegment at the head.
			for (int i = 0; i < this.bodySegments.Length - 1; i++)
			{
				this.bodySegments[i + 1].nextSegment = this.bodySegments[i];
				this.bodySegments[i].prevSegment = this.bodySegments[i + 1];
				this.bodySegments[i].headSegment = this.bodySegments[0];
			}
			this.bodySegments[this.bodySegments.Length - 1].headSegment = this.bodySegments[0];
			// The first desire is rolled only after the segments exist, because it reads the
			// head's flash position.
			this.SelectEatDesire();
			break;
		}
		case STATE_IDLE:
			this.myHead.SetFaceIdle();
			this.flySpeed = PigBossSubManager.flySpeedMove;
			break;
		case STATE_MOVE_LEFT:
			// Each move entry is the same pattern: record the direction, set the velocity, start
			// paused, and fix moveTargetPos one timer-delay ahead. Example: speed 0.1 with a 500
			// delay puts the target 50 units away.
			this.SetCurrentDirection(-1);
			this.flySpeed = PigBossSubManager.flySpeedMove;
			this.vel.set(-1f, 0f);
			this.vel.multiply(this.flySpeed);
			this.movePause = true;
			this.moveTimer.reset();
			this.moveTargetPos.x = this.pos.x + this.vel.x * this.moveTimer.Delay();
			this.moveTargetPos.y = this.pos.y + this.vel.y * this.moveTimer.Delay();
			this.targetPlayer = MidGame.ClosestCurrentPlayer(this.pos);
			this.bodySegments[0].SetState(this.currentState);
			this.bodySegments[1].SetState(this.currentState);
			break;
		case STATE_MOVE_RIGHT:
			this.SetCurrentDirection(1);
			this.flySpeed = PigBossSubManager.flySpeedMove;
			this.vel.set(1f, 0f);
			this.vel.multiply(this.flySpeed);
			this.movePause = true;
			this.moveTimer.reset();
			this.moveTargetPos.x = this.pos.x + this.vel.x * this.moveTimer.Delay();
			this.moveTargetPos.y = this.pos.y + this.vel.y * this.moveTimer.Delay();
			this.targetPlayer = MidGame.ClosestCurrentPlayer(this.pos);
			this.bodySegments[0].SetState(this.currentState);
			this.bodySegments[1].SetState(this.currentState);
			break;
		case STATE_MOVE_DOWN:
			this.SetCurrentDirection(0);
			this.flySpeed = PigBossSubManager.flySpeedMove;
			this.vel.set(0f, 1f);
			this.vel.multiply(this.flySpeed);
			this.movePause = true;
			this.moveTimer.reset();
			this.moveTargetPos.x = this.pos.x + this.vel.x * this.moveTimer.Delay();
			this.moveTargetPos.y = this.pos.y + this.vel.y * this.moveTimer.Delay();
			this.targetPlayer = MidGame.ClosestCurrentPlayer(this.pos);
			this.bodySegments[0].SetState(this.currentState);
			this.bodySegments[1].SetState(this.currentState);
			break;
		case STATE_MOVE_UP:
			this.SetCurrentDirection(2);
			this.flySpeed = PigBossSubManager.flySpeedMove;
			this.vel.set(0f, -1f);
			this.vel.multiply(this.flySpeed);
			this.movePause = true;
			this.moveTimer.reset();
			this.moveTargetPos.x = this.pos.x + this.vel.x * this.moveTimer.Delay();
			this.moveTargetPos.y = this.pos.y + this.vel.y * this.moveTimer.Delay();
			this.targetPlayer = MidGame.ClosestCurrentPlayer(this.pos);
			this.bodySegments[0].SetState(this.currentState);
			this.bodySegments[1].SetState(this.currentState);
			break;
		case STATE_RETURN_START:
			// Toggles isReturning and immediately re-enters STATE_MOVE_UP or STATE_MOVE_DOWN, so
			// this entry hands off to a vertical move within the same call.
			this.isReturning = !this.isReturning;
			this.rFPos.set(this.pos);
			this.bodySegments[0].SetState(this.currentState);
			this.bodySegments[1].SetState(this.currentState);
			if (this.isReturning)
			{
				this.SetState(STATE_MOVE_UP);
			}
			else
			{
				this.SetState(STATE_MOVE_DOWN);
			}
			break;
		case STATE_PRE_DYING:
			this.myHead.SetFacePreDying();
			PigGameBase.camera2D.CameraShake(250f, 20f);
			break;
		case STATE_DYING:
			this.myHead.SetFaceDying();
			ExplosionBig.LaunchObj(this, this.pos);
			PigGameBase.camera2D.CameraShake(250f, 20f);
			PigGameObj.PlaySoundRand(MidGame.BIG_EXPLODE_SOUND1, 2, 1f);
			break;
		case STATE_PRE_BARF:
			this.myHead.SetFaceHoldBreath();
			// Body scale is captured so a later grow or shrink can lerp from it.
			this.scaleBeforeReset = this.bodySegments[1].scale.x;
			this.PlaySoundInRangeRandFull(MidGame.BOSS_PIG_PRE_BARF_SOUND1, 2, 1500f, 300f);
			break;
		case STATE_BARFING_BIG:
			// Pauses the game for the boss damage wait frames before the barf plays out.
			MidGame.staticMidGame.SetWaitFrames(MidGame.bossDamageWaitFrames);
			this.myHead.SetFaceBarf();
			this.scaleBeforeReset = this.bodySegments[1].scale.x;
			this.fatBeforeReset = this.myBody.GetFat();
			// Target fat after the barf, floored at 0. Example: fat 3 with fatRemoveBarf 2 gives
			// 1, and fat 1 gives 0.
			this.fatAfterBarf = this.fatBeforeReset - (float)this.fatRemoveBarf;
			if (this.fatAfterBarf < 0f)
			{
				this.fatAfterBarf = 0f;
			}
			break;
		case STATE_EAT:
			this.fatBeforeEat = this.myBody.GetFat();
			// Eating adds exactly one unit of fat, lerped in over eatingTime by the STATE_EAT
			// update.
			this.fatAfterEat = this.myBody.GetFat() + 1f;
			this.myHead.SetFaceEat();
			this.bodySegments[0].SetState(this.currentState);
			this.bodySegments[1].SetState(this.currentState);
			break;
		}
	}

	/// <summary>
	/// For every active, live player holding a captured ball within 2200 units of the head, asks
	/// the camera to follow the midpoint between that player and the head. With several such
	/// players, each one issues its own FollowPos call in list order.
	/// </summary>
	private void FocusOnBoss()
	{
		for (int i = 0; i < MidGame.staticMidGame.playerList.Length; i++)
		{
			Player player = MidGame.staticMidGame.playerList[i];
			if (player.activeInLevel && !player.Deleted() && player.CapturedBall())
			{
				float distance = Vec2.distance(player.pos, this.myHead.pos);
				if (distance < 2200f)
				{
					PigGameObj.scrapVec1.set(player.pos);
					PigGameObj.scrapVec1.add(this.myHead.pos);
					PigGameObj.scrapVec1.multiply(0.5f);
					PigGameBase.camera2D.FollowPos(PigGameObj.scrapVec1, this.currentLevel.levelExtentsMin, this.currentLevel.levelExtentsMax, 0.040000003f);
				}
			}
		}
	}

	/// <summary>
	/// Called every frame while dying. A big explosion fires at a random point within 350 units
	/// each time 180 units of step accumulate. Player invincibility is refreshed every call, so it
	/// never runs out during the sequence.
	/// </summary>
	public void DoDyingExplosions(float timestep)
	{
		this.dyingExplodeTimer += timestep;
		if (this.dyingExplodeTimer > PigBossSubManager.dyingExplodeTimeMax)
		{
			this.dyingExplodeTimer = 0f;
			MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 350f);
			PigGameObj.scrapVec1.add(this.pos);
			ExplosionBig.LaunchObj(this, PigGameObj.scrapVec1);
			PigGameBase.camera2D.CameraShake(250f, 20f);
			PigGameObj.PlaySoundRand(MidGame.BIG_EXPLODE_SOUND1, 2, 1f);
		}
		MidGame.staticMidGame.SetPlayerInvincibility(1500f);
		// Every 60 units of step, launches two groups of debris chunks starting 120 units below
		// the centre.
		this.chunkTimer.update(timestep);
		if (this.chunkTimer.isReady())
		{
			this.chunkTimer.reset();
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(this.pos.x, this.pos.y + 120f);
			FxInfoPack.staticPack.spawnRangeX = 250f;
			FxInfoPack.staticPack.spawnRangeY = 200f;
			FxInfoPack.staticPack.speedAdd = 0.9f;
			FxInfoPack.staticPack.speedMin = 0.2f;
			FxInfoPack.staticPack.launchAngleRange = 360f;
			FxInfoPack.staticPack.decelSpeed = 0.0008f;
			FxInfoPack.staticPack.decelSpeedSpin = 0.0003f;
			FxInfoPack.staticPack.spinSpeedAdd = 0.15f;
			FxInfoPack.staticPack.spinSpeedMin = 0.07f;
			switch (UnityEngine.Random.Range(0, 4))
			{
			case 0:
				FxInfoPack.staticPack.newIdleAnimIndex = 56;
				break;
			case 1:
				FxInfoPack.staticPack.newIdleAnimIndex = 57;
				break;
			case 2:
				FxInfoPack.staticPack.newIdleAnimIndex = 58;
				break;
			case 3:
				FxInfoPack.staticPack.newIdleAnimIndex = 92;
				break;
			default:
				FxInfoPack.staticPack.newIdleAnimIndex = 56;
				break;
			}
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.randomizeFrame = true;
			FxInfoPack.staticPack.startScale = 7f;
			FxInfoPack.staticPack.endScale = 0f;
			FxInfoPack.staticPack.lifetime = 1500f;
			FxChunksGeneral.LaunchGroupSpread(2);
			// The second group reuses the pack without clearing it, so the first group's settings
			// carry over and only the fields below change, adding vertical hop values.
			switch (UnityEngine.Random.Range(0, 4))
			{
			case 0:
				FxInfoPack.staticPack.newIdleAnimIndex = 56;
				break;
			case 1:
				FxInfoPack.staticPack.newIdleAnimIndex = 57;
				break;
			case 2:
				FxInfoPack.staticPack.newIdleAnimIndex = 58;
				break;
			case 3:
				FxInfoPack.staticPack.newIdleAnimIndex = 92;
				break;
			default:
				FxInfoPack.staticPack.newIdleAnimIndex = 56;
				break;
			}
			FxInfoPack.staticPack.spawnRangeX = 150f;
			FxInfoPack.staticPack.spawnRangeY = 150f;
			FxInfoPack.staticPack.speedAdd = 0.2f;
			FxInfoPack.staticPack.speedMin = 0.1f;
			FxInfoPack.staticPack.speedAddZ = 0.4f;
			FxInfoPack.staticPack.speedMinZ = 0.4f;
			FxInfoPack.staticPack.zPercentJump = 0.35f;
			FxChunksGeneral.LaunchGroupSpread(2);
		}
	}

	/// <summary>
	/// Every 10000 units of step while moving sideways, the head gets a chance to talk.
	/// </summary>
	private void UpdateTalking(FrameTime frameTime)
	{
		this.talkStartTimer.update(frameTime.GetStep());
		if (this.talkStartTimer.isReady())
		{
			this.talkStartTimer.reset();
			this.myHead.TryTalking();
		}
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		// Step is scaled by lm, and every timer and lerp below uses this scaled step.
		float step = frameTime.GetStep() * this.lm;
		this.oldTime = this.currentStateTime;
		this.currentStateTime += step;
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			this.UpdateTarget(step);
			// Plays flashMax delayed flashes at the head position after a new desire is picked,
			// tinted white for playerNum -1 and otherwise with that player's colour. The camera
			// shakes only if the boss is on screen or in multiplayer.
			if (this.flashCount > 0)
			{
				this.flashTimer.update(step);
				if (this.flashTimer.isReady())
				{
					if (this.OnScreen() || MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.MULTIPLAYER)
					{
						PigGameBase.camera2D.CameraShake(500f, 10f);
					}
					this.flashTimer.reset();
					FxInfoPack.staticPack.Clear();
					FxInfoPack.staticPack.startPos.set(this.flashPos);
					FxInfoPack.staticPack.newIdleAnimIndex = 0;
					FxInfoPack.staticPack.newLoopingAnim = false;
					if (this.playerNum == -1)
					{
						FxInfoPack.staticPack.newRed = 1f;
						FxInfoPack.staticPack.newGreen = 1f;
						FxInfoPack.staticPack.newBlue = 1f;
						FxInfoPack.staticPack.newAlpha = 1f;
					}
					else
					{
						FxInfoPack.staticPack.newRed = Player.pigColors[this.playerNum].r;
						FxInfoPack.staticPack.newGreen = Player.pigColors[this.playerNum].g;
						FxInfoPack.staticPack.newBlue = Player.pigColors[this.playerNum].b;
						FxInfoPack.staticPack.newAlpha = Player.pigColors[this.playerNum].a;
					}
					FxInfoPack.staticPack.startScale = 3f;
					FxInfoPack.staticPack.endScale = 1f;
					FlashObj.LaunchGroupSpread(1);
					this.flashCount--;
				}
			}
			// Grows the desire icon over foodGrowTimer. Example: halfway through the 500 delay,
			// foodScale is 2 * 0.5 = 1. Eating and barfing freeze it.
			if (this.currentState != STATE_EAT && this.currentState != STATE_BARFING_BIG && this.foodScale != 2f)
			{
				this.foodGrowTimer.update(step);
				if (!this.foodGrowTimer.isReady())
				{
					this.foodScale = 2f * this.foodGrowTimer.percentDone();
				}
				else
				{
					this.foodScale = 2f;
				}
			}
			this.attachWiggleAngleTime += step;
			// The stuck counter resets only on frames without a wall hit. While it is zero, the
			// current position and velocity are saved as the last good values.
			if (!this.hadWallCollision)
			{
				this.stuckInsideSameCount = 0;
			}
			else
			{
				this.hadWallCollision = false;
			}
			this.hadPlayerCollision = false;
			if (this.stuckInsideSameCount == 0)
			{
				this.lastGoodPos.set(this.pos);
				this.oldVel.set(this.vel);
			}
			// Bomb cooldown runs outside the bomb state. After bombThrowMax throws, only
			// bombWaitTimer advances, 3000 by default, and then the count clears so bombTimer can
			// run again.
			if (this.currentState != STATE_DO_BOMBS)
			{
				if (this.bombThrowCount >= this.bombThrowMax)
				{
					this.bombWaitTimer.update(step);
					if (this.bombWaitTimer.isReady())
					{
						this.bombThrowCount = 0;
						this.bombWaitTimer.reset();
					}
				}
				else
				{
					this.bombTimer.update(step);
				}
			}
			this.FocusOnBoss();
			switch (this.currentState)
			{
			case STATE_IDLE:
				// Idle never lingers: the next update starts a leftward sweep.
				this.SetState(STATE_MOVE_LEFT);
				break;
			case STATE_MOVE_LEFT:
				this.UpdateTalking(frameTime);
				this.moveTimer.update(step);
				if (this.moveTimer.isReady())
				{
					this.moveTimer.reset();
					// Flipping into a pause re-enters the same state, which re-arms the pause and
					// picks a fresh target ahead of the current position. The break skips movement
					// for this frame.
					this.movePause = !this.movePause;
					if (this.movePause)
					{
						this.SetState(STATE_MOVE_LEFT);
						break;
					}
				}
				// Super shots take priority over bombs, and bombs over movement. A blocked side
				// hands control to STATE_PICK_MOVE.
				if (this.CanMove(-1))
				{
					if (this.myHead.ReadyForSuperShot())
					{
						this.SetState(STATE_SUPER_SHOT_ATTACK);
					}
					else if (this.shootsBombs && this.bombTimer.isReady())
					{
						this.SetState(STATE_DO_BOMBS);
					}
					else if (!this.movePause)
					{
						// Moves 10% of the remaining distance each unpaused frame, so the boss
						// eases toward the target rather than reaching it exactly.
						this.pos.x = UnityEngine.Mathf.Lerp(this.pos.x, this.moveTargetPos.x, PigBossSubManager.moveLerp);
						this.pos.y = UnityEngine.Mathf.Lerp(this.pos.y, this.moveTargetPos.y, PigBossSubManager.moveLerp);
					}
				}
				else
				{
					this.SetState(STATE_PICK_MOVE);
				}
				break;
			case STATE_SUPER_SHOT_ATTACK:
				if (this.myHead.SuperShotDone())
				{
					this.SetState(STATE_IDLE);
				}
				break;
			case STATE_MOVE_RIGHT:
				this.UpdateTalking(frameTime);
				this.moveTimer.update(step);
				if (this.moveTimer.isReady())
				{
					this.moveTimer.reset();
					this.movePause = !this.movePause;
					if (this.movePause)
					{
						this.SetState(STATE_MOVE_RIGHT);
						break;
					}
				}
				if (this.CanMove(1))
				{
					if (this.myHead.ReadyForSuperShot())
					{
						this.SetState(STATE_SUPER_SHOT_ATTACK);
					}
					else if (this.shootsBombs && this.bombTimer.isReady())
					{
						this.SetState(STATE_DO_BOMBS);
					}
					else if (!this.movePause)
					{
						this.pos.x = UnityEngine.Mathf.Lerp(this.pos.x, this.moveTargetPos.x, PigBossSubManager.moveLerp);
						this.pos.y = UnityEngine.Mathf.Lerp(this.pos.y, this.moveTargetPos.y, PigBossSubManager.moveLerp);
					}
				}
				else
				{
					this.SetState(STATE_PICK_MOVE);
				}
				break;
			case STATE_DO_BOMBS:
				// The bomb is released 500 units into the state, then the pattern is chosen again.
				if (this.currentStateTime > 500f)
				{
					this.LaunchBombs(0);
					this.SetState(STATE_PICK_MOVE);
				}
				break;
			case STATE_PICK_MOVE:
				// Picks bombs if ready, otherwise a vertical step whose direction follows
				// isReturning.
				if (this.shootsBombs && this.bombTimer.isReady())
				{
					this.SetState(STATE_DO_BOMBS);
				}
				else if (this.isReturning)
				{
					this.SetState(STATE_MOVE_UP);
				}
				else
				{
					this.SetState(STATE_MOVE_DOWN);
				}
				break;
			case STATE_MOVE_DOWN:
				// Vertical moves toggle movePause without re-entering the state, so the target set
				// on entry stays fixed for the whole step.
				this.moveTimer.update(step);
				if (this.moveTimer.isReady())
				{
					this.moveTimer.reset();
					this.movePause = !this.movePause;
				}
				if (this.CanMove(0))
				{
					// After moveTimeDown (800), resumes sideways travel opposite the previous
					// direction. If the previous move was up, it replays the direction from before
					// that through stateToDirConvert.
					if (this.currentStateTime > this.moveTimeDown)
					{
						if (this.lastDirection == -1)
						{
							this.SetState(STATE_MOVE_RIGHT);
						}
						else if (this.lastDirection == 1)
						{
							this.SetState(STATE_MOVE_LEFT);
						}
						else if (this.lastDirection == 2)
						{
							this.SetState(this.secondLastDirection + this.stateToDirConvert);
						}
						else
						{
							this.SetState(STATE_MOVE_LEFT);
						}
					}
					else if (!this.movePause)
					{
						this.pos.x = UnityEngine.Mathf.Lerp(this.pos.x, this.moveTargetPos.x, PigBossSubManager.moveLerp);
						this.pos.y = UnityEngine.Mathf.Lerp(this.pos.y, this.moveTargetPos.y, PigBossSubManager.moveLerp);
					}
				}
				else
				{
					// Reaching the bottom limit or a floor marks the boss as returning, so the
					// next pick heads up. If lastDirection matches no branch, the state is left
					// unchanged.
					this.isReturning = true;
					if (this.lastDirection == -1)
					{
						this.SetState(STATE_MOVE_RIGHT);
					}
					else if (this.lastDirection == 1)
					{
						this.SetState(STATE_MOVE_LEFT);
					}
					else if (this.lastDirection == 2)
					{
						this.SetState(this.secondLastDirection + this.stateToDirConvert);
					}
				}
				break;
			case STATE_MOVE_UP:
				this.moveTimer.update(step);
				if (this.moveTimer.isReady())
				{
					this.moveTimer.reset();
					this.movePause = !this.movePause;
				}
				if (this.CanMove(2))
				{
					if (this.currentStateTime > this.moveTimeDown)
					{
						if (this.lastDirection == -1)
						{
							this.SetState(STATE_MOVE_RIGHT);
						}
						else if (this.lastDirection == 1)
						{
							this.SetState(STATE_MOVE_LEFT);
						}
						else if (this.lastDirection == 0)
						{
							this.SetState(this.secondLastDirection + this.stateToDirConvert);
						}
						else
						{
							this.SetState(STATE_MOVE_LEFT);
						}
					}
					else if (!this.movePause)
					{
						this.pos.x = UnityEngine.Mathf.Lerp(this.pos.x, this.moveTargetPos.x, PigBossSubManager.moveLerp);
						this.pos.y = UnityEngine.Mathf.Lerp(this.pos.y, this.moveTargetPos.y, PigBossSubManager.moveLerp);
					}
				}
				else
				{
					// Reaching the start height or a ceiling clears returning, so the next pick
					// heads down again.
					this.isReturning = false;
					if (this.lastDirection == -1)
					{
						this.SetState(STATE_MOVE_RIGHT);
					}
					else if (this.lastDirection == 1)
					{
						this.SetState(STATE_MOVE_LEFT);
					}
					else if (this.lastDirection == 0)
					{
						this.SetState(this.secondLastDirection + this.stateToDirConvert);
					}
				}
				break;
			case STATE_RETURN_START:
				// Lerps from the position saved on entry back to startPos over moveTimeReturn
				// (2000). Example: at 1000 the boss is halfway. It then holds there until moveTime
				// (9000) before idling.
				if (this.currentStateTime < this.moveTimeReturn)
				{
					this.pos.x = MathHelp.Lerp(this.rFPos.x, this.startPos.x, this.currentStateTime / this.moveTimeReturn);
					this.pos.y = MathHelp.Lerp(this.rFPos.y, this.startPos.y, this.currentStateTime / this.moveTimeReturn);
				}
				else
				{
					this.pos.set(this.startPos);
					this.bodySegments[0].SetState(STATE_IDLE);
					this.bodySegments[1].SetState(STATE_IDLE);
					if (this.currentStateTime > this.moveTime)
					{
						this.SetState(STATE_IDLE);
						this.lastDirection = 0;
					}
				}
				break;
			case STATE_PRE_BARF:
			{
				// The lv timer re-rolls a random shake offset into lw, which bodyPartUpdate adds
				// to the head's position.
				this.lv.update(step);
				if (this.lv.isReady())
				{
					this.lv.reset();
					float shakeScale = 1f;
					float extraShake = PillBugBase.shakeDistExtra;
					MathHelp.RandVector2(this.lw, CalnoLioBase.Rand, shakeScale * (PillBugBase.shakeDist + extraShake));
				}
				float holdTime = 1000f;
				if (this.currentStateTime >= holdTime)
				{
					this.SetState(STATE_BARFING_BIG);
				}
				break;
			}
			case STATE_BARFING_BIG:
			{
				this.lv.update(step);
				if (this.lv.isReady())
				{
					this.lv.reset();
					float barfSprayDist = 1f;
					float extraShake = 0.25f * PillBugBase.shakeDistExtra;
					MathHelp.RandVector2(this.lw, CalnoLioBase.Rand, barfSprayDist * (0.5f * PillBugBase.shakeDist + extraShake));
				}
				this.barfBlobTimer.update(step);
				if (this.barfBlobTimer.isReady())
				{
					// Re-armed with 20, so three blobs are spat on every tick of this short
					// interval.
					this.barfBlobTimer.reset(20f);
					this.SpitBarfBlob();
					this.SpitBarfBlob();
					this.SpitBarfBlob();
				}
				// Over barfingBigTime (1700), the body scale eases back to 2 and fat eases down to
				// fatAfterBarf. Once done, both are snapped to their final values and a new desire
				// is rolled.
				this.bodySegments[1].scale.set(UnityEngine.Mathf.Lerp(this.scaleBeforeReset, 2f, this.currentStateTime / this.barfingBigTime));
				float fat = UnityEngine.Mathf.Lerp(this.fatBeforeReset, this.fatAfterBarf, this.currentStateTime / this.barfingBigTime);
				this.myBody.SetFat(fat);
				if (this.currentStateTime > this.barfingBigTime)
				{
					this.myBody.SetFat(this.fatAfterBarf);
					this.SetState(STATE_IDLE);
					this.bodySegments[1].scale.set(2f);
					this.scaleBeforeReset = 2f;
					this.SelectEatDesire();
				}
				break;
			}
			case STATE_CAMERA_START:
			{
				MidGame.mouseDrawCursorReset = false;
				// Pans the camera from cameraStartPos to the boss over cameraStartPauseTime (800),
				// then starts the stage-change shake.
				float cameraPercent = this.currentStateTime / PigBossSubManager.cameraStartPauseTime;
				this.cameraPos.x = MathHelp.Lerp(this.cameraStartPos.x, this.pos.x, cameraPercent);
				this.cameraPos.y = MathHelp.Lerp(this.cameraStartPos.y, this.pos.y, cameraPercent);
				PigGameBase.camera2D.FollowPos(this.cameraPos, MidGame.CurrentLevel().levelExtentsMin, MidGame.CurrentLevel().levelExtentsMax);
				if (this.currentStateTime > PigBossSubManager.cameraStartPauseTime)
				{
					this.SetState(STATE_ATTACK_STAGE_CHANGE_PRE);
				}
				break;
			}
			case STATE_ATTACK_STAGE_CHANGE_PRE:
				this.lv.update(step);
				if (this.lv.isReady())
				{
					this.lv.reset();
					MathHelp.RandVector2(this.lw, CalnoLioBase.Rand, 0.5f * PillBugBase.shakeDist);
				}
				if (this.currentStateTime > 1000f)
				{
					this.SetState(STATE_ATTACK_STAGE_CHANGE);
				}
				break;
			case STATE_ATTACK_STAGE_CHANGE:
			{
				float shakeTime = 100f;
				this.lv.update(step);
				if (this.lv.isReady())
				{
					this.lv.reset();
					// Shake radius grows with time through the state, starting at shakeDist and
					// adding up to shakeDist + shakeDistExtra by the 100 mark.
					float shakePercent = this.currentStateTime / shakeTime;
					float extraShake = PillBugBase.shakeDistExtra;
					MathHelp.RandVector2(this.lw, CalnoLioBase.Rand, shakePercent * (PillBugBase.shakeDist + extraShake) + PillBugBase.shakeDist);
				}
				if (this.currentStateTime > shakeTime)
				{
					this.SetState(STATE_CAMERA_END);
				}
				break;
			}
			case STATE_CAMERA_END:
				MidGame.mouseDrawCursorReset = false;
				if (this.currentStateTime > PigBossSubManager.cameraEndPauseTime)
				{
					// Hands the camera back to the player and grants 700 of invincibility before
					// combat resumes.
					MidGame.CurrentPlayer().EndCameraWait();
					MidGame.staticMidGame.SetPlayerInvincibility(700f);
					this.SetState(STATE_IDLE);
				}
				break;
			case STATE_EAT:
			{
				float fatNow = UnityEngine.Mathf.Lerp(this.fatBeforeEat, this.fatAfterEat, this.currentStateTime / this.eatingTime);
				this.myBody.SetFat(fatNow);
				if (this.currentStateTime > this.eatingTime)
				{
					// Health below zero after a meal advances the stage while below stage 2 and
					// otherwise starts dying. The returns skip bodyPartUpdate for this frame.
					if (this.subHealth < 0)
					{
						if (this.myStage < 2)
						{
							this.myBody.ResetFat();
							this.NextStage();
							return;
						}
						this.StartDying();
						return;
					}
					this.myBody.SetFat(this.fatAfterEat);
					this.SetState(STATE_IDLE);
				}
				break;
			}
			case STATE_PLAYER_HIT:
				if (this.currentStateTime > 4000f)
				{
					this.SetState(STATE_IDLE);
				}
				break;
			case STATE_DELETED:
				// One thousand units after deletion begins, the parent manager and this object are
				// torn down. Returning here avoids bodyPartUpdate touching the nulled segments.
				if (this.currentStateTime > 1000f)
				{
					this.pBManager.SetDeleted();
					this.SetDeleted();
					return;
				}
				break;
			case STATE_PRE_DYING:
				if (this.currentStateTime > PigBossSubManager.preDyingTime)
				{
					this.SetState(STATE_DYING);
				}
				break;
			case STATE_DYING:
				this.DoDyingExplosions(step);
				// After dyingTime (5000) of explosions, the game is told the boss is dead.
				if (this.currentStateTime > PigBossSubManager.dyingTime)
				{
					MidGame.staticMidGame.BossIsDead();
					this.SetState(STATE_DELETED);
				}
				break;
			}
			this.bodyPartUpdate();
		}
	}

	private void StartDying()
	{
		// Guards against restarting the death sequence or dying after deletion.
		if (this.currentState != STATE_PRE_DYING && this.currentState != STATE_DYING && !this.deleted)
		{
			this.SetState(STATE_PRE_DYING);
			this.MakeBarfDecalBig();
		}
	}

	/// <summary>
	/// Places the head at the manager position plus the shake offset lw, and the body bodySegLen[1]
	/// negated, that is 96 units, to the right.
	/// </summary>
	public void bodyPartUpdate()
	{
		this.bodySegments[0].pos.set(this.pos);
		this.myHead.pos.add(this.lw);
		PigGameObj.scrapVec1.set((float)(-1 * this.bodySegLen[1]), 0f);
		PigGameObj.scrapVec1.add(this.pos);
		this.bodySegments[1].pos.set(PigGameObj.scrapVec1);
	}

	public override void DrawFromManager()
	{
		if (!this.drawComplete && this.currentState != STATE_DELETED)
		{
			// All shadows are drawn before any part, and both passes go from the last segment to
			// the head, so the head draws on top. drawComplete keeps the boss from drawing twice
			// in a frame.
			for (int i = this.bodySegments.Length - 1; i >= 0; i--)
			{
				this.bodySegments[i].DrawPartShadow();
			}
			for (int i = this.bodySegments.Length - 1; i >= 0; i--)
			{
				this.bodySegments[i].DrawPart();
			}
			PigGameBase.debugDraw.DrawPoint(this.pos, 5f, 1f, 0f, 0f);
			this.drawComplete = true;
		}
	}
}
