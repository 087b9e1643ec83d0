/*
 * Pooled balls are launched, spun and moved by their velocity each frame, then removed when their
 * lifetime runs out. StaticLoad must run before LaunchObj: it builds the pool of 50 once and marks
 * every entry deleted, and LaunchObj reuses the first deleted entry the current level accepts.
 * Launch sets the starting speed and state. Update slows fast idle balls, times the spit state and
 * counts down the lifetime. The overrides count wall bounces, damage pill bugs on fast contact,
 * and reset the lifetime or owner when a ball is spat or eaten.
 */
using UnityEngine;

public sealed class CueBall : BallGrabObj
{
	public int ballType;
	private DelayTimer trailChunkTimer = new DelayTimer(50f);
	private static SpriteSheet spriteSheet;
	private static SpriteAnimShared[] spriteAnimShared;
	public const int ANIMS_BREAKOUT = 2;
	public const int objMax = 50;
	public static CueBall[] objList;
	/// <summary>
	/// This and spitFlyFastTime are compared with currentStateTime in Update, which grows by the
	/// scaled frame step.
	/// </summary>
	private static float lastSpitterTime = 500f;
	private static float spitFlyFastTime = 800f;
	private static float spinSpeed = 0.1f;
	public float playSpeed = 1f;
	private Vec2 forwardVec = new Vec2(0f);
	/// <summary>
	/// Shared by all balls, so consecutive launches start on successive animation frames.
	/// </summary>
	private static int nextAnimFrame = 0;
	/// <summary>
	/// Launch adds 2000 to this, so a new ball lasts 7000 while a spat one is reset to 5000.
	/// </summary>
	private static float cueBallLifetime = 5000f;
	private float lifeTime;
	public int wallsHit;
	private static float ballScale = 2f;

	public CueBall()
	{
		this.suckableBall = true;
		this.suckInSpeedMax = 0.4f;
		this.suckInSpeedMaxSquared = this.suckInSpeedMax * this.suckInSpeedMax;
		if (MidGame.IsTablet())
		{
			// ballScale is static, so constructing any ball on a tablet changes the scale for
			// every ball.
			CueBall.ballScale = BallObj.ballScaleOrig + Player.tabletExtraScale;
		}
		this.anims = new SpriteAnim[13];
		CueBall.spriteAnimShared = new SpriteAnimShared[13];
		this.cellWidth = 32;
		this.cellHeight = 32;
		this.worldType = 5;
		this.flySpeed = 0.3f;
		this.spitSpeed = 1f;
		this.classType = 807;
		this.doesFastDamage = true;
	}

	/// <summary>
	/// A captured ball held by an owner is scaled by capturedScaleMod; otherwise the static scale
	/// is used.
	/// </summary>
	public override float GetMyBallScale()
	{
		if (this.currentState == STATE_CAPTURED && this.specialOwnerObj != null)
		{
			return CueBall.ballScale * this.capturedScaleMod;
		}
		return CueBall.ballScale;
	}

	/// <summary>
	/// The sheet and pool are created only on the first call; every call marks all 50 balls deleted
	/// so the whole pool can be launched again.
	/// </summary>
	public static void StaticLoad()
	{
		if (CueBall.spriteSheet == null)
		{
			CueBall.spriteSheet = new SpriteSheet("data/playeranims.png");
		}
		if (CueBall.objList == null)
		{
			CueBall.objList = new CueBall[50];
			for (int i = 0; i < CueBall.objList.Length; i++)
			{
				CueBall.objList[i] = new CueBall();
				CueBall.objList[i].LoadContent();
			}
		}
		for (int j = 0; j < CueBall.objList.Length; j++)
		{
			CueBall.objList[j].SetDeleted();
		}
	}

	public override float SuctionBallMag()
	{
		// Only an idle ball exerts suction; every other state reports 0.
		if (this.currentState == STATE_IDLE)
		{
			return this.suctionBallMag;
		}
		return 0f;
	}

	public override void LoadContent()
	{
		int gridEnd = 16;
		this.InitAnim(0, true, gridEnd, gridEnd, new Point(14, 12), 1);
		// Animation 2 is the breakout look, played by SetBreakoutBall and checked by the spit
		// branch of Update.
		this.InitAnim(2, true, gridEnd, gridEnd, new Point(14, 12), 1);
		this.PlayAnim(0, this.playSpeed);
		this.pos.x = 600f;
		this.pos.y = 600f;
		this.scale.set(this.GetMyBallScale());
		this.origin.set(0.5f);
	}

	public override bool AcceptsCollisionChanges(BallObj otherBallObj)
	{
		// Against a ball with flag 256 set, changes are accepted whenever this ball moves faster
		// than 0.2 and otherwise the base rule decides; without that flag only the base rule
		// applies.
		return ((otherBallObj.classFlags & 256) == 0) ? base.AcceptsCollisionChanges(otherBallObj) : ((this.currSpeed > 0.2f) || base.AcceptsCollisionChanges(otherBallObj));
	}

	public override void SetState(int newState)
	{
		base.SetState(newState);
	}

	public static CueBall LaunchObj(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
	{
		// Returns null when no ball is deleted or the level refuses every deleted one.
		for (int i = 0; i < CueBall.objList.Length; i++)
		{
			if (CueBall.objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(CueBall.objList[i]) >= 0)
			{
				CueBall.objList[i].Launch(spawnPosX, spawnPosY, newAngle, newDirX, newDirY, spit, newSpecialAttr, newSpitterObj);
				return CueBall.objList[i];
			}
		}
		return null;
	}

	public void Launch(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
	{
		this.partType = -1;
		this.specialAttribute = 9;
		this.pos.set(spawnPosX, spawnPosY);
		this.Spawn();
		this.kh.set(this.pos);
		this.angle = newAngle;
		this.collRect.FindCollRect(spawnPosX, spawnPosY, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		this.vel.x = newDirX;
		this.vel.y = newDirY;
		// Normalizing keeps only the direction: (3, 4) becomes (0.6, 0.8), which a spit ball keeps
		// at speed 1 and an idle ball scales to (0.18, 0.24).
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
		this.SetAnimFrame(CueBall.nextAnimFrame);
		CueBall.nextAnimFrame++;
		if (CueBall.nextAnimFrame >= this.currentAnim.NumFrames())
		{
			CueBall.nextAnimFrame = 0;
		}
		this.lifeTime = CueBall.cueBallLifetime + 2000f;
		this.lastSpitterObj = newSpitterObj;
		this.eaterPlayer = null;
		this.lastEaterPlayer = null;
		this.PlayAnim(0, this.playSpeed);
		this.canSpitForward = true;
		this.wallsHit = 0;
	}

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		this.anims[newAnimIndex] = new SpriteAnim(CueBall.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, CueBall.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
		CueBall.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}

	public override bool FavoriteGoalTypeInUse(Player playerObj)
	{
		return MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_EIGHT_BALL;
	}

	public override void HitWallBounce(CollHit collHit)
	{
		// Counts bounces since the last launch or eating; Launch and EatenByPig reset it.
		this.wallsHit++;
		base.HitWallBounce(collHit);
	}

	public override bool EatenByPig(Player newEaterPlayer)
	{
		if (base.EatenByPig(newEaterPlayer))
		{
			this.wallsHit = 0;
			this.playerNum = this.eaterPlayer.playerNum;
			return true;
		}
		return false;
	}

	public override void SpitBall(float newDirX, float newDirY, PigGameObj spitterObj, bool spitFromAttacked)
	{
		base.SpitBall(newDirX, newDirY, spitterObj, spitFromAttacked);
		this.lifeTime = CueBall.cueBallLifetime;
	}

	public override void BallHit(BallObj otherBallObj)
	{
		// A fast ball that is not captured fills the shared staticDamage with one point of bump
		// damage aimed along its spin angle; if the pill bug accepts the damage, the normal
		// ball-to-ball response is skipped.
		if (otherBallObj is PillBugBase && this.currSpeed > this.flySpeed && this.currentState != STATE_CAPTURED)
		{
			DamageInfo.staticDamage.Clear();
			DamageInfo.staticDamage.instigator = this;
			DamageInfo.staticDamage.damager = this;
			DamageInfo.staticDamage.attackPos.set(this.pos);
			MathHelp.AngToVector(this.angle, PigGameObj.scrapVec1);
			DamageInfo.staticDamage.attackDir.set(PigGameObj.scrapVec1);
			DamageInfo.staticDamage.damageAmount = 1;
			DamageInfo.staticDamage.damageType = 64;
			if (otherBallObj.DamageHit(DamageInfo.staticDamage))
			{
				return;
			}
		}
		base.BallHit(otherBallObj);
	}

	public void SetBreakoutBall()
	{
		this.PlayAnim(2, 1f);
	}

	public override void Update(FrameTime frameTime)
	{
		// currentStateTime and spin advance even while gameplay is stopped; movement, state
		// handling and lifetime below run only while the level is running.
		float step = frameTime.GetStep() * this.lm;
		this.currentStateTime += step;
		this.angle += step * CueBall.spinSpeed;
		if (MidGame.staticMidGame.LevelGameplayRunning())
		{
			this.kh.set(this.pos);
			this.pos.add(step * this.vel.x, step * this.vel.y);
			this.currSpeed = this.vel.length();
			if (this.currSpeed > 0.01f && this.kl == 0f)
			{
				this.trailChunkTimer.update(step);
				// No trail is spawned while captured, and none at the lowest particle option.
				if (this.trailChunkTimer.isReady() && this.currentState != STATE_CAPTURED)
				{
					this.trailChunkTimer.reset();
					if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
					{
						FxInfoPack.staticPack.Clear();
						FxInfoPack.staticPack.startPos.set(this.pos);
						FxInfoPack.staticPack.speedAdd = 0.01f;
						FxInfoPack.staticPack.speedMin = 0.005f;
						FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees(MathHelp.VectorToAng(this.vel));
						FxInfoPack.staticPack.launchAngle = this.angle;
						FxInfoPack.staticPack.newIdleAnimIndex = 10;
						FxInfoPack.staticPack.fxType = 6;
						FxInfoPack.staticPack.newAlpha = 0.35f;
						FxInfoPack.staticPack.startScale = this.scale.x;
						FxInfoPack.staticPack.endScale = 0.5f * this.scale.x;
						FxInfoPack.staticPack.lifetime = 400f;
						FxDecalsGeneral.LaunchNew();
					}
				}
			}
			switch (this.currentState)
			{
			case STATE_IDLE:
				if (this.currSpeed > this.flySpeed)
				{
					// Above flySpeed the ball decelerates and is capped at bigSpitSpeed; the
					// velocity is rescaled so its direction is kept.
					this.currSpeed = MathHelp.Decel(this.currSpeed, step, this.kf);
					if (this.currSpeed > BallObj.bigSpitSpeed)
					{
						this.currSpeed = BallObj.bigSpitSpeed;
					}
					this.vel.normalize();
					this.vel.multiply(this.currSpeed);
				}
				this.WatchBounds();
				break;
			case STATE_SPIT:
				if (this.currentStateTime > CueBall.lastSpitterTime)
				{
					this.lastSpitterObj = null;
				}
				switch (this.currentAnim.AnimIndex())
				{
				// A breakout ball stays in spit state, pulses its green and blue channels and is
				// held at spitSpeed.
				case 2:
				{
					float pulse = Mathf.Sin(this.currentStateTime * 0.005f);
					this.color.g = pulse;
					this.color.b = pulse;
					this.vel.normalize();
					this.vel.multiply(this.spitSpeed);
					break;
				}
				default:
					// Other spit balls return to idle after spitFlyFastTime with their colour
					// restored, and are capped at newMaxSpeed until then.
					if (this.currentStateTime > CueBall.spitFlyFastTime)
					{
						this.color.g = 1f;
						this.color.b = 1f;
						this.SetState(STATE_IDLE);
					}
					if (this.currSpeed > this.newMaxSpeed)
					{
						this.currSpeed = this.newMaxSpeed;
						this.vel.normalize();
						this.vel.multiply(this.currSpeed);
					}
					break;
				}
				break;
			}
			if (!this.deleted && this.currentState != STATE_CAPTURED)
			{
				this.lifeTime -= step;
				// Captured balls don't age; at zero the ball is removed visually.
				if (this.lifeTime <= 0f)
				{
					this.SetDeletedVisual();
				}
			}
			// The collision rect follows the new position before base.Update runs.
			this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
			this.UpdateCollExtents();
		}
		base.Update(frameTime);
	}
}
