
/// <summary>
/// Shield-like part that follows behind its owner player. Every frame it pulls balls toward the
/// owner and, when breakTimer is ready, breaks up to five ball-holding objects.
/// </summary>
public sealed class PigAntenna : PigPart
{
	private DelayTimer damageTimerWait = new DelayTimer(1000.0f);

	private static float suctionBallMag = 0.01f;

	private float rotateSpeed = 0.01f;

	private float pieceAngle;

	private float shieldScale = 2f;

	public const int STATE_START = 0;

	public const int STATE_ACTIVE = 1;

	public const int STATE_DYING = 2;

	/// <summary>
	/// STATE_DEAD is only entered from STATE_DYING after 1000. Nothing in this class sets
	/// STATE_DYING, and AntennaIsDead always reports false.
	/// </summary>
	public const int STATE_DEAD = 3;

	private int flashCount = 1;

	private DelayTimer flashCountChangeTimer = new DelayTimer(30.0f);

	private float lerpTarget = 0.05f;

	private float lockDist = 100f;

	private Vec2 targetPos = new Vec2(0f);

	private DelayTimer breakTimer = new DelayTimer(500.0f);

	public DelayTimer attractFxTimer = new DelayTimer(50.0f);

	public override void SetState(int newState)
	{
		// This replaces the base SetState entirely: only the state and its timer change, with no
		// enter or exit actions.
		currentState = newState;
		currentStateTime = 0f;
	}

	public void ResetAntenna(LevelObj newLevel)
	{
		currentLevel = newLevel;
		// The part starts at zero scale and grows to shieldScale during STATE_START.
		Scale(0f);
		flashCount = 1;
		SetState(0);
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
		InitAnim(idleAnimIndex, newLooping: true, cellWidth, cellHeight, new Point(6, 16), 1);
		respondsToBarf = false;
	}

	/// <summary>
	/// This is rate-limited by the caller's timer. It returns without effect until that timer is
	/// ready, and resets the timer when it fires.
	/// </summary>
	public static void LaunchAttractParticles(PigGameObj targetObj, PigGameObj launchObj, DelayTimer passedTimer, bool attract, float lAngle)
	{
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
		// Random start scale in [4, 6), shrinking to 1.5. Random lifetime in [100, 400).
		FxInfoPack.staticPack.startScale = (float)CalnoLioBase.Rand.NextDouble() * 2f + 4f;
		FxInfoPack.staticPack.endScale = 1.5f;
		FxInfoPack.staticPack.speedAdd = 0.2f;
		FxInfoPack.staticPack.speedMin = 0.05f;
		FxInfoPack.staticPack.accAdd = 0f;
		FxInfoPack.staticPack.accMin = 0.005f;
		FxInfoPack.staticPack.velLaunchAngle = lAngle;
		FxInfoPack.staticPack.launchAngle = lAngle;
		FxInfoPack.staticPack.lifetime = (float)CalnoLioBase.Rand.NextDouble() * 300f + 100f;
		FxInfoPack.staticPack.newOwner = targetObj;
		FxAttractParticles.Launch();
	}

	private void AttractBalls()
	{
		AttractBalls(ownerPlayer, breakTimer);
	}

	public static void AttractBalls(Player playerTargetObj, DelayTimer passedTimer)
	{
		LevelObj levelObj = MidGame.CurrentLevel();
		// Only the first ballListCurr entries of the level's ball list are live. An empty list
		// also skips FreeBalls.
		if (levelObj.ballListCurr <= 0)
		{
			return;
		}
		for (int i = 0; i < levelObj.ballListCurr; i++)
		{
			BallObj ballObj = levelObj.ballList[i];
			if (ballObj != null && ballObj.CollOn() && ballObj.currentLevel == playerTargetObj.currentLevel && !ballObj.Deleted())
			{
				// Class 800 balls jump to the owner's head and warp to it within 64 units. Class
				// 827 balls are first swapped for a converted TennisBall.
				if (ballObj.classType == 800)
				{
					ballObj.StartJumpToTarget(playerTargetObj.pigHead);
					if (ballObj.pos.distance(playerTargetObj.pigHead.pos) < 64f)
					{
						ballObj.warpPlayer = playerTargetObj;
					}
				}
				else if (ballObj.classType == 827)
				{
					// When the tennis pool is full this returns null and the original ball is left
					// alone.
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
		FreeBalls(playerTargetObj, levelObj, passedTimer);
	}

	public static void FreeBalls(Player playerTargetObj, LevelObj passedLevel, DelayTimer passedTimer)
	{
		// num counts objects broken. The test is num > num2, so up to 5 objects break per ready
		// tick (num2 = 4) before the timer resets.
		int num = 0;
		int num2 = 4;
		// Breaking waits on the timer. While it is in STATE_ACTIVE, Update ticks breakTimer by 500
		// per cycle.
		if (!passedTimer.isReady())
		{
			return;
		}
		for (int i = 0; i < WallSpaceBreakBlock.objList.Length; i++)
		{
			// Each category is scanned in order, so the earlier lists use up the per-tick budget
			// first.
			if (BlockIsBaseAcceptable(playerTargetObj, passedLevel, WallSpaceBreakBlock.objList[i]))
			{
				BreakBlock(playerTargetObj, WallSpaceBreakBlock.objList[i]);
				num++;
			}
			// The timer is reset only when the cap is exceeded. If a full pass breaks 5 or fewer,
			// the timer stays ready and breaking continues on the next frame.
			if (num > num2)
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
				num++;
			}
			if (num > num2)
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
				num++;
			}
			if (num > num2)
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
				num++;
			}
			if (num > num2)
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
				num++;
			}
			if (num > num2)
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
				num++;
			}
			if (num > num2)
			{
				passedTimer.reset();
				return;
			}
		}
		for (int num3 = 0; num3 < PillBugVacuum.objList.Length; num3++)
		{
			// Pill bugs also have to pass the state filter in BlockIsPillBugAcceptable.
			if (BlockIsBaseAcceptable(playerTargetObj, passedLevel, PillBugVacuum.objList[num3]) && BlockIsPillBugAcceptable(PillBugVacuum.objList[num3]))
			{
				BreakBlock(playerTargetObj, PillBugVacuum.objList[num3]);
				num++;
			}
			if (num > num2)
			{
				passedTimer.reset();
				return;
			}
		}
		for (int num4 = 0; num4 < PillBugOnFoot.objList.Length; num4++)
		{
			if (BlockIsBaseAcceptable(playerTargetObj, passedLevel, PillBugOnFoot.objList[num4]) && BlockIsPillBugAcceptable(PillBugOnFoot.objList[num4]))
			{
				BreakBlock(playerTargetObj, PillBugOnFoot.objList[num4]);
				num++;
			}
			if (num > num2)
			{
				passedTimer.reset();
				return;
			}
		}
		for (int num5 = 0; num5 < PillBugGlutton.objList.Length; num5++)
		{
			if (BlockIsBaseAcceptable(playerTargetObj, passedLevel, PillBugGlutton.objList[num5]) && BlockIsPillBugAcceptable(PillBugGlutton.objList[num5]))
			{
				BreakBlock(playerTargetObj, PillBugGlutton.objList[num5]);
				num++;
			}
			if (num > num2)
			{
				passedTimer.reset();
				return;
			}
		}
		for (int num6 = 0; num6 < BowlingBall.objList.Length; num6++)
		{
			if (BlockIsBaseAcceptable(playerTargetObj, passedLevel, BowlingBall.objList[num6]))
			{
				// Bowling balls get damage with the player set as both instigator and damager.
				// BreakBlock sets the instigator only.
				DamageInfo.staticDamage.Clear();
				DamageInfo.staticDamage.instigator = playerTargetObj;
				DamageInfo.staticDamage.damager = playerTargetObj;
				DamageInfo.staticDamage.attackDir.set(0f);
				DamageInfo.staticDamage.damageAmount = 1;
				DamageInfo.staticDamage.damageType = 32;
				BowlingBall.objList[num6].DamageHit(DamageInfo.staticDamage);
				num++;
			}
			if (num > num2)
			{
				passedTimer.reset();
				return;
			}
		}
		for (int num7 = 0; num7 < WallWheat.objList.Length; num7++)
		{
			if (BlockIsBaseAcceptable(playerTargetObj, passedLevel, WallWheat.objList[num7]))
			{
				BreakBlock(playerTargetObj, WallWheat.objList[num7]);
				num++;
			}
			if (num > num2)
			{
				passedTimer.reset();
				return;
			}
		}
		for (int num8 = 0; num8 < MobGopherObj.objList.Length; num8++)
		{
			if (BlockIsBaseAcceptable(playerTargetObj, passedLevel, MobGopherObj.objList[num8]) && MobGopherObj.objList[num8].currentState != 4 && MobGopherObj.objList[num8].currentState != 3)
			{
				BreakBlock(playerTargetObj, MobGopherObj.objList[num8]);
				num++;
			}
			if (num > num2)
			{
				passedTimer.reset();
				return;
			}
		}
		for (int num9 = 0; num9 < WallStrawBlock.holdingBallList.Length; num9++)
		{
			// Straw-held balls are not damaged. Their transit is turned back to BEGIN instead.
			// They still count toward the cap.
			if (WallStrawBlock.holdingBallList[num9] != null && WallStrawBlock.holdingBallList[num9].currentLevel == playerTargetObj.currentLevel && WallStrawBlock.holdingBallList[num9].currentLevel == passedLevel && !WallStrawBlock.holdingBallList[num9].Deleted())
			{
				WallStrawBlock.holdingBallList[num9].transitDirection = WallStrawBlock.TRANSIT_DIRECTION.BEGIN;
				num++;
			}
			if (num > num2)
			{
				passedTimer.reset();
				return;
			}
		}
		for (int num10 = 0; num10 < WallDartBoard.objList.Length; num10++)
		{
			if (BlockIsBaseAcceptable(playerTargetObj, passedLevel, WallDartBoard.objList[num10]))
			{
				WallDartBoard.objList[num10].OutsideBreak();
				num++;
			}
			if (num > num2)
			{
				passedTimer.reset();
				return;
			}
		}
		for (int num11 = 0; num11 < WallBallTree.objList.Length; num11++)
		{
			if (BlockIsBaseAcceptable(playerTargetObj, passedLevel, WallBallTree.objList[num11]) && WallBallTree.objList[num11].currentState != 1)
			{
				BreakBlock(playerTargetObj, WallBallTree.objList[num11]);
				num++;
			}
			if (num > num2)
			{
				passedTimer.reset();
				return;
			}
		}
		for (int num12 = 0; num12 < WallBubbleBlock.objList.Length; num12++)
		{
			if (BlockIsBaseAcceptable(playerTargetObj, passedLevel, WallBubbleBlock.objList[num12]))
			{
				DamageInfo.staticDamage.Clear();
				DamageInfo.staticDamage.instigator = playerTargetObj;
				DamageInfo.staticDamage.attackDir.set(0f);
				DamageInfo.staticDamage.damageAmount = 1;
				DamageInfo.staticDamage.damageType = 32;
				WallBubbleBlock.objList[num12].OutsideExplode(DamageInfo.staticDamage);
				num++;
			}
			if (num > num2)
			{
				passedTimer.reset();
				return;
			}
		}
		for (int num13 = 0; num13 < BombBall.objList.Length; num13++)
		{
			if (BlockIsBaseAcceptable(playerTargetObj, passedLevel, BombBall.objList[num13]))
			{
				BombBall.objList[num13].Explode(playerTargetObj);
				num++;
			}
			if (num > num2)
			{
				passedTimer.reset();
				return;
			}
		}
	}

	public static bool BlockIsPillBugAcceptable(PillBugBase passedObj)
	{
		// A pill bug in any of these states, or jumping, is skipped.
		if (passedObj.currentState != 209 && passedObj.currentState != 320 && !passedObj.isJumping() && passedObj.currentState != 235 && passedObj.currentState != 236)
		{
			return passedObj.currentState != 240;
		}
		return false;
	}

	public static bool BlockIsBaseAcceptable(Player playerTargetObj, LevelObj passedLevel, PigGameObj passedObj)
	{
		// Only live objects on the owner's level that actually hold balls qualify. The object must
		// also be on the level that was passed in.
		if (passedObj != null && passedObj.GetBallCount() > 0 && passedObj.currentLevel == playerTargetObj.currentLevel && passedObj.currentLevel == passedLevel)
		{
			return !passedObj.Deleted();
		}
		return false;
	}

	public static bool BreakBlock(PigGameObj passedInstigator, PigGameObj passedObj)
	{
		// All break paths share one static DamageInfo that is cleared before each use, so a damage
		// call must not keep a reference to it.
		DamageInfo.staticDamage.Clear();
		DamageInfo.staticDamage.instigator = passedInstigator;
		DamageInfo.staticDamage.attackDir.set(0f);
		DamageInfo.staticDamage.damageAmount = 1;
		DamageInfo.staticDamage.damageType = 32;
		return passedObj.DamageHit(DamageInfo.staticDamage);
	}

	public override void Update(FrameTime frameTime)
	{
		float timestep = frameTime.GetStep() * lm;
		attractFxTimer.update(timestep);
		if (ownerPlayer != null)
		{
			// The target point sits lockDist (100) behind the owner's facing. The part eases 5% of
			// the way there each frame, so its catch-up rate depends on frame rate.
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
		// Attraction runs in every state, including start and dying. Only the block breaking waits
		// on breakTimer.
		AttractBalls();
		currentStateTime += timestep;
		switch (currentState)
		{
		case 0:
		{
			float num = 300f;
			// Grows linearly over 300. For example, at 150 the scale is 2 * 150 / 300 = 1.
			Scale(shieldScale * currentStateTime / num);
			if (currentStateTime >= num)
			{
				Scale(shieldScale);
				SetState(1);
			}
			break;
		}
		case 1:
			breakTimer.update(timestep);
			break;
		case 2:
		{
			float num = 1000f;
			if (currentStateTime >= num)
			{
				SetState(3);
			}
			else
			{
				// Shrinks linearly from shieldScale to 0 over 1000.
				Scale(shieldScale * (num - currentStateTime) / num);
			}
			break;
		}
		}
	}

	public override void Draw()
	{
		currentAnim.ClampFrameNum();
		currentAnim.Draw(pos, 0f, origin, scale, color);
		currentAnim.Draw(pos, 0f, origin, scale, color, 1);
	}
}
