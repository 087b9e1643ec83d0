/*
 * A pooled salsa projectile that the level launches, that pigs can eat and spit back, and that
 * pill bugs can lob in an arc onto a target spot. StaticLoad builds one fixed pool of instances,
 * all marked deleted, and LaunchObj reuses the first free one that the level accepts, resetting it
 * through Launch. Each frame, Update moves the shot and runs per-state rules: idle shots slow
 * toward flySpeed, and spit shots leave a trail and turn idle after spitTime. Jumping shots are
 * advanced by JumpingState and drawn specially by Draw. Explode, which runs on any bump, player
 * hit or landing, plays effects, sets STATE_DELETED, and the next gameplay Update returns the
 * instance to the pool.
 */
using System.Runtime.CompilerServices;

/// <summary>
/// Several statics (ballScale, nextAnimFrame, spriteSheet, spriteAnimShared, objList) are shared by
/// every instance, so changing one affects the whole pool.
/// </summary>
public sealed class SalsaShot : BallObj
{
	public SalsaShot()
	{
		this.suckableBall = false;
		this.suctionBallMag = 0f;
		// This is an assignment rather than an increment, so building many instances still leaves
		// the static scale at one fixed tablet value.
		if (MidGame.IsTablet())
		{
			SalsaShot.ballScale = BallObj.ballScaleOrig + Player.tabletExtraScale;
		}
		this.anims = new SpriteAnim[13];
		SalsaShot.spriteAnimShared = new SpriteAnimShared[13];
		this.cellWidth = 32;
		this.cellHeight = 32;
		this.hitWidthHalf = 30f;
		this.hitHeightHalf = this.hitWidthHalf;
		this.flySpeed = 0.25f;
		this.collFlags = 260;
		this.classType = 848;
		this.attackDamageType = 1;
	}

	public override float GetMyBallScale()
	{
		// A captured shot is only resized while it has a special owner; for example, a
		// capturedScaleMod of 0.5 would turn the base 2 into 1.
		if (this.currentState == BallObj.STATE_CAPTURED && this.specialOwnerObj != null)
		{
			return SalsaShot.ballScale * this.capturedScaleMod;
		}
		return SalsaShot.ballScale;
	}

	public static void StaticLoad()
	{
		if (SalsaShot.spriteSheet == null)
		{
			SalsaShot.spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		// The pool is built only once. Later calls only ensure the sprite sheet exists and keep
		// the instances that already exist.
		if (SalsaShot.objList == null)
		{
			SalsaShot.objList = new SalsaShot[SalsaShot.objMax];
			for (int i = 0; i < SalsaShot.objList.Length; i++)
			{
				SalsaShot.objList[i] = new SalsaShot();
				SalsaShot.objList[i].LoadContent();
			}
			// Every instance starts deleted, so LaunchObj treats the whole pool as free.
			for (int j = 0; j < SalsaShot.objList.Length; j++)
			{
				SalsaShot.objList[j].SetDeleted();
			}
		}
	}

	public override void OutOfBounds()
	{
		// oldState is written by SetState and SpitBall. A shot whose previous state was jumping
		// ignores leaving the bounds instead of taking the base out-of-bounds handling.
		if (this.oldState != BallObj.STATE_JUMPING)
		{
			base.OutOfBounds();
		}
	}

	public override void BallHit(BallObj otherBallObj)
	{
		PillBugBase pillBugBase = otherBallObj as PillBugBase;
		// Only a moving spit shot hurts a pill bug. The shared static DamageInfo is cleared and
		// refilled each time, so it must not be held across calls.
		if (pillBugBase != null && this.currentState == BallObj.STATE_SPIT)
		{
			DamageInfo.staticDamage.Clear();
			DamageInfo.staticDamage.instigator = this;
			DamageInfo.staticDamage.attackPos.set(this.pos);
			// The attack direction comes from the shot's facing angle, not its velocity.
			MathHelp.AngToVector(this.angle, PigGameObj.scrapVec1);
			DamageInfo.staticDamage.attackDir.set(PigGameObj.scrapVec1);
			DamageInfo.staticDamage.damageAmount = 1;
			DamageInfo.staticDamage.damageType = 32;
			if (otherBallObj.DamageHit(DamageInfo.staticDamage))
			{
				this.MakeFlash();
			}
		}
	}

	public override bool DamageHit(DamageInfo damageInfo)
	{
		// Incoming damage never affects this shot; it is destroyed only through Explode.
		return false;
	}

	public override void LoadContent()
	{
		int pictureCellSize = 64;
		this.InitAnim(0, true, pictureCellSize, pictureCellSize, new Point(32, 36), 1);
		// Index 12 is the landing-target marker. It is started through PlayAnimExternal and kept
		// in targetAnim, so it runs beside the shot's own current animation.
		this.InitAnim(12, true, pictureCellSize, pictureCellSize, new Point(0, 21), 2);
		this.InitAnim(4, true, pictureCellSize, pictureCellSize, new Point(33, 36), 1);
		this.InitAnim(5, true, pictureCellSize, pictureCellSize, new Point(34, 36), 1);
		this.InitAnim(6, true, pictureCellSize, pictureCellSize, new Point(35, 36), 1);
		this.InitAnim(7, true, pictureCellSize, pictureCellSize, new Point(36, 36), 1);
		this.PlayAnim(0, this.playSpeed);
		this.targetAnim = this.PlayAnimExternal(12, 1f);
		// Parks the unused instance away from play until Launch places it.
		this.pos.x = 600f;
		this.pos.y = 600f;
		this.scale.set(this.GetMyBallScale());
		this.origin.set(0.5f);
	}

	public override void SetState(int newState)
	{
		// The old state must be captured before base.SetState overwrites currentState. Update,
		// OutOfBounds and SpitBall all read it.
		this.oldState = this.currentState;
		int leavingState = this.currentState;
		if (leavingState == BallObj.STATE_CAPTURED)
		{
			this.PlayAnim(0, this.playSpeed);
		}
		base.SetState(newState);
		switch (this.currentState)
		{
		case BallObj.STATE_IDLE:
			this.CollOn(true);
			this.PlayAnim(0, this.playSpeed);
			// Forces a positive x scale so an idle shot is never drawn mirrored.
			this.scale.x = UnityEngine.Mathf.Abs(this.scale.x);
			this.suctionBallMag = 1f;
			return;
		case BallObj.STATE_SPIT:
			this.CollOn(true);
			this.dieTimer.reset();
			// When the shot may not be spat forward, it is moved back onto the eater. Its velocity
			// is reversed and cut to a tenth; for example, (0.7, 0) becomes (-0.07, 0).
			if (!this.canSpitForward)
			{
				this.pos.set(this.eaterPlayer.pos);
				this.kh.set(this.pos);
				float spitBackScale = -0.1f;
				this.vel.multiply(spitBackScale);
				return;
			}
			return;
		case BallObj.STATE_JUMPING:
			this.PlayAnim(4, this.playSpeed);
			return;
		default:
			return;
		}
	}

	public static SalsaShot LaunchObj(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
	{
		// Linear scan of the 50-slot pool. A slot is used only if it is free and the level also
		// grants it a ball slot (a non-negative result). Returns null when neither holds for any
		// slot.
		for (int i = 0; i < SalsaShot.objList.Length; i++)
		{
			if (SalsaShot.objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(SalsaShot.objList[i]) >= 0)
			{
				SalsaShot.objList[i].Launch(spawnPosX, spawnPosY, newAngle, newDirX, newDirY, spit, newSpecialAttr, newSpitterObj);
				return SalsaShot.objList[i];
			}
		}
		return null;
	}

	public override void LaunchByPillbug(Vec2 newJumpTarget)
	{
		// Setting jumpTargetPos before SetState matters. Draw uses it as soon as the state is
		// jumping, and the die timer only starts counting once the jump ends.
		this.jumpTargetPos.set(newJumpTarget);
		this.SetState(BallObj.STATE_JUMPING);
		this.dieTimer.reset();
		this.madeByPillBug = true;
	}

	public void Launch(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
	{
		this.partType = -1;
		this.specialAttribute = 47;
		this.pos.set(spawnPosX, spawnPosY);
		// Spawn is called after pos is set, and the previous position (kh) is synced afterward so
		// the first Update step starts from the spawn point.
		this.Spawn();
		this.kh.set(this.pos);
		this.angle = newAngle;
		this.collRect.FindCollRect(spawnPosX, spawnPosY, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		this.vel.x = newDirX;
		this.vel.y = newDirY;
		// The direction is normalised, so only the chosen speed sets the magnitude: spitSpeed 0.7
		// for a spit, flySpeed 0.25 otherwise. A zero direction relies on how Vec2.normalize
		// handles it.
		this.vel.normalize();
		if (spit)
		{
			this.vel.multiply(this.spitSpeed);
			this.SetState(BallObj.STATE_SPIT);
		}
		else
		{
			this.vel.multiply(this.flySpeed);
			this.SetState(BallObj.STATE_IDLE);
		}
		// Staggers the starting frame across successive launches using a shared counter that wraps
		// at the current animation's frame count. With a one-frame animation it goes 0, then 1,
		// then wraps back to 0.
		this.SetAnimFrame(SalsaShot.nextAnimFrame);
		SalsaShot.nextAnimFrame++;
		if (SalsaShot.nextAnimFrame >= this.currentAnim.NumFrames())
		{
			SalsaShot.nextAnimFrame = 0;
		}
		this.lifeTime = SalsaShot.bombBallLifetime;
		this.lastSpitterObj = newSpitterObj;
		this.originalSpitterObj = newSpitterObj;
		this.eaterPlayer = null;
		this.lastEaterPlayer = null;
		this.PlayAnim(0, this.playSpeed);
	}

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		// Each new SpriteAnim receives the shared data left by the previous instance at the same
		// index, then stores its own back, so all instances end up using one set of shared
		// animation data.
		this.anims[newAnimIndex] = new SpriteAnim(SalsaShot.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, SalsaShot.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
		SalsaShot.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}

	public override bool FavoriteGoalTypeInUse(Player playerObj)
	{
		return MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_EIGHT_BALL;
	}

	public override bool EatenByPig(Player newEaterPlayer)
	{
		// Copies the eater's facing before the base handling, so the shot later spits and trails
		// along the pig's heading.
		this.angle = newEaterPlayer.angle;
		base.EatenByPig(newEaterPlayer);
		return true;
	}

	public override void SpitBall(float newDirX, float newDirY, PigGameObj spitterObj, bool spitFromAttacked)
	{
		// Records the state before the base spit changes it. Only a shot that was not already
		// flying as a spit is checked against the walls.
		this.oldState = this.currentState;
		base.SpitBall(newDirX, newDirY, spitterObj, spitFromAttacked);
		this.kh.set(spitterObj.pos);
		if (this.oldState != BallObj.STATE_SPIT)
		{
			this.TestWalls();
		}
	}

	private void StartExplodeTimer()
	{
	}

	public override bool EndJumping()
	{
		// Landing leaves a burn spot at the current position, then destroys the shot in the same
		// call.
		SalsaBurnSpot.LaunchObj(this.pos, 0f);
		this.Explode(null);
		return false;
	}

	private void MakeTrail()
	{
		// Trails are skipped entirely at the lowest particle setting.
		if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
		{
			FxInfoPack.staticPack.Clear();
			// Places the particle 30 units behind the shot along its facing. At angle 0 this is
			// pos + (-30, 0) before the rotation convention applies.
			float trailOffsetX = -30f;
			PigGameObj.scrapVec1.set(trailOffsetX, 0f);
			MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.angle));
			PigGameObj.scrapVec1.add(this.pos);
			FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);
			FxInfoPack.staticPack.speedAdd = 0.01f;
			FxInfoPack.staticPack.speedMin = 0.01f;
			FxInfoPack.staticPack.velLaunchAngle = this.angle;
			FxInfoPack.staticPack.launchAngleIsVel = true;
			FxInfoPack.staticPack.newIdleAnimIndex = 40;
			FxInfoPack.staticPack.newLoopingAnim = true;
			FxInfoPack.staticPack.randomizeFrame = true;
			// Trail puffs shrink from twice to half the shot's current x scale.
			FxInfoPack.staticPack.startScale = 2f * this.scale.x;
			FxInfoPack.staticPack.endScale = 0.5f * this.scale.x;
			FxChunksGeneral.LaunchGroupSpread(1);
		}
	}

	public void FlashDelete()
	{
		this.MakeFlash();
		this.SetDeleted();
	}

	private void UpdateDieTimer(float timestep)
	{
		// Only shots launched by a pill bug expire, and never while still in the air. The
		// 10000-unit timer is reset both on launch and on spit.
		if (this.madeByPillBug && this.currentState != BallObj.STATE_JUMPING)
		{
			this.dieTimer.update(timestep);
			if (this.dieTimer.isReady())
			{
				this.FlashDelete();
			}
		}
	}

	public override void JumpingState(FrameTime frameTime)
	{
		float step = frameTime.GetStep();
		this.angleTarget += step * SalsaShot.spinSpeed;
		this.targetAnim.Update(frameTime);
		// kj is advanced by kk and kl by kj each step. The jump ends the first time kl drops below
		// zero.
		this.kj += this.kk * step;
		this.kl += this.kj * step;
		if (this.kj <= 0.05f && this.kj > 0f)
		{
			this.PlayAnim(5, this.playSpeed);
		}
		else if (this.kj <= 0f && this.kj >= -0.05f)
		{
			this.PlayAnim(6, this.playSpeed);
		}
		else if (this.kj < -0.05f)
		{
			// The index check comes before PlayAnim, so the whistle plays once when animation 7
			// starts, not every frame.
			if (this.currentAnim.AnimIndex() != 7)
			{
				PigGameObj.PlaySoundRand(MidGame.FALL_WHISTLE1_SOUND, 2);
			}
			this.PlayAnim(7, this.playSpeed);
		}
		if (this.kl < 0f)
		{
			this.EndJumping();
		}
	}

	public override void Update(FrameTime frameTime)
	{
		float step = frameTime.GetStep() * this.lm;
		this.currentStateTime += step;
		// All movement and state rules are frozen while level gameplay is not running; only the
		// base update still runs.
		if (MidGame.staticMidGame.LevelGameplayRunning())
		{
			this.kh.set(this.pos);
			this.pos.add(step * this.vel.x, step * this.vel.y);
			this.currSpeed = this.vel.length();
			int state = this.currentState;
			switch (state)
			{
			case BallObj.STATE_IDLE:
				// An idle shot above flySpeed is slowed by decelMag and capped at bigSpitSpeed.
				// The direction is kept by renormalising and rescaling.
				if (this.currSpeed > this.flySpeed)
				{
					this.currSpeed = MathHelp.Decel(this.currSpeed, step, this.decelMag);
					if (this.currSpeed > BallObj.bigSpitSpeed)
					{
						this.currSpeed = BallObj.bigSpitSpeed;
					}
					this.vel.normalize();
					this.vel.multiply(this.currSpeed);
				}
				this.UpdateDieTimer(step);
				this.WatchBounds();
				break;
			case BallObj.STATE_SPIT:
				this.trailTimer.update(step);
				if (this.trailTimer.isReady())
				{
					this.trailTimer.reset();
					this.MakeTrail();
				}
				// After 2000 units of spit time the shot drops to idle. Its speed is also capped
				// at bigSpitSpeed plus spitterSpeed.
				if (this.currentStateTime > SalsaShot.spitTime)
				{
					this.SetState(BallObj.STATE_IDLE);
				}
				if (this.currSpeed > BallObj.bigSpitSpeed + this.spitterSpeed)
				{
					this.currSpeed = BallObj.bigSpitSpeed + this.spitterSpeed;
					this.vel.normalize();
					this.vel.multiply(this.currSpeed);
				}
				break;
			default:
				// STATE_DELETED, set by Explode, is turned into a real deletion here on the next
				// gameplay frame.
				if (state == SalsaShot.STATE_DELETED)
				{
					this.SetDeleted();
				}
				break;
			}
			// The collision rectangle follows the new position every running frame.
			this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
			this.UpdateCollExtents();
		}
		base.Update(frameTime);
	}

	public bool CheckHurtPlayerByMouth(Player checkPlayer)
	{
		// Pigs currently or last holding the shot are excluded, so a spitter is not hurt by its
		// own shot.
		return this.currentState == BallObj.STATE_SPIT && this.eaterPlayer != checkPlayer && this.lastEaterPlayer != checkPlayer;
	}

	public override bool Explode(PigGameObj hitObj)
	{
		PlaySoundInRange(MidGame.SALSA_SPLAT_SOUND1, 1000f, 300f);
		if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
		{
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(this.pos);
			FxInfoPack.staticPack.spawnRangeX = 10f;
			FxInfoPack.staticPack.spawnRangeY = 10f;
			FxInfoPack.staticPack.speedAdd = 0.6f;
			FxInfoPack.staticPack.speedMin = 0.1f;
			FxInfoPack.staticPack.decelSpeed = 0.0006f;
			FxInfoPack.staticPack.spinSpeedAdd = 0.2f;
			FxInfoPack.staticPack.spinSpeedMin = 0.05f;
			FxInfoPack.staticPack.decelSpeedSpin = 0.0005f;
			FxInfoPack.staticPack.launchAngleRange = 360f;
			FxInfoPack.staticPack.newIdleAnimIndex = 86;
			FxInfoPack.staticPack.newAlpha = 0.75f;
			FxInfoPack.staticPack.playSpeed = 0.1f;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.randomizeFrame = true;
			FxInfoPack.staticPack.startScale = 3f;
			FxInfoPack.staticPack.endScale = 0f;
			FxInfoPack.staticPack.lifetime = 900f;
			// Particle counts scale with the setting: 8 chunks above SOME, 3 at SOME, none at
			// LEAST. The splat sound plays regardless.
			if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
			{
				FxChunksGeneral.LaunchGroupSpread(8);
			}
			else
			{
				FxChunksGeneral.LaunchGroupSpread(3);
			}
		}
		// Deletion is deferred through STATE_DELETED rather than done immediately.
		this.SetState(SalsaShot.STATE_DELETED);
		return true;
	}

	public override bool HitPlayerCheck(Player player)
	{
		player.OutsideDamage();
		this.Explode(player);
		// The player always takes outside damage and the shot always explodes; false is returned
		// to the caller.
		return false;
	}

	private void ThingBumpedUs()
	{
		this.Explode(null);
	}

	public bool OutsideHitTest(PigGameObj testingObj)
	{
		bool result = false;
		// Compares the shot's facing unit vector with the direction to the object. A dot above 0.8
		// means the object lies within about 36.9 degrees of straight ahead. A zero offset stays
		// unnormalised, giving a dot of 0, so there is no hit.
		PigGameObj.scrapVec1.set(1f, 0f);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.angle));
		PigGameObj.scrapVec2.set(testingObj.pos);
		PigGameObj.scrapVec2.subtract(this.pos);
		if (!PigGameObj.scrapVec2.isZero())
		{
			PigGameObj.scrapVec2.normalize();
		}
		float facingDot = Vec2.dot(PigGameObj.scrapVec1, PigGameObj.scrapVec2);
		if (facingDot > 0.8f)
		{
			DamageInfo.staticDamage.Clear();
			DamageInfo.staticDamage.instigator = this.lastSpitterObj;
			DamageInfo.staticDamage.attackPos.set(this.pos);
			DamageInfo.staticDamage.damageAmount = 1;
			DamageInfo.staticDamage.damager = this;
			DamageInfo.staticDamage.damageType = 1;
			testingObj.DamageHit(DamageInfo.staticDamage);
			result = true;
		}
		return result;
	}

	public override void OtherBallTest(BallObj otherBallObj)
	{
		// Any change to velocity made by the base ball-versus-ball handling counts as a bump and
		// explodes the shot.
		this.testVelX = this.vel.x;
		this.testVelY = this.vel.y;
		base.OtherBallTest(otherBallObj);
		if (this.testVelX != this.vel.x || this.testVelY != this.vel.y)
		{
			this.ThingBumpedUs();
		}
	}

	public override void DrawShadow()
	{
		if (this.currentState != BallObj.STATE_JUMPING)
		{
			base.DrawShadow();
		}
	}

	public override void Draw()
	{
		if (this.currentState != BallObj.STATE_JUMPING)
		{
			base.Draw();
			return;
		}
		// While jumping, the target marker is drawn twice at the landing spot: once at normal
		// scale unrotated, and once at double scale spinning at 0.2 of angleTarget with 0.5 alpha.
		PigGameObj.scrapDrawVec2.set(this.scale);
		this.targetAnim.Draw(this.jumpTargetPos, 0f * this.angleTarget, this.origin, PigGameObj.scrapDrawVec2, 1f, 1f, 1f, 1f);
		PigGameObj.scrapDrawVec2.multiply(2f);
		this.targetAnim.Draw(this.jumpTargetPos, 0.2f * this.angleTarget, this.origin, PigGameObj.scrapDrawVec2, 1f, 1f, 1f, 0.5f);
		// The shot itself is first drawn at pos with zero colour and half alpha. It is then
		// redrawn at camera-prepared vectors built from kl, in its own colour.
		this.currentAnim.Draw(this.pos, this.angle, this.origin, this.scale, 0f, 0f, 0f, 0.5f);
		PigGameObj.PrepScrapDrawVecsCamera(this.pos, this.kl, this.scale, this.kl);
		this.currentAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, PigGameObj.scrapDrawVec2, this.color);
	}

	private DelayTimer trailChunkTimer = new DelayTimer(50f);

	private Vec2 forwardVec = new Vec2(0f);

	private DelayTimer trailTimer = new DelayTimer(30f);

	/// <summary>
	/// Counts only for pill-bug shots. Once ready, the shot flashes and is deleted.
	/// </summary>
	private DelayTimer dieTimer = new DelayTimer(10000f);

	private AttachInfo attachInfo = new AttachInfo();

	private static SpriteSheet spriteSheet;

	private static SpriteAnimShared[] spriteAnimShared;

	public const int ANIMS_UP = 4;

	public const int ANIMS_UP_PART = 5;

	public const int ANIMS_DOWN_PART = 6;

	public const int ANIMS_DOWN = 7;

	public const int ANIMS_STUCK_SIDE = 8;

	public const int ANIMS_STUCK_DOWN = 9;

	public const int ANIMS_STUCK_DOWN_IDLE = 10;

	public const int ANIMS_TARGET = 12;

	public const int STATE_DELETED = 29;

	public const int objMax = 50;

	private static SalsaShot[] objList;

	/// <summary>
	/// Shared across all instances by Launch to stagger animation frames.
	/// </summary>
	private static int nextAnimFrame;

	private static float bombBallLifetime;

	public float playSpeed = 1f;

	private float lifeTime;

	private static float spitTime = 2000f;

	private static float stuckTime = 150f;

	private static float shudderTime = 500f;

	private static float spinSpeed = 0.1f;

	private static float ballScale = 2f;

	private static float stuckAttachTime = 5000f;

	/// <summary>
	/// Velocity snapshot taken before base.OtherBallTest, used to detect a bump.
	/// </summary>
	private float testVelX;

	private float testVelY;

	private SpriteAnim targetAnim;

	private int oldState;

	private float spitSpeed = 0.7f;

	protected float spitterSpeed;

	protected float decelMag = 0.0003f;
}
