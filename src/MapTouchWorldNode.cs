/*
 * Pooled map object that pairs a tube-shaped level node with a guard character. While the tube is
 * locked, players confront the guard; once it is unlocked, the tube transfers them to another map
 * file. StaticLoad must run before LaunchObj: it builds the shared animation set and a pool of
 * objMax nodes marked deleted, and LaunchObj reuses the first free slot, adding a guard beside it
 * and a pearl icon. Update advances the talk timer and calls NodeUpdate, which steps a talk state
 * machine and a tube state machine. Collision callbacks only raise a flag that NodeUpdate finishes
 * later, and a short countdown there detects when the player leaves.
 */
using UnityEngine;
using System.IO;

public class MapTouchWorldNode : MapTouchObj{
	
	private static SpriteSheet spriteSheet = null;
	private static SpriteAnimShared[] spriteAnimShared = null;
	/// <summary>
	/// Shared by every pooled node; built once in StaticLoad and used by Launch to create both
	/// animations.
	/// </summary>
	private static SpriteAnimationSet spriteAnimSet;
	
	static int PLAY_BUTTON = 1;
	
	/// <summary>
	/// Half-width and half-height of the collision box, set in the constructor and restored in
	/// PlayerExitedTile.
	/// </summary>
	static int collSizeEnter = 400;
	static int nodeRange = 200;
	/// <summary>
	/// Sets how far the guard spawns from the node, and its square (150*150 = 22500) is the talk
	/// distance threshold in PlayerBumped.
	/// </summary>
	static int guardRange = 150;
	static int rangeSquared = guardRange*guardRange;
	
	/// <summary>
	/// touchObjType takes one of these two values, choosing whether button presses, prompts and
	/// talk menus target the guard or the tube node.
	/// </summary>
	static int TOUCH_OBJ_GUARD = 1;
	static int TOUCH_OBJ_NODE  = 2;

	public const int objMax = 80;
	static MapTouchWorldNode[] objList;
	
	LevelObj lastActiveLevel;
	
	public MapCakeGuardNode myGuard;

	MapGoalIcons[] icons = new MapGoalIcons[5];
	
	PigGameButton playButton;
	
	/// <summary>
	/// Play button offsets from the guard or node; the x part is multiplied by mainScaleX in
	/// NodeUpdate so the button mirrors with the node's facing.
	/// </summary>
	Vec2 drawOfsGuard = new Vec2(-100, -30);
	Vec2 drawOfsNode  = new Vec2( 150, -60);
	
	MapGoalPearl pearlIcon;
	bool playerTileCheck = false;
	
	/// <summary>
	/// -1 means no boss souvenir is needed, so the pearl count in pearlsRequired decides the unlock
	/// instead.
	/// </summary>
	int bossSouvenirRequired = -1;
	int pearlsRequired;
	
	/// <summary>
	/// Takes the sign of the aim direction in LaunchObj and mirrors the guard detection point and
	/// button offsets.
	/// </summary>
	float mainScaleX = 2;
	float aimDirNode = 1;
	
	/// <summary>
	/// -1 means no billboard is spawned and ConnectLevelNode falls back to a fixed world-name entry
	/// for the title.
	/// </summary>
	int nextWorldType = -1;
	
	public MapTouchWorldNode ()
	{
		// Nodes start not touch-unlocked unless the global unlock-all flag is set.
		playerTouchUnlocked = false;
		playerTouchUnlocked |= MidGame.unlockAllLevels;
		
		origin.set(.5f);

		cellWidth  = 64;
		cellHeight = 64;
		hitWidthHalf  = MapTouchWorldNode.collSizeEnter;
		hitHeightHalf = MapTouchWorldNode.collSizeEnter;
		
		// Empties every connection slot so ConnectLevelNode fills them from a clean set.
		for (int i = 0; i < levelNodeNames.Length; i++)
		{
			levelNodeNames[i] = string.Empty;
		}
		
		classType = 24;
		collFlags = 10;
		
		playerCanJumpAgainOnMe = false;
	}
	
	public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime = 0;
	}
	
	/// <summary>
	/// Switches the tube state, resets its timer and applies one-off effects. Locked drops the top
	/// to its minimum height. Unlock-active hands interaction to the node and plays the unlock
	/// sound, leaving the height to the lerp in NodeUpdate. Unlocked pins the height at the
	/// maximum, records the unlock in MidGame under idLevel and marks the guard's pearl unlocked,
	/// so myGuard must already be set.
	/// </summary>
	public void SetStateTube(int newState)
	{
		currentStateTube = newState;
		currentStateTimeTube = 0;
		
		switch(currentStateTube)
		{
		case MapTouchWorldNode.STATE_TUBE_LOCKED:
			tubeFloatingHeight = tubeFloatingHeightMin;
			break;
		case MapTouchWorldNode.STATE_TUBE_UNLOCK_ACTIVE:
			touchObjType = MapTouchWorldNode.TOUCH_OBJ_NODE;
			
			PigGameObj.PlaySound(MidGame.TUBE_UNLOCKING_SOUND1);
			
			break;
		case MapTouchWorldNode.STATE_TUBE_UNLOCKED:
			touchObjType = MapTouchWorldNode.TOUCH_OBJ_NODE;
			tubeFloatingHeight = tubeFloatingHeightMax;
			
			MidGame.staticMidGame.WorldNodeUnlockedSet(idLevel, true);
			
			myGuard.guardPearl.unlocked = true;
			break;
		default:
			break;
		}
		
	}
	
	/// <summary>
	/// Appends one connection at slot levelNodeCount and advances the count; an empty name is
	/// ignored. Requirements and nextWorldType are single fields, so a later call overwrites the
	/// earlier ones. A boss souvenir requirement (above -1) shows that souvenir on the guard's
	/// pearl with zero pearls. Otherwise it shows the pearl count and clears the souvenir. It needs
	/// myGuard, so it is called after LaunchObj.
	/// </summary>
	public void ConnectLevelNode(string newLevelName, string newLevelTitle, int newPearlsRequired, int newConnectLevelId, int newBossIconRequired, int newNextWorldType)
	{
		if (newLevelName != string.Empty)
		{
			nextWorldType = newNextWorldType;
			
			levelNodeNames[levelNodeCount] = newLevelName;
			
			if (newNextWorldType == -1)
			{
				levelNodeTitles[levelNodeCount] = MidGame.getWorldNames()[12];
			}
			else
			{
				levelNodeTitles[levelNodeCount] = MidGame.getWorldNames()[newNextWorldType];
			}
			
			pearlsRequired = newPearlsRequired;
			bossSouvenirRequired = newBossIconRequired;
			
			if (newBossIconRequired > -1)
			{
				myGuard.guardPearl.SetSouvenir(newBossIconRequired);
				myGuard.guardPearl.pearlsRequired = 0;
			}
			else
			{
				myGuard.guardPearl.pearlsRequired = newPearlsRequired;
				myGuard.guardPearl.SetSouvenir(-1);
			}
			
			connectLevelNodeId[levelNodeCount] = newConnectLevelId;
			
			levelNodeCount++;
		}
	}
	
	public override void LoadContent()
	{
		base.LoadContent();
		
		// The button is made once per instance; this centred position is only a start, since
		// NodeUpdate repositions it each frame while the player is near.
		if (playButton == null)
		{
			playButton = new PigGameButton(null, "button_talk", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(PLAY_BUTTON, 0), 0);
			playButton.DoActive();
			playButton.DrawOffset(CalnoLioBase.GameWidth*.5f + drawOfsGuard.x, CalnoLioBase.GameHeight*.5f + drawOfsGuard.y);
			playButton.SetPadding(1, 1);
		}
	}
	
	Vec2 shadowAddOfs = new Vec2(PigGameObj.shadowOfsHigh.x, PigGameObj.shadowOfsHigh.y);
	public float playSpeed = 1f/24f;
	
	int touchObjType;
	

	/// <summary>
	/// Ranges from 10 when locked to 150 when unlocked and drives the shadow and top offsets in
	/// DrawTubeTop.
	/// </summary>
	private float tubeFloatingHeight;
	private float tubeFloatingHeightMax = 150;
	private float tubeFloatingHeightMin = 10;
	
	public const int STATE_TUBE_LOCKED = 0;
	public const int STATE_TUBE_UNLOCK_ACTIVE = 1;
	public const int STATE_TUBE_UNLOCKED = 2;
	
	int currentStateTube;
	float currentStateTimeTube;
	
	public const int ANIMS_CLOSED = 0;
	public const int ANIMS_OPEN = 1;
	public const int ANIMS_MAX = 2;
	
	/// <summary>
	/// Launch sets STATE_INIT. The first NodeUpdate moves to STATE_UNLOCKED_CHECK and the next to
	/// STATE_TALK_WAIT. While in either of the first two states, the collision and activation
	/// callbacks return early.
	/// </summary>
	public const int STATE_UNLOCKED_CHECK = 0;
	
	public const int STATE_TALK_WAIT = 1;
	public const int STATE_TALK_BUTTON_INIT = 2;
	public const int STATE_TALK_BUTTON = 3;
	public const int STATE_TALK_ACTIVE = 4;
	public const int STATE_TALK_ACTIVE_AFTER = 5;
	
	public const int STATE_TALK_BUTTON_WAIT = 6;
	
	public const int STATE_INIT = 20;
	
	int levelNodeCount;
	
	/// <summary>
	/// Safe to call repeatedly, because each allocation is guarded by a null check; it also loads
	/// the companion guard, icon, pearl and medal types.
	/// </summary>
	public	static void StaticLoad()
	{
		if (spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 2, 64, 64);
			
			spriteAnimSet.InitAnimData(ANIMS_CLOSED, true, 32, 32, 64, 64, new Point(8, 2), 1);
			spriteAnimSet.InitAnimData(ANIMS_OPEN, true, 32, 32, 64, 64, new Point(9, 2), 1);
		}
	
		if (objList == null)
		{
			objList = new MapTouchWorldNode[MapTouchWorldNode.objMax];
			
			for(int gp = 0; gp < objList.Length; gp++)
			{
				objList[gp] = new MapTouchWorldNode();
				objList[gp].LoadContent();
			}
			
			// All slots are created and loaded first, then marked deleted, so LaunchObj finds
			// every slot free.
			for(int gp = 0; gp < objList.Length; gp++)
			{
				objList[gp].SetDeleted();
			}
			
		}
		
		MapCakeGuardNode.StaticLoad();
		MapGoalIcons.StaticLoad();
		MapGoalPearl.StaticLoad();
		
		MapMedalObj.StaticLoad();
	}
	
	/// <summary>
	/// Takes the first deleted slot that the current level accepts; a negative floor index skips to
	/// the next slot, and null is returned when none fits. The guard spawns guardRange times aimDir
	/// to the left, so aimDir 1 at x 1000 gives a guard at x 850, and aimDir -1 gives 1150 with
	/// mirrored scale.
	/// </summary>
	public static MapTouchWorldNode LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType, float aimDir)
	{
		for(int gp = 0; gp < objList.Length; gp++)
		{
			if (objList[gp].Deleted())
			{
				int floorIndex = MidGame.CurrentLevel().GetNewFloorTopGameplayObj(objList[gp]);
				
				if (floorIndex >= 0)
				{
					objList[gp].Launch(spawnPos, newAngle, newShapeType);
					
					PigGameObj.scrapVec1.set(spawnPos);

					PigGameObj.scrapVec1.x -= (1*guardRange*aimDir);
					
					objList[gp].myGuard = (MapCakeGuardNode.LaunchObj(PigGameObj.scrapVec1, newAngle));
					objList[gp].myGuard.scale.y = MapCakeGuardNode.defaultScale;
					
					objList[gp].aimDirNode = aimDir;
					
					if (aimDir < 0)
					{
						objList[gp].myGuard.scale.x = -MapCakeGuardNode.defaultScale;
						objList[gp].mainScaleX = -MapCakeGuardNode.defaultScale;
					}
					else
					{
						objList[gp].myGuard.scale.x = MapCakeGuardNode.defaultScale;
						objList[gp].mainScaleX = MapCakeGuardNode.defaultScale;
					}
					
					objList[gp].pearlIcon = MapGoalPearl.LaunchObj(spawnPos);
					
					return objList[gp];
				}
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Resets both state machines. The top animation gets two sprites: DrawTubeTop uses sprite 1 as
	/// the shadow and sprite 0 as the tube top. The under animation uses the open frames.
	/// </summary>
	public override void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
	{	
		base.Launch(spawnPos, newAngle, newShapeType);
		SetState(STATE_INIT);
		
		SetStateTube(STATE_TUBE_LOCKED);
		
		Scale(2f);
		origin.set(.5f, .5f);
		
		currentAnimation = spriteAnimSet.NewAnimation(ANIMS_CLOSED, animTimePerFrame, playSpeed);
		currentAnimation.CreateSprites(2);
		currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
		currentAnimation.SetupSprite(1, false, origin, 0, pos, angle, scale, color);
		
		currentAnimationUnder = spriteAnimSet.NewAnimation(ANIMS_OPEN, animTimePerFrame, playSpeed);
		SetupAnimUnder();
	}
	
	int lastLevelNodeIndex;

	WorldBillboard worldBillboard;
	
	/// <summary>
	/// The billboard is offset 220 by 80 from the node. A negative aim direction or angle 180 takes
	/// precedence and puts it up-left; angles other than 0, 90, 180 and 270 leave it on the node.
	/// </summary>
	void SpawnBillboard()
	{
		if (nextWorldType > -1)
		{
			PigGameObj.scrapVec1.set(pos);
			
			float addX = 220;
			float addY = 80;
			
			if (angle == 180 || aimDirNode < 0)
			{
				PigGameObj.scrapVec1.add(-addX, -addY);
			}
			else if (angle == 0)
			{
				PigGameObj.scrapVec1.add(addX, -addY);
			}
			else if (angle == 90)
			{
				PigGameObj.scrapVec1.add(addX, addY);
			}
			else if (angle == 270)
			{
				PigGameObj.scrapVec1.add(addX, -addY);
			}
			
			worldBillboard = WorldBillboard.LaunchObj(PigGameObj.scrapVec1);
			worldBillboard.PlayAnimWorldType(nextWorldType - 1);
		}
	}
	
	/// <summary>
	/// Clears the connections and resets levelNodeCount, so ConnectLevelNode refills from slot 0.
	/// The guard and pearl icon are deleted back to their pools and nulled, so a repeat call skips
	/// them.
	/// </summary>
	public override void SetDeleted()
	{
		worldBillboard = null;
		
		for (int i = 0; i < levels.Length; i++)
		{
			levels[i] = null;
		}
		
		levelNodeCount = 0;
		
		for (int i = 0; i < levelNodeNames.Length; i++)
		{
			levelNodeNames[i] = string.Empty;
			levelNodeTitles[i] = string.Empty;
			connectLevelNodeId[i] = 0;
		}
		
		base.SetDeleted();
		
		if (myGuard != null)
		{
			myGuard.SetDeleted();
			myGuard = null;
		}
		
		if (pearlIcon != null)
		{
			pearlIcon.SetDeleted();
			pearlIcon = null;
		}
	}
	
	public override int GetAmountRequired()
	{
		return pearlsRequired;
	}
	
	public override int GetBossSouvenirRequired()
	{
		return bossSouvenirRequired;
	}
	
	int iconCount;
	float iconAngle;
	
	int playerInTileCount;
	
	/// <summary>
	/// Works only while the play button has focus and is active. In guard mode it acts only with
	/// the tube locked and a confront started. In node mode it moves TALK_BUTTON to
	/// TALK_BUTTON_WAIT, which NodeUpdate turns into TALK_ACTIVE once boost is released.
	/// </summary>
	public override bool PlayerActionButtonPressed(Player player)
	{
		if (playButton.HasFocus() && playButton.active)
		{
			if (touchObjType == MapTouchWorldNode.TOUCH_OBJ_GUARD)
			{
				if (currentStateTube == MapTouchWorldNode.STATE_TUBE_LOCKED && myGuard.PlayerStartedConfront())
				{
					myGuard.SetPlayerConfrontControlsWait();
					return true;
				}
			}
			else if (currentState == MapTouchWorldNode.STATE_TALK_BUTTON)
			{
				SetState(STATE_TALK_BUTTON_WAIT);
				
				return true;
			}
		}
		
		return false;
	}
	
	public override bool AirSuckBumped(Player bumpPlayer)
	{
		return bumpPlayer.testAirSuck;
	}
	
	private void GuardFacePos(Vec2 aimPos)
	{
		// A negative scale is used when the player is to the guard's right.
		if (myGuard.pos.x < aimPos.x)
		{
			myGuard.scale.x = -MapCakeGuardNode.defaultScale;
		}
		else
		{
			myGuard.scale.x = MapCakeGuardNode.defaultScale;
		}
	}
	
	void CorrectLevelName()
	{
		// Case-insensitive match against the old station name, replaced by the current world-name
		// entry.
		if (string.Compare(levelNodeTitles[0], MidGame.worldNameTubeStation_OLD, true) == 0)
		{
			levelNodeTitles[0] = MidGame.getWorldNames(2);
		}
	}
	
	
	/// <summary>
	/// Returns true on every path. The guard check point is moved from the guard by
	/// mainScaleX*0.7*guardRange, which is 210 units when mainScaleX is 2. The guard zone wins
	/// while the tube is locked. When unlocked, node distance selects node mode and advances
	/// TALK_WAIT to TALK_BUTTON_INIT. Otherwise node distance selects guard mode. A switch into
	/// guard mode restarts the talk cool-down via STATE_TALK_ACTIVE_AFTER.
	/// </summary>
	public override bool PlayerBumped(Player player)
	{
		if (currentState == STATE_INIT || currentState ==  STATE_UNLOCKED_CHECK)
		{
			return true;
		}
		
		if (!player.CanTalkInteract())
		{
			return true;
		}
		
		if (!PigGameObj.testLOS(pos, player.pos))
		{
			return true;
		}
		
		float playerDistSquared = pos.distanceSquared(player.pos);
		
		PigGameObj.scrapVec1.set(myGuard.pos);
		PigGameObj.scrapVec1.x -= (mainScaleX*.7f*MapTouchWorldNode.guardRange);
		float playerGuardDistSquared = PigGameObj.scrapVec1.distanceSquared(player.pos);
		
		GuardFacePos(player.pos);
		
		// Re-flags the entry on each bump while the player is inside, so NodeUpdate refreshes the
		// exit countdown.
		if (playerInTile)
		{
			PlayerEnteredTile();
		}
		
		if (playerGuardDistSquared < rangeSquared && currentStateTube == STATE_TUBE_LOCKED)
		{
			playButton.setName(guardButtonName);
			
			if (touchObjType != TOUCH_OBJ_GUARD)
			{
				SetState(STATE_TALK_ACTIVE_AFTER);
			}
			
			touchObjType = TOUCH_OBJ_GUARD;
			
			
			PlayerEnteredTile();
			
			return true;
		}
		else if (currentStateTube == STATE_TUBE_UNLOCKED)
		{
			if (playerDistSquared < rangeSquared)
			{
				player.lastTouchObj = this;
				
				CorrectLevelName();
				
				playButton.setName(levelNodeTitles[0]);
				
				if (touchObjType != TOUCH_OBJ_NODE)
				{
					myGuard.SetPlayerConfrontFinished();
				}
				
				if (currentState == STATE_TALK_WAIT)
				{
					SetState(STATE_TALK_BUTTON_INIT);
				}
				
				touchObjType = TOUCH_OBJ_NODE;
				
				PlayerEnteredTile();
				
				return true;
			}
		}
		else
		{
			if (playerDistSquared < rangeSquared)
			{
				player.lastTouchObj = this;
				
				playButton.setName(guardButtonName);
				
				if (touchObjType != TOUCH_OBJ_GUARD)
				{
					SetState(STATE_TALK_ACTIVE_AFTER);
				}
				
				touchObjType = TOUCH_OBJ_GUARD;
				
				PlayerEnteredTile();
				
				return true;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// A locked tube starts opening, and an opening tube ignores the call. An unlocked tube aborts
	/// with the screen un-darkened if the slot has no name or id -1. Otherwise it loads that map
	/// file and stores it in levels, and a positive id places the player at that node, while 0
	/// leaves placement as is. Finally it compares the saved and new world index and type to decide
	/// on a station transition.
	/// </summary>
	public override void PlayerActivateNode(int nodeIndex)
	{
		if (currentState == STATE_INIT || currentState ==  STATE_UNLOCKED_CHECK)
		{
			return;
		}
		
		if (currentStateTube == STATE_TUBE_LOCKED)
		{
			SetStateTube(STATE_TUBE_UNLOCK_ACTIVE);
		}
		else if (currentStateTube == STATE_TUBE_UNLOCKED)
		{
			int savedWorldIndex = MidGame.CurrentLevel().worldIndexLevel;
			int savedWorldType  = MidGame.CurrentLevel().worldType;
			
			int warpToMapNodeId = connectLevelNodeId[nodeIndex];
			
			if (levelNodeNames[nodeIndex] == string.Empty || warpToMapNodeId == -1)
			{
				MidGame.staticMidGame.SetFullScreenDark(0);
				return;
			}
			
			MidGame.staticMidGame.MapTransferReset();

			MidGame.staticMidGame.StartTestMapLevelFromFile(levelNodeNames[nodeIndex]);
			
			levels[nodeIndex] = MidGame.CurrentMapNew();
			
			MidGame.staticMidGame.saveNeeded = true;
			MidGame.staticMidGame.BeginFirstWorldMapFile(levels[nodeIndex], this);
			
			PigGameObj.PlaySound(MidGame.TUBE_TRANSFER_SOUND1);
			
			lastLevelNodeIndex = nodeIndex;
			lastActiveLevel = levels[nodeIndex];
			
			if (warpToMapNodeId > 0)
			{
				
				MidGame.staticMidGame.mapPlayerNew.UpdateFromWorldTransfer(warpToMapNodeId, false);
			}
			
			int newWorldIndex = MidGame.CurrentLevel().worldIndexLevel;
			int newWorldType  = MidGame.CurrentLevel().worldType;
			MidGame.staticMidGame.CheckShowStationTransition(savedWorldType, newWorldType, savedWorldIndex, newWorldIndex);
		}
	}
	
	/// <summary>
	/// Refreshes the button label with the corrected destination title after arriving here.
	/// </summary>
	public override void PlayerWarpedHereAfterLevelChange()
	{
		CorrectLevelName();
		
		playButton.setName(levelNodeTitles[0]);
	}
	
	public override void PlayerReactivateNode()
	{
	}
	
#region Player Collision Methods
	
	/// <summary>
	/// Only sets a flag; PlayerEnteredTileFinish does the work on the next NodeUpdate with no menu
	/// open.
	/// </summary>
	public override bool PlayerEnteredTile()
	{
		playerTileCheck = true;
		
		return true;
	}
	
	/// <summary>
	/// Needs line of sight to the closest player. Setting playerInTileCount to 2 keeps the node
	/// occupied for two updates without a new bump. Guard talk index defaults to 4; with a boss
	/// souvenir required it is 1 if won and locked or 2 if won and unlocked, and otherwise pearls
	/// decide the same way. For example, 12 pearls against 10 required with a locked tube gives 1.
	/// Node mode opens the play menu only in TALK_ACTIVE.
	/// </summary>
	private bool PlayerEnteredTileFinish()
	{
		if (currentState == STATE_INIT || currentState ==  STATE_UNLOCKED_CHECK)
		{
			return false;
		}
		
		Player player = MidGame.ClosestCurrentPlayer(pos);
		
		if (!PigGameObj.testLOS(pos, player.pos))
		{
			return false;
		}
		
		player.lastTouchObj = this;
		playerInTileCount = 2;
		
		playerInTile = true;
		
		if (touchObjType == MapTouchWorldNode.TOUCH_OBJ_GUARD)
		{
			myGuard.WakeUp();
			
			myGuard.PlayerEnteredTile();
			
			if (myGuard.PlayerConfronted() && MidGame.CurrentPlayer().StartTalking())
			{
				int talk = 4;
				
				if (bossSouvenirRequired != -1)
				{
					if (MidGame.staticMidGame.LevelNodeBossSouvenirWon(GetBossSouvenirRequired()) && currentStateTube == STATE_TUBE_LOCKED)
					{
						talk = 1;
					}
					else if (MidGame.staticMidGame.LevelNodeBossSouvenirWon(GetBossSouvenirRequired()) && currentStateTube == STATE_TUBE_UNLOCKED)
					{
						talk = 2;
					}
				}
				else if (MidGame.playerProgress.PearlCount() >= GetAmountRequired() && currentStateTube == STATE_TUBE_LOCKED)
				{
					talk = 1;
				}
				else if (MidGame.playerProgress.PearlCount() >= GetAmountRequired() && currentStateTube == STATE_TUBE_UNLOCKED)
				{
					talk = 2;
				}
				
				MidGame.mapHudObj.ActivateTalkMenu(MapHudObj.guardTalkMenuStart, talk, -1);
				
				CorrectLevelName();
				MapHudObj.guardTalkMenuStart.SetLevelName(levelNodeTitles[0]);
				
				return true;
			}
		}
		
		if (touchObjType == MapTouchWorldNode.TOUCH_OBJ_NODE)
		{
			if (currentState == STATE_TALK_ACTIVE && MidGame.CurrentPlayer().StartTalking())
			{
				MidGame.mapHudObj.ActivateTalkMenu(MapHudObj.guardTalkMenuStart, 0, -1);
				
				MapHudObj.guardTalkMenuStart.SetToPlay();
				
				CorrectLevelName();
				MapHudObj.guardTalkMenuStart.SetLevelName(levelNodeTitles[0]);
				
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Restores the entry-sized collision box and starts the cool-down, which NodeUpdate returns to
	/// TALK_WAIT after 100 time units.
	/// </summary>
	public override void PlayerExitedTile()
	{
		if (currentState == STATE_INIT || currentState ==  STATE_UNLOCKED_CHECK)
		{
			return;
		}
		
		hitWidthHalf  = collSizeEnter;
		hitHeightHalf = collSizeEnter;
		
		UpdateCollExtents();
		

		myGuard.PlayerExitedTile();
		
		SetState(STATE_TALK_ACTIVE_AFTER);
	}
	
	public override void PlayerTalkFinished()
	{
		myGuard.PlayerTalkFinished();
		
		SetState(STATE_TALK_ACTIVE_AFTER);
	}
	
#endregion
	
	/// <summary>
	/// The shadow is shifted diagonally by half the floating height (75,75 at height 150). The top
	/// is raised 20 and projected through the camera prep, then drawn with scrapDrawVec2 as its
	/// scale.
	/// </summary>
	private void DrawTubeTop()
	{
		currentAnimation.Update(MidGame.staticMidGame.frameTime);
		
		PigGameObj.scrapDrawVec1.set(pos);
		PigGameObj.scrapDrawVec1.x += tubeFloatingHeight*.5f;
		PigGameObj.scrapDrawVec1.y += tubeFloatingHeight*.5f;
		currentAnimation.Draw(1, PigGameObj.scrapDrawVec1, angle, origin, scale, 0, 0, 0, PigGameObj.shadowAlpha);
		
		PigGameObj.scrapDrawVec1.set(pos);
		PigGameObj.scrapDrawVec1.y -= 20;
		PigGameObj.PrepScrapDrawVecsCamera(
			PigGameObj.scrapDrawVec1,
			tubeFloatingHeight, 
			scale,
			tubeFloatingHeight*.3f);
		
		currentAnimation.Draw(0, PigGameObj.scrapDrawVec1, angle, origin, PigGameObj.scrapDrawVec2, Red(), Green(), Blue(), Alpha());
	}
	
	private void DrawTubeBottom()
	{
		currentAnimationUnder.Update(MidGame.staticMidGame.frameTime);
		currentAnimationUnder.Draw(0, pos, angle, origin, scale, Red(), Green(), Blue(), Alpha());
	}
	
	/// <summary>
	/// The bottom draws every frame. The top draws here only when locked; otherwise it goes to the
	/// menu-special pass to layer above. playButton.active is recomputed each frame: in node mode
	/// only in TALK_BUTTON, in guard mode only once the guard's confront state time passes 500.
	/// </summary>
	public override void Draw()
	{
		bool drawMenuSpecial = false;
		
		DrawTubeBottom();
		
		if (currentStateTube == STATE_TUBE_LOCKED)
		{
			DrawTubeTop();
		}
		else
		{
			drawMenuSpecial = true;
		}
		
		playButton.active = false;
		
		if (touchObjType == MapTouchWorldNode.TOUCH_OBJ_NODE)
		{
			if(currentState == MapTouchWorldNode.STATE_TALK_BUTTON)
			{
				playButton.active = true;
				
				drawMenuSpecial = true;
			}
		}
		else
		{
			if (myGuard.PlayerStartedConfront())
			{
				if (myGuard.currentStateTime > 500)
				{
					playButton.active = true;
					
					drawMenuSpecial = true;
				}
			}
		}
		
		if (drawMenuSpecial)
		{
			MidGame.CurrentLevel().GetNewMenuSpecialDrawObj(this);
		}
	}
	
	public override void DrawMenuSpecial()
	{
		if (currentStateTube != STATE_TUBE_LOCKED)
		{
			DrawTubeTop();
		}
		
		if (playButton.active)
		{
			playButton.Draw();
			
			if (touchObjType == MapTouchWorldNode.TOUCH_OBJ_GUARD)
			{
				DrawTalkPrompt(pos);
			}
			else
			{
				DrawUsePrompt(pos);
			}
		}
	}
	
	/// <summary>
	/// Pad input, or control type 1, gives focus exactly while playerInTile. In node mode a boost
	/// from the closest player on control type 0 counts as a press. Mouse input gives focus when
	/// the cursor is inside the button or its raw input point lies within 50 units (2500 squared)
	/// of the node's projected screen position.
	/// </summary>
	void CheckButtonFocus()
	{
		if (MidGame.MainPlayerUsingPadInput() || MidGame.controlTypePlayer[MidGame.controlTypeMainPlayer] == 1)
		{
			if (touchObjType == MapTouchWorldNode.TOUCH_OBJ_GUARD)
			{
				float detectRange = 100;
				
				float range = detectRange*detectRange;
				
				
				PigGameObj.scrapVec1.set(MidGame.CurrentPlayer().pos);
				PigGameObj.PrepScrapDrawVecsCameraPos(PigGameObj.scrapVec1);
				
				if (playerInTile)
				{
					playButton.onCursorEnter();
				}
				else
				{
					playButton.onCursorExit();
				}
			}
			else
			{
				float detectRange = 70;
				
				float range = detectRange*detectRange;
				
				if (playerInTile)
				{
					playButton.onCursorEnter();
				}
				else
				{
					playButton.onCursorExit();
				}
				
				Player player = MidGame.ClosestCurrentPlayer(pos);
				
				if (player != null && MidGame.controlTypePlayer[player.padInputValue] == 0)
				{
					if (player.WantsBoost())
					{
						PlayerActionButtonPressed(player);
					}
				}
			}
		}
		else
		{
			float detectRange = 50;
			
			float range = detectRange*detectRange;

			MenuBase.setCursorPositionExternal(InputUpdater.getX(), InputUpdater.getY());
			
			PigGameObj.scrapDrawVec1.set(pos);
			PigGameObj.PrepScrapDrawVecsCameraPos(PigGameObj.scrapDrawVec1);
			
			PigGameObj.scrapDrawVec2.set(InputUpdater.getX(), MidGame.GetInputY());
			PigGameObj.PrepScrapDrawVecsCameraPosInverse(MenuBase.cursor.Pos());
			
			if (playButton.cursorInside(PigGameObj.scrapDrawVecCam.x, PigGameObj.scrapDrawVecCam.y) || PigGameObj.scrapDrawVec1.distanceSquared(PigGameObj.scrapDrawVec2) < range)
			{
				playButton.onCursorEnter();
			}
			else
			{
				playButton.onCursorExit();
			}
			
			Player player = MidGame.ClosestCurrentPlayer(pos);
			
			if (player != null && MidGame.controlTypePlayer[player.padInputValue] == 0)
			{
				if (player.WantsBoost())
				{
					PlayerActionButtonPressed(player);
				}
			}
		}
	}
	
	/// <summary>
	/// Returns at once during a movie, so the tube timer and animation pause then. The unlock check
	/// opens the tube if MidGame already records it, or if there is no souvenir requirement and
	/// pearlsRequired is zero or less.
	/// </summary>
	public virtual void NodeUpdate(FrameTime frameTime)
	{
		if(MidGame.movieActive)
		{
			return;
		}
		
		float step = frameTime.GetStep()*lm;
		
		switch(currentState)
		{
		case MapTouchWorldNode.STATE_INIT:
			SpawnBillboard();
			SetState(STATE_UNLOCKED_CHECK);
			break;
		case MapTouchWorldNode.STATE_UNLOCKED_CHECK:
			SetState(STATE_TALK_WAIT);
			
			if (MidGame.staticMidGame.WorldNodeUnlocked(idLevel) || bossSouvenirRequired < 0 && pearlsRequired <= 0)
			{
				SetStateTube(STATE_TUBE_UNLOCKED);
			}
			break;
		default:
			break;
		}
		
		if(MidGame.staticMidGame.getCurrentMenu() == null)
		{
			if (playerTileCheck)
			{
				PlayerEnteredTileFinish();
				playerTileCheck = false;
			}
			
			// The count drops by one per update. Losing line of sight sets it to 0, which the
			// decrement and clamp turn into an immediate exit.
			if (playerInTileCount > 0)
			{
				if (touchObjType == MapTouchWorldNode.TOUCH_OBJ_GUARD)
				{
					playButton.DrawOffset(
						myGuard.pos.x + mainScaleX*drawOfsGuard.x, 
						myGuard.pos.y + drawOfsGuard.y);
				}
				else
				{
					playButton.DrawOffset(
						pos.x + mainScaleX*drawOfsNode.x, 
						pos.y + drawOfsNode.y);
				}
				
				playButton.Update(frameTime);
				CheckButtonFocus();
				
				Player player = MidGame.ClosestCurrentPlayer(pos);
				
				if (!PigGameObj.testLOS(pos, player.pos))
				{
					playerInTileCount = 0;
				}
				else
				{
					player.lastTouchObj = this;
				}
				
				playerInTileCount--;
				
				if (playerInTileCount <= 0)
				{
					playerInTileCount = 0;
					
					if (playerInTile == true)
					{
						playerInTile = false;
						
						PlayerExitedTile();
					}
				}
			}

			switch(currentState)
			{
			case MapTouchWorldNode.STATE_TALK_BUTTON_WAIT:
				if (!MidGame.staticMidGame.ActionBoostPressed(0))
				{
					SetState(STATE_TALK_ACTIVE);
				}
				
				break;
			case MapTouchWorldNode.STATE_TALK_BUTTON_INIT:
				if (currentStateTime > 100)
				{
					SetState(STATE_TALK_BUTTON);
				}
				break;
			case MapTouchWorldNode.STATE_TALK_ACTIVE_AFTER:
				if (currentStateTime > 100)
				{
					SetState(STATE_TALK_WAIT);
				}
				break;
			default:
				break;
			}
		}
		
		currentStateTimeTube += step;
		
		switch(currentStateTube)
		{
		// The height lerps from 10 to 150 over 2000 time units, so 1000 gives 10 + 140*0.5 = 80;
		// past 2000 the tube becomes unlocked.
		case MapTouchWorldNode.STATE_TUBE_UNLOCK_ACTIVE:
				float animTimeOpenMilli = 2000;
				
				tubeFloatingHeight = MathHelp.Lerp(tubeFloatingHeightMin, tubeFloatingHeightMax, currentStateTimeTube/animTimeOpenMilli);
				
				if (currentStateTimeTube > animTimeOpenMilli)
				{
					SetStateTube(STATE_TUBE_UNLOCKED);
				}
			break;
		case MapTouchWorldNode.STATE_TUBE_UNLOCKED:
				// Bobs 10 units around 150 with a period of about 2094 time units (2π/0.003).
				tubeFloatingHeight = tubeFloatingHeightMax + Mathf.Sin(currentStateTimeTube*.003f)*10.0f;
			break;
		default:
			break;
		}
		
		return;
	}
	
	/// <summary>
	/// The talk timer advances before NodeUpdate runs, so state checks see this frame's time; it
	/// keeps running during movies.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
		float step = frameTime.GetStep()*lm;
		currentStateTime += step;
		NodeUpdate(frameTime);
		
		base.Update(frameTime);
	}

	/// <summary>
	/// Writes the base data, then each non-null icon, then the pearl icon; LoadGameData reads in
	/// the same order, and pearlIcon must be set.
	/// </summary>
	public override void SaveGameData(StreamWriter file)
	{
		base.SaveGameData(file);
			
		for (int i = 0; i < icons.Length; i++)
		{
			if (icons[i] != null)
			{
				icons[i].SaveGameData(file);
			}
		}
		
		pearlIcon.SaveGameData(file);
	}
	
	public override void LoadGameData(BinaryReader file)
	{
		base.LoadGameData(file);
			
		for (int i = 0; i < icons.Length; i++)
		{
			if (icons[i] != null)
			{
				icons[i].LoadGameData(file);
			}
		}
			
		pearlIcon.LoadGameData(file);
	}
	
	public override void SaveGameData(System.Xml.XmlWriter writer)
	{
		base.SaveGameData(writer);
		
		try
		{
			writer.WriteStartElement("currentStateTubeElement");
			writer.WriteAttributeString("currentStateTube", currentStateTube.ToString());
			writer.WriteEndElement();
		}
		catch (System.IO.IOException e)
		{
			Debug.LogException(e);
		}
	}
		
	/// <summary>
	/// Goes through SetStateTube, so a loaded unlocked state reapplies its MidGame record and guard
	/// pearl effects.
	/// </summary>
	public override void LoadGameData(System.Xml.XmlNode gameData)
	{
		base.LoadGameData(gameData);
			
		System.Xml.XmlNode levelInfo = gameData["currentStateTubeElement"];
			
		SetStateTube(int.Parse(levelInfo.Attributes["currentStateTube"].Value));
	}
	
	static float iconSpinSlow = 0.03f;
	static float iconSpinFast = 0.06f;
	
	Vec2 guardOfs = new Vec2(0, 10);
	
	/// <summary>
	/// Label used in guard mode; node mode labels the button with the destination title instead.
	/// </summary>
	string guardButtonName = "button_talk";
	string nodeButtonName  = "LEVEL_START_LEVEL_TEXT";
}
