/*
 * Runs the guard's conversation menu on the map. It swaps between small button sets (start/quit,
 * next/quit, play/quit, unlock/quit, level choice/quit) according to the character state, and
 * while talking it steps through an array of TalkingExchange lines, giving each line to either the
 * guard head or the bow head. SetCharState maps each character state to a Setup method; each Setup
 * method clears buttonList, resets the position manager, relinks navigation and calls DoStartup.
 * Play and unlock presses are deferred by a shutdown timer counted down in MenuUpdate, after which
 * callFunctionDelayed closes the menu and activates the chosen trail node.
 */
using UnityEngine;
using System;

public sealed class MenuGuardTalkStart : MenuCharacterTalkBase
{
	public MenuGuardTalkStart() : base()
	{
		drawRunningGame = true;
		drawBackgroundSprite = true;
		talkingCameraOfs = new Vec2(-50, 0);
		doesTransition = true;
		centerBox = PigGameExpandBack.BOX_TYPE.PINK;
		centerBoxAutoPos = false;
	}

	/// <summary>
	/// Builds every button, head and talk box once; the Setup methods later only choose which of
	/// them sit in buttonList. It must run before SetCharState, because every Setup method
	/// dereferences buttonManager and the objects created here.
	/// </summary>
	public override void LoadContent()
	{
		base.LoadContent();	
		
		buttonManager = new ButtonPositionManager(this);
		buttonManager.setSpacing(0,PigMenu.buttonSpacing);
		buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2, CalnoLioBase.GameHeight / 2 + talkBoxOfsY);
		setButtonManager(buttonManager);
		
		guardHead = new TalkingHead(TalkingHead.HEAD_TYPE_GUARD, 0);
		bowHead = new TalkingHead(TalkingHead.HEAD_TYPE_BOW, 1);
		// Both heads are brought forward and snapped straight to their targets here;
		// SetupTalkButtons switches them off again before each conversation.
		guardHead.ComeToForeground();
		guardHead.SnapToTarget();
		bowHead.ComeToForeground();
		bowHead.SnapToTarget();
		
		fontDrawer2 = new FontDrawer(MidGame.talkFont);
		fontDrawer2.SetColor(fontDrawer2.color.r, fontDrawer2.color.g, fontDrawer2.color.b);
		// Each GenericButtonActioner carries the function index that callFunction switches on.
		startButton = new PigGameButton(this, "button_talk", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(START_BUTTON), 0);
		playButton = new PigGameButton(this, "button_visit_area", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(PLAY_BUTTON), 0);
		unlockButton = new PigGameButton(this, "button_unlock", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(UNLOCK_BUTTON), 0);
		nextButton = new PigGameButton(this, "WIN_SCREEN_NEXT_BUTTON", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(NEXT_BUTTON), 0);
		quitButton = new PigGameButton(this, "Button_Back", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(QUIT_BUTTON), 0);
		jz = quitButton;
		// Both talk boxes get the NEXT_BUTTON actioner, the same index that nextButton uses.
		talkBox = new PigGameTalkBox(this, "button_talk", new FontDrawer(MidGame.talkFont), new GenericButtonActioner(NEXT_BUTTON), 0);
		levelNameBox = new PigGameTalkBox(this, "LEVEL_START_LEVEL_TEXT", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(NEXT_BUTTON), 0);
		levelNameBox.SetPadding(30,15);
		levelNameBox.SetTextValues(1, false);

		// Each level button uses its array index as its function index. These indices stay below
		// REAL_BUTTON_START (10), and that is how callFunction tells a level pick from a named
		// button.
		for(int i = 0; i < levelButtons.Length; i++)
		{
			levelButtons[i] = new PigGameButtonLevel(this,"MENU_OPTIONS_BASE_LEVEL", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(i), 0);
		}
		
		SetupStartButtons();
		startButtonSelects = false;
	}
	
	/// <summary>
	/// Places the talk/quit pair 100 above center. Start and quit point to each other for both up
	/// and down, so vertical navigation flips between the two. Clearing activeExchange stops
	/// MenuUpdate and MenuDraw from handling the heads and the talk box.
	/// </summary>
	public void SetupStartButtons()
	{	
		buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2, CalnoLioBase.GameHeight / 2 - 100);
		buttonList.Clear();
		buttonManager.reset();
		
		buttonList.Add(startButton);
		startButton.setNextButton(ButtonBase.NEXT_DOWN, quitButton);
		startButton.setNextButton(ButtonBase.NEXT_UP, quitButton);
		if(buttonManager != null) buttonManager.addButton(startButton);
		
		buttonList.Add(quitButton);
		quitButton.setNextButton(ButtonBase.NEXT_DOWN, startButton);
		quitButton.setNextButton(ButtonBase.NEXT_UP, startButton);
		if(buttonManager != null) buttonManager.addButton(quitButton);
		SnapToFirstButton();
		
		activeExchange = null;
		DoStartup();
	}
	
	/// <summary>
	/// Uses the same two-button layout as the start set, but with the play button. The offsets are
	/// added to the screen center; for example, SetCharState passes (0, -100). Unlike
	/// SetupStartButtons, it leaves activeExchange alone.
	/// </summary>
	public void SetupPlayButtons(float ofsX, float ofsY)
	{	
		buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2 + ofsX, CalnoLioBase.GameHeight / 2 + ofsY);
		buttonList.Clear();
		buttonManager.reset();
		buttonList.Add(playButton);
		playButton.setNextButton(ButtonBase.NEXT_DOWN, quitButton);
		playButton.setNextButton(ButtonBase.NEXT_UP, quitButton);
		if(buttonManager != null) buttonManager.addButton(playButton);
		buttonList.Add(quitButton);
		quitButton.setNextButton(ButtonBase.NEXT_DOWN, playButton);
		quitButton.setNextButton(ButtonBase.NEXT_UP, playButton);
		if(buttonManager != null) buttonManager.addButton(quitButton);
		SnapToFirstButton();
		DoStartup();
		
	}

	/// <summary>
	/// Besides SetCharState's call with (0, -100), callFunction calls this with playButtonOfsY
	/// (220) on the last line of an unlocking talk. The conversation stays active and only the
	/// buttons change.
	/// </summary>
	public void SetupUnlockButtons(float ofsX, float ofsY)
	{
		buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2 + ofsX, CalnoLioBase.GameHeight / 2 + ofsY);
		buttonList.Clear();
		buttonManager.reset();
		buttonList.Add(unlockButton);
		unlockButton.setNextButton(ButtonBase.NEXT_DOWN, quitButton);
		unlockButton.setNextButton(ButtonBase.NEXT_UP, quitButton);
		if(buttonManager != null) buttonManager.addButton(unlockButton);
		buttonList.Add(quitButton);
		quitButton.setNextButton(ButtonBase.NEXT_DOWN, unlockButton);
		quitButton.setNextButton(ButtonBase.NEXT_UP, unlockButton);
		if(buttonManager != null) buttonManager.addButton(quitButton);
		SnapToFirstButton();
		DoStartup();
		
	}

	/// <summary>
	/// Lists one button for each level slot of the last touched map object, then quit.
	/// LinkAllButtonsVertically links them into a vertical chain.
	/// </summary>
	public void SetupLevelButtons(float ofsX, float ofsY)
	{	
		buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2 + ofsX, CalnoLioBase.GameHeight / 2 + ofsY);
		buttonList.Clear();
		buttonManager.reset();

		// Slot i of levelNodeTitles and levelNodeNames belongs to levelButtons[i]. An empty title
		// falls back to the node name, and a slot where both are empty gets no button.
		MapTouchObj touchObj = MidGame.staticMidGame.mapPlayerNew.lastTouchObj;
		activeLevelButtonCount = 0;
		for (int i = 0; i < levelButtons.Length; i++)
		{
			string buttonNodeTitle = touchObj.levelNodeTitles[i];
			if(buttonNodeTitle == String.Empty)
			{
				buttonNodeTitle = touchObj.levelNodeNames[i];
			}

			if(buttonNodeTitle != String.Empty)
			{
				levelButtons[i].setName(buttonNodeTitle);
				activeLevelButtonCount++;
				addButton(levelButtons[i]);
			}
		}

		// Raises the list by half the button rows using integer division: (count / 2) * 100 + 50.
		// For example, 1 button gives 0 * 100 + 50 = 50, and 3 buttons give 150. Quit is added
		// after this shift and is not counted.
		int ofsYNeeded = (activeLevelButtonCount / 2) * 100 + 50;
		buttonManager.DrawOffset().y -= ofsYNeeded;

		addButton(quitButton);

		LinkAllButtonsVertically();

		SnapToFirstButton();
		DoStartup();
		
	}

	/// <summary>
	/// Picks the lines for one conversation without touching menu fields, except that the
	/// locked-node case may rewind touchObj.exchangeCount. The fixed talk states always use the
	/// first entry of their table; the locked-node and default cases choose among several entries.
	/// </summary>
	public static TalkingExchange[] GetTalkingExchange(int newTalkState, MapTouchObj touchObj, int talkSubState, bool doRand)
	{
		TalkingExchange[] retExchangeArray = null;

		switch(newTalkState)
		{
			case TALK_STATE_THRONE_ROOM_DOOR:
				retExchangeArray = TalkingHead.guardExchangesThroneRoomDoor[0][0];
				break;
			case TALK_STATE_UNLOCKED:
				retExchangeArray = TalkingHead.guardExchangesUnlocked[0][0];
				break;
			case TALK_STATE_UNLOCKING:
				retExchangeArray = TalkingHead.guardExchangesUnlocking[0][0];
				break;
			case TALK_STATE_TO_TUBE_STATION:
				retExchangeArray = TalkingHead.guardExchangesTubeStationIntro[0][0];
				break;
			// Locked nodes cycle through guardExchanges[0] in order. callFunction raises
			// exchangeCount after each finished talk, and the count wraps here; with three
			// entries, a count of 3 is reset to 0. Without a touchObj, the first entry is used.
			case TALK_STATE_LOCKED_NODE:
				int titleSet = 0;
				int subExchangeSet = 0;
				if(touchObj != null)
				{
					if(touchObj.exchangeCount >= TalkingHead.guardExchanges[titleSet].Length)
					{
						touchObj.exchangeCount = 0;
					}
					subExchangeSet = touchObj.exchangeCount;
				}

				retExchangeArray = TalkingHead.guardExchanges[titleSet][subExchangeSet];
				break;
			default: //TALK_STATE_DEFAULT
				// Sub-states past the end of the table are clamped to its last row. Negative
				// sub-states were already turned into 0 by ActivateTalkMenu.
				if(talkSubState >= TalkingHead.guardExchangesDefault.Length)
				{
					talkSubState = TalkingHead.guardExchangesDefault.Length - 1;
				}

				int randomRolls = TalkingHead.guardExchangesDefault[talkSubState].Length;

				int randItem = 0;
				// When doRand is set, the row's length is passed to Rand.Next to pick an entry at
				// random; otherwise entry 0 is used.
				if(doRand == true)
				{
					randItem = CalnoLioBase.Rand.Next(randomRolls);
				}
				
				retExchangeArray = TalkingHead.guardExchangesDefault[talkSubState][randItem];
				break;
		}

		return retExchangeArray;
	}
	
	/// <summary>
	/// Enters talking. The next/quit pair is placed playButtonOfsY (220) below center, then the
	/// exchange for talkState and talkSubState is fetched with randomness on. Heads are switched
	/// off and snapped first, so both start from the off state before SetupHeadExchange assigns
	/// talking and idle.
	/// </summary>
	public void SetupTalkButtons()
	{			
		buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2, CalnoLioBase.GameHeight / 2 + playButtonOfsY);
		buttonList.Clear();
		buttonManager.reset();
		
		buttonList.Add(nextButton);
		nextButton.setNextButton(ButtonBase.NEXT_DOWN, quitButton);
		nextButton.setNextButton(ButtonBase.NEXT_UP, quitButton);
		nextButton.SetActivateSound(-1);
		if(buttonManager != null) buttonManager.addButton(nextButton);
		buttonList.Add(quitButton);
		quitButton.setNextButton(ButtonBase.NEXT_DOWN, nextButton);
		quitButton.setNextButton(ButtonBase.NEXT_UP, nextButton);
		if(buttonManager != null) buttonManager.addButton(quitButton);
		SnapToFirstButton();

		// Restarts at the first line. SetupHeadExchange reads activeExchange[exchangeSubCount], so
		// the fetched array needs at least one entry.
		exchangeSubCount = 0;

		MapTouchObj touchObj = MidGame.staticMidGame.mapPlayerNew.lastTouchObj;
		activeExchange = GetTalkingExchange(talkState, touchObj, talkSubState, true);
		
		guardHead.SetToOff();
		guardHead.SnapToTarget();
		bowHead.SetToOff();
		bowHead.SnapToTarget();

		SetupHeadExchange();
		// Advances both boxes once with the menu frame time, so the new line is in place before
		// the next MenuUpdate.
		talkBox.Update(MidGame.staticMidGame.menuFrameTime);
		levelNameBox.Update(MidGame.staticMidGame.menuFrameTime);
		DoStartup();
		
	}
	
	/// <summary>
	/// Every Setup method ends by calling this, so the center box goes back to pink whenever the
	/// button set changes.
	/// </summary>
	public override void DoStartup()
	{
		base.DoStartup();
		centerBox = PigGameExpandBack.BOX_TYPE.PINK;
	}
	

	public override void SetCharState(int newState)
	{
		// The switch reads charState after the base call has handled newState. States not listed
		// keep the current buttons, and one Update with the menu frame time runs right after the
		// change.
		base.SetCharState(newState);
		switch (charState)
		{
			case STATE_START:
				SetupStartButtons();
				break;
			case STATE_TALKING:
				SetupTalkButtons();
				break;
			case STATE_START_LEVEL:
				SetupPlayButtons(0.0f, -100.0f);
				break;
			case STATE_UNLOCK_LEVEL:
				SetupUnlockButtons(0.0f, -100.0f);
				break;
			case STATE_LEVEL_SELECT:
				SetupLevelButtons(0.0f, 0.0f);
				break;
		}
		
		Update(MidGame.staticMidGame.menuFrameTime);
	}
	
	public void SetLevelName(String newLevelName)
	{
		levelNameBox.setName(newLevelName);
	}
	
	/// <summary>
	/// Stores which conversation to show and enters the talking state. Negative sub-states become 0
	/// here; GetTalkingExchange clamps the upper end.
	/// </summary>
	public override void ActivateTalkMenu(int newTalkState, int newTalkSubState)
	{
		talkState = newTalkState;
		talkSubState = newTalkSubState;

		if(talkSubState < 0)
		{
			talkSubState = 0;
		}

		SetCharState(STATE_TALKING);
	}
	
	/// <summary>
	/// Does nothing if already in the play state, so a repeated level pick does not rebuild the
	/// play buttons.
	/// </summary>
	public void SetToPlay()
	{
		if(charState != STATE_START_LEVEL)
		{
			SetCharState(STATE_START_LEVEL);
		}
	}

	/// <summary>
	/// Starts the shared pink back area hidden, centered and at a quarter of the screen size.
	/// MenuUpdate later sets its target to 80% by 55% of the screen while a talk is active.
	/// </summary>
	public override void resetMenu()
	{
		base.resetMenu();
		centerBox = PigGameExpandBack.BOX_TYPE.PINK;
		drawBackgroundSprite = false;
		
		MidGame.backAreaPink.SetAlpha(0.0f);
		MidGame.backAreaPink.DrawOffset(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
		MidGame.backAreaPink.setSize(CalnoLioBase.GameWidth * 0.25f, CalnoLioBase.GameHeight * 0.25f);
		
		activeExchange = null;
		buttonManager.setWidth(BaseObj.GetCastGame<MidGame>().getWidth());
	}

	public override void MenuUpdate(FrameTime frameTime)
	{
		base.MenuUpdate(frameTime);

		// A pending play or unlock press (index 0 or above) counts down from shutdownTime. When
		// the timer runs out, the menu is marked done, the darkening flag is cleared and the
		// deferred action runs once. The index then goes back to -1 so the action cannot fire
		// again.
		if(callButtonRetainedIndex >= 0)
		{
			callButtonTimer -= frameTime.GetStep();
			if(callButtonTimer <= 0)
			{
				SetState(MenuBase.STATE_DONE);
				shutdownGoBlack = false;
				callFunctionDelayed(callButtonRetainedIndex);
				callButtonRetainedIndex = -1;
			}
		}

		if(activeExchange != null)
		{
			MidGame.backAreaPink.SetTargetSize(CalnoLioBase.GameWidth * 0.8f, CalnoLioBase.GameHeight * 0.55f);
			MidGame.backAreaPink.SetTargetPos(CalnoLioBase.GameWidth / 2, CalnoLioBase.GameHeight / 2);
			
			guardHead.Update(frameTime);
			bowHead.Update(frameTime);
			talkBox.DrawOffset(CalnoLioBase.GameWidth / 2, CalnoLioBase.GameHeight / 2 + talkBoxOfsY);
			talkBox.Update(frameTime);
			levelNameBox.DrawOffset(CalnoLioBase.GameWidth / 2, CalnoLioBase.GameHeight / 2 + talkBoxOfsY);
			levelNameBox.Update(frameTime);
		}
		
		// In the play state the level name box sits 180 below center (levelNameBoxOfsY 100 plus
		// 80). If a talk is also active, this later DrawOffset wins over the one set above.
		if(charState == STATE_START_LEVEL)
		{
			levelNameBox.DrawOffset(CalnoLioBase.GameWidth / 2, CalnoLioBase.GameHeight / 2 + levelNameBoxOfsY + 80);
			levelNameBox.Update(frameTime);
		}
		
		switch(currentState)
		{
			case STATE_SHUTDOWN:
				if(shutdownGoBlack == true)
				{	
					// Only the play path sets shutdownGoBlack. The screen darkens with the
					// shutdown's progress plus 0.1; for example, halfway through gives alpha 0.6.
					float progress = currentStateTime / shutdownTime;
					backSpriteAlpha = progress + 0.1f;
					drawBackgroundSprite = true;
					MidGame.staticMidGame.SetFullScreenDark(backSpriteAlpha);
				}			
				CenterYellowBox(centerBox);
				break;
		}
	}



	public override void MenuDraw()
	{
		base.MenuDraw();
		
		// The level-select title is centered on a point 100 left of a quarter of the screen width
		// and 100 above half the height, by subtracting half of its measured size.
		if(charState == STATE_LEVEL_SELECT)
		{
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.AppendLocal("WORLD_SELECT_TEXT");
			PigGameObj.scrapDrawVec1.set(0.25f * CalnoLioBase.GameWidth - 100f, 0.5f * CalnoLioBase.GameHeight - 100f);
			PigGameObj.scrapDrawVec1.subtract(0.5f * PigGameBase.fontDrawer.getWidth(), 0.5f * PigGameBase.fontDrawer.getHeight());
			PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, 1.0f, 1.0f, 1.0f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 2.0f, MenuCharTalkBasic.charTalkShadow);
		}

		if(charState == STATE_TALKING)
		{
			if(activeExchange != null)
			{
				guardHead.Draw();
				bowHead.Draw();
				talkBox.Draw();
			}
		}
		else if(charState == STATE_START_LEVEL)
		{
			DrawNewTextName();
		}

	}

	/// <summary>
	/// Draws the level name box's text at 1.65 scale, centered on the box's draw offset by
	/// subtracting half of the measured width and height.
	/// </summary>
	void DrawNewTextName()
	{
		float fontScale = 1.0f;
		fontDrawer2.Scale(fontScale * 1.65f, fontScale * 1.65f);
		fontDrawer2.Clear();
		fontDrawer2.Append(levelNameBox.getName());
		
		PigGameObj.scrapDrawVec1.set(levelNameBox.DrawOffset());
		PigGameObj.scrapDrawVec1.subtract(0.5f * fontDrawer2.getWidth(), 0.5f * fontDrawer2.getHeight());

		fontDrawer2.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, 1.0f, 1.0f, 1.0f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 2.0f, MenuCharTalkBasic.charTalkShadow);
	}

	/// <summary>
	/// Gives the current line to its speaker: that head talks, the other idles, and the talk box
	/// receives the text, the speaker name and the head. Any head type other than the guard's goes
	/// to the bow head. Only guard lines pass specialAnim.
	/// </summary>
	void SetupHeadExchange()
	{
		if(activeExchange[exchangeSubCount].headType == TalkingHead.HEAD_TYPE_GUARD)
		{
			guardHead.SetState(TalkingHead.STATES_TALK, activeExchange[exchangeSubCount].specialAnim);
			bowHead.SetState(TalkingHead.STATES_IDLE);
			talkBox.setName(activeExchange[exchangeSubCount].displayText, TalkingHead.headNames[2], guardHead, true, TalkingHead.HEAD_TYPE_GUARD);
		}
		else
		{
			guardHead.SetState(TalkingHead.STATES_IDLE);
			bowHead.SetState(TalkingHead.STATES_TALK);
			talkBox.setName(activeExchange[exchangeSubCount].displayText, TalkingHead.headNames[1], bowHead, false, TalkingHead.HEAD_TYPE_BOW);
		}
	}

	/// <summary>
	/// Both start paths close this menu through the map HUD, then activate the trail node at
	/// currentLevelIndex. That index was set by a level button in callFunction, or is still 0.
	/// </summary>
	void StartPlayLevel()
	{
		MidGame.mapHudObj.DeactivateTalkMenu(this);
		MidGame.staticMidGame.mapPlayerNew.ActivateTrailNode(currentLevelIndex);
	}

	void StartUnlockLevel()
	{
		MidGame.mapHudObj.DeactivateTalkMenu(this);
		MidGame.staticMidGame.mapPlayerNew.ActivateTrailNode(currentLevelIndex);
	}

	/// <summary>
	/// Defers a play or unlock action by the shutdown duration. A second call before the timer
	/// expires replaces the pending index and restarts the timer.
	/// </summary>
	public void SetCallButtonRetained(int functionNumber)
	{
		callButtonTimer = shutdownTime;
		callButtonRetainedIndex = functionNumber;
	}

	/// <summary>
	/// Only PLAY_BUTTON and UNLOCK_BUTTON do anything here; other indices are ignored.
	/// </summary>
	public void callFunctionDelayed(int functionNumber)
	{
		if(functionNumber == PLAY_BUTTON)
		{
			StartPlayLevel();
		}
		if(functionNumber == UNLOCK_BUTTON)
		{
			StartUnlockLevel();
		}
	}

	public override void callFunction(ButtonActioner actioner)
	{
		// Indices below REAL_BUTTON_START are level picks; everything else is a named button.
		// PLAY_BUTTON equals REAL_BUTTON_START, so it takes the switch path.
		int functionNumber = ((GenericButtonActioner)actioner).functionIndex;
		if(functionNumber < REAL_BUTTON_START)
		{
			currentLevelIndex = functionNumber;
			SetToPlay();
		}
		else
		{
			switch (functionNumber)
			{
				case START_BUTTON:
					SetCharState(STATE_TALKING);
					didTalking = true;
					break;
				case PLAY_BUTTON:
					// Play and unlock both shut the menu down and defer their action; only play
					// darkens the screen during the shutdown.
					shutdownGoBlack = true;
					SetState(STATE_SHUTDOWN);
					SetCallButtonRetained(functionNumber);
					break;
				case UNLOCK_BUTTON:
					shutdownGoBlack = false;
					SetState(STATE_SHUTDOWN);
					SetCallButtonRetained(functionNumber);
					break;
				case NEXT_BUTTON:
					// Advancing works in two steps. A press while the line is still being revealed
					// turns on quickSkipActive and completes the line. A press on a fully shown
					// line, or any press once quick skip is on, moves to the next line.
					// charStateTime restarts on every press.
					charStateTime = 0;
					if(activeExchange != null)
					{
						if(talkBox.ShowingFullMessage() || quickSkipActive)
						{
							exchangeSubCount++;

							// Past the last line the menu closes and the touched object's
							// exchangeCount rises; GetTalkingExchange uses that count to pick the
							// next locked-node talk.
							if (exchangeSubCount >= activeExchange.Length)
							{
								MidGame.mapHudObj.DeactivateTalkMenu(this);

								//let the map player know we finished talking with a node
								MidGame.staticMidGame.mapPlayerNew.lastTouchObj.exchangeCount++;
								activeExchange = null;
							}
							else
							{
								SetupHeadExchange();

								// On the final line of an unlocking talk, the next button is
								// replaced by the unlock/quit pair, 220 below center.
								if(exchangeSubCount >= activeExchange.Length - 1)
								{
									if(talkState == TALK_STATE_UNLOCKING)
									{
										SetupUnlockButtons(0.0f, playButtonOfsY);
									}
								}
							}

							// While quick skip is on, each new line is shown in full at once.
							if(quickSkipActive)
							{
								talkBox.SkipTalkProgression();
							}
						}
						else if(talkBox.ShowingFullMessage() == false && quickSkipActive == false)
						{
							quickSkipActive = true;
							talkBox.SkipTalkProgression();
						}
					}

					break;
				case QUIT_BUTTON:
					MidGame.mapHudObj.DeactivateTalkMenu(this);
					break;
			}
		}		
	}
	/// <summary>
	/// Vertical offsets from the screen center for the talk box, the level name box (plus 80) and
	/// the talk and unlock button sets.
	/// </summary>
	static float talkBoxOfsY = 40.0f;
	static float levelNameBoxOfsY = 100.0f;
	static float playButtonOfsY = 220.0f;

	/// <summary>
	/// Level indices start at LEVEL1_BUTTON and must stay below REAL_BUTTON_START; the named
	/// buttons use 10 to 14.
	/// </summary>
	public const int LEVEL1_BUTTON  =  0;
	public const int REAL_BUTTON_START = 10;
	public const int PLAY_BUTTON    = 10;
	public const int START_BUTTON   = 11;
	public const int NEXT_BUTTON    = 12;
	public const int QUIT_BUTTON 	= 13;
	public const int UNLOCK_BUTTON	= 14;

	// Character states of this menu under the base class's values.
	private const int STATE_START = CHAR_STATE_START;
	private const int STATE_TALKING = CHAR_STATE_TALK;
	private const int STATE_START_LEVEL = CHAR_STATE_PLAY;
	private const int STATE_UNLOCK_LEVEL = CHAR_STATE_UNLOCK;
	private const int STATE_LEVEL_SELECT = CHAR_STATE_LEVEL;

	/// <summary>
	/// Selects which guard exchange table GetTalkingExchange reads; values other than 1 to 5 fall
	/// through to the default case.
	/// </summary>
	public const int TALK_STATE_DEFAULT         = 0;
	public const int TALK_STATE_UNLOCKING       = 1;
	public const int TALK_STATE_UNLOCKED        = 2;
	public const int TALK_STATE_THRONE_ROOM_DOOR= 3;
	public const int TALK_STATE_LOCKED_NODE     = 4;
	public const int TALK_STATE_TO_TUBE_STATION = 5;


	/// <summary>
	/// Holds a single button, so level select shows at most one level plus quit.
	/// </summary>
	private PigGameButtonLevel[] levelButtons = new PigGameButtonLevel[1];
	private int talkState;
	private int talkSubState;
	private PigGameButton startButton;
	private PigGameButton unlockButton;
	private PigGameButton playButton;
	private PigGameButton nextButton;
	private PigGameButton quitButton;
	private int currentLevelIndex = 0;
	/// <summary>
	/// callButtonTimer counts down from shutdownTime once an action is deferred;
	/// callButtonRetainedIndex is -1 when no action is pending.
	/// </summary>
	private float callButtonTimer = -1.0f;
	private int callButtonRetainedIndex = -1;
	private int activeLevelButtonCount;
	private bool shutdownGoBlack = false;
	protected FontDrawer fontDrawer2;
	private TalkingHead guardHead;
	private TalkingHead bowHead;
	private PigGameTalkBox talkBox;
	private PigGameTalkBox levelNameBox;
	private bool didTalking = false;
}
