/*
 * Runs two scripted story sequences as a state machine: a Dean interlude and a transfer to a king
 * scene. Each frame, Update advances a timer and switches on the current state. SetState fires
 * one-off side effects when a state is entered, and Draw renders a black overlay and a centered
 * caption from the shared backAlpha field. The Dean path starts with StartDeanInterlude1,
 * StartDeanFinalBoss or StartDeanInterludeEditor. It fades to black, loads a movie level and flies
 * the camera along WallPathNode links. The king path starts in STATE_INIT, loads a level and moves
 * the player beside the king. Both paths end in STATE_DONE, where the object deletes itself.
 */
using System;
using UnityEngine;

public sealed class StorySuperHelper : PigGameObj
{
	public StorySuperHelper()
	{
		this.classType = 0x345;
	}

	/// <summary>
	/// Loads the overlay sprite only once, because a non-null backSprite returns early. Draw
	/// depends on this having run before any fade state is drawn.
	/// </summary>
	public override void LoadContent()
	{
		if (this.backSprite != null)
		{
			return;
		}
		this.backTexture = GLTexture.GetSpriteCollection("data/pigeatball_yellow_block.png");
		this.backSprite = new SpriteObjNew(this.backTexture, new Rectangle(0, 0, 0x20, 0x20));
		// Stretches the 32x32 source rectangle 100 times on each axis so the tinted block can
		// cover the view as a full-screen fade.
		this.backSprite.scale.set(100f, 100f);
	}

	/// <summary>
	/// Starts the movie level named by movieLevelName, which the Start* methods set. It does
	/// nothing when the name is empty. On return MidGame.CurrentLevel() refers to the new level,
	/// which the node and NPC searches in Update rely on.
	/// </summary>
	private void LoadMovieLevel()
	{
		string levelName = this.movieLevelName;
		if (levelName.Length <= 0)
		{
			return;
		}
		LevelObj level = null;
		MidGame.staticMidGame.StartMovieLevel(levelName);
		level = MidGame.CurrentMapNew();
		MidGame.mapActive = MidGame.MAP_STATUS.MOVIE;
		MidGame.gameCampaign = MidGame.GAME_CAMPAIGN.SINGLE_PLAYER;
	}

	private void LoadGameEndingLevel()
	{
		// The level index and type are read before the transfer because CurrentLevel() changes
		// once the new map file starts. CheckShowStationTransition needs both the old and the new
		// pair.
		int indexLevel = MidGame.CurrentLevel().worldIndexLevel;
		int type = MidGame.CurrentLevel().worldType;
		string levelName = this.endingLevelName;
		int id = -1;
		LevelObj level = null;
		MidGame.staticMidGame.MapTransferReset();
		MidGame.staticMidGame.StartTestMapLevelFromFile(levelName);
		level = MidGame.CurrentMapNew();
		MidGame.mapActive = MidGame.MAP_STATUS.WORLD;
		MidGame.gameCampaign = MidGame.GAME_CAMPAIGN.SINGLE_PLAYER;
		MidGame.staticMidGame.BeginFirstWorldMapFile(level, null);
		PigGameObj.PlaySound(MidGame.TUBE_TRANSFER_SOUND1);
		if (id > 0)
		{
			MidGame.staticMidGame.mapPlayerNew.UpdateFromWorldTransfer(id, false);
		}
		int toIndex = MidGame.CurrentLevel().worldIndexLevel;
		int toType = MidGame.CurrentLevel().worldType;
		// Passes the from/to world types and indices that were captured around the transfer.
		MidGame.staticMidGame.CheckShowStationTransition(type, toType, indexLevel, toIndex);
	}

	/// <summary>
	/// Follows the same steps as LoadGameEndingLevel, but the map file name is the cake palace
	/// prefix with bossSimpleIndex appended. For example, an index of 3 adds "3" to the end of the
	/// prefix.
	/// </summary>
	private void TransferToCakePalace()
	{
		int indexLevel = MidGame.CurrentLevel().worldIndexLevel;
		int type = MidGame.CurrentLevel().worldType;
		string levelName = MidGame.cakePalaceLevelFileName + string.Empty + MenuWinScreen.bossSimpleIndex;
		int id = -1;
		LevelObj level = null;
		MidGame.staticMidGame.MapTransferReset();
		MidGame.staticMidGame.StartTestMapLevelFromFile(levelName);
		level = MidGame.CurrentMapNew();
		MidGame.mapActive = MidGame.MAP_STATUS.WORLD;
		MidGame.gameCampaign = MidGame.GAME_CAMPAIGN.SINGLE_PLAYER;
		MidGame.staticMidGame.BeginFirstWorldMapFile(level, null);
		PigGameObj.PlaySound(MidGame.TUBE_TRANSFER_SOUND1);
		if (id > 0)
		{
			MidGame.staticMidGame.mapPlayerNew.UpdateFromWorldTransfer(id, false);
		}
		int toIndex = MidGame.CurrentLevel().worldIndexLevel;
		int toType = MidGame.CurrentLevel().worldType;
		MidGame.staticMidGame.CheckShowStationTransition(type, toType, indexLevel, toIndex);
	}

	/// <summary>
	/// The story state is stored so that FADE_IN_PRE can pick the WallPathNode whose storyState
	/// matches. Entering STATE_DEAN1_START has no SetState side effect, so setting the fields after
	/// the call still works.
	/// </summary>
	public void StartDeanInterlude1(int newStoryState, string newMovieLevelName)
	{
		this.needsFinalBoss = false;
		this.SetState(StorySuperHelper.STATE_DEAN1_START);
		this.myStoryState = newStoryState;
		this.movieLevelName = newMovieLevelName;
	}

	public void StartDeanFinalBoss(int newStoryState, string newMovieLevelName)
	{
		this.needsFinalBoss = true;
		this.SetState(StorySuperHelper.STATE_DEAN1_START);
		this.myStoryState = newStoryState;
		this.movieLevelName = newMovieLevelName;
	}

	/// <summary>
	/// Skips STATE_DEAN1_START and its wait for an active movie to end. It enters FADE_IN_PRE
	/// directly, and that state's SetState case puts the player camera into its wait.
	/// </summary>
	public void StartDeanInterludeEditor(int newStoryState, string newMovieLevelName)
	{
		this.SetState(StorySuperHelper.STATE_DEAN1_FADE_IN_PRE);
		this.myStoryState = newStoryState;
		this.movieLevelName = newMovieLevelName;
	}

	/// <summary>
	/// Entry side effects run after base.SetState, so they see the new currentState.
	/// STATE_DEAN1_TALK uses deanObj, which is found in the FADE_IN_PRE step of Update.
	/// STATE_KING_TALK uses kingObj, which is found in STATE_LEVEL_TRANSFER.
	/// </summary>
	public override void SetState(int newState)
	{
		base.SetState(newState);
		Debug.Log("StorySuperHelper: Set State " + newState);
		switch (this.currentState)
		{
		case StorySuperHelper.STATE_DEAN1_FADE_IN_PRE:
			MidGame.CurrentPlayer().StartCameraWait();
			break;
		case StorySuperHelper.STATE_DEAN1_TALK:
			MidGame.CurrentPlayer().EndCameraWait();
			this.deanObj.StartMidLevelMovie();
			break;
		case StorySuperHelper.STATE_DONE:
			MidGame.staticMidGame.ResetCamZoomCurrent();
			break;
		case StorySuperHelper.STATE_KING_TALK:
			this.kingObj.StartPlayerAfterWorldMovie();
			break;
		}
	}

	public override void Draw()
	{
		base.Draw();
		// The black block is drawn only in the fade states. In STATE_DEAN1_CAMERA and
		// STATE_DEAN1_TALK it is not drawn, so the backAlpha ramp in TALK has no visible effect
		// there.
		if (this.currentState == StorySuperHelper.STATE_DEAN1_START || this.currentState == StorySuperHelper.STATE_DEAN1_FADE_IN_PRE || this.currentState == StorySuperHelper.STATE_DEAN1_FADE_IN || this.currentState == StorySuperHelper.STATE_DEAN1_FADE_OUT || this.currentState == StorySuperHelper.STATE_DEAN1_FADE_IN_DONE)
		{
			this.backSprite.SetColor(0f, 0f, 0f, this.backAlpha);
			this.backSprite.Draw();
		}
		if (this.currentState == StorySuperHelper.STATE_DEAN1_FADE_IN_PRE || this.currentState == StorySuperHelper.STATE_DEAN1_FADE_IN)
		{
			// Centers the localized caption by subtracting half its measured size from the screen
			// center. On a 1280-wide screen with 200-wide text, the centre is 640 and the left
			// edge is 540.
			PigGameObj.scrapDrawVec1.set((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f);
			FontDrawer font = MidGame.staticMidGame.getFont(3);
			font.Scale(1.5f);
			font.Clear();
			font.AppendLocal(StorySuperHelper.elsewhereStr);
			font.drawString(StorySuperHelper.scrapDrawVec1.x - font.getWidth() * 0.5f, StorySuperHelper.scrapDrawVec1.y - font.getHeight() * 0.5f, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 2f, MenuCharTalkBasic.charTalkShadow);
		}
	}

	/// <summary>
	/// Returns true only while the Dean or the king talk state is active.
	/// </summary>
	public bool CanDrawMouse()
	{
		if (this.currentState != StorySuperHelper.STATE_DEAN1_TALK)
		{
			return this.currentState == StorySuperHelper.STATE_KING_TALK;
		}
		return true;
	}

	public override void Update(FrameTime frameTime)
	{
		float step = frameTime.GetStep();
		// The timer advances before any state logic runs, so each threshold below is compared
		// against time already spent in the current state.
		this.currentStateTime += step;
		base.Update(frameTime);
		switch (this.currentState)
		{
		case StorySuperHelper.STATE_DEAN1_START:
			// While a movie map is still active, the timer is held at zero. The 500-unit black
			// hold therefore starts counting only after that movie ends.
			if (MidGame.mapActive == MidGame.MAP_STATUS.MOVIE)
			{
				this.currentStateTime = 0f;
			}
			else
			{
				this.backAlpha = 1f;
				MusicManager.StopLevelMusic();
				if (this.currentStateTime > 500f)
				{
					this.SetState(StorySuperHelper.STATE_DEAN1_FADE_IN_PRE);
				}
			}
			break;
		case StorySuperHelper.STATE_DEAN1_FADE_IN_PRE:
			this.backAlpha = 1f;
			// The camera is held at cameraPos and cameraZoom under full black until fadeInTime has
			// passed. The movie level then loads behind the cover.
			PigGameBase.camera2D.FollowPos(this.cameraPos, MidGame.CurrentLevel().levelExtentsMin, MidGame.CurrentLevel().levelExtentsMax, true);
			PigGameBase.camera2D.ZoomTargetThisFrame(this.cameraZoom);
			if (this.currentStateTime > StorySuperHelper.fadeInTime)
			{
				this.LoadMovieLevel();
				LevelObj levelNew = MidGame.CurrentLevel();
				// Scans the whole NPC list. When several DeanNPC objects sit in the new level, the
				// last live match is used.
				for (int i = 0; i < DeanNPC.objList.Length; i++)
				{
					DeanNPC t = DeanNPC.objList[i];
					if (t != null && !t.Deleted() && t.currentLevel == levelNew)
					{
						this.deanObj = t;
					}
				}
				// The start node must be in the new level and carry the same storyState as
				// myStoryState. The last match wins, and its nextNodeGameObj link gives the first
				// flight target.
				for (int i = 0; i < WallPathNode.objList.Length; i++)
				{
					WallPathNode t2 = WallPathNode.objList[i];
					if (t2 != null && !t2.Deleted() && t2.currentLevel == levelNew && this.myStoryState == t2.storyState)
					{
						this.startPathNode = t2;
						this.currentPathNode = t2;
						this.nextPathNode = (WallPathNode)this.currentPathNode.nextNodeGameObj;
					}
				}
				// The zoom from before the movie is kept so that STATE_DEAN1_FADE_OUT can force it
				// back.
				this.oldCameraZoom = PigGameBase.camera2D.zoom;
				// With a path, the camera opens on the start node's position and zoom. Without
				// one, the camera stays where it was.
				if (this.nextPathNode != null)
				{
					this.cameraPos.set(this.currentPathNode.pos);
					this.cameraZoom = this.currentPathNode.cameraZoom;
				}
				else
				{
					this.cameraPos.set(PigGameBase.camera2D.pos);
					this.cameraZoom = PigGameBase.camera2D.zoom;
				}
				this.SetState(StorySuperHelper.STATE_DEAN1_FADE_IN);
				MusicManager.StartDeanThemeMusic();
			}
			break;
		case StorySuperHelper.STATE_DEAN1_FADE_IN:
			{
				MidGame.mapActive = MidGame.MAP_STATUS.MOVIE;
				// The overlay fades linearly from 1 to 0 over fadeInTime. At 750 of 1500 units,
				// backAlpha is 0.5.
				float ftime = this.currentStateTime / StorySuperHelper.fadeInTime;
				this.backAlpha = 1f - ftime;
				PigGameBase.camera2D.FollowPos(this.cameraPos, MidGame.CurrentLevel().levelExtentsMin, MidGame.CurrentLevel().levelExtentsMax, true);
				PigGameBase.camera2D.ZoomTargetThisFrame(this.cameraZoom);
				if (this.currentStateTime > StorySuperHelper.fadeInTime)
				{
					this.backAlpha = 0f;
					if (this.nextPathNode != null)
					{
						this.SetState(StorySuperHelper.STATE_DEAN1_CAMERA);
					}
					else
					{
						this.SetState(StorySuperHelper.STATE_DEAN1_TALK);
					}
				}
				break;
			}
		case StorySuperHelper.STATE_DEAN1_CAMERA:
			{
				MidGame.mapActive = MidGame.MAP_STATUS.MOVIE;
				// Each segment uses the current node's flyTime. The field is static, so this value
				// also becomes the duration later read by STATE_SETUP_PLAYER in any instance.
				StorySuperHelper.cameraFlyTime = this.currentPathNode.flyTime;
				float ftime = this.currentStateTime / StorySuperHelper.cameraFlyTime;
				// Position and zoom are interpolated between the two nodes. From (0,0) at zoom 1
				// to (300,100) at zoom 2 over 1000 units, time 500 gives (150,50) at zoom 1.5.
				this.cameraPos.x = MathHelp.Lerp(this.currentPathNode.pos.x, this.nextPathNode.pos.x, ftime);
				this.cameraPos.y = MathHelp.Lerp(this.currentPathNode.pos.y, this.nextPathNode.pos.y, ftime);
				PigGameBase.camera2D.FollowPos(this.cameraPos, MidGame.CurrentLevel().levelExtentsMin, MidGame.CurrentLevel().levelExtentsMax);
				this.cameraZoom = MathHelp.Lerp(this.currentPathNode.cameraZoom, this.nextPathNode.cameraZoom, ftime);
				PigGameBase.camera2D.ZoomTargetThisFrame(this.cameraZoom);
				if (this.currentStateTime >= StorySuperHelper.cameraFlyTime)
				{
					// Moves forward one link. The flight repeats the CAMERA state per segment
					// until a node has no next node, then the talk begins.
					this.currentPathNode = this.nextPathNode;
					this.nextPathNode = (WallPathNode)this.nextPathNode.nextNodeGameObj;
					if (this.nextPathNode != null)
					{
						this.SetState(StorySuperHelper.STATE_DEAN1_CAMERA);
					}
					else
					{
						this.SetState(StorySuperHelper.STATE_DEAN1_TALK);
					}
				}
				break;
			}
		case StorySuperHelper.STATE_DEAN1_TALK:
			{
				float ftime = this.currentStateTime / StorySuperHelper.fadeInTime;
				this.backAlpha = ftime;
				if (this.backAlpha > 1f)
				{
					this.backAlpha = 1f;
				}
				PigGameBase.camera2D.FollowPos(this.cameraPos, MidGame.CurrentLevel().levelExtentsMin, MidGame.CurrentLevel().levelExtentsMax);
				PigGameBase.camera2D.ZoomTargetThisFrame(this.cameraZoom);
				// Waits at least 1000 units and until no menu is open, which covers the Dean
				// dialogue opened on entry. It then switches to FADE_OUT before changing levels.
				if (this.currentStateTime > 1000f && MidGame.staticMidGame.getCurrentMenu() == null)
				{
					this.SetState(StorySuperHelper.STATE_DEAN1_FADE_OUT);
					string movieLevel = MidGame.GetCurrentGameMode().movieLevelName;
					// The check uses the current game mode's movieLevelName, not this object's
					// field. A name containing "finalboss" starts that level as gameplay with the
					// map off. Any other name ends the movie level.
					if (movieLevel.Contains(this.finalBossLevelName))
					{
						LevelObj level = null;
						MidGame.staticMidGame.gameplayLevel = MidGame.staticMidGame.StartTestLevelFromFile(level, movieLevel, this.finalBossLevelTitle);
						level = MidGame.staticMidGame.gameplayLevel;
						MidGame.mapActive = MidGame.MAP_STATUS.OFF;
						MidGame.gameCampaign = MidGame.GAME_CAMPAIGN.SINGLE_PLAYER;
						MidGame.staticMidGame.BeginFirstLevelFile(MidGame.staticMidGame.gameplayLevel, this.finalBossLevelTitle, null);
					}
					else
					{
						MidGame.staticMidGame.EndMovieLevel();
					}
				}
				break;
			}
		case StorySuperHelper.STATE_DEAN1_FADE_OUT:
			this.backAlpha = 1f;
			PigGameBase.camera2D.FollowPos(this.cameraPos, MidGame.CurrentLevel().levelExtentsMin, MidGame.CurrentLevel().levelExtentsMax);
			PigGameBase.camera2D.ZoomTargetThisFrame(this.cameraZoom);
			if (this.currentStateTime > StorySuperHelper.fadeInTime)
			{
				// Once the screen is black again, the camera snaps to the player and the saved
				// zoom is forced back, so the return fade shows the normal view.
				this.cameraPos.set(MidGame.CurrentPlayer().pos);
				PigGameBase.camera2D.FollowPos(this.cameraPos, MidGame.CurrentLevel().levelExtentsMin, MidGame.CurrentLevel().levelExtentsMax, true);
				PigGameBase.camera2D.ZoomForce(this.oldCameraZoom);
				this.SetState(StorySuperHelper.STATE_DEAN1_FADE_IN_DONE);
			}
			break;
		case StorySuperHelper.STATE_DEAN1_FADE_IN_DONE:
			MidGame.staticMidGame.SetFullScreenDark(0f);
			// Fades the overlay from 1 to 0 over fadeInTime, mirroring the fade-in, and clears the
			// game's own full-screen dark every frame.
			this.backAlpha = 1f - this.currentStateTime / StorySuperHelper.fadeInTime;
			if (this.currentStateTime > StorySuperHelper.fadeInTime)
			{
				this.backAlpha = 0f;
				this.SetState(StorySuperHelper.STATE_DONE);
			}
			break;
		// Story state 110 selects the ending map and every other value selects the cake palace.
		// The state then changes at once, so the transfer runs only once.
		case StorySuperHelper.STATE_INIT:
			if (MidGame.playerProgress.storyState == 110)
			{
				this.LoadGameEndingLevel();
			}
			else
			{
				this.TransferToCakePalace();
			}
			this.SetState(StorySuperHelper.STATE_LEVEL_TRANSFER);
			break;
		case StorySuperHelper.STATE_LEVEL_TRANSFER:
			{
				// Records the last non-null king each frame and keeps the camera on the player
				// while the new level settles.
				for (int i = 0; i < CakeKingLounging.objList.Length; i++)
				{
					if (CakeKingLounging.objList[i] != null)
					{
						this.kingObj = CakeKingLounging.objList[i];
					}
				}
				this.playerStartPos.set(MidGame.CurrentPlayer().pos);
				PigGameBase.camera2D.FollowPos(this.playerStartPos, MidGame.CurrentLevel().levelExtentsMin, MidGame.CurrentLevel().levelExtentsMax);
				// After 500 units with no open menu, the king is picked again, skipping deleted
				// objects. The player's target is the king's position plus kingPosOfs, so a king
				// at (1000,400) gives (950,560).
				if (this.currentStateTime > 500f && MidGame.staticMidGame.getCurrentMenu() == null)
				{
					for (int i = 0; i < CakeKingLounging.objList.Length; i++)
					{
						CakeKingLounging t2 = CakeKingLounging.objList[i];
						if (t2 != null && !t2.Deleted())
						{
							this.kingObj = CakeKingLounging.objList[i];
						}
					}
					this.targetPlayerPos.set(this.kingObj.pos);
					this.targetPlayerPos.add(StorySuperHelper.kingPosOfs);
					this.playerStartPos.set(MidGame.CurrentPlayer().pos);
					PigGameBase.camera2D.FollowPos(this.playerStartPos, MidGame.CurrentLevel().levelExtentsMin, MidGame.CurrentLevel().levelExtentsMax);
					this.SetState(StorySuperHelper.STATE_START_WAIT);
				}
				break;
			}
		case StorySuperHelper.STATE_START_WAIT:
			PigGameBase.camera2D.FollowPos(this.playerStartPos, MidGame.CurrentLevel().levelExtentsMin, MidGame.CurrentLevel().levelExtentsMax);
			// Holds the camera on the player's start spot for startWaitTime. It then freezes the
			// player camera and aims the player at the king.
			if (this.currentStateTime > StorySuperHelper.startWaitTime)
			{
				this.SetState(StorySuperHelper.STATE_SETUP_PLAYER);
				MidGame.CurrentPlayer().StartCameraWait();
				this.playerPos.set(MidGame.CurrentPlayer().pos);
				MidGame.CurrentPlayer().SetMenuAimTarget(this.kingObj);
			}
			break;
		case StorySuperHelper.STATE_SETUP_PLAYER:
			{
				// Each frame the speed is cleared and the player is placed on the line from start
				// to target. The duration is the static cameraFlyTime, which a Dean path node may
				// have changed.
				float ftime = this.currentStateTime / StorySuperHelper.cameraFlyTime;
				this.playerPos.x = MathHelp.Lerp(this.playerStartPos.x, this.targetPlayerPos.x, ftime);
				this.playerPos.y = MathHelp.Lerp(this.playerStartPos.y, this.targetPlayerPos.y, ftime);
				MidGame.CurrentPlayer().ClearSpeed();
				MidGame.CurrentPlayer().Pos(this.playerPos);
				PigGameBase.camera2D.FollowPos(this.playerPos, MidGame.CurrentLevel().levelExtentsMin, MidGame.CurrentLevel().levelExtentsMax);
				if (this.currentStateTime > StorySuperHelper.cameraFlyTime)
				{
					MidGame.CurrentPlayer().EndCameraWait();
					this.SetState(StorySuperHelper.STATE_KING_TALK);
				}
				break;
			}
		case StorySuperHelper.STATE_KING_TALK:
			// STATE_KING_TALK opened the king's dialogue when it was entered. This waits for that
			// menu to close, then clears the aim target and saves.
			if (this.currentStateTime > 500f && MidGame.staticMidGame.getCurrentMenu() == null)
			{
				MidGame.CurrentPlayer().SetMenuAimTarget(null);
				MidGame.staticMidGame.SaveGameData();
				// In story state 110, the king is set so that he cannot be talked to again.
				if (MidGame.playerProgress.storyState == 110)
				{
					this.kingObj.SetCanTalkToPlayer(false);
				}
				this.SetState(StorySuperHelper.STATE_DONE);
			}
			break;
		// The full-screen dark is cleared and the helper deletes itself. The SetState case for
		// this state has already reset the camera zoom.
		case StorySuperHelper.STATE_DONE:
			MidGame.staticMidGame.SetFullScreenDark(0f);
			this.SetDeleted();
			break;
		}
	}

	/// <summary>
	/// States 0 to 15 form the king path and 20 to 26 form the Dean path. Both paths end at
	/// STATE_DONE, which is 100.
	/// </summary>
	private const int STATE_INIT = 0;
	private const int STATE_LEVEL_TRANSFER = 1;
	private const int STATE_START_WAIT = 5;
	private const int STATE_SETUP_PLAYER = 10;
	private const int STATE_KING_TALK = 15;
	private const int STATE_DEAN1_START = 20;
	private const int STATE_DEAN1_FADE_IN_PRE = 21;
	private const int STATE_DEAN1_FADE_IN = 22;
	private const int STATE_DEAN1_CAMERA = 23;
	private const int STATE_DEAN1_TALK = 24;
	private const int STATE_DEAN1_FADE_OUT = 25;
	private const int STATE_DEAN1_FADE_IN_DONE = 26;
	private const int STATE_DONE = 100;
	private solnoroSpriteCollectionData backTexture;
	protected SpriteObjNew backSprite;
	private bool needsFinalBoss = false;
	private CakeKingLounging kingObj;
	private DeanNPC deanObj;
	private WallPathNode startPathNode;
	private WallPathNode currentPathNode;
	private WallPathNode nextPathNode;
	private int myStoryState;
	private string movieLevelName;
	private float backAlpha;
	private float cameraZoom = 1f;
	private Vec2 cameraPos = new Vec2();
	private string endingLevelName = "kingsareaEnding";
	private string finalBossLevelName = "finalboss";
	private string finalBossLevelTitle = "LEVEL_TITLE_FINAL_BOSS";
	private LevelObj nextLevel;
	private Vec2 playerPos = new Vec2();
	private Vec2 playerStartPos = new Vec2();
	private Vec2 targetPlayerPos = new Vec2();
	private float oldCameraZoom = 1f;
	/// <summary>
	/// Offset from the king's position to the spot where the player is placed for the talk.
	/// </summary>
	private static Vec2 kingPosOfs = new Vec2(-50f, 160f);
	/// <summary>
	/// Default player-move duration. STATE_DEAN1_CAMERA overwrites it with each path node's
	/// flyTime, and the change is shared by all instances.
	/// </summary>
	private static float cameraFlyTime = 1800f;
	private static float startWaitTime = 1500f;
	/// <summary>
	/// Used for the FADE_IN_PRE hold and for every fade in and out, in the same units as
	/// frameTime.GetStep.
	/// </summary>
	private static float fadeInTime = 1500f;
	private static string elsewhereStr = "ELSEWHERE_TEXT";
}
