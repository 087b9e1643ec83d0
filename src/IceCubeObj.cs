/*
 * Runs an ice cube that carries a count of balls of one type, plus an optional disguise and
 * powerup, and releases them when it breaks. StaticLoad builds two pools of 1800 cubes, one for
 * gameplay and one for the editor, and marks every cube deleted. LaunchObj takes the first deleted
 * slot the current level accepts and calls Launch, which resets motion and attaches an effect
 * chunk that follows the cube. Update moves, slows and melts the cube, and Explode runs when
 * melting ends or a qualifying DamageHit arrives. The static objList, the last3Yummies timers and
 * the FxInfoPack.staticPack and DamageInfo.staticDamage scratch records are shared by every cube.
 */
using System;
using Rewired;

/// <summary>
/// A breakable ball-like object. Other balls can collide with it, but pigs never eat it.
/// </summary>
public sealed class IceCubeObj : BallObj {
	public bool melting = false;
	/// <summary>
	/// Created by Launch and moved to pos on every Update. ClearYellowBall releases it on re-launch
	/// and on SetDeleted. Draw shows the cube's contents only while it is non-null.
	/// </summary>
	private FxChunksGeneral insideYellowBall = null;

	public float playSpeed = 1;

	/// <summary>
	/// Values of ballType that the code treats specially. The editor accepts ballType from -1 to
	/// 31, so most other values fall into default branches.
	/// </summary>
	protected const int EDITOR_YELLOW_BALL = 0;
	protected const int EDITOR_BARF_BALL = EDITOR_YELLOW_BALL + 1;
	protected const int EDITOR_SPIKE_BALL = EDITOR_BARF_BALL + 1;

	private SpriteAnim ballInsideAnim;

    /// <summary>
    /// The anims array is per instance, while spriteAnimShared is static and is allocated only by
    /// the first constructor. ballScale is also static, so the tablet adjustment sets the same
    /// value for every cube.
    /// </summary>
    public IceCubeObj() {
        anims = new SpriteAnim[ANIMS_MAX];
		if (spriteAnimShared == null) {
			spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		}

		if (MidGame.IsTablet()) {
			ballScale = 3f + Player.tabletExtraScale;
		}

		cellWidth = 32;
        cellHeight = 32;

        worldType = 5;

        breakable = true;

		cancelsBoostOnTouch = false;

        classFlags = 129;

        collFlags = 71;

		suckableBall = true;

		editorSinglePlacement = true;
	}

	/// <summary>
	/// A captured cube held by an owner is drawn and melted relative to ballScale times
	/// capturedScaleMod. Otherwise it uses the plain static ballScale.
	/// </summary>
	public override float GetMyBallScale() {
		if (currentState == STATE_CAPTURED && specialOwnerObj != null) {
			return ballScale * capturedScaleMod;
		}
		return ballScale;
	}

	/// <summary>
	/// Nulling the field after Deleted(true) makes repeat calls do nothing, so both Launch and
	/// SetDeleted can call this freely.
	/// </summary>
	private void ClearYellowBall() {
		if (insideYellowBall != null) {
			insideYellowBall.Deleted(true);
			insideYellowBall = null;
		}
	}

	private void UpdateYellowBall(FxChunksGeneral insideBall) {
		insideBall.pos.set(pos);
	}

	/// <summary>
	/// Resets a pooled cube for reuse. pos must be set before Spawn and SetSafeSpawnPos. kh is set
	/// to pos here and is copied back into pos by HitWallBounce. hitCount is static, so this reset
	/// affects all cubes.
	/// </summary>
	public void Launch(Vec2 spawnPos, float newAngle) {
		pos.set(spawnPos);
		Spawn();
		SetSafeSpawnPos(pos);
        specialAttribute = 28;
		PlayAnim(ANIMS_IDLE, playSpeed);

		kh.set(pos);

		angle = newAngle;
		melting = false;
		hitCount = 0;
		// scale must be set before the effect pack is filled, because the inside chunk's start and
		// end scale are copied from scale.x.
		scale.set(GetMyBallScale());
		stuckInsideSameCount = 0;
		hadPlayerCollision = false;
		hadWallCollision = false;

		vel.set(0);

		meltTracker = 0;

		// Readies every shared yummy timer. A fresh cube therefore lets Explode find timer 0
		// ready.
		for (int i = 0; i < last3Yummies.Length; i++) {
			if (!last3Yummies[i].isReady()) {
				last3Yummies[i].readyUp();
			}
		}

		ClearYellowBall();
		if (insideYellowBall == null) {
			FxInfoPack.staticPack.Clear();
        	FxInfoPack.staticPack.startPos.set(pos);
        	FxInfoPack.staticPack.launchAngleRange = 360;
			// Chooses the inside chunk's animation by ballType. Yellow, -1 and every type above
			// spike use the default index.
			switch (ballType) {
				case EDITOR_SPIKE_BALL:
					FxInfoPack.staticPack.newIdleAnimIndex = 14;
					break;
				case EDITOR_BARF_BALL:
					FxInfoPack.staticPack.newIdleAnimIndex = 15;
					break;
				default:
					FxInfoPack.staticPack.newIdleAnimIndex = 1;
					break;
			}
        	FxInfoPack.staticPack.testOffScreen = false;
        	FxInfoPack.staticPack.newLoopingAnim = false;
        	FxInfoPack.staticPack.randomizeFrame = true;
        	FxInfoPack.staticPack.startScale = scale.x;
        	FxInfoPack.staticPack.endScale = scale.x;
			FxInfoPack.staticPack.lifetime = -1;
			// One chunk is launched with drawOn off. Draw renders the contents itself and uses
			// only this chunk's presence.
			insideYellowBall = FxChunksGeneral.LaunchGroupSpread(1);
        	if (insideYellowBall != null) {
        		insideYellowBall.drawOn = false;
        	}
		}

		// The collision box is 32 half-units each way around spawnPos. SetState comes last and
		// turns collision on.
		hitWidthHalf = 32;
		hitHeightHalf = 32;
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();

		SetState(STATE_IDLE);
	}
	
	/// <summary>
	/// Selects the editor or gameplay pool and leaves objList pointing at it, which the static
	/// counting methods then scan. A slot qualifies only when it is deleted and the level's
	/// GetNewBallObj returns 0 or more. If no slot qualifies, CouldntGetNewObj runs and the result
	/// is null.
	/// </summary>
	public static IceCubeObj LaunchObj(Vec2 spawnPos, float newAngle) {
		if (PigGameBase.editorActive) {
			objList = objListEditor;
		} else {
			objList = objListGame;
		}
		for (int i = 0; i < objList.Length; i++) {
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(objList[i]) >= 0) {
				objList[i].Launch(spawnPos, newAngle);
				return objList[i];
			}
		}
		CouldntGetNewObj();
		return null;
	}
	
	/// <summary>
	/// Level loading always uses the gameplay pool. Launch runs after LoadLevelData and receives
	/// the cube's own pos and angle as they stand after the load.
	/// </summary>
	public static IceCubeObj LaunchObj(System.IO.StringReader scanner, bool verbose) {
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++) {
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(objList[i]) >= 0) {
				objList[i].ballType = EDITOR_YELLOW_BALL;
				objList[i].ballNum = 1;
				objList[i].LoadLevelData(scanner, verbose);
				objList[i].Launch(objList[i].pos, objList[i].angle);
				return objList[i];
			}
		}
		CouldntGetNewObj();
		return null;
	}

	private static SpriteSheet spriteSheet = null;
	private static SpriteAnimShared[] spriteAnimShared = null;
	


	/// <summary>
	/// The sprite sheet and both pools are created on the first call only. Every call marks all
	/// 3600 cubes deleted, which also frees their inside chunks through the SetDeleted override,
	/// and leaves objList on the editor pool.
	/// </summary>
	public static void StaticLoad() {
		if (spriteSheet == null) {
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		}

		if (objListGame == null) {
			//Game
    		objListGame = new IceCubeObj[objMax];
	        for (int i = 0; i < objListGame.Length; i++) {
	            objListGame[i] = new IceCubeObj();
	            objListGame[i].LoadContent();
	        }

			//Editor
    		objListEditor = new IceCubeObj[objMax];
	        for (int i = 0; i < objListEditor.Length; i++) {
	            objListEditor[i] = new IceCubeObj();
	            objListEditor[i].LoadContent();
	        }
		}

		objList = objListGame;
		for (int i = 0; i < objList.Length; i++) {
			objList[i].SetDeleted();
		}
		//Editor
		objList = objListEditor;
		for (int i = 0; i < objList.Length; i++) {
			objList[i].SetDeleted();
		}
	}

	/// <summary>
	/// Size of each pool. The gameplay and editor pools hold this many cubes apiece.
	/// </summary>
	public const int objMax = 1800;
	public static IceCubeObj[] objList;
	private static IceCubeObj[] objListGame;
	private static IceCubeObj[] objListEditor;


	const int ANIMS_IDLE = 0;
	const int ANIMS_YELLOW_BALL = 1;
	const int ANIMS_BARF_BALL = 2;
	const int ANIMS_SPIKE_BALL = 3;
	const int ANIMS_MAX = 4;

	const int STATE_IDLE = 0;
	const int STATE_HIT_HARD = 1;
	const int STATE_BROKEN = 2;
	const int STATE_DELETED = 30;
	
	/// <summary>
	/// Update subtracts meltTracker from the base scale and explodes at meltScaleMin. At ballScale
	/// 3 the tracker must reach 2.3, which at 0.0005 per step unit takes 4600 step units.
	/// </summary>
	private static float meltScaleSpeed = 0.0005f;
	private static float meltScaleMin = 0.7f;

	private static int hitCount = 0;
	const int HIT_MAX = 1;

	private static float spitSpeed = 0.55f;

	/// <summary>
	/// Three timers shared by every cube. Update advances them once per update time, Launch readies
	/// them all, and Explode resets the first ready one.
	/// </summary>
	public static DelayTimer[] last3Yummies = {new DelayTimer(1000), new DelayTimer(1000), new DelayTimer(1000)};

	/// <summary>
	/// Holds the last update time at which the shared timers advanced, so many live cubes still
	/// advance them once per update.
	/// </summary>
	private static long lastUpdate = 0;

	/// <summary>
	/// Per-cube timers in step units that throttle trail chunks while moving and puddle decals
	/// while melting.
	/// </summary>
	private DelayTimer trailChunkTimer = new DelayTimer(50);
	private DelayTimer puddleTimer = new DelayTimer(500);

	private static float spinSpeedStart = 0.1f;

	private static float ballScale = 3f;

	private int ballType = EDITOR_YELLOW_BALL;
	public float meltTracker = 0;

	public override void onPause() {
	}

	/// <summary>
	/// Stores the new animation's shared data back into the static array, so later instances build
	/// from it.
	/// </summary>
	private void InitAnim(int newAnimIndex, bool newLooping, Point startFrame, int frames) {
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	/// <summary>
	/// SpriteAnim takes the cell size when constructed, so cellWidth and cellHeight are switched
	/// before each group. Source points are cell counts times cell size. For example, the idle
	/// frame sits at 10×32, 15×32 = (320, 480), and the yellow ball frame at 26×16, 2×16 = (416,
	/// 32). The origin of 0.5 centers drawing on pos.
	/// </summary>
	public override void LoadContent() {
		int cubeCell = 32;
		cellWidth = cubeCell;
		cellHeight = cubeCell;
		InitAnim(ANIMS_IDLE, true, new Point(10 * cubeCell, 15 * cubeCell), 1);

		//Balls shown inside
		int ballCell = 16;
		int animIndex = ANIMS_YELLOW_BALL;
		cellWidth = ballCell;
		cellHeight = ballCell;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(26 * ballCell, 2 * ballCell), 1, animTimePerFrame);

		animIndex = ANIMS_SPIKE_BALL;
		cellWidth = ballCell;
		cellHeight = ballCell;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(30 * ballCell, 8 * ballCell), 1, animTimePerFrame);

		animIndex = ANIMS_BARF_BALL;
		cellWidth = ballCell;
		cellHeight = ballCell;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(31 * ballCell, 8 * ballCell), 1, animTimePerFrame);

		Scale(GetMyBallScale());
		ballInsideAnim = PlayAnimExternal(ANIMS_YELLOW_BALL, playSpeed);
		PlayAnim(ANIMS_IDLE, playSpeed);
		origin.set(0.5f);
	}

	public override bool EatenByPig(Player newEaterPlayer) {
		return false;
	}

	/// <summary>
	/// Scans objList from currIndex inclusive and returns the index of the first live cube on the
	/// current level that holds yellow or barf balls, or -1. A caller can resume the scan from the
	/// result plus one.
	/// </summary>
	public static int GetFirstBalls(int currIndex) {
		for (int i = currIndex; i < objList.Length; i++) {
			if (objList[i] != null && !objList[i].Deleted() && objList[i].currentLevel == MidGame.CurrentLevel()) {
				if (objList[i].ballType == EDITOR_YELLOW_BALL || objList[i].ballType == EDITOR_BARF_BALL) {
					return i;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Only yellow and barf types count. For example, ballType 1 with ballNum 3 gives 3, while the
	/// spike type gives 0 whatever ballNum is.
	/// </summary>
	public override int GetBallCount() {
		int count = 0;
		if (ballType == EDITOR_YELLOW_BALL || ballType == EDITOR_BARF_BALL) {
			count += ballNum;
		}
		return count;
	}

	/// <summary>
	/// Sums GetBallCountForArrow over live cubes on the current level in whichever pool objList
	/// points to.
	/// </summary>
	public static int ActiveYellowBallCount() {
		int count = 0;
		for (int i = 0; i < objList.Length; i++) {
			if (objList[i] != null && !objList[i].Deleted() && objList[i].currentLevel == MidGame.CurrentLevel()) {
				count += objList[i].GetBallCountForArrow();
			}
		}
		return count;
	}

	/// <summary>
	/// Uses the same filter as GetFirstBalls but sums ballNum, so three yellow cubes of 2 balls
	/// each give 6.
	/// </summary>
	public static int ActiveBallCount() {
		int count = 0;
		for (int i = 0; i < objList.Length; i++) {
			if (objList[i] != null && !objList[i].Deleted() && objList[i].currentLevel == MidGame.CurrentLevel()) {
				if (objList[i].ballType == EDITOR_YELLOW_BALL || objList[i].ballType == EDITOR_BARF_BALL) {
					count += objList[i].ballNum;
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Every state change restores suction strength, turns collision back on and forgets the last
	/// spitter before the base handles the state.
	/// </summary>
	public override void SetState(int newState) {
		suctionBallMag = 0.2f;
		CollOn(true);
		lastSpitterObj = null;
		base.SetState(newState);
	}

	public void OtherPillbugHit(PillBugBase otherPillbug) {
	}

	public bool PillbugTest(PillBugBase otherPillbug) {
		if (CollOn()) {
			return true;
		}
		return false;
	}

	public override void BallHit(BallObj otherBallObj) {
	}

	/// <summary>
	/// Treats both balls as circles whose radius is hitWidthHalf. The changes to the other ball are
	/// applied only when it accepts them, and BallHit is called on each side only when that side
	/// accepts.
	/// </summary>
	public void BallTest(BallObj otherBallObj) {
		if (CollOn()
			&& otherBallObj.CollOn()
			&& CollHelp.CircleCircleHit(pos, hitWidthHalf, otherBallObj.pos, otherBallObj.hitWidthHalf, true)
			) {
			bool doMaster = AcceptsCollisionChanges(otherBallObj);
			bool doOther = otherBallObj.AcceptsCollisionChanges(this);

			scrapVec1.set(otherBallObj.pos);
			scrapVec2.set(otherBallObj.vel);

			if (doOther) {
				// Moves the other ball to the contact point, then one normal step, then the normal
				// scaled by its own radius, pushing it clear of this cube.
				otherBallObj.pos.set(CollHelp.resultCollHit.pos);
				otherBallObj.pos.add(CollHelp.resultCollHit.normal);
			}
			pushVec.set(CollHelp.resultCollHit.normal);
			pushVec.multiply(otherBallObj.hitWidthHalf);
			if (doOther) {
				otherBallObj.pos.add(pushVec);
			}

			// The other ball's new velocity is its own times (0.7 - 1) plus this cube's times 0.7.
			// For example, other (1,0) and this (0,0) give (-0.3, 0).
			float bForce = 0.7f;
			scrapVec1.set(vel);
			scrapVec1.multiply(bForce);
			scrapVec2.set(otherBallObj.vel);
			scrapVec2.multiply(bForce);

			if (doOther) {
				otherBallObj.vel.multiply(bForce - 1);
				otherBallObj.vel.add(scrapVec1);
			}

			// Adds a kick along the line from this cube to the other ball, plus 0.7 of the other
			// ball's earlier velocity. It is scaled by a random 0.3 to 0.6 and turned by a random
			// angle between -π/4 and 0. Coincident centres skip the kick, since a zero vector
			// cannot be normalized.
			scrapVec1.set(otherBallObj.pos);
			scrapVec1.subtract(pos);
			if (!scrapVec1.isZero()) {
				scrapVec1.normalize();
				scrapVec1.add(scrapVec2);

				scrapVec1.multiply(ballThrowSpeedAdd * (float)CalnoLioBase.Rand.NextDouble() + ballThrowSpeedBase);
				MathHelp.RotateVector(scrapVec1, -(0.25f - 0.25f * (float)CalnoLioBase.Rand.NextDouble())*(float)Math.PI);

				if (doOther) {
					otherBallObj.vel.add(scrapVec1);

					otherBallObj.SetStateHitHard();
				}
			}

			if (doMaster) {
				BallHit(otherBallObj);
			}
			if (doOther) {
				otherBallObj.BallHit(this);
			}
		}
	}
    /// <summary>
    /// Damage of zero or less, or damage from an instigator of classType 82, is refused with false.
    /// Otherwise flag 8 starts melting, which only Launch clears, and flag 33 breaks the cube at
    /// once. Accepted damage returns true even when neither flag is present.
    /// </summary>
    public override bool DamageHit(DamageInfo damageInfo) {
    	if (damageInfo.damageAmount > 0) {
			if (damageInfo.instigator == null || damageInfo.instigator.classType != 82) {

				if (damageInfo.HasDamage(8) && !melting) {
					melting = true;
				}

				if (damageInfo.HasDamage(33)) {
					Explode();
				}

    			return true;
    		}
    	}

    	return false;
	}
	
	/// <summary>
	/// Frees the inside chunk whenever the cube is deleted, including by Explode and StaticLoad.
	/// </summary>
	public override void SetDeleted() {
		base.SetDeleted();
		ClearYellowBall();
	}

	/// <summary>
	/// The deleted check makes a second call return false, so a cube that melts and is hit in the
	/// same frame breaks only once. Particles are skipped at the least setting, otherwise 12 or 4
	/// chunks are launched. The flash always plays.
	/// </summary>
	private bool Explode() {
		if (!deleted) {
			SetDeleted();

			PlaySoundRand(MidGame.GLASS_BREAK1_SOUND, 4);

			if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST) {
				//Pop
		        FxInfoPack.staticPack.Clear();
		        FxInfoPack.staticPack.startPos.set(pos);
		        FxInfoPack.staticPack.speedAdd = 0.4f;
		        FxInfoPack.staticPack.speedMin = 0.05f;
		        FxInfoPack.staticPack.decelSpeed = 0.0005f;
		        FxInfoPack.staticPack.decelSpeedSpin = 0.0001f;
		        FxInfoPack.staticPack.launchAngleRange = 360;
		        FxInfoPack.staticPack.newLoopingAnim = false;
		        FxInfoPack.staticPack.randomizeFrame = true;
		        FxInfoPack.staticPack.startScale = scale.x;
		        FxInfoPack.staticPack.spinSpeedAdd = 0.15f;
		        FxInfoPack.staticPack.spinSpeedMin = 0.02f;
		        FxInfoPack.staticPack.endScale = scale.x;
		        FxInfoPack.staticPack.lifetime = 2500;
		        FxInfoPack.staticPack.newIdleAnimIndex = 48;
		        if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME) {
			        FxChunksGeneral.LaunchGroupSpread(12);
		    	}
		    	else {
		    		FxChunksGeneral.LaunchGroupSpread(4);
		    	}
			}

	        MakeFlash(4);

			// Releases ballNum balls of ballType, so a type of -1 or a count of zero releases
			// none.
			if (ballType > -1 && ballNum > 0) {
				WallSpaceBigBlock.SpawnOtherBalls(pos, 0, (Vec2)null, true, -1, this, ballNum, ballType);

				if (ballType == EDITOR_YELLOW_BALL || ballType == EDITOR_BARF_BALL) {
					//Look for free yummie
					int foundFreeYummie = 0;
					// foundFreeYummie ends up one more than the index of the first ready timer, or
					// 3 when none is ready. For example, a busy timer 0 and a ready timer 1 give 2
					// and reset timer 1.
					for (int i = 0; i < last3Yummies.Length; i++) {
						if (last3Yummies[i].isReady()) {
							last3Yummies[i].reset();
							foundFreeYummie++;
							break;
						}
						foundFreeYummie++;
					}
					if (MidGame.staticMidGame.SinglePlayerNotEditor()) {
						EventsManager.TriggerStatEvent(EventName.FreeYummies1Sec, foundFreeYummie);
					}
				}
			}

			// The disguise and powerup launch velocity is taken from the current contents of
			// scrapVec1.
			if (disguiseType >= 0) {
				DisguisePowerupObj pObj = DisguisePowerupObj.LaunchObj(pos.x, pos.y, scrapVec1.x, scrapVec1.y, false, disguiseType, false, null);
			}

			if (powerupType >= 0) {
				PowerupBase pObj = PowerupBase.LaunchObj(pos.x, pos.y, 0, scrapVec1.x, scrapVec1.y, false, powerupType, null);
			}

			return true;
		}
		return false;
	}

	/// <summary>
	/// Full bounce handling runs only for the first wall hit since the last Update, and later hits
	/// in the same update just copy kh back into pos. A cube that starts inside a wall gets one
	/// reflected retry, and after that its pos is reset from kh and it gets its old velocity back.
	/// A normal hit shifts pos by collHit.pos minus lineEndPos, reflects vel and steps one normal
	/// out.
	/// </summary>
	public override void HitWallBounce(CollHit collHit) {
		if (!hadWallCollision) {
            if (collHit.startInside) {
                if (stuckInsideSameCount == 0 && !hadPlayerCollision) {
                    stuckInsideSameCount++;
                    pos.set(kh);
                    MathHelp.ReflectVector(vel, collHit.normal, vel, collHit.bounceBallFactor, collHit.frictionBall);
                } else {
                    pos.set(kh);
                    vel.set(oldVel);
                }
            } else {
                pushVec.set(collHit.pos);
                pushVec.subtract(lineEndPos);

                pos.add(pushVec);
                MathHelp.ReflectVector(vel, collHit.normal, vel, collHit.bounceBallFactor, collHit.frictionBall);
                pos.add(collHit.normal);
            }
        } else {
            pos.set(kh);
        }
        
        UpdateCollExtents();

        hadWallCollision = true;

		// A wall object of classType 2 deals 1 point of damage type 1 to the cube through the
		// shared DamageInfo.staticDamage.
		if (collHit.gameObj != null) {
			PigGameObj hitObj = (PigGameObj)collHit.gameObj;
			if (hitObj.classType == 2) {
	    		DamageInfo.staticDamage.Clear();
	    		DamageInfo.staticDamage.damager = hitObj;
				DamageInfo.staticDamage.instigator = hitObj;
				DamageInfo.staticDamage.attackDir.set(normalVec);
				DamageInfo.staticDamage.damageAmount = 1;
				DamageInfo.staticDamage.damageType = 1;
				DamageHit(DamageInfo.staticDamage);
			}
		}
	}

	Vec2 normalVec = new Vec2();
	Vec2 targetPos = new Vec2();

	float wallHitSpeedBounce = 0.55f;

	private int ballNum = 1;
	float ballThrowSpeedBase = 0.3f;
	float ballThrowSpeedAdd = 0.3f;

	float decelMag = 0.0001f;
	float decelSlowMag = 0.00015f;
	float spinSpeed = 0.1f;

	/// <summary>
	/// Info button indices for the four editor fields. They must match the slots
	/// InfoBoxPopulateExtra fills after the base buttons.
	/// </summary>
	public const int EDITOR_BALL_TYPE = 8;
	public const int EDITOR_BALL_NUM = 9;
	public const int EDITOR_DISGUISE = 10;
	public const int EDITOR_POWERUP = 11;
	

	/// <summary>
	/// -1 means none. Explode launches an item only for 0 or more, and the draw methods check for
	/// values above -1.
	/// </summary>
	int disguiseType = -1;
	int powerupType = -1;
    /// <summary>
    /// step is the frame step scaled by lm. Motion, melting and effects run only while level
    /// gameplay is running, but the inside chunk follows pos and base.Update runs every frame.
    /// </summary>
    public override void Update(FrameTime frameTime) {
        float step = frameTime.GetStep()*lm;

		if (MidGame.staticMidGame.LevelGameplayRunning()) {

			currentStateTime += step;
			currSpeed = 0;

			if (lastUpdate != frameTime.getCurrentUpdateTime()) {
				lastUpdate = frameTime.getCurrentUpdateTime();
				for (int i = 0; i < last3Yummies.Length; i++) {
					last3Yummies[i].update(step);
				}
			}

			// The early return after Explode skips the rest of this Update, including base.Update,
			// for the now deleted cube.
			if (melting) {
				meltTracker += step * meltScaleSpeed;
				Scale(GetMyBallScale() - meltTracker);
				if (scale.x <= meltScaleMin) {
					Scale(meltScaleMin);
					Explode();
					return;
				}

				//Particles
				puddleTimer.update(step);
				// Puddle decals appear every 500 step units, and only at the highest particle
				// setting.
				if (puddleTimer.isReady()) {
					puddleTimer.reset();

					if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME) {
				        FxInfoPack.staticPack.Clear();
				        FxInfoPack.staticPack.startPos.set(pos);
				        FxInfoPack.staticPack.newIdleAnimIndex = 17;
				        FxInfoPack.staticPack.fxType = 6;
				        FxInfoPack.staticPack.newAlpha = 0.5f;
				        FxInfoPack.staticPack.startScale = 0.9f * scale.x;
				        FxInfoPack.staticPack.endScale = 1.1f * scale.x;
				        FxInfoPack.staticPack.lifetime = 1500;
				        FxDecalsGeneral.LaunchNew();
				    }
				}
			}

			currSpeed = vel.length();

	        currentStateTime += step;

			// kh and oldVel record the state that HitWallBounce restores. They are refreshed only
			// while the cube is not stuck, and kh is refreshed only on a frame without a wall hit.
			// Clearing both hit flags before moving lets this frame's collisions set them again.
			if (!hadWallCollision) {
	            stuckInsideSameCount = 0;
	        }
	        if (stuckInsideSameCount == 0) {
	            if (!hadWallCollision) {
	                kh.set(pos);
	            }
	            oldVel.set(vel);
	        }
	        hadWallCollision = false;
	        hadPlayerCollision = false;
			
			pos.add(step * vel.x, step * vel.y);

			// Trail decals need a speed above 0.01 and kl equal to 0. The timer advances only
			// while both hold.
			if (currSpeed > 0.01f && kl == 0) {
				//Trail
				trailChunkTimer.update(step);
				if (trailChunkTimer.isReady()) {
					trailChunkTimer.reset();
					
					if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST) {
				        FxInfoPack.staticPack.Clear();
				        FxInfoPack.staticPack.startPos.set(pos);
				        FxInfoPack.staticPack.speedAdd = 0.01f;
				        FxInfoPack.staticPack.speedMin = 0.005f;
				        FxInfoPack.staticPack.newIdleAnimIndex = 16;
				        FxInfoPack.staticPack.fxType = 6;
				        FxInfoPack.staticPack.newAlpha = 0.35f;
				        FxInfoPack.staticPack.startScale = scale.x;
				        FxInfoPack.staticPack.endScale = 0.5f * scale.x;
				        FxInfoPack.staticPack.lifetime = 400;
				        FxDecalsGeneral.LaunchNew();
				    }
				}
			}

			WatchBounds();

			// Above flySpeed the speed is decelerated, clamped to bigSpitSpeed, and reapplied
			// along the same direction. The hit-hard state uses decelSlowMag and falls back to
			// idle once the speed reaches flySpeed. Other states get no deceleration here.
			switch (currentState) {
				case STATE_IDLE:
					if (currSpeed > flySpeed) {
						currSpeed = MathHelp.Decel(currSpeed, step, decelMag);
	                    if (currSpeed > bigSpitSpeed) {
	                        currSpeed = bigSpitSpeed;
	                    }
						vel.normalize();
						vel.multiply(currSpeed);
					}

					WatchBounds();
					break;

				case STATE_HIT_HARD:
					if (currSpeed > flySpeed) {
						currSpeed = MathHelp.Decel(currSpeed, step, decelSlowMag);
	                    if (currSpeed > bigSpitSpeed) {
	                        currSpeed = bigSpitSpeed;
	                    }
						vel.normalize();
						vel.multiply(currSpeed);
						if (currSpeed <= flySpeed) {
							SetState(STATE_IDLE);
						}
					}

					WatchBounds();
					break;
			}

			// Rebuilds the collision box around the moved position, using the same half extents as
			// Launch.
			collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
				
			UpdateCollExtents();
		}

		if (insideYellowBall != null) {
			UpdateYellowBall(insideYellowBall);
		}

        base.Update(frameTime);
    }

	/// <summary>
	/// Editor view draws icons for the contents. For a disguise or powerup it also draws the cube's
	/// idle animation with its flash value.
	/// </summary>
	public override void EditorDraw() {
		if (ballType > -1) {
			BallSpawner.DrawOutside(ballType, pos, 0);
		}

		if (disguiseType > -1) {
			DrawSpriteAnimationCamera(ANIMS_IDLE, currentAnimFlash);
			DisguiseSpawner.DrawOutside(disguiseType, pos, 0, false);
		}

		if (powerupType > -1) {
			DrawSpriteAnimationCamera(ANIMS_IDLE, currentAnimFlash);
			PowerupSpawner.DrawOutside(powerupType, pos, 0);
		}

		base.EditorDraw();
	}

	/// <summary>
	/// A captured cube with an owner draws only when specialOwnerDraw is set. Otherwise the cube
	/// always draws. The contents are drawn before the cube sprite so the cube appears over them,
	/// followed by a debug circle of the hit radius.
	/// </summary>
	public override void Draw() {
		if (currentState == STATE_CAPTURED && specialOwnerObj != null) {
			if (specialOwnerDraw) {
				if (insideYellowBall != null) {

					if (ballType > -1) {
						BallSpawner.DrawOutside(ballType, pos, 0);
					}

					if (disguiseType > -1) {
						DrawSpriteAnimationCamera(ANIMS_IDLE, currentAnimFlash);
						DisguiseSpawner.DrawOutside(disguiseType, pos, 0, false);
					}

					if (powerupType > -1) {
						DrawSpriteAnimationCamera(ANIMS_IDLE, currentAnimFlash);
						PowerupSpawner.DrawOutside(powerupType, pos, 0);
					}
				}
			    currentAnim.ClampFrameNum();
			    DrawSpriteAnimCamera(currentAnim, 0, cellWidth, cellHeight);
				PigGameBase.debugDraw.DrawCircle(pos,hitWidthHalf, 1, 1, 1);
			}
		}
		else {
			if (insideYellowBall != null) {

				if (ballType > -1) {
					BallSpawner.DrawOutside(ballType, pos, 0);
				}

				if (disguiseType > -1) {
					DrawSpriteAnimationCamera(ANIMS_IDLE, currentAnimFlash);
					DisguiseSpawner.DrawOutside(disguiseType, pos, 0, false);
				}

				if (powerupType > -1) {
					DrawSpriteAnimationCamera(ANIMS_IDLE, currentAnimFlash);
					PowerupSpawner.DrawOutside(powerupType, pos, 0);
				}
			}
		    currentAnim.ClampFrameNum();
		    DrawSpriteAnimCamera(currentAnim, 0, cellWidth, cellHeight);
			PigGameBase.debugDraw.DrawCircle(pos,hitWidthHalf, 1, 1, 1);
		}
	}

	/// <summary>
	/// The order of these names is the save order, the load order and the editor button order.
	/// </summary>
	static string[] editorNames = {
		"Ball Type",
		"Ball Num",
		"Disguise",
		"Powerup",
	};

	/// <summary>
	/// Writes the base data, then ball type, ball count, disguise and powerup, each preceded by its
	/// name when verbose. LoadLevelData reads them back in this order.
	/// </summary>
	public override string SaveEditorData(string saveStr, bool verbose) {
		int saveIndex = 0;

		saveStr = base.SaveEditorData(saveStr, verbose);

		saveStr = SaveVerbose(saveStr, editorNames[saveIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, ballType);
        saveIndex++;

		saveStr = SaveVerbose(saveStr, editorNames[saveIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, ballNum);
        saveIndex++;

        saveStr = SaveVerbose(saveStr, editorNames[saveIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, disguiseType);
        saveIndex++;

        saveStr = SaveVerbose(saveStr, editorNames[saveIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, powerupType);
        saveIndex++;
  
		return saveStr;
	}

	public override void LoadLevelData(System.IO.StringReader scanner, bool verbose) {
		base.LoadLevelData(scanner, verbose);

		LoadVerbose(scanner, verbose);
        ballType = LoadInt(scanner);
        LoadVerbose(scanner, verbose);
        ballNum = LoadInt(scanner);

        // Older files end after ballNum, so disguiseType and powerupType keep whatever values the
        // cube already holds.
        if (EditorLevelObj.fileVersionNum_ActiveLoad >= 46) { //Disguise and powerup added
	        LoadVerbose(scanner, verbose);
	        disguiseType = LoadInt(scanner);
	        LoadVerbose(scanner, verbose);
	        powerupType = LoadInt(scanner);
	    }
	}

	/// <summary>
	/// Appends four integer buttons from infoIndex onward, labelled from editorNames, and leaves
	/// infoIndex past them.
	/// </summary>
	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu) {
		int saveIndex = 0;
		infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex],pmenu,editorNames[saveIndex], infoIndex);
        saveIndex++;
		infoIndex++;

		infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex],pmenu,editorNames[saveIndex], infoIndex);
        saveIndex++;
		infoIndex++;

		infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex],pmenu,editorNames[saveIndex], infoIndex);
        saveIndex++;
		infoIndex++;

		infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex],pmenu,editorNames[saveIndex], infoIndex);
        saveIndex++;
		infoIndex++;

		return infoButtons;
	}

	/// <summary>
	/// Appends the readable name of the value passed as ballNum to the label of the button at the
	/// given index. InfoBoxUpdateExtra passes ballType there.
	/// </summary>
	void SetupDetails(EditorButtonBase[] infoButtons, int ballNum, int _BALL_TYPE) {
		EditorButtonInput infoButtonInput = (EditorButtonInput)infoButtons[_BALL_TYPE];

		string ballName = BallSpawner.GetBallString(ballNum);

		infoButtonInput.AddToButtonName(" " + ballName);
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons) {
		SetupDetails(infoButtons, ballType, EDITOR_BALL_TYPE);
		UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_BALL_TYPE], ballType);
		UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_BALL_NUM], ballNum);
		UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_DISGUISE], disguiseType);
		UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_POWERUP], powerupType);
	}
	
	/// <summary>
	/// Values out of range are clamped and updateInfoButton is set. For example, entering 40 as the
	/// ball type stores 31, and -5 stores -1. ballNum is not clamped, and a count of zero or less
	/// makes Explode release no balls.
	/// </summary>
	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj) {
		switch (functionNumber) {
			case EDITOR_BALL_NUM:
				ballNum = inputButton.GetInt();
				break;
			case EDITOR_BALL_TYPE:
				int ballTypeMax = 31;
				int tempBallType = inputButton.GetInt();
				if (tempBallType < -1) {
					tempBallType = -1;
					updateInfoButton = true;
				}
				else if (tempBallType > ballTypeMax) {
					tempBallType = ballTypeMax;
					updateInfoButton = true;
				}
				ballType = tempBallType;
				break;
			case EDITOR_DISGUISE:
				int disguiseMax = 37;
				int tempDisguiseType = inputButton.GetInt();
				if (tempDisguiseType < -1) {
					tempDisguiseType = -1;
					updateInfoButton = true;
				}
				else if (tempDisguiseType > disguiseMax) {
					tempDisguiseType = disguiseMax;
					updateInfoButton = true;
				}
				disguiseType = tempDisguiseType;
				break;
			case EDITOR_POWERUP:
				int powerupMax = 6;
				int tempPowerupType = inputButton.GetInt();
				if (tempPowerupType < -1) {
					tempPowerupType = -1;
					updateInfoButton = true;
				}
				else if (tempPowerupType > powerupMax) {
					tempPowerupType = powerupMax;
					updateInfoButton = true;
				}
				powerupType = tempPowerupType;
				break;
		}
	}

	/// <summary>
	/// src must be an IceCubeObj, because the cast throws otherwise. Only the four editor fields
	/// are copied beyond the base data.
	/// </summary>
	public override void Copy(PigGameObj src) {
		base.Copy(src);

		IceCubeObj ssrc = (IceCubeObj)src;


		ballType = ssrc.ballType;
		ballNum = ssrc.ballNum;
		disguiseType = ssrc.disguiseType;	
		powerupType = ssrc.powerupType;	
	}
}
