/*
 * Runs a pooled level object that repeatedly spits out a sandwich part of the type chosen in the
 * editor, and can be pushed along by conveyor belts. StaticLoad builds 50 game and 50 editor
 * instances once, then marks them all deleted on every call. LaunchObj reuses the first free slot
 * and calls Launch, which resets the object and enters the idle state. Each gameplay Update runs
 * UpdateStates through a cycle of IDLE, PRE_SHOOT and SHOOT states, where SetState does the entry
 * work of each state. A new part is spawned only while the last one is gone or has been eaten, so
 * each spitter has at most one uneaten part out at a time.
 */
using System;
using System.IO;

public sealed class SandwichPartSpitter : AnimSpriteObj
{
	public SandwichPartSpitter()
	{
		this.anims = new SpriteAnim[2];
		SandwichPartSpitter.spriteAnimShared = new SpriteAnimShared[2];
		this.cellWidth = 32;
		this.cellHeight = 32;
		this.hitWidthHalf = 16f;
		this.hitHeightHalf = 16f;
		this.editorSinglePlacement = true;
		this.editorDoNotPlaceOnWalls = true;
		this.canDeleteInEditor = false;
	}

	public override void SetState(int newState)
	{
		this.currentState = newState;
		this.currentStateTime = 0f;
		switch (this.currentState)
		{
		case SandwichPartSpitter.STATE_IDLE:
			this.vel.setZero();
			this.PlayAnim(0, SandwichPartSpitter.playSpeed);
			// With waitTimeBase 2000 and waitTimeAdd 0 the random term adds nothing, so waitTime
			// is 0.4 * 2000 = 800 in timeStep units.
			this.waitTime = 0.4f * (SandwichPartSpitter.waitTimeBase + (float)CalnoLioBase.Rand.NextDouble() * SandwichPartSpitter.waitTimeAdd);
			break;
		case SandwichPartSpitter.STATE_PRE_SHOOT:
			// Entering PRE_SHOOT drops the reference, so the check in the SHOOT case passes
			// whenever SHOOT is reached through PRE_SHOOT.
			this.lastPart = null;
			this.PlaySoundInRange(MidGame.EIGHTBALL_DISPENSE_SOUND, 1000f, 300f);
			break;
		case SandwichPartSpitter.STATE_SHOOT:
			this.PlayAnim(1, SandwichPartSpitter.playSpeed);
			// A part counts as used up once it is deleted or has an eater or a last eater; only
			// then is a replacement launched and tracked as lastPart.
			if (this.lastPart == null || this.lastPart.Deleted() || this.lastPart.eaterPlayer != null || this.lastPart.lastEaterPlayer != null)
			{
				this.lastPart = SandwichPart.LaunchObj(this.pos, this.partType);
				// The flash settings are written into the shared static pack and read by
				// FlashObj.LaunchGroupSpread, so Clear must run first to drop values left by other
				// users.
				FxInfoPack.staticPack.Clear();
				FxInfoPack.staticPack.startPos.set(this.pos);
				FxInfoPack.staticPack.newIdleAnimIndex = 0;
				FxInfoPack.staticPack.newLoopingAnim = false;
				FxInfoPack.staticPack.startScale = 3f;
				FxInfoPack.staticPack.endScale = 3f;
				FlashObj.LaunchGroupSpread(1);
			}
			break;
		}
	}

	public override void LoadContent()
	{
		// All spitters share one SandwichPart, loaded on the first call only, which EditorDraw
		// uses to preview the chosen part type.
		if (SandwichPartSpitter.editorPart == null)
		{
			SandwichPartSpitter.editorPart = new SandwichPart();
			SandwichPartSpitter.editorPart.LoadContent();
		}
		int rowEnd = 16;
		int columnEnd = 16;
		this.InitAnim(0, true, rowEnd, columnEnd, new Point(11, 4), 1);
		this.InitAnim(1, false, rowEnd, columnEnd, new Point(11, 4), 1);
		this.scale.set(3f);
		this.origin.set(0.5f);
		this.hitWidthHalf = 16f;
		this.hitHeightHalf = 16f;
		// Hit half-sizes are scaled after the scale is set: 16 * 3 = 48 on each axis.
		this.hitWidthHalf *= this.scale.x;
		this.hitHeightHalf *= this.scale.x;
	}

	/// <summary>
	/// Builds one animation from the shared sprite sheet and writes its shared data back to the
	/// static slot for that index, so the next InitAnim on the index passes it in.
	/// </summary>
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		this.anims[newAnimIndex] = new SpriteAnim(SandwichPartSpitter.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, SandwichPartSpitter.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
		SandwichPartSpitter.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}

	/// <summary>
	/// Loads a spitter from saved level data into the first deleted game-pool slot whose floor
	/// registration succeeds; returns null if every slot is taken.
	/// </summary>
	public static SandwichPartSpitter LaunchObj(StringReader scanner, bool verbose)
	{
		SandwichPartSpitter.objList = SandwichPartSpitter.objListGame;
		for (int i = 0; i < SandwichPartSpitter.objList.Length; i++)
		{
			if (SandwichPartSpitter.objList[i].Deleted() && MidGame.CurrentLevel().GetNewFloorTopGameplayObj(SandwichPartSpitter.objList[i]) >= 0)
			{
				// Level data must be read before Launch, because Launch takes the position and
				// part type just loaded.
				SandwichPartSpitter.objList[i].LoadLevelData(scanner, verbose);
				SandwichPartSpitter.objList[i].Launch(SandwichPartSpitter.objList[i].pos, SandwichPartSpitter.objList[i].partType);
				return SandwichPartSpitter.objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Places a spitter from the editor pool when the editor is active, or from the game pool
	/// otherwise, and records its slot index; returns null if no slot is free.
	/// </summary>
	public static SandwichPartSpitter LaunchObj(Vec2 newPos, int newPartType)
	{
		if (PigGameBase.editorActive)
		{
			SandwichPartSpitter.objList = SandwichPartSpitter.objListEditor;
		}
		else
		{
			SandwichPartSpitter.objList = SandwichPartSpitter.objListGame;
		}
		for (int i = 0; i < SandwichPartSpitter.objList.Length; i++)
		{
			if (SandwichPartSpitter.objList[i].Deleted() && MidGame.CurrentLevel().GetNewFloorTopGameplayObj(SandwichPartSpitter.objList[i]) >= 0)
			{
				SandwichPartSpitter.objList[i].Launch(newPos, newPartType);
				SandwichPartSpitter.objList[i].objListIndex = i;
				return SandwichPartSpitter.objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Resets motion, state and collision so a pooled instance can be reused; partType must be set
	/// before SetState, and collision stays off.
	/// </summary>
	public void Launch(Vec2 newPos, int newPartType)
	{
		this.partType = newPartType;
		this.Spawn();
		this.hitConveyor = false;
		this.pos.set(newPos);
		this.startingPos.set(this.pos);
		this.angle = 0f;
		this.SetState(SandwichPartSpitter.STATE_IDLE);
		this.PlayAnim(0, SandwichPartSpitter.playSpeed);
		// The collision rectangle is built around the new position using the scaled half-sizes
		// from LoadContent.
		this.collRect.FindCollRect(newPos.x, newPos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		this.CollOn(false);
		this.lastPart = null;
	}

	public static void LoadTextures()
	{
	}

	/// <summary>
	/// Loads SandwichPart first, since spitters spawn parts; the pools are created only when the
	/// game pool is still null, but both pools are marked deleted on every call.
	/// </summary>
	public static void StaticLoad()
	{
		SandwichPart.StaticLoad();
		if (SandwichPartSpitter.spriteSheet == null)
		{
			SandwichPartSpitter.spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		if (SandwichPartSpitter.objListGame == null)
		{
			SandwichPartSpitter.objListGame = new SandwichPartSpitter[50];
			for (int i = 0; i < SandwichPartSpitter.objListGame.Length; i++)
			{
				SandwichPartSpitter.objListGame[i] = new SandwichPartSpitter();
				SandwichPartSpitter.objListGame[i].LoadContent();
			}
			SandwichPartSpitter.objListEditor = new SandwichPartSpitter[50];
			for (int j = 0; j < SandwichPartSpitter.objListEditor.Length; j++)
			{
				SandwichPartSpitter.objListEditor[j] = new SandwichPartSpitter();
				SandwichPartSpitter.objListEditor[j].LoadContent();
			}
		}
		// objList ends up pointing at the editor pool, and each LaunchObj reselects the pool it
		// needs.
		SandwichPartSpitter.objList = SandwichPartSpitter.objListGame;
		for (int k = 0; k < SandwichPartSpitter.objList.Length; k++)
		{
			SandwichPartSpitter.objList[k].SetDeleted();
		}
		SandwichPartSpitter.objList = SandwichPartSpitter.objListEditor;
		for (int l = 0; l < SandwichPartSpitter.objList.Length; l++)
		{
			SandwichPartSpitter.objList[l].SetDeleted();
		}
	}

	/// <summary>
	/// Lets conveyors push the spitter: a touched conveyor is told about the bump, then position
	/// advances by vel * timeStep, and velocity decays when no conveyor was hit.
	/// </summary>
	private void FollowConveyors(float timeStep)
	{
		this.hitConveyor = false;
		// Searches a 32-unit circle around the spitter; classType 9 is handled as a WallConveyor
		// and 187 as a WallConveyorTurn.
		PigGameObj pigGameObj = this.currentLevel.CircleHitAllObjs(this.pos, 32f, 8, -1, -1, 9, false, false, false);
		if (pigGameObj != null && pigGameObj.classType == 9)
		{
			this.hitConveyor = true;
			WallConveyor wallConveyor = (WallConveyor)pigGameObj;
			wallConveyor.SandwichSpitterBumped(this);
		}
		if (pigGameObj != null && pigGameObj.classType == 187)
		{
			this.hitConveyor = true;
			WallConveyorTurn wallConveyorTurn = (WallConveyorTurn)pigGameObj;
			wallConveyorTurn.SandwichSpitterBumped(this);
		}
		// Uses the shared scrap vector to compute pos + vel * timeStep without allocating.
		PigGameObj.scrapVec1.set(this.vel);
		PigGameObj.scrapVec1.multiply(timeStep);
		PigGameObj.scrapVec1.add(this.pos);
		this.pos.set(PigGameObj.scrapVec1);
		if (!this.hitConveyor)
		{
			// Each update off a conveyor moves velocity 10% toward zero, e.g. vel.x 10 becomes 9,
			// then 8.1.
			float time = 0.1f;
			this.vel.x = MathHelp.Lerp(this.vel.x, 0f, time);
			this.vel.y = MathHelp.Lerp(this.vel.y, 0f, time);
		}
	}

	private void UpdateStates(float timeStep)
	{
		// Conveyor movement runs in every state, but only on levels flagged as having conveyor
		// belts.
		if (this.currentLevel.hasConveyorBelts)
		{
			this.FollowConveyors(timeStep);
		}
		this.currentStateTime += timeStep;
		switch (this.currentState)
		{
		case SandwichPartSpitter.STATE_IDLE:
			if (this.currentStateTime > this.waitTime)
			{
				// When the wait has passed but the last part is still uneaten, the timer restarts
				// and the check repeats after another full wait.
				if (this.lastPart == null || this.lastPart.Deleted() || this.lastPart.eaterPlayer != null || this.lastPart.lastEaterPlayer != null)
				{
					this.SetState(SandwichPartSpitter.STATE_PRE_SHOOT);
				}
				else
				{
					this.currentStateTime = 0f;
				}
			}
			// While the spitter is moving on a conveyor, a part it spat that is still resting in
			// place (not in the moving list, not eaten, zero velocity) is carried along to its
			// position.
			if (this.currentLevel.hasConveyorBelts && this.vel.length() > 0.01f && this.lastPart != null && !this.lastPart.Deleted() && this.lastPart.movingListIndex == -1 && this.lastPart.eaterPlayer == null && this.lastPart.lastEaterPlayer == null && this.lastPart.vel.isZero())
			{
				this.lastPart.pos.set(this.pos);
			}
			break;
		case SandwichPartSpitter.STATE_PRE_SHOOT:
			// The pre-shoot delay is 800 in timeStep units, after the dispense sound from
			// SetState.
			if (this.currentStateTime > SandwichPartSpitter.preShootTime)
			{
				this.SetState(SandwichPartSpitter.STATE_SHOOT);
			}
			break;
		case SandwichPartSpitter.STATE_SHOOT:
			// Returns to idle once the non-looping shoot animation has finished.
			if (this.AnimDone())
			{
				this.SetState(SandwichPartSpitter.STATE_IDLE);
			}
			break;
		}
	}

	public override void Update(FrameTime frameTime)
	{
		// The frame step is scaled by lm before use; states only advance while level gameplay is
		// running, but base.Update runs every frame.
		float timeStep = frameTime.GetStep() * this.lm;
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			this.UpdateStates(timeStep);
		}
		base.Update(frameTime);
	}

	public override void Draw()
	{
		this.currentAnim.ClampFrameNum();
		this.DrawSpriteAnimCamera(this.currentAnim, 0);
	}

	public override void EditorDraw()
	{
		// Deletion is blocked in the simple editor mode and allowed in the full editor.
		if (MidGame.staticMidGame.editorActiveSimple)
		{
			this.canDeleteInEditor = false;
		}
		else
		{
			this.canDeleteInEditor = true;
		}
		this.Draw();
		// The part preview is drawn only when the spitter is fully opaque, using the shared editor
		// part posed at this spitter's position with the animation for partType.
		if (this.Alpha() == 1f)
		{
			SandwichPartSpitter.editorPart.pos.set(this.pos);
			SandwichPartSpitter.editorPart.PlayAnim(this.partType, 1f);
			SandwichPartSpitter.editorPart.DrawSpriteAnimCamera(SandwichPartSpitter.editorPart.currentAnim, 0);
		}
	}

	/// <summary>
	/// Writes the base data, the optional verbose label and then partType; LoadLevelData must read
	/// the fields back in this same order.
	/// </summary>
	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int editorNameIndex = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);
		saveStr = PigGameObj.SaveVerbose(saveStr, SandwichPartSpitter.editorNames[editorNameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, this.partType);
		editorNameIndex++;
		return saveStr;
	}

	public override void LoadLevelData(StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		PigGameObj.LoadVerbose(scanner, verbose);
		this.partType = PigGameObj.LoadInt(scanner);
	}

	/// <summary>
	/// Adds one integer input for the part type at the shared infoIndex and advances that index for
	/// the next field.
	/// </summary>
	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int i = 0;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, SandwichPartSpitter.editorNames[i], PigGameObj.infoIndex);
		i++;
		PigGameObj.infoIndex++;
		return infoButtons;
	}

	/// <summary>
	/// Maps part types 0 to 3 to display names; any other value gives an empty suffix.
	/// </summary>
	private string GetPlayerString(int playerNum)
	{
		switch (playerNum)
		{
		case 0:
			return "Bread";
		case 1:
			return "Lettuce";
		case 2:
			return "Cheese";
		case 3:
			return "Meat";
		default:
			return string.Empty;
		}
	}

	private void SetupDetails(EditorButtonBase[] infoButtons, int newPartType)
	{
		// Button slot 8 matches EDITOR_PART_START_TYPE, the index of the part type input.
		EditorButtonInput editorButtonInput = (EditorButtonInput)infoButtons[8];
		string playerString = this.GetPlayerString(newPartType);
		editorButtonInput.AddToButtonName(" " + playerString);
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		this.SetupDetails(infoButtons, this.partType);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[8], this.partType);
	}

	/// <summary>
	/// Only function 8 edits the part type; the typed value is clamped to 0 to
	/// SandwichPart.ANIMS_MAX_INTERNAL, and updateInfoButton is raised when clamping changes it.
	/// </summary>
	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		if (functionNumber != 8)
		{
			return;
		}
		this.partType = inputButton.GetInt();
		if (this.partType < 0)
		{
			this.partType = 0;
			PigGameObj.updateInfoButton = true;
		}
		if (this.partType > SandwichPart.ANIMS_MAX_INTERNAL)
		{
			this.partType = SandwichPart.ANIMS_MAX_INTERNAL;
			PigGameObj.updateInfoButton = true;
		}
	}

	/// <summary>
	/// Copies the base state first, then partType; src must be a SandwichPartSpitter or the cast
	/// throws.
	/// </summary>
	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		SandwichPartSpitter sandwichPartSpitter = (SandwichPartSpitter)src;
		this.partType = sandwichPartSpitter.partType;
	}

	protected const int ANIMS_IDLE = 0;

	protected const int ANIMS_SHOOT = 1;

	protected const int ANIMS_MAX = 2;

	public const int objMax = 50;

	private static SpriteSheet spriteSheet = null;

	private static SpriteAnimShared[] spriteAnimShared = null;

	/// <summary>
	/// Points at whichever pool was last chosen by StaticLoad or a LaunchObj call.
	/// </summary>
	private static SandwichPartSpitter[] objList;

	private static SandwichPartSpitter[] objListGame;

	private static SandwichPartSpitter[] objListEditor;

	private static float playSpeed = 1f;

	private static int nextAnimFrame = 0;

	protected const int STATE_IDLE = 0;

	protected const int STATE_PRE_SHOOT = 1;

	protected const int STATE_SHOOT = 2;

	private Vec2 startingPos = new Vec2(0f);

	private float moveRange = 128f;

	public Vec2 vel = new Vec2(0f);

	private float driveSpeed = 0.3f;

	/// <summary>
	/// The part most recently spat; it decides whether another part may be launched.
	/// </summary>
	private SandwichPart lastPart;

	private static float shootProb = 0.4f;

	/// <summary>
	/// Part type launched by SandwichPart.LaunchObj and saved with the level.
	/// </summary>
	public int partType;

	private static float preShootTime = 800f;

	private float waitTime;

	private static float waitTimeAdd = 0f;

	private static float waitTimeBase = 2000f;

	/// <summary>
	/// Set during FollowConveyors when a conveyor was touched this update; it turns off the
	/// velocity decay.
	/// </summary>
	private bool hitConveyor;

	private int objListIndex;

	private static SandwichPart editorPart;

	public const int EDITOR_PART_START_TYPE = 8;

	private static string[] editorNames = new string[]
	{
		"Part Start Type"
	};
}
