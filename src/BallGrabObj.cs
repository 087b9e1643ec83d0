/// <summary>
/// A ball that a player can capture, carry and spit, and that bounces off walls and can damage
/// them. EatenByPig records the eater and enters the captured state. While captured, CapturedState
/// runs each frame and either pins the ball ahead of the player's head or falls back to the base
/// behaviour. SpitBall sets a speed-scaled velocity and moves the ball to the spit or idle state.
/// TestWalls casts a probe line each frame that feeds HitWallBounce. BallGoesInTarget scores and
/// deletes the ball. Positions pass through shared static scratch vectors on PigGameObj.
/// </summary>
public class BallGrabObj : BallObj
{
	public float spitSpeed = 0.7f;
	protected float kf = 0.0003f;
	protected float kg = 0.05f;
	protected Vec2 ki = new Vec2(0f); //forward test vector of the wall tests
	protected float angleOfs;
	protected float spitterSpeed;
	public const int STATE_SMOKE = 90;
	public const int STATE_BROKEN = 97;
	public const int STATE_INVIS_STARTING = 98;
	public const int STATE_CONVERT_BACK = 99;
	public const int STATE_DELETED = 100;
	protected float bounceEnergy = 1f;
	/// <summary>
	/// Grace period after capture, compared with currentStateTime: until it passes, EatenByPig
	/// refuses every new eater, so a ball cannot be stolen immediately.
	/// </summary>
	private float capturedFirstTime = 300f;
	protected bool doesFastDamage;
	protected bool doesAnySpeedDamage;
	public BallGrabObj()
	{
		suctionBallMag = 0.7f;
		suckInSpeedMax = 0.4f;
		// Kept as the square of suckInSpeedMax, so change both together.
		suckInSpeedMaxSquared = suckInSpeedMax * suckInSpeedMax;
		hitWidthHalf = 28f;
		hitHeightHalf = hitWidthHalf;
	}
	public override void SetState(int newState)
	{
		// The base runs first, then lastSpitterObj is cleared; SpitBall reassigns it after its own
		// SetState call so the value survives.
		base.SetState(newState);
		this.lastSpitterObj = null;
		switch (this.currentState)
		{
		default:
			return;
		case STATE_CAPTURED:
			this.currSpeed = 0f;
			this.vel.set(0f);
			if (this.eaterPlayer == null)
			{
				this.CollOn(false);
			}
			return;
		case STATE_SPIT:
			this.CollOn(true);
			// Without a forward spit, the ball restarts at the eater's position and kh is set
			// there as the new probe origin. The velocity SpitBall just set is reversed and cut to
			// a tenth, for example (0.7, 0) becomes (-0.07, 0).
			if (!this.canSpitForward)
			{
				if (this.eaterPlayer != null)
				{
					this.pos.set(this.eaterPlayer.pos);
				}
				this.kh.set(this.pos);
				float backFactor = -0.1f;
				this.vel.multiply(backFactor);
				return;
			}
			break;
		}
	}
	public override bool IsSpitting()
	{
		return this.currentState == STATE_SPIT;
	}
	public bool IsScrubbing()
	{
		return this.currentState == STATE_SPIT || this.currentState == STATE_CAPTURED;
	}
	public override void SetDeleted()
	{
		base.SetDeleted();
		this.SetState(STATE_DELETED);
	}
	public override void CapturedState(FrameTime frameTime)
	{
		if (this.eaterPlayer != null)
		{
			this.CapturedByPlayerUpdate(frameTime);
			return;
		}
		this.CapturedByOtherUpdate(frameTime);
	}
	public override bool CanBeEaten(Player playerObj)
	{
		return base.CanBeEaten(playerObj) && !playerObj.IsBarfingState();
	}
	protected virtual void CapturedByPlayerUpdate(FrameTime frameTime)
	{
		// The offset is 20 × ballScaleOrig along +x, rotated by the player's angle converted from
		// degrees. The ball sits ahead of the pig head and copies the player's velocity.
		PigGameObj.scrapVec1.set(BallObj.ballScaleOrig * 20f, 0f);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.eaterPlayer.angle));
		this.pos.set(this.eaterPlayer.pigHead.pos);
		this.pos.add(PigGameObj.scrapVec1);
		this.vel.set(this.eaterPlayer.GetVelocity());
		if (this.matchPlayerAngle)
		{
			this.angle = this.eaterPlayer.angle + this.angleOfs;
			return;
		}
		this.angle = 0f;
	}
	private void CapturedByOtherUpdate(FrameTime frameTime)
	{
		base.CapturedState(frameTime);
	}
	public override void SpitBall(float newDirX, float newDirY, PigGameObj spitterObj, bool spitFromAttacked)
	{
		// The spitter's current speed adds to spitSpeed; for example 0.7 + 0.3 gives 1.0, plus
		// GetExtraBallSpitSpeed when classType is 810.
		PigGameObj.scrapVec1.set(spitterObj.GetVelocity());
		this.spitterSpeed = PigGameObj.scrapVec1.length();
		this.vel.x = newDirX;
		this.vel.y = newDirY;
		// Only the direction of newDirX/newDirY is kept; the magnitude comes from newMaxSpeed.
		this.vel.normalize();
		if (spitFromAttacked)
		{
			// A spit caused by an attack uses a slow speed of 0.2 × flySpeed and ends in
			// STATE_IDLE rather than STATE_SPIT.
			this.newMaxSpeed = this.flySpeed * 0.2f;
		}
		else
		{
			this.newMaxSpeed = this.spitSpeed + this.spitterSpeed;
			if (spitterObj != null && spitterObj.classType == 810)
			{
				Player player = (Player)spitterObj;
				this.newMaxSpeed += player.GetExtraBallSpitSpeed();
			}
		}
		this.vel.multiply(this.newMaxSpeed);
		if (spitFromAttacked)
		{
			this.SetState(STATE_IDLE);
		}
		else
		{
			this.SetState(STATE_SPIT);
		}
		this.lastSpitterObj = spitterObj;
		this.originalSpitterObj = spitterObj;
	}
	public override bool EatenByPig(Player newEaterPlayer)
	{
		// Allowed when the ball is not captured, or has been captured for longer than
		// capturedFirstTime; in that case the previous eater is told its ball was stolen.
		if (this.currentState != STATE_CAPTURED || this.currentStateTime > this.capturedFirstTime)
		{
			if (this.eaterPlayer != null)
			{
				this.eaterPlayer.SomeoneStoleMyBall(newEaterPlayer);
			}
			this.lastEaterPlayer = newEaterPlayer;
			this.eaterPlayer = newEaterPlayer;
			this.playerNum = this.eaterPlayer.playerNum;
			// The angle relative to the eater is kept so CapturedByPlayerUpdate can preserve this
			// orientation.
			this.angleOfs = this.angle - newEaterPlayer.angle;
			this.SetState(STATE_CAPTURED);
			return true;
		}
		return false;
	}
	public override void DisconnectCapturedBall()
	{
		// A ball already in flight keeps its spit state.
		if (this.currentState != STATE_SPIT)
		{
			this.SetState(STATE_IDLE);
		}
		if (this.eaterPlayer != null)
		{
			this.lastEaterPlayer = this.eaterPlayer;
		}
		if (this.specialOwnerObj != null)
		{
			this.specialOwnerObj = null;
		}
		this.CollOn(true);
		this.eaterPlayer = null;
	}
	public override void BallGoesInTarget(PigGameObj targetObj, bool finalPoint)
	{
		if (this.eaterPlayer != null)
		{
			if (finalPoint)
			{
				this.eaterPlayer.ScoreHolePoint();
			}
			this.eaterPlayer.DisconnectCapturedBall();
		}
		else if (this.lastEaterPlayer != null && finalPoint)
		{
			this.lastEaterPlayer.ScoreHolePoint();
		}
		this.SetDeleted();
	}
	public override bool DamageHit(DamageInfo damageInfo)
	{
		return false;
	}
	public override bool HitPlayerCheck(Player player)
	{
		return false;
	}
	public override void TestWalls()
	{
		this.km = false;
		// A positive kl hands testing to TestWallsInAir and skips the ground probe.
		if (this.kl > 0f)
		{
			this.TestWallsInAir();
			return;
		}
		if (this.currentState != STATE_CAPTURED)
		{
			if (this.vel.isZero())
			{
				// A stationary ball probes along +x.
				this.ki.set(1f, 0f);
			}
			else
			{
				this.ki.set(this.vel);
				this.ki.normalize();
			}
			PigGameObj.lineStartPos.set(this.kh);
			// The probe runs from kh to the leading edge of the ball. For example, pos (100, 50)
			// moving along +x gives an end of (128, 50).
			PigGameObj.lineEndPos.set(this.pos.x + this.hitWidthHalf * this.ki.x, this.pos.y + this.hitWidthHalf * this.ki.y);
			if (MidGame.CurrentLevel().BallLineHitWallObjs(this, PigGameObj.lineStartPos, PigGameObj.lineEndPos, true))
			{
				if (CollHelp.finalCollHit.startInside)
				{
					this.HitWallBounce(CollHelp.finalCollHit);
					this.TestWallsStartInside();
					return;
				}
				this.HitWallBounce(CollHelp.finalCollHit);
			}
		}
	}
	public virtual bool DamageWall(PigGameObj hitBlock, Vec2 hitNormal)
	{
		// The single shared static DamageInfo is cleared and refilled for one point of damage.
		DamageInfo.staticDamage.Clear();
		DamageInfo.staticDamage.instigator = this;
		DamageInfo.staticDamage.damager = this;
		DamageInfo.staticDamage.attackPos.set(this.pos);
		DamageInfo.staticDamage.attackDir.set(hitNormal);
		DamageInfo.staticDamage.damageAmount = 1;
		DamageInfo.staticDamage.damageType = this.attackDamageType;
		return hitBlock.DamageHit(DamageInfo.staticDamage);
	}
	public override void HitWallBounce(CollHit collHit)
	{
		PigGameObj pigGameObj = (PigGameObj)collHit.gameObj;
		if (this.doesFastDamage)
		{
			// doesFastDamage is checked first, so when both flags are set the speed threshold
			// wins.
			if (this.vel.length() > this.flySpeed + 0.05f)
			{
				this.DamageWall(pigGameObj, collHit.normal);
			}
		}
		else if (this.doesAnySpeedDamage)
		{
			this.DamageWall(pigGameObj, collHit.normal);
		}
		float bounceFactor = this.bounceEnergy;
		// The ball shifts by the gap between the collision point and the probe end, so its leading
		// edge rests on the wall.
		PigGameObj.pushVec.set(CollHelp.resultCollHit.pos);
		PigGameObj.pushVec.subtract(PigGameObj.lineEndPos);
		this.pos.add(PigGameObj.pushVec);
		// For classType 4, the bounce uses factor 1 and ignores both bounceBallFactor and
		// bounceEnergy.
		if (pigGameObj != null && pigGameObj.classType == 4)
		{
			bounceFactor = 1f;
			MathHelp.ReflectVector(this.vel, collHit.normal, this.vel, 1f, collHit.frictionBall);
			this.vel.multiply(bounceFactor);
			return;
		}
		MathHelp.ReflectVector(this.vel, collHit.normal, this.vel, collHit.bounceBallFactor, collHit.frictionBall);
		this.vel.multiply(bounceFactor);
	}
	protected static float lastSpitterTime = 500f;
	protected static float spitFlyFastTime = 800f;
	protected static float flyTime = 1000f;
	private static float eatScale = 4f;
	/// <summary>
	/// When false, a captured ball's angle is forced to 0 instead of following the player.
	/// </summary>
	protected bool matchPlayerAngle = true;
}
