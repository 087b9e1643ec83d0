/// <summary>
/// Full-screen announcement drawn over the running game when a disguise is obtained. SetDisguise
/// stores the disguise index and enters STATE_LOADING; in that state Update slides the text column
/// down from 600 units above its rest position and fades the background and the red block grid in
/// over loadTime, then switches to STATE_ON. MenuDraw lays out a title, a spinning and pulsing
/// shine behind the disguise icon and its shadow, the disguise name, and its pros and cons lines,
/// each centred horizontally. The single Next button closes the menu once the current state has run
/// for more than 1000 time units. StaticLoad must load the shared sprite sheet before LoadContent
/// builds the animations from it.
/// </summary>
public sealed class MenuGetNewDisguise : PigMenu
{
    #region Static members

    public static UnityEngine.Color proColor = new UnityEngine.Color(PigGameButton.solnoroGreen_Red, PigGameButton.solnoroGreen_Green, PigGameButton.solnoroGreen_Blue, 1);
    public static UnityEngine.Color conColor = new UnityEngine.Color(PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 1);
    /// <summary>
    /// Used as the draw origin for both the shine and the disguise icon.
    /// </summary>
    static Vec2 shineOrigin = new Vec2(0.5f, 0.5f);
    /// <summary>
    /// On each Update, shineAngle grows by the frame step times this value.
    /// </summary>
    static float spinSpeed = 0.1f;
    /// <summary>
    /// Amplitude of the scale pulse in Update, as a fraction of each base scale.
    /// </summary>
    static float pulseScale = 0.1f;

    public static string proStr = "MENU_OPTIONS_DISGUISE_1_PRO";
    public static string conStr = "MENU_OPTIONS_DISGUISE_2_CON";
    public static string newStr = "MENU_OPTIONS_DISGUISE_3_NEW";
    #endregion

    Vec2 fontVec1 = new Vec2(0);
    Vec2 fontScrapVec1 = new Vec2(0);
    Vec2 fontScrapVec2 = new Vec2(0);
    /// <summary>
    /// These are starting values only; Update overwrites both scales on every frame.
    /// </summary>
    Vec2 shineScale = new Vec2(2);
    Vec2 disguiseScale = new Vec2(3);
    float shineAngle = 0;
    PigGameButton nextButton;
    PigDisguiseIcons disguiseArt;
    protected FontDrawer fontDrawer2;
    public const int NEXT_BUTTON = 0;
    /// <summary>
    /// This is -1 until SetDisguise is called. MenuDraw uses it to index both the disguise art and
    /// the disguise info, so it must hold a valid index before the first draw.
    /// </summary>
    public int disguiseStored = -1;
    public float playSpeed = 1f;
    /// <summary>
    /// One twelfth of 1000, about 83.3 time units per animation frame.
    /// </summary>
    protected float animTimePerFrame = 1f / 12f * 1000f;
    protected SpriteAnim[] anims;
    static SpriteSheet spriteSheet = null;

    static SpriteAnimShared[] spriteAnimShared = null;

    SpriteAnim shineAnim;
    SpriteAnim redAnim;

    public static int ANIMS_RED_BLOCKS = 0;
    public static int ANIMS_SHINE = 1;
    public static int ANIMS_MAX = 2;

    /// <summary>
    /// Vertical offset added to the text column: -600 places it 600 units above its rest position,
    /// and 0 is rest.
    /// </summary>
    float yLoadOffset = -600;
    public const int STATE_ON = 11;
    public const int STATE_LOADING = 12;
    float fadeAlpha = 0f;

    /// <summary>
    /// 3.0 * 2500 = 7500 time units for the loading slide and fade.
    /// </summary>
    float loadTime = 3.0f * 2500;

    public MenuGetNewDisguise()
    {
        anims = new SpriteAnim[ANIMS_MAX];
        // Both arrays hold ANIMS_MAX (2) entries; each SpriteAnim built in LoadContent is given
        // its entry from spriteAnimShared.
        spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];

        drawRunningGame = true;
        drawBackgroundSprite = false;
        updateGame = true;
        fontDrawer2 = new FontDrawer(MidGame.talkFont);
    }

    public override void SetState(int newState)
    {
        // The base SetState runs first, so currentState already holds the new state when the
        // switch reads it.
        base.SetState(newState);
        switch (currentState)
        {
            // STATE_ON jumps to the final layout, with the text at rest and fully opaque.
            case STATE_ON:
                {
                    yLoadOffset = 0;
                    fadeAlpha = 1;
                    break;
                }
            // A state value of 0 (the same value as NEXT_BUTTON) calls Deleted(true).
            case NEXT_BUTTON:
                {
                    Deleted(true);
                    break;
                }
            
            case STATE_LOADING:
                {
                    // STATE_LOADING resets to the start of the slide-in: 600 units up and fully
                    // transparent.
                    yLoadOffset = -600;
                    fadeAlpha = 0;
                    break;
                }
        }
    }


    public static void StaticLoad()
    {
        // Load this shared spritesheet
        if (spriteSheet == null)
        {
            spriteSheet = new SpriteSheet("data/menuart.png");
        }
    }

    public void SetDisguise(int disguiseHit)
    {
        // The menu is reset, then the index is stored, then the slide-in restarts, so each new
        // disguise animates in from the top.
        resetMenu();
        disguiseStored = disguiseHit;
        SetState(STATE_LOADING);
    }

    public override void LoadContent()
    {
        base.LoadContent();
        disguiseArt = new PigDisguiseIcons();
        disguiseArt.LoadContent();
        nextButton = new PigGameButton(this, MenuOptions.nextStr, new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(NEXT_BUTTON), 0);
        nextButton.DrawOffset(CalnoLioBase.GameWidth * 0.8f, CalnoLioBase.GameHeight * 0.8f);
        addButton(nextButton);
        SetBackButton(nextButton);
        SetFirstButton(nextButton);
        int index = ANIMS_SHINE;
        int frameW = 96;
        int frameH = 96;
        // The shine is cut from the shared sheet as 96 by 96 frames starting at pixel (0, 1280).
        anims[index] = new SpriteAnim(spriteAnimShared[index], index, true, spriteSheet, frameW, frameH, 0, new Point(0, 1280), 1, animTimePerFrame);
        shineAnim = anims[index];
        shineAnim.PlayAnim(playSpeed);
        index = ANIMS_SHINE;
        frameW = 480;
        frameH = 128;
        // The red blocks use 480 by 128 frames starting at pixel (0, 1376).
        anims[index] = new SpriteAnim(spriteAnimShared[index], index, true, spriteSheet, frameW, frameH, 0, new Point(0, 1376), 1, animTimePerFrame);
        redAnim = anims[index];
        redAnim.PlayAnim(playSpeed);
        SetAllButtonsActive();
        // Loading ends in the loading state, so the first showing slides in.
        SetState(STATE_LOADING);
    }



    public override void MenuDraw()
    {
        // The anchor is rebuilt every frame from the screen size plus yLoadOffset, because later
        // steps move fontVec1 down the column. For example, with an offset of -600 the title sits
        // 600 units above the point 30% down the screen.
        fontVec1.set(CalnoLioBase.GameWidth * 0.5, CalnoLioBase.GameHeight * 0.3 + yLoadOffset);
        // The level background is drawn at fadeAlpha, then its alpha is set back to 1 so other
        // draws of it are not left faded.
        MidGame.CurrentLevel().currentBack.Alpha(fadeAlpha);
        MidGame.CurrentLevel().currentBack.Draw();
        MidGame.CurrentLevel().currentBack.Alpha(1);
        // Nine red block tiles form a 3 by 3 grid around the screen centre, 480 apart horizontally
        // and 128 apart vertically, all drawn at fadeAlpha.
        redAnim.Draw(new Vec2(CalnoLioBase.GameWidth * 0.5f - 480, CalnoLioBase.GameHeight * 0.5f - 128), 0, new Vec2(0.5f), new Vec2(2f), 1f, 1f, 1f, fadeAlpha);
        redAnim.Draw(new Vec2(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f - 128), 0, new Vec2(0.5f), new Vec2(2f), 1f, 1f, 1f, fadeAlpha);
        redAnim.Draw(new Vec2(CalnoLioBase.GameWidth * 0.5f + 480, CalnoLioBase.GameHeight * 0.5f - 128), 0, new Vec2(0.5f), new Vec2(2f), 1f, 1f, 1f, fadeAlpha);
        redAnim.Draw(new Vec2(CalnoLioBase.GameWidth * 0.5f - 480, CalnoLioBase.GameHeight * 0.5f), 0, new Vec2(0.5f), new Vec2(2f), 1f, 1f, 1f, fadeAlpha);
        redAnim.Draw(new Vec2(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f), 0, new Vec2(0.5f), new Vec2(2f), 1f, 1f, 1f, fadeAlpha);
        redAnim.Draw(new Vec2(CalnoLioBase.GameWidth * 0.5f + 480, CalnoLioBase.GameHeight * 0.5f), 0, new Vec2(0.5f), new Vec2(2f), 1f, 1f, 1f, fadeAlpha);
        redAnim.Draw(new Vec2(CalnoLioBase.GameWidth * 0.5f - 480, CalnoLioBase.GameHeight * 0.5f + 128), 0, new Vec2(0.5f), new Vec2(2f), 1f, 1f, 1f, fadeAlpha);
        redAnim.Draw(new Vec2(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f + 128), 0, new Vec2(0.5f), new Vec2(2f), 1f, 1f, 1f, fadeAlpha);
        redAnim.Draw(new Vec2(CalnoLioBase.GameWidth * 0.5f + 480, CalnoLioBase.GameHeight * 0.5f + 128), 0, new Vec2(0.5f), new Vec2(2f), 1f, 1f, 1f, fadeAlpha);
        PigGameBase.fontDrawer.scale.set(1f);
        PigGameBase.fontDrawer.color = new UnityEngine.Color(255, 255, 255, 255);
        PigGameBase.fontDrawer.Clear();
        PigGameBase.fontDrawer.AppendLocal(newStr);
        fontScrapVec1.set(fontVec1);
        // Subtracting half the measured width centres the string on fontVec1.x.
        fontScrapVec1.x -= PigGameBase.fontDrawer.getWidth() * 0.5f;
        PigGameBase.fontDrawer.drawString(fontScrapVec1.x, fontVec1.y, 1f, 1f, 0.7f, 
            PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue,
            PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue,
            PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue,
            4f, 0f);
        fontVec1.y += 150f;
        // The shine is drawn first, at half alpha and rotated by shineAngle, so it sits behind the
        // icon.
        shineAnim.Draw(fontVec1, shineAngle, shineOrigin, shineScale, 1, 1, 1, 0.5f, 1);
        fontVec1.add(PigGameObj.shadowOfsHigh);
        // Shadow pass: the icon is shifted by shadowOfsHigh and drawn with colour 0, 0, 0 at
        // shadowAlpha. The offset is then undone so the real icon lands on the unshifted spot.
        disguiseArt.anims[disguiseStored].Draw(fontVec1, 0, shineOrigin, disguiseScale, 0f, 0f, 0f, PigGameObj.shadowAlpha);
        fontVec1.subtract(PigGameObj.shadowOfsHigh);
        disguiseArt.anims[disguiseStored].Draw(fontVec1, 0, shineOrigin,disguiseScale,1, 1, 1);
        fontVec1.y += 110;
        PigGameBase.fontDrawer.Clear();
        PigGameBase.fontDrawer.AppendLocal(PigDisguise.DisguiseInfo[disguiseStored].getName());
        fontScrapVec1.set(fontVec1);
        fontScrapVec1.x -= PigGameBase.fontDrawer.getWidth() * 0.5f;
        PigGameBase.fontDrawer.drawString(fontScrapVec1.x, fontVec1.y, 1f, 1f, 0.7f,
            PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue,
            PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue,
            PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue,
            4f, 0f);
        // Each text line below the name is spaced 60 units further down.
        fontVec1.y += 60;
        fontDrawer2.scale.set(1f);
        fontDrawer2.color = new UnityEngine.Color(255, 255, 255, 255);
        fontDrawer2.Clear();
        fontDrawer2.AppendLocal(proStr);
        // The pros line is the prefix key followed by the disguise's pros, drawn in white.
        fontDrawer2.AppendLocal(PigDisguise.DisguiseInfo[disguiseStored].getPros());
        fontScrapVec1.set(fontVec1);
        fontScrapVec1.x -= fontDrawer2.getWidth() * 0.5f;
        fontDrawer2.drawString(fontScrapVec1.x, fontVec1.y);
        fontVec1.y += 60;
        // Pros and Cons
        fontDrawer2.scale.set(1f);
        // The cons line is drawn in conColor instead of white.
        fontDrawer2.color = conColor;
        fontDrawer2.Clear();
        fontDrawer2.AppendLocal(conStr);
        fontDrawer2.AppendLocal(PigDisguise.DisguiseInfo[disguiseStored].getCons());
        fontScrapVec1.set(fontVec1);
        fontScrapVec1.x -= fontDrawer2.getWidth() * 0.5f;
        fontDrawer2.drawString(fontScrapVec1.x, fontVec1.y);
        base.MenuDraw();
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
        float dt = frameTime.GetStep();
        shineAngle += dt * spinSpeed;
        // Both scales pulse with sin(currentStateTime * 0.01). The shine scale is 3 * (1 - 0.1 *
        // sin), ranging from 2.7 to 3.3, and the icon scale is 4 * (1 - 0.1 * sin), ranging from
        // 3.6 to 4.4.
        shineScale.set(3 * (1 - pulseScale * UnityEngine.Mathf.Sin(currentStateTime * 0.01f)));
        disguiseScale.set(4 * (1 - pulseScale * UnityEngine.Mathf.Sin(currentStateTime * 0.01f)));
        switch(currentState)
        {
            case STATE_LOADING:
                {
                    // Once 7500 time units have passed, STATE_ON sets the layout to its final
                    // values.
                    if (currentStateTime >= loadTime)
                    {
                        SetState(STATE_ON);
                    }
                    else
                    {
                        // Lerp starts from the current value rather than from -600 or 0, and the
                        // fraction currentStateTime / loadTime rises toward 1. So each frame
                        // closes more of the remaining gap; at 3750 time units the fraction is
                        // 0.5.
                        yLoadOffset = MathHelp.Lerp(yLoadOffset, 0, currentStateTime / loadTime);
                        fadeAlpha = MathHelp.Lerp(fadeAlpha, 1, currentStateTime / loadTime);
                    }
                    break;
                }
        }
        
    }

    public override void callFunction(ButtonActioner actioner)
    {
        switch (((GenericButtonActioner)actioner).functionIndex)
        {
            case NEXT_BUTTON:
                {
                    // Presses within the first 1000 time units of the current state are ignored,
                    // so an early press cannot dismiss the screen. Setting the current menu to
                    // null closes it.
                    if (currentStateTime > 1f * 1000)
                    {
                        MidGame.staticMidGame.setCurrentMenu(null);
                    }
                    break;
                }
        }
    }
}
