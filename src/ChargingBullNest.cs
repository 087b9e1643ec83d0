/*
 * Each level's floor-top nests come from one of two fixed pools of 50, one for gameplay and one
 * for the editor. StaticLoad builds both pools once and marks every slot deleted. LaunchObj takes
 * the first free slot the level accepts and starts it idle, with an animation chosen from nestType
 * and whether that player is a robot. Update keeps the collision box in step with position, and
 * Draw shows a shadow, the sprite and an optional numbered marker. The editor hooks save, load,
 * cycle, edit and copy the single nestType value.
 */
using System;
using System.IO;

public sealed class ChargingBullNest : AnimSpriteObj
{
	/// <summary>
	/// Animation slots; index 4 has no constant and LoadContent never initialises it.
	/// </summary>
	protected const int ANIMS_IDLE_RED = 0;

	protected const int ANIMS_IDLE_YELLOW = 1;

	protected const int ANIMS_IDLE_GREEN = 2;

	protected const int ANIMS_IDLE_BLUE = 3;

	protected const int ANIMS_IDLE_BUG = 5;

	protected const int ANIMS_MAX = 6;

	/// <summary>
	/// NEST_* values are the valid nestType range, and PlayIdleAnim also uses nestType to index
	/// MidGame's playerList.
	/// </summary>
	public const int NEST_BOW = 0;

	public const int NEST_SPARKY = 1;

	public const int NEST_LEIF = 2;

	public const int NEST_INJA = 3;

	public const int objMax = 50;

	/// <summary>
	/// Points at either objListGame or objListEditor, whichever the last LaunchObj or StaticLoad
	/// selected.
	/// </summary>
	private static ChargingBullNest[] objList;

	private static ChargingBullNest[] objListGame;

	private static ChargingBullNest[] objListEditor;

	private static SpriteSheet spriteSheet = null;

	private static SpriteAnimShared[] spriteAnimShared = null;

	private static float playSpeed = 1f;

	/// <summary>
	/// Shared across all nests so that successive launches start on staggered frames of the idle
	/// animation.
	/// </summary>
	private static int nextAnimFrame = 0;

	private static float shootProb = 0.4f;

	private static float waitTimeAdd = 1000f;

	private static float waitTimeBase = 500f;

	private static int flashMax = 8;

	private bool flipHoriz;

	private static float defaultScale = 3f;

	private Vec2 oldPos = new Vec2(0f);

	private static float heightPartIncrease = 2f;

	/// <summary>
	/// Static, so a value set here stretches the collision box of every nest upward in Update;
	/// CleanNest resets it to 0 on each launch.
	/// </summary>
	private static float heightPartExtra = 0f;

	private string bowName = "BOW";

	protected const int STATE_IDLE = 0;

	protected const int STATE_FLASH_TIME = 1;

	private float waitTime;

	private Vec2 flashPos = new Vec2(0f);

	private int flashCount;

	private DelayTimer flashTimer = new DelayTimer(30f);

	private int nestType;

	private float moveRange = 128f;

	private Vec2 vel = new Vec2(0f);

	private float driveSpeed = 0.3f;

	private static float shakeDist = 40f;

	private DelayTimer shakeTimer = new DelayTimer(30f);

	private Vec2 shakePos = new Vec2(0f);

	private float shakeAngle;

	/// <summary>
	/// Matches the info-box button index (8) used by InfoBoxUpdateExtra and InfoBoxEditValueExtra.
	/// </summary>
	public const int EDITOR_NEST_TYPE = 8;

	private static float shakeMaxAngle = 40f;

	private static float hatchTouchSize = 24f;

	private static string[] editorNames = new string[] { "Nest Type" };

	public ChargingBullNest()
	{
		this.anims = new SpriteAnim[6];
		ChargingBullNest.spriteAnimShared = new SpriteAnimShared[6];
		base.cellWidth = 64;
		base.cellHeight = 64;
		base.hitWidthHalf = 4f;
		base.hitHeightHalf = 4f;
		base.worldType = 8;
		this.currentState = 0;
	}

	public override void SetState(int newState)
	{
		this.currentState = newState;
		base.currentStateTime = 0f;
		switch (this.currentState)
		{
		case STATE_IDLE:
			this.vel.setZero();
			PlayIdleAnim();
			// Example: if randNextFloat is 0.5, waitTime is 0.4 * (500 + 0.5 * 1000) = 400;
			// IncRandFloat then advances the shared random value so the next nest draws a
			// different one.
			this.waitTime = 0.4f * (ChargingBullNest.waitTimeBase + PillBugBase.randNextFloat * ChargingBullNest.waitTimeAdd);
			PillBugBase.IncRandFloat();
			break;
		case STATE_FLASH_TIME:
			this.flashPos.set(base.pos);
			// The flash state counts down from flashMax (8) and restarts its timer from the
			// current position.
			this.flashCount = ChargingBullNest.flashMax;
			this.flashTimer.reset();
			break;
		}
	}

	private void PlayIdleAnim()
	{
		// A robot player overrides the colour, so its nest shows the anim in slot 5 whatever
		// nestType is; otherwise nestType 0 to 3 maps straight to animation slots 0 to 3.
		if (MidGame.staticMidGame.playerList[this.nestType].robotVersion)
		{
			PlayAnim(5, ChargingBullNest.playSpeed);
		}
		else
		{
			switch (this.nestType)
			{
			case 0:
				PlayAnim(0, ChargingBullNest.playSpeed);
				break;
			case 1:
				PlayAnim(1, ChargingBullNest.playSpeed);
				break;
			case 2:
				PlayAnim(2, ChargingBullNest.playSpeed);
				break;
			case 3:
				PlayAnim(3, ChargingBullNest.playSpeed);
				break;
			}
		}
	}

	public override void LoadContent()
	{
		int row = 64;
		int column = 64;
		int firstAnimIndex = 0;
		int startColumn = 29;
		int startRow = 11;
		// All five animations start at the same sheet cell (29, 11) with 64x64 cells, so they
		// differ only by slot index.
		InitAnim(firstAnimIndex, looping: true, row, column, new Point(startColumn, startRow));
		InitAnim(1 + firstAnimIndex, looping: true, row, column, new Point(startColumn, startRow));
		InitAnim(2 + firstAnimIndex, looping: true, row, column, new Point(startColumn, startRow));
		InitAnim(3 + firstAnimIndex, looping: true, row, column, new Point(startColumn, startRow));
		InitAnim(5, looping: true, row, column, new Point(startColumn, startRow));
		scale.set(defaultScale);
		origin.set(0.5f);
		base.hitWidthHalf = 4f;
		base.hitHeightHalf = 4f;
		// Hit half-size is 4 scaled by defaultScale 3, giving 12 on each axis; CleanNest repeats
		// this same calculation.
		base.hitWidthHalf *= scale.x;
		base.hitHeightHalf *= scale.x;
	}

	private void InitAnim(int newAnimIndex, bool looping, int rowEnd, int columnEnd, Point startFrame, int frames = 1)
	{
		// Passes in whatever shared data the static array holds for this slot, then stores the
		// anim's sharedData back into it.
		this.anims[newAnimIndex] = new SpriteAnim(ChargingBullNest.spriteAnimShared[newAnimIndex], newAnimIndex, looping, ChargingBullNest.spriteSheet, base.cellWidth, base.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, base.animTimePerFrame);
		ChargingBullNest.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}

	public static ChargingBullNest LaunchObj(Vec2 newPos, int newPlateType)
	{
		if (PigGameBase.editorActive)
		{
			ChargingBullNest.objList = ChargingBullNest.objListEditor;
		}
		else
		{
			ChargingBullNest.objList = ChargingBullNest.objListGame;
		}
		for (int i = 0; i < ChargingBullNest.objList.Length; i++)
		{
			// A slot is used only if it is deleted and the current level also gives it a floor-top
			// entry; if no slot qualifies, null is returned.
			if (ChargingBullNest.objList[i].Deleted() && MidGame.CurrentLevel().GetNewFloorTopGameplayObj(ChargingBullNest.objList[i]) >= 0)
			{
				ChargingBullNest.objList[i].Launch(newPos, newPlateType);
				return ChargingBullNest.objList[i];
			}
		}
		return null;
	}

	public static ChargingBullNest LaunchObj(StringReader scanner, bool verbose)
	{
		// Level loading always fills the gameplay pool. LoadLevelData reads the position and
		// nestType, and Launch then re-applies them.
		ChargingBullNest.objList = ChargingBullNest.objListGame;
		for (int i = 0; i < ChargingBullNest.objList.Length; i++)
		{
			if (ChargingBullNest.objList[i].Deleted() && MidGame.CurrentLevel().GetNewFloorTopGameplayObj(ChargingBullNest.objList[i]) >= 0)
			{
				ChargingBullNest.objList[i].LoadLevelData(scanner, verbose);
				ChargingBullNest.objList[i].Launch(ChargingBullNest.objList[i].pos, ChargingBullNest.objList[i].nestType);
				return ChargingBullNest.objList[i];
			}
		}
		return null;
	}

	public void Launch(Vec2 newPos, int newNestType)
	{
		Spawn();
		base.pos.set(newPos);
		base.angle = 0f;
		this.nestType = newNestType;
		SetState(STATE_IDLE);
		// Example: if nextAnimFrame reaches the idle anim's frame count, it wraps to 0, so with
		// one frame every nest gets frame 0.
		SetAnimFrame(ChargingBullNest.nextAnimFrame);
		ChargingBullNest.nextAnimFrame++;
		if (ChargingBullNest.nextAnimFrame >= currentAnim.NumFrames())
		{
			ChargingBullNest.nextAnimFrame = 0;
		}
		this.shakeTimer.reset();
		this.shakePos.set(0f);
		this.shakeAngle = 0f;
		base.collRect.FindCollRect(newPos.x, newPos.y, base.hitWidthHalf, base.hitHeightHalf);
		UpdateCollExtents();
		// Nests launch with collision switched off.
		CollOn(newCollOn: false);
		CleanNest();
	}

	private void CleanNest()
	{
		base.hitWidthHalf = 4f;
		base.hitHeightHalf = 4f;
		base.hitWidthHalf *= scale.x;
		base.hitHeightHalf *= scale.x;
		ChargingBullNest.heightPartExtra = 0f;
	}

	public static void LoadTextures()
	{
	}

	public static void StaticLoad()
	{
		if (ChargingBullNest.spriteSheet == null)
		{
			ChargingBullNest.spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		if (ChargingBullNest.objListGame == null)
		{
			// Pools are created only on the first call; later calls only mark every existing slot
			// deleted in both pools.
			ChargingBullNest.objListGame = new ChargingBullNest[ChargingBullNest.objMax];
			for (int i = 0; i < ChargingBullNest.objListGame.Length; i++)
			{
				ChargingBullNest.objListGame[i] = new ChargingBullNest();
				ChargingBullNest.objListGame[i].LoadContent();
			}
			ChargingBullNest.objListEditor = new ChargingBullNest[ChargingBullNest.objMax];
			for (int j = 0; j < ChargingBullNest.objListEditor.Length; j++)
			{
				ChargingBullNest.objListEditor[j] = new ChargingBullNest();
				ChargingBullNest.objListEditor[j].LoadContent();
			}
		}
		ChargingBullNest.objList = ChargingBullNest.objListGame;
		for (int k = 0; k < ChargingBullNest.objList.Length; k++)
		{
			ChargingBullNest.objList[k].SetDeleted();
		}
		ChargingBullNest.objList = ChargingBullNest.objListEditor;
		for (int l = 0; l < ChargingBullNest.objList.Length; l++)
		{
			ChargingBullNest.objList[l].SetDeleted();
		}
	}

	private void UpdateStates(float timestep)
	{
		base.currentStateTime += timestep;
	}

	public override void Update(FrameTime frameTime)
	{
		// State time advances only while level gameplay runs, but the collision box is refreshed
		// every update.
		float step = frameTime.GetStep() * lm;
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			UpdateStates(step);
		}
		// The centre is raised by heightPartExtra and the half-height grows by the same amount, so
		// the bottom edge stays at pos.y + hitHeightHalf while the top rises by twice the extra.
		base.collRect.FindCollRect(base.pos.x, base.pos.y - ChargingBullNest.heightPartExtra, base.hitWidthHalf, base.hitHeightHalf + ChargingBullNest.heightPartExtra);
		UpdateCollExtents();
		base.Update(frameTime);
	}

	public void DrawEasyViewSymbol()
	{
		// The marker appears only in a non-zero campaign with an extra symbol size; it shows
		// nestType + 1 (1 to 4) at half alpha.
		if (MidGame.gameCampaign != 0 && PigSymbol.symbolExtraSizeIndex > 0)
		{
			PigGameBase.fontDrawer.SetColor(1f, 1f, 1f, 0.5f);
			PigGameBase.fontDrawer.scale.set(defaultScale + (float)(PigSymbol.symbolExtraSizeIndex - 1));
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.Append(nestType + 1);
			scrapDrawVec1.set(pos);
			// Near the right edge the number goes left of the nest, otherwise right of it.
			// Example: hitWidthHalf 12 and x = 50 give 112.
			if (scrapDrawVec1.x > (float)CalnoLioBase.GameWidth - 100f)
			{
				scrapDrawVec1.x -= 70f + hitWidthHalf;
			}
			else
			{
				scrapDrawVec1.x += 50f + hitWidthHalf;
			}
			// Near the top of the screen the number goes below the nest, otherwise 80 +
			// hitWidthHalf above it.
			if (scrapDrawVec1.y < 150f)
			{
				scrapDrawVec1.y += hitWidthHalf;
			}
			else
			{
				scrapDrawVec1.y -= 80f + hitWidthHalf;
			}
			PigGameBase.fontDrawer.drawString(scrapDrawVec1.x, scrapDrawVec1.y);
		}
	}

	private void DrawStackedNest()
	{
		DrawEasyViewSymbol();
		oldPos.set(base.pos);
		float partHeight = 10f;
		base.pos.y -= scale.y * partHeight * 0.5f;
		if (!MidGame.staticMidGame.frameTime.Paused())
		{
			base.pos.add(shakePos);
		}
		// pos is restored from oldPos, so the shift and shake offset above leave the stored
		// position unchanged.
		base.pos.set(oldPos);
		base.angle = 0f;
		// Re-selects the idle animation on every draw, so a change in the player's robotVersion
		// shows up immediately.
		PlayIdleAnim();
	}

	public override void Draw()
	{
		currentAnim.ClampFrameNum();
		DrawSpriteAnimCameraShadow(currentAnim, 0, PigGameObj.shadowOfsHigh);
		DrawSpriteAnimCamera(currentAnim);
		DrawStackedNest();
	}

	public override void EditorDraw()
	{
		// Editor drawing indexes anims by nestType directly and ignores robotVersion.
		currentAnim = anims[nestType];
		currentAnim.ClampFrameNum();
		DrawSpriteAnimCamera(currentAnim);
	}

	public static PigGameObj GetObjClosest(ChargingBullNest[] gameObjList, Vec2 testPos, int searchNestType)
	{
		if (gameObjList != null)
		{
			int closestIndex = -1;
			// Nests farther than 10000 units away (squared distance 1e8) are never returned.
			float closestDistSq = 1E+08f;
			for (int i = 0; i < gameObjList.Length; i++)
			{
				ChargingBullNest chargingBullNest = gameObjList[i];
				if (chargingBullNest != null && !chargingBullNest.Deleted())
				{
					float distSq = testPos.distanceSquared(chargingBullNest.pos);
					// Only nests of searchNestType compete. Null entries, deleted entries, a null
					// list or no match all give null.
					if (distSq < closestDistSq && chargingBullNest.nestType == searchNestType)
					{
						closestDistSq = distSq;
						closestIndex = i;
					}
				}
			}
			if (closestIndex > -1)
			{
				return gameObjList[closestIndex];
			}
		}
		return null;
	}

	public override bool CycleVariables(int arg0)
	{
		// Example: nestType 3 with arg0 +1 becomes 4 and is clamped back to 3.
		nestType += arg0;
		if (nestType > 3)
		{
			nestType = 3;
		}
		else if (nestType < 0)
		{
			nestType = 0;
		}
		return true;
	}

	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int nameIndex = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);
		// Write order (base data, label, nestType) must match the read order in LoadLevelData.
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, nestType);
		nameIndex++;
		return saveStr;
	}

	public override void LoadLevelData(StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		PigGameObj.LoadVerbose(scanner, verbose);
		nestType = PigGameObj.LoadInt(scanner);
	}

	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int nameIndex = 0;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		// infoIndex is shared, so the next populate step writes to the following button.
		PigGameObj.infoIndex++;
		return infoButtons;
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[8], nestType);
	}

	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		if (functionNumber == 8)
		{
			// Typed input is clamped to 0 to 3, like CycleVariables.
			nestType = Math.Max(0, Math.Min(3, inputButton.GetInt()));
		}
	}

	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		ChargingBullNest chargingBullNest = (ChargingBullNest)src;
		nestType = chargingBullNest.nestType;
	}
}
