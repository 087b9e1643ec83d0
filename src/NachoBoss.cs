/*
 * Runs a pooled boss that, once launched, builds its parts on its first gameplay Update and then
 * steers their death sequence. StaticLoad fills two fixed pools, one for the game and one for the
 * editor, and loads the part classes. LaunchObj then claims a free slot, and Launch resets it into
 * STATE_SETUP_WAIT. The following Update spawns hearts, anchored chips, peppers, a head and a
 * cheese body, then goes idle. Heart hits reach the head through the TakeDamage methods.
 * TakeDamageBossDead starts STATE_DYING, which drops chips one by one before a final explosion and
 * the deletion of the remaining parts.
 */
using UnityEngine;

public sealed class NachoBoss : PillBugBase
{
	private const int ANIMS_HEAD = 0;
	private const int ANIMS_CHEESE = 1;
	private const int ANIMS_MAX = 2;
	private SpriteAnim cheeseAnim;
	private float cheeseAnimTime;
	public const int objMax = 5;
	/// <summary>
	/// Points at either objListGame or objListEditor, depending on which pool the last StaticLoad
	/// or LaunchObj call selected; each pool holds objMax (5) instances.
	/// </summary>
	private static NachoBoss[] objList;
	private static NachoBoss[] objListGame;
	private static NachoBoss[] objListEditor;
	private static SpriteSheet spriteSheet = null;
	private static SpriteAnimShared[] spriteAnimShared = null;
	private static float defaultScale = 1.3f;
	private static float acc = 0.0005f;
	/// <summary>
	/// A 3-row by 4-column grid of chip offsets; Launch copies it into chipOfs so that each setup
	/// reshapes the same starting grid.
	/// </summary>
	private static Vec2[] chipOfsOriginal = new Vec2[12]
	{
		new Vec2(-40f, -20f),
		new Vec2(-15f, -20f),
		new Vec2(15f, -20f),
		new Vec2(40f, -20f),
		new Vec2(-40f, 0f),
		new Vec2(-15f, 0f),
		new Vec2(15f, 0f),
		new Vec2(40f, 0f),
		new Vec2(-40f, 20f),
		new Vec2(-15f, 20f),
		new Vec2(15f, 20f),
		new Vec2(40f, 20f)
	};
	/// <summary>
	/// One offset per heart, in the same order as bossHearts, handed to SetBossOffset during setup.
	/// </summary>
	private static Vec2[] heartOffsets = new Vec2[heartMax]
	{
		new Vec2(-140f, 60f),
		new Vec2(10f, -60f),
		new Vec2(130f, 80f)
	};
	/// <summary>
	/// Milliseconds spent in STATE_DYING before ExplodingDeath runs and the boss is deleted.
	/// </summary>
	private static float dyingTime = 5000f;
	private Vec2[] cheeseOfs = new Vec2[9]
	{
		new Vec2(-170f, -150f),
		new Vec2(-90f, -160f),
		new Vec2(160f, -170f),
		new Vec2(-200f, -50f),
		new Vec2(-80f, -40f),
		new Vec2(200f, -30f),
		new Vec2(-150f, 50f),
		new Vec2(-50f, 60f),
		new Vec2(150f, 70f)
	};
	/// <summary>
	/// chipObjs and chipAnchorObjs are parallel: the chip at index k is launched on the anchor at
	/// index k.
	/// </summary>
	public NachoChipBase[] chipObjs;
	private Vec2[] chipOfs;
	public PigGameObj[] chipAnchorObjs;
	private Vec2 upperCorner = new Vec2();
	private const int wasabiMax = 4;
	public NachoHead chead;
	public NachoCheeseBody cheeseBody;
	private WasabiBall[] peppers = new WasabiBall[wasabiMax];
	private const int heartMax = 3;
	public NachoBossHeart[] bossHearts = new NachoBossHeart[heartMax];
	/// <summary>
	/// Paces the dying sequence: one chip is dropped every 300 ms.
	/// </summary>
	private DelayTimer explodeDying = new DelayTimer(300f);
	/// <summary>
	/// Fires every 500 ms of running gameplay to spawn one stain particle around the boss.
	/// </summary>
	private DelayTimer stainTimer = new DelayTimer(500f);
	public float playSpeed = 0.4f;

	public NachoBoss()
	{
		classType = 184;
		mIsBoss = true;
		anims = new SpriteAnim[ANIMS_MAX];
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 20f;
		hitHeightHalf = hitWidthHalf;
		worldType = 5;
		hitWidthSquared = hitWidthHalf * hitWidthHalf;
		suctionBallMag = 0f;
		flySpeed = 0.1f;
	}

	public void StartDying()
	{
	}

	/// <summary>
	/// The base class updates currentState first, so the switch acts on the new state.
	/// </summary>
	public override void SetState(int newState)
	{
		base.SetState(newState);
		switch (currentState)
		{
		case STATE_PLAYER_HIT:
			break;
		case STATE_START_UP:
			break;
		case STATE_DYING:
			// Restarts the chip-drop timer so the first chip falls a full 300 ms after dying
			// begins.
			explodeDying.reset();
			break;
		case STATE_DELETED:
			// Deleting the boss state also deletes the head, the cheese body and every heart, and
			// drops the references to them.
			chead.SetDeleted();
			chead = null;
			cheeseBody.SetDeleted();
			cheeseBody = null;
			for (int i = 0; i < bossHearts.Length; i++)
			{
				bossHearts[i].SetDeleted();
				bossHearts[i] = null;
			}
			break;
		}
	}

	/// <summary>
	/// Creates both pools only on the first call. Every call marks all ten instances deleted, so
	/// LaunchObj sees each slot as free. It also runs StaticLoad for each part class the boss
	/// spawns.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		if (objListGame == null)
		{
			objListGame = new NachoBoss[objMax];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new NachoBoss();
				objListGame[i].LoadContent();
			}
			objListEditor = new NachoBoss[objMax];
			for (int j = 0; j < objListEditor.Length; j++)
			{
				objListEditor[j] = new NachoBoss();
				objListEditor[j].LoadContent();
			}
		}
		objList = objListGame;
		for (int k = 0; k < objList.Length; k++)
		{
			objList[k].SetDeleted();
		}
		// Leaves objList pointing at the editor pool until the next LaunchObj call switches it.
		objList = objListEditor;
		for (int l = 0; l < objList.Length; l++)
		{
			objList[l].SetDeleted();
		}
		NachoEye.StaticLoad();
		NachoHead.StaticLoad();
		AnchorObj.StaticLoad();
		NachoChipBase.StaticLoad();
		NachoBossHeart.StaticLoad();
		NachoCheeseBody.StaticLoad();
		ChipAttackBall.StaticLoad();
		SalsaShot.StaticLoad();
		SalsaBurnSpot.StaticLoad();
	}

	/// <summary>
	/// Deletes the anchors, peppers and chips this boss owns before the base deletion; null entries
	/// are skipped, so repeated calls are harmless.
	/// </summary>
	public override void SetDeleted()
	{
		if (chipAnchorObjs != null)
		{
			for (int i = 0; i < chipAnchorObjs.Length; i++)
			{
				if (chipAnchorObjs[i] != null)
				{
					chipAnchorObjs[i].SetDeleted();
					chipAnchorObjs[i] = null;
				}
			}
			chipAnchorObjs = null;
		}
		for (int j = 0; j < peppers.Length; j++)
		{
			if (peppers[j] != null)
			{
				peppers[j].SetDeleted();
				peppers[j] = null;
			}
		}
		if (chipObjs != null)
		{
			for (int k = 0; k < chipObjs.Length; k++)
			{
				if (chipObjs[k] != null)
				{
					chipObjs[k].SetDeleted();
					chipObjs[k] = null;
				}
			}
			chipObjs = null;
		}
		base.SetDeleted();
	}

	/// <summary>
	/// Builds the one-frame head animation (73x96 cell) and the one-frame cheese animation (128x64
	/// cell) from the shared sheet. The cheese animation plays externally at speed 1, while the
	/// head plays at playSpeed.
	/// </summary>
	public override void LoadContent()
	{
		int animIndex = 0;
		cellWidth = 73;
		cellHeight = 96;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1015, 1248), 1, animTimePerFrame);
		animIndex = 1;
		cellWidth = 128;
		cellHeight = 64;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1024, 1184), 1, animTimePerFrame);
		cheeseAnim = PlayAnimExternal(1, 1f);
		PlayAnim(0, playSpeed);
		origin.set(0.5f, 0f);
	}

	/// <summary>
	/// Picks the pool that matches the editor flag and returns the first deleted instance that the
	/// current level accepts; it returns null when none qualifies.
	/// </summary>
	public static NachoBoss LaunchObj(Vec2 newSpawnPos)
	{
		if (PigGameBase.editorActive)
		{
			objList = objListEditor;
		}
		else
		{
			objList = objListGame;
		}
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
			{
				objList[i].Launch(newSpawnPos);
				return objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Always uses the game pool and reads the instance's level data before launching it at the
	/// position that data set.
	/// </summary>
	public static NachoBoss LaunchObj(global::System.IO.StringReader scanner, bool verbose)
	{
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
			{
				objList[i].LoadLevelData(scanner, verbose);
				objList[i].Launch(objList[i].pos);
				return objList[i];
			}
		}
		return null;
	}

	public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
	{
	}

	/// <summary>
	/// Resets an instance for a new run. Parts are not created here: collision is turned off and
	/// the state is set to STATE_SETUP_WAIT, so the next gameplay Update builds them.
	/// </summary>
	public void Launch(Vec2 newPos)
	{
		specialAttribute = 20;
		Spawn();
		// chipOfs is allocated once per instance and then overwritten from chipOfsOriginal on
		// every launch, because setup shifts its entries in place.
		if (chipOfs == null)
		{
			chipOfs = new Vec2[chipOfsOriginal.Length];
			for (int i = 0; i < chipOfs.Length; i++)
			{
				chipOfs[i] = new Vec2(0f);
			}
		}
		for (int j = 0; j < chipOfs.Length; j++)
		{
			chipOfs[j].set(chipOfsOriginal[j]);
		}
		Scale(defaultScale);
		partType = -1;
		pos.set(newPos);
		angle = 0f;
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		stuckInsideSameCount = 0;
		hadPlayerCollision = false;
		chead = null;
		cheeseBody = null;
		for (int k = 0; k < bossHearts.Length; k++)
		{
			bossHearts[k] = null;
		}
		CollOn(false);
		vel.set(0f);
		SetState(STATE_SETUP_WAIT);
		kh.set(pos);
		lastSpawnPos.set(pos);
		oldVel.set(vel);
		SetForceDrawAlways();
	}

	/// <summary>
	/// Counts as one ball while live and zero once deleted.
	/// </summary>
	public override int GetBallCount()
	{
		if (deleted)
		{
			return 0;
		}
		return 1;
	}

	/// <summary>
	/// Stores the new animation's shared data back into the static array, so later instances built
	/// with this index reuse it.
	/// </summary>
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	public void ChipEaten()
	{
		chead.ChipEaten();
	}

	/// <summary>
	/// The boss body can be neither eaten nor damaged directly; damage arrives only through the
	/// hearts, which call the TakeDamage methods.
	/// </summary>
	public override bool EatenByPig(Player newEaterPlayer)
	{
		return false;
	}

	public void TakeDamageOver()
	{
		chead.HurtByPlayerOver();
	}

	public void TakeDamageOverSmall()
	{
		chead.HurtByPlayerOverSmall();
	}

	public void TakeDamage()
	{
		chead.HurtByPlayer();
	}

	/// <summary>
	/// Removes the peppers, reports the boss death to MidGame, and enters STATE_DYING, whose timer
	/// then drops the chips.
	/// </summary>
	public void TakeDamageBossDead()
	{
		for (int i = 0; i < peppers.Length; i++)
		{
			if (peppers[i] != null)
			{
				peppers[i].SetDeleted();
				peppers[i] = null;
			}
		}
		MidGame.staticMidGame.BossIsDead();
		SetState(STATE_DYING);
	}

	public override bool DamageHit(DamageInfo damageInfo)
	{
		return false;
	}

	/// <summary>
	/// Launches four big explosions at random offsets (radius argument 50) around the boss, shakes
	/// the camera and plays a random explosion sound.
	/// </summary>
	private void ExplodingDeath()
	{
		for (int i = 0; i < 4; i++)
		{
			MathHelp.RandVector2(scrapVec1, CalnoLioBase.Rand, 50f);
			scrapVec1.add(pos);
			ExplosionBig.LaunchObj(this, scrapVec1);
		}
		PigGameBase.camera2D.CameraShake(250f, 20f);
		PlaySoundRand(MidGame.BIG_EXPLODE_SOUND1, 2, 1f);
	}

	/// <summary>
	/// step is the frame step scaled by lm. Timers and state time advance even in the editor, but
	/// the base update, the collision bookkeeping and the state logic run only outside the editor
	/// or while gameplay runs.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
		float step = frameTime.GetStep() * lm;
		if (!PigGameBase.editorActive)
		{
			base.Update(frameTime);
		}
		currentStateTime += step;
		cheeseAnimTime += step;
		if (!PigGameBase.editorActive)
		{
			// The stuck counter is cleared on any frame without a wall collision; kh and oldVel
			// are refreshed only while it is zero.
			if (!hadWallCollision)
			{
				stuckInsideSameCount = 0;
			}
			else
			{
				hadWallCollision = false;
			}
			hadPlayerCollision = false;
			if (stuckInsideSameCount == 0)
			{
				kh.set(pos);
				oldVel.set(vel);
			}
		}
		// Anchors are updated by the boss rather than on their own, so chips follow the boss
		// position.
		if (chipAnchorObjs != null)
		{
			for (int i = 0; i < chipAnchorObjs.Length; i++)
			{
				if (chipAnchorObjs[i] != null)
				{
					chipAnchorObjs[i].Update(frameTime);
				}
			}
		}
		float speed = vel.length();
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			stainTimer.update(step);
			// The stain is skipped at the lowest particle setting: one large gray chunk within 200
			// units of the boss, whose alpha fades from 0.4 to 0 over 20 s.
			if (stainTimer.isReady())
			{
				stainTimer.reset();
				if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
				{
					FxInfoPack.staticPack.Clear();
					FxInfoPack.staticPack.fxType = 3;
					FxInfoPack.staticPack.startPos.set(pos);
					FxInfoPack.staticPack.spawnRangeX = 200f;
					FxInfoPack.staticPack.spawnRangeY = 200f;
					FxInfoPack.staticPack.newIdleAnimIndex = 4;
					FxInfoPack.staticPack.lifetime = 20000f;
					FxInfoPack.staticPack.startScale = 4f;
					FxInfoPack.staticPack.endScale = 4f;
					float stainShade = 0.5f;
					FxInfoPack.staticPack.newRed = stainShade;
					FxInfoPack.staticPack.newGreen = stainShade;
					FxInfoPack.staticPack.newBlue = stainShade;
					FxInfoPack.staticPack.newAlpha = 0.4f;
					FxInfoPack.staticPack.endAlpha = 0f;
					FxChunksGeneralHuge.LaunchGroupSpread(1);
				}
			}
			switch (currentState)
			{
			case STATE_IDLE:
				CollOn(false);
				break;
			case STATE_DELETED:
				SetDeleted();
				break;
			case STATE_DYING:
				explodeDying.update(step);
				// Each tick searches chipObjs from the last index down, makes the first live chip
				// start dying and removes it from the array, so at most one chip drops per tick.
				if (explodeDying.isReady())
				{
					explodeDying.reset();
					bool chipDropped = false;
					if (chipObjs != null)
					{
						for (int chipIndex = chipObjs.Length - 1; !chipDropped && chipIndex >= 0; chipIndex--)
						{
							if (!chipDropped && chipObjs[chipIndex] != null && !chipObjs[chipIndex].Deleted())
							{
								chipObjs[chipIndex].StartDying();
								chipObjs[chipIndex] = null;
								chipDropped = true;
							}
						}
					}
					// When no chip is left, time skips ahead. With dyingTime 5000 and a 300 ms
					// delay, currentStateTime jumps to 4700, so the explosion comes about one tick
					// later rather than waiting out the full 5 s.
					if (!chipDropped && currentStateTime < dyingTime - explodeDying.Delay())
					{
						currentStateTime = dyingTime - explodeDying.Delay();
					}
				}
				if (currentStateTime >= dyingTime)
				{
					ExplodingDeath();
					SetState(STATE_DELETED);
				}
				break;
			// In the editor, setup only goes idle; outside it, all parts are spawned here exactly
			// once, because the state changes to STATE_IDLE right after.
			case STATE_SETUP_WAIT:
				if (!PigGameBase.editorActive)
				{
					Scale(defaultScale);
					for (int i = 0; i < bossHearts.Length; i++)
					{
						bossHearts[i] = NachoBossHeart.LaunchObj(this);
						bossHearts[i].SetBossOffset(heartOffsets[i].x, heartOffsets[i].y);
					}
					// upperCorner is the first grid entry (-40,-20). Its absolute y (20) and x
					// (40) normalise every chip offset, and cornerDist is its length (about 44.7)
					// times chipSpread and the boss scale.
					float chipSpread = 1.2f;
					chipObjs = new NachoChipBase[chipOfs.Length];
					upperCorner.set(chipOfs[0]);
					float cornerY = Mathf.Abs(upperCorner.y);
					float cornerX = Mathf.Abs(upperCorner.x);
					float cornerDist = chipSpread * scale.x * upperCorner.length();
					// Pulls inner chips toward the corners. For (-15,0): fracY 0 and fracX 0.375
					// give shiftX -20 and shiftY 25, so the offset gains (-3.5,-0.75) and becomes
					// (-18.5,-0.75). Corner chips, with both fractions at 1, stay unchanged.
					for (int j = 0; j < chipOfs.Length; j++)
					{
						float ofsY = chipOfs[j].y;
						float ofsX = chipOfs[j].x;
						float fracY = Mathf.Abs(ofsY) / cornerY;
						float fracX = Mathf.Abs(ofsX) / cornerX;
						float shiftX = (1f - fracY) * cornerY;
						if (ofsX < 0f)
						{
							shiftX *= -1f;
						}
						float shiftY = (1f - fracX) * cornerX;
						if (ofsY < 0f)
						{
							shiftY *= -1f;
						}
						chipOfs[j].add(shiftX * (fracX - 0.2f), 0.2f * shiftY * (fracY - 0.15f));
					}
					chipAnchorObjs = new AnchorObj[chipOfs.Length];
					// Each anchor sits at its reshaped offset plus a small random jitter, scaled
					// by chipSpread and the boss scale.
					for (int k = 0; k < chipOfs.Length; k++)
					{
						scrapVec1.set(chipOfs[k]);
						MathHelp.RandVector2(scrapVec2, CalnoLioBase.Rand, 3f);
						scrapVec1.add(scrapVec2);
						scrapVec1.multiply(chipSpread * scale.x);
						float anchorDist = scrapVec1.length();
						chipAnchorObjs[k] = AnchorObj.LaunchObj(scrapVec1, this);
						int chipType = CalnoLioBase.Rand.Next(3);
						// Chips farther out than 70% of cornerDist get type 3 or 4; the rest get
						// type 0, 1 or 2.
						if (anchorDist > cornerDist * 0.7f)
						{
							chipType = 3 + CalnoLioBase.Rand.Next(2);
						}
						chipObjs[k] = NachoChipBase.LaunchObj(scrapVec1, chipAnchorObjs[k], this, chipType);
					}
					// Four peppers sit at 0, 90, 180 and 270 degrees on a ring of radius 130 times
					// chipSpread and scale, with random jitter. y is halved to flatten the ring,
					// and the attach offset is stored relative to the boss.
					float pepperAngleStep = 90f;
					float pepperAngle = 0f;
					for (int l = 0; l < 4; l++)
					{
						MathHelp.RandVector2(scrapVec2, CalnoLioBase.Rand, 40f);
						scrapVec2.add(chipSpread * scale.x * 130f, 0f);
						MathHelp.RotateVector(scrapVec2, 0.017453292f * pepperAngle);
						scrapVec2.y *= 0.5f;
						pepperAngle += pepperAngleStep;
						scrapVec1.set(scrapVec2);
						scrapVec1.add(pos);
						WasabiBall wasabiBall = WasabiBall.LaunchObj(scrapVec1.x, scrapVec1.y, 0f, 1f, 0f, false, 13, null);
						if (wasabiBall != null)
						{
							wasabiBall.SetAsPepper();
							wasabiBall.SetAttach(scrapVec2, this);
							peppers[l] = wasabiBall;
						}
					}
					// Decelerates the current speed and reapplies it along the old direction.
					speed = MathHelp.Decel(speed, step, lu);
					vel.normalize();
					vel.multiply(speed);
					chead = NachoHead.LaunchObj(pos);
					chead.pos.set(pos);
					chead.ownerBoss = this;
					cheeseBody = NachoCheeseBody.LaunchObj(this);
					cheeseBody.pos.set(pos);
				}
				SetState(STATE_IDLE);
				WatchBounds();
				break;
			}
		}
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
	}

	public override void DrawJumpingCheck()
	{
		ForceDraw();
	}

	/// <summary>
	/// Draws only when forced. It forces the live chips, last index first, and then the head, at
	/// most once until drawComplete is cleared.
	/// </summary>
	public override void Draw()
	{
		if (!forceDrawn)
		{
			return;
		}
		if (!drawComplete)
		{
			if (chipObjs != null)
			{
				for (int chipIndex = chipObjs.Length - 1; chipIndex >= 0; chipIndex--)
				{
					if (chipObjs[chipIndex] != null && !chipObjs[chipIndex].Deleted())
					{
						chipObjs[chipIndex].ForceDraw();
					}
				}
			}
			if (chead != null && !chead.Deleted())
			{
				chead.ForceDraw();
			}
			drawComplete = true;
		}
	}
}
