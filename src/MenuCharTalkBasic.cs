/// <summary>
/// Runs a two-head conversation menu on the map. It moves through character states (start, talk,
/// play, unlock), and each state rebuilds buttonList and the button manager's layout through a
/// Setup method. In the talk state, PickTalkingExchange chooses activeExchange, and
/// SetupHeadExchange decides which head speaks the entry at exchangeSubCount. Each next press
/// advances that index. Finishing the talk or pressing back puts the menu into STATE_SHUTDOWN and
/// stores the button index. MenuUpdate then fires callFunctionDelayed once shutdownTime has passed.
/// MenuDraw also sets the static pillbugsMovieState from the head type of the current entry.
/// </summary>
public class MenuCharTalkBasic : MenuCharacterTalkBase
{
    /// <summary>
    /// Passed as the last argument to drawString when the "Select World" label is drawn in
    /// MenuDraw.
    /// </summary>
    public static float charTalkShadow = 6;

    PigGameButton startButton;
    PigGameButton unlockButton;
    PigGameButton playButton;
    PigGameButton nextButton;
    PigGameButton quitButton;

    /// <summary>
    /// When true, stepping past the last exchange entry sets the story state to
    /// storySegmentFinalBoss and starts the final boss through the story helper before shutdown.
    /// resetMenu clears it.
    /// </summary>
    public bool needsFinalBoss = false;
    static int storySegmentFinalBoss = 100;
    static string movieLevelNameFinalBoss = "finalbossmovie";

    PigGameTalkBox talkBox;
    PigGameTalkBox levelNameBox;

    /// <summary>
    /// Vertical offsets from the screen centre: the talk box sits 40 below it, the level name box
    /// 100 below, and the talk-state buttons 220 below.
    /// </summary>
    static float talkBoxOfsY = 40;
    static float levelNameBoxOfsY = 100;
    static float playButtonOfsY = 220;

    bool didTalking = false;

    /// <summary>
    /// Set to 249 while the current entry's headType is not 54 and to 250 when it is. resetMenu
    /// puts it back to 249.
    /// </summary>
    public static int pillbugsMovieState = 249;

    public const int LEVEL1_BUTTON = 0;

    /// <summary>
    /// Function indices below 10 are level buttons: callFunction stores them as currentLevelIndex
    /// and switches to play. Indices 10 and up go through the switch.
    /// </summary>
    public const int REAL_BUTTON_START = 10;
    public const int PLAY_BUTTON = 10;
    public const int START_BUTTON = 11;
    public const int NEXT_BUTTON = 12;
    public const int QUIT_BUTTON = 13;
    public const int UNLOCK_BUTTON = 14;

    protected const int TALK_STATE_DEFAULT = 0;
    protected const int TALK_STATE_GENERAL = 1;
    protected const int TALK_STATE_ADVANCED = 2;

    /// <summary>
    /// Set by ActivateTalkMenu. PickTalkingExchange uses the game-start exchange list only for
    /// TALK_STATE_GENERAL and the default list for every other value.
    /// </summary>
    protected int talkState = TALK_STATE_DEFAULT;
    int talkSubState = TALK_STATE_DEFAULT;

    int currentLevelIndex = 0;
    int activeLevelButtonCount = 0;

    protected TalkingHead leftHead;
    protected TalkingHead rightHead;

    /// <summary>
    /// Makes shutdown fade the screen toward dark. TalkFinished and the final boss path set it, and
    /// resetMenu clears it.
    /// </summary>
    protected bool shutdownGoBlack = false;

    /// <summary>
    /// Played each time the menu enters the talk state.
    /// </summary>
    int startRightSoundIndex = MidGame.KING_START_SOUND;
    /// <summary>
    /// When no story helper is running, decides whether the back button is added beside the next
    /// button in the talk layout.
    /// </summary>
    protected bool allowBackup = true;

    /// <summary>
    /// SetupHeadExchange compares each entry's headType with headTypeRight to choose the speaker.
    /// The constructor overwrites both values.
    /// </summary>
    protected int headTypeLeft = 6;
    protected int headTypeRight = 18;

    /// <summary>
    /// The talk state draws a head only while its flag is set.
    /// </summary>
    public bool leftHeadDraw = true;
    public bool rightHeadDraw = true;

    public MenuCharTalkBasic(int newHeadTypeLeft, int newHeadTypeRight, int newRightStartSoundIndex)
		: base()
    {
        drawRunningGame = true;
        drawBackgroundSprite = true;
        talkingCameraOfs = new Vec2(-50, 0);
        headTypeLeft = newHeadTypeLeft;
        headTypeRight = newHeadTypeRight;
        startRightSoundIndex = newRightStartSoundIndex;

        centerBox = PigGameExpandBack.BOX_TYPE.YELLOW;
    }

	/// <summary>
	/// The heads, buttons and talk boxes must exist before SetupStartButtons runs, because it links
	/// and places them.
	/// </summary>
	public override void LoadContent()
	{
		base.LoadContent();

        buttonManager = new ButtonPositionManager(this);
        buttonManager.setSpacing(0, buttonSpacing);
        buttonManager.DrawOffset().set((CalnoLioBase.GameWidth / 2), (CalnoLioBase.GameHeight / 2));

        setButtonManager(buttonManager);

        rightHead = new TalkingHead(headTypeRight, 0);
        leftHead = new TalkingHead(headTypeLeft, 1);
        // Snapping puts each head straight at its target position, so it does not animate in from
        // elsewhere.
        rightHead.ComeToForeground();
        rightHead.SnapToTarget();
        leftHead.ComeToForeground();
        leftHead.SnapToTarget();

        startButton = new PigGameButton(this, "button_talk", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(START_BUTTON, 0), 0);
        playButton = new PigGameButton(this, "button_visit_area", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(PLAY_BUTTON, 0), 0);
        unlockButton = new PigGameButton(this, "button_unlock", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(UNLOCK_BUTTON, 0), 0);
        nextButton = new PigGameButton(this, "WIN_SCREEN_NEXT_BUTTON", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(NEXT_BUTTON, 0), 0);
        quitButton = new PigGameButton(this, "Button_Back", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(QUIT_BUTTON, 0), 0);

        jz = quitButton;

        // Both boxes carry the NEXT_BUTTON actioner, so activating either one advances the talk
        // the same way the next button does.
        talkBox = new PigGameTalkBox(this, "button_talk", new FontDrawer(MidGame.talkFont), new GenericButtonActioner(NEXT_BUTTON, 0), 0);
        levelNameBox = new PigGameTalkBox(this, "LEVEL_START_LEVEL_TEXT", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(NEXT_BUTTON, 0), 0);
        levelNameBox.SetPadding(30, 15);
        levelNameBox.SetTextValues(1, false);

        SetupStartButtons();

        startButtonSelects = false;
    }

    /// <summary>
    /// The dark check runs before base.SetState, so it tests the state being left. Any change out
    /// of STATE_SHUTDOWN with shutdownGoBlack set darkens the full screen completely.
    /// </summary>
    public override void SetState(int newState)
    {
        if (currentState == STATE_SHUTDOWN && shutdownGoBlack)
        {
            drawBackgroundSprite = true;
            MidGame.staticMidGame.SetFullScreenDark(1);
        }
        base.SetState(newState);

        // This switch runs after base.SetState, so it acts on the newly entered state.
        switch (currentState)
        {
            case (252):
                if (shutdownGoBlack)
                {
                    backSpriteAlpha = 1;
                    drawBackgroundSprite = true;
                }
                centerBox = PigGameExpandBack.BOX_TYPE.NONE;
                break;
        }
    }

    public override void DoStartup()
    {
        base.DoStartup();
        centerBox = PigGameExpandBack.BOX_TYPE.YELLOW;
    }

    /// <summary>
    /// Places the layout 100 above the centre. The talk and back buttons point at each other for
    /// directions 3 and 0, which forms a two-button loop. activeExchange is cleared so MenuDraw
    /// shows no heads.
    /// </summary>
    public void SetupStartButtons()
    {
        buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2, CalnoLioBase.GameHeight / 2 - 100);
        buttonList.Clear();
        buttonManager.reset();

        buttonList.Add(startButton);
        startButton.setNextButton(3, quitButton);
        startButton.setNextButton(0, quitButton);
        if (buttonManager != null) { buttonManager.addButton(startButton); }

        buttonList.Add(quitButton);
        quitButton.setNextButton(3, startButton);
        quitButton.setNextButton(0, startButton);
        if (buttonManager != null) { buttonManager.addButton(quitButton); }

        SnapToFirstButton();

        activeExchange = null;

        // DoStartup also resets centerBox to YELLOW.
        DoStartup();
    }

    /// <summary>
    /// Uses the same two-button loop as the start layout, with the play button first. SetCharState
    /// passes offsets 0 and -100.
    /// </summary>
    public void SetupPlayButtons(float ofsX, float ofsY)
    {
        buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2 + ofsX, CalnoLioBase.GameHeight / 2 + ofsY);
        buttonList.Clear();
        buttonManager.reset();

        buttonList.Add(playButton);
        playButton.setNextButton(3, quitButton);
        playButton.setNextButton(0, quitButton);
        if (buttonManager != null) { buttonManager.addButton(playButton); }


        buttonList.Add(quitButton);
        quitButton.setNextButton(3, playButton);
        quitButton.setNextButton(0, playButton);
        if (buttonManager != null) { buttonManager.addButton(quitButton); }

        SnapToFirstButton();

        DoStartup();
    }

    /// <summary>
    /// Same layout as the play buttons, with the unlock button in front of back.
    /// </summary>
    public void SetupUnlockButtons(float ofsX, float ofsY)
    {
        buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2 + ofsX, CalnoLioBase.GameHeight / 2 + ofsY);
        buttonList.Clear();
        buttonManager.reset();

        buttonList.Add(unlockButton);
        unlockButton.setNextButton(3, quitButton);
        unlockButton.setNextButton(0, quitButton);
        if (buttonManager != null) { buttonManager.addButton(unlockButton); }


        buttonList.Add(quitButton);
        quitButton.setNextButton(3, unlockButton);
        quitButton.setNextButton(0, unlockButton);
        if (buttonManager != null) { buttonManager.addButton(quitButton); }

        SnapToFirstButton();

        DoStartup();
    }

    /// <summary>
    /// Order matters here. exchangeSubCount is reset and PickTalkingExchange sets activeExchange
    /// before SetupHeadExchange reads activeExchange[0]. The heads are snapped and initialised
    /// before they get their talk and idle states.
    /// </summary>
    public void SetupTalkButtons()
    {
        exchangeSubCount = 0;
        PickTalkingExchange();

        rightHead.SnapToTarget();
        rightHead.InitialSetup();
        leftHead.SnapToTarget();
        leftHead.InitialSetup();


        SetupHeadExchange();

        // Both boxes get one update now so they already hold the new text before the first draw.
        talkBox.Update(MidGame.staticMidGame.menuFrameTime);

        levelNameBox.Update(MidGame.staticMidGame.menuFrameTime);

        buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2, CalnoLioBase.GameHeight / 2 + playButtonOfsY);
        buttonList.Clear();
        buttonManager.reset();

        buttonList.Add(nextButton);
        if (buttonManager != null) { buttonManager.addButton(nextButton); }
        // While a story helper is running, only the next button exists, so the talk cannot be
        // backed out of.
        if (MidGame.storySuperHelper == null)
        {
            nextButton.setNextButton(3, quitButton);
            nextButton.setNextButton(0, quitButton);
            if (allowBackup)
            {
                buttonList.Add(quitButton);
                quitButton.setNextButton(3, nextButton);
                quitButton.setNextButton(0, nextButton);
                if (buttonManager != null) { buttonManager.addButton(quitButton); }
            }
        }
        SnapToFirstButton();

        // A value of -1 turns off the next button's activate sound.
        nextButton.SetActivateSound(-1);

        DoStartup();
    }

    /// <summary>
    /// Reads the map player's last touched object. In the general state its exchangeCount wraps to
    /// 0 once it reaches the list length: with 3 groups, a count of 3 becomes 0 and group 0's first
    /// sequence is used. callFunctionDelayed raises the count after a finished talk, so repeat
    /// visits cycle through the groups.
    /// </summary>
    public virtual void PickTalkingExchange()
    {
        MapTouchObj lastTouch = MidGame.staticMidGame.mapPlayerNew.lastTouchObj;

        switch (talkState)
        {
            case (TALK_STATE_GENERAL):

                if (lastTouch.exchangeCount >= TalkingHead.kingExchangesLoungingGameStart.Length)
                {
                    lastTouch.exchangeCount = 0;
                }

                activeExchange = TalkingHead.kingExchangesLoungingGameStart[lastTouch.exchangeCount][0];
                break;
            default:
                activeExchange = TalkingHead.kingExchangesLoungingDefault[0][0];
                break;
        }
    }

    /// <summary>
    /// Rebuilds the layout for the new char state, then runs one Update with the menu frame time so
    /// the new positions apply before drawing.
    /// </summary>
    public override void SetCharState(int newState)
    {
         base.SetCharState(newState);
        switch (charState)
        {
            case CHAR_STATE_START:
                SetupStartButtons();
                break;
            case CHAR_STATE_TALK:
                SetupTalkButtons();
                PigGameObj.PlaySound(startRightSoundIndex);
                break;
            case CHAR_STATE_PLAY:
                SetupPlayButtons(0, -100);
                break;
            case CHAR_STATE_UNLOCK:
                SetupUnlockButtons(0, -100);
                break;
        }
        Update(MidGame.staticMidGame.menuFrameTime);
    }

    public void SetLevelName(string newLevelName)
    {
        levelNameBox.setName(newLevelName);
    }

    /// <summary>
    /// The talk state must be stored before SetCharState, because SetupTalkButtons reaches
    /// PickTalkingExchange, which reads it.
    /// </summary>
    public override void ActivateTalkMenu(int newTalkState, int newTalkSubState)
    {
        talkState = newTalkState;
        talkSubState = newTalkSubState;
        SetCharState(CHAR_STATE_TALK);
    }

    public void SetToPlay()
    {
        SetCharState(CHAR_STATE_PLAY);
    }

    /// <summary>
    /// Restores the per-visit defaults and hides the pink back area at a quarter of the screen
    /// size, centred. A movie goal drops the centre box entirely.
    /// </summary>
    public override void resetMenu()
    {
        base.resetMenu();

        pillbugsMovieState = 249;

        centerBox = PigGameExpandBack.BOX_TYPE.PINK;

        drawBackgroundSprite = false;

        shutdownGoBlack = false;
        allowBackup = true;

        needsFinalBoss = false;

        MidGame.backAreaPink.SetAlpha(0);
        MidGame.backAreaPink.DrawOffset(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
        MidGame.backAreaPink.setSize(CalnoLioBase.GameWidth * 0.25f, CalnoLioBase.GameHeight * 0.25f);

        activeExchange = null;

        buttonManager.setWidth(BaseObj.GetCastGame<MidGame>().getWidth());

        talkBox.drawBackground = true;

        if(MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_MOVIE)
        {
            centerBox = PigGameExpandBack.BOX_TYPE.NONE;
        }
    }

    public override void MenuUpdate(FrameTime frameTime)
    {
        base.MenuUpdate(frameTime);

        // A pending delayed call counts down by each frame step and fires once, after which the
        // index resets to -1. With shutdownTime 1 and steps of 0.25, it fires on the fourth
        // update.
        if (callButtonRetainedIndex >= 0)
        {
            callButtonTimer -= frameTime.GetStep();
            if (callButtonTimer <= 0)
            {
                callFunctionDelayed(callButtonRetainedIndex);
                callButtonRetainedIndex = -1;
            }
        }

        // While an exchange is active, the yellow back area aims for 80% by 55% of the screen,
        // centred, and the heads and both boxes are placed and updated every frame.
        if (activeExchange != null)
        {
            MidGame.backAreaYellow.SetTargetSize(CalnoLioBase.GameWidth * 0.8f, CalnoLioBase.GameHeight * 0.55f);
            MidGame.backAreaYellow.SetTargetPos(CalnoLioBase.GameWidth / 2, CalnoLioBase.GameHeight / 2);

            rightHead.Update(frameTime);
            leftHead.Update(frameTime);

            talkBox.DrawOffset(CalnoLioBase.GameWidth / 2, CalnoLioBase.GameHeight / 2 + talkBoxOfsY);
            talkBox.Update(frameTime);

            levelNameBox.DrawOffset(CalnoLioBase.GameWidth / 2, CalnoLioBase.GameHeight / 2 + levelNameBoxOfsY);
            levelNameBox.Update(frameTime);
        }

        switch (currentState)
        {
            case (252):
                if (shutdownGoBlack)
                {
                    // Alpha is the elapsed fraction of the shutdown plus 0.1. Halfway through it
                    // is 0.6, and at the end it reaches 1.1.
                    float timeOut = currentStateTime / shutdownTime;
                    backSpriteAlpha = timeOut + 0.1f;
                    drawBackgroundSprite = true;
                    MidGame.staticMidGame.SetFullScreenDark(backSpriteAlpha);
                }
                CenterYellowBox(centerBox);
                break;
        }
    }

    /// <summary>
    /// Draws a black overlay at 70% only when the current entry's headType is not 54. The alpha
    /// goes back to 1 afterwards.
    /// </summary>
    public override void MenuDrawBackground()
    {
        // Next can push exchangeSubCount to activeExchange.Length before shutdown, so the index is
        // checked before use.
        if (activeExchange != null && exchangeSubCount < activeExchange.Length && activeExchange[exchangeSubCount].headType != 54 && drawBackgroundSprite)
        {
            backSprite.color.r = 0;
            backSprite.color.g = 0;
            backSprite.color.b = 0;
            backSprite.color.a = 0.7f;
            backSprite.Draw();
            backSprite.color.a = 1;
        }
    }

    public override void MenuDraw()
    {
        base.MenuDraw();
        if (activeExchange != null && exchangeSubCount < activeExchange.Length)
        {
            if (activeExchange[exchangeSubCount].headType != 54)
            {
                pillbugsMovieState = 249;

                if (charState == CHAR_STATE_LEVEL)
                {
                    PigGameBase.fontDrawer.Clear();
                    PigGameBase.fontDrawer.AppendLocal("Select World");
                    // The anchor is a quarter of the width minus 100 and half the height minus
                    // 100. Subtracting half the measured text size then centres the label on that
                    // point.
                    Vec2 pos = new Vec2((CalnoLioBase.GameWidth * 0.25f) - 100, (CalnoLioBase.GameHeight * 0.5f) - 100);

                    pos.subtract(PigGameBase.fontDrawer.getWidth() * 0.5f, PigGameBase.fontDrawer.getHeight() * 0.5f);
                    PigGameBase.fontDrawer.drawString(pos.x, pos.y, 1,
                        1, 1, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue,
                        PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue,
                        PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue,
                        2, charTalkShadow);
                }
                if (charState == CHAR_STATE_TALK && activeExchange != null)
                {
                    if (rightHeadDraw)
                    {
                        rightHead.Draw();
                    }
                    if (leftHeadDraw)
                    {
                        leftHead.Draw();
                    }
                    talkBox.Draw();
                }
            }
            else
            {
                pillbugsMovieState = 250;
            }
        }
    }

    /// <summary>
    /// Requires activeExchange to be set and exchangeSubCount to be in range. An entry whose
    /// headType equals headTypeRight makes the right head talk with the entry's specialAnim; any
    /// other headType makes the left head the speaker. The talk box takes the speaker's name from
    /// headNames.
    /// </summary>
    public virtual void SetupHeadExchange()
    {
        if (activeExchange[exchangeSubCount].headType == headTypeRight)
        {
            rightHead.SetState(TalkingHead.STATES_TALK, activeExchange[exchangeSubCount].specialAnim);
            leftHead.SetState(TalkingHead.STATES_IDLE);
            talkBox.setName(activeExchange[exchangeSubCount].displayText, TalkingHead.headNames[TalkingHead.GetHeadTypeInc(headTypeRight)], rightHead, true, headTypeRight);
        }
        else
        {
            rightHead.SetState(TalkingHead.STATES_IDLE);
            leftHead.SetState(TalkingHead.STATES_TALK);
            talkBox.setName(activeExchange[exchangeSubCount].displayText, TalkingHead.headNames[TalkingHead.GetHeadTypeInc(headTypeLeft)], leftHead, false, headTypeLeft);
        }
    }

    /// <summary>
    /// Both start methods close the talk menu and activate the trail node at currentLevelIndex.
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
    /// A value of -1 means no delayed call is pending. The timer holds the seconds left before
    /// callFunctionDelayed runs.
    /// </summary>
    int callButtonRetainedIndex = -1;
    float callButtonTimer = -1;
    /// <summary>
    /// The timer starts at shutdownTime, so the stored action runs once the shutdown has played
    /// out.
    /// </summary>
    public void SetCallButtonRetained(int functionNumber)
    {
        callButtonTimer = shutdownTime;
        callButtonRetainedIndex = functionNumber;
    }
    /// <summary>
    /// Indices below 10 start a level. Next closes the menu, raises the touched object's
    /// exchangeCount (skipped when there is none) so the following visit picks the next group, and
    /// clears activeExchange. Back only closes the menu and leaves the count unchanged.
    /// </summary>
    public void callFunctionDelayed(int functionNumber)
    {
        if (functionNumber < REAL_BUTTON_START)
        {
            StartPlayLevel();
        }
        else
        {
            switch (functionNumber)
            {
                case (NEXT_BUTTON):
                    MidGame.mapHudObj.DeactivateTalkMenu(this);
                    MapTouchObj lastTouch = MidGame.staticMidGame.mapPlayerNew.lastTouchObj;
                    if (lastTouch != null)
                    {
                        lastTouch.exchangeCount++;
                    }
                    activeExchange = null;
                    break;
                case (QUIT_BUTTON):
                    MidGame.mapHudObj.DeactivateTalkMenu(this);
                    break;
            }
        }
    }

    /// <summary>
    /// Marks the shutdown to fade dark.
    /// </summary>
    public virtual void TalkFinished()
    {
        shutdownGoBlack = true;
    }

    /// <summary>
    /// On next, the first press while text is still appearing turns on quickSkipActive and reveals
    /// the whole message. Later presses advance. With quick skip on, each new entry is also
    /// revealed at once. Going past the last entry finishes the talk and defers closing the menu
    /// through the retained call.
    /// </summary>
    public override void callFunction(ButtonActioner actioner)
    {
        int index = ((GenericButtonActioner)actioner).functionIndex;

		if (index < REAL_BUTTON_START)
		{
			currentLevelIndex = index;
			SetToPlay();
		}
		else
		{ 
        switch (index)
        {
            case (START_BUTTON):
                SetCharState(CHAR_STATE_TALK);
                didTalking = true;
                break;
            case (PLAY_BUTTON):
                StartPlayLevel();
                break;
            case (UNLOCK_BUTTON):
                StartUnlockLevel();
                break;
            case (NEXT_BUTTON):

                // Every next press resets the char state timer.
                charStateTime = 0;
                if (activeExchange != null)
                {
                    if (talkBox.ShowingFullMessage() || quickSkipActive)
                    {
                        exchangeSubCount++;
                        if (exchangeSubCount >= activeExchange.Length)
                        {
                            if (needsFinalBoss)
                            {
                                MidGame.playerProgress.storyState = storySegmentFinalBoss;
                                MidGame.staticMidGame.StartStorySuperHelper();
                                MidGame.storySuperHelper.StartDeanFinalBoss(storySegmentFinalBoss, movieLevelNameFinalBoss);
                                shutdownGoBlack = true;
                            }
                            TalkFinished();
                            SetState(STATE_SHUTDOWN);
                            SetCallButtonRetained(index);
                            break;
                        }
                        SetupHeadExchange();
                        if (quickSkipActive)
                        {
                            talkBox.SkipTalkProgression();
                        }
                    }
                    else if (!talkBox.ShowingFullMessage() && !quickSkipActive)
                    {
                        quickSkipActive = true;
                        talkBox.SkipTalkProgression();
                    }
                }
                break;
            // Back does not close at once: shutdown runs first and the close follows through
            // callFunctionDelayed.
            case (QUIT_BUTTON):
                SetState(STATE_SHUTDOWN);
                SetCallButtonRetained(index);
                break;
        }
		}
    }
}
