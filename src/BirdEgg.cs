/*
 * Pooled bird egg that a pig can suck in, carry and spit, and that splats and fades away when
 * broken. StaticLoad builds a fixed pool of six eggs once and marks every egg deleted; LaunchObj
 * takes a free egg that the level accepts and resets it through Launch. Each frame Update moves
 * the egg by its velocity and runs the state logic, and any path that breaks it goes through
 * SetBroken, so the splat effects in SetState run once per egg. The sprite sheet, the shared
 * animation data and the ball scale are static and shared by all eggs.
 */
using UnityEngine;
using Rewired;
public sealed class BirdEgg : BallGrabObj
{
	private static  SpriteSheet spriteSheet;
	private static SpriteAnimShared[] spriteAnimShared;
	/// <summary>
	/// Spit-state times in milliseconds of state time: after 500 the spitter reference is cleared,
	/// and after 800 the egg goes back to idle.
	/// </summary>
	private static float lastSpitterTime = 500f;
	private static float spitFlyFastTime = 800f;
	private static float spinSpeed = 0.1f;
	/// <summary>
	/// A broken egg stays at full size for 1000 ms, then shrinks to nothing over the next 800 ms.
	/// </summary>
	private static float brokenTime = 1000f;
	private static float brokenTimeShrink = 800f;

	private static int nextAnimFrame;
	private static float ballScale = 2f;
	public const int objMax = 6;

	public static BirdEgg[] objList;

	private BirdNest currentNest;

	public float playSpeed = 1f;

	/// <summary>
	/// Counts how long an idle egg has sat inside a wall; after 1500 ms of unbroken overlap the egg
	/// breaks.
	/// </summary>
	private DelayTimer stuckTimer = new DelayTimer(1500f);

	/// <summary>
	/// Size multiplier for the splat. SetState resets it to 1 on breaking, and HitPlayerCheck
	/// raises it to 1.5 afterwards.
	/// </summary>
	private float scaleMod = 1f;

	private Vec2 forwardVec = new Vec2(0f);

	public BirdEgg()
	{
		this.suckableBall = true;
		this.suctionBallMag = 0.5f;
		this.suckInSpeedMax = 0.4f;
		this.suckInSpeedMaxSquared = this.suckInSpeedMax * this.suckInSpeedMax;
		// On tablets the static scale is replaced for every egg, so each later construction writes
		// the same value again.
		if (MidGame.IsTablet())
		{
			BirdEgg.ballScale = BallObj.ballScaleOrig + Player.tabletExtraScale;
		}
		this.anims = new SpriteAnim[13];
		BirdEgg.spriteAnimShared = new SpriteAnimShared[13];
		this.cellWidth = 32;
		this.cellHeight = 32;
		this.hitWidthHalf = 20f;
		this.hitHeightHalf = 20f;
		this.flySpeed = 0.7f;
		this.classType = 806;
	}

	public override float GetMyBallScale()
	{
		// A captured egg that has an owner is drawn at the reduced captured scale; otherwise the
		// shared static scale is used.
		if (this.currentState == STATE_CAPTURED && this.specialOwnerObj != null)
		{
			return BirdEgg.ballScale * this.capturedScaleMod;
		}
		return BirdEgg.ballScale;
	}

	/// <summary>
	/// The sheet and the pool are created only on the first call; every call, including the first,
	/// marks all pooled eggs deleted so they are free again.
	/// </summary>
	public static void StaticLoad()
	{
		if (BirdEgg.spriteSheet == null)
		{
			BirdEgg.spriteSheet = new SpriteSheet("data/levelobjs.png");
		}

		BirdChick.StaticLoad();

		if (BirdEgg.objList == null)
		{
			BirdEgg.objList = new BirdEgg[BirdEgg.objMax];
			for (int i = 0; i < BirdEgg.objList.Length; i++)
			{
				BirdEgg.objList[i] = new BirdEgg();
				BirdEgg.objList[i].LoadContent();
			}
		}
		for (int i = 0; i < BirdEgg.objList.Length; i++)
		{
			BirdEgg.objList[i].SetDeleted();
		}
	}

	public override void SetState(int newState)
	{
		base.SetState(newState);
		switch (this.currentState)
		{
			case STATE_IDLE:
				this.PlayAnim(0, this.playSpeed);
				break;
			case STATE_SPIT:
				this.CollOn(true);
				break;
			// Breaking plays the splat sound and launches two bursts of chunks (idle animations 4
			// and 3): six each when the particle option is above SOME, two each above LEAST, and
			// none otherwise. It then flashes, stops the egg, turns collision off and shows the
			// cracked frame.
			case STATE_BROKEN:
				this.scaleMod = 1f;
				PigGameObj.PlaySound(MidGame.BIRD_EGG_SPLAT_SOUND);
				if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
				{
					PigGameObj.scrapVec1.set(1f, 0f);
					FxInfoPack.staticPack.Clear();
					FxInfoPack.staticPack.startPos.set(this.pos);
					FxInfoPack.staticPack.speedAdd = 0.2f;
					FxInfoPack.staticPack.speedMin = 0.03f;
					FxInfoPack.staticPack.launchAngleRange = 360f;
					FxInfoPack.staticPack.newIdleAnimIndex = 4;
					FxInfoPack.staticPack.newLoopingAnim = false;
					FxInfoPack.staticPack.randomizeFrame = true;
					FxInfoPack.staticPack.startScale = this.scale.x;
					FxInfoPack.staticPack.spinSpeedAdd = 0.1f;
					FxInfoPack.staticPack.spinSpeedMin = 0.02f;
					FxInfoPack.staticPack.endScale = this.scale.x;
					FxInfoPack.staticPack.lifetime = 1500f;
					if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
					{
						FxChunksGeneral.LaunchGroupSpread(6);
					}
					else
					{
						FxChunksGeneral.LaunchGroupSpread(2);
					}
					FxInfoPack.staticPack.Clear();
					FxInfoPack.staticPack.startPos.set(this.pos);
					FxInfoPack.staticPack.speedAdd = 0.2f;
					FxInfoPack.staticPack.speedMin = 0.03f;
					FxInfoPack.staticPack.launchAngleRange = 360f;
					FxInfoPack.staticPack.newIdleAnimIndex = 3;
					FxInfoPack.staticPack.newLoopingAnim = false;
					FxInfoPack.staticPack.randomizeFrame = true;
					FxInfoPack.staticPack.startScale = this.scale.x;
					FxInfoPack.staticPack.spinSpeedAdd = 0.01f;
					FxInfoPack.staticPack.spinSpeedMin = 0.01f;
					FxInfoPack.staticPack.endScale = this.scale.x;
					FxInfoPack.staticPack.lifetime = 2000f;
					if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
					{
						FxChunksGeneral.LaunchGroupSpread(6);
					}
					else
					{
						FxChunksGeneral.LaunchGroupSpread(2);
					}
				}
				this.MakeFlash(4f);
				this.vel.set(0f);
				this.CollOn(false);
				this.PlayAnim(9, this.playSpeed);
				break;
		}
	}

	public override void LoadContent()
	{
		int gridEnd = 16;
		// Each animation is a single 32-pixel cell from a 16-by-16 grid: cell (4,4) for the whole
		// egg and (5,4) for the cracked one.
		this.InitAnim(0, true, gridEnd, gridEnd, new Point(4, 4), 1);
		this.InitAnim(9, true, gridEnd, gridEnd, new Point(5, 4), 1);
		this.PlayAnim(0, this.playSpeed);
		this.pos.x = 600f;
		this.pos.y = 600f;
		this.scale.set(this.GetMyBallScale());
		this.origin.set(0.5f);
	}

	public static BirdEgg LaunchObj(float spawnPosX, float spawnPosY)
	{
		// Returns null when no deleted egg is free or the level refuses every free one.
		for (int i = 0; i < BirdEgg.objList.Length; i++)
		{
			if (BirdEgg.objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(BirdEgg.objList[i]) >= 0)
			{
				BirdEgg.objList[i].Launch(spawnPosX, spawnPosY);
				return BirdEgg.objList[i];
			}
		}
		return null;
	}

	public void Launch(float spawnPosX, float spawnPosY)
	{
		float jitterRange = 15f;
		// The spawn point gets a random offset from MathHelp.RandFloatRange with range 15 on each
		// axis.
		this.pos.set(MathHelp.RandFloatRange(CalnoLioBase.Rand, jitterRange) + spawnPosX, MathHelp.RandFloatRange(CalnoLioBase.Rand, jitterRange) + spawnPosY);
		this.Spawn();
		this.kh.set(this.pos);
		this.vel.set(0f);
		float angleRange = 30f;
		// Starting tilt is uniform in [-15, 15) degrees. For example NextDouble 0.75 gives 22.5 -
		// 15 = 7.5. It is kept in angleOfs so a carried egg keeps the same tilt relative to the
		// pig.
		this.angle = (float)CalnoLioBase.Rand.NextDouble() * angleRange - angleRange * 0.5f;
		this.angleOfs = this.angle;
		this.scale.set(this.GetMyBallScale());
		this.currentNest = null;
		this.partType = -1;
		this.SetState(STATE_IDLE);
		this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		this.eaterPlayer = null;
		this.lastEaterPlayer = null;
		this.CollOn(true);
		this.specialAttribute = 7;
    }

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		this.anims[newAnimIndex] = new SpriteAnim(BirdEgg.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, BirdEgg.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
		BirdEgg.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}

	private void SetBroken()
	{
		// Guard so the splat, sound and effects run only once even when several hits land on the
		// same egg.
		if (this.currentState != STATE_BROKEN)
		{
			this.SetState(STATE_BROKEN);
		}
	}

	public override bool DamageHit(DamageInfo damageInfo)
	{
		// Breaks only on a positive amount that includes damage type 60, and returns true then,
		// even if the egg was already broken.
		if (damageInfo.damageAmount > 0 && damageInfo.HasDamage(60))
		{
			this.SetBroken();
			return true;
		}
		return false;
	}

	public override bool FavoriteGoalTypeInUse(Player playerObj)
	{
		// Reduces to: the mode's goal is bird nest, and the player has no target nest or that nest
		// needs no hatching.
		return !(MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_BIRD_NEST && playerObj.targetNest != null && playerObj.targetNest.EggNeedsHatching()) && MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_BIRD_NEST;
	}

	public override bool HitPlayerCheck(Player player)
	{
		// A player able to damage spikes breaks the egg on contact without taking damage.
		if (player.CanDamageSpikes())
		{
			this.SetBroken();
			return false;
		}
		// An egg that was spit by a pig hurts the player it hits. scaleMod is set after SetBroken
		// because SetState resets it to 1, so the splat is drawn 1.5 times larger.
		if (this.currentState == STATE_SPIT && this.lastEaterPlayer != null)
		{
			this.SetBroken();
			this.scaleMod = 1.5f;
			player.OutsideDamage();
			this.movingFromSpawn = false;
			return false;
		}
		return base.HitPlayerCheck(player);
	}

	public override bool EatenByPig(Player newEaterPlayer)
	{
		// Broken eggs can't be sucked in again.
		return this.currentState != STATE_BROKEN && base.EatenByPig(newEaterPlayer);
	}

	public override void BirdEggGoesOnNest(BirdNest targetNest, bool finalPoint)
	{
		// The carrying pig lets go before the egg is deleted, so it doesn't keep a captured ball
		// that no longer exists.
		if (this.eaterPlayer != null)
		{
			this.eaterPlayer.DisconnectCapturedBall();
		}
		this.SetDeleted();
	}

	public override void Update(FrameTime frameTime)
	{
		float step = frameTime.GetStep() * this.lm;
		this.currentStateTime += step;
		// The previous position is stored before the move is applied.
		this.kh.set(this.pos);
		this.pos.add(step * this.vel.x, step * this.vel.y);
		this.currSpeed = this.vel.length();
		switch (this.currentState)
		{
			case STATE_IDLE:
				this.angle += step * BirdEgg.spinSpeed;
				// Above flySpeed the speed decays by the friction value and is capped at
				// bigSpitSpeed, keeping the direction.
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
				float offLevelMargin = 100f;
				// Eggs more than 100 units past the level extents are deleted.
				if (this.pos.x < -offLevelMargin + MidGame.CurrentLevel().levelExtentsMin.x || this.pos.x > offLevelMargin + MidGame.CurrentLevel().levelExtentsMax.x || this.pos.y < -offLevelMargin + MidGame.CurrentLevel().levelExtentsMin.y || this.pos.y > offLevelMargin + MidGame.CurrentLevel().levelExtentsMax.y)
				{
					this.SetDeleted();
				}
				else
				{
					// The test is a zero-length line at the egg's position, so it checks whether
					// the egg is currently overlapping a wall object.
					if (MidGame.CurrentLevel().LineHitWallObjs4(this.pos, this.pos, 1, 8, -1, -1) != null)
					{
						this.stuckTimer.update(step);
						if (this.stuckTimer.isReady())
						{
							this.stuckTimer.reset();
							this.SetBroken();
						}
					}
					else
					{
						this.stuckTimer.reset();
					}
				}
				break;
			case STATE_SPIT:
				this.angle += step * BirdEgg.spinSpeed;
				if (this.currentStateTime > BirdEgg.lastSpitterTime)
				{
					this.lastSpitterObj = null;
				}
				if (this.currentStateTime > BirdEgg.spitFlyFastTime)
				{
					this.SetState(STATE_IDLE);
				}
				if (this.currSpeed > BallObj.bigSpitSpeed)
				{
					this.currSpeed = BallObj.bigSpitSpeed;
					this.vel.normalize();
					this.vel.multiply(this.currSpeed);
				}
				break;
			case STATE_CAPTURED:
				// Holds the egg in front of the pig's head: an offset of 20 times the scale,
				// rotated to the pig's angle. An egg pushed into a wall while carried is released
				// and breaks.
				PigGameObj.scrapVec1.set(this.scale.x * 20f, 0f);
				MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.eaterPlayer.angle));
				this.pos.set(this.eaterPlayer.pigHead.pos);
				this.pos.add(PigGameObj.scrapVec1);
				this.angle = this.eaterPlayer.angle + this.angleOfs;
				if (MidGame.CurrentLevel().LineHitWallObjs4(this.pos, this.pos, 1, 8, -1, -1) != null)
				{
					this.eaterPlayer.DisconnectCapturedBall();
					this.SetBroken();
				}
				break;
			case STATE_BROKEN:
				this.vel.set(0f, 0f);
				this.scale.set(this.scaleMod * this.GetMyBallScale() * 1f);
				if (this.currentStateTime > BirdEgg.brokenTime)
				{
					float shrinkTime = this.currentStateTime - BirdEgg.brokenTime;
					// Linear shrink after the hold. For example, at state time 1400 the shrink
					// time is 400 and the factor is (800 - 400) / 800 = 0.5. The egg is deleted
					// after 1800.
					float shrinkFactor = (BirdEgg.brokenTimeShrink - shrinkTime) / BirdEgg.brokenTimeShrink;
					this.scale.set(this.scaleMod * this.GetMyBallScale() * shrinkFactor);
					if (this.currentStateTime > BirdEgg.brokenTime + BirdEgg.brokenTimeShrink)
					{
						this.SetDeleted();
					}
				}
				break;
		}
		// The collision rectangle follows the new position after every state; egg rotation is
		// ignored for collision.
		this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtentsNoAngle();
		base.Update(frameTime);
	}

	public override void Draw()
	{
		if (this.currentState == STATE_CAPTURED && this.specialOwnerObj != null)
		{
			// While carried, the egg is drawn here only when specialOwnerDraw is set.
			if (this.specialOwnerDraw)
			{
				this.currentAnim.ClampFrameNum();
				this.DrawSpriteAnimCamera(this.currentAnim, 0);
			}
		}
		else
		{
			this.currentAnim.ClampFrameNum();
			this.DrawSpriteAnimCamera(this.currentAnim, 0);
		}
	}

	public override void HitWallBounce(CollHit collHit)
	{
		// Hitting any wall breaks the egg; it never bounces.
		this.SetBroken();
	}
}
