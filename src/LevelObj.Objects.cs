/*
 * Keeps the level's fixed-size object slot arrays and runs per-frame collision between their
 * contents. The GetNew* methods put an object into the first free slot of one array, clearing
 * slots whose objects report Deleted() as they scan. Several of them also register the object in
 * the environment collision list, whose high-water mark envCollListCurr bounds the active list
 * that RunCollision rebuilds at the start of each pass. The line-hit queries then test only that
 * active list, keep the hit with the smallest t in CollHelp.finalCollHit, and copy it back into
 * CollHelp.resultCollHit for the caller, so RunCollision has to have built the list first.
 */
using System;
using UnityEngine;

public partial class LevelObj : PigGameObj
{
	/// <summary>
	/// Writes into the caller's vector and keeps a 2-block margin on each side, 64 units per block;
	/// with layoutBlockWidth 20, x lands in [2, 18) blocks, i.e. levelExtentsMin.x + [128, 1152).
	/// </summary>
	public void GetRandomPosInLevel(Vec2 workVec)
	{
		System.Random rand = CalnoLioBase.Rand;
		int edgeMarginBlocks = 2;
		workVec.x = ((float)rand.NextDouble() * (float)(layoutBlockWidth - 2 * edgeMarginBlocks) + (float)edgeMarginBlocks) * 64f + levelExtentsMin.x;
		workVec.y = ((float)rand.NextDouble() * (float)(layoutBlockHeight - 2 * edgeMarginBlocks) + (float)edgeMarginBlocks) * 64f + levelExtentsMin.y;
	}

	/// <summary>
	/// Pauses only pill bugs, balls, walls, ceilings and players; the other slot arrays keep
	/// running.
	/// </summary>
	public override void onPause()
	{
		PigGameObj.PauseAll(pillBugList);
		PigGameObj.PauseAll(ballList);
		PigGameObj.PauseAll(wallList);
		PigGameObj.PauseAll(ceilingList);
		PigGameObj.PauseAll(MidGame.staticMidGame.playerList);
	}

	public override void onUnPause()
	{
		PigGameObj.UnPauseAll(pillBugList);
		PigGameObj.UnPauseAll(ballList);
		PigGameObj.UnPauseAll(wallList);
		PigGameObj.UnPauseAll(ceilingList);
		PigGameObj.UnPauseAll(MidGame.staticMidGame.playerList);
	}

	public void setInIntro(bool _inIntro)
	{
		inIntro = _inIntro;
	}

	/// <summary>
	/// Scans the whole array even after a slot is found, so every deleted entry is nulled in one
	/// pass; returns the slot index, or -1 when the array is null or full.
	/// </summary>
	public int GetNewBallObj(BallObj newObj)
	{
		int result = -1;
		if (ballList != null)
		{
			for (int i = 0; i < ballList.Length; i++)
			{
				if (ballList[i] != null && ballList[i].Deleted())
				{
					ballList[i] = null;
				}
				if (ballList[i] == null && result == -1)
				{
					ballList[i] = newObj;
					result = i;
				}
			}
		}
		return result;
	}

	public int GetNewBallObjMoving(BallObj newObj)
	{
		int result = -1;
		if (ballListMoving != null)
		{
			for (int i = 0; i < ballListMoving.Length; i++)
			{
				if (ballListMoving[i] != null && ballListMoving[i].Deleted())
				{
					ballListMoving[i] = null;
				}
				if (ballListMoving[i] == null && result == -1)
				{
					ballListMoving[i] = newObj;
					result = i;
				}
			}
		}
		return result;
	}

	public int GetNewHitBallObj(PigGameObj newObj)
	{
		int result = -1;
		if (hitBallList != null)
		{
			for (int i = 0; i < hitBallList.Length; i++)
			{
				if (hitBallList[i] != null && hitBallList[i].Deleted())
				{
					hitBallList[i] = null;
				}
				if (hitBallList[i] == null && result == -1)
				{
					hitBallList[i] = newObj;
					result = i;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Same as the two-argument form with the object also registered for environment collision.
	/// </summary>
	public int GetNewOtherObj(PigGameObj newObj)
	{
		return GetNewOtherObj(newObj, addEnvObj: true);
	}

	public int GetNewOtherObj(PigGameObj newObj, bool addEnvObj)
	{
		// The env-collision slot index is discarded; only the otherList slot is returned.
		int result = -1;
		if (otherList != null)
		{
			if (addEnvObj)
			{
				GetNewEnvCollObj(newObj);
			}
			for (int i = 0; i < otherList.Length; i++)
			{
				if (otherList[i] != null && otherList[i].Deleted())
				{
					otherList[i] = null;
				}
				if (otherList[i] == null && result == -1)
				{
					otherList[i] = newObj;
					result = i;
				}
			}
		}
		return result;
	}

	public int GetNewPostObj(PigGameObj newObj)
	{
		int result = -1;
		if (postList != null)
		{
			for (int i = 0; i < postList.Length; i++)
			{
				if (postList[i] != null && postList[i].Deleted())
				{
					postList[i] = null;
				}
				if (postList[i] == null && result == -1)
				{
					postList[i] = newObj;
					result = i;
				}
			}
		}
		return result;
	}

	public int GetNewMenuSpecialDrawObj(PigGameObj newObj)
	{
		int result = -1;
		if (menuSpecialDrawList != null)
		{
			for (int i = 0; i < menuSpecialDrawList.Length; i++)
			{
				if (menuSpecialDrawList[i] != null && menuSpecialDrawList[i].Deleted())
				{
					menuSpecialDrawList[i] = null;
				}
				if (menuSpecialDrawList[i] == null && result == -1)
				{
					menuSpecialDrawList[i] = newObj;
					result = i;
				}
			}
		}
		// Set from the slot just used, not the highest occupied one: a fill at slot 3 gives 4 even
		// if slot 7 is in use, and a failed fill gives 0.
		menuSpecialDrawListCurr = result + 1;
		return result;
	}

	public int GetNewFarBackObj(PigGameObj newObj)
	{
		// During a tile-set change nothing is stored and 1 is returned, which looks like a success
		// to a caller checking for -1.
		if (EditObjList.tileSetChangeInProgressSoHoldThePhone)
		{
			return 1;
		}
		int result = -1;
		if (farBackList != null)
		{
			for (int i = 0; i < farBackList.Length; i++)
			{
				if (farBackList[i] != null && farBackList[i].Deleted())
				{
					farBackList[i] = null;
				}
				if (farBackList[i] == null && result == -1)
				{
					farBackList[i] = newObj;
					result = i;
				}
			}
		}
		return result;
	}

	public int GetNewFloorObj(PigGameObj newObj)
	{
		if (EditObjList.tileSetChangeInProgressSoHoldThePhone)
		{
			return 1;
		}
		int result = -1;
		if (floorList != null)
		{
			for (int i = 0; i < floorList.Length; i++)
			{
				if (floorList[i] != null && floorList[i].Deleted())
				{
					floorList[i] = null;
				}
				if (floorList[i] == null && result == -1)
				{
					floorList[i] = newObj;
					result = i;
				}
			}
		}
		return result;
	}

	public int GetNewFloorDynamicObj(PigGameObj newObj)
	{
		if (EditObjList.tileSetChangeInProgressSoHoldThePhone)
		{
			return 1;
		}
		int result = -1;
		if (floorDynamicList != null)
		{
			for (int i = 0; i < floorDynamicList.Length; i++)
			{
				if (floorDynamicList[i] != null && floorDynamicList[i].Deleted())
				{
					floorDynamicList[i] = null;
				}
				if (floorDynamicList[i] == null && result == -1)
				{
					floorDynamicList[i] = newObj;
					result = i;
				}
			}
		}
		return result;
	}

	public int GetNewFloorTopGameplayObj(PigGameObj newObj)
	{
		if (EditObjList.tileSetChangeInProgressSoHoldThePhone)
		{
			return 1;
		}
		int result = -1;
		// The null check is on floorList, while the scan below runs over floorTopGameplayList.
		if (floorList != null)
		{
			// Registered for environment collision before the slot search, so this happens even if
			// the array turns out to be full.
			GetNewEnvCollObj(newObj);
			for (int i = 0; i < floorTopGameplayList.Length; i++)
			{
				if (floorTopGameplayList[i] != null && floorTopGameplayList[i].Deleted())
				{
					floorTopGameplayList[i] = null;
				}
				if (floorTopGameplayList[i] == null && result == -1)
				{
					floorTopGameplayList[i] = newObj;
					result = i;
				}
			}
		}
		return result;
	}

	public int GetNewEnvCollObj(PigGameObj newObj)
	{
		if (EditObjList.tileSetChangeInProgressSoHoldThePhone)
		{
			return 1;
		}
		int result = -1;
		if (envCollList != null)
		{
			// Recomputed from scratch on every call: it ends as one past the highest non-null
			// slot, e.g. slots 0, 1 and 5 filled gives 6, and RunCollision scans only that far.
			envCollListCurr = 0;
			for (int i = 0; i < envCollList.Length; i++)
			{
				if (envCollList[i] != null && envCollList[i].Deleted())
				{
					envCollList[i] = null;
				}
				if (envCollList[i] == null && result == -1)
				{
					envCollList[i] = newObj;
					result = i;
				}
				if (envCollList[i] != null)
				{
					envCollListCurr = i + 1;
				}
			}
		}
		return result;
	}

	public int GetNewWallObj(WallBlock newObj)
	{
		if (EditObjList.tileSetChangeInProgressSoHoldThePhone)
		{
			return 1;
		}
		int result = -1;
		if (wallList != null)
		{
			// The env-collision entry is added before a wall slot is known to exist.
			GetNewEnvCollObj(newObj);
			for (int i = 0; i < wallList.Length; i++)
			{
				// A deleted wall is overwritten in place rather than first set to null, and later
				// deleted entries are left as they are.
				if (result == -1 && (wallList[i] == null || wallList[i].Deleted()))
				{
					wallList[i] = newObj;
					result = i;
				}
			}
		}
		return result;
	}

	public int GetNewCeilingObj(PigGameObj newObj)
	{
		if (EditObjList.tileSetChangeInProgressSoHoldThePhone)
		{
			return 1;
		}
		int result = -1;
		if (ceilingList != null)
		{
			for (int i = 0; i < ceilingList.Length; i++)
			{
				if (ceilingList[i] != null && ceilingList[i].Deleted())
				{
					ceilingList[i] = null;
				}
				if (ceilingList[i] == null && result == -1)
				{
					ceilingList[i] = newObj;
					result = i;
				}
			}
		}
		return result;
	}

	public int GetNewPillBugObj(PigGameObj newObj)
	{
		int result = -1;
		if (pillBugList != null)
		{
			for (int i = 0; i < pillBugList.Length; i++)
			{
				if (pillBugList[i] != null && pillBugList[i].Deleted())
				{
					pillBugList[i] = null;
				}
				if (pillBugList[i] == null && result == -1)
				{
					pillBugList[i] = newObj;
					result = i;
				}
			}
		}
		return result;
	}

	public int GetNewDecorObj(PigGameObj newObj)
	{
		int result = -1;
		if (decorList != null)
		{
			for (int i = 0; i < decorList.Length; i++)
			{
				if (decorList[i] != null && decorList[i].Deleted())
				{
					decorList[i] = null;
				}
				if (decorList[i] == null && result == -1)
				{
					decorList[i] = newObj;
					result = i;
				}
			}
		}
		return result;
	}

	public BallObj GetBallClosest(Vec2 testPos, bool canBeBarf, int classTypeInclude)
	{
		// closeObj1 ends as the winner; closeObj2 is whichever ball held the lead just before the
		// last improvement, which is not always the second nearest overall.
		closeObj1 = null;
		closeObj2 = null;
		if (ballList != null)
		{
			int closestIndex = -1;
			float closestDistSquared = 1E+08f;
			for (int i = 0; i < ballList.Length; i++)
			{
				if (ballList[i] == null || ballList[i].Deleted())
				{
					continue;
				}
				// Leaves the loop entirely at the first live ball of a different classType, so
				// balls after it are never considered.
				if (classTypeInclude != -1 && ballList[i].classType != classTypeInclude)
				{
					break;
				}
				float distSquared = testPos.distanceSquared(ballList[i].pos);
				// Barf balls are weighted hard: 0.0001 times their distance squared makes them win
				// when allowed, and 5000 times makes them lose unless nothing else is near.
				if (ballList[i].IsTennisBarfBall())
				{
					if (canBeBarf)
					{
						distSquared *= 0.0001f;
					}
					else
					{
						distSquared *= 5000f;
					}
				}
				if (distSquared < closestDistSquared)
				{
					closestDistSquared = distSquared;
					closestIndex = i;
					closeObj2 = closeObj1;
					closeObj1 = ballList[closestIndex];
				}
			}
			if (closestIndex > -1)
			{
				return ballList[closestIndex];
			}
		}
		return null;
	}

	public Player GetPlayerClosest(Vec2 testPos)
	{
		closeObj1 = null;
		closeObj2 = null;
		Player[] playerList = MidGame.staticMidGame.playerList;
		if (playerList != null)
		{
			int closestIndex = -1;
			float closestDistSquared = 1E+08f;
			for (int i = 0; i < playerList.Length; i++)
			{
				// Players not active in the level are skipped as well as null or deleted ones.
				if (playerList[i] == null || !playerList[i].activeInLevel || playerList[i].Deleted())
				{
					continue;
				}
				float distSquared = testPos.distanceSquared(playerList[i].pos);
				if (distSquared < closestDistSquared)
				{
					closestDistSquared = distSquared;
					closestIndex = i;
					closeObj2 = closeObj1;
					closeObj1 = playerList[closestIndex];
				}
			}
			if (closestIndex > -1)
			{
				return playerList[closestIndex];
			}
		}
		return null;
	}

	public BallObj GetBallFurthest(Vec2 testPos, bool canBeBarf, int classTypeInclude)
	{
		if (ballList != null)
		{
			int furthestIndex = -1;
			float furthestDistSquared = 0f;
			for (int i = 0; i < ballList.Length; i++)
			{
				if (ballList[i] == null || ballList[i].Deleted() || ballList[i].currentLevel != this)
				{
					continue;
				}
				if (classTypeInclude != -1 && ballList[i].classType != classTypeInclude)
				{
					break;
				}
				float distSquared = testPos.distanceSquared(ballList[i].pos);
				// Every ball is scaled, barf balls by 10 when allowed and all others by 0.2. A
				// barf ball 100 units away (10000 squared) scores 100000, beating a normal ball
				// 300 away that scores 18000.
				if (ballList[i].IsTennisBarfBall() && canBeBarf)
				{
					distSquared *= 10f;
				}
				else
				{
					distSquared *= 0.2f;
				}
				if (distSquared > furthestDistSquared)
				{
					furthestDistSquared = distSquared;
					furthestIndex = i;
				}
			}
			if (furthestIndex > -1)
			{
				return ballList[furthestIndex];
			}
		}
		return null;
	}

	/// <summary>
	/// Static, so it writes the shared closeObj1/closeObj2 fields for whichever level calls it;
	/// only objects whose currentLevel is the given level count.
	/// </summary>
	public static PigGameObj GetObjClosest(PigGameObj[] gameObjList, Vec2 testPos, LevelObj currentLevelObj)
	{
		closeObj1 = null;
		closeObj2 = null;
		PigGameObj candidate = null;
		if (gameObjList != null)
		{
			int closestIndex = -1;
			float closestDistSquared = 1E+08f;
			for (int i = 0; i < gameObjList.Length; i++)
			{
				candidate = gameObjList[i];
				if (candidate == null || candidate.Deleted() || candidate.currentLevel != currentLevelObj)
				{
					continue;
				}
				float distSquared = testPos.distanceSquared(candidate.pos);
				if (distSquared < closestDistSquared)
				{
					closestDistSquared = distSquared;
					closestIndex = i;
					closeObj2 = closeObj1;
					closeObj1 = candidate;
				}
			}
			if (closestIndex > -1)
			{
				return gameObjList[closestIndex];
			}
		}
		return null;
	}

	/// <summary>
	/// Also requires the object's current animation index to equal thisAnimIndex, which assumes
	/// currentAnim is set on every live object in the list.
	/// </summary>
	public static PigGameObj GetObjClosestAnimIndex(PigGameObj[] gameObjList, int thisAnimIndex, Vec2 testPos, LevelObj currentLevelObj)
	{
		closeObj1 = null;
		closeObj2 = null;
		if (gameObjList != null)
		{
			int closestIndex = -1;
			float closestDistSquared = 1E+08f;
			for (int i = 0; i < gameObjList.Length; i++)
			{
				if (gameObjList[i] == null || gameObjList[i].Deleted() || gameObjList[i].currentLevel != currentLevelObj || gameObjList[i].currentAnim.AnimIndex() != thisAnimIndex)
				{
					continue;
				}
				float distSquared = testPos.distanceSquared(gameObjList[i].pos);
				if (distSquared < closestDistSquared)
				{
					closestDistSquared = distSquared;
					closestIndex = i;
					closeObj2 = closeObj1;
					closeObj1 = gameObjList[closestIndex];
				}
			}
			if (closestIndex > -1)
			{
				return gameObjList[closestIndex];
			}
		}
		return null;
	}

	/// <summary>
	/// Starts from 0, so an object at exactly testPos can never be chosen; returns null if none
	/// qualify.
	/// </summary>
	public PigGameObj GetObjFurthest(PigGameObj[] gameObjList, Vec2 testPos, LevelObj currentLevelObj)
	{
		if (gameObjList != null)
		{
			int furthestIndex = -1;
			float furthestDistSquared = 0f;
			for (int i = 0; i < gameObjList.Length; i++)
			{
				if (gameObjList[i] == null || gameObjList[i].Deleted() || gameObjList[i].currentLevel != currentLevelObj)
				{
					continue;
				}
				float distSquared = testPos.distanceSquared(gameObjList[i].pos);
				if (distSquared > furthestDistSquared)
				{
					furthestDistSquared = distSquared;
					furthestIndex = i;
				}
			}
			if (furthestIndex > -1)
			{
				return gameObjList[furthestIndex];
			}
		}
		return null;
	}

	/// <summary>
	/// With barf true each barf ball adds 2, so two normal balls and one barf ball count as 4; with
	/// barf false it counts 3.
	/// </summary>
	public int CountBalls(bool barf)
	{
		int ballCount = 0;
		if (ballList != null)
		{
			for (int i = 0; i < ballList.Length; i++)
			{
				if (ballList[i] != null && !ballList[i].Deleted() && ballList[i].currentLevel == this)
				{
					if (ballList[i].IsTennisBarfBall() && barf)
					{
						ballCount++;
					}
					ballCount++;
				}
			}
		}
		return ballCount;
	}

	/// <summary>
	/// For each UnlockTubeDoor with classType 69, any wall with classFlags bit 8 within 64 units
	/// (4096 squared) is switched off static rendering. Only walls below wallListCurr are checked.
	/// </summary>
	private void RunCollisionPostLoad()
	{
		for (int i = 0; i < UnlockTubeDoor.objList.Length; i++)
		{
			UnlockTubeDoor unlockTubeDoor = UnlockTubeDoor.objList[i];
			float nearDistSquared = 4096f;
			if (unlockTubeDoor == null || unlockTubeDoor.classType != 69)
			{
				continue;
			}
			for (int j = 0; j < wallListCurr; j++)
			{
				PigGameObj pigGameObj = wallList[j];
				if (pigGameObj != null && (pigGameObj.classFlags & 8) != 0)
				{
					WallBlock wallBlock = (WallBlock)pigGameObj;
					if (unlockTubeDoor.pos.distanceSquared(wallBlock.pos) <= nearDistSquared)
					{
						wallBlock.useStaticRendering = false;
					}
				}
			}
		}
	}

	public bool CollisionInitFinished()
	{
		return collisionInitFinished;
	}

	public void MapReset()
	{
		ResetBarfingPillbugs();
		ResetBarfBlobs();
	}

	/// <summary>
	/// Casts every entry to PillBugBase, so pillBugList must hold only that type or null.
	/// </summary>
	public void ResetBarfingPillbugs()
	{
		PillBugBase pillBugBase = null;
		for (int i = 0; i < pillBugList.Length; i++)
		{
			pillBugBase = (PillBugBase)pillBugList[i];
			if (pillBugBase != null && pillBugBase.CollOn() && !pillBugBase.Deleted())
			{
				pillBugBase.ResetIfBarfing();
			}
		}
	}

	public void ResetBarfBlobs()
	{
		// Deletes all barf blobs; the value returned becomes ballListBarfCurr, the bound
		// RunCollision uses for its barf-blob loops.
		ballListBarfCurr = PigGameObj.DeleteAllNoNull(BarfBlob.objList);
	}

	public void RunCollision()
	{
		MidGame midGame = MidGame.staticMidGame;
		Player player = null;
		Player otherPlayer = null;
		BallObj ballObj = null;
		PigGameObj pigGameObj = null;
		PigGameObj otherObj = null;
		PigGameObj envObj = null;
		// Rebuilds the compact active list each pass from live, collision-enabled env objects; the
		// wall line tests below read only this list and its count.
		envCollActiveListCurr = 0;
		for (int i = 0; i < envCollListCurr; i++)
		{
			envObj = envCollList[i];
			if (envObj != null && envObj.CollOn() && !envObj.Deleted())
			{
				envCollActiveList[envCollActiveListCurr] = envObj;
				envCollActiveListCurr++;
			}
		}
		collisionInitFinished = true;
		// Gameplay collisions run only while the goal is unreached and the intro is over, except
		// on the menu and world map where they always run.
		if (!levelGoalReached && !inIntro || gameMode.goalType == GOAL_MENU || gameMode.goalType == GOAL_WORLD_MAP)
		{
			// Starting k at j + 1 tests each pair of players once and never a player against
			// itself.
			for (int j = 0; j < midGame.playerListAll.Length; j++)
			{
				otherPlayer = midGame.playerListAll[j];
				if (otherPlayer == null || !otherPlayer.CollOn() || otherPlayer.Deleted())
				{
					continue;
				}
				for (int k = j + 1; k < midGame.playerListAll.Length; k++)
				{
					player = midGame.playerListAll[k];
					if (player != null && player.CollOn() && !player.Deleted())
					{
						player.TestPigHit(otherPlayer);
					}
				}
			}
			// TestWallStart runs for all players before the other and ceiling objects, and
			// TestAgainstWalls/TestWallEnd after them, so these three stages bracket those hits.
			for (int l = 0; l < midGame.playerListAll.Length; l++)
			{
				player = midGame.playerListAll[l];
				if (player != null && player.CollOn() && !player.Deleted())
				{
					player.TestWallStart();
				}
			}
			for (int m = 0; m < otherListCurr; m++)
			{
				otherObj = otherList[m];
				if (otherObj == null || !otherObj.CollOn() || otherObj.Deleted())
				{
					continue;
				}
				for (int n = 0; n < midGame.playerListAll.Length; n++)
				{
					player = midGame.playerListAll[n];
					if (player != null && player.CollOn() && !player.Deleted())
					{
						player.OtherTestHit(otherObj);
					}
				}
			}
			for (int ceilingIndex = 0; ceilingIndex < ceilingListCurr; ceilingIndex++)
			{
				pigGameObj = ceilingList[ceilingIndex];
				if (pigGameObj == null || !pigGameObj.CollOn() || pigGameObj.Deleted())
				{
					continue;
				}
				for (int playerIndex = 0; playerIndex < midGame.playerListAll.Length; playerIndex++)
				{
					player = midGame.playerListAll[playerIndex];
					// Ghosting players pass through ceiling objects here.
					if (player != null && player.CollOn() && !player.IsGhosting() && !player.Deleted())
					{
						player.OtherTestHit(pigGameObj);
					}
				}
			}
			for (int playerIndex = 0; playerIndex < midGame.playerListAll.Length; playerIndex++)
			{
				player = midGame.playerListAll[playerIndex];
				if (player != null && player.CollOn() && !player.Deleted())
				{
					player.TestAgainstWalls();
					player.TestWallEnd();
				}
			}
			bool ballBallCollisionOn = true;
			// For the first 500 units of play time balls don't collide with each other, except on
			// the two world-map goal types.
			if (gameMode.totalPlayTime < 500f && gameMode.goalType != GOAL_WORLD_MAP && gameMode.goalType != GOAL_MP_WORLD_MAP)
			{
				ballBallCollisionOn = false;
			}
			BallObj otherBall = null;
			for (int ballIndex = 0; ballIndex < ballListCurr; ballIndex++)
			{
				ballObj = ballList[ballIndex];
				if (ballObj == null || !ballObj.CollOn() || ballObj.Deleted())
				{
					continue;
				}
				for (int playerIndex = 0; playerIndex < midGame.playerListAll.Length; playerIndex++)
				{
					player = midGame.playerListAll[playerIndex];
					if (player != null && player.CollOn() && !player.Deleted())
					{
						player.BallTest(ballObj);
					}
				}
				if (ballBallCollisionOn)
				{
					for (int movingIndex = 0; movingIndex < ballListMovingCurr; movingIndex++)
					{
						otherBall = ballListMoving[movingIndex];
						if (otherBall != null && ballObj != otherBall && otherBall.CollOn() && !otherBall.Deleted())
						{
							// Pairs where either ball is jumping are skipped.
							if (!ballObj.isJumping() && !otherBall.isJumping())
							{
								otherBall.OtherBallTest(ballObj);
							}
						}
					}
				}
				for (int hitIndex = 0; hitIndex < hitBallListCurr; hitIndex++)
				{
					otherObj = hitBallList[hitIndex];
					// Only balls not in the moving list (movingListIndex -1) bump hit-ball
					// objects, and only when their rectangles overlap.
					if (otherObj != null && otherObj.CollOn() && !otherObj.Deleted() && ballObj.movingListIndex == -1 && ballObj.OtherRectBallCollision(otherObj))
					{
						otherObj.BallBumped(ballObj);
					}
				}
			}
			PillBugBase pillBugBase = null;
			PillBugBase otherBug = null;
			for (int bugIndex = 0; bugIndex < pillBugListCurr; bugIndex++)
			{
				pillBugBase = (PillBugBase)pillBugList[bugIndex];
				if (pillBugBase == null || !pillBugBase.CollOn() || pillBugBase.Deleted())
				{
					continue;
				}
				for (int ballIndex = 0; ballIndex < ballListCurr; ballIndex++)
				{
					ballObj = ballList[ballIndex];
					if (ballObj != null && ballObj.CollOn() && !ballObj.Deleted())
					{
						pillBugBase.BallTest(ballObj);
					}
				}
				// Barf blobs are bounded by ballListBarfCurr here, while the player loop further
				// down scans the whole BarfBlob array.
				for (int barfIndex = 0; barfIndex < ballListBarfCurr; barfIndex++)
				{
					ballObj = BarfBlob.objList[barfIndex];
					if (ballObj != null && ballObj.CollOn() && !ballObj.Deleted())
					{
						pillBugBase.BallTest(ballObj);
					}
				}
				// Every ordered pair is tested, so two pill bugs are checked once from each side.
				for (int otherBugIndex = 0; otherBugIndex < pillBugListCurr; otherBugIndex++)
				{
					otherBug = (PillBugBase)pillBugList[otherBugIndex];
					if (otherBugIndex != bugIndex && otherBug != null && otherBug.CollOn() && !otherBug.Deleted())
					{
						pillBugBase.OtherPillbugTest(otherBug);
					}
				}
				pillBugBase.WallTestAll(envCollActiveList, envCollActiveListCurr);
				pillBugBase.PlayerTestAll(MidGame.staticMidGame.playerListAll, MidGame.staticMidGame.playerListAll.Length);
			}
			for (int barfIndex = 0; barfIndex < BarfBlob.objList.Length; barfIndex++)
			{
				ballObj = BarfBlob.objList[barfIndex];
				if (ballObj == null || !ballObj.CollOn() || ballObj.Deleted())
				{
					continue;
				}
				for (int playerIndex = 0; playerIndex < midGame.playerListAll.Length; playerIndex++)
				{
					player = midGame.playerListAll[playerIndex];
					if (player != null && player.CollOn() && !player.Deleted())
					{
						player.TestSimpleHitBallExternal(ballObj);
					}
				}
				for (int ballIndex = 0; ballIndex < ballListCurr; ballIndex++)
				{
					otherBall = ballList[ballIndex];
					if (otherBall != null && otherBall.CollOn() && !otherBall.Deleted() && !ballObj.isJumping() && !otherBall.isJumping())
					{
						otherBall.OtherBallTest(ballObj);
					}
				}
				for (int hitIndex = 0; hitIndex < hitBallListCurr; hitIndex++)
				{
					otherObj = hitBallList[hitIndex];
					if (otherObj != null && otherObj.CollOn() && !otherObj.Deleted() && ballObj.movingListIndex == -1 && ballObj.OtherRectBallCollision(otherObj))
					{
						otherObj.BallBumped(ballObj);
					}
				}
			}
		}
		// Same condition as the block above; wall tests for moving balls and barf blobs run only
		// when gameplay collision does.
		if (!levelGoalReached && !inIntro || gameMode.goalType == GOAL_WORLD_MAP || gameMode.goalType == GOAL_MENU)
		{
			for (int movingIndex = 0; movingIndex < ballListMovingCurr; movingIndex++)
			{
				ballObj = ballListMoving[movingIndex];
				if (ballObj != null && !ballObj.Deleted())
				{
					ballObj.TestWalls();
				}
			}
			for (int barfIndex = 0; barfIndex < ballListBarfCurr; barfIndex++)
			{
				ballObj = BarfBlob.objList[barfIndex];
				if (ballObj != null && !ballObj.Deleted())
				{
					ballObj.TestWalls();
				}
			}
		}
		// Explosions run their collision whatever the goal or intro state.
		Explosion.RunCollision();
	}

	public bool PlayerLineHitWallObjs(Player player, Vec2 linePos1, Vec2 linePos2)
	{
		return PlayerLineHitWallObjs2(player, linePos1, linePos2, testBump: true, testAir: false);
	}

	/// <summary>
	/// Collision masks: ghosting players hit only objects with flag 2048, others objects with any
	/// of bits 1, 2 or 4. With testAir, objects that take the air-suck bump count toward
	/// ballScreenCount instead of becoming the hit. Otherwise, when testBump is set, objects whose
	/// PlayerBumped returns true are left out.
	/// </summary>
	public bool PlayerLineHitWallObjs2(Player player, Vec2 linePos1, Vec2 linePos2, bool testBump, bool testAir)
	{
		PigGameObj pigGameObj = null;
		CollHelp.finalCollHit.Reset();
		// Raised only for this query so the objects' bump handlers can see it is an air test;
		// cleared again before returning.
		player.testAirSuck = testAir;
		int ghostCollMask = 2048;
		int collMask = 7;
		for (int i = 0; i < envCollActiveListCurr; i++)
		{
			pigGameObj = envCollActiveList[i];
			// With useMaxDistanceCheck on, objects whose centre is not within the distance limit
			// are skipped before any line test.
			if (useMaxDistanceCheck && !(player.pos.distanceSquared(pigGameObj.pos) < MAXCOLLISIONDISTANCESQUARED))
			{
				continue;
			}
			if (player.IsGhosting())
			{
				if ((ghostCollMask & pigGameObj.collFlags) != 0 && CollHelp.LineRectHitInternal(linePos1, linePos2, pigGameObj.collRect.extentPts))
				{
					if (testAir)
					{
						if (!pigGameObj.AirSuckBumped(player) && CollHelp.resultCollHit.t < CollHelp.finalCollHit.t)
						{
							// LineRectHitInternal leaves its hit in resultCollHit; it is kept only
							// if nearer (smaller t) than the best so far.
							CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, pigGameObj);
						}
						if (pigGameObj.AirSuckBumped(player))
						{
							CollHelp.finalCollHit.ballScreenCount++;
						}
					}
					else if (!testBump || !pigGameObj.PlayerBumped(player))
					{
						if (CollHelp.resultCollHit.t < CollHelp.finalCollHit.t)
						{
							CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, pigGameObj);
							if (pigGameObj.breakable)
							{
								// Counts breakable objects only when they become the new nearest
								// hit, not every breakable one crossed.
								CollHelp.finalCollHit.breakableCount++;
							}
						}
					}
				}
			}
			else
			{
				if ((collMask & pigGameObj.collFlags) == 0 || !CollHelp.LineRectHitInternal(linePos1, linePos2, pigGameObj.collRect.extentPts))
				{
					continue;
				}
				if (testAir)
				{
					bool airSuckBumped = pigGameObj.AirSuckBumped(player);
					if (!airSuckBumped && CollHelp.resultCollHit.t < CollHelp.finalCollHit.t)
					{
						CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, pigGameObj);
					}
					if (airSuckBumped)
					{
						CollHelp.finalCollHit.ballScreenCount++;
					}
				}
				else if (!testBump || !pigGameObj.PlayerBumped(player))
				{
					if (CollHelp.resultCollHit.t < CollHelp.finalCollHit.t)
					{
						CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, pigGameObj);
						if (pigGameObj.breakable)
						{
							CollHelp.finalCollHit.breakableCount++;
						}
					}
				}
			}
		}
		// Callers read the outcome from resultCollHit, so the best hit is copied back over the
		// last raw test.
		CollHelp.resultCollHit.Copy(CollHelp.finalCollHit);
		player.testAirSuck = false;
		return CollHelp.resultCollHit.hit;
	}

	/// <summary>
	/// Collects the live env objects that the circle of radius testSize at the player overlaps and
	/// that don't absorb the player through PlayerBumped. It fills objList from index 0 after
	/// clearing it and stops when the array is full; the count is returned.
	/// </summary>
	public int PlayerHitWallObjsList(Player player, float testSize, PigGameObj[] objList)
	{
		// Mask 3 takes objects with bit 1 or 2, narrower than the 7 used for player line tests.
		int collMask = 3;
		// Widened to the mega distance for the call and set back to 65536 at the end, rather than
		// to the value it had on entry.
		MAXCOLLISIONDISTANCESQUARED = MAXCOLLISIONDISTANCESQUARED_MEGA;
		CollHelp.finalCollHit.Reset();
		int hitCount = 0;
		for (int i = 0; i < objList.Length; i++)
		{
			objList[i] = null;
		}
		for (int j = 0; j < envCollActiveListCurr && hitCount < objList.Length; j++)
		{
			PigGameObj pigGameObj = envCollActiveList[j];
			if (!pigGameObj.Deleted() && (collMask & pigGameObj.collFlags) != 0)
			{
				bool touching = false;
				// Unequal half sizes use a rotated rectangle-circle test with the angle in degrees
				// converted to radians; equal ones use the circle-square test.
				if (pigGameObj.hitWidthHalf != pigGameObj.hitHeightHalf)
				{
					if (CollHelp.RectCircleHit(pigGameObj.pos, pigGameObj.hitWidthHalf, pigGameObj.hitHeightHalf, MathHelp.toRadians(pigGameObj.angle), player.pos, testSize, false))
					{
						touching = true;
					}
				}
				else if (CollHelp.CircleSquareHit(player.pos, testSize, pigGameObj.pos, pigGameObj.hitWidthHalf, true))
				{
					touching = true;
				}
				if (touching && !pigGameObj.PlayerBumped(player))
				{
					objList[hitCount] = pigGameObj;
					hitCount++;
				}
			}
		}
		MAXCOLLISIONDISTANCESQUARED = 65536f;
		return hitCount;
	}

	/// <summary>
	/// Scans the ceiling list directly, not the env active list, and checks CollOn and Deleted
	/// itself. Non-ghosting players hit any ceiling regardless of collFlags.
	/// </summary>
	public bool PlayerLineHitCeilingObjs(Player player, Vec2 linePos1, Vec2 linePos2, bool testBump)
	{
		PigGameObj pigGameObj = null;
		CollHelp.finalCollHit.Reset();
		for (int i = 0; i < ceilingListCurr; i++)
		{
			pigGameObj = ceilingList[i];
			if (pigGameObj != null && (!useMaxDistanceCheck || player.pos.distanceSquared(pigGameObj.pos) < MAXCOLLISIONDISTANCESQUARED) && pigGameObj.CollOn() && !pigGameObj.Deleted())
			{
				int ghostCollMask = 2048;
				if (player.IsGhosting())
				{
					if ((ghostCollMask & pigGameObj.collFlags) != 0 && CollHelp.LineRectHitInternal(linePos1, linePos2, pigGameObj.collRect.extentPts) && (!testBump || !pigGameObj.PlayerBumped(player)) && CollHelp.resultCollHit.t < CollHelp.finalCollHit.t)
					{
						CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, pigGameObj);
					}
				}
				else if (CollHelp.LineRectHitInternal(linePos1, linePos2, pigGameObj.collRect.extentPts) && (!testBump || !pigGameObj.PlayerBumped(player)) && CollHelp.resultCollHit.t < CollHelp.finalCollHit.t)
				{
					CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, pigGameObj);
				}
			}
		}
		CollHelp.resultCollHit.Copy(CollHelp.finalCollHit);
		return CollHelp.resultCollHit.hit;
	}

	public bool BallLineHitWallObjs(BallObj ballObj, Vec2 linePos1, Vec2 linePos2, bool testBump)
	{
		PigGameObj pigGameObj = null;
		CollHelp.finalCollHit.Reset();
		// Mask 5 takes objects with bit 1 or 4, so bit-2-only objects don't stop balls.
		int collMask = 5;
		for (int i = 0; i < envCollActiveListCurr; i++)
		{
			pigGameObj = envCollActiveList[i];
			// Both sides may absorb the hit: the object through BallBumpedDetail and the ball
			// through ObjBumped. The <= lets a later object with equal t replace the earlier one.
			if ((!useMaxDistanceCheck || ballObj.pos.distanceSquared(pigGameObj.pos) < MAXCOLLISIONDISTANCESQUARED) && (collMask & pigGameObj.collFlags) != 0 && CollHelp.LineRectHitInternal(linePos1, linePos2, pigGameObj.collRect.extentPts) && !pigGameObj.BallBumpedDetail(CollHelp.resultCollHit, ballObj) && !ballObj.ObjBumped(pigGameObj) && CollHelp.resultCollHit.t <= CollHelp.finalCollHit.t)
			{
				CollHelp.finalCollHit.Copy(CollHelp.resultCollHit, pigGameObj);
				if (pigGameObj.breakable)
				{
					CollHelp.finalCollHit.breakableCount++;
				}
			}
		}
		CollHelp.resultCollHit.Copy(CollHelp.finalCollHit);
		return CollHelp.resultCollHit.hit;
	}
}
