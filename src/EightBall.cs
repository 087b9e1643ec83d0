/*
 * A pooled ball for the eight-ball goal mode that can also carry a pillbug through several forms.
 * StaticLoad builds a pool of 200 instances once and marks them all deleted; LaunchObj takes the
 * first deleted one the level accepts and resets it through Launch. The current animation index
 * works as a second state: indices 13 to 19 are pillbug forms, and BarfedOn, SetClean, EatenByPig
 * and Update branch on it to move between space ball, in-mouth, sick, barfing and rocket forms.
 * Update moves the ball, drops trail decals and runs per-state logic, then calls the base update.
 * Conversions to a walking pillbug launch a PillBugOnFoot and delete this ball.
 */
using UnityEngine;

public sealed class EightBall : BallGrabObj
{
	/// <summary>
	/// ballScale and spriteAnimShared are static, so every construction writes them for all
	/// instances. The shared array starts empty each time, and StaticLoad refills it by calling
	/// LoadContent right after construction.
	/// </summary>
	public EightBall()
	{
		this.suckableBall = true;
		this.suctionBallMag = 0.5f;
		this.suckInSpeedMax = 0.4f;
		this.suckInSpeedMaxSquared = this.suckInSpeedMax * this.suckInSpeedMax;
		if (MidGame.IsTablet())
		{
			EightBall.ballScale = BallObj.ballScaleOrig + Player.tabletExtraScale;
		}
		this.anims = new SpriteAnim[20];
		EightBall.spriteAnimShared = new SpriteAnimShared[20];
		this.cellWidth = 32;
		this.cellHeight = 32;
		this.worldType = 5;
		this.flySpeed = 0.3f;
		this.spitSpeed = 1f;
		this.classType = 803;
		this.doesFastDamage = true;
	}

	/// <summary>
	/// Pillbug forms 13, 18 and 19, and a grabbed pillbug, use the walking pillbug's scale instead
	/// of ballScale. capturedScaleMod is applied only while captured with a special owner.
	/// </summary>
	public override float GetMyBallScale()
	{
		int animIndex = this.currentAnim.AnimIndex();
		float myScale = EightBall.ballScale;
		if (animIndex == 13 || animIndex == 19 || animIndex == 18 || this.pillbugGrabbed)
		{
			myScale = PillBugOnFoot.defaultScale;
		}
		if (this.currentState == STATE_CAPTURED && this.specialOwnerObj != null)
		{
			myScale *= this.capturedScaleMod;
		}
		return myScale;
	}

	public override bool isPillBug()
	{
		int animIndex = this.currentAnim.AnimIndex();
		if (animIndex >= 13 && animIndex <= 19)
		{
			return true;
		}
		return base.isPillBug();
	}

	/// <summary>
	/// The sheet and the pool are created only on the first call. Every call then marks all 200
	/// slots deleted, which frees every slot for LaunchObj.
	/// </summary>
	public static void StaticLoad()
	{
		if (EightBall.spriteSheet == null)
		{
			EightBall.spriteSheet = new SpriteSheet("data/playeranims.png");
		}
		if (EightBall.objList == null)
		{
			EightBall.objList = new EightBall[200];
			for (int i = 0; i < EightBall.objList.Length; i++)
			{
				EightBall.objList[i] = new EightBall();
				EightBall.objList[i].LoadContent();
			}
		}
		for (int j = 0; j < EightBall.objList.Length; j++)
		{
			EightBall.objList[j].SetDeleted();
		}
	}

	/// <summary>
	/// Both the rowEnd and columnEnd arguments of InitAnim get the 32-pixel cell size. Animation 0
	/// is the plain ball and 13 to 19 are the pillbug forms.
	/// </summary>
	public override void LoadContent()
	{
		int cellSize = 32;
		this.InitAnim(0, true, cellSize, cellSize, new Point(9, 12), 1);
		// playerColor runs from 0 to 3, giving player-colour animations 5 to 8 from sheet columns
		// 10 to 13 of row 12.
		int playerColor = 0;
		this.InitAnim(5 + playerColor, true, cellSize, cellSize, new Point(10 + playerColor, 12), 1);
		playerColor++;
		this.InitAnim(5 + playerColor, true, cellSize, cellSize, new Point(10 + playerColor, 12), 1);
		playerColor++;
		this.InitAnim(5 + playerColor, true, cellSize, cellSize, new Point(10 + playerColor, 12), 1);
		playerColor++;
		this.InitAnim(5 + playerColor, true, cellSize, cellSize, new Point(10 + playerColor, 12), 1);
		this.InitAnim(13, true, cellSize, cellSize, new Point(20, 14), 1);
		this.InitAnim(14, true, cellSize, cellSize, new Point(12, 20), 4);
		this.InitAnim(15, true, cellSize, cellSize, new Point(10, 20), 2);
		this.InitAnim(16, true, cellSize, cellSize, new Point(8, 20), 2);
		this.InitAnim(17, true, cellSize, cellSize, new Point(6, 20), 2);
		this.InitAnim(18, true, cellSize, cellSize, new Point(15, 22), 1);
		this.InitAnim(19, true, cellSize, cellSize, new Point(13, 22), 2);
		this.PlayAnim(0, this.playSpeed);
		this.pos.x = 600f;
		this.pos.y = 600f;
		this.scale.set(this.GetMyBallScale());
		this.origin.set(0.5f);
	}

	public bool PillbugBallType()
	{
		return this.currentAnim.AnimIndex() >= 13;
	}

	/// <summary>
	/// A ball in a pillbug form does not score. It is released from any pig holding it and removed;
	/// plain balls go to the base handling.
	/// </summary>
	public override void BallGoesInTarget(PigGameObj targetObj, bool finalPoint)
	{
		if (this.currentAnim.AnimIndex() >= 13)
		{
			if (this.eaterPlayer != null)
			{
				this.eaterPlayer.DisconnectCapturedBall();
			}
			this.SetDeleted();
		}
		else
		{
			base.BallGoesInTarget(targetObj, finalPoint);
		}
	}

	public override void SetDeleted()
	{
		// Stopped first so a bug voice does not keep playing from a pooled slot.
		this.StopTalkingSound();
		base.SetDeleted();
	}

	/// <summary>
	/// This ball is deleted only if a walking pillbug could be launched. In the rocket state this
	/// is retried on every frame while no blobs are left.
	/// </summary>
	private void ConvertToPillBugFacePlant()
	{
		PillBugOnFoot pillBugOnFoot = PillBugOnFoot.LaunchObj(this.pos);
		if (pillBugOnFoot != null)
		{
			this.SetDeleted();
			pillBugOnFoot.FacePlantExternal(this.angle);
		}
	}

	private void ConvertToFlyingPillBug(PigGameObj spitterObj)
	{
		PillBugOnFoot pillBugOnFoot = PillBugOnFoot.LaunchObj(this.pos);
		if (pillBugOnFoot != null)
		{
			this.SetDeleted();
			pillBugOnFoot.SpitMe(spitterObj, false, this.barfBlobCount);
		}
	}

	/// <summary>
	/// The ball is deleted even when no pillbug is launched. The jump target is two grid cells
	/// along the cardinal axis nearest the spitter's facing.
	/// </summary>
	private void ConvertToJumpingPillBug(PigGameObj spitterObj)
	{
		if (spitterObj != null)
		{
			PillBugOnFoot pillBugOnFoot = PillBugOnFoot.LaunchObj(this.pos);
			if (pillBugOnFoot != null)
			{
				MathHelp.AngToVector(spitterObj.angle, PigGameObj.scrapVec1);
				MathHelp.VecToCardinal(PigGameObj.scrapVec1);
				int jumpCells = 2;
				PigGameObj.scrapVec1.multiply(jumpCells * this.gridSize);
				pillBugOnFoot.StartJumpSushiGrass(PigGameObj.scrapVec1, this.pos);
			}
		}
		this.SetDeleted();
	}

	/// <summary>
	/// A grabbed pillbug becomes a flying walking pillbug that keeps its remaining blob count,
	/// instead of a spat ball.
	/// </summary>
	public override void SpitBall(float newDirX, float newDirY, PigGameObj spitterObj, bool spitFromAttacked)
	{
		if (this.pillbugGrabbed)
		{
			this.ConvertToFlyingPillBug(spitterObj);
		}
		else
		{
			base.SpitBall(newDirX, newDirY, spitterObj, spitFromAttacked);
		}
	}

	private void StopTalkingSound()
	{
		this.StopSound(this.talkingSoundId);
		// Zero marks that no voice is held.
		this.talkingSoundId = 0L;
	}

	/// <summary>
	/// A rocket-form pillbug that lands with blobs left goes back to rocket barfing instead of
	/// ending the jump. kl is cleared so that later blob spits are no longer treated as mid-air.
	/// </summary>
	public override bool EndJumping()
	{
		if (this.currentAnim.AnimIndex() == 19 && this.barfBlobCount > 0)
		{
			this.SetState(STATE_ROCKET_BARF);
			this.ClearJumpTarget();
			this.kl = 0f;
			return true;
		}
		return base.EndJumping();
	}

	public override void SetState(int newState)
	{
		// Checked before base.SetState, so any call made while captured stops the voice, even one
		// that stays captured.
		if (this.currentState == STATE_CAPTURED)
		{
			this.StopTalkingSound();
		}
		base.SetState(newState);
		if (this.currentState == STATE_ROCKET_BARF)
		{
			this.spinSpeed = this.spinSpeedRocketBarf;
		}
	}

	/// <summary>
	/// A slot must be both deleted and accepted by the level's GetNewBallObj (a result of 0 or
	/// more). Returns null when no slot qualifies.
	/// </summary>
	public static EightBall LaunchObj(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
	{
		for (int i = 0; i < EightBall.objList.Length; i++)
		{
			if (EightBall.objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(EightBall.objList[i]) >= 0)
			{
				EightBall.objList[i].Launch(spawnPosX, spawnPosY, newAngle, newDirX, newDirY, spit, newSpecialAttr, newSpitterObj);
				return EightBall.objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// The position is set before Spawn and copied into kh after it. The direction is normalized
	/// and then scaled, so a spit ball moves at spitSpeed 1 and any other ball at flySpeed 0.3.
	/// </summary>
	public void Launch(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
	{
		this.matchPlayerAngle = true;
		this.spinSpeed = this.spinSpeedStart;
		this.playerNum = -1;
		this.partType = -1;
		this.specialAttribute = 5;
		this.pos.set(spawnPosX, spawnPosY);
		this.Spawn();
		this.kh.set(this.pos);
		this.angle = newAngle;
		this.collRect.FindCollRect(spawnPosX, spawnPosY, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		this.pillbugGrabbed = false;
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
		// The static counter staggers the start frame of each launched ball. It wraps to 0 at the
		// current animation's frame count.
		this.SetAnimFrame(EightBall.nextAnimFrame);
		EightBall.nextAnimFrame++;
		if (EightBall.nextAnimFrame >= this.currentAnim.NumFrames())
		{
			EightBall.nextAnimFrame = 0;
		}
		this.lastSpitterObj = newSpitterObj;
		this.originalSpitterObj = newSpitterObj;
		this.eaterPlayer = null;
		this.lastEaterPlayer = null;
		this.PlayAnim(0, this.playSpeed);
	}

	/// <summary>
	/// The slot's shared data goes into the new SpriteAnim, and its sharedData is stored back, so
	/// later instances get what earlier ones stored.
	/// </summary>
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		this.anims[newAnimIndex] = new SpriteAnim(EightBall.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, EightBall.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
		EightBall.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}

	public override bool FavoriteGoalTypeInUse(Player playerObj)
	{
		// Depends only on the game mode; the player argument is not used.
		return MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_EIGHT_BALL;
	}

	/// <summary>
	/// Keeps a grabbed pillbug upright, facing left or right instead of spinning. For example, an
	/// eater angle of 180 falls in 90..270, so the sprite is mirrored on x and the angle set to
	/// -90. The ranges also cover angles one turn higher (450..630).
	/// </summary>
	private void AngleScaleFlip()
	{
		this.matchPlayerAngle = false;
		if (this.eaterPlayer != null)
		{
			this.angle = this.eaterPlayer.angle;
		}
		float myBallScale = this.GetMyBallScale();
		// This call is overridden by one of the two branches below.
		this.Scale(myBallScale, myBallScale);
		if ((this.angle > 90f && this.angle < 270f) || (this.angle > 450f && this.angle < 630f))
		{
			this.Scale(-myBallScale, myBallScale);
			this.angle = -90f;
		}
		else
		{
			this.Scale(myBallScale, myBallScale);
			this.angle = 90f;
		}
	}

	public override void BallHit(BallObj otherBallObj)
	{
		// Only a ball faster than flySpeed and not captured can damage a pillbug: 1 point of
		// damage type 64 along its heading. If the hit is accepted, the normal ball collision is
		// skipped.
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

	/// <summary>
	/// Sick form 18 when blobs are held, otherwise form 13. Resetting the timer lets the help-me
	/// voice play again once it crosses newSpaceBallTimeMax.
	/// </summary>
	public void ConvertToPillbugSpaceBall(int newBarfBlobCount)
	{
		this.barfBlobCount = newBarfBlobCount;
		if (this.barfBlobCount > 0)
		{
			this.PlayAnim(18, this.playSpeed);
		}
		else
		{
			this.PlayAnim(13, this.playSpeed);
		}
		this.newSpaceBallTimer = 0f;
		this.scale.set(this.GetMyBallScale());
	}

	/// <summary>
	/// Animation 14 is the default. With blobs, it is replaced at once by barfing (17) or by
	/// sick-ready (16) with a full countdown.
	/// </summary>
	public void ConvertToPillbugInPigMouth(int newBarfBlobCount, bool newIsBarfing)
	{
		this.PlayAnim(14, this.playSpeed);
		this.pillbugGrabbed = true;
		this.newSpaceBallTimer = 0f;
		this.angleOfs = 0f;
		this.barfBlobCount = newBarfBlobCount;
		this.barfBlobTimer.reset();
		if (this.barfBlobCount > 0)
		{
			if (newIsBarfing)
			{
				this.PlayAnim(17, this.playSpeed);
			}
			else
			{
				this.sickReadyTimeWait = EightBall.sickReadyTimeWaitMax;
				this.PlayAnim(16, this.playSpeed);
			}
		}
	}

	public void ConvertToPillbugRocketBarf(PillBugBase oldBug, int newBarfBlobCount)
	{
		this.newSpaceBallTimer = 0f;
		this.angleOfs = 0f;
		this.barfBlobCount = newBarfBlobCount;
		this.barfBlobTimer.reset();
		this.PlayAnim(19, this.playSpeed);
		// Points opposite to the old bug's velocity, while the ball keeps that velocity.
		this.angle = MathHelp.toDegrees(MathHelp.VectorToAng(oldBug.vel));
		this.angle += 180f;
		this.SetState(STATE_ROCKET_BARF);
		this.vel.set(oldBug.vel);
	}

	public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
	{
		int animIndex = this.currentAnim.AnimIndex();
		// The rocket form ignores barf.
		if (animIndex == 19)
		{
			return;
		}
		// Space ball 13 turns sick (18). The chain below tests the saved index, so this case is
		// not counted twice.
		if (animIndex == 13)
		{
			this.barfBlobCount++;
			this.sickReadyTimeWait = EightBall.sickReadyTimeWaitMax;
			this.PlayAnim(18, this.playSpeed);
		}
		if (animIndex == 16)
		{
			this.barfBlobCount++;
			this.sickReadyTimeWait = EightBall.sickReadyTimeWaitMax;
			this.PlayAnim(16, this.playSpeed);
		}
		else if (animIndex == 14 || animIndex == 15)
		{
			this.barfBlobCount++;
			this.sickReadyTimeWait = EightBall.sickReadyTimeWaitMax;
			this.PlayAnim(16, this.playSpeed);
		}
	}

	/// <summary>
	/// Returns true whenever a sick form was matched, even when the rocket form could not launch
	/// its replacement and so stays.
	/// </summary>
	public override bool SetClean()
	{
		bool result = false;
		int animIndex = this.currentAnim.AnimIndex();
		if (animIndex == 16 || animIndex == 17)
		{
			this.ConvertToPillbugInPigMouth(0, false);
			result = true;
		}
		else if (animIndex == 18)
		{
			this.barfBlobCount = 0;
			this.PlayAnim(13, this.playSpeed);
			result = true;
		}
		else if (animIndex == 19 && this.currentState != STATE_DELETED)
		{
			PillBugOnFoot pillBugOnFoot = PillBugOnFoot.LaunchObj(this.pos);
			if (pillBugOnFoot != null)
			{
				this.barfBlobCount = 0;
				this.SetDeleted();
				pillBugOnFoot.SetClean();
			}
			result = true;
		}
		return result;
	}

	public override bool AcceptsCollisionChanges(BallObj otherBallObj)
	{
		// The rocket form does not accept collision changes from class 829 objects; all other
		// cases defer to the base.
		return (this.currentAnim.AnimIndex() != 19 || otherBallObj.classType != 829) && base.AcceptsCollisionChanges(otherBallObj);
	}

	public override bool EatenByPig(Player newEaterPlayer)
	{
		int animIndex = this.currentAnim.AnimIndex();
		// A rocket-form pillbug cannot be eaten.
		if (animIndex == 19)
		{
			return false;
		}
		if (base.EatenByPig(newEaterPlayer))
		{
			// Only a plain ball takes the eater's colour animation, 5 to 8 for players 0 to 3.
			// Other player numbers keep the current animation.
			if (!(animIndex == 13 || animIndex == 18 || this.pillbugGrabbed))
			{
				this.playerNum = this.eaterPlayer.playerNum;
				switch (this.playerNum)
				{
				case 0:
					this.PlayAnim(5, this.playSpeed);
					break;
				case 1:
					this.PlayAnim(6, this.playSpeed);
					break;
				case 2:
					this.PlayAnim(7, this.playSpeed);
					break;
				case 3:
					this.PlayAnim(8, this.playSpeed);
					break;
				}
			}
			return true;
		}
		return false;
	}

	public void PlaySoundBugVoice(int newIndex, int randomNum, float extraVolume)
	{
		// Only one voice per ball. A ball off screen stays silent.
		this.StopTalkingSound();
		if (this.OnScreen())
		{
			// A randomNum above 1 picks among that many variants of the sound.
			if (randomNum > 1)
			{
				this.talkingSoundId = PigGameObj.PlaySoundRand(newIndex, randomNum, extraVolume);
			}
			else
			{
				this.talkingSoundId = PigGameObj.PlaySound(newIndex, extraVolume);
			}
			if (extraVolume <= 1f)
			{
				// Volume is scaled by camera distance only when no boost above 1 is requested.
				MidGame.soundManager.setSoundVolume(newIndex, this.talkingSoundId, this.soundFullVolumeMod * this.GetVolumeFromCamera(this.soundMaxDist, this.soundFullVolume));
			}
		}
	}

	private void SpitBarfBlob(float ang)
	{
		// The spawn point is offset (hitWidthHalf - 10) along the angle from the centre, then
		// raised 16 units.
		PigGameObj.scrapVec1.set(this.hitWidthHalf - 10f, 0f);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(ang));
		PigGameObj.scrapVec1.add(this.pos);
		PigGameObj.scrapVec1.add(0f, -16f);
		PigGameObj.scrapVec2.set(1f, 0f);
		// A nonzero kl slows the blob's direction vector to 0.3.
		if (this.kl != 0f)
		{
			PigGameObj.scrapVec2.multiply(0.3f);
		}
		MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians(ang));
		BarfBlob barfBlob = BarfBlob.LaunchObj(PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, ang, PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y, true, this);
		if (barfBlob != null)
		{
			barfBlob.SetMadeByPillbug();
			this.PlaySoundInRangeRandBarf(MidGame.BUG_BARFING_BLOB_SOUND1, 6, 600f, 50f);
			// A blob from a pig's mouth follows the pig's jump height; a free ball uses kl.
			if (this.eaterPlayer != null)
			{
				if (this.eaterPlayer.jumpPosZ != 0f)
				{
					barfBlob.StartJumpMidAir(PigGameObj.scrapVec2, this.eaterPlayer.jumpPosZ);
				}
			}
			else if (this.kl != 0f)
			{
				barfBlob.StartJumpMidAir(PigGameObj.scrapVec2, this.kl);
			}
		}
	}

	public override void Update(FrameTime frameTime)
	{
		// step is scaled by lm and drives every timer and movement below.
		float step = frameTime.GetStep() * this.lm;
		this.currentStateTime += step;
		this.angle += step * this.spinSpeed;
		if (MidGame.staticMidGame.LevelGameplayRunning())
		{
			this.kh.set(this.pos);
			this.pos.add(step * this.vel.x, step * this.vel.y);
			this.currSpeed = this.vel.length();
			// Trail decals are dropped only while moving and while kl is 0. They are paced by the
			// 50-step timer and skipped while captured or rocket barfing.
			if (this.currSpeed > 0.01f && this.kl == 0f)
			{
				this.trailChunkTimer.update(step);
				if (this.trailChunkTimer.isReady() && this.currentState != STATE_CAPTURED && this.currentState != STATE_ROCKET_BARF)
				{
					this.trailChunkTimer.reset();
					FxInfoPack.staticPack.Clear();
					FxInfoPack.staticPack.startPos.set(this.pos);
					FxInfoPack.staticPack.speedAdd = 0.01f;
					FxInfoPack.staticPack.speedMin = 0.005f;
					FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees(MathHelp.VectorToAng(this.vel));
					FxInfoPack.staticPack.launchAngle = this.angle;
					// Maps the ball's animation to the decal's idle animation; every other
					// animation uses 13.
					switch (this.currentAnim.AnimIndex())
					{
					case 5:
						FxInfoPack.staticPack.newIdleAnimIndex = 6;
						break;
					case 6:
						FxInfoPack.staticPack.newIdleAnimIndex = 7;
						break;
					case 7:
						FxInfoPack.staticPack.newIdleAnimIndex = 8;
						break;
					case 8:
						FxInfoPack.staticPack.newIdleAnimIndex = 9;
						break;
					case 13:
						FxInfoPack.staticPack.newIdleAnimIndex = 23;
						break;
					default:
						FxInfoPack.staticPack.newIdleAnimIndex = 13;
						break;
					}
					if (FxInfoPack.staticPack.newIdleAnimIndex != -1)
					{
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
			{
				int animIndex = this.currentAnim.AnimIndex();
				if (animIndex == 13 || animIndex == 18)
				{
					// Comparing the old and new timer values makes the help-me voice fire only
					// once, on the frame the timer crosses 1000.
					float prevTimer = this.newSpaceBallTimer;
					this.newSpaceBallTimer += step;
					if (prevTimer < this.newSpaceBallTimeMax && this.newSpaceBallTimer >= this.newSpaceBallTimeMax)
					{
						this.PlaySoundBugVoice(MidGame.BUG_HELP_ME_SOUND1, 1, 1f);
					}
				}
				// Slows only a ball moving faster than flySpeed, and clamps it to bigSpitSpeed.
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
				this.WatchBounds();
				break;
			}
			case STATE_SPIT:
				// After 500 the spitter is forgotten; after 800 the ball becomes idle.
				if (this.currentStateTime > EightBall.lastSpitterTime)
				{
					this.lastSpitterObj = null;
				}
				if (this.currentStateTime > EightBall.spitFlyFastTime)
				{
					this.SetState(STATE_IDLE);
				}
				break;
			case STATE_CAPTURED:
			{
				int animIndex = this.currentAnim.AnimIndex();
				// Sick-ready counts down from sickReadyTimeWaitMax, then starts barfing.
				if (animIndex == 16)
				{
					this.sickReadyTimeWait -= step;
					if (this.sickReadyTimeWait < 0f)
					{
						this.PlayAnim(17, this.playSpeed);
					}
				}
				else if (animIndex == 17)
				{
					this.barfBlobTimer.update(step);
					if (this.barfBlobTimer.isReady())
					{
						// Uses the eater's facing for the blob direction.
						this.SpitBarfBlob(this.eaterPlayer.angle);
						this.barfBlobCount--;
						this.barfBlobTimer.reset();
					}
					if (this.barfBlobCount <= 0)
					{
						// Out of blobs, the timer jumps to getOutStartTime (4000), so the bug
						// leaves once it passes getOutLeaveTime (5000), 1000 later.
						this.newSpaceBallTimer = this.getOutStartTime;
						this.PlayAnim(15, this.playSpeed);
					}
				}
				else if (animIndex == 14)
				{
					float prevTimer = this.newSpaceBallTimer;
					this.newSpaceBallTimer += step;
					if (prevTimer < this.newSpaceBallTimeMax && this.newSpaceBallTimer >= this.newSpaceBallTimeMax)
					{
						this.PlaySoundBugVoice(MidGame.BUG_IN_MOUTH_SOUND1, 5, 1f);
					}
					// Without barfing, the in-mouth bug speaks at 1000 and starts getting out at
					// 4000.
					if (prevTimer < this.getOutStartTime && this.newSpaceBallTimer >= this.getOutStartTime)
					{
						this.PlayAnim(15, this.playSpeed);
					}
				}
				else if (animIndex == 15)
				{
					this.newSpaceBallTimer += step;
					if (this.newSpaceBallTimer > this.getOutLeaveTime)
					{
						this.ConvertToJumpingPillBug(this.eaterPlayer);
						// The ball was deleted, so the collision update and base.Update are
						// skipped.
						return;
					}
				}
				if (this.pillbugGrabbed)
				{
					this.AngleScaleFlip();
				}
				break;
			}
			case STATE_ROCKET_BARF:
			{
				float rocketScale = this.GetMyBallScale();
				this.Scale(rocketScale, rocketScale);
				// Left-facing angles flip the sprite on y instead of x, because the rocket keeps
				// its rotation.
				if ((this.angle > 90f && this.angle < 270f) || (this.angle > 450f && this.angle < 630f))
				{
					this.Scale(rocketScale, -rocketScale);
				}
				else
				{
					this.Scale(rocketScale, rocketScale);
				}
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
				this.barfBlobTimer.update(step);
				if (this.barfBlobTimer.isReady())
				{
					// Each blob is spat backward, and the rocket gains 0.05 of speed along its
					// heading (0.015 when kl is nonzero).
					this.SpitBarfBlob(180f + this.angle);
					this.barfBlobCount--;
					this.barfBlobTimer.reset();
					PigGameObj.scrapVec2.set(0.05f, 0f);
					if (this.kl != 0f)
					{
						PigGameObj.scrapVec2.multiply(0.3f);
					}
					MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians(this.angle));
					this.vel.add(PigGameObj.scrapVec2);
				}
				if (this.barfBlobCount <= 0)
				{
					this.ConvertToPillBugFacePlant();
				}
				break;
			}
			case STATE_DELETED:
				this.matchPlayerAngle = false;
				break;
			}
			this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
			this.UpdateCollExtents();
		}
		base.Update(frameTime);
	}

	/// <summary>
	/// Animation indices used by LoadContent and by the form checks throughout.
	/// </summary>
	public const int ANIMS_PILLBUG_SPACE_BALL = 13;

	public const int ANIMS_PILLBUG_IN_PIG_MOUTH = 14;

	public const int ANIMS_PILLBUG_IN_PIG_MOUTH_GET_OUT = 15;

	public const int ANIMS_PILLBUG_IN_PIG_MOUTH_SICK_READY = 16;

	public const int ANIMS_PILLBUG_IN_PIG_MOUTH_BARFING = 17;

	public const int ANIMS_PILLBUG_SPACE_BALL_SICK = 18;

	public const int ANIMS_PILLBUG_ROCKET_BARF = 19;

	public const int ANIMS_MAX = 20;

	private static SpriteSheet spriteSheet;

	private static SpriteAnimShared[] spriteAnimShared;

	public const int objMax = 200;

	public static EightBall[] objList = null;

	private static int nextAnimFrame = 0;

	private DelayTimer trailChunkTimer = new DelayTimer(50f);

	private float spinSpeed = 0.1f;

	private float spinSpeedStart = 0.1f;

	private float spinSpeedRocketBarf = 0.02f;

	private Vec2 forwardVec = new Vec2(0f);

	/// <summary>
	/// Shared time counter for the help-me voice, the in-mouth voice and the get-out timing.
	/// </summary>
	private float newSpaceBallTimer;

	private float newSpaceBallTimeMax = 1000f;

	private float getOutStartTime = 4000f;

	private float getOutLeaveTime = 5000f;

	private long talkingSoundId;

	public bool pillbugGrabbed;

	protected int barfBlobCount;

	protected DelayTimer barfBlobTimer = new DelayTimer(50f);

	/// <summary>
	/// Countdown before a sick-ready bug starts barfing; it is reset to sickReadyTimeWaitMax.
	/// </summary>
	private float sickReadyTimeWait = 1000f;

	private static float sickReadyTimeWaitMax = 1000f;

	public float playSpeed = 1f;

	private static float ballScale = 2f;

	private static float lastSpitterTime = 500f;

	private static float spitFlyFastTime = 800f;
}
