/// <summary>
/// Runs a map guard that talks to the player when touched. Instances come from two fixed pools of
/// 100, one for the game and one for the editor, which StaticLoad fills and LaunchObj hands out.
/// Launch places a guard and its MapGuardPearl icon; shortly after, Update finds the linked unlock
/// object and copies its pearl, souvenir or gold requirements, which also choose the talk menu
/// index. Contact from PlayerBumped sets a presence counter that Update counts down each frame,
/// moving the state from wait to confront-start, a controls wait after the action button, confront
/// once boost is released, then back to wait. Draw shows one static talk button for the guard
/// currently in confront-start.
/// </summary>
public sealed class CakeGuardStanding : MapTouchObj
{
	/// <summary>
	/// Sets the guard's fixed cell and hit sizes; animations are built later in LoadContent. The
	/// static shared-animation array is replaced with a new empty array on every construction.
	/// </summary>
	public CakeGuardStanding()
	{
		this.anims = new SpriteAnim[CakeGuardStanding.ANIMS_MAX];
		CakeGuardStanding.spriteAnimShared = new SpriteAnimShared[CakeGuardStanding.ANIMS_MAX];
		this.cellWidth = 96;
		this.cellHeight = 128;
		this.hitWidthHalf = 150f;
		this.hitHeightHalf = 150f;
		this.animUpMax = CakeGuardStanding.ANIMS_MAX;
		this.editorSinglePlacement = true;
		this.editorDoNotPlaceOnWalls = true;
		this.collFlags = 10;
	}
	/// <summary>
	/// Resets the state clock and starts the animation for the new state. STATE_INIT (-1) and the
	/// controls-wait state have no case, so the running animation carries on.
	/// </summary>
	public override void SetState(int newState)
	{
		currentStateTime = 0.0f;
		this.currentState = newState;
		switch (this.currentState)
		{
		// Case labels use animation constants whose values match states: 0 is sleeping, 1 is
		// wake-up and 2 is wait.
		case ANIMS_IDLE: this.PlayAnim(CakeGuardStanding.ANIMS_SLEEPING, this.playSpeed); this.bobYMod = 0.0f; this.mapShadowYOfsUse = 0.0f; break;
		case ANIMS_SLEEPING: this.PlayAnim(CakeGuardStanding.ANIMS_IDLE, this.playSpeed); break;
		case ANIMS_AWAKE: this.PlayAnim(CakeGuardStanding.ANIMS_IDLE, this.playSpeed); break;
		// Throat-clearing sound plays at most once per 10000 of timer time. Launch readies the
		// timer, so a guard's first confront always plays it.
		case STATES_CONFRONT_START: if (this.clearedThroatTimer.isReady()) { PigGameObj.PlaySoundRand(MidGame.GUARD_TALK1_SOUND, 2); this.clearedThroatTimer.reset(); } this.PlayAnim(CakeGuardStanding.ANIMS_AWAKE, this.playSpeed); break;
		case STATES_CONFRONT: this.PlayAnim(CakeGuardStanding.ANIMS_AWAKE, this.playSpeed); break;
		case STATES_CONFRONT_FINISHED: this.PlayAnim(CakeGuardStanding.ANIMS_IDLE, this.playSpeed); break;
		}
	}
	/// <summary>
	/// Only a sleeping guard moves to wake-up; in any other state the call does nothing.
	/// </summary>
	public void WakeUp()
	{
		if (currentState == STATES_SLEEPING)
		{
			SetState(STATES_WAKE_UP);
		}
	}
	/// <summary>
	/// Sprite sheet and both pools are built only on the first call. Every call marks all 200
	/// pooled guards deleted, which also deletes their pearl icons. It leaves objList pointing at
	/// the editor pool until LaunchObj picks again.
	/// </summary>
	public static void StaticLoad()
	{
		if (CakeGuardStanding.spriteSheet == null)
		{
			CakeGuardStanding.spriteSheet = new SpriteSheet("data/levelmap.png");
		}
		if (CakeGuardStanding.objListGame == null)
		{
			CakeGuardStanding.objListGame = new CakeGuardStanding[CakeGuardStanding.objMax];
			for (int i = 0; i < CakeGuardStanding.objListGame.Length; i++)
			{
				CakeGuardStanding.objListGame[i] = new CakeGuardStanding();
				CakeGuardStanding.objListGame[i].LoadContent();
			}
			CakeGuardStanding.objListEditor = new CakeGuardStanding[CakeGuardStanding.objMax];
			for (int i = 0; i < CakeGuardStanding.objListEditor.Length; i++)
			{
				CakeGuardStanding.objListEditor[i] = new CakeGuardStanding();
				CakeGuardStanding.objListEditor[i].LoadContent();
			}
		}
		CakeGuardStanding.objList = CakeGuardStanding.objListGame;
		for (int i = 0; i < CakeGuardStanding.objList.Length; i++)
		{
			CakeGuardStanding.objList[i].SetDeleted();
		}
		CakeGuardStanding.objList = CakeGuardStanding.objListEditor;
		for (int i = 0; i < CakeGuardStanding.objList.Length; i++)
		{
			CakeGuardStanding.objList[i].SetDeleted();
		}
		MapGuardPearl.StaticLoad();
	}
	/// <summary>
	/// Deletes the companion pearl icon with the guard and drops the unlock link, so a reused slot
	/// never keeps an old level's object.
	/// </summary>
	public override void SetDeleted()
	{
		base.SetDeleted();
		if (this.guardPearl != null)
		{
			this.guardPearl.SetDeleted();
		}
		this.guardPearl = null;
		this.unlockObj = null;
		this.unlockObjLink = -1;
	}
	/// <summary>
	/// Passes whatever shared data the static slot holds for this index into the new SpriteAnim,
	/// then stores the instance's shared data back in that slot for the next guard built.
	/// </summary>
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		this.anims[newAnimIndex] = new SpriteAnim(CakeGuardStanding.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, CakeGuardStanding.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
		CakeGuardStanding.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}
	/// <summary>
	/// All three animations use the same two frames from the same start cell, so sleep, idle and
	/// awake look alike.
	/// </summary>
	public override void LoadContent()
	{
		int newColumnEnd = 4;
		int newRowEnd = 4;
		this.InitAnim(CakeGuardStanding.ANIMS_IDLE, true, newColumnEnd, newRowEnd, new Point(0, 1), 2);
		this.InitAnim(CakeGuardStanding.ANIMS_AWAKE, true, newColumnEnd, newRowEnd, new Point(0, 1), 2);
		this.InitAnim(CakeGuardStanding.ANIMS_SLEEPING, true, newColumnEnd, newRowEnd, new Point(0, 1), 2);
		this.scale.set(CakeGuardStanding.defaultScale);
		this.origin.set(0.5f);
		this.hitWidthHalf = 150f;
		this.hitHeightHalf = 150f;
		// Hit extents scale with the default scale: 150 * 1.5 gives 225 each way.
		this.hitWidthHalf *= this.scale.x;
		this.hitHeightHalf *= this.scale.x;
		// The talk button is static and created once; every guard shares it, and Update and Draw
		// move and toggle it for whichever guard is active.
		if (CakeGuardStanding.la == null)
		{
			CakeGuardStanding.la = new PigGameButton(null, "button_talk", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(CakeGuardStanding.PLAY_BUTTON, 0), 0);
			CakeGuardStanding.la.DoActive();
			CakeGuardStanding.la.DrawOffset((float)CalnoLioBase.GameWidth * 0.5f + this.drawOfsGuard.x, (float)CalnoLioBase.GameHeight * 0.5f + this.drawOfsGuard.y);
			CakeGuardStanding.la.SetPadding(1, 1);
		}
	}
	/// <summary>
	/// Pools call this for a reused instance. It sets position and requirements, spawns the pearl
	/// icon and faces the guard left for a negative aimDir by flipping scale.x.
	/// </summary>
	public void Launch(Vec2 spawnPos, int newTalkingIndex, int newTalkingGroup, int newPearlsRequired, float aimDir, int newUnlockObjLink, bool souvNotPearls)
	{
		this.Spawn();
		this.pos.set(spawnPos);
		// The wait state is set first so the idle animation starts. STATE_INIT then holds the
		// guard until Update resolves the unlock link.
		this.SetState(CakeGuardStanding.STATES_WAIT);
		this.clearedThroatTimer.readyUp();
		this.talkingIndex = newTalkingIndex;
		this.talkingGroup = newTalkingGroup;
		// With souvNotPearls the count is a souvenir index and no pearls are needed; otherwise no
		// souvenir is needed (-1) and a positive pearl count selects talk index 6.
		if (souvNotPearls)
		{
			this.souvenirRequired = newPearlsRequired;
			this.pearlsRequired = 0;
		}
		else
		{
			this.souvenirRequired = -1;
			this.pearlsRequired = newPearlsRequired;
			if (this.pearlsRequired > 0)
			{
				this.talkingIndex = 6;
			}
		}
		this.unlockObjLink = newUnlockObjLink;
		this.SetState(CakeGuardStanding.STATE_INIT);
		this.playerTouched = false;
		this.fadeLevelActive = MapTouchObj.fadeLevel;
		this.fadeInTime = 0.0f;
		this.exchangeCount = 0;
		// Random phase from 0 to 2000.
		this.bobTime = (float)CalnoLioBase.Rand.NextDouble() * 2000.0f;
		this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		this.guardPearl = MapGuardPearl.LaunchObj(this.pos, newPearlsRequired, souvNotPearls);
		if (aimDir < 0.0f)
		{
			this.scale.x = -MapCakeGuardNode.defaultScale;
		}
		else
		{
			this.scale.x = MapCakeGuardNode.defaultScale;
		}
		this.scale.y = MapCakeGuardNode.defaultScale;
	}
	/// <summary>
	/// Sets the talk index and pearl icon by priority: an unfinished all-gold unlock gives 8, a
	/// gold-clam unlock 7, then a souvenir or a pearl count 6. Without an unlock object only the
	/// last two can apply, and with nothing required the index from Launch stays.
	/// </summary>
	private void UpdatePearlsRequired()
	{
		if (this.unlockObj != null && this.unlockObj.UnlocksByAllGold())
		{
			if (!this.unlockObj.FinishedUnlock())
			{
				this.talkingIndex = 8;
			}
			return;
		}
		else if (this.unlockObj != null && this.unlockObj.UnlocksGoldClam())
		{
			this.talkingIndex = 7;
			this.guardPearl.SetGoldMedal(this.pearlsRequired);
			return;
		}
		else if (this.souvenirRequired > 0)
		{
			this.talkingIndex = 6;
			this.guardPearl.SetSouvenir(this.souvenirRequired);
			return;
		}
		else if (this.pearlsRequired > 0)
		{
			this.talkingIndex = 6;
			this.guardPearl.pearlsRequired = this.pearlsRequired;
		}
	}
	/// <summary>
	/// Takes the first deleted slot in the pool for the current mode that the level also accepts.
	/// Returns null when all 100 are in use or the level refuses.
	/// </summary>
	public static CakeGuardStanding LaunchObj(Vec2 spawnPos, int newTalkingIndex, int newTalkingGroup, int newPearlsRequired, float aimDir, int newUnlockObjLink, bool souvNotPearls)
	{
		if (PigGameBase.editorActive)
		{
			CakeGuardStanding.objList = CakeGuardStanding.objListEditor;
		}
		else
		{
			CakeGuardStanding.objList = CakeGuardStanding.objListGame;
		}
		for (int i = 0; i < CakeGuardStanding.objList.Length; i++)
		{
			if (CakeGuardStanding.objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(CakeGuardStanding.objList[i]) >= 0)
			{
				CakeGuardStanding.objList[i].Launch(spawnPos, newTalkingIndex, newTalkingGroup, newPearlsRequired, aimDir, newUnlockObjLink, souvNotPearls);
				return CakeGuardStanding.objList[i];
			}
		}
		return null;
	}
	/// <summary>
	/// Called on contact. It restores talk index 0 once the unlock is finished, and marks the
	/// player present for two Update passes. It grows the hit box to the exit size so the player
	/// must move further away to leave. The talk menu opens only when the guard is already in the
	/// confront state and the player can start talking.
	/// </summary>
	public override bool PlayerEnteredTile()
	{
		if (this.unlockObj != null && this.unlockObj.FinishedUnlock() && this.talkingIndex == 6)
		{
			this.talkingIndex = 0;
		}
		this.playerInTileCount = 2;
		this.playerInTile = true;
		this.WakeUp();
		this.hitWidthHalf = (float)CakeGuardStanding.collSizeExit;
		this.hitHeightHalf = (float)CakeGuardStanding.collSizeExit;
		this.UpdateCollExtents();
		if (this.PlayerConfronted() && MidGame.CurrentPlayer().StartTalking())
		{
			int groupNum = this.talkingGroup;
			int talkMenuNum = this.talkingIndex;
			MidGame.mapHudObj.ActivateTalkMenu(MapHudObj.guardTalkMenuStart, groupNum, talkMenuNum);
		}
		return true;
	}
	/// <summary>
	/// Shrinks the hit box back to the enter size: 150 against 300 on entry, so contact near the
	/// edge does not flicker.
	/// </summary>
	public override void PlayerExitedTile()
	{
		this.hitWidthHalf = (float)CakeGuardStanding.collSizeEnter;
		this.hitHeightHalf = (float)CakeGuardStanding.collSizeEnter;
		this.UpdateCollExtents();
		this.playerInTile = false;
	}
	/// <summary>
	/// Only an ongoing confront with the player still present moves to the finished state.
	/// </summary>
	public override void PlayerTalkFinished()
	{
		if (this.currentState == STATES_CONFRONT && playerInTile)
		{
			SetState(STATES_CONFRONT_FINISHED);
		}
	}
	public bool PlayerStartedConfront()
	{
		return this.currentState == CakeGuardStanding.STATES_CONFRONT_START;
	}
	public bool PlayerConfronted()
	{
		return this.currentState == CakeGuardStanding.STATES_CONFRONT;
	}
	/// <summary>
	/// Confronts can start from wait or from the finished state.
	/// </summary>
	public bool PlayerCanConfront()
	{
		return this.currentState == CakeGuardStanding.STATES_WAIT || this.currentState == CakeGuardStanding.STATES_CONFRONT_FINISHED;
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
	/// <summary>
	/// Air-suck contact counts only when the player's testAirSuck flag is set.
	/// </summary>
	public override bool AirSuckBumped(Player bumpPlayer)
	{
		return bumpPlayer.testAirSuck;
	}
	public override bool PlayerBumped(Player player)
	{
		if (player.CanTalkInteract())
		{
			// Talk starts when nothing is required (pearls 0 or less and souvenir -1), or while
			// the player lacks what is needed: an unfinished gold-clam unlock, fewer world pearls
			// than required, or the required boss souvenir not yet won. Example: with 10 pearls
			// required, a player holding 12 and no other requirement gets no confront.
			if ((this.pearlsRequired <= 0 && this.souvenirRequired == -1) || (
                (this.unlockObj != null && this.unlockObj.UnlocksGoldClam() && !this.unlockObj.FinishedUnlock() ) ||
                (this.pearlsRequired > MidGame.playerProgress.PearlCountWorld() && this.pearlsRequired > 0) || 
                (this.souvenirRequired > -1 && !MidGame.staticMidGame.LevelNodeBossSouvenirWon(this.souvenirRequired))))
			{
				PlayerEnteredTile();
			}
		}
		return true;
	}
	/// <summary>
	/// Only the guard in confront-start takes the press, and only while the shared button is active
	/// and focused; the input is consumed by returning true.
	/// </summary>
	public override bool PlayerActionButtonPressed(Player player)
	{
		if (CakeGuardStanding.la.HasFocus() && CakeGuardStanding.la.active && PlayerStartedConfront())
		{
			SetPlayerConfrontControlsWait();
			return true;
		}
		return false;
	}
	/// <summary>
	/// Overwrites the requirements from Launch. World pearls are used when positive, otherwise the
	/// pearl-ball count, and the boss icon index becomes the souvenir requirement.
	/// </summary>
	private void TransferUnlockInfo(UnlockBaseObj unlockObj)
	{
		if (unlockObj.worldPearlsNeeded > 0)
		{
			this.pearlsRequired = unlockObj.worldPearlsNeeded;
		}
		else
		{
			this.pearlsRequired = unlockObj.pearlsBallsNeeded;
		}
		this.souvenirRequired = unlockObj.bossIconNeeded;
	}
	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		float timeMod = frameTime.GetStep() * this.lm;
		this.currentStateTime += timeMod;
		if (this.guardPearl != null)
		{
			// The pearl icon mirrors the guard's state each frame and sits at pearlOfs plus its
			// own x offset from the guard.
			this.guardPearl.SetState(this.currentState);
			this.guardPearl.pos.set(this.guardPearl.iconOfsXActive + CakeGuardStanding.pearlOfs.x, CakeGuardStanding.pearlOfs.y);
			this.guardPearl.pos.add(this.pos);
		}
		this.clearedThroatTimer.update(timeMod);
		// Presence is only counted down while no menu is open, so an open talk menu keeps the
		// guard engaged.
		if (MidGame.staticMidGame.getCurrentMenu() == null && this.playerInTileCount > 0)
		{
			// The button's x offset is multiplied by scale.x, so it is mirrored when the guard
			// faces left.
			CakeGuardStanding.la.DrawOffset(this.pos.x + this.scale.x * this.drawOfsGuard.x, this.pos.y + this.drawOfsGuard.y);
			CakeGuardStanding.la.Update(frameTime);
			this.CheckButtonFocus();
			Player pl = MidGame.CurrentPlayer();
			// Losing line of sight drops the count to 0, and the decrement then ends presence this
			// frame. Otherwise, after entry sets 2, two passes without new contact give 1 then 0
			// and end presence.
			if (!PigGameObj.testLOS(this.pos, pl.pos))
			{
				this.playerInTileCount = 0;
			}
			else
			{
				pl.lastTouchObj = this;
			}
			this.playerInTileCount--;
			if (this.playerInTileCount <= 0)
			{
				this.playerInTileCount = 0;
				if (this.playerInTile)
				{
					this.playerInTile = false;
					this.PlayerExitedTile();
				}
			}
		}
		switch (this.currentState)
		{
		// Waits 500 before looking up the link, giving the level's other objects time to be
		// placed.
		case STATE_INIT:
			if (this.currentStateTime > 500.0f)
			{
				this.unlockObj = (UnlockBaseObj)MidGame.CurrentLevel().FindObjByIdLevel(this.unlockObjLink);
				if (this.unlockObj != null)
				{
					this.TransferUnlockInfo(this.unlockObj);
					// When the linked object needs neither pearls nor a souvenir and reports
					// classType 69, it is read as an UnlockTubeDoor and its starter door's
					// requirements are used.
					if (this.pearlsRequired < 0 && this.souvenirRequired < 0 && this.unlockObj.classType == 69)
					{
						UnlockTubeDoor ut = (UnlockTubeDoor)this.unlockObj;
						if (ut != null && ut.starterDoor != null)
						{
							this.TransferUnlockInfo(ut.starterDoor);
						}
					}
					this.UpdatePearlsRequired();
				}
				SetState(STATES_WAIT);
			}
			break;
		// Each time the 1000 sleep timer fires, one effect chunk rises from the guard and grows
		// from 0.5 to 1.5 scale over 2500.
		case STATES_SLEEPING:
			this.sleepTimer.update(timeMod);
			if (this.sleepTimer.isReady())
			{
				this.sleepTimer.reset();
				PigGameObj.scrapVec1.set(1.0f, 0.0f);
				FxInfoPack.staticPack.Clear();
				FxInfoPack.staticPack.startPos.set(this.pos);
				FxInfoPack.staticPack.speedAdd = 0.01f;
				FxInfoPack.staticPack.speedMin = 0.03f;
				FxInfoPack.staticPack.velLaunchAngle = 270.0f;
				FxInfoPack.staticPack.launchAngleRange = 20.0f;
				FxInfoPack.staticPack.newIdleAnimIndex = 5;
				FxInfoPack.staticPack.newLoopingAnim = true;
				FxInfoPack.staticPack.startScale = 0.5f;
				FxInfoPack.staticPack.endScale = 1.5f;
				FxInfoPack.staticPack.lifetime = 2500.0f;
				FxChunksGeneral.LaunchGroupSpread(1);
			}
			break;
		case STATES_WAKE_UP:
			// Lift ramps linearly over wakeUpTime. At 250 of 1000, bobYMod is 0.25 and the shadow
			// offset is 2.5.
			float timeModBack = this.currentStateTime / CakeGuardStanding.wakeUpTime;
			this.bobYMod = timeModBack;
			this.mapShadowYOfsUse = timeModBack * CakeGuardStanding.mapShadowYOfs;
			if (this.currentStateTime >= CakeGuardStanding.wakeUpTime)
			{
				SetState(STATES_WAIT);
				this.bobYMod = 1.0f;
			}
			break;
		case STATES_WAIT:
			if (this.playerInTile)
			{
				SetState(STATES_CONFRONT_START);
			}
			break;
		case STATES_CONFRONT_START:
			if (this.currentStateTime > 100.0f && !this.playerInTile)
			{
				SetState(STATES_WAIT);
			}
			break;
		case STATES_CONFRONT_CONTROLS_WAIT:
			// The presence check runs after the boost check, so leaving the tile wins if both
			// happen in the same frame.
			if (MidGame.staticMidGame.mapPlayerNew.boostButtonReleased)
			{
				SetState(STATES_CONFRONT);
			}
			if (!this.playerInTile)
			{
				SetState(STATES_WAIT);
			}
			break;
		case STATES_CONFRONT:
			break;
		case STATES_CONFRONT_FINISHED:
			// Returns to wait after 1000 or as soon as the player leaves, which lets a new
			// confront start.
			if (!this.playerInTile || this.currentStateTime > 1000.0f)
			{
				SetState(STATES_WAIT);
			}
			break;
		}
	}
	/// <summary>
	/// The animation is advanced here rather than in Update, so it runs once per drawn frame.
	/// </summary>
	public override void Draw()
	{
		if (this.currentAnim != null)
		{
			this.currentAnim.Update(MidGame.staticMidGame.frameTime);
		}
		this.currentAnim.ClampFrameNum();
		// First pass draws the shadow at the ground position with shadow alpha; the second draws
		// the guard raised by the bob and shadow offset.
		this.currentAnim.Draw(this.pos, this.angle, this.origin, this.scale, 0.0f, 0.0f, 0.0f, PigGameObj.shadowAlpha, 0);
		PigGameObj.scrapDrawVec1.set(this.pos);
		PigGameObj.scrapDrawVec1.y -= this.bobY * this.bobYMod;
		PigGameObj.scrapDrawVec1.y -= this.mapShadowYOfsUse;
		this.currentAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, this.scale, this.color, 0);
		// The shared button is switched off when the guard that last switched it on draws. Only a
		// guard that has been in confront-start for more than 500 ms switches it back on, so it
		// shows for at most that guard.
		if (CakeGuardStanding.laOwner == this)
		{
			CakeGuardStanding.la.active = false;
		}
		if (PlayerStartedConfront() && this.currentStateTime > 500.0f)
		{
			// Requirement icon is drawn only when pearls or a souvenir are needed.
			if (this.pearlsRequired > 0 || this.souvenirRequired > -1)
			{
				this.guardPearl.DrawExtra();
			}
			CakeGuardStanding.la.active = true;
			CakeGuardStanding.laOwner = this;
			// Registers this guard so the level calls DrawMenuSpecial after the map, where the
			// button and prompt are drawn.
			MidGame.CurrentLevel().GetNewMenuSpecialDrawObj(this);
		}
	}
	public override void DrawMenuSpecial()
	{
		if (CakeGuardStanding.la.active)
		{
			CakeGuardStanding.la.Draw();
			MapTouchObj.DrawTalkPrompt(this.pos);
		}
	}
	public const int ANIMS_IDLE = 0;
	public const int ANIMS_SLEEPING = 1;
	public const int ANIMS_AWAKE = 2;
	public const int ANIMS_MAX = 3;
	public const int STATE_INIT = -1;
	public const int STATES_SLEEPING = 0;
	public const int STATES_WAKE_UP = 1;
	public const int STATES_WAIT = 2;
	public const int STATES_CONFRONT_START = 3;
	public const int STATES_CONFRONT_CONTROLS_WAIT = 4;
	public const int STATES_CONFRONT = 5;
	public const int STATES_CONFRONT_FINISHED = 6;
	/// <summary>
	/// -1 means no unlock object is linked.
	/// </summary>
	private int unlockObjLink = -1;
	private UnlockBaseObj unlockObj;
	private int playerInTileCount;
	private int talkingIndex;
	private int talkingGroup;
	private int pearlsRequired;
	private DelayTimer clearedThroatTimer = new DelayTimer(10000.0f);
	/// <summary>
	/// -1 means no souvenir is required; 0 or more is the index of a boss souvenir.
	/// </summary>
	private int souvenirRequired = -1;
	private float travelTime;
	private Vec2 drawOfsGuard = new Vec2(-100.0f, -30.0f);
	private Vec2 vel = new Vec2(0.0f);
	private DelayTimer sleepTimer = new DelayTimer(1000.0f);
	private float bobY;
	private float bobTime;
	private float bobYMod;
	private float mapShadowYOfsUse;
	private MapGuardPearl guardPearl;
	public const int objMax = 100;
	private static CakeGuardStanding[] objList;
	private static CakeGuardStanding[] objListGame;
	private static CakeGuardStanding[] objListEditor;
	private static SpriteSheet spriteSheet = null;
	private static SpriteAnimShared[] spriteAnimShared = null;
	private static int PLAY_BUTTON = 1;
	private static CakeGuardStanding laOwner;
	private static float confrontMoveSpeed = 0.3f;
	private static float returnMoveSpeed = 0.1f;
	private static float bobTimeMod = 0.003f;
	private static float mapShadowYOfs = 10.0f;
	private static float wakeUpTime = 1000.0f;
	private static float confrontWaitTime = 200.0f;
	/// <summary>
	/// Offset of the pearl icon from the guard's position.
	/// </summary>
	private static Vec2 pearlOfs = new Vec2(90.0f, -105.0f);
	/// <summary>
	/// Hit half-sizes while the player is outside (enter) and inside (exit) the guard's tile.
	/// </summary>
	private static int collSizeEnter = 150;
	private static int collSizeExit = 300;
	private static float defaultScale = 1.5f;
	public float playSpeed = 1.0f / 24.0f;
	/// <summary>
	/// The new modifier hides the base class's button with this class's single static one.
	/// </summary>
	public static new PigGameButton la;
	/// <summary>
	/// Gives the base class the static button shared by every guard.
	/// </summary>
	protected override PigGameButton TalkButton()
	{
		return CakeGuardStanding.la;
	}
}
