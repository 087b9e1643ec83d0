/*
 * Pooled ball projectile that can be spat, thrown at a player, or drift idle, and that sticks in
 * place when it hits a wall, a player or a captured bubble gum ball. StaticLoad must run before
 * LaunchObj: it builds a fixed pool of objMax instances, all marked deleted, and LaunchObj reuses
 * the first free one the level accepts. Launch resets per-shot state and enters SPIT or IDLE,
 * while LaunchByPillbug enters THROWN and homes on a player. Update moves the ball, runs the state
 * logic, then refreshes the collision rect, and SetState runs exit actions for the old state
 * before entry actions for the new one. Once canDie is set, dieTimer removes the ball in IDLE or
 * STUCK; THROWN balls expire after flyTime instead.
 */
using System;

public sealed class PieBall : BallObj
{
	/// <summary>
	/// Shared by every pooled instance; StaticLoad loads it once before any instance builds its
	/// animations.
	/// </summary>
	private static SpriteSheet spriteSheet;

	private static SpriteAnimShared[] spriteAnimShared;

	private const int ANIMS_UP = 4;

	private const int ANIMS_STUCK_DOWN = 9;

	/// <summary>
	/// Entered from wall hits, player hits and captured bubble gum; the ball stops, turns collision
	/// off and waits on dieTimer.
	/// </summary>
	private const int STATE_STUCK = 81;

	/// <summary>
	/// Homing state entered only through LaunchByPillbug; Update steers toward homingTarget each
	/// step.
	/// </summary>
	private const int STATE_THROWN = 91;

	private static float spitTime = 2000f;

	private static float flyTime = 8000f;

	private static float stuckTime = 150f;

	private static float spinSpeed = 0.1f;

	/// <summary>
	/// Static, so the tablet adjustment in the constructor changes it for every instance.
	/// </summary>
	private static float ballScale = 2f;

	/// <summary>
	/// Launch speed for spat balls; non-spat launches use flySpeed instead, because the direction
	/// is normalized before scaling.
	/// </summary>
	private static float spitSpeed = 0.8f;

	public const int objMax = 200;

	private static PieBall[] objList;

	/// <summary>
	/// Rotates the starting frame across successive launches so pooled balls do not all show the
	/// same frame.
	/// </summary>
	private static int nextAnimFrame;

	private static float bombBallLifetime;

	public float playSpeed = 1f;

	private DelayTimer trailChunkTimer = new DelayTimer(50.0f);

	private Vec2 forwardVec = new Vec2(0.0f);

	private float lifeTime;

	private bool spinning;

	private bool spinningClockwise;

	private bool spinningCounterClockwise = true;

	protected float decelMag = 0.0003f;

	private DelayTimer trailTimer = new DelayTimer(30.0f);

	/// <summary>
	/// Only advances while canDie is true, and only from the IDLE and STUCK branches of Update.
	/// </summary>
	private DelayTimer dieTimer = new DelayTimer(3000.0f);

	private float testVelX;

	private float testVelY;

	/// <summary>
	/// Set by entering STUCK or by LaunchByPillbug; cleared by Launch and SetDeleted, so a fresh
	/// idle or spat ball never times out.
	/// </summary>
	private bool canDie;

	/// <summary>
	/// Player a THROWN ball steers toward; a null target makes Update drop the ball back to IDLE.
	/// </summary>
	private Player homingTarget;

	public override float GetMyBallScale()
	{
		// A captured ball with a special owner is drawn scaled by capturedScaleMod; every other
		// case uses the shared ballScale.
		if (currentState == STATE_CAPTURED && specialOwnerObj != null)
		{
			return ballScale * capturedScaleMod;
		}
		return ballScale;
	}

	/// <summary>
	/// Loading the pool only when objList is null makes repeat calls cheap; each instance loads its
	/// content before being marked deleted, so every slot starts free for LaunchObj.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		if (objList != null)
		{
			return;
		}
		objList = new PieBall[objMax];
		for (int i = 0; i < objList.Length; i++)
		{
			objList[i] = new PieBall();
			objList[i].LoadContent();
		}
		for (int j = 0; j < objList.Length; j++)
		{
			objList[j].SetDeleted();
		}
	}

	public PieBall()
	{
		suckableBall = true;
		canDie = false;
		suckInSpeedMax = 0.4f;
		suckInSpeedMaxSquared = suckInSpeedMax * suckInSpeedMax;
		if (MidGame.IsTablet())
		{
			// Writes the static ballScale, so whichever instance is constructed last sets the
			// value for all of them.
			ballScale = BallObj.ballScaleOrig + Player.tabletExtraScale;
		}
		anims = new SpriteAnim[13];
		spriteAnimShared = new SpriteAnimShared[13];
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 30f;
		hitHeightHalf = hitWidthHalf;
		flySpeed = 0.25f;
		// Collision flags and class type are kept as raw numbers; other code can test classType to
		// tell this ball apart.
		collFlags = 4 | 0x80;
		classType = 817;
		attackDamageType = 1;
	}

	public override void SetDeleted()
	{
		// Clears the homing target and death permission so a reused pool slot cannot carry them
		// into its next launch.
		base.SetDeleted();
		canDie = false;
		homingTarget = null;
	}

	public override float SuctionBallMag()
	{
		// Spat or stuck balls report zero suction strength so a player cannot pull them in; any
		// other state clears spinning as a side effect.
		if (currentState == STATE_SPIT || currentState == STATE_STUCK)
		{
			return 0f;
		}
		spinning = false;
		return suctionBallMag;
	}

	public override void SlowDownGoop()
	{
		// Slowing goop is handled exactly like a wall hit, which sticks the ball.
		HitWallBounce(null);
	}

	public override void BallHit(BallObj otherBallObj)
	{
		if (otherBallObj is PillBugBase)
		{
			// Pill bugs take damage only from a spat ball; in other states the collision does
			// nothing here.
			if (currentState != STATE_SPIT)
			{
				return;
			}
			DamageInfo.staticDamage.Clear();
			DamageInfo.staticDamage.instigator = this;
			DamageInfo.staticDamage.attackPos.set(pos);
			MathHelp.AngToVector(angle, PigGameObj.scrapVec1);
			DamageInfo.staticDamage.attackDir.set(PigGameObj.scrapVec1);
			DamageInfo.staticDamage.damageAmount = 1;
			DamageInfo.staticDamage.damageType = 32;
			otherBallObj.DamageHit(DamageInfo.staticDamage);
		}
		else if (otherBallObj.specialAttribute == 17)
		{
			BubbleGumBall bubbleGumBall = (BubbleGumBall)otherBallObj;
			if (bubbleGumBall != null && bubbleGumBall.InCapturedState())
			{
				SetState(STATE_STUCK);
			}
		}
	}

	public override bool DamageHit(DamageInfo damageInfo)
	{
		// Incoming damage is ignored in every state.
		return false;
	}

	public override void LoadContent()
	{
		int cellRows = 32;
		// Animation 0 is the flying frame and animation 9 the stuck frame, each a single cell in
		// the shared sheet.
		InitAnim(0, newLooping: true, 32, cellRows, new Point(5, 3), 1);
		InitAnim(9, newLooping: true, 32, cellRows, new Point(8, 5), 1);
		PlayAnim(0, playSpeed);
		pos.x = 600f;
		pos.y = 600f;
		scale.set(GetMyBallScale());
		origin.set(0.5f);
	}

	public override void SetState(int newState)
	{
		// Exit actions, keyed on the state being left: leaving CAPTURED restores the flying
		// animation, and leaving THROWN drops the homing target.
		switch (currentState)
		{
		case STATE_CAPTURED:
			PlayAnim(0, playSpeed);
			break;
		case STATE_THROWN:
			homingTarget = null;
			break;
		}
		base.SetState(newState);
		// Entry actions for the new state, run after base.SetState has updated currentState.
		switch (currentState)
		{
		case STATE_IDLE:
			CollOn(true);
			PlayAnim(0, playSpeed);
			scale.x = UnityEngine.Mathf.Abs(scale.x);
			suctionBallMag = 1f;
			break;
		case STATE_SPIT:
			CollOn(true);
			dieTimer.reset();
			break;
		case STATE_STUCK:
			// Sticking enables the die timer but does not reset it, so the remaining time depends
			// on its last reset.
			canDie = true;
			PlayAnim(9, playSpeed);
			CollOn(false);
			vel.set(0f);
			suctionBallMag = 0f;
			// The splat sound plays only for balls on screen.
			if (this.OnScreen())
			{
				PigGameObj.PlaySound(MidGame.BIRD_EGG_SPLAT_SOUND);
			}
			break;
		}
	}

	/// <summary>
	/// Returns the first deleted slot the current level registers, or null when every slot is in
	/// use or the level refuses.
	/// </summary>
	public static PieBall LaunchObj(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
	{
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(objList[i]) >= 0)
			{
				objList[i].Launch(spawnPosX, spawnPosY, newAngle, newDirX, newDirY, spit, newSpecialAttr, newSpitterObj);
				return objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Resets dieTimer and sets canDie after entering THROWN, so the ball can later time out once
	/// it has stuck or gone idle.
	/// </summary>
	public void LaunchByPillbug(Player targetObj)
	{
		homingTarget = targetObj;
		SetState(STATE_THROWN);
		dieTimer.reset();
		canDie = true;
		madeByPillBug = true;
	}

	/// <summary>
	/// Reinitializes a pooled instance: clears targets and ownership, places it, rebuilds its
	/// collision box, then sets speed and state from the spit flag.
	/// </summary>
	public void Launch(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
	{
		homingTarget = null;
		canDie = false;
		partType = -1;
		specialAttribute = 16;
		pos.set(spawnPosX, spawnPosY);
		Spawn();
		// kh holds the previous position; seeding it with the spawn point keeps the first step
		// from tracing from a stale location.
		kh.set(pos);
		angle = newAngle;
		collRect.FindCollRect(spawnPosX, spawnPosY, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		vel.x = newDirX;
		vel.y = newDirY;
		vel.normalize();
		if (spit)
		{
			vel.multiply(spitSpeed);
			SetState(STATE_SPIT);
		}
		else
		{
			vel.multiply(flySpeed);
			SetState(STATE_IDLE);
		}
		// Frame counter wraps at the current animation's frame count; with one frame it stays at
		// 0.
		SetAnimFrame(nextAnimFrame);
		nextAnimFrame++;
		if (nextAnimFrame >= currentAnim.NumFrames())
		{
			nextAnimFrame = 0;
		}
		lifeTime = bombBallLifetime;
		lastSpitterObj = newSpitterObj;
		originalSpitterObj = newSpitterObj;
		eaterPlayer = null;
		lastEaterPlayer = null;
		spinning = false;
		PlayAnim(0, playSpeed);
	}

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	public override void OutOfBounds()
	{
		// A stuck ball ignores out-of-bounds handling and stays where it landed.
		if (currentState != STATE_STUCK)
		{
			base.OutOfBounds();
		}
	}

	public override bool FavoriteGoalTypeInUse(Player playerObj)
	{
		return MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_EIGHT_BALL;
	}

	public override bool EatenByPig(Player newEaterPlayer)
	{
		SetDeleted();
		return Deleted();
	}

	public override void SpitBall(float newDirX, float newDirY, PigGameObj spitterObj, bool spitFromAttacked)
	{
		base.SpitBall(newDirX, newDirY, spitterObj, spitFromAttacked);
	}

	/// <summary>
	/// Spawns an explosion and a flash at the ball and reports false.
	/// </summary>
	private bool EndJumping()
	{
		Explosion.LaunchObj(this, pos, 1f, 0);
		MakeFlash();
		return false;
	}

	private void MakeTrail()
	{
		// Skipped at the lowest particle setting.
		if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
		{
			FxInfoPack.staticPack.Clear();
			// Offset of 30 units behind the ball along its angle; with angle 0 at (100, 50) the
			// trail chunk spawns at (70, 50).
			float x = -30f;
			PigGameObj.scrapVec1.set(x, 0f);
			MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle));
			PigGameObj.scrapVec1.add(pos);
			FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);
			FxInfoPack.staticPack.speedAdd = 0.01f;
			FxInfoPack.staticPack.speedMin = 0.01f;
			FxInfoPack.staticPack.velLaunchAngle = angle;
			FxInfoPack.staticPack.launchAngleIsVel = true;
			FxInfoPack.staticPack.newIdleAnimIndex = 40;
			FxInfoPack.staticPack.newLoopingAnim = true;
			FxInfoPack.staticPack.randomizeFrame = true;
			// Trail chunks start at twice the ball's width scale and shrink to half of it.
			FxInfoPack.staticPack.startScale = 2f * scale.x;
			FxInfoPack.staticPack.endScale = 0.5f * scale.x;
			FxChunksGeneral.LaunchGroupSpread(1);
		}
	}

	private void DoDie()
	{
		MakeFlash();
		SetDeleted();
	}

	private void UpdateDieTimer(float timestep)
	{
		if (canDie)
		{
			dieTimer.update(timestep);
			if (dieTimer.isReady())
			{
				DoDie();
			}
		}
	}

	public override void Update(FrameTime frameTime)
	{
		// Time is scaled by lm before it moves the ball and advances state time.
		float timestep = frameTime.GetStep() * lm;
		currentStateTime += timestep;
		if (currentState == STATE_SPIT || currentState == STATE_STUCK)
		{
			spinning = false;
		}
		if (MidGame.staticMidGame.LevelGameplayRunning())
		{
			// Stores the old position before integrating velocity, so kh always trails pos by one
			// step.
			kh.set(pos);
			pos.add(timestep * vel.x, timestep * vel.y);
			currSpeed = vel.length();
			switch (currentState)
			{
			case STATE_IDLE:
				// Only an idle ball moving faster than flySpeed decelerates, capped at
				// bigSpitSpeed, keeping its direction by normalizing then rescaling.
				if (currSpeed > flySpeed)
				{
					currSpeed = MathHelp.Decel(currSpeed, timestep, decelMag);
					if (currSpeed > bigSpitSpeed)
					{
						currSpeed = bigSpitSpeed;
					}
					vel.normalize();
					vel.multiply(currSpeed);
				}
				UpdateDieTimer(timestep);
				WatchBounds();
				break;
			case STATE_STUCK:
				UpdateDieTimer(timestep);
				vel.set(0f);
				break;
			case STATE_THROWN:
				if (homingTarget != null)
				{
					CalculateTrackingInfo();
					trailTimer.update(timestep);
					if (trailTimer.isReady())
					{
						trailTimer.reset();
						MakeTrail();
					}
					if (currentStateTime > flyTime)
					{
						DoDie();
					}
				}
				else
				{
					SetState(STATE_IDLE);
				}
				break;
			}
			// The collision rect is rebuilt only while gameplay runs, from the position after this
			// step's movement.
			collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
			UpdateCollExtents();
		}
		base.Update(frameTime);
	}

	public void CalculateTrackingInfo()
	{
		vel.set(CalculateTrackingInfoVec(homingTarget.pos, pos));
		vel.normalize();
		// VectorToAng's radians are converted to degrees for angle; a target directly along +x
		// gives 0.
		angle = 180f * MathHelp.VectorToAng(vel) / (float)Math.PI;
		vel.multiply(flySpeed);
	}

	public static Vec2 CalculateTrackingInfoVec(Vec2 endPos, Vec2 beginPos)
	{
		Vec2 vec = new Vec2(0f);
		vec.set(endPos.x - beginPos.x, endPos.y - beginPos.y);
		return vec;
	}

	public bool CheckHurtPlayerByMouth(Player checkPlayer)
	{
		// A spat ball hurts any player except its current or last eater; a stuck ball does the
		// same only during its first stuckTime of being stuck.
		if (currentState == STATE_SPIT)
		{
			if (eaterPlayer != checkPlayer)
			{
				return lastEaterPlayer != checkPlayer;
			}
			return false;
		}
		if (currentState == STATE_STUCK)
		{
			if (currentStateTime < stuckTime && eaterPlayer != checkPlayer)
			{
				return lastEaterPlayer != checkPlayer;
			}
			return false;
		}
		return false;
	}

	public override void TestWalls()
	{
		// Wall tests are skipped while stuck or with collision off, so stuck balls never
		// re-trigger HitWallBounce.
		if (currentState != STATE_STUCK && collOn)
		{
			base.TestWalls();
		}
	}

	public override void TestJumpAgain(PigGameObj hitObj)
	{
		if (currentState != STATE_STUCK)
		{
			SetState(STATE_STUCK);
		}
	}

	public override void HitWallBounce(CollHit collHit)
	{
		if (currentState != STATE_STUCK)
		{
			SetState(STATE_STUCK);
		}
	}

	public override bool HitPlayerCheck(Player player)
	{
		// Returns false in every case; a spat or thrown ball damages a player other than its
		// eaters and then sticks.
		if (currentState == STATE_SPIT || currentState == STATE_THROWN)
		{
			if (eaterPlayer != player && lastEaterPlayer != player)
			{
				player.OutsideDamage();
				SetState(STATE_STUCK);
				return false;
			}
		}
		return false;
	}

	public bool IsStuck()
	{
		return currentState == STATE_STUCK;
	}

	public override bool AcceptsCollisionChanges(BallObj otherBallObj)
	{
		// A stuck ball refuses collision responses from other balls.
		if (currentState != STATE_STUCK)
		{
			return base.AcceptsCollisionChanges(otherBallObj);
		}
		return false;
	}

	public override void OtherBallTest(BallObj otherBallObj)
	{
		// Saves the velocity from before the base ball-to-ball test runs.
		testVelX = vel.x;
		testVelY = vel.y;
		base.OtherBallTest(otherBallObj);
	}

	public override void DrawBall()
	{
		// Back flash is drawn first so the ball sprite appears on top of it.
		BallObj.DrawBackFlash(this);
		currentAnim.ClampFrameNum();
		DrawSpriteAnimCamera(currentAnim, 0, cellWidth, cellHeight);
		PigGameBase.debugDraw.DrawCircle(pos, hitWidthHalf, 1f, 1f, 1f);
	}
}
