/*
 * Card-shaped wall block that warps a player to a linked partner card. Cards are not pooled: each
 * LaunchObj builds and registers a new instance, and FinalLevelPrep turns the stored id link into
 * the partner object. A player touching an idle card sets it to bumped. On the next Update,
 * CardTransfer puts this card in cooldown and the partner in transfer; the partner then moves the
 * player to itself, moves any transfer object back to the source and plays sparkles. Cards in
 * cooldown flip by animating scale.y and go idle once the player steps off. The editor members
 * store, edit and mutually link the partner id and face type.
 */
using System.IO;
using UnityEngine;

public sealed class WallPlayingCardBlock : WallBlock
{
	/// <summary>
	/// Hit half extents start from origHitWidthHalf and origHitHeightHalf (16 by 24); LoadContent
	/// and SetState rescale them.
	/// </summary>
	public WallPlayingCardBlock()
	{
		this.cellWidth = 32;
		this.cellHeight = 48;
		this.hitWidthHalf = (float)this.origHitWidthHalf;
		this.hitHeightHalf = (float)this.origHitHeightHalf;
		this.worldType = 5;
		this.collFlags = 14;
		this.playerCanJumpAgainOnMe = false;
		this.editorSinglePlacement = true;
	}

	/// <summary>
	/// Each state resets currentStateTime. Every state except idle marks the card as used, which
	/// stops its glow in Draw.
	/// </summary>
	public override void SetState(int newState)
	{
		int previousState = this.currentState;
		this.currentState = newState;
		this.currentStateTime = 0f;
		switch (this.currentState)
		{
		// Idle undoes the cooldown flip by restoring scale.y and puts back the base box. Both axes
		// are scaled by scale.x, so at the default 2 the half extents are 32 by 48.
		case WallPlayingCardBlock.STATE_IDLE:
			this.PlayAnim(this.shapeType, this.playSpeed);
			this.scale.y = WallPlayingCardBlock.defaultScale;
			this.hitWidthHalf = (float)this.origHitWidthHalf;
			this.hitHeightHalf = (float)this.origHitHeightHalf;
			this.hitWidthHalf *= this.scale.x;
			this.hitHeightHalf *= this.scale.x;
			this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf, this.angle);
			base.UpdateCollExtents();
			break;
		// Cooldown uses a square box of twice origHitHeightHalf, e.g. 2 × 24 × 2 = 96 each way at
		// the default scale, much larger than the idle box.
		case WallPlayingCardBlock.STATE_COOLDOWN:
			this.beenUsed = true;
			this.hitWidthHalf = (float)(2 * this.origHitHeightHalf);
			this.hitHeightHalf = (float)(2 * this.origHitHeightHalf);
			this.hitWidthHalf *= this.scale.x;
			this.hitHeightHalf *= this.scale.x;
			this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf, this.angle);
			base.UpdateCollExtents();
			break;
		case WallPlayingCardBlock.STATE_TRANSFER:
			this.beenUsed = true;
			break;
		case WallPlayingCardBlock.STATE_BUMPED:
			this.beenUsed = true;
			break;
		}
	}

	/// <summary>
	/// Built once and shared by all cards: indices 0-9 are faces and 10 is the back, all on row 8
	/// of 32×48 cells. The back sits at column 20, between face 0 at column 19 and face 1 at column
	/// 21.
	/// </summary>
	public static void StaticLoad()
	{
		if (WallPlayingCardBlock.spriteAnimSet == null)
		{
			WallPlayingCardBlock.spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 48);
			WallPlayingCardBlock.spriteAnimSet.InitAnimData(10, false, 32, 32, 32, 48, new Point(20, 8), 1);
			WallPlayingCardBlock.spriteAnimSet.InitAnimData(0, false, 32, 32, 32, 48, new Point(19, 8), 1);
			WallPlayingCardBlock.spriteAnimSet.InitAnimData(1, false, 32, 32, 32, 48, new Point(21, 8), 1);
			WallPlayingCardBlock.spriteAnimSet.InitAnimData(2, false, 32, 32, 32, 48, new Point(22, 8), 1);
			WallPlayingCardBlock.spriteAnimSet.InitAnimData(3, false, 32, 32, 32, 48, new Point(23, 8), 1);
			WallPlayingCardBlock.spriteAnimSet.InitAnimData(4, false, 32, 32, 32, 48, new Point(24, 8), 1);
			WallPlayingCardBlock.spriteAnimSet.InitAnimData(5, false, 32, 32, 32, 48, new Point(25, 8), 1);
			WallPlayingCardBlock.spriteAnimSet.InitAnimData(6, false, 32, 32, 32, 48, new Point(26, 8), 1);
			WallPlayingCardBlock.spriteAnimSet.InitAnimData(7, false, 32, 32, 32, 48, new Point(27, 8), 1);
			WallPlayingCardBlock.spriteAnimSet.InitAnimData(8, false, 32, 32, 32, 48, new Point(28, 8), 1);
			WallPlayingCardBlock.spriteAnimSet.InitAnimData(9, false, 32, 32, 32, 48, new Point(29, 8), 1);
		}
	}

	/// <summary>
	/// Sets scale to defaultScale (2), so the hit box starts at half extents of 32 by 48.
	/// </summary>
	public override void LoadContent()
	{
		this.pos.x = 800f;
		this.pos.y = 800f;
		this.scale.set(WallPlayingCardBlock.defaultScale);
		this.origin.set(0.5f);
		this.hitWidthHalf = (float)this.origHitWidthHalf;
		this.hitHeightHalf = (float)this.origHitHeightHalf;
		this.hitWidthHalf *= this.scale.x;
		this.hitHeightHalf *= this.scale.x;
	}

	/// <summary>
	/// Used for cards created in code: takes the face from newShapeType and clears both contact
	/// flags. Builds the face animation and the back-card animation (index 10) that Draw shows
	/// behind the face.
	/// </summary>
	public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		this.Spawn();
		this.pos.set(spawnPos);
		this.angle = newAngle;
		this.shapeType = newShapeType;
		this.playerBumped = false;
		this.playerBumpedLast = false;
		this.currentAnimation = base.NewAnimationFull(WallPlayingCardBlock.spriteAnimSet, this.shapeType, base.animTimePerFrame, this.playSpeed);
		this.backCardAnim = base.NewAnimationFull(WallPlayingCardBlock.spriteAnimSet, 10, base.animTimePerFrame, this.playSpeed);
		this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf, this.angle);
		base.UpdateCollExtents();
	}

	/// <summary>
	/// Used after LoadLevelData: keeps the loaded shapeType and clears beenUsed so the card glows
	/// again.
	/// </summary>
	public void Launch(Vec2 spawnPos, float newAngle)
	{
		this.Spawn();
		this.pos.set(spawnPos);
		this.angle = newAngle;
		this.currentAnimation = base.NewAnimationFull(WallPlayingCardBlock.spriteAnimSet, this.shapeType, base.animTimePerFrame, this.playSpeed);
		this.backCardAnim = base.NewAnimationFull(WallPlayingCardBlock.spriteAnimSet, 10, base.animTimePerFrame, this.playSpeed);
		this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf, this.angle);
		base.UpdateCollExtents();
		this.beenUsed = false;
	}

	/// <summary>
	/// Creates a new instance on every call instead of drawing from a pool, and registers it as a
	/// floor-top gameplay object. When the level refuses, null is returned and the instance is
	/// dropped.
	/// </summary>
	public static WallPlayingCardBlock LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		WallPlayingCardBlock wallPlayingCardBlock = new WallPlayingCardBlock();
		wallPlayingCardBlock.LoadContent();
		if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(wallPlayingCardBlock) >= 0)
		{
			wallPlayingCardBlock.Launch(spawnPos, newAngle, newShapeType);
			return wallPlayingCardBlock;
		}
		return null;
	}

	/// <summary>
	/// LoadLevelData runs before Launch because the position, angle and shapeType come from the
	/// data.
	/// </summary>
	public static WallPlayingCardBlock LaunchObj(StringReader scanner, bool verbose)
	{
		WallPlayingCardBlock wallPlayingCardBlock = new WallPlayingCardBlock();
		wallPlayingCardBlock.LoadContent();
		if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(wallPlayingCardBlock) >= 0)
		{
			wallPlayingCardBlock.LoadLevelData(scanner, verbose);
			wallPlayingCardBlock.Launch(wallPlayingCardBlock.pos, wallPlayingCardBlock.angle);
			return wallPlayingCardBlock;
		}
		return null;
	}

	/// <summary>
	/// Links are resolved after all objects are loaded. An id that resolves to an object whose
	/// classType is not 61 leaves the card with no partner, so bumping it does nothing.
	/// </summary>
	public override void FinalLevelPrep()
	{
		this.cardSwapGameObj = MidGame.CurrentLevel().FindObjByIdLevel(this.cardSwapIdLink);
		if (this.cardSwapGameObj != null && this.cardSwapGameObj.classType != 61)
		{
			this.cardSwapGameObj = null;
		}
	}

	public override bool PlayerBumped(Player bumpPlayer)
	{
		// A transfer starts only from idle and only on the first frame of contact, so a player
		// still standing on a card cannot retrigger it. Contact is recorded every time for the
		// cooldown exit test in Update.
		if (this.currentState == WallPlayingCardBlock.STATE_IDLE && !this.playerBumpedLast)
		{
			this.bumpedPlayer = bumpPlayer;
			this.SetState(WallPlayingCardBlock.STATE_BUMPED);
		}
		this.playerBumped = true;
		return true;
	}

	public override bool BallBumped(BallObj bumpBall)
	{
		return true;
	}

	public override bool AirSuckBumped(Player bumpPlayer)
	{
		// Counts as hit by air suck only when the player's testAirSuck flag is set.
		return bumpPlayer.testAirSuck;
	}

	public bool ObjBumped(PigGameObj bumpObj, Vec2 objVel)
	{
		return !this.deleted;
	}

	/// <summary>
	/// Draws a trail of 30 sparkles from PigGameObj.scrapVec1 to scrapVec2, which the caller must
	/// set first. scrapVec1 is stepped along the line and ends at the far point. For a 300-unit
	/// line each step is 10, scales grow from 3 to 13.15 and lifetimes from 200 to 1360.
	/// </summary>
	private void LaunchLineSparkles(int playerType)
	{
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);
		FxInfoPack.staticPack.playSpeed = 1f;
		FxInfoPack.staticPack.speedAdd = 0.01f;
		FxInfoPack.staticPack.speedMin = 0.01f;
		FxInfoPack.staticPack.launchAngleRange = 360f;
		FxInfoPack.staticPack.newIdleAnimIndex = 7;
		FxInfoPack.staticPack.newLoopingAnim = true;
		FxInfoPack.staticPack.randomizeFrame = true;
		FxInfoPack.staticPack.startScale = 6f;
		FxInfoPack.staticPack.endScale = 3f;
		FxInfoPack.staticPack.lifetime = 1500f;
		float dimChannel = 0.2f;
		// Tint by player type: 0 red, 1 yellow, 2 green, 3 blue; any other value keeps the colour
		// left by Clear.
		switch (playerType)
		{
		case 0:
			FxInfoPack.staticPack.newRed = 1f;
			FxInfoPack.staticPack.newBlue = dimChannel;
			FxInfoPack.staticPack.newGreen = dimChannel;
			break;
		case 1:
			FxInfoPack.staticPack.newRed = 1f;
			FxInfoPack.staticPack.newBlue = dimChannel;
			FxInfoPack.staticPack.newGreen = 1f;
			break;
		case 2:
			FxInfoPack.staticPack.newRed = dimChannel;
			FxInfoPack.staticPack.newBlue = dimChannel;
			FxInfoPack.staticPack.newGreen = 1f;
			break;
		case 3:
			FxInfoPack.staticPack.newRed = dimChannel;
			FxInfoPack.staticPack.newBlue = 1f;
			FxInfoPack.staticPack.newGreen = dimChannel;
			break;
		}
		WallPlayingCardBlock.scrapDir.set(PigGameObj.scrapVec2);
		WallPlayingCardBlock.scrapDir.subtract(PigGameObj.scrapVec1);
		float lineLength = WallPlayingCardBlock.scrapDir.length();
		WallPlayingCardBlock.scrapDir.normalize();
		int sparkleCount = 30;
		float stepLength = lineLength / (float)sparkleCount;
		WallPlayingCardBlock.scrapDir.multiply(stepLength);
		for (int i = 0; i < sparkleCount; i++)
		{
			// Overrides the scale and lifetime set above, so later sparkles are bigger and last
			// longer.
			FxInfoPack.staticPack.startScale = 3f + (float)i * 0.35f;
			FxInfoPack.staticPack.endScale = 0f;
			FxInfoPack.staticPack.lifetime = 200f + (float)i * 40f;
			FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);
			FxChunksGeneral.LaunchGroupSpread(1);
			PigGameObj.scrapVec1.add(WallPlayingCardBlock.scrapDir);
		}
	}

	/// <summary>
	/// Burst of launchCount sparkles around newPos, spread 20 across and 50 vertically; mag
	/// multiplies the launch speeds.
	/// </summary>
	private void LaunchWarpSparkles(Vec2 newPos, int launchCount, float mag)
	{
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(newPos);
		FxInfoPack.staticPack.playSpeed = 1f;
		FxInfoPack.staticPack.speedAdd = 0.05f * mag;
		FxInfoPack.staticPack.speedMin = 0.02f * mag;
		FxInfoPack.staticPack.spawnRangeX = 20f;
		FxInfoPack.staticPack.spawnRangeY = 50f;
		FxInfoPack.staticPack.launchAngleRange = 360f;
		FxInfoPack.staticPack.newIdleAnimIndex = 7;
		FxInfoPack.staticPack.newLoopingAnim = true;
		FxInfoPack.staticPack.randomizeFrame = true;
		FxInfoPack.staticPack.startScale = 2f;
		FxInfoPack.staticPack.endScale = 3f;
		FxInfoPack.staticPack.lifetime = 1500f;
		FxChunksGeneral.LaunchGroupSpread(launchCount);
	}

	private void LaunchCornerSparkles(int launchCount)
	{
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(this.pos);
		Vec2 startPos = FxInfoPack.staticPack.startPos;
		startPos.x -= (float)this.cellWidth;
		Vec2 startPos2 = FxInfoPack.staticPack.startPos;
		startPos2.y -= (float)this.cellHeight;
		FxInfoPack.staticPack.playSpeed = 1f;
		FxInfoPack.staticPack.speedAdd = 0.015f;
		FxInfoPack.staticPack.speedMin = 0.005f;
		FxInfoPack.staticPack.spawnRangeX = 15f;
		FxInfoPack.staticPack.spawnRangeY = 15f;
		FxInfoPack.staticPack.launchAngleRange = 360f;
		FxInfoPack.staticPack.newIdleAnimIndex = 7;
		FxInfoPack.staticPack.newLoopingAnim = true;
		FxInfoPack.staticPack.randomizeFrame = true;
		FxInfoPack.staticPack.startScale = 2f;
		FxInfoPack.staticPack.endScale = 5f;
		FxInfoPack.staticPack.lifetime = 1500f;
		FxChunksGeneral.LaunchGroupSpread(launchCount);
	}

	/// <summary>
	/// Two-phase handshake between linked cards. On the bumped card, it puts itself into cooldown,
	/// forces the partner into transfer and then calls the partner, whose transfer branch does the
	/// move. The partner must be set to transfer before that call, or the call would do nothing.
	/// Without a partner the card stays in bumped.
	/// </summary>
	public void CardTransfer(Player playerToTrans, WallPlayingCardBlock cardComingFrom)
	{
		if (this.currentState == WallPlayingCardBlock.STATE_BUMPED)
		{
			WallPlayingCardBlock wallPlayingCardBlock = (WallPlayingCardBlock)this.cardSwapGameObj;
			if (this.cardSwapGameObj != null)
			{
				this.SetState(WallPlayingCardBlock.STATE_COOLDOWN);
				wallPlayingCardBlock.SetState(WallPlayingCardBlock.STATE_TRANSFER);
				wallPlayingCardBlock.CardTransfer(this.bumpedPlayer, this);
				this.LaunchWarpSparkles(wallPlayingCardBlock.pos, 10, 1f);
			}
		}
		else if (this.currentState == WallPlayingCardBlock.STATE_TRANSFER)
		{
			// The transfer object is looked up at this card's position before the player arrives,
			// then moved to the source card, so it trades places with the player.
			PigGameObj pigGameObj = MidGame.CurrentLevel().FindTransferObjByPos(this.pos);
			playerToTrans.TransferPosSet(this.pos);
			PigGameObj.PlaySound(MidGame.CARD_WARP_SOUND);
			this.LaunchWarpSparkles(playerToTrans.pos, 20, 1f);
			if (pigGameObj != null)
			{
				pigGameObj.Pos(cardComingFrom.pos);
			}
			// LaunchLineSparkles reads its endpoints from these shared scratch vectors.
			PigGameObj.scrapVec1.set(cardComingFrom.pos);
			PigGameObj.scrapVec2.set(this.pos);
			this.LaunchLineSparkles(playerToTrans.pigType);
			this.SetState(WallPlayingCardBlock.STATE_COOLDOWN);
		}
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		float step = frameTime.GetStep() * this.lm;
		this.currentStateTime += step;
		this.glowTime += step;
		int state = this.currentState;
		if (state != WallPlayingCardBlock.STATE_IDLE)
		{
			if (state != WallPlayingCardBlock.STATE_COOLDOWN)
			{
				if (state != WallPlayingCardBlock.STATE_TRANSFER)
				{
					// Bumped lasts one Update: the transfer runs and bumpedPlayer is released.
					if (state == WallPlayingCardBlock.STATE_BUMPED)
					{
						this.CardTransfer(this.bumpedPlayer, this);
						this.bumpedPlayer = null;
					}
				}
			}
			else
			{
				// flipScale equals 2 cos(6πt/1000), giving three full cycles per 1000 units. It
				// starts at 2, crosses zero near 83 and reaches −2 at about 167. The face shows
				// while it is positive and the back (index 10) while it is negative, with the
				// animation swapped only on sign changes.
				float flipScale = 2f * Mathf.Sin(3f * (6.28318548f * this.currentStateTime / 1000f) + 1.57079637f);
				this.scale.y = flipScale;
				if (flipScale > 0f && this.flipped)
				{
					this.PlayAnim(this.shapeType, this.playSpeed);
					this.flipped = false;
				}
				else if (flipScale < 0f && !this.flipped)
				{
					this.PlayAnim(10, this.playSpeed);
					this.flipped = true;
				}
				// Leaves cooldown after 1000 units only if the player touched the card neither
				// this frame nor last; otherwise it keeps flipping until they step off.
				if (this.currentStateTime >= 1000f && !this.playerBumpedLast && !this.playerBumped)
				{
					this.SetState(WallPlayingCardBlock.STATE_IDLE);
				}
			}
		}
		else if (!this.beenUsed)
		{
			this.sparkTimer.update(step);
			if (this.sparkTimer.isReady())
			{
				this.sparkTimer.reset();
			}
		}
		// Shifts the contact flag into playerBumpedLast and clears it, so a frame without a
		// PlayerBumped call counts as no contact.
		this.playerBumpedLast = this.playerBumped;
		this.playerBumped = false;
	}

	public void cardLink()
	{
		// Makes the link mutual: the partner now points back at this card and saves its idLevel.
		// Clearing idUpdated stops EditorDraw from repeating this.
		if (this.cardSwapGameObj is WallPlayingCardBlock)
		{
			WallPlayingCardBlock linkedCard = (WallPlayingCardBlock)this.cardSwapGameObj;
			linkedCard.cardSwapGameObj = this;
			linkedCard.cardSwapIdLink = this.idLevel;
		}
		this.idUpdated = false;
	}

	public override void Draw()
	{
		// Before first use in play, a back card pulses behind the face. Glow is 0.5 sin(0.03 t),
		// so the scale is 2.5 ± 0.3 and brightness 1 − glow ranges from 0.5 to 1.5, with red full
		// and green and blue halved. Colour and scale are restored before the face is drawn, and
		// scale.y is saved so the cooldown flip survives.
		if (!this.beenUsed && !PigGameBase.editorActive)
		{
			float glowAmplitude = 0.5f;
			float glow = glowAmplitude * Mathf.Sin(this.glowTime * 0.03f);
			float scaleAdd = glow * 0.6f;
			float y = this.scale.y;
			this.Scale(WallPlayingCardBlock.beenUsedScale + scaleAdd, WallPlayingCardBlock.beenUsedScale + scaleAdd);
			float brightness = 1f - glow;
			this.SetColor(brightness, 0.5f * brightness, 0.5f * brightness, 1f);
			base.DrawSpriteAnimationCamera(0, this.backCardAnim);
			this.SetColor(1f, 1f, 1f, 1f);
			base.Scale(WallPlayingCardBlock.defaultScale, y);
		}
		base.DrawSpriteAnimationCamera(0, this.currentAnimation);
	}

	public override void EditorDraw()
	{
		this.Draw();
		// Keeps the editor link drawn and resolved, storing a lost link as −1. After an edit to
		// the link id, a nonzero id is made mutual. shapeType then follows whatever animation the
		// editor now shows.
		this.cardSwapGameObj = PigGameObj.ManageDrawObjLink(this.cardSwapGameObj, this.cardSwapIdLink, this.pos);
		if (this.cardSwapGameObj == null)
		{
			this.cardSwapIdLink = -1;
		}
		if (this.idUpdated && this.cardSwapIdLink != 0)
		{
			this.cardLink();
		}
		this.shapeType = this.GetAnimIndex();
	}

	/// <summary>
	/// Writes the link id, then the shape type; LoadLevelData reads them in the same order, so both
	/// must change together.
	/// </summary>
	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int nameIndex = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);
		saveStr = PigGameObj.SaveVerbose(saveStr, WallPlayingCardBlock.editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, this.cardSwapIdLink);
		nameIndex++;
		saveStr = PigGameObj.SaveVerbose(saveStr, WallPlayingCardBlock.editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, this.shapeType);
		nameIndex++;
		return saveStr;
	}

	public override void LoadLevelData(StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		PigGameObj.LoadVerbose(scanner, verbose);
		this.cardSwapIdLink = PigGameObj.LoadInt(scanner);
		PigGameObj.LoadVerbose(scanner, verbose);
		this.shapeType = PigGameObj.LoadInt(scanner);
	}

	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int nameIndex = 0;
		// Adds the link and type buttons at the running PigGameObj.infoIndex; InfoBoxUpdateExtra
		// and InfoBoxEditValueExtra assume they land at slots 8 and 9.
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateObjLink(infoButtons[PigGameObj.infoIndex], pmenu, WallPlayingCardBlock.editorNames[nameIndex], PigGameObj.infoIndex, this);
		nameIndex++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, WallPlayingCardBlock.editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		PigGameObj.infoIndex++;
		return infoButtons;
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[8], this.cardSwapIdLink);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[9], this.shapeType);
		EditorButtonInput editorButtonInput = (EditorButtonInput)infoButtons[9];
		string typeName = string.Empty;
		// Appends a label for the current type; 10, the back card, and any out-of-range value show
		// as No type.
		switch (this.shapeType)
		{
		case 0:
			typeName = "King";
			break;
		case 1:
			typeName = "Queen";
			break;
		case 2:
			typeName = "Jack";
			break;
		case 3:
			typeName = "Ace";
			break;
		case 4:
			typeName = "Bow";
			break;
		case 5:
			typeName = "Sparky";
			break;
		case 6:
			typeName = "Leif";
			break;
		case 7:
			typeName = "Inja";
			break;
		case 8:
			typeName = "Pool";
			break;
		case 9:
			typeName = "Target";
			break;
		default:
			typeName = "No type";
			break;
		}
		editorButtonInput.AddToButtonName(" " + typeName);
	}

	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		switch (functionNumber)
		{
		case 8:
			this.cardSwapIdLink = inputButton.GetInt();
			// Flags EditorDraw to make the new link mutual.
			this.idUpdated = true;
			break;
		case 9:
			this.shapeType = inputButton.GetInt();
			// Clamps to 0-10, e.g. entering 12 stores 10 and asks for the info button to refresh.
			if (this.shapeType < 0)
			{
				this.shapeType = 0;
				PigGameObj.updateInfoButton = true;
			}
			if (this.shapeType > 10)
			{
				this.shapeType = 10;
				PigGameObj.updateInfoButton = true;
			}
			this.PlayAnim(this.shapeType, 1f);
			break;
		}
	}

	public override void Copy(PigGameObj src)
	{
		// Copies the link id and face, so a copy points at the same partner.
		base.Copy(src);
		WallPlayingCardBlock wallPlayingCardBlock = (WallPlayingCardBlock)src;
		this.cardSwapIdLink = wallPlayingCardBlock.cardSwapIdLink;
		this.shapeType = wallPlayingCardBlock.shapeType;
	}

	private static int nextAnimFrame = 0;

	private static float centerMoveRange = 7f;

	/// <summary>
	/// Normal card scale; idle restores scale.y to it.
	/// </summary>
	private static float defaultScale = 2f;

	/// <summary>
	/// Base scale of the pulsing back card drawn behind an unused card.
	/// </summary>
	private static float beenUsedScale = 2.5f;

	public float playSpeed = 0.5f;

	private static SpriteAnimationSet spriteAnimSet;

	private Vec2 startSide = new Vec2();

	private Vec2 diffSide = new Vec2();

	private float diffLenSquared = 1f;

	private float slideSpeed = 0.35f;

	/// <summary>
	/// Level id of the partner card; −1 means none.
	/// </summary>
	private int cardSwapIdLink = -1;

	private DelayTimer sparkTimer = new DelayTimer(400f);

	private const float cooldownTime = 1000f;

	private const int STATE_IDLE = 0;

	private const int STATE_COOLDOWN = 1;

	private const int STATE_TRANSFER = 2;

	private const int STATE_BUMPED = 3;

	private int shapeType;

	public const int ANIMS_KING = 0;

	public const int ANIMS_QUEEN = 1;

	public const int ANIMS_JACK = 2;

	public const int ANIMS_ACE = 3;

	public const int ANIMS_BOW = 4;

	public const int ANIMS_SPARKY = 5;

	public const int ANIMS_LEIF = 6;

	public const int ANIMS_INJA = 7;

	public const int ANIMS_POOL = 8;

	public const int ANIMS_TARGET = 9;

	public const int ANIMS_BACK_CARD = 10;

	/// <summary>
	/// Unscaled hit half extents, rescaled by scale.x in LoadContent and SetState.
	/// </summary>
	private int origHitWidthHalf = 16;

	private int origHitHeightHalf = 24;

	private bool flipped;

	private bool playerBumped;

	/// <summary>
	/// Contact flag from the previous frame, used for edge-triggered bumps and the cooldown exit.
	/// </summary>
	private bool playerBumpedLast;

	private SpriteAnimation backCardAnim;

	private bool idUpdated;

	private static Vec2 scrapDir = new Vec2(0f);

	private PigGameObj cardSwapGameObj;

	private Player bumpedPlayer;

	/// <summary>
	/// Set by any non-idle state; it turns off the glow and the idle spark timer until Launch from
	/// level data clears it.
	/// </summary>
	private bool beenUsed;

	private float glowTime;

	/// <summary>
	/// Labels shared by SaveEditorData and InfoBoxPopulateExtra, in button order.
	/// </summary>
	private static string[] editorNames = new string[]
	{
		"Card Swap Id Link",
		"Card type:"
	};

	public const int EDITOR_CARDSWAP_LINK = 8;

	public const int EDITOR_CARDTYPE_LINK = 9;
}
