/*
 * Opens a door object whose unlock requirement is met: the requirement can be pearl or ball
 * counts, a boss souvenir, a gold check on worlds, or a saved activation. It then steps through a
 * state machine that can pan the camera and flies the door in from a far jet point with two thrust
 * objects. At its resting spot it triggers the neighbouring wall and floor tiles, deletes decor
 * and wall objects, and hides level shadows. FinalLevelPrep can chain doors, so a contact door
 * opens through SetAsContactDoor when this one reaches STATE_OPENING. UnlockMoverGroup.moverInUse
 * holds a door in STATE_CLOSED_WAIT while another door owns it. StaticLoad must run before
 * LaunchObj, which takes instances from fixed game and editor pools.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Video;

public sealed class UnlockTubeDoor : UnlockBaseObj
{
	/// <summary>
	/// Passed as the start index to every HideLevelShadows call; no code in this class ever changes
	/// it from 0.
	/// </summary>
	private static int shadowListCurr = 0;

	public LevelObj connectLevelObj;

	/// <summary>
	/// The ANIMS_* values index both anims and spriteAnimShared, and ANIMS_MAX (6) is the size of
	/// each array.
	/// </summary>
	private int lastLevelNodeIndex;

	private LevelObj lastActiveLevel;

	private const int ANIMS_GO_RIGHT = 0;

	private const int ANIMS_GO_LEFT = 1;

	private const int ANIMS_GO_DOWN = 2;

	private const int ANIMS_GO_UP = 3;

	private const int ANIMS_OPEN_LEFTRIGHT = 4;

	private const int ANIMS_OPEN_UPDOWN = 5;

	private const int ANIMS_MAX = 6;

	private UnlockDoorThrust thrust1;

	private UnlockDoorThrust thrust2;

	/// <summary>
	/// The placed direction of the door. angle itself is kept at 0 so the sprite draws unrotated,
	/// and this value drives the jet start point, the thrust positions and the arch choice.
	/// </summary>
	private float thrustAngle;

	private static SpriteSheet spriteSheet = null;

	/// <summary>
	/// Shared by every instance and allocated once, by the first constructor that runs.
	/// </summary>
	private static SpriteAnimShared[] spriteAnimShared = null;

	private static int nextAnimFrame = 0;

	/// <summary>
	/// Allocated once by StaticLoad with 20 entries and handed to HideLevelShadows when walls are
	/// removed.
	/// </summary>
	public static PigGameObj[] shadowList = null;

	/// <summary>
	/// STATE_INIT is 100 so that it cannot clash with the ordered run 0–6, which Update walks one
	/// way from closed to open.
	/// </summary>
	public const int STATE_INIT = 100;

	public const int STATE_CLOSED = 0;

	public const int STATE_CLOSED_WAIT = 1;

	public const int STATE_CLOSED_CAMERA_START = 2;

	public const int STATE_OPENING = 3;

	public const int STATE_OPENING_CAMERA_FOLLOW = 4;

	public const int STATE_OPENING_CAMERA_WAIT = 5;

	public const int STATE_OPEN = 6;

	/// <summary>
	/// Distance of the jet start point from the door along thrustAngle. Launch rotates (1024, 0) by
	/// the angle and adds the spawn position.
	/// </summary>
	private static float startJetDist = 1024f;

	/// <summary>
	/// Draw offset for the seated door, set by PickArchAnim from artOfsX. It is applied only while
	/// no thrusts exist.
	/// </summary>
	private Vec2 artOfs = new Vec2(0f);

	private float artOfsX = -32f;

	public float playSpeed = 0.25f;

	private DelayTimer startupTimer = new DelayTimer(1000f);

	/// <summary>
	/// These times are in the same units as the step Update adds to currentStateTime.
	/// closedInitialWaitTime delays a camera intro only in a menu level, and the other times drive
	/// the lerps and hold periods from STATE_CLOSED_CAMERA_START through STATE_OPENING_CAMERA_WAIT.
	/// </summary>
	private float closedInitialWaitTime = 2000f;

	private float cameraStartPauseTime = 1500f;

	private float cameraFollowToEndTime = 2500f;

	private float cameraFollowToEndTimeShort = 1000f;

	private float cameraEndPauseTime = 1500f;

	private Vec2 origPos = new Vec2();

	private Vec2 startJetPos = new Vec2();

	private Vec2 cameraStartPos = new Vec2();

	private Vec2 cameraPos = new Vec2();

	/// <summary>
	/// StartOpening uses this for the shadow points because scrapVec1 must keep the wall probe
	/// position while those offsets are computed.
	/// </summary>
	private Vec2 scrapVecLocal1 = new Vec2();

	/// <summary>
	/// Worlds that an unlock type of 3 requires. In Update, each one needs its pearl count above
	/// pearlWorldCounts and must pass AllLevelsGoldCheck.
	/// </summary>
	private int[] allGoldPearlWorldCheck = new int[5] { 1, 4, 5, 7, 8 };

	private PigGameObj triggerCheckObj;

	/// <summary>
	/// contactPointObj is resolved from contactPointObjLink. contactDoor is set only when that
	/// object is another live door, and starterDoor is the back link, so a door that has a starter
	/// never unlocks itself in STATE_CLOSED.
	/// </summary>
	private PigGameObj contactPointObj;

	public UnlockTubeDoor contactDoor;

	public UnlockTubeDoor starterDoor;

	public const int objMax = 50;

	/// <summary>
	/// Points at either objListGame or objListEditor. LaunchObj picks one per call, and StaticLoad
	/// leaves it on the editor pool.
	/// </summary>
	public static UnlockTubeDoor[] objList;

	private static UnlockTubeDoor[] objListGame;

	private static UnlockTubeDoor[] objListEditor;

	private bool requiresLeave;

	public bool fakeUnlock;

	/// <summary>
	/// The order of these labels must match SaveEditorData, LoadLevelData and InfoBoxPopulateExtra.
	/// The EDITOR_* constants 8–15 are the info box slots and the edit function numbers for the
	/// same eight fields, in the same order.
	/// </summary>
	private static string[] editorNames = new string[8] { "Unlock Type", "Hidden on Start", "Pearls,Balls Needed", "World Pearls Needed", "Connect Door Obj", "Camera Intro", "Ship Type", "Boss Icon Needed" };

	private static string editorNamePearls = "Level Pearls Needed";

	private bool hiddenOnStart = true;

	public const int EDITOR_UNLOCK_TYPE = 8;

	public const int EDITOR_HIDDEN_ON_START = 9;

	public const int EDITOR_LEVEL_PEARLS = 10;

	public const int EDITOR_WORLD_PEARLS = 11;

	public const int EDITOR_CONTACT_POINT_OBJ = 12;

	public const int EDITOR_CAMERA_INTRO = 13;

	public const int EDITOR_SHIP_TYPE = 14;

	public const int EDITOR_BOSS_ICON = 15;

	private static string editorNameBalls = "Level Balls Needed";

	/// <summary>
	/// -1 means no linked object. EditorDraw shows the requirement label only when a link is set.
	/// </summary>
	private int contactPointObjLink = -1;

	private int unlockType;

	private bool cameraIntro = true;

	private int shipType;

	public UnlockTubeDoor()
	{
		// The constructor's cell size and hit box are overwritten by LoadContent, which StaticLoad
		// calls on every pooled instance.
		anims = new SpriteAnim[6];
		if (spriteAnimShared == null)
		{
			spriteAnimShared = new SpriteAnimShared[6];
		}
		cellWidth = 64;
		cellHeight = 192;
		hitWidthHalf = cellWidth / 2;
		hitHeightHalf = cellHeight / 2;
		worldType = 6;
		editorCanRotate = true;
		layerType = LAYER_TYPE.GROUND_NEAR;
	}

	public override void SetState(int newState)
	{
		// Each change resets currentStateTime, so every timed state in Update measures from its
		// own entry.
		currentState = newState;
		currentStateTime = 0f;
		switch (currentState)
		{
		case STATE_CLOSED_WAIT:
			// Claims the shared mover slot. Any other door reaching STATE_CLOSED_WAIT then waits
			// in Update until this door releases the slot in STATE_OPEN, or until SetDeleted
			// clears it.
			UnlockMoverGroup.moverInUse = this;
			break;
		case STATE_CLOSED_CAMERA_START:
			SpawnThrusts();
			break;
		case STATE_OPENING:
		{
			// Saving here lets a later visit replay the opening as a fake unlock through
			// BeginUnlocking. Snapping to origPos removes any overshoot left by the fly-in lerp,
			// whose fraction is just over 1 on the frame it ends.
			MidGame.playerProgress.ActivatedObjectSave(GetID(), MidGame.CurrentLevel().levelFileName);
			pos.set(origPos);
			ClearThrusts();
			float openVolume = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
			// The volume falls off with camera distance but is floored at 0.4. A fake unlock
			// replayed from a save is silent.
			float minOpenVolume = 0.4f;
			if (openVolume < minOpenVolume)
			{
				openVolume = minOpenVolume;
			}
			if (!fakeUnlockBeforeLevel && !fakeUnlock)
			{
				PlaySound(MidGame.SPACE_DOOR_ATTACH_SOUND, openVolume);
			}
			break;
		}
		case STATE_OPEN:
			if (UnlockMoverGroup.moverInUse == this)
			{
				UnlockMoverGroup.moverInUse = null;
			}
			break;
		}
	}

	public static void StaticLoad()
	{
		// The sprite sheet and shadow list are created only on the first call. Pool members are
		// built after this, because LoadContent passes spriteSheet to every animation.
		if (spriteSheet == null)
		{
			if (shadowList == null)
			{
				shadowList = new PigGameObj[20];
			}
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		if (objListGame == null)
		{
			objListGame = new UnlockTubeDoor[50];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new UnlockTubeDoor();
				objListGame[i].LoadContent();
			}
			objListEditor = new UnlockTubeDoor[50];
			for (int j = 0; j < objListEditor.Length; j++)
			{
				objListEditor[j] = new UnlockTubeDoor();
				objListEditor[j].LoadContent();
			}
		}
		// Every call, including the first, marks all 100 pooled doors deleted so LaunchObj can
		// reuse them.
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
	/// Drops the thrusts and every door link so that a reused pool slot starts clean.
	/// </summary>
	public override void SetDeleted()
	{
		base.SetDeleted();
		ClearThrusts();
		triggerCheckObj = null;
		contactPointObj = null;
		contactDoor = null;
		starterDoor = null;
		UnlockMoverGroup.moverInUse = null;
	}

	private void ClearThrusts()
	{
		if (thrust1 != null)
		{
			thrust1.SetDeleted();
			thrust1 = null;
		}
		if (thrust2 != null)
		{
			thrust2.SetDeleted();
			thrust2 = null;
		}
	}

	public override void LoadContent()
	{
		// Left/right frames are 96x128 and up/down frames are 128x96. The hit box is taken from
		// the last size set, so it comes to 128 by 96 half-extents after the scale of 2.
		int cellSize = 32;
		int animIndex = ANIMS_GO_RIGHT;
		cellWidth = cellSize * 3;
		cellHeight = cellSize * 4;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: false, spriteSheet, cellWidth, cellHeight, 0, new Point(38 * cellSize, 18 * cellSize), 1, animTimePerFrame);
		animIndex = ANIMS_GO_LEFT;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: false, spriteSheet, cellWidth, cellHeight, 0, new Point(38 * cellSize, 18 * cellSize), 1, animTimePerFrame);
		animIndex = ANIMS_OPEN_LEFTRIGHT;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: false, spriteSheet, cellWidth, cellHeight, 0, new Point(38 * cellSize, 18 * cellSize), 6, animTimePerFrame);
		animIndex = ANIMS_GO_DOWN;
		cellWidth = cellSize * 4;
		cellHeight = cellSize * 3;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: false, spriteSheet, cellWidth, cellHeight, 0, new Point(38 * cellSize, 15 * cellSize), 1, animTimePerFrame);
		animIndex = ANIMS_GO_UP;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: false, spriteSheet, cellWidth, cellHeight, 0, new Point(38 * cellSize, 15 * cellSize), 1, animTimePerFrame);
		animIndex = ANIMS_OPEN_UPDOWN;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: false, spriteSheet, cellWidth, cellHeight, 0, new Point(38 * cellSize, 15 * cellSize), 6, animTimePerFrame);
		PlayAnim(0, playSpeed);
		pos.x = 800f;
		pos.y = 800f;
		scale.set(2f);
		origin.set(0.5f);
		hitWidthHalf = cellWidth / 2;
		hitHeightHalf = cellHeight / 2;
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

	public void Launch(Vec2 spawnPos, float newAngle)
	{
		// thrust1 and thrust2 are nulled directly instead of through ClearThrusts, so thrusts
		// still referenced by a reused slot are not deleted here.
		Spawn();
		thrust1 = null;
		thrust2 = null;
		fakeUnlock = false;
		SetState(STATE_INIT);
		RandomizeAnimFrame();
		pos.set(spawnPos);
		origPos.set(pos);
		// The loaded or passed angle becomes thrustAngle and angle is zeroed. At thrustAngle 0,
		// for example, startJetPos is 1024 units along +x from the spawn point before the rotation
		// is applied.
		thrustAngle = newAngle;
		angle = 0f;
		PickArchAnim();
		startJetPos.set(startJetDist, 0f);
		MathHelp.RotateVector(startJetPos, MathHelp.toRadians(thrustAngle));
		startJetPos.add(pos);
		// The collision rectangle is built at the spawn point, not at the jet start, so collision
		// stays at the seat while the door flies in.
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
	}

	private void PickArchAnim()
	{
		// Picks the frozen open-arch frame and seat offset by angle range. [0,80) gives anim 4
		// with an offset of (0,-32), [80,170) gives anim 5 with (32,0), [170,260) gives anim 4
		// with (0,32), and all other values give anim 5 with (-32,0). A negative angle such as -10
		// fails the first test and takes the second branch.
		if (thrustAngle >= 0f && thrustAngle < 80f)
		{
			PlayAnim(4, playSpeed);
			StopAnim();
			artOfs.set(0f, artOfsX);
		}
		else if (thrustAngle < 170f)
		{
			PlayAnim(5, playSpeed);
			StopAnim();
			artOfs.set(0f - artOfsX, 0f);
		}
		else if (thrustAngle < 260f)
		{
			PlayAnim(4, playSpeed);
			StopAnim();
			artOfs.set(0f, 0f - artOfsX);
		}
		else
		{
			PlayAnim(5, playSpeed);
			StopAnim();
			artOfs.set(artOfsX, 0f);
		}
	}

	private void SpawnThrusts()
	{
		if (!editorActive)
		{
			// The two thrusts sit 64 units ahead of the door and 64 units to either side, rotated
			// with thrustAngle. UpdateThrust repeats the same placement each frame.
			float thrustOffset = 64f;
			scrapVec1.set(thrustOffset, 0f - thrustOffset);
			MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(thrustAngle));
			scrapVec1.add(pos);
			thrust1 = UnlockDoorThrust.LaunchObj(scrapVec1);
			scrapVec1.set(thrustOffset, thrustOffset);
			MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(thrustAngle));
			scrapVec1.add(pos);
			thrust2 = UnlockDoorThrust.LaunchObj(scrapVec1);
		}
	}

	private void UpdateThrust(FrameTime frameTime)
	{
		// Only thrust1 is tested because SpawnThrusts and ClearThrusts always create and clear
		// both thrusts together.
		if (thrust1 != null)
		{
			float thrustOffset = 64f;
			scrapVec1.set(thrustOffset, 0f - thrustOffset);
			MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(thrustAngle));
			scrapVec1.add(pos);
			thrust1.pos.set(scrapVec1);
			thrust1.angle = thrustAngle;
			thrust1.Update(frameTime);
			scrapVec1.set(thrustOffset, thrustOffset);
			MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(thrustAngle));
			scrapVec1.add(pos);
			thrust2.pos.set(scrapVec1);
			thrust2.angle = thrustAngle;
			thrust2.Update(frameTime);
		}
	}

	public static UnlockTubeDoor LaunchObj(Vec2 spawnPos, float newAngle)
	{
		if (editorActive)
		{
			objList = objListEditor;
		}
		else
		{
			objList = objListGame;
		}
		for (int i = 0; i < objList.Length; i++)
		{
			// Takes the first free slot that the level also accepts through GetNewCeilingObj. It
			// returns null when all 50 slots are in use or the level refuses every one of them.
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewCeilingObj(objList[i]) >= 0)
			{
				objList[i].Launch(spawnPos, newAngle);
				return objList[i];
			}
		}
		return null;
	}

	public static UnlockTubeDoor LaunchObj(StringReader scanner, bool verbose)
	{
		// Level loading always fills the game pool. The position and angle read by LoadLevelData
		// are then passed back into Launch.
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewCeilingObj(objList[i]) >= 0)
			{
				objList[i].LoadLevelData(scanner, verbose);
				objList[i].Launch(objList[i].pos, objList[i].angle);
				return objList[i];
			}
		}
		return null;
	}

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	public override bool PlayerBumped(Player bumpPlayer)
	{
		return true;
	}

	public override void TriggerActivate()
	{
		// Only the first activation starts an unlock; base.TriggerActivate then handles the
		// triggered state.
		if (!triggered)
		{
			BeginUnlocking();
		}
		base.TriggerActivate();
	}

	public override bool FinishedUnlock()
	{
		return currentState == STATE_OPEN;
	}

	private void BeginUnlocking()
	{
		// Only a door that has not started can begin, so repeated calls from the STATE_CLOSED
		// polling do nothing once it has.
		if (currentState != STATE_INIT && currentState != STATE_CLOSED)
		{
			return;
		}
		// A fake unlock goes ahead only on a map where this door's activation was saved. It skips
		// the wait and camera states by going straight to STATE_OPENING with cameraIntro off, and
		// passes the same fake flag down the contact chain.
		if (fakeUnlockBeforeLevel || fakeUnlock)
		{
			if (MidGame.MapActive() && MidGame.playerProgress.ActivatedObjectCheckSaved(GetID(), MidGame.CurrentLevel().levelFileName))
			{
				fakeUnlock |= fakeUnlockBeforeLevel;
				SetState(STATE_OPENING);
				cameraIntro = false;
				if (contactDoor != null)
				{
					contactDoor.fakeUnlock = fakeUnlock;
					contactDoor.SetAsContactDoor();
				}
				else if (contactPointObj != null && !contactPointObj.Deleted())
				{
					contactPointObj.TriggerActivate();
				}
			}
			return;
		}
		Player player = MidGame.CurrentPlayer();
		// While the player warps in nothing is saved and the state does not change. STATE_CLOSED
		// polling calls this again on later frames, but a trigger-only start does not retry.
		if (!player.IsWarpingIn())
		{
			if (MidGame.MapActive())
			{
				MidGame.playerProgress.ActivatedObjectSave(GetID(), MidGame.CurrentLevel().levelFileName);
			}
			SetState(STATE_CLOSED_WAIT);
		}
	}

	private void StartOpening(bool deleteBlocksOnly)
	{
		// Plays the frozen arch animation. The two grids below are centred with integer division:
		// (4-1)/2 = 1 gives an offset of 64, covering -64 to +128 around pos, and (5-1)/2 = 2
		// gives an offset of 128, covering -128 to +128.
		PlayAnim();
		float cellSize = 64f;
		int gridCells = 4;
		scrapVec1.set(pos);
		scrapVec1.subtract((gridCells - 1) / 2 * cellSize, (gridCells - 1) / 2 * cellSize);
		float x = scrapVec1.x;
		for (int i = 0; i < gridCells; i++)
		{
			scrapVec1.x = x;
			for (int j = 0; j < gridCells; j++)
			{
				if (!deleteBlocksOnly)
				{
					WallUnlockTube.TriggerNeighborHere(scrapVec1, scrapVec1, 0, fakeUnlock);
					FloorTilesUnlockTube.TriggerNeighborHere(scrapVec1, scrapVec1, 0, fakeUnlock);
				}
				// Decor hit at each cell of the 4x4 grid is deleted even when deleteBlocksOnly is
				// true. Neighbour triggering happens only when it is false.
				PigGameObj pigGameObj = MidGame.CurrentLevel().LineHitDecor(scrapVec1, scrapVec1, 72, 69);
				if (pigGameObj != null && !pigGameObj.Deleted())
				{
					pigGameObj.SetDeleted();
				}
				scrapVec1.add(cellSize, 0f);
			}
			scrapVec1.add(0f, cellSize);
		}
		gridCells = 5;
		scrapVec1.set(pos);
		scrapVec1.subtract((gridCells - 1) / 2 * cellSize, (gridCells - 1) / 2 * cellSize);
		x = scrapVec1.x;
		for (int k = 0; k < gridCells; k++)
		{
			scrapVec1.x = x;
			for (int l = 0; l < gridCells; l++)
			{
				if (!deleteBlocksOnly)
				{
					WallUnlockTube.TriggerNeighborHere(scrapVec1, scrapVec1, 0, fakeUnlock);
					FloorTilesUnlockTube.TriggerNeighborHere(scrapVec1, scrapVec1, 0, fakeUnlock);
				}
				scrapVec1.add(cellSize, 0f);
			}
			scrapVec1.add(0f, cellSize);
		}
		scrapVec1.set(pos);
		// Probes for a wall object at the door centre. If one is found, shadows are hidden at
		// three points offset by 64 (right, right-down and down, with an extra 64 down when
		// drawFloorUnderWalls is set), the wall is deleted and a flash is spawned at its position.
		PigGameObj wallObj = MidGame.CurrentLevel().LineHitWallObjs4(scrapVec1, scrapVec1, 1, 68);
		if (wallObj != null && !wallObj.Deleted())
		{
			LevelObj levelObj = MidGame.CurrentLevel();
			float shadowCellSize = 64f;
			scrapVecLocal1.set(scrapVec1);
			scrapVecLocal1.x += shadowCellSize;
			levelObj.HideLevelShadows(scrapVecLocal1, shadowList, shadowListCurr);
			scrapVecLocal1.y += shadowCellSize;
			if (levelObj.drawFloorUnderWalls)
			{
				scrapVecLocal1.y += shadowCellSize;
			}
			levelObj.HideLevelShadows(scrapVecLocal1, shadowList, shadowListCurr);
			scrapVecLocal1.set(scrapVec1);
			scrapVecLocal1.y += shadowCellSize;
			if (levelObj.drawFloorUnderWalls)
			{
				scrapVecLocal1.y += shadowCellSize;
			}
			levelObj.HideLevelShadows(scrapVecLocal1, shadowList, shadowListCurr);
			wallObj.SetDeleted();
			// staticPack is shared static state, so it is cleared and filled just before
			// LaunchGroupSpread reads it.
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(wallObj.pos);
			FxInfoPack.staticPack.newIdleAnimIndex = 0;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.startScale = 3f;
			FxInfoPack.staticPack.endScale = 3f;
			FlashObj.LaunchGroupSpread(1);
		}
		// The second probe repeats the same wall removal one blockSizeDouble step off the door,
		// rotated by thrustAngle.
		scrapVec1.set(0f, 0f - blockSizeDouble);
		MathHelp.RotateVector(scrapVec1, (float)Math.PI / 180f * thrustAngle);
		scrapVec1.add(pos);
		wallObj = MidGame.CurrentLevel().LineHitWallObjs4(scrapVec1, scrapVec1, 1, 68);
		if (wallObj != null && !wallObj.Deleted())
		{
			LevelObj levelObj = MidGame.CurrentLevel();
			float shadowCellSize = 64f;
			scrapVecLocal1.set(scrapVec1);
			scrapVecLocal1.x += shadowCellSize;
			levelObj.HideLevelShadows(scrapVecLocal1, shadowList, shadowListCurr);
			scrapVecLocal1.y += shadowCellSize;
			if (levelObj.drawFloorUnderWalls)
			{
				scrapVecLocal1.y += shadowCellSize;
			}
			levelObj.HideLevelShadows(scrapVecLocal1, shadowList, shadowListCurr);
			scrapVecLocal1.set(scrapVec1);
			scrapVecLocal1.y += shadowCellSize;
			if (levelObj.drawFloorUnderWalls)
			{
				scrapVecLocal1.y += shadowCellSize;
			}
			levelObj.HideLevelShadows(scrapVecLocal1, shadowList, shadowListCurr);
			wallObj.SetDeleted();
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(wallObj.pos);
			FxInfoPack.staticPack.newIdleAnimIndex = 0;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.startScale = 3f;
			FxInfoPack.staticPack.endScale = 3f;
			FlashObj.LaunchGroupSpread(1);
		}
	}

	private void SetAsContactDoor()
	{
		// A contact door skips the camera intro. It still waits in STATE_CLOSED_WAIT for the mover
		// slot and then flies in from its own jet point.
		cameraIntro = false;
		SetState(STATE_CLOSED_WAIT);
	}

	public override void FinalLevelPrep()
	{
		base.FinalLevelPrep();
		// Runs after every object is placed, so the link id can be resolved to a live object.
		// Two-way door links are made only to a different live door.
		contactPointObj = MidGame.CurrentLevel().FindObjByIdLevel(contactPointObjLink);
		if (contactPointObj != null && !contactPointObj.Deleted() && contactPointObj.classType == 69)
		{
			UnlockTubeDoor unlockTubeDoor = (UnlockTubeDoor)contactPointObj;
			if (unlockTubeDoor != null && !unlockTubeDoor.Deleted() && unlockTubeDoor != this)
			{
				contactDoor = unlockTubeDoor;
				contactDoor.starterDoor = this;
			}
		}
	}

	public override bool UnlocksGoldClam()
	{
		return unlockType == 2;
	}

	public override bool UnlocksByAllGold()
	{
		return unlockType == 3;
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		// The step is scaled by lm. Returning before currentStateTime advances freezes every state
		// timer while level gameplay is paused.
		float step = frameTime.GetStepPlayer() * lm;
		if (!MidGame.staticMidGame.LevelGameplayRunning())
		{
			return;
		}
		currentStateTime += step;
		startupTimer.update(step);
		if (startupTimer.isReady())
		{
			startupTimer.reset();
		}
		UpdateThrust(frameTime);
		switch (currentState)
		{
		case STATE_INIT:
			SetState(STATE_CLOSED);
			break;
		case STATE_CLOSED:
			// Conditions are checked only after 500 of closed time, unless the door was
			// fake-unlocked before the level. Once that time has passed, BeginUnlocking is called
			// every frame the requirement holds.
			if (!(currentStateTime > 500f) && !fakeUnlockBeforeLevel)
			{
				break;
			}
			if (starterDoor == null)
			{
				if (MidGame.MapActive())
				{
					// Only the first configured requirement is tested, in this order: unlock type
					// 3, unlock type 2, bossIconNeeded, worldPearlsNeeded, pearlsBallsNeeded. For
					// example, with a boss icon of 4 and 10 world pearls, only the boss souvenir
					// is checked. A failed check still falls through to the saved-activation test
					// below.
					if (unlockType == 3)
					{
						bool allWorldsGold = true;
						for (int i = 0; i < allGoldPearlWorldCheck.Length; i++)
						{
							int worldIndex = allGoldPearlWorldCheck[i];
							// Each listed world needs one more pearl than pearlWorldCounts, and
							// the loop clears allWorldsGold if any world falls short.
							int pearlsNeeded = MidGame.pearlWorldCounts[worldIndex] + 1;
							if (MidGame.playerProgress.PearlCountWorld(worldIndex) < pearlsNeeded || !MidGame.playerProgress.pearlWorlds[worldIndex].AllLevelsGoldCheck(testGold: false, pearlsNeeded))
							{
								allWorldsGold = false;
							}
						}
						if (allWorldsGold)
						{
							BeginUnlocking();
							break;
						}
					}
					else if (unlockType == 2)
					{
						int pearlsNeeded = MidGame.pearlWorldCounts[MidGame.worldIndexMap];
						if (MidGame.playerProgress.PearlCountWorld() >= pearlsNeeded && MidGame.playerProgress.pearlWorlds[MidGame.worldIndexMap].AllLevelsGoldCheck(testGold: false, pearlsNeeded))
						{
							BeginUnlocking();
							break;
						}
					}
					else if (bossIconNeeded >= 0)
					{
						if (MidGame.staticMidGame.LevelNodeBossSouvenirWon(bossIconNeeded))
						{
							BeginUnlocking();
							break;
						}
					}
					else if (worldPearlsNeeded >= 0)
					{
						if (MidGame.playerProgress.PearlCountWorld() >= worldPearlsNeeded)
						{
							BeginUnlocking();
							break;
						}
					}
					else if (pearlsBallsNeeded >= 0 && MidGame.playerProgress.PearlCountMapLevel(currentLevel.levelFileName) >= pearlsBallsNeeded)
					{
						BeginUnlocking();
						break;
					}
					if (MidGame.MapActive() && MidGame.playerProgress.ActivatedObjectCheckSaved(GetID(), MidGame.CurrentLevel().levelFileName))
					{
						BeginUnlocking();
					}
				}
				else if (pearlsBallsNeeded >= 0 && MidGame.AdventurePlayersBallCount() >= pearlsBallsNeeded)
				{
					BeginUnlocking();
				}
			}
			break;
		case STATE_CLOSED_WAIT:
			// The camera intro waits until the player allows a camera wait and no story helper is
			// active. Every door then waits while a different door holds the mover slot.
			if (!cameraIntro || (MidGame.CurrentPlayer().CanDoCameraWait() && MidGame.storySuperHelper == null))
			{
				if (UnlockMoverGroup.moverInUse != null && UnlockMoverGroup.moverInUse != this)
				{
					break;
				}
				if (!cameraIntro)
				{
					pos.set(startJetPos.x);
					SetState(STATE_CLOSED_CAMERA_START);
				}
				else if (!(currentStateTime <= closedInitialWaitTime) || !MidGame.menuLevelActive)
				{
					pos.set(startJetPos.x);
					SetState(STATE_CLOSED_CAMERA_START);
					MidGame.CurrentPlayer().StartCameraWait();
					cameraStartPos.set(PigGameBase.camera2D.oldFollowPos);
					cameraPos.set(origPos);
				}
			}
			break;
		case STATE_CLOSED_CAMERA_START:
			MidGame.mouseDrawCursorReset = false;
			if (!cameraIntro)
			{
				// The door flies from startJetPos to origPos over cameraStartPauseTime (1500). At
				// 750 the fraction is 0.5, which puts it 512 units from the seat.
				float jetFlyInFraction = currentStateTime / cameraStartPauseTime;
				pos.x = MathHelp.Lerp(startJetPos.x, origPos.x, jetFlyInFraction);
				pos.y = MathHelp.Lerp(startJetPos.y, origPos.y, jetFlyInFraction);
				if (!(currentStateTime > cameraStartPauseTime))
				{
					break;
				}
				SetState(STATE_OPENING);
				if (contactDoor != null)
				{
					contactDoor.SetAsContactDoor();
				}
				else if (contactPointObj != null && !contactPointObj.Deleted())
				{
					contactPointObj.TriggerActivate();
				}
				break;
			}
			// With an intro, the camera and the door share one fraction, so the camera arrives at
			// the seat as the door lands.
			float cameraFlyInFraction = currentStateTime / cameraStartPauseTime;
			cameraPos.x = MathHelp.Lerp(cameraStartPos.x, origPos.x, cameraFlyInFraction);
			cameraPos.y = MathHelp.Lerp(cameraStartPos.y, origPos.y, cameraFlyInFraction);
			PigGameBase.camera2D.FollowPos(cameraPos, MidGame.CurrentLevel().levelExtentsMin, MidGame.CurrentLevel().levelExtentsMax);
			pos.x = MathHelp.Lerp(startJetPos.x, origPos.x, cameraFlyInFraction);
			pos.y = MathHelp.Lerp(startJetPos.y, origPos.y, cameraFlyInFraction);
			if (!(currentStateTime > cameraStartPauseTime))
			{
				break;
			}
			SetState(STATE_OPENING);
			if (contactDoor != null)
			{
				contactDoor.SetAsContactDoor();
			}
			else if (contactPointObj != null && !contactPointObj.Deleted())
			{
				contactPointObj.TriggerActivate();
			}
			break;
		case STATE_OPENING:
			MidGame.mouseDrawCursorReset = false;
			if (!cameraIntro)
			{
				StartOpening(deleteBlocksOnly: false);
				SetState(STATE_OPENING_CAMERA_FOLLOW);
				break;
			}
			// STATE_OPENING lasts a single frame: blocks are opened once, and cameraStartPos is
			// reset to the seat so the following pan starts from the door.
			PigGameBase.camera2D.FollowPos(cameraPos, MidGame.CurrentLevel().levelExtentsMin, MidGame.CurrentLevel().levelExtentsMax);
			cameraStartPos.set(origPos);
			StartOpening(deleteBlocksOnly: false);
			SetState(STATE_OPENING_CAMERA_FOLLOW);
			break;
		case STATE_OPENING_CAMERA_FOLLOW:
		{
			MidGame.mouseDrawCursorReset = false;
			if (!cameraIntro)
			{
				SetState(STATE_OPENING_CAMERA_WAIT);
				break;
			}
			// The camera pans toward contactPointObj over cameraFollowToEndTime (2500). With no
			// contact door the pan ends at 1000, a fraction of 0.4, so the camera covers 40% of
			// the way. With no contact object at all, it lerps between two equal seat positions
			// and stays still.
			float followFraction = currentStateTime / cameraFollowToEndTime;
			if (contactPointObj != null)
			{
				cameraPos.x = MathHelp.Lerp(cameraStartPos.x, contactPointObj.pos.x, followFraction);
				cameraPos.y = MathHelp.Lerp(cameraStartPos.y, contactPointObj.pos.y, followFraction);
			}
			else
			{
				cameraPos.x = MathHelp.Lerp(cameraStartPos.x, pos.x, followFraction);
				cameraPos.y = MathHelp.Lerp(cameraStartPos.y, pos.y, followFraction);
			}
			PigGameBase.camera2D.FollowPos(cameraPos, MidGame.CurrentLevel().levelExtentsMin, MidGame.CurrentLevel().levelExtentsMax);
			if (contactDoor == null)
			{
				if (currentStateTime > cameraFollowToEndTimeShort)
				{
					SetState(STATE_OPENING_CAMERA_WAIT);
				}
			}
			else if (currentStateTime > cameraFollowToEndTime)
			{
				SetState(STATE_OPENING_CAMERA_WAIT);
			}
			break;
		}
		case STATE_OPENING_CAMERA_WAIT:
			MidGame.mouseDrawCursorReset = false;
			// The camera is held on its last position for cameraEndPauseTime (1500) before the
			// player's camera wait ends and the door counts as open.
			if (cameraIntro)
			{
				PigGameBase.camera2D.FollowPos(cameraPos, MidGame.CurrentLevel().levelExtentsMin, MidGame.CurrentLevel().levelExtentsMax);
				if (currentStateTime > cameraEndPauseTime)
				{
					MidGame.CurrentPlayer().EndCameraWait();
					SetState(STATE_OPEN);
				}
			}
			else
			{
				SetState(STATE_OPEN);
			}
			break;
		}
	}

	public override void Draw()
	{
		if (!editorActive)
		{
			if (thrust1 != null)
			{
				thrust1.Draw();
			}
			if (thrust2 != null)
			{
				thrust2.Draw();
			}
		}
		// In game, a hidden-on-start door is not drawn until it begins the camera start state, but
		// its thrusts are still drawn.
		if (!editorActive && hiddenOnStart && (currentState == STATE_INIT || currentState == STATE_CLOSED || currentState == STATE_CLOSED_WAIT))
		{
			return;
		}
		if (currentAnim != null)
		{
			// The animation advances in Draw using the game frame time, not in Update.
			currentAnim.Update(MidGame.staticMidGame.frameTime);
		}
		currentAnim.ClampFrameNum();
		scrapDrawVec1.set(pos);
		// The seat offset applies only after the thrusts are cleared, which happens when
		// STATE_OPENING is entered.
		if (thrust1 == null)
		{
			scrapDrawVec1.add(artOfs);
		}
		currentAnim.Draw(scrapDrawVec1, 0f, origin, scale, color, 0);
	}

	public override void EditorDraw()
	{
		// In the editor the placement angle lives in angle. It is moved into thrustAngle for the
		// arch choice and an unrotated draw, then restored after drawing.
		thrustAngle = angle;
		angle = 0f;
		PickArchAnim();
		Draw();
		if (contactPointObjLink != -1)
		{
			MidGame.fontDrawerEditor.SetColor(1f, 1f, 1f, 1f);
			scrapDrawVec1.set(pos);
			scrapDrawVec2.set(scale);
			scrapDrawVec2.multiply(0.7f);
			MidGame.fontDrawerEditor.Clear();
			// The label shows one requirement, with the boss icon first, then world pearls above
			// 0, then area pearls or balls.
			if (bossIconNeeded > -1)
			{
				MidGame.fontDrawerEditor.AppendFormatLocal("Boss Icon: {0}", bossIconNeeded);
			}
			else if (worldPearlsNeeded > 0)
			{
				MidGame.fontDrawerEditor.AppendFormatLocal("World Pearls: {0}", worldPearlsNeeded);
			}
			else
			{
				MidGame.fontDrawerEditor.AppendFormatLocal("Area Pearls/Balls: {0}", pearlsBallsNeeded);
			}
			MidGame.fontDrawerEditor.Scale(scrapDrawVec2);
			MidGame.fontDrawerEditor.drawString(scrapDrawVec1.x, scrapDrawVec1.y);
			MidGame.fontDrawerEditor.Scale(1f);
		}
		angle = thrustAngle;
		contactPointObj = ManageDrawObjLink(contactPointObj, contactPointObjLink, pos);
		// The 128-long arrow marks thrustAngle, the direction from which the jet start point is
		// placed.
		PigGameBase.debugDraw.DrawArrow(pos, thrustAngle, 128f, 1f, 0.5f, 0f);
	}

	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int editorNameIndex = 0;
		// The base fields go first, then the eight fields in editorNames order. LoadLevelData must
		// read them back in the same sequence.
		saveStr = base.SaveEditorData(saveStr, verbose);
		saveStr = SaveVerbose(saveStr, editorNames[editorNameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, unlockType);
		editorNameIndex++;
		saveStr = SaveVerbose(saveStr, editorNames[editorNameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, hiddenOnStart);
		editorNameIndex++;
		saveStr = SaveVerbose(saveStr, editorNames[editorNameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, pearlsBallsNeeded);
		editorNameIndex++;
		saveStr = SaveVerbose(saveStr, editorNames[editorNameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, worldPearlsNeeded);
		editorNameIndex++;
		saveStr = SaveVerbose(saveStr, editorNames[editorNameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, contactPointObjLink);
		editorNameIndex++;
		saveStr = SaveVerbose(saveStr, editorNames[editorNameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, cameraIntro);
		editorNameIndex++;
		saveStr = SaveVerbose(saveStr, editorNames[editorNameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, shipType);
		editorNameIndex++;
		saveStr = SaveVerbose(saveStr, editorNames[editorNameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, bossIconNeeded);
		editorNameIndex++;
		return saveStr;
	}

	public override void LoadLevelData(StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		LoadVerbose(scanner, verbose);
		unlockType = LoadInt(scanner);
		LoadVerbose(scanner, verbose);
		hiddenOnStart = LoadBoolean(scanner);
		LoadVerbose(scanner, verbose);
		pearlsBallsNeeded = LoadInt(scanner);
		LoadVerbose(scanner, verbose);
		worldPearlsNeeded = LoadInt(scanner);
		LoadVerbose(scanner, verbose);
		contactPointObjLink = LoadInt(scanner);
		LoadVerbose(scanner, verbose);
		cameraIntro = LoadBoolean(scanner);
		LoadVerbose(scanner, verbose);
		shipType = LoadInt(scanner);
		// The boss icon field exists only in file version 47 or later; older files leave
		// bossIconNeeded unchanged. A positive boss icon sets the other two counts to -1, and
		// positive world pearls set pearlsBallsNeeded to -1, so Update's first-match chain sees a
		// single requirement.
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 47)
		{
			LoadVerbose(scanner, verbose);
			bossIconNeeded = LoadInt(scanner);
			if (bossIconNeeded > 0)
			{
				worldPearlsNeeded = -1;
				pearlsBallsNeeded = -1;
			}
			else if (worldPearlsNeeded > 0)
			{
				pearlsBallsNeeded = -1;
			}
		}
	}

	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		// Adds eight buttons in editorNames order while advancing infoIndex. InfoBoxUpdateExtra
		// reads them back from the fixed slots 8–15.
		int editorNameIndex = 0;
		infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[editorNameIndex], infoIndex);
		editorNameIndex++;
		infoIndex++;
		infoButtons[infoIndex] = InternalInfoBoxPopulateBool(infoButtons[infoIndex], pmenu, editorNames[editorNameIndex], infoIndex);
		editorNameIndex++;
		infoIndex++;
		infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[editorNameIndex], infoIndex);
		editorNameIndex++;
		infoIndex++;
		infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[editorNameIndex], infoIndex);
		editorNameIndex++;
		infoIndex++;
		infoButtons[infoIndex] = InternalInfoBoxPopulateObjLink(infoButtons[infoIndex], pmenu, editorNames[editorNameIndex], infoIndex, this);
		editorNameIndex++;
		infoIndex++;
		infoButtons[infoIndex] = InternalInfoBoxPopulateBool(infoButtons[infoIndex], pmenu, editorNames[editorNameIndex], infoIndex);
		editorNameIndex++;
		infoIndex++;
		infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[editorNameIndex], infoIndex);
		editorNameIndex++;
		infoIndex++;
		infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[editorNameIndex], infoIndex);
		editorNameIndex++;
		infoIndex++;
		return infoButtons;
	}

	public static int GetBossWorldIndex(int bossIcon)
	{
		// Accepted icon values are returned unchanged and anything else becomes -1. For example, 4
		// stays 4, and 2 becomes -1, meaning no boss requirement.
		switch (bossIcon)
		{
		case 1:
		case 4:
		case 5:
		case 7:
		case 8:
		case 9:
			return bossIcon;
		default:
			bossIcon = -1;
			return bossIcon;
		}
	}

	public static string GetBossWorldName(int bossIcon)
	{
		return bossIcon switch
		{
			1 => ", World 1  ", 
			4 => ", World 2  ", 
			5 => ", World 3  ", 
			7 => ", World 4  ", 
			8 => ", World 5  ", 
			9 => ", World 6  ", 
			_ => "None", 
		};
	}

	public static string GetUnlockName(int passedType)
	{
		// Types 2 and 3 match UnlocksGoldClam, UnlocksByAllGold and the type checks in Update.
		return passedType switch
		{
			0 => "Door Unlock", 
			1 => "Mover Unlock", 
			2 => "Gold Clam", 
			3 => "All Gold", 
			_ => "Other", 
		};
	}

	public static void SetupDetailsBossIcon(EditorButtonInput exButton, int bossIcon)
	{
		// For example, 4 gives the button suffix " (4), World 2  ".
		string bossLabel = "(" + bossIcon + ")" + GetBossWorldName(bossIcon);
		exButton.AddToButtonName(" " + bossLabel);
	}

	public static void SetupDetailsUnlockType(EditorButtonInput exButton, int passedType)
	{
		string unlockLabel = "(" + GetUnlockName(passedType) + ")";
		exButton.AddToButtonName(" " + unlockLabel);
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		SetupDetailsUnlockType((EditorButtonInput)infoButtons[8], unlockType);
		UpdateEditorBox((EditorButtonInput)infoButtons[8], unlockType);
		UpdateEditorBox((EditorButtonInput)infoButtons[9], hiddenOnStart);
		EditorButtonInput editorButtonInput = (EditorButtonInput)infoButtons[10];
		// While the field is being edited, its name and text are not overwritten. The label reads
		// as pearls in the map editor and as balls elsewhere.
		if (!editorButtonInput.isToggledOn)
		{
			if (MidGame.editorLevelObj.IsMapLevelEditor())
			{
				editorButtonInput.SetButtonName(editorNamePearls);
			}
			else
			{
				editorButtonInput.SetButtonName(editorNameBalls);
			}
			editorButtonInput.SetNewText(pearlsBallsNeeded.ToString());
		}
		editorButtonInput.active = true;
		UpdateEditorBox((EditorButtonInput)infoButtons[11], worldPearlsNeeded);
		UpdateEditorBox((EditorButtonInput)infoButtons[12], contactPointObjLink);
		UpdateEditorBox((EditorButtonInput)infoButtons[13], cameraIntro);
		UpdateEditorBox((EditorButtonInput)infoButtons[14], shipType);
		SetupDetailsBossIcon((EditorButtonInput)infoButtons[15], bossIconNeeded);
		UpdateEditorBox((EditorButtonInput)infoButtons[15], bossIconNeeded);
	}

	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		switch (functionNumber)
		{
		case 8:
			unlockType = inputButton.GetInt();
			break;
		case 9:
			hiddenOnStart = inputButton.GetBoolean();
			break;
		case 10:
			pearlsBallsNeeded = inputButton.GetInt();
			break;
		case 11:
			worldPearlsNeeded = inputButton.GetInt();
			break;
		case 12:
			contactPointObjLink = inputButton.GetInt();
			break;
		case 13:
			cameraIntro = inputButton.GetBoolean();
			break;
		case 14:
			shipType = inputButton.GetInt();
			break;
		case 15:
			bossIconNeeded = inputButton.GetInt();
			// The typed value is normalised to an accepted icon or -1, and updateInfoButton
			// requests a refresh of the button's world suffix.
			bossIconNeeded = GetBossWorldIndex(bossIconNeeded);
			updateInfoButton = true;
			break;
		}
	}

	public override void Copy(PigGameObj src)
	{
		// Only the placement fields are copied. Links such as contactDoor are left for
		// FinalLevelPrep to resolve.
		base.Copy(src);
		UnlockTubeDoor unlockTubeDoor = (UnlockTubeDoor)src;
		unlockType = unlockTubeDoor.unlockType;
		hiddenOnStart = unlockTubeDoor.hiddenOnStart;
		pearlsBallsNeeded = unlockTubeDoor.pearlsBallsNeeded;
		worldPearlsNeeded = unlockTubeDoor.worldPearlsNeeded;
		contactPointObjLink = unlockTubeDoor.contactPointObjLink;
		cameraIntro = unlockTubeDoor.cameraIntro;
		shipType = unlockTubeDoor.shipType;
		bossIconNeeded = unlockTubeDoor.bossIconNeeded;
	}
}
