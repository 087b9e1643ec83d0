/*
 * Runs a floating, leaf-ringed talk object pooled in two fixed arrays of objMax instances, one for
 * gameplay and one for the editor. StaticLoad builds both pools once and marks every slot deleted.
 * LaunchObj claims the first deleted slot the current level accepts and calls Launch. Update
 * drives a state machine from STATES_WAIT through STATES_CONFRONT_START,
 * STATES_CONFRONT_CONTROLS_WAIT and STATES_CONFRONT to STATES_CONFRONT_FINISHED and back, fed by
 * PlayerEnteredTile, PlayerActionButtonPressed and PlayerTalkFinished. Draw renders the shadow,
 * three leaf rings and the bobbing body, stores drawPos so Update can place the talk button, and
 * queues DrawMenuSpecial once the button should show.
 */
using UnityEngine;
using System;
using System.IO;

public sealed class AshleyFloating:MapTouchObj
{
	public const int ANIMS_IDLE_BODY = 0;
	public const int ANIMS_IDLE_LEAF = 1;
	public const int ANIMS_IDLE_SHADOW = 2;
	public const int ANIMS_MAX = 3;

	public const int STATES_SLEEPING = 0;
	public const int STATES_WAKE_UP = 1;
	public const int STATES_WAIT = 2;
	public const int STATES_CONFRONT_START = 3;
	public const int STATES_CONFRONT_CONTROLS_WAIT = 4;
	public const int STATES_CONFRONT = 5;
	public const int STATES_CONFRONT_FINISHED = 6;
	
	/// <summary>
	/// Countdown that each PlayerEnteredTile sets to 2 and each Update lowers by one while no menu
	/// is open; when it reaches 0 the player is treated as gone.
	/// </summary>
	private int playerInTileCount;
	private int talkingGroup;
	/// <summary>
	/// Restarted in STATES_CONFRONT_START only after its 10000 step units have fully elapsed;
	/// Launch readies it, so the first confront after a launch restarts it.
	/// </summary>
	private DelayTimer clearedThroatTimer = new DelayTimer(10000);
	public int talkingIndex = -1;
	
	//object list
	public const int objMax = 12;
	private static AshleyFloating[] objList;
	private static AshleyFloating[] objListGame;
	private static AshleyFloating[] objListEditor;
	
	private static SpriteSheet spriteSheet = null;
	private static SpriteAnimShared[] spriteAnimShared = null;
	private Vec2 playButtonDrawOfs = new Vec2(-130, -30);
	
	private static Vec2 bodyOfs = new Vec2(0, -90);
	private static Vec2 leafOfs = new Vec2(0, -40);
	private static Vec2 leafOfsBody = new Vec2(0, -110);
	private static int PLAY_BUTTON = 1;


	private static float bobTimeMod = 0.002f;
	private static float wakeUpTime = 1000f;
	
	/// <summary>
	/// While the player is inside, the hit box grows from collSizeEnter to collSizeExit, so a
	/// player standing near the edge does not drop in and out every frame.
	/// </summary>
	private static int collSizeEnter = 150;
	private static int collSizeExit = 300;
	
	private static float defaultScale = 1.5f;
	
	//internal objects
	private Vec2 drawPos = new Vec2(0f);
	private Vec2 vel = new Vec2(0);
	private int leafCount = 8;
	private float leafAngleSpeed1 = 0.0001f;
	private float leafAngleSpeed2 = 0.0002f;
	private float leafAngle1 = 10f;
	private float leafAngle2 = 30f;
	private SpriteAnim leafAnim;
	private SpriteAnim shadowAnim;
	private float bobY = 7f;
	private float bobYMod = 3f;
	private float bobTime = 0f;

	private DelayTimer sleepTimer = new DelayTimer(1000);
	
	public AshleyFloating() : base()
	{
		anims = new SpriteAnim[ANIMS_MAX];
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		
		cellWidth = 32*3;
		cellHeight = 32*3;
		
		hitWidthHalf = collSizeEnter;
		hitHeightHalf = collSizeEnter;
		
		worldType = 3;
		
		animUpMax = ANIMS_MAX;

		collFlags = 10;
	}
	
	/// <summary>
	/// Resets currentStateTime first, so every timeout in Update counts from this call. Each listed
	/// state plays the body animation; STATES_CONFRONT_CONTROLS_WAIT has no case and keeps whatever
	/// animation is already running.
	/// </summary>
	public override void SetState(int newState)
	{
		currentStateTime = 0;

		currentState = newState;

		switch(currentState)
		{
		case STATES_SLEEPING:
			PlayAnim(ANIMS_IDLE_BODY,playSpeed);
			break;
		case STATES_WAKE_UP:
			PlayAnim(ANIMS_IDLE_BODY,playSpeed);
			break;
		case STATES_WAIT:
			PlayAnim(ANIMS_IDLE_BODY,playSpeed);
			break;
		case STATES_CONFRONT_START:
			// The timer is restarted only once it has run out, so re-entering the confront within
			// 10000 step units leaves it running.
			if(clearedThroatTimer.isReady())
			{
				clearedThroatTimer.reset();
			}
			PlayAnim(ANIMS_IDLE_BODY,playSpeed);
			break;
		case STATES_CONFRONT:
			PlayAnim(ANIMS_IDLE_BODY,playSpeed);
			break;
		case STATES_CONFRONT_FINISHED:
			PlayAnim(ANIMS_IDLE_BODY,playSpeed);
			break;
		}
    }
	
	public void WakeUp()
	{
		// Only leaves STATES_SLEEPING; in any other state this does nothing, so repeated tile
		// entries cannot restart the confront flow.
		if(currentState == STATES_SLEEPING)
		{
			SetState(STATES_WAKE_UP);
		}
	}
	
	/// <summary>
	/// Creates the sprite sheet and both pools only on the first call. Every call marks all
	/// instances in both pools deleted and leaves objList pointing at the editor pool.
	/// </summary>
	public static void StaticLoad()
	{
		if(spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		if(objListGame == null)
		{
			objListGame = new AshleyFloating[objMax];
			for(int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new AshleyFloating();
				objListGame[i].LoadContent();
			}
			objListEditor = new AshleyFloating[objMax];
			for(int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i] = new AshleyFloating();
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
	public override void LoadContent()
	{
		base.LoadContent();
		int animIndex;

		// Frame sizes come from 32-pixel blocks: the body is 96x96 at (352,928) in the sheet, the
		// leaf 32x64 at (448,928) and the shadow 96x32 at (448,992). cellWidth and cellHeight are
		// overwritten for each animation, so afterwards they hold the shadow's 96x32.
		int block = 32;
		
		animIndex = ANIMS_IDLE_BODY;
		
		cellWidth = block*3;
		cellHeight = block*3;

		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex],animIndex,   true,spriteSheet,cellWidth,cellHeight,   0,new Point(block*11,block*29),1,animTimePerFrame);
		
		
		animIndex = ANIMS_IDLE_LEAF;
		
		cellWidth = block*1;
		cellHeight = block*2;

		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex],animIndex,   true,spriteSheet,cellWidth,cellHeight,   0,new Point(block*14,block*29),1,animTimePerFrame);
		// leafAnim and shadowAnim are kept separate from currentAnim so that Update advances them
		// every frame, whatever the state.
		leafAnim = anims[animIndex];
		leafAnim.PlayAnim(playSpeed);
		
		animIndex = ANIMS_IDLE_SHADOW;
		
		cellWidth = block*3;
		cellHeight = block*1;

		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex],animIndex,   true,spriteSheet,cellWidth,cellHeight,   0,new Point(block*14,block*31),1,animTimePerFrame);
		shadowAnim = anims[animIndex];
		shadowAnim.PlayAnim(playSpeed);

		
		SetState(STATES_WAIT);
		
		pos.x = 800;
		pos.y = 800;
		
		scale.set(defaultScale);
		
		origin.set(0.5f);
		
		hitWidthHalf = collSizeEnter;
		hitHeightHalf = collSizeEnter;

		
		// The hit half-size is scaled by scale.x: with defaultScale 1.5 it becomes 150*1.5 = 225,
		// until the first tile entry or exit sets it unscaled.
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
		
		// The talk button is built only while la is still null; Update repositions it every frame.
		if(la == null)
		{
	    	la = new PigGameButton(null,"button_talk",new FontDrawer(PigGameBase.spriteFont),new GenericButtonActioner(PLAY_BUTTON,0),0);
			la.DoActive();
			la.DrawOffset(CalnoLioBase.GameWidth*0.5f + playButtonDrawOfs.x,CalnoLioBase.GameHeight*0.5f + playButtonDrawOfs.y);
			la.SetPadding(1,1);
		}
	}
	
	/// <summary>
	/// Reinitialises a pooled slot: places it, returns it to STATES_WAIT, readies
	/// clearedThroatTimer and clears the touch, fade and exchange state.
	/// </summary>
	public void Launch(Vec2 spawnPos, int newTalkingIndex, float aimDir)
	{
		Spawn();
		pos.set(spawnPos);
		SetState(STATES_WAIT);
		
		clearedThroatTimer.readyUp();

		talkingIndex = newTalkingIndex;
		
		playerTouched = false;
		
		fadeLevelActive = fadeLevel;
		fadeInTime = 0;

		exchangeCount = 0;

		// Random phase in the range 0..2000 step units, so neighbouring instances bob out of step.
		bobTime = (float)CalnoLioBase.Rand.NextDouble()*2000;
		
		collRect.FindCollRect(spawnPos.x,spawnPos.y,hitWidthHalf,hitHeightHalf);
		UpdateCollExtents();

		// A negative aimDir mirrors the sprite by flipping scale.x. Update also uses the sign of
		// scale.x to put the talk button on the matching side.
		if(aimDir < 0)
		{
			scale.x = -defaultScale;
		}
		else
		{
			scale.x = defaultScale;
		}
	}
	
	/// <summary>
	/// Level-loading path. It always uses the game pool and registers the slot through
	/// GetNewWallObj. It reads the saved fields, then relaunches the slot with the loaded pos and
	/// talkingIndex, and with angle as the aim direction. Returns null when no deleted slot is
	/// accepted.
	/// </summary>
	public static AshleyFloating LaunchObj(StringReader scanner, bool verbose)
	{
		objList = objListGame;
		for(int i = 0; i < objList.Length; i++)
		{
			if(objList[i].Deleted() && MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0)
			{
				objList[i].LoadLevelData(scanner,verbose);
				objList[i].Launch(objList[i].pos,objList[i].talkingIndex, objList[i].angle);
				return objList[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Picks the editor or game pool from PigGameBase.editorActive and claims the first deleted
	/// slot for which GetNewOtherObj returns 0 or more. Returns null when the pool is exhausted.
	/// </summary>
	public static AshleyFloating LaunchObj(Vec2 spawnPos, int newTalkingIndex, float aimDir)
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
			if(objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(objList[i]) >= 0)
			{
				objList[i].Launch(spawnPos,newTalkingIndex,aimDir);
				return objList[i];
			}
		}
		return null;
	}
	
	public override bool PlayerEnteredTile()
	{
		// Set to 2 so the player stays counted through one Update without a fresh report; see the
		// countdown in Update.
		playerInTileCount = 2;
		
		if(!playerInTile)
		{
		}
		playerInTile = true;

		WakeUp();

		// Widening to collSizeExit (300) keeps the player inside while they move near the edge;
		// PlayerExitedTile restores 150.
		hitWidthHalf = collSizeExit;
		hitHeightHalf = collSizeExit;
		UpdateCollExtents();

		// The talk menu opens only when the state machine has already reached STATES_CONFRONT and
		// the player accepts StartTalking.
		if(PlayerConfronted() && MidGame.CurrentPlayer().StartTalking())
		{
			int talkerIndex = talkingIndex;
			int startCommandIndex = 0;
			MidGame.mapHudObj.ActivateTalkMenu(MapHudObj.ashleyTalkMenuStart, talkerIndex, startCommandIndex);
		}
	
		return true;
	}
	
	public override void PlayerExitedTile()
	{
		hitWidthHalf = collSizeEnter;
		hitHeightHalf = collSizeEnter;
		UpdateCollExtents();
		playerInTile = false;
	}
	
	public override void PlayerTalkFinished()
	{
		// Moves to STATES_CONFRONT_FINISHED only from STATES_CONFRONT, and only while the player
		// is still inside.
		if(currentState == STATES_CONFRONT && playerInTile)
		{
			SetState(STATES_CONFRONT_FINISHED);
		}
	}

	
	public bool PlayerStartedConfront()
	{
		return (currentState == STATES_CONFRONT_START);
	}
	
    public bool PlayerConfronted()
    {
		return (currentState == STATES_CONFRONT);
    }

	public bool PlayerCanConfront()
	{
		// True in the two states from which a new confront may begin.
		return (currentState == STATES_WAIT || currentState == STATES_CONFRONT_FINISHED);
	}
	
    public void SetPlayerStartConfront()
    {
		SetState(STATES_CONFRONT_START);
    }

	
    public void SetPlayerConfrontControlsWait()
    {
		SetState(STATES_CONFRONT_CONTROLS_WAIT);
    }

	
    public void SetPlayerConfrontFinished()
    {
		SetState(STATES_CONFRONT_FINISHED);
    }
	
	public override bool AirSuckBumped(Player bumpPlayer)
	{
		return bumpPlayer.testAirSuck;
	}

	/// <summary>
	/// Always reports the bump as handled; the tile-entry logic runs only when the player can
	/// currently talk-interact.
	/// </summary>
	public override bool PlayerBumped(Player player)
	{
		if(player.CanTalkInteract())
		{
			PlayerEnteredTile();
		}
		
		return true;
	}

	public override bool PlayerActionButtonPressed(Player player)
	{
		// Consumes the action press only while the button in la has focus during
		// STATES_CONFRONT_START. It then advances to STATES_CONFRONT_CONTROLS_WAIT, where Update
		// waits for the boost button to be released.
		if(la.HasFocus() && PlayerStartedConfront())
		{
			SetPlayerConfrontControlsWait();
			return true;
		}
		return false;
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);

		// Every timer and phase here advances by frameTime.GetStep() scaled by lm.
		float step = frameTime.GetStep()*lm;
		
		currentStateTime += step;

		leafAnim.Update(frameTime);
		shadowAnim.Update(frameTime);
		
		bobTime += step;
		
		// bobY swings between -1 and 1 with a period of 2π/0.002, about 3142 step units. Draw
		// multiplies it by bobYMod for a vertical offset of ±3.
		bobY = Mathf.Sin(bobTimeMod*bobTime);
		
		leafAngle1 += step*leafAngleSpeed1;
		leafAngle2 += step*leafAngleSpeed2;

		clearedThroatTimer.update(step);

		// The presence countdown runs only while no menu is open, so an open menu freezes
		// playerInTile.
		if(MidGame.staticMidGame.getCurrentMenu() == null)
		{
			if(playerInTileCount > 0)
			{
				// Uses the drawPos stored by the previous Draw. With scale.x 1.5 the button sits
				// 195 to the left of the body and 30 above it; a mirrored object puts it 195 to
				// the right.
				la.DrawOffset(drawPos.x + scale.x*playButtonDrawOfs.x,drawPos.y + playButtonDrawOfs.y);
				la.Update(frameTime);
				CheckButtonFocus();
				Player tempPlayer = MidGame.CurrentPlayer();
				// Losing line of sight zeroes the count, so the decrement below takes it negative
				// and the clamp treats the player as exited in this same frame.
				if(!testLOS(pos,tempPlayer.pos))
				{
					playerInTileCount = 0;
				}
				else
				{
					tempPlayer.lastTouchObj = this;
				}
				// Trace: an entry sets 2 and this Update leaves 1. If no entry arrives before the
				// next Update, the count reaches 0 and PlayerExitedTile runs.
				playerInTileCount--;
				if(playerInTileCount <= 0)
				{
					playerInTileCount = 0;
					//player exited
					if(playerInTile)
					{
						// playerInTile is cleared here and again inside PlayerExitedTile, which
						// also shrinks the hit box back to collSizeEnter.
						playerInTile = false;
						PlayerExitedTile();
					}
				}
			}
		}
		
		switch(currentState)
		{
		case STATES_SLEEPING:
			// While sleeping, one drifting particle is emitted every 1000 step units; it grows
			// from scale 0.5 to 1.5 over a 2500 lifetime.
			sleepTimer.update(step);
			if(sleepTimer.isReady())
			{
				sleepTimer.reset();
				scrapVec1.set(1,0);
				FxInfoPack.staticPack.Clear();
				FxInfoPack.staticPack.startPos.set(pos);
				FxInfoPack.staticPack.speedAdd = 0.01f;
				FxInfoPack.staticPack.speedMin = 0.03f;
				FxInfoPack.staticPack.velLaunchAngle = 270;
				FxInfoPack.staticPack.launchAngleRange = 20;
				FxInfoPack.staticPack.newIdleAnimIndex = 5;
				FxInfoPack.staticPack.newLoopingAnim = true;
				FxInfoPack.staticPack.startScale = 0.5f;
				FxInfoPack.staticPack.endScale = 1.5f;
				FxInfoPack.staticPack.lifetime = 2500;
				FxChunksGeneral.LaunchGroupSpread(1);
			}
			break;
		case STATES_WAKE_UP:
			if(currentStateTime >= wakeUpTime)
			{
				SetState(STATES_WAIT);
			}
			break;
		case STATES_WAIT:
			if(playerInTile)
			{
				SetState(STATES_CONFRONT_START);
			}
			break;
		case STATES_CONFRONT_START:
			// The 100-unit grace period keeps a confront that has just started from dropping back
			// at once.
			if(currentStateTime > 100 && !playerInTile)
			{
				SetState(STATES_WAIT);
			}
			break;
		case STATES_CONFRONT_CONTROLS_WAIT:
			// Both checks run in the same frame, so leaving the tile overrides a boost release and
			// returns to STATES_WAIT.
			if(MidGame.staticMidGame.mapPlayerNew.boostButtonReleased)
			{
				SetState(STATES_CONFRONT);
			}
			if(!playerInTile)
			{
				SetState(STATES_WAIT);
			}
			break;
		case STATES_CONFRONT:
			// No exit here; PlayerTalkFinished moves the state on.
			break;
		case STATES_CONFRONT_FINISHED:
			// Returns to STATES_WAIT after 1000 step units even if the player is still inside; the
			// next Update then starts a new confront.
			if(!playerInTile || currentStateTime > 1000)
			{
				SetState(STATES_WAIT);
			}
			break;
		}
	}
    public override void Draw()
    {
		// When the object is more than a 256 margin off screen, nothing is drawn and drawPos is
		// not refreshed.
		if(OnScreen(pos,256))
		{
			if(currentAnim != null)
			{
				currentAnim.Update(MidGame.staticMidGame.frameTime);
			}
			
			currentAnim.ClampFrameNum();

			scrapDrawVec1.set(pos);
			scrapDrawVec1.add(shadowOfs);
			shadowAnim.Draw(scrapDrawVec1,angle,origin,scale,color,0);

			// First ring. Each leaf is leafOfs (0,-40) rotated by a radian angle around
			// pos+(0,-110), giving a radius of 40. Here each leaf's angle increases by leafAngle1
			// itself.
			float leafAngle = leafAngle1;

			for(int i = 0; i < leafCount; i++)
			{
				scrapDrawVec1.set(leafOfs);
				MathHelp.RotateVector(scrapDrawVec1,leafAngle);

				scrapDrawVec1.add(pos);
				scrapDrawVec1.add(leafOfsBody);
				leafAnim.Draw(scrapDrawVec1,MathHelp.toDegrees(leafAngle),origin,scale,color,0);

				leafAngle += leafAngle1;
			}

			// Second ring, evenly spaced: 2π/8 gives 45° between leaves, starting 0.3π (54°) past
			// leafAngle2.
			leafAngle = leafAngle2 + (Mathf.PI*3f/10f);

			float leafAngleSpacing = 2f*Mathf.PI/leafCount;

			for(int i = 0; i < leafCount; i++)
			{
				scrapDrawVec1.set(leafOfs);
				MathHelp.RotateVector(scrapDrawVec1,leafAngle);

				scrapDrawVec1.add(pos);
				scrapDrawVec1.add(leafOfsBody);
				leafAnim.Draw(scrapDrawVec1,MathHelp.toDegrees(leafAngle),origin,scale,color,ANIMS_IDLE_LEAF);

				leafAngle += leafAngleSpacing;
			}

			// Third ring: each step adds leafAngle2 itself, the way the first ring adds
			// leafAngle1.
			leafAngle = leafAngle2;

			for(int i = 0; i < leafCount; i++)
			{
				scrapDrawVec1.set(leafOfs);
				MathHelp.RotateVector(scrapDrawVec1,leafAngle);
				
				scrapDrawVec1.add(pos);
				scrapDrawVec1.add(leafOfsBody);
				leafAnim.Draw(scrapDrawVec1,MathHelp.toDegrees(leafAngle),origin,scale,color,ANIMS_IDLE_LEAF);
				
				leafAngle += leafAngle2;
			}
			
			// The body is drawn last so it sits over the leaves, at pos+(0,-90) minus bobY*3.
			scrapDrawVec1.set(pos);
			scrapDrawVec1.add(bodyOfs);
			scrapDrawVec1.y -= bobY*bobYMod;
			currentAnim.Draw(scrapDrawVec1,angle,origin,scale,color,0);
			
			// Saved so that Update can place the button relative to the bobbing body.
			drawPos.set(scrapDrawVec1);
			// The button is hidden on every draw. It is re-enabled only after 500 step units in
			// STATES_CONFRONT_START, at which point this object is also queued for
			// DrawMenuSpecial.
			la.active = false;
		
			if(PlayerStartedConfront() && currentStateTime > 500)
		   	{
				la.active = true;
		    	MidGame.CurrentLevel().GetNewMenuSpecialDrawObj(this);
			}
		}
	}
	
	public override void DrawShadow()
	{
		//no shadow, it's a blob of light
	}
	
	public override void DrawMenuSpecial()
	{
		if(la.active)
		{
			la.Draw();
			DrawTalkPrompt(pos);
		}
	}

	
    /// <summary>
    /// Writes talkingIndex after the base fields; LoadLevelData reads them back in the same order.
    /// </summary>
    public override string SaveEditorData(string saveStr, bool verbose)
    {
		int verboseCount = 0;

        saveStr = base.SaveEditorData(saveStr, verbose);

		saveStr = SaveVerbose(saveStr, editorNames[verboseCount], verbose);
		saveStr = EditObj.saveValue(saveStr,talkingIndex);
		verboseCount++;
		
		return saveStr;
	}
	
    public override void LoadLevelData(StringReader scanner, bool verbose)
    {
        base.LoadLevelData(scanner,verbose);

        LoadVerbose(scanner,verbose);
		talkingIndex = LoadInt(scanner);
	}
	
	//Level editor functions
	public const int EDITOR_TALK_INDEX = 8;
	private static string[] editorNames = new string[]{"Talk Index"};
	/// <summary>
	/// Builds one integer input at PigGameObj.infoIndex and advances that shared index.
	/// InfoBoxUpdateExtra reads the fixed slot EDITOR_TALK_INDEX (8), so the two line up only when
	/// infoIndex is 8 here.
	/// </summary>
	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int verboseCount = 0;
		infoButtons[PigGameObj.infoIndex] = InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[verboseCount], PigGameObj.infoIndex);
		verboseCount++;
		PigGameObj.infoIndex++;
		return infoButtons;
	}
	
	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		UpdateEditorBox(((EditorButtonInput)infoButtons[EDITOR_TALK_INDEX]),talkingIndex);
	}
	
	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
    {
		switch (functionNumber) {
    case EDITOR_TALK_INDEX:
        talkingIndex = inputButton.GetInt();
        break;
}
	}

	/// <summary>
	/// The cast throws InvalidCastException if src is not an AshleyFloating. Beyond the base
	/// fields, only talkingIndex is copied.
	/// </summary>
	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		AshleyFloating dest = (AshleyFloating)src;
		
		talkingIndex = dest.talkingIndex;
	}
	/// <summary>
	/// Frame speed of 1/24 passed to every PlayAnim call in this class.
	/// </summary>
	public float playSpeed = 1.0f / 24.0f;
}
