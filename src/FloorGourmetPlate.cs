/*
 * Pools plates that each belong to a MobGourmetGoblin and collect sandwich parts carried by balls.
 * StaticLoad builds game and editor pools of 50 once, and LaunchObj revives a deleted slot, binds
 * it to its goblin and empties it with CleanPlate. While idle, UpdateStates runs the captured-ball
 * check on SandwichPart.objList. CollHitThisBall records each needed part, grows the stack and
 * collision box, and enters STATE_FLASH_TIME when all five parts are held. Draw renders the plate
 * and its stacked parts, and DrawMissingParts shows one absent part in a bubble beside the goblin,
 * whose states this class sets directly.
 */
using UnityEngine;

public sealed class FloorGourmetPlate : AnimSpriteObj
{
	//*************************
	//  static
	//*************************
	protected static int ANIMS_BREAD = 4;
	protected static int ANIMS_LETTUCE = 5;
	protected static int ANIMS_CHEESE = 6;
	protected static int ANIMS_MEAT = 7;
	protected static int ANIMS_BREAD_TOP = 8;
	
	protected const int ANIMS_IDLE_RED = 0;
	protected const int ANIMS_IDLE_YELLOW = 1;
	protected const int ANIMS_IDLE_GREEN = 2;
	protected const int ANIMS_IDLE_BLUE = 3;
	protected const int ANIMS_SANDWICH_START = 4;
	protected const int ANIMS_IDLE_BUG = 9;
	protected const int ANIMS_BUBBLE_ROUND = 10;
	protected const int ANIMS_MAX = 11;
	
 	const int objMax = 50;
	static FloorGourmetPlate[] objList = null;
	static FloorGourmetPlate[] objListGame = null;
	static FloorGourmetPlate[] objListEditor = null;
	
	static SpriteSheet		spriteSheet 	= null;
	static SpriteSheet		spriteSheet2 	= null;
	static SpriteAnimShared[] spriteAnimShared = null;
	SpriteAnim bubbleAnim;
	
	static float playSpeed = 1.0f;
	
	static float shootProb = 0.4f;
	
	static float waitTimeAdd = 1000;
	static float waitTimeBase = 500;
	
	static int flashMax = 8;
	
	static int nextAnimFrame = 0;
	
	bool flipHoriz = false;
	
	public const int STATE_IDLE = 0;
	public const int STATE_FLASH_TIME = 1;
	public const int STATE_EATING = 2;
	public const int STATE_END = 3;
	
	float waitTime = 0;
	
	Vec2 oldPos = new Vec2();
	Vec2 flashPos = new Vec2();
	int flashCount = 0;
	
	DelayTimer chunkTimer = new DelayTimer(60);
	DelayTimer missingTimer = new DelayTimer(1000);
	/// <summary>
	/// Index of the part DrawMissingParts shows; Update moves it on to the next part not held.
	/// </summary>
	int missingIndex = 0;
	
	float moveRange = 128;
	
	Vec2 vel = new Vec2();
	
	float driveSpeed = 0.3f;
	
	float plateSizeWidth = 8;
	float plateSizeHeight = 8;
	
	/// <summary>
	/// Each added part raises heightPartExtra by heightPartIncrease * scale.x: 5 * 3 = 15 at
	/// default scale.
	/// </summary>
	static float heightPartIncrease = 5;
	float heightPartExtra = 0;
	
	int sandwichPartCount = 0;
	/// <summary>
	/// One flag per part type, used directly as the index.
	/// </summary>
	bool[] sandwichPartHas = new bool[5];
	MobGourmetGoblin ownerGoblin = null;
	
	float defaultScale = 3;
	
	public FloorGourmetPlate()
	{
		anims = new SpriteAnim[ANIMS_MAX];
		// The static shared-anim table is replaced on every construction, so this object's
		// InitAnim calls start from empty slots.
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		
		cellWidth = 32;
		cellHeight = 32;
	}
	public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime = 0;
		
		switch(currentState)
		{
		case STATE_IDLE:
			vel.setZero();
			PlayIdleAnim();
			// waitTime = 0.4 * (500 + r * 1000), with r taken from SandwichPlate's shared random
			// value, which is then advanced; r = 0.5 gives 400.
			waitTime = 0.4f*(waitTimeBase + (SandwichPlate.randNextFloat * waitTimeAdd));
			SandwichPlate.IncRandFloat();
			break;
		case STATE_EATING:
			vel.setZero();
			PlayIdleAnim();
			waitTime = 0.4f*(waitTimeBase + (SandwichPlate.randNextFloat * waitTimeAdd));
			SandwichPlate.IncRandFloat();
			break;
		case STATE_FLASH_TIME:
			// Records the start position, reloads flashCount to 8, restarts chunk spawning and
			// puts the owner goblin into state 3, so ownerGoblin must be set.
			flashPos.set(pos);
			flashCount = flashMax;
			
			chunkTimer.reset();
			
			ownerGoblin.SetState(3);
			break;
		case STATE_END:
			break;
		}
	}
	private void PlayIdleAnim()
	{
		PlayAnim(3,playSpeed);
	}
	public override void Update(FrameTime frameTime)
	{
		float timeStep = frameTime.GetStep()*lm;
		
		// chunkTimer ticks every frame, paused or not; the state logic and missing-part cycling
		// run only during gameplay.
		chunkTimer.update(timeStep);
		if(PigGameBase.staticGame.LevelGameplayRunning())
		{
			UpdateStates(timeStep);
			
			missingTimer.update(timeStep);
			// Each period the bubble anim advances and missingIndex steps forward, wrapping, until
			// it lands on a part not held. Example: flags [held, missing, held, held, held] with
			// missingIndex 0 stop at 1. With all five held, the five steps return it to where it
			// started.
			if(missingTimer.isReady())
			{
				bubbleAnim.Update(frameTime);
				missingTimer.reset();
				for(int i=0;i<sandwichPartHas.Length;i++)
				{
					missingIndex++;
					if(missingIndex >= sandwichPartHas.Length)
					{
						missingIndex = 0;
					}
					if(!sandwichPartHas[missingIndex])
					{
						break;
					}
				}
			}
		}
		
		// The box grows on one side only. The centre shifts by heightPartExtra and the half-height
		// grows by the same amount, so the edge at pos.y + hitHeightHalf stays put and the
		// opposite edge moves by 2 * heightPartExtra (30 after one part at default scale).
		collRect.FindCollRect(pos.x,pos.y-heightPartExtra, hitWidthHalf, hitHeightHalf + heightPartExtra);
		
		UpdateCollExtents();
		PigGameBase.debugDraw.DrawRect(collRect.min,collRect.max,1,1,1);
		
		base.Update(frameTime);
	}
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(
			spriteAnimShared[newAnimIndex],
			newAnimIndex,
			newLooping,
			
			spriteSheet,
			cellWidth,cellHeight,
			
			0,//rowStart,
			rowEnd,
			columnEnd,
			
			startFrame,
			frames,
			
			animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}
	public override void LoadContent()
	{
		int columnMax = 64;
		int rowMax = 64;
		
		int animIndex = 0;
		
		// Indices 0 to 3 take consecutive cells (7,4) to (10,4). The parts come from row 5, and
		// the top bread reuses the bread cell (4,5).
		InitAnim(animIndex, true, rowMax,columnMax, new Point(7+animIndex,4),1);
		animIndex++;
		InitAnim(animIndex, true, rowMax,columnMax, new Point(7+animIndex,4),1);
		animIndex++;
		InitAnim(animIndex, true, rowMax,columnMax, new Point(7+animIndex,4),1);
		animIndex++;
		InitAnim(animIndex, true, rowMax,columnMax, new Point(7+animIndex,4),1);
		InitAnim(ANIMS_BREAD, true, rowMax,columnMax, new Point(4,5),1);
		InitAnim(ANIMS_LETTUCE, true, rowMax,columnMax, new Point(5,5),1);
		InitAnim(ANIMS_CHEESE, true, rowMax,columnMax, new Point(6,5),1);
		InitAnim(ANIMS_MEAT, true, rowMax,columnMax, new Point(7,5),1);
		InitAnim(ANIMS_BREAD_TOP, true, rowMax,columnMax, new Point(4,5),1);
		InitAnim(ANIMS_IDLE_BUG, true, rowMax,columnMax, new Point(34,0),1);
		
		// The bubble uses 64-pixel cells from the second sheet, and cellWidth and cellHeight stay
		// 64 for this object afterwards.
		cellWidth = 64;
		cellHeight = 64;
		int animNum = ANIMS_BUBBLE_ROUND;
		anims[animNum] = new SpriteAnim(
			spriteAnimShared[animNum],
			animNum,
			true,
			
			spriteSheet2,
			cellWidth,cellHeight,
			
			0,//rowStart,
			new Point(0,832),
			2,

			animTimePerFrame);
		// Kept apart from currentAnim so DrawMissingParts can draw the bubble and the part icon
		// together.
		bubbleAnim = PlayAnimExternal(ANIMS_BUBBLE_ROUND,playSpeed);
		
		
		scale.set(defaultScale);
		
		origin.set(0.5f);
		
		// Hit half-size is 8 * 3 = 24 on both axes, the same values CleanPlate restores.
		hitWidthHalf = plateSizeWidth;
		hitHeightHalf = plateSizeHeight;
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
		
	}
	
	//*************************
	//  level objs
	//*************************
	public static FloorGourmetPlate LaunchObj(float xPos, float yPos, MobGourmetGoblin passGoblin)
	{
		// Picks the pool from the editor flag before delegating; the Vec2 overload uses objList as
		// it stands, which StaticLoad leaves at the editor pool.
		if(PigGameBase.editorActive)
		{
			objList = objListEditor;
		}
		else
		{
			objList = objListGame;
		}
		
		return LaunchObj(new Vec2(xPos,yPos), passGoblin);
	}
	public static FloorGourmetPlate LaunchObj(Vec2 newPos, MobGourmetGoblin passGoblin)
	{
		// The first deleted slot that the level accepts wins; null if none.
		for(int i=0;i<objList.Length;i++)
		{
			if(	objList[i].Deleted() && 
				MidGame.CurrentLevel().GetNewFloorTopGameplayObj(objList[i]) >=0)
			{
				objList[i].Launch(newPos,passGoblin);

				return objList[i];
			}
		}
		
		return null;
	}
	public void Launch(Vec2 newPos, MobGourmetGoblin passGoblin)
	{	
		Spawn ();
		// The goblin bound here is later dereferenced without null checks by state changes,
		// collision and drawing.
		ownerGoblin = passGoblin;
		
		pos.set(newPos);
		
		angle = 0;
		
		missingIndex = 0;
		
		SetState(STATE_IDLE);
		
		SetAnimFrame(nextAnimFrame);
		nextAnimFrame++;
		if(nextAnimFrame >= currentAnim.NumFrames())
		{
			nextAnimFrame = 0;
		}
		
		collRect.FindCollRect(newPos.x,newPos.y,hitWidthHalf,hitHeightHalf);	
		UpdateCollExtents();
		CollOn(false);
		
		// Runs last to empty the parts, restore the hit size and drop the stack height.
		CleanPlate();
	}
	void CleanPlate()
	{
		sandwichPartCount = 0;
		for(int i=0;i<sandwichPartHas.Length;i++)
		{
			sandwichPartHas[i] = false;
		}
		
		hitWidthHalf = plateSizeWidth;
		hitHeightHalf = plateSizeHeight;
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
		
		heightPartExtra = 0;
	}
	
	public static void StaticLoad()
	{
		// EightBall's static data loads first. Sheets and pools are created only once, while every
		// call marks all slots deleted and leaves objList at the editor pool.
		EightBall.StaticLoad();
		if(spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		if(spriteSheet2 == null)
		{
			spriteSheet2 = new SpriteSheet("data/playeranims.png");
		}
		
		if(objListGame == null)
		{
			objListGame = new FloorGourmetPlate[objMax];
			for(int i=0;i<objListGame.Length;i++)
			{
				objListGame[i] = new FloorGourmetPlate();
				objListGame[i].LoadContent();
			}
			
			objListEditor = new FloorGourmetPlate[objMax];
			for(int i=0;i<objListEditor.Length;i++)
			{
				objListEditor[i] = new FloorGourmetPlate();
				objListEditor[i].LoadContent();
			}
		}
		
		objList = objListGame;
		for(int i=0;i<objList.Length;i++)
		{
			objList[i].SetDeleted();
		}
		objList = objListEditor;
		for(int i=0;i<objList.Length;i++)
		{
			objList[i].SetDeleted();
		}
	}
	
	//*************************
	//  methods
	//*************************
	public bool NeedsThisPart(int partTypeCheck)
	{
		// Part types above PART_BREAD_TOP and the -1 no-part value never count as needed; any
		// other value indexes sandwichPartHas directly.
		if((partTypeCheck > SandwichPart.PART_BREAD_TOP) || (partTypeCheck == -1))
		{
			return false;
		}
		return !sandwichPartHas[partTypeCheck];
	}
	public override bool CollHitThisBall(BallObj ballObj)
	{
		bool didHit = false;
		// While the goblin is in state 3 or 4, the plate ignores balls and returns false.
		if((ownerGoblin.currentState == 3) || (ownerGoblin.currentState == 4))
		{
			didHit = false;
		}
		else
		{
			bool needsPart = false;
			
			int partTypeCheck = ballObj.partType;
			
			//if the goblin has a bottom bread, a top bread will fall into place
			if(partTypeCheck == SandwichPart.PART_BREAD)
			{
				if(sandwichPartHas[partTypeCheck])
				{
					partTypeCheck = SandwichPart.PART_BREAD_TOP;
				}
			}
			
			// A needed part is recorded, a sound plays and the goblin goes to state 2; an unneeded
			// part leaves the ball untouched.
			if(NeedsThisPart(partTypeCheck))
			{
				sandwichPartHas[partTypeCheck] = true;
				needsPart = true;
				PigGameObj.PlaySound(MidGame.EIGHTBALL_HOLE_HIT_SOUND);
				ownerGoblin.SetState(2);
			}
			else
			{
				didHit = false;
			}
			
			{
				// Runs on every hit that reaches this point, even one that added nothing, so a
				// full plate re-enters STATE_FLASH_TIME on any later hit.
				bool needsAPart = false;
				for(int i=0;i<sandwichPartHas.Length;i++)
				{
					if(!sandwichPartHas[i])
					{
						needsAPart = true;
					}
				}
				if(!needsAPart)
				{
					SetState(FloorGourmetPlate.STATE_FLASH_TIME);
				}
			}
			
			// The ball's partType is rewritten, so a promoted bread ball leaves as PART_BREAD_TOP;
			// then the ball is deleted.
			if(needsPart)
			{
				heightPartExtra += heightPartIncrease*scale.x;
				ballObj.partType = partTypeCheck;
				ballObj.SetDeleted();
			}
			
			// Every ball that reaches this point reports a hit, whether or not its part was taken.
			didHit = true;
		}
		return didHit;
	}
	void UpdateStates(float timeStep)
	{
		currentStateTime += timeStep;
		switch(currentState)
		{
		case STATE_IDLE:
			// Only the idle state collects parts.
			CapturedBallCheckCollByHole(SandwichPart.objList);
			break;
		case STATE_FLASH_TIME:
			// Returns to idle once flashCount is zero or below.
			if(flashCount <= 0)
			{
				SetState(FloorGourmetPlate.STATE_IDLE);
			}
			break;
		case STATE_EATING:
			break;
		case STATE_END:
			break;
		}
	}
	void DrawStackedSandwich()
	{
		if(currentState != FloorGourmetPlate.STATE_END)
		{
			// pos and scale.y are saved, pos is moved for each layer, and both are restored
			// afterwards.
			oldPos.set(pos);
			float tempScale = scale.y;
			
			float tempScaleStep = 5;
			
			if(currentState == FloorGourmetPlate.STATE_EATING)
			{
				// While eating, the stack moves toward the goblin and shrinks with t =
				// currentStateTime / eattingTime. Example: at t = 0.5 with pos.y -
				// ownerGoblin.pos.y = 100, the stack shifts 50 and scale drops from 3 to 1.5.
				float perc = MathHelp.Lerp(
					0,
					pos.y-ownerGoblin.pos.y,
					currentStateTime/MobGourmetGoblin.eattingTime
				);
				pos.y -= perc;
				
				scale.set(defaultScale*(1-currentStateTime/MobGourmetGoblin.eattingTime));
				
				DrawChunks();
			}
			
			// The first layer sits half a step (2.5 * scale.y) off the plate, and each held part
			// adds a full step of 5 * scale.y, so missing parts leave no gap. At scale 3 the
			// layers sit at pos.y - 7.5, -22.5, -37.5 and so on.
			pos.y -= scale.y*(tempScaleStep-tempScaleStep*0.5f);
			for(int i=0;i<sandwichPartHas.Length;i++)
			{
				if(sandwichPartHas[i])
				{
					PlayAnim(4+i,playSpeed);
					DrawSpriteAnimCamera(currentAnim);
					pos.y -= scale.y*(tempScaleStep);
				}
			}
			pos.set(oldPos);
			scale.set(tempScale);
		}
		// Drawing the layers switches currentAnim, so the idle plate anim is put back afterwards.
		PlayIdleAnim();
	}
	public void DrawChunks()
	{
		// Spawning is throttled by chunkTimer and skipped at the lowest particle setting.
		if(chunkTimer.isReady())
		{
			chunkTimer.reset();
			if(MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
			{
				// The shared pack is cleared first so settings left by other users do not carry
				// over.
				FxInfoPack.staticPack.Clear();
				FxInfoPack.staticPack.startPos.set(pos.x,pos.y-32);
				FxInfoPack.staticPack.spawnRangeX = 10;
				FxInfoPack.staticPack.spawnRangeY = 10;
				FxInfoPack.staticPack.speedAdd = 0.2f;
				FxInfoPack.staticPack.speedMin = 0.3f;
				FxInfoPack.staticPack.launchAngleRange = 360;
				FxInfoPack.staticPack.decelSpeed = 0.0008f;
				FxInfoPack.staticPack.decelSpeedSpin = 0.0003f;
				FxInfoPack.staticPack.spinSpeedAdd = 0.15f;
				FxInfoPack.staticPack.spinSpeedMin = 0.07f;


				switch(CalnoLioBase.Rand.Next(3))
				{
				case 0:
					FxInfoPack.staticPack.newIdleAnimIndex = 56;
					break;
				case 1:
					FxInfoPack.staticPack.newIdleAnimIndex = 57;
					break;
				case 2:
					FxInfoPack.staticPack.newIdleAnimIndex = 58;
					break;
				}
				FxInfoPack.staticPack.newLoopingAnim = false;
				FxInfoPack.staticPack.randomizeFrame = true;
				FxInfoPack.staticPack.startScale = scale.x;
				FxInfoPack.staticPack.endScale = scale.x;
				FxInfoPack.staticPack.lifetime = 1500f;

				FxChunksGeneral.LaunchGroupSpread(1);
				
				// Above PARTICLE_OPTION_SOME, two more chunks launch from the same pack with a
				// wider spawn area, slower speed and a vertical hop. Lifetime, scale and spin
				// carry over from the first launch.
				if(MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
				{
					switch(CalnoLioBase.Rand.Next(3))
					{
					case 0:
						FxInfoPack.staticPack.newIdleAnimIndex = 56;
						break;
					case 1:
						FxInfoPack.staticPack.newIdleAnimIndex = 57;
						break;
					case 2:
						FxInfoPack.staticPack.newIdleAnimIndex = 58;
						break;
					case 3:
						FxInfoPack.staticPack.newIdleAnimIndex = 92;
						break;
					default:
						FxInfoPack.staticPack.newIdleAnimIndex = 56;
						break;
					}
					FxInfoPack.staticPack.spawnRangeX = 15;
					FxInfoPack.staticPack.spawnRangeY = 15;
					FxInfoPack.staticPack.speedAdd = 0.1f;
					FxInfoPack.staticPack.speedMin = 0.1f;
					FxInfoPack.staticPack.speedAddZ = 0.4f;
					FxInfoPack.staticPack.speedMinZ = 0.4f;
					FxInfoPack.staticPack.zPercentJump = 0.35f;

					FxChunksGeneral.LaunchGroupSpread(2);
				}
			}
		}
	}
	public void DrawMissingParts()
	{
		oldPos.set(pos);
		// Nothing is drawn when the part at missingIndex is held. The bubble sits 64 units off the
		// goblin on both axes and bobs by up to 8 with sin(0.0025 * currentStateTime).
		if(!sandwichPartHas[missingIndex])
		{
			float dist = 64;
			
			//bubble pop:
			float jitWidth = 8;
			
			pos.set(ownerGoblin.pos.x+dist, ownerGoblin.pos.y-dist+jitWidth*Mathf.Sin(0.0025f*currentStateTime));
			
			// The bubble draws at scale 1.5 and the part icon at 2, then scale returns to
			// defaultScale.
			Scale(1.5f);
			DrawSpriteAnimCamera(bubbleAnim);
			Scale(2);
			PlayAnim(4+missingIndex,playSpeed);
			DrawSpriteAnimCamera(currentAnim);
			Scale(defaultScale);
		}
		pos.set(oldPos);
		PlayIdleAnim();
	}
	public override void Draw()
	{
		currentAnim.ClampFrameNum();
		DrawSpriteAnimCamera(currentAnim);
		DrawStackedSandwich();
	}
	public override void EditorDraw()
	{
		// The editor shows only the plate with anim 3, with no stack.
		currentAnim = anims[3];
		currentAnim.ClampFrameNum();
		DrawSpriteAnimCamera(currentAnim);
	}
}
