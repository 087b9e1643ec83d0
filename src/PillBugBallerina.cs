/// <summary>
/// Runs a pooled spinning pill bug: StaticLoad builds two fixed pools of 50 (game and editor),
/// LaunchObj takes the first deleted slot the level accepts, and Update drives a timed state
/// machine that idles, spins toward the first player while pulling nearby objects, then goes dizzy
/// and returns to idle. PlayerTestAll, BallHit and DamageHit change that flow: a nearby scared or
/// laughing player, or fire, replaces it with a PillBugOnFoot, boosts or dizzy and dash damage stun
/// it, and letter balls make it barf and then clean. Update and HitWallBounce share kh, oldVel and
/// stuckInsideSameCount to back it out of walls. The looped spin sound is tracked in loopSoundId,
/// where 0 means none playing.
/// </summary>
public sealed class PillBugBallerina : PillBugBase
{
	private const int ANIMS_IDLE = 0;
	private const int ANIMS_SPIN = 1;
	private const int ANIMS_DIZZY = 2;
	private const int ANIMS_STUNNED = 3;
	private const int ANIMS_TRAUMATIZED = 4;
	private const int ANIMS_CLEANING = 5;
	private const int ANIMS_MAX = 6;
	
	public const int STATE_SPINNING = 13;
	public const int STATE_DIZZY = 14;
	// the spin that knocks the smoking bug's cigar out
	public const int STATE_JUMP_WAIT = STATE_SPINNING;
	// barfing after a barf ball hit is the base's traumatized state
	const int STATE_BARFING = STATE_TRAUMATIZED;
	// a fire ball sets the bug burning
	const int specialAttributeBarf = ATTR_FIRE;

	// sound ids MidGame registers these sounds under
	const int soundCuePillbugBallerina = MidGame.BALLERINA_SOUND;
	/// <summary>
	/// Same id as the cue above, so the volume and pitch calls in UpdateSpinSound address the same
	/// looped sound.
	/// </summary>
	const int soundCuePillbugBallerinaTurntable = MidGame.BALLERINA_SOUND;
	const int soundCueDizzy = MidGame.BULL_DIZZY_SOUND;
	const int soundCueDizzyTire = MidGame.HIT_BRAKES_SOUND1;
	const int soundCueBarf = MidGame.BUG_BARFING1_SOUND;
	const int soundCueBubbles = MidGame.SCRUB_BRUSH_SOUND1;

	// the dust puffs are big chunk effects on the additive layer (fxType 0)
	static class FxManager
	{
		public const int fxTypeGeneric3 = 0;
	}
	static class FxGeneric3Constants
	{
		public const int ANIMS_ANIM_GENERIC3 = FxChunksGeneralBig.ANIMS_DUST_CLOUDS;
	}
	
	/// <summary>
	/// Must be loaded before any instance runs LoadContent, because every SpriteAnim is built from
	/// it.
	/// </summary>
	private static SpriteSheet spriteSheet = null;
	private static SpriteAnimShared[] spriteAnimShared = null;
	
	private static float defaultScale = PillBugOnFoot.defaultScale;
	
	/// <summary>
	/// Length of the spin-up at the start of STATE_SPINNING: speed is not regulated yet, a boosting
	/// player can still stun the bug, and the spinner does not yet hurt players.
	/// </summary>
	private static float startingTime = 1000;
	
	public const int objMax = 50;
	
	private static PillBugBallerina[] objList;
	private static PillBugBallerina[] objListGame;
	private static PillBugBallerina[] objListEditor;
	
	/// <summary>
	/// Handle of the looped spin sound; 0 means nothing is playing, and every stop path resets it
	/// to 0 so the next spinning update can start a fresh loop.
	/// </summary>
	private long loopSoundId = 0;
	
	/// <summary>
	/// These three values, with maxForceDist, are passed straight to PillBugBase.UpdatePulling
	/// while spinning; maxForceDist also bounds the attract particle spawn radius and the editor
	/// circle.
	/// </summary>
	private static float ballMassMod = 0.7f;
	private static float playerPullMod = 0.2f;
	private static float maxForceDist = 300;
	private static float offsetAngleBallerina = 30.0f;
	public float playSpeed = 1.0f;
	/// <summary>
	/// Deceleration for idle, dizzy, stunned, barfing and cleaning, and for slowing a spin that is
	/// faster than flySpeed; accMag is the acceleration used when the spin is slower.
	/// </summary>
	private float decelMag = 0.003f;
	private float accMag = 0.0001f;

	
	private DelayTimer fxTimer = new DelayTimer(30);
	
	/// <summary>
	/// Compared against currentStateTime: after 1000 in STATE_IDLE the bug starts spinning, and
	/// after dizzyWaitTime in STATE_DIZZY it returns to idle.
	/// </summary>
	private float idleWaitTime = 1000;
	
	/// <summary>
	/// Replaced with a random value in SetState each time spinning starts; the spin then ends at
	/// startingTime + spinWaitTime.
	/// </summary>
	private float spinWaitTime = 5000;
	
	private float dizzyWaitTime = 3000;
	
	private DelayTimer dustTimer = new DelayTimer(60);
	
	/// <summary>
	/// Cooldown so repeated dash hits from a player re-stun the bug at most once per 750 ticks of
	/// the timer.
	/// </summary>
	private DelayTimer playerHitTimer = new DelayTimer(750);
	
	/// <summary>
	/// Cooldown for OtherPillbugHit so two overlapping bugs do not flip velocity back and forth
	/// every frame.
	/// </summary>
	private DelayTimer pbTimer = new DelayTimer(200);

	public PillBugBallerina()
	{
		classType = 94;
		// Six slots, one per ANIMS_ constant, filled in LoadContent.
		anims = new SpriteAnim[ANIMS_MAX];
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 30;
		hitHeightHalf = 30;
		scale.set(defaultScale);
		// hitHeightHalf is not used here; the squared width alone serves for distance checks.
		hitWidthSquared = hitWidthHalf*hitWidthHalf;
		flySpeed = 0.4f;
		
		// Read by GetVolumeFromCamera in UpdateSpinSound to fade the loop with camera distance.
		soundMaxDist = 800;
		soundFullVolume = 200;
		soundFullVolumeMod = 1.0f;
	}
	
	/// <summary>
	/// Safe to call again: sheet and pools are created only on the first call, but every call marks
	/// all 100 instances deleted, which clears any bugs left from a previous level.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/playeranims.png");
		}
		
		if (objListGame == null)
		{
			// Both pools are allocated up front so launching during play never allocates; the
			// editor pool keeps editor bugs apart from live game bugs.
			objListGame = new PillBugBallerina[objMax];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new PillBugBallerina();
				objListGame[i].LoadContent();
			}
			objListEditor = new PillBugBallerina[objMax];
			for (int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i] = new PillBugBallerina();
				objListEditor[i].LoadContent();
			}
		}
		
		// objList is pointed at each pool in turn only so the same loop can delete them; LaunchObj
		// repoints it before every use.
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
		int baseCell = 32;
		cellWidth = baseCell;
		cellHeight = baseCell;
		
		int tempAnimIndex = 0;
		// Cells are 32 pixels, so this idle strip starts at column 25, row 16, pixel (800, 512),
		// and has 2 frames; the spin strip has 8 and cleaning 4.
		anims[tempAnimIndex] = new SpriteAnim(spriteAnimShared[tempAnimIndex], tempAnimIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(25*baseCell, 16*baseCell), 2, animTimePerFrame);
		
		tempAnimIndex = ANIMS_SPIN;
		anims[tempAnimIndex] = new SpriteAnim(spriteAnimShared[tempAnimIndex], tempAnimIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(24*baseCell, 27*baseCell), 8, animTimePerFrame);
		
		tempAnimIndex = ANIMS_DIZZY;
		anims[tempAnimIndex] = new SpriteAnim(spriteAnimShared[tempAnimIndex], tempAnimIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(30*baseCell, 16*baseCell), 2, animTimePerFrame);
		
		tempAnimIndex = ANIMS_STUNNED;
		anims[tempAnimIndex] = new SpriteAnim(spriteAnimShared[tempAnimIndex], tempAnimIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(26*baseCell, 11*baseCell), 2, animTimePerFrame);
		
		tempAnimIndex = ANIMS_TRAUMATIZED;
		anims[tempAnimIndex] = new SpriteAnim(spriteAnimShared[tempAnimIndex], tempAnimIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(23*baseCell, 12*baseCell), 2, animTimePerFrame);
		
		tempAnimIndex = ANIMS_CLEANING;
		anims[tempAnimIndex] = new SpriteAnim(spriteAnimShared[tempAnimIndex], tempAnimIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(25*baseCell, 12*baseCell), 4, animTimePerFrame);
		
		// Placeholder position only; Launch always overwrites it.
		pos.x = 600;
		pos.y = 600;
		
		Scale(defaultScale);
		origin.set(0.5f);
	}
	
	/// <summary>
	/// Stopping the loop here is enough: UpdateSpinSound restarts it on the next spinning update
	/// once gameplay runs again.
	/// </summary>
	public override void onPause()
	{
		if (loopSoundId != 0)
		{
			this.StopSound(loopSoundId);
			loopSoundId = 0;
		}
	}
	
	/// <summary>
	/// Called only from the spinning state. The first call starts the loop at volume 0 and later
	/// calls set its volume and pitch, so the sound fades in on the next frame. Pitch tracks speed:
	/// at currSpeed equal to flySpeed it is 0.4/0.4*0.8+0.4 = 1.2, at rest 0.4, and in slow motion
	/// 1.2 becomes 0.48.
	/// </summary>
	private void UpdateSpinSound()
	{
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			if (loopSoundId != 0)
			{
				float volMod = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
				MidGame.soundManager.setSoundVolume(soundCuePillbugBallerina, loopSoundId, soundFullVolumeMod*volMod);
				float newSpeed = currSpeed/(flySpeed)*0.8f + 0.4f;
				if (MidGame.staticMidGame.frameTime.speedMod > 0 && MidGame.staticMidGame.frameTime.speedMod < 1)
				{
					newSpeed *= 0.4f;
				}
				MidGame.soundManager.setSoundPitch(soundCuePillbugBallerinaTurntable, loopSoundId, newSpeed);
			}
			else
			{
				loopSoundId = PlaySoundLooped(soundCuePillbugBallerina);
				MidGame.soundManager.setSoundVolume(soundCuePillbugBallerina, loopSoundId, 0);
			}
		}
		else
		{
			// Outside live gameplay the loop is stopped so it cannot keep playing over menus or
			// transitions.
			if (loopSoundId != 0)
			{
				this.StopSound(loopSoundId);
				loopSoundId = 0;
			}
		}
	}
	
	/// <summary>
	/// Uses the editor pool while the editor is active, else the game pool. Returns null when no
	/// slot is deleted or the level refuses every free slot (GetNewPillBugObj below 0).
	/// </summary>
	public static PillBugBallerina LaunchObj(Vec2 newSpawnPos)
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
	/// Level loading always fills the game pool; LoadLevelData sets pos, so the bug is launched
	/// where the level data put it.
	/// </summary>
	public static PillBugBallerina LaunchObj(System.IO.StringReader scanner, bool verbose)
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
	/// Resets everything the wall and collision code relies on: kh, lastSpawnPos and oldVel all
	/// start at the spawn point and velocity is zero, so the first wall probe starts from a valid
	/// position.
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
		lastHitPillBug = null;
		scale.set(defaultScale);
		CollOn(true);
		vel.set(0);
		kh.set(pos);
		lastSpawnPos.set(pos);
		oldVel.set(vel);
		// In play the bug passes through STATE_SCARED for one update, which stores the closest
		// player's targeting position in lt and then goes idle; in the editor the state is not
		// changed.
		if (PigGameBase.editorActive == false)
		{
			SetState(STATE_SCARED);
			PlayAnim(ANIMS_IDLE, playSpeed);
		}
		else
		{
			PlayAnim(ANIMS_IDLE, playSpeed);
		}
		angle = 0;
	}
	
	/// <summary>
	/// This bug can never be eaten.
	/// </summary>
	public override bool EatenByPig(Player newEaterPlayer)
	{
		return false;
	}
	
	/// <summary>
	/// Swaps itself for a burning PillBugOnFoot at the same spot; if that pool is full the bug is
	/// still removed, just without a replacement.
	/// </summary>
	public override void BurnMe()
	{
		PillBugOnFoot newObj = PillBugOnFoot.LaunchObj(pos);
		if (newObj != null)
			newObj.BurnMe();
		SetDeleted();
	}
	
	/// <summary>
	/// Any positive damage counts as handled and returns true, even if no listed type matched and
	/// nothing changed; zero or negative damage returns false. Fire wins over dizzy, and dizzy over
	/// dash, when several types are set.
	/// </summary>
	public override bool DamageHit(DamageInfo damageInfo)
	{
		if (damageInfo.damageAmount > 0)
		{
			if (damageInfo.HasDamage(DamageInfo.damageTypeFire) == true)
			{
				BurnMe();
			}
			else if (damageInfo.HasDamage(DamageInfo.damageTypeDizzy))
			{
				SetState(STATE_STUNNED);
			}
			else if (damageInfo.HasDamage(DamageInfo.damageTypeDash) && playerHitTimer.isReady())
			{
				playerHitTimer.reset();
				SetState(STATE_STUNNED);
			}
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Only the first playerListCurr entries are checked. A scare or laugh match replaces this bug
	/// and returns at once, so later players are not checked that frame.
	/// </summary>
	public override void PlayerTestAll(Player[] playerList, int playerListCurr)
	{
		for (int i = 0; i < playerListCurr; i++)
		{
			Player comparePlayer = playerList[i];
			if (comparePlayer != null && comparePlayer.CollOn() && CanCheckPlayerColl(comparePlayer) && !comparePlayer.Deleted())
			{
				CollHelp.finalCollHit.Reset();
				PigGameObj.pushVec.set(0);
				normalVec.set(0);
				int numCollided = 0;
				
				PigGameObj.scrapVec1.set(this.pos);
				PigGameObj.scrapVec1.subtract(comparePlayer.getTargetingPos());
				float distFromTargetSquared = PigGameObj.scrapVec1.length2();
				// The scare swap needs line of sight and only happens while idle; the laugh check
				// below works in any state and also fires from on top of a wall without line of
				// sight.
				if (distFromTargetSquared < comparePlayer.getScareDistAddSquared() &&
					testLOS(comparePlayer.getTargetingPos()) &&
					currentState == STATE_IDLE)
				{
					PillBugOnFoot newObj = PillBugOnFoot.LaunchObj(pos);
					if (newObj != null)
						newObj.ScareMe(comparePlayer);
					SetDeleted();
					return;
				}
				if (distFromTargetSquared < comparePlayer.getLaughDistAddSquared())
				{
					if (testLOS(comparePlayer.getTargetingPos()) || onTopWall)
					{
						PillBugOnFoot newObj = PillBugOnFoot.LaunchObj(pos);
						if (newObj != null)
							newObj.LaughMe(comparePlayer, comparePlayer.dancingPillbugs);
						SetDeleted();
						return;
					}
				}
				
				//push player back
				PigGameObj.scrapVec1.set(pos);
				PigGameObj.scrapVec1.subtract(comparePlayer.pos);
				float collDist = hitWidthHalf+comparePlayer.hitWidthHalf;
				// Overlap test on centre distance against the sum of half widths; coincident
				// centres are skipped because they give no direction to push along.
				if (PigGameObj.scrapVec1.length() < collDist && !PigGameObj.scrapVec1.isZero())
				{
					// Builds the point collDist away from the player toward this bug; with one
					// player per pass numCollided is at most 1, so the averaging below leaves the
					// values as they are.
					PigGameObj.scrapVec1.normalize();
					PigGameObj.scrapVec1.multiply(collDist);
					normalVec.add(PigGameObj.scrapVec1);
					PigGameObj.scrapVec1.add(comparePlayer.pos);
					numCollided++;
					PigGameObj.pushVec.add(PigGameObj.scrapVec1);
				}
				
				if (numCollided > 0)
				{
					PigGameObj.pushVec.multiply((1.0f/numCollided));
					normalVec.multiply((1.0f/numCollided));
					if (normalVec.isZero() == false)
					{
						normalVec.normalize();
						// The negated normal points from this bug toward the player, so the player
						// is pushed away by a random amount between wallHitSpeedBounce and twice
						// that.
						normalVec.multiply(-(wallHitSpeedBounce + (float)CalnoLioBase.Rand.NextDouble()*wallHitSpeedBounce));
						comparePlayer.AddExternalVelocity(normalVec);
						
						// A boosting player stuns the bug if it is not spinning or still spinning
						// up. At exactly currentStateTime == startingTime neither branch runs.
						if ((currentState != STATE_SPINNING || currentStateTime < startingTime) && comparePlayer.IsBoosting())
						{
							PigGameObj.scrapVec1.set(comparePlayer.pos);
							PigGameObj.scrapVec1.subtract(pos);
							if (!PigGameObj.scrapVec1.isZero()) PigGameObj.scrapVec1.normalize();
							PigGameObj.scrapVec2.set(vel);
							PigGameObj.scrapVec2.normalize();
							float dotResult = Vec2.dot(PigGameObj.scrapVec1, PigGameObj.scrapVec2);
							
							DamageInfo.staticDamage.Clear();
							DamageInfo.staticDamage.instigator = comparePlayer;
							DamageInfo.staticDamage.damager = comparePlayer;
							DamageInfo.staticDamage.attackDir.set(comparePlayer.mainVel);
							DamageInfo.staticDamage.attackPos.set(comparePlayer.pos);
							DamageInfo.staticDamage.damageAmount = 1;
							DamageInfo.staticDamage.damageType = DamageInfo.damageTypeDash;
							DamageHit(DamageInfo.staticDamage);
							
						}
						else if (currentState == STATE_SPINNING && currentStateTime > startingTime)
						{
							// spinner hurts the player
							normalVec.multiply(2);
							comparePlayer.AddExternalVelocity(normalVec);

							DamageInfo.staticDamage.Clear();
							DamageInfo.staticDamage.instigator = this;
							DamageInfo.staticDamage.damager = comparePlayer;
							DamageInfo.staticDamage.attackDir.set(vel);
							DamageInfo.staticDamage.attackPos.set(pos);
							DamageInfo.staticDamage.damageAmount = 1;
							DamageInfo.staticDamage.damageType = DamageInfo.damageTypeImpact;
							if (!comparePlayer.IsBoosting())
							{
								comparePlayer.DamageHit(DamageInfo.staticDamage);
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Only letter balls and non-suckable balls get the base collision; any other ball returns
	/// false and does not collide.
	/// </summary>
	public override bool OtherBallCollision(BallObj otherBallObj)
	{
		if (otherBallObj.specialAttribute == BallObj.objSpecialLetter || !otherBallObj.suckableBall)
		{
			return base.OtherBallCollision(otherBallObj);
		}
		return false;
	}
	public override void OtherBallTest(BallObj otherBallObj)
	{
		if (otherBallObj.specialAttribute == BallObj.objSpecialLetter || !otherBallObj.suckableBall)
		{
			base.OtherBallTest(otherBallObj);
		}
	}
	
	/// <summary>
	/// The base reaction runs first. A letter ball starts barfing; a ball with the fire attribute
	/// burns the bug, unless it is already barfing, in which case fire is ignored.
	/// </summary>
	public override void BallHit(BallObj otherBallObj)
	{
		base.BallHit(otherBallObj);

		if (otherBallObj.specialAttribute == BallObj.objSpecialLetter)
		{
			if (currentState != STATE_BARFING)
			{
				SetState(STATE_BARFING);
			}
		}
		else if (otherBallObj.specialAttribute == specialAttributeBarf)
		{
			if (currentState != STATE_BARFING)
			{
				BurnMe();
			}
		}
	}
	
	/// <summary>
	/// The clean burst is launched whether or not the base clean succeeded.
	/// </summary>
	public override bool SetClean()
	{
		bool isSuccessful = base.SetClean();
		
		LaunchBarfCleanBurst();
		
		return isSuccessful;
	}
	
	/// <summary>
	/// Only the first wall hit in a frame bounces; later hits in the same frame just move pos back
	/// to kh, because hadWallCollision stays true until Update clears it.
	/// </summary>
	public override void HitWallBounce(CollHit collHit)
	{
		if (hadWallCollision == false)
		{
			if (collHit.startInside)
			{
				// First time starting inside a wall: step back to kh and reflect. If it is still
				// inside next frame, or a player collision happened, it restores the saved
				// velocity instead of reflecting again, so it cannot flip back and forth inside
				// the wall.
				if (stuckInsideSameCount == 0 && hadPlayerCollision == false)
				{
					stuckInsideSameCount++;
					pos.set(kh);
					MathHelp.ReflectVector(vel, collHit.normal, vel, collHit.bounceBallFactor, collHit.frictionBall);
				}
				else
				{
					pos.set(kh);
					vel.set(oldVel);
				}
			}
			else
			{
				// Moves the body back by the overshoot between the probe tip and the contact
				// point, then steps along the normal so the next probe starts outside the wall.
				PigGameObj.pushVec.set(collHit.pos);
				PigGameObj.pushVec.subtract(PigGameObj.lineEndPos);
				pos.add(PigGameObj.pushVec);
				MathHelp.ReflectVector(vel, collHit.normal, vel, collHit.bounceBallFactor, collHit.frictionBall);
				pos.add(collHit.normal);
			}
		}
		else
		{
			pos.set(kh);
		}
		UpdateCollExtents();
		hadWallCollision = true;
		
	}
	
	private void HitWallReaction(PigGameObj hitBlock)
	{
		// Class 158 walls trigger UseShower only while the bug is barfed on; this check runs
		// before the bounce logic.
		if (hitBlock.classType == 158 && IsBarfedOn())
		{
			UseShower(true);
		}
		// A hit that starts inside a wall does not bounce here; a class 8 wall is instead added to
		// the ignore list so it stops blocking this bug.
		if (CollHelp.resultCollHit.startInside && hitBlock.classType != 78)
		{
			PigGameObj defaultWall = (PigGameObj)CollHelp.resultCollHit.gameObj;
			if (defaultWall.classType == 8)
			{
				AddToIgnoreList(defaultWall);
			}
		}
		else
		{
			HitWallBounce(CollHelp.finalCollHit);
			// Spinning bugs also damage the wall they bounce off.
			if (currentState == STATE_SPINNING)
			{
				DamageWall(hitBlock);
			}
		}
	}
	
	/// <summary>
	/// Casts two lines from kh to points ahead of the body along the velocity, offset to either
	/// side. With hitWidthHalf 30 and velocity along +x, the ends are pos + (30, 15) and pos + (30,
	/// -15). A hit on either runs HitWallReaction, but only the first bounces in a frame.
	/// </summary>
	public override void WallTestAll(PigGameObj[] wallList, int wallListCurr)
	{
		float rad = MathHelp.VectorToAng(vel);
		
		PigGameObj.lineStartPos.set(kh);
		
		PigGameObj.lineEndPos.set(hitWidthHalf, 0);
		PigGameObj.scrapVec1.set(0, hitWidthHalf*0.5f);
		MathHelp.RotateVector(PigGameObj.lineEndPos, rad);
		MathHelp.RotateVector(PigGameObj.scrapVec1, rad);
		PigGameObj.lineEndPos.add(PigGameObj.scrapVec1);
		PigGameObj.lineEndPos.add(pos);
		PigGameObj hitBlock = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, collHitFlags, 0, -1, -1, -1);
		
		
		// Debug lines show each probe, red for the first and orange for the second.
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1, 0.3f, 0.3f);
		
		if (hitBlock != null)
		{
			HitWallReaction(hitBlock);
		}
		
		
		PigGameObj.lineEndPos.set(hitWidthHalf, 0);
		PigGameObj.scrapVec1.set(0, hitWidthHalf*0.5f);
		MathHelp.RotateVector(PigGameObj.lineEndPos, rad);
		MathHelp.RotateVector(PigGameObj.scrapVec1, rad);
		PigGameObj.lineEndPos.subtract(PigGameObj.scrapVec1);
		PigGameObj.lineEndPos.add(pos);
		
		hitBlock = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, collHitFlags, 0, -1, -1, -1);
		
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1, 0.6f, 0);
		
		if (hitBlock != null)
		{
			HitWallReaction(hitBlock);
		}
	}
	
	/// <summary>
	/// Reflects only the velocity component on the dominant axis between the two bugs. With the
	/// other bug to the left, the normalized offset is about (0.98, 0.2), so vel.x is negated and
	/// vel.y kept.
	/// </summary>
	public override void OtherPillbugHit(PillBugBase otherPillbug)
	{
		if (pbTimer.isReady())
		{
			pbTimer.reset();
			PigGameObj.scrapVec1.set(pos);
			PigGameObj.scrapVec1.subtract(otherPillbug.pos);
			PigGameObj.scrapVec1.normalize();
			if (UnityEngine.Mathf.Abs(PigGameObj.scrapVec1.x) > UnityEngine.Mathf.Abs(PigGameObj.scrapVec1.y))
			{
				vel.set(-vel.x, vel.y);
			}
			else
			{
				vel.set(vel.x, -vel.y);
			}
		}
	}
	
	public override bool HitPlayerCheck(Player player)
	{
		return false;
	}
	
	/// <summary>
	/// Going to STATE_DELETED also turns collision off through SetState, and the loop is stopped so
	/// a pooled slot never keeps playing.
	/// </summary>
	public override void SetDeleted()
	{
		base.SetDeleted();
		SetState(STATE_DELETED);
		if (loopSoundId != 0)
		{
			this.StopSound(loopSoundId);
			loopSoundId = 0;
		}
	}
	
	public override void SetState(int newState)
	{
		// Leaving the spin stops its loop; UpdateSpinSound starts a new one the next time the bug
		// spins.
		if (currentState == STATE_SPINNING && newState != STATE_SPINNING)
		{
			if (loopSoundId != 0)
			{
				this.StopSound(loopSoundId);
				loopSoundId = 0;
			}	
		}
		// Collision is turned on for every state and off again only in the deleted case, so
		// reviving a slot from the pool restores collision.
		CollOn(true);
		lastSpitterObj = null;
		currentState = newState;
		currentStateTime = 0;
		switch (currentState)
		{
			case STATE_IDLE:
				PlayAnim(ANIMS_IDLE, playSpeed);
				vel.set(0);
				break;
				
			case STATE_SPINNING:
				PlayAnim(ANIMS_SPIN, playSpeed*2);
				// Spin length is random between 3500 and 8500.
				spinWaitTime = 3500 + 5000*(float)CalnoLioBase.Rand.NextDouble();
				PigGameObj.lineStartPos.set(pos);
				PigGameObj.lineEndPos.set(MidGame.staticMidGame.playerList[0].pos);
				// Heads straight for the first player only if the line to them is clear; otherwise
				// it picks one of four diagonals, and (±1, ±1) has length about 1.41, so the start
				// speed is that much above currSpeed.
				if (MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, collHitFlags, collIgnoreFlags, -1, -1, -1) == null)
				{
					vel.set(MidGame.staticMidGame.playerList[0].pos);
					vel.subtract(pos);
					vel.normalize();
				}
				else
				{
					int stupidX = CalnoLioBase.Rand.Next(2);
					int stupidY = CalnoLioBase.Rand.Next(2);
					if (stupidX == 0) stupidX = -1;
					if (stupidY == 0) stupidY = -1;
					vel.set(stupidX, stupidY);
				}
				// The spin starts almost still; Update raises it toward flySpeed once startingTime
				// has passed.
				currSpeed = 0.001f;
				vel.multiply(currSpeed);
				break;
				
			case STATE_DIZZY:
				PlayAnim(ANIMS_DIZZY, playSpeed);
				float addVolume = GetVolumeFromPos(MidGame.CurrentPlayer().pos, 500, 100);
				// Both dizzy sounds play only when the bug is on screen; addVolume is taken from
				// the current player's distance.
				if (OnScreen())
				{
					PigGameObj.PlaySound(soundCueDizzy);
					PigGameObj.PlaySound(soundCueDizzyTire, addVolume);
				}
				break;
				
			case STATE_STUNNED:
				DustCircleHit();
				float addVolume2 = GetVolumeFromPos(MidGame.CurrentPlayer().pos, 250, 10);
				if (OnScreen())
				{
					PigGameObj.PlaySound(soundCueDizzy);
					PigGameObj.PlaySound(soundCueDizzyTire, addVolume2);
				}
				PlayAnim(ANIMS_DIZZY, playSpeed);
				break;
				
			case STATE_BARFING:
				PigGameObj.PlaySound(soundCueBarf, 2);
				PlayAnim(ANIMS_TRAUMATIZED, playSpeed);
				break;
				
			case STATE_CLEANING:
				// The bubbles sound plays at a fixed 2; addVolume3 is not passed to it.
				float addVolume3 = 100*(float)CalnoLioBase.Rand.NextDouble();
				PigGameObj.PlaySound(soundCueBubbles, 2);
				PlayAnim(ANIMS_CLEANING, playSpeed);
				break;
				
			case STATE_DELETED:
				CollOn(false);
				break;
		}
	}
	
	/// <summary>
	/// The timer is reset on every ready tick even when the particle setting is too low, so
	/// particles never build up while off. Each burst places two particles at one random point 32
	/// to maxForceDist away from the bug, and they shrink toward 0.01 scale.
	/// </summary>
	private void UpdateAttractFx(FrameTime frameTime)
	{
		fxTimer.update(frameTime.GetStep() * lm);
		if (fxTimer.isReady())
		{
			if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
			{
				FxInfoPack.staticPack.Clear();
				PigGameObj.scrapVec1.set(UnityEngine.Random.Range(32f, maxForceDist), 0);
				float randomAngle = UnityEngine.Random.Range(0f, 360f);
				MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(randomAngle));
				PigGameObj.scrapVec1.add(pos);
				FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);
				FxInfoPack.staticPack.newIdleAnimIndex = FxAttractParticles.ANIMS_BALL_IDLE;
				FxInfoPack.staticPack.newLoopingAnim = false;
				FxInfoPack.staticPack.startScale = (float)CalnoLioBase.Rand.NextDouble()*1.3f + 0.6f;
				FxInfoPack.staticPack.endScale = 0.01f;
				FxInfoPack.staticPack.speedAdd = 0.2f;
				FxInfoPack.staticPack.speedMin = 0.01f;
				FxInfoPack.staticPack.newAlpha = (float)CalnoLioBase.Rand.NextDouble()*0.4f + 0.6f;
				FxInfoPack.staticPack.accAdd = 0;
				FxInfoPack.staticPack.accMin = 0.005f;
				FxInfoPack.staticPack.lifetime = (float)CalnoLioBase.Rand.NextDouble()*300 + 100;
				FxInfoPack.staticPack.newOwner = this;
				for (int i = 0; i < 2; i++)
				{
					FxAttractParticles.Launch();
				}
			}
			fxTimer.reset();
		}
	}
	
	public override void Update(FrameTime frameTime)
	{
		// lm scales the step; the same step drives the state timer, movement and decel below.
		float step = frameTime.GetStep() * lm;
		
		
		// In the editor the base update and the cooldown timers are frozen, but the state switch
		// below still runs.
		if (!PigGameBase.editorActive)
		{
			base.Update(frameTime);
			dustTimer.update(frameTime);
			playerHitTimer.update(frameTime);
			pbTimer.update(frameTime);
		}
		
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			currentStateTime += step;
			// Faces the sprite by the sign of vel.x; at vel.x == 0 the last facing is kept.
			if (vel.x > 0)
			{
				Scale(defaultScale, defaultScale);
			}
			else if (vel.x < 0)
			{
				Scale(-defaultScale, defaultScale);
			}
			
			// A frame without a wall hit clears the stuck counter; a frame with one only clears
			// the flag, so the counter survives as long as hits continue.
			if (hadWallCollision == false)
			{
				stuckInsideSameCount = 0;
			}
			else
			{
				hadWallCollision = false;
			}
			hadPlayerCollision = false;
			// kh and oldVel are only refreshed while not stuck, so HitWallBounce can restore the
			// values from the last frame that was outside a wall.
			if (stuckInsideSameCount == 0)
			{
				kh.set(pos);
				oldVel.set(vel);
			}
			// Position moves before the state logic, so the state code and the end-of-frame
			// collision rect see the new position.
			pos.add(step*vel.x, step*vel.y);
		}
		
		switch (currentState)
		{
			case STATE_SCARED:
				lt.set(MidGame.ClosestCurrentPlayer(pos).getTargetingPos());
				SetState(STATE_IDLE);
				break;
			case STATE_IDLE:
				currSpeed = MathHelp.Decel(currSpeed, step, decelMag);
				vel.normalize();
				vel.multiply(currSpeed);
				if (currentStateTime > idleWaitTime)
				{
					SetState(STATE_SPINNING);
				}
				break;
				
			case STATE_SPINNING:
				PillBugBase.UpdatePulling(this.pos, step, maxForceDist, offsetAngleBallerina, playerPullMod, ballMassMod);
				UpdateAttractFx(frameTime);
				if (dustTimer.isReady())
				{
					dustTimer.reset();
					LaunchDustFX();
				}
				
				// Until startingTime the speed is left alone. After it, a spin faster than
				// flySpeed decelerates and is capped at BallObj.bigSpitSpeed, and a slower one
				// accelerates toward flySpeed.
				currSpeed = vel.length();
				if (currentStateTime > startingTime)
				{
					if (currSpeed > flySpeed)
					{
						currSpeed = MathHelp.Decel(currSpeed, step, decelMag);
						if (currSpeed > BallObj.bigSpitSpeed)
						{
							currSpeed = BallObj.bigSpitSpeed;
						}
						vel.normalize();
						vel.multiply(currSpeed);
					}
					else if (currSpeed < flySpeed)
					{
						currSpeed = MathHelp.AccLimit(flySpeed, currSpeed, step, accMag);
						vel.normalize();
						vel.multiply(currSpeed);
					}
					
					// With the default values the spin ends between 4500 and 9500 after it began.
					if (currentStateTime > spinWaitTime + startingTime)
					{
						SetState(STATE_DIZZY);
					}
				}
				UpdateSpinSound();
				break;
				
			case STATE_DIZZY:
				currSpeed = MathHelp.Decel(currSpeed, step, decelMag);
				vel.normalize();
				vel.multiply(currSpeed);
				// Dizzy birds show only in the first half, 1500 of the 3000.
				if (currentStateTime < dizzyWaitTime*0.5f)
				{
					UpdateDizzyBirds(step);
				}
				if (currentStateTime > dizzyWaitTime)
				{
					SetState(STATE_IDLE);
				}
				break;
				
			case STATE_STUNNED:
				currSpeed = MathHelp.Decel(currSpeed, step, decelMag);
				vel.normalize();
				vel.multiply(currSpeed);
				// Stun effects stop 1000 before the stun ends, then the bug returns to idle.
				if (currentStateTime < stunnedTime - 1000)
				{
					UpdateStunned(step);
				}
				if (currentStateTime > stunnedTime)
				{
					SetState(STATE_IDLE);
				}
				WatchBounds();
				break;
				
			case STATE_BARFING:
				// Each axis decelerates on its own, unlike the other states that decelerate the
				// speed along a fixed direction.
				vel.x = MathHelp.Decel(vel.x, step, decelMag);
				vel.y = MathHelp.Decel(vel.y, step, decelMag);
				if (currentStateTime > traumaWaitTime)
				{
					SetState(STATE_CLEANING);
				}
				break;
				
			case STATE_CLEANING:
				vel.x = MathHelp.Decel(vel.x, step, decelMag);
				vel.y = MathHelp.Decel(vel.y, step, decelMag);
				lq.update(step);
				if (currentStateTime > cleaningWaitTime)
				{
					// Past cleaningWaitTime the bug is cleaned; from halfway there until then it
					// also draws barf on the floor.
					SetClean();
				}
				else if (currentStateTime*2 > cleaningWaitTime)
				{
					DrawBarfFloor(pos, scale, angle);
				}
				if (lq.isReady())
				{
					DrawBarfBits();
					lq.reset();
				}
				break;
		}
		
		// The collision rect is rebuilt every call, after movement and any state change.
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
	}
	
	public void LaunchBarfCleanBurst()
	{
		// No burst at the lowest barf setting; 15 chunks above BARF_OPTION_SOME, otherwise 5.
		if (MidGame.barfOption > MidGame.BARF_OPTION_LEAST)
		{
			FxInfoPack.staticPack.Clear();
			
			FxInfoPack.staticPack.startPos.set(pos);
			FxInfoPack.staticPack.speedAdd = 0.1f;
			FxInfoPack.staticPack.speedMin = 0.02f;
			FxInfoPack.staticPack.spinSpeedAdd = 0.2f;
			FxInfoPack.staticPack.spinSpeedMin = 0.05f;
			FxInfoPack.staticPack.launchAngleRange = 360;
			FxInfoPack.staticPack.newIdleAnimIndex = 23;
			FxInfoPack.staticPack.playSpeed = 0.1f;
			FxInfoPack.staticPack.newLoopingAnim = true;
			FxInfoPack.staticPack.randomizeFrame = true;
			FxInfoPack.staticPack.startScale = 2;
			FxInfoPack.staticPack.endScale = 0;
			FxInfoPack.staticPack.lifetime = 2000;
			
			if (MidGame.barfOption > MidGame.BARF_OPTION_SOME)
			{
				FxChunksGeneral.LaunchGroupSpread(15);
			}
			else
			{
				FxChunksGeneral.LaunchGroupSpread(5);
			}
		}
	}
	
	private void LaunchDustFX()
	{
		if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
		{
			FxInfoPack.staticPack.Clear();
			
			FxInfoPack.staticPack.fxType = FxManager.fxTypeGeneric3;
			FxInfoPack.staticPack.startPos.set(pos);
			// The launch angle is the negated angle of the velocity; speed and angle range are 0,
			// so the puff stays near its random spot within hitWidthHalf of the bug.
			FxInfoPack.staticPack.velLaunchAngle = -MathHelp.VectorToAng(vel);
			FxInfoPack.staticPack.spawnRangeX = hitWidthHalf;
			FxInfoPack.staticPack.spawnRangeY = hitWidthHalf;
			FxInfoPack.staticPack.speedAdd = 0;
			FxInfoPack.staticPack.speedMin = 0;
			FxInfoPack.staticPack.launchAngleRange = 0;
			FxInfoPack.staticPack.newIdleAnimIndex = FxGeneric3Constants.ANIMS_ANIM_GENERIC3;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.randomizeFrame = true;
			FxInfoPack.staticPack.decelSpeed = 0.001f;
			FxInfoPack.staticPack.spinSpeedAdd = 0.01f;
			FxInfoPack.staticPack.spinSpeedMin = 0.01f;
			FxInfoPack.staticPack.startScale = 2;
			FxInfoPack.staticPack.endScale = 0;
			FxInfoPack.staticPack.lifetime = 800;
			
			// One large dust cloud chunk per call; the spinning state paces calls with dustTimer.
			FxChunksGeneralBig.LaunchGroupSpread(1);
		}
	}
	
	public override void Draw()
	{
		// drawComplete stops a second draw of this bug in the same frame. A debug rectangle also
		// marks lt.
		if (drawComplete == false)
		{
			currentAnim.Draw(pos, angle, origin, scale, color);
			drawComplete = true;
			PigGameBase.debugDraw.DrawRect(lt, 10, 10, 0, 0, 1, 0.5f);
		}
		
	}
	
	public override void EditorDraw()
	{
		base.EditorDraw();
		// The circle uses maxForceDist, the same radius passed to UpdatePulling.
		PigGameBase.debugDraw.DrawCircle(pos, maxForceDist, 1, 0, 1);
	}
	
	/// <summary>
	/// Left empty, so this bug draws no shadow.
	/// </summary>
	public override void DrawShadow()
	{
	}

}
