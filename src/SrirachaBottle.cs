/*
 * A pushable bottle block that records which side of its rotated box was struck and then rolls or
 * slides away from that side. Player bumps, damage, pushes and other bottles set sideHit, through
 * HitSideFind or CoveredSideFind, and put the bottle into the bounced state. The next Update turns
 * that side into a velocity, starts a sound or dust, and switches to moving. While moving, each
 * Update advances the position and runs TestWalls, which can stop the bottle, pass the impact to
 * other objects and push balls. The looping roll sound id is stopped on idle, on pause, on
 * deletion and whenever gameplay is not running.
 */
using System.Runtime.CompilerServices;

public sealed class SrirachaBottle : WallBlockMovable
{
	/// <summary>
	/// The anim slots belong to each instance, but the shared anim data array is static and only
	/// the first bottle built creates it. The 128 by 32 cell size set here is what LoadContent
	/// builds the animation with; LoadContent replaces the hit extents and Launch replaces the cell
	/// size.
	/// </summary>
	public SrirachaBottle()
	{
		this.anims = new SpriteAnim[24];
		if (SrirachaBottle.spriteAnimShared == null)
		{
			SrirachaBottle.spriteAnimShared = new SpriteAnimShared[24];
		}
		this.cellWidth = 128;
		this.cellHeight = 32;
		this.hitWidthHalf = 64f;
		this.hitHeightHalf = 16f;
		this.worldType = 4;
		this.SetMaterialAttributes();
		this.cancelsBoostOnTouch = true;
		this.collFlags = 5;
		this.editorSinglePlacement = true;
		this.editorCanRotate = true;
	}

	public override void SetMaterialAttributes()
	{
		this.breakable = false;
		this.frictionMod = 0.5f;
		this.bounceFactor = 0f;
		this.frictionBallMod = 0.2f;
		this.bounceBallFactor = 0.2f;
	}

	/// <summary>
	/// The state timer resets on every call, so re-entering a state restarts its timeout. Entering
	/// idle stops the animation and any roll loop. Bounced needs no setup here, because Update acts
	/// on it next frame. Any other value is stored without side effects.
	/// </summary>
	public override void SetState(int newState)
	{
		int oldState = this.currentState;
		this.currentState = newState;
		this.currentStateTime = 0f;
		switch (this.currentState)
		{
		case SrirachaBottle.STATE_IDLE:
			this.StopAnim();
			if (this.rollSoundId != 0L)
			{
				this.StopSound(this.rollSoundId);
				this.rollSoundId = 0L;
			}
			break;
		case SrirachaBottle.STATE_BOUNCED:
			break;
		default:
			return;
		}
	}

	/// <summary>
	/// Loads the static sheet once. Run it before creating bottles, since InitAnim hands this sheet
	/// to every SpriteAnim.
	/// </summary>
	public static void StaticLoad()
	{
		if (SrirachaBottle.spriteSheet == null)
		{
			SrirachaBottle.spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
	}

	public override void onPause()
	{
		// A rollSoundId of 0 means no loop is playing; every stop in this class clears it back to
		// 0 afterwards.
		if (this.rollSoundId != 0L)
		{
			this.StopSound(this.rollSoundId);
			this.rollSoundId = 0L;
		}
	}

	public override void LoadContent()
	{
		// The animation uses the constructor's 128 by 32 cells, so this has to run before Launch
		// sets the cell size to 256. The start frame is pixel (38*32, 4*32) = (1216, 128), with 4
		// frames.
		int cellSize = 32;
		this.InitAnim(10, true, new Point(38 * cellSize, 4 * cellSize), 4);
		this.PlayAnim(10, this.playSpeed);
		this.scale.set(2f);
		this.origin.set(0.4f, 0.5f);
		this.hitWidthHalf = 50f;
		this.hitHeightHalf = 16f;
		// Both extents are multiplied by scale.x. At scale 2 this gives half-extents of 100 by 32,
		// which HitSideFind and the collision rect use.
		this.hitWidthHalf *= this.scale.x;
		this.hitHeightHalf *= this.scale.x;
	}

	public override void SetDeleted()
	{
		base.SetDeleted();
		if (this.rollSoundId != 0L)
		{
			this.StopSound(this.rollSoundId);
			this.rollSoundId = 0L;
		}
	}

	/// <summary>
	/// Clears contact tracking and side flags. It then plays, randomizes and stops the anim, so the
	/// bottle rests on a still frame until a roll calls PlayAnim again. The collision rect is built
	/// from spawnPos with LoadContent's extents, and only after that does the draw cell size change
	/// to 256.
	/// </summary>
	public void Launch(Vec2 spawnPos, float newAngle)
	{
		this.Spawn();
		this.playerBumped = false;
		this.playerBumpedLast = false;
		this.ignorePlayerTimer.reset();
		this.ClearCoveredSides();
		this.PlayAnim(10, this.playSpeed);
		this.RandomizeAnimFrame();
		this.StopAnim();
		if (this.rollSoundId != 0L)
		{
			this.StopSound(this.rollSoundId);
		}
		this.rollSoundId = 0L;
		this.pos.set(spawnPos);
		this.angle = newAngle;
		// The float comparison is exact, so only angles of exactly 90 or 180 mirror the sprite
		// vertically; 0 and 270 keep scale.y positive.
		if (this.angle == 90f || this.angle == 180f)
		{
			this.scale.y = -this.scale.y;
		}
		this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		this.cellWidth = 256;
		this.cellHeight = 256;
	}

	/// <summary>
	/// Loads content before asking the level for a slot. It returns null, with nothing launched,
	/// when GetNewOtherObj gives a negative index.
	/// </summary>
	public static SrirachaBottle LaunchObj(Vec2 spawnPos, float newAngle)
	{
		SrirachaBottle srirachaBottle = new SrirachaBottle();
		srirachaBottle.LoadContent();
		if (MidGame.CurrentLevel().GetNewOtherObj(srirachaBottle) >= 0)
		{
			srirachaBottle.Launch(spawnPos, newAngle);
			return srirachaBottle;
		}
		return null;
	}

	public static SrirachaBottle LaunchObj(global::System.IO.StringReader scanner, bool verbose)
	{
		SrirachaBottle srirachaBottle = new SrirachaBottle();
		srirachaBottle.LoadContent();
		if (MidGame.CurrentLevel().GetNewOtherObj(srirachaBottle) >= 0)
		{
			// LoadLevelData must come first, because Launch is fed the pos and angle that it fills
			// in.
			srirachaBottle.LoadLevelData(scanner, verbose);
			srirachaBottle.Launch(srirachaBottle.pos, srirachaBottle.angle);
			return srirachaBottle;
		}
		return null;
	}

	private void InitAnim(int newAnimIndex, bool newLooping, Point startFrame, int frames)
	{
		// The first bottle passes a null shared entry. Its anim's sharedData is stored back, so
		// each later bottle's anim at this index is given that stored data.
		this.anims[newAnimIndex] = new SpriteAnim(SrirachaBottle.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, SrirachaBottle.spriteSheet, this.cellWidth, this.cellHeight, 0, startFrame, frames, this.animTimePerFrame);
		SrirachaBottle.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}

	/// <summary>
	/// Reacts only when damage type 100 is present and type 2 is absent. The side comes from the
	/// damager's position if there is a damager, otherwise from the instigator's. A bottle that is
	/// already moving keeps moving, but its new sideHit changes which TestWalls branch runs. The
	/// method always returns false.
	/// </summary>
	public override bool DamageHit(DamageInfo damageInfo)
	{
		if (!damageInfo.HasDamage(2) && damageInfo.HasDamage(100))
		{
			if (damageInfo.damager != null)
			{
				this.sideHit = this.CoveredSideFind(damageInfo.damager.pos);
				if (this.currentState == SrirachaBottle.STATE_IDLE)
				{
					this.SetState(SrirachaBottle.STATE_BOUNCED);
				}
			}
			else if (damageInfo.instigator != null)
			{
				this.sideHit = this.CoveredSideFind(damageInfo.instigator.pos);
				if (this.currentState == SrirachaBottle.STATE_IDLE)
				{
					this.SetState(SrirachaBottle.STATE_BOUNCED);
				}
			}
		}
		return false;
	}

	public override bool PlayerStuckInMe()
	{
		// Update turns collision off while this flag is set, and clears the flag once
		// ignorePlayerTimer is ready.
		this.ignoringPlayer = true;
		this.ignorePlayerTimer.reset();
		return true;
	}

	public override void AddDecal(int newDecalIndex)
	{
	}

	/// <summary>
	/// Moves testPos into the bottle's unrotated frame and checks it against the half-extents, x
	/// first, so corners count as end hits. With angle 0 and extents 100 by 32, an offset of (-150,
	/// 10) gives 2 and an offset of (0, 50) gives 1. An offset of (0, -50) gives 0, and so does a
	/// point inside the box.
	/// </summary>
	public int HitSideFind(Vec2 testPos)
	{
		int result = 0;
		PigGameObj.scrapVec1.set(testPos);
		PigGameObj.scrapVec1.subtract(this.pos);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(-this.angle));
		if (PigGameObj.scrapVec1.x < -this.hitWidthHalf)
		{
			result = 2;
		}
		else if (PigGameObj.scrapVec1.x > this.hitWidthHalf)
		{
			result = 3;
		}
		else if (PigGameObj.scrapVec1.y < -this.hitHeightHalf)
		{
			result = 0;
		}
		else if (PigGameObj.scrapVec1.y > this.hitHeightHalf)
		{
			result = 1;
		}
		return result;
	}

	public override bool PlayerBumped(Player bumpPlayer)
	{
		// While the bottle is ignoring the player, it neither bounces nor records the contact.
		if (this.ignoringPlayer)
		{
			return false;
		}
		// Only a contact that is new this frame, or any contact while the player is boosting, can
		// start a bounce. A player pressing against the bottle over several frames triggers it
		// once.
		if (!this.playerBumpedLast || bumpPlayer.IsBoosting())
		{
			if (bumpPlayer.GetCurrSpeed() >= 0.2 && bumpPlayer.jumpPosZ <= 0f)
			{
				int side = this.HitSideFind(bumpPlayer.pos);
				// For an end hit, the player's velocity must point at the bottle. The dot product
				// between the player-to-bottle direction and the player's velocity direction must
				// be at least 0.5. Head-on gives 1 and is accepted; 70 degrees off gives about
				// 0.34 and is rejected with side -1.
				if (side == 2 || side == 3)
				{
					PigGameObj.scrapVec1.set(this.pos);
					PigGameObj.scrapVec1.subtract(bumpPlayer.pos);
					if (!PigGameObj.scrapVec1.isZero())
					{
						PigGameObj.scrapVec1.normalize();
					}
					PigGameObj.scrapVec2.set(bumpPlayer.mainVel);
					if (!PigGameObj.scrapVec2.isZero())
					{
						PigGameObj.scrapVec2.normalize();
					}
					float pushDot = Vec2.dot(PigGameObj.scrapVec1, PigGameObj.scrapVec2);
					if (pushDot < 0.5f)
					{
						side = -1;
					}
				}
				// An idle bottle bounces on any valid side. A moving one is redirected only when
				// the new side differs from its current one.
				if (side >= 0 && (this.currentState == SrirachaBottle.STATE_IDLE || side != this.sideHit))
				{
					this.sideHit = side;
					this.SetState(SrirachaBottle.STATE_BOUNCED);
				}
			}
		}
		// Update copies this into playerBumpedLast and then clears it, so playerBumpedLast means
		// there was contact on the previous frame.
		this.playerBumped = true;
		if (this.currentState == SrirachaBottle.STATE_MOVING)
		{
			PigGameObj.scrapVec1.set(this.vel);
			if (!PigGameObj.scrapVec1.isZero())
			{
				PigGameObj.scrapVec1.normalize();
			}
			PigGameObj.scrapVec2.set(this.pos);
			PigGameObj.scrapVec2.subtract(bumpPlayer.pos);
			if (!PigGameObj.scrapVec2.isZero())
			{
				PigGameObj.scrapVec2.normalize();
			}
			// The dot product is below -0.25 when the bottle's velocity points toward the player,
			// for example -1 when rolling straight at them. The bottle then stops instead of
			// pushing through.
			float moveDot = Vec2.dot(PigGameObj.scrapVec1, PigGameObj.scrapVec2);
			if (moveDot < -0.25f)
			{
				this.SetState(SrirachaBottle.STATE_IDLE);
			}
		}
		return false;
	}

	public override void PushAway(Vec2 pushFromPoint)
	{
		// Only records the side and does not change state. The bottle starts moving only if
		// something else sets it bounced.
		this.sideHit = this.HitSideFind(pushFromPoint);
	}

	/// <summary>
	/// Called from another bottle's TestWalls with the start of the line that hit this one. The
	/// side is always updated. A bounce starts only if this bottle is idle and the other bottle is
	/// moving at a speed of 0.05 or more.
	/// </summary>
	public bool BottleBumped(SrirachaBottle otherBottle, Vec2 hitPos)
	{
		this.sideHit = this.HitSideFind(hitPos);
		if (otherBottle.vel.length() >= 0.05f && this.currentState == SrirachaBottle.STATE_IDLE)
		{
			this.SetState(SrirachaBottle.STATE_BOUNCED);
		}
		return false;
	}

	/// <summary>
	/// Returns true when the contact is handled here, which keeps TestWalls from stopping the
	/// bottle against this bug. Jumping bugs are never handled. Type 82 is handled only while
	/// moving, and takes damage only when the bottle is heading into it. Type 59 is replaced by a
	/// flattened PillBugOnFoot at its position whenever the bottle's velocity points at it, in any
	/// state.
	/// </summary>
	public bool TestPillBugs(PillBugBase pbObj)
	{
		if (pbObj.isJumping())
		{
			return false;
		}
		if (pbObj.classType == 82)
		{
			if (this.currentState == SrirachaBottle.STATE_MOVING)
			{
				PigGameObj.scrapVec1.set(this.vel);
				if (!PigGameObj.scrapVec1.isZero())
				{
					PigGameObj.scrapVec1.normalize();
				}
				PigGameObj.scrapVec2.set(this.pos);
				PigGameObj.scrapVec2.subtract(pbObj.pos);
				if (!PigGameObj.scrapVec2.isZero())
				{
					PigGameObj.scrapVec2.normalize();
				}
				float facingDot = Vec2.dot(PigGameObj.scrapVec1, PigGameObj.scrapVec2);
				if (facingDot < -0.25f)
				{
					DamageInfo.staticDamage.Clear();
					DamageInfo.staticDamage.instigator = this;
					DamageInfo.staticDamage.damager = this;
					DamageInfo.staticDamage.attackPos.set(this.pos);
					MathHelp.AngToVector(this.angle, PigGameObj.scrapVec1);
					DamageInfo.staticDamage.attackDir.set(PigGameObj.scrapVec1);
					DamageInfo.staticDamage.damageAmount = 1;
					DamageInfo.staticDamage.damageType = 256;
					pbObj.DamageHit(DamageInfo.staticDamage);
				}
				return true;
			}
		}
		else if (pbObj.classType == 59)
		{
			PigGameObj.scrapVec1.set(this.vel);
			if (!PigGameObj.scrapVec1.isZero())
			{
				PigGameObj.scrapVec1.normalize();
			}
			PigGameObj.scrapVec2.set(this.pos);
			PigGameObj.scrapVec2.subtract(pbObj.pos);
			if (!PigGameObj.scrapVec2.isZero())
			{
				PigGameObj.scrapVec2.normalize();
			}
			float facingDot = Vec2.dot(PigGameObj.scrapVec1, PigGameObj.scrapVec2);
			if (facingDot < -0.25f)
			{
				PillBugOnFoot.LaunchObj(pbObj.pos).FlattenMe(this);
				pbObj.SetDeleted();
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Casts short lines from the bottle's leading edge against level objects. A hit ends the
	/// motion and pushes the bottle back to the contact point. Bottles that are hit get
	/// BottleBumped, and in the rolling case balls near the front are pushed. collFlags stays 0
	/// during the casts and goes back to 5 at the end.
	/// </summary>
	private void TestWalls()
	{
		this.collFlags = 0;
		int testFlags = 5;
		SrirachaBottle.startAimDir.set(1f, 0f);
		if (this.angle == 90f || this.angle == 270f)
		{
			MathHelp.RotateVector(SrirachaBottle.startAimDir, MathHelp.toRadians(90f));
		}
		PigGameObj.scrapVec2.set(SrirachaBottle.startAimDir);
		bool hitSomething = false;
		// Sliding case, along the long axis. The ray runs from the centre to the leading end,
		// hitWidthHalf (100) ahead. It is cast three times at -24, 0 and +24 across the bottle's
		// width.
		if (this.sideHit == 2 || this.sideHit == 3)
		{
			if (this.sideHit == 2)
			{
				PigGameObj.scrapVec2.set(1f, 0f);
			}
			else
			{
				PigGameObj.scrapVec2.set(-1f, 0f);
			}
			MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians(this.angle));
			PigGameObj.scrapVec2.multiply(this.hitWidthHalf);
			PigGameObj.lineStartPos.set(this.pos);
			PigGameObj.lineEndPos.set(this.pos);
			PigGameObj.lineEndPos.add(PigGameObj.scrapVec2);
			SrirachaBottle.startAimDir.set(0f, 1f);
			MathHelp.RotateVector(SrirachaBottle.startAimDir, MathHelp.toRadians(this.angle));
			SrirachaBottle.startAimDir.multiply(24f);
			PigGameObj.lineStartPos.subtract(SrirachaBottle.startAimDir);
			PigGameObj.lineEndPos.subtract(SrirachaBottle.startAimDir);
			for (int i = -1; i < 2; i++)
			{
				PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 0.5f, 0.5f, 1f);
				PigGameObj pigGameObj = MidGame.CurrentLevel().LineHitAllObjsSuper(PigGameObj.lineStartPos, PigGameObj.lineEndPos, testFlags, 0, 17, -1, -1, -1, true, false, false, null);
				if (pigGameObj != null)
				{
					// The push vector moves the leading end back to the hit point. Once idle,
					// later lines in the same call no longer push.
					if (this.currentState != SrirachaBottle.STATE_IDLE)
					{
						PigGameObj.pushVec.set(CollHelp.resultCollHit.pos);
						PigGameObj.pushVec.subtract(PigGameObj.lineEndPos);
						this.SetState(SrirachaBottle.STATE_IDLE);
						this.pos.add(PigGameObj.pushVec);
					}
					if (pigGameObj.classType == 95)
					{
						SrirachaBottle srirachaBottle = (SrirachaBottle)pigGameObj;
						srirachaBottle.BottleBumped(this, PigGameObj.lineStartPos);
					}
					else
					{
						// Objects other than bottles get the bottle's velocity added to them,
						// whether or not the bottle was stopped.
						pigGameObj.AddExternalVelocity(this.vel);
					}
				}
				PigGameObj.lineStartPos.add(SrirachaBottle.startAimDir);
				PigGameObj.lineEndPos.add(SrirachaBottle.startAimDir);
			}
		}
		else
		{
			// Rolling case. Five rays are cast in the velocity direction, moveTestDist (34) long,
			// starting at -64, -32, 0, +32 and +64 along the long axis. This covers the bottle's
			// side facing its travel.
			PigGameObj.scrapVec2.multiply(32f);
			PigGameObj.lineStartPos.set(this.pos);
			PigGameObj.lineStartPos.subtract(PigGameObj.scrapVec2);
			PigGameObj.lineStartPos.subtract(PigGameObj.scrapVec2);
			PigGameObj.scrapVec1.set(this.vel);
			PigGameObj.scrapVec1.normalize();
			PigGameObj.scrapVec1.multiply(this.moveTestDist);
			PigGameObj.lineEndPos.set(PigGameObj.lineStartPos.x + PigGameObj.scrapVec1.x, PigGameObj.lineStartPos.y + PigGameObj.scrapVec1.y);
			PigGameObj.pushVec.set(0f);
			SrirachaBottle.lineBall1.set(PigGameObj.lineEndPos);
			for (int j = -2; j < 3; j++)
			{
				PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 0.5f, 0.5f, 1f);
				PigGameObj pigGameObj = MidGame.CurrentLevel().LineHitAllObjsSuper(PigGameObj.lineStartPos, PigGameObj.lineEndPos, testFlags, 0, 17, -1, -1, -1, true, true, false, null);
				if (pigGameObj != null)
				{
					if (this.currentState != SrirachaBottle.STATE_IDLE)
					{
						bool handled = false;
						// Pill bugs other than types 803 and 822 go through TestPillBugs first. A
						// handled bug does not stop the bottle, and neither does any object with
						// bit 4 set in classFlags.
						if (pigGameObj.isPillBug() && pigGameObj.classType != 803 && pigGameObj.classType != 822)
						{
							handled = this.TestPillBugs((PillBugBase)pigGameObj);
						}
						if (!handled && (pigGameObj.classFlags & 4) == 0)
						{
							PigGameObj.pushVec.set(CollHelp.resultCollHit.pos);
							PigGameObj.pushVec.subtract(PigGameObj.lineEndPos);
							this.SetState(SrirachaBottle.STATE_IDLE);
							this.pos.add(PigGameObj.pushVec);
						}
					}
					if (pigGameObj.classType == 95)
					{
						SrirachaBottle srirachaBottle = (SrirachaBottle)pigGameObj;
						srirachaBottle.BottleBumped(this, PigGameObj.lineStartPos);
					}
					hitSomething = true;
				}
				PigGameObj.lineStartPos.add(PigGameObj.scrapVec2);
				PigGameObj.lineEndPos.add(PigGameObj.scrapVec2);
			}
			// The ball line runs from the first ray's end to one 32-unit step past the last ray's
			// end. Both points are moved 10 units along the long axis, and balls on the line get
			// 1.5 times the bottle's velocity.
			if (hitSomething)
			{
				SrirachaBottle.lineBall2.set(PigGameObj.lineEndPos);
				SrirachaBottle.startAimDir.multiply(10f);
				SrirachaBottle.lineBall1.add(SrirachaBottle.startAimDir);
				SrirachaBottle.lineBall2.add(SrirachaBottle.startAimDir);
				PigGameBase.debugDraw.DrawLine(SrirachaBottle.lineBall1, SrirachaBottle.lineBall2, 0.5f, 0.8f, 1f);
				SrirachaBottle.startAimDir.set(this.vel);
				SrirachaBottle.startAimDir.multiply(1.5f);
				MidGame.CurrentLevel().LineHitAllBallsAddVel(SrirachaBottle.lineBall1, SrirachaBottle.lineBall2, testFlags, 0, -1, -1, -1, SrirachaBottle.startAimDir);
			}
		}
		this.collFlags = 5;
	}

	private void SpawnDust()
	{
		// Skipped unless the particle option is above PARTICLE_OPTION_SOME.
		if (MidGame.particleOption <= MidGame.PARTICLE_OPTION_SOME)
		{
			return;
		}
		FxInfoPack.staticPack.Clear();
		// The first batch starts 50 units (half of hitWidthHalf) to one side of the long axis and
		// launches outward at angle + 90. Its spawn area is 90 long along the axis and 16 across.
		PigGameObj.scrapVec1.set(this.hitWidthHalf * 0.5f, 0f);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.angle + 90f));
		FxInfoPack.staticPack.startPos.set(this.pos);
		FxInfoPack.staticPack.startPos.add(PigGameObj.scrapVec1);
		FxInfoPack.staticPack.velLaunchAngle = this.angle + 90f;
		if (this.angle == 90f || this.angle == 270f)
		{
			FxInfoPack.staticPack.spawnRangeX = 16f;
			FxInfoPack.staticPack.spawnRangeY = 90f;
		}
		else
		{
			FxInfoPack.staticPack.spawnRangeX = 90f;
			FxInfoPack.staticPack.spawnRangeY = 16f;
		}
		FxInfoPack.staticPack.speedAdd = 0.02f;
		FxInfoPack.staticPack.speedMin = 0.03f;
		FxInfoPack.staticPack.decelSpeed = 0.00035f;
		FxInfoPack.staticPack.launchAngleRange = 30f;
		FxInfoPack.staticPack.newIdleAnimIndex = 0;
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.randomizeFrame = true;
		FxInfoPack.staticPack.spinSpeedAdd = 0.01f;
		FxInfoPack.staticPack.spinSpeedMin = 0.01f;
		FxInfoPack.staticPack.startScale = 2f;
		FxInfoPack.staticPack.endScale = 0f;
		FxInfoPack.staticPack.lifetime = 600f;
		FxChunksGeneralBig.LaunchGroupSpread(2);
		// The shared FxInfoPack is not cleared here, so the second batch keeps every setting from
		// the first. Only the start point and launch angle are mirrored to the other side.
		PigGameObj.scrapVec1.set(this.hitWidthHalf * 0.5f, 0f);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.angle - 90f));
		FxInfoPack.staticPack.startPos.set(this.pos);
		FxInfoPack.staticPack.startPos.add(PigGameObj.scrapVec1);
		FxInfoPack.staticPack.velLaunchAngle = this.angle - 90f;
		FxChunksGeneralBig.LaunchGroupSpread(2);
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		float @step = frameTime.GetStep();
		// When gameplay is halted, the state timer does not advance and the roll loop is stopped.
		// playerBumpedLast is also left unchanged, because the method returns before the end.
		if (!PigGameBase.staticGame.LevelGameplayRunning())
		{
			if (this.rollSoundId != 0L)
			{
				this.StopSound(this.rollSoundId);
				this.rollSoundId = 0L;
			}
			return;
		}
		this.currentStateTime += @step;
		// Collision stays off while the player is ignored, then comes back when ignorePlayerTimer
		// is ready.
		this.CollOn(!this.ignoringPlayer);
		if (this.ignoringPlayer)
		{
			this.ignorePlayerTimer.update(@step);
			if (this.ignorePlayerTimer.isReady())
			{
				this.ignoringPlayer = false;
			}
		}
		switch (this.currentState)
		{
		// Lasts one frame: it converts sideHit into a local-frame velocity of moveSpeed along the
		// matching axis, then switches to moving. Sides 0 and 1 roll across the long axis with a
		// looped sound and running anim. Sides 2 and 3 slide along it with a slide sound and dust.
		case SrirachaBottle.STATE_BOUNCED:
			if (this.sideHit != -1)
			{
				float lineOfsX = 1.5f * this.hitWidthHalf;
				float lineOfsY = 1.5f * this.hitHeightHalf;
				float dirX = 0f;
				float dirY = 0f;
				float jitter = (float)(0.2 * (float)CalnoLioBase.Rand.NextDouble() - 0.1);
				if (this.sideHit == 0)
				{
					if (this.rollSoundId != 0L)
					{
						this.StopSound(this.rollSoundId);
						this.rollSoundId = 0L;
					}
					this.rollSoundId = PigGameObj.PlaySoundLooped(MidGame.BOTTLE_ROLL1_SOUND);
					this.PlayAnim();
					// The sign of the play speed makes the roll animation turn with the direction
					// of travel. The 90 and 180 degree angles, whose sprite Launch mirrored, use
					// the opposite sign.
					if (this.angle == 90f || this.angle == 180f)
					{
						this.currentAnim.SetPlaySpeed(UnityEngine.Mathf.Abs(this.currentAnim.GetPlaySpeed()));
					}
					else
					{
						this.currentAnim.SetPlaySpeed(-UnityEngine.Mathf.Abs(this.currentAnim.GetPlaySpeed()));
					}
					lineOfsX = 0f;
					dirX = jitter;
					dirY = 1f;
					this.vel.set(0f, this.moveSpeed);
				}
				else if (this.sideHit == 1)
				{
					if (this.rollSoundId != 0L)
					{
						this.StopSound(this.rollSoundId);
						this.rollSoundId = 0L;
					}
					this.rollSoundId = PigGameObj.PlaySoundLooped(MidGame.BOTTLE_ROLL1_SOUND);
					this.PlayAnim();
					if (this.angle == 90f || this.angle == 180f)
					{
						this.currentAnim.SetPlaySpeed(-UnityEngine.Mathf.Abs(this.currentAnim.GetPlaySpeed()));
					}
					else
					{
						this.currentAnim.SetPlaySpeed(UnityEngine.Mathf.Abs(this.currentAnim.GetPlaySpeed()));
					}
					lineOfsX = 0f;
					lineOfsY *= -1f;
					dirX = jitter;
					dirY = -1f;
					this.vel.set(0f, -this.moveSpeed);
				}
				else if (this.sideHit == 2)
				{
					if (this.rollSoundId != 0L)
					{
						this.StopSound(this.rollSoundId);
						this.rollSoundId = 0L;
					}
					PigGameObj.PlaySoundRand(MidGame.BOTTLE_SLIDE1_SOUND, 2);
					this.SpawnDust();
					lineOfsY = 0f;
					dirY = jitter;
					dirX = 1f;
					this.vel.set(this.moveSpeed, 0f);
				}
				else if (this.sideHit == 3)
				{
					if (this.rollSoundId != 0L)
					{
						this.StopSound(this.rollSoundId);
						this.rollSoundId = 0L;
					}
					PigGameObj.PlaySoundRand(MidGame.BOTTLE_SLIDE1_SOUND, 2);
					this.SpawnDust();
					lineOfsY = 0f;
					lineOfsX *= -1f;
					dirY = jitter;
					dirX = -1f;
					this.vel.set(-this.moveSpeed, 0f);
				}
				if (!this.resetOnIdle)
				{
					PigGameObj.lineStartPos.set(this.pos);
					PigGameObj.lineStartPos.add(lineOfsX, lineOfsY);
					PigGameObj.lineEndPos.set(PigGameObj.lineStartPos);
					PigGameObj.lineEndPos.add(1f, 1f);
				}
			}
			// SetState resets currentStateTime before the timeout is chosen below, so the timeout
			// counts from this frame.
			this.SetState(SrirachaBottle.STATE_MOVING);
			if (this.angle != 0f)
			{
				// Rotating by angle - 360 equals rotating by angle, which turns the local velocity
				// into world space. For example, angle 90 turns (0.1, 0) into roughly (0, 0.1).
				MathHelp.RotateVector(this.vel, MathHelp.toRadians(this.angle - 360f));
			}
			if (this.sideHit == 3 || this.sideHit == 2)
			{
				// The motion lasts moveSpeed times bouncedTime if nothing stops it. A slide covers
				// 0.1 × 640 = 64 units, while a roll can cover 0.1 × 20000 = 2000.
				this.bouncedTime = 640f;
			}
			else
			{
				this.bouncedTime = 20000f;
			}
			break;
		case SrirachaBottle.STATE_MOVING:
		{
			this.pos.add(@step * this.vel.x, @step * this.vel.y);
			// TestWalls runs after the move, so any push-back corrects this frame's position
			// before the collision rect is rebuilt from it.
			this.TestWalls();
			this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
			this.UpdateCollExtents();
			if (this.currentStateTime > this.bouncedTime)
			{
				this.resetOnIdle = false;
				this.SetState(SrirachaBottle.STATE_IDLE);
			}
			break;
		}
		}
		this.playerBumpedLast = this.playerBumped;
		this.playerBumped = false;
	}

	public override void Draw()
	{
		// The shadow is drawn before the sprite, so the sprite covers it.
		this.DrawSpriteAnimCameraShadow(this.currentAnim, 0, PigGameObj.shadowOfsExtraHigh, (float)this.cellWidth, (float)this.cellHeight);
		this.DrawSpriteAnimCamera(this.currentAnim, 0, (float)this.cellWidth, (float)this.cellWidth);
	}

	public const int STATE_IDLE = 0;

	public const int STATE_BOUNCED = 1;

	public const int STATE_MOVING = 2;

	public float playSpeed = 0.35f;

	private static SpriteSheet spriteSheet = null;

	private static SpriteAnimShared[] spriteAnimShared = null;

	/// <summary>
	/// Static scratch points shared by all bottles for the ball line, overwritten on each TestWalls
	/// call.
	/// </summary>
	protected static Vec2 lineBall1 = new Vec2(0f);

	protected static Vec2 lineBall2 = new Vec2(0f);

	private bool resetOnIdle;

	/// <summary>
	/// Replaced with the short or long timeout on every bounce.
	/// </summary>
	private float bouncedTime = 2000f;

	private bool playerBumped;

	private bool playerBumpedLast;

	private int shapeType;

	private long rollSoundId;

	/// <summary>
	/// -1 means no side. HitSideFind gives 0 to 3: 0 and 1 for the two long faces (roll), 2 and 3
	/// for the ends (slide). CoveredSideFind can also supply this value.
	/// </summary>
	private int sideHit = -1;

	private float moveTestDist = 34f;

	private float moveSpeed = 0.1f;

	/// <summary>
	/// Static scratch vector shared by all bottles. TestWalls reuses it as the long-axis direction,
	/// a perpendicular offset and a velocity.
	/// </summary>
	protected static Vec2 startAimDir = new Vec2(0f);

	private const float bouncedTimeShort = 640f;

	private const float bouncedTimeLong = 20000f;

	private static int nextAnimFrame = 0;
}
