/*
 * A pooled dart projectile. StaticLoad builds 200 instances up front and marks them deleted, and
 * LaunchObj hands out the first free one the level accepts. Launch then puts it into a flying
 * (idle) or spat state, and Update moves it and advances its state machine: spat darts can become
 * stuck, attached to a player, or idle again. Pillbug-thrown darts follow an arc in the jumping
 * state and land stuck with an explosion. SetState records oldState before each change, and
 * SpitBall, OutOfBounds and the state handlers read it.
 */
using UnityEngine;
using Rewired;

public sealed class DartBall : BallGrabObj
{
	/// <summary>
	/// Only fields are set here; sprite animations are built in LoadContent. The squared limit is
	/// derived once, for example 0.4 * 0.4 = 0.16.
	/// </summary>
	public DartBall()
	{
		suckableBall = true;
		suckInSpeedMax = 0.4f;
		suckInSpeedMaxSquared = suckInSpeedMax * suckInSpeedMax;
		// ballScale is static, so on a tablet every construction writes the same enlarged value
		// for all darts.
		if (MidGame.IsTablet())
		{
			ballScale = BallObj.ballScaleOrig + Player.tabletExtraScale;
		}
		anims = new SpriteAnim[14];
		spriteAnimShared = new SpriteAnimShared[14];
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 30f;
		hitHeightHalf = hitWidthHalf;
		flySpeed = 0.25f;
		spitSpeed = 0.8f;
		bounceEnergy = 0f;
		collFlags = 260;
		classType = 813;
		doesFastDamage = true;
		attackDamageType = 1;
	}

	/// <summary>
	/// A captured dart with an owner is drawn at ballScale times capturedScaleMod. In every other
	/// case it uses the plain static ballScale.
	/// </summary>
	public override float GetMyBallScale()
	{
		if (currentState == STATE_CAPTURED && specialOwnerObj != null)
		{
			return ballScale * capturedScaleMod;
		}
		return ballScale;
	}

	/// <summary>
	/// Safe to call repeatedly, because the sheet and the pool are each built only once. Every
	/// instance loads its content first and is then marked deleted, so the whole pool starts free
	/// for LaunchObj.
	/// </summary>
	public static void StaticLoad()
	{
		if (DartBall.spriteSheet == null)
		{
			DartBall.spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		if (DartBall.objList == null)
		{
			DartBall.objList = new DartBall[200];
			for (int i = 0; i < DartBall.objList.Length; i++)
			{
				DartBall.objList[i] = new DartBall();
				DartBall.objList[i].LoadContent();
			}
			for (int i = 0; i < DartBall.objList.Length; i++)
			{
				DartBall.objList[i].SetDeleted();
			}
		}
	}

	/// <summary>
	/// After the base bounce, a dart that still moves turns to face its velocity. 57.29578 converts
	/// radians to degrees. A spat dart that the bounce stopped completely sticks in place.
	/// </summary>
	public override void HitWallBounce(CollHit collHit)
	{
		base.HitWallBounce(collHit);
		if (this.vel.length() > 0f)
		{
			this.angle = 57.29578f * MathHelp.VectorToAng(this.vel);
		}
		else if (this.currentState == STATE_SPIT)
		{
			this.SetState(STATE_STUCK);
		}
	}

	public override void OutOfBounds()
	{
		// While the recorded previous state is 8, leaving the bounds is ignored and the base
		// handling is skipped.
		if (this.oldState == 8)
		{
			return;
		}
		base.OutOfBounds();
	}

	/// <summary>
	/// Spat and stuck darts return zero and cannot be pulled in. In any other state, being queried
	/// also stops the spin.
	/// </summary>
	public override float SuctionBallMag()
	{
		if (this.currentState == STATE_SPIT || this.currentState == STATE_STUCK || this.currentState == STATE_STUCK_ATTACHED)
		{
			return 0f;
		}
		this.spinning = false;
		return this.suctionBallMag;
	}

	/// <summary>
	/// Any contact with a pillbug removes the dart with a flash. Only a spat dart deals damage
	/// first, and it flashes again only if the pillbug reports the hit landed.
	/// </summary>
	public override void BallHit(BallObj otherBallObj)
	{
		if (otherBallObj is PillBugBase)
		{
			if (this.currentState == STATE_SPIT)
			{
				DamageInfo.staticDamage.Clear();
				DamageInfo.staticDamage.instigator = this;
				DamageInfo.staticDamage.attackPos.set(this.pos);
				MathHelp.AngToVector(this.angle, PigGameObj.scrapVec1);
				DamageInfo.staticDamage.attackDir.set(PigGameObj.scrapVec1);
				DamageInfo.staticDamage.damageAmount = 1;
				DamageInfo.staticDamage.damager = this;
				DamageInfo.staticDamage.damageType = 32;
				if (otherBallObj.DamageHit(DamageInfo.staticDamage))
				{
					this.MakeFlash();
				}
			}
			this.DartboardKill();
		}
	}

	public override bool DamageHit(DamageInfo damageInfo)
	{
		if (damageInfo.damageAmount > 0)
		{
			if (damageInfo.HasDamage(56))
			{
			}
		}
		return false;
	}

	public override void LoadContent()
	{
		// gridEnd is passed as both the row end and the column end. Indices 1 and 2 are never
		// initialised.
		int gridEnd = 32;
		this.InitAnim(0, true, gridEnd, gridEnd, new Point(19, 14), 1);
		this.InitAnim(3, true, gridEnd, gridEnd, new Point(20, 14), 1);
		this.InitAnim(12, true, gridEnd, gridEnd, new Point(0, 21), 2);
		this.InitAnim(13, true, gridEnd, gridEnd, new Point(0, 22), 1);
		this.InitAnim(4, true, gridEnd, gridEnd, new Point(22, 14), 1);
		this.InitAnim(5, true, gridEnd, gridEnd, new Point(23, 14), 1);
		this.InitAnim(6, true, gridEnd, gridEnd, new Point(24, 14), 1);
		this.InitAnim(7, true, gridEnd, gridEnd, new Point(25, 14), 1);
		this.InitAnim(8, true, gridEnd, gridEnd, new Point(19, 14), 1);
		this.InitAnim(9, true, gridEnd, gridEnd, new Point(20, 15), 2);
		this.InitAnim(10, true, gridEnd, gridEnd, new Point(20, 15), 1);
		this.InitAnim(11, true, gridEnd, gridEnd, new Point(19, 15), 1);
		this.PlayAnim(0, this.playSpeed);
		// The target marker is a separate animation kept in targetAnim. It is drawn at the jump
		// target by Draw, not as the dart itself.
		this.targetAnim = base.PlayAnimExternal(12, 1f);
		// Pooled darts are parked at a fixed position until Launch places them.
		this.pos.x = 600f;
		this.pos.y = 600f;
		this.scale.set(this.GetMyBallScale());
		this.origin.set(0.5f);
	}

	public override void SetState(int newState)
	{
		// oldState must be captured before base.SetState overwrites currentState.
		this.oldState = this.currentState;
		int leavingState = this.currentState;
		if (leavingState == 5)
		{
			this.PlayAnim(0, this.playSpeed);
		}
		base.SetState(newState);
		switch (this.currentState)
		{
			case STATE_IDLE:
				this.CollOn(true);
				this.canTriggerAchievement = false;
				this.PlayAnim(0, this.playSpeed);
				this.blinkOn = false;
				this.scale.x = Mathf.Abs(this.scale.x);
				this.suctionBallMag = 1f;
				break;
			case STATE_SPIT:
				this.posLaunched.set(this.pos);
				this.suctionBallMag = 1f;
				this.CollOn(true);
				this.blinkOn = true;
				this.dieTimer.reset();
				// Without forward spitting, the dart is moved onto the eater and sent backwards at
				// a tenth of its speed. For example, a velocity of (0.8, 0) becomes (-0.08, 0).
				if (!this.canSpitForward)
				{
					if (this.eaterPlayer != null)
					{
						this.pos.set(this.eaterPlayer.pos);
						this.kh.set(this.pos);
					}
					float backFactor = -0.1f;
					this.vel.multiply(backFactor);
				}
				break;
			case STATE_JUMPING:
				this.PlayAnim(4, this.playSpeed);
				this.targetAnim = base.PlayAnimExternal(13, 1f);
				break;
			case STATE_STUCK:
				PigGameObj.PlaySoundRand(MidGame.DART_IMPACT_SOUND, 2);
				// The stuck animation is used whether the dart was flying (animation 0) or landing
				// from a lob (animations 4 to 7).
				this.PlayAnim(9, this.playSpeed);
				this.CollOn(true);
				this.canTriggerAchievement = false;
				this.vel.set(0f);
				this.suctionBallMag = 0f;
				break;
			case STATE_STUCK_ATTACHED:
				PigGameObj.PlaySoundRand(MidGame.DART_IMPACT_SOUND, 2);
				this.CollOn(false);
				this.canTriggerAchievement = false;
				this.vel.set(0f);
				this.suctionBallMag = 0f;
				break;
			case STATE_CAPTURED:
				this.blinkOn = false;
				this.CollOn(false);
				this.canTriggerAchievement = false;
				this.PlayAnim(11, this.playSpeed);
				this.scale.x = Mathf.Abs(this.scale.x);
				this.suctionBallMag = 1f;
				break;
		}
	}

	public static DartBall LaunchObj(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
	{
		// Linear scan of the pool. The call returns null when every slot is in use or the level
		// refuses each free dart, so callers must check for null.
		for (int i = 0; i < DartBall.objList.Length; i++)
		{
			if (DartBall.objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(DartBall.objList[i]) >= 0)
			{
				DartBall.objList[i].Launch(spawnPosX, spawnPosY, newAngle, newDirX, newDirY, spit, newSpecialAttr, newSpitterObj);
				return DartBall.objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// madeByPillBug makes UpdateDieTimer count down. That countdown starts only after the jump
	/// ends, because the timer is skipped while the dart is jumping.
	/// </summary>
	public override void LaunchByPillbug(Vec2 newJumpTarget)
	{
		this.jumpTargetPos.set(newJumpTarget);
		this.SetState(STATE_JUMPING);
		this.dieTimer.reset();
		this.madeByPillBug = true;
	}

	/// <summary>
	/// Position is set before Spawn and kh, so both see the spawn point. The direction is
	/// normalised and then scaled, making the speed exactly spitSpeed or flySpeed whatever the
	/// input length, and it must be non-zero.
	/// </summary>
	public void Launch(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
	{
		this.blinkTimer.reset();
		this.blinkOn = false;
		this.partType = -1;
		this.specialAttribute = 14;
		this.pos.set(spawnPosX, spawnPosY);
		this.Spawn();
		this.kh.set(this.pos);
		this.angle = newAngle;
		this.collRect.FindCollRect(spawnPosX, spawnPosY, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		this.posLaunched.set(0f);
		this.vel.x = newDirX;
		this.vel.y = newDirY;
		this.vel.normalize();
		if (spit)
		{
			this.vel.multiply(this.spitSpeed);
			this.SetState(STATE_SPIT);
		}
		else
		{
			this.vel.multiply(this.flySpeed);
			this.SetState(STATE_IDLE);
		}
		// Successive launches start on successive frames of the shared counter. The counter wraps
		// to 0 once it reaches the current animation's frame count.
		this.SetAnimFrame(DartBall.nextAnimFrame);
		DartBall.nextAnimFrame++;
		if (DartBall.nextAnimFrame >= this.currentAnim.NumFrames())
		{
			DartBall.nextAnimFrame = 0;
		}
		this.lifeTime = DartBall.bombBallLifetime;
		this.lastSpitterObj = newSpitterObj;
		this.originalSpitterObj = newSpitterObj;
		this.eaterPlayer = null;
		this.lastEaterPlayer = null;
		this.canTriggerAchievement = false;
		this.suctionBallMag = 1f;
		this.spinning = false;
		this.PlayAnim(0, this.playSpeed);
	}

	/// <summary>
	/// Each call passes the shared entry left by the previous instance and stores the resulting
	/// sharedData back. Later instances therefore receive the data set up by earlier ones.
	/// </summary>
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		this.anims[newAnimIndex] = new SpriteAnim(DartBall.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, DartBall.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
		DartBall.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}

	public override bool FavoriteGoalTypeInUse(Player playerObj)
	{
		// Returns true only when the current game mode's goal is the eight-ball goal.
		return MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_EIGHT_BALL;
	}

	public override bool CanShootInsideObj(PigGameObj hitBlock)
	{
		// Class type 67 and any breakable block can be shot into.
		if (hitBlock.classType == 67 || hitBlock.breakable)
		{
			return true;
		}
		return false;
	}

	public override bool EatenByPig(Player newEaterPlayer)
	{
		// Taking the eater's angle before the base call lets a captured dart point the way the pig
		// faces.
		this.angle = newEaterPlayer.angle;
		this.spinning = false;
		base.EatenByPig(newEaterPlayer);
		return true;
	}

	public override void SpitBall(float newDirX, float newDirY, PigGameObj spitterObj, bool spitFromAttacked)
	{
		// The state before spitting is kept so the wall test can be skipped when that state was 1.
		this.oldState = this.currentState;
		base.SpitBall(newDirX, newDirY, spitterObj, spitFromAttacked);
		this.kh.set(spitterObj.pos);
		if (this.oldState != 1)
		{
			this.TestWalls();
		}
	}

	public void DartboardKill()
	{
		this.MakeFlash();
		this.SetDeleted();
	}

	private void StartExplodeTimer()
	{
	}

	/// <summary>
	/// Always lands in the stuck state with a short explosion at the dart, and returns false.
	/// </summary>
	public override bool EndJumping()
	{
		this.SetState(STATE_STUCK);
		Explosion explosion = Explosion.LaunchObj(this, this.pos, 1f, 0);
		if (explosion != null)
		{
			explosion.SetShortExplodeTime();
		}
		this.MakeFlash();
		return false;
	}

	/// <summary>
	/// Emits one trail chunk 30 units behind the dart along its facing. The chunk shrinks from
	/// twice to half the dart's horizontal scale.
	/// </summary>
	private void MakeTrail()
	{
		FxInfoPack.staticPack.Clear();
		float trailOfsX = -30f;
		PigGameObj.scrapVec1.set(trailOfsX, 0f);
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
		FxInfoPack.staticPack.startScale = 2f * this.scale.x;
		FxInfoPack.staticPack.endScale = 0.5f * this.scale.x;
		FxChunksGeneral.LaunchGroupSpread(1);
	}

	public void FlashDelete()
	{
		this.MakeFlash();
		this.SetDeleted();
	}

	private void UpdateDieTimer(float timestep)
	{
		// Only pillbug darts expire through dieTimer, and never while still jumping.
		if (this.madeByPillBug && this.currentState != STATE_JUMPING)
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
		// kj grows by kk each step and kl by kj. The sprite is chosen from kj in bands: above 0.05
		// the jump sprite stays, (0, 0.05] gives 5, [-0.05, 0] gives 6 and resets the target
		// marker, and below -0.05 gives 7.
		float step = frameTime.GetStep();
		this.angleTarget += step * DartBall.spinSpeed;
		this.targetAnim.Update(frameTime);
		this.kj += this.kk * step;
		this.kl += this.kj * step;
		if (this.kj <= 0.05f && this.kj > 0f)
		{
			this.PlayAnim(5, this.playSpeed);
		}
		else if (this.kj <= 0f && this.kj >= -0.05f)
		{
			this.targetAnim = base.PlayAnimExternal(12, 1f);
			this.PlayAnim(6, this.playSpeed);
		}
		else if (this.kj < -0.05f)
		{
			// The whistle plays only on the first step that switches to animation 7.
			if (this.currentAnim.AnimIndex() != 7)
			{
				PigGameObj.PlaySoundRand(MidGame.FALL_WHISTLE1_SOUND, 2);
			}
			this.PlayAnim(7, this.playSpeed);
		}
		// The jump ends on the first step where kl drops below zero.
		if (this.kl < 0f)
		{
			this.EndJumping();
		}
	}

	public override void Update(FrameTime frameTime)
	{
		// All timing in this update uses the step scaled by lm, so currentStateTime and the
		// thresholds share those units.
		float step = frameTime.GetStep() * this.lm;
		this.currentStateTime += step;
		// Spat, jumping and stuck darts never spin, whatever a bump set earlier.
		if (this.currentState == STATE_SPIT || this.currentState == STATE_JUMPING || this.currentState == STATE_STUCK || this.currentState == STATE_STUCK_ATTACHED)
		{
			this.spinning = false;
		}
		if (this.spinning)
		{
			if (this.spinningCounterClockwise)
			{
				this.angle += step * DartBall.spinSpeed;
			}
			else if (this.spinningClockwise)
			{
				this.angle -= step * DartBall.spinSpeed;
			}
		}
		else
		{
			this.spinningClockwise = false;
			this.spinningCounterClockwise = false;
		}
		if (MidGame.staticMidGame.LevelGameplayRunning())
		{
			this.kh.set(this.pos);
			this.pos.add(step * this.vel.x, step * this.vel.y);
			this.currSpeed = this.vel.length();
			switch (this.currentState)
			{
				// A dart faster than flySpeed slows down but keeps its direction. Its speed is
				// also capped at bigSpitSpeed.
				case STATE_IDLE:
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
					this.UpdateDieTimer(step);
					this.WatchBounds();
					break;
				case STATE_SPIT:
					this.trailTimer.update(step);
					if (this.trailTimer.isReady())
					{
						this.trailTimer.reset();
						this.MakeTrail();
					}
					// A spat dart that has stopped becomes stuck. After spitTime (8000) in the
					// spat state it falls back to idle.
					if (this.vel.length() == 0f)
					{
						this.SetState(STATE_STUCK);
					}
					if (this.currentStateTime > DartBall.spitTime)
					{
						this.SetState(STATE_IDLE);
					}
					// The spat speed cap allows for the spitter's own speed.
					if (this.currSpeed > BallObj.bigSpitSpeed + this.spitterSpeed)
					{
						this.currSpeed = BallObj.bigSpitSpeed + this.spitterSpeed;
						this.vel.normalize();
						this.vel.multiply(this.currSpeed);
					}
					break;
				case STATE_CAPTURED:
					if (this.eaterPlayer != null)
					{
						this.angle = this.eaterPlayer.angle;
					}
					break;
				case STATE_STUCK:
					this.UpdateDieTimer(step);
					// Past shudderTime (500) the blinking stops and the first stuck animation
					// gives way to its idle version, once.
					if (this.currentStateTime > DartBall.shudderTime)
					{
						this.blinkOn = false;
						if (this.currentAnim.AnimIndex() == 9)
						{
							this.PlayAnim(10, this.playSpeed);
						}
					}
					// A stuck dart is deleted after stuckDieTimeMax (7000). Until then its
					// velocity is forced to zero each frame.
					if (this.currentStateTime > DartBall.stuckDieTimeMax)
					{
						this.FlashDelete();
					}
					else
					{
						this.vel.set(0f);
					}
					break;
				case STATE_STUCK_ATTACHED:
					// An attached dart copies the attachment's position and angle every frame and
					// is removed after stuckAttachTime (5000).
					this.attachInfo.Update(frameTime);
					this.pos.set(this.attachInfo.attachPosUse);
					this.angle = this.attachInfo.attachAngleUse;
					if (this.currentStateTime > DartBall.stuckAttachTime)
					{
						this.FlashDelete();
					}
					this.vel.set(0f);
					break;
			}
			// The collision rectangle is rebuilt only while gameplay runs, after every move and
			// state change above.
			this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
			this.UpdateCollExtents();
		}
		base.Update(frameTime);
	}

	public bool CheckHurtPlayerByMouth(Player checkPlayer)
	{
		// A spat dart hurts anyone but its current or last eater. A stuck dart does the same only
		// during the first stuckTime (150) of being stuck.
		if (this.currentState == STATE_SPIT)
		{
			return this.eaterPlayer != checkPlayer && this.lastEaterPlayer != checkPlayer;
		}
		return this.currentState == STATE_STUCK && this.currentStateTime < DartBall.stuckTime && this.eaterPlayer != checkPlayer && this.lastEaterPlayer != checkPlayer;
	}

	public override bool HitPlayerCheck(Player player)
	{
		// A player is hit only when in front of the spat dart's point. The test is run without
		// damage, and the player takes OutsideDamage instead. The dart then attaches at its
		// current position and angle.
		if (this.currentState == STATE_SPIT && this.eaterPlayer != player && this.OutsideHitTest(player, false))
		{
			if (this.lastEaterPlayer == player && MidGame.staticMidGame.SinglePlayerNotEditor())
			{
				EventsManager.TriggerEvent(EventName.HitSelfWithDart);
			}
			player.OutsideDamage();
			this.SetState(STATE_STUCK_ATTACHED);
			this.attachInfo.NewAttach(-1, player, this.pos, true, this.angle);
		}
		// Touching a stuck dart knocks it loose. The method returns false in every case.
		if (this.currentState == STATE_STUCK)
		{
			this.ThingBumpedUs();
		}
		return false;
	}

	public bool IsStuck()
	{
		return this.currentState == STATE_STUCK;
	}

	private void ThingBumpedUs()
	{
		// A bumped dart becomes idle and spinning. The direction alternates on each bump; because
		// counter-clockwise starts true, the first bump spins it clockwise.
		if (this.currentState != STATE_IDLE)
		{
			this.SetState(STATE_IDLE);
		}
		this.blinkOn = false;
		this.spinning = true;
		if (!this.spinningCounterClockwise)
		{
			this.spinningClockwise = false;
			this.spinningCounterClockwise = true;
		}
		else
		{
			this.spinningCounterClockwise = false;
			this.spinningClockwise = true;
		}
	}

	public override bool AcceptsCollisionChanges(BallObj otherBallObj)
	{
		// Stuck and attached darts refuse collision changes so other balls cannot move them.
		if (this.currentState != STATE_STUCK && this.currentState != STATE_STUCK_ATTACHED)
		{
			return base.AcceptsCollisionChanges(otherBallObj);
		}
		return false;
	}

	/// <summary>
	/// Builds a unit vector along the dart's angle and a unit vector toward the target. A dot
	/// product above 0.8 means the target lies within about 37 degrees of the facing. A target
	/// exactly on the dart gives a zero vector and a dot of 0, so it fails.
	/// </summary>
	public bool OutsideHitTest(PigGameObj testingObj, bool doDamage)
	{
		bool result = false;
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
			if (doDamage)
			{
				DamageInfo.staticDamage.Clear();
				DamageInfo.staticDamage.instigator = this.lastSpitterObj;
				DamageInfo.staticDamage.attackPos.set(this.pos);
				DamageInfo.staticDamage.damageAmount = 1;
				DamageInfo.staticDamage.damager = this;
				DamageInfo.staticDamage.damageType = 1;
				testingObj.DamageHit(DamageInfo.staticDamage);
			}
			result = true;
		}
		return result;
	}

	public override void OtherBallTest(BallObj otherBallObj)
	{
		// The velocity is snapshotted so any change made by the base collision counts as a bump.
		this.testVelX = this.vel.x;
		this.testVelY = this.vel.y;
		base.OtherBallTest(otherBallObj);
		if (this.testVelX != this.vel.x || this.testVelY != this.vel.y)
		{
			this.ThingBumpedUs();
		}
		else if (otherBallObj.classType == 843 && CollHelp.CircleCircleHit(this.pos, this.hitWidthHalf, otherBallObj.pos, otherBallObj.hitWidthHalf, true))
		{
			this.ThingBumpedUs();
		}
	}

	public override void DrawShadow()
	{
		// No shadow is drawn while jumping.
		if (this.currentState != STATE_JUMPING)
		{
			base.DrawShadow();
		}
	}

	public override void Draw()
	{
		if (this.currentState == STATE_JUMPING)
		{
			// The target marker is drawn twice: once unrotated at normal scale, and once at double
			// scale, rotating with angleTarget at half of the last value.
			PigGameObj.scrapDrawVec2.set(this.scale);
			this.targetAnim.Draw(this.jumpTargetPos, 0f * this.angleTarget, this.origin, PigGameObj.scrapDrawVec2, 1f, 1f, 1f, 1f);
			PigGameObj.scrapDrawVec2.multiply(2f);
			this.targetAnim.Draw(this.jumpTargetPos, 0.2f * this.angleTarget, this.origin, PigGameObj.scrapDrawVec2, 1f, 1f, 1f, 0.5f);
			this.currentAnim.Draw(this.pos, this.angle, this.origin, this.scale, 0f, 0f, 0f, 0.5f);
			// The dart is drawn once at pos with the four values 0, 0, 0, 0.5. It is drawn again
			// at the position and scale PrepScrapDrawVecsCamera derives from kl, using its own
			// colour.
			PigGameObj.PrepScrapDrawVecsCamera(this.pos, this.kl, this.scale, this.kl);
			this.currentAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, PigGameObj.scrapDrawVec2, this.color);
		}
		else
		{
			base.Draw();
			if (this.blinkOn)
			{
				// While blinking, the sprite is drawn four extra times on top of the normal draw.
				for (int i = 0; i < 4; i++)
				{
					base.DrawSpriteAnimCamera(this.currentAnim, 1, (float)this.cellWidth, (float)this.cellHeight);
				}
			}
		}
	}

	private static SpriteSheet spriteSheet;

	private static SpriteAnimShared[] spriteAnimShared;

	public const int ANIMS_BLUE = 3;

	public const int ANIMS_UP = 4;

	public const int ANIMS_UP_PART = 5;

	public const int ANIMS_DOWN_PART = 6;

	public const int ANIMS_DOWN = 7;

	public const int ANIMS_STUCK_SIDE = 8;

	public const int ANIMS_STUCK_DOWN = 9;

	public const int ANIMS_STUCK_DOWN_IDLE = 10;

	public const int ANIMS_CAPTURED = 11;

	public const int ANIMS_TARGET = 12;

	public const int ANIMS_TARGET_GREEN = 13;

	public const int ANIMS_MAX = 14;

	/// <summary>
	/// These timing values are compared against currentStateTime, which grows by the lm-scaled
	/// step.
	/// </summary>
	private static float spitTime = 8000f;

	private static float stuckTime = 150f;

	private static float shudderTime = 500f;

	private static float spinSpeed = 0.1f;

	private static float ballScale = 2f;

	/// <summary>
	/// Dart-only state codes, used alongside the inherited STATE_ constants.
	/// </summary>
	public const int STATE_STUCK = 29;

	public const int STATE_STUCK_ATTACHED = 30;

	private static DartBall[] objList;

	public const int objMax = 200;

	private static int nextAnimFrame;

	private static float bombBallLifetime;

	public float playSpeed = 1f;

	private float lifeTime;

	/// <summary>
	/// Starts at 7000 and counts only for pillbug darts.
	/// </summary>
	private DelayTimer trailChunkTimer = new DelayTimer(50f);

	private bool spinning;

	private bool spinningClockwise;

	/// <summary>
	/// The initial true value makes the first bump from ThingBumpedUs spin the dart clockwise.
	/// </summary>
	private bool spinningCounterClockwise = true;

	private Vec2 forwardVec = new Vec2(0f);

	private float testVelX;

	private float testVelY;

	private SpriteAnim targetAnim;

	public bool canTriggerAchievement;

	private DelayTimer blinkTimer = new DelayTimer(300f);

	private DelayTimer trailTimer = new DelayTimer(30f);

	private bool blinkOn = true;

	private static float stuckDieTimeMax = 7000f;

	private static float stuckAttachTime = 5000f;

	private DelayTimer dieTimer = new DelayTimer(7000f);

	public Vec2 posLaunched = new Vec2(0f);

	private AttachInfo attachInfo = new AttachInfo();

	/// <summary>
	/// Holds the state before the latest SetState or SpitBall call.
	/// </summary>
	private int oldState;
}
