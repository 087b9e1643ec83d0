/*
 * Implements a floor painting and erasing editor tool. A left press places a square stamp of
 * blocks, blockCountWidth cells per side, around the pointer. Holding the press longer than
 * pourTimeMax, as counted through Update, lets drags keep stamping. A right press, or any press
 * while the eraser button is active, deletes the top object under the pointer and, on drags with
 * grid snapping on, again in each newly entered grid cell. All placement goes through
 * ApplyToObjectsWorldSpace, which replaces mismatched objects, copies the settings of
 * MidGame.objToPlace onto the new object and can lock a direction while shift is held.
 */
using UnityEngine;

public sealed class EditorToolNewFlood : EditorToolBase
{
	/// <summary>
	/// Button of the current press, or -1 when none is held; UpdatePour only advances while it is 0
	/// or above, and touchUp resets it.
	/// </summary>
	private int lastButton = -1;

	private int lastSubType = -1;

	private EditObj workingObj;

	private EditorLayerObj workingLayer;

	/// <summary>
	/// Counts down by the frame step in Update; FrameApply does nothing while it is above zero.
	/// </summary>
	private float repeatTimer;

	private const float repeatTime = 20f;

	private Vec2 lastObjPosDiff = new Vec2(0f);

	/// <summary>
	/// Object placed before workingObj; ApplyToObjectsWorldSpace compares the two to pick
	/// lockedDirection.
	/// </summary>
	private EditObj lastObj;

	private EditObj lastObjSuper;

	/// <summary>
	/// Last grid cell the pointer was dragged into. It starts at -1 so the first drag counts as a
	/// change; lastOccupied2 keeps the value it had before the latest drag event.
	/// </summary>
	public Vec2 lastOccupied = new Vec2(-1f);

	public Vec2 lastOccupied2 = new Vec2(-1f);

	/// <summary>
	/// Limits and spacing for FrameApply: it recurses at most maxX steps either way on x and maxY
	/// on y, moving nextCellDist each step.
	/// </summary>
	private int maxX = 10;

	private int maxY = 10;

	private int nextCellDist = 64;

	/// <summary>
	/// Values stored in lockedDirection: when shift-placing, a move to larger x gives POS_RIGHT,
	/// smaller x POS_LEFT, larger y POS_DOWN and smaller y POS_UP.
	/// </summary>
	private const int POS_UP = 0;

	private const int POS_DOWN = 1;

	private const int POS_LEFT = 2;

	private const int POS_RIGHT = 3;

	public int lockedDirection = -1;

	public bool locked;

	public bool inUse;

	public Vec2 lastPourPos = new Vec2(-1f);

	/// <summary>
	/// Side length in cells of the placement stamp. scrolled only changes it by two and wraps it,
	/// so it stays odd between blockCountWidthStart and blockCountWidthMax and the stamp centres on
	/// the pointer.
	/// </summary>
	public int blockCountWidth = 3;

	private int blockCountWidthStart = 3;

	private int blockCountWidthMax = 9;

	/// <summary>
	/// Step time a press must be held before pourIsReady turns true and drags start placing blocks.
	/// </summary>
	private float pourTimeMax = 100f;

	private float pourTime;

	private bool pourIsReady;

	/// <summary>
	/// pourTimeChange wraps back to zero each time it passes this value while a button is held.
	/// </summary>
	private float pourTimeChangeMax = 250f;

	private float pourTimeChange;

	/// <summary>
	/// blockCount counts placements in FrameApply and stops further recursion once it reaches
	/// blockMax; both press and drag stamping set blockMax to 100.
	/// </summary>
	private int blockCount;

	private int blockMax = 20;

	/// <summary>
	/// Set by the constructor so other code can reach the most recently created instance.
	/// </summary>
	public static EditorToolNewFlood staticThis;

	public EditorToolNewFlood()
	{
		ResetPourFull();
		lastButton = -1;
		EditorToolNewFlood.staticThis = this;
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		float step = frameTime.GetStep();
		// repeatTimer may go negative; FrameApply only checks whether it is above zero.
		repeatTimer -= step;
		UpdatePour(step);
		// Restores the button label on every frame in which the tool is not flagged in use.
		if (!inUse && toolButton != null)
		{
			toolButton.setName("Flood");
		}
	}

	public bool PourIsActive()
	{
		// True only while the tool is toggled on and a press is being held.
		return toolButton.isToggledOn && lastButton != -1;
	}

	public bool FloodToggledOn()
	{
		return toolButton.isToggledOn;
	}

	private void ResetPour()
	{
		pourIsReady = false;
		pourTime = 0f;
	}

	private void ResetPourFull()
	{
		ResetPour();
		pourTimeChange = 0f;
	}

	private void UpdatePour(float timestep)
	{
		// Timing only advances while a press is held, so the delay restarts with each press.
		// Example: with steps of 1, pourIsReady turns true on the 101st frame, when pourTime first
		// exceeds 100.
		if (lastButton >= 0)
		{
			pourTimeChange += timestep;
			if (pourTimeChange > pourTimeChangeMax)
			{
				pourTimeChange = 0f;
			}
			pourTime += timestep;
			if (pourTime > pourTimeMax)
			{
				pourIsReady = true;
			}
		}
	}

	public override bool touchUp(int screenX, int screenY, int pointer, int button)
	{
		// Releasing clears the held button and all pour timing, so the next press waits the full
		// delay again before drags paint.
		lastButton = -1;
		ResetPourFull();
		if (!MidGame.snapToGrid)
		{
			return false;
		}
		return false;
	}

	public override bool touchDown(int screenX, int screenY, int pointer, int button)
	{
		// With the eraser button active, every press is handled as button 1, the erase branch.
		if (EditorMenuToolsSimple.eraserButtonActive)
		{
			button = 1;
		}
		// Presses over a hover menu are left to the menu.
		if (EditorSceneMenu.staticThis.HoverMenuHasFocus())
		{
			return false;
		}
		// scrapDrawVec1 is a shared scratch vector; the position converted here is what the
		// following steps read, so it must be set first.
		PigGameObj.scrapDrawVec1.set(screenX, screenY);
		PigGameObj.PrepScrapDrawVecsCameraPosInverse2(PigGameObj.scrapDrawVec1);
		if (!EditorToolNew.InsideLevelExtentsFinal())
		{
			return false;
		}
		// Recorded only after the extents check, so a press outside the level leaves lastButton
		// unchanged and starts no pour timing.
		lastButton = button;
		if (button == 0)
		{
			lastObj = null;
			// Only the layer that objToPlace belongs to stays selected; ApplyToObjectsWorldSpace
			// places into whatever layer objList reports as selected.
			EditorLayerObj editorLayerObj = MidGame.editorLevelObj.layerArray[(int)MidGame.objToPlace.gameplayRefObj.layerType];
			if (editorLayerObj != null)
			{
				MidGame.editorLevelObj.UnselectAllLayers();
				MidGame.editorLevelObj.layerArray[(int)MidGame.objToPlace.gameplayRefObj.layerType].setIsSelected(isSelected: true);
			}
			// Only floor blocks are poured. Any other object type hands control to the new-object
			// button, and the press is not consumed.
			if (EditorToolNew.IsFloorBlock(MidGame.objToPlace.gameplayClassType))
			{
				blockCount = 0;
				blockMax = 100;
				// A new press restarts pour timing, so drags only stamp after the hold delay.
				ResetPourFull();
				float pourX = (int)PigGameObj.scrapDrawVec1.x;
				float pourY = (int)PigGameObj.scrapDrawVec1.y;
				if (MidGame.snapToGrid)
				{
					float size = MidGame.gridSize;
					float gridSizeAdd_ = 0f;
					if (MidGame.objToPlace != null)
					{
						size = MidGame.objToPlace.gridSize;
						gridSizeAdd_ = MidGame.objToPlace.gridSizeAdd;
					}
					pourX = PigGameObj.FloatSnapToGrid(screenX, size, gridSizeAdd_);
					pourY = PigGameObj.FloatSnapToGrid(screenY, size, gridSizeAdd_);
				}
				lastPourPos.set(pourX, pourY);
				// Stamp offsets start half the width before the pointer. Example: blockCountWidth
				// 3 gives (3-1)/2 = 1, so cells sit at -1, 0 and +1 times blockSizeDouble on each
				// axis; 5 gives -2 to +2.
				float offsetX = (float)(-((blockCountWidth - 1) / 2)) * PigGameObj.blockSizeDouble;
				float offsetY = (float)(-((blockCountWidth - 1) / 2)) * PigGameObj.blockSizeDouble;
				for (int i = 0; i < blockCountWidth; i++)
				{
					// The x offset restarts for each row while the y offset keeps advancing.
					offsetX = (float)(-((blockCountWidth - 1) / 2)) * PigGameObj.blockSizeDouble;
					for (int j = 0; j < blockCountWidth; j++)
					{
						// The point is rebuilt from screen coordinates for every cell because the
						// offsets are added to scrapDrawVec1 in place; reusing it would stack
						// offsets from earlier cells.
						PigGameObj.scrapDrawVec1.set(screenX, screenY);
						PigGameObj.PrepScrapDrawVecsCameraPosInverse2(PigGameObj.scrapDrawVec1);
						PigGameObj.scrapDrawVec1.x += offsetX;
						PigGameObj.scrapDrawVec1.y += offsetY;
						// In the simple editor, cells at or beyond levelExtentsMaxFinal are
						// skipped; outside it that limit is ignored. Cells below blockSizeDouble
						// on either axis are skipped in both modes.
						bool beyondExtents = PigGameObj.scrapDrawVec1.x >= EditorLevelObj.levelExtentsMaxFinal.x || PigGameObj.scrapDrawVec1.y >= EditorLevelObj.levelExtentsMaxFinal.y;
						if (!MidGame.staticMidGame.editorActiveSimple)
						{
							beyondExtents = false;
						}
						if (PigGameObj.scrapDrawVec1.x >= (float)PigGameObj.blockSizeDouble && PigGameObj.scrapDrawVec1.y >= (float)PigGameObj.blockSizeDouble && !beyondExtents)
						{
							ApplyToObjectsWorldSpace((int)PigGameObj.scrapDrawVec1.x, (int)PigGameObj.scrapDrawVec1.y, button);
						}
						offsetX += PigGameObj.blockSizeDouble;
					}
					offsetY += PigGameObj.blockSizeDouble;
				}
			}
			else
			{
				MidGame.staticMidGame.editorToolMenu.swapToNewButton();
				return false;
			}
		}
		else if (button == 1)
		{
			PigGameObj.scrapDrawVec1.set(screenX, screenY);
			PigGameObj.PrepScrapDrawVecsCameraPosInverse2(PigGameObj.scrapDrawVec1);
			int xpos_ = (int)PigGameObj.scrapDrawVec1.x;
			int ypos_ = (int)PigGameObj.scrapDrawVec1.y;
			EditorToolNew.staticThis.workingLayerEraser = null;
			// Finds the top-layer object under the point. Its layer is kept in workingLayerEraser
			// for the rest of the gesture, and touchDragged only looks one up again while it is
			// null.
			EditObj editObj = MidGame.editorLevelObj.objList.RecurseFindMatchPosTopLayer(null, xpos_, ypos_);
			if (editObj != null)
			{
				EditorToolNew.staticThis.workingLayerEraser = MidGame.editorLevelObj.layerArray[(int)editObj.gameplayRefObj.layerType];
			}
			// In the simple editor nothing is deleted unless an object was found; in the full
			// editor DeleteObjectHere runs regardless.
			if (EditorToolNew.staticThis.workingLayerEraser != null || !MidGame.staticMidGame.editorActiveSimple)
			{
				EditorToolNew.staticThis.DeleteObjectHere(screenX, screenY);
				// If the deletion removed the object shown in the info box, the box is reset and
				// OutsideSetFirstSelected picks a replacement, whose details are shown if one
				// exists.
				if (MidGame.firstObjectSelected != null && MidGame.firstObjectSelected.Deleted())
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
		// The press is consumed for button 0 floor blocks, button 1 and any other button that
		// passed the checks above.
		return true;
	}

	public override bool touchDragged(int screenX, int screenY, int pointer)
	{
		PigGameObj.scrapDrawVec1.set(screenX, screenY);
		PigGameObj.PrepScrapDrawVecsCameraPosInverse2(PigGameObj.scrapDrawVec1);
		float gridSizeAdd_ = MidGame.gridSize;
		lastOccupied2.set(lastOccupied);
		// The cell uses the global MidGame.gridSize with no offset. A change of the snapped value
		// on either axis sets cellChanged, which gates erasing below, even when the other axis
		// stays the same.
		float cellX = PigGameObj.FloatSnapToGrid(PigGameObj.scrapDrawVec1.x, gridSizeAdd_);
		float cellY = PigGameObj.FloatSnapToGrid(PigGameObj.scrapDrawVec1.y, gridSizeAdd_);
		bool cellChanged = false;
		if (lastOccupied.x != cellX)
		{
			lastOccupied.x = cellX;
			cellChanged = true;
		}
		if (lastOccupied.y != cellY)
		{
			lastOccupied.y = cellY;
			cellChanged = true;
		}
		if (EditorMenuToolsSimple.eraserButtonActive)
		{
			// Switching to erase mid-gesture takes effect on this drag event.
			lastButton = 1;
		}
		if (!EditorToolNew.InsideLevelExtentsFinal())
		{
			return false;
		}
		// Drag stamping needs the left button and a completed hold delay. Pour timing is not reset
		// here, so once ready every later drag event stamps until release.
		if (lastButton == 0 && pourIsReady)
		{
			lastObj = null;
			EditorLayerObj editorLayerObj = MidGame.editorLevelObj.layerArray[(int)MidGame.objToPlace.gameplayRefObj.layerType];
			if (editorLayerObj != null)
			{
				MidGame.editorLevelObj.UnselectAllLayers();
				MidGame.editorLevelObj.layerArray[(int)MidGame.objToPlace.gameplayRefObj.layerType].setIsSelected(isSelected: true);
			}
			if (EditorToolNew.IsFloorBlock(MidGame.objToPlace.gameplayClassType))
			{
				blockCount = 0;
				blockMax = 100;
				float pourX = (int)PigGameObj.scrapDrawVec1.x;
				float pourY = (int)PigGameObj.scrapDrawVec1.y;
				if (MidGame.snapToGrid)
				{
					gridSizeAdd_ = MidGame.gridSize;
					float snapOffset = 0f;
					if (MidGame.objToPlace != null)
					{
						gridSizeAdd_ = MidGame.objToPlace.gridSize;
						snapOffset = MidGame.objToPlace.gridSizeAdd;
					}
					// Snaps the converted drag position with objToPlace's grid settings when
					// objToPlace is set.
					pourX = PigGameObj.FloatSnapToGrid(pourX, gridSizeAdd_, snapOffset);
					pourY = PigGameObj.FloatSnapToGrid(pourY, gridSizeAdd_, snapOffset);
				}
				lastPourPos.set(pourX, pourY);
				float offsetX = (float)(-((blockCountWidth - 1) / 2)) * PigGameObj.blockSizeDouble;
				float offsetY = (float)(-((blockCountWidth - 1) / 2)) * PigGameObj.blockSizeDouble;
				for (int i = 0; i < blockCountWidth; i++)
				{
					offsetX = (float)(-((blockCountWidth - 1) / 2)) * PigGameObj.blockSizeDouble;
					for (int j = 0; j < blockCountWidth; j++)
					{
						PigGameObj.scrapDrawVec1.set(screenX, screenY);
						PigGameObj.PrepScrapDrawVecsCameraPosInverse2(PigGameObj.scrapDrawVec1);
						PigGameObj.scrapDrawVec1.x += offsetX;
						PigGameObj.scrapDrawVec1.y += offsetY;
						bool beyondExtents = PigGameObj.scrapDrawVec1.x >= EditorLevelObj.levelExtentsMaxFinal.x || PigGameObj.scrapDrawVec1.y >= EditorLevelObj.levelExtentsMaxFinal.y;
						if (!MidGame.staticMidGame.editorActiveSimple)
						{
							beyondExtents = false;
						}
						if (PigGameObj.scrapDrawVec1.x >= (float)PigGameObj.blockSizeDouble && PigGameObj.scrapDrawVec1.y >= (float)PigGameObj.blockSizeDouble && !beyondExtents)
						{
							// Passes button 0 directly, since only the left button reaches this
							// branch.
							ApplyToObjectsWorldSpace((int)PigGameObj.scrapDrawVec1.x, (int)PigGameObj.scrapDrawVec1.y, 0);
						}
						offsetX += PigGameObj.blockSizeDouble;
					}
					offsetY += PigGameObj.blockSizeDouble;
				}
			}
		}
		// Without grid snapping, drags never erase.
		if (!MidGame.snapToGrid)
		{
			return false;
		}
		// Erasing happens at most once per grid cell entered, not on every drag event.
		if (lastButton == 1 && cellChanged)
		{
			PigGameObj.scrapDrawVec1.set(screenX, screenY);
			PigGameObj.PrepScrapDrawVecsCameraPosInverse2(PigGameObj.scrapDrawVec1);
			int xpos_ = (int)PigGameObj.scrapDrawVec1.x;
			int ypos_ = (int)PigGameObj.scrapDrawVec1.y;
			// The layer found at the press is kept; a lookup only happens while none has been
			// found yet.
			if (EditorToolNew.staticThis.workingLayerEraser == null)
			{
				EditObj editObj = MidGame.editorLevelObj.objList.RecurseFindMatchPosTopLayer(null, xpos_, ypos_);
				if (editObj != null)
				{
					EditorToolNew.staticThis.workingLayerEraser = MidGame.editorLevelObj.layerArray[(int)editObj.gameplayRefObj.layerType];
				}
			}
			if (EditorToolNew.staticThis.workingLayerEraser != null || !MidGame.staticMidGame.editorActiveSimple)
			{
				EditorToolNew.staticThis.DeleteObjectHere(screenX, screenY);
				if (MidGame.firstObjectSelected != null && MidGame.firstObjectSelected.Deleted())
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

	public override void ApplyToObjects(int screenX, int screenY, int pointer, int button)
	{
		if (!(repeatTimer > 0f))
		{
			PigGameObj.scrapDrawVec1.set(screenX, screenY);
			PigGameObj.PrepScrapDrawVecsCameraPosInverse2(PigGameObj.scrapDrawVec1);
			screenX = (int)PigGameObj.scrapDrawVec1.x;
			screenY = (int)PigGameObj.scrapDrawVec1.y;
		}
	}

	/// <summary>
	/// Recursive flood placement: places at the point and then visits the four neighbours
	/// nextCellDist apart while staying within maxX and maxY steps of the start. Cells can be
	/// reached more than once; each counted placement raises blockCount, and reaching blockMax
	/// stops the recursion. Example: a call at distX 10 only recurses left on x, since 10 &lt; maxX
	/// fails.
	/// </summary>
	public void FrameApply(int screenX, int screenY, int button, int distX, int distY)
	{
		// Short-circuiting means nothing is placed while repeatTimer is positive, and the
		// floor-block check runs only after a placement.
		if (!(repeatTimer > 0f) && ApplyToObjectsWorldSpace(screenX, screenY, button) && EditorToolNew.IsFloorBlock(MidGame.objToPlace.gameplayClassType))
		{
			blockCount++;
			if (blockCount < blockMax)
			{
				if (distX < maxX)
				{
					FrameApply(screenX + nextCellDist, screenY, button, distX + 1, distY);
				}
				if (distX > -maxX)
				{
					FrameApply(screenX - nextCellDist, screenY, button, distX - 1, distY);
				}
				if (distY < maxY)
				{
					FrameApply(screenX, screenY + nextCellDist, button, distX, distY + 1);
				}
				if (distY > -maxY)
				{
					FrameApply(screenX, screenY - nextCellDist, button, distX, distY - 1);
				}
				if (distX == 0 && distY == 0)
				{
					// Set only when the call at distX and distY 0 finishes, blocking further calls
					// for 20 step units.
					repeatTimer = 20f;
				}
			}
		}
	}

	/// <summary>
	/// Places one copy of MidGame.objToPlace at a world point. An existing object at the snapped
	/// cell in objToPlace's layer is kept when it already has the current class and animation
	/// index, and is deleted and replaced otherwise. Returns true in every case, including when
	/// nothing was placed.
	/// </summary>
	public bool ApplyToObjectsWorldSpace(int screenX, int screenY, int button)
	{
		float cellX = screenX;
		float cellY = screenY;
		float pointX = screenX;
		float pointY = screenY;
		pointX = cellX;
		pointY = cellY;
		EditObj editObj = null;
		EditorLayerObj editorLayerObj = null;
		float size = MidGame.gridSize;
		float gridSizeAdd_ = 0f;
		if (MidGame.objToPlace != null)
		{
			size = MidGame.objToPlace.gridSize;
			gridSizeAdd_ = MidGame.objToPlace.gridSizeAdd;
		}
		// For the lookup, the point is snapped relative to the selected layer's position and
		// shifted back, so cells line up with that layer's origin; gridSizeAdd is not applied
		// here.
		if (MidGame.snapToGrid && MidGame.editorLevelObj.objList.getSelectedLayer() != null)
		{
			cellX = PigGameObj.FloatSnapToGrid(pointX - MidGame.editorLevelObj.objList.getSelectedLayer().pos.x, size) + MidGame.editorLevelObj.objList.getSelectedLayer().pos.x;
			cellY = PigGameObj.FloatSnapToGrid(pointY - MidGame.editorLevelObj.objList.getSelectedLayer().pos.y, size) + MidGame.editorLevelObj.objList.getSelectedLayer().pos.y;
		}
		editorLayerObj = MidGame.editorLevelObj.layerArray[(int)MidGame.objToPlace.gameplayRefObj.layerType];
		editObj = editorLayerObj.FindMatchInLayer(cellX, cellY);
		bool canPlace = false;
		if (editObj != null)
		{
			// Same class and animation index means the cell already holds this block, so nothing
			// is added and repeated stamps do not stack copies.
			if (editObj.gameplayClassType != MidGame.editorLevelObj.currentGameplayClass || (MidGame.objToPlace != null && editObj.GetCurrentAnimIndexEditor() != MidGame.objToPlace.GetCurrentAnimIndexEditor()))
			{
				editObj.DeleteFromTree();
				canPlace = true;
			}
		}
		else
		{
			canPlace = true;
		}
		if (canPlace)
		{
			// lastObj takes the previously placed object before workingObj is replaced, for the
			// shift lock below.
			lastObj = workingObj;
			workingLayer = MidGame.editorLevelObj.objList.getSelectedLayer();
			// New objects are added after the selected object when the layer has one, and directly
			// into the layer otherwise; with no selected layer nothing is placed.
			workingObj = MidGame.editorLevelObj.objList.getSelectedObj(workingLayer);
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
				// An object whose class cannot be set is removed again, and workingObj is left
				// null.
				if (!workingObj.SetClassType(MidGame.editorLevelObj.currentGameplayClass))
				{
					workingObj.DeleteFromTree();
					workingObj = null;
				}
				else
				{
					// The current animation index of objToPlace is recorded and played on the
					// copy, so the placed block shows the same variant.
					if (MidGame.objToPlace != null && MidGame.objToPlace.gameplayRefObj.currentAnim != null)
					{
						MidGame.objToPlace.recordAnimIndex = MidGame.objToPlace.GetCurrentAnimIndexEditor();
						workingObj.recordAnimIndex = MidGame.objToPlace.recordAnimIndex;
						workingObj.gameplayRefObj.PlayAnim(workingObj.recordAnimIndex, 0.1f);
					}
					// The parent position is the offset: the point is snapped in parent-local
					// space, Pos gets the world position by adding the offset back, and floatPos
					// keeps the local one. Example: parent at (32,0) and point (100,40) give local
					// (68,40) before snapping.
					workingObj.posOffsetAmount.set(workingObj.parentInLine.pos);
					if (MidGame.snapToGrid)
					{
						float x_ = pointX - workingObj.posOffsetAmount.x;
						float y_ = pointY - workingObj.posOffsetAmount.y;
						cellX = PigGameObj.FloatSnapToGrid(x_, size, gridSizeAdd_);
						cellY = PigGameObj.FloatSnapToGrid(y_, size, gridSizeAdd_);
					}
					else
					{
						cellX = pointX - workingObj.posOffsetAmount.x;
						cellY = pointY - workingObj.posOffsetAmount.y;
					}
					workingObj.Pos(cellX + workingObj.posOffsetAmount.x, cellY + workingObj.posOffsetAmount.y);
					workingObj.floatPos.set(cellX, cellY);
					workingObj.scale.set(MidGame.objToPlace.scale);
					workingObj.color = MidGame.objToPlace.color;
					workingObj.angle = MidGame.objToPlace.angle;
					workingObj.gameplayRefObj.Copy(MidGame.objToPlace.gameplayRefObj);
					if (EditorToolNew.AddTheXs(workingObj))
					{
						workingObj.isOnTopOfObject = true;
					}
					// Smart floor classes get FloorMatch run on the new object.
					if (EditorToolNew.DoesSmartFloor(MidGame.editorLevelObj.currentGameplayClass))
					{
						EditorToolNew.FloorMatch(workingObj);
					}
					// The new object becomes firstObjectSelected, and the info box shows it.
					MidGame.firstObjectSelected = workingObj;
					MidGame.staticMidGame.editorToolMenu.InfoBoxNewObj();
					// With shift held, the first step away from lastObj fixes a direction, x
					// taking precedence over y. Example: lastObj at (64,0) and the new object at
					// (128,0) set lockedDirection to POS_RIGHT. Once locked, this block is
					// skipped.
					if (lastObj != null && MidGame.shiftDown && !locked)
					{
						if (lastObj.pos.x != workingObj.pos.x)
						{
							if (lastObj.pos.x < workingObj.pos.x)
							{
								lockedDirection = 3;
								locked = true;
							}
							else
							{
								lockedDirection = 2;
								locked = true;
							}
						}
						else if (lastObj.pos.y != workingObj.pos.y)
						{
							if (lastObj.pos.y < workingObj.pos.y)
							{
								lockedDirection = 1;
								locked = true;
							}
							else
							{
								lockedDirection = 0;
								locked = true;
							}
						}
					}
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Scrolling down widens the stamp by two and scrolling up narrows it, wrapping at the ends: 9
	/// widened wraps to 3, and 3 narrowed wraps to 9. A zero delta changes nothing but still
	/// returns true.
	/// </summary>
	public bool scrolled(int scrollDelta, bool keyboardUsed)
	{
		if (scrollDelta < 0)
		{
			blockCountWidth += 2;
			if (blockCountWidth > blockCountWidthMax)
			{
				blockCountWidth = blockCountWidthStart;
			}
		}
		else if (scrollDelta > 0)
		{
			blockCountWidth -= 2;
			if (blockCountWidth < blockCountWidthStart)
			{
				blockCountWidth = blockCountWidthMax;
			}
		}
		return true;
	}
}
