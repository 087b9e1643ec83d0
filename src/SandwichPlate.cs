/*
 * Runs the pooled sandwich plate for each player, which collects sandwich parts delivered by balls
 * and stacks them visually. After Launch the plate enters SETUP, which on its first update spawns
 * a YetiHand just outside the nearer side of the level and moves to IDLE. In IDLE, balls carrying
 * parts are checked against the plate, and CollHitThisBall records each new part in
 * sandwichPartHas, raises the plate's collision top and hands the ball over. When all five slots
 * are filled the plate enters FLASH_TIME, aims its hand at itself and launches rising flashes
 * until the hand starts returning, then empties and goes back to IDLE. StaticLoad keeps six game
 * and six editor instances, marked deleted on each call.
 */
using System;
using System.IO;

public sealed class SandwichPlate : AnimSpriteObj
{
	public SandwichPlate()
	{
		this.anims = new SpriteAnim[10];
		SandwichPlate.spriteAnimShared = new SpriteAnimShared[10];
		this.cellWidth = 32;
		this.cellHeight = 32;
		this.editorSinglePlacement = true;
		this.editorDoNotPlaceOnWalls = true;
		this.canDeleteInEditor = false;
		this.classType = 47;
	}

	public override void SetState(int newState)
	{
		this.currentState = newState;
		this.currentStateTime = 0f;
		switch (this.currentState)
		{
		case SandwichPlate.STATE_SETUP:
			this.PlayIdleAnim();
			break;
		case SandwichPlate.STATE_IDLE:
			this.vel.setZero();
			this.PlayIdleAnim();
			// randNextFloat cycles through steps of 0.1, so for example 0.5 gives 0.4 * (500 + 0.5
			// * 1000) = 400.
			this.waitTime = 0.4f * (SandwichPlate.waitTimeBase + SandwichPlate.randNextFloat * SandwichPlate.waitTimeAdd);
			SandwichPlate.IncRandFloat();
			break;
		case SandwichPlate.STATE_FLASH_TIME:
			// The hand is sent to the plate position, and the first flash appears there before
			// each later one moves up.
			this.myYetiHand.SetSandwichTarget(this.pos);
			this.flashPos.set(this.pos);
			this.flashCount = SandwichPlate.flashMax;
			this.flashTimer.reset();
			break;
		case SandwichPlate.STATE_GET_BALL:
			break;
		}
	}

	/// <summary>
	/// Steps the shared pseudo-random value by 0.1 and wraps it to 0 once it reaches 1, giving a
	/// repeating cycle of about ten values.
	/// </summary>
	public static void IncRandFloat()
	{
		SandwichPlate.randNextFloat += 0.1f;
		if (SandwichPlate.randNextFloat >= 1f)
		{
			SandwichPlate.randNextFloat = 0f;
		}
	}

	private void PlayIdleAnim()
	{
		// A robot player gets animation 9; otherwise plate types 0 to 3 use idle animations 0 to 3
		// and any other type leaves the current animation as it was.
		if (MidGame.staticMidGame.playerList[this.plateType].robotVersion)
		{
			this.PlayAnim(9, SandwichPlate.playSpeed);
		}
		else
		{
			switch (this.plateType)
			{
			case 0:
				this.PlayAnim(0, SandwichPlate.playSpeed);
				break;
			case 1:
				this.PlayAnim(1, SandwichPlate.playSpeed);
				break;
			case 2:
				this.PlayAnim(2, SandwichPlate.playSpeed);
				break;
			case 3:
				this.PlayAnim(3, SandwichPlate.playSpeed);
				break;
			}
		}
	}

	public override void LoadContent()
	{
		// Idle plates use cells (7,4) to (10,4) for animations 0 to 3; parts use (4,5) to (7,5),
		// and the top bread reuses the bread cell.
		int rowEnd = 64;
		int columnEnd = 64;
		int redAnim = SandwichPlate.ANIMS_IDLE_RED;
		this.InitAnim(redAnim, true, rowEnd, columnEnd, new Point(7 + redAnim, 4), 1);
		int yellowAnim = redAnim + 1;
		this.InitAnim(yellowAnim, true, rowEnd, columnEnd, new Point(7 + yellowAnim, 4), 1);
		int greenAnim = yellowAnim + 1;
		this.InitAnim(greenAnim, true, rowEnd, columnEnd, new Point(7 + greenAnim, 4), 1);
		int blueAnim = greenAnim + 1;
		this.InitAnim(blueAnim, true, rowEnd, columnEnd, new Point(7 + blueAnim, 4), 1);
		this.InitAnim(SandwichPlate.ANIMS_BREAD, true, rowEnd, columnEnd, new Point(4, 5), 1);
		this.InitAnim(SandwichPlate.ANIMS_LETTUCE, true, rowEnd, columnEnd, new Point(5, 5), 1);
		this.InitAnim(SandwichPlate.ANIMS_CHEESE, true, rowEnd, columnEnd, new Point(6, 5), 1);
		this.InitAnim(SandwichPlate.ANIMS_MEAT, true, rowEnd, columnEnd, new Point(7, 5), 1);
		this.InitAnim(SandwichPlate.ANIMS_BREAD_TOP, true, rowEnd, columnEnd, new Point(4, 5), 1);
		this.InitAnim(9, true, rowEnd, columnEnd, new Point(34, 0), 1);
		this.scale.set(3f);
		this.origin.set(0.5f);
		this.hitWidthHalf = this.plateSizeWidth;
		this.hitHeightHalf = this.plateSizeHeight;
		// Both half-sizes are scaled by scale.x: 8 * 3 = 24.
		this.hitWidthHalf *= this.scale.x;
		this.hitHeightHalf *= this.scale.x;
	}

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		this.anims[newAnimIndex] = new SpriteAnim(SandwichPlate.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, SandwichPlate.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
		SandwichPlate.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}

	/// <summary>
	/// Loads a plate from saved level data into the first free game-pool slot that registers on the
	/// floor; the data is read before Launch uses its position and plate type. Returns null when
	/// the pool is full.
	/// </summary>
	public static SandwichPlate LaunchObj(StringReader scanner, bool verbose)
	{
		SandwichPlate.objList = SandwichPlate.objListGame;
		for (int i = 0; i < SandwichPlate.objList.Length; i++)
		{
			if (SandwichPlate.objList[i].Deleted() && MidGame.CurrentLevel().GetNewFloorTopGameplayObj(SandwichPlate.objList[i]) >= 0)
			{
				SandwichPlate.objList[i].LoadLevelData(scanner, verbose);
				SandwichPlate.objList[i].Launch(SandwichPlate.objList[i].pos, SandwichPlate.objList[i].plateType);
				return SandwichPlate.objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Takes a slot from the editor pool while the editor is active, otherwise from the game pool;
	/// returns null if none is free.
	/// </summary>
	public static SandwichPlate LaunchObj(Vec2 newPos, int newPlateType)
	{
		if (PigGameBase.editorActive)
		{
			SandwichPlate.objList = SandwichPlate.objListEditor;
		}
		else
		{
			SandwichPlate.objList = SandwichPlate.objListGame;
		}
		for (int i = 0; i < SandwichPlate.objList.Length; i++)
		{
			if (SandwichPlate.objList[i].Deleted() && MidGame.CurrentLevel().GetNewFloorTopGameplayObj(SandwichPlate.objList[i]) >= 0)
			{
				SandwichPlate.objList[i].Launch(newPos, newPlateType);
				return SandwichPlate.objList[i];
			}
		}
		return null;
	}

	public void Launch(Vec2 newPos, int newPlateType)
	{
		// plateType must be set before SetState, because STATE_SETUP plays the idle animation
		// chosen by plate type.
		this.Spawn();
		this.pos.set(newPos);
		this.angle = 0f;
		this.plateType = newPlateType;
		this.SetState(SandwichPlate.STATE_SETUP);
		// Staggers start frames across plates; with one-frame animations the counter wraps back to
		// 0 after every launch.
		this.SetAnimFrame(SandwichPlate.nextAnimFrame);
		SandwichPlate.nextAnimFrame++;
		if (SandwichPlate.nextAnimFrame >= this.currentAnim.NumFrames())
		{
			SandwichPlate.nextAnimFrame = 0;
		}
		this.collRect.FindCollRect(newPos.x, newPos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		this.CollOn(false);
		this.CleanPlate();
	}

	/// <summary>
	/// Empties all part slots and undoes the growth of the collision box and the stacked height
	/// made by CollHitThisBall.
	/// </summary>
	private void CleanPlate()
	{
		this.sandwichPartCount = 0;
		for (int i = 0; i < this.sandwichPartHas.Length; i++)
		{
			this.sandwichPartHas[i] = false;
		}
		this.hitWidthHalf = this.plateSizeWidth;
		this.hitHeightHalf = this.plateSizeHeight;
		this.hitWidthHalf *= this.scale.x;
		this.hitHeightHalf *= this.scale.x;
		this.heightPartExtra = 0f;
	}

	public static void LoadTextures()
	{
	}

	public static void StaticLoad()
	{
		// Loads EightBall statics before the plates; the pools are built only once, but every call
		// marks both pools deleted.
		EightBall.StaticLoad();
		if (SandwichPlate.spriteSheet == null)
		{
			SandwichPlate.spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		if (SandwichPlate.objListGame == null)
		{
			SandwichPlate.objListGame = new SandwichPlate[6];
			for (int i = 0; i < SandwichPlate.objListGame.Length; i++)
			{
				SandwichPlate.objListGame[i] = new SandwichPlate();
				SandwichPlate.objListGame[i].LoadContent();
			}
			SandwichPlate.objListEditor = new SandwichPlate[6];
			for (int j = 0; j < SandwichPlate.objListEditor.Length; j++)
			{
				SandwichPlate.objListEditor[j] = new SandwichPlate();
				SandwichPlate.objListEditor[j].LoadContent();
			}
		}
		SandwichPlate.objList = SandwichPlate.objListGame;
		for (int k = 0; k < SandwichPlate.objList.Length; k++)
		{
			SandwichPlate.objList[k].SetDeleted();
		}
		SandwichPlate.objList = SandwichPlate.objListEditor;
		for (int l = 0; l < SandwichPlate.objList.Length; l++)
		{
			SandwichPlate.objList[l].SetDeleted();
		}
	}

	/// <summary>
	/// The plate owns its hand, so deleting the plate deletes the hand too and clears the
	/// reference; the next SETUP spawns a new one.
	/// </summary>
	public override void SetDeleted()
	{
		base.SetDeleted();
		if (this.myYetiHand != null)
		{
			this.myYetiHand.SetDeleted();
			this.myYetiHand = null;
		}
	}

	/// <summary>
	/// A part is needed when it is a known type up to PART_BREAD_TOP, not -1, and not already on
	/// the plate.
	/// </summary>
	public bool NeedsThisPart(int partTypeCheck)
	{
		return partTypeCheck <= SandwichPart.PART_BREAD_TOP && partTypeCheck != -1 && !this.sandwichPartHas[partTypeCheck];
	}

	/// <summary>
	/// Returns false without changes when the part is not needed; otherwise records it, checks
	/// whether all slots are filled, and hands the ball to the plate.
	/// </summary>
	public override bool CollHitThisBall(BallObj ballObj)
	{
		bool partAdded = false;
		int partType = ballObj.partType;
		// A second bread counts as the top slice, so one bread part fills both the bottom and top
		// slots in turn.
		if (partType == SandwichPart.PART_BREAD && this.sandwichPartHas[partType])
		{
			partType = SandwichPart.PART_BREAD_TOP;
		}
		if (this.NeedsThisPart(partType))
		{
			this.sandwichPartHas[partType] = true;
			partAdded = true;
			PigGameObj.PlaySound(MidGame.EIGHTBALL_HOLE_HIT_SOUND);
		}
		else
		{
			return false;
		}
		// The plate is full only when every one of the five slots is set, which starts the flash
		// sequence.
		bool plateFull = true;
		for (int i = 0; i < this.sandwichPartHas.Length; i++)
		{
			if (!this.sandwichPartHas[i])
			{
				plateFull = false;
			}
		}
		if (plateFull)
		{
			this.SetState(SandwichPlate.STATE_FLASH_TIME);
		}
		if (partAdded)
		{
			// Each part raises the collision top by 5 * 3 = 15; Update uses this extra height.
			this.heightPartExtra += SandwichPlate.heightPartIncrease * this.scale.x;
			// The ball gets the remapped type, so a second bread lands as the top slice.
			ballObj.partType = partType;
			ballObj.SandwichPartGoesOnPlate(this, plateFull);
		}
		return true;
	}

	private void UpdateStates(float timeStep)
	{
		this.currentStateTime += timeStep;
		switch (this.currentState)
		{
		case SandwichPlate.STATE_SETUP:
		{
			// Spawns the hand 128 units beyond whichever horizontal level edge is closer; e.g.
			// with extents 0 to 1000 and x = 300 it appears at x = -128.
			PigGameObj.scrapVec1.set(this.pos);
			float handSpawnMargin = 128f;
			float distToLeft = this.pos.x - this.currentLevel.levelExtentsMin.x;
			float distToRight = this.currentLevel.levelExtentsMax.x - this.pos.x;
			if (distToLeft < distToRight)
			{
				PigGameObj.scrapVec1.x = this.currentLevel.levelExtentsMin.x - handSpawnMargin;
			}
			else
			{
				PigGameObj.scrapVec1.x = this.currentLevel.levelExtentsMax.x + handSpawnMargin;
			}
			this.myYetiHand = YetiHand.LaunchObj(PigGameObj.scrapVec1);
			this.myYetiHand.SetSandwichMode();
			this.SetState(SandwichPlate.STATE_IDLE);
			break;
		}
		case SandwichPlate.STATE_IDLE:
			// Idle plates test the sandwich part pool for balls entering the plate's hole.
			this.CapturedBallCheckCollByHole(SandwichPart.objList);
			break;
		case SandwichPlate.STATE_FLASH_TIME:
			// Each time the 30-unit timer fires, one flash launches in the player's colour and the
			// next one starts 64 units higher and slightly smaller.
			this.flashTimer.update(timeStep);
			if (this.flashTimer.isReady())
			{
				// Camera shake is limited to on-screen plates, except in multiplayer where every
				// plate shakes it.
				if (this.OnScreen() || MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.MULTIPLAYER)
				{
					PigGameBase.camera2D.CameraShake(800f, 10f);
				}
				this.flashTimer.reset();
				FxInfoPack.staticPack.Clear();
				FxInfoPack.staticPack.startPos.set(this.flashPos);
				FxInfoPack.staticPack.newIdleAnimIndex = 0;
				FxInfoPack.staticPack.newLoopingAnim = false;
				FxInfoPack.staticPack.newRed = Player.pigColors[this.plateType].r;
				FxInfoPack.staticPack.newGreen = Player.pigColors[this.plateType].g;
				FxInfoPack.staticPack.newBlue = Player.pigColors[this.plateType].b;
				FxInfoPack.staticPack.newAlpha = Player.pigColors[this.plateType].a;
				// With flashCount 8 the flash scales from 3.8 to 1.8, and each later flash is 0.1
				// smaller at both ends.
				FxInfoPack.staticPack.startScale = 3f + (float)this.flashCount * 0.1f;
				FxInfoPack.staticPack.endScale = 1f + (float)this.flashCount * 0.1f;
				FlashObj.LaunchGroupSpread(1);
				this.flashPos.y = this.flashPos.y - 64f;
				this.flashCount--;
			}
			// Flashing ends only when the hand reports it is returning; the plate is then emptied
			// and goes back to idle.
			if (this.myYetiHand.IsReturning())
			{
				this.CleanPlate();
				this.SetState(SandwichPlate.STATE_IDLE);
			}
			break;
		case SandwichPlate.STATE_GET_BALL:
			if (this.AnimDone())
			{
				this.SetState(SandwichPlate.STATE_IDLE);
			}
			break;
		}
	}

	public override void Update(FrameTime frameTime)
	{
		float timeStep = frameTime.GetStep() * this.lm;
		if (MidGame.staticMidGame.CheckLevelGameplayRunningSpecial())
		{
			this.UpdateStates(timeStep);
		}
		// The centre moves up by heightPartExtra and the half-height grows by the same, so the
		// bottom edge stays put while the top rises by twice that amount; e.g. extra 30 and half
		// 24 span y - 84 to y + 24.
		this.collRect.FindCollRect(this.pos.x, this.pos.y - this.heightPartExtra, this.hitWidthHalf, this.hitHeightHalf + this.heightPartExtra);
		this.UpdateCollExtents();
		PigGameBase.debugDraw.DrawRect(this.collRect.min, this.collRect.max, 1f, 1f, 1f);
		base.Update(frameTime);
	}

	/// <summary>
	/// Draws each part the plate has, bottom to top, by moving pos up one layer (10 * 3 = 30) per
	/// drawn part, starting 15 above centre.
	/// </summary>
	private void DrawStackedSandwich()
	{
		this.oldPos.set(this.pos);
		float layerStep = 10f;
		this.pos.y = this.pos.y - this.scale.y * layerStep * 0.5f;
		for (int i = 0; i < this.sandwichPartHas.Length; i++)
		{
			if (this.sandwichPartHas[i])
			{
				this.PlayAnim(SandwichPlate.ANIMS_SANDWICH_START + i, SandwichPlate.playSpeed);
				this.DrawSpriteAnimCamera(this.currentAnim, 0);
				this.pos.y = this.pos.y - this.scale.y * layerStep;
			}
		}
		// Position and animation are restored because the stacking loop changed both for drawing
		// only.
		this.pos.set(this.oldPos);
		this.PlayIdleAnim();
	}

	/// <summary>
	/// In campaign 0 only the plate of type 0 gets the bow name label; in other modes every plate
	/// shows its number plateType + 1, but only when the extra symbol size is above zero.
	/// </summary>
	public void DrawEasyViewSymbol()
	{
		if ((int)MidGame.gameCampaign == 0)
		{
			if (this.plateType == 0)
			{
				PigGameBase.fontDrawer.color = new global::UnityEngine.Color(1f, 1f, 1f, 0.5f);
				// The scale works out to symbolExtraSizeIndex + 1.
				PigGameBase.fontDrawer.scale.set(2f + (float)PigSymbol.symbolExtraSizeIndex - 1f);
				PigGameBase.fontDrawer.Clear();
				PigGameBase.fontDrawer.AppendLocal(SandwichPlate.bowName);
				PigGameObj.scrapDrawVec1.set(this.pos);
				// The label goes to the left of plates within 100 units of the game width and to
				// the right of the rest, and below plates near the top (y < 150) but above the
				// rest.
				if (PigGameObj.scrapDrawVec1.x > CalnoLioBase.GameWidth - 100f)
				{
					PigGameObj.scrapDrawVec1.x -= 70f + this.hitWidthHalf;
				}
				else
				{
					PigGameObj.scrapDrawVec1.x += 50f + this.hitWidthHalf;
				}
				if (PigGameObj.scrapDrawVec1.y < 150f)
				{
					PigGameObj.scrapDrawVec1.y += this.hitWidthHalf;
				}
				else
				{
					PigGameObj.scrapDrawVec1.y -= 80f + this.hitWidthHalf;
				}
				PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
			}
		}
		else if (PigSymbol.symbolExtraSizeIndex > 0)
		{
			PigGameBase.fontDrawer.color = new global::UnityEngine.Color(1f, 1f, 1f, 0.5f);
			PigGameBase.fontDrawer.scale.set(2f + (float)PigSymbol.symbolExtraSizeIndex - 1f);
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.Append(this.plateType + 1);
			PigGameObj.scrapDrawVec1.set(this.pos);
			if (PigGameObj.scrapDrawVec1.x > CalnoLioBase.GameWidth - 100f)
			{
				PigGameObj.scrapDrawVec1.x -= 70f + this.hitWidthHalf;
			}
			else
			{
				PigGameObj.scrapDrawVec1.x += 50f + this.hitWidthHalf;
			}
			if (PigGameObj.scrapDrawVec1.y < 150f)
			{
				PigGameObj.scrapDrawVec1.y += this.hitWidthHalf;
			}
			else
			{
				PigGameObj.scrapDrawVec1.y -= 80f + this.hitWidthHalf;
			}
			PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
		}
	}

	public override void Draw()
	{
		this.DrawEasyViewSymbol();
		this.currentAnim.ClampFrameNum();
		this.DrawSpriteAnimCamera(this.currentAnim, 0);
		this.DrawStackedSandwich();
	}

	public override void EditorDraw()
	{
		if (MidGame.staticMidGame.editorActiveSimple)
		{
			this.canDeleteInEditor = false;
		}
		else
		{
			this.canDeleteInEditor = true;
		}
		// The editor shows the plain idle animation chosen by plateType, without the robot check
		// in PlayIdleAnim.
		this.currentAnim = this.anims[this.plateType];
		this.currentAnim.ClampFrameNum();
		this.DrawSpriteAnimCamera(this.currentAnim, 0);
	}

	/// <summary>
	/// Returns the nearest live plate of the requested type, or null; since the starting distance
	/// squared is 1e8, plates 10000 or more units away are never picked.
	/// </summary>
	public static PigGameObj GetObjClosest(SandwichPlate[] gameObjList, Vec2 testPos, int searchPlateType)
	{
		if (gameObjList != null)
		{
			int closestIndex = -1;
			float closestDistSq = 1E+08f;
			for (int i = 0; i < gameObjList.Length; i++)
			{
				SandwichPlate sandwichPlate = gameObjList[i];
				if (sandwichPlate != null && !sandwichPlate.Deleted())
				{
					float distSq = testPos.distanceSquared(sandwichPlate.pos);
					if (distSq < closestDistSq && sandwichPlate.plateType == searchPlateType)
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

	/// <summary>
	/// Moves the plate type by arg0 and clamps it to 0..3, e.g. 3 + 1 stays 3.
	/// </summary>
	public override bool CycleVariables(int arg0)
	{
		this.plateType += arg0;
		if (this.plateType > 3)
		{
			this.plateType = 3;
		}
		else if (this.plateType < 0)
		{
			this.plateType = 0;
		}
		return true;
	}

	/// <summary>
	/// Writes base data, the optional verbose label and then plateType, in the order LoadLevelData
	/// reads them.
	/// </summary>
	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int editorNameIndex = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);
		saveStr = PigGameObj.SaveVerbose(saveStr, SandwichPlate.editorNames[editorNameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, this.plateType);
		editorNameIndex++;
		return saveStr;
	}

	public override void LoadLevelData(StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		PigGameObj.LoadVerbose(scanner, verbose);
		this.plateType = PigGameObj.LoadInt(scanner);
	}

	/// <summary>
	/// Adds one integer input for the plate type at the shared infoIndex and advances that index.
	/// </summary>
	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int i = 0;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, SandwichPlate.editorNames[i], PigGameObj.infoIndex);
		i++;
		PigGameObj.infoIndex++;
		return infoButtons;
	}

	/// <summary>
	/// Maps plate types 0 to 3 to display names; other values give an empty suffix.
	/// </summary>
	protected string GetPlayerString(int playerNum)
	{
		switch (playerNum)
		{
		case 0:
			return "Bow";
		case 1:
			return "Sparky";
		case 2:
			return "Leif";
		case 3:
			return "Inja";
		default:
			return string.Empty;
		}
	}

	private void SetupDetails(EditorButtonBase[] infoButtons, int playerNum)
	{
		// Button slot 8 matches EDITOR_PLATE_TYPE.
		EditorButtonInput editorButtonInput = (EditorButtonInput)infoButtons[8];
		string playerString = this.GetPlayerString(playerNum);
		editorButtonInput.AddToButtonName(" " + playerString);
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		this.SetupDetails(infoButtons, this.plateType);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[8], this.plateType);
	}

	/// <summary>
	/// Only function 8 edits the plate type; input is clamped to 0..3, and updateInfoButton is
	/// raised when clamping changes it.
	/// </summary>
	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		if (functionNumber != 8)
		{
			return;
		}
		this.plateType = inputButton.GetInt();
		if (this.plateType < 0)
		{
			this.plateType = 0;
			PigGameObj.updateInfoButton = true;
		}
		if (this.plateType >= 4)
		{
			this.plateType = 3;
			PigGameObj.updateInfoButton = true;
		}
	}

	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		SandwichPlate sandwichPlate = (SandwichPlate)src;
		this.plateType = sandwichPlate.plateType;
	}

	protected static int ANIMS_BREAD = 4;

	protected static int ANIMS_LETTUCE = 5;

	protected static int ANIMS_CHEESE = 6;

	protected static int ANIMS_MEAT = 7;

	protected static int ANIMS_BREAD_TOP = 8;

	protected const int ANIMS_IDLE_RED = 0;

	protected const int ANIMS_IDLE_YELLOW = 1;

	protected const int ANIMS_IDLE_GREEN = 2;

	protected const int ANIMS_IDLE_BLUE = 3;

	protected const int ANIMS_SANDWICH_START = 4;

	protected const int ANIMS_IDLE_BUG = 9;

	protected const int ANIMS_MAX = 10;

	public static string bowName = "BOW";

	private static SpriteSheet spriteSheet = null;

	private static SpriteAnimShared[] spriteAnimShared = null;

	public const int objMax = 6;

	public static SandwichPlate[] objList;

	public static SandwichPlate[] objListGame;

	private static SandwichPlate[] objListEditor;

	private static float playSpeed = 1f;

	private static int nextAnimFrame = 0;

	private bool flipHoriz;

	private Vec2 oldPos = new Vec2(0f);

	private Vec2 flashPos = new Vec2(0f);

	/// <summary>
	/// Sets the spacing between flashes in FLASH_TIME.
	/// </summary>
	private DelayTimer flashTimer = new DelayTimer(30f);

	private static int flashMax = 8;

	private int flashCount;

	protected const int STATE_SETUP = 0;

	protected const int STATE_IDLE = 1;

	protected const int STATE_FLASH_TIME = 2;

	protected const int STATE_GET_BALL = 3;

	private float moveRange = 128f;

	private Vec2 vel = new Vec2(0f);

	private float driveSpeed = 0.3f;

	private float plateSizeWidth = 8f;

	private float plateSizeHeight = 8f;

	private static float shootProb = 0.4f;

	private static int eightBallMax = 1;

	private float waitTime;

	private static float waitTimeAdd = 1000f;

	private static float waitTimeBase = 500f;

	public int plateType;

	/// <summary>
	/// The hand spawned in SETUP; it is deleted along with the plate.
	/// </summary>
	private YetiHand myYetiHand;

	private static float heightPartIncrease = 5f;

	/// <summary>
	/// Added height of the stacked parts, which raises the collision top; CleanPlate sets it back
	/// to 0.
	/// </summary>
	private float heightPartExtra;

	public static float randNextFloat = 0f;

	private int sandwichPartCount;

	/// <summary>
	/// One slot per part type, indexed by part type; slot i is drawn with animation
	/// ANIMS_SANDWICH_START + i.
	/// </summary>
	public bool[] sandwichPartHas = new bool[5];

	public const int EDITOR_PLATE_TYPE = 8;

	private static string[] editorNames = new string[]
	{
		"Plate Type"
	};
}
