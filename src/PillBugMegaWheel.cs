/*
 * A pooled spinning-blade enemy: a spiked wheel and dome drawn as four rotating copies around a
 * rider bug, which steers toward a player, grinds walls and hits other pill bugs. StaticLoad
 * builds two fixed pools, one for the game and one for the editor; LaunchObj takes the first
 * deleted slot the level accepts, and Launch resets it into STATE_SETUP_WAIT. Each Update moves
 * the wheel by its velocity and then runs a state machine: setup wait or player hit slows things
 * down, start up spins the blade up, and idle chases the target. The sign and size of spinSpeed
 * drive the blade angle, the dome spin, the motion-trail copies in Draw and the pitch of the
 * looped saw sound.
 */
using System.IO;

public sealed class PillBugMegaWheel : PillBugBase {
	private static SpriteSheet spriteSheet;
	private static SpriteAnimShared[] spriteAnimShared;
	/// <summary>
	/// Indices into anims and spriteAnimShared; ANIMS_MAX sizes both arrays, and slot 5 is never
	/// filled by LoadContent.
	/// </summary>
	private const int ANIMS_SPIKE_WHEEL = 0;
	private const int ANIMS_DOME = 1;
	private const int ANIMS_SEAT = 2;
	private const int ANIMS_DOME_SHADOW = 3;
	private const int ANIMS_BUG_PUNCH_BUTTONS = 4;
	private const int ANIMS_BUG_ANGRY = 6;
    private const int ANIMS_MAX = 7;
    private SpriteAnim domeShadowAnim;
	private SpriteAnim domeAnim;
	private SpriteAnim bugAnim;
    private SpriteAnim spikeWheelAnim;
	/// <summary>
	/// Degrees; Draw places four blade copies at 90-degree steps from this angle.
	/// </summary>
	private float spikeWheelAngle;
	private float domeAngle;
    public const int objMax = 11;
    private static PillBugMegaWheel[] objList;
    private static PillBugMegaWheel[] objListGame;
    private static PillBugMegaWheel[] objListEditor;
    /// <summary>
    /// Id of the looped saw sound; 0 means no loop is playing, and every stop or restart checks for
    /// this.
    /// </summary>
    private long loopBladeSoundId;
    /// <summary>
    /// Offset of each blade copy from the centre, rotated by the copy's angle before pos is added.
    /// </summary>
    private Vec2 spikeWheelOfs = new Vec2(-160f, -160f);
    private Vec2 domeShadowOfs = new Vec2(0f, 0f);
    private Vec2 domeShadowScale = new Vec2(2f, 2f);
    private float domeShadowAlpha = 0.3f;
    private float domeAngleSpin = 0.1f;
    private float domeAngleSpinFast = 0.1f;
    /// <summary>
    /// Negative means the wheel is spinning; spinSpeedMax is the fastest value, so "faster" means
    /// more negative.
    /// </summary>
    private float spinSpeed = -0.3f;
    private float spinDecel = 0.0003f;
    private float spinAcc = 0.0002f;
    public float playSpeed = 0.4f;
    private DelayTimer sparkTimer = new DelayTimer(60f);
	private DelayTimer sparkSoundTimer = new DelayTimer(300f);
    /// <summary>
    /// Cooldown between hits dealt to other pill bugs in OtherPillbugHit.
    /// </summary>
    private DelayTimer pillbugHitTimer = new DelayTimer(3000);
    private static float blockBrokeCanSlowTime = 6000f;
    private static float blockBrokeSlowSpeed = 0.2f;
    private static float blockBrokeDecel = 0.05f;
    /// <summary>
    /// Pixel shift, in both x and y, of the black blade shadow pass in Draw.
    /// </summary>
    private static float newShadowOfs = 16f;
    private static float acc = 0.0005f;
    private float decelMag = 0.0005f;
    private static float playerHitTime = 4000f;
    private static float initialWaitTime = 2000f;
    private static float spinSpeedMax = -0.3f;
    private static float closePlayerDist = 550f;
    /// <summary>
    /// Degrees between successive motion-trail copies at full spin; alphaFade and alphaFadeStart
    /// set how much alpha each copy loses.
    /// </summary>
    private static int angleOfsFade = 3;
    private static float alphaFade = 0.1f;
    private static float alphaFadeStart = 0.3f;
    private Vec2 pushVec = new Vec2();    
    private float sparkRadius = 320f;
    private Vec2 targetPos = new Vec2();
	public PillBugMegaWheel() {
		// The sprite sheet itself is static and is loaded by StaticLoad, which also calls
		// LoadContent on each pooled instance.
		classType = 35;
        soundMaxDist = 2000f;
        soundFullVolume = 600f;
        soundFullVolumeMod = 0.8f;
		anims = new SpriteAnim[ANIMS_MAX];
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 290f;
		// The hit box is square; hitWidthSquared is derived from the same half width.
		hitHeightHalf = hitWidthHalf;
		worldType = 1;
		hitWidthSquared = hitWidthHalf * hitWidthHalf;
		suctionBallMag = 0f;
		attackDamageType = 260;
		flySpeed = 0.4f;
	}

	public override void SetState(int newState) {
		base.SetState(newState);
		// The angry bug animation is the default for every state; only STATE_PLAYER_HIT swaps in
		// the button-punching one below.
		bugAnim = anims[6];
		bugAnim.PlayAnim(playSpeed);
		switch (currentState) {
        case STATE_IDLE:
            // Re-targeting happens on entry to idle, so the chase follows whichever player was
            // closest at that moment.
            targetPlayer = MidGame.ClosestCurrentPlayer(pos);
            break;
        case STATE_PLAYER_HIT:
			bugAnim = anims[4];
			bugAnim.PlayAnim(playSpeed);
            PigGameObj.PlaySoundRand(MidGame.BUGBLADE_BROKEN_SOUND1, 3);
            break;
		case STATE_START_UP:
			// Stopping any existing loop first keeps repeated start-ups from stacking saw loops.
			StopSound(loopBladeSoundId);
			loopBladeSoundId = PigGameObj.PlaySoundLooped(MidGame.SAW_BLADE_LOOP_SOUND);
			// Volume and pitch are applied at once so the new loop does not play at its default
			// level until the next Update.
			UpdateSawBladeVolume();
			PigGameObj.PlaySoundRand(MidGame.BUGBLADE_ATTACK_SOUND1, 4);
			break;
		}
	}

	/// <summary>
	/// Safe to call repeatedly: the sheet and both pools are made once, and every call marks all
	/// members of both pools deleted, which also stops their saw loops. It leaves objList pointing
	/// at the editor pool; LaunchObj reselects the pool before use.
	/// </summary>
	public static void StaticLoad() {
		if (spriteSheet == null) {
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		if (objListGame == null) {
			objListGame = new PillBugMegaWheel[objMax];
			for (int index = 0; index < objListGame.Length; index++) {
				objListGame[index] = new PillBugMegaWheel();
				objListGame[index].LoadContent();
			}
			objListEditor = new PillBugMegaWheel[objMax];
			for (int index = 0; index < objListEditor.Length; index++) {
				objListEditor[index] = new PillBugMegaWheel();
				objListEditor[index].LoadContent();
			}
		}
		objList = objListGame;
		for (int index = 0; index < objList.Length; index++) {
			objList[index].SetDeleted();
		}
		objList = objListEditor;
		for (int index = 0; index < objList.Length; index++) {
			objList[index].SetDeleted();
		}
	}

    public override void LoadContent() {
        // cellWidth and cellHeight are reassigned before each SpriteAnim because the constructor
        // reads those fields; sheet positions are given in 32-pixel cells, e.g. the spike wheel at
        // (20*32, 22*32) = (640, 704).
        int cellW = 32;
        int animIndex = 0;
        cellWidth = cellW * 5;
        cellHeight = cellW * 5;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(20 * cellW, 22 * cellW), 1, animTimePerFrame);
        spikeWheelAnim = anims[animIndex];
        spikeWheelAnim.PlayAnim(1f);
        animIndex = 1;
        cellWidth = cellW * 5;
        cellHeight = cellW * 5;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(20 * cellW, 17 * cellW), 1, animTimePerFrame);
        domeAnim = anims[animIndex];
        domeAnim.PlayAnim(1f);
        animIndex = 3;
        cellWidth = 240;
        cellHeight = 240;
        // The dome shadow uses 240-pixel cells and a pixel position outside the 32-pixel grid used
        // for the other animations.
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(452 * 4, 452 * 4), 1, animTimePerFrame);
        domeShadowAnim = anims[animIndex];
        domeShadowAnim.PlayAnim(1f);
        animIndex = 2;
        cellWidth = cellW * 2;
        cellHeight = cellW * 2;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(25 * cellW, 22 * cellW), 1, animTimePerFrame);
        animIndex = 4;
        cellWidth = (int)(cellW * 1.5f);
        cellHeight = cellW * 2;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(25 * cellW, 20 * cellW), 2, animTimePerFrame);
        bugAnim = anims[animIndex];
        bugAnim.PlayAnim(1f);
        animIndex = 6;
        cellWidth = (int)(cellW * 1.5f);
        cellHeight = cellW * 2;
        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(28 * cellW, 20 * cellW), 2, animTimePerFrame);
        // Starts the seat animation at playSpeed; the position and scale set after it are defaults
        // until Launch places the object.
        PlayAnim(2, playSpeed);
        pos.x = 600f;
        pos.y = 600f;
        scale.set(2f);
        origin.set(0.5f);
    }

	/// <summary>
	/// Returns null when every slot is in use or when the level refuses every free slot
	/// (GetNewPillBugObj below 0).
	/// </summary>
	public static PillBugMegaWheel LaunchObj(Vec2 newSpawnPos) {
		if (PigGameBase.editorActive) {
			objList = objListEditor;
		} else {
			objList = objListGame;
		}
		for (int index = 0; index < objList.Length; index++) {
			// A slot counts only if it is deleted and the level registers it, so the level's own
			// limit can refuse a spawn even when free slots remain.
			if (objList[index].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[index]) >= 0) {
				objList[index].Launch(newSpawnPos);
				return objList[index];
			}
		}
		return null;
	}

	/// <summary>
	/// Level loading always uses the game pool; the spawn position is the pos read by
	/// LoadLevelData.
	/// </summary>
	public static PillBugMegaWheel LaunchObj(StringReader scanner, bool verbose) {
		objList = objListGame;
		for (int index = 0; index < objList.Length; index++) {
			if (objList[index].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[index]) >= 0) {
				objList[index].LoadLevelData(scanner, verbose);
				objList[index].Launch(objList[index].pos);
				return objList[index];
			}
		}
		return null;
	}

	/// <summary>
	/// Resets per-life state. Clearing loopBladeSoundId stops pause, unpause and deletion from
	/// touching a sound from an earlier life, and kh and oldVel seed the rollback values used by
	/// HitWallBounce.
	/// </summary>
	public void Launch(Vec2 newPos) {
		specialAttribute = 20;
		Spawn();
		partType = -1;
		pos.set(newPos);
		angle = 0f;
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		stuckInsideSameCount = 0;
		hadPlayerCollision = false;
		loopBladeSoundId = 0L;
		CollOn(true);
		vel.set(0f);
		// Setup wait holds the wheel still for initialWaitTime before the spin-up starts.
		SetState(STATE_SETUP_WAIT);
		kh.set(pos);
		lastSpawnPos.set(pos);
		oldVel.set(vel);
		SetForceDrawAlways();
	}

	/// <summary>
	/// Unlike the SpriteAnim calls in LoadContent, this stores the new animation's shared data back
	/// into the static array.
	/// </summary>
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames) {
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	public override bool EatenByPig(Player newEaterPlayer) {
		return false;
	}

    /// <summary>
    /// Only damage carrying flag 32 affects the wheel. It reports true even when already in
    /// STATE_PLAYER_HIT, and it does not re-enter that state, so the stun timer is not restarted.
    /// </summary>
    public override bool DamageHit(DamageInfo damageInfo) {
        if (damageInfo.HasDamage(32)) {
			if (currentState != STATE_PLAYER_HIT) {
				SetState(STATE_PLAYER_HIT);
			}
            return true;
        }
		return false;
	}

	public override void OtherPillbugHit(PillBugBase otherPillbug) {
        // The timer is reset on each accepted hit, so repeat contact waits for the cooldown.
        if (pillbugHitTimer.isReady()) {
            pillbugHitTimer.reset();
            lastHitPillBug = otherPillbug;
            PigGameObj.scrapVec1.set(pos);
            PigGameObj.scrapVec1.subtract(otherPillbug.pos);
            // Coincident positions are skipped. The flash is placed at the midpoint, e.g. (0,0)
            // and (100,40) give (50,20).
            if (!PigGameObj.scrapVec1.isZero()) {
                PigGameObj.scrapVec1.set(pos);
                PigGameObj.scrapVec1.add(otherPillbug.pos);
                PigGameObj.scrapVec1.multiply(0.5f);
                PillBugBase.FlashEffects(PigGameObj.scrapVec1);
                DamageInfo.staticDamage.Clear();
                DamageInfo.staticDamage.instigator = this;
                // The attack direction is normalVec, the averaged wall push left by the last
                // WallTestAll, and not the direction toward the other bug.
                DamageInfo.staticDamage.attackDir.set(normalVec);
                DamageInfo.staticDamage.damageAmount = 1;
                DamageInfo.staticDamage.damageType = 64;
                otherPillbug.DamageHit(DamageInfo.staticDamage);
            }
        }
    }

    public override void onPause() {
		if (loopBladeSoundId != 0L) {
			StopSound(loopBladeSoundId);
		}
	}

	/// <summary>
	/// A new loop id is stored; its volume and pitch are set by the next UpdateSawBladeVolume call
	/// in Update.
	/// </summary>
	public override void onUnPause() {
		if (loopBladeSoundId != 0L) {
			loopBladeSoundId = PigGameObj.PlaySoundLooped(MidGame.SAW_BLADE_LOOP_SOUND);
		}
	}

	public override void HitWallBounce(CollHit collHit) {
		// Only the first wall hit in a frame bounces; later hits in the same frame just roll back
		// to kh, the position saved at the start of Update.
		if (!hadWallCollision) {
			if (collHit.startInside) {
				// The first time the wheel starts inside a wall, it rolls back and reflects. If it
				// is still stuck on later frames (stuckInsideSameCount stays non-zero), it only
				// restores the saved position and velocity.
				if (stuckInsideSameCount == 0 && !hadPlayerCollision) {
					stuckInsideSameCount++;
					pos.set(kh);
					MathHelp.ReflectVector(vel, collHit.normal, vel, collHit.bounceFactor, collHit.friction);
				} else {
					pos.set(kh);
					vel.set(oldVel);
				}
			} else {
				// Moves the wheel by the gap between the contact point and the end of the tested
				// line before reflecting the velocity.
				pushVec.set(collHit.pos);
				pushVec.subtract(PigGameObj.lineEndPos);
				pos.add(pushVec);
				MathHelp.ReflectVector(vel, collHit.normal, vel, collHit.bounceFactor, collHit.friction);
			}
		} else {
			pos.set(kh);
		}
		hadWallCollision = true;
	}

	public override bool HitPlayerCheck(Player player) {
		// Touching a player only triggers OutsideDamage; returning false reports no other
		// handling.
		player.OutsideDamage();
		return false;
	}

	public override void SetDeleted() {
		base.SetDeleted();
		if (loopBladeSoundId != 0L) {
			StopSound(loopBladeSoundId);
		}
        // Entering STATE_DELETED runs SetState, which also resets bugAnim to the angry animation.
        SetState(STATE_DELETED);
    }

	public override void WallTestAll(PigGameObj[] wallList, int wallListCurr) {
		// Pushes the wheel out of every overlapping wall by averaging the contact positions,
		// damages those walls, and throws sparks. Walls count only if collision is on, flag bit 1
		// is set and they are not deleted.
		CollHelp.finalCollHit.Reset();
		pushVec.set(0f);
		normalVec.set(0f);
		int total = 0;
		bool spawnSparks = false;
		bool playSparkSound = false;
		for (int index = 0; index < wallListCurr; index++) {
			PigGameObj wall = wallList[index];
			if (wall != null && wall.CollOn() && (wall.collFlags & 1) != 0 && !wall.Deleted()) {
				// The spark timers are reset only after the loop, so every wall in range during
				// the same pass can spark; the sound timer limits the sound more tightly (300
				// against 60).
				if (sparkTimer.isReady()) {
					PigGameObj.scrapVec1.set(pos);
					PigGameObj.scrapVec1.subtract(wall.pos);
					float sumWidths = sparkRadius + wall.hitWidthHalf;
					if (PigGameObj.scrapVec1.length() < sumWidths && !PigGameObj.scrapVec1.isZero()) {
                        PigGameObj.scrapVec1.normalize();
                        PigGameObj.scrapVec2.set(PigGameObj.scrapVec1);
                        PigGameObj.scrapVec2.negate();
                        // scrapVec1 is the unit direction from the wall to the wheel, so this
                        // gives the rim point facing the wall, pos minus 320 times that direction;
                        // scrapVec2 aims toward the wall.
                        PigGameObj.scrapVec1.multiply(-sparkRadius);
						PigGameObj.scrapVec1.add(pos);
						SparksShower(PigGameObj.scrapVec2, PigGameObj.scrapVec1);
						spawnSparks = true;
						if (sparkSoundTimer.isReady()) {
							float volume = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
							PigGameObj.PlaySoundRand(MidGame.SAW_BLADE_HIT1_SOUND, 2, volume);
							playSparkSound = true;
						}
					}
				}
				PigGameObj.scrapVec1.set(pos);
				PigGameObj.scrapVec1.subtract(wall.pos);
				float hitWidths = hitWidthHalf + wall.hitWidthHalf;
				if (PigGameObj.scrapVec1.length() < hitWidths && !PigGameObj.scrapVec1.isZero()) {
                    PigGameObj.scrapVec1.normalize();
					// A small random vector jitters the push direction so the wheel does not
					// settle in the same spot against a wall.
					MathHelp.RandVector2(PigGameObj.scrapVec2, CalnoLioBase.Rand, 0.2f);
					PigGameObj.scrapVec1.add(PigGameObj.scrapVec2);
					if (!PigGameObj.scrapVec1.isZero()) {
						PigGameObj.scrapVec1.normalize();
						// Scaling by hitWidths gives the point where the wheel would just touch
						// this wall; pos becomes the average of these points.
						PigGameObj.scrapVec1.multiply(hitWidths);
						PillBugBase.FlashEffects(wall.pos);
						DamageWall(wall);
						// A wall broken by DamageWall adds no push, and the flag is cleared for
						// the next wall.
						if (brokeBlock) {
							brokeBlock = false;
						} else {
							normalVec.add(PigGameObj.scrapVec1);
							PigGameObj.scrapVec1.add(wall.pos);
							total++;
							pushVec.add(PigGameObj.scrapVec1);
						}
					}
				}
			}
		}
		if (total > 0) {
			// Example: contact points (100,0) and (0,100) from two walls give pos (50,50); the
			// averaged normal then gets a random kick between 1x and 2x wallHitSpeedBounce.
			pushVec.multiply(1f / total);
			normalVec.multiply(1f / total);
			pos.set(pushVec);
			if (!normalVec.isZero()) {
                normalVec.normalize();
				normalVec.multiply(wallHitSpeedBounce + (float)CalnoLioBase.Rand.NextDouble() * wallHitSpeedBounce);
				vel.add(normalVec);
            }
		}
		if (spawnSparks) {
			sparkTimer.reset();
		}
		if (playSparkSound) {
			sparkSoundTimer.reset();
		}
	}

	private void UpdateSawBladeVolume() {
		if (loopBladeSoundId != 0L) {
			float volume = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
			MidGame.soundManager.setSoundVolume(MidGame.SAW_BLADE_LOOP_SOUND, loopBladeSoundId, soundFullVolumeMod * volume);
			// Pitch follows the spin ratio, e.g. spinSpeed -0.15 against max -0.3 gives 0.5. In
			// slow motion (speedMod strictly between 0 and 1) it is scaled by a further 0.4.
			float pitch = spinSpeed / spinSpeedMax;
			if (MidGame.staticMidGame.frameTime.speedMod > 0f && MidGame.staticMidGame.frameTime.speedMod < 1f) {
				pitch *= 0.4f;
			}
			MidGame.soundManager.setSoundPitch(MidGame.SAW_BLADE_LOOP_SOUND, loopBladeSoundId, pitch);
		}
	}

	/// <summary>
	/// Barf has no effect on this enemy.
	/// </summary>
	public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer) {
	}

	public override void Update(FrameTime frameTime) {
		// The editor skips base.Update and the wheel and shadow animations, but still runs the
		// code below, so the wheel keeps spinning in the editor while the state machine is
		// skipped.
		float step = frameTime.GetStep() * lm;
        if (!PigGameBase.editorActive) {
			base.Update(frameTime);
			if (spikeWheelAnim != null) {
                spikeWheelAnim.Update(frameTime);
                domeShadowAnim.Update(frameTime);
            }
        }

        currentStateTime += step;
        if (PigGameBase.staticGame.LevelGameplayRunning()) {
            // A wall hit last frame keeps stuckInsideSameCount and clears the flag for this frame.
            // The rollback point kh and oldVel are saved only while the wheel is not stuck, so
            // HitWallBounce never rolls back into a wall.
            if (!hadWallCollision) {
                stuckInsideSameCount = 0;
            } else {
                hadWallCollision = false;
            }
            hadPlayerCollision = false;
            if (stuckInsideSameCount == 0) {
                kh.set(pos);
                oldVel.set(vel);
            }
            pos.add(step * vel.x, step * vel.y);            
            targetPos.set(targetPlayer.getTargetingPos());
        }

        spikeWheelAngle += step * spinSpeed;
        // The dome turns the opposite way to the wheel: 0.1 when the wheel is still, 0.25 at full
        // spin (spinSpeed -0.3).
        domeAngleSpin = -spinSpeed * 0.5f + 0.1f;
        domeAngle += step * domeAngleSpin;

        float gSpeed = vel.length();
		sparkTimer.update(step);
		sparkSoundTimer.update(step);
		bugAnim.Update(frameTime);
        pillbugHitTimer.update(step);
        if (!PigGameBase.editorActive) {
			UpdateSawBladeVolume();
			switch (currentState) {
			case STATE_IDLE:
				// Speed above flySpeed is bled off by decelMag, while the wheel keeps pulling
				// toward the target at acc times step each frame.
				if (gSpeed > flySpeed) {
					gSpeed = MathHelp.Decel(gSpeed, step, decelMag);
					vel.normalize();
					vel.multiply(gSpeed);
				}
				PigGameObj.scrapVec1.set(targetPlayer.getTargetingPos());
				PigGameObj.scrapVec1.subtract(pos);
				if (!PigGameObj.scrapVec1.isZero()) {
                    PigGameObj.scrapVec1.normalize();
					PigGameObj.scrapVec1.multiply(acc * step);
					vel.add(PigGameObj.scrapVec1);
				}
				WatchBounds();
				if (!PigGameBase.staticGame.LevelGameplayRunning()) {
					SetState(STATE_SETUP_WAIT);
				}
				break;
			case STATE_PLAYER_HIT:
				spinSpeed = MathHelp.Decel(spinSpeed, step, spinDecel);
				gSpeed = MathHelp.Decel(gSpeed, step, decelMag);
				vel.normalize();
				vel.multiply(gSpeed);
				if (currentStateTime > playerHitTime && PigGameBase.staticGame.LevelGameplayRunning()) {
					SetState(STATE_START_UP);
				}
				WatchBounds();
				break;
			// The traumatized state goes straight to the player-hit stun.
			case STATE_TRAUMATIZED:
				SetState(STATE_PLAYER_HIT);
				break;
			case STATE_SETUP_WAIT:
				spinSpeed = MathHelp.Decel(spinSpeed, step, spinDecel);
				gSpeed = MathHelp.Decel(gSpeed, step, decelMag);
				vel.normalize();
				vel.multiply(gSpeed);
				if (currentStateTime > initialWaitTime && PigGameBase.staticGame.LevelGameplayRunning()) {
					SetState(STATE_START_UP);
				}
				WatchBounds();
				break;
			case STATE_START_UP:
				// Subtracting makes the spin more negative, i.e. faster. Once it passes
				// spinSpeedMax it is clamped and the chase begins.
				spinSpeed -= spinAcc * step;
				if (spinSpeed < spinSpeedMax) {
					spinSpeed = spinSpeedMax;
					SetState(STATE_IDLE);
				}
				gSpeed = MathHelp.Decel(gSpeed, step, decelMag);
				vel.normalize();
				vel.multiply(gSpeed);
				WatchBounds();
				break;
			}
			// Whatever state is active, speed is capped at suckInSpeedMax.
			if (gSpeed > suckInSpeedMax) {
				gSpeed = suckInSpeedMax;
				vel.normalize();
				vel.multiply(gSpeed);
			}
		}
        // The collision rect is rebuilt every frame, even in the editor, so it follows any move
        // made above.
        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
    }
    
    public override void SparksShower(Vec2 aimVec, Vec2 startPos) {
        // No sparks at the lowest particle setting. The spray is aimed 90 degrees (pi/2 radians)
        // off aimVec, spreads 60 degrees, and launches 6 sparks above the "some" setting and 2
        // otherwise.
        if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST) {
            sparkVec.set(aimVec);
            MathHelp.RotateVector(sparkVec, 1.5707964f);
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(startPos);
            FxInfoPack.staticPack.speedAdd = 0.9f;
            FxInfoPack.staticPack.speedMin = 0.02f;
            FxInfoPack.staticPack.launchAngleRange = 60f;
            FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees(MathHelp.VectorToAng(sparkVec));            
            FxInfoPack.staticPack.launchAngleIsVel = true;
            FxInfoPack.staticPack.newIdleAnimIndex = FxLongSparks.ANIMS_SPARK_IDLE;
            FxInfoPack.staticPack.newLoopingAnim = false;
            FxInfoPack.staticPack.randomizeFrame = true;
            FxInfoPack.staticPack.startScale = 5f;
            FxInfoPack.staticPack.endScale = 0f;
            FxInfoPack.staticPack.spinSpeedAdd = 0f;
            FxInfoPack.staticPack.spinSpeedMin = 0f;
            FxInfoPack.staticPack.lifetime = 1000f;
            if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME) {
                FxLongSparks.LaunchGroupSpread(6);
            } else {
                FxLongSparks.LaunchGroupSpread(2);
            }
        }
    }

    /// <summary>
    /// alphaFade here is the parameter, which hides the static field of the same name; it is
    /// subtracted from the object's alpha.
    /// </summary>
    private void DrawBladeUnder(float ofsAngle, float alphaFade) {
        float drawAngle = spikeWheelAngle + ofsAngle;
        for (int index = 0; index < 4; index++) {
            PigGameObj.scrapDrawVec1.set(spikeWheelOfs);
            MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(drawAngle));
            PigGameObj.scrapDrawVec1.add(pos);
            spikeWheelAnim.Draw(PigGameObj.scrapDrawVec1, drawAngle, origin, scale, color.r, color.g, color.b, color.a - alphaFade, 0);
            drawAngle += 90f;
        }
    }

    private void DrawBladeMiddle(float ofsAngle, float alphaFade) {
        float drawAngle = domeAngle + ofsAngle;
        for (int index = 0; index < 4; index++) {
            PigGameObj.scrapDrawVec1.set(spikeWheelOfs);
            MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(drawAngle));
            PigGameObj.scrapDrawVec1.add(pos);
            domeAnim.Draw(PigGameObj.scrapDrawVec1, drawAngle, origin, scale, color.r, color.g, color.b, color.a - alphaFade, 0);
            drawAngle += 90f;
        }        
    }

    /// <summary>
    /// drawComplete lets the body draw only once. Layers are drawn back to front: black blade
    /// shadows, the wheel blades, the dome blades, the fade trails, the dome shadow, the seat, then
    /// the bug.
    /// </summary>
    public override void Draw() {
		if (!drawComplete) {
			float drawAngle = spikeWheelAngle;
			for (int index = 0; index < 4; index++) {
				PigGameObj.scrapDrawVec1.set(spikeWheelOfs);
				MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(drawAngle));
				PigGameObj.scrapDrawVec1.add(pos);
				PigGameObj.scrapDrawVec1.add(newShadowOfs, newShadowOfs);
				spikeWheelAnim.Draw(PigGameObj.scrapDrawVec1, drawAngle, origin, scale, 0f, 0f, 0f, PigGameObj.shadowAlpha, 0);
				drawAngle += 90f;
			}
            DrawBladeUnder(0, 0);
            DrawBladeMiddle(0, 0);
			// Trails appear only when spinning faster than 20% of max (below -0.06). spinFadeMod
			// scales from 0 there to 1 at full spin, e.g. -0.18 gives (0.18-0.06)/0.24 = 0.5. Each
			// of the 5 copies is offset by index*3*mod degrees and loses 0.3 to 0.7 alpha.
			float spinFadeMax = spinSpeedMax * 0.2f;
			if (spinSpeed < spinFadeMax) {
				int fadeCount = 5;
				float spinFadeMod = (-spinSpeed + spinFadeMax) / (-spinSpeedMax + spinFadeMax);
				for (int index = 0; index < fadeCount; index++) {
					DrawBladeUnder(index * angleOfsFade * spinFadeMod, index * alphaFade + alphaFadeStart);
				}
				for (int index = 0; index < fadeCount; index++) {
					// The dome trails lag in the opposite angular direction because the dome spins
					// against the wheel.
					DrawBladeMiddle(-index * angleOfsFade * spinFadeMod, index * alphaFade + alphaFadeStart);
				}
			}

			PigGameObj.scrapDrawVec1.set(pos);
			PigGameObj.scrapDrawVec1.add(domeShadowOfs);

            PigGameObj.scrapDrawVec2.set(domeShadowScale);
			domeShadowAnim.Draw(PigGameObj.scrapDrawVec1, 0f, origin, PigGameObj.scrapDrawVec2, Red(), Green(), Blue(), domeShadowAlpha, 0);
			PigGameObj.scrapDrawVec2.set(scale);
			float xFlip = 1f;
			// The body faces the targeted position: when the target is to the right, the x scale
			// is negated and the bug's 16-pixel offset moves to the other side.
			if (targetPos.x > pos.x) {
				PigGameObj.scrapDrawVec2.x *= -1f;
				xFlip = -1f;
			}
            currentAnim.ClampFrameNum();
			currentAnim.Draw(pos, angle, origin, PigGameObj.scrapDrawVec2, color, 0);
			PigGameObj.scrapDrawVec1.set(pos);
			PigGameObj.scrapDrawVec1.x -= xFlip * 16f;
            bugAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, PigGameObj.scrapDrawVec2, color, 0);
			drawComplete = true;
		}
	}

	/// <summary>
	/// Shadows are already drawn inside Draw, so this override draws nothing.
	/// </summary>
	public override void DrawShadow() {
	}
}
