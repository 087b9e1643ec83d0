/*
 * Runs the screen shown before a level starts. A panel slides in with the level name and goal
 * text, the player picks a disguise and a powerup from pop-out lists and can toggle easy mode, and
 * pressing play starts a shutdown animation that hands off to the level. LoadContent builds the
 * buttons, resetMenu rebuilds the button lists and their links for the current level, and
 * BeginLevel enters STATE_START_UP. Each frame MenuUpdate advances the slide, a camera tour of the
 * balls, and which list is open based on button focus, while MenuDraw renders the backdrop, text,
 * goal icon rings and buttons. Hidden list buttons are parked at an off-screen offset of -1.5
 * screen sizes with manualDraw set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class LevelStartScreen : PigMenuScrollBar
{
    /// <summary>
    /// InternalDraw tests currentState &gt;= STATE_SHOW, so this value is the lower bound for
    /// drawing the goal message and icon; both show states also enable the best time, the pros and
    /// cons text and the goalAlpha fade-in.
    /// </summary>
    public const int STATE_SHOW = 32;
    public const int STATE_SHOW_IDLE = 33;
    /// <summary>
    /// Length, in currentStateTime units, of the first shutdown phase, in which the goal icon flies
    /// from screen centre to the HUD slot; the constructor also uses it as shutdownTime.
    /// BALL_EXPAND_TIME is the length of the following phase, in which the icon grows and fades.
    /// </summary>
    private const float BALL_FLOAT_TIME = 800f;
    private const float BALL_EXPAND_TIME = 1200f;

    /// <summary>
    /// Static, and assigned inside LoadContent's guarded block, so its null check decides whether
    /// that block runs; MenuUpdate also does nothing until it is set.
    /// </summary>
    static HudSprite wrapFrame;
    SpriteObj xReminderSprite;
    SpriteObj mouseReminderSprite;
    TalkingHeadLevelStart clamHead;
    /// <summary>
    /// Slide offset of the whole panel; BeginLevel starts its y at -0.7 of the game height, and
    /// STATE_START_UP raises it by drawOfsSpeed per step until it reaches endDrawOfsY.
    /// </summary>
    private Vec2 drawOfs = new Vec2(0f);

    public bool drawHud;

    /// <summary>
    /// Resting y of drawOfs, set by BeginLevel as endDrawOfsMod times the game height; InternalDraw
    /// divides drawOfs.y by it to get the black cover's fade.
    /// </summary>
    private float endDrawOfsY;
    private float endDrawOfsMod = 0.33f;
    private float drawOfsSpeed = 2f;

    /// <summary>
    /// Function indices carried by GenericButtonActioner; callFunction, SelectCheckPopouts and
    /// DrawButtons compare against these numbers to tell the buttons apart.
    /// </summary>
    public const int PLAY_BUTTON = 2;
    public const int INVENTORY_BUTTON = 3;
    public const int DISGUISES_BUTTON = 4;
    public const int EASY_MODE_BUTTON = 5;
    PigGameButton playButton;
    PigGameButton easyModeButton;
    ButtonGalleryPowerup inventoryButton;
    ButtonGalleryDisguise disguisesButton;
    MenuInventory menuInventory;
    MenuDisguises menuDisguises;
    float buttonSpacing = 50f;
    PigGameButton lastButton;
    private bool checkLastButton = true;
    // Last disguise button whose disguise was shown, so a held focus does not show it again.
    private ButtonBase ln;
    private ButtonBase lastCurrentButton;
    /// <summary>
    /// True while the disguise pop-out list is open. Its setter only acts when the value changes,
    /// so the per-frame calls in MenuUpdate and DrawButtons do real work only on a switch.
    /// </summary>
    private bool enhancedDisguise;
    private bool enhancedPowerups;
    public const int SCROLL_OFFSET = 80;
    public const int QUIT_BUTTON = 80;
    public const int UP_BUTTON = 81;
    public const int DOWN_BUTTON = 82;
    public const int SLIDER_BUTTON = 83;
    /// <summary>
    /// Disguise button i carries function DISGUISE_BASE_OFFSET + i; the range checks in this class
    /// accept 85 up to but not including 123, which matches the 38 slots of disguiseButtons.
    /// </summary>
    public const int DISGUISE_BASE_OFFSET = 85;
    public const int DISGUISE_MAX_OFFSET = 123;
    /// <summary>
    /// Sized 38, equal to DISGUISE_MAX_OFFSET minus DISGUISE_BASE_OFFSET.
    /// </summary>
    private PigGameButton[] disguiseButtons = new PigGameButton[38];
    private PigDisguiseIcons disguiseArt;

    // Displayed array index, disguise index
    private int[] displayOrder = new int[38];

    private int countMax;
    private int countActive;

    private NinePartSprite topFrame;
    private int playerNum;

    /// <summary>
    /// Powerup button i carries function POWERUP_BASE_OFFSET + i, giving 150 to 157 for the eight
    /// slots; the range checks stop before POWERUP_MAX_OFFSET, 158.
    /// </summary>
    public const int POWERUP_BASE_OFFSET = 150;
    public const int POWERUP_MAX_OFFSET = 158;
    private PigGameButton[] powerupButtons = new PigGameButton[8];
    /// <summary>
    /// Slot 7 of powerupButtons is the no-powerup entry, built in LoadContent after the named
    /// powerups; UpdatePowerupByIndex maps it to activePowerup -1.
    /// </summary>
    public const int NONE_ACTIVATOR = 7;
    /// <summary>
    /// Chosen powerup slot, 0 to 6, or -1 for none. SetState(STATE_SHUTDOWN_PRE) passes it to the
    /// level and clears it back to -1, and the pop-out code shows slot NONE_ACTIVATOR whenever it
    /// is -1.
    /// </summary>
    private int activePowerup = -1;
    private PowerupBase powerupArt;

    private GoalIntroAnims goalIntroAnims;
    private PigGameTalkBox levelNameBox;
    private float levelNameBoxOfsYStart = -600f;
    private float levelNameBoxOfsY = -25f;

    /// <summary>
    /// spinTime and spinTimeAngle grow by this much per frame step in MenuUpdate. DrawGoalFancies
    /// treats them as degrees, so a step of 16 turns the rings 0.16 degrees per frame.
    /// </summary>
    private float spinTimeSpeed = .01f;
    private float spinTime;
    private float spinTimeAngle;
    private int spinIndex;
    /// <summary>
    /// Fade-in for the goal rings, raised by .001 per step while the screen is showing; it only
    /// reaches the drawn alpha when DrawGoalFancies gets a progress above zero, because at zero
    /// goalIconAlpha replaces it.
    /// </summary>
    private float goalAlpha;
    private int playerWinIndex;
    private float bobTime;
    /// <summary>
    /// Alpha the goal rings ease toward while no shutdown progress is applied: 0.2 while either
    /// pop-out list is open and 1 otherwise. resetMenu restores it to 1.
    /// </summary>
    private float goalIconAlpha = 1f;

    /// <summary>
    /// Ring patterns for DrawGoalFancies; resetMenu picks one of the ICON_INTRO_MAX values at
    /// random each time the level file changes.
    /// </summary>
    public const int ICON_INTRO_DOUBLE_CIRCLE = 0;
    public const int ICON_INTRO_WIGGLE_CIRCLE = 1;
    public const int ICON_INTRO_THROB_CIRCLE = 2;
    public const int ICON_INTRO_HUMP_CIRCLE = 3;
    public const int ICON_INTRO_RECT = 4;
    public const int ICON_INTRO_MAX = 5;

    string displayTitleText = string.Empty;
    float titleTimeMax = 50f;
    int titleCount = 1;
    float titleTimer;

    static float hudPosY = 300f;
    static float fontOfsX = 0f;
    static float fontOfsY = -12f;
    static float hudPosX = 30f;
    static float playerPosStartX = 250f;
    static float playerPosAddX = 100f;
    static float goalIntroY = 200f;
    static float wideSize = 540f;
    /// <summary>
    /// Pale cyan (160/255 red, full green and blue) used for the best-time text.
    /// </summary>
    public static Color blueColor = new Color(160f / 255f, 1f * 255f / 255f, 1f * 255f / 255f, 1f);

    /// <summary>
    /// Static, so the count survives new screens. SetState compares the title on each entry into
    /// STATE_START_UP, and once sameLevelPlayCount reaches 3 the easy mode button appears.
    /// </summary>
    static string lastPlayedTitle = string.Empty;
    public static int sameLevelPlayCount = 0;

    /// <summary>
    /// Camera tour state shared across instances: a value of 0 or more is the index into the
    /// level's ballList being flown toward, and -1 means the camera is returning to the player.
    /// </summary>
    public static int ballViewCounter = 0;
    public static Vec2 ballViewTargetPos = new Vec2();
    public static Vec2 ballViewPos = new Vec2();
    public static Vec2 ballViewVel = new Vec2();
    static float ballViewTimer = 0f;
    /// <summary>
    /// Step units allowed per leg of the tour before UpdateBallView moves on, even if the target
    /// was not reached.
    /// </summary>
    static float ballViewTimeMax = 1000f;
    static float ballViewSpeed = .3f;
    static float ballViewZoom = 2f;
    /// <summary>
    /// Every ballViewZoomTimeMax steps a new zoom target is drawn uniformly between ballViewZoomMin
    /// and this value, and the camera eases 15 percent of the remaining gap toward it each frame:
    /// from 2 toward 2.8 it goes 2.12, then 2.222.
    /// </summary>
    static float ballViewZoomMax = 2.8f;
    static float ballViewZoomMin = 1.2f;
    static float ballViewZoomLerp = .15f;
    static float ballViewZoomTimer = 0f;
    static float ballViewZoomTimeMax = 1800f;

    /// <summary>
    /// The button group's centre sits this far above the screen middle, and InternalDraw subtracts
    /// the same amount from the goal message y so both move together.
    /// </summary>
    static float buttonOffsetY = 100f;

    /// <summary>
    /// Chosen ring pattern and spin direction (+1 or -1); iconLevelName holds the level file they
    /// were chosen for, so replaying the same level keeps them.
    /// </summary>
    int iconIntro = 0;
    int iconIntroSpin = +1;
    string iconLevelName = string.Empty;

    /// <summary>
    /// Index 0 is used when easy mode is not wanted and 1 when it is; the chosen string is appended
    /// after ': ' to the easy mode button label.
    /// </summary>
    static string[] onStrings = new string[] { "OFF", "ON" };

    /// <summary>
    /// Reset in BeginLevel and advanced each frame in STATE_SHOW_IDLE.
    /// </summary>
    DelayTimer startGameTimer = new DelayTimer(550f);

    /// <summary>
    /// Turns on game updates and transitions, with no centre box and no background sprite; shutdown
    /// lasts BALL_FLOAT_TIME of state time before UpdateShutdown hands off.
    /// </summary>
    public LevelStartScreen()
    {
        updateGame = true;
        doesTransition = true;
        shutdownTime = BALL_FLOAT_TIME;
        centerBox = PigGameExpandBack.BOX_TYPE.NONE;
        centerBoxAutoPos = false;
        drawBackgroundSprite = false;
    }

    /// <summary>
    /// Enters the slide-in only when neither the single-player nor the multiplayer map is active.
    /// With a game height of 720, drawOfs.y starts at -504 and endDrawOfsY is 237.6, so at
    /// drawOfsSpeed 2 the panel needs about 371 step units to settle. The talking head starts off
    /// the right edge at 1.3 times the width, and MenuUpdate is then run once right away with the
    /// menu frame time.
    /// </summary>
    public void BeginLevel()
    {
        if (!MidGame.MapActive() && !MidGame.MapActiveMP())
        {
            drawOfs.y = -0.7f * CalnoLioBase.GameHeight;
            endDrawOfsY = endDrawOfsMod * CalnoLioBase.GameHeight;
            SetState(STATE_START_UP);
            PigGameObj.PlaySound(MidGame.TRUMPET_SOUND);
            startGameTimer.reset();
            clamHead.SetState(TalkingHeadLevelStart.STATES_LEVELSTART_BEGIN);
            clamHead.pos.set(CalnoLioBase.GameWidth * 1.3f, CalnoLioBase.GameHeight * .5f);
            MenuUpdate(MidGame.staticMidGame.menuFrameTime);
        }
    }

    /// <summary>
    /// Wraps the base state change with this screen's side effects. The level name box is filled
    /// whenever a change starts from STATE_START_UP and cleared again when START_UP is entered, so
    /// the name appears only after the slide-in.
    /// </summary>
    public override void SetState(int newState)
    {
        int oldState = currentState;

        if (currentState == STATE_START_UP)
        {
            levelNameBox.setName("'" + MidGame.currentLevelTitle + "'");
        }

        base.SetState(newState);

        // Entering START_UP from another state counts consecutive tries. Starting the same title
        // three times in a row gives counts of 1, 2 and 3, which meets the >= 3 test for offering
        // easy mode; any other title resets the count to 1.
        if (oldState != STATE_START_UP && currentState == STATE_START_UP)
        {
            if (lastPlayedTitle.CompareTo(MidGame.currentLevelTitle) == 0)
            {
                sameLevelPlayCount++;
            }
            else
            {
                lastPlayedTitle = MidGame.currentLevelTitle;
                sameLevelPlayCount = 1;
            }
        }

        switch (currentState)
        {
            // Leaving for good: the player's start sound plays and the camera zoom is forced back
            // to 1 after the ball tour changed it.
            case STATE_OFF:
                Player p = MidGame.CurrentPlayer();
                if (p != null)
                {
                    p.PlayStartLevelSound();
                }
                PigGameBase.camera2D.ZoomForce(1f);

                break;
            // Claims the current menu slot only if none is set, then rebuilds the pop-out state
            // from scratch.
            case STATE_START_UP:
                if (MidGame.staticMidGame.getCurrentMenu() == null)
                {
                    MidGame.staticMidGame.setCurrentMenu(this);
                }

                levelNameBox.setName(string.Empty);
                MidGame.backAreaYellow.SetTargetSize(CalnoLioBase.GameWidth * 1.5f, CalnoLioBase.GameHeight * 1.5f);

                // Both lists are forced closed first because the setters act only on a change;
                // that makes the true calls below always run their open branch.
                SetEnhancedDisguise(false);
                disguisesButton.manualDraw = false;
                for (int i = 0; i < disguiseButtons.Length; i++)
                {
                    disguiseButtons[i].manualDraw = true;
                    disguiseButtons[i].active = false;
                }

                SetEnhancedPowerups(false);
                inventoryButton.manualDraw = false;
                for (int i = 0; i < powerupButtons.Length; i++)
                {
                    powerupButtons[i].manualDraw = true;
                    powerupButtons[i].active = false;
                }

                // This will set focus on the appropriate buttons if an item is already
                // selected.
                SetEnhancedDisguise(true);
                SetEnhancedPowerups(true);

                // Focus is then taken back to the play button, overriding the focus the list
                // openings just set; MenuUpdate closes both lists whenever the play or easy mode
                // button has focus.
                playButton.DrawOffset(0f, 0f);
                playButton.onCursorEnter();
                setCurrentButton(playButton);
                setCurrentButtonMoveCursor(playButton);
                MenuBase.cursor.SetPos(playButton.getTargetPos().x, playButton.getTargetPos().y);

                SnapToFirstButton();

                // The slider is switched off on this screen even when ResetDisguiseButtons turned
                // the scroll bar on.
                sliderButton.active = false;
                lastCurrentButton = null;

                break;
            // Reached when the slide-in ends: the cursor goes onto play, the goal message
            // animation starts and the talking head enters its show state.
            case STATE_SHOW_IDLE:
                setCurrentButtonMoveCursor(playButton);
                MenuBase.cursor.SetPos(playButton.getTargetPos().x, playButton.getTargetPos().y);

                goalIntroAnims.PlayAnimMessage();
                clamHead.SetState(TalkingHeadLevelStart.STATES_LEVELSTART_SHOW);
                break;
            // Starts the hand-off: the TV-off animation, the whoosh, the final level preparation
            // and the head's wait state. UpdateShutdown finishes the hand-off after shutdownTime.
            case STATE_SHUTDOWN:
                goalIntroAnims.PlayAnimTurnOffTV();
                centerBox = PigGameExpandBack.BOX_TYPE.NONE;
                PigGameObj.PlaySound(MidGame.ICON_WOOSH_SOUND);

                MidGame.staticMidGame.FinalLevelPrepReally();
                clamHead.SetState(TalkingHeadLevelStart.STATES_LEVELSTART_RESUME_WAIT);
                break;
            // The chosen powerup is given to the level here, before shutdown, and then cleared so
            // a later visit starts with none; with nothing chosen the level receives -1.
            case STATE_SHUTDOWN_PRE:
                MidGame.CurrentLevel().AddInActivePowerup(activePowerup);
                activePowerup = -1;
                break;
        }
    }

    /// <summary>
    /// Builds everything the screen draws. The objects inside the wrapFrame null check are created
    /// only by a call that finds it null, and since that block assigns wrapFrame, later calls skip
    /// it. The disguise and powerup art, their list buttons, the scroll arrows and the frames are
    /// rebuilt on every call. The first button list is then built with play, the optional easy mode
    /// button, inventory and disguises in a horizontal chain.
    /// </summary>
    public override void LoadContent()
    {
        // The goal animations are built once per instance, after their shared static data is
        // loaded.
        if (goalIntroAnims == null)
        {
            goalIntroAnims = new GoalIntroAnims();
            GoalIntroAnims.StaticLoad();
            goalIntroAnims.LoadContent();
        }

        drawRunningGame = true;

        buttonManager = new ButtonPositionManager(this);
        buttonManager.setSpacing(0, 0);
        // Buttons are centred horizontally, buttonOffsetY above the vertical middle.
        buttonManager.DrawOffset().set((CalnoLioBase.GameWidth / 2), CalnoLioBase.GameHeight / 2 - buttonOffsetY);
        buttonManager.alignment = 5;
        setButtonManager(buttonManager);

        if (wrapFrame == null)
        {
            xReminderSprite = new SpriteObj("data/menuart.png", "Xreminder");
            xReminderSprite.Scale(2f);
            xReminderSprite.origin.set(0.5f, 0.5f);

            mouseReminderSprite = new SpriteObj("data/menuart.png", "Mousereminder");
            mouseReminderSprite.Scale(2f);
            mouseReminderSprite.origin.set(0.5f, 0.5f);

            menuInventory = new MenuInventory();
            menuInventory.setParentMenu(this);
            menuInventory.LoadContent();

            menuDisguises = new MenuDisguises();
            menuDisguises.setParentMenu(this);
            menuDisguises.LoadContent();

            playButton = new PigGameButton(this, "LEVEL_START_PLAY_BUTTON", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(PLAY_BUTTON), 0);
            easyModeButton = new PigGameButton(this, "WIN_SCREEN_EASY_MODE_BUTTON", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(EASY_MODE_BUTTON), 0);
            // The label shows the current easy mode wish, using onStrings index 1 for on and 0 for
            // off.
            string onStr = MidGame.easyModeWanted ? LevelStartScreen.onStrings[1] : LevelStartScreen.onStrings[0];
            easyModeButton.setNameAppend("WIN_SCREEN_EASY_MODE_BUTTON", new string[] { ": " + onStr });
            easyModeButton.leftRightStickToggle = true;

            inventoryButton = new ButtonGalleryPowerup(this, "LEVEL_START_POWERUP_BUTTON", new FontDrawer(PigGameBase.spriteFont), new GoToMenuActioner(menuInventory), 0);
            inventoryButton.LoadContent();
            disguisesButton = new ButtonGalleryDisguise(this, "LEVEL_START_DISGUISE_BUTTON", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(DISGUISES_BUTTON), 0);
            disguisesButton.LoadContent();


            // The yellow block frame uses a 32 by 32 cell at scale 2; InternalDraw later scales it
            // to 100 and tints it black to serve as the full-screen cover.
            int cSize = 32;
            wrapFrame = PigMenu.HudSpriteSetup("data/pigeatball_yellow_block.png", 0, 0, cSize, cSize, 2f);

            EndPigHead.StaticLoad();
            BigPlayerIcon.StaticLoad();
            OuyaButtonArt.StaticLoad();
            EndCrown.StaticLoad();

            // Positioned right of centre here; BeginLevel moves it off-screen before each
            // slide-in.
            clamHead = new TalkingHeadLevelStart(0, 0);
            clamHead.pos.set(CalnoLioBase.GameWidth * .5f + 300f, CalnoLioBase.GameHeight * .5f - 100f);

            levelNameBox = new PigGameTalkBox(this, "LEVEL_START_LEVEL_TEXT", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(0, 0), 0 );
            levelNameBox.SetPadding(30, 15);
            levelNameBox.xOfs = 0f;
            levelNameBox.SetTextValues(1f, false);
            levelNameBox.fullScreen = true;
            levelNameBox.dynamicTextSize = true;
            levelNameBox.makesSounds = false;
        }

        // Icons are drawn at 4 times scale in both lists, and each list button keeps a reference
        // to its art's animation for the same index.
        disguiseArt = new PigDisguiseIcons();
        disguiseArt.LoadContent();

        powerupArt = new PowerupBase();
        powerupArt.LoadContent();

        float drawScale = 4f;
        disguiseArt.Scale(drawScale);
        powerupArt.Scale(drawScale);

        // Disguise buttons are created for the indices both arrays have; displayOrder starts as
        // the identity, and ResetDisguiseButtons rewrites it.
        for( int i = 0; i < PigDisguise.DisguiseInfo.Length && i < disguiseButtons.Length; i++ )
        {
            disguiseButtons[i] = new PigGameButton(this, PigDisguise.DisguiseInfo[i].getName(), new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(DISGUISE_BASE_OFFSET + i), 0);
            disguiseButtons[i].buttonAnim = disguiseArt.anims[i];
            disguiseButtons[i].buttonAnimScale = drawScale;
            displayOrder[i] = i;
        }

        for( int i = 0; i < PowerupBase.powerupNames.Length && i < powerupButtons.Length; i++ )
        {
            powerupButtons[i] = new PigGameButton(this, PowerupBase.powerupNames[i], new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner( POWERUP_BASE_OFFSET + i ), 0);
            powerupButtons[i].buttonAnim = powerupArt.anims[i];
            powerupButtons[i].buttonAnimScale = drawScale;
        }
        // Slot NONE_ACTIVATOR is always rebuilt as the no-powerup button with no art, replacing
        // any named powerup at index 7.
        powerupButtons[NONE_ACTIVATOR] = new PigGameButton(this, "No Powerup", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(POWERUP_BASE_OFFSET + NONE_ACTIVATOR), 0);
        powerupButtons[NONE_ACTIVATOR].buttonAnim = null;
        powerupButtons[NONE_ACTIVATOR].buttonAnimScale = drawScale;

        // The scroll arrows and slider are drawn by hand (manualDraw), so DrawButtons skips them;
        // PopoutMenuDraw places the arrows next to the open list and draws them.
        upButtonGraphic = new SpriteObj(PigGameButton.defaultBackTexture, "up button on");
        upButton = new PigGameButton(this, string.Empty, new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(UP_BUTTON));
        upButton.buttonGraphic = upButtonGraphic;
        upButton.buttonGraphic.origin = new Vec2(.5f, .5f);
        upButton.buttonGraphic.Scale(2);
        upButton.backgroundBoxDraw = false;
        upButton.manualDraw = true;

        downButtonGraphic = new SpriteObj(PigGameButton.defaultBackTexture, "down button on");
        downButton = new PigGameButton(this, string.Empty, new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(DOWN_BUTTON));
        downButton.buttonGraphic = downButtonGraphic;
        downButton.buttonGraphic.origin = new Vec2(.5f, .5f);
        downButton.buttonGraphic.Scale(2);
        downButton.backgroundBoxDraw = false;
        downButton.manualDraw = true;

        sliderButtonGraphic = new SpriteObj(PigGameButton.defaultBackTexture, "slider button ball");
        sliderButton = new PigGameButton(this, string.Empty, new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(SLIDER_BUTTON));
        sliderButton.buttonGraphic = sliderButtonGraphic;
        sliderButton.buttonGraphic.origin = new Vec2(.5f, .5f);
        sliderButton.buttonGraphic.Scale(2);
        sliderButton.manualDraw = true;
        sliderButton.usesTouchedDownForFocus = true;

        // White nine-part frame, 1024 by 340, centred horizontally with its centre 250 above the
        // screen middle.
        topFrame = PigGameButton.getBackgroundObject(PigGameButton.defaultBackTexture, Color.white);
        topFrame.setHeight(340f);
        topFrame.setWidth(1024f);
        topFrame.Pos(CalnoLioBase.GameWidth / 2 - topFrame.getWidth() * .5f, CalnoLioBase.GameHeight / 2 - 250 - topFrame.getHeight() * .5f);
        float rgb = 1f;
        topFrame.SetColor(rgb, rgb, rgb);

        // The slider track spans sliderTopY to sliderBotY, sits sliderOfsX to the right of the
        // button centre and starts with zero width.
        sliderBack = PigGameButton.getBackgroundObjectOff(PigGameButton.defaultBackTexture, Color.white);
        sliderBack.setHeight(sliderBotY - sliderTopY);
        sliderBack.setWidth(0f);
        sliderBack.Pos(buttonManager.DrawOffset().x + sliderOfsX, buttonManager.DrawOffset().y);

        // ResetDisguiseButtons clears buttonList itself, so the visible buttons are added only
        // after it has run.
        resetButtonList();
        ResetDisguiseButtons();

        addButton(playButton);

        // Easy mode state 1 always shows the button. Otherwise the button appears when easy mode
        // is always on, is wanted, or this is the third straight try at the level, unless the
        // state is 2.
        if (MidGame.easyModeAlwaysOnState == 1)
        {
            addButton(easyModeButton);
        }
        else if (MidGame.easyModeAlwaysOn || MidGame.easyModeWanted || sameLevelPlayCount >= 3)
        {
            // Don't display the 'EasyMode ON' button if Easy Mode is *always* on.
            // This saves us from having to have a separate 'State' that could return
            // from a menu and draws a different set of buttons.
            if (MidGame.easyModeAlwaysOnState != 2)
            {
                addButton(easyModeButton);
            }
        }

        addButton(inventoryButton);
        addButton(disguisesButton);
        // Links play, inventory and disguises side by side. Both fly-out targets are measured from
        // the inventory button's draw position, 2000 units to its left and right.
        addButtonHorizontalChain(playButton, inventoryButton, disguisesButton);
        inventoryButton.SetFlyOutPos(inventoryButton.DrawPos().x - 2000f, inventoryButton.DrawPos().y);
        disguisesButton.SetFlyOutPos(inventoryButton.DrawPos().x + 2000f, inventoryButton.DrawPos().y);

        SnapToFirstButton();
    }

    /// <summary>
    /// Rebuilds the scrolling disguise list from player progress. Acquired disguises come first
    /// under their real names, then the rest greyed out as '???', and displayOrder maps each
    /// disguise index to its position in buttonScrollList. With 38 slots and only disguises 0 and 3
    /// acquired: displayOrder[0] = 0, [3] = 1, [1] = 2, [2] = 3, and so on. Every index passes one
    /// of the two loops, so dCount ends equal to the array length.
    /// </summary>
    private void ResetDisguiseButtons()
    {
        // Clearing buttonList also drops play, inventory and disguises, so callers add those back
        // afterwards.
        buttonList.Clear();
        buttonScrollList.Clear();
        buttonManager.reset();
        int dCount = 0;
        PigGameButton firstDisguise = null;
        PigGameButton lastDisguise = null;
        // The list is reset to closed by setting the flag directly, so the setter's open or close
        // work does not run here.
        enhancedDisguise = false;
        countMax = disguiseButtons.Length;
        countActive = 0;
        int displayIndex = 0;
        for (int i = 0; i < disguiseButtons.Length; i++)
        {
            if (MidGame.playerProgress.DisguiseAcquiredCheck(i))
            {
                if (firstDisguise == null)
                {
                    firstDisguise = disguiseButtons[i];
                }
                addButtonScroll(disguiseButtons[i]);
                disguiseButtons[i].setName(PigDisguise.DisguiseInfo[i].getName());
                disguiseButtons[i].SetForceSize(wideSize, 1f);
                countActive++;
                displayOrder[i] = displayIndex;
                displayIndex++;

                lastDisguise = disguiseButtons[i];
                dCount++;

                // Force scroll to end up at the play button.
                disguiseButtons[i].setNextButton(1, playButton);
            }
        }
        // Now we display what we haven't acquired yet.
        for (int i = 0; i < disguiseButtons.Length; i++)
        {
            if (!MidGame.playerProgress.DisguiseAcquiredCheck(i))
            {
                if (firstDisguise == null)
                {
                    firstDisguise = disguiseButtons[i];
                }
                addButtonScroll(disguiseButtons[i]);
                disguiseButtons[i].SetForceSize(wideSize, 1f);
                disguiseButtons[i].greyedOut = true;
                disguiseButtons[i].setName("???");
                displayOrder[i] = displayIndex;
                displayIndex++;

                lastDisguise = disguiseButtons[i];
                dCount++;

                // Force scroll to end up at the play button.
                disguiseButtons[i].setNextButton(1, playButton);
            }
        }

        buttonScrollStartIndex = 0;
        // The scroll range spans every entry added, 0 to dCount - 1, and the view starts at the
        // top.
        buttonScrollEndIndex = dCount - 1;
        buttonScrollCurrentIndex = 0f;
        LinkAllButtonsVertically();

        // Get-to-able disguises
        if (firstDisguise != null)
        {
            // After the vertical linking, the first list entry is left with no neighbour in
            // direction 3.
            firstDisguise.setNextButton(3, null);
        }

        // The arrows and slider join the button list only when the entries outnumber
        // buttonScrollViewSize; otherwise they are switched off.
        if (dCount > buttonScrollViewSize)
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

    /// <summary>
    /// Adds all eight powerup buttons to buttonList with names and counts, greys out those with
    /// none left, and links them into a loop. Links run 7 to 0, 0 to 1, and so on up to 6 to 7 in
    /// directions 0 and 3, so stepping past either end wraps around; every entry also points at the
    /// play button in direction 2.
    /// </summary>
    private void ResetPowerupButtons()
    {
        for (int i = 0; i < powerupButtons.Length; i++)
        {
            addButton(powerupButtons[i]);
            // I know this is awful, but it's the only way I can think of it being done right in the time I have.
            if (i == NONE_ACTIVATOR)
            {
                powerupButtons[i].setName("MENU_POWERUPS_NONE");
            }
            else
            {
                // The label is the powerup name followed by the player's count, so a count of 3
                // gives the name then ' 3'.
                powerupButtons[i].setName(PowerupBase.powerupNames[i] + " " +
                    MidGame.playerProgress.powerupCount[i]);
            }
            powerupButtons[i].SetForceSize(wideSize, 1f);
            // The none entry is never greyed out, so choosing no powerup is always possible.
            if ((MidGame.playerProgress.PowerupCountGet(i) <= 0) && i != NONE_ACTIVATOR)
            {
                powerupButtons[i].greyedOut = true;
            }
        }

        // Slot 4 is offered only for the all-balls-health and Charge_Touch_Button goals, whatever
        // its count; for every other goal it is greyed out.
        if (MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_ALL_BALLS_HEALTH || MidGame.GetCurrentGameMode().goalType == (int)GoalType.Charge_Touch_Button)
        {
            powerupButtons[4].greyedOut = false;
        }
        else
        {
            // If it's already greyed out, this doesn't matter. It's preferable to taking the chance that something could be off in one
            // level and won't get set to greyed out when it should.
            powerupButtons[4].greyedOut = true;
        }

        for (int i = 0; i < powerupButtons.Length; i++)
        {
            powerupButtons[i].setNextButton(2, playButton);
            if (i >= 1)
            {
                ConnectTwoButtons(powerupButtons[i - 1], powerupButtons[i], 0, 3);
            }
            else if (i == 0)
            {
                ConnectTwoButtons(powerupButtons[NONE_ACTIVATOR], powerupButtons[i], 0, 3);
            }
        }
    }

    /// <summary>
    /// Rebuilds the screen for the current level before each show. Multiplayer gets only the play
    /// button. Otherwise the disguise list is rebuilt and scrolled to the player's disguise, the
    /// powerup list is added, and play, easy mode, inventory and disguises are linked. After
    /// base.resetMenu, the button offsets, the yellow backdrop, the goal animations and the title
    /// fields are reset.
    /// </summary>
    public override void resetMenu()
    {
        goalIconAlpha = 1f;
        lastButton = null;
        checkLastButton = false;
        string iconName = MidGame.CurrentLevel().levelFileName;
        // A new pattern and spin are drawn only when the level file changes, so retries of the
        // same level keep the same intro.
        if (iconLevelName.CompareTo(iconName) != 0)
        {
            iconLevelName = MidGame.CurrentLevel().levelFileName;
            iconIntro = CalnoLioBase.Rand.Next(ICON_INTRO_MAX);
            iconIntroSpin = CalnoLioBase.Rand.NextDouble() > .5 ? +1 : -1;
        }

        buttonList.Clear();
        buttonManager.reset();
        spinTime = 0f;
        spinTimeAngle = 0f;
        spinIndex = 0;
        goalAlpha = 0f;
        
        // Multiplayer shows no lists: play is the only button, and the current button is cleared.
        if (MidGame.CurrentLevel() != null && MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.MULTIPLAYER)
        {
            addButton(playButton);
            SetFirstButton(playButton);
            SnapToFirstButton();
            setCurrentButton(null);
        }
        else
        {
            ResetDisguiseButtons();
            buttonScrollCurrentIndex = 0;
            Player myPlayer = MidGame.CurrentPlayer();
            // The scroll index and the current button come from displayOrder, which gives the
            // player's disguise's position in the rebuilt scroll list rather than its disguise
            // index.
            buttonScrollCurrentIndex = displayOrder[myPlayer.disguiseType];
            UpdateScrollButtonActive();
            ScrollButtons(true);
            setCurrentButton(null);
            setCurrentButton(buttonScrollList[displayOrder[myPlayer.disguiseType]]);

            ResetPowerupButtons();

            addButton(playButton);

            // Insert the easy mode button if it needs displayed
            if (MidGame.easyModeAlwaysOnState == 1)
            {
                addButton(easyModeButton);
                // Easy mode is tied into navigation by direction: play reaches it in direction 0,
                // and from it directions 3, 2 and 1 lead to play, disguises and inventory.
                playButton.setNextButton(0, easyModeButton);
                easyModeButton.setNextButton(3, playButton);
                easyModeButton.setNextButton(2, disguisesButton);
                easyModeButton.setNextButton(1, inventoryButton);
            }
            else if (MidGame.easyModeAlwaysOn || MidGame.easyModeWanted || sameLevelPlayCount >= 3)
            {
                if (MidGame.easyModeAlwaysOnState != 2)
                {
                    addButton(easyModeButton);
                    // Initialize it as a focus override
                    playButton.setNextButton(0, easyModeButton);
                    easyModeButton.setNextButton(3, playButton);
                    easyModeButton.setNextButton(2, disguisesButton);
                    easyModeButton.setNextButton(1, inventoryButton);
                }
            }

            addButton(inventoryButton);
            addButton(disguisesButton);

            SetFirstButton(playButton);
            addButtonHorizontalChain(playButton, inventoryButton, disguisesButton);

            SnapToFirstButton();
            setCurrentButton(null);
        }

        base.resetMenu();

        // Inventory and disguises sit 520 units left and right of play, and easy mode 120 below
        // it. Each list's buttons share their parent's offset, so the shown entry replaces the
        // parent in place.
        float width = 520f;
        float ofsY = 0f;

        playButton.DrawOffset(0f, 0f);
        easyModeButton.DrawOffset(0f, 120f);
        inventoryButton.DrawOffset((0f - width), ofsY);
        disguisesButton.DrawOffset(width, ofsY);
        for (int d = 0; d < disguiseButtons.Length; d++)
        {
            disguiseButtons[d].DrawOffset(disguisesButton.DrawOffset());
        }
        for (int p = 0; p < powerupButtons.Length; p++)
        {
            powerupButtons[p].DrawOffset(inventoryButton.DrawOffset());
        }

        // The yellow backdrop starts invisible at a quarter of screen size at the centre; START_UP
        // later gives it a target of 1.5 times the screen.
        MidGame.backAreaYellow.SetAlpha(0f);
        MidGame.backAreaYellow.DrawOffset(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
        MidGame.backAreaYellow.setSize(CalnoLioBase.GameWidth * 0.25f, CalnoLioBase.GameHeight * 0.25f);
        centerBox = PigGameExpandBack.BOX_TYPE.NONE;

        inventoryButton.GetObjSprites();

        disguisesButton.GetObjSprites();

        goalIntroAnims.Launch(MidGame.CurrentLevel().GoalType());
        goalIntroAnims.PlayAnimStaticScreen();

        titleCount = 0;
        titleTimer = 0f;
        displayTitleText = string.Empty;

        // The easy mode label is refreshed here because easyModeWanted may have changed since
        // LoadContent.
        string onStr = MidGame.easyModeWanted ? LevelStartScreen.onStrings[1] : LevelStartScreen.onStrings[0];
        easyModeButton.setNameAppend("WIN_SCREEN_EASY_MODE_BUTTON", new string[] { ": " + onStr });
    }

    /// <summary>
    /// Draws the goal icon repeatedly as two rings around scrapDrawVec1. progress runs from 0 to 1
    /// and shrinks both rings toward the centre. The inner ring has 26 copies spaced 360/26, about
    /// 13.85 degrees, rotating with spinTime. The outer ring has 32 copies 11.25 degrees apart,
    /// radius (1 - progress) times half the width, turning the opposite way at 1.1 times the speed.
    /// The icon's angle, alpha and a scale of 2 are restored at the end.
    /// </summary>
    private void DrawGoalFancies(HudSprite goalIcon, float progress)
    {
        goalIcon.angle = 0f;
        goalIcon.Alpha(goalAlpha * (1f - progress));
        const float off = 100f;
        // The inner radius leaves a 100 unit margin from the screen side; with a width of 1280 and
        // progress 0.5 it is 0.5 * 540 = 270.
        float radius = (1f - progress) * (CalnoLioBase.GameWidth * .5f - off);
        float myRadius = radius;
        float angle = spinTime;

        const int fist = 26;
        float delta = 360f / fist;

        // Pattern tweaks: throb starts both rings at angle 0 instead of rotating them, hump
        // shrinks the base spacing to 2 percent so the gaps grow with each copy, and rect
        // recentres on the screen middle.
        if( iconIntro == ICON_INTRO_THROB_CIRCLE)
        {
            angle = 0f;
        }
        else if (iconIntro == ICON_INTRO_HUMP_CIRCLE)
        {
            delta *= .02f;
        }
        else if (iconIntro == ICON_INTRO_RECT)
        {
            PigGameObj.scrapDrawVec1.set(.5f * CalnoLioBase.GameWidth, .5f * CalnoLioBase.GameHeight);
        }

        // With no progress, the alpha set above is replaced by goalIconAlpha, eased 30 percent of
        // the way each frame: toward 0.2 while a list is open (1, 0.76, 0.59, ...) and back toward
        // 1 otherwise.
        if (progress <= 0)
        {
            if (enhancedPowerups || enhancedDisguise)
            {
                goalIconAlpha = Mathf.Lerp(goalIconAlpha, .2f, .3f);
                goalIcon.Alpha(goalIconAlpha);
            }
            else
            {
                goalIconAlpha = Mathf.Lerp(goalIconAlpha, 1f, .3f);
                goalIcon.Alpha(goalIconAlpha);
            }
        }

        // iSpin holds the wrapped spinTimeAngle, which the hump pattern adds into its spacing.
        float iSpin = spinTimeAngle;
        for( int i = 0; i < fist; i++ )
        {
            // Wiggle varies each copy's radius between 80 and 90 percent, with a phase offset per
            // copy; throb scales the whole ring together between 70 and 90 percent.
            if(iconIntro == ICON_INTRO_WIGGLE_CIRCLE)
            {
                myRadius = radius * (0.85f + 0.05f * Mathf.Sin(0.5f * spinTime + 5 * i));
            }
            else if (iconIntro == ICON_INTRO_THROB_CIRCLE)
            {
                myRadius = radius * (0.8f + 0.1f * Mathf.Sin(1f * spinTime));
            }

            PigGameObj.scrapDrawVec2.set(myRadius, 0f);
            // 0.01745329 is pi/180, converting the angle in degrees to radians for RotateVector.
            MathHelp.RotateVector(PigGameObj.scrapDrawVec2, 0.01745329f * angle);
            // The rect pattern snaps each point to the frame: points nearer the horizontal axis go
            // to the left or right edge, 100 units in, and the rest get y set to the full game
            // height.
            if (iconIntro == ICON_INTRO_RECT)
            {
                float axisOffX = Mathf.Abs(PigGameObj.scrapDrawVec2.x);
                bool checkOne = axisOffX > Mathf.Abs(PigGameObj.scrapDrawVec2.y);
                if (checkOne)
                {
                    if (PigGameObj.scrapDrawVec2.x > 0)
                    {
                        PigGameObj.scrapDrawVec2.x = (.5f * CalnoLioBase.GameWidth) - off;
                    }
                    else
                    {
                        PigGameObj.scrapDrawVec2.x = (-.5f * CalnoLioBase.GameWidth) + off;
                    }
                }
                else
                {
                    PigGameObj.scrapDrawVec2.y = CalnoLioBase.GameHeight;
                }
            }
            PigGameObj.scrapDrawVec2.add(PigGameObj.scrapDrawVec1);
            goalIcon.pos.set(PigGameObj.scrapDrawVec2);
            goalIcon.ForceDraw();

            // Hump spacing grows with the copy index: step i adds delta * (i + iSpin), with delta
            // about 0.277 degrees.
            if (iconIntro == ICON_INTRO_HUMP_CIRCLE)
            {
                angle += delta * (i + iSpin);
            }
            else
            {
                angle += iconIntroSpin * delta;
            }
            
        }

        radius = (1f - progress) * (CalnoLioBase.GameWidth * .5f);
        myRadius = radius;
        if (iconIntro == ICON_INTRO_THROB_CIRCLE)
        {
            angle = 0f;
        }
        else
        {
            angle = -1.1f * spinTime;
        }

        const int count = 32;
        delta = 360f / count;
        if (iconIntro != ICON_INTRO_RECT)
        {
            for (int i = 0; i < count; i++)
            {
                if (iconIntro == ICON_INTRO_THROB_CIRCLE)
                {
                    // In throb the outer ring moves against the inner one, using 80 percent minus
                    // rather than plus 10 percent of the sine.
                    myRadius = radius * (0.8f - 0.1f * Mathf.Sin(1f * spinTime));
                }

                PigGameObj.scrapDrawVec2.set(myRadius, 0f);
                MathHelp.RotateVector(PigGameObj.scrapDrawVec2, 0.01745329f * angle);
                PigGameObj.scrapDrawVec2.add(PigGameObj.scrapDrawVec1);
                goalIcon.pos.set(PigGameObj.scrapDrawVec2);
                goalIcon.ForceDraw();
                angle += delta;
            }
        }
        goalIcon.angle = 0f;
        goalIcon.Alpha(1f);
        goalIcon.scale.set(2f);
    }

    /// <summary>
    /// Applies the easy mode wish to the game mode every frame outside STATE_START_UP and records
    /// it in easyModeSet. In campaign 0, on levels with a multiplayer goal type, difficulty is set
    /// to 0 when easy mode is wanted and to 3 when it is not.
    /// </summary>
    private void UpdateEasyMode()
    {
        LevelObj currLevel = MidGame.CurrentLevel();

        MidGame.GetCurrentGameMode().SetEasyMode();
        MidGame.easyModeSet = MidGame.easyModeWanted;

        if (MidGame.easyModeWanted)
        {
            if ((int)MidGame.gameCampaign == 0 && currLevel.MultiplayerGoalType())
            {
                MidGame.staticMidGame.Difficulty(0f);
            }
        }
        else if ((int)MidGame.gameCampaign == 0 && currLevel.MultiplayerGoalType())
        {
            // Note that this will not have any effect for levels that do not have multiplayer-specific goals.
            MidGame.staticMidGame.Difficulty(3f);
        }
    }

    /// <summary>
    /// Draws everything behind the buttons. With no sub menu open, it draws the dark overlay, the
    /// black cover, the level name box, the goal message and best time, and the goal icon with its
    /// rings. In both show states it draws the current disguise's pros and cons and the chosen
    /// powerup, whether or not a sub menu is open. drawHud is set only during shutdown.
    /// </summary>
    private void InternalDraw()
    {
        drawHud = false;

        if (currentSubMenu == null)
        {
            
            // The overlay alpha rises as the camera zooms out: at zoom 3 it is 0.75 (0.85 for
            // Charge_Touch_Button), and at zoom 1.5 it is 0.9. It is set back to 0 right after
            // drawing.
            if (MidGame.GetCurrentGameMode().goalType == (int)GoalType.Charge_Touch_Button)
            {
                MidGame.staticMidGame.SetCreepyOverlayAlpha(0.7f +
                    0.15f * (3f / PigGameBase.camera2D.zoom));
            }
            else
            {
                MidGame.staticMidGame.SetCreepyOverlayAlpha(0.6f + 
                    0.15f * (3f/PigGameBase.camera2D.zoom));
            }
            MidGame.staticMidGame.DrawCreepyOverlay();
            MidGame.staticMidGame.SetCreepyOverlayAlpha(0f);

            const float off = 80f;
            wrapFrame.pos.set(CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight);
            // The cover fades as the panel settles: its alpha is 1 - drawOfs.y / endDrawOfsY,
            // which gives 1 when drawOfs.y is 0, 0.5 halfway to the rest point and 0 once there.
            wrapFrame.SetColor(0f, 0f, 0f, 1f - drawOfs.y / endDrawOfsY);
            wrapFrame.scale.set(100f);
            wrapFrame.Draw();

            wrapFrame.pos.set(CalnoLioBase.GameWidth * 0.5f, (CalnoLioBase.GameHeight * endDrawOfsMod) - off);
            wrapFrame.pos.add(drawOfs);

            // The level name box sits 350 above the frame point and is updated here, during
            // drawing, with the menu frame time.
            levelNameBox.DrawOffset(wrapFrame.pos.x, wrapFrame.pos.y - 350f);
            levelNameBox.Update(MidGame.staticMidGame.menuFrameTime);

            wrapFrame.pos.set(CalnoLioBase.GameWidth * 0.5f, (CalnoLioBase.GameHeight * endDrawOfsMod) - off);
            wrapFrame.pos.add(drawOfs);

            // The goal animations sit goalIntroY (200) below the frame point and move with the
            // slide.
            goalIntroAnims.pos.set(wrapFrame.pos);
            goalIntroAnims.pos.add(0f, goalIntroY);

            if (currentState == STATE_SHUTDOWN)
            {
                drawHud = true;
            }

            if (drawHud)
            { 
                MidGame.hudObj.ForceDraw();
            }

            if (currentState >= STATE_SHOW)
            {
                // The game mode writes its opening message into font 3; the string is saved so the
                // font can be cleared and refilled below.
                HudSprite goalIcon = MidGame.GetCurrentGameMode().getBeginGameIcon();

                FontDrawer levelStartFont = MidGame.staticMidGame.getFont(3);
                FontDrawer lastScaleFont = PigGameBase.fontDrawer;

                levelStartFont.Clear();
                MidGame.GetCurrentGameMode().assembleBeginningMessage(levelStartFont);
                string message = levelStartFont.GetString();
                float scale = 1.6f;

                levelStartFont.Scale(scale);
                float levelStartScreen_LSF_width = levelStartFont.getWidth();

                // The width is measured at scale 1.6; messages wider than 600 are drawn at 1.2
                // instead.
                if (levelStartScreen_LSF_width > 600f)
                {
                    scale = 1.2f;
                }

                PigGameObj.scrapDrawVec1.set((CalnoLioBase.GameWidth - levelStartFont.getWidth()) * .5f, CalnoLioBase.GameHeight * endDrawOfsMod - off);
                PigGameObj.scrapDrawVec1.add(drawOfs);
                PigGameObj.scrapDrawVec1.y -= 200f;
                PigGameObj.scrapDrawVec1.y -= buttonOffsetY;

                if (currentState != STATE_SHUTDOWN)
                {
                    if (currentState == STATE_SHOW || currentState == STATE_SHOW_IDLE)
                    {
                        levelStartFont.Clear();
                        lastScaleFont.Clear();
                        // A best time is shown only when one exists (above 0) and only outside
                        // multiplayer.
                        float bestTime = MidGame.staticMidGame.GetCurrentBestTime(0);
                        if (bestTime > 0f && MidGame.gameCampaign != MidGame.GAME_CAMPAIGN.MULTIPLAYER)
                        {
                            PigGameBase.fontDrawer.scale.set(HudObj.HUD_FONT_SCALE_LARGE);
                            PigGameBase.fontDrawer.Clear();
                            PigGameBase.fontDrawer.AppendFormatLocal("LEVEL_START_BEST_TIME", bestTime);
                            PigGameBase.fontDrawer.SetColor(blueColor.r, blueColor.g, blueColor.b);
                            // The text rocks: the angle is .3 * sin(bobTime * .007) radians, which
                            // shifts x by 50 times that (up to ±15 units) before the angle is
                            // converted to degrees for drawing; the angle is zeroed afterwards so
                            // other text is drawn upright.
                            PigGameBase.fontDrawer.angle = .3f * Mathf.Sin(bobTime * .007f);
                            PigGameObj.scrapDrawVec1.set(50f * PigGameBase.fontDrawer.angle, 0f);
                            PigGameObj.scrapDrawVec1.add(.75f * CalnoLioBase.GameWidth, CalnoLioBase.GameHeight * endDrawOfsMod - off - 100f);
                            PigGameBase.fontDrawer.angle = MathHelp.toDegrees(PigGameBase.fontDrawer.angle);
                            PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, blueColor.r, blueColor.g, blueColor.b, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 2f, 2f);
                            PigGameBase.fontDrawer.angle = 0f;
                        }
                    }

                    levelStartFont.scale.set(scale);
                    const float gap = 4f;

                    levelStartFont.Clear();
                    levelStartFont.Append(message);
                    // The message is centred using its width at the chosen scale and drawn at y
                    // minus 80.
                    PigGameObj.scrapDrawVec1.set((CalnoLioBase.GameWidth - levelStartFont.getWidth()) * .5f, CalnoLioBase.GameHeight * endDrawOfsMod - off);
                    PigGameObj.scrapDrawVec1.add(drawOfs);
                    PigGameObj.scrapDrawVec1.y -= 230f;
                    PigGameObj.scrapDrawVec1.y -= buttonOffsetY;
                    levelStartFont.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y - 80f, 
                        1f, 1f, 1f, 
                        PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 
                        gap, 
                        0f);

                    // Robot versions add a goal hint chosen by goal type, with GAME_MODE_BUGS_TEXT
                    // for any other type.
                    if (Player.RobotVersions)
                    {
                        levelStartFont.Clear();
                        switch (MidGame.CurrentLevel().goalType)
                        {
                            case (int)GoalType.Eat_Portables:
                            case (int)GoalType.Carry_All_To_End:
                                levelStartFont.AppendLocal("GAME_MODE_BUGS_SANDWICH");
                                break;
                            case (int)GoalType.Capture_Ball:
                            case (int)GoalType.Carry_Ball_To_Line:
                            case (int)GoalType.CaptureNoPowerups:
                                levelStartFont.AppendLocal("GAME_MODE_BUGS_BALLS");
                                break;
                            case (int)GoalType.Portable_Ice_Cream:
                                levelStartFont.AppendLocal("GAME_MODE_BUGS_ICECREAM");
                                break;
                            case (int)GoalType.PressurePlateLift:
                                levelStartFont.AppendLocal("GAME_MODE_BUGS_SPACE_BREAK");
                                break;
                            default:
                                levelStartFont.AppendLocal("GAME_MODE_BUGS_TEXT");
                                break;
                        }

                        // The hint is centred on its own width but keeps the message's computed y,
                        // so it sits 80 units from the line the message was drawn on.
                        float oldDrawY = PigGameObj.scrapDrawVec1.y;
                        // Necessary since levels can have powerups as well as goals
                        PigGameObj.scrapDrawVec1.set((CalnoLioBase.GameWidth - levelStartFont.getWidth()) * .5f, CalnoLioBase.GameHeight * endDrawOfsMod - off);
                        PigGameObj.scrapDrawVec1.add(drawOfs);
                        PigGameObj.scrapDrawVec1.y = oldDrawY;
                        levelStartFont.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y,
                        PigGameButton.solnoroGreen_Red, PigGameButton.solnoroGreen_Green, PigGameButton.solnoroGreen_Blue,
                        PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue,
                        gap,
                        0f);
                    }

                    PigGameBase.fontDrawer.scale.set(HudObj.HUD_FONT_SCALE_SMALL);
                    
                }

                // addX is the shutdown progress passed to DrawGoalFancies; it stays 0 while
                // showing, so the rings keep their full size.
                float addX = 0f;
                if (currentState != STATE_SHUTDOWN)
                {
                    // While showing, the icon pulses with |cos(t / 500)|, a cycle of about 1571
                    // state-time units: scale 2 to 3 with up to 80 degrees of tilt for rotating
                    // icons, or scale 2 to 4 otherwise.
                    goalIcon.pos.set(CalnoLioBase.GameWidth * .5f - 16f, CalnoLioBase.GameHeight * endDrawOfsMod);
                    float weirdAdd = Mathf.Abs(Mathf.Cos(currentStateTime / 500f));
                    goalIcon.scale.set(2f + weirdAdd);
                    if (MidGame.GetCurrentGameMode().iconRotates)
                    {
                        goalIcon.angle = 80f * weirdAdd;
                    }
                    else
                    {
                        goalIcon.scale.set(2f + 2 * weirdAdd);
                    }
                }
                else if (currentStateTime < BALL_FLOAT_TIME)
                {
                    // The first shutdown phase eases in quadratically from screen centre to the
                    // HUD slot. At half time addX is 0.25, so the position is 75 percent centre
                    // plus 25 percent of the slot, and the scale is 2 + 0.75 * 12 = 11.
                    addX = currentStateTime / BALL_FLOAT_TIME;
                    addX *= addX;
                    goalIcon.pos.set(CalnoLioBase.GameWidth * .5f, CalnoLioBase.GameHeight * .5f);
                    goalIcon.pos.multiply(1f - addX);
                    goalIcon.scale.set(2f + (1f - addX) * 12f);
                    goalIcon.pos.add((CalnoLioBase.GameWidth * .5f - 32f) * addX, HudObj.hudPosY * addX);
                }
                else
                {
                    // The second phase grows and fades the icon at the HUD slot: 300 units in,
                    // addX is sqrt(0.25) = 0.5, giving scale 4 and alpha 0.5. addX is then forced
                    // to 1, so the rings are drawn at zero radius and zero alpha.
                    addX = (currentStateTime - BALL_FLOAT_TIME) / BALL_EXPAND_TIME;
                    addX = Mathf.Sqrt(addX);
                    goalIcon.pos.set((CalnoLioBase.GameWidth * .5f - 32f) - 0f, HudObj.hudPosY);
                    goalIcon.scale.set(2f + addX * 4f);
                    goalIcon.Alpha(1f - addX);
                    addX = 1f;
                }

                // The rings centre on this position, which is taken before the icon itself is
                // moved up 140 during shutdown, or onto the goal animations 340 up while showing.
                PigGameObj.scrapDrawVec1.set(goalIcon.pos);
                if (currentState == STATE_SHUTDOWN)
                {
                    goalIcon.pos.y -= 140f;
                }
                else
                {
                    goalIcon.pos.set(goalIntroAnims.pos);
                    goalIcon.pos.y -= 340f;
                }

                if (currentState == STATE_SHUTDOWN)
                {
                    // The single large icon is drawn only in shutdown; while showing, only its
                    // ring copies appear.
                    goalIcon.ForceDraw();
                }

                DrawGoalFancies(goalIcon, addX);
            }

            // Goal animations are hidden while a list is open, and in shutdown they are drawn only
            // until their TV-off animation ends.
            if (!enhancedDisguise && !enhancedPowerups)
            {
                if (currentState != STATE_SHUTDOWN)
                {
                    goalIntroAnims.Draw();
                }
                else if (!goalIntroAnims.AnimDone())
                {
                    goalIntroAnims.Draw();
                }
            }
        }

        if (currentState == STATE_SHOW || currentState == STATE_SHOW_IDLE)
        {
            MenuBase currentMenu = MidGame.staticMidGame.getCurrentMenu();
            // The prompt shows only when this screen is itself the active menu and the game mode
            // asks for a spit reminder.
            if (currentMenu.getActiveMenu() == currentMenu && MidGame.GetCurrentGameMode() != null && MidGame.GetCurrentGameMode().spitReminder)
            {
                PigGameObj.scrapVec1.set(goalIntroAnims.pos.x, goalIntroAnims.pos.y + 180f);
                WallButtonPrompts.staticDraw.DrawNow(PigGameObj.scrapVec1, 3);
            }

            Player currPlayer = MidGame.CurrentPlayer();
            
            FontDrawer font = MidGame.staticMidGame.getFont(3);

            float x = -10f;
            float y = 60f;
            float yDiff = 45f;

            // Final offsets from the disguises button: with the list closed, the pros are at
            // (-130, 105) and the cons 45 below; with it open, the pros are at (-410, 225) and the
            // cons 65 below, in a larger font.
            if (enhancedDisguise)
            {
                x = -50f;
                y += yDiff;
                y += yDiff;
            }

            PigGameBase.fontDrawer.Clear();
            PigGameBase.fontDrawer.Scale(1f);
            x = -130f;
            y += yDiff;


            font.Clear();
            font.Scale(.8f);
            if (enhancedDisguise)
            {
                x -= 280f;
                y += 30f;
                yDiff += 20f;
                font.Scale(1.1f);
            }
            font.AppendLocal(PigDisguise.DisguiseInfo[currPlayer.disguiseType].getPros());
            font.drawString(disguisesButton.DrawPos().x + x, disguisesButton.DrawPos().y + y, 
                MenuGetNewDisguise.proColor.r, MenuGetNewDisguise.proColor.g, MenuGetNewDisguise.proColor.b, 
                PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue,
                PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 
                PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue,
                3f, 8f);

            y += yDiff;
            font.Clear();
            font.AppendLocal(PigDisguise.DisguiseInfo[currPlayer.disguiseType].getCons());
            font.drawString(disguisesButton.DrawPos().x + x, disguisesButton.DrawPos().y + y,
                MenuGetNewDisguise.conColor.r, MenuGetNewDisguise.conColor.g, MenuGetNewDisguise.conColor.b,
                PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 
                PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue,
                PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue,
                3f, 8f);

            // The chosen powerup's name is drawn under the inventory button: 105 below and 30 to
            // the left when the list is closed, 225 below when it is open.
            if (activePowerup != -1)
            {
                FontDrawer powerupFont = MidGame.staticMidGame.getFont(3);
                float pX = -30f;
                float pY = 60f;
                const float pYDiff = 45f;
                
                pY += pYDiff;
                if (enhancedPowerups)
                {
                    pX = 0f;
                    pY += 30f;
                    pY += pYDiff;
                    pY += pYDiff;
                }
                powerupFont.Clear();
                powerupFont.Scale(.95f);
                powerupFont.AppendLocal("LEVEL_START_ACTIVE_POWERUP");
                powerupFont.AppendLocal(" ");
                powerupFont.AppendLocal(PowerupBase.powerupNames[activePowerup]);
                powerupFont.drawString(inventoryButton.DrawPos().x - (PigGameBase.fontDrawer.getWidth() * .5f) + pX, inventoryButton.DrawPos().y + pY, 
                    1f, 1f, 1f,
                    PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue,
                    PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 
                    PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue,
                    3f, 8f);
            }
        }
    }

    /// <summary>
    /// Places the up and down arrows 100 above and below the open list's parent, to the right for
    /// disguises or to the left for powerups, and draws them; with no list open they are parked off
    /// screen. sliderTopY and sliderBotY are updated along the way.
    /// </summary>
    private void PopoutMenuDraw()
    {
        if (enhancedDisguise)
        {
            sliderTopY = disguisesButton.DrawOffset().y - 100f;
            sliderBotY = disguisesButton.DrawOffset().y + 100f;
            upButton.DrawOffset(sliderOfsX, sliderTopY);
            downButton.DrawOffset(sliderOfsX, sliderBotY);
            upButton.Draw();
            downButton.Draw();
        }
        else if (enhancedPowerups)
        {
            sliderTopY = inventoryButton.DrawOffset().y - 100f;
            sliderBotY = inventoryButton.DrawOffset().y + 100f;
            upButton.DrawOffset(-sliderOfsX, sliderTopY);
            downButton.DrawOffset(-sliderOfsX, sliderBotY);
            upButton.Draw();
            downButton.Draw();
        }
        else
        {
            upButton.DrawOffset(-(CalnoLioBase.GameWidth * 1.5f), -(CalnoLioBase.GameHeight * 1.5f));
            downButton.DrawOffset(-(CalnoLioBase.GameWidth * 1.5f), -(CalnoLioBase.GameHeight * 1.5f));
        }
    }

    /// <summary>
    /// Keyboard navigation through an open list. The shown entry is made current first, then the
    /// base handles the key. For up or down keys (arrows, W, S), only the entry whose function
    /// matches the new current button stays visible and focused, and that disguise or powerup is
    /// applied at once. With no list open, the base handles the key unchanged.
    /// </summary>
    public override bool keyDown(KeyCode keycode)
    {
        if (currentButton != null)
        {
            if (enhancedPowerups)
            {
                int oldClicked = ResetCurrentPowerup();

                bool result = baseKeyDown(keycode);

                if(keycode == KeyCode.DownArrow ||
                    keycode == KeyCode.W ||
                    keycode == KeyCode.UpArrow ||
                    keycode == KeyCode.S)
                {
                    ReturnFocusPowerups();
                    UpdatePowerupByIndex(GetCurrentFunctionNumber());
                }

                return result;
            }
            else if (enhancedDisguise)
            {
                int oldClicked = ResetCurrentDisguise();
                // Kept so the previous entry can lose focus after the jump below.
                lastCurrentButton = currentButton;

                bool result = baseKeyDown(keycode);

                // Pressing up from disguise 0's entry jumps to the button that NextButtonGreyedOut
                // returns for the last disguise button in direction 3, and the previous button
                // loses focus.
                if (oldClicked == DISGUISE_BASE_OFFSET && (keycode == KeyCode.UpArrow || keycode == KeyCode.W))
                {
                    setCurrentButton(NextButtonGreyedOut(disguiseButtons[disguiseButtons.Length - 1], 3));
                    lastCurrentButton.setFocus(false);
                }

                if (keycode == KeyCode.DownArrow ||
                    keycode == KeyCode.W ||
                    keycode == KeyCode.UpArrow ||
                    keycode == KeyCode.S)
                {
                    ReturnFocusDisguises();
                    UpdateDisguiseByIndex(GetCurrentFunctionNumber());
                }

                return result;
            }
            else
            {
                return baseKeyDown(keycode);
            }
        }
        return baseKeyDown(keycode);
    }

    /// <summary>
    /// Stick-down version of keyDown's list handling; every move applies the newly current entry.
    /// </summary>
    public override bool LeftStickDown()
    {
        if (currentButton != null)
        {
            if (enhancedPowerups)
            {
                int oldClicked = ResetCurrentPowerup();

                bool result = baseLeftStickDown();
                ReturnFocusPowerups();
                UpdatePowerupByIndex(GetCurrentFunctionNumber());
                return result;
            }
            else if (enhancedDisguise)
            {
                int oldClicked = ResetCurrentDisguise();

                bool result = baseLeftStickDown();
                ReturnFocusDisguises();
                UpdateDisguiseByIndex(GetCurrentFunctionNumber());
                return result;
            }
            else
            {
                return baseLeftStickDown();
            }
        }
        return baseLeftStickDown();
    }

    /// <summary>
    /// Same as LeftStickDown, plus keyDown's jump when moving up from disguise 0's entry.
    /// </summary>
    public override bool LeftStickUp()
    {
        if (currentButton != null)
        {
            lastCurrentButton = currentButton;
            if (enhancedPowerups)
            {
                int oldClicked = ResetCurrentPowerup();

                bool result = baseLeftStickUp();
                ReturnFocusPowerups();
                UpdatePowerupByIndex(GetCurrentFunctionNumber());
                return result;
            }
            else if (enhancedDisguise)
            {
                int oldClicked = ResetCurrentDisguise();

                bool result = baseLeftStickUp();
                if (oldClicked == DISGUISE_BASE_OFFSET)
                {
                    setCurrentButton(NextButtonGreyedOut(disguiseButtons[disguiseButtons.Length - 1], 3));
                    lastCurrentButton.setFocus(false);
                }
                ReturnFocusDisguises();
                UpdateDisguiseByIndex(GetCurrentFunctionNumber());
                return result;
            }
            else
            {
                return baseLeftStickUp();
            }
        }
        return baseLeftStickUp();
    }

    /// <summary>
    /// Scroll requests act like a stick move within whichever list is open, including the jump from
    /// disguise 0's entry; with neither list open nothing happens.
    /// </summary>
    protected override void ScrollButtons(bool upDir)
    {
        if (enhancedDisguise)
        {
            int oldClicked = ResetCurrentDisguise();
            lastCurrentButton = currentButton;
            if (upDir)
            {
                baseLeftStickUp();
                if (oldClicked == DISGUISE_BASE_OFFSET)
                {
                    setCurrentButton(NextButtonGreyedOut(disguiseButtons[disguiseButtons.Length - 1], 3));
                    lastCurrentButton.setFocus(false);
                }
            }
            else
            {
                baseLeftStickDown();
            }
            ReturnFocusDisguises();
            UpdateDisguiseByIndex(GetCurrentFunctionNumber());
        }
        else if (enhancedPowerups)
        {
            int oldClicked = ResetCurrentPowerup();
            if (upDir)
            {
                baseLeftStickUp();
            }
            else
            {
                baseLeftStickDown();
            }
            ReturnFocusPowerups();
            UpdatePowerupByIndex(GetCurrentFunctionNumber());
        }
    }

    /// <summary>
    /// Activates only the disguise button whose array index equals buttonScrollCurrentIndex,
    /// placing it at the disguises offset, and parks all the others off screen.
    /// </summary>
    protected override void UpdateScrollButtonActive()
    {
        for( int i = 0; i < disguiseButtons.Length; i++ )
        {
            ButtonBase cb = disguiseButtons[i];
            if (i == buttonScrollCurrentIndex)
            {
                cb.active = true;
                disguiseButtons[i].DrawOffset(disguisesButton.DrawOffset());
            }
            else
            {
                cb.active = false;
                cb.DrawOffset(-(CalnoLioBase.GameWidth * 1.5f), -(CalnoLioBase.GameHeight * 1.5f));
            }
        }
    }

    /// <summary>
    /// Shows only the disguise button whose function matches the current button: it gains focus,
    /// the parent's offset and manualDraw false, while the others lose focus and are parked.
    /// ResetCurrentDisguise relies on that single entry with manualDraw false to find the shown
    /// one.
    /// </summary>
    public void ReturnFocusDisguises()
    {
        int currentFunction = GetCurrentFunctionNumber();
        for (int i = 0; i < disguiseButtons.Length; i++)
        {
            if (i + DISGUISE_BASE_OFFSET == currentFunction)
            {
                disguiseButtons[i].setFocus(true);
                disguiseButtons[i].DrawOffset(disguisesButton.DrawOffset());
            }
            else
            {
                disguiseButtons[i].setFocus(false);
                disguiseButtons[i].DrawOffset(-(CalnoLioBase.GameWidth * 1.5f), -(CalnoLioBase.GameHeight * 1.5f));
            }
            disguiseButtons[i].manualDraw = !disguiseButtons[i].HasFocus();
        }
    }

    /// <summary>
    /// Does what ReturnFocusDisguises does, for the powerup list and keyed on POWERUP_BASE_OFFSET.
    /// </summary>
    public void ReturnFocusPowerups()
    {
        int currentFunction = GetCurrentFunctionNumber();
        for (int i = 0; i < powerupButtons.Length; i++)
        {
            if (i + POWERUP_BASE_OFFSET == currentFunction)
            {
                powerupButtons[i].setFocus(true);
                powerupButtons[i].DrawOffset(inventoryButton.DrawOffset());
            }
            else
            {
                powerupButtons[i].setFocus(false);
                powerupButtons[i].DrawOffset(-(CalnoLioBase.GameWidth * 1.5f), -(CalnoLioBase.GameHeight * 1.5f));
            }
            powerupButtons[i].manualDraw = !powerupButtons[i].HasFocus();
        }
    }

    /// <summary>
    /// Opens or closes the disguise list, doing nothing if it is already in the requested state.
    /// Opening scrolls to the player's disguise via displayOrder, hides the parent, activates and
    /// parks every entry, then shows only the current one at the parent's place with the cursor on
    /// it. Closing reactivates the parent and leaves just the worn disguise's entry visible in the
    /// parent's place.
    /// </summary>
    public void SetEnhancedDisguise(bool setMe)
    {
        if (enhancedDisguise != setMe)
        {
            enhancedDisguise = setMe;

            if (enhancedDisguise)
            {
                Player myPlayer = MidGame.CurrentPlayer();

                buttonScrollCurrentIndex = displayOrder[myPlayer.disguiseType];

                disguisesButton.onCursorExit();
                disguisesButton.active = false;
                for (int i = 0; i < disguiseButtons.Length; i++)
                {
                    disguiseButtons[i].manualDraw = true;
                    disguiseButtons[i].active = true;
                    disguiseButtons[i].DrawOffset(-(CalnoLioBase.GameWidth * 1.5f), -(CalnoLioBase.GameHeight * 1.5f));
                }
                setCurrentButton(buttonScrollList[displayOrder[myPlayer.disguiseType]]);
                currentButton.onCursorEnter();
                currentButton.manualDraw = false;
                currentButton.DrawOffset(disguisesButton.DrawOffset());
                MenuBase.cursor.SetPos(currentButton.getTargetPos().x, currentButton.getTargetPos().y);
                disguisesButton.manualDraw = true;
            }
            else
            {
                disguisesButton.active = true;
                scrollBarActive = false;
                int currentDisguise = MidGame.CurrentPlayer().disguiseType;
                for (int i = 0; i < disguiseButtons.Length; i++)
                {
                    if (i != currentDisguise)
                    {
                        disguiseButtons[i].manualDraw = true;
                        disguiseButtons[i].active = false;
                        disguiseButtons[i].DrawOffset(-(CalnoLioBase.GameWidth * 1.5f), -(CalnoLioBase.GameHeight * 1.5f));
                    }
                }
                disguiseButtons[currentDisguise].manualDraw = false;
                disguiseButtons[currentDisguise].active = true;
                disguiseButtons[currentDisguise].DrawOffset(disguisesButton.DrawOffset());
            }
        }
    }

    /// <summary>
    /// Powerup version of SetEnhancedDisguise: opening focuses the chosen powerup, or the none
    /// entry when activePowerup is -1, and closing leaves that entry shown in the inventory
    /// button's place.
    /// </summary>
    public void SetEnhancedPowerups(bool setMe)
    {
        if (enhancedPowerups != setMe)
        {
            enhancedPowerups = setMe;

            if (enhancedPowerups)
            {
                inventoryButton.onCursorExit();
                inventoryButton.active = false;
                for (int i = 0; i < powerupButtons.Length; i++)
                {
                    powerupButtons[i].manualDraw = true;
                    powerupButtons[i].active = true;
                }
                if (activePowerup == -1)
                {
                    setCurrentButton(powerupButtons[NONE_ACTIVATOR]);
                }
                else
                {
                    setCurrentButton(powerupButtons[activePowerup]);
                }
                currentButton.onCursorEnter();
                currentButton.manualDraw = false;
                currentButton.DrawOffset(inventoryButton.DrawOffset());
                MenuBase.cursor.SetPos(currentButton.getTargetPos().x, currentButton.getTargetPos().y);
                inventoryButton.manualDraw = true;
            }
            else
            {
                inventoryButton.active = true;
                scrollBarActive = false;
                for (int i = 0; i < powerupButtons.Length; i++)
                {
                    if (i != activePowerup)
                    {
                        powerupButtons[i].manualDraw = true;
                        powerupButtons[i].active = false;
                        powerupButtons[i].DrawOffset(-(CalnoLioBase.GameWidth * 1.5f), -(CalnoLioBase.GameHeight * 1.5f));
                    }
                }
                if (activePowerup == -1)
                {
                    powerupButtons[NONE_ACTIVATOR].manualDraw = false;
                    powerupButtons[NONE_ACTIVATOR].active = true;
                    powerupButtons[NONE_ACTIVATOR].DrawOffset(inventoryButton.DrawOffset());
                }
                else
                {
                    powerupButtons[activePowerup].manualDraw = false;
                    powerupButtons[activePowerup].active = true;
                    powerupButtons[activePowerup].DrawOffset(inventoryButton.DrawOffset());
                }
            }
        }
    }

    /// <summary>
    /// Reads the function index from the current button's actioner, or returns -1 when it is not a
    /// generic one. currentButton is dereferenced without a check, so it must be set; DrawButtons
    /// calls this every frame.
    /// </summary>
    public int GetCurrentFunctionNumber()
    {
        if (currentButton.getButtonActioner().IsGenericActioner())
        {
            return ((GenericButtonActioner)currentButton.getButtonActioner()).functionIndex;
        }
        return -1;
    }

    /// <summary>
    /// Makes the shown disguise entry, the first one with manualDraw false, the current button and
    /// returns its function index (85 + slot), or -1 when no entry is shown. Callers keep the
    /// result to detect a move starting from disguise 0.
    /// </summary>
    public int ResetCurrentDisguise()
    {
        for (int i = 0; i < disguiseButtons.Length; i++)
        {
            if (!disguiseButtons[i].manualDraw)
            {
                setCurrentButtonMoveCursor(disguiseButtons[i]);
                return ((GenericButtonActioner)disguiseButtons[i].getButtonActioner()).functionIndex;
            }
        }
        return -1;
    }

    /// <summary>
    /// Powerup counterpart of ResetCurrentDisguise; returns 150 + slot, or -1.
    /// </summary>
    public int ResetCurrentPowerup()
    {
        for (int i = 0; i < powerupButtons.Length; i++)
        {
            if (!powerupButtons[i].manualDraw)
            {
                setCurrentButtonMoveCursor(powerupButtons[i]);
                return ((GenericButtonActioner)powerupButtons[i].getButtonActioner()).functionIndex;
            }
        }
        return -1;
    }

    /// <summary>
    /// Handles a select press. A parent button opens its list and closes the other. An entry inside
    /// either list is confirmed with onSelect, then both lists close and focus returns to play.
    /// Other buttons are selected only when lastControlType is not 0 or the cursor is inside them,
    /// and only that case returns the button's own result; everything else returns false.
    /// </summary>
    public bool SelectCheckPopouts()
    {
        scrollBarActive = false;
        if (currentButton != null)
        {
            int functionIndex = GetCurrentFunctionNumber();
            // Clicking a parent button so choose the appropriate set
            if (functionIndex == DISGUISES_BUTTON)
            {
                // Disguises: powerups close first, then disguises open. This if stands apart from
                // the chain below, so evaluation continues into that chain for this button too.
                SetEnhancedPowerups(false);
                SetEnhancedDisguise(true);
            }
            if (functionIndex == INVENTORY_BUTTON)
            {
                SetEnhancedDisguise(false);
                SetEnhancedPowerups(true);
            }
            else if ((functionIndex >= DISGUISE_BASE_OFFSET && functionIndex < DISGUISE_MAX_OFFSET) ||
                (functionIndex >= POWERUP_BASE_OFFSET && functionIndex < POWERUP_MAX_OFFSET))
            {
                // End the chain
                currentButton.onSelect();
                // After confirming the entry, it loses the cursor before the lists close, and play
                // takes the cursor.
                currentButton.onCursorExit();

                SetEnhancedDisguise(false);
                SetEnhancedPowerups(false);

                playButton.onCursorEnter();
                setCurrentButton(playButton);
                setCurrentButtonMoveCursor(playButton);
                MenuBase.cursor.SetPos(playButton.getTargetPos().x, playButton.getTargetPos().y);
            }
            // else allow the appropriate button's select function to occur.
            else if(MenuBase.lastControlType != 0 || 
                currentButton.cursorInside(MenuBase.cursor.Pos().x, MenuBase.cursor.Pos().y))
            {
                return currentButton.onSelect();
            }
        }
        return false;
    }

    public override bool select()
    {
        // Selection is ignored during the slide-in and once the screen is off.
        if (currentState != STATE_START_UP && currentState != STATE_OFF)
        {
            SelectCheckPopouts();
        }
        // For some reason this fixes the double-activation of pressing enter
        // during a state transition ??
        return false;
    }

    /// <summary>
    /// Draw order: the background layers and text, the menu background, the buttons, the current
    /// button again on top, then the list arrows.
    /// </summary>
    public override void MenuDraw()
    {
        InternalDraw();
        frameDrawnLast = CalnoLioBase.frameDrawnCount;

        MenuDrawBackground();

        DrawButtons();

        if (currentButton != null && currentButton.active)
        {
            currentButton.Draw();
        }

        // Draws an up and down button whenever it's in some form of scroll mode.
        PopoutMenuDraw();      
    }

    /// <summary>
    /// Keeps the open list in step with the current button every frame. A disguise parent or entry
    /// opens the disguise list and re-enters the cursor on the worn disguise's entry; a powerup
    /// parent or entry opens the powerup list and re-enters the chosen or none entry. The arrows
    /// keep whichever list is open, and any other button closes both. Then every active button
    /// without manualDraw is drawn.
    /// </summary>
    public void DrawButtons()
    {
        int currentFunction = GetCurrentFunctionNumber();
        if (currentFunction == DISGUISES_BUTTON ||
            (currentFunction >= DISGUISE_BASE_OFFSET && currentFunction < DISGUISE_MAX_OFFSET))
        {
            SetEnhancedPowerups(false);
            SetEnhancedDisguise(true);

            int oldDisguise = MidGame.CurrentPlayer().disguiseType;
            disguiseButtons[oldDisguise].onCursorEnter();
        }
        else if (currentFunction == INVENTORY_BUTTON ||
            (currentFunction >= POWERUP_BASE_OFFSET && currentFunction < POWERUP_MAX_OFFSET))
        {
            SetEnhancedDisguise(false);
            SetEnhancedPowerups(true);

            if (activePowerup < 0)
            {
                powerupButtons[NONE_ACTIVATOR].onCursorEnter();
            }
            else
            {
                powerupButtons[activePowerup].onCursorEnter();
            }
        }
        // Keep the parent menu if it's an up/down button
        else if (currentFunction != UP_BUTTON && currentFunction != DOWN_BUTTON)
        {
            SetEnhancedDisguise(false);
            SetEnhancedPowerups(false);
        }
        
        for (int i = 0; i < buttonList.Count; i++)
        {
            ButtonBase cb = buttonList[i];
            if (cb.active)
            {
                if(!cb.manualDraw)
                {
                    cb.Draw();
                }
            }
        }
    }

    /// <summary>
    /// Calls CenterYellowBox with the current centerBox each frame. After 1000 units of state time
    /// the head finishes, and after shutdownTime either a waiting sub menu opens or the menu is
    /// cleared and the level starts.
    /// </summary>
    public override void UpdateShutdown(FrameTime frameTime)
    {
        CenterYellowBox(centerBox);

        if (currentStateTime > 1000f)
        {
            clamHead.SetState(TalkingHeadLevelStart.STATES_LEVELSTART_RESUME_FINISHED);
        }

        if (currentStateTime > shutdownTime)
        {
            if (waitingSubMenu != null)
            {
                SetState(STATE_OFF);
                setSubMenu(waitingSubMenu);
                waitingSubMenu = null;
            }
            else
            {
                MidGame.staticMidGame.setCurrentMenu(null);
                MidGame.staticMidGame.LevelStartsNow();
            }
        }
    }

    /// <summary>
    /// With transitions on and no sub menu, the screen goes through STATE_SHUTDOWN_PRE, which hands
    /// the powerup to the level; otherwise it switches at once to the sub menu, or clears the
    /// current menu.
    /// </summary>
    public override void setSubMenuDoShutdown(MenuBase newSubMenu)
    {
        if (doesTransition && newSubMenu == null)
        {
            centerBox = PigGameExpandBack.BOX_TYPE.NONE;
            waitingSubMenu = newSubMenu;
            SetState(STATE_SHUTDOWN_PRE);
        }
        else
        {
            waitingSubMenu = null;
            if (newSubMenu != null)
            {
                SetState(STATE_OFF);
                setSubMenu(newSubMenu);
            }
            else
            {
                MidGame.staticMidGame.setCurrentMenu(null);
            }
        }
    }

    /// <summary>
    /// Turns a function number into a disguise slot (85 becomes 0). Only for in-range slots the
    /// player has acquired does it ask MidGame to assign the disguise; a successful change cleans
    /// up the disguise and plays the change sound. The cursor follows the current button for any
    /// in-range number, acquired or not. Numbers outside 85 to 122, such as PLAY_BUTTON, do
    /// nothing.
    /// </summary>
    private void UpdateDisguiseByIndex(int functionNumber)
    {
        int disguiseNumber = functionNumber - DISGUISE_BASE_OFFSET;
        if (disguiseNumber >= 0 && disguiseNumber < disguiseButtons.Length)
        {
            if (MidGame.playerProgress.DisguiseAcquiredCheck(disguiseNumber))
            {
                if (MidGame.AssignNewDisguise(disguiseNumber, playerNum, -1))
                {
                    MidGame.CurrentPlayer().pigDisguise.SpecialCleanup();
                    PigGameObj.PlaySound(MidGame.DISGUISE_CHANGE_SOUND);
                }
            }
            MenuBase.cursor.SetPos(currentButton.getTargetPos().x, currentButton.getTargetPos().y);
        }
    }

    /// <summary>
    /// Turns a function number into a powerup slot. Slots 0 to 6 with a count above 0 become
    /// active, so 152 with a count of 3 sets activePowerup to 2. Slot 7, or a slot with no count,
    /// sets -1. Any other number leaves activePowerup as it is. The cursor always moves to the
    /// current button.
    /// </summary>
    private void UpdatePowerupByIndex(int functionNumber)
    {
        int powerupNumber = functionNumber - POWERUP_BASE_OFFSET;
        if (powerupNumber >= 0 && powerupNumber < NONE_ACTIVATOR && MidGame.playerProgress.PowerupCountGet(powerupNumber) > 0)
        {
            activePowerup = powerupNumber;
        }
        // Either a clicked-on none button (7) or no powerups to activate(0-6)
        else if (powerupNumber == NONE_ACTIVATOR || (powerupNumber >= 0 && powerupNumber < NONE_ACTIVATOR && MidGame.playerProgress.PowerupCountGet(powerupNumber) <= 0))
        {
            activePowerup = -1;
        }
        MenuBase.cursor.SetPos(currentButton.getTargetPos().x, currentButton.getTargetPos().y);
    }

    /// <summary>
    /// Flies the camera from ball to ball and back to the player while the screen idles. Each leg
    /// points ballViewVel at its target with length ballViewSpeed (0.3 per step), and ends within
    /// 64 units of a ball, after ballViewTimeMax steps, or within 100 units of the player. On
    /// entering idle, START_UP has left the counter at 0 with zero velocity, so the first leg ends
    /// only through the 1000-step timeout unless ball 0 is already within 64 units.
    /// </summary>
    private void UpdateBallView(FrameTime frameTime)
    {
        float step = frameTime.GetStep();
        ballViewTimer += step;
        ballViewZoomTimer += step;

        LevelObj currentLevel = MidGame.CurrentLevel();

        if( ballViewCounter < 0 )
        {
            Player p = MidGame.CurrentPlayer();
            if( p != null )
            {
                if( ballViewZoomTimer >= ballViewZoomTimeMax )
                {
                    ballViewZoomTimer = 0f;
                    ballViewZoom = ( ( float ) CalnoLioBase.Rand.NextDouble() * ( ballViewZoomMax - ballViewZoomMin ) ) + ballViewZoomMin;
                }

                ballViewPos.x += ballViewVel.x * step;
                ballViewPos.y += ballViewVel.y * step;
                PigGameBase.camera2D.FollowPosDirect( ballViewPos, currentLevel.levelExtentsMin, currentLevel.levelExtentsMax, false );
                PigGameBase.camera2D.zoom = MathHelp.Lerp( PigGameBase.camera2D.zoom, ballViewZoom, ballViewZoomLerp );
                PigGameBase.camera2D.ZoomForce( PigGameBase.camera2D.zoom );

                // Back at the player, the tour restarts at ball 0.
                if( ballViewPos.distance( p.pos ) < 100f )
                {
                    ballViewCounter = 0;

                    BallObj ball;
                    ball = currentLevel.ballList[ ballViewCounter ];
                    if( ball != null )
                    {
                        ballViewVel.set( ball.pos );
                        ballViewVel.subtract( ballViewPos );
                        ballViewVel.normalize();
                        ballViewVel.multiply( ballViewSpeed );
                        ballViewTimer = 0f;
                    }
                }
            }
        }
        else
        {
            BallObj ball;
            ball = currentLevel.ballList[ ballViewCounter ];
            if( ball != null )
            {
                if (ballViewZoomTimer >= ballViewZoomTimeMax)
                {
                    ballViewZoomTimer = 0f;
                    ballViewZoom = ((float)CalnoLioBase.Rand.NextDouble() * (ballViewZoomMax - ballViewZoomMin)) + ballViewZoomMin;
                }

                ballViewPos.x += ballViewVel.x * step;
                ballViewPos.y += ballViewVel.y * step;
                PigGameBase.camera2D.FollowPosDirect(ballViewPos, currentLevel.levelExtentsMin, currentLevel.levelExtentsMax, false);
                PigGameBase.camera2D.zoom = MathHelp.Lerp(PigGameBase.camera2D.zoom, ballViewZoom, ballViewZoomLerp);
                PigGameBase.camera2D.ZoomForce(PigGameBase.camera2D.zoom);

                if ( ballViewPos.distance( ball.pos ) < 64f || ballViewTimer > ballViewTimeMax)
                {
                    ballViewCounter++;
                    // Past the last live ball (ballListCurr), the tour heads back to the player
                    // and returns without aiming at a ball.
                    if( ballViewCounter >= currentLevel.ballListCurr )
                    {
                        ballViewCounter = -1;
                    }

                    if( ballViewCounter >= 0 )
                    {
                        ball = currentLevel.ballList[ ballViewCounter ];
                    }
                    else
                    {
                        Player p = MidGame.CurrentPlayer();
                        if( p != null )
                        {
                            ballViewVel.set( p.pos );
                            ballViewVel.subtract( ballViewPos );
                            ballViewVel.normalize();
                            ballViewVel.multiply( ballViewSpeed );
                            ballViewTimer = 0f;
                        }
                        return;
                    }

                    if( ball != null )
                    {
                        ballViewVel.set( ball.pos );
                        ballViewVel.subtract( ballViewPos );
                        ballViewVel.normalize();
                        ballViewVel.multiply( ballViewSpeed );
                        ballViewTimer = 0f;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Per-frame logic after the base update, skipped until LoadContent has set wrapFrame. It
    /// tracks button focus to open and close the lists, advances the spin, bob and fade timers, and
    /// applies easy mode outside START_UP. START_UP slides the panel and keeps resetting the ball
    /// tour to the player, STATE_ACTIVE goes straight to STATE_SHOW_IDLE, and STATE_SHOW_IDLE runs
    /// the tour and the start timer, and starts the level when every player is a CPU.
    /// </summary>
    public override void MenuUpdate(FrameTime frameTime)
    {
        base.MenuUpdate(frameTime);
        if (wrapFrame != null)
        {
            // checkLastButton is set while the inventory button is current. On the first frame
            // after leaving it, focus that landed on play coming from easy mode, or the reverse,
            // is moved back to lastButton, once.
            if (currentButton != inventoryButton && currentButton != disguisesButton)
            {
                if (checkLastButton)
                {
                    if (lastButton == playButton && currentButton == easyModeButton ||
                        lastButton == easyModeButton && currentButton == playButton)
                    {
                        setCurrentButtonMoveCursor(lastButton);
                    }
                    checkLastButton = false;
                }
                lastButton = (PigGameButton)currentButton;
            }
            else if (currentButton == disguisesButton)
            {
                // While the disguises parent is current, its function is passed through
                // UpdateDisguiseByIndex once per change of button, with ln as the guard.
                if (currentButton != null && ln != currentButton)
                {
                    GenericButtonActioner r = (GenericButtonActioner)currentButton.getButtonActioner();
                    if (r != null)
                    {
                        UpdateDisguiseByIndex(r.functionIndex);
                    }
                    ln = currentButton;
                }
            }
            else
            {
                checkLastButton = true;
            }

            // Focus also opens the lists: disguises or inventory focus opens that list and closes
            // the other, and play or easy mode focus closes both.
            if (disguisesButton.HasFocus())
            {
                SetEnhancedPowerups(false);
                SetEnhancedDisguise(true);
            }
            else if (inventoryButton.HasFocus())
            {
                SetEnhancedDisguise(false);
                SetEnhancedPowerups(true);
            } else if (playButton.HasFocus() || easyModeButton.HasFocus())
            {
                SetEnhancedDisguise(false);
                SetEnhancedPowerups(false);
            }

            float step = frameTime.GetStep();
            spinTime += spinTimeSpeed * step;
            spinTimeAngle += spinTimeSpeed * step;
            if (spinTimeAngle > 360f)
            {
                spinTimeAngle -= 360f;
            }
            
            goalIntroAnims.Update(MidGame.staticMidGame.menuFrameTime);
            if (currentState == STATE_SHOW || currentState == STATE_SHOW_IDLE)
            {
                goalAlpha += step * .001f;
            }

            bobTime += step;

            if (currentState != STATE_START_UP)
            {
                UpdateEasyMode();
            }

            switch (currentState)
            {
                case STATE_START_UP:
                    
                    MidGame.staticMidGame.SetFullScreenDark(0f);
                    // drawOfs.y is clamped to endDrawOfsY on the frame it passes it, and the state
                    // moves to STATE_SHOW_IDLE.
                    drawOfs.y += step * drawOfsSpeed;
                    if (drawOfs.y > endDrawOfsY)
                    {
                        drawOfs.y = endDrawOfsY;
                        SetState(STATE_SHOW_IDLE);
                    }

                    // Reset on every START_UP frame, so the tour begins from the player's position
                    // at ball index 0 with the base zoom of 2.
                    ballViewCounter = 0;
                    ballViewPos.set(MidGame.CurrentPlayer().pos);
                    ballViewTargetPos.set(ballViewPos);
                    ballViewVel.set(0f, 0f);
                    ballViewTimer = 0f;
                    ballViewZoomTimer = 0f;
                    ballViewZoom = 2f;
                    break;
                case STATE_ACTIVE:
                    SetState(STATE_SHOW_IDLE);
                    break;
                case STATE_SHOW_IDLE:
                    UpdateBallView(frameTime);

                    startGameTimer.update(frameTime);

                    // With only CPU players, the start is triggered without waiting for a press.
                    if (MidGame.staticMidGame.AllPlayersCPU())
                    {
                        PlayNext();
                    }
                    break;
            }
            wrapFrame.Update(frameTime);
        }
    }

    /// <summary>
    /// Starting goes through STATE_SHUTDOWN_PRE, so the chosen powerup is handed to the level
    /// first.
    /// </summary>
    void PlayNext()
    {
        SetState(STATE_SHUTDOWN_PRE);
    }

    /// <summary>
    /// Button actions count only in STATE_SHOW_IDLE. Every function index goes through both update
    /// methods, which ignore numbers outside their ranges, so list entries apply their disguise or
    /// powerup here and other buttons then run their case.
    /// </summary>
    public override void callFunction(ButtonActioner actioner)
    {
        if (currentState == STATE_SHOW_IDLE)
        {
            int funcitonIndex = ((GenericButtonActioner)actioner).functionIndex;

            UpdateDisguiseByIndex(funcitonIndex);
            UpdatePowerupByIndex(funcitonIndex);

            switch (funcitonIndex)
            {
                // Play starts the shutdown and reports a level-started event carrying the level
                // file name.
                case LevelStartScreen.PLAY_BUTTON:
                    PlayNext();
                    Dictionary<string, object> eventParams = new Dictionary<string, object>();
                    eventParams.Add("level_name", MidGame.CurrentLevel().levelFileName);
                    EventsManager.TriggerGenericEvent(EventName.mission_level_started, eventParams);
                    break;
                case LevelStartScreen.EASY_MODE_BUTTON:
                    // Easy mode toggles the wish and relabels the button; UpdateEasyMode applies
                    // it on the next frame.
                    MidGame.easyModeWanted = !MidGame.easyModeWanted;
                    string onStr = MidGame.easyModeWanted ? LevelStartScreen.onStrings[1] : LevelStartScreen.onStrings[0];
                    easyModeButton.setNameAppend("WIN_SCREEN_EASY_MODE_BUTTON", new string[] { ": " + onStr });
                    break;
                // The arrows scroll the open list, then pass buttonScrollCurrentIndex to that
                // list's update method.
                case UP_BUTTON:
                    ScrollButtons(true);
                    if (enhancedDisguise)
                    {
                        UpdateDisguiseByIndex((int)buttonScrollCurrentIndex);
                    }
                    else if (enhancedPowerups)
                    {
                        UpdatePowerupByIndex((int)buttonScrollCurrentIndex);
                    }
                    break;
                case DOWN_BUTTON:
                    ScrollButtons(false);
                    if (enhancedDisguise)
                    {
                        UpdateDisguiseByIndex((int)buttonScrollCurrentIndex);
                    }
                    else if (enhancedPowerups)
                    {
                        UpdatePowerupByIndex((int)buttonScrollCurrentIndex);
                    }
                    break;
            }
        }
    }
}
