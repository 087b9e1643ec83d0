/*
 * Keeps fixed pools of reusable sushi plates that ride conveyor belts and move forward one
 * preparation stage per knife hit or food-ball hit. StaticLoad must run first: it loads the sprite
 * sheet, builds the game and editor pools once and marks every slot deleted. LaunchObj then
 * revives the first deleted slot the current level accepts, and Launch resets it to a whole fish.
 * A hit calls PrepareFood, which starts a flash cycle; Update counts the flashes, spawns chunk
 * particles on each, moves the food forward one stage on the third flash and ends the cycle on the
 * sixth. Barfing swaps each state's sprite for its barfed twin, which stays until relaunch or the
 * empty state.
 */
using System.IO;

public sealed class SushiPlate : AnimSpriteObj
    {     
	 
	/// <summary>
	/// Animation indices match the STATE_ values one to one, so a state number can be played
	/// directly as its animation index.
	/// </summary>
	protected const int ANIMS_EMPTY = 0;
	protected const int ANIMS_FISH_WHOLE = 1;
	protected const int ANIMS_FISH_CUT = 2;
	protected const int ANIMS_SUSHI_UNROLLED = 3;
	protected const int ANIMS_SUSHI_DONE = 4;
	
	/// <summary>
	/// Adding this offset to a state gives its barfed animation, e.g. STATE_FISH_CUT 2 + 5 = 7,
	/// which is ANIMS_BARF_FISH_CUT; ANIMS_MAX of 10 sizes the anims array to hold both sets.
	/// </summary>
	protected const int ANIMS_BARF_OFFSET = 5;
	
	protected const int ANIMS_BARF_EMPTY = 0 + 5;
	protected const int ANIMS_BARF_FISH_WHOLE = 1 + 5;
	protected const int ANIMS_BARF_FISH_CUT = 2 + 5;
	protected const int ANIMS_BARF_SUSHI_UNROLLED = 3 + 5;
	protected const int ANIMS_BARF_SUSHI_DONE = 4 + 5;
	
	protected const int ANIMS_MAX = 5 + 5;
	
	public static float defaultScale = 2f;
	
	
	public const int objMax = 25;
 	/// <summary>
 	/// Points at whichever pool LaunchObj or StaticLoad selected last; other code, such as the
 	/// spitter's plate scan, reads it, so what it refers to depends on the last such call.
 	/// </summary>
 	public static SushiPlate[] objList;
 	public static SushiPlate[] objListGame;
 	public static SushiPlate[] objListEditor;
 
	
	
	private static SpriteSheet spriteSheet = null;
	private static SpriteAnimShared[] spriteAnimShared = null;
	private static int nextAnimFrame = 0;
	private static float playSpeed = 1f;

	
	public const int STATE_EMPTY = 0;
	public const int STATE_FISH_WHOLE = 1;
	public const int STATE_FISH_CUT = 2;
	public const int STATE_SUSHI_UNROLLED = 3;
	public const int STATE_SUSHI_DONE = 4;
	
	/// <summary>
	/// Flash number at which a preparation cycle moves the food forward one stage; FLASH_MAX is the
	/// flash number at which the cycle ends.
	/// </summary>
	public  const int FOOD_TRANSITION = 3;
	public const int FLASH_MAX = 6;
	
	private Vec2 oldPos = new Vec2(0f);
	public Vec2 vel = new Vec2(0f);
	private bool isBarfy = false;
	private bool isPreparing = false;
	private bool hitConveyor = false;
	private int flashCount = 0;
	public bool isGrabbed = false;
	public bool isFullyPrepared = false;


	/// <summary>
	/// flashTimer paces the preparation flashes and foodChunkTimer paces the chunk bursts;
	/// damageHitTimer limits how often hits register and counts down only while no preparation
	/// cycle is running.
	/// </summary>
	private DelayTimer flashTimer = new DelayTimer(80);
	private DelayTimer foodChunkTimer = new DelayTimer(80);
	private DelayTimer pigHitTimer = new DelayTimer(100);
	private DelayTimer damageHitTimer = new DelayTimer(100);
	
    

    public SushiPlate() : base()
    {
        this.classType = PigGameBase.CLASSTYPE_SUSHI_PLATE;
	 
	 	this.anims = new SpriteAnim [ANIMS_MAX];
	 	spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];

	 	this.cellWidth= 32;
	 	this.cellHeight = 32;
	 
	 	this.hitWidthHalf = 16;
	 	this.hitHeightHalf = 16;
	 
	 	this.worldType = 4;
	 	this.collFlags = PigGameBase.TYPE_WALL | PigGameBase.TYPE_PIG | PigGameBase.TYPE_OBJECT;
	 	
	 	// Launch overwrites this through SetState, so it only matters before the first launch.
	 	currentState = STATE_FISH_WHOLE;
    }
	
	/// <summary>
	/// Plays the barfed twin of the given state's animation when the plate is barfed on, e.g. state
	/// 3 becomes animation 8.
	/// </summary>
	private void PlaySushiAnims(int currentState) {
		if(IsBarfedOn())
		{
			PlayAnim(currentState + ANIMS_BARF_OFFSET, playSpeed);
		} else {
			PlayAnim(currentState, playSpeed);
		}
	}
	
	public override void LoadContent()
   {
		// The ten one-frame cells sit side by side in one row of the sheet, starting at cell (22,
		// 31) in 32-pixel units; anim_col steps one cell per animation, so the creation order
		// below must follow index order 0 to 9.
		int anim_col = 22 * 32;
		int anim_row = 31 * 32;
		

		
		cellWidth = 32;
		cellHeight = 32;
		
		int frames = 1;
		int anim = ANIMS_EMPTY;
		
		anims[anim] = new SpriteAnim(spriteAnimShared[anim], anim, true, spriteSheet, cellWidth, cellHeight, 0, new Point(anim_col,anim_row), frames, animTimePerFrame);
		anim_col += frames * cellWidth;

		
		anim = ANIMS_FISH_WHOLE;
		anims[anim] = new SpriteAnim(spriteAnimShared[anim], anim, true, spriteSheet, cellWidth, cellHeight, 0, new Point(anim_col,anim_row), frames, animTimePerFrame);
		anim_col += frames * cellWidth;
		

		anim = ANIMS_FISH_CUT;
		anims[anim] = new SpriteAnim(spriteAnimShared[anim], anim, true, spriteSheet, cellWidth, cellHeight, 0, new Point(anim_col,anim_row), frames, animTimePerFrame);
		anim_col += frames * cellWidth;
		

		anim = ANIMS_SUSHI_UNROLLED;
		anims[anim] = new SpriteAnim(spriteAnimShared[anim], anim, true, spriteSheet, cellWidth, cellHeight, 0, new Point(anim_col,anim_row), frames, animTimePerFrame);
		anim_col += frames * cellWidth;
		
		anim = ANIMS_SUSHI_DONE;
		anims[anim] = new SpriteAnim(spriteAnimShared[anim], anim, true, spriteSheet, cellWidth, cellHeight, 0, new Point(anim_col,anim_row), frames, animTimePerFrame);
		anim_col += frames * cellWidth;
		
		
		anim = ANIMS_BARF_EMPTY;
		anims[anim] = new SpriteAnim(spriteAnimShared[anim], anim, true, spriteSheet, cellWidth, cellHeight, 0, new Point(anim_col,anim_row), frames, animTimePerFrame);
		anim_col += frames * cellWidth;
		
		anim = ANIMS_BARF_FISH_WHOLE;
		anims[anim] = new SpriteAnim(spriteAnimShared[anim], anim, true, spriteSheet, cellWidth, cellHeight, 0, new Point(anim_col,anim_row), frames, animTimePerFrame);
		anim_col += frames * cellWidth;

		anim = ANIMS_BARF_FISH_CUT;
		anims[anim] = new SpriteAnim(spriteAnimShared[anim], anim, true, spriteSheet, cellWidth, cellHeight, 0, new Point(anim_col,anim_row), frames, animTimePerFrame);
		anim_col += frames * cellWidth;
		

		anim = ANIMS_BARF_SUSHI_UNROLLED;
		anims[anim] = new SpriteAnim(spriteAnimShared[anim], anim, true, spriteSheet, cellWidth, cellHeight, 0, new Point(anim_col,anim_row), frames, animTimePerFrame);
		anim_col += frames * cellWidth;
		
		anim = ANIMS_BARF_SUSHI_DONE;
		anims[anim] = new SpriteAnim(spriteAnimShared[anim], anim, true, spriteSheet, cellWidth, cellHeight, 0, new Point(anim_col,anim_row), frames, animTimePerFrame);
		anim_col += frames * cellWidth;
	   
		scale.set(defaultScale);
		origin.set(.5f);
		
		hitWidthHalf = 16;
		hitHeightHalf = 16;
		
		// The 16-pixel half sizes are multiplied by the sprite scale, so at the default scale of 2
		// the hit box is 64 by 64; the x scale is used for both axes.
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
   }
 	
 	/// <summary>
 	/// Level loading always fills the game pool, and Launch is given the position the slot holds
 	/// after LoadLevelData. Returns null when every slot is live or the level refuses to register
 	/// the plate.
 	/// </summary>
 	public static SushiPlate LaunchObj( StringReader scanner, bool verbose)
	{
		objList = objListGame;
		
		for(int i = 0; i < objList.Length; i++)
		{
			if(objList[i].Deleted() && MidGame.CurrentLevel().GetNewFloorTopGameplayObj(objList[i]) >= 0)
			{
				objList[i].LoadLevelData(scanner, verbose);
				objList[i].Launch(objList[i].pos);
				return objList[i];
			}
		}
		
		return null;
	}
 	
 	/// <summary>
 	/// Picks the editor or game pool by the editor flag, then revives the first deleted slot the
 	/// level accepts at newPos; returns null if there is none.
 	/// </summary>
 	public static SushiPlate LaunchObj( Vec2 newPos)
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
			if(objList[i].Deleted() && MidGame.CurrentLevel().GetNewFloorTopGameplayObj(objList[i]) >= 0)
			{
				objList[i].Launch(newPos);
				return objList[i];
			}
		}
		
		return null;
	}
	
	public void Launch(Vec2 newPos)
	{
		Spawn(); 
		
		pos.set(newPos);
		angle = 0;
		
		// isBarfy is cleared before SetState so the state's plain animation is chosen. The hit
		// timers are readied so the first hit after launch registers at once, while the flash and
		// chunk timers restart from their full delay.
		isBarfy = false;
		isPreparing = false;
		SetState(STATE_FISH_WHOLE);

		flashTimer.reset();
		foodChunkTimer.reset();
		pigHitTimer.readyUp();
		damageHitTimer.readyUp();

		flashCount = 0;
		hitConveyor = false;
		isGrabbed = false;
		isFullyPrepared = false;
		
		vel.setZero();
		Scale(2);
		collRect.FindCollRect(newPos.x, newPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
	}
    
    /// <summary>
    /// Builds the pools only while objListGame is null, but marks every slot in both pools deleted
    /// on each call; objList is left pointing at the editor pool.
    /// </summary>
    public static void StaticLoad()
	{
		if(spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/playeranims.png");
		}
		
		if(objListGame == null)
		{
			objListGame = new SushiPlate[objMax];
		
			for(int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new SushiPlate();
				objListGame[i].LoadContent();
			}

			objListEditor = new SushiPlate[objMax];
			
			for(int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i] = new SushiPlate();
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
    /// Velocity is applied before the slowdown, so each frame moves by the velocity left from the
    /// previous step.
    /// </summary>
    private void FollowConveyors(float timeStep) 
	{
		// Cleared on each call so a plate that has left the belt starts slowing in this same
		// frame.
		hitConveyor = false;
		
		// If we're on the conveyor, move with it in the direction it's going
		PigGameObj otherObj = currentLevel.CircleHitAllObjs(pos, 16, PigGameBase.TYPE_WALL, -1, -1, PigGameBase.CLASSTYPE_CONVEYOR, false, false, false);
		if (otherObj != null && otherObj.classType == PigGameBase.CLASSTYPE_CONVEYOR) {
			hitConveyor = true;
			// Head in whatever direction the conveyor is going
			WallConveyor otherConv = (WallConveyor)otherObj;
			otherConv.SushiPlateBumped(this);
		} else if (otherObj != null && otherObj.classType == PigGameBase.CLASSTYPE_CONVEYOR_TURN) {
			hitConveyor = true;
			// Head in whatever direction the conveyor is going
			WallConveyorTurn otherConv = (WallConveyorTurn)otherObj;
			otherConv.SushiPlateBumped(this);
		}

		// Move!
		pos.add(timeStep * vel.x, timeStep * vel.y);

		// If not on the conveyor, slow to a stop over time
		if (!hitConveyor) {
			// Not scaled by the time step: each update moves the velocity 5% toward zero, e.g. 10
			// becomes 9.5, then 9.025.
			float decel = (float)0.05;
			vel.x = MathHelp.Lerp(vel.x, 0, decel);
			vel.y = MathHelp.Lerp(vel.y, 0, decel);
		}
	}
	public override bool BallBumpedDetail(CollHit collHit, BallObj ballObj) 
	{
		return BallBumped(ballObj);
	}

	/// <summary>
	/// Returns false only when a food ball triggers preparation; a barfed ball, a hit during
	/// cooldown or any other ball returns true. The barf check comes first, so a barfed food ball
	/// barfs the plate instead of preparing it.
	/// </summary>
	public override bool BallBumped(BallObj bumpBall) 
	{
		
		if (damageHitTimer.isReady())
		{
			damageHitTimer.reset();
		
			if(bumpBall.IsBarfedOn())
			{
				BarfedOn();
			}
			else if(bumpBall.classType == PigGameBase.CLASSTYPE_FOOD)
			{
				PrepareFood();
				return false;
			}
		}
		
		return true;
		
	}
	
	/// <summary>
	/// Works in two calls: the first call on a plate holding food starts the flash cycle, and a
	/// later call while preparing moves it forward one state. Update makes that second call on the
	/// third flash, so one hit turns e.g. FISH_WHOLE into FISH_CUT. Empty or fully prepared plates
	/// ignore the call.
	/// </summary>
	public void PrepareFood()
	{
	
		if( !isFullyPrepared && currentState != STATE_EMPTY )
		{
			if( ! isPreparing)
			{
				flashTimer.reset();
				isPreparing = true; 
			}
			else
			{
				SetState( currentState + 1 );
				
				// Reaching SUSHI_DONE (4) sets isFullyPrepared, so the guard above keeps the state
				// from going past the last animation.
				if( currentState == STATE_SUSHI_DONE)
				{
					isFullyPrepared = true;
				}
				
				// get next state
			}
		}
	
	}
	
	public bool IsEmpty()
	{
		return currentState == STATE_EMPTY;
	}
	
	/// <summary>
	/// Barfs the plate with no source, using a zero normal and the plate's own position.
	/// </summary>
	public void BarfedOn()
	{	
		BarfedOn(Vec2.ZERO, pos, null, null);
	}

	public override void BarfedOn (Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
	{
		// Only the first barf switches the animation; isBarfy stays set until Launch or the empty
		// state clears it.
		if( ! IsBarfedOn() )
		{
			isBarfy = true;

			PlayAnim(currentState + ANIMS_BARF_OFFSET, playSpeed);
		}
	}
	
	public override bool IsBarfedOn()
	{
		return isBarfy;
	}
	
	/// <summary>
	/// Only knife damage prepares food and returns true; other damage and any hit during cooldown
	/// return false. The cooldown stops counting while a preparation cycle runs, so repeated knife
	/// hits cannot skip stages.
	/// </summary>
	public override bool DamageHit(DamageInfo damageInfo)
	{
		if(damageHitTimer.isReady())
		{
			damageHitTimer.reset();
			if(damageInfo.HasDamage(DamageInfo.DAMAGE_TYPE_KNIFE))
			{
				PrepareFood();
				
				// The shared effect pack is cleared first so no settings from an earlier effect
				// carry over; the flash shrinks from scale 3 to 1 at half alpha.
				FxInfoPack.staticPack.Clear();
				FxInfoPack.staticPack.startPos.set(pos);
				FxInfoPack.staticPack.spawnRangeX = 5;
				FxInfoPack.staticPack.spawnRangeY = 5;
				FxInfoPack.staticPack.newIdleAnimIndex = 0;
				FxInfoPack.staticPack.newLoopingAnim = false;
				FxInfoPack.staticPack.startScale = 3;
				FxInfoPack.staticPack.endScale =  1;
				FxInfoPack.staticPack.newAlpha = .5f;
				
				FlashObj.LaunchGroupSpread(1);
				
				
				return true;
			}
		}
		else
		{
			if(flashCount == SushiPlate.FLASH_MAX  )
			{
				flashCount = SushiPlate.FLASH_MAX - 1; 
			}
		}
		return false;
	}
	
	public override void SetDeleted() 
	{
		base.SetDeleted();
	}
	
	/// <summary>
	/// Resets the state clock and plays the new state's animation, or its barfed twin when barfed
	/// on; only the empty state clears the preparation flags.
	/// </summary>
	public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime = 0;
		
		switch(currentState)
		{
			case STATE_EMPTY:
				isBarfy = false;
				isPreparing = false;	
				isFullyPrepared = false;
				flashCount = 0;					
				break;
				
			case STATE_FISH_WHOLE:
					
				break;
			case STATE_FISH_CUT:		
				
				
					break;
				
			case STATE_SUSHI_UNROLLED:
					
				
				
				break;
			case STATE_SUSHI_DONE:
				
					
				break;
		}
		
		PlaySushiAnims(currentState);
	}
	
	public override void Update(FrameTime frameTime)
	{
		float timeStep = frameTime.GetStep() * lm;
		 
		if( PigGameBase.staticGame.LevelGameplayRunning() )
		{
			// Grabbed plates are not moved here at all.
			if(currentLevel.hasConveyorBelts && !isGrabbed)
			{
				FollowConveyors(timeStep);
			}
			
			pigHitTimer.update(timeStep);
		
			// Flash cycle: one flash every 80 time units, each with a chunk burst. Flash 3 (about
			// 240) moves the food forward with a flash effect, and flash 6 (about 480) ends the
			// cycle and lets damageHitTimer count again.
			if(isPreparing)
			{
				flashTimer.update(timeStep);
				if(flashTimer.isReady())
				{	
					flashTimer.reset();
					// Readying the chunk timer makes DrawChunks spawn on this flash instead of
					// waiting out its own delay.
					foodChunkTimer.readyUp();
					
					flashCount ++;
				
					DrawChunks(timeStep);
					
					if(flashCount == FOOD_TRANSITION)
					{					
						FxInfoPack.staticPack.Clear();
						FxInfoPack.staticPack.startPos.set(pos);
						FxInfoPack.staticPack.newIdleAnimIndex = 0;
						FxInfoPack.staticPack.newLoopingAnim = false;
						// flashCount is always 3 here, which gives scales of 3.3 down to 1.3.
						FxInfoPack.staticPack.startScale = 3 + (flashCount * .1f);
						FxInfoPack.staticPack.endScale =  1 + (flashCount * .1f);
						FxInfoPack.staticPack.newAlpha = .5f;
						FlashObj.LaunchGroupSpread(1);
						
						
						PrepareFood();
					}
					else if(flashCount == FLASH_MAX )
					{
						isPreparing = false;
						flashCount = 0;
					}
				}
			}
			else
			{
				damageHitTimer.update(timeStep);
			}
		}
		UpdateCollExtents();
		
		
		PigGameBase.debugDraw.DrawRect(collRect.min, collRect.max, 1f, 1f, 1f);
		
		base.Update(frameTime);
	}
	
	/// <summary>
	/// Launches chunk particles rather than drawing: one chunk first, then two more from the same
	/// pack with a wider spread and an upward jump.
	/// </summary>
	public  void DrawChunks( float timestep) 
	{
		foodChunkTimer.update(timestep);
		
		if(foodChunkTimer.isReady())
		{
			foodChunkTimer.reset();
				
			// Skipped entirely unless the particle setting is above PARTICLE_OPTION_SOME.
			if(MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
			{
			
			
			
				FxInfoPack.staticPack.Clear();
					
				FxInfoPack.staticPack.startPos.set(pos.x, pos.y);
				FxInfoPack.staticPack.spawnRangeX = 10;
				FxInfoPack.staticPack.spawnRangeY = 10;
			
				FxInfoPack.staticPack.speedAdd = .2f;
				FxInfoPack.staticPack.speedMin = .3f;
			
				
				// Grey tint between 0.7 and 1.0, the same on all three channels.
				float shade = ((float)CalnoLioBase.Rand.NextDouble() * .3f) + .7f;
				FxInfoPack.staticPack.newRed = shade;
				FxInfoPack.staticPack.newGreen = shade;
				FxInfoPack.staticPack.newBlue = shade;
				
				FxInfoPack.staticPack.launchAngleRange = 360;
				FxInfoPack.staticPack.decelSpeed = .0008f;
				FxInfoPack.staticPack.decelSpeedSpin = .0003f;
				
				FxInfoPack.staticPack.spinSpeedAdd = .15f;
				FxInfoPack.staticPack.spinSpeedMin = .07f;
				
				// The barf check comes first because a barfed plate's animation index is 5 or more
				// and would match none of the cases below; empty and finished plates fall to the
				// last branch.
				if(IsBarfedOn())
				{
					FxInfoPack.staticPack.newIdleAnimIndex = PigGameBase.ANIM_INDEX_ITEM_BIG_MASSIVE_FOOD_00000;
				}
				else
				{
					int animInt = currentAnim.AnimIndex();
			
					if(animInt == ANIMS_FISH_CUT || animInt == ANIMS_FISH_WHOLE)
					{
						FxInfoPack.staticPack.newIdleAnimIndex = PigGameBase.ANIM_INDEX_ITEM_BIG_ITEM_FOOD_00000;
					}
					else if(animInt == ANIMS_SUSHI_UNROLLED)
					{
						// Rand.Next(3) gives 0 to 2, which picks one of three consecutive food
						// chunk animations.
						int foodChunkOffset = CalnoLioBase.Rand.Next(3);
						FxInfoPack.staticPack.newIdleAnimIndex = PigGameBase.ANIM_INDEX_ITEM_BIG_ITEM_FOOD_00000 + foodChunkOffset;
					}
					else
					{
		
						 int foodChunkOffset = CalnoLioBase.Rand.Next(3);
						 FxInfoPack.staticPack.newIdleAnimIndex = PigGameBase.ANIM_INDEX_ITEM_BIG_ITEM_FOOD_00000 + foodChunkOffset;
					}
				
				}
				
				FxInfoPack.staticPack.newLoopingAnim = false;
				FxInfoPack.staticPack.randomizeFrame = true;
				FxInfoPack.staticPack.startScale = scale.x;
				FxInfoPack.staticPack.endScale =  scale.x;
				FxInfoPack.staticPack.lifetime = 1200f;
				
				
				FxChunksGeneral.LaunchGroupSpread(1);
			
			
			
				// The pack is not cleared, so tint, animation, scale and lifetime carry over into
				// this second burst of two.
				FxInfoPack.staticPack.spawnRangeX = 15;
				FxInfoPack.staticPack.spawnRangeY = 15;
				FxInfoPack.staticPack.speedAdd = .1f;
				FxInfoPack.staticPack.speedMin = .1f;
			
				FxInfoPack.staticPack.speedAddZ = .4f;
				FxInfoPack.staticPack.speedMinZ = .4f;
			
				FxInfoPack.staticPack.zPercentJump = .35f;
				
				
				FxChunksGeneral.LaunchGroupSpread(2);
			}
		}
	}
			 
	
    public override void Draw()
    {
		// Grabbed plates are not drawn here.
		if(!isGrabbed)
		{
			DrawSpriteAnimCamera(currentAnim, 0);
		}
    }

    public override void EditorDraw()
    {
		currentAnim.ClampFrameNum();
        DrawSpriteAnimCamera(currentAnim, 0);
    }
    


	}
