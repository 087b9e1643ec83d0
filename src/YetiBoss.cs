/*
 * Runs a large multi-part boss enemy through a numeric state machine, from a pooled spawn through
 * an intro descent, hit-taking, stage changes and a dying sequence. StaticLoad builds two pools of
 * six instances, one for the game and one for the editor, and must run before either LaunchObj
 * overload; Launch then resets an instance and enters the setup-wait state. Update advances timers
 * and body parts each frame and switches on currentState, while SetState applies the face
 * animation and side effects on entry to a state. The boss shares its fight with a YetiDean
 * companion, a YetiBossUnder object and up to six YetiHand arms held in armsList. Draw composes
 * mirrored left and right sprite parts by way of DrawAttachPrep, which leaves its result in static
 * scratch fields for DrawAttach to read.
 */
using System.IO;
using UnityEngine;

public sealed class YetiBoss : PillBugBase
{
	public YetiBoss()
	{
		// The boss is flagged as a boss, deals no touch damage and gets collision flag 8192 and
		// class flag 65536; BallTest later checks that class flag against a ball's ignore flags.
		this.classType = 202;
		this.anims = new SpriteAnim[16];
		// Each construction replaces the static shared array with a fresh one holding 16 null
		// entries, so the value LoadContent passes for each animation comes from the array made by
		// the most recent construction.
		YetiBoss.spriteAnimShared = new SpriteAnimShared[16];
		this.cellWidth = 32;
		this.cellHeight = 32;
		this.hitWidthHalf = 380f;
		this.hitHeightHalf = 150f;
		// With hitWidthHalf at 380, the arm start distance works out to 460, which is 80 beyond
		// the edge of the hit box.
		YetiBoss.START_ARM_DIST = this.hitWidthHalf + 80f;
		this.worldType = 3;
		// 380 squared gives 144400.
		this.hitWidthSquared = this.hitWidthHalf * this.hitWidthHalf;
		this.mIsBoss = true;
		this.suctionBallMag = 0f;
		this.flySpeed = 0.4f;
		this.damageOnTouch = false;
		this.collFlags |= 8192;
		this.classFlags |= 65536;
	}

	private void SetSkullState(int newSkullState)
	{
		this.skullStateTime = 0f;
		this.skullState = newSkullState;
		int state = this.skullState;
		if (state == YetiBoss.SKULL_STATE_UP)
		{
			this.skullScale.set(1f * YetiBoss.defaultScale, YetiBoss.defaultScale);
		}
		else if (state == YetiBoss.SKULL_STATE_DOWN)
		{
			this.skullScale.set(-1f * YetiBoss.defaultScale, YetiBoss.defaultScale);
		}
	}

	private void UpdateSkullState(float timestep)
	{
		this.skullStateTime += timestep;
		switch (this.skullState)
		{
		case YetiBoss.SKULL_STATE_MOVE_UP:
		{
			float scaleXSign = Mathf.Lerp(-1f, 1f, this.skullStateTime / this.skullMoveTime);
			this.skullScale.set(scaleXSign * YetiBoss.defaultScale, YetiBoss.defaultScale);
			if (this.skullStateTime > this.skullMoveTime)
			{
				this.SetSkullState(YetiBoss.SKULL_STATE_UP);
			}
			break;
		}
		case YetiBoss.SKULL_STATE_MOVE_DOWN:
		{
			float scaleXSign = Mathf.Lerp(1f, -1f, this.skullStateTime / this.skullMoveTime);
			this.skullScale.set(scaleXSign * YetiBoss.defaultScale, YetiBoss.defaultScale);
			if (this.skullStateTime > this.skullMoveTime)
			{
				this.SetSkullState(YetiBoss.SKULL_STATE_DOWN);
			}
			break;
		}
		}
	}

	public override void SetState(int newState)
	{
		base.SetState(newState);
		int currentState = this.currentState;
		// The test against 229 only splits the equality checks into two groups; any state that
		// matches no branch changes nothing here.
		if (currentState <= 229)
		{
			if (currentState != BallObj.STATE_IDLE)
			{
				if (currentState == PillBugBase.STATE_SETUP_WAIT)
				{
					this.faceAnim = this.anims[3];
					this.faceAnim.PlayAnim(1f);
					return;
				}
			}
			else
			{
				this.faceAnim = this.anims[3];
				this.faceAnim.PlayAnim(1f);
				// Entering idle restarts the 12000 anger timer, and Update advances that timer
				// only while the boss is idle.
				this.angryTimer.reset();
				return;
			}
		}
		else
		{
			if (currentState == PillBugBase.STATE_DYING)
			{
				EventsManager.TriggerEvent(EventName.Boss6Beat);
				return;
			}
			if (currentState == YetiBoss.STATE_YETI_DAMAGE_HIT)
			{
				PigGameObj.PlaySound(MidGame.YETI_ANGRY);
				// Sends back the two arms of each stage reached so far: stage 1 returns arms 0 and
				// 1, and stage 3 returns arms 0 to 5, which fills the six-slot armsList.
				for (int i = 0; i < this.attackStage * 2; i++)
				{
					this.armsList[i].SetReturn();
				}
				this.myYetiDean.BossHurt();
				this.faceAnim = this.anims[5];
				this.faceAnim.PlayAnim(1f);
				// Full opacity is restored so that a hit always shows the boss with sinkingAlpha
				// at 1.
				this.sinkingAlpha = 1f;
				return;
			}
			if (currentState == YetiBoss.STATE_PLUNGE_INTRO)
			{
				PigGameObj.PlaySound(MidGame.YETI_HURT_MOAN);
				this.faceAnim = this.anims[4];
				this.faceAnim.PlayAnim(1f);
				return;
			}
			if (currentState == YetiBoss.STATE_HANDS_INTRO)
			{
				this.faceAnim = this.anims[5];
				this.faceAnim.PlayAnim(1f);
			}
		}
	}

	public static void StaticLoad()
	{
		if (YetiBoss.spriteSheet == null)
		{
			YetiBoss.spriteSheet = new SpriteSheet("data/playeranims.png");
		}
		if (YetiBoss.objListGame == null)
		{
			YetiBoss.objListGame = new YetiBoss[6];
			int i = 0;
			while (i < YetiBoss.objListGame.Length)
			{
				YetiBoss.objListGame[i] = new YetiBoss();
				YetiBoss.objListGame[i].LoadContent();
				i++;
			}
			YetiBoss.objListEditor = new YetiBoss[6];
			i = 0;
			while (i < YetiBoss.objListEditor.Length)
			{
				YetiBoss.objListEditor[i] = new YetiBoss();
				YetiBoss.objListEditor[i].LoadContent();
				i++;
			}
		}
		YetiBoss.objList = YetiBoss.objListGame;
		int j = 0;
		while (j < YetiBoss.objList.Length)
		{
			YetiBoss.objList[j].SetDeleted();
			j++;
		}
		YetiBoss.objList = YetiBoss.objListEditor;
		int k = 0;
		while (k < YetiBoss.objList.Length)
		{
			YetiBoss.objList[k].SetDeleted();
			k++;
		}
		YetiDean.StaticLoad();
		YetiBossUnder.StaticLoad();
	}

	public override void LoadContent()
	{
		int animIndex = YetiBoss.ANIMS_HEAD_IDLE;
		this.cellWidth = 224;
		this.cellHeight = 128;
		this.anims[animIndex] = new SpriteAnim(YetiBoss.spriteAnimShared[animIndex], animIndex, true, YetiBoss.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1264, 256), 1, this.animTimePerFrame);
		animIndex = YetiBoss.ANIMS_HEAD_IDLE_BACK;
		this.cellWidth = 224;
		this.cellHeight = 128;
		this.anims[animIndex] = new SpriteAnim(YetiBoss.spriteAnimShared[animIndex], animIndex, true, YetiBoss.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1264, 704), 1, this.animTimePerFrame);
		this.cellWidth = 80;
		this.cellHeight = 64;
		animIndex = YetiBoss.ANIMS_SKULL_UP;
		this.anims[animIndex] = new SpriteAnim(YetiBoss.spriteAnimShared[animIndex], animIndex, true, YetiBoss.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1280, 160), 1, this.animTimePerFrame);
		animIndex = YetiBoss.ANIMS_SKULL_DOWN;
		this.anims[animIndex] = new SpriteAnim(YetiBoss.spriteAnimShared[animIndex], animIndex, true, YetiBoss.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1360, 160), 1, this.animTimePerFrame);
		this.cellWidth = 176;
		this.cellHeight = 208;
		animIndex = YetiBoss.ANIMS_SHOULDERS;
		this.anims[animIndex] = new SpriteAnim(YetiBoss.spriteAnimShared[animIndex], animIndex, true, YetiBoss.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1088, 256), 1, this.animTimePerFrame);
		this.cellWidth = 32;
		this.cellHeight = 32;
		animIndex = YetiBoss.ANIMS_EYEBALL;
		this.anims[animIndex] = new SpriteAnim(YetiBoss.spriteAnimShared[animIndex], animIndex, true, YetiBoss.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1664, 0), 1, this.animTimePerFrame);
		this.cellWidth = 32;
		this.cellHeight = 48;
		animIndex = YetiBoss.ANIMS_EYEBALL_BACK;
		this.anims[animIndex] = new SpriteAnim(YetiBoss.spriteAnimShared[animIndex], animIndex, true, YetiBoss.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1696, 0), 1, this.animTimePerFrame);
		this.cellWidth = 144;
		this.cellHeight = 96;
		// The seven face frames sit side by side in one row at y 496. Each frame starts 144 to the
		// right of the one before, so the x positions are 1024, 1168, 1312, 1456, 1600, 1744 and
		// 1888, matching the face index order 3 to 9.
		int frameX = 1024;
		int y = 496;
		animIndex = YetiBoss.ANIMS_FACE_IDLE;
		this.anims[animIndex] = new SpriteAnim(YetiBoss.spriteAnimShared[animIndex], animIndex, true, YetiBoss.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(frameX, y), 1, this.animTimePerFrame);
		frameX += this.cellWidth;
		animIndex = YetiBoss.ANIMS_FACE_SQUIRM;
		this.anims[animIndex] = new SpriteAnim(YetiBoss.spriteAnimShared[animIndex], animIndex, true, YetiBoss.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(frameX, y), 1, this.animTimePerFrame);
		frameX += this.cellWidth;
		animIndex = YetiBoss.ANIMS_FACE_ANGRY;
		this.anims[animIndex] = new SpriteAnim(YetiBoss.spriteAnimShared[animIndex], animIndex, true, YetiBoss.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(frameX, y), 1, this.animTimePerFrame);
		frameX += this.cellWidth;
		animIndex = YetiBoss.ANIMS_FACE_CORKED;
		this.anims[animIndex] = new SpriteAnim(YetiBoss.spriteAnimShared[animIndex], animIndex, true, YetiBoss.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(frameX, y), 1, this.animTimePerFrame);
		frameX += this.cellWidth;
		animIndex = YetiBoss.ANIMS_FACE_CORKED_PRE_BARF;
		this.anims[animIndex] = new SpriteAnim(YetiBoss.spriteAnimShared[animIndex], animIndex, true, YetiBoss.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(frameX, y), 1, this.animTimePerFrame);
		frameX += this.cellWidth;
		animIndex = YetiBoss.ANIMS_FACE_PRE_BARF;
		this.anims[animIndex] = new SpriteAnim(YetiBoss.spriteAnimShared[animIndex], animIndex, true, YetiBoss.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(frameX, y), 1, this.animTimePerFrame);
		frameX += this.cellWidth;
		animIndex = YetiBoss.ANIMS_FACE_BARFING;
		this.anims[animIndex] = new SpriteAnim(YetiBoss.spriteAnimShared[animIndex], animIndex, true, YetiBoss.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(frameX, y), 1, this.animTimePerFrame);
		this.headAnim = this.anims[YetiBoss.ANIMS_HEAD_IDLE];
		this.headAnim.PlayAnim(1f);
		this.headAnimBack = this.anims[YetiBoss.ANIMS_HEAD_IDLE_BACK];
		this.headAnimBack.PlayAnim(1f);
		this.skullAnimUp = this.anims[YetiBoss.ANIMS_SKULL_UP];
		this.skullAnimUp.PlayAnim(1f);
		this.skullAnimDown = this.anims[YetiBoss.ANIMS_SKULL_DOWN];
		this.skullAnimDown.PlayAnim(1f);
		this.shouldersAnim = this.anims[YetiBoss.ANIMS_SHOULDERS];
		this.shouldersAnim.PlayAnim(1f);
		this.faceAnim = this.anims[YetiBoss.ANIMS_FACE_IDLE];
		this.faceAnim.PlayAnim(1f);
		this.leftEyeAnim = this.anims[YetiBoss.ANIMS_EYEBALL];
		this.leftEyeAnim.PlayAnim(1f);
		// The left and right eyes refer to the same SpriteAnim object, so any change made to one
		// is seen by the other.
		this.rightEyeAnim = this.anims[YetiBoss.ANIMS_EYEBALL];
		this.rightEyeAnim.PlayAnim(1f);
		this.eyeBallBackAnim = this.anims[YetiBoss.ANIMS_EYEBALL_BACK];
		this.eyeBallBackAnim.PlayAnim(1f);
		// playSpeed already holds 0.4 here because field initializers run before the constructor
		// body.
		base.PlayAnim(YetiBoss.ANIMS_HEAD_IDLE, this.playSpeed);
	}

	public static YetiBoss LaunchObj(Vec2 newSpawnPos)
	{
		if (PigGameBase.editorActive)
		{
			YetiBoss.objList = YetiBoss.objListEditor;
		}
		else
		{
			YetiBoss.objList = YetiBoss.objListGame;
		}
		for (int i = 0; i < YetiBoss.objList.Length; i++)
		{
			// The && short-circuits, so the level is asked to register an object only when that
			// slot is free.
			if (YetiBoss.objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(YetiBoss.objList[i]) >= 0)
			{
				YetiBoss.objList[i].Launch(newSpawnPos);
				return YetiBoss.objList[i];
			}
		}
		return null;
	}

	public static YetiBoss LaunchObj(StringReader scanner, bool verbose)
	{
		YetiBoss.objList = YetiBoss.objListGame;
		for (int i = 0; i < YetiBoss.objList.Length; i++)
		{
			if (YetiBoss.objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(YetiBoss.objList[i]) >= 0)
			{
				YetiBoss.objList[i].LoadLevelData(scanner, verbose);
				YetiBoss.objList[i].Launch(YetiBoss.objList[i].pos);
				return YetiBoss.objList[i];
			}
		}
		return null;
	}

	public void Launch(Vec2 newPos)
	{
		YetiBoss.staticThis = this;
		this.canDrawRed = false;
		this.specialAttribute = 20;
		this.Spawn();
		this.partType = -1;
		this.pos.set(newPos);
		this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		this.stuckInsideSameCount = 0;
		this.hadPlayerCollision = false;
		this.scrapDrawFinalOfs.set(0f, 0f);
		this.allArmsDead = false;
		this.watchedBomb = false;
		this.spinSpeed = 0.04f;
		this.lastArmsOffset = this.armsList.Length;
		// armPos and armAngle are sized to armsList, which gives six entries each.
		this.armPos = new Vec2[this.armsList.Length];
		this.armAngle = new float[this.armPos.Length];
		this.lt.set(this.pos);
		// The initial look target sits 10 units further along y than the boss, so it differs from
		// the boss position.
		this.lt.y = this.lt.y + 10f;
		this.sunkOfCur.set(0f);
		// The skull snaps to the down state with x scale -2 and does not animate the flip.
		this.FlipDownSkull(true);
		PigGameObj.scrapVec1.set(this.lt);
		PigGameObj.scrapVec1.subtract(this.pos);
		// The 90 degree angle feeds both the arm angle formula below and the rotation of every
		// part in DrawAttachPrep.
		this.angle = 90f;
		this.origin.set(0.5f, 0f);
		this.workingBomb = null;
		this.bombShoveTimer.readyUp();
		this.bombThrowTimer.reset();
		this.sinkingAlpha = 1f;
		this.redColor = 1f;
		this.playerWasDamaged = 0;
		this.eyeTargetObj = null;
		base.Scale(YetiBoss.defaultScale);
		this.armSpinOutwardsDist = this.firstArmDist;
		if (!PigGameBase.editorActive)
		{
			// baseArmAngle is 2π / 6, about 60 degrees, so armAngle[i] is (2i - 1) * 60° + 90°.
			// That gives 30°, 150°, 270°, then 390° (30°), 510° (150°) and 630° (270°), so the six
			// arms fall into three directions, each shared by arms i and i+3. Each arm is placed
			// 544 from pos. In the editor these arrays keep null and zero entries.
			this.baseArmAngle = 6.2831855f / (float)this.armPos.Length;
			for (int i = 0; i < this.armPos.Length; i++)
			{
				if (i < this.lastArmsOffset)
				{
					this.armAngle[i] = (float)(2 * i) * this.baseArmAngle - this.baseArmAngle + MathHelp.toRadians(this.angle);
					MathHelp.AngToVector(this.armAngle[i], PigGameObj.scrapVec1);
					PigGameObj.scrapVec1.multiply(this.firstArmDist);
					PigGameObj.scrapVec1.add(this.pos);
					this.armPos[i] = new Vec2(PigGameObj.scrapVec1);
				}
				if (i >= this.lastArmsOffset)
				{
					this.armAngle[i] = (float)(2 * i) * this.baseArmAngle + MathHelp.toRadians(this.angle);
					MathHelp.AngToVector(this.armAngle[i], PigGameObj.scrapVec1);
					PigGameObj.scrapVec1.multiply(this.lastArmDist);
					PigGameObj.scrapVec1.add(this.pos);
					this.armPos[i] = new Vec2(PigGameObj.scrapVec1);
				}
			}
		}
		this.attackStage = 1;
		this.angryTimer.reset();
		// Health is 9, which is three stages of three hits each; subHealth counts the hits left in
		// the current stage.
		this.subHealth = 3;
		this.health = 3 * this.subHealth;
		this.hitCooldown.readyUp();
		this.canDrawRed = true;
		this.CollOn(true);
		this.vel.set(0f);
		// In setup wait, the next Update launches the YetiDean companion and then moves on to the
		// intro.
		this.SetState(PillBugBase.STATE_SETUP_WAIT);
		this.oldPos.set(this.pos);
		// lastSpawnPos is the base height that the intro move interpolates toward.
		this.lastSpawnPos.set(this.pos);
		this.oldVel.set(this.vel);
		this.SetForceDrawAlways();
	}

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		this.anims[newAnimIndex] = new SpriteAnim(YetiBoss.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, YetiBoss.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
		YetiBoss.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}

	public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
	{
	}

	public void SetPlungeIntro()
	{
		// On entry the boss plays a moan and shows the squirm face; after 1000 in that state,
		// Update breaks out the arms.
		this.SetState(YetiBoss.STATE_PLUNGE_INTRO);
	}

	public void FlipUpSkull(bool doForce)
	{
		this.partSkullLeft.origin = new Vec2(1f, 0f);
		this.partSkullLeft.usesOrigin = true;
		this.partSkullRight.origin = new Vec2(1f, 0f);
		this.partSkullRight.usesOrigin = true;
		if (doForce)
		{
			this.SetSkullState(YetiBoss.SKULL_STATE_UP);
			return;
		}
		this.SetSkullState(YetiBoss.SKULL_STATE_MOVE_UP);
	}

	public void FlipDownSkull(bool doForce)
	{
		this.partSkullLeft.origin = new Vec2(1f, 0f);
		this.partSkullLeft.usesOrigin = true;
		this.partSkullRight.origin = new Vec2(1f, 0f);
		this.partSkullRight.usesOrigin = true;
		if (doForce)
		{
			this.SetSkullState(YetiBoss.SKULL_STATE_DOWN);
			return;
		}
		this.SetSkullState(YetiBoss.SKULL_STATE_MOVE_DOWN);
	}

	public override bool EatenByPig(Player newEaterPlayer)
	{
		return false;
	}

	public override bool DamageHit(DamageInfo damageInfo)
	{
		if (damageInfo.HasDamage(32) && this.currentState != PillBugBase.STATE_DYING && this.currentState != PillBugBase.STATE_DELETED && this.currentState != YetiBoss.STATE_CAMERA_START && this.currentState != YetiBoss.STATE_CAMERA_END && this.currentState != PillBugBase.STATE_ATTACK_STAGE_CHANGE_PRE && this.currentState != PillBugBase.STATE_ATTACK_STAGE_CHANGE && damageInfo.damager != null && damageInfo.instigator != null && damageInfo.instigator.classType == 810 && damageInfo.damager.pos.distance(this.myYetiDean.pos) < 100f)
		{
			this.shakeSize = 24f;
			this.totalTime = 0f;
			PigGameObj.scrapVec1.set(damageInfo.damager.pos);
			PigGameObj.scrapVec1.subtract(this.pos);
			this.shakeSide = true;
			// The shake runs along the dominant axis of the offset from the boss to the damager.
			// An offset of (300, -50) shakes horizontally with a shake position of (24, 0).
			if (Mathf.Abs(PigGameObj.scrapVec1.x) > Mathf.Abs(PigGameObj.scrapVec1.y))
			{
				this.shakePos.set(this.shakeSize, 0f);
			}
			else
			{
				this.shakeSide = false;
				this.shakePos.set(0f, this.shakeSize);
			}
			// Resetting the 1000 cooldown holds the damage-hit state until the cooldown is ready,
			// and it also turns on the red tint in Update.
			this.hitCooldown.reset();
			MidGame.staticMidGame.SetWaitFrames(MidGame.bossDamageWaitFrames);
			this.SetState(YetiBoss.STATE_YETI_DAMAGE_HIT);
		}
		return false;
	}

	public override void HitWallBounce(CollHit collHit)
	{
		if (!this.hadWallCollision)
		{
			if (collHit.startInside)
			{
				if (this.stuckInsideSameCount == 0 && !this.hadPlayerCollision)
				{
					this.stuckInsideSameCount++;
					this.pos.set(this.oldPos);
					MathHelp.ReflectVector(this.vel, collHit.normal, this.vel, collHit.bounceFactor, collHit.friction);
				}
				else
				{
					this.pos.set(this.oldPos);
					this.vel.set(this.oldVel);
				}
			}
			else
			{
				this.pushVec.set(collHit.pos);
				this.pushVec.subtract(PigGameObj.lineEndPos);
				this.pos.add(this.pushVec);
				MathHelp.ReflectVector(this.vel, collHit.normal, this.vel, collHit.bounceFactor, collHit.friction);
			}
		}
		else
		{
			this.pos.set(this.oldPos);
		}
		this.hadWallCollision = true;
	}

	public override bool HitPlayerCheck(Player player)
	{
		return false;
	}

	public void PlaySoundVoice(int newIndex, int randomNum)
	{
		this.StopSound(this.talkingSoundId);
		if (randomNum > 1)
		{
			this.talkingSoundId = PigGameObj.PlaySoundRand(newIndex, randomNum, 1f);
		}
		else
		{
			this.talkingSoundId = PigGameObj.PlaySound(newIndex, 1f);
		}
	}

	public override void SetDeleted()
	{
		YetiBoss.staticThis = null;
		this.StopSound(this.talkingSoundId);
		// Restarting handIndex at 0 lets GetNewHand refill armsList from slot 0. The deleted hands
		// stay in the array until they are overwritten.
		this.handIndex = 0;
		for (int i = 0; i < this.armsList.Length; i++)
		{
			if (this.armsList[i] != null)
			{
				this.armsList[i].SetDeleted();
			}
		}
		// The companion is only dropped and not deleted, while the under parts are deleted along
		// with the boss.
		if (this.myYetiDean != null)
		{
			this.myYetiDean = null;
		}
		if (this.myUnderParts != null)
		{
			this.myUnderParts.SetDeleted();
			this.myUnderParts = null;
		}
		this.workingBomb = null;
		this.canDrawRed = false;
		base.SetDeleted();
		// The deleted state is set after the base deletion, and the override of SetState runs no
		// entry effects for it.
		this.SetState(PillBugBase.STATE_DELETED);
	}

	public YetiHand GetAttackStageHand()
	{
		int armIndex = (this.attackStage - 1) * 2;
		if (armIndex >= 0 && armIndex < this.armsList.Length)
		{
			return this.armsList[armIndex];
		}
		return this.armsList[0];
	}

	public bool isDying()
	{
		return this.currentState == PillBugBase.STATE_DYING;
	}

	public void GetNewHand(YetiHand newHand)
	{
		if (this.handIndex < this.armsList.Length)
		{
			this.armsList[this.handIndex] = newHand;
			this.handIndex++;
		}
	}

	public void NextStage()
	{
		this.angryTimer.reset();
		this.subHealth--;
		this.health--;
		if (this.subHealth <= 0)
		{
			this.subHealth = 3;
			this.attackStage++;
		}
		if (this.health <= 0)
		{
			this.SetDeleted();
		}
	}

	public override void BallHit(BallObj otherBallObj)
	{
	}

	public override void BallTest(BallObj otherBallObj)
	{
		if (this.currentState == PillBugBase.STATE_DYING)
		{
			return;
		}
		if ((otherBallObj.collIgnoreFlags & 8192) != 0 && (this.classFlags & 65536) != 0)
		{
			return;
		}
		if ((this.collFlags & 4) != 0 && (otherBallObj.collFlags & 4) != 0)
		{
			if (this.CollOn() && otherBallObj.CollOn() && CollHelp.RectCircleHit(this.pos, this.hitWidthHalf, this.hitHeightHalf, 0f, otherBallObj.pos, otherBallObj.hitWidthHalf, true))
			{
				// A ball that is no longer jumping, but was in the air during the previous step,
				// has landed on the boss. It is sent jumping to the companion, and the camera
				// waits unless watchedBomb is set.
				if (!otherBallObj.isJumping() && otherBallObj.oldJumpPosZ > 0f)
				{
					float volumeFromPos = base.GetVolumeFromPos(MidGame.CurrentPlayer().pos, 400f, 30f);
					PigGameObj.PlaySound(MidGame.BALL_JUMP_SOUND1, volumeFromPos);
					if (!this.watchedBomb)
					{
						this.myYetiDean.DoCameraWait();
					}
					otherBallObj.StartJumpToTarget(this.myYetiDean);
					return;
				}
				bool bossAccepts = this.AcceptsCollisionChanges(otherBallObj);
				bool ballAccepts = otherBallObj.AcceptsCollisionChanges(this);
				PigGameObj.scrapVec1.set(otherBallObj.pos);
				PigGameObj.scrapVec2.set(otherBallObj.vel);
				if (ballAccepts)
				{
					// The contact point and normal come from CollHelp.resultCollHit, which the hit
					// test just above is relied on to fill. The ball is placed one unit off the
					// surface and then a further ball radius along the normal.
					otherBallObj.pos.set(CollHelp.resultCollHit.pos);
					otherBallObj.pos.add(CollHelp.resultCollHit.normal);
				}
				this.pushVec.set(CollHelp.resultCollHit.normal);
				this.pushVec.multiply(otherBallObj.hitWidthHalf);
				if (ballAccepts)
				{
					otherBallObj.pos.add(this.pushVec);
				}
				float velocityKeep = 0.7f;
				// Both 70% velocities are captured before the ball's velocity changes, because the
				// ball's own value is used again below.
				PigGameObj.scrapVec1.set(this.vel);
				PigGameObj.scrapVec1.multiply(velocityKeep);
				PigGameObj.scrapVec2.set(otherBallObj.vel);
				PigGameObj.scrapVec2.multiply(velocityKeep);
				if (ballAccepts)
				{
					// The ball keeps -0.3 of its own velocity and gains 70% of the boss's: a ball
					// at (1, 0) hitting a still boss ends at (-0.3, 0). Then a boost along the
					// boss-to-ball direction, plus 70% of the old ball velocity, is scaled to a
					// random speed between ballThrowSpeedBase and base plus ballThrowSpeedAdd.
					// That boost is rotated by a random angle from -π/4 up to 0.
					otherBallObj.vel.multiply(velocityKeep - 1f);
					otherBallObj.vel.add(PigGameObj.scrapVec1);
					PigGameObj.scrapVec1.set(otherBallObj.pos);
					PigGameObj.scrapVec1.subtract(this.pos);
					if (!PigGameObj.scrapVec1.isZero())
					{
						PigGameObj.scrapVec1.normalize();
						PigGameObj.scrapVec1.add(PigGameObj.scrapVec2);
						PigGameObj.scrapVec1.multiply(this.ballThrowSpeedAdd * (float)CalnoLioBase.Rand.NextDouble() + this.ballThrowSpeedBase);
						// With a random r in 0..1, the angle -(0.25 - 0.25r)π runs from -45° when
						// r is 0 toward 0° as r nears 1.
						MathHelp.RotateVector(PigGameObj.scrapVec1, -(0.25f - 0.25f * (float)CalnoLioBase.Rand.NextDouble()) * 3.1415927f);
						otherBallObj.vel.add(PigGameObj.scrapVec1);
						otherBallObj.SetStateHitHard();
					}
				}
				if (bossAccepts)
				{
					this.BallHit(otherBallObj);
				}
				if (ballAccepts)
				{
					otherBallObj.BallHit(this);
				}
			}
			return;
		}
	}

	public static void HitWallReaction(PigGameObj hitBlock)
	{
		// The static DamageInfo is shared, so it is cleared first to drop fields left over from a
		// previous use.
		DamageInfo.staticDamage.Clear();
		DamageInfo.staticDamage.instigator = null;
		DamageInfo.staticDamage.damager = null;
		DamageInfo.staticDamage.attackDir.set(Vec2.ZERO);
		DamageInfo.staticDamage.attackPos.set(hitBlock.pos);
		DamageInfo.staticDamage.damageAmount = 1;
		DamageInfo.staticDamage.damageType = 290;
		hitBlock.DamageHit(DamageInfo.staticDamage);
		if (hitBlock != null && hitBlock.classType != 856 && hitBlock.classType != 204 && hitBlock.classType != 31 && !hitBlock.Deleted())
		{
			PillBugBase.FlashEffects(hitBlock.pos);
			hitBlock.SetDeleted();
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(hitBlock.pos);
			FxInfoPack.staticPack.newIdleAnimIndex = 0;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.startScale = 4f;
			FxInfoPack.staticPack.endScale = 4f;
			FlashObj.LaunchGroupSpread(1);
			PigGameObj.PlaySoundRand(MidGame.GLASS_BREAK1_SOUND, 4);
		}
	}

	public void FloorTestAll(float yForward, float widthSize)
	{
		PigGameObj.lineStartPos.set(this.pos);
		PigGameObj.lineStartPos.y = PigGameObj.lineStartPos.y + yForward;
		PigGameObj.lineStartPos.x = PigGameObj.lineStartPos.x - widthSize;
		PigGameObj.lineEndPos.set(this.pos);
		PigGameObj.lineEndPos.y = PigGameObj.lineEndPos.y + yForward;
		PigGameObj.lineEndPos.x = PigGameObj.lineEndPos.x + widthSize;
		PigGameObj floorObj = MidGame.CurrentLevel().LineHitFloorObjs(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 0, -1, -1, -1);
		if (floorObj != null)
		{
			YetiBoss.HitWallReaction(floorObj);
		}
		PigGameObj.lineEndPos.set(this.pos);
		PigGameObj.lineEndPos.y = PigGameObj.lineEndPos.y + yForward;
		PigGameObj.lineEndPos.x = PigGameObj.lineEndPos.x - widthSize;
		PigGameObj.lineStartPos.set(this.pos);
		PigGameObj.lineStartPos.y = PigGameObj.lineStartPos.y + yForward;
		PigGameObj.lineStartPos.x = PigGameObj.lineStartPos.x + widthSize;
		floorObj = MidGame.CurrentLevel().LineHitFloorObjs(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 0, -1, -1, -1);
		if (floorObj != null)
		{
			YetiBoss.HitWallReaction(floorObj);
		}
	}

	public override void WallTestAll(PigGameObj[] wallList, int wallListCurr)
	{
		if (this.currentState != YetiBoss.STATE_INTRO_MOVE)
		{
			return;
		}
		CollHelp.finalCollHit.Reset();
		this.pushVec.set(0f);
		this.normalVec.set(0f);
		int pushCount = 0;
		for (int i = 0; i < wallListCurr; i++)
		{
			PigGameObj pigGameObj = wallList[i];
			if (pigGameObj != null && pigGameObj.CollOn() && (pigGameObj.collFlags & 1) != 0 && !pigGameObj.Deleted())
			{
				PigGameObj.scrapVec1.set(this.pos);
				PigGameObj.scrapVec1.subtract(pigGameObj.pos);
				float pushDistance = this.hitWidthHalf + pigGameObj.hitWidthHalf;
				if (PigGameObj.scrapVec1.length() < pushDistance && !PigGameObj.scrapVec1.isZero())
				{
					PigGameObj.scrapVec1.normalize();
					MathHelp.RandVector2(PigGameObj.scrapVec2, CalnoLioBase.Rand, 0.2f);
					PigGameObj.scrapVec1.add(PigGameObj.scrapVec2);
					if (!PigGameObj.scrapVec1.isZero())
					{
						PigGameObj.scrapVec1.normalize();
						PigGameObj.scrapVec1.multiply(pushDistance);
						YetiBoss.HitWallReaction(pigGameObj);
						this.normalVec.add(PigGameObj.scrapVec1);
						PigGameObj.scrapVec1.add(pigGameObj.pos);
						pushCount++;
						this.pushVec.add(PigGameObj.scrapVec1);
					}
				}
			}
		}
	}

	private void BodyAnims(float timestep)
	{
		this.underArmAnimTime += timestep;
		// These two timers only accumulate step time.
		this.extraHeadAnimTime += timestep;
	}

	public void ShoveBombs()
	{
		float bombDistance = 0f;
		float probeYOfs = 256f;
		PigGameObj.scrapVec1.set(this.pos);
		PigGameObj.scrapVec1.y = PigGameObj.scrapVec1.y + probeYOfs;
		PigGameObj[] bombs = MidGame.CurrentLevel().CircleHitBalls(PigGameObj.scrapVec1, 256f, -1, -1, 809);
		int i = 0;
		while (i < bombs.Length && bombs[i] != null)
		{
			this.workingBomb = (BombBall)bombs[i];
			if (this.workingBomb.lastSpitterObj == null || this.workingBomb.lastSpitterObj.classType != 810)
			{
				PigGameObj.scrapVec1.set(bombs[i].pos);
				PigGameObj.scrapVec1.subtract(this.pos);
				bombDistance = PigGameObj.scrapVec1.length();
				PigGameObj.scrapVec1.normalize();
				PigGameObj.scrapVec1.multiply(32f / bombDistance);
				this.workingBomb.AddExternalVelocity(PigGameObj.scrapVec1);
			}
			i++;
		}
	}

	private void UpdateTarget()
	{
		PigGameObj.scrapVec2.set(this.lt);
		this.targetPlayer = MidGame.ClosestCurrentPlayer(this.pos);
		float chaseRate = 0.015f;
		this.lt.set(MathHelp.Lerp(this.lt.x, this.targetPlayer.getTargetingPos().x, chaseRate), MathHelp.Lerp(this.lt.y, this.targetPlayer.getTargetingPos().y, chaseRate));
		PigGameObj.scrapVec1.set(this.lt);
		PigGameObj.scrapVec1.subtract(this.pos);
		chaseRate = 0.0115f;
		this.targetPos2.set(MathHelp.Lerp(this.targetPos2.x, this.targetPlayer.getTargetingPos().x, chaseRate), MathHelp.Lerp(this.targetPos2.y, this.targetPlayer.getTargetingPos().y, chaseRate));
		PigGameObj.scrapVec1.set(this.targetPos2);
		PigGameObj.scrapVec1.subtract(this.pos);
	}

	public bool ArmsCanAttack()
	{
		return this.currentState != YetiBoss.STATE_CAMERA_START && this.currentState != PillBugBase.STATE_ATTACK_STAGE_CHANGE_PRE && this.currentState != PillBugBase.STATE_ATTACK_STAGE_CHANGE && this.currentState != YetiBoss.STATE_YETI_DAMAGE_HIT && this.currentState != YetiBoss.STATE_CAMERA_END;
	}

	public override void FinalLevelPrep()
	{
		base.FinalLevelPrep();
		this.pos.y = this.pos.y + YetiBoss.preIntroYOffset;
		if (this.myUnderParts == null)
		{
			PigGameObj.scrapVec1.set(this.pos);
			PigGameObj.scrapVec1.y = PigGameObj.scrapVec1.y + YetiBoss.underPartsOffsetY;
			this.myUnderParts = YetiBossUnder.LaunchObj(PigGameObj.scrapVec1);
		}
	}

	public override void PlayerTestAll(Player[] playerList, int playerListCurr)
	{
		for (int i = 0; i < playerListCurr; i++)
		{
			Player player = playerList[i];
			if (player != null && player.CollOn() && this.CanCheckPlayerColl(player) && !player.Deleted())
			{
				CollHelp.finalCollHit.Reset();
				this.pushVec.set(0f);
				this.normalVec.set(0f);
				int pushCount = 0;
				if (CollHelp.PointRectHit(player.pos, this.collRect.extentPts))
				{
					PigGameObj.scrapVec1.set(this.pos);
					PigGameObj.scrapVec1.subtract(player.pos);
					float pushDistance = this.hitWidthHalf + player.hitWidthHalf;
					if (!PigGameObj.scrapVec1.isZero())
					{
						PigGameObj.scrapVec1.normalize();
						PigGameObj.scrapVec1.multiply(pushDistance);
						this.normalVec.add(PigGameObj.scrapVec1);
						PigGameObj.scrapVec1.add(player.pos);
						pushCount++;
						this.pushVec.add(PigGameObj.scrapVec1);
					}
				}
				if (pushCount > 0)
				{
					this.pushVec.multiply(1f / (float)pushCount);
					this.normalVec.multiply(1f / (float)pushCount);
					if (!this.normalVec.isZero())
					{
						this.normalVec.normalize();
						this.normalVec.multiply(-(this.wallHitSpeedBounce + (float)CalnoLioBase.Rand.NextDouble() * this.wallHitSpeedBounce));
						DamageInfo.staticDamage.Clear();
						DamageInfo.staticDamage.instigator = this;
						DamageInfo.staticDamage.attackDir.set(this.normalVec);
						DamageInfo.staticDamage.damageAmount = 1;
						DamageInfo.staticDamage.damageType = 4;
						if (this.damageOnTouch && player.DamageHit(DamageInfo.staticDamage))
						{
							this.PlayerTouchNoDamage(player, this.normalVec);
						}
					}
				}
			}
		}
	}

	private void FocusOnBoss()
	{
		for (int i = 0; i < MidGame.staticMidGame.playerList.Length; i++)
		{
			Player player = MidGame.staticMidGame.playerList[i];
			if (player.activeInLevel && !player.Deleted() && !MidGame.movieActive && player.CapturedBall())
			{
				float playerDistance = Vec2.distance(player.pos, this.pos);
				if (playerDistance < 2000f)
				{
					PigGameObj.scrapVec1.set(player.pos);
					PigGameObj.scrapVec1.add(this.pos);
					PigGameObj.scrapVec1.multiply(0.5f);
					PigGameBase.camera2D.FollowPos(PigGameObj.scrapVec1, this.currentLevel.levelExtentsMin, this.currentLevel.levelExtentsMax, 0.020000001f);
				}
			}
		}
	}

	public override void Update(FrameTime frameTime)
	{
		// Every timer below uses this scaled step, which multiplies the frame step by lm.
		float step = frameTime.GetStep() * this.lm;
		if (!PigGameBase.editorActive)
		{
			base.Update(frameTime);
			this.UpdateSkullState(step);
			if (this.leftEyeAnim != null)
			{
				this.leftEyeAnim.Update(frameTime);
				this.rightEyeAnim.Update(frameTime);
			}
			this.BodyAnims(step);
			this.hitCooldown.update(step);
			// The shake follows a sine wave with a period of about 5.24 step units (2π / 1.2). Its
			// amplitude falls by 0.06 per unit, so a shake starting at 24 dies away after 400
			// units.
			if (this.shakeSize > 0f)
			{
				this.totalTime += step;
				if (this.shakeSide)
				{
					this.shakePos.set(this.shakeSize * Mathf.Sin(1.2f * this.totalTime), 0f);
				}
				else
				{
					this.shakePos.set(0f, this.shakeSize * Mathf.Sin(1.2f * this.totalTime));
				}
				this.shakeSize -= step * this.shakeSpeed;
			}
		}
		// The state clock runs in the editor as well, but the state handling below runs only while
		// gameplay is running.
		this.currentStateTime += step;
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			this.partSkullLeft.Update(step);
			this.partSkullRight.Update(step);
			this.partHeadLeft.Update(step);
			this.partHeadRight.Update(step);
			this.partFaceLeft.Update(step);
			this.partFaceRight.Update(step);
			this.partShoulderLeft.Update(step);
			this.partShoulderRight.Update(step);
			this.partEyeballLeft.Update(step);
			this.partEyeballRight.Update(step);
			// During the hit cooldown the tint value sits at 0.2; afterwards it eases back 10% of
			// the gap per frame, going 0.2, 0.28, 0.352 and on toward 1.
			if (!this.hitCooldown.isReady() && this.canDrawRed)
			{
				this.redColor = 0.2f;
			}
			else
			{
				this.redColor = Mathf.Lerp(this.redColor, 1f, 0.1f);
			}
			// While the flag is still clear on entry, the stuck counter resets; otherwise the flag
			// is cleared so the next frame can detect a new hit. While the counter is non-zero,
			// oldPos and oldVel stay frozen, so HitWallBounce keeps restoring the last position
			// saved before the boss got stuck.
			if (!this.hadWallCollision)
			{
				this.stuckInsideSameCount = 0;
			}
			else
			{
				this.hadWallCollision = false;
			}
			this.hadPlayerCollision = false;
			if (this.stuckInsideSameCount == 0)
			{
				this.oldPos.set(this.pos);
				this.oldVel.set(this.vel);
			}
			this.deanPos.set(this.deanOfs);
			this.deanPos.add(this.pos);
			// The eyes follow the target player, switch to the companion when it asks to be
			// watched, and fall back to the boss itself, so Draw has a non-null target.
			this.eyeTargetObj = this.targetPlayer;
			if (this.myYetiDean != null && this.myYetiDean.LookAtDean())
			{
				this.eyeTargetObj = this.myYetiDean;
			}
			if (this.eyeTargetObj == null)
			{
				this.eyeTargetObj = this;
			}
			// This speed is read once, before the switch. The cap at the end of Update uses
			// whatever value the state left in it.
			float speed = this.vel.length();
			switch (this.currentState)
			{
			case BallObj.STATE_IDLE:
				this.FocusOnBoss();
				// The boss slows only while moving faster than flySpeed, which is 0.4.
				if (speed > this.flySpeed)
				{
					speed = MathHelp.Decel(speed, step, this.decelMag);
					this.vel.normalize();
					this.vel.multiply(speed);
				}
				if (this.bombShoveTimer.isReady())
				{
					this.ShoveBombs();
				}
				this.WatchBounds();
				this.angryTimer.update(step);
				this.bombShoveTimer.update(step);
				this.UpdateTarget();
				break;
			case PillBugBase.STATE_SETUP_WAIT:
				// The first frame launches the companion 1100 along y from the boss, because 500 -
				// (-600) is 1100, and seeds both look targets. The next frame starts the intro
				// descent.
				if (this.myYetiDean == null)
				{
					PigGameObj.scrapVec1.set(this.pos);
					PigGameObj.scrapVec1.y = PigGameObj.scrapVec1.y + (500f - YetiBoss.preIntroYOffset);
					this.myYetiDean = YetiDean.LaunchObj(PigGameObj.scrapVec1);
					this.myYetiDean.SetBoss(this);
					this.targetPlayer = MidGame.ClosestCurrentPlayer(this.pos);
					this.lt.set(this.targetPlayer.getTargetingPos());
					this.targetPos2.set(this.targetPlayer.getTargetingPos());
					speed = MathHelp.Decel(speed, step, this.decelMag);
					this.vel.normalize();
					this.vel.multiply(speed);
				}
				else
				{
					this.SetState(YetiBoss.STATE_INTRO_MOVE);
				}
				break;
			case YetiBoss.STATE_INTRO_MOVE:
				this.myYetiDean.StartCameraFocus(false);
				// The three floor sweeps sit one, two and three double-block steps apart, with
				// half-widths of 361, 345.8 and 307.8, which are 0.95, 0.91 and 0.81 of 380.
				this.FloorTestAll((float)PigGameObj.blockSizeDouble * 2f + 1f, 0.95f * this.hitWidthHalf);
				this.FloorTestAll((float)PigGameObj.blockSizeDouble * 3f + 1f, 0.91f * this.hitWidthHalf);
				this.FloorTestAll((float)PigGameObj.blockSizeDouble * 4f + 1f, 0.81f * this.hitWidthHalf);
				{
					float introProgress = this.currentStateTime / YetiBoss.introMoveTime;
					if (introProgress > 1f)
					{
						introProgress = 1f;
					}
					// The height moves linearly from -600 off the spawn height to the spawn height
					// over 3000. At 1500 the progress is 0.5, so y is lastSpawnPos.y - 300.
					this.pos.y = this.lastSpawnPos.y + (1f - introProgress) * YetiBoss.preIntroYOffset;
					if (introProgress >= 1f)
					{
						this.myYetiDean.StartJumpToBoss();
						this.SetState(YetiBoss.STATE_INTRO_WAIT);
					}
					break;
				}
			case YetiBoss.STATE_INTRO_WAIT:
				// Update does nothing in this state; calls such as SetPlungeIntro or DamageHit
				// change it from outside.
				break;
			case YetiBoss.STATE_PLUNGE_INTRO:
				if (this.currentStateTime > 1000f)
				{
					// The earlier stages' arms break out first; then the current stage's pair
					// breaks out and registers new hands with the under parts at those arms'
					// positions. In stage 2, arms 0 and 1 break out, then arms 2 and 3 break out
					// and add hands.
					for (int i = 0; i < 2 * (this.attackStage - 1); i++)
					{
						if (this.armsList[i] != null)
						{
							this.armsList[i].SetBreakOut();
						}
					}
					for (int j = 0; j < 2; j++)
					{
						int armIndex = j + 2 * (this.attackStage - 1);
						if (this.armsList[armIndex] != null)
						{
							this.armsList[armIndex].SetBreakOut();
							this.myUnderParts.AddNewHand(this.armsList[armIndex].pos);
						}
					}
					this.SetState(YetiBoss.STATE_HANDS_INTRO);
				}
				break;
			case YetiBoss.STATE_HANDS_INTRO:
				if (this.currentStateTime > 1000f)
				{
					this.SetState(BallObj.STATE_IDLE);
					MidGame.staticMidGame.SetPlayerInvincibility(1000f);
				}
				break;
			case YetiBoss.STATE_YETI_DAMAGE_HIT:
				this.FocusOnBoss();
				// The outcome waits for the hit cooldown. Starting from 9 health and 3 sub-health,
				// the hits go to 8/2 and 7/1, then the third calls NextStage for 6/3 in stage 2.
				// The sixth hit reaches stage 3 at 3/3, the eighth leaves 1/1, and the ninth hit
				// starts dying instead of removing the last point.
				if (this.hitCooldown.isReady())
				{
					if (this.health == 1)
					{
						this.SetState(PillBugBase.STATE_DYING);
					}
					else if (this.subHealth > 1)
					{
						this.subHealth--;
						this.health--;
						this.SetState(BallObj.STATE_IDLE);
					}
					else
					{
						this.NextStage();
						this.myYetiDean.NextStageDamageHit();
						this.SetState(YetiBoss.STATE_INTRO_WAIT);
					}
				}
				break;
			case YetiBoss.STATE_CAMERA_START:
				MidGame.mouseDrawCursorReset = false;
				{
					// The camera moves from cameraStartPos toward a point 200 along y from the
					// boss over 1500, then NextStage consumes a hit and the stage change begins.
					float cameraProgress = this.currentStateTime / YetiBoss.cameraStartPauseTime;
					this.cameraPos.x = MathHelp.Lerp(this.cameraStartPos.x, this.pos.x, cameraProgress);
					this.cameraPos.y = MathHelp.Lerp(this.cameraStartPos.y, this.pos.y + YetiBoss.cameraYOfs, cameraProgress);
					PigGameBase.camera2D.FollowPos(this.cameraPos, MidGame.CurrentLevel().levelExtentsMin, MidGame.CurrentLevel().levelExtentsMax);
				}
				if (this.currentStateTime > YetiBoss.cameraStartPauseTime)
				{
					this.NextStage();
					this.SetState(PillBugBase.STATE_ATTACK_STAGE_CHANGE_PRE);
				}
				break;
			case PillBugBase.STATE_ATTACK_STAGE_CHANGE_PRE:
				// Stage 2 also zooms the camera to 1.25 each frame. Both branches move on after
				// roughly 1000, and the next state after about 2000.
				if (this.attackStage == 2)
				{
					PigGameBase.camera2D.ZoomTargetThisFrame(YetiBoss.closeCameraZoom);
					if (this.currentStateTime >= 1000f)
					{
						this.SetState(PillBugBase.STATE_ATTACK_STAGE_CHANGE);
					}
				}
				else if (this.currentStateTime > 1000f)
				{
					this.SetState(PillBugBase.STATE_ATTACK_STAGE_CHANGE);
				}
				break;
			case PillBugBase.STATE_ATTACK_STAGE_CHANGE:
				if (this.attackStage == 2)
				{
					if (this.currentStateTime > 2000f)
					{
						this.SetState(YetiBoss.STATE_CAMERA_END);
					}
				}
				else if (this.currentStateTime > 2000f)
				{
					this.SetState(YetiBoss.STATE_CAMERA_END);
				}
				break;
			case YetiBoss.STATE_CAMERA_END:
				MidGame.mouseDrawCursorReset = false;
				if (this.currentStateTime > YetiBoss.cameraEndPauseTime)
				{
					MidGame.CurrentPlayer().EndCameraWait();
					MidGame.staticMidGame.SetPlayerInvincibility(1000f);
					this.SetState(BallObj.STATE_IDLE);
				}
				break;
			case PillBugBase.STATE_DYING:
				// Players stay invincible while the boss dies. Each dyingTimer tick, every 250,
				// alternates between an explosion at a random offset of size 128 around the boss
				// and the death of the first live arm. The tick that finds no live arm either
				// deletes the boss, if the companion already lies dead, or starts the companion's
				// fall.
				MidGame.staticMidGame.SetPlayerInvincibility(700f);
				this.dyingTimer.update(step);
				if (this.dyingTimer.isReady())
				{
					this.dyingTimer.reset();
					this.dyingBombCenter = !this.dyingBombCenter;
					if (this.dyingBombCenter)
					{
						MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 128f);
						PigGameObj.scrapVec1.add(this.pos);
						ExplosionBig.LaunchObj(this, PigGameObj.scrapVec1);
					}
					else
					{
						bool armFound = false;
						for (int k = 0; k < this.armsList.Length; k++)
						{
							if (this.armsList[k] != null && !this.armsList[k].Deleted())
							{
								this.armsList[k].BossTriggerMeDead();
								armFound = true;
								break;
							}
						}
						if (!armFound)
						{
							this.allArmsDead = true;
							if (this.myYetiDean.IsDeadOnGround())
							{
								this.SetDeleted();
							}
							else
							{
								this.myYetiDean.StartFallDie();
							}
						}
					}
				}
				break;
			}
			if (this.myUnderParts != null)
			{
				// The under parts follow the boss at -100 in y and copy its angle and scale.
				this.myUnderParts.pos.set(this.pos);
				this.myUnderParts.pos.y = this.myUnderParts.pos.y + YetiBoss.underPartsOffsetY;
				this.myUnderParts.angle = this.angle;
				this.myUnderParts.Scale(this.scale);
			}
			// Speed is capped at suckInSpeedMax while the direction is kept.
			if (speed > this.suckInSpeedMax)
			{
				speed = this.suckInSpeedMax;
				this.vel.normalize();
				this.vel.multiply(speed);
			}
		}
		// The collision rectangle is rebuilt every frame, in the editor too, so it tracks moves
		// made by the states above.
		this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtentsNoAngle();
		PigGameBase.debugDraw.DrawRect(this.collRect.min, this.collRect.max, 1f, 1f, 1f);
		// CheckPlayerDamage sets this counter to 5, and each frame counts it down.
		this.playerWasDamaged--;
	}

	public override void SparksShower(Vec2 aimVec, Vec2 startPos)
	{
		this.sparkVec.set(aimVec);
		MathHelp.RotateVector(this.sparkVec, 1.5707964f);
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(startPos);
		FxInfoPack.staticPack.speedAdd = 0.8f;
		FxInfoPack.staticPack.speedMin = 0.05f;
		FxInfoPack.staticPack.launchAngleRange = 60f;
		FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees(MathHelp.VectorToAng(this.sparkVec));
		FxInfoPack.staticPack.launchAngleIsVel = true;
		FxInfoPack.staticPack.newIdleAnimIndex = FxLongSparks.ANIMS_SPARK_IDLE;
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.randomizeFrame = true;
		FxInfoPack.staticPack.startScale = this.scale.x;
		FxInfoPack.staticPack.spinSpeedAdd = 0f;
		FxInfoPack.staticPack.spinSpeedMin = 0f;
		FxInfoPack.staticPack.endScale = this.scale.x;
		FxInfoPack.staticPack.lifetime = 1000f;
		FxLongSparks.LaunchGroupSpread(6);
	}

	protected void DrawAttach(bool drawShadow, BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle)
	{
		this.DrawAttachPrep(drawPart, drawSprite, usePartAngle);
		if (drawShadow)
		{
			this.DrawAttachShadow(drawPart, drawSprite, usePartAngle);
		}
		this.DrawAttach(drawPart, drawSprite, usePartAngle);
	}

	protected void DrawAttach(bool drawShadow, BossPart drawPart, SpriteAnim drawSprite)
	{
		this.DrawAttachPrep(drawPart, drawSprite, false);
		if (drawShadow)
		{
			this.DrawAttachShadow(drawPart, drawSprite, false);
		}
		this.DrawAttach(drawPart, drawSprite, false);
	}

	protected void DrawAttachPair(BossPart drawPartRight, BossPart drawPartLeft, SpriteAnim drawSprite, bool drawShadow)
	{
		this.DrawAttachPrep(drawPartLeft, drawSprite, false);
		YetiBoss.lastDrawPosLeft.set(YetiBoss.lastDrawPos);
		YetiBoss.lastDrawScaleLeft.set(YetiBoss.lastDrawScale);
		this.lastDrawAngleLeft = this.lastDrawAngle;
		this.DrawAttachPrep(drawPartRight, drawSprite, false);
		YetiBoss.lastDrawPosRight.set(YetiBoss.lastDrawPos);
		YetiBoss.lastDrawScaleRight.set(YetiBoss.lastDrawScale);
		this.lastDrawAngleRight = this.lastDrawAngle;
		if (drawShadow)
		{
			this.DrawAttachShadow(drawPartRight, drawSprite, false);
			YetiBoss.lastDrawPos.set(YetiBoss.lastDrawPosLeft);
			YetiBoss.lastDrawScale.set(YetiBoss.lastDrawScaleLeft);
			this.lastDrawAngle = this.lastDrawAngleLeft;
			this.DrawAttachShadow(drawPartLeft, drawSprite, false);
		}
		YetiBoss.lastDrawPos.set(YetiBoss.lastDrawPosRight);
		YetiBoss.lastDrawScale.set(YetiBoss.lastDrawScaleRight);
		this.lastDrawAngle = this.lastDrawAngleRight;
		this.DrawAttach(drawPartRight, drawSprite, false);
		YetiBoss.lastDrawPos.set(YetiBoss.lastDrawPosLeft);
		YetiBoss.lastDrawScale.set(YetiBoss.lastDrawScaleLeft);
		this.lastDrawAngle = this.lastDrawAngleLeft;
		this.DrawAttach(drawPartLeft, drawSprite, false);
	}

	protected void DrawAttachPrep(BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle)
	{
		PigGameObj.scrapDrawVec1.set(drawPart.posOffset.x, drawPart.posOffset.y);
		PigGameObj.scrapDrawVec1.multiply(this.scale);
		// The sprite angle is the boss angle plus the part angle; usePartAngle makes it the part
		// angle alone, while the offset still turns with the boss.
		float drawAngle = this.angle + drawPart.angle;
		if (usePartAngle)
		{
			drawAngle = drawPart.angle;
		}
		MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(this.angle));
		PigGameObj.scrapDrawVec1.add(this.pos);
		if (drawPart.animScaleX != 0f || drawPart.animScaleY != 0f)
		{
			float x = drawPart.animScaleX * Mathf.Sin(drawPart.animTimeX * drawPart.animSpeedX) + this.scale.x;
			float y = drawPart.animScaleY * Mathf.Sin(drawPart.animTimeY * drawPart.animSpeedY) + this.scale.y;
			PigGameObj.scrapDrawVec2.set(x, y);
		}
		else
		{
			PigGameObj.scrapDrawVec2.set(this.scale);
		}
		drawPart.lastDrawPos.set(PigGameObj.scrapDrawVec1);
		PigGameObj.scrapDrawVec2.y *= drawPart.animFlipX;
		PigGameObj.scrapDrawVec2.y *= drawPart.animFlipY;
		YetiBoss.lastDrawPos.set(PigGameObj.scrapDrawVec1);
		YetiBoss.lastDrawScale.set(PigGameObj.scrapDrawVec2);
		this.lastDrawAngle = drawAngle;
	}

	private void DrawAttach(BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle)
	{
		if (!drawPart.usesOrigin)
		{
			PigGameObj.scrapDrawVec3.set(YetiBoss.lastDrawPos);
			PigGameObj.scrapDrawVec3.add(this.scrapDrawFinalOfs);
			drawSprite.Draw(PigGameObj.scrapDrawVec3, this.lastDrawAngle, this.origin, YetiBoss.lastDrawScale, this.color, 0);
			return;
		}
		PigGameObj.scrapDrawVec3.set(YetiBoss.lastDrawPos);
		PigGameObj.scrapDrawVec3.add(this.scrapDrawFinalOfs);
		drawSprite.Draw(PigGameObj.scrapDrawVec3, this.lastDrawAngle, drawPart.origin, YetiBoss.lastDrawScale, this.color, 0);
	}

	protected void DrawAttachShadow(BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle)
	{
		if (!drawPart.usesOrigin)
		{
			PigGameObj.scrapVec1.set(YetiBoss.lastDrawPos);
			PigGameObj.scrapVec1.add(PigGameObj.shadowOfsExtraHigh);
			drawSprite.Draw(PigGameObj.scrapVec1, this.lastDrawAngle, this.origin, YetiBoss.lastDrawScale, 0f, 0f, 0f, PigGameObj.shadowAlpha, 0);
			return;
		}
		PigGameObj.scrapVec1.set(YetiBoss.lastDrawPos);
		PigGameObj.scrapVec1.add(PigGameObj.shadowOfsExtraHigh);
		drawSprite.Draw(PigGameObj.scrapVec1, this.lastDrawAngle, drawPart.origin, YetiBoss.lastDrawScale, 0f, 0f, 0f, PigGameObj.shadowAlpha, 0);
	}

	private void DrawSkull()
	{
		base.Scale(this.skullScale);
		this.scrapDrawFinalOfs.set(this.skullOfs);
		if (this.skullState == YetiBoss.SKULL_STATE_DOWN)
		{
			this.DrawAttachPair(this.partSkullRight, this.partSkullLeft, this.skullAnimDown, false);
		}
		else if (this.skullState == YetiBoss.SKULL_STATE_UP)
		{
			this.DrawAttachPair(this.partSkullRight, this.partSkullLeft, this.skullAnimUp, false);
		}
		else if (this.skullState == YetiBoss.SKULL_STATE_MOVE_UP || this.skullState == YetiBoss.SKULL_STATE_MOVE_DOWN)
		{
			if (this.skullScale.x > 0f)
			{
				this.DrawAttachPair(this.partSkullRight, this.partSkullLeft, this.skullAnimUp, false);
			}
			else
			{
				this.DrawAttachPair(this.partSkullRight, this.partSkullLeft, this.skullAnimDown, false);
			}
		}
		this.scrapDrawFinalOfs.set(0f, 0f);
		base.Scale(YetiBoss.defaultScale);
	}

	public override void Draw()
	{
		// Draws once until drawComplete is reset. The angle, colour, alpha and position are saved
		// first; oldPos is reused here to hold the position without the sink offset.
		if (!this.drawComplete)
		{
			float savedAngle = this.angle;
			this.oldPos.set(this.pos);
			float savedGreen = this.Green();
			float savedBlue = this.Blue();
			float savedAlpha = this.Alpha();
			this.pos.add(this.sunkOfCur);
			this.Alpha(this.sinkingAlpha);
			// The shoulders and the back of the head always come first. A raised skull is drawn
			// next, so it sits behind the head. A lowered skull, or one past the midpoint while
			// moving down, is drawn after the head and eye backs, so it covers them.
			this.DrawAttachPair(this.partShoulderRight, this.partShoulderLeft, this.shouldersAnim, false);
			this.DrawAttachPair(this.partHeadRight, this.partHeadLeft, this.headAnimBack, true);
			bool skullDrawn = false;
			if (this.skullState == YetiBoss.SKULL_STATE_UP)
			{
				this.DrawSkull();
				skullDrawn = true;
			}
			bool deanDrawn = false;
			if (this.skullState == YetiBoss.SKULL_STATE_DOWN || (this.skullState == YetiBoss.SKULL_STATE_MOVE_DOWN && this.skullScale.x <= 0f))
			{
				this.DrawAttachPair(this.partHeadRight, this.partHeadLeft, this.headAnim, true);
				this.DrawAttachPair(this.partEyeballBackRight, this.partEyeballBackLeft, this.eyeBallBackAnim, false);
				this.DrawSkull();
			}
			else
			{
				// The companion may be drawn before the head here, so that the head covers it.
				if (this.myYetiDean.DrawInsideBrains())
				{
					this.myYetiDean.ForceDraw();
					deanDrawn = true;
				}
				this.DrawAttachPair(this.partHeadRight, this.partHeadLeft, this.headAnim, true);
				this.DrawAttachPair(this.partEyeballBackRight, this.partEyeballBackLeft, this.eyeBallBackAnim, false);
				if (!skullDrawn)
				{
					this.DrawSkull();
					skullDrawn = true;
				}
			}
			if (this.eyeTargetObj != null)
			{
				// Each pupil is pushed up to 9 from its eye toward the target, with y squashed to
				// 60%. For a target straight along +x, the right pupil offset is (9, 0) + (-16,
				// 22) = (-7, 22). Turning that offset by -angle cancels the +angle turn in
				// DrawAttachPrep, so the pupils point along the world direction to the target. The
				// left eye mirrors x, using (16, 22).
				float pupilTravel = 9f;
				float pupilYSquash = 0.6f;
				PigGameObj.scrapVec1.set(this.eyeballOffset);
				PigGameObj.scrapVec1.multiply(YetiBoss.defaultScale);
				PigGameObj.scrapVec1.add(this.pos);
				PigGameObj.scrapVec1.subtract(this.eyeTargetObj.pos);
				PigGameObj.scrapVec1.negate();
				PigGameObj.scrapVec1.normalize();
				PigGameObj.scrapVec1.multiply(pupilTravel);
				PigGameObj.scrapVec1.y *= pupilYSquash;
				this.partEyeballRight.posOffset.set(PigGameObj.scrapVec1);
				this.partEyeballRight.posOffset.add(this.eyeballOffset);
				MathHelp.RotateVector(this.partEyeballRight.posOffset, 0.017453292f * -this.angle);
				PigGameObj.scrapVec1.set(-this.eyeballOffset.x, this.eyeballOffset.y);
				PigGameObj.scrapVec1.multiply(YetiBoss.defaultScale);
				PigGameObj.scrapVec1.add(this.pos);
				PigGameObj.scrapVec1.subtract(this.eyeTargetObj.pos);
				PigGameObj.scrapVec1.negate();
				PigGameObj.scrapVec1.normalize();
				PigGameObj.scrapVec1.multiply(pupilTravel);
				PigGameObj.scrapVec1.y *= pupilYSquash;
				this.partEyeballLeft.posOffset.set(PigGameObj.scrapVec1);
				this.partEyeballLeft.posOffset.add(-this.eyeballOffset.x, this.eyeballOffset.y);
				MathHelp.RotateVector(this.partEyeballLeft.posOffset, 0.017453292f * -this.angle);
				this.DrawAttachPair(this.partEyeballRight, this.partEyeballLeft, this.rightEyeAnim, false);
				this.DrawAttachPair(this.partFaceRight, this.partFaceLeft, this.faceAnim, false);
			}
			// YetiDean is drawn at most once per frame. deanDrawn records whether it was already drawn
			// inside the head.
			if (!deanDrawn && this.myYetiDean != null)
			{
				this.myYetiDean.ForceDraw();
				deanDrawn = true;
			}
			if (this.shakeSize > 0f)
			{
				this.pos.add(this.shakePos);
			}
			if (!this.hitCooldown.isReady() && this.canDrawRed)
			{
				this.Green(this.redColor);
				this.Blue(this.redColor);
			}
			// Restores the colour, alpha, position and angle so that the drawing offsets do not
			// carry into Update or collision.
			this.Green(savedGreen);
			this.Blue(savedBlue);
			this.Alpha(savedAlpha);
			this.pos.set(this.oldPos);
			this.angle = savedAngle;
			this.drawComplete = true;
		}
	}

	private void CheckPlayerDamage()
	{
		if (MidGame.AnyPlayerHurt())
		{
			this.playerWasDamaged = 5;
		}
	}

	public override void DrawShadow()
	{
	}

	/// <summary>
	/// These are indices into anims and spriteAnimShared. ANIMS_MAX gives the array length of 16.
	/// </summary>
	private const int ANIMS_HEAD_IDLE = 0;

	private const int ANIMS_EYE_OPEN = 1;

	private const int ANIMS_EYE_CLOSED = 2;

	private const int ANIMS_FACE_IDLE = 3;

	private const int ANIMS_FACE_SQUIRM = 4;

	private const int ANIMS_FACE_ANGRY = 5;

	private const int ANIMS_FACE_CORKED = 6;

	private const int ANIMS_FACE_CORKED_PRE_BARF = 7;

	private const int ANIMS_FACE_PRE_BARF = 8;

	private const int ANIMS_FACE_BARFING = 9;

	private const int ANIMS_SHOULDERS = 10;

	private const int ANIMS_EYEBALL = 11;

	private const int ANIMS_EYEBALL_BACK = 12;

	private const int ANIMS_SKULL_DOWN = 13;

	private const int ANIMS_SKULL_UP = 14;

	private const int ANIMS_HEAD_IDLE_BACK = 15;

	private const int ANIMS_MAX = 16;

	private SpriteAnim headAnim;

	private SpriteAnim headAnimBack;

	private SpriteAnim faceAnim;

	private SpriteAnim leftEyeAnim;

	private SpriteAnim rightEyeAnim;

	private SpriteAnim eyeBallBackAnim;

	private SpriteAnim skullAnimDown;

	private SpriteAnim skullAnimUp;

	private float skullStateTime;

	/// <summary>
	/// Holds one of the four SKULL_STATE values below; only SetSkullState writes it.
	/// </summary>
	private int skullState;

	private const int SKULL_STATE_DOWN = 0;

	private const int SKULL_STATE_MOVE_UP = 1;

	private const int SKULL_STATE_UP = 2;

	private const int SKULL_STATE_MOVE_DOWN = 3;

	private SpriteAnim shouldersAnim;

	private bool watchedBomb;

	private bool allArmsDead;

	private static float defaultScale = 2f;

	private const int STAGE_ONE = 1;

	private const int STAGE_TWO = 2;

	private const int STAGE_THREE = 3;

	/// <summary>
	/// attackStage runs from 1 upward; stage s owns arms 2(s-1) and 2(s-1)+1.
	/// </summary>
	public int attackStage;

	/// <summary>
	/// health is the total number of hits left across all stages, while subHealth is the hits left
	/// in the current stage.
	/// </summary>
	public int health;

	private int subHealth;

	public const int YETI_BOSS_SUB_HEALTH = 3;

	public const int ARMS_LIST_MAX = 6;

	/// <summary>
	/// handIndex is the next free armsList slot that GetNewHand will fill.
	/// </summary>
	private int handIndex;

	public YetiDean myYetiDean;

	public YetiBossUnder myUnderParts;

	public Vec2[] armPos;

	public float[] armAngle;

	private static float introMoveTime = 3000f;

	private static float preIntroYOffset = -600f;

	public int lastArmsOffset;

	public float baseArmAngle;

	private int playerWasDamaged;

	public const int STATE_INTRO_MOVE = 315;

	public const int STATE_INTRO_WAIT = 316;

	public const int STATE_YETI_DAMAGE_HIT = 317;

	public const int STATE_CAMERA_START = 318;

	public const int STATE_CAMERA_END = 319;

	public const int STATE_PLUNGE_INTRO = 330;

	public const int STATE_HANDS_INTRO = 335;

	private static float underPartsOffsetY = -100f;

	private BombBall workingBomb;

	private float totalTime;

	private bool shakeSide;

	private bool canDrawRed;

	protected float lastDrawAngle;

	protected float lastDrawAngleLeft;

	protected float lastDrawAngleRight;

	private static float octoShadowAlpha = 0.1f;

	/// <summary>
	/// staticThis is set by Launch and cleared by SetDeleted, so it refers to the last boss
	/// launched.
	/// </summary>
	public static YetiBoss staticThis;

	private bool dyingBombCenter;

	public const int objMax = 6;

	/// <summary>
	/// objList points at whichever pool was used last.
	/// </summary>
	public static YetiBoss[] objList;

	private static YetiBoss[] objListGame;

	private static YetiBoss[] objListEditor;

	private static SpriteSheet spriteSheet = null;

	private static SpriteAnimShared[] spriteAnimShared = null;

	private long talkingSoundId;

	private PigGameObj eyeTargetObj;

	public float playSpeed = 0.4f;

	/// <summary>
	/// skullOfs is the skull's offset, applied after rotation during DrawSkull.
	/// </summary>
	private Vec2 skullOfs = new Vec2(0f, -210f);

	private Vec2 skullScale = new Vec2(YetiBoss.defaultScale);

	private Vec2 scrapDrawFinalOfs = new Vec2(0f);

	private float skullMoveTime = 450f;

	private Vec2 headOfs = new Vec2(0f, 0f);

	private float mouthScale = 0.7f;

	private Vec2 sunkOfCur = new Vec2(0f);

	private Vec2 sunkOfMax = new Vec2(0f, 64f);

	private float armOfsTime = 3f;

	private float underArmAnimTime;

	private float underArmAnimSpeed = 0.006f;

	private float extraHeadAnimTime;

	private float extraHeadAnimSpeed = 0.006f;

	private float headAnimScale = 0.1f;

	/// <summary>
	/// sinkingAlpha is the alpha used for the whole body in Draw; a damage hit resets it to 1.
	/// </summary>
	private float sinkingAlpha = 1f;

	private float redColor = 1f;

	private float[] underArmOffsetAngle = new float[]
	{
		30f,
		50f,
		80f,
		120f,
		330f,
		310f,
		280f,
		240f
	};

	private float armExtendMod = 1.05f;

	private Vec2 leftEyeOffset = new Vec2(25f, -35f);

	private Vec2 rightEyeOffset = new Vec2(25f, 35f);

	private Vec2 mouthOffset = new Vec2(60f, 0f);

	/// <summary>
	/// dyingTimer sets the 250 interval between alternating dying ticks.
	/// </summary>
	private DelayTimer dyingTimer = new DelayTimer(250f);

	private DelayTimer blinkTimer = new DelayTimer(500f);

	private float spinSpeed = -0.3f;

	private float decelMag = 0.0005f;

	private Vec2 pushVec = new Vec2();

	private Vec2 targetPos2 = new Vec2();

	/// <summary>
	/// hitCooldown blocks the damage reaction from resolving, and drives the red tint, until its
	/// 1000 has run.
	/// </summary>
	public DelayTimer hitCooldown = new DelayTimer(1000f);

	public YetiHand[] armsList = new YetiHand[6];

	public float firstArmDist = 544f;

	public float lastArmDist = 512f;

	public float armSpinOutwardsDist = 544f;

	public DelayTimer angryTimer = new DelayTimer(12000f);

	private static float acc = 0.0005f;

	private static float playerHitTime = 4000f;

	private float spinPrepTime = 2500f;

	private static float initialWaitTime = 2000f;

	private static float attackStageTime2 = 3000f;

	private static float attackStageTime3 = 3000f;

	private static float bandanaPreTime = 200f;

	private static float bandanaMoveTime = 1000f;

	private static float closePlayerDist = 550f;

	private Vec2 cameraPos = new Vec2();

	private Vec2 cameraStartPos = new Vec2();

	public DelayTimer bombShoveTimer = new DelayTimer(250f);

	public DelayTimer bombThrowTimer = new DelayTimer(5000f);

	private static float START_ARM_DIST = 256f;

	private static float MIN_ARM_DIST = 96f;

	private static float closeCameraZoom = 1.25f;

	private static float cameraStartPauseTime = 1500f;

	private static float cameraEndPauseTime = 1000f;

	private static float cameraYOfs = 200f;

	private float shakeSpeed = 0.06f;

	private float shakeSize = 24f;

	private Vec2 shakePos = new Vec2();

	private Vec2 oldPos = new Vec2();

	public Vec2 deanPos = new Vec2();

	/// <summary>
	/// deanOfs is added to pos each update to give deanPos.
	/// </summary>
	private Vec2 deanOfs = new Vec2(0f, -210f);

	private BossPart partHeadLeft = new BossPart(new Vec2(0f, 0f), 0f, 0.002f, 0.002f, 0.03f, 0.02f, -1f, 1f);

	private BossPart partHeadRight = new BossPart(new Vec2(0f, 0f), 0f, 0.002f, 0.002f, 0.03f, 0.02f, 1f, 1f);

	private BossPart partSkullLeft = new BossPart(new Vec2(0f, 0f), 0f, 0.002f, 0.002f, 0.03f, 0.02f, -1f, 1f);

	private BossPart partSkullRight = new BossPart(new Vec2(0f, 0f), 0f, 0.002f, 0.002f, 0.03f, 0.02f, 1f, 1f);

	private BossPart partEyeballBackLeft = new BossPart(new Vec2(22f, -16f), 0f, 0.004f, 0.004f, 0.05f, 0.03f, -1f, 1f);

	private BossPart partEyeballBackRight = new BossPart(new Vec2(22f, 16f), 0f, 0.004f, 0.004f, 0.05f, 0.03f, 1f, 1f);

	private BossPart partEyeballLeft = new BossPart(new Vec2(12f, -10f), 0f, 0.004f, 0.004f, 0.05f, 0.03f, -1f, 1f);

	private Vec2 eyeballOffset = new Vec2(-16f, 22f);

	private BossPart partEyeballRight = new BossPart(new Vec2(12f, 10f), 0f, 0.004f, 0.004f, 0.05f, 0.03f, 1f, 1f);

	private BossPart partFaceLeft = new BossPart(new Vec2(60f, 0f), 0f, 0.002f, 0.002f, 0.03f, 0.02f, -1f, 1f);

	private BossPart partFaceRight = new BossPart(new Vec2(60f, 0f), 0f, 0.002f, 0.002f, 0.03f, 0.02f, 1f, 1f);

	private BossPart partShoulderLeft = new BossPart(new Vec2(70f, 0f), 0f, 0.004f, 0.002f, 0.03f, 0.01f, -1f, 1f);

	private BossPart partShoulderRight = new BossPart(new Vec2(70f, 0f), 0f, 0.004f, 0.002f, 0.03f, 0.01f, 1f, 1f);

	/// <summary>
	/// These static scratch fields carry one part's placement from DrawAttachPrep to the draw
	/// calls. They are shared by every instance, so each placement must be used before the next
	/// prep overwrites it.
	/// </summary>
	protected static Vec2 lastDrawPos = new Vec2();

	protected static Vec2 lastDrawScale = new Vec2();

	protected static Vec2 lastDrawPosLeft = new Vec2();

	protected static Vec2 lastDrawScaleLeft = new Vec2();

	protected static Vec2 lastDrawPosRight = new Vec2();

	protected static Vec2 lastDrawScaleRight = new Vec2();
}
