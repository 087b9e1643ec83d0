using UnityEngine;
using System;
using System.IO;

/// <summary>
/// Editor-placed marker that launches one CakeQuestObj of spawnType when gameplay starts, then
/// deletes itself.
/// </summary>
public sealed class CakeQuestObjSpawner : AnimSpriteObj
{
	public const int objMax = 50; 
	
	/// <summary>
	/// Points at whichever pool, game or editor, the last LaunchObj or StaticLoad used.
	/// </summary>
	private static CakeQuestObjSpawner[] objList; //This is the list currently being worked on
	
	public static CakeQuestObjSpawner[] objListGame;
	private static CakeQuestObjSpawner[] objListEditor;
	
	//The quest type of the CakeQuestObj this spawner launches
	public int spawnType;
	
	private bool startsMoving = false;
	
	
	//-----------------
	//  Private
	//-----------------
	private static SpriteSheet spriteSheet = null;	// sprite sheet reference
	private static SpriteAnimShared[] spriteAnimShared = null; // references for the shared parts of the animations

	protected const int STATE_IDLE = 0;
	protected const int STATE_SHOOT = 1;
	protected const int STATE_DEAD = 2;
	protected const int STATE_INIT = 3;
	
	/// <summary>
	/// Info-box indices for the two editor fields. They must match the order used in
	/// InfoBoxPopulateExtra.
	/// </summary>
	public const int EDITOR_SPAWN_TYPE = 8;
	public const int EDITOR_BALL_STARTS_MOVING = 9;
	
	private static float playSpeed = 1;
	
	private int spawnCount = 1;
	
	private static int nextAnimFrame = 0; //You can use this to make animation frames cascade
	
	private static float shootProb = 1;
	
	public CakeQuestObjSpawner()
	{
		anims = new SpriteAnim[CakeQuestObj.ANIMS_MAX]; //Set this in the beginning of each new object, to set the total number of animations needed
		spriteAnimShared = new SpriteAnimShared[CakeQuestObj.ANIMS_MAX];
		cellWidth = 32;
		cellHeight = 32;
		
		hitWidthHalf = 16;
		hitHeightHalf = 16;
		
		currentState = STATE_IDLE;
		
		editorSinglePlacement = true;
		editorDoNotPlaceOnWalls = true; //Stops objects from attempting to spawn on a destructible wall or metal tile
		editorCanCycle = true; //Can the object be cycled through it's different anims when placed
		editorCanSetOn = true; //Does the editor let it be placed active
		
		layerType = PigGameObj.LAYER_TYPE.GROUND_NEAR;
	}
	public override void SetState(int newState)
	{	// this is the only way you can change to a new state
		currentState = newState;
		currentStateTime = 0;
		
		switch (currentState)
		{
			case STATE_INIT:
				
				// In goal type 17, a spawner saved as already activated is removed so its item is
				// not given again.
				if (currentLevel != null && MidGame.playerProgress != null && currentLevel.goalType == LevelObj.GOAL_WORLD_MAP && MidGame.playerProgress.ActivatedObjectCheckSaved(GetID(), MidGame.CurrentLevel().levelFileName))
				{
					SetDeleted();
				}
				else
				{
					SetState(STATE_IDLE);
				}
				
			break;
			
			case STATE_SHOOT:
			
				// The saved check here uses idLevel, while STATE_INIT uses GetID().
				if (MidGame.playerProgress == null || !MidGame.playerProgress.ActivatedObjectCheckSaved(idLevel, MidGame.CurrentLevel().levelFileName))															
				{
					scrapVec1.@set(0);
					if (startsMoving)
					{
						// With startsMoving set, the unit vector is rotated to the spawner's
						// angle. Otherwise it stays zero and the item spawns still.
						scrapVec1.@set(1,0);
						MathHelp.RotateVector(scrapVec1,MathHelp.toRadians(angle));
					}
					
					CakeQuestObj newBall = CakeQuestObj.LaunchObj(pos.x, pos.y, 0, scrapVec1.x, scrapVec1.y, false, spawnType, null);
					
					if (newBall != null)
					{
						// Passing idLevel on lets progress saving identify the item by its
						// spawner.
						newBall.idLevel = idLevel;
					}
				}
			break;
		} 
	}
	public override void LoadContent()
	{
		int newRow = 64;
		int newColumn = 22;
		int newRowAdd = 33;
		
		// Same sprite layout as CakeQuestObj, so spawnType indices match its quest types.
		InitAnim(CakeQuestObj.QUEST_TYPE_HAMMER,true,newRow,newRow,new Point(newColumn,newRowAdd),1); newColumn++;
		InitAnim(CakeQuestObj.QUEST_TYPE_HAIRBRUSH,true,newRow,newRow,new Point(newColumn,newRowAdd),1); newColumn++;
		InitAnim(CakeQuestObj.QUEST_TYPE_TEDDYBEAR,true,newRow,newRow,new Point(newColumn,newRowAdd),1); newColumn++;
		InitAnim(CakeQuestObj.QUEST_TYPE_KEYS,true,newRow,newRow,new Point(newColumn,newRowAdd),1); newColumn++;
		newColumn++;
		InitAnim(CakeQuestObj.QUEST_TYPE_MUSIC,true,newRow,newRow,new Point(newColumn,newRowAdd),1);
		InitAnim(CakeQuestObj.QUEST_TYPE_PAPERS,true,newRow,newRow,new Point(newColumn-1,newRowAdd),1); newRowAdd++;
		InitAnim(CakeQuestObj.QUEST_TYPE_MIRROR,true,newRow,newRow,new Point(newColumn,newRowAdd),1); newRowAdd++; newColumn--;
		InitAnim(CakeQuestObj.QUEST_TYPE_ROSE,true,newRow,newRow,new Point(newColumn,newRowAdd),1); newColumn++;
		InitAnim(CakeQuestObj.QUEST_TYPE_GREEN_CARD,true,newRow,newRow,new Point(newColumn,newRowAdd),1);
		
		PlayAnim(0,playSpeed);
		
		scale.@set(2);
		
		origin.@set(0.5f); //This is the basis of where the object revolves around its center whether it is rotating or scaling

		hitWidthHalf = 16;
		hitHeightHalf = 16;
		
		hitWidthHalf*=scale.x;
		// The hit box is scaled to match the sprite's scale of 2, making it 32x32 half-extents.
		hitHeightHalf*=scale.x; //These scale along with the sprite
		
		// A shared preview instance for DrawOutside. It is built by the first LoadContent, and its
		// own nested LoadContent skips this block because the field is already set.
		if (drawQuestObj == null)
		{
			drawQuestObj = new CakeQuestObjSpawner();
			drawQuestObj.LoadContent();
			drawQuestObj.Launch(new Vec2(0.0f), 0);
		}
	} 

	public override int CycleAnim(int dir)
	{
		int currentAnimTemp = currentAnim.AnimIndex();
		
		int cycleSpots = 0;
	
		//The dir is either 1 or -1, wrapping around at both ends
		bool found = false;
		// Stops after ANIMS_MAX tries. Slot 9 is empty on the spawner, so cycling skips it.
		while (found == false && cycleSpots < CakeQuestObj.ANIMS_MAX) //Keep cycling until we get back to ourself, or a valid pick
		{
			currentAnimTemp+=dir;
			if (currentAnimTemp >= CakeQuestObj.ANIMS_MAX)
			{
				currentAnimTemp = 0;
			}
			else if (currentAnimTemp < 0)
			{
				currentAnimTemp = CakeQuestObj.ANIMS_MAX-1;
			} 
		
			//Skip empty animation slots
			if (anims[currentAnimTemp] != null)
			{
				found = true;
				PlayAnim(currentAnimTemp,currentAnim.GetPlaySpeed());
			}
			cycleSpots++;
		}
		// The chosen slot becomes the spawn type. If nothing is found, this is the last slot
		// tried.
		spawnType = currentAnimTemp;
		return currentAnimTemp;
		
	}

	private void InitAnim(int newAnimIndex,bool newLooping,int rowEnd,int columnEnd,Point startFrame,int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex],newAnimIndex,newLooping,spriteSheet,cellWidth,cellHeight,0,rowEnd,columnEnd,startFrame,frames,animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	public static CakeQuestObjSpawner LaunchObj(Vec2 newPos, int newSpawnType)
	{
		if (PigGameBase.editorActive)
		{
			// The editor and the game use separate pools, so edited placements don't disturb live
			// ones.
			objList = objListEditor;
		}
		else
		{
			objList = objListGame;
		}
		
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(objList[i]) >= 0)
			{
				objList[i].startsMoving = false;
				objList[i].Launch(newPos, newSpawnType);
				return objList[i];
			}
		}
		return null;
	}

	public void Launch(Vec2 newPos, int newSpawnType)
	{
		// Spawn must run first, before position and state are set.
		Spawn(); //This has to go first in EVERY launch function
		
		pos.@set(newPos.x,newPos.y);
		
		spawnType = newSpawnType;
		
		// INIT may delete this spawner at once in goal 17. Launch still continues on the deleted
		// object.
		SetState(STATE_INIT);
		PlayAnim(0, playSpeed);

		SetAnimFrame(nextAnimFrame); //Not 0 - because next time it comes out on a different spawning frame
		nextAnimFrame++;
		
		if (nextAnimFrame >= currentAnim.NumFrames())
		{
			nextAnimFrame = 0;
		}
		
		collRect.FindCollRect(newPos.x, newPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		
		CollOn(false);
	}

	public static CakeQuestObjSpawner LaunchObj(StringReader scanner, bool verbose)
	{
		objList = objListGame;
		
		for (int i = 0; i < objList.Length; i++) //Find the first open slot from the list of objects
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(objList[i]) >= 0)
			{
				objList[i].startsMoving = false;
				// Loading reads spawnType and startsMoving before Launch uses them.
				objList[i].LoadLevelData(scanner, verbose);
				objList[i].Launch(objList[i].pos, objList[i].spawnType);
				return objList[i];
			}
		}
		return null;
	}

	//-------------
	//	StaticLoad
	//-------------	
	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/levelobjs.png");
			
			// Loads the item pool together with the spawner sheet, so spawners can always launch
			// items.
			CakeQuestObj.StaticLoad();
		}
		if (objListGame == null)
		{
			objListGame = new CakeQuestObjSpawner[objMax];
			// Be sure to make a new one of each, don't just do it for the first item in the array
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new CakeQuestObjSpawner();
				objListGame[i].LoadContent();
			}
			objListEditor = new CakeQuestObjSpawner[objMax];
			for (int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i] = new CakeQuestObjSpawner();
				objListEditor[i].LoadContent();
			}
		}
		// Set everything deleted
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
	
	private void UpdateStates(float timeStep)
	{
		currentStateTime += timeStep;
		
		switch (currentState)
		{
			case STATE_IDLE:
			
			// Idle fires on the first gameplay update. Shoot then deletes the spawner one update
			// later, so each spawner launches one item.
			SetState(STATE_SHOOT);
			
			break;
			
			case STATE_SHOOT:
			
			SetState(STATE_DEAD);
			SetDeleted();

			break;
		}
		
	}

	public override void Update(FrameTime frameTime)
	{
		float step = frameTime.GetStep() * lm;
		
		// Spawners never fire while the editor is active.
		if (!PigGameBase.editorActive)
		{
			UpdateStates(step);
		}
		
		base.Update(frameTime);
	}
	
	public static void DrawOutside(int animToDraw, Vec2 posToDraw, float passedZ)
	{
		drawQuestObj.CollOn(false);
		drawQuestObj.currentAnim = drawQuestObj.anims[animToDraw];
		drawQuestObj.currentAnim.ClampFrameNum();
		
		scrapDrawVec1.@set(posToDraw);
		scrapDrawVec2.@set(1.5f);
		PigGameObj.PrepScrapDrawVecsCamera(scrapDrawVec1,passedZ,scrapDrawVec2,passedZ);
		
		drawQuestObj.currentAnim.Draw(scrapDrawVec1,0,drawQuestObj.origin,scrapDrawVec2,drawQuestObj.Red(),drawQuestObj.Green(),drawQuestObj.Blue(),drawQuestObj.Alpha(),0);
	}

	public override void EditorDraw()
	{
		currentAnim = anims[spawnType];
		currentAnim.ClampFrameNum();
		
		DrawSpriteAnimCamera(currentAnim, 0); //Draw it
		
		if (startsMoving)
		{
			PigGameBase.debugDraw.DrawArrow(pos, angle, 100.0f, 1, 0.3f, 0.3f);
		}
	}

	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int currentRefNum = 0;
		
		saveStr = base.SaveEditorData(saveStr, verbose);
		
		// The save order must match LoadLevelData and the editorNames indices: spawn type, then
		// starts moving.
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[currentRefNum], verbose);
		saveStr = EditObj.saveValue(saveStr, spawnType);
		currentRefNum++;
		
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[currentRefNum], verbose);
		saveStr = EditObj.saveValue(saveStr, startsMoving);
		currentRefNum++;

		return saveStr;
	}
	
	//Read in the data in the same order it was saved
	public override void LoadLevelData(StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner,verbose);

		PigGameObj.LoadVerbose(scanner,verbose);
		spawnType = PigGameObj.LoadInt(scanner);
		
		PigGameObj.LoadVerbose(scanner,verbose);
		startsMoving = PigGameObj.LoadBoolean(scanner);
	}
	
	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int currentRefNum = 0;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex],pmenu,editorNames[currentRefNum],PigGameObj.infoIndex);
		currentRefNum++;
		PigGameObj.infoIndex++;
		
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateBool(infoButtons[PigGameObj.infoIndex],pmenu,editorNames[currentRefNum],PigGameObj.infoIndex);
		currentRefNum++;
		PigGameObj.infoIndex++;
		return infoButtons;
	}
	
	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_SPAWN_TYPE],spawnType);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_BALL_STARTS_MOVING],startsMoving);
	}

	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		switch (functionNumber)
		{
			case EDITOR_SPAWN_TYPE:
					
				spawnType = inputButton.GetInt();
				
				// spawnType is clamped to 0-8, the quest types below the shine slot, and the info
				// box is refreshed when a value is clamped.
				if (spawnType < 0)
				{
					spawnType = 0;
					PigGameObj.updateInfoButton = true;
				}
				if (spawnType >= CakeQuestObj.ANIMS_SHINE)
				{
					spawnType = CakeQuestObj.ANIMS_SHINE-1;
					PigGameObj.updateInfoButton = true;
				}
				
			break;
			
			case EDITOR_BALL_STARTS_MOVING:
			
				startsMoving = inputButton.GetBoolean();
			
			break;
		}
	}
	
	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		CakeQuestObjSpawner objSrc = (CakeQuestObjSpawner)src;
		
		spawnType = objSrc.spawnType;
		
		startsMoving = objSrc.startsMoving;
	}
	
	
	public static CakeQuestObjSpawner drawQuestObj = null;
	
	private static string[] editorNames = new string[] {
		"Quest Type",  //0
		"Starts Moving",  //1
	};
}
