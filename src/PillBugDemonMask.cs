/// <summary>
/// A pooled boss-style enemy built as a two-piece mask: a head top and a jaw that spread apart,
/// drift toward a target player, then slam together to hit wall objects and nearby players. Update
/// drives a state machine that repeats SETUP_WAIT, MASK_OPENING, MASK_TRACKING, MASK_PRE_SMASH,
/// MASK_SMASH, MASK_SMASH_POST, then back to MASK_OPENING; a damage hit of type 32 detours through
/// STATE_PLAYER_HIT into SMASH_POST. StaticLoad must run before LaunchObj, because it builds the
/// fixed game and editor pools that LaunchObj recycles. Draw layers the mirrored left/right parts
/// through the static lastDraw* scratch fields, so each prep must be followed directly by its draw.
/// </summary>
public sealed class PillBugDemonMask : PillBugBase
{
	private static SpriteSheet spriteSheet = null;

	private static SpriteAnimShared[] spriteAnimShared = null;

	private SpriteAnim headAnim;

	private SpriteAnim bugAnim;

	private SpriteAnim jawAnim;

	private SpriteAnim jetAnim;

	private SpriteAnim jetFireAnim;

	private SpriteAnim eyeFlashAnim;

	private SpriteAnim hairAnim;

	/// <summary>
	/// Cap on each hair tip's speed in UpdateHair.
	/// </summary>
	private static float hairVelMax = 0.2f;

	/// <summary>
	/// Size of each hair's constant outward acceleration, set along the hair's rest direction in
	/// Launch.
	/// </summary>
	private static float hairAccMag = 0.0005f;

	private const int ANIMS_HEAD_TOP = 0;

	private const int ANIMS_HEAD_JAW = 1;

	private const int ANIMS_PILLBUG_MIDDLE = 2;

	private const int ANIMS_PILLBUG_LEFT = 3;

	private const int ANIMS_PILLBUG_RIGHT = 4;

	private const int ANIMS_PILLBUG_UP = 5;

	private const int ANIMS_PILLBUG_DOWN = 6;

	private const int ANIMS_EYE_FLASH = 7;

	private const int ANIMS_JET = 8;

	private const int ANIMS_JET_FIRE = 9;

	private const int ANIMS_HAIR = 10;

	private const int ANIMS_MAX = 11;

	/// <summary>
	/// Mirrored pairs: each left part has a negated y offset and -1 in the seventh argument, and
	/// each right part has +1. DrawAttachPair draws both members of a pair with one sprite.
	/// </summary>
	private BossPart partHeadLeft = new BossPart(new Vec2(0f, 0f), 0f, 0.004f, 0.004f, 0.03f, 0.1f, -1f, 1f);

	private BossPart partHeadRight = new BossPart(new Vec2(0f, 0f), 0f, 0.004f, 0.004f, 0.03f, 0.1f, 1f, 1f);

	private BossPart partJawLeft = new BossPart(new Vec2(0f, 0f), 0f, 0.004f, 0.004f, 0.03f, 0.1f, -1f, 1f);

	private BossPart partJawRight = new BossPart(new Vec2(0f, 0f), 0f, 0.004f, 0.004f, 0.03f, 0.1f, 1f, 1f);

	private BossPart partEyeFlashLeft = new BossPart(new Vec2(-2f, -8f), 0f, 0.004f, 0.004f, 0.03f, 0.1f, -1f, 1f);

	private BossPart partEyeFlashRight = new BossPart(new Vec2(-2f, 8f), 0f, 0.004f, 0.004f, 0.03f, 0.1f, 1f, 1f);

	private BossPart partJetLeft = new BossPart(new Vec2(20f, -30f), 0f, 0.004f, 0.004f, 0.03f, 0.1f, -1f, 1f);

	private BossPart partJetRight = new BossPart(new Vec2(20f, 30f), 0f, 0.004f, 0.004f, 0.03f, 0.1f, 1f, 1f);

	private BossPart partJetFireLeft = new BossPart(new Vec2(30f, -30f), 0f, 0.004f, 0.004f, 0.03f, 0.1f, -1f, 1f);

	private BossPart partJetFireRight = new BossPart(new Vec2(30f, 30f), 0f, 0.004f, 0.004f, 0.03f, 0.1f, 1f, 1f);

	private BossPart partUnderJetLeft = new BossPart(new Vec2(26f, -18f), 0f, 0.004f, 0.004f, 0.03f, 0.1f, -1f, 1f);

	private BossPart partUnderJetRight = new BossPart(new Vec2(26f, 18f), 0f, 0.004f, 0.004f, 0.03f, 0.1f, 1f, 1f);

	private BossPart partUnderJetFireLeft = new BossPart(new Vec2(40f, -18f), 0f, 0.004f, 0.004f, 0.03f, 0.1f, -1f, 1f);

	private BossPart partUnderJetFireRight = new BossPart(new Vec2(40f, 18f), 0f, 0.004f, 0.004f, 0.03f, 0.1f, 1f, 1f);

	private static float hairVelMaxAttack = 100f;

	private static float startHairDist = 40f;

	private static float endHairDist = 50f;

	private Vec2[] hairPos = new Vec2[16];

	private Vec2[] hairEndPos = new Vec2[16];

	private Vec2[] hairVel = new Vec2[16];

	private Vec2[] hairAcc = new Vec2[16];

	private Vec2 headOffsetVel = new Vec2();

	private Vec2 originBug = new Vec2(0.5f, 0.5f);

	private Vec2 originHair = new Vec2(0f, 0.5f);

	/// <summary>
	/// Closed (Min) and open (Max) vertical offsets for the jaw and head. Opening lerps Min to Max
	/// and the smash lerps back, so the two halves move in opposite directions, 450 units each way.
	/// </summary>
	private static float jawOffsetYMin = 20f;

	private static float headOffsetYMin = 0f;

	private float jawOffsetY = PillBugDemonMask.jawOffsetYMin;

	private float headOffsetY = PillBugDemonMask.headOffsetYMin;

	private static float jawOffsetYMax = 450f;

	private static float headOffsetYMax = -450f;

	/// <summary>
	/// Phase clock for the shake sine wave; restarted when a smash is triggered.
	/// </summary>
	private float totalTime;

	private Vec2 oldDrawPos = new Vec2();

	/// <summary>
	/// The shake amplitude shrinks by shakeSpeed per unit of timestep. Starting from 40, it reaches
	/// zero after 40 / 0.08 = 500 units, and then shaking stops.
	/// </summary>
	private float shakeSpeed = 0.08f;

	private float shakeSize = 40f;

	private Vec2 shakePos = new Vec2();

	/// <summary>
	/// True shakes along x and false along y; a smash trigger always picks x.
	/// </summary>
	private bool shakeSide;

	/// <summary>
	/// Deceleration used while moving faster than flySpeed; decelMagPreSmash is a much stronger
	/// brake applied during PRE_SMASH and SMASH.
	/// </summary>
	private float decelMag = 0.006f;

	private float decelMagPreSmash = 0.1f;

	private Vec2 pushVec = new Vec2();

	private Vec2 targetPos = new Vec2();

	/// <summary>
	/// The target point sits this far above the player's targeting position (y is reduced by it).
	/// </summary>
	private static float targetYOffset = 32f;

	/// <summary>
	/// Tracking ends and PRE_SMASH starts when the target point is within this distance. The
	/// smaller radius is the reach of AttackPlayerDirect's damage.
	/// </summary>
	private static float attackTargetRadius = 128f;

	private static float attackTargetRadiusSmall = 48f;

	private static float shakeSizeStart = 40f;

	private static float acc = 0.003f;

	/// <summary>
	/// Durations, in the same units as the accumulated timestep, that the state machine compares
	/// against currentStateTime.
	/// </summary>
	private static float playerHitTime = 4000f;

	private static float initialWaitTime = 2000f;

	private static float closePlayerDist = 550f;

	private static float maskOpenTimeRegular = 3000f;

	private static float maskOpenTimeSlow = 5000f;

	/// <summary>
	/// Opening duration for the current cycle, chosen in SMASH_POST as either the regular or the
	/// slow value.
	/// </summary>
	private float maskOpenTime = 3000f;

	public const int STATE_MASK_OPENING = 31;

	public const int STATE_MASK_TRACKING = 32;

	public const int STATE_MASK_PRE_SMASH = 33;

	public const int STATE_MASK_SMASH = 34;

	public const int STATE_MASK_SMASH_POST = 35;

	private static float maskPostHitTime = 500f;

	private static float preSmashTime = 800f;

	private static float smashTime = 200f;

	private const int hairCount = 16;

	public const int objMax = 6;

	public float playSpeed = 1f;

	/// <summary>
	/// Static cursor pointing at whichever pool, game or editor, was selected most recently;
	/// StaticLoad leaves it on the editor pool.
	/// </summary>
	private static PillBugDemonMask[] objList;

	private static PillBugDemonMask[] objListGame;

	private static PillBugDemonMask[] objListEditor;

	/// <summary>
	/// Scratch results of DrawAttachPrep. The position and scale are static, so every instance
	/// shares them, and each prep must be consumed before another prep runs.
	/// </summary>
	protected static Vec2 lastDrawPos = new Vec2();

	protected static Vec2 lastDrawScale = new Vec2();

	protected float lastDrawAngle;

	protected static Vec2 lastDrawPosLeft = new Vec2();

	protected static Vec2 lastDrawScaleLeft = new Vec2();

	protected float lastDrawAngleLeft;

	protected static Vec2 lastDrawPosRight = new Vec2();

	protected static Vec2 lastDrawScaleRight = new Vec2();

	protected float lastDrawAngleRight;

	private static float defaultScale = 2.5f;

	/// <summary>
	/// Ramp multiplier for the looping movement sound, rising from 0 to 1 at loopSoundVolumeSpeed
	/// per timestep unit, which takes 2000 units.
	/// </summary>
	private float loopSoundVolumeMax;

	private float loopSoundVolumeSpeed = 0.0005f;

	/// <summary>
	/// Zero means no looping sound is active; every stop and restart path checks it against 0.
	/// </summary>
	private long loopSoundId;

	public PillBugDemonMask()
	{
		classType = 168;
		soundMaxDist = 2000f;
		soundFullVolume = 600f;
		soundFullVolumeMod = 0.8f;
		anims = new SpriteAnim[ANIMS_MAX];
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 320f;
		hitHeightHalf = 250f;
		worldType = 4;
		// Derived from the half width: 320 * 320 = 102400.
		hitWidthSquared = hitWidthHalf * hitWidthHalf;
		suctionBallMag = 0f;
		attackDamageType = 260;
		flySpeed = 0.4f;
		collFlags = 0;
	}

	/// <summary>
	/// Switches the body sprite to one of the preloaded pill bug clips: 2 is middle, 3 left, 4
	/// right, 5 up and 6 down, matching the ANIMS_PILLBUG_* slots.
	/// </summary>
	private void PlayBugAnim(int newAnim, float playSpeedNew)
	{
		bugAnim = anims[newAnim];
		bugAnim.PlayAnim(playSpeedNew);
	}

	/// <summary>
	/// The first switch sees the state being left: leaving TRACKING stops the movement loop. The
	/// second switch sees the new state after base.SetState and starts that state's sound or body
	/// clip. Because of this order, re-entering TRACKING stops the loop and then restarts it.
	/// </summary>
	public override void SetState(int newState)
	{
		switch (currentState)
		{
		case STATE_MASK_TRACKING:
			StopSound(loopSoundId);
			break;
		}
		base.SetState(newState);
		switch (currentState)
		{
		case STATE_IDLE:
			targetPlayer = MidGame.ClosestCurrentPlayer(pos);
			break;
		case STATE_MASK_OPENING:
			PlayBugAnim(5, playSpeed);
			break;
		case STATE_MASK_PRE_SMASH:
			PlaySoundInRange(MidGame.DEMONMASK_PRE_SMASH_SOUND, soundMaxDist, soundFullVolume);
			PlayBugAnim(2, playSpeed);
			break;
		case STATE_MASK_SMASH:
			PlayBugAnim(6, playSpeed);
			break;
		case STATE_MASK_SMASH_POST:
			PlayBugAnim(2, playSpeed);
			break;
		case STATE_MASK_TRACKING:
			StartMovingSound();
			break;
		}
	}

	/// <summary>
	/// Stops any previous loop before starting a new one, so only one loop id is held. It resets
	/// the ramp to 0 and applies the volume right away so the loop starts silent.
	/// </summary>
	private void StartMovingSound()
	{
		StopSound(loopSoundId);
		loopSoundId = PigGameObj.PlaySoundLooped(MidGame.DEMONMASK_MOVING_SOUND);
		loopSoundVolumeMax = 0f;
		UpdateMovingVolume(0f);
	}

	/// <summary>
	/// Final volume is the ramp value multiplied by a camera-distance factor. Example: a ramp of
	/// 0.5 and a camera factor of 0.8 give 0.4. Nothing happens while no loop id is held.
	/// </summary>
	private void UpdateMovingVolume(float timestep)
	{
		if (loopSoundId != 0L)
		{
			if (loopSoundVolumeMax < 1f)
			{
				loopSoundVolumeMax += timestep * loopSoundVolumeSpeed;
				if (loopSoundVolumeMax > 1f)
				{
					loopSoundVolumeMax = 1f;
				}
			}
			float volumeFromCamera = GetVolumeFromCamera(1000f, 300f);
			MidGame.soundManager.setSoundVolume(MidGame.SAW_BLADE_LOOP_SOUND, loopSoundId, loopSoundVolumeMax * volumeFromCamera);
		}
	}

	/// <summary>
	/// Pausing stops the loop but keeps its id nonzero, so onUnPause knows to start a fresh loop
	/// and store the new id.
	/// </summary>
	public override void onPause()
	{
		if (loopSoundId != 0L)
		{
			StopSound(loopSoundId);
		}
	}

	public override void onUnPause()
	{
		if (loopSoundId != 0L)
		{
			loopSoundId = PigGameObj.PlaySoundLooped(MidGame.DEMONMASK_MOVING_SOUND);
		}
	}

	/// <summary>
	/// Loads the shared sheet once and builds both six-slot pools once. Every call marks all twelve
	/// instances deleted, so both pools become free again.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		if (objListGame == null)
		{
			objListGame = new PillBugDemonMask[objMax];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new PillBugDemonMask();
				objListGame[i].LoadContent();
			}
			objListEditor = new PillBugDemonMask[objMax];
			for (int j = 0; j < objListEditor.Length; j++)
			{
				objListEditor[j] = new PillBugDemonMask();
				objListEditor[j].LoadContent();
			}
		}
		objList = objListGame;
		int gameIndex = 0;
		while (gameIndex < objList.Length)
		{
			objList[gameIndex].SetDeleted();
			gameIndex++;
		}
		objList = objListEditor;
		int editorIndex = 0;
		while (editorIndex < objList.Length)
		{
			objList[editorIndex].SetDeleted();
			editorIndex++;
		}
	}

	/// <summary>
	/// Cuts each clip from the shared sheet at fixed pixel cells. cellWidth and cellHeight are
	/// reassigned before each clip and left at the hair's 48x32 afterward. The five pill bug clips
	/// sit side by side on row y = 1360, at x = 0, 48, 96, 144 and 192. The jet fire clip has 2
	/// frames and plays at double speed.
	/// </summary>
	public override void LoadContent()
	{
		int animIndex = ANIMS_HEAD_TOP;
		cellWidth = 112;
		cellHeight = 96;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(208, 1264), 1, animTimePerFrame);
		headAnim = anims[ANIMS_HEAD_TOP];
		headAnim.PlayAnim(1f);
		animIndex = ANIMS_HEAD_JAW;
		cellWidth = 128;
		cellHeight = 64;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(320, 1264), 1, animTimePerFrame);
		jawAnim = anims[ANIMS_HEAD_JAW];
		jawAnim.PlayAnim(1f);
		int x = 0;
		int y = 1360;
		animIndex = ANIMS_PILLBUG_MIDDLE;
		cellWidth = 48;
		cellHeight = 48;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(x, y), 1, animTimePerFrame);
		bugAnim = anims[ANIMS_PILLBUG_MIDDLE];
		bugAnim.PlayAnim(1f);
		animIndex = ANIMS_PILLBUG_LEFT;
		x += cellWidth;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(x, y), 1, animTimePerFrame);
		animIndex = ANIMS_PILLBUG_RIGHT;
		x += cellWidth;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(x, y), 1, animTimePerFrame);
		animIndex = ANIMS_PILLBUG_UP;
		x += cellWidth;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(x, y), 1, animTimePerFrame);
		animIndex = ANIMS_PILLBUG_DOWN;
		x += cellWidth;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(x, y), 1, animTimePerFrame);
		animIndex = ANIMS_EYE_FLASH;
		cellWidth = 32;
		cellHeight = 48;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(384, 1360), 1, animTimePerFrame);
		eyeFlashAnim = anims[ANIMS_EYE_FLASH];
		eyeFlashAnim.PlayAnim(1f);
		animIndex = ANIMS_JET;
		cellWidth = 48;
		cellHeight = 48;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(240, 1360), 1, animTimePerFrame);
		jetAnim = anims[ANIMS_JET];
		jetAnim.PlayAnim(1f);
		animIndex = ANIMS_JET_FIRE;
		cellWidth = 48;
		cellHeight = 48;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(288, 1360), 2, animTimePerFrame);
		jetFireAnim = anims[ANIMS_JET_FIRE];
		jetFireAnim.PlayAnim(2f);
		animIndex = ANIMS_HAIR;
		cellWidth = 48;
		cellHeight = 32;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(416, 1376), 1, animTimePerFrame);
		hairAnim = anims[ANIMS_HAIR];
		hairAnim.PlayAnim(1f);
		PlayAnim(ANIMS_HEAD_TOP, playSpeed);
		pos.x = 600f;
		pos.y = 600f;
		// Object origin (0.5, 0) is used by DrawAttach and DrawAttachShadow for parts without
		// their own origin.
		origin.set(0.5f, 0f);
	}

	/// <summary>
	/// Chooses the editor or game pool, then takes the first deleted slot that the current level
	/// also accepts (GetNewPillBugObj returns 0 or more). Returns null when every slot is in use or
	/// refused.
	/// </summary>
	public static PillBugDemonMask LaunchObj(Vec2 newSpawnPos)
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
	/// Always uses the game pool. The instance reads its level data first and is then launched at
	/// its own pos, so whatever LoadLevelData leaves in pos becomes the spawn point.
	/// </summary>
	public static PillBugDemonMask LaunchObj(System.IO.StringReader scanner, bool verbose)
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

	/// <summary>
	/// Resets the mask closed, stationary and in SETUP_WAIT; the first gameplay Update after this
	/// moves it into MASK_OPENING.
	/// </summary>
	public void Launch(Vec2 newPos)
	{
		specialAttribute = 20;
		Spawn();
		scale.set(defaultScale);
		partType = -1;
		pos.set(newPos);
		angle = 0f;
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		stuckInsideSameCount = 0;
		hadPlayerCollision = false;
		loopSoundId = 0L;
		jawOffsetY = jawOffsetYMin;
		headOffsetY = headOffsetYMin;
		CollOn(newCollOn: true);
		vel.set(0f);
		SetState(STATE_SETUP_WAIT);
		kh.set(pos);
		lastSpawnPos.set(pos);
		oldVel.set(vel);
		// Spreads the 16 hairs evenly around a circle, 2π / 16 ≈ 0.393 radians apart. At the
		// default scale of 2.5, roots sit at 40 * 2.5 = 100 and tips at 50 * 2.5 = 125 from the
		// centre. Each hair's acceleration points outward along its root direction.
		float hairAngleStep = 6.28318548f / (float)hairPos.Length;
		float hairAngle = 0f;
		for (int i = 0; i < hairPos.Length; i++)
		{
			hairPos[i] = new Vec2(startHairDist * scale.x, 0f);
			hairEndPos[i] = new Vec2(endHairDist * scale.x, 0f);
			MathHelp.RotateVector(hairPos[i], hairAngle);
			MathHelp.RotateVector(hairEndPos[i], hairAngle);
			hairAcc[i] = new Vec2();
			hairAcc[i].set(hairPos[i]);
			hairAcc[i].normalize();
			hairAcc[i].multiply(hairAccMag);
			hairVel[i] = new Vec2();
			hairVel[i].set(0f);
			hairAngle += hairAngleStep;
		}
		SetForceDrawAlways();
	}

	/// <summary>
	/// Unlike LoadContent, this builds a clip with row and column end bounds and stores the clip's
	/// shared data back into the static array.
	/// </summary>
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	public override bool EatenByPig(Player newEaterPlayer)
	{
		return false;
	}

	/// <summary>
	/// Only damage carrying flag 32 counts. The first such hit enters PLAYER_HIT; later hits while
	/// already there do not restart its timer, but they still return true.
	/// </summary>
	public override bool DamageHit(DamageInfo damageInfo)
	{
		if (damageInfo.HasDamage(32))
		{
			if (currentState != STATE_PLAYER_HIT)
			{
				SetState(STATE_PLAYER_HIT);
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
	/// Touching the mask calls OutsideDamage on the player; returning false reports no collision.
	/// </summary>
	public override bool HitPlayerCheck(Player player)
	{
		player.OutsideDamage();
		return false;
	}

	/// <summary>
	/// Stops the loop if one is held, then forces STATE_DELETED, which passes through SetState so
	/// leaving TRACKING is handled there too.
	/// </summary>
	public override void SetDeleted()
	{
		base.SetDeleted();
		if (loopSoundId != 0L)
		{
			StopSound(loopSoundId);
		}
		SetState(STATE_DELETED);
	}

	/// <summary>
	/// Deals 1 damage of type 4, aimed along (0, -1), to each live, collidable player within 48
	/// units of the mask's centre. The shared static DamageInfo is cleared before each player so no
	/// fields carry over.
	/// </summary>
	public void AttackPlayerDirect()
	{
		foreach (Player player in MidGame.staticMidGame.playerListAll)
		{
			if (player != null && player.CollOn() && !player.Deleted() && player.pos.distance(pos) < attackTargetRadiusSmall)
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
	/// currSpeed here is still the previous frame's speed, set in Update after movement. Above
	/// flySpeed the speed is braked; then a push of acc * timestep toward targetPos is added.
	/// Example: a timestep of 16 adds 0.048. During PRE_SMASH and SMASH a second, stronger brake is
	/// applied to the result.
	/// </summary>
	private void UpdateTarget(float timestep)
	{
		if (currSpeed > flySpeed)
		{
			currSpeed = MathHelp.Decel(currSpeed, timestep, decelMag);
			vel.normalize();
			vel.multiply(currSpeed);
		}
		PigGameObj.scrapVec1.set(targetPos);
		PigGameObj.scrapVec1.subtract(pos);
		if (!PigGameObj.scrapVec1.isZero())
		{
			PigGameObj.scrapVec1.normalize();
			PigGameObj.scrapVec1.multiply(acc * timestep);
			vel.add(PigGameObj.scrapVec1);
		}
		if (currentState == STATE_MASK_PRE_SMASH || currentState == STATE_MASK_SMASH)
		{
			currSpeed = vel.length();
			currSpeed = MathHelp.Decel(currSpeed, timestep, decelMagPreSmash);
			vel.normalize();
			vel.multiply(currSpeed);
		}
	}

	/// <summary>
	/// Each tip gets its outward acceleration, is pushed by the head's vertical motion and pushed
	/// opposite to the mask's velocity, then is snapped back to radius endHairDist * scale.x. This
	/// way only the tip's direction, which Draw turns into the hair angle, changes.
	/// </summary>
	private void UpdateHair(float timestep)
	{
		for (int i = 0; i < hairPos.Length; i++)
		{
			hairVel[i].add(timestep * hairAcc[i].x, timestep * hairAcc[i].y);
			float hairSpeed = hairVel[i].length();
			if (hairSpeed > hairVelMax)
			{
				hairSpeed = hairVelMax;
				hairVel[i].multiply(hairSpeed);
			}
			hairEndPos[i].add(timestep * hairVel[i].x, timestep * hairVel[i].y);
			hairEndPos[i].add(timestep * headOffsetVel.x, timestep * headOffsetVel.y);
			hairEndPos[i].add((0f - timestep) * vel.x, (0f - timestep) * vel.y);
			hairEndPos[i].normalize();
			hairEndPos[i].multiply(endHairDist * scale.x);
		}
	}

	/// <summary>
	/// Five probes spaced 48 apart, at x offsets -96, -48, 0, 48 and 96, are tested at both the
	/// head's and the jaw's current height. Start and end are set equal, so each test covers a
	/// single point. Any wall object found receives flag-32 damage aimed along (0, -1).
	/// </summary>
	private void SmashUpdateAttack()
	{
		int probeCount = 5;
		float probeSpacing = 48f;
		float probeOfsX = (float)(-2) * probeSpacing;
		for (int i = 0; i < probeCount; i++)
		{
			PigGameObj.lineEndPos.set(pos);
			PigGameObj.lineEndPos.x += probeOfsX;
			PigGameObj.lineEndPos.y += headOffsetY;
			PigGameObj.lineStartPos.set(PigGameObj.lineEndPos);
			PigGameObj pigGameObj = MidGame.CurrentLevel().LineHitWallObjs4(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1, -1, -1, -1);
			if (pigGameObj != null)
			{
				DamageInfo.staticDamage.Set(this, this);
				DamageInfo.staticDamage.attackDir.set(0f, -1f);
				DamageInfo.staticDamage.attackPos.set(pos);
				DamageInfo.staticDamage.damageType = 32;
				pigGameObj.DamageHit(DamageInfo.staticDamage);
			}
			PigGameObj.lineEndPos.set(pos);
			PigGameObj.lineEndPos.x += probeOfsX;
			PigGameObj.lineEndPos.y += jawOffsetY;
			PigGameObj.lineStartPos.set(PigGameObj.lineEndPos);
			pigGameObj = MidGame.CurrentLevel().LineHitWallObjs4(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1, -1, -1, -1);
			if (pigGameObj != null)
			{
				DamageInfo.staticDamage.Set(this, this);
				DamageInfo.staticDamage.attackDir.set(0f, -1f);
				DamageInfo.staticDamage.attackPos.set(pos);
				DamageInfo.staticDamage.damageType = 32;
				pigGameObj.DamageHit(DamageInfo.staticDamage);
			}
			probeOfsX += probeSpacing;
		}
	}

	public override void Update(FrameTime frameTime)
	{
		// lm scales the frame step for all timing and movement below.
		float timestep = frameTime.GetStep() * lm;
		if (!PigGameBase.editorActive)
		{
			base.Update(frameTime);
			if (headAnim != null)
			{
				headAnim.Update(frameTime);
				jawAnim.Update(frameTime);
			}
		}
		// State time runs even in the editor or when gameplay is stopped; only the movement and
		// state logic that follow are gated.
		currentStateTime += timestep;
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			UpdateTarget(timestep);
			if (hadWallCollision)
			{
				hadWallCollision = false;
			}
			else
			{
				stuckInsideSameCount = 0;
			}
			hadPlayerCollision = false;
			// The saved position and velocity are refreshed only while the stuck counter is zero,
			// that is, on frames without a wall collision.
			if (stuckInsideSameCount == 0)
			{
				kh.set(pos);
				oldVel.set(vel);
			}
			pos.add(timestep * vel.x, timestep * vel.y);
		}
		currSpeed = vel.length();
		bugAnim.Update(frameTime);
		jetFireAnim.Update(frameTime);
		// Saved so headOffsetVel can be derived after this frame's state logic has moved the head.
		float prevHeadOffsetY = headOffsetY;
		if (!PigGameBase.editorActive && PigGameBase.staticGame.LevelGameplayRunning())
		{
			UpdateMovingVolume(timestep);
			if (shakeSize > 0f)
			{
				totalTime += timestep;
				if (shakeSide)
				{
					// Sin(1.2 * totalTime) oscillates the draw offset; Draw adds it to pos only
					// while shakeSize > 0.
					shakePos.set(shakeSize * UnityEngine.Mathf.Sin(1.2f * totalTime), 0f);
				}
				else
				{
					shakePos.set(0f, shakeSize * UnityEngine.Mathf.Sin(1.2f * totalTime));
				}
				shakeSize -= timestep * shakeSpeed;
			}
			switch (currentState)
			{
			case STATE_IDLE:
				WatchBounds();
				break;
			case STATE_PLAYER_HIT:
				if (currentStateTime > playerHitTime)
				{
					SetState(STATE_MASK_SMASH_POST);
				}
				WatchBounds();
				break;
			case STATE_MASK_TRACKING:
			{
				// targetPlayer is set in SETUP_WAIT or IDLE before tracking begins. Example: a
				// target 150 units to the right (dx = 150 > 100) plays the right-facing clip.
				targetPos.set(targetPlayer.getTargetingPos());
				targetPos.y -= targetYOffset;
				float faceTurnDist = 100f;
				PigGameObj.scrapVec1.set(targetPos);
				PigGameObj.scrapVec1.subtract(pos);
				if (PigGameObj.scrapVec1.x > faceTurnDist)
				{
					PlayBugAnim(4, playSpeed);
				}
				else if (PigGameObj.scrapVec1.x < 0f - faceTurnDist)
				{
					PlayBugAnim(3, playSpeed);
				}
				else
				{
					PlayBugAnim(2, playSpeed);
				}
				float targetDist = Vec2.distance(targetPos, pos);
				if (targetDist < attackTargetRadius)
				{
					// Triggering the smash restarts a full-size x-axis shake.
					shakeSize = shakeSizeStart;
					totalTime = 0f;
					shakeSide = true;
					shakePos.set(shakeSize, 0f);
					SetState(STATE_MASK_PRE_SMASH);
				}
				break;
			}
			case STATE_MASK_PRE_SMASH:
			{
				// Repeated every PRE_SMASH frame: each hair's velocity is reversed and doubled, so
				// tips fling inward, and hairVelMax then limits their speed.
				for (int i = 0; i < hairPos.Length; i++)
				{
					hairVel[i].multiply(-2f);
				}
				vel.set(0f);
				// With preSmashTime = 800, the down clip plays from 600 onward, and SMASH begins
				// after 800.
				if (currentStateTime > preSmashTime - 200f)
				{
					PlayBugAnim(6, playSpeed);
				}
				if (currentStateTime > preSmashTime)
				{
					SetState(STATE_MASK_SMASH);
				}
				break;
			}
			case STATE_MASK_SMASH:
			{
				SmashUpdateAttack();
				// Mathf.Lerp clamps its fraction to [0, 1], so the halves stay closed once the
				// fraction passes 1. Example: at state time 100, the fraction is 0.5, so the jaw
				// sits at 235 and the head at -225. The probes run every frame of the smash.
				float smashFrac = currentStateTime / smashTime;
				jawOffsetY = UnityEngine.Mathf.Lerp(jawOffsetYMax, jawOffsetYMin, smashFrac);
				headOffsetY = UnityEngine.Mathf.Lerp(headOffsetYMax, headOffsetYMin, smashFrac);
				vel.set(0f);
				if (currentStateTime > smashTime)
				{
					PigGameObj.PlaySound(MidGame.ASTEROID_HIT1_SOUND);
					PigGameBase.camera2D.CameraShake(250f, 20f);
					// Four explosions spaced 80 apart, centred on pos: spread = 80 * 3 = 240,
					// giving x offsets of -120, -40, 40 and 120.
					int explosionCount = 4;
					float explosionSpacing = 80f;
					float explosionSpread = explosionSpacing * (float)(explosionCount - 1);
					for (int j = 0; j < explosionCount; j++)
					{
						PigGameObj.scrapVec1.set(explosionSpacing * (float)j - explosionSpread * 0.5f, 0f);
						PigGameObj.scrapVec1.add(pos);
						Explosion explosion = Explosion.LaunchObj(this, PigGameObj.scrapVec1, 6f);
					}
					AttackPlayerDirect();
					SetState(STATE_MASK_SMASH_POST);
				}
				break;
			}
			case STATE_MASK_SMASH_POST:
				if (currentStateTime > maskPostHitTime)
				{
					// TailHurtAngry on the current player picks the slow opening time (5000) and
					// its sound; otherwise the regular time (3000) is used.
					if (MidGame.CurrentPlayer().TailHurtAngry())
					{
						PlaySoundInRange(MidGame.DEMONMASK_OPEN_SLOW_SOUND, soundMaxDist, soundFullVolume);
						maskOpenTime = maskOpenTimeSlow;
					}
					else
					{
						PlaySoundInRange(MidGame.DEMONMASK_OPEN_SOUND, soundMaxDist, soundFullVolume);
						maskOpenTime = maskOpenTimeRegular;
					}
					SetState(STATE_MASK_OPENING);
				}
				break;
			case STATE_MASK_OPENING:
			{
				// Mirrors the smash lerp. Example: halfway through a 3000 opening, at 1500, the
				// jaw is at 235 and the head at -225.
				float openFrac = currentStateTime / maskOpenTime;
				jawOffsetY = UnityEngine.Mathf.Lerp(jawOffsetYMin, jawOffsetYMax, openFrac);
				headOffsetY = UnityEngine.Mathf.Lerp(headOffsetYMin, headOffsetYMax, openFrac);
				if (currentStateTime > maskOpenTime)
				{
					SetState(STATE_MASK_TRACKING);
				}
				break;
			}
			// Runs once per launch: it aims at the closest player, then enters OPENING. Offsets
			// are reset after the state change, and the movement loop starts here; it stays on
			// until TRACKING is left.
			case STATE_SETUP_WAIT:
				vel.set(0f);
				targetPlayer = MidGame.ClosestCurrentPlayer(pos);
				targetPos.set(targetPlayer.getTargetingPos());
				targetPos.y -= targetYOffset;
				SetState(STATE_MASK_OPENING);
				jawOffsetY = jawOffsetYMin;
				headOffsetY = headOffsetYMin;
				StartMovingSound();
				WatchBounds();
				break;
			}
			// Speed limit from the base class, applied after all state handling.
			if (currSpeed > suckInSpeedMax)
			{
				currSpeed = suckInSpeedMax;
				vel.normalize();
				vel.multiply(currSpeed);
			}
		}
		// Skipped on a zero step, which would divide by zero. The head's vertical speed, positive
		// when headOffsetY decreases, feeds the hair motion.
		if (timestep > 0f)
		{
			headOffsetVel.set(0f, (prevHeadOffsetY - headOffsetY) / timestep);
			UpdateHair(timestep);
		}
		// The collision rectangle follows pos every frame, including in the editor.
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
	}

	public override bool CanCheckPlayerColl(Player playerObj)
	{
		return false;
	}

	public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
	{
	}

	/// <summary>
	/// Sparks fan around the aim direction turned by 90 degrees (1.5708 rad), within a 60-degree
	/// launch range. Six sparks are sent above the SOME particle setting, two at SOME or just above
	/// LEAST, and none at LEAST or below.
	/// </summary>
	public override void SparksShower(Vec2 aimVec, Vec2 startPos)
	{
		if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
		{
			sparkVec.set(aimVec);
			MathHelp.RotateVector(sparkVec, 1.57079637f);
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(startPos);
			FxInfoPack.staticPack.speedAdd = 0.8f;
			FxInfoPack.staticPack.speedMin = 0.05f;
			FxInfoPack.staticPack.launchAngleRange = 60f;
			FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees(MathHelp.VectorToAng(sparkVec));
			FxInfoPack.staticPack.launchAngleIsVel = true;
			FxInfoPack.staticPack.newIdleAnimIndex = FxLongSparks.ANIMS_SPARK_IDLE;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.randomizeFrame = true;
			FxInfoPack.staticPack.startScale = scale.x;
			FxInfoPack.staticPack.spinSpeedAdd = 0f;
			FxInfoPack.staticPack.spinSpeedMin = 0f;
			FxInfoPack.staticPack.endScale = scale.x;
			FxInfoPack.staticPack.lifetime = 1000f;
			if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
			{
				FxLongSparks.LaunchGroupSpread(6);
			}
			else
			{
				FxLongSparks.LaunchGroupSpread(2);
			}
		}
	}

	/// <summary>
	/// Consumes the static position, angle and scale left by DrawAttachPrep. It uses the part's
	/// origin when the part has one, otherwise the object's origin.
	/// </summary>
	private void DrawAttach(BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle)
	{
		if (!drawPart.usesOrigin)
		{
			drawSprite.Draw(lastDrawPos, lastDrawAngle, origin, lastDrawScale, color);
		}
		else
		{
			drawSprite.Draw(lastDrawPos, lastDrawAngle, drawPart.origin, lastDrawScale, color);
		}
	}

	/// <summary>
	/// Same placement as DrawAttach, shifted by the shared extra-high shadow offset and drawn black
	/// at shadowAlpha.
	/// </summary>
	protected void DrawAttachShadow(BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle)
	{
		if (!drawPart.usesOrigin)
		{
			PigGameObj.scrapVec1.set(lastDrawPos);
			PigGameObj.scrapVec1.add(PigGameObj.shadowOfsExtraHigh);
			drawSprite.Draw(PigGameObj.scrapVec1, lastDrawAngle, origin, lastDrawScale, 0f, 0f, 0f, PigGameObj.shadowAlpha);
		}
		else
		{
			PigGameObj.scrapVec1.set(lastDrawPos);
			PigGameObj.scrapVec1.add(PigGameObj.shadowOfsExtraHigh);
			drawSprite.Draw(PigGameObj.scrapVec1, lastDrawAngle, drawPart.origin, lastDrawScale, 0f, 0f, 0f, PigGameObj.shadowAlpha);
		}
	}

	/// <summary>
	/// The part offset is scaled and rotated by the object's angle, in degrees and converted here,
	/// then added to pos. Example: with scale 2.5, an offset of (20, -30) becomes (50, -75) before
	/// rotation. A part with nonzero anim scale uses defaultScale plus a sine pulse instead of the
	/// object scale.
	/// </summary>
	protected void DrawAttachPrep(BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle)
	{
		PigGameObj.scrapDrawVec1.set(drawPart.posOffset.x, drawPart.posOffset.y);
		PigGameObj.scrapDrawVec1.multiply(scale);
		float drawAngle = angle + drawPart.angle;
		if (usePartAngle)
		{
			drawAngle = drawPart.angle;
		}
		MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(angle));
		PigGameObj.scrapDrawVec1.add(pos);
		if (drawPart.animScaleX != 0f || drawPart.animScaleY != 0f)
		{
			float pulseScaleX = drawPart.animScaleX * UnityEngine.Mathf.Sin(drawPart.animTimeX * drawPart.animSpeedX) + defaultScale;
			float pulseScaleY = drawPart.animScaleY * UnityEngine.Mathf.Sin(drawPart.animTimeY * drawPart.animSpeedY) + defaultScale;
			PigGameObj.scrapDrawVec2.set(pulseScaleX, pulseScaleY);
		}
		else
		{
			PigGameObj.scrapDrawVec2.set(scale);
		}
		drawPart.lastDrawPos.set(PigGameObj.scrapDrawVec1);
		// scrapDrawVec2 keeps this scale after the call; Draw later reuses it as the body sprite's
		// scale.
		PigGameObj.scrapDrawVec2.y *= drawPart.animFlipX;
		PigGameObj.scrapDrawVec2.y *= drawPart.animFlipY;
		lastDrawPos.set(PigGameObj.scrapDrawVec1);
		lastDrawScale.set(PigGameObj.scrapDrawVec2);
		lastDrawAngle = drawAngle;
	}

	/// <summary>
	/// Preps left, then right, and caches both results, because each prep overwrites the shared
	/// scratch fields. offsetY is added in world y after rotation, which is how the head and jaw
	/// halves move apart. Optional shadows are drawn first, then the sprites, with the right part
	/// before the left each time.
	/// </summary>
	protected void DrawAttachPair(BossPart drawPartRight, BossPart drawPartLeft, SpriteAnim drawSprite, bool drawShadow, float offsetY)
	{
		DrawAttachPrep(drawPartLeft, drawSprite, usePartAngle: false);
		lastDrawPosLeft.set(lastDrawPos);
		lastDrawScaleLeft.set(lastDrawScale);
		lastDrawAngleLeft = lastDrawAngle;
		DrawAttachPrep(drawPartRight, drawSprite, usePartAngle: false);
		lastDrawPosRight.set(lastDrawPos);
		lastDrawScaleRight.set(lastDrawScale);
		lastDrawAngleRight = lastDrawAngle;
		if (drawShadow)
		{
			lastDrawPos.y += offsetY;
			DrawAttachShadow(drawPartRight, drawSprite, usePartAngle: false);
			lastDrawPos.set(lastDrawPosLeft);
			lastDrawScale.set(lastDrawScaleLeft);
			lastDrawAngle = lastDrawAngleLeft;
			lastDrawPos.y += offsetY;
			DrawAttachShadow(drawPartLeft, drawSprite, usePartAngle: false);
		}
		lastDrawPos.set(lastDrawPosRight);
		lastDrawScale.set(lastDrawScaleRight);
		lastDrawAngle = lastDrawAngleRight;
		lastDrawPos.y += offsetY;
		DrawAttach(drawPartRight, drawSprite, usePartAngle: false);
		lastDrawPos.set(lastDrawPosLeft);
		lastDrawScale.set(lastDrawScaleLeft);
		lastDrawAngle = lastDrawAngleLeft;
		lastDrawPos.y += offsetY;
		DrawAttach(drawPartLeft, drawSprite, usePartAngle: false);
	}

	public override void DrawJumpingCheck()
	{
		ForceDraw();
	}

	/// <summary>
	/// Renders at most once while drawComplete stays false. pos is shifted by the shake only for
	/// drawing and restored at the end, so the shake never affects movement or collision. angle
	/// stays 90 after this call, and that value is what DrawAttachPrep rotates by.
	/// </summary>
	public override void Draw()
	{
		if (!forceDrawn)
		{
			return;
		}
		if (!drawComplete)
		{
			oldDrawPos.set(pos);
			if (shakeSize > 0f)
			{
				pos.add(shakePos);
			}
			angle = 90f;
			int gapCentre = hairPos.Length / 4;
			for (int i = 0; i < hairPos.Length; i++)
			{
				lastDrawPos.set(pos);
				lastDrawPos.y += headOffsetY;
				lastDrawPos.add(hairPos[i]);
				// 57.29578 converts radians to degrees, so each hair points along its tip's
				// direction.
				float hairAngle = 57.29578f * MathHelp.VectorToAng(hairEndPos[i]);
				// With 16 hairs, gapCentre is 4, so hairs 2 through 6 are skipped; only indices 0, 1
				// and 7 to 15 are drawn.
				if (i > gapCentre + 2 || i < gapCentre - 2)
				{
					hairAnim.Draw(lastDrawPos, hairAngle, originHair, scale, Red(), Green(), Blue(), 0.5f);
				}
			}
			// Layers are drawn back to front: jet flames, jets, jaw, body, head, then the eye
			// flash on top during PRE_SMASH and SMASH. The lower jets follow the jaw offset and
			// the upper jets follow the head offset.
			DrawAttachPair(partUnderJetFireRight, partUnderJetFireLeft, jetFireAnim, drawShadow: false, jawOffsetY);
			DrawAttachPair(partJetFireRight, partJetFireLeft, jetFireAnim, drawShadow: false, headOffsetY);
			DrawAttachPair(partUnderJetRight, partUnderJetLeft, jetAnim, drawShadow: false, jawOffsetY);
			DrawAttachPair(partJetRight, partJetLeft, jetAnim, drawShadow: false, headOffsetY);
			DrawAttachPair(partJawRight, partJawLeft, jawAnim, drawShadow: true, jawOffsetY);
			PigGameObj.scrapDrawVec1.set(pos);
			PigGameObj.scrapDrawVec1.y += jawOffsetY;
			// Uses scrapDrawVec2 as left by the jaw pair just above, so moving this line changes
			// the body's scale.
			bugAnim.Draw(PigGameObj.scrapDrawVec1, angle, originBug, PigGameObj.scrapDrawVec2, color);
			DrawAttachPair(partHeadRight, partHeadLeft, headAnim, drawShadow: true, headOffsetY);
			if (currentState == STATE_MASK_PRE_SMASH || currentState == STATE_MASK_SMASH)
			{
				DrawAttachPair(partEyeFlashRight, partEyeFlashLeft, eyeFlashAnim, drawShadow: false, headOffsetY);
			}
			pos.set(oldDrawPos);
			drawComplete = true;
		}
	}

	public override void DrawShadow()
	{
	}
}
