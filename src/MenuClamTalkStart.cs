/*
 * Runs the clam character's talk menu over the running map, which has four screens: a start
 * prompt, a scripted conversation between two talking heads, a single play prompt, and a level
 * list. SetCharState switches screens by calling one of the Setup methods, and each of these
 * rebuilds the button list and ends with DoStartup. Button presses arrive in callFunction. Actions
 * that leave the menu do not run at once: the menu enters STATE_SHUTDOWN, stores the function
 * number, and MenuUpdate counts down shutdownTime before handing it to callFunctionDelayed. Level
 * choices and the talk's end rely on the pearl and medal state of the last touched map object's
 * level nodes.
 */
using UnityEngine;

public sealed class MenuClamTalkStart : MenuCharacterTalkBase
{
    private PigGameButton startButton;
    private PigGameButton playButton;
    private PigGameButton nextButton;
    private PigGameButton backButtonNew;
    private PigGameButton skipButton;

    /// <summary>
    /// One button per level slot, with slot i given function index i; callFunction treats any index
    /// below REAL_BUTTON_START as a level, so every slot index must stay below that value.
    /// </summary>
    private PigGameButtonLevel[] levelButtons = new PigGameButtonLevel[MidGame.LEVEL_NODE_GROUP_MAX];
    /// <summary>
    /// Seconds left before the stored function runs; MenuUpdate only counts it down while
    /// callButtonRetainedIndex is not negative.
    /// </summary>
    float callButtonTimer = -1;
    /// <summary>
    /// Function number waiting for the shutdown fade to finish, or -1 when nothing is pending.
    /// </summary>
    int callButtonRetainedIndex = -1;
    /// <summary>
    /// Static so the two pearl sprites are built once and shared by every instance; LoadContent
    /// fills both the first time hudPearl is null.
    /// </summary>
    private static HudSprite hudPearl;
    private static HudSprite hudPearlBack;
    private TalkingHead clamHead;
    private TalkingHead bowHead;
    /// <summary>
    /// When set, level slot i is greyed out until the node before it has a medal.
    /// </summary>
    public bool playLevelsInOrder;

    public const int LEVEL1_BUTTON = 0;
    /// <summary>
    /// Function numbers from here up are real buttons, and numbers below are level slot indices.
    /// </summary>
    public const int REAL_BUTTON_START = 10;
    public const int PLAY_BUTTON = 10;
    public const int START_BUTTON = 11;
    public const int NEXT_BUTTON = 12;
    public const int SKIP_BUTTON = 13;
    public const int BACK_BUTTON = 14;

    /// <summary>
    /// Trail node index used by StartPlayLevel; it must be set before that call.
    /// </summary>
    int currentLevelIndex;
    int activeLevelButtonCount;

    int talkState;
    int talkSubState;
    /// <summary>
    /// Vertical offset shared by the talk box and the button rows laid out around it.
    /// </summary>
    private static float talkBoxOfsY = 40;
    /// <summary>
    /// Makes the shutdown fade also darken the whole screen; level, play, next and skip set it,
    /// while back leaves it as it was and resetMenu clears it.
    /// </summary>
    private bool shutdownGoBlack;

    public MenuClamTalkStart()
        : base()
    {
        drawRunningGame = true;
        drawBackgroundSprite = false;
        doesTransition = true;
        centerBox = PigGameExpandBack.BOX_TYPE.PINK;
        centerBoxAutoPos = false;
    }

    /// <summary>
    /// The darkening check runs before base.SetState, so currentState is still the state being
    /// left: leaving a darkening shutdown forces the full-screen dark to 1.0, so the screen never
    /// shows a partly faded frame.
    /// </summary>
    public override void SetState(int newState)
    {
        if (currentState == STATE_SHUTDOWN && shutdownGoBlack)
        {
            drawBackgroundSprite = true;
            MidGame.staticMidGame.SetFullScreenDark(1.0f);
        }

        base.SetState(newState);

        switch (currentState)
        {
            case STATE_SHUTDOWN:
            {
                if (shutdownGoBlack)
                {
                    backSpriteAlpha = 1.0f;
                    drawBackgroundSprite = true;
                }
                // Hides the center box and turns both heads off while the menu fades out;
                // DoStartup brings the pink box back.
                centerBox = PigGameExpandBack.BOX_TYPE.NONE;
                clamHead.SetToOff();
                bowHead.SetToOff();
                break;
            }
        }
    }

    public override void LoadContent()
    {
        base.LoadContent();

        MapGoalPearl.StaticLoad();
        MapMedalObj.StaticLoad();

        // Only the first load builds the sprites, so later loads reuse the static ones.
        if (hudPearl == null)
        {
            int dim = 48;
            hudPearl = HudObj.HudSpriteSetup("data/playeranims.png", 512, 208, dim, dim, 3.0f);
            hudPearlBack = HudObj.HudSpriteSetup("data/playeranims.png", 560, 208, dim, dim, 3.0f);
        }

        buttonManager = new ButtonPositionManager(this);
        buttonManager.setSpacing(0.0f, PigMenu.buttonSpacing + 10.0f);
        buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2, CalnoLioBase.GameHeight / 2 + talkBoxOfsY);
        setButtonManager(buttonManager);

        clamHead = new TalkingHead(0, 0);
        bowHead = new TalkingHead(6, 1);
        clamHead.ComeToForeground();
        clamHead.SnapToTarget();
        bowHead.ComeToForeground();
        bowHead.SnapToTarget();

        startButton = new PigGameButton(this, "button_talk", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(START_BUTTON), 0);
        playButton = new PigGameButton(this, "button_play_level", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(PLAY_BUTTON), 0);
        nextButton = new PigGameButton(this, "WIN_SCREEN_NEXT_BUTTON", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(NEXT_BUTTON), 0);
        skipButton = new PigGameButton(this, "WIN_SCREEN_SKIP_BUTTON", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(SKIP_BUTTON), 0);
        backButtonNew = new PigGameButton(this, "Button_Back", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(BACK_BUTTON), 0);
        for (int i = 0; i < levelButtons.Length; i++)
        {
            levelButtons[i] = new PigGameButtonLevel(this, "MENU_OPTIONS_BASE_LEVEL", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(i), 0);
        }
        jz = backButtonNew;

        // The talk box shares NEXT_BUTTON's function number, so pressing the box acts like the
        // Next button.
        lb = new PigGameTalkBox(this, "button_talk", new FontDrawer(MidGame.talkFont), new GenericButtonActioner(NEXT_BUTTON), 0);
        SetupStartButtons();
        startButtonSelects = false;
    }

    /// <summary>
    /// Start screen: Start at the center and Back 400 to its right, chained horizontally. Clearing
    /// activeExchange stops MenuUpdate and MenuDraw from running talk visuals.
    /// </summary>
    public void SetupStartButtons()
    {
        buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2 , CalnoLioBase.GameHeight / 2 - 100f);
        buttonManager.alignment = 0;
        resetButtonList();
        addButton(startButton);
        addButton(backButtonNew);
        addButtonHorizontalChain(startButton, null, backButtonNew);

        const float MED_BUTTON_OFFSET = 400;
        startButton.DrawOffset(0, 0);
        backButtonNew.DrawOffset(MED_BUTTON_OFFSET, 0);
        SetFirstButton(startButton);
        SetBackButton(backButtonNew);
        if (doesTransition)
        {
            SetAllButtonsActive();
        }
        SnapToFirstButton();

        activeExchange = null;

        DoStartup();
    }

    /// <summary>
    /// Talk screen: picks the conversation and places Next, Skip and Back in one row. After a power
    /// outage, only Next is shown, and it also acts as the back button.
    /// </summary>
    public void SetupTalkButtons()
    {
        buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2, CalnoLioBase.GameHeight / 2 + 200f + talkBoxOfsY);
        buttonManager.alignment = 5;
        resetButtonList();
        addButton(nextButton);
        if (!MapClam.powerWasJustOut)
        {
            addButton(skipButton);
            addButton(backButtonNew);
            SetFirstButton(nextButton);
            SetBackButton(backButtonNew);
            SnapToFirstButton();
            addButtonHorizontalChain(nextButton, backButtonNew, skipButton);
        }
        else
        {
            SetFirstButton(nextButton);
            SetBackButton(nextButton);
            SnapToFirstButton();
        }


        const float MED_BUTTON_OFFSET = 400;
        nextButton.DrawOffset(0, 0);
        skipButton.DrawOffset(MED_BUTTON_OFFSET, 0);
        backButtonNew.DrawOffset(-MED_BUTTON_OFFSET, 0);

        nextButton.SetActivateSound(-1);

        // exchangeSubCount must be 0 before SetupHeadExchange, which uses it to index
        // activeExchange.
        exchangeSubCount = 0;
        MapTouchObj mto = MidGame.staticMidGame.mapPlayerNew.lastTouchObj;
        TalkingExchange[][][] ex = null;
        // powerWasJustOut is cleared only after both checks read it, so the button layout and the
        // chosen conversation agree.
        if (MapClam.powerWasJustOut)
        {
            ex = TalkingHead.clamExchangesPowerOut;
            activeExchange = ex[0][0];
            MapClam.powerWasJustOut = false;
        }
        else
        {

            // Picks a set of conversation groups by map world index; any world not listed uses the
            // tennis set.
            switch (MidGame.worldIndexMap)
            {
                case 1:
                    ex = TalkingHead.clamExchangesTennis;
                    break; 
                case 4:
                    ex = TalkingHead.clamExchangesSushiGardens;
                    break;
                case 5:
                    ex = TalkingHead.clamExchangesSportsBarena;
                    break;
                case 7:
                    ex = TalkingHead.clamExchangesKitchenChaos;
                    break;
                case 8:
                    ex = TalkingHead.clamExchangesAstroFarm;
                    break;
                default:
                    ex = TalkingHead.clamExchangesTennis;
                    break;
            }
            // Clamps to the last group, so a sub state past the end repeats the final
            // conversation; with 3 groups, a sub state of 5 becomes 2. An empty set would leave -1
            // and fail on the index.
            if (talkSubState >= ex.Length)
            {
                talkSubState = ex.Length - 1;
            }
            activeExchange = ex[talkSubState][0];
        }
        // Both heads are switched off and snapped there, so they start from the off position when
        // the first line sets their states.
        clamHead.SetToOff();
        clamHead.SnapToTarget();
        bowHead.SetToOff();
        bowHead.SnapToTarget();
        SetupHeadExchange();

        lb.Update(MidGame.staticMidGame.menuFrameTime);

        DoStartup();
    }

    /// <summary>
    /// Play screen: Play and Back linked vertically, with the row moved by the given offset from
    /// screen center.
    /// </summary>
    public void SetupPlayButtons(float ofsX, float ofsY)
    {
        buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2 + ofsX, CalnoLioBase.GameHeight / 2 + ofsY);
        buttonManager.alignment = 0;
        resetButtonList();
        addButton(playButton);
        addButton(backButtonNew);


        LinkAllButtonsVertically();

        SetFirstButton(playButton);
        SetBackButton(backButtonNew);
        SnapToFirstButton();

        DoStartup();
    }

    /// <summary>
    /// Level screen: adds one button for each slot that has a title or node name, marks medals and
    /// pearls, and selects the first unfinished level.
    /// </summary>
    public void SetupLevelButtons(float ofsX, float ofsY)
    {
        buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2 + ofsX, CalnoLioBase.GameHeight / 2 + ofsY);
        buttonManager.alignment = 0;
        resetButtonList();

        MapTouchObj mto = MidGame.staticMidGame.mapPlayerNew.lastTouchObj;
        activeLevelButtonCount = 0;
        PigGameButton firstButton = null;
        for (int i = 0; i < levelButtons.Length; i++)
        {
            string title = mto.levelNodeTitles[i];
            string node = mto.levelNodeNames[i];
            // A slot with an empty title falls back to its node name, and a slot where both are
            // empty is skipped entirely.
            if (title == "")
            {
                title = mto.levelNodeNames[i];
            }
            levelButtons[i].onCursorExit();

            if (playLevelsInOrder)
            {
                if (i == 0)
                {
                    levelButtons[i].greyedOut = false;
                }
                else
                {
                    string nodePrev = mto.levelNodeNames[i - 1];
                    // A negative medal value means no medal, so this slot stays grey until the
                    // node before it is won.
                    levelButtons[i].greyedOut = MidGame.staticMidGame.LevelNodeMedalWon(nodePrev) < 0; 
                }
            }
            else
            {
                levelButtons[i].greyedOut = false;
            }

            if (title != "")
            {
                levelButtons[i].setName(title);
                // A medal takes priority over the pearl mark; only slots with no medal show pearl
                // status.
                if (MidGame.staticMidGame.LevelNodeMedalWon(node) > -1)
                {
                    levelButtons[i].SetMedalWon(MidGame.staticMidGame.LevelNodeMedalWon(node));
                }
                else
                {
                    levelButtons[i].ClearMedalWon();
                    if (MidGame.staticMidGame.LevelNodePearlWon(node))
                    {
                        levelButtons[i].SetPearlWon(true);
                    }
                    else
                    {
                        levelButtons[i].SetPearlWon(false);
                        // The first slot with neither medal nor pearl becomes the initially
                        // selected button.
                        if (firstButton == null)
                        {
                            firstButton = levelButtons[i];
                        }
                    }
                }
                activeLevelButtonCount++;
                addButton(levelButtons[i]);
            }
        }
        // Moves the column up by about half its height, using integer division: 5 active buttons
        // give 2*100+50 = 250, and 4 buttons give the same 250.
        int halfLB = (activeLevelButtonCount / 2) * 100 + 50;
        buttonManager.DrawOffset().y -= halfLB;

        addButton(backButtonNew);

        LinkAllButtonsVertically();

        // When every listed level has a medal or pearl, selection falls back to slot 0, and
        // resetToFirstButton is set.
        if (firstButton == null)
        {
            firstButton = levelButtons[0];
            resetToFirstButton = true;
        }
        else
        {
            resetToFirstButton = false;
        }
        SetFirstButton(firstButton);
        SetBackButton(backButtonNew);
        DoStartup();
    }

    public override void DoStartup()
    {
        lb.Reset();
        base.DoStartup();
        // Set after base startup so the pink box returns after a shutdown has set it to NONE.
        centerBox = PigGameExpandBack.BOX_TYPE.PINK;
    }

    /// <summary>
    /// After the matching Setup method rebuilds the buttons, one Update runs at once with the menu
    /// frame time.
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
            PigGameObj.PlaySoundRand(MidGame.CLAM_TALK1_SOUND, 3);
            break;
            case CHAR_STATE_PLAY:
            SetupPlayButtons(0, -100);
            break;
            case CHAR_STATE_LEVEL:
            SetupLevelButtons(0, 0);
            break;
        }
        Update(MidGame.staticMidGame.menuFrameTime);
    }

    /// <summary>
    /// Opens the menu at a talk state and sub state, where a negative sub state is stored as 0.
    /// </summary>
    public override void ActivateTalkMenu(int newTalkState, int newTalkSubState)
    {
        talkState = newTalkState;
        talkSubState = newTalkSubState;
        if (talkSubState < 0)
        {
            talkSubState = 0;
        }
        // Tests the raw argument, because talkSubState has already been clamped: state 0 with sub
        // state -1 skips the conversation and goes to the levels.
        if ((newTalkState == 0) && (newTalkSubState == -1))
        {
            MapTouchObj mto = MidGame.staticMidGame.mapPlayerNew.lastTouchObj;
            if (MidGame.staticMidGame.LevelNodePearlWon(mto.levelNodeNames[0]))
            {
                SetCharState(CHAR_STATE_LEVEL);
            }
            else
            {
                currentLevelIndex = 0;
                StartPlayLevel();
            }
            SetCharState(CHAR_STATE_LEVEL);
        }
        else
        {
            SetCharState(CHAR_STATE_TALK);
        }
    }

    public void SetToPlay()
    {
        SetCharState(CHAR_STATE_PLAY);
    }

    /// <summary>
    /// Puts the pink backdrop back at screen center, with zero alpha and a quarter of the screen
    /// size, so MenuUpdate can grow it again when a conversation starts.
    /// </summary>
    public override void resetMenu()
    {
        base.resetMenu();

        centerBox = PigGameExpandBack.BOX_TYPE.PINK;

        drawBackgroundSprite = false;
        shutdownGoBlack = false;
        MidGame.backAreaPink.SetAlpha(0.0f);
        MidGame.backAreaPink.DrawOffset(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
        MidGame.backAreaPink.setSize(CalnoLioBase.GameWidth * 0.25f, CalnoLioBase.GameHeight * 0.25f);
        activeExchange = null;
        buttonManager.setWidth(BaseObj.GetCastGame<MidGame>().getWidth());
        MapTouchObj mto = MidGame.staticMidGame.mapPlayerNew.lastTouchObj;
        if (mto != null)
        {
            string node = mto.levelNodeNames[0];
        }
    }

    public override void MenuUpdate(FrameTime frameTime)
    {
        base.MenuUpdate(frameTime);

        // Runs the stored function once the timer reaches zero. With a shutdownTime of 0.5 and
        // steps of 0.25, it fires on the second update and then resets the index to -1.
        if (callButtonRetainedIndex >= 0)
        {
            callButtonTimer -= frameTime.GetStep();
            if (callButtonTimer <= 0)
            {
                callFunctionDelayed(callButtonRetainedIndex);
                callButtonRetainedIndex = -1;
            }
        }

        // While a conversation is active, the pink backdrop is moved toward 80% by 55% of the
        // screen at its center, and the talk box is placed and updated each frame.
        if (activeExchange != null)
        {
            MidGame.backAreaPink.SetTargetSize(CalnoLioBase.GameWidth * 0.8f, CalnoLioBase.GameHeight * 0.55f);

            MidGame.backAreaPink.SetTargetPos((CalnoLioBase.GameWidth / 2), (CalnoLioBase.GameHeight / 2));
            

            if ((charState == CHAR_STATE_TALK) && (activeExchange != null))
            {
                clamHead.Update(frameTime);
                bowHead.Update(frameTime);
            }

            lb.DrawOffset(CalnoLioBase.GameWidth / 2, CalnoLioBase.GameHeight / 2 + talkBoxOfsY);
            lb.Update(frameTime);
        }


        switch (currentState)
        {
            case STATE_SHUTDOWN:
            {
                if (shutdownGoBlack)
                {
                    // Alpha follows shutdown progress plus 0.1; halfway through the fade it is
                    // 0.6, and the screen is set just as dark.
                    float shutdownTimeValue = currentStateTime / shutdownTime;
                    backSpriteAlpha = shutdownTimeValue + 0.1f;
                    drawBackgroundSprite = true;
                    MidGame.staticMidGame.SetFullScreenDark(backSpriteAlpha);
                }
                CenterYellowBox(centerBox);
                break;
            }
        }
    }

    public override void MenuDraw()
    {
        base.MenuDraw();

        // The level screen shows the pearl slot at 85% width and mid height, and the heading text
        // appears only when the first node's pearl is won.
        if (charState == CHAR_STATE_LEVEL)
        {
            MapTouchObj mto = MidGame.staticMidGame.mapPlayerNew.lastTouchObj;
            bool pearlWon = false;
            if (mto != null)
            {
                string node = mto.levelNodeNames[0];
                if (MidGame.staticMidGame.LevelNodePearlWon(node))
                {
                    pearlWon = true;
                }
            }

            float hudX = CalnoLioBase.GameWidth * 0.85f;
            float hudY = CalnoLioBase.GameHeight * 0.5f;
            // The same range test, skipping states 251 to 255 inclusive, guards each pearl and
            // heading draw below.
            if (currentState < 251 || currentState > 255)
            {
                hudPearlBack.pos.set(hudX, hudY);
                hudPearl.pos.set(hudX, hudY);
                hudPearlBack.Draw();
            }
            if (pearlWon)
            {
                if (currentState < 251 || currentState > 255)
                {
                    hudPearl.DrawShadow();
                    hudPearl.Draw();
                }
            }
            if (currentState < 251 || currentState > 255)
            {
                if (pearlWon)
                {
                    PigGameBase.fontDrawer.Clear();
                    PigGameBase.fontDrawer.Scale(1.5f);
                    PigGameBase.fontDrawer.AppendLocal("LEVEL_SELECT_TEXT");
                    // The heading is centered by moving its start left by half its measured width.
                    PigGameObj.scrapDrawVec1.set(0.5f * CalnoLioBase.GameWidth, 0.1f * CalnoLioBase.GameHeight);
                    PigGameObj.scrapDrawVec1.x -= (PigGameBase.fontDrawer.getWidth() * 0.5f);
                    PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, 1, 1, 1, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 4, 14);
                }
            }
        }
        if ((charState == CHAR_STATE_TALK) && (activeExchange != null))
        {
            clamHead.Draw();
            bowHead.Draw();

            if (currentState != STATE_SHUTDOWN && currentState != STATE_OFF)
            {
                //only draw if fade out at the end hasn't kicked in.
                lb.Draw();
            }
        }
    }
    /// <summary>
    /// Makes the current exchange line's speaker talk and the other idle, then gives the talk box
    /// the line's text and the speaker's name and head.
    /// </summary>
    void SetupHeadExchange()
    {
        if (activeExchange[exchangeSubCount].headType == 0)
        {
            clamHead.SetState(TalkingHead.STATES_TALK, activeExchange[exchangeSubCount].specialAnim);
            bowHead.SetState(TalkingHead.STATES_IDLE);
            lb.setName(activeExchange[exchangeSubCount].displayText, TalkingHead.headNames[0], clamHead, true, 0);
        }
        else
        {
            clamHead.SetState(TalkingHead.STATES_IDLE);
            bowHead.SetState(TalkingHead.STATES_TALK);
            lb.setName(activeExchange[exchangeSubCount].displayText, TalkingHead.headNames[1], bowHead, false, 6);
        }
    }

    /// <summary>
    /// Closes this menu through the map HUD and activates the trail node at currentLevelIndex.
    /// </summary>
    void StartPlayLevel()
    {
        MidGame.mapHudObj.DeactivateTalkMenu(this);
        MidGame.staticMidGame.mapPlayerNew.ActivateTrailNode(currentLevelIndex);
    }

    /// <summary>
    /// Stores a function to run after shutdownTime; a second call before it fires replaces the
    /// first.
    /// </summary>
    public void SetCallButtonRetained(int functionNumber)
    {
        callButtonTimer = shutdownTime;
        callButtonRetainedIndex = functionNumber;
    }

    /// <summary>
    /// Runs after the shutdown fade; level indices simply start currentLevelIndex, which
    /// callFunction set earlier.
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
                // Next at the end of a talk and Skip both come here: if the first node's pearl is
                // not won, this picks the first titled slot without a medal, otherwise level 0.
                case NEXT_BUTTON:
                case SKIP_BUTTON:
                MapTouchObj mto = MidGame.staticMidGame.mapPlayerNew.lastTouchObj;
                if (MidGame.staticMidGame.LevelNodePearlWon(mto.levelNodeNames[0]))
                {
                    currentLevelIndex = 0;
                }
                else
                {
                    currentLevelIndex = 0;
                    for (int i = 0; i < levelButtons.Length; i++)
                    {
                        if (mto.levelNodeTitles[i] != "")
                        {
                            if (MidGame.staticMidGame.LevelNodeMedalWon(mto.levelNodeNames[i]) < 0)
                            {
                                currentLevelIndex = i;
                                break;
                            }
                        }
                    }
                }
                StartPlayLevel();
                break;
                case PLAY_BUTTON:
                StartPlayLevel();
                break;
                // Back closes the menu from the talk screen; from start or play, it opens the
                // level list if the first node's pearl is won, and otherwise plays level 0.
                case BACK_BUTTON:
                if (charState == CHAR_STATE_TALK)
                {
                    MidGame.mapHudObj.DeactivateTalkMenu(this);
                    MidGame.staticMidGame.setCurrentMenu(null);
                }
                else if (charState == CHAR_STATE_START || charState == CHAR_STATE_PLAY)
                {
                    MapTouchObj backTouchObj = MidGame.staticMidGame.mapPlayerNew.lastTouchObj;
                    if (MidGame.staticMidGame.LevelNodePearlWon(backTouchObj.levelNodeNames[0]))
                    {
                        SetCharState(CHAR_STATE_LEVEL);
                    }
                    else
                    {
                        currentLevelIndex = 0;
                        StartPlayLevel();
                    }
                }
                else
                {
                    MidGame.mapHudObj.DeactivateTalkMenu(this);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Handles presses at once: level, play, back, and some next or skip presses start a shutdown
    /// and delay the real action, while start and most next presses act right away.
    /// </summary>
    public override void callFunction(ButtonActioner actioner)
    {
        int funcNum = ((GenericButtonActioner)actioner).functionIndex;
        if (funcNum < REAL_BUTTON_START)
        {
            currentLevelIndex = funcNum;
            shutdownGoBlack = true;
            SetState(STATE_SHUTDOWN);
            // The level index is stored first, so the delayed StartPlayLevel uses the chosen slot.
            SetCallButtonRetained(funcNum);
        }
        else
        {
            switch (funcNum)
            {
                case START_BUTTON:
                SetCharState(CHAR_STATE_TALK);
                break;
                case NEXT_BUTTON:
                charStateTime = 0; //don't time out this or the exchanges will move on by themselves
                if (activeExchange != null)
                {
                    // A press advances only once the current line is fully shown or quick skip is
                    // on; otherwise the first press just completes the text.
                    if (lb.ShowingFullMessage() || quickSkipActive)
                    {
                        exchangeSubCount++;
                        if (exchangeSubCount >= activeExchange.Length)
                        {
                            PigGameObj.PlaySoundRand(MidGame.CLAM_TALK1_SOUND, 3);
                            MapTouchObj mto = MidGame.staticMidGame.mapPlayerNew.lastTouchObj;
                            // Counts a finished conversation on the touched map object before
                            // deciding where to go next.
                            mto.exchangeCount++;
                            activeExchange = null;
                            if (MidGame.staticMidGame.LevelNodePearlWon(mto.levelNodeNames[0]))
                            {
                                SetCharState(CHAR_STATE_LEVEL);
                            }
                            else
                            {
                                shutdownGoBlack = true;
                                SetState(STATE_SHUTDOWN);
                                SetCallButtonRetained(funcNum);
                            }
                        }
                        else
                        {
                            SetupHeadExchange();
                            // On the last line, Skip is turned off, since only Next remains
                            // useful.
                            if (exchangeSubCount >= (activeExchange.Length - 1))
                            {
                                skipButton.active = false;
                            }
                        }
                        // With quick skip on, each new line is shown in full at once.
                        if (quickSkipActive)
                        {
                            lb.SkipTalkProgression();
                        }
                    }
                    else if (!lb.ShowingFullMessage() && !quickSkipActive)
                    {
                        quickSkipActive = true;
                        lb.SkipTalkProgression();
                    }
                }
                break;
                case PLAY_BUTTON:
                shutdownGoBlack = true;
                SetState(STATE_SHUTDOWN);
                SetCallButtonRetained(funcNum);
                break;
                // Back fades out without setting shutdownGoBlack, so it does not darken the screen
                // unless an earlier action already did.
                case BACK_BUTTON:
                SetState(STATE_SHUTDOWN);
                SetCallButtonRetained(funcNum);
                break;
                // Skip on the start, talk or play screen goes straight to the level list when the
                // first pearl is won; otherwise it fades out and plays the first unfinished level.
                case SKIP_BUTTON:
                if (charState == CHAR_STATE_START || charState == CHAR_STATE_TALK || charState == CHAR_STATE_PLAY)
                {
                    MapTouchObj mto = MidGame.staticMidGame.mapPlayerNew.lastTouchObj;
                    if (MidGame.staticMidGame.LevelNodePearlWon(mto.levelNodeNames[0]))
                    {
                        SetCharState(CHAR_STATE_LEVEL);
                    }
                    else
                    {
                        shutdownGoBlack = true;
                        SetState(STATE_SHUTDOWN);
                        SetCallButtonRetained(funcNum);
                    }
                }
                else
                {
                    MidGame.mapHudObj.DeactivateTalkMenu(this);
                }
                
                break;
            }
        }
    }

}
