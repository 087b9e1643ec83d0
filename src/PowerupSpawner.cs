/*
 * Level-placed emitters that each drop one powerup pickup. They live in two fixed pools of 50, one
 * for gameplay and one for the editor, and objList points at whichever is active. A spawner is
 * launched with collision off and waits in STATE_IDLE. On entering STATE_SHOOT it launches a
 * PowerupBase through SpawnPowerupInLevel, unless player progress has recorded its idLevel for
 * this level, and on the next update it deletes itself. spawnType selects both icon and powerup
 * kind, startsMoving adds a push along the spawner's angle, and both travel through the editor
 * info box, Copy and the level file.
 */
using System.IO;

public sealed class PowerupSpawner : AnimSpriteObj
{
	protected const int ANIMS_BANANAS = 0;
	protected const int ANIMS_SHIELD = 1;
	protected const int ANIMS_MAGNET = 2;
	protected const int ANIMS_WAND = 3;
	protected const int ANIMS_HEART = 4;
	protected const int ANIMS_PEPPERMINT = 5;
	protected const int ANIMS_ANTENNA = 6;
	
	public const int ANIMS_MAX = 7;
	public const int objMax = 50;
	/// <summary>
	/// Points at objListGame or objListEditor; LaunchObj and StaticLoad reassign it.
	/// </summary>
	static PowerupSpawner[] objList;
	static PowerupSpawner[] objListGame;
	static PowerupSpawner[] objListEditor;
	
	static SpriteSheet spriteSheet = null;
	static SpriteAnimShared[] spriteAnimShared = null;
	
	static float playSpeed = 1;
	/// <summary>
	/// Frame counter cycled across launches to stagger start frames.
	/// </summary>
	static int nextAnimFrame = 0;
	
	static float shootProb = 1;
	
	public int spawnType;
	private bool startsMoving;
	
	protected const int STATE_IDLE = 0;
    protected const int STATE_SHOOT = 1;
    protected const int STATE_DEAD = 2;
    
    /// <summary>
    /// Info-box indices read by InfoBoxUpdateExtra and matched in InfoBoxEditValueExtra.
    /// </summary>
    public const int EDITOR_SPAWN_TYPE = 8;
    public const int EDITOR_BALL_STARTS_MOVING = 9;
    
    private int spawnCount = 1;
    
	/// <summary>
	/// One shared spawner, created by the first LoadContent, that DrawOutside uses to draw icons
	/// outside any placed object.
	/// </summary>
	public static PowerupSpawner drawPowerup = null;
	
	public PowerupSpawner()
	{
		anims = new SpriteAnim[ANIMS_MAX];
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		
		cellWidth = 32;
		cellHeight = 32;
		
		hitWidthHalf = 16;
		hitHeightHalf = 16;
		
		editorSinglePlacement = true;
		
		layerType = LAYER_TYPE.GROUND_NEAR;
		
		editorCanRotate = true;
		editorCanCycle = true;
		editorCanSetOn = true;
	}
	
	/// <summary>
	/// Steps dir through animation indices with wrap-around, trying at most ANIMS_MAX times, and
	/// plays the first one present; for example index 6 with dir +1 becomes 0. spawnType then
	/// follows the result.
	/// </summary>
	public override int CycleAnim(int dir)
	{
		int newIndex = currentAnim.AnimIndex();
		bool shown = false;
		for(int i=0 ; !shown && i<ANIMS_MAX ; i++)
		{
			newIndex += dir;
			if(newIndex >= ANIMS_MAX)
			{
				newIndex = 0;
			}
			else if(newIndex < 0)
			{
				newIndex = ANIMS_MAX-1;
			}
			
			if(anims[newIndex] != null)
			{
				shown = true;
				PlayAnim(newIndex, currentAnim.GetPlaySpeed());
			}
		}
		spawnType = newIndex;
		return newIndex;
	}
	
	/// <summary>
	/// Maps an animation index to its powerup kind; 0 and any unmatched value give POWERUP_BANANAS.
	/// With startsMoving, the unit vector (1,0) rotated by angle degrees becomes the launch
	/// direction; otherwise the zero vector makes PowerupBase.Launch leave the pickup stationary.
	/// Returns null when the pickup pool has no usable slot.
	/// </summary>
	public static PowerupBase SpawnPowerupInLevel(int spawnType, Vec2 pos, float angle, bool startsMoving)
	{
		int newSpecialAttr = 0;
		if(spawnType == ANIMS_SHIELD)
		{
			newSpecialAttr = PowerupBase.POWERUP_SHIELD;
		}
		else if(spawnType == ANIMS_MAGNET)
		{
			newSpecialAttr = PowerupBase.POWERUP_MAGNET;
		}
		else if(spawnType == ANIMS_WAND)
		{
			newSpecialAttr = PowerupBase.POWERUP_WAND;
		}
		else if(spawnType == ANIMS_HEART)
		{
			newSpecialAttr = PowerupBase.POWERUP_HEART;
		}
		else if(spawnType == ANIMS_PEPPERMINT)
		{
			newSpecialAttr = PowerupBase.POWERUP_PEPPERMINT;
		}
		else if(spawnType == ANIMS_ANTENNA)
		{
			newSpecialAttr = PowerupBase.POWERUP_ANTENNA;
		}
	
		scrapVec1.set(0);
		if(startsMoving)
		{
			scrapVec1.set(1, 0);
			MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angle));
		}
		return PowerupBase.LaunchObj(pos.x, pos.y, 0, scrapVec1.x, scrapVec1.y, false, newSpecialAttr, null);
	}
	
	public override void SetState(int newState)
	{
		// Sets state and state time directly, without calling the base SetState.
		currentState = newState;
		currentStateTime = 0;
		
		// Shooting drops a pickup only when progress has no record of this idLevel for the current
		// level file; a dropped pickup is tagged with the same idLevel.
		if(currentState == STATE_SHOOT && !MidGame.playerProgress.PowerupCheckSaved(idLevel, MidGame.CurrentLevel().levelFileName))
		{
			PowerupBase powerupDropped = SpawnPowerupInLevel(spawnType, pos, angle, startsMoving);
			
			if(powerupDropped != null)
			{
				powerupDropped.idLevel = idLevel;
			}
		}
	}

    public override void LoadContent()
	{
		int c = 32;
		
		InitAnim(ANIMS_BANANAS, true, c, c, new Point(0, 16), 1);
		InitAnim(ANIMS_SHIELD, true, c, c, new Point(1, 16), 1);
		InitAnim(ANIMS_MAGNET, true, c, c, new Point(2, 16), 1);
		InitAnim(ANIMS_WAND, true, c, c, new Point(5, 16), 1);
		InitAnim(ANIMS_HEART, true, c, c, new Point(8, 5), 1);
		InitAnim(ANIMS_PEPPERMINT, true, c, c, new Point(4, 16), 1);
		InitAnim(ANIMS_ANTENNA, true, c, c, new Point(6, 16), 1);
		
		// Scale 2 doubles the 16 half hit size to 32 below.
		scale.set(2);
		
		origin.set(0.5f);
		
		hitWidthHalf = 16;
		hitHeightHalf = 16;
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
		
		// drawPowerup is assigned before its own LoadContent runs, so that nested call finds it
		// non-null and creates no further instance.
		if(drawPowerup == null)
		{
			drawPowerup = new PowerupSpawner();
			drawPowerup.LoadContent();
			drawPowerup.Launch(new Vec2(0), 0);
		}
    }
	
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}
	
	/// <summary>
	/// Launches and returns the first deleted spawner in the active pool that the level accepts as
	/// an other object; returns null if none.
	/// </summary>
	public static PowerupSpawner LaunchObj(Vec2 newPos, float newAngle)
	{
		if(PigGameBase.editorActive)
		{
			objList = objListEditor;
		}
		else
		{
			objList = objListGame;
		}
		
		for(int i=0 ; i<objList.Length ; i++)
		{
			if(objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(objList[i]) >= 0)
			{
				objList[i].startsMoving = false; // don't let it get stuck like this
				objList[i].Launch(newPos, newAngle);
				return objList[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Always starts on the bananas icon whatever spawnType is; EditorDraw switches to spawnType's
	/// animation. Collision stays off for spawners.
	/// </summary>
	public void Launch(Vec2 newPos, float newAngle)
	{
		Spawn();
		
		pos.set(newPos.x, newPos.y);
		angle = newAngle;
		
		SetState(STATE_IDLE);
		PlayAnim(ANIMS_BANANAS, playSpeed);
		SetAnimFrame(nextAnimFrame);
		nextAnimFrame++;
		if(nextAnimFrame >= currentAnim.NumFrames())
		{
			nextAnimFrame = 0;
		}

		collRect.FindCollRect(newPos.x, newPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		
		CollOn(false);
	}
	
	/// <summary>
	/// Level-file path: always uses the game pool, reads the saved fields into the slot, then
	/// launches it at the loaded position and angle.
	/// </summary>
	public static PowerupSpawner LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		objList = objListGame;
		
		for(int i=0 ; i<objList.Length ; i++)
		{
			if(objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(objList[i]) >= 0)
			{
				objList[i].startsMoving = false; // don't let it get stuck like this
				objList[i].LoadLevelData(scanner, verbose);
                objList[i].Launch(objList[i].pos, objList[i].angle);
				return objList[i];
			}
		}
		
		return null;
	}

	/// <summary>
	/// Builds both pools once and deletes every spawner in both on each call, leaving objList on
	/// the editor pool.
	/// </summary>
	public static void StaticLoad()
	{
		if(spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/playeranims.png");
		}
		
		if(objListGame == null)
		{
			objListGame = new PowerupSpawner[objMax];
			
			int i;
			for(i=0 ; i<objListGame.Length ; i++)
			{
				objListGame[i] = new PowerupSpawner();
				objListGame[i].LoadContent();
			}
			
			objListEditor = new PowerupSpawner[objMax];
			for(i=0 ; i<objListEditor.Length ; i++)
			{
				objListEditor[i] = new PowerupSpawner();
				objListEditor[i].LoadContent();
			}
		}
		
		objList = objListGame;
		int t;
		for(t=0; t<objList.Length ; t++){
			objList[t].SetDeleted();
		}
		
		objList = objListEditor;
		for(t=0; t<objList.Length ; t++){
			objList[t].SetDeleted();
		}
	}
	
	/// <summary>
	/// On the world map, idle waits until currentStateTime passes 2000 or game data has loaded;
	/// elsewhere it shoots on the first update. The update after shooting sets STATE_DEAD and
	/// deletes the spawner, so each launch fires at most once.
	/// </summary>
	private void UpdateStates(float timeStep)
	{
		currentStateTime += timeStep;
		
		switch(currentState)
		{
		case STATE_IDLE:
			if(currentLevel.goalType == LevelObj.GOAL_WORLD_MAP)
			{
				// 2 second delay after entering level
				if(currentStateTime > 2000 || MidGame.staticMidGame.gameDataLoaded)
				{
					SetState(STATE_SHOOT);
				}
			}
			else
			{
				SetState(STATE_SHOOT);
			}
			break;
		case STATE_SHOOT:
				SetState(STATE_DEAD);
				SetDeleted();
			break;
		}
	}
	
	public override void Update(FrameTime frameTime)
	{
		float scaleToUse = frameTime.GetStep()*lm;

		// State logic runs only outside the editor; in the editor rotation is offered only when
		// startsMoving, the only case in which angle affects the drop.
		if(!PigGameBase.editorActive)
		{
			UpdateStates(scaleToUse);
		}
		else
		{
			editorCanRotate = startsMoving;
		}
		
		base.Update(frameTime);
	}
	
	/// <summary>
	/// Draws icon animToDraw at posToDraw with scale 1.5, adjusted for depth passedZ; drawPowerup
	/// must already exist, which LoadContent ensures.
	/// </summary>
	public static void DrawOutside(int animToDraw, Vec2 posToDraw, float passedZ)
	{
		drawPowerup.CollOn(false);
		drawPowerup.currentAnim = drawPowerup.anims[animToDraw];
		drawPowerup.currentAnim.ClampFrameNum();
		scrapDrawVec1.set(posToDraw);
		scrapDrawVec2.set(1.5f);
		PrepScrapDrawVecsCamera(scrapDrawVec1, passedZ, scrapDrawVec2, passedZ);
		drawPowerup.currentAnim.Draw(scrapDrawVec1, 0, drawPowerup.origin, scrapDrawVec2, drawPowerup.Red(), drawPowerup.Green(), drawPowerup.Blue(), drawPowerup.Alpha());
	}
	
	public override void EditorDraw()
	{
		// The editor shows the spawnType icon, plus a direction arrow when the pickup will start
		// moving.
		currentAnim = anims[spawnType];
		currentAnim.ClampFrameNum();
		
		DrawSpriteAnimCamera(currentAnim, 0);
		if(startsMoving)
		{
			MidGame.DrawForwardArrow(pos, angle, Alpha());
		}
	}
	
	static string[] editorNames = new string[] {
		"spawnType",
		"Starts Moving"
	};
	
	/// <summary>
	/// Writes spawnType, then startsMoving, after the base fields; LoadLevelData reads them back in
	/// the same order.
	/// </summary>
	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int nameIndex = 0;
		
		saveStr = base.SaveEditorData(saveStr, verbose);
		
		saveStr = SaveVerbose(saveStr, editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, this.spawnType);
		nameIndex++;
		
		saveStr = SaveVerbose(saveStr, editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, this.startsMoving);
		nameIndex++;
		
		return saveStr;
	}
	
	public override void LoadLevelData(StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		
		LoadVerbose(scanner, verbose);
		spawnType = LoadInt(scanner);
		// startsMoving is stored only from file version 13 on; older files keep the false that
		// LaunchObj set beforehand.
		if(EditorLevelObj.fileVersionNum_ActiveLoad >= 13)
		{
			LoadVerbose(scanner, verbose);
			startsMoving = LoadBoolean(scanner);
		}
	}
	
    /// <summary>
    /// Adds an int box for spawnType and a bool box for startsMoving at consecutive infoIndex
    /// slots.
    /// </summary>
    public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int nameIndex = 0;
		infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[nameIndex], infoIndex);
		nameIndex++;
		infoIndex++;
		
		infoButtons[infoIndex] = InternalInfoBoxPopulateBool(infoButtons[infoIndex], pmenu, editorNames[nameIndex], infoIndex);
		nameIndex++;
		infoIndex++;
		
		return infoButtons;
	}
	
	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_SPAWN_TYPE], this.spawnType);
		UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_BALL_STARTS_MOVING], this.startsMoving);
	}
	
	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		// Clamps to 0..6 and requests a box refresh when clamped; for example -3 becomes 0 and 9
		// becomes 6.
		if(functionNumber == EDITOR_SPAWN_TYPE)
		{
			spawnType = inputButton.GetInt();
			if(spawnType < 0)
			{
				spawnType = 0;
				updateInfoButton = true;
			}
			if(spawnType >= ANIMS_MAX)
			{
				spawnType = ANIMS_MAX-1;
				updateInfoButton = true;
			}
		}
		else if(functionNumber == EDITOR_BALL_STARTS_MOVING)
		{
			startsMoving = inputButton.GetBoolean();
		}
	}
	
	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		
		// src must be a PowerupSpawner, or this cast throws InvalidCastException.
		PowerupSpawner psrc = (PowerupSpawner)src;
		this.spawnType = psrc.spawnType;
		this.startsMoving = psrc.startsMoving;
	}
	
	public override void EditorSetOnToggle()
	{
		// The editor's on toggle flips startsMoving and refreshes its info box.
		startsMoving = !startsMoving;
		updateInfoButton = true;
	}
	
	public override bool EditorGetOnToggle()
	{
		return startsMoving;
	}
}
