/*
 * Sets up and tears down a level's runtime state. FinalLevelPrep runs after objects are loaded. It
 * builds the active collision list, finishes spawners, runs each object list's prep, resets the
 * game mode and sets the HUD, flags and overlay. MapLevelUnlockUpdate steps the level ahead of
 * play while unlocks are faked. Reset deletes every object list, clears shared matrices and lists,
 * and returns pooled sprites through ResetSprites. GetNewGameMode builds gameMode from an editor
 * object, and FinalLevelPrep calls gameMode without a null check, so it must run first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class LevelObj : PigGameObj
{
	/// <summary>
	/// Rebuilds the active environment collision list from index 0 on each call. Entries that are
	/// null, have collision off or are deleted are skipped. For example, five entries with one
	/// deleted give envCollActiveListCurr = 4.
	/// </summary>
	public override void FinalLevelPrep ()
	{
		PigGameObj envCollObj = null;
		envCollActiveListCurr = 0;
		for(int i=0; i<envCollListCurr; i++)
		{
			envCollObj = envCollList[i];
			if(envCollObj != null && envCollObj.CollOn() == true && envCollObj.Deleted() == false)
			{
				envCollActiveList[envCollActiveListCurr] = envCollObj;
				envCollActiveListCurr++;
			}
		}


		collisionInitFinished = false;
		
		firstReminder = true;
		
		scrapVec1.set(0, 0);
		// Reset deletes this prompt and sets the field to null, so each prep after a Reset creates
		// a fresh one at the origin.
		buttonPrompt = ButtonPromptAlways.LaunchObj(scrapVec1, 5); //buttonPrompt needed for mp offscreen vis

		// Spawners finish before the FinalLevelPrepAll passes below. Entries with classType 11 are
		// cast straight to BallSpawner.
		for(int i=0; i<otherList.Length; i++)
		{
			PigGameObj obj = otherList[i];
			if(obj != null && obj.classType == 11)
			{
				((BallSpawner)obj).CompleteSpawn();
			}
		}
		
		PigGameObj.FinalLevelPrepAll(ballList);
		PigGameObj.FinalLevelPrepAll(BarfBlob.objList);
		PigGameObj.FinalLevelPrepAll(ballListMoving);
		
		PigGameObj.FinalLevelPrepAll(farBackList);
		PigGameObj.FinalLevelPrepAll(floorList);
		PigGameObj.FinalLevelPrepAll(floorDynamicList);
		PigGameObj.FinalLevelPrepAll(floorTopGameplayList);
		PigGameObj.FinalLevelPrepAll(menuSpecialDrawList);
		PigGameObj.FinalLevelPrepAll(wallList);
		PigGameObj.FinalLevelPrepAll(ceilingList);
		PigGameObj.FinalLevelPrepAll(pillBugList);
		PigGameObj.FinalLevelPrepAll(decorList);
		PigGameObj.FinalLevelPrepAll(otherList);
		PigGameObj.FinalLevelPrepAll(backList);
		
		PigGameObj.FinalLevelPrepAll(BoostTrail.objList);
		
		//NOT hitBallList, spawned at runtime
		
		gameMode.reset();
		gameMode.FinalLevelPrep();

		// Walls are sorted after their prep and before the collision post-load step.
		SortWallList();
		
		RunCollisionPostLoad();
		
		// hasConveyorBelts is set in both branches, so a value left from an earlier level never
		// carries over. The count uses the type value 9 as given.
		if(CountLiveObjs(this, floorTopGameplayList, 9) > 0)
		{
			hasConveyorBelts = true;
		}
		else
		{
			hasConveyorBelts = false;
		}
		
		// Reads whether the pearl for this level file is already won, and zeroes the straw counter
		// for the new run.
		pearlWonAlready = MidGame.staticMidGame.LevelNodePearlWon(levelFileName);
		spikeBallsSuckedStraws = 0;
		
		MidGame.hudObj.StartLevel();
		MidGame.staticMidGame.SetFullScreenDark(0);
		
		MidGame.staticMidGame.loadingScreenWorldIndex = -1;
		MidGame.staticMidGame.loadingScreenFrontMenuStart = false;

		// The overlay alpha is set on both paths: 0.85 for world index 11 and 0 otherwise, so a
		// previous level's overlay is cleared.
		if(worldIndexLevel == 11)
		{
			MidGame.staticMidGame.SetCreepyOverlayAlpha(0.85f);
		}
		else
		{
			MidGame.staticMidGame.SetCreepyOverlayAlpha(0);
		}
		
		// Forces a full garbage collection once loading and prep are done.
		System.GC.Collect();
	}
	
	/// <summary>
	/// Runs only when the player owns at least one pearl. It steps Update and PostUpdate repeatedly
	/// with the same frameTime while fakeUnlockBeforeLevel is true, then clears the flag.
	/// </summary>
	public void MapLevelUnlockUpdate(FrameTime frameTime)
	{
		if(MidGame.playerProgress.PearlCount() > 0)
		{	
			int indexToldDone = 0;
			Debug.Log("LevelObj::MapLevelUnlockUpdate start");

			UnlockBaseObj.fakeUnlockBeforeLevel = true;
			
			// Runs once before the stepping loop.
			MidGame.staticMidGame.UpdateIfLevelGameplayRunning();
			
			// Runs at most 400 passes; a pass where an unlock mover is still in use does not count
			// toward the limit of 30, so movers can finish. The loop also stops after 3 passes with no
			// mover in use.
			for(int i=0, tick = 0; tick < 30 && i < 400 && indexToldDone < 3; tick++, i++)
			{
				this.Update(frameTime);
				this.PostUpdate(frameTime);
				
				if(UnlockMoverGroup.moverInUse != null)
				{
					tick--;
				}

				// Idle passes are counted in total, not in a row. For example, ten passes with a
				// mover in use then three idle ones end the loop after 13 passes. Each busy pass
				// undoes its tick increment.
				if(UnlockMoverGroup.moverInUse == null)
				{
					indexToldDone++;
				}
			}
			
			UnlockBaseObj.fakeUnlockBeforeLevel = false;
			
			Debug.Log("LevelObj::MapLevelUnlockUpdate end");
		}
	}

	/// <summary>
	/// Returns class-level static counters and random cursors to 0. Reset does not call this, so it
	/// has to be called on its own.
	/// </summary>
	public static void ResetStatics()
	{
		WallSpaceBreakBlock.spawnAngle = 0;
		WallBrambles.growIndexNext = 0;
		
		PillBugBase.randNextFloat = 0;
		SandwichPlate.randNextFloat = 0;
		EightBallHole.randNextFloat = 0;
		WallJello.randNextFloat = 0;
		MobGopherObj.randNextFloat = 0;
		
		Debug.Log("spawnAngle RESET ");
	}
	
	public void Reset()
	{		
		Debug.Log("LevelObj::Reset()");
		
		// The frame timer is fully reset before any object is deleted.
		MidGame.staticMidGame.frameTime.FullReset();
		
		WallJello.activeJello = false;
		if(gameMode != null)
		{
			gameMode.reset();
		}
		timeExtraPowerup = 0;
		healthExtraPowerup = 0;
		// a level played again (Retry, the node's level) starts with its goal not reached
		levelGoalReached = false;
		
		// Deleting and nulling the prompt lets FinalLevelPrep launch a new one.
		if(buttonPrompt != null)
		{
			buttonPrompt.SetDeleted();
			buttonPrompt = null;
		}
		
		//NOTE: MUST delete before balls
		myCheatObj = null;
		
		hasConveyorBelts = false;
		
		//Delete lists before main 'wall' list
		ballListCurr = PigGameObj.DeleteAndUnloadAll(ballList);
		// Each list's current count is set to the value the delete call returns. The BarfBlob
		// static list goes through DeleteAllNoNull instead.
		ballListMovingCurr = PigGameObj.DeleteAndUnloadAll(ballListMoving);		
		ballListBarfCurr = PigGameObj.DeleteAllNoNull(BarfBlob.objList);
		hitBallListCurr = PigGameObj.DeleteAndUnloadAll(hitBallList);
		
		
		//NOTE: delete in order of use, thus consecutive 'wall' lists are deleted after the main list first
		
		farBackListCurr = PigGameObj.DeleteAndUnloadAll(farBackList);
		floorListCurr = PigGameObj.DeleteAndUnloadAll(floorList);
		floorDynamicListCurr = PigGameObj.DeleteAndUnloadAll(floorDynamicList);		
		floorTopGameplayListCurr = PigGameObj.DeleteAndUnloadAll(floorTopGameplayList);		
		wallListCurr = PigGameObj.DeleteAndUnloadAll(wallList);		
		ceilingListCurr = PigGameObj.DeleteAndUnloadAll(ceilingList);		
		pillBugListCurr = PigGameObj.DeleteAndUnloadAll(pillBugList);
		decorListCurr = PigGameObj.DeleteAndUnloadAll(decorList);		
		otherListCurr = PigGameObj.DeleteAndUnloadAll(otherList);		
		postListCurr = PigGameObj.DeleteAndUnloadAll(postList);		
		backListCurr = PigGameObj.DeleteAndUnloadAll(backList);		
		// The menu-layer list only queues objects for a draw pass: the level's own are deleted with their
		// lists above, and the shared button prompt (WallButtonPrompts.staticDraw) is not the level's.
		Array.Clear(menuSpecialDrawList, 0, menuSpecialDrawList.Length);
		menuSpecialDrawListCurr = 0;
		
		FxSparkLists.LevelResetStatic(MidGame.fxSparkLists);

		PathNode.LevelResetStatic();
		
		MidGame.staticMidGame.followPillbugIndex = -1;
		MidGame.staticMidGame.followCameraPillbugs = false;
		
		MidGame.staticMidGame.followBallIndex = -1;
		MidGame.staticMidGame.followCameraBall = false;
				
		// Game-mode cleanup runs only after all object lists are deleted.
		if(gameMode != null)
		{
			gameMode.DeletedCleanup();
		}

		// Every cell of each column is set to null before the jagged array itself is dropped. Null
		// columns are skipped.
		if(wallSortedMatrix != null)
		{
			WallBlock[] wallSortedMatrixColumn = null; 
			
			for(int col=0; col < wallSortedMatrix.Length; col++)
			{
				wallSortedMatrixColumn = wallSortedMatrix[col];
				
				if(wallSortedMatrixColumn != null)
				{
					for(int row=0; row < wallSortedMatrixColumn.Length; row++)
					{
						wallSortedMatrixColumn[row] = null;
					}

					wallSortedMatrixColumn = null;
				}
			}
			
			wallSortedMatrix = null;
		}
		
		// Clears the whole array length, not just up to envCollListCurr. envCollActiveList is left
		// as is, but FinalLevelPrep restarts its count at 0.
		for(int i=0; i<envCollList.Length; i++)
		{
			envCollList[i] = null;
		}
		envCollListCurr = 0;
		
		staticDrawn = false;
		
		// Sprites are returned to the pool last, after every object list has been deleted.
		ResetSprites();
		
		MidGame.staticMidGame.SetFullScreenDark(0);
		
		Debug.Log("Level.Reset finished");
		
	}

    /// <summary>
    /// Empties staticSprites, then handles gameObjs, spriteAnims and spriteObjs the same way. Each
    /// object's pooled sprites are despawned, its sprite list is cleared, and it is removed from
    /// BatchQuad. Then the outer list is cleared.
    /// </summary>
    public void ResetSprites()
    {
        // Masking with int.MaxValue clears the sign bit, so the tick value stays non-negative
        // after it wraps.
        int startTime = Environment.TickCount & int.MaxValue;
        int endTime;

        for (int i = 0; i < staticSprites.Length; i++)
		{
			staticSprites[i] = null;
		}


        endTime = Environment.TickCount & int.MaxValue;
        Debug.Log("StaticSprites Time: " + (endTime - startTime).ToString());

        startTime = Environment.TickCount & int.MaxValue;

		// Counts the objects and sprites released in this list for the log line below.
		int spritesCount = 0;
		int gameObjsCount = gameObjs.Count;
        for (int j = 0; j < gameObjs.Count; j++)
        {
            for (int k = 0; k < gameObjs[j].solnoroSprites.Count; k++)
            {
                PoolsManager.DespawnSprite(gameObjs[j].solnoroSprites[k]);
				++spritesCount;
            }

            // The sprite list is cleared only after each sprite is despawned, so no sprite is
            // dropped without returning to the pool.
            gameObjs[j].solnoroSprites.Clear();
            BatchQuad.Remove(gameObjs[j]);
        }

        gameObjs.Clear();

        endTime = Environment.TickCount & int.MaxValue;
        Debug.Log("gameObjs Time: " + (endTime - startTime).ToString());
		Debug.Log("gameObjs = " + gameObjsCount + ",x = " +  spritesCount);

        startTime = Environment.TickCount & int.MaxValue;
		spritesCount = 0;
		gameObjsCount = spriteAnims.Count;

        for (int m = 0; m < spriteAnims.Count; m++)
        {
            for (int n = 0; n < spriteAnims[m].solnoroSprites.Count; n++)
            {
                PoolsManager.DespawnSprite(spriteAnims[m].solnoroSprites[n]);
				++spritesCount;
            }

            spriteAnims[m].solnoroSprites.Clear();
            BatchQuad.Remove(spriteAnims[m]);
        }

        spriteAnims.Clear();

        endTime = Environment.TickCount & int.MaxValue;

        startTime = Environment.TickCount & int.MaxValue;
		spritesCount = 0;
		gameObjsCount = spriteObjs.Count;

        for (int p = 0; p < spriteObjs.Count; p++)
        {
            for (int q = 0; q < spriteObjs[p].solnoroSprites.Count; q++)
            {
                PoolsManager.DespawnSprite(spriteObjs[p].solnoroSprites[q]);
				++spritesCount;
            }

            spriteObjs[p].solnoroSprites.Clear();
            BatchQuad.Remove(spriteObjs[p]);
        }

        spriteObjs.Clear();

        endTime = Environment.TickCount & int.MaxValue;
    }

	public void GetNewGameMode(GameModeEditor gameModeEditor)
	{
		// A world-map goal is not allowed when the map is off; the goal then becomes
		// GOAL_ALL_BALLS before the switch.
		if(MidGame.mapActive == MidGame.MAP_STATUS.OFF && (gameModeEditor.gameMode == LevelObj.GOAL_WORLD_MAP || gameModeEditor.gameMode == LevelObj.GOAL_MP_WORLD_MAP))
		{
			gameModeEditor.gameMode = LevelObj.GOAL_ALL_BALLS;
			Debug.Log(" ERROR === ERROR: BAD GAME MODE for action level. Swapping to default 'all balls'.");
		}
		// Several codes share one class: 0, 9 and 12 all build GameModeYellowBall. An unlisted
		// code hits default and leaves gameMode as it was.
		switch(gameModeEditor.gameMode)
		{
			case 0: gameMode = new GameModeYellowBall((int)gameModeEditor.timeLimit); break;
			case 1: gameMode = new GameModeBarfBall((int)gameModeEditor.timeLimit); break;
			case 2: gameMode = new GameModeTailRam((int)gameModeEditor.timeLimit); break;
			case 3: gameMode = new GameModeTimed((int)gameModeEditor.timeLimit); break;
			

			case 4: gameMode = new GameModeStarChase((int)gameModeEditor.timeLimit); break;
			case 5: gameMode = new GameModeSpaceBlock((int)gameModeEditor.timeLimit); break;
			case 6: gameMode = new GameModeAsteroid((int)gameModeEditor.timeLimit); break;
			
			case 22: gameMode = new GameModeAsteroidPlus((int)gameModeEditor.timeLimit); break;
			
			case 23: gameMode = new GameModeDartboard((int)gameModeEditor.timeLimit); break;
			case 27: gameMode = new GameModeDefendToilet((int)gameModeEditor.timeLimit); break;


			case 7: gameMode = new GameModeIceCream((int)gameModeEditor.timeLimit); break;
			case 8: gameMode = new GameModeEightBall((int)gameModeEditor.timeLimit); break;
			case 9: gameMode = new GameModeYellowBall((int)gameModeEditor.timeLimit); break;
			
			case 10: gameMode = new GameModeCirclePower((int)gameModeEditor.timeLimit, 1); break;
			case 11: gameMode = new GameModeCircleDamage((int)gameModeEditor.timeLimit, 1.0f, 3); break;
			
			case 12: gameMode = new GameModeYellowBall((int)gameModeEditor.timeLimit); break;
			
			case 13: gameMode = new GameModeSandwich((int)gameModeEditor.timeLimit); break;
			case 14: gameMode = new GameModeSandwichTimed((int)gameModeEditor.timeLimit); break;
			
			case 15: gameMode = new GameModeBirdNest((int)gameModeEditor.timeLimit); break;
			
			case 16: gameMode = new GameModeTimedAllBalls((int)gameModeEditor.timeLimit); break;
			
			case 18: gameMode = new GameModeAllBalls((int)gameModeEditor.timeLimit); break;
			case 19: gameMode = new GameModeAllBallsHealth((int)gameModeEditor.timeLimit); break;
			
			case 28: gameMode = new GameModeDefeatBoss((int)gameModeEditor.timeLimit); break;
			
			// Only the single-player world map also receives worldPearlsToFinish.
			case GOAL_WORLD_MAP: gameMode = new GameModeWorldMap((int)gameModeEditor.timeLimit, gameModeEditor.worldPearlsToFinish); break;			
			case GOAL_MP_WORLD_MAP: gameMode = new GameModeWorldMapMP((int)gameModeEditor.timeLimit); break;			
			case 21: gameMode = new GameModeMenu((int)gameModeEditor.timeLimit); break;
			
			case 29: gameMode = new GameModeMovie((int)gameModeEditor.timeLimit); break;
			
			case 24: gameMode = new GameModePearlTie((int)gameModeEditor.timeLimit); break;
			
			
			case 25: gameMode = new GameModeScrubFloor((int)gameModeEditor.timeLimit); break;
			case 26: gameMode = new GameModeCleanKitchen((int)gameModeEditor.timeLimit); break;
			
			default: break;
		}

		// Title priority: first the current MidGame title, then the editor's title, each used only
		// when non-empty and not "MY LEVEL". Next comes levelFileName, used when levelTitle is not
		// "LEVEL NAME". Otherwise levelTitle is kept.
		if(MidGame.currentLevelTitle != string.Empty && String.Compare(MidGame.currentLevelTitle, "MY LEVEL") != 0)
		{
			levelTitle = MidGame.currentLevelTitle;
		}
		else if(gameModeEditor.levelTitle != string.Empty && String.Compare(gameModeEditor.levelTitle, "MY LEVEL") != 0)
		{
			levelTitle = gameModeEditor.levelTitle;
		}
		else if(String.Compare(levelTitle, "LEVEL NAME") != 0)
		{
			levelTitle = levelFileName;
		}
		
		// The chosen title is written back to MidGame, so the next call's first check sees it.
		MidGame.currentLevelTitle = levelTitle;
		
		difficultyMin = gameModeEditor.difficultyMin;
		difficultyMax = gameModeEditor.difficultyMax;
		
		addPlayer2 = gameModeEditor.addPlayer2;
		addPlayer3 = gameModeEditor.addPlayer3;
		addPlayer4 = gameModeEditor.addPlayer4;
		
		cameraZoom = gameModeEditor.camZoom;
		
		drawFloorUnderWalls = gameModeEditor.floorUnderWalls;
		
		// These fields are copied onto whichever gameMode the switch left, including one kept from
		// before for an unlisted code.
		gameMode.silverLimit = gameModeEditor.silverLimit;
		gameMode.goldLimit = gameModeEditor.goldLimit;
		gameMode.bossIconAwarded = gameModeEditor.bossIconAwarded;
		gameMode.storySegment = gameModeEditor.storySegment;
		gameMode.movieLevelName = gameModeEditor.movieLevelName;
		gameMode.showsBallArrow = gameModeEditor.showsBallArrow;
		gameMode.areaType = gameModeEditor.areaType;
		
		// The editor object is marked deleted only after all its fields have been read.
		gameModeEditor.SetDeleted();

		// Fills three zoom levels from the base zoom. For example, camZoom 2 gives 2, 1.5 and 1.
		cameraZooms[0] = cameraZoom;
		cameraZooms[1] = cameraZoom * 0.75f;
		cameraZooms[2] = cameraZoom * 0.50f;
		
		// The player zoom is updated only after the zoom array is filled.
		MidGame.staticMidGame.UpdateZoomPlayer();
	}
}
