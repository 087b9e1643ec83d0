/*
 * Defines a pooled knife projectile and ShotObj, the base for shots. A shot cannot be captured, is
 * deleted when eaten, and damages any non-null player it is checked against. ShotKnife keeps two
 * 200-instance pools, one for the game and one for the editor. StaticLoad builds both once and
 * marks every instance deleted on each call, and LaunchObj picks the pool from editorActive. A
 * knife flies in idle or spit, and nearly any contact switches it to bounce-die. In bounce-die it
 * slows, spins and fades for 1000 units of time, then is deleted. Player hits are tested as a
 * segment along the knife's angle against the player's circle.
 */
using UnityEngine;

public sealed class ShotKnife : ShotObj
{

	/// <summary>
	/// These state values are local to ShotKnife; STATE_DELETED is entered through SetDeleted.
	/// </summary>
	private const int STATE_IDLE = 0;
	private const int STATE_SPIT = 1;
	private const int STATE_BOUNCE_DIE = 2;
	private const int STATE_DELETED = 10;
	private static SpriteSheet spriteSheet;
	private static SpriteAnimShared[] spriteAnimShared;
	public const int objMax = 200;
	private static ShotKnife[] objList;
	private static ShotKnife[] objListGame;
	private static ShotKnife[] objListEditor;
	private static int nextAnimFrame;
	private static float bounceDieTime = 1000f;
	private static float lastSpitterTime = 100f;
	private static float spitFlyFastTime = 3000f;
	private static float ballScaleOrig = 2f;
	private static float ballScale = 2f;
	private static float slowDownTime = 2000f;
	/// <summary>
	/// Zero means disarmed. SetDieAfterSpawnTimer arms it to 15000, and it counts down only in
	/// idle. Launch clears it, so it must be armed after Launch.
	/// </summary>
	private float dieAfterSpawnTimer;
	private static float dieAfterSpawnMaxTime = 15000f;
	private DelayTimer smokeTimer = new DelayTimer(100f);
	public float playSpeed = 1f;
	private float spitSpeed = 0.4f;
	/// <summary>
	/// The regular idle deceleration; decelSlowMag is added on top once idle has lasted past
	/// slowDownTime.
	/// </summary>
	private float decelMag = 0.0003f;
	private float decelSlowMag = 0.00001f;
	private float spinSpeed = 0.1f;
	private Vec2 forwardVec = new Vec2(0f);

	public ShotKnife()
	{
		if (MidGame.IsTablet())
		{
			ShotKnife.ballScale = ShotKnife.ballScaleOrig + Player.tabletExtraScale;
		}
		this.anims = new SpriteAnim[13];
		ShotKnife.spriteAnimShared = new SpriteAnimShared[13];
		this.cellWidth = 32;
		this.cellHeight = 32;
		// A half-size of 21 gives a squared hit radius of 441 and a 42-unit player-hit segment.
		this.hitWidthHalf = 21f;
		this.hitHeightHalf = this.hitWidthHalf;
		this.hitWidthSquared = this.hitWidthHalf * this.hitWidthHalf;
		this.suctionBallMag = 0f;
		this.suckInSpeedMax = 0.2f;
		this.suckInSpeedMaxSquared = this.suckInSpeedMax * this.suckInSpeedMax;
		this.classType = 811;
		this.collFlags = 256;
		this.classFlags = 5;
	}

	/// <summary>
	/// Does nothing when the state is unchanged, so repeated bounce-die requests neither restart
	/// the fade nor re-roll the spin. Every real change re-enables collision, clears the spitter
	/// and zeroes the state time. Spit and bounce-die then switch collision back off.
	/// </summary>
	public override void SetState(int newState)
	{
		if (this.currentState != newState)
		{
			CollOn(true);
			this.lastSpitterObj = null;
			this.currentState = newState;
			this.currentStateTime = 0f;
			if (this.specialAttribute == 0)
			{
				PlayAnim(0, this.playSpeed);
			}
			switch (this.currentState)
			{
			case STATE_SPIT:
				CollOn(false);
				break;
			case STATE_BOUNCE_DIE:
				CollOn(false);
				this.spinSpeed = 0.3f;
				// The bounce spin is 0.3 with a random sign, so the knife tumbles either way.
				if (CalnoLioBase.Rand.NextDouble() > 0.5)
				{
					this.spinSpeed *= -1f;
				}
				break;
			}
		}
	}

	public static void StaticLoad()
	{
		if (ShotKnife.spriteSheet == null)
		{
			ShotKnife.spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		if (ShotKnife.objListGame == null)
		{
			ShotKnife.objListGame = new ShotKnife[200];
			for (int i = 0; i < ShotKnife.objListGame.Length; i++)
			{
				ShotKnife.objListGame[i] = new ShotKnife();
				ShotKnife.objListGame[i].LoadContent();
			}
			ShotKnife.objListEditor = new ShotKnife[200];
			for (int j = 0; j < ShotKnife.objListEditor.Length; j++)
			{
				ShotKnife.objListEditor[j] = new ShotKnife();
				ShotKnife.objListEditor[j].LoadContent();
			}
		}
		// Both pools are reset to deleted; objList is left on the editor pool until LaunchObj
		// reselects.
		ShotKnife.objList = ShotKnife.objListGame;
		for (int k = 0; k < ShotKnife.objList.Length; k++)
		{
			ShotKnife.objList[k].SetDeleted();
		}
		ShotKnife.objList = ShotKnife.objListEditor;
		for (int l = 0; l < ShotKnife.objList.Length; l++)
		{
			ShotKnife.objList[l].SetDeleted();
		}
	}

	public override void LoadContent()
	{
		int imageScale = 32;
		InitAnim(0, true, imageScale, imageScale, new Point(29, 27), 1);
		PlayAnim(0, this.playSpeed);
		pos.x = 600f;
		pos.y = 600f;
		this.scale.set(ShotKnife.ballScale);
		this.origin.set(0.5f);
	}

	/// <summary>
	/// The pool is reselected on every call, then the first deleted instance the level grants is
	/// launched. The method returns null when none qualifies.
	/// </summary>
	public static ShotKnife LaunchObj(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
	{
		if (PigGameBase.editorActive)
		{
			ShotKnife.objList = ShotKnife.objListEditor;
		}
		else
		{
			ShotKnife.objList = ShotKnife.objListGame;
		}
		for (int i = 0; i < ShotKnife.objList.Length; i++)
		{
			if (ShotKnife.objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(ShotKnife.objList[i]) >= 0)
			{
				ShotKnife.objList[i].Launch(spawnPosX, spawnPosY, newAngle, newDirX, newDirY, spit, newSpecialAttr, newSpitterObj);
				return ShotKnife.objList[i];
			}
		}
		return null;
	}

	public void SetDieAfterSpawnTimer()
	{
		this.dieAfterSpawnTimer = ShotKnife.dieAfterSpawnMaxTime;
	}

	public void Launch(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
	{
		this.specialAttribute = 8;
		this.pos.set(spawnPosX, spawnPosY);
		Spawn();
		this.partType = -1;
		this.collRect.FindCollRect(spawnPosX, spawnPosY, this.hitWidthHalf, this.hitHeightHalf);
		UpdateCollExtents();
		this.stuckInsideSameCount = 0;
		this.hadPlayerCollision = false;
		this.dieAfterSpawnTimer = 0f;
		// A zero direction gives a stationary idle knife instead of a normalized velocity.
		if (newDirX == 0f && newDirY == 0f)
		{
			this.vel.set(0f);
			SetState(STATE_IDLE);
		}
		else
		{
			this.vel.x = newDirX;
			this.vel.y = newDirY;
			this.vel.normalize();
			if (spit)
			{
				this.vel.multiply(this.spitSpeed);
				SetState(STATE_SPIT);
			}
			else
			{
				this.vel.multiply(this.flySpeed);
				SetState(STATE_IDLE);
			}
		}
		// Snapshots the position and velocity that HitWallBounce restores when the knife starts
		// inside a wall.
		this.kh.set(this.pos);
		this.lastSpawnPos.set(this.pos);
		this.oldVel.set(this.vel);
		SetAnimFrame(ShotKnife.nextAnimFrame);
		ShotKnife.nextAnimFrame++;
		if (ShotKnife.nextAnimFrame >= this.currentAnim.NumFrames())
		{
			ShotKnife.nextAnimFrame = 0;
		}
		this.lastSpitterObj = newSpitterObj;
		this.originalSpitterObj = newSpitterObj;
		Alpha(1f);
		// With no spin, the heading taken from the velocity keeps the knife pointed along its
		// flight.
		this.spinSpeed = 0f;
		this.angle = MathHelp.toDegrees(MathHelp.VectorToAng(this.vel));
	}

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		this.anims[newAnimIndex] = new SpriteAnim(ShotKnife.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, ShotKnife.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
		ShotKnife.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}

	/// <summary>
	/// Tests a segment from -21 to +21 units along the knife's angle, centred on its position,
	/// against a circle of the player's half-width.
	/// </summary>
	public override bool PlayerCollisionTest(Player player)
	{
		CollHelp.resultCollHit.Reset();
		PigGameObj.lineStartPos.set(-this.hitWidthHalf, 0f);
		MathHelp.RotateVector(PigGameObj.lineStartPos, MathHelp.toRadians(this.angle));
		PigGameObj.lineStartPos.add(this.pos);
		PigGameObj.lineEndPos.set(this.hitWidthHalf, 0f);
		MathHelp.RotateVector(PigGameObj.lineEndPos, MathHelp.toRadians(this.angle));
		PigGameObj.lineEndPos.add(this.pos);
		return CollHelp.LineCircleHit(PigGameObj.lineStartPos, PigGameObj.lineEndPos, player.pos, player.hitWidthHalf, true);
	}

	/// <summary>
	/// Damages the player and starts dying only while spitting; the result is false in every case.
	/// </summary>
	public override bool HitPlayerCheck(Player player)
	{
		if (this.currentState == STATE_SPIT)
		{
			base.HitPlayerCheck(player);
			SetState(STATE_BOUNCE_DIE);
		}
		return false;
	}

	public override void HitWallEffects(Vec2 hitPos, Vec2 hitNormal, PigGameObj hitObj)
	{
		base.HitWallEffects(hitPos, hitNormal, hitObj);
		SetState(STATE_BOUNCE_DIE);
	}

	public override void TestWallsStartInside()
	{
		if (this.currentState != STATE_BOUNCE_DIE)
		{
			SetState(STATE_BOUNCE_DIE);
		}
	}

	public override void VelocityAdded()
	{
		base.VelocityAdded();
		if (this.currentState != STATE_BOUNCE_DIE)
		{
			SetState(STATE_BOUNCE_DIE);
		}
	}

	/// <summary>
	/// Only the first wall hit per frame is resolved; later ones in the same frame just restore the
	/// pre-move position. If the knife starts inside a wall, the first time it reflects from the
	/// saved position, and after that it restores the saved velocity. Otherwise it is pushed by the
	/// hit position minus lineEndPos, reflected, and nudged one normal length outward. A
	/// specialAttribute of 4 instead takes the player-hit path with no player.
	/// </summary>
	public override void HitWallBounce(CollHit collHit)
	{
		if (this.specialAttribute != 4)
		{
			if (!this.hadWallCollision)
			{
				if (collHit.startInside)
				{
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
					PigGameObj.pushVec.set(collHit.pos);
					PigGameObj.pushVec.subtract(PigGameObj.lineEndPos);
					this.pos.add(PigGameObj.pushVec);
					MathHelp.ReflectVector(this.vel, collHit.normal, this.vel, collHit.bounceBallFactor, collHit.frictionBall);
					this.pos.add(collHit.normal);
				}
			}
			else
			{
				this.pos.set(this.kh);
			}
		}
		else
		{
			HitPlayerCheck(null);
		}
		UpdateCollExtents();
		// Cleared again at the start of each Update, so it marks only this frame's collisions.
		this.hadWallCollision = true;
	}

	public override void SetDeleted()
	{
		base.SetDeleted();
		SetState(STATE_DELETED);
	}

	public override void BallHit(BallObj otherBallObj)
	{
		base.BallHit(otherBallObj);
		SetState(STATE_BOUNCE_DIE);
	}

	public override void BallGoesInTarget(PigGameObj targetObj, bool finalPoint)
	{
		SetDeleted();
	}

	/// <summary>
	/// Position, state time and snapshots advance only during live gameplay, while spin, speed and
	/// state handling run every update.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
		float step = frameTime.GetStep() * this.lm;
		if (MidGame.staticMidGame.LevelGameplayRunning())
		{
			this.currentStateTime += step;
			// At this point hadWallCollision still holds last frame's value, so the stuck count
			// resets after a frame with no wall contact.
			if (!this.hadWallCollision)
			{
				this.stuckInsideSameCount = 0;
			}
			if (this.stuckInsideSameCount == 0)
			{
				if (!this.hadWallCollision)
				{
					this.kh.set(this.pos);
				}
				this.oldVel.set(this.vel);
			}
			this.hadWallCollision = false;
			this.hadPlayerCollision = false;
			this.pos.add(step * this.vel.x, step * this.vel.y);
		}
		this.angle += step * this.spinSpeed;
		this.currSpeed = this.vel.length();
		switch (this.currentState)
		{
		case STATE_SPIT:
			if (this.currentStateTime > ShotKnife.lastSpitterTime)
			{
				this.lastSpitterObj = null;
				CollOn(true);
			}
			// Spit speed is forced back to spitSpeed every update; collision returns after the
			// first 100 units of state time.
			this.currSpeed = this.spitSpeed;
			this.vel.normalize();
			this.vel.multiply(this.currSpeed);
			break;
		case STATE_BOUNCE_DIE:
			// Velocity is cut to a tenth on every update. Alpha fades linearly, for example to 0.5
			// at 500 of 1000, and the knife is deleted past 1000.
			this.vel.multiply(0.1f);
			float alpha = this.currentStateTime / ShotKnife.bounceDieTime;
			Alpha(1f - alpha);
			if (this.currentStateTime > ShotKnife.bounceDieTime)
			{
				SetDeleted();
			}
			break;
		case STATE_IDLE:
			if (this.dieAfterSpawnTimer > 0f)
			{
				this.dieAfterSpawnTimer -= step;
				if (this.dieAfterSpawnTimer <= 0f)
				{
					SetState(STATE_BOUNCE_DIE);
				}
			}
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
			// After 2000 in idle, a second, much smaller deceleration is applied on top of the
			// first.
			if (this.currentStateTime > ShotKnife.slowDownTime)
			{
				this.currSpeed = MathHelp.Decel(this.currSpeed, step, this.decelSlowMag);
				if (this.currSpeed > BallObj.bigSpitSpeed)
				{
					this.currSpeed = BallObj.bigSpitSpeed;
				}
				this.vel.normalize();
				this.vel.multiply(this.currSpeed);
			}
			WatchBounds();
			break;
		}
		this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
		UpdateCollExtents();
		base.Update(frameTime);
	}
}

public class ShotObj : BallObj
{
	public ShotObj()
	{
	}

	public override bool isCaptureable()
	{
		return false;
	}

	/// <summary>
	/// Eating a shot deletes it and always reports success.
	/// </summary>
	public override bool EatenByPig(Player newEaterPlayer)
	{
		SetDeleted();
		return true;
	}

	public override bool IsShotType()
	{
		return true;
	}

	/// <summary>
	/// Damages a player when one is given; a null player is ignored. The result is always false.
	/// </summary>
	public override bool HitPlayerCheck(Player player)
	{
		if (player != null)
		{
			player.OutsideDamage();
		}
		return false;
	}
}
