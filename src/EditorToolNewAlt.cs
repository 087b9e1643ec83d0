/*
 * Paints and erases level objects in the editor by turning taps and drags into world positions,
 * optionally snapping them to a grid, and then either placing a copy of MidGame.objToPlace or
 * deleting the object found there. touchDown starts a gesture by storing the button, the anchor
 * point lastScreen and the inUse flag. touchDragged repeats the action once per newly entered grid
 * cell, and touchUp clears the gesture state. ApplyToObjectsWorldSpace and DeleteObjectHere share
 * repeatTimer, which Update counts down, so together they act at most once per repeatTime
 * interval. Holding shift locks a stroke to one direction from the anchor, and Update labels the
 * tool button and draws a guide band for that lock. Every coordinate conversion writes into the
 * shared scratch vector PigGameObj.scrapDrawVec1, so its value only holds until the next
 * conversion.
 */
using UnityEngine;

public sealed class EditorToolNewAlt : EditorToolBase
{
    /// <summary>
    /// Object created by the most recent placement. It is cleared on touchUp and before
    /// single-placement taps, and it becomes lastObj when the next object is made.
    /// </summary>
    private EditObj workingObj;

    /// <summary>
    /// Set to the selected layer at each placement and used there as the target for AddObj.
    /// </summary>
    private EditorLayerObj workingLayer;

    /// <summary>
    /// Cooldown shared by placing and deleting. Update subtracts the frame step, each action runs
    /// only while the value is at or below zero, and each action then resets it to repeatTime. For
    /// example, if GetStep returned 1 every frame, an action could fire at most once every 20
    /// frames.
    /// </summary>
    private float repeatTimer;

    private const float repeatTime = 20;

    /// <summary>
    /// Button of the current gesture, kept because touchDragged receives no button: 0 places, 1
    /// deletes, and -1 means no touch has happened yet. Eraser mode forces it to 1, and touchUp
    /// overwrites it only in grid mode.
    /// </summary>
    private int lastButton = -1;

    private int lastSubType = -1;

    /// <summary>
    /// Object made by the placement before the latest one. It is compared with workingObj to choose
    /// a shift lock, and single-placement taps grab it.
    /// </summary>
    private EditObj lastObj;

    private EditObj lastObjSuper;

    private Vec2 lastObjPosDiff = new Vec2(0);

    /// <summary>
    /// Holds one of the POS_ constants while a stroke is locked and -1 otherwise. It is chosen in
    /// touchDragged from drag distance, or in ApplyToObjectsWorldSpace from two consecutive
    /// placements.
    /// </summary>
    public int lockedDirection = -1;

    private const int POS_UP = 0;

    private const int POS_DOWN = 1;

    private const int POS_LEFT = 2;

    private const int POS_RIGHT = 3;

    /// <summary>
    /// Every assignment sets this together with lockedDirection, so locked is true exactly when a
    /// direction is held.
    /// </summary>
    public bool locked;

    /// <summary>
    /// True from an accepted touchDown until touchUp. Update uses it to pick the button label and
    /// to decide whether to draw the lock guide.
    /// </summary>
    public bool inUse;

    /// <summary>
    /// World-space anchor of the stroke. It is set at touchDown, moved to the pointer when shift is
    /// released during a lock, and set to -1 by touchUp. Lock clamping, lock distances and the
    /// guide band are all measured from it.
    /// </summary>
    public Vec2 lastScreen = new Vec2(-1);

    /// <summary>
    /// Grid cell the drag last reported, snapped with MidGame.gridSize and no offset. A drag places
    /// or erases only when this changes, and nothing resets it between gestures.
    /// </summary>
    public Vec2 lastOccupied = new Vec2(-1);

    /// <summary>
    /// Copy of lastOccupied taken before each drag updates it.
    /// </summary>
    public Vec2 lastOccupied2 = new Vec2(-1);

    public EditorToolNewAlt()
	{
	}

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);

        // The countdown runs here rather than inside the actions, so the cooldown expires even
        // while no touch events arrive.
        repeatTimer -= frameTime.GetStep();

        if(inUse)
        {
            if(locked == false)
            {
                toolButton.setName("Free");
            }
            else
            {
                // The guide is drawn only in grid mode. With snapping off, a lock still clamps
                // placement, but no band is drawn and the label is not changed.
                if (MidGame.snapToGrid)
                {
                    // The cursor is converted to world space the same way touch points are, so the
                    // band starts under the pointer.
                    PigGameObj.scrapDrawVec1.set(InputUpdater.getX(), MidGame.GetInputY());
                    PigGameObj.PrepScrapDrawVecsCameraPosInverse2(PigGameObj.scrapDrawVec1);

                    toolButton.setName("Locked");


                    // Each case draws five parallel lines, offset from -2 to +2 across the locked
                    // axis, running 1000 units from the cursor in the locked direction. The cross
                    // coordinate comes from lastScreen, so the band stays on the anchor's row or
                    // column. For example, locked LEFT with anchor y 200 and cursor x 500, the
                    // lines run from x 500 to x -500 at y 198 through 202.
                    switch (lockedDirection)
                    {
                        case POS_LEFT:
                            PigGameBase.debugDraw.DrawLine(new Vec2(PigGameObj.scrapDrawVec1.x, lastScreen.y - 2), new Vec2(PigGameObj.scrapDrawVec1.x - 1000, lastScreen.y - 2), 1f, 0f, 0f);
                            PigGameBase.debugDraw.DrawLine(new Vec2(PigGameObj.scrapDrawVec1.x, lastScreen.y - 1), new Vec2(PigGameObj.scrapDrawVec1.x - 1000, lastScreen.y - 1), 1f, 0f, 0f);

                            PigGameBase.debugDraw.DrawLine(new Vec2(PigGameObj.scrapDrawVec1.x, lastScreen.y), new Vec2(PigGameObj.scrapDrawVec1.x - 1000, lastScreen.y), 1f, 0f, 0f);

                            PigGameBase.debugDraw.DrawLine(new Vec2(PigGameObj.scrapDrawVec1.x, lastScreen.y + 1), new Vec2(PigGameObj.scrapDrawVec1.x - 1000, lastScreen.y + 1), 1f, 0f, 0f);
                            PigGameBase.debugDraw.DrawLine(new Vec2(PigGameObj.scrapDrawVec1.x, lastScreen.y + 2), new Vec2(PigGameObj.scrapDrawVec1.x - 1000, lastScreen.y + 2), 1f, 0f, 0f);
                            break;

                        // DOWN extends toward larger y, matching touchDragged, which picks DOWN
                        // for a positive distY.
                        case POS_DOWN:
                            PigGameBase.debugDraw.DrawLine(new Vec2(lastScreen.x - 2, PigGameObj.scrapDrawVec1.y), new Vec2(lastScreen.x - 2, PigGameObj.scrapDrawVec1.y + 1000), 1f, 0f, 0f);
                            PigGameBase.debugDraw.DrawLine(new Vec2(lastScreen.x - 1, PigGameObj.scrapDrawVec1.y), new Vec2(lastScreen.x - 1, PigGameObj.scrapDrawVec1.y + 1000), 1f, 0f, 0f);

                            PigGameBase.debugDraw.DrawLine(new Vec2(lastScreen.x, PigGameObj.scrapDrawVec1.y), new Vec2(lastScreen.x, PigGameObj.scrapDrawVec1.y + 1000), 1f, 0f, 0f);

                            PigGameBase.debugDraw.DrawLine(new Vec2(lastScreen.x + 1, PigGameObj.scrapDrawVec1.y), new Vec2(lastScreen.x + 1, PigGameObj.scrapDrawVec1.y + 1000), 1f, 0f, 0f);
                            PigGameBase.debugDraw.DrawLine(new Vec2(lastScreen.x + 2, PigGameObj.scrapDrawVec1.y), new Vec2(lastScreen.x + 2, PigGameObj.scrapDrawVec1.y + 1000), 1f, 0f, 0f);
                            break;

                        case POS_RIGHT:
                            PigGameBase.debugDraw.DrawLine(new Vec2(PigGameObj.scrapDrawVec1.x, lastScreen.y - 2), new Vec2(PigGameObj.scrapDrawVec1.x + 1000, lastScreen.y - 2), 1f, 0f, 0f);
                            PigGameBase.debugDraw.DrawLine(new Vec2(PigGameObj.scrapDrawVec1.x, lastScreen.y - 1), new Vec2(PigGameObj.scrapDrawVec1.x + 1000, lastScreen.y - 1), 1f, 0f, 0f);

                            PigGameBase.debugDraw.DrawLine(new Vec2(PigGameObj.scrapDrawVec1.x, lastScreen.y), new Vec2(PigGameObj.scrapDrawVec1.x + 1000, lastScreen.y), 1f, 0f, 0f);

                            PigGameBase.debugDraw.DrawLine(new Vec2(PigGameObj.scrapDrawVec1.x, lastScreen.y + 1), new Vec2(PigGameObj.scrapDrawVec1.x + 1000, lastScreen.y + 1), 1f, 0f, 0f);
                            PigGameBase.debugDraw.DrawLine(new Vec2(PigGameObj.scrapDrawVec1.x, lastScreen.y + 2), new Vec2(PigGameObj.scrapDrawVec1.x + 1000, lastScreen.y + 2), 1f, 0f, 0f);
                            break;

                        case POS_UP:
                            PigGameBase.debugDraw.DrawLine(new Vec2(lastScreen.x - 2, PigGameObj.scrapDrawVec1.y), new Vec2(lastScreen.x - 2, PigGameObj.scrapDrawVec1.y - 1000), 1f, 0f, 0f);
                            PigGameBase.debugDraw.DrawLine(new Vec2(lastScreen.x - 1, PigGameObj.scrapDrawVec1.y), new Vec2(lastScreen.x - 1, PigGameObj.scrapDrawVec1.y - 1000), 1f, 0f, 0f);

                            PigGameBase.debugDraw.DrawLine(new Vec2(lastScreen.x, PigGameObj.scrapDrawVec1.y), new Vec2(lastScreen.x, PigGameObj.scrapDrawVec1.y - 1000), 1f, 0f, 0f);

                            PigGameBase.debugDraw.DrawLine(new Vec2(lastScreen.x + 1, PigGameObj.scrapDrawVec1.y), new Vec2(lastScreen.x + 1, PigGameObj.scrapDrawVec1.y - 1000), 1f, 0f, 0f);
                            PigGameBase.debugDraw.DrawLine(new Vec2(lastScreen.x + 2, PigGameObj.scrapDrawVec1.y), new Vec2(lastScreen.x + 2, PigGameObj.scrapDrawVec1.y - 1000), 1f, 0f, 0f);
                            break;
                    }
                }
            }
        }
        else
        {
            if(toolButton != null)
            {
                toolButton.setName("Custom");
            }
        }
    }

    public override bool touchUp(int screenX, int screenY, int pointer, int button)
    {
        // While a scene-menu object is hovered, a left release is reported as handled and the
        // gesture state is left as it was.
        if (EditorSceneMenu.staticThis.hoverObj != null && button == 0)
        {
            return true;
        }

        if (EditorSceneMenu.staticThis.HoverMenuHasFocus())
        {
            return false;
        }

        // Clearing the lock, the anchor and workingObj makes the next stroke start unlocked. The
        // first placement of that stroke then sets lastObj to null, so a shift lock cannot be
        // chosen from the previous stroke.
        lockedDirection = -1;
        locked = false;
        inUse = false;
        lastScreen.set(-1);
        workingObj = null;
        
        if (MidGame.snapToGrid)
        {
            lastButton = button;
        }
        return false;
    }

    public override bool touchDown(int screenX, int screenY, int pointer, int button)
    {
        // Eraser mode turns any press into a delete press. Through lastButton, the drags that
        // follow also erase.
        if(EditorMenuToolsSimple.eraserButtonActive == true)
        {
            button = 1;
        }

        EditorToolNew e = EditorToolNew.staticThis;

        if(EditorSceneMenu.staticThis.HoverMenuHasFocus())
        {
            return false;
        }

        PigGameObj.scrapDrawVec1.set(screenX, screenY);
        PigGameObj.PrepScrapDrawVecsCameraPosInverse2(PigGameObj.scrapDrawVec1);

        if(EditorToolNew.InsideLevelExtentsFinal() == false)
        {
            return false;
        }

        // A press inside the level starts a gesture: the button is saved for drags, any lock is
        // dropped and inUse is set.
        MidGame.staticMidGame.HoldToLockMessage();

        lastButton = button;
        lockedDirection = -1;
        locked = false;
        inUse = true;

        PigGameObj.scrapDrawVec1.set(screenX, screenY);
        PigGameObj.PrepScrapDrawVecsCameraPosInverse2(PigGameObj.scrapDrawVec1);

        // The anchor is the unsnapped world position of the press.
        lastScreen.set(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);

        if (button == 0)
        {
            // Dropper mode samples an object instead of placing one, and the press ends here.
            if(EditorMenuToolsSimple.dropperButtonActive == true)
            {
                MidGame.staticMidGame.DropperPickNewObj();

                return true;
            }

            EditObj objHere = null;

            EditorLayerObj layerObj = null;

            float xTemp = (int)PigGameObj.scrapDrawVec1.x;
            float yTemp = (int)PigGameObj.scrapDrawVec1.y;

            {
                PigGameObj.scrapDrawVec1.set(screenX, screenY);
                PigGameObj.PrepScrapDrawVecsCameraPosInverse2(PigGameObj.scrapDrawVec1);

                screenX = (int)PigGameObj.scrapDrawVec1.x;
                screenY = (int)PigGameObj.scrapDrawVec1.y;

                // The snapped coordinates feed only the occupancy lookups below. Placement
                // receives the unsnapped xx and yy and snaps again itself.
                if (MidGame.snapToGrid)
                {
                    float useGridSize = MidGame.gridSize;
                    float gridSizeAdd = 0;
                    if (MidGame.objToPlace != null)
                    {
                        useGridSize = MidGame.objToPlace.gridSize;
                        gridSizeAdd = MidGame.objToPlace.gridSizeAdd;
                    }

                    xTemp = PigGameObj.FloatSnapToGrid(screenX, useGridSize, gridSizeAdd);
                    yTemp = PigGameObj.FloatSnapToGrid(screenY, useGridSize, gridSizeAdd);
                }
                // The layer matching the type to place becomes the only selected layer, and
                // ApplyToObjectsWorldSpace places into it through getSelectedLayer. If that layer
                // slot is null, the selection is left unchanged.
                layerObj = MidGame.editorLevelObj.layerArray[(int)MidGame.objToPlace.gameplayRefObj.layerType];
                if (layerObj != null)
                {
                    MidGame.editorLevelObj.UnselectAllLayers();
                    MidGame.editorLevelObj.layerArray[(int)MidGame.objToPlace.gameplayRefObj.layerType].setIsSelected(true);
                }

                bool alreadyHasObject = false;
                // First the top layer is searched for a single-placement object at this spot. If
                // there is none, the target layer is searched for any object there.
                objHere = MidGame.editorLevelObj.objList.RecurseFindMatchPosTopLayer(null, xTemp, yTemp);
                if (objHere != null)
                {
                    if (objHere.gameplayRefObj.editorSinglePlacement == true)
                    {
                        alreadyHasObject = true;
                    }
                }
                if (alreadyHasObject == false)
                {
                    objHere = layerObj.FindMatchInLayer(xTemp, yTemp);

                    if (objHere != null)
                    {
                        alreadyHasObject = true;
                    }
                }

                // While a scene-menu object is hovered, the press does nothing unless the object
                // found at this spot is that hovered object.
                if (EditorSceneMenu.staticThis.hoverObj != null)
                {
                    if (alreadyHasObject == false || objHere != EditorSceneMenu.staticThis.hoverObj)
                    {
                        return true;
                    }
                }

                int xx = (int)PigGameObj.scrapDrawVec1.x;
                int yy = (int)PigGameObj.scrapDrawVec1.y;
                if (alreadyHasObject == true)
                {
                    // An occupied spot is picked up rather than overwritten when either object is
                    // single-placement or the existing one has the higher editorPriority. In that
                    // case the existing object becomes the object to place and is removed from the
                    // level. For example, an existing priority of 3 against a placing priority of
                    // 1 is grabbed, while equal priorities on non-single types fall through and
                    // place normally.
                    if (MidGame.objToPlace.gameplayRefObj.editorSinglePlacement == true || objHere.gameplayRefObj.editorSinglePlacement || (objHere.gameplayRefObj.editorPriority > MidGame.objToPlace.gameplayRefObj.editorPriority))
                    {
                        if (alreadyHasObject == true && objHere != null)
                        {
                            MidGame.staticMidGame.GetNewObjToPlaceGrabbed(objHere);

                            e.DeleteObject(objHere);
                        }
                        else
                        {
                            workingObj = null;
                            ApplyToObjectsWorldSpace(xx, yy, pointer, button);
                            if (lastObj != null)
                            {
                                MidGame.staticMidGame.GetNewObjToPlaceGrabbed(lastObj);

                                e.DeleteObject(lastObj);
                            }
                        }

                        return true;
                    }
                }

                // workingObj is cleared first, so a placement that creates an object leaves
                // lastObj null. The grab below then acts only when lastObj still holds an earlier
                // value, as when the cooldown blocked the placement.
                if (MidGame.objToPlace.gameplayRefObj.editorSinglePlacement == true)
                {
                    workingObj = null;
                    ApplyToObjectsWorldSpace(xx, yy, pointer, button);
                    if (lastObj != null)
                    {
                        MidGame.staticMidGame.GetNewObjToPlaceGrabbed(lastObj);

                        e.DeleteObject(lastObj);
                    }
                }
                else
                {
                    // Ordinary types place at the press, unless the cooldown has not yet expired.
                    ApplyToObjectsWorldSpace(xx, yy, pointer, button);
                }
            }
        }
        else if (button == 1)
        {
            // Raw screen coordinates are passed here because this branch never converted them, and
            // DeleteObjectHere does its own conversion and snapping.
            DeleteObjectHere(screenX, screenY);

            // If the deleted object was the current selection, OutsideSetFirstSelected picks a
            // replacement. The info box then shows that replacement, or the default box when none
            // is found.
            if (MidGame.firstObjectSelected != null)
            {
                if (MidGame.firstObjectSelected.Deleted() == true)
                {
                    MidGame.firstObjectSelected = null;
                    MidGame.staticMidGame.editorToolMenu.InfoBoxDefault();
                    MidGame.OutsideSetFirstSelected();
                    if (MidGame.firstObjectSelected != null)
                    {
                        MidGame.staticMidGame.editorToolMenu.InfoBoxNewObj();
                    }
                }
            }
        }
        return true;
    }

    public override bool touchDragged(int screenX, int screenY, int pointer)
    {
        // Like touchUp, a left-button gesture over a hovered scene-menu object is swallowed.
        if(EditorSceneMenu.staticThis.hoverObj != null && lastButton == 0)
        {
            return true;
        }

        if(EditorSceneMenu.staticThis.HoverMenuHasFocus())
        {
            return false;
        }      

        PigGameObj.scrapDrawVec1.set(screenX, screenY);
        PigGameObj.PrepScrapDrawVecsCameraPosInverse2(PigGameObj.scrapDrawVec1);

        float useGridSize = MidGame.gridSize;
        lastOccupied2.set(lastOccupied);

        // Cells are tracked on the global MidGame.gridSize with no offset, independent of the grid
        // of the object being placed.
        float xx = PigGameObj.FloatSnapToGrid(PigGameObj.scrapDrawVec1.x, useGridSize, 0f);
        float yy = PigGameObj.FloatSnapToGrid(PigGameObj.scrapDrawVec1.y, useGridSize, 0f);

        bool onNewOccupiedSquare = false;
        if(lastOccupied.x != xx)
        {
            lastOccupied.x = xx;
            onNewOccupiedSquare = true;
        }
        if(lastOccupied.y != yy)
        {
            lastOccupied.y = yy;
            onNewOccupiedSquare = true;
        }

        // Cell tracking above runs even while the pointer is outside the level, so cells crossed
        // there still update lastOccupied.
        if (EditorToolNew.InsideLevelExtentsFinal() == false)
        {
            return false;
        }

        // While a grabbed object is being carried, drags neither paint nor lock.
        if (MidGame.objToPlaceGrabbed != null)
        {
            return false;
        }

        if (MidGame.shiftDown == true)
        {
            if (locked == false)
            {
                float distX = PigGameObj.scrapDrawVec1.x - lastScreen.x;
                float distY = PigGameObj.scrapDrawVec1.y - lastScreen.y;

                // The lock engages once the pointer is more than 60 units from the anchor on
                // either axis, along the larger axis. For example, distX 70 and distY -20 give
                // RIGHT, and distX -30 and distY -80 give UP. When both magnitudes are equal, the
                // vertical axis is chosen.
                float largestDistOverOne = 60f;

                if (Mathf.Abs(distX) > largestDistOverOne || Mathf.Abs(distY) > largestDistOverOne)
                {
                    if (Mathf.Abs(distX) > Mathf.Abs(distY))
                    {
                        if (distX > 0)
                        {
                            lockedDirection = POS_RIGHT;
                            locked = true;
                        }
                        else
                        {
                            lockedDirection = POS_LEFT;
                            locked = true;
                        }
                    }
                    else if (distY != 0)
                    {
                        if (distY > 0)
                        {
                            lockedDirection = POS_DOWN;
                            locked = true;
                        }
                        else
                        {
                            lockedDirection = POS_UP;
                            locked = true;
                        }
                    }
                }
            }
        }
        else
        {
            // Releasing shift drops the lock and moves the anchor to the pointer, so a new lock is
            // measured from here.
            if (locked == true)
            {
                lockedDirection = -1;
                locked = false;

                PigGameObj.scrapDrawVec1.set(screenX, screenY);
                PigGameObj.PrepScrapDrawVecsCameraPosInverse2(PigGameObj.scrapDrawVec1);

                lastScreen.set(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
            }
        }


        // Without grid snapping, drags neither place nor erase and return false.
        if (MidGame.snapToGrid)
        {
            if (EditorMenuToolsSimple.eraserButtonActive == true)
            {
                lastButton = 1;
            }

            if (lastButton == 0 && onNewOccupiedSquare == true)
            {
                // Single-placement types are never painted by dragging.
                if (MidGame.objToPlace.gameplayRefObj.editorSinglePlacement == true)
                {
                    return false;
                }

                if(EditorMenuToolsSimple.dropperButtonActive == true)
                {
                    lastObj = null;

                    MidGame.staticMidGame.DropperPickNewObj();

                    return true;
                }

                int screenX2 = screenX;
                int screenY2 = screenY;

                PigGameObj.scrapDrawVec1.set(screenX2, screenY2);
                PigGameObj.PrepScrapDrawVecsCameraPosInverse2(PigGameObj.scrapDrawVec1);

                screenX2 = (int)PigGameObj.scrapDrawVec1.x;
                screenY2 = (int)PigGameObj.scrapDrawVec1.y;

                float xTemp = screenX2;
                float yTemp = screenY2;

                useGridSize = MidGame.gridSize;
                float gridSizeAdd = 0;
                if (MidGame.objToPlace != null)
                {
                    useGridSize = MidGame.objToPlace.gridSize;
                    gridSizeAdd = MidGame.objToPlace.gridSizeAdd;
                }

                if (MidGame.snapToGrid)
                {
                    xTemp = PigGameObj.FloatSnapToGrid(screenX2, useGridSize, gridSizeAdd);
                    yTemp = PigGameObj.FloatSnapToGrid(screenY2, useGridSize, gridSizeAdd);
                }
                EditObj objHere = null;
                EditorLayerObj layerObj = MidGame.editorLevelObj.layerArray[(int)MidGame.objToPlace.gameplayRefObj.layerType];
                if (layerObj != null)
                {
                    MidGame.editorLevelObj.UnselectAllLayers();
                    MidGame.editorLevelObj.layerArray[(int)MidGame.objToPlace.gameplayRefObj.layerType].setIsSelected(true);
                }

                // This lookup uses the snapped xTemp and yTemp computed above.
                objHere = layerObj.FindMatchInLayer(xTemp, yTemp);

                // A single-placement object in the cell blocks painting there, and lastObj is
                // cleared.
                if (objHere != null)
                {
                    if (objHere.gameplayRefObj.editorSinglePlacement == true)
                    {
                        lastObj = null;
                        return true;
                    }
                }

                // The unsnapped world point is passed with button 0. Placement applies the lock
                // clamp and snapping itself, and the cooldown can still skip this cell.
                ApplyToObjectsWorldSpace((int)PigGameObj.scrapDrawVec1.x, (int)PigGameObj.scrapDrawVec1.y, pointer, 0);
            }
            else if (lastButton == 1 && onNewOccupiedSquare == true)
            {
                // Erasing happens once per newly entered cell, using raw screen coordinates.
                DeleteObjectHere(screenX, screenY);

                if(MidGame.firstObjectSelected != null)
                {
                    if(MidGame.firstObjectSelected.Deleted() == true)
                    {
                        MidGame.firstObjectSelected = null;
                        MidGame.staticMidGame.editorToolMenu.InfoBoxDefault();
                        MidGame.OutsideSetFirstSelected();
                        if (MidGame.firstObjectSelected != null)
                        {
                            MidGame.staticMidGame.editorToolMenu.InfoBoxNewObj();
                        }
                    }
                }
            }
        }
        else
        {
            return false;
        }

        return true;
    }

    public override void ApplyToObjects(int screenX, int screenY, int pointer, int button)
    {
        // Screen-space entry point. The cooldown is checked before converting, and
        // ApplyToObjectsWorldSpace checks it again.
        if (repeatTimer <= 0)
        {
            PigGameObj.scrapDrawVec1.set(screenX, screenY);
            PigGameObj.PrepScrapDrawVecsCameraPosInverse2(PigGameObj.scrapDrawVec1);

            screenX = (int)PigGameObj.scrapDrawVec1.x;
            screenY = (int)PigGameObj.scrapDrawVec1.y;

            ApplyToObjectsWorldSpace(screenX, screenY, pointer, button);
        }
    }

    public void ApplyToObjectsWorldSpace(int screenX, int screenY, int pointer, int button)
    {
        if (repeatTimer <= 0)
        {
            float xTemp = screenX;
            float yTemp = screenY;

            float originalX = screenX;
            float originalY = screenY;

            // Lock clamp: along the locked axis the point cannot fall behind the anchor, and the
            // other coordinate is pinned to the anchor's. For example, with anchor (100,50) locked
            // RIGHT, input (80,73) becomes (100,50) and input (140,73) becomes (140,50).
            if (locked == true)
            {
                if(lockedDirection == POS_RIGHT)
                {
                    if (xTemp < lastScreen.x)
                    {
                        xTemp = lastScreen.x;
                    }

                    yTemp = lastScreen.y;
                }
                else if (lockedDirection == POS_LEFT)
                {
                    if (xTemp > lastScreen.x)
                    {
                        xTemp = lastScreen.x;
                    }

                    yTemp = lastScreen.y;
                }
                else if(lockedDirection == POS_DOWN)
                {
                    if(yTemp < lastScreen.y)
                    {
                        yTemp = lastScreen.y;
                    }

                    xTemp = lastScreen.x;
                }
                else if (lockedDirection == POS_UP)
                {
                    if (yTemp > lastScreen.y)
                    {
                        yTemp = lastScreen.y;
                    }

                    xTemp = lastScreen.x;
                }
            }


            {
                // Later snapping starts from the clamped point.
                originalX = xTemp;
                originalY = yTemp;
            }

            EditObj objHere = null;

            EditorLayerObj layerObj;

            float useGridSize = MidGame.gridSize;
            float gridSizeAdd = 0;
            if(MidGame.objToPlace != null)
            {
                useGridSize = MidGame.objToPlace.gridSize;
                gridSizeAdd = MidGame.objToPlace.gridSizeAdd;
            }

            // Snapping is done relative to the selected layer's position and then shifted back, so
            // the grid follows the layer's origin. This point is used only for the occupancy
            // check.
            if(MidGame.snapToGrid == true)
            {
                if (MidGame.editorLevelObj.objList.getSelectedLayer() != null)
                {
                    xTemp = PigGameObj.FloatSnapToGrid(originalX - MidGame.editorLevelObj.objList.getSelectedLayer().pos.x, useGridSize, gridSizeAdd) + MidGame.editorLevelObj.objList.getSelectedLayer().pos.x;
                    yTemp = PigGameObj.FloatSnapToGrid(originalY - MidGame.editorLevelObj.objList.getSelectedLayer().pos.y, useGridSize, gridSizeAdd) + MidGame.editorLevelObj.objList.getSelectedLayer().pos.y;
                }
            }

            layerObj = MidGame.editorLevelObj.objList.getSelectedLayer();
            if (layerObj != null)
            {
                objHere = layerObj.FindMatchInLayer(xTemp, yTemp);
            }

            bool makeNewObj = false;
            if (objHere != null)
            {
                // An existing object of another gameplay class is replaced, and so is one of the
                // same class with a different animation index from the object to place. An
                // identical object is left alone and nothing is added, but the cooldown still
                // restarts.
                if (objHere.gameplayClassType != MidGame.editorLevelObj.currentGameplayClass || (MidGame.objToPlace != null && objHere.GetCurrentAnimIndexEditor() != MidGame.objToPlace.GetCurrentAnimIndexEditor()))
                {
                    objHere.DeleteFromTree();
                    makeNewObj = true;
                }
            }
            else
            {
                makeNewObj = true;
            }

            if (makeNewObj == true)
            {
                // The previous placement becomes lastObj before workingObj is replaced.
                lastObj = workingObj;

                workingLayer = MidGame.editorLevelObj.objList.getSelectedLayer();
                workingObj = MidGame.editorLevelObj.objList.getSelectedObj(workingLayer);

                // With no selected layer, nothing is created. Otherwise AddObj is given the
                // selected object in that layer when there is one, and the layer itself when there
                // is not.
                if (workingLayer != null)
                {
                    if (workingObj == null)
                    {
                        workingObj = MidGame.editorLevelObj.objList.AddObj(workingLayer);
                    }
                    else
                    {
                        workingObj = MidGame.editorLevelObj.objList.AddObj(MidGame.editorLevelObj.objList.getSelectedObj(workingLayer));
                    }

                    // If the object rejects the current class, it is removed at once and
                    // workingObj stays null.
                    if (workingObj.SetClassType(MidGame.editorLevelObj.currentGameplayClass) == false)
                    {
                        workingObj.DeleteFromTree();
                        workingObj = null;
                    }
                    else
                    {
                        // The animation index of the object to place is recorded on both objects,
                        // and the new one starts playing it.
                        if (MidGame.objToPlace != null && MidGame.objToPlace.gameplayRefObj.currentAnim != null)
                        {
                            MidGame.objToPlace.recordAnimIndex = MidGame.objToPlace.GetCurrentAnimIndexEditor();
                            workingObj.recordAnimIndex = MidGame.objToPlace.recordAnimIndex;
                            workingObj.gameplayRefObj.PlayAnim(workingObj.recordAnimIndex, 0.1f);
                        }

                        // The position is worked out relative to parentInLine. The point is
                        // snapped, or left unsnapped, in parent-local terms and stored as
                        // floatPos, and the world position is that local point plus the parent
                        // offset. For example, without snapping, a parent at (10,20) and a point
                        // at (50,60) give floatPos (40,40) and Pos (50,60).
                        workingObj.posOffsetAmount.set(workingObj.parentInLine.pos);

                        if (MidGame.snapToGrid)
                        {
                            float dX = originalX - workingObj.posOffsetAmount.x;
                            float dY = originalY - workingObj.posOffsetAmount.y;

                            xTemp = PigGameObj.FloatSnapToGrid(dX, useGridSize, gridSizeAdd);
                            yTemp = PigGameObj.FloatSnapToGrid(dY, useGridSize, gridSizeAdd);
                        }
                        else
                        {
                            xTemp = originalX - workingObj.posOffsetAmount.x;
                            yTemp = originalY - workingObj.posOffsetAmount.y;
                        }

                        workingObj.Pos(xTemp + workingObj.posOffsetAmount.x, yTemp + workingObj.posOffsetAmount.y);
                        workingObj.floatPos.set(xTemp, yTemp);

                        // Scale, color, angle and gameplay data are all taken from the object to
                        // place.
                        workingObj.scale.set(MidGame.objToPlace.scale);
                        workingObj.color = MidGame.objToPlace.color;
                        workingObj.angle = MidGame.objToPlace.angle;
                        workingObj.gameplayRefObj.Copy(MidGame.objToPlace.gameplayRefObj);

                        if (EditorToolNew.AddTheXs(workingObj))
                        {
                            workingObj.isOnTopOfObject = true;
                        }

                        // The new object becomes the selection, and the info box switches to it.
                        MidGame.firstObjectSelected = workingObj;
                        MidGame.staticMidGame.editorToolMenu.InfoBoxNewObj();

                        // With shift held and no lock yet, the step between two consecutive
                        // placements decides the lock, and a change in x takes precedence. For
                        // example, last (32,64) and new (48,64) give RIGHT. Last (32,64) and new
                        // (32,48) give UP.
                        if (lastObj != null && MidGame.shiftDown == true && locked == false)
                        {
                            if (lastObj.pos.x != workingObj.pos.x)
                            {
                                if (lastObj.pos.x < workingObj.pos.x)
                                {
                                    lockedDirection = POS_RIGHT;
                                    locked = true;
                                }
                                else
                                {
                                    lockedDirection = POS_LEFT;
                                    locked = true;
                                }
                            }
                            else if (lastObj.pos.y != workingObj.pos.y)
                            {
                                if (lastObj.pos.y < workingObj.pos.y)
                                {
                                    lockedDirection = POS_DOWN;
                                    locked = true;
                                }
                                else
                                {
                                    lockedDirection = POS_UP;
                                    locked = true;
                                }
                            }
                        }
                    }
                }
            }

            // The cooldown restarts whenever the method gets past the timer check, whether or not
            // an object was made.
            repeatTimer = repeatTime;
        }
    }

    public void DeleteObjectHere(int screenX, int screenY)
    {
        if (repeatTimer <= 0)
        {

            PigGameObj.scrapDrawVec1.set(screenX, screenY);
            PigGameObj.PrepScrapDrawVecsCameraPosInverse2(PigGameObj.scrapDrawVec1);

            screenX = (int)PigGameObj.scrapDrawVec1.x;
            screenY = (int)PigGameObj.scrapDrawVec1.y;

            float xx = screenX;
            float yy = screenY;

            // Erasing snaps to the grid of the object to place, but unlike placement it applies no
            // layer offset.
            if (MidGame.snapToGrid)
            {
                float useGridSize = MidGame.gridSize;
                float gridSizeAdd = 0;
                if (MidGame.objToPlace != null)
                {
                    useGridSize = MidGame.objToPlace.gridSize;
                    gridSizeAdd = MidGame.objToPlace.gridSizeAdd;
                }

                xx = PigGameObj.FloatSnapToGrid(screenX, useGridSize, gridSizeAdd);
                yy = PigGameObj.FloatSnapToGrid(screenY, useGridSize, gridSizeAdd);
            }

            // The recursive position lookup is used here rather than one layer's lookup. Only
            // objects whose gameplay data allows deletion in the editor are removed, and FixTheXs
            // runs on each before it is taken out of the tree.
            EditObj objHere = MidGame.editorLevelObj.objList.RecurseFindMatchPos(null, xx, yy);
            if (objHere != null)
            {
                if (objHere.gameplayRefObj.canDeleteInEditor == true)
                {
                    EditorToolNew.FixTheXs(objHere);
                    objHere.DeleteFromTree();
                }
            }

            // The cooldown restarts even when nothing was found. It is shared with placement, so a
            // delete also delays the next placement.
            repeatTimer = repeatTime;
        }
    }
}
