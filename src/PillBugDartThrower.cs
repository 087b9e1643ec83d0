/*
 * A stationary enemy that waits, aims at the nearest player inside a set radius and throws a dart,
 * bomb or bramble. It turns into a PillBugOnFoot when a player comes close, bounces into it while
 * boosting hard enough, hits it with a dart ball, or when a spinning ballerina hits it. Instances
 * come from two fixed pools of 50 built in StaticLoad: one for the game and one for the editor.
 * LaunchObj takes a deleted slot the level accepts, and Launch resets it into BIRTHING. Update
 * then runs the cycle BIRTHING, BIRTHING_FROM_ROCK, IDLE, STATE_ATTACK, STATE_COOLDOWN, IDLE, and
 * SetState plays the animation and sound for each state it enters. The editor functions save, load
 * and edit four tunables, always in the same order.
 */
using System;
public sealed class PillBugDartThrower : PillBugBase
{
	#region Constructor
	/// <summary>
	/// Sets fixed size and collision values. Half width and half height are 16 from the 32 pixel
	/// cell, so hitWidthSquared is 256. The anims array is only allocated here; LoadContent fills
	/// it.
	/// </summary>
	public PillBugDartThrower()
	{
		classType = PigGameObj.CLASS_PILLBUG_DARTTHROWER;
		anims = new SpriteAnim[ANIMS_MAX];
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		cellWidth = CELLSIZE;
		cellHeight = CELLSIZE;
		hitWidthHalf = CELLSIZE * 0.5f;
		hitHeightHalf = CELLSIZE * 0.5f;
		worldType = PigGameObj.WORLD_TYPE_POOL;
		collIgnoreFlags = 0;
		hitWidthSquared = hitWidthHalf * hitWidthHalf;
		flySpeed = 0.4f;
		layerType = PigGameObj.LAYER_TYPE.GROUND_NEAR;
	}
	#endregion
	#region Internal Vars
	const int ANIMS_IDLE = 0;
	const int ANIMS_THROWING_DART = 1;
	const int ANIMS_REARING_DART = 2;
	const int ANIMS_STUNNED = 3;
	const int ANIMS_THROWING_BOMB = 4;
	const int ANIMS_REARING_BOMB = 5;
	const int ANIMS_TRAUMATIZED = 6;
	const int ANIMS_CLEANING = 7;
	const int ANIMS_BARFING = 8;
	const int ANIMS_REARING_BRAMBLES = 9;
	const int ANIMS_MAX = 10;
	/// <summary>
	/// The wind-up and throw phases, numbered beside the State values 17 to 19.
	/// </summary>
	const int STATE_ATTACK = 15;
	const int STATE_COOLDOWN = 16;
	// States named as in PillBugBase, so the states the base sets (0 after cleaning, stunned,
	// traumatized, scared) reach these cases; the birthing and spitting states are this class's own.
	static class State
	{
		public const int IDLE = 0;
		public const int BIRTHING = 17;
		public const int BIRTHING_FROM_ROCK = 18;
		public const int SPITTING_TRAUMA = 19;
		public const int STUNNED = STATE_STUNNED;
		public const int TRAUMATIZED = STATE_TRAUMATIZED;
		public const int CLEANING = STATE_CLEANING;
		public const int SCARED = STATE_SCARED;
		public const int DYING = STATE_DYING;
	}
	/// <summary>
	/// Loaded once by StaticLoad and shared by every instance; LoadContent reads it, so it must
	/// exist first.
	/// </summary>
	static SpriteSheet spriteSheet = null;
	static SpriteAnimShared[] spriteAnimShared = null;
	/// <summary>
	/// Degrees. CheckToAttack sets it and FireShot reads it to place and direct the projectile.
	/// </summary>
	float aimAngle = 0;
	/// <summary>
	/// Set by CheckToAttack only when a player is in range. FireShot aims the projectile at its
	/// targeting position.
	/// </summary>
	public PigGameObj targetObj;
	public float playSpeed = 1.0f;
	/// <summary>
	/// Milliseconds, compared with currentStateTime: how long SPITTING_TRAUMA lasts before
	/// returning to IDLE.
	/// </summary>
	static float playerHitTime = 1000;
	/// <summary>
	/// A stun lasts 5000 ms. Dizzy effects run only during the first 4000 ms.
	/// </summary>
	static float stunnedTime = 5000;
	/// <summary>
	/// The wind-up lasts twice this (1000 ms) and the cooldown once (500 ms).
	/// </summary>
	static float throwAndCooldownTimer = 500;
	DelayTimer stunnedFxTimer = new DelayTimer(300);
	DelayTimer stunnedFxTimer2 = new DelayTimer(400);
	/// <summary>
	/// Gates repeat stuns. DamageHit stuns only when it is ready, entering IDLE readies it, and it
	/// only counts down while STUNNED.
	/// </summary>
	DelayTimer stunResetTimer = new DelayTimer(1000);
	static float stunnedFxYOfs = 20;
	/// <summary>
	/// Spacing of barf bits while CLEANING.
	/// </summary>
	DelayTimer barfTimer = new DelayTimer(120);
	/// <summary>
	/// Its delay is rewritten from dartRethrowSec each time IDLE is entered.
	/// </summary>
	DelayTimer nextShotTimer = new DelayTimer(1000);
	/// <summary>
	/// Button indexes read by InfoBoxUpdateExtra and switched on by InfoBoxEditValueExtra, one per
	/// tunable in editorNames order.
	/// </summary>
	public const int EDITOR_ATTACK_RADIUS = 8;
	/// <summary>
	/// In blocks. CheckToAttack multiplies it by blockSizeDouble, and the editor clamps it to 2
	/// through 20.
	/// </summary>
	float attackRadius = 5.0f;
	public const int EDITOR_RETHROW_SECONDS = 9;
	/// <summary>
	/// Seconds spent in IDLE between attack checks; the editor keeps it at 0.5 or above.
	/// </summary>
	float dartRethrowSec = (2.0f);
	public const int EDITOR_OFS_TIME = 10;
	/// <summary>
	/// Seconds spent in BIRTHING_FROM_ROCK before the first IDLE; the editor keeps it at 0 or
	/// above.
	/// </summary>
	float startOffsetSec = 1.0f;
	public const int EDITOR_THROW_OBJECT = 11;
	/// <summary>
	/// Selects the projectile. Any value other than THROWN_BOMB or THROWN_BRAMBLE throws darts.
	/// </summary>
	int ballType = 5;
	// what is thrown, as BallSpawner anim indexes: bombs below the darts (5), brambles above
	const int THROWN_BOMB = BallSpawner.ANIMS_BOMB;
	const int THROWN_BRAMBLE = BallSpawner.ANIMS_BRAMBLE;
	/// <summary>
	/// Pixels. Used for the sprite cell, the 16 pixel half hit box and the 64 pixel throw offset in
	/// FireShot.
	/// </summary>
	const int CELLSIZE = 32;
	/// <summary>
	/// Stored in specialAttribute by Launch.
	/// </summary>
	const int TYPE_MOTION = ATTR_PILL_BUG_DART_THROWER;
	static class TypeCast
	{
		public static float IntToFloat(int value) { return (float)value; }
	}
	static class Timer
	{
		public const int SecondsToMilliseconds = 1000;
	}
	static class Const
	{
		public const float overVol = 2.0f; //above 1: no camera distance fade
	}
	static class LevelSave
	{
		/// <summary>
		/// The throw type is present in level files only from this version on.
		/// </summary>
		public const int FILE_VERSION_BRAMBLE_BALL = 34;
	}
	/// <summary>
	/// Taken from PillBugOnFoot, so the thrower and the walker that replaces it are drawn at the
	/// same scale.
	/// </summary>
	static float defaultScale = PillBugOnFoot.defaultScale;
	#endregion
	#region State Functions
	/// <summary>
	/// Entry work runs only on a real change of state, except STUNNED, which always passes so that
	/// a repeat hit reaches the stun case. The switch reads currentState after base.SetState, so it
	/// acts on the state the base stored.
	/// </summary>
	public override void SetState(int newState)
	{
		int oldState = currentState;
		if (currentState != newState || newState == State.STUNNED)
		{
			base.SetState(newState);
			switch (currentState)
			{
				#region BIRTHING
				case State.BIRTHING:
					PlayAnim(ANIMS_IDLE, playSpeed);
					break;
				#endregion
				#region BIRTHING_FROM_ROCK
				case State.BIRTHING_FROM_ROCK:
					OnTopWallTestAll();
					PlayAnim(ANIMS_IDLE, playSpeed);
					break;
				#endregion
				#region STATE_ATTACK
				// Rearing plays at half speed through the 1000 ms wind-up. The bomb and bramble
				// types have their own rearing animations.
				case STATE_ATTACK:
					StartSquishInX(1, 0.5f);
					if (ballType == THROWN_BOMB)
					{
						PlayAnim(ANIMS_REARING_BOMB, playSpeed * 0.5f);
					}
					else if (ballType == THROWN_BRAMBLE)
					{
						PlayAnim(ANIMS_REARING_BRAMBLES, playSpeed * 0.5f);
					}
					else
					{
						PlayAnim(ANIMS_REARING_DART, playSpeed * 0.5f);
					}
					break;
				#endregion
				#region COOLDOWN
				case STATE_COOLDOWN:
					StartSquishInY(1, 0.5f);
					if (ballType == THROWN_BOMB)
					{
						PlayAnim(ANIMS_THROWING_BOMB, playSpeed);
					}
					else if (ballType == THROWN_BRAMBLE)
					{
						PlayAnim(ANIMS_THROWING_BOMB, playSpeed);
					}
					else
					{
						PlayAnim(ANIMS_THROWING_DART, playSpeed);
					}
					break;
				#endregion
				#region IDLE
				// Readying stunResetTimer lets the next hit stun at once. The rethrow delay
				// becomes dartRethrowSec times 1000, for example 2.0 s gives 2000 ms, and counting
				// restarts from zero.
				case State.IDLE:
					stunResetTimer.readyUp();
					PlayAnim(ANIMS_IDLE, playSpeed);
					nextShotTimer.Delay(dartRethrowSec * TypeCast.IntToFloat(Timer.SecondsToMilliseconds));
					nextShotTimer.reset();
					break;
				#endregion
				#region STUNNED
				case State.STUNNED:
					// Effects play on a fresh stun, or on a repeat stun once the 1000 ms reset
					// timer has run out. A repeat within that time still goes through
					// base.SetState but skips the effects.
					if (stunResetTimer.isReady() || oldState != State.STUNNED)
					{
						stunResetTimer.reset();
						PlayAnim(ANIMS_STUNNED, playSpeed);
						FlashEffects(pos);
						// Two spark showers go to the right, then one goes in a random unit
						// direction. The sound plays only when on screen.
						scrapVec1.set(1, 0);
						SparksShower(scrapVec1, pos);
						scrapVec1.set(1, 0);
						SparksShower(scrapVec1, pos);
						MathHelp.RandVector2(scrapVec1, CalnoLioBase.Rand, 1);
						SparksShower(scrapVec1, pos);
						if (OnScreen())
						{
							PlaySoundRand(SoundType.PLAYER_STUNNED_0, SoundType.PLAYER_STUNNED_MAX - SoundType.PLAYER_STUNNED_0);
						}
					}
					break;
				#endregion
				#region SPITTING_TRAUMA
				case State.SPITTING_TRAUMA:
					PlayAnim(ANIMS_IDLE, playSpeed);
					if (OnScreen())
					{
						PlaySound(SoundType.PILLBUG_SPITOUT, 1.0f);
					}
					vel.set(0);
					break;
				#endregion
				#region SCARED
				case State.SCARED:
					PlayAnim(ANIMS_IDLE, playSpeed);
					vel.set(0);
					break;
				#endregion
				#region TRAUMATIZED
				case State.TRAUMATIZED:
					PlaySound(SoundType.PILLBUG_SHOCK, Const.overVol);
					PlayAnim(ANIMS_TRAUMATIZED, playSpeed);
					break;
				#endregion
				#region CLEANING
				case State.CLEANING:
					// About 85 percent of cleanings use the big clean animation and about 15
					// percent barf, since a random 0 to 100 value must exceed 15.
					if (100.0f * (float)CalnoLioBase.Rand.NextDouble() > 15)
					{
						PlaySound(SoundType.PILLBUG_BIG_CLEAN, Const.overVol);
						PlayAnim(ANIMS_CLEANING, playSpeed);
					}
					else
					{
						PlaySound(SoundType.PILLBUG_BARF, Const.overVol);
						PlayAnim(ANIMS_BARFING, playSpeed);
					}
					break;
					#endregion
			}
		}
	}
	#endregion
	#region Static Functions
	/// <summary>
	/// Every call marks all slots in both pools deleted and leaves objList on the editor pool. The
	/// sheet and pools are built only on the first call, in that order, because LoadContent reads
	/// the sheet.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/playeranims.png");
		}
		if (objListGame == null)
		{
			objListGame = new PillBugDartThrower[objMax];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new PillBugDartThrower();
				objListGame[i].LoadContent();
			}
			objListEditor = new PillBugDartThrower[objMax];
			for (int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i] = new PillBugDartThrower();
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
	#endregion
	/// <summary>
	/// Each animation reads cells from the shared sheet at grid position times 32. For example,
	/// idle starts at (512, 352) with 2 frames. All ten slots are filled. The 600, 600 position is
	/// replaced by Launch.
	/// </summary>
	public override void LoadContent()
	{
		int cell = CELLSIZE;
		int current = ANIMS_IDLE;
		cellWidth = cell;
		cellHeight = cell;
		anims[current] = new SpriteAnim(spriteAnimShared[current], current, true, spriteSheet, cellWidth, cellHeight, 0, new Point(16 * cell, 11 * cell), 2, animTimePerFrame);
		current = ANIMS_REARING_DART;
		anims[current] = new SpriteAnim(spriteAnimShared[current], current, true, spriteSheet, cellWidth, cellHeight, 0, new Point(18 * cell, 11 * cell), 1, animTimePerFrame);
		current = ANIMS_THROWING_DART;
		anims[current] = new SpriteAnim(spriteAnimShared[current], current, true, spriteSheet, cellWidth, cellHeight, 0, new Point(19 * cell, 11 * cell), 1, animTimePerFrame);
		current = ANIMS_STUNNED;
		anims[current] = new SpriteAnim(spriteAnimShared[current], current, true, spriteSheet, cellWidth, cellHeight, 0, new Point(26 * cell, 11 * cell), 2, animTimePerFrame);
		current = ANIMS_REARING_BOMB;
		anims[current] = new SpriteAnim(spriteAnimShared[current], current, true, spriteSheet, cellWidth, cellHeight, 0, new Point(21 * cell, 18 * cell), 2, animTimePerFrame);
		current = ANIMS_REARING_BRAMBLES;
		anims[current] = new SpriteAnim(spriteAnimShared[current], current, true, spriteSheet, cellWidth, cellHeight, 0, new Point(32 * cell, 10 * cell), 2, animTimePerFrame);
		current = ANIMS_THROWING_BOMB;
		anims[current] = new SpriteAnim(spriteAnimShared[current], current, true, spriteSheet, cellWidth, cellHeight, 0, new Point(21 * cell, 20 * cell), 1, animTimePerFrame);
		current = ANIMS_TRAUMATIZED;
		anims[current] = new SpriteAnim(spriteAnimShared[current], current, true, spriteSheet, cellWidth, cellHeight, 0, new Point(23 * cell, 12 * cell), 2, animTimePerFrame);
		current = ANIMS_CLEANING;
		anims[current] = new SpriteAnim(spriteAnimShared[current], current, true, spriteSheet, cellWidth, cellHeight, 0, new Point(25 * cell, 12 * cell), 4, animTimePerFrame);
		current = ANIMS_BARFING;
		anims[current] = new SpriteAnim(spriteAnimShared[current], current, true, spriteSheet, cellWidth, cellHeight, 0, new Point(27 * cell, 13 * cell), 3, animTimePerFrame);
		cellWidth = cell;
		cellHeight = cell;

		pos.x = 600;
		pos.y = 600;
		Scale(defaultScale);
		origin.set(0.5f);
	}

	/// <summary>
	/// Uses the first deleted slot in the current mode's pool that the level registers
	/// (GetNewPillBugObj not negative). Slots the level refuses are skipped. Returns null when no
	/// slot is taken.
	/// </summary>
	public static PillBugDartThrower LaunchObj(Vec2 newSpawnPos)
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
	/// Level loading always uses the game pool. The saved data is read before Launch because Launch
	/// places the object at the loaded pos.
	/// </summary>
	public static PillBugDartThrower LaunchObj(System.IO.StringReader scanner, bool verbose)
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
	/// Resets the collision, velocity and angle state for a reused slot. Ending in BIRTHING makes
	/// the next Update clear any rock decor at the spawn point.
	/// </summary>
	public void Launch(Vec2 newPos)
	{
		specialAttribute = TYPE_MOTION;

		Spawn();
		partType = -1;
		pos.set(newPos);

		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		stuckInsideSameCount = 0;
		hadPlayerCollision = false;
		lastHitPillBug = null;
		CollOn(true);
		vel.set(0);
		kh.set(pos);
		lastSpawnPos.set(pos);
		oldVel.set(vel);
		aimAngle = 0;
		angle = 0;
		Scale(defaultScale);

		SetState(State.BIRTHING);
	}

	static PillBugDartThrower[] objList;
	static PillBugDartThrower[] objListGame;
	static PillBugDartThrower[] objListEditor;
	public const int objMax = 50;

	/// <summary>
	/// This thrower can never be eaten.
	/// </summary>
	public override bool EatenByPig(Player newEaterPlayer)
	{
		return(false);
	}

	/// <summary>
	/// Only positive damage counts. A dart ball hit replaces this thrower with a darted walker. A
	/// stun starts only when stunResetTimer is ready, and only then is true returned.
	/// </summary>
	public override bool DamageHit(DamageInfo damageInfo)
	{
		if (damageInfo.damageAmount > 0)
		{
			if (damageInfo.instigator != null)
			{
				
				if (damageInfo.instigator.classType == PigGameObj.CLASS_DART_BALL)
				{
					PillBugOnFoot newPillBug = PillBugOnFoot.LaunchObj(pos);
					if (newPillBug != null)
						newPillBug.DartMe(damageInfo.instigator);
					SetDeleted();
				}
			}
			if (stunResetTimer.isReady())
			{
				SetState(State.STUNNED);
				return(true);
			}
		}
		return(false);
	}

	/// <summary>
	/// Checks the first playerListCurr players, skipping null, collision-off or deleted ones. A
	/// player within scare or laugh distance, seen by line of sight or with onTopWall set, replaces
	/// this thrower with a scared or laughing walker. The early return then stops checks for the
	/// remaining players.
	/// </summary>
	public override void PlayerTestAll(Player[] playerList, int playerListCurr)
	{
		for (int i = 0; i < playerListCurr; i++)
		{
			Player small = playerList[i];
			if (small != null && small.CollOn() == true && CanCheckPlayerColl(small) == true && small.Deleted() == false)
			{
				CollHelp.finalCollHit.Reset();
				PigGameObj.pushVec.set(0, 0);
				normalVec.set(0, 0);
				int count = 0;
				bool thrownImmune = false;
				PigGameObj.scrapVec1.set(pos);
				PigGameObj.scrapVec1.subtract(small.getTargetingPos());
				float distSquared = PigGameObj.scrapVec1.length2();
				if (distSquared < small.getScareDistAddSquared())
				{
					if (testLOS(small.getTargetingPos()) || onTopWall)
					{
						PillBugOnFoot newPillBug = PillBugOnFoot.LaunchObj(pos);
						if (newPillBug != null)
						{
							newPillBug.OnTopWallTestAll();
							newPillBug.ScareMe(small);
						}
						SetDeleted();
						return;
					}
				}
				if (distSquared < small.getLaughDistAddSquared())
				{
					if (testLOS(small.getTargetingPos()) || onTopWall)
					{
						PillBugOnFoot newPillBug = PillBugOnFoot.LaunchObj(pos);
						if (newPillBug != null)
							newPillBug.LaughMe(small, small.dancingPillbugs);
						SetDeleted();
						return;
					}
				}
				// Body overlap: the centre offset is scaled to the combined half widths. For
				// example, with combined widths of 32 and the player 20 px to the left, (20,0)
				// becomes (32,0).
				PigGameObj.scrapVec1.set(pos);
				PigGameObj.scrapVec1.subtract(small.pos);
				float combinedWidths = hitWidthHalf + small.hitWidthHalf;
				if (PigGameObj.scrapVec1.length() < combinedWidths && PigGameObj.scrapVec1.isZero() == false)
				{
					PigGameObj.scrapVec1.normalize();
					PigGameObj.scrapVec1.multiply(combinedWidths);
					normalVec.add(PigGameObj.scrapVec1);
					PigGameObj.scrapVec1.add(small.pos);
					count++;
					PigGameObj.pushVec.add(PigGameObj.scrapVec1);
				}
				// Finish the collision stuff
				if (count > 0)
				{
					// count is reset for each player and can only be 0 or 1, so these divisions
					// leave the vectors unchanged.
					PigGameObj.pushVec.multiply(1.0f / TypeCast.IntToFloat(count));
					normalVec.multiply(1.0f / TypeCast.IntToFloat(count));
					if (normalVec.isZero() == false)
					{
						normalVec.normalize();
						// Negating turns the offset into a push away from the thrower, with a
						// speed between wallHitSpeedBounce and twice that. In the example the
						// player is pushed left.
						normalVec.multiply(-(wallHitSpeedBounce + (float)CalnoLioBase.Rand.NextDouble() * wallHitSpeedBounce));
						DamageInfo.staticDamage.Clear();
						DamageInfo.staticDamage.instigator = this;
						DamageInfo.staticDamage.attackDir.set(normalVec);
						DamageInfo.staticDamage.damageAmount = 1;
						DamageInfo.staticDamage.damageType = DamageInfo.DAMAGE_TYPE.PLAYER_BOUNCE;
						if (thrownImmune == true && currentState == State.IDLE)
						{
							if (small.DamageHit(DamageInfo.staticDamage) == true)
							{
							}
							else
							{
								small.AddExternalVelocity(normalVec);
							}
						}
						else
						{
							small.AddExternalVelocity(normalVec);

						}
						if (thrownImmune == false)
						{
							// A boosting player at bounce stage or higher knocks the thrower out
							// as a spat walker. A weaker boost deals 1 combat damage, which can
							// stun it.
							if (small.IsBoostingAttack() == true)
							{
								if (small.boostStage >= Player.BOOST_STAGE_BOUNCE)
								{
									PillBugOnFoot newPillBug = PillBugOnFoot.LaunchObj(pos);
									if (newPillBug != null)
										newPillBug.SpitMe(small, true, PillBugBase.TYPE_NORMAL);
									SetDeleted();
									return;
								}
								else
								{
									DamageInfo.staticDamage.Clear();
									DamageInfo.staticDamage.instigator = small;
									DamageInfo.staticDamage.damager = small;
									DamageInfo.staticDamage.attackDir.set(small.mainVel);
									DamageInfo.staticDamage.attackPos.set(small.pos);
									DamageInfo.staticDamage.damageAmount = 1;
									DamageInfo.staticDamage.damageType = DamageInfo.DAMAGE_TYPE.PLAYER_COMBAT;
									DamageHit(DamageInfo.staticDamage);
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// A release-type ball traumatizes the thrower unless it is already traumatized or cleaning.
	/// </summary>
	public override void BallHit(BallObj otherBallObj)
	{
		base.BallHit(otherBallObj);
		if(otherBallObj.specialAttribute == BallObj.TYPE_RELEASE)
		{
			if (currentState != State.TRAUMATIZED && currentState != State.CLEANING && currentState != State.TRAUMATIZED)
			{
				SetState(State.TRAUMATIZED);
			}
		}
	}

	/// <summary>
	/// Any player contact calls OutsideDamage, and false is always returned.
	/// </summary>
	public override bool HitPlayerCheck(Player player)
	{
		player.OutsideDamage();
		return false;
	}

	/// <summary>
	/// Only a ballerina in its spinning state turns this thrower into a spat walker.
	/// </summary>
	public override void OtherPillbugHit(PillBugBase otherPillbug)
	{
		if (otherPillbug is PillBugBallerina)
		{
			if (otherPillbug.currentState == PillBugBallerina.STATE_SPINNING)
			{
				PillBugOnFoot newPillBug = PillBugOnFoot.LaunchObj(pos);
				if (newPillBug != null)
					newPillBug.SpitMe(otherPillbug, true, TYPE_NORMAL);
				SetDeleted();
			}
		}
	}
	
	/// <summary>
	/// Deletes the first decor found at each point of a 3 by 3 grid spaced 64 px and centred on
	/// pos. For example, pos (600, 600) tests x and y at 536, 600 and 664.
	/// </summary>
	public override void FinalLevelPrep()
	{
		base.FinalLevelPrep();
		float squareAreaWidth = 64;
		int squareAreaRows = 3;
		PigGameObj.scrapVec1.set(pos);
		PigGameObj.scrapVec1.subtract((float)((squareAreaRows - 1) * 0.5f * squareAreaWidth), (float)((squareAreaRows - 1) * 0.5f * squareAreaWidth));
		float startX = PigGameObj.scrapVec1.x;
		for (int y = 0; y < squareAreaRows; y++)
		{
			PigGameObj.scrapVec1.x = startX;
			for (int x = 0; x < squareAreaRows; x++)
			{
				PigGameObj firstHit = MidGame.CurrentLevel().LineHitDecor(PigGameObj.scrapVec1, PigGameObj.scrapVec1, 72, 69);
				if (firstHit != null)
				{
					if (firstHit.Deleted() == false)
					{
						firstHit.SetDeleted();
					}
				}
				PigGameObj.scrapVec1.add(squareAreaWidth, 0);
			}
			PigGameObj.scrapVec1.add(0, squareAreaWidth);
		}
	}

	/// <summary>
	/// Deleting always also enters DYING.
	/// </summary>
	public override void SetDeleted()
	{
		base.SetDeleted();
		SetState(State.DYING);
	}

	/// <summary>
	/// Fires only when pos is within the 1024 margin of OnScreen. scrapVec1 is the unit direction
	/// of aimAngle, and scrapVec2 is the spawn point 64 px along it. For example, aimAngle 0 spawns
	/// at pos plus (64, 0). Each projectile then homes on targetObj, and its shot sound is scaled
	/// by distance to the current player.
	/// </summary>
	void FireShot(float timestep)
	{
		if (PigGameObj.OnScreen(pos, 1024) == true)
		{
			PigGameObj.scrapVec1.set(1, 0);
			MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(aimAngle));
			PigGameObj.scrapVec2.set(CELLSIZE * 2, 0);
			MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians(aimAngle));
			PigGameObj.scrapVec2.add(pos);
			#region Fire
			if (ballType == THROWN_BOMB)
			{
				BombBall tempObj = BombBall.LaunchObj(PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y, 0, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, BallObj.ATTR_BOMB, this);
				if(tempObj != null)
				{
					tempObj.LaunchByPillbug(targetObj.getTargetingPos());
					if (OnScreen())
					{
						float vol = GetVolumeFromPos(MidGame.CurrentPlayer().pos, 600, 50);
						PlaySound(SoundType.SHOT, vol);
					}
				}
			}
			#endregion
			#region Bramble
			else if(ballType == THROWN_BRAMBLE)
			{
				BrambleBall tempObj = BrambleBall.LaunchObj(PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y, 0, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, BallObj.ATTR_BRAMBLE, this);
				if (tempObj != null)
				{
					tempObj.LaunchByPillbug(targetObj.getTargetingPos());
					if (OnScreen())
					{
						float vol = GetVolumeFromPos(MidGame.CurrentPlayer().pos, 600, 50);
						PlaySound(SoundType.SHOT, vol);
					}
				}
			}
			#endregion
			#region Dart
			else
			{
				DartBall newBall = DartBall.LaunchObj(PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y, 0, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, 14, null);
				if (newBall != null)
				{
					newBall.LaunchByPillbug(targetObj.getTargetingPos());
					if (OnScreen())
					{
						float vol = GetVolumeFromPos(MidGame.CurrentPlayer().pos, 600, 50);
						PlaySound(SoundType.SHOT, vol);
					}
				}
			}
			#endregion
		}
	}

	/// <summary>
	/// Only the sign of scale.x changes, so its size is kept. The sprite faces right when the
	/// nearest player is to the right, otherwise left, including when the x values are equal.
	/// </summary>
	void UpdateFacingDir()
	{
		if (MidGame.ClosestCurrentPlayer(pos).getTargetingPos().x > pos.x)
		{
			scale.x = Math.Abs(scale.x);
		}
		else
		{
			scale.x = -Math.Abs(scale.x);
		}
	}

	/// <summary>
	/// In the editor nothing but the collision rect is refreshed. BIRTHING is handled even when
	/// gameplay is paused or a movie plays. All other state timing advances only while gameplay
	/// runs without a movie.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
		float timeStep = frameTime.GetStep() * lm;
		if(!PigGameBase.editorActive)
		{
			base.Update(frameTime);
		}
		if (!PigGameBase.editorActive)
		{
			UpdateSquish(frameTime);
			switch(currentState)
			{
				case State.BIRTHING:
					SetState(State.BIRTHING_FROM_ROCK);
					// clear rock
					PigGameObj temp = MidGame.CurrentLevel().LineHitDecor(pos, pos, 72, 69);
					if (temp != null)
					{
						if (temp.Deleted() == false)
						{
							temp.SetDeleted();
						}
					}
					break;
			}
			if (PigGameBase.staticGame.LevelGameplayRunning() && MidGame.movieActive == false)
			{
				currentStateTime += timeStep;
				barfTimer.update(timeStep);
				switch (currentState)
				{
					#region Cases
					#region BIRTHING_FROM_ROCK
					case State.BIRTHING_FROM_ROCK:
						// Seconds are converted to ms; for example 1.0 waits 1000 ms.
						if (currentStateTime >= startOffsetSec * Timer.SecondsToMilliseconds)
						{
							SetState(State.IDLE);
						}
						break;
					#endregion
					#region STATE_ATTACK
					case STATE_ATTACK:
						UpdateFacingDir();
						// The shot leaves at 1000 ms into the wind-up, and the switch to cooldown
						// restarts the state with the throw animation.
						if(currentStateTime >= throwAndCooldownTimer * 2)
						{
							FireShot(timeStep);
							SetState(STATE_COOLDOWN);
						}
						break;
					#endregion
					#region COOLDOWN
					case STATE_COOLDOWN:
						if (currentStateTime >= throwAndCooldownTimer)
						{
							SetState(State.IDLE);
						}
						break;
					#endregion
					#region IDLE
					case State.IDLE:
						UpdateFacingDir();
						nextShotTimer.update(timeStep);
						// The attack check runs only when the rethrow delay has passed. An
						// out-of-range check resets the timer, so the next try comes a full delay
						// later.
						if (nextShotTimer.isReady())
						{
							nextShotTimer.reset();
							if (CheckToAttack())
							{
								SetState(STATE_ATTACK);
							}
						}
						break;
					#endregion
					#region SPITTING_TRAUMA
					case State.SPITTING_TRAUMA:
						if (currentStateTime > playerHitTime)
						{
							SetState(State.IDLE);
						}
						//move away
						WatchBounds();
						break;
					#endregion
					#region STUNNED
					case State.STUNNED:
						stunResetTimer.update(timeStep);
						// Dizzy effects stop 1000 ms before the stun ends: they run below 4000 ms,
						// and IDLE starts after 5000 ms.
						if(currentStateTime < stunnedTime - Timer.SecondsToMilliseconds)
						{
							UpdateStunned(timeStep);
						}
						if (currentStateTime > stunnedTime)
						{
							SetState(State.IDLE);
						}
						//move away
						WatchBounds();
						break;
					#endregion
					#region TRAUMATIZED
					case State.TRAUMATIZED:
						if (currentStateTime > traumaWaitTime)
						{
							SetState(State.CLEANING);
						}
						break;
					#endregion
					#region CLEANING
					case State.CLEANING:
						if (currentStateTime > cleaningWaitTime)
						{
							SetClean();
						}
						else if (currentStateTime * 2 > cleaningWaitTime)
						{
							DrawBarfFloor(pos, scale, angle);
						}
						if (barfTimer.isReady())
						{
							DrawBarfBits();
							barfTimer.reset();
						}
						break;
						#endregion
						#endregion
				}
			}
		}
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
	}

	/// <summary>
	/// Targets the nearest player and measures in pixels: attackRadius 5 means 5 times
	/// blockSizeDouble. Only in range are targetPlayer, targetObj and aimAngle updated.
	/// </summary>
	public bool CheckToAttack()
	{
		targetPlayer = MidGame.ClosestCurrentPlayer(pos);
		float dist = Vec2.distance(targetPlayer.getTargetingPos(), pos);
		if (dist < attackRadius * PigGameObj.blockSizeDouble)
		{
			targetObj = targetPlayer;
			PigGameObj.scrapVec1.set(targetPlayer.getTargetingPos());
			PigGameObj.scrapVec1.subtract(pos);
			aimAngle = MathHelp.toDegrees(MathHelp.VectorToAng(PigGameObj.scrapVec1));
			return true;
		}
		return false;
	}

	/// <summary>
	/// Two timers, at 300 and 400 ms, spawn dizzy birds launched around 270 degrees and dizzy marks
	/// spread in all directions, 20 px above pos. They spawn only when the particle option is above
	/// SOME.
	/// </summary>
	protected override void UpdateStunned(float timestep)
	{
		stunnedFxTimer.update(timestep);
		if (stunnedFxTimer.isReady() == true)
		{
			stunnedFxTimer.reset();
			if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
			{
				FxInfoPack.staticPack.Clear();
				PigGameObj.scrapVec1.set(pos);
				PigGameObj.scrapVec1.y -= stunnedFxYOfs;
				FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);
				FxInfoPack.staticPack.spawnRangeX = 20;
				FxInfoPack.staticPack.spawnRangeY = 5;
				FxInfoPack.staticPack.speedAdd = 0.03f;
				FxInfoPack.staticPack.speedMin = 0.05f;
				FxInfoPack.staticPack.launchAngleRange = 50;
				FxInfoPack.staticPack.velLaunchAngle = 270;
				FxInfoPack.staticPack.newIdleAnimIndex = FxChunksGeneral.ANIMS_DIZZY_BIRDS;
				FxInfoPack.staticPack.newLoopingAnim = true;
				FxInfoPack.staticPack.lifetime = 2000;
				FxInfoPack.staticPack.startScale = 2;
				FxInfoPack.staticPack.endScale = 3;
				FxChunksGeneral.LaunchGroupSpread(1);
			}
		}
		stunnedFxTimer2.update(timestep);
		if (stunnedFxTimer2.isReady() == true)
		{
			stunnedFxTimer2.reset();
			if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
			{
				FxInfoPack.staticPack.Clear();
				PigGameObj.scrapVec1.set(pos);
				PigGameObj.scrapVec1.y -= stunnedFxYOfs;
				FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);
				FxInfoPack.staticPack.spawnRangeX = 20;
				FxInfoPack.staticPack.spawnRangeY = 5;
				FxInfoPack.staticPack.speedAdd = 0.01f;
				FxInfoPack.staticPack.speedMin = 0.01f;
				FxInfoPack.staticPack.spinSpeedAdd = 0.3f;
				FxInfoPack.staticPack.spinSpeedMin = 0.2f;
				FxInfoPack.staticPack.launchAngleRange = 360;
				FxInfoPack.staticPack.velLaunchAngle = 0;
				FxInfoPack.staticPack.newIdleAnimIndex = FxChunksGeneral.ANIMS_DIZZY_MARK;
				FxInfoPack.staticPack.newLoopingAnim = true;
				FxInfoPack.staticPack.lifetime = 1000;
				FxInfoPack.staticPack.startScale = 1;
				FxInfoPack.staticPack.endScale = 2;
				FxChunksGeneral.LaunchGroupSpread(2);
			}
		}
	}

	/// <summary>
	/// The sprite is drawn 32 px higher and pos is restored at once, so collision and logic
	/// positions are not moved.
	/// </summary>
	public override void Draw()
	{
		float ofs = -32;
		pos.y += ofs;
		base.Draw();
		pos.y -= ofs;
	}

	public override void DrawShadow()
	{
	}

	#region Editor Functions
	/// <summary>
	/// Draws the attack range as a circle in pixels, matching the distance used by CheckToAttack.
	/// </summary>
	public override void EditorDraw()
	{
		base.EditorDraw();
		PigGameBase.debugDraw.DrawCircle(pos, (float)(attackRadius * PigGameObj.blockSizeDouble), 1, 0, 1);
	}

	/// <summary>
	/// Order shared by SaveEditorData, LoadLevelData and InfoBoxPopulateExtra.
	/// </summary>
	static string[] editorNames = new string[] {
		"Attack Radius (in Blocks)",
		"Rethrow Seconds",
		"Start Offset Seconds",
		"Throw Type"
	};

	/// <summary>
	/// Writes radius, rethrow seconds, start offset and throw type after the base data.
	/// LoadLevelData reads them back in this same order.
	/// </summary>
	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int nameIndex = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, attackRadius);
		nameIndex++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, dartRethrowSec);
		nameIndex++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, startOffsetSec);
		nameIndex++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, ballType);
		nameIndex++;
		return (saveStr);
	}

	public override void LoadLevelData(System.IO.StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		PigGameObj.LoadVerbose(scanner, verbose);
		attackRadius = PigGameObj.LoadFloat(scanner);
		PigGameObj.LoadVerbose(scanner, verbose);
		dartRethrowSec = PigGameObj.LoadFloat(scanner);
		PigGameObj.LoadVerbose(scanner, verbose);
		startOffsetSec = PigGameObj.LoadFloat(scanner);
		// Files older than version 34 have no throw type, so a reused pool slot keeps its current
		// ballType.
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= LevelSave.FILE_VERSION_BRAMBLE_BALL)
		{
			PigGameObj.LoadVerbose(scanner, verbose);
			ballType = PigGameObj.LoadInt(scanner);
		}
	}

	/// <summary>
	/// Appends three float buttons and one int button at the shared infoIndex, moving it forward
	/// for each.
	/// </summary>
	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int nameIndex = 0;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFloat(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFloat(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFloat(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		PigGameObj.infoIndex++;
		return (infoButtons);
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		PigGameObj.UpdateEditorBox((EditorButtonInput)(infoButtons[EDITOR_ATTACK_RADIUS]), attackRadius);
		PigGameObj.UpdateEditorBox((EditorButtonInput)(infoButtons[EDITOR_RETHROW_SECONDS]), dartRethrowSec);
		PigGameObj.UpdateEditorBox((EditorButtonInput)(infoButtons[EDITOR_OFS_TIME]), startOffsetSec);
		PigGameObj.UpdateEditorBox((EditorButtonInput)(infoButtons[EDITOR_THROW_OBJECT]), ballType);
		// After refreshing the four values, the throw type button also shows the projectile's
		// name.
		EditorButtonInput button = (EditorButtonInput)(infoButtons[EDITOR_THROW_OBJECT]);
		string ballName = BallSpawner.GetBallString(ballType);
		button.AddToButtonName(" " + ballName);
	}

	/// <summary>
	/// Clamped values set updateInfoButton so the box shows the corrected value.
	/// </summary>
	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		switch (functionNumber)
		{
			case EDITOR_ATTACK_RADIUS:
				attackRadius = inputButton.GetFloat();
				if (attackRadius < 2.0f)
				{
					attackRadius = 2.0f;
					PigGameObj.updateInfoButton = true;
				}
				else if (attackRadius > 20)
				{
					attackRadius = 20;
					PigGameObj.updateInfoButton = true;
				}
				break;
			case EDITOR_RETHROW_SECONDS:
				dartRethrowSec = inputButton.GetFloat();
				if (dartRethrowSec < 0.5)
				{
					dartRethrowSec = 0.5f;
					PigGameObj.updateInfoButton = true;
				}
				break;
			case EDITOR_OFS_TIME:
				startOffsetSec = inputButton.GetFloat();
				if(startOffsetSec < 0)
				{
					startOffsetSec = 0;
					PigGameObj.updateInfoButton = true;
				}
				break;
			case EDITOR_THROW_OBJECT:
				ballType = inputButton.GetInt();
				// The entered value is snapped to one of three types. Anything at or below
				// THROWN_BOMB becomes a bomb, values up to 5 become 5, and anything above 5
				// becomes bramble.
				if (ballType <= THROWN_BOMB)
				{
					ballType = THROWN_BOMB;
				}
				else if(ballType > THROWN_BOMB && ballType <= 5)
				{
					ballType = 5;
				}
				else if(ballType > 5)
				{
					ballType = THROWN_BRAMBLE;
				}
				PigGameObj.updateInfoButton = true;
				break;
		}
	}

	/// <summary>
	/// After the base copy, the four editor tunables are copied. src must be a PillBugDartThrower
	/// for the cast to succeed.
	/// </summary>
	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		PillBugDartThrower temp = (PillBugDartThrower)src;
		attackRadius = temp.attackRadius;
		dartRethrowSec = temp.dartRethrowSec;
		startOffsetSec = temp.startOffsetSec;
		ballType = temp.ballType;
	}
	#endregion
}
