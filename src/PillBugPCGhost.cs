/// <summary>
/// Drives a pooled grid-walking ghost enemy that moves one step at a time in four directions and
/// switches between timed behaviour states. Update moves the ghost, re-plans when the current step
/// target lt is passed, and runs each state's timers. SetState does the entry work for a state;
/// PickNewTarget then sets a long-range goal, and PickIntermediateTarget turns it into the next
/// step through SetSubStateMove. Hits from players, walls, showers, balls and barf feed back into
/// SetState. Ghosts come from two static pools of 50, one for the game and one for the editor,
/// reached through objList, and all ghosts share three static loop sounds.
/// </summary>
public sealed class PillBugPCGhost : PillBugBase
{
	/// <summary>
	/// Loaded once in StaticLoad before the pools are built, so each instance's LoadContent can cut
	/// its animations from it.
	/// </summary>
	protected static SpriteSheet spriteSheet = null;
	protected static SpriteAnimShared[] spriteAnimShared = null;
	/// <summary>
	/// Slots 0, 3 and 4 hold body looks shared by all ghosts. Slots 1 and 2 are red's hunt and barf
	/// bodies, and each ghost's hunt and barf bodies sit at 1 and 2 plus ten times ghostIndex.
	/// </summary>
	protected const int ANIMS_EATEN = (0);
	protected const int ANIMS_HUNT = (1);
	protected const int ANIMS_BARF = (2);
	protected const int ANIMS_CAN_BE_EATEN = (3);
	protected const int ANIMS_CLEANING = (4);

	/// <summary>
	/// Each arms animation sits five slots after its body animation, so ANIMS_ARMS_HUNT is 6 and
	/// ANIMS_ARMS_CLEANING is 9. PlayAnimByGroup relies on the same +5 spacing through its literal
	/// 6 and 7.
	/// </summary>
	protected const int ARMS_MOD = (5);
	protected const int ANIMS_ARMS_EATEN = (ANIMS_EATEN + ARMS_MOD);
	protected const int ANIMS_ARMS_HUNT = (ANIMS_HUNT + ARMS_MOD);
	protected const int ANIMS_ARMS_BARF = (ANIMS_BARF + ARMS_MOD);
	protected const int ANIMS_ARMS_CAN_BE_EATEN = (ANIMS_CAN_BE_EATEN + ARMS_MOD);
	protected const int ANIMS_ARMS_CLEANING = (ANIMS_CLEANING + ARMS_MOD);

	/// <summary>
	/// Each ghost gets a block of ten slots, so the four blocks take slots 0-39.
	/// </summary>
	protected const int ANIMS_GHOST_TOTAL = (ANIMS_ARMS_CLEANING + 1);

	/// <summary>
	/// 4 * 10 = 40, so the eyeball, shadow and body shell follow at 40, 41 and 42, and ANIMS_MAX is
	/// 43.
	/// </summary>
	protected const int ANIMS_EYEBALL = (4 * (ANIMS_GHOST_TOTAL));
	protected const int ANIMS_SHADOW = (ANIMS_EYEBALL + 1);
	protected const int ANIMS_BODY_SHELL = (ANIMS_EYEBALL + 2);

	protected const int ANIMS_MAX = (ANIMS_BODY_SHELL + 1);

	/// <summary>
	/// The shadow is drawn 30 px below pos and does not follow the bob.
	/// </summary>
	private static Vec2 shadowOffset = new Vec2(0, 30);
	private static Vec2 armOffset = new Vec2(0.05f);

	/// <summary>
	/// Multiplied by ghostIndex in START_WAIT, so ghosts leave the home corner 3000 ms apart.
	/// </summary>
	private static float startHomeTimeAdd = 3000; // wait a while in the home corner

	/// <summary>
	/// Bob phase speed in radians per millisecond: sin(0.006 * t) repeats about every 1047 ms.
	/// </summary>
	private static float bobTimeMod = 0.006f;
	private static Vec2 bodyOfs = new Vec2(0, -10);

	/// <summary>
	/// Playback speed passed to the PlayAnim calls for body, arms, eyes and shadow.
	/// </summary>
	public float playSpeed = 1.7f;

	/// <summary>
	/// All of these are compared against currentStateTime. IDLE lasts 1500 ms before the ghosts
	/// switch to scatter, EATEN lasts 500 ms before going home, and FRIGHTENED lasts 10000 ms
	/// before chasing again.
	/// </summary>
	private static float playerHitTime = 1500;
	private static float barfyTime = 2500; // amount of time been on fire
	private static float eatenTime = 500; // amount of time to be eaten
	private static float frightenedTime = 10000;

	private static int ghostIndexStatic = 0;

	/// <summary>
	/// CHASE lasts 20000 ms before SCATTER. SCATTER lasts 7000 ms before CHASE, or before GO_HOME
	/// while the eaten look is still on.
	/// </summary>
	private static float scatterTime = 7000;
	private static float chaseTime = 20000;

	/// <summary>
	/// Holds one of the four direction states, or 0 after entering EATEN, START_HOME or CLEANING.
	/// Update and WallHitStateCheck re-plan only while it holds one of the four.
	/// </summary>
	private int subStateMoveDir = STATE_RIGHT;

	private static float accelDrive = 0.0003f;
	private static float accelAttack = 0.0009f;

	/// <summary>
	/// Uniform sprite scale. A negative x scale of the same size mirrors the ghost while it moves
	/// left.
	/// </summary>
	private static float defaultScale = 3.3f;
	/// <summary>
	/// Eye positions relative to the body before scaling. Draw multiplies them by the current
	/// scale, so a mirrored ghost also mirrors its eyes.
	/// </summary>
	private static Vec2[] eyeOffset = new Vec2[] { new Vec2(1.5f, -7.5f), new Vec2(7f, -7.5f) };

	/// <summary>
	/// Selects the look shared by body and arms; PlayAnimByGroup maps each group to animation
	/// slots. Several checks treat ANIM_GROUP_EATEN as the mark of a ghost that was eaten and still
	/// needs a shower.
	/// </summary>
	private const int ANIM_GROUP_EATEN = 0;
	private const int ANIM_GROUP_HUNT = 1;
	private const int ANIM_GROUP_BARF = 2;
	private const int ANIM_GROUP_CAN_BE_EATEN = 3;
	private const int ANIM_GROUP_CLEANING = 4;
	private int animGroup;

	/// <summary>
	/// Ghost behaviour states. They sit beside base states such as STATE_ON_FIRE, STATE_IDLE and
	/// STATE_CLEANING, which this class also uses.
	/// </summary>
	public const int STATE_CHASE = 241;
	public const int STATE_SCATTER = 242;
	public const int STATE_FRIGHTENED = 243;
	public const int STATE_GO_HOME = 245;
	public const int STATE_EATEN = 246;
	public const int STATE_START_HOME = 247;
	public const int STATE_OUTSIDE_WAIT = 244;
	public const int STATE_START_WAIT = 252;
	// the state a deleted ghost is left in
	const int STATE_LAUNCH = STATE_DELETED;
	// ghosts belong to no level world of their own
	const int WORLD_ARCADE = WORLD_TYPE_GENERAL;

	/// <summary>
	/// Values of ghostIndex. They pick the sprite block and the targeting rule in PickNewTarget.
	/// </summary>
	private const int RED_GHOST = 0;
	private const int PINK_GHOST = 1;
	private const int BLUE_GHOST = 2;
	private const int ORANGE_GHOST = 3;
	/// <summary>
	/// The state CheckOtherState applies. Launch sets it to CHASE; START_WAIT and the IDLE timeout
	/// set it to SCATTER.
	/// </summary>
	int otherState;

	/// <summary>
	/// Speeds that the matching Update case multiplies into vel. Only flySpeedRegular goes through
	/// flySpeed, which CHASE and SCATTER use.
	/// </summary>
	private static float flySpeedBarfedOn = 0.09f;
	private static float flySpeedFrightened = 0.14f;
	private static float flySpeedRegular = 0.275f;
	private static float flySpeedGoHome = 0.4f;

	/// <summary>
	/// Time since the last SetSubStateMove, which resets it; Update advances it.
	/// </summary>
	private float subStateMoveTimer = 0;

	/// <summary>
	/// Length in px of the wall probe WallTestAll casts ahead of pos along aimAngle.
	/// </summary>
	private static int blockSize = 32;

	private Vec2 targetOrthoPos = new Vec2(0f);
	private Vec2 orthoVel = new Vec2(0f, 0f);

	/// <summary>
	/// Played outside the main anim slot so body and arms animate together. PlayAnimByGroup
	/// replaces it with each change of look.
	/// </summary>
	private SpriteAnim armsAnim;
	private SpriteAnim eyeballAnim;
	private SpriteAnim shadowAnim;

	/// <summary>
	/// The shell drawn while EATEN, sliding toward the eater's pig head.
	/// </summary>
	private SpriteAnim beingEatenBodyAnim;

	/// <summary>
	/// Copy of the long-range goal from PickNewTarget. It is kept because SetSubStateMove
	/// overwrites lt with the next grid step, and Update draws it as a debug point.
	/// </summary>
	private Vec2 savedTargetPos = new Vec2(0f);
	/// <summary>
	/// Distance to closestShower when GO_HOME was entered. After longWaitTime the ghost must have
	/// halved it to keep heading home.
	/// </summary>
	private float oldShowerDist = 0;

	/// <summary>
	/// Static loops shared by every ghost, so stopping one stops it for all of them.
	/// </summary>
	private static SingleLoopSound loopSoundChase = new SingleLoopSound(MidGame.GHOST_IDLE_MOVE);
	private static SingleLoopSound loopSoundFrightened = new SingleLoopSound(MidGame.GHOST_CRYING);
	private static SingleLoopSound loopSoundHome = new SingleLoopSound(MidGame.GHOST_GO_HOME_EATEN);

	/// <summary>
	/// Delay for START_HOME, set in START_WAIT from ghostIndex.
	/// </summary>
	private float startHomeTime = 0;

	/// <summary>
	/// Key names written by SaveEditorData and shown in the editor info box; index 0 is the ghost
	/// type.
	/// </summary>
	private static string[] editorNames = new string[] { "Ghost Type" };

	/// <summary>
	/// Limits OtherPillbugHit to one reaction per 500 ms.
	/// </summary>
	DelayTimer pillbugHitTimer = new DelayTimer(500);
	/// <summary>
	/// Interval between bubbles while CLEANING.
	/// </summary>
	DelayTimer showerBubbleTimer = new DelayTimer(200);


	private float bobTime = 0;
	/// <summary>
	/// defaultWaitTime is the GO_HOME refresh period when there is no shower, and also the
	/// OUTSIDE_WAIT delay. longWaitTime is the GO_HOME check period when there is a shower.
	/// showerTime is how long CLEANING lasts.
	/// </summary>
	float defaultWaitTime = 1000;
	float longWaitTime = 5000;
	float showerTime = 12000;

	/// <summary>
	/// Update fills bobY and bobArmY with sine values in -1..1. DrawGhost lifts the body by bobY *
	/// 3 px and the arms by bobArmY * 1.5 px.
	/// </summary>
	float bobY = 15;
	float bobArmY = 15;
	float bobYMod = 3;
	float bobArmYMod = 1.5f;

	/// <summary>
	/// Toggles flashOn every 200 ms while FRIGHTENED. Draw shows the flash only in the last quarter
	/// of that state.
	/// </summary>
	DelayTimer flashTimer = new DelayTimer(200);
	bool flashOn = false;
	/// <summary>
	/// Set on entering ON_FIRE or FRIGHTENED. Cleared on leaving FRIGHTENED and on entering
	/// START_HOME or CLEANING.
	/// </summary>
	bool isBarfedOn = false;

	/// <summary>
	/// Number of slots in each pool; LaunchObj returns null once all of them are live.
	/// </summary>
	public const int objMax = 50;
	/// <summary>
	/// Points at whichever pool was chosen last. StaticLoad leaves it on the editor pool, LaunchObj
	/// re-points it, and NearbyGhost and the IDLE case scan it.
	/// </summary>
	private static PillBugPCGhost[] objList;
	private static PillBugPCGhost[] objListGame;
	private static PillBugPCGhost[] objListEditor;

	/// <summary>
	/// Ghost type 0-3, taken from level data or the editor. It picks the animation block (index *
	/// 10) and the targeting rule.
	/// </summary>
	private int ghostIndex;
	/// <summary>
	/// Found once in START_WAIT for ghostIndex 2; PickNewTarget mirrors that ghost's aim point
	/// about it.
	/// </summary>
	private PillBugPCGhost nearbyRedGhost;
	/// <summary>
	/// The shower the ghost heads to after being eaten. Set in START_WAIT and GO_HOME; cleared by
	/// Launch and SetDeleted.
	/// </summary>
	private ShowerFountainBlock closestShower;

	private float decelMag = 0.0005f;
	/// <summary>
	/// Scratch vector reused by PlayerTestAll and HitWallBounce.
	/// </summary>
	private Vec2 pushVec = new Vec2();
	/// <summary>
	/// Unit vector of the current grid direction. Moving states multiply it by a speed, and
	/// aimAngle is derived from it.
	/// </summary>
	private Vec2 aimDir = new Vec2();

	/// <summary>
	/// Select which lines pillBugDebugger prints.
	/// </summary>
	private bool DebugState = true;
	private bool DebugSubState;
	private bool DebugAnims = true;
	private bool DebugOther = true;

	/// <summary>
	/// Sets the collision size and sound ranges. Animations are built later by LoadContent, which
	/// StaticLoad calls right after construction.
	/// </summary>
	public PillBugPCGhost() : base()
	{
		classType = PigGameObj.CLASS_PILL_BUG_PC_GHOST;


		// soundMaxDist is assigned again below, so the value that holds is 500.
		soundMaxDist = 1000;

		anims = new SpriteAnim[ANIMS_MAX];
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		cellWidth = 48;
		cellHeight = 48;
		hitWidthHalf = 24;
		hitHeightHalf = 24;

		hitWidthSquared = hitWidthHalf * hitWidthHalf;

		worldType = WORLD_ARCADE;
		flySpeed = flySpeedRegular;

		collIgnoreFlags = 0;

		soundMaxDist = 500;
		soundFullVolume = 50;
		soundFullVolumeMod = 1;
		drawOffsetY = 32;

		canJump = false;
	}


	private void SetOtherState(int newState)
	{
		otherState = newState;
	}

	/// <summary>
	/// Stops the three shared loops. Because they are static, this silences all ghosts, not only
	/// this one.
	/// </summary>
	public override void onPause()
	{
		loopSoundChase.StopSound();
		loopSoundFrightened.StopSound();
		loopSoundHome.StopSound();
	}

	/// <summary>
	/// Each ghost reports itself to the loops that match its state, and CHASE and SCATTER share the
	/// chase loop. A ghost that is both in GO_HOME and in the eaten look feeds the home loop once.
	/// While gameplay is not running, only the chase loop is stopped.
	/// </summary>
	private void UpdateSound()
	{
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			if (this.currentState == STATE_CHASE)
			{
				loopSoundChase.UpdateClosestVolume(this);
			}
			else if (this.currentState == STATE_SCATTER)
			{
				loopSoundChase.UpdateClosestVolume(this);
			}

			if (this.currentState == STATE_GO_HOME || this.animGroup == ANIM_GROUP_EATEN)
			{
				loopSoundHome.UpdateClosestVolume(this);
			}

			if (this.currentState == STATE_FRIGHTENED)
			{
				loopSoundFrightened.UpdateClosestVolume(this);
			}
		}
		else
		{
			loopSoundChase.StopSound();
		}
	}

	/// <summary>
	/// Advances the three shared loops. The per-ghost UpdateSound calls only feed them volumes.
	/// </summary>
	public static void UpdateSounds()
	{
		loopSoundChase.Update();
		loopSoundFrightened.Update();
		loopSoundHome.Update();
	}

	/// <summary>
	/// Applies otherState only from waiting, chasing, scattering or idle. Ghosts that are on fire,
	/// frightened, eaten or heading home keep their state.
	/// </summary>
	private void CheckOtherState()
	{
		if (this.currentState == STATE_OUTSIDE_WAIT || this.currentState == STATE_CHASE || this.currentState == STATE_SCATTER || this.currentState == STATE_IDLE)
		{
			this.SetState(otherState);
		}
	}

	/// <summary>
	/// Starts one grid step. It picks the closest player, stops the ghost, points aimDir, refreshes
	/// the look and sets lt to one blockSizeDouble beyond the grid-snapped position. Update then
	/// moves along aimDir until pos passes lt. For a direction outside the four cases, only the
	/// timer and subStateMoveDir change, and aimAngle is recomputed from the old aimDir.
	/// </summary>
	public void SetSubStateMove(int newState)
	{
		this.subStateMoveTimer = 0;
		this.subStateMoveDir = newState;

		switch (this.subStateMoveDir)
		{
			case PillBugPCGhost.STATE_RIGHT:
				this.targetPlayer = MidGame.ClosestCurrentPlayer(this.pos);
				this.currSpeed = 0;
				this.vel.set(0);
				this.aimDir.set(1, 0);
				PlayAnimByGroup(this.animGroup, playSpeed);

				// A ghost on fire keeps its current scale, so its facing does not flip while on
				// fire.
				if (this.currentState != PigGameObj.STATE_ON_FIRE)
				{
					this.Scale(defaultScale);
				}
				this.targetOrthoPos.set(0, FloatSnapToGrid(pos.y));

				// End of the step: snapped x plus blockSizeDouble, on the snapped row. Update
				// compares pos.x with it to know the step is done.
				lt.set(FloatSnapToGrid(pos.x) + PigGameObj.blockSizeDouble, FloatSnapToGrid(pos.y));
				break;
			case PillBugPCGhost.STATE_LEFT:
				this.targetPlayer = MidGame.ClosestCurrentPlayer(this.pos);
				this.currSpeed = 0;
				this.vel.set(0);
				this.aimDir.set(-1, 0);
				PlayAnimByGroup(this.animGroup, playSpeed);

				if (this.currentState != PigGameObj.STATE_ON_FIRE)
				{
					// A negative x scale mirrors the sprite so it faces left.
					this.Scale(-defaultScale, defaultScale);
				}
				this.targetOrthoPos.set(0, FloatSnapToGrid(pos.y));
				lt.set(FloatSnapToGrid(pos.x) - PigGameObj.blockSizeDouble, FloatSnapToGrid(pos.y));
				break;
			case PillBugPCGhost.STATE_UP:
				this.targetPlayer = MidGame.ClosestCurrentPlayer(this.pos);

				this.currSpeed = 0;
				this.vel.set(0);
				this.aimDir.set(0, -1);
				PlayAnimByGroup(this.animGroup, playSpeed);

				this.targetOrthoPos.set(FloatSnapToGrid(pos.x), 0);
				lt.set(FloatSnapToGrid(pos.x), FloatSnapToGrid(pos.y) - PigGameObj.blockSizeDouble);
				break;
			case PillBugPCGhost.STATE_DOWN:
				this.targetPlayer = MidGame.ClosestCurrentPlayer(this.pos);

				this.currSpeed = 0;
				this.vel.set(0);
				this.aimDir.set(0, 1);
				PlayAnimByGroup(this.animGroup, playSpeed);

				this.targetOrthoPos.set(FloatSnapToGrid(pos.x), 0);
				lt.set(FloatSnapToGrid(pos.x), FloatSnapToGrid(pos.y) + PigGameObj.blockSizeDouble);
				break;

		}

		// 57.29578 converts radians to degrees. aimAngle feeds the wall probe, the reverse test in
		// PickIntermediateTarget and the eye rotation.
		this.aimAngle = 57.29578f * MathHelp.VectorToAng(this.aimDir);
	}


	/// <summary>
	/// Runs entry work only when the state really changes, so passing the current state does
	/// nothing; Update sets currentState to 0 first when it needs GO_HOME run again. Most states
	/// pick a goal with PickNewTarget and then the next step with PickIntermediateTarget. They pass
	/// true where the ghost may reverse.
	/// </summary>
	public override void SetState(int newState)
	{
		if (this.currentState != newState)
		{
			// isBarfedOn is cleared on leaving FRIGHTENED, before base.SetState changes
			// currentState.
			if (this.currentState == STATE_FRIGHTENED)
			{
				this.isBarfedOn = false;
			}

			base.SetState(newState);

			PigGameObj tempPigObj;


			switch (this.currentState)
			{
				case STATE_CHASE:
					this.animGroup = ANIM_GROUP_HUNT;
					this.PickNewTarget();
					this.PickIntermediateTarget(false);
					break;
				// SCATTER keeps the current animGroup, so an eaten ghost stays in the eaten look
				// while it scatters.
				case STATE_SCATTER:
					this.PickNewTarget();
					this.PickIntermediateTarget(false);
					break;
				// PickNewTarget runs before the shower search below. This first goal therefore
				// uses the closestShower already stored, from START_WAIT or an earlier GO_HOME.
				case PillBugPCGhost.STATE_GO_HOME:
					this.PickNewTarget();
					this.PickIntermediateTarget(true);

					// Finds the nearest shower within 99999 px. Its distance is stored so Update
					// can later test whether the ghost has halved it.
					tempPigObj = MidGame.CurrentLevel().CircleHitClosestWallObjs(this.pos,
																			 99999,
																			 this.collHitFlags,
																			 -1,
																			 -1,
																			 PigGameObj.CLASS_SHOWER,
																			 -1);

					if (tempPigObj != null)
					{
						this.closestShower = (ShowerFountainBlock)tempPigObj;
						this.oldShowerDist = this.closestShower.pos.distance(this.pos);

					}
					else
					{
						this.closestShower = null;
					}


					break;
				case PillBugPCGhost.STATE_EATEN:
					// Direction 0 stops step re-planning in Update and WallHitStateCheck, unless
					// one of the four direction constants is itself 0.
					SetSubStateMove(0);
					this.animGroup = ANIM_GROUP_EATEN;
					this.PlayAnimByGroup(this.animGroup, this.playSpeed);

					PigGameObj.PlaySound(MidGame.GHOST_GETTING_EATEN);

					// The stat event counts only in single-player outside the editor.
					if (MidGame.staticMidGame.SinglePlayerNotEditor())
					{
						EventsManager.TriggerStatEvent(EventName.AllGhostsEaten, 1); //v0.7
					}
					break;
				// ON_FIRE stops the ghost, shows the barf look and picks a goal away from the
				// closest player. The sound plays only when the ghost is on screen.
				case STATE_ON_FIRE:
					this.isBarfedOn = true;
					this.animGroup = ANIM_GROUP_BARF;
					this.currSpeed = 0;
					this.vel.set(0);
					this.PlayAnimByGroup(this.animGroup, this.playSpeed);
					if (this.OnScreen())
					{
						PigGameObj.PlaySound(MidGame.GHOST_BARFED_ON);
					}

					this.PickNewTarget();
					this.PickIntermediateTarget(true);

					break;
				case STATE_FRIGHTENED:
					// FRIGHTENED also sets isBarfedOn. Until the ghost leaves this state, a player
					// touching it eats it.
					this.isBarfedOn = true;
					this.animGroup = ANIM_GROUP_CAN_BE_EATEN;
					this.PlayAnimByGroup(this.animGroup, this.playSpeed);
					this.PickNewTarget();
					this.PickIntermediateTarget(true);

					break;
				// START_HOME shows the cleaning look and clears isBarfedOn until Update moves the
				// ghost on after startHomeTime.
				case PillBugPCGhost.STATE_START_HOME:
					SetSubStateMove(0);
					this.isBarfedOn = false;
					this.animGroup = ANIM_GROUP_CLEANING;
					this.PlayAnimByGroup(this.animGroup, this.playSpeed);
					break;
				// Entered through SetClean. Update then pulls the ghost into closestShower for
				// showerTime.
				case STATE_CLEANING:
					SetSubStateMove(0);
					this.isBarfedOn = false;

					this.animGroup = ANIM_GROUP_CLEANING;
					this.PlayAnimByGroup(this.animGroup, this.playSpeed);
					if (this.OnScreen())
					{
						PigGameObj.PlaySound(MidGame.GHOST_CLEANING);
					}
					break;
				case STATE_IDLE:
					this.PickNewTarget();
					this.PickIntermediateTarget(true);
					break;
				// State 207 only zeroes velocity.
				case 207:
					this.vel.set(0);
					break;
			}


		}
	}

	/// <summary>
	/// Loads the shared sheet once and builds both 50-slot pools once. On every call it then marks
	/// each slot in both pools deleted, which resets any live ghosts. objList is left pointing at
	/// the editor pool.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		}


		if (objListGame == null)
		{

			objListGame = new PillBugPCGhost[objMax];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new PillBugPCGhost();
				objListGame[i].LoadContent();
			}

			objListEditor = new PillBugPCGhost[objMax];
			for (int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i] = new PillBugPCGhost();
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

	/// <summary>
	/// Builds this instance's animations from the shared sheet. cellWidth and cellHeight are read
	/// as each SpriteAnim is built, so all 48x48 animations come first, then the 16x16 eyeball and
	/// the 32x16 shadow; the object is left with a 32x16 cell. It also creates the probe end points
	/// that PickIntermediateTarget writes into, so it must run before any planning.
	/// </summary>
	public override void LoadContent()
	{
		for (int i = 0; i < this.pathTargetPos.Length; i++)
		{
			this.pathTargetPos[i] = new Vec2(0f);
		}

		int animSize = 48;
		int tempStartX = 48 * 34;
		int tempStartY = 48 * 19;


		int newAnimIndex = 0;


		this.cellWidth = 48;
		this.cellHeight = 48;

		// Shared looks start at column 34, row 19, in 48 px cells. Each arms frame sits one cell
		// below its body frame.
		tempStartX = 48 * 34;
		tempStartY = 48 * 19;

		newAnimIndex = 0 + ANIMS_EATEN;

		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex],
			newAnimIndex,
			true,
			spriteSheet,
			this.cellWidth,
			this.cellHeight,
			0,
			new Point(tempStartX, tempStartY),
			1,
			animTimePerFrame);


		tempStartY += animSize;

		newAnimIndex = 0 + ANIMS_ARMS_EATEN;

		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex],
			newAnimIndex,
			true,
			spriteSheet,
			this.cellWidth,
			this.cellHeight,
			0,
			new Point(tempStartX, tempStartY),
			1,
			animTimePerFrame);
		tempStartX += animSize;
		tempStartY -= animSize;


		// Can-be-eaten uses 2 frames at column 38. Cleaning comes two cells to the right, at
		// column 40.
		tempStartX = 48 * 38;
		tempStartY = 48 * 19;

		newAnimIndex = 0 + ANIMS_CAN_BE_EATEN;

		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex],
			newAnimIndex,
			true,
			spriteSheet,
			this.cellWidth,
			this.cellHeight,
			0,
			new Point(tempStartX, tempStartY),
			2,
			animTimePerFrame);


		tempStartY += animSize; 
		newAnimIndex = 0 + ANIMS_ARMS_CAN_BE_EATEN;
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex],
			newAnimIndex,
			true,
			spriteSheet,
			this.cellWidth,
			this.cellHeight,
			0,
			new Point(tempStartX, tempStartY),
			2,
			animTimePerFrame);

		tempStartY -= animSize;
		tempStartX += animSize * 2;


		newAnimIndex = 0 + ANIMS_CLEANING;

		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex],
			newAnimIndex,
			true,
			spriteSheet,
			this.cellWidth,
			this.cellHeight,
			0,
			new Point(tempStartX, tempStartY),
			1,
			animTimePerFrame);

		tempStartY += animSize;

		newAnimIndex = 0 + ANIMS_ARMS_CLEANING;

		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex],
			newAnimIndex,
			true,
			spriteSheet,
			this.cellWidth,
			this.cellHeight,
			0,
			new Point(tempStartX, tempStartY),
			1,
			animTimePerFrame);
		tempStartX += animSize;
		tempStartY -= animSize;


		// Each ghost takes three columns: a 1-frame hunt body at (x, y) and a 2-frame barf body at
		// (x+48, y), each with its arms one cell below; x then advances 96 more. Red starts at
		// column 35, row 19, and pink at column 32, row 21. Blue and orange reset only y and keep
		// the x left by the previous ghost, so blue starts at column 35 and orange at column 38 of
		// row 21.
		for (int ghostNum = 0; ghostNum < 4; ghostNum++)
		{
			if (ghostNum == RED_GHOST)
			{
				tempStartX = 48 * 35;
				tempStartY = 48 * 19;
			}
			else if (ghostNum == PINK_GHOST)
			{
				tempStartX = 48 * 32;
				tempStartY = 48 * 21;
			}
			else
			{
				tempStartY = 48 * 21;
			}


			// Slots follow the ten-per-ghost layout: hunt 1 + 10k, arms 6 + 10k, barf 2 + 10k,
			// arms barf 7 + 10k. For orange (k = 3) that gives 31, 36, 32 and 37.
			int multBy10 = (ghostNum * 10);
			newAnimIndex = 1 + multBy10;

			anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex],
				newAnimIndex,
				true,
				spriteSheet,
				this.cellWidth,
				this.cellHeight,
				0,
				new Point(tempStartX, tempStartY),
				1,
				animTimePerFrame);


			tempStartY += animSize;

			newAnimIndex = 6 + multBy10;

			anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex],
				newAnimIndex,
				true,
				spriteSheet,
				this.cellWidth,
				this.cellHeight,
				0,
				new Point(tempStartX, tempStartY),
				1,
				animTimePerFrame);
			tempStartX += animSize;
			tempStartY -= animSize;


			newAnimIndex = 2 + multBy10;

			anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex],
				newAnimIndex,
				true,
				spriteSheet,
				this.cellWidth,
				this.cellHeight,
				0,
				new Point(tempStartX, tempStartY),
				2,
				animTimePerFrame);


			tempStartY += animSize;



			newAnimIndex = 7 + multBy10;
			anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex],
				newAnimIndex,
				true,
				spriteSheet,
				this.cellWidth,
				this.cellHeight,
				0,
				new Point(tempStartX, tempStartY),
				2,
				animTimePerFrame);


			tempStartY -= animSize;
			tempStartX += animSize * 2;

		}

		// ANIMS_SHADOW + 1 is ANIMS_BODY_SHELL (42), still cut at 48x48; beingEatenBodyAnim plays
		// it below.
		newAnimIndex = ANIMS_SHADOW + 1;

		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex],
				newAnimIndex,
				true,
				spriteSheet,
				cellWidth,
				cellHeight,
				0,
				new Point(2000, 864),
				1,
				animTimePerFrame);


		this.cellWidth = 16;
		this.cellHeight = 16;
		//16x16
		newAnimIndex = ANIMS_EYEBALL;

		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex],
				newAnimIndex,
				true,
				spriteSheet,
				this.cellWidth,
				this.cellHeight,
				0,
				new Point(1920, 896),
				1,
				animTimePerFrame);
		// Eyeball and shadow are played as external anims so Draw can render them alongside the
		// body.
		this.eyeballAnim = PlayAnimExternal(newAnimIndex, this.playSpeed);

		this.cellWidth = 32;
		this.cellHeight = 16;
		//32x16
		newAnimIndex = ANIMS_SHADOW;

		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex],
				newAnimIndex,
				true,
				spriteSheet,
				this.cellWidth,
				this.cellHeight,
				0,
				new Point(1936, 896),
				1,
				animTimePerFrame);
		this.shadowAnim = PlayAnimExternal(newAnimIndex, this.playSpeed);



		// Starts on red's hunt body and arms until PlayAnimByGroup picks this ghost's own.
		PlayAnim(1, this.playSpeed);

		this.armsAnim = PlayAnimExternal(6, this.playSpeed);

		this.beingEatenBodyAnim = PlayAnimExternal(42, this.playSpeed);

		// Launch overwrites this position with the spawn point.
		this.pos.x = 600;
		this.pos.y = 600;

		Scale(defaultScale);
		origin.set(0.5f);
	}

	/// <summary>
	/// Swaps the body and arm animations for a look. Hunt and barf are per ghost, offset by
	/// ghostIndex * 10; pink's hunt is 11 and its arms 16. Can-be-eaten, cleaning and eaten are
	/// shared by all ghosts. An unknown group changes nothing.
	/// </summary>
	public void PlayAnimByGroup(int checkGroup, float playSpeed)
	{

		int multBy10 = ghostIndex * 10; //0 red 1 pink

		switch (checkGroup)
		{
			case ANIM_GROUP_HUNT:
				PlayAnim(1 + multBy10, playSpeed);
				this.armsAnim = PlayAnimExternal(6 + multBy10, playSpeed);
				break;

			case ANIM_GROUP_CAN_BE_EATEN:
				PlayAnim(ANIMS_CAN_BE_EATEN, playSpeed);
				this.armsAnim = PlayAnimExternal(ANIMS_ARMS_CAN_BE_EATEN, playSpeed);
				break;
			case ANIM_GROUP_BARF:
				PlayAnim(2 + multBy10, playSpeed);
				this.armsAnim = PlayAnimExternal(7 + multBy10, playSpeed);
				break;
			case ANIM_GROUP_CLEANING:
				PlayAnim(ANIMS_CLEANING, playSpeed);
				this.armsAnim = PlayAnimExternal(ANIMS_ARMS_CLEANING, playSpeed);
				break;
			case ANIM_GROUP_EATEN:
				PlayAnim(ANIMS_EATEN, playSpeed);
				this.armsAnim = PlayAnimExternal(ANIMS_ARMS_EATEN, playSpeed);
				break;
		}
	}

	/// <summary>
	/// Takes the first deleted slot in the pool for the current mode that the level also accepts. A
	/// slot the level refuses is skipped and the scan goes on. Returns null when no slot is found.
	/// </summary>
	public static PillBugPCGhost LaunchObj(Vec2 newSpawnPos)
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
			if (objList[i].Deleted())
			{
				if (MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
				{
					objList[i].Launch(newSpawnPos);
					return objList[i];
				}
			}
		}
		return null;
	}


	/// <summary>
	/// Level-load version. It always uses the game pool and reads the saved fields, ghostIndex
	/// included, before Launch, so the spawn point is the position read from the data.
	/// </summary>
	public static PillBugPCGhost LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		objList = objListGame;

		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted())
			{
				if (MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
				{
					objList[i].LoadLevelData(scanner, verbose);
					objList[i].Launch(objList[i].pos);
					return objList[i];
				}
			}
		}
		return null;
	}


	/// <summary>
	/// Resets a pooled ghost for a new life at newPos. kh and lastSpawnPos start at the spawn
	/// point, so the first stuck-inside check has a position to fall back to. It ends in
	/// START_WAIT, which Update resolves on the next frame into CHASE or START_HOME, with CHASE
	/// queued in otherState.
	/// </summary>
	public void Launch(Vec2 newPos)
	{
		this.Spawn();

		this.partType = -1;

		this.pos.set(newPos);
		this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();

		this.stuckInsideSameCount = 0;
		this.hadPlayerCollision = false;

		this.animGroup = ANIM_GROUP_HUNT;
		this.isBarfedOn = false;
		this.lastHitPillBug = null;
		this.closestShower = null;


		this.CollOn(true);

		this.vel.set(0f);
		this.aimDir.set(1, 0);

		this.kh.set(this.pos);
		this.lastSpawnPos.set(this.pos); //v0.8
		this.oldVel.set(this.vel);

		// START_WAIT later overwrites otherState with SCATTER.
		SetState(PillBugPCGhost.STATE_START_WAIT);
		this.SetOtherState(STATE_CHASE);
	}

	/// <summary>
	/// Builds an animation with explicit row and column ends, then stores its shared data back into
	/// spriteAnimShared.
	/// </summary>
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex],
			newAnimIndex,
			newLooping,
			spriteSheet,
			cellWidth,
			cellHeight,
			0,
			rowEnd,
			columnEnd,
			startFrame,
			frames,
			animTimePerFrame);

		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	/// <summary>
	/// Only a frightened or cleaning ghost that is not already in the eaten look can be eaten. The
	/// eater is kept in targetPlayer so Draw can slide the shell toward its pig head. Returns false
	/// in every case.
	/// </summary>
	public override bool EatenByPig(Player newEaterPlayer)
	{
		if (this.animGroup != ANIM_GROUP_EATEN)
		{
			if (this.currentState == STATE_FRIGHTENED || this.currentState == STATE_CLEANING)
			{
				this.targetPlayer = newEaterPlayer;
				SetState(STATE_EATEN);
			}
		}

		return false;
	}

	/// <summary>
	/// Ignores all damage.
	/// </summary>
	public override bool DamageHit(DamageInfo damageInfo)
	{
		return false;
	}

	/// <summary>
	/// For each live, colliding player, a circle test on the two half widths decides contact. The
	/// push normal points from the ghost toward the player, sized between one and two times
	/// wallHitSpeedBounce. The ghost's state then decides: eaten-look ghosts ignore the player, and
	/// ghosts on fire, cleaning or starting home only push. Chasing or scattering ghosts try to
	/// damage the player and go IDLE when the hit lands, and frightened ghosts get eaten.
	/// </summary>
	public override void PlayerTestAll(Player[] playerList, int playerListCurr)
	{
		for (int i = 0; i < playerListCurr; i++)
		{
			Player player = playerList[i];

			if (player != null)
			{
				if (player.CollOn() && CanCheckPlayerColl(player) && !player.Deleted())
				{
					CollHelp.finalCollHit.Reset();
					this.pushVec.set(0f);
					this.normalVec.set(0f);
					int hitCount = 0;

					PigGameObj.scrapVec1.set(this.pos);
					PigGameObj.scrapVec1.subtract(player.pos);
					// Example: ghost at (0, 0), player at (30, 0), both half widths 24. Since 30 <
					// 48 they touch, and the offset (-30, 0) becomes (-48, 0).
					float maxLen = hitWidthHalf + player.hitWidthHalf;
					if (PigGameObj.scrapVec1.length() < maxLen)
					{
						// Centres that overlap exactly give no direction, so no contact is
						// counted.
						if (!PigGameObj.scrapVec1.isZero())
						{
							PigGameObj.scrapVec1.normalize();
							PigGameObj.scrapVec1.multiply(maxLen);
							this.normalVec.add(PigGameObj.scrapVec1);
							PigGameObj.scrapVec1.add(player.pos);
							hitCount += 1;
							this.pushVec.add(PigGameObj.scrapVec1);
						}


					}
					// hitCount is at most 1 here, so the averaging leaves both vectors unchanged.
					if (hitCount > 0)
					{
						this.pushVec.multiply(1.0f / hitCount);
						this.normalVec.multiply(1.0f / hitCount);

						if (!this.normalVec.isZero())
						{
							this.normalVec.normalize();
							// Negating flips the player-to-ghost offset. In the example the player
							// is pushed toward +x, away from the ghost.
							this.normalVec.multiply(-(this.wallHitSpeedBounce + ((float)CalnoLioBase.Rand.NextDouble()) * this.wallHitSpeedBounce));


							DamageInfo.staticDamage.Clear();
							DamageInfo.staticDamage.instigator = this;
							DamageInfo.staticDamage.attackDir.set(this.normalVec);
							DamageInfo.staticDamage.damageAmount = 1;
							DamageInfo.staticDamage.damageType = DamageInfo.DAMAGE_TYPE_NORMAL;

							if (this.animGroup == ANIM_GROUP_EATEN)
							{
								continue;
							}
							else if (this.currentState == STATE_ON_FIRE || this.currentState == STATE_CLEANING || this.currentState == STATE_START_HOME)
							{
								player.AddExternalVelocity(this.normalVec); //v0.8 was 0.15
							}
							else
							{
								if (this.currentState == STATE_CHASE || this.currentState == STATE_SCATTER)
								{
									// A hit that lands sends the ghost to IDLE, which after
									// playerHitTime moves all ghosts to SCATTER.
									if (player.DamageHit(DamageInfo.staticDamage))
									{
										this.SetState(STATE_IDLE);
										continue;
									}
								}

								// A player touching a frightened ghost eats it, and the player's
								// eating chain is reset.
								if (this.currentState == STATE_FRIGHTENED || this.isBarfedOn)
								{
									this.SetState(STATE_EATEN);

									player.ResetChainEat();
									continue;
								}

								player.AddExternalVelocity(this.normalVec); //v0.8 was 0.15
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Bumping another pill bug re-plans the grid step at most once per 500 ms. Exactly coincident
	/// positions are ignored.
	/// </summary>
	public override void OtherPillbugHit(PillBugBase otherPillbug)
	{
		if (this.pillbugHitTimer.isReady())
		{
			this.lastHitPillBug = otherPillbug;
			PigGameObj.scrapVec1.set(this.pos);
			PigGameObj.scrapVec1.subtract(otherPillbug.pos);

			if (!PigGameObj.scrapVec1.isZero())
			{
				this.WallHitStateCheck();

				this.pillbugHitTimer.reset();
				PigGameObj.scrapVec1.set(this.pos);
				PigGameObj.scrapVec1.add(otherPillbug.pos);
				PigGameObj.scrapVec1.multiply(0.5f);
			}
		}
	}

	/// <summary>
	/// Casts a probe from kh, the position at the start of the frame, to blockSize px ahead of pos
	/// along aimAngle, so this frame's movement is covered. Just-collide objects only get
	/// HitWallReaction. Solid hits also bounce, except that starting inside an inverted null object
	/// adds it to the ignore list instead. With no hit, a ghost with the water-ball flag also runs
	/// the level's ball wall test.
	/// </summary>
	public override void WallTestAll(PigGameObj[] wallList, int wallListCurr)
	{
		PigGameObj.lineStartPos.set(this.kh);

		PigGameObj.lineEndPos.set(blockSize, 0);

		// 0.017453292 converts degrees to radians.
		MathHelp.RotateVector(PigGameObj.lineEndPos, 0.017453292f * aimAngle);

		PigGameObj.lineEndPos.add(this.pos);


		PigGameObj collObj = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos,
													 PigGameObj.lineEndPos,
													 this.collHitFlags,
													 this.collIgnoreFlags,
													 PigGameObj.IGNORE_FLAGS_WALL_INVERTED,
													 PigGameObj.CLASS_NULL_WALL_INVERTED,
													 -1);
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1, 0.3f, 0.3f);

		if (collObj != null)
		{
			if ((collObj.collFlags & PigGameObj.COLL_FLAG_JUST_COLLIDE) != 0)
			{
				this.HitWallReaction(collObj);
			}
			else
			{
				if (CollHelp.resultCollHit.startInside)
				{
					PigGameObj insideObj = (PigGameObj)CollHelp.resultCollHit.gameObj;
					if (insideObj.classType == PigGameObj.CLASS_NULL_INVERTED)
					{
						AddToIgnoreList(insideObj);

						return; //v0.8
					}
				}

				//hit wall move along it as close as possible
				this.HitWallReaction(collObj);
				this.HitWallBounce(CollHelp.finalCollHit);
				return;
			}
		}



		//No wall collision if flag is off
		if ((collFlags & PigGameObj.COLL_FLAG_WATER_BALL) != 0)
		{
			MidGame.CurrentLevel().BallObjHitWallObjs(this, PigGameObj.lineStartPos, PigGameObj.lineEndPos, true); //v0.8
		}

	}

	/// <summary>
	/// Re-plans the step only while subStateMoveDir is one of the four grid directions.
	/// </summary>
	private void WallHitStateCheck()
	{
		if (this.subStateMoveDir == STATE_RIGHT
			|| this.subStateMoveDir == STATE_LEFT
			|| this.subStateMoveDir == STATE_UP
			|| this.subStateMoveDir == STATE_DOWN)
		{
			PickIntermediateTarget(false);
		}
	}

	/// <summary>
	/// Showers never bounce the ghost; touching one in the eaten look starts cleaning. Starting
	/// inside a non-null block ends without a bounce, after inverted null blocks are added to the
	/// ignore list. Otherwise a ghost on fire sets balls chewed up and see-saws smoking, and every
	/// block except see-saws, wands and showers bounces it.
	/// </summary>
	private void HitWallReaction(PigGameObj hitBlock)
	{
		if (hitBlock.classType == PigGameObj.CLASS_SHOWER)
		{
			// The shower is read from CollHelp.resultCollHit, the last query's hit, rather than
			// from hitBlock.
			ShowerFountainBlock wallObj = (ShowerFountainBlock)CollHelp.resultCollHit.gameObj;
			if (wallObj != null && this.animGroup == ANIM_GROUP_EATEN)
			{
				this.UseShower(true);
			}
			return;
		}

		if (CollHelp.resultCollHit.startInside && hitBlock.classType != PigGameObj.CLASS_NULL) //v0.8 added null for that walls that dont matter v0.54
		{
			PigGameObj wallObj = (PigGameObj)CollHelp.resultCollHit.gameObj;
			if (wallObj.classType == PigGameObj.CLASS_NULL_INVERTED)
			{
				this.AddToIgnoreList(wallObj);
			}


			return;
		}
		else
		{
			//v0.42 Ball rolling over fire
			if (this.currentState == PigGameObj.STATE_ON_FIRE)
			{
				if (hitBlock.classType == PigGameObj.CLASS_BALL && hitBlock.currentState != PigGameObj.STATE_CHEWED_UP)
				{
					hitBlock.SetState(PigGameObj.STATE_CHEWED_UP);
				}

				if (hitBlock.classType == PigGameObj.CLASS_SEE_SAW && hitBlock.currentState != PigGameObj.STATE_SMOKING)
				{
					hitBlock.SetState(PigGameObj.STATE_SMOKING);
				}
			}

			if (hitBlock.classType != PigGameObj.CLASS_SEE_SAW
				&& hitBlock.classType != PigGameObj.CLASS_WAND
				&& hitBlock.classType != PigGameObj.CLASS_SHOWER)
			{
				this.HitWallBounce(CollHelp.finalCollHit);
			}
		}

	}

	/// <summary>
	/// Allows at most one bounce per frame: hadWallCollision is set here and cleared by Update. A
	/// probe that starts inside a wall snaps the ghost back to kh, but only on the first stuck
	/// frame and only with no player collision. Otherwise pos moves by the gap between the hit
	/// point and the probe end. Either way the grid step is re-planned.
	/// </summary>
	public override void HitWallBounce(CollHit collHit)
	{
		if (!this.hadWallCollision)
		{
			if (CollHelp.finalCollHit.startInside)
			{
				if (this.stuckInsideSameCount == 0 && !this.hadPlayerCollision)
				{
					this.stuckInsideSameCount++;
					this.pos.set(kh);

					this.WallHitStateCheck();
				}
			}
			else
			{
				// Example: a probe end at x = 132 and a hit at x = 120 move pos by -12 px, so the
				// probe end would just reach the wall.
				this.pushVec.set(CollHelp.finalCollHit.pos);
				this.pushVec.subtract(PigGameObj.lineEndPos);
				this.pos.add(this.pushVec);

				this.WallHitStateCheck();
			}



		}
		this.hadWallCollision = true;
	}

	/// <summary>
	/// Touching a player here only calls OutsideDamage, and the method always returns false.
	/// </summary>
	public override bool HitPlayerCheck(Player player)
	{
		player.OutsideDamage();
		return false; //new v0.421 belts
	}

	/// <summary>
	/// Returns the ghost to its pool; STATE_LAUNCH equals STATE_DELETED. Stopping the static loops
	/// affects every ghost.
	/// </summary>
	public override void SetDeleted()
	{
		base.SetDeleted();

		this.closestShower = null;

		this.SetState(STATE_LAUNCH);

		this.nearbyRedGhost = null;
		loopSoundChase.StopSound();
		loopSoundFrightened.StopSound();
		loopSoundHome.StopSound();

	}

	/// <summary>
	/// Covers none of the ghost behaviour states such as CHASE or SCATTER.
	/// </summary>
	public bool IsIdling()
	{
		return this.currentState == 0 
			|| this.currentState == STATE_UP 
			|| this.currentState == STATE_DOWN 
			|| this.currentState == STATE_LEFT 
			|| this.currentState == STATE_RIGHT 
			|| this.currentState == 207 
			|| this.currentState == STATE_IDLE;
	}

	public override bool IsBarfedOn()
	{
		return isBarfedOn;
	}

	/// <summary>
	/// A ghost that is not frightened, eaten, cleaning or starting home catches fire. Repeating
	/// this while ON_FIRE does not restart its timer, because SetState ignores the same state. Barf
	/// also drips unless the ghost is cleaning or starting home.
	/// </summary>
	public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
	{
		if (this.animGroup != ANIM_GROUP_EATEN
			&& currentState != STATE_FRIGHTENED
			&& currentState != STATE_CLEANING
			&& currentState != STATE_START_HOME)
		{
			SetState(STATE_ON_FIRE);
		}
		if (currentState != STATE_CLEANING && currentState != STATE_START_HOME)
		{
			if(this.currentState == STATE_FRIGHTENED)
			{
				// Halving the elapsed time lengthens the frightened period. At 8000 ms it drops to
				// 4000, leaving 6000 ms before frightenedTime.
				this.currentStateTime = this.currentStateTime * 0.5f;
			}

			this.MakeDrippingBarf();
		}



	}

	/// <summary>
	/// Only a ghost in the eaten look can be cleaned. It then enters CLEANING and true is returned.
	/// </summary>
	public override bool SetClean()
	{
		bool cleaned = animGroup == ANIM_GROUP_EATEN;
		if (cleaned)
		{
			SetState(STATE_CLEANING);
		}
		return cleaned;
	}

	/// <summary>
	/// Shower contact for an eaten-look ghost: bubbles if asked, then SetClean's result.
	/// </summary>
	public override bool UseShower(bool makeBubbles)
	{
		if (this.animGroup == ANIM_GROUP_EATEN)
		{
			if (makeBubbles)
			{
				ShowerFountainBlock.DrawBubbles(this.pos, this.isPillBug(), this);
			}

			return this.SetClean();
		}

		return false;
	}

	/// <summary>
	/// Only balls with specialAttribute 1 count as barf. They hit along the reverse of the ball's
	/// velocity.
	/// </summary>
	public override void BallHit(BallObj otherBallObj)
	{
		if (otherBallObj.specialAttribute == 1)
		{
			PigGameObj.scrapVec1.set(otherBallObj.vel);
			PigGameObj.scrapVec1.negate();
			this.BarfedOn(PigGameObj.scrapVec1, this.pos, otherBallObj, null);
		}
	}

	/// <summary>
	/// Sets lt, the long-range goal, from the state and ghostIndex; PickIntermediateTarget then
	/// turns it into one grid step. Does nothing in the editor or while EATEN. Fleeing states aim
	/// 512 px away from the closest player along the player-to-ghost line. GO_HOME aims at the
	/// shower or a random nearby point, SCATTER aims at a level corner, and the remaining states
	/// use the per-ghost chase rule.
	/// </summary>
	private void PickNewTarget()
	{
		if (PigGameBase.editorActive)
		{
			return;
		}

		if (this.currentState == STATE_ON_FIRE || this.currentState == STATE_IDLE)
		{
			this.targetPlayer = MidGame.ClosestCurrentPlayer(this.pos);

			// Example: ghost at (100, 0) and player at (0, 0) give the goal (612, 0). A ghost
			// exactly on the player keeps its old lt.
			PigGameObj.scrapVec1.set(this.pos);
			PigGameObj.scrapVec1.subtract(this.targetPlayer.getTargetingPos());

			if (!PigGameObj.scrapVec1.equalTo(Vec2.ZERO))
			{
				PigGameObj.scrapVec1.normalize();
				PigGameObj.scrapVec1.multiply(512);
				PigGameObj.scrapVec1.add(this.pos);
				this.lt.set(PigGameObj.scrapVec1);
			}
		}
		else if (this.currentState == STATE_FRIGHTENED)
		{
			this.targetPlayer = MidGame.ClosestCurrentPlayer(this.pos);

			PigGameObj.scrapVec1.set(this.pos);
			PigGameObj.scrapVec1.subtract(this.targetPlayer.getTargetingPos());

			if (!PigGameObj.scrapVec1.equalTo(Vec2.ZERO))
			{
				PigGameObj.scrapVec1.normalize();
				PigGameObj.scrapVec1.multiply(512);
				PigGameObj.scrapVec1.add(this.pos);
				this.lt.set(PigGameObj.scrapVec1);
			}
		}
		else if (this.currentState == PillBugPCGhost.STATE_GO_HOME)
		{
			if (this.closestShower != null)
			{
				this.lt.set(this.closestShower.pos);
			}
			else
			{
				PigGameObj.scrapVec1.set(0);
				// With no shower the goal is a random point near the ghost, built by
				// MathHelp.RandVector2 with 256. Update refreshes it every defaultWaitTime.
				MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 256);
				PigGameObj.scrapVec1.add(pos);
				this.lt.set(PigGameObj.scrapVec1);
			}
		}
		else if (this.currentState == PillBugPCGhost.STATE_SCATTER)
		{
			LevelObj tempLevel = MidGame.CurrentLevel();
			this.targetPlayer = null;
			// Red and pink share the levelExtentsMin corner, blue takes levelExtentsMax, and
			// orange takes the min-x, max-y corner. targetPlayer is cleared.
			if (this.ghostIndex == 0)//red
			{
				this.lt.set(tempLevel.levelExtentsMin.x, tempLevel.levelExtentsMin.y);
			}
			if (this.ghostIndex == 1)//pink
			{
				this.lt.set(tempLevel.levelExtentsMin.x, tempLevel.levelExtentsMin.y);
			}
			if (this.ghostIndex == 2)//blue //bottom right corner
			{
				this.lt.set(tempLevel.levelExtentsMax.x, tempLevel.levelExtentsMax.y);
			}
			if (this.ghostIndex == 3)//orange
			{
				this.lt.set(tempLevel.levelExtentsMin.x, tempLevel.levelExtentsMax.y);
			}


		}
		else if (this.currentState != PillBugPCGhost.STATE_EATEN)
		{
			this.targetPlayer = MidGame.ClosestCurrentPlayer(this.pos);

			// Red aims straight at the player's targeting point.
			if (this.ghostIndex == 0)
			{
				this.lt.set(this.targetPlayer.getTargetingPos());
			}
			else if (this.ghostIndex == 1)
			{
				// Pink aims four blockSizeDouble ahead along the player's angle, snapped to the
				// grid and shifted one blockSizeDouble in +y.
				PigGameObj.scrapVec1.set(4 * PigGameObj.blockSizeDouble, 0);
				MathHelp.RotateVector(PigGameObj.scrapVec1, 0.017453292f * this.targetPlayer.angle);
				PigGameObj.scrapVec1.add(this.targetPlayer.getTargetingPos());

				this.lt.set(FloatSnapToGrid(PigGameObj.scrapVec1.x), FloatSnapToGrid(PigGameObj.scrapVec1.y) + PigGameObj.blockSizeDouble);
			}
			else if (this.ghostIndex == 2)
			{
				this.targetPlayer = MidGame.ClosestCurrentPlayer(this.pos);

				if (this.nearbyRedGhost != null)
				{
					// Blue first takes the point two blockSizeDouble ahead along the player's
					// angle.
					PigGameObj.scrapVec1.set(2 * PigGameObj.blockSizeDouble, 0);
					MathHelp.RotateVector(PigGameObj.scrapVec1, 0.017453292f * this.targetPlayer.angle);
					PigGameObj.scrapVec1.add(this.targetPlayer.getTargetingPos());

					// The mirror is taken from the look-ahead point just computed. The result is
					// red ghost pos + 2 * (point - red pos). For example, red at (0,0) with the
					// point at (64,0) gives (128,0).
					PigGameObj.scrapVec2.set(this.nearbyRedGhost.pos);
					PigGameObj.scrapVec1.subtract(PigGameObj.scrapVec2);
					float amountToDest = PigGameObj.scrapVec1.length();
					PigGameObj.scrapVec1.normalize();
					PigGameObj.scrapVec1.multiply(amountToDest * 2);
					PigGameObj.scrapVec1.add(this.nearbyRedGhost.pos);

					this.lt.set(FloatSnapToGrid(PigGameObj.scrapVec1.x), FloatSnapToGrid(PigGameObj.scrapVec1.y) + PigGameObj.blockSizeDouble);
				}
				else
				{
					// With no red ghost found, blue chases the player directly.
					this.lt.set(this.targetPlayer.getTargetingPos());
				}
			}
			else if (this.ghostIndex == 3)
			{
				//farther than 8 tiles chase the player, otherwise go to the bottom left
				float distToPlayer = Vec2.distance(this.pos, this.targetPlayer.getTargetingPos());
				// A distance of exactly 8 * blockSizeDouble counts as near.
				if (distToPlayer > 8 * PigGameObj.blockSizeDouble)
				{
					targetPlayer = MidGame.ClosestCurrentPlayer(this.pos);
					this.lt.set(this.targetPlayer.getTargetingPos());
				}
				else
				{
					LevelObj tempLevel = MidGame.CurrentLevel();
					this.targetPlayer = null;
					this.lt.set(tempLevel.levelExtentsMin.x, tempLevel.levelExtentsMax.y);
				}
			}


			// A ghostIndex outside 0-3, which LoadLevelData takes as read, leaves lt unchanged,
			// and that unchanged lt is still saved.
			this.savedTargetPos.set(this.lt);
		}
	}


	/// <summary>
	/// One entry per probe direction: the wall hit, null when clear, or this ghost itself to mark a
	/// reverse turn that is not allowed.
	/// </summary>
	private PigGameObj[] pathObstacles = new PigGameObj[4];
	/// <summary>
	/// Probe end points, created in LoadContent and overwritten on each PickIntermediateTarget
	/// call. Update draws them green or red.
	/// </summary>
	private Vec2[] pathTargetPos = new Vec2[4];
	private Vec2 forwardTestVec = new Vec2();


	/// <summary>
	/// Probes four directions from pos, 90 degrees apart starting at angle 0, each 2 * hitWidthHalf
	/// (48 px) long, and moves toward the clear end nearest lt. Showers count as clear. Unless
	/// canFlip is set, the direction opposite aimAngle is blocked so the ghost does not reverse.
	/// When only one probe is clear it is taken anyway, so a dead end can turn around. With nothing
	/// clear, the direction stays as it was.
	/// </summary>
	private void PickIntermediateTarget(bool canFlip)
	{
		//check right, up, left, down

		this.forwardTestVec.set(2 * this.hitWidthHalf, 0);

		float forwardAngle = 0;

		int checkCount = 0;
		int lastGood = -1;
		for (int i = 0; i < this.pathObstacles.Length; i++)
		{
			PigGameObj.lineStartPos.set(this.pos);
			PigGameObj.lineEndPos.set(this.forwardTestVec);

			MathHelp.RotateVector(PigGameObj.lineEndPos, 0.017453292f * forwardAngle);
			PigGameObj.lineEndPos.add(PigGameObj.lineStartPos);
			this.pathTargetPos[i].set(PigGameObj.lineEndPos);

			PigGameObj collObj = null;
			// DeltaAngle is exactly 180 only for the reverse of the current heading.
			float diffAngRight = UnityEngine.Mathf.DeltaAngle(forwardAngle, this.aimAngle);

			collObj = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos,
													 PigGameObj.lineEndPos,
													 this.collHitFlags,
													 this.collIgnoreFlags,
													 PigGameObj.IGNORE_FLAGS_WALL_INVERTED,
													 PigGameObj.CLASS_NULL_WALL_INVERTED,
													 -1);

			if (collObj != null)
			{
				//ignore showers
				if (collObj.classType == PigGameObj.CLASS_SHOWER)
				{
					collObj = null;
				}
			}

			if (collObj == null)
			{
				lastGood = i;
				checkCount++;
			}

			PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1, 0.3f, 1);


			if (diffAngRight != 180 || canFlip)
			{
				this.pathObstacles[i] = collObj;
			}
			else
			{
				this.pathObstacles[i] = this;
			}


			forwardAngle += 90;
		}

		//get smallest distance from target good
		int chooseIndex = -1;
		// Example: heading right with the right and lower probes clear and lt below, the end below
		// pos is nearer lt, so STATE_DOWN is chosen.
		float smallestDist = 999999;
		for (int i = 0; i < pathObstacles.Length; i++)
		{
			if (this.pathObstacles[i] == null)
			{
				float tempDist = this.pathTargetPos[i].distance(this.lt);
				if (tempDist < smallestDist)
				{
					smallestDist = tempDist;
					chooseIndex = i;
				}
			}
		}

		// checkCount counts clear probes without regard to the reverse block, so a dead end where
		// only the reverse is clear still takes it.
		if (checkCount == 1)
		{
			chooseIndex = lastGood;
		}

		if (chooseIndex > -1)
		{
			// The 1 px margin maps the chosen end back to a direction; each end differs from pos
			// by 48 px on one axis.
			if (this.pathTargetPos[chooseIndex].x > this.pos.x + 1)
			{
				this.SetSubStateMove(STATE_RIGHT);
			}
			else if (this.pathTargetPos[chooseIndex].x < this.pos.x - 1)
			{
				this.SetSubStateMove(STATE_LEFT);
			}
			else if (this.pathTargetPos[chooseIndex].y > this.pos.y + 1)
			{
				this.SetSubStateMove(STATE_DOWN);
			}
			else if (this.pathTargetPos[chooseIndex].y < this.pos.y - 1)
			{
				this.SetSubStateMove(STATE_UP);
			}
		}
	}

	/// <summary>
	/// Speed last applied to vel; SetSubStateMove zeroes it.
	/// </summary>
	private float currSpeed = 0;
	/// <summary>
	/// Heading in degrees, derived from aimDir.
	/// </summary>
	private float aimAngle = 0;

	/// <summary>
	/// Returns the closest live ghost of the given type to checkPos on otherGhost's level, leaving
	/// out otherGhost itself. It scans whichever pool objList points at and returns null if none is
	/// found.
	/// </summary>
	public static PillBugPCGhost NearbyGhost(PillBugPCGhost otherGhost, Vec2 checkPos, int checkGhostIndex)
	{
		int closestIndex = -1;
		float closestDist = 999999;

		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i] != null && !objList[i].deleted && objList[i] != otherGhost)
			{
				if (objList[i].currentLevel == otherGhost.currentLevel)
				{
					PillBugPCGhost tempGhost = objList[i];

					if (tempGhost != null)
					{
						if (tempGhost.ghostIndex == checkGhostIndex)
						{
							float tempDist = checkPos.distance(tempGhost.pos);
							if (tempDist < closestDist)
							{
								closestDist = tempDist;
								closestIndex = i;
							}
						}
					}
				}
			}
		}

		if (closestIndex > -1)
		{
			return objList[closestIndex];
		}

		return null;
	}


	/// <summary>
	/// Each frame it moves the ghost while gameplay runs, re-plans when the step target is passed,
	/// runs the current state's timers and refreshes the collision rectangle.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
		// The scaled frame step used by every timer and every movement below.
		float lastTimeMod = frameTime.GetStep() * lm;

		if (!PigGameBase.editorActive)
		{
			base.Update(frameTime);
			UpdateSound();

		}

		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			//normal collision implementation
			currentStateTime += lastTimeMod;
			//v0.8.1 stuck inside timer
			if (!this.hadWallCollision)
			{
				// A frame without a wall hit clears the stuck count. A frame with one clears the
				// flag, so HitWallBounce can act once on the next frame.
				this.stuckInsideSameCount = 0;
			}
			else
			{
				this.hadWallCollision = false;
			}
			this.hadPlayerCollision = false;
			// kh, the last good position, moves only while the ghost is not stuck, so
			// HitWallBounce can snap back to it.
			if (this.stuckInsideSameCount == 0)
			{
				this.kh.set(this.pos);
				this.oldVel.set(this.vel);
			}

			// Position adds vel and orthoVel, each scaled by the frame step.
			this.pos.add(lastTimeMod * this.vel.x, lastTimeMod * this.vel.y);
			this.pos.add(lastTimeMod * this.orthoVel.x, lastTimeMod * this.orthoVel.y);
		}

		// Debug view: green probe ends are clear, red ones are blocked, and the yellow point is
		// the long-range goal.
		for (int i = 0; i < this.pathTargetPos.Length; i++)
		{
			if (this.pathObstacles[i] == null)
			{
				PigGameBase.debugDraw.DrawPoint(this.pathTargetPos[i], 5, 0, 1, 0);
			}
			else
			{
				PigGameBase.debugDraw.DrawPoint(this.pathTargetPos[i], 5, 1, 0, 0);
			}
		}
		PigGameBase.debugDraw.DrawPoint(this.savedTargetPos, 7, 1, 1, 0);


		this.subStateMoveTimer += lastTimeMod;

		this.pillbugHitTimer.update(lastTimeMod);


		if (!PigGameBase.editorActive)
		{
			if (this.currentState != STATE_ON_FIRE && this.currentState != PillBugPCGhost.STATE_EATEN)
			{
				this.bobTime += lastTimeMod;
				this.bobY = UnityEngine.Mathf.Sin(bobTimeMod * this.bobTime);
				// The arm bob runs 1500 ms ahead (9 rad at 0.006), so arms and body do not move
				// together. ON_FIRE and EATEN stop the bob.
				this.bobArmY = UnityEngine.Mathf.Sin(bobTimeMod * (this.bobTime + 1500));
			}
			else
			{
				this.bobY = 0;
				this.bobArmY = 0;
			}

			this.armsAnim.Update(frameTime);


			// A step is done once pos passes lt along the current axis; a new goal and step are
			// then chosen. Re-planning here never reverses the ghost.
			switch (this.subStateMoveDir)
			{
				case PillBugPCGhost.STATE_RIGHT:
					if (this.pos.x > this.lt.x)
					{
						this.PickNewTarget();
						this.PickIntermediateTarget(false); //v0.8
					}
					break;
				case PillBugPCGhost.STATE_LEFT:
					if (this.pos.x < this.lt.x)
					{
						this.PickNewTarget();
						this.PickIntermediateTarget(false);
					}
					break;
				case PillBugPCGhost.STATE_UP:
					if (this.pos.y < this.lt.y)
					{
						this.PickNewTarget();
						this.PickIntermediateTarget(false);
					}
					break;
				case PillBugPCGhost.STATE_DOWN:
					if (this.pos.y > this.lt.y)
					{
						this.PickNewTarget();
						this.PickIntermediateTarget(false);
					}
					break;

			}

			switch (this.currentState)
			{
				// First frame after Launch: aim at the closest player, find red for ghostIndex 2,
				// find the nearest shower, and turn the spawn angle into a starting direction.
				case STATE_START_WAIT:
					Player tempPlayer = MidGame.ClosestCurrentPlayer(this.pos);
					if (tempPlayer != null)
					{
						this.lt.set(tempPlayer.getTargetingPos());
					}

					if (this.ghostIndex == 2)
					{
						this.nearbyRedGhost = NearbyGhost(this, pos, 0);
					}

					PigGameObj tempPigObj;
					tempPigObj = MidGame.CurrentLevel().CircleHitClosestWallObjs(this.pos,
																			 99999,
																			 this.collHitFlags,
																			 -1,
																			 -1,
																			 PigGameObj.CLASS_SHOWER,
																			 -1);
					if (tempPigObj != null)
					{
						this.closestShower = (ShowerFountainBlock)tempPigObj;
					}


					// Brings angle into 0-360 with at most 10 turns; -450 becomes 270 after two.
					int count = 0;

					if (this.angle < 0)
					{
						while (this.angle < 0 && count < 10)
						{
							count++;
							this.angle += 360;
						}
					}
					else if (this.angle > 360)
					{
						while (this.angle > 360 && count < 10)
						{
							count++;
							this.angle -= 360;
						}
					}

					// Quarters: below 90 goes right, below 180 down, below 270 left, and anything
					// else up.
					if (angle < 90)
					{
						this.SetSubStateMove(STATE_RIGHT);
					}
					else if (angle < 180)
					{
						this.SetSubStateMove(STATE_DOWN);
					}
					else if (angle < 270)
					{
						this.SetSubStateMove(STATE_LEFT);
					}
					else
					{
						this.SetSubStateMove(STATE_UP);
					}

					bool gotoHome = false;
					// A ghost spawned within 80 px of a shower waits at home first. startHomeTime
					// is 3000 * ghostIndex + 1: 1 ms for red, 3001 for pink, 6001 for blue and
					// 9001 for orange.
					if (this.closestShower != null && this.closestShower.pos.distance(pos) < 80)
					{
						gotoHome = true;
						this.startHomeTime = PillBugPCGhost.startHomeTimeAdd * this.ghostIndex + 1;
						SetState(PillBugPCGhost.STATE_START_HOME);
					}

					if (!gotoHome)
					{
						SetState(PillBugPCGhost.STATE_CHASE);
					}

					// Whichever state was chosen, the next CheckOtherState moves the ghost to
					// SCATTER.
					this.SetOtherState(PillBugPCGhost.STATE_SCATTER);

					this.angle = 0;
					break;
				// Chasing and scattering move at flySpeed along aimDir, which the step logic above
				// sets.
				case STATE_CHASE:
					this.currSpeed = this.flySpeed;
					this.vel.set(aimDir);
					this.vel.multiply(this.currSpeed);

					if (currentStateTime > chaseTime)
					{
						SetState(PillBugPCGhost.STATE_SCATTER);
					}
					break;
				case STATE_SCATTER:
					this.currSpeed = this.flySpeed;
					this.vel.set(aimDir);
					this.vel.multiply(this.currSpeed);

					if (currentStateTime > scatterTime)
					{
						// A ghost still in the eaten look goes back to GO_HOME instead of chasing.
						if (animGroup == ANIM_GROUP_EATEN)
							SetState(PillBugPCGhost.STATE_GO_HOME);
						else
							SetState(PillBugPCGhost.STATE_CHASE);
					}
					break;



				case PillBugPCGhost.STATE_GO_HOME:
					this.currSpeed = flySpeedGoHome;
					this.vel.set(aimDir);
					this.vel.multiply(this.currSpeed);

					//no shower, just wait at the end for random time
					if (this.closestShower == null)
					{
						// Writing 0 first makes SetState accept GO_HOME again, so it picks a new
						// goal and searches for the shower again.
						if (currentStateTime > this.defaultWaitTime)
						{
							currentState = 0;
							SetState(PillBugPCGhost.STATE_GO_HOME);
						}
					}
					else
					{
						if (currentStateTime > longWaitTime)
						{
							float distToShower = this.closestShower.pos.distance(this.pos);
							// Example: the ghost entered GO_HOME 400 px from the shower. After
							// 5000 ms, being 150 px away keeps it going home, while 250 px sends
							// it to SCATTER, which returns it to GO_HOME after 7000 ms.
							if (distToShower < this.oldShowerDist * 0.5f)
							{
								currentState = 0;
								SetState(PillBugPCGhost.STATE_GO_HOME);
							}
							else
							{
								SetState(PillBugPCGhost.STATE_SCATTER);
							}
						}
					}
					break;
				case PillBugPCGhost.STATE_FRIGHTENED:

					this.flashTimer.update(lastTimeMod);
					if (this.flashTimer.isReady())
					{
						this.flashTimer.reset();
						this.flashOn = !this.flashOn;
					}

					currSpeed = flySpeedFrightened;
					vel.set(aimDir);
					vel.multiply(currSpeed);

					if (currentStateTime > PillBugPCGhost.frightenedTime)
					{
						SetState(PillBugPCGhost.STATE_CHASE);
					}
					break;
				case PillBugPCGhost.STATE_IDLE:
					currSpeed = flySpeedFrightened;
					vel.set(aimDir);
					vel.multiply(currSpeed);

					// After playerHitTime, the ghost that hit a player sends every live ghost on
					// its level to SCATTER through otherState, though a barfed-on ghost keeps its
					// own otherState. This repeats each frame until this ghost leaves IDLE.
					if (currentStateTime > PillBugPCGhost.playerHitTime)
					{
						for (int i = 0; i < PillBugPCGhost.objList.Length; i++)
						{
							PillBugPCGhost otherGhost = objList[i];
							if (otherGhost != null && !otherGhost.deleted && otherGhost.currentLevel == this.currentLevel)
							{
								if (!(otherGhost == this && this.isBarfedOn))
								{
									otherGhost.SetOtherState(STATE_SCATTER);
								}
								otherGhost.CheckOtherState();
							}
						}
					}
					this.WatchBounds();
					break;
				case PillBugPCGhost.STATE_OUTSIDE_WAIT:
					if (currentStateTime > this.defaultWaitTime)
					{
						CheckOtherState();
					}
					this.WatchBounds();
					break;
				case PillBugPCGhost.STATE_ON_FIRE:
					currSpeed = flySpeedBarfedOn;
					vel.set(aimDir);
					vel.multiply(currSpeed);

					// ON_FIRE lasts barfyTime (2500 ms) at the slowest speed; the ghost then
					// becomes frightened and can be eaten.
					if (currentStateTime > barfyTime)
					{
						SetState(PillBugPCGhost.STATE_FRIGHTENED);
					}
					this.WatchBounds();
					break;
				case PillBugPCGhost.STATE_CLEANING:
					this.isBarfedOn = false;

					this.showerBubbleTimer.update(lastTimeMod);
					if(this.showerBubbleTimer.isReady())
					{
						this.showerBubbleTimer.reset();
						ShowerFountainBlock.DrawBubbleSingle(this.pos, true, this);
					}

					vel.set(0);
					// Moves 1% of the remaining distance each frame, so the pull depends on the
					// frame rate. This state dereferences closestShower, so a shower must be
					// recorded. At showerTime the ghost snaps onto the shower.
					this.pos.lerp(closestShower.pos, 0.01f);
					if (currentStateTime > showerTime)
					{
						this.pos.set(this.closestShower.pos);
						SetState(PillBugPCGhost.STATE_CHASE);
					}
					this.WatchBounds();
					break;
				case PillBugPCGhost.STATE_START_HOME:
					this.isBarfedOn = false;
					// Red leaves after 1 ms and the others one after another, each switched to the
					// hunt look.
					if (currentStateTime > startHomeTime)
					{
						animGroup = ANIM_GROUP_HUNT;
						SetState(PillBugPCGhost.STATE_SCATTER);
					}
					this.WatchBounds();
					break;
				case PillBugPCGhost.STATE_EATEN:
					this.WatchBounds();
					// eatenTime also drives the shell slide in Draw. The eaten look stays on
					// through GO_HOME until a shower cleans it.
					if (currentStateTime > eatenTime)
					{
						SetState(PillBugPCGhost.STATE_GO_HOME);
					}
					break;
			}

		}


		this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
	}


	/// <summary>
	/// The editor preview always shows this ghost type's hunt look.
	/// </summary>
	public override void EditorDraw()
	{
		this.PlayAnimByGroup(ANIM_GROUP_HUNT, 1);
		DrawGhost(0);
	}

	/// <summary>
	/// Draws the body, then the arms, with the same angle and scale from pos + bodyOfs. The body
	/// lifts by bobY * bobYMod and the arms by bobArmY * bobArmYMod.
	/// </summary>
	private void DrawGhost(int drawMode)
	{
		this.currentAnim.ClampFrameNum();
		PigGameObj.scrapDrawVec1.set(this.pos);
		PigGameObj.scrapDrawVec1.add(bodyOfs);
		PigGameObj.scrapDrawVec1.y -= bobY * bobYMod;
		this.currentAnim.Draw(PigGameObj.scrapDrawVec1,
			this.angle,
			this.origin,
			this.scale,
			color,
			drawMode);

		PigGameObj.scrapDrawVec1.set(armOffset.x, armOffset.y);
		PigGameObj.scrapDrawVec1.add(this.pos);
		PigGameObj.scrapDrawVec1.add(bodyOfs);
		PigGameObj.scrapDrawVec1.y -= bobArmY * bobArmYMod;
		this.armsAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, this.scale, color, drawMode);
	}

	/// <summary>
	/// drawComplete limits drawing to once until the flag is cleared. Order: shadow, body and arms,
	/// flash overlay, eyes, then the shell being eaten.
	/// </summary>
	public override void Draw()
	{
		if (!this.drawComplete)
		{
			PigGameObj.scrapDrawVec1.set(shadowOffset);
			PigGameObj.scrapDrawVec1.add(this.pos);

			PigGameObj.scrapDrawVec2.set(defaultScale);

			this.shadowAnim.Draw(PigGameObj.scrapDrawVec1, 0, this.origin, PigGameObj.scrapDrawVec2, color, 0);


			this.DrawGhost(0);

			// Flashing starts after 75% of frightenedTime, at 7500 ms, with drawMode 1 stacked
			// three times.
			if (this.currentState == STATE_FRIGHTENED && this.currentStateTime > PillBugPCGhost.frightenedTime * 0.75f)
			{
				//flash in color whiteish
				if (this.flashOn)
				{
					this.DrawGhost(1);
					this.DrawGhost(1);
					this.DrawGhost(1);
				}
			}
			if (animGroup == ANIM_GROUP_HUNT || animGroup == ANIM_GROUP_CLEANING || animGroup == ANIM_GROUP_EATEN)
			{
				// Eyes show only in the hunt, cleaning and eaten looks and turn with aimAngle. At
				// scale -3.3 the first eye sits at x = -4.95.
				for (int i = 0; i < PillBugPCGhost.eyeOffset.Length; i++)
				{
					PigGameObj.scrapDrawVec1.set(this.scale.x * eyeOffset[i].x, this.scale.y * eyeOffset[i].y);

					PigGameObj.scrapDrawVec1.add(this.pos);
					PigGameObj.scrapDrawVec1.add(bodyOfs);
					PigGameObj.scrapDrawVec1.y -= bobY * bobYMod;

					PigGameObj.scrapDrawVec2.set(defaultScale);
					this.eyeballAnim.Draw(PigGameObj.scrapDrawVec1, this.aimAngle, this.origin, PigGameObj.scrapDrawVec2, color, 0);
				}
			}

			if (this.currentState == STATE_EATEN && this.targetPlayer != null && this.targetPlayer.pigHead != null)
			{
				this.beingEatenBodyAnim.ClampFrameNum();

				PigGameObj.scrapDrawVec1.set(this.pos);
				PigGameObj.scrapDrawVec1.add(bodyOfs);
				PigGameObj.scrapDrawVec1.y -= this.bobY * this.bobYMod;
				// At 250 ms into EATEN the shell is halfway from the ghost to the pig head.
				float lerpNum = this.currentStateTime / PillBugPCGhost.eatenTime;
				PigGameObj.scrapDrawVec1.lerp(this.targetPlayer.pigHead.pos, lerpNum);

				this.beingEatenBodyAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, this.scale, color, 0);
				this.beingEatenBodyAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, this.scale, color, 1);
			}


			this.drawComplete = true;
		}
	}


	public void pillBugDebugger()
	{
		PigGameObj.scrapDrawVec1.set(300, 300);
		PigGameBase.fontDrawer.color = new UnityEngine.Color(1f, 1f, 1f, 1);

		PigGameBase.fontDrawer.Clear();
		float xPos = 300;
		float yPos = 330;
		float yDiff = 35;
		if (this.DebugState)
		{
			PigGameBase.fontDrawer.Append("Current State:");
			PigGameBase.fontDrawer.Append(" ");
			PigGameBase.fontDrawer.Append(this.currentState);
			PigGameObj.scrapDrawVec1.set(xPos, yPos);
			yPos += yDiff;
			PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
		}
		if (this.DebugSubState)
		{
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.Append("Current SubState:");
			PigGameBase.fontDrawer.Append(" ");
			PigGameBase.fontDrawer.Append(this.subStateMoveDir);
			PigGameObj.scrapDrawVec1.set(xPos, yPos);
			yPos += yDiff;
			PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
		}

		if (this.DebugAnims)
		{
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.Append("Current Anim:");
			PigGameBase.fontDrawer.Append(" " + this.GetAnimIndex());
			PigGameObj.scrapDrawVec1.set(xPos, yPos);
			yPos += yDiff;
			PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
		}
		if (this.DebugOther)
		{
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.Append("Current Scale:");
			PigGameBase.fontDrawer.Append(" ");
			PigGameBase.fontDrawer.Append("" + this.scale.x + ", " + this.scale.y);
			PigGameObj.scrapDrawVec1.set(xPos, yPos);
			yPos += yDiff;
			PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);



		}

	}


	/// <summary>
	/// Left empty because Draw renders the shadow itself.
	/// </summary>
	public override void DrawShadow()
	{
	}



	/// <summary>
	/// Writes the base data, the verbose key, then ghostIndex; LoadLevelData must read them in the
	/// same order.
	/// </summary>
	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int editorNamesInc = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);
		//Must Match THE KEY // and never change ANY keys (best way is to check the old type when type is already saved and just leave that one as it is. Changing the overall type can cause problems)
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[editorNamesInc], verbose);
		saveStr = EditObj.saveValue(saveStr, ghostIndex);
		return saveStr;
	}

	/// <summary>
	/// Reads in the order SaveEditorData writes; ghostIndex is taken as saved.
	/// </summary>
	public override void LoadLevelData(System.IO.StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);

		PigGameObj.LoadVerbose(scanner, verbose);
		ghostIndex = PigGameObj.LoadInt(scanner);
	}

	/// <summary>
	/// Adds one editable field, the ghost type, at the shared infoIndex and advances it.
	/// </summary>
	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int i = 0;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFloat(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[i], PigGameObj.infoIndex); i++; PigGameObj.infoIndex++;

		return infoButtons;
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		// Button 8 is the slot that matches EDITOR_GHOST_INDEX.
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[8], this.ghostIndex);
	}

	public const int EDITOR_GHOST_INDEX = 8;

	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		switch (functionNumber)
		{
			case EDITOR_GHOST_INDEX:
				this.ghostIndex = inputButton.GetInt();

				// Editor values are clamped to 0-3, and updateInfoButton asks for the box to show
				// the clamped value.
				if (this.ghostIndex < 0)
				{
					this.ghostIndex = 0;
					PigGameObj.updateInfoButton = true;
				}
				else if (this.ghostIndex > 3)
				{
					this.ghostIndex = 3;
					PigGameObj.updateInfoButton = true;
				}
				break;
		}
	}


	/// <summary>
	/// Copies the base data and the ghost type.
	/// </summary>
	public override void Copy(PigGameObj src)
	{
		base.Copy(src);

		PillBugPCGhost tempBugBall = (PillBugPCGhost)src;
		this.ghostIndex = tempBugBall.ghostIndex;


	}
}
