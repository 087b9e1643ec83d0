/*
 * Drives a pooled enemy vehicle that moves only along the four screen axes, accelerating along
 * aimDir and snapping its sideways coordinate to the grid. It turns when it hits walls, other
 * pillbugs or the player, and charges a player it sees ahead. Update runs the state machine once
 * per frame. SetState and SetSubState swap animations, speeds and targets. WallTestAll and
 * PlayerTestAll, called by the level, feed hits back through HitWallBounce, WallHitStateCheck and
 * AimAtTargetPickState, which picks the next direction. All scratch math goes through the shared
 * static PigGameObj vectors, so each one is only valid until the next helper call.
 */
using System.IO;
using UnityEngine;

public sealed class PillBugDriller : PillBugBase
{
	/// <summary>
	/// Animation slots come in rows of ten, one row per view: 0–6 facing up, 10–16 facing down,
	/// 20–26 sideways. Within a row, +0 car, +1 wheels, +2 drill, +3 bug, +4 laugh, +5 angry, +6
	/// crying. PlayAnimByStateAndAnimGroup computes slots as offset + 10 * group, so this layout
	/// must stay fixed.
	/// </summary>
	private const int ANIMS_DRIVE_UP_CAR = 0;

	private const int ANIMS_DRIVE_UP_WHEELS = 1;

	private const int ANIMS_DRIVE_UP_DRILL = 2;

	private const int ANIMS_DRIVE_UP_BUG = 3;

	private const int ANIMS_LAUGH_UP_BUG = 4;

	private const int ANIMS_ANGRY_UP_BUG = 5;

	private const int ANIMS_CRYING_UP_BUG = 6;

	private const int ANIMS_DRIVE_DOWN_CAR = 10;

	private const int ANIMS_DRIVE_DOWN_WHEELS = 11;

	private const int ANIMS_DRIVE_DOWN_DRILL = 12;

	private const int ANIMS_DRIVE_DOWN_BUG = 13;

	private const int ANIMS_LAUGH_DOWN_BUG = 14;

	private const int ANIMS_ANGRY_DOWN_BUG = 15;

	private const int ANIMS_CRYING_DOWN_BUG = 16;

	private const int ANIMS_DRIVE_SIDE_CAR = 20;

	private const int ANIMS_DRIVE_SIDE_WHEELS = 21;

	private const int ANIMS_DRIVE_SIDE_DRILL = 22;

	private const int ANIMS_DRIVE_SIDE_BUG = 23;

	private const int ANIMS_LAUGH_SIDE_BUG = 24;

	private const int ANIMS_ANGRY_SIDE_BUG = 25;

	private const int ANIMS_CRYING_SIDE_BUG = 26;

	/// <summary>
	/// Size of both anims and spriteAnimShared, so every slot up to 26 fits.
	/// </summary>
	private const int ANIMS_MAX = 30;

	/// <summary>
	/// Shared by every instance and loaded once by StaticLoad before the pools call LoadContent.
	/// </summary>
	private static SpriteSheet spriteSheet = null;

	private static SpriteAnimShared[] spriteAnimShared = null;

	/// <summary>
	/// These three point at layers started with PlayAnimExternal. The car body is currentAnim. Draw
	/// stacks all four layers every frame.
	/// </summary>
	private SpriteAnim wheelsAnim;

	private SpriteAnim drillAnim;

	private SpriteAnim bugAnim;

	/// <summary>
	/// Extra offset for the darker back wheel in side views. X flips sign for the right-facing
	/// group, and Y is subtracted.
	/// </summary>
	private static float backWheelOfsX = 5f;

	private static float backWheelOfsY = 10f;

	/// <summary>
	/// Multiplies the time step fed to UpdateJiggleAnims in the non-driving states, so the vehicle
	/// wobbles at 15% speed while it waits.
	/// </summary>
	private static float slowJiggleMod = 0.15f;

	/// <summary>
	/// Delay, in step units, that an idle/driving state holds still before moving after
	/// AimAtTargetPickState chooses a new heading.
	/// </summary>
	private static float initialWaitTimeNewTurn = 500f;

	/// <summary>
	/// Per-step acceleration toward flySpeed. Seeking and scared use accelDrive, attacking uses
	/// accelAttack. At a 16.67 step, seeking gains 0.005 per frame and needs 80 frames to reach
	/// 0.4.
	/// </summary>
	private static float newShadowOfs = 16f;

	private static float playerHitTime = 1000f;

	private static float stunnedTime = 5000f;

	private static float accelDrive = 0.0003f;

	private static float accelAttack = 0.0009f;

	/// <summary>
	/// Copied from PillBugOnFoot when the class initializes. Left-facing states negate only its X.
	/// </summary>
	private static float defaultScale = PillBugOnFoot.defaultScale;

	/// <summary>
	/// animGroup picks the view and indexes wheelsOfs, drillOfs, bodyOfs and bugOfs. Groups 2 and 3
	/// share the side sprites and differ only in the flipped scale and these offsets.
	/// </summary>
	private const int ANIM_GROUP_UP = 0;

	private const int ANIM_GROUP_DOWN = 1;

	private const int ANIM_GROUP_LEFT = 2;

	private const int ANIM_GROUP_RIGHT = 3;

	private int animGroup;

	/// <summary>
	/// Draw offsets from pos, indexed by animGroup. Index 2 is left and index 3 is right, which is
	/// why the drill X values are mirrored (-50 versus 50).
	/// </summary>
	private Vec2[] wheelsOfs = new Vec2[4]
	{
		new Vec2(26f, 16f),
		new Vec2(26f, 16f),
		new Vec2(-4f, 26f),
		new Vec2(4f, 26f)
	};

	private Vec2[] drillOfs = new Vec2[4]
	{
		new Vec2(0f, -45f),
		new Vec2(0f, 36f),
		new Vec2(-50f, -6f),
		new Vec2(50f, -6f)
	};

	private Vec2[] bodyOfs = new Vec2[4]
	{
		new Vec2(0f, 6f),
		new Vec2(0f, -6f),
		new Vec2(0f, 6f),
		new Vec2(0f, 6f)
	};

	private Vec2[] bugOfs = new Vec2[4]
	{
		new Vec2(0f, -15f),
		new Vec2(0f, -15f),
		new Vec2(0f, -20f),
		new Vec2(0f, -20f)
	};

	/// <summary>
	/// Largest sideways offset, in world units, at which CheckToAttack still charges. For example,
	/// aimDir (1,0) with the target at offset (200,40) attacks, but (200,80) does not.
	/// </summary>
	private static float attackTargetRange = 64f;

	/// <summary>
	/// Accumulates up to jiggleTimerMax and then wraps to 0. The jiggleMag it produces scales body,
	/// bug and drill offsets in Draw.
	/// </summary>
	private float jiggleTimer;

	private const int JIGGLE_STATE_UP = 0;

	private const int JIGGLE_STATE_DOWN = 0;

	private float jiggleTimerMax = 150f;

	private int jiggleState;

	private float jiggleMagStart = 0.5f;

	private float jiggleMag = 1f;

	/// <summary>
	/// While nonzero, Update does not integrate vel into pos. The idle states clear it once
	/// currentStateTime passes it.
	/// </summary>
	private float initialWaitTime;

	/// <summary>
	/// Wait used in STATE_WALL_HIT_WAIT when the hit broke a block. Any other wall or pillbug hit
	/// waits startUpTime.
	/// </summary>
	private float brokeBlockWaitTime = 100f;

	private float startUpTime = 1000f;

	/// <summary>
	/// Cycles 0..3 on each turn test. In CheckToTurnTests and AimAtTargetPickState, values 0/1
	/// select up/down and 2/3 select left/right.
	/// </summary>
	private int turnDir;

	/// <summary>
	/// These throttle effect spawns to at most one per 60 step units each.
	/// </summary>
	private DelayTimer sparkTimer = new DelayTimer(60f);

	private DelayTimer fireTimer = new DelayTimer(60f);

	private DelayTimer smokeTimer = new DelayTimer(60f);

	private float decelMag = 0.0005f;

	/// <summary>
	/// Reused scratch vector. PlayerTestAll averages contact points into it, and HitWallBounce
	/// stores a penetration correction in it.
	/// </summary>
	private Vec2 pushVec = new Vec2();

	/// <summary>
	/// Unit heading along one axis. Every movement, probe, whisker and draw offset is derived from
	/// it, and aimAngle caches its angle.
	/// </summary>
	private Vec2 aimDir = new Vec2();

	private float sparkRadius = 32f;

	private float fireOfs = 50f;

	/// <summary>
	/// Capacity of each pool. LaunchObj returns null once all 50 slots are in use.
	/// </summary>
	public const int objMax = 50;

	/// <summary>
	/// Points at whichever pool LaunchObj or StaticLoad last selected.
	/// </summary>
	private static PillBugDriller[] objList;

	private static PillBugDriller[] objListGame;

	private static PillBugDriller[] objListEditor;

	/// <summary>
	/// Scalar speed along aimDir. Zeroed on each idle-state entry, so every new heading accelerates
	/// from rest.
	/// </summary>
	private float currSpeed;

	/// <summary>
	/// Holds the last pillbug accepted by OtherPillbugHit, so the same one cannot re-trigger a hit
	/// until a different one does.
	/// </summary>
	private PillBugBase ignorePillbug;

	/// <summary>
	/// Wall or contact normal from the latest hit. It is private and only Launch zeroes it, so
	/// AimAtTargetPickState takes its wall-turn branch from the first hit on.
	/// </summary>
	private Vec2 lastNormalHit = new Vec2();

	private Vec2 lastPosHit = new Vec2(0f);

	/// <summary>
	/// 100 units squared. Hits this close to the previous hit count toward giving up on the current
	/// target.
	/// </summary>
	private float lastPosHitDistSquared = 10000f;

	private int hitChanceSeekNewTarget;

	private float aimAngle;

	private float turnTime = 1000f;

	private float driveSpeed = 0.4f;

	private float attackSpeed = 0.6f;

	/// <summary>
	/// Cleared by SeekNewTarget when lt becomes a point to flee toward rather than a player
	/// position.
	/// </summary>
	private bool playerIsTarget;

	private DelayTimer targetTestTimer = new DelayTimer(500f);

	/// <summary>
	/// Cooldown between charges. It starts ready at Launch and restarts on entering attack, on
	/// player hits, and on scares.
	/// </summary>
	private DelayTimer canAttackTimer = new DelayTimer(5000f);

	private DelayTimer playerAcquiredTimer = new DelayTimer(3000f);

	/// <summary>
	/// Flipped on every player or wall hit. Turn probes in Update only run while it is true, so the
	/// vehicle alternates between taking and skipping side turns.
	/// </summary>
	private bool takesNextTurn;

	/// <summary>
	/// Static longTurnCheck is initialized before any instance field, so this timer always starts
	/// at 700.
	/// </summary>
	private DelayTimer lookForTurnTimer = new DelayTimer(longTurnCheck);

	private DelayTimer pillbugHitTimer = new DelayTimer(3000f);

	private DelayTimer laughTimer = new DelayTimer(3000f);

	public float playSpeed = 1f;

	/// <summary>
	/// Sub-states run beside the main state. Seeking drives at driveSpeed, attacking at
	/// attackSpeed, and scared flees at attackSpeed while crying.
	/// </summary>
	private const int SUB_STATE_SEEKING = 0;

	private const int SUB_STATE_ATTACKING = 1;

	private const int SUB_STATE_SCARED = 2;

	private int subState;

	private float subStateTimer;

	/// <summary>
	/// Tear spawn offsets from pos. Index 0 is the default, and 1–4 are used by the right, left, up
	/// and down states in UpdateTears.
	/// </summary>
	private Vec2[] scaredOfVecs = new Vec2[5]
	{
		new Vec2(0f, -12f),
		new Vec2(4f, -12f),
		new Vec2(-4f, -12f),
		new Vec2(0f, -24f),
		new Vec2(0f, -16f)
	};

	private static float longTurnCheck = 700f;

	/// <summary>
	/// Paces the tear effect to one spawn per 100 step units while scared.
	/// </summary>
	private DelayTimer tearTimer = new DelayTimer(100f);

	public PillBugDriller()
	{
		// Hit box is 30 half-width each way, and hitWidthSquared is derived from it, so the two
		// must change together.
		classType = 37;
		soundMaxDist = 1000f;
		anims = new SpriteAnim[ANIMS_MAX];
		// Assigns the shared static array on every construction. LoadContent reads its slots when
		// building each SpriteAnim.
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 30f;
		hitHeightHalf = 30f;
		hitWidthSquared = hitWidthHalf * hitWidthHalf;
		worldType = 1;
		editorCanRotate = true;
		flySpeed = 0.4f;
	}

	/// <summary>
	/// Every call resets subStateTimer, even when re-entering the same sub-state. flySpeed only
	/// caps the speed Update accelerates toward, so currSpeed itself is not touched here.
	/// </summary>
	public void SetSubState(int newState)
	{
		int previousSubState = subState;
		subStateTimer = 0f;
		subState = newState;
		switch (subState)
		{
		case 0:
			flySpeed = driveSpeed;
			break;
		case 1:
		{
			flySpeed = attackSpeed;
			canAttackTimer.reset();
			// The take-off sound plays only on a real transition into attacking, not on a repeat
			// call.
			if (previousSubState != subState)
			{
				float volume = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
				PigGameObj.PlaySound(MidGame.DRILLER_TAKE_OFF_SOUND, volume);
			}
			break;
		}
		case 2:
			// Readying the timer lets the first tear spawn on the next UpdateTears rather than
			// after a full 100 units.
			tearTimer.readyUp();
			targetPlayer = MidGame.ClosestCurrentPlayer(pos);
			flySpeed = attackSpeed;
			break;
		}
	}

	/// <summary>
	/// Runs its side effects only when the state changes. Re-entering STATE_LAUGH instead restarts
	/// laughTimer, so a player who stays in range keeps the laugh going.
	/// </summary>
	public override void SetState(int newState)
	{
		if (currentState != newState)
		{
			base.SetState(newState);
			switch (currentState)
			{
			// Stunning sends three spark showers and plays a hit sound only while on screen. The
			// stunned branch of Update then decelerates and smokes for stunnedTime.
			case STATE_STUNNED:
				PlayAnimByStateAndAnimGroup(214, playSpeed);
				PillBugBase.FlashEffects(pos);
				PigGameObj.scrapVec1.set(1f, 0f);
				SparksShower(PigGameObj.scrapVec1, pos);
				PigGameObj.scrapVec1.set(1f, 0f);
				SparksShower(PigGameObj.scrapVec1, pos);
				MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 1f);
				SparksShower(PigGameObj.scrapVec1, pos);
				if (OnScreen())
				{
					PigGameObj.PlaySoundRand(MidGame.ASTEROID_HIT1_SOUND, 2);
				}
				break;
			case STATE_PLAYER_HIT:
			{
				float volume = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
				if (OnScreen())
				{
					PigGameObj.PlaySound(MidGame.DRILLER_HIT1_SOUND, volume);
				}
				// After hitting a player, the vehicle stops, flips its turn habit, drops back to
				// seeking, and restarts the attack cooldown so it cannot charge again at once.
				vel.set(0f);
				takesNextTurn = !takesNextTurn;
				lookForTurnTimer.reset(longTurnCheck);
				SetSubState(0);
				canAttackTimer.reset();
				break;
			}
			case STATE_WALL_HIT_WAIT:
			{
				float volume = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
				if (OnScreen())
				{
					PigGameObj.PlaySound(MidGame.DRILLER_HIT1_SOUND, volume);
				}
				vel.set(0f);
				takesNextTurn = !takesNextTurn;
				lookForTurnTimer.reset(longTurnCheck);
				// A scared driller stays scared through wall stops. Every other sub-state drops
				// back to seeking.
				if (subState != 2)
				{
					SetSubState(0);
				}
				break;
			}
			case STATE_IDLE_RIGHT:
			{
				// Each idle-direction entry retargets the closest player, sets the view group and
				// heading, and zeroes speed so Update accelerates from rest.
				targetPlayer = MidGame.ClosestCurrentPlayer(pos);
				animGroup = 3;
				currSpeed = 0f;
				vel.set(0f);
				aimDir.set(1f, 0f);
				PlayAnimByState(206, playSpeed);
				Scale(defaultScale);
				break;
			}
			case STATE_IDLE_LEFT:
			{
				targetPlayer = MidGame.ClosestCurrentPlayer(pos);
				animGroup = 2;
				currSpeed = 0f;
				vel.set(0f);
				aimDir.set(-1f, 0f);
				PlayAnimByState(205, playSpeed);
				// A negative X scale mirrors the side sprites, so left and right share one set of
				// frames.
				Scale(0f - defaultScale, defaultScale);
				break;
			}
			case STATE_IDLE_UP:
			{
				targetPlayer = MidGame.ClosestCurrentPlayer(pos);
				animGroup = 0;
				currSpeed = 0f;
				vel.set(0f);
				aimDir.set(0f, -1f);
				PlayAnimByState(203, playSpeed);
				Scale(defaultScale);
				break;
			}
			case STATE_IDLE_DOWN:
			{
				targetPlayer = MidGame.ClosestCurrentPlayer(pos);
				animGroup = 1;
				currSpeed = 0f;
				vel.set(0f);
				aimDir.set(0f, 1f);
				PlayAnimByState(204, playSpeed);
				Scale(defaultScale);
				break;
			}
			case STATE_LAUGH:
				laughTimer.reset();
				PlayAnimByStateAndAnimGroup(221, playSpeed);
				break;
			}
			// aimAngle is recomputed after every state change. WallTestAll and PlayerTestAll read
			// this cached angle rather than aimDir.
			aimAngle = MathHelp.VectorToAng(aimDir);
		}
		else if (currentState == STATE_LAUGH)
		{
			laughTimer.reset();
		}
	}

	/// <summary>
	/// Builds two 50-slot pools, one for gameplay and one for the editor, only on the first call.
	/// Every call marks all slots in both pools deleted, and objList is left pointing at the editor
	/// pool.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		if (objListGame == null)
		{
			objListGame = new PillBugDriller[objMax];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new PillBugDriller();
				objListGame[i].LoadContent();
			}
			objListEditor = new PillBugDriller[objMax];
			for (int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i] = new PillBugDriller();
				objListEditor[i].LoadContent();
			}
		}
		objList = objListGame;
		for (int j = 0; j < objList.Length; j++)
		{
			objList[j].SetDeleted();
		}
		objList = objListEditor;
		for (int k = 0; k < objList.Length; k++)
		{
			objList[k].SetDeleted();
		}
	}

	/// <summary>
	/// cellWidth and cellHeight are overwritten before each SpriteAnim, so every anim gets its own
	/// frame size. Side car and wheels are two cells wide, and up/down cars are two cells tall.
	/// Start points are cell coordinates times 32; for example, slot 20 starts at (832,768).
	/// </summary>
	public override void LoadContent()
	{
		int cellSize = 32;
		int animIndex = 20;
		cellWidth = cellSize * 2;
		cellHeight = cellSize;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(26 * cellSize, 24 * cellSize), 1, animTimePerFrame);
		animIndex = 22;
		cellWidth = cellSize;
		cellHeight = cellSize;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(25 * cellSize, 24 * cellSize), 1, animTimePerFrame);
		animIndex = 21;
		cellWidth = cellSize * 2;
		cellHeight = cellSize;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(28 * cellSize, 24 * cellSize), 1, animTimePerFrame);
		animIndex = 23;
		cellWidth = cellSize;
		cellHeight = cellSize;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(25 * cellSize, 27 * cellSize), 1, animTimePerFrame);
		animIndex = 24;
		cellWidth = 32;
		cellHeight = 32;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(29 * cellSize, 23 * cellSize), 2, animTimePerFrame);
		animIndex = 25;
		cellWidth = 32;
		cellHeight = 32;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(31 * cellSize, 26 * cellSize), 2, animTimePerFrame);
		animIndex = 26;
		cellWidth = cellSize;
		cellHeight = cellSize;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(29 * cellSize, 22 * cellSize), 2, animTimePerFrame);
		animIndex = 0;
		cellWidth = cellSize;
		cellHeight = cellSize * 2;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(26 * cellSize, 25 * cellSize), 1, animTimePerFrame);
		animIndex = 2;
		cellWidth = cellSize;
		cellHeight = cellSize;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(25 * cellSize, 25 * cellSize), 1, animTimePerFrame);
		animIndex = 1;
		cellWidth = cellSize;
		cellHeight = cellSize;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(31 * cellSize, 25 * cellSize), 1, animTimePerFrame);
		animIndex = 3;
		cellWidth = cellSize;
		cellHeight = cellSize;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(28 * cellSize, 25 * cellSize), 1, animTimePerFrame);
		animIndex = 4;
		cellWidth = 32;
		cellHeight = 32;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(27 * cellSize, 22 * cellSize), 2, animTimePerFrame);
		animIndex = 5;
		cellWidth = 32;
		cellHeight = 32;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(29 * cellSize, 25 * cellSize), 2, animTimePerFrame);
		animIndex = 6;
		cellWidth = cellSize;
		cellHeight = cellSize;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(28 * cellSize, 25 * cellSize), 2, animTimePerFrame);
		animIndex = 10;
		cellWidth = cellSize;
		cellHeight = cellSize * 2;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(27 * cellSize, 25 * cellSize), 1, animTimePerFrame);
		animIndex = 12;
		cellWidth = cellSize;
		cellHeight = cellSize;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(25 * cellSize, 26 * cellSize), 1, animTimePerFrame);
		animIndex = 11;
		cellWidth = cellSize;
		cellHeight = cellSize;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(31 * cellSize, 25 * cellSize), 1, animTimePerFrame);
		animIndex = 13;
		cellWidth = cellSize;
		cellHeight = cellSize;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(28 * cellSize, 26 * cellSize), 1, animTimePerFrame);
		animIndex = 14;
		cellWidth = 32;
		cellHeight = 32;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(27 * cellSize, 23 * cellSize), 2, animTimePerFrame);
		animIndex = 15;
		cellWidth = 32;
		cellHeight = 32;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(29 * cellSize, 26 * cellSize), 2, animTimePerFrame);
		animIndex = 16;
		cellWidth = cellSize;
		cellHeight = cellSize;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(30 * cellSize, 24 * cellSize), 2, animTimePerFrame);
		// Leaves the object on the side car animation at a fixed placeholder position until Launch
		// places it.
		PlayAnim(20, 1f);
		pos.x = 600f;
		pos.y = 600f;
		Scale(defaultScale);
		origin.set(0.5f);
	}

	/// <summary>
	/// Folds right (group 3) into the shared side row (group 2) and then picks the slot from the
	/// row layout. For example, laughing while facing right gives 4 + 10 * 2 = slot 24. Idle codes
	/// are handed on to PlayAnimByState. Only laugh and angry are handled here; other codes leave
	/// the animations unchanged.
	/// </summary>
	public void PlayAnimByStateAndAnimGroup(int checkState, float playSpeed)
	{
		int group = animGroup;
		if (group == 3)
		{
			group--;
		}
		if (checkState == STATE_IDLE_LEFT || checkState == STATE_IDLE_RIGHT || checkState == STATE_IDLE_UP || checkState == STATE_IDLE_DOWN)
		{
			PlayAnimByState(checkState, playSpeed);
			return;
		}
		switch (checkState)
		{
		case STATE_LAUGH:
			bugAnim = PlayAnimExternal(4 + 10 * group, playSpeed);
			break;
		case STATE_ANGRY:
			bugAnim = PlayAnimExternal(5 + 10 * group, playSpeed);
			break;
		}
	}

	/// <summary>
	/// Starts the car body as currentAnim and the drill, bug and wheels as external layers for the
	/// view. In the scared sub-state, the crying bug (slot +6) replaces the driving bug.
	/// </summary>
	public void PlayAnimByState(int checkState, float playSpeed)
	{
		switch (checkState)
		{
		case STATE_IDLE_LEFT:
		case STATE_IDLE_RIGHT:
			PlayAnim(20, playSpeed);
			drillAnim = PlayAnimExternal(22, playSpeed);
			bugAnim = PlayAnimExternal(23, playSpeed);
			wheelsAnim = PlayAnimExternal(21, playSpeed);
			if (subState == 2)
			{
				bugAnim = PlayAnimExternal(26, playSpeed);
			}
			break;
		case STATE_IDLE_UP:
			PlayAnim(0, playSpeed);
			drillAnim = PlayAnimExternal(2, playSpeed);
			bugAnim = PlayAnimExternal(3, playSpeed);
			wheelsAnim = PlayAnimExternal(1, playSpeed);
			if (subState == 2)
			{
				bugAnim = PlayAnimExternal(6, playSpeed);
			}
			break;
		case STATE_IDLE_DOWN:
			PlayAnim(10, playSpeed);
			drillAnim = PlayAnimExternal(12, playSpeed);
			bugAnim = PlayAnimExternal(13, playSpeed);
			wheelsAnim = PlayAnimExternal(11, playSpeed);
			if (subState == 2)
			{
				bugAnim = PlayAnimExternal(16, playSpeed);
			}
			break;
		}
	}

	/// <summary>
	/// Uses the editor pool while the editor is active and the game pool otherwise. It takes the
	/// first deleted slot the level accepts and returns null when none qualifies.
	/// </summary>
	public static PillBugDriller LaunchObj(Vec2 newSpawnPos)
	{
		objList = ((!PigGameBase.editorActive) ? objListGame : objListEditor);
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
	/// Always draws from the game pool. LoadLevelData fills pos from the scanner before Launch
	/// places the object there.
	/// </summary>
	public static PillBugDriller LaunchObj(StringReader scanner, bool verbose)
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
	/// SeekNewTarget with a zero vector aims lt 500 units further along the line from the world
	/// origin through pos. The vehicle then takes the first clear heading in the order right, left,
	/// up, and otherwise falls back to down.
	/// </summary>
	private void PickStartDirection()
	{
		PigGameObj.scrapVec1.set(0f);
		SeekNewTarget(PigGameObj.scrapVec1);
		aimDir.set(1f, 0f);
		if (TestSideMove(2f, 0f))
		{
			SetState(STATE_IDLE_RIGHT);
			return;
		}
		aimDir.set(-1f, 0f);
		if (TestSideMove(-2f, 0f))
		{
			SetState(STATE_IDLE_LEFT);
			return;
		}
		aimDir.set(0f, -1f);
		if (TestSideMove(0f, -2f))
		{
			SetState(STATE_IDLE_UP);
		}
		else
		{
			aimDir.set(0f, 1f);
			SetState(STATE_IDLE_DOWN);
		}
	}

	/// <summary>
	/// Resets every per-life timer, counter and flag so a reused pool slot keeps nothing from its
	/// last life. In gameplay it then faces the closest player. lastPosHit starts far away so the
	/// first wall hit never counts as a repeat.
	/// </summary>
	public void Launch(Vec2 newPos)
	{
		specialAttribute = 20;
		Spawn();
		partType = -1;
		pos.set(newPos);
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		stuckInsideSameCount = 0;
		hadPlayerCollision = false;
		turnDir = 0;
		lastPosHit.set(999999f);
		lastNormalHit.set(0f);
		hitChanceSeekNewTarget = 0;
		playerIsTarget = false;
		canAttackTimer.reset();
		canAttackTimer.readyUp();
		playerAcquiredTimer.reset();
		lookForTurnTimer.reset(longTurnCheck);
		lookForTurnTimer.reset();
		laughTimer.reset();
		tearTimer.reset();
		takesNextTurn = false;
		lastHitPillBug = null;
		ignorePillbug = null;
		targetTestTimer.reset();
		pillbugHitTimer.reset();
		CollOn(true);
		vel.set(0f);
		aimDir.set(1f, 0f);
		kh.set(pos);
		lastSpawnPos.set(pos);
		oldVel.set(vel);
		Player player = MidGame.ClosestCurrentPlayer(pos);
		if (!PigGameBase.editorActive && player != null)
		{
			lt.set(player.getTargetingPos());
			PigGameObj.scrapVec1.set(lt);
			PigGameObj.scrapVec1.subtract(pos);
			angle = MathHelp.toDegrees(MathHelp.VectorToAng(PigGameObj.scrapVec1));
			// Brings a negative angle into 0–360 by adding 360 at most ten times. The quadrants
			// then map 0–90 to right, 90–180 to down, 180–270 to left, and the rest to up.
			for (int tries = 0; angle < 0f && tries < 10; tries++)
			{
				angle += 360f;
			}
			if (angle < 90f)
			{
				SetState(STATE_IDLE_RIGHT);
			}
			else if (angle < 180f)
			{
				SetState(STATE_IDLE_DOWN);
			}
			else if (angle < 270f)
			{
				SetState(STATE_IDLE_LEFT);
			}
			else
			{
				SetState(STATE_IDLE_UP);
			}
		}
		else
		{
			// With no player, or in the editor, STATE_IDLE makes Update call PickStartDirection on
			// the next frame.
			SetState(STATE_IDLE);
		}
		SetSubState(0);
		// angle is the draw rotation passed to every layer in Draw. It only held the heading
		// temporarily, so it is cleared here.
		angle = 0f;
	}

	/// <summary>
	/// Unlike LoadContent, this stores the new anim's shared data back into the static array so
	/// later instances can reuse it.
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
	/// Any positive damage counts as handled and returns true, but only damage that matches
	/// HasDamage(634) stuns. Zero or negative damage is refused.
	/// </summary>
	public override bool DamageHit(DamageInfo damageInfo)
	{
		if (damageInfo.damageAmount > 0)
		{
			if (damageInfo.HasDamage(634))
			{
				SetState(STATE_STUNNED);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// For each live, collidable player this does three things. First, it checks laugh and scare
	/// ranges. Next, it tests two circles against the player: one at the body and one 45 units
	/// ahead along aimDir at the drill. Finally, it averages any contacts into a push normal that
	/// either damages the player, for a front hit, or shoves them away.
	/// </summary>
	public override void PlayerTestAll(Player[] playerList, int playerListCurr)
	{
		for (int i = 0; i < playerListCurr; i++)
		{
			Player player = playerList[i];
			if (player == null || !player.CollOn() || !CanCheckPlayerColl(player) || player.Deleted())
			{
				continue;
			}
			CollHelp.finalCollHit.Reset();
			pushVec.set(0f);
			normalVec.set(0f);
			int hitCount = 0;
			bool hitFront = false;
			PigGameObj.scrapVec1.set(pos);
			PigGameObj.scrapVec1.subtract(player.getTargetingPos());
			float targetDist = PigGameObj.scrapVec1.length();
			// scrapVec1 points from the player to the driller, so a negative dot with aimDir means
			// the player is in front.
			bool targetAhead = PigGameObj.scrapVec1.dot(aimDir) < 0f;
			if (player.getLaughDistAdd() > 0f)
			{
				// Laughing needs the player ahead and within range, plus line of sight or
				// onTopWall. A stunned driller never switches to laughing.
				if (targetDist < PillBugBase.testDist + player.getLaughDistAdd() && targetAhead)
				{
					if (testLOS(player.getTargetingPos()) || onTopWall)
					{
						if (currentState != STATE_STUNNED)
						{
							SetState(STATE_LAUGH);
						}
					}
				}
			}
			else if (player.getScareDistAdd() > 0f && targetDist < PillBugBase.testDist + player.getScareDistAdd() && (testLOS(player.getTargetingPos()) || onTopWall))
			{
				// Mirrors the player position through pos, so lt lies opposite the player at the
				// same distance. For example, driller (100,100) and player (150,100) give lt
				// (50,100).
				PigGameObj.scrapVec1.set(player.getTargetingPos());
				PigGameObj.scrapVec1.subtract(pos);
				PigGameObj.scrapVec1.multiply(-1f);
				PigGameObj.scrapVec1.add(pos);
				lt.set(PigGameObj.scrapVec1);
				canAttackTimer.reset();
				brokeBlock = false;
				// AimAtTargetPickState must run before SetSubState(2) so the new heading toward
				// the mirrored lt is chosen on the same frame.
				if (subState != 2)
				{
					AimAtTargetPickState();
					SetSubState(2);
				}
			}
			PigGameObj.scrapVec1.set(pos);
			PigGameObj.scrapVec1.subtract(player.pos);
			// Circle overlap uses both half-widths, 30 plus the player's. Exactly coincident
			// centres are skipped because that vector cannot be normalized.
			float hitDist = hitWidthHalf + player.hitWidthHalf;
			if (PigGameObj.scrapVec1.length() < hitDist && !PigGameObj.scrapVec1.isZero())
			{
				PigGameObj.scrapVec1.normalize();
				PigGameObj.scrapVec1.multiply(hitDist);
				normalVec.add(PigGameObj.scrapVec1);
				PigGameObj.scrapVec1.add(player.pos);
				hitCount++;
				pushVec.add(PigGameObj.scrapVec1);
			}
			PigGameObj.scrapVec1.set(aimDir);
			PigGameObj.scrapVec1.multiply(45f);
			PigGameObj.scrapVec1.add(pos);
			PigGameObj.scrapVec1.subtract(player.pos);
			hitDist = hitWidthHalf + player.hitWidthHalf;
			if (PigGameObj.scrapVec1.length() < hitDist && !PigGameObj.scrapVec1.isZero())
			{
				hitFront = true;
				PigGameObj.scrapVec1.normalize();
				PigGameObj.scrapVec1.multiply(hitDist);
				normalVec.add(PigGameObj.scrapVec1);
				PigGameObj.scrapVec1.add(player.pos);
				hitCount++;
				pushVec.add(PigGameObj.scrapVec1);
			}
			if (hitCount <= 0)
			{
				continue;
			}
			// pushVec and normalVec hold sums over one or two contacts. Dividing by hitCount turns
			// them into averages.
			pushVec.multiply(1f / (float)hitCount);
			normalVec.multiply(1f / (float)hitCount);
			if (!normalVec.isZero())
			{
				normalVec.normalize();
				// Flips the normal to point from the driller toward the player and scales it to a
				// random speed in [wallHitSpeedBounce, 2 × wallHitSpeedBounce).
				normalVec.multiply(0f - (wallHitSpeedBounce + (float)CalnoLioBase.Rand.NextDouble() * wallHitSpeedBounce));
				DamageInfo.staticDamage.Clear();
				DamageInfo.staticDamage.instigator = this;
				DamageInfo.staticDamage.attackDir.set(normalVec);
				DamageInfo.staticDamage.damageAmount = 1;
				DamageInfo.staticDamage.damageType = 4;
				// A front hit damages the player. Only while attacking does it also stop the
				// charge through STATE_PLAYER_HIT. If the front is not hit, the driller is
				// stunned, or the player refuses the damage, the player is knocked back instead.
				if (hitFront && currentState != STATE_STUNNED && player.DamageHit(DamageInfo.staticDamage))
				{
					if (subState == 1)
					{
						lastNormalHit.set(normalVec);
						SetState(STATE_PLAYER_HIT);
					}
				}
				else
				{
					player.AddExternalVelocity(normalVec);
				}
				// A boosting player who strikes the side or rear, at an angle where the dot with
				// the facing falls below playerBumpDot, feeds a hit back into this driller's own
				// DamageHit.
				if (!hitFront && player.IsBoostingAttack())
				{
					PigGameObj.scrapVec1.set(player.pos);
					PigGameObj.scrapVec1.subtract(pos);
					if (!PigGameObj.scrapVec1.isZero())
					{
						PigGameObj.scrapVec1.normalize();
					}
					MathHelp.AngToVector(aimAngle, PigGameObj.scrapVec2);
					float bumpDot = Vec2.dot(PigGameObj.scrapVec1, PigGameObj.scrapVec2);
					if (bumpDot < PillBugBase.playerBumpDot)
					{
						DamageInfo.staticDamage.Clear();
						DamageInfo.staticDamage.instigator = player;
						DamageInfo.staticDamage.attackDir.set(player.mainVel);
						DamageInfo.staticDamage.attackPos.set(player.pos);
						DamageInfo.staticDamage.damageAmount = 1;
						DamageInfo.staticDamage.damageType = 64;
						DamageHit(DamageInfo.staticDamage);
					}
				}
			}
		}
	}

	/// <summary>
	/// Casts a probe from 25 units behind the last frame position, kh, in the dir direction for
	/// (hitWidthHalf - 5) times the dir length. With dir components of ±2, that is 50 units. It
	/// returns true when no wall blocks the line.
	/// </summary>
	private bool TestSideMove(float dirX, float dirY)
	{
		PigGameObj.lineStartPos.set(aimDir);
		PigGameObj.lineStartPos.multiply(-25f);
		PigGameObj.lineStartPos.add(kh);
		PigGameObj.lineEndPos.set(dirX, dirY);
		PigGameObj.lineEndPos.multiply(hitWidthHalf - 5f);
		PigGameObj.lineEndPos.add(PigGameObj.lineStartPos);
		PigGameObj hitWall = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, collHitFlags, collIgnoreFlags, 124, -1, -1);
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 0.3f, 1f);
		if (hitWall != null)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Sets lt to pos plus a 500-unit step pointing away from lastTarget. Does nothing when pos
	/// equals lastTarget.
	/// </summary>
	private void SeekNewTarget(Vec2 lastTarget)
	{
		PigGameObj.scrapVec1.set(pos);
		PigGameObj.scrapVec1.subtract(lastTarget);
		if (!PigGameObj.scrapVec1.isZero())
		{
			PigGameObj.scrapVec1.normalize();
			float seekDist = 300f;
			PigGameObj.scrapVec1.multiply(seekDist + 200f);
			lt.set(PigGameObj.scrapVec1);
			lt.add(pos);
			playerIsTarget = false;
		}
	}

	/// <summary>
	/// Counts consecutive hits that land within 100 units of the previous one. For example,
	/// starting from lastPosHit at 999999, hits at (0,0), (50,0) and (90,0) push the counter 0, 1,
	/// 2. The third hit makes the vehicle flee away from that spot.
	/// </summary>
	private void CheckHitPosAndSeekNewTarget(Vec2 thisHitPos)
	{
		float distSquared = thisHitPos.distanceSquared(lastPosHit);
		if (distSquared < lastPosHitDistSquared)
		{
			hitChanceSeekNewTarget++;
		}
		else
		{
			hitChanceSeekNewTarget = 0;
		}
		if (hitChanceSeekNewTarget > 1)
		{
			SeekNewTarget(thisHitPos);
		}
		lastPosHit.set(thisHitPos);
	}

	/// <summary>
	/// Reacts at most once per 3000 units and never twice in a row to the same pillbug. It records
	/// the other bug so AimAtTargetPickState reverses direction, stops into a wall-hit wait, and
	/// hits the other bug back.
	/// </summary>
	public override void OtherPillbugHit(PillBugBase otherPillbug)
	{
		if (pillbugHitTimer.isReady() && ignorePillbug != otherPillbug)
		{
			lastHitPillBug = otherPillbug;
			ignorePillbug = otherPillbug;
			PigGameObj.scrapVec1.set(pos);
			PigGameObj.scrapVec1.subtract(otherPillbug.pos);
			if (!PigGameObj.scrapVec1.isZero())
			{
				SparkHit(otherPillbug);
				lastNormalHit.set(PigGameObj.scrapVec1);
				lastNormalHit.normalize();
				WallHitStateCheck();
				pillbugHitTimer.reset();
				PigGameObj.scrapVec1.set(pos);
				PigGameObj.scrapVec1.add(otherPillbug.pos);
				PigGameObj.scrapVec1.multiply(0.5f);
				PillBugBase.FlashEffects(PigGameObj.scrapVec1);
				DamageInfo.staticDamage.Clear();
				DamageInfo.staticDamage.instigator = this;
				DamageInfo.staticDamage.attackDir.set(normalVec);
				DamageInfo.staticDamage.damageAmount = 1;
				DamageInfo.staticDamage.damageType = 64;
				otherPillbug.DamageHit(DamageInfo.staticDamage);
			}
		}
	}

	/// <summary>
	/// At rest the timer grows by half the step. At full speed it grows by 1.5 times the step, 25
	/// per frame at a 16.67 step, so it wraps at 150 every 6 frames. With jiggleState at 0,
	/// jiggleMag slides from 1 down to jiggleMagStart over each cycle.
	/// </summary>
	private void UpdateJiggleAnims(float timestep)
	{
		jiggleTimer += 0.5f * timestep + timestep * currSpeed / flySpeed;
		if (jiggleTimer > jiggleTimerMax)
		{
			jiggleTimer = 0f;
			if (jiggleState == 0)
			{
				jiggleState = 0;
			}
			else
			{
				jiggleState = 0;
			}
		}
		if (jiggleState == 0)
		{
			jiggleMag = MathHelp.Lerp(1f, jiggleMagStart, jiggleTimer / jiggleTimerMax);
		}
		else
		{
			jiggleMag = MathHelp.Lerp(jiggleMagStart, 1f, jiggleTimer / jiggleTimerMax);
		}
	}

	/// <summary>
	/// Emits exhaust behind the vehicle, 50 units back, or 65 when the backward vector points up
	/// the screen, which happens when driving down. Exhaust is aimed along the backward vector.
	/// </summary>
	private void AfterburnerFire()
	{
		if (fireTimer.isReady())
		{
			PigGameObj.scrapVec1.set(aimDir);
			PigGameObj.scrapVec1.negate();
			PigGameObj.scrapVec2.set(PigGameObj.scrapVec1);
			if (PigGameObj.scrapVec1.y < 0f)
			{
				PigGameObj.scrapVec1.multiply(fireOfs + 15f);
			}
			else
			{
				PigGameObj.scrapVec1.multiply(fireOfs);
			}
			PigGameObj.scrapVec1.add(pos);
			AfterburnerFire(PigGameObj.scrapVec2, PigGameObj.scrapVec1);
			fireTimer.reset();
		}
	}

	/// <summary>
	/// Places sparks 32 units from pos toward the hit object and sprays them away from it, at most
	/// once per 60 units.
	/// </summary>
	private void SparkHit(PigGameObj hitObj)
	{
		if (sparkTimer.isReady())
		{
			PigGameObj.scrapVec1.set(pos);
			PigGameObj.scrapVec1.subtract(hitObj.pos);
			if (!PigGameObj.scrapVec1.isZero())
			{
				PigGameObj.scrapVec1.normalize();
				PigGameObj.scrapVec2.set(PigGameObj.scrapVec1);
				PigGameObj.scrapVec1.multiply(0f - sparkRadius);
				PigGameObj.scrapVec1.add(pos);
				SparksShower(PigGameObj.scrapVec2, PigGameObj.scrapVec1);
				sparkTimer.reset();
			}
		}
	}

	/// <summary>
	/// Casts two whiskers from last frame's position, kh, to points 30 ahead and ±15 to each side
	/// of the current pos, rotated by aimAngle. HitWallBounce reads PigGameObj.lineEndPos, so each
	/// whisker's bounce must run before the next line is built.
	/// </summary>
	public override void WallTestAll(PigGameObj[] wallList, int wallListCurr)
	{
		PigGameObj.lineStartPos.set(kh);
		PigGameObj.lineEndPos.set(hitWidthHalf, 0f);
		PigGameObj.scrapVec1.set(0f, hitWidthHalf * 0.5f);
		MathHelp.RotateVector(PigGameObj.lineEndPos, aimAngle);
		MathHelp.RotateVector(PigGameObj.scrapVec1, aimAngle);
		PigGameObj.lineEndPos.add(PigGameObj.scrapVec1);
		PigGameObj.lineEndPos.add(pos);
		PigGameObj hitWall = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, collHitFlags, collIgnoreFlags, 158, 124, -1);
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 0.3f, 0.3f);
		if (hitWall != null)
		{
			// Starting inside a class-8 object adds it to the ignore list, so later frames pass
			// through it instead of bouncing.
			if (CollHelp.resultCollHit.startInside)
			{
				PigGameObj insideObj = (PigGameObj)CollHelp.resultCollHit.gameObj;
				if (insideObj.classType == 8)
				{
					AddToIgnoreList(insideObj);
				}
			}
			else
			{
				lastNormalHit.set(CollHelp.finalCollHit.normal);
				DamageWall(hitWall);
				// A broken block does not stop the vehicle. It keeps driving at 65% speed, and
				// Update accelerates it back up.
				if (brokeBlock)
				{
					float slowdown = 0.65f;
					currSpeed *= slowdown;
					brokeBlock = false;
				}
				else
				{
					HitWallBounce(CollHelp.finalCollHit);
					CheckHitPosAndSeekNewTarget(CollHelp.finalCollHit.pos);
				}
				PillBugBase.FlashEffects(CollHelp.finalCollHit.pos);
				SparkHit(hitWall);
			}
		}
		PigGameObj.lineEndPos.set(hitWidthHalf, 0f);
		PigGameObj.scrapVec1.set(0f, hitWidthHalf * 0.5f);
		MathHelp.RotateVector(PigGameObj.lineEndPos, aimAngle);
		MathHelp.RotateVector(PigGameObj.scrapVec1, aimAngle);
		PigGameObj.lineEndPos.subtract(PigGameObj.scrapVec1);
		PigGameObj.lineEndPos.add(pos);
		hitWall = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, collHitFlags, collIgnoreFlags, 158, 124, -1);
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 0.6f, 0f);
		if (hitWall != null)
		{
			// The second whisker leaves the whole test when it starts inside anything other than
			// class 78, so that case does no damage and no bounce.
			if (CollHelp.resultCollHit.startInside && hitWall.classType != 78)
			{
				PigGameObj insideObj = (PigGameObj)CollHelp.resultCollHit.gameObj;
				if (insideObj.classType == 8)
				{
					AddToIgnoreList(insideObj);
				}
				return;
			}
			lastNormalHit.set(CollHelp.finalCollHit.normal);
			DamageWall(hitWall);
			HitWallBounce(CollHelp.finalCollHit);
			CheckHitPosAndSeekNewTarget(CollHelp.finalCollHit.pos);
			PillBugBase.FlashEffects(CollHelp.finalCollHit.pos);
			SparkHit(hitWall);
		}
	}

	/// <summary>
	/// Barf only raises sickCount, up to SICK_COUNT_MAX, and shows the effect. It does not change
	/// the driving state.
	/// </summary>
	public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
	{
		if (sickCount < SICK_COUNT_MAX)
		{
			sickCount++;
		}
		HitByBarfMakeFX();
	}

	/// <summary>
	/// Only the four driving states turn a hit into a wall-hit wait. Stunned, laughing and other
	/// states keep running.
	/// </summary>
	private void WallHitStateCheck()
	{
		if (currentState == STATE_IDLE_RIGHT || currentState == STATE_IDLE_LEFT || currentState == STATE_IDLE_UP || currentState == STATE_IDLE_DOWN)
		{
			SetState(STATE_WALL_HIT_WAIT);
		}
	}

	/// <summary>
	/// Only the first bounce in a frame corrects position; later ones just restore kh. The first
	/// time the vehicle starts inside a wall, it snaps back to kh and stops. Repeat cases restore
	/// kh and the saved velocity. An outside hit pulls pos back by how far the whisker end passed
	/// the hit point.
	/// </summary>
	public override void HitWallBounce(CollHit collHit)
	{
		if (!hadWallCollision)
		{
			targetTestTimer.reset();
			if (CollHelp.finalCollHit.startInside)
			{
				if (stuckInsideSameCount == 0 && !hadPlayerCollision)
				{
					stuckInsideSameCount++;
					pos.set(kh);
					vel.set(0f);
					WallHitStateCheck();
				}
				else
				{
					pos.set(kh);
					vel.set(oldVel);
				}
			}
			else
			{
				pushVec.set(CollHelp.finalCollHit.pos);
				pushVec.subtract(PigGameObj.lineEndPos);
				pos.add(pushVec);
				vel.set(0f);
				WallHitStateCheck();
			}
		}
		else
		{
			pos.set(kh);
		}
		hadWallCollision = true;
	}

	/// <summary>
	/// Touching a player only triggers the player's own outside-damage handling and never counts as
	/// a hit here. Real contact is resolved in PlayerTestAll.
	/// </summary>
	public override bool HitPlayerCheck(Player player)
	{
		player.OutsideDamage();
		return false;
	}

	public override void SetDeleted()
	{
		base.SetDeleted();
		SetState(STATE_DELETED);
	}

	/// <summary>
	/// Charges only from seeking, with line of sight, and with the target on the heading side of
	/// the travel axis within attackTargetRange sideways. A target exactly level with pos on the
	/// travel axis, with zero forward offset, does not count.
	/// </summary>
	private void CheckToAttack()
	{
		if (subState != 0)
		{
			return;
		}
		PigGameObj.scrapVec1.set(targetPlayer.getTargetingPos());
		bool hasLOS = testLOS(PigGameObj.scrapVec1);
		PigGameObj.scrapVec1.subtract(pos);
		if (hasLOS)
		{
			if ((aimDir.x > 0f && PigGameObj.scrapVec1.x > 0f) || (aimDir.x < 0f && PigGameObj.scrapVec1.x < 0f))
			{
				if (Mathf.Abs(PigGameObj.scrapVec1.y) < attackTargetRange)
				{
					SetSubState(1);
				}
			}
			else if ((aimDir.y > 0f && PigGameObj.scrapVec1.y > 0f) || (aimDir.y < 0f && PigGameObj.scrapVec1.y < 0f))
			{
				if (Mathf.Abs(PigGameObj.scrapVec1.x) < attackTargetRange)
				{
					SetSubState(1);
				}
			}
		}
	}

	/// <summary>
	/// Picks the next heading. After a pillbug hit it reverses; after breaking a block it re-enters
	/// the same heading. Otherwise it steers toward lt, which is refreshed to the player when
	/// visible and the cooldown is ready. With no wall normal yet, it takes the dominant axis if
	/// clear; after a wall hit, it turns across the wall. Returns false when nothing clear was
	/// chosen, and callers then SeekNewTarget.
	/// </summary>
	private bool AimAtTargetPickState()
	{
		if (lastHitPillBug != null)
		{
			initialWaitTime = initialWaitTimeNewTurn;
			lastHitPillBug = null;
			if (aimDir.x > 0f)
			{
				SetState(STATE_IDLE_LEFT);
				return true;
			}
			if (aimDir.x < 0f)
			{
				SetState(STATE_IDLE_RIGHT);
				return true;
			}
			if (aimDir.y > 0f)
			{
				SetState(STATE_IDLE_UP);
				return true;
			}
			SetState(STATE_IDLE_DOWN);
			return true;
		}
		if (brokeBlock)
		{
			brokeBlock = false;
			if (aimDir.x > 0f)
			{
				SetState(STATE_IDLE_RIGHT);
				return true;
			}
			if (aimDir.x < 0f)
			{
				SetState(STATE_IDLE_LEFT);
				return true;
			}
			if (aimDir.y > 0f)
			{
				SetState(STATE_IDLE_DOWN);
				return true;
			}
			SetState(STATE_IDLE_UP);
			return true;
		}
		initialWaitTime = initialWaitTimeNewTurn;
		if (canAttackTimer.isReady())
		{
			PigGameObj.scrapVec1.set(targetPlayer.getTargetingPos());
			if (testLOS(PigGameObj.scrapVec1))
			{
				lt.set(PigGameObj.scrapVec1);
			}
		}
		PigGameObj.scrapVec1.set(lt);
		PigGameObj.scrapVec1.subtract(pos);
		if (lastNormalHit.isZero())
		{
			if (Mathf.Abs(PigGameObj.scrapVec1.x) > Mathf.Abs(PigGameObj.scrapVec1.y))
			{
				if (PigGameObj.scrapVec1.x > 0f)
				{
					if (TestSideMove(2f, 0f))
					{
						SetState(STATE_IDLE_RIGHT);
						return true;
					}
				}
				else if (TestSideMove(-2f, 0f))
				{
					SetState(STATE_IDLE_LEFT);
					return true;
				}
			}
			else if (PigGameObj.scrapVec1.y > 0f)
			{
				if (TestSideMove(0f, 2f))
				{
					SetState(STATE_IDLE_DOWN);
					return true;
				}
			}
			else if (TestSideMove(0f, -2f))
			{
				SetState(STATE_IDLE_UP);
				return true;
			}
		}
		else
		{
			turnDir++;
			if (turnDir >= 4)
			{
				turnDir = 0;
			}
			// For a horizontal wall normal, a free choice between up and down goes up on turnDir 0
			// and down otherwise. When both are blocked it reverses the horizontal heading, sets a
			// state, and still returns false.
			if (Mathf.Abs(lastNormalHit.x) > Mathf.Abs(lastNormalHit.y))
			{
				bool canDown = TestSideMove(0f, 2f);
				bool canUp = TestSideMove(0f, -2f);
				if (canDown && canUp)
				{
					CalnoLioBase.Rand.Next(30);
					if (turnDir == 0)
					{
						canDown = false;
					}
					else if (turnDir == 1)
					{
						canUp = false;
					}
				}
				if (canDown)
				{
					SetState(STATE_IDLE_DOWN);
					return true;
				}
				if (canUp)
				{
					SetState(STATE_IDLE_UP);
					return true;
				}
				if (aimDir.x > 0f)
				{
					SetState(STATE_IDLE_LEFT);
				}
				else
				{
					SetState(STATE_IDLE_RIGHT);
				}
			}
			else
			{
				bool canLeft = TestSideMove(-2f, 0f);
				bool canRight = TestSideMove(2f, 0f);
				// For a vertical wall normal, turnDir 2 picks right and any other value picks
				// left. When both are blocked it reverses vertically and returns false.
				if (canLeft && canRight)
				{
					if (turnDir == 2)
					{
						canLeft = false;
					}
					if (turnDir == 3)
					{
						canRight = false;
					}
				}
				if (canLeft)
				{
					SetState(STATE_IDLE_LEFT);
					return true;
				}
				if (canRight)
				{
					SetState(STATE_IDLE_RIGHT);
					return true;
				}
				if (aimDir.y > 0f)
				{
					SetState(STATE_IDLE_UP);
				}
				else
				{
					SetState(STATE_IDLE_DOWN);
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Advances turnDir and tries a side turn only when its value matches the axis of travel: 0 up
	/// and 1 down while moving horizontally, 2 left and 3 right while moving vertically. So a given
	/// call tests at most one direction.
	/// </summary>
	private bool CheckToTurnTests()
	{
		turnDir++;
		if (turnDir >= 4)
		{
			turnDir = 0;
		}
		if (Mathf.Abs(aimDir.x) > Mathf.Abs(aimDir.y))
		{
			bool turnUp = turnDir == 0 && TestSideMove(0f, -2f);
			bool turnDown = turnDir == 1 && TestSideMove(0f, 2f);
			if (turnUp)
			{
				SetState(STATE_IDLE_UP);
				return true;
			}
			if (turnDown)
			{
				SetState(STATE_IDLE_DOWN);
				return true;
			}
		}
		else
		{
			bool turnLeft = turnDir == 2 && TestSideMove(-2f, 0f);
			bool turnRight = turnDir == 3 && TestSideMove(2f, 0f);
			if (turnLeft)
			{
				SetState(STATE_IDLE_LEFT);
				return true;
			}
			if (turnRight)
			{
				SetState(STATE_IDLE_RIGHT);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Spawns one tear per 100 units at an offset chosen by facing. Any non-idle state uses the
	/// default offset.
	/// </summary>
	protected void UpdateTears(float timestep)
	{
		tearTimer.update(timestep);
		if (tearTimer.isReady())
		{
			tearTimer.reset();
			switch (currentState)
			{
			case STATE_IDLE_RIGHT:
				PigGameObj.scrapVec1.set(pos.x + scaredOfVecs[1].x, pos.y + scaredOfVecs[1].y);
				break;
			case STATE_IDLE_LEFT:
				PigGameObj.scrapVec1.set(pos.x + scaredOfVecs[2].x, pos.y + scaredOfVecs[2].y);
				break;
			case STATE_IDLE_UP:
				PigGameObj.scrapVec1.set(pos.x + scaredOfVecs[3].x, pos.y + scaredOfVecs[3].y);
				break;
			case STATE_IDLE_DOWN:
				PigGameObj.scrapVec1.set(pos.x + scaredOfVecs[4].x, pos.y + scaredOfVecs[4].y);
				break;
			default:
				PigGameObj.scrapVec1.set(pos.x + scaredOfVecs[0].x, pos.y + scaredOfVecs[0].y);
				break;
			}
			PillBugOnFoot.ScaredTearsFX(PigGameObj.scrapVec1, false);
		}
	}

	/// <summary>
	/// step is the frame step scaled by lm. The editor skips the base update and all AI. During
	/// running gameplay, collision bookkeeping happens before movement so HitWallBounce can restore
	/// kh and oldVel. Timers advance even in the editor.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
		float step = frameTime.GetStep() * lm;
		if (!PigGameBase.editorActive)
		{
			base.Update(frameTime);
		}
		if (PigGameBase.staticGame.LevelGameplayRunning() && !MidGame.movieActive)
		{
			currentStateTime += step;
			// stuckInsideSameCount is only cleared after a frame with no wall collision. While it
			// stays nonzero, kh and oldVel are not refreshed, so repeated stuck frames keep
			// restoring the same safe snapshot.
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
			if (initialWaitTime == 0f)
			{
				pos.add(step * vel.x, step * vel.y);
			}
		}
		if (bugAnim != null)
		{
			bugAnim.Update(frameTime);
		}
		sparkTimer.update(step);
		fireTimer.update(step);
		subStateTimer += step;
		targetTestTimer.update(step);
		canAttackTimer.update(step);
		playerAcquiredTimer.update(step);
		pillbugHitTimer.update(step);
		if (!PigGameBase.editorActive)
		{
			switch (currentState)
			{
			case STATE_IDLE:
				PickStartDirection();
				break;
			case STATE_IDLE_UP:
			case STATE_IDLE_DOWN:
			case STATE_IDLE_LEFT:
			case STATE_IDLE_RIGHT:
				if (currentStateTime < initialWaitTime)
				{
					break;
				}
				initialWaitTime = 0f;
				// vel is only rebuilt while accelerating. Once currSpeed reaches flySpeed, vel
				// keeps its value until a state or bounce changes it.
				if (currSpeed < flySpeed)
				{
					if (subState == 0 || subState == 2)
					{
						currSpeed += step * accelDrive;
					}
					else
					{
						currSpeed += step * accelAttack;
					}
					if (currSpeed > flySpeed)
					{
						currSpeed = flySpeed;
					}
					vel.set(aimDir);
					vel.multiply(currSpeed);
				}
				UpdateJiggleAnims(step);
				if (PigGameBase.staticGame.LevelGameplayRunning())
				{
					AfterburnerFire();
				}
				float x = pos.x;
				float y = pos.y;
				// While moving, the coordinate across the travel axis snaps to the grid, keeping
				// the vehicle in its lane. The travel-axis coordinate is left free.
				if (!vel.isZero())
				{
					x = PigGameObj.FloatSnapToGrid(pos.x);
					y = PigGameObj.FloatSnapToGrid(pos.y);
					if (aimDir.x != 0f)
					{
						pos.y = y;
					}
					else
					{
						pos.x = x;
					}
				}
				if (subState == 0)
				{
					if (canAttackTimer.isReady())
					{
						CheckToAttack();
					}
					lookForTurnTimer.update(step);
					if (lookForTurnTimer.isReady())
					{
						// A successful turn re-arms the 700 delay and flips takesNextTurn.
						// Otherwise the timer is re-armed with zero delay, so the test repeats on
						// later frames.
						if (takesNextTurn && CheckToTurnTests())
						{
							lookForTurnTimer.reset(longTurnCheck);
							takesNextTurn = !takesNextTurn;
						}
						else
						{
							lookForTurnTimer.reset(0f);
						}
					}
				}
				else if (subState == 2)
				{
					UpdateTears(step);
					lookForTurnTimer.update(step);
					if (lookForTurnTimer.isReady())
					{
						if (takesNextTurn && CheckToTurnTests())
						{
							lookForTurnTimer.reset(longTurnCheck);
							takesNextTurn = !takesNextTurn;
						}
						else
						{
							lookForTurnTimer.reset(0f);
						}
					}
				}
				WatchBounds();
				break;
			case STATE_PLAYER_HIT:
				UpdateJiggleAnims(step * slowJiggleMod);
				// Each waiting state below calls AimAtTargetPickState once its time is up. When
				// that returns false, the vehicle flees by pushing lt further from its current
				// value.
				if (currentStateTime > playerHitTime && !AimAtTargetPickState())
				{
					SeekNewTarget(lt);
				}
				WatchBounds();
				break;
			case STATE_STUNNED:
				vel.x = MathHelp.Decel(vel.x, step, decelMag);
				vel.y = MathHelp.Decel(vel.y, step, decelMag);
				UpdateSmoke(step);
				UpdateJiggleAnims(step * slowJiggleMod);
				if (currentStateTime > stunnedTime && !AimAtTargetPickState())
				{
					SeekNewTarget(lt);
				}
				WatchBounds();
				break;
			case STATE_START_UP:
				UpdateJiggleAnims(step * slowJiggleMod);
				if (currentStateTime > startUpTime && !AimAtTargetPickState())
				{
					SeekNewTarget(lt);
				}
				WatchBounds();
				break;
			case STATE_WALL_HIT_WAIT:
				if (subState == 2)
				{
					UpdateTears(step);
				}
				UpdateJiggleAnims(step * slowJiggleMod);
				// A broken block needs only a 100 wait before the next heading. Any other stop
				// waits startUpTime, 1000.
				if ((brokeBlock && currentStateTime > brokeBlockWaitTime) || currentStateTime > startUpTime)
				{
					if (!AimAtTargetPickState())
					{
						SeekNewTarget(lt);
					}
				}
				WatchBounds();
				break;
			case STATE_LAUGH:
				laughTimer.update(step);
				vel.x = MathHelp.Decel(vel.x, step, decelMag);
				vel.y = MathHelp.Decel(vel.y, step, decelMag);
				UpdateJiggleAnims(step * slowJiggleMod);
				if (laughTimer.isReady() && !AimAtTargetPickState())
				{
					SeekNewTarget(lt);
				}
				WatchBounds();
				break;
			}
			// Caps speed at suckInSpeedMax while keeping the direction of travel.
			if (currSpeed > suckInSpeedMax)
			{
				currSpeed = suckInSpeedMax;
				vel.normalize();
				vel.multiply(currSpeed);
			}
		}
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
	}

	private void UpdateSmoke(float timestep)
	{
		smokeTimer.update(timestep);
		if (!smokeTimer.isReady())
		{
			return;
		}
		smokeTimer.reset();
		// Smoke spawns only at the SOME particle setting or higher. A new puff can spawn every 60
		// units while stunned.
		if (MidGame.particleOption >= MidGame.PARTICLE_OPTION_SOME)
		{
			FxInfoPack.staticPack.Clear();
			PigGameObj.scrapVec1.set(pos);
			FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);
			FxInfoPack.staticPack.spawnRangeX = 5f;
			FxInfoPack.staticPack.spawnRangeY = 5f;
			FxInfoPack.staticPack.speedAdd = 0.03f;
			FxInfoPack.staticPack.speedMin = 0.05f;
			FxInfoPack.staticPack.launchAngleRange = 20f;
			FxInfoPack.staticPack.velLaunchAngle = 250f;
			FxInfoPack.staticPack.newIdleAnimIndex = 2;
			FxInfoPack.staticPack.newLoopingAnim = true;
			FxInfoPack.staticPack.lifetime = 2000f;
			FxInfoPack.staticPack.startScale = 2f;
			FxInfoPack.staticPack.endScale = 3f;
			FxInfoPack.staticPack.spinSpeedAdd = 0.01f;
			FxInfoPack.staticPack.spinSpeedMin = 0.01f;
			FxChunksGeneral.LaunchGroupSpread(1);
		}
	}

	private void AfterburnerFire(Vec2 aimVec, Vec2 startPos)
	{
		sparkVec.set(aimVec);
		// No exhaust is drawn at the lowest particle setting. Particle size follows the current
		// scale.x, so it follows the vehicle's size.
		if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
		{
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(startPos);
			FxInfoPack.staticPack.speedAdd = 0.1f;
			FxInfoPack.staticPack.speedMin = 0.05f;
			FxInfoPack.staticPack.launchAngleRange = 20f;
			FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees(MathHelp.VectorToAng(sparkVec));
			FxInfoPack.staticPack.launchAngleIsVel = true;
			FxInfoPack.staticPack.newIdleAnimIndex = 13;
			FxInfoPack.staticPack.newLoopingAnim = true;
			FxInfoPack.staticPack.randomizeFrame = true;
			FxInfoPack.staticPack.startScale = 1.6f * scale.x;
			FxInfoPack.staticPack.spinSpeedAdd = 0f;
			FxInfoPack.staticPack.spinSpeedMin = 0f;
			FxInfoPack.staticPack.endScale = 0.3f * scale.x;
			FxInfoPack.staticPack.lifetime = 350f;
			if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
			{
				FxChunksGeneral.LaunchGroupSpread(6);
			}
			else
			{
				FxChunksGeneral.LaunchGroupSpread(2);
			}
		}
	}

	/// <summary>
	/// Draws once per frame in layers. Side views draw a darkened back wheel, front wheel, body,
	/// bug, then drill. The up view draws the drill before the body so it sits behind. The down
	/// view puts the drill in front of the body.
	/// </summary>
	public override void Draw()
	{
		if (!drawComplete)
		{
			// Drill offsets are scaled by 0.25 * jiggleMag + 0.9, which is 1.15 at jiggleMag 1 and
			// 1.025 at 0.5. For example, the right drill (50,-6) lands at (57.5,-6.9) at full
			// jiggle.
			float drillJiggle = 0.25f * jiggleMag + 0.9f;
			if (animGroup == 2 || animGroup == 3)
			{
				float backShade = 0.5f;
				float backOfsX = ((animGroup == 2) ? backWheelOfsX : (0f - backWheelOfsX));
				PigGameObj.scrapDrawVec1.set(wheelsOfs[animGroup].x + backOfsX, wheelsOfs[animGroup].y - backWheelOfsY);
				PigGameObj.scrapDrawVec1.add(pos);
				wheelsAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, scale, Red() * backShade, Green() * backShade, Blue() * backShade, Alpha(), 0);
				PigGameObj.scrapDrawVec1.set(wheelsOfs[animGroup].x, wheelsOfs[animGroup].y);
				PigGameObj.scrapDrawVec1.add(pos);
				wheelsAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, scale, color, 0);
				currentAnim.ClampFrameNum();
				// The body offset works out to bodyOfs × (jiggleMag - 0.5). For a side view with
				// (0,6), that is +3 at jiggleMag 1 and 0 at jiggleMag 0.5.
				PigGameObj.scrapDrawVec1.set(bodyOfs[animGroup].x, bodyOfs[animGroup].y);
				PigGameObj.scrapDrawVec1.multiply(jiggleMag);
				PigGameObj.scrapDrawVec1.subtract(0.5f * bodyOfs[animGroup].x, 0.5f * bodyOfs[animGroup].y);
				PigGameObj.scrapDrawVec1.add(pos);
				currentAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, scale, color, 0);
				PigGameObj.scrapDrawVec1.set(bodyOfs[animGroup].x, bodyOfs[animGroup].y);
				PigGameObj.scrapDrawVec1.multiply(jiggleMag * 0.5f);
				PigGameObj.scrapDrawVec1.add(bugOfs[animGroup]);
				PigGameObj.scrapDrawVec1.add(pos);
				bugAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, scale, color, 0);
				PigGameObj.scrapDrawVec1.set(drillOfs[animGroup]);
				PigGameObj.scrapDrawVec1.multiply(drillJiggle);
				PigGameObj.scrapDrawVec1.add(pos);
				drillAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, scale, color, 0);
			}
			else if (animGroup == 0)
			{
				PigGameObj.scrapDrawVec1.set(wheelsOfs[animGroup].x, wheelsOfs[animGroup].y);
				PigGameObj.scrapDrawVec1.add(pos);
				wheelsAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, scale, color, 0);
				// Up and down views draw the wheel twice, mirrored in X, for the left and right
				// wheels.
				PigGameObj.scrapDrawVec1.set(0f - wheelsOfs[animGroup].x, wheelsOfs[animGroup].y);
				PigGameObj.scrapDrawVec1.add(pos);
				wheelsAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, scale, color, 0);
				PigGameObj.scrapDrawVec1.set(drillOfs[animGroup]);
				PigGameObj.scrapDrawVec1.multiply(jiggleMag * 0.25f + 0.75f);
				PigGameObj.scrapDrawVec1.add(pos);
				drillAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, scale, color, 0);
				currentAnim.ClampFrameNum();
				PigGameObj.scrapDrawVec1.set(bodyOfs[animGroup].x, bodyOfs[animGroup].y);
				PigGameObj.scrapDrawVec1.multiply(jiggleMag);
				PigGameObj.scrapDrawVec1.subtract(0.5f * bodyOfs[animGroup].x, 0.5f * bodyOfs[animGroup].y);
				PigGameObj.scrapDrawVec1.add(pos);
				currentAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, scale, color, 0);
				PigGameObj.scrapDrawVec1.set(bodyOfs[animGroup].x, bodyOfs[animGroup].y);
				PigGameObj.scrapDrawVec1.multiply(drillJiggle);
				PigGameObj.scrapDrawVec1.add(bugOfs[animGroup]);
				PigGameObj.scrapDrawVec1.add(pos);
				bugAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, scale, color, 0);
			}
			else
			{
				PigGameObj.scrapDrawVec1.set(wheelsOfs[animGroup].x, wheelsOfs[animGroup].y);
				PigGameObj.scrapDrawVec1.add(pos);
				wheelsAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, scale, color, 0);
				PigGameObj.scrapDrawVec1.set(0f - wheelsOfs[animGroup].x, wheelsOfs[animGroup].y);
				PigGameObj.scrapDrawVec1.add(pos);
				wheelsAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, scale, color, 0);
				currentAnim.ClampFrameNum();
				PigGameObj.scrapDrawVec1.set(bodyOfs[animGroup].x, bodyOfs[animGroup].y);
				PigGameObj.scrapDrawVec1.multiply(jiggleMag);
				PigGameObj.scrapDrawVec1.subtract(0.5f * bodyOfs[animGroup].x, 0.5f * bodyOfs[animGroup].y);
				PigGameObj.scrapDrawVec1.add(pos);
				currentAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, scale, color, 0);
				PigGameObj.scrapDrawVec1.set(bodyOfs[animGroup].x, bodyOfs[animGroup].y);
				PigGameObj.scrapDrawVec1.multiply(jiggleMag * 0.5f);
				PigGameObj.scrapDrawVec1.add(bugOfs[animGroup]);
				PigGameObj.scrapDrawVec1.add(pos);
				bugAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, scale, color, 0);
				PigGameObj.scrapDrawVec1.set(drillOfs[animGroup]);
				PigGameObj.scrapDrawVec1.multiply(drillJiggle);
				PigGameObj.scrapDrawVec1.add(pos);
				drillAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, scale, color, 0);
			}
			// Debug-only lines show the current target lt and the path to it.
			PigGameBase.debugDraw.DrawLine(pos, lt, 0f, 1f, 0.5f);
			PigGameBase.debugDraw.DrawRect(lt, 10f, 10f, 0f, 0f, 1f, 0.5f);
			drawComplete = true;
		}
	}

	/// <summary>
	/// No shadow is drawn for this vehicle.
	/// </summary>
	public override void DrawShadow()
	{
	}
}
