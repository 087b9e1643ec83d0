/// <summary>
/// Runs one electric eel enemy, taken from fixed pools of 50 that StaticLoad builds and LaunchObj
/// reuses. Launch enters STATE_INIT, which picks a move direction from angle and starts
/// STATE_CHASE. A chase is a short hop along aimDir toward a grid cell near the closest player,
/// followed by a 200–400 pause; after the pause the eel either zaps (STATE_ELECTRIC) if that player
/// is within attackDist or hops again. Barf moves it through TRAUMATIZED and CLEANING back to
/// waiting. Most methods fill and then read shared static scratch objects (scrapVec1,
/// lineStartPos/lineEndPos, CollHelp results, FxInfoPack.staticPack), so each fill must stay
/// directly before its use.
/// </summary>
public sealed class ElectricEel : PillBugBase
{
	/// <summary>
	/// Shared by every eel and created once in StaticLoad; LoadContent builds its animations from
	/// it, so StaticLoad must set it before any instance loads content.
	/// </summary>
	protected static SpriteSheet spriteSheet = null;
	protected static SpriteAnimShared[] spriteAnimShared = null;
	/// <summary>
	/// Slot indices into anims; LoadContent fills slots 0–4, and the PlayAnim calls in SetState use
	/// the matching literal numbers.
	/// </summary>
	protected const int ANIMS_SQUISH_RIGHT = 0;
	protected const int ANIMS_JUMP_RIGHT = 1;
	protected const int ANIMS_BARF_WAIT = 2;
	protected const int ANIMS_CLEANING = 3;
	protected const int ANIMS_ELECTRIC = 4;
	protected const int ANIMS_MAX = 5;
	private static Vec2 shadowOffset = new Vec2(0f, 30f);
	private static Vec2 armOffset = new Vec2(0.05f);
	private static Vec2[] eyeOffset = new Vec2[] { new Vec2(1.5f, -7.5f), new Vec2(7f, -7.5f) };
	/// <summary>
	/// Each of these durations is compared with currentStateTime, which Update advances by the
	/// frame step times lm: TRAUMATIZED lasts barfedOnTime, CLEANING lasts cleaningTime, ELECTRIC
	/// lasts electricTime, and the explosion fires when electricAttackTime is crossed.
	/// </summary>
	private static float barfedOnTime = 2100f;
	private static float cleaningTime = 5000f;
	private static float electricTime = 1500f;
	private static float electricAttackTime = 250f;
	/// <summary>
	/// Multiplied by bobTime inside Sin in Update, so with 0.006 one full bob cycle takes about
	/// 2π/0.006 ≈ 1047 step units.
	/// </summary>
	private static float bobTimeMod = 0.006f;
	private static Vec2 bodyOfs = new Vec2(0f, -10f);
	/// <summary>
	/// CHASE_WAIT compares the distance to the target player's targeting position with this value;
	/// below 128 the eel zaps, otherwise it hops again.
	/// </summary>
	private static float attackDist = 128f;
	private static float playerHitTime = 1500f;
	private static float barfyTime = 2500f;
	/// <summary>
	/// Sets the length of a hop. SetState also uses it to pick the vertical deceleration, so the
	/// upward speed reaches zero halfway through the hop.
	/// </summary>
	private static float chaseTime = 250f;
	/// <summary>
	/// Static, yet SetState rewrites it with a random 200–400 on every CHASE_WAIT entry, so the
	/// last eel to start waiting sets the wait length for all of them.
	/// </summary>
	private static float chaseWaitTime = 500f;
	/// <summary>
	/// Positive for right-facing; SetSubStateMove and the jump setup use its negative on scale.x to
	/// mirror the sprite for leftward motion.
	/// </summary>
	private static float defaultScale = 2f;
	private static float flySpeedBarfedOn = 0.09f;
	/// <summary>
	/// Chase speed is flySpeedRegular (set in SetState CHASE and the constructor); PLAYER_HIT uses
	/// flySpeedFrightened.
	/// </summary>
	private static float flySpeedFrightened = 0.14f;
	private static float flySpeedRegular = 0.275f;
	/// <summary>
	/// Length of the look-ahead segment WallTestAll casts along aimAngle while moving on the
	/// ground.
	/// </summary>
	private static int blockSize = 32;
	public float playSpeed = 1.7f;
	/// <summary>
	/// Current movement code set by SetSubStateMove; in CHASE, Update reads it to decide which axes
	/// must pass lt before the hop ends early.
	/// </summary>
	private int subStateMoveDir = 206;
	/// <summary>
	/// Copy of the player position taken by PickNewTarget in normal states; it is only drawn as a
	/// debug point.
	/// </summary>
	private Vec2 savedTargetPos = new Vec2(0f);
	/// <summary>
	/// State to resume once CheckOtherState runs; Launch and STATE_INIT set it to STATE_CHASE.
	/// </summary>
	private int otherState;
	private float subStateMoveTimer;
	/// <summary>
	/// Limits OtherPillbugHit to one response per 500 step units; Update advances it every frame.
	/// </summary>
	private DelayTimer pillbugHitTimer = new DelayTimer(500f);
	private DelayTimer showerBubbleTimer = new DelayTimer(200f);
	private float defaultWaitTime = 1000f;
	/// <summary>
	/// Eel-specific state ids, handled next to the inherited ones in SetState and Update.
	/// </summary>
	public const int STATE_CHASE = 271;
	public const int STATE_CHASE_WAIT = 278;
	public const int STATE_ELECTRIC = 279;
	private float bobTime;
	public const int objMax = 50;
	/// <summary>
	/// Points to whichever pool was last selected; both LaunchObj overloads reassign it before
	/// scanning, and StaticLoad leaves it on the editor pool.
	/// </summary>
	private static ElectricEel[] objList;
	private static ElectricEel[] objListGame;
	private static ElectricEel[] objListEditor;
	/// <summary>
	/// Set on entering TRAUMATIZED and cleared only by Launch, so it stays true through CLEANING
	/// and after it.
	/// </summary>
	private bool isBarfedOn;
	/// <summary>
	/// Sets the spacing of spark chunks during ELECTRIC; it is reset on entry so the first spark
	/// comes one interval in.
	/// </summary>
	private DelayTimer shockFxTimer = new DelayTimer(100f);
	private DelayTimer cleaningFxTimer = new DelayTimer(200f);
	private DelayTimer shakeTimer = new DelayTimer(500f);
	/// <summary>
	/// Overwritten by a sine every Update outside the editor (zero while traumatized), so these
	/// starting values only hold until the first update.
	/// </summary>
	private float bobY = 15f;
	private float bobArmY = 15f;
	private float bobYMod = 3f;
	private float bobArmYMod = 1.5f;
	private float chaseSpeedY;
	/// <summary>
	/// Eight probe results at 45° steps, filled by PickIntermediateTarget: null means the probe is
	/// clear, a wall means blocked, and the eel itself marks the forbidden reverse direction.
	/// </summary>
	private PigGameObj[] pathObstacles = new PigGameObj[8];
	private Vec2[] pathTargetPos = new Vec2[8];
	/// <summary>
	/// Probe vector of length 2 × hitWidthHalf = 48, rotated to each probe angle.
	/// </summary>
	private Vec2 forwardTestVec = new Vec2();
	/// <summary>
	/// Set only to axis or diagonal values such as (1,-1); diagonals are not normalized, so their
	/// length is about 1.41 and chase velocity is that much larger on diagonals.
	/// </summary>
	private Vec2 aimDir = new Vec2();
	/// <summary>
	/// aimDir expressed in degrees; WallTestAll and the probe loop convert it back with 0.017453292
	/// (π/180).
	/// </summary>
	private float aimAngle;

	/// <summary>
	/// Sets fixed per-instance collision, movement and sound parameters; the position, state and
	/// animations come later from LoadContent and Launch.
	/// </summary>
	public ElectricEel()
	{
		classType = 173;
		anims = new SpriteAnim[5];
		spriteAnimShared = new SpriteAnimShared[5];
		cellWidth = 48;
		cellHeight = 64;
		hitWidthHalf = 24f;
		hitHeightHalf = 24f;
		// Cached square of the half width, 24 × 24 = 576, for distance comparisons that skip a
		// square root.
		hitWidthSquared = hitWidthHalf * hitWidthHalf;
		worldType = 4;
		collHitFlags = 9;
		flySpeed = flySpeedRegular;
		canJump = true;
		collIgnoreFlags = 0;
		soundMaxDist = 500f;
		soundFullVolume = 50f;
		soundFullVolumeMod = 1f;
	}

	/// <summary>
	/// Only records the state; no transition happens until CheckOtherState runs.
	/// </summary>
	private void SetOtherState(int newState)
	{
		otherState = newState;
	}

	/// <summary>
	/// Switches to otherState only from start-up, chase, chase-wait or player-hit; in any other
	/// state the call does nothing.
	/// </summary>
	private void CheckOtherState()
	{
		if (currentState == STATE_START_UP || currentState == STATE_CHASE || currentState == STATE_CHASE_WAIT || currentState == STATE_PLAYER_HIT)
		{
			SetState(otherState);
		}
	}

	/// <summary>
	/// Applies a movement code. Each of the eight directional codes retargets the closest player,
	/// stops motion, sets aimDir, mirrors the sprite for leftward x (the pure vertical codes keep
	/// scale), and sets lt to the grid-snapped position moved blockSizeDouble along aimDir, which
	/// is the cell Update watches for arrival. Code 231 freezes the eel; code 232 drifts it toward
	/// lt at 0.025. Both turn collision off. aimAngle is always recomputed at the end; for 231 and
	/// 232 it keeps the old aimDir.
	/// </summary>
	public void SetSubStateMove(int newState)
	{
		int prevMoveDir = subStateMoveDir;
		// Restarts the timer for the new movement.
		subStateMoveTimer = 0f;
		subStateMoveDir = newState;
		switch (subStateMoveDir)
		{
		case 244:
			targetPlayer = MidGame.ClosestCurrentPlayer(pos);
			currSpeed = 0f;
			vel.@set(0f);
			aimDir.@set(1f, -1f);
			Scale(defaultScale);
			lt.@set(PigGameObj.FloatSnapToGrid(pos.x) + PigGameObj.blockSizeDouble, PigGameObj.FloatSnapToGrid(pos.y) - PigGameObj.blockSizeDouble);
			break;
		case 247:
			targetPlayer = MidGame.ClosestCurrentPlayer(pos);
			currSpeed = 0f;
			vel.@set(0f);
			aimDir.@set(-1f, -1f);
			Scale(0f - defaultScale, defaultScale);
			lt.@set(PigGameObj.FloatSnapToGrid(pos.x) - PigGameObj.blockSizeDouble, PigGameObj.FloatSnapToGrid(pos.y) - PigGameObj.blockSizeDouble);
			break;
		case 245:
			targetPlayer = MidGame.ClosestCurrentPlayer(pos);
			currSpeed = 0f;
			vel.@set(0f);
			aimDir.@set(1f, 1f);
			Scale(defaultScale);
			lt.@set(PigGameObj.FloatSnapToGrid(pos.x) + PigGameObj.blockSizeDouble, PigGameObj.FloatSnapToGrid(pos.y) + PigGameObj.blockSizeDouble);
			break;
		case 246:
			targetPlayer = MidGame.ClosestCurrentPlayer(pos);
			currSpeed = 0f;
			vel.@set(0f);
			aimDir.@set(-1f, 1f);
			Scale(0f - defaultScale, defaultScale);
			lt.@set(PigGameObj.FloatSnapToGrid(pos.x) - PigGameObj.blockSizeDouble, PigGameObj.FloatSnapToGrid(pos.y) + PigGameObj.blockSizeDouble);
			break;
		case 206:
			targetPlayer = MidGame.ClosestCurrentPlayer(pos);
			currSpeed = 0f;
			vel.@set(0f);
			aimDir.@set(1f, 0f);
			Scale(defaultScale);
			lt.@set(PigGameObj.FloatSnapToGrid(pos.x) + PigGameObj.blockSizeDouble, PigGameObj.FloatSnapToGrid(pos.y));
			break;
		case 205:
			targetPlayer = MidGame.ClosestCurrentPlayer(pos);
			currSpeed = 0f;
			vel.@set(0f);
			aimDir.@set(-1f, 0f);
			Scale(0f - defaultScale, defaultScale);
			lt.@set(PigGameObj.FloatSnapToGrid(pos.x) - PigGameObj.blockSizeDouble, PigGameObj.FloatSnapToGrid(pos.y));
			break;
		case 203:
			targetPlayer = MidGame.ClosestCurrentPlayer(pos);
			currSpeed = 0f;
			vel.@set(0f);
			aimDir.@set(0f, -1f);
			lt.@set(PigGameObj.FloatSnapToGrid(pos.x), PigGameObj.FloatSnapToGrid(pos.y) - PigGameObj.blockSizeDouble);
			break;
		case 204:
			targetPlayer = MidGame.ClosestCurrentPlayer(pos);
			currSpeed = 0f;
			vel.@set(0f);
			aimDir.@set(0f, 1f);
			lt.@set(PigGameObj.FloatSnapToGrid(pos.x), PigGameObj.FloatSnapToGrid(pos.y) + PigGameObj.blockSizeDouble);
			break;
		case 231:
			CollOn(false);
			vel.@set(0f);
			break;
		case 232:
			CollOn(false);
			// Velocity becomes the direction from pos toward lt, normalized and scaled to 0.025
			// per step unit.
			vel.@set(lt);
			vel.subtract(pos);
			vel.normalize();
			vel.multiply(0.025f);
			break;
		}
		// VectorToAng returns radians; multiplying by 57.29578 (180/π) gives degrees, the unit
		// used for aimAngle everywhere else.
		aimAngle = 57.29578f * MathHelp.VectorToAng(aimDir);
	}

	/// <summary>
	/// Clears the shared pack first so fields from the previous effect don't carry over, then
	/// launches one reddish flash, owned by this eel, that shrinks from scale 10 to 1 over 300.
	/// </summary>
	private void DoDarkFlash()
	{
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.@set(pos);
		FxInfoPack.staticPack.newIdleAnimIndex = 4;
		FxInfoPack.staticPack.attachMatchAngle = false;
		FxInfoPack.staticPack.newOwner = this;
		FxInfoPack.staticPack.newRed = 0.8f;
		FxInfoPack.staticPack.newAlpha = 0.8f;
		FxInfoPack.staticPack.startScale = 10f;
		FxInfoPack.staticPack.endScale = 1f;
		FxInfoPack.staticPack.lifetime = 300f;
		FlashObj.LaunchGroupSpread(1);
	}

	/// <summary>
	/// Entry actions run only on a real state change, so setting the current state again restarts
	/// no sounds, effects or timers. Leaving ELECTRIC turns collision back on, because the zap
	/// turns it off partway through.
	/// </summary>
	public override void SetState(int newState)
	{
		if (currentState != newState)
		{
			if (currentState == STATE_ELECTRIC)
			{
				CollOn(true);
			}
			base.SetState(newState);
			switch (currentState)
			{
			case STATE_ELECTRIC:
			{
				// The zap sound plays only when the eel is visible, but the flash, spark timer and
				// animation always start.
				if (OnScreen())
				{
					PigGameObj.PlaySound(MidGame.EEL_ZAP_SOUND);
				}
				DoDarkFlash();
				shockFxTimer.reset();
				PlayAnim(4, playSpeed);
				break;
			}
			case STATE_JUMPING:
			{
				float volume = GetVolumeFromPos(MidGame.CurrentPlayer().pos, 600f, 100f);
				if (OnScreen())
				{
					PigGameObj.PlaySound(MidGame.BALL_JUMP_SOUND1, volume);
				}
				ClearJumpTarget();
				angle = 0f;
				angleTarget = 0f;
				// Starts the jump's vertical speed from the ball's constant; CalculateJumpInfo
				// then derives the arc, and kl is clamped so the eel never starts below ground.
				kj = BallObj.jumpSpeedZStart;
				CalculateJumpInfo();
				if (kl < 0f)
				{
					kl = 0f;
				}
				// Faces by the last frame's horizontal velocity; a zero x falls into the second
				// test and faces right.
				if (oldVel.x < 0f)
				{
					scale.x = 0f - UnityEngine.Mathf.Abs(defaultScale);
				}
				else if (oldVel.x >= 0f)
				{
					scale.x = UnityEngine.Mathf.Abs(defaultScale);
				}
				// Collision stays off for the whole jump; FallingLandCheck turns it back on at
				// landing.
				CollOn(false);
				PlayAnim(1, playSpeed);
				break;
			}
			// Starts one hop. With hopSpeed 0.25 and chaseTime 250, kk = -0.25/125 = -0.002, so
			// the rise stops at 125 and the peak is 0.25×125 − 0.5×0.002×125² = 15.625 above the
			// base height. PickNewTarget must come first: PickIntermediateTarget measures its
			// probes against the lt it sets, and then overwrites lt with the chosen cell through
			// SetSubStateMove.
			case STATE_CHASE:
			{
				float volume = GetVolumeFromPos(MidGame.CurrentPlayer().pos, 600f, 100f);
				if (OnScreen() && MidGame.staticMidGame.LevelGameplayRunning())
				{
					PigGameObj.PlaySound(MidGame.EEL_JUMP_SOUND, volume);
				}
				StartSquishInY(0.5f, 0.5f);
				flySpeed = flySpeedRegular;
				float hopSpeed = 0.25f;
				kj = hopSpeed;
				kk = (0f - hopSpeed) / (0.5f * chaseTime);
				// The hop starts from the roof height on top of a wall and from the ground
				// otherwise.
				if (onTopWall)
				{
					kl = roofZHeightTopWall;
				}
				else
				{
					kl = 0f;
				}
				PlayAnim(1, playSpeed);
				PickNewTarget();
				PickIntermediateTarget(canFlip: false);
				break;
			}
			case STATE_CHASE_WAIT:
				CollOn(true);
				// Gives a wait between 200 and 400 step units.
				chaseWaitTime = (float)CalnoLioBase.Rand.NextDouble() * 200f + 200f;
				if (onTopWall)
				{
					kl = roofZHeightTopWall;
				}
				else
				{
					kl = 0f;
				}
				StartSquishInX(1f, 1f);
				PlayAnim(0, playSpeed);
				vel.@set(0f);
				break;
			case STATE_TRAUMATIZED:
				kl = 0f;
				// Freezes the eel, marks it barfed on and starts the dripping and the barf
				// animation; Update later moves it on to CLEANING.
				isBarfedOn = true;
				currSpeed = 0f;
				vel.@set(0f);
				shakeTimer.readyUp();
				MakeDrippingBarf();
				PlayAnim(2, playSpeed);
				break;
			case STATE_CLEANING:
				kl = 0f;
				angle = 0f;
				// Restarting the timer delays the first barf bits by one interval.
				cleaningFxTimer.reset();
				PlayAnim(3, playSpeed);
				vel.@set(0f);
				break;
			case STATE_PLAYER_HIT:
			{
				float volume = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
				PickNewTarget();
				// canFlip true lets the direction search pick the reverse of the current aim
				// without treating it as blocked.
				PickIntermediateTarget(canFlip: true);
				if (OnScreen())
				{
				}
				break;
			}
			case STATE_WALL_HIT_WAIT:
				vel.@set(0f);
				break;
			}
		}
	}

	/// <summary>
	/// Builds the two 50-eel pools (game and editor) only on the first call, after the sprite sheet
	/// exists, because LoadContent needs it. Every call then marks every eel in both pools deleted,
	/// freeing all slots for the next level.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		if (objListGame == null)
		{
			objListGame = new ElectricEel[50];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new ElectricEel();
				objListGame[i].LoadContent();
			}
			objListEditor = new ElectricEel[50];
			for (int j = 0; j < objListEditor.Length; j++)
			{
				objListEditor[j] = new ElectricEel();
				objListEditor[j].LoadContent();
			}
		}
		objList = objListGame;
		for (int k = 0; k < objList.Length; k++)
		{
			objList[k].SetDeleted();
		}
		objList = objListEditor;
		for (int l = 0; l < objList.Length; l++)
		{
			objList[l].SetDeleted();
		}
	}

	/// <summary>
	/// Allocates the probe points and builds the five animations. Slots 0–3 take consecutive cells
	/// on the row at y 800, x = 288, 336, 384, 432 (one frame each, two for slot 3); slot 4 starts
	/// at (256, 864) with two frames. The 600,600 position is only a default until Launch.
	/// </summary>
	public override void LoadContent()
	{
		for (int i = 0; i < pathTargetPos.Length; i++)
		{
			pathTargetPos[i] = new Vec2(0f);
		}
		int animIndex = 1;
		cellWidth = 48;
		cellHeight = 64;
		int cellx = 288;
		int celly = 800;
		animIndex = 0;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(cellx, celly), 1, animTimePerFrame);
		cellx += cellWidth;
		animIndex = 1;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(cellx, celly), 1, animTimePerFrame);
		cellx += cellWidth;
		animIndex = 2;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(cellx, celly), 1, animTimePerFrame);
		cellx += cellWidth;
		animIndex = 3;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(cellx, celly), 2, animTimePerFrame);
		cellx += cellWidth;
		cellx = 256;
		celly = 864;
		animIndex = 4;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(cellx, celly), 2, animTimePerFrame);
		cellx += cellWidth;
		PlayAnim(0, playSpeed);
		pos.x = 600f;
		pos.y = 600f;
		Scale(defaultScale);
		origin.@set(0.5f, 0.7f);
	}

	/// <summary>
	/// Picks the pool by editor mode and launches the first deleted eel that the current level
	/// accepts. Returns null when no slot qualifies, so callers must handle a full pool.
	/// </summary>
	public static ElectricEel LaunchObj(Vec2 newSpawnPos)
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
	/// Always uses the game pool; LoadLevelData must fill pos before Launch, which reads it as the
	/// spawn point.
	/// </summary>
	public static ElectricEel LaunchObj(System.IO.StringReader scanner, bool verbose)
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
	/// Resets one pooled eel. kh and lastSpawnPos are set to the spawn point, so the first wall
	/// probe and stuck-inside snapback start from there; the state becomes INIT, with CHASE queued
	/// as otherState.
	/// </summary>
	public void Launch(Vec2 newPos)
	{
		Spawn();
		squishScale.@set(defaultScale, defaultScale);
		partType = -1;
		pos.@set(newPos);
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		stuckInsideSameCount = 0;
		hadPlayerCollision = false;
		isBarfedOn = false;
		lastHitPillBug = null;
		CollOn(true);
		vel.@set(0f);
		aimDir.@set(1f, 0f);
		kh.@set(pos);
		lastSpawnPos.@set(pos);
		oldVel.@set(vel);
		SetState(STATE_INIT);
		SetOtherState(STATE_CHASE);
	}

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	public override bool DamageHit(DamageInfo damageInfo)
	{
		return false;
	}

	/// <summary>
	/// Pushes overlapping players away. With the eel at (100,100) and a player at (80,100), the
	/// offset is (20,0), shorter than 24+24=48, so the normal becomes (48,0); it is then normalized
	/// and multiplied by −(b + rand·b), where b is wallHitSpeedBounce, giving the player an x speed
	/// between −b and −2b. Coincident centers are skipped because they have no direction.
	/// </summary>
	public override void PlayerTestAll(Player[] playerList, int playerListCurr)
	{
		for (int i = 0; i < playerListCurr; i++)
		{
			Player player = playerList[i];
			if (player != null && player.CollOn() && CanCheckPlayerColl(player) && !player.Deleted())
			{
				CollHelp.finalCollHit.Reset();
				PigGameObj.pushVec.@set(0f);
				normalVec.@set(0f);
				int hitCount = 0;
				PigGameObj.scrapVec1.@set(pos);
				PigGameObj.scrapVec1.subtract(player.pos);
				float pushDistance = hitWidthHalf + player.hitWidthHalf;
				if (PigGameObj.scrapVec1.length() < pushDistance && !PigGameObj.scrapVec1.isZero())
				{
					PigGameObj.scrapVec1.normalize();
					PigGameObj.scrapVec1.multiply(pushDistance);
					normalVec.@add(PigGameObj.scrapVec1);
					PigGameObj.scrapVec1.@add(player.pos);
					hitCount++;
					PigGameObj.pushVec.@add(PigGameObj.scrapVec1);
				}
				if (hitCount <= 0)
				{
					continue;
				}
				PigGameObj.pushVec.multiply(1f / (float)hitCount);
				normalVec.multiply(1f / (float)hitCount);
				if (!normalVec.isZero())
				{
					normalVec.normalize();
					normalVec.multiply(0f - (wallHitSpeedBounce + (float)CalnoLioBase.Rand.NextDouble() * wallHitSpeedBounce));
					DamageInfo.staticDamage.Clear();
					DamageInfo.staticDamage.instigator = this;
					DamageInfo.staticDamage.attackDir.@set(normalVec);
					DamageInfo.staticDamage.damageAmount = 1;
					DamageInfo.staticDamage.damageType = 4;
					if (currentState == STATE_TRAUMATIZED || currentState == STATE_CLEANING)
					{
						player.AddExternalVelocity(normalVec);
					}
					else
					{
						player.AddExternalVelocity(normalVec);
					}
				}
			}
		}
	}

	/// <summary>
	/// Reacts to another pillbug at most once per 500 step units and ignores a contact at exactly
	/// the same position.
	/// </summary>
	public override void OtherPillbugHit(PillBugBase otherPillbug)
	{
		if (pillbugHitTimer.isReady())
		{
			lastHitPillBug = otherPillbug;
			PigGameObj.scrapVec1.@set(pos);
			PigGameObj.scrapVec1.subtract(otherPillbug.pos);
			if (!PigGameObj.scrapVec1.isZero())
			{
				WallHitStateCheck();
				pillbugHitTimer.reset();
				PigGameObj.scrapVec1.@set(pos);
				PigGameObj.scrapVec1.@add(otherPillbug.pos);
				PigGameObj.scrapVec1.multiply(0.5f);
			}
		}
	}

	/// <summary>
	/// Does nothing while waiting or at rest. Otherwise it tests walls in the air, tests the
	/// surface below while on top of a wall, or casts a ground segment from last frame's position
	/// kh to 32 units ahead of pos along aimAngle. That segment covers both this frame's movement
	/// and the space just ahead.
	/// </summary>
	public override void WallTestAll(PigGameObj[] wallList, int wallListCurr)
	{
		if (currentState == STATE_CHASE_WAIT || vel.isZero())
		{
			return;
		}
		if (isJumping())
		{
			TestWallsInAir();
		}
		else if (onTopWall)
		{
			OnTopWallTestAll();
		}
		else
		{
			PigGameObj.lineStartPos.@set(kh);
			PigGameObj.lineEndPos.@set(blockSize, 0f);
			MathHelp.RotateVector(PigGameObj.lineEndPos, 0.017453292f * aimAngle);
			PigGameObj.lineEndPos.@add(pos);
			PigGameObj wallHit = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1, collIgnoreFlags);
			PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 0.3f, 0.3f);
			if (wallHit != null)
			{
				// Walls with flag 8 get only HitWallReaction; other walls also get a direct
				// bounce, unless the segment started inside a class-8 object, which is added to
				// the ignore list instead.
				if ((wallHit.collFlags & 8) != 0)
				{
					HitWallReaction(wallHit);
				}
				else
				{
					if (CollHelp.resultCollHit.startInside)
					{
						PigGameObj startInsideObj = (PigGameObj)CollHelp.resultCollHit.gameObj;
						if (startInsideObj.classType == 8)
						{
							AddToIgnoreList(startInsideObj);
							return;
						}
					}
					HitWallReaction(wallHit);
					// HitWallReaction may have bounced already; HitWallBounce sets
					// hadWallCollision and checks it first, so only one push happens per frame.
					HitWallBounce(CollHelp.finalCollHit);
					return;
				}
			}
			// A second pass over the same segment runs when collFlags has bit 0x80, whether or not
			// a wall was hit above.
			if ((collFlags & 0x80) != 0)
			{
				MidGame.CurrentLevel().BallObjHitWallObjs(this, PigGameObj.lineStartPos, PigGameObj.lineEndPos, testBump: true);
			}
		}
	}

	private void WallHitStateCheck()
	{
	}

	/// <summary>
	/// A segment that began inside something other than class 78 only updates the ignore list.
	/// While on fire, the eel changes the state of hit blocks of class 126 and 124. Classes 124, 9
	/// and 158 never cause a bounce.
	/// </summary>
	private void HitWallReaction(PigGameObj hitBlock)
	{
		if (CollHelp.resultCollHit.startInside && hitBlock.classType != 78)
		{
			PigGameObj startInsideObj = (PigGameObj)CollHelp.resultCollHit.gameObj;
			if (startInsideObj.classType == 8)
			{
				AddToIgnoreList(startInsideObj);
			}
			return;
		}
		if (currentState == STATE_ON_FIRE)
		{
			if (hitBlock.classType == 126 && hitBlock.currentState != 2)
			{
				hitBlock.SetState(2);
			}
			if (hitBlock.classType == 124 && hitBlock.currentState != 4)
			{
				hitBlock.SetState(4);
			}
		}
		if (hitBlock.classType != 124 && hitBlock.classType != 9 && hitBlock.classType != 158)
		{
			HitWallBounce(CollHelp.finalCollHit);
		}
	}

	/// <summary>
	/// Runs at most once per frame; Update clears hadWallCollision. Starting inside a wall snaps
	/// pos back to kh, but only on the first stuck frame and only when no player collision
	/// happened. Otherwise pos moves by (hit point − probe end); for example, a probe end at x 150
	/// hitting at x 140 shifts the eel by −10. It reads the shared CollHelp.finalCollHit, not its
	/// argument.
	/// </summary>
	public override void HitWallBounce(CollHit collHit)
	{
		if (!hadWallCollision)
		{
			if (CollHelp.finalCollHit.startInside)
			{
				if (stuckInsideSameCount == 0 && !hadPlayerCollision)
				{
					stuckInsideSameCount++;
					pos.@set(kh);
					WallHitStateCheck();
				}
			}
			else
			{
				PigGameObj.pushVec.@set(CollHelp.finalCollHit.pos);
				PigGameObj.pushVec.subtract(PigGameObj.lineEndPos);
				pos.@add(PigGameObj.pushVec);
				WallHitStateCheck();
			}
		}
		hadWallCollision = true;
	}

	/// <summary>
	/// Every player contact check calls OutsideDamage on the player and reports false.
	/// </summary>
	public override bool HitPlayerCheck(Player player)
	{
		player.OutsideDamage();
		return false;
	}

	public override void SetDeleted()
	{
		base.SetDeleted();
		// Setting STATE_DELETED through SetState also reenables collision if the eel was deleted
		// mid-zap.
		SetState(STATE_DELETED);
	}

	public bool IsIdling()
	{
		// Counts every idle variant, plus wall-hit-wait and player-hit; chasing, waiting and
		// zapping are not idle.
		return currentState == STATE_IDLE || currentState == STATE_IDLE_UP || currentState == STATE_IDLE_DOWN || currentState == STATE_IDLE_LEFT || currentState == STATE_IDLE_RIGHT || currentState == STATE_IDLE_UP_RIGHT || currentState == STATE_IDLE_DOWN_RIGHT || currentState == STATE_IDLE_UP_LEFT || currentState == STATE_IDLE_DOWN_LEFT || currentState == STATE_WALL_HIT_WAIT || currentState == STATE_PLAYER_HIT;
	}

	/// <summary>
	/// Accepts changes only from a ball at height zero, and only while this eel is chasing,
	/// waiting, or also at height zero.
	/// </summary>
	public override bool AcceptsCollisionChanges(BallObj otherBallObj)
	{
		if (currentState == STATE_CHASE || currentState == STATE_CHASE_WAIT || kl == 0f)
		{
			if (otherBallObj.GetPosZ() == 0f)
			{
				return true;
			}
		}
		return false;
	}

	public override bool IsBarfedOn()
	{
		return isBarfedOn;
	}

	/// <summary>
	/// Ignored while already traumatized or cleaning, so repeat barf never restarts those timers;
	/// the hit details are not used.
	/// </summary>
	public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
	{
		if (currentState != STATE_TRAUMATIZED && currentState != STATE_CLEANING)
		{
			SetState(STATE_TRAUMATIZED);
			StartSquishInX(1f, 1f);
		}
	}

	public override void BallHit(BallObj otherBallObj)
	{
		// Only balls with specialAttribute 1 count as barf; their reversed velocity is passed as
		// the hit normal.
		if (otherBallObj.specialAttribute == 1)
		{
			PigGameObj.scrapVec1.@set(otherBallObj.vel);
			PigGameObj.scrapVec1.negate();
			BarfedOn(PigGameObj.scrapVec1, pos, otherBallObj, null);
		}
	}

	/// <summary>
	/// Called on landing from a jump or a ledge fall. It turns collision back on, rechecks the
	/// surface below, moves onto the wall found there, and always ends in CHASE_WAIT with zero
	/// velocity.
	/// </summary>
	private void FallingLandCheck(bool highFallCheck)
	{
		CollOn(true);
		PigGameObj wallBelow = OnTopWallTestAll();
		if (wallBelow != null)
		{
			pos.@set(wallBelow.pos);
		}
		DoWallFlyingHitDamage(wallBelow);
		if (onTopWall)
		{
			vel.@set(0f);
			SetState(STATE_CHASE_WAIT);
			return;
		}
		PigGameObj.lineStartPos.@set(pos);
		PigGameObj.lineEndPos.@set(pos);
		vel.@set(0f);
		SetState(STATE_CHASE_WAIT);
	}

	/// <summary>
	/// Uses a zero-length segment at pos as a point test for a wall underneath, ignoring flag 8 on
	/// top of collIgnoreFlags. Moving from on-top to nothing below starts the ledge teeter; moving
	/// from ground onto a wall marks onTopWall. Returns the wall found, or null.
	/// </summary>
	private PigGameObj OnTopWallTestAll()
	{
		bool hitWall = false;
		PigGameObj.lineStartPos.@set(pos);
		PigGameObj.lineEndPos.@set(pos);
		PigGameObj wallBelow = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, collHitFlags, collIgnoreFlags | 8);
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 0.3f, 0.3f);
		if (wallBelow != null)
		{
			hitWall = true;
		}
		if (onTopWall)
		{
			kl = roofZHeightTopWall;
			if (!hitWall)
			{
				onTopWall = false;
				// Projects the last frame's motion ten times ahead as the fall target: with pos
				// (100,100) and kh (98,100), lt becomes (120,100).
				lt.@set(pos);
				lt.subtract(kh);
				lt.multiply(10f);
				lt.@add(pos);
				SetState(STATE_LEDGE_TEETER);
			}
		}
		else if (hitWall)
		{
			onTopWall = true;
		}
		return wallBelow;
	}

	/// <summary>
	/// Landing on top of a wall ends the jump here and skips the base handling.
	/// </summary>
	public override bool EndJumping()
	{
		FallingLandCheck(highFallCheck: true);
		if (onTopWall)
		{
			return true;
		}
		return base.EndJumping();
	}

	/// <summary>
	/// Does nothing in the editor. When traumatized or hit by a player, lt becomes a point 512
	/// units from the player on the far side of the eel: with the eel at (0,0) and the player at
	/// (100,0), lt is (−512,0); if the two positions are equal, lt keeps its old value. In other
	/// states lt is the player's targeting position.
	/// </summary>
	private void PickNewTarget()
	{
		if (PigGameBase.editorActive)
		{
			return;
		}
		if (currentState == STATE_TRAUMATIZED || currentState == STATE_PLAYER_HIT)
		{
			targetPlayer = MidGame.ClosestCurrentPlayer(pos);
			PigGameObj.scrapVec1.@set(pos);
			PigGameObj.scrapVec1.subtract(targetPlayer.getTargetingPos());
			if (!PigGameObj.scrapVec1.equalTo(Vec2.ZERO))
			{
				PigGameObj.scrapVec1.normalize();
				PigGameObj.scrapVec1.multiply(512f);
				PigGameObj.scrapVec1.@add(pos);
				lt.@set(PigGameObj.scrapVec1);
			}
		}
		else
		{
			targetPlayer = MidGame.ClosestCurrentPlayer(pos);
			lt.@set(targetPlayer.getTargetingPos());
			savedTargetPos.@set(lt);
		}
	}

	/// <summary>
	/// Snaps the direction to its dominant axis, where a tie goes vertical, and jumps 2 × gridSize
	/// that way. For example, (30,−40) becomes (0,−1) × 2 × gridSize.
	/// </summary>
	private void DoWallJump(Vec2 nextJumpDir)
	{
		PigGameObj.scrapVec1.@set(nextJumpDir);
		float jumpCells = 2f;
		if (UnityEngine.Mathf.Abs(PigGameObj.scrapVec1.x) > UnityEngine.Mathf.Abs(PigGameObj.scrapVec1.y))
		{
			if (PigGameObj.scrapVec1.x > 0f)
			{
				PigGameObj.scrapVec1.@set(1f, 0f);
			}
			else
			{
				PigGameObj.scrapVec1.@set(-1f, 0f);
			}
		}
		else if (PigGameObj.scrapVec1.y > 0f)
		{
			PigGameObj.scrapVec1.@set(0f, 1f);
		}
		else
		{
			PigGameObj.scrapVec1.@set(0f, -1f);
		}
		PigGameObj.scrapVec1.multiply(jumpCells * gridSize);
		StartJumpSushiGrass(PigGameObj.scrapVec1, pos);
	}

	public void DrawBarfBitsSide()
	{
		// Skipped at the lowest barf setting. Otherwise it launches three chunks from just above
		// the eel, toward 0° and 180° on alternate calls, since barfThrowRight flips each time.
		if (MidGame.barfOption > MidGame.BARF_OPTION_LEAST)
		{
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.@set(pos.x, pos.y - 12f);
			FxInfoPack.staticPack.speedAdd = 0.2f;
			FxInfoPack.staticPack.speedMin = 0.3f;
			FxInfoPack.staticPack.decelSpeed = 0.001f;
			FxInfoPack.staticPack.decelSpeedSpin = 0.001f;
			FxInfoPack.staticPack.spinSpeedAdd = 0.2f;
			FxInfoPack.staticPack.spinSpeedMin = 0.05f;
			FxInfoPack.staticPack.launchAngleRange = 45f;
			if (barfThrowRight)
			{
				FxInfoPack.staticPack.velLaunchAngle = 0f;
			}
			else
			{
				FxInfoPack.staticPack.velLaunchAngle = 180f;
			}
			barfThrowRight = !barfThrowRight;
			FxInfoPack.staticPack.newIdleAnimIndex = 23;
			FxInfoPack.staticPack.playSpeed = 0.1f;
			FxInfoPack.staticPack.newLoopingAnim = true;
			FxInfoPack.staticPack.randomizeFrame = true;
			FxInfoPack.staticPack.startScale = 3f;
			FxInfoPack.staticPack.endScale = 0f;
			FxInfoPack.staticPack.lifetime = 2000f;
			FxChunksGeneral.LaunchGroupSpread(3);
		}
	}

	/// <summary>
	/// Casts eight 48-unit probes from pos at 0°, 45°, …, 315° and picks the probe whose end lies
	/// nearest lt, whether or not it is blocked. The end's offset from pos, with a 1-unit dead zone
	/// on each axis, chooses the move code. A blocked pick, or the reverse of aimAngle when canFlip
	/// is false, turns the move into a wall jump toward that probe.
	/// </summary>
	private void PickIntermediateTarget(bool canFlip)
	{
		forwardTestVec.@set(2f * hitWidthHalf, 0f);
		float probeAngle = 0f;
		for (int i = 0; i < pathObstacles.Length; i++)
		{
			PigGameObj.lineStartPos.@set(pos);
			PigGameObj.lineEndPos.@set(forwardTestVec);
			MathHelp.RotateVector(PigGameObj.lineEndPos, 0.017453292f * probeAngle);
			PigGameObj.lineEndPos.@add(PigGameObj.lineStartPos);
			pathTargetPos[i].@set(PigGameObj.lineEndPos);
			PigGameObj obstacle = null;
			float angleFromAim = UnityEngine.Mathf.DeltaAngle(probeAngle, aimAngle);
			obstacle = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1, collIgnoreFlags);
			PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 0.3f, 1f);
			// The reverse probe is the one exactly 180° from aimAngle; marking it with this makes
			// it count as an obstacle without any wall.
			pathObstacles[i] = ((angleFromAim != 180f || canFlip) ? obstacle : this);
			probeAngle += 45f;
		}
		int bestProbe = -1;
		float bestDistance = 999999f;
		for (int j = 0; j < pathObstacles.Length; j++)
		{
			float probeDistance = pathTargetPos[j].distance(lt);
			if (probeDistance < bestDistance)
			{
				bestDistance = probeDistance;
				bestProbe = j;
			}
		}
		if (bestProbe > -1)
		{
			if (pathTargetPos[bestProbe].x > pos.x + 1f && pathTargetPos[bestProbe].y > pos.y + 1f)
			{
				SetSubStateMove(245);
			}
			else if (pathTargetPos[bestProbe].x < pos.x - 1f && pathTargetPos[bestProbe].y > pos.y + 1f)
			{
				SetSubStateMove(246);
			}
			else if (pathTargetPos[bestProbe].x > pos.x + 1f && pathTargetPos[bestProbe].y < pos.y - 1f)
			{
				SetSubStateMove(244);
			}
			else if (pathTargetPos[bestProbe].x < pos.x - 1f && pathTargetPos[bestProbe].y < pos.y - 1f)
			{
				SetSubStateMove(247);
			}
			else if (pathTargetPos[bestProbe].x > pos.x + 1f)
			{
				SetSubStateMove(206);
			}
			else if (pathTargetPos[bestProbe].x < pos.x - 1f)
			{
				SetSubStateMove(205);
			}
			else if (pathTargetPos[bestProbe].y > pos.y + 1f)
			{
				SetSubStateMove(204);
			}
			else if (pathTargetPos[bestProbe].y < pos.y - 1f)
			{
				SetSubStateMove(203);
			}
			if (pathObstacles[bestProbe] != null)
			{
				PigGameObj.scrapVec1.@set(pathTargetPos[bestProbe]);
				PigGameObj.scrapVec1.subtract(pos);
				DoWallJump(PigGameObj.scrapVec1);
			}
		}
	}

	/// <summary>
	/// Advances the eel one frame. prevStateTime is taken before any time is added so ELECTRIC can
	/// find the frame that crosses its attack time. Position integrates only while gameplay runs,
	/// and kh/oldVel keep last frame's values unless the eel is stuck inside a wall. In CHASE,
	/// passing lt along the axes of the current move code ends the hop early. Collision bounds are
	/// refreshed at the end in every mode, including the editor.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
		float step = frameTime.GetStep() * lm;
		float prevStateTime = currentStateTime;
		if (!PigGameBase.editorActive)
		{
			base.Update(frameTime);
		}
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			currentStateTime += step;
			// A frame with no wall collision clears the stuck count; a frame with one only clears
			// the flag, so kh stays frozen while the snapback is in effect.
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
				kh.@set(pos);
				oldVel.@set(vel);
			}
			pos.@add(step * vel.x, step * vel.y);
		}
		for (int i = 0; i < pathTargetPos.Length; i++)
		{
			if (pathObstacles[i] == null)
			{
				PigGameBase.debugDraw.DrawPoint(pathTargetPos[i], 5f, 0f, 1f, 0f);
			}
			else
			{
				PigGameBase.debugDraw.DrawPoint(pathTargetPos[i], 5f, 1f, 0f, 0f);
			}
		}
		PigGameBase.debugDraw.DrawPoint(savedTargetPos, 7f, 1f, 1f, 0f);
		subStateMoveTimer += step;
		pillbugHitTimer.update(step);
		if (!PigGameBase.editorActive)
		{
			UpdateSquish(frameTime);
			if (currentState != STATE_TRAUMATIZED)
			{
				bobTime += step;
				bobY = UnityEngine.Mathf.Sin(bobTimeMod * bobTime);
				// The arm uses the same sine shifted by 1500 step units, about 9 radians, so it
				// bobs out of phase with the body.
				bobArmY = UnityEngine.Mathf.Sin(bobTimeMod * (bobTime + 1500f));
			}
			else
			{
				bobY = 0f;
				bobArmY = 0f;
			}
			if (currentState == STATE_CHASE)
			{
				switch (subStateMoveDir)
				{
				case 244:
					if (pos.x >= lt.x && pos.y <= lt.y)
					{
						SetState(STATE_CHASE_WAIT);
					}
					break;
				case 247:
					if (pos.x <= lt.x && pos.y <= lt.y)
					{
						SetState(STATE_CHASE_WAIT);
					}
					break;
				case 245:
					if (pos.x >= lt.x && pos.y >= lt.y)
					{
						SetState(STATE_CHASE_WAIT);
					}
					break;
				case 246:
					if (pos.x <= lt.x && pos.y >= lt.y)
					{
						SetState(STATE_CHASE_WAIT);
					}
					break;
				case 206:
					if (pos.x >= lt.x)
					{
						SetState(STATE_CHASE_WAIT);
					}
					break;
				case 205:
					if (pos.x <= lt.x)
					{
						SetState(STATE_CHASE_WAIT);
					}
					break;
				case 203:
					if (pos.y <= lt.y)
					{
						SetState(STATE_CHASE_WAIT);
					}
					break;
				case 204:
					if (pos.y >= lt.y)
					{
						SetState(STATE_CHASE_WAIT);
					}
					break;
				}
			}
			switch (currentState)
			{
			case STATE_INIT:
			{
				Player player = MidGame.ClosestCurrentPlayer(pos);
				if (player != null)
				{
					lt.@set(player.getTargetingPos());
				}
				PigGameObj closestWall = MidGame.CurrentLevel().CircleHitClosestWallObjs(pos, 99999f, collHitFlags, -1, -1, 158);
				int wraps = 0;
				// Brings angle into 0–360 with at most ten wraps, then maps each 45° band to a
				// move code: for example, −30 becomes 330, which is ≥ 315, so the last branch
				// applies.
				if (angle < 0f)
				{
					while (angle < 0f && wraps < 10)
					{
						angle += 360f;
						wraps++;
					}
				}
				else if (angle > 360f)
				{
					while (angle > 360f && wraps < 10)
					{
						angle -= 360f;
						wraps++;
					}
				}
				if (angle < 45f)
				{
					SetSubStateMove(206);
				}
				else if (angle < 90f)
				{
					SetSubStateMove(245);
				}
				else if (angle < 135f)
				{
					SetSubStateMove(204);
				}
				else if (angle < 180f)
				{
					SetSubStateMove(246);
				}
				else if (angle < 225f)
				{
					SetSubStateMove(205);
				}
				else if (angle < 270f)
				{
					SetSubStateMove(247);
				}
				else if (angle < 315f)
				{
					SetSubStateMove(203);
				}
				else
				{
					SetSubStateMove(244);
				}
				bool flag = false;
				if (!flag)
				{
					SetState(STATE_CHASE);
				}
				SetOtherState(STATE_CHASE);
				angle = 0f;
				break;
			}
			case STATE_IDLE:
				SetState(STATE_CHASE_WAIT);
				break;
			case STATE_CHASE:
				if (PigGameBase.staticGame.LevelGameplayRunning())
				{
					// Integrates the hop: kk changes the vertical speed kj, and kj changes the
					// height kl, which is clamped at the roof height on a wall or at zero on the
					// ground.
					kj += kk * step;
					kl += kj * step;
					if (onTopWall)
					{
						if (kl < roofZHeightTopWall)
						{
							kl = roofZHeightTopWall;
						}
					}
					else if (kl < 0f)
					{
						kl = 0f;
					}
					currSpeed = flySpeed;
					vel.@set(aimDir);
					vel.multiply(currSpeed);
					if (currentStateTime > chaseTime)
					{
						SetState(STATE_CHASE_WAIT);
					}
				}
				break;
			case STATE_CHASE_WAIT:
				vel.@set(0f);
				// Once the random wait is over, the distance to the current target player decides
				// between zapping and another hop.
				if (currentStateTime > chaseWaitTime)
				{
					if (targetPlayer.getTargetingPos().distance(pos) < attackDist)
					{
						SetState(STATE_ELECTRIC);
					}
					else
					{
						SetState(STATE_CHASE);
					}
				}
				break;
			case STATE_ELECTRIC:
				shockFxTimer.update(step);
				// Every 100 step units, one spark chunk appears 32 units from the eel at a random
				// angle and flies outward along that angle.
				if (shockFxTimer.isReady())
				{
					shockFxTimer.reset();
					FxInfoPack.staticPack.Clear();
					float shockFxAngle = (float)CalnoLioBase.Rand.NextDouble() * 360f;
					PigGameObj.scrapVec1.@set(32f, 0f);
					MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(shockFxAngle));
					FxInfoPack.staticPack.startPos.@set(pos);
					FxInfoPack.staticPack.startPos.@add(PigGameObj.scrapVec1);
					FxInfoPack.staticPack.velLaunchAngle = shockFxAngle;
					FxInfoPack.staticPack.decelSpeed = 0.001f;
					FxInfoPack.staticPack.speedAdd = 0.02f;
					FxInfoPack.staticPack.speedMin = 0.3f;
					FxInfoPack.staticPack.launchAngleIsVel = true;
					FxInfoPack.staticPack.newIdleAnimIndex = 17;
					FxInfoPack.staticPack.spinSpeedAdd = 0.01f;
					FxInfoPack.staticPack.spinSpeedMin = 0.01f;
					FxInfoPack.staticPack.lifetime = 2000f;
					FxInfoPack.staticPack.newLoopingAnim = false;
					FxInfoPack.staticPack.startScale = 2f;
					FxInfoPack.staticPack.endScale = 2f;
					FxChunksGeneralBig.LaunchGroupSpread(1);
				}
				// Fires once, on the frame that crosses 250: an explosion at the eel, then
				// collision off until SetState leaves ELECTRIC.
				if (prevStateTime <= electricAttackTime && currentStateTime > electricAttackTime)
				{
					Explosion.LaunchObj(this, pos, 5f, 0);
					CollOn(false);
				}
				if (currentStateTime > electricTime)
				{
					SetState(STATE_CHASE_WAIT);
				}
				break;
			case STATE_PLAYER_HIT:
				currSpeed = flySpeedFrightened;
				vel.@set(aimDir);
				vel.multiply(currSpeed);
				WatchBounds();
				break;
			case STATE_LEDGE_TEETER:
			{
				float dropDelay = 10f;
				kl = roofZHeightTopWall;
				vel.@set(0f);
				if (currentStateTime > dropDelay)
				{
					SetState(STATE_LEDGE_FALL);
				}
				break;
			}
			case STATE_LEDGE_FALL:
			{
				float fallTime = 700f;
				// Mathf.Lerp clamps its fraction to 0–1, so the height falls from the roof to 0
				// over 700 units; at 350 it is halfway.
				kl = UnityEngine.Mathf.Lerp(roofZHeightTopWall, 0f, currentStateTime / fallTime);
				if (currentStateTime > fallTime)
				{
					kl = 0f;
					FallingLandCheck(highFallCheck: false);
				}
				break;
			}
			case STATE_TRAUMATIZED:
				vel.@set(0f);
				shakeTimer.update(step);
				// Gives a small squish shake every 500 step units until cleaning starts after
				// barfedOnTime.
				if (shakeTimer.isReady())
				{
					shakeTimer.reset();
					StartSquishInX(0.3f, 0.5f);
				}
				if (currentStateTime > barfedOnTime)
				{
					SetState(STATE_CLEANING);
				}
				WatchBounds();
				break;
			case STATE_CLEANING:
				if (currentStateTime > cleaningTime)
				{
					SetState(STATE_CHASE_WAIT);
				}
				else
				{
					// Throws barf bits every 200 step units until cleaningTime runs out.
					cleaningFxTimer.update(step);
					if (cleaningFxTimer.isReady())
					{
						cleaningFxTimer.reset();
						DrawBarfBitsSide();
					}
				}
				WatchBounds();
				break;
			case STATE_START_UP:
				// After defaultWaitTime, resumes otherState through CheckOtherState.
				if (currentStateTime > defaultWaitTime)
				{
					CheckOtherState();
				}
				WatchBounds();
				break;
			}
		}
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
	}

	/// <summary>
	/// Draws once per frame because of drawComplete. A shadow at shadowOfsHigh appears only while
	/// jumping. PrepScrapDrawVecsCamera uses kl to place and scale the body in scrapDrawVec1/2.
	/// </summary>
	public override void Draw()
	{
		if (!drawComplete)
		{
			if (isJumping())
			{
				PigGameObj.scrapDrawVec1.@set(pos);
				PigGameObj.scrapDrawVec1.@add(PigGameObj.shadowOfsHigh);
				currentAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, scale, 0f, 0f, 0f, PigGameObj.shadowAlphaBall);
			}
			PigGameObj.PrepScrapDrawVecsCamera(pos, kl, scale, kl);
			currentAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, PigGameObj.scrapDrawVec2, color);
			drawComplete = true;
		}
	}
}
