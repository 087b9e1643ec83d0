/*
 * Drives one boss head that is pinned to an owning NachoBoss. The head moves that boss toward the
 * closest player and attacks by chomping, spitting tooth chips and salsa shots, spinning around
 * the body and dashing. StaticLoad builds two fixed pools of instances, one for the game and one
 * for the editor. LaunchObj hands out a free instance and Launch resets it into STATE_RESURRECT;
 * after that, Update runs a state machine once per frame and Draw layers the mouth backs, dark
 * quads, teeth and eyes. The hurt callbacks and the attack timers in UpdateAttacks share health
 * and attackStage, so each lost point escalates the attacks after a camera sequence, while
 * missingTeeth links FireChip, AttackChipReturned and the teeth drawing.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// Most fields below are declared with new, so they hide the PillBugBase members of the same name:
/// methods of this class use these copies, while code in the base class keeps reading its own.
/// </summary>
public sealed class NachoHead : PillBugBase
{
	/// <summary>
	/// Loaded once by StaticLoad and shared by every instance; LoadContent builds all animations
	/// from it, so it must exist before LoadContent runs.
	/// </summary>
	new protected static SpriteSheet spriteSheet = null;
	new protected static SpriteAnimShared[] spriteAnimShared = null;
	
	/// <summary>
	/// Slots in anims and spriteAnimShared, with ANIMS_MAX sizing both arrays; the animIndex of
	/// each tooth part refers to one of these slots.
	/// </summary>
	private const int ANIMS_TOOTH_DOWN1 = 0;
	private const int ANIMS_TOOTH_DOWN2 = 1;
	private const int ANIMS_TOOTH_UP1 = 2;
	private const int ANIMS_TOOTH_UP2 = 3;
	private const int ANIMS_MOUTH_BACK = 4;
	private const int ANIMS_MAX = 5;
	
	/// <summary>
	/// Shots fired in the current salsa volley, reset on entering STATE_LOCATE_PLAYER. With
	/// salsaSpitMax 3 a volley fires four shots: counts 0 to 3 each spit, and the setup state
	/// leaves once the count reaches 4.
	/// </summary>
	private int salsaSpitCount = 0;
	private int salsaSpitMax = 3;
	
	/// <summary>
	/// Starting health and the hits needed per stage. With 3 and 1 every hit empties subHealth, so
	/// hits one and two raise attackStage to 1 and then 2, each with a camera sequence, and hit
	/// three brings health to 0 and starts dying.
	/// </summary>
	new protected static int NACHO_BOSS_HEALTH = 3;
	new protected static int NACHO_BOSS_SUB_HEALTH = 1;

	private SpriteAnim toothDown1Anim;
	private SpriteAnim toothDown2Anim;
	private SpriteAnim toothUp1Anim;
	private SpriteAnim toothUp2Anim;
	private SpriteAnim mouthBackAnim;
	private SpriteAnim darkBackAnim;

	/// <summary>
	/// Each time this fires, SalsaEffects launches one ambient smoke puff.
	/// </summary>
	private DelayTimer regularSalsaTimer = new DelayTimer(50.0f);

	/// <summary>
	/// Periods of the triggers in UpdateAttacks: head spin or dash at any stage, tooth spit from
	/// attackStage 1, salsa volley at attackStage 2.
	/// </summary>
	private DelayTimer spinHeadTimer = new DelayTimer(10000.0f);
	private DelayTimer angryTimer = new DelayTimer(5000.0f);
	private DelayTimer salsaTimer = new DelayTimer(2000.0f);
		
	public const int STATE_LOCATE_PLAYER = 300;
	public const int STATE_MOVE_PLAYER = 301;
	public const int STATE_PREP_BITE = 302;
	public const int STATE_DO_BITE = 303;
	public const int STATE_TAIL_HURT = 304;
	public const int STATE_CAMERA_START = 306;
	public const int STATE_CAMERA_END = 307;

	/// <summary>
	/// Private states for this class; the public ids above can be set from outside.
	/// </summary>
	private const int STATE_SPIT_TOOTH_PRE = 400;
	private const int STATE_SPIT_TOOTH = 401;
	private const int STATE_SPIT_SALSA_SETUP = 402;
	private const int STATE_SPIT_SALSA = 403;
	private const int STATE_INJURED = 404;

	private const int STATE_HEAD_SPIN_PRE = 405;
	private const int STATE_HEAD_SPIN = 406;
	
	private const int STATE_DASH_PRE = 408;
	private const int STATE_DASH = 409;
	private const int STATE_AIM = 410;
	private const int STATE_BITE_SPIT_SALSA = 411;
	private const int STATE_DYING2 = 412;
	private const int STATE_RESET = 413;
	private const int STATE_RESURRECT = 414;
	private const int STATE_HURT = 415;
	private const int STATE_HIT_REACT = 416;
	private const int STATE_DEAD = 417;
	private const int STATE_REMOVE = 418;
	
	/// <summary>
	/// Accumulates only in STATE_DYING2; each time it passes angryFxSmokeTimeMax, MakeAngryFxSmoke
	/// fires and the timer restarts at 0.
	/// </summary>
	private float angryFxSmokeTimer = 0.0f;
	private float angryFxSmokeTimeMax = 100.0f;
	new protected static float maxShakeDist = 1600.0f;
	new protected static float defaultScale = 2.0f;
	
	new protected static float mouthScale = 1.2f;
	/// <summary>
	/// Ranges over 0, 1 and 2: HurtByPlayerOver raises it and stops at 2. It indexes flySpeedMove
	/// and scales the distance the locate target is pushed past the player.
	/// </summary>
	protected int attackStage = 0;

	new protected static float spitTimePre = 500;
	new protected static float spitTime = 100;
	
	new protected static float cameraStartPauseTime = 1300;
	new protected static float cameraEndPauseTime = 300;
	
	new protected static float dyingExplodeTimeMax = 100;   //how often the explosion sounds/fx happen.
	new protected static float dyingTimeTrigger = 200.0f;
	new protected static float dyingTime = 400.0f;          //when the level is considered finished.
	
	/// <summary>
	/// The body this head is pinned to. Update moves ownerBoss.pos by vel and then places the head
	/// at ownerBoss.pos plus attachPos. Several methods dereference it without a check, so it has
	/// to be set before gameplay states run.
	/// </summary>
	new public NachoBoss ownerBoss = null;
	/// <summary>
	/// Size of each pool: at most six heads live in the game and six in the editor at once.
	/// </summary>
	public const int objMax = 6;
	/// <summary>
	/// Points at whichever pool was selected last; StaticLoad and both LaunchObj overloads reassign
	/// it before reading it.
	/// </summary>
	private static NachoHead[] objList = null;
	private static NachoHead[] objListGame = null;
	private static NachoHead[] objListEditor = null;

	new public int health;
	
	new protected static float flySpeedLocate = 0.0f;
	new public float playSpeed = 0.4f;
	
	new protected float acc = 0.00003f;
	/// <summary>
	/// Distance the locate target is pushed beyond the player, scaled as drivePastDist * (1 + 3 *
	/// attackStage): 350, 1400 or 2450 for stages 0, 1 and 2.
	/// </summary>
	new protected static float drivePastDist = 350.0f;
	
	new protected bool dashMove = false;
	new protected float brokenWallHitSpeedBounce = 0.05f;
	
	new protected float dyingExplodeTimer = 0.0f;

	/// <summary>
	/// Direction in degrees from the boss center to the head; UpdateRotation turns it into
	/// attachPos every gameplay frame.
	/// </summary>
	new private float spinHeadAngle = 0.0f;
	private const float spinHeadSpeed = 0.0005f;
	
	new protected float lastDrawAngle = 0.0f;
	private bool spinRight = true;
	
	/// <summary>
	/// Static scratch that DrawAttachPrep writes and DrawAttach reads straight after. All instances
	/// share it, so the two calls must stay back to back.
	/// </summary>
	new protected static Vec2 lastDrawPos = new Vec2();
	new protected static Vec2 lastDrawScale = new Vec2();
	
	/// <summary>
	/// Lowest speed in the movement states, and the speed vel is rescaled to after every wall
	/// bounce.
	/// </summary>
	new protected float minSpeed = 0.05f;
	
	/// <summary>
	/// Time spent in STATE_LOCATE_PLAYER before moving: locateTime at stage 0, locateTime2 at later
	/// stages. moveTime caps both the move and the dash states.
	/// </summary>
	new protected float locateTime = 1000;
	new protected float locateTime2 = 500;
	new protected float moveTime = 6000;
	
	new protected Vec2 cameraPos = new Vec2();
	new protected Vec2 cameraStartPos = new Vec2();
	
	new protected int subHealth = NACHO_BOSS_SUB_HEALTH;

	/// <summary>
	/// The head orbits the boss on an ellipse with horizontal radius attachXMax and vertical radius
	/// attachXMax * attachYMod (156). attachYMax only seeds attachPos before the first
	/// UpdateRotation.
	/// </summary>
	private const float attachXMax = 240;
	private const float attachYMax = 0;
	private const float attachYMod = 0.65f;
	
	private float attachWiggleAngle = 0.0f;
	private float attachWiggleAngleTime = 0.0f;
	
	new protected Vec2 attachPos = new Vec2(attachXMax, attachYMax);
	new protected Vec2 offsetPos = new Vec2(0, -30);

	new protected bool facingRight = true;
	
	new protected float[] flySpeedMove = { 0.1f, 0.1f, 0.1f };
	
	/// <summary>
	/// Multiplier on the teeth draw scale: it grows to teethExtraScaleBig during
	/// STATE_SPIT_TOOTH_PRE and eases back during STATE_SPIT_TOOTH.
	/// </summary>
	protected float teethExtraScale = 1.0f;
	protected float teethExtraScaleBig = 1.6f;
	/// <summary>
	/// Distance beyond the head, along the line from the boss to the head, at which chips and salsa
	/// shots spawn.
	/// </summary>
	protected const float mouthSpitOffset = 80;
	
	protected float smileOffsetY = 30.0f;
	protected int chipEatenCount = 0;
	protected int chipEatenMax = 5;
	
	/// <summary>
	/// Templates that LoadContent copies into the teeth and mouth-back arrays before it spreads the
	/// copies out sideways.
	/// </summary>
	new protected BossPart partTopTooth = new BossPart(new Vec2(0, -10), 0.0f,   0.004f,0.004f, 0.03f,0.1f, 1,1, 2);
	new protected BossPart[] partTopTeeth = new BossPart[3];
	
	new protected BossPart partBottomTooth = new BossPart(new Vec2(0, 50), 0.0f,  0.004f,0.004f, 0.03f,0.1f, 1,1, 1);
	new protected BossPart[] partBottomTeeth = new BossPart[4];
	
	new protected BossPart partMouth = new BossPart(new Vec2(0, 0), 0.0f,  0.004f,0.004f, 0.03f,0.1f, 1,1, 4);
	new protected BossPart[] partMouthBacks = new BossPart[3];

	/// <summary>
	/// Local vertical offset that Draw adds to the top teeth and subtracts from the bottom teeth
	/// before scaling: 20 closes the mouth, 0 opens it, and 3 is the idle gap.
	/// </summary>
	const float mouthYTargetClosed = 20.0f;
	const float mouthYTargetOpen = 0.0f;
	const float mouthYTargetOpenIdle = 3.0f;
	new public const int MOUTH_TARGET_IDLE_OPEN = 0;
	new public const int MOUTH_TARGET_EAT_OPEN = 1;
	new public const int MOUTH_TARGET_EAT_CLOSED = 2;

	new private int mouthTargetState;
	new private float mouthTargetTime = 0.0f;
	new private float mouthTargetY;
	
	/// <summary>
	/// Filled by the STATE_RESURRECT update. SetAngryEyes, SetLookEyes and SetHurtEyes dereference
	/// both entries, so any state entry that calls them has to come after that update.
	/// </summary>
	new private NachoEye[] nachoEyes = new NachoEye[2];

	/// <summary>
	/// One flag per tooth, top teeth first (indexes 0 to 2) and then bottom teeth (3 to 6). A true
	/// flag hides that tooth in Draw while its chip is out.
	/// </summary>
	new private bool[] missingTeeth;
	new private int nextMissingToothIndex;
	
	
	new protected WallBallStopBlock collHelperObj = null;
	
	
	/// <summary>
	/// Sets the collision size and type for each instance. hitWidthSquared is derived from
	/// hitWidthHalf here, so the two must change together. Every construction replaces the static
	/// spriteAnimShared array with an empty one.
	/// </summary>
	public NachoHead()
	{
		classType = PigGameObj.NACHO_HEAD;

		anims = new SpriteAnim[ANIMS_MAX];
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 80.0f;
		hitHeightHalf = hitWidthHalf;
		
		worldType = 5;
		collFlags = 7;
		
		hitWidthSquared = hitWidthHalf * hitWidthHalf;

		suctionBallMag = 0.0f;
		flySpeed = 0.3f;
		soundMaxDist = 1600;
	}
	
	public override void SetState(int newState)
	{
		// The base records the new state first; the switch then reads currentState to apply entry
		// effects such as eye mood, white color, sound and flySpeed. States without a case get
		// only the base behavior.
		base.SetState(newState);
		
		switch (currentState)
		{
			case STATE_SPIT_SALSA_SETUP:
			break;

			case STATE_LOCATE_PLAYER:
			SetLookEyes();
			
			// Clears the shake offset and starts a new salsa volley. Because flySpeedLocate is 0,
			// the locate update slows the boss every frame until it reaches minSpeed.
			lw.set(0);
			salsaSpitCount = 0;
			flySpeed = flySpeedLocate;
			break;
			
			case STATE_HIT_REACT:
			PigGameObj.PlaySoundRand(MidGame.NACHO_BOSS_HURT_SOUND1, 3);
			flySpeed = flySpeedLocate;
			break;
			
			case STATE_MOVE_PLAYER:
			// attackStage never goes past 2, so it always falls within the three entries of
			// flySpeedMove.
			flySpeed = flySpeedMove[attackStage];
			break;
			
			case STATE_AIM:
			SetColor(1, 1, 1, 1);
			break;
			
			case STATE_SPIT_TOOTH_PRE:
			SetAngryEyes();
			SetColor(1, 1, 1, 1);
			break;
			
			case STATE_BITE_SPIT_SALSA:
			SetAngryEyes();
			SetColor(1, 1, 1, 1);
			PigGameObj.PlaySoundRand(MidGame.NACHO_BOSS_HURT_SOUND1, 3);
			
			// Lifts the first and last mouth-back parts by smileOffsetY (30) and leaves the middle
			// one in place.
			partMouthBacks[0].posOffset.y -= smileOffsetY;
			partMouthBacks[partMouthBacks.Length-1].posOffset.y -= smileOffsetY;
			break;
			
			case STATE_HEAD_SPIN_PRE:
			SetAngryEyes();
			SetColor(1, 1, 1, 1);
			break;

			case STATE_HEAD_SPIN:
			SetAngryEyes();
			SetColor(1, 1, 1, 1);
			break;
			
			case STATE_DASH_PRE:
			SetAngryEyes();
			SetColor(1, 1, 1, 1);
			break;
			
			case STATE_DASH:
			SetAngryEyes();
			SetColor(1, 1, 1, 1);
			break;

			case STATE_INJURED:
			SetAngryEyes();
			SetColor(1, 1, 1, 1);
			break;
			
			case STATE_DYING:
			SetHurtEyes();
			SetColor(1, 1, 1, 1);
			
			// STATE_DYING is also entered by the stage-up camera sequence after attackStage has
			// been raised, so stage 1 plays the first angry sound and stage 2 the second.
			if (attackStage == 1)
			{
				PigGameObj.PlaySound(MidGame.NACHO_BOSS_ANGRY_SOUND1, 1.0f);
			}
			else
			{
				PigGameObj.PlaySound(MidGame.NACHO_BOSS_ANGRY_SOUND2, 1.0f);
			}
			break;
			
			case STATE_DYING2:
			SetAngryEyes();
			
			// Resets the shake timer and offset so the growing shake in STATE_DYING2 starts from
			// zero.
			lv.reset();
			lw.set(0);
			SetColor(1, 1, 1, 1);
			break;
			
			case STATE_RESET:

			break;
		}
	}

	public override void SetDeleted()
	{	
		// Deletes the eyes this head launched and detaches it from its boss before the base marks
		// it deleted, which is what LaunchObj looks for when reusing a slot.
		for (int i = 0; i < nachoEyes.Length; i++)
		{
			if (nachoEyes[i] != null)
			{
				nachoEyes[i].SetDeleted();
				nachoEyes[i] = null;
			}
		}
		
		ownerBoss = null;
		
		base.SetDeleted();	
	}

	public static void StaticLoad()
	{
		// Loads the sheet, and builds both pools only on the first call. Every call then marks all
		// twelve instances deleted, so each level starts with every slot free. LoadContent runs
		// per instance after the sheet exists.
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		if (objListGame == null)
		{
			objListGame = new NachoHead[objMax];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new NachoHead();
				objListGame[i].LoadContent();
			}

			objListEditor = new NachoHead[objMax];
			for (int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i] = new NachoHead();
				objListEditor[i].LoadContent();
			}
		}
		
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++)
		{
			objList[i].SetDeleted();
		}
		objList = objListEditor;
		for (int i = 0; i < objList.Length; i++)
		{
			objList[i].SetDeleted();
		}
	}

	public override void LoadContent()
	{
		// Builds the five animations from fixed cells of the shared sheet, then lays out the tooth
		// and mouth-back parts. Each group is spread evenly around its template offset. For the
		// three top teeth, ofsWidth is 100/3, which gives x of about -33.3, 0 and 33.3, and
		// ofsHeight is 8, which gives y of -2, -10 and -18 from the template's -10.
		int ANIM_INDEX = 0;
		
		ANIM_INDEX = ANIMS_TOOTH_UP1;
		// cellWidth and cellHeight are reassigned before each animation because each one reads a
		// differently sized cell.
		cellWidth = 42;
		cellHeight = 48;
		anims[ANIM_INDEX] = new SpriteAnim(spriteAnimShared[ANIM_INDEX], ANIM_INDEX, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1014, 1248), 1, animTimePerFrame);
		this.toothUp1Anim = anims[ANIM_INDEX];
		this.toothUp1Anim.PlayAnim(1.0f);
		
		ANIM_INDEX = ANIMS_TOOTH_UP2;
		cellWidth = 32;
		cellHeight = 48;
		anims[ANIM_INDEX] = new SpriteAnim(spriteAnimShared[ANIM_INDEX], ANIM_INDEX, true, spriteSheet, cellWidth, cellHeight, 0, new Point(33*cellWidth, 26*cellHeight), 1, animTimePerFrame);
		this.toothUp2Anim = anims[ANIM_INDEX];
		this.toothUp2Anim.PlayAnim(1.0f);

		ANIM_INDEX = ANIMS_TOOTH_DOWN1;
		cellWidth = 32;
		cellHeight = 48;
		anims[ANIM_INDEX] = new SpriteAnim(spriteAnimShared[ANIM_INDEX], ANIM_INDEX, true, spriteSheet, cellWidth, cellHeight, 0, new Point(32*cellWidth, 27*cellHeight), 1, animTimePerFrame);
		this.toothDown1Anim = anims[ANIM_INDEX];
		this.toothDown1Anim.PlayAnim(1.0f);
		
		ANIM_INDEX = ANIMS_TOOTH_DOWN2;
		cellWidth = 32;
		cellHeight = 48;
		anims[ANIM_INDEX] = new SpriteAnim(spriteAnimShared[ANIM_INDEX], ANIM_INDEX, true, spriteSheet, cellWidth, cellHeight, 0, new Point(33*cellWidth, 27*cellHeight), 1, animTimePerFrame);
		this.toothDown2Anim = anims[ANIM_INDEX];
		this.toothDown2Anim.PlayAnim(1.0f);

		ANIM_INDEX = ANIMS_MOUTH_BACK;
		cellWidth = 55;
		cellHeight = 80;
		anims[ANIM_INDEX] = new SpriteAnim(spriteAnimShared[ANIM_INDEX], ANIM_INDEX, true, spriteSheet, cellWidth, cellHeight, 0, new Point(960, 1264), 1, animTimePerFrame);
		this.mouthBackAnim = anims[ANIM_INDEX];
		this.mouthBackAnim.PlayAnim(1.0f);
		// darkBackAnim refers to the same SpriteAnim object as mouthBackAnim; Draw uses it for the
		// dark quads with its own scale and color.
		this.darkBackAnim = anims[ANIM_INDEX];
		this.darkBackAnim.PlayAnim(1.0f);

		this.PlayAnim(ANIMS_IDLE, playSpeed);
		
		this.scale.set(defaultScale);
		
		this.origin.set(0.5f, 0.0f);

		float totalPartTeethWidth = 100;
		float ofsWidth = totalPartTeethWidth / partTopTeeth.Length;
		
		float totalPartTeethHeight = 24;
		float ofsHeight = totalPartTeethHeight / partTopTeeth.Length;

		for (int i = 0; i < partTopTeeth.Length; i++)
		{
			partTopTeeth[i] = new BossPart(partTopTooth);
			partTopTeeth[i].posOffset.x += ofsWidth * i;
			partTopTeeth[i].posOffset.x -= (0.5f * (ofsWidth * (partTopTeeth.Length - 1) ));
			
			partTopTeeth[i].posOffset.y -= ofsHeight * i;
			partTopTeeth[i].posOffset.y += (0.5f * (ofsHeight * (partTopTeeth.Length - 1) ));
		}
		
		//special case animation
		int index = 1;
		// Only this middle top tooth gets an explicit animation; the other two keep the animIndex
		// carried by the copied template.
		partTopTeeth[index].animIndex = ANIMS_TOOTH_UP2;
		
		
		// For the four bottom teeth, ofsWidth 25 gives x of -37.5, -12.5, 12.5 and 37.5, and
		// ofsHeight 6 gives y of 59, 53, 47 and 41 from the template's 50.
		ofsWidth = totalPartTeethWidth / partBottomTeeth.Length;
		ofsHeight = totalPartTeethHeight / partBottomTeeth.Length;
		
		for (int i = 0; i < partBottomTeeth.Length; i++)
		{
			partBottomTeeth[i] = new BossPart(partBottomTooth);
			partBottomTeeth[i].posOffset.x += ofsWidth * i;
			partBottomTeeth[i].posOffset.x -= (0.5f * (ofsWidth * (partBottomTeeth.Length - 1) ));
			
			partBottomTeeth[i].posOffset.y -= ofsHeight * i;
			partBottomTeeth[i].posOffset.y += (0.5f * (ofsHeight * (partBottomTeeth.Length - 1) ));		
		}
		
		index = 1;
		partBottomTeeth[index].animIndex = ANIMS_TOOTH_DOWN1;
		index = 3;
		partBottomTeeth[index].animIndex = ANIMS_TOOTH_DOWN1;
		
		// Sized to cover every tooth, seven in all. Draw walks it with one running index across
		// the top teeth and then the bottom ones, so this order must hold.
		missingTeeth = new bool[partTopTeeth.Length + partBottomTeeth.Length];
		
		ofsWidth = totalPartTeethWidth / partMouthBacks.Length;
		ofsHeight = totalPartTeethHeight / partMouthBacks.Length;

		for (int i = 0; i < partMouthBacks.Length; i++)
		{
			partMouthBacks[i] = new BossPart(partMouth);
			partMouthBacks[i].posOffset.x += ofsWidth * i;
			partMouthBacks[i].posOffset.x -= (0.5f * (ofsWidth * (partMouthBacks.Length - 1) ));
			
			partMouthBacks[i].posOffset.y -= ofsHeight * i;
			partMouthBacks[i].posOffset.y += (0.5f * (ofsHeight * (partMouthBacks.Length - 1) ));
		}
	}

	new public static NachoHead LaunchObj(Vec2 newSpawnPos)
	{
		// Takes the first pooled head that is deleted and that the current level accepts into its
		// list, and returns null when none qualifies. The editor and the game each draw from their
		// own pool.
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
			// The && only asks the level to register an instance that is already deleted, so live
			// heads are never registered again.
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(objList[i]) >= 0)
			{	
				objList[i].Launch(newSpawnPos);

				return objList[i];
			}
		}
		
		return null;
	}

	new public static NachoHead LaunchObj(StringReader scanner, bool verbose)
	{
		// Level-file variant: it always uses the game pool, registers through the pill-bug list,
		// reads the saved data including pos from scanner, and then launches at that position.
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
	
	new public void Launch(Vec2 newPos)
	{
		// Resets a pooled head for a new fight: position, full health, stage 0, idle mouth, every
		// tooth present, and STATE_RESURRECT so the next Update launches the eyes.
		this.specialAttribute = 20;

		this.Spawn();

		partType = -1;	

		pos.set(newPos);
		angle = 0.0f;

		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		stuckInsideSameCount = 0;
		hadPlayerCollision = false;
		
		attackStage = 0;
		
		health = NACHO_BOSS_HEALTH;
		subHealth = NACHO_BOSS_SUB_HEALTH;
		
		spinHeadAngle = 0;
		
		chipEatenCount = 0;
		
		spinRight = true;
		dashMove = false;
		
		lu = 0.0001f;

		SetMouthTarget(MOUTH_TARGET_IDLE_OPEN);
		
		CollOn(true);
		
		vel.set(0);
		// STATE_RESURRECT has no entry case in SetState, so no eye method runs before the eyes
		// exist.
		SetState(STATE_RESURRECT);
		
		// kh, lastSpawnPos and oldVel are taken after pos and vel are set, so the first wall test
		// bounces from the spawn point.
		kh.set(pos);

		lastSpawnPos.set(pos);
		
		oldVel.set(vel);		
		
		facingRight = true;
		
		for (int i = 0; i < missingTeeth.Length; i++)
		{
			missingTeeth[i] = false;
		}
		
		this.SetForceDrawAlways();
	}
	
	private void SetMouthTarget(int newTargetState)
	{
		// Restarting mouthTargetTime restarts the phase clock that UpdateMouthTarget uses to
		// interpolate mouthTargetY.
		this.mouthTargetState = newTargetState;
		mouthTargetTime = 0;
	}

	new private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		// Builds an animation from the current cellWidth and cellHeight and writes its shared data
		// back to the static array, so later instances can pass that data into their own
		// SpriteAnim.
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);

		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}
	
	public override bool EatenByPig(Player newEaterPlayer)
	{
		// Returns false so the head is never eaten.
		return false;
	}

	private void SpitBall(int newSpitType)
	{
		// Spawns a ball 75 units (hitWidthHalf - 5) out from the center along barfBlobAngle,
		// moving along the unit vector of that angle. The spike type makes a SpikeBall; any other
		// type makes a TennisBall.
		float newAngle = barfBlobAngle;

		PigGameObj.scrapVec1.set((hitWidthHalf - 5), 0);

		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(newAngle));
		
		PigGameObj.scrapVec1.add(pos);
		
		PigGameObj.scrapVec2.set(1.0f, 0);
		
		MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians(newAngle));
		
		if (newSpitType == BallObj.ATTR_SPIKES)
		{
			SpikeBall newSpikeBall = SpikeBall.LaunchObj(PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, newAngle, PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y, true, BallObj.ATTR_SPIKES, this);
		}
		else
		{
			TennisBall newTennisBall = TennisBall.LaunchObj(PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, newAngle, PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y, true, BallObj.ATTR_NONE, this);
		}
	}
	
	/// <summary>
	/// The empty override keeps the base reaction from running, so barf has no effect on the head.
	/// </summary>
	public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
	{		
	}
	
	public override void WallTestAll(PigGameObj[] wallList, int wallListCurr)
	{
		// Bounces the boss velocity off nearby group-1 walls. Each wall in reach is damaged. A
		// broken wall only nudges vel, while the first unbroken wall reflects vel and sets a new
		// target, then ends the scan. addNormalCounter is therefore 0 or 1.
		CollHelp.finalCollHit.Reset();

		PigGameObj.pushVec.set(0);
		normalVec.set(0);
		int addNormalCounter = 0;
		
		PigGameObj theObj;
		
		for (int i = 0; i < wallListCurr; i++)
		{
			theObj = wallList[i];

			if ((theObj != null) && theObj.CollOn() && ((theObj.collFlags & CollisionInfo.GROUP_1) != 0) && (!theObj.Deleted()))
			{
				PigGameObj.scrapVec1.set(pos);
				PigGameObj.scrapVec1.subtract(theObj.pos);
				
				// Reach test value: twice this head's half width plus the wall's, so 160 plus the
				// wall's half width.
				float halfWidth = 2 * hitWidthHalf + theObj.hitWidthHalf;

				// A zero offset is skipped because it has no direction to normalize.
				if (PigGameObj.scrapVec1.length() < halfWidth
				&& (!PigGameObj.scrapVec1.isZero()))
				{
					PigGameObj.scrapVec1.normalize();
					// Adds a random vector scaled by 0.2 to the unit direction, so repeated hits
					// do not follow exactly the same line.
					MathHelp.RandVector2(PigGameObj.scrapVec2, CalnoLioBase.Rand, 0.2f);
					
					PigGameObj.scrapVec1.add(PigGameObj.scrapVec2);
					
					if (!PigGameObj.scrapVec1.isZero())
					{
						PigGameObj.scrapVec1.normalize();
						PigGameObj.scrapVec1.multiply(halfWidth);
					
						DamageWall(theObj);
						
						// brokeBlock is read and cleared after DamageWall. When it is set, vel is
						// pushed slightly away from the wall and rescaled to minSpeed.
						if (brokeBlock)
						{
							brokeBlock = false;

							PigGameObj.scrapVec1.normalize();
							PigGameObj.scrapVec1.multiply(brokenWallHitSpeedBounce);
							vel.add(PigGameObj.scrapVec1);
							vel.normalize();
							vel.multiply(minSpeed);
						}
						else
						{
							// Measures from kh, the position kept from the last frame without wall
							// contact, rather than from the current, overlapping position.
							PigGameObj.scrapVec1.set(kh);
							PigGameObj.scrapVec1.subtract(theObj.pos);
							PigGameObj.scrapVec1.normalize();
							MathHelp.RandVector2(PigGameObj.scrapVec2, CalnoLioBase.Rand, 0.2f);
							
							PigGameObj.scrapVec1.add(PigGameObj.scrapVec2);
							
							PigGameObj.scrapVec1.normalize();
							PigGameObj.scrapVec1.multiply(halfWidth);
							
							normalVec.add(PigGameObj.scrapVec1);
													
							// Snaps the normal to a cardinal axis before vel is reflected about
							// it.
							MathHelp.VecToCardinal(normalVec);
							
							PigGameObj.scrapVec1.add(theObj.pos);
							
							addNormalCounter++;
							PigGameObj.pushVec.add(PigGameObj.scrapVec1);
							
							PigGameObj.scrapVec1.set(vel);
							
							MathHelp.ReflectVector(PigGameObj.scrapVec1, normalVec, PigGameObj.scrapVec1);
							
							vel.set(PigGameObj.scrapVec1);
							
							PigGameObj.scrapVec1.normalize();
							// The new target lies drivePastDist * (1 + 3 * attackStage) ahead
							// along the reflected velocity, for example 1400 units at stage 1.
							PigGameObj.scrapVec1.multiply(drivePastDist + (drivePastDist * 3.0f * attackStage));
							PigGameObj.scrapVec1.add(pos);
							lt.set(PigGameObj.scrapVec1);
							
							break;
						}
					}
				}
			}
		}
		
		if (addNormalCounter > 0)
		{
			// Adds a bounce along the averaged normal of random size between wallHitSpeedBounce
			// and twice that, then rescales vel to minSpeed so that only its direction changes.
			PigGameObj.pushVec.multiply(1.0f / addNormalCounter);
			normalVec.multiply(1.0f / addNormalCounter);
			
			if (!normalVec.isZero())
			{
				normalVec.normalize();
				normalVec.multiply((wallHitSpeedBounce + (((float)CalnoLioBase.Rand.NextDouble())*wallHitSpeedBounce)));
				vel.add(normalVec);
				
				vel.normalize();
				vel.multiply(minSpeed);
			}
		}
	}

	private void SalsaEffects(float timestep)
	{
		// Whenever regularSalsaTimer fires, launches one smoke puff at a random angle on a ring 90
		// units (hitWidthHalf + 10) from the center, aimed outward with a 60-degree spread. Update
		// calls this in every state during running gameplay.
		regularSalsaTimer.update(timestep);
		
		if (regularSalsaTimer.isReady())
		{
			regularSalsaTimer.reset();

			// The static pack is shared with other effect spawners, so it is cleared before being
			// filled.
			FxInfoPack.staticPack.Clear();
			
			PigGameObj.scrapVec1.set(hitWidthHalf + 10, 0);
						
			float ang = 360.0f * ((float)CalnoLioBase.Rand.NextDouble());
			
			MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(ang));
		
			FxInfoPack.staticPack.startPos.set(pos);
			FxInfoPack.staticPack.startPos.add(PigGameObj.scrapVec1);
			FxInfoPack.staticPack.fxType = FxInfoPack.FX_TYPE_GAMEPLAY;
			FxInfoPack.staticPack.velLaunchAngle = ang;
			FxInfoPack.staticPack.decelSpeed = 0.0006f;
			FxInfoPack.staticPack.spawnRangeX = 24;
			FxInfoPack.staticPack.spawnRangeY = 24;
			FxInfoPack.staticPack.speedAdd = 0.1f;
			FxInfoPack.staticPack.speedMin = 0.2f;
			FxInfoPack.staticPack.launchAngleRange = 60.0f;
			FxInfoPack.staticPack.launchAngleIsVel = true;
			FxInfoPack.staticPack.newIdleAnimIndex = FxChunksGeneral.ANIMS_SMOKE_TRAIL;
			FxInfoPack.staticPack.spinSpeedAdd = 0.01f;
			FxInfoPack.staticPack.spinSpeedMin = 0.01f;
			FxInfoPack.staticPack.startScale = 5.0f;
			FxInfoPack.staticPack.endScale = 0.0f;
			FxInfoPack.staticPack.newAlpha = 1.0f;
			FxInfoPack.staticPack.endAlpha = 1.0f;
	
			FxInfoPack.staticPack.lifetime = 1000;
			
			FxChunksGeneral.LaunchGroupSpread(1);
		}
	}
	
	private void MakeAngryFxSmoke()
	{
		// Fires two bursts of three smoke puffs: one at the right edge launched at 0 degrees and
		// one at the left edge launched at 180. The second burst reuses the pack filled for the
		// first and changes only the position and angle.
		FxInfoPack.staticPack.Clear();

		PigGameObj.scrapVec1.set(hitWidthHalf, 0);
		FxInfoPack.staticPack.startPos.set(pos);
		FxInfoPack.staticPack.startPos.add(PigGameObj.scrapVec1);
		FxInfoPack.staticPack.velLaunchAngle = 0;
		FxInfoPack.staticPack.decelSpeed = 0.001f;
		FxInfoPack.staticPack.spawnRangeX = 16;
		FxInfoPack.staticPack.spawnRangeY = 16;
		FxInfoPack.staticPack.speedAdd = 0.6f;
		FxInfoPack.staticPack.speedMin = 0.4f;
		FxInfoPack.staticPack.launchAngleRange = 60.0f;
		FxInfoPack.staticPack.launchAngleIsVel = true;
		FxInfoPack.staticPack.newIdleAnimIndex = FxChunksGeneral.ANIMS_SMOKE_TRAIL;
		FxInfoPack.staticPack.spinSpeedAdd = 0.01f;
		FxInfoPack.staticPack.spinSpeedMin = 0.01f;
		FxInfoPack.staticPack.startScale = 6.0f;
		FxInfoPack.staticPack.endScale = 0.0f;
		FxInfoPack.staticPack.newAlpha = 1.0f;
		FxInfoPack.staticPack.endAlpha = 1.0f;
		
		FxChunksGeneral.LaunchGroupSpread(3);
		
		PigGameObj.scrapVec1.set(-hitWidthHalf, 0);
		FxInfoPack.staticPack.startPos.set(pos);
		FxInfoPack.staticPack.startPos.add(PigGameObj.scrapVec1);
		FxInfoPack.staticPack.velLaunchAngle = 180;
		FxChunksGeneral.LaunchGroupSpread(3);

	}
	
	new public void StartDying()
	{
		// Runs once per death, because it is guarded against a head that is already dead or
		// deleted. It notifies the boss, shakes the camera, plays the explosion and enters
		// STATE_DEAD, whose update later removes the head.
		if ((this.currentState != STATE_DEAD)
		&& (!deleted))
		{
			ownerBoss.TakeDamageBossDead();
		
			ExplosionBig newExplosion = ExplosionBig.LaunchObj(this, pos);
			PigGameBase.camera2D.CameraShake(250, 20.0f);
			
			PigGameObj.PlaySoundRand(MidGame.BIG_EXPLODE_SOUND1, 2, 1.0f);
		
			SetState(STATE_DEAD);
		}
	}
	
	new public void DoDyingExplosions(float timestep)
	{
		// Renews player invincibility at 1500 on every call while dead; the explosion timer wraps
		// each time it passes dyingExplodeTimeMax.
		MidGame.staticMidGame.SetPlayerInvincibility(1500.0f);

		dyingExplodeTimer += timestep;

		if (dyingExplodeTimer > dyingExplodeTimeMax)
		{
			dyingExplodeTimer = 0;
		}
	}
	
	#region DRAW
	new protected void DrawAttachPrep(BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle, float extraYOfs)
	{
		// Computes the world position, angle and scale for one part and stores them in
		// lastDrawPos, lastDrawAngle and lastDrawScale. The local offset (part offset plus
		// offsetPos, with y moved by extraYOfs) is multiplied by the head scale, so a negative x
		// scale mirrors it. It is then rotated by the head angle and moved to pos plus the shake
		// offset lw.
		PigGameObj.scrapDrawVec1.set(drawPart.posOffset.x, drawPart.posOffset.y);
		
		PigGameObj.scrapDrawVec1.add(offsetPos);
		PigGameObj.scrapDrawVec1.y += extraYOfs;

		PigGameObj.scrapDrawVec1.multiply(scale);
		
		float drawAngle = angle + drawPart.angle;
		if (usePartAngle)
		{
			drawAngle = drawPart.angle;
		}

		MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(angle));
	
		PigGameObj.scrapDrawVec1.add(pos);
		
		// Matches the pause rule in Draw, so parts and dark quads get the same shake offset.
		if (!MidGame.staticMidGame.frameTime.Paused())
		{
			PigGameObj.scrapDrawVec1.add(lw);
		}

		// Parts with a nonzero animScaleX or animScaleY pulse on each axis as scale + animScale *
		// sin(animTime * animSpeed). With animScaleX 0.03 and scale.x 2, the x scale swings
		// between 1.97 and 2.03.
		if (drawPart.animScaleX != 0.0f
		|| drawPart.animScaleY != 0.0f)
		{
			float animAddX = (drawPart.animScaleX * Mathf.Sin(drawPart.animTimeX * drawPart.animSpeedX));
			float drawScaleX = animAddX + scale.x;
			
			float animAddY = (drawPart.animScaleY * Mathf.Sin(drawPart.animTimeY * drawPart.animSpeedY));
			float drawScaleY = animAddY + scale.y;
			
			PigGameObj.scrapDrawVec2.set(drawScaleX, drawScaleY);
		}
		else
		{
			PigGameObj.scrapDrawVec2.set(scale);
		}
		
		drawPart.lastDrawPos.set(PigGameObj.scrapDrawVec1);
		
		PigGameObj.scrapDrawVec2.y *= drawPart.animFlipX;
		PigGameObj.scrapDrawVec2.y *= drawPart.animFlipY;	
		
		lastDrawPos.set(PigGameObj.scrapDrawVec1);
		lastDrawScale.set(PigGameObj.scrapDrawVec2);
		lastDrawAngle = drawAngle;
	}

	new void DrawAttach(BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle, float extraYOfs)
	{
		// Draws a part with the values DrawAttachPrep has just stored; a part flagged usesOrigin
		// pivots on its own origin rather than the head's.
		DrawAttachPrep(drawPart, drawSprite, usePartAngle, extraYOfs);

		if (!drawPart.usesOrigin)
		{
			drawSprite.Draw(lastDrawPos, lastDrawAngle, origin, lastDrawScale, color, Quad.RENDER_MODE_NORMAL);
		}
		else
		{
			drawSprite.Draw(lastDrawPos, lastDrawAngle, drawPart.origin, lastDrawScale, color, Quad.RENDER_MODE_NORMAL);
		}
	}
	#endregion
	public override bool PlayerBumped(Player bumpPlayer)
	{
		// Only while locating or moving, this deals 1 explosion-type damage to the player, with
		// attackDir pointing from the player toward the head. If the hit lands and the head can
		// take damage, it enters STATE_HIT_REACT. The base handling runs in every state.
		if ((currentState == STATE_LOCATE_PLAYER)
		||  (currentState == STATE_MOVE_PLAYER))
		{					
			PigGameObj.scrapVec1.set(pos);
			PigGameObj.scrapVec1.subtract(bumpPlayer.pos);
			PigGameObj.scrapVec1.normalize();
			
			DamageInfo.staticDamage.Clear();
			DamageInfo.staticDamage.instigator = this;
			DamageInfo.staticDamage.attackDir.set(PigGameObj.scrapVec1);
			DamageInfo.staticDamage.damageAmount = 1;
			DamageInfo.staticDamage.damageType = DamageInfo.DAMAGE_TYPE_EXPLOSION;
			
			if (bumpPlayer.DamageHit(DamageInfo.staticDamage))
			{
				if (CanTakeDamage())
				{
					SetState(STATE_HIT_REACT);
				}
			}
		}

		return base.PlayerBumped(bumpPlayer);
	}
	
	public bool CanTakeDamage()
	{
		// False while hurt, during the stage-up camera and shake sequence, and during death, so a
		// new hit or chip cannot interrupt those.
		return  ((this.currentState != STATE_HURT)
			  && (this.currentState != STATE_DYING2)
			  && (this.currentState != STATE_DYING)
			  && (this.currentState != STATE_DEAD)
			  && (this.currentState != STATE_CAMERA_START)
			  && (this.currentState != STATE_CAMERA_END));
	}
	
	public void HurtByPlayer()
	{
		// Starts only the hurt shake; health changes only in HurtByPlayerOver.
		if (!CanTakeDamage())
		{
			return;
		}
		
		SetHurtEyes();
		
		SetState(STATE_HURT);
	}
	
	public void HurtByPlayerOver()
	{
		// Applies one hit. With health 3 and subHealth 1, the first call gives health 2 and
		// subHealth 0, so attackStage becomes 1 and the camera sequence starts. The second call
		// gives health 1 and stage 2. The third gives health 0, and since the stage is already 2
		// it goes to STATE_AIM and then StartDying.
		SetLookEyes();
		if (health > 0)
		{
			subHealth--;
			health--;
			
			if (subHealth <= 0 && attackStage < 2)
			{
				attackStage++;
				
				salsaTimer.readyUp();
				
				subHealth = NACHO_BOSS_SUB_HEALTH;
				
				// Freezes the player's camera control and records where the camera is, so
				// STATE_CAMERA_START can pan from there to the head. The return skips the choice
				// between locating and dying below.
				MidGame.CurrentPlayer().StartCameraWait();
				cameraStartPos.set(PigGameBase.camera2D.pos);
				SetState(STATE_CAMERA_START);
				return;
			}
			else
			{
				// Overridden just below by STATE_LOCATE_PLAYER or StartDying, but it still passes
				// through the STATE_AIM entry in SetState.
				SetState(STATE_AIM);
			}
		}
		else
		{
			SetState(STATE_AIM);
		}
		
		if (health <= 0)
		{
			StartDying();
		}
		else
		{
			SetState(STATE_LOCATE_PLAYER);
		}
	}
	
	public void HurtByPlayerOverSmall()
	{
		// Ends a hurt without lowering health, and dies only if health is already 0.
		SetLookEyes();
		
		SetState(STATE_AIM);
		
		if (health <= 0)
		{
			StartDying();
		}
		else
		{
			SetState(STATE_LOCATE_PLAYER);
		}
	}
	
	private void SetAngryEyes()
	{
		nachoEyes[0].SetToAngry(true);
		nachoEyes[1].SetToAngry(false);
	}
	
	private void SetLookEyes()
	{
		nachoEyes[0].SetToLookAim();
		nachoEyes[1].SetToLookAim();
	}
	
	private void SetHurtEyes()
	{
		nachoEyes[0].SetToHurt();
		nachoEyes[1].SetToHurt();
	}
	
	public void SpitStart()
	{
		// Called when a spit begins; FireChip's path calls SpitFinish to return the eyes to
		// looking.
		SetAngryEyes();
	}
	public void SpitFinish()
	{
		SetLookEyes();
	}
	
	//called in update
	private void UpdateMouthTarget(float timestep)
	{
		// Chomps while the closest player is within 450 of the head during locate, move or
		// STATE_DYING2. The mouth alternates between EAT_OPEN and EAT_CLOSED, and each phase is
		// shorter the nearer the player is. u = 0.8 * dist / 450, so at 225 the close phase lasts
		// 100 and the open phase 200. Otherwise the mouth returns to idle and mouthTargetY eases
		// 10% per frame toward 3.
		this.mouthTargetTime += timestep;
		
		Player seekPlayer = null;
		// The player is chosen by distance from the boss center, but the distance tested below is
		// measured from the head.
		seekPlayer = MidGame.ClosestCurrentPlayer(this.ownerBoss.pos);
		PigGameObj.scrapVec1.set(seekPlayer.getTargetingPos());
		PigGameObj.scrapVec1.subtract(pos);
		
		float testDist = 450;
		
		float testLen = (float)PigGameObj.scrapVec1.length();
		
		if (testLen < testDist 
		&& (this.currentState == STATE_LOCATE_PLAYER || this.currentState == STATE_MOVE_PLAYER || this.currentState == STATE_DYING2))
		{
			float u = 0.8f * testLen / testDist;
			switch (mouthTargetState)
			{
				case MOUTH_TARGET_IDLE_OPEN:
				SetMouthTarget(MOUTH_TARGET_EAT_OPEN);
				break;
				
				case MOUTH_TARGET_EAT_CLOSED:
				
				float timeMouthClose = (u * 250.0f);
				float closeFrac = mouthTargetTime / timeMouthClose;
				// Mathf.Lerp clamps its fraction to 0..1, so an overshoot on the last frame of a
				// phase stays at the end value.
				mouthTargetY = Mathf.Lerp(mouthYTargetOpen, mouthYTargetClosed, closeFrac);
				
				if (mouthTargetTime > timeMouthClose)
				{
					SetMouthTarget(MOUTH_TARGET_EAT_OPEN);
				}
				break;
				
				case MOUTH_TARGET_EAT_OPEN:
				
				float timeMouthOpen = (u * 500);
				float openFrac = mouthTargetTime / timeMouthOpen;
				mouthTargetY = Mathf.Lerp(mouthYTargetClosed, mouthYTargetOpen, openFrac);
				
				if (mouthTargetTime > timeMouthOpen)
				{
					SetMouthTarget(MOUTH_TARGET_EAT_CLOSED);
				}
				break;
			}
		}
		else
		{
			if (mouthTargetState != MOUTH_TARGET_IDLE_OPEN)
			{
				SetMouthTarget(MOUTH_TARGET_IDLE_OPEN);
			}
			
			switch (mouthTargetState)
			{
				case MOUTH_TARGET_IDLE_OPEN:
				mouthTargetY = Mathf.Lerp(mouthTargetY, mouthYTargetOpenIdle, 0.1f);
				break;
			}
		}
	}
	
	private void UpdateAttacks(float timestep)
	{
		// Starts timed attacks from locate or move only. Stage 2 adds the salsa volley and stage 1
		// and above add the tooth spit, while every stage alternates head spin and dash on
		// spinHeadTimer. The first of these is a head spin because dashMove starts false. A salsa
		// or angry timer that fires in another state is only reset inside the state check, so the
		// attack waits until locate or move returns.
		if (attackStage > 1)
		{
			salsaTimer.update(timestep);
			
			if (salsaTimer.isReady())
			{
				if (currentState == STATE_LOCATE_PLAYER || currentState == STATE_MOVE_PLAYER)
				{
					salsaTimer.reset();
					
					SetState(STATE_SPIT_SALSA_SETUP);
				}
			}
		}
		
		if (attackStage > 0)
		{
			angryTimer.update(timestep);
		
			if (angryTimer.isReady())
			{			
				if (currentState == STATE_LOCATE_PLAYER || currentState == STATE_MOVE_PLAYER)
				{
					angryTimer.reset();
					
					// Up to three random picks look for a tooth still in place. If all three land
					// on missing teeth, the scan keeps the highest free index. If every tooth is
					// out, none is free and the spit is skipped.
					nextMissingToothIndex = CalnoLioBase.Rand.Next(missingTeeth.Length);
					
					if (missingTeeth[nextMissingToothIndex])
					{
						nextMissingToothIndex = CalnoLioBase.Rand.Next(missingTeeth.Length);
						
						if (missingTeeth[nextMissingToothIndex])
						{
							nextMissingToothIndex = CalnoLioBase.Rand.Next(missingTeeth.Length);
							
							if (missingTeeth[nextMissingToothIndex])
							{
								for (int i = 0; i < missingTeeth.Length; i++)
								{
									if (missingTeeth[i] == false)
									{
										nextMissingToothIndex = i;
									}
								}
							}
						}
					}
					
					if (missingTeeth[nextMissingToothIndex] == false)
					{
						SpitStart();
						SetState(STATE_SPIT_TOOTH_PRE);
					}
				}
			}
		}
			
		// The spin timer advances only while locating or moving, so time spent in other states
		// does not count toward it.
		if (currentState == STATE_LOCATE_PLAYER || currentState == STATE_MOVE_PLAYER)
		{
			spinHeadTimer.update(timestep);
			
			if (spinHeadTimer.isReady())
			{
				spinHeadTimer.reset();
				
				if (dashMove)
				{
					SetState(STATE_DASH_PRE);
				}
				else
				{
					SetState(STATE_HEAD_SPIN_PRE);
					
				}
				
				dashMove = !dashMove;
			}
		}
	}
	
	private void FaceSeekPlayer(float timestep)
	{		
		// Turns spinHeadAngle, kept in degrees, toward the closest player as seen from the boss
		// center, converting to radians for RotateTowardsAngle and back.
		Player seekPlayer = null;
		seekPlayer = MidGame.ClosestCurrentPlayer(this.ownerBoss.pos);
		PigGameObj.scrapVec1.set(seekPlayer.getTargetingPos());
		PigGameObj.scrapVec1.subtract(this.ownerBoss.pos);
		
		float newAngle = MathHelp.VectorToAng(PigGameObj.scrapVec1);
		
		spinHeadAngle = Mathf.Rad2Deg * MathHelp.RotateTowardsAngle(Mathf.Deg2Rad * spinHeadAngle, newAngle, spinHeadSpeed, 0.1f, timestep);
	}
	
	new private void UpdateRotation(float timestep)
	{
		// Places the head on the ellipse around the boss: the direction of spinHeadAngle times
		// 240, with y squashed by 0.65. A direction of (0.6, 0.8) gives attachPos (144, 124.8).
		// The head faces right with a positive x scale only when the direction's x is above 0;
		// otherwise it is mirrored.
		MathHelp.AngToVector(Mathf.Deg2Rad * spinHeadAngle, PigGameObj.scrapVec1);

		PigGameObj.scrapVec2.set(PigGameObj.scrapVec1);
		PigGameObj.scrapVec2.normalize();
		PigGameObj.scrapVec2.multiply(attachXMax);
		
		PigGameObj.scrapVec2.y *= attachYMod;
		
		if (PigGameObj.scrapVec1.x > 0)
		{
			attachPos.set(PigGameObj.scrapVec2);
			
			this.Scale(defaultScale, defaultScale);

			this.facingRight = true;
		}
		else
		{
			attachPos.set(PigGameObj.scrapVec2);
			
			this.Scale(-defaultScale, defaultScale);

			this.facingRight = false;
		}
	}

	#region NACHO_BREAK_STUFF
	public void ChipEaten()
	{
		// The injury reaction plays when the count reaches 1. Because the count wraps to 0 once it
		// passes 5, that happens on the 1st, 7th, 13th chip and so on.
		chipEatenCount++;
		
		if (chipEatenCount == 1)
		{
			if (CanTakeDamage())
			{
				PigGameObj.PlaySoundRand(MidGame.NACHO_BOSS_HURT_SOUND1, 4);
				SetState(STATE_INJURED);
			}
		}
		
		if (chipEatenCount > chipEatenMax)
		{
			chipEatenCount = 0;
		}
	}
	
	public void AttackChipReturned(int missingToothIndex)
	{
		// Clears the flag so the tooth is drawn again and can be picked for another spit.
		missingTeeth[missingToothIndex] = false;
	}
	
	public void SpitSalsa()
	{
		// Does nothing without a player. Otherwise it launches a smoke burst of four, with four
		// more when particleOption is above SOME, then spawns a SalsaShot mouthSpitOffset (80)
		// beyond the head on the line from the boss center through the head.
		Player seekPlayer = null;
		seekPlayer = MidGame.ClosestCurrentPlayer(this.pos);
		
		if (seekPlayer != null)
		{
			FxInfoPack.staticPack.Clear();
			
			FxInfoPack.staticPack.startPos.set(pos);
			FxInfoPack.staticPack.spawnRangeX = 10;
			FxInfoPack.staticPack.spawnRangeY = 10;
			FxInfoPack.staticPack.speedAdd = 0.6f;
			FxInfoPack.staticPack.speedMin = 0.1f;
			FxInfoPack.staticPack.decelSpeed = 0.0006f;
			FxInfoPack.staticPack.spinSpeedAdd = 0.2f;
			FxInfoPack.staticPack.spinSpeedMin = 0.05f;
			FxInfoPack.staticPack.decelSpeedSpin = 0.0005f;
			FxInfoPack.staticPack.launchAngleRange = 360.0f;
			FxInfoPack.staticPack.newIdleAnimIndex = FxChunksGeneral.ANIMS_SMOKE_TRAIL;
			FxInfoPack.staticPack.newAlpha = 0.75f;
			FxInfoPack.staticPack.playSpeed = 0.1f;
			
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.randomizeFrame = true;
			
			FxInfoPack.staticPack.startScale = 3.0f;
			FxInfoPack.staticPack.endScale = 0.0f;
			
			FxInfoPack.staticPack.lifetime = 900;
			
			FxInfoPack.staticPack.zPercentJump = 1f;
			FxInfoPack.staticPack.accZ = 0;
			FxInfoPack.staticPack.speedZ = 0;
			
			FxChunksGeneral.LaunchGroupSpread(4);
			
			if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
			{
				FxChunksGeneral.LaunchGroupSpread(4);
			}
		
			Player seekPlayer2 = null;
			seekPlayer2 = MidGame.ClosestCurrentPlayer(this.ownerBoss.pos);
			PigGameObj.scrapVec1.set(pos);
			PigGameObj.scrapVec1.subtract(this.ownerBoss.pos);
			PigGameObj.scrapVec1.normalize();
			
			float drawAngle = Mathf.Rad2Deg * MathHelp.VectorToAng(PigGameObj.scrapVec1);
			
			PigGameObj.scrapDrawVec2.set(mouthSpitOffset, 0);
			MathHelp.RotateVector(PigGameObj.scrapDrawVec2, MathHelp.toRadians(drawAngle));
			
			PigGameObj.scrapDrawVec2.add(pos);
			
			SalsaShot newShot = SalsaShot.LaunchObj(PigGameObj.scrapDrawVec2.x, PigGameObj.scrapDrawVec2.y, 0, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, BallObj.ATTR_SALSA, null);
			
			if (newShot != null)
			{
				// The shot starts with the outward direction and is then given the player's
				// targeting position through LaunchByPillbug.
				newShot.LaunchByPillbug(seekPlayer.getTargetingPos());
				
				if (this.OnScreen())
				{
					float newVolume = GetVolumeFromPos(MidGame.CurrentPlayer().pos, 1000, 300);
					PigGameObj.PlaySound(MidGame.SPIT_BALL_SOUND, newVolume);
				}
			}
		}
	}
	
	public void FireChip(int missingToothIndex)
	{
		// Spawns a chip from the same point SpitSalsa uses and binds it to the player and the
		// tooth index. The tooth stays hidden until AttackChipReturned clears its flag.
		Player seekPlayer = null;
		seekPlayer = MidGame.ClosestCurrentPlayer(this.ownerBoss.pos);
		PigGameObj.scrapVec1.set(pos);
		PigGameObj.scrapVec1.subtract(this.ownerBoss.pos);
		PigGameObj.scrapVec1.normalize();
		
		float drawAngle = Mathf.Rad2Deg * MathHelp.VectorToAng(PigGameObj.scrapVec1);
		
		PigGameObj.scrapDrawVec2.set(mouthSpitOffset, 0);
		MathHelp.RotateVector(PigGameObj.scrapDrawVec2, MathHelp.toRadians(drawAngle));
		
		PigGameObj.scrapDrawVec2.add(pos);
		
		
		
		ChipAttackBall.LaunchObj(PigGameObj.scrapDrawVec2.x, PigGameObj.scrapDrawVec2.y, 0, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, this, seekPlayer).SetSpitChip(seekPlayer, this, missingToothIndex);
		
		missingTeeth[missingToothIndex] = true;
	}
	#endregion
	
	private void ForceWallTest()
	{
		// Runs the wall bounce against the level's active environment list; in this class it is
		// called from the move and dash states.
		WallTestAll(currentLevel.envCollActiveList, currentLevel.envCollActiveListCurr);
	}
	
	public override void Update(FrameTime frameTime)
	{
		// One frame, with all timers and motion using this step scaled by lm. Parts and eyes
		// animate in the game only. Then the wall bookkeeping runs, the boss moves by vel unless a
		// dying or camera state is active, and the head is pinned to the boss. During running
		// gameplay the mouth, orbit, ambient smoke and state machine update. The collision
		// rectangle is refreshed last in every case.
		float timestep = frameTime.GetStep() * lm;
		
		if (PigGameBase.editorActive == false)
		{

		attachWiggleAngleTime += timestep;

		base.Update(frameTime);
		
		for (int i = 0; i < partMouthBacks.Length; i++)
		{
			partMouthBacks[i].Update(timestep);
		}

		for (int i = 0; i < partTopTeeth.Length; i++)
		{
			partTopTeeth[i].Update(timestep);
		}
		
		for (int i = 0; i < partBottomTeeth.Length; i++)
		{
			partBottomTeeth[i].Update(timestep);
		}

		for (int i = 0; i < nachoEyes.Length; i++)
		{
			if (nachoEyes[i] != null)
			{
				nachoEyes[i].Update(frameTime);
			}
		}
		
		}

		currentStateTime += timestep;
		
		// stuckInsideSameCount resets after a frame without wall contact, and only then are kh and
		// oldVel refreshed. kh is the point WallTestAll bounces from.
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
		
		// The boss body holds still during the stage-up camera and shake states.
		if ((this.currentState != STATE_DYING2)
		&& (this.currentState != STATE_DYING)
		&& (this.currentState != STATE_CAMERA_START)
		&& (this.currentState != STATE_CAMERA_END))
		{
		if (ownerBoss != null)
		{
			ownerBoss.pos.add(timestep * vel.x, timestep * vel.y);
		}
		}
		
		// Runs in the editor too, so a placed head follows its boss.
		if (ownerBoss != null)
		{
			PigGameObj.scrapVec1.set(attachPos);
			
			PigGameObj.scrapVec1.add(this.ownerBoss.pos);
			
			this.pos.set(PigGameObj.scrapVec1);
		}

		if (PigGameBase.editorActive == false)
		{
		currSpeed = vel.length();	

		UpdateMouthTarget(timestep);

		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
		UpdateRotation(timestep);
		
		SalsaEffects(timestep);

		switch (currentState)
		{					
			case STATE_RESURRECT:
			
			// Launches the two eyes at fixed offsets from offsetPos, each watching the closest
			// player, before the change to STATE_LOCATE_PLAYER calls SetLookEyes on them.
			if (!PigGameBase.editorActive)
			{
			int index = 0;
			PigGameObj.scrapVec1.set(5, 0-15);
			PigGameObj.scrapVec1.add(offsetPos);
			nachoEyes[index] = NachoEye.LaunchObj(PigGameObj.scrapVec1, this);
			
			nachoEyes[index].lookTargetObj = MidGame.ClosestCurrentPlayer(pos);
			index++;
			
			PigGameObj.scrapVec1.set(0-30, 0-7.5f);
			PigGameObj.scrapVec1.add(offsetPos);
			nachoEyes[index] = NachoEye.LaunchObj(PigGameObj.scrapVec1, this);
			
			nachoEyes[index].lookTargetObj = MidGame.ClosestCurrentPlayer(pos);
			index++;
			}
			
			SetState(STATE_LOCATE_PLAYER);
			break;
			
			case STATE_AIM:
			SetState(STATE_LOCATE_PLAYER);
			break;
			
			case STATE_HURT:
			// Shakes within PillBugBase.shakeDist each time lv fires. There is no timed exit here;
			// the state waits for HurtByPlayerOver or HurtByPlayerOverSmall.
			lv.update(timestep);
			
			if (lv.isReady())
			{
				lv.reset();
				
				MathHelp.RandVector2(lw, CalnoLioBase.Rand, PillBugBase.shakeDist);
			}
			break;
			
			case STATE_HIT_REACT:
				
			// Slows by lu down to 0.05, then after 2500 goes to STATE_AIM, which the next frame
			// turns into locating.
			if (currSpeed > 0.05f)
			{
				currSpeed = MathHelp.Decel(currSpeed, timestep, lu);
				vel.normalize();
				vel.multiply(currSpeed);
			}
			
			if (currentStateTime > 2500)
			{
				SetState(STATE_AIM);
			}
			break;

			case STATE_HEAD_SPIN_PRE:
			
			if (currentStateTime > 1200)
			{
				SetState(STATE_HEAD_SPIN);
			}
			break;
			
			case STATE_HEAD_SPIN:
			
			// Turns 0.3 degrees per time unit for 3000, which is 900 degrees or two and a half
			// orbits. It then flips the direction for the next spin, wraps the angle and resumes
			// locating.
			float spinHeadTime = 3000;
			float spinHeadSpinSpeed = 0.3f;
			
			if (spinRight)
			{
				spinHeadAngle += spinHeadSpinSpeed * timestep;
			}
			else
			{
				spinHeadAngle -= spinHeadSpinSpeed * timestep;
			}

			if (currentStateTime > spinHeadTime)
			{
				spinRight = !spinRight;
				spinHeadAngle = (float)MathHelp.WrapAngle(spinHeadAngle);
				SetState(STATE_LOCATE_PLAYER);
			}
			break;
			
			
			case STATE_DASH_PRE:
			
			if (currentStateTime > 1200)
			{
				SetState(STATE_DASH);
			}
			break;
			
			case STATE_DASH:

			// Like STATE_MOVE_PLAYER, but aimed at the player's current targeting position every
			// frame, with three times the acceleration and a speed cap of 3 * flySpeed. It ends
			// within 32 of the target or after moveTime.
			UpdateAttacks(timestep);

			
			FaceSeekPlayer(timestep);
			
			float maxSpeed = flySpeed * 3;
			
			if (currSpeed > maxSpeed)
			{
				currSpeed = MathHelp.Decel(currSpeed, timestep, lu);
				vel.normalize();
				vel.multiply(currSpeed);
			}

			lt.set(MidGame.ClosestCurrentPlayer(ownerBoss.pos).getTargetingPos());
			
			PigGameObj.scrapVec1.set(lt);
			PigGameObj.scrapVec1.subtract(ownerBoss.pos);
			
			if (!PigGameObj.scrapVec1.isZero())
			{
				PigGameObj.scrapVec1.normalize();
				PigGameObj.scrapVec1.multiply(acc * 3 * timestep);
				vel.add(PigGameObj.scrapVec1);
			}

			if (currSpeed < minSpeed)
			{
				currSpeed = minSpeed;
				vel.normalize();
				vel.multiply(currSpeed);
			}

			float distToLockPos = 0;
			distToLockPos = lt.distance(ownerBoss.pos);
			
			if (distToLockPos < 32
			|| currentStateTime > moveTime)
			{
				SetState(STATE_LOCATE_PLAYER);
			}
			else
			{
				ForceWallTest();
			}
			break;
			
			case STATE_INJURED:			
			
			// A half-strength shake for 1000, then back to locating.
			float injuredTime = 1000.0f;
			
			lv.update(timestep);
			
			if (lv.isReady())
			{
				lv.reset();
				
				MathHelp.RandVector2(lw, CalnoLioBase.Rand, PillBugBase.shakeDist*0.5f);
			}

			if (currentStateTime > injuredTime)
			{
				SetState(STATE_LOCATE_PLAYER);
			}
			
			break;
			
			
			case STATE_CAMERA_START:
			
			// Pans the camera linearly from cameraStartPos to the head over cameraStartPauseTime
			// (1300) while the player's camera is held, then starts the STATE_DYING shake. This
			// chain through STATE_DYING, STATE_DYING2 and STATE_CAMERA_END is the stage-up
			// sequence; death goes through StartDying and STATE_DEAD.
			MidGame.mouseDrawCursorReset = false;
			
			float cameraMoveT = currentStateTime/cameraStartPauseTime;
			cameraPos.x = MathHelp.Lerp(cameraStartPos.x, pos.x, cameraMoveT);
			cameraPos.y = MathHelp.Lerp(cameraStartPos.y, pos.y, cameraMoveT);

			PigGameBase.camera2D.FollowPos(cameraPos, MidGame.CurrentLevel().levelExtentsMin, MidGame.CurrentLevel().levelExtentsMax);
			if (currentStateTime > cameraStartPauseTime)
			{
				SetState(STATE_DYING);
			}
			break;
			
			
			
			case STATE_DYING:
			// A half-strength shake for 1000, then STATE_DYING2.
			lv.update(timestep);
			if (lv.isReady())
			{
				lv.reset();

				MathHelp.RandVector2(lw, CalnoLioBase.Rand, PillBugBase.shakeDist*0.5f);
			}
			
			if (currentStateTime > 1000)
			{
				this.SetState(STATE_DYING2);
			}
			break;
			
			case STATE_DYING2:
			// The shake radius grows linearly from shakeDist at time 0 to 2 * shakeDist +
			// shakeDistExtra at 3000, and smoke bursts fire every 100.
			float timeTrig = 3000.0f;
			
			lv.update(timestep);
			if (lv.isReady())
			{
				lv.reset();

				float t = currentStateTime/timeTrig;
				float shakeExtra = PillBugBase.shakeDistExtra;
				
				MathHelp.RandVector2(lw, CalnoLioBase.Rand, t * (PillBugBase.shakeDist + shakeExtra) + PillBugBase.shakeDist);
			}
			
			angryFxSmokeTimer += timestep;
			if (angryFxSmokeTimer > angryFxSmokeTimeMax)
			{
				angryFxSmokeTimer = 0;
				
				MakeAngryFxSmoke();
			}
			
			if (currentStateTime > timeTrig)
			{
				SetState(STATE_CAMERA_END);
			}
			break;
			
			case STATE_CAMERA_END:
			// After cameraEndPauseTime (300), hands the camera back, gives the player 700 of
			// invincibility and resumes through STATE_AIM.
			MidGame.mouseDrawCursorReset = false;
			
			if (currentStateTime > cameraEndPauseTime)
			{
				MidGame.CurrentPlayer().EndCameraWait();		
				MidGame.staticMidGame.SetPlayerInvincibility(700.0f);
				SetState(STATE_AIM);
			}
			break;
			
	
			case STATE_SPIT_SALSA_SETUP:
			
			// After 100, either ends the volley once salsaSpitCount has passed salsaSpitMax or
			// goes on to spit and counts the shot; STATE_SPIT_SALSA comes back here after each
			// shot.
			FaceSeekPlayer(timestep);
			
			float setupTimeSalsa = 100;
			
			if (currentStateTime > setupTimeSalsa)
			{
				if (salsaSpitCount > salsaSpitMax)
				{
					SetState(STATE_LOCATE_PLAYER);
				}
				else
				{
					SetState(STATE_SPIT_SALSA);
				
					salsaSpitCount++;
				}
			}

			break;
			
			case STATE_SPIT_SALSA:
			
			float setupTimeSpitSalsa = 150;
		
			if (currentStateTime > setupTimeSpitSalsa)
			{
				SpitSalsa();
				
				SetState(STATE_SPIT_SALSA_SETUP);
			}

			break;
			
			
			case STATE_SPIT_TOOTH_PRE:
			
			// The teeth grow from 1 to 1.6 over spitTimePre (500) while the head turns toward the
			// player.
			FaceSeekPlayer(timestep);

			float toothSpitTime = currentStateTime/spitTimePre;
			teethExtraScale = Mathf.Lerp(1.0f, teethExtraScaleBig, toothSpitTime);

			if (currentStateTime > spitTimePre)
			{
				SetState(STATE_SPIT_TOOTH);
			}

			break;

			case STATE_SPIT_TOOTH:
			
			// The teeth shrink back over spitTime (100); then the chosen tooth is fired and
			// hidden, and the scale is set exactly to 1.
			FaceSeekPlayer(timestep);
			
			float toothSpitTimeRev = currentStateTime/spitTime;
			teethExtraScale = Mathf.Lerp(teethExtraScaleBig, 1.0f, toothSpitTimeRev);
			
			if (currentStateTime > spitTime)
			{
				SpitFinish();
				FireChip(nextMissingToothIndex);
				
				teethExtraScale = 1.0f;
				
				SetState(STATE_LOCATE_PLAYER);
			}
			break;
			
			case STATE_MOVE_PLAYER:

			// Accelerates the boss toward the fixed target lt set while locating or by a wall
			// bounce, slowing when above flySpeed and never dropping below minSpeed. It ends
			// within 32 of lt or after moveTime, and otherwise checks walls.
			UpdateAttacks(timestep);
			
			FaceSeekPlayer(timestep);

			if (currSpeed > flySpeed)
			{
				currSpeed = MathHelp.Decel(currSpeed, timestep, lu);
				vel.normalize();
				vel.multiply(currSpeed);
			}

			PigGameObj.scrapVec1.set(lt);
			PigGameObj.scrapVec1.subtract(ownerBoss.pos);

			if (!PigGameObj.scrapVec1.isZero())
			{
				PigGameObj.scrapVec1.normalize();
				PigGameObj.scrapVec1.multiply(acc * timestep);
				vel.add(PigGameObj.scrapVec1);
			}

			if (currSpeed < minSpeed)
			{
				currSpeed = minSpeed;
				vel.normalize();
				vel.multiply(currSpeed);
			}

			float distToLockPos2 = 0;
			distToLockPos2 = lt.distance(ownerBoss.pos);
			
			if (distToLockPos2 < 32
			|| currentStateTime > moveTime)
			{
				SetState(STATE_LOCATE_PLAYER);
			}
			else
			{
				ForceWallTest();
			}
			break;
			
			case STATE_LOCATE_PLAYER:

			// Places lt past the player on the line from the boss, drivePastDist * (1 + 3 *
			// attackStage) beyond the player's position, and nudges vel that way. After locateTime
			// at stage 0, or locateTime2 at later stages, it switches to moving, so the move
			// passes through where the player was.
			UpdateAttacks(timestep);
			
			FaceSeekPlayer(timestep);

			if (currSpeed > flySpeed)
			{
				currSpeed = MathHelp.Decel(currSpeed, timestep, lu);
				vel.normalize();
				vel.multiply(currSpeed);
			}
			lt.set(MidGame.ClosestCurrentPlayer(ownerBoss.pos).getTargetingPos());
			PigGameObj.scrapVec2.set(lt);
			PigGameObj.scrapVec2.subtract(ownerBoss.pos);
			PigGameObj.scrapVec2.normalize();
			PigGameObj.scrapVec2.multiply(drivePastDist + (drivePastDist * 3.0f * attackStage));
			lt.add(PigGameObj.scrapVec2);
			
			if (!PigGameObj.scrapVec1.isZero())
			{
				PigGameObj.scrapVec2.normalize();
				PigGameObj.scrapVec2.multiply(acc * timestep);
				vel.add(PigGameObj.scrapVec2);
			}

			if (currSpeed < minSpeed)
			{
				currSpeed = minSpeed;
				vel.normalize();
				vel.multiply(currSpeed);
			}
			if (attackStage > 0)
			{
				if (currentStateTime > locateTime2)
				{
					SetState(STATE_MOVE_PLAYER);
				}
			}
			else if (currentStateTime > locateTime)
			{
				SetState(STATE_MOVE_PLAYER);
			}
			break;
			
			case STATE_DEAD:
			
			// Keeps the death effects running for dyingTime (400), then removes the head.
			DoDyingExplosions(timestep);

			if (currentStateTime > dyingTime)
			{
				SetState(STATE_REMOVE);
			}
			break;
			
			case STATE_REMOVE:
			// Tells the boss to die and frees this pooled head; without an owner the head stays in
			// this state.
			if (ownerBoss != null)
			{
				ownerBoss.StartDying();
				SetDeleted();
			}
			
			break;		
		}
		}
		}

		// Runs in every mode, so collision follows pos even in the editor.
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		
		UpdateCollExtents();
	}
	
	
	new private void FlashEffects(Vec2 startPos)
	{
		// Launches three flash sprites within 50 of startPos, with color values 1, 1, 0.5 at alpha
		// 0.7, growing from scale 2 to 3.
		FxInfoPack.staticPack.Clear();
		
		FxInfoPack.staticPack.startPos.set(startPos);
		FxInfoPack.staticPack.spawnRangeX = 50;
		FxInfoPack.staticPack.spawnRangeY = 50;

		FxInfoPack.staticPack.newIdleAnimIndex = 0;
		
		FxInfoPack.staticPack.newLoopingAnim = false;

		FxInfoPack.staticPack.newRed = 1;
		FxInfoPack.staticPack.newGreen = 1;
		FxInfoPack.staticPack.newBlue = 0.5f;
		FxInfoPack.staticPack.newAlpha = 0.7f;

		FxInfoPack.staticPack.startScale = 2.0f;
		FxInfoPack.staticPack.endScale = 3.0f;

		FlashObj.LaunchGroupSpread(3);
	}
	
	public override void Draw()
	{
		// Draws back to front: mouth backs at 1.2 times scale, two darkBackAnim quads, teeth at
		// teethExtraScale with the mouth gap, then the eyes. scale is changed along the way and
		// reset from facingRight, so the head always leaves Draw at plus or minus defaultScale.
		if (!forceDrawn)
		{
			return;
		}
		

		scale.x *= mouthScale;
		scale.y *= mouthScale;
		
		for (int i = 0; i < partMouthBacks.Length; i++)
		{
			DrawAttach(partMouthBacks[i], anims[partMouthBacks[i].animIndex], false, 0);
		}

		// Restores the plain scale after the enlarged mouth backs; the sign follows the facing set
		// in UpdateRotation.
		if (this.facingRight)
		{
			Scale(defaultScale);
		}
		else
		{
			Scale(-defaultScale, defaultScale);
		}
		
		PigGameObj.scrapDrawVec1.set(offsetPos);
		
		PigGameObj.scrapDrawVec1.multiply(scale);
		
		PigGameObj.scrapDrawVec1.add(pos);
		
		if (!MidGame.staticMidGame.frameTime.Paused())
		{
			PigGameObj.scrapDrawVec1.add(lw);
		}

		// Two darkBackAnim quads at fixed scales with color values 0, 0, 0, 0.5. The second uses a
		// negative x scale, so it is mirrored relative to the first.
		PigGameObj.scrapDrawVec2.set(3.75f, 2.25f);
		darkBackAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, PigGameObj.scrapDrawVec2, 0, 0, 0, 0.5f, Quad.RENDER_MODE_NORMAL);
		
		PigGameObj.scrapDrawVec1.set(offsetPos);
		
		PigGameObj.scrapDrawVec1.multiply(scale);
		
		PigGameObj.scrapDrawVec1.add(pos);
		
		if (!MidGame.staticMidGame.frameTime.Paused())
		{
			PigGameObj.scrapDrawVec1.add(lw);
		}

		PigGameObj.scrapDrawVec2.set(0-3.25f, 2f);
		darkBackAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, PigGameObj.scrapDrawVec2, 0, 0, 0, 0.5f, Quad.RENDER_MODE_NORMAL);
		
		float drawXScale = scale.x;
		float drawYScale = scale.y;
			
		scale.multiply(teethExtraScale);
		
		// One running index walks missingTeeth across both loops: 0 to 2 for the top teeth, 3 to 6
		// for the bottom ones.
		int index = 0;

		for (int i = 0; i < partTopTeeth.Length; i++)
		{
			if (!missingTeeth[index])
			{
				// Top teeth shift by +mouthTargetY and bottom teeth by -mouthTargetY, so a value
				// of 20 moves each one 20 local units toward the other, which is 40 world units at
				// scale 2.
				DrawAttach(partTopTeeth[i], anims[partTopTeeth[i].animIndex], false, mouthTargetY);
			}
			index++;
		}
		
		for (int i = 0; i < partBottomTeeth.Length; i++)
		{
			if (!missingTeeth[index])
			{
				DrawAttach(partBottomTeeth[i], anims[partBottomTeeth[i].animIndex], false, 0-mouthTargetY);
			}
			index++;
		}
		
		// Puts back the scale saved before the teeth multiplier, so the eyes and later Update code
		// see plus or minus defaultScale.
		Scale(drawXScale, drawYScale);
		
		for (int i = 0; i < nachoEyes.Length; i++)
		{
			if (nachoEyes[i] != null)
			{
				// Each eye is drawn with lw taken off and then added back, so its stored position
				// is the same after Draw as before.
				if (!MidGame.staticMidGame.frameTime.Paused())
				{
					nachoEyes[i].pos.subtract(lw);
				}
				nachoEyes[i].Draw();
				if (!MidGame.staticMidGame.frameTime.Paused())
				{
					nachoEyes[i].pos.add(lw);
				}
			}
		}

		drawComplete = true;
	}
}
