/*
 * Shows a scrolling list of disguise buttons and changes the current player's disguise as the
 * player browses it. LoadContent builds one button per disguise slot, where the actioner index
 * equals the disguise index. ResetButtons fills the scroll list with acquired disguises first and
 * greyed "???" entries after them, and records each slot's row in displayOrder. Update applies
 * whichever disguise button gains focus, so moving through the list previews each disguise live.
 * MenuDraw draws its name, the acquired count, its pros and cons, and the player posed at a fixed
 * preview spot; that spot is also where the change flash appears.
 */
using UnityEngine;
using Rewired;

public sealed class MenuDisguises : PigMenuScrollBar
{
    /// <summary>
    /// Icon set whose animations are handed to the disguise buttons at a scale of 4.
    /// </summary>
    private PigDisguiseIcons buttonArt;

	public const int QUIT_BUTTON = 81;

	public const int UP_BUTTON = 82;

	public const int DOWN_BUTTON = 83;

	public const int SLIDER_BUTTON = 84;

	public static string swapStr = "MENU_OPTIONS_DISGUISE_0_SWAP";

	/// <summary>
	/// Indexed by disguise number, not by row; ResetButtons decides their order in the scroll list.
	/// </summary>
	private PigGameButton[] disguiseButtons = new PigGameButton[38];

	/// <summary>
	/// Maps a disguise index to its row in the scroll list. It is the identity until ResetButtons
	/// reorders it, and DisguiseAtRow does the reverse lookup.
	/// </summary>
	private int[] displayOrder = new int[38];

	public const int STATE_BOUGHT_TIME = 9;

	/// <summary>
	/// Screen position of the player preview, saved each frame by MenuDraw so that
	/// UpdateDisguiseByIndex can start the flash on the preview.
	/// </summary>
	private float pigScreenPosX;

	private float pigScreenPosY;

	protected FontDrawer fontDrawer2;

	private Vec2 fontVec1 = new Vec2(0f);

	private Vec2 fontScrapVec1 = new Vec2(0f);

	private Vec2 fontScrapVec2 = new Vec2(0f);

	/// <summary>
	/// countActive and countMax are drawn as "active / max"; both are set in ResetButtons.
	/// </summary>
	private int countMax;

	private int countActive;

	private NinePartSprite topFrame;

	private int playerNum;

	/// <summary>
	/// Last focused button seen by Update, so a disguise is applied once per focus change and not
	/// every frame.
	/// </summary>
	private ButtonBase oldButton;

	public MenuDisguises()
	{
		drawRunningGame = true;
		updateGame = true;
		fontDrawer2 = new FontDrawer(MidGame.talkFont);
		doesTransition = true;
		drawBackgroundSprite = false;
		centerBox = PigGameExpandBack.BOX_TYPE.PINK;
		centerBoxAutoPos = false;
	}

	public override void SetState(int newState)
	{
		base.SetState(newState);

		// On start-up the pink backdrop is sent toward a full-screen size centred on screen.
		switch (currentState)
		{
			case STATE_START_UP:
				MidGame.backAreaPink.SetTargetPos(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
				MidGame.backAreaPink.SetTargetSize(CalnoLioBase.GameWidth * 1f, CalnoLioBase.GameHeight * 1f);
				break;

			case STATE_ACTIVE:
				break;
		}
	}

	public override void MenuUpdate(FrameTime frameTime)
	{
		base.MenuUpdate(frameTime);
	}

	public override void LoadContent()
	{
		base.LoadContent();
		buttonManager = new ButtonPositionManager(this);
		buttonManager.setSpacing(0f, buttonSpacing);
		buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2 - 230, CalnoLioBase.GameHeight / 2);
		setButtonManager(buttonManager);
		buttonArt = new PigDisguiseIcons();
		buttonArt.LoadContent();
		float iconScale = 4f;
		buttonArt.Scale(iconScale);
		// Stops at the shorter of the disguise table and the 38 slots, so any slot beyond the
		// table keeps a null button.
		for (int i = 0; i < PigDisguise.DisguiseInfo.Length && i < disguiseButtons.Length; i++)
		{
			disguiseButtons[i] = new PigGameButton(this, PigDisguise.DisguiseInfo[i].getName(), new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(i, 0), 0);
			disguiseButtons[i].buttonAnim = buttonArt.anims[i];
			disguiseButtons[i].buttonAnimScale = iconScale;
			displayOrder[i] = i;
		}
		quitButton = new PigGameButton(this, MenuOptions.backStr, new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(QUIT_BUTTON, 0), 0);
		quitButton.manualDraw = true;
		upButtonGraphic = new SpriteObj(PigGameButton.defaultBackTexture, "up button on");
		upButton = new PigGameButton(this, "", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(UP_BUTTON, 0), 0);
		upButton.buttonGraphic = upButtonGraphic;
		upButton.buttonGraphic.origin = new Vec2(0.5f);
		upButton.buttonGraphic.Scale(2f);
		upButton.backgroundBoxDraw = false;
		upButton.manualDraw = true;
		downButtonGraphic = new SpriteObj(PigGameButton.defaultBackTexture, "down button on");
		downButton = new PigGameButton(this, "", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(DOWN_BUTTON, 0), 0);
		downButton.buttonGraphic = downButtonGraphic;
		downButton.buttonGraphic.origin = new Vec2(0.5f);
		downButton.buttonGraphic.Scale(2f);
		downButton.backgroundBoxDraw = false;
		downButton.manualDraw = true;
		sliderButtonGraphic = new SpriteObj(PigGameButton.defaultBackTexture, "slider button ball");
		sliderButton = new PigGameButton(this, "", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(SLIDER_BUTTON, 0), 0);
		sliderButton.buttonGraphic = sliderButtonGraphic;
		sliderButton.buttonGraphic.origin = new Vec2(0.5f);
		sliderButton.buttonGraphic.Scale(2f);
		sliderButton.manualDraw = true;
		sliderButton.usesTouchedDownForFocus = true;
		// Wide frame behind the title text, centred horizontally and raised 250 above screen
		// centre.
		topFrame = PigGameButton.getBackgroundObject(PigGameButton.defaultBackTexture, Color.white);
		topFrame.setHeight(340f);
		topFrame.setWidth(1024f);
		topFrame.Pos((float)(CalnoLioBase.GameWidth / 2) - topFrame.getWidth() * 0.5f, (float)(CalnoLioBase.GameHeight / 2) - 250f - topFrame.getHeight() * 0.5f);
		float frameShade = 1f;
		topFrame.SetColor(frameShade, frameShade, frameShade);
		sliderBack = PigGameButton.getBackgroundObjectOff(PigGameButton.defaultBackTexture, Color.white);
		// The slider track spans sliderTopY to sliderBotY and starts with zero width.
		sliderBack.setHeight(sliderBotY - sliderTopY);
		sliderBack.setWidth(0f);
		sliderBack.Pos(buttonManager.DrawOffset().x + sliderOfsX, buttonManager.DrawOffset().y);
		SetState(STATE_ACTIVE);
		backSprite.SetColor(0f, 0f, 0f, 0.7f);
	}

	/// <summary>
	/// Steps the scroll index one row at a time, wrapping at either end, until it reaches an
	/// acquired disguise or has taken stopCount steps. The index is passed to DisguiseAcquiredCheck
	/// as a disguise number. Example: with end index 37 and view size 6, the last top row is 32, so
	/// moving down from 32 wraps to the start index.
	/// </summary>
	private void ScrollButtonsWrap(bool upDir, bool doExternal)
	{
		if (upDir)
		{
			upButton.SetOnSelectTimer();
			int stepsTaken = 0;
			int stopCount = buttonScrollEndIndex - buttonScrollViewSize + 1;
			while (true)
			{
				buttonScrollCurrentIndex -= 1f;
				if (buttonScrollCurrentIndex < buttonScrollStartIndex)
				{
					buttonScrollCurrentIndex = buttonScrollEndIndex - buttonScrollViewSize + 1;
				}
				stepsTaken++;
				if (stepsTaken >= stopCount || MidGame.playerProgress.DisguiseAcquiredCheck((int)buttonScrollCurrentIndex))
				{
					break;
				}
			}
		}
		else
		{
			downButton.SetOnSelectTimer();
			int stepsTaken = 0;
			int stopCount = buttonScrollEndIndex - buttonScrollViewSize + 1;
			while (true)
			{
				buttonScrollCurrentIndex += 1f;
				if (buttonScrollCurrentIndex > (float)(buttonScrollEndIndex - buttonScrollViewSize + 1))
				{
					buttonScrollCurrentIndex = buttonScrollStartIndex;
				}
				stepsTaken++;
				if (stepsTaken >= stopCount || MidGame.playerProgress.DisguiseAcquiredCheck((int)buttonScrollCurrentIndex))
				{
					break;
				}
			}
		}
		if (doExternal)
		{
			UpdateScrollButtonActiveExternalAll();
		}
		else
		{
			UpdateScrollButtonActive();
		}
	}

	/// <summary>
	/// Advances to the next acquired disguise, wrapping from 37 back to 0. After 38 steps the
	/// search ends on the starting slot; UpdateDisguiseByIndex ignores that slot if it is not
	/// acquired.
	/// </summary>
	public void GoToNextDisguiseExternal()
	{
		int disguiseIndex = MidGame.CurrentPlayer().disguiseType;
		int stepsTaken = 0;
		int slotCount = disguiseButtons.Length;
		while (true)
		{
			disguiseIndex++;
			if (disguiseIndex >= disguiseButtons.Length)
			{
				disguiseIndex = 0;
			}
			stepsTaken++;
			if (stepsTaken >= slotCount || MidGame.playerProgress.DisguiseAcquiredCheck(disguiseIndex))
			{
				break;
			}
		}
		UpdateDisguiseByIndex(disguiseIndex);
	}

	/// <summary>
	/// Mirror of GoToNextDisguiseExternal that steps backward, wrapping from 0 to 37.
	/// </summary>
	public void GoToPrevDisguiseExternal()
	{
		int disguiseIndex = MidGame.CurrentPlayer().disguiseType;
		int stepsTaken = 0;
		int slotCount = disguiseButtons.Length;
		while (true)
		{
			disguiseIndex--;
			if (disguiseIndex < 0)
			{
				disguiseIndex = disguiseButtons.Length - 1;
			}
			stepsTaken++;
			if (stepsTaken >= slotCount || MidGame.playerProgress.DisguiseAcquiredCheck(disguiseIndex))
			{
				break;
			}
		}
		UpdateDisguiseByIndex(disguiseIndex);
	}

	/// <summary>
	/// Rebuilds the list in two passes so acquired disguises come first. Example: if only 0 and 5
	/// are acquired, disguise 0 gets row 0 and 5 gets row 1, then 1 gets row 2, 2 gets row 3, and
	/// so on. Every slot lands in one of the two passes.
	/// </summary>
	private void ResetButtons()
	{
		buttonList.Clear();
		buttonScrollList.Clear();
		buttonManager.reset();
		float w = 580f;
		int buttonCount = 0;
		PigGameButton firstRowButton = null;
		PigGameButton lastRowButton = null;
		countMax = disguiseButtons.Length;
		countActive = 0;
		int row = 0;
		for (int i = 0; i < disguiseButtons.Length; i++)
		{
			if (MidGame.playerProgress.DisguiseAcquiredCheck(i))
			{
				if (firstRowButton == null)
				{
					firstRowButton = disguiseButtons[i];
				}
				addButtonScroll(disguiseButtons[i]);
				disguiseButtons[i].setName(PigDisguise.DisguiseInfo[i].getName());
				disguiseButtons[i].SetForceSize(w, 1f);
				disguiseButtons[i].greyedOut = false;
				countActive++;
				displayOrder[i] = row;
				row++;
				lastRowButton = disguiseButtons[i];
				buttonCount++;
			}
		}
		for (int j = 0; j < disguiseButtons.Length; j++)
		{
			if (!MidGame.playerProgress.DisguiseAcquiredCheck(j))
			{
				if (firstRowButton == null)
				{
					firstRowButton = disguiseButtons[j];
				}
				addButtonScroll(disguiseButtons[j]);
				disguiseButtons[j].SetForceSize(w, 1f);
				disguiseButtons[j].greyedOut = true;
				disguiseButtons[j].setName("???");
				displayOrder[j] = row;
				row++;
				lastRowButton = disguiseButtons[j];
				buttonCount++;
			}
		}
		buttonScrollStartIndex = 0;
		// The scroll range covers every row that was added, acquired or not.
		buttonScrollEndIndex = buttonCount - 1;
		buttonScrollCurrentIndex = 0f;
		LinkAllButtonsVertically();
		addButton(quitButton);
		SetBackButton(quitButton);
		// Links the quit button after the last row in both directions, replacing that row's link
		// from LinkAllButtonsVertically.
		if (lastRowButton != null)
		{
			lastRowButton.setNextButton(0, quitButton);
			quitButton.setNextButton(3, lastRowButton);
		}
		if (firstRowButton != null)
		{
			firstRowButton.setNextButton(3, null);
		}
		// The up, down and slider controls are added only when the rows outnumber the visible
		// view; otherwise they are switched off.
		if (buttonCount > buttonScrollViewSize)
		{
			scrollBarActive = true;
			addButton(upButton);
			addButton(downButton);
			addButton(sliderButton);
			UpdateScrollButtonActive();
		}
		else
		{
			scrollBarActive = false;
			upButton.active = false;
			downButton.active = false;
			sliderButton.active = false;
		}
	}

	public override void resetMenu()
	{
		base.resetMenu();
		ResetButtons();
		buttonScrollCurrentIndex = 0f;
		Player player = MidGame.CurrentPlayer();
		// Scrolls so the row holding the worn disguise is in view, then focuses that row's button.
		// Clearing focus first lets Update see a focus change.
		buttonScrollCurrentIndex = displayOrder[player.disguiseType];
		UpdateScrollButtonActive();
		ScrollButtons(true);
		setCurrentButton(null);
		setCurrentButton(buttonScrollList[displayOrder[player.disguiseType]]);
		MidGame.backAreaPink.SetAlpha(0f);
		MidGame.backAreaPink.DrawOffset(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
		MidGame.backAreaPink.setSize(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
		SetState(STATE_ACTIVE);
	}

	public override void MenuDraw()
	{
		base.MenuDraw();
		float previewLift = 270f;
		PigGameBase.fontDrawer.scale.set(1f);
		PigGameBase.fontDrawer.color = new Color(255f, 255f, 255f, 255f);
		Player player = MidGame.CurrentPlayer();
		topFrame.Draw();
		float textY = 150f;
		PigGameBase.fontDrawer.Clear();
		// The heading names the worn disguise, so it follows focus changes that Update applies.
		PigGameBase.fontDrawer.AppendLocal(PigDisguise.DisguiseInfo[player.disguiseType].getName());
		PigGameBase.fontDrawer.drawString((float)(CalnoLioBase.GameWidth / 2) - PigGameBase.fontDrawer.getWidth() * 0.5f, textY, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 3f, 12f);
		textY -= 50f;
		PigGameBase.fontDrawer.Clear();
		PigGameBase.fontDrawer.scale.set(0.8f);
		PigGameBase.fontDrawer.Append(countActive);
		PigGameBase.fontDrawer.Append(" / ");
		PigGameBase.fontDrawer.Append(countMax);
		PigGameBase.fontDrawer.drawString((float)CalnoLioBase.GameWidth * 0.5f - PigGameBase.fontDrawer.getWidth() * 0.5f + 350f, textY, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 1f, 1f, 1f, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 3f, 12f);
		PigGameBase.fontDrawer.Clear();
		PigGameBase.fontDrawer.AppendLocal(swapStr);
		PigGameBase.fontDrawer.drawString((float)(CalnoLioBase.GameWidth / 2) - PigGameBase.fontDrawer.getWidth() * 0.5f - 400f, textY, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 1f, 1f, 1f, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 3f, 12f);
		fontVec1.set((float)(CalnoLioBase.GameWidth / 2) - 400f, (float)(CalnoLioBase.GameHeight / 2) - previewLift + 60f);
		fontDrawer2.scale.set(1f);
		fontDrawer2.color = MenuGetNewDisguise.proColor;
		fontDrawer2.Clear();
		fontDrawer2.AppendLocal(MenuGetNewDisguise.proStr);
		fontDrawer2.AppendLocal(PigDisguise.DisguiseInfo[player.disguiseType].getPros());
		fontScrapVec1.set(fontVec1);
		// Only fontScrapVec1's x is read here; y comes from fontVec1, which moves down 60 for the
		// cons line.
		fontDrawer2.drawString(fontScrapVec1.x, fontVec1.y);
		fontVec1.y += 60f;
		fontDrawer2.scale.set(1f);
		fontDrawer2.color = MenuGetNewDisguise.conColor;
		fontDrawer2.Clear();
		fontDrawer2.AppendLocal(MenuGetNewDisguise.conStr);
		fontDrawer2.AppendLocal(PigDisguise.DisguiseInfo[player.disguiseType].getCons());
		fontScrapVec1.set(fontVec1);
		fontDrawer2.drawString(fontScrapVec1.x, fontVec1.y);
		PigGameObj.scrapDrawVec1.set(CalnoLioBase.GameWidth / 2, (float)(CalnoLioBase.GameHeight / 2) - previewLift);
		pigScreenPosX = PigGameObj.scrapDrawVec1.x;
		pigScreenPosY = PigGameObj.scrapDrawVec1.y;
		// The player is moved to the preview point (converted from screen to camera space) and set
		// to angle 0 for one draw, then its position and angle are restored so the running game is
		// not disturbed.
		float x = player.pos.x;
		float y = player.pos.y;
		float angle = player.angle;
		PigGameObj.PrepScrapDrawVecsCameraPosInverseNoRes(PigGameObj.scrapDrawVec1);
		player.Pos(PigGameObj.scrapDrawVec1);
		player.angle = 0f;
		player.UpdatePartsInMenu();
		player.ForceDraw();
		player.Pos(x, y);
		player.angle = angle;
		DrawScrollParts();
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		if (currentButton != null && oldButton != currentButton)
		{
			// A null actioner is skipped. Actioner indices of 81 or above, such as the quit
			// button's, are rejected by UpdateDisguiseByIndex.
			GenericButtonActioner genericButtonActioner = (GenericButtonActioner)currentButton.getButtonActioner();
			if (genericButtonActioner != null)
			{
				UpdateDisguiseByIndex(genericButtonActioner.functionIndex);
			}
			oldButton = currentButton;
		}
	}

	/// <summary>
	/// Fills the shared static effect pack and launches two groups of four flashes at the same
	/// spot. The first group has a bluish tint and the second a warm tint; all other settings are
	/// shared by both.
	/// </summary>
	private void MakeSpotFlash(Vec2 spotPos)
	{
		// The pack is shared, so it is cleared first to drop settings left by earlier launches.
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(spotPos);
		FxInfoPack.staticPack.spawnRangeX = 25f;
		FxInfoPack.staticPack.spawnRangeY = 15f;
		FxInfoPack.staticPack.speedAdd = 0.1f;
		FxInfoPack.staticPack.speedMin = 0.01f;
		FxInfoPack.staticPack.launchAngleRange = 360f;
		FxInfoPack.staticPack.newIdleAnimIndex = 0;
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.startScale = 2f;
		FxInfoPack.staticPack.endScale = 3f;
		FxInfoPack.staticPack.fxType = 5;
		FxInfoPack.staticPack.newRed = 0.8f;
		FxInfoPack.staticPack.newGreen = 0.85f;
		FxInfoPack.staticPack.newBlue = 1f;
		FlashObj.LaunchGroupSpread(4);
		FxInfoPack.staticPack.newRed = 1f;
		FxInfoPack.staticPack.newGreen = 0.85f;
		FxInfoPack.staticPack.newBlue = 0.8f;
		FlashObj.LaunchGroupSpread(4);
	}

	private void UpdateDisguiseByIndex(int functionNumber)
	{
		// Accepts only indices from 0 to 80 that the player has acquired, so rows returning -1 and
		// the non-disguise button codes do nothing.
		if (functionNumber >= 0 && functionNumber < 81 && MidGame.playerProgress.DisguiseAcquiredCheck(functionNumber))
		{
			// Taken before AssignNewDisguise runs, so it compares against the disguise worn before
			// this call; re-applying the same disguise gives no sound or flash.
			bool isNewDisguise = functionNumber != MidGame.CurrentPlayer().disguiseType;
			if (MidGame.AssignNewDisguise(functionNumber, playerNum, -1))
			{
				MidGame.CurrentPlayer().pigDisguise.SpecialCleanup();
				if (isNewDisguise)
				{
					PigGameObj.PlaySound(MidGame.DISGUISE_CHANGE_SOUND);
					PigGameObj.scrapVec1.set(pigScreenPosX, pigScreenPosY);
					MakeSpotFlash(PigGameObj.scrapVec1);
				}
			}
		}
	}

	/// <summary>
	/// Linear reverse lookup of displayOrder; it returns -1 when no slot has that row. Example: if
	/// displayOrder[5] is 1, DisguiseAtRow(1) returns 5.
	/// </summary>
	private int DisguiseAtRow(int row)
	{
		for (int i = 0; i < displayOrder.Length; i++)
		{
			if (displayOrder[i] == row)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Both paths refresh the player's parts first. Without a parent menu it closes the menu and
	/// unpauses the game.
	/// </summary>
	private void ExitToBackMenu()
	{
		if (parentMenu != null)
		{
			MidGame.CurrentPlayer().UpdatePartsInMenu();
			parentMenu.setSubMenu(parentMenu);
		}
		else
		{
			MidGame.CurrentPlayer().UpdatePartsInMenu();
			MidGame.staticMidGame.setCurrentMenu(null);
			MidGame.staticMidGame.SetPause(false);
		}
	}

	public override void callFunction(ButtonActioner actioner)
	{
		// A disguise is applied first. For disguise buttons the choice is marked for saving and
		// the menu closes; other indices fall through to the switch, where the slider's index does
		// nothing.
		int functionIndex = ((GenericButtonActioner)actioner).functionIndex;
		UpdateDisguiseByIndex(functionIndex);
		if (functionIndex >= 0 && functionIndex < 81)
		{
			MidGame.staticMidGame.saveNeeded = true;
			ExitToBackMenu();
			return;
		}
		switch (functionIndex)
		{
			case UP_BUTTON:
				ScrollButtons(true);
				// After scrolling, the disguise shown on the current row is applied.
				UpdateDisguiseByIndex(DisguiseAtRow((int)buttonScrollCurrentIndex));
				break;
			case DOWN_BUTTON:
				ScrollButtons(false);
				UpdateDisguiseByIndex(DisguiseAtRow((int)buttonScrollCurrentIndex));
				break;
			case QUIT_BUTTON:
				ExitToBackMenu();
				return;
		}
	}

}
