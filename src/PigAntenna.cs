
/// <summary>
/// Follows its owner player at a fixed distance, grows in over a short START phase, and each Update
/// pulls nearby balls toward the player while breaking level objects that hold balls. Update calls
/// AttractBalls every frame; it steers certain balls to the player's head, converts others into
/// tennis balls, then calls FreeBalls. FreeBalls runs only when breakTimer is ready, and breakTimer
/// advances only in STATE_ACTIVE, so breaking begins after growth finishes. Object checks and
/// damage go through the static helpers BlockIsBaseAcceptable, BlockIsPillBugAcceptable and
/// BreakBlock, which other callers can also use with their own timer. All damage passes through the
/// shared DamageInfo.staticDamage packet, cleared before each use.
/// </summary>
public sealed class PigAntenna : PigPart
{
	private DelayTimer damageTimerWait = new DelayTimer(1000.0f);

	private static float suctionBallMag = 0.01f;

	/// <summary>
	/// Added to angle each Update scaled by timestep.
	/// </summary>
	private float rotateSpeed = 0.01f;

	private float pieceAngle;

	private float shieldScale = 2f;

	public const int STATE_START = 0;

	public const int STATE_ACTIVE = 1;

	public const int STATE_DYING = 2;

	public const int STATE_DEAD = 3;

	private int flashCount = 1;

	private DelayTimer flashCountChangeTimer = new DelayTimer(30.0f);

	/// <summary>
	/// Fraction of the remaining distance covered per Update; with a standard lerp, starting at 0
	/// with target 100 the antenna moves to 5.
	/// </summary>
	private float lerpTarget = 0.05f;

	/// <summary>
	/// Distance kept behind the owner, measured opposite the owner's facing.
	/// </summary>
	private float lockDist = 100f;

	private Vec2 targetPos = new Vec2(0f);

	/// <summary>
	/// Gates FreeBalls; it is updated only while the antenna is ACTIVE.
	/// </summary>
	private DelayTimer breakTimer = new DelayTimer(500.0f);

	/// <summary>
	/// Advanced every Update in any state, so a caller can use it to throttle
	/// LaunchAttractParticles.
	/// </summary>
	public DelayTimer attractFxTimer = new DelayTimer(50.0f);

	/// <summary>
	/// Only records the new state and restarts its clock; there are no entry or exit actions.
	/// </summary>
	public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime = 0f;
	}

	public void ResetAntenna(LevelObj newLevel)
	{
		currentLevel = newLevel;
		// Scale 0 lets STATE_START grow the antenna from nothing.
		Scale(0f);
		flashCount = 1;
		SetState(STATE_START);
	}

	public bool AntennaIsDead()
	{
		return false;
	}

	public override void LoadContent()
	{
		base.LoadContent();
		int cellHeight = 32;
		int cellWidth = 32;
		idleAnimIndex = 48;
		// One-frame idle animation taken from cell (6, 16) of the sheet.
		InitAnim(idleAnimIndex, newLooping: true, cellWidth, cellHeight, new Point(6, 16), 1);
		respondsToBarf = false;
	}

	public static void LaunchAttractParticles(PigGameObj targetObj, PigGameObj launchObj, DelayTimer passedTimer, bool attract, float lAngle)
	{
		// The timer is reset only when particles actually launch, so calls made faster than its
		// delay produce nothing.
		if (!passedTimer.isReady())
		{
			return;
		}
		passedTimer.reset();
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(launchObj.pos);
		if (attract)
		{
			FxInfoPack.staticPack.newIdleAnimIndex = FxAttractParticles.ANIMS_SPARK_IDLE;
		}
		else
		{
			FxInfoPack.staticPack.newIdleAnimIndex = FxAttractParticles.ANIMS_PUSH_WAVE;
		}
		FxInfoPack.staticPack.newLoopingAnim = false;
		// Random start scale between 4 and 6, shrinking to 1.5 over a random lifetime between 100
		// and 400.
		FxInfoPack.staticPack.startScale = (float)CalnoLioBase.Rand.NextDouble() * 2f + 4f;
		FxInfoPack.staticPack.endScale = 1.5f;
		FxInfoPack.staticPack.speedAdd = 0.2f;
		FxInfoPack.staticPack.speedMin = 0.05f;
		FxInfoPack.staticPack.accAdd = 0f;
		FxInfoPack.staticPack.accMin = 0.005f;
		FxInfoPack.staticPack.velLaunchAngle = lAngle;
		FxInfoPack.staticPack.launchAngle = lAngle;
		FxInfoPack.staticPack.lifetime = (float)CalnoLioBase.Rand.NextDouble() * 300f + 100f;
		// Particles are owned by targetObj while launched from launchObj's position.
		FxInfoPack.staticPack.newOwner = targetObj;
		FxAttractParticles.Launch();
	}

	private void AttractBalls()
	{
		// The antenna's own breakTimer decides when FreeBalls may break objects.
		AttractBalls(ownerPlayer, breakTimer);
	}

	public static void AttractBalls(Player playerTargetObj, DelayTimer passedTimer)
	{
		LevelObj levelObj = MidGame.CurrentLevel();
		// With no balls in the level this returns before FreeBalls, so nothing is broken either.
		if (levelObj.ballListCurr <= 0)
		{
			return;
		}
		for (int i = 0; i < levelObj.ballListCurr; i++)
		{
			BallObj ballObj = levelObj.ballList[i];
			// Only live, collidable balls on the player's level are affected.
			if (ballObj != null && ballObj.CollOn() && ballObj.currentLevel == playerTargetObj.currentLevel && !ballObj.Deleted())
			{
				if (ballObj.classType == 800)
				{
					ballObj.StartJumpToTarget(playerTargetObj.pigHead);
					// Balls already within 64 units of the head are also flagged to warp to the
					// player.
					if (ballObj.pos.distance(playerTargetObj.pigHead.pos) < 64f)
					{
						ballObj.warpPlayer = playerTargetObj;
					}
				}
				else if (ballObj.classType == 827)
				{
					// Replaces the ball with a tennis ball at the same position and velocity;
					// LaunchObj can return null, in which case this ball is left as it is.
					TennisBall tennisBall = TennisBall.LaunchObj(ballObj.pos.x, ballObj.pos.y, 0f, ballObj.vel.x, ballObj.vel.y, spit: false, 0, null);
					if (tennisBall != null)
					{
						tennisBall.SpikeYummyStartConverted(ballObj);
						tennisBall.StartJumpToTarget(playerTargetObj.pigHead);
						if (tennisBall.pos.distance(playerTargetObj.pigHead.pos) < 64f)
						{
							tennisBall.warpPlayer = playerTargetObj;
						}
					}
				}
			}
		}
		// Runs after every ball has been processed, under the caller's timer.
		FreeBalls(playerTargetObj, levelObj, passedTimer);
	}

	public static void FreeBalls(Player playerTargetObj, LevelObj passedLevel, DelayTimer passedTimer)
	{
		// brokenCount counts objects broken. The test is brokenCount > brokenLimit, so up to 5 objects
		// break per ready tick (brokenLimit = 4) before the timer resets.
		int brokenCount = 0;
		int brokenLimit = 4;
		// When the timer is not ready, nothing breaks this call.
		if (!passedTimer.isReady())
		{
			return;
		}
		// Each pool is scanned in a fixed order and the limit is checked after every slot, so
		// earlier categories get priority; if fewer than five objects break, the timer stays ready
		// and the next call scans again.
		for (int i = 0; i < WallSpaceBreakBlock.objList.Length; i++)
		{
			if (BlockIsBaseAcceptable(playerTargetObj, passedLevel, WallSpaceBreakBlock.objList[i]))
			{
				BreakBlock(playerTargetObj, WallSpaceBreakBlock.objList[i]);
				brokenCount++;
			}
			if (brokenCount > brokenLimit)
			{
				passedTimer.reset();
				return;
			}
		}
		for (int j = 0; j < WallLuckyCatBreak.objList.Length; j++)
		{
			if (BlockIsBaseAcceptable(playerTargetObj, passedLevel, WallLuckyCatBreak.objList[j]))
			{
				BreakBlock(playerTargetObj, WallLuckyCatBreak.objList[j]);
				brokenCount++;
			}
			if (brokenCount > brokenLimit)
			{
				passedTimer.reset();
				return;
			}
		}
		for (int k = 0; k < WallSteinBlock.objList.Length; k++)
		{
			if (BlockIsBaseAcceptable(playerTargetObj, passedLevel, WallSteinBlock.objList[k]))
			{
				BreakBlock(playerTargetObj, WallSteinBlock.objList[k]);
				brokenCount++;
			}
			if (brokenCount > brokenLimit)
			{
				passedTimer.reset();
				return;
			}
		}
		for (int l = 0; l < WallSpaceBigBlock.objList.Length; l++)
		{
			if (BlockIsBaseAcceptable(playerTargetObj, passedLevel, WallSpaceBigBlock.objList[l]))
			{
				BreakBlock(playerTargetObj, WallSpaceBigBlock.objList[l]);
				brokenCount++;
			}
			if (brokenCount > brokenLimit)
			{
				passedTimer.reset();
				return;
			}
		}
		for (int m = 0; m < MobPinataObj.objList.Length; m++)
		{
			if (BlockIsBaseAcceptable(playerTargetObj, passedLevel, MobPinataObj.objList[m]))
			{
				BreakBlock(playerTargetObj, MobPinataObj.objList[m]);
				brokenCount++;
			}
			if (brokenCount > brokenLimit)
			{
				passedTimer.reset();
				return;
			}
		}
		for (int n = 0; n < IceCubeObj.objList.Length; n++)
		{
			if (BlockIsBaseAcceptable(playerTargetObj, passedLevel, IceCubeObj.objList[n]))
			{
				BreakBlock(playerTargetObj, IceCubeObj.objList[n]);
				brokenCount++;
			}
			if (brokenCount > brokenLimit)
			{
				passedTimer.reset();
				return;
			}
		}
		// Pill bugs also pass BlockIsPillBugAcceptable, leaving stunned, airborne or floating ones
		// alone.
		for (int i = 0; i < PillBugVacuum.objList.Length; i++)
		{
			if (BlockIsBaseAcceptable(playerTargetObj, passedLevel, PillBugVacuum.objList[i]) && BlockIsPillBugAcceptable(PillBugVacuum.objList[i]))
			{
				BreakBlock(playerTargetObj, PillBugVacuum.objList[i]);
				brokenCount++;
			}
			if (brokenCount > brokenLimit)
			{
				passedTimer.reset();
				return;
			}
		}
		for (int i = 0; i < PillBugOnFoot.objList.Length; i++)
		{
			if (BlockIsBaseAcceptable(playerTargetObj, passedLevel, PillBugOnFoot.objList[i]) && BlockIsPillBugAcceptable(PillBugOnFoot.objList[i]))
			{
				BreakBlock(playerTargetObj, PillBugOnFoot.objList[i]);
				brokenCount++;
			}
			if (brokenCount > brokenLimit)
			{
				passedTimer.reset();
				return;
			}
		}
		for (int i = 0; i < PillBugGlutton.objList.Length; i++)
		{
			if (BlockIsBaseAcceptable(playerTargetObj, passedLevel, PillBugGlutton.objList[i]) && BlockIsPillBugAcceptable(PillBugGlutton.objList[i]))
			{
				BreakBlock(playerTargetObj, PillBugGlutton.objList[i]);
				brokenCount++;
			}
			if (brokenCount > brokenLimit)
			{
				passedTimer.reset();
				return;
			}
		}
		for (int i = 0; i < BowlingBall.objList.Length; i++)
		{
			// Bowling balls are damaged directly, with the player recorded as both instigator and
			// damager.
			if (BlockIsBaseAcceptable(playerTargetObj, passedLevel, BowlingBall.objList[i]))
			{
				DamageInfo.staticDamage.Clear();
				DamageInfo.staticDamage.instigator = playerTargetObj;
				DamageInfo.staticDamage.damager = playerTargetObj;
				DamageInfo.staticDamage.attackDir.set(0f);
				DamageInfo.staticDamage.damageAmount = 1;
				DamageInfo.staticDamage.damageType = 32;
				BowlingBall.objList[i].DamageHit(DamageInfo.staticDamage);
				brokenCount++;
			}
			if (brokenCount > brokenLimit)
			{
				passedTimer.reset();
				return;
			}
		}
		for (int i = 0; i < WallWheat.objList.Length; i++)
		{
			if (BlockIsBaseAcceptable(playerTargetObj, passedLevel, WallWheat.objList[i]))
			{
				BreakBlock(playerTargetObj, WallWheat.objList[i]);
				brokenCount++;
			}
			if (brokenCount > brokenLimit)
			{
				passedTimer.reset();
				return;
			}
		}
		for (int i = 0; i < MobGopherObj.objList.Length; i++)
		{
			// Gophers are skipped while underground or stunned.
			if (BlockIsBaseAcceptable(playerTargetObj, passedLevel, MobGopherObj.objList[i]) && MobGopherObj.objList[i].currentState != MobGopherObj.STATE_UNDERGROUND && MobGopherObj.objList[i].currentState != MobGopherObj.STATE_STUNNED)
			{
				BreakBlock(playerTargetObj, MobGopherObj.objList[i]);
				brokenCount++;
			}
			if (brokenCount > brokenLimit)
			{
				passedTimer.reset();
				return;
			}
		}
		for (int i = 0; i < WallStrawBlock.holdingBallList.Length; i++)
		{
			// Straw-held balls skip the ball-count check and are sent back to their start
			// direction instead of being damaged.
			if (WallStrawBlock.holdingBallList[i] != null && WallStrawBlock.holdingBallList[i].currentLevel == playerTargetObj.currentLevel && WallStrawBlock.holdingBallList[i].currentLevel == passedLevel && !WallStrawBlock.holdingBallList[i].Deleted())
			{
				WallStrawBlock.holdingBallList[i].transitDirection = WallStrawBlock.TRANSIT_DIRECTION.BEGIN;
				brokenCount++;
			}
			if (brokenCount > brokenLimit)
			{
				passedTimer.reset();
				return;
			}
		}
		for (int i = 0; i < WallDartBoard.objList.Length; i++)
		{
			if (BlockIsBaseAcceptable(playerTargetObj, passedLevel, WallDartBoard.objList[i]))
			{
				// Dart boards break through their own OutsideBreak rather than damage.
				WallDartBoard.objList[i].OutsideBreak();
				brokenCount++;
			}
			if (brokenCount > brokenLimit)
			{
				passedTimer.reset();
				return;
			}
		}
		for (int i = 0; i < WallBallTree.objList.Length; i++)
		{
			// Ball trees already shaking are skipped.
			if (BlockIsBaseAcceptable(playerTargetObj, passedLevel, WallBallTree.objList[i]) && WallBallTree.objList[i].currentState != WallBallTree.STATE_SHAKING)
			{
				BreakBlock(playerTargetObj, WallBallTree.objList[i]);
				brokenCount++;
			}
			if (brokenCount > brokenLimit)
			{
				passedTimer.reset();
				return;
			}
		}
		for (int i = 0; i < WallBubbleBlock.objList.Length; i++)
		{
			if (BlockIsBaseAcceptable(playerTargetObj, passedLevel, WallBubbleBlock.objList[i]))
			{
				DamageInfo.staticDamage.Clear();
				DamageInfo.staticDamage.instigator = playerTargetObj;
				DamageInfo.staticDamage.attackDir.set(0f);
				DamageInfo.staticDamage.damageAmount = 1;
				DamageInfo.staticDamage.damageType = 32;
				// Bubble blocks are exploded with the same damage packet BreakBlock would build.
				WallBubbleBlock.objList[i].OutsideExplode(DamageInfo.staticDamage);
				brokenCount++;
			}
			if (brokenCount > brokenLimit)
			{
				passedTimer.reset();
				return;
			}
		}
		for (int i = 0; i < BombBall.objList.Length; i++)
		{
			if (BlockIsBaseAcceptable(playerTargetObj, passedLevel, BombBall.objList[i]))
			{
				// Bomb balls are exploded with the player as the cause.
				BombBall.objList[i].Explode(playerTargetObj);
				brokenCount++;
			}
			if (brokenCount > brokenLimit)
			{
				passedTimer.reset();
				return;
			}
		}
	}

	public static bool BlockIsPillBugAcceptable(PillBugBase passedObj)
	{
		// True only when the pill bug is neither stunned, fire-stunned, jumping, flying
		// face-first, hit in flight, nor floating in space.
		if (passedObj.currentState != PillBugBase.STATE_STUNNED && passedObj.currentState != PillBugBase.STATE_FIRE_STUN && !passedObj.isJumping() && passedObj.currentState != PillBugBase.STATE_FLYING_FACE_FORWARD && passedObj.currentState != PillBugBase.STATE_FLYING_FACE_HIT)
		{
			return passedObj.currentState != PillBugBase.STATE_FLOATING_IN_SPACE;
		}
		return false;
	}

	public static bool BlockIsBaseAcceptable(Player playerTargetObj, LevelObj passedLevel, PigGameObj passedObj)
	{
		// Requires an object that holds at least one ball, sits on both the player's level and
		// passedLevel, and is not deleted.
		if (passedObj != null && passedObj.GetBallCount() > 0 && passedObj.currentLevel == playerTargetObj.currentLevel && passedObj.currentLevel == passedLevel)
		{
			return !passedObj.Deleted();
		}
		return false;
	}

	/// <summary>
	/// Clears the shared packet before filling it so fields from earlier hits do not leak in;
	/// returns the target's DamageHit result.
	/// </summary>
	public static bool BreakBlock(PigGameObj passedInstigator, PigGameObj passedObj)
	{
		DamageInfo.staticDamage.Clear();
		DamageInfo.staticDamage.instigator = passedInstigator;
		DamageInfo.staticDamage.attackDir.set(0f);
		DamageInfo.staticDamage.damageAmount = 1;
		DamageInfo.staticDamage.damageType = 32;
		return passedObj.DamageHit(DamageInfo.staticDamage);
	}

	public override void Update(FrameTime frameTime)
	{
		// Time is scaled by lm, the same way as the state clock below.
		float timestep = frameTime.GetStep() * lm;
		attractFxTimer.update(timestep);
		if (ownerPlayer != null)
		{
			// Target point is lockDist units from the owner rotated by owner angle plus 180
			// degrees, placing the antenna behind the owner.
			PigGameObj.scrapVec1.set(lockDist, 0f);
			MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(ownerPlayer.angle + 180f));
			PigGameObj.scrapVec1.add(ownerPlayer.pos);
			targetPos.set(PigGameObj.scrapVec1);
			angle += rotateSpeed * timestep;
			pos.set(MathHelp.Lerp(pos.x, targetPos.x, lerpTarget), MathHelp.Lerp(pos.y, targetPos.y, lerpTarget));
		}
		if (currentAnim != null)
		{
			currentAnim.Update(frameTime);
		}
		// Called in every state, but breaking is held back until ACTIVE because breakTimer does
		// not advance before then.
		AttractBalls();
		currentStateTime += timestep;
		switch (currentState)
		{
		case STATE_START:
		{
			float growTime = 300f;
			// Scale grows linearly with state time; at 150 of the 300 grow time it is 2 * 150 /
			// 300 = 1.
			Scale(shieldScale * currentStateTime / growTime);
			if (currentStateTime >= growTime)
			{
				// Snaps to full shieldScale so an overshooting timestep does not leave the scale
				// above it.
				Scale(shieldScale);
				SetState(STATE_ACTIVE);
			}
			break;
		}
		case STATE_ACTIVE:
			breakTimer.update(timestep);
			break;
		case STATE_DYING:
		{
			float shrinkTime = 1000f;
			if (currentStateTime >= shrinkTime)
			{
				SetState(STATE_DEAD);
			}
			else
			{
				// Shrinks linearly; at 250 into the 1000 shrink time the scale is 2 * 750 / 1000 =
				// 1.5.
				Scale(shieldScale * (shrinkTime - currentStateTime) / shrinkTime);
			}
			break;
		}
		}
	}

	public override void Draw()
	{
		// Frame number is clamped before both draw calls use the current animation.
		currentAnim.ClampFrameNum();
		currentAnim.Draw(pos, 0f, origin, scale, color);
		currentAnim.Draw(pos, 0f, origin, scale, color, 1);
	}
}
