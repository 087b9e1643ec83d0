/*
 * Shows a results panel over the still-running game, reveals the players' places one at a time,
 * spins a ring of big pearls around the centre, and ends on a Done or Next button. StartWin stores
 * four player indices in place order (-1 for an empty place), hides the place symbols, sets
 * drawOfs so the panel sits half a screen above its rest position, and enters STATE_DONE. Update
 * then advances a timed chain of states: slide-in, 4th, 3rd, 2nd, 1st, crown drop, an optional
 * clam pearl reward, and idle with buttons. InternalDraw reads the offsets, symbol alpha and scale
 * that Update animates. The shared sprites are static and built by LoadContent, which must run
 * before StartWin.
 */
using UnityEngine;

/// <summary>
/// A placement value is a player index and also picks which of the four pigSymbols sprites stands
/// for that player; -1 means nobody holds that place.
/// </summary>
public sealed class WinScreenMPWrap : PigMenu
{
    public new const int STATE_INACTIVE = MenuBase.STATE_INACTIVE;
    /// <summary>
    /// The numeric order matters: InternalDraw tests currentState &gt; STATE_START, &gt;=
    /// STATE_SHOW and &gt;= STATE_SHOW_IDLE, so renumbering changes what is drawn in each state.
    /// </summary>
    public const int STATE_START_RETRY = 1;
    public const int STATE_START = 2;
    public const int STATE_START_NEXT = 3;
    public const int STATE_DONE = 4;
    public const int STATE_RETRY_DONE = 5;
    public const int STATE_START_NEXT_RETRY = 6;
    /// <summary>
    /// States 10 to 16 run in this order, each one set from Update or SymbolUpdate when the
    /// previous one finishes.
    /// </summary>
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
    /// Panel sized 400 by 600 in LoadContent; InternalDraw centres it on screen, 50 units lower,
    /// plus drawOfs.
    /// </summary>
    protected NinePartSprite backgroundBox;

    // FX
    private static HudSprite wrapFrame;
    /// <summary>
    /// These FX objects are static, so the first LoadContent builds them and every instance shares
    /// them.
    /// </summary>
    private static EndCrown happyCrown;
    public static EndPigHead happyPig;
    private static BigPlayerIcon winnerIcon;
    private static HudSprite yellowBallIcon;
    private static HudSprite smallPearlIcon;
    private static HudSprite bigPearlIcon;
    /// <summary>
    /// Angle in degrees of the first big pearl; each active update adds bigPearlSpin times the
    /// frame step. StartWin resets it, the radius and the spin.
    /// </summary>
    private float bigPearlAngle = 0;
    private float bigPearlSpin = 0.7f;
    /// <summary>
    /// The spin falls from 1.0 by 0.00025 per step unit while it is above 0.07, so it stops slowing
    /// after about (1.0 - 0.07) / 0.00025 = 3720 step units.
    /// </summary>
    private const float bigPearlSpinSpeed = -0.00025f;
    private const float bigPearlStartSpin = 1.0f;
    private const float bigPearlEndSpin = 0.07f;
    /// <summary>
    /// The radius grows from 30 by 0.1 per step unit while below 450, so the ring finishes opening
    /// after about 4200 step units.
    /// </summary>
    private static float bigPearlStartRadius = 30;
    private static float bigPearlEndRadius = 450;
    private static float bigPearlRadiusSpeed = 0.1f;
    /// <summary>
    /// Number of big pearls, spaced evenly: with 3 they sit 120 degrees apart.
    /// </summary>
    private int bigPearlCount = 3;
    private float bigPearlRadius = 300;
    /// <summary>
    /// Reused for each pearl position in DrawPearlSwirl.
    /// </summary>
    private Vec2 scrapVec1 = new Vec2();
    /// <summary>
    /// Update advances this timer; when it is ready DrawPearlSwirl launches one sparkle at each
    /// pearl and then resets it.
    /// </summary>
    private DelayTimer sparkleTimer = new DelayTimer(60);
    /// <summary>
    /// Horizontal gap from a place symbol to its first small pearl: InternalDraw sets 160 each
    /// frame, DrawFinalExternal sets 80.
    /// </summary>
    private float pearlOffsetX = 160;

    /// <summary>
    /// One sprite per player index 0 to 3; alpha 0 hides the symbol and, through the alpha checks,
    /// its label and pearl row too.
    /// </summary>
    private SpriteObj[] pigSymbols = new SpriteObj[4];

    private static float hudPosY = 300.0f;
    /// <summary>
    /// Alpha given to the 4th place symbol, which is shown dimmed without a reveal animation.
    /// </summary>
    private static float deadAlpha = 0.2f;
    private static float fontOfsY = -12.0f;
    private static float hudPosX = 30.0f;
    private static float fontOfsX = 0;
    /// <summary>
    /// Offset added to almost everything the panel draws. StartWin sets y to minus half the game
    /// height and Update raises it by drawOfsSpeed per step until it reaches 0.
    /// </summary>
    private Vec2 drawOfs = new Vec2(0);
    private float drawOfsSpeed = 1.0f;
    /// <summary>
    /// Update sets y to -50 when the slide-in ends, then STATE_SHOW raises it by 0.03 per step,
    /// about 1667 step units to return to 0.
    /// </summary>
    private Vec2 crownDrawOfs = new Vec2(0);
    private float crownOfsSpeed = 0.03f;
    private static float playerPosStartX = 250;
    private static float playerPosAddX = 100;
    /// <summary>
    /// A revealed symbol shrinks from symbolScaleStart down to getScaleEnd for its place, never
    /// below symbolScaleEnd.
    /// </summary>
    private float symbolScaleStart = 8.0f;
    private float symbolScaleEnd = 2.0f;
    /// <summary>
    /// Makes the reveal sound play once per state; SetState clears it.
    /// </summary>
    private bool soundCheck = false;
    /// <summary>
    /// State time over which a reveal fades and scales; SymbolUpdate moves on once currentStateTime
    /// passes it.
    /// </summary>
    private float revealSymbolTime = 1000;
    private float buttonSpacing = 35;
    /// <summary>
    /// Indexed by place (0 = first) and passed through AppendLocal when drawn.
    /// </summary>
    private string[] winPlaceNumbers = new string[] { "1st", "2nd", "3rd", "4th" };

    // clam setup 
    private TalkingHeadLevelStart clamHead;
    /// <summary>
    /// Submenu opened from STATE_RESUME_WAIT_RETRY once the O button is released.
    /// </summary>
    private PigMenu menuRetryBuy;

    /// <summary>
    /// Player index for each place; these defaults hold until StartWin overwrites them.
    /// </summary>
    private int playerWinIndex1st = 0;
    private int playerWinIndex2nd = 1;
    private int playerWinIndex3rd = 2;
    private int playerWinIndex4th = 3;

    /// <summary>
    /// Picks the clam path after the crown drop (STATE_SHOW_IDLE_CLAM, where the winner receives
    /// pearls) over going straight to STATE_SHOW_IDLE; SetState(STATE_INACTIVE) clears it.
    /// </summary>
    private bool clamDoesReward = false;
    /// <summary>
    /// When set, the 4th place sound is booing and the pig and crown are not drawn; StartWin clears
    /// it.
    /// </summary>
    private bool singlePlayerFailure = false;

    /// <summary>
    /// The game under this menu keeps drawing and updating while it is open.
    /// </summary>
    public WinScreenMPWrap()
    {
        drawRunningGame = true;
        drawBackgroundSprite = false;
        updateGame = true;
    }

    /// <summary>
    /// Arguments are player indices in place order. The body runs only if the menu is inactive
    /// after resetMenu().
    /// </summary>
    public void StartWin(int playerIndex1st, int playerIndex2nd, int playerIndex3rd, int playerIndex4th)
    {
        if (MidGame.verboseLog)
        {
            Debug.Log("WinScreenMPWrap StartWin");
        }
        resetMenu();
        if (currentState == MenuBase.STATE_INACTIVE)
        {
            bigPearlAngle = 0.0f;
            bigPearlRadius = bigPearlStartRadius;
            bigPearlSpin = bigPearlStartSpin;
            singlePlayerFailure = false;

            playerWinIndex1st = playerIndex1st;
            playerWinIndex2nd = playerIndex2nd;
            playerWinIndex3rd = playerIndex3rd;
            playerWinIndex4th = playerIndex4th;

            // The panel starts half a screen above its rest position and Update slides it down.
            drawOfs.y = -0.5f * CalnoLioBase.GameHeight;

            // Enters the slide-in state and sets up the Done button; the place reveals follow from
            // Update.
            SetState(STATE_DONE);

            // The winner icon is set only when a first place exists.
            if (playerWinIndex1st != -1)
            {
                winnerIcon.SetPlayerIcon(playerWinIndex1st);
            }

            // Hidden at alpha 0 with scale 4 so no place shows before its reveal state; the draw
            // helpers skip symbols with zero alpha.
            for (int i = 0; i < pigSymbols.Length; i++)
            {
                pigSymbols[i].Alpha(0);
                pigSymbols[i].Scale(4.0f);
            }
        }
    }

    /// <summary>
    /// Shared setup for the start states: claims the current-menu slot only if it is empty, resets
    /// the game mode's failure state and plays the level end sound.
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
    /// Resets the per-state timer and the one-shot sound flag before any per-state setup, so every
    /// state starts its timing and sound fresh.
    /// </summary>
    public override void SetState(int newState)
    {
        if (MidGame.verboseLog)
        {
            Debug.Log("WinScreenMPWrap set state " + newState);
        }
        soundCheck = false;
        currentState = newState;
        currentStateTime = 0;
        // The button sits 380 units right of and 150 units above the screen centre.
        float width = 380;
        float height = -150;

        switch (currentState)
        {
            // Turns the clam head off and snaps it to its target so it is not seen moving back
            // later.
            case WinScreenMPWrap.STATE_INACTIVE:
                clamHead.SetState(TalkingHeadLevelStart.STATES_LEVELSTART_OFF);
                clamHead.SnapToTarget();
                clamDoesReward = false;
                break;
            // STATE_START and STATE_DONE both leave Done as the only button; STATE_START_NEXT
            // leaves Next. The other start states have no setup here.
            case WinScreenMPWrap.STATE_START:
                StartSetup();

                // resetButtonList leaves one button in the list, which is also the back and first
                // button.
                buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2 + width, CalnoLioBase.GameHeight / 2 + height);
                resetButtonList();
                addButton(doneButton);
                SetBackButton(doneButton);
                SetFirstButton(doneButton);
                break;
            case WinScreenMPWrap.STATE_START_NEXT:
                StartSetup();

                buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2 + width, CalnoLioBase.GameHeight / 2 + height);

                resetButtonList();
                addButton(nextButton);
                SetBackButton(nextButton);
                SetFirstButton(nextButton);
                break;
            case WinScreenMPWrap.STATE_DONE:
                StartSetup();

                buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2 + width, CalnoLioBase.GameHeight / 2 + height);
                resetButtonList();
                addButton(doneButton);
                SetBackButton(doneButton);
                SetFirstButton(doneButton);
                break;
            // sound for getting 4th place
            case WinScreenMPWrap.STATE_SHOW_4TH:
                if (singlePlayerFailure)
                {
                    PigGameObj.PlaySound(MidGame.CROWD_BOOH_SOUND);
                }
                else
                {
                    PigGameObj.PlaySound(MidGame.CROWD_SOUND);
                }
                break;
            // Starts the clam's winscreen animation, focuses the first button and closes any open
            // submenu.
            case WinScreenMPWrap.STATE_SHOW:
                {
                    clamHead.SetState(TalkingHeadLevelStart.STATES_WINSCREEN_START);
                    SnapToFirstButton();
                    setSubMenu(null);
                }
                break;
            case WinScreenMPWrap.STATE_SHOW_IDLE_CLAM:
                SnapToFirstButton();
                setSubMenu(null);
                break;
            case WinScreenMPWrap.STATE_SHOW_IDLE:
                SnapToFirstButton();
                setSubMenu(null);
                break;
        }
    }

    /// <summary>
    /// Builds a nine-part panel from the main sprite sheet: left, top, right and bottom edges, then
    /// the corners clockwise from top-left, then the centre.
    /// </summary>
    public static NinePartSprite getBackgroundObject(Color color)
    {
        SpriteObjNew middle = new SpriteObjNew(PigGameBase.mainSpriteImage, "dark center off");
        return new NinePartSprite(
            new SpriteObjNew(PigGameBase.mainSpriteImage, "dark left side button off"),
            new SpriteObjNew(PigGameBase.mainSpriteImage, "dark top side button off"),
            new SpriteObjNew(PigGameBase.mainSpriteImage, "dark right side button off"),
            new SpriteObjNew(PigGameBase.mainSpriteImage, "dark bottom side button off"),
            new SpriteObjNew(PigGameBase.mainSpriteImage, "dark top left button corner off"),
            new SpriteObjNew(PigGameBase.mainSpriteImage, "dark top right button corner off"),
            new SpriteObjNew(PigGameBase.mainSpriteImage, "dark bottom right button corner off"),
            new SpriteObjNew(PigGameBase.mainSpriteImage, "dark bottom left button corner off"),
            middle
            );
    }

    /// <summary>
    /// Function indices carried by each button's GenericButtonActioner and read back in
    /// callFunction.
    /// </summary>
    public const int NEXT_BUTTON = 3;
    private PigGameButton nextButton;
    public const int DONE_BUTTON = 4;
    private PigGameButton doneButton;

    /// <summary>
    /// Must run before StartWin and Update: Update does nothing while wrapFrame is null, and
    /// StartWin uses winnerIcon and pigSymbols.
    /// </summary>
    public override void LoadContent()
    {
        drawRunningGame = true;
        buttonManager = new ButtonPositionManager(this);
        buttonManager.setSpacing(0, buttonSpacing);
        buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2 + 300, CalnoLioBase.GameHeight / 2 + 100);
        setButtonManager(buttonManager);

        // Do graphics
        if (wrapFrame == null)
        {
            // Runs only while the static wrapFrame is still null, so the shared sprites, buttons
            // and submenu are built once.
            backgroundBox = getBackgroundObject(Color.white);
            backgroundBox.setSize(400, 600);

            menuRetryBuy = new MenuRetryPurchaseCheck();
            menuRetryBuy.LoadContent();
            menuRetryBuy.setParentMenu(this);

            nextButton = new PigGameButton(this, "Next Area", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(NEXT_BUTTON, 0), 0);
            doneButton = new PigGameButton(this, "Done", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(DONE_BUTTON, 0), 0);

            // Both buttons are added and linked here; later start states reset the list to one of
            // them.
            addButton(nextButton);
            addButton(doneButton);
            SetBackButton(nextButton);
            SetFirstButton(nextButton);
            LinkAllButtonsVertically();

            // Placed at 1.3 times the game width, beyond the right edge of the screen.
            clamHead = new TalkingHeadLevelStart(0, 0);
            clamHead.pos.set(CalnoLioBase.GameWidth * 1.3f, CalnoLioBase.GameHeight * 0.5f - 100);

            // Sheet coordinates are multiples of a 32-unit grid cell; the frame, for example,
            // passes 96, 224, 352 and 96.
            int baseSize = 32;
            wrapFrame = PigMenu.HudSpriteSetup("data/playeranims.png", baseSize * 3, baseSize * 7, baseSize * 11, baseSize * 3, 2);
            yellowBallIcon = PigMenu.HudSpriteSetup("data/playeranims.png", 0, baseSize * 3, baseSize, baseSize, 2);
            smallPearlIcon = PigMenu.HudSpriteSetup("data/playeranims.png", baseSize * 7, baseSize * 4, baseSize, baseSize, 2);
            bigPearlIcon = PigMenu.HudSpriteSetup("data/playeranims.png", baseSize * 1, baseSize * 2, baseSize, baseSize, 2);

            // Each FX class is loaded with StaticLoad before its LaunchObj call.
            EndPigHead.StaticLoad();
            happyPig = EndPigHead.LaunchObj(0, 0, false);
            BigPlayerIcon.StaticLoad();
            winnerIcon = BigPlayerIcon.LaunchObj(0, 0);
            EndCrown.StaticLoad();
            happyCrown = EndCrown.LaunchObj(0, 0, false);

            // Centre origin so that scaling during the reveal stays centred on the symbol.
            int spriteIndex = 0;
            pigSymbols[spriteIndex] = new SpriteObj("data/playeranims.png", "pigSymbols1");
            pigSymbols[spriteIndex].Scale(2);
            pigSymbols[spriteIndex].origin.set(0.5f);
            spriteIndex++;
            pigSymbols[spriteIndex] = new SpriteObj("data/playeranims.png", "pigSymbols2");
            pigSymbols[spriteIndex].Scale(2);
            pigSymbols[spriteIndex].origin.set(0.5f);
            spriteIndex++;
            pigSymbols[spriteIndex] = new SpriteObj("data/playeranims.png", "pigSymbols3");
            pigSymbols[spriteIndex].Scale(2);
            pigSymbols[spriteIndex].origin.set(0.5f);
            spriteIndex++;
            pigSymbols[spriteIndex] = new SpriteObj("data/playeranims.png", "pigSymbols4");
            pigSymbols[spriteIndex].Scale(2);
            pigSymbols[spriteIndex].origin.set(0.5f);
            spriteIndex++;
        }
        SnapToFirstButton();
    }

    /// <summary>
    /// Skips a -1 index; in multiplayer or when forced it moves the symbol 10 units right. The
    /// position stored here is later read by DrawWinnerNumber, DrawBallAward and DrawPearlCount.
    /// </summary>
    private void DrawPigSymbol(float dx, float dy, int drawIndex, bool forceDraw)
    {
        if (drawIndex > -1)
        {
            if (MidGame.CurrentLevel().MultiplayerActive() || forceDraw)
            {
                dx += 10;
            }

            pigSymbols[drawIndex].pos.set(dx, dy);
            pigSymbols[drawIndex].Draw();
        }
    }

    /// <summary>
    /// Draws the place label 120 units left of and 10 units above the symbol, centred vertically,
    /// and only once the symbol has alpha above zero. It reads whatever position DrawPigSymbol last
    /// stored on that symbol.
    /// </summary>
    private void DrawWinnerNumber(int playerIndex, int winPlace, bool forceDraw)
    {
        if (playerIndex > -1)
        {
            if (pigSymbols[playerIndex].Alpha() > 0)
            {
                if (MidGame.CurrentLevel().MultiplayerActive() || forceDraw)
                {
                    FontDrawer drawer = PigGameBase.fontDrawer;
                    drawer.Scale(1.0f);
                    drawer.Clear();
                    drawer.AppendLocal(winPlaceNumbers[winPlace]);
                    PigGameObj.scrapDrawVec1.set(pigSymbols[playerIndex].pos.x - 120.0f, pigSymbols[playerIndex].pos.y - 10);

                    drawer.SetColor(1, 1, 1, 1);
                    drawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y - (0.5f * drawer.getHeight()));
                }
            }
        }
    }

    /// <summary>
    /// Draws "+amount" 100 units right of a visible symbol in the theme colour, with the yellow
    /// ball icon 125 units further right.
    /// </summary>
    private void DrawBallAward(int playerIndex, int winAmount)
    {
        if (playerIndex > -1)
        {
            if (pigSymbols[playerIndex].Alpha() > 0)
            {
                FontDrawer drawer = PigGameBase.fontDrawer;
                drawer.Scale(1.0f);
                drawer.Clear();
                drawer.Append("+");
                drawer.Append(winAmount);
                PigGameObj.scrapDrawVec1.set(pigSymbols[playerIndex].pos.x + 100.0f, pigSymbols[playerIndex].pos.y);

                drawer.SetColor(PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 1);
                drawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y - (0.5f * drawer.getHeight()));

                yellowBallIcon.pos.set(PigGameObj.scrapDrawVec1);
                yellowBallIcon.pos.x += 125;
                yellowBallIcon.Draw();
            }
        }
    }

    /// <summary>
    /// Draws one grey shadow per level node, 25 units apart, then draws over them from the same
    /// start with one yellow pearl per pearl the player owns. With 5 nodes and 2 pearls and a gap
    /// of 160, shadows sit at +160 to +260 and yellow pearls at +160 and +185.
    /// </summary>
    private void DrawPearlCount(int playerIndex)
    {
        if (playerIndex > -1)
        {
            if (pigSymbols[playerIndex].Alpha() > 0)
            {
                PigGameObj.scrapDrawVec1.set(pigSymbols[playerIndex].pos.x, pigSymbols[playerIndex].pos.y);
                smallPearlIcon.pos.set(PigGameObj.scrapDrawVec1);
                smallPearlIcon.pos.x += pearlOffsetX;
                float iconStart = smallPearlIcon.pos.x;
                // This is the grey shadows for the level completion
                if (MidGame.currentTouchLevelNode != null)
                {
                    for (int i = 0; i < MidGame.currentTouchLevelNode.levelNodeCount; i++)
                    {
                        smallPearlIcon.DrawShadow();
                        smallPearlIcon.pos.x += 25;
                    }
                }

                // This is the yellow pearls
                smallPearlIcon.pos.x = iconStart;
                int playerPearlCount = MidGame.GetPlayerProgressMP().GetPearls(playerIndex);
                for (int i = 0; i < playerPearlCount; i++)
                {
                    smallPearlIcon.Draw();
                    smallPearlIcon.pos.x += 25;
                }
            }
        }
    }

    /// <summary>
    /// Each pearl is the vector (radius, 0) rotated by its angle and moved to the screen centre
    /// plus drawOfs.y. With 3 pearls at angle 10, they sit at 10, 130 and 250 degrees.
    /// </summary>
    private void DrawPearlSwirl()
    {
        float degreeOffset = bigPearlAngle;
        float degreeAdd = 360.0f / bigPearlCount;
        for (int i = 0; i < bigPearlCount; i++)
        {
            scrapVec1.set(bigPearlRadius, 0.0f);
            Vec2 pearlPos = scrapVec1;
            MathHelp.RotateVector(pearlPos, MathHelp.toRadians(degreeOffset));
            pearlPos.add(CalnoLioBase.GameWidth * 0.5f, (CalnoLioBase.GameHeight * 0.5f) + drawOfs.y);
            bigPearlIcon.Pos(pearlPos);
            bigPearlIcon.Draw();

            if (sparkleTimer.isReady())
            {
                LaunchSparkles(1, bigPearlIcon.pos);
            }

            degreeOffset += degreeAdd;
        }
        // The timer is reset only after the loop so every pearl gets a sparkle on the same ready
        // frame.
        if (sparkleTimer.isReady())
        {
            sparkleTimer.reset();
        }
    }

    /// <summary>
    /// Draws in back-to-front order: dark frame, panel, places, pig and crown, titles, winner icon,
    /// clam, buttons, and the pearl swirl last, on top.
    /// </summary>
    private void InternalDraw()
    {
        // Restores the gap that DrawFinalExternal may have changed to 80.
        pearlOffsetX = 160;

        wrapFrame.pos.set(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
        wrapFrame.pos.add(drawOfs);
        // The frame drawn black at half alpha and scale 18 acts as a dimming backdrop behind the
        // panel.
        wrapFrame.SetColor(0, 0, 0, 0.5f);
        wrapFrame.scale.set(18);
        wrapFrame.Draw();

        float offsetWidth = CalnoLioBase.GameWidth * 0.5f - playerPosStartX;

        backgroundBox.Pos(CalnoLioBase.GameWidth * 0.5f - (backgroundBox.getWidth() * 0.5f) + drawOfs.x,
            CalnoLioBase.GameHeight * 0.5f - (backgroundBox.getHeight() * 0.5f) + drawOfs.y + 50);
        backgroundBox.Draw();

        PigGameBase.fontDrawer.Scale(1);

        // Places are drawn in every state above STATE_START, including the slide-in states from
        // STATE_START_NEXT upward.
        if (currentState > STATE_START)
        {
            float offsetY = 100;
            // Rows go upward from 4th: CAMERA_OFFSET_Y is 400 - 130 = 270 for 4th, then 170, 70
            // and -30 for 1st, and -130 for the best time line.
            float CAMERA_OFFSET_Y = offsetY * 4 - 130;
            float CAMERA_OFFSET_X = -offsetY;
            // In multiplayer the rows sit 30 units further left.
            if (MidGame.CurrentLevel().MultiplayerActive())
            {
                CAMERA_OFFSET_X -= 30;
            }

            DrawPigSymbol(
                CalnoLioBase.GameWidth * 0.5f + CAMERA_OFFSET_X + drawOfs.x,
                CalnoLioBase.GameHeight * 0.5f + drawOfs.y + CAMERA_OFFSET_Y,
                playerWinIndex4th, false);
            DrawWinnerNumber(playerWinIndex4th, 3, false);
            DrawPearlCount(playerWinIndex4th);
            CAMERA_OFFSET_Y -= offsetY;

            DrawWinnerNumber(playerWinIndex3rd, 2, false);
            DrawPigSymbol(
                CalnoLioBase.GameWidth * 0.5f + CAMERA_OFFSET_X + drawOfs.x,
                CalnoLioBase.GameHeight * 0.5f + drawOfs.y + CAMERA_OFFSET_Y,
                playerWinIndex3rd, false);
            DrawPearlCount(playerWinIndex3rd);
            CAMERA_OFFSET_Y -= offsetY;

            DrawWinnerNumber(playerWinIndex2nd, 1, false);
            DrawPigSymbol(
                CalnoLioBase.GameWidth * 0.5f + CAMERA_OFFSET_X + drawOfs.x,
                CalnoLioBase.GameHeight * 0.5f + drawOfs.y + CAMERA_OFFSET_Y,
                playerWinIndex2nd, false);
            DrawPearlCount(playerWinIndex2nd);
            CAMERA_OFFSET_Y -= offsetY;

            DrawWinnerNumber(playerWinIndex1st, 0, false);
            DrawPigSymbol(
                CalnoLioBase.GameWidth * 0.5f + CAMERA_OFFSET_X + drawOfs.x,
                CalnoLioBase.GameHeight * 0.5f + drawOfs.y + CAMERA_OFFSET_Y,
                playerWinIndex1st, false);
            DrawPearlCount(playerWinIndex1st);
            CAMERA_OFFSET_Y -= offsetY;

            // Draw best time
            float bestTime = MidGame.staticMidGame.GetCurrentBestTime(0);
            // The best time is shown only in single player and only when it is above zero.
            if (bestTime > 0 && !MidGame.CurrentLevel().MultiplayerActive())
            {
                PigGameBase.fontDrawer.Clear();
                PigGameBase.fontDrawer.Scale(0.6f);
                PigGameBase.fontDrawer.AppendFormatLocal("BEST: {0}", bestTime);
                // A purchased goal time draws the best time at 0.4 alpha and adds a red note
                // instead of "NEW!".
                if (!MidGame.GetCurrentGameMode().GetGoalTimeWasPurchased())
                {
                    PigGameBase.fontDrawer.SetColor(1, 1, 1, 1);
                }
                else
                {
                    PigGameBase.fontDrawer.SetColor(1, 1, 1, 0.4f);
                }
                PigGameObj.scrapDrawVec1.set(CalnoLioBase.GameWidth * 0.5f + drawOfs.x + CAMERA_OFFSET_X - 50, CalnoLioBase.GameHeight * 0.5f + drawOfs.y + CAMERA_OFFSET_Y);
                PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);

                if (MidGame.GetCurrentGameMode().GetGoalTimeWasPurchased())
                {
                    PigGameBase.fontDrawer.Clear();
                    PigGameBase.fontDrawer.AppendLocal("----------TIME ADDED!");
                    PigGameBase.fontDrawer.SetColor(1, 0.1f, 0.1f, 1);
                    PigGameObj.scrapDrawVec1.set(CalnoLioBase.GameWidth * 0.5f + drawOfs.x + CAMERA_OFFSET_X, CalnoLioBase.GameHeight * 0.5f + drawOfs.y + CAMERA_OFFSET_Y);
                    PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
                }
                else if (MidGame.GetCurrentGameMode().playerWinAmount[0] == bestTime)
                {
                    PigGameBase.fontDrawer.Clear();
                    PigGameBase.fontDrawer.Scale(0.8f);
                    PigGameBase.fontDrawer.AppendLocal("NEW!");
                    PigGameBase.fontDrawer.SetColor(PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 1);
                    PigGameObj.scrapDrawVec1.set(CalnoLioBase.GameWidth * 0.5f + drawOfs.x + 50, CalnoLioBase.GameHeight * 0.5f + drawOfs.y + CAMERA_OFFSET_Y);
                    PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
                }
            }
        }

        PigGameBase.fontDrawer.Scale(1);

        // Line around which the pig (50 below it), the crown (25 below it, plus crownDrawOfs), the
        // titles and the winner icon are placed.
        float offScrnEndPosY = -175;

        // The pig and crown appear from STATE_SHOW onward, and never on a single player failure.
        if (currentState >= STATE_SHOW && !singlePlayerFailure)
        {
            happyPig.pos.set(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f + offScrnEndPosY + 50);
            happyPig.pos.add(drawOfs);
            happyPig.Draw();

            happyCrown.pos.set(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f + offScrnEndPosY + 25);
            happyCrown.pos.add(drawOfs);
            happyCrown.pos.add(crownDrawOfs);
            happyCrown.Draw();
        }

        PigGameBase.fontDrawer.Clear();
        PigGameObj.scrapDrawVec1.set(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f + offScrnEndPosY - 0.25f * PigGameBase.fontDrawer.getHeight());
        PigGameObj.scrapDrawVec1.add(drawOfs);

        // "OVERALL" sits 200 units left of centre and 110 units above the line at -175; "WINNER"
        // is drawn 50 units below it.
        PigGameObj.scrapDrawVec1.y -= 110;
        PigGameObj.scrapDrawVec1.x -= 200;
        PigGameBase.fontDrawer.SetColor(1, 1, 1, 1);
        PigGameBase.fontDrawer.Clear();
        PigGameBase.fontDrawer.AppendLocal("OVERALL");
        PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
        PigGameObj.scrapDrawVec1.y += 50;
        PigGameBase.fontDrawer.Clear();
        PigGameBase.fontDrawer.AppendLocal("WINNER");
        PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);

        // The winner icon sits 110 units right of centre and 235 units above it, plus drawOfs.
        winnerIcon.pos.set(CalnoLioBase.GameWidth * 0.5f + 110, CalnoLioBase.GameHeight * 0.5f - 60 + offScrnEndPosY);
        winnerIcon.pos.add(drawOfs);
        winnerIcon.Draw();

        if (currentState >= STATE_SHOW && clamDoesReward)
        {
            clamHead.Draw();
        }

        // Buttons are drawn from STATE_SHOW_IDLE onward, which includes the resume-wait states.
        if (currentState >= STATE_SHOW_IDLE)
        {
            base.Draw();
        }
        DrawPearlSwirl();
    }

    /// <summary>
    /// Draws a compact ranking from FindAllWinnersByPoints, with entry 0 as first place, when that
    /// entry is valid and pearls were added. It moves drawOfs to (-500, 400) for this call and
    /// leaves it at (0, 0) afterwards. Labels and pearls need the symbols' alpha above zero. Rows
    /// are 80 apart: the 4th row sits 480 below centre and the 1st 240 below, and "RANK" goes 780
    /// left of and 130 below centre.
    /// </summary>
    public void DrawFinalExternal()
    {
        int[] winnerArray = MidGame.GetPlayerProgressMP().FindAllWinnersByPoints();
        if (winnerArray[0] > -1 && MidGame.GetPlayerProgressMP().pearlsAdded)
        {
            drawOfs.set(-500, 400);
            pearlOffsetX = 80;

            PigGameBase.fontDrawer.Scale(1);

            float offsetY = 80;
            float CAMERA_OFFSET_Y = offsetY * 1;
            float CAMERA_OFFSET_X = -100;
            if (MidGame.CurrentLevel().MultiplayerActive())
            {
                CAMERA_OFFSET_X -= 30;
            }

            DrawWinnerNumber(winnerArray[3], 3, true);
            DrawPigSymbol(
                CalnoLioBase.GameWidth * 0.5f + CAMERA_OFFSET_X + drawOfs.x,
                CalnoLioBase.GameHeight * 0.5f + drawOfs.y + CAMERA_OFFSET_Y,
                winnerArray[3], true);
            DrawPearlCount(winnerArray[3]);
            CAMERA_OFFSET_Y -= offsetY;

            DrawWinnerNumber(winnerArray[2], 2, true);
            DrawPigSymbol(
                CalnoLioBase.GameWidth * 0.5f + CAMERA_OFFSET_X + drawOfs.x,
                CalnoLioBase.GameHeight * 0.5f + drawOfs.y + CAMERA_OFFSET_Y,
                winnerArray[2], true);
            DrawPearlCount(winnerArray[2]);
            CAMERA_OFFSET_Y -= offsetY;

            DrawWinnerNumber(winnerArray[1], 1, true);
            DrawPigSymbol(
                CalnoLioBase.GameWidth * 0.5f + CAMERA_OFFSET_X + drawOfs.x,
                CalnoLioBase.GameHeight * 0.5f + drawOfs.y + CAMERA_OFFSET_Y,
                winnerArray[1], true);
            DrawPearlCount(winnerArray[1]);
            CAMERA_OFFSET_Y -= offsetY;

            DrawWinnerNumber(winnerArray[0], 0, true);
            DrawPigSymbol(
                CalnoLioBase.GameWidth * 0.5f + CAMERA_OFFSET_X + drawOfs.x,
                CalnoLioBase.GameHeight * 0.5f + drawOfs.y + CAMERA_OFFSET_Y,
                winnerArray[0], true);
            DrawPearlCount(winnerArray[0]);
            CAMERA_OFFSET_Y -= offsetY;

            PigGameBase.fontDrawer.Scale(1);
            float offScrnEndPosY = 2 * -offsetY;

            PigGameBase.fontDrawer.Clear();
            PigGameObj.scrapDrawVec1.set(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f + offScrnEndPosY);
            PigGameObj.scrapDrawVec1.add(drawOfs);

            PigGameObj.scrapDrawVec1.y -= 110;
            PigGameObj.scrapDrawVec1.x -= 280;
            PigGameBase.fontDrawer.SetColor(1, 1, 1, 1);
            PigGameBase.fontDrawer.Clear();
            PigGameBase.fontDrawer.AppendLocal("RANK");
            PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);

            drawOfs.set(0, 0);
        }
    }

    /// <summary>
    /// Nothing is drawn while the menu is inactive.
    /// </summary>
    public override void Draw()
    {
        if (currentState != STATE_INACTIVE)
        {
            InternalDraw();
        }
    }

    /// <summary>
    /// End scale by place: 0 gives 2 + 0.5 * 3 = 3.5, 1 gives 3.0, 2 gives 2.5 and 3 gives 2.0.
    /// </summary>
    private float getScaleEnd(int index)
    {
        return symbolScaleEnd + 0.5f * (pigSymbols.Length - 1 - index);
    }

    /// <summary>
    /// Fades alpha from 0.3 to 1 and scale from 8 to the place's end scale as the state time goes
    /// from 0 to revealSymbolTime. At time 500, first place has alpha 0.65 and scale 5.75.
    /// </summary>
    private void ScalePigSymbol(int index, int actualWinPlace)
    {
        float symbolAlpha = MathHelp.Lerp(0.3f, 1.0f, currentStateTime / revealSymbolTime);
        pigSymbols[index].Alpha(symbolAlpha);

        float symbolScale = MathHelp.Lerp(symbolScaleStart, getScaleEnd(actualWinPlace), currentStateTime / revealSymbolTime);
        pigSymbols[index].Scale(symbolScale);
    }

    /// <summary>
    /// An empty place (-1) moves straight to nextState. Otherwise it plays the place sound once,
    /// animates the symbol, and after revealSymbolTime snaps it to its end scale and moves on.
    /// </summary>
    private void SymbolUpdate(int winIndex, int nextState, int playSoundIndex, int actualWinPlace)
    {

        if (winIndex == -1)
        {
            SetState(nextState);
        }
        else
        {
            if (!soundCheck)
            {
                soundCheck = true;
                PigGameObj.PlaySound(playSoundIndex);
            }
        }

        if (winIndex > -1)
        {
            ScalePigSymbol(winIndex, actualWinPlace);
        }

        if (currentStateTime > revealSymbolTime)
        {
            pigSymbols[winIndex].Scale(getScaleEnd(actualWinPlace));
            SetState(nextState);
        }
    }

    /// <summary>
    /// The effect settings live in the shared static FxInfoPack, so it is cleared and filled right
    /// before LaunchGroupSpread reads it.
    /// </summary>
    private void LaunchSparkles(int launchCount, Vec2 launchPos)
    {
        FxInfoPack.staticPack.Clear();
        FxInfoPack.staticPack.fxType = 1;
        FxInfoPack.staticPack.startPos.set(launchPos);
        FxInfoPack.staticPack.acc.set(0, 0.0002f);
        FxInfoPack.staticPack.playSpeed = 0.6f;
        FxInfoPack.staticPack.speedAdd = 0.03f;
        FxInfoPack.staticPack.speedMin = 0.01f;
        FxInfoPack.staticPack.spawnRangeX = 80;
        FxInfoPack.staticPack.spawnRangeY = 80;
        FxInfoPack.staticPack.velLaunchAngle = 90;
        FxInfoPack.staticPack.launchAngleRange = 0;
        FxInfoPack.staticPack.newIdleAnimIndex = 7;
        FxInfoPack.staticPack.newLoopingAnim = true;
        FxInfoPack.staticPack.randomizeFrame = false;
        FxInfoPack.staticPack.startScale = 2.0f;
        FxInfoPack.staticPack.endScale = 2.0f;
        FxInfoPack.staticPack.lifetime = 1500;
        FxChunksGeneral.LaunchGroupSpread(launchCount);
    }

    private void UpdatePearlSparkles(FrameTime frameTime)
    {
        sparkleTimer.update(frameTime.GetStep());
    }

    /// <summary>
    /// base.Update runs first; the rest waits until LoadContent has built wrapFrame. The state
    /// timer advances even while inactive, but the swirl animates only while the menu is active.
    /// </summary>
    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
        if (wrapFrame != null)
        {
            float step = frameTime.GetStep();
            currentStateTime += step;

            if (currentState != STATE_INACTIVE)
            {
                bigPearlAngle += bigPearlSpin * step;
                if (bigPearlRadius < bigPearlEndRadius)
                {
                    bigPearlRadius += step * bigPearlRadiusSpeed;
                }
                if (bigPearlSpin > bigPearlEndSpin)
                {
                    bigPearlSpin += step * bigPearlSpinSpeed;
                }
                UpdatePearlSparkles(frameTime);
            }

            // Every start state shares the slide-in. Once drawOfs.y reaches 0, the crown is held
            // at -50 until the state time passes 1500, then the 4th place is shown.
            switch (currentState)
            {
                case STATE_START_RETRY:
                case STATE_START:
                case STATE_START_NEXT:
                case STATE_DONE:
                case STATE_RETRY_DONE:
                case STATE_START_NEXT_RETRY:

                    drawOfs.y += step * drawOfsSpeed;
                    if (drawOfs.y > 0)
                    {
                        drawOfs.y = 0;
                        crownDrawOfs.y = -50;
                        if (currentStateTime > 1500)
                        {
                            SetState(STATE_SHOW_4TH);
                        }

                    }
                    break;
                // 4th place gets no fade: it is set dimmed at end scale at once. Its crowd sound
                // was already played by SetState.
                case STATE_SHOW_4TH:
                    {
                        if (playerWinIndex4th > -1)
                        {
                            pigSymbols[playerWinIndex4th].Alpha(deadAlpha);
                            pigSymbols[playerWinIndex4th].Scale(symbolScaleEnd);
                        }

                        SetState(STATE_SHOW_3RD);
                    }
                    break;
                case STATE_SHOW_3RD:
                    {
                        // The arguments are the placement index, the next state, the sound to play
                        // and the place used for the end scale.
                        SymbolUpdate(playerWinIndex3rd, STATE_SHOW_2ND, 69, 2);
                    }
                    break;
                case STATE_SHOW_2ND:
                    {
                        SymbolUpdate(playerWinIndex2nd, STATE_SHOW_1ST, 68, 1);
                    }
                    break;
                case STATE_SHOW_1ST:
                    {
                        SymbolUpdate(playerWinIndex1st, STATE_SHOW, 67, 0);
                    }
                    break;
                // With a clam reward it waits for the crown to settle at 0 before
                // STATE_SHOW_IDLE_CLAM; without one it moves to STATE_SHOW_IDLE in this same
                // update.
                case STATE_SHOW:
                    {
                        if (clamDoesReward)
                        {
                            clamHead.Update(frameTime);
                        }

                        crownDrawOfs.y += step * crownOfsSpeed;
                        if (crownDrawOfs.y > 0)
                        {
                            crownDrawOfs.y = 0;
                            if (clamDoesReward)
                            {
                                SetState(STATE_SHOW_IDLE_CLAM);
                            }

                        }
                        if (!clamDoesReward)
                        {
                            SetState(STATE_SHOW_IDLE);
                        }
                    }
                    break;
                case STATE_SHOW_IDLE_CLAM:
                    {
                        clamHead.Update(frameTime);
                        base.Update(frameTime);
                        // When the clam's pearl is zapped, the winner gets pearls for the current
                        // level node and a win count, then idle begins.
                        if (clamHead.PearlZapped())
                        {
                            if (playerWinIndex1st != -1)
                            {
                                if (MidGame.currentTouchLevelNode != null)
                                {
                                    MidGame.GetPlayerProgressMP().AddToPearls(playerWinIndex1st, MidGame.currentTouchLevelNode.lastLevelNodeIndex);
                                }
                                MidGame.staticMidGame.playerList[playerWinIndex1st].WinCountIncrement();
                            }
                           
                            SetState(STATE_SHOW_IDLE);
                        }
                    }
                    break;
                case STATE_SHOW_IDLE:
                    {
                        if (clamDoesReward)
                        {
                            clamHead.Update(frameTime);
                        }
                        base.Update(frameTime);
                    }
                    break;
                // The level ends only once ButtonOPressed reports false, that is after the button
                // is released; then the menu is cleared and LevelBeat is called.
                case STATE_RESUME_WAIT:
                    {
                        if (clamDoesReward)
                        {
                            clamHead.Update(frameTime);
                        }
                        base.Update(frameTime);
                        if (!MidGame.staticMidGame.ButtonOPressed())
                        {
                            MidGame.staticMidGame.setCurrentMenu(null);
                            MidGame.staticMidGame.LevelBeat();
                        }
                    }
                    break;
                case STATE_RESUME_WAIT_RETRY:
                    {
                        if (clamDoesReward)
                        {
                            clamHead.Update(frameTime);
                        }
                        base.Update(frameTime);
                        // The retry purchase submenu opens only after the O button is released.
                        if (!MidGame.staticMidGame.ButtonOPressed())
                        {
                            setSubMenu(menuRetryBuy);
                        }
                    }
                    break;
            }

            // The frame, pig and crown animations advance every frame in every state.
            wrapFrame.Update(frameTime);
            happyPig.Update(frameTime);
            happyCrown.Update(frameTime);
        }
    }

    /// <summary>
    /// The actioner is cast to GenericButtonActioner, the type given to both buttons in
    /// LoadContent. Buttons act only in STATE_SHOW_IDLE: Done waits for release and ends the level
    /// in multiplayer only, and Next starts the next level from the node.
    /// </summary>
    public override void callFunction(ButtonActioner actioner)
    {
        int buttonIndex = (int)((GenericButtonActioner)actioner).functionIndex;
        if (currentState == STATE_SHOW_IDLE)
        {
            switch (buttonIndex)
            {
                case DONE_BUTTON:
                    if (MidGame.CurrentLevel().MultiplayerActive())
                    {
                        SetState(STATE_RESUME_WAIT);
                    }
                    break;
                case NEXT_BUTTON:
                    MidGame.staticMidGame.StartNextLevelFromNode();
                    break;
            }
        }
    }

}
