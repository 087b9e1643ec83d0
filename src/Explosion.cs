/*
 * Pooled area-effect explosions that grow, spawn visual effects and hit each nearby object once.
 * StaticLoad builds a fixed pool of 300 instances and marks them deleted. LaunchObj reuses the
 * first free slot, and Launch resets its size, type, timers and ignore list. Each frame, Update
 * grows the radius from baseScale toward baseScale plus addScale over explodeTime and emits
 * effects chosen by fxType. The static RunCollision tests every live explosion against the level's
 * object lists and players, and routes hits through CheckHit. Effects and damage go through shared
 * static packs (FxInfoPack.staticPack, DamageInfo.staticDamage, scratch vectors), so each pack is
 * filled just before the call that consumes it.
 */
using System;
using UnityEngine;
public sealed class Explosion : FxObj
{
	/// <summary>
	/// Sets a 32-pixel cell and a 16-unit hit half-size; the hit circle's radius is hitWidthHalf
	/// times scale.x. The sound timer starts ready so a slot's first launch can play its sound.
	/// </summary>
	public Explosion() : base()
	{
		this.cellWidth = 32;
		this.cellHeight = 32;
		this.hitWidthHalf = 16f;
		this.hitHeightHalf = 16f;
		this.soundTimer.readyUp();
		this.classFlags |= 2048;
	}
	/// <summary>
	/// Calls Deleted(true) on each pooled explosion; does nothing when StaticLoad has not yet built
	/// the pool.
	/// </summary>
	public static void LevelResetStatic()
	{
		if (Explosion.objList != null)
		{
			for (int i = 0; i < Explosion.objList.Length; i++)
			{
				Explosion.objList[i].Deleted(true);
			}
		}
	}
	/// <summary>
	/// Runs for every pooled instance: makes sure the shared sprite set exists, parks the object at
	/// (600, 600) and sets the base scale of 2 with a centred origin.
	/// </summary>
	public override void LoadContent()
	{
		Explosion.StaticLoad();
		this.pos.x = 600f;
		this.pos.y = 600f;
		this.scale.set(baseScale);
		this.origin.set(0.5f);
	}
	/// <summary>
	/// Applies one explosion hit to gettingHit through the shared DamageInfo.staticDamage.
	/// attackDir points from the explosion centre to the target and is normalised unless the two
	/// centres coincide, in which case it stays zero.
	/// </summary>
	private void CheckHit(PigGameObj gettingHit)
	{
		DamageInfo.staticDamage.Set(this, this.instigator);
		DamageInfo.staticDamage.attackDir.set(gettingHit.pos);
		DamageInfo.staticDamage.attackDir.subtract(this.pos);
		if (!DamageInfo.staticDamage.attackDir.isZero())
		{
			DamageInfo.staticDamage.attackDir.normalize();
		}
		// Confetti only affects pill bugs; any other overlapped target gets nothing here, though
		// the caller still adds it to the ignore list.
		if (this.fxType == Explosion.FX_TYPE_CONFETTI)
		{
			if (gettingHit.isPillBug())
			{
				// The player is credited only when the instigator is a player; otherwise null is
				// passed.
				Player onHitPlayer = null;
				if (this.instigator != null && this.instigator.isPlayer())
				{
					onHitPlayer = (Player)this.instigator;
				}
				// scrapVec1 is the unit direction from the target back toward the explosion, and
				// scrapVec2 is the point 32 units from the target along it. Example: explosion at
				// (0, 0) and target at (100, 0) give attackDir (1, 0), scrapVec1 (-1, 0) and
				// scrapVec2 (68, 0).
				PigGameObj.scrapVec1.set(DamageInfo.staticDamage.attackDir);
				PigGameObj.scrapVec1.normalize();
				PigGameObj.scrapVec1.negate();
				PigGameObj.scrapVec2.set(PigGameObj.scrapVec1);
				PigGameObj.scrapVec2.multiply(32f);
				PigGameObj.scrapVec2.add(gettingHit.pos);
				gettingHit.PartiedOn(PigGameObj.scrapVec1, PigGameObj.scrapVec2, this, onHitPlayer);
			}
		}
		else if (this.fxType == Explosion.FX_TYPE_BARF || this.fxType == Explosion.FX_TYPE_BARF_BOMB)
		{
			// Both barf types affect every kind of target, using the same direction and contact
			// point as the confetti branch.
			Player onHitPlayer = null;
			if (this.instigator != null && this.instigator.isPlayer())
			{
				onHitPlayer = (Player)this.instigator;
			}
			PigGameObj.scrapVec1.set(DamageInfo.staticDamage.attackDir);
			PigGameObj.scrapVec1.normalize();
			PigGameObj.scrapVec1.negate();
			PigGameObj.scrapVec2.set(PigGameObj.scrapVec1);
			PigGameObj.scrapVec2.multiply(32f);
			PigGameObj.scrapVec2.add(gettingHit.pos);
			gettingHit.BarfedOn(PigGameObj.scrapVec1, PigGameObj.scrapVec2, this, onHitPlayer);
		}
		else
		{
			// Every other type, including FX_TYPE_NONE, deals ordinary damage with damage type 32.
			DamageInfo.staticDamage.damageType = 32;
			if (!DamageInfo.staticDamage.attackDir.isZero())
			{
				DamageInfo.staticDamage.attackDir.normalize();
			}
			gettingHit.DamageHit(DamageInfo.staticDamage);
			// The lowest classFlags bit is relied on to mark a BallObj; the cast throws
			// InvalidCastException for any other type. The ball is then pushed along attackDir,
			// scaled by its own suctionBallMag.
			if ((gettingHit.classFlags & 1) != 0)
			{
				BallObj ballObj = (BallObj)gettingHit;
				DamageInfo.staticDamage.attackDir.multiply(ballObj.suctionBallMag);
				ballObj.AddExternalVelocity(DamageInfo.staticDamage.attackDir);
			}
		}
	}
	/// <summary>
	/// Records an object so later collision passes skip it. Null and deleted objects are refused,
	/// and a duplicate returns early. The loop keeps the last empty slot it sees, so a new entry
	/// goes to the highest null index. When all 10 slots are taken, the object is not recorded.
	/// </summary>
	public void AddIgnoreObj(PigGameObj newObj)
	{
		if (newObj != null && !newObj.Deleted())
		{
			int freeSlot = -1;
			for (int i = 0; i < this.ignoreList.Length; i++)
			{
				if (this.ignoreList[i] == newObj)
				{
					return;
				}
				if (this.ignoreList[i] == null)
				{
					freeSlot = i;
				}
			}
			if (freeSlot > -1)
			{
				this.ignoreList[freeSlot] = newObj;
			}
		}
	}
	/// <summary>
	/// Linear identity search of the ignore list; null is never reported as present.
	/// </summary>
	public bool IgnoreObjExists(PigGameObj newObj)
	{
		if (newObj != null)
		{
			for (int i = 0; i < this.ignoreList.Length; i++)
			{
				if (this.ignoreList[i] == newObj)
				{
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Called from Launch so a reused pool slot does not carry the previous launch's targets.
	/// </summary>
	public void ClearIgnoreList()
	{
		for (int i = 0; i < this.ignoreList.Length; i++)
		{
			this.ignoreList[i] = null;
		}
	}
	/// <summary>
	/// Jumping objects are never hit. The explosion's radius grows with scale.x, while the target
	/// uses its unscaled hitWidthHalf. Returns true on overlap even when the object is ignored or
	/// blocked.
	/// </summary>
	private static bool CollisionAgainstObj(Explosion exp, PigGameObj testObj)
	{
		if (testObj.isJumping())
		{
			return false;
		}
		if (CollHelp.CircleCircleHit(exp.pos, exp.hitWidthHalf * exp.scale.x, testObj.pos, testObj.hitWidthHalf, true))
		{
			if (!exp.IgnoreObjExists(testObj))
			{
				PigGameObj.lineStartPos.set(exp.pos);
				PigGameObj.lineEndPos.set(testObj.pos);
				// Line of sight from the explosion centre to the target. The hit lands when the
				// line query returns nothing or returns the target itself; this matters because
				// walls are tested as targets too and would otherwise block themselves.
				PigGameObj pigGameObj = MidGame.CurrentLevel().LineHitWallObjs4(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1, -1, -1, -1);
				if (pigGameObj == null || pigGameObj.id == testObj.id)
				{
					exp.CheckHit(testObj);
					// Adding the target after the hit means each object is hit at most once per
					// launch, as long as an ignore slot is free.
					exp.AddIgnoreObj(testObj);
				}
			}
			return true;
		}
		return false;
	}
	/// <summary>
	/// The first pass sets explCurrent to one past the highest live index so the second pass can
	/// stop there; live explosions at 3 and 7 give 8. Each live explosion is then tested against
	/// floor-top gameplay objects, other objects, walls, players active in the level, balls and
	/// pill bugs. Null, deleted and collision-off entries are skipped.
	/// </summary>
	public static void RunCollision()
	{
		Explosion.explCurrent = 0;
		for (int i = 0; i < Explosion.objList.Length; i++)
		{
			Explosion explosion = Explosion.objList[i];
			if (explosion != null && !explosion.Deleted())
			{
				Explosion.explCurrent = i + 1;
			}
		}
		for (int j = 0; j < Explosion.explCurrent; j++)
		{
			Explosion activeExplosion = Explosion.objList[j];
			if (activeExplosion != null && !activeExplosion.Deleted())
			{
				LevelObj levelObj = MidGame.CurrentLevel();
				for (int k = 0; k < levelObj.floorTopGameplayListCurr; k++)
				{
					PigGameObj floorObj = levelObj.floorTopGameplayList[k];
					if (floorObj != null && floorObj.CollOn() && !floorObj.Deleted())
					{
						Explosion.CollisionAgainstObj(activeExplosion, floorObj);
					}
				}
				for (int l = 0; l < levelObj.otherListCurr; l++)
				{
					PigGameObj otherObj = levelObj.otherList[l];
					if (otherObj != null && otherObj.CollOn() && !otherObj.Deleted())
					{
						Explosion.CollisionAgainstObj(activeExplosion, otherObj);
					}
				}
				for (int m = 0; m < levelObj.wallListCurr; m++)
				{
					WallBlock wallBlock = levelObj.wallList[m];
					if (wallBlock != null && wallBlock.CollOn() && !wallBlock.Deleted())
					{
						Explosion.CollisionAgainstObj(activeExplosion, wallBlock);
					}
				}
				for (int n = 0; n < MidGame.staticMidGame.playerListAll.Length; n++)
				{
					Player player = MidGame.staticMidGame.playerListAll[n];
					if (player != null && player.CollOn() && player.activeInLevel && !player.Deleted())
					{
						Explosion.CollisionAgainstObj(activeExplosion, player);
					}
				}
				for (int ballIndex = 0; ballIndex < levelObj.ballListCurr; ballIndex++)
				{
					BallObj ballObj = levelObj.ballList[ballIndex];
					if (ballObj != null && ballObj.CollOn() && !ballObj.Deleted())
					{
						Explosion.CollisionAgainstObj(activeExplosion, ballObj);
					}
				}
				for (int bugIndex = 0; bugIndex < levelObj.pillBugListCurr; bugIndex++)
				{
					// Entries of pillBugList are cast to PillBugBase, so any other type there
					// throws.
					PillBugBase pillBugBase = (PillBugBase)levelObj.pillBugList[bugIndex];
					if (pillBugBase != null && pillBugBase.CollOn() && !pillBugBase.Deleted())
					{
						Explosion.CollisionAgainstObj(activeExplosion, pillBugBase);
					}
				}
			}
		}
	}
	/// <summary>
	/// Resets a pooled slot for a new explosion. Spawn comes first. The instigator is added to the
	/// ignore list only after the list is cleared, so the source of the explosion is never hit by
	/// it.
	/// </summary>
	public void Launch(PigGameObj newInstigator, Vec2 spawnPos, float newAddScale, int newFxType, bool forceSound)
	{
		this.Spawn();
		this.instigator = newInstigator;
		this.addScale = newAddScale;
		this.Scale(Explosion.baseScale);
		this.pos.set(spawnPos);
		this.fxType = newFxType;
		int type = this.fxType;
		// Types 0, 1 and 2 open with two flashes at the centre; the second reuses the same pack
		// with only launchAngle set to 90. Their scale is half the final size: addScale 2 gives (2
		// + 2) * 0.5 = 2.
		if (type == 0 || type == 1 || type == 2)
		{
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(this.pos);
			FxInfoPack.staticPack.spawnRangeX = 5f;
			FxInfoPack.staticPack.spawnRangeY = 5f;
			FxInfoPack.staticPack.newIdleAnimIndex = 5;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.startScale = (Explosion.baseScale + this.addScale) * 0.5f;
			FxInfoPack.staticPack.endScale = FxInfoPack.staticPack.startScale;
			FlashObj.LaunchGroupSpread(1);
			FxInfoPack.staticPack.launchAngle = 90f;
			FlashObj.LaunchGroupSpread(1);
		}
		this.ClearIgnoreList();
		this.doesScaleLerp = true;
		this.madeMark = false;
		if (this.instigator != null)
		{
			this.AddIgnoreObj(this.instigator);
		}
		this.SetState(Explosion.STATE_ON);
		this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf);
		// The per-slot sound timer limits how often sound plays; forceSound bypasses it. The timer
		// is reset whenever this block runs, even when the type then stays silent. Types 3 and 5
		// never play, type 0 plays only when forced, and nothing plays off screen.
		if (this.soundTimer.isReady() || forceSound)
		{
			this.soundTimer.reset();
			if (this.fxType != 3 && this.fxType != 5 && this.OnScreen() && (this.fxType != 0 || forceSound))
			{
				PigGameObj.PlaySoundRand(MidGame.ASTEROID_HIT1_SOUND, 2);
			}
		}
		if (this.OnScreen())
		{
			PigGameBase.camera2D.CameraShake(150f, 8f);
		}
		this.UpdateCollExtents();
		this.spiralAngle = 0f;
		// Barf explosions last 80 time units; every other type lasts 400.
		if (this.fxType == 3)
		{
			this.explodeTime = 80f;
		}
		else
		{
			this.explodeTime = 400f;
		}
	}
	/// <summary>
	/// Sets a 120-unit lifetime. It only takes effect when called after Launch, because Launch
	/// always assigns explodeTime.
	/// </summary>
	public void SetShortExplodeTime()
	{
		this.explodeTime = Explosion.explodeTimeShort;
	}
	public override void SetDeleted()
	{
		base.SetDeleted();
		this.SetState(Explosion.STATE_DELETED);
	}
	/// <summary>
	/// Defaults to FX_TYPE_RED_FLASH with unforced sound.
	/// </summary>
	public static Explosion LaunchObj(PigGameObj newInstigator, Vec2 spawnPos, float newAddScale)
	{
		return Explosion.LaunchObj(newInstigator, spawnPos, newAddScale, 1, false);
	}
	public static Explosion LaunchObj(PigGameObj newInstigator, Vec2 spawnPos, float newAddScale, int newFxType)
	{
		return Explosion.LaunchObj(newInstigator, spawnPos, newAddScale, newFxType, false);
	}
	/// <summary>
	/// Takes the first pooled slot that is deleted and that
	/// MidGame.fxSparkLists.NewFxSparkAdditiveEmpty accepts, launches it and returns it. Returns
	/// null when no slot qualifies, so callers must handle a missing explosion. The pool must
	/// already exist, so StaticLoad has to run first.
	/// </summary>
	public static Explosion LaunchObj(PigGameObj newInstigator, Vec2 spawnPos, float newAddScale, int newFxType, bool forceSound)
	{
		for (int i = 0; i < Explosion.objList.Length; i++)
		{
			if (Explosion.objList[i].Deleted() && MidGame.fxSparkLists.NewFxSparkAdditiveEmpty(Explosion.objList[i]))
			{
				Explosion.objList[i].Launch(newInstigator, spawnPos, newAddScale, newFxType, forceSound);
				return Explosion.objList[i];
			}
		}
		return null;
	}
	/// <summary>
	/// Resets the state clock that Update uses for growth and lifetime; only STATE_ON starts the
	/// idle animation.
	/// </summary>
	public override void SetState(int newState)
	{
		this.currentState = newState;
		this.currentStateTime = 0f;
		if (this.currentState != Explosion.STATE_ON)
		{
		}
		else
		{
			this.PlayAnim(Explosion.ANIMS_IDLE, 1f);
		}
	}
	/// <summary>
	/// Once the sprite set exists, every call returns at once, so the pool is built and marked
	/// deleted only on the first call.
	/// </summary>
	public static void StaticLoad()
	{
		if (Explosion.spriteAnimSet != null)
		{
			return;
		}
		// The sprite set is assigned before the pool is built because each new instance's
		// LoadContent calls StaticLoad again and must hit the early return instead of recursing.
		Explosion.spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", Explosion.ANIMS_MAX, 32, 32);
		int gridCells = 16;
		Explosion.spriteAnimSet.InitAnimData(Explosion.ANIMS_IDLE, true, gridCells, gridCells, 32, 32, new Point(0, 6), 6);
		if (Explosion.objList == null)
		{
			Explosion.objList = new Explosion[Explosion.objMax];
			for (int i = 0; i < Explosion.objList.Length; i++)
			{
				Explosion.objList[i] = new Explosion();
				Explosion.objList[i].LoadContent();
				Explosion.objList[i].internalIndex = i;
			}
		}
		for (int j = 0; j < Explosion.objList.Length; j++)
		{
			Explosion.objList[j].SetDeleted();
		}
	}
	/// <summary>
	/// Leaves a scorch decal once per launch, for types 1 and 2 only. A zero-length line at the
	/// centre probes for a floor object. A decal is placed only when one is found without
	/// classFlags bit 32768; its alpha is random between 0.4 and 0.6 and its rotation is random in
	/// whole degrees.
	/// </summary>
	private void DoMakeMarks()
	{
		if (this.fxType == 1 || this.fxType == 2)
		{
			PigGameObj.lineStartPos.set(this.pos);
			PigGameObj.lineEndPos.set(this.pos);
			PigGameObj pigGameObj = MidGame.CurrentLevel().LineHitFloorObjs(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 0, 25, -1, -1);
			if (pigGameObj != null && (pigGameObj.classFlags & 32768) == 0)
			{
				FxInfoPack.staticPack.Clear();
				FxInfoPack.staticPack.startPos.set(this.pos);
				FxInfoPack.staticPack.launchAngle = (float)CalnoLioBase.Rand.Next(360);
				FxInfoPack.staticPack.newIdleAnimIndex = 25;
				FxInfoPack.staticPack.newAlpha = 0.4f + (float)CalnoLioBase.Rand.NextDouble() * 0.2f;
				FxInfoPack.staticPack.startScale = 2f;
				FxInfoPack.staticPack.endScale = 2f;
				FxInfoPack.staticPack.fxType = 3;
				FxInfoPack.staticPack.lifetime = 15000f;
				FxDecalsGeneral.LaunchNew();
			}
		}
	}
	/// <summary>
	/// The base update always runs, but nothing else advances while level gameplay is stopped, so
	/// the explosion neither grows nor expires then. Time is scaled by lm.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		if (!MidGame.staticMidGame.LevelGameplayRunning())
		{
			return;
		}
		float scaledStep = frameTime.GetStep() * this.lm;
		this.currentStateTime += scaledStep;
		this.soundTimer.update(scaledStep);
		if (this.currentState != Explosion.STATE_ON)
		{
		}
		else
		{
			if (!this.madeMark)
			{
				this.DoMakeMarks();
				this.madeMark = true;
			}
			// Scale runs linearly from baseScale to baseScale plus addScale. Example: with
			// addScale 2 and explodeTime 400, time 200 gives progress 0.5 and scale 3. Progress
			// can pass 1 on the final frame before deletion. With doesScaleLerp false, the full
			// size is used at once.
			float scaleProgress = this.currentStateTime / this.explodeTime;
			if (!this.doesScaleLerp)
			{
				scaleProgress = 1f;
			}
			this.Scale(this.addScale * scaleProgress + Explosion.baseScale);
			this.attackTimer.update(scaledStep);
			// On every attackTimer tick of 15 units, types above 0 have a one-in-two chance of a
			// type-specific effect (Random.Range with ints excludes the upper bound). Confetti has
			// no effect here.
			if (this.attackTimer.isReady() && this.fxType > 0)
			{
				this.attackTimer.reset();
				if (UnityEngine.Random.Range(0, 2) == 0)
				{
					int type = this.fxType;
					if (type != Explosion.FX_TYPE_RED_FLASH)
					{
						if (type != Explosion.FX_TYPE_WHITE_SPLASH)
						{
							if (type != Explosion.FX_TYPE_BARF)
							{
								if (type == Explosion.FX_TYPE_BARF_BOMB)
								{
									// Barf bomb: a tinted flash within 32 * scale of the centre,
									// then (int)addScale spinning chunks from the centre; addScale
									// 2.7 yields 2 chunks.
									FxInfoPack.staticPack.Clear();
									MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 32f * this.scale.x);
									PigGameObj.scrapVec1.add(this.pos);
									FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);
									FxInfoPack.staticPack.newIdleAnimIndex = 0;
									FxInfoPack.staticPack.newRed = (FxInfoPack.staticPack.newBlue = 0.5f);
									FxInfoPack.staticPack.newLoopingAnim = false;
									FxInfoPack.staticPack.startScale = 3f;
									FxInfoPack.staticPack.endScale = 3f + (float)CalnoLioBase.Rand.NextDouble();
									FlashObj.LaunchGroupSpread(1);
									FxInfoPack.staticPack.Clear();
									PigGameObj.scrapVec1.set(this.pos);
									FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);
									FxInfoPack.staticPack.speedAdd = 0.3f;
									FxInfoPack.staticPack.speedMin = 0.01f;
									FxInfoPack.staticPack.spinSpeedAdd = 0.2f;
									FxInfoPack.staticPack.spinSpeedMin = 0.05f;
									FxInfoPack.staticPack.newAlpha = 0.5f;
									FxInfoPack.staticPack.decelSpeed = 0.0001f;
									FxInfoPack.staticPack.decelSpeedSpin = 0.0001f;
									FxInfoPack.staticPack.launchAngleRange = 360f;
									FxInfoPack.staticPack.newIdleAnimIndex = 5;
									FxInfoPack.staticPack.playSpeed = 0.1f;
									FxInfoPack.staticPack.newLoopingAnim = true;
									FxInfoPack.staticPack.randomizeFrame = true;
									FxInfoPack.staticPack.startScale = 2f;
									FxInfoPack.staticPack.endScale = 0f;
									FxInfoPack.staticPack.lifetime = 450f;
									FxChunksGeneralBig.LaunchGroupSpread((int)this.addScale);
								}
							}
							else
							{
								// Plain barf: one spinning chunk from the centre, lasting 250
								// units.
								FxInfoPack.staticPack.Clear();
								PigGameObj.scrapVec1.set(this.pos);
								FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);
								FxInfoPack.staticPack.speedAdd = 0.3f;
								FxInfoPack.staticPack.speedMin = 0.01f;
								FxInfoPack.staticPack.spinSpeedAdd = 0.2f;
								FxInfoPack.staticPack.spinSpeedMin = 0.05f;
								FxInfoPack.staticPack.newAlpha = 0.5f;
								FxInfoPack.staticPack.decelSpeed = 0.0001f;
								FxInfoPack.staticPack.decelSpeedSpin = 0.0001f;
								FxInfoPack.staticPack.launchAngleRange = 360f;
								FxInfoPack.staticPack.newIdleAnimIndex = 5;
								FxInfoPack.staticPack.playSpeed = 0.1f;
								FxInfoPack.staticPack.newLoopingAnim = true;
								FxInfoPack.staticPack.randomizeFrame = true;
								FxInfoPack.staticPack.startScale = 2f;
								FxInfoPack.staticPack.endScale = 0f;
								FxInfoPack.staticPack.lifetime = 250f;
								FxChunksGeneralBig.LaunchGroupSpread(1);
							}
						}
						else
						{
							// White splash: one huge chunk at a random point within 32 * scale of
							// the centre.
							FxInfoPack.staticPack.Clear();
							MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 32f * this.scale.x);
							PigGameObj.scrapVec1.add(this.pos);
							FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);
							FxInfoPack.staticPack.newIdleAnimIndex = 1;
							FxInfoPack.staticPack.newLoopingAnim = false;
							FxInfoPack.staticPack.startScale = 3f;
							FxInfoPack.staticPack.endScale = 3f + (float)CalnoLioBase.Rand.NextDouble();
							FxChunksGeneralHuge.LaunchGroupSpread(1);
						}
					}
					else
					{
						// Red flash: a flash with green and blue halved, at a random point within
						// 32 * scale of the centre.
						FxInfoPack.staticPack.Clear();
						MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 32f * this.scale.x);
						PigGameObj.scrapVec1.add(this.pos);
						FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);
						FxInfoPack.staticPack.newIdleAnimIndex = 0;
						FxInfoPack.staticPack.newGreen = (FxInfoPack.staticPack.newBlue = 0.5f);
						FxInfoPack.staticPack.newLoopingAnim = false;
						FxInfoPack.staticPack.startScale = 3f;
						FxInfoPack.staticPack.endScale = 3f + (float)CalnoLioBase.Rand.NextDouble();
						FlashObj.LaunchGroupSpread(1);
					}
				}
				// Type 1 also gets a flash on every tick, without the coin flip, on a ring of
				// radius 16 * scale whose angle advances with spiralAngle.
				if (this.fxType == 1)
				{
					FxInfoPack.staticPack.Clear();
					FxInfoPack.staticPack.newIdleAnimIndex = 0;
					FxInfoPack.staticPack.newGreen = (FxInfoPack.staticPack.newBlue = 0.5f);
					FxInfoPack.staticPack.newLoopingAnim = false;
					FxInfoPack.staticPack.startScale = 3f;
					FxInfoPack.staticPack.endScale = 3f + (float)CalnoLioBase.Rand.NextDouble();
					PigGameObj.scrapVec1.set(16f * this.scale.x, 0f);
					MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.spiralAngle + this.angle));
					PigGameObj.scrapVec1.add(this.pos);
					FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);
					PigGameObj.scrapVec1.set(16f * this.scale.x, 0f);
					MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.spiralAngle + this.angle + 180f));
					PigGameObj.scrapVec1.add(this.pos);
					FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);
					FlashObj.LaunchGroupSpread(1);
				}
				// spiralAngle advances 30 degrees per tick for every type above 0.
				this.spiralAngle += this.spiralAngleAdd;
			}
			// Deletion frees the slot for LaunchObj, which also requires fxSparkLists to accept
			// it.
			if (this.currentStateTime > this.explodeTime)
			{
				this.SetDeleted();
			}
		}
	}
	/// <summary>
	/// Only a debug circle of the current hit radius is drawn; the visible explosion is made of the
	/// launched Fx objects.
	/// </summary>
	public override void Draw()
	{
		PigGameBase.debugDraw.DrawCircle(this.pos, this.hitWidthHalf * this.scale.x, 1f, 1f, 0f);
	}
	protected static int ANIMS_MAX = 1;
	public const int STATE_ON = 0;
	public const int STATE_DELETED = 10;
	/// <summary>
	/// Lifetime applied by SetShortExplodeTime.
	/// </summary>
	private static float explodeTimeShort = 120f;
	public const int FX_TYPE_NONE = 0;
	public const int FX_TYPE_RED_FLASH = 1;
	public const int FX_TYPE_WHITE_SPLASH = 2;
	public const int FX_TYPE_BARF = 3;
	public const int FX_TYPE_CONFETTI = 4;
	public const int FX_TYPE_BARF_BOMB = 5;
	/// <summary>
	/// One past the highest live pool index, recomputed at the start of each RunCollision.
	/// </summary>
	private static int explCurrent = 0;
	private static float baseScale = 2f;
	protected static int ANIMS_IDLE;
	protected static SpriteAnimationSet spriteAnimSet;
	public const int objMax = 300;
	/// <summary>
	/// Fixed pool of objMax instances, created by StaticLoad and reused by LaunchObj.
	/// </summary>
	private static Explosion[] objList;
	private int internalIndex;
	protected Vec2 vel = new Vec2(0f);
	public float playSpeed = 1f;
	/// <summary>
	/// Source of the explosion: it is pre-ignored so it is not hit, and it is passed to the damage,
	/// barf and confetti handlers.
	/// </summary>
	private PigGameObj instigator;
	private int fxType = 1;
	private float spiralAngle;
	private float explodeTime = 400f;
	private bool madeMark;
	/// <summary>
	/// Minimum gap between this slot's explosion sounds.
	/// </summary>
	protected DelayTimer soundTimer = new DelayTimer(700f);
	protected DelayTimer attackTimer = new DelayTimer(15f);
	/// <summary>
	/// Objects already hit in this launch, plus the instigator; capacity 10.
	/// </summary>
	protected PigGameObj[] ignoreList = new PigGameObj[10];
	/// <summary>
	/// Extra scale gained over the lifetime; after truncation, it is also the barf bomb's chunk
	/// count.
	/// </summary>
	private float addScale = 2f;
	/// <summary>
	/// Degrees added to spiralAngle per attack tick.
	/// </summary>
	private float spiralAngleAdd = 30f;
	public bool doesScaleLerp = true;
}
