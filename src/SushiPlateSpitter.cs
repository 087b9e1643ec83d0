/*
 * Pooled level object that spits sushi plates from a stock of plateCount and takes back plates
 * that come near it. Update runs a three-state loop: idle for 800 time units, a pre-shoot warning
 * of 800, then a shoot state that launches one plate 32 units ahead along the object's angle and
 * returns to idle after another 800. Outside the shoot state it scans the active plate pool every
 * 20 units and deletes each live plate within 48 units, adding it back to the stock. Rotation only
 * picks a horizontal or vertical sprite at launch, and the editor sets and saves plateCount.
 */
using System.IO;

public sealed class SushiPlateSpitter : AnimSpriteObj
    {     
	 
	private static SpriteSheet spriteSheet = null;
	private static SpriteAnimShared[] spriteAnimShared = null;
	private static float playSpeed = 1f;
    /// <summary>
    /// Used as the length of both the pre-shoot state and the shoot state.
    /// </summary>
    private static float preShootTime = 800;
	
	protected const int ANIMS_HORIZ = 0;
	protected const int ANIMS_VERT = 1;
	protected const int ANIMS_MAX = 2;

	/// <summary>
	/// With waitTimeAdd at 0, the idle wait is fixed at 0.4 * 2000 = 800.
	/// </summary>
	private static float waitTimeAdd = 0;
	private static float waitTimeBase = 2000;
	
	private static int nextAnimFrame = 0;
	
	
	
	protected const int STATE_IDLE = 0;
	protected const int STATE_PRE_SHOOT = 1;
	protected const int STATE_SHOOT = 2;
	
	public const int objMax = 25;
 	public static SushiPlateSpitter[] objList;
 	public static SushiPlateSpitter[] objListGame;
 	public static SushiPlateSpitter[] objListEditor;
	
	private SpriteAnim jetAnim;
	private float waitTime;
	public int plateCount = 10;
	public const int PLATE_MAX = 30;
	private float spitAngle;
	
	public const int EDITOR_PLATE_COUNT = 8;
	
	/// <summary>
	/// Interval between scans for returning plates.
	/// </summary>
	private DelayTimer plateTimer = new DelayTimer(20);
	
	
	private static string[] editorNames = { "Plate Count" };
	
	
    public SushiPlateSpitter() : base()
    {
        this.classType = 167;
	 
	 	this.anims = new SpriteAnim [ANIMS_MAX];
	 	spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];

	 	this.cellWidth= 32;
	 	this.cellHeight = 48;
	 
	 	this.hitWidthHalf = 16;
	 	this.hitHeightHalf = 24;
	 
	 	this.worldType = 4;
		
		needsEditorAngleArrow = true;
		editorCanRotate = true;
    }

	public void SpitOutPlate()
	{
		// The point 32 units along the object's angle from its centre, e.g. angle 0 gives pos +
		// (32, 0); SushiPlate.LaunchObj picks the editor or game pool itself.
		PigGameObj.scrapVec1.set(32, 0);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle));
		PigGameObj.scrapVec1.add(pos);
		
		SushiPlate.LaunchObj(PigGameObj.scrapVec1);
		
		plateCount --;
	}
	
	public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime = 0;
		
		switch(currentState)
		{
			case STATE_IDLE:				
				waitTime = .4f * (waitTimeBase + ((float)CalnoLioBase.Rand.NextDouble() * waitTimeAdd));
				break;
			case STATE_PRE_SHOOT:
                // The warning sound plays only when the object is on screen; the timing is the
                // same either way.
                if (OnScreen())
                {
                    PigGameObj.PlaySound(PigGameBase.SOUND_INDEX_FOOD_AMMO_WARN);
                }
				break;
			case STATE_SHOOT:
			
				// The plate leaves on entering this state, so each cycle spits one plate.
				SpitOutPlate();
			

				break;
		}
	}
	
	public override void LoadContent()
   {
		// The horizontal cell is 48 wide at cell (11, 16) in 48-pixel units; the 32-wide vertical
		// cell sits directly to its right, since anim_col moves one 48-pixel cell.
		int anim_col = 11 * 48;
		int anim_row = 16 * 48;
		 
	 	int frames = 1;
	 	int anim = ANIMS_HORIZ;
	 	
		cellWidth= 48;
	 	cellHeight = 48;
	 	
		anims[anim] = new SpriteAnim(spriteAnimShared[anim], anim, true, spriteSheet, cellWidth, cellHeight, 0, new Point(anim_col,anim_row), frames, animTimePerFrame);

		anim_col += frames * cellWidth;
		
		cellWidth= 32;
	 	cellHeight = 48;
	 	
		frames = 1;
		anim = ANIMS_VERT;
		anims[anim] = new SpriteAnim(spriteAnimShared[anim], anim, true, spriteSheet, cellWidth, cellHeight, 0, new Point(anim_col,anim_row), frames, animTimePerFrame);
		
		// cellWidth and cellHeight end at 32 by 48, the vertical cell size; the hit box half sizes
		// of 16 and 24 are doubled by scale 2.
		cellWidth= 32;
	 	cellHeight = 48;
	 
		scale.set(2);
		origin.set(.5f);
		
		hitWidthHalf = 16;
		hitHeightHalf = 24;
		
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
   }
    
    /// <summary>
    /// Builds an animation and records its shared data in the static array at the same index.
    /// </summary>
    private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex,
			newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);

		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}
 	
 	
 	
 	/// <summary>
 	/// Picks the pool by the editor flag and revives the first deleted slot the level accepts;
 	/// returns null if there is none.
 	/// </summary>
 	public static SushiPlateSpitter LaunchObj( Vec2 newPos)
	{
		if(PigGameBase.editorActive)
		{
			objList = objListEditor;
		}
		else
		{
			objList = objListGame;
		}

		for(int i = 0; i < objList.Length; i++)
		{
			if(objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj( objList[i]) >= 0)
			{
				objList[i].Launch(newPos);
				return objList[i];
			}
		}
		
		return null;
	}
 	
 	/// <summary>
 	/// Level loading always uses the game pool and launches at the position left in the slot after
 	/// LoadLevelData.
 	/// </summary>
 	public static SushiPlateSpitter LaunchObj( StringReader scanner, bool verbose)
	{
		objList = objListGame;
		

		for(int i = 0; i < objList.Length; i++)
		{
			if(objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj( objList[i]) >= 0)
			{
				objList[i].LoadLevelData(scanner, verbose);
				objList[i].Launch( objList[i].pos);
				return objList[i];
			}
		}
		
		return null;
	}
	
	public void Launch(Vec2 newPos)
	{
		Spawn(); 
		
		int spinCount = 10; // sanity check
		pos.set(newPos.x, newPos.y);
		SetState( STATE_IDLE );
		
		plateTimer.reset();
		
		spinCount = 10;
		
		// Brings the angle into 0 to 360 before a sprite is chosen, e.g. -90 becomes 270 and 450
		// becomes 90; only angles whose integer part is 90 or 270 use the vertical cell.
		while(angle > 360 && spinCount > 0)
		{
			angle -= 360;
			spinCount --;
		}
		
		spinCount = 10;
		
		while(angle < 0)
		{
			angle += 360;
			spinCount --;
		}
		
		int intAngle = (int)angle;
		
		spitAngle = angle;
		switch(intAngle)
		{
			case 90:
				PlayAnim(ANIMS_VERT, playSpeed);
				break;
			case 180:
				PlayAnim(ANIMS_HORIZ, playSpeed);
				break;
			case 270:
				PlayAnim(ANIMS_VERT, playSpeed);
				break;
			default:
				PlayAnim(ANIMS_HORIZ, playSpeed);
				break;
				
		}
		
		// The sprite is frozen on its single frame, and collision is switched off.
		StopAnim();
		collRect.FindCollRect(newPos.x, newPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		CollOn(false);
	}

	
	public static void LoadTextures()
	{
	
	}
    
    public static void StaticLoad()
	{
		if(spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		
		if(objListGame == null)
		{
			objListGame = new SushiPlateSpitter[objMax];
		
			for(int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new SushiPlateSpitter();
				objListGame[i].LoadContent();
			}

			objListEditor = new SushiPlateSpitter[objMax];
			
			for(int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i] = new SushiPlateSpitter();
				objListEditor[i].LoadContent();
			}
		}

		
		objList = objListGame;
		
		for(int i = 0; i < objList.Length; i++)
		{
			objList[i].SetDeleted();
		}

		objList = objListEditor;
		
		for(int i = 0; i < objList.Length; i++)
		{
			objList[i].SetDeleted();
		}
	}
    
    /// <summary>
    /// Skipped during SHOOT. A plate spawned 32 units out is inside the 48-unit radius, so it must
    /// be carried beyond it before the shoot state's 800 units end, or the next scan takes it back.
    /// </summary>
    public void CheckForPlates( float timestep)
	{
		if(currentState != STATE_SHOOT )
		{
			plateTimer.update(timestep);
			
			if(plateTimer.isReady())
			{
			
				plateTimer.reset();
				float maxDist = 16*3;
				
				// Reads SushiPlate.objList, which points at whichever plate pool was selected
				// last, and counts only plates in this object's level.
				for(int i = 0; i < SushiPlate.objList.Length; i++)
				{
					
					SushiPlate plate = SushiPlate.objList[i];
					if(plate != null && !plate.Deleted() && plate.currentLevel == currentLevel &&
						plate.pos.distance(pos) < maxDist)
					{	
						plate.SetDeleted();
						
						plateCount ++;
					}
				}
				
			}
		
		}

	}

	/// <summary>
	/// Starts the pre-shoot warning only from idle with stock left; with no stock, the caller has
	/// already reset the idle clock, so the wait simply repeats.
	/// </summary>
	public bool ReadyForNewPlate() 
	{
		if(currentState == STATE_IDLE && plateCount > 0)
		{
			SetState( STATE_PRE_SHOOT );
			return true;
		}
		return false;

	}
    
    private void UpdateStates(float timeStep)
	{
		currentStateTime += timeStep;
		
		switch(currentState)
		{
			case STATE_IDLE:				
				if(currentStateTime > waitTime)
				{
					currentStateTime = 0;
					// Now check for plates to spit out
					ReadyForNewPlate();
				}
				break;
			case STATE_PRE_SHOOT:
				if(currentStateTime > preShootTime)
				{
					SetState( STATE_SHOOT );
				}
				break;
			case STATE_SHOOT:
				if(currentStateTime > preShootTime)
				{
					SetState( STATE_IDLE );
				}
				break;
		}
	}
    
    public override void Update(FrameTime frameTime)
	{
		float timeStep = frameTime.GetStep() * lm;
		 
		if( PigGameBase.staticGame.LevelGameplayRunning() )
		{
			UpdateStates(timeStep);
			CheckForPlates(timeStep);
		}
		
		base.Update(frameTime);
	}
	
    public override void Draw()
    {
		// The angle is zeroed while drawing so the sprite and shadow are not rotated, since the
		// horizontal or vertical cell gives the orientation. It is restored because the spit
		// direction and the editor arrow use it.
		float oldAngle = angle;
		angle = 0;
		
        PigGameObj.scrapDrawVec3.set(PigGameObj.shadowOfsExtraHigh);
        DrawSpriteAnimCameraShadow(currentAnim, 0, PigGameObj.scrapDrawVec3);

        DrawSpriteAnimCamera(currentAnim, 0);
		angle = oldAngle;
    }

    public override void EditorDraw()
    {
        Draw();
		
		// The arrow shows the spit direction.
		if(needsEditorAngleArrow)
		{
			MidGame.DrawForwardArrow(pos, angle, Alpha());
		}
    }

	/// <summary>
	/// Writes the base data, then an optional label and plateCount; LoadLevelData must read them
	/// back in this same order.
	/// </summary>
	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int curSaveInt = 0;
		
        saveStr = base.SaveEditorData(saveStr,verbose);
		
		saveStr= PigGameObj.SaveVerbose(saveStr, editorNames[curSaveInt], verbose);
        saveStr = EditObj.saveValue(saveStr, plateCount);
		curSaveInt++;
        
        return saveStr;
	}
	
	public override void LoadLevelData(StringReader scanner,bool verbose)
    {
        base.LoadLevelData(scanner,verbose);
		
        LoadVerbose(scanner,verbose);	
		plateCount = LoadInt(scanner);
    }
	
	/// <summary>
	/// Adds one integer input for the plate count and moves infoIndex past it.
	/// </summary>
	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
    {
		int curInt = 0;
		
		infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex],pmenu,editorNames[curInt],infoIndex);
		curInt++;
		infoIndex ++;
		
        return infoButtons;
    }
    
    public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
    {
       
		PigGameObj.UpdateEditorBox(((EditorButtonInput)infoButtons[PigGameObj.INFO_BOX_EXTRA_INDEX]), plateCount);

    }

    public override void  InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
    {
        switch(functionNumber)
		{
			default:
				break;
			case PigGameObj.INFO_BOX_EXTRA_INDEX:
				// Clamped to 0 to PLATE_MAX, e.g. 45 becomes 30 and -3 becomes 0.
				plateCount = inputButton.GetInt();
				
				if(plateCount > PLATE_MAX)
				{
					plateCount = PLATE_MAX;
				}
				else if(plateCount < 0)
				{
					plateCount = 0;
				}
		
				break;
		}
    }
    
    public override void Copy(PigGameObj src)
    {
        base.Copy(src);
		
        // Only plateCount is copied beyond the base data.
        SushiPlateSpitter pppSrc = (SushiPlateSpitter)src;
		plateCount = pppSrc.plateCount;
    }
	}
