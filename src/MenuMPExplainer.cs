/*
 * Shows a multiplayer explainer page: a swaying picture, a "Note:" label, a Next button leading to
 * the worlds menu and a Back button to the parent. mpMenuNew is created in PreLoadContent, so that
 * must run before LoadContent builds the Next button around it. Stick input and button functions
 * move pageIndex through pageGraphics; MenuDraw reads it every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Rewired;
using UnityEngine;

public sealed class MenuMPExplainer : PigMenu
{
    private PigGameButton nextButton;
    private PigGameButton videoButton;
    private PigGameButton backButton;

    private MenuMPLevelSelect mpMenu;
    private MenuMPWorlds mpMenuNew;

    private static Uri URIToOpen = new Uri("http://youtu.be/f3CyD-EosNI");
    private bool videoButtonPressed;
    /// <summary>
    /// Index into pageGraphics used by MenuDraw. Every handler that changes it keeps it inside the
    /// array.
    /// </summary>
    private int pageIndex;

    /// <summary>
    /// Holds one page, so every wrap or clamp returns the index to 0.
    /// </summary>
    private SpriteObj[] pageGraphics = new SpriteObj[1];

    private const int NEXT_BUTTON = 1;
    private const int WATCH_VIDEO_BUTTON = 2;
    private const int BACK_BUTTON = 10;

    public MenuMPExplainer()
    {
        backSpriteAlpha = 0.8f;
    }

    /// <summary>
    /// Creates, preloads and loads the worlds menu with this menu as its parent.
    /// </summary>
    public override IEnumerator PreLoadContent()
    {
        yield return base.PreLoadContent();

        mpMenuNew = new MenuMPWorlds();
        yield return mpMenuNew.PreLoadContent();

        mpMenuNew.setParentMenu(this);
        mpMenuNew.LoadContent();
    }

    public override void LoadContent()
    {
        base.LoadContent();

        buttonManager = new ButtonPositionManager(this);
        buttonManager.setSpacing(0f, buttonSpacing);
        // The button column sits 200 units below the screen centre. Integer division halves first,
        // so a 1080 height gives 740.
        buttonManager.DrawOffset().set((float)(CalnoLioBase.GameWidth / 2), (float)(CalnoLioBase.GameHeight / 2 + 200));

        mpMenu = new MenuMPLevelSelect();
        mpMenu.setParentMenu(this);
        mpMenu.LoadContent();

        setButtonManager(buttonManager);
        nextButton = new PigGameButton(this, "button_next", new FontDrawer(PigGameBase.spriteFont), new GoToMenuActioner(mpMenuNew));
        videoButton = new PigGameButton(this, "Watch Video (web link)", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(WATCH_VIDEO_BUTTON, 0));
        backButton = new PigGameButton(this, "Button_Back", new FontDrawer(PigGameBase.spriteFont), new GoToMenuActioner(parentMenu));
        int pageIndex = 0;
        // Fills page 0 with the explainer art.
        this.pageGraphics[pageIndex] = new SpriteObj("data/menuart.png", "partyExplainer");
        pageIndex++;
        ConnectButtons();
    }

    /// <summary>
    /// Registers Next and Back in that order, links them vertically and sets Back as the back
    /// target.
    /// </summary>
    public void ConnectButtons()
    {
        addButton(nextButton);
        addButton(backButton);
        LinkAllButtonsVertically();
        SetBackButton(backButton);
        SetFirstButton(backButton);
        SetFirstButton(nextButton);
    }

    public override void resetMenu()
    {
        base.resetMenu();
        videoButtonPressed = false;
        // Rematches the button width to the game width on each reset. The video flag is cleared
        // here as well.
        buttonManager.setWidth(BaseObj.GetCastGame<MidGame>().getWidth());
    }

    public override void MenuUpdate(FrameTime frameTime)
    {
        base.MenuUpdate(frameTime);
        // Stops level music while the video button is current and has been pressed since the last
        // reset.
        if (currentButton == videoButton && videoButtonPressed)
        {
            MusicManager.StopLevelMusicInstantly();
        }
    }

    public override void MenuDraw()
    {
        base.MenuDraw();
        FontDrawer fontDrawerMidGame = MidGame.staticMidGame.getFont(3);
        PigGameBase.fontDrawer.Scale(1f);
        PigGameBase.fontDrawer.Clear();

        PigGameBase.fontDrawer.AppendLocal("Note:");
        PigGameObj.scrapDrawVec1.set(0.3f * CalnoLioBase.GameWidth, 0.2f * CalnoLioBase.GameHeight);
        // Centres the label on the point at 30% of width and 20% of height by subtracting half its
        // measured size.
        PigGameObj.scrapDrawVec1.subtract(0.5f * PigGameBase.fontDrawer.getWidth(), 0.5f * PigGameBase.fontDrawer.getHeight());
        PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 2f, 8f);

        // Sways up to 8 units to each side; one full cycle takes about 6283 units of
        // currentStateTime.
        float sinValue = 8f * Mathf.Sin(currentStateTime * 0.001f);
        SpriteObj spriteObj = this.pageGraphics[this.pageIndex];
        spriteObj.Scale(2.5f);
        // Centres the picture horizontally, plus the sway, at 30% of screen height.
        PigGameObj.scrapDrawVec1.set(0.5f * CalnoLioBase.GameWidth - spriteObj.getWidth() * 0.5f + sinValue, 0.3f * CalnoLioBase.GameHeight - spriteObj.getHeight() * 0.5f);
        spriteObj.pos.set(PigGameObj.scrapDrawVec1);
        spriteObj.Draw();
    }

    public override bool LeftStickRight()
    {
        bool handled = base.LeftStickRight();

        this.pageIndex++;

        if (this.pageIndex >= this.pageGraphics.Length)
        {
            this.pageIndex = 0;
        }

        return handled;
    }

    public override bool LeftStickLeft()
    {
        bool handled = base.LeftStickLeft();

        this.pageIndex--;

        if (this.pageIndex < 0)
        {
            this.pageIndex = this.pageGraphics.Length - 1;
        }

        return handled;
    }

    /// <summary>
    /// NEXT wraps forward like the right stick. BACK steps back but stops at 0 instead of wrapping.
    /// WATCH_VIDEO only raises the flag read by MenuUpdate.
    /// </summary>
    public override void callFunction(ButtonActioner actioner)
    {
        switch (((GenericButtonActioner)actioner).functionIndex)
        {
            case NEXT_BUTTON:
                this.pageIndex++;
                if (this.pageIndex >= this.pageGraphics.Length)
                {
                    this.pageIndex = 0;
                }
                break;
            case WATCH_VIDEO_BUTTON:
                try
                {
                    this.videoButtonPressed = true;
                }
                catch (System.IO.IOException e)
                {
                    Debug.LogException(e);
                }
                break;
            case BACK_BUTTON:
                this.pageIndex--;
                if (this.pageIndex < 0)
                {
                    this.pageIndex = 0;
                }
                break;
            default:
                break;
        }
    }
}
