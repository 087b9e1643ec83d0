/// <summary>
/// Keeps up to currListSize target objects around the owning player and draws an arrow at lockDist
/// from the player, pointing toward each one. SetTargetBall fills targetBall from the level's ball
/// list and keeps the nearest qualifying balls. It then tops up the remaining slots through
/// SetOther, which steps activeType across object kinds and remembers a position per kind in
/// activeIndexByType between calls. Update reruns SetTargetBall whenever ballRecheckTimer fires.
/// ActivateArrow switches to STATE_ACTIVE only in single-player levels without a multiplayer goal,
/// and Draw shows arrows only in that state, choosing each frame from the distance to its target.
/// </summary>
public sealed class PigBallArrow : PigPart
{
	public const int  STATE_INACTIVE = 0;
	public const int  STATE_ACTIVE   = 1;

	protected static SpriteAnimationSet spriteAnimSet;
	
	/// <summary>
	/// Squared distance thresholds shared by every instance. LoadContent overwrites both, so the
	/// initial 1000 values matter only before it runs. Draw compares the squared arrow-to-target
	/// distance against them.
	/// </summary>
	private static float farDistSqr  = 1000;
	private static float closeDistSqr = 1000;
	
	private bool hackNoDraw = false;

	private int activeType = 0;
	private DelayTimer stopTimer = new DelayTimer(500);
	private DelayTimer triggerTimer = new DelayTimer(5000);

	/// <summary>
	/// Sets how often Update rebuilds the targets. It is advanced by the same scaled step as the
	/// other timers.
	/// </summary>
	private DelayTimer ballRecheckTimer = new DelayTimer(1000);

	private float rotateSpeed = 0.01f;
	private float lerpTarget = 0.05f;
	/// <summary>
	/// Radius at which each arrow sits from the player. LoadContent also uses it to derive
	/// closeDistSqr.
	/// </summary>
	private float lockDist = 200;
	
	/// <summary>
	/// Thresholds for TestDistanceActivate: distOffScreen applies to the nearest ball and
	/// distOffScreenShort to the other stored targets.
	/// </summary>
	private float distOffScreen      = 800;
	private float distOffScreenShort = 800;
	
	/// <summary>
	/// Number of targetBall slots actually used. It must stay at or below MAX_LIST_SIZE, because
	/// targetBall is allocated with that length.
	/// </summary>
	private int currListSize = MAX_LIST_SIZE;
	/// <summary>
	/// Scratch state for SetTargetBall: the slot holding the farthest kept ball, so that a nearer
	/// ball can replace it.
	/// </summary>
	private int farthestInc = 0;
	PigGameObj [] targetBall = new PigGameObj[MAX_LIST_SIZE];
	/// <summary>
	/// Distance of the ball in farthestInc, rechecked after every replacement.
	/// </summary>
	private float farthestDistance = 0;

	/// <summary>
	/// Resume position for each object kind in SetOther, indexed by activeType. A value of 0 starts
	/// that kind's list from the beginning.
	/// </summary>
	private int [] activeIndexByType = new int[18];
	private static int MAX_LIST_SIZE = 15;

	public PigBallArrow()
	{
	}

	/// <summary>
	/// Both states reset triggerTimer. Going inactive clears every slot. Going active rebuilds the
	/// targets at once, so Draw has something to point at on the next frame.
	/// </summary>
	public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime  = 0;
		switch (newState)
		{
		case STATE_INACTIVE:
			triggerTimer.reset();
			for (int i = 0; i < MAX_LIST_SIZE; i++)
			{
				targetBall[i] = null;
			}
			break;

		case STATE_ACTIVE:
			triggerTimer.reset();
			SetTargetBall();
			break;
		}
	}

	/// <summary>
	/// Callers must pass a value from 0 to MAX_LIST_SIZE (15), because SetTargetBall,
	/// FindFarthestDist and Draw index targetBall up to newSize - 1.
	/// </summary>
	public void UpdateListSize(int newSize)
	{
		currListSize = newSize;
	}

	/// <summary>
	/// Needs ownerPlayer to be set. In the first pass, each live ball on the owner's level with the
	/// 131072 class-flag bit is taken in list order until currListSize slots are full. After that,
	/// a ball nearer than the farthest kept one overwrites that slot, and FindFarthestDist finds
	/// the new farthest. Example with currListSize 3 and distances 5, 9, 7, 2: the slots get 5, 9
	/// and 7, with slot 1 farthest. Then 2 replaces 9, and slot 2 (7) becomes the farthest.
	/// </summary>
	public void SetTargetBall()
	{
		for (int i = 0; i < MAX_LIST_SIZE; i++)
		{
			targetBall[i] = null;
		}
		int j = 0;
		farthestDistance = 0;
		farthestInc = 0;
		float distance = 1000000f;
		// Only the first ballListCurr entries are scanned here, while FindClosestBall walks the
		// whole array.
		int ballListCurr = MidGame.CurrentLevel().ballListCurr;
		BallObj[] ballList = MidGame.CurrentLevel().ballList;
		for (int k = 0; k < ballListCurr; k++)
		{
			BallObj ball = ballList[k];
			if (ball != null && !ball.Deleted() && ball.currentLevel == ownerPlayer.currentLevel && (ball.classFlags & 131072) != 0)
			{
				distance = ball.pos.distance(ownerPlayer.pos);
				if (j < currListSize)
				{
					targetBall[j] = ball;
					// While slots are still filling, farthestInc follows the largest distance seen
					// so far, so the replacement pass starts from the correct slot.
					if (distance > farthestDistance)
					{
						farthestInc = j;
						farthestDistance = targetBall[farthestInc].pos.distance(ownerPlayer.pos);
					}
					j++;
				}
				else if (distance < farthestDistance)
				{
					targetBall[farthestInc] = ball;
					farthestInc = FindFarthestDist();
					farthestDistance = targetBall[farthestInc].pos.distance(ownerPlayer.pos);
				}
			}
		}
		// Empty slots are offered to other object kinds. activeType wraps to 0 only here, once
		// SetOther has moved it past the end of activeIndexByType.
		if (j < currListSize)
		{
			if (activeType >= activeIndexByType.Length)
			{
				activeType = 0;
			}
			for (int i = j; i < currListSize; i++)
			{
				SetOther(i);
				// When the current kind has nothing left, SetOther leaves the slot null and moves
				// activeType on. Filling then stops for this pass, and the next rebuild resumes
				// with the next kind.
				if (targetBall[i] == null)
				{
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Fills targetBall[currIndex] from the object kind chosen by activeType, one object per call.
	/// The kind's GetFirstBalls receives the stored position, and a result of -1 is treated as none
	/// left: the position resets to 0, activeType advances, and false is returned with the slot
	/// untouched. Otherwise that object is stored and the position moves one past it. Once the
	/// position exceeds the kind's list length, the kind is finished early. An activeType that
	/// matches no case returns false with nothing changed.
	/// </summary>
	public bool SetOther(int currIndex)
	{
		switch (activeType)
		{
			case 0:
				activeIndexByType[activeType] = WallSpaceBreakBlock.GetFirstBalls(activeIndexByType[activeType]);
				if (activeIndexByType[activeType] != -1)
				{
					targetBall[currIndex] = WallSpaceBreakBlock.objList[activeIndexByType[activeType]];
					activeIndexByType[activeType]++;
					if (activeIndexByType[activeType] > WallSpaceBreakBlock.objList.Length)
					{
						activeIndexByType[activeType] = 0;
						activeType++;
					}
					
					return true;
				}
				
				activeIndexByType[activeType] = 0;
				activeType++;
				return false;
				
			case 1:
				activeIndexByType[activeType] = WallLuckyCatBreak.GetFirstBalls(activeIndexByType[activeType]);
				if (activeIndexByType[activeType] != -1)
				{
					targetBall[currIndex] = WallLuckyCatBreak.objList[activeIndexByType[activeType]];
					activeIndexByType[activeType]++;
					if (activeIndexByType[activeType] > WallLuckyCatBreak.objList.Length)
					{
						activeIndexByType[activeType] = 0;
						activeType++;
					}
					
					return true;
				}
				
				activeIndexByType[activeType] = 0;
				activeType++;
				return false;
				
			case 2:
				activeIndexByType[activeType] = WallSteinBlock.GetFirstBalls(activeIndexByType[activeType]);
				if (activeIndexByType[activeType] != -1)
				{
					targetBall[currIndex] = WallSteinBlock.objList[activeIndexByType[activeType]];
					activeIndexByType[activeType]++;
					if (activeIndexByType[activeType] > WallSteinBlock.objList.Length)
					{
						activeIndexByType[activeType] = 0;
						activeType++;
					}
					
					return true;
				}
				
				activeIndexByType[activeType] = 0;
				activeType++;
				return false;
				
			case 3:
				activeIndexByType[activeType] = WallSpaceBigBlock.GetFirstBalls(activeIndexByType[activeType]);
				if (activeIndexByType[activeType] != -1)
				{
					targetBall[currIndex] = WallSpaceBigBlock.objList[activeIndexByType[activeType]];
					activeIndexByType[activeType]++;
					if (activeIndexByType[activeType] > WallSpaceBigBlock.objList.Length)
					{
						activeIndexByType[activeType] = 0;
						activeType++;
					}
					
					return true;
				}
				
				activeIndexByType[activeType] = 0;
				activeType++;
				return false;
				
			case 4:
				activeIndexByType[activeType] = MobPinataObj.GetFirstBalls(activeIndexByType[activeType]);
				if (activeIndexByType[activeType] != -1)
				{
					targetBall[currIndex] = MobPinataObj.objList[activeIndexByType[activeType]];
					activeIndexByType[activeType]++;
					if (activeIndexByType[activeType] > MobPinataObj.objList.Length)
					{
						activeIndexByType[activeType] = 0;
						activeType++;
					}
					
					return true;
				}
				
				activeIndexByType[activeType] = 0;
				activeType++;
				return false;
				
			case 5:
				activeIndexByType[activeType] = IceCubeObj.GetFirstBalls(activeIndexByType[activeType]);
				if (activeIndexByType[activeType] != -1)
				{
					targetBall[currIndex] = IceCubeObj.objList[activeIndexByType[activeType]];
					activeIndexByType[activeType]++;
					if (activeIndexByType[activeType] > IceCubeObj.objList.Length)
					{
						activeIndexByType[activeType] = 0;
						activeType++;
					}
					
					return true;
				}
				
				activeIndexByType[activeType] = 0;
				activeType++;
				return false;
				
			case 6:
				activeIndexByType[activeType] = PillBugVacuum.GetFirstBalls(activeIndexByType[activeType]);
				if (activeIndexByType[activeType] != -1)
				{
					targetBall[currIndex] = PillBugVacuum.objList[activeIndexByType[activeType]];
					activeIndexByType[activeType]++;
					if (activeIndexByType[activeType] > PillBugVacuum.objList.Length)
					{
						activeIndexByType[activeType] = 0;
						activeType++;
					}
					
					return true;
				}
				
				activeIndexByType[activeType] = 0;
				activeType++;
				return false;
				
			case 7:
				activeIndexByType[activeType] = PillBugOnFoot.GetFirstBalls(activeIndexByType[activeType]);
				if (activeIndexByType[activeType] != -1)
				{
					targetBall[currIndex] = PillBugOnFoot.objList[activeIndexByType[activeType]];
					activeIndexByType[activeType]++;
					if (activeIndexByType[activeType] > PillBugOnFoot.objList.Length)
					{
						activeIndexByType[activeType] = 0;
						activeType++;
					}
					
					return true;
				}
				
				activeIndexByType[activeType] = 0;
				activeType++;
				return false;
				
			case 8:
				activeIndexByType[activeType] = PillBugGlutton.GetFirstBalls(activeIndexByType[activeType]);
				if (activeIndexByType[activeType] != -1)
				{
					targetBall[currIndex] = PillBugGlutton.objList[activeIndexByType[activeType]];
					activeIndexByType[activeType]++;
					if (activeIndexByType[activeType] > PillBugGlutton.objList.Length)
					{
						activeIndexByType[activeType] = 0;
						activeType++;
					}
					
					return true;
				}
				
				activeIndexByType[activeType] = 0;
				activeType++;
				return false;
				
			case 9:
				activeIndexByType[activeType] = BowlingBall.GetFirstBalls(activeIndexByType[activeType]);
				if (activeIndexByType[activeType] != -1)
				{
					targetBall[currIndex] = BowlingBall.objList[activeIndexByType[activeType]];
					activeIndexByType[activeType]++;
					if (activeIndexByType[activeType] > BowlingBall.objList.Length)
					{
						activeIndexByType[activeType] = 0;
						activeType++;
					}
					
					return true;
				}
				
				activeIndexByType[activeType] = 0;
				activeType++;
				return false;
				
			case 10:
				activeIndexByType[activeType] = WallWheat.GetFirstBalls(activeIndexByType[activeType]);
				if (activeIndexByType[activeType] != -1)
				{
					targetBall[currIndex] = WallWheat.objList[activeIndexByType[activeType]];
					activeIndexByType[activeType]++;
					if (activeIndexByType[activeType] > WallWheat.objList.Length)
					{
						activeIndexByType[activeType] = 0;
						activeType++;
					}
					
					return true;
				}
				
				activeIndexByType[activeType] = 0;
				activeType++;
				return false;
				
			case 11:
				activeIndexByType[activeType] = MobGopherObj.GetFirstBalls(activeIndexByType[activeType]);
				if (activeIndexByType[activeType] != -1)
				{
					targetBall[currIndex] = MobGopherObj.objList[activeIndexByType[activeType]];
					activeIndexByType[activeType]++;
					if (activeIndexByType[activeType] > MobGopherObj.objList.Length)
					{
						activeIndexByType[activeType] = 0;
						activeType++;
					}
					
					return true;
				}
				
				activeIndexByType[activeType] = 0;
				activeType++;
				return false;

			case 12:
				activeIndexByType[activeType] = WallStrawBlock.GetFirstBalls(activeIndexByType[activeType]);
				if (activeIndexByType[activeType] != -1)
				{
					// This kind reads holdingBallList instead of objList, for both the stored
					// object and the length check.
					targetBall[currIndex] = WallStrawBlock.holdingBallList[activeIndexByType[activeType]];
					activeIndexByType[activeType]++;
					if (activeIndexByType[activeType] > WallStrawBlock.holdingBallList.Length)
					{
						activeIndexByType[activeType] = 0;
						activeType++;
					}
					
					return true;
				}
				
				activeIndexByType[activeType] = 0;
				activeType++;
				return false;
				
			case 13:
				activeIndexByType[activeType] = WallDartBoard.GetFirstBalls(activeIndexByType[activeType]);
				if (activeIndexByType[activeType] != -1)
				{
					targetBall[currIndex] = WallDartBoard.objList[activeIndexByType[activeType]];
					activeIndexByType[activeType]++;
					if (activeIndexByType[activeType] > WallDartBoard.objList.Length)
					{
						activeIndexByType[activeType] = 0;
						activeType++;
					}
					
					return true;
				}
				
				activeIndexByType[activeType] = 0;
				activeType++;
				return false;
				
			case 14:
				activeIndexByType[activeType] = EightBallSpitter.GetFirstBalls(activeIndexByType[activeType]);
				if (activeIndexByType[activeType] != -1)
				{
					targetBall[currIndex] = EightBallSpitter.objList[activeIndexByType[activeType]];
					activeIndexByType[activeType]++;
					if (activeIndexByType[activeType] > EightBallSpitter.objList.Length)
					{
						activeIndexByType[activeType] = 0;
						activeType++;
					}
					
					return true;
				}
				
				activeIndexByType[activeType] = 0;
				activeType++;
				return false;
				
			case 15:
				activeIndexByType[activeType] = EightBallHole.GetFirstBalls(activeIndexByType[activeType]);
				if (activeIndexByType[activeType] != -1)
				{
					targetBall[currIndex] = EightBallHole.objList[activeIndexByType[activeType]];
					activeIndexByType[activeType]++;
					if (activeIndexByType[activeType] > EightBallHole.objList.Length)
					{
						activeIndexByType[activeType] = 0;
						activeType++;
					}
					
					return true;
				}
				
				activeIndexByType[activeType] = 0;
				activeType++;
				return false;
				
			case 16:
				activeIndexByType[activeType] = WallBallTree.GetFirstBalls(activeIndexByType[activeType]);
				if (activeIndexByType[activeType] != -1)
				{
					targetBall[currIndex] = WallBallTree.objList[activeIndexByType[activeType]];
					activeIndexByType[activeType]++;
					if (activeIndexByType[activeType] > WallBallTree.objList.Length)
					{
						activeIndexByType[activeType] = 0;
						activeType++;
					}
					
					return true;
				}
				
				activeIndexByType[activeType] = 0;
				activeType++;
				return false;
				
			case 17:
				activeIndexByType[activeType] = WallBubbleBlock.GetFirstBalls(activeIndexByType[activeType]);
				if (activeIndexByType[activeType] != -1)
				{
					targetBall[currIndex] = WallBubbleBlock.objList[activeIndexByType[activeType]];
					activeIndexByType[activeType]++;
					if (activeIndexByType[activeType] > WallBubbleBlock.objList.Length)
					{
						activeIndexByType[activeType] = 0;
						activeType++;
					}
					
					return true;
				}
				
				activeIndexByType[activeType] = 0;
				activeType++;
				return false;
				
			case 18:
				activeIndexByType[activeType] = BombBall.GetFirstBalls(activeIndexByType[activeType]);
				if (activeIndexByType[activeType] != -1)
				{
					targetBall[currIndex] = BombBall.objList[activeIndexByType[activeType]];
					activeIndexByType[activeType]++;
					if (activeIndexByType[activeType] > BombBall.objList.Length)
					{
						activeIndexByType[activeType] = 0;
						activeType++;
					}
					
					return true;
				}
				
				activeIndexByType[activeType] = 0;
				activeType++;
				return false;
		}
		
		return false;
	}
	
	/// <summary>
	/// Linear scan for the nearest live ball on the owner's level that carries the 131072 bit.
	/// Returns null when none qualifies. Only a strictly smaller distance replaces the best, so a
	/// tie keeps the earlier index.
	/// </summary>
	public BallObj FindClosestBall()
	{
		int ballInc  = -1;
		float distance  = 10000000;
		float currDist = 1000000;
		
		BallObj[] ballList = MidGame.CurrentLevel().ballList;
		for (int i = 0; i < ballList.Length; i++)
		{
			BallObj ball = ballList[i];
			if (ball != null && !ball.Deleted() && ball.currentLevel == ownerPlayer.currentLevel && (ball.classFlags & 131072) != 0)
			{
				currDist = ball.pos.distance(ownerPlayer.pos);
				if (currDist < distance)
				{
					ballInc  = i;
					distance = currDist;
				}
			}
		}

		if (ballInc > -1)
		{
			return ballList[ballInc];
		}
		
		return null;
	}
	
	/// <summary>
	/// Returns the slot index, below currListSize, of the stored target farthest from the player.
	/// Empty slots are skipped. If every slot is empty, or every target sits at distance 0, slot 0
	/// is returned.
	/// </summary>
	public int FindFarthestDist()
	{
		float currDist = 0;
		int farthestBall = 0;
		float farthestDist  = 0;
		
		for (int i = 0; i < currListSize; i++)
		{
			if (targetBall[i] != null)
			{
				currDist = targetBall[i].pos.distance(ownerPlayer.pos);
				if (currDist > farthestDist)
				{
					farthestBall = i;
					farthestDist = currDist;
				}
			}
		}
		
		return farthestBall;
	}

	/// <summary>
	/// Returns true when the nearest qualifying ball is at least distOffScreen away. Failing that,
	/// it returns true when any stored target without the 131072 bit is at least distOffScreenShort
	/// away. With no qualifying ball, the first test is false. The second scan covers all
	/// MAX_LIST_SIZE slots, not only currListSize.
	/// </summary>
	public bool TestDistanceActivate()
	{
		bool shouldActivate = false;
		
		// find closest mob
		// if closest mob is too far away, activate arrow
		BallObj closeBall = FindClosestBall();
		if (closeBall != null && closeBall.pos.distance(ownerPlayer.pos) >= distOffScreen)
		{
			shouldActivate = true;
		}
		
		// find any targetable blocks that are set to appear
		// if any are outside off-screen distance offScreenShort, activate arrow
		if (!shouldActivate)
		{
			for (int i = 0; i < targetBall.Length; i++)
			{
				PigGameObj nailDevice = targetBall[i];
				if (nailDevice != null && (nailDevice.classFlags & 131072) == 0)
				{
					if (nailDevice.pos.distance(ownerPlayer.pos) >= distOffScreenShort)
					{
						shouldActivate = true;
					}
				}
			}
		}

		return shouldActivate;
	}
	
	public void ActivateArrow()
	{
		// Activation needs a single-player campaign and a loaded level whose goal is not a
		// multiplayer one. Otherwise the state is left unchanged.
		if (MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.SINGLE_PLAYER && MidGame.CurrentLevel() != null && !MidGame.CurrentLevel().MultiplayerGoalType())
		{
			SetState(STATE_ACTIVE);
		}
	}

	public void DeactivateArrow()
	{
	}
	
	public override void LoadContent()
	{
		base.LoadContent();
		
		idleAnimIndex = 37;
		
		int loadX = 32;
		int loadY = 32;
		cellWidth  = 64;
		cellHeight = 64;

		InitAnim(idleAnimIndex,  true,  loadX,   loadY,   new Point(1, 18), 2);
		
		respondsToBarf = false;
		
		PlayAnim(idleAnimIndex, 1f);
		StopAnim();

		// Leaves the arrow inactive with empty slots until ActivateArrow runs. This path does not
		// touch ownerPlayer, so it can run before an owner is assigned.
		SetState(STATE_INACTIVE);
		
		// Within closeDistSqr, meaning lockDist plus two half hit widths, the arrow is hidden.
		// Example: with hitWidthHalf 16, closeDistSqr is (200 + 32)^2 = 53824, against farDistSqr
		// 360000. Both fields are static, so the last instance loaded sets them for all.
		farDistSqr = (600) * (600);
		
		closeDistSqr = (lockDist + 2 * hitWidthHalf) * (lockDist + 2 * hitWidthHalf);
	}

	public override void Update(FrameTime frameTime)
	{
		// The frame step multiplied by lm drives currentStateTime and every timer below.
		float step = frameTime.GetStep() * lm;

		// THE PLAYER, DUMMY, IS THE OWNER, NOT THIS!!!!
		currentStateTime += step;
		if (ownerPlayer != null)
		{
			bool checkDistance = false;
			int  doNum = 0;

			// Targets are rebuilt only when ballRecheckTimer fires, in either state, so the ball
			// list is scanned once per period rather than every frame.
			ballRecheckTimer.update(step);
			if (ballRecheckTimer.isReady())
			{
				ballRecheckTimer.reset();
				checkDistance = true;
			}

			if (checkDistance)
			{
				SetTargetBall();
			}
		}

		if(currentAnim != null)
		{
			currentAnim.Update(frameTime);
		}
		
		currentStateTime += step;
		
		switch (currentState)
		{
			case STATE_ACTIVE:
				triggerTimer.update(step);
				break;
				
			case STATE_INACTIVE:
				triggerTimer.update (step);
				break;
		}
	}

	public override void Draw()
	{
		// Draws nothing unless the arrow is active. For each used slot, pos becomes the player
		// position plus (lockDist, 0) rotated toward the target, and angle is set to match in
		// degrees. A slot with no target gets a position from the player's angle but is not drawn.
		// Example: with the player at (0,0) and a target at (0,500), the arrow sits at (0,200),
		// 300 from the target, which is 90000 squared.
		if (!hackNoDraw && !MidGame.captureVideoSpecial && currentState == STATE_ACTIVE && targetBall != null)
		{
			currentAnim.ClampFrameNum();
			float currAngle = MathHelp.toRadians(ownerPlayer.angle);

			for (int i = 0; i < currListSize; i++)
			{
				scrapVec1.set(lockDist, 0);
				currAngle = MathHelp.toRadians(ownerPlayer.angle);
				if (targetBall[i] != null)
				{
					scrapVec2.set(targetBall[i].pos);
					scrapVec2.subtract(ownerPlayer.pos);
					scrapVec2.normalize();
					
					currAngle = MathHelp.VectorToAng(scrapVec2);
				}
				
				MathHelp.RotateVector(scrapVec1, currAngle);
				scrapVec1.add(ownerPlayer.pos);
				pos.set(scrapVec1);
				angle = MathHelp.toDegrees(currAngle);

				if (targetBall[i] != null)
				{
					float distSqr = Vec2.distanceSquared(pos, targetBall[i].pos);
					// Beyond farDistSqr, the arrow is drawn as PlayAnim and StopAnim leave it.
					// Between the two thresholds, frame 1 is shown. Within closeDistSqr nothing is
					// drawn, so the arrow disappears near its target.
					if (distSqr > farDistSqr)
					{
						PlayAnim(idleAnimIndex, 1f);
						StopAnim();
						currentAnim.Draw(pos, angle, origin, scale, color, 0);
					}
					else if ((distSqr > closeDistSqr))
					{
						PlayAnim(idleAnimIndex, 1f);
						StopAnim();
						SetAnimFrame(1);
						currentAnim.Draw(pos, angle, origin, scale, color, 0);
					}
				}
			}
		}
	}

	// because the drawing is generic, not specific, to the player,
	// I'm having a special draw to external sources.
	public void DrawExternal(Vec2 newPos)
	{
		// pos and angle are overwritten for each slot in Draw. This call therefore uses the angle
		// of the last slot Draw processed, with only the position replaced.
		currentAnim.ClampFrameNum();
		currentAnim.Draw(newPos, angle, origin, scale, color, 0);
	}
}
