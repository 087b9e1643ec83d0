/*
 * Defines a pooled enemy that stays in place and faces the closest player. It throws darts when a
 * player is within its attack radius, and it punches when it is touched, hit by certain damage, or
 * hit by certain balls. It drinks beer balls and then stays drunk for a set time, and it bowls a
 * ball at the nearest pin. StaticLoad builds two fixed pools of fifty instances, one for gameplay
 * and one for the editor; LaunchObj hands them out and calls Launch to reset per-spawn state. Each
 * frame, Update advances currentStateTime and runs the branch for the current state, moving on
 * through SetState, which first tidies up the state being left and then starts the new state's
 * animation and sounds. Four designer values are saved, loaded, copied and edited in one fixed
 * order.
 */
using System.IO;

public sealed class PillBugBully : PillBugBase
{
	/// <summary>
	/// Indices into anims and spriteAnimShared; ANIMS_MAX sizes both arrays in the constructor, so
	/// any new animation needs an index below it.
	/// </summary>
	private const int ANIMS_IDLE = 0;

	private const int ANIMS_PUNCH_REARING = 1;

	private const int ANIMS_PUNCH_PUNCHING = 2;

	private const int ANIMS_DRINKING = 3;

	private const int ANIMS_DRUNK = 4;

	private const int ANIMS_THROWING_REARING = 5;

	private const int ANIMS_THROWING_LAUNCH = 6;

	private const int ANIMS_STUNNED = 7;

	private const int ANIMS_KNOCKED_UP = 8;

	private const int ANIMS_ARM_REARING = 9;

	private const int ANIMS_ARM_PUNCHING = 10;

	private const int ANIMS_BOWLING_START = 11;

	private const int ANIMS_BOWLING_STEP = 12;

	private const int ANIMS_BOWLING_RELEASE = 13;

	private const int ANIMS_DRINKING_BARF = 14;

	private const int ANIMS_MAX = 15;

	/// <summary>
	/// The state numbers 213 to 219 continue on from the base class's states.
	/// </summary>
	private const int STATE_PUNCHING = 213;

	private const int STATE_DRINKING = 214;

	private const int STATE_DRUNK = 215;

	private const int STATE_THROWING = 216;

	private const int STATE_BOWLING = 217;

	private const int STATE_BARF_CONVERT = 218;

	private const int STATE_DRINKING_BARF = 219;

	/// <summary>
	/// Size of each pool. When every entry of the active pool is in use or refused by the level,
	/// LaunchObj returns null.
	/// </summary>
	public const int objMax = 50;

	/// <summary>
	/// Points at either objListGame or objListEditor; StaticLoad and both LaunchObj overloads
	/// reassign it before walking it.
	/// </summary>
	private static PillBugBully[] objList;

	private static PillBugBully[] objListGame;

	private static PillBugBully[] objListEditor;

	/// <summary>
	/// Handle of the looping hiccup sound, with 0 meaning none is playing. Every path that stops
	/// the sound sets it back to 0, so that UpdateHiccupSound starts a fresh loop next time.
	/// </summary>
	private long loopSoundId;

	/// <summary>
	/// Aim target for darts and bowling. DamageHit, CheckToAttack and GetClosestPin set it;
	/// entering idle and SetDeleted clear it.
	/// </summary>
	public PigGameObj targetObj;

	/// <summary>
	/// Info-box slot numbers for the four designer values; InfoBoxUpdateExtra and
	/// InfoBoxEditValueExtra use the same slots 8 to 11 as literals.
	/// </summary>
	public const int EDITOR_ATTACK_RADIUS = 8;

	public const int EDITOR_RETHROW_SECONDS = 9;

	public const int EDITOR_OFS_TIME = 10;

	public const int EDITOR_THROWS_DARTS = 11;

	private static SpriteSheet spriteSheet = null;

	private static SpriteAnimShared[] spriteAnimShared = null;

	/// <summary>
	/// Punch timing in milliseconds of currentStateTime: the arm rears from 0 to 1000, punches from
	/// 1000 to 2000, and the state returns to idle at 2000.
	/// </summary>
	private static float punchTime = 1000f;

	private static float punchTimeTotal = PillBugBully.punchTime * 2f;

	/// <summary>
	/// Bowling timing: the step animation starts at 750 (half of bowlingTime), the ball is released
	/// at 1500, and the state returns to idle at 3000.
	/// </summary>
	private static float bowlingTime = 1500f;

	private static float bowlingTotalTime = 3000f;

	private static float newShadowOfs = 16f;

	/// <summary>
	/// Shares the on-foot pill bug's scale; the sign of scale.x is used throughout as the facing
	/// direction, with negative meaning left.
	/// </summary>
	private static float defaultScale = PillBugOnFoot.defaultScale;

	/// <summary>
	/// Vertical offset from pos at which the foam particles spawn while drinking.
	/// </summary>
	private static float foamFxY = -40f;

	/// <summary>
	/// Lengths given to the unit push direction in PunchCheck; at 1 they keep it a plain unit
	/// vector.
	/// </summary>
	private static float pushMag = 1f;

	private static float ballMag = 1f;

	public float playSpeed = 0.5f;

	/// <summary>
	/// Label order must match the order of values in SaveEditorData, LoadLevelData and
	/// InfoBoxPopulateExtra.
	/// </summary>
	private static string[] editorNames = new string[]
	{
		"Attack Radius (in Blocks)",
		"Dart Rethrow Seconds",
		"Start Offset Seconds",
		"Throws Darts"
	};

	/// <summary>
	/// Durations in milliseconds, compared against currentStateTime in Update.
	/// </summary>
	private float drinkingTime = 2000f;

	private float drunkTime = 10000f;

	private float stunnedTime = 2000f;

	/// <summary>
	/// Arm sprite offsets from pos while punching; Draw multiplies them by scale, so the x offset
	/// mirrors when facing left.
	/// </summary>
	private Vec2 punchArmFrame1 = new Vec2(-5f, -9f);

	private Vec2 punchArmFrame2 = new Vec2(-2f, -2f);

	/// <summary>
	/// Rate at which armAngle changes per unit of step; entering the punch sets it to -0.5, and the
	/// moment of the punch lowers it to -0.01.
	/// </summary>
	private float armAngleSpeed = -1f;

	/// <summary>
	/// Cooldown so that contact with another pill bug records a hit and flashes at most once every
	/// 3000 of its updates.
	/// </summary>
	private DelayTimer pillbugHitTimer = new DelayTimer(3000f);

	private DelayTimer throwTimer = new DelayTimer(2000f);

	private DelayTimer nextShotTimer = new DelayTimer(2000f);

	/// <summary>
	/// Spacing between beer scans in BeerGrabCheck.
	/// </summary>
	private DelayTimer beerTestTimer = new DelayTimer(200f);

	/// <summary>
	/// Distances passed to GetVolumeFromCamera for the drink and hiccup sounds.
	/// </summary>
	private float soundMaxDist = 1200f;

	private float soundFullVolume = 700f;

	private float armAngle;

	/// <summary>
	/// True from entering the throwing state until the dart is released; it lets one throwTimer
	/// count two periods, the first ending in the throw and the second in the return to idle.
	/// </summary>
	private bool throwSet;

	private Vec2 lastNormalHit = new Vec2();

	private Vec2 pushVel = new Vec2(0f);

	private Vec2 jumpVel = new Vec2();

	/// <summary>
	/// Measured in blocks; CheckToAttack and EditorDraw multiply it by blockSizeDouble.
	/// </summary>
	private float attackRadius = 5f;

	private float dartRethrowSec = 2f;

	private float startOffsetSec = 1f;

	/// <summary>
	/// Set on entering bowling and cleared when the ball is thrown, dropped or the object deleted;
	/// Update throws only while it is still true, so there is a single release.
	/// </summary>
	private bool hasBall;

	private bool throwsDarts = true;

	/// <summary>
	/// Sets the fixed cell size and collision half-extents; hitWidthSquared is derived from them,
	/// so a half-width of 32 gives 1024.
	/// </summary>
	public PillBugBully()
	{
		this.classType = 104;
		this.anims = new SpriteAnim[PillBugBully.ANIMS_MAX];
		PillBugBully.spriteAnimShared = new SpriteAnimShared[PillBugBully.ANIMS_MAX];
		this.cellWidth = 32;
		this.cellHeight = 48;
		this.hitWidthHalf = 32f;
		this.hitHeightHalf = 32f;
		this.hitWidthSquared = this.hitWidthHalf * this.hitWidthHalf;
		this.worldType = 5;
		this.flySpeed = 0f;
	}

	/// <summary>
	/// Loads the sprite sheet and builds both pools only the first time, but every call marks all
	/// hundred instances deleted so they are free again. objList is left pointing at the editor
	/// pool; LaunchObj reselects it.
	/// </summary>
	public static void StaticLoad()
	{
		if (PillBugBully.spriteSheet == null)
		{
			PillBugBully.spriteSheet = new SpriteSheet("data/playeranims.png");
		}
		if (PillBugBully.objListGame == null)
		{
			PillBugBully.objListGame = new PillBugBully[PillBugBully.objMax];
			for (int i = 0; i < PillBugBully.objListGame.Length; i++)
			{
				PillBugBully.objListGame[i] = new PillBugBully();
				PillBugBully.objListGame[i].LoadContent();
			}
			PillBugBully.objListEditor = new PillBugBully[PillBugBully.objMax];
			for (int j = 0; j < PillBugBully.objListEditor.Length; j++)
			{
				PillBugBully.objListEditor[j] = new PillBugBully();
				PillBugBully.objListEditor[j].LoadContent();
			}
		}
		// Each pool is selected in turn through objList so that SetDeleted runs on every member.
		PillBugBully.objList = PillBugBully.objListGame;
		for (int k = 0; k < PillBugBully.objList.Length; k++)
		{
			PillBugBully.objList[k].SetDeleted();
		}
		PillBugBully.objList = PillBugBully.objListEditor;
		for (int l = 0; l < PillBugBully.objList.Length; l++)
		{
			PillBugBully.objList[l].SetDeleted();
		}
	}

	/// <summary>
	/// Cuts each animation out of the shared sheet on a 32-pixel grid; for example, idle starts at
	/// (22*32, 20*32) = (704, 640) and has two frames. The arm and bowling cells use absolute pixel
	/// positions.
	/// </summary>
	public override void LoadContent()
	{
		int gridSize = 32;
		this.cellWidth = 32;
		this.cellHeight = 48;
		int animIndex = PillBugBully.ANIMS_IDLE;
		this.anims[animIndex] = new SpriteAnim(PillBugBully.spriteAnimShared[animIndex], animIndex, true, PillBugBully.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(22 * gridSize, 20 * gridSize), 2, this.animTimePerFrame);
		animIndex = PillBugBully.ANIMS_PUNCH_REARING;
		this.anims[animIndex] = new SpriteAnim(PillBugBully.spriteAnimShared[animIndex], animIndex, false, PillBugBully.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(24 * gridSize, 20 * gridSize), 1, this.animTimePerFrame);
		animIndex = PillBugBully.ANIMS_PUNCH_PUNCHING;
		this.anims[animIndex] = new SpriteAnim(PillBugBully.spriteAnimShared[animIndex], animIndex, false, PillBugBully.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(25 * gridSize, 20 * gridSize), 1, this.animTimePerFrame);
		animIndex = PillBugBully.ANIMS_DRINKING;
		this.anims[animIndex] = new SpriteAnim(PillBugBully.spriteAnimShared[animIndex], animIndex, true, PillBugBully.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(26 * gridSize, 20 * gridSize), 2, this.animTimePerFrame);
		animIndex = PillBugBully.ANIMS_DRUNK;
		this.anims[animIndex] = new SpriteAnim(PillBugBully.spriteAnimShared[animIndex], animIndex, true, PillBugBully.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(28 * gridSize, 20 * gridSize), 2, this.animTimePerFrame);
		animIndex = PillBugBully.ANIMS_THROWING_REARING;
		this.anims[animIndex] = new SpriteAnim(PillBugBully.spriteAnimShared[animIndex], animIndex, true, PillBugBully.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(30 * gridSize, 20 * gridSize), 1, this.animTimePerFrame);
		animIndex = PillBugBully.ANIMS_THROWING_LAUNCH;
		this.anims[animIndex] = new SpriteAnim(PillBugBully.spriteAnimShared[animIndex], animIndex, true, PillBugBully.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(31 * gridSize, 20 * gridSize), 1, this.animTimePerFrame);
		animIndex = PillBugBully.ANIMS_STUNNED;
		this.anims[animIndex] = new SpriteAnim(PillBugBully.spriteAnimShared[animIndex], animIndex, true, PillBugBully.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(16 * gridSize, 21 * gridSize), 2, this.animTimePerFrame);
		animIndex = PillBugBully.ANIMS_KNOCKED_UP;
		this.anims[animIndex] = new SpriteAnim(PillBugBully.spriteAnimShared[animIndex], animIndex, true, PillBugBully.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(18 * gridSize, 21 * gridSize), 2, this.animTimePerFrame);
		// The arm pieces are 32 by 16 cells, drawn over the body by Draw only while punching.
		int armCellHeight = 16;
		animIndex = PillBugBully.ANIMS_ARM_REARING;
		this.anims[animIndex] = new SpriteAnim(PillBugBully.spriteAnimShared[animIndex], animIndex, true, PillBugBully.spriteSheet, this.cellWidth, armCellHeight, 0, new Point(704, 688), 1, this.animTimePerFrame);
		animIndex = PillBugBully.ANIMS_ARM_PUNCHING;
		this.anims[animIndex] = new SpriteAnim(PillBugBully.spriteAnimShared[animIndex], animIndex, true, PillBugBully.spriteSheet, this.cellWidth, armCellHeight, 0, new Point(736, 688), 1, this.animTimePerFrame);
		animIndex = PillBugBully.ANIMS_BOWLING_START;
		this.anims[animIndex] = new SpriteAnim(PillBugBully.spriteAnimShared[animIndex], animIndex, true, PillBugBully.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(928, 688), 1, this.animTimePerFrame);
		animIndex = PillBugBully.ANIMS_BOWLING_STEP;
		this.anims[animIndex] = new SpriteAnim(PillBugBully.spriteAnimShared[animIndex], animIndex, true, PillBugBully.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(960, 688), 1, this.animTimePerFrame);
		animIndex = PillBugBully.ANIMS_BOWLING_RELEASE;
		this.anims[animIndex] = new SpriteAnim(PillBugBully.spriteAnimShared[animIndex], animIndex, true, PillBugBully.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(992, 688), 1, this.animTimePerFrame);
		animIndex = PillBugBully.ANIMS_DRINKING_BARF;
		this.anims[animIndex] = new SpriteAnim(PillBugBully.spriteAnimShared[animIndex], animIndex, true, PillBugBully.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(960, 736), 2, this.animTimePerFrame);
		this.PlayAnim(PillBugBully.ANIMS_IDLE, this.playSpeed);
		this.pos.x = 600f;
		this.pos.y = 600f;
		this.Scale(PillBugBully.defaultScale);
		this.origin.@set(0.5f, 0.7f);
	}

	/// <summary>
	/// Uses the editor pool while the editor is active, otherwise the game pool, and takes the
	/// first deleted instance that the current level accepts.
	/// </summary>
	public static PillBugBully LaunchObj(Vec2 newSpawnPos)
	{
		if (PigGameBase.editorActive)
		{
			PillBugBully.objList = PillBugBully.objListEditor;
		}
		else
		{
			PillBugBully.objList = PillBugBully.objListGame;
		}
		for (int i = 0; i < PillBugBully.objList.Length; i++)
		{
			// GetNewPillBugObj must return a non-negative value; a refused instance is skipped,
			// and the scan goes on to the next deleted one.
			if (PillBugBully.objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(PillBugBully.objList[i]) >= 0)
			{
				PillBugBully.objList[i].Launch(newSpawnPos);
				return PillBugBully.objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Level-file variant that always draws from the game pool; LoadLevelData reads the position
	/// and designer values first, so Launch spawns at the loaded position.
	/// </summary>
	public static PillBugBully LaunchObj(StringReader scanner, bool verbose)
	{
		PillBugBully.objList = PillBugBully.objListGame;
		for (int i = 0; i < PillBugBully.objList.Length; i++)
		{
			if (PillBugBully.objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(PillBugBully.objList[i]) >= 0)
			{
				// Reading must come before Launch, because Launch uses pos and the loaded timer
				// settings.
				PillBugBully.objList[i].LoadLevelData(scanner, verbose);
				PillBugBully.objList[i].Launch(PillBugBully.objList[i].pos);
				return PillBugBully.objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Resets every per-spawn value, because pooled instances keep the state they had when deleted.
	/// </summary>
	public void Launch(Vec2 newPos)
	{
		this.specialAttribute = 20;
		this.Spawn();
		this.partType = -1;
		this.pos.@set(newPos);
		this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		this.stuckInsideSameCount = 0;
		this.hadPlayerCollision = false;
		this.throwSet = false;
		this.hasBall = false;
		this.throwTimer.reset();
		// The designer's rethrow seconds set the time between dart checks, and the first check
		// waits the start offset on top, as the dart thrower's does.
		this.nextShotTimer.Delay(this.dartRethrowSec * 1000f);
		this.nextShotTimer.reset((this.startOffsetSec + this.dartRethrowSec) * 1000f);
		// Makes the first beer scan happen on the first idle update instead of waiting 200.
		this.beerTestTimer.readyUp();
		this.lastHitPillBug = null;
		this.CollOn(true);
		this.vel.@set(0f);
		this.kj = 0f;
		this.kk = -0.0005f;
		this.kl = 0f;
		// jumpSpeedZStart is a static on BallObj, so this value applies to every user of it; the
		// knocked-up state reads it into kj.
		BallObj.jumpSpeedZStart = 0.4f;
		this.km = false;
		this.kh.@set(this.pos);
		this.lastSpawnPos.@set(this.pos);
		this.oldVel.@set(this.vel);
		// In gameplay the object goes through SetState into idle, which also randomises the idle
		// start time; in the editor only the idle animation is played.
		if (!PigGameBase.editorActive)
		{
			for (int i = 0; this.angle < 0f && i < 10; i++)
			{
				this.angle += 360f;
			}
			this.SetState(BallObj.STATE_IDLE);
		}
		else
		{
			this.PlayAnim(PillBugBully.ANIMS_IDLE, this.playSpeed);
		}
		this.angle = 0f;
	}

	/// <summary>
	/// Stops the hiccup loop while paused; UpdateHiccupSound restarts it from volume 0 once
	/// gameplay runs again.
	/// </summary>
	public override void onPause()
	{
		if (this.loopSoundId != 0L)
		{
			this.StopSound(this.loopSoundId);
			this.loopSoundId = 0L;
		}
	}

	/// <summary>
	/// Runs only while level gameplay is running; the first call starts the loop silent, and later
	/// calls set its volume from the camera distance scaled by soundFullVolumeMod.
	/// </summary>
	private void UpdateHiccupSound()
	{
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			if (this.loopSoundId != 0L)
			{
				float volumeFromCamera = this.GetVolumeFromCamera(this.soundMaxDist, this.soundFullVolume);
				MidGame.soundManager.setSoundVolume(MidGame.BULLY_HICCUP_SOUND, this.loopSoundId, this.soundFullVolumeMod * volumeFromCamera);
			}
			else
			{
				// The loop begins at zero volume and takes its real level on the next call, when
				// the handle is non-zero.
				this.loopSoundId = PigGameObj.PlaySoundLooped(MidGame.BULLY_HICCUP_SOUND);
				MidGame.soundManager.setSoundVolume(MidGame.BULLY_HICCUP_SOUND, this.loopSoundId, 0f);
			}
		}
	}

	/// <summary>
	/// Refuses to be eaten in every case.
	/// </summary>
	public override bool EatenByPig(Player newEaterPlayer)
	{
		return false;
	}

	/// <summary>
	/// Any positive damage returns true, even when neither damage flag below changes the state;
	/// zero or negative damage is ignored and returns false.
	/// </summary>
	public override bool DamageHit(DamageInfo damageInfo)
	{
		if (damageInfo.damageAmount > 0)
		{
			// Damage flag 120 stuns from any state. Flag 2 makes the bully punch back at the
			// damager, unless it is drinking, drunk, drinking barf or bowling.
			if (damageInfo.HasDamage(120))
			{
				this.SetState(PillBugBase.STATE_STUNNED);
			}
			else if (damageInfo.HasDamage(2) && this.currentState != PillBugBully.STATE_DRUNK && this.currentState != PillBugBully.STATE_DRINKING && this.currentState != PillBugBully.STATE_DRINKING_BARF && this.currentState != PillBugBully.STATE_BOWLING)
			{
				this.targetObj = damageInfo.damager;
				this.SetState(PillBugBully.STATE_PUNCHING);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Uses a circle test with the two half-widths as radii, and each player counts at most once,
	/// so collideCount is 0 or 1.
	/// </summary>
	public override void PlayerTestAll(Player[] playerList, int playerListCurr)
	{
		for (int i = 0; i < playerListCurr; i++)
		{
			Player player = playerList[i];
			if (player != null && player.CollOn() && this.CanCheckPlayerColl(player) && !player.Deleted())
			{
				CollHelp.finalCollHit.Reset();
				PigGameObj.pushVec.@set(0f);
				this.normalVec.@set(0f);
				int collideCount = 0;
				float bothRadii = this.hitWidthHalf + player.hitWidthHalf;
				PigGameObj.scrapVec1.@set(this.pos);
				PigGameObj.scrapVec1.subtract(player.pos);
				// Exactly coincident positions give a zero offset and are skipped, because there
				// would be no direction to push along.
				if (PigGameObj.scrapVec1.length() < bothRadii && !PigGameObj.scrapVec1.isZero())
				{
					// Example with the bully at (0,0), a player at (10,0) and radii summing to 64:
					// the offset is (-10,0), so the player moves to (20,0). The offset then
					// becomes (-64,0) in normalVec.
					player.pos.subtract(PigGameObj.scrapVec1);
					PigGameObj.scrapVec1.normalize();
					PigGameObj.scrapVec1.multiply(bothRadii);
					this.normalVec.@add(PigGameObj.scrapVec1);
					PigGameObj.scrapVec1.@add(player.pos);
					collideCount++;
					PigGameObj.pushVec.@add(PigGameObj.scrapVec1);
				}
				if (collideCount > 0)
				{
					PigGameObj.pushVec.multiply(1f / (float)collideCount);
					this.normalVec.multiply(1f / (float)collideCount);
					if (!this.normalVec.isZero())
					{
						this.normalVec.normalize();
						// Continuing the example, the normal (-1,0) is negated and scaled to
						// between one and two times wallHitSpeedBounce, so the player's external
						// velocity gains a push in +x, away from the bully.
						this.normalVec.multiply(-(this.wallHitSpeedBounce + (float)CalnoLioBase.Rand.NextDouble() * this.wallHitSpeedBounce));
						player.externalVel.@add(this.normalVec);
						// The push always applies, but contact starts a punch only when the bully
						// is not drinking, drunk, knocked up, stunned or bowling.
						if (this.currentState != PillBugBully.STATE_DRINKING && this.currentState != PillBugBully.STATE_DRINKING_BARF && this.currentState != PillBugBully.STATE_DRUNK && this.currentState != PillBugBase.STATE_KNOCKED_UP && this.currentState != PillBugBase.STATE_STUNNED && this.currentState != PillBugBully.STATE_BOWLING)
						{
							this.SetState(PillBugBully.STATE_PUNCHING);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Chooses the reaction by the other ball's specialAttribute; any unlisted value goes to the
	/// base class.
	/// </summary>
	public override void BallHit(BallObj otherBallObj)
	{
		// Attribute 29 is handled as a BeerBall. It is ignored while already drinking, drunk or
		// converting; otherwise a barfed-on ball leads to the barf-drinking state and a plain one
		// to drinking, and the ball is set dying.
		if (otherBallObj.specialAttribute == 29)
		{
			if (this.currentState != PillBugBully.STATE_DRINKING && this.currentState != PillBugBully.STATE_DRUNK && this.currentState != PillBugBully.STATE_DRINKING_BARF && this.currentState != PillBugBully.STATE_BARF_CONVERT)
			{
				if (otherBallObj.IsBarfedOn())
				{
					this.SetState(PillBugBully.STATE_DRINKING_BARF);
				}
				else
				{
					this.SetState(PillBugBully.STATE_DRINKING);
				}
				((BeerBall)otherBallObj).SetToDying();
			}
		}
		else if (otherBallObj.specialAttribute == 32 && this.currentState == BallObj.STATE_IDLE)
		{
			// Attribute 32 starts a punch only from idle.
			this.SetState(PillBugBully.STATE_PUNCHING);
		}
		else if (otherBallObj.specialAttribute == 44 && this.currentState == BallObj.STATE_IDLE)
		{
			// Attribute 44 is the value ThrowBowlingBall and DropBowlingBall give their balls.
			// From idle the bully takes the ball from any player holding it, aims, starts bowling,
			// and deletes the ball.
			if (otherBallObj.eaterPlayer != null)
			{
				otherBallObj.DisconnectCapturedBall();
			}
			this.GetClosestPin();
			this.SetState(PillBugBully.STATE_BOWLING);
			otherBallObj.SetDeleted();
		}
		else
		{
			base.BallHit(otherBallObj);
		}
	}

	/// <summary>
	/// A pill bug of classType 82 is taken into a bowling state from any current state and deleted.
	/// Other pill bugs only record a hit normal and flash at the midpoint, and only while the
	/// cooldown is ready.
	/// </summary>
	public override void OtherPillbugHit(PillBugBase otherPillbug)
	{
		if (otherPillbug != null && otherPillbug.classType == 82)
		{
			this.SetState(PillBugBully.STATE_BOWLING);
			PillBugBase.FlashEffects(otherPillbug.pos);
			otherPillbug.SetDeleted();
		}
		else if (this.pillbugHitTimer.isReady())
		{
			// The cooldown restarts only when the two positions differ, so a zero offset leaves
			// the timer ready.
			this.lastHitPillBug = otherPillbug;
			PigGameObj.scrapVec1.@set(this.pos);
			PigGameObj.scrapVec1.subtract(otherPillbug.pos);
			if (!PigGameObj.scrapVec1.isZero())
			{
				this.lastNormalHit.@set(PigGameObj.scrapVec1);
				this.lastNormalHit.normalize();
				this.pillbugHitTimer.reset();
				PigGameObj.scrapVec1.@set(this.pos);
				PigGameObj.scrapVec1.@add(otherPillbug.pos);
				PigGameObj.scrapVec1.multiply(0.5f);
				PillBugBase.FlashEffects(PigGameObj.scrapVec1);
			}
		}
		// Checked after the branches above: a spinning ballerina turns this bully into an on-foot
		// pill bug spat out by the ballerina, and this object is deleted.
		if (otherPillbug is PillBugBallerina && otherPillbug.currentState == PillBugBallerina.STATE_SPINNING)
		{
			PillBugOnFoot pillBugOnFoot = PillBugOnFoot.LaunchObj(this.pos);
			if (pillBugOnFoot != null)
			{
				pillBugOnFoot.SpitMe(otherPillbug, true, 0);
			}
			this.SetDeleted();
		}
	}

	/// <summary>
	/// Empty, so the bully makes no wall tests of its own.
	/// </summary>
	public override void WallTestAll(PigGameObj[] wallList, int wallListCurr)
	{
	}

	/// <summary>
	/// Plays one large chunk effect at an offset of (42,-25) from pos. It then leaves an on-foot
	/// pill bug in the traumatised state with its sick count at maximum, and deletes this object.
	/// </summary>
	public void DrankBarf()
	{
		FxInfoPack.staticPack.Clear();
		PigGameObj.scrapVec1.@set(42f, -25f);
		FxInfoPack.staticPack.fxType = 0;
		FxInfoPack.staticPack.startPos.@set(this.pos);
		FxInfoPack.staticPack.startPos.@add(PigGameObj.scrapVec1);
		FxInfoPack.staticPack.acc.@set(0f, 0.0001f);
		FxInfoPack.staticPack.velLaunchAngle = -30f;
		FxInfoPack.staticPack.decelSpeed = 0.0001f;
		FxInfoPack.staticPack.speedMin = 0.2f;
		FxInfoPack.staticPack.launchAngleIsVel = true;
		FxInfoPack.staticPack.newIdleAnimIndex = 18;
		FxInfoPack.staticPack.spinSpeedAdd = 0.01f;
		FxInfoPack.staticPack.spinSpeedMin = 0.05f;
		FxInfoPack.staticPack.decelSpeedSpin = 0.0001f;
		FxInfoPack.staticPack.lifetime = 3000f;
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.startScale = 2f;
		FxInfoPack.staticPack.endScale = 2f;
		FxChunksGeneralBig.LaunchGroupSpread(1);
		// The replacement takes this position; if the pool is full, none is spawned, but this
		// object is still deleted.
		PillBugOnFoot pillBugOnFoot = PillBugOnFoot.LaunchObj(this.pos);
		if (pillBugOnFoot != null)
		{
			pillBugOnFoot.SetSickCountMax();
			pillBugOnFoot.SetState(PillBugBase.STATE_TRAUMATIZED);
			// Mirrors the replacement when the bully faces left, so that it keeps the same facing.
			if (this.scale.x < 0f)
			{
				pillBugOnFoot.scale.x = -pillBugOnFoot.scale.x;
			}
		}
		this.SetDeleted();
	}

	/// <summary>
	/// Empty, so barf hitting the bully directly does nothing; barf reaches it only through a
	/// barfed-on beer ball in BallHit.
	/// </summary>
	public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
	{
	}

	/// <summary>
	/// Only the first wall collision in a frame resolves against the hit; later ones in the same
	/// frame just restore pos from kh.
	/// </summary>
	public override void HitWallBounce(CollHit collHit)
	{
		if (!this.hadWallCollision)
		{
			// When the sweep starts inside a wall, the first time with no player contact the
			// object returns to kh and stops; otherwise it returns to kh but keeps oldVel.
			if (CollHelp.finalCollHit.startInside)
			{
				if (this.stuckInsideSameCount == 0 && !this.hadPlayerCollision)
				{
					this.stuckInsideSameCount++;
					this.pos.@set(this.kh);
					this.vel.@set(0f);
				}
				else
				{
					this.pos.@set(this.kh);
					this.vel.@set(this.oldVel);
				}
			}
			else
			{
				// Shifts pos by the hit point minus the sweep's end point, pulling the object back
				// by the distance the sweep reached past the wall.
				PigGameObj.pushVec.@set(CollHelp.finalCollHit.pos);
				PigGameObj.pushVec.subtract(PigGameObj.lineEndPos);
				this.pos.@add(PigGameObj.pushVec);
				this.vel.@set(0f);
			}
		}
		else
		{
			this.pos.@set(this.kh);
		}
		this.hadWallCollision = true;
	}

	/// <summary>
	/// Never reports a player hit through this path; player contact is handled in PlayerTestAll.
	/// </summary>
	public override bool HitPlayerCheck(Player player)
	{
		return false;
	}

	/// <summary>
	/// Stops the hiccup loop and clears target and ball before the base deletion.
	/// </summary>
	public override void SetDeleted()
	{
		if (this.loopSoundId != 0L)
		{
			this.StopSound(this.loopSoundId);
			this.loopSoundId = 0L;
		}
		this.targetObj = null;
		this.hasBall = false;
		base.SetDeleted();
		// SetState runs last, so its exit handling for the state being left still happens before
		// the state becomes deleted.
		this.SetState(PillBugBase.STATE_DELETED);
	}

	/// <summary>
	/// Aims along the unit vector from pos to the target's targeting point and spawns the ball that
	/// far plus the ball size ahead of the body. For example, a target due right gives pos +
	/// (hitWidthHalf + defaultSize, 0).
	/// </summary>
	private void ThrowBowlingBall()
	{
		PigGameObj.scrapVec1.@set(this.targetObj.getTargetingPos().x - this.pos.x, this.targetObj.getTargetingPos().y - this.pos.y);
		PigGameObj.scrapVec1.normalize();
		PigGameObj.scrapVec2.@set(PigGameObj.scrapVec1);
		// The extra defaultSize places the thrown ball one ball size further out than
		// DropBowlingBall's spawn at the half-width alone.
		PigGameObj.scrapVec2.multiply(this.hitWidthHalf + BowlingPillBugBall.defaultSize);
		PigGameObj.scrapVec2.@add(this.pos);
		BowlingPillBugBall.LaunchObj(PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y, this.angle, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, 44, this);
		this.hasBall = false;
	}

	/// <summary>
	/// Used by SetState when bowling is left for any state other than idle; it launches with the
	/// flag set to false and spawns at the body's half-width.
	/// </summary>
	private void DropBowlingBall()
	{
		// With no target, the direction starts as the zero vector.
		if (this.targetObj == null)
		{
			PigGameObj.scrapVec1.@set(0f);
		}
		else
		{
			PigGameObj.scrapVec1.@set(this.targetObj.getTargetingPos().x - this.pos.x, this.targetObj.getTargetingPos().y - this.pos.y);
		}
		PigGameObj.scrapVec1.normalize();
		PigGameObj.scrapVec2.@set(PigGameObj.scrapVec1);
		PigGameObj.scrapVec2.multiply(this.hitWidthHalf);
		PigGameObj.scrapVec2.@add(this.pos);
		BowlingPillBugBall.LaunchObj(PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y, this.angle, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, false, 44, this);
		this.hasBall = false;
	}

	/// <summary>
	/// Picks the nearest pin whose collision is on, using squared distances below 1e8 (100000000, a
	/// distance of 10000); if none qualifies, the closest current player is used instead.
	/// </summary>
	private void GetClosestPin()
	{
		int closestIndex = -1;
		float closestDistSq = 100000000f;
		float distSq = closestDistSq;
		// The loop stops at the first deleted pin, so only the unbroken run of live pins at the
		// front of the pin pool is considered.
		for (int i = 0; i < WallPillBugPin.objList.Length && !WallPillBugPin.objList[i].Deleted(); i++)
		{
			distSq = this.pos.distanceSquared(WallPillBugPin.objList[i].pos);
			if (WallPillBugPin.objList[i].CollOn() && closestDistSq > distSq)
			{
				closestDistSq = distSq;
				closestIndex = i;
			}
		}
		if (closestIndex >= 0)
		{
			this.targetObj = WallPillBugPin.objList[closestIndex];
		}
		else
		{
			this.targetObj = MidGame.ClosestCurrentPlayer(this.pos);
		}
		// Only turns the bully left here; facing right is not set by this method.
		if (this.targetObj.getTargetingPos().x < this.pos.x)
		{
			this.Scale(-PillBugBully.defaultScale, PillBugBully.defaultScale);
		}
	}

	/// <summary>
	/// Faces right only when the closest player is strictly to the right; equal x faces left.
	/// </summary>
	private void TurnToSeePlayer()
	{
		if (MidGame.ClosestCurrentPlayer(this.pos).getTargetingPos().x > this.pos.x)
		{
			this.Scale(PillBugBully.defaultScale, PillBugBully.defaultScale);
		}
		else
		{
			this.Scale(-PillBugBully.defaultScale, PillBugBully.defaultScale);
		}
	}

	/// <summary>
	/// Every 200 it scans two horizontal segments 64 wide, 64 above and 64 below pos, for an object
	/// of classType 821; the first one found is passed to BallHit as if it had collided. Returns
	/// true only when one was found.
	/// </summary>
	public bool BeerGrabCheck(FrameTime frameTime)
	{
		this.beerTestTimer.update(frameTime);
		if (this.beerTestTimer.isReady())
		{
			// The timer restarts before scanning, so the scan runs once per period whether or not
			// anything is found.
			this.beerTestTimer.reset();
			PigGameObj.scrapVec1.@set(this.pos);
			PigGameObj.scrapVec2.@set(this.pos);
			// Example with pos (100,100): the upper segment runs from (68,36) to (132,36) and the
			// lower one from (68,164) to (132,164).
			PigGameObj.scrapVec1.@set(this.pos.x - 32f, this.pos.y - 64f);
			PigGameObj.scrapVec2.@set(this.pos.x + 32f, this.pos.y - 64f);
			PigGameBase.debugDraw.DrawLine(PigGameObj.scrapVec1, PigGameObj.scrapVec2, 1f, 1f, 1f);
			PigGameObj pigGameObj = this.currentLevel.LineHitAllBallsAddVel(PigGameObj.scrapVec1, PigGameObj.scrapVec2, 0, -1, -1, -1, 821, Vec2.ZERO);
			if (pigGameObj != null && pigGameObj.classType == 821)
			{
				this.BallHit(pigGameObj as BallObj);
				return true;
			}
			PigGameObj.scrapVec1.@set(this.pos.x - 32f, this.pos.y + 64f);
			PigGameObj.scrapVec2.@set(this.pos.x + 32f, this.pos.y + 64f);
			PigGameBase.debugDraw.DrawLine(PigGameObj.scrapVec1, PigGameObj.scrapVec2, 1f, 1f, 1f);
			pigGameObj = this.currentLevel.LineHitAllBallsAddVel(PigGameObj.scrapVec1, PigGameObj.scrapVec2, 0, -1, -1, -1, 821, Vec2.ZERO);
			if (pigGameObj != null && pigGameObj.classType == 821)
			{
				this.BallHit(pigGameObj as BallObj);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Setting the current state again does nothing, so a state's entry actions run only when the
	/// state actually changes.
	/// </summary>
	public override void SetState(int newState)
	{
		if (this.currentState != newState)
		{
			// Exit actions for the state being left run before base.SetState changes currentState.
			if (this.currentState == PillBugBully.STATE_DRUNK)
			{
				if (this.loopSoundId != 0L)
				{
					this.StopSound(this.loopSoundId);
					this.loopSoundId = 0L;
				}
			}
			else if (this.currentState == PillBugBase.STATE_KNOCKED_UP)
			{
				this.kl = 0f;
				this.Scale(PillBugBully.defaultScale);
				this.CollOn(true);
			}
			else if (this.currentState == PillBugBully.STATE_BOWLING && newState != BallObj.STATE_IDLE)
			{
				// Bowling left for idle is its normal end and drops nothing; any other exit drops
				// the ball.
				this.DropBowlingBall();
			}
			// The switch below reads the new currentState set by the base call.
			base.SetState(newState);
			switch (this.currentState)
			{
			case PillBugBully.STATE_BARF_CONVERT:
				this.CollOn(false);
				break;
			case BallObj.STATE_IDLE:
			{
				this.targetObj = null;
				this.PlayAnim(PillBugBully.ANIMS_IDLE, this.playSpeed);
				float idlePhaseMax = 500f;
				// Gives each bully a random head start of 0 to 500 in idle.
				this.currentStateTime = idlePhaseMax * (float)CalnoLioBase.Rand.NextDouble();
				break;
			}
			case PillBugBase.STATE_STUNNED:
				PillBugBase.FlashEffects(this.pos);
				this.DustCircleHit();
				if (this.OnScreen())
				{
					PigGameObj.PlaySound(MidGame.BUG_BUMPED_SOUND);
				}
				this.PlayAnim(PillBugBully.ANIMS_STUNNED, this.playSpeed);
				this.angle = 0f;
				break;
			case PillBugBully.STATE_PUNCHING:
				PigGameObj.PlaySound(MidGame.BULLY_PUNCH_SOUND);
				this.PlayAnim(PillBugBully.ANIMS_PUNCH_REARING, this.playSpeed);
				// The arm starts at angle 0 and swings at -0.5; Update mirrors the sign for a
				// left-facing bully.
				this.armAngle = 0f;
				this.armAngleSpeed = -0.5f;
				break;
			case PillBugBully.STATE_DRINKING:
			{
				float volumeFromCamera = this.GetVolumeFromCamera(this.soundMaxDist, this.soundFullVolume);
				PigGameObj.PlaySound(MidGame.BULLY_DRINK_SOUND, volumeFromCamera);
				this.PlayAnim(PillBugBully.ANIMS_DRINKING, this.playSpeed);
				break;
			}
			case PillBugBully.STATE_DRUNK:
				this.PlayAnim(PillBugBully.ANIMS_DRUNK, this.playSpeed);
				break;
			case PillBugBully.STATE_THROWING:
				this.throwTimer.reset();
				this.throwSet = true;
				this.PlayAnim(PillBugBully.ANIMS_THROWING_REARING, this.playSpeed);
				break;
			case PillBugBully.STATE_BOWLING:
				this.hasBall = true;
				this.PlayAnim(PillBugBully.ANIMS_BOWLING_START, this.playSpeed);
				break;
			case PillBugBully.STATE_DRINKING_BARF:
			{
				float volumeFromCamera = this.GetVolumeFromCamera(this.soundMaxDist, this.soundFullVolume);
				PigGameObj.PlaySound(MidGame.BULLY_DRINK_SOUND, volumeFromCamera);
				this.PlayAnim(PillBugBully.ANIMS_DRINKING_BARF, this.playSpeed);
				break;
			}
			case PillBugBase.STATE_KNOCKED_UP:
				this.vel.@set(0f);
				// Starts kj at jumpSpeedZStart and makes kl non-negative; collision stays off
				// until SetState leaves this state, when the exit branch turns it back on and
				// resets scale.
				this.kj = BallObj.jumpSpeedZStart;
				if (this.kl < 0f)
				{
					this.kl = 0f;
				}
				this.CollOn(false);
				PillBugBase.FlashEffects(this.pos);
				PigGameObj.scrapVec1.@set(1f, 0f);
				base.SparksShower(PigGameObj.scrapVec1, this.pos);
				PigGameObj.scrapVec1.@set(1f, 0f);
				base.SparksShower(PigGameObj.scrapVec1, this.pos);
				MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 1f);
				base.SparksShower(PigGameObj.scrapVec1, this.pos);
				PigGameObj.PlaySoundRand(MidGame.BUG_TRIP1_SOUND, 2);
				this.PlayAnim(PillBugBully.ANIMS_KNOCKED_UP, this.playSpeed);
				break;
			}
		}
	}

	/// <summary>
	/// Runs the state logic only outside the editor; the collision rectangle is still refreshed at
	/// the end in both modes.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
		// Frame step scaled by lm; the state timers and durations below use this scaled step.
		float step = frameTime.GetStep() * this.lm;
		if (!PigGameBase.editorActive)
		{
			base.Update(frameTime);
		}
		float prevStateTime = this.currentStateTime;
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			// currentStateTime stands still while gameplay is not running, so timed states pause
			// with it.
			this.currentStateTime += step;
		}
		this.pillbugHitTimer.update(step);
		if (!PigGameBase.editorActive)
		{
			switch (this.currentState)
			{
			case BallObj.STATE_IDLE:
				this.BeerGrabCheck(frameTime);
				this.TurnToSeePlayer();
				// The dart cycle counts only in idle. CheckToAttack runs before throwsDarts is
				// tested, so the target is updated even when darts are off.
				this.nextShotTimer.update(step);
				if (this.nextShotTimer.isReady())
				{
					this.nextShotTimer.reset();
					if (this.CheckToAttack() && this.throwsDarts)
					{
						this.SetState(PillBugBully.STATE_THROWING);
					}
				}
				break;
			case PillBugBase.STATE_STUNNED:
				// Struggles via UpdateStunned for the first 1000 (stunnedTime minus 1000), holds
				// still for the remaining 1000, and returns to idle after 2000.
				if (this.currentStateTime >= this.stunnedTime - 1000f)
				{
					if (this.currentStateTime > this.stunnedTime)
					{
						this.SetState(BallObj.STATE_IDLE);
					}
				}
				else
				{
					this.UpdateStunned(step);
				}
				break;
			case PillBugBully.STATE_PUNCHING:
				// The arm turns the opposite way when facing left, so the swing looks the same
				// from either side.
				if (this.scale.x > 0f)
				{
					this.armAngle += this.armAngleSpeed * step;
				}
				else
				{
					this.armAngle -= this.armAngleSpeed * step;
				}
				// Fires only on the frame that crosses 1000, for example from 990 to 1006. It
				// launches an explosion placed one half-width toward the closest player, or at pos
				// when there is no player.
				if (prevStateTime <= PillBugBully.punchTime && this.currentStateTime > PillBugBully.punchTime)
				{
					this.armAngle = 0f;
					this.armAngleSpeed = -0.01f;
					Player player = MidGame.ClosestCurrentPlayer(this.pos);
					PigGameObj.scrapVec1.@set(this.pos);
					if (player != null)
					{
						PigGameObj.scrapVec2.@set(player.getTargetingPos());
						PigGameObj.scrapVec2.subtract(this.pos);
						PigGameObj.scrapVec2.normalize();
						PigGameObj.scrapVec2.multiply(this.hitWidthHalf);
						PigGameObj.scrapVec1.@add(PigGameObj.scrapVec2);
					}
					Explosion explosion = Explosion.LaunchObj(this, PigGameObj.scrapVec1, 2f, 0);
				}
				// Between 1000 and 2000 the punch animation plays and the hit line is tested every
				// frame, so one punch can hit on many frames.
				if (this.currentStateTime > PillBugBully.punchTime && this.currentStateTime < PillBugBully.punchTimeTotal)
				{
					this.PlayAnim(PillBugBully.ANIMS_PUNCH_PUNCHING, this.playSpeed);
					this.PunchCheck();
				}
				else if (this.currentStateTime >= PillBugBully.punchTimeTotal)
				{
					this.SetState(BallObj.STATE_IDLE);
				}
				break;
			case PillBugBully.STATE_DRINKING:
				// Foam appears only above the SOME particle setting; after 2000 of drinking the
				// bully turns drunk.
				if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
				{
					FxInfoPack.staticPack.Clear();
					FxInfoPack.staticPack.startPos.@set(0f, PillBugBully.foamFxY);
					FxInfoPack.staticPack.startPos.@add(this.pos);
					FxInfoPack.staticPack.acc.@set(0f, 0.00015f);
					FxInfoPack.staticPack.playSpeed = 0.6f;
					FxInfoPack.staticPack.speedAdd = 0.12f;
					FxInfoPack.staticPack.speedMin = 0.02f;
					FxInfoPack.staticPack.spawnRangeX = 20f;
					FxInfoPack.staticPack.spawnRangeY = 20f;
					FxInfoPack.staticPack.launchAngleRange = 360f;
					FxInfoPack.staticPack.newIdleAnimIndex = 20;
					FxInfoPack.staticPack.launchAngleIsVel = true;
					FxInfoPack.staticPack.newLoopingAnim = false;
					FxInfoPack.staticPack.randomizeFrame = false;
					FxInfoPack.staticPack.startScale = 3f;
					FxInfoPack.staticPack.endScale = 3f;
					FxInfoPack.staticPack.lifetime = 800f;
					FxChunksGeneral.LaunchGroupSpread(1);
				}
				if (this.currentStateTime > this.drinkingTime)
				{
					this.SetState(PillBugBully.STATE_DRUNK);
				}
				break;
			case PillBugBully.STATE_DRUNK:
				// Drunk lasts 10000. Until then the hiccup loop and burp bubbles update each
				// frame, and leaving this state through SetState stops the loop.
				this.BeerGrabCheck(frameTime);
				if (this.currentStateTime > this.drunkTime)
				{
					this.SetState(BallObj.STATE_IDLE);
				}
				else
				{
					this.UpdateHiccupSound();
					this.UpdateBurpBubbles(step);
				}
				break;
			case PillBugBully.STATE_THROWING:
				this.TurnToSeePlayer();
				this.throwTimer.update(step);
				// The first time the timer is ready with throwSet true, the dart is released and
				// the timer restarts; with the 2000 default the dart flies at about 2000 and idle
				// follows at about 4000.
				if (this.throwTimer.isReady() && this.throwSet)
				{
					this.throwSet = false;
					this.throwTimer.reset();
					this.PlayAnim(PillBugBully.ANIMS_THROWING_LAUNCH, this.playSpeed);
					this.ThrowDart();
				}
				else if (this.throwTimer.isReady() && !this.throwSet)
				{
					// The second ready period, with throwSet already false, ends the throw.
					this.SetState(BallObj.STATE_IDLE);
				}
				break;
			case PillBugBully.STATE_BOWLING:
				// Re-aims when the target is gone or its collision has turned off, for example a
				// pin that has been knocked down.
				if (this.targetObj == null || !this.targetObj.CollOn())
				{
					this.GetClosestPin();
				}
				// The checks run from the latest time backward, so at or after 3000 the state ends
				// even if the ball was not thrown.
				if (this.currentStateTime >= PillBugBully.bowlingTotalTime)
				{
					this.SetState(BallObj.STATE_IDLE);
				}
				else if (this.currentStateTime >= PillBugBully.bowlingTime && this.hasBall)
				{
					// Releases once at 1500; ThrowBowlingBall clears hasBall, so later frames skip
					// this branch.
					this.ThrowBowlingBall();
					this.PlayAnim(PillBugBully.ANIMS_BOWLING_RELEASE, this.playSpeed);
				}
				else if (this.currentStateTime >= 0.5f * PillBugBully.bowlingTime && this.GetAnimIndex() == PillBugBully.ANIMS_BOWLING_START)
				{
					// Switches to the step pose once at 750, because only the start animation
					// qualifies.
					this.PlayAnim(PillBugBully.ANIMS_BOWLING_STEP, this.playSpeed);
				}
				break;
			case PillBugBase.STATE_KNOCKED_UP:
				this.UpdateStunned(step);
				// The angle falls as time grows: 270 at 1000 and 2700 at 100.
				this.angle = 270000f / this.currentStateTime;
				this.pos.@add(step * this.vel.x, step * this.vel.y);
				// Each step, kk is added to kj and kj to kl. With kj starting at 0.4 and the kk of
				// -0.0005 set in Launch, kj turns negative after 800, and kl drops below zero
				// after about 1600, which ends in the stunned state.
				this.kj += this.kk * step;
				this.kl += this.kj * step;
				if (this.kl < 0f)
				{
					this.kl = 0f;
					this.SetState(PillBugBase.STATE_STUNNED);
				}
				break;
			// DrankBarf deletes the object, so the method returns and skips the collision refresh.
			case PillBugBully.STATE_BARF_CONVERT:
				this.DrankBarf();
				return;
			case PillBugBully.STATE_DRINKING_BARF:
				// Same foam as drinking, but with a different particle animation and shown above
				// the LEAST setting; after 2000 it moves to the convert state, which calls
				// DrankBarf on the next update.
				if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
				{
					FxInfoPack.staticPack.Clear();
					FxInfoPack.staticPack.startPos.@set(0f, PillBugBully.foamFxY);
					FxInfoPack.staticPack.startPos.@add(this.pos);
					FxInfoPack.staticPack.acc.@set(0f, 0.00015f);
					FxInfoPack.staticPack.playSpeed = 0.6f;
					FxInfoPack.staticPack.speedAdd = 0.12f;
					FxInfoPack.staticPack.speedMin = 0.02f;
					FxInfoPack.staticPack.spawnRangeX = 20f;
					FxInfoPack.staticPack.spawnRangeY = 20f;
					FxInfoPack.staticPack.launchAngleRange = 360f;
					FxInfoPack.staticPack.newIdleAnimIndex = 11;
					FxInfoPack.staticPack.launchAngleIsVel = true;
					FxInfoPack.staticPack.newLoopingAnim = false;
					FxInfoPack.staticPack.randomizeFrame = false;
					FxInfoPack.staticPack.startScale = 3f;
					FxInfoPack.staticPack.endScale = 3f;
					FxInfoPack.staticPack.lifetime = 800f;
					FxChunksGeneral.LaunchGroupSpread(1);
				}
				if (this.currentStateTime > this.drinkingTime)
				{
					this.SetState(PillBugBully.STATE_BARF_CONVERT);
				}
				break;
			}
		}
		// Kept current every frame, including in the editor, so a moved object's box follows it.
		this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
	}

	/// <summary>
	/// Tests one vertical segment in front of the body and damages the first object it hits.
	/// Returns true on a hit, except for a jumping dart ball.
	/// </summary>
	private bool PunchCheck()
	{
		// For a right-facing bully the segment runs from pos+(34,31) to pos+(34,-31); facing left
		// rotates both ends by the direction (-1,0), giving pos+(-34,-31) to pos+(-34,31).
		PigGameObj.scrapVec1.@set(34f, 31f);
		Vec2 vec = new Vec2(0f);
		vec.@set(this.scale.x, 0f);
		vec.normalize();
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.VectorToAng(vec));
		PigGameObj.lineStartPos.@set(this.pos);
		PigGameObj.lineStartPos.@add(PigGameObj.scrapVec1);
		PigGameObj.lineEndPos.@set(34f, -31f);
		MathHelp.RotateVector(PigGameObj.lineEndPos, MathHelp.VectorToAng(vec));
		PigGameObj.lineEndPos.@add(this.pos);
		// collHitFlags selects which object kinds the segment can hit.
		PigGameObj pigGameObj = MidGame.CurrentLevel().LineHitAllObjsSuper(PigGameObj.lineStartPos, PigGameObj.lineEndPos, this.collHitFlags, 0, -1, -1, -1, -1, true, true, false, null);
		if (pigGameObj != null)
		{
			int facing = 1;
			if (this.scale.x < 0f)
			{
				facing = -1;
			}
			switch (facing)
			{
			case -1:
				PigGameObj.scrapVec1.@set(-1f, 0f);
				break;
			case 1:
				PigGameObj.scrapVec1.@set(1f, 0f);
				break;
			}
			DamageInfo.staticDamage.Clear();
			DamageInfo.staticDamage.instigator = this;
			DamageInfo.staticDamage.attackDir.@set(PigGameObj.scrapVec1);
			DamageInfo.staticDamage.damageAmount = 1;
			DamageInfo.staticDamage.damageType = 4;
			pigGameObj.DamageHit(DamageInfo.staticDamage);
			if (!PigGameObj.scrapVec1.isZero())
			{
				if (pigGameObj is Player || pigGameObj is PillBugBase)
				{
					PigGameObj.scrapVec1.normalize();
					PigGameObj.scrapVec1.multiply(PillBugBully.pushMag);
					this.pushVel.@set(PigGameObj.scrapVec1);
				}
			}
			// A jumping dart ball has already taken damage by this point but gets no push and
			// returns false; other balls get an external velocity of ballMag along the facing
			// direction.
			if (pigGameObj is BallObj)
			{
				if (pigGameObj is DartBall && pigGameObj.currentState == BallObj.STATE_JUMPING)
				{
					return false;
				}
				if (!PigGameObj.scrapVec1.isZero())
				{
					BallObj ballObj = (BallObj)pigGameObj;
					PigGameObj.scrapVec1.normalize();
					PigGameObj.scrapVec1.multiply(PillBugBully.ballMag);
					this.pushVel.@set(PigGameObj.scrapVec1);
					ballObj.AddExternalVelocity(this.pushVel);
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Always updates targetPlayer to the closest player but sets targetObj only when that player
	/// is inside the radius; for example, an attackRadius of 5 reaches 5 times blockSizeDouble.
	/// </summary>
	public bool CheckToAttack()
	{
		this.targetPlayer = MidGame.ClosestCurrentPlayer(this.pos);
		float playerDist = Vec2.distance(this.targetPlayer.getTargetingPos(), this.pos);
		if (playerDist < this.attackRadius * PigGameObj.blockSizeDouble)
		{
			this.targetObj = this.targetPlayer;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Does nothing without a target. The dart spawns 64 ahead along the aim direction with a unit
	/// velocity direction, and its angle is the aim angle passed through toDegrees.
	/// </summary>
	public void ThrowDart()
	{
		if (this.targetObj != null)
		{
			PigGameObj.scrapVec1.@set(this.targetObj.getTargetingPos());
			PigGameObj.scrapVec1.subtract(this.pos);
			// The aim angle is taken once and used both to rotate the unit direction and to rotate
			// the 64-unit spawn offset, so the two always agree.
			float aimAngle = MathHelp.VectorToAng(PigGameObj.scrapVec1);
			PigGameObj.scrapVec1.@set(1f, 0f);
			MathHelp.RotateVector(PigGameObj.scrapVec1, aimAngle);
			PigGameObj.scrapVec2.@set(64f, 0f);
			MathHelp.RotateVector(PigGameObj.scrapVec2, aimAngle);
			PigGameObj.scrapVec2.@add(this.pos);
			DartBall dartBall = DartBall.LaunchObj(PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y, 0f, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, 14, null);
			if (dartBall != null)
			{
				dartBall.angle = MathHelp.toDegrees(aimAngle);
			}
		}
	}

	/// <summary>
	/// Draws three lines of text at x 300 from y 330, spaced 35 apart: state, animation and scale.
	/// States and animations without a label print only the prefix.
	/// </summary>
	public void pillBugDebugger()
	{
		PigGameObj.scrapDrawVec1.@set(300f, 300f);
		PigGameBase.fontDrawer.color = new UnityEngine.Color(1f, 1f, 1f, 1f);
		PigGameBase.fontDrawer.Clear();
		float textX = 300f;
		float y = 330f;
		float lineSpacing = 35f;
		PigGameBase.fontDrawer.Append("Current State:");
		PigGameBase.fontDrawer.Append(" ");
		switch (this.currentState)
		{
		case BallObj.STATE_IDLE:
			PigGameBase.fontDrawer.Append("STATE_IDLE");
			break;
		case PillBugBase.STATE_PLAYER_HIT:
			PigGameBase.fontDrawer.Append("STATE_PLAYER_HIT");
			break;
		case PillBugBase.STATE_STUNNED:
			PigGameBase.fontDrawer.Append("STATE_STUNNED");
			break;
		case PillBugBase.STATE_ATTACK_WAIT:
			PigGameBase.fontDrawer.Append("STATE_ATTACK_WAIT");
			break;
		case PillBugBully.STATE_PUNCHING:
			PigGameBase.fontDrawer.Append("STATE_PUNCHING");
			break;
		case PillBugBully.STATE_DRINKING:
			PigGameBase.fontDrawer.Append("STATE_DRINKING");
			break;
		case PillBugBully.STATE_DRUNK:
			PigGameBase.fontDrawer.Append("STATE_DRUNK");
			break;
		case PillBugBully.STATE_DRINKING_BARF:
			PigGameBase.fontDrawer.Append("STATE_DRINKING_BARF");
			break;
		case PillBugBase.STATE_KNOCKED_UP:
			PigGameBase.fontDrawer.Append("STATE_KNOCKED_UP");
			break;
		}
		PigGameObj.scrapDrawVec1.@set(textX, y);
		y += lineSpacing;
		PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
		PigGameBase.fontDrawer.Clear();
		PigGameBase.fontDrawer.Append("Current Anim:");
		PigGameBase.fontDrawer.Append(" ");
		switch (this.GetAnimIndex())
		{
		case 0:
			PigGameBase.fontDrawer.Append("ANIMS_SITTING");
			break;
		case 1:
			PigGameBase.fontDrawer.Append("ANIMS_PUNCH_REARING");
			break;
		case 2:
			PigGameBase.fontDrawer.Append("ANIMS_PUNCH_PUNCHING");
			break;
		case 3:
			PigGameBase.fontDrawer.Append("ANIMS_DRINKING");
			break;
		case 4:
			PigGameBase.fontDrawer.Append("ANIMS_DRUNK");
			break;
		case 5:
			PigGameBase.fontDrawer.Append("ANIMS_THROWING_REARING");
			break;
		case 6:
			PigGameBase.fontDrawer.Append("ANIMS_THROWING_LAUNCH");
			break;
		case 7:
			PigGameBase.fontDrawer.Append("ANIMS_STUNNED");
			break;
		case 8:
			PigGameBase.fontDrawer.Append("ANIMS_KNOCKED_UP");
			break;
		}
		PigGameObj.scrapDrawVec1.@set(textX, y);
		y += lineSpacing;
		PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
		PigGameBase.fontDrawer.Clear();
		PigGameBase.fontDrawer.Append("Current Scale:");
		PigGameBase.fontDrawer.Append(" ");
		PigGameBase.fontDrawer.Append(string.Concat(new object[]
		{
			this.scale.x,
			", ",
			this.scale.y
		}));
		PigGameObj.scrapDrawVec1.@set(textX, y);
		y += lineSpacing;
		PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
	}

	/// <summary>
	/// drawComplete limits drawing to once until something clears it.
	/// </summary>
	public override void Draw()
	{
		if (!this.drawComplete)
		{
			// The knocked-up state draws through PrepScrapDrawVecsCamera with kl, and every other
			// state draws at pos.
			if (this.currentState == PillBugBase.STATE_KNOCKED_UP)
			{
				PigGameObj.PrepScrapDrawVecsCamera(this.pos, this.kl, this.scale, this.kl);
				this.currentAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, PigGameObj.scrapDrawVec2, this.color);
			}
			else
			{
				this.currentAnim.Draw(this.pos, this.angle, this.origin, this.scale, this.color);
			}
			// The arm overlay uses the rearing piece while the body shows the rearing frame and
			// the punching piece otherwise, both rotated by armAngle.
			if (this.currentState == PillBugBully.STATE_PUNCHING)
			{
				if (this.currentAnim.AnimIndex() == PillBugBully.ANIMS_PUNCH_REARING)
				{
					// With scale s facing right the rearing offset is (-5s, -9s); facing left,
					// scale.x is negative and it becomes (5s, -9s).
					PigGameObj.scrapDrawVec2.@set(this.punchArmFrame1.x * this.scale.x, this.punchArmFrame1.y * this.scale.y);
					PigGameObj.scrapDrawVec2.@add(this.pos);
					this.anims[PillBugBully.ANIMS_ARM_REARING].Draw(PigGameObj.scrapDrawVec2, this.armAngle, this.origin, this.scale, this.color);
				}
				else
				{
					PigGameObj.scrapDrawVec2.@set(this.punchArmFrame2.x * this.scale.x, this.punchArmFrame2.y * this.scale.y);
					PigGameObj.scrapDrawVec2.@add(this.pos);
					this.anims[PillBugBully.ANIMS_ARM_PUNCHING].Draw(PigGameObj.scrapDrawVec2, this.armAngle, this.origin, this.scale, this.color);
				}
			}
			PigGameBase.debugDraw.DrawLine(this.pos, this.lt, 0f, 1f, 0.5f);
			PigGameBase.debugDraw.DrawRect(this.lt, 10f, 10f, 0f, 0f, 1f, 0.5f);
			PigGameBase.debugDraw.DrawRect(this.collRect.min, this.collRect.max, 1f, 1f, 1f);
			this.drawComplete = true;
		}
	}

	/// <summary>
	/// Empty, so no shadow is drawn.
	/// </summary>
	public override void DrawShadow()
	{
	}

	/// <summary>
	/// The attack radius circle is shown only when the bully throws darts.
	/// </summary>
	public override void EditorDraw()
	{
		base.EditorDraw();
		if (this.throwsDarts)
		{
			PigGameBase.debugDraw.DrawCircle(this.pos, this.attackRadius * PigGameObj.blockSizeDouble, 1f, 0f, 1f);
		}
	}

	/// <summary>
	/// Writes the base data, then attack radius, rethrow seconds, start offset and throws-darts,
	/// each after its label when verbose; LoadLevelData must read them in the same order.
	/// </summary>
	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int nameIndex = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);
		saveStr = PigGameObj.SaveVerbose(saveStr, PillBugBully.editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, this.attackRadius);
		nameIndex++;
		saveStr = PigGameObj.SaveVerbose(saveStr, PillBugBully.editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, this.dartRethrowSec);
		nameIndex++;
		saveStr = PigGameObj.SaveVerbose(saveStr, PillBugBully.editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, this.startOffsetSec);
		nameIndex++;
		saveStr = PigGameObj.SaveVerbose(saveStr, PillBugBully.editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, this.throwsDarts);
		nameIndex++;
		return saveStr;
	}

	/// <summary>
	/// Reads the same four values in the order SaveEditorData writes them.
	/// </summary>
	public override void LoadLevelData(StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		PigGameObj.LoadVerbose(scanner, verbose);
		this.attackRadius = PigGameObj.LoadFloat(scanner);
		PigGameObj.LoadVerbose(scanner, verbose);
		this.dartRethrowSec = PigGameObj.LoadFloat(scanner);
		PigGameObj.LoadVerbose(scanner, verbose);
		this.startOffsetSec = PigGameObj.LoadFloat(scanner);
		// Files older than version 57 have no throws-darts entry, so the field keeps whatever
		// value the pooled instance already holds.
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 57)
		{
			PigGameObj.LoadVerbose(scanner, verbose);
			this.throwsDarts = PigGameObj.LoadBoolean(scanner);
		}
	}

	/// <summary>
	/// Fills four consecutive slots starting at PigGameObj.infoIndex and advances it by four; the
	/// update and edit methods assume these are slots 8 to 11.
	/// </summary>
	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int nameIndex = 0;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFloat(infoButtons[PigGameObj.infoIndex], pmenu, PillBugBully.editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFloat(infoButtons[PigGameObj.infoIndex], pmenu, PillBugBully.editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFloat(infoButtons[PigGameObj.infoIndex], pmenu, PillBugBully.editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateBool(infoButtons[PigGameObj.infoIndex], pmenu, PillBugBully.editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		PigGameObj.infoIndex++;
		return infoButtons;
	}

	/// <summary>
	/// Pushes the current values into the fixed slots 8 to 11 in label order.
	/// </summary>
	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[8], this.attackRadius);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[9], this.dartRethrowSec);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[10], this.startOffsetSec);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[11], this.throwsDarts);
	}

	/// <summary>
	/// Clamps edits: attack radius to 2 to 20 blocks, rethrow seconds to at least 0.5, and start
	/// offset to at least 0. A clamp sets updateInfoButton so the box shows the corrected value,
	/// and the boolean edit always sets it.
	/// </summary>
	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		switch (functionNumber)
		{
		case 8:
			this.attackRadius = inputButton.GetFloat();
			if (this.attackRadius < 2f)
			{
				this.attackRadius = 2f;
				PigGameObj.updateInfoButton = true;
			}
			else if (this.attackRadius > 20f)
			{
				this.attackRadius = 20f;
				PigGameObj.updateInfoButton = true;
			}
			break;
		case 9:
			this.dartRethrowSec = inputButton.GetFloat();
			if ((double)this.dartRethrowSec < 0.5)
			{
				this.dartRethrowSec = 0.5f;
				PigGameObj.updateInfoButton = true;
			}
			break;
		case 10:
			this.startOffsetSec = inputButton.GetFloat();
			if (this.startOffsetSec < 0f)
			{
				this.startOffsetSec = 0f;
				PigGameObj.updateInfoButton = true;
			}
			break;
		case 11:
			this.throwsDarts = inputButton.GetBoolean();
			PigGameObj.updateInfoButton = true;
			break;
		}
	}

	/// <summary>
	/// Copies the four designer values after the base copy; the cast needs src to be a PillBugBully
	/// and throws InvalidCastException otherwise.
	/// </summary>
	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		PillBugBully pillBugBully = (PillBugBully)src;
		this.attackRadius = pillBugBully.attackRadius;
		this.dartRethrowSec = pillBugBully.dartRethrowSec;
		this.startOffsetSec = pillBugBully.startOffsetSec;
		this.throwsDarts = pillBugBully.throwsDarts;
	}
}
