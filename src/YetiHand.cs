/*
 * Runs one pooled boss hand through a state machine: Launch parks it at its home point,
 * SetBreakOut or SetSandwichMode moves it on, and Update advances the current state each frame. A
 * punch first fills movePathPoints with evenly spaced points from home to a target. It then walks
 * one point per movePathTimeMax, adding an arm segment at each point it reaches. The return walks
 * the same points backwards and deletes the arms on arrival. The hand links to its newest arm
 * through prevSegment, and dying passes down the arm through that link. StaticLoad must run before
 * LaunchObj, since it creates the game and editor pools that LaunchObj reads.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// The hand at the end of a boss arm. It waits in its hole until the boss breaks it out, then
/// punches along a path of points toward the player (or, in sandwich mode, toward a plate),
/// laying YetiArm segments behind it that follow the same path, and pulls back home again.
/// </summary>
public sealed class YetiHand : YetiArmBase
{
	/// <summary>
	/// Size of each pool, so at most 12 hands of each pool can be live at once.
	/// </summary>
	public const int objMax = 12;
	/// <summary>
	/// Points at whichever pool was chosen last; StaticLoad leaves it on the editor pool.
	/// </summary>
	private static YetiHand[] objList;
	private static YetiHand[] objListGame;
	private static YetiHand[] objListEditor;

	private static SpriteSheet spriteSheet;
	private static SpriteAnimShared[] spriteAnimShared;

	private const int ANIMS_HAND = 0;
	private const int ANIMS_HOLE = 1;
	private const int ANIMS_MAX = 2;

	private const int STATE_WAIT_AT_END = 311;

	//one point per interval for every second of travel, plus the start point
	public const int pathMax = punchTravelSeconds * intervalPoints + 1;
	/// <summary>
	/// Allocated once and rewritten in place by every punch.
	/// </summary>
	public Vec2[] movePathPoints = new Vec2[pathMax];

	/// <summary>
	/// One slot per path point; AddArm adds nothing once every slot is used.
	/// </summary>
	private YetiArm[] arms = new YetiArm[pathMax];
	private int armCount;

	private BossPart partHand = new BossPart(new Vec2(0f, 0f), 0f, 0.005f, 0.01f, 0.015f, 0.03f, 1f, 1f);
	private SpriteAnim handAnim;
	private SpriteAnim holeAnim;

	private Vec2 homePos = new Vec2();
	private Vec2 punchTarget = new Vec2();
	private bool sandwichMode;
	private bool brokenOut;

	/// <summary>
	/// These times are compared with currentStateTime and the punch timer, both fed from
	/// frameTime.GetStep, so they share its units.
	/// </summary>
	private static float breakOutTime = 1000f;
	private static float punchWaitTime = 1500f;
	private static float punchEndWaitTime = 600f;
	private DelayTimer punchTimer = new DelayTimer(punchWaitTime);

	public float playSpeed = 0.4f;

	public YetiHand()
	{
		classType = 201;
		anims = new SpriteAnim[ANIMS_MAX];
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		cellWidth = 96;
		cellHeight = 96;
		hitWidthHalf = hitSize;
		hitHeightHalf = hitWidthHalf;
		worldType = 3;
		hitWidthSquared = hitWidthHalf * hitWidthHalf;
		suctionBallMag = 0f;
		damageOnTouch = false;
		// Each point needs its own Vec2 because StartPunch writes into it with lerp.
		for (int i = 0; i < movePathPoints.Length; i++)
		{
			movePathPoints[i] = new Vec2();
		}
	}

	public static void StaticLoad()
	{
		// The sheet and both pools are created on the first call only; every call then marks all
		// hands in both pools deleted.
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/playeranims.png");
		}
		if (objListGame == null)
		{
			objListGame = new YetiHand[objMax];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new YetiHand();
				objListGame[i].LoadContent();
			}
			objListEditor = new YetiHand[objMax];
			for (int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i] = new YetiHand();
				objListEditor[i].LoadContent();
			}
		}
		// SetDeleted also deletes each hand's arms, so no segment outlives the reset.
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
		scale.set(defaultScale);
		// Both animations are single 96-pixel frames taken from the player sheet at fixed pixel
		// positions.
		anims[ANIMS_HAND] = new SpriteAnim(spriteAnimShared[ANIMS_HAND], ANIMS_HAND, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1792, 400), 1, animTimePerFrame);
		anims[ANIMS_HOLE] = new SpriteAnim(spriteAnimShared[ANIMS_HOLE], ANIMS_HOLE, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1696, 400), 1, animTimePerFrame);
		handAnim = anims[ANIMS_HAND];
		handAnim.PlayAnim(1f);
		holeAnim = anims[ANIMS_HOLE];
		holeAnim.PlayAnim(1f);
		PlayAnim(ANIMS_HAND, playSpeed);
		origin.set(0.5f, 0.5f);
	}

	/// <summary>
	/// Launches the first deleted hand that the level accepts, meaning GetNewPillBugObj returns 0
	/// or more; gives null when no hand is free or the level refuses.
	/// </summary>
	public static YetiHand LaunchObj(Vec2 newSpawnPos)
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
	/// Level loading always uses the game pool, and the hand is launched at the position read by
	/// LoadLevelData.
	/// </summary>
	public static YetiHand LaunchObj(StringReader scanner, bool verbose)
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
	/// Resets the hand to STATE_HOME at newPos with collision off; newPos also becomes home, where
	/// every punch starts and every return ends.
	/// </summary>
	public void Launch(Vec2 newPos)
	{
		specialAttribute = 20;
		Spawn();
		partType = -1;
		pos.set(newPos);
		homePos.set(newPos);
		angle = 0f;
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		stuckInsideSameCount = 0;
		hadPlayerCollision = false;
		CollOn(false);
		vel.set(0f);
		sandwichMode = false;
		brokenOut = false;
		armCount = 0;
		movePathIndex = 0;
		movePathTime = 0f;
		// kh holds the position at the start of the frame; setting it to pos here means the first
		// frame shows no movement.
		kh.set(pos);
		lastSpawnPos.set(pos);
		oldVel.set(vel);
		partSegmentCurrent = partHand;
		SetState(STATE_HOME);
		SetForceDrawAlways();
	}

	public override void FinalLevelPrep()
	{
		base.FinalLevelPrep();
		//hands placed in the level belong to the boss, in the order they were placed
		if (!sandwichMode && YetiBoss.staticThis != null)
		{
			YetiBoss.staticThis.GetNewHand(this);
		}
	}

	/// <summary>
	/// States not listed keep their previous collision setting, so WAIT_AT_END and RETURN stay
	/// collidable after a punch. WAIT restarts the timer, so each pause lasts punchWaitTime.
	/// </summary>
	public override void SetState(int newState)
	{
		base.SetState(newState);
		switch (currentState)
		{
		case STATE_HOME:
		case STATE_HIDDEN:
			CollOn(false);
			break;
		case STATE_BREAK_OUT:
			PigGameBase.camera2D.CameraShake(breakOutTime, 15f);
			CollOn(true);
			break;
		case STATE_WAIT:
			punchTimer.reset();
			break;
		case STATE_PUNCH_PLAYER:
		case STATE_SANDWICH_GO_TO:
			CollOn(true);
			break;
		}
	}

	/// <summary>
	/// Setting brokenOut makes later SetBreakOut calls do nothing; the hand stays hidden until
	/// SetSandwichTarget.
	/// </summary>
	public void SetSandwichMode()
	{
		sandwichMode = true;
		brokenOut = true;
		SetState(STATE_HIDDEN);
	}

	public bool GetSandwichMode()
	{
		return sandwichMode;
	}

	public void SetSandwichTarget(Vec2 target)
	{
		StartPunch(target);
		SetState(STATE_SANDWICH_GO_TO);
	}

	public bool IsReturning()
	{
		return currentState == STATE_RETURN;
	}

	/// <summary>
	/// Only the first break-out has an effect, and a dying or deleted hand ignores it.
	/// </summary>
	public void SetBreakOut()
	{
		if (!brokenOut && currentState != STATE_DYING && !deleted)
		{
			brokenOut = true;
			SetState(STATE_BREAK_OUT);
		}
	}

	public void SetReturn()
	{
		// The arms are told to return as well, so they retrace the path with the hand.
		if (currentState == STATE_PUNCH_PLAYER || currentState == STATE_SANDWICH_GO_TO || currentState == STATE_WAIT_AT_END)
		{
			SetState(STATE_RETURN);
			for (int i = 0; i < armCount; i++)
			{
				arms[i].ArmSetReturn();
			}
		}
	}

	public void BossTriggerMeDead()
	{
		StartDying();
	}

	//lays the path from home to the target in equal steps, one arm segment per step
	private void StartPunch(Vec2 target)
	{
		DeleteArms();
		punchTarget.set(target);
		for (int i = 0; i < movePathPoints.Length; i++)
		{
			// Point i lies at fraction i/(count-1) of the way home to target: with 5 points that
			// is 0, 0.25, 0.5, 0.75 and 1, so point 0 is home and the last point is the target.
			movePathPoints[i].lerp(homePos, punchTarget, (float)i / (movePathPoints.Length - 1));
		}
		// Index 1 selects the first leg, from point 0 to point 1.
		movePathIndex = 1;
		movePathTime = 0f;
		pos.set(homePos);
	}

	private void AddArm()
	{
		// When the slots are full or YetiArm's pool is empty, no segment is added for this point,
		// so the arm can have fewer segments than the hand has passed points.
		if (armCount >= arms.Length)
		{
			return;
		}
		YetiArm newArm = YetiArm.LaunchObj(homePos);
		if (newArm == null)
		{
			return;
		}
		newArm.armIndex = armCount;
		newArm.ArmSetup(1, this);
		newArm.SetArmAnim(armCount % 2);
		// Links the segments both ways. Each segment starts at home, and the alternating 0/1
		// animation makes neighbouring segments differ.
		newArm.prevSegment = (armCount > 0) ? arms[armCount - 1] : null;
		if (armCount > 0)
		{
			arms[armCount - 1].nextSegment = newArm;
		}
		arms[armCount] = newArm;
		armCount++;
		//the hand dies first and passes the death down the arm to the hole
		prevSegment = newArm;
	}

	private void DeleteArms()
	{
		for (int i = 0; i < armCount; i++)
		{
			if (arms[i] != null && !arms[i].Deleted())
			{
				arms[i].SetDeleted();
			}
			arms[i] = null;
		}
		armCount = 0;
		prevSegment = null;
	}

	public override void SetDeleted()
	{
		DeleteArms();
		base.SetDeleted();
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		// The base update always runs, but the hand's own logic, including the collision refresh,
		// is skipped while this check fails.
		if (!MidGame.staticMidGame.CheckLevelGameplayRunningSpecial())
		{
			return;
		}
		float step = frameTime.GetStep();
		currentStateTime += step;
		// Taken before any movement, so FaceAlongPath measures only this frame's displacement.
		kh.set(pos);
		switch (currentState)
		{
		case STATE_HOME:
			// Sways up to 20 degrees either way; one full swing takes about 2π/0.0005 ≈ 12566 time
			// units.
			angle = 20f * Mathf.Sin(0.0005f * currentStateTime);
			break;
		case STATE_BREAK_OUT:
			if (currentStateTime > breakOutTime)
			{
				SetState(STATE_WAIT);
			}
			break;
		case STATE_WAIT:
			if (sandwichMode)
			{
				break;
			}
			punchTimer.update(step);
			// With no player found the timer stays ready and the hand retries every frame.
			if (punchTimer.isReady())
			{
				Player player = MidGame.ClosestCurrentPlayer(pos);
				if (player != null)
				{
					StartPunch(player.pos);
					SetState(STATE_PUNCH_PLAYER);
				}
			}
			break;
		case STATE_PUNCH_PLAYER:
		case STATE_SANDWICH_GO_TO:
			movePathTime += step;
			pos.lerp(movePathPoints[movePathIndex - 1], movePathPoints[movePathIndex], movePathTime / movePathTimeMax);
			if (movePathTime >= movePathTimeMax)
			{
				movePathTime = 0f;
				// Each point reached adds one segment, so the arm grows behind the hand.
				AddArm();
				movePathIndex++;
				if (movePathIndex >= movePathPoints.Length)
				{
					// Clamped to the last point so the return begins from the target.
					movePathIndex = movePathPoints.Length - 1;
					movePathTime = movePathTimeMax;
					pos.set(movePathPoints[movePathIndex]);
					for (int i = 0; i < armCount; i++)
					{
						arms[i].SetWait();
					}
					SetState(STATE_WAIT_AT_END);
				}
			}
			FaceAlongPath();
			break;
		case STATE_WAIT_AT_END:
			if (currentStateTime > punchEndWaitTime)
			{
				SetReturn();
			}
			break;
		case STATE_RETURN:
			// Outside sandwich mode ReturnUpdate runs twice, so the return is twice as fast. Its
			// state check stops the second call once the first has arrived home.
			ReturnUpdate(step);
			if (!sandwichMode)
			{
				ReturnUpdate(step);
			}
			break;
		case STATE_DYING:
			DoDyingExplosions(step);
			// After dyingTimeTrigger, death is handed to the newest arm only once, because the
			// link is then cleared.
			if (currentStateTime > dyingTimeTrigger && prevSegment != null)
			{
				prevSegment.StartDying();
				prevSegment = null;
			}
			if (currentStateTime > dyingTime)
			{
				SetDeleted();
			}
			break;
		}
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
	}

	private void ReturnUpdate(float timestep)
	{
		if (currentState != STATE_RETURN)
		{
			return;
		}
		// Time counts down across each leg. Clamping it at 0 keeps the hand from passing the
		// earlier point, and any time left over when a leg ends is discarded.
		movePathTime -= timestep;
		if (movePathIndex > 0)
		{
			pos.lerp(movePathPoints[movePathIndex - 1], movePathPoints[movePathIndex], Mathf.Max(0f, movePathTime) / movePathTimeMax);
		}
		if (movePathTime <= 0f)
		{
			// On the first leg the return is done: the hand snaps home, its arms are deleted and
			// it waits, or it hides in sandwich mode.
			if (movePathIndex <= 1)
			{
				pos.set(homePos);
				DeleteArms();
				SetState(sandwichMode ? STATE_HIDDEN : STATE_WAIT);
				return;
			}
			movePathTime = movePathTimeMax;
			movePathIndex--;
		}
		FaceAlongPath();
		// Turned half a circle so the hand keeps pointing outward while it moves home.
		angle += 180f;
	}

	private void FaceAlongPath()
	{
		// vel serves as scratch space for the frame's displacement. smoothVel eases 10% toward it,
		// and 57.29578 converts radians to degrees; with no movement the angle is left as it was.
		vel.set(pos);
		vel.subtract(kh);
		if (!vel.isZero())
		{
			smoothVel.lerp(vel, 0.1f);
			angle = 57.29578f * MathHelp.VectorToAng(smoothVel);
			vel.set(0f);
		}
	}

	public override void PlayerTestAll(Player[] playerList, int playerListCurr)
	{
		// The hand can touch a player only while punching, waiting at the end or returning.
		if (currentState == STATE_PUNCH_PLAYER || currentState == STATE_WAIT_AT_END || currentState == STATE_RETURN)
		{
			base.PlayerTestAll(playerList, playerListCurr);
		}
	}

	public override void DrawJumpingCheck()
	{
		// Always draws, with no visibility check of its own.
		ForceDraw();
	}

	public override void Draw()
	{
		// Draws at most once per forced pass, because drawComplete is set at the end.
		if (!forceDrawn || drawComplete)
		{
			return;
		}
		if (!deleted && currentState != STATE_HIDDEN)
		{
			// In sandwich mode no hole is drawn, and a hand still at home draws only its hole.
			if (!sandwichMode)
			{
				PigGameObj.scrapDrawVec3.set(homePos);
				holeAnim.Draw(PigGameObj.scrapDrawVec3, 0f, origin, scale, color, 0);
			}
			if (currentState != STATE_HOME)
			{
				DrawAttach(true, partSegmentCurrent, handAnim);
			}
		}
		drawComplete = true;
	}
}
