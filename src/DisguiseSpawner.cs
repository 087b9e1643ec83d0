/*
 * A level object that turns into a disguise powerup: on its first update outside the editor it
 * launches a DisguisePowerupObj of its spawnType at its position, and on the next update it
 * deletes itself. Instances come from two fixed pools of objMax, one for the game and one for the
 * editor, which StaticLoad builds once and clears on each call. LaunchObj reuses a deleted slot
 * from the right pool and Launch places it. Level files are read by LoadLevelData in the same
 * field order that SaveEditorData writes. A separate shared instance, drawDisguise, draws any of
 * the 38 disguise anims outside the pools.
 */
using System;
using System.IO;

public sealed class DisguiseSpawner : AnimSpriteObj {
	public const int objMax = 200;
	public static DisguiseSpawner[] objList;
	private static DisguiseSpawner[] objListGame;
	private static DisguiseSpawner[] objListEditor;

	//Specific props
	public int spawnType;
	private bool startsMoving;

	protected const int STATE_IDLE = 0;
	protected const int STATE_SHOOT = 1;
	protected const int STATE_DEAD = 2;
	
	private static SpriteSheet spriteSheet = null;
	private static SpriteAnimShared[] spriteAnimShared = null;
	
	private static float playSpeed = 1f;
	private static int nextAnimFrame = 0;
	
	private static float shootProb = 1f;
	
	public static DisguiseSpawner drawDisguise = null;

	//Editor stuff
	public const int EDITOR_SPAWN_TYPE = 8;
	public const int EDITOR_SHOWCASE_ONLY = 9;

	private static string[] editorNames = new string[] {"Disguise Type", "Showcase Only"};

	//Editor stuff
	public bool showcaseOnly;

	/// <summary>
	/// Both arrays hold one slot per disguise anim, 38 in all, which is the same index range that
	/// CycleAnim and InfoBoxEditValueExtra keep spawnType within.
	/// </summary>
	public DisguiseSpawner() {
		anims = new SpriteAnim[38];
		spriteAnimShared = new SpriteAnimShared[38];
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 16;
		hitHeightHalf = 16;
		editorSinglePlacement = true;
		editorDoNotPlaceOnWalls = true;
	}

	/// <summary>
	/// Only entering STATE_SHOOT has a side effect; the other states just reset the state timer.
	/// </summary>
	public override void SetState(int newState) {
		currentState = newState;
		currentStateTime = 0;
		switch (currentState) {
			case STATE_SHOOT:
				// The launch velocity starts at zero. With startsMoving it becomes a unit vector
				// turned by angle in degrees, so an angle of 90 gives about (0, 1).
				PigGameObj.scrapVec1.set(0);
				if (startsMoving) {
					PigGameObj.scrapVec1.set(1, 0);
					MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle));
				}
				// If the player already owns this disguise, showcaseOnly is forced to true on this
				// instance, and it stays true afterwards.
				if (MidGame.playerProgress.DisguiseAcquiredCheck(spawnType)) {
					showcaseOnly = true;
				}
				DisguisePowerupObj m = DisguisePowerupObj.LaunchObj(pos.x, pos.y, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, false, spawnType, showcaseOnly, null);
                m.idLevel = idLevel;
				break;
			default:
				break;
		}
	}	

	/// <summary>
	/// The sheet is read as five blocks. Anims 0–11 use row 19, columns 0–11. Anims 12–22 use row
	/// 23, columns 0–10. Anims 23–32 use row 25, columns 0–9. Anims 33–36 use row 26, columns 4, 6,
	/// 8 and 10. Anim 37 uses row 20, column 1.
	/// </summary>
	public override void LoadContent() {
		int cellWidth = 32;
		int cellHeight = 32;
		int imageOriginColumn = 0;
		int imageOriginRow = 19;

		for (int a = 0; a <= 11; a += 1) {
			InitAnim(a, true, cellWidth, cellHeight, new Point(imageOriginColumn, imageOriginRow), 1);
			imageOriginColumn += 1;
		}
		imageOriginColumn = 0;
		imageOriginRow = 23;
		for (int b = 12; b <= 22; b += 1) {
			InitAnim(b, true, cellWidth, cellHeight, new Point(imageOriginColumn, imageOriginRow), 1);
			imageOriginColumn += 1;
		}
		imageOriginColumn = 0;
		imageOriginRow = 25;
		for (int c = 23; c <= 32; c += 1) {
			InitAnim(c, true, cellWidth, cellHeight, new Point(imageOriginColumn, imageOriginRow), 1);
			imageOriginColumn += 1;
		}
		imageOriginColumn = 4;
		imageOriginRow = 26;
		for (int d = 33; d < 37; d += 1) {
			InitAnim(d, true, cellWidth, cellHeight, new Point(imageOriginColumn, imageOriginRow), 1);
			imageOriginColumn += 1;
			imageOriginColumn += 1;
		}
		imageOriginColumn = 1;
		imageOriginRow = 20;
		for (int e = 37; e < 38; e += 1) {
			InitAnim(e, true, cellWidth, cellHeight, new Point(imageOriginColumn, imageOriginRow), 1);
			imageOriginColumn += 1;
			imageOriginColumn += 1;
		}
		
		// Both hit half-sizes are scaled by scale.x, including the height.
		origin.set(0.5f);
		hitWidthHalf = 16;
		hitHeightHalf = 16;
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
		// drawDisguise is assigned before its own LoadContent runs. That call therefore sees a
		// non-null value and does not create yet another instance.
		if (drawDisguise == null) {
			drawDisguise = new DisguiseSpawner();
			drawDisguise.LoadContent();
			drawDisguise.Launch(new Vec2(0), 0);
		}
	}
	
	/// <summary>
	/// Passes the shared data already stored for this index, then writes back the anim's sharedData
	/// so that later instances built from the same index reuse it.
	/// </summary>
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames) {
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}
	
	/// <summary>
	/// Takes the first deleted slot that the current level accepts, where GetNewOtherObj returns 0
	/// or more. It returns null if the pool has no such slot. The static objList is left pointing
	/// at whichever pool was chosen.
	/// </summary>
	public static DisguiseSpawner LaunchObj(Vec2 newPos, float newAngle) {
		if (PigGameBase.editorActive) {
			objList = objListEditor;
		}
		else {
			objList = objListGame;
		}
		for (int a = 0; a < objList.Length; a++) {
			if (objList[a].Deleted()) {
				if (MidGame.CurrentLevel().GetNewOtherObj(objList[a]) >= 0) {
					//Set these variables here.
					//It comes after the Deleted check but before Launch
					objList[a].startsMoving = false;
					objList[a].Launch(newPos, newAngle);
					return objList[a];
				}
			}
		}
		return null;
	}

	public void Launch(Vec2 newPos, float newAngle) {
		// Always starts on anim 0. The starting frame comes from the static nextAnimFrame, so
		// consecutive launches begin on staggered frames. Collision is switched off.
		Spawn();
		pos.set(newPos.x, newPos.y);
		angle = newAngle;
		SetState(STATE_IDLE);
		PlayAnim(0, playSpeed);
		SetAnimFrame(nextAnimFrame);
		nextAnimFrame++;
		// With a one-frame anim, nextAnimFrame goes to 1 here and is reset to 0.
		if (nextAnimFrame >= currentAnim.NumFrames()) {
			nextAnimFrame = 0;
		}
		collRect.FindCollRect(newPos.x, newPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		CollOn(false);
	}
	
/**
 * Static for loading obj files
 */
	public static DisguiseSpawner LaunchObj(StringReader scanner, bool verbose) {
		// Loading from a file always uses the game pool, whatever the editor mode. LoadLevelData
		// fills pos and angle, and Launch then applies those values.
		objList = objListGame;
		for (int a = 0; a < objList.Length; a++) {
			if (objList[a].Deleted()) {
				if (MidGame.CurrentLevel().GetNewOtherObj(objList[a]) >= 0) {
					//Set these variables here.
					//It comes after the Deleted check but before Launch
					objList[a].startsMoving = false;
					objList[a].LoadLevelData(scanner, verbose);
					objList[a].Launch(objList[a].pos, objList[a].angle);
					return objList[a];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// The sheet and both pools are created only on the first call. Every call marks all slots in
	/// both pools deleted, and objList ends up pointing at the editor pool.
	/// </summary>
	public static void StaticLoad() {
		if (spriteSheet == null) {
			spriteSheet = new SpriteSheet("data/playeranims.png");
		}
		if (objListGame == null) {
			objListGame = new DisguiseSpawner[objMax];
			for (int a = 0; a < objListGame.Length; a++) {
				objListGame[a] = new DisguiseSpawner();
				objListGame[a].LoadContent();
			}
			objListEditor = new DisguiseSpawner[objMax];
			for (int a = 0; a < objListEditor.Length; a++) {
				objListEditor[a] = new DisguiseSpawner();
				objListEditor[a].LoadContent();
			}
		}
		objList = objListGame;
		for (int a = 0; a < objList.Length; a++) {
			objList[a].SetDeleted();
		}
		objList = objListEditor;
		for (int a = 0; a < objList.Length; a++) {
			objList[a].SetDeleted();
		}
	}	

	/// <summary>
	/// Steps the anim index by dir, wrapping within 0–37, until it finds a non-null anim, trying at
	/// most 38 times. For example, index 37 with dir +1 gives 0. The result also becomes spawnType.
	/// </summary>
	public override int CycleAnim(int dir) {
		int newAnimIndex = currentAnim.AnimIndex();
		for (int loopCycle = 0, cyContinue = 0; cyContinue == 0 && loopCycle < 38; loopCycle += 1) {
			newAnimIndex += dir;
			if (newAnimIndex >= 38) {
				newAnimIndex = 0;
			}
			else if (newAnimIndex < 0) {
				newAnimIndex = 37;
			}
			if (anims[newAnimIndex] != null) {
				cyContinue = 1; {
					PlayAnim(newAnimIndex, currentAnim.GetPlaySpeed());
				}
			}
		}
		spawnType = newAnimIndex;
		return newAnimIndex;
	}
	
	/// <summary>
	/// States run IDLE, then SHOOT (which launches the powerup), then DEAD with the slot deleted,
	/// one step per update, regardless of the elapsed time.
	/// </summary>
	private void UpdateStates(float timeStep) {
		currentStateTime += timeStep;
		switch (currentState) {
		case STATE_IDLE:
			SetState(STATE_SHOOT);
			break;
		case STATE_SHOOT:
			SetState(STATE_DEAD);
			// Deleting frees this pool slot for the next LaunchObj.
			SetDeleted();
			break;
		case STATE_DEAD:
			break;
		}
	}
	
	public override void Update(FrameTime frameTime) {
		// States advance only outside the editor, so placed spawners never fire while the level is
		// being edited.
		float newTimeStep = frameTime.GetStep() * lm;
		
		if (!PigGameBase.editorActive) {
			UpdateStates(newTimeStep);
		}
		
		base.Update(frameTime);
	}
	
	public static void DrawOutside(int animToDraw, Vec2 posToDraw, float passedZ, bool drawDark) {
        DrawOutsideInternal(animToDraw, posToDraw, 1.5f, passedZ, drawDark);
	}

	public static void DrawOutsideBig(int animToDraw, Vec2 posToDraw, float passedZ, bool drawDark) {
		DrawOutsideInternal(animToDraw, posToDraw, 3, passedZ, drawDark);
	}

	/// <summary>
	/// Borrows drawDisguise, so the first LoadContent must already have run. The scale is 1.5 or 3.
	/// The dark variant passes 0, 0, 0, 0.7 where the normal draw passes 1, 1, 1, 1.
	/// </summary>
	private static void DrawOutsideInternal(int animToDraw, Vec2 posToDraw, float dScale, float passedZ, bool drawDark) {
		drawDisguise.CollOn(false);
		drawDisguise.currentAnim = drawDisguise.anims[animToDraw];
		// Switching anims may leave the current frame number out of range for the new anim, so it
		// is clamped before drawing.
		drawDisguise.currentAnim.ClampFrameNum();
        PigGameObj.scrapDrawVec1.set(posToDraw);
        PigGameObj.scrapDrawVec2.set(dScale);
		PigGameObj.PrepScrapDrawVecsCamera(PigGameObj.scrapDrawVec1, passedZ,
				PigGameObj.scrapDrawVec2, passedZ);
		if (drawDark) {
            drawDisguise.currentAnim.Draw(PigGameObj.scrapDrawVec1, 0, drawDisguise.origin, PigGameObj.scrapDrawVec2, 0, 0, 0, 0.7f, 0);
		}
		else {
            drawDisguise.currentAnim.Draw(PigGameObj.scrapDrawVec1, 0, drawDisguise.origin, PigGameObj.scrapDrawVec2, 1, 1, 1, 1, 0);
		}
	}

	/// <summary>
	/// Shows the anim picked by spawnType. Showcase-only spawners draw a second pass with argument
	/// 1, and moving ones also get a 100-unit arrow along their angle.
	/// </summary>
	public override void EditorDraw() {
		currentAnim = anims[spawnType];
		currentAnim.ClampFrameNum();
		DrawSpriteAnimCamera(currentAnim, 0);
		if (showcaseOnly) {
			DrawSpriteAnimCamera(currentAnim, 1);
		}
		if (startsMoving) {
			PigGameBase.debugDraw.DrawArrow(pos, angle, 100, 1, 0.3f, 0.3f);
		}
	}

	/// <summary>
	/// Fields are written as spawnType and then showcaseOnly, each labelled from editorNames.
	/// LoadLevelData must read them in this same order.
	/// </summary>
	public override string SaveEditorData(string saveStr, bool verbose) {
		int editNum = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);
		
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[editNum], verbose);
		saveStr = EditObj.saveValue(saveStr, spawnType);
		editNum++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[editNum], verbose);
		saveStr = EditObj.saveValue(saveStr, showcaseOnly);
		editNum++;
		
		return saveStr;
	}
	
	public override void LoadLevelData(StringReader scanner, bool verbose) {
		// The base data is read first, matching the order in which SaveEditorData writes the base
		// fields.
		base.LoadLevelData(scanner, verbose);
		
		PigGameObj.LoadVerbose(scanner, verbose);
		spawnType = PigGameObj.LoadInt(scanner);
		PigGameObj.LoadVerbose(scanner, verbose);
		showcaseOnly = PigGameObj.LoadBoolean(scanner);
	}

	/// <summary>
	/// Fills two consecutive slots starting at the shared infoIndex and advances it past them.
	/// EDITOR_SPAWN_TYPE and EDITOR_SHOWCASE_ONLY assume these slots land at 8 and 9.
	/// </summary>
	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu) {
		int editNum = 0;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[editNum], PigGameObj.infoIndex);
		editNum++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateBool(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[editNum], PigGameObj.infoIndex);
		editNum++;
		PigGameObj.infoIndex++;
		
		return infoButtons;
	}
	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons) {
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_SPAWN_TYPE], spawnType);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_SHOWCASE_ONLY], showcaseOnly);
	}
	
	/// <summary>
	/// spawnType is clamped to 0–37, so an input of 40 becomes 37. Setting updateInfoButton makes
	/// the box show the clamped value.
	/// </summary>
	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj) {
		switch(functionNumber) {
		case EDITOR_SPAWN_TYPE:
			spawnType = inputButton.GetInt();
			if (spawnType < 0) {
				spawnType = 0;
				PigGameObj.updateInfoButton = true;
			}
			if (spawnType >= 38) {
				spawnType = 37;
				PigGameObj.updateInfoButton = true;
			}
			break;
		case EDITOR_SHOWCASE_ONLY:
			showcaseOnly = inputButton.GetBoolean();
			break;
		}
	}

	/// <summary>
	/// Apart from the base fields, only spawnType and showcaseOnly are copied; startsMoving is left
	/// unchanged.
	/// </summary>
	public override void Copy(PigGameObj src) {
		base.Copy(src);
		DisguiseSpawner newVar = (DisguiseSpawner)src;
		spawnType = newVar.spawnType;
		showcaseOnly = newVar.showcaseOnly;
	}
}
