/*
 * Runs the title screen: a logo over a back sprite that fades, a bobbing start prompt and version
 * text. While currentState is below 251, a press on the mouse, the keyboard or an accepted
 * joystick calls DoStartGame. DoStartGame loads three save previews, options, playlists, stats and
 * achievements, then shuts this menu down into MenuFront. UpdateShutdown holds that shutdown until
 * all three previews and the options have loaded. The front menu is created in PreLoadContent and
 * loaded in LoadContent, so PreLoadContent must run first.
 */
using System.Collections;
using I2.Loc;
using Rewired;
using UnityEngine;

public sealed class MenuStartGame : PigMenu
{
    /// <summary>
    /// Back sprite starts opaque white. The running game is neither drawn nor updated behind this
    /// menu, and transitions stay off until DoStartGame turns them on.
    /// </summary>
    public MenuStartGame()
    {
        this.backSpriteRed = 1f;
        this.backSpriteGreen = 1f;
        this.backSpriteBlue = 1f;
        this.backSpriteAlpha = 1f;
        this.drawRunningGame = false;
        this.updateGame = false;
        this.doesTransition = false;
        this.centerBoxAutoPos = false;
    }

    public override IEnumerator PreLoadContent()
    {
        // Yields the base preload and then the front menu's preload, so both finish before this
        // coroutine ends.
        yield return base.PreLoadContent();
        this.frontMenu = new MenuFront();
        yield return this.frontMenu.PreLoadContent();
        yield break;
    }

    public override void LoadContent()
    {
        base.LoadContent();
        // The logo is loaded only once across repeated LoadContent calls. The start button below
        // is created and added to buttonList on every call.
        if (this.logoSprite == null)
        {
            this.logoTexture = GLTexture.GetSpriteCollection("data/pigeatball_logo_screen.png");
            this.logoSprite = new SpriteObj(this.logoTexture);
            this.logoSprite.scale.set(1f);
        }
        // frontMenu is created in PreLoadContent, so calling this before PreLoadContent would
        // dereference null.
        this.frontMenu.setParentMenu(this);
        this.frontMenu.LoadContent();
        this.newGameButton = new PigGameButton(this, "MENU_START_BUTTON", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(0, 0), 0);
        this.newGameButton.getFontDrawer().scale.set(3f);
        this.newGameButton.outlinedShadowName = true;
        this.newGameButton.fullScreen = true;
        // Starting position only. MenuUpdate overwrites it every frame with the bobbing position.
        this.newGameButton.DrawOffset().set((float)CalnoLioBase.GameWidth * 0.8f, (float)CalnoLioBase.GameHeight * 0.85f);
        this.newGameButton.getFontDrawer().SetColor(255f, 255f, 255f);
        this.buttonList.Add(this.newGameButton);
        this.SetFirstButton(this.newGameButton);
    }

    public void StartMenuLevel()
    {
        MidGame.mapActive = MidGame.MAP_STATUS.OFF;
        // Loads the smaller menu level when the ouyaRunning flag is set.
        if (EnvironmentAdapter.ouyaRunning)
        {
            MidGame.staticMidGame.StartMenuLevel("menulevel_small");
        }
        else
        {
            MidGame.staticMidGame.StartMenuLevel("menulevel");
        }
    }

    public override void resetMenu()
    {
        base.resetMenu();
        // Restarting fadeTime at 1000 makes the back sprite alpha fall from 1 toward 0 after each
        // reset. The logo is made opaque again after a shutdown fade.
        this.fadeTime = MenuStartGame.fadeTimeMax;
        this.logoSprite.Alpha(1f);
    }

    public override bool controllerButtonDown(Joystick controller, int button, int controllerIndex)
    {
        // Returns true for every controller button without acting on it. Starting the game is
        // detected by polling in MenuUpdate instead.
        return true;
    }

    public override void MenuUpdate(FrameTime frameTime)
    {
        if (this.loadOtherSounds)
        {
            this.loadOtherSounds = false;
            MidGame.staticMidGame.LoadOtherSoundsThread();
        }
        // Input is polled only while currentState is below 251.
        if (this.currentState < 251)
        {
            for (int i = 0; i < ReInput.controllers.joystickCount; i++)
            {
                // The platform's StartGame gets the joystick index. The first joystick that passes
                // both tests starts the game, and the return skips the rest of this frame's
                // update.
                if (ReInput.controllers.Joysticks[i].GetAnyButtonDown() && PigEatBallGame.Platform.StartGame(i))
                {
                    this.DoStartGame();
                    return;
                }
            }
            // Null checks allow for a missing mouse or keyboard device.
            if ((ReInput.controllers.Mouse != null && ReInput.controllers.Mouse.GetAnyButtonDown()) || (ReInput.controllers.Keyboard != null && ReInput.controllers.Keyboard.GetAnyButtonDown()))
            {
                this.DoStartGame();
                return;
            }
        }
        base.MenuUpdate(frameTime);
        float step = frameTime.GetStep();
        this.moveTime += step;
        // Bobs the prompt up to 20 pixels around 81% of screen height, with a period of about 2094
        // time units (2π / 0.003).
        this.newGameButton.DrawOffset().set((float)CalnoLioBase.GameWidth * 0.8f, (float)CalnoLioBase.GameHeight * 0.81f + 20f * UnityEngine.Mathf.Sin(this.moveTime * 0.003f));
        this.shakeTimer.update(step);
        // Every 150-unit tick the shake alternates between a random offset sized by shakeSize and
        // zero.
        if (this.shakeTimer.isReady())
        {
            this.shakeTimer.reset();
            if (this.onShake)
            {
                MathHelp.RandVector2(this.shakeVec, CalnoLioBase.Rand, this.shakeSize);
            }
            else
            {
                this.shakeVec.set(0f);
            }
            this.onShake = !this.onShake;
        }
        // With no sub-menu open, the yellow back area is pinned full screen with position, size
        // and alpha equal to their targets, so nothing animates.
        if (this.currentSubMenu == null)
        {
            MidGame.backAreaYellow.DrawOffset((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f);
            MidGame.backAreaYellow.setSize((float)CalnoLioBase.GameWidth, (float)CalnoLioBase.GameHeight);
            MidGame.backAreaYellow.SetTargetPos((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f);
            MidGame.backAreaYellow.SetTargetSize((float)CalnoLioBase.GameWidth, (float)CalnoLioBase.GameHeight);
            MidGame.backAreaYellow.SetAlpha(1f);
            MidGame.backAreaYellow.SetTargetAlpha(1f);
        }
        if (this.currentState == STATE_SHUTDOWN)
        {
            // Fades the logo linearly over shutdownTime. Halfway through, alpha is 0.5.
            this.logoSprite.Alpha(1f - this.currentStateTime / this.shutdownTime);
        }
        this.fadeTime -= step;
        // Back sprite alpha is fadeTime divided by 1000. For example, 250 units after a reset it
        // is 0.75.
        this.backSpriteAlpha = this.fadeTime / MenuStartGame.fadeTimeMax;
    }

    public override void MenuDrawBackground()
    {
        // Centres the logo: screen centre (integer-divided), minus half the logo size.
        this.logoSprite.pos.set((float)(CalnoLioBase.GameWidth / 2), (float)(CalnoLioBase.GameHeight / 2));
        this.logoSprite.pos.add(-this.logoSprite.getWidth() / 2f, -this.logoSprite.getHeight() / 2f);
        this.logoSprite.Draw();
    }

    private void DoStartGame()
    {
        // The counter is reset before the three preview loads. UpdateShutdown waits for it to
        // reach 3.
        MidGame.staticMidGame.previewsLoaded = 0;
        for (int i = 0; i < 3; i++)
        {
            MidGame.staticMidGame.LoadGameDataPreview(i);
        }
        MidGame.staticMidGame.LoadOptionsData();
        MidGame.staticMidGame.LoadPlaylistData();
        PigEatBallGame.Stats.Init();
        PigEatBallGame.Achievements.Init();
        // Transitions are turned on only here, so leaving toward the front menu uses one.
        this.doesTransition = true;
        this.setSubMenuDoShutdown(this.frontMenu);
    }

    public override void callFunction(ButtonActioner actioner)
    {
    }

    public override void UpdateShutdown(FrameTime frameTime)
    {
        // Returning early skips the base shutdown step, so the shutdown stays paused frame by
        // frame until the loads finish.
        if (MidGame.staticMidGame.previewsLoaded < 3 || !MidGame.staticMidGame.optionsDataLoaded)
        {
            return;
        }
        base.UpdateShutdown(frameTime);
    }

    public override void MenuDraw()
    {
        base.MenuDraw();
        PigGameObj.scrapDrawVec1.set((float)CalnoLioBase.GameWidth * 0.16f, 130f);
        FontDrawer fontDrawer = MidGame.staticMidGame.getFont(3);
        fontDrawer.Scale(0.6f);
        fontDrawer.SetColor(0.7f, 0f, 0f, 1f);
        // Rows 0 and 1 stay empty as spacing. The rows are rebuilt on every draw and centred at
        // 16% of width, at y = 130, 170, 210, 250 and 290.
        MenuStartGame.prereleaseStrs[0] = string.Empty;
        MenuStartGame.prereleaseStrs[1] = string.Empty;
        MenuStartGame.prereleaseStrs[2] = MidGame.staticMidGame.dateStr;
        MenuStartGame.prereleaseStrs[3] = ScriptLocalization.Get("VERSION_TEXT") + ": " + PigEatBallGame.VersionInfo.fullVersion;
        MenuStartGame.prereleaseStrs[4] = ScriptLocalization.Get("SAVE_VERSION_TEXT") + ": " + MidGame.staticMidGame.saveVersion.ToString();
        for (int i = 0; i < MenuStartGame.prereleaseStrs.Length; i++)
        {
            fontDrawer.Clear();
            fontDrawer.Append(MenuStartGame.prereleaseStrs[i]);
            fontDrawer.drawString(PigGameObj.scrapDrawVec1.x - fontDrawer.getWidth() * 0.5f, PigGameObj.scrapDrawVec1.y - fontDrawer.getHeight() * 0.5f);
            PigGameObj.scrapDrawVec1.y += 40f;
        }
        // When showController1 is set, draws the localized controllerStr centred at 84% across and
        // 75% down.
        if (this.showController1)
        {
            PigGameObj.scrapDrawVec1.set((float)CalnoLioBase.GameWidth * 0.84f, (float)CalnoLioBase.GameHeight * 0.75f);
            fontDrawer.Scale(0.9f);
            fontDrawer.SetColor(0.2f, 0.1f, 0.1f, 1f);
            fontDrawer.Clear();
            fontDrawer.AppendLocal(this.controllerStr);
            fontDrawer.drawString(PigGameObj.scrapDrawVec1.x - fontDrawer.getWidth() * 0.5f, PigGameObj.scrapDrawVec1.y - fontDrawer.getHeight() * 0.5f);
        }
        PigGameBase.fontDrawer.Scale(1f);
        // The banner is offset by shakeVec, so it jitters in step with the shake timer.
        if (EnvironmentAdapter.rmpshkrSpecial)
        {
            PigGameObj.scrapDrawVec1.set((float)CalnoLioBase.GameWidth * 0.8f, 200f);
            PigGameBase.fontDrawer.Scale(1f);
            PigGameBase.fontDrawer.SetColor(1f, 0f, 0f, 1f);
            PigGameBase.fontDrawer.Clear();
            PigGameBase.fontDrawer.Append("RMP SHKR EDITION");
            PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x - PigGameBase.fontDrawer.getWidth() * 0.5f + this.shakeVec.x, PigGameObj.scrapDrawVec1.y - PigGameBase.fontDrawer.getHeight() * 0.5f + this.shakeVec.y);
            PigGameBase.fontDrawer.angle = 0f;
        }
        // Drawn last, over the text, with the fading alpha. The screen starts covered in white,
        // and the cover fades away.
        this.backSprite.SetColor(this.backSpriteRed, this.backSpriteGreen, this.backSpriteBlue, this.backSpriteAlpha);
        this.backSprite.Draw();
    }

    private SpriteObj logoSprite;

    private solnoroSpriteCollectionData logoTexture;

    private PigGameButton newGameButton;

    public MenuFront frontMenu;

    private float moveTime;

    private bool onShake;

    private bool showController1;

    /// <summary>
    /// Interval in frame-step units between shake toggles.
    /// </summary>
    private DelayTimer shakeTimer = new DelayTimer(150f);

    private float shakeSize = 10f;

    private Vec2 shakeVec = new Vec2(0f);

    private bool loadOtherSounds = true;

    private static float fadeTimeMax = 1000f;

    private float fadeTime = MenuStartGame.fadeTimeMax;

    private string controllerStr = "MENU_START_CONTROLLER_NEEDED";

    /// <summary>
    /// Only the array's length of five matters here. MenuDraw overwrites every entry before drawing
    /// it.
    /// </summary>
    private static string[] prereleaseStrs = new string[]
    {
        string.Empty,
        string.Empty,
        "DATE_TEXT",
        "VERSION_TEXT",
        "SAVE_VERSION_TEXT"
    };
}
