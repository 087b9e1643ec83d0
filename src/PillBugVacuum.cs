/*
 * Runs an object that drives along the four axis directions, pulls suckable balls toward a point
 * in front of itself, stores up to 15 of them in parallel slot arrays, and spits them out
 * backwards one at a time while stunned. Instances come from two fixed pools of 50, one for
 * gameplay and one for the editor; StaticLoad builds both, LaunchObj hands out a free slot, and
 * Launch resets the object and enters STATE_INIT. Update then runs a state machine of init, four
 * idle-direction states, wall-hit wait, stunned, start-up, laugh and player-hit, plus a subState
 * of seeking, attacking or scared. Wall, player and pill bug tests push the object back and call
 * WallHitStateCheck and AimAtTargetPickState to pick the next direction toward the point in lt.
 * Intermediate vectors travel through PigGameObj's shared static scratch vectors, so HitWallBounce
 * reads the lineEndPos that WallTestAll has just set.
 */
using System.IO;
using UnityEngine;

public sealed class PillBugVacuum : PillBugBase
{
	/// <summary>
	/// Fills per-type constants. Each construction also allocates a fresh static spriteAnimShared
	/// array of 30 entries, so LoadContent sees the array made by the most recent construction.
	/// </summary>
	public PillBugVacuum()
	{
		this.classType = 79;
		this.anims = new SpriteAnim[30];
		PillBugVacuum.spriteAnimShared = new SpriteAnimShared[30];
		this.cellWidth = 32;
		this.cellHeight = 32;
		this.hitWidthHalf = 30f;
		this.hitHeightHalf = 30f;
		// With hitWidthHalf at 30 this stores 900, the squared half width.
		this.hitWidthSquared = this.hitWidthHalf * this.hitWidthHalf;
		this.worldType = 7;
		// Acts as the cap that the idle-direction update accelerates toward; SetSubState later
		// replaces it with driveSpeed (0.25) or attackSpeed (0.6).
		this.flySpeed = 0.4f;
		this.needsEditorAngleArrow = true;
		this.editorCanRotate = true;
		this.collIgnoreFlags = 0;
	}

	/// <summary>
	/// subStateTimer is zeroed on every call, even when the same sub-state is set again. The speed,
	/// target and timer changes for each sub-state are applied every time, while the sound and the
	/// animation refresh depend on newState differing from the previous value.
	/// </summary>
	public void SetSubState(int newState)
	{
		int oldSubState = this.subState;
		this.subStateTimer = 0f;
		this.subState = newState;
		int state = this.subState;
		if (state != 0)
		{
			if (state != 1)
			{
				if (state == 2)
				{
					// The scared sub-state readies the tear timer, retargets the nearest player
					// and drives at attackSpeed. The animation is replayed only on entry, because
					// PlayAnimByState checks subState == 2 and then swaps the bug sprite to the
					// crying animation of that direction.
					this.tearTimer.readyUp();
					this.targetPlayer = MidGame.ClosestCurrentPlayer(this.pos);
					this.flySpeed = this.attackSpeed;
					if (newState != oldSubState)
					{
						this.PlayAnimByState(this.currentState, this.playSpeed);
					}
				}
			}
			else
			{
				this.flySpeed = this.attackSpeed;
				// Attacking restarts canAttackTimer at 1500, so Update's check of that timer in
				// the seeking sub-state stays blocked for that long after an attack begins.
				this.canAttackTimer.reset(1500f);
				if (oldSubState != this.subState)
				{
					float volumeFromCamera = base.GetVolumeFromCamera(this.soundMaxDist, this.soundFullVolume);
					PigGameObj.PlaySound(MidGame.VACUUM_START_SOUND, volumeFromCamera);
				}
			}
		}
		else
		{
			// Seeking reselects the closest current player each time and drops back to driveSpeed.
			this.targetPlayer = MidGame.ClosestCurrentPlayer(this.pos);
			this.flySpeed = this.driveSpeed;
		}
	}

	public override void SetState(int newState)
	{
		// These two resets run on every call, even when the state does not change: -1 is the
		// sentinel the stunned update uses to schedule its first spit, and suction stays off until
		// UpdateTurnOffSuction switches it back on.
		this.ballsSpitTime = -1f;
		this.suctionOn = false;
		if (this.currentState != newState)
		{
			// While mirrored is set, any new state other than wall-hit wait and idle-left negates
			// the x scale once and clears the flag.
			if (this.mirrored && newState != STATE_WALL_HIT_WAIT && newState != STATE_IDLE_LEFT)
			{
				this.scale.x = -this.scale.x;
				this.mirrored = false;
			}
			// The switch below reads currentState after base.SetState, so it acts on whatever
			// state the base call left.
			base.SetState(newState);
			switch (this.currentState)
			{
			case STATE_PLAYER_HIT:
			{
				float volumeFromCamera = base.GetVolumeFromCamera(this.soundMaxDist, this.soundFullVolume);
				if (base.OnScreen())
				{
					PigGameObj.PlaySound(MidGame.DRILLER_HIT1_SOUND, volumeFromCamera);
				}
				this.vel.set(0f);
				// Flipping takesNextTurn on each hit means the turn check in the idle-direction
				// update is taken only on every other collision cycle.
				this.takesNextTurn = !this.takesNextTurn;
				this.lookForTurnTimer.reset(PillBugVacuum.longTurnCheck);
				this.SetSubState(0);
				// After hitting a player, canAttackTimer is pushed out to 5000. The wall-hit case
				// below leaves that timer unchanged.
				this.canAttackTimer.reset(5000f);
				break;
			}
			case STATE_IDLE_UP:
				// animGroup indexes bagOfs, bodyOfs and bugOfs and picks the animation row: 0 up,
				// 1 down, 2 left, 3 right.
				this.animGroup = 0;
				this.currSpeed = 0f;
				this.vel.set(0f);
				this.aimDir.set(0f, -1f);
				this.PlayAnimByState(203, this.playSpeed);
				base.Scale(PillBugVacuum.defaultScale);
				break;
			case STATE_IDLE_DOWN:
				this.animGroup = 1;
				this.currSpeed = 0f;
				this.vel.set(0f);
				this.aimDir.set(0f, 1f);
				this.PlayAnimByState(204, this.playSpeed);
				base.Scale(PillBugVacuum.defaultScale);
				break;
			case STATE_IDLE_LEFT:
				this.animGroup = 2;
				this.currSpeed = 0f;
				this.vel.set(0f);
				this.aimDir.set(-1f, 0f);
				this.PlayAnimByState(205, this.playSpeed);
				// Left uses the same side animations as right and is drawn flipped by giving it a
				// negative x scale.
				base.Scale(-PillBugVacuum.defaultScale, PillBugVacuum.defaultScale);
				break;
			case STATE_IDLE_RIGHT:
				this.animGroup = 3;
				this.currSpeed = 0f;
				this.vel.set(0f);
				this.aimDir.set(1f, 0f);
				this.PlayAnimByState(206, this.playSpeed);
				base.Scale(PillBugVacuum.defaultScale);
				break;
			case STATE_WALL_HIT_WAIT:
			{
				float volumeFromCamera = base.GetVolumeFromCamera(this.soundMaxDist, this.soundFullVolume);
				if (base.OnScreen())
				{
					PigGameObj.PlaySound(MidGame.DRILLER_HIT1_SOUND, volumeFromCamera);
				}
				this.vel.set(0f);
				this.takesNextTurn = !this.takesNextTurn;
				// The long delay keeps the idle-direction update from trying a sideways turn for
				// 700 time units after the bump.
				this.lookForTurnTimer.reset(PillBugVacuum.longTurnCheck);
				this.SetSubState(0);
				break;
			}
			case STATE_STUNNED:
			{
				this.suctionOn = false;
				this.PlayAnimByStateAndAnimGroup(214, this.playSpeed);
				// Three spark showers are made: two along +x and one along a random unit vector
				// filled in by RandVector2.
				PillBugBase.FlashEffects(this.pos);
				PigGameObj.scrapVec1.set(1f, 0f);
				base.SparksShower(PigGameObj.scrapVec1, this.pos);
				PigGameObj.scrapVec1.set(1f, 0f);
				base.SparksShower(PigGameObj.scrapVec1, this.pos);
				MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 1f);
				base.SparksShower(PigGameObj.scrapVec1, this.pos);
				if (base.OnScreen())
				{
					PigGameObj.PlaySoundRand(MidGame.ASTEROID_HIT1_SOUND, 2);
				}
				break;
			}
			case STATE_LAUGH:
				this.laughTimer.reset();
				this.PlayAnimByStateAndAnimGroup(221, this.playSpeed);
				break;
			}
			// aimAngle is recomputed after any real state change because the cases above may have
			// rewritten aimDir. WallTestAll, OtherBallCollision and SpecialBallsNeedSpitting all
			// rotate by this angle.
			this.aimAngle = MathHelp.toDegrees(MathHelp.VectorToAng(this.aimDir));
		}
		else if (this.currentState == STATE_LAUGH)
		{
			// Setting LAUGH again restarts its timer, so a player who stays within laugh range
			// keeps the object laughing.
			this.laughTimer.reset();
		}
	}

	/// <summary>
	/// Loads the sprite sheets once and builds both pools of 50 once. Every call then marks all 100
	/// objects deleted, using objList as the loop variable, so afterwards objList points at the
	/// editor pool until a LaunchObj call switches it.
	/// </summary>
	public static void StaticLoad()
	{
		if (PillBugVacuum.spriteSheet == null)
		{
			PillBugVacuum.spriteSheetBug = new SpriteSheet("data/levelobjs.png");
			PillBugVacuum.spriteSheet = new SpriteSheet("data/playeranims.png");
		}
		if (PillBugVacuum.objListGame == null)
		{
			PillBugVacuum.objListGame = new PillBugVacuum[50];
			for (int i = 0; i < PillBugVacuum.objListGame.Length; i++)
			{
				PillBugVacuum.objListGame[i] = new PillBugVacuum();
				PillBugVacuum.objListGame[i].LoadContent();
			}
			PillBugVacuum.objListEditor = new PillBugVacuum[50];
			for (int j = 0; j < PillBugVacuum.objListEditor.Length; j++)
			{
				PillBugVacuum.objListEditor[j] = new PillBugVacuum();
				PillBugVacuum.objListEditor[j].LoadContent();
			}
		}
		PillBugVacuum.objList = PillBugVacuum.objListGame;
		for (int k = 0; k < PillBugVacuum.objList.Length; k++)
		{
			PillBugVacuum.objList[k].SetDeleted();
		}
		PillBugVacuum.objList = PillBugVacuum.objListEditor;
		for (int l = 0; l < PillBugVacuum.objList.Length; l++)
		{
			PillBugVacuum.objList[l].SetDeleted();
		}
	}

	/// <summary>
	/// cellWidth and cellHeight are rewritten before each animation is built, so each SpriteAnim
	/// gets its own cell size, and 32 by 32 is left on the object at the end. Main-sheet frames use
	/// pixel points, while bug-sheet frames use cell coordinates times 32; for example 25 * 32 and
	/// 27 * 32 give (800, 864). The indices follow the ANIMS_ constants. Only one set of side
	/// animations (20 to 25) exists and it serves both left and right.
	/// </summary>
	public override void LoadContent()
	{
		int cellSize = 32;
		int animIndex = 20;
		this.cellWidth = 64;
		this.cellHeight = 48;
		this.anims[animIndex] = new SpriteAnim(PillBugVacuum.spriteAnimShared[animIndex], animIndex, true, PillBugVacuum.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(544, 768), 1, this.animTimePerFrame);
		animIndex = 21;
		this.cellWidth = 32;
		this.cellHeight = 48;
		this.anims[animIndex] = new SpriteAnim(PillBugVacuum.spriteAnimShared[animIndex], animIndex, true, PillBugVacuum.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(512, 768), 1, this.animTimePerFrame);
		animIndex = 22;
		this.cellWidth = cellSize;
		this.cellHeight = cellSize;
		this.anims[animIndex] = new SpriteAnim(PillBugVacuum.spriteAnimShared[animIndex], animIndex, true, PillBugVacuum.spriteSheetBug, this.cellWidth, this.cellHeight, 0, new Point(25 * cellSize, 27 * cellSize), 1, this.animTimePerFrame);
		animIndex = 23;
		this.cellWidth = cellSize;
		this.cellHeight = cellSize;
		this.anims[animIndex] = new SpriteAnim(PillBugVacuum.spriteAnimShared[animIndex], animIndex, true, PillBugVacuum.spriteSheetBug, this.cellWidth, this.cellHeight, 0, new Point(29 * cellSize, 23 * cellSize), 2, this.animTimePerFrame);
		animIndex = 24;
		this.cellWidth = cellSize;
		this.cellHeight = cellSize;
		this.anims[animIndex] = new SpriteAnim(PillBugVacuum.spriteAnimShared[animIndex], animIndex, true, PillBugVacuum.spriteSheetBug, this.cellWidth, this.cellHeight, 0, new Point(31 * cellSize, 26 * cellSize), 2, this.animTimePerFrame);
		animIndex = 25;
		this.cellWidth = cellSize;
		this.cellHeight = cellSize;
		this.anims[animIndex] = new SpriteAnim(PillBugVacuum.spriteAnimShared[animIndex], animIndex, true, PillBugVacuum.spriteSheetBug, this.cellWidth, this.cellHeight, 0, new Point(29 * cellSize, 22 * cellSize), 2, this.animTimePerFrame);
		animIndex = 0;
		this.cellWidth = 48;
		this.cellHeight = 64;
		this.anims[animIndex] = new SpriteAnim(PillBugVacuum.spriteAnimShared[animIndex], animIndex, true, PillBugVacuum.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(608, 768), 1, this.animTimePerFrame);
		animIndex = 1;
		this.cellWidth = 48;
		this.cellHeight = cellSize;
		this.anims[animIndex] = new SpriteAnim(PillBugVacuum.spriteAnimShared[animIndex], animIndex, true, PillBugVacuum.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(656, 768), 1, this.animTimePerFrame);
		animIndex = 2;
		this.cellWidth = cellSize;
		this.cellHeight = cellSize;
		this.anims[animIndex] = new SpriteAnim(PillBugVacuum.spriteAnimShared[animIndex], animIndex, true, PillBugVacuum.spriteSheetBug, this.cellWidth, this.cellHeight, 0, new Point(28 * cellSize, 25 * cellSize), 1, this.animTimePerFrame);
		animIndex = 3;
		this.cellWidth = cellSize;
		this.cellHeight = cellSize;
		this.anims[animIndex] = new SpriteAnim(PillBugVacuum.spriteAnimShared[animIndex], animIndex, true, PillBugVacuum.spriteSheetBug, this.cellWidth, this.cellHeight, 0, new Point(27 * cellSize, 22 * cellSize), 2, this.animTimePerFrame);
		animIndex = 4;
		this.cellWidth = cellSize;
		this.cellHeight = cellSize;
		this.anims[animIndex] = new SpriteAnim(PillBugVacuum.spriteAnimShared[animIndex], animIndex, true, PillBugVacuum.spriteSheetBug, this.cellWidth, this.cellHeight, 0, new Point(29 * cellSize, 25 * cellSize), 2, this.animTimePerFrame);
		animIndex = 5;
		this.cellWidth = cellSize;
		this.cellHeight = cellSize;
		this.anims[animIndex] = new SpriteAnim(PillBugVacuum.spriteAnimShared[animIndex], animIndex, true, PillBugVacuum.spriteSheetBug, this.cellWidth, this.cellHeight, 0, new Point(28 * cellSize, 25 * cellSize), 2, this.animTimePerFrame);
		animIndex = 10;
		this.cellWidth = 48;
		this.cellHeight = cellSize * 2;
		this.anims[animIndex] = new SpriteAnim(PillBugVacuum.spriteAnimShared[animIndex], animIndex, true, PillBugVacuum.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(704, 768), 1, this.animTimePerFrame);
		animIndex = 11;
		this.cellWidth = 48;
		this.cellHeight = cellSize;
		this.anims[animIndex] = new SpriteAnim(PillBugVacuum.spriteAnimShared[animIndex], animIndex, true, PillBugVacuum.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(656, 800), 1, this.animTimePerFrame);
		animIndex = 12;
		this.cellWidth = cellSize;
		this.cellHeight = cellSize;
		this.anims[animIndex] = new SpriteAnim(PillBugVacuum.spriteAnimShared[animIndex], animIndex, true, PillBugVacuum.spriteSheetBug, this.cellWidth, this.cellHeight, 0, new Point(28 * cellSize, 26 * cellSize), 1, this.animTimePerFrame);
		animIndex = 13;
		this.cellWidth = cellSize;
		this.cellHeight = cellSize;
		this.anims[animIndex] = new SpriteAnim(PillBugVacuum.spriteAnimShared[animIndex], animIndex, true, PillBugVacuum.spriteSheetBug, this.cellWidth, this.cellHeight, 0, new Point(27 * cellSize, 23 * cellSize), 2, this.animTimePerFrame);
		animIndex = 14;
		this.cellWidth = cellSize;
		this.cellHeight = cellSize;
		this.anims[animIndex] = new SpriteAnim(PillBugVacuum.spriteAnimShared[animIndex], animIndex, true, PillBugVacuum.spriteSheetBug, this.cellWidth, this.cellHeight, 0, new Point(29 * cellSize, 26 * cellSize), 2, this.animTimePerFrame);
		animIndex = 15;
		this.cellWidth = cellSize;
		this.cellHeight = cellSize;
		this.anims[animIndex] = new SpriteAnim(PillBugVacuum.spriteAnimShared[animIndex], animIndex, true, PillBugVacuum.spriteSheetBug, this.cellWidth, this.cellHeight, 0, new Point(30 * cellSize, 24 * cellSize), 2, this.animTimePerFrame);
		// Starts the side body animation. Launch later overwrites the 600,600 position and sets
		// the layered animations again.
		this.PlayAnim(20, this.playSpeed);
		this.pos.x = 600f;
		this.pos.y = 600f;
		base.Scale(PillBugVacuum.defaultScale);
		this.origin.set(0.5f);
	}

	/// <summary>
	/// Picks bug animations for states that depend on direction. Group 3 (right) is folded into 2
	/// so both sides use the 20s block, and the index is the base plus 10 * group; for example,
	/// angry while facing left gives 4 + 10 * 2 = 24.
	/// </summary>
	public void PlayAnimByStateAndAnimGroup(int checkState, float playSpeed)
	{
		int group = this.animGroup;
		if (group == 3)
		{
			group--;
		}
		// The idle-direction states go through PlayAnimByState instead, because they also set the
		// body and bag layers.
		if (checkState == STATE_IDLE_UP || checkState == STATE_IDLE_DOWN || checkState == STATE_IDLE_LEFT || checkState == STATE_IDLE_RIGHT)
		{
			this.PlayAnimByState(checkState, playSpeed);
			return;
		}
		switch (checkState)
		{
		case STATE_ANGRY:
			this.bugAnim = base.PlayAnimExternal(4 + 10 * group, playSpeed);
			return;
		case STATE_LAUGH:
			this.bugAnim = base.PlayAnimExternal(3 + 10 * group, playSpeed);
			return;
		default:
			return;
		}
	}

	/// <summary>
	/// Sets the three layers for a driving state: the body through PlayAnim and the bag and bug
	/// through PlayAnimExternal, kept in bagAnim and bugAnim for Draw. In the scared sub-state the
	/// bug layer is replaced by the crying animation of that direction. Any other state value
	/// returns without touching the animations.
	/// </summary>
	public void PlayAnimByState(int checkState, float playSpeed)
	{
		switch (checkState)
		{
		case STATE_IDLE_UP:
			this.PlayAnim(0, playSpeed);
			this.bagAnim = base.PlayAnimExternal(1, playSpeed);
			this.bugAnim = base.PlayAnimExternal(2, playSpeed);
			if (this.subState == 2)
			{
				this.bugAnim = base.PlayAnimExternal(5, playSpeed);
				return;
			}
			break;
		case STATE_IDLE_DOWN:
			this.PlayAnim(10, playSpeed);
			this.bagAnim = base.PlayAnimExternal(11, playSpeed);
			this.bugAnim = base.PlayAnimExternal(12, playSpeed);
			if (this.subState == 2)
			{
				this.bugAnim = base.PlayAnimExternal(15, playSpeed);
				return;
			}
			break;
		case STATE_IDLE_LEFT:
			this.PlayAnim(20, playSpeed);
			this.bagAnim = base.PlayAnimExternal(21, playSpeed);
			this.bugAnim = base.PlayAnimExternal(22, playSpeed);
			if (this.subState == 2)
			{
				this.bugAnim = base.PlayAnimExternal(25, playSpeed);
				return;
			}
			break;
		// Right uses exactly the same indices as left; the mirroring comes only from scale.
		case STATE_IDLE_RIGHT:
			this.PlayAnim(20, playSpeed);
			this.bagAnim = base.PlayAnimExternal(21, playSpeed);
			this.bugAnim = base.PlayAnimExternal(22, playSpeed);
			if (this.subState == 2)
			{
				this.bugAnim = base.PlayAnimExternal(25, playSpeed);
				return;
			}
			break;
		default:
			return;
		}
	}

	/// <summary>
	/// Picks the editor or game pool from the editor flag. The first deleted slot that the current
	/// level accepts (GetNewPillBugObj returns a non-negative value) is launched at the given
	/// position. If no slot qualifies, the method returns null.
	/// </summary>
	public static PillBugVacuum LaunchObj(Vec2 newSpawnPos)
	{
		if (PigGameBase.editorActive)
		{
			PillBugVacuum.objList = PillBugVacuum.objListEditor;
		}
		else
		{
			PillBugVacuum.objList = PillBugVacuum.objListGame;
		}
		for (int i = 0; i < PillBugVacuum.objList.Length; i++)
		{
			if (PillBugVacuum.objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(PillBugVacuum.objList[i]) >= 0)
			{
				PillBugVacuum.objList[i].Launch(newSpawnPos);
				return PillBugVacuum.objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Level loading always draws from the game pool, whatever the editor flag says. The object
	/// reads its own data from the scanner and is then launched at its own pos, so the spawn point
	/// is whatever LoadLevelData left in pos.
	/// </summary>
	public static PillBugVacuum LaunchObj(StringReader scanner, bool verbose)
	{
		PillBugVacuum.objList = PillBugVacuum.objListGame;
		for (int i = 0; i < PillBugVacuum.objList.Length; i++)
		{
			if (PillBugVacuum.objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(PillBugVacuum.objList[i]) >= 0)
			{
				PillBugVacuum.objList[i].LoadLevelData(scanner, verbose);
				PillBugVacuum.objList[i].Launch(PillBugVacuum.objList[i].pos);
				return PillBugVacuum.objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// sickCount rises by one per hit, up to SICK_COUNT_MAX; the hit effects play whether or not
	/// the cap was reached.
	/// </summary>
	public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
	{
		if (this.sickCount < PillBugBase.SICK_COUNT_MAX)
		{
			this.sickCount++;
		}
		this.HitByBarfMakeFX();
	}

	/// <summary>
	/// Calling SeekNewTarget with a zero vector sets lt 500 units from pos, in the direction away
	/// from the world origin; at the origin itself lt is left unchanged. aimDir is set before each
	/// TestSideMove because the probe starts 25 units behind kh along aimDir. The order tried is
	/// right, left, up, and down is chosen without a test.
	/// </summary>
	private void PickStartDirection()
	{
		PigGameObj.scrapVec1.set(0f);
		this.SeekNewTarget(PigGameObj.scrapVec1);
		this.aimDir.set(1f, 0f);
		if (this.TestSideMove(2f, 0f))
		{
			this.SetState(STATE_IDLE_RIGHT);
			return;
		}
		this.aimDir.set(-1f, 0f);
		if (this.TestSideMove(-2f, 0f))
		{
			this.SetState(STATE_IDLE_LEFT);
			return;
		}
		this.aimDir.set(0f, -1f);
		if (this.TestSideMove(0f, -2f))
		{
			this.SetState(STATE_IDLE_UP);
			return;
		}
		this.aimDir.set(0f, 1f);
		this.SetState(STATE_IDLE_DOWN);
	}

	public void Launch(Vec2 newPos)
	{
		// Spawn is called before pos is set, and the collision rectangle is then rebuilt from the
		// new position before any collision test can run.
		this.specialAttribute = 20;
		this.Spawn();
		this.partType = -1;
		this.pos.set(newPos);
		this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		this.stuckInsideSameCount = 0;
		this.hadPlayerCollision = false;
		this.turnDir = 0;
		// Empty slots are marked by class type 0 with UNSET_TYPE; CollHitThisBall finds free slots
		// by that zero.
		for (int i = 0; i < this.specialBallClassType.Length; i++)
		{
			this.specialBallClassType[i] = 0;
			this.specialBallExtraInt[i] = 0;
			this.specialBallSpitterIdLevel[i] = -1;
			this.specialBallObjIdLevel[i] = -1;
			this.specialBallBaseType[i] = PillBugVacuum.BallType.UNSET_TYPE;
		}
		this.spikesWaitingCount = 0;
		this.specialsWaitingCount = 0;
		this.specialClassTypeSpit = 0;
		this.specialExtraIntSpit = 0;
		this.specialSpitterIdLevel = -1;
		this.specialObjIdLevel = -1;
		// A far-off lastPosHit makes the first wall hit's squared distance far exceed 10000, so
		// hitChanceSeekNewTarget counts from zero.
		this.lastPosHit.set(999999f);
		this.lastNormalHit.set(0f);
		this.hitChanceSeekNewTarget = 0;
		// canAttackTimer is readied rather than reset, unlike the other timers here.
		this.canAttackTimer.readyUp();
		this.playerAcquiredTimer.reset();
		this.lookForTurnTimer.reset(PillBugVacuum.longTurnCheck);
		this.lookForTurnTimer.reset();
		this.laughTimer.reset();
		this.tearTimer.reset();
		this.takesNextTurn = false;
		this.lastHitPillBug = null;
		this.ignorePillbug = null;
		this.spikeBallCount = 0;
		this.targetTestTimer.reset();
		this.pillbugHitTimer.reset();
		this.CollOn(true);
		this.vel.set(0f);
		this.aimDir.set(1f, 0f);
		// The INIT state picks its real direction on the first Update. Playing the right-facing
		// set now gives bagAnim and bugAnim values before then.
		this.SetState(STATE_INIT);
		this.PlayAnimByState(206, this.playSpeed);
		// kh and oldVel are seeded from the spawn so that a wall hit on the first frame restores
		// the object to the spawn point.
		this.kh.set(this.pos);
		this.lastSpawnPos.set(this.pos);
		this.oldVel.set(this.vel);
	}

	/// <summary>
	/// Builds a main-sheet animation bounded by rowEnd and columnEnd. Unlike LoadContent, it stores
	/// the new sharedData back into the static array.
	/// </summary>
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		this.anims[newAnimIndex] = new SpriteAnim(PillBugVacuum.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, PillBugVacuum.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
		PillBugVacuum.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}

	/// <summary>
	/// Always refuses, so this object can never be eaten.
	/// </summary>
	public override bool EatenByPig(Player newEaterPlayer)
	{
		return false;
	}

	/// <summary>
	/// Stuns only when the record has a positive amount and HasDamage(634) holds; the return value
	/// reports whether the stun happened.
	/// </summary>
	public override bool DamageHit(DamageInfo damageInfo)
	{
		if (damageInfo.damageAmount > 0 && damageInfo.HasDamage(634))
		{
			this.SetState(STATE_STUNNED);
			return true;
		}
		return false;
	}

	public override void BallHit(BallObj ballObj)
	{
		// Balls of class 117 are ignored entirely.
		if (ballObj.classType == 117)
		{
			return;
		}
		if (this.currentState != STATE_STUNNED)
		{
			// A grab ball with an eaterPlayer is left alone. Any other ball goes to this class's
			// CollHitThisBall, which may suck it in. While stunned, the base handler is used
			// instead, so no suction happens.
			BallGrabObj ballGrabObj = ballObj as BallGrabObj;
			if (ballGrabObj != null && ballGrabObj.eaterPlayer != null)
			{
				return;
			}
			this.CollHitThisBall(ballObj);
			return;
		}
		base.CollHitThisBall(ballObj);
	}

	/// <summary>
	/// Stores a suckable ball in the first free slot and returns false in every case. Nothing
	/// happens when all 15 slots are counted as full or when the ball is not suckable.
	/// </summary>
	public override bool CollHitThisBall(BallObj ballObj)
	{
		if (this.specialsWaitingCount >= this.specialBallClassType.Length || !ballObj.suckableBall)
		{
			return false;
		}
		int ballClassType = -1;
		int extraInt = -1;
		int spitterIdLevel = -1;
		int idLevel = -1;
		PillBugVacuum.BallType ballType = PillBugVacuum.BallType.UNSET_TYPE;
		if (ballObj.suckableBall)
		{
			bool canSuck = true;
			// A bomb or bramble ball whose explodeOn is set is not taken; classType decides which
			// cast is used.
			if (ballObj.classType == 809)
			{
				BombBall bombBall = (BombBall)ballObj;
				if (bombBall.explodeOn)
				{
					canSuck = false;
				}
			}
			else if (ballObj.classType == 861)
			{
				BrambleBall brambleBall = (BrambleBall)ballObj;
				if (brambleBall.explodeOn)
				{
					canSuck = false;
				}
			}
			if (canSuck)
			{
				ballClassType = ballObj.classType;
				extraInt = ballObj.GetAnimIndex();
				spitterIdLevel = ballObj.spitterIdLevel;
				idLevel = ballObj.idLevel;
				// Class 801 is stored as POWERUP_TYPE and 814 as DISGUISE_TYPE; anything else is
				// BALL_TYPE. DrawBalls uses this to choose which spawner draws the slot.
				if (ballObj.classType == 801)
				{
					ballType = PillBugVacuum.BallType.POWERUP_TYPE;
				}
				else if (ballObj.classType == 814)
				{
					ballType = PillBugVacuum.BallType.DISGUISE_TYPE;
				}
				else
				{
					ballType = PillBugVacuum.BallType.BALL_TYPE;
				}
				// After BallGoesInTarget, the extraInt of bombs and brambles is replaced by flags:
				// bit 0 is explodeOn and bit 1 is respawnerVersion. For example, a respawner bomb
				// that is not exploding stores 0 | 2 = 2. Other balls keep the index from
				// GetAnimIndex.
				ballObj.BallGoesInTarget(this, true);
				if (ballObj.classType == 809)
				{
					BombBall bombBall2 = (BombBall)ballObj;
					extraInt = (bombBall2.explodeOn ? 1 : 0);
					extraInt |= (bombBall2.respawnerVersion ? 2 : 0);
				}
				else if (ballObj.classType == 861)
				{
					BrambleBall brambleBall2 = (BrambleBall)ballObj;
					extraInt = (brambleBall2.explodeOn ? 1 : 0);
				}
			}
		}
		if (ballClassType > -1)
		{
			if (base.OnScreen())
			{
				PigGameObj.PlaySound(MidGame.VACUUM_SUCK_BALL_SOUND);
			}
			if (ballClassType == 804)
			{
				// spikeBallCount goes up here for class 804 and down in SpecialBallsNeedSpitting
				// when one is spat.
				this.spikeBallCount++;
			}
			int freeSlot = -1;
			for (int i = 0; i < this.specialBallClassType.Length; i++)
			{
				if (this.specialBallClassType[i] == 0)
				{
					freeSlot = i;
					break;
				}
			}
			this.specialBallClassType[freeSlot] = ballClassType;
			this.specialBallExtraInt[freeSlot] = extraInt;
			this.specialBallSpitterIdLevel[freeSlot] = spitterIdLevel;
			this.specialBallObjIdLevel[freeSlot] = idLevel;
			this.specialBallBaseType[freeSlot] = ballType;
			// The count is rebuilt by scanning for non-zero slots instead of adding one, so it
			// matches what the arrays hold at this point.
			this.specialsWaitingCount = 0;
			for (int j = 0; j < this.specialBallClassType.Length; j++)
			{
				if (this.specialBallClassType[j] != 0)
				{
					this.specialsWaitingCount++;
				}
			}
			// Sucking a ball stops the object; the idle-direction update then accelerates it again
			// from zero.
			this.vel.set(0f);
			this.currSpeed = 0f;
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(this.pos);
			FxInfoPack.staticPack.newIdleAnimIndex = 0;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.startScale = 3f;
			FxInfoPack.staticPack.endScale = 3f;
			FlashObj.LaunchGroupSpread(1);
		}
		return false;
	}

	/// <summary>
	/// Searches the current objList from currIndex for a live object in the current level that
	/// holds class 800. It returns that pool index or -1, so callers can continue with the found
	/// index plus one.
	/// </summary>
	public static int GetFirstBalls(int currIndex)
	{
		for (int i = currIndex; i < PillBugVacuum.objList.Length; i++)
		{
			if (PillBugVacuum.objList[i] != null && !PillBugVacuum.objList[i].Deleted() && PillBugVacuum.objList[i].currentLevel == MidGame.CurrentLevel())
			{
				for (int j = 0; j < PillBugVacuum.objList[i].specialBallClassType.Length; j++)
				{
					if (PillBugVacuum.objList[i].specialBallClassType[j] == 800)
					{
						return i;
					}
				}
			}
		}
		return -1;
	}

	public override int GetBallCount()
	{
		// hasTennisBalls is refreshed only at the end of Update, so a ball sucked in earlier in
		// the frame is not counted until then.
		return this.hasTennisBalls;
	}

	/// <summary>
	/// Caps the result at 1 so each object counts as at most one arrow target.
	/// </summary>
	public override int GetBallCountForArrow()
	{
		if (this.GetBallCount() >= 1)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Counts live objects in the current level that hold at least one class 800 ball, using
	/// whichever pool objList points to.
	/// </summary>
	public static int ActiveYellowBallCount()
	{
		int count = 0;
		for (int i = 0; i < PillBugVacuum.objList.Length; i++)
		{
			if (PillBugVacuum.objList[i] != null && !PillBugVacuum.objList[i].Deleted() && PillBugVacuum.objList[i].currentLevel == MidGame.CurrentLevel())
			{
				count += PillBugVacuum.objList[i].GetBallCountForArrow();
			}
		}
		return count;
	}

	/// <summary>
	/// Unlike ActiveYellowBallCount, this adds up every class 800 slot; an object holding three
	/// such balls adds 3.
	/// </summary>
	public static int ActiveBallCount()
	{
		int count = 0;
		for (int i = 0; i < PillBugVacuum.objList.Length; i++)
		{
			if (PillBugVacuum.objList[i] != null && !PillBugVacuum.objList[i].Deleted() && PillBugVacuum.objList[i].currentLevel == MidGame.CurrentLevel())
			{
				for (int j = 0; j < PillBugVacuum.objList[i].specialBallClassType.Length; j++)
				{
					if (PillBugVacuum.objList[i].specialBallClassType[j] == 800)
					{
						count++;
					}
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Spits the first occupied slot, then shifts all five slot arrays left by one, which drops
	/// index 0 and clears the last index. For example, slots [A, B, 0, ...] become [B, 0, ...]
	/// after A is spat. spikesWaitingCount is recounted afterwards in every case.
	/// </summary>
	private void CheckForSpecialBallsToSpit()
	{
		if (this.specialsWaitingCount > 0)
		{
			int ballClassType = 0;
			int extraInt = 0;
			int newSpitterIdLevel = -1;
			int newObjIdLevel = -1;
			PillBugVacuum.BallType baseType = PillBugVacuum.BallType.UNSET_TYPE;
			for (int slot = 0; slot < this.specialBallClassType.Length; slot++)
			{
				if (this.specialBallClassType[slot] != 0)
				{
					ballClassType = this.specialBallClassType[slot];
					extraInt = this.specialBallExtraInt[slot];
					newSpitterIdLevel = this.specialBallSpitterIdLevel[slot];
					newObjIdLevel = this.specialBallObjIdLevel[slot];
					baseType = this.specialBallBaseType[slot];
					break;
				}
			}
			if (ballClassType != 0 && this.SpecialBallsNeedSpitting(ballClassType, extraInt, newSpitterIdLevel, newObjIdLevel))
			{
				// The loop leaves k at Length - 1 (14), the last slot, which is then cleared.
				int k = 0;
				for (k = 0; k < this.specialBallClassType.Length - 1; k++)
				{
					this.specialBallClassType[k] = this.specialBallClassType[k + 1];
					this.specialBallExtraInt[k] = this.specialBallExtraInt[k + 1];
					this.specialBallSpitterIdLevel[k] = this.specialBallSpitterIdLevel[k + 1];
					this.specialBallObjIdLevel[k] = this.specialBallObjIdLevel[k + 1];
					this.specialBallBaseType[k] = this.specialBallBaseType[k + 1];
				}
				this.specialBallClassType[k] = 0;
				this.specialBallExtraInt[k] = 0;
				this.specialBallSpitterIdLevel[k] = -1;
				this.specialBallObjIdLevel[k] = -1;
				this.specialBallBaseType[k] = PillBugVacuum.BallType.UNSET_TYPE;
			}
		}
		this.spikesWaitingCount = 0;
		for (int i = 0; i < this.specialBallClassType.Length; i++)
		{
			if (this.specialBallClassType[i] == 804)
			{
				this.spikesWaitingCount++;
			}
		}
	}

	private bool CanDoSuction()
	{
		// Suction needs the flag set by UpdateTurnOffSuction and a stored count below 15.
		return this.suctionOn && this.specialsWaitingCount < this.specialBallClassType.Length;
	}

	public override bool OtherBallCollision(BallObj otherBallObj)
	{
		if (otherBallObj.suckableBall && this.CanDoSuction())
		{
			// The suction point is 32 units ahead along aimAngle. A ball whose circle overlaps a
			// 128-radius circle around that point is pulled toward it.
			float suctionOfs = 32f;
			PigGameObj.scrapVec1.set(suctionOfs, 0f);
			MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.aimAngle));
			PigGameObj.scrapVec1.add(this.pos);
			if (CollHelp.CircleCircleHit(PigGameObj.scrapVec1, this.suctionDist, otherBallObj.pos, otherBallObj.hitWidthHalf, true))
			{
				PigGameObj.scrapVec2.set(PigGameObj.scrapVec1);
				PigGameObj.scrapVec2.subtract(otherBallObj.pos);
				PigGameObj.scrapVec2.normalize();
				// The pull grows with the frame step: with a step of 16 and suctionBallSpeed
				// 0.001, the ball gains 0.016 in speed toward the point on that call. The base
				// handler still runs afterwards and false is always returned.
				PigGameObj.scrapVec2.multiply(PillBugVacuum.suctionBallSpeed * MidGame.staticMidGame.frameTime.GetStep());
				otherBallObj.vel.add(PigGameObj.scrapVec2);
				otherBallObj.VelocityAdded();
			}
		}
		base.OtherBallCollision(otherBallObj);
		return false;
	}

	/// <summary>
	/// Copies the slot into the spit fields, spits it backwards and plays the effects, then clears
	/// specialClassTypeSpit. It returns true whatever happens.
	/// </summary>
	private bool SpecialBallsNeedSpitting(int newClassType, int newExtraInt, int newSpitterIdLevel, int newObjIdLevel)
	{
		this.specialClassTypeSpit = newClassType;
		this.specialExtraIntSpit = newExtraInt;
		this.specialSpitterIdLevel = newSpitterIdLevel;
		this.specialObjIdLevel = newObjIdLevel;
		if (this.specialClassTypeSpit > 0)
		{
			// spawnBallPos is placed 64 units behind the object. For example, facing right (206)
			// gives pos - (64, 0), and facing up (203) gives pos + (0, 64). If aimDir is zero, it
			// stays at pos.
			PillBugVacuum.spawnBallPos.set(this.pos);
			float spawnOfs = 64f;
			switch (this.getStateFromAimDir())
			{
			case 203:
				PillBugVacuum.spawnBallPos.add(0f, spawnOfs);
				break;
			case 204:
				PillBugVacuum.spawnBallPos.add(0f, -spawnOfs);
				break;
			case 205:
				PillBugVacuum.spawnBallPos.add(spawnOfs, 0f);
				break;
			case 206:
				PillBugVacuum.spawnBallPos.add(-spawnOfs, 0f);
				break;
			}
			PillBugVacuum.spawnBallDir.set(this.aimDir);
			PillBugVacuum.spawnBallDir.negate();
			// The ball leaves opposite to the aim: an aimAngle of 90 spits at 270.
			EightBallSpitter.SpitOutBall(this, this.specialClassTypeSpit, this.specialSpitterIdLevel, this.specialObjIdLevel, this.specialExtraIntSpit, this.aimAngle + 180f, 0f);
			if (this.specialClassTypeSpit == 804)
			{
				this.spikeBallCount--;
			}
			if (base.OnScreen())
			{
				PigGameObj.PlaySound(MidGame.VACUUM_SPIT_BALL_SOUND);
			}
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(this.pos);
			FxInfoPack.staticPack.newIdleAnimIndex = 0;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.startScale = 3f;
			FxInfoPack.staticPack.endScale = 3f;
			FlashObj.LaunchGroupSpread(1);
			this.specialClassTypeSpit = 0;
		}
		return true;
	}

	/// <summary>
	/// Checks every player in the list that has collision on, passes CanCheckPlayerColl and is not
	/// deleted.
	/// </summary>
	public override void PlayerTestAll(Player[] playerList, int playerListCurr)
	{
		for (int i = 0; i < playerListCurr; i++)
		{
			Player player = playerList[i];
			if (player != null && player.CollOn() && this.CanCheckPlayerColl(player) && !player.Deleted())
			{
				CollHelp.finalCollHit.Reset();
				PigGameObj.pushVec.set(0f);
				this.normalVec.set(0f);
				int hitCount = 0;
				bool alreadyDamaged = false;
				PigGameObj.scrapVec1.set(this.pos);
				PigGameObj.scrapVec1.subtract(player.getTargetingPos());
				float playerDist = PigGameObj.scrapVec1.length();
				// scrapVec1 points from the player to this object, so a negative dot with aimDir
				// means the player is ahead. For example, facing (1, 0) at x 100 with the player
				// at x 160 gives -60, so the player is in front.
				bool playerInFront = PigGameObj.scrapVec1.dot(this.aimDir) < 0f;
				// A player with a laugh distance can only trigger laughing, which needs the player
				// ahead. The scare check below runs only when the laugh distance is zero or less,
				// and ignores facing.
				if (player.getLaughDistAdd() > 0f)
				{
					if (playerDist < PillBugBase.testDist + player.getLaughDistAdd() && playerInFront && (this.testLOS(player.getTargetingPos()) || this.onTopWall) && this.currentState != STATE_STUNNED)
					{
						this.SetState(STATE_LAUGH);
					}
				}
				else if (player.getScareDistAdd() > 0f && playerDist < PillBugBase.testDist + player.getScareDistAdd() && (this.testLOS(player.getTargetingPos()) || this.onTopWall))
				{
					// lt is set to the player's position mirrored through this object, which is 2
					// * pos - player. For example, pos (100, 0) and player (150, 0) give lt (50,
					// 0), away from the player.
					PigGameObj.scrapVec1.set(player.getTargetingPos());
					PigGameObj.scrapVec1.subtract(this.pos);
					PigGameObj.scrapVec1.multiply(-1f);
					PigGameObj.scrapVec1.add(this.pos);
					this.lt.set(PigGameObj.scrapVec1);
					this.canAttackTimer.reset();
					this.brokeBlock = false;
					// Direction is re-picked and the sub-state set only when the object is not
					// already scared, so staying in range does not retrigger it every frame.
					if (this.subState != 2)
					{
						this.AimAtTargetPickState();
						this.SetSubState(2);
					}
				}
				PigGameObj.scrapVec1.set(this.pos);
				PigGameObj.scrapVec1.subtract(player.pos);
				float minDist = this.hitWidthHalf + player.hitWidthHalf;
				// When the two centres are closer than the sum of their half widths, minDist (60
				// for a player whose half width is also 30), the contact point is taken minDist
				// from the player along the centre line. Exactly coincident centres are skipped.
				if (PigGameObj.scrapVec1.length() < minDist && !PigGameObj.scrapVec1.isZero())
				{
					PigGameObj.scrapVec1.normalize();
					PigGameObj.scrapVec1.multiply(minDist);
					this.normalVec.add(PigGameObj.scrapVec1);
					PigGameObj.scrapVec1.add(player.pos);
					hitCount++;
					PigGameObj.pushVec.add(PigGameObj.scrapVec1);
				}
				if (hitCount > 0)
				{
					PigGameObj.pushVec.multiply(1f / (float)hitCount);
					this.normalVec.multiply(1f / (float)hitCount);
					if (!this.normalVec.isZero())
					{
						this.normalVec.normalize();
						// normalVec is the direction from the player to this object, and the
						// negation turns it toward the player. The player is pushed away at a
						// random speed between wallHitSpeedBounce and twice that value.
						this.normalVec.multiply(-(this.wallHitSpeedBounce + (float)CalnoLioBase.Rand.NextDouble() * this.wallHitSpeedBounce));
						DamageInfo.staticDamage.Clear();
						DamageInfo.staticDamage.instigator = this;
						DamageInfo.staticDamage.attackDir.set(this.normalVec);
						DamageInfo.staticDamage.damageAmount = 1;
						DamageInfo.staticDamage.damageType = 4;
						player.AddExternalVelocity(this.normalVec);
						// A boosting player hands this object a damage record instigated by the
						// player. Whether that stuns depends on the 634 check in DamageHit.
						if (!alreadyDamaged && player.IsBoostingAttack())
						{
							PigGameObj.scrapVec1.set(player.pos);
							PigGameObj.scrapVec1.subtract(this.pos);
							if (!PigGameObj.scrapVec1.isZero())
							{
								PigGameObj.scrapVec1.normalize();
							}
							MathHelp.AngToVector(this.aimAngle, PigGameObj.scrapVec2);
							DamageInfo.staticDamage.Clear();
							DamageInfo.staticDamage.instigator = player;
							DamageInfo.staticDamage.damager = player;
							DamageInfo.staticDamage.attackDir.set(player.mainVel);
							DamageInfo.staticDamage.attackPos.set(player.pos);
							DamageInfo.staticDamage.damageAmount = 1;
							DamageInfo.staticDamage.damageType = 2;
							this.DamageHit(DamageInfo.staticDamage);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Casts a probe from 25 units behind kh along aimDir. Its length is the direction vector times
	/// (hitWidthHalf - 5), which is 50 for a magnitude of 2. For example, facing (1, 0) with kh
	/// (100, 100) and direction (0, -2), it runs from (75, 100) to (75, 50). It returns true when
	/// no wall object is hit.
	/// </summary>
	private bool TestSideMove(float dirX, float dirY)
	{
		PigGameObj.lineStartPos.set(this.aimDir);
		PigGameObj.lineStartPos.multiply(-25f);
		PigGameObj.lineStartPos.add(this.kh);
		PigGameObj.lineEndPos.set(dirX, dirY);
		PigGameObj.lineEndPos.multiply(this.hitWidthHalf - 5f);
		PigGameObj.lineEndPos.add(PigGameObj.lineStartPos);
		PigGameObj hitObj = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, this.collHitFlags, this.collIgnoreFlags, 124, -1, -1);
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 0.3f, 1f);
		return hitObj == null;
	}

	private void SeekNewTarget(Vec2 lastTarget)
	{
		PigGameObj.scrapVec1.set(this.pos);
		PigGameObj.scrapVec1.subtract(lastTarget);
		// With lastTarget equal to pos, the direction is zero and lt keeps its old value.
		if (!PigGameObj.scrapVec1.isZero())
		{
			PigGameObj.scrapVec1.normalize();
			float seekDist = 300f;
			PigGameObj.scrapVec1.multiply(seekDist + 200f);
			// lt becomes the bug's position moved 500 units along the away-from-lastTarget
			// direction.
			this.lt.set(PigGameObj.scrapVec1);
			this.lt.add(this.pos);
		}
	}

	/// <summary>
	/// Counts consecutive wall hits landing within 100 units (squared 10000) of the previous one.
	/// For example, hits at (0,0), then (50,0) (2500, count 1), then (60,0) (100, count 2) trigger
	/// SeekNewTarget, which moves lt 500 units away from the latest hit.
	/// </summary>
	private void CheckHitPosAndSeekNewTarget(Vec2 thisHitPos)
	{
		if (thisHitPos.distanceSquared(this.lastPosHit) < this.lastPosHitDistSquared)
		{
			this.hitChanceSeekNewTarget++;
		}
		else
		{
			this.hitChanceSeekNewTarget = 0;
		}
		if (this.hitChanceSeekNewTarget > 1)
		{
			this.SeekNewTarget(thisHitPos);
		}
		this.lastPosHit.set(thisHitPos);
	}

	/// <summary>
	/// Reacts to a given pill bug at most once while pillbugHitTimer (3000) runs and never twice in
	/// a row to the same one. lastHitPillBug makes the next AimAtTargetPickState reverse direction.
	/// The flash is drawn at the midpoint of the two centres.
	/// </summary>
	public override void OtherPillbugHit(PillBugBase otherPillbug)
	{
		if (this.pillbugHitTimer.isReady() && this.ignorePillbug != otherPillbug)
		{
			this.lastHitPillBug = otherPillbug;
			this.ignorePillbug = otherPillbug;
			PigGameObj.scrapVec1.set(this.pos);
			PigGameObj.scrapVec1.subtract(otherPillbug.pos);
			if (!PigGameObj.scrapVec1.isZero())
			{
				this.SparkHit(otherPillbug);
				this.lastNormalHit.set(PigGameObj.scrapVec1);
				this.lastNormalHit.normalize();
				this.WallHitStateCheck();
				this.pillbugHitTimer.reset();
				PigGameObj.scrapVec1.set(this.pos);
				PigGameObj.scrapVec1.add(otherPillbug.pos);
				PigGameObj.scrapVec1.multiply(0.5f);
				PillBugBase.FlashEffects(PigGameObj.scrapVec1);
			}
		}
	}

	/// <summary>
	/// sparkTimer limits showers to one per 60 time units. The sparks appear sparkRadius (32) from
	/// pos toward the hit object and are aimed away from it.
	/// </summary>
	private void SparkHit(PigGameObj hitObj)
	{
		if (this.sparkTimer.isReady())
		{
			PigGameObj.scrapVec1.set(this.pos);
			PigGameObj.scrapVec1.subtract(hitObj.pos);
			if (!PigGameObj.scrapVec1.isZero())
			{
				PigGameObj.scrapVec1.normalize();
				PigGameObj.scrapVec2.set(PigGameObj.scrapVec1);
				PigGameObj.scrapVec1.multiply(-this.sparkRadius);
				PigGameObj.scrapVec1.add(this.pos);
				base.SparksShower(PigGameObj.scrapVec2, PigGameObj.scrapVec1);
				this.sparkTimer.reset();
			}
		}
	}

	/// <summary>
	/// Casts two short probes from kh to points 15 units ahead along aimAngle, offset 7.5 units to
	/// either side. For example, with pos (100, 100) and aimAngle 0, they end at (115, 107.5) and
	/// (115, 92.5).
	/// </summary>
	public override void WallTestAll(PigGameObj[] wallList, int wallListCurr)
	{
		PigGameObj.lineStartPos.set(this.kh);
		float lineScale = 0.5f;
		PigGameObj.lineEndPos.set(lineScale * this.hitWidthHalf, 0f);
		PigGameObj.scrapVec1.set(0f, lineScale * this.hitWidthHalf * 0.5f);
		MathHelp.RotateVector(PigGameObj.lineEndPos, MathHelp.toRadians(this.aimAngle));
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.aimAngle));
		PigGameObj.lineEndPos.add(PigGameObj.scrapVec1);
		PigGameObj.lineEndPos.add(this.pos);
		PigGameObj hitObj = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, this.collHitFlags, this.collIgnoreFlags, 158, 124, -1);
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 0.3f, 0.3f);
		if (hitObj != null)
		{
			// A probe that starts inside an object of class 8 puts it on the ignore list instead
			// of bouncing. The first probe makes an exception for class 78, which then falls
			// through to the bounce branch.
			if (CollHelp.resultCollHit.startInside && hitObj.classType != 78)
			{
				PigGameObj insideObj = (PigGameObj)CollHelp.resultCollHit.gameObj;
				if (insideObj.classType == 8)
				{
					base.AddToIgnoreList(insideObj);
				}
			}
			else
			{
				// The normal is recorded before bouncing so AimAtTargetPickState can choose a turn
				// across it.
				this.lastNormalHit.set(CollHelp.finalCollHit.normal);
				this.HitWallBounce(CollHelp.finalCollHit);
				this.CheckHitPosAndSeekNewTarget(CollHelp.finalCollHit.pos);
				PillBugBase.FlashEffects(CollHelp.finalCollHit.pos);
				this.SparkHit(hitObj);
			}
		}
		PigGameObj.lineEndPos.set(lineScale * this.hitWidthHalf, 0f);
		PigGameObj.scrapVec1.set(0f, lineScale * this.hitWidthHalf * 0.5f);
		MathHelp.RotateVector(PigGameObj.lineEndPos, MathHelp.toRadians(this.aimAngle));
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.aimAngle));
		// The second probe ends on the other side of the aim line, using the same start point.
		PigGameObj.lineEndPos.subtract(PigGameObj.scrapVec1);
		PigGameObj.lineEndPos.add(this.pos);
		hitObj = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, this.collHitFlags, this.collIgnoreFlags, 158, 124, -1);
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 0.6f, 0f);
		if (hitObj != null)
		{
			if (CollHelp.resultCollHit.startInside)
			{
				PigGameObj insideObj = (PigGameObj)CollHelp.resultCollHit.gameObj;
				if (insideObj.classType == 8)
				{
					base.AddToIgnoreList(insideObj);
					// After ignoring an object the second probe started inside, the method
					// returns.
					return;
				}
			}
			else
			{
				this.lastNormalHit.set(CollHelp.finalCollHit.normal);
				this.HitWallBounce(CollHelp.finalCollHit);
				this.CheckHitPosAndSeekNewTarget(CollHelp.finalCollHit.pos);
				PillBugBase.FlashEffects(CollHelp.finalCollHit.pos);
				this.SparkHit(hitObj);
			}
		}
	}

	/// <summary>
	/// Only the four idle-direction states switch to wall-hit wait; stunned, laugh and the other
	/// states keep their state when hit.
	/// </summary>
	private void WallHitStateCheck()
	{
		if (this.currentState == STATE_IDLE_UP || this.currentState == STATE_IDLE_DOWN || this.currentState == STATE_IDLE_LEFT || this.currentState == STATE_IDLE_RIGHT)
		{
			this.SetState(STATE_WALL_HIT_WAIT);
		}
	}

	/// <summary>
	/// Handles at most one bounce per frame; later hits in the same frame only snap back to kh. The
	/// first time the object finds itself inside a wall (and no player collision is flagged) it
	/// returns to kh, stops and waits. If it is still inside afterwards, it returns to kh but keeps
	/// oldVel.
	/// </summary>
	public override void HitWallBounce(CollHit collHit)
	{
		if (!this.hadWallCollision)
		{
			this.targetTestTimer.reset();
			if (CollHelp.finalCollHit.startInside)
			{
				if (this.stuckInsideSameCount == 0 && !this.hadPlayerCollision)
				{
					this.stuckInsideSameCount++;
					this.pos.set(this.kh);
					this.vel.set(0f);
					this.WallHitStateCheck();
				}
				else
				{
					this.pos.set(this.kh);
					this.vel.set(this.oldVel);
				}
			}
			else
			{
				// The push is the hit point minus the probe end left in lineEndPos by WallTestAll.
				// It moves the object back by the amount the probe overshot the wall.
				PigGameObj.pushVec.set(CollHelp.finalCollHit.pos);
				PigGameObj.pushVec.subtract(PigGameObj.lineEndPos);
				this.pos.add(PigGameObj.pushVec);
				this.vel.set(0f);
				this.WallHitStateCheck();
			}
		}
		else
		{
			this.pos.set(this.kh);
		}
		// Update clears this flag on the next gameplay frame. A frame with no wall hit also resets
		// stuckInsideSameCount.
		this.hadWallCollision = true;
	}

	public override bool HitPlayerCheck(Player player)
	{
		// Touching a player calls OutsideDamage on that player and reports false.
		player.OutsideDamage();
		return false;
	}

	public override void SetDeleted()
	{
		base.SetDeleted();
		// base.SetDeleted runs first, then the state is forced to STATE_DELETED.
		this.SetState(STATE_DELETED);
	}

	/// <summary>
	/// Runs only in the seeking sub-state. It aims at the target player when visible, otherwise at
	/// the nearest visible class 800 ball within 1600 units (squared 2,560,000). It switches to
	/// attacking when the target lies ahead on the travel axis and within 64 units across it. For
	/// example, facing (1, 0), an offset of (200, 40) attacks and (200, 70) does not.
	/// </summary>
	private void CheckToAttack()
	{
		if (this.subState != 0)
		{
			return;
		}
		PigGameObj.scrapVec1.set(this.targetPlayer.getTargetingPos());
		bool canSee = this.testLOS(PigGameObj.scrapVec1);
		PigGameObj.scrapVec1.subtract(this.pos);
		// When the player is not visible, it looks for the nearest class 800 ball to charge at.
		BallObj[] ballList = MidGame.CurrentLevel().ballList;
		int closestBall = -1;
		float closestDistSquared = 1600f;
		closestDistSquared *= closestDistSquared;
		PigGameObj.scrapVec2.set(this.pos);
		for (int i = 0; i < ballList.Length; i++)
		{
			if (ballList[i] != null && !ballList[i].Deleted() && ballList[i].classType == 800)
			{
				float distSquared = PigGameObj.scrapVec2.distanceSquared(ballList[i].pos);
				if (distSquared < closestDistSquared)
				{
					closestBall = i;
					closestDistSquared = distSquared;
				}
			}
		}
		if (!canSee && closestBall != -1)
		{
			PigGameObj.scrapVec1.set(ballList[closestBall].pos);
			canSee = this.testLOS(PigGameObj.scrapVec1);
			PigGameObj.scrapVec1.subtract(this.pos);
		}
		if (!canSee)
		{
			return;
		}
		// When moving along x, a target behind does not fall through to the y test, because
		// aimDir.y is zero for horizontal travel.
		if ((this.aimDir.x > 0f && PigGameObj.scrapVec1.x > 0f) || (this.aimDir.x < 0f && PigGameObj.scrapVec1.x < 0f))
		{
			if (Mathf.Abs(PigGameObj.scrapVec1.y) < PillBugVacuum.attackTargetRange)
			{
				this.SetSubState(1);
				return;
			}
		}
		else if ((this.aimDir.y > 0f && PigGameObj.scrapVec1.y > 0f) || (this.aimDir.y < 0f && PigGameObj.scrapVec1.y < 0f))
		{
			if (Mathf.Abs(PigGameObj.scrapVec1.x) < PillBugVacuum.attackTargetRange)
			{
				this.SetSubState(1);
				return;
			}
		}
	}

	/// <summary>
	/// Chooses the next idle-direction state. After a pill bug hit it reverses. After brokeBlock it
	/// keeps its heading. Otherwise it steers toward lt, first refreshing lt with the player's
	/// position when canAttackTimer is ready and the player is visible. It returns false when no
	/// clear way was found, and the callers in Update then call SeekNewTarget(lt) to move lt 500
	/// units further away.
	/// </summary>
	private bool AimAtTargetPickState()
	{
		if (this.lastHitPillBug != null)
		{
			// The reversal consumes lastHitPillBug, so the next call uses the normal steering.
			this.lastHitPillBug = null;
			if (this.aimDir.x > 0f)
			{
				this.SetState(STATE_IDLE_LEFT);
				return true;
			}
			if (this.aimDir.x < 0f)
			{
				this.SetState(STATE_IDLE_RIGHT);
				return true;
			}
			if (this.aimDir.y > 0f)
			{
				this.SetState(STATE_IDLE_UP);
				return true;
			}
			this.SetState(STATE_IDLE_DOWN);
			return true;
		}
		else
		{
			if (this.brokeBlock)
			{
				this.brokeBlock = false;
				if (this.aimDir.x > 0f)
				{
					this.SetState(STATE_IDLE_RIGHT);
				}
				else if (this.aimDir.x < 0f)
				{
					this.SetState(STATE_IDLE_LEFT);
				}
				else if (this.aimDir.y > 0f)
				{
					this.SetState(STATE_IDLE_DOWN);
				}
				else
				{
					this.SetState(STATE_IDLE_UP);
				}
				return true;
			}
			if (this.canAttackTimer.isReady())
			{
				PigGameObj.scrapVec1.set(this.targetPlayer.getTargetingPos());
				if (this.testLOS(PigGameObj.scrapVec1))
				{
					this.lt.set(PigGameObj.scrapVec1);
				}
			}
			PigGameObj.scrapVec1.set(this.lt);
			PigGameObj.scrapVec1.subtract(this.pos);
			// Launch zeroes lastNormalHit and only wall and pill bug hits set it, so this branch
			// picking the dominant axis toward lt applies only until the first hit. A blocked
			// choice falls out to return false.
			if (this.lastNormalHit.isZero())
			{
				if (Mathf.Abs(PigGameObj.scrapVec1.x) > Mathf.Abs(PigGameObj.scrapVec1.y))
				{
					if (PigGameObj.scrapVec1.x > 0f)
					{
						if (this.TestSideMove(2f, 0f))
						{
							this.SetState(STATE_IDLE_RIGHT);
							return true;
						}
					}
					else if (this.TestSideMove(-2f, 0f))
					{
						this.SetState(STATE_IDLE_LEFT);
						return true;
					}
				}
				else if (PigGameObj.scrapVec1.y > 0f)
				{
					if (this.TestSideMove(0f, 2f))
					{
						this.SetState(STATE_IDLE_DOWN);
						return true;
					}
				}
				else if (this.TestSideMove(0f, -2f))
				{
					this.SetState(STATE_IDLE_UP);
					return true;
				}
			}
			else
			{
				// turnDir cycles 0 to 3 on each call and breaks ties when both perpendicular ways
				// are open. Values 0 and 1 choose up and down. Values 2 and 3 choose left and
				// right. CheckToTurnTests also reads it.
				this.turnDir++;
				if (this.turnDir >= 4)
				{
					this.turnDir = 0;
				}
				// A mostly horizontal wall normal means a side wall, so the vertical directions
				// are tried. With both open, turnDir 0 goes up, 1 goes down, and 2 or 3 go down
				// because down is tested first.
				if (Mathf.Abs(this.lastNormalHit.x) > Mathf.Abs(this.lastNormalHit.y))
				{
					bool canGoDown = this.TestSideMove(0f, 2f);
					bool canGoUp = this.TestSideMove(0f, -2f);
					if (canGoDown && canGoUp)
					{
						CalnoLioBase.Rand.Next(30);
						if (this.turnDir == 0)
						{
							canGoDown = false;
						}
						else if (this.turnDir == 1)
						{
							canGoUp = false;
						}
					}
					if (canGoDown)
					{
						this.SetState(STATE_IDLE_DOWN);
						return true;
					}
					if (canGoUp)
					{
						this.SetState(STATE_IDLE_UP);
						return true;
					}
					// With both perpendicular ways blocked it reverses along x, but still returns
					// false.
					if (this.aimDir.x > 0f)
					{
						this.SetState(STATE_IDLE_LEFT);
					}
					else
					{
						this.SetState(STATE_IDLE_RIGHT);
					}
				}
				else
				{
					bool canGoLeft = this.TestSideMove(-2f, 0f);
					bool canGoRight = this.TestSideMove(2f, 0f);
					if (canGoLeft && canGoRight)
					{
						if (this.turnDir == 2)
						{
							canGoLeft = false;
						}
						if (this.turnDir == 3)
						{
							canGoRight = false;
						}
					}
					if (canGoLeft)
					{
						this.SetState(STATE_IDLE_LEFT);
						return true;
					}
					if (canGoRight)
					{
						this.SetState(STATE_IDLE_RIGHT);
						return true;
					}
					if (this.aimDir.y > 0f)
					{
						this.SetState(STATE_IDLE_UP);
					}
					else
					{
						this.SetState(STATE_IDLE_DOWN);
					}
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Maps aimDir to the four idle state values, checking x before y. A zero aimDir gives -1,
	/// which matches none of the cases in SpecialBallsNeedSpitting.
	/// </summary>
	private int getStateFromAimDir()
	{
		if (this.aimDir.x > 0f)
		{
			return 206;
		}
		if (this.aimDir.x < 0f)
		{
			return 205;
		}
		if (this.aimDir.y > 0f)
		{
			return 204;
		}
		if (this.aimDir.y < 0f)
		{
			return 203;
		}
		return -1;
	}

	/// <summary>
	/// Turns only in the perpendicular direction that turnDir currently selects, and only if the
	/// probe is clear. For example, moving horizontally with turnDir 1 tries down only. A turnDir
	/// that belongs to the other axis returns false.
	/// </summary>
	private bool CheckToTurnTests()
	{
		if (Mathf.Abs(this.aimDir.x) > Mathf.Abs(this.aimDir.y))
		{
			bool turnUp = this.turnDir == 0 && this.TestSideMove(0f, -2f);
			bool turnDown = this.turnDir == 1 && this.TestSideMove(0f, 2f);
			if (turnUp)
			{
				this.SetState(STATE_IDLE_UP);
				return true;
			}
			if (turnDown)
			{
				this.SetState(STATE_IDLE_DOWN);
				return true;
			}
		}
		else
		{
			bool turnLeft = this.turnDir == 2 && this.TestSideMove(-2f, 0f);
			bool turnRight = this.turnDir == 3 && this.TestSideMove(2f, 0f);
			if (turnLeft)
			{
				this.SetState(STATE_IDLE_LEFT);
				return true;
			}
			if (turnRight)
			{
				this.SetState(STATE_IDLE_RIGHT);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Only switches suction on; every SetState call switches it off again.
	/// </summary>
	private void UpdateTurnOffSuction(float timestep)
	{
		this.noSuckTimer.update(timestep);
		if (this.noSuckTimer.isReady())
		{
			this.suctionOn = true;
		}
	}

	/// <summary>
	/// Emits one tear effect whenever tearTimer is ready. The offset is taken from scaredOfVecs by
	/// facing: 1 right, 2 left, 3 up, 4 down, and 0 for any other state.
	/// </summary>
	protected void UpdateTears(float timestep)
	{
		this.tearTimer.update(timestep);
		if (this.tearTimer.isReady())
		{
			this.tearTimer.reset();
			switch (this.currentState)
			{
			case STATE_IDLE_LEFT:
				PigGameObj.scrapVec1.set(this.pos.x + this.scaredOfVecs[2].x, this.pos.y + this.scaredOfVecs[2].y);
				break;
			case STATE_IDLE_RIGHT:
				PigGameObj.scrapVec1.set(this.pos.x + this.scaredOfVecs[1].x, this.pos.y + this.scaredOfVecs[1].y);
				break;
			case STATE_IDLE_UP:
				PigGameObj.scrapVec1.set(this.pos.x + this.scaredOfVecs[3].x, this.pos.y + this.scaredOfVecs[3].y);
				break;
			case STATE_IDLE_DOWN:
				PigGameObj.scrapVec1.set(this.pos.x + this.scaredOfVecs[4].x, this.pos.y + this.scaredOfVecs[4].y);
				break;
			default:
				PigGameObj.scrapVec1.set(this.pos.x + this.scaredOfVecs[0].x, this.pos.y + this.scaredOfVecs[0].y);
				break;
			}
			PillBugOnFoot.ScaredTearsFX(PigGameObj.scrapVec1, false);
		}
	}

	public override void Update(FrameTime frameTime)
	{
		// Every timer and movement below uses this step scaled by lm, while bugAnim receives the
		// unscaled frameTime.
		float timestep = frameTime.GetStep() * this.lm;
		if (!PigGameBase.editorActive)
		{
			base.Update(frameTime);
		}
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			this.currentStateTime += timestep;
			// While stuck inside a wall, kh and oldVel stay frozen. Repeated restores therefore
			// return to the last free position instead of to a position already inside the wall.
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
				this.kh.set(this.pos);
				this.oldVel.set(this.vel);
			}
			// Position moves by velocity times step. For example, vel (0.25, 0) with a step of 16
			// moves 4 units in x.
			this.pos.add(timestep * this.vel.x, timestep * this.vel.y);
		}
		this.bugAnim.Update(frameTime);
		this.sparkTimer.update(timestep);
		this.fireTimer.update(timestep);
		this.subStateTimer += timestep;
		this.targetTestTimer.update(timestep);
		this.canAttackTimer.update(timestep);
		this.playerAcquiredTimer.update(timestep);
		this.pillbugHitTimer.update(timestep);
		this.currSpeed = this.vel.length();
		if (!PigGameBase.editorActive)
		{
			if (this.currentState != STATE_STUNNED)
			{
				// Suction pulling and attract particles run in every state except stunned.
				PillBugBase.UpdatePulling(this.pos, timestep, this.suctionDist, 0f, 0f, PillBugVacuum.ballPullMod);
				this.AttractParticlesUpdate();
			}
			switch (this.currentState)
			{
			case STATE_IDLE:
				// PickStartDirection always leaves this state through SetState, so this case runs
				// for one frame at a time.
				this.PickStartDirection();
				if (this.subState == 2)
				{
					this.UpdateTears(timestep);
				}
				break;
			case STATE_PLAYER_HIT:
				if (this.currentStateTime > PillBugBase.playerHitTime && !this.AimAtTargetPickState())
				{
					this.SeekNewTarget(this.lt);
				}
				this.WatchBounds();
				break;
			case STATE_START_UP:
				if (this.currentStateTime > this.startUpTime && !this.AimAtTargetPickState())
				{
					this.SeekNewTarget(this.lt);
				}
				this.WatchBounds();
				break;
			case STATE_IDLE_UP:
			case STATE_IDLE_DOWN:
			case STATE_IDLE_LEFT:
			case STATE_IDLE_RIGHT:
			{
				this.UpdateTurnOffSuction(timestep);
				// Speed builds toward flySpeed at 0.002 per time unit when seeking or scared and
				// at 0.0025 when attacking. For example, reaching driveSpeed 0.25 from rest takes
				// about 125 time units. vel is rebuilt from aimDir only while below the cap.
				if (this.currSpeed < this.flySpeed)
				{
					if (this.subState == 0 || this.subState == 2)
					{
						this.currSpeed += timestep * PillBugVacuum.accelDrive;
					}
					else
					{
						this.currSpeed += timestep * PillBugVacuum.accelAttack;
					}
					if (this.currSpeed > this.flySpeed)
					{
						this.currSpeed = this.flySpeed;
					}
					this.vel.set(this.aimDir);
					this.vel.multiply(this.currSpeed);
				}
				float x = this.pos.x;
				float y = this.pos.y;
				// Only the coordinate across the direction of travel is snapped to the grid, so
				// the object keeps to its lane. For example, facing (1, 0), pos.y is snapped and x
				// moves freely.
				if (!this.vel.isZero())
				{
					x = PigGameObj.FloatSnapToGrid(this.pos.x);
					y = PigGameObj.FloatSnapToGrid(this.pos.y);
					if (this.aimDir.x != 0f)
					{
						this.pos.y = y;
					}
					else
					{
						this.pos.x = x;
					}
				}
				if (this.subState == 0)
				{
					if (this.canAttackTimer.isReady())
					{
						this.CheckToAttack();
					}
					this.lookForTurnTimer.update(timestep);
					if (this.lookForTurnTimer.isReady())
					{
						if (this.takesNextTurn && this.CheckToTurnTests())
						{
							this.lookForTurnTimer.reset(PillBugVacuum.longTurnCheck);
							this.takesNextTurn = !this.takesNextTurn;
						}
						else
						{
							// Resetting to 0 makes the turn check repeat on the next frame until a
							// turn is taken; after a turn the long 700 delay applies.
							this.lookForTurnTimer.reset(0f);
						}
					}
				}
				else if (this.subState == 2)
				{
					this.UpdateTears(timestep);
					this.lookForTurnTimer.update(timestep);
					if (this.lookForTurnTimer.isReady())
					{
						if (this.takesNextTurn && this.CheckToTurnTests())
						{
							this.lookForTurnTimer.reset(PillBugVacuum.longTurnCheck);
							this.takesNextTurn = !this.takesNextTurn;
						}
						else
						{
							this.lookForTurnTimer.reset(0f);
						}
					}
				}
				this.WatchBounds();
				break;
			}
			case STATE_WALL_HIT_WAIT:
				if (this.subState == 2)
				{
					this.UpdateTears(timestep);
				}
				// With brokeBlock set, the object leaves after 100 time units instead of the usual
				// 1000.
				if ((this.brokeBlock && this.currentStateTime > this.brokeBlockWaitTime) || this.currentStateTime > this.startUpTime)
				{
					if (!this.AimAtTargetPickState())
					{
						this.SeekNewTarget(this.lt);
					}
				}
				this.WatchBounds();
				break;
			case STATE_STUNNED:
			{
				// The first stunned frame schedules a spit 600 time units out, then one stored
				// ball is spat every 300. For example, with three stored balls, spits come at 600,
				// 900 and 1200 if the stun lasts that long.
				if (this.ballsSpitTime == -1f)
				{
					this.ballsSpitTime = this.currentStateTime + 600f;
				}
				else if (this.currentStateTime > this.ballsSpitTime)
				{
					this.ballsSpitTime = this.currentStateTime + 300f;
					if (this.specialsWaitingCount > 0)
					{
						this.CheckForSpecialBallsToSpit();
						this.specialsWaitingCount--;
					}
				}
				this.vel.x = MathHelp.Decel(this.vel.x, timestep, this.decelMag);
				this.vel.y = MathHelp.Decel(this.vel.y, timestep, this.decelMag);
				this.UpdateSmoke(timestep);
				// On leaving stun, suction stays off and noSuckTimer restarts.
				if (this.currentStateTime > PillBugBase.stunnedTime)
				{
					this.noSuckTimer.reset();
					this.suctionOn = false;
					this.SetState(STATE_START_UP);
				}
				this.WatchBounds();
				break;
			}
			case STATE_INIT:
			{
				this.lt.set(MidGame.CurrentPlayer().pos);
				int tries = 0;
				// Adds 360 up to ten times, so any angle down to -3600 becomes non-negative. For
				// example, -45 becomes 315, which picks up. Angles of 270 or more, including 360
				// and above, also pick up.
				while (this.angle < 0f && tries < 10)
				{
					this.angle += 360f;
					tries++;
				}
				if (this.angle < 90f)
				{
					this.SetState(STATE_IDLE_RIGHT);
				}
				else if (this.angle < 180f)
				{
					this.SetState(STATE_IDLE_DOWN);
				}
				else if (this.angle < 270f)
				{
					this.SetState(STATE_IDLE_LEFT);
				}
				else
				{
					this.SetState(STATE_IDLE_UP);
				}
				// The editor angle is cleared after being turned into a direction, since Draw
				// rotates sprites by angle.
				this.angle = 0f;
				this.SetSubState(0);
				break;
			}
			case STATE_LAUGH:
				this.laughTimer.update(timestep);
				this.vel.x = MathHelp.Decel(this.vel.x, timestep, this.decelMag);
				this.vel.y = MathHelp.Decel(this.vel.y, timestep, this.decelMag);
				// Laugh ends when laughTimer (3000) is ready; SetState restarts it each time
				// laughing is re-triggered.
				if (this.laughTimer.isReady() && !this.AimAtTargetPickState())
				{
					this.SeekNewTarget(this.lt);
				}
				this.WatchBounds();
				break;
			}
			// The speed clamp to suckInSpeedMax applies after the state logic for every state
			// outside the editor.
			if (this.currSpeed > suckInSpeedMax)
			{
				this.currSpeed = suckInSpeedMax;
				this.vel.normalize();
				this.vel.multiply(this.currSpeed);
			}
		}
		// The collision rectangle is rebuilt from the moved position so the next collision tests
		// use it; the held ball count is refreshed last.
		this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		this.UpdateYellowBall();
	}

	private void UpdateYellowBall()
	{
		// Counts slots holding class 800; GetBallCount returns this count.
		this.hasTennisBalls = 0;
		for (int i = 0; i < this.specialBallClassType.Length; i++)
		{
			if (this.specialBallClassType[i] == 800)
			{
				this.hasTennisBalls++;
			}
		}
	}

	/// <summary>
	/// Emits one smoke puff per 60 time units while stunned, skipped when the particle option is
	/// below PARTICLE_OPTION_SOME.
	/// </summary>
	private void UpdateSmoke(float timestep)
	{
		this.smokeTimer.update(timestep);
		if (this.smokeTimer.isReady())
		{
			this.smokeTimer.reset();
			if (MidGame.particleOption >= MidGame.PARTICLE_OPTION_SOME)
			{
				FxInfoPack.staticPack.Clear();
				PigGameObj.scrapVec1.set(this.pos);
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
	}

	private void DrawBalls()
	{
		// A count of zero gives an infinite float step, but the loop body then never runs.
		float angleStep = 360f / (float)this.specialsWaitingCount;
		// The orbit turns 0.01 degrees per time unit in the state; for example, 1000 units in
		// gives 10 degrees past angle. Balls sit 12 units from pos plus the bag offset, evenly
		// spaced by 360 / count.
		float ballAngle = (this.angle + 0.01f * this.currentStateTime) % 360f;
		float ballRadius = 12f;
		for (int i = 0; i < this.specialsWaitingCount; i++)
		{
			// Only the first specialsWaitingCount slots are considered, and empty ones are skipped
			// without using up an angle step.
			if (this.specialBallClassType[i] > 0)
			{
				PigGameObj.scrapDrawVec1.set(ballRadius, 0f);
				MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(ballAngle));
				PigGameObj.scrapDrawVec1.add(this.pos);
				PigGameObj.scrapDrawVec2.set(this.bagOfs[this.animGroup]);
				PigGameObj.scrapDrawVec1.add(PigGameObj.scrapDrawVec2);
				if (this.specialBallBaseType[i] == PillBugVacuum.BallType.BALL_TYPE)
				{
					BallSpawner.DrawOutside(BallSpawner.GetAnimIndexFromClassType(this.specialBallClassType[i], this.specialBallExtraInt[i]), PigGameObj.scrapDrawVec1, 0f);
				}
				else if (this.specialBallBaseType[i] == PillBugVacuum.BallType.POWERUP_TYPE)
				{
					PowerupSpawner.DrawOutside(this.specialBallExtraInt[i], PigGameObj.scrapDrawVec1, 0f);
				}
				else if (this.specialBallBaseType[i] == PillBugVacuum.BallType.DISGUISE_TYPE)
				{
					DisguiseSpawner.DrawOutside(this.specialBallExtraInt[i], PigGameObj.scrapDrawVec1, 0f, false);
				}
				ballAngle += angleStep;
			}
		}
	}

	private void AttractParticlesUpdate()
	{
		// Once per attractFxTimer period, if on screen and suction is possible, launches four
		// particles around the point suctionDist ahead with this object as owner. aimAngle is
		// refreshed first from aimDir.
		if (this.attractFxTimer.isReady())
		{
			this.attractFxTimer.reset();
			if (base.OnScreen() && this.CanDoSuction())
			{
				this.aimAngle = MathHelp.toDegrees(MathHelp.VectorToAng(this.aimDir));
				FxInfoPack.staticPack.Clear();
				float spawnDist = this.suctionDist;
				PigGameObj.scrapVec1.set(spawnDist, 0f);
				MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.aimAngle));
				PigGameObj.scrapVec1.add(this.pos);
				FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);
				FxInfoPack.staticPack.newIdleAnimIndex = FxAttractParticles.ANIMS_BALL_IDLE;
				FxInfoPack.staticPack.newLoopingAnim = false;
				FxInfoPack.staticPack.startScale = (float)CalnoLioBase.Rand.NextDouble() * 2f + 0.7f;
				FxInfoPack.staticPack.spawnRangeX = 1.5f * this.suctionDist;
				FxInfoPack.staticPack.spawnRangeY = 1.5f * this.suctionDist;
				FxInfoPack.staticPack.endScale = 0.01f;
				FxInfoPack.staticPack.speedAdd = 0.2f;
				FxInfoPack.staticPack.speedMin = 0.01f;
				FxInfoPack.staticPack.newAlpha = (float)CalnoLioBase.Rand.NextDouble() * 0.7f + 0.2f;
				FxInfoPack.staticPack.accAdd = 0f;
				FxInfoPack.staticPack.accMin = 0.005f;
				FxInfoPack.staticPack.lifetime = (float)CalnoLioBase.Rand.NextDouble() * 100f + 100f;
				FxInfoPack.staticPack.newOwner = this;
				for (int i = 0; i < 4; i++)
				{
					FxAttractParticles.Launch();
				}
			}
		}
	}

	/// <summary>
	/// Draws once until drawComplete is cleared. The layer order is body, orbiting balls, bag, then
	/// bug, so the half-transparent bag covers the balls.
	/// </summary>
	public override void Draw()
	{
		if (!this.drawComplete)
		{
			float alpha = 0.5f;
			float pulseScale = PillBugVacuum.defaultScale;
			if (this.currentState != STATE_STUNNED)
			{
				// Outside stun the bag pulses by up to 0.25 around the default scale on a sine of
				// state time.
				pulseScale += 0.25f * Mathf.Sin(this.currentStateTime * 0.05f);
			}
			if (this.animGroup == 3 || this.animGroup == 2 || this.animGroup == 1)
			{
				this.currentAnim.ClampFrameNum();
				PigGameObj.scrapDrawVec1.set(this.bodyOfs[this.animGroup].x, this.bodyOfs[this.animGroup].y);
				// The body is drawn at pos plus half of bodyOfs. All bodyOfs entries are zero, so
				// it lands on pos.
				PigGameObj.scrapDrawVec1.subtract(0.5f * this.bodyOfs[this.animGroup].x, 0.5f * this.bodyOfs[this.animGroup].y);
				PigGameObj.scrapDrawVec1.add(this.pos);
				this.currentAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, this.scale, this.color, 0);
				this.DrawBalls();
				PigGameObj.scrapDrawVec1.set(this.bagOfs[this.animGroup]);
				PigGameObj.scrapDrawVec1.add(this.pos);
				float bagScaleX = pulseScale;
				if (this.animGroup == 2)
				{
					// Only left (group 2) flips the bag, to match the negative body scale set in
					// SetState.
					bagScaleX = -bagScaleX;
				}
				PigGameObj.scrapDrawVec2.set(bagScaleX, pulseScale);
				this.bagAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, PigGameObj.scrapDrawVec2, this.Red(), this.Green(), this.Blue(), alpha, 0);
				PigGameObj.scrapDrawVec1.set(this.bodyOfs[this.animGroup].x, this.bodyOfs[this.animGroup].y);
				PigGameObj.scrapDrawVec1.add(this.bugOfs[this.animGroup]);
				PigGameObj.scrapDrawVec1.add(this.pos);
				this.bugAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, this.scale, this.color, 0);
			}
			else if (this.animGroup == 0)
			{
				this.currentAnim.ClampFrameNum();
				PigGameObj.scrapDrawVec1.set(this.bodyOfs[this.animGroup].x, this.bodyOfs[this.animGroup].y);
				PigGameObj.scrapDrawVec1.subtract(0.5f * this.bodyOfs[this.animGroup].x, 0.5f * this.bodyOfs[this.animGroup].y);
				PigGameObj.scrapDrawVec1.add(this.pos);
				this.currentAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, this.scale, this.color, 0);
				this.DrawBalls();
				PigGameObj.scrapDrawVec1.set(this.bagOfs[this.animGroup]);
				PigGameObj.scrapDrawVec1.add(this.pos);
				PigGameObj.scrapDrawVec2.set(pulseScale, pulseScale);
				this.bagAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, PigGameObj.scrapDrawVec2, this.Red(), this.Green(), this.Blue(), alpha, 0);
				PigGameObj.scrapDrawVec1.set(this.bodyOfs[this.animGroup].x, this.bodyOfs[this.animGroup].y);
				PigGameObj.scrapDrawVec1.add(this.bugOfs[this.animGroup]);
				PigGameObj.scrapDrawVec1.add(this.pos);
				this.bugAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, this.scale, this.color, 0);
			}
			// Debug drawing shows the current lt target as a line and a small square.
			PigGameBase.debugDraw.DrawLine(this.pos, this.lt, 0f, 1f, 0.5f);
			PigGameBase.debugDraw.DrawRect(this.lt, 10f, 10f, 0f, 0f, 1f, 0.5f);
			this.drawComplete = true;
		}
	}

	/// <summary>
	/// Empty override, so no shadow is drawn for this object.
	/// </summary>
	public override void DrawShadow()
	{
	}

	private static SpriteSheet spriteSheet = null;
	private static SpriteSheet spriteSheetBug = null;
	private static SpriteAnimShared[] spriteAnimShared = null;
	private static float attackPlayerFrontRadius = 18f;
	private static float suctionBallSpeed = 0.001f;
	private static float ballPullMod = 3f;
	private static float accelDrive = 0.002f;
	private static float accelAttack = 0.0025f;
	private SpriteAnim bagAnim;
	private SpriteAnim bugAnim;
	/// <summary>
	/// Indexed by animGroup (0 up, 1 down, 2 left, 3 right); Draw and DrawBalls place the bag and
	/// the stored balls with it.
	/// </summary>
	private Vec2[] bagOfs = new Vec2[]
	{
		new Vec2(0f, 42f),
		new Vec2(0f, -50f),
		new Vec2(56f, 0f),
		new Vec2(-56f, 0f)
	};
	private Vec2[] bodyOfs = new Vec2[]
	{
		new Vec2(0f, 0f),
		new Vec2(0f, 0f),
		new Vec2(0f, 0f),
		new Vec2(0f, 0f)
	};
	/// <summary>
	/// Added to bodyOfs and pos to place the bug sprite for each animGroup.
	/// </summary>
	private Vec2[] bugOfs = new Vec2[]
	{
		new Vec2(0f, -20f),
		new Vec2(0f, -33f),
		new Vec2(-6.7f, -48f),
		new Vec2(6.7f, -48f)
	};
	private const int ANIMS_DRIVE_UP_CAR = 0;
	private const int ANIMS_DRIVE_UP_BAG = 1;
	private const int ANIMS_DRIVE_UP_BUG = 2;
	private const int ANIMS_LAUGH_UP_BUG = 3;
	private const int ANIMS_ANGRY_UP_BUG = 4;
	private const int ANIMS_CRYING_UP_BUG = 5;
	private const int ANIMS_DRIVE_DOWN_CAR = 10;
	private const int ANIMS_DRIVE_DOWN_BAG = 11;
	private const int ANIMS_DRIVE_DOWN_BUG = 12;
	private const int ANIMS_LAUGH_DOWN_BUG = 13;
	private const int ANIMS_ANGRY_DOWN_BUG = 14;
	private const int ANIMS_CRYING_DOWN_BUG = 15;
	private const int ANIMS_DRIVE_SIDE_CAR = 20;
	private const int ANIMS_DRIVE_SIDE_BAG = 21;
	private const int ANIMS_DRIVE_SIDE_BUG = 22;
	private const int ANIMS_LAUGH_SIDE_BUG = 23;
	private const int ANIMS_ANGRY_SIDE_BUG = 24;
	private const int ANIMS_CRYING_SIDE_BUG = 25;
	private const int ANIMS_MAX = 30;
	private int animGroup;
	private const int ANIM_GROUP_UP = 0;
	private const int ANIM_GROUP_DOWN = 1;
	private const int ANIM_GROUP_LEFT = 2;
	private const int ANIM_GROUP_RIGHT = 3;
	public const int objMax = 50;
	/// <summary>
	/// Points at objListGame or objListEditor; the static counting methods read whichever one was
	/// set last.
	/// </summary>
	public static PillBugVacuum[] objList;
	private static PillBugVacuum[] objListGame;
	private static PillBugVacuum[] objListEditor;
	private bool suctionOn;
	private PillBugBase ignorePillbug;
	/// <summary>
	/// Cycled by AimAtTargetPickState and read by CheckToTurnTests to decide which perpendicular
	/// turn is allowed.
	/// </summary>
	private int turnDir;
	private float aimAngle;
	private int hitChanceSeekNewTarget;
	/// <summary>
	/// Toggled on every wall or player hit and after each turn taken.
	/// </summary>
	private bool takesNextTurn;
	private const int SUB_STATE_SEEKING = 0;
	private const int SUB_STATE_ATTACKING = 1;
	private const int SUB_STATE_SCARED = 2;
	private int subState;
	private float subStateTimer;
	private float brokeBlockWaitTime = 100f;
	private float startUpTime = 1000f;
	private DelayTimer sparkTimer = new DelayTimer(60f);
	private DelayTimer fireTimer = new DelayTimer(60f);
	private DelayTimer smokeTimer = new DelayTimer(60f);
	private DelayTimer noSuckTimer = new DelayTimer(1500f);
	private float suctionDist = 128f;
	private float decelMag = 0.001f;
	private Vec2 aimDir = new Vec2();
	private const int specialMax = 15;
	private int spikesWaitingCount;
	/// <summary>
	/// Rebuilt by scanning in CollHitThisBall and reduced by one per spit in the stunned update.
	/// Suction and DrawBalls both depend on it.
	/// </summary>
	private int specialsWaitingCount;
	private int playerNum;
	private int specialClassTypeSpit;
	private int specialExtraIntSpit;
	private int spikeBallCount;
	private bool mirrored;
	/// <summary>
	/// Five parallel arrays of 15 (specialMax) describe one stored ball per index; class type 0
	/// marks an empty slot.
	/// </summary>
	private int[] specialBallClassType = new int[15];
	private int[] specialBallExtraInt = new int[15];
	private int[] specialBallSpitterIdLevel = new int[15];
	private int[] specialBallObjIdLevel = new int[15];
	private PillBugVacuum.BallType[] specialBallBaseType = new PillBugVacuum.BallType[15];
	private float sparkRadius = 32f;
	private float fireOfs = 50f;
	/// <summary>
	/// A zero vector means no hit has been recorded since Launch, which selects the steering branch
	/// toward lt.
	/// </summary>
	private Vec2 lastNormalHit = new Vec2();
	private int specialSpitterIdLevel = -1;
	private int specialObjIdLevel = -1;
	public int hasTennisBalls;
	private Vec2 lastPosHit = new Vec2(0f);
	/// <summary>
	/// A squared radius of 100 units for counting repeated wall hits.
	/// </summary>
	private float lastPosHitDistSquared = 10000f;
	/// <summary>
	/// -1 marks no spit scheduled; SetState restores it on every call.
	/// </summary>
	private float ballsSpitTime = -1f;
	private Vec2 spikeBallVec = new Vec2();
	public float playSpeed = 1f;
	private float driveSpeed = 0.25f;
	private float attackSpeed = 0.6f;
	/// <summary>
	/// Copied once, when static fields are set up, from the value PillBugOnFoot has at that time.
	/// </summary>
	private static float defaultScale = PillBugOnFoot.defaultScale;
	private DelayTimer targetTestTimer = new DelayTimer(500f);
	private DelayTimer canAttackTimer = new DelayTimer(2000f);
	private DelayTimer playerAcquiredTimer = new DelayTimer(3000f);
	private static float attackTargetRange = 64f;
	/// <summary>
	/// Static fields are set before any instance exists, so this timer starts at 700.
	/// </summary>
	private DelayTimer lookForTurnTimer = new DelayTimer(PillBugVacuum.longTurnCheck);
	private static float longTurnCheck = 700f;
	private DelayTimer pillbugHitTimer = new DelayTimer(3000f);
	private DelayTimer laughTimer = new DelayTimer(3000f);
	private DelayTimer tearTimer = new DelayTimer(100f);
	/// <summary>
	/// Tear emission offsets: index 0 is the default, then right, left, up and down.
	/// </summary>
	private Vec2[] scaredOfVecs = new Vec2[]
	{
		new Vec2(0f, -52f),
		new Vec2(6f, -52f),
		new Vec2(-6f, -52f),
		new Vec2(0f, -40f),
		new Vec2(-4f, -32f)
	};
	private static float spitBallTestDist = -20f;
	/// <summary>
	/// Shared static results of SpecialBallsNeedSpitting, written on each spit.
	/// </summary>
	public static Vec2 spawnBallPos = new Vec2();
	public static Vec2 spawnBallDir = new Vec2();

	/// <summary>
	/// Tells DrawBalls which spawner draws a slot; UNSET_TYPE marks an empty slot.
	/// </summary>
	public enum BallType
	{
		UNSET_TYPE,
		BALL_TYPE,
		POWERUP_TYPE,
		DISGUISE_TYPE
	}
}
