/*
 * Level-side collision queries, per-frame update order and drawing helpers for the level's object
 * lists. The hit tests all share the static CollHelp.resultCollHit and CollHelp.finalCollHit
 * records: each test writes resultCollHit, accepted hits are gathered in finalCollHit, and at the
 * end finalCollHit is copied back into resultCollHit so callers can read hit details after the
 * returned object. The list lengths used by those tests (the ...Curr fields) are the counts
 * returned by UpdateAll in UpdateObjects and UpdateObjectsStatic, so queries see the lists as of
 * the last update. Update sequences background, game mode, objects, the ball arrow, collision and
 * the win test.
 */
using UnityEngine;

public partial class LevelObj : PigGameObj
{
	/// <summary>
	/// Circle query over the active environment list, then optionally players, balls and ceilings.
	/// A candidate must share a bit with testCollFlags (environment and ceilings only), avoid both
	/// ignored class types and match classTypeOnly unless it is -1. Returns the object held in
	/// finalCollHit, or null when nothing was accepted.
	/// </summary>
	public PigGameObj CircleHitAllObjs(Vec2 testPos, float testRadius, int testCollFlags, int classTypeIgnore, int classTypeIgnore2, int classTypeOnly, bool testPlayer, bool testBalls, bool testCeilings)
	{
		PigGameObj pigGameObj = null;
		CollHelp.finalCollHit.Reset();
		for (int i = 0; i < this.envCollActiveListCurr; i++)
		{
			pigGameObj = this.envCollActiveList[i];
			if ((testCollFlags & pigGameObj.collFlags) != 0 && pigGameObj.classType != classTypeIgnore && pigGameObj.classType != classTypeIgnore2 && (classTypeOnly == -1 || classTypeOnly == pigGameObj.classType) && CollHelp.CircleCircleHit(testPos, testRadius, pigGameObj.pos, pigGameObj.hitWidthHalf, true))
			{
				CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, pigGameObj);
				if (pigGameObj.breakable)
				{
					CollHelp.finalCollHit.breakableCount++;
				}
			}
		}
		if (testPlayer)
		{
			// With no map active every non-null, collidable, undeleted player is tested; on the
			// map only mapPlayerNew is tested, with no null or collision checks.
			if (MidGame.mapActive == 0)
			{
				foreach (Player player in MidGame.staticMidGame.playerList)
				{
					if (player != null && player.CollOn() && !player.Deleted() && CollHelp.CircleCircleHit(testPos, testRadius, player.pos, player.hitWidthHalf, true))
					{
						CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, player);
					}
				}
			}
			else
			{
				Player mapPlayerNew = MidGame.staticMidGame.mapPlayerNew;
				if (CollHelp.CircleCircleHit(testPos, testRadius, mapPlayerNew.pos, mapPlayerNew.hitWidthHalf, true))
				{
					CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, mapPlayerNew);
				}
			}
		}
		if (testBalls)
		{
			foreach (BallObj ballObj in this.ballList)
			{
				if (ballObj != null && !ballObj.Deleted() && ballObj.classType != classTypeIgnore && ballObj.classType != classTypeIgnore2)
				{
					if (classTypeOnly == -1 || classTypeOnly == ballObj.classType)
					{
						// Jumping balls are only hittable when ceilings are also being tested;
						// non-jumping balls are always eligible.
						if (ballObj.currentState != BallObj.STATE_JUMPING || (ballObj.currentState == BallObj.STATE_JUMPING && testCeilings))
						{
							if (CollHelp.CircleCircleHit(testPos, testRadius, ballObj.pos, ballObj.hitWidthHalf, true))
							{
								CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, ballObj);
							}
						}
					}
				}
			}
		}
		if (testCeilings)
		{
			pigGameObj = null;
			CollHelp.finalCollHit.Reset();
			for (int j = 0; j < this.ceilingListCurr; j++)
			{
				pigGameObj = this.ceilingList[j];
				if (pigGameObj != null && (testCollFlags & pigGameObj.collFlags) != 0 && pigGameObj.classType != classTypeIgnore && pigGameObj.classType != classTypeIgnore2 && (classTypeOnly == -1 || classTypeOnly == pigGameObj.classType) && pigGameObj.CollOn() && !pigGameObj.Deleted() && CollHelp.CircleCircleHit(testPos, testRadius, pigGameObj.pos, pigGameObj.hitWidthHalf, true))
				{
					CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, pigGameObj);
				}
			}
		}
		// Publishes the gathered result through resultCollHit so callers read the same record the
		// per-object tests use.
		CollHelp.resultCollHit.Copy(CollHelp.finalCollHit);
		return (PigGameObj)CollHelp.resultCollHit.gameObj;
	}

	
	/// <summary>
	/// Line query against static and dynamic floors that keeps the hit nearest the line start. A
	/// new hit replaces the stored one only when its t is smaller than the stored t. testCollFlags
	/// of 0 accepts any static floor; the two ignore values and classTypeOnly default to -1, where
	/// classTypeOnly == -1 means any class.
	/// </summary>
	public PigGameObj LineHitFloorObjs(Vec2 linePos1, Vec2 linePos2, int testCollFlags, int classTypeIgnore, int classTypeIgnore2 = -1, int classTypeOnly = -1)
	{
		PigGameObj pigGameObj = null;
		CollHelp.finalCollHit.Reset();
		for (int i = 0; i < this.floorListCurr; i++)
		{
			pigGameObj = this.floorList[i];
			if (pigGameObj != null && pigGameObj.classType != classTypeIgnore && pigGameObj.classType != classTypeIgnore2 && ((testCollFlags & pigGameObj.collFlags) != 0 || testCollFlags == 0) && (classTypeOnly == -1 || classTypeOnly == pigGameObj.classType) && !pigGameObj.Deleted() && CollHelp.LineRectHitInternal(linePos1, linePos2, pigGameObj.collRect.extentPts) && CollHelp.resultCollHit.t < CollHelp.finalCollHit.t)
			{
				CollHelp.finalCollHit.Copy(CollHelp.resultCollHit);
				// The gameObj is set after Copy, so the winning floor is attached to the copied
				// hit data.
				CollHelp.finalCollHit.gameObj = pigGameObj;
			}
		}
		// Unlike the static floor list, collision flags are not tested for dynamic floors.
		for (int j = 0; j < this.floorDynamicListCurr; j++)
		{
			pigGameObj = this.floorDynamicList[j];
			if (pigGameObj != null && pigGameObj.classType != classTypeIgnore && pigGameObj.classType != classTypeIgnore2 && (classTypeOnly == -1 || classTypeOnly == pigGameObj.classType) && !pigGameObj.Deleted() && CollHelp.LineRectHitInternal(linePos1, linePos2, pigGameObj.collRect.extentPts) && CollHelp.resultCollHit.t < CollHelp.finalCollHit.t)
			{
				CollHelp.finalCollHit.Copy(CollHelp.resultCollHit);
				CollHelp.finalCollHit.gameObj = pigGameObj;
			}
		}
		CollHelp.resultCollHit.Copy(CollHelp.finalCollHit);
		return (PigGameObj)CollHelp.resultCollHit.gameObj;
	}

	
	/// <summary>
	/// Same nearest-t line query as LineHitFloorObjs, limited to the floorTopGameplay list, with a
	/// flags value of 0 matching any object.
	/// </summary>
	public PigGameObj LineHitFloorTopObjs(Vec2 linePos1, Vec2 linePos2, int testCollFlags, int classTypeIgnore, int classTypeIgnore2, int classTypeOnly)
	{
		PigGameObj pigGameObj = null;
		CollHelp.finalCollHit.Reset();
		for (int i = 0; i < this.floorTopGameplayListCurr; i++)
		{
			pigGameObj = this.floorTopGameplayList[i];
			if (pigGameObj != null && pigGameObj.classType != classTypeIgnore && pigGameObj.classType != classTypeIgnore2 && ((testCollFlags & pigGameObj.collFlags) != 0 || testCollFlags == 0) && (classTypeOnly == -1 || classTypeOnly == pigGameObj.classType) && !pigGameObj.Deleted() && CollHelp.LineRectHitInternal(linePos1, linePos2, pigGameObj.collRect.extentPts) && CollHelp.resultCollHit.t < CollHelp.finalCollHit.t)
			{
				CollHelp.finalCollHit.Copy(CollHelp.resultCollHit);
				CollHelp.finalCollHit.gameObj = pigGameObj;
			}
		}
		CollHelp.resultCollHit.Copy(CollHelp.finalCollHit);
		return (PigGameObj)CollHelp.resultCollHit.gameObj;
	}

	
	public bool LevelGoalReached()
	{
		return this.levelGoalReached;
	}

	
	/// <summary>
	/// playerWinIndex is not stored; only the reached flag is set, and Reset clears it.
	/// </summary>
	public void LevelGoalReached(int playerWinIndex)
	{
		this.levelGoalReached = true;
	}

	
	public int GoalType()
	{
		// Refreshes the cached goalType from the game mode when one exists; otherwise the last
		// cached value is returned.
		if (this.gameMode != null)
		{
			this.goalType = this.gameMode.goalType;
		}
		return this.goalType;
	}

	
	public int GoalAmount()
	{
		return this.levelGoalMax;
	}

	
	/// <summary>
	/// Picks a player for thisPig to go after, or null during the intro, after the goal is reached
	/// or when nobody qualifies. attackRange is compared with squared distance, so it is a squared
	/// range. Three rules: plusSize &lt; 0 takes the nearest player; pigType 3 takes the nearest
	/// player with at least thisPig.ballCount + plusSize balls; otherwise it takes the in-range
	/// player with the most balls, at least that same amount.
	/// </summary>
	public Player PigShouldAttack(Player thisPig, float attackRange, int plusSize)
	{
		if (!this.levelGoalReached && !this.inIntro)
		{
			Player[] playerList = MidGame.staticMidGame.playerList;
			int bestBallCount = thisPig.ballCount + plusSize;
			float bestDistance = attackRange;
			int bestIndex = -1;
			for (int i = 0; i < playerList.Length; i++)
			{
				Player player = playerList[i];
				if (player != null && thisPig != player && player.CollOn() && !player.Deleted())
				{
					PigGameObj.scrapVec1.set(player.pos);
					float distanceSquared = PigGameObj.scrapVec1.distanceSquared(thisPig.pos);
					// The nearest-player branches shrink bestDistance on every accepted player, so
					// later players must be at least as close.
					if (plusSize < 0)
					{
						if (distanceSquared <= bestDistance)
						{
							bestDistance = distanceSquared;
							bestBallCount = player.ballCount;
							bestIndex = i;
						}
					}
					else if (thisPig.pigType == 3)
					{
						if (distanceSquared <= bestDistance && player.ballCount >= thisPig.ballCount + plusSize)
						{
							bestDistance = distanceSquared;
							bestBallCount = player.ballCount;
							bestIndex = i;
						}
					}
					else if (distanceSquared <= bestDistance && player.ballCount >= bestBallCount)
					{
						bestBallCount = player.ballCount;
						bestIndex = i;
					}
				}
			}
			if (bestIndex > -1)
			{
				return playerList[bestIndex];
			}
		}
		return null;
	}

	
	public void TestWinConditions()
	{
		// Win conditions are not evaluated again once the goal is reached.
		if (!this.levelGoalReached)
		{
			this.gameMode.testWinConditions();
		}
	}

	
	/// <summary>
	/// Counts objects of class checkClass that are non-null, not deleted and belong to thisLevel;
	/// other levels' objects in a shared list are excluded.
	/// </summary>
	public static int CountLiveObjs(LevelObj thisLevel, PigGameObj[] objList, int checkClass)
	{
		int count = 0;
		foreach (PigGameObj pigGameObj in objList)
		{
			if (pigGameObj != null && !pigGameObj.Deleted() && pigGameObj.currentLevel == thisLevel)
			{
				if (pigGameObj.classType == checkClass)
				{
					count++;
				}
			}
		}
		return count;
	}

	
	/// <summary>
	/// Only the far-back and floor lists are updated here; their returned counts become the loop
	/// bounds used by the floor line query.
	/// </summary>
	private void UpdateObjectsStatic(FrameTime frameTime)
	{
		this.farBackListCurr = PigGameObj.UpdateAll(frameTime, this.farBackList);
		this.floorListCurr = PigGameObj.UpdateAll(frameTime, this.floorList);
	}

	
	private void UpdateObjects(FrameTime frameTime)
	{
		// With the debug flag off, objects are not updated and every Curr count keeps its previous
		// value.
		if (!MidGame.debugDoGameActionUpdate)
		{
			return;
		}
		// Moving and hit ball lists go through NoUpdateAllCheckDelete rather than UpdateAll; its
		// return value is still taken as the new count.
		this.ballListMovingCurr = PigGameObj.NoUpdateAllCheckDelete(this.ballListMoving);
		this.ballListBarfCurr = PigGameObj.UpdateAll(frameTime, BarfBlob.objList);
		this.hitBallListCurr = PigGameObj.NoUpdateAllCheckDelete(this.hitBallList);
		this.floorDynamicListCurr = PigGameObj.UpdateAll(frameTime, this.floorDynamicList);
		this.floorTopGameplayListCurr = PigGameObj.UpdateAll(frameTime, this.floorTopGameplayList);
		this.wallListCurr = PigGameObj.UpdateAll(frameTime, this.wallList);
		this.ceilingListCurr = PigGameObj.UpdateAll(frameTime, this.ceilingList);
		this.pillBugListCurr = PigGameObj.UpdateAll(frameTime, this.pillBugList);
		this.decorListCurr = PigGameObj.UpdateAll(frameTime, this.decorList);
		this.otherListCurr = PigGameObj.UpdateAll(frameTime, this.otherList);
		LevelObj.boostTrailListCurr = PigGameObj.UpdateAll(frameTime, BoostTrail.objList);
		this.ballListCurr = PigGameObj.UpdateAll(frameTime, this.ballList);
		// The yellow-ball count is only recomputed when flagged, and Update reads it right after
		// this call to drive the ball arrow.
		if (this.ballCountNeedsUpdate)
		{
			this.yellowBallListCurr = this.gameMode.getYellowBallsLeft();
			this.ballCountNeedsUpdate = false;
		}
		// Pressing Q logs every list count in one message for inspection.
		if (Input.GetKeyDown(KeyCode.Q))
		{
			Debug.Log(string.Concat(new string[]
			{
				"ballListMovingCurr=",
				this.ballListMovingCurr.ToString(),
				"\nballListBarfCurr=",
				this.ballListBarfCurr.ToString(),
				"\nhitBallListCurr=",
				this.hitBallListCurr.ToString(),
				"\nfarBackListCurr=",
				this.farBackListCurr.ToString(),
				"\nfloorListCurr=",
				this.floorListCurr.ToString(),
				"\nfloorDynamicListCurr=",
				this.floorDynamicListCurr.ToString(),
				"\nfloorTopGameplayListCurr=",
				this.floorTopGameplayListCurr.ToString(),
				"\nwallListCurr=",
				this.wallListCurr.ToString(),
				"\nceilingListCurr=",
				this.ceilingListCurr.ToString(),
				"\npillBugListCurr=",
				this.pillBugListCurr.ToString(),
				"\ndecorListCurr=",
				this.decorListCurr.ToString(),
				"\notherListCurr=",
				this.otherListCurr.ToString(),
				"\nbackListCurr=",
				this.backListCurr.ToString(),
				"\nboostTrailListCurr=",
				LevelObj.boostTrailListCurr.ToString(),
				"\nballListCurr=",
				this.ballListCurr.ToString(),
				"\nyellowBallListCurr=",
				this.yellowBallListCurr.ToString()
			}));
		}
	}

	
	public override void Update(FrameTime frameTime)
	{
		// Ghosting applies a speed modifier to the map's frame time when the map is active, and to
		// this frame time otherwise, each only while unpaused.
		if (this.ghostingOn)
		{
			if (MidGame.MapActive())
			{
				if (!MidGame.staticMidGame.mapFrameTime.Paused())
				{
					MidGame.staticMidGame.mapFrameTime.UpdateSpeedModMedal(LevelObj.ghostTimeSpeedMod);
				}
			}
			else if (!frameTime.Paused())
			{
				frameTime.UpdateSpeedModMedal(LevelObj.ghostTimeSpeedMod);
			}
		}
		this.goalType = this.gameMode.goalType;
		this.currentBack.Update(frameTime);
		this.gameMode.Update(frameTime);
		// Objects update after the game mode and before the arrow check, so the arrow sees this
		// frame's yellowBallListCurr.
		this.UpdateObjects(frameTime);
		Player player = MidGame.staticMidGame.playerList[0];
		if (player != null && !MidGame.MapActive() && player.activeInLevel && !player.Deleted())
		{
			// The arrow turns on when fewer yellow balls remain than the player's ArrowOnAt
			// threshold, or the arrow's distance test passes, and only if the mode shows it. It
			// turns off only when the count is strictly above the threshold, so a count equal to
			// it leaves the arrow as it is.
			if ((this.yellowBallListCurr < player.ArrowOnAt() || player.pigArrow.TestDistanceActivate()) && player.pigArrow.currentState == PigBallArrow.STATE_INACTIVE)
			{
				if (this.gameMode.showsBallArrow)
				{
					player.pigArrow.ActivateArrow();
				}
			}
			else if (this.yellowBallListCurr > player.ArrowOnAt() && player.pigArrow.currentState == PigBallArrow.STATE_ACTIVE)
			{
				player.pigArrow.DeactivateArrow();
			}
		}
		// Collision runs after all movement updates, and the win test after collision, only during
		// running gameplay with no menu open.
		if (MidGame.debugDoCollision)
		{
			this.RunCollision();
		}
		if (MidGame.staticMidGame.LevelGameplayRunning() && MidGame.staticMidGame.getCurrentMenu() == null)
		{
			this.TestWinConditions();
		}
	}

	
	public override void PostUpdate(FrameTime frameTime)
	{
		PillBugPCGhost.UpdateSounds();
		// Walks playerListAll rather than playerList, post-updating every live player that is
		// active in the level.
		for (int i = 0; i < MidGame.staticMidGame.playerListAll.Length; i++)
		{
			Player player = MidGame.staticMidGame.playerListAll[i];
			if (player != null && !player.Deleted() && player.activeInLevel)
			{
				player.PostUpdate(frameTime);
			}
		}
		PigGameObj.PostUpdateAll(frameTime, UnlockMoverGroup.objList);
	}

	
	private void DrawCountdown()
	{
		// isScreen is set for the duration so the text is placed in screen coordinates, and it is
		// cleared before returning.
		BatchQuad.isScreen = true;
		if (this.gameMode.tieBreakerActive)
		{
			float scaleVal = 4f;
			string text = "Tiebreaker";
			PigGameBase.fontDrawer.Scale(scaleVal);
			PigGameBase.fontDrawer.SetColor(0f, 0f, 0f, 0.25f);
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.AppendLocal(text);
			// The first pass draws a dark translucent copy offset by 15 in x and y as a shadow;
			// the second draws the light text centred on screen.
			float x = 15f;
			PigGameObj.scrapDrawVec1.set(CalnoLioBase.GameWidth * 0.5f - PigGameBase.fontDrawer.getWidth() * 0.5f + x, CalnoLioBase.GameHeight * 0.5f - PigGameBase.fontDrawer.getHeight() * 0.5f + x);
			PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
			PigGameBase.fontDrawer.Scale(scaleVal);
			PigGameBase.fontDrawer.SetColor(1f, 1f, 0.9f, 0.6f);
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.AppendLocal(text);
			PigGameObj.scrapDrawVec1.set(CalnoLioBase.GameWidth * 0.5f - PigGameBase.fontDrawer.getWidth() * 0.5f, CalnoLioBase.GameHeight * 0.5f - PigGameBase.fontDrawer.getHeight() * 0.5f);
			PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
		}
		else if (this.gameMode.countdownValue > 0 && this.gameMode.countdownValue <= this.gameMode.countdownShowMax)
		{
			PigGameBase.fontDrawer.Scale(14f);
			PigGameBase.fontDrawer.SetColor(0.4f, 0f, 0f, 0.5f);
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.Append(this.gameMode.countdownValue);
			PigGameObj.scrapDrawVec1.set(CalnoLioBase.GameWidth * 0.5f - PigGameBase.fontDrawer.getWidth() * 0.5f, CalnoLioBase.GameHeight * 0.5f - PigGameBase.fontDrawer.getHeight() * 0.5f);
			PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
		}
		BatchQuad.isScreen = false;
	}

	
	private void DrawPlayerShadows()
	{
		// On the map only the current player gets a shadow; otherwise every active, undeleted
		// player does. Both cases draw only grounded players (jumpPosZ <= 0), leaving airborne
		// shadows to DrawPlayer.
		if (MidGame.MapActive())
		{
			Player player = MidGame.CurrentPlayer();
			if (player != null && player.activeInLevel && player.jumpPosZ <= 0f)
			{
				player.DrawShadow();
			}
		}
		else
		{
			for (int i = 0; i < MidGame.staticMidGame.playerList.Length; i++)
			{
				Player player = MidGame.staticMidGame.playerList[i];
				if (!player.Deleted() && player.activeInLevel && player.jumpPosZ <= 0f)
				{
					player.DrawShadow();
				}
			}
		}
	}

	
	private void DrawPlayerEasyViewSymbols()
	{
		if (MidGame.MapActive())
		{
			return;
		}
		// Easy-view symbols are drawn only in multiplayer and never on the map.
		if (this.MultiplayerActive())
		{
			for (int i = 0; i < MidGame.staticMidGame.playerList.Length; i++)
			{
				Player player = MidGame.staticMidGame.playerList[i];
				if (!player.Deleted() && player.activeInLevel)
				{
					player.DrawEasyViewSymbol();
				}
			}
		}
	}

	
	/// <summary>
	/// Draws a player once, in the pass whose row limit blockYCheck lies below the player's
	/// adjusted foot position and whose isJumping matches whether the player is airborne. Players
	/// with drawComplete set are skipped.
	/// </summary>
	private void DrawPlayer(Player playerObj, float blockYCheck, bool isJumping)
	{
		if (playerObj != null && playerObj.activeInLevel && !playerObj.drawComplete)
		{
			PigGameObj.PrepScrapDrawVecsPosWithZ(playerObj.jumpPosZ);
			// The foot value is pos.y + 28 + hitWidthHalf, minus twice scrapDrawVec1.y as prepared
			// from jumpPosZ by the call above.
			if (playerObj.pos.y + 28f + playerObj.hitWidthHalf - 2f * PigGameObj.scrapDrawVec1.y < blockYCheck && (playerObj.jumpPosZ > 0f == isJumping))
			{
				// Airborne players get their shadow drawn just before the body, since
				// DrawPlayerShadows only handles grounded ones.
				if (playerObj.jumpPosZ > 0f)
				{
					playerObj.DrawShadow();
				}
				playerObj.Draw();
			}
		}
	}

	
	private void DrawWallUnder()
	{
		WallBlock[] wallRow = null;
		WallBlock wallBlock = null;
		for (int i = 0; i < this.wallSortedMatrix.Length; i++)
		{
			wallRow = this.wallSortedMatrix[i];
			if (wallRow != null)
			{
				for (int j = 0; j < wallRow.Length; j++)
				{
					wallBlock = wallRow[j];
					if (wallBlock != null && !wallBlock.Deleted())
					{
						// Static-rendered blocks only add their quads while staticDrawn is false;
						// dynamic blocks switch BatchQuad to Dynamic mode before drawing, and the
						// mode is not restored afterwards.
						if (wallBlock.useStaticRendering)
						{
							if (!this.staticDrawn && wallBlock.drawOn)
							{
								wallBlock.AddQuad();
							}
						}
						else if (wallBlock.drawOn)
						{
							BatchQuad.mode = BatchQuad.DrawMode.Dynamic;
							wallBlock.DrawUnder();
						}
					}
				}
			}
		}
	}

	
	private void DrawGhostOverlay(Vec2 newpos)
	{
		// Blue-tinted full-screen sprite centred on newpos, scaled by the inverse of the camera
		// zoom so it keeps covering the view when zoomed.
		this.fullscreenSprite.SetColor(0.1f, 0f, 1f, 1f);
		this.fullscreenSprite.Alpha(LevelObj.fullscreenAlphaDark);
		PigGameObj.scrapDrawVec1.set(newpos);
		PigGameObj.PrepScrapDrawVecsCameraPosInverseNoRes(PigGameObj.scrapDrawVec1);
		this.fullscreenSprite.scale.set(LevelObj.fullscreenScaleX / PigGameObj.camera2D.zoom, LevelObj.fullscreenScaleX / PigGameObj.camera2D.zoom);
		PigGameObj.scrapDrawVec1.subtract(this.fullscreenSprite.getWidth() * 0.5f, this.fullscreenSprite.getHeight() * 0.5f);
		this.fullscreenSprite.pos.set(PigGameObj.scrapDrawVec1);
		this.fullscreenSprite.Draw();
		// Converts the screen origin into world space: shift by half the game size, divide by
		// zoom, shift back, then add the camera position. Example: width 1280 and zoom 2 give x =
		// (0 - 640) / 2 + 640 = 320, plus the camera x.
		PigGameObj.scrapVec2.set(0f, 0f);
		PigGameObj.scrapVec2.x -= CalnoLioBase.GameWidth * 0.5f;
		PigGameObj.scrapVec2.y -= CalnoLioBase.GameHeight * 0.5f;
		PigGameObj.scrapVec2.x /= PigGameObj.camera2D.Zoom();
		PigGameObj.scrapVec2.y /= PigGameObj.camera2D.Zoom();
		PigGameObj.scrapVec2.x += CalnoLioBase.GameWidth * 0.5f;
		PigGameObj.scrapVec2.y += CalnoLioBase.GameHeight * 0.5f;
		PigGameObj.scrapVec1.set(PigGameObj.camera2D.pos);
		PigGameObj.scrapVec2.add(PigGameObj.scrapVec1);
		// Tiles ghost faces over a 16-row by 17-column grid (rows -3 to 12, columns -1 to 15) of
		// 128-unit tiles scaled by zoom, cycling face indices 0 to 3.
		int faceIndex = 0;
		int columns = 15;
		int rows = 12;
		float waveOffset = 0f;
		float tileSize = 128f;
		float halfTile = tileSize * 0.5f;
		for (int i = -3; i < rows + 1; i++)
		{
			for (int j = -1; j < columns + 1; j++)
			{
				PigGameObj.scrapDrawVec1.set(j * tileSize / PigGameObj.camera2D.zoom, i * tileSize / PigGameObj.camera2D.zoom);
				// Each column sways vertically with time; amplitude is 64 + (j - 15) * 32, so
				// column 15 moves by 64 and column -1 by -448, giving a sloped wave.
				waveOffset = (halfTile + (j - columns) * halfTile * 0.5f) * Mathf.Sin(0.0006f * MidGame.staticMidGame.frameTime.getCurrentTime());
				PigGameObj.scrapDrawVec1.y += waveOffset;
				PigGameObj.scrapDrawVec1.add(PigGameObj.scrapVec2);
				WallGhostBlock.staticThis.DrawFace(faceIndex, PigGameObj.scrapDrawVec1);
				faceIndex++;
				if (faceIndex >= 4)
				{
					faceIndex = 0;
				}
			}
		}
	}

	
	public void DrawAllBalls_Expensive()
	{
		// drawListType is set to 2 before DrawAll, and is left at that value afterwards.
		LevelObj.drawListType = 2;
		PigGameObj.DrawAll(this.ballList, this.ballListCurr);
	}
}
