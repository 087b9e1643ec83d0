/*
 * Provides an editor-placed wall block that makes spark showers and can activate another level
 * object. StaticLoad builds two pools of 1800, one for play and one for the editor. LaunchObj
 * points the shared objList at the pool matching PigGameBase.editorActive and also needs a floor
 * slot from the current level. A launched block starts in STATE_INIT and moves to STATE_TRIGGER at
 * once if startsActive is set, or later through TriggerActivate. The trigger state activates the
 * linked object by id; the block then settles in STATE_IDLE, where a timer fires a sound and a
 * spark burst. Its three editor fields pass through saving, loading, the info box methods and Copy
 * in one fixed order.
 */
using System;
using System.IO;

public sealed class ParticleMakerBlock : WallBlock
{
	private static int nextAnimFrame = 0;

	/// <summary>
	/// Shared by every instance and built once in StaticLoad.
	/// </summary>
	private static SpriteAnimationSet spriteAnimSet;

	/// <summary>
	/// Capacity of each of the two pools.
	/// </summary>
	private const int objMax = 1800;

	/// <summary>
	/// Points at either objListGame or objListEditor; StaticLoad and both LaunchObj overloads
	/// reassign it, so it holds whichever pool the last of those calls chose.
	/// </summary>
	private static ParticleMakerBlock[] objList;

	private static ParticleMakerBlock[] objListGame;

	private static ParticleMakerBlock[] objListEditor;

	private const int STATE_INIT = 0;

	private const int STATE_TRIGGER = 1;

	private const int STATE_IDLE = 2;

	/// <summary>
	/// particleType value for which the idle state plays the zap sound and launches sparks; any
	/// other value makes the idle state emit nothing.
	/// </summary>
	private const int BIG_SPARKS = 0;

	private static float centerMoveRange = 7f;

	public const int ANIMS_BASE = 0;

	/// <summary>
	/// Labels in the order the fields are saved, loaded and shown in the info box; each of those
	/// methods walks nameIndex through them in this order.
	/// </summary>
	private static string[] editorNames = new string[]
	{
		"Particle Type",
		"Trigger Obj Link",
		"Starts Active"
	};

	public float playSpeed = 0.5f;

	public int alternaterShower;

	/// <summary>
	/// Counts down to the next shower; it is reset to 1000 on launch and to a random 1000 to 2999
	/// after each shower.
	/// </summary>
	private DelayTimer fxTimer = new DelayTimer(1000f);

	private PigGameObj triggerObj;

	private Vec2 startSide = new Vec2();

	private Vec2 diffSide = new Vec2();

	private float diffLenSquared = 1f;

	/// <summary>
	/// Indices into infoButtons and function numbers for the three extra editor fields, used by
	/// InfoBoxUpdateExtra and InfoBoxEditValueExtra.
	/// </summary>
	public const int EDITOR_PARTICLE_TYPE = 8;

	public const int EDITOR_TRIGGER_ID = 9;

	public const int EDITOR_STARTS_ACTIVE = 10;

	/// <summary>
	/// Level id of the object activated on trigger; -1 means no link, and EditorDraw sets it back
	/// to -1 when the link resolves to nothing.
	/// </summary>
	public int triggerObjLink;

	private int particleType;

	private bool startsActive;

	public ParticleMakerBlock()
	{
		this.classType = 206;
		this.cellWidth = 64;
		this.cellHeight = 96;
		this.hitWidthHalf = 16f;
		this.hitHeightHalf = 16f;
		this.layerType = PigGameObj.LAYER_TYPE.GROUND_FAR;
		this.collFlags = 8;
		this.playerCanJumpAgainOnMe = false;
		this.editorSinglePlacement = true;
		// Starts with no linked object.
		this.triggerObjLink = -1;
	}

	public static void StaticLoad()
	{
		if (ParticleMakerBlock.spriteAnimSet == null)
		{
			ParticleMakerBlock.spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 64, 96);
			int cellW = 64;
			int cellH = 96;
			// Both animation indices 7 and 0 point at the same single 64 by 96 frame at pixel
			// (1984, 928); Launch uses index 0 (ANIMS_BASE).
			ParticleMakerBlock.spriteAnimSet.InitAnimData(7, true, new Point(1984, 928), 1, cellW, cellH);
			cellW = 64;
			cellH = 96;
			ParticleMakerBlock.spriteAnimSet.InitAnimData(0, true, new Point(1984, 928), 1, cellW, cellH);
		}
		if (ParticleMakerBlock.objListGame == null)
		{
			ParticleMakerBlock.objListGame = new ParticleMakerBlock[ParticleMakerBlock.objMax];
			for (int i = 0; i < ParticleMakerBlock.objListGame.Length; i++)
			{
				ParticleMakerBlock.objListGame[i] = new ParticleMakerBlock();
				ParticleMakerBlock.objListGame[i].LoadContent();
			}
			ParticleMakerBlock.objListEditor = new ParticleMakerBlock[ParticleMakerBlock.objMax];
			for (int i = 0; i < ParticleMakerBlock.objListEditor.Length; i++)
			{
				ParticleMakerBlock.objListEditor[i] = new ParticleMakerBlock();
				ParticleMakerBlock.objListEditor[i].LoadContent();
			}
		}
		// Marks every object in both pools deleted and leaves objList on the editor pool; the next
		// LaunchObj picks the pool again.
		ParticleMakerBlock.objList = ParticleMakerBlock.objListGame;
		for (int i = 0; i < ParticleMakerBlock.objList.Length; i++)
		{
			ParticleMakerBlock.objList[i].SetDeleted();
		}
		ParticleMakerBlock.objList = ParticleMakerBlock.objListEditor;
		for (int i = 0; i < ParticleMakerBlock.objList.Length; i++)
		{
			ParticleMakerBlock.objList[i].SetDeleted();
		}
	}

	public override void LoadContent()
	{
		this.scale.set(2f);
		this.origin.set(0.5f);
		this.hitWidthHalf = 20f;
		this.hitHeightHalf = 32f;
		// Collision half extents scale by scale.x, so at scale 2 the 20 by 32 base becomes 40 by
		// 64.
		this.hitWidthHalf *= this.scale.x;
		this.hitHeightHalf *= this.scale.x;
	}

	public void Launch(Vec2 spawnPos)
	{
		this.Spawn();
		// Resets the timer and the trigger reference so a reused pool slot keeps nothing from its
		// last use.
		this.fxTimer.reset(1000f);
		this.pos.set(spawnPos);
		this.CollOn(true);
		this.triggerObj = null;
		this.currentAnimation = this.NewAnimationFull(ParticleMakerBlock.spriteAnimSet, ParticleMakerBlock.ANIMS_BASE, this.animTimePerFrame, this.playSpeed);
		this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf, this.angle);
		this.UpdateCollExtents();
		this.SetState(ParticleMakerBlock.STATE_INIT);
	}

	/// <summary>
	/// Takes the first deleted object for which the level grants a floor slot
	/// (GetNewFloorTopGameplayObj returns 0 or more). If no object qualifies, it calls
	/// CouldntGetNewObj and returns null.
	/// </summary>
	public static ParticleMakerBlock LaunchObj(Vec2 spawnPos)
	{
		if (PigGameBase.editorActive)
		{
			ParticleMakerBlock.objList = ParticleMakerBlock.objListEditor;
		}
		else
		{
			ParticleMakerBlock.objList = ParticleMakerBlock.objListGame;
		}
		for (int i = 0; i < ParticleMakerBlock.objList.Length; i++)
		{
			if (ParticleMakerBlock.objList[i].Deleted() && MidGame.CurrentLevel().GetNewFloorTopGameplayObj(ParticleMakerBlock.objList[i]) >= 0)
			{
				ParticleMakerBlock.objList[i].Launch(spawnPos);
				return ParticleMakerBlock.objList[i];
			}
		}
		PigGameObj.CouldntGetNewObj();
		return null;
	}

	/// <summary>
	/// The level-file path always uses the game pool. It reads the saved fields into the object,
	/// then launches it at the pos that loading left there, and Launch resets the state to
	/// STATE_INIT.
	/// </summary>
	public static ParticleMakerBlock LaunchObj(StringReader scanner, bool verbose)
	{
		ParticleMakerBlock.objList = ParticleMakerBlock.objListGame;
		for (int i = 0; i < ParticleMakerBlock.objList.Length; i++)
		{
			if (ParticleMakerBlock.objList[i].Deleted() && MidGame.CurrentLevel().GetNewFloorTopGameplayObj(ParticleMakerBlock.objList[i]) >= 0)
			{
				ParticleMakerBlock.objList[i].LoadLevelData(scanner, verbose);
				ParticleMakerBlock.objList[i].Launch(ParticleMakerBlock.objList[i].pos);
				return ParticleMakerBlock.objList[i];
			}
		}
		PigGameObj.CouldntGetNewObj();
		return null;
	}

	public override bool PlayerBumped(Player bumpPlayer)
	{
		// Bumps from players, balls and other objects all return true with no side effects.
		return true;
	}

	public override bool BallBumped(BallObj bumpBall)
	{
		return true;
	}

	public bool ObjBumped(PigGameObj bumpObj, Vec2 objVel)
	{
		return true;
	}

	public override void SetState(int newState)
	{
		int previousState = this.currentState;
		this.currentState = newState;
		this.currentStateTime = 0f;
		switch (this.currentState)
		{
		case ParticleMakerBlock.STATE_INIT:
			break;
		case ParticleMakerBlock.STATE_TRIGGER:
			// The link is looked up by id each time the block triggers; if no object has that id,
			// triggerObj stays null and nothing is activated.
			this.triggerObj = this.currentLevel.FindObjByIdLevel(this.triggerObjLink);
			if (this.triggerObj != null)
			{
				this.triggerObj.TriggerActivate();
			}
			break;
		case ParticleMakerBlock.STATE_IDLE:
			break;
		default:
			return;
		}
	}

	public override void TriggerActivate()
	{
		// Only a block still in STATE_INIT reacts, so activations after the first are ignored.
		if (this.currentState == ParticleMakerBlock.STATE_INIT)
		{
			base.TriggerActivate();
			this.SetState(ParticleMakerBlock.STATE_TRIGGER);
		}
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		// currentStateTime advances by the raw step, while the effect timer uses the lm-scaled
		// step.
		float scaledStep = frameTime.GetStep() * this.lm;
		this.currentStateTime += frameTime.GetStep();
		switch (this.currentState)
		{
		case ParticleMakerBlock.STATE_INIT:
			if (this.startsActive)
			{
				this.SetState(ParticleMakerBlock.STATE_TRIGGER);
			}
			break;
		case ParticleMakerBlock.STATE_TRIGGER:
			// STATE_TRIGGER lasts one update before the block switches to STATE_IDLE.
			this.SetState(ParticleMakerBlock.STATE_IDLE);
			break;
		case ParticleMakerBlock.STATE_IDLE:
			this.fxTimer.update(scaledStep);
			if (this.fxTimer.isReady())
			{
				if (this.particleType == ParticleMakerBlock.BIG_SPARKS)
				{
					this.PlaySoundInRangeRand(MidGame.SPARKS_ZAP_SOUND1, 2, 1000f, 200f);
					this.SparksShower();
				}
			}
			break;
		default:
			return;
		}
	}

	public override void EditorDraw()
	{
		// The editor view draws frame 0. ManageDrawObjLink returns the resolved linked object, and
		// a null result clears the link id.
		this.currentAnimation.Draw(0, this.pos, this.angle, this.origin, this.scale, this.color);
		this.triggerObj = PigGameObj.ManageDrawObjLink(this.triggerObj, this.triggerObjLink, this.pos);
		if (this.triggerObj == null)
		{
			this.triggerObjLink = -1;
		}
	}

	/// <summary>
	/// Draws nothing during play; the block is only visible in the editor.
	/// </summary>
	public override void Draw()
	{
	}

	private void SparksShower()
	{
		// Schedules the next shower between 1000 and 2999 units ahead, since Rand.Next(2000)
		// yields 0 to 1999.
		this.fxTimer.reset(1000f + (float)CalnoLioBase.Rand.Next(2000));
		// staticPack is shared, so it is cleared and refilled right before LaunchGroupSpread reads
		// it. Sparks launch along the block's angle within a 90 degree range and shrink from scale
		// 4 to the block's own scale over a 2000 lifetime.
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(this.pos);
		FxInfoPack.staticPack.spawnRangeX = 16f;
		FxInfoPack.staticPack.spawnRangeY = 16f;
		FxInfoPack.staticPack.speedAdd = 0.2f;
		FxInfoPack.staticPack.speedMin = 0.2f;
		FxInfoPack.staticPack.decelSpeed = 0.0004f;
		FxInfoPack.staticPack.launchAngleRange = 90f;
		FxInfoPack.staticPack.velLaunchAngle = this.angle;
		FxInfoPack.staticPack.launchAngleIsVel = true;
		FxInfoPack.staticPack.newIdleAnimIndex = 12;
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.randomizeFrame = false;
		FxInfoPack.staticPack.endAlpha = 1f;
		FxInfoPack.staticPack.startScale = 4f;
		FxInfoPack.staticPack.spinSpeedAdd = 0f;
		FxInfoPack.staticPack.spinSpeedMin = 0f;
		FxInfoPack.staticPack.endScale = this.scale.x;
		FxInfoPack.staticPack.lifetime = 2000f;
		FxChunksGeneral.LaunchGroupSpread(7);
	}

	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int nameIndex = 0;
		// Appends the base data, then each field after its label when verbose. LoadLevelData reads
		// the fields back in the same order: particle type, link id, starts active.
		saveStr = base.SaveEditorData(saveStr, verbose);
		saveStr = PigGameObj.SaveVerbose(saveStr, ParticleMakerBlock.editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, this.particleType);
		nameIndex++;
		saveStr = PigGameObj.SaveVerbose(saveStr, ParticleMakerBlock.editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, this.triggerObjLink);
		nameIndex++;
		saveStr = PigGameObj.SaveVerbose(saveStr, ParticleMakerBlock.editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, this.startsActive);
		nameIndex++;
		return saveStr;
	}

	public override void LoadLevelData(StringReader scanner, bool verbose)
	{
		// Mirrors SaveEditorData: after the base fields, each value is read after its optional
		// verbose label.
		base.LoadLevelData(scanner, verbose);
		PigGameObj.LoadVerbose(scanner, verbose);
		this.particleType = PigGameObj.LoadInt(scanner);
		PigGameObj.LoadVerbose(scanner, verbose);
		this.triggerObjLink = PigGameObj.LoadInt(scanner);
		PigGameObj.LoadVerbose(scanner, verbose);
		this.startsActive = PigGameObj.LoadBoolean(scanner);
	}

	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int nameIndex = 0;
		// Fills three consecutive info slots starting at the shared PigGameObj.infoIndex and
		// advances it past each one.
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, ParticleMakerBlock.editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateObjLink(infoButtons[PigGameObj.infoIndex], pmenu, ParticleMakerBlock.editorNames[nameIndex], PigGameObj.infoIndex, this);
		nameIndex++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateBool(infoButtons[PigGameObj.infoIndex], pmenu, ParticleMakerBlock.editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		PigGameObj.infoIndex++;
		return infoButtons;
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		// Pushes the current field values into their info box inputs.
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[ParticleMakerBlock.EDITOR_PARTICLE_TYPE], this.particleType);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[ParticleMakerBlock.EDITOR_TRIGGER_ID], this.triggerObjLink);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[ParticleMakerBlock.EDITOR_STARTS_ACTIVE], this.startsActive);
	}

	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		// Writes the edited value to the field matching the function number; other numbers are
		// ignored.
		switch (functionNumber)
		{
		case ParticleMakerBlock.EDITOR_PARTICLE_TYPE:
			this.particleType = inputButton.GetInt();
			break;
		case ParticleMakerBlock.EDITOR_TRIGGER_ID:
			this.triggerObjLink = inputButton.GetInt();
			break;
		case ParticleMakerBlock.EDITOR_STARTS_ACTIVE:
			this.startsActive = inputButton.GetBoolean();
			break;
		}
	}

	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		// Copies the three editor fields after the base copy; the cast throws if src is not a
		// ParticleMakerBlock.
		ParticleMakerBlock particleMakerBlock = (ParticleMakerBlock)src;
		this.particleType = particleMakerBlock.particleType;
		this.triggerObjLink = particleMakerBlock.triggerObjLink;
		this.startsActive = particleMakerBlock.startsActive;
	}
}
