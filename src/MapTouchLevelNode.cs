/*
 * Provides the world-map node for a clam that holds a group of level files. Nodes come from a
 * fixed static pool that StaticLoad builds and LaunchObj hands out, and each launched node gets
 * its own MapClam and pearl icon. ConnectLevelNode then adds level names, and once state time
 * passes initTime, CheckLevels drops missing files and packs the rest to the front. A player bump
 * raises a flag that the next Update turns into a tile entry, with a line-of-sight check, a wider
 * hit box and a short frame countdown that keeps the play button live. Pressing it starts the clam
 * confront, PlayerActivateNode loads and starts a level, and Draw shows the medal row and the
 * pearl once every listed level has a medal.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;

public sealed class MapTouchLevelNode : MapTouchObj
{
	/// <summary>
	/// Indices into anims and the shared animation data; ANIMS_MAX sizes both arrays.
	/// </summary>
	public static int ANIMS_CLOSED = 0;
	public static int ANIMS_OPEN = 1;
	public static int ANIMS_MAX = 2;
	public const int objMax = 100;
	/// <summary>
	/// Pool of objMax nodes created by StaticLoad. Every entry starts deleted, and LaunchObj reuses
	/// the first deleted one that the level accepts.
	/// </summary>
	public static MapTouchLevelNode [] objList;
	
	/// <summary>
	/// Five slots that Update rotates around the node; null slots are skipped.
	/// </summary>
	public MapGoalIcons [] icons = new MapGoalIcons [5];
	protected LevelObj lastActiveLevel;
	protected MapClam myClam;
	/// <summary>
	/// Play button offset, added to the clam position in Update and to the screen centre in
	/// LoadContent.
	/// </summary>
	protected Vec2 drawOfs = new Vec2 (150.0f, - 120.0f);
	protected MapGoalPearl pearlIcon;
	protected int iconCount;
	protected float iconAngle;
	/// <summary>
	/// Frames left before the player counts as gone: set to 2 on a completed entry and lowered by
	/// one each Update.
	/// </summary>
	protected int playerInTileCount;
	/// <summary>
	/// Raised by a bump and consumed by the next Update, which runs PlayerEnteredTileFinish.
	/// </summary>
	protected bool playerTileCheck;
	
	public const int STATE_INIT = 0;
	public const int STATE_IDLE = 1;
	
	/// <summary>
	/// True only after CheckLevels finds at least one existing file. It gates the play button,
	/// level activation and tile entry.
	/// </summary>
	private bool hasLevels;
	public int difficultyRank = 1;
	
	private static HudSprite hudPearl;
	/// <summary>
	/// Indexed by the medal value from LevelNodeMedalWon; LoadContent fills it using the
	/// MapMedalObj medal indices.
	/// </summary>
	private static HudSprite [] hudSmallWinMedal = new HudSprite [3];
	private static HudSprite hudMedalBack;
	private static HudSprite hudPearlBack;
	protected Vec2 pearlsOfs = new Vec2 (- 25.0f, 60.0f);
	/// <summary>
	/// Horizontal step between medal slots; only levels that have a name advance it.
	/// </summary>
	protected float pearlsAddX = 34.0f;
	
	public bool playLevelsInOrder;
	
	/// <summary>
	/// pearlWon latches true once every listed level has a medal; pearlWonStarted holds its value
	/// from when the talk menu last opened.
	/// </summary>
	protected bool pearlWon;
	protected bool pearlWonStarted;
	
	private static float drawButtonWaitTime = 300;
	private float initTime = 500;
	
	/// <summary>
	/// Count of filled leading name slots, and also the next slot ConnectLevelNode writes.
	/// </summary>
	public int levelNodeCount;
	public int lastLevelNodeIndex;
	
	public int clamNum;
	public int clamType;
	public const int CLAM_BASE = 0;
	public const int CLAM_GOLD = 1;
	public const int CLAM_POWER_OUT = 2;
	public static int CLAM_TYPE_MAX = 2;
	/// <summary>
	/// One-shot flag: LaunchObj sets it for CLAM_POWER_OUT, and the first accepted action press
	/// consumes it.
	/// </summary>
	private bool specialPowerOutClam;
	
	private FontDrawer fontDrawerClam;
	
	public float playSpeed = (1.0f / 24.0f);

	public int talkingIndex = - 1;
	
	/// <summary>
	/// The hit box grows from 200 to 300 half-size once the player is inside and shrinks back on
	/// exit, so small moves at the edge do not toggle entry.
	/// </summary>
	private static int collSizeEnter = 200;
	private static int collSizeExit = 300;
	
	/// <summary>
	/// Runs for each pool entry. Only the first instance allocates the shared animation array, and
	/// InitAnim fills it.
	/// </summary>
	public MapTouchLevelNode ()
	{
		this.anims = new SpriteAnim [MapTouchLevelNode.ANIMS_MAX];
		if (MapTouchLevelNode.spriteAnimShared == null)
		{
			MapTouchLevelNode.spriteAnimShared = new SpriteAnimShared [MapTouchLevelNode.ANIMS_MAX];
		}
		
		this.playerTouchUnlocked = false;
		// When unlockAllLevels is set, the node is touchable from the start.
		this.playerTouchUnlocked |= MidGame.unlockAllLevels;
		
		this.editorSinglePlacement = true;
		
		this.hitWidthHalf = MapTouchLevelNode.collSizeEnter;
		this.hitHeightHalf = MapTouchLevelNode.collSizeEnter;
		
		this.levelNodeCount = 0;
		for (int i = 0; i < this.levelNodeNames.Length; i++)
		{
			this.levelNodeNames [i] = string.Empty;
			this.levelNodeTitles [i] = string.Empty;
		}
		
		collFlags = 10;
		// Set me as an obj the player cannot jump again off of.
		playerCanJumpAgainOnMe = false;
		
		return;
	}
	
	/// <summary>
	/// The name is cut at its first dot, and the title key is built from the last path part. For
	/// example, "maps/castle.lvl" becomes name "maps/castle" and title "LEVEL_TITLE_castle". Empty
	/// names are ignored. Callers must keep the count below levelNodeNames.Length and call this
	/// after Launch, which clears the lists.
	/// </summary>
	public void ConnectLevelNode (string newLevelName, string newLevelTitle)
	{
		// Make sure names are valid:
		if (newLevelName != string.Empty)
		{
			int dotIndex = newLevelName.IndexOf('.');
			if (dotIndex >= 0)
			{
				newLevelName = newLevelName.Substring(0, dotIndex);
			}
			
			this.levelNodeNames [this.levelNodeCount] = newLevelName;
			this.levelNodeTitles [this.levelNodeCount] = "LEVEL_TITLE_" + Path.GetFileNameWithoutExtension (newLevelName);
			this.levelNodeCount += 1;
		}
		return;
	}

	public override void LoadContent ()
	{
		base.LoadContent ();
		
		int animWidth = 16;
		int animHeight = 16;
		
		this.InitAnim (MapTouchLevelNode.ANIMS_CLOSED, true, animWidth, animHeight, new Point (8, 2), 1);
		this.InitAnim (MapTouchLevelNode.ANIMS_OPEN, true, animWidth, animHeight, new Point (9, 2), 1);
		
		// The shared HUD sprites are cut from the player sheet once, guarded by the null checks:
		// the pearl at (32, 64) and the pearl back at (576, 96), both 32 square.
		if (MapTouchLevelNode.hudPearl == null)
		{
			int pearlByteWidth = 32;
			MapTouchLevelNode.hudPearl = HudObj.HudSpriteSetup ("data/playeranims.png", pearlByteWidth, 2 * pearlByteWidth, pearlByteWidth, pearlByteWidth, 2.0f);
			MapTouchLevelNode.hudPearlBack = HudObj.HudSpriteSetup ("data/playeranims.png", 18 * pearlByteWidth, 3 * pearlByteWidth, pearlByteWidth, pearlByteWidth, 2.0f);
		}

		if (MapTouchLevelNode.hudSmallWinMedal [0] == null)
		{
			int medalByteWidth = animWidth;
			int medalByteHeight = animHeight * 2;
			
			// Medal cells are 16 by 32, in a row at y 96 starting at x 512: gold at 512, silver at
			// 528, bronze at 544, then the back at 560.
			int currentPosX = 16 * 32;
			
			MapTouchLevelNode.hudSmallWinMedal [MapMedalObj.ANIMS_MEDAL_GOLD] = HudObj.HudSpriteSetup ("data/playeranims.png", currentPosX, 3 * medalByteHeight, medalByteWidth, medalByteHeight, 2.0f);
			currentPosX += medalByteWidth;

			MapTouchLevelNode.hudSmallWinMedal [MapMedalObj.ANIMS_MEDAL_SILVER] = HudObj.HudSpriteSetup ("data/playeranims.png", currentPosX, 3 * medalByteHeight, medalByteWidth, medalByteHeight, 2.0f);
			currentPosX += medalByteWidth;
			
			MapTouchLevelNode.hudSmallWinMedal [MapMedalObj.ANIMS_MEDAL_BRONZE] = HudObj.HudSpriteSetup ("data/playeranims.png", currentPosX, 3 * medalByteHeight, medalByteWidth, medalByteHeight, 2.0f);
			currentPosX += medalByteWidth;
				
			MapTouchLevelNode.hudMedalBack = HudObj.HudSpriteSetup ("data/playeranims.png", currentPosX, 3 * medalByteHeight, medalByteWidth, medalByteHeight, 2.0f);
			currentPosX += medalByteWidth;
		}
		
		// The play button is built once and shared by every node; Update moves it next to
		// whichever clam the player is at.
		if (la == null)
		{
			la = new PigGameButton (null, "Button_Play", new FontDrawer (PigGameBase.spriteFont), new GenericButtonActioner (MapTouchLevelNode.PLAY_BUTTON, 0), 0);
			la.DoActive ();
			la.DrawOffset (CalnoLioBase.GameWidth * 0.5f + this.drawOfs.x, CalnoLioBase.GameHeight * 0.5f + this.drawOfs.y);
		}
		
		return;
	}
	
	public override void SetDeleted ()
	{
		// The count is cleared before the base delete, and the clam and pearl icon this node
		// launched are deleted with it.
		this.levelNodeCount = 0;
		base.SetDeleted ();
		
		if (this.myClam != null)
		{
			this.myClam.SetDeleted ();
			this.myClam = null;
		}
		
		if (this.pearlIcon != null)
		{
			this.pearlIcon.SetDeleted ();
			this.pearlIcon = null;
		}
		
		return;
	}
	
	public override void SetState (int newState)
	{
		base.SetState (newState);

		switch (this.currentState)
		{
		// Entering STATE_INIT hides the node's levels until CheckLevels runs again.
		case STATE_INIT:
			this.hasLevels = false;
			break;
		}
		return;
	}
		
	private static SpriteSheet spriteSheet = null;
	private static SpriteAnimShared [] spriteAnimShared = null;
	
	public static void StaticLoad ()
	{
		if (MapTouchLevelNode.spriteSheet == null)
		{
			MapTouchLevelNode.spriteSheet = new SpriteSheet ("data/levelmap.png");
		}
				
		// Each pooled node loads its content and is then marked deleted, so the whole pool is free
		// before the first LaunchObj. LaunchObj needs this to have run.
		if (MapTouchLevelNode.objList == null)
		{
			MapTouchLevelNode.objList = new MapTouchLevelNode [MapTouchLevelNode.objMax];
			for (int i = 0; i < MapTouchLevelNode.objList.Length; i++)
			{
				MapTouchLevelNode.objList [i] = new MapTouchLevelNode ();
				MapTouchLevelNode.objList [i].LoadContent ();
			}
			
			for (int i = 0; i < MapTouchLevelNode.objList.Length; i++)
			{
				MapTouchLevelNode.objList [i].SetDeleted ();
			}
		}
		
		MapClam.StaticLoad ();
		MapGoalIcons.StaticLoad ();
		MapGoalPearl.StaticLoad ();
		MapMedalObj.StaticLoad ();
		
		return;
	}
	
	/// <summary>
	/// The first call passes a null shared entry; the resulting sharedData is stored so later
	/// instances reuse it.
	/// </summary>
	private void InitAnim (int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		this.anims [newAnimIndex] = new SpriteAnim (MapTouchLevelNode.spriteAnimShared [newAnimIndex], newAnimIndex, newLooping, MapTouchLevelNode.spriteSheet,
			this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);

		MapTouchLevelNode.spriteAnimShared [newAnimIndex] = this.anims [newAnimIndex].sharedData;
		
		return;
	}
	
	/// <summary>
	/// Returns null when the current level accepts no deleted pool entry.
	/// </summary>
	public static MapTouchLevelNode LaunchObj (Vec2 spawnPos, float newAngle, int newShapeType, int newMPOrder, int newClamType)
	{
		for (int i = 0; i < MapTouchLevelNode.objList.Length; i++)
		{
			if (MapTouchLevelNode.objList [i].Deleted () == true)
			{
				if (MidGame.CurrentLevel ().GetNewOtherObj (MapTouchLevelNode.objList [i]) >= 0)
				{
					MenuMPLevelSelect.AddNewMPLevelNode (MapTouchLevelNode.objList [i]);
					MapTouchLevelNode.objList [i].Launch (spawnPos, newAngle, newShapeType, newMPOrder, newClamType);
					MapTouchLevelNode.objList [i].myClam = MapClam.LaunchObj (spawnPos, newAngle);
					if (newClamType == CLAM_GOLD)
					{
						MapTouchLevelNode.objList [i].myClam.MakeGold ();
					}
					if (newClamType == CLAM_POWER_OUT)
					{
						// Set after Launch, because Launch resets this flag to false.
						MapTouchLevelNode.objList [i].specialPowerOutClam = true;
					}
					MapTouchLevelNode.objList [i].pearlIcon = MapGoalPearl.LaunchObj (spawnPos);
					return MapTouchLevelNode.objList [i];
				}
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Resets all per-use state and restarts the STATE_INIT timer that later triggers CheckLevels.
	/// </summary>
	public void Launch (Vec2 spawnPos, float newAngle, int newShapeType, int newMPOrder, int newClamType)
	{
		base.Launch (spawnPos, newAngle, newShapeType);
		
		this.clamNum = newMPOrder;
		this.clamType = newClamType;
		
		this.pearlWon = false;
		this.pearlWonStarted = false;
		
		this.specialPowerOutClam = false;
		
		this.SetState (MapTouchLevelNode.STATE_INIT);
		
		this.levelNodeCount = 0;
		
		for (int i = 0; i < this.levelNodeNames.Length; i++)
		{
			this.levelNodeNames [i] = string.Empty;
			this.levelNodeTitles [i] = string.Empty;
		}

		this.fontDrawerClam = new FontDrawer (MidGame.talkFont);
		this.fontDrawerClam.Scale (1.2f);
		this.fontDrawerClam.Clear ();
		// The label is one-based: clamNum 0 shows as 1.
		this.fontDrawerClam.Append (this.clamNum + 1);
		
		return;
	}

	public override bool PlayerActionButtonPressed (Player player)
	{
		// A press is accepted only when the clam's confront has started, the button wait has
		// passed, the play button has focus and is active, no power-out is running and the node
		// has levels.
		if (this.myClam.PlayerStartedConfront () == true
			&& this.currentStateTime > MapTouchLevelNode.drawButtonWaitTime
			&& la.HasFocus () == true
			&& la.active == true
			&& MapClam.powerOutActive == false
			&& this.hasLevels == true)
		{
			// Each accepted press requests a save. A power-out clam uses up its one power-out;
			// other clams go to the confront controls wait.
			MidGame.staticMidGame.saveNeeded = true;
			if (this.specialPowerOutClam == true)
			{
				this.specialPowerOutClam = false;
				this.myClam.SetPlayerPowerOut (player);
			}
			else
			{
				this.myClam.SetPlayerConfrontControlsWait ();
			}
			return true;
		}
		return false;
	}
	
	public override bool AirSuckBumped (Player bumpPlayer)
	{
		return bumpPlayer.testAirSuck;
	}

	public override bool PlayerBumped (Player player)
	{
		// While the clam is in STATES_WAIT, bumps are ignored until its state time passes 1000.
		// The bump is reported as handled either way.
		if (this.myClam.currentState != MapClam.STATES_WAIT || this.myClam.currentStateTime > 1000)
		{
			if (player.CanTalkInteract () == true)
			{
				this.PlayerEnteredTile ();
			}
		}
		return true;
	}
	
	/// <summary>
	/// Packs existing files to the front in their original order: for example, names a, missing, b
	/// become a, b, empty with levelNodeCount 2. Entries in levels are cleared for missing files
	/// but not moved; PlayerActivateNode reloads whenever the cached file name no longer matches
	/// the name at that index.
	/// </summary>
	public void CheckLevels ()
	{
		this.hasLevels = false;
		this.levelNodeCount = 0;
		
		// Check for existing files and shuffle ones that exist to the beginning of the array.
		for (int i = 0; i < this.levelNodeNames.Length; i++)
		{
			// Determine if the level file exists.
			if (MidGame.LevelFileExistsFull (this.levelNodeNames [i]) == false)
			{
				this.levelNodeNames [i] = string.Empty;
				this.levelNodeTitles [i] = string.Empty;
				this.levels [i] = null;
			}
			else
			{
				// Shift the current level to the beginning of the array.
				if (i != this.levelNodeCount)
				{
					this.levelNodeNames [this.levelNodeCount] = this.levelNodeNames [i];
					this.levelNodeTitles [this.levelNodeCount] = this.levelNodeTitles [i];
					this.levelNodeNames [i] = string.Empty;
					this.levelNodeTitles [i] = string.Empty;
				}
				
				this.hasLevels = true;
				this.levelNodeCount += 1;
			}
		}
		return;
	}
	
	public override void PlayerActivateNode (int nodeIndex)
	{
		if (this.hasLevels == false)
		{
			return;
		}
		
		// A level is loaded when none is cached or the cached one came from a different file.
		// Custom worlds pass the bare file name plus the full path.
		if (this.levels [nodeIndex] == null || this.levels [nodeIndex].levelFileName != this.levelNodeNames [nodeIndex])
		{
			if (MenuMPWorldSelect.worldMPIndex != MenuMPWorldSelect.worldMPIndexIsCustom)
			{
				this.levels [nodeIndex] = MidGame.staticMidGame.StartTestLevelFromFile (this.levels [nodeIndex], this.levelNodeNames [nodeIndex], this.levelNodeTitles [nodeIndex]);
			}
			else
			{
				this.levels [nodeIndex] = MidGame.staticMidGame.StartTestLevelFromFile (this.levels [nodeIndex], Path.GetFileNameWithoutExtension (this.levelNodeNames [nodeIndex]), this.levelNodeTitles [nodeIndex], this.levelNodeNames [nodeIndex]);
			}
		}
		// The index and level are kept so PlayerReactivateNode can restart the same level.
		this.lastLevelNodeIndex = nodeIndex;
		MidGame.staticMidGame.BeginFirstLevelFile (this.levels [nodeIndex], this.levelNodeTitles [nodeIndex], this);
		this.lastActiveLevel = this.levels [nodeIndex];
		
		this.myClam.SetToMouthFull ();
		
		MidGame.SetAllPlayersInsideClam (this.myClam);
		
		return;
	}
	
	public override void PlayerReactivateNode ()
	{
		// Needs a prior PlayerActivateNode; restarts the level with an empty title.
		MidGame.staticMidGame.BeginFirstLevelFile (this.lastActiveLevel, string.Empty, this);
		return;
	}
	
	public override bool PlayerEnteredTile ()
	{
		// A second bump that arrives before Update consumes the flag restarts the countdown
		// directly.
		if (this.playerTileCheck == true)
		{
			this.playerInTileCount = 2;
		}
		this.playerTileCheck = true;
		return false;
	}
	
	protected bool PlayerEnteredTileFinish ()
	{
		Player curPlayer = MidGame.ClosestCurrentPlayer (this.pos);
		// Without line of sight from the node to the closest player, the entry is dropped and
		// nothing changes.
		if (PigGameObj.testLOS (this.pos, curPlayer.pos) == false)
		{
			return false;
		}
		
		// Let the player know the last thing he's touched so confronts can happen.
		curPlayer.lastTouchObj = this;
		
		this.playerInTileCount = 2;
		this.playerInTile = true;
		
		this.myClam.WakeUp ();
		this.myClam.PlayerEnteredTile ();
		
		this.hitWidthHalf = MapTouchLevelNode.collSizeExit;
		this.hitHeightHalf = MapTouchLevelNode.collSizeExit;
		this.UpdateCollExtents ();
		
		// When the clam is confronted and the player can start talking, the talk menu opens for
		// this clam and the current pearlWon value is recorded.
		if (this.myClam.PlayerConfronted () == true)
		{
			if (curPlayer.StartTalking () == true)
			{
				MapHudObj.clamTalkMenuStart.playLevelsInOrder = this.playLevelsInOrder;
				this.myClam.PlayerPlayedLevels ();
				this.pearlWonStarted = this.pearlWon;
				MidGame.mapHudObj.ActivateTalkMenu (MapHudObj.clamTalkMenuStart, 0, this.clamNum);
				return true;
			}
		}
		return false;
	}
	
	public override void PlayerExitedTile ()
	{
		this.hitWidthHalf = MapTouchLevelNode.collSizeEnter;
		this.hitHeightHalf = MapTouchLevelNode.collSizeEnter;
		this.UpdateCollExtents ();
		
		this.myClam.PlayerExitedTile ();
		
		return;
	}
	
	public override void PlayerTalkFinished ()
	{
		this.myClam.PlayerTalkFinished ();
		return;
	}
	
	public override void Draw ()
	{
		// Drawn only within 1100 of the camera and not while the clam is finishing a just-played
		// level.
		if (this.DistToCamera (this.pos) < 1100.0f && this.myClam.FinishingJustPlayed () == false)
		{
			float _baseX = this.myClam.pos.x + this.pearlsOfs.x;
			float _baseY = this.myClam.pos.y + this.pearlsOfs.y;
			this.fontDrawerClam.drawString (_baseX - 40.0f - this.fontDrawerClam.getWidth () * 0.5f, _baseY - this.fontDrawerClam.getHeight () * 0.5f, 1.0f, 1.0f, 1.0f, 
				PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 
				PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 
				PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 2.0f, MenuCharTalkBasic.charTalkShadow);
			
			// The medal row is raised by 10 while a confront is starting or running.
			if (this.myClam.PlayerStartedConfront () == true || this.myClam.PlayerConfronted () == true)
			{
				_baseY -= 10.0f;
			}
			
			int numberOfMedalsWon = 0;
			int numberOfLevels = 0;
			// Each named level draws a back and, if a medal was won, its medal, then steps right;
			// unnamed slots are skipped without moving. For example, three levels with two medals
			// draw three backs and two medals, and the pearl stays hidden.
			for (int i = 0; i < MidGame.LEVEL_NODE_GROUP_MAX; i++)
			{
			
				MapTouchLevelNode.hudMedalBack.pos.set (_baseX, _baseY);
				MapTouchLevelNode.hudSmallWinMedal [0].pos.set (_baseX, _baseY);
				MapTouchLevelNode.hudSmallWinMedal [1].pos.set (_baseX, _baseY);
				MapTouchLevelNode.hudSmallWinMedal [2].pos.set (_baseX, _baseY);
				
				string levelName = this.levelNodeNames [i];
				if (levelName != string.Empty)
				{
					numberOfLevels += 1;
					
					int curLevelMedalWon = MidGame.staticMidGame.LevelNodeMedalWon (levelName);
					
					MapTouchLevelNode.hudMedalBack.Draw ();
					
					if (curLevelMedalWon > - 1)
					{
						int medalIndex = curLevelMedalWon;
						numberOfMedalsWon += 1;
						MapTouchLevelNode.hudSmallWinMedal [medalIndex].SetColor (1.0f, 1.0f, 1.0f, 1.0f);
						MapTouchLevelNode.hudSmallWinMedal [medalIndex].DrawShadow ();
						MapTouchLevelNode.hudSmallWinMedal [medalIndex].Draw ();
					}
					
					_baseX += this.pearlsAddX;
				}
			}
			_baseX += 10;
			
			MapTouchLevelNode.hudPearlBack.pos.set (_baseX, _baseY);
			MapTouchLevelNode.hudPearl.pos.set (_baseX, _baseY);
			
			MapTouchLevelNode.hudPearlBack.Draw ();
			
			// With no named levels, 0 equals 0, so the pearl is drawn and pearlWon is set.
			if (numberOfLevels == numberOfMedalsWon)
			{
				MapTouchLevelNode.hudPearl.Draw ();
				this.pearlWon = true;
			}
		}
		
		// Registers this node for the special menu draw pass once the confront has waited
		// drawButtonWaitTime.
		if (this.myClam.PlayerStartedConfront () == true
			&& this.myClam.currentStateTime >= MapTouchLevelNode.drawButtonWaitTime)
		{
			MidGame.CurrentLevel ().GetNewMenuSpecialDrawObj (this);
		}
		
		return;
	}
	
	public bool PearlWonStarted ()
	{
		return this.pearlWonStarted;
	}
	
	/// <summary>
	/// Does the same count as Draw without drawing; once the result is true it is never recomputed.
	/// </summary>
	public bool PearlWon ()
	{
		if (this.pearlWon == false)
		{
			int numberOfMedalsWon = 0;
			int numberOfLevels = 0;
			for (int i = 0; i < MidGame.LEVEL_NODE_GROUP_MAX; i++)
			{
				string levelName = this.levelNodeNames [i];
				if (levelName != string.Empty)
				{
					numberOfLevels += 1;
					
					int curLevelMedalWon = MidGame.staticMidGame.LevelNodeMedalWon (levelName);
					
					if (curLevelMedalWon > - 1)
					{
						numberOfMedalsWon += 1;
					}
				}
			}
			if (numberOfLevels == numberOfMedalsWon)
			{
				this.pearlWon = true;
			}
		}
		return this.pearlWon;
	}
	
	private static int PLAY_BUTTON = 1;
	public override void DrawMenuSpecial ()
	{
		if (la.active == true)
		{
			la.Draw ();
			MapTouchObj.DrawTalkPrompt (this.pos);
		}
		
		return;
	}

	private static float iconSpinSlow = 0.03f;
	private static float iconSpinFast = 0.06f;
	
	public override void Update (FrameTime frameTime)
	{
		// Tile handling runs only when no menu is open, gameplay is running, the node has levels
		// and the clam is not finishing.
		if (MidGame.staticMidGame.getCurrentMenu () == null
			&& MidGame.staticMidGame.LevelGameplayRunning () == true
			&& this.hasLevels == true
			&& this.myClam.FinishingJustPlayed () == false)
		{
			if (this.playerTileCheck == true)
			{
				this.PlayerEnteredTileFinish ();
				this.playerTileCheck = false;
			}
			
			// Trace: a bump frame sets the count to 2 and this step lowers it to 1. The next
			// Update without a bump reaches 0 and calls PlayerExitedTile once. Losing line of
			// sight forces the count to 0 at once.
			if (this.playerInTileCount > 0)
			{
				la.DrawOffset (this.myClam.pos.x + this.drawOfs.x, this.myClam.pos.y + this.drawOfs.y);
				la.Update (frameTime);
				this.CheckButtonFocus ();
				
				this.playerInTileCount -= 1;
				
				Player curPlayer = MidGame.ClosestCurrentPlayer (this.pos);
				if (PigGameObj.testLOS (this.pos, curPlayer.pos) == false)
				{
					this.playerInTileCount = 0;
				}
				
				if (this.playerInTileCount <= 0)
				{
					this.playerInTileCount = 0;
					if (this.playerInTile == true)
					{
						this.playerInTile = false;
						
						this.PlayerExitedTile ();
					}
				}
			}
		}
		
		base.Update (frameTime);
		
		float timeAdd = frameTime.GetStep () * lm;
		this.currentStateTime += timeAdd;
		
		float iconSpin = 0;
		switch (this.currentState)
		{
		case STATE_INIT:
			// After initTime of state time, the level list is checked once and the node goes idle.
			if (this.currentStateTime > this.initTime)
			{
				this.CheckLevels ();
				this.SetState (STATE_IDLE);
			}
			break;
		}
		
		// Icons spin at 0.03 degrees per unit of time while the clam waits and at 0.06 during the
		// confront states; in other states the angle holds.
		switch (this.myClam.currentState)
		{
		case MapClam.STATES_WAIT:
			iconSpin = MapTouchLevelNode.iconSpinSlow;
			break;
		case MapClam.STATES_CONFRONT_START:
		case MapClam.STATES_CONFRONT:
		case MapClam.STATES_CONFRONT_FINISHED:
			iconSpin = MapTouchLevelNode.iconSpinFast;
			break;
		}
		
		this.iconAngle += timeAdd * iconSpin;
		for (int i = 0; i < this.icons.Length; i++)
		{
			if (this.icons [i] != null)
			{
				this.icons [i].SetState (this.myClam.currentState);
				// Each icon is placed at its active offset on the x axis, rotated by its own angle
				// plus the shared spin, then moved to the node.
				this.icons [i].pos.set (this.icons [i].iconOfsXActive, 0.0f);
				MathHelp.RotateVector (this.icons [i].pos, MathHelp.toRadians (this.icons [i].angleOfs + this.iconAngle));
				this.icons [i].pos.add (this.pos);
			}
		}
		
		this.pearlIcon.SetState (this.myClam.currentState);
		// The pearl icon sits on the y axis at twice its active offset from the node.
		this.pearlIcon.pos.set (0.0f, - 2.0f * this.pearlIcon.iconOfsXActive);
		this.pearlIcon.pos.add (this.pos);
		
		return;
	}
	
	public override void SaveGameData (StreamWriter file)
	{
		base.SaveGameData (file);
		
		return;
	}
	
	public override void LoadGameData (BinaryReader file)
	{
		base.LoadGameData (file);
		
		return;
	}

	public override void SaveGameData (XmlWriter writer)
	{
		base.SaveGameData (writer);
		
		return;
	}
	
	public override void LoadGameData (XmlNode gameData)
	{
		base.LoadGameData (gameData);
		// A node the player touched before saving has its clam woken on load.
		if (this.playerTouched == true)
		{
			this.myClam.WakeUp ();
		}
		
		return;
	}
}
