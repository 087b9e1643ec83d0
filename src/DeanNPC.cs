/*
 * Runs a talking map character drawn as a body with a bobbing head, kept in two pools of twelve
 * (game and editor) whose slots are reused by marking them deleted. StaticLoad must run before
 * either LaunchObj, since it builds the shared animation set and both pools. LaunchObj claims the
 * first deleted slot the level accepts, and Launch resets that slot into wait. Contact widens the
 * hit box and sets a countdown that Update spends each pass. While the player stays, the state
 * goes from wait to confront start, to controls wait on the action button, to confront once boost
 * is released, then back to wait.
 */
using System;
using UnityEngine;

public sealed class DeanNPC : MapTouchObj
{
	public const int ANIMS_IDLE_BOTTOM = 0;
	public const int ANIMS_IDLE_TOP = 1;
	public const int ANIMS_MAX = 2;

	/// <summary>
	/// Shared by every instance; built once in StaticLoad and read by Launch to create the body and
	/// head animations.
	/// </summary>
	private static SpriteAnimationSet spriteAnimSet;

	/// <summary>
	/// State values for currentState; SetState is the only place in this class that writes them,
	/// and Update advances them.
	/// </summary>
	public const int STATES_SLEEPING = 0;
	public const int STATES_WAKE_UP = 1;
	public const int STATES_WAIT = 2;
	public const int STATES_CONFRONT_START = 3;
	public const int STATES_CONFRONT_CONTROLS_WAIT = 4;
	public const int STATES_CONFRONT = 5;
	public const int STATES_CONFRONT_FINISHED = 6;

	public const int objMax = 12;

	/// <summary>
	/// Points at whichever pool was selected last: LaunchObj(scanner) leaves it on the game pool,
	/// LaunchObj(Vec2...) on the pool matching editorActive, and StaticLoad leaves it on the editor
	/// pool.
	/// </summary>
	public static DeanNPC[] objList;

	private static DeanNPC[] objListGame;

	private static DeanNPC[] objListEditor;

	/// <summary>
	/// Offset from pos to where Draw places the head before the bob is applied.
	/// </summary>
	private static Vec2 topOfs = new Vec2(-18f, -50f);
	
	private static int PLAY_BUTTON = 1;

	/// <summary>
	/// Runs for 10000 units of step. SetState restarts it on entering confront start only if it has
	/// already run out, and Launch readies it so the first confront restarts it.
	/// </summary>
	private DelayTimer clearedThroatTimer = new DelayTimer(10000f);

	/// <summary>
	/// While sleeping, fires every 1000 units of step to launch one rising effect chunk from pos.
	/// </summary>
	private DelayTimer sleepTimer = new DelayTimer(1000f);
	
	public float playSpeed = 0.041666668f;

	private static float confrontMoveSpeed = 0.3f;

	private static float returnMoveSpeed = 0.1f;

	/// <summary>
	/// Radians per unit of bobTime: 2/800 = 0.0025, so one bob cycle takes about 2π/0.0025 ≈ 2513
	/// units.
	/// </summary>
	private static float bobTimeMod = (float)(2.0 / 800.0);

	private static float mapShadowYOfs = 10f;

	/// <summary>
	/// Count of Update passes for which the player still counts as present; contact sets it to 2
	/// and the movie path to 10, and reaching 0 triggers PlayerExitedTile.
	/// </summary>
	private int playerInTileCount;

	private static float wakeUpTime = 1000f;

	private static float confrontWaitTime = 200f;

	/// <summary>
	/// The hit box half size switches between these two: entering sets 300 and leaving sets 150.
	/// Once inside, the player must move farther away to count as gone than they had to come to
	/// count as arrived.
	/// </summary>
	private static int collSizeEnter = 150;

	private static int collSizeExit = 300;

	private static float defaultScale = 1.5f;

	/// <summary>
	/// Stays -1 until Launch or level data sets it.
	/// </summary>
	private int talkingIndex = -1;

	private int talkingGroup;

	private SpriteAnimation headAnim;

	/// <summary>
	/// Update multiplies the x part by scale.x so the button moves to the other side when the
	/// sprite is mirrored, e.g. -130 * 1.5 = -195, or +195 when facing left.
	/// </summary>
	private Vec2 playButtonDrawOfs = new Vec2(-130, -30);

	private Vec2 vel = new Vec2(0f);

	private float travelTime = 0f;

	private float bobTime = 0f;

	private float bobY = 2f;

	private float bobYMod = 3f;

	private float mapShadowYOfsUse;

	/// <summary>
	/// Fixed cell size and collision settings for this object type; LoadContent later overwrites
	/// the hit sizes.
	/// </summary>
	public DeanNPC()
	{
		cellWidth = 96;
		cellHeight = 128;
		hitWidthHalf = 150f;
		hitHeightHalf = 150f;
		worldType = 1;
		animUpMax = 2;
		collFlags = 10;
	}

	/// <summary>
	/// Every state change restarts currentStateTime, which the timed checks in Update and Draw
	/// measure from, and replays animation 0.
	/// </summary>
	public override void SetState(int newState)
	{
		currentStateTime = 0f;
		currentState = newState;
		PlayAnim(0, playSpeed);
		switch (currentState)
		{
		case STATES_CONFRONT_START:
			if (clearedThroatTimer.isReady())
			{
				clearedThroatTimer.reset();
			}
			break;
		}
	}

	public void WakeUp()
	{
		if (currentState == STATES_SLEEPING)
		{
			SetState(STATES_WAKE_UP);
		}
	}

	/// <summary>
	/// Can be called repeatedly: the animation set and pools are built only once, but every slot in
	/// both pools is marked deleted on each call, which frees all live instances.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 2, 96, 128);
			int cellSize = 32;
			int baseHitWidthHalf = cellSize * 2;
			int baseHitHeightHalf = (int)((float)cellSize * 1.5f);
			// With 32-pixel cells this point is (544, 976) and the hit half sizes are 64 by 48;
			// the head animation below uses (480, 896) with 96 by 80.
			spriteAnimSet.InitAnimData(0, true, new Point(17 * cellSize, 30 * cellSize + cellSize / 2), 1, baseHitWidthHalf, baseHitHeightHalf);
			baseHitWidthHalf = cellSize * 3;
			baseHitHeightHalf = (int)((float)cellSize * 2.5f);
			spriteAnimSet.InitAnimData(1, true, new Point(15 * cellSize, 28 * cellSize), 1, baseHitWidthHalf, baseHitHeightHalf);
		}
		if (objListGame == null)
		{
			objListGame = new DeanNPC[12];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new DeanNPC();
				objListGame[i].LoadContent();
			}
			objListEditor = new DeanNPC[12];
			for (int j = 0; j < objListEditor.Length; j++)
			{
				objListEditor[j] = new DeanNPC();
				objListEditor[j].LoadContent();
			}
		}
		objList = objListGame;
		for (int k = 0; k < objList.Length; k++)
		{
			objList[k].SetDeleted();
		}
		objList = objListEditor;
		for (int l = 0; l < objList.Length; l++)
		{
			objList[l].SetDeleted();
		}
	}

	/// <summary>
	/// Hit half sizes are scaled by scale.x, so the 150 default becomes 225 at the 1.5 default
	/// scale. The talk button is created once per instance and reused across relaunches.
	/// </summary>
	public override void LoadContent()
	{
		pos.x = 800f;
		pos.y = 800f;
		scale.set(defaultScale);
		origin.set(0.5f);
		hitWidthHalf = 150f;
		hitHeightHalf = 150f;
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
		if (la == null)
		{
			la = new PigGameButton(null, "button_talk", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(PLAY_BUTTON, 0), 0);
			la.DoActive();
			la.DrawOffset(CalnoLioBase.GameWidth * 0.5f + playButtonDrawOfs.x, CalnoLioBase.GameHeight * 0.5f + playButtonDrawOfs.y);
			la.SetPadding(1, 1);
		}
	}

	/// <summary>
	/// Rebuilds the body animation with two sprites (drawn as shadow and body) and the head
	/// animation with one. It puts the NPC straight into wait rather than sleeping and clears the
	/// per-visit flags.
	/// </summary>
	public void Launch(Vec2 spawnPos, int newTalkingIndex, float aimDir)
	{
		Spawn();
		pos.set(spawnPos);
		currentAnimation = spriteAnimSet.NewAnimation(0, animTimePerFrame, playSpeed);
		currentAnimation.CreateSprites(2);
		currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
		currentAnimation.SetupSprite(1, false, origin, 0, pos, angle, scale, color);
		headAnim = spriteAnimSet.NewAnimation(1, animTimePerFrame, playSpeed);
		headAnim.CreateSprites(1);
		headAnim.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
		SetState(STATES_WAIT);
		clearedThroatTimer.readyUp();
		talkingIndex = newTalkingIndex;
		playerTouched = false;
		fadeLevelActive = MapTouchObj.fadeLevel;
		fadeInTime = 0f;
		exchangeCount = 0;
		// A random phase from 0 to 2000 keeps several NPCs from bobbing in step.
		bobTime = (float)CalnoLioBase.Rand.NextDouble() * 2000f;
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		// A negative aim direction mirrors the sprite through a negative x scale.
		if (aimDir < 0f)
		{
			scale.x = 0f - defaultScale;
		}
		else
		{
			scale.x = defaultScale;
		}
	}

	/// <summary>
	/// Level-file path: always uses the game pool and reads this object's data into the chosen
	/// slot. It then launches the slot from the loaded position, talk index and angle, with the
	/// angle serving as the facing direction. Returns null if no slot is free or the level refuses
	/// one.
	/// </summary>
	public static DeanNPC LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0)
			{
				objList[i].LoadLevelData(scanner, verbose);
				objList[i].Launch(objList[i].pos, objList[i].talkingIndex, objList[i].angle);
				return objList[i];
			}
		}
		return null;
	}

	public static DeanNPC LaunchObj(Vec2 spawnPos, int newTalkingIndex, float aimDir)
	{
		if (PigGameBase.editorActive)
		{
			objList = objListEditor;
		}
		else
		{
			objList = objListGame;
		}
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(objList[i]) >= 0)
			{
				objList[i].Launch(spawnPos, newTalkingIndex, aimDir);
				return objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Called on each contact. Resetting the countdown to 2 keeps the player counted as present
	/// only while contact repeats within two Update passes. If the NPC is already in confront and
	/// the player can start talking, the talk menu opens with talkingIndex as its group and item 0.
	/// </summary>
	public override bool PlayerEnteredTile()
	{
		playerInTileCount = 2;
		playerInTile = true;
		WakeUp();
		hitWidthHalf = collSizeExit;
		hitHeightHalf = collSizeExit;
		UpdateCollExtents();
		if (PlayerConfronted() && MidGame.CurrentPlayer().StartTalking())
		{
			int group = talkingIndex;
			int menuItem = 0;
			MidGame.mapHudObj.ActivateTalkMenu(MapHudObj.deanTalkMenuStart, group, menuItem);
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
		// Only ends a confront while the player is still present.
		if (currentState == STATES_CONFRONT && playerInTile)
		{
			SetState(STATES_CONFRONT_FINISHED);
		}
	}

	public bool PlayerStartedConfront()
	{
		return currentState == STATES_CONFRONT_START;
	}

	public bool PlayerConfronted()
	{
		return currentState == STATES_CONFRONT;
	}

	/// <summary>
	/// True in wait or confront finished, the two states from which a new confront may begin.
	/// </summary>
	public bool PlayerCanConfront()
	{
		if (currentState != STATES_WAIT)
		{
			return currentState == STATES_CONFRONT_FINISHED;
		}
		return true;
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

	public override bool PlayerBumped(Player player)
	{
		if (player.CanTalkInteract())
		{
			PlayerEnteredTile();
		}
		return true;
	}

	/// <summary>
	/// Consumes the action press only while the talk button is active and focused in confront
	/// start; Draw sets active only after 500 units in that state.
	/// </summary>
	public override bool PlayerActionButtonPressed(Player player)
	{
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
		// State timing, bob and the throat timer all advance by this same scaled step.
		float step = frameTime.GetStep() * lm;
		currentStateTime += step;
		headAnim.Update(frameTime);
		bobTime += step;
		bobY = Mathf.Sin(bobTimeMod * bobTime);
		clearedThroatTimer.update(step);
		// Presence handling and the button update run only when no menu is open, so the countdown
		// holds while one is.
		if (MidGame.staticMidGame.getCurrentMenu() == null && playerInTileCount > 0)
		{
			la.DrawOffset(pos.x + scale.x * playButtonDrawOfs.x, pos.y + playButtonDrawOfs.y);
			la.Update(frameTime);
			CheckButtonFocus();
			Player player = MidGame.CurrentPlayer();
			// Losing line of sight zeroes the count, so the decrement below ends the visit on this
			// same pass. With sight, each pass spends one unit, e.g. 2 after contact, then 1, then
			// 0 and exit unless contact renews it.
			if (!testLOS(pos, player.pos))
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
				if (playerInTile)
				{
					playerInTile = false;
					PlayerExitedTile();
				}
			}
		}
		switch (currentState)
		{
		case STATES_SLEEPING:
			sleepTimer.update(step);
			if (sleepTimer.isReady())
			{
				sleepTimer.reset();
				scrapVec1.set(1f, 0f);
				FxInfoPack.staticPack.Clear();
				FxInfoPack.staticPack.startPos.set(pos);
				FxInfoPack.staticPack.speedAdd = 0.01f;
				FxInfoPack.staticPack.speedMin = 0.03f;
				FxInfoPack.staticPack.velLaunchAngle = 270f;
				FxInfoPack.staticPack.launchAngleRange = 20f;
				FxInfoPack.staticPack.newIdleAnimIndex = 5;
				FxInfoPack.staticPack.newLoopingAnim = true;
				FxInfoPack.staticPack.startScale = 0.5f;
				FxInfoPack.staticPack.endScale = 1.5f;
				FxInfoPack.staticPack.lifetime = 2500f;
				FxChunksGeneral.LaunchGroupSpread(1);
			}
			break;
		case STATES_WAKE_UP:
			if (currentStateTime >= wakeUpTime)
			{
				SetState(STATES_WAIT);
			}
			break;
		case STATES_WAIT:
			if (playerInTile)
			{
				SetState(STATES_CONFRONT_START);
			}
			break;
		case STATES_CONFRONT_START:
			// A departure within the first 100 units of confront start is ignored.
			if (currentStateTime > 100f && !playerInTile)
			{
				SetState(STATES_WAIT);
			}
			break;
		case STATES_CONFRONT_CONTROLS_WAIT:
			// A release of the boost button moves on to confront, but a departure in the same pass
			// overrides it, since the second SetState wins.
			if (MidGame.staticMidGame.mapPlayerNew.boostButtonReleased)
			{
				SetState(STATES_CONFRONT);
			}
			if (!playerInTile)
			{
				SetState(STATES_WAIT);
			}
			break;
		case STATES_CONFRONT:
			break;
		case STATES_CONFRONT_FINISHED:
			// Finished returns to wait when the player leaves or after 1000 units.
			if (!playerInTile || currentStateTime > 1000f)
			{
				SetState(STATES_WAIT);
			}
			break;
		}
	}

	/// <summary>
	/// Body sprite 1 is drawn first with zero colour and shadowAlpha as the shadow, then the body,
	/// then the head shifted by up to bobYMod (3) units. The button's active flag is recomputed
	/// each draw and set only after 500 units in confront start, when the NPC also registers so
	/// that DrawMenuSpecial draws the button.
	/// </summary>
	public override void Draw()
	{
		currentAnimation.Draw(1, pos, angle, origin, scale, 0f, 0f, 0f, shadowAlpha);
		currentAnimation.Draw(0, pos, angle, origin, scale, color);
		scrapDrawVec1.set(pos);
		scrapDrawVec1.add(topOfs);
		scrapDrawVec1.y -= bobY * bobYMod;
		headAnim.Draw(0, scrapDrawVec1, angle, origin, scale, color);
		la.active = false;
		if (PlayerStartedConfront() && currentStateTime > 500f)
		{
			la.active = true;
			MidGame.CurrentLevel().GetNewMenuSpecialDrawObj(this);
		}
	}

	public override void DrawShadow()
	{
	}

	public override void DrawMenuSpecial()
	{
		if (la.active)
		{
			la.Draw();
		}
	}

	/// <summary>
	/// Forces a confront without player contact: marks the player present, widens the hit box and
	/// passes through confront start so its throat timer step runs. It then sits in confront with a
	/// ten-pass presence countdown and opens the talk menu with talkingGroup and talkingIndex.
	/// </summary>
	public bool StartMidLevelMovie()
	{
		playerInTileCount = 2;
		playerInTile = true;
		WakeUp();
		hitWidthHalf = collSizeExit;
		hitHeightHalf = collSizeExit;
		UpdateCollExtents();
		SetState(STATES_CONFRONT_START);
		SetState(STATES_CONFRONT);
		playerInTileCount = 10;
		MidGame.CurrentPlayer().lastTouchObj = this;
		MidGame.mapHudObj.ActivateTalkMenu(MapHudObj.deanTalkMenuStart, talkingGroup, talkingIndex);
		return true;
	}

	private static string[] editorNames = new string[2] { "Talk Group", "Talk Index" };
	
	public const int EDITOR_TALK_GROUP = 8;
	public const int EDITOR_TALK_INDEX = 9;
	
	/// <summary>
	/// Writes talk group then talk index after the base data; LoadLevelData must read them in this
	/// order.
	/// </summary>
	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int nameIndex = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);
		saveStr = SaveVerbose(saveStr, editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, talkingGroup);
		nameIndex++;
		saveStr = SaveVerbose(saveStr, editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, talkingIndex);
		nameIndex++;
		return saveStr;
	}

	public override void LoadLevelData(System.IO.StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		LoadVerbose(scanner, verbose);
		talkingGroup = LoadInt(scanner);
		// Files older than version 25 hold only the talk group, so talkingIndex keeps its current
		// value.
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 25)
		{
			LoadVerbose(scanner, verbose);
			talkingIndex = LoadInt(scanner);
		}
	}

	/// <summary>
	/// Fills the next two info-box slots from infoIndex onward, advancing it by two.
	/// </summary>
	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int nameIndex = 0;
		infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[nameIndex], infoIndex);
		nameIndex++;
		infoIndex++;
		infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[nameIndex], infoIndex);
		nameIndex++;
		infoIndex++;
		return infoButtons;
	}

	/// <summary>
	/// Reads slots 8 and 9, the EDITOR_TALK_GROUP and EDITOR_TALK_INDEX positions, so the populate
	/// step must have put the two fields there.
	/// </summary>
	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		UpdateEditorBox((EditorButtonInput)infoButtons[8], talkingGroup);
		UpdateEditorBox((EditorButtonInput)infoButtons[9], talkingIndex);
	}

	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		switch (functionNumber)
		{
		case 8:
			talkingGroup = inputButton.GetInt();
			break;
		case 9:
			talkingIndex = inputButton.GetInt();
			break;
		}
	}

	/// <summary>
	/// Assumes src is a DeanNPC; the cast throws otherwise.
	/// </summary>
	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		DeanNPC deanNPC = (DeanNPC)src;
		talkingGroup = deanNPC.talkingGroup;
		talkingIndex = deanNPC.talkingIndex;
	}
}
