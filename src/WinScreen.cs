/*
 * Runs the end-of-level results panel, either for a finished level through StartWin or for a
 * single-player loss through StartFailure. Each start picks one of the button-layout states, and
 * that state's SetState branch registers the menu and arranges the Next, Retry and Done buttons.
 * Update then slides the panel in and reveals the 4th, 3rd, 2nd and 1st placings in turn. It plays
 * the crown and optional clam pearl reward and settles in STATE_SHOW_IDLE, the only state in which
 * callFunction acts on button presses. InternalDraw compares currentState numerically (above 2,
 * from 14, from 16), so the state values must keep their order. Static sprites are built once in
 * LoadContent, and Update does nothing until they exist.
 */
using UnityEngine;

/// <summary>
/// Results menu drawn over the still-running game, driven by the numeric currentState values
/// declared at the bottom of the class.
/// </summary>
public sealed class WinScreen : PigMenu
{
	/// <summary>
	/// The game keeps drawing and updating underneath, and the menu supplies no background sprite
	/// of its own.
	/// </summary>
	public WinScreen()
	{
		this.drawRunningGame = true;
		this.drawBackgroundSprite = false;
		this.updateGame = true;
	}

	/// <summary>
	/// Takes the player index, pearl flag and amount for each of four places, with -1 marking an
	/// empty place. Amounts are stored by place in playerWinAmounts, while player indices later
	/// select entries of pigSymbols.
	/// </summary>
	public void StartWin(int playerIndex1st, bool newWonPearl1st, int newPlayerWinAmount1, int playerIndex2nd, bool newWonPearl2nd, int newPlayerWinAmount2, int playerIndex3rd, bool newWonPearl3rd, int newPlayerWinAmount3, int playerIndex4th, bool newWonPearl4th, int newPlayerWinAmount4)
	{
		if (MidGame.verboseLog)
		{
			Debug.Log("WinScreen StartWin");
		}
		// resetMenu runs before the STATE_OFF check, so the guard below is evaluated on the state
		// resetMenu leaves behind.
		this.resetMenu();
		// A second call while the screen is already active changes nothing here.
		if (this.currentState == MenuBase.STATE_OFF)
		{
			this.singlePlayerFailure = false;
			this.playerWinIndex1st = playerIndex1st;
			this.wonPearl1st = newWonPearl1st;
			this.playerWinAmounts[0] = newPlayerWinAmount1;
			this.playerWinIndex2nd = playerIndex2nd;
			this.wonPearl2nd = newWonPearl2nd;
			this.playerWinAmounts[1] = newPlayerWinAmount2;
			this.playerWinIndex3rd = playerIndex3rd;
			this.wonPearl3rd = newWonPearl3rd;
			this.playerWinAmounts[2] = newPlayerWinAmount3;
			this.playerWinIndex4th = playerIndex4th;
			this.wonPearl4th = newWonPearl4th;
			this.playerWinAmounts[3] = newPlayerWinAmount4;
			// Starts the panel half a screen height off its resting offset; Update moves drawOfs.y
			// back up to 0.
			this.drawOfs.y = -0.5f * CalnoLioBase.GameHeight;
			// Chooses the button layout: last level of the group gives Done plus Retry on the
			// node's last level, otherwise Next/Retry/Done. Any other level gives Next only when
			// player 0 placed first, else Done plus Retry.
			if (MidGame.staticMidGame.LastLevelInGroupPlayed())
			{
				if (MidGame.staticMidGame.CurrentLevelNodeLastLevel())
				{
					this.SetState(WinScreen.STATE_DONE);
				}
				else
				{
					this.SetState(WinScreen.STATE_START_NEXT_RETRY);
				}
			}
			else if (this.playerWinIndex1st == 0)
			{
				this.SetState(WinScreen.STATE_START_NEXT);
			}
			else
			{
				this.SetState(WinScreen.STATE_DONE);
			}
			if (this.playerWinIndex1st != -1)
			{
				WinScreen.winnerIcon.SetPlayerIcon(this.playerWinIndex1st);
			}
			// Hides every symbol, so the Alpha() > 0 checks in the draw helpers skip places that
			// have not been revealed yet.
			for (int i = 0; i < this.pigSymbols.Length; i++)
			{
				this.pigSymbols[i].Alpha(0f);
				this.pigSymbols[i].Scale(4f);
			}
		}
	}

	/// <summary>
	/// Sets up the single-player failure screen. No places are filled, so every row helper skips
	/// its row and only the failure headline and player 0's ball tally are shown.
	/// </summary>
	public void StartFailure()
	{
		if (this.currentState == MenuBase.STATE_OFF)
		{
			this.singlePlayerFailure = true;
			this.playerWinIndex1st = -1;
			this.wonPearl1st = false;
			this.playerWinIndex2nd = -1;
			this.wonPearl2nd = false;
			this.playerWinIndex3rd = -1;
			this.wonPearl3rd = false;
			this.playerWinIndex4th = -1;
			this.wonPearl4th = false;
			this.drawOfs.y = -0.5f * CalnoLioBase.GameHeight;
			// On the node's last level only Retry and Done are offered; otherwise Next is offered
			// too, with Next selected first.
			if (MidGame.staticMidGame.CurrentLevelNodeLastLevel())
			{
				this.SetState(WinScreen.STATE_RETRY_DONE);
			}
			else
			{
				this.SetState(WinScreen.STATE_START_RETRY);
			}
			if (this.playerWinIndex1st != -1)
			{
				WinScreen.winnerIcon.SetPlayerIcon(this.playerWinIndex1st);
			}
			for (int i = 0; i < this.pigSymbols.Length; i++)
			{
				this.pigSymbols[i].Alpha(0f);
				this.pigSymbols[i].Scale(4f);
			}
			// Runs one menu update immediately so the new button layout is in effect before the
			// first regular Update.
			base.MenuUpdate(MidGame.staticMidGame.menuFrameTime);
		}
	}

	/// <summary>
	/// Shared setup for every button-layout state. It claims the current-menu slot only if nothing
	/// holds it, resets the game mode's failure data and plays the level-end sound.
	/// </summary>
	private void StartSetup()
	{
		if (MidGame.staticMidGame.getCurrentMenu() == null)
		{
			MidGame.staticMidGame.setCurrentMenu(this);
		}
		MidGame.GetCurrentGameMode().FailureReset();
		PigGameObj.PlaySound(MidGame.LEVEL_END_SOUND);
	}

	/// <summary>
	/// Besides switching state, configures the buttons and one-off effects for the new state. It is
	/// also called from Update at every reveal step, so anything added here runs once per
	/// transition.
	/// </summary>
	public override void SetState(int newState)
	{
		if (MidGame.verboseLog)
		{
			Debug.Log("WinScreen set state " + newState);
		}
		// Clearing soundCheck lets SymbolUpdate play its reveal sound exactly once in each reveal
		// state.
		this.soundCheck = false;
		this.currentState = newState;
		// Zeroing the timer is what makes every timed check in Update measure from the moment of
		// entry. It also keeps SymbolUpdate's end-of-reveal test false right after it switches
		// state.
		this.currentStateTime = 0f;
		// Button column anchor, 380 right of and 150 above or below screen centre depending on the
		// axis direction, shared by all layout states.
		float x = CalnoLioBase.GameWidth / 2 + 380f;
		float y = CalnoLioBase.GameHeight / 2 - 150f;
		switch (this.currentState)
		{
		// Turning the screen off hides the clam head at once and clears the pending reward.
		case MenuBase.STATE_OFF:
			this.clamHead.SetState(TalkingHeadLevelStart.STATES_LEVELSTART_OFF);
			this.clamHead.SnapToTarget();
			this.clamDoesReward = false;
			break;
		// Layout states rebuild the button list from scratch. The order of addButton calls is the
		// vertical order, and the back button is the one a cancel input triggers.
		case WinScreen.STATE_START_RETRY:
			this.StartSetup();
			this.buttonManager.DrawOffset().set(x, y);
			this.resetButtonList();
			this.addButton(this.retryButton);
			this.addButton(this.nextButton);
			this.addButton(this.doneButton);
			this.LinkAllButtonsVertically();
			this.SetBackButton(this.doneButton);
			this.SetFirstButton(this.nextButton);
			break;
		case WinScreen.STATE_START:
			this.StartSetup();
			this.buttonManager.DrawOffset().set(x, y);
			this.resetButtonList();
			this.addButton(this.doneButton);
			this.SetBackButton(this.doneButton);
			this.SetFirstButton(this.doneButton);
			break;
		case WinScreen.STATE_START_NEXT:
			this.StartSetup();
			this.buttonManager.DrawOffset().set(x, y);
			this.resetButtonList();
			this.addButton(this.nextButton);
			this.SetBackButton(this.nextButton);
			this.SetFirstButton(this.nextButton);
			break;
		case WinScreen.STATE_DONE:
			this.StartSetup();
			this.buttonManager.DrawOffset().set(x, y);
			this.resetButtonList();
			this.addButton(this.doneButton);
			this.addButton(this.retryButton);
			this.LinkAllButtonsVertically();
			this.SetBackButton(this.doneButton);
			this.SetFirstButton(this.doneButton);
			break;
		case WinScreen.STATE_RETRY_DONE:
			this.StartSetup();
			this.buttonManager.DrawOffset().set(x, y);
			this.resetButtonList();
			this.addButton(this.retryButton);
			this.addButton(this.doneButton);
			this.LinkAllButtonsVertically();
			this.SetBackButton(this.doneButton);
			this.SetFirstButton(this.retryButton);
			break;
		case WinScreen.STATE_START_NEXT_RETRY:
			this.StartSetup();
			this.buttonManager.DrawOffset().set(x, y);
			this.resetButtonList();
			this.addButton(this.nextButton);
			this.addButton(this.retryButton);
			this.addButton(this.doneButton);
			this.LinkAllButtonsVertically();
			this.SetBackButton(this.doneButton);
			this.SetFirstButton(this.nextButton);
			break;
		// Only the crowd sound is played; the 4th-place row itself is handled on the next Update.
		case WinScreen.STATE_SHOW_4TH:
			if (this.singlePlayerFailure)
			{
				PigGameObj.PlaySound(MidGame.CROWD_BOOH_SOUND);
			}
			else
			{
				PigGameObj.PlaySound(MidGame.CROWD_SOUND);
			}
			break;
		case WinScreen.STATE_SHOW:
			this.clamHead.SetState(TalkingHeadLevelStart.STATES_WINSCREEN_START);
			// The clam pearl reward runs when first place won a pearl and either player 0 took
			// first or the level is multiplayer. In single player, a pearl won by another index
			// gives no clam.
			if ((this.playerWinIndex1st == 0 || MidGame.CurrentLevel().MultiplayerActive()) && this.wonPearl1st)
			{
				this.clamDoesReward = true;
			}
			else
			{
				this.clamDoesReward = false;
			}
			// Selection snaps to the first button so the idle states open with it highlighted.
			this.SnapToFirstButton();
			this.setSubMenu(null);
			break;
		case WinScreen.STATE_SHOW_IDLE_CLAM:
			this.SnapToFirstButton();
			this.setSubMenu(null);
			break;
		case WinScreen.STATE_SHOW_IDLE:
			this.SnapToFirstButton();
			this.setSubMenu(null);
			break;
		}
	}

	/// <summary>
	/// Builds a nine-part frame from the dark button-edge, corner and centre sprites; the color
	/// argument is not applied.
	/// </summary>
	public static NinePartSprite getBackgroundObject(Color color)
	{
		SpriteObjNew center = new SpriteObjNew(PigGameBase.mainSpriteImage, "dark center off");
		return new NinePartSprite(new SpriteObjNew(PigGameBase.mainSpriteImage, "dark left side button off"), new SpriteObjNew(PigGameBase.mainSpriteImage, "dark top side button off"), new SpriteObjNew(PigGameBase.mainSpriteImage, "dark right side button off"), new SpriteObjNew(PigGameBase.mainSpriteImage, "dark bottom side button off"), new SpriteObjNew(PigGameBase.mainSpriteImage, "dark top left button corner off"), new SpriteObjNew(PigGameBase.mainSpriteImage, "dark top right button corner off"), new SpriteObjNew(PigGameBase.mainSpriteImage, "dark bottom right button corner off"), new SpriteObjNew(PigGameBase.mainSpriteImage, "dark bottom left button corner off"), center);
	}

	/// <summary>
	/// Creates a fresh button manager each call, but everything inside the wrapFrame check runs
	/// only while that static is still null.
	/// </summary>
	public override void LoadContent()
	{
		this.drawRunningGame = true;
		this.buttonManager = new ButtonPositionManager(this);
		this.buttonManager.setSpacing(0f, this.buttonSpacing);
		this.buttonManager.DrawOffset().set((float)(CalnoLioBase.GameWidth / 2 + 300), (float)(CalnoLioBase.GameHeight / 2 + 100));
		base.setButtonManager(this.buttonManager);
		// Instance fields such as the buttons, background box, clam head and pig symbols are
		// assigned inside this guard. They are therefore built only on the first LoadContent call
		// across all instances.
		if (WinScreen.wrapFrame == null)
		{
			this.backgroundBox = WinScreen.getBackgroundObject(Color.white);
			this.backgroundBox.setSize(400f, 600f);
			this.menuRetryBuy = new MenuRetryPurchaseCheck();
			this.menuRetryBuy.LoadContent();
			this.menuRetryBuy.setParentMenu(this);
			// The second GenericButtonActioner argument is 0 for all three. The first (3, 4, 5)
			// equals NEXT_BUTTON, DONE_BUTTON and RETRY_BUTTON and is what callFunction switches
			// on.
			this.nextButton = new PigGameButton(this, "Next Area", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(3, 0), 0);
			this.doneButton = new PigGameButton(this, "Done", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(4, 0), 0);
			this.retryButton = new PigGameButton(this, "Retry", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(5, 0), 0);
			this.SetBackButton(this.nextButton);
			this.SetFirstButton(this.nextButton);
			// Default two-way vertical link between Next and Retry; SetState later replaces the
			// list for each layout.
			this.addButtonVerticalChain(this.nextButton, this.retryButton, this.retryButton);
			this.addButtonVerticalChain(this.retryButton, this.nextButton, this.nextButton);
			this.clamHead = new TalkingHeadLevelStart(0, 0);
			this.clamHead.pos.set((float)CalnoLioBase.GameWidth * 1.3f, (float)CalnoLioBase.GameHeight * 0.5f - 100f);
			int cellSize = 32;
			// Sheet rectangles are given in multiples of a 32-unit cell.
			WinScreen.wrapFrame = PigMenu.HudSpriteSetup("data/playeranims.png", 3 * cellSize, 7 * cellSize, 11 * cellSize, 3 * cellSize, 2f);
			WinScreen.yellowBallIcon = PigMenu.HudSpriteSetup("data/playeranims.png", 0 * cellSize, 3 * cellSize, 1 * cellSize, 1 * cellSize, 2f);
			WinScreen.smallPearlIcon = PigMenu.HudSpriteSetup("data/playeranims.png", 7 * cellSize, 4 * cellSize, 1 * cellSize, 1 * cellSize, 2f);
			EndPigHead.StaticLoad();
			WinScreen.happyPig = EndPigHead.LaunchObj(0f, 0f, false);
			BigPlayerIcon.StaticLoad();
			WinScreen.winnerIcon = BigPlayerIcon.LaunchObj(0f, 0f);
			EndCrown.StaticLoad();
			WinScreen.happyCrown = EndCrown.LaunchObj(0f, 0f, false);
			// Fills the four pigSymbols slots in order, one per player index 0–3, each centred on
			// its origin.
			int symbolIndex = 0;
			this.pigSymbols[symbolIndex] = new SpriteObj("data/playeranims.png", "pigSymbols1");
			this.pigSymbols[symbolIndex].Scale(2f);
			this.pigSymbols[symbolIndex].origin.set(0.5f);
			symbolIndex++;
			this.pigSymbols[symbolIndex] = new SpriteObj("data/playeranims.png", "pigSymbols2");
			this.pigSymbols[symbolIndex].Scale(2f);
			this.pigSymbols[symbolIndex].origin.set(0.5f);
			symbolIndex++;
			this.pigSymbols[symbolIndex] = new SpriteObj("data/playeranims.png", "pigSymbols3");
			this.pigSymbols[symbolIndex].Scale(2f);
			this.pigSymbols[symbolIndex].origin.set(0.5f);
			symbolIndex++;
			this.pigSymbols[symbolIndex] = new SpriteObj("data/playeranims.png", "pigSymbols4");
			this.pigSymbols[symbolIndex].Scale(2f);
			this.pigSymbols[symbolIndex].origin.set(0.5f);
			symbolIndex++;
		}
		// Highlight starts on Next, the first button set above.
		this.SnapToFirstButton();
	}

	/// <summary>
	/// Draws a player's symbol at the given row position plus 10 in x, but only in multiplayer. The
	/// position set here is what the other row helpers read.
	/// </summary>
	private void DrawPigSymbol(float dx, float dy, int drawIndex)
	{
		if (drawIndex > -1 && MidGame.CurrentLevel().MultiplayerActive())
		{
			dx += 10f;
			this.pigSymbols[drawIndex].pos.set(dx, dy);
			this.pigSymbols[drawIndex].Draw();
		}
	}

	/// <summary>
	/// Draws the place label and that place's stored amount beside a revealed symbol, multiplayer
	/// only. winPlace indexes both winPlaceNumbers and playerWinAmounts, while playerIndex picks
	/// the symbol.
	/// </summary>
	private void DrawWinnerNumber(int playerIndex, int winPlace)
	{
		if (playerIndex > -1 && this.pigSymbols[playerIndex].Alpha() > 0f && MidGame.CurrentLevel().MultiplayerActive())
		{
			FontDrawer fontDrawer = PigGameBase.fontDrawer;
			fontDrawer.Scale(1f);
			fontDrawer.Clear();
			fontDrawer.AppendLocal(this.winPlaceNumbers[winPlace]);
			// Label sits 120 left of the symbol and the amount 80 right, both 10 higher than its y
			// and centred vertically on the text height.
			PigGameObj.scrapDrawVec1.set(this.pigSymbols[playerIndex].pos.x - 120f, this.pigSymbols[playerIndex].pos.y - 10f);
			fontDrawer.SetColor(1f, 1f, 1f, 1f);
			fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y - 0.5f * (float)fontDrawer.getHeight());
			fontDrawer.Scale(1f);
			fontDrawer.Clear();
			fontDrawer.Append(this.playerWinAmounts[winPlace]);
			PigGameObj.scrapDrawVec1.set(this.pigSymbols[playerIndex].pos.x + 80f, this.pigSymbols[playerIndex].pos.y - 10f);
			fontDrawer.SetColor(PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue);
			fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y - 0.5f * (float)fontDrawer.getHeight());
		}
	}

	/// <summary>
	/// Shows "+amount" 100 right of a revealed symbol with the ball icon 125 further right. Its
	/// MultiplayerActive check means nothing appears on the single-player rows that call it.
	/// </summary>
	private void DrawBallAward(int playerIndex, int winAmount)
	{
		if (playerIndex > -1 && this.pigSymbols[playerIndex].Alpha() > 0f && MidGame.CurrentLevel().MultiplayerActive())
		{
			FontDrawer fontDrawer = PigGameBase.fontDrawer;
			fontDrawer.Scale(1f);
			fontDrawer.Clear();
			fontDrawer.Append("+");
			fontDrawer.Append(winAmount);
			PigGameObj.scrapDrawVec1.set(this.pigSymbols[playerIndex].pos.x + 100f, this.pigSymbols[playerIndex].pos.y);
			fontDrawer.SetColor(PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 1f);
			fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y - 0.5f * (float)fontDrawer.getHeight());
			WinScreen.yellowBallIcon.pos.set(PigGameObj.scrapDrawVec1);
			WinScreen.yellowBallIcon.pos.x += 125f;
			WinScreen.yellowBallIcon.Draw();
		}
	}

	/// <summary>
	/// Draws a row of pearl slots starting 160 right of a revealed symbol, with no multiplayer
	/// check.
	/// </summary>
	private void DrawPearlCount(int playerIndex)
	{
		if (playerIndex > -1 && this.pigSymbols[playerIndex].Alpha() > 0f)
		{
			PigGameObj.scrapDrawVec1.set(this.pigSymbols[playerIndex].pos.x, this.pigSymbols[playerIndex].pos.y);
			WinScreen.smallPearlIcon.pos.set(PigGameObj.scrapDrawVec1);
			WinScreen.smallPearlIcon.pos.x += 160f;
			float x = WinScreen.smallPearlIcon.pos.x;
			// First lays one shadow icon per node in the current level node, 25 apart. Example: 3
			// nodes with 2 pearls gives three shadows, the first two then drawn over as filled
			// pearls.
			if (MidGame.currentTouchLevelNode != null)
			{
				for (int i = 0; i < MidGame.currentTouchLevelNode.levelNodeCount; i++)
				{
					WinScreen.smallPearlIcon.DrawShadow();
					WinScreen.smallPearlIcon.pos.x += 25f;
				}
			}
			// Returns to the first slot so filled pearls overlay the shadows from the left.
			WinScreen.smallPearlIcon.pos.x = x;
			// Pearl count comes from the multiplayer progress of the currently selected world,
			// indexed by player.
			int pearlCount = MidGame.playerProgressAllMP[MenuMPWorldSelect.worldMPIndex].GetPearls(playerIndex);
			for (int j = 0; j < pearlCount; j++)
			{
				WinScreen.smallPearlIcon.Draw();
				WinScreen.smallPearlIcon.pos.x += 25f;
			}
		}
	}

	/// <summary>
	/// Draws "current / total" 100 right of a revealed symbol, with the ball icon 80 left of that
	/// point and 15 lower, multiplayer only.
	/// </summary>
	private void DrawBallFailResults(int playerIndex, int currAmount, int totalAmount)
	{
		if (playerIndex > -1 && this.pigSymbols[playerIndex].Alpha() > 0f && MidGame.CurrentLevel().MultiplayerActive())
		{
			FontDrawer fontDrawer = PigGameBase.fontDrawer;
			fontDrawer.Clear();
			fontDrawer.Append(currAmount);
			fontDrawer.Append(" / ");
			fontDrawer.Append(totalAmount);
			PigGameObj.scrapDrawVec1.set(this.pigSymbols[playerIndex].pos.x + 100f, this.pigSymbols[playerIndex].pos.y);
			fontDrawer.SetColor(PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 1f);
			fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y - 0.25f * (float)fontDrawer.getHeight());
			WinScreen.yellowBallIcon.pos.set(PigGameObj.scrapDrawVec1);
			WinScreen.yellowBallIcon.pos.x = WinScreen.yellowBallIcon.pos.x - 80f;
			WinScreen.yellowBallIcon.pos.y = WinScreen.yellowBallIcon.pos.y + 15f;
			WinScreen.yellowBallIcon.Draw();
		}
	}

	/// <summary>
	/// Paints the panel in layers whose visibility follows currentState, all shifted by drawOfs so
	/// they slide together.
	/// </summary>
	private void InternalDraw()
	{
		WinScreen.wrapFrame.pos.set(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
		WinScreen.wrapFrame.pos.add(this.drawOfs);
		// Frame is tinted black at half alpha and scaled by 18 behind the background box.
		WinScreen.wrapFrame.SetColor(0f, 0f, 0f, 0.5f);
		WinScreen.wrapFrame.scale.set(18f);
		WinScreen.wrapFrame.Draw();
		// Centres the 400 by 600 box on screen, 50 lower, plus the slide offset.
		this.backgroundBox.Pos((float)CalnoLioBase.GameWidth * 0.5f - this.backgroundBox.getWidth() * 0.5f + this.drawOfs.x, (float)CalnoLioBase.GameHeight * 0.5f - this.backgroundBox.getHeight() * 0.5f + this.drawOfs.y + 50f);
		this.backgroundBox.Draw();
		PigGameBase.fontDrawer.Scale(1f);
		// Placing rows are drawn only for state numbers above 2, which covers the remaining layout
		// states and all reveal and idle states.
		if (this.currentState > 2)
		{
			float rowSpacing = 100f;
			// Rows run from the 4th place at y offset 270 up by 100 per place: 4th 270, 3rd 170,
			// 2nd 70, 1st -30. The best-time line then uses -130.
			float num3 = rowSpacing * 4f - 130f;
			float num4 = -100f;
			// Multiplayer rows sit 30 further left, -130 instead of -100.
			if (MidGame.CurrentLevel().MultiplayerActive())
			{
				num4 -= 30f;
			}
			this.DrawPigSymbol((float)CalnoLioBase.GameWidth * 0.5f + num4 + this.drawOfs.x, (float)CalnoLioBase.GameHeight * 0.5f + this.drawOfs.y + num3, this.playerWinIndex4th);
			if (MidGame.CurrentLevel().MultiplayerActive())
			{
				this.DrawWinnerNumber(this.playerWinIndex4th, 3);
				this.DrawPearlCount(this.playerWinIndex4th);
			}
			num3 -= rowSpacing;
			// For the 3rd, 2nd and 1st rows the label is drawn before DrawPigSymbol repositions
			// the symbol, so it uses the position stored on the previous frame.
			this.DrawWinnerNumber(this.playerWinIndex3rd, 2);
			this.DrawPigSymbol((float)CalnoLioBase.GameWidth * 0.5f + num4 + this.drawOfs.x, (float)CalnoLioBase.GameHeight * 0.5f + this.drawOfs.y + num3, this.playerWinIndex3rd);
			if (MidGame.CurrentLevel().MultiplayerActive())
			{
				this.DrawPearlCount(this.playerWinIndex3rd);
			}
			else
			{
				this.DrawBallAward(this.playerWinIndex3rd, MidGame.GetCurrentGameMode().winBallAmount3rd);
			}
			num3 -= rowSpacing;
			this.DrawWinnerNumber(this.playerWinIndex2nd, 1);
			this.DrawPigSymbol((float)CalnoLioBase.GameWidth * 0.5f + num4 + this.drawOfs.x, (float)CalnoLioBase.GameHeight * 0.5f + this.drawOfs.y + num3, this.playerWinIndex2nd);
			if (MidGame.CurrentLevel().MultiplayerActive())
			{
				this.DrawPearlCount(this.playerWinIndex2nd);
			}
			else
			{
				this.DrawBallAward(this.playerWinIndex2nd, MidGame.GetCurrentGameMode().winBallAmount2nd);
			}
			num3 -= rowSpacing;
			this.DrawWinnerNumber(this.playerWinIndex1st, 0);
			this.DrawPigSymbol((float)CalnoLioBase.GameWidth * 0.5f + num4 + this.drawOfs.x, (float)CalnoLioBase.GameHeight * 0.5f + this.drawOfs.y + num3, this.playerWinIndex1st);
			if (MidGame.CurrentLevel().MultiplayerActive())
			{
				this.DrawPearlCount(this.playerWinIndex1st);
			}
			else
			{
				this.DrawBallAward(this.playerWinIndex1st, MidGame.GetCurrentGameMode().winBallAmount1st);
			}
			num3 -= rowSpacing;
			// Best time for index 0, truncated to an integer; shown only when positive and outside
			// multiplayer.
			int num5 = (int)MidGame.staticMidGame.GetCurrentBestTime(0);
			if (num5 > 0 && !MidGame.CurrentLevel().MultiplayerActive())
			{
				PigGameBase.fontDrawer.Clear();
				PigGameBase.fontDrawer.Scale(0.8f);
				PigGameBase.fontDrawer.AppendFormatLocal("BEST: {0}\"", new object[]
				{
					num5
				});
				// Full white normally, dimmed to 0.4 alpha when goal time was purchased.
				if (!MidGame.GetCurrentGameMode().GetGoalTimeWasPurchased())
				{
					PigGameBase.fontDrawer.SetColor(1f, 1f, 1f, 1f);
				}
				else
				{
					PigGameBase.fontDrawer.SetColor(1f, 1f, 1f, 0.4f);
				}
				PigGameObj.scrapDrawVec1.set(CalnoLioBase.GameWidth * 0.5f + this.drawOfs.x + num4 - 50f, CalnoLioBase.GameHeight * 0.5f + this.drawOfs.y + num3 + 50f);
				PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
				// A purchased goal time replaces the "NEW!" marker. "NEW!" appears only when
				// player 0's win amount equals the truncated best time.
				if (MidGame.GetCurrentGameMode().GetGoalTimeWasPurchased())
				{
					PigGameBase.fontDrawer.Clear();
					PigGameBase.fontDrawer.AppendLocal("----------TIME ADDED!");
					PigGameBase.fontDrawer.SetColor(1f, 0.1f, 0.1f, 1f);
					PigGameObj.scrapDrawVec1.set(CalnoLioBase.GameWidth * 0.5f + this.drawOfs.x + num4, CalnoLioBase.GameHeight * 0.5f + this.drawOfs.y + num3);
					PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
				}
				else if (MidGame.GetCurrentGameMode().playerWinAmount[0] == num5)
				{
					PigGameBase.fontDrawer.Clear();
					PigGameBase.fontDrawer.Scale(0.8f);
					PigGameBase.fontDrawer.AppendLocal("NEW!");
					PigGameBase.fontDrawer.SetColor(PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 1f);
					PigGameObj.scrapDrawVec1.set(CalnoLioBase.GameWidth * 0.5f + this.drawOfs.x + 50f, CalnoLioBase.GameHeight * 0.5f + this.drawOfs.y + num3);
					PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
				}
			}
		}
		// Resets text scale, since the best-time line above leaves it at 0.8.
		PigGameBase.fontDrawer.Scale(1f);
		float headlineY = -175f;
		// The pig and crown are drawn only from state 14 on.
		if (this.currentState >= 14 && !this.singlePlayerFailure)
		{
			WinScreen.happyPig.pos.set(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f + headlineY + 50f);
			WinScreen.happyPig.pos.add(this.drawOfs);
			WinScreen.happyPig.Draw();
			WinScreen.happyCrown.pos.set(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f + headlineY + 25f);
			WinScreen.happyCrown.pos.add(this.drawOfs);
			WinScreen.happyCrown.pos.add(this.crownDrawOfs);
			WinScreen.happyCrown.Draw();
		}
		// Headline: failure text chosen by goal type, a pearl message in campaign, otherwise a
		// two-line heading 50 apart.
		PigGameBase.fontDrawer.Clear();
		if (this.singlePlayerFailure)
		{
			int goalType = MidGame.CurrentLevel().gameMode.goalType;
			if (goalType == LevelObj.GOAL_YELLOW_BALL_TIMED)
			{
				PigGameBase.fontDrawer.AppendLocal("TIME'S UP!");
			}
			else if (goalType == LevelObj.GOAL_ALL_BALLS_HEALTH)
			{
				PigGameBase.fontDrawer.AppendLocal("TOO MUCH DAMAGE!");
			}
			else if (goalType == LevelObj.GOAL_DEFEAT_BOSS)
			{
				PigGameBase.fontDrawer.AppendLocal("TOO MUCH DAMAGE!");
			}
			else if (MidGame.staticMidGame.playerList[1] != null && MidGame.staticMidGame.playerList[1].robotVersion)
			{
				PigGameBase.fontDrawer.AppendLocal("THE BUGS WON!");
			}
			else
			{
				PigGameBase.fontDrawer.AppendLocal("Level Failed.");
			}
			PigGameBase.fontDrawer.SetColor(1f, 1f, 1f, 1f);
			PigGameObj.scrapDrawVec1.set((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f + headlineY - 0.25f * (float)PigGameBase.fontDrawer.getHeight());
			PigGameObj.scrapDrawVec1.add(this.drawOfs);
			PigGameObj.scrapDrawVec1.y -= 90f;
			PigGameObj.scrapDrawVec1.x -= 200f;
			PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
			float dy = 0f;
			float dx = -100f;
			int playerIndex = 0;
			// Alpha 0.0001 is just above zero, so DrawBallFailResults passes its Alpha() > 0 check
			// while the symbol stays effectively invisible.
			this.pigSymbols[playerIndex].Alpha(0.0001f);
			this.pigSymbols[playerIndex].Scale(2f);
			this.DrawPigSymbol((float)CalnoLioBase.GameWidth * 0.5f + dx + this.drawOfs.x, (float)CalnoLioBase.GameHeight * 0.5f + this.drawOfs.y + dy, playerIndex);
			this.DrawBallFailResults(playerIndex, MidGame.staticMidGame.playerList[playerIndex].BallCountPlusCheckpoints(), MidGame.GetCurrentGameMode().levelGoal);
		}
		else if (MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.CAMPAIGN)
		{
			PigGameObj.scrapDrawVec1.set(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f + headlineY - 0.25f * (float)PigGameBase.fontDrawer.getHeight());
			PigGameObj.scrapDrawVec1.add(this.drawOfs);
			PigGameObj.scrapDrawVec1.y -= 130f;
			PigGameObj.scrapDrawVec1.x -= 200f;
			PigGameBase.fontDrawer.SetColor(1f, 1f, 1f, 1f);
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.AppendLocal("You won a Pearl!");
			PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
		}
		else
		{
			PigGameObj.scrapDrawVec1.set(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f + headlineY - 0.25f * (float)PigGameBase.fontDrawer.getHeight());
			PigGameObj.scrapDrawVec1.add(this.drawOfs);
			PigGameObj.scrapDrawVec1.y -= 110f;
			PigGameObj.scrapDrawVec1.x -= 200f;
			PigGameBase.fontDrawer.SetColor(1f, 1f, 1f, 1f);
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.AppendLocal("LEVEL");
			PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
			PigGameObj.scrapDrawVec1.y += 50f;
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.AppendLocal("WINNER");
			PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
		}
		// Appends without clearing, so the text drawn 80 lower begins with whatever the font
		// drawer still holds.
		if (this.singlePlayerFailure && MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_TIMER)
		{
			PigGameBase.fontDrawer.AppendLocal("OUT OF TIME");
			PigGameObj.scrapDrawVec1.y += 80f;
			PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
		}
		// Winner icon sits 60 above the headline line on a win and 30 below it on failure; it is
		// drawn only in the multiplayer campaign.
		if (!this.singlePlayerFailure)
		{
			WinScreen.winnerIcon.pos.set(CalnoLioBase.GameWidth * 0.5f + 110f, CalnoLioBase.GameHeight * 0.5f - 60f + headlineY);
		}
		else
		{
			WinScreen.winnerIcon.pos.set(CalnoLioBase.GameWidth * 0.5f + 110f, CalnoLioBase.GameHeight * 0.5f + 30f + headlineY);
		}
		WinScreen.winnerIcon.pos.add(this.drawOfs);
		if (MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.MULTIPLAYER)
		{
			WinScreen.winnerIcon.Draw();
		}
		// Clam head appears from STATE_SHOW on, only when the reward was granted in SetState.
		if (this.currentState >= 14 && this.clamDoesReward)
		{
			this.clamHead.Draw();
		}
		// Buttons (the base menu draw) appear only from STATE_SHOW_IDLE on.
		if (this.currentState >= 16)
		{
			base.Draw();
		}
	}

	/// <summary>
	/// Nothing is drawn while the screen is off.
	/// </summary>
	public override void Draw()
	{
		if (this.currentState != MenuBase.STATE_OFF)
		{
			this.InternalDraw();
		}
	}

	/// <summary>
	/// Final symbol scale by place: symbolScaleEnd plus 0.5 per place below 4th. 1st gives 2 + 0.5
	/// × 3 = 3.5, 2nd 3.0, 3rd 2.5, 4th 2.0.
	/// </summary>
	private float getScaleEnd(int index)
	{
		return this.symbolScaleEnd + 0.5f * (float)(this.pigSymbols.Length - 1 - index);
	}

	/// <summary>
	/// Blends alpha from 0.3 toward 1 and scale from symbolScaleStart toward the place's end scale.
	/// The blend factor is currentStateTime / revealSymbolTime, for example 500 / 1000 = 0.5
	/// halfway through.
	/// </summary>
	private void ScalePigSymbol(int index, int actualWinPlace)
	{
		float symbolAlpha = MathHelp.Lerp(0.3f, 1f, this.currentStateTime / this.revealSymbolTime);
		this.pigSymbols[index].Alpha(symbolAlpha);
		float symbolScale = MathHelp.Lerp(this.symbolScaleStart, this.getScaleEnd(actualWinPlace), this.currentStateTime / this.revealSymbolTime);
		this.pigSymbols[index].Scale(symbolScale);
	}

	/// <summary>
	/// One reveal step. An empty place (-1) moves straight on; otherwise the place's sound plays
	/// once, the symbol animates, and after revealSymbolTime it is fixed at its end scale before
	/// the next state.
	/// </summary>
	private void SymbolUpdate(int winIndex, int nextState, int playSoundIndex, int actualWinPlace)
	{
		// SetState zeroes currentStateTime, so the end-of-reveal test below stays false this frame
		// and pigSymbols is never indexed with -1.
		if (winIndex == -1)
		{
			this.SetState(nextState);
		}
		else if (!this.soundCheck)
		{
			this.soundCheck = true;
			PigGameObj.PlaySound(playSoundIndex);
		}
		if (winIndex > -1)
		{
			this.ScalePigSymbol(winIndex, actualWinPlace);
		}
		if (this.currentStateTime > this.revealSymbolTime)
		{
			this.pigSymbols[winIndex].Scale(this.getScaleEnd(actualWinPlace));
			this.SetState(nextState);
		}
	}

	/// <summary>
	/// Advances the state machine once per frame after the base menu update; nothing runs until
	/// LoadContent has created wrapFrame.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		if (WinScreen.wrapFrame != null)
		{
			float step = frameTime.GetStep();
			// currentStateTime is in the same units as GetStep and is compared with 1500 and
			// revealSymbolTime (1000).
			this.currentStateTime += step;
			switch (this.currentState)
			{
			case WinScreen.STATE_START_RETRY:
			case WinScreen.STATE_START:
			case WinScreen.STATE_START_NEXT:
			case WinScreen.STATE_DONE:
			case WinScreen.STATE_RETRY_DONE:
			case WinScreen.STATE_START_NEXT_RETRY:
				// Panel slides at drawOfsSpeed per step until its offset reaches 0.
				this.drawOfs.y += step * this.drawOfsSpeed;
				if (this.drawOfs.y > 0f)
				{
					this.drawOfs.y = 0f;
					// Parks the crown 50 off its resting offset so STATE_SHOW can bring it back
					// in.
					this.crownDrawOfs.y = -50f;
					// The panel must have landed and at least 1500 time units must have passed
					// since the state began before the reveal starts.
					if (this.currentStateTime > 1500f)
					{
						this.SetState(WinScreen.STATE_SHOW_4TH);
					}
				}
				break;
			// The 4th place is not animated; it is shown at once at the faded deadAlpha and
			// minimum end scale.
			case WinScreen.STATE_SHOW_4TH:
				if (this.playerWinIndex4th > -1)
				{
					this.pigSymbols[this.playerWinIndex4th].Alpha(WinScreen.deadAlpha);
					this.pigSymbols[this.playerWinIndex4th].Scale(this.symbolScaleEnd);
				}
				this.SetState(WinScreen.STATE_SHOW_3RD);
				break;
			case WinScreen.STATE_SHOW_3RD:
				// Arguments: player in this place, next state (12 = STATE_SHOW_2ND, 13 =
				// STATE_SHOW_1ST, 14 = STATE_SHOW), sound index, and place 0–3.
				this.SymbolUpdate(this.playerWinIndex3rd, 12, 69, 2);
				break;
			case WinScreen.STATE_SHOW_2ND:
				this.SymbolUpdate(this.playerWinIndex2nd, 13, 68, 1);
				break;
			case WinScreen.STATE_SHOW_1ST:
				this.SymbolUpdate(this.playerWinIndex1st, 14, 67, 0);
				break;
			case WinScreen.STATE_SHOW:
				if (this.clamDoesReward)
				{
					this.clamHead.Update(frameTime);
				}
				// Crown moves from -50 back to 0 at crownOfsSpeed per step.
				this.crownDrawOfs.y += step * this.crownOfsSpeed;
				if (this.crownDrawOfs.y > 0f)
				{
					this.crownDrawOfs.y = 0f;
					if (this.clamDoesReward)
					{
						this.SetState(WinScreen.STATE_SHOW_IDLE_CLAM);
					}
				}
				// Without a clam reward the crown is not waited for; the state goes idle in the
				// same frame.
				if (!this.clamDoesReward)
				{
					this.SetState(WinScreen.STATE_SHOW_IDLE);
				}
				break;
			// Waits for the clam to hand over the pearl; base.Update runs here in addition to the
			// call at the top of Update.
			case WinScreen.STATE_SHOW_IDLE_CLAM:
				this.clamHead.Update(frameTime);
				base.Update(frameTime);
				if (this.clamHead.PearlZapped())
				{
					// The pearl is credited to the first-place player's multiplayer progress for
					// the node's last level index, and that player's win count is raised.
					if (this.playerWinIndex1st != -1)
					{
						if (MidGame.CurrentLevel().MultiplayerActive() && MidGame.currentTouchLevelNode != null)
						{
							MidGame.GetPlayerProgressMP().AddToPearls(this.playerWinIndex1st, MidGame.currentTouchLevelNode.lastLevelNodeIndex);
						}
						MidGame.staticMidGame.playerList[this.playerWinIndex1st].WinCountIncrement();
					}
					this.SetState(WinScreen.STATE_SHOW_IDLE);
				}
				break;
			case WinScreen.STATE_SHOW_IDLE:
				if (this.clamDoesReward)
				{
					this.clamHead.Update(frameTime);
				}
				base.Update(frameTime);
				break;
			// Done was chosen. Waits until ButtonOPressed is false, then drops the menu and
			// reports the level as beaten.
			case WinScreen.STATE_RESUME_WAIT:
				if (this.clamDoesReward)
				{
					this.clamHead.Update(frameTime);
				}
				base.Update(frameTime);
				if (!MidGame.staticMidGame.ButtonOPressed())
				{
					MidGame.staticMidGame.setCurrentMenu(null);
					MidGame.staticMidGame.LevelBeat();
				}
				break;
			// Multiplayer node finished. After ButtonOPressed goes false, the winners ranked by
			// points are passed in order to the multiplayer wrap screen.
			case WinScreen.STATE_MP_START_WRAP:
				if (this.clamDoesReward)
				{
					this.clamHead.Update(frameTime);
				}
				base.Update(frameTime);
				if (!MidGame.staticMidGame.ButtonOPressed())
				{
					MidGame.staticMidGame.setCurrentMenu(null);
					int[] winnerIndices = MidGame.GetPlayerProgressMP().FindAllWinnersByPoints();
					MidGame.staticMidGame.winScreenMPWrap.StartWin(winnerIndices[0], winnerIndices[1], winnerIndices[2], winnerIndices[3]);
				}
				break;
			// State 19 (STATE_RESUME_WAIT_RETRY) opens the retry-purchase submenu once
			// ButtonOPressed is false.
			case 19:
				if (this.clamDoesReward)
				{
					this.clamHead.Update(frameTime);
				}
				base.Update(frameTime);
				if (!MidGame.staticMidGame.ButtonOPressed())
				{
					this.setSubMenu(this.menuRetryBuy);
				}
				break;
			}
			WinScreen.wrapFrame.Update(frameTime);
			WinScreen.happyPig.Update(frameTime);
			WinScreen.happyCrown.Update(frameTime);
		}
	}

	/// <summary>
	/// Handles button presses by function index (3 Next, 4 Done, 5 Retry) and ignores them in every
	/// state but STATE_SHOW_IDLE.
	/// </summary>
	public override void callFunction(ButtonActioner actioner)
	{
		int functionIndex = (actioner as GenericButtonActioner).functionIndex;
		if (this.currentState == WinScreen.STATE_SHOW_IDLE)
		{
			switch (functionIndex)
			{
			case 3:
				MidGame.staticMidGame.StartNextLevelFromNode();
				break;
			case 4:
				// Done goes to the multiplayer wrap only when multiplayer is active, this is the
				// node's last level and a node is set; every other case waits to resume.
				if (MidGame.CurrentLevel().MultiplayerActive() && MidGame.staticMidGame.CurrentLevelNodeLastLevel() && MidGame.currentTouchLevelNode != null)
				{
					this.SetState(WinScreen.STATE_MP_START_WRAP);
				}
				else
				{
					this.SetState(WinScreen.STATE_RESUME_WAIT);
				}
				break;
			case 5:
				this.RestartCurrentLevel();
				break;
			}
		}
	}

	/// <summary>
	/// State values. 1–6 are button layouts, 10–13 reveal places 4th to 1st, 14–16 show and idle,
	/// 17–19 wait for input release; InternalDraw relies on this numeric order.
	/// </summary>
	public const int STATE_START_RETRY = 1;

	public const int STATE_START = 2;

	public const int STATE_START_NEXT = 3;

	public const int STATE_DONE = 4;

	public const int STATE_RETRY_DONE = 5;

	public const int STATE_START_NEXT_RETRY = 6;

	public const int STATE_SHOW_4TH = 10;

	public const int STATE_SHOW_3RD = 11;

	public const int STATE_SHOW_2ND = 12;

	public const int STATE_SHOW_1ST = 13;

	public const int STATE_SHOW = 14;

	public const int STATE_SHOW_IDLE_CLAM = 15;

	public const int STATE_SHOW_IDLE = 16;

	public const int STATE_RESUME_WAIT = 17;

	public const int STATE_MP_START_WRAP = 18;

	public const int STATE_RESUME_WAIT_RETRY = 19;

	/// <summary>
	/// Nine-part panel behind the placing rows, built and sized in LoadContent.
	/// </summary>
	protected NinePartSprite backgroundBox;

	/// <summary>
	/// Shared frame sprite; being null means LoadContent has not yet built the static content.
	/// </summary>
	private static HudSprite wrapFrame;

	private static EndCrown happyCrown;

	public static EndPigHead happyPig;

	private static BigPlayerIcon winnerIcon;

	private static HudSprite yellowBallIcon;

	private static HudSprite smallPearlIcon;

	private TalkingHeadLevelStart clamHead;

	private PigMenu menuRetryBuy;

	/// <summary>
	/// True for the StartFailure screen, which swaps the headline, sounds and winner-icon position.
	/// </summary>
	private bool singlePlayerFailure;

	private static float fontOfsX;

	private static float hudPosY = 300f;

	private static float deadAlpha = 0.2f;

	private static float fontOfsY = -12f;

	private static float hudPosX = 30f;

	private static float playerPosStartX = 250f;

	private static float playerPosAddX = 100f;

	/// <summary>
	/// Set once the current reveal state's sound has played; cleared by SetState.
	/// </summary>
	private bool soundCheck;

	/// <summary>
	/// Player index in each place, or -1 when the place is empty.
	/// </summary>
	private int playerWinIndex1st;

	private int playerWinIndex2nd;

	private int playerWinIndex3rd;

	private int playerWinIndex4th;

	/// <summary>
	/// Only the 1st-place flag is read, when SetState enters STATE_SHOW to decide the clam reward.
	/// </summary>
	private bool wonPearl1st;

	private bool wonPearl2nd;

	private bool wonPearl3rd;

	private bool wonPearl4th;

	/// <summary>
	/// Whether the clam pearl hand-over runs for this result; decided on entering STATE_SHOW and
	/// cleared on STATE_OFF.
	/// </summary>
	private bool clamDoesReward;

	public const int NEXT_BUTTON = 3;

	private PigGameButton nextButton;

	public const int DONE_BUTTON = 4;

	private PigGameButton doneButton;

	public const int RETRY_BUTTON = 5;

	private PigGameButton retryButton;

	/// <summary>
	/// One symbol per player index 0–3, hidden at alpha 0 until revealed.
	/// </summary>
	private SpriteObj[] pigSymbols = new SpriteObj[4];

	/// <summary>
	/// Slide offset applied to every panel element; y starts at -0.5 × GameHeight and rests at 0.
	/// </summary>
	private Vec2 drawOfs = new Vec2(0f);

	private float drawOfsSpeed = 1f;

	/// <summary>
	/// Extra crown offset, set to -50 when the panel lands and eased back to 0 in STATE_SHOW.
	/// </summary>
	private Vec2 crownDrawOfs = new Vec2(0f);

	private float crownOfsSpeed = 0.03f;

	/// <summary>
	/// Per-place amounts from StartWin, indexed 0 = 1st to 3 = 4th.
	/// </summary>
	private int[] playerWinAmounts = new int[4];

	/// <summary>
	/// Reveal scale runs from 8 down to getScaleEnd, which adds to symbolScaleEnd (2) per place.
	/// </summary>
	private float symbolScaleStart = 8f;

	private float symbolScaleEnd = 2f;

	/// <summary>
	/// Length of each place's reveal in currentStateTime units.
	/// </summary>
	private float revealSymbolTime = 1000f;

	private float buttonSpacing = 35f;

	/// <summary>
	/// Place labels indexed by place, drawn through the localised append.
	/// </summary>
	private string[] winPlaceNumbers = new string[]
	{
		"1st",
		"2nd",
		"3rd",
		"4th"
	};
}
