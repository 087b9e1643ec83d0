/// <summary>
/// Nacho chips held in two fixed pools of 120 (game and editor) and handed out by LaunchObj. A chip
/// launched with a boss follows an attach object, tilting and swaying each frame; a chip launched
/// with null is a floor chip that slides, decelerates and bounces off walls on its own. When a chip
/// is captured or touched, a cheese SyrupRope tethers it to its attach object. The chip is eaten
/// (EatIt) once it is stretched past the rope break test or once no rope remains while captured.
/// EatIt notifies the eater and the boss, spawns crumbs and returns the chip to its pool.
/// </summary>
public sealed class NachoChipBase : BallGrabObj
{
	public NachoChipBase()
	{
		this.anims = new SpriteAnim[NachoChipBase.ANIMS_MAX];
		NachoChipBase.spriteAnimShared = new SpriteAnimShared[NachoChipBase.ANIMS_MAX];
		this.classType = 843;
		this.ownerBoss = null;
		this.attachObj = null;
		this.cellWidth = 32;
		this.cellHeight = 32;
		this.hitWidthHalf = 100f;
		this.hitHeightHalf = 100f;
		// hitWidthSquared is kept equal to hitWidthHalf squared; Launch later sets 32 and 1024
		// together.
		this.hitWidthSquared = this.hitWidthHalf * this.hitWidthHalf;
		this.worldType = 5;
		this.flySpeed = 0f;
		this.collIgnoreFlags = 0;
		this.suckableBall = false;
		this.suckInSpeedMax = 0f;
		this.suckInSpeedMaxSquared = 0f;
		this.flySpeed = 0f;
		this.doesFastDamage = false;
		this.doesAnySpeedDamage = false;
		this.bounceEnergy = 0f;
	}

	public static void StaticLoad()
	{
		if (NachoChipBase.spriteSheet == null)
		{
			NachoChipBase.spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		// The pools are built only once, but every call marks all entries in both pools deleted,
		// so each load starts with every chip free. objList is left pointing at the editor pool.
		if (NachoChipBase.objListGame == null)
		{
			NachoChipBase.objListGame = new NachoChipBase[NachoChipBase.objMax];
			for (int i = 0; i < NachoChipBase.objListGame.Length; i++)
			{
				NachoChipBase.objListGame[i] = new NachoChipBase();
				NachoChipBase.objListGame[i].LoadContent();
			}
			NachoChipBase.objListEditor = new NachoChipBase[NachoChipBase.objMax];
			for (int j = 0; j < NachoChipBase.objListEditor.Length; j++)
			{
				NachoChipBase.objListEditor[j] = new NachoChipBase();
				NachoChipBase.objListEditor[j].LoadContent();
			}
		}
		NachoChipBase.objList = NachoChipBase.objListGame;
		for (int k = 0; k < NachoChipBase.objList.Length; k++)
		{
			NachoChipBase.objList[k].SetDeleted();
		}
		NachoChipBase.objList = NachoChipBase.objListEditor;
		for (int l = 0; l < NachoChipBase.objList.Length; l++)
		{
			NachoChipBase.objList[l].SetDeleted();
		}
	}

	public override bool AcceptsCollisionChanges(BallObj otherBallObj)
	{
		// Balls whose classType is 845 cannot change this chip's collision response.
		return otherBallObj.classType != 845;
	}

	public override float GetMyBallScale()
	{
		// Floor chips use scale 1; attached chips use defaultScale 3.
		if (this.isFloorNacho)
		{
			return 1f;
		}
		return NachoChipBase.defaultScale;
	}

	public override void LoadContent()
	{
		this.cellWidth = 80;
		this.cellHeight = 64;
		int frameCount = 1;
		int animIndex = NachoChipBase.ANIMS_BOTTOM_LEFT_FAR;
		this.anims[animIndex] = new SpriteAnim(NachoChipBase.spriteAnimShared[animIndex], animIndex, true, NachoChipBase.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(832, 1712), frameCount, this.animTimePerFrame);
		this.cellWidth = 80;
		this.cellHeight = 64;
		animIndex = NachoChipBase.ANIMS_BOTTOM_LEFT_MID;
		this.anims[animIndex] = new SpriteAnim(NachoChipBase.spriteAnimShared[animIndex], animIndex, true, NachoChipBase.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(912, 1712), frameCount, this.animTimePerFrame);
		this.cellWidth = 96;
		this.cellHeight = 64;
		animIndex = NachoChipBase.ANIMS_BOTTOM_MID;
		this.anims[animIndex] = new SpriteAnim(NachoChipBase.spriteAnimShared[animIndex], animIndex, true, NachoChipBase.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(732, 1712), frameCount, this.animTimePerFrame);
		this.cellWidth = 96;
		this.cellHeight = 32;
		animIndex = NachoChipBase.ANIMS_BACK1;
		this.anims[animIndex] = new SpriteAnim(NachoChipBase.spriteAnimShared[animIndex], animIndex, true, NachoChipBase.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(992, 1712), frameCount, this.animTimePerFrame);
		this.cellWidth = 96;
		this.cellHeight = 32;
		animIndex = NachoChipBase.ANIMS_BACK2;
		this.anims[animIndex] = new SpriteAnim(NachoChipBase.spriteAnimShared[animIndex], animIndex, true, NachoChipBase.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(992, 1744), frameCount, this.animTimePerFrame);
		this.pos.x = 600f;
		this.pos.y = 600f;
		this.Scale(NachoChipBase.defaultScale);
		this.origin.@set(0.5f, 0.5f);
	}

	public static NachoChipBase LaunchObj(Vec2 newAttachPos, PigGameObj newAttachObj, NachoBoss newBoss, int newAnimIndex)
	{
		// The game pool is reselected here because StaticLoad leaves objList on the editor pool.
		// The first deleted chip the level accepts is launched; if none is accepted, null is
		// returned.
		NachoChipBase.objList = NachoChipBase.objListGame;
		for (int i = 0; i < NachoChipBase.objList.Length; i++)
		{
			if (NachoChipBase.objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(NachoChipBase.objList[i]) >= 0)
			{
				NachoChipBase.objList[i].Launch(newAttachPos, newAttachObj, newBoss, newAnimIndex);
				return NachoChipBase.objList[i];
			}
		}
		return null;
	}

	public void Launch(Vec2 newAttachPos, PigGameObj newAttachObj, NachoBoss newBoss, int newAnimIndex)
	{
		this.Spawn();
		this.CollOn(true);
		this.shadowAlphaLocal = 0.4f;
		// Velocity and oldVel are zeroed so a reused pooled chip does not carry motion from its
		// last life.
		this.vel.@set(0f);
		this.oldVel.@set(this.vel);
		// A null boss is what makes a floor chip; only attached chips keep an owner boss.
		if (newBoss == null)
		{
			this.isFloorNacho = true;
			this.hasMoved = false;
			this.hitWidthHalf = 32f;
			this.hitWidthSquared = 1024f;
			this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
			this.UpdateCollExtentsNoAngle();
		}
		else
		{
			this.ownerBoss = newBoss;
			this.isFloorNacho = false;
			this.hitWidthHalf = 32f;
			this.hitWidthSquared = 1024f;
		}
		// The collision rect is placed at the attach position passed in, giving the chip valid
		// extents before its first Update.
		this.collRect.FindCollRect(newAttachPos.x, newAttachPos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtentsNoAngle();
		this.attachObj = newAttachObj;
		this.lastAttachObj = this.attachObj;
		this.attachPos.@set(newAttachPos);
		this.PlayAnim(newAnimIndex, 1f);
		this.specialAttribute = 46;
		this.lastSpitterObj = (this.originalSpitterObj = null);
		this.eaterPlayer = (this.lastEaterPlayer = null);
		// Sway phase is seeded from the animation index plus up to 500 of randomness, so index 2
		// starts between 2000 and 2500 and chips on different parts do not sway in step.
		this.moveAroundTime = (float)newAnimIndex * 1000f + (float)CalnoLioBase.Rand.NextDouble() * 500f;
		this.cellWidth = (this.cellHeight = 256);
	}

	public override void SetState(int newState)
	{
		base.SetState(newState);
		if (this.currentState != STATE_CAPTURED)
		{
		}
		else
		{
			if (this.isFloorNacho)
			{
				this.hasMoved = true;
			}
			// Capture tethers the chip with a cheese rope from attachObj, unless a live rope
			// already exists.
			if (this.cheeseRope1 == null || this.cheeseRope1.Deleted())
			{
				this.cheeseRope1 = SyrupRope.LaunchObj(this.attachObj.pos, null, this.attachObj, this, SyrupRope.ANIMS_IDLE_CHEESE);
			}
		}
	}

	public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
	{
	}

	public override void SpitBall(float newDirX, float newDirY, PigGameObj spitterObj, bool spitFromAttacked)
	{
		// A floor chip cannot be spat; spitting it eats it instead.
		if (this.isFloorNacho)
		{
			this.EatIt();
		}
		else
		{
			base.SpitBall(newDirX, newDirY, spitterObj, spitFromAttacked);
			// After the base spit, the chip is re-attached to the object recorded at launch and
			// forgets the spitter.
			this.attachObj = this.lastAttachObj;
			this.lastSpitterObj = null;
		}
	}

	public override void BallHit(BallObj otherBallObj)
	{
		CollHelp.finalCollHit.Reset();
		PigGameObj.pushVec.@set(0f);
		this.normalVec.@set(0f);
		PigGameObj.scrapVec1.@set(this.pos);
		PigGameObj.scrapVec1.subtract(otherBallObj.pos);
		float touchDist = this.hitWidthHalf + otherBallObj.hitWidthHalf;
		// This counts as a touch when the centres are closer than the sum of half widths; exactly
		// coincident centres are skipped. If there is no live rope, a chip already past the break
		// distance is eaten, otherwise a rope is launched.
		if (PigGameObj.scrapVec1.length() < touchDist && !PigGameObj.scrapVec1.isZero())
		{
			this.hasMoved = true;
			if (this.cheeseRope1 == null || this.cheeseRope1.Deleted())
			{
				if (SyrupRope.greaterThenBreakTest(this.attachObj.pos, this.pos, true))
				{
					this.EatIt();
				}
				else
				{
					this.cheeseRope1 = SyrupRope.LaunchObj(this.attachObj.pos, null, this.attachObj, this, SyrupRope.ANIMS_IDLE_CHEESE);
				}
			}
		}
		base.BallHit(otherBallObj);
	}

	public override bool HitPlayerCheck(Player player)
	{
		// Only floor chips react here, and only to a live player with collision on; the
		// rope-or-eat logic matches BallHit.
		if (this.isFloorNacho && player != null && player.CollOn() && !player.Deleted())
		{
			CollHelp.finalCollHit.Reset();
			PigGameObj.pushVec.@set(0f);
			this.normalVec.@set(0f);
			PigGameObj.scrapVec1.@set(this.pos);
			PigGameObj.scrapVec1.subtract(player.pos);
			float touchDist = this.hitWidthHalf + player.hitWidthHalf;
			if (PigGameObj.scrapVec1.length() < touchDist && !PigGameObj.scrapVec1.isZero())
			{
				this.hasMoved = true;
				if (this.cheeseRope1 == null || this.cheeseRope1.Deleted())
				{
					if (SyrupRope.greaterThenBreakTest(this.attachObj.pos, this.pos, true))
					{
						this.EatIt();
					}
					else
					{
						this.cheeseRope1 = SyrupRope.LaunchObj(this.attachObj.pos, null, this.attachObj, this, SyrupRope.ANIMS_IDLE_CHEESE);
					}
				}
			}
		}
		return base.HitPlayerCheck(player);
	}

	public override void HitWallBounce(CollHit collHit)
	{
		if (this.isFloorNacho)
		{
			// Only the first wall hit in a frame resolves the bounce; later hits that frame just
			// roll back to kh, the position saved at the start of Update.
			if (!this.hadWallCollision)
			{
				if (collHit.startInside)
				{
					// The first time the chip starts inside a wall, it rolls back and reflects. If
					// it is stuck again or a player also hit it, it rolls back and restores the
					// pre-move velocity instead.
					if (this.stuckInsideSameCount == 0 && !this.hadPlayerCollision)
					{
						this.stuckInsideSameCount++;
						this.pos.@set(this.kh);
						MathHelp.ReflectVector(this.vel, collHit.normal, this.vel, collHit.bounceBallFactor, collHit.frictionBall);
					}
					else
					{
						this.pos.@set(this.kh);
						this.vel.@set(this.oldVel);
					}
				}
				else
				{
					PigGameObj.pushVec.@set(collHit.pos);
					PigGameObj.pushVec.subtract(PigGameObj.lineEndPos);
					// A push shorter than 1 unit is normalized, so the chip moves out by at least
					// one unit before reflecting and nudging along the wall normal.
					if (PigGameObj.pushVec.length2() < 1f)
					{
						PigGameObj.pushVec.normalize();
					}
					this.pos.add(PigGameObj.pushVec);
					MathHelp.ReflectVector(this.vel, collHit.normal, this.vel, collHit.bounceBallFactor, collHit.frictionBall);
					this.pos.add(collHit.normal);
				}
			}
			else
			{
				this.pos.@set(this.kh);
			}
			this.UpdateCollExtents();
			this.hadWallCollision = true;
		}
		else
		{
			base.HitWallBounce(collHit);
		}
	}

	private void SpawnChipFX()
	{
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.@set(this.pos);
		FxInfoPack.staticPack.spawnRangeX = 5f;
		FxInfoPack.staticPack.spawnRangeY = 5f;
		FxInfoPack.staticPack.speedAdd = 0.4f;
		FxInfoPack.staticPack.speedMin = 0.2f;
		FxInfoPack.staticPack.decelSpeed = 0.001f;
		FxInfoPack.staticPack.spinSpeedAdd = 0.2f;
		FxInfoPack.staticPack.spinSpeedMin = 0.05f;
		FxInfoPack.staticPack.decelSpeedSpin = 0.0001f;
		FxInfoPack.staticPack.launchAngleRange = 360f;
		FxInfoPack.staticPack.launchAngleIsVel = true;
		FxInfoPack.staticPack.newIdleAnimIndex = 85;
		FxInfoPack.staticPack.playSpeed = 0.1f;
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.randomizeFrame = true;
		FxInfoPack.staticPack.startScale = 4f;
		FxInfoPack.staticPack.endScale = 0f;
		FxInfoPack.staticPack.endAlpha = 1f;
		FxInfoPack.staticPack.lifetime = 1500f + 500f * (float)CalnoLioBase.Rand.NextDouble();
		FxChunksGeneral.LaunchGroupSpread(4);
		// One spread of 4 crumbs always launches; a second, longer-lived spread of 4 launches only
		// above the SOME particle setting.
		if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
		{
			FxInfoPack.staticPack.lifetime = 2000f + 500f * (float)CalnoLioBase.Rand.NextDouble();
			FxChunksGeneral.LaunchGroupSpread(4);
		}
	}

	private void EatIt()
	{
		if (this.eaterPlayer != null)
		{
			this.eaterPlayer.EatChompNachoChip();
		}
		this.SpawnChipFX();
		if (!this.isFloorNacho)
		{
			// ChipEaten is called before SetDeleted, because SetDeleted clears ownerBoss.
			this.ownerBoss.ChipEaten();
		}
		this.SetDeleted();
		this.SetState(STATE_DELETED);
	}

	public void StartDying()
	{
		// Already deleted chips are ignored, so the explosion, shake and sound happen once.
		if (!this.deleted)
		{
			ExplosionBig.LaunchObj(this, this.pos);
			PigGameBase.camera2D.CameraShake(250f, 20f);
			PigGameObj.PlaySoundRand(MidGame.BIG_EXPLODE_SOUND1, 2, 1f);
			this.SetDeleted();
		}
	}

	public override void SetDeleted()
	{
		// References are cleared so a pooled chip keeps no links to the old boss, attach object or
		// ropes when reused.
		this.ownerBoss = null;
		this.attachObj = null;
		this.lastAttachObj = null;
		this.cheeseRope1 = null;
		this.cheeseRope2 = null;
		base.SetDeleted();
	}

	public override Vec2 GetVelocity()
	{
		// Speeds under 0.1 are reported as the current direction at length 0.1. The result is the
		// shared pushVec, so callers must copy it before other code reuses pushVec.
		if (this.vel.length() < 0.1f)
		{
			PigGameObj.pushVec.@set(this.vel);
			PigGameObj.pushVec.normalize();
			PigGameObj.pushVec.multiply(0.1f);
			return PigGameObj.pushVec;
		}
		return this.vel;
	}

	public override void Update(FrameTime frameTime)
	{
		// The frame step is scaled by lm. When the editor is active, only currentStateTime and the
		// base update advance.
		float step = frameTime.GetStep() * this.lm;
		this.currentStateTime += step;
		if (!PigGameBase.editorActive)
		{
			// kh records the start-of-frame position that HitWallBounce rolls back to.
			this.kh.@set(this.pos);
			if (this.isFloorNacho)
			{
				if (this.hasMoved && SyrupRope.greaterThenBreakTest(this.attachObj.pos, this.pos, true))
				{
					this.EatIt();
				}
				// The stuck counter resets after any frame without a wall hit, and oldVel is only
				// refreshed while the chip is not stuck, so a rollback restores a velocity from
				// before the chip got stuck.
				if (!this.hadWallCollision)
				{
					this.stuckInsideSameCount = 0;
				}
				if (this.stuckInsideSameCount == 0)
				{
					if (!this.hadWallCollision)
					{
						this.kh.@set(this.pos);
					}
					this.oldVel.@set(this.vel);
				}
				this.hadWallCollision = false;
				this.hadPlayerCollision = false;
				// The chip moves by velocity times step. Speed then decays through MathHelp.Decel
				// at rate 5E-05 and is reapplied along the same direction.
				this.pos.add(step * this.vel.x, step * this.vel.y);
				this.currSpeed = this.vel.length();
				this.currSpeed = MathHelp.Decel(this.currSpeed, step, 5E-05f);
				this.vel.normalize();
				this.vel.multiply(this.currSpeed);
			}
			if (this.currentState != STATE_CAPTURED)
			{
			}
			else
			{
				// A captured chip with neither rope alive is eaten.
				if (this.cheeseRope1 == null || this.cheeseRope1.Deleted())
				{
					if (this.cheeseRope2 == null || this.cheeseRope2.Deleted())
					{
						this.EatIt();
					}
				}
			}
			if (this.attachObj != null && !this.isFloorNacho)
			{
				// An attached chip sits at attachPos scaled by the attach object's scale, offset
				// from that object's position.
				PigGameObj.scrapVec1.@set(this.attachPos);
				PigGameObj.scrapVec1.multiply(this.attachObj.scale);
				PigGameObj.scrapVec1.add(this.attachObj.pos);
				this.pos.@set(PigGameObj.scrapVec1);
				PigGameObj.scrapVec1.@set(this.pos);
				PigGameObj.scrapVec1.subtract(this.ownerBoss.pos);
				float x = PigGameObj.scrapVec1.x;
				float tiltPerUnit = 0.1f;
				// Tilt is 0.1 degree per unit of x offset from the boss, kept positive by
				// wrapping: x = -50 gives 355 degrees, x = 30 gives 3.
				if (x > 0f)
				{
					this.angle = x * tiltPerUnit;
				}
				else
				{
					this.angle = 360f + x * tiltPerUnit;
				}
				// Sway advances with the boss head's current speed, adding up to ±8 degrees of
				// rocking.
				this.moveAroundTime += step * this.ownerBoss.chead.currSpeed;
				this.angle += 8f * UnityEngine.Mathf.Sin(0.01f * this.moveAroundTime);
			}
			this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
			this.UpdateCollExtentsNoAngle();
		}
		base.Update(frameTime);
	}

	private static float defaultScale = 3f;

	private Vec2 attachPos = new Vec2();

	private Vec2 normalVec = new Vec2();

	private PigGameObj lastAttachObj;

	private PigGameObj attachObj;

	public bool isFloorNacho;

	public bool hasMoved;

	public NachoBoss ownerBoss;

	private static SpriteSheet spriteSheet;

	private static SpriteAnimShared[] spriteAnimShared;

	public float playSpeed = 1f;

	public const int ANIMS_BOTTOM_LEFT_FAR = 0;

	public const int ANIMS_BOTTOM_LEFT_MID = 1;

	public const int ANIMS_BOTTOM_MID = 2;

	public const int ANIMS_BACK1 = 3;

	public const int ANIMS_BACK2 = 4;

	public const int ANIMS_MAX = 5;

	public const int objMax = 120;

	private static NachoChipBase[] objList;

	private static NachoChipBase[] objListGame;

	private static NachoChipBase[] objListEditor;

	private SyrupRope cheeseRope1;

	private SyrupRope cheeseRope2;

	private float moveAroundTime;

	protected float dyingExplodeTimer;

	protected static float dyingExplodeTimeMax = 100f;

	protected static float dyingTimeTrigger = 200f;

	protected static float dyingTime = 400f;
}
