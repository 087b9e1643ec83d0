/*
 * Runs a lounging king figure: a body sprite (sofa, water, bed or parfait) with a separate bobbing
 * head drawn on top, which the player can walk up to and talk to. StaticLoad builds a game pool
 * and an editor pool of twelve instances once. LaunchObj reuses a deleted slot that the current
 * level accepts, and Launch resets it. Contact from PlayerBumped or PlayerEnteredTile widens the
 * hit box and refills playerInTileCount, and Update drains that count and calls PlayerExitedTile
 * when it runs out. A state machine moves WAIT → CONFRONT_START → CONFRONT_CONTROLS_WAIT →
 * CONFRONT → CONFRONT_FINISHED → WAIT, and the editor methods persist talkingGroup and
 * talkingIndex.
 */
using UnityEngine;
using System;
using System.IO;

public sealed class CakeKingLounging : MapTouchObj
{
	/// <summary>
	/// Index 0 is the head, which is always drawn separately through headAnim; indices 1..4 are the
	/// body choices that CycleAnim rotates through and that headOfs is keyed on.
	/// </summary>
	public const int ANIMS_IDLE_HEAD=0;
	public const int ANIMS_IDLE_BODY_SOFA=1;
	public const int ANIMS_IDLE_BODY_WATER=2;
	public const int ANIMS_IDLE_BODY_BED=3;
	public const int ANIMS_IDLE_BODY_PARFAIT=4;
	public const int ANIMS_MAX=5;

	public const int STATES_SLEEPING=0;
	public const int STATES_WAKE_UP=1;
	public const int STATES_WAIT=2;
	public const int STATES_CONFRONT_START=3;
	public const int STATES_CONFRONT_CONTROLS_WAIT=4;
	public const int STATES_CONFRONT=5;
	public const int STATES_CONFRONT_FINISHED=6;

	private static SpriteSheet spriteSheet=null;
	private static SpriteAnimShared[] spriteAnimShared=null;
	public const int objMax=12;

	public static CakeKingLounging[] objList;
	private static CakeKingLounging[] objListGame;
	private static CakeKingLounging[] objListEditor;

	/// <summary>
	/// Indexed by loadAnimIndex-1, so entry 0 is the head offset for the sofa body (index 1) and
	/// entry 3 is for the parfait (index 4). The offsets are added to pos without being multiplied
	/// by scale.
	/// </summary>
	private static Vec2[] headOfs=
	{
		new Vec2(-75f,-93f),
		new Vec2(-7f,-57f),
		new Vec2(67f,-98f),
		new Vec2(-10f,-120f),
		new Vec2(0f,-93f),
	};

	private static int PLAY_BUTTON=1;

	private bool canTalkToPlayer=true;
	private static float confrontMoveSpeed=0.3f;
	private static float returnMoveSpeed=0.1f;
	private static float bobTimeMod=0.005f;
	private static float mapShadowYOfs=10f;

	/// <summary>
	/// Contact refills this to 2 and each menu-free Update subtracts 1. If contact is not reported
	/// again, the sequence goes 2 → 1 → 0 and the player is treated as having left on the second
	/// update.
	/// </summary>
	private int playerInTileCount=0;

	/// <summary>
	/// Equals about 0.0417, the speed passed to the head animation and the body animation.
	/// </summary>
	public float playSpeed=1000f/24000f;
	private static float wakeUpTime=1000f;
	private static float confrontWaitTime=200f;
	public int talkingGroup=0;
	public int talkingIndex=-1;

	/// <summary>
	/// Launch readies this 10000 ms timer, Update advances it, and entering CONFRONT_START restarts
	/// it only once it has run out.
	/// </summary>
	private DelayTimer clearedThroatTimer=new DelayTimer(10000f);

	/// <summary>
	/// The hit box half-size grows to 300 while the player is inside and drops back to 150 on exit.
	/// This gap stops a player standing at the 150 edge from flickering in and out.
	/// </summary>
	private static int collSizeEnter=150;
	private static int collSizeExit=300;
	private SpriteAnim headAnim;
	private float travelTime=0f;
	private float bobTime=0f;
	private Vec2 playButtonDrawOfs=new Vec2(-130f,-30f);
	private Vec2 vel=new Vec2(0f);
	private float bobY=3f;
	private float bobYMod=3f;
	private static float defaultScale=2f;
	private float mapShadowYOfsUse=0f;

	/// <summary>
	/// Paces the effect burst emitted while in STATES_SLEEPING: one burst each 1000 ms of step
	/// time.
	/// </summary>
	private DelayTimer sleepTimer=new DelayTimer(1000f);//STATES_SLEEPING

	/// <summary>
	/// The cell and hit sizes set here are overwritten by LoadContent, which every pool entry runs
	/// right after construction.
	/// </summary>
	public CakeKingLounging ()
	: base()
	{
		anims = new SpriteAnim[ANIMS_MAX];
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];

		cellWidth=96;
		cellHeight=128;
		hitWidthHalf=150f;
		hitHeightHalf=150f;
		worldType=3;
		animUpMax=ANIMS_MAX;

		editorSinglePlacement=true;
		editorDoNotPlaceOnWalls=true;
		collFlags=10;
	}

	/// <summary>
	/// Steps through body indices 1..4 with wraparound and never lands on the head index 0. For
	/// example, 4 with dir +1 gives 5, which wraps to 1; 1 with dir -1 gives 0, which wraps to 4.
	/// The loop stops at the first non-null anim or after ANIMS_MAX tries, and returns the last
	/// index tried.
	/// </summary>
	public override int CycleAnim (int dir)
	{
		int newIndex=currentAnim.AnimIndex();
		int tryCount=0;
		for(bool valid=false;!valid && tryCount<ANIMS_MAX;tryCount++)
		{
			newIndex+=dir;
			if (newIndex>=ANIMS_MAX)
			{
				newIndex=1;
			}
			else if (newIndex<1)
			{
				newIndex=ANIMS_MAX-1;
			}
			if (anims[newIndex]!=null)
			{
				valid=true;
				PlayAnim(newIndex,currentAnim.GetPlaySpeed());
			}
		}
		return newIndex;
	}

	public override void SetState (int newState)
	{
		// Resetting the timer here makes every timed state (the 1000 ms wake-up, the 100 ms and
		// 500 ms confront delays, the 1000 ms finish) count from the moment of the switch.
		currentStateTime=0f;
		currentState=newState;
		switch(currentState)
		{
		case STATES_SLEEPING:
		{
			break;
		}
		case STATES_WAKE_UP:
		{
			break;
		}
		case STATES_WAIT:
		{
			break;
		}
		case STATES_CONFRONT_START:
		{
			if (clearedThroatTimer.isReady())
			{
				clearedThroatTimer.reset();
			}
			break;
		}
		case STATES_CONFRONT:
		{
			break;
		}
		case STATES_CONFRONT_FINISHED:
		{
			break;
		}
		}
	}

	/// <summary>
	/// Has an effect only when the king is asleep; in every other state it is ignored.
	/// </summary>
	public void WakeUp()
	{
		if (currentState==STATES_SLEEPING)
		{
			SetState(STATES_WAKE_UP);
		}
	}

	/// <summary>
	/// Each call marks every entry in both pools deleted, so all slots are free again afterwards.
	/// objList is left pointing at the editor pool.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteSheet==null)
		{
			spriteSheet=new SpriteSheet("data/levelobjs.png");
		}
		if (objListGame==null)
		{
			objListGame=new CakeKingLounging[objMax];
			for(int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i]=new CakeKingLounging();
				objListGame[i].LoadContent();
			}
			objListEditor=new CakeKingLounging[objMax];
			for(int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i]=new CakeKingLounging();
				objListEditor[i].LoadContent();
			}
		}
		objList=objListGame;
		for(int i = 0; i < objList.Length; i++)
		{
			objList[i].SetDeleted();
		}
		objList=objListEditor;
		for(int i = 0; i < objList.Length; i++)
		{
			objList[i].SetDeleted();
		}
	}

	/// <summary>
	/// Sheet coordinates are in 32-pixel units. For example, the head cell is 64x64 at (0, 27*32) =
	/// (0, 864). The water and bed bodies use literal pixel sizes. cellWidth and cellHeight end up
	/// holding the last (parfait) size of 96x160.
	/// </summary>
	public override void LoadContent()
	{
		int animIndex;
		int spriteWidth=32;
		animIndex=ANIMS_IDLE_HEAD;
		cellWidth=spriteWidth*2;
		cellHeight=spriteWidth*2;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex],animIndex,true,spriteSheet,cellWidth,cellHeight,0,new Point(0*spriteWidth,27*spriteWidth),1,animTimePerFrame);

		animIndex=ANIMS_IDLE_BODY_SOFA;
		cellWidth=spriteWidth*5;
		cellHeight=spriteWidth*3;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex],animIndex,true,spriteSheet,cellWidth,cellHeight,0,new Point(0*spriteWidth,29*spriteWidth),1,animTimePerFrame);

		animIndex=ANIMS_IDLE_BODY_WATER;
		cellWidth=64;
		cellHeight=32;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex],animIndex,true,spriteSheet,cellWidth,cellHeight,0,new Point(3*spriteWidth,24*spriteWidth),1,animTimePerFrame);

		animIndex=ANIMS_IDLE_BODY_BED;
		cellWidth=160;
		cellHeight=74;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex],animIndex,true,spriteSheet,cellWidth,cellHeight,0,new Point(3*spriteWidth,25*spriteWidth),1,animTimePerFrame);

		animIndex=ANIMS_IDLE_BODY_PARFAIT;
		cellWidth=spriteWidth*3;
		cellHeight=spriteWidth*5;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex],animIndex,true,spriteSheet,cellWidth,cellHeight,0,new Point(12*spriteWidth,50*spriteWidth),1,animTimePerFrame);

		// headAnim is kept apart from currentAnim so that Draw can place the head over whichever
		// body is playing.
		headAnim=anims[ANIMS_IDLE_HEAD];
		headAnim.PlayAnim(playSpeed);
		SetState(STATES_WAIT);

		pos.x=800f;
		pos.y=800f;

		scale.set(defaultScale);
		origin.set(0.5f);

		hitWidthHalf=150f;
		hitHeightHalf=150f;
		// With defaultScale 2 this gives a 300 half-size, the same as collSizeExit, until contact
		// or exit resets it.
		hitWidthHalf*=scale.x;
		hitHeightHalf*=scale.x;

		// Created once per instance; Update later recomputes its draw offset relative to pos every
		// frame.
		if (la==null)
		{
			la=new PigGameButton(null,"button_talk",new FontDrawer(PigGameBase.spriteFont),new GenericButtonActioner(PLAY_BUTTON),0);
			la.DoActive();
			la.DrawOffset(CalnoLioBase.GameWidth*0.5f+playButtonDrawOfs.x,CalnoLioBase.GameHeight*0.5f+playButtonDrawOfs.y);
			la.SetPadding(1,1);
		}
	}

	/// <summary>
	/// Spawn runs first and the per-use state is then reset, because pool slots are reused. The
	/// random bobTime of 0..2000 puts several kings out of phase with each other.
	/// </summary>
	public void Launch(Vec2 spawnPos,int newTalkingIndex,float aimDir)
	{
		Spawn();
		pos.set(spawnPos);
		PlayAnim(loadAnimIndex,playSpeed);
		SetState(STATES_WAIT);

		clearedThroatTimer.readyUp();
		talkingIndex=newTalkingIndex;
		canTalkToPlayer=true;
		playerTouched=false;
		fadeLevelActive=MapTouchObj.fadeLevel;
		fadeInTime=0f;
		exchangeCount=0;
		bobTime=(float)CalnoLioBase.Rand.NextDouble()*2000f;

		collRect.FindCollRect(spawnPos.x,spawnPos.y,hitWidthHalf,hitHeightHalf);
		UpdateCollExtents();

		// A negative aimDir mirrors the king horizontally. Because Update multiplies the button x
		// offset by scale.x, the button moves to the other side as well.
		if (aimDir<0f)
		{
			scale.x=-defaultScale;
			scale.y=defaultScale;
		}
		else
		{
			scale.x=defaultScale;
			scale.y=defaultScale;
		}
	}

	/// <summary>
	/// Always uses the game pool. The slot's saved pos, talkingIndex and angle are read from the
	/// scanner and then fed back into Launch, with angle acting as aimDir. Returns null if no
	/// deleted slot is accepted by GetNewWallObj.
	/// </summary>
	public static CakeKingLounging LaunchObj(StringReader scanner,bool verbose)
	{
		objList=objListGame;
		for(int i = 0; i < objList.Length; i++)
		{
			//object must have already been loaded
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewWallObj(objList[i])>=0)
			{
				objList[i].LoadLevelData(scanner,verbose);
				objList[i].Launch(objList[i].pos,objList[i].talkingIndex,objList[i].angle);
				return objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Picks the editor or game pool by editorActive, and registers the slot through GetNewOtherObj
	/// rather than GetNewWallObj.
	/// </summary>
	public static CakeKingLounging LaunchObj(Vec2 spawnPos,int newTalkingIndex,float aimDir)
	{
		if (PigGameBase.editorActive)
		{
			objList=objListEditor;
		}
		else
		{
			objList=objListGame;
		}
		for(int i = 0; i < objList.Length; i++)
		{

			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(objList[i])>=0)
			{
				objList[i].Launch(spawnPos,newTalkingIndex,aimDir);
				return objList[i];
			}
		}
		return null;
	}

	public void SetCanTalkToPlayer(bool newValue)
	{
		canTalkToPlayer=newValue;
	}

	/// <summary>
	/// Returns false and changes nothing while talking is disabled. The talk menu opens only if the
	/// king is already in STATES_CONFRONT and the player agrees to start talking; otherwise Update
	/// moves WAIT to CONFRONT_START.
	/// </summary>
	public override bool PlayerEnteredTile()
	{
		if (!canTalkToPlayer)
		{
			return false;
		}
		playerInTileCount=2;
		playerInTile=true;
		WakeUp();
		hitWidthHalf=collSizeExit;
		hitHeightHalf=collSizeExit;
		UpdateCollExtents();
		if (PlayerConfronted() && MidGame.CurrentPlayer().StartTalking())
		{
			int groupNum=talkingGroup;
			int startIndex=talkingIndex;
			MidGame.mapHudObj.ActivateTalkMenu(MapHudObj.kingTalkMenuStart,groupNum,startIndex);
		}
		return true;
	}

	/// <summary>
	/// Forces the confront directly, without going through button input. Passing through
	/// CONFRONT_START applies its timer rule, and the count of 10 gives a longer grace period than
	/// the usual 2. The talk menu opens at group 0, index 0, not at talkingGroup or talkingIndex.
	/// </summary>
	public bool StartPlayerAfterWorldMovie()
	{
		playerInTileCount=2;
		playerInTile=true;
		WakeUp();
		hitWidthHalf=collSizeExit;
		hitHeightHalf=collSizeExit;
		UpdateCollExtents();
		SetState(STATES_CONFRONT_START);
		SetState(STATES_CONFRONT);
		playerInTileCount=10;
		MidGame.CurrentPlayer().lastTouchObj=this;
		MidGame.mapHudObj.ActivateTalkMenu(MapHudObj.kingTalkMenuStart,0,0);
		return true;
	}

	public override void PlayerExitedTile()
	{
		// Shrinks the box back to 150 so that re-entering takes a closer approach than staying in
		// did.
		hitWidthHalf=collSizeEnter;
		hitHeightHalf=collSizeEnter;
		UpdateCollExtents();
		playerInTile=false;
	}

	public override void PlayerTalkFinished()
	{
		// Ends the confront only if the player is still present; otherwise the state is left
		// unchanged.
		if (currentState==STATES_CONFRONT && playerInTile)
		{
			SetState(STATES_CONFRONT_FINISHED);
		}
	}

	public bool PlayerStartedConfront()
	{
		return currentState==STATES_CONFRONT_START;
	}

	public bool PlayerConfronted()
	{
		return currentState==STATES_CONFRONT;
	}

	public bool PlayerCanConfront()
	{
		return currentState==STATES_WAIT || currentState==STATES_CONFRONT_FINISHED;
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
		// Returns the bumping player's testAirSuck flag.
		return bumpPlayer.testAirSuck;
	}

	public override bool PlayerBumped(Player player)
	{
		// Always returns true, whether or not the player was able to interact.
		if (player.CanTalkInteract())
		{
			PlayerEnteredTile();
		}
		return true;
	}

	public override bool PlayerActionButtonPressed(Player player)
	{
		// The action press is consumed only while la has focus, is active and the king is in
		// CONFRONT_START, which Draw allows only after 500 ms.
		if (la.HasFocus() && la.active && PlayerStartedConfront())
		{
			SetPlayerConfrontControlsWait();
			return true;
		}
		return false;
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		// step is the frame step multiplied by lm, and all of the timers below use it.
		float step=frameTime.GetStep()*lm;
		currentStateTime+=step;

		headAnim.Update(frameTime);
		bobTime+=step;
		// bobY stays within -1..1. With bobTimeMod 0.005 one bob lasts about 2π/0.005 ≈ 1257 ms,
		// and Draw scales it by bobYMod to ±3 px.
		bobY=Mathf.Sin(bobTimeMod*bobTime);

		clearedThroatTimer.update(step);

		if (MidGame.staticMidGame.getCurrentMenu()==null && playerInTileCount>0)
		{
			{
				// Only the x offset is multiplied by scale.x. At scale.x 2 the button sits 260 px
				// left of pos; at -2 it sits 260 px right.
				la.DrawOffset(pos.x+scale.x*playButtonDrawOfs.x,pos.y+playButtonDrawOfs.y);
				la.Update(frameTime);
				CheckButtonFocus();
			}
			Player playerObj=MidGame.CurrentPlayer();
			// Losing line of sight sets the count to 0, which the decrement below takes to -1. It
			// is then clamped and triggers the exit in this same frame.
			if (!PigGameObj.testLOS(pos,playerObj.pos))
			{
				playerInTileCount=0;
			}
			else
			{
				playerObj.lastTouchObj=this;
			}
			playerInTileCount--;
			if (playerInTileCount<=0)
			{
				playerInTileCount=0;
				if (playerInTile)
				{
					playerInTile=false;
					PlayerExitedTile();
				}
			}
		}
		switch (currentState)
		{
		case STATES_SLEEPING:
		{
			// While asleep, the effect burst is launched from pos once per second, with launch
			// angle 270 ± 20 and scale growing from 0.5 to 1.5 over 2500 ms.
			sleepTimer.update(step);
			if (sleepTimer.isReady())
			{
				sleepTimer.reset();
				PigGameObj.scrapVec1.set(1f,0f);
				FxInfoPack.staticPack.Clear();
				FxInfoPack.staticPack.startPos.set(pos);
				FxInfoPack.staticPack.speedAdd=0.01f;
				FxInfoPack.staticPack.speedMin=0.03f;
				FxInfoPack.staticPack.velLaunchAngle=270f;
				FxInfoPack.staticPack.launchAngleRange=20f;
				FxInfoPack.staticPack.newIdleAnimIndex=ANIMS_MAX;
				FxInfoPack.staticPack.newLoopingAnim=true;
				FxInfoPack.staticPack.startScale=0.5f;
				FxInfoPack.staticPack.endScale=1.5f;
				FxInfoPack.staticPack.lifetime=2500f;
				FxChunksGeneral.LaunchGroupSpread(1);
			}
			break;
		}
		case STATES_WAKE_UP:
		{
			if (currentStateTime>=wakeUpTime)
			{
				SetState(STATES_WAIT);
			}
			break;
		}
		case STATES_WAIT:
		{
			if (playerInTile)
			{
				SetState(STATES_CONFRONT_START);
			}
			break;
		}
		case STATES_CONFRONT_START:
		{
			// Waits 100 ms before letting a departed player drop the king back to WAIT.
			if (currentStateTime>100f && !playerInTile)
			{
				SetState(STATES_WAIT);
			}
			break;
		}
		case STATES_CONFRONT_CONTROLS_WAIT:
		{
			// If boost release and leaving happen in the same frame, the leave check runs second
			// and wins, so the state ends at WAIT.
			if (MidGame.staticMidGame.mapPlayerNew.boostButtonReleased)
			{
				SetState(STATES_CONFRONT);
			}
			if (!playerInTile)
			{
				SetState(STATES_WAIT);
			}
			break;
		}
		case STATES_CONFRONT:
		{
			break;
		}
		case STATES_CONFRONT_FINISHED:
		{
			// Returns to WAIT after 1000 ms even with the player still present. WAIT then moves
			// straight back to CONFRONT_START on the next update.
			if (!playerInTile || currentStateTime>1000f)
			{
				SetState(STATES_WAIT);
			}
			break;
		}
		}
	}

	/// <summary>
	/// The body animation is advanced here in Draw, while the head is advanced in Update. The body
	/// is drawn twice: a shadow pass with shadowAlpha, then the colored pass.
	/// </summary>
	public override void Draw()
	{
		if (currentAnim!=null)
		{
			currentAnim.Update(MidGame.staticMidGame.frameTime);
		}
		currentAnim.ClampFrameNum();
		currentAnim.Draw(pos,angle,origin,scale,0f,0f,0f,PigGameObj.shadowAlpha);
		currentAnim.Draw(pos,angle,origin,scale,color);
		PigGameObj.scrapDrawVec1.set(pos);
		// loadAnimIndex must be a body index from 1 to 4 for this lookup to stay inside headOfs.
		PigGameObj.scrapDrawVec1.add(headOfs[loadAnimIndex-1]);
		PigGameObj.scrapDrawVec1.y-=(bobY)*bobYMod;
		headAnim.Draw(PigGameObj.scrapDrawVec1,angle,origin,scale,color);

		// la is switched off on every draw. It is switched on again, and registered for
		// DrawMenuSpecial, only after 500 ms in CONFRONT_START.
		la.active=false;
		if (PlayerStartedConfront() && currentStateTime>500f)
		{
			la.active=true;
			MidGame.CurrentLevel().GetNewMenuSpecialDrawObj(this);
		}
	}

	/// <summary>
	/// Left empty because Draw already draws the shadow pass.
	/// </summary>
	public override void DrawShadow()
	{
	}

	public override void DrawMenuSpecial()
	{
		if (la.active)
		{
			la.Draw();
			DrawTalkPrompt(pos);
		}
	}

	/// <summary>
	/// Writes talkingGroup and then talkingIndex; LoadLevelData must read them back in the same
	/// order.
	/// </summary>
	public override String SaveEditorData(String saveStr,bool verbose)
	{
		int editorIndex=0;
		saveStr=base.SaveEditorData(saveStr,verbose);
		saveStr=SaveVerbose(saveStr,editorNames[editorIndex],verbose);
		saveStr=EditObj.saveValue(saveStr,talkingGroup);
		editorIndex++;

		saveStr=SaveVerbose(saveStr,editorNames[editorIndex],verbose);
		saveStr=EditObj.saveValue(saveStr,talkingIndex);
		editorIndex++;

		return saveStr;
	}

	public override void LoadLevelData(StringReader scanner,bool verbose)
	{
		base.LoadLevelData(scanner,verbose);
		LoadVerbose(scanner,verbose);
		talkingGroup=LoadInt(scanner);
		// talkingIndex exists only in file version 25 and later. Older files leave the instance's
		// current talkingIndex unchanged.
		if (EditorLevelObj.fileVersionNum_ActiveLoad>=25)
		{
			LoadVerbose(scanner,verbose);
			talkingIndex=LoadInt(scanner);
		}
	}

	private static string[] editorNames =
	{
		"Talk Group",
		"Talk Index",
	};

	/// <summary>
	/// These must match the infoIndex slots where InfoBoxPopulateExtra places the two fields,
	/// because InfoBoxUpdateExtra and InfoBoxEditValueExtra address the buttons by these numbers.
	/// </summary>
	public const int EDITOR_TALK_GROUP=8;
	public const int EDITOR_TALK_INDEX=9;

	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons,MenuBase pmenu)
	{
		int editorIndex=0;
		infoButtons[infoIndex]=InternalInfoBoxPopulateInt(infoButtons[infoIndex],pmenu,editorNames[editorIndex],infoIndex);
		editorIndex++;
		infoIndex++;

		infoButtons[infoIndex]=InternalInfoBoxPopulateInt(infoButtons[infoIndex],pmenu,editorNames[editorIndex],infoIndex);
		editorIndex++;
		infoIndex++;

		return infoButtons;
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_TALK_GROUP],talkingGroup);
		UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_TALK_INDEX],talkingIndex);
	}

	public override void InfoBoxEditValueExtra(int functionNumber,EditorButtonInput inputButton,PigGameObj gameplayRefObj)
	{
		switch(functionNumber)
		{
		case EDITOR_TALK_GROUP:
		{
			talkingGroup=inputButton.GetInt();
			break;
		}
		case EDITOR_TALK_INDEX:
		{
			talkingIndex=inputButton.GetInt();
			break;
		}
		}
	}

	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		// src must be a CakeKingLounging, or the cast throws.
		CakeKingLounging srcSpark=(CakeKingLounging)src;
		talkingGroup=srcSpark.talkingGroup;
		talkingIndex=srcSpark.talkingIndex;
	}
}
