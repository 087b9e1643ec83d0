/*
 * Runs a pooled ball that a player can eat and spit out; while spat or held it throws off bubble
 * effects and sweeps a rotating line against wall objects every step. StaticLoad must run before
 * LaunchObj. It builds 200 instances once and marks them deleted, and LaunchObj reuses the first
 * deleted one the level accepts. Launch resets per-use state and picks the idle or spit state, and
 * Update then drives the state machine. Once eaten, a lifetime counts down, and when it runs out
 * the ball is either deleted or, for a respawner instance, regrown at its last spawn position.
 * ballScale, the shared animation data and nextAnimFrame are static, so all instances share them.
 */
using System;
using UnityEngine;

public sealed class ScrubSpongeBall : BallGrabObj
{

	public const int ANIMS_IDLE = 0;
	/// <summary>
	/// Set only by SetRespawnVersion; when true, lifetime expiry sends the ball to respawn wait
	/// instead of deleting it.
	/// </summary>
	private bool respawnerVersion;
	public const int objMax = 200;
	/// <summary>
	/// Filled by StaticLoad; LaunchObj reads its Length, so StaticLoad has to run first.
	/// </summary>
	public static ScrubSpongeBall[] objList;
	private static SpriteSheet spriteSheet;
	private static SpriteAnimShared[] spriteAnimShared;
	/// <summary>
	/// Shared across launches so successive balls start on different frames; wraps to 0 at the
	/// current animation's frame count.
	/// </summary>
	private static int nextAnimFrame;
	/// <summary>
	/// Restored by both Launch and SpitBall, and counted down in frame-step units only after the
	/// ball has been eaten.
	/// </summary>
	private static float spongeBallLifetime = 8000f;
	private static float ballScale = 2f;
	private float lifeTime;
	private bool eatenByPlayer;
	public float playSpeed = 1f;
	/// <summary>
	/// Time spent in respawn wait before the ball is moved back and starts regrowing.
	/// </summary>
	private float respawnTime = 8000f;
	private Vec2 originalPos = new Vec2();
	/// <summary>
	/// Stays zero unless SetRespawnVersion supplies a direction; a non-zero value makes the
	/// respawned ball come back already spat that way.
	/// </summary>
	private Vec2 originalVel = new Vec2(0f);
	/// <summary>
	/// Hit half-size while spat (set in SpitBall); regularWidth is restored whenever the ball
	/// enters the idle state.
	/// </summary>
	private float scrubWidth = 40f;
	private float regularWidth = 20f;
	/// <summary>
	/// Paces UpdateBubbleFx, which emits two bubbles each time this fires.
	/// </summary>
	private DelayTimer bubbleTimer = new DelayTimer(20f);
	/// <summary>
	/// Length of the rotating probe line in CheckToScrubBigger; scrubAngle advances by scrubSpin
	/// degrees per unit of step.
	/// </summary>
	private float scrubRadius = 100f;
	private float scrubAngle;
	private float scrubSpin = 1f;

	public ScrubSpongeBall()
	{
		this.suckableBall = true;
		this.suckInSpeedMax = 0.2f;
		this.suckInSpeedMaxSquared = this.suckInSpeedMax * this.suckInSpeedMax;
		if (MidGame.IsTablet())
		{
			// Writes the static scale, so every construction on a tablet sets it for all
			// instances.
			ScrubSpongeBall.ballScale = BallObj.ballScaleOrig + Player.tabletExtraScale;
		}
		this.anims = new SpriteAnim[13];
		// A new shared array is allocated on every construction and replaces the static one.
		ScrubSpongeBall.spriteAnimShared = new SpriteAnimShared[13];
		this.cellWidth = 32;
		this.cellHeight = 32;
		// This is a static on the base class, so the value applies wherever
		// BallGrabObj.spitFlyFastTime is read.
		BallGrabObj.spitFlyFastTime = 3000f;
		this.hitWidthHalf = 20f;
		this.hitHeightHalf = this.hitWidthHalf;
		this.hitWidthSquared = this.hitWidthHalf * this.hitWidthHalf;
		this.spitSpeed = 0.8f;
		this.flySpeed = 0.04f;
		this.kf = 0.0006f;
		this.suctionBallMag = 0.5f;
		this.classType = 828;
		this.doesFastDamage = true;
		this.doesAnySpeedDamage = true;
		this.bounceEnergy = 1f;
	}

	/// <summary>
	/// A captured ball with an owner is drawn at the static scale times capturedScaleMod; in every
	/// other case the plain static scale is used.
	/// </summary>
	public override float GetMyBallScale()
	{
		if (this.currentState == BallObj.STATE_CAPTURED && this.specialOwnerObj != null)
		{
			return ScrubSpongeBall.ballScale * this.capturedScaleMod;
		}
		return ScrubSpongeBall.ballScale;
	}

	/// <summary>
	/// The pool is built only once. Every slot is then marked deleted so that all 200 are free for
	/// LaunchObj.
	/// </summary>
	public static void StaticLoad()
	{
		if (ScrubSpongeBall.spriteSheet == null)
		{
			ScrubSpongeBall.spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		if (ScrubSpongeBall.objList == null)
		{
			ScrubSpongeBall.objList = new ScrubSpongeBall[200];
			for (int i = 0; i < ScrubSpongeBall.objList.Length; i++)
			{
				ScrubSpongeBall.objList[i] = new ScrubSpongeBall();
				ScrubSpongeBall.objList[i].LoadContent();
			}
			for (int i = 0; i < ScrubSpongeBall.objList.Length; i++)
			{
				ScrubSpongeBall.objList[i].SetDeleted();
			}
		}
	}

	/// <summary>
	/// Only an idle ball exerts suction; every other state returns 0.
	/// </summary>
	public override float SuctionBallMag()
	{
		if (this.currentState == BallObj.STATE_IDLE)
		{
			return this.suctionBallMag;
		}
		return 0f;
	}

	/// <summary>
	/// Reports every damage hit as not taken, so the ball ignores damage.
	/// </summary>
	public override bool DamageHit(DamageInfo damageInfo)
	{
		return false;
	}

	public override void LoadContent()
	{
		// Overrides the 32-wide cell the constructor set. The frame below starts at pixel (38*32,
		// 5*32) = (1216, 160).
		this.cellWidth = 48;
		this.cellHeight = 32;
		int imageScale = 32;
		int animI = 0;
		this.anims[animI] = new SpriteAnim(ScrubSpongeBall.spriteAnimShared[animI], animI, true, ScrubSpongeBall.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(38 * imageScale, 5 * imageScale), 1, this.animTimePerFrame);
		PlayAnim(0, this.playSpeed);
		// Parks the pooled instance off at (600, 600) until Launch places it.
		pos.x = 600f;
		pos.y = 600f;
		this.scale.set(GetMyBallScale());
		this.origin.set(0.5f);
	}

    /// <summary>
    /// Launch overwrites specialAttribute with 41, so this must be called after Launch for the
    /// value 50 to stay.
    /// </summary>
    public void SetRespawnVersion(Vec2 scrapVecB)
	{
		this.originalVel.set(scrapVecB);
		this.respawnerVersion = true;
		this.specialAttribute = 50;
	}

	/// <summary>
	/// After the base change, entering idle shrinks the hit box back from scrubWidth 40 to
	/// regularWidth 20 (squared 400) and re-enables collision.
	/// </summary>
	public override void SetState(int newState)
	{
		base.SetState(newState);
		switch (this.currentState)
		{
		case BallObj.STATE_IDLE:
			this.hitWidthHalf = this.regularWidth;
			this.hitHeightHalf = this.regularWidth;
			this.hitWidthSquared = this.hitWidthHalf * this.hitWidthHalf;
			CollOn(true);
			break;
		}
	}

	/// <summary>
	/// Scans the pool linearly and takes the first deleted instance whose slot the level grants (a
	/// result of 0 or more). It returns null when none qualifies, so callers must check for null.
	/// </summary>
	public static ScrubSpongeBall LaunchObj(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, PigGameObj newSpitterObj)
	{
		for (int i = 0; i < ScrubSpongeBall.objList.Length; i++)
		{
			if (ScrubSpongeBall.objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(ScrubSpongeBall.objList[i]) >= 0)
			{
				ScrubSpongeBall.objList[i].Launch(spawnPosX, spawnPosY, newAngle, newDirX, newDirY, spit, newSpitterObj);
				return ScrubSpongeBall.objList[i];
			}
		}
		return null;
	}

	public void Launch(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, PigGameObj newSpitterObj)
	{
		this.partType = -1;
		this.specialAttribute = 41;
		// The position is set before Spawn, and kh and originalPos are copied after it so they
		// hold the spawn point.
		this.pos.set(spawnPosX, spawnPosY);
		Spawn();
		Scale(GetMyBallScale());
		this.kh.set(this.pos);
		this.originalPos.set(this.pos);
		this.angle = (float)CalnoLioBase.Rand.NextDouble() * 360f;
		this.collRect.FindCollRect(spawnPosX, spawnPosY, this.hitWidthHalf, this.hitHeightHalf);
		UpdateCollExtents();
		this.eatenByPlayer = false;
		this.vel.x = newDirX;
		this.vel.y = newDirY;
		// Only the direction of the input is kept. For example, (3, 4) normalizes to (0.6, 0.8),
		// and spitting then scales it by 0.8 to (0.48, 0.64).
		this.vel.normalize();
		if (spit)
		{
			this.vel.multiply(this.spitSpeed);
			SetState(BallObj.STATE_SPIT);
		}
		else
		{
			this.vel.multiply(this.flySpeed);
			SetState(BallObj.STATE_IDLE);
		}
		// Staggers the start frame across launches using the shared counter.
		SetAnimFrame(ScrubSpongeBall.nextAnimFrame);
		ScrubSpongeBall.nextAnimFrame++;
		if (ScrubSpongeBall.nextAnimFrame >= this.currentAnim.NumFrames())
		{
			ScrubSpongeBall.nextAnimFrame = 0;
		}
		this.lifeTime = ScrubSpongeBall.spongeBallLifetime;
		this.lastSpitterObj = newSpitterObj;
		this.originalSpitterObj = newSpitterObj;
		this.lastSpawnPos.set(this.pos);
		this.eaterPlayer = null;
		this.lastEaterPlayer = null;
		PlayAnim(0, this.playSpeed);
	}

	/// <summary>
	/// Stores the new animation's shared data back into the static array so later instances can
	/// build from it.
	/// </summary>
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		this.anims[newAnimIndex] = new SpriteAnim(ScrubSpongeBall.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, ScrubSpongeBall.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
		ScrubSpongeBall.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}

	/// <summary>
	/// Marks the ball eaten and takes the player's number only when the base accepts the eat.
	/// Setting eatenByPlayer starts the lifetime countdown in Update.
	/// </summary>
	public override bool EatenByPig(Player newEaterPlayer)
	{
		if (base.EatenByPig(newEaterPlayer))
		{
			this.eatenByPlayer = true;
			this.playerNum = this.eaterPlayer.playerNum;
			return true;
		}
		return false;
	}

	/// <summary>
	/// A spat ball gets a fresh lifetime and a hit half-size of 40 (squared 1600) until SetState
	/// returns it to idle.
	/// </summary>
	public override void SpitBall(float newDirX, float newDirY, PigGameObj spitterObj, bool spitFromAttacked)
	{
		base.SpitBall(newDirX, newDirY, spitterObj, spitFromAttacked);
		this.lifeTime = ScrubSpongeBall.spongeBallLifetime;
		this.hitWidthHalf = this.scrubWidth;
		this.hitHeightHalf = this.scrubWidth;
		this.hitWidthSquared = this.hitWidthHalf * this.hitWidthHalf;
	}

	/// <summary>
	/// When the timer fires, it resets and emits two bubbles, each at a random point on a 40-unit
	/// circle around the ball. At the lowest particle setting the timer still resets, but nothing
	/// is emitted. The method fills the static FxInfoPack and scrapVec1, so no other code may use
	/// them between set-up and launch.
	/// </summary>
	private void UpdateBubbleFx(float timestep)
	{
		this.bubbleTimer.update(timestep);
		if (this.bubbleTimer.isReady())
		{
			float myradius = 40f;
			this.bubbleTimer.reset();
			if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
			{
				FxInfoPack.staticPack.Clear();
				FxInfoPack.staticPack.newIdleAnimIndex = 51;
				FxInfoPack.staticPack.lifetime = 800f;
				FxInfoPack.staticPack.newLoopingAnim = false;
				FxInfoPack.staticPack.startScale = 3f;
				FxInfoPack.staticPack.endScale = 2.5f;
				FxInfoPack.staticPack.launchAngleRange = 0f;
				FxInfoPack.staticPack.speedAdd = 0.01f;
				FxInfoPack.staticPack.speedMin = 0f;
				float rndAngle = UnityEngine.Random.Range(0f, 360f);
				FxInfoPack.staticPack.velLaunchAngle = this.angle;
				PigGameObj.scrapVec1.set(myradius, 0f);
				MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(rndAngle));
				FxInfoPack.staticPack.startPos.set(this.pos);
				FxInfoPack.staticPack.startPos.add(PigGameObj.scrapVec1);
				FxChunksGeneral.LaunchGroupSpread(1);
				rndAngle = UnityEngine.Random.Range(0f, 360f);
				FxInfoPack.staticPack.velLaunchAngle = this.angle;
				PigGameObj.scrapVec1.set(myradius, 0f);
				MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(rndAngle));
				FxInfoPack.staticPack.startPos.set(this.pos);
				FxInfoPack.staticPack.startPos.add(PigGameObj.scrapVec1);
				FxChunksGeneral.LaunchGroupSpread(1);
			}
		}
	}

	/// <summary>
	/// Emits 4 bubbles within a 32x32 area above the "some" particle setting, and 1 bubble at any
	/// lower setting.
	/// </summary>
	public static void MakeScrubBubbles(Vec2 usePos)
	{
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(usePos);
		FxInfoPack.staticPack.spawnRangeX = 32f;
		FxInfoPack.staticPack.spawnRangeY = 32f;
		FxInfoPack.staticPack.newIdleAnimIndex = 51;
		FxInfoPack.staticPack.lifetime = 1000f;
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.startScale = 3f;
		FxInfoPack.staticPack.endScale = 2.5f;
		FxInfoPack.staticPack.launchAngleRange = 360f;
		FxInfoPack.staticPack.speedAdd = 0.05f;
		FxInfoPack.staticPack.speedMin = 0.01f;
		FxInfoPack.staticPack.decelSpeed = 0.001f;
		if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
		{
			FxChunksGeneral.LaunchGroupSpread(4);
		}
		else
		{
			FxChunksGeneral.LaunchGroupSpread(1);
		}
	}

	/// <summary>
	/// Builds a line from the ball's centre to a point 100 units away at scrubAngle and tests it
	/// against wall objects. With a step of 16 and a spin of 1, the line turns 16 degrees per
	/// update.
	/// </summary>
	private void CheckToScrubBigger(float timestep)
	{
		PigGameObj.lineEndPos.set(this.scrubRadius, 0f);
		this.scrubAngle += timestep * this.scrubSpin;
		MathHelp.RotateVector(PigGameObj.lineEndPos, MathHelp.toRadians(this.scrubAngle));
		PigGameObj.lineStartPos.set(this.pos);
		PigGameObj.lineEndPos.add(PigGameObj.lineStartPos);
		MidGame.CurrentLevel().BallLineHitWallObjs(this, PigGameObj.lineStartPos, PigGameObj.lineEndPos, true);
	}

	public override void Update(FrameTime frameTime)
	{
		// The step is scaled by lm before it drives time, spin and movement.
		float step = frameTime.GetStep() * this.lm;
		this.currentStateTime += step;
		this.angle += step * this.kg;
		// Movement and state logic run only during live gameplay or on a menu level; base.Update
		// runs in every case.
		if (MidGame.staticMidGame.LevelGameplayRunning() || MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_MENU)
		{
			// Keeps the position from before this step's move.
			this.kh.set(this.pos);
			this.pos.add(step * this.vel.x, step * this.vel.y);
			this.currSpeed = this.vel.length();
			switch (this.currentState)
			{
			case BallObj.STATE_SPIT:
				if (this.currentStateTime > BallGrabObj.lastSpitterTime)
				{
					this.lastSpitterObj = null;
				}
				if (this.currentStateTime > BallGrabObj.spitFlyFastTime)
				{
					SetState(BallObj.STATE_IDLE);
				}
				// Caps spit speed at bigSpitSpeed plus the spitter's speed while keeping the
				// direction.
				if (this.currSpeed > BallObj.bigSpitSpeed + this.spitterSpeed)
				{
					this.currSpeed = BallObj.bigSpitSpeed + this.spitterSpeed;
					this.vel.normalize();
					this.vel.multiply(this.currSpeed);
				}
				UpdateBubbleFx(step);
				CheckToScrubBigger(step);
				break;
			case BallObj.STATE_IDLE:
				// An idle ball decelerates only while it is faster than flySpeed, and its speed is
				// capped at bigSpitSpeed.
				if (this.currSpeed > this.flySpeed)
				{
					this.currSpeed = MathHelp.Decel(this.currSpeed, step, this.kf);
					if (this.currSpeed > BallObj.bigSpitSpeed)
					{
						this.currSpeed = BallObj.bigSpitSpeed;
					}
					this.vel.normalize();
					this.vel.multiply(this.currSpeed);
				}
				WatchBounds();
				break;
			case BallObj.STATE_CAPTURED:
				UpdateBubbleFx(step);
				CheckToScrubBigger(step);
				break;
			// Once the wait ends, the ball is teleported to its last spawn point at near-zero
			// scale so the respawn state can grow it.
			case BallObj.STATE_RESPAWN_WAIT:
				if (this.currentStateTime > this.respawnTime)
				{
					this.vel.set(0f);
					this.pos.set(this.lastSpawnPos);
					this.kh.set(this.pos);
					this.scale.set(0.001f);
					SetState(BallObj.STATE_RESPAWN);
				}
				break;
			case BallObj.STATE_RESPAWN:
				this.vel.set(0f);
				// Scale grows linearly with time: at 500 of 1000 it is half the full scale, and
				// past 1000 it snaps to full.
				float respawnDurationMS = 1000f;
				float percent = this.currentStateTime / respawnDurationMS;
				this.scale.set(GetMyBallScale() * percent);
				if (this.currentStateTime > respawnDurationMS)
				{
					this.scale.set(GetMyBallScale());
					// Entering idle first resets the hit size. A stored original velocity then
					// immediately turns the ball into a spit ball moving at spitSpeed.
					SetState(BallObj.STATE_IDLE);
					if (!this.originalVel.isZero())
					{
						this.vel.x = this.originalVel.x;
						this.vel.y = this.originalVel.y;
						this.vel.normalize();
						this.vel.multiply(this.spitSpeed);
						SetState(BallObj.STATE_SPIT);
					}
					CollOn(true);
				}
				break;
			}
			// The countdown runs only for a live, eaten ball that is not currently captured, so
			// holding the ball pauses it.
			if (!this.deleted && this.currentState != BallObj.STATE_CAPTURED && this.eatenByPlayer && this.lifeTime > 0f)
			{
				this.lifeTime -= step;
				if (this.lifeTime <= 0f)
				{
					if (this.respawnerVersion)
					{
						SetState(BallObj.STATE_RESPAWN_WAIT);
						// A respawner leaves the moving list while it waits, and lifeTime stays at
						// or below 0 until the next Launch or SpitBall.
						RemoveFromMovingList();
					}
					else
					{
						SetDeleted();
					}
					MakeFlash();
				}
			}
			// Rebuilds the collision rectangle at the new position without rotation.
			this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
			UpdateCollExtentsNoAngle();
		}
		base.Update(frameTime);
	}

	public override void Draw()
	{
		// The ball is hidden throughout respawn wait.
		if (this.currentState != BallObj.STATE_RESPAWN_WAIT)
		{
			base.Draw();
		}
	}

	/// <summary>
	/// No shadow is drawn while the ball waits to respawn or while its eater warps out. A captured
	/// ball with an owner casts one only when specialOwnerDraw is set.
	/// </summary>
	public override void DrawShadow()
	{
		if (this.currentState == BallObj.STATE_RESPAWN_WAIT)
		{
			return;
		}
		if (this.eaterPlayer != null && this.eaterPlayer.IsWarpingOut())
		{
			return;
		}
		if (this.currentState != BallObj.STATE_CAPTURED || this.specialOwnerObj == null || this.specialOwnerDraw)
		{
			this.currentAnim.ClampFrameNum();
			DrawSpriteAnimCameraShadow(this.currentAnim, 0, PigGameObj.shadowOfsHigh, PigGameObj.shadowAlphaBall, (float)this.cellWidth, (float)this.cellHeight);
		}
	}
}
