/*
 * Pooled sprite pieces of a composite boss. Each part sticks to a parent object at a scaled
 * offset, can bob or pulse its scale, and is drawn only when DrawByParent is called. StaticLoad
 * loads the shared sprite sheet and builds two fixed pools of 30 parts, one for the game and one
 * for the editor. It must run before LaunchObj, which takes the first free part from the pool that
 * matches the editor flag. Launch resets a part and binds its parent. Update then rebuilds
 * position, pulse and collision rectangle from the parent's position each frame until SetDeleted
 * drops the parent.
 */
using UnityEngine;
public sealed class LederhosenBossPart : PillBugBase
{
	/// <summary>
	/// Loaded once by StaticLoad and passed to every SpriteAnim built in LoadContent, so it must
	/// exist before any LoadContent call.
	/// </summary>
	private static SpriteSheet spriteSheet;

	/// <summary>
	/// Reassigned to a fresh 19-slot array by each constructor call; LoadContent hands the current
	/// slots to each new SpriteAnim.
	/// </summary>
	private static SpriteAnimShared[] spriteAnimShared;

	/// <summary>
	/// Default speed for PlayAnim(int); LoadContent also starts the hat animation at this speed.
	/// </summary>
	public float playSpeed = 0.4f;

	/// <summary>
	/// Offset from the parent's position before scaling. Update multiplies it by startingScale / 2
	/// and mirrors x by parentDir.
	/// </summary>
	public Vec2 attachOfs = new Vec2();

	/// <summary>
	/// Goal that attachOfs eases toward each frame; setting only this field makes a part slide
	/// rather than jump.
	/// </summary>
	public Vec2 targetOfs = new Vec2();

	/// <summary>
	/// Chooses one of the PULSE_STATE_* modes in Update. Values with no case, such as
	/// PULSE_STATE_OFF, leave position at the attach point and scale as last set.
	/// </summary>
	public int pulseState = 1;

	public float pulseY = 4f;

	private static float pulseScale = 0.2f;

	private static float pulseSpeedVibrate = 0.03f;

	private static float pulseSpeedVibrateSlow = 0.005f;

	private static float pulseSpeed = 0.005f;

	public const int PULSE_STATE_OFF = 0;

	public const int PULSE_STATE_POS_Y = 1;

	public const int PULSE_STATE_SCALE = 2;

	public const int PULSE_STATE_VIBRATE = 3;

	public const int PULSE_STATE_VIBRATE_SLOW = 4;

	/// <summary>
	/// Phase shift added to currentStateTime before the sine, so parts with different offsets pulse
	/// out of step.
	/// </summary>
	public float pulseTimeOffset;

	/// <summary>
	/// Part's own horizontal flip (1 or -1), multiplied with parentDir to get the sign of the x
	/// scale.
	/// </summary>
	public int facingDirX = 1;

	private int parentDir = 1;

	public const int ANIMS_HAT = 0;

	public const int ANIMS_ANTENNA = 1;

	public const int ANIMS_BACK_ARMS = 2;

	public const int ANIMS_BACK_ARMS_THROW = 3;

	public const int ANIMS_FRONT_ARMS = 4;

	public const int ANIMS_FRONT_ARMS_THROW = 5;

	public const int ANIMS_FRONT_ARMS_DRINK = 6;

	public const int ANIMS_FACE_REGULAR = 7;

	public const int ANIMS_FACE_DRUNK = 8;

	public const int ANIMS_FACE_ANGRY = 9;

	public const int ANIMS_FACE_THROW = 10;

	public const int ANIMS_RUNNING_LEGS = 11;

	public const int ANIMS_STANDING_LEGS = 12;

	public const int ANIMS_BEER_CLOSED = 13;

	public const int ANIMS_BEER_OPEN = 14;

	public const int ANIMS_BEER_OPEN_FULL = 15;

	public const int ANIMS_BEER_DRINK = 16;

	public const int ANIMS_BIG_SHADOW = 17;

	public const int ANIMS_FACE_LAUGH = 18;

	/// <summary>
	/// Size of the per-part anims array and the shared-anim array; indices 0 to 18 are the ANIMS_*
	/// constants.
	/// </summary>
	public const int ANIMS_MAX = 19;

	private PigGameObj parentObj;

	private SpriteAnim shadowAnim;

	/// <summary>
	/// Only the y component is read: DrawByParent places the big shadow at the parent's y plus this
	/// value times startingScale / 2.
	/// </summary>
	public Vec2 shadowOfsBeer = new Vec2(0f, 120f);

	public bool useBigShadow;

	public bool showFoam;

	/// <summary>
	/// Gates foam bursts while showFoam is set; each time it is ready UpdateFoam resets it and
	/// launches one burst.
	/// </summary>
	private DelayTimer foamTimer = new DelayTimer(50f);

	/// <summary>
	/// Base scale for the sprite, the x mirroring and the pulse centre; LoadContent overwrites this
	/// default with LederhosenBoss.defaultScale.
	/// </summary>
	public float startingScale = 2f;

	public const int objMax = 30;

	/// <summary>
	/// Working pointer that is switched between the two pools; after StaticLoad it is left on the
	/// editor pool until LaunchObj chooses again.
	/// </summary>
	private static LederhosenBossPart[] objList;

	private static LederhosenBossPart[] objListGame;

	private static LederhosenBossPart[] objListEditor;

	/// <summary>
	/// Sets fixed per-class properties. The 32x32 cell size is only a start value, because
	/// LoadContent changes the cell size for each animation.
	/// </summary>
	public LederhosenBossPart()
	{
		this.classType = 824;
		this.anims = new SpriteAnim[19];
		LederhosenBossPart.spriteAnimShared = new SpriteAnimShared[19];
		this.cellWidth = 32;
		this.cellHeight = 32;
		// A square 160x160 hit box (half-size 80), with hitWidthSquared = 80 * 80 = 6400.
		this.hitWidthHalf = 80f;
		this.hitHeightHalf = this.hitWidthHalf;
		this.worldType = 5;
		this.hitWidthSquared = this.hitWidthHalf * this.hitWidthHalf;
		this.suctionBallMag = 0f;
		this.flySpeed = 0.4f;
	}

	/// <summary>
	/// Shorthand that uses the part's own playSpeed.
	/// </summary>
	public void PlayAnim(int animIndex)
	{
		this.PlayAnim(animIndex, this.playSpeed);
	}

	/// <summary>
	/// Replaces the base version without calling it: it clears lastSpitterObj and restarts the
	/// state clock, which also restarts the pulse phase.
	/// </summary>
	public override void SetState(int newState)
	{
		this.lastSpitterObj = null;
		this.currentState = newState;
		this.currentStateTime = 0f;
	}

	/// <summary>
	/// Idempotent for allocation: the sheet and the two 30-slot pools are created only on the first
	/// call. Every call marks every part in both pools deleted, so it also acts as a reset between
	/// levels or editor sessions.
	/// </summary>
	public static void StaticLoad()
	{
		if (LederhosenBossPart.spriteSheet == null)
		{
			LederhosenBossPart.spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		if (LederhosenBossPart.objListGame == null)
		{
			LederhosenBossPart.objListGame = new LederhosenBossPart[30];
			for (int i = 0; i < LederhosenBossPart.objListGame.Length; i++)
			{
				// The sheet above is already loaded here, because LoadContent passes it into each
				// SpriteAnim.
				LederhosenBossPart.objListGame[i] = new LederhosenBossPart();
				LederhosenBossPart.objListGame[i].LoadContent();
			}
			LederhosenBossPart.objListEditor = new LederhosenBossPart[30];
			for (int i = 0; i < LederhosenBossPart.objListEditor.Length; i++)
			{
				LederhosenBossPart.objListEditor[i] = new LederhosenBossPart();
				LederhosenBossPart.objListEditor[i].LoadContent();
			}
		}
		// Both pools are cleared through objList, which is why it ends up pointing at the editor
		// pool.
		LederhosenBossPart.objList = LederhosenBossPart.objListGame;
		for (int i = 0; i < LederhosenBossPart.objList.Length; i++)
		{
			LederhosenBossPart.objList[i].SetDeleted();
		}
		LederhosenBossPart.objList = LederhosenBossPart.objListEditor;
		for (int i = 0; i < LederhosenBossPart.objList.Length; i++)
		{
			LederhosenBossPart.objList[i].SetDeleted();
		}
	}

	/// <summary>
	/// Builds all animations on the shared sheet, setting cellWidth/cellHeight just before each
	/// one. The fields are left at the last values written, 48x32 from the laughing face, and
	/// DrawByParent later draws with that size.
	/// </summary>
	public override void LoadContent()
	{
		int tileSize = 32;
		int animIndex = LederhosenBossPart.ANIMS_HAT;
		this.cellWidth = tileSize * 2;
		this.cellHeight = tileSize;
		// Hat cell is 64x32 (two tiles wide), one frame, looping.
		this.anims[animIndex] = new SpriteAnim(LederhosenBossPart.spriteAnimShared[animIndex], animIndex, true, LederhosenBossPart.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(992, 864), 1, this.animTimePerFrame);
		animIndex = LederhosenBossPart.ANIMS_ANTENNA;
		this.cellWidth = tileSize;
		this.cellHeight = tileSize;
		this.anims[animIndex] = new SpriteAnim(LederhosenBossPart.spriteAnimShared[animIndex], animIndex, true, LederhosenBossPart.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(896, 928), 1, this.animTimePerFrame);
		animIndex = LederhosenBossPart.ANIMS_BACK_ARMS;
		this.cellWidth = tileSize;
		this.cellHeight = tileSize * 2;
		this.anims[animIndex] = new SpriteAnim(LederhosenBossPart.spriteAnimShared[animIndex], animIndex, true, LederhosenBossPart.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(928, 928), 1, this.animTimePerFrame);
		animIndex = LederhosenBossPart.ANIMS_BACK_ARMS_THROW;
		this.cellWidth = tileSize;
		this.cellHeight = tileSize * 2;
		this.anims[animIndex] = new SpriteAnim(LederhosenBossPart.spriteAnimShared[animIndex], animIndex, true, LederhosenBossPart.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(960, 928), 1, this.animTimePerFrame);
		animIndex = LederhosenBossPart.ANIMS_FRONT_ARMS_DRINK;
		this.cellWidth = tileSize * 2;
		this.cellHeight = tileSize * 2;
		this.anims[animIndex] = new SpriteAnim(LederhosenBossPart.spriteAnimShared[animIndex], animIndex, true, LederhosenBossPart.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(992, 928), 1, this.animTimePerFrame);
		animIndex = LederhosenBossPart.ANIMS_FRONT_ARMS_THROW;
		this.cellWidth = tileSize * 2;
		this.cellHeight = tileSize * 2;
		this.anims[animIndex] = new SpriteAnim(LederhosenBossPart.spriteAnimShared[animIndex], animIndex, true, LederhosenBossPart.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1056, 928), 1, this.animTimePerFrame);
		animIndex = LederhosenBossPart.ANIMS_FRONT_ARMS;
		this.cellWidth = tileSize * 2;
		this.cellHeight = tileSize * 2;
		this.anims[animIndex] = new SpriteAnim(LederhosenBossPart.spriteAnimShared[animIndex], animIndex, true, LederhosenBossPart.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1312, 816), 1, this.animTimePerFrame);
		animIndex = LederhosenBossPart.ANIMS_FACE_REGULAR;
		this.cellWidth = 48;
		this.cellHeight = tileSize;
		this.anims[animIndex] = new SpriteAnim(LederhosenBossPart.spriteAnimShared[animIndex], animIndex, true, LederhosenBossPart.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1568, 832), 1, this.animTimePerFrame);
		animIndex = LederhosenBossPart.ANIMS_FACE_DRUNK;
		this.cellWidth = 48;
		this.cellHeight = tileSize;
		this.anims[animIndex] = new SpriteAnim(LederhosenBossPart.spriteAnimShared[animIndex], animIndex, true, LederhosenBossPart.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(896, 896), 1, this.animTimePerFrame);
		animIndex = LederhosenBossPart.ANIMS_FACE_ANGRY;
		this.cellWidth = 48;
		this.cellHeight = tileSize;
		this.anims[animIndex] = new SpriteAnim(LederhosenBossPart.spriteAnimShared[animIndex], animIndex, true, LederhosenBossPart.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(944, 896), 1, this.animTimePerFrame);
		animIndex = LederhosenBossPart.ANIMS_FACE_THROW;
		this.cellWidth = 48;
		this.cellHeight = tileSize;
		this.anims[animIndex] = new SpriteAnim(LederhosenBossPart.spriteAnimShared[animIndex], animIndex, true, LederhosenBossPart.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(992, 896), 1, this.animTimePerFrame);
		animIndex = LederhosenBossPart.ANIMS_RUNNING_LEGS;
		this.cellWidth = tileSize * 2;
		this.cellHeight = tileSize * 2;
		// Running legs and the laughing face are the only animations given 2 frames; all others
		// have 1.
		this.anims[animIndex] = new SpriteAnim(LederhosenBossPart.spriteAnimShared[animIndex], animIndex, true, LederhosenBossPart.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1120, 816), 2, this.animTimePerFrame);
		animIndex = LederhosenBossPart.ANIMS_STANDING_LEGS;
		this.cellWidth = tileSize * 2;
		this.cellHeight = tileSize * 2;
		this.anims[animIndex] = new SpriteAnim(LederhosenBossPart.spriteAnimShared[animIndex], animIndex, true, LederhosenBossPart.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1248, 816), 1, this.animTimePerFrame);
		animIndex = LederhosenBossPart.ANIMS_BEER_CLOSED;
		this.cellWidth = 80;
		this.cellHeight = 112;
		this.anims[animIndex] = new SpriteAnim(LederhosenBossPart.spriteAnimShared[animIndex], animIndex, true, LederhosenBossPart.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1120, 880), 1, this.animTimePerFrame);
		animIndex = LederhosenBossPart.ANIMS_BEER_OPEN;
		this.cellWidth = 80;
		this.cellHeight = 112;
		this.anims[animIndex] = new SpriteAnim(LederhosenBossPart.spriteAnimShared[animIndex], animIndex, true, LederhosenBossPart.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1200, 880), 1, this.animTimePerFrame);
		animIndex = LederhosenBossPart.ANIMS_BEER_DRINK;
		this.cellWidth = 80;
		this.cellHeight = 112;
		this.anims[animIndex] = new SpriteAnim(LederhosenBossPart.spriteAnimShared[animIndex], animIndex, true, LederhosenBossPart.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1280, 880), 1, this.animTimePerFrame);
		animIndex = LederhosenBossPart.ANIMS_BEER_OPEN_FULL;
		this.cellWidth = 80;
		this.cellHeight = 112;
		this.anims[animIndex] = new SpriteAnim(LederhosenBossPart.spriteAnimShared[animIndex], animIndex, true, LederhosenBossPart.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1360, 880), 1, this.animTimePerFrame);
		animIndex = LederhosenBossPart.ANIMS_BIG_SHADOW;
		this.cellWidth = tileSize * 3;
		this.cellHeight = tileSize;
		this.anims[animIndex] = new SpriteAnim(LederhosenBossPart.spriteAnimShared[animIndex], animIndex, true, LederhosenBossPart.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1376, 832), 1, this.animTimePerFrame);
		// The shadow plays as a separate external animation at speed 1, so it can animate and draw
		// alongside whatever currentAnim is.
		this.shadowAnim = this.PlayAnimExternal(LederhosenBossPart.ANIMS_BIG_SHADOW, 1f);
		animIndex = LederhosenBossPart.ANIMS_FACE_LAUGH;
		this.cellWidth = 48;
		this.cellHeight = tileSize;
		this.anims[animIndex] = new SpriteAnim(LederhosenBossPart.spriteAnimShared[animIndex], animIndex, true, LederhosenBossPart.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1472, 832), 2, this.animTimePerFrame);
		// Gives every part a valid currentAnim, which DrawByParent needs because it calls
		// currentAnim without a null check.
		this.PlayAnim(LederhosenBossPart.ANIMS_HAT, this.playSpeed);
		this.startingScale = LederhosenBoss.defaultScale;
		this.scale.set(this.startingScale);
		this.origin.set(0.5f);
	}

	/// <summary>
	/// Returns the first pool entry that is deleted and that the current level also accepts
	/// (GetNewPillBugObj &gt;= 0). If the level refuses one free part, the search moves on to the
	/// next. Returns null when all 30 parts are busy or all are refused.
	/// </summary>
	public static LederhosenBossPart LaunchObj(Vec2 newSpawnPos, Vec2 newAttachOfs, LederhosenBoss newParent)
	{
		if (PigGameBase.editorActive)
		{
			LederhosenBossPart.objList = LederhosenBossPart.objListEditor;
		}
		else
		{
			LederhosenBossPart.objList = LederhosenBossPart.objListGame;
		}
		for (int i = 0; i < LederhosenBossPart.objList.Length; i++)
		{
			if (LederhosenBossPart.objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(LederhosenBossPart.objList[i]) >= 0)
			{
				LederhosenBossPart.objList[i].Launch(newSpawnPos, newAttachOfs, newParent);
				return LederhosenBossPart.objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Resets a pooled part for a new use. It binds the parent first, because Update reads
	/// parentObj.pos every frame without a null check.
	/// </summary>
	public void Launch(Vec2 newPos, Vec2 newAttachOfs, PigGameObj newParent)
	{
		this.parentObj = newParent;
		this.specialAttribute = 20;
		// Spawn runs before the position and offsets are set, so the fields written below are not
		// changed afterwards by Spawn.
		this.Spawn();
		this.partType = -1;
		this.pos.set(newPos);
		this.attachOfs.set(newAttachOfs);
		// Target equals the start offset, so a fresh part does not drift until someone changes
		// targetOfs.
		this.targetOfs.set(this.attachOfs);
		this.angle = 0f;
		this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		this.stuckInsideSameCount = 0;
		this.hadPlayerCollision = false;
		this.showFoam = false;
		// Collision starts off; the debug rectangle in DrawByParent is drawn only while it is on.
		this.CollOn(false);
		this.vel.set(0f);
		this.SetState(STATE_SETUP_WAIT);
		this.kh.set(this.pos);
		this.lastSpawnPos.set(this.pos);
		this.oldVel.set(this.vel);
	}

	/// <summary>
	/// The base delete runs first, then the state is set to STATE_DELETED, then the parent link is
	/// dropped. Update must not run on a deleted part, since it reads parentObj.
	/// </summary>
	public override void SetDeleted()
	{
		base.SetDeleted();
		this.SetState(STATE_DELETED);
		this.parentObj = null;
	}

	/// <summary>
	/// Example: facingDirX 1, parentDir -1, startingScale 2 gives Scale(-2, 2), a horizontally
	/// mirrored part. The scale pulse modes rebuild scale every frame from the stored parentDir.
	/// </summary>
	public void UpdateFacingDir(int newParentDir)
	{
		this.parentDir = newParentDir;
		this.Scale((float)this.facingDirX * (float)this.parentDir * this.startingScale, this.startingScale);
	}

	/// <summary>
	/// Tests against class 825 and against other parts (824, this class) are skipped, so boss
	/// pieces do not collide with each other.
	/// </summary>
	public override void BallTest(BallObj otherBallObj)
	{
		if (otherBallObj.classType != 825 && otherBallObj.classType != 824)
		{
			base.BallTest(otherBallObj);
		}
	}

	/// <summary>
	/// Same class filter as BallTest, so hits from these classes are never passed to the base
	/// handling.
	/// </summary>
	public override void BallHit(BallObj otherBallObj)
	{
		if (otherBallObj.classType != 825 && otherBallObj.classType != 824)
		{
			base.BallHit(otherBallObj);
		}
	}

	/// <summary>
	/// Advances the timer by the scaled step. Each time it becomes ready, it resets and launches
	/// one foam burst of 4 at the part's position.
	/// </summary>
	private void UpdateFoam(float timestep)
	{
		this.foamTimer.update(timestep);
		if (this.foamTimer.isReady())
		{
			this.foamTimer.reset();
			LederhosenBeerBall.LaunchBeerFoam(4, this.pos);
		}
	}

	/// <summary>
	/// Order matters: the position is rebuilt from the parent first, then the pulse is added, and
	/// only then is the collision box recomputed, so the hit box follows the bobbing sprite.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
		if (this.currentAnim != null)
		{
			this.currentAnim.Update(frameTime);
		}
		// The scaled step (GetStep * lm) drives the state clock and foam; the animations get the
		// raw frameTime.
		float step = frameTime.GetStep() * this.lm;
		this.currentStateTime += step;
		if (this.useBigShadow)
		{
			this.shadowAnim.Update(frameTime);
		}
		// Example: startingScale 2 gives ofsScale 1. With attachOfs (10, -20) and parentDir -1,
		// the part sits at parent + (-10, -20).
		this.pos.set(this.parentObj.pos);
		float ofsScale = this.startingScale / 2f;
		this.pos.add(ofsScale * (float)this.parentDir * this.attachOfs.x, ofsScale * this.attachOfs.y);
		// The lerp runs after the position is computed, so a new target shows one frame later. The
		// factor 0.5 is per frame and does not use step, so the easing rate follows frame rate.
		this.attachOfs.lerp(this.targetOfs, 0.5f);
		if (this.showFoam)
		{
			this.UpdateFoam(step);
		}
		// All modes use sin((currentStateTime + pulseTimeOffset) * speed). Speed 0.005 gives a
		// period of about 1257 time units, and 0.03 gives about 209.
		switch (this.pulseState)
		{
		case LederhosenBossPart.PULSE_STATE_POS_Y:
		{
			// Bobs up to ±4 units (pulseY) vertically around the attach point.
			float bobY = this.pulseY * Mathf.Sin((this.currentStateTime + this.pulseTimeOffset) * LederhosenBossPart.pulseSpeed);
			PigGameObj.scrapVec1.set(0f, bobY);
			this.pos.add(PigGameObj.scrapVec1);
			break;
		}
		case LederhosenBossPart.PULSE_STATE_SCALE:
		{
			// With startingScale 2 the scale swings from 1.8 to 2.2 (±pulseScale). The x sign is
			// reapplied from facingDirX * parentDir.
			float pulsedScale = LederhosenBossPart.pulseScale * Mathf.Sin((this.currentStateTime + this.pulseTimeOffset) * LederhosenBossPart.pulseSpeed) + this.startingScale;
			this.Scale((float)this.facingDirX * (float)this.parentDir * pulsedScale, pulsedScale);
			break;
		}
		case LederhosenBossPart.PULSE_STATE_VIBRATE:
		{
			// Same ±0.2 swing as PULSE_STATE_SCALE, but six times faster.
			float pulsedScale = LederhosenBossPart.pulseScale * Mathf.Sin((this.currentStateTime + this.pulseTimeOffset) * LederhosenBossPart.pulseSpeedVibrate) + this.startingScale;
			this.Scale((float)this.facingDirX * (float)this.parentDir * pulsedScale, pulsedScale);
			break;
		}
		case LederhosenBossPart.PULSE_STATE_VIBRATE_SLOW:
		{
			// The speed constant equals pulseSpeed, so this currently pulses at the same rate as
			// PULSE_STATE_SCALE.
			float pulsedScale = LederhosenBossPart.pulseScale * Mathf.Sin((this.currentStateTime + this.pulseTimeOffset) * LederhosenBossPart.pulseSpeedVibrateSlow) + this.startingScale;
			this.Scale((float)this.facingDirX * (float)this.parentDir * pulsedScale, pulsedScale);
			break;
		}
		}
		this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
	}

	/// <summary>
	/// Empty on purpose for this class: the part appears only when DrawByParent is called, so the
	/// parent controls draw order.
	/// </summary>
	public override void Draw()
	{
	}

	/// <summary>
	/// Draws the optional shadow first so it sits beneath the part, then the current animation,
	/// then a debug box when collision is on.
	/// </summary>
	public void DrawByParent()
	{
		if (!this.drawOn)
		{
			return;
		}
		if (this.useBigShadow)
		{
			float ofsScale = this.startingScale / 2f;
			// The shadow's x follows the part, but its y stays tied to the parent. With
			// startingScale 2 that is parent y + 120, so bobbing does not move the shadow.
			PigGameObj.scrapDrawVec1.set(this.pos.x, this.parentObj.pos.y + ofsScale * this.shadowOfsBeer.y);
			this.shadowAnim.Draw(PigGameObj.scrapDrawVec1, 0f, this.origin, this.scale, this.Red(), this.Green(), this.Blue(), 0.8f, 0);
		}
		// The frame is clamped into range before drawing, so a frame index past the end is not
		// used to pick a cell.
		this.currentAnim.ClampFrameNum();
		this.DrawSpriteAnimCamera(this.currentAnim, 0, (float)this.cellWidth, (float)this.cellHeight);
		this.drawComplete = true;
		if (this.collOn)
		{
			PigGameBase.debugDraw.DrawRect(this.collRect.min, this.collRect.max, 1f, 1f, 0.3f);
		}
	}
}
