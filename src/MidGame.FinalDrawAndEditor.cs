/*
 * Draws the end-of-frame UI layers and runs the level editor's per-frame work. FinalDraw switches
 * BatchQuad into UI mode and picks what to draw from loadState: a text loading message, an
 * async-loading sprite, HUD and menu effects, a darkened transition screen, or letterbox bars. It
 * then restores the previous mode. During a transition, DrawModules lays the hub and side-module
 * sprites out around a centre, fades their grey levels by interLevelLoadStateTime, and fills
 * moveDotStartPos and moveDotEndPos for the dotted path it draws between areas. StartEditor must
 * run before EditorGameUpdate, which runs each frame and lets EditorCheckMenus pick the focused
 * editor menu from the mouse position.
 */
using System;
using System.Security.Cryptography;

using UnityEngine;
using UnityEngine.Rendering;

using Rewired;


using UnityEngine.SceneManagement;
using System.Linq;

public sealed partial class MidGame : PigGameBase
{
    /// <summary>
    /// Places the hub at (percX, percY) of the screen and, for a world with angles, each side
    /// module on a ring of radius 165 * useScale. Grey levels follow one rule: an area that is
    /// neither the current nor the old one stays at 0.3. While the area type is unchanged, the
    /// current area is at full brightness. While it is changing, the new area fades up and the old
    /// one fades down by the fraction of warp-out time elapsed.
    /// </summary>
    void DrawModules(float percX, float percY, float useScale)
    {
        // The values below are grey levels passed as the RGB of SetColor; the alpha always comes
        // from fullscreenAlpha. So an unselected module is drawn at (0.3, 0.3, 0.3).
        float baseAlpha = 0.3f;

        float cr = baseAlpha;
        float cg = baseAlpha;

        float notHighlighted = baseAlpha;
        float highlighted = 1.0f;

        // The fractions become pixels here; for example, percX 0.5 with a GameWidth of 1920 puts
        // the hub at x 960.
        this.mainHubSprite.pos.set(percX * GameWidth, percY * GameHeight);

        // When no area change is in progress, the hub is bright only if it is area 0, and the bow
        // marker is then anchored on it.
        if (loadingScreenAreaType == loadingScreenAreaTypeOld)
        {
            if (loadingScreenAreaType == 0)
            {
                cr = highlighted;
                this.mapBowSprite.pos.set(mainHubSprite.pos);
            }
            else
            {
                cr = notHighlighted;
            }
        }
        else
        {
            // lerpPerc stays 0 until interLevelLoadState leaves 0. After that it is elapsed time
            // over warpOutAnimTime, so 0.25 of 0.5 gives 0.5 and a fading-in hub reaches Lerp(0.3,
            // 1, 0.5) = 0.65. Mathf.Lerp clamps the factor, so overrunning the time holds the end
            // value.
            float lerpPerc = 0f;
            if (interLevelLoadState == 0)
            {
                lerpPerc = 0f;
            }
            else
            {
                lerpPerc = (interLevelLoadStateTime / InterLevelWarp.warpOutAnimTime);
            }
            if (loadingScreenAreaType == 0)
            {
                cr = Mathf.Lerp(notHighlighted, highlighted, lerpPerc);
            }
            else if (loadingScreenAreaTypeOld == 0)
            {
                cr = Mathf.Lerp(highlighted, notHighlighted, lerpPerc);
            }
            else
            {
                cr = baseAlpha;
            }
        }

        this.mainHubSprite.SetColor(cr, cr, cr, this.fullscreenAlpha);
        this.mainHubSprite.Scale(useScale);
        this.mainHubSprite.Draw();

        // The dotted path runs from the old area to the new one. The hub supplies the end when
        // heading to area 0 and the start when leaving area 0. It also fills both ends while
        // moveDotStartPos is still zero; the side-module loop below overwrites them for matching
        // indices.
        if (loadingScreenAreaType == 0 || moveDotStartPos.isZero())
        {
            moveDotEndPos.set(mainHubSprite.pos);
        }
        if (loadingScreenAreaTypeOld == 0 || moveDotStartPos.isZero())
        {
            moveDotStartPos.set(mainHubSprite.pos);
        }

        // World 0 and worlds outside the angle table draw only the hub, so the marker and dot path
        // below are also skipped for them.
        if (loadingScreenWorldIndex > 0 && loadingScreenWorldIndex < loadingAreaAngles.Length)
        {
            // Index 0 stands for the hub, so side modules start at 1. A single sideModuleSprite is
            // moved and drawn once per index, while each index has its own name sprite.
            for (int i = 1; i < this.sideModuleNameSprite.Length; i++)
            {
                SpriteObj thisNameSprite = this.sideModuleNameSprite[i];

                // A 165-pixel offset at useScale 1 is turned by the module's angle in degrees. It
                // is converted to radians by the pi/180 factor and added to the centre for both
                // the module and its name.
                PigGameObj.scrapVec1.set(165f * useScale, 0f);

                float useAngle = loadingAreaAngles[loadingScreenWorldIndex, i];
                MathHelp.RotateVector(PigGameObj.scrapVec1, (0.0174532924f * useAngle));

                sideModuleSprite.pos.set(percX * GameWidth, percY * GameHeight);
                sideModuleSprite.pos.add(PigGameObj.scrapVec1);

                thisNameSprite.pos.set(percX * GameWidth, percY * GameHeight);
                thisNameSprite.pos.add(PigGameObj.scrapVec1);

                // The path endpoints, grey levels and bow position are all set before the world 2
                // and 3 skip below. Modules that are not drawn still anchor the dot path and the
                // marker.
                if (loadingScreenAreaTypeOld == i)
                {
                    moveDotStartPos.set(sideModuleSprite.pos);
                }
                else if (loadingScreenAreaType == i)
                {
                    moveDotEndPos.set(sideModuleSprite.pos);
                }

                // cg is reset for every module so only the old area carries its fade-out value. cr
                // is read only for the current area, so a stale cr from an earlier index never
                // reaches a drawn sprite.
                cg = baseAlpha;
                if (loadingScreenAreaType == loadingScreenAreaTypeOld)
                {
                    if (loadingScreenAreaType == i)
                    {
                        cr = highlighted;
                        this.mapBowSprite.pos.set(sideModuleSprite.pos);
                    }
                    else
                    {
                        cr = notHighlighted;
                    }
                }
                else
                {
                    float lerpPerc = 0f;
                    if (interLevelLoadState == 0)
                    {
                        lerpPerc = 0f;
                    }
                    else
                    {
                        lerpPerc = (interLevelLoadStateTime / InterLevelWarp.warpOutAnimTime);
                    }
                    if (loadingScreenAreaType == i)
                    {
                        cr = Mathf.Lerp(notHighlighted, highlighted, lerpPerc);
                    }
                    else if (loadingScreenAreaTypeOld == i)
                    {
                        cg = Mathf.Lerp(highlighted, notHighlighted, lerpPerc);
                    }
                }

                // Worlds 2 and 3 draw only module 1; higher indices stop here after updating the
                // positions above.
                if (loadingScreenWorldIndex == 3 || loadingScreenWorldIndex == 2)
                {
                    if (i > 1)
                    {
                        continue;
                    }
                }
                // The current area uses cr (bright or fading up) and every other module uses cg
                // (0.3, or fading down from 1 for the old area).
                if (loadingScreenAreaType == i)
                {
                    this.sideModuleSprite.SetColor(cr, cr, cr, this.fullscreenAlpha);
                }
                else
                {
                    this.sideModuleSprite.SetColor(cg, cg, cg, this.fullscreenAlpha);
                }
                this.sideModuleSprite.Scale(useScale);
                this.sideModuleSprite.angle = useAngle;
                this.sideModuleSprite.Draw();

                if (loadingScreenAreaType == i)
                {
                    thisNameSprite.SetColor(cr, cr, cr, this.fullscreenAlpha);
                }
                else
                {
                    thisNameSprite.SetColor(cg, cg, cg, this.fullscreenAlpha);
                }
                thisNameSprite.Scale(useScale);
                thisNameSprite.Draw();
            }

            // While an area change is pending in load state 0, the bow is only positioned, at the
            // target's name sprite or the hub plus (64, 64). In state 1 it rides along the growing
            // dot path.
            mapBowSprite.Scale(useScale);
            if (loadingScreenAreaType != loadingScreenAreaTypeOld)
            {
                if (interLevelLoadState == 0)
                {
                    if (loadingScreenAreaType == 0)
                    {
                        mapBowSprite.pos.set(mainHubSprite.pos);
                        mapBowSprite.pos.add(64, 64);
                    }
                    else if (loadingScreenAreaType > 0 && loadingScreenAreaType < this.sideModuleNameSprite.Length)
                    {
                        mapBowSprite.pos.set(this.sideModuleNameSprite[loadingScreenAreaType].pos);
                        mapBowSprite.pos.add(64, 64);
                    }
                }
                else if (interLevelLoadState == 1)
                {
                    // Dots sit at i/12 for i = 0 to 9 and appear once lTime passes their fraction,
                    // each scaled by that fraction. At lTime 0.3, dots at 0, 1/12, 2/12 and 3/12
                    // are drawn, the first at scale 0. The farthest dot stops three quarters of
                    // the way.
                    float lTime = interLevelLoadStateTime / InterLevelWarp.warpOutAnimTime;

                    int dotMaxers = 12;
                    for (int i = 0; i < dotMaxers - 2; i++)
                    {
                        float thisPerc = (i / (float)(dotMaxers));
                        if (thisPerc < lTime)
                        {
                            PigGameObj.scrapVec1.lerp(moveDotStartPos, moveDotEndPos, thisPerc);
                            moveDotSprite.Scale(thisPerc, thisPerc);
                            moveDotSprite.pos.set(PigGameObj.scrapVec1);
                            moveDotSprite.Draw();
                        }
                    }

                    // The bow follows the last dot placed. moveDotSprite is a field, so if no dot
                    // is drawn this frame it keeps its earlier position.
                    mapBowSprite.pos.set(moveDotSprite.pos);
                    mapBowSprite.pos.add(64, 64);
                    mapBowSprite.Draw();
                }
            }
            else
            {
                // In the steady case, the bow position was set earlier in this call from the hub
                // or the matching side module, and is offset from there.
                mapBowSprite.pos.add(64, 64);
                mapBowSprite.Draw();
            }
        }
    }

    /// <summary>
    /// BatchQuad.isUI is saved and restored so every draw here goes to the UI batch without
    /// changing the caller's mode. loadState below 2 draws nothing, 2 to 9 shows loading text on
    /// black, and 10 and above draws the game overlays.
    /// </summary>
    public override void FinalDraw()
    {
        bool oldUI = BatchQuad.isUI;
        BatchQuad.isUI = true;

        if (loadState < 2)
        {
        }
        else if (loadState >= 2 && loadState < 10)
        {
            UnityEngine.Camera.main.backgroundColor = new UnityEngine.Color(0f, 0f, 0f, 1f);
            // The text loading screen appears only when the splash screen setting is off.
            if (!PigEatBallGame.staticThis.gameSettings.showSplashScreen)
            {
                float startX = 200f;
                float startY = 200f;
                PigGameBase.fontDrawer.SetColor(1f, 1f, 1f, 1f);
                PigGameBase.fontDrawer.Clear();
                PigGameBase.fontDrawer.AppendLocal(loadStringBase);
                PigGameBase.fontDrawer.Append(" " + loadStateString);
                // The main message uses asyncLoadingMessageY; startY, which becomes 600 below,
                // only places the controller message.
                PigGameObj.scrapDrawVec1.set(startX, asyncLoadingMessageY);
                PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);

                startY += 400;
                fontDrawerTalk.SetColor(0.7f, 0.7f, 0.7f, 1f);
                fontDrawerTalk.Clear();
                fontDrawerTalk.AppendLocal(loadStringControllerMessage);
                PigGameObj.scrapDrawVec1.set(startX, startY);
                fontDrawerTalk.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
            }
        }
        else
        {
            // While loading asynchronously, the world and UI command buffers are cleared, so
            // anything queued earlier this frame is dropped before the loading sprite and text are
            // queued. This is skipped when a screen capture is needed.
            if (CalnoLioBase.asyncLoading && !MidGame.screenCaptureNeeded)
            {
                BatchQuad.commandbufferWorld.Clear();
                BatchQuad.commandbufferUI.Clear();
                loadingSprite.Draw();

                PigGameBase.fontDrawer.SetColor(1f, 1f, 1f, 1f);
                PigGameBase.fontDrawer.Clear();
                PigGameBase.fontDrawer.AppendLocal(loadStringBase);
                PigGameBase.fontDrawer.Scale(1f);
                PigGameObj.scrapDrawVec1.set(200f, asyncLoadingMessageY);
                PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
            }

            // HUD sparks draw when no menu is open or when the open menu wants the running game
            // shown; menu effects draw whenever any menu is open.
            if (currentMenu == null || currentMenu.drawRunningGame)
            {
                MidGame.fxSparkLists.DrawHud();
            }

            if (currentMenu != null)
            {
                MidGame.fxMenuLists.Draw();
            }

            // The transition overlay, work-in-progress text and debug text are drawn only outside
            // the editor.
            if (!editorActive)
            {
                FontDrawer fontDrawerHere = staticMidGame.getFont(3);
                // fullscreenAlpha, set by SetFullScreenDark, drives both the dark cover and the
                // whole transition layout below.
                if (this.fullscreenAlpha > 0f)
                {
                    this.fullscreenDarkSprite.SetColor(0f, 0f, 0f, this.fullscreenAlpha);
                    this.fullscreenDarkSprite.Draw();

                    if (loadingScreenWorldIndex > -1 && !isDemoMode)
                    {
                        float w = 0.8f;
                        float stationYFrac = 0.5f;
                        float textYFrac = 0.3f;

                        PigGameObj.scrapDrawVec1.set((float)CalnoLioBase.GameWidth * w, (float)CalnoLioBase.GameHeight * textYFrac);
                        fontDrawerHere.Scale(1.3f);
                        fontDrawerHere.SetColor(1, 0.5f, 0.6f, 0.8f);
                        fontDrawerHere.Clear();

                        bool lerpMoveStation = false;
                        bool farEastBilgeYard = false;
                        string useAppendWorldString = string.Empty;

                        // As fullscreenAlpha goes from 0 to 1, the module map grows from scale 0.5
                        // to 2 and its centre slides from 0.8 to 0.5 of the screen width. At alpha
                        // 0.5 that gives scale 1.25 at x 0.65.
                        float cameraLerp = MathHelp.Lerp(0.5f, 2.0f, fullscreenAlpha);
                        float newPos = MathHelp.Lerp(w * 1f, 0.5f, fullscreenAlpha);
                        // insideBilgeYard is written further down each frame, so this test reads
                        // the value from the previous frame.
                        if (this.mainHubSprite != null && (!insideBilgeYard && !insideTubeStation))
                        {
                            this.DrawModules(newPos, 0.5f, cameraLerp);
                        }

                        PigGameObj.scrapDrawVec1.set((float)CalnoLioBase.GameWidth * w, (float)CalnoLioBase.GameHeight * stationYFrac);
                        MenuMPWorldSelect.DrawStation(loadingScreenWorldIndex, PigGameObj.scrapDrawVec1, 1.6f);

                        PigGameObj.scrapDrawVec1.set((float)CalnoLioBase.GameWidth * w, (float)CalnoLioBase.GameHeight * 0.85f);
                        // A map counts as the bilge yard if its name contains the bilge yard file
                        // name or equals it ignoring case. From the front menu only the current
                        // map is tested. Otherwise the next level decides lerpMoveStation and the
                        // current one decides farEastBilgeYard.
                        if (loadingScreenFrontMenuStart)
                        {
                            lerpMoveStation = currentMapName.Contains(MidGame.bilgeYardLevelFileName) || string.Compare(currentMapName, MidGame.bilgeYardLevelFileName, true) == 0;
                            useAppendWorldString = MenuTransitionName.GetWorldName(loadingScreenWorldIndex, currentMapName);
                        }
                        else
                        {
                            farEastBilgeYard = currentMapName.Contains(MidGame.bilgeYardLevelFileName) || string.Compare(currentMapName, MidGame.bilgeYardLevelFileName, true) == 0;
                            lerpMoveStation = nextLevelName.Contains(MidGame.bilgeYardLevelFileName) || string.Compare(nextLevelName, MidGame.bilgeYardLevelFileName, true) == 0;
                            useAppendWorldString = MenuTransitionName.GetWorldName(loadingScreenWorldIndex, nextLevelName);
                        }
                        insideBilgeYard = lerpMoveStation;

                        fontDrawerHere.AppendLocal(useAppendWorldString);
                        fontDrawerHere.drawString(PigGameObj.scrapDrawVec1.x - fontDrawerHere.getWidth() * 0.5f, PigGameObj.scrapDrawVec1.y - fontDrawerHere.getHeight() * 0.5f, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 2f, 8f);

                        PigGameObj.scrapDrawVec1.set((float)CalnoLioBase.GameWidth * w, (float)CalnoLioBase.GameHeight * 0.15f);
                        fontDrawerHere.Scale(0.9f);
                        fontDrawerHere.SetColor(1, 0.5f, 0.6f, 0.8f);
                        fontDrawerHere.Clear();
                        // && binds tighter than ||, so the third term is (farEastBilgeYard &&
                        // !lerpMoveStation). When none of the terms hold, the internal transfer
                        // string is shown instead.
                        if (loadingScreenFrontMenuStart || lerpMoveStation || farEastBilgeYard && !lerpMoveStation || insideBilgeYard || insideTubeStation)
                        {
                            fontDrawerHere.AppendLocal(nowEnteringStr);

                            // Leaving the bilge yard for another map re-derives the world index
                            // from nextLevelName. The station and world name above were already
                            // drawn with the old index this frame.
                            if (farEastBilgeYard && !lerpMoveStation)
                            {
                                this.loadingScreenWorldIndex = getWorldIndex(loadingScreenWorldIndex, nextLevelName);
                            }
                        }
                        else
                        {
                            fontDrawerHere.AppendLocal(internalTransferStr);
                        }
                        fontDrawerHere.drawString(PigGameObj.scrapDrawVec1.x - fontDrawerHere.getWidth() * 0.5f, PigGameObj.scrapDrawVec1.y - fontDrawerHere.getHeight() * 0.5f, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 2f, 8f);
                    }
                    else
                    {
                        // With no world index (-1) or in demo mode, only the loading ball is
                        // shown, fading with the dark cover.
                        if (this.loadingBallSprite != null)
                        {
                            this.loadingBallSprite.SetColor(1f, 1f, 1f, this.fullscreenAlpha);
                            this.loadingBallSprite.Draw();
                        }
                    }
                }

                PigGameObj.scrapDrawVec1.set((float)CalnoLioBase.GameWidth * 0.8f, (float)CalnoLioBase.GameHeight * 0.955f);
                if (MidGame.workInProgressShow)
                {
                    fontDrawerWIP.drawString(PigGameObj.scrapDrawVec1.x - this.fontDrawerWIP.getWidth() * 0.5f, PigGameObj.scrapDrawVec1.y - this.fontDrawerWIP.getHeight() * 0.5f, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 2f, 8f);
                }

                PigGameObj.scrapDrawVec1.set((float)CalnoLioBase.GameWidth * 0.8f, (float)CalnoLioBase.GameHeight * 0.95f);
                // Non-release builds show the debug text in full colour. Release builds show it at
                // alpha 0.05 only with secretDebugCodeOn. Both cases are hidden during
                // captureVideoSpecial.
                if (!MidGame.releaseBuild && !MidGame.captureVideoSpecial)
                {
                    fontDrawerDebug.drawString(PigGameObj.scrapDrawVec1.x - this.fontDrawerDebug.getWidth() * 0.5f, PigGameObj.scrapDrawVec1.y - this.fontDrawerDebug.getHeight() * 0.5f + 35f, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 2f, 8f);
                }
                else
                {
                    if (secretDebugCodeOn && !captureVideoSpecial)
                    {
                        fontDrawerDebug.SetColor(1f, 1f, 1f, 0.05f);
                        fontDrawerDebug.drawString(PigGameObj.scrapDrawVec1.x - this.fontDrawerDebug.getWidth() * 0.5f, PigGameObj.scrapDrawVec1.y - this.fontDrawerDebug.getHeight() * 0.5f + 35f);
                    }
                }
            }

            // The bar height is the UI camera's vertical screen offset negated and rounded up, so
            // an offset of -12.3 gives 13. Bars plus movieY are drawn only when the sum is
            // positive, once at -letterboxYHalf and once at 1080 - movieY, each 1920 wide.
            letterboxYHalf = (int)System.Math.Ceiling(camUI.ScreenOffset.y * -1);
            float alphaHere = 1f;
            if (((float)letterboxYHalf + movieY) > 0f)
            {
                this.letterBoxSprite.Scale(1920, (float)letterboxYHalf + movieY);
                this.letterBoxSprite.Alpha(alphaHere);
                this.letterBoxSprite.pos.set(0f, -letterboxYHalf);
                this.letterBoxSprite.Draw();
                this.letterBoxSprite.pos.set(0f, 1080f - movieY);
                this.letterBoxSprite.Draw();
            }
        }

        BatchQuad.isUI = oldUI;
    }

    /// <summary>
    /// Covers the screen in black at creepyOverlayAlpha in UI mode, restoring the batch mode
    /// afterwards. Nothing is drawn at alpha 0 or below.
    /// </summary>
    public void DrawCreepyOverlay()
    {
        if (this.creepyOverlayAlpha > 0f)
        {
            bool oldUI = BatchQuad.isUI;
            BatchQuad.isUI = true;

            this.creepyOverlaySprite.SetColor(0f, 0f, 0f, this.creepyOverlayAlpha);
            this.creepyOverlaySprite.Draw();

            BatchQuad.isUI = oldUI;
        }
    }

    /// <summary>
    /// The value is stored without clamping; DrawCreepyOverlay reads it.
    /// </summary>
    public void SetCreepyOverlayAlpha(float newAlpha)
    {
        this.creepyOverlayAlpha = newAlpha;
    }

    /// <summary>
    /// Stored without clamping; any value above 0 makes FinalDraw draw the dark cover and, when a
    /// world index is set, the transition layout.
    /// </summary>
    public void SetFullScreenDark(float newAlpha)
    {
        this.fullscreenAlpha = newAlpha;
    }

    /// <summary>
    /// Switches the game into the editor. It clears effects, music, menus and input focus, places
    /// the camera at the editor position at zoom 1, sets up the tool menu, and clears map and
    /// main-game state.
    /// </summary>
    public void StartEditor()
    {
        ToggleShaders(false);
        FxSparkLists.LevelResetStatic(MidGame.fxSparkLists);
        MusicManager.StopLevelMusic();

        PigGameBase.editorActive = true;
        // Editor content is finished here only while editorLoadFinished is still false.
        if (!editorLoadFinished)
        {
            FinishEditorLoadContent();
        }
        
        this.menuFrameTime.FullReset();
        this.frameTime.FullReset();
        this.mapFrameTime.FullReset();
        this.musicFrameTime.FullReset();

        // Input focus goes to this object first; each non-null editor menu then loses focus and is
        // reset so none carries state from an earlier session.
        this.setCurrentMenu(null);
        base.focusButtonFromMenus = null;
        CalnoLioBase.getInputHandler().giveFocus(this);

        for (int i = 0; i < this.editorMenus.Length; i++)
        {
            if (this.editorMenus[i] != null)
            {
                CalnoLioBase.getInputHandler().removeFocus(this.editorMenus[i]);
                this.editorMenus[i].resetMenu();
            }
        }

        PigGameBase.camera2D.Pos(PigGameBase.camera2D.gamePosForEditor);
        PigGameBase.camera2D.ZoomForce(1f);

        // A held object that uses flood fill opens the tool menu on its flood button. No held
        // object, or any other object, gets the normal new-tool state.
        if (MidGame.objToPlace == null)
        {
            this.editorToolMenu.outsideTurnNewOn();
        }
        else if (MidGame.objToPlace.gameplayRefObj.editorFloodFill)
        {
            this.editorToolMenu.swapToFloodButton();
        }
        else
        {
            editorToolMenu.outsideTurnNewOn();
        }
        editorToolMenu.SetEditorBackColor();

        backAreaYellow.SetTargetAlpha(0f);
        backAreaPink.SetTargetAlpha(0f);
        backAreaRed.SetTargetAlpha(0f);

        if (storySuperHelper != null)
        {
            storySuperHelper.SetDeleted();
            storySuperHelper = null;
        }

        // The blank level is loaded only on the first editor start this session, because the flag
        // is set right after. Re-entering keeps the level already being edited.
        if (!this.editorStartedOnceThisTime)
        {
            MenuNewLevel.DoBlankLoadExternal();
        }

        this.editorStartedOnceThisTime = true;

        this.publishTest = false;
        mapActive = MAP_STATUS.OFF;
        mainGameStarted = false;
    }

    /// <summary>
    /// whereMouseAt is refreshed in EditorCheckMenus, so these tests use the position from its last
    /// call. With a width fraction of 0.2 and a GameWidth of 1920, this is true for x below 384.
    /// </summary>
    public bool MouseInsideSimpleOptionsMenu()
    {
        if (this.whereMouseAt.x < (optionsMenuSimpleWidthPerc * (float)CalnoLioBase.GameWidth))
        {
            return true;
        }
        return false;
    }

    public bool MouseInsideSimpleOptionsButton()
    {
        if (this.whereMouseAt.x < (optionsButtonSimpleWidthPerc * (float)CalnoLioBase.GameWidth))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Unlike the options tests, the tools area is matched from the right, where x exceeds the
    /// fraction of the width.
    /// </summary>
    public bool MouseInsideSimpleToolsMenu()
    {
        if (this.whereMouseAt.x > (toolsMenuSimpleWidthPerc * (float)CalnoLioBase.GameWidth))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// whereMouseAt.y is already flipped by GetInputY, so the comparison uses that flipped value.
    /// </summary>
    public bool MouseInsideSimpleMainMenu()
    {
        if (this.whereMouseAt.y < (mainMenuSimpleHeightPerc * (float)CalnoLioBase.GameHeight))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Picks which editor menu receives input. Nothing changes while a submenu is open. A menu
    /// holding a focus button wins; otherwise the first rectangle the mouse is in wins, in the
    /// order main, tool, scene.
    /// </summary>
    public void EditorCheckMenus()
    {
        if (this.currentMenu != null && this.currentMenu.getCurrentSubMenu() != null)
        {
            return;
        }

        EditorMenuBase editorMenuBase = null;
        base.focusButtonFromMenus = null;
        // If several menus hold a focus button, the last one in editorMenus is kept.
        for (int i = 0; i < this.editorMenus.Length; i++)
        {
            if (this.editorMenus[i] != null && this.editorMenus[i].focusButton != null)
            {
                focusButtonFromMenus = (EditorButtonBase)this.editorMenus[i].focusButton;
                editorMenuBase = this.editorMenus[i];
            }
        }
        whereMouseAt.set(InputUpdater.getX(), GetInputY());

        if (editorActiveSimple)
        {
            // The shared collision result is reset before each rectangle test so one test's result
            // does not carry into the next. Simple mode swaps in the simple main and tool menus,
            // but the scene menu is the same in both modes.
            CollHelp.resultCollHit.Reset();
            if (CollHelp.PointRectHit(this.whereMouseAt, this.vectMainMenu) && editorMenuBase == null)
            {
                editorMenuBase = this.editorMenuMainSimple;
            }
            CollHelp.resultCollHit.Reset();
            if (CollHelp.PointRectHit(this.whereMouseAt, this.vectToolMenu) && editorMenuBase == null)
            {
                editorMenuBase = this.editorMenuToolsSimple;
            }
            CollHelp.resultCollHit.Reset();
            if (CollHelp.PointRectHit(this.whereMouseAt, this.vectSceneMenu) && editorMenuBase == null)
            {
                editorMenuBase = this.editorSceneMenu;
            }
        }
        else
        {
            CollHelp.resultCollHit.Reset();
            if (CollHelp.PointRectHit(this.whereMouseAt, this.vectMainMenu) && editorMenuBase == null)
            {
                editorMenuBase = this.editorMenuMain;
            }
            CollHelp.resultCollHit.Reset();
            if (CollHelp.PointRectHit(this.whereMouseAt, this.vectToolMenu) && editorMenuBase == null)
            {
                editorMenuBase = this.editorToolMenu;
            }
            CollHelp.resultCollHit.Reset();
            if (CollHelp.PointRectHit(this.whereMouseAt, this.vectSceneMenu) && editorMenuBase == null)
            {
                editorMenuBase = this.editorSceneMenu;
            }
        }

        // Holding Ctrl, Alt or Space takes focus from the current menu and picks no new one while
        // held. Otherwise focus moves only when the chosen menu differs, including to no menu.
        if (UnityEngine.Input.GetKey(KeyCode.LeftControl) || UnityEngine.Input.GetKey(KeyCode.RightControl) || UnityEngine.Input.GetKey(KeyCode.LeftAlt) || UnityEngine.Input.GetKey(KeyCode.RightAlt) || UnityEngine.Input.GetKey(KeyCode.Space))
        {
            if (this.currentMenu != null)
            {
                CalnoLioBase.getInputHandler().removeFocus(this.currentMenu);
                this.currentMenu = null;
            }
        }
        else if (editorMenuBase != this.currentMenu)
        {
            if (this.currentMenu != null)
            {
                CalnoLioBase.getInputHandler().removeFocus(this.currentMenu);
            }
            this.setCurrentMenu(editorMenuBase);
            if (editorMenuBase != null)
            {
                CalnoLioBase.getInputHandler().giveFocus(editorMenuBase);
            }
        }
    }

    /// <summary>
    /// Flips the input Y against GameHeight; with a height of 1080, an input y of 100 becomes 980.
    /// </summary>
    public static float GetInputY()
    {
        return ((float)CalnoLioBase.GameHeight) - InputUpdater.getY();
    }

    /// <summary>
    /// Runs one editor frame. Resolution mods are reset to 1, the timers and camera are stepped,
    /// and tool buttons, shift state, the level object, menu focus and grid alignment are updated.
    /// A screenshot check then runs, followed by the base update and any requested exit. An
    /// exception anywhere here goes to SaveCrashData instead of leaving the method.
    /// </summary>
    public void EditorGameUpdate()
    {
        gameWidthResolutionMod = 1.0f;
        gameHeightResolutionMod = 1.0f;
        try
        {
            editorActive = true;
            readInputTimer += frameTime.GetStep();
            float a = 0;
            MathHelp.AngToVector(a, temporaryRetVec);

            camera2D.Update(frameTime);

            // A fixed 25 slots are visited, so toolButtonTracker must hold at least 25 entries;
            // null slots are skipped.
            for (int i = 0; i < 25; i++)
            {
                if (toolButtonTracker[i] != null)
                {
                    toolButtonTracker[i].Update(frameTime);
                }
            }

            // Acts only when the shift state changes. Releasing shift unlocks easyNewTool and
            // clears its locked direction to -1.
            if (MidGame.shiftDown != (UnityEngine.Input.GetKey(KeyCode.LeftShift) || UnityEngine.Input.GetKey(KeyCode.RightShift)))
            {
                MidGame.shiftDown = UnityEngine.Input.GetKey(KeyCode.LeftShift) || UnityEngine.Input.GetKey(KeyCode.RightShift);
                if (!MidGame.shiftDown)
                {
                    this.easyNewTool.locked = false;
                    this.easyNewTool.lockedDirection = -1;
                }
            }

            MidGame.editorLevelObj.Update(frameTime);

            this.EditorCheckMenus();

            // DrawGrid offsets its lines by gridAligntoLayer, so the grid follows the selected
            // layer's position, or the origin when no layer is selected.
            if (MidGame.editorLevelObj.objList.getSelectedLayer() != null)
            {
                this.gridAligntoLayer.set(MidGame.editorLevelObj.objList.getSelectedLayer().pos);
            }
            else
            {
                this.gridAligntoLayer.set(0f, 0f);
            }

            if (contentLoaded)
            {
                CheckForScreenshot();
            }

            base.GameUpdate();

            if (readyToExitCurrentSession)
            {
                ExitCurrentSession();
            }
        }
        catch (Exception use)
        {
            MidGame.SaveCrashData(use);
        }
    }

    /// <summary>
    /// A single static sprite is shared, so its angle and alpha are set on every call before
    /// drawing.
    /// </summary>
    public static void DrawForwardArrow(Vec2 objPos, float objAngle, float useAlpha)
    {
        editorForwardArrow.angle = objAngle;
        editorForwardArrow.Alpha(useAlpha);
        editorForwardArrow.drawAt(objPos.x, objPos.y);
    }

    /// <summary>
    /// Steps 64 units along objAngle. It draws blocks - 1 dashes starting one step from objPos,
    /// then the arrowhead one step further. With blocks 3 at angle 0 from the origin, dashes land
    /// at x 64 and 128 and the head at 192; with blocks 1 or less, only the head is drawn, at 64.
    /// </summary>
    public static void DrawLongArrow(Vec2 objPos, float objAngle, int blocks, float useAlpha)
    {
        PigGameObj.scrapVec2.set(64f, 0f);
        MathHelp.RotateVector(PigGameObj.scrapVec2, (0.0174532924f * objAngle));

        PigGameObj.scrapVec1.set(objPos);
        PigGameObj.scrapVec1.add(PigGameObj.scrapVec2);

        for (int i = 0; i < blocks - 1; i++)
        {
            editorLineDash.angle = objAngle;
            editorLineDash.Alpha(useAlpha);
            editorLineDash.drawAt(PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y);
            PigGameObj.scrapVec1.add(PigGameObj.scrapVec2);
        }

        editorLineArrow.angle = objAngle;
        editorLineArrow.Alpha(useAlpha);
        editorLineArrow.drawAt(PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y);
    }

    /// <summary>
    /// Draws 31 vertical and 17 horizontal grey lines gridSize apart. They are shifted by the
    /// camera position snapped to the grid, by the layer alignment, and by half a cell. With
    /// gridSize 64 the block spans 1920 by 1024.
    /// </summary>
    void DrawGrid()
    {
        if (!drawGrid)
        {
            return;
        }

        int linewideX = 30;
        int linewideY = 16;

        float linelengthWidth = linewideX * gridSize;
        float linelengthHeight = linewideY * gridSize;
        float useAlpha = 0.3f;

        float halveGrid = gridSize;

        PigGameObj.scrapVec1.set(camera2D.pos);
        PigGameObj.scrapVec1.x = PigGameObj.FloatSnapToGrid(PigGameObj.scrapVec1.x, halveGrid);
        PigGameObj.scrapVec1.y = PigGameObj.FloatSnapToGrid(PigGameObj.scrapVec1.y, halveGrid);

        for (int i = 0; i < linewideX + 1; i++)
        {
            PigGameObj.scrapDrawVec1.set(i * gridSize + gridAligntoLayer.x, 0f + gridAligntoLayer.y);
            PigGameObj.scrapDrawVec1.add(0.5f * gridSize, 0.5f * gridSize);
            PigGameObj.scrapDrawVec1.add(PigGameObj.scrapVec1);

            PigGameObj.scrapDrawVec2.set(i * gridSize + gridAligntoLayer.x, linelengthHeight + gridAligntoLayer.y);
            PigGameObj.scrapDrawVec2.add(0.5f * gridSize, 0.5f * gridSize);
            PigGameObj.scrapDrawVec2.add(PigGameObj.scrapVec1);

            PigGameBase.debugDraw.DrawLine(PigGameObj.scrapDrawVec1, PigGameObj.scrapDrawVec2, useAlpha, useAlpha, useAlpha);
        }

        for (int i = 0; i < linewideY + 1; i++)
        {
            PigGameObj.scrapDrawVec1.set(0f + gridAligntoLayer.x, i * gridSize + gridAligntoLayer.y);
            PigGameObj.scrapDrawVec1.add(0.5f * gridSize, 0.5f * gridSize);
            PigGameObj.scrapDrawVec1.add(PigGameObj.scrapVec1);

            PigGameObj.scrapDrawVec2.set(linelengthWidth + gridAligntoLayer.x, i * gridSize + gridAligntoLayer.y);
            PigGameObj.scrapDrawVec2.add(0.5f * gridSize, 0.5f * gridSize);
            PigGameObj.scrapDrawVec2.add(PigGameObj.scrapVec1);

            PigGameBase.debugDraw.DrawLine(PigGameObj.scrapDrawVec1, PigGameObj.scrapDrawVec2, useAlpha, useAlpha, useAlpha);
        }

        // The two red axes start at the layer origin plus half a cell and are not shifted by the
        // camera; each is LEVEL_NODE_MAX long.
        int drawArrowLength = LEVEL_NODE_MAX;

        PigGameObj.scrapDrawVec1.set((0.5f * gridSize) + gridAligntoLayer.x, (0.5f * gridSize) + gridAligntoLayer.y);
        PigGameObj.scrapDrawVec2.set((0.5f * gridSize) + drawArrowLength + gridAligntoLayer.x, (0.5f * gridSize) + gridAligntoLayer.y);
        PigGameBase.debugDraw.DrawLine(PigGameObj.scrapDrawVec1, PigGameObj.scrapDrawVec2, 1f, 0f, 0f);

        PigGameObj.scrapDrawVec1.set((0.5f * gridSize) + gridAligntoLayer.x, (0.5f * gridSize) + gridAligntoLayer.y);
        PigGameObj.scrapDrawVec2.set((0.5f * gridSize) + gridAligntoLayer.x, (0.5f * gridSize) + drawArrowLength + gridAligntoLayer.y);
        PigGameBase.debugDraw.DrawLine(PigGameObj.scrapDrawVec1, PigGameObj.scrapDrawVec2, 1f, 0f, 0f);

        // The lines are only queued above; this call draws the list with the camera's position and
        // zoom, and ResetDraw empties it for the next frame.
        PigGameBase.debugDraw.DrawLineList(camera2D.pos, camera2D.zoom);
        PigGameBase.debugDraw.ResetDraw();
    }
}
