/*
 * Adds input routing, editor object handling, pausing and progress bookkeeping to MidGame. Button
 * queries poll every valid Rewired player for a named action. Touch, key and scroll events go to
 * the level editor while it is active; otherwise they go first to the base menus and then, when no
 * menu is open, to the HUD. In the editor, objToPlace points either at the persistent selection
 * (objToPlaceSelected) or at a temporary grabbed copy (objToPlaceGrabbed), and the reset, grab and
 * drop methods keep that pointer in step. Progress lookups key level records by the current map's
 * file name followed by the level name, so they depend on currentMapNew and worldIndexMap being
 * set first.
 */
using System.Runtime.CompilerServices;
using Rewired;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public sealed partial class MidGame : PigGameBase
{
    /// <summary>
    /// Walks every Rewired player slot, skips slots IsValidPlayer rejects, and returns true on the
    /// first one whose "Pause" action went down this frame. With no players it returns false.
    /// </summary>
    public bool ButtonPauseWasPressed()
    {
        for (int i = 0; i < ReInput.players.playerCount; i++)
        {
            if (IsValidPlayer(i) && ReInput.players.GetPlayer(i).GetButtonDown("Pause"))
            {
                return true;
            }
        }
        return false;
    }

    public bool ButtonBackWasPressed()
    {
        for (int i = 0; i < ReInput.players.playerCount; i++)
        {
            if (IsValidPlayer(i) && ReInput.players.GetPlayer(i).GetButtonDown("Back"))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same polling as the pause check, but it reads the "Pearls" action, which the pearl menu
    /// check uses.
    /// </summary>
    public bool ButtonMapWasPressed()
    {
        for (int i = 0; i < ReInput.players.playerCount; i++)
        {
            if (IsValidPlayer(i) && ReInput.players.GetPlayer(i).GetButtonDown("Pearls"))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Reads "DisguiseRight"; the disguise check pairs it with the "DisguiseLeft" poll below.
    /// </summary>
    public bool ButtonDisguiseNextWasPressed()
    {
        for (int i = 0; i < ReInput.players.playerCount; i++)
        {
            if (IsValidPlayer(i) && ReInput.players.GetPlayer(i).GetButtonDown("DisguiseRight"))
            {
                return true;
            }
        }
        return false;
    }

    public bool ButtonDisguisePrevWasPressed()
    {
        for (int i = 0; i < ReInput.players.playerCount; i++)
        {
            if (IsValidPlayer(i) && ReInput.players.GetPlayer(i).GetButtonDown("DisguiseLeft"))
            {
                return true;
            }
        }
        return false;
    }

    public bool ButtonRemoveWasPressed()
    {
        for (int i = 0; i < ReInput.players.playerCount; i++)
        {
            if (IsValidPlayer(i) && ReInput.players.GetPlayer(i).GetButtonDown("Remove"))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The O button shares its state with the menu confirm input.
    /// </summary>
    public bool ButtonOPressed()
    {
        return MenuConfirmPressed();
    }

    public bool ButtonUPressed()
    {
        return false;
    }

    public bool ButtonYPressed()
    {
        return false;
    }

    /// <summary>
    /// Only the editor handles key releases. Releasing either Alt key ends dropper mode whether or
    /// not a menu used the key, so the next Alt pick plays its pickup sound again. If no menu
    /// handled the release, a backquote closes an open expander and counts as handled.
    /// </summary>
    public override bool keyUp(KeyCode keycode)
    {
        if (editorActive)
        {
            bool handled = EditorKeyUp(keycode);
            if (keycode == KeyCode.LeftAlt || keycode == KeyCode.RightAlt)
            {
                editorDropperModeStarted = false;
            }
            if (!handled)
            {
                if (focusButtonFromMenus != null && focusButtonFromMenus.isToggledOn && keycode == KeyCode.BackQuote)
                {
                    focusButtonFromMenus.ToggleSet(false);
                    return true;
                }
            }
            return handled;
        }
        return false;
    }

    /// <summary>
    /// Events are ignored until content has loaded. In the editor, the info button is refreshed
    /// with the count of selected objects before the release is passed on.
    /// </summary>
    public override bool touchUp(int screenX, int screenY, int pointer, int button)
    {
        if (!contentLoaded)
        {
            return false;
        }
        if (editorActive)
        {
            editorToolMenu.infoButtonSelectedUpdate(editorLevelObj.objList.RecurseSelectCount());
            bool handled = EditorTouchUp(screenX, screenY, pointer, button);
            return handled;
        }
        // Base menus get the event before the HUD, and the HUD only sees it when no menu is open.
        if (base.touchUp(screenX, screenY, pointer, button))
        {
            return true;
        }
        if (!inMenus() && hudObj.touchUp(screenX, screenY, pointer, button))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// In the editor, a press that no editor handler used is still reported as handled when an
    /// expander is toggled open and the cursor is outside its scroll width. Outside the editor the
    /// order matches touchUp: base first, then the HUD only when no menu is open.
    /// </summary>
    public override bool touchDown(int screenX, int screenY, int pointer, int button)
    {
        if (!contentLoaded)
        {
            return false;
        }
        if (editorActive)
        {
            bool handled = EditorTouchDown(screenX, screenY, pointer, button);
            if (!handled)
            {
                if (focusButtonFromMenus != null)
                {
                    ExpanderVertical expanderVertical = focusButtonFromMenus;
                    if (expanderVertical.isToggledOn && !expanderVertical.MouseInsideExpanderScrollWidth())
                    {
                        return true;
                    }
                }
            }
            return handled;
        }
        if (base.touchDown(screenX, screenY, pointer, button))
        {
            return true;
        }
        if (!inMenus() && hudObj.touchDown(screenX, screenY, pointer, button))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Drags follow the same path as presses, except that the editor result is returned directly
    /// with no expander check.
    /// </summary>
    public override bool touchDragged(int screenX, int screenY, int pointer)
    {
        if (!contentLoaded)
        {
            return false;
        }
        if (editorActive)
        {
            return EditorTouchDragged(screenX, screenY, pointer);
        }
        if (base.touchDragged(screenX, screenY, pointer))
        {
            return true;
        }
        if (!inMenus() && hudObj.touchDragged(screenX, screenY, pointer))
        {
            return true;
        }
        return false;
    }

    private void ClearControllerInput()
    {
    }

    /// <summary>
    /// While editing, MidGame processes input itself instead of whatever processor the base picks.
    /// </summary>
    public override JamInputProcessor getProcessor()
    {
        if (editorActive)
        {
            return this;
        }
        return base.getProcessor();
    }

    /// <summary>
    /// Finds the first selected object by walking the editor object list recursively, starting from
    /// no match, and stores it in the static firstObjectSelected.
    /// </summary>
    public static void OutsideSetFirstSelected()
    {
        EditObj matchingObj = null;
        firstObjectSelected = editorLevelObj.objList.RecurseFirstSelectedObj(matchingObj);
        matchingObj = null;
    }

    /// <summary>
    /// Rebuilds the selection as a fresh EditorObjToPlace that keeps the old class type and
    /// animation index. It falls back to class 1 and index 0 when there is no selection or it has
    /// no gameplay object. The old gameplay object is marked deleted before it is replaced.
    /// editorSoundsInternal is false during the rebuild and always ends as true.
    /// </summary>
    public void ResetObjToPlace()
    {
        editorSoundsInternal = false;
        int classType = 1;
        int numToPlay = 0;
        if (objToPlaceSelected != null && objToPlaceSelected.gameplayRefObj != null)
        {
            classType = objToPlaceSelected.gameplayClassType;
            numToPlay = objToPlaceSelected.GetCurrentAnimIndexEditor();
            if (objToPlaceSelected.gameplayRefObj != null)
            {
                objToPlaceSelected.gameplayRefObj.SetDeleted();
            }
        }
        objToPlaceSelected = new EditorObjToPlace();
        objToPlaceSelected.SetClassType(classType);
        // The new object is cycled forward once per step and then given the index explicitly. For
        // example, index 3 gives three CycleAnimsEditor(1) calls followed by
        // SetCurrentAnimIndexEditor(3).
        for (int i = 0; i < numToPlay; i++)
        {
            objToPlaceSelected.CycleAnimsEditor(1);
        }
        objToPlaceSelected.SetCurrentAnimIndexEditor(numToPlay);
        editorLevelObj.currentGameplayClass = objToPlaceSelected.gameplayClassType;
        ClearObjToPlaceGrabbed();
        objToPlace = objToPlaceSelected;
        editorSoundsInternal = true;
    }

    /// <summary>
    /// Makes the selection match matchingObj. A new EditorObjToPlace is built only when objToPlace
    /// is null or its class type differs; otherwise the existing one is reused. With a null
    /// matchingObj, only the grabbed object is cleared and objToPlace is pointed back at the
    /// selection.
    /// </summary>
    public void ResetObjToPlace(EditObj matchingObj)
    {
        if (matchingObj != null)
        {
            if (objToPlace == null || objToPlace.gameplayClassType != matchingObj.gameplayClassType)
            {
                if (objToPlace != null && objToPlaceSelected.gameplayRefObj != null)
                {
                    objToPlaceSelected.gameplayRefObj.SetDeleted();
                }
                objToPlaceSelected = new EditorObjToPlace();
                objToPlaceSelected.SetClassType(matchingObj.gameplayClassType);
            }
            // Properties are copied only when the selection has a gameplay object. That copy
            // covers the animation index, gameplay data, colour, scale and angle, but not idLevel
            // or objName. Deleted(false) then makes the object live again.
            if (objToPlaceSelected.gameplayRefObj != null)
            {
                editorSoundsInternal = false;
                editorLevelObj.currentGameplayClass = matchingObj.gameplayClassType;
                int currentAnimIndexEditor = matchingObj.GetCurrentAnimIndexEditor();
                for (int i = 0; i < currentAnimIndexEditor; i++)
                {
                    objToPlaceSelected.CycleAnimsEditor(1);
                }
                objToPlaceSelected.SetCurrentAnimIndexEditor(currentAnimIndexEditor);
                objToPlaceSelected.gameplayRefObj.Copy(matchingObj.gameplayRefObj);
                objToPlaceSelected.SetColor(matchingObj.color);
                objToPlaceSelected.scale.set(matchingObj.scale);
                objToPlaceSelected.angle = matchingObj.angle;
                objToPlaceSelected.Deleted(false);
                editorSoundsInternal = true;
            }
        }
        ClearObjToPlaceGrabbed();
        objToPlace = objToPlaceSelected;
    }

    /// <summary>
    /// Launches a falling copy at copyObj's gameplay position with its class, id, name and
    /// animation. If the launched object gets no gameplay object after SetClassType, it is deleted
    /// instead of falling. copyObj must be non-null.
    /// </summary>
    public void CreateEditorObjToFall(EditObj copyObj)
    {
        if (copyObj.gameplayRefObj == null)
        {
            return;
        }
        EditorObjToFall editorObjToFall = EditorObjToFall.Launch(copyObj.gameplayRefObj.pos);
        editorObjToFall.SetClassType(copyObj.gameplayClassType);
        editorObjToFall.pos.set(copyObj.gameplayRefObj.pos);
        editorObjToFall.idLevel = copyObj.idLevel;
        editorObjToFall.objName = copyObj.objName;
        if (editorObjToFall.gameplayRefObj != null)
        {
            editorObjToFall.SetCurrentAnimIndexEditor(copyObj.GetCurrentAnimIndexEditor());
            editorObjToFall.gameplayRefObj.Copy(copyObj.gameplayRefObj);
            editorObjToFall.StartFalling();
            return;
        }
        editorObjToFall.SetDeleted();
    }

    /// <summary>
    /// Leaves a falling copy of the grabbed object behind, plays the place sound only in the simple
    /// editor, and deletes the grabbed gameplay object. objToPlace returns to the selection even
    /// when nothing was grabbed.
    /// </summary>
    public void DropObjToPlaceGrabbed()
    {
        if (objToPlaceGrabbed != null)
        {
            CreateEditorObjToFall(objToPlaceGrabbed);
            if (objToPlaceGrabbed.gameplayRefObj != null)
            {
                if (staticMidGame.editorActiveSimple)
                {
                    PigGameObj.PlaySoundLevelEditor(EDITOR_PLACE_OBJECT_SOUND);
                }
                objToPlaceGrabbed.gameplayRefObj.SetDeleted();
            }
            objToPlaceGrabbed = null;
        }
        objToPlace = objToPlaceSelected;
    }

    /// <summary>
    /// Like the drop, but without the falling copy or the sound.
    /// </summary>
    public void ClearObjToPlaceGrabbed()
    {
        if (objToPlaceGrabbed != null)
        {
            if (objToPlaceGrabbed.gameplayRefObj != null)
            {
                objToPlaceGrabbed.gameplayRefObj.SetDeleted();
            }
            objToPlaceGrabbed = null;
        }
        objToPlace = objToPlaceSelected;
    }

    /// <summary>
    /// Replaces any grabbed object with a copy of matchingObj, which must be non-null. Unlike
    /// ResetObjToPlace, this copy also takes idLevel and objName. objToPlace switches to the
    /// grabbed copy and the grab sound plays only when the new object has a gameplay object.
    /// </summary>
    public void GetNewObjToPlaceGrabbed(EditObj matchingObj)
    {
        if (objToPlaceGrabbed != null && objToPlaceGrabbed.gameplayRefObj != null)
        {
            objToPlaceGrabbed.gameplayRefObj.SetDeleted();
        }
        objToPlaceGrabbed = new EditorObjToPlace();
        objToPlaceGrabbed.SetClassType(matchingObj.gameplayClassType);
        if (objToPlaceGrabbed.gameplayRefObj != null)
        {
            editorLevelObj.currentGameplayClass = matchingObj.gameplayClassType;
            objToPlaceGrabbed.SetCurrentAnimIndexEditor(matchingObj.GetCurrentAnimIndexEditor());
            objToPlaceGrabbed.gameplayRefObj.Copy(matchingObj.gameplayRefObj);
            objToPlaceGrabbed.SetColor(matchingObj.color);
            objToPlaceGrabbed.scale.set(matchingObj.scale);
            objToPlaceGrabbed.angle = matchingObj.angle;
            objToPlaceGrabbed.idLevel = matchingObj.idLevel;
            objToPlaceGrabbed.objName = matchingObj.objName;
            objToPlaceGrabbed.Deleted(false);
            objToPlace = objToPlaceGrabbed;
            if (staticMidGame.editorActiveSimple)
            {
                PigGameObj.PlaySoundLevelEditor(EDITOR_GRAB_SOUND);
            }
        }
    }

    /// <summary>
    /// Picks the object under the cursor and makes it the selection. The screen cursor is truncated
    /// to integers, mapped into world space through the inverse camera transform, and truncated
    /// again.
    /// </summary>
    public void DropperPickNewObj()
    {
        int cursorX = (int)InputUpdater.getX();
        int cursorY = (int)GetInputY();
        PigGameObj.scrapDrawVec1.set(cursorX, cursorY);
        PigGameObj.PrepScrapDrawVecsCameraPosInverse2(PigGameObj.scrapDrawVec1);
        cursorX = (int)PigGameObj.scrapDrawVec1.x;
        cursorY = (int)PigGameObj.scrapDrawVec1.y;
        float pickX = cursorX;
        float pickY = cursorY;
        // Snapping uses the grid of the current objToPlace when there is one, and the editor
        // gridSize with no offset otherwise.
        float snapGrid = gridSize;
        float snapGridAdd = 0f;
        if (objToPlace != null)
        {
            snapGrid = objToPlace.gridSize;
            snapGridAdd = objToPlace.gridSizeAdd;
        }
        if (snapToGrid)
        {
            pickX = PigGameObj.FloatSnapToGrid(cursorX, snapGrid, snapGridAdd);
            pickY = PigGameObj.FloatSnapToGrid(cursorY, snapGrid, snapGridAdd);
        }
        EditObj matchingObj = null;
        // Layers are searched in array order and the first match wins. The simple editor searches
        // only with RecurseFindMatchPosAny. The full editor first tries RecurseFindMatchPos on
        // every layer and falls back to the Any search only when that finds nothing.
        if (staticMidGame.editorActiveSimple)
        {
            for (int i = 0; i < editorLevelObj.layerArray.Length && matchingObj == null; i++)
            {
                if (editorLevelObj.layerArray[i] != null)
                {
                    matchingObj = editorLevelObj.layerArray[i].RecurseFindMatchPosAny(null, pickX, pickY);
                }
            }
        }
        else
        {
            for (int j = 0; j < editorLevelObj.layerArray.Length && matchingObj == null; j++)
            {
                if (editorLevelObj.layerArray[j] != null)
                {
                    matchingObj = editorLevelObj.layerArray[j].RecurseFindMatchPos(null, pickX, pickY);
                }
            }
            if (matchingObj == null)
            {
                for (int k = 0; k < editorLevelObj.layerArray.Length && matchingObj == null; k++)
                {
                    if (editorLevelObj.layerArray[k] != null)
                    {
                        matchingObj = editorLevelObj.layerArray[k].RecurseFindMatchPosAny(null, pickX, pickY);
                    }
                }
            }
        }
        // Objects flagged editorNeverUserPlaced cannot be picked, and the simple editor also
        // refuses class type 10.
        if (matchingObj == null || matchingObj.gameplayRefObj.editorNeverUserPlaced)
        {
            return;
        }
        if (editorActiveSimple && matchingObj.gameplayClassType == 10)
        {
            return;
        }
        int currentAnimIndexEditor = matchingObj.GetCurrentAnimIndexEditor();
        int placeAnimIndex = -1;
        if (objToPlace != null)
        {
            placeAnimIndex = objToPlace.GetCurrentAnimIndexEditor();
        }
        // The pickup sound plays only for a new pick: a different class, a different animation, or
        // the first pick since Alt was released. Repeated picks of the same object while Alt stays
        // held are silent.
        if (objToPlace == null || objToPlace.gameplayClassType != matchingObj.gameplayClassType || !editorDropperModeStarted || currentAnimIndexEditor != placeAnimIndex)
        {
            if (staticMidGame.editorActiveSimple)
            {
                PigGameObj.PlaySoundLevelEditor(VACUUM_SUCK_BALL_SOUND);
            }
        }
        mouseCursorDropper.PlayIfStoppedAnim();
        ResetObjToPlace(matchingObj);
        editorUsedDropper = true;
        editorDropperModeStarted = true;
    }

    /// <summary>
    /// Only the editor handles key presses. While either Alt key is held, every key press triggers
    /// a dropper pick and is reported as handled.
    /// </summary>
    public override bool keyDown(KeyCode keycode)
    {
        if (!editorActive)
        {
            return false;
        }
        bool handled = false;
        if (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt))
        {
            DropperPickNewObj();
            handled = true;
        }
        else if (focusButtonFromMenus == null)
        {
            // The key is offered to each editor menu except the current one, and the loop stops at
            // the first menu that takes it. This is skipped while an expander has focus.
            for (int i = 0; i < editorMenus.Length && !handled; i++)
            {
                if (editorMenus[i] != currentMenu && editorMenus[i] != null)
                {
                    handled = (handled || editorMenus[i].keyDown(keycode));
                }
            }
        }
        if (!handled)
        {
            if (focusButtonFromMenus == null)
            {
                // This checks whether Space is held, not the pressed key. Any unhandled press
                // while Space is down resets the camera.
                if (Input.GetKey(KeyCode.Space))
                {
                    EditorCameraReset();
                }
            }
        }
        return handled;
    }

    /// <summary>
    /// Moves the camera to the first selected object, or to the origin when nothing is selected,
    /// and forces zoom to 1.
    /// </summary>
    public void EditorCameraReset()
    {
        if (editorActive)
        {
            EditObj matchingObj = null;
            firstObjectSelected = editorLevelObj.objList.RecurseFirstSelectedObj(matchingObj);
            if (firstObjectSelected != null)
            {
                trashVect.set(firstObjectSelected.pos);
                // Half the game size is subtracted from the object's position. For example, an
                // object at (1000, 600) with a 1920 by 1080 game gives a camera position of (40,
                // 60).
                trashVect.x -= GameWidth * 0.5f;
                trashVect.y -= GameHeight * 0.5f;
            }
            else
            {
                trashVect.set(0f);
            }
            camera2D.Pos(trashVect);
            camera2D.ZoomForce(1f);
        }
    }

    public override bool keyTyped(char arg0)
    {
        return false;
    }

    public override bool mouseMoved(int arg0, int arg1)
    {
        return base.mouseMoved(arg0, arg1);
    }

    /// <summary>
    /// Unlike keyDown, releases are offered to every editor menu, the current one included, and the
    /// loop stops at the first menu that handles one.
    /// </summary>
    public bool EditorKeyUp(KeyCode keycode)
    {
        bool handled = false;
        for (int i = 0; i < editorMenus.Length && !handled; i++)
        {
            if (editorMenus[i] != null)
            {
                handled = (handled || editorMenus[i].keyUp(keycode));
            }
        }
        return handled;
    }

    /// <summary>
    /// Each message helper posts only when the main editor menu is the one in slot 0.
    /// </summary>
    public void LayerWarningMessageAdd(string objName)
    {
        if (editorMenuMain == editorMenus[0])
        {
            editorMenuMain.NewMessage("Hold Shift to modify " + objName + ".");
        }
    }

    public void LoadWarningMessageAdd(string objName)
    {
        if (editorMenuMain == editorMenus[0])
        {
            string message = "Errors. Not everything was loaded correctly.";
            if (EditObjList.lastLoadedObj != null)
            {
                message = string.Concat(new object[]
                {
                    message,
                    "Died on obj, idLevel ",
                    EditObjList.lastLoadedObj.idLevel,
                    " name ",
                    EditObjList.lastLoadedObj.objName
                });
            }
            editorMenuMain.NewMessage(message);
        }
    }

    public void MouseWheelMessageAdd()
    {
        // A new hint is posted only when messageTimer is at or below zero.
        if (editorMenuMain == editorMenus[0] && editorMenuMain.messageTimer <= 0f)
        {
            editorMenuMain.NewMessage("Scroll mouse wheel to see more items in this list.");
        }
    }

    public void TooManyTypeObjects()
    {
        if (editorMenuMain == editorMenus[0])
        {
            editorMenuMain.NewMessage("Too many of that type of object.");
        }
    }

    public void HoldToLockMessage()
    {
        if (editorMenuMain == editorMenus[0])
        {
            editorMenuMain.NewMessage("Hold shift to lock your direction.");
        }
    }

    /// <summary>
    /// Only the editor uses scrolling. Input is throttled: a scroll acts only after readInputTimer
    /// exceeds readInputTime, which resets the timer. Scrolling applies when tool slot 1 is on, or
    /// when slot 0 is on and the current class has no smart-new behaviour.
    /// </summary>
    public override bool scrolled(int arg0, bool keyboardUsed)
    {
        if (!editorActive)
        {
            return false;
        }
        bool result = false;
        if (readInputTimer > readInputTime)
        {
            readInputTimer = 0f;
            if (objToPlace != null)
            {
                if (toolButtonTracker[1].toolButton.isToggledOn || (toolButtonTracker[0].toolButton.isToggledOn && !EditorToolNew.DoesSmartNew(editorLevelObj.currentGameplayClass)))
                {
                    // The scroll amount is negated, so arg0 = 1 cycles by -1. The hovered object
                    // cycles too, and in that case editorSoundsInternal is turned off before the
                    // placed object cycles.
                    if (EditorSceneMenu.staticThis.hoverObj != null)
                    {
                        EditorSceneMenu.staticThis.hoverObj.CycleAnimsEditor(-arg0);
                        editorSoundsInternal = false;
                    }
                    // SmartCycle gets the first try. CycleAnimsEditor runs only when SmartCycle
                    // declines, and the result is true only if that fallback reports a change.
                    if (!objToPlace.SmartCycle(-arg0))
                    {
                        result = objToPlace.CycleAnimsEditor(-arg0);
                    }
                    editorSoundsInternal = true;
                }
            }
        }
        return result;
    }

    public bool EditorTouchDown(int screenX, int screenY, int pointer, int button)
    {
        // While any of the modifier keys is held, presses go to the tool in slot
        // 20 (Camera); without them, only button 2 reaches the tool menu. Always reports
        // unhandled.
        if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl) || Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt))
        {
            toolButtonTracker[20].touchDown(screenX, screenY, pointer, button);
        }
        else if (button == 2)
        {
            editorToolMenu.touchDown(screenX, screenY, pointer, button);
        }
        return false;
    }

    /// <summary>
    /// Drags reach the slot 20 tool only while Ctrl or Alt is held, and are always reported as
    /// unhandled.
    /// </summary>
    public bool EditorTouchDragged(int screenX, int screenY, int pointer)
    {
        if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl) || Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt))
        {
            toolButtonTracker[20].touchDragged(screenX, screenY, pointer);
        }
        return false;
    }

    /// <summary>
    /// Releases in the editor are always unhandled, so touchUp returns false there.
    /// </summary>
    public bool EditorTouchUp(int screenX, int screenY, int pointer, int button)
    {
        return false;
    }

    public bool EditorControllerButtonDown(int button)
    {
        return true;
    }

    /// <summary>
    /// On the world map or a menu level this opens the main pause menu. Inside a level it first
    /// copies the gameplay speed into the in-level pause menu. Editor-only launches inside a level
    /// return without opening a menu or pausing.
    /// </summary>
    public void StartPauseFromInGame()
    {
        if (mapActive == MidGame.MAP_STATUS.WORLD || menuLevelActive)
        {
            setCurrentMenu(pauseMenu);
        }
        else
        {
            if (EditorOnlyLevel())
            {
                return;
            }
            pauseMenuInGame.currentGameplaySpeedIndex = gameplaySpeedIndex;
            setCurrentMenu(pauseMenuInGame);
        }
        SetPause(true);
    }

    /// <summary>
    /// While the pearl menu is open, Pause is accepted even if CanPause would refuse. The pearl
    /// menu is switched off first and the pause menu then replaces it.
    /// </summary>
    private void CheckForGamePause()
    {
        if (CanPause() || pauseMenu.GetPearlMenu().MenuActive())
        {
            if (staticMidGame.ButtonPauseWasPressed())
            {
                if (pauseMenu.GetPearlMenu().MenuActive())
                {
                    pauseMenu.GetPearlMenu().SetState(MenuBase.STATE_OFF);
                }
                StartPauseFromInGame();
            }
        }
    }

    public bool EditorOnlyLevel()
    {
        return launchLevelType == MidGame.LAUNCH_TYPE.EDITOR_ACTION;
    }

    public bool PlayingCustomLevels()
    {
        return launchLevelType == MidGame.LAUNCH_TYPE.CUSTOM_LEVELS;
    }

    /// <summary>
    /// The Map button opens the pearl menu, paused, on the world map or a menu level, except in
    /// editor-only launches. Inside a level, the same button restarts the level.
    /// </summary>
    private void CheckForMenuPearl()
    {
        if (CanPause() || pauseMenu.MenuActive())
        {
            if (DoNotShowPearlMenu())
            {
                return;
            }
            if (staticMidGame.ButtonMapWasPressed())
            {
                if (mapActive == MidGame.MAP_STATUS.WORLD || menuLevelActive)
                {
                    if (EditorOnlyLevel())
                    {
                        return;
                    }
                    SetPause(true);
                    pauseMenu.GoToPearlMenu();
                }
                else
                {
                    pauseMenuInGame.RestartCurrentLevel();
                }
            }
        }
    }

    /// <summary>
    /// Multiplayer games ignore disguise buttons, and disguises change only on the world map or a
    /// menu level outside editor-only launches. An early return on the next button also skips the
    /// previous-button check in that frame.
    /// </summary>
    private void CheckForMenuDisguises()
    {
        if (CanPause() || pauseMenu.MenuActive())
        {
            if (gameCampaign == MidGame.GAME_CAMPAIGN.MULTIPLAYER)
            {
                return;
            }
            if (staticMidGame.ButtonDisguiseNextWasPressed())
            {
                if (mapActive != MidGame.MAP_STATUS.WORLD && !menuLevelActive)
                {
                    return;
                }
                if (EditorOnlyLevel())
                {
                    return;
                }
                pauseMenu.GoToNextDisguiseExternal();
            }
            if (staticMidGame.ButtonDisguisePrevWasPressed())
            {
                if (mapActive != MidGame.MAP_STATUS.WORLD && !menuLevelActive)
                {
                    return;
                }
                if (EditorOnlyLevel())
                {
                    return;
                }
                pauseMenu.GoToPrevDisguiseExternal();
            }
        }
    }

    private void CheckForScreenshot()
    {
        if (Input.GetKey(KeyCode.Alpha9))
        {
        }
    }

    /// <summary>
    /// Pausing is blocked while either win screen is active, a menu is set or was set, a movie
    /// plays, or the full-screen fade alpha is above zero.
    /// </summary>
    public bool CanPause()
    {
        if (winScreen.MenuActive() || winScreenMPWrap.MenuActive() || currentMenu != null || wasCurrentMenu || movieActive || fullscreenAlpha > 0f)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Does nothing in the editor or on a menu level. Pausing freezes the map and gameplay timers,
    /// notifies the current level if there is one, then pauses the music timer and manager.
    /// </summary>
    public void SetPause(bool value)
    {
        if (editorActive)
        {
            return;
        }
        if (menuLevelActive)
        {
            return;
        }
        if (value)
        {
            mapFrameTime.Pause();
            frameTime.Pause();
            if (CurrentLevel() != null)
            {
                CurrentLevel().onPause();
            }
            musicFrameTime.Pause();
            musicManager.onPause();
            return;
        }
        // Unpausing clears both HUD gamepad layouts and closes the menu before the timers resume.
        // Closing the menu through setCurrentMenu(null) also runs ReturnToAction.
        mapHudObj.ClearGamePadLayout();
        hudObj.ClearGamePadLayout();
        TurnOffPauseMenu();
        mapFrameTime.Unpause();
        frameTime.Unpause();
        if (CurrentLevel() != null)
        {
            CurrentLevel().onUnPause();
        }
        musicFrameTime.Unpause();
        musicManager.onUnPause();
    }

    /// <summary>
    /// isSettingMenu only detects re-entry and logs it; the call still proceeds. The outgoing menu
    /// is cleared of submenus and switched off, unless the new menu is its submenu.
    /// </summary>
    public override void setCurrentMenu(MenuBase _menu)
    {
        if (isSettingMenu)
        {
            Debug.LogError("Setting Menu Recursively?");
        }
        isSettingMenu = true;
        MenuBase menuBase = currentMenu;
        // currentMenu is nulled before the base call, so nothing sees the old menu during the
        // switch.
        currentMenu = null;
        if (menuBase != null && !IsSubMenu(_menu, menuBase))
        {
            menuBase.clearSubMenu();
            if (menuBase.currentState != MenuBase.STATE_OFF)
            {
                menuBase.SetState(MenuBase.STATE_OFF);
            }
        }
        base.setCurrentMenu(_menu);
        if (currentMenu == null)
        {
            ReturnToAction();
        }
        else
        {
            // Every non-null menu passed in must be a PigMenu, because it is cast here before
            // DoStartup runs.
            PigMenu openedMenu = (PigMenu)currentMenu;
            openedMenu.DoStartup();
        }
        isSettingMenu = false;
    }

    /// <summary>
    /// Sets boostButtonDownMenus on each non-null player whose collision is on and that is not
    /// deleted.
    /// </summary>
    private void ReturnToAction()
    {
        for (int i = 0; i < playerListAll.Length; i++)
        {
            Player player = playerListAll[i];
            if (player != null && player.CollOn() && !player.Deleted())
            {
                player.boostButtonDownMenus = true;
            }
        }
    }

    /// <summary>
    /// Reports only the gameplay timer, not the map or music timers.
    /// </summary>
    public bool GameplayPaused()
    {
        return frameTime.Paused();
    }

    private void TurnOffPauseMenu()
    {
        setCurrentMenu(null);
    }

    /// <summary>
    /// Builds the progress key by prefixing the current map's file name. For example, map "w1" and
    /// level "a" give "w1a". Without a map, the name is returned unchanged.
    /// </summary>
    public string GetProgressLevelName(string levName)
    {
        if (currentMapNew != null)
        {
            return currentMapNew.levelFileName + levName;
        }
        return levName;
    }

    /// <summary>
    /// Also requires pearlWon1, in addition to the stored pearl flag for the current level.
    /// </summary>
    public bool CurrentLevelNodeAllPearlsWonNew()
    {
        return LevelNodePearlWon(currentLevel.levelFileName) && pearlWon1;
    }

    public bool CurrentLevelNodeAllPearlsWon()
    {
        return LevelNodePearlWon(currentLevel.levelFileName);
    }

    /// <summary>
    /// With a level node, the level is last when the node's index is the final slot. For example, 5
    /// nodes and index 4 gives true.
    /// </summary>
    public bool CurrentLevelNodeLastLevel()
    {
        if (currentTouchLevelNode != null)
        {
            return currentTouchLevelNode.lastLevelNodeIndex == currentTouchLevelNode.levelNodeCount - 1;
        }
        // Without a level node, playlists, party games and multiplayer editor launches ask the
        // playlist menu; every other launch counts as a single, final level.
        if (launchLevelType == MidGame.LAUNCH_TYPE.PLAYLIST || ((launchLevelType == MidGame.LAUNCH_TYPE.EDITOR_ACTION || launchLevelType == MidGame.LAUNCH_TYPE.GAME) && gameCampaign == MidGame.GAME_CAMPAIGN.MULTIPLAYER))
        {
            return startGameMenu.frontMenu.GetPlaylistMenu().IsLastLevel();
        }
        return true;
    }

    /// <summary>
    /// Without a node, these queries treat the launch as a single level: first, index 0, count 1.
    /// </summary>
    public bool CurrentLevelNodeFirstLevel()
    {
        if (currentTouchLevelNode != null)
        {
            return currentTouchLevelNode.lastLevelNodeIndex == 0;
        }
        return true;
    }

    public int CurrentLevelNodeLevelIndex()
    {
        if (currentTouchLevelNode != null)
        {
            return currentTouchLevelNode.lastLevelNodeIndex;
        }
        return 0;
    }

    public int CurrentLevelNodeLevelCount()
    {
        if (currentTouchLevelNode != null)
        {
            return currentTouchLevelNode.levelNodeCount;
        }
        return 1;
    }

    /// <summary>
    /// Opens the node slot right after the one just played. currentTouchLevelNode must be set.
    /// </summary>
    public void StartNextLevelFromNode()
    {
        mapPlayerNew.ActivateTrailNode(currentTouchLevelNode.lastLevelNodeIndex + 1);
    }

    /// <summary>
    /// startAfterLast is fixed to true, so the search starts after the current slot. For example,
    /// with index 2, slot 3 beaten and slot 4 unbeaten, slot 4 opens. A medal value below zero,
    /// including -1 for a missing record, counts as unbeaten.
    /// </summary>
    public void StartNextLevelFromNodeUnbeaten()
    {
        bool startAfterLast = true;
        int nodeToOpen = 0;
        int searchStart = 0;
        if (startAfterLast)
        {
            searchStart = currentTouchLevelNode.lastLevelNodeIndex + 1;
            nodeToOpen = searchStart;
        }
        for (int i = searchStart; i < currentTouchLevelNode.levelNodeTitles.Length; i++)
        {
            // Skips empty title slots and picks the first later level with no medal. If none
            // qualifies, nodeToOpen stays at lastLevelNodeIndex + 1, so the next slot is opened even if
            // it is already beaten.
            if (currentTouchLevelNode.levelNodeTitles[i] != string.Empty && staticMidGame.LevelNodeMedalWon(currentTouchLevelNode.levelNodeNames[i]) < 0)
            {
                nodeToOpen = i;
                break;
            }
        }
        mapPlayerNew.ActivateTrailNode(nodeToOpen);
    }

    /// <summary>
    /// Records the current level under its map-prefixed key along with the node's id and clam data.
    /// It needs a map, a game mode and a level node.
    /// </summary>
    public void LevelNodeAddedToProgress()
    {
        if (currentMapNew != null && currentMapNew.gameMode != null && currentTouchLevelNode != null)
        {
            playerProgress.pearlWorlds[worldIndexMap].AddLevel(GetProgressLevelName(currentLevel.levelFileName), currentMapNew.gameMode.areaType, currentTouchLevelNode.idLevel, currentTouchLevelNode.clamNum, currentTouchLevelNode.clamType);
        }
    }

    /// <summary>
    /// The map's own record, stored under its unprefixed file name, marks whether the world was
    /// already registered. On the first visit it adds that record with id -1 and no clam. It then
    /// adds every non-empty level name of this map's nodes under prefixed keys, plus each live,
    /// non-showcase disguise spawner on the map.
    /// </summary>
    public void WorldAddedToProgress()
    {
        if (currentMapNew != null)
        {
            bool alreadyRegistered = false;
            PlayerProgressLevel playerProgressLevel = playerProgress.pearlWorlds[worldIndexMap].FindLevel(currentMapNew.levelFileName);
            if (playerProgressLevel != null)
            {
                alreadyRegistered = true;
            }
            if (!alreadyRegistered)
            {
                playerProgress.pearlWorlds[worldIndexMap].AddLevel(currentMapNew.levelFileName, currentMapNew.gameMode.areaType, -1, 0, 0);
                for (int i = 0; i < MapTouchLevelNode.objList.Length; i++)
                {
                    if (MapTouchLevelNode.objList[i] != null && MapTouchLevelNode.objList[i].currentLevel == currentMapNew)
                    {
                        for (int j = 0; j < MapTouchLevelNode.objList[i].levelNodeNames.Length; j++)
                        {
                            if (MapTouchLevelNode.objList[i].levelNodeNames[j] != string.Empty)
                            {
                                playerProgress.pearlWorlds[worldIndexMap].AddLevel(GetProgressLevelName(MapTouchLevelNode.objList[i].levelNodeNames[j]), currentMapNew.gameMode.areaType, MapTouchLevelNode.objList[i].idLevel, MapTouchLevelNode.objList[i].clamNum, MapTouchLevelNode.objList[i].clamType);
                            }
                        }
                    }
                }
                for (int k = 0; k < DisguiseSpawner.objList.Length; k++)
                {
                    if (DisguiseSpawner.objList[k] != null && !DisguiseSpawner.objList[k].Deleted() && DisguiseSpawner.objList[k].currentLevel == currentMapNew && !DisguiseSpawner.objList[k].showcaseOnly)
                    {
                        playerProgress.pearlWorlds[worldIndexMap].AddDisguise(currentMapNew.worldType, currentMapNew.gameMode.areaType, DisguiseSpawner.objList[k].spawnType, DisguiseSpawner.objList[k].idLevel, currentMapNew.levelFileName);
                    }
                }
            }
        }
        // The world is marked visited even when there is no current map.
        playerProgress.WorldVisitSet(worldIndexMap, true);
    }

    /// <summary>
    /// A level with no record counts as not won.
    /// </summary>
    public bool LevelNodePearlWon(string levName)
    {
        PlayerProgressLevel playerProgressLevel = playerProgress.pearlWorlds[worldIndexMap].FindLevel(GetProgressLevelName(levName));
        if (playerProgressLevel != null)
        {
            return playerProgressLevel.pearlsWon;
        }
        return false;
    }

    /// <summary>
    /// World indices outside 0 to 25 report false without touching the progress array.
    /// </summary>
    public bool LevelNodeBossSouvenirWon(int checkThisWorld)
    {
        if (checkThisWorld < 0 || checkThisWorld > 25)
        {
            return false;
        }
        return playerProgress.pearlWorlds[checkThisWorld].GotBossIcon();
    }

    public bool LevelNodeBossSouvenirWon()
    {
        return LevelNodeBossSouvenirWon(worldIndexMap);
    }

    public void LevelNodeBossSouvenirSet()
    {
        LevelNodeBossSouvenirSet(worldIndexMap);
    }

    /// <summary>
    /// Sets the boss icon on worlds 1, 4, 5, 7 and 8 when their progress exists. Unlike
    /// LevelNodeBossSouvenirSet, it fires no events.
    /// </summary>
    public void UnlockAllBossSouvenirsCheat()
    {
        for (int i = 0; i < 12; i++)
        {
            if (playerProgress.pearlWorlds[i] != null && (i == 1 || i == 4 || i == 5 || i == 7 || i == 8))
            {
                playerProgress.pearlWorlds[i].SetBossIcon();
            }
        }
    }

    /// <summary>
    /// Sets the icon, then fires the matching boss event for worlds 1, 4, 5, 7 and 8, on every call
    /// even if the icon was already set. Other worlds fire no event.
    /// </summary>
    public void LevelNodeBossSouvenirSet(int worldIndexCheck)
    {
        playerProgress.pearlWorlds[worldIndexCheck].SetBossIcon();

        switch (worldIndexCheck)
        {
        case 1:
            EventsManager.TriggerEvent(EventName.Boss1Beat);
            break;
        case 4:
            EventsManager.TriggerEvent(EventName.Boss2Beat);
            break;
        case 5:
            EventsManager.TriggerEvent(EventName.Boss3Beat);
            break;
        case 7:
            EventsManager.TriggerEvent(EventName.Boss4Beat);
            break;
        case 8:
            EventsManager.TriggerEvent(EventName.Boss5Beat);
            break;
        }
    }

    /// <summary>
    /// Returns -1 when the level has no record, which callers treat as no medal.
    /// </summary>
    public int LevelNodeMedalWon(string levName)
    {
        PlayerProgressLevel playerProgressLevel = playerProgress.pearlWorlds[worldIndexMap].FindLevel(GetProgressLevelName(levName));
        if (playerProgressLevel != null)
        {
            return playerProgressLevel.medalWon;
        }
        return -1;
    }

    /// <summary>
    /// Only updates existing records; a missing level is left missing.
    /// </summary>
    public void LevelNodePearlSet(string levName, bool setValue)
    {
        PlayerProgressLevel playerProgressLevel = playerProgress.pearlWorlds[worldIndexMap].FindLevel(GetProgressLevelName(levName));
        if (playerProgressLevel != null)
        {
            playerProgressLevel.pearlsWon = setValue;
        }
    }

    public void LevelNodeMedalSet(string levName, int setValue)
    {
        PlayerProgressLevel playerProgressLevel = playerProgress.pearlWorlds[worldIndexMap].FindLevel(GetProgressLevelName(levName));
        if (playerProgressLevel != null)
        {
            playerProgressLevel.medalWon = setValue;
        }
    }

    /// <summary>
    /// World node keys use the current level's file name followed by the node id. For example,
    /// "map" and id 12 give "map12". A missing record reads as locked.
    /// </summary>
    public bool WorldNodeUnlocked(int nodeId)
    {
        int num = nodeId;
        string value = num.ToString();
        PlayerProgressWorldNode playerProgressWorldNode = playerProgress.pearlWorlds[worldIndexMap].FindWorldNode(CurrentLevel().levelFileName + value);
        if (playerProgressWorldNode != null)
        {
            return playerProgressWorldNode.unlockedNode;
        }
        return false;
    }

    /// <summary>
    /// A missing node record is created and flagged for saving. An existing one is flagged only
    /// when its value actually changes.
    /// </summary>
    public void WorldNodeUnlockedSet(int nodeIdLevel, bool setValue)
    {
        int num = nodeIdLevel;
        string value = num.ToString();
        string transactionType = CurrentLevel().levelFileName + value;
        PlayerProgressWorldNode playerProgressWorldNode = playerProgress.pearlWorlds[worldIndexMap].FindWorldNode(transactionType);
        if (playerProgressWorldNode == null)
        {
            playerProgressWorldNode = playerProgress.pearlWorlds[worldIndexMap].AddWorldNode(transactionType);
            saveNeeded = true;
        }
        if (playerProgressWorldNode != null)
        {
            if (playerProgressWorldNode.unlockedNode != setValue)
            {
                saveNeeded = true;
            }
            playerProgressWorldNode.unlockedNode = setValue;
        }
    }

    /// <summary>
    /// A stored best time of 0 means no time yet. For example, with 0 stored, 42.5 is saved; then
    /// 40 replaces it, but 50 does not.
    /// </summary>
    public void LevelNodeUpdateBestTime(string levName, int pIndex, float checkTime)
    {
        PlayerProgressLevel playerProgressLevel = playerProgress.pearlWorlds[worldIndexMap].FindLevel(GetProgressLevelName(levName));
        if (playerProgressLevel != null && (checkTime < playerProgressLevel.bestTime || playerProgressLevel.bestTime == 0f))
        {
            playerProgressLevel.bestTime = checkTime;
        }
    }

    /// <summary>
    /// Returns 0 when the current level has no record, the same unset value the best-time update
    /// treats as empty.
    /// </summary>
    public float GetCurrentBestTime(int pIndex)
    {
        string levName = currentLevel.levelFileName;
        PlayerProgressLevel playerProgressLevel = playerProgress.pearlWorlds[worldIndexMap].FindLevel(GetProgressLevelName(levName));
        if (playerProgressLevel != null)
        {
            return playerProgressLevel.bestTime;
        }
        return 0f;
    }
}
