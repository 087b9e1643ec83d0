/*
 * Renders each frame of the game and its level editor, picks the mouse cursor sprite, answers
 * whether level gameplay is running, and moves play back to the world map. GameDraw is the entry
 * point: it clears both BatchQuad command buffers, then runs one of the two editor renderers or
 * the in-game path (level menu, world map or level, plus HUD and overlays). Every draw method
 * saves the static BatchQuad.isUI flag, switches it on for screen-space work and puts the saved
 * value back, so callers see it unchanged. Queued debug lines are flushed with DrawLineList and
 * then cleared with ResetDraw at several fixed points. The running-gameplay answer is cached in
 * isLevelGameplayRunning and only refreshed by UpdateIfLevelGameplayRunning.
 */
using System;

public sealed partial class MidGame : PigGameBase
{
    /// <summary>
    /// Editor renderer used by GameDraw when editorActiveSimple is true. It draws the world, the
    /// block cursors, grid and side boxes, then the object preview under the mouse, the menu hover
    /// outlines, the editor menus, the version text and finally the focus-button fade overlay. Any
    /// exception is caught and handed to SaveCrashData rather than rethrown, so the next frame
    /// draws again.
    /// </summary>
    public void EditorGameDrawSimple()
    {
        // Saved so the value can be put back after the try block. Both catch and normal completion
        // reach that restore.
        bool restore_isUI = BatchQuad.isUI;

        try
        {
            DebugDraw.active = true;


            base.GameDraw();

            // With pad input only the scene menu is drawn. Returning here leaves the method before
            // the final isUI restore; this method has not changed isUI by this point.
            if( MainPlayerUsingPadInput() )
            {
                editorSceneMenu.Draw();
                return;
            }

            // The block cursor is drawn before the level object, and the flood and surround
            // cursors after it, so the level sits between those cursor layers.
            if(editorDrawMenus == true)
                editorSceneMenu.DrawBlockCursor();

            editorLevelObj.Draw();

            if (editorDrawMenus == true)
            {
                DrawGrid();

                editorSceneMenu.DrawBlockCursorFlood();
                editorLevelObj.DrawSideBoxesUpperLeft();
                editorLevelObj.DrawSideBoxesLowerRight();
                editorSceneMenu.DrawBlockSurroundCursor();
            }

            // The two simple-mode background panels are screen-space quads, so isUI is on only for
            // them and off again before world-space preview drawing.
            BatchQuad.isUI = true;

            if (editorDrawMenus == true)
            {
                backgroundSimpleTop.Draw();
                backgroundSimpleLeft.Draw();
            }
            BatchQuad.isUI = false;


            // The placement preview is only shown while no drag selection is running, and only
            // when tool button 0 or 1 is toggled or there is no selected first object. Otherwise
            // the selection keeps the focus and no preview is drawn.
            if(EditorToolSelect.selectionInProgress == false)
            {
                if( toolButtonTracker[0].toolButton.isToggledOn == true ||
                    toolButtonTracker[1].toolButton.isToggledOn == true ||
                    firstObjectSelected == null ||
                    firstObjectSelected.getIsSelected() == false )
                {
                    if (objToPlace != null && objToPlace.Deleted() == false && editorDrawMenus == true)
                    {
                        // Mouse position is screen space. PrepScrapDrawVecsCameraPosInverse2
                        // writes the world-space result into the shared PigGameObj.scrapDrawVec1,
                        // which is copied back into the preview position on the next step.
                        objToPlaceSelected.pos.set(InputUpdater.getX(), GetInputY());
                        PigGameObj.PrepScrapDrawVecsCameraPosInverse2(objToPlaceSelected.pos);
                        objToPlaceSelected.pos.set(PigGameObj.scrapDrawVec1);

                        // In dropper mode the preview is shifted 96 right and 96 down in y, so a
                        // mouse at world (500, 300) places the preview at (596, 204). With the
                        // hand-hold cursor it is only lowered by 20.
                        if (editorDropperMode == true)
                        {
                            float cursorOffset = 96;
                            objToPlaceSelected.pos.add(cursorOffset, -cursorOffset);
                        }
                        else
                        {
                            if (mouseCursor == mouseCursorHandHold)
                            {
                                float cursorOffset = 20;
                                objToPlaceSelected.pos.add(0, -cursorOffset);
                            }
                        }

                        // The grabbed object is moved to the already offset preview position and
                        // updated after it, so both stay at the same point this frame.
                        objToPlaceSelected.Update(frameTime);

                        if (objToPlaceGrabbed != null)
                        {
                            objToPlaceGrabbed.pos.set(objToPlaceSelected.pos);
                            objToPlaceGrabbed.Update(frameTime);
                        }

                        // Falling editor objects are updated and drawn only while a preview is
                        // active, inside this branch.
                        EditorObjToFall.UpdateAll(frameTime);
                        EditorObjToFall.DrawAll();

                        // The object to place is drawn only when not erasing and the scene menu
                        // reports no hovered object. scrapDrawVec1 is loaded with its position
                        // just before the two bounds checks, which take no arguments.
                        if (editorEraserMode == false && EditorSceneMenu.staticThis.hoverObj == null)
                        {
                            PigGameObj.scrapDrawVec1.set(objToPlace.pos);
                            if (EditorToolNew.InsideLevelMin() == true && EditorToolNew.InsideLevelExtentsFinal() == true)
                            {
                                objToPlace.Draw();
                            }
                        }
                    }
                }
            }





            // Move arrows are drawn in screen space at the raw mouse position; this stays on until
            // the menu outlines and menus below are drawn.
            BatchQuad.isUI = true;

            // This call is guarded against a null objToPlace here.
            if (objToPlace != null)
                objToPlace.DrawMoveArrows(InputUpdater.getX(), GetInputY());


            if (editorDrawMenus == true)
            {

                // debug draw
                // need this to draw BOTH on world screen and on menu screen
                whereMouseAt.set(InputUpdater.getX(), GetInputY());


                // check main menu
                CollHelp.resultCollHit.Reset();

                if (CollHelp.PointRectHit(whereMouseAt, vectMainMenu) == true)
                {
                    // Centre and half size come from corners 3 and 1 of the rectangle array. For
                    // corners [3]=(0,0) and [1]=(200,100) the centre is (100,50) and the half size
                    // is (100,50), giving a white outline over the hovered menu.
                    trashVect.set((vectMainMenu[3].x + vectMainMenu[1].x) / 2, (vectMainMenu[3].y + vectMainMenu[1].y) / 2);
                    halfSizeVect.set((vectMainMenu[1].x - vectMainMenu[3].x) / 2,
                                    (vectMainMenu[1].y - vectMainMenu[3].y) / 2);
                    if (editorDrawMenus == true)
                        debugDrawUI.DrawScreenRect(trashVect, halfSizeVect.x, halfSizeVect.y, 0, 1, 1, 1);
                }

                // check tool menu
                CollHelp.resultCollHit.Reset();

                if (CollHelp.PointRectHit(whereMouseAt, vectToolMenu) == true)
                {
                    trashVect.set((vectToolMenu[3].x + vectToolMenu[1].x) / 2, (vectToolMenu[3].y + vectToolMenu[1].y) / 2);
                    halfSizeVect.set((vectToolMenu[1].x - vectToolMenu[3].x) / 2,
                                    (vectToolMenu[1].y - vectToolMenu[3].y) / 2);
                    if (editorDrawMenus == true)
                        debugDrawUI.DrawScreenRect(trashVect, halfSizeVect.x, halfSizeVect.y, 0, 1, 1, 1);
                }

                // check scene menu
                CollHelp.resultCollHit.Reset();

                if (CollHelp.PointRectHit(whereMouseAt, vectSceneMenu) == true)
                {
                    trashVect.set((vectSceneMenu[3].x + vectSceneMenu[1].x) / 2, (vectSceneMenu[3].y + vectSceneMenu[1].y) / 2);
                    halfSizeVect.set((vectSceneMenu[1].x - vectSceneMenu[3].x) / 2,
                                    (vectSceneMenu[1].y - vectSceneMenu[3].y) / 2);
                    if (editorDrawMenus == true)
                        debugDrawUI.DrawScreenRect(trashVect, halfSizeVect.x, halfSizeVect.y, 0, 1, 1, 1);
                }
            }







            // top right menu


            if (editorDrawMenus == true)
            {
                // PreDraw runs on every non-null menu before the debug line lists are flushed.
                // MenuDraw then runs afterwards, so lines queued up to this point are committed
                // before any menu body is drawn.
                for (int i = 0; i < editorMenus.Length; i++)
                {
                    if (editorMenus[i] != null)
                    {
                        editorMenus[i].PreDraw();
                    }
                }




                debugDraw.DrawLineList(camera2D.pos, camera2D.zoom);
                debugDraw.ResetDraw();

                debugDrawUI.DrawLineList(camera2D.pos, camera2D.zoom);
                debugDrawUI.ResetDraw();




                for (int i = 0; i < editorMenus.Length; i++)
                {
                    if (editorMenus[i] != null)
                    {
                        editorMenus[i].MenuDraw();
                    }
                }

            }


            // The version text is always formatted into the font buffer but only drawn when menus
            // are shown, at screen (10, 5).
            fontDrawerEditor.SetColor(0.5f, 0.5f, 0.5f);
            fontDrawerEditor.Clear();
            fontDrawerEditor.AppendFormatLocal("ver {0}", editorVersionNum);

            if (editorDrawMenus == true)
                fontDrawerEditor.drawString(10, 5);

            
            // A second flush commits any debug lines queued by the menus or the version text
            // before the fade overlay begins.
            debugDraw.DrawLineList(camera2D.pos, camera2D.zoom);
            debugDraw.ResetDraw();
            debugDrawUI.DrawLineList(camera2D.pos, camera2D.zoom);
            debugDrawUI.ResetDraw();

            // Fade overlay that darkens the screen and redraws the focused button on top, with its
            // parent line. When this method is reached from GameDraw, editorActiveSimple is true,
            // so the else branch runs and keeps the fade reset.
            if (focusButtonFromMenus != null && editorActiveSimple == false )
            {
                // The timer advances first, but the overlay uses the alpha computed on the
                // previous frame; the new value from the Lerp below is applied next frame.
                fullscreenAlphaTimer.update(frameTime.GetStep());

                obscuringFullScreen.Alpha(fullscreenAlpha);
                obscuringFullScreen.Draw();

                if (focusButtonFromMenus.parentInLine != null)
                    focusButtonFromMenus.parentInLine.Draw();



                focusButtonFromMenus.Draw();

                // For the first gameplay-class button the gameplay object list is also drawn, and
                // its debug lines are flushed right away so the arrow drawn next is kept in a
                // separate batch.
                if (focusButtonFromMenus == editorToolMenu.gameclassButton[0])
                {
                    editorToolMenu.DrawGameplayObjects();

                    debugDraw.DrawLineList(camera2D.pos, camera2D.zoom);
                    debugDraw.ResetDraw();
                }

                PigGameObj.scrapVec1.set(whereMouseAt.x, whereMouseAt.y);
                // Arrow from the last mouse position to the focused button, drawn in light red.
                debugDrawUI.DrawScreenArrow(PigGameObj.scrapVec1, focusButtonFromMenus.DrawPos(), 1, 0.3f, 0.3f);
                debugDrawUI.DrawLineList(camera2D.pos, camera2D.zoom);

                // Alpha moves from fullscreenAlphaStart to fullscreenAlphaEnd as the timer goes
                // from 0 to done; at 50 percent it is the midpoint of the two.
                fullscreenAlpha = MathHelp.Lerp(fullscreenAlphaStart, fullscreenAlphaEnd, fullscreenAlphaTimer.percentDone());

                debugDrawUI.ResetDraw();
            }
            else
            {
                // Resetting the timer and alpha means the next focus starts its fade from the
                // start value again.
                fullscreenAlphaTimer.reset();
                fullscreenAlpha = 0;

                obscuringFullScreen.Alpha(0);
            }

        }
        catch (Exception err)
        {
            // Exceptions are logged and swallowed so one failing frame does not stop the editor
            // from drawing.
            SaveCrashData(err);
        }

        BatchQuad.isUI = restore_isUI;
    }

    /// <summary>
    /// Full editor renderer used by GameDraw when editorActiveSimple is false. It follows the same
    /// order as the simple renderer, but draws the grid before the world, uses three obscuring
    /// panels in place of the two simple backgrounds, skips the flood cursor and side boxes, and
    /// shows the focus fade whenever a focus button is set. Exceptions go to SaveCrashData and are
    /// not rethrown.
    /// </summary>
    public void EditorGameDraw()
    {
        bool restore_isUI = BatchQuad.isUI;

        try
        {

            DebugDraw.active = true;


            // The grid is drawn before base.GameDraw here, so the world is drawn over it.
            if(editorDrawMenus == true)
                DrawGrid();

            base.GameDraw();


            // Pad input draws only the scene menu and leaves the method before the isUI restore at
            // the end.
            if (MainPlayerUsingPadInput() )
            {
                editorSceneMenu.Draw();
                return;
            }

            if( editorDrawMenus == true )
                editorSceneMenu.DrawBlockCursor();


            editorLevelObj.Draw();

            if (editorDrawMenus == true)
            {
                editorSceneMenu.DrawBlockSurroundCursor();

            }


            // The outliner, tools and scene panels are screen-space quads, so isUI is on only
            // while they draw.
            BatchQuad.isUI = true;

            if (editorDrawMenus == true)
            {
                obscuringBgOutliner.Draw();
                obscuringBgTools.Draw();
                obscuringBgScene.Draw();
            }



            BatchQuad.isUI = false;


            BatchQuad.isUI = false;


            // Same preview path as the simple renderer: mouse converted to world space, dropper
            // offset (96, -96) or hand-hold offset (0, -20), grabbed object moved along, falling
            // objects updated and drawn, and the preview drawn only inside level bounds.
            if (EditorToolSelect.selectionInProgress == false)
            {
                if (toolButtonTracker[0].toolButton.isToggledOn == true ||
                    toolButtonTracker[1].toolButton.isToggledOn == true ||
                    firstObjectSelected == null ||
                    firstObjectSelected.getIsSelected() == false )
                {
                    if (objToPlace != null &&
                        objToPlace.Deleted() == false &&
                        editorDrawMenus == true )
                    {
                        objToPlaceSelected.pos.set(InputUpdater.getX(), GetInputY());
                        PigGameObj.PrepScrapDrawVecsCameraPosInverse2(objToPlaceSelected.pos);
                        objToPlaceSelected.pos.set(PigGameObj.scrapDrawVec1);

                        if (editorDropperMode == true)
                        {
                            float cursorOffset = 96;
                            objToPlaceSelected.pos.add(cursorOffset, -cursorOffset);
                        }
                        else if (mouseCursor == mouseCursorHandHold)
                        {
                            float cursorOffset = 20;
                            objToPlaceSelected.pos.add(0, -cursorOffset);
                        }

                        objToPlaceSelected.Update(frameTime);

                        if (objToPlaceGrabbed != null)
                        {
                            objToPlaceGrabbed.pos.set(objToPlaceSelected.pos);
                            objToPlaceGrabbed.Update(frameTime);
                        }

                        EditorObjToFall.UpdateAll(frameTime);
                        EditorObjToFall.DrawAll();

                        if (editorEraserMode == false && EditorSceneMenu.staticThis.hoverObj == null)
                        {
                            PigGameObj.scrapDrawVec1.set(objToPlace.pos);
                            if (EditorToolNew.InsideLevelMin() == true && EditorToolNew.InsideLevelExtentsFinal() == true)
                            {
                                objToPlace.Draw();
                            }
                        }
                    }

                }
            }



            BatchQuad.isUI = true;

            // Arrows are drawn only outside eraser and dropper modes; there is no null check on
            // objToPlace on this path.
            if (editorEraserMode == false && editorDropperMode == false)
                objToPlace.DrawMoveArrows(InputUpdater.getX(), GetInputY());









            if (editorDrawMenus == true)
            {
                // The mouse position is stored in whereMouseAt, which the focus arrow below and
                // DrawCursor later read. It is only refreshed while menus are shown.
                whereMouseAt.set(InputUpdater.getX(), GetInputY());
                CollHelp.resultCollHit.Reset();

                if (CollHelp.PointRectHit(whereMouseAt, vectMainMenu) == true)
                {
                    trashVect.set((vectMainMenu[3].x + vectMainMenu[1].x) / 2, (vectMainMenu[3].y + vectMainMenu[1].y) / 2);
                    halfSizeVect.set((vectMainMenu[1].x - vectMainMenu[3].x) / 2,
                                    (vectMainMenu[1].y - vectMainMenu[3].y) / 2);

                    if (editorDrawMenus == true)
                        debugDrawUI.DrawScreenRect(trashVect, halfSizeVect.x, halfSizeVect.y, 0, 1, 1, 1);
                }

                // check tool menu
                CollHelp.resultCollHit.Reset();

                if (CollHelp.PointRectHit(whereMouseAt, vectToolMenu) == true)
                {
                    trashVect.set((vectToolMenu[3].x + vectToolMenu[1].x) / 2, (vectToolMenu[3].y + vectToolMenu[1].y) / 2);
                    halfSizeVect.set((vectToolMenu[1].x - vectToolMenu[3].x) / 2,
                                    (vectToolMenu[1].y - vectToolMenu[3].y) / 2);

                    if (editorDrawMenus == true)
                        debugDrawUI.DrawScreenRect(trashVect, halfSizeVect.x, halfSizeVect.y, 0, 1, 1, 1);
                }

                // check scene menu
                CollHelp.resultCollHit.Reset();

                if (CollHelp.PointRectHit(whereMouseAt, vectSceneMenu) == true)
                {
                    trashVect.set((vectSceneMenu[3].x + vectSceneMenu[1].x) / 2, (vectSceneMenu[3].y + vectSceneMenu[1].y) / 2);
                    halfSizeVect.set((vectSceneMenu[1].x - vectSceneMenu[3].x) / 2,
                                    (vectSceneMenu[1].y - vectSceneMenu[3].y) / 2);

                    if (editorDrawMenus == true)
                        debugDrawUI.DrawScreenRect(trashVect, halfSizeVect.x, halfSizeVect.y, 0, 1, 1, 1);
                }





                // PreDraw for all menus, then a flush of both debug line lists, then MenuDraw, in
                // the same order as the simple renderer.
                for (int i = 0; i < editorMenus.Length; i++)
                {
                    if (editorMenus[i] != null)
                    {
                        editorMenus[i].PreDraw();
                    }
                }




                debugDraw.DrawLineList(camera2D.pos, camera2D.zoom);
                debugDraw.ResetDraw();
                debugDrawUI.DrawLineList(camera2D.pos, camera2D.zoom);
                debugDrawUI.ResetDraw();




                for (int i = 0; i < editorMenus.Length; i++)
                {
                    if (editorMenus[i] != null)
                    {
                        editorMenus[i].MenuDraw();
                    }
                }

            }

            fontDrawerEditor.SetColor(0.5f, 0.5f, 0.5f);
            fontDrawerEditor.Clear();
            fontDrawerEditor.AppendFormatLocal("ver {0}", editorVersionNum);

            if (editorDrawMenus == true)
                fontDrawerEditor.drawString(10, 5);

            debugDraw.DrawLineList(camera2D.pos, camera2D.zoom);
            debugDraw.ResetDraw();
            debugDrawUI.DrawLineList(camera2D.pos, camera2D.zoom);
            debugDrawUI.ResetDraw();


            // Unlike the simple renderer, this fade does not depend on editorActiveSimple.
            if (focusButtonFromMenus != null)
            {
                fullscreenAlphaTimer.update(frameTime.GetStep());

                obscuringFullScreen.Alpha(fullscreenAlpha);
                obscuringFullScreen.Draw();

                if (focusButtonFromMenus.parentInLine != null)
                    focusButtonFromMenus.parentInLine.Draw();

                focusButtonFromMenus.Draw();

                if (focusButtonFromMenus == editorToolMenu.gameclassButton[0])
                {
                    editorToolMenu.DrawGameplayObjects();

                    debugDraw.DrawLineList(camera2D.pos, camera2D.zoom);
                    debugDraw.ResetDraw();
                }

                PigGameObj.scrapVec1.set(whereMouseAt.x, whereMouseAt.y);
                debugDrawUI.DrawScreenArrow(PigGameObj.scrapVec1, focusButtonFromMenus.DrawPos(), 1, 0.3f, 0.3f);
                debugDrawUI.DrawLineList(camera2D.pos, camera2D.zoom);
                // The new alpha is stored for the next frame's Alpha call, one frame behind the
                // timer.
                fullscreenAlpha = MathHelp.Lerp(fullscreenAlphaStart, fullscreenAlphaEnd, fullscreenAlphaTimer.percentDone());

                debugDrawUI.ResetDraw();
            }
            else
            {
                fullscreenAlphaTimer.reset();
                fullscreenAlpha = 0;

                obscuringFullScreen.Alpha(0);
            }



        }
        catch (Exception err)
        {
            SaveCrashData(err);
        }

        BatchQuad.isUI = restore_isUI;
    }

    /// <summary>
    /// Draws the menu layer in screen space. Outside the editor it draws the three coloured back
    /// areas, the base menus and a debug flush. Inside the editor it calls the base menus only when
    /// the current menu has a submenu open, since the editor draws its own menus.
    /// </summary>
    public override void MenuDraw()
    {
        bool restore_isUI = BatchQuad.isUI;

        BatchQuad.isUI = true;

        if (!editorActive)
        {
            backAreaRed.Draw();
            backAreaPink.Draw();
            backAreaYellow.Draw();
        }

        // The button hot spot is set to the mouse position in both branches, before any menu
        // draws.
        PigGameButton.currentHotSpot.set(InputUpdater.getX(), GetInputY());

        // this is so we don't make useless calls
        // when these menus would be replaced as soon
        // as editor enabled.
        if (!editorActive)
        {
            base.MenuDraw();

            // debug draw
            debugDraw.DrawLineList(camera2D.pos, camera2D.zoom);
            debugDraw.ResetDraw();
            debugDrawUI.DrawLineList(camera2D.pos, camera2D.zoom);
            debugDrawUI.ResetDraw();
        }
        else
        if(currentMenu != null)
        {
            // editor draws it's own menu so just draw
            // submenus here if any exist
            bool noSubMenu = true;
            // noSubMenu ends false if getCurrentSubMenu returns non-null. The loop checks the same
            // menu once per editor menu slot, so the answer equals a single check when editorMenus
            // is not empty; with an empty array base.MenuDraw is never called here.
            for (int i = 0; i < editorMenus.Length; i++)
            {
                if (currentMenu.getCurrentSubMenu() != null)
                {
                    noSubMenu = false;
                }
            }

            if (noSubMenu == false)
            {
                base.MenuDraw();
            }

            
        }
           

        BatchQuad.isUI = restore_isUI;

    }

    /// <summary>
    /// Screen-space text overlay of controller state, drawn only when showDebugInput is set and the
    /// editor font exists.
    /// </summary>
    private void DrawDebug()
    {
        if (showDebugInput == true &&
            fontDrawerEditor != null)
        {
            bool restore_isUI = BatchQuad.isUI;

            BatchQuad.isUI = true;

            // Rows start at (300, 100) and go down 27 units each. With 2 joysticks there are 1 + 8
            // + 8 = 17 rows, the last at y = 100 + 16 × 27 = 532.
            float posX = 300;
            float posY = 100;
            float adjust = 27;
            fontDrawerEditor.SetColor(1, 1, 1);
            fontDrawerEditor.Clear();

            fontDrawerEditor.Append("level env blocks " + CurrentLevel().envCollActiveListCurr);
            fontDrawerEditor.drawString(posX, posY);
            posY += adjust;

            // The first pass prints current axis and button values for each joystick, with its
            // remap and control type.
            for (int j = 0; j < Rewired.ReInput.controllers.joystickCount; j++)
            {
                fontDrawerEditor.Clear();
                fontDrawerEditor.Append("Player: " + j + ", remap: " + pigControllerRemap[j] + ", control type: " + controlTypePlayer[j]);
                fontDrawerEditor.drawString(posX, posY);
                posY += adjust;

                fontDrawerEditor.Clear();
                fontDrawerEditor.Append("axis X, " + Rewired.ReInput.controllers.Joysticks[j].Axes[0].value);
                fontDrawerEditor.drawString(posX, posY);
                posY += adjust;

                fontDrawerEditor.Clear();
                fontDrawerEditor.Append("axis Y, " + Rewired.ReInput.controllers.Joysticks[j].Axes[1].value);
                fontDrawerEditor.drawString(posX, posY);
                posY += adjust;

                fontDrawerEditor.Clear();
                fontDrawerEditor.Append("buttonO, " + Rewired.ReInput.controllers.Joysticks[j].GetButton(0));
                fontDrawerEditor.drawString(posX, posY);
                posY += adjust;
            }

            // The second pass prints the previous-frame values of the same inputs for comparison.
            for (int j = 0; j < Rewired.ReInput.controllers.joystickCount; j++)
            {
                fontDrawerEditor.Clear();
                fontDrawerEditor.Append("CONTROL PAD: " + j);
                fontDrawerEditor.drawString(posX, posY);
                posY += adjust;

                fontDrawerEditor.Clear();
                fontDrawerEditor.Append("axis X, " + Rewired.ReInput.controllers.Joysticks[j].Axes[0].valuePrev);
                fontDrawerEditor.drawString(posX, posY);
                posY += adjust;

                fontDrawerEditor.Clear();
                fontDrawerEditor.Append("axis Y, " + Rewired.ReInput.controllers.Joysticks[j].Axes[1].valuePrev);
                fontDrawerEditor.drawString(posX, posY);
                posY += adjust;

                fontDrawerEditor.Clear();
                fontDrawerEditor.Append("buttonO, " + Rewired.ReInput.controllers.Joysticks[j].GetButtonPrev(0));
                fontDrawerEditor.drawString(posX, posY);
                posY += adjust;
            }



            BatchQuad.isUI = restore_isUI;
        }
    }

    /// <summary>
    /// Per-frame draw entry. Both command buffers are cleared first so nothing from the last frame
    /// carries over. When the editor is inactive and content is not loaded, nothing is drawn after
    /// the clears.
    /// </summary>
    public override void GameDraw()
    {

        BatchQuad.commandbufferWorld.Clear();
        BatchQuad.commandbufferUI.Clear();

        UseViewportDeadzone(0);

        // BatchQuad.isEditor is set on each path, so batch code can tell editor frames from game
        // frames.
        if ( editorActive == true )
        {
            BatchQuad.isEditor = true;
            if (editorActiveSimple == true)
            {
                EditorGameDrawSimple();
            }
            else
            {
                EditorGameDraw();
            }
        }
        else if (contentLoaded == true)
        {
            // In game, base.GameDraw runs first and is followed by the level menu, the world map
            // or the current level.
            BatchQuad.isEditor = false;

            base.GameDraw();

            // With the level menu active the map and level are not drawn at all.
            if (menuLevelActive == true)
            {
                currentLevelMenu.Draw();
                currentLevelMenu.PostDraw();
            }
            else
            {
                // either level or world rendering
                if (mapActive == MAP_STATUS.WORLD)
                {
                    // World map path: map, its post pass, then the map HUD in screen space.
                    // showHUDcapture can hide the HUD without stopping the map draw.
                    if (debugDoGameDraw == true && currentMapNew != null)
                    {
                        // level
                        currentMapNew.Draw();

                        currentMapNew.PostDraw();

                        // hud
                        staticMidGame.UseViewportDeadzone(0);
                        // this is important so geometry doesn't break batching
                        bool restore_isUI = BatchQuad.isUI;
                        BatchQuad.isUI = true;
                        if (showHUDcapture == true)
                        {
                            mapHudObj.Draw();
                        }
                        BatchQuad.isUI = restore_isUI;
                    }

                }
                else
                {
                    // Level path: level, post pass, game mode, then HUD and both win screens in
                    // screen space. The win screens are drawn even when showHUDcapture hides the
                    // HUD.
                    if (currentLevel != null && debugDoGameDraw == true)
                    {
                        // level
                        currentLevel.Draw();

                        currentLevel.PostDraw();

                        // game mode stuff
                        GetCurrentGameMode().Draw();

                        // hud
                        staticMidGame.UseViewportDeadzone(0);
                        // this is important so geometry doesn't break batching
                        bool restore_isUI = BatchQuad.isUI;
                        BatchQuad.isUI = true;
                        if (showHUDcapture == true)
                        {
                            hudObj.Draw();
                        }
                        winScreen.Draw();
                        winScreenMPWrap.Draw();
                        BatchQuad.isUI = restore_isUI;
                    }
                }
            }

            // The story helper and the in-game edit menu are drawn in screen space over either
            // path.
            if (storySuperHelper != null)
            {
                bool restore_isUI = BatchQuad.isUI;
                BatchQuad.isUI = true;
                storySuperHelper.Draw();
                BatchQuad.isUI = restore_isUI;
            }

            // The edit menu is hidden while the win screen menu is active.
            if (EditorOnlyLevel() && !winScreen.MenuActive())
            {
                bool restore_isUI = BatchQuad.isUI;
                BatchQuad.isUI = true;
                editMenuInGame.Draw();
                BatchQuad.isUI = restore_isUI;
            }


            // Debug text is drawn before the final line flush, which must stay last because
            // DebugDraw changes the camera position and zoom.
            DrawDebug();

            // DebugDraw effects camera pos and zoom so call it last object to draw!!!
            DebugDraw.active = debugDrawActive;
            debugDraw.DrawLineList(camera2D.pos, camera2D.zoom);
            debugDraw.ResetDraw();
            debugDrawUI.DrawLineList(camera2D.pos, camera2D.zoom);
            debugDrawUI.ResetDraw();
        }
    }

    /// <summary>
    /// Commits and clears both debug line lists with the current camera position and zoom.
    /// </summary>
    private void DebugDrawLinesCommit()
    {
        debugDraw.DrawLineList(camera2D.pos, camera2D.zoom);
        debugDraw.ResetDraw();
        debugDrawUI.DrawLineList(camera2D.pos, camera2D.zoom);
        debugDrawUI.ResetDraw();
    }

    /// <summary>
    /// Draws a chain of marks from endPos back toward startPos, fading as the ends get closer, plus
    /// debug lines. Nothing is drawn while a movie is active.
    /// </summary>
    public void DrawDottedLine(Vec2 startPos, Vec2 endPos, UnityEngine.Color newColor)
    {
        if( mapActive != MAP_STATUS.MOVIE )
        {

            // scrapV1 holds endPos minus startPos, the vector from start to end, and is reused
            // below as the step between marks.
            DottedLine.scrapV1.set(endPos);
            DottedLine.scrapV1.subtract(startPos);

            // A debug line between the two points and a debug point at the mouse cursor are queued
            // on every call.
            debugDraw.DrawLine(startPos, endPos, 1, 0, 1);

            debugDraw.DrawPoint(mouseCursor.pos, 10, 0, 1, 1);

            float distanceFromSourceToMouse = DottedLine.scrapV1.length();
            dottedLineMouse.angle = MathHelp.VectorToAng(DottedLine.scrapV1);

            // A zero vector has no direction to normalise, so nothing is drawn when both points
            // match.
            if (DottedLine.scrapV1.isZero() == false)
            {
                dottedLineMouse.pos.set(endPos);
                // Marks are one sprite width apart. For a distance of 250 and a width of 20,
                // numOfMarks is 12 and the loop draws 13 marks.
                int numOfMarks = (int)(distanceFromSourceToMouse / dottedLineMouse.getWidth());
                DottedLine.scrapV1.normalize();
                DottedLine.scrapV1.multiply(dottedLineMouse.getWidth());
                dottedLineMouse.angle = MathHelp.VectorToAng(DottedLine.scrapV1) * 57.29578f;

                // Alpha is 0.8 at 1000 units or more. Below that it goes from 0.3 at zero distance
                // upward, so 500 units gives Lerp(0.3, 0.8, 0.5) = 0.55.
                float maxAlpha = 0.8f;
                float alpha = maxAlpha;

                float transparetDist = 1000;
                if (distanceFromSourceToMouse < transparetDist)
                {
                    alpha = MathHelp.Lerp(0.3f, maxAlpha, distanceFromSourceToMouse / transparetDist);
                }

                dottedLineMouse.SetColor(newColor.r, newColor.g, newColor.b, alpha);

                // Drawing starts at endPos and subtracts one width-long step per mark, so the
                // chain walks back toward startPos.
                for (int i = 0; i < numOfMarks + 1; i++)
                {
                    dottedLineMouse.Draw();

                    dottedLineMouse.pos.subtract(DottedLine.scrapV1);
                }
            }
        }
    }

    /// <summary>
    /// Chooses, updates and draws the custom mouse cursor sprite in screen space, and shows the
    /// Unity cursor object only on frames where the sprite was drawn. The system cursor is always
    /// hidden.
    /// </summary>
    public override void DrawCursor()
    {
        UnityEngine.Cursor.visible = false;

        bool restore_isUI = BatchQuad.isUI;

        BatchQuad.isUI = true;

        // Set true only where mouseCursor.Draw runs; it decides the active state of
        // MouseCursor.unityCursor at the end.
        bool drawUnityCursor = false;

        // ui
        if (loadState < 10 || editorDrawMenus == false)
        {
        }
        else
        {

            // Editor cursor choice is a priority chain: focus button, eraser, dropper, hovered
            // scene object, mouse outside the scene menu, grabbed object, object to place, then
            // regular.
            if (editorActive == true)
            {
                CollHelp.resultCollHit.Reset();
                // whereMouseAt is the value stored by the editor renderers on their last
                // menu-enabled frame.
                bool mouseOverScene = CollHelp.PointRectHit(whereMouseAt, vectSceneMenu);


                // The position is saved because the next steps switch mouseCursor to another
                // sprite object, and the new one must take over the old position.
                float restoreX = mouseCursor.pos.x;
                float restoreY = mouseCursor.pos.y;

                // prune cursor for menu open
                if (focusButtonFromMenus != null)
                {
                    mouseCursor = mouseCursorRegular;
                }
                else if (editorEraserMode == true)
                {
                    mouseCursor = mouseCursorEraser;
                }
                else if (editorDropperMode == true)
                {
                    mouseCursor = mouseCursorDropper;
                }
                else if (EditorSceneMenu.staticThis.hoverObj != null)
                {
                    mouseCursor = mouseCursorRegular;
                }
                else if (mouseOverScene == false)
                {
                    mouseCursor = mouseCursorRegular;
                }
                else if(objToPlaceGrabbed != null)
                {
                    mouseCursor = mouseCursorHandDrop;
                }
                else if( objToPlace !=  null)
                {
                    // With a mouse button held, a flood-fill object shows the pour bucket when a
                    // pour is active, or the pointing hand otherwise.
                    if (UnityEngine.Input.GetMouseButton(0) ||
                        UnityEngine.Input.GetMouseButton(1) )
                    {
                        if (objToPlace.gameplayRefObj.editorFloodFill == true && EditorToolNewFlood.staticThis.PourIsActive() == true)
                        {
                            mouseCursor = mouseCursorPaintBucketPour;
                        }
                        else
                        {
                            mouseCursor = mouseCursorHandPoint; // Not Hold!!!
                        }
                    }
                    else if (objToPlace.gameplayRefObj.editorFloodFill == true && EditorToolNewFlood.staticThis.FloodToggledOn() == true )
                    {
                        mouseCursor = mouseCursorPaintBucket;
                    }
                    // place 1 and forget it
                    else if (objToPlace.gameplayRefObj.editorSinglePlacement == false)
                    {
                        mouseCursor = mouseCursorHandPointUp; // point up slow 
                    }
                    else
                    {
                        mouseCursor = mouseCursorHandHold; // standard hold
                    }
                }
                else
                {
                    mouseCursor = mouseCursorRegular;
                }

                // Copy the saved position into whichever cursor was chosen.
                mouseCursor.pos.x = restoreX;
                mouseCursor.pos.y = restoreY;

                mouseCursor.Update(menuFrameTime);
                // The regular cursor is scaled to 2 on every editor frame.
                mouseCursorRegular.Scale(2);


                // With pad input the editor cursor is not drawn, and the Unity cursor object stays
                // off.
                if (MainPlayerUsingPadInput() == false)
                {
                    mouseCursor.Draw();
                    drawUnityCursor = true;
                }

            }
            else
            {
                // Outside the editor the regular cursor is always used.
                mouseCursor = mouseCursorRegular;

                mouseCursor.Update(menuFrameTime);

                // draw secondary cursor
                if ( mouseDrawCursorReset == true && snapMenuCursorToMouse == true )
                {
                    // Squared distance is compared, so 5000 means about 70.7 units. Near the
                    // player during running gameplay with no menu, the cursor is drawn at scale 1
                    // instead of 2.
                    float dist = Vec2.distanceSquared(CurrentPlayer().pos, mouseCursor.pos);
                    if( dist < 5000 && LevelGameplayRunning() == true && currentMenu == null )
                    {
                        mouseCursorRegular.Scale(1);
                    }
                    else
                    {
                        mouseCursorRegular.Scale(2);
                    }


                    // Only desktop PCs draw the cursor. In menus, in the story helper or when
                    // gameplay is not running it is drawn when mouse is awake or any player uses
                    // mouse or keyboard.
                    if (IsDesktopPC() == true )
                    {
                        // in menus or in super frame
                        if (inMenus() == true || storySuperHelper != null || LevelGameplayRunning() == false )
                        {
                            bool mouseUsedInLocalOrOnlineMP = false;
                            for (int cType = 0; cType < controlTypePlayer.Length; cType++)
                            {
                                if (controlTypePlayer[cType] == ControlType.Mouse ||
                                    controlTypePlayer[cType] == ControlType.Keyboard)
                                {
                                    mouseUsedInLocalOrOnlineMP = true;
                                }
                            }
                            if (
                                (storySuperHelper == null || storySuperHelper.CanDrawMouse() == true) &&
                                (mouseUsedInLocalOrOnlineMP == true || mouseAwake == true) // awake for in online MP menu! bug fix
                               )
                            {
                                mouseCursor.Draw();
                                drawUnityCursor = true;
                            }
                        }
                        else
                        {
                            if (dpadTouchControls == true)
                            {
                            }
                            else if (mouseDestinationControls == true)
                            {
                                bool mouseUsedInLocalOrOnlineMP = false;
                                for (int cType = 0; cType < controlTypePlayer.Length; cType++)
                                {
                                    if (controlTypePlayer[cType] == ControlType.Mouse ||
                                        controlTypePlayer[cType] == ControlType.Keyboard)
                                    {
                                        mouseUsedInLocalOrOnlineMP = true;
                                    }
                                }
                                if (mouseUsedInLocalOrOnlineMP == true || mouseAwake == true) // awake for in online MP menu! bug fix
                                {
                                    mouseCursor.Draw();
                                    drawUnityCursor = true;
                                }

                                // The dotted line goes from the player's camera-space position to
                                // the cursor, only with no open menu and when the main player uses
                                // the mouse.
                                if (drawDottedLine == true && currentMenu == null && controlTypePlayer[controlTypeMainPlayer] == ControlType.Mouse)
                                {
                                    PigGameObj.PrepScrapDrawVecsCameraPos(CurrentPlayer().pos);
                                    DrawDottedLine(PigGameObj.scrapDrawVecCam, mouseCursor.pos,
                                                   UnityEngine.Color.white);
                                }

                            }
                        }


                    }
                }


                // Setting this true means the cursor block above runs on later frames unless other
                // code clears the flag again.
                mouseDrawCursorReset = true;
            }

            // do this anytime
            mouseCursor.PostDraw();


        }



        // The Unity cursor object follows drawUnityCursor, so it is off on any frame where the
        // sprite was not drawn.
        if (MouseCursor.unityCursor != null)
            MouseCursor.unityCursor.gameObject.SetActive(drawUnityCursor);
        



        BatchQuad.isUI = restore_isUI;
    }

    /// <summary>
    /// True only on the world map when the map player's last touched object reports the player
    /// inside its tile.
    /// </summary>
    public bool MapPlayerOnLevelNode()
    {
        if( mapActive == MAP_STATUS.WORLD && 
            mapPlayerNew != null &&
            mapPlayerNew.lastTouchObj != null && 
            mapPlayerNew.lastTouchObj.playerInTile == true )
            return true;

        return false;
    }


    // run this only at start or when flags change
    public void UpdateIfLevelGameplayRunning()
    {
        // LevelGameplayRunning returns this cached value, so it stays unchanged until this is
        // called again.
        isLevelGameplayRunning = CheckLevelGameplayRunning();
    }

    /// <summary>
    /// Order matters: the fake-unlock flag wins over everything, then the editor always reads as
    /// not running, then the world map has its own rules.
    /// </summary>
    public bool CheckLevelGameplayRunning()
    {
        if (UnlockBaseObj.fakeUnlockBeforeLevel == true)
            return true;

        if (PigGameBase.editorActive)
            return false;

        // On the world map gameplay runs unless talking is active, a menu is open or menu frame
        // time is paused.
        if (mapActive == MAP_STATUS.WORLD)
        {
            if (mapHudObj.TalkingActive() == true || currentMenu != null)
            {
                return false;
            }
            return !menuFrameTime.Paused();
        }

        // In a level every listed condition must hold; an open menu, a reached goal or an active
        // win screen each make it false.
        return !GameplayPaused() &&
               !LevelStartScreenActive() &&
               currentMenu == null &&
               !LevelGoalReached() &&
               !winScreen.MenuActive();
    }

    // we need to see when combat mode has won
    public bool CheckLevelGameplayRunningSpecial()
    {
        // Same as CheckLevelGameplayRunning, except a level does not check open menus, a reached
        // goal or the win screen. It therefore stays true after the goal is reached.
        if (UnlockBaseObj.fakeUnlockBeforeLevel == true)
            return true;

        if (PigGameBase.editorActive)
            return false;

        if (mapActive == MAP_STATUS.WORLD)
        {
            if (mapHudObj.TalkingActive() == true || currentMenu != null)
            {
                return false;
            }
            return !menuFrameTime.Paused();
        }

        return !GameplayPaused() &&
               !LevelStartScreenActive();
    }

    /// <summary>
    /// True when the game mode's goal type is a movie goal; always false in the editor.
    /// </summary>
    public bool StoryMoviePlaying()
    {
        if (PigGameBase.editorActive)
            return false;

        return GetCurrentGameMode().goalType == LevelObj.GOAL_MOVIE;
    }

    /// <summary>
    /// Returns the cache set by UpdateIfLevelGameplayRunning rather than checking again.
    /// </summary>
    public override bool LevelGameplayRunning()
    {
        return isLevelGameplayRunning;
    }

    public bool LevelStartScreenActive()
    {
        return startScreen.MenuActive();
    }

    /// <summary>
    /// Moves play from a level back to the world map: level players are deactivated, the map player
    /// is activated, map status and camera are reset, and world indices are refreshed from the
    /// current map.
    /// </summary>
    void ReturnToMap()
    {
        // Null slots are skipped here, but the collision loop below calls CollOn on every slot.
        for (int i = 0; i < playerList.Length; i++)
        {
            if (playerList[i] != null)
            {
                playerList[i].activeInLevel = false;
            }
        }
        mapPlayerNew.activeInLevel = true;
        movieActive = false;

        gameModeLevelGoalTime = 0;


        // Single-player campaigns and non-game launch types go to the single-player world and
        // reset the map; the campaign is also set back to single player. Other cases go to the
        // multiplayer world.
        if (gameCampaign == GAME_CAMPAIGN.SINGLE_PLAYER ||
            launchLevelType != LAUNCH_TYPE.GAME )
        {
            mapActive = MAP_STATUS.WORLD;
            gameCampaign = GAME_CAMPAIGN.SINGLE_PLAYER; // revert to single player when done with basement!!!
            
            // reset level to start position
            if(currentMapNew != null )
                currentMapNew.MapReset();
        }
        else
        {
            mapActive = MAP_STATUS.WORLD_MP;
        }

        // The camera is reset, placed at mapCameraPos, and its target is moved by half the game
        // width and height.
        camera2D.ResetNewLevel();
        camera2D.Pos(mapCameraPos);
        camera2D.targetPos.add(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
        camera2D.followPlayer1 = true;
        mapPlayerNew.CollOn(true);
        mapPlayerNew.ReturnToMap();

        // The playground flag is true only when the map file name contains demoLevelFileName; a
        // null map or file name gives false.
        if (currentMapNew != null && currentMapNew.levelFileName != null && currentMapNew.levelFileName.Contains(demoLevelFileName) == true)
        {
            insidePlayground = true;
        }
        else
        {
            insidePlayground = false;
        }

        if (currentMapNew != null)
        {
            // The world index is worked out from the previous index and the map file name, then
            // copied to the map along with its world type.
            worldIndexMap = getWorldIndex(worldIndexMap, currentMapNew.levelFileName);
            areaIndexMap = currentMapNew.gameMode.areaType;
            currentMapNew.worldIndexLevel = worldIndexMap;
            currentMapNew.worldType = MenuSoloStart.ConvertWorldIndexBasic(worldIndexMap);
        }

        UpdateZoomPlayer();

        // Slot 4 of playerListAll is set to the map player, and every level player's collision is
        // turned off.
        playerListAll[4] = mapPlayerNew;
        for (int i = 0; i < playerList.Length; i++)
        {
            playerList[i].CollOn(false);
        }

        // basement hazard needs to be turn back off!
        if (currentMapNew != null && currentMapNew.worldIndexLevel != 11)
        {
            // The creepy overlay is cleared for every world index other than 11, and is left alone
            // for 11 or when there is no map.
            SetCreepyOverlayAlpha(0);
        }

    }

}
