/*
 * Runs a large, multi-part enemy that walks across the level one double-block step at a time, once
 * the nearest player has moved a set distance past it in the direction it faces, and turns around
 * after waiting near a level edge. Instances come from two fixed pools of eight, one for the game
 * and one for the editor, which StaticLoad fills and resets. LaunchObj takes a deleted slot that
 * the current level accepts, and Launch puts it into a setup-wait state. On the first gameplay
 * Update it spawns its mouth pieces and then alternates between idle and moving. Each update keeps
 * an attached wall collision block on its body. Draw builds the body from mirrored left/right
 * parts through DrawAttachPair, passing positions between calls in static scratch fields.
 */
using UnityEngine;

public sealed class Disposalligator : PillBugBase
{
	/// <summary>
	/// Sets the fixed tuning values once per instance. hitWidthSquared is 160 squared, which is
	/// 25600. The cellWidth and cellHeight set here are overwritten by LoadContent. Each
	/// construction also replaces the static spriteAnimShared array with a new six-slot array.
	/// </summary>
	public Disposalligator()
	{
		this.classType = 199;
		this.soundMaxDist = 2000f;
		this.soundFullVolume = 600f;
		this.soundFullVolumeMod = 0.8f;
		this.anims = new SpriteAnim[6];
		Disposalligator.spriteAnimShared = new SpriteAnimShared[6];
		this.cellWidth = 32;
		this.cellHeight = 32;
		this.hitWidthHalf = 160f;
		this.hitHeightHalf = 290f;
		this.worldType = 8;
		this.hitWidthSquared = this.hitWidthHalf * this.hitWidthHalf;
		this.suctionBallMag = 0f;
		this.attackDamageType = 260;
		this.flySpeed = 0.15f;
		this.collFlags = 0;
	}

	/// <summary>
	/// Runs the base state change first and then re-checks currentState. The extra idle setup below
	/// applies only when the resulting state is STATE_IDLE.
	/// </summary>
	public override void SetState(int newState)
	{
		base.SetState(newState);
		if (this.currentState != STATE_IDLE)
		{
			return;
		}
		// legAlt flips on every entry to idle, so the leg swing in the next step runs the other
		// way. It goes 40 to 10 degrees, then 10 to 40.
		this.legAlt = !this.legAlt;
		this.vel.set(0f, 0f);
		// The nearest player is picked again after each step. Idle wake-up checks compare against
		// this player.
		this.targetPlayer = MidGame.ClosestCurrentPlayer(this.pos);
	}

	/// <summary>
	/// Any previous loop is stopped first, so two loops never stack on one loopSoundId. Volume
	/// starts at zero and rises in UpdateMovingSound.
	/// </summary>
	private void StartMovingSound()
	{
		this.StopSound(this.loopSoundId);
		this.loopSoundId = PigGameObj.PlaySoundLooped(MidGame.DEMONMASK_MOVING_SOUND);
		this.loopSoundVolumeMax = 0f;
		this.UpdateMovingSound(0f);
	}

	/// <summary>
	/// Does nothing while loopSoundId is 0, which means no loop is playing. Otherwise it raises the
	/// volume by loopSoundVolumeSpeed per time unit, capped at 1. At 0.0005 the loop reaches full
	/// volume after 2000 time units. That level is then scaled by distance from the camera.
	/// </summary>
	private void UpdateMovingSound(float timestep)
	{
		if (this.loopSoundId == 0L)
		{
			return;
		}
		if (this.loopSoundVolumeMax < 1f)
		{
			this.loopSoundVolumeMax += timestep * this.loopSoundVolumeSpeed;
			if (this.loopSoundVolumeMax > 1f)
			{
				this.loopSoundVolumeMax = 1f;
			}
		}
		float volumeFromCamera = this.GetVolumeFromCamera(1000f, 300f);
		MidGame.soundManager.setSoundVolume(231, this.loopSoundId, this.loopSoundVolumeMax * volumeFromCamera);
	}

	/// <summary>
	/// Pausing stops the loop but leaves loopSoundId non-zero, so onUnPause can tell that a loop
	/// should be restarted.
	/// </summary>
	public override void onPause()
	{
		if (this.loopSoundId != 0L)
		{
			this.StopSound(this.loopSoundId);
		}
	}

	public override void onUnPause()
	{
		if (this.loopSoundId != 0L)
		{
			this.loopSoundId = PigGameObj.PlaySoundLooped(MidGame.DEMONMASK_MOVING_SOUND);
		}
	}

	/// <summary>
	/// Can be called more than once: the sprite sheet and both pools are built only on the first
	/// call. On every call, each pooled object in both pools goes through SetDeleted. That stops
	/// its sound, frees its collision block and marks its slot free for LaunchObj.
	/// </summary>
	public new static void StaticLoad()
	{
		bool sheetMissing = Disposalligator.spriteSheet == null;
		if (sheetMissing)
		{
			Disposalligator.spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		bool poolsMissing = Disposalligator.objListGame == null;
		if (poolsMissing)
		{
			Disposalligator.objListGame = new Disposalligator[8];
			for (int i = 0; i < Disposalligator.objListGame.Length; i++)
			{
				Disposalligator.objListGame[i] = new Disposalligator();
				Disposalligator.objListGame[i].LoadContent();
			}
			Disposalligator.objListEditor = new Disposalligator[8];
			for (int i = 0; i < Disposalligator.objListEditor.Length; i++)
			{
				Disposalligator.objListEditor[i] = new Disposalligator();
				Disposalligator.objListEditor[i].LoadContent();
			}
		}
		// objList is pointed at each pool in turn so the same loop can reset both. It ends on the
		// editor pool, and LaunchObj reassigns it before use.
		Disposalligator.objList = Disposalligator.objListGame;
		for (int i = 0; i < Disposalligator.objList.Length; i++)
		{
			Disposalligator.objList[i].SetDeleted();
		}
		Disposalligator.objList = Disposalligator.objListEditor;
		for (int i = 0; i < Disposalligator.objList.Length; i++)
		{
			Disposalligator.objList[i].SetDeleted();
		}
		DisposalligatorMouth.StaticLoad();
	}

	/// <summary>
	/// Builds six single-frame animations from fixed regions of the shared sheet. Each has its own
	/// cell size, so cellWidth and cellHeight are set before each one. They are left at the last
	/// size, 64 by 64.
	/// </summary>
	public override void LoadContent()
	{
		int animIndex = 0;
		this.cellWidth = 240;
		this.cellHeight = 272;
		this.anims[animIndex] = new SpriteAnim(Disposalligator.spriteAnimShared[animIndex], animIndex, true, Disposalligator.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(0, 1600), 1, this.animTimePerFrame);
		this.headAnim = this.anims[0];
		this.headAnim.PlayAnim(1f);
		animIndex = 4;
		this.cellWidth = 80;
		this.cellHeight = 160;
		this.anims[animIndex] = new SpriteAnim(Disposalligator.spriteAnimShared[animIndex], animIndex, true, Disposalligator.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(240, 1664), 1, this.animTimePerFrame);
		this.bellyAnim = this.anims[4];
		this.bellyAnim.PlayAnim(1f);
		animIndex = 1;
		this.cellWidth = 64;
		this.cellHeight = 32;
		this.anims[animIndex] = new SpriteAnim(Disposalligator.spriteAnimShared[animIndex], animIndex, true, Disposalligator.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(576, 1824), 1, this.animTimePerFrame);
		this.eyeAnim = this.anims[1];
		this.eyeAnim.PlayAnim(1f);
		animIndex = 5;
		this.cellWidth = 64;
		this.cellHeight = 32;
		this.anims[animIndex] = new SpriteAnim(Disposalligator.spriteAnimShared[animIndex], animIndex, true, Disposalligator.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(576, 1792), 1, this.animTimePerFrame);
		this.eyeAnimGlow = this.anims[5];
		this.eyeAnimGlow.PlayAnim(1f);
		animIndex = 2;
		this.cellWidth = 80;
		this.cellHeight = 64;
		this.anims[animIndex] = new SpriteAnim(Disposalligator.spriteAnimShared[animIndex], animIndex, true, Disposalligator.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(304, 1600), 1, this.animTimePerFrame);
		this.frontLegAnim = this.anims[2];
		this.frontLegAnim.PlayAnim(1f);
		animIndex = 3;
		this.cellWidth = 64;
		this.cellHeight = 64;
		this.anims[animIndex] = new SpriteAnim(Disposalligator.spriteAnimShared[animIndex], animIndex, true, Disposalligator.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(240, 1600), 1, this.animTimePerFrame);
		this.backLegAnim = this.anims[3];
		this.backLegAnim.PlayAnim(1f);
		// Leg parts pivot near one corner instead of the object's origin. Front legs use (0.1,
		// 0.1) and back legs use (0.9, 0.1), so rotating legAngle swings them from the hip.
		this.partFrontLegLeft.origin = new Vec2(0.1f, 0.1f);
		this.partFrontLegLeft.usesOrigin = true;
		this.partFrontLegRight.origin = new Vec2(0.1f, 0.1f);
		this.partFrontLegRight.usesOrigin = true;
		this.partBackLegLeft.origin = new Vec2(0.9f, 0.1f);
		this.partBackLegLeft.usesOrigin = true;
		this.partBackLegRight.origin = new Vec2(0.9f, 0.1f);
		this.partBackLegRight.usesOrigin = true;
		this.partBackLegLeft2.origin = new Vec2(0.9f, 0.1f);
		this.partBackLegLeft2.usesOrigin = true;
		this.partBackLegRight2.origin = new Vec2(0.9f, 0.1f);
		this.partBackLegRight2.usesOrigin = true;
		this.partBackLegLeft3.origin = new Vec2(0.9f, 0.1f);
		this.partBackLegLeft3.usesOrigin = true;
		this.partBackLegRight3.origin = new Vec2(0.9f, 0.1f);
		this.partBackLegRight3.usesOrigin = true;
		this.partBackLegLeft4.origin = new Vec2(0.9f, 0.1f);
		this.partBackLegLeft4.usesOrigin = true;
		this.partBackLegRight4.origin = new Vec2(0.9f, 0.1f);
		this.partBackLegRight4.usesOrigin = true;
		this.PlayAnim(0, this.playSpeed);
		// This default position is only a placeholder until Launch sets the real spawn position.
		this.pos.x = 600f;
		this.pos.y = 600f;
		// Origin (0.5, 0) is used by DrawAttach for parts that do not set usesOrigin.
		this.origin.set(0.5f, 0f);
	}

	/// <summary>
	/// Picks the editor or game pool to match the current mode. It returns the first slot that is
	/// deleted and is accepted by the level's GetNewPillBugObj. If all eight are in use or refused,
	/// it returns null and nothing is spawned.
	/// </summary>
	public new static Disposalligator LaunchObj(Vec2 newSpawnPos)
	{
		if (PigGameBase.editorActive)
		{
			Disposalligator.objList = Disposalligator.objListEditor;
		}
		else
		{
			Disposalligator.objList = Disposalligator.objListGame;
		}
		for (int i = 0; i < Disposalligator.objList.Length; i++)
		{
			// The && short-circuits, so GetNewPillBugObj is only asked about slots that are
			// already deleted.
			bool slotFree = Disposalligator.objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(Disposalligator.objList[i]) >= 0;
			if (slotFree)
			{
				Disposalligator.objList[i].Launch(newSpawnPos);
				return Disposalligator.objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Level-file spawning always uses the game pool. LoadLevelData reads the slot's fields,
	/// including pos, from the scanner before Launch, so Launch re-applies the position that was
	/// loaded.
	/// </summary>
	public new static Disposalligator LaunchObj(global::System.IO.StringReader scanner, bool verbose)
	{
		Disposalligator.objList = Disposalligator.objListGame;
		for (int i = 0; i < Disposalligator.objList.Length; i++)
		{
			bool slotFree = Disposalligator.objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(Disposalligator.objList[i]) >= 0;
			if (slotFree)
			{
				Disposalligator.objList[i].LoadLevelData(scanner, verbose);
				Disposalligator.objList[i].Launch(Disposalligator.objList[i].pos);
				return Disposalligator.objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Resets a pooled instance for reuse. It clears flags left from its previous life and starts
	/// in STATE_SETUP_WAIT, so the mouth pieces are spawned by the first gameplay Update and not
	/// here.
	/// </summary>
	public void Launch(Vec2 newPos)
	{
		this.specialAttribute = 20;
		this.Spawn();
		this.scale.set(Disposalligator.defaultScale);
		this.partType = -1;
		this.pos.set(newPos);
		this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		this.stuckInsideSameCount = 0;
		this.hadPlayerCollision = false;
		// Clearing the id means no loop is treated as playing, so pause, unpause and delete leave
		// sound alone until a loop is started.
		this.loopSoundId = 0L;
		this.playerTriggeredMe = false;
		this.CollOn(true);
		this.vel.set(0f);
		this.SetState(STATE_SETUP_WAIT);
		this.kh.set(this.pos);
		this.lastSpawnPos.set(this.pos);
		this.oldVel.set(this.vel);
		this.SetForceDrawAlways();
		// The wall collision block exists only in gameplay. Update touches myCollBlock only when
		// the editor is inactive, which matches this rule.
		bool notEditor = !PigGameBase.editorActive;
		if (notEditor)
		{
			this.myCollBlock = WallCollisionBlockAttach.LaunchObj(this.pos, 0f);
			this.myCollBlock.ownerObj = this;
		}
	}

	/// <summary>
	/// Builds a multi-frame animation from a start frame. It stores the result's shared data back
	/// into the static table under the same index.
	/// </summary>
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		this.anims[newAnimIndex] = new SpriteAnim(Disposalligator.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, Disposalligator.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
		Disposalligator.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}

	/// <summary>
	/// Returning false means the pig never eats this object.
	/// </summary>
	public override bool EatenByPig(Player newEaterPlayer)
	{
		return false;
	}

	/// <summary>
	/// Reacts only to damage carrying flag 32. It enters STATE_PLAYER_HIT once and ignores repeat
	/// hits while already in it, and reports true as handled. Update's state switch has no case for
	/// that state, so stepping stops there. Any other damage returns false.
	/// </summary>
	public override bool DamageHit(DamageInfo damageInfo)
	{
		bool smashDamage = damageInfo.HasDamage(32);
		if (smashDamage)
		{
			bool needsStateChange = this.currentState != STATE_PLAYER_HIT;
			if (needsStateChange)
			{
				this.SetState(STATE_PLAYER_HIT);
			}
			return true;
		}
		return false;
	}

	public override void OtherPillbugHit(PillBugBase otherPillbug)
	{
	}

	public override void HitWallBounce(CollHit collHit)
	{
	}

	/// <summary>
	/// Both this and CanCheckPlayerColl return false, so no direct player collision check runs for
	/// this object.
	/// </summary>
	public override bool HitPlayerCheck(Player player)
	{
		return false;
	}

	/// <summary>
	/// Frees everything this instance owns: its looping sound and its attached collision block. The
	/// block reference is cleared so a later delete does not free it twice. The state is then set
	/// to STATE_DELETED.
	/// </summary>
	public override void SetDeleted()
	{
		base.SetDeleted();
		bool soundPlaying = this.loopSoundId != 0L;
		if (soundPlaying)
		{
			this.StopSound(this.loopSoundId);
		}
		bool hasCollBlock = this.myCollBlock != null;
		if (hasCollBlock)
		{
			this.myCollBlock.SetDeleted();
			this.myCollBlock = null;
		}
		this.SetState(STATE_DELETED);
	}

	/// <summary>
	/// Hits every player that has collision on, is not deleted, and is within 48 units of this
	/// object's position. Each one takes 1 point of type 4 damage aimed upward. The shared static
	/// DamageInfo is cleared before it is filled, so fields from earlier uses do not carry over.
	/// </summary>
	public void AttackPlayerDirect()
	{
		Player[] players = MidGame.staticMidGame.playerListAll;
		int playerCount = MidGame.staticMidGame.playerListAll.Length;
		for (int i = 0; i < playerCount; i++)
		{
			Player player = players[i];
			bool inReach = player != null && player.CollOn() && !player.Deleted() && player.pos.distance(this.pos) < Disposalligator.attackTargetRadiusSmall;
			if (inReach)
			{
				CollHelp.finalCollHit.Reset();
				DamageInfo.staticDamage.Clear();
				DamageInfo.staticDamage.instigator = this;
				DamageInfo.staticDamage.attackDir.set(0f, -1f);
				DamageInfo.staticDamage.damageAmount = 1;
				DamageInfo.staticDamage.damageType = 4;
				player.DamageHit(DamageInfo.staticDamage);
			}
		}
	}

	public override void WallTestAll(PigGameObj[] wallList, int wallListCurr)
	{
	}

	/// <summary>
	/// Probes five points along x at offsets -96, -48, 0, 48 and 96 from pos, because sampleOfsX
	/// starts at -2 × 48 and rises by 48. Any wall object found at a point takes type-32 damage
	/// aimed upward from this object.
	/// </summary>
	private void SmashUpdateAttack()
	{
		int sampleCount = 5;
		float sampleStep = 48f;
		float sampleOfsX = -2f * sampleStep;
		for (int i = 0; i < sampleCount; i++)
		{
			PigGameObj.lineEndPos.set(this.pos);
			PigGameObj.lineEndPos.x = PigGameObj.lineEndPos.x + sampleOfsX;
			PigGameObj.lineStartPos.set(PigGameObj.lineEndPos);
			PigGameObj pigGameObj = MidGame.CurrentLevel().LineHitWallObjs4(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1, -1, -1, -1);
			bool wallFound = pigGameObj != null;
			if (wallFound)
			{
				DamageInfo.staticDamage.Set(this, this);
				DamageInfo.staticDamage.attackDir.set(0f, -1f);
				DamageInfo.staticDamage.attackPos.set(this.pos);
				DamageInfo.staticDamage.damageType = 32;
				pigGameObj.DamageHit(DamageInfo.staticDamage);
			}
			PigGameObj.lineEndPos.set(this.pos);
			PigGameObj.lineEndPos.x = PigGameObj.lineEndPos.x + sampleOfsX;
			PigGameObj.lineStartPos.set(PigGameObj.lineEndPos);
			pigGameObj = MidGame.CurrentLevel().LineHitWallObjs4(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1, -1, -1, -1);
			bool wallFoundAgain = pigGameObj != null;
			if (wallFoundAgain)
			{
				DamageInfo.staticDamage.Set(this, this);
				DamageInfo.staticDamage.attackDir.set(0f, -1f);
				DamageInfo.staticDamage.attackPos.set(this.pos);
				DamageInfo.staticDamage.damageType = 32;
				pigGameObj.DamageHit(DamageInfo.staticDamage);
			}
			sampleOfsX += sampleStep;
		}
	}

	/// <summary>
	/// Returns 1 when not stepping. During a step it falls linearly from 1 toward 0 over
	/// movingTime. For example, halfway through the step it returns 1 − 0.5 = 0.5.
	/// </summary>
	public float OpenMouthState()
	{
		bool notStepping = this.currentState != STATE_MOVING;
		float result;
		if (notStepping)
		{
			result = 1f;
		}
		else
		{
			result = 1f - this.currentStateTime / this.movingTime;
		}
		return result;
	}

	/// <summary>
	/// step is the frame step scaled by lm. Timers and position advance every frame, but
	/// integration with vel happens only while gameplay runs. The collision rect is rebuilt at the
	/// end in every mode, so the editor still sees correct bounds.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
		float step = frameTime.GetStep() * this.lm;
		bool notEditor = !PigGameBase.editorActive;
		if (notEditor)
		{
			base.Update(frameTime);
			bool hasHeadAnim = this.headAnim != null;
			if (hasHeadAnim)
			{
				this.headAnim.Update(frameTime);
			}
		}
		this.currentStateTime += step;
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			this.pos.add(step * this.vel.x, step * this.vel.y);
		}
		this.currSpeed = this.vel.length();
		this.partBellyLeft.Update(step);
		this.partBellyRight.Update(step);
		this.partBellyLeft2.Update(step);
		this.partBellyRight2.Update(step);
		this.frontLegAnim.Update(frameTime);
		this.backLegAnim.Update(frameTime);
		bool playing = !PigGameBase.editorActive && PigGameBase.staticGame.LevelGameplayRunning();
		if (playing)
		{
			// While shakeSize is positive, lw holds a sine offset at 1.2 radians per time unit,
			// along x or y depending on shakeSide. The amplitude shrinks by shakeSpeed (0.08) per
			// time unit until it reaches zero. Draw adds lw to pos only while shaking.
			bool shaking = this.shakeSize > 0f;
			if (shaking)
			{
				this.totalTime += step;
				if (this.shakeSide)
				{
					this.lw.set(this.shakeSize * Mathf.Sin(1.2f * this.totalTime), 0f);
				}
				else
				{
					this.lw.set(0f, this.shakeSize * Mathf.Sin(1.2f * this.totalTime));
				}
				this.shakeSize -= step * this.shakeSpeed;
			}
			switch (this.currentState)
			{
			case STATE_IDLE:
				// The eye glow fades toward 0 by 20% of the remaining gap each frame while idle.
				this.glowAlpha = Mathf.Lerp(this.glowAlpha, 0f, 0.2f);
				// Wake-up is checked only when facing 0 or 180 degrees. The player must be past
				// pos by wakeUpBlockCount (7) double blocks on the facing side. Once set,
				// playerTriggeredMe stays true until the next Launch.
				bool notTriggered = !this.playerTriggeredMe;
				if (notTriggered)
				{
					bool facingRight = this.angle == 0f;
					if (facingRight)
					{
						bool playerAheadRight = this.targetPlayer.pos.x > this.pos.x + (float)Disposalligator.wakeUpBlockCount * PigGameObj.blockSizeDouble;
						if (playerAheadRight)
						{
							this.playerTriggeredMe = true;
						}
					}
					else
					{
						bool facingLeft = this.angle == 180f;
						if (facingLeft)
						{
							bool playerAheadLeft = this.targetPlayer.pos.x < this.pos.x + -(float)Disposalligator.wakeUpBlockCount * PigGameObj.blockSizeDouble;
							if (playerAheadLeft)
							{
								this.playerTriggeredMe = true;
							}
						}
					}
				}
				// Edge checks form one chain ordered right, left, bottom, top. Near the edge it
				// faces, within stopBlockCount (14) double blocks, the creature never steps. It
				// only turns around once it has been idle longer than waitSideTime (3000).
				bool nearRightEdge = this.angle == 0f && this.pos.x + (float)Disposalligator.stopBlockCount * PigGameObj.blockSizeDouble > this.currentLevel.levelExtentsMax.x;
				if (nearRightEdge)
				{
					bool waitedRight = this.currentStateTime > Disposalligator.waitSideTime;
					if (waitedRight)
					{
						this.angle = 180f;
					}
				}
				else
				{
					bool nearLeftEdge = this.angle == 180f && this.pos.x - (float)Disposalligator.stopBlockCount * PigGameObj.blockSizeDouble < this.currentLevel.levelExtentsMin.x;
					if (nearLeftEdge)
					{
						bool waitedLeft = this.currentStateTime > Disposalligator.waitSideTime;
						if (waitedLeft)
						{
							this.angle = 0f;
						}
					}
					else
					{
						bool nearBottomEdge = this.angle == 90f && this.pos.y + (float)Disposalligator.stopBlockCount * PigGameObj.blockSizeDouble > this.currentLevel.levelExtentsMax.y;
						if (nearBottomEdge)
						{
							bool waitedBottom = this.currentStateTime > Disposalligator.waitSideTime;
							if (waitedBottom)
							{
								this.angle = 270f;
							}
						}
						else
						{
							bool nearTopEdge = this.angle == 270f && this.pos.y - (float)Disposalligator.stopBlockCount * PigGameObj.blockSizeDouble < this.currentLevel.levelExtentsMin.y;
							if (nearTopEdge)
							{
								bool waitedTop = this.currentStateTime > Disposalligator.waitSideTime;
								if (waitedTop)
								{
									this.angle = 90f;
								}
							}
							else
							{
								// A step starts only after the creature has been idle longer than
								// the previous movingTime. The first step waits for the initial
								// 1000.
								bool startStep = this.playerTriggeredMe && this.currentStateTime > this.movingTime;
								if (startStep)
								{
									// The step length is one double block at flySpeed, so
									// movingTime = blockSizeDouble / 0.15. For example, a
									// blockSizeDouble of 64 gives about 427 time units.
									this.movingTime = PigGameObj.blockSizeDouble / this.flySpeed;
									// lt is first the step vector along the facing angle,
									// converted from degrees to radians. vel takes its direction
									// at flySpeed. Then lt becomes the absolute target by adding
									// pos.
									MathHelp.AngToVector(0.017453292f * this.angle, this.lt);
									this.lt.multiply(PigGameObj.blockSizeDouble);
									this.vel.set(this.lt);
									this.vel.normalize();
									this.vel.multiply(this.flySpeed);
									this.lt.add(this.pos);
									this.SetState(STATE_MOVING);
								}
							}
						}
					}
				}
				this.WatchBounds();
				break;
			case STATE_MOVING:
			{
				// Glow rises linearly from 0 to 1 over the step. Idle then fades it back.
				this.glowAlpha = this.currentStateTime / this.movingTime;
				if (this.legAlt)
				{
					float stepProgress = this.currentStateTime / this.movingTime;
					this.legAngle = Mathf.Lerp(this.legAngleStart, this.legAngleEnd, stepProgress);
				}
				else
				{
					float stepProgress = this.currentStateTime / this.movingTime;
					this.legAngle = Mathf.Lerp(this.legAngleEnd, this.legAngleStart, stepProgress);
				}
				bool stepDone = this.currentStateTime > this.movingTime;
				if (stepDone)
				{
					// Snapping to lt removes whatever drift the per-frame integration left. Each
					// finished step lands exactly one double block from where it began.
					this.pos.set(this.lt);
					this.SetState(STATE_IDLE);
				}
				break;
			}
			// Spawns one mouth per entry of mouthOffsets, 17 in all. Each mouth gets its offset
			// plus mouthOffsetBase, with the matching flip and middle flags at the same index,
			// then the state moves to idle. The three arrays must keep equal lengths.
			case STATE_SETUP_WAIT:
				for (int i = 0; i < this.mouthOffsets.Length; i++)
				{
					DisposalligatorMouth disposalligatorMouth = DisposalligatorMouth.LaunchObj(this.pos);
					PigGameObj.scrapVec1.set(this.mouthOffsets[i]);
					PigGameObj.scrapVec1.add(this.mouthOffsetBase);
					disposalligatorMouth.OwnerConnect(this, PigGameObj.scrapVec1, this.mouthFlips[i], this.mouthMiddles[i]);
				}
				this.SetState(STATE_IDLE);
				this.WatchBounds();
				break;
			}
			// Caps speed at suckInSpeedMax while keeping direction.
			bool tooFast = this.currSpeed > this.suckInSpeedMax;
			if (tooFast)
			{
				this.currSpeed = this.suckInSpeedMax;
				this.vel.normalize();
				this.vel.multiply(this.currSpeed);
			}
			// Keeps the attached wall block on the body each gameplay frame, with the same
			// position and half-extents.
			this.myCollBlock.pos.set(this.pos);
			this.myCollBlock.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
			this.myCollBlock.UpdateCollExtents();
		}
		this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
	}

	public override bool CanCheckPlayerColl(Player playerObj)
	{
		return false;
	}

	public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
	{
	}

	/// <summary>
	/// The aim vector is rotated by 90 degrees (π/2 radians), so six sparks spread within a
	/// 60-degree range around the perpendicular. They start at this object's scale and keep it.
	/// </summary>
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

	/// <summary>
	/// Draws using the pose left in the static lastDrawPos, lastDrawScale and lastDrawAngle by
	/// DrawAttachPrep. The part's own origin is used when usesOrigin is set, otherwise the object's
	/// origin.
	/// </summary>
	private void DrawAttach(BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle)
	{
		bool noPartOrigin = !drawPart.usesOrigin;
		if (noPartOrigin)
		{
			drawSprite.Draw(Disposalligator.lastDrawPos, this.lastDrawAngle, this.origin, Disposalligator.lastDrawScale, this.color, 0);
		}
		else
		{
			drawSprite.Draw(Disposalligator.lastDrawPos, this.lastDrawAngle, drawPart.origin, Disposalligator.lastDrawScale, this.color, 0);
		}
	}

	/// <summary>
	/// Same as DrawAttach, but drawn black at shadowAlpha and shifted by shadowOfsExtraHigh.
	/// </summary>
	protected void DrawAttachShadow(BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle)
	{
		bool noPartOrigin = !drawPart.usesOrigin;
		if (noPartOrigin)
		{
			PigGameObj.scrapVec1.set(Disposalligator.lastDrawPos);
			PigGameObj.scrapVec1.add(PigGameObj.shadowOfsExtraHigh);
			drawSprite.Draw(PigGameObj.scrapVec1, this.lastDrawAngle, this.origin, Disposalligator.lastDrawScale, 0f, 0f, 0f, PigGameObj.shadowAlpha, 0);
		}
		else
		{
			PigGameObj.scrapVec1.set(Disposalligator.lastDrawPos);
			PigGameObj.scrapVec1.add(PigGameObj.shadowOfsExtraHigh);
			drawSprite.Draw(PigGameObj.scrapVec1, this.lastDrawAngle, drawPart.origin, Disposalligator.lastDrawScale, 0f, 0f, 0f, PigGameObj.shadowAlpha, 0);
		}
	}

	/// <summary>
	/// Computes a part's screen pose. The part offset is multiplied by the object scale, rotated by
	/// the object's angle and added to pos. The draw angle is the object angle plus the part angle,
	/// or the part angle alone when usePartAngle is set. When a part has a non-zero animated scale,
	/// its scale is a sine wobble around defaultScale 2 instead of the object scale. Results go to
	/// the static scratch fields and the part's lastDrawPos.
	/// </summary>
	protected void DrawAttachPrep(BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle)
	{
		PigGameObj.scrapDrawVec1.set(drawPart.posOffset.x, drawPart.posOffset.y);
		PigGameObj.scrapDrawVec1.multiply(this.scale);
		float drawAngle = this.angle + drawPart.angle;
		if (usePartAngle)
		{
			drawAngle = drawPart.angle;
		}
		MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(this.angle));
		PigGameObj.scrapDrawVec1.add(this.pos);
		bool hasAnimScale = drawPart.animScaleX != 0f || drawPart.animScaleY != 0f;
		if (hasAnimScale)
		{
			float scaleX = drawPart.animScaleX * Mathf.Sin(drawPart.animTimeX * drawPart.animSpeedX) + Disposalligator.defaultScale;
			float scaleY = drawPart.animScaleY * Mathf.Sin(drawPart.animTimeY * drawPart.animSpeedY) + Disposalligator.defaultScale;
			PigGameObj.scrapDrawVec2.set(scaleX, scaleY);
		}
		else
		{
			PigGameObj.scrapDrawVec2.set(this.scale);
		}
		drawPart.lastDrawPos.set(PigGameObj.scrapDrawVec1);
		PigGameObj.scrapDrawVec2.y *= drawPart.animFlipX;
		PigGameObj.scrapDrawVec2.y *= drawPart.animFlipY;
		Disposalligator.lastDrawPos.set(PigGameObj.scrapDrawVec1);
		Disposalligator.lastDrawScale.set(PigGameObj.scrapDrawVec2);
		this.lastDrawAngle = drawAngle;
	}

	/// <summary>
	/// Prepares the left part and then the right, saving each pose before the next Prep overwrites
	/// the shared statics. It then draws optional shadows and the two sprites right then left, each
	/// shifted down by offsetY.
	/// </summary>
	protected void DrawAttachPair(BossPart drawPartRight, BossPart drawPartLeft, SpriteAnim drawSprite, bool drawShadow, float offsetY)
	{
		this.DrawAttachPrep(drawPartLeft, drawSprite, false);
		Disposalligator.lastDrawPosLeft.set(Disposalligator.lastDrawPos);
		Disposalligator.lastDrawScaleLeft.set(Disposalligator.lastDrawScale);
		this.lastDrawAngleLeft = this.lastDrawAngle;
		this.DrawAttachPrep(drawPartRight, drawSprite, false);
		Disposalligator.lastDrawPosRight.set(Disposalligator.lastDrawPos);
		Disposalligator.lastDrawScaleRight.set(Disposalligator.lastDrawScale);
		this.lastDrawAngleRight = this.lastDrawAngle;
		if (drawShadow)
		{
			Disposalligator.lastDrawPos.y += offsetY;
			this.DrawAttachShadow(drawPartRight, drawSprite, false);
			Disposalligator.lastDrawPos.set(Disposalligator.lastDrawPosLeft);
			Disposalligator.lastDrawScale.set(Disposalligator.lastDrawScaleLeft);
			this.lastDrawAngle = this.lastDrawAngleLeft;
			Disposalligator.lastDrawPos.y += offsetY;
			this.DrawAttachShadow(drawPartLeft, drawSprite, false);
		}
		Disposalligator.lastDrawPos.set(Disposalligator.lastDrawPosRight);
		Disposalligator.lastDrawScale.set(Disposalligator.lastDrawScaleRight);
		this.lastDrawAngle = this.lastDrawAngleRight;
		Disposalligator.lastDrawPos.y += offsetY;
		this.DrawAttach(drawPartRight, drawSprite, false);
		Disposalligator.lastDrawPos.set(Disposalligator.lastDrawPosLeft);
		Disposalligator.lastDrawScale.set(Disposalligator.lastDrawScaleLeft);
		this.lastDrawAngle = this.lastDrawAngleLeft;
		Disposalligator.lastDrawPos.y += offsetY;
		this.DrawAttach(drawPartLeft, drawSprite, false);
	}

	/// <summary>
	/// Always forces drawing, so Draw's forceDrawn gate is open.
	/// </summary>
	public override void DrawJumpingCheck()
	{
		this.ForceDraw();
	}

	/// <summary>
	/// Draws once per frame: drawComplete blocks repeats, and nothing draws unless forceDrawn is
	/// set. pos is shifted by the shake offset and restored from oldDrawPos at the end, so the
	/// shake never moves the real position.
	/// </summary>
	public override void Draw()
	{
		bool notForceDrawn = !this.forceDrawn;
		if (!notForceDrawn)
		{
			bool notDrawnYet = !this.drawComplete;
			if (notDrawnYet)
			{
				this.oldDrawPos.set(this.pos);
				bool shaking = this.shakeSize > 0f;
				if (shaking)
				{
					this.pos.add(this.lw);
				}
				this.DrawAttachPair(this.partHeadRight, this.partHeadLeft, this.headAnim, false, 0f);
				this.DrawAttachPair(this.partEyeRight, this.partEyeLeft, this.eyeAnim, false, 0f);
				// The glow eye layer is drawn at glowAlpha over the plain eyes. Alpha is then
				// reset to 1 so later parts are opaque.
				this.Alpha(this.glowAlpha);
				this.DrawAttachPair(this.partEyeRight, this.partEyeLeft, this.eyeAnimGlow, false, 0f);
				this.Alpha(1f);
				this.DrawAttachPair(this.partBellyRight2, this.partBellyLeft2, this.bellyAnim, false, 0f);
				this.DrawAttachPair(this.partBellyRight, this.partBellyLeft, this.bellyAnim, false, 0f);
				// Left and right legs get opposite signs of legAngle so they mirror each other.
				// The rear legs are scaled by 0.6, 0.4 and 0.35 with alternating signs, so each
				// pair swings less and in turn.
				this.partFrontLegRight.angle = this.legAngle;
				this.partFrontLegLeft.angle = -this.legAngle;
				this.partBackLegRight.angle = -this.legAngle;
				this.partBackLegLeft.angle = this.legAngle;
				this.DrawAttachPair(this.partFrontLegRight, this.partFrontLegLeft, this.frontLegAnim, false, 0f);
				this.DrawAttachPair(this.partBackLegRight, this.partBackLegLeft, this.backLegAnim, false, 0f);
				this.partBackLegRight2.angle = 0.6f * this.legAngle;
				this.partBackLegLeft2.angle = -0.6f * this.legAngle;
				this.DrawAttachPair(this.partBackLegRight2, this.partBackLegLeft2, this.backLegAnim, false, 0f);
				this.partBackLegRight3.angle = -0.4f * this.legAngle;
				this.partBackLegLeft3.angle = 0.4f * this.legAngle;
				this.DrawAttachPair(this.partBackLegRight3, this.partBackLegLeft3, this.backLegAnim, false, 0f);
				this.partBackLegRight4.angle = 0.35f * this.legAngle;
				this.partBackLegLeft4.angle = -0.35f * this.legAngle;
				this.DrawAttachPair(this.partBackLegRight4, this.partBackLegLeft4, this.backLegAnim, false, 0f);
				this.pos.set(this.oldDrawPos);
				this.drawComplete = true;
			}
		}
	}

	public override void DrawShadow()
	{
	}

	/// <summary>
	/// True only during a step.
	/// </summary>
	public bool IsActive
	{
		get
		{
			return this.currentState == STATE_MOVING;
		}
	}

	private const int ANIMS_HEAD_TOP = 0;

	private const int ANIMS_EYE = 1;

	private const int ANIMS_FRONT_LEG = 2;

	private const int ANIMS_BACK_LEG = 3;

	private const int ANIMS_BELLY = 4;

	private const int ANIMS_EYE_GLOW = 5;

	private const int ANIMS_MAX = 6;

	private const int STATE_MOVING = 53;
	public const int STATE_ATTACH_WAIT_OWNER = 460;

	private const int UP_DIR = 0;

	private const int DOWN_DIR = 1;

	private const int LEFT_DIR = 2;

	private const int RIGHT_DIR = 3;

	public const int objMax = 8;

	private static Disposalligator[] objList;

	private static Disposalligator[] objListGame;

	private static Disposalligator[] objListEditor;

	private static SpriteSheet spriteSheet = null;

	private static SpriteAnimShared[] spriteAnimShared = null;

	/// <summary>
	/// idleTime and shakeSizeStart have no use in this class.
	/// </summary>
	private static float idleTime = 1000f;

	private static float waitSideTime = 3000f;

	/// <summary>
	/// Both counts are in double blocks: 7 to wake and 14 to stop at an edge.
	/// </summary>
	private static int wakeUpBlockCount = 7;

	private static int stopBlockCount = 14;

	public static float blockSize = 32f;

	private static float shakeSizeStart = 0f;

	/// <summary>
	/// Radius used by AttackPlayerDirect.
	/// </summary>
	private static float attackTargetRadiusSmall = 48f;

	private static float defaultScale = 2f;

	public float playSpeed = 1f;

	private SpriteAnim headAnim;

	private SpriteAnim frontLegAnim;

	private SpriteAnim backLegAnim;

	private SpriteAnim eyeAnim;

	private SpriteAnim eyeAnimGlow;

	private SpriteAnim bellyAnim;

	/// <summary>
	/// Starts at 1000, which sets the first idle wait. It is recomputed at each step start.
	/// </summary>
	private float movingTime = 1000f;

	private float glowAlpha;

	private bool playerTriggeredMe;

	private float legAngle;

	private bool legAlt;

	private float totalTime;

	private bool shakeSide;

	private float shakeSize;

	private BossPart partHeadLeft = new BossPart(new Vec2(0f, 0f), 0f, 0f, 0f, 0f, 0f, -1f, 1f);

	private BossPart partHeadRight = new BossPart(new Vec2(0f, 0f), 0f, 0f, 0f, 0f, 0f, 1f, 1f);

	private BossPart partEyeLeft = new BossPart(new Vec2(-28f, 80f), 0f, 0.004f, 0.004f, 0.03f, 0.1f, -1f, 1f);

	private BossPart partEyeRight = new BossPart(new Vec2(-28f, -80f), 0f, 0.004f, 0.004f, 0.03f, 0.1f, 1f, 1f);

	private BossPart partBellyLeft2 = new BossPart(new Vec2(-146f, -92f), 0f, 0.002f, 0.002f, 0.015f, 0.05f, -1f, 1f);

	private BossPart partBellyLeft = new BossPart(new Vec2(-142f, 6f), 0f, 0.002f, 0.0025f, 0.08f, 0.03f, -1f, 1f);

	private BossPart partBellyRight2 = new BossPart(new Vec2(-145f, 90f), 0f, 0.002f, 0.002f, 0.015f, 0.05f, 1f, 1f);

	private BossPart partBellyRight = new BossPart(new Vec2(-143f, -8f), 0f, 0.002f, 0.0025f, 0.08f, 0.03f, 1f, 1f);

	private BossPart partFrontLegLeft = new BossPart(new Vec2(-120f, -230f), 0f, 0.004f, 0.004f, 0.03f, 0.1f, -1f, 1f);

	private BossPart partFrontLegRight = new BossPart(new Vec2(-120f, 230f), 0f, 0.004f, 0.004f, 0.03f, 0.1f, 1f, 1f);

	private BossPart partBackLegLeft = new BossPart(new Vec2(-170f, -220f), 0f, 0.004f, 0.004f, 0.03f, 0.1f, -1f, 1f);

	private BossPart partBackLegRight = new BossPart(new Vec2(-170f, 220f), 0f, 0.004f, 0.004f, 0.03f, 0.1f, 1f, 1f);

	private BossPart partBackLegLeft2 = new BossPart(new Vec2(-170f, -160f), 0f, 0.004f, 0.004f, 0.03f, 0.1f, -1f, 1f);

	private BossPart partBackLegRight2 = new BossPart(new Vec2(-170f, 160f), 0f, 0.004f, 0.004f, 0.03f, 0.1f, 1f, 1f);

	private BossPart partBackLegLeft3 = new BossPart(new Vec2(-170f, -80f), 0f, 0.004f, 0.004f, 0.03f, 0.1f, -1f, 1f);

	private BossPart partBackLegRight3 = new BossPart(new Vec2(-170f, 80f), 0f, 0.004f, 0.004f, 0.03f, 0.1f, 1f, 1f);

	private BossPart partBackLegLeft4 = new BossPart(new Vec2(-160f, -40f), 0f, 0.004f, 0.004f, 0.03f, 0.1f, -1f, 1f);

	private BossPart partBackLegRight4 = new BossPart(new Vec2(-160f, 40f), 0f, 0.004f, 0.004f, 0.03f, 0.1f, 1f, 1f);

	/// <summary>
	/// Leg angles in degrees. A step lerps between them, and legAlt picks the direction.
	/// </summary>
	private float legAngleStart = 40f;

	private float legAngleEnd = 10f;

	protected float lastDrawAngle;

	protected float lastDrawAngleLeft;

	protected float lastDrawAngleRight;

	/// <summary>
	/// Static scratch shared by all instances. Values are valid only between a DrawAttachPrep call
	/// and the draw that follows it.
	/// </summary>
	protected static Vec2 lastDrawPos = new Vec2();

	protected static Vec2 lastDrawScale = new Vec2();

	protected static Vec2 lastDrawPosLeft = new Vec2();

	protected static Vec2 lastDrawScaleLeft = new Vec2();

	protected static Vec2 lastDrawPosRight = new Vec2();

	protected static Vec2 lastDrawScaleRight = new Vec2();

	/// <summary>
	/// Shifts every mouth offset back by 7.5 blocks, which is -240 with blockSize 32.
	/// </summary>
	private Vec2 mouthOffsetBase = new Vec2(-7.5f * Disposalligator.blockSize, 0f);

	/// <summary>
	/// Offsets in double blocks that place mouths on an arc from y = -8 to y = 8. The arc bulges
	/// furthest at ±1 and ±2.
	/// </summary>
	private Vec2[] mouthOffsets = new Vec2[]
	{
		new Vec2(PigGameObj.blockSizeDouble * 3f, PigGameObj.blockSizeDouble * -8f),
		new Vec2(PigGameObj.blockSizeDouble * 4f, PigGameObj.blockSizeDouble * -7f),
		new Vec2(PigGameObj.blockSizeDouble * 5f, PigGameObj.blockSizeDouble * -6f),
		new Vec2(PigGameObj.blockSizeDouble * 5f, PigGameObj.blockSizeDouble * -5f),
		new Vec2(PigGameObj.blockSizeDouble * 6f, PigGameObj.blockSizeDouble * -4f),
		new Vec2(PigGameObj.blockSizeDouble * 6f, PigGameObj.blockSizeDouble * -3f),
		new Vec2(PigGameObj.blockSizeDouble * 7f, PigGameObj.blockSizeDouble * -2f),
		new Vec2(PigGameObj.blockSizeDouble * 7f, PigGameObj.blockSizeDouble * -1f),
		new Vec2(PigGameObj.blockSizeDouble * 6f, 0f),
		new Vec2(PigGameObj.blockSizeDouble * 7f, PigGameObj.blockSizeDouble * 1f),
		new Vec2(PigGameObj.blockSizeDouble * 7f, PigGameObj.blockSizeDouble * 2f),
		new Vec2(PigGameObj.blockSizeDouble * 6f, PigGameObj.blockSizeDouble * 3f),
		new Vec2(PigGameObj.blockSizeDouble * 6f, PigGameObj.blockSizeDouble * 4f),
		new Vec2(PigGameObj.blockSizeDouble * 5f, PigGameObj.blockSizeDouble * 5f),
		new Vec2(PigGameObj.blockSizeDouble * 5f, PigGameObj.blockSizeDouble * 6f),
		new Vec2(PigGameObj.blockSizeDouble * 4f, PigGameObj.blockSizeDouble * 7f),
		new Vec2(PigGameObj.blockSizeDouble * 3f, PigGameObj.blockSizeDouble * 8f)
	};

	private bool[] mouthMiddles = new bool[]
	{
		false, false, false, true, false, true, false, false, true, false,
		false, true, false, true, false, false, false
	};

	private bool[] mouthFlips = new bool[]
	{
		false, false, false, false, false, false, false, true, false, false,
		true, true, true, true, true, true, true
	};

	private Vec2 oldDrawPos = new Vec2();

	private float shakeSpeed = 0.08f;

	private float loopSoundVolumeSpeed = 0.0005f;

	private float loopSoundVolumeMax;

	/// <summary>
	/// 0 means no loop is playing. Non-zero is the id returned by PlaySoundLooped.
	/// </summary>
	private long loopSoundId;

	/// <summary>
	/// Exists only for gameplay launches. SetDeleted deletes it and sets it to null.
	/// </summary>
	private WallCollisionBlockAttach myCollBlock;
}
