/*
 * Pools floor holes that send out gopher mobs. StaticLoad builds separate game and editor pools
 * once and marks every slot deleted, and LaunchObj revives the first deleted slot the current
 * level accepts. While level gameplay runs, Update drives UpdateStates. There an idle hole claims
 * an unclaimed MobGopherObj of the same groupNumber, either on a slow timer or when a ball comes
 * near, but only while nothing else overlaps the hole. The claimed gopher is told to dig out when
 * the short emerging state ends, and the link is dropped by SetStateIdle or SetDeleted.
 * groupNumber is the only field this class saves, loads, edits and copies.
 */
using UnityEngine;

public sealed class FloorGopherHole : AnimSpriteObj
{
	protected const int ANIMS_IDLE = 0;
	protected const int ANIMS_GOPHER_UP = 1;
	protected const int ANIMS_MAX = 2;
	
	/// <summary>
	/// Radius of the occupancy test in UpdateStates; any object CircleHitAllObjs reports inside it
	/// stops the hole from claiming a gopher.
	/// </summary>
	const float testRiseUpRadius = 30;
	
	public const int objMax = 200;
	/// <summary>
	/// Points at whichever pool was chosen last; the game and editor pools each hold objMax holes.
	/// </summary>
	public static FloorGopherHole[] objList = null;
	static FloorGopherHole[] objListGame = null;
	static FloorGopherHole[] objListEditor = null;
	
	static SpriteSheet		spriteSheet 	= null;
	static SpriteAnimShared[] spriteAnimShared = null;
	
	static float playSpeed = 1.0f;
	
	/// <summary>
	/// Shared by all holes, so each Launch starts on the next frame of the idle anim, wrapping at
	/// that anim's frame count.
	/// </summary>
	static int nextAnimFrame = 0;
	
	int playerNum = 0;
	
	float emergingTime = 0.1f;
	
	/// <summary>
	/// altGopherTimer paces the slow claim attempt; testRiseUpTimer paces the ball check and is
	/// also reset by every SetState.
	/// </summary>
	DelayTimer altGopherTimer = new DelayTimer(3000);
	DelayTimer testRiseUpTimer = new DelayTimer(100);

	public const int STATE_IDLE = 0;
	public const int STATE_EMERGING = 1;
	public const int STATE_GOPHER_UP = 2;
	
	public MobGopherObj linkedGopher = null;
	
	public FloorGopherHole()
	{
		anims = new SpriteAnim[ANIMS_MAX];
		// The static shared-anim table is replaced on every construction, so this object's
		// InitAnim calls start from empty slots.
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		
		cellWidth = 32;
		cellHeight = 32;
		
		hitWidthHalf = 32/2;
		hitHeightHalf = 32/2;
		worldType = 0;
		collFlags = 4;
	}
	public override void SetDeleted()
	{
		// Drops the gopher link before the base deletion, so a recycled slot starts unlinked.
		linkedGopher = null;
		base.SetDeleted();
	}
	public void SetStateIdle()
	{
		linkedGopher = null;
		SetState(STATE_IDLE);
	}
	public override void SetState(int newState)
	{
		// Resetting here means the ball check waits a full period after any state change. Both
		// gopher states play the gopher-up anim at half the idle speed.
		testRiseUpTimer.reset();
		currentState = newState;
		currentStateTime = 0;
		
		switch(currentState)
		{
			case STATE_IDLE:
				PlayAnim(ANIMS_IDLE,playSpeed);
				break;
			case STATE_EMERGING:
				PlayAnim(ANIMS_GOPHER_UP,playSpeed*0.5f);
				break;
			case STATE_GOPHER_UP:
				PlayAnim(ANIMS_GOPHER_UP,playSpeed*0.5f);
				break;
		}
	}
	
	public override void LoadContent()
	{
		int columnMax = 64;
		int rowMax = 64;
		
		InitAnim(ANIMS_IDLE, true, columnMax,rowMax, new Point(55,9),1);
		
		InitAnim(ANIMS_GOPHER_UP, true, columnMax,rowMax, new Point(56,9),1);
		
		scale.set(2.5f);
		
		origin.set(0.5f);
		
		hitWidthHalf = 32/2;
		hitHeightHalf = 32/2;
		// Hit half-size is 16 scaled by scale.x on both axes: 16 * 2.5 = 40.
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
		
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
		// Passes any shared data stored for this index into the new anim, then stores that anim's
		// sharedData back in the slot.
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}
	
	//*************************
	//  level objs
	//*************************
	public static FloorGopherHole LaunchObj(Vec2 newPos)
	{
		// The pool follows the editor flag; the first deleted slot that the level also registers
		// (non-negative result) wins, and null comes back when none qualifies.
		if(PigGameBase.editorActive)
		{
			objList = objListEditor;
		}
		else
		{
			objList = objListGame;
		}
		
		for(int i=0;i<objList.Length;i++)
		{
			if(	objList[i].Deleted() && 
				MidGame.CurrentLevel().GetNewFloorTopGameplayObj(objList[i]) >=0)
			{
				objList[i].Launch(newPos);

				return objList[i];
			}
		}
		
		return null;
	}
	public static FloorGopherHole LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		// Level loading always uses the game pool; LoadLevelData fills pos and groupNumber before
		// Launch reuses that pos.
		objList = objListGame;
		
		for(int i=0;i<objList.Length;i++)
		{
			if(	objList[i].Deleted() && 
				MidGame.CurrentLevel().GetNewFloorTopGameplayObj(objList[i]) >=0)
			{
				objList[i].LoadLevelData(scanner,verbose);
				objList[i].Launch(objList[i].pos);

				return objList[i];
			}
		}
		
		return null;
	}
	public void Launch(Vec2 newPos)
	{	
		Spawn ();
		
		pos.set(newPos);
		
		angle = 0;
		
		altGopherTimer.reset();
		testRiseUpTimer.reset();
		
		SetState(STATE_IDLE);
		
		PlayAnim(ANIMS_IDLE,playSpeed);

		SetAnimFrame(nextAnimFrame);
		nextAnimFrame++;
		// Example: with a three-frame idle anim, successive launches start on frames 0, 1, 2, 0.
		if(nextAnimFrame >= currentAnim.NumFrames())
		{
			nextAnimFrame = 0;
		}
		
		collRect.FindCollRect(newPos.x,newPos.y,hitWidthHalf,hitHeightHalf);	
		UpdateCollExtents();
		// The collision box is rebuilt around the new position and then switched off.
		CollOn(false);
	}
	public static void StaticLoad()
	{
		// Sheet and pools are created only on the first call, but every call marks all slots in
		// both pools deleted and leaves objList at the editor pool.
		if(spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		
		if(objListGame == null)
		{
			objListGame = new FloorGopherHole[objMax];
			for(int i=0;i<objListGame.Length;i++)
			{
				objListGame[i] = new FloorGopherHole();
				objListGame[i].LoadContent();
			}
			
			objListEditor = new FloorGopherHole[objMax];
			for(int i=0;i<objListEditor.Length;i++)
			{
				objListEditor[i] = new FloorGopherHole();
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
	public const int EDITOR_GROUP_NUMBER = 8;
	
	public int groupNumber = 1;
	
	void UpdateStates(float timeStep)
	{
		currentStateTime += timeStep;
		// Ticks in every state but is only consulted while idle.
		altGopherTimer.update(timeStep);
		switch(currentState)
		{
			case STATE_IDLE:
				// Slow path: each time the timer fires, if the hole is clear and has no gopher
				// yet, claim an unclaimed gopher of this group and start emerging.
				if(altGopherTimer.isReady())
				{
					altGopherTimer.reset();
					
					PigGameObj obj = MidGame.CurrentLevel().CircleHitAllObjs(
						pos,
						testRiseUpRadius,
						5, -1, -1, -1, true, false, false );
					if(obj != null)
					{
						//do nothing
					}
					else
					{
						if(linkedGopher==null)
						{
							linkedGopher = MobGopherObj.GetUnclaimedGopher(
								currentLevel,
								groupNumber);
							if(linkedGopher != null)
							{
								linkedGopher.SetClaimed(this);
								SetState(STATE_EMERGING);
							}
						}
					}
				}
				
				// Fast path: each period, a gopher must be available (linked or unclaimed) and the
				// hole clear. Then the first live, colliding ball whose circle meets a 64-radius
				// circle around the hole triggers a new claim; the break stops at that ball.
				testRiseUpTimer.update(timeStep);
				if(testRiseUpTimer.isReady())
				{
					testRiseUpTimer.reset();
					MobGopherObj tryGopher = linkedGopher;
					if(tryGopher == null)
					{
						tryGopher = MobGopherObj.GetUnclaimedGopher(
							currentLevel,
							groupNumber);
					}
				
					if(tryGopher != null)
					{
						BallObj ball=null;
						PigGameObj obj = MidGame.CurrentLevel().CircleHitAllObjs(
							pos,
							testRiseUpRadius,
							5, -1, -1, -1, true, false, false
							);
						
						if(obj != null)
						{
						}
						else
						{
							for(int i=0;i<currentLevel.ballListCurr;i++)
							{
								ball = (BallObj)currentLevel.ballList[i];
								if(	ball != null &&
									ball.CollOn() &&
									!ball.Deleted() &&
									CollHelp.CircleCircleHit(pos,64,ball.pos,ball.hitWidthHalf,true) )
								{
									linkedGopher = MobGopherObj.GetUnclaimedGopher(
										currentLevel,
										groupNumber);
									if(linkedGopher != null)
									{
										linkedGopher.SetClaimed(this);
										SetState(STATE_EMERGING);
									}
									break;
								}
							}
						}
					}
				}
				break;
			case STATE_EMERGING:
				// emergingTime is compared with accumulated timeStep. After that the linked
				// gopher, if any, digs out and the hole stays in STATE_GOPHER_UP until
				// SetStateIdle.
				if(currentStateTime >= emergingTime)
				{
					if(linkedGopher != null)
					{
						linkedGopher.SetStateDiggingOut();
					}
					SetState(STATE_GOPHER_UP);
					
				}
				break;
			case STATE_GOPHER_UP:
				break;
		}
	}
	public override void Update(FrameTime frameTime)
	{
		// State logic pauses while level gameplay is not running, but base.Update still runs every
		// frame.
		float timeStep = frameTime.GetStep()*lm;
		
		if(PigGameBase.staticGame.LevelGameplayRunning())
		{
			UpdateStates(timeStep);
		}
		
		base.Update(frameTime);
	}
	public override void Draw()
	{
		currentAnim.ClampFrameNum();
		DrawSpriteAnimCamera(currentAnim);
	}
	public override void EditorDraw()
	{
		Draw();
	}
	
	string[] editorNames = new string[]{
	"Group Number",
	};
	
	
	//level load functions:
	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int eName=0;
		
		// Field order must match LoadLevelData: base data, then the verbose label, then
		// groupNumber.
		saveStr = base.SaveEditorData(saveStr, verbose);
		
		saveStr = PigGameObj.SaveVerbose(saveStr,editorNames[eName],verbose); eName++;
		saveStr = EditObj.saveValue(saveStr,groupNumber);
		
		return saveStr;
	}
	public override void LoadLevelData(System.IO.StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner,verbose);
		
		// Files older than version 36 carry no group field, so groupNumber falls back to 1.
		groupNumber = 1;
		if(EditorLevelObj.fileVersionNum_ActiveLoad>=36)
		{
			PigGameObj.LoadVerbose(scanner,verbose);
			groupNumber = PigGameObj.LoadInt(scanner);
		}
	}
	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int functionIndex = 0;
		// Adds one integer box labelled from editorNames at infoIndex and advances infoIndex; the
		// update and edit methods expect that box at slot EDITOR_GROUP_NUMBER.
		infoButtons[infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(
			infoButtons[infoIndex],pmenu,editorNames[functionIndex],infoIndex);
		infoIndex++;
		functionIndex++;
		
		return infoButtons;
	}
	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_GROUP_NUMBER],groupNumber);
	}
	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		switch(functionNumber)
		{
		case EDITOR_GROUP_NUMBER:
			groupNumber = inputButton.GetInt();
			break;
		default:
			break;
		}
	}
	public override void Copy(PigGameObj src)
	{
		base.Copy (src);
		// The cast throws InvalidCastException when src is not a FloorGopherHole.
		FloorGopherHole srcFGObj = (FloorGopherHole)src;
		groupNumber = srcFGObj.groupNumber;
	}
}
